/*
 * Fetches the support-item distribution lists from the file server and turns them into
 * SupportListMasterData entries the player has not yet received. UpdateSupportListRequest compares
 * the server's update date with the saved one, then CheckUserSupoortList downloads the per-user
 * zip and chains into CheckSupportList for the shared zip; AddData parses each extracted CSV. Both
 * lists add into one shared list, which reaches the success callback as an array. The shared
 * list's highest ID is saved once its CSV is parsed, but the per-user highest ID waits in
 * pendingUserSupportID and is saved only after the shared list succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

/// <summary>
/// 支援品配布リストを管理します.
/// 支援品配布リストはゲーム起動時にUpdaterで受信したDRMasterManagerの更新日をもとに
/// サーバーから取得してきます、取得してきたリストに対して
/// 前回受信したサポートIDより大きいものであった場合に受信します.
/// </summary>
public class SupportListMasterManager
{
	//==========================================
	//  Singleton
	//==========================================
	private static SupportListMasterManager instance;

	// User support ID waiting to be saved once the shared list has also been received.
	private int? pendingUserSupportID;

	public SupportListMasterManager ()
	{
	}
	/// <summary>
	/// Lazily creates a single shared instance, so pendingUserSupportID is shared by every request
	/// made through it.
	/// </summary>
	public static SupportListMasterManager GetInstance ()
	{
		if (instance == null) {
			instance = new SupportListMasterManager ();		
		}
		return instance;
	}
	/// <summary>
	/// 支援品リストの更新確認
	/// </summary>
	/// <param name="completeCallback">Complete callback.</param>
	/// <param name="errorCallback">Error callback.</param>
	public void UpdateSupportListRequest (Action<SupportListMasterData []> completeCallback, Action<string> errorCallback, bool isUserCheckOnly = false)
	{
		DRMasterData masterData = DRMasterManager.GetInstance ().GetMasterData ();

		// A missing master record or empty server date blocks the download unless isUserCheckOnly
		// is set.
		string masterDataUpdateDate = masterData == null ? null : masterData.updateSupportUserListDate;//サーバーから受け取ったアップデート日
		string saveDataUpdateDate = PlayerParamsManager.GetInstance ().GetDownloadSupportUserListDate ();//保存データから受け取ったアップデート日

		// && binds tighter than ||, so a user-only check always downloads; otherwise a download
		// happens only for a non-empty server date that differs from the saved one.
		if (isUserCheckOnly || !string.IsNullOrEmpty (masterDataUpdateDate) && masterDataUpdateDate != saveDataUpdateDate) {
			List<SupportListMasterData> supportList = new List<SupportListMasterData> ();
			CheckUserSupoortList (completeCallback, errorCallback, supportList, masterDataUpdateDate, isUserCheckOnly);

		} else {
			if (completeCallback != null) {
				// "Nothing new" is reported as a null array, not an empty one.
				completeCallback (null);	
			}
		}
	}


	public void CheckUserSupoortList(Action<SupportListMasterData []> successCallback, Action<string> errorCallback, List<SupportListMasterData> supportList, string updateDate, bool isUserCheckOnly = false){
		string userId = PlayerParamsManager.GetInstance ().GetUserID ();
		// Clears any value left by an earlier run so a stale user ID is never committed by
		// CheckSupportList.
		pendingUserSupportID = null;
		//ダウンロードパス作成
		string fileName = userId + ".csv";
		// Folder the user zip is expected to unpack into; the CSV is read from here and the folder
		// is deleted afterwards.
		string path = FileUtility.contentsFolder + "LuaScripts/" + userId + "/";

		string saveFolder = "LuaScripts/";

		string zipPass = AppInfo.zipPass;
		//日付パラメータ作成

		string updateParam = "?p=" + UnityEngine.WWW.EscapeURL (updateDate);
		
		//URL作成
		string requestURL = ServerInfo.FileServerURL + "UserSupport/" + userId + ".zip";
		// The date goes along as a "?p=" query value; the first callback runs after download and
		// unpack, the second on failure.
		StreamAssetDownloader.GetInstance ().StartDownloadRequest (requestURL, updateParam, saveFolder, () => {

			//ダウンロード完了
			try {
				StreamReader sr = new StreamReader (path + fileName, Encoding.GetEncoding ("utf-8"));
				string text = sr.ReadToEnd ();
				sr.Close ();
				if(!string.IsNullOrEmpty(text)){

					// Rows at or below the last saved user support ID are skipped, unless this is
					// a user-only check.
					int lastNo = SaveDataManager.GetInstance().PersistentData.recievedUserSupportID;
					lastNo = AddData(supportList, text, lastNo,isUserCheckOnly);
					if(!isUserCheckOnly){
						// Held back rather than saved, so a failed shared download leaves the user
						// entries to be offered again next time.
						pendingUserSupportID = lastNo;
					}
					if(Directory.Exists(path)){
						Directory.Delete(path,true);
					}
				}
				if(isUserCheckOnly){
					successCallback(supportList.ToArray());
				}else{
					CheckSupportList(successCallback,errorCallback,supportList,updateDate);
				}

			}catch(Exception e){
				Debug.LogError(e.ToString());
				if(errorCallback != null){
					errorCallback (e.Message);
				}
			}
		}, (string error) => {
			if(isUserCheckOnly){
				successCallback(supportList.ToArray());
			}else{
				CheckSupportList(successCallback,errorCallback,supportList,updateDate);
			}
		}, callbackProgress: null, password: zipPass);

	}
	public void CheckSupportList(Action<SupportListMasterData []> successCallback, Action<string> errorCallback, List<SupportListMasterData> supportList, string updateDate){
		//ダウンロードパス作成
		string fileName = "SupportList.csv";
		string path = FileUtility.contentsFolder + "LuaScripts/SupportList/";

		string saveFolder = "LuaScripts/";

		string zipPass = AppInfo.zipPass;
		//日付パラメータ作成

		string updateParam = "?p=" + UnityEngine.WWW.EscapeURL (updateDate);
		
		//URL作成

		string requestURL = ServerInfo.FileServerURL + "SupportList.zip";

		StreamAssetDownloader.GetInstance ().StartDownloadRequest (requestURL, updateParam, saveFolder, () => {

			//ダウンロード完了
			try {
				StreamReader sr = new StreamReader (path + fileName, Encoding.GetEncoding ("utf-8"));

				string text = sr.ReadToEnd ();
				sr.Close ();
				if(!string.IsNullOrEmpty(text)){
					
					int lastNo = SaveDataManager.GetInstance().PersistentData.recievedSupportID;
					lastNo = AddData(supportList, text, lastNo);
					// The shared list's high-water mark is saved immediately after parsing.
					SaveDataManager.GetInstance().PersistentData.recievedSupportID = lastNo;
					
					if(Directory.Exists(path)){
						Directory.Delete(path,true);
					}
				}
				
				// The user ID from CheckUserSupoortList is committed only here, after the shared
				// list has been parsed.
				if(pendingUserSupportID.HasValue){
					SaveDataManager.GetInstance().PersistentData.recievedUserSupportID = pendingUserSupportID.Value;
					pendingUserSupportID = null;
				}
				if(successCallback != null){
					successCallback(supportList.ToArray());
				}

			}catch(Exception e){

				// Unlike the user-list handler, the exception is not logged here, only passed on.
				if(errorCallback != null){
					errorCallback (e.Message);
				}
			}
		}, (string error) => {
			if(errorCallback != null){
				errorCallback (error);
			}
			
		}, callbackProgress: null, password: zipPass);
		
	}
	
	/// <summary>
	/// Parses CSV text whose first line names the columns and appends qualifying rows to
	/// supportList; returns the highest support ID seen among rows that passed the ID test, or
	/// lastSupportID if none did. Example: lastSupportID 10 and rows 9, 11, 12 add 11 and 12 and
	/// return 12.
	/// </summary>
	protected int AddData(List<SupportListMasterData> supportList, string text, int lastSupportID,bool isUserCheckOnly=false){
		int retLastSupportID = lastSupportID;
		//改行文字区切りして配列に変換
		string[] seps2 = new string[]{"\r","\n"};
		// Splitting on both CR and LF with empty entries removed handles CRLF and LF files alike
		// and drops blank lines.
		string[] textAry = text.Split(seps2,StringSplitOptions.RemoveEmptyEntries);
		
		if(textAry == null || textAry.Length == 0){
			return retLastSupportID;
		}
		Dictionary<int,string> headerDic = new Dictionary<int, string>();
		string[] seps = new string[]{","};
		for(int i=0;i<textAry.Length;i++){
			// Empty cells are kept, so each value stays under its own header.
			string[] retAry = textAry[i].Split(seps,StringSplitOptions.None);
			
			if(retAry == null || retAry.Length == 0){
				continue;
			}
			//ヘッダー	かデータ	か判断
			if(i == 0){
				//ヘッダー生成
				for(int j=0;j<retAry.Length;j++){
					// Maps column index to header name so data cells are matched by header, not by
					// fixed position.
					headerDic.Add(j,retAry[j]);
				}
			}else{
				SupportListMasterData data = new SupportListMasterData();
				for(int j=0;j<retAry.Length;j++){
					if(headerDic[j] == "SupportID"){
						// int.Parse throws on a non-numeric cell; the exception ends the parse and
						// reaches the caller's catch, which reports it through errorCallback.
						data.supportID = int.Parse(retAry[j]);
					}else if(headerDic[j] == "Target"){
						if(retAry[j] == "ALL"){
							data.target = SupportListMasterData.eTarget.ALL;
						}else if(retAry[j] == "IOS"){
							data.target = SupportListMasterData.eTarget.IOS;
						}else if(retAry[j] == "ANDROID"){
							data.target = SupportListMasterData.eTarget.ANDROID;
						}else if(retAry[j] == "USER"){
							data.target = SupportListMasterData.eTarget.USER;
						}

					}else if(headerDic[j] == "Reason"){
						data.reason = retAry[j];
						
					}else if(headerDic[j] == "Date"){
						data.date = retAry[j];
					}else if(headerDic[j] == "ItemID"){
						data.itemID = retAry[j];
						
						//サポート品IDをItemId,type,subIdに変換
						data.Convert();
					}else if(headerDic[j] == "Count"){
						data.count = int.Parse(retAry[j]);
					}
				}
				// The test uses the incoming lastSupportID, not the running maximum, so row order
				// in the file does not matter.
				if(data.supportID > lastSupportID || isUserCheckOnly){

					//自分の受け取る対象なら取得
					bool isExcluded = data.target == SupportListMasterData.eTarget.NON;
					if(data.target == SupportListMasterData.eTarget.IOS){
						isExcluded = true;
					}
					if(!isExcluded){
						supportList.Add(data);
					}
					if(retLastSupportID<data.supportID){
						retLastSupportID = data.supportID;
					}
				}
			}
		}
		return retLastSupportID;

	}
	
}
