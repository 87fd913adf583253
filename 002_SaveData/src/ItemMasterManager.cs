//----------------------------------------------------------
// File:アイテムマスター管理クラス
//----------------------------------------------------------
using UnityEngine;
using System;

public class ItemMasterManager
{
	/// <summary>
	/// Lazily created shared instance; GetInstance makes it on first call and returns the same
	/// object afterwards.
	/// </summary>
	static public ItemMasterManager instance = null;
	/// <summary>
	/// Bundled table read from Resources by LoadMasterData; every lookup falls back to it when the
	/// added table has no match.
	/// </summary>
	ItemMasterDataObject masterDataObject = null;
	/// <summary>
	/// Optional table set through SetMasterDataObjectAdd and consulted first by every lookup, so
	/// its entries win over bundled entries with the same id.
	/// </summary>
	ItemMasterDataObject masterDataObjectAdd = null;
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ItemMasterManager ()
	{
	}
	static public ItemMasterManager GetInstance( )
	{
		if(instance == null)
			instance = new ItemMasterManager();	
		return instance;
	}
	
	/// <summary>
	/// マスターデータの読み込み
	/// </summary>
	public void LoadMasterData()
	{ 
		// Resources.Load gives null for a missing asset, and an exception is also turned into a
		// null table here, after which GetMasterData reports every id as not existing.
		try{
			masterDataObject = Resources.Load<ItemMasterDataObject> (
				"ScriptableObject/Item/ItemMasterDataObject"
				);
		}catch{
			masterDataObject = null;
		}
	}
	public void SetMasterDataObjectAdd(ItemMasterDataObject obj )
	{
		// Passing null drops the added table, so later lookups read only the bundled table.
		this.masterDataObjectAdd = obj;
	}
	/// <summary>
	/// IDにマッチしたテーブルデータの取得
	/// </summary>
	public ItemMasterData GetMasterData( string id )
	{
		// 引数がNullまたは空文字の場合、エラー表示
		if (string.IsNullOrEmpty (id)) {
			Debug.LogError (string.Format ("ItemMasterManager GetMasterData id is null.", id));
			return null;
		}
		// Added table first: if both tables hold id "X", the added entry is returned and the
		// bundled table is never read for it.
		ItemMasterData ret = ( masterDataObjectAdd != null ) ? masterDataObjectAdd.GetMasterData( id ) : null ;
		if( ret == null){
			if (masterDataObject != null) {
				ret = masterDataObject.GetMasterData (id);
			} 
			// Logged only when neither table matches; the caller gets null and must check it.
			if (ret == null) {
				Debug.LogError (string.Format ("ItemMasterManager GetMasterData id[{0}] is not exist.", id));
				return null;
			}
		}
		return ret;
	}
	/// <summary>
	/// IDにマッチしたテーブルデータの取得
	/// </summary>
	public int GetMasterIndex( string id )
	{
		// 引数がNullまたは空文字の場合、エラー表示
		if (string.IsNullOrEmpty (id)) {
			Debug.LogError (string.Format ("ItemMasterManager GetMasterIndex id is null.", id));
			return -1;
		}
		// Same precedence as GetMasterData with -1 meaning not found; the index comes from
		// whichever table answered and the result does not say which one.
		int ret = ( masterDataObjectAdd != null ) ? masterDataObjectAdd.GetMasterIndex( id ) : -1 ;
		if( ret < 0 ){
			ret = masterDataObject.GetMasterIndex( id );
			if (ret < 0) {
				Debug.LogError (string.Format ("ItemMasterManager GetMasterIndex id[{0}] is not exist.", id));
				return -1;
			}
		}
		return ret;
	}

	/// <summary>
	/// IDにマッチしたテーブルデータの取得
	/// </summary>
	[System.Obsolete("統一のため[EventSequenceFunctions.GetInstance().ExcuteGetItemName]を使用して下さい")]
	public string GetItemName( string id )
	{
		// Ids are routed by kind: these fixed ids and unconsumable items are looked up by product
		// id in the shop table, ids containing an equipment prefix go to the equipment table, and
		// all others to this class's tables.
		if (id == "onigiri1" || id == "goodkey1" || id == "sokoadd10" || id == "pumpkin") {
			ShopItemData data = ShopItemMasterManager.GetInstance().GetMasterDataFromProductId(id);
			if( data != null ) return data.name;
		} else if (DRMasterManager.GetInstance().IsUnconsumableItem(id)) {
			ShopItemData data = ShopItemMasterManager.GetInstance().GetMasterDataFromProductId(id);
			if( data != null ) return data.name;
		} else if (id.Contains("Weapon_") || id.Contains("Shield_") || id.Contains("Armor_") || id.Contains("Helmet_")) {
			EquipmentsMasterData data = EquipmentsMasterManager.GetInstance().GetMasterData(id);
			if( data != null ) return data.GetLocalizedName();
		}else{
			ItemMasterData data = ItemMasterManager.GetInstance().GetMasterData( id );
			if( data != null ) return data.GetLocalizedName();
		}

		// Every miss ends here, so after logging the id itself is returned as the display name.
		Debug.LogError("@@@ GetItemName( " + id + " )");
		return id;
	}
	
	public string GetIconName( string id )
	{
		// Same routing as GetItemName, except that two more fixed ids are also read from the shop
		// table here.
		if (id == "onigiri1" || id == "goodkey1" || id == "sokoadd10" || id == "pumpkin" || id == "medal" || id == "gameko") {
			ShopItemData data = ShopItemMasterManager.GetInstance().GetMasterDataFromProductId(id);
			if( data != null ) return data.icon;
		} else if (DRMasterManager.GetInstance().IsUnconsumableItem(id)) {
			ShopItemData data = ShopItemMasterManager.GetInstance().GetMasterDataFromProductId(id);
			if( data != null ) return data.icon;
		} else if (id.Contains("Weapon_") || id.Contains("Shield_") || id.Contains("Armor_") || id.Contains("Helmet_")) {
			EquipmentsMasterData data = EquipmentsMasterManager.GetInstance().GetMasterData(id);
			if( data != null ) return data.icon;
		}else{
			ItemMasterData data = ItemMasterManager.GetInstance().GetMasterData( id );
			if( data != null ) return data.icon;
		}

		// On a miss the id itself is returned as the icon name.
		Debug.LogError("@@@ GetIconName( " + id + " )");
		return id;
	}

	public ItemMasterData GetBaseItemMasterData( string brokenMaterialID )
	{
		if( string.IsNullOrEmpty(brokenMaterialID) ) {
			Debug.LogError( string.Format("ItemMasterManager GetBaseItemMasterData id is null.", brokenMaterialID) );
			return null;
		}
		
		ItemMasterData data;

		// Added table first, then bundled; unlike GetMasterData, a miss returns null without
		// logging.
		data = ( masterDataObjectAdd != null ) ? masterDataObjectAdd.GetBaseItemMasterData( brokenMaterialID ) : null;
		if( data == null && masterDataObject != null ) {
			data = masterDataObject.GetBaseItemMasterData( brokenMaterialID );
		}
		
		return data;
	}
	
	/// <summary>
	/// テーブルデータのキー一覧
	/// </summary>
	public string[] GetMasterDataKey()
	{
		// When the added table is set, the bundled table's keys not in it follow its keys.
		if ( masterDataObjectAdd != null ) {
			// Copying into a new list keeps the added table's own array unchanged; added keys
			// [a,b] and bundled keys [b,c] merge into [a,b,c].
			System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>( masterDataObjectAdd.masterDataKey );
			if ( masterDataObject != null ) {
				foreach ( string key in masterDataObject.masterDataKey ) {
					if ( ! keys.Contains( key ) ) keys.Add( key );
				}
			}
			return keys.ToArray();
		}
		// Without an added table the bundled table's array itself is returned, so a caller that
		// writes into it changes the table.
		return masterDataObject.masterDataKey;
			
	}
}
