/*
 * Keeps, for one item id, every source it can be obtained from, and picks a short list of them for
 * display. SelectDungeonInfoList filters out ids listed in DRMasterManager's ignore list, then
 * fills the result in a fixed order: main and Yamanote dungeons, locked dungeons or shops, the
 * Piramid event dungeon, and finally one Haraheri adventurer. Each stage after the first runs only
 * while the list is below selectNum. Dungeons are classified by id prefix or substring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ItemCollectionMasterData
{
	//------------------------------------
	// メンバ変数
	//------------------------------------
	[SerializeField]
	private string							m_ItemId;
	[SerializeField]
	private List<ItemCollectionDungeonInfo>	m_DungeonInfoList;

	
	//------------------------------------
	// アクセサ
	//------------------------------------
	public string								itemId				{ get{ return m_ItemId; } }
	public List<ItemCollectionDungeonInfo>		dungeonInfoList		{ get { return m_DungeonInfoList; } }

	
	//------------------------------------
	// メソッド
	//------------------------------------
	public ItemCollectionMasterData(string itemId, List<ItemCollectionDungeonInfo> dungeonInfoList)
	{
		m_ItemId			= itemId;
		m_DungeonInfoList	= dungeonInfoList;
	}

	/// <summary>
	/// Main dungeons are sorted by ascending priority and grouped by their unlocalized name.
	/// GroupBy keeps first-appearance order, so at most three distinct names are taken, each
	/// represented by its lowest-priority entry. The two lock/shop stages add the lowest and then
	/// the highest priority such entry, skipping an id already present, so a single matching entry
	/// is added only once. Example with the default 5: 3 main plus 2 lock/shop reach 5, so the
	/// Piramid stage is skipped, but a matching Haraheri entry is still added, giving 6.
	/// </summary>
	public List<ItemCollectionDungeonInfo> SelectDungeonInfoList(int selectNum = 5)
	{
		var dungeonInfoList		= new List<ItemCollectionDungeonInfo>();
		var ignoreDungeonIDArray	= DRMasterManager.GetInstance().GetMasterData().itemCollectionIgnoreDungeonIDs;
		
		//メインダンジョンをプライオリティ順に最大３個取得 (ignoreDungeonIDに入っているダンジョンはスルー)
		var mainDungeonInfoGroup = m_DungeonInfoList
			.Where(x => !ignoreDungeonIDArray.Contains(x.dungeonId) && (IsMainDungeon(x.dungeonId) || IsYamanoteDungeon(x.dungeonId)))
			.OrderBy(x => x.priority)
			.GroupBy(x => x.dungeonNameForSort)
			.Take(3);

		foreach ( var group in mainDungeonInfoGroup ) 
		{
			dungeonInfoList.Add(group.FirstOrDefault());
		}

		//規定数保たれてないなら追加（プレイヤーが行けないダンジョン or 商店）
		if (dungeonInfoList.Count < selectNum) {
			var lockDungeonInfoLowPriority = m_DungeonInfoList
				.Where(x => !ignoreDungeonIDArray.Contains(x.dungeonId) && (x.dungeonId.Contains("Dungeon_Lock_") || x.dungeonId.Contains("Dungeon_Shop_")))	// ロックダンジョン & 商店IDヘッダを含む
				.OrderBy(x => x.priority)
				.FirstOrDefault();

			if (lockDungeonInfoLowPriority != null && !dungeonInfoList.Exists(x => x.dungeonId == lockDungeonInfoLowPriority.dungeonId))
			{
				dungeonInfoList.Add(lockDungeonInfoLowPriority);
			}
		}
		
		//規定数保たれてないなら追加（プレイヤーが行けないダンジョン or 商店）
		if (dungeonInfoList.Count < selectNum) {
			var highPriotityDungeonInfoList = m_DungeonInfoList
				.Where(x => !ignoreDungeonIDArray.Contains(x.dungeonId) && (x.dungeonId.Contains("Dungeon_Lock_") || x.dungeonId.Contains("Dungeon_Shop_")))	// ロックダンジョン & 商店IDヘッダを含む 
				.OrderByDescending(x => x.priority)
				.FirstOrDefault();
			
			if (highPriotityDungeonInfoList != null && !dungeonInfoList.Exists(x => x.dungeonId == highPriotityDungeonInfoList.dungeonId))
			{
				dungeonInfoList.Add(highPriotityDungeonInfoList);
			}
		}
			
		//瞬幻の塔 がドロップ対象なら追加する
		if (dungeonInfoList.Count < selectNum) {
			// Takes the first Piramid entry in list order, not by priority, and does not check
			// whether its id is already present.
			var firstPiramidDungeon = m_DungeonInfoList
				.Where(x => !ignoreDungeonIDArray.Contains(x.dungeonId) && x.dungeonId.Contains("Dungeon_EventPiramid"))
				.FirstOrDefault();
			
			if (firstPiramidDungeon != null)
			{
				dungeonInfoList.Add(firstPiramidDungeon);
			}
		}
		
		//はらへりアドベンチャーを追加
		var haraheriAdvnenturerDungeonInfoList = m_DungeonInfoList
			.Where(x => x.dropType == ItemCollectionDungeonInfo.DropType.Haraheri)	// 探検者
			.ToList();
		
		ItemCollectionDungeonInfo haraheriAdvenyurerDungeonInfo = null;
		
		//追加対象の探検者
		var additionalHaraheriAdvnenturerArray = DRMasterManager.GetInstance().GetMasterData().additionalHaraheriAdventurerArray;

		// Adds the first entry whose id, after removing the "HaraheriAdventurer_" prefix, is one
		// of the two fixed adventurers or appears in the additional array, then stops; entries
		// that do not match are skipped.
		foreach( var info in haraheriAdvnenturerDungeonInfoList ) {
			var haraheriAdvenyurerID = info.dungeonId.Replace("HaraheriAdventurer_", string.Empty);

			//基本探検者(僧侶 / 盗賊)か追加対象の探検者ならセットする
			if(additionalHaraheriAdvnenturerArray.Contains(haraheriAdvenyurerID) ||
				haraheriAdvenyurerID == "PriestSatou" || 
				haraheriAdvenyurerID == "ThiefSuzuki") {
				haraheriAdvenyurerDungeonInfo = info;
			}
			
			if(haraheriAdvenyurerDungeonInfo == null)
				continue;
			
			dungeonInfoList.Add(haraheriAdvenyurerDungeonInfo);
			break;

		}
		
		//ドロップ情報登録されてないなら修正して↓
		if ( dungeonInfoList.Count == 0 )
		{
			Debug.LogError("SelectDungeonIdList : ResultList is Empty : " + m_ItemId);
		}
		
		return dungeonInfoList;
	}

	/// <summary>
	/// Matches by prefix, so any id beginning with these digits, such as "Dungeon_105", counts as
	/// main.
	/// </summary>
	public bool IsMainDungeon(string dungeonId)
	{
		return	dungeonId.StartsWith("Dungeon_10") ||
				dungeonId.StartsWith("Dungeon_20") ||
				dungeonId.StartsWith("Dungeon_30") ||
				dungeonId.StartsWith("Dungeon_40") ||
				dungeonId.StartsWith("Dungeon_50") ||
				dungeonId.StartsWith("Dungeon_60") ;
	}

	public bool IsYamanoteDungeon(string dungeonId)
	{
		return (dungeonId.StartsWith("Dungeon_Yamanote"));
	}
	
	/// <summary>
	/// Uses a prefix test, whereas SelectDungeonInfoList checks for the same text anywhere in the
	/// id with Contains.
	/// </summary>
	public bool IsPiramidDungeon(string dungeonId)
	{
		return (dungeonId.StartsWith("Dungeon_EventPiramid"));
	}
}
