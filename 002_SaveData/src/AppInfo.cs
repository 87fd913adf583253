/*
 * Supplies static device, build and Android package details, and builds the local HTML folder
 * path, choosing its base by whether the app runs in the editor and its subfolder by region or
 * language.
 */
using UnityEngine;

public class AppInfo
{
	public const string BINARY_VERSION = "2.9.3";
	public const string ASSET_BUNDLE_FOLDER = "AssetBundle/";

    public static string osInfo { get { return "Android"; } }
    /// <summary>
    /// Joins the package version name and version code with " / " between them.
    /// </summary>
    public static string appVersionForCustomerSupport { get { return string.Format("{0} / {1}", AndroidPackageInfo.GetAppVersionName(), AndroidPackageInfo.GetAppVersionCode()); } }
    public static string buildVersion { get { return string.Format("{0}", AndroidPackageInfo.GetAppVersionCode()); } }
    public static string deviceName { get { return SystemInfo.deviceModel; } }
    public static string deviceOsVersion { get { return SystemInfo.operatingSystem; } }
    public static string deviceToken { get { return null; } }
    public static string zipPass { get { return "YOUR_ZIP_PASSWORD"; } }
	
    public static string GetLocalHtmlPathWithLang() {
        return GetLocalHtmlPath0(false);
    }
    public static string GetLocalHtmlPathWithRegion() {
        return GetLocalHtmlPath0(true);
    }
    /// <summary>
    /// Both public wrappers land here, and the flag picks whether region or language decides
    /// between html/ and html_OTHER/; e.g. in the editor with a non-JP region the result is
    /// dataPath + "/StreamingAssets/Contents/html_OTHER/".
    /// </summary>
    private static string GetLocalHtmlPath0(bool isRegionDepend) {
		string path = string.Empty;

		if (Application.isEditor) {
			path = Application.dataPath + "/StreamingAssets/Contents/";
        }
        else {
            path = "file:///android_asset/Contents/";
        }

        if (isRegionDepend) {
            if (RegionInfo.IsRegionJP) {
                path += "html/";
            }
            else {
                path += "html_OTHER/";
            }
        }
        else {
            if (LangInfo.IsLangJP) {
                path += "html/";
            }
            else {
                path += "html_OTHER/";
            }
        }

		return path;
	}
}
