/*
 * Checks whether the Twitter, Facebook or LINE apps are installed and hands share content to them
 * through Android intents or URLs, with a mailto: URL for mail. Each Can method scans the package
 * manager's installed-application list for a fixed package name via CheckInstalledPackage, which
 * reads one entry at a time through GetPackageName. Twitter and Facebook shares go through
 * MessageSend, which builds a SEND intent aimed at the app's package and starts it through a
 * chooser from the activity stored in a static field.
 */
using System;
using UnityEngine;

public static class QUABERENSocialAndroidCS
{
    // get the UnityPlayer class
    private static AndroidJavaObject clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    
    // get the current activity
    private static AndroidJavaObject activity = clazz.GetStatic<AndroidJavaObject>("currentActivity");
    
    // is LINE app installed ?
    public static bool CanShareWithLineAndroid()
    {
        // Exact, case-sensitive match against the LINE package name; any JNI failure during the
        // scan also yields false.
        bool isInstalled = CheckInstalledPackage("jp.naver.line.android");
        if (isInstalled)
        {
            return true;
        }
        
        return false;
    }
    
    // send message to LINE
    public static void ShareWithLineAndroid(string message)
    {
        bool canShare = CanShareWithLineAndroid();
        if (canShare)
        {
            string escapeURL = WWW.EscapeURL(message);
            string url = string.Format("line://msg/text/{0}", escapeURL);
            
            Application.OpenURL(url);
        }
    }
    
    // is Twitter app installed ?
    public static bool CanShareWithTwitterAndroid()
    {
        bool isInstalled = CheckInstalledPackage("com.twitter.android");
        if (isInstalled)
        {
            return true;
        }
        
        return false;
    }
    
    // send message to Twitter
    public static void ShareWithTwitterAndroid(string message, string imagePath)
    {
        Debug.Log("QUABERENSocialAndroidCS::ShareWithTwitterAndroid " + message);

        bool canShare = CanShareWithTwitterAndroid();
        if (canShare)
        {
            // The image path, possibly null, is passed through; a non-null path turns the share
            // into an image share.
            MessageSend(message, "twitter", imagePath);
        }
    }
    
    // is Facebook app installed ?
    public static bool CanShareWithFacebookAndroid()
    {
        bool isInstalled = CheckInstalledPackage("com.facebook.katana");
        if (isInstalled)
        {
            return true;
        }

        return false;
    }
    
    // send message to Facebook
    public static void ShareWithFacebookAndroid(string message)
    {
        // Facebook shares never carry an image: MessageSend receives null for the path.
        bool canShare = CanShareWithFacebookAndroid();
        if (canShare)
        {
            MessageSend(message, "facebook", null);
        }
    }
        
    // send message to share with Mail
    public static void ShareWithMailAndroid(string title, string message)
    {
        // No recipient is set, so the mailto: URL has an empty address part and carries only
        // subject and body.
        string toRecipients = string.Empty;
        // Uri.EscapeDataString percent-encodes the text, e.g. title "Hi there" becomes
        // "Hi%20there"; a null title or body is replaced with an empty string first, since
        // EscapeDataString throws on null.
        Application.OpenURL("mailto:"+ toRecipients + "?subject=" + Uri.EscapeDataString(title ?? string.Empty) + "&body=" + Uri.EscapeDataString(message ?? string.Empty));
    }
    
    private static bool CheckInstalledPackage(string packageName)
    {
        bool isInstalled = false;
        
        // WORK AROUND:
        // 不可解エラー対策
        AndroidJNI.AttachCurrentThread();
        // The local frame bounds the JNI local references created during the scan; PopLocalFrame
        // in finally releases them even if an exception is thrown.
        AndroidJNI.PushLocalFrame(0);
        try
        {
            // activity is unity player activity
            using (AndroidJavaClass clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = clazz.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager")) 
                    {
                        // Flag 0 asks for the plain list of installed applications; the loop then
                        // calls size and get on this java.util.List.
                        using (AndroidJavaObject appInfoList = packageManager.Call<AndroidJavaObject>("getInstalledApplications", new object[1] { 0 }))
                        {
                            int listCount = appInfoList.Call<int>("size");
                            for (int i = 0; i < listCount; i++)
                            {
                                // Entries whose name could not be read come back empty and are
                                // skipped instead of ending the scan.
                                string packageNameStr = GetPackageName(appInfoList, i);
                                if (!string.IsNullOrEmpty(packageNameStr)) 
                                {
                                    if (packageName.Equals(packageNameStr))
                                    {
                                        isInstalled = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any Java or JNI error is logged and the method returns false, so a failed check
            // looks like a missing app.
            Debug.Log(e.Message);
        }
        finally
        {
            // WORK AROUND:
            // 不可解エラー対策
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        return isInstalled;
    }

    private static string GetPackageName(AndroidJavaObject joApplicationInfoList, int index)
    {
        string packageName = string.Empty;

        // WORK AROUND:
        // 不可解エラー対策
        AndroidJNI.AttachCurrentThread();
        // Each lookup pushes its own nested frame, so the per-entry reference is freed before the
        // next index is read.
        AndroidJNI.PushLocalFrame(0);
        try
        {
            using (AndroidJavaObject joAppInfo = joApplicationInfoList.Call<AndroidJavaObject>("get", new object[1]{index}))
            {
                packageName = joAppInfo.Get<string>("packageName");
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            // Returning here still runs the finally block, so the frame is popped.
            return string.Empty;
        }
        finally
        {
            // WORK AROUND:
            // 不可解エラー対策
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
        }

        return packageName;
    }
    
    private static void MessageSend(string message, string SendType, string imagePath)
    {
        Debug.Log("QUABERENSocialAndroidCS::MessageSend " + message);

        string packageName = string.Empty;
        // Only "twitter" and "facebook" map to a package; any other SendType leaves packageName
        // empty.
        if (SendType.Equals("twitter"))
        {
            packageName = "com.twitter.android";
        }
        else if (SendType.Equals("facebook"))
        {
            packageName = "com.facebook.katana";
        }
        
        // create intent
        using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent"))
        {
            // set : ACTION = android.intent.action.SEND , PACKAGE = com.twitter.android
            intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");

            if (!string.IsNullOrEmpty(SendType))
            {
                intent.Call<AndroidJavaObject>("setPackage", new object[] { packageName }); //com.twitter.android
            }

            // set message
            if (!string.IsNullOrEmpty(message))
            {
                intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", message);
            }

            string mimeType = "text/plain";
            // With an image, the type becomes image/png whatever the file is. imagePath is a plain
            // file path, handed to Uri.parse as a file URI.
            if (imagePath != null)
            {
                mimeType = "image/png";
                
                // 画像のパスを Uri にして EXTRA_STREAM でセットする
                AndroidJavaClass clsUri = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject objUri = clsUri.CallStatic<AndroidJavaObject>("parse", new object[]{ "file://" + imagePath });
                intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", objUri);
            }
            
            intent.Call<AndroidJavaObject>("setType", new object[] { mimeType });
            
            // createChooser is static on Intent; the empty string is passed as the chooser's
            // title.
            AndroidJavaObject jChooser = intent.CallStatic<AndroidJavaObject>("createChooser", intent, string.Empty);
            jChooser.Call<AndroidJavaObject>("putExtra", "android.intent.extra.EXTRA_INITIAL_INTENTS", intent);
            
            // Uses the activity field captured at class initialization, not the one fetched inside
            // CheckInstalledPackage; 8001 is the request code any result would come back with.
            activity.Call("startActivityForResult", jChooser, 8001);
        }
    }
}
