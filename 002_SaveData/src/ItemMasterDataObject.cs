/*
 * Stores item master entries as parallel key and data arrays and finds an entry by the index of
 * its id. It can also search the data array for the item whose repair material matches a given id.
 */
using System;
using UnityEngine;
using System.Linq;

public class ItemMasterDataObject : ScriptableObject 
{
	public string[] masterDataKey;
	public ItemMasterData[] masterDataArray;

	public ItemMasterData GetMasterData(string id) 
	{
		int masterIndex = this.GetMasterIndex(id);

		if(masterIndex >= 0) {
			return this.masterDataArray[masterIndex];
		}
		
		return null;
	}

	/// <summary>
	/// Needs both arrays non-null, non-empty and equal in length; otherwise it returns -1, which
	/// GetMasterData turns into null.
	/// </summary>
	public int GetMasterIndex(string id)
	{
		if (masterDataKey != null && masterDataArray != null &&
		    masterDataKey.Length > 0 && masterDataArray.Length > 0 &&
		    masterDataKey.Length == masterDataArray.Length) {
			return Array.IndexOf (masterDataKey, id);
		} else {
			return -1;
		}
	}

	// 壊れている状態であるときの、修理に必要な素材ID(brokenMaterialID)が一致するものを、ItemMasterDataから探し出して返す
	public ItemMasterData GetBaseItemMasterData(string brokenMaterialID)
	{
		// Scans the array in order and returns the first match, or null when none matches.
		return masterDataArray.Where( data=>(data.brokenMaterialID == brokenMaterialID) ).FirstOrDefault();
	}
}
