/*
 * Detail panel for one shop item. UpdateContentView fills every label and keeps the item and its
 * sale dates. OnBuy passes those stored values to the buy callback, and OnClose asks ShopView to
 * hide the panel.
 */
using System;
using UnityEngine;

/// <summary>
/// ショップの詳細ビュー
/// </summary>
public class ShopDetailView : MonoBehaviour
{
	public UISprite icon;	// icon
	public UILabel itemNameLb;	// アイテム名
	public UILabel priceLb;		// 金額	
	public UILabel oldPriceLb;	// 古い金額	
	public UILabel titleLb;		// タイトル
	public UILabel sankouLb;	// 参考文
	public UILabel kansouLb;	// 感想
	private ShopItemMasterData _itemData = null;
	private string _startDate = null;
	private string _endDate = null;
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

		// タイトル
		this.titleLb.text = data.title;
		// 参考
		this.sankouLb.text = data.sankou;
		// 感想
		this.kansouLb.text = data.kansou;

		this._itemData = data;
		this._startDate = start;
		this._endDate = end;
	}


	/// <summary>
	/// ボタンを押した時
	/// </summary>
	public void OnBuy()
	{
		// Does nothing until a callback has been assigned; the data passed is from the last
		// UpdateContentView call.
		if (this._onPressBuyButtonCallback != null) {
			this._onPressBuyButtonCallback(this._itemData, this._startDate, this._endDate);
		}
	}

	/// <summary>
	/// クローズボタンを押した時
	/// </summary>
	public void OnClose() {
		ShopView.GetInstance().HideDetail();
		
		// サウンド.
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
	}
	
}
