/*
 * Wraps Resources.Load and builds paths under Application.persistentDataPath. The folder
 * properties create their directory on each access if it is missing, so callers can write into
 * them at once.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// リソース読み込みと、書き込み可能なフォルダのパス.
/// </summary>
public static class FileUtility
{
	// ダウンロードしたコンテンツ(Lua、AssetBundle、テーブル)の置き場.
	private const string CONTENTS_FOLDER_NAME = "Contents";
	// ダウンロードしたzipをいったん置く場所.
	private const string CACHES_FOLDER_NAME = "Caches";

	public static Object LoadResource(string path)
	{
		return Resources.Load(path);
	}

	/// <summary>
	/// コンテンツフォルダ(末尾は"/").無ければ作る.
	/// </summary>
	public static string contentsFolder
	{
		get { return GetFolder(CONTENTS_FOLDER_NAME); }
	}

	/// <summary>
	/// キャッシュフォルダ(末尾は"/").無ければ作る.
	/// </summary>
	public static string cachesFolder
	{
		get { return GetFolder(CACHES_FOLDER_NAME); }
	}

	public static string GetContentsPath()
	{
		return contentsFolder;
	}

	/// <summary>
	/// シェア用のスクリーンキャプチャの保存先.
	/// </summary>
	public static string GetScreenCaptureFilePathForShared(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	private static string GetFolder(string folderName)
	{
		// The trailing "/" lets callers append a file name directly, e.g. contentsFolder +
		// "a.lua".
		string path = Path.Combine(Application.persistentDataPath, folderName) + "/";
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
		return path;
	}
}
