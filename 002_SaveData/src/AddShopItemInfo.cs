using UnityEngine;
using System;

/// <summary>
/// 追加ショップアイテム情報
/// </summary>
public class AddShopItemInfo
{
	// 有効かどうか
	private bool m_IsEnable;

	// ショップアイテムID
	private string m_ShopItemId;

	// PurchaseID
	private string m_PurchaseID;

	// 展開するイベント名
	private string m_EventName;

	/// <summary>
	/// コンストラクタ(マスタから受け取る文字列パラメータで初期化)
	/// </summary>
	public AddShopItemInfo( string paramStr )
	{
		// The master string is "enable|shopItemId|purchaseId|eventName". Missing trailing fields
		// default to empty, e.g. "true|A" gives an empty purchase ID and event name.
		string[] param = paramStr.Split( '|' );

		// bool.Parse throws on anything other than "true" or "false" (any case). An empty master
		// string therefore throws here rather than yielding false.
		m_IsEnable = (param.Length > 0) ? bool.Parse( param[0] ) : false;
		m_ShopItemId = (param.Length > 1) ? param[1] : string.Empty;
		m_PurchaseID = (param.Length > 2) ? param[2] : string.Empty;
		m_EventName = (param.Length > 3) ? param[3] : string.Empty;
	}

	/// <summary>
	/// 情報が有効かどうか
	/// </summary>
	public bool isEnable
	{
		get { return this.m_IsEnable; }
	}

	/// <summary>
	/// ショップアイテムID
	/// </summary>
	public string shopItemId
	{
		get { return this.m_ShopItemId; }
	}

	/// <summary>
	/// PurchaseID
	/// </summary>
	public string purchaseId
	{
		get { return this.m_PurchaseID; }
	}

	/// <summary>
	/// 展開するイベント名
	/// </summary>
	public string eventName
	{
		get { return this.m_EventName; }
	}

	/// <summary>
	/// 展開するイベントが存在するか
	/// </summary>
	public bool IsExsitEvent()
	{
		return !string.IsNullOrEmpty( m_EventName );
	}
}
