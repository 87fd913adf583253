/*
 * A ScriptableObject asset holding parallel arrays in which masterDataKey[i] names
 * masterDataArray[i]. Lookups run only when both arrays are non-null, non-empty and of equal
 * length; otherwise GetMasterData returns null and the list lookup returns an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class DungeonsMasterDataObject : ScriptableObject
{
	public string[]	masterDataKey;
	public DungeonsMasterData[]	masterDataArray;

	public DungeonsMasterData GetMasterData( string id )
	{
		if ( this.masterDataKey != null && this.masterDataArray != null &&
			this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0 &&
			this.masterDataKey.Length == this.masterDataArray.Length )
		{
			// This is a linear search, so if a key appears twice the first match wins.
			int index = Array.IndexOf( this.masterDataKey, id );
			if ( index >= 0 )
			{
				return this.masterDataArray[index];
			}
		}

		return null;
	}

	public List<DungeonsMasterData> GetReferenceDungeonMasterDataList( string referenceDungeonID )
	{
		List<DungeonsMasterData> list = new List<DungeonsMasterData>();

		if ( this.masterDataKey != null && this.masterDataArray != null &&
			this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0 &&
			this.masterDataKey.Length == this.masterDataArray.Length )
		{
			// Filters on each record's referenceDungeonID field; the key array is not consulted
			// here.
			list = this.masterDataArray.Where(x => x.referenceDungeonID == referenceDungeonID).ToList();
		}

		return list;
	}
}
