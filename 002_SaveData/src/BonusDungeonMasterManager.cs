/*
 * Grants bonus dungeons described by master data in two steps. ReserveBonusDungeon finds an entry
 * by id, parses it into a BonusDungeonResult, queues it and publishes it to Lua as the global
 * BonusResult table. AddReservedDungeonsThenSave then records each queued dungeon that is
 * repeatable or not yet done in the lock-dungeon history and the player's done list, writes the
 * save data and empties the queue. The entries come from a bundled asset that a valid downloaded
 * object replaces, and LoadMasterData or UpdateMasterData has to run before any lookup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//----------------------------------------------------------------
//class BonusDungeonMasterData
//----------------------------------------------------------------
[Serializable]
public class BonusDungeonMasterData
{
    //----------------------------------------------------------------
    public string no;
    public string lv;
    public string craft;
    public string Weapon;
    public string Shield;
    public string Armor;
    public string Helmet;
    /// <summary>
    /// When true, the dungeon is granted even if its id is already marked done.
    /// </summary>
    public bool again;

    //----------------------------------------------------------------
    public BonusDungeonMasterData()
    {
        no = string.Empty;
        lv = string.Empty;
        craft = string.Empty;
        Weapon = string.Empty;
        Shield = string.Empty;
        Armor = string.Empty;
        Helmet = string.Empty;
        again = false;
    }

    //----------------------------------------------------------------
    public BonusDungeonMasterData(BonusDungeonMasterData md)
    {
        // Copies field by field; the string fields share the same immutable instances.
        no = md.no;
        lv = md.lv;
        craft = md.craft;
        Weapon = md.Weapon;
        Shield = md.Shield;
        Armor = md.Armor;
        Helmet = md.Helmet;
        again = md.again;
    }
}

//----------------------------------------------------------------
//class BonusDungeonMasterDataObject
//----------------------------------------------------------------
public class BonusDungeonMasterDataObject : ScriptableObject
{
    /// <summary>
    /// Parallel arrays: masterDataKey[i] is the id of masterDataArray[i].
    /// </summary>
    public string[] masterDataKey;
    public BonusDungeonMasterData[] masterDataArray;

    //----------------------------------------------------------------
    public BonusDungeonMasterData GetMasterData(string id)
    {
        if (IsValid())
        {
            // Linear search; with duplicate keys the first one wins, and a missing id gives null.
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
        // If the arrays are null, empty or differ in length, every lookup returns null.
        return (masterDataKey != null && masterDataArray != null && masterDataKey.Length > 0 && masterDataArray.Length > 0 && masterDataKey.Length == masterDataArray.Length);
    }
}

//----------------------------------------------------------------
//class BonusDungeonResult
//----------------------------------------------------------------
public class BonusDungeonResult
{
    //----------------------------------------------------------------
    public string dataId;
    public string dungeonId;

    public int id;
    public int level;
    public long craft;

    //----------------------------------------------------------------
    public BonusDungeonResult(string param_id, string param_no, string param_lv, string param_craft)
    {
        this.dataId = param_id;
        // An empty number leaves dungeonId null and the numbers at 0, and only logs an error.
        if (!string.IsNullOrEmpty(param_no))
        {
            //----------------------------------------------------------------
            this.dungeonId = "Dungeon_Lock_" + param_no;
            // TryParse sets the field to 0 on failure; the object is still built and only an error
            // is logged.
            if (!int.TryParse(param_no, out this.id))
            {
                Debug.LogError("@@@ BonusDungeonResult: INVALID param_no=" + param_no);
            }

            if (!int.TryParse(param_lv, out this.level))
            {
                Debug.LogError("@@@ BonusDungeonResult: INVALID param_lv=" + param_lv);
            }

            if (!long.TryParse(param_craft, out this.craft))
            {
                Debug.LogError("@@@ BonusDungeonResult: INVALID param_craft=" + param_craft);
            }
        }
        else
        {
            Debug.LogError("@@@ BonusDungeonResult: INVALID param_no ");
        }
    }
}


//----------------------------------------------------------------
//class BonusDungeonMasterManager
//----------------------------------------------------------------
public class BonusDungeonMasterManager
{
    /// <summary>
    /// Every lookup reads this object; it points at the bundled asset or, after UpdateMasterData,
    /// the downloaded one.
    /// </summary>
    private BonusDungeonMasterDataObject m_oMasterData = null;
    private BonusDungeonMasterDataObject m_oMasterData0 = null;
    private BonusDungeonMasterDataObject m_oMasterDataAdd = null;

    //----------------------------------------------------------------
    private static BonusDungeonMasterManager s_oInstance = null;
    private List<BonusDungeonResult> m_oListReserve = new List<BonusDungeonResult>();

    //----------------------------------------------------------------
    public static BonusDungeonMasterManager GetInstance()
    {
        if (s_oInstance == null)
        {
            s_oInstance = new BonusDungeonMasterManager();
        }

        return s_oInstance;
    }

    //----------------------------------------------------------------
    public void LoadMasterData()
    {
        try
        {
            m_oMasterData0 = Resources.Load<BonusDungeonMasterDataObject>("ScriptableObject/Bonus/BonusDungeonMasterDataObject");
            m_oMasterData = m_oMasterData0;
        }
        catch (Exception e)
        {
            this.m_oMasterData0 = null;
            this.m_oMasterData = null;
        }
    }

    //----------------------------------------------------------------
    public void UpdateMasterData(BonusDungeonMasterDataObject obj)
    {
        // A null or invalid object is ignored. A valid one replaces the bundled data outright,
        // with no merge, so ids it lacks no longer resolve.
        if (obj != null && obj.IsValid())
        {
            this.m_oMasterDataAdd = obj;
            this.m_oMasterData = this.m_oMasterDataAdd;
            this.m_oMasterData0 = null;
        }
    }

    //----------------------------------------------------------------
    public BonusDungeonMasterData GetMasterData(string id)
    {
        // Requires a loaded master object; with none, this dereferences null and throws.
        return this.m_oMasterData.GetMasterData(id);
    }

    //----------------------------------------------------------------
    public bool IsBonusDungeonDone(string id)
    {
        BonusDungeonMasterData md = GetMasterData(id);
        if (md == null)
        {
            Debug.LogError("@@@ IsBonusDungeonDone: INVALID id=" + id);
            return false;
        }

        // Unknown ids give false; for known ids the answer comes only from the save data.
        return SaveDataManager.GetInstance().PlayerParams.checkDoneBonusDungeonId(id);
    }

    //----------------------------------------------------------------
    public void ResetBonusDungeonReserve()
    {
        this.m_oListReserve = new List<BonusDungeonResult>();
    }

    //----------------------------------------------------------------
    public void ReserveBonusDungeon(string id)
    {
        BonusDungeonMasterData md = GetMasterData(id);
        if (md == null)
        {
            Debug.LogError("@@@ ReserveBonusDungeon: INVALID id=" + id);
            return;
        }

        // Each call parses anew, so reserving an id twice queues it twice; the second copy is
        // granted only if again is true or the id is still not marked done when it is reached.
        BonusDungeonResult result = new BonusDungeonResult(id, md.no, md.lv, md.craft);

        //----------------------------------------------------------------
        //予約リストに追加
        this.m_oListReserve.Add(result);

        //----------------------------------------------------------------
        //Lua用の項目をセットする
        SetParameterForLua(result);
    }

    //----------------------------------------------------------------
    private void SetParameterForLua(BonusDungeonResult result)
    {
        DungeonsMasterData md = DungeonsMasterManager.GetInstance().GetMasterData(result.dungeonId, true);
        string dungeonType = string.Empty;
        // With no dungeon found, the name stays empty and the other fields are still written.
        if (md != null)
        {
            dungeonType = md.GetLocalizedName();
        }
        else
        {
            Debug.LogError("@@@ BonusDungeonMasterManager.SetParameterForLua: INVALID DUNGEON: " + result.dungeonId);
        }

        // Overwrites the global BonusResult table, so Lua only sees the latest reservation; every
        // value is written as a quoted Lua string.
        string cmd = "BonusResult = {}\n";
        cmd = cmd + "BonusResult.isBonusItem = false\n";
        cmd = cmd + "BonusResult.isBonusDungeon = true\n";

        cmd = cmd + "BonusResult.dungeonId = \"" + result.dungeonId + "\"\n";
        cmd = cmd + "BonusResult.dungeonNo = \"" + result.id + "\"\n";
        cmd = cmd + "BonusResult.dungeonLv = \"" + result.level + "\"\n";
        // The rarity is the number's last two digits: id 1203 gives "3", and id 1250 gives "50".
        cmd = cmd + "BonusResult.dungeonRare = \"" + (result.id % 100) + "\"\n";
        cmd = cmd + "BonusResult.dungeonName = \"" + dungeonType + "\"\n";
        cmd = cmd + "BonusResult.craft = \"" + result.craft + "\"\n";

        MelteRen.GetInstance().luaContext.doString(QUABERENLuaManager.CSharpToLuaStringConverter(cmd));
    }

    //----------------------------------------------------------------
    public void AddReservedDungeonsThenSave()
    {
        foreach (BonusDungeonResult result in this.m_oListReserve)
        {
            string id = result.dataId;

            BonusDungeonMasterData md = GetMasterData(id);
            if (md == null)
            {
                Debug.LogError("@@@ AddReservedDungeonsThenSave: INVALID result.dataId=" + result.dataId);
            }
            else
            {
                // The again flag lets a dungeon that is already done be granted again; otherwise
                // it is skipped.
                if (md.again || !SaveDataManager.GetInstance().PlayerParams.checkDoneBonusDungeonId(id))
                {
                    Debug.Log("@@@ AddReservedDungeonsThenSave: dungeonId=" + result.dungeonId);
                    DungeonsMasterData dungeon = DungeonsMasterManager.GetInstance().GetMasterData(result.dungeonId, true);
                    if (dungeon != null)
                    {
                        LockDungeonHistoryMasterManager.GetInstance().AddHistory(0, result.craft, result.id, result.level);
                        SaveDataManager.GetInstance().PlayerParams.updateDoneBonusDungeonIds(id);
                    }
                    else
                    {
                        // A missing dungeon gets neither a history entry nor a done mark, so a
                        // later run may grant it.
                        Debug.LogError("@@@ AddReservedDungeonsThenSave: INVALID DUNGEON: " + result.dungeonId + "(" + id + ")");
                    }
                }
            }
        }

        // The save is written even when nothing was granted, and the queue is cleared only after
        // the write.
        SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        ResetBonusDungeonReserve();
    }
}
