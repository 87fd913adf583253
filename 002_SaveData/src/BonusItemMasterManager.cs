/*
 * Grants bonus items from master data in the same two steps as the dungeon bonuses.
 * ReserveBonusItem resolves an entry into a BonusItemResult, drawing one of several items by
 * weight when the entry lists more than one. It then queues the result and sets the Lua global
 * BonusResult. AddReservedItemsThenSave presents each queued item that is repeatable or not yet
 * done, marks it done, writes the save data and empties the queue. A valid downloaded master
 * object replaces the bundled one wholesale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//----------------------------------------------------------------
//class BonusItemMasterData
//----------------------------------------------------------------
[Serializable]
public class BonusItemMasterData
{
    //----------------------------------------------------------------
    public string item_id;
    /// <summary>
    /// When item_id holds several ids, item_num and item_rate are '|'-separated lists matched to
    /// them by position.
    /// </summary>
    public string item_num;
    public string item_rate;
    /// <summary>
    /// When true, the item is granted even after its id is marked done.
    /// </summary>
    public bool again;

    //----------------------------------------------------------------
    public BonusItemMasterData()
    {
        item_id = string.Empty;
        item_num = string.Empty;
        item_rate = string.Empty;
        again = false;
    }

    //----------------------------------------------------------------
    public BonusItemMasterData(BonusItemMasterData md)
    {
        item_id = md.item_id;
        item_num = md.item_num;
        item_rate = md.item_rate;
        again = md.again;
    }
}

//----------------------------------------------------------------
//class BonusItemMasterDataObject
//----------------------------------------------------------------
public class BonusItemMasterDataObject : ScriptableObject
{
    public string[] masterDataKey;
    public BonusItemMasterData[] masterDataArray;

    //----------------------------------------------------------------
    public BonusItemMasterData GetMasterData(string id)
    {
        if (IsValid())
        {
            int index = Array.IndexOf(masterDataKey, id);
            if (index >= 0)
            {
                return masterDataArray[index];
            }
        }

        return null;
    }

    //----------------------------------------------------------------
    public bool IsValid()
    {
        return (masterDataKey != null && masterDataArray != null && masterDataKey.Length > 0 && masterDataArray.Length > 0 && masterDataKey.Length == masterDataArray.Length);
    }
}


//----------------------------------------------------------------
//class BonusItemResult
//----------------------------------------------------------------
public class BonusItemResult
{
    //----------------------------------------------------------------
    public string dataId;

    public string itemId;
    public int itemNum;

    //----------------------------------------------------------------
    public BonusItemResult(string param_id, string param_item_id, string param_item_num, string param_item_rate)
    {
        this.dataId = param_id;
        this.itemId = null;
        this.itemNum = 0;

        // param_item_id must not be null since it is split directly; the count and rate strings
        // are split only when it holds more than one id.
        char[] delim = new char[] { '|' };

        // 構成要素数をカウント
        string[] argID = param_item_id.Split(delim);
        if (argID.Length == 1)
        {
            // 単一であればそのまま
			this.itemId = argID[0];
			// A count that fails to parse leaves 0, which the check at the end turns into 1.
			int.TryParse(param_item_num, out this.itemNum);
        }
        else
        {
            int num = argID.Length;

            //----------------------------------------------------------------
            int[] item_nums = new int[num];
            string[] num_array = param_item_num.Split(delim);
            for (int j = 0; j < num; ++j)
            {
                // Counts are matched to ids by position; a missing or unparseable one becomes 0.
                if (num_array.Length > j)
                {
                    if (!int.TryParse(num_array[j], out item_nums[j]))
                    {
                        item_nums[j] = 0;
                    }
                }
                else
                {
                    item_nums[j] = 0;
                }
            }

            //----------------------------------------------------------------
            int rate_sum = 0;
            int[] item_rates = new int[num];
            string[] rate_array = param_item_rate.Split(delim);
            for (int j = 0; j < num; ++j)
            {
                // A missing or unparseable rate counts as 0, so that item is never drawn unless
                // every rate is 0.
                if (rate_array.Length > j)
                {
                    if (!int.TryParse(rate_array[j], out item_rates[j]))
                    {
                        item_rates[j] = 0;
                    }
                }
                else
                {
                    item_rates[j] = 0;                    
                }

                rate_sum = rate_sum + item_rates[j];
            }

            //----------------------------------------------------------------
            int index = 0;
            // Random.Range with ints excludes the maximum, so the draw lies in 0..rate_sum-1. With
            // every rate 0 the draw is 0, no item beats it and the first one is used.
            int rate = UnityEngine.Random.Range(0, rate_sum);
            // Walks the rates, subtracting each from the draw: rates "10|30|60" with draw 35 skip
            // the first (35-10 leaves 25), then 30 > 25 selects index 1.
            for (int i = 0; i < num; ++i)
            {
                if (item_rates[i] > rate)
                {
                    index = i;
                    break;
                }

                rate = rate - item_rates[i];
            }

            //----------------------------------------------------------------
            this.itemId = argID[index];
            this.itemNum = item_nums[index];
        }

        // An empty chosen id falls back to one PotionP, and a count of zero or less becomes 1, so
        // a result always names an item with a positive count.
        if (string.IsNullOrEmpty(this.itemId))
        {
            Debug.LogError("@@@ BonusItemResult: INVALID RESULT ID: data_item_id=" + param_item_id + ", data_item_num=" + param_item_num);
            this.itemId = "PotionP";
            this.itemNum = 1;
        }
        else if (this.itemNum <= 0)
        {
            Debug.LogError("@@@ BonusItemResult: INVALID RESULT NUM: data_item_id=" + param_item_id + ", data_item_num=" + param_item_num);
            this.itemNum = 1;
        }
    }
}


//----------------------------------------------------------------
//class BonusItemMasterManager
//----------------------------------------------------------------
public class BonusItemMasterManager
{
    /// <summary>
    /// Every lookup reads this object; it points at the bundled asset or, after UpdateMasterData,
    /// the downloaded one.
    /// </summary>
    private BonusItemMasterDataObject m_oMasterData = null;
    private BonusItemMasterDataObject m_oMasterData0 = null;
    private BonusItemMasterDataObject m_oMasterDataAdd = null;

    //----------------------------------------------------------------
    private static BonusItemMasterManager s_oInstance = null;
    private List<BonusItemResult> m_oListReserve = new List<BonusItemResult>();

    //----------------------------------------------------------------
    public static BonusItemMasterManager GetInstance()
    {
        if (s_oInstance == null)
        {
            s_oInstance = new BonusItemMasterManager();
        }

        return s_oInstance;
    }

    //----------------------------------------------------------------
    public void LoadMasterData()
    {
        try
        {
            m_oMasterData0 = Resources.Load<BonusItemMasterDataObject>("ScriptableObject/Bonus/BonusItemMasterDataObject");
            m_oMasterData = m_oMasterData0;
        }
        catch (Exception e)
        {
            this.m_oMasterData0 = null;
            this.m_oMasterData = null;
        }
    }

    //----------------------------------------------------------------
    public void UpdateMasterData(BonusItemMasterDataObject obj)
    {
        // A null or invalid object is ignored. A valid one replaces the bundled data with no
        // merge, so ids it lacks stop resolving.
        if (obj != null && obj.IsValid())
        {
            this.m_oMasterDataAdd = obj;
            this.m_oMasterData = this.m_oMasterDataAdd;
            this.m_oMasterData0 = null;
        }
    }

    //----------------------------------------------------------------
    public BonusItemMasterData GetMasterData(string id)
    {
        // Needs a master object to be set first; with none, this dereferences null and throws.
        return this.m_oMasterData.GetMasterData(id);
    }

    //----------------------------------------------------------------
    public bool IsBonusItemDone(string id)
    {
        BonusItemMasterData md = GetMasterData(id);
        if (md == null)
        {
            Debug.LogError("@@@ IsBonusItemDone: INVALID id=" + id);
            return false;
        }

        // Unknown ids give false; for known ids the done status comes only from the save data.
        return SaveDataManager.GetInstance().PlayerParams.checkDoneBonusItemId(id);
    }

    //----------------------------------------------------------------
    public void ResetBonusItemReserve()
    {
        this.m_oListReserve = new List<BonusItemResult>();
    }

    //----------------------------------------------------------------
    public void ReserveBonusItem(string id)
    {
        BonusItemMasterData md = GetMasterData(id);
        if (md == null)
        {
            Debug.LogError("@@@ ReserveBonusItem: INVALID id=" + id);
            return;
        }

        // The weighted draw happens here, at reservation time, so the item shown to Lua is the one
        // granted later; reserving the same id twice draws twice.
        BonusItemResult result = new BonusItemResult(id, md.item_id, md.item_num, md.item_rate);

        //----------------------------------------------------------------
        //予約リストに追加
        this.m_oListReserve.Add(result);

        //----------------------------------------------------------------
        //Lua用の項目をセットする
        SetParameterForLua(result);
    }

    //----------------------------------------------------------------
    private void SetParameterForLua(BonusItemResult result)
    {
        // Replaces the global BonusResult table, so Lua sees only the latest reservation; the
        // count is written as a quoted string.
        string cmd = "BonusResult = {}\n";
        cmd = cmd + "BonusResult.isBonusItem = true\n";
        cmd = cmd + "BonusResult.isBonusDungeon = false\n";

        cmd = cmd + "BonusResult.itemId = \"" + result.itemId + "\"\n";
        cmd = cmd + "BonusResult.itemNum = \"" + result.itemNum + "\"\n";

        MelteRen.GetInstance().luaContext.doString(QUABERENLuaManager.CSharpToLuaStringConverter(cmd));
    }

    //----------------------------------------------------------------
    public void AddReservedItemsThenSave(SaveData.UserItem.eLogFrom logFrom = SaveData.UserItem.eLogFrom.Evt)
    {
        foreach (BonusItemResult result in this.m_oListReserve)
        {
            string id = result.dataId;

            BonusItemMasterData md = GetMasterData(id);
            if (md == null)
            {
                Debug.LogError("@@@ AddReservedItemsThenSave: INVALID result.dataId=" + result.dataId);
            }
            else
            {
                // Repeatable items are always presented. Others are presented only while the id is
                // not yet marked done, which is checked when each result is reached.
                if (md.again || !SaveDataManager.GetInstance().PlayerParams.checkDoneBonusItemId(id))
                {
                    Debug.Log("@@@ AddReservedItemsThenSave: item=" + result.itemId + "(" + result.itemNum + ")");
                    // The log source is passed as the enum member's name.
                    App.GetInstance().PresentItem(result.itemId, result.itemNum, logFrom.ToString(), false);
                    SaveDataManager.GetInstance().PlayerParams.updateDoneBonusItemIds(id);
                }
            }
        }

        // Writes the save even when the queue is empty, and empties the queue only after writing.
        SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        ResetBonusItemReserve();
    }
}
