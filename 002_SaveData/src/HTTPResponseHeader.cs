/*
 * Wraps a header dictionary and parses its STATUS entry on every read. status takes the second
 * space-separated token as a number, and statusMessage takes everything after the second space.
 */
using System.Collections.Generic;

/// <summary>
/// HTTPレスポンスヘッダ(WWW.responseHeaders). "STATUS"は "HTTP/1.1 404 Not Found" の形.
/// </summary>
public class HTTPResponseHeader
{
	private Dictionary<string, string> _headers;

	public HTTPResponseHeader(Dictionary<string, string> headers)
	{
		// A null dictionary becomes an empty one, so both properties then return 0 and an empty
		// string.
		_headers = (headers != null) ? headers : new Dictionary<string, string>();
	}

	/// <summary>
	/// ステータスコード(STATUSが無ければ0).
	/// </summary>
	public int status
	{
		get
		{
			string[] tokens = statusLine.Split(' ');
			int code;
			if (tokens.Length >= 2 && int.TryParse(tokens[1], out code))
			{
				return code;
			}
			return 0;
		}
	}

	/// <summary>
	/// ステータスの説明("Not Found"等).
	/// </summary>
	public string statusMessage
	{
		get
		{
			// Limiting the split to three parts keeps the spaces inside the reason, so "HTTP/1.1
			// 404 Not Found" yields "Not Found".
			string[] tokens = statusLine.Split(new char[] { ' ' }, 3);
			return (tokens.Length >= 3) ? tokens[2] : string.Empty;
		}
	}

	private string statusLine
	{
		get
		{
			string line;
			return _headers.TryGetValue("STATUS", out line) && line != null ? line : string.Empty;
		}
	}
}
