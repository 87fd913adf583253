/*
 * Shows the terms-of-use page in a web view. Start sets the localized title, configures the
 * controller and loads the agreement URL after a short delay. OnClose, also reached by Escape,
 * hides the web view and asks RoomViewController to destroy this view.
 */
using UnityEngine;

/// <summary>
/// 利用規約ビュー.
/// </summary>
public class KiyakuView : MonoBehaviour
{
    /// <summary>  表示テキスト. </summary>
    public UILabel title;

    /// <summary> WebView画面のスクリプト. </summary>
    [SerializeField]
    private WebViewController webViewController;

    /// <summary> 閉じた. </summary>
    private bool _isClosed = false;

    /// <summary> URLのロード開始. </summary>
    private bool _isLoadStartURL;

    /// <summary>
    /// 初期化時.
    /// </summary>
    private void Start()
    {
        this.title.text = LocalizedStringManager.GetInstance().getLocalizedString("WebView_Title_Agreement", false);
        string url = ServerInfo.WebViewAgreementURL;

        webViewController.SetScrollable(true);
        webViewController.SetVisibility(true);
        webViewController.gameObject.SetActive(true);
        webViewController.SetWebViewMargins(WebViewController.eType.Announcement);

        // Until the delayed load starts, OnClose does nothing, so Hide is never called before
        // ShowWithURL.
        _isLoadStartURL = false;

        // 即座ではPrefabが表示されないので遅らせる.
        QUABERENActionDelay.Action(0.1f).Play(() =>
        {
            _isLoadStartURL = true;
            this.webViewController.ShowWithURL(url, null, false);
        });
    }

    /// <summary>
    /// 毎回処理.
    /// </summary>
    private void Update()
    {
        if ( Input.GetKeyDown(KeyCode.Escape) )
        {
            this.OnClose();
        }
    }

    /// <summary>
    /// ビューを閉じる.
    /// </summary>
    public void OnClose()
    {
        // _isClosed makes closing happen only once, so repeated Escape presses neither replay the
        // sound nor request destruction again.
        if ( _isClosed || ! _isLoadStartURL )
        {
            return;
        }

        _isClosed = true;
        DRAudioManager.GetInstance().PlaySE("system_button_negative");

        // WebViewControllerはDRDA.IosWebViewに登録してあるディクショナリ管理、
        // GameObjectのHideで隠すとDestroyIos～が呼ばれずIDが残ったまま、次のWebView追加時には同じIDで追加ができず
        // WebViewが表示されなくなるため、ViewBtnEventのOnClose以外で呼ぶのはやめて.
        webViewController.Hide();

        RoomViewController.GetInstance().DestroyKiyakuView();
    }
}
