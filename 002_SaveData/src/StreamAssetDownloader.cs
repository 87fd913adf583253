/*
 * Downloads a file from a URL in a persistent component and writes it into the app's folders. A
 * zip is saved to the caches folder and then unpacked into a folder under the contents folder; any
 * other file is written straight into that folder. StartDownloadRequest resets a retry counter
 * kept on the instance and starts the StartDownload coroutine. On a timeout, an unreachable
 * network or a WWW error, that coroutine ends and RetryDownloadRequest starts a fresh one after a
 * short wait, up to three retries. Results reach the caller only through the success, error and
 * progress callbacks.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class StreamAssetDownloader : MonoBehaviour
{
	/// <summary>
	/// Set by GetInstance when it creates the object and overwritten in Awake, so the most recently
	/// awakened instance is the one returned.
	/// </summary>
	private static StreamAssetDownloader sharedInstance = null;

    /// <summary>
    /// Passed to callbackError when the transfer succeeded but saving or unpacking failed, so
    /// callers can tell it apart from localized connection error text.
    /// </summary>
    public const string DL_FILE_SAVE_ERROR_MESSAGE = "DL_FILE_SAVE_ERROR";

    //WWWのタイムアウトカウント
    private const float WWW_TIMEOUT_COUNT = 20.0f;
    //リトライ待ち時間
    private const float RETRY_WAIT_SEC = 0.2f;
    //ダウンロード再試行最大回数
    private const int RETRY_ACCESS_COUNT = 3;
    //ダウンロード再試行回数記録
    private int m_nRetryCount = 0;

    /////////////////////////////////////////////////////////////////////////////
    // 単一アクセスメソッド
    //
    public static StreamAssetDownloader GetInstance()
    {
        // Creates a named GameObject. AddComponent runs Awake at once, which stores the instance
        // and marks the object DontDestroyOnLoad.
        if(sharedInstance == null)
        {
            GameObject obj = new GameObject();
            obj.name = "StreamAssetDownloader";
            sharedInstance = obj.AddComponent<StreamAssetDownloader>();
        }
        return sharedInstance;
    }

    private void Awake()
    {
        sharedInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    #region Download Methods

    /// <summary>
    /// Startis the download request.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="urlParam">URL Param</param>
    /// <param name="saveDirectory">Directory the contents folder</param>
    /// <param name="callbackSuccess">Callback success.</param>
    /// <param name="callbackError">Callback error.</param>
    /// <param name="callbackProgressback">Callback progress.</param>
    ///<conment>「saveDirectory」引数はコンテンツフォルダ内の親フォルダです</conment>
    public void StartDownloadRequest(
        string url,
        string urlParam,
        string saveDirectory,
        System.Action callbackSuccess,
        System.Action<string> callbackError,
        System.Action<float> callbackProgress,
        string password = "",
        bool isZipFile = true,
        bool isSkipUnpack=false
    )
    {
        // The counter lives on the instance, so starting a new request also resets it for any
        // download still running on the same instance.
        m_nRetryCount = 0;

        StartCoroutine(StartDownload(url, urlParam, saveDirectory, callbackSuccess, callbackError, callbackProgress, password, isZipFile, isSkipUnpack));
    }
    /// <param name="url">URL</param>
    /// <param name="urlParam">URL Param</param>
    /// <param name="saveDirectory">Directory to save</param>
    /// <param name="callbackSuccessBack">Callback success.</param>
    /// <param name="callbackError">Callback error.</param>
    /// <param name="callbackProgressback">Callback progress.</param>
    ///<conment>「saveDirectory」引数はコンテンツフォルダ内の親フォルダです</conment>
    private void RetryDownloadRequest(
        string url,
        string urlParam,
        string saveDirectory,
        System.Action callbackSuccess,
        System.Action<string> callbackError,
        System.Action<float> callbackProgress,
        string password = "",
        bool isZipFile = true,
        bool isSkipUnpack = false
    )
    {
        // Each retry increments the counter and then starts a brand-new coroutine; the failing
        // coroutine ends with yield break right after this call.
        m_nRetryCount++;

        StartCoroutine(StartDownload(url, urlParam, saveDirectory, callbackSuccess, callbackError, callbackProgress, password, isZipFile, isSkipUnpack));
    }

    /// <returns>リトライが必要かどうか</returns>
    private bool IsRetryRequired()
    {
        // With RETRY_ACCESS_COUNT 3, counts 0, 1 and 2 allow a retry, which gives at most four
        // attempts per request.
        return (m_nRetryCount < RETRY_ACCESS_COUNT);
    }

    /// <summary>
    /// Downloads the local unpack file coroutine.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="nameKey">Name key.</param>
    /// <param name="saveDirectory">Save directory.</param>
    /// <conment>「saveDirectory」引数はコンテンツフォルダ内の親フォルダです</conment>
    private IEnumerator StartDownload(
        string url,
        string urlParam,
        string saveDirectory,
        System.Action callbackSuccess,
        System.Action<string> callbackError,
        System.Action<float> callbackProgress,
        string password,
        bool isZipFile,
        bool isSkipUnpack
    )
    {
        // The shared connection indicator is shown only when the caller gives no progress
        // callback. Each path that finishes or gives up hides it again, but a retry leaves it
        // showing.
        if (SystemUIController.GetInstance() != null
            &&  callbackProgress == null)
        {
            SystemUIController.GetInstance().ShowConnectionLoopText(ConnectionLoopTextView.eConnectType.File, string.Empty);
        }

        // The file name is the part of url after the last slash. urlParam is added only to the
        // request URL, so it never becomes part of the saved name.
        string fileName = Path.GetFileName(url);
        //キャッシュフォルダにまずDL
        string cachedFilePath = FileUtility.cachesFolder + fileName;

        bool isReportIgnored = fileName.Contains(PlayerParamsManager.GetInstance().GetUserID());

        //WWWのタイムアウトカウンター
        float currentTimeOutCount = .0f;

        // Example: a url ending in /data/pack.zip with urlParam ?v=2 requests pack.zip?v=2, but
        // the file is saved and unpacked as pack.zip.
        string tmpUrl = url + urlParam;

        WWW targetWWW = new WWW(tmpUrl);
        Debug.Log("@@@ [ACCESS/" + m_nRetryCount + "] fileName:" + fileName + " cachedFilePath:" + cachedFilePath + " url:" + tmpUrl);
        // Reports WWW progress (0 to 1) on each pass. The timeout counter adds each frame's delta,
        // so the 20 second limit is measured in game time.
        while (!targetWWW.isDone &&
               targetWWW.error == null)
        {
            if (callbackProgress != null)
            {
                callbackProgress(targetWWW.progress);
            }

            currentTimeOutCount += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);

            if (currentTimeOutCount > WWW_TIMEOUT_COUNT)
            {
                // The timed-out request is disposed before the code either retries or reports the
                // error.
                targetWWW.Dispose();

                //再試行回数に達していないなら
                if (IsRetryRequired())
                {
                    //一定時間開けて再試行
                    yield return new WaitForSeconds(RETRY_WAIT_SEC);
                    RetryDownloadRequest(url, urlParam, saveDirectory, callbackSuccess, callbackError, callbackProgress, password, isZipFile, isSkipUnpack);
                }
                else
                {
                    //コールバック
                    if (callbackError != null)
                    {
                        //エラーメッセージを作成する
                        callbackError(LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_ConnectionError_00\u00083"));
                    }

                    if (SystemUIController.GetInstance() != null)
                    {
                        SystemUIController.GetInstance().HideConnectionLoopText();
                    }
                }

                yield break;
            }
        }

        //エラーメッセージ
        string errorMessage = string.Empty;
        //非通信状態だったら
        switch (Application.internetReachability)
        {
            //通信エラー発生時(2016/01/21)
            case NetworkReachability.NotReachable:
                // Only NotReachable is handled here. The check runs after the transfer loop, so
                // even a finished download is thrown away and retried if the device reports no
                // network at that moment.
                if (IsRetryRequired())
                {
                    //一定時間開けて再試行
                    yield return new WaitForSeconds(RETRY_WAIT_SEC);
                    RetryDownloadRequest(url, urlParam, saveDirectory, callbackSuccess, callbackError, callbackProgress, password, isZipFile, isSkipUnpack);
                }
                else
                {
                    if (callbackError != null)
                    {
                        //エラーメッセージを作成する
                        errorMessage = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_ConnectionError_002");
                        callbackError(errorMessage);
                    }

                    if (SystemUIController.GetInstance() != null)
                    {
                        SystemUIController.GetInstance().HideConnectionLoopText();
                    }
                }
                yield break;
        }

        //コンソールにエラーが吐かれていたら
        if (targetWWW.error != null)
        {
            //再試行回数に達していないなら
            if (IsRetryRequired())
            {
                //一定時間開けて再試行
                yield return new WaitForSeconds(RETRY_WAIT_SEC);
                RetryDownloadRequest(url, urlParam, saveDirectory, callbackSuccess, callbackError, callbackProgress, password, isZipFile, isSkipUnpack);
            }
            else
            {
                Debug.Log("@@@ [DOWNLOAD:ERROR] fileName:" + fileName  + " www.error:" + targetWWW.error);
                //コールバック
                if (callbackError != null)
                {
                    try
                    {
                        // Turns the STATUS response header into a short code. The header is split
                        // on spaces, and the first piece that is at least three characters long
                        // and parses as an integer is used. Example: HTTP/1.1 404 Not Found gives
                        // code:404. A header with no such piece gives code:999.
                        if (targetWWW.responseHeaders != null &&
                            targetWWW.responseHeaders.ContainsKey("STATUS"))
                        {
                            string[] statusDataArray = targetWWW.responseHeaders["STATUS"].Split(' ');
                            if(statusDataArray != null &&
                               statusDataArray.Length > 0)
                            {
                                foreach(string statusData in statusDataArray)
                                {
                                    if (!string.IsNullOrEmpty(statusData) &&
                                        statusData.Length >= 3)
                                    {
                                        int errorCode = 0;
                                        if(int.TryParse(statusData, out errorCode) == true)
                                        {
                                            errorMessage = "code:" + statusData;
                                            break;
                                        }
                                    }
                                }
                                if (string.IsNullOrEmpty(errorMessage))
                                {
                                    errorMessage = "code:" + "999";
                                    Debug.LogError("StreamAssetDownloader StartDownload (www.error != null):true error code:" + targetWWW.responseHeaders["STATUS"] + " url:" + url);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception while reading the headers is only logged. errorMessage then
                        // stays as it was, so the localized fallback below may apply.
                        Debug.LogError("StreamAssetDownloader StartDownload (www.error != null):true error:" + e.Message);
                    }


                    // Applies when there is no STATUS header, or when parsing threw before a code
                    // was found.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        //エラーメッセージを作成する
                        errorMessage = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_ConnectionError_002");
                    }

                    callbackError(errorMessage);
                }

                if (SystemUIController.GetInstance() != null)
                {
                    SystemUIController.GetInstance().HideConnectionLoopText();
                }
            }
        }
        else
        {
            Debug.Log("@@@ [DOWNLOAD:DONE] fileName:" + fileName);
            bool isSaveFailed = false;
            // Zip path: the raw bytes are saved to the caches folder, then unpacked by file name
            // unless isSkipUnpack is set. The unpack step is skipped if saving failed.
            if (isZipFile)
            {
                //いったんキャッシュに落とし込み(zipを保存)
                if(SaveCacheToFile(url, targetWWW.bytes) == false)
                {
                    Debug.LogErrorForSmartBeat("@@@ DOWNLOAD SAVE ERROR[D]:" + fileName);
                    isSaveFailed = true;
                }

                //DLファイルを解凍
                if (isSaveFailed == false && isSkipUnpack == false && UnpackResources(fileName, saveDirectory, password) == false)
                {
                    Debug.LogErrorForSmartBeat("@@@ DOWNLOAD SAVE ERROR[E]:" + fileName);
                    isSaveFailed = true;
                }
            }
            else
            {
                //通常ファイルなので、そのまま保存
                if (SaveFile(url, targetWWW.bytes, saveDirectory) == false)
                {
                    Debug.LogErrorForSmartBeat("@@@ DOWNLOAD SAVE ERROR[F]:" + fileName);
                    isSaveFailed = true;
                }
            }

            //1フレーム待機
            yield return new WaitForSeconds(Time.deltaTime);

            // The indicator is hidden after a one-frame wait and before either callback runs.
            if (SystemUIController.GetInstance() != null)
            {
                SystemUIController.GetInstance().HideConnectionLoopText();
            }

            //コールバック
            if (isSaveFailed)
            {
                // A save or unpack failure reports the fixed DL_FILE_SAVE_ERROR_MESSAGE, not
                // localized text.
                if (callbackError != null)
                {
                    callbackError(DL_FILE_SAVE_ERROR_MESSAGE);
                }
            }
            else if (callbackSuccess != null)
            {
                callbackSuccess();
            }
        }
    }

    /// <summary>
    /// Saves the file.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="bytes">Bytes.</param>
    /// <param name="saveDirectory">Save directory.</param>
    /// <conment>「saveDirectory」引数はコンテンツフォルダ内の親フォルダです</conment>
    private bool SaveFile(string url, byte[] bytes, string saveDirectory)
    {
        // The name comes from the URI's path, so any query string is dropped. The target is the
        // contents folder, then saveDirectory, then the name, joined by plain concatenation, so
        // saveDirectory must supply its own trailing separator.
        string fileName = Path.GetFileName(new System.Uri(url).AbsolutePath);

        string targetFile = FileUtility.contentsFolder + saveDirectory + fileName;

        try
        {
            // FileMode.Create replaces any existing file. Any exception while opening or writing
            // returns false instead of propagating.
            FileStream fs = new System.IO.FileStream(targetFile, System.IO.FileMode.Create);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
        }
        catch
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// キャッシュフォルダにバイナリファイルを保存
    /// </summary>
    /// <param name="url"></param>
    /// <param name="bytes"></param>
    private bool SaveCacheToFile(string url, byte[] bytes)
    {
        // Uses the same naming as SaveFile but always writes to the caches folder. StartDownload
        // then passes only the file name on to UnpackResources.
        string fileName = Path.GetFileName(new System.Uri(url).AbsolutePath);
        string targetFile = FileUtility.cachesFolder + fileName;

        try
        {
            FileStream fs = new System.IO.FileStream(targetFile, System.IO.FileMode.Create);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Unpacks the resources.
    /// </summary>
    public bool UnpackResources(string name, string saveDirectory, string password = "", bool delay = false, System.Action delayCallback = null)
    {
        string targetDirectory;
        //解凍先ディレクトリ
        bool result = false;
        // The destination is the contents folder plus saveDirectory; the archive itself is
        // identified only by name.
        targetDirectory = FileUtility.contentsFolder + saveDirectory;

        //解凍処理
        try
        {
            // Any exception from the unpacker becomes a false result.
            ResourceUnpacker.Unpack(name, targetDirectory, password);
            result = true;
        }
        catch
        {
            result = false;
        }

        //削除処理遅延？
        if (delay)
        {
            // The delayed callback runs one frame later whether unpacking succeeded or not. It
            // always runs after this method has already returned its result.
            StartCoroutine(DelayUnpackResources(delayCallback));
        }

        return result;
    }

    private IEnumerator DelayUnpackResources(Action delayCallback)
    {
        yield return new WaitForSeconds(Time.deltaTime);

        //コールバック
        if (delayCallback != null)
        {
            delayCallback();
        }
    }
#endregion
}
