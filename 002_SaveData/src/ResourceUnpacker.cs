/*
 * Extracts a password-protected zip from the caches folder into a target directory with
 * SharpZipLib's FastZip, then logs both paths; extraction errors propagate to the caller.
 */
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// キャッシュフォルダにダウンロードしたzip(パスワード付き)を展開する. 失敗時は例外.
/// </summary>
public static class ResourceUnpacker
{
	/// <summary>
	/// FileUtility.cachesFolder + zipFileName を targetDirectory に展開する.
	/// </summary>
	public static void Unpack(string zipFileName, string targetDirectory, string password)
	{
		// Plain concatenation, so cachesFolder must already end with a path separator.
		string zipFilePath = FileUtility.cachesFolder + zipFileName;
		FastZip fastZip = new FastZip();
		fastZip.Password = password;
		fastZip.ExtractZip(zipFilePath, targetDirectory, null);
		Debug.Log("ResourceUnpacker Unpack:" + zipFilePath + " -> " + targetDirectory);
	}
}
