/*
 * Holds dungeon-wide settings as a serializable class, with a ScriptableObject holder at the end
 * of the file. Most members are plain settings: chances and counts, two parallel groups of floor
 * settings used after a floor warp, and four tiers of reward item ID arrays. The few methods
 * derive values from these settings. They count the non-empty reward IDs, look up the tile design
 * IDs to skip for a theme and sub-theme, and parse the boss drop string into weighted entries. The
 * constructor resets the fields to their defaults, so an instance built in code starts from the
 * same values as the constants.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class IgnoreTileDesignIDInfo
{
	/// <summary>
	/// Design IDs to skip for one theme key; the entry at index i belongs to the key at the same
	/// index of ignoreTileDesignIDKeys.
	/// </summary>
	public List<int> ignoreTileDesignIDList;
}

[Serializable]
public class DungeonCommonMasterData
{
	public const string DEFAULT_LUCKY_SPELL_DROP_CONTENTS_ID = "TreasureContents_LuckySpellDefault";
	public string defaultLuckySpellDropContentsID = DEFAULT_LUCKY_SPELL_DROP_CONTENTS_ID;

	/// <summary>
	/// Boss drop weights are written as entries separated by '*', each a contents ID and an integer
	/// weight joined by '|'. CreateDefaultLuckySpellBossDropItemInfoList parses this format and
	/// falls back to this constant when the field is empty.
	/// </summary>
	public const string DEFAULT_LUCKY_SPELL_BOSS_DROP_ITEM_INFO = "Weapon_MaterialTsurugi|4*Weapon_MaterialOno|4*Weapon_MaterialHummer|4*Weapon_MaterialMuti|4*Weapon_MaterialYari|4*Weapon_MaterialTsurugi2|2*Weapon_MaterialOno2|2*Weapon_MaterialHummer2|2*Weapon_MaterialMuti2|2*Weapon_MaterialYari2|2";
	public string defaultLuckySpellBossDropItemInfo = DEFAULT_LUCKY_SPELL_BOSS_DROP_ITEM_INFO;

	/// <summary>
	/// モンスターの混乱アイテムを使う(アイテムを投げる)確率
	/// </summary>
	public const int DEFAULT_CONFUSION_USE_ITEM_RATE = 25;
	public int confusionUseItemRate = DEFAULT_CONFUSION_USE_ITEM_RATE;
	
	/// <summary>
	/// モンスターの混乱アイテムを見送る(アイテムを投げずに待つ)確率
	/// </summary>
	public const int DEFAULT_CONFUSION_SKIP_ITEM_RATE = 70;
	public int confusionSkipItemRate = DEFAULT_CONFUSION_SKIP_ITEM_RATE;

	/// <summary>
	/// ダンジョンを途中死で終了後に所持出来る「お宝」個数
	/// </summary>
	public int specialDungeonGetTresureCountWhenPlayerDead = DEFAULT_SPECIAL_DUNGEON_GET_TRESURE_COUNT_WHEN_PLAYER_DEAD;
	public const int DEFAULT_SPECIAL_DUNGEON_GET_TRESURE_COUNT_WHEN_PLAYER_DEAD = 2;

	/// <summary>
	/// ダンジョンを途中死で終了後に所持出来る「希少お宝」個数
	/// </summary>
	public int specialDungeonGetRareCountWhenPlayerDead = DEFAULT_SPECIAL_DUNGEON_GET_RARE_COUNT_WHEN_PLAYER_DEAD;
	public const int DEFAULT_SPECIAL_DUNGEON_GET_RARE_COUNT_WHEN_PLAYER_DEAD = 1;

	/// <summary>
	/// ダンジョン被参加(ギブアップ)後に「いのちのいし」を所持出来る確率(%)
	/// </summary>
	public int specialDungeonGetTresureRateWhenPlayerGiveUp = DEFAULT_SPECIAL_DUNGEON_GET_TRESURE_RATE_WHEN_PLAYER_GIVE_UP;
	public const int DEFAULT_SPECIAL_DUNGEON_GET_TRESURE_RATE_WHEN_PLAYER_GIVE_UP = 80;

	/// <summary>
	/// ダンジョン被参加(ギブアップ)後に「希少お宝」を所持出来る個数
	/// </summary>
	public int specialDungeonGetRareCountWhenPlayerGiveUp = DEFAULT_SPECIAL_DUNGEON_GET_RARE_COUNT_WHEN_PLAYER_GIVE_UP;
	public const int DEFAULT_SPECIAL_DUNGEON_GET_RARE_COUNT_WHEN_PLAYER_GIVE_UP = 1;


	#region //フロアワープさせてからわるいスクロールモンスハウスさせた時のフロア情報
	
	/// <summary>
	/// First of the settings for the floor used after a warp; the constructor leaves the IDs and
	/// names null, the counts at zero and the flags false.
	/// </summary>
	public string floorWarpMapID;
	
	public string floorWarpMonsterGroupID;
	
	public int floorWarpMonsterMax;
	
	public int floorWarpGoldMax;
	
	public bool isWarpMonsterHouse;
	
	public DungeonsMasterData.eTheme floorWarpTheme;
	
	public int floorWarpSubTheme;
	
	public bool isWarpDarkness;
	
	public string floorWarpBottomBG;
	
	public DungeonsMasterData.eDieAnim warpMonsterDieAnimPattern;
	
	/// <summary>
	/// Defaults to 20 in the constructor, unlike the other integer settings of this group, which
	/// start at 0.
	/// </summary>
	public int floorWarpTimeLimit;
	
	public int floorWarpGoalDoorDesign;
	
	//危険階のワープ時用
	public bool isWarpDangerFloor;
	
	public string warpDangerFloorPrefName;
	
	public bool isWarpShuffleFloor;
	
	public string warpShuffleType;
	
	public string floorWarpBGM;
	
	/// <summary>
	/// Defaults to 1.0 in the constructor rather than 0.
	/// </summary>
	public float floorWarpBGMPitch;
	#endregion
	
	#region //フロアワープさせてからよいスクロールモンスハウスさせた時のフロア情報
	
	
	/// <summary>
	/// The same set of settings as the group above, kept separately for the other warp case, with
	/// the same constructor defaults (time limit 20, pitch 1.0).
	/// </summary>
	public string floorWarpSpecialMapID;
	
	public string floorWarpSpecialMonsterGroupID;
	
	public int floorWarpSpecialMonsterMax;
	
	public int floorWarpSpecialGoldMax;
	
	public bool isWarpSpecialMonsterHouse;
	
	public DungeonsMasterData.eTheme floorWarpSpecialTheme;
	
	public int floorWarpSpecialSubTheme;
	
	public bool isWarpSpecialDarkness;
	
	public string floorWarpSpecialBottomBG;
	
	public DungeonsMasterData.eDieAnim warpSpecialMonsterDieAnimPattern;
	
	public int floorWarpSpecialTimeLimit;
	
	public int floorWarpSpecialGoalDoorDesign;
	
	//危険階のワープ時用
	public bool isWarpSpecialDangerFloor;
	
	public string warpSpecialDangerFloorPrefName;
	
	public bool isWarpSpecialShuffleFloor;
	
	public string warpSpecialShuffleType;
	
	public string floorWarpSpecialBGM;
	
	
	public float floorWarpSpecialBGMPitch;
	
	#endregion
	
	#region //最終階の報酬用のアイテム情報
	
	/// <summary>
	/// Reward item IDs per tier; an array may be null or hold null or empty slots, which the
	/// matching ItemNum property skips when counting.
	/// </summary>
	public string[] bigRewardWarpSpecialBronzeItemIDs;
	
	public string[] bigRewardWarpSpecialSilverItemIDs;
	
	public string[] bigRewardWarpSpecialGoldItemIDs;
	
	public string[] bigRewardWarpSpecialPlatinaItemIDs;
	#endregion
	
	/// <summary>
	/// Counts only slots that are neither null nor empty, so {"A", "", null} gives 1 and a null
	/// array gives 0; the Silver, Gold and Platina properties below follow the same rule.
	/// </summary>
	public int bigRewardWarpSpecialBronzeItemNum
	{
		get
		{
			int count = 0;
			if( bigRewardWarpSpecialBronzeItemIDs != null && bigRewardWarpSpecialBronzeItemIDs.Length > 0 ){
				for( int i = 0; i < bigRewardWarpSpecialBronzeItemIDs.Length; i++ ){
					if( !string.IsNullOrEmpty(bigRewardWarpSpecialBronzeItemIDs[i]) ){
						count++;
					}
				}
			}
			return count;
		}
	}
	
	public int bigRewardWarpSpecialSilverItemNum
	{
		get
		{
			int count = 0;
			if( bigRewardWarpSpecialSilverItemIDs != null && bigRewardWarpSpecialSilverItemIDs.Length > 0 ){
				for( int i = 0; i < bigRewardWarpSpecialSilverItemIDs.Length; i++ ){
					if( !string.IsNullOrEmpty(bigRewardWarpSpecialSilverItemIDs[i]) ){
						count++;
					}
				}
			}
			return count;
		}
	}
	
	public int bigRewardWarpSpecialGoldItemNum
	{
		get
		{
			int count = 0;
			if( bigRewardWarpSpecialGoldItemIDs != null && bigRewardWarpSpecialGoldItemIDs.Length > 0 ){
				for( int i = 0; i < bigRewardWarpSpecialGoldItemIDs.Length; i++ ){
					if( !string.IsNullOrEmpty(bigRewardWarpSpecialGoldItemIDs[i]) ){
						count++;
					}
				}
			}
			return count;
		}
	}
	
	public int bigRewardWarpSpecialPlatinaItemNum
	{
		get
		{
			int count = 0;
			if( bigRewardWarpSpecialPlatinaItemIDs != null && bigRewardWarpSpecialPlatinaItemIDs.Length > 0 ){
				for( int i = 0; i < bigRewardWarpSpecialPlatinaItemIDs.Length; i++ ){
					if( !string.IsNullOrEmpty(bigRewardWarpSpecialPlatinaItemIDs[i]) ){
						count++;
					}
				}
			}
			return count;
		}
	}

	
	/// <summary>
	/// Theme keys parallel to ignoreTileDesignIDInfoList: a key's index selects its info entry, so
	/// both lists must be added to and removed from together.
	/// </summary>
	public List<string>	ignoreTileDesignIDKeys;
	public List<IgnoreTileDesignIDInfo>	ignoreTileDesignIDInfoList;

	/// <summary>
	/// The two ignore lists start empty rather than null, which GetIgnoreTileDesignIDList relies on
	/// when it calls IndexOf.
	/// </summary>
	public DungeonCommonMasterData()
	{
		floorWarpMapID = null;
		floorWarpMonsterGroupID = null;
		floorWarpMonsterMax = 0;
		floorWarpGoldMax = 0;
		isWarpMonsterHouse = false;
		floorWarpTheme = DungeonsMasterData.eTheme.None;
		floorWarpSubTheme = 0;
		isWarpDarkness = false;
		floorWarpBottomBG = null;
		warpMonsterDieAnimPattern = DungeonsMasterData.eDieAnim.Normal;
		floorWarpTimeLimit = 20;
		floorWarpGoalDoorDesign = 0;
		isWarpDangerFloor = false;
		warpDangerFloorPrefName = null;
		isWarpShuffleFloor = false;
		warpShuffleType = null;
		floorWarpBGM = null;
		floorWarpBGMPitch = 1.0f;
		floorWarpSpecialMapID = null;
		floorWarpSpecialMonsterGroupID = null;
		floorWarpSpecialMonsterMax = 0;
		floorWarpSpecialGoldMax = 0;
		isWarpSpecialMonsterHouse = false;
		floorWarpSpecialTheme = DungeonsMasterData.eTheme.None;
		floorWarpSpecialSubTheme = 0;
		isWarpSpecialDarkness = false;
		floorWarpSpecialBottomBG = null;
		warpSpecialMonsterDieAnimPattern = DungeonsMasterData.eDieAnim.Normal;
		floorWarpSpecialTimeLimit = 20;
		floorWarpSpecialGoalDoorDesign = 0;
		isWarpSpecialDangerFloor = false;
		warpSpecialDangerFloorPrefName = null;
		isWarpSpecialShuffleFloor = false;
		warpSpecialShuffleType = null;
		floorWarpSpecialBGM = null;
		floorWarpSpecialBGMPitch = 1.0f;
		bigRewardWarpSpecialBronzeItemIDs = null;
		bigRewardWarpSpecialSilverItemIDs = null;
		bigRewardWarpSpecialGoldItemIDs = null;
		bigRewardWarpSpecialPlatinaItemIDs = null;

		ignoreTileDesignIDKeys = new List<string>();
		ignoreTileDesignIDInfoList = new List<IgnoreTileDesignIDInfo>();

		defaultLuckySpellDropContentsID = DEFAULT_LUCKY_SPELL_DROP_CONTENTS_ID;
		defaultLuckySpellBossDropItemInfo = DEFAULT_LUCKY_SPELL_BOSS_DROP_ITEM_INFO;

		confusionUseItemRate = DEFAULT_CONFUSION_USE_ITEM_RATE;
		confusionSkipItemRate = DEFAULT_CONFUSION_SKIP_ITEM_RATE;

		specialDungeonGetTresureCountWhenPlayerDead = DEFAULT_SPECIAL_DUNGEON_GET_TRESURE_COUNT_WHEN_PLAYER_DEAD;
		specialDungeonGetRareCountWhenPlayerDead = DEFAULT_SPECIAL_DUNGEON_GET_RARE_COUNT_WHEN_PLAYER_DEAD;
		specialDungeonGetTresureRateWhenPlayerGiveUp = DEFAULT_SPECIAL_DUNGEON_GET_TRESURE_RATE_WHEN_PLAYER_GIVE_UP;
		specialDungeonGetRareCountWhenPlayerGiveUp = DEFAULT_SPECIAL_DUNGEON_GET_RARE_COUNT_WHEN_PLAYER_GIVE_UP;
	}
	
	/// <summary>
	/// Builds the key from the theme name, adding '_' and the sub-theme only when the sub-theme is
	/// non-zero: theme None with sub-theme 0 gives "None", and with sub-theme 2 gives "None_2".
	/// IndexOf takes the first match, so a duplicated key only ever reaches its first entry. An
	/// unknown key returns null, and a found key returns the stored list itself rather than a copy.
	/// </summary>
	public List<int> GetIgnoreTileDesignIDList(DungeonsMasterData.eTheme theme, int subTheme)
	{
		string key = null;

		if (subTheme == 0) {
			key = string.Format ("{0}", theme.ToString());
		} else {
			key = string.Format ("{0}_{1}", theme.ToString(), subTheme.ToString());
		}

		int i = this.ignoreTileDesignIDKeys.IndexOf(key);
		if(i >= 0) {
			return ignoreTileDesignIDInfoList[i].ignoreTileDesignIDList;
		}
		return null;
	}
		

	/// <summary>
	/// Linear search for designID; a missing key, a null list or an empty list all give false.
	/// </summary>
	public bool IsContainIgnoreTileDesignID(DungeonsMasterData.eTheme theme, int subTheme, int designID)
	{
		List<int> ignoreTileDesignIDList = this.GetIgnoreTileDesignIDList(theme, subTheme);
		if(ignoreTileDesignIDList != null && ignoreTileDesignIDList.Count > 0) {
			foreach(int id in ignoreTileDesignIDList) {
				if(designID == id) {
					return true;
				}
			}
		}

		return false;
	}

	// ボス撃破時のロットアップ報酬において道中ギフト箱のアイテムID情報リストを生成.
	public List<BossBattleDropInfo> CreateDefaultLuckySpellBossDropItemInfoList()
	{
		// Falls back to the constant when the field is null or empty, so parsing never starts from
		// an empty string.
		string info = this.defaultLuckySpellBossDropItemInfo;
		if (string.IsNullOrEmpty(info)) {
			info = DEFAULT_LUCKY_SPELL_BOSS_DROP_ITEM_INFO;
		}

		List<BossBattleDropInfo> contentsIDAndProbability = new List<BossBattleDropInfo>();
		string[] separator1 = {"|"};
		string[] separator2 = {"*"};
		// Splits into entries on '*' first, then splits each entry on '|'. For example, "A|4*B|2"
		// gives A with weight 4 and B with weight 2. An entry with no second part is skipped, and
		// a weight that is not an integer makes int.Parse throw out of the method.
		string[] values = info.Split(separator2, System.StringSplitOptions.RemoveEmptyEntries);
		if(values != null && values.Length > 0) {
			for(int i = 0; i < values.Length; i++) {
				string[] value = values[i].Split(separator1, System.StringSplitOptions.RemoveEmptyEntries);
				if(value != null && value.Length > 1) {
					BossBattleDropInfo bossInfo = new BossBattleDropInfo ();
					bossInfo.contentsID = value [0];
					bossInfo.probability = int.Parse (value [1]);
					contentsIDAndProbability.Add (bossInfo);
				}
			}
		}
		return contentsIDAndProbability;
	}
}

/// <summary>
/// ScriptableObject wrapper so the master data can be kept as a Unity asset and read through its
/// master field.
/// </summary>
public class DungeonsCommonMasterDataObject : ScriptableObject
{
    public DungeonCommonMasterData master;
}
