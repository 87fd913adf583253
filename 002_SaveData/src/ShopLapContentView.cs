/*
 * Fills one history row, either from a purchase JSON record or from an item log line. A null input
 * shows the localized "no log" text instead.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// ショップのアイテムの欄
/// </summary>
public class ShopLapContentView : MonoBehaviour
{
	public UILabel timeLb;			// 日時
	public UILabel nameLb;			// アイテム名
	public UILabel priceLb;			// 金額

	
	/// <summary>
	/// コンテンツ欄のアップデート
	/// </summary>
	/// <param name="json"></param>
	public void UpdateContentView(JsonData json)
	{
		if (json == null) {
			// エクストラバーの高さであわせるとUIAnchorの設定で大きくなる
			this.timeLb.overflowMethod = UILabel.Overflow.ResizeFreely;
			// Only the time label is used for the empty message. It grows freely and turns black,
			// and the other labels are cleared.
			this.timeLb.text = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_LogNothing", true);
			this.timeLb.color = new Color(0f,0f,0f); 
			
			this.nameLb.text = string.Empty;
			this.priceLb.text = string.Empty;
			return;
		}

		string unixTime = json["purchasedDate"].ToString();
		// purchasedDate is in milliseconds and is parsed as a double before it is cut to whole
		// seconds. For example, "1500000000123" becomes 1500000000.
		long timestamp = (long)double.Parse(unixTime);
		timestamp = timestamp / 1000; // ミリ秒をとる
		this.timeLb.text = LocaleTimeInfo.GetUnixTimeStamp(timestamp);
		
		string[] stringSeparators = new string[] {"."};
		string[] result = json["productId"].ToString().Split(stringSeparators, StringSplitOptions.None);
		// Only the last dot-separated part of productId is looked up. For example, "a.b.item"
		// gives "item". An ID with no dot is used as it is.
		string productID = result[result.Length - 1];
		
		ShopItemData itemData = ShopItemMasterManager.GetInstance().GetMasterDataFromProductId(productID);
		
		
		// マスターで取れない場合
		if (itemData == null) {
			// If the master data has no match, the raw product ID is shown and the price shows
			// "???".
			nameLb.text = productID;
			priceLb.text = "???";
		} else {
			nameLb.text = itemData.GetLocalizedName();
			priceLb.text = itemData.price.ToString();
		}
	}
	
	public void UpdateItemContentView(SaveData.ItemLogLine line)
	{
		// とりあえずクリア
		this.nameLb.text = string.Empty;
		this.priceLb.text = string.Empty;

		if (line == null) {
			// エクストラバーの高さであわせるとUIAnchorの設定で大きくなる
			this.timeLb.overflowMethod = UILabel.Overflow.ResizeFreely;
			this.timeLb.text = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_LogNothing", true);
			this.timeLb.color = new Color(0f,0f,0f);
			return;
		}

		// 表示するものによって、色を変える
		Color col;
		// Label lines are black, gains are blue and losses are red. In-app purchases use a
		// slightly darker blue or red than other gains and losses.
		if (line.m_bLabel) {
			col = new Color(0f, 0f, 0f);
		}else if (line.m_bGet) {
			if (line.m_bInAppPurchased) {
				col = new Color(0.1f, 0.1f, 0.9f);
			} else {
				col = new Color(0.2f, 0.2f, 1f);
			}
		} else {
			if (line.m_bInAppPurchased) {
				col = new Color(0.9f, 0.1f, 0.1f);
			} else {
				col = new Color(1f, 0.2f, 0.2f);
			}
		}
		
		// エクストラバーの高さであわせるとUIAnchorの設定で大きくなる
		this.timeLb.overflowMethod = UILabel.Overflow.ResizeFreely;
		this.timeLb.text = line.m_strLine;
		this.timeLb.color = col;
	}
}
