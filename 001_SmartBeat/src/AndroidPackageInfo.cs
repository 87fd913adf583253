/*
 * Reads the Android app's version name, version code and API level by passing each call straight
 * through to InAppPurchasePlugin.
 */
using UnityEngine;


public class AndroidPackageInfo
{
	public static string GetAppVersionName()
	{
		string version = InAppPurchasePlugin.GetAppVersionNameForAndroid();
		return version;
	}

	public static int GetAppVersionCode()
	{
		int version = InAppPurchasePlugin.GetAppVersionCodeForAndroid();
		return version;
	}
	
	public static int GetAPILevelForAndroid()
	{
		int level = InAppPurchasePlugin.GetAPILevelForAndroid();
		return level;
	}
}
