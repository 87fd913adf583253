// Stand-in for the web-view plug-in's WebViewObject: a page is fetched (over HTTP, or from StreamingAssets for
// file:///android_asset/) but not shown; the page's messages come back through the callback given to Init.
using System.Collections;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback(string msg);

	const string AndroidAsset = "file:///android_asset/";

	Callback m_onCallFromPage;
	Callback m_onError;
	Callback m_onHttpError;
	Callback m_onLoaded;

	public void Init(Callback cb = null, Callback err = null, Callback httpErr = null, Callback ld = null)
	{
		m_onCallFromPage = cb;
		m_onError = err;
		m_onHttpError = httpErr;
		m_onLoaded = ld;
	}

	public void LoadURL(string url)
	{
		Debug.Log("[WebViewObject] LoadURL " + url);
		StartCoroutine(Load(url));
	}

	// A message from the page (sent to this object by name, as the plug-in's native side does).
	public void CallFromJS(string message)
	{
		Debug.Log("[WebViewObject] CallFromJS " + message);
		if (m_onCallFromPage != null) {
			m_onCallFromPage(message);
		}
	}

	IEnumerator Load(string url)
	{
		if (url != "about:blank") {
			// The app's assets are the player's StreamingAssets.
			string source = url.StartsWith(AndroidAsset) ? Application.streamingAssetsPath + "/" + url.Substring(AndroidAsset.Length) : url;
			WWW www = new WWW(source);
			yield return www;
			if (!string.IsNullOrEmpty(www.error)) {
				// An HTTP error is reported with its status code, anything else with its description.
				if (www.responseHeaders.ContainsKey("STATUS")) {
					if (m_onHttpError != null) {
						m_onHttpError(www.error.Split(' ')[0]);
					}
				}
				else if (m_onError != null) {
					m_onError(www.error);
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
