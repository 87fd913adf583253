/*
 * Offers static check-and-share calls for Twitter, Facebook, LINE and mail, and routes each one to
 * QUABERENSocialAndroidCS rather than to the native imports declared below. The Can methods report
 * whether a target can be used, and the Share methods open that target with the given text.
 * Callers may call Share without first calling Can, because each Android share method for Twitter,
 * Facebook and LINE repeats the installed-app check itself and does nothing when the app is
 * missing; mail has no such check.
 */
using UnityEngine;
using System.Runtime.InteropServices;


// attach : Hierarchy なし 空オブジェクト
// command :
// [ソーシャルシェア]
//   twitter    : QUABERENSocial.ShareWithTwitter("message");
//   facebook   : QUABERENSocial.ShareWithFacebook("message", null);
//   line       : QUABERENSocial.ShareWithLine("message");
//   mail       : QUABERENSocial.ShareWithMail("title", "body");

// [スクリーンショット共有]
// 例えばキャプチャーした画像「capture.png」をシェアしたい時は以下のように存在するパスを指定してください
// QUABERENSocial.ShareWithTwitter("message", Application.persistentDataPath + "/capture.png");
public class QUABERENSocial : UnityEngine.Object
{
	// check can use twitter - DLL Import
	[DllImport("__Internal", EntryPoint="_QUABERENSocialCanShareWithTwitter")]
	private static extern bool _QUABERENSocialCanShareWithTwitter();
	
	// share message on twitter - DLL Import
	[DllImport("__Internal", EntryPoint="_QUABERENSocialShareWithTwitter")]
	private static extern void _QUABERENSocialShareWithTwitter(string message, string imagePath, string url, string callbackTarget);


	// check can use facebook
	[DllImport("__Internal", EntryPoint="_QUABERENSocialCanShareWithFacebook")]
	private static extern bool _QUABERENSocialCanShareWithFacebook();

	// share message on facebook - dll import
	[DllImport("__Internal", EntryPoint="_QUABERENSocialShareWithFacebook")]
	private static extern void _QUABERENSocialShareWithFacebook(string message, string imagePath, string callbackTarget);


	// check can use LINE
	[DllImport("__Internal", EntryPoint="_QUABERENSocialCanShareWithLine")]
	private static extern bool _QUABERENSocialCanShareWithLine();
	
	// share message on LINE - DLL Import
	[DllImport("__Internal", EntryPoint="_QUABERENSocialShareWithLine")]
	private static extern void _QUABERENSocialShareWithLine(string message, string callbackTarget);


	// check can use mail
	[DllImport("__Internal", EntryPoint="_QUABERENSocialCanShareWithMail")]
	private static extern bool _QUABERENSocialCanShareWithMail();

	// share message by mail - DLL Import
	[DllImport("__Internal", EntryPoint="_QUABERENSocialShareWithMail")]
	private static extern void _QUABERENSocialShareWithMail(string title, string message, string callbackTarget);
	
	// ignore error
	private static bool _ignoreQUABERENSocialError = false;
	
	public static bool IgnoreSocialError
	{
		set { _ignoreQUABERENSocialError = value; }
		get { return _ignoreQUABERENSocialError; }
	}
	
	// check can use twitter.
	public static bool CanShareWithTwitter(bool isIgnoreErrorMessage = false)
	{
		// The result comes only from whether the Twitter app package is installed on the device.
		bool isCan = false;
		
		isCan = QUABERENSocialAndroidCS.CanShareWithTwitterAndroid();
		
		return isCan;
	}
	
	public static void ShareWithTwitter(string message, GameObject callbackTarget = null)
	{
		Debug.Log("QUABERENSocial::ShareWithTwitter " + message);

		// Passes a null image path, so the Android side sends a text/plain share.
		QUABERENSocialAndroidCS.ShareWithTwitterAndroid(message, null);
	}
	
	public static void ShareWithTwitter(string message, string imagePath, GameObject callbackTarget = null)
	{
		Debug.Log("QUABERENSocial::ShareWithTwitter2 " + message);

		QUABERENSocialAndroidCS.ShareWithTwitterAndroid(message, imagePath);
	}
	
	public static void ShareWithTwitter(string message, string imagePath, string shareURL, GameObject callbackTarget = null)
	{
		Debug.Log("QUABERENSocial::ShareWithTwitter2 " + message);

		// A null shareURL leaves the message untouched; otherwise it is appended after one space,
		// e.g. "Score 120" with "u" becomes "Score 120 u", because the Android call takes no
		// separate URL.
		if(shareURL != null)
		{
			message = message + " " + shareURL;
		}
		QUABERENSocialAndroidCS.ShareWithTwitterAndroid(message, imagePath);
	}
	
	public static bool CanShareWithFacebook()
	{
		bool isCan = false;

		isCan = QUABERENSocialAndroidCS.CanShareWithFacebookAndroid();
		
		return isCan;
	}
	
	public static void ShareWithFacebook(string message, string imagePath, GameObject callbackTarget = null)
	{
		// Shares nothing if the Facebook app package is not installed.
		QUABERENSocialAndroidCS.ShareWithFacebookAndroid(message);
	}
	
	
	public static bool CanShareWithLine()
	{
		bool isCan = false;

		isCan = QUABERENSocialAndroidCS.CanShareWithLineAndroid();
		
		return isCan;
	}
	
	public static void ShareWithLine(string message, GameObject callbackTarget = null)
	{
		QUABERENSocialAndroidCS.ShareWithLineAndroid(message);
	}
	

	public static bool CanShareWithMail()
	{
		bool isCan = false;

		// Mail is always reported as available, since ShareWithMailAndroid opens a mailto: URL
		// without checking for a mail app.
		isCan = true;
		
		return isCan;
	}
	
	public static void ShareWithMail(string title, string message, GameObject callbackTarget = null)
	{
		// A null title or message is sent as empty text by the Android side.
		QUABERENSocialAndroidCS.ShareWithMailAndroid(title, message);
	}
}
