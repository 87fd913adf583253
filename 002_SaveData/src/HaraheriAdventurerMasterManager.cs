/*
 * A lazily created shared access point to the active master data object. LoadMasterData loads the
 * packaged asset from Resources, and UpdateMasterData can later swap in a replacement that all
 * later lookups read from. The lookup methods read only the active object and return null or empty
 * results when none is loaded. Update notice entries are parsed from DRMasterManager's master data
 * on first request and cached until UpdateHaraheriAdventurerUpdateNoticeInfo runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// マスターデータマネージャ.
/// </summary>
public class HaraheriAdventurerMasterManager
{
	/// <summary>
	/// The object that all lookups read; it refers to either m_oMasterData0 or m_oMasterDataAdd.
	/// </summary>
	HaraheriAdventurerMasterDataObject m_oMasterData 	= null;		// マスターデータ.
	HaraheriAdventurerMasterDataObject m_oMasterData0 	= null;		// マスターデータ0.
	HaraheriAdventurerMasterDataObject m_oMasterDataAdd 	= null;		// マスターデータ追加データ.

	private static HaraheriAdventurerMasterManager s_oInstance = null;

	public HaraheriAdventurerMasterManager()
	{
	}

	/**
	 * インスタンス取得.
	 */
	public static HaraheriAdventurerMasterManager GetInstance()
	{
		if(s_oInstance == null)
		{
			s_oInstance = new HaraheriAdventurerMasterManager();
		}
		return s_oInstance;
	}

	/// <summary>
	/// マスターデータ読み込み.
	/// </summary>
	public void LoadMasterData()
	{
		try
		{
			// Resources.Load returns null for a missing asset instead of throwing, so
			// m_oMasterData may be null after this call, and lookups then return empty results.
			m_oMasterData0 	= UnityEngine.Resources.Load<HaraheriAdventurerMasterDataObject>("ScriptableObject/HaraheriAdventurer/HaraheriAdventurerMasterDataObject");
			m_oMasterData 	= m_oMasterData0;
		}
		catch(Exception)
		{
			m_oMasterData0 	= null;
			m_oMasterData 	= null;
		}
	}
	
	/// <summary>
	/// 差分を入れる.
	/// </summary>
	public void UpdateMasterData(HaraheriAdventurerMasterDataObject obj)
	{
		// A null or invalid object is ignored, and the current data stays active.
		if(obj != null && obj.IsValid())
		{
			m_oMasterDataAdd 	= obj;
			m_oMasterData 	= m_oMasterDataAdd;
			m_oMasterData0 	= null;	// 0は解放して
		}
	}
	
	/// <summary>
	/// パラメタのマスターデータを全部取得.
	/// </summary>
	public HaraheriAdventurerMasterData GetMasterData(string id)
	{
		if(m_oMasterData != null && m_oMasterData.IsValid())
		{
			HaraheriAdventurerMasterData md = m_oMasterData.GetMasterData(id);
			if ( md != null )
			{
				return md;
			}
		}
		return null;
	}
	
	/// <summary>
	/// 取得可能なデータIDの全キー取得.
	/// </summary>
	public string[] GetMasterDataKeyArray()
	{
		string[] keyArray = new string[0];
		if(m_oMasterData != null && m_oMasterData.IsValid())
		{
			// Returns the stored key array itself, so changes to it alter the loaded keys.
			keyArray = m_oMasterData.masterDataKey;
		}
		return keyArray;
	}
	
	/// <summary>
	/// 指定されたIDから始まる全てのマスターデータキー.
	/// </summary>
	public string[] GetRelatedMasterDataIds(string baseId)
	{
		List<string> relatedList = new List<string>();
		if(m_oMasterData != null && m_oMasterData.IsValid())
		{

			// For example, baseId "A" matches keys such as "A_Dungeon1"; each match must also pass
			// DRMasterManager's CheckAdditionalHaraheriAdventurer.
			string haraheriIdStr = baseId + "_Dungeon";
			foreach(string dataId in m_oMasterData.masterDataKey)
			{
				if(dataId.StartsWith(haraheriIdStr) && DRMasterManager.GetInstance().CheckAdditionalHaraheriAdventurer(dataId))
				{
					relatedList.Add(dataId);
				}
			}
		}
		return relatedList.ToArray();
	}

	#region アップデート情報の取得
	private List<HaraheriAdventurerUpdateNoticeInfo> m_HaraheriAdventurerUpdateNoticeInfoList;		// アップデート情報

	/**
	 * 創世アップデート情報	の取得.
	 */
	public HaraheriAdventurerUpdateNoticeInfo GetHaraheriAdventurerUpdateNoticeInfo(string id)
	{
		if(m_HaraheriAdventurerUpdateNoticeInfoList == null)
		{
			this.UpdateHaraheriAdventurerUpdateNoticeInfo();
		}
		// FirstOrDefault gives null when no entry has this ID.
		HaraheriAdventurerUpdateNoticeInfo info = m_HaraheriAdventurerUpdateNoticeInfoList.Where(x => x.haraheriAdventurerId == id).FirstOrDefault();
		return info;
	}

	/// <summary>
	/// アップデート情報を更新する.
	/// </summary>
	public void UpdateHaraheriAdventurerUpdateNoticeInfo()
	{
		// The list is replaced rather than cleared, so entries from an earlier call are dropped.
		this.m_HaraheriAdventurerUpdateNoticeInfoList = new List<HaraheriAdventurerUpdateNoticeInfo>();

		string[] listStr = DRMasterManager.GetInstance().GetMasterData().haraheriAdventurerUpdateNoticeInfos;

		if(listStr != null && listStr.Length > 0)
		{
			foreach(string curStr in listStr)
			{
				HaraheriAdventurerUpdateNoticeInfo info = new HaraheriAdventurerUpdateNoticeInfo(curStr);
				m_HaraheriAdventurerUpdateNoticeInfoList.Add(info);
			}
		}
	}
	#endregion
}
