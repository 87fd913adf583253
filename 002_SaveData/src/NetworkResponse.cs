/*
 * Holds the body, error text and optional status of one HTTP reply. The constructor keeps only the
 * text and the error, and builds a Meta only when it is given a header with a positive status.
 * Timeout builds a reply with no header or body and the fixed error "timeout", so callers see it
 * as a failure with null meta.
 */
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

	private string _text;
	private string _error;
	private Meta _meta;

	/// <summary>
	/// url と retryResponses は使われていない.
	/// </summary>
	public NetworkResponse(string url, HTTPResponseHeader header, string text, string error, List<NetworkResponse> retryResponses)
	{
		_text = text;
		_error = error;
		// A missing header or a status of 0 leaves meta null instead of creating a Meta with
		// status 0.
		if (header != null && header.status > 0)
		{
			_meta = new Meta(header.status, header.statusMessage);
		}
	}

	public static NetworkResponse Timeout(string url)
	{
		return new NetworkResponse(url, null, null, TIMEOUT_ERROR, null);
	}

	public string text { get { return _text; } }

	public string error { get { return _error; } }

	/// <summary>
	/// ステータスが分からない時はnull.
	/// </summary>
	public Meta meta { get { return _meta; } }
}
