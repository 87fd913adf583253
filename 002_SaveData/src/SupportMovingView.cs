/*
 * Runs a web-view flow that moves game data out of and into this app through a server. The page
 * sends comma-separated commands through callbackPressURL, and each command either redraws the
 * page or starts a MovingApiManager request. Each request's success handler parses the JSON reply
 * and picks the next page, and every failure ends in showError. _isBusy is set when a request
 * starts and cleared when a page is shown, so commands sent during a request are dropped.
 * SaveDataManager's IS_HIKKOSHI_NOW flag makes startup and closing query the pending
 * registration's status instead.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using LitJson;
using System.Xml.Serialization;

public class SupportMovingView : MonoBehaviour
{

    [SerializeField]
    private WebViewController webViewController;

    [SerializeField]
    private GameObject cancelButton;

    /// <summary>
    /// Given to the web view in Start as its load timeout; 30000 ms is 30 seconds.
    /// </summary>
    private const int TIMEOUT_MS = 30000;
    /// <summary>
    /// Guards RegisterMoving, LoadMovingData, CancelMoving and OnClose against re-entry; every
    /// page-showing method clears it, so a flow left without a shown page stays locked.
    /// </summary>
    private bool _isBusy = false;

    private Action _onPressCloseButtonCallback;
    public Action onPressCloseButtonCallback
    {
        get { return _onPressCloseButtonCallback; }
        set { _onPressCloseButtonCallback = value; }
    }

    /// <summary>
    /// Set by LoadMovingData and read later by execMoving for CompleteMoving; nulled once
    /// completion succeeds.
    /// </summary>
    private string movingCode = string.Empty;
    private string movingPassword = string.Empty;
    /// <summary>
    /// Holds "code@text" from getErrorText until the error page asks for it with onload_error.
    /// </summary>
    private string errorCode = string.Empty;
    /// <summary>
    /// Last page URL shown through showMovingRegister, showCancel, showAlreadyDone or showNextHTML;
    /// Back reloads it. showError does not change it, so Back leaves the error page for the
    /// previous one.
    /// </summary>
    private string url = string.Empty;

    void OnEnable()
    {
        // Hidden on enable; each page decides afterwards whether the user may close.
        cancelButton.SetActive(false);
    }
    void Start()
    {
        _isBusy = false;

        if (SaveDataManager.GetInstance().IS_HIKKOSHI_NOW) {
            cancelButton.SetActive(false);
        }

        webViewController.SetScrollable(true);
        webViewController.SetTimeoutMilliSec(TIMEOUT_MS);
        webViewController.SetVisibility(true);
        webViewController.gameObject.SetActive(true);
        webViewController.SetWebViewMargins(WebViewController.eType.Announcement);

        // Messages take the form "method,arg1,arg2"; for example "loadMovingData,ABC,pw" gives
        // code ABC and password pw, so that command needs at least three fields.
        webViewController.callbackPressURL = (WebViewEventContext webViewEventContext) =>
        {
            string message = webViewEventContext.message;
            string[] arr = message.Split(',');
            string method = arr[0];

            Debug.Log("devlog >>> callbackPressURL: method=" + method);

            if ("registerMovingData" == method) {
                RegisterMoving();
            } else if ("loadMovingData" == method) {
                string code = arr[1];
                string passwd = arr[2];
                Debug.Log("devlog >>> callbackPressURL: LoadMovingData=" + code);
                LoadMovingData(code, passwd);
            } else if ("cancelMoving" == method) {
                // Cancel uses the code and password saved at registration, not values from the
                // page.
                SaveDataManager SDM = SaveDataManager.GetInstance();
                string code = SDM.HIKKOSHI_ID;
                string passwd = SDM.HIKKOSHI_CODE;
                CancelMoving(code, passwd);

            } else if ("onload_moving_in" == method) {
                onloadMovingIn();
            } else if ("onload_error" == method) {
                onloadError();
            } else if ("window_close" == method) {
                OnClose();
            } else if ("game_restart" == method) {
                OnRestart();
            } else if ("error_back" == method) {
                Back();
            }
        };
        // When a page fails to load, the local localized moving_error.html is shown after a 0.1 s
        // delay.
        webViewController.callbackFailLoad = (WebViewEventContext webViewEventContext) => {
            QUABERENActionDelay.Action(0.1f).Play(() => {
                string path = AppInfo.GetLocalHtmlPathWithLang() + "moving_error.html";
                webViewController.ShowWithURL(path);
            });
        };

        // The first page is picked after a 0.1 s delay: a pending registration triggers a status
        // query, otherwise the register page is shown.
        QUABERENActionDelay.Action(0.1f).Play(() =>
        {
            if (SaveDataManager.GetInstance().IS_HIKKOSHI_NOW) {
                LoadMovingStatus(SaveDataManager.GetInstance().HIKKOSHI_ID);
            } else {
                showMovingRegister();
            }
        });
    }

    void Update()
    {
        // Escape closes only when the cancel button is visible and no registration is pending,
        // matching the states in which closing is offered.
        if ((Input.GetKeyDown(KeyCode.Escape)) && cancelButton.activeSelf && !SaveDataManager.GetInstance().IS_HIKKOSHI_NOW) {
            OnClose();
        }
    }

    private void onloadError() {
        // Passes the stored error text to the page's setDataFromUnity function; escaping keeps
        // quotes or newlines in the text from breaking the JS string literal.
        string param = string.Format("setDataFromUnity('{0}');", EscapeJs(errorCode));
        webViewController.EvaluateJS(param);
        _isBusy = false;
    }

    private void onloadMovingIn() {
        string code = SaveDataManager.GetInstance().HIKKOSHI_ID;
        string passwd = SaveDataManager.GetInstance().HIKKOSHI_CODE;
        // Gives the moving-in page the saved code and password to display.
        string param = string.Format("setDataFromUnity('{0}', '{1}');", EscapeJs(code), EscapeJs(passwd));
        webViewController.EvaluateJS(param);
        _isBusy = false;
    }

    private static string EscapeJs(string value) {
        if (value == null) {
            return string.Empty;
        }
        // Backslashes are doubled first so the backslashes added for quotes and line breaks are
        // not doubled again; "it's" becomes "it\'s", and null becomes empty.
        return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
    }

    private string loadGameData() {
        string gamedata = string.Empty;
            gamedata = SaveDataManager.GetInstance().GetDataStringForHikkoshi();
        return gamedata;
    }

    private bool updateGameData(string gamedata, out string errorCode) {
        bool encrypt;
        // SetDataStringFromHikkoshi either returns the converted data with the out flag true, or
        // returns an error code with the flag false; that code is passed back to execMoving.
        gamedata = SaveDataManager.GetInstance().SetDataStringFromHikkoshi(gamedata, out encrypt);
        if (! encrypt) {
            errorCode = gamedata;
            return false;
        }
        errorCode = string.Empty;
        // Only converted data reaches UpdatePlayer, and its result decides success.
        bool ret = InAppPurchasePlugin.UpdatePlayer(gamedata, string.Empty);
        return ret;
    }

    private void RegisterMoving()
    {
        // 通信中なら終了
        if (_isBusy) {
            return;
        }

        // Busy is set before the checks; showError clears it again on a blocked attempt.
        _isBusy = true;

        // ブロック対象かチェック
        if (this.CheckMovingCompleteBlock()) {
            // 20004 covers the cooldown after a recent completed move, 20001 a player-level block.
            this.showError("20004");
            return;
        }
        if (SaveDataManager.GetInstance().PlayerParams.isHikkoshiBlocked()) {
            this.showError("20001");
            return;
        }

        // Closing is hidden while the upload runs; the error branches show it again.
        cancelButton.SetActive(false);

        string movingJson = InAppPurchasePlugin.GetMovingJason();
        string gamedata = this.loadGameData();
        MovingApiManager.GetInstance().RegisterMoving(gamedata, movingJson,
            OnRegisterMovingSuccessHandler, OnRegisterMovingFailedHandler);
    }

    private void OnRegisterMovingSuccessHandler(NetworkResponse response)
    {
        // JSONを変換
        string json = response.text;
        // The "201" status means registered; any other status gives error 10001, and a missing key
        // throws inside the try and gives 10002.
        JsonData jsonData = JsonMapper.ToObject(json);

        try {
            
            string responseStatus = jsonData["response_status"].ToString();

            if ("201" == responseStatus) {
                // 登録OK
                string movingCode = jsonData["hikitsugi_code"].ToString();
                string movingPassword = jsonData["password"].ToString();
                string templatePath = jsonData["template_path"].ToString();
                SaveDataManager SDM = SaveDataManager.GetInstance();
                SDM.PlayerParams.incrementHikkoshiCount();
                // Pending state is recorded and written to storage before the next page is shown,
                // so a restart still finds the registration and queries its status.
                SDM.SetHikkoshiNow(movingCode, movingPassword);
                SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
                // HTML更新
                showNextHTML(templatePath, "movingCode=" + movingCode + "&password=" + movingPassword);

            } else {
                // エラー
                cancelButton.SetActive(true);
                this.showError("10001");
            }

        } catch (Exception e) {
            Console.WriteLine(e);
            cancelButton.SetActive(true);
            this.showError("10002");
        }
    }

    private void OnRegisterMovingFailedHandler(NetworkResponse response)
    {
        this.showError("10003");
    }

    /// <summary>
    /// The code and password are kept in fields because execMoving later needs them to call
    /// CompleteMoving.
    /// </summary>
    private void LoadMovingData(string movingCode, string password)
    {
        if (_isBusy) {
            return;
        }

        _isBusy = true;
        this.movingCode = movingCode;
        this.movingPassword = password;

        MovingApiManager.GetInstance().LoadMovingData(movingCode, password,
            OnLoadMovingDataSuccessHandler, OnLoadMovingDataFailedHandler);
    }

    /// <summary>
    /// Three steps run in order, each only if the previous one succeeded. Empty data or an
    /// ExecMoving failure keep the default 10005. An updateGameData failure with a code prefixes it
    /// with "30", so "12" becomes "3012". Any failure resets the database before the error page is
    /// shown.
    /// </summary>
    private void execMoving(string gamedata, string sqlitedata) {

        string errorCode = "10005";
        bool success = false;

        success = !string.IsNullOrEmpty(gamedata) && !string.IsNullOrEmpty(sqlitedata);
        if (success) {
            success = InAppPurchasePlugin.ExecMoving(sqlitedata);
        }

        if (success) {
            string ret;
            success = updateGameData(gamedata, out ret);
            if ((! success) && (!string.IsNullOrEmpty(ret))) {
                errorCode = "30" + ret;
            }
        }

        if (success) {
            CompleteMoving(movingCode, movingPassword);
        } else {
            InAppPurchasePlugin.RemoveAllTablesAndInitDB();
            showError(errorCode);
        }
    }

    private void OnLoadMovingDataSuccessHandler(NetworkResponse response) {
        // JSONを変換
        string json = response.text;
        JsonData jsonData = JsonMapper.ToObject(json);
        string gamedata = string.Empty;
        string sqlitedata = string.Empty;
        try {

            string responseStatus = jsonData["response_status"].ToString();
            string errorNumber = string.Empty;
            // error_number is read only if present, and checked only when the status is not "200".
            if (jsonData.Keys.Contains("error_number")) {
                errorNumber = jsonData["error_number"].ToString();
            }

            if ("200" == responseStatus) {
                // 登録OK
                gamedata = jsonData["gamedata"].ToString();
                sqlitedata = jsonData["sqlitedata"].ToString();

            } else if ("5" == errorNumber) {
                // 登録数上限
                this.showError("20002");
                return;

            } else if ("6" == errorNumber) {
                // 0 < remaincount < 3
                this.showError("20003");
                return;

            } else {
                // エラー
                this.showError("10006");
                return;
            }

        } catch (Exception e) {
            Console.WriteLine(e);
            this.showError("10007");
            return;
        }

        // Runs outside the try, so exceptions from applying the data are not turned into 10007.
        execMoving(gamedata, sqlitedata);
    }

    private void OnLoadMovingDataFailedHandler(NetworkResponse response)
    {
        this.showError("10008");
    }

    /// <summary>
    /// Has no busy check because it is reached from execMoving while the load request still holds
    /// _isBusy.
    /// </summary>
    private void CompleteMoving(string movingCode, string movingPassword)
    {
        MovingApiManager.GetInstance().CompleteMoving(movingCode, movingPassword,
            OnCompleteMovingSuccessHandler, OnCompleteMovingFailedHandler);
    }

    private void OnCompleteMovingSuccessHandler(NetworkResponse response)
    {
        // JSONを変換
        string json = response.text;
        JsonData jsonData = JsonMapper.ToObject(json);

        try {

            string responseStatus = jsonData["response_status"].ToString();

            if ("200" == responseStatus) {
                // 登録OK
                movingCode = null;
                movingPassword = null;
                // The pending state ends and storage is written before the scene reloads, so the
                // reloaded app does not query the status again.
                SaveDataManager.GetInstance().FinishHikkoshiNow();

                App.GetInstance().UpdateRegionThenLang();
                SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
                showMovingComplete();

            } else {
                // エラー
                this.showError("10009");
            }

        } catch (Exception e) {
            Console.WriteLine(e);
            this.showError("10010");
        }
    }

    private void OnCompleteMovingFailedHandler(NetworkResponse response)
    {
        this.showError("10011");
    }

    private void CancelMoving(string movingCode, string movingPassword)
    {
        // Same guard as the other requests; the page and showError clear the flag.
        if (_isBusy) {
            return;
        }

        _isBusy = true;

        MovingApiManager.GetInstance().CancelMoving(movingCode, movingPassword,
            OnCancelMovingSuccessHandler, OnCancelMovingFailedHandler);
    }

    private void OnCancelMovingSuccessHandler(NetworkResponse response)
    {
        // JSONを変換
        string json = response.text;
        JsonData jsonData = JsonMapper.ToObject(json);

        try {

            string responseStatus = jsonData["response_status"].ToString();

            // error_numberがあれば取得
            string errorNumber = string.Empty;
            if (jsonData.Keys.Contains("error_number")) {
                errorNumber = jsonData["error_number"].ToString();
            }

            // "200" clears the saved registration and shows the returned template; error_number 6
            // shows the already-done page instead of an error.
            if ("200" == responseStatus) {
                // キャンセルOK
                removeMovingCodeAndPassword();
                string templatePath = jsonData["template_path"].ToString();
                showNextHTML(templatePath);

            } else if ("6" == errorNumber) {
                // 移行完了済
                showAlreadyDone();

            } else {
                // エラー
                this.showError("10012");
            }

        } catch (Exception e) {
            Console.WriteLine(e);
            this.showError("10013");
        }
    }

    private void OnCancelMovingFailedHandler(NetworkResponse response)
    {
        this.showError("10014");
    }

    /// <summary>
    /// Has no busy check; Start and OnClose call it directly whenever a registration is pending.
    /// </summary>
    private void LoadMovingStatus(string movingCode)
    {
        MovingApiManager.GetInstance().LoadMovingStatus(movingCode,
            OnLoadMovingStatusSuccessHandler, OnLoadMovingStatusFailedHandler);
    }

    private void OnLoadMovingStatusSuccessHandler(NetworkResponse response)
    {
        // JSONを変換
        string json = response.text;
        JsonData jsonData = JsonMapper.ToObject(json);

        try {

            string responseStatus = jsonData["response_status"].ToString();

            if ("200" == responseStatus) {
                // Status 0 keeps the cancel page, 1 shows already-done, and any other value counts
                // as cancelled: the saved code is dropped and the register page shown. A
                // non-numeric status throws and gives 10016.
                int status = int.Parse(jsonData["status"].ToString());
                if (0 == status) {
                    // 移行中
                    showCancel();
                } else if (1 == status) {
                    // 移行完了
                    showAlreadyDone();
                } else {
                    // キャンセル扱い
                    removeMovingCodeAndPassword();
                    showMovingRegister();
                }
            } else {
                // 最大試行回数オーバー
                this.showError("10015");
            }

        } catch (Exception e) {
            Console.WriteLine(e);
            this.showError("10016");
        }
    }

    private void OnLoadMovingStatusFailedHandler(NetworkResponse response)
    {
        this.showError("10017");
    }

    private void removeMovingCodeAndPassword()
    {
        SaveDataManager SDM = SaveDataManager.GetInstance();
        // The reset is written to storage right away so a restart does not find the old
        // registration.
        SDM.ResetHikkoshiNow();
        SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
    }

    private void showMovingRegister()
    {
        cancelButton.SetActive(true);

        // The master data flag hikkoshiExplain picks the explanation page; otherwise the top page,
        // from which registering works in-app.
        if (DRMasterManager.GetInstance().GetMasterData().hikkoshiExplain) {
            // 移行説明
            url = ServerInfo.MovingExplainForIOSURL;

        } else {
            //アプリ内からでも移行登録ができるように変更
            url = ServerInfo.MovingTopURL;
        }

        webViewController.ShowWithURL(url);
        _isBusy = false;
    }

    private void showCancel()
    {
        cancelButton.SetActive(false);

        url = ServerInfo.MovingInURL;
        webViewController.ShowWithURL(url);
        _isBusy = false;
    }

    private void showError(string errorCode = "")
    {
        // 強制終了時のリカバリ。移行中でも、ここでキャンセルボタンは表示させない。
        if (SaveDataManager.GetInstance().IS_HIKKOSHI_NOW) {
            cancelButton.SetActive(false);

        } else {
            cancelButton.SetActive(true);
        }

        // The error page does not receive the text in its URL; it calls onload_error and gets it
        // through onloadError.
        this.errorCode = getErrorText(errorCode);

        string path = ServerInfo.MovingErrorURL;
        webViewController.ShowWithURL(path);

        _isBusy = false;
    }

    private void showMovingComplete()
    {
        App.GetInstance().ReloadScene(); //移行完了でリロード
    }

    private void showAlreadyDone()
    {
        cancelButton.SetActive(false);

        url = ServerInfo.MovingAlreadyDoneURL;
        webViewController.ShowWithURL(url);
        _isBusy = false;
    }

    private void showNextHTML(string path, string param = null)
    {
        // csv.txtに謎の\があるのでとりあえず消す
        path = path.Replace("\\", string.Empty);
        // 移行中を見たら、終わっても見れる。移行終了して戻ったりしても移行中は消えないので
        if (path.EndsWith("moving_in.html")) {
            // That page is served from ServerInfo.MovingInURL instead of the server path, and
            // closing stays hidden.
            showCancel();
            return;
        }
        url = ServerInfo.CsServerURL + path;
        if (!string.IsNullOrEmpty(param)) {
            // For example, path "a/b.html" with param "p=1" yields CsServerURL + "a/b.html?p=1";
            // without a param the URL has no query.
            url = url + "?" + param;
        }
        webViewController.ShowWithURL(url);
        _isBusy = false;
    }

    public void Back()
    {
        webViewController.ShowWithURL(url);
        _isBusy = false;
    }

    public void OnClose()
    {
        // While a registration is pending, closing re-queries its status instead of closing, which
        // reshows the cancel or already-done page.
        if (SaveDataManager.GetInstance().IS_HIKKOSHI_NOW) {
            LoadMovingStatus(SaveDataManager.GetInstance().HIKKOSHI_ID);
            return;
        }

        if (_isBusy) {
            return;
        }

        // Set and never cleared here, so repeated close presses do nothing while the view is being
        // destroyed.
        _isBusy = true;

        UIInput.selection = null;   // GUI Select白文字修正
        webViewController.Hide();

        RoomViewController.GetInstance().pauseExtraAlrelinMess = false; // 一時停止しているメッセージ表示を再開

        RoomViewController.GetInstance().DestroySupportMovingView();
        DRAudioManager.GetInstance().PlaySE("system_button_negative");

        if (_onPressCloseButtonCallback != null) {
            // The callback is cleared after one call so it fires at most once.
            _onPressCloseButtonCallback();
            _onPressCloseButtonCallback = null;
        }

    }

    public WebViewController GetWebViewController()
    {
        return webViewController;
    }

    // 移行完了(成功or失敗)時に呼ばれ、ゲームをリスタートさせる
    private void OnRestart()
    {
        // The steps run in this order so that the database, the SaveDataManager instance and the
        // start flag are back to startup state before ReloadScene runs.
        InAppPurchasePlugin.RemoveAllTablesAndInitDB(); //現状のリロードにはコレが必要！

        // 再起動時には起動時処理をやり直す必要があるので、
        // 可能な限り起動時の状態に近づける。
        SaveDataManager.RemoveInstance(); //これを入れないと、アプリ終了まで移行前のデータが参照される。
        App.GetInstance().ResetGameStartFlg();

        // 最後に移行したのがブロック対象かチェックのクールタイム開始
        UpdateMovingCompleteDate();

        App.GetInstance().ReloadScene(); //起動時の挙動に戻す
    }

    private string getErrorText(string errorCode)
    {
        string key = "SMV_ERROR_" + errorCode;
        // A result equal to the key is treated as "not found" and replaced by the SMV_ERROR_99999
        // text. The return value is "code@text", for example "10003@" followed by that message.
        string result = LocalizedStringManager.GetInstance().getLocalizedString(key);
        // メッセージ取得に失敗したら汎用的なエラーメッセージ
        if (result == key) {
            result = LocalizedStringManager.GetInstance().getLocalizedString("SMV_ERROR_99999");
        }
        return errorCode + "@" + result;
    }

    /// <summary>
    /// ブロック対象かチェックする
    /// </summary>
    private bool CheckMovingCompleteBlock()
    {   
        // Returns true while less than the interval has passed since the stored time. For example,
        // stored 1000, now 1500 and interval 600 give a difference of 500, which is under 600, so
        // the attempt is blocked. An empty or non-numeric stored value, or an interval of zero or
        // less, never blocks.
        string movingCompleteDateStr = InAppPurchasePlugin.GetMovingCompleteDate();

        if (string.IsNullOrEmpty(movingCompleteDateStr)) {
            return false;
        }

        long movingCompleteDate;
        if (!long.TryParse(movingCompleteDateStr, out movingCompleteDate)) {
            // 解析不能な日付文字列が保存されている
            Debug.LogError("@@@ CheckMovingCompleteBlock: INVALID DATE:" + movingCompleteDateStr);
            return false;
        }

        // The current time comes from GetLastApiTime, the same source UpdateMovingCompleteDate
        // writes from, so both values use the same units.
        long dateNow = PlayerParamsManager.GetInstance().GetLastApiTime();
        long diff = dateNow - movingCompleteDate;

        long interval = DRMasterManager.GetInstance().GetMasterData().hikkoshiCompleteInterval;
        if (interval <= 0) {
            // ブロックしない設定
            return false;
        }

        return (interval > diff);
    }

    /// <summary>
    /// クールタイム計測開始日を更新する
    /// </summary>
    private void UpdateMovingCompleteDate()
    {   
        long now = PlayerParamsManager.GetInstance().GetLastApiTime();
        // Stored as a decimal string, which CheckMovingCompleteBlock reads back with
        // long.TryParse.
        InAppPurchasePlugin.SetMovingCompleteDate("" + now);
    }
}
