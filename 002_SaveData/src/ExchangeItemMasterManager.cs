/*
 * Exchange item rows are held in a ScriptableObject, each usable inside a date window. The manager
 * serves rows from the downloaded asset when one is set and otherwise from the built-in Resources
 * asset; the two are not merged. LoadMasterData or SetMasterDataObjectAdd must be called before
 * any lookup, because both lookups use the selected asset directly.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class ExchangeItemMasterData
{
	//! 固有ID
	public string id;
	//! 利用可能開始日
	public string fromDate;
	//! 利用可能終了日
	public string toDate;
	//! 交換アイテム
	public string exchangeItemId;
	//! 交換数量
	public int exchangeItemCount;
	//! 表示カスタマイズアイテム
	public string showPresentItemId;
	//! ソート順
	public int sort;

    //! 交換プレゼントリスト
    public List<string> presentItemIdList = new List<string>();

    // 非表示アイテムリスト
    public List<string> disableItemIdList = new List<string>();


    //! GetUnixTimestamp(fromDate)
    public long fromDateUnixTime
    {
        get {
            // Converts the stored date text with Utility.ConvertUnixTime on every read; nothing is
            // cached.
            return Utility.ConvertUnixTime(fromDate);
        }
    }

    //! GetUnixTimestamp(toDate)
    public long toDateUnixtime
    {
        get {
            return Utility.ConvertUnixTime(toDate);
        }
    }

    //! GetUnixTimestamp(fromDate) <= unixTime < GetUnixTimestamp(toDate) ?
    public bool isEnable(long unixTime)
    {
        // The window is half-open. With from 1000 and to 2000, time 1000 is enabled and time 2000
        // is not.
        return (this.fromDateUnixTime <= unixTime) && (unixTime < this.toDateUnixtime);
    }
}

public class ExchangeItemMasterDataObject : ScriptableObject
{
    /// <summary> 受取アイテムのマスターデータリスト </summary>
    public List<ExchangeItemMasterData> masterDataList = new List<ExchangeItemMasterData>();

    public ExchangeItemMasterData GetMasterData(string id)
    {
        ExchangeItemMasterData data = this.masterDataList.FirstOrDefault(x => x.id == id);
        return data;
    }


    /// <summary> 有効なマスターデータリストを取得 </summary>
    public List<ExchangeItemMasterData> GetEnableMasterDataList()
    {
        // Returns the whole list unfiltered; ExchangeItemMasterManager applies the time filter.
        return masterDataList;
    }
}


/// <summary>
/// ExchangeItemMasterDataManager
/// </summary>
public class ExchangeItemMasterManager
{
	private ExchangeItemMasterDataObject	m_MasterDataObject;
	private ExchangeItemMasterDataObject	m_MasterDataObjectAdd;	// New assetbundle download target
	
	private static ExchangeItemMasterManager 	m_Instance;

	public static ExchangeItemMasterManager I
	{
		get
        {
            if (m_Instance == null)
            {
				m_Instance = new ExchangeItemMasterManager();
			}
            return m_Instance;
        }
	}

    /// <summary>マスターデータの読込み</summary>
    public void LoadMasterData()
    {
		m_MasterDataObject = Resources.Load<ExchangeItemMasterDataObject>("ScriptableObject/ExchangeItem/ExchangeItemMasterDataObject");
    }
	
	/// <summary> Set new asset masterdata directly.</summary>
	public void SetMasterDataObjectAdd(ExchangeItemMasterDataObject obj)
	{
		this.m_MasterDataObjectAdd = obj;
	}
	
	/// <summary>ターゲットとなるIDのデータ取得(IDは管理IDテーブルから取得する)</summary>
    public ExchangeItemMasterData GetMasterData(string id)
    {
		// A missing ID logs an error and returns null.
		ExchangeItemMasterData master = GetMasterDataObject().GetMasterData(id);

        if (master == null)
        {
            Debug.LogError("ExchangeItemMasterManager GetMasterData masterData is null. id:" + id);
            return null;
        }
	
        return master;
    }


    /// <summary>有効な受取アイテム情報を取得する</summary>
    public List<ExchangeItemMasterData> GetEnableMasterDataList(long unixTIme)
    {
        // Keeps rows enabled at the given time, then sorts by sort ascending. OrderBy is stable,
        // so rows with equal sort values keep their list order.
        return GetMasterDataObject().GetEnableMasterDataList().Where(x => x.isEnable(unixTIme)).OrderBy(x => x.sort).ToList();
    }



    /// <summary> マスターデータオブジェクトを取得 </summary>
	private ExchangeItemMasterDataObject GetMasterDataObject()
	{
     	// A downloaded asset replaces the built-in one entirely; built-in rows are not consulted
     	// while it is set.
     	return (this.m_MasterDataObjectAdd != null) ? this.m_MasterDataObjectAdd : this.m_MasterDataObject;
	}
}
