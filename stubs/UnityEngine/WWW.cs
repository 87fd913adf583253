// Stand-in for UnityEngine.WWW, WWWForm and ThreadPriority: real HTTP with HttpClient on a worker thread,
// file:// URLs read at once; a coroutine's `yield return www` waits until isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Only Low here; Unity's ThreadPriority also has BelowNormal, Normal and High.
	/// </summary>
	public enum ThreadPriority
	{
		Low = 0
	}

	public sealed class WWWForm
	{
		readonly StringBuilder m_data = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (m_data.Length > 0) {
				m_data.Append('&');
			}
			m_data.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(m_data.ToString()); }
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();

		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		volatile bool m_isDone;
		volatile float m_progress;
		byte[] m_bytes;
		string m_error;
		Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		// With postData the request is a POST, as in Unity; headers go with it.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
				ReadFile(url);
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			if (postData != null) {
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null) {
				foreach (KeyValuePair<string, string> h in headers) {
					if (h.Value == null) {
						continue;
					}
					if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) {
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else {
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			Task.Run(() => Send(request));
		}

		void ReadFile(string url)
		{
			string path = new Uri(url).LocalPath;
			try {
				m_bytes = File.ReadAllBytes(path);
			}
			catch (IOException) {
				m_error = "Couldn't open file " + path;
			}
			catch (UnauthorizedAccessException) {
				m_error = "Couldn't open file " + path;
			}
			m_progress = 1f;
			m_isDone = true;
		}

		async Task Send(HttpRequestMessage request)
		{
			try {
				using (HttpResponseMessage response = await s_client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_cancel.Token)) {
					// Unity gives the header names upper-cased, with the status line as STATUS.
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) {
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) {
						headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					}
					m_responseHeaders = headers;
					long? length = response.Content.Headers.ContentLength;
					using (Stream s = await response.Content.ReadAsStreamAsync(m_cancel.Token)) {
						MemoryStream body = new MemoryStream();
						byte[] buffer = new byte[16384];
						int n;
						while ((n = await s.ReadAsync(buffer, 0, buffer.Length, m_cancel.Token)) > 0) {
							body.Write(buffer, 0, n);
							if (length.HasValue && length.Value > 0) {
								m_progress = Math.Min(1f, (float)body.Length / length.Value);
							}
						}
						m_bytes = body.ToArray();
					}
					if (!response.IsSuccessStatusCode) {
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (OperationCanceledException) {
				m_error = "aborted";
			}
			catch (Exception e) {
				m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			m_progress = 1f;
			m_isDone = true;
		}

		public bool isDone
		{
			get { return m_isDone; }
		}

		public float progress
		{
			get { return m_progress; }
		}

		public string error
		{
			get { return m_isDone ? m_error : null; }
		}

		public byte[] bytes
		{
			get {
				CheckDone();
				return m_bytes ?? new byte[0];
			}
		}

		public string text
		{
			get {
				CheckDone();
				// Always decoded as UTF-8 here; Unity's WWW takes the charset from the response's
				// Content-Type header when one is given.
				return m_bytes == null ? "" : new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF');
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get {
				CheckDone();
				return m_responseHeaders;
			}
		}

		/// <summary>
		/// Stored but never read by this stub; in Unity it sets the priority of the asset bundle
		/// decompression thread.
		/// </summary>
		public ThreadPriority threadPriority { get; set; }

		void CheckDone()
		{
			// Throws InvalidOperationException here, where Unity throws UnityException with the
			// same message.
			if (!m_isDone) {
				throw new InvalidOperationException("WWW is not ready downloading yet");
			}
		}

		public void Dispose()
		{
			if (!m_isDone) {
				m_cancel.Cancel();
			}
		}

		// Form encoding as Unity's: UTF-8, spaces as '+'.
		public static string EscapeURL(string s)
		{
			return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8);
		}
	}
}
