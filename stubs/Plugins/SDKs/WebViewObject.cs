// Stand-in for the web-view plug-in's WebViewObject: calls are logged; a page is fetched but not shown.
using System.Collections;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback(string msg);

	Callback m_onError;
	Callback m_onHttpError;
	Callback m_onLoaded;

	public void Init(Callback cb = null, Callback err = null, Callback httpErr = null, Callback ld = null)
	{
		m_onError = err;
		m_onHttpError = httpErr;
		m_onLoaded = ld;
	}

	public void LoadURL(string url)
	{
		Debug.Log("[WebViewObject] LoadURL " + url);
		StartCoroutine(Load(url));
	}

	IEnumerator Load(string url)
	{
		if (url != "about:blank") {
			WWW www = new WWW(url);
			yield return www;
			if (!string.IsNullOrEmpty(www.error)) {
				Callback failed = www.responseHeaders.ContainsKey("STATUS") ? m_onHttpError : m_onError;
				if (failed != null) {
					failed(www.error);
				}
				yield break;
			}
		}
		if (m_onLoaded != null) {
			m_onLoaded(url);
		}
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Debug.Log("[WebViewObject] SetMargins " + left + "," + top + "," + right + "," + bottom);
	}

	public void SetVisibility(bool v)
	{
		Debug.Log("[WebViewObject] SetVisibility " + v);
	}

	public static void SetInfoSearchForIOS(bool value)
	{
		Debug.Log("[WebViewObject] SetInfoSearchForIOS " + value);
	}

	public static void SetJaSearchForIOS(bool value)
	{
		Debug.Log("[WebViewObject] SetJaSearchForIOS " + value);
	}

	public static void SetTestSearchForIOS(bool value)
	{
		Debug.Log("[WebViewObject] SetTestSearchForIOS " + value);
	}

	public void EvaluateJS(string js)
	{
		Debug.Log("[WebViewObject] EvaluateJS " + js);
	}

	public void ShowIndicator()
	{
		Debug.Log("[WebViewObject] ShowIndicator");
	}

	public void HideIndicator()
	{
		Debug.Log("[WebViewObject] HideIndicator");
	}
}
