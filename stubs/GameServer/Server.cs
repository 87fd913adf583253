// Stand-in for the game's servers: answers every URL of the game's ServerInfo from its content folder and data folder.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

namespace GameServer
{
	/// <summary>
	/// An HTTP server on one base address. <c>files/</c> is the file server: a plain file is sent as it is,
	/// and <c>files/X.zip</c> with no such file is the folder <c>files/X/</c> zipped on request with the
	/// game's zip password. <c>api/time</c>, <c>api/country_code</c> and <c>api/moving/*</c> are the APIs;
	/// any other path is a page of the content folder (<c>web/agreement.html</c>, <c>cs/moving_top.html</c>, ...).
	/// </summary>
	public class Server
	{
		// The game's zip password (AppInfo.zipPass).
		public const string DEFAULT_ZIP_PASSWORD = "YOUR_ZIP_PASSWORD";

		readonly HttpListener m_listener = new HttpListener();
		readonly string m_contentFolder;
		readonly string m_zipPassword;
		readonly string m_countryCode;
		readonly MovingApi m_moving;
		Thread m_thread;

		Server(string url, string contentFolder, string dataFolder, string countryCode, string zipPassword)
		{
			m_contentFolder = Path.GetFullPath(contentFolder);
			m_countryCode = countryCode;
			m_zipPassword = zipPassword;
			m_moving = new MovingApi(Path.Combine(dataFolder, "moving"));
			m_listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
		}

		/// <summary>
		/// The content shipped beside the program.
		/// </summary>
		public static string DefaultContentFolder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Content"); }
		}

		/// <summary>
		/// Starts answering at <paramref name="url"/> (e.g. http://127.0.0.1:8080/) until Stop.
		/// </summary>
		public static Server Start(string url, string dataFolder, string countryCode = "JP", string zipPassword = DEFAULT_ZIP_PASSWORD, string contentFolder = null)
		{
			Server server = new Server(url, contentFolder ?? DefaultContentFolder, dataFolder, countryCode, zipPassword);
			server.m_listener.Start();
			server.m_thread = new Thread(server.Run);
			server.m_thread.IsBackground = true;
			server.m_thread.Start();
			return server;
		}

		public void Stop()
		{
			m_listener.Close();
			m_thread.Join();
		}

		void Run()
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = m_listener.GetContext();
				}
				catch (Exception) {
					// Closed by Stop.
					return;
				}
				ThreadPool.QueueUserWorkItem((object state) => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
			int status = 200;
			try {
				byte[] body;
				string type = "text/plain; charset=utf-8";
				if (path == "api/time") {
					body = Text(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
				}
				else if (path == "api/country_code") {
					body = Text(m_countryCode);
				}
				else if (path.StartsWith("api/moving/")) {
					body = Text(m_moving.Answer(path.Substring("api/moving/".Length), request));
					type = "application/json; charset=utf-8";
				}
				else if (path.StartsWith("files/")) {
					body = ReadFile(path);
					type = "application/octet-stream";
				}
				else {
					body = ReadPage(path);
					type = "text/html; charset=utf-8";
				}
				if (body == null) {
					status = 404;
					body = Text("Not Found");
					type = "text/plain; charset=utf-8";
				}
				response.StatusCode = status;
				response.ContentType = type;
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception e) {
				status = 500;
				Console.Out.WriteLine("[GameServer] " + path + ": " + e);
				try {
					response.StatusCode = status;
				}
				catch (InvalidOperationException) {
				}
			}
			finally {
				response.Close();
			}
			Console.Out.WriteLine("[GameServer] " + request.HttpMethod + " /" + path + " " + status);
		}

		static byte[] Text(string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		// A path inside the content folder, or null for one that leaves it.
		string ContentPath(string path)
		{
			string full = Path.GetFullPath(Path.Combine(m_contentFolder, path));
			return full.StartsWith(m_contentFolder + Path.DirectorySeparatorChar) ? full : null;
		}

		byte[] ReadFile(string path)
		{
			string full = ContentPath(path);
			if (full == null) {
				return null;
			}
			if (File.Exists(full)) {
				return File.ReadAllBytes(full);
			}
			string folder = full.EndsWith(".zip") ? full.Substring(0, full.Length - 4) : null;
			if (folder != null && Directory.Exists(folder)) {
				return Zip(folder);
			}
			return null;
		}

		byte[] ReadPage(string path)
		{
			string full = ContentPath(path);
			if (full == null) {
				return null;
			}
			if (File.Exists(full)) {
				return File.ReadAllBytes(full);
			}
			if (File.Exists(full + ".html")) {
				return File.ReadAllBytes(full + ".html");
			}
			return null;
		}

		// The folder itself is the zip's top entry ("Master/Master.lua"), as the game unpacks it by name.
		byte[] Zip(string folder)
		{
			using (MemoryStream m = new MemoryStream()) {
				using (ZipOutputStream zip = new ZipOutputStream(m)) {
					zip.Password = m_zipPassword;
					AddFolder(zip, folder, Path.GetFileName(folder) + "/");
				}
				return m.ToArray();
			}
		}

		static void AddFolder(ZipOutputStream zip, string folder, string entryPath)
		{
			foreach (string file in Directory.GetFiles(folder)) {
				AddEntry(zip, entryPath + Path.GetFileName(file), File.ReadAllBytes(file));
			}
			foreach (string sub in Directory.GetDirectories(folder)) {
				string name = Path.GetFileName(sub);
				if (Directory.Exists(Path.Combine(sub, "assets"))) {
					// An asset bundle: one file, an archive of its assets by asset path.
					AddEntry(zip, entryPath + name, AssetBundle(sub));
				}
				else {
					AddFolder(zip, sub, entryPath + name + "/");
				}
			}
		}

		static void AddEntry(ZipOutputStream zip, string name, byte[] data)
		{
			ZipEntry entry = new ZipEntry(name);
			entry.DateTime = DateTime.Now;
			entry.Size = data.Length;
			zip.PutNextEntry(entry);
			zip.Write(data, 0, data.Length);
			zip.CloseEntry();
		}

		// Entries are the asset paths below the bundle folder ("assets/resources/.../x.asset").
		static byte[] AssetBundle(string folder)
		{
			using (MemoryStream m = new MemoryStream()) {
				using (ZipOutputStream zip = new ZipOutputStream(m)) {
					foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) {
						string name = Path.GetRelativePath(folder, file).Replace(Path.DirectorySeparatorChar, '/');
						AddEntry(zip, name, File.ReadAllBytes(file));
					}
				}
				return m.ToArray();
			}
		}
	}
}
