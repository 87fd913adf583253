/*
 * Parses the master data's addShopItemInfos strings into AddShopItemInfo objects, one per string
 * in master order, and caches them; the private list property builds the cache on first use and
 * UpdateMaster rebuilds it from the current master data.
 */
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// 追加ショップアイテム情報管理クラス
/// </summary>
public class AddShopItemInfoManager
{
	// 追加ショップアイテム情報リスト
	private List<AddShopItemInfo> m_AddShopItemInfoList;
	private List<AddShopItemInfo> noticeEventInfoList {
		get {
			if (m_AddShopItemInfoList == null) {
				// リストが作られていない場合は作っておく
				UpdateMaster();
			}
			return this.m_AddShopItemInfoList;
		}
	}

	// 自クラスのインスタンス(Singleton)
	private static AddShopItemInfoManager m_nstance = null;

	/// <summary>
	/// 自クラスのインスタンスを取得する（staticメソッド）	
	/// </summary>
	public static AddShopItemInfoManager GetInstance()
	{
		if ( null == m_nstance )
		{
			m_nstance = new AddShopItemInfoManager();
		}
		return m_nstance;
	}

	/// <summary>
	/// リストの更新を行う
	/// </summary>
	public void UpdateMaster()
	{
		m_AddShopItemInfoList = new List<AddShopItemInfo>();

		// 追加するパラメータ文字列配列を取得しリストに追加していく
		string[] addShopItemInfos = DRMasterManager.GetInstance().GetMasterData().addShopItemInfos;
		// A null or empty array leaves an empty list, not null, so the cache is not rebuilt on the
		// next access.
		if ( addShopItemInfos != null && addShopItemInfos.Length > 0 )
		{
			foreach ( string info in addShopItemInfos )
			{
				AddShopItemInfo addShopItemInfo = new AddShopItemInfo(info);
				m_AddShopItemInfoList.Add( addShopItemInfo );
			}
		}
	}

	/// <summary>
	/// 有効な追加ショップアイテム情報のリストを返す
	/// </summary>
	public List<AddShopItemInfo> GetEnableAddShopItemInfoList()
	{
		// Returns a new list on each call; disabled entries stay cached but are left out.
		return noticeEventInfoList.Where( x => { return x.isEnable; } ).ToList<AddShopItemInfo>();
	}

	/// <summary>
	/// PurchaseIDから該当する追加ショップアイテム情報を返す
	/// 見つからない場合はnull
	/// </summary>
	public AddShopItemInfo GetAddShopItemInfoByPurchaseID( string purchaseID )
	{
		if ( string.IsNullOrEmpty( purchaseID ) ) return null;

		// When several entries share a PurchaseID, the first in master order is returned.
		var addItemInfo = noticeEventInfoList.Where( x => { return ( x.purchaseId == purchaseID ); } ).FirstOrDefault();

		return addItemInfo;
	}
}
