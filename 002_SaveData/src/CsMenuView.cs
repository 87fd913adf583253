/*
 * Hosts the customer support page in a web view and, when the page sends "defect", replies with
 * device details and a Base64 copy of a database file. Start sets up the web view, hooks a press
 * handler and a load-failure handler, then loads the support URL after 0.1 seconds.
 * _isLoadStartURL stays false until that delayed load begins, and OnClose ignores calls until
 * then. _isClosed makes the close steps run once.
 */
using System;
using System.IO;
using UnityEngine;


public class CsMenuView : MonoBehaviour{

    [SerializeField]
    private WebViewController webViewController;

	private bool _isClosed;
    private bool _isLoadStartURL;
    private const int TIMEOUT_MS = 30000;
    private Action _onCloseCsMenuCallback;

    public Action onCloseCsMenuCallback{
        get { return _onCloseCsMenuCallback; }
        set { _onCloseCsMenuCallback = value; } 
    }

    void Start(){
        string url = ServerInfo.CustomerSupportURL;
        webViewController.SetScrollable(true);
        webViewController.SetTimeoutMilliSec( TIMEOUT_MS );
        webViewController.SetVisibility(true);
        webViewController.gameObject.SetActive(true);
        webViewController.SetWebViewMargins( WebViewController.eType.Announcement );

        // 送信ボタンを押したら
        webViewController.callbackPressURL = ( WebViewEventContext webViewEventContext ) => {
            string message = webViewEventContext.message;
        	if ( message == "defect" ) {
                evaluateJS();
        	}
        };

    	// 読み込みに失敗したとき
    	webViewController.callbackFailLoad = ( WebViewEventContext webViewEventContext ) => {
            // Loads error.html from the language-specific local HTML folder 0.1 seconds after the
            // failure.
            QUABERENActionDelay.Action( 0.1f ).Play( () => {
                string url_ = AppInfo.GetLocalHtmlPathWithLang() + "error.html";
                webViewController.ShowWithURL( url_ );
            });
        };

        // Cleared before the delayed load, so Escape or OnClose in the first 0.1 seconds does
        // nothing.
        _isLoadStartURL = false;
        QUABERENActionDelay.Action( 0.1f ).Play( () => {
            _isLoadStartURL = true;
            webViewController.ShowWithURL( url );
        });
    }

    /// <summary>
    /// Escape goes through the same guarded OnClose, so it is ignored until the page load starts.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            OnClose ();
        }
    }
    private void evaluateJS(){
        string OSVersion = SystemInfo.operatingSystem;                     // OSのバージョン
        string userid = PlayerParamsManager.GetInstance().GetUserID();     // ユーザID
        string appVersion = AppInfo.appVersionForCustomerSupport;          // アプリのバージョン
        string deviceUniqueIdentifier = "IGNOREDEVICEUNIQUEIDENTIFIER";    // デバイスの固有識別子（取得不可のためダミー情報を送信する）
        string destinationInquiry = "1";                                   // 問い合わせ先（0：本部, 1：オペレータ）
        string modelInfo = SystemInfo.deviceModel;                         // 機種情報
        string SQLiteData = getSQLiteData();                               // SQLiteファイルのデータ

        string jsparam;
        // Japanese builds call setDataFromUnity with seven arguments; other languages append
        // language and region for nine.
        if (LangInfo.IsLangJP) {
            jsparam = string.Format("setDataFromUnity('{0}', '{1}','{2}','{3}','{4}','{5}','{6}');",
                                escapeJS(OSVersion),
                                escapeJS(userid),
                                escapeJS(appVersion),
                                deviceUniqueIdentifier,
                                destinationInquiry,
                                escapeJS(modelInfo),
                                SQLiteData);        
        } else {
            jsparam = string.Format("setDataFromUnity('{0}', '{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}');",
                                escapeJS(OSVersion),
                                escapeJS(userid),
                                escapeJS(appVersion),
                                deviceUniqueIdentifier,
                                destinationInquiry,
                                escapeJS(modelInfo),
                                SQLiteData,
                                LangInfo.Lang,
                                RegionInfo.Region);
        }
        webViewController.EvaluateJS( jsparam );
    }

    // JSの文字列リテラルに埋め込むためのエスケープ
    private static string escapeJS(string value){
        if (value == null) {
            return string.Empty;
        }
        // Backslashes are doubled first so the backslashes added for quotes and line breaks are
        // not doubled again; for example it's becomes it\'s.
        return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
    }

    private string getSQLiteData(){
        string base64EncodedString = string.Empty;
        string databaseDirPath = getSQLiteDirPath();

		databaseDirPath = InAppPurchasePlugin.GetDatabasePathForAndroid();
        // When the file is missing, the empty string is returned and the page receives an empty
        // seventh argument.
        if (System.IO.File.Exists(databaseDirPath)) {
            byte[] readData = readFile(databaseDirPath);
            base64EncodedString = Convert.ToBase64String(readData);
        }

        return base64EncodedString;
    }

    /// <summary>
    /// Reads the whole file in chunks of at most 1024 bytes, looping because Read can return fewer
    /// bytes than asked; sumReadBytes is the write offset, so a 2500-byte file reads 1024, 1024,
    /// then 452.
    /// </summary>
    private byte[] readFile(string path){
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        int nBytes = (int)fileStream.Length;
        byte[] ByteArray = new byte[nBytes]; // <-- use this byte[] as it is 
        int nBytesRead = 0; 
        int maxReadBytes = 1024; 
        int sumReadBytes = 0; 
        while (nBytes > 0){
            try {
                nBytesRead = fileStream.Read(ByteArray, sumReadBytes, Math.Min(maxReadBytes, nBytes));
                sumReadBytes += nBytesRead;
            } 
            catch (UnauthorizedAccessException){
                throw;
            } 
            catch (IOException){
                throw;
            } 
            nBytes -= nBytesRead;
        } 
        fileStream.Dispose(); 
        return ByteArray; 
    }

    /// <summary>
    /// Uses StreamingAssets under the project data folder in the editor and the persistent data
    /// folder on devices.
    /// </summary>
    private string getSQLiteDirPath(){
        string dirPath = string.Empty;
 
        // Unity Editorで動かしたとき
        if (Application.isEditor){
            dirPath = Application.dataPath + "/StreamingAssets";
        }
        else {
            dirPath = Application.persistentDataPath;
        }

        return dirPath;
    }


    public void OnClose() {
        if( !_isLoadStartURL ){
            return;
        }
        if( !_isClosed ) {
            // The callback runs once and is then cleared. The web view is hidden, the room
            // controller's pauseExtraAlrelinMess is cleared and it destroys this view, and
            // _isClosed is set last.
            if( null != _onCloseCsMenuCallback ){
                _onCloseCsMenuCallback();
            }
            _onCloseCsMenuCallback	= null;
            UIInput.selection			= null;
            webViewController.Hide();
            RoomViewController.GetInstance().pauseExtraAlrelinMess = false;

            RoomViewController.GetInstance().DestroyCsMenuView();
            DRAudioManager.GetInstance().PlaySE("system_button_negative");            
            _isClosed = true;
        }
    }

    public WebViewController GetWebViewController() {
        return webViewController;
    }
}
