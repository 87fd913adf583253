/*
 * Wraps one HTTP call. The constructor stores the name, URL, parameters and handlers. Send fires
 * the start handler, wraps the caller's success and failure handlers in one callback and hands
 * that callback to SendWWW. The callback first notifies the response handler, then routes by
 * whether response.error is null. The GET variants send no body, and SendHikitsugi posts the
 * parameter's form data.
 */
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
	// レスポンス受信時に呼ぶ(再送の指示は使われていない).
	private Action<NetworkRequest, Action<bool>> _responseHandler;
	// 失敗時にSendWWWのリトライを使うかどうか.
	private bool _isRetry;

	/// <summary>
	/// headers は使われていない(呼び出し側は常にnull).
	/// </summary>
	public NetworkRequest(string name, string url, NetworkParameter parameter, Action startHandler, Action<NetworkRequest, Action<bool>> responseHandler, bool isRetry = true, Hashtable headers = null)
	{
		_name = name;
		_url = url;
		_parameter = parameter;
		_startHandler = startHandler;
		_responseHandler = responseHandler;
		_isRetry = isRetry;
	}

	/// <summary>
	/// GETで送信.
	/// </summary>
	public void SendGet(Action<NetworkResponse> succeedHandler, Action<NetworkResponse> failedHandler)
	{
		Send(null, succeedHandler, failedHandler);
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
		// _parameter must be non-null here, because ToFormData is called on it directly.
		Send(_parameter.ToFormData(), succeedHandler, failedHandler);
	}

	private void Send(byte[] data, Action<NetworkResponse> succeedHandler, Action<NetworkResponse> failedHandler)
	{
		Debug.Log("NetworkRequest Send " + _name + " url:" + _url);
		if (_startHandler != null)
		{
			_startHandler();
		}

		Action<NetworkResponse> handler = (NetworkResponse response) => {
			if (_responseHandler != null)
			{
				_responseHandler(this, (bool resend) => {});
			}

			// Success depends only on error being null; meta is not checked, so a response that
			// has a status but no error still goes to succeedHandler.
			if (response.error == null)
			{
				if (succeedHandler != null)
				{
					succeedHandler(response);
				}
			}
			else
			{
				Debug.LogWarning("NetworkRequest failed " + _name + " url:" + _url + " error:" + response.error);
				if (failedHandler != null)
				{
					failedHandler(response);
				}
			}
		};

		// The retry path goes through SendWWW.Send. Otherwise SendCoroutine is started directly on
		// the SendWWW instance, with 0 as its last argument.
		if (_isRetry)
		{
			SendWWW.Instance.Send(_url, data, null, handler);
		}
		else
		{
			SendWWW.Instance.StartCoroutine(SendWWW.Instance.SendCoroutine(_url, data, null, handler, 0));
		}
	}
}
