/*
 * Asset that stores monster groups in an array parallel to the group ID keys, and looks a group up
 * by ID.
 */
using UnityEngine;
using System;

// ================================================================ //
/// <summary>
/// MonsterGroupMasterDataObject.
/// </summary>
public class MonsterGroupMasterDataObject : ScriptableObject
{
	public string[] masterDataKey;//group_id
	public MonsterGroupMasterData[] masterDataArray;


	public MonsterGroupMasterData GetMasterData( string id ) {
		if (
			masterDataKey != null &&
			masterDataArray != null &&
			masterDataKey.Length > 0 &&
			masterDataArray.Length > 0 &&
			masterDataKey.Length == masterDataArray.Length
		) {
			// Returns null unless both arrays are non-empty and the same length, and also when the
			// ID is absent.
			int index = Array.IndexOf(masterDataKey , id );
			if (index >= 0) {
				return masterDataArray[index];
			}
		}
		return null;
    }
}
