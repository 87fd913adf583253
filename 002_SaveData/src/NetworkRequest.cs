using System;
using System.Collections;

/// <summary>
/// HTTPリクエスト. 送信はSendWWWで行い、成功(error無し)/失敗のハンドラにNetworkResponseを渡す.
/// </summary>
public class NetworkRequest
{
	private string _name;
	private string _url;
	private NetworkParameter _parameter;
	// 送信直前に呼ぶ.
	private Action _startHandler;
	// レスポンス受信時に呼ぶ. 渡したAction<bool>にtrueを返すと再送する.
	private Action<NetworkRequest, Action<bool>> _responseHandler;
	// 失敗時にSendWWWのリトライを使うかどうか.
	private bool _isRetry;
	private Hashtable _headers;

	public NetworkRequest(string name, string url, NetworkParameter parameter, Action startHandler, Action<NetworkRequest, Action<bool>> responseHandler, bool isRetry = true, Hashtable headers = null)
	{
		_name = name;
		_url = url;
		_parameter = parameter;
		_startHandler = startHandler;
		_responseHandler = responseHandler;
		_isRetry = isRetry;
		_headers = headers;
	}

	/// <summary>
	/// GETで送信.
	/// </summary>
	public void SendGet(Action<NetworkResponse> succeedHandler, Action<NetworkResponse> failedHandler)
	{
		Send(null, _headers, succeedHandler, failedHandler);
	}

	/// <summary>
	/// 引き継ぎAPIにGETで送信(パラメータはURLに付いている).
	/// </summary>
	public void SendGetHikitsugi(Action<NetworkResponse> succeedHandler, Action<NetworkResponse> failedHandler)
	{
		SendGet(succeedHandler, failedHandler);
	}

	/// <summary>
	/// 引き継ぎAPIにパラメータをPOSTで送信.
	/// </summary>
	public void SendHikitsugi(Action<NetworkResponse> succeedHandler, Action<NetworkResponse> failedHandler)
	{
		Hashtable headers = (_headers != null) ? new Hashtable(_headers) : new Hashtable();
		headers["Content-Type"] = "application/x-www-form-urlencoded";
		byte[] data = (_parameter != null) ? _parameter.ToFormData() : new byte[0];
		Send(data, headers, succeedHandler, failedHandler);
	}

	private void Send(byte[] data, Hashtable headers, Action<NetworkResponse> succeedHandler, Action<NetworkResponse> failedHandler)
	{
		Debug.Log("NetworkRequest Send " + _name + " url:" + _url);
		if (_startHandler != null)
		{
			_startHandler();
		}

		Action<NetworkResponse> handler = (NetworkResponse response) => {
			bool isResend = false;
			if (_responseHandler != null)
			{
				_responseHandler(this, (bool resend) => {
					isResend = resend;
				});
			}
			if (isResend)
			{
				Send(data, headers, succeedHandler, failedHandler);
				return;
			}

			if (response != null && response.error == null)
			{
				if (succeedHandler != null)
				{
					succeedHandler(response);
				}
			}
			else
			{
				Debug.LogWarning("NetworkRequest failed " + _name + " url:" + _url + " error:" + (response != null ? response.error : "null"));
				if (failedHandler != null)
				{
					failedHandler(response);
				}
			}
		};

		if (_isRetry)
		{
			SendWWW.Instance.Send(_url, data, headers, handler);
		}
		else
		{
			SendWWW.Instance.StartCoroutine(SendWWW.Instance.SendCoroutine(_url, data, headers, handler, 0));
		}
	}
}
