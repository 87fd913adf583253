/*
 * Downloads a comma-separated list of user IDs when the master data's update date differs from the
 * date stored by PlayerParamsManager. It reads the list from the extracted archive, deletes the
 * extracted folder, and passes the entries to completeCallback. When no download is needed,
 * completeCallback receives null. This method does not store the new date itself.
 */
using System;
using System.IO;
using UnityEngine;


/// <summary>
/// FraudUserListMasterManager
/// </summary>
public class FraudUserListMasterManager
{
    private static FraudUserListMasterManager instance;

	public static FraudUserListMasterManager GetInstance()
	{
		if ( instance == null )
		{
			instance = new FraudUserListMasterManager();
		}
		return instance;
	}

	/// <summary>不正ユーザーリストダウンロード リクエスト</summary>
	public void UpdateFraudUserListRequest(System.Action<string[]> completeCallback, System.Action<string> errorCallback)
	{
		string localUpdateDate = null;
		DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
		if (masterData != null )
		{
			localUpdateDate = masterData.updateFraudUserListDate;
		}

		string fraudUserListDate = PlayerParamsManager.GetInstance().GetDownloadFraudUserListDate();

		// 更新の必要が無ければスルー
		if (!string.IsNullOrEmpty(localUpdateDate) &&  localUpdateDate != fraudUserListDate)
		{
			// パラメータ付き
			string param = "?p=" + WWW.EscapeURL(localUpdateDate);
			string url = ServerInfo.FileServerURL + "Fraud.zip";
			string outputfolderpath = "LuaScripts/";
			string zippass = AppInfo.zipPass;
			StreamAssetDownloader.GetInstance().StartDownloadRequest(url, param, outputfolderpath,
				() => {
					string fileContents = null;
					// The archive is extracted under LuaScripts/, and the CSV is read from its
					// Fraud subfolder inside the contents folder.
					string outputfolderpath2 = FileUtility.contentsFolder + "LuaScripts/Fraud/";
					try
					{
						//	ファイル名を指定して展開したディレクトリ内のファイルを読み込む
						var fileName = "FraudUserList.csv";
						StreamReader sr = new System.IO.StreamReader(outputfolderpath2 + fileName, System.Text.Encoding.GetEncoding( "utf-8" ));

						//	読み込んだファイルを表示する
						fileContents = sr.ReadToEnd();
						sr.Close();
					}
					catch(System.Exception e)
					{
						//	ファイルを開くのに失敗したら、エラーを通知
						if (errorCallback != null)
						{
							errorCallback(e.Message);
						}
						return; 
					}
					fileContents = Utility.AdjustCsvString(fileContents); // おまじない			
					string[] separator2 = new string[]{",",};
					// Splits on commas and drops empty entries, so "a,,b," gives {"a", "b"}.
					string[] fileparams = fileContents.Split(separator2, StringSplitOptions.RemoveEmptyEntries);

					// The folder is removed after parsing and before the callback. On a read
					// failure the method returns earlier, so the folder is left in place.
					if (Directory.Exists(outputfolderpath2))
					{
						System.IO.Directory.Delete(outputfolderpath2, true);
					}

					if (completeCallback != null)
					{
						completeCallback(fileparams);
					}
				},
				(error)=> {
					if (errorCallback != null)
					{
						errorCallback(error);
					}
					return;
				},
				null,
				zippass,
				true,
				false
			);
		}
		else
		{
			if (completeCallback != null)
			{
				// Null tells the caller that no new list was downloaded.
				completeCallback(null);
			}
		}
	}
}
