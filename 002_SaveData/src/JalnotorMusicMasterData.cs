/*
 * Holds the serialized master rows for music entries and finds them by id. The ScriptableObject
 * keeps ids and rows as two parallel arrays. GetMasterIndex locates an id only when both arrays
 * are non-empty and equal in length, and GetMasterData returns the row at that position or null.
 */
using UnityEngine;
using System;
using SLua;

//----------------------------------------------------------------
//class JalnotorMusicMasterData
//----------------------------------------------------------------
[Serializable]
public class JalnotorMusicMasterData
{
    //----------------------------------------------------------------
    public string id;
    public int index;

    //localized
    public string name;  //「ok_main」等の文字列ID
    public string subject;  //「f00_r00_title」等の文字列ID
    public string description;  //「f00_r00_title_keyword」等の文字列ID
    public string secretDescription;  //「f00_r00_title_prekeyword」等の文字列ID

    public string bgm;

    public string[] unlockMonsterNameArray;
    public string[] unlockEventFlagArray;
    public string[] unlockAlrelinFunctionArray;
    public string[] unlockAlrelinMenuArray;
    public string[] clearedDungeonArray;
    /// <summary>
    /// GetMasterDataKeys(true) in JalnotorMusicMasterManager leaves out an entry whose array
    /// contains the current region.
    /// </summary>
    public string[] privateRegionArray;    //Localized

    //"f01_r00_lnk|f01_r01_lnk|f01_r02_lnk|f01_r03_lnk|f02_r00_otp|f02_r01_otp|f02_r02_otp|f02_r03_otp"
    public string[] relatedIDArray;

    public bool isLocalizedBGMDisable;

    /// <summary>
    /// Every reference starts null rather than empty, so readers of the arrays must check for null.
    /// </summary>
    public JalnotorMusicMasterData()
    {
        this.id = null;
        this.index = 0;

        this.name = null;  //「ok_main」等の文字列ID

        this.subject = null;  //「f00_r00_title」等の文字列ID
        this.description = null;  //「f00_r00_title_keyword」等の文字列ID
        this.secretDescription = null;  //「f00_r00_title_prekeyword」等の文字列ID

        this.bgm = null;

        this.unlockMonsterNameArray = null;
        this.unlockEventFlagArray = null;
        this.unlockAlrelinFunctionArray = null;
        this.unlockAlrelinMenuArray = null;
        this.clearedDungeonArray = null;
        this.privateRegionArray = null;  //Localized

        //"f01_r00_lnk|f01_r01_lnk|f01_r02_lnk|f01_r03_lnk|f02_r00_otp|f02_r01_otp|f02_r02_otp|f02_r03_otp"
        this.relatedIDArray = null;

        this.isLocalizedBGMDisable = false;
    }
}

//----------------------------------------------------------------
//class JalnotorMusicMasterDataObject
//----------------------------------------------------------------
public class JalnotorMusicMasterDataObject : ScriptableObject
{
    public string[] masterDataKey;
    public JalnotorMusicMasterData[] masterDataArray;

    //----------------------------------------------------------------
    public int GetMasterIndex(string id)
    {
        // Guards the parallel arrays: when either one is null, empty or of a different length, no
        // index is searched.
        if (this.masterDataKey != null && this.masterDataArray != null && this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0 && this.masterDataKey.Length == this.masterDataArray.Length)
        {
            // Linear search; with duplicate keys the first position is returned.
            return Array.IndexOf(this.masterDataKey, id);
        }

        // -1 covers both an unknown id and unusable arrays, and GetMasterData turns it into null.
        return -1;
    }

    //----------------------------------------------------------------
    public JalnotorMusicMasterData GetMasterData(string id)
    {
        int index = GetMasterIndex(id);
        if (index >= 0)
        {
            return this.masterDataArray[index];
        }

        return null;
    }
}
