/*
 * Holds the reward settings for each master entry and the random rolls built on them, with box
 * tiers numbered 0 bronze, 1 silver, 2 gold and 3 platina throughout. A master entry owns
 * level-band drop tables, an optional confirmed-bonus setting and an optional extra drop table.
 * Callers pick a band with GetDropInfoForLevel, roll counts and gold with the Calc methods, and
 * roll a box tier with PickUpBoxRarity. On bonus levels, CalculateConfirmedBonus returns a tier
 * plus a candidate item list. Text values are split on '|', '*' and ':' either when objects are
 * built or on first use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

#region HaraheriAdventurerDropInfo
/// <summary>
/// 原生創世獣ドロップ情報.
/// </summary>
[Serializable]
public class HaraheriAdventurerDropInfo
{
	/// <summary>
	/// lvFrom and lvTo are both inclusive. GetDropInfoForLevel searches bands in array order, so if
	/// bands overlap, the first band covering a level wins.
	/// </summary>
	public int lvFrom 							= 0;	// 何Lvから
	public int lvTo 							= 0;	// 何Lvまで
	public int costOnigiri 						= 0;	// おにぎり消費数.
	/// <summary>
	/// The four tier arrays are always read in the order bronze, silver, gold, platina, so a flat
	/// index runs across them in that order. A null array counts as an empty tier.
	/// </summary>
	public string[] rewardBronzeItemIDs 		= null;	// 銅の報酬ボックスなに入る可能性のあるアイテムIDリスト
	public string[] rewardSilverItemIDs 		= null;	// 銀の報酬ボックスなに入る可能性のあるアイテムIDリスト
	public string[] rewardGoldItemIDs 			= null;	// 金の報酬ボックスなに入る可能性のあるアイテムIDリスト
	public string[] rewardPlatinaItemIDs 		= null;	// 白金の報酬ボックスなに入る可能性のあるアイテムIDリスト

	public HaraheriAdventurerDropInfo()
	{
		lvFrom 				= 0;
		lvTo 				= 0;
		costOnigiri			= 0;
		rewardBronzeItemIDs	= null;
		rewardSilverItemIDs	= null;
		rewardGoldItemIDs	= null;
		rewardPlatinaItemIDs= null;
	}

	/**
	 * 	受け取った値のコピー作成用
	 */
	public HaraheriAdventurerDropInfo(HaraheriAdventurerDropInfo md)
	{
		lvFrom 				= md.lvFrom;
		lvTo 				= md.lvTo;
		costOnigiri 		= md.costOnigiri;
		// Each array gets a fresh copy, so edits to the copy do not reach the source. A null or
		// empty source array leaves the field null, which the methods below treat as an empty
		// tier.
		if(md.rewardBronzeItemIDs != null && md.rewardBronzeItemIDs.Length > 0)
		{
			rewardBronzeItemIDs = new string[md.rewardBronzeItemIDs.Length];
			md.rewardBronzeItemIDs.CopyTo(rewardBronzeItemIDs, 0);
		}
		if(md.rewardSilverItemIDs != null && md.rewardSilverItemIDs.Length > 0)
		{
			rewardSilverItemIDs = new string[md.rewardSilverItemIDs.Length];
			md.rewardSilverItemIDs.CopyTo(rewardSilverItemIDs, 0);
		}
		if(md.rewardGoldItemIDs != null && md.rewardGoldItemIDs.Length > 0)
		{
			rewardGoldItemIDs = new string[md.rewardGoldItemIDs.Length];
			md.rewardGoldItemIDs.CopyTo(rewardGoldItemIDs, 0);
		}
		if(md.rewardPlatinaItemIDs != null && md.rewardPlatinaItemIDs.Length > 0)
		{
			rewardPlatinaItemIDs = new string[md.rewardPlatinaItemIDs.Length];
			md.rewardPlatinaItemIDs.CopyTo(rewardPlatinaItemIDs, 0);
		}
	}

	/**
	 * ドロップ取得数.
	 */
	public int GetDropItemNum()
	{
		// The sum of all four tier lengths, which is the exclusive upper bound for the index taken
		// by GetDropItemIDAt and GetBoxRarityAt.
		int itemNum = 0;
		if(rewardBronzeItemIDs != null)
		{
			itemNum += rewardBronzeItemIDs.Length;
		}
		if(rewardSilverItemIDs != null)
		{
			itemNum += rewardSilverItemIDs.Length;
		}
		if(rewardGoldItemIDs != null)
		{
			itemNum += rewardGoldItemIDs.Length;
		}
		if(rewardPlatinaItemIDs != null)
		{
			itemNum += rewardPlatinaItemIDs.Length;
		}
		return itemNum;
	}

	/**
	 * ドロップ取得
	 */
	public string GetDropItemIDAt(int at)
	{
		// Treats the tiers as one list. If the index falls inside a tier, that item is returned;
		// otherwise the tier's length is subtracted and the next tier is tried. With 2 bronze and
		// 3 silver items, index 3 misses bronze, becomes 1, and returns silver[1].
		if(rewardBronzeItemIDs != null)
		{
			if(rewardBronzeItemIDs.Length > at) return rewardBronzeItemIDs[at];
			at -= rewardBronzeItemIDs.Length;
		}
		if(rewardSilverItemIDs != null)
		{
			if(rewardSilverItemIDs.Length > at) return rewardSilverItemIDs[at];
			at -= rewardSilverItemIDs.Length;
		}
		if(rewardGoldItemIDs != null)
		{
			if(rewardGoldItemIDs.Length > at) return rewardGoldItemIDs[at];
			at -= rewardGoldItemIDs.Length;
		}
		if(rewardPlatinaItemIDs != null)
		{
			if(rewardPlatinaItemIDs.Length > at) return rewardPlatinaItemIDs[at];
			at -= rewardPlatinaItemIDs.Length;
		}
		// An index at or past GetDropItemNum returns an empty string instead of throwing.
		return string.Empty;
	}

	/**
	 * ドロップ取得　取得先のレアリティ取得.
	 */
	public int GetBoxRarityAt(int at)
	{
		// Makes the same walk as GetDropItemIDAt but returns the tier number holding that flat
		// index, so both calls with one index describe one item.
		if(rewardBronzeItemIDs != null)
		{
			if(rewardBronzeItemIDs.Length > at) return 0;
			at -= rewardBronzeItemIDs.Length;
		}
		if(rewardSilverItemIDs != null)
		{
			if(rewardSilverItemIDs.Length > at) return 1;
			at -= rewardSilverItemIDs.Length;
		}
		if(rewardGoldItemIDs != null)
		{
			if(rewardGoldItemIDs.Length > at) return 2;
			at -= rewardGoldItemIDs.Length;
		}
		if(rewardPlatinaItemIDs != null)
		{
			if(rewardPlatinaItemIDs.Length > at) return 3;
			at -= rewardPlatinaItemIDs.Length;
		}
		// An index past all tiers also returns 0, the same value as bronze.
		return 0;
	}
	
	/**
	 * ドロップ取得
	 */
	public bool IsIncludeDropItem(string itemID)
	{
		// Compares strings by value across all four tiers and returns on the first hit.
		if(rewardBronzeItemIDs != null)
		{
			foreach(string id in rewardBronzeItemIDs)
			{
				if(id == itemID) return true;
			}
		}
		if(rewardSilverItemIDs != null)
		{
			foreach(string id in rewardSilverItemIDs)
			{
				if(id == itemID) return true;
			}
		}
		if(rewardGoldItemIDs != null)
		{
			foreach(string id in rewardGoldItemIDs)
			{
				if(id == itemID) return true;
			}
		}
		if(rewardPlatinaItemIDs  != null)
		{
			foreach(string id in rewardPlatinaItemIDs)
			{
				if(id == itemID) return true;
			}
		}
		return false;
	}
}
#endregion

#region HaraheriAdventurerConfirmedBonusInfo
/// <summary>
/// 確定ボーナスの設定情報.
/// </summary>
[Serializable]
public class HaraheriAdventurerConfirmedBonusInfo
{
	/// <summary>
	/// The bonus applies on levels that are exact multiples of this value. A value of 0 or less
	/// turns the bonus off.
	/// </summary>
	public int confirmedBonusLevel 				= 0;		// 確定ボーナスレベル.
	/// <summary>
	/// Each entry is either a plain rarity number or "rarity:itemID". CalculateConfirmedBonus picks
	/// one at random; InitConfirmedContentsIDs fills the array from a '|'-separated string.
	/// </summary>
	public string[] confirmedContentsIDs 		= null;		// 確定報酬抽選情報.
	/// <summary>
	/// Raw text for the per-count priority tables: groups are separated by '*', and entries within
	/// a group by '|'.
	/// </summary>
	public string topPriorityConfirmedContentsIDStr 		= null;		// 確定報酬抽選情報.
	/// <summary>
	/// Built lazily from topPriorityConfirmedContentsIDStr; index n is the table used when
	/// bonusCount is n.
	/// </summary>
	public List<string[]> topPriorityConfirmedContentsIDs 	= null;		// 確定報酬抽選情報.

	public HaraheriAdventurerConfirmedBonusInfo()
	{
		confirmedBonusLevel 	= 0;
		confirmedContentsIDs 	= null;
		topPriorityConfirmedContentsIDStr 	= null;
		topPriorityConfirmedContentsIDs 	= null;
	}

	/**
	 * 値コピー作成用
	 * info	コピー元情報
	 */
	public HaraheriAdventurerConfirmedBonusInfo(HaraheriAdventurerConfirmedBonusInfo info)
	{
		confirmedBonusLevel = info.confirmedBonusLevel;
		if(info.confirmedContentsIDs != null && info.confirmedContentsIDs.Length > 0)
		{
			confirmedContentsIDs = new string[info.confirmedContentsIDs.Length];
			info.confirmedContentsIDs.CopyTo(confirmedContentsIDs, 0);
		}
		else
		{
			confirmedContentsIDs = null;
		}

		// The raw string is shared, but the parsed list is left null so that
		// CalculateConfirmedBonus rebuilds it from the string on first use.
		topPriorityConfirmedContentsIDStr 	= info.topPriorityConfirmedContentsIDStr;
		topPriorityConfirmedContentsIDs = null;
	}

	public void InitConfirmedContentsIDs(string val)
	{
		confirmedContentsIDs = val.Split('|');
	}

	public void InitTopPriorityConfirmedContentsIDs()
	{
		if(!string.IsNullOrEmpty(topPriorityConfirmedContentsIDStr))
		{
			// For example, "1|2*3" becomes two tables, ["1","2"] and ["3"]. A null or empty string
			// leaves the list untouched, so callers fall back to confirmedContentsIDs.
			string[] springs = topPriorityConfirmedContentsIDStr.Split('*');
			topPriorityConfirmedContentsIDs = new List<string[]>();
			foreach(string splitItem in springs)
			{
				topPriorityConfirmedContentsIDs.Add(splitItem.Split('|'));
			}
		}
	}
}
#endregion

#region HaraheriAdventurerMasterData
/// <summary>
/// 報酬計算結果.
/// </summary>
public class HaraheriAdventurerConfirmedBonusResult
{
	public int rarity;		// ボーナスレアリティ
	/// <summary>
	/// Holds either the single fixed ID from a "rarity:itemID" entry or a copy of the level's whole
	/// tier list for a plain rarity entry.
	/// </summary>
	public string[] table;	// 持っているデータ.
}

/// <summary>
/// おまけドロップ取得情報.
/// </summary>
[Serializable]
public class HaraheriAdventurerOmakeDropInfo
{
	public int dropNumMin;
	public int dropNumMax;
	public List<HaraheriAdventurerOmakeDropItem> dropItemList;

	/// <summary>
	/// Entries are separated by '|', and each is parsed as "weight:itemId:rarity". Empty pieces are
	/// kept and become zero-weight items with a null itemId.
	/// </summary>
	public HaraheriAdventurerOmakeDropInfo(int _dropNumMin, int _dropNumMax, string dropItemListStr)
	{
		dropNumMin = _dropNumMin;
		dropNumMax = _dropNumMax;
		dropItemList = new List<HaraheriAdventurerOmakeDropItem>();

		string[] springs = dropItemListStr.Split(new string[] {"|"}, StringSplitOptions.None);

		foreach(string listItemStr in springs)
		{
			dropItemList.Add(new HaraheriAdventurerOmakeDropItem(listItemStr));
		}
	}

    public HaraheriAdventurerOmakeDropInfo(HaraheriAdventurerOmakeDropInfo self)
    {
        dropNumMin = self.dropNumMin;
        dropNumMax = self.dropNumMax;
        // The list is new, but it holds the same item objects as the source.
        dropItemList = new List<HaraheriAdventurerOmakeDropItem>(self.dropItemList);
    }

		/// <summary>
		/// おまけ報酬取得数の抽選結果.
		/// </summary>
		public int GetDropNum()
		{
			// Unity's integer Random.Range excludes its upper bound, so the +1 makes dropNumMax
			// reachable: min 1 and max 3 give 1, 2 or 3.
			return UnityEngine.Random.Range(dropNumMin, dropNumMax + 1);
		}
	
		/// <summary>
		/// おまけ報酬取得対象取得キャラ抽選結果を取得.
		/// </summary>
		public HaraheriAdventurerOmakeDropItem GetDropItem()
		{
			// Weighted pick: draws a value from 1 to totalWeight and subtracts each weight until
			// the draw fits. With weights 3 and 1, draws 1–3 return the first item; a draw of 4
			// drops to 1 and returns the second.
			int totalWeight = dropItemList.Sum(x => x.weight);

			int rand = UnityEngine.Random.Range(1, totalWeight + 1);

			HaraheriAdventurerOmakeDropItem item = null;
			for (int i = 0; i < dropItemList.Count; ++i)
			{
				item = dropItemList[i];
				if (item.weight >= rand)
				{
					return item;
				}
				rand -= item.weight;
			}
			// Reached only when no item's weight covers the draw. It returns the last item
			// checked, or null for an empty list.
			return item;
		}
}

[Serializable]
public class HaraheriAdventurerOmakeDropItem
{
	public string itemId;
	public int rarity;

	public int weight;

	public HaraheriAdventurerOmakeDropItem(string paramStr)
	{
		// Empty parts are dropped, so "5::2" parses as weight 5, itemId "2" and rarity 0. A
		// non-numeric weight or rarity makes int.Parse throw.
		string[] springs = paramStr.Split(new string[] {":"}, StringSplitOptions.RemoveEmptyEntries);

		this.weight		= (springs.Length > 0) ? int.Parse(springs[0]) : 0;
		this.itemId 	= (springs.Length > 1) ? 	springs[1]		   : null;
		this.rarity 	= (springs.Length > 2) ? int.Parse(springs[2]) : 0;
	}
}

/// <summary>
/// マスターデータ.
/// </summary>
[Serializable]
public class HaraheriAdventurerMasterData
{
	public string name				= string.Empty;	// 名前.
	public string nameS				= string.Empty;	// 略記
	public string ssName			= string.Empty;	// 作中の呼称
	public string animName			= string.Empty;	// アニメーションファイル名
	public string voiceType			= string.Empty;	// ボイスタイプ情報文字列

	public string battleSe			= string.Empty;	// バトールSE情報文字列.
	public string bgType			= string.Empty;	// BG情報文字列

	public int levelMax						= 0;	// レベル上限値.
	/// <summary>
	/// These are relative weights for PickUpBoxRarity and need not add up to any fixed total.
	/// </summary>
	public int rewardBronzeRate				= 0;	// 銅の報酬ボックスを出す割合
	public int rewardSilverRate				= 0;	// 銀の報酬ボックスを出す割合
	public int rewardGoldRate				= 0;	// 金の報酬ボックスを出す割合
	public int rewardPlatinaRate			= 0;	// 白金の報酬ボックスを出す割合
	/// <summary>
	/// An inclusive range for the random part of CalcDropNumForLevel. CalcMaxDropNum returns its
	/// top value plus the level bonus.
	/// </summary>
	public int dropNumMin					= 0;	// ドロップ数の最小値.
	public int dropNumMax					= 0;	// ドロップ数の最大値.
	/// <summary>
	/// The level bonus is dropNumBonusForLv * level / 1000 with integer division, capped at
	/// dropNumBonusMax. goldBonusForLv and goldBonusMax work the same way for gold.
	/// </summary>
	public int dropNumBonusMax				= 0;	// ドロップ数のボーナス最大値.
	public int dropNumBonusForLv			= 0;	// ドロップ数のボーナスLv倍率
	public int goldMin						= 0;	// ゴールドの最小値
	public int goldMax						= 0;	// ゴールドの最大値
	public int goldBonusMax					= 0;	// ゴールドのボーナス最大値
	public int goldBonusForLv				= 0;	// ゴールドのボーナスLv倍率

	public string messId_01					= string.Empty;	// たくさんメッセージID
	public string messId_02					= string.Empty;	// すぐまたメッセージID
	public string messId_03					= string.Empty;	// すぐまたメッセージID
	public string messId_04					= string.Empty;	// 集会場メッセージID
	public string messId_05					= string.Empty;	// 集会場メッセージID
	public string messId_06					= string.Empty;	// 集会場メッセージID
	public string messId_07					= string.Empty;	// 集会場メッセージID
	public string messId_08					= string.Empty;	// 集会場メッセージID
	public string messId_09					= string.Empty;	// 集会場メッセージID

	public HaraheriAdventurerDropInfo[] dropInfos			 = null;	// のどかな小部屋ドロップ情報.
	public HaraheriAdventurerConfirmedBonusInfo confirmedBonusInfo = null;	// 確定ボーナス情報.
	public HaraheriAdventurerOmakeDropInfo omakeDropInfo	 = null;	// おまけドロップ情報.

	public HaraheriAdventurerMasterData()
	{
		name 				= string.Empty;
		nameS				= string.Empty;
		ssName				= string.Empty;
		animName			= string.Empty;
		voiceType			= string.Empty;
		battleSe			= string.Empty;
		bgType				= string.Empty;
		levelMax			= 0;
		rewardBronzeRate	= 0;
		rewardSilverRate	= 0;
		rewardGoldRate		= 0;
		rewardPlatinaRate	= 0;
		dropNumMin			= 0;
		dropNumMax			= 0;
		dropNumBonusMax		= 0;
		dropNumBonusForLv	= 0;
		goldMin				= 0;
		goldMax				= 0;
		goldBonusMax		= 0;
		goldBonusForLv		= 0;
		messId_01			= string.Empty;
		messId_02			= string.Empty;
		messId_03			= string.Empty;
		messId_04			= string.Empty;
		messId_05			= string.Empty;
		messId_06			= string.Empty;
		messId_07			= string.Empty;
		messId_08			= string.Empty;
		messId_09			= string.Empty;
		dropInfos			= null;
		confirmedBonusInfo	= null;
		omakeDropInfo		= null;
	}

	/**
	 * 値コピー.
	 */
	public HaraheriAdventurerMasterData(HaraheriAdventurerMasterData md)
	{
		name 				= md.name;
		nameS				= md.nameS;
		ssName				= md.ssName;
		animName			= md.animName;
		voiceType			= md.voiceType;
		battleSe			= md.battleSe;
		bgType				= md.bgType;
		levelMax			= md.levelMax;
		rewardBronzeRate	= md.rewardBronzeRate;
		rewardSilverRate	= md.rewardSilverRate;
		rewardGoldRate		= md.rewardGoldRate;
		rewardPlatinaRate	= md.rewardPlatinaRate;
		dropNumMin			= md.dropNumMin;
		dropNumMax			= md.dropNumMax;
		dropNumBonusMax		= md.dropNumBonusMax;
		dropNumBonusForLv	= md.dropNumBonusForLv;
		goldMin				= md.goldMin;
		goldMax				= md.goldMax;
		goldBonusMax		= md.goldBonusMax;
		goldBonusForLv		= md.goldBonusForLv;
		messId_01			= md.messId_01;
		messId_02			= md.messId_02;
		messId_03			= md.messId_03;
		messId_04			= md.messId_04;
		messId_05			= md.messId_05;
		messId_06			= md.messId_06;
		messId_07			= md.messId_07;
		messId_08			= md.messId_08;
		messId_09			= md.messId_09;
		if(md.dropInfos != null && md.dropInfos.Length > 0)
		{
			dropInfos = new HaraheriAdventurerDropInfo[md.dropInfos.Length];
			// The array is new, but its elements are the same DropInfo objects as the source.
			// confirmedBonusInfo, by contrast, gets its own copy.
			md.dropInfos.CopyTo(dropInfos, 0);
		}
		if(md.confirmedBonusInfo != null)
		{
			confirmedBonusInfo = new HaraheriAdventurerConfirmedBonusInfo(md.confirmedBonusInfo);
		}
		else
		{
			confirmedBonusInfo = null;
		}
		if(md.omakeDropInfo != null)
		{
			omakeDropInfo = new HaraheriAdventurerOmakeDropInfo(md.omakeDropInfo);
		}
	}

	/**
	 * ドロップ情報取得.
	 */
	public HaraheriAdventurerDropInfo GetDropInfoForLevel(int level)
	{
		// Returns the first band whose inclusive lvFrom–lvTo range covers level, or null when none
		// does.
		for(int i = 0; i < dropInfos.Length; ++i)
		{
			if(level >= dropInfos[i].lvFrom && level <= dropInfos[i].lvTo)
			{
				return dropInfos[i];
			}
		}
		return null;
	}

	/**
	 * ゴールド計算.
	 */
	public int CalcGoldForLevel(int level)
	{
		// ぜんたい＝ゴールド数+（ゴールドボーナス１件／１０００）
		int gold = goldMin;
		// The random part is goldMin plus a value from 0 to goldMax − goldMin. With goldMin 100
		// and goldMax 150, rand_val is 51 and gold lands in 100–150. If goldMax is below goldMin,
		// nothing random is added.
		int rand_val = goldMax - goldMin + 1;
		if (rand_val > 0)
		{
			gold += UnityEngine.Random.Range(0, rand_val);
		}

		// The level bonus is truncated by integer division and then capped: goldBonusForLv 250 at
		// level 10 gives 2500 / 1000 = 2.
		rand_val = goldBonusForLv * level / 1000;
		if(rand_val > goldBonusMax)
		{
			rand_val = goldBonusMax;
		}
		gold += rand_val;
		return gold;
	}

	/**
	 * ドロップ数計算.
	 */
	public int CalcDropNumForLevel(int level)
	{
		// ぜんたい＝（ドロップ数の最小数～最大数のうち、抽選１件）＋（（ドロップボーナス数／１０００））
		int drop_num = dropNumMin;
		int rand_val = dropNumMax - dropNumMin + 1;
		if (rand_val > 0)
		{
			drop_num += UnityEngine.Random.Range(0, rand_val);
		}
		// The level bonus comes from CalcLevelBonus, so it matches the value CalcMaxDropNum adds.
		drop_num += this.CalcLevelBonus(level);
		return drop_num;
	}

	public int CalcLevelBonus(int level)
	{
		// For example, dropNumBonusForLv 150 at level 20 gives 3000 / 1000 = 3, which is then
		// clipped to dropNumBonusMax.
		int rand_val = dropNumBonusForLv * level / 1000;
		if(rand_val > dropNumBonusMax)
		{
			rand_val = dropNumBonusMax;
		}
		return rand_val;
	}

	public int CalcMaxDropNum(int level)
	{
		// 　残り件数＝（ドロップ数の最小数～最大数のうち、最大数）＋（（ドロップボーナス数／１０００））－（すでに「げっと！」したドロップ数）
		int drop_num = dropNumMin;
		int rand_val = dropNumMax - dropNumMin + 1;
		if (rand_val > 0)
		{
			// Adds the full span instead of a random part, giving dropNumMax: min 2 and max 5 give
			// 2 + 3 = 5. This is the largest value CalcDropNumForLevel can return for the same
			// level.
			drop_num += rand_val - 1;
		}
		drop_num += this.CalcLevelBonus(level);
		return drop_num;
	}
	/**
	 * ドロップ箱のレアリティ抽選.
	 */
	public int PickUpBoxRarity()
	{
		// Draws from 0 to total − 1 and checks platina first, then gold, then silver; anything
		// left is bronze. With rates 50/30/15/5, draws 0–4 give platina, 5–19 gold, 20–49 silver
		// and 50–99 bronze.
		int rateVal = rewardBronzeRate + rewardSilverRate + rewardGoldRate + rewardPlatinaRate;
		int rand = UnityEngine.Random.Range(0, rateVal);
		if(rand < (int)rewardPlatinaRate)
		{
			return 3;
		}
		rand -= (int)rewardPlatinaRate;
		if(rand < ((int)rewardGoldRate))
		{
			return 2;
		}
		rand -= (int)rewardGoldRate;
		if(rand < ((int)rewardSilverRate))
		{
			return 1;
		}
		return 0;
	}

	/**
	 * 確定レアステージかの判定.
	 */
	public bool HasConfirmedBonus(int level)
	{
		// For example, with confirmedBonusLevel 5, levels 5, 10 and 15 qualify because the
		// remainder is zero.
		if(confirmedBonusInfo != null && confirmedBonusInfo.confirmedBonusLevel > 0 && (level % confirmedBonusInfo.confirmedBonusLevel) == 0)
		{
			return true;
		}
		return false;
	}

	/**
	 * 確定ボーナスの計算.
	 */
	public HaraheriAdventurerConfirmedBonusResult CalculateConfirmedBonus(int level, int bonusCount)
	{
		// Returns null when the level has no bonus, no candidate list exists, the picked entry
		// does not parse, or the matching tier list is empty.
		if(HasConfirmedBonus(level))
		{
			string[] targetArray = null;
			// Builds the priority tables on first use; an empty raw string leaves them null.
			if(confirmedBonusInfo.topPriorityConfirmedContentsIDs == null || confirmedBonusInfo.topPriorityConfirmedContentsIDs.Count == 0)
			{
				confirmedBonusInfo.InitTopPriorityConfirmedContentsIDs();
			}
			// bonusCount selects the priority table for this bonus. Once bonusCount reaches the
			// table count, the general confirmedContentsIDs list is used instead.
			if(confirmedBonusInfo.topPriorityConfirmedContentsIDs != null
				&& confirmedBonusInfo.topPriorityConfirmedContentsIDs.Count > 0 
				&& bonusCount < confirmedBonusInfo.topPriorityConfirmedContentsIDs.Count)
			{
				targetArray = confirmedBonusInfo.topPriorityConfirmedContentsIDs[bonusCount];
			}
			else
			{
				targetArray = confirmedBonusInfo.confirmedContentsIDs;
			}
			if(targetArray != null && targetArray.Length > 0)
			{
				string targetStr = targetArray[UnityEngine.Random.Range(0, targetArray.Length)];
				HaraheriAdventurerConfirmedBonusResult result = new HaraheriAdventurerConfirmedBonusResult();
				// A "rarity:itemID" entry fixes both the tier and the item; only the first two ':'
				// parts are read.
				if(targetStr.Contains(":"))
				{
					// レアリティチケットの場合
					string[] withIDSpring = targetStr.Split(':');
					string rarityStr = withIDSpring[0];
					string withIDStr = withIDSpring[1];
					if(int.TryParse(rarityStr, out result.rarity))
					{
						result.table = new string[1];
						result.table[0] = withIDStr;
						return result;
					}
					else
					{
						Debug.LogError("HaraheriAdventurerMasterData CalculateConfirmedBonus : INVALID DATA:" + targetStr);
					}
				}
				else
				{
					// 通常ドロップからのレアリティ指定
					HaraheriAdventurerDropInfo dropInfo = this.GetDropInfoForLevel(level);
					if(int.TryParse(targetStr, out result.rarity))
					{
						string[] targetDropInfoArray = null;
						if(result.rarity == 3)
						{
							targetDropInfoArray = dropInfo.rewardPlatinaItemIDs;
						}
						else if(result.rarity == 2)
						{
							targetDropInfoArray = dropInfo.rewardGoldItemIDs;
						}
						else if(result.rarity == 1)
						{
							targetDropInfoArray = dropInfo.rewardSilverItemIDs;
						}
						else
						{
							targetDropInfoArray = dropInfo.rewardBronzeItemIDs;
						}
						if(targetDropInfoArray != null && targetDropInfoArray.Length > 0)
						{
							// Copies the tier list so callers can change result.table without
							// touching the master data.
							result.table = new string[targetDropInfoArray.Length];
							targetDropInfoArray.CopyTo(result.table, 0);
							return result;
						}
					}
					else
					{
						Debug.LogError("HaraheriAdventurerMasterData CalculateConfirmedBonus : INVALID DATA:" + targetStr);
					}
				}
			}
		}
		return null;
	}
}
#endregion
