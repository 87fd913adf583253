/*
 * Holds one source from which an item can be obtained: dungeon id, drop type, extra drop info, a
 * sort priority and an unlocalized name used only for sorting. Name and priority are filled in
 * through setters after construction. GetLocalizedDungeonName picks the adventurer master for the
 * Haraheri drop type and the dungeon master for every other type, and falls back to the stored raw
 * name when the lookup fails.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemCollectionDungeonInfo
{
	public enum DropType
	{
		None		= 0,
		Floor		= 1,
		Script		= 2,
		Treasure	= 3,
		Monster		= 4,
		Haraheri	= 5,
	}

	//------------------------------------
	// メンバ変数
	//------------------------------------
	[SerializeField]
	private string		m_DungeonId;
	[SerializeField]
	private string		m_DungeonName;
	[SerializeField]
	private DropType	m_DropType;
	[SerializeField]
	private string		m_DropTypeInfo;
	[SerializeField]
	private int			m_Priority;

	
	//------------------------------------
	// アクセサ
	//------------------------------------
	public string		dungeonId			{ get{ return m_DungeonId; } }
	public string		dungeonNameForSort	{ get{ return m_DungeonName; } }				//!< ※ 内部でのソート用の為、名前のローカライズをしていない !!
	public DropType		dropType			{ get{ return m_DropType; } }
	public string		dropTypeInfo		{ get{ return m_DropTypeInfo; } }
	public int			priority			{ get{ return m_Priority; } }

	
	//------------------------------------
	// メソッド
	//------------------------------------
	public ItemCollectionDungeonInfo(string dungeonId, DropType dropType, string dropTypeInfo)
	{
		m_DungeonId			= dungeonId;
		m_DropType			= dropType;
		m_DropTypeInfo		= dropTypeInfo;
	}

	public void SetDungeonName(string dungeonName)
	{
		m_DungeonName = dungeonName;
	}

	public void SetDropTypeInfo(string dropTypeInfo)
	{
		m_DropTypeInfo = dropTypeInfo;
	}

	public void SetPriority(int priority)
	{
		m_Priority = priority;
	}

	/// <summary>
	/// Only a non-null master entry yields a localized name; otherwise control falls through to the
	/// error log below.
	/// </summary>
	public string GetLocalizedDungeonName()
	{
		if( m_DropType == DropType.Haraheri )
		{
			// ハラヘリアドベンチャーの場合
			var masterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(m_DungeonId);

			if( masterData != null )
			{
				var dungeonName = LocalizedStringManager.GetInstance().getLocalizedString( masterData.name, true );
				return dungeonName;
			}
		}
		else
		{
			// ダンジョンの場合
			var masterData = DungeonsMasterManager.GetInstance().GetMasterData(m_DungeonId, true, 0);
			if( masterData != null )
			{
				return masterData.localizedName;
			}
		}

		// Returns m_DungeonName, which stays null unless SetDungeonName was called.
		Debug.LogError("Not Found DungeonName : id = " + dungeonId);
		return m_DungeonName;
	}
}
