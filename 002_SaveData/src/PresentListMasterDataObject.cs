/*
 * Downloads the server's present list CSV when its update date changes and returns only the rows
 * newer than the highest present id the player has already received. UpdatePresentListRequest
 * compares the dates and either starts CheckPresentList or reports null for no update.
 * CheckPresentList downloads and unpacks the zip, reads the CSV and passes it to AddData. AddData
 * builds PresentListMasterData rows and returns the new highest id, which is stored in the
 * persistent save data. Errors reach the caller only through errorCallback.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds one CSV row; a field stays at its default when its column is absent from the header.
/// </summary>
public class PresentListMasterData
{
	/// プレゼントID
	public int presentID;
	/// 理由
	public string reason;
	/// 日付
	public string date;
	/// アイテムID
	public string itemID;
	/// 数
	public int count;
	
	
	public PresentListMasterData()
	{
	}
	
	
	/// *********************************************************
	/// 日付の取得
	/// *********************************************************
	public string GetDateString()
	{
		return date;
	}
	
	
	/// *********************************************************
	/// 内容の取得
	/// *********************************************************
	public string GetReasonString()
	{
		// reason is the suffix of a localization key; for example, reason 3 looks up
		// PresentReason_3.
		string headName = "PresentReason_" + reason;
		return LocalizedStringManager.GetInstance().getLocalizedString(headName, true);
	}
}


public class PresentListMasterManager
{
    private static PresentListMasterManager instance = null;
	
	
    public static PresentListMasterManager GetInstance()
	{
        if(instance == null)
		{
            instance = new PresentListMasterManager();
		}
        return instance;
    }
	
	
	/// *********************************************************
    /// プレゼント管理マスターの更新
	/// presentList == null の場合は更新しない
	/// *********************************************************
	public void UpdatePresentListRequest(Action<PresentListMasterData[]> completeCallback, Action<string> errorCallback)
	{
		DRMasterData drMasterData = DRMasterManager.GetInstance().GetMasterData();
		string drUpdateDate = drMasterData == null ? null : drMasterData.updatePresentListDate;
		string presentListUpdateDate = PlayerParamsManager.GetInstance().GetDownloadPresentListDate();
		// A download starts only when the server date is non-empty and differs from the stored
		// download date. Otherwise completeCallback gets null, which means nothing changed rather
		// than an empty list.
		if(!string.IsNullOrEmpty(drUpdateDate) && drUpdateDate != presentListUpdateDate)
		{
			List<PresentListMasterData> presentList = new List<PresentListMasterData>();
			CheckPresentList(completeCallback, errorCallback, presentList, drUpdateDate);
		}
		else
		{
			// 更新しない
			if (completeCallback != null)
			{
				completeCallback(null);
			}
		}
	}
	
	
	/// *********************************************************
	/// プレゼント管理マスター確認
	/// *********************************************************
	public void CheckPresentList(Action<PresentListMasterData[]> successCallback, Action<string> errorCallback, List<PresentListMasterData> presentList, string updateDate)
	{
		string fileName = "PresentList.csv";
		string zipFolder = FileUtility.contentsFolder + "LuaScripts/PresentList/";
		
		// ローカルに保存しない場合のコンテンツフォルダ
		string savedZipFolderName = "LuaScripts/"; 
		
		// Zipパスワード
		string zipPassword = AppInfo.zipPass;
		
		// ファイルサーバーコンテンツルートからのURL
		string date = "?p=" + WWW.EscapeURL(updateDate);
		// The escaped update date is passed separately as the p query value.
		string url = ServerInfo.FileServerURL + "PresentList.zip";
		
		// ダウンロード開始
		StreamAssetDownloader.GetInstance().StartDownloadRequest(url, date, savedZipFolderName, ()=> {
			try
			{
				// CSV読み込み
				StreamReader sr = new StreamReader(zipFolder + fileName, Encoding.GetEncoding("utf-8"));
				string text = sr.ReadToEnd();
				// When the text is non-empty, the saved highest received id filters out old
				// presents and is overwritten with AddData's result before the callback runs.
				sr.Close();
				
				// CSVに情報があるか
				if(string.IsNullOrEmpty(text) == false)
				{
					// 最大になるプレゼントIDを保存する
					int lastPresentID = SaveDataManager.GetInstance().PersistentData.recievedPresentID;
					
					// プレゼント管理一覧作成
					lastPresentID = AddData(presentList, text, lastPresentID);
					
					// 最大プレゼントIDを保存する
					SaveDataManager.GetInstance().PersistentData.recievedPresentID = lastPresentID;
					
					// ファイルの削除
					if(System.IO.Directory.Exists(zipFolder))
					{
						// The unpacked folder is removed only on this non-empty path.
						System.IO.Directory.Delete(zipFolder, true);
					}
				}
				
				// 終了
				if (successCallback != null)
				{
					// An empty CSV still counts as success and delivers an empty array.
					successCallback(presentList.ToArray());
				}
			}
			catch(System.Exception e)
			{
				// エラー終了
				if (errorCallback != null)
				{
					// Any exception in reading or parsing, including a non-numeric PresentID or
					// Count, goes to errorCallback, and the stored highest id is then left
					// unchanged.
					errorCallback(e.Message);
				}
			}
			return;
			
		}, (error)=> {
			// エラー終了
			if (errorCallback != null)
			{
				errorCallback(error);
			}
			return;
			
		}, null, zipPassword, true, false);
	}
	
	
	/// *********************************************************
	/// プレゼント管理情報作成
	/// *********************************************************
	protected int AddData(List<PresentListMasterData> presentList, string text, int lastPresentID)
	{
		int maxLastPresentID = lastPresentID;
		
		// 行単位に分析
		string[] separator1 = {"\r", "\n"};
		// Empty lines are removed; empty cells are kept so each column stays under its header name.
		string[] lines = text.Split(separator1, StringSplitOptions.RemoveEmptyEntries);

		// 前から読み取り
		if(lines != null && lines.Length > 0)
		{
			Dictionary<int, string> infoMap = new Dictionary<int, string>();

			// 行を区切り文字で切り分ける
			string[] separator2 = {","};

			// The first non-empty line is the header, mapping column index to name; rows made only
			// of commas are skipped.
			for(int i = 0; i < lines.Length; i++)
			{
				string[] column = lines[i].Split(separator2, StringSplitOptions.None);

				// カラムのある行なら
				if(column != null && lines[i].Trim(',').Length > 0)
				{
					// 先頭行はプロパティ名
					if(i == 0)
					{
						for(int j = 0; j < column.Length; j++)
						{
							infoMap.Add(j, column[j]);
						}
						continue;
					}
					
					PresentListMasterData data = new PresentListMasterData();
					
					for(int j = 0; j < column.Length; j++)
					{
						// Columns are matched by header name, so their order in the file does not
						// matter; int.Parse throws on a non-numeric PresentID or Count.
						if(infoMap[j] == "PresentID")
						{
							data.presentID = int.Parse(column[j]);
						}
						else if(infoMap[j] == "Reason")
						{
							data.reason = column[j];
						}
						else if(infoMap[j] == "Date")
						{
							data.date = column[j];
						}
						else if(infoMap[j] == "ItemID")
						{
							data.itemID = column[j];
						}
						else if(infoMap[j] == "Count")
						{
							data.count = int.Parse(column[j]);
						}
					}
					
					// すでにデータがある場合は情報は取得しない
					if(data.presentID <= lastPresentID)
					{
						// Each row is compared with the incoming lastPresentID, not the running
						// maximum, so row order does not matter. For example, lastPresentID 10
						// with rows 9, 13 and 11 adds 13 and 11 and returns 13.
						continue;
					}
					
					presentList.Add(data);
					
					// 最大プレゼントIDの更新
					if(maxLastPresentID < data.presentID)
					{
						maxLastPresentID = data.presentID;
					}
				}
			}
		}
		
		// With no new rows, the input value comes back unchanged.
		return maxLastPresentID;
	}
}
