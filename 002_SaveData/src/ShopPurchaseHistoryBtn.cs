/*
 * Button handlers for the shop's purchase history, item history and legal page. Each checks, in
 * order, that no popup has turned off the main UI camera, that no purchase action is running, and
 * that no common window is open. If a check fails, it returns silently. Otherwise it plays the
 * positive sound and opens its view. The legal page is added through the game or room controller,
 * depending on the current sub-state.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 課金履歴表示ボタン
/// </summary>
public class ShopPurchaseHistoryBtn : MonoBehaviour {
	public GameObject historyBtn;
	public GameObject itemHistoryBtn;
	public GameObject legalBtn;

	private void Awake() {
	}

	/// <summary>
	/// 課金履歴ボタン
	/// </summary>
	public void OnHistory() {
		//ポップアップ画面が表示されていないかチェック
		if (!((UICamera)RoomViewController.GetInstance().uiCamera[0]).enabled)
		{
			return;
		}

		// 競合する演出再生中.
		if (ShopView.GetInstance().purchaseActiveState != ePurchaseActiveState.NONE) {
			return;
		}

		// 共通ウィンドウが出ていたら処理しない
		if (DialogController.GetInstance().IsCommonWindowOpen()) {
			return;
		}

		// サウンド.
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		ShopView.GetInstance().ShowHistory();
	}

	/// <summary>
	/// アイテム履歴ボタン
	/// </summary>
	public void OnItemHistory() {
		//ポップアップ画面が表示されていないかチェック
		if (!((UICamera)RoomViewController.GetInstance().uiCamera[0]).enabled)
		{
			return;
		}

		// 競合する演出再生中.
		if (ShopView.GetInstance().purchaseActiveState != ePurchaseActiveState.NONE) {
			return;
		}

		// 共通ウィンドウが出ていたら処理しない
		if (DialogController.GetInstance().IsCommonWindowOpen()) {
			return;
		}

		// サウンド.
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		ShopView.GetInstance().ShowItemHistory();
	}

    /// <summary>
    /// 規約ボタン
    /// </summary>
    private void OnLegal() {
		//ポップアップ画面が表示されていないかチェック
		if (!((UICamera)RoomViewController.GetInstance().uiCamera[0]).enabled)
		{
			return;
		}

		// 競合する演出再生中.
		if (ShopView.GetInstance().purchaseActiveState != ePurchaseActiveState.NONE) {
			return;
		}

		// 共通ウィンドウが出ていたら処理しない
		if (DialogController.GetInstance().IsCommonWindowOpen()) {
			return;
		}

		// サウンド.
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		//ゲーム中の場合
		string currentSceneName = App.GetInstance().GetCurrentSubState().name;
		if (currentSceneName == "GameState") {
			GameViewController.GetInstance().AddShopLegalView();
		} else {
			RoomViewController.GetInstance().AddShopLegalView();
		}
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update () {
	}

}
