using UnityEngine;
using System.Linq;

/// <summary>
/// Both calls delegate to InAppPurchasePlugin. The static fields still resolve the current activity
/// the first time the class is touched.
/// </summary>
public class ClipboardPlugin : Object
{
	// get the UnityPlayer class
	private static AndroidJavaObject clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	
	// get the current activity
	private static AndroidJavaObject activity = clazz.GetStatic<AndroidJavaObject>("currentActivity");
	
	public static void SetTextToClipboard(string text)
	{
		InAppPurchasePlugin.SetTextToClipboardForAndroid(text);
	}
	
	// get text from clipboard
	public static string GetTextFromClipboard()
	{
		string result = InAppPurchasePlugin.GetTextFromClipboardForAndroid();
		
		return result;
	}
}
