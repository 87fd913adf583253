/*
 * Shows a local HTML page in a web view and answers the page's request for an image by calling its
 * getImageUrl script with targetUrl. Start configures the web view, routes page messages to the
 * handler, and loads the page after 0.1 s, so targetUrl should be set before the page asks for it.
 * OnClose runs only once and only after loading has started. It plays a sound, calls the close
 * callback, then hides the web view and has RoomViewController destroy this view.
 */
using System;
using UnityEngine;

/**
 * 画像拡大サムネイル(for Android)
 */
public class WebImageView : MonoBehaviour
{
    private const string SEARCH_HTML_FILE_NAME = "image.html";

    [SerializeField]
    private WebViewController webViewController = null;

    private string _targetUrl = string.Empty;
    private bool m_bClosed = false;
    /// <summary>
    /// Set inside the delayed load. OnClose does nothing until it is true.
    /// </summary>
    private bool m_bLoadStartURL = false;
    private Action _onPressCloseCallback = null;

    public string targetUrl
    {
        get { return this._targetUrl; }
        set { this._targetUrl = value; }
    }

    public Action onPressCloseCallback
    {
        get { return this._onPressCloseCallback; }
        set { this._onPressCloseCallback = value; }
    }

    void Start()
    {
        //ローカルWebView用
        webViewController.SetScrollable(true);
        webViewController.SetVisibility(true);
        webViewController.gameObject.SetActive(true);
        webViewController.SetWebViewMargins(WebViewController.eType.Announcement);

        // html内リンククリック時処理を格納
        webViewController.callbackPressURL = (context) =>
        {
            // Messages sent by the page arrive here and are dispatched by their prefix.
            execMessageFromUnityCall(context.message);
        };

        QUABERENActionDelay.Action(0.1f).Play(() =>
        {
            //ローカルファイル読み込み
            m_bLoadStartURL = true;
            webViewController.ShowWithURL(AppInfo.GetLocalHtmlPathWithRegion() + SEARCH_HTML_FILE_NAME, null, false);
        });
    }

    /**
     * 閉じる
     */
    public void OnClose()
    {
        // Ignores a close before the page load starts and any close after the first.
        if (m_bClosed || !m_bLoadStartURL)
        {
            return;
        }

        DRAudioManager.GetInstance().PlaySE("system_button_negative");

        m_bClosed = true;

        if (_onPressCloseCallback != null)
        {
            _onPressCloseCallback();
            // Cleared after the call so the callback fires at most once.
            _onPressCloseCallback = null;
        }
        webViewController.Hide();
        RoomViewController.GetInstance().DestroyWebImageView();
    }

    /**
     * WebView内でのメッセージ受信
     */
    private void execMessageFromUnityCall(string message)
    {
        if (message.StartsWith("requestImageUrl"))
        {
            // Backslashes are escaped before quotes so the added escape characters are not
            // doubled. For example, a'b becomes a\'b inside the single-quoted script argument, and
            // a null URL becomes empty.
            string escapedUrl = (_targetUrl ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            string script = string.Format("getImageUrl('{0}');", escapedUrl);
            webViewController.EvaluateJS(script);
        }
    }

    /**
     * htmlからの画像サムネイル要求
     */
    public void OnRequestImageUrl()
    {
        // Runs the same path as a "requestImageUrl" message coming from the page.
        execMessageFromUnityCall("requestImageUrl");
    }
}
