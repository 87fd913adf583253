/*
 * Shows the shop legal page in a web view. The URL is loaded 0.1 seconds after Start. Until then,
 * both the close button and the Escape key are ignored.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 規約のビューアー
/// </summary>
public class ShopLegalView : MonoBehaviour {
	public UILabel title;          // ウェブタイトル	
	[SerializeField] private WebViewController webViewController;

	private bool _isClosed = false;
	
	/// <summary>
	/// Set only when the delayed URL load starts. OnClose does nothing while it is false.
	/// </summary>
	private bool _isLoadStartURL = false;


	/// <summary>
	/// 最初.
	/// </summary>
	private void Start() {

		// タイトルを設定
		this.title.text = LocalizedStringManager.GetInstance().getLocalizedString("WebView_Title_ShopLegal", false);

		string url = ServerInfo.WebViewShopLegalURL;
		
		webViewController.SetScrollable(true);
		webViewController.SetVisibility(true);
		
		// オブジェクトをアクティブにしておきます.
		webViewController.gameObject.SetActive(true);

		webViewController.SetWebViewMargins(global::WebViewController.eType.Announcement);

		this._isLoadStartURL = false;
		
		// 遷移時に表示が横長で黒いWebView消えたり反映されなかったりする
		QUABERENActionDelay.Action(0.1f).Play(
			() => {
				this._isLoadStartURL = true;
				webViewController.ShowWithURL(url, null, false);
			});
		
	}

	private void Update()
	{
		// Escape takes the same path as the close button, with the same guards.
		if ( UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) ) {
			OnClose();
		}
	}


	/// <summary>
	/// 閉じるボタンを押した時.
	/// </summary>
	public void OnClose()
	{
        // すでに押されていたら処理しない.
        if (this._isClosed || this._isLoadStartURL == false) return;
        // Set before any work is done, so repeated presses or Escape keys close the view only
        // once.
        this._isClosed = true;

        // サウンド.
        DRAudioManager.GetInstance().PlaySE("system_button_negative");

		webViewController.Hide();
		
		//ゲーム中の場合
		string currentSceneName = App.GetInstance().GetCurrentSubState().name;
		// The view is destroyed by the game controller during the "GameState" sub-state and by the
		// room controller otherwise.
		if (currentSceneName == "GameState") {
			GameViewController.GetInstance().DestroyShopLegalView();
		} else {
			RoomViewController.GetInstance().DestroyShopLegalView();
		}
	}


}
