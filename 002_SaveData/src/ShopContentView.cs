/*
 * Shows one shop item row: icon, name, current and old price, and the sold-out state. It keeps the
 * item data and sale dates for the detail and buy handlers. The sold-out state is decided in three
 * steps, in this order: the count of an unconsumable purchase, items disabled by a related
 * purchase, and the beginner set.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// ショップのアイテムの欄
/// </summary>
public class ShopContentView : MonoBehaviour
{
	public UISprite icon;			// icon
	public UILabel itemNameLb;		// アイテム名
	public UILabel priceLb;			// 金額
	public UILabel oldPriceLb;			// 金額
	public GameObject newIcon;		// NEWアイコン
	public GameObject soldOut;		// SOLD OUTアイコン
	public GameObject recommended;	// おすすめアイコン
	public GameObject onSale;		// がっつりセール
	
	private ShopItemMasterData _itemData = null;
	private string _startDate = null;
	private string _endDate = null;
	private string _shopItemIDRelatingDisableItemID = null;
	/// <summary>
	/// Given the stored item data, start and end dates when OnBuy runs.
	/// </summary>
	private System.Action<ShopItemMasterData, string, string> _onPressBuyButtonCallback = null;
	
	
	public System.Action<ShopItemMasterData, string, string> onPressBuyButtonCallback {
		get { return this._onPressBuyButtonCallback; }
		set { this._onPressBuyButtonCallback = value; }
	}

	/// <summary>
	/// コンテンツ欄のアップデート
	/// </summary>
	/// <param name="data"></param>
	public void UpdateContentView(ShopItemMasterData data, string start, string end)
	{
		// アイコン
		this.icon.spriteName = data.icon;
		this.icon.MakePixelPerfect();
		
		// アイテム名
		this.itemNameLb.text = data.name;
		// 金額
		this.priceLb.text = data.price;
		// 古い金額
		this.oldPriceLb.text = data.oldprice;
		
		this._itemData = data;
		this._startDate = start;
		this._endDate = end;
		
		// とりあえず消しておく
		this.soldOut.SetActive(false);

		// 購入できないアイテムは販売数で判断
		if (DRMasterManager.GetInstance().IsUnconsumableItem(data.productID)) {
			// An unconsumable product counts as sold out only when its purchase count is exactly
			// 1.
			int cCount = InAppPurchasePlugin.GetCountForUnconsumable(data.productID);
			if (cCount == 1){
				this.soldOut.SetActive(true);
			}
        }

		// 他の課金の状態と連動するアイテムならどのアイテムと連動しているか判定する
		UpdateDisabledItem(); 

		// セットアイテム
		this.UpdateBegginerSet(data.productID);
	}

	/// <summary>
	/// Only affects the product "beginner". If the set was done and the master manager says it can
	/// be bought again, both flags are cleared in memory. The row then shows sold out only while
	/// hasBeginnerSet is still true.
	/// </summary>
	private void UpdateBegginerSet(string productID){
		if (productID != "beginner")
		{ 	
			return;	
		}
		SaveData.UnConsumableData unConsumableData = SaveDataManager.GetInstance().UnConsumableData;
		
		if (unConsumableData.doneBeginnerSet)
		{
			if (DRMasterManager.GetInstance().CanPurchaseBeginnerSet(unConsumableData.beginnerSetPurchasedServerTime))
			{
				unConsumableData.doneBeginnerSet = false;
				unConsumableData.hasBeginnerSet = false;
			}
		}

		if (unConsumableData.hasBeginnerSet)
		{
			this.soldOut.SetActive(true);
		}
	}
	
	/// <summary>
	/// 他の課金の状態と連動して非活性アイテムの表示等を切り替える
	/// </summary>
	public void UpdateDisabledItem() {
		string shpoItemID = this._itemData.itemid;
		this._shopItemIDRelatingDisableItemID = ShopItemManager.GetInstance().CalculateShopItemIDRelatingDisableItemID(shpoItemID);
		// Only acts when sold out is not already shown and a related disabling item ID exists. The
		// overlay's collider is turned off so it no longer takes touches.
		if (!this.soldOut.activeSelf && !string.IsNullOrEmpty(this._shopItemIDRelatingDisableItemID)) {
			this.soldOut.SetActive(true);
			Collider col = this.soldOut.GetComponent<Collider>();
			if (col != null) {
				col.enabled = false;
			}
		}
	}

	/// <summary>
	/// Does nothing while a popup has turned off the main UI camera, or while a purchase action is
	/// in progress. Otherwise it hides the NEW mark, opens the detail view with the stored data,
	/// and records the item as selected.
	/// </summary>
	public void OnDetail() {
		//ポップアップ画面が表示されていないかチェック
		if (!((UICamera)RoomViewController.GetInstance().uiCamera[0]).enabled)
		{
			return;
		}

		// 競合する演出再生中.
		if (ShopView.GetInstance().purchaseActiveState != ePurchaseActiveState.NONE) {
			return;
		}

		this.newIcon.SetActive(false);
		ShopView.GetInstance().ShowDetail(this._itemData, this._startDate, this._endDate);
		PlayerParamsManager.GetInstance().selected(this._itemData.itemid, SaveDataManager.GetInstance().PlayerParams.shopItemPurchased, "updateShopItemPurchased");
		
		// サウンド.
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
	}

	public void OnBuy()
	{
		// With no callback set, the NEW mark stays and nothing happens.
		if (this._onPressBuyButtonCallback != null) {
			this.newIcon.SetActive(false);
			this._onPressBuyButtonCallback(this._itemData, this._startDate, this._endDate);
		}
	}
}
