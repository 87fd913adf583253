/*
 * Builds the shuffled list of item IDs a thief can steal from one monster, and converts the
 * history keys that record those steals. The constructor runs a fixed pipeline in this order:
 * gather candidates from the bonus flags, the one-time item and the monster's drop data; keep the
 * first copy of each ID; rank by rarity and cut to maxCount; pad with filler gold up to minCount;
 * shuffle. Candidate gathering reads the monster and dungeon master data, several master-data
 * singletons, and the current-run and saved steal histories. The static helpers build and parse
 * keys joined by HISTORY_KEY_SPLIT_STR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ThiefSato
{
    const string HISTORY_KEY_SPLIT_STR = "@x@";

    MonsterMasterData m_MonsterMasterData;
    DungeonsMasterData m_DungeonsMasterData;
    List<string> m_ThiefTargetItemIdList;

    /// <summary>
    /// Fifteen gold IDs, three of the larger amount and twelve of the smaller; nothing in this
    /// class reads the array.
    /// </summary>
    public static string[] GOLD_MODE_ITEM_ID_ARRAY =
    { "Gold_10000", "Gold_10000", "Gold_10000",
        "Gold_1000", "Gold_1000", "Gold_1000",
        "Gold_1000", "Gold_1000", "Gold_1000",
        "Gold_1000", "Gold_1000", "Gold_1000",
        "Gold_1000", "Gold_1000", "Gold_1000"};
    public static string HP_ITEM_ID = "StealHeart";
    public static string GOLD_ITEM_ID = "GoldBox";
    public static string KAKERA_ITEM_ID = "SpecialDrop_Kakera";
    /// <summary>
    /// Filler ID that AddGold appends when the ranked list is too short.
    /// </summary>
    public static string EMPTY_ITEM_ID = "Gold_1000";

    public ThiefSato(MonsterMasterData monsterMasterData, DungeonsMasterData dungeonsMasterData, int minCount, int maxCount, bool addHpItem, bool addGoldItem)
    {
        m_MonsterMasterData = monsterMasterData;
        m_DungeonsMasterData = dungeonsMasterData;

        // Input order matters later: the first copy of a duplicate is the one kept, and ties in
        // rarity keep this order.
        m_ThiefTargetItemIdList = SelectThiefOriginItemIdList(addHpItem, addGoldItem);

        // 重複したアイテムIDを削除しておく
        m_ThiefTargetItemIdList = RemoveDistinctId(m_ThiefTargetItemIdList, 1);

        // After this line the list holds at most maxCount IDs; if maxCount is below the number of
        // rarity-9 entries, some of those are cut too.
        m_ThiefTargetItemIdList = SelectSort(m_ThiefTargetItemIdList, maxCount);

        m_ThiefTargetItemIdList = AddGold(m_ThiefTargetItemIdList, minCount);

        // 順番をランダムに
        m_ThiefTargetItemIdList = m_ThiefTargetItemIdList.OrderBy(x => Guid.NewGuid()).ToList();
    }

    public List<string> GetThiefTargetItemIdList()
    {
        return m_ThiefTargetItemIdList;
    }

    /// <summary>
    /// Example: monster "m1" and item "i1" give "m1@x@i1". The same key format is checked against
    /// both the current-run and the saved history.
    /// </summary>
    public static string GetThiefSatoOriginItemHistoryKey(string monsterId, string itemId)
    {
        return monsterId + HISTORY_KEY_SPLIT_STR + itemId;
    }

    /// <summary>
    /// Returns only the segment after the first separator, so an item ID that itself contains the
    /// separator comes back cut short; returns null when there is no separator.
    /// </summary>
    public static string GetThiefSatoOriginItemIdFromHistoryKey(string key)
    {
        var splitResult = key.Split(new string[] { HISTORY_KEY_SPLIT_STR }, StringSplitOptions.None);
        if (splitResult.Length >= 2)
        {
            return splitResult[1];
        }
        return null;
    }

    /// <summary>
    /// Gold-mode keys take the "GoldBox@x@" prefix so that ConvertThiefHistoryKey can recognise
    /// them later; other items use their plain ID as the key.
    /// </summary>
    public static string CreateThiefHistoryKey(string itemId ,bool isGoldModeItem)
    {
        return isGoldModeItem ? GOLD_ITEM_ID + HISTORY_KEY_SPLIT_STR + itemId : itemId;
    }

    /// <summary>
    /// Null or empty gives null. A key starting with "GoldBox" gives the text after the prefix when
    /// the flag is set, and "GoldBox" itself otherwise. Any other key is returned unchanged.
    /// </summary>
    public static string ConvertThiefHistoryKey(string historyKey ,bool isGoldeModeItem = false)
    {
        if (string.IsNullOrEmpty(historyKey))
        {
            return null;
        }

        if (historyKey.StartsWith(GOLD_ITEM_ID))
        {
            // 金箱モードのアイテムはキーから元のIDを取り出す
            if (isGoldeModeItem)
            {
                // Replace removes every occurrence of the prefix, not only the leading one.
                return historyKey.Replace(GOLD_ITEM_ID+HISTORY_KEY_SPLIT_STR, string.Empty);
            }
            else
            {
                return GOLD_ITEM_ID;
            }
        }
        else
        {
            return historyKey;
        }
    }

    /// <summary>
    /// Order of the result: HP bonus, gold bonus, the one-time item, then the monster's items with
    /// "TreasureContents_" entries expanded into their contents.
    /// </summary>
    List<string> SelectThiefOriginItemIdList(bool addHpItem,bool addGoldItem)
    {
        List<string> retList = new List<string>();

        // ボーナス情報追加
        if (addHpItem)
        {
            retList.Add(HP_ITEM_ID);
        }
        if (addGoldItem)
        {
            retList.Add(GOLD_ITEM_ID);
        }

        // 今回一度限りで確定の場合は、再戦では削除
        var thiefSatoOnceOrigintItemID = m_MonsterMasterData.thiefSatoOnceOrigintItemID;
        // The one-time item is skipped if its key is already in either history, so it can be
        // gained once per monster/item pair.
        if (!string.IsNullOrEmpty(thiefSatoOnceOrigintItemID))
        {
            var historyKey = GetThiefSatoOriginItemHistoryKey(m_MonsterMasterData.id, thiefSatoOnceOrigintItemID);

            var bAddInItem = true;
            // 今プレイした分にはもう含まれている
            if (GameState.GetInstance().thiefSatoOriginItemHistoryList.Contains(historyKey))
            {
                bAddInItem = false;
            }
            // 過去プレイしていた
            if (SaveDataManager.GetInstance().PlayerParams.thiehSatoOriginItemHistory.Contains(historyKey))
            {
                bAddInItem = false;
            }

            if (bAddInItem)
            {
                retList.Add(thiefSatoOnceOrigintItemID);
            }
        }

        var originItemList = GetItemIdListFromMonster(m_MonsterMasterData);
        foreach(var itemId in originItemList)
        {
            if (itemId.StartsWith("TreasureContents_"))
            {
                // 宝箱の情報の場合は、中のアイテムを取得
                TreasureContentsMasterData masterData = TreasureContentsMasterManager.GetInstance().GetMasterData(itemId);
            
                // A treasure ID with no master data or no contents adds nothing.
                if (masterData != null && masterData.treasureContentsDataArray != null)
                {
                    foreach (var treasureData in masterData.treasureContentsDataArray)
                    {
                        retList.Add(treasureData.contentsID);
                    }
                }
            }
            else
            {
                retList.Add(itemId);
            }
        }

        // ドロップ低確率アイテムは除外（※かけら以外）
        return retList.Where(x => !x.StartsWith("SpecialDrop_") || x==KAKERA_ITEM_ID).ToList();
    }

    /// <summary>
    /// Gathers raw drop entries from every source, strips their prefixes, and expands special
    /// values into concrete item IDs.
    /// </summary>
    List<string> GetItemIdListFromMonster(MonsterMasterData monsterMasterData)
    {
        List<string> retList = new List<string>();

        // 通常のドロップアイテム
        if (monsterMasterData.dropInfoArray != null)
        {
            foreach(var dropInfo in monsterMasterData.dropInfoArray)
            {
                // Entries starting with "Monster=" are skipped, so they never become steal
                // candidates.
                if(dropInfo.StartsWith("Monster="))
                {
                    continue;
                }
                // NONEは除外
                if (dropInfo != "None")
                {
                    retList.Add(dropInfo);
                }
            }
        }

        // ボスドロップ情報
        if (monsterMasterData.bossDropItemInfoList != null)
        {
            // Boss drop IDs are added without the "None" check used for the other sources.
            foreach (var dropItemInfo in monsterMasterData.bossDropItemInfoList)
            {
                retList.Add(dropItemInfo.contentsID);
            }
        }

        // 確率ドロップ情報
        if (monsterMasterData.specialDropInfoArray != null)
        {
            foreach (var specialDrop in monsterMasterData.specialDropInfoArray)
            {
                // NONEは除外
                if (specialDrop != "None")
                {
                    retList.Add(specialDrop);
                }
            }
        }

        // 盗賊の仲間初回ドロップ情報
        if (monsterMasterData.thiefSatoOriginDropInfo != null)
        {
            foreach (var thiefSatoOriginInfo in monsterMasterData.thiefSatoOriginDropInfo)
            {
                // NONEは除外
                if (thiefSatoOriginInfo != "None")
                {
                    retList.Add(thiefSatoOriginInfo);
                }
            }
        }

        // 専用モンスター用：ドロップ情報
        if (monsterMasterData.thiefSatoReplaceDropInfo != null && monsterMasterData.thiefSatoReplaceDropInfo.Length > 0)
        {
            // クリア
            retList.Clear();

            foreach (var thiefSatoReplaceItemInfo in monsterMasterData.thiefSatoReplaceDropInfo)
            {

                // NONEは除外
                if (thiefSatoReplaceItemInfo != "None")
                {
                    retList.Add(thiefSatoReplaceItemInfo);
                }
            }
        }

        // プレフィックス付きの形式をID形式に変更
        List<string> convertRetList = new List<string>();
        foreach (var itemId in retList)
        {
            var convertItemId = itemId;

            // The two prefixes are stripped one after the other, so "Treasure=Item=x" ends up as
            // "x".
            if (convertItemId.StartsWith("Treasure="))
            {
                convertItemId = convertItemId.Substring("Treasure=".Length, convertItemId.Length - "Treasure=".Length);
            }

            if (convertItemId.StartsWith("Item="))
            {
                convertItemId = convertItemId.Substring("Item=".Length, convertItemId.Length - "Item=".Length);
            }

            if (convertItemId == "Random")
            {
                // "Random" becomes a tier name, which the next check then expands into that tier's
                // reward items.
                convertItemId = ConvertTresureBox();
            }

            if (IsDungeonTresureBox(convertItemId))
            {
                // タレコミ宝箱なら、アイテムに置き換えて入れる
                convertRetList.AddRange(GetDungeonTresureBoxItem(convertItemId));
            }
            else
            {
                convertRetList.Add(convertItemId);
            }
        }
        return convertRetList;
    }

    /// <summary>
    /// Each tier's rate is added to a running total to make cumulative thresholds. Example: rates
    /// 50, 30, 15, 5 give thresholds 50, 80, 95, 100. Range(0, 101) yields 0 to 100, so 0–49 is
    /// Bronze, 50–79 Silver, 80–94 Gold and 95–100 Platinum.
    /// </summary>
    string ConvertTresureBox()
    {
        var tresureBoxType = "Bronze";
        // ランダムの宝箱の場合はタレコミ宝箱にランダムでかえる
        int bronzeLine = m_DungeonsMasterData.bigRewardBronzeRate;
        int silverLine = m_DungeonsMasterData.bigRewardSilverRate + bronzeLine;
        int goldLine = m_DungeonsMasterData.bigRewardGoldRate + silverLine;
        int platinaLine = m_DungeonsMasterData.bigRewardPlatinaRate + goldLine;

        var rate = UnityEngine.Random.Range(0, platinaLine + 1);
        if (rate < bronzeLine)
        {
            tresureBoxType = "Bronze";
        }
        else if (rate < silverLine)
        {
            tresureBoxType = "Silver";
        }
        else if (rate < goldLine)
        {
            tresureBoxType = "Gold";
        }
        else
        {
            tresureBoxType = "Platinum";
        }
        return tresureBoxType;
    }

    /// <summary>
    /// Collects the item IDs for the given tier from every reward entry in the dungeon data. It
    /// returns an empty list when the dungeon data or its reward list is missing, or when the tier
    /// name is not recognised.
    /// </summary>
    List<string> GetDungeonTresureBoxItem(string tresureBoxType)
    {
        List<string> retList = new List<string>();
        if (m_DungeonsMasterData == null || m_DungeonsMasterData.rewardItemInfoList == null)
        {
            return retList;
        }

        switch (tresureBoxType)
        {
            //タレコミタイプの宝箱
            case "Bronze":
                foreach (var rewardItems in m_DungeonsMasterData.rewardItemInfoList)
                {
                    if (rewardItems.bigRewardBronzeItemIDs != null)
                    {
                        foreach (var itemId in rewardItems.bigRewardBronzeItemIDs)
                        {
                            retList.Add(itemId);
                        }
                    }
                }
                break;
            case "Silver":
                foreach (var rewardItems in m_DungeonsMasterData.rewardItemInfoList)
                {
                    if (rewardItems.bigRewardSilverItemIDs != null)
                    {
                        foreach (var itemId in rewardItems.bigRewardSilverItemIDs)
                        {
                            retList.Add(itemId);
                        }
                    }
                }
                break;
            case "Gold":
                foreach (var rewardItems in m_DungeonsMasterData.rewardItemInfoList)
                {
                    if (rewardItems.bigRewardGoldItemIDs != null)
                    {
                        foreach (var itemId in rewardItems.bigRewardGoldItemIDs)
                        {
                            retList.Add(itemId);
                        }
                    }
                }
                break;

            case "Platinum":
                foreach(var rewardItems in m_DungeonsMasterData.rewardItemInfoList)
                {
                    if(rewardItems.bigRewardPlatinaItemIDs != null)
                    {
                        foreach (var itemId in rewardItems.bigRewardPlatinaItemIDs)
                        {
                            retList.Add(itemId);
                        }
                    }
                }
                break;
        }

        return retList;
    }

    // distinctCount を超えた個数のIDの場合は、スキップする
    List<string> RemoveDistinctId(List<string> list, int distinctCount)
    {
        List<string> retList = new List<string>();

        var dic = new Dictionary<string, int>();

        foreach(var itemId in list)
        {
            if(dic.ContainsKey(itemId))
            {
                dic[itemId]++;
            }
            else
            {
                dic.Add(itemId, 1);
            }

            if(dic[itemId] <= distinctCount)
            {
                retList.Add(itemId);
            }
        }

        return retList;
    }

    // rarityの高い順にselectLimit個
    List<string> SelectSort(List<string> list, int selectLimit)
    {
        List<string> retList = new List<string>();
        List<ItemRarity> idRarityList = new List<ItemRarity>();

        // まずリストに レアリティをつける
        foreach(var itemId in list)
        {
            var rarity = 0;

            if (IsDungeonTresureBox(itemId))
            {
                // 宝箱は最高レアリティ
                rarity = 9;
            }
            else if (IsThiefEventItem(itemId))
            {
                // 特殊アイテム（HP、金箱）
                rarity = 9;
            }
            else if (itemId == m_MonsterMasterData.thiefSatoOnceOrigintItemID)
            {
                // 今回一度限りで確定の獲得アイテム
                rarity = 9;
            }
            else if (EventSequenceFunctions.GetInstance().ExcuteIsEquipment(itemId))
            {
                // 装備
                var equipMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemId);
                rarity = equipMasterData.rare;
            }
            else
            {
                // それ以外（バトルアイテム）
                var itemMasterData = ItemMasterManager.GetInstance().GetMasterData(itemId);
                rarity = itemMasterData.rare;
            }
            idRarityList.Add(new ItemRarity(itemId, rarity));
        }

        // 並び替え& 先頭selectLimit個切り取って
        // IDのリストに戻して返す
        return idRarityList.OrderByDescending(x => x.rarity).Take(selectLimit).Select(x => x.id).ToList();
    }

    bool IsDungeonTresureBox(string itemId)
    {
        return itemId == "Bronze"
               || itemId == "Silver"
               || itemId == "Gold"
               || itemId == "Platinum";
    }

    /// <summary>
    /// Pads the list in place with EMPTY_ITEM_ID until it has minListSize entries. Example: 2
    /// entries and a minimum of 5 adds 3 filler IDs; a list already at or above the minimum is
    /// returned unchanged.
    /// </summary>
    List<string> AddGold(List<string> list, int minListSize)
    {
        if(list.Count > minListSize)
        {
            // 最小個数を超えていればそのまま返す
            return list;
        }
        for (var i=list.Count;i<minListSize;i++)
        {
            // GOLDは空いてるところに入れる
            list.Add(EMPTY_ITEM_ID);
        }
        return list;
    }

    /// <summary>
    /// True for the two bonus items the constructor can add. The item picture treats these as top
    /// rarity.
    /// </summary>
    public static bool IsThiefEventItem(string itemId)
    {
        return itemId == HP_ITEM_ID || itemId == GOLD_ITEM_ID;
    }

    /// <summary>
    /// Pairs an ID with its rarity only while SelectSort orders the list.
    /// </summary>
    private class ItemRarity
    {
        public string id;
        public int rarity;

        public ItemRarity(string id, int rarity)
        {
            this.id = id;
            this.rarity = rarity;
        }
    }
}
