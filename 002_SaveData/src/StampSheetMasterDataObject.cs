/*
 * Stores stamp sheets as parallel ID and data arrays. GetMasterData returns the entry at the ID's
 * index. It returns null unless IsValid confirms that both arrays exist, are non-empty and have
 * equal length.
 */
using System;
using UnityEngine;

public class StampSheetMasterDataObject : ScriptableObject
{
	public string[] masterDataKey;
	
	public StampSheetMasterData[] masterDataArray;
	
	public StampSheetMasterDataObject()
	{
	}
	
	public StampSheetMasterData GetMasterData(string id)
	{
		if (this.IsValid())
		{
			int num = Array.IndexOf<string>(this.masterDataKey, id);
			if (num >= 0)
			{
				return this.masterDataArray[num];
			}
		}
		return null;
	}
	
	public bool IsValid()
	{
		return this.masterDataKey != null && this.masterDataArray != null && this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0 && this.masterDataKey.Length == this.masterDataArray.Length;
	}
}
