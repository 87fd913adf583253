using System.IO;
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
		string zipFilePath = FileUtility.cachesFolder + zipFileName;

		using (ZipFile zipFile = new ZipFile(zipFilePath))
		{
			if (!string.IsNullOrEmpty(password))
			{
				zipFile.Password = password;
			}
			foreach (ZipEntry entry in zipFile)
			{
				string entryPath = Path.Combine(targetDirectory, entry.Name);
				if (entry.IsDirectory)
				{
					Directory.CreateDirectory(entryPath);
					continue;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
				using (Stream input = zipFile.GetInputStream(entry))
				using (FileStream output = File.Create(entryPath))
				{
					input.CopyTo(output);
				}
			}
		}
		Debug.Log("ResourceUnpacker Unpack:" + zipFilePath + " -> " + targetDirectory);
	}
}
