using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// POSTで送るパラメータ(application/x-www-form-urlencoded).
/// </summary>
public class NetworkParameter
{
	private List<KeyValuePair<string, string>> _parameters = new List<KeyValuePair<string, string>>();

	public NetworkParameter()
	{
	}

	public void Add(string key, string value)
	{
		_parameters.Add(new KeyValuePair<string, string>(key, value));
	}

	/// <summary>
	/// 送信するボディ("key=value&key=value"をUTF-8で).
	/// </summary>
	public byte[] ToFormData()
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> param in _parameters)
		{
			if (sb.Length > 0)
			{
				sb.Append('&');
			}
			sb.Append(Uri.EscapeDataString(param.Key));
			sb.Append('=');
			sb.Append(Uri.EscapeDataString(param.Value ?? string.Empty));
		}
		return Encoding.UTF8.GetBytes(sb.ToString());
	}
}
