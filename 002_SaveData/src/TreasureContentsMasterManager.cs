/*
 * Looks up treasure content tables and resolves item IDs through them. The add asset given to
 * UpdateMasterDataObjectAdd is searched before the asset loaded by LoadMasterData, and the shared
 * table instance is returned without copying. GetContentsID and GetMainContentsID look up only
 * item IDs containing "TreasureContents_"; any other ID, or one with no table, comes back
 * unchanged, so callers can pass ordinary item IDs through.
 */
using System;

public class TreasureContentsMasterManager {
	private static TreasureContentsMasterManager instance = null;

	private TreasureContentsMasterDataObject masterDataObject = null;
	private TreasureContentsMasterDataObject masterDataObjectAdd = null;

	public static TreasureContentsMasterManager GetInstance() {
		if(TreasureContentsMasterManager.instance == null){
			TreasureContentsMasterManager.instance = new TreasureContentsMasterManager();
		}
		return TreasureContentsMasterManager.instance;
	}

	public void LoadMasterData(){
		this.masterDataObject = UnityEngine.Resources.Load<TreasureContentsMasterDataObject>("ScriptableObject/TreasureContents/TreasureContentsMasterDataObject");
	}

	public void UpdateMasterDataObjectAdd(TreasureContentsMasterDataObject obj){		
		this.masterDataObjectAdd = obj;
	}

	public TreasureContentsMasterData GetMasterData(string id){
		TreasureContentsMasterData masterData = this.masterDataObjectAdd == null ? null : this.masterDataObjectAdd.GetMasterData(id);
		if(masterData == null){
			masterData = this.masterDataObject.GetMasterData(id);
			// A missing table is logged and null is returned.
			if(masterData == null) { UnityEngine.Debug.LogError("TreasureContentsMasterManager GetMasterData master is null. id:" + id); }
		}
		return masterData;
	}

	/// <summary>
	/// 中身から抽選して返します、ただし、宝箱ではない場合は中身を返します
	/// </summary>
	/// <returns></returns>
	public string GetContentsID(string itemID, string removeContentsID = null){
		// Contains, not StartsWith, so the marker may appear anywhere in the ID.
		if(itemID.Contains ("TreasureContents_")) {
			TreasureContentsMasterData masterData = this.GetMasterData (itemID);
			if (masterData != null) {
				return masterData.GetContentsID(removeContentsID);
			}
		}
		return itemID;
	}

	/// <summary>
	/// 抽選対象外の中身のアイテムIDを返します
	/// </summary>
	/// <returns></returns>
	public string GetMainContentsID(string itemID){
		if(itemID.Contains ("TreasureContents_")) {
			TreasureContentsMasterData masterData = this.GetMasterData (itemID);
			if (masterData != null) {
				// The first entry in the table, which is never drawn at random.
				return masterData.GetMainContentsID();
			}
		}
		return itemID;
	}
}
