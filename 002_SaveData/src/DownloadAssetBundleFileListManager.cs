/*
 * Decides which asset bundle files need downloading and reports the result through callbacks. The
 * update method compares the file-list date from the master data with the date saved in player
 * params. It clears the saved date when cached scriptable objects are missing or an earlier update
 * is still recorded as in progress, which forces a fresh list. When the dates differ, it downloads
 * a zipped CSV, keeps rows with a supported version and a changed file date, deletes the unpacked
 * folder and passes the rows on; otherwise it passes null.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// ダウンロード資源一覧情報
/// </summary>
public class DownloadAssetBundleFileListInfo
{
	public string version;
	public string fileName;
	public string updateDate;
}

/// <summary>
/// ダウンロード用(更新して取ってくる)、資源一覧管理クラス
/// </summary>
public class DownloadAssetBundleFileListManager
{
	/// <summary>
	/// インスタンス.
	/// </summary>
	private static DownloadAssetBundleFileListManager instance;

	/// <summary>
	/// 取得.
	/// </summary>
	public static DownloadAssetBundleFileListManager GetInstance()
	{
		if (instance == null) {
			instance = new DownloadAssetBundleFileListManager();
		}
		
		return instance;
	}

	/// <summary>
	/// チェックした結果、ダウンロードすべき資源一覧を更新して返す.
	/// </summary>
	public void UpdateDownloadAssetBundleFileList(Action<DownloadAssetBundleFileListInfo[]> completeCallback, Action<string> errorCallback)
	{
		// ダウンロードの資源一覧
		List<DownloadAssetBundleFileListInfo> downloadAssetBundleFileList = new List<DownloadAssetBundleFileListInfo>();

		// dat.luaからダウンロードすべき資源一覧の更新日を取得
		DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
		// Missing master data leaves the new date null, which later skips the download and
		// completes with null.
		string newUpdateAssetBundleFileListDate = (masterData == null) ? null : masterData.updateAssetBundleFileListDate;

		// 取得済みの更新資源一覧の更新日
		string updateAssetBundleFileListDate = PlayerParamsManager.GetInstance().GetUpdateAssetBundleFileListDate();
		// AssetBundle取得完了しているので、TextAssetファイルがなければ取得し直し.
		if (!string.IsNullOrEmpty(updateAssetBundleFileListDate)) {
			// Clearing the saved date after the reset makes the date comparison below see a
			// mismatch, so the file list is fetched again.
			if(DRAssetBundleManager.GetInstance().IsScriptableObjectExist() == false) {
				// ファイルがない(アプリ削除したorキャッシュを削除した)ので、スクリプタブルオブジェクトを全然取得し直す.
				Debug.LogError("@@@ ASSET BUNDLE NOT FOUND: RETRY DOWNLOAD!!");
				SaveDataManager.GetInstance().PersistentData.ResetForAssetBundleNotFound();
				updateAssetBundleFileListDate = null;
			}
		}

		
		// 取得中の取得済みの資源情報と一緒にDLしているファイルがあれば、まずそちらから落としきる.
		if(!string.IsNullOrEmpty(PlayerParamsManager.GetInstance().GetCurrentAssetBundleFileListDate())) {
			Debug.LogWarning ("@@@ CURRENT ASSET BUNDLE UPDATING EXISTS: cur=" + PlayerParamsManager.GetInstance().GetCurrentAssetBundleFileListDate());
			// A recorded in-progress update also forces a new file list, by the same cleared date.
			updateAssetBundleFileListDate = null;
		}

		// When downloading is disabled, the method completes with null even if the dates differ.
		bool isEnabledDLAssetBundle = SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle;

		// dat.luaのダウンロードすべき資源一覧情報の更新日と、取得済みの更新資源一覧の更新日が不一致なら、ダウンロードすべき資源一覧の情報として更新.
		if (isEnabledDLAssetBundle && !string.IsNullOrEmpty(newUpdateAssetBundleFileListDate) && newUpdateAssetBundleFileListDate != updateAssetBundleFileListDate) {
			// ダウンロードすべき資源一覧のファイルを取得するためのクエリー設定
			string downloadQuery = "?p=" + WWW.EscapeURL(newUpdateAssetBundleFileListDate);
			// 資源圧縮ファイルのホスト.
			string downloadHost = ServerInfo.FileServerURL + "DownloadAssetBundleInfoForAndroid.zip";
			// 資源圧縮ファイルの展開パス.
			string expandPath = "LuaScripts/";
			// 資源圧縮ファイルのパスワード.
			string zipPass = AppInfo.zipPass;
			// ダウンロードすべき資源一覧ファイルのダウンロード.
			StreamAssetDownloader.GetInstance().StartDownloadRequest(downloadHost, downloadQuery, expandPath, delegate {
				// テキストデータ
				string textData = null;
				
				// ダウンロード用資源情報フォルダのパス
				string directoryPath = FileUtility.contentsFolder + "LuaScripts/DownloadAssetBundleInfoForAndroid/";
				// The CSV is read from the folder the zip was unpacked into. A read failure goes
				// to errorCallback and returns before the folder is deleted and before
				// completeCallback runs.
				StreamReader sr;
				try {
					// ファイル名
					string fileName = "DownloadAssetBundleListForAndroid.csv";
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
				// Blank lines are dropped by RemoveEmptyEntries, so the first non-empty line is
				// always taken as the header.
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
									// Maps each column position to its header name, so data rows
									// are read by name rather than by a fixed column order.
									headerIndexNames.Add(fieldNum, fields[fieldNum]);
								}
							} else {
								DownloadAssetBundleFileListInfo info = new DownloadAssetBundleFileListInfo();
								for(int fieldNum = 0; fieldNum < fields.Length; fieldNum++) {
									if (headerIndexNames[fieldNum] == "Version") {
										info.version = fields[fieldNum];
									} else if (headerIndexNames[fieldNum] == "FileName") {
										info.fileName = fields[fieldNum];
									} else if (headerIndexNames[fieldNum] == "UpdateDate") {
										info.updateDate = fields[fieldNum];
									}
								}

								// 資源バージョンは100のみ対応（サウンドバージョンwav_100,イメージバージョンimg_100, sex版のイメージバージョンss_100)
								if(info.version == "100" ||
								   info.version == "wav_100" ||
								   info.version == "img_100" ||
								   info.version == "ss_100") {
									// 前にローカルに保存していた資源と、資源の更新日付を比較して、資源の更新日付が変わっていたら、ダウンロードリストに追加.
									string savedDownloadAssetBundleFileDate = PlayerParamsManager.GetInstance().GetUpdateAssetBundleFileDate(info.fileName);
									// A file is queued when no date was saved for it or when its
									// saved date differs from the listed one, such as a saved "A"
									// against a listed "B"; an equal date keeps it out.
									if(String.IsNullOrEmpty(savedDownloadAssetBundleFileDate) || savedDownloadAssetBundleFileDate != info.updateDate) {
										downloadAssetBundleFileList.Add(info);
									}
								}
							}
						}
					}
				}

				// ダウンロード用資源情報のフォルダを削除.
				if(Directory.Exists(directoryPath)) {
					// Removes the unpacked list folder and everything in it after parsing.
					Directory.Delete(directoryPath, true);
				}

				if (completeCallback != null) {
					// An empty array here means the list was checked and nothing needs
					// downloading, unlike the null passed when no list was fetched.
					completeCallback(downloadAssetBundleFileList.ToArray());
				}
			}, delegate(string error) {
				if (errorCallback != null) {
					errorCallback(error);
				}
			}, null, password: zipPass);
		} else {
			// Null signals that no new file list was fetched.
			if (completeCallback != null) {
				completeCallback(null);
			}
		}
	}
}
