/*
 * Serializable data shapes for dungeon master data. They cover reward item ID tiers tied to a
 * floor range or special floor, per-floor settings held as arrays, and the detail-screen contents
 * for a floor range with door text. Smaller shapes hold the items listed there and a named key
 * count. Only DungeonsDetailContentsInfo has behaviour: it looks up the localized door name and
 * description and falls back to the raw text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class RewardItemInfo
{
	public string[] bigRewardBronzeItemIDs;
	public string[] bigRewardSilverItemIDs;
	public string[] bigRewardGoldItemIDs;
	public string[] bigRewardPlatinaItemIDs;
	
	public int floorRangeFrom;
	public int floorRangeTo;
	public string specialFloorID;
}

[Serializable]
public class FloorInfo
{
	#region //フロア情報 スプレッドシート処理用
	
	public string[] floorMapIDs;
	
	public string[] floorMonsterGroupIDs;
	
	
	public int[] floorMonsterMaxArray;
	
	public int[] floorGoldMaxArray;
	
	public bool[] isMonsterHouseArray;
	
	public DungeonsMasterData.eTheme[] floorThemes;
	
	public int[] floorSubThemes;
	
	public bool[] isDarknessArray;
	
	public string[] floorBottomBGArray;
	
	public DungeonsMasterData.eDieAnim[] monsterDieAnimPatternArray;
	
	public int[] floorTimeLimitArray;
	
	public int[] floorGoalDoorDesignArray;
	
	public bool[] isDangerFloorArray;
	
	public string[] dangerFloorPrefNameArray;
	
	public bool[] isShuffleFloor;
	
	public string[] shuffleType;
	
	public string[] floorBGMs;
	
	public float[] floorBGMPitches;
	#endregion
	
	public string specialFloorID;
}

[Serializable]
public class DungeonsDetailContentsInfo
{
	public List<DungeonsDetailItem> detailItemList;

	public int floorRangeFrom;
	public int floorRangeTo;
	public string specialFloorID;
	
	public string doorSpriteName;
	public string doorName;
	public string doorDescription;

	/// <summary>
	/// ローカライズ用キー
	/// </summary>
	private string _localizedKey;
	public string localizedKey{
		get{ return _localizedKey; }
		set{ _localizedKey = value; }
	}

	/// <summary>
	/// ローカライズ表記のドア名を取得
	/// </summary>
	public string GetLocalizedDoorName()
	{
		// Returns null when there is no raw door name. Otherwise it looks up
		// "<localizedKey>_DoorName" and treats a result equal to the key as a missing entry, in
		// which case it logs a warning and returns doorName. A null localizedKey makes the key
		// just "_DoorName".
		if (string.IsNullOrEmpty (this.doorName))
			return null;
		string key = string.Format("{0}_DoorName", this._localizedKey);
		string localizedDoorName = LocalizedStringManager.GetInstance().getLocalizedString(key, true);
		if (key == localizedDoorName) {
			Debug.LogWarning (string.Format ("DungeonsDetailContentsInfo GetLocalizedDoorName localizedID{0} are not exist", key));
			localizedDoorName = this.doorName;
		}
		return localizedDoorName;
	}

	/// <summary>
	/// ローカライズ表記のドア説明文を取得
	/// </summary>
	public string GetLocalizedDoorDescription()
	{
		// Same lookup as the door name, with the "_DoorDescription" suffix, falling back to
		// doorDescription.
		if (string.IsNullOrEmpty (this.doorDescription))
			return null;
		string key = string.Format("{0}_DoorDescription", this._localizedKey);
		string localizedDoorDescription = LocalizedStringManager.GetInstance().getLocalizedString(key, true);
		if (key == localizedDoorDescription) {
			Debug.LogWarning (string.Format ("DungeonsDetailContentsInfo GetLocalizedDoorDescription localizedID{0} are not exist", key));
			localizedDoorDescription = this.doorDescription;
		}
		return localizedDoorDescription;
	}
}

[System.Serializable]
public class DungeonsDetailItem
{
	public string itemID;
	public string treasurebox;
	public bool isVisible;
}

[Serializable]
public class DungeonsKeyInfo
{
	public string keyName;
	public int count;
}
