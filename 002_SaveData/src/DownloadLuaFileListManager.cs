/*
 * Fetches the list of Lua files to download when the list date in the master data differs from the
 * date saved in player params. On a mismatch it downloads a zipped CSV and turns every data row
 * into a file name and update date. It then deletes the unpacked folder and hands the rows to
 * completeCallback. With no new date, or an equal one, it passes null. Unlike the asset bundle
 * list, it applies no version filter and no per-file date comparison, so each data row is
 * returned.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// ダウンロード用Luaファイル一覧情報
/// </summary>
public class DownloadLuaFileListInfo
{
	public string downloadFileName;
	public string updateDate;
}

/// <summary>
/// ダウンロード用(更新して取ってくる)Luaファイル一覧管理クラス
/// </summary>
public class DownloadLuaFileListManager
{
	/// <summary>
	/// インスタンス.
	/// </summary>
	private static DownloadLuaFileListManager instance;

	/// <summary>
	/// 取得.
	/// </summary>
	public static DownloadLuaFileListManager GetInstance()
	{
		if (instance == null) {
			instance = new DownloadLuaFileListManager();
		}
		
		return instance;
	}

	/// <summary>
	/// ダウンロードするLuaファイル一覧を更新して返す.
	/// </summary>
	public void UpdateDownloadLuaFileList(Action<DownloadLuaFileListInfo[]> completeCallback, Action<string> errorCallback)
	{
		// ダウンロードのLuaファイル一覧
		List<DownloadLuaFileListInfo> downloadLuaFileList = new List<DownloadLuaFileListInfo>();

		// dat.luaからダウンロードすべきLuaファイル一覧の更新日を取得
		DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
		// Missing master data or an empty date skips the download and completes with null.
		string newUpdateLuaFileListDate = (masterData == null) ? null : masterData.updateLuaFileListDate;
		// 取得済みの更新資源一覧の更新日
		string downloadLuaFileListDate = PlayerParamsManager.GetInstance().GetDownloadLuaFileListDate();


		// dat.luaのダウンロードすべきLuaファイル一覧情報の更新日と、取得済みの更新資源一覧の更新日が不一致なら、ダウンロードすべきLuaファイル一覧の情報として更新.
		if (!String.IsNullOrEmpty(newUpdateLuaFileListDate) && newUpdateLuaFileListDate != downloadLuaFileListDate) {
			// ダウンロードすべきLuaファイル一覧のファイルを取得するためのクエリー設定
			string downloadQuery = "?p=" + WWW.EscapeURL(newUpdateLuaFileListDate);
			// Luaファイル一覧圧縮ファイルのホスト.
			string downloadHost = ServerInfo.FileServerURL + "DownloadLuaInfo.zip";
			// Luaファイル一覧圧縮ファイルの展開パス.
			string expandPath = "LuaScripts/";
			// Luaファイル一覧圧縮ファイルのパスワード.
			string zipPass = AppInfo.zipPass;
			// ダウンロードすべきLuaファイルファイルのダウンロード.
			StreamAssetDownloader.GetInstance().StartDownloadRequest(downloadHost, downloadQuery, expandPath, delegate {
				// テキストデータ
				string textData = null;
				
				// ダウンロード用Luaファイル一覧フォルダのパス
				string directoryPath = FileUtility.contentsFolder + "LuaScripts/DownloadLuaInfo/";
				// A read failure goes to errorCallback and returns early, leaving the unpacked
				// folder in place and completeCallback uncalled.
				StreamReader sr;
				try {
					// ファイル名
					string fileName = "DownloadLuaList.csv";
					// ファイルを開く
					sr = new StreamReader(directoryPath + fileName, Encoding.GetEncoding("utf-8"));
					// ファイルを読み込む
					textData = sr.ReadToEnd();
					// ファイルを閉じる
					sr.Close();
				} catch (System.Exception e) {
					if (errorCallback != null) {
						errorCallback(e.Message);
					}
					return;
				}
				
				// 改行で分割する
				string[] separator1 = {"\r", "\n"};
				// Blank lines are dropped, so the first remaining line is taken as the header row
				// that names each column position.
				string[] lineRecords = textData.Split(separator1, System.StringSplitOptions.RemoveEmptyEntries);
				
				if (lineRecords != null && lineRecords.Length > 0) {
					Dictionary<int, string> headerIndexNames = new Dictionary<int, string>();
					// カンマで分割する
					string[] separator2 = {","};
					for(int lineNum = 0; lineNum < lineRecords.Length; lineNum++) {
						string[] fields = lineRecords[lineNum].Split(separator2, System.StringSplitOptions.RemoveEmptyEntries);
						if (fields != null && fields.Length > 0) {
							// ヘッダー情報
							if (lineNum == 0) {
								for(int fieldNum = 0; fieldNum < fields.Length; fieldNum++) {
									headerIndexNames.Add(fieldNum, fields[fieldNum]);
								}
							} else {
								DownloadLuaFileListInfo info = new DownloadLuaFileListInfo();
								for(int fieldNum = 0; fieldNum < fields.Length; fieldNum++) {
									if (headerIndexNames[fieldNum] == "FileName") {
										info.downloadFileName = fields[fieldNum];
									} else if (headerIndexNames[fieldNum] == "UpdateDate") {
										info.updateDate = fields[fieldNum];
									}
								}
								// Each data row is added, even one whose columns matched neither
								// FileName nor UpdateDate, which then has both fields null.
								downloadLuaFileList.Add(info);
							}
						}
					}
				}

				// ダウンロード用Luaファイル一覧のフォルダを削除.
				if(Directory.Exists(directoryPath)) {
					Directory.Delete(directoryPath, true);
				}

				if (completeCallback != null) {
					// An empty array means the list was read but held no data rows; the null
					// passed below means no list was fetched.
					completeCallback(downloadLuaFileList.ToArray());
				}
			}, delegate(string error) {
				if (errorCallback != null) {
					errorCallback(error);
				}
			}, null, password: zipPass);
		} else {
			if (completeCallback != null) {
				completeCallback(null);
			}
		}
	}
}
