// Stand-in for the game's data-transfer API: keeps each registered save under a code and password in the data folder.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;
using System.Web;

namespace GameServer
{
	/// <summary>
	/// register (POST user_id, gamedata, sqlitedata) → a new code and password; data/CODE?password= (GET) →
	/// the kept save; complete/CODE (POST password) and cancel/CODE (POST password) → end the transfer;
	/// status/CODE (GET) → 0 pending, 1 completed, 2 cancelled. Answers are JSON with "response_status".
	/// </summary>
	class MovingApi
	{
		const int PENDING = 0;
		const int COMPLETED = 1;
		const int CANCELLED = 2;
		const string CODE_CHARS = "0123456789ABCDEFGHJKLMNPQRSTUVWXYZ";

		// What is kept per code.
		class Transfer
		{
			public string user_id { get; set; }
			public string password { get; set; }
			public string gamedata { get; set; }
			public string sqlitedata { get; set; }
			public int status { get; set; }
			public string completed_udid { get; set; }
		}

		readonly string m_folder;
		readonly object m_lock = new object();

		public MovingApi(string folder)
		{
			m_folder = folder;
		}

		public string Answer(string path, HttpListenerRequest request)
		{
			NameValueCollection form = HttpUtility.ParseQueryString(request.Url.Query);
			if (request.HasEntityBody) {
				using (StreamReader reader = new StreamReader(request.InputStream)) {
					form.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
				}
			}
			string[] parts = path.Split('/');
			string code = parts.Length > 1 ? parts[1] : null;
			lock (m_lock) {
				switch (parts[0]) {
				case "register":
					return Register(form);
				case "data":
					return Data(code, form["password"]);
				case "status":
					return Status(code);
				case "complete":
					return Complete(code, form["password"], form["udid"]);
				case "cancel":
					return Cancel(code, form["password"]);
				}
			}
			return Json(new Dictionary<string, object> { { "response_status", "404" } });
		}

		string Register(NameValueCollection form)
		{
			if (string.IsNullOrEmpty(form["gamedata"])) {
				return Json(new Dictionary<string, object> { { "response_status", "400" } });
			}
			Transfer t = new Transfer();
			t.user_id = form["user_id"];
			t.gamedata = form["gamedata"];
			t.sqlitedata = form["sqlitedata"];
			t.password = RandomString("0123456789", 8);
			t.status = PENDING;
			string code;
			do {
				code = RandomString(CODE_CHARS, 12);
			} while (File.Exists(FilePath(code)));
			Save(code, t);
			return Json(new Dictionary<string, object> {
				{ "response_status", "201" },
				{ "hikitsugi_code", code },
				{ "password", t.password },
				{ "template_path", "moving_code.html" }
			});
		}

		string Data(string code, string password)
		{
			Transfer t = Find(code, password);
			if (t == null || t.status != PENDING) {
				return Json(new Dictionary<string, object> { { "response_status", "404" } });
			}
			return Json(new Dictionary<string, object> {
				{ "response_status", "200" },
				{ "gamedata", t.gamedata },
				{ "sqlitedata", t.sqlitedata ?? string.Empty }
			});
		}

		string Status(string code)
		{
			Transfer t = Load(code);
			if (t == null) {
				return Json(new Dictionary<string, object> { { "response_status", "404" } });
			}
			return Json(new Dictionary<string, object> { { "response_status", "200" }, { "status", t.status } });
		}

		string Complete(string code, string password, string udid)
		{
			Transfer t = Find(code, password);
			if (t == null || t.status != PENDING) {
				return Json(new Dictionary<string, object> { { "response_status", "404" } });
			}
			t.status = COMPLETED;
			t.completed_udid = udid;
			Save(code, t);
			return Json(new Dictionary<string, object> { { "response_status", "200" } });
		}

		string Cancel(string code, string password)
		{
			Transfer t = Find(code, password);
			if (t == null) {
				return Json(new Dictionary<string, object> { { "response_status", "404" } });
			}
			if (t.status == COMPLETED) {
				// Already taken over on the other device.
				return Json(new Dictionary<string, object> { { "response_status", "400" }, { "error_number", "6" } });
			}
			t.status = CANCELLED;
			Save(code, t);
			return Json(new Dictionary<string, object> { { "response_status", "200" }, { "template_path", "moving_canceled.html" } });
		}

		// The transfer of that code when the password matches.
		Transfer Find(string code, string password)
		{
			Transfer t = Load(code);
			return (t != null && t.password == password) ? t : null;
		}

		Transfer Load(string code)
		{
			if (string.IsNullOrEmpty(code) || code.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(FilePath(code))) {
				return null;
			}
			return JsonSerializer.Deserialize<Transfer>(File.ReadAllText(FilePath(code)));
		}

		void Save(string code, Transfer t)
		{
			Directory.CreateDirectory(m_folder);
			File.WriteAllText(FilePath(code), JsonSerializer.Serialize(t));
		}

		string FilePath(string code)
		{
			return Path.Combine(m_folder, code + ".json");
		}

		static string Json(Dictionary<string, object> values)
		{
			return JsonSerializer.Serialize(values);
		}

		static string RandomString(string chars, int length)
		{
			char[] s = new char[length];
			for (int i = 0; i < length; i++) {
				s[i] = chars[RandomNumberGenerator.GetInt32(chars.Length)];
			}
			return new string(s);
		}
	}
}
