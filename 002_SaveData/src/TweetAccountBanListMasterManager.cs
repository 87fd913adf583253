/*
 * Keeps a list of account names that are blocked from tweeting, loaded from a zip on the file
 * server. UpdateList downloads the zip into the caches folder when the saved date is empty,
 * differs from the server's date, or the cached zip is missing, and then calls LoadTable.
 * LoadTable unpacks it through StreamAssetDownloader, reads the comma-separated names into
 * m_arrStrBanAccount, deletes the extracted folder and saves the server date. Until a load
 * finishes, the list is null, so IsAccountBlocked reports false and GetBlockedAccouts returns an
 * empty string.
 */
using UnityEngine;
using System.IO;
using System;
using System.Text;

public class TweetAccountBanListMasterManager {
	private static TweetAccountBanListMasterManager instance;
	/// <summary>
	/// Twitter アカウントBan リストZip名
	/// </summary>
	private static string ZIP_FILE_NAME = "TweetAccountBan.zip";
	/// <summary>
	/// Twitter アカウントBan リストCsv 格納フォルダ名
	/// </summary>
	private static string CSV_FOLDER_NAME = "TweetAccountBan";
	/// <summary>
	/// Twitter アカウントBan リストCsv Csv名
	/// </summary>
	private static string CSV_FILE_NAME = "TweetAccountBanList.csv";
	/// <summary>
	/// Twitter アカウントBan リストCsv 保存フォルダ名
	/// </summary>
	private static string SAVE_FOLDER_NAME = "TableData";


	/// <summary>
	/// ツイート禁止アカウント一覧
	/// </summary>
	private string[] m_arrStrBanAccount;

	public static TweetAccountBanListMasterManager GetInstance(){
		if (instance == null) {
			instance = new TweetAccountBanListMasterManager ();
		}
		return instance;
	}

	/// <summary>
	/// Rejoins the names with commas; a list not yet loaded gives an empty string.
	/// </summary>
	public string GetBlockedAccouts() {
		if (m_arrStrBanAccount == null) {
			return string.Empty;
		}
		return string.Join (",", m_arrStrBanAccount);
	}

	/// <summary>
	/// xのアカウントはブロックされているか
	/// </summary>
	/// <param name="target"></param>
	public bool IsAccountBlocked(string target) {
		if (m_arrStrBanAccount == null) {
			return false;
		}
		for (int i = 0; i < m_arrStrBanAccount.Length; i++) {
			// Exact, case-sensitive match against each listed name.
			if (m_arrStrBanAccount [i] == target) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Twitter アカウントBan リストに更新が存在するかチェックし、あれば更新
	/// </summary>
	public void UpdateList(Action completeCallback, Action<string> errorCallback) {

		DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData ();
		string inServerDate = masterData == null ? null : masterData.updateTweetAccountBanListDate; //サーバーから受け取ったアップデート日
		string updateDate = PlayerParamsManager.GetInstance().GetUpdateTweetAccountBanListDate (); //現在アップデート日

		//ローカルに保存先ファイルがあるか確認
		string cachedFilePath = FileUtility.cachesFolder + ZIP_FILE_NAME;

		//初回はupdateDateの取得に失敗するので、cachedに無ければダウンロード
		if (string.IsNullOrEmpty (updateDate) || inServerDate != updateDate || !File.Exists(cachedFilePath)) {
			// ダウンロード
			string updateParam = UnityEngine.WWW.EscapeURL (inServerDate);
			string url = ServerInfo.FileServerURL + ZIP_FILE_NAME + "?p=" + updateParam;
			FileLoader.GetInstance ().LoadFromURL (url, (www) => {
				try {
					// FileMode.Create replaces any earlier cached zip.
					var fs = new FileStream (cachedFilePath, FileMode.Create);
					fs.Write (www.bytes, 0, www.bytes.Length);
					fs.Close ();
				} catch (Exception e) {
					if (errorCallback != null) {
						errorCallback (e.Message);
						return;
					}
				}
				// LoadTable reads the zip just written to the caches folder, so it must run after
				// the write is closed.
				LoadTable (completeCallback, errorCallback);
			}, errorCallback);

		} else {
			// テーブル読み込み
			LoadTable (completeCallback, errorCallback);
		}
	}

	/// <summary>
	/// Ban リストを読み込む
	/// </summary>
	private void LoadTable(Action completeCallback, Action<string> errorCallback) {

		string zipName = ZIP_FILE_NAME;
		string zipPass = AppInfo.zipPass;
		string savedPath = SAVE_FOLDER_NAME + '/';
		// Unpacking is delayed and the CSV is read in delayCallback, so the list is filled only
		// after the files exist on disk.
		StreamAssetDownloader.GetInstance().UnpackResources(zipName, savedPath, zipPass, 
		                                                    delay : true,
		                                                    delayCallback : (() => {

			//ここからリストを読み込む
			string data = null;
			string path = FileUtility.contentsFolder + SAVE_FOLDER_NAME + '/' + CSV_FOLDER_NAME + "/";
			try {
				StreamReader sr = new StreamReader(path + CSV_FILE_NAME, System.Text.Encoding.GetEncoding("utf-8"));
				data = sr.ReadToEnd();
				sr.Close();
			} catch (Exception e) {
				if (errorCallback != null) {
					errorCallback(e.Message);
				}
				// On a read failure the list and saved date stay as they were.
				return;
			}

			// 文字列解消
			data = Utility.AdjustCsvString(data);
			
			//カンマで分割
			string[] sep = { "," };
			// Empty fields are dropped, so doubled or trailing commas add no blank names.
			m_arrStrBanAccount = data.Split(sep,StringSplitOptions.RemoveEmptyEntries);

			// 全てのファイルを削除
			if (Directory.Exists(path)) {
				// Extracted files are removed after reading; the cached zip in the caches folder
				// remains for later launches.
				Directory.Delete(path, true);
			}

			// 日時更新
			DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData ();
			string updateData = masterData == null ? null : masterData.updateTweetAccountBanListDate;
			// Saving the date last means a failed load keeps the old date, so the next UpdateList
			// downloads again.
			if (string.IsNullOrEmpty(updateData) == false) {
				PlayerParamsManager.GetInstance().SetUpdateTweetAccountBanListDate(updateData);
			}

			if (completeCallback != null) {
				completeCallback();
			}

		}));

	}

}
