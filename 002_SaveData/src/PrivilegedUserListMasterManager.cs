/*
 * Fetches a list of privileged user entries from the file server whenever the master data's
 * privileged-user date differs from the date stored in player params. On a mismatch it asks
 * StreamAssetDownloader to download Privileged.zip, with the date as the p query value, and to
 * unpack it under LuaScripts/. It then reads PrivilegedUserList.csv, normalizes the text with
 * Utility.AdjustCsvString and passes the comma-separated values to the caller. When the dates
 * match, completeCallback receives null instead of an array, so callers must read null as meaning
 * no new list.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// 閲覧権限があるデータのリスト取得
/// </summary>
public class PrivilegedUserListMasterManager
{
	/// <summary>シングルトンインスタンス</summary>
	private static PrivilegedUserListMasterManager instance = null;

	/// <summary>
	/// インスタンスを取得(シングルトン)
	/// </summary>
	/// <returns></returns>
	public static PrivilegedUserListMasterManager GetInstance()
	{
		if (instance == null)
		{
			instance = new PrivilegedUserListMasterManager();
		}
		return instance;
	}

	/// <summary>
	/// サーバからデータを取得し、配列に格納
	/// </summary>
	/// <param name="completeCallback"></param>
	/// <param name="errorCallback"></param>
	public void UpdatePrivilegedUserListRequest(Action<string[]> completeCallback,
		Action<string> errorCallback)
	{
		DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
		string updatePriviligedUserDate	= (masterData==null) ? null : masterData.updatePrivilegedUserDate;
		string currentUpdatePriviledgeUserDate = PlayerParamsManager.GetInstance().GetUpdatePrivilegedUserDate();

		// A missing master data gives a null date. That still counts as a match when the stored
		// date is also null, so no download happens.
		if (updatePriviligedUserDate != currentUpdatePriviledgeUserDate)
		{
			string updateDate = "?p=" + UnityEngine.WWW.EscapeURL(updatePriviligedUserDate);
			string	fileURL	= ServerInfo.FileServerURL + "Privileged.zip";

			// storageAssetのzipを解凍する先のパス
			string dstPath = "LuaScripts/";
			string zipPass = AppInfo.zipPass;

			StreamAssetDownloader.GetInstance().StartDownloadRequest (fileURL, updateDate, dstPath, () =>
			{
				string dataString = null;

				// Docuementフォルダに解凍したディレクトリのパス
				string dataFolderPath = FileUtility.contentsFolder + "LuaScripts/Privileged/";

				// Documentフォルダの解凍済みのファイルを読み込み
				// 最新の情報が入ってる前提で-----------------------------------
				try
				{
					// The file is read from the Privileged folder that the unpacked zip produced
					// under the contents folder.
					string fileName = "PrivilegedUserList.csv";
					// csvファイルを直読み
					StreamReader sr = new StreamReader(dataFolderPath + fileName, Encoding.GetEncoding("utf-8"));
	
					// 読み込み
					dataString = sr.ReadToEnd();
					sr.Close();
				}
				catch (System.Exception e) 
				{
					if (errorCallback != null)
					{
						errorCallback.Invoke(e.Message);
					}
					return;
				}

				// データを整形
				dataString = Utility.AdjustCsvString(dataString);

				// データを配列に変換(区切り文字が,しか対応していないことに注意)
				string[] dataArray = dataString.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

				// ダウンロードするファイルが残ってる階層をフォルダごと削除(Oculusで容量制限に引っかかるため)
				if (Directory.Exists(dataFolderPath))
				{
					Directory.Delete(dataFolderPath, true);
				}

				// 通信処理完了
				if (completeCallback != null)
				{
					// Empty values are dropped by the split, so on this path the array may be
					// empty but is never null.
					completeCallback.Invoke(dataArray);
				}
			},
				// エラー処理
				(error) =>
			{
				// Download or unpack errors are passed to errorCallback unchanged, and
				// completeCallback is not called.
				if (errorCallback != null)
				{
					errorCallback.Invoke(error);
				}
				return;
			},
			// 決められた数のファイルをダウンロードしたら終了
			null, zipPass, true, false);
		}
		else if (completeCallback != null)
		{
			completeCallback(null);
		}
	}
}
