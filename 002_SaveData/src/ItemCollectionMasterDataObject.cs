/*
 * Stores item collection entries as two parallel arrays, so the entry for a key sits at the same
 * index as that key; a lookup returns null for an unknown key or unusable arrays.
 */
using System;
using UnityEngine;

public class ItemCollectionMasterDataObject : ScriptableObject
{
	public string[]					masterDataKey;
	public ItemCollectionMasterData[]	masterDataArray;
	
	public ItemCollectionMasterData GetMasterData(string id)
	{
		int masterIndex = GetMasterIndex(id);

		if(masterIndex >= 0)
		{
			return masterDataArray[masterIndex];
		}

		return null;
	}

	public int GetMasterIndex(string id)
	{
		// Both arrays must be non-null, non-empty and equal in length, or -1 is returned; with
		// duplicate keys, Array.IndexOf finds the first.
		if (masterDataKey != null && masterDataArray != null &&
		    masterDataKey.Length > 0 && masterDataArray.Length > 0 &&
		    masterDataKey.Length == masterDataArray.Length)
		{
			return Array.IndexOf(masterDataKey, id);
		}
		
		return -1;
	}
}
