/*
 * Wraps one WebViewObject that is created on this GameObject the first time it is needed. Margins
 * and visibility are kept in fields, so they can be set before the view exists and are applied
 * when it is created. ShowWithURL loads a page and can start a timeout. A finished load, a native
 * error and a timeout all clear a shared loading flag. Failures reach callbackFailLoad through
 * NotifyFailLoad with an error code, and messages from the page go to callbackPressURL.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// ゲーム内ブラウザ(WebViewObject)の表示・余白・コールバックを管理する.
/// </summary>
public class WebViewController : MonoBehaviour
{
	/// <summary>
	/// 余白の種類(WebViewの外側に出すUIの大きさ).
	/// </summary>
	public enum eType
	{
		Announcement,
		Agreement,
	}

	// 画面の高さに対する余白の割合.
	private const float TOP_MARGIN_RATE = 0.12f;
	private const float BOTTOM_MARGIN_RATE_ANNOUNCEMENT = 0.12f;
	private const float BOTTOM_MARGIN_RATE_AGREEMENT = 0.25f;
	private const float SIDE_MARGIN_RATE = 0.05f;

	// 読み込みがタイムアウトした時のエラーコード.
	private const int TIMEOUT_ERROR_CODE = -1001;

	public Camera TargetCamera;

	// ページから呼ばれた時(Unity.call).
	public Action<WebViewEventContext> callbackPressURL;
	// ページの読み込みに失敗した時.
	public Action<WebViewEventContext> callbackFailLoad;

	private WebViewObject _webViewObject;
	private bool _isVisible;
	/// <summary>
	/// True by default and checked only when a page finishes loading.
	/// </summary>
	private bool _isScrollable = true;
	private bool _isLoading;
	/// <summary>
	/// A value of zero or less turns the timeout off.
	/// </summary>
	private int _timeoutMilliSec;
	private int _left;
	private int _top;
	private int _right;
	private int _bottom;

	public int bottom
	{
		get { return _bottom; }
	}

	public WebViewObject GetWebViewObj()
	{
		if (_webViewObject == null)
		{
			_webViewObject = gameObject.AddComponent<WebViewObject>();
			// Both error callbacks go to OnFailLoad, so a text description and a status string
			// both end up as errorMessage.
			_webViewObject.Init(cb: OnCallFromPage, err: OnFailLoad, httpErr: OnFailLoad, ld: OnLoaded);
			// Applies the margins and visibility that were stored before the view existed.
			_webViewObject.SetMargins(_left, _top, _right, _bottom);
			_webViewObject.SetVisibility(_isVisible);
		}
		return _webViewObject;
	}

	/// <summary>
	/// URLを開く. queryは使われていない(呼び出し側は常にnull).
	/// </summary>
	public void ShowWithURL(string url, string query = null, bool isShowIndicator = true)
	{
		Debug.Log("WebViewController ShowWithURL:" + url);
		WebViewObject webViewObject = GetWebViewObj();
		if (isShowIndicator)
		{
			webViewObject.ShowIndicator();
		}
		// The flag is set before LoadURL, so a load that finishes during the call still clears it.
		_isLoading = true;
		webViewObject.LoadURL(url);
		if (_timeoutMilliSec > 0)
		{
			// Stops any earlier timeout by name before starting one for this URL. StopCoroutine
			// with a string only stops coroutines that were started with a string.
			StopCoroutine("CheckTimeout");
			StartCoroutine("CheckTimeout", url);
		}
	}

	public void SetVisibility(bool isVisible)
	{
		_isVisible = isVisible;
		// Before the view exists only the field changes; GetWebViewObj applies it when the view is
		// created.
		if (_webViewObject != null)
		{
			_webViewObject.SetVisibility(isVisible);
		}
	}

	public bool IsVisible()
	{
		return _isVisible;
	}

	public void Hide()
	{
		SetVisibility(false);
	}

	/// <summary>
	/// 表示中のページを消す.
	/// </summary>
	public void ClearContent()
	{
		// Clearing the flag first means a pending timeout does not report a failure for the
		// abandoned page.
		_isLoading = false;
		if (_webViewObject != null)
		{
			_webViewObject.LoadURL("about:blank");
		}
	}

	public void EvaluateJS(string js)
	{
		GetWebViewObj().EvaluateJS(js);
	}

	public void SetScrollable(bool isScrollable)
	{
		_isScrollable = isScrollable;
	}

	public void SetTimeoutMilliSec(int milliSec)
	{
		_timeoutMilliSec = milliSec;
	}

	public void SetWebViewMargins(eType type)
	{
		float bottomRate = (type == eType.Agreement) ? BOTTOM_MARGIN_RATE_AGREEMENT : BOTTOM_MARGIN_RATE_ANNOUNCEMENT;
		// Example: a 1080×1920 screen gives side margins of 54 and a top margin of 230. The bottom
		// margin is 230 for announcements or 480 for agreements, with fractions dropped by the int
		// cast.
		_left = (int)(Screen.width * SIDE_MARGIN_RATE);
		_right = _left;
		_top = (int)(Screen.height * TOP_MARGIN_RATE);
		_bottom = (int)(Screen.height * bottomRate);
		ApplyMargins();
	}

	/// <summary>
	/// Changes only the bottom margin; left, top and right keep the values from the last
	/// SetWebViewMargins, or 0 if it was never called.
	/// </summary>
	public void SetWebViewBottomMargin(int bottom)
	{
		_bottom = bottom;
		ApplyMargins();
	}

	private void ApplyMargins()
	{
		if (_webViewObject != null)
		{
			_webViewObject.SetMargins(_left, _top, _right, _bottom);
		}
	}

	private IEnumerator CheckTimeout(string url)
	{
		// Example: 1500 ms waits 1.5 s; dividing by 1000.0f keeps the fraction.
		yield return new WaitForSeconds(_timeoutMilliSec / 1000.0f);
		// If the page has already loaded or failed, the flag is false and nothing is reported.
		if (_isLoading)
		{
			_isLoading = false;
			WebViewEventContext context = new WebViewEventContext();
			context.errorCode = TIMEOUT_ERROR_CODE;
			context.errorDomain = "timeout";
			context.errorMessage = "load timeout:" + url;
			NotifyFailLoad(context);
		}
	}

	private void OnCallFromPage(string message)
	{
		if (callbackPressURL != null)
		{
			WebViewEventContext context = new WebViewEventContext();
			context.message = message;
			callbackPressURL(context);
		}
	}

	private void OnLoaded(string url)
	{
		_isLoading = false;
		// OnLoaded is called only by the created view, so _webViewObject is set here.
		_webViewObject.HideIndicator();
		if (!_isScrollable)
		{
			// Runs after every load, so each page loaded while scrolling is off gets its overflow
			// hidden.
			_webViewObject.EvaluateJS("document.body.style.overflow = 'hidden';");
		}
	}

	/// <summary>
	/// errは説明文、httpErrはHTTPステータス. 数値ならerrorCodeに入れる.
	/// </summary>
	private void OnFailLoad(string error)
	{
		_isLoading = false;
		WebViewEventContext context = new WebViewEventContext();
		int code;
		// Example: an HTTP error string "404" gives errorCode 404, and a text description gives
		// -1.
		context.errorCode = int.TryParse(error, out code) ? code : -1;
		context.errorDomain = "webview";
		context.errorMessage = error;
		NotifyFailLoad(context);
	}

	private void NotifyFailLoad(WebViewEventContext context)
	{
		// Both timeouts and native failures pass through here, so the indicator is hidden and the
		// failure logged whichever way loading ended.
		Debug.LogWarning("WebViewController FailLoad code:" + context.errorCode + " " + context.errorMessage);
		if (_webViewObject != null)
		{
			_webViewObject.HideIndicator();
		}
		if (callbackFailLoad != null)
		{
			callbackFailLoad(context);
		}
	}
}
