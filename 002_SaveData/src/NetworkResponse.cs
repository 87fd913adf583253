using System.Collections.Generic;

/// <summary>
/// HTTPレスポンス(SendWWWが作る). 失敗時はerrorが入る.
/// </summary>
public class NetworkResponse
{
	/// <summary>
	/// HTTPステータス.
	/// </summary>
	public class Meta
	{
		public int status;
		public string message;

		public Meta(int status, string message)
		{
			this.status = status;
			this.message = message;
		}
	}

	private const string TIMEOUT_ERROR = "timeout";

	private string _url;
	private string _text;
	private string _error;
	private Meta _meta;
	private List<NetworkResponse> _retryResponses;

	public NetworkResponse(string url, HTTPResponseHeader header, string text, string error, List<NetworkResponse> retryResponses)
	{
		_url = url;
		_text = text;
		_error = error;
		_retryResponses = retryResponses;
		_meta = CreateMeta(header, error);
	}

	public static NetworkResponse Timeout(string url)
	{
		return new NetworkResponse(url, null, null, TIMEOUT_ERROR, null);
	}

	public string url { get { return _url; } }

	public string text { get { return _text; } }

	public string error { get { return _error; } }

	/// <summary>
	/// ステータスが分からない時はnull.
	/// </summary>
	public Meta meta { get { return _meta; } }

	/// <summary>
	/// リトライで失敗した分のレスポンス(無ければnull).
	/// </summary>
	public List<NetworkResponse> retryResponses { get { return _retryResponses; } }

	private static Meta CreateMeta(HTTPResponseHeader header, string error)
	{
		if (header != null && header.status > 0)
		{
			return new Meta(header.status, string.IsNullOrEmpty(error) ? header.statusMessage : error);
		}
		// WWW.error は "404 Not Found" の形.
		if (!string.IsNullOrEmpty(error))
		{
			string[] tokens = error.Split(new char[] { ' ' }, 2);
			int status;
			if (int.TryParse(tokens[0], out status))
			{
				return new Meta(status, (tokens.Length >= 2) ? tokens[1] : string.Empty);
			}
		}
		return null;
	}
}
