// Stand-in for the web-view plug-in's WebViewObject: calls are logged; no page is shown or loaded here.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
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
