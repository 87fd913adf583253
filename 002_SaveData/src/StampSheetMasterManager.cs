/*
 * Tracks which stamp sheet asset is active. LoadMasterData makes the built-in asset from Resources
 * active. UpdateMasterData switches to a supplied asset only if it passes IsValid, and drops the
 * built-in reference. GetMasterData and GetSheetMax read whichever asset is active.
 */
using UnityEngine;

public class StampSheetMasterManager
{
    private StampSheetMasterDataObject m_oMasterData;
    private StampSheetMasterDataObject m_oMasterData0;
    private StampSheetMasterDataObject m_oMasterDataAdd;

    private static StampSheetMasterManager s_oInstance;

    public StampSheetMasterManager()
    {
    }

    public static StampSheetMasterManager GetInstance()
    {
        if (s_oInstance == null)
        {
            s_oInstance = new StampSheetMasterManager();
        }
        return s_oInstance;
    }

    public void LoadMasterData()
    {
        this.m_oMasterData0 = Resources.Load<StampSheetMasterDataObject>("ScriptableObject/StampSheet/StampSheetMasterDataObject");
        this.m_oMasterData = this.m_oMasterData0;
    }

    public void UpdateMasterData(StampSheetMasterDataObject obj)
    {
        if (obj != null && obj.IsValid())
        {
            this.m_oMasterDataAdd = obj;
            this.m_oMasterData = this.m_oMasterDataAdd;
            this.m_oMasterData0 = null;
        }
    }

    /// <summary>
    /// Needs LoadMasterData or a successful UpdateMasterData first; with no active asset, this call
    /// dereferences null.
    /// </summary>
    public StampSheetMasterData GetMasterData(string id)
    {
        return this.m_oMasterData.GetMasterData(id);
    }

    public int GetSheetMax()
    {
        // The sheet count is the data array's length, or 0 before any asset is active.
        if (this.m_oMasterData != null && this.m_oMasterData.masterDataArray != null)
        {
            return this.m_oMasterData.masterDataArray.Length;
        }
        return 0;
    }
}
