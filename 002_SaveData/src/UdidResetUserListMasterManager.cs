/*
 * A lazily created singleton that fetches the list of users whose UDID must be reset.
 * UpdateUdidResetUserListRequest compares the date in DR master data with the date the player last
 * downloaded. Only when the master date is non-empty and differs does it download and unzip an
 * archive, read a comma-separated CSV from the extracted folder, delete that folder and pass the
 * entries to completeCallback. Otherwise completeCallback receives null.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;



/// <summary>
/// マスタデータ管理
/// </summary>
public class UdidResetUserListMasterManager {

    private static UdidResetUserListMasterManager instance;

    public UdidResetUserListMasterManager() {
    }

    //--------------------------------------------------------------------
    /// <summary>
    /// マスター管理のインスタンス取得
    /// </summary>
    public static UdidResetUserListMasterManager GetInstance() {
        if (instance == null) {
            instance = new UdidResetUserListMasterManager();
        }

        return instance;
    }
    
    //--------------------------------------------------------------------
    // マスターデータの更新確認
    //--------------------------------------------------------------------
    /// <summary>
    /// マスターデータをサーバーから取得する
    /// </summary>
    /// <param name="completeCallback">完了コールバック</param>
    /// <param name="errorCallback">エラー時のコールバック</param>
    public void UpdateUdidResetUserListRequest(Action<string[]> completeCallback, Action<string> errorCallback) {
        DRMasterData drMaster = DRMasterManager.GetInstance().GetMasterData();

        // A missing master record yields null, which takes the no-download branch.
        string updateCheckStr = drMaster == null ? null : drMaster.updateUdidResetUserListDate;
        string playerAdMasterDownDate = PlayerParamsManager.GetInstance().GetDownloadUdidResetUserListDate();

        if(!string.IsNullOrEmpty (updateCheckStr) && updateCheckStr != playerAdMasterDownDate) {
            // サーバーからUdid消去対象ユーザーリストを取得
            const string versionParam = "?p=";
            // The master date goes into the query string, escaped, so each new date requests a
            // different URL.
            string updateCheckStrEsc = WWW.EscapeURL(updateCheckStr);
            string urlparam = versionParam + updateCheckStrEsc;
            string url = ServerInfo.FileServerURL + "UdidReset.zip";
            string outputpath = "LuaScripts/";
            string zipPass = AppInfo.zipPass;

            StreamAssetDownloader.GetInstance().StartDownloadRequest(
                url, urlparam, outputpath,
                // zip解凍完了
                () => {
                    string csvStr = null;
                    // Reads from the UdidReset folder under the LuaScripts output path given to
                    // the downloader.
                    string rootPath = FileUtility.contentsFolder + @"LuaScripts/UdidReset/";
                    try {
                        //パス指定、ファイルを開く、文字コード変換
                        string fileUdidReset = "UdidResetUserList.csv";
                        StreamReader read = new StreamReader(rootPath + fileUdidReset, Encoding.GetEncoding("utf-8"));
                        csvStr = read.ReadToEnd();//全部読み取る
                        read.Close();//閉じる
                    } catch (Exception e) {
                        if (errorCallback != null) {
                            errorCallback(e.Message);
                        }
                        return;
                    }

                    // 改行コードを統一しておく
                    csvStr = Utility.AdjustCsvString(csvStr);

                    // リストを取得する
                    string[] excludeUdidKeyList = csvStr.Split(new [] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    // The extracted folder is deleted only after the CSV text is in memory, so
                    // only the parsed list remains.
                    if (Directory.Exists(rootPath)) {
                        Directory.Delete(rootPath, true);
                    }

                    // コールバック実行
                    if (completeCallback != null) {
                        // Empty entries were dropped by the split, so "a,,b," gives a and b.
                        completeCallback(excludeUdidKeyList);
                    }
                }, (error) => {
                    // エラーコールバック実行
                    if (errorCallback != null) {
                        errorCallback( error);
                    }
                }, null, zipPass, true, false);
        } else {
            // コールバック実行
            if (completeCallback != null) {
                // null here means no update was needed, as opposed to an array from a download.
                completeCallback(null);
            }
        }
    }
}
