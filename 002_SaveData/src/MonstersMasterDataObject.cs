/*
 * Finds a monster record by id using two parallel arrays that share positions. It returns null if
 * either array is missing or empty, if their lengths differ, or if the id is absent.
 */
using UnityEngine;
using System;

public class MonstersMasterDataObject : ScriptableObject
{
	public	string[]				masterDataKey;
	public	MonsterMasterData[]		masterDataArray;

	public MonstersMasterDataObject() {}
	
	// IDから該当モンスターデータのみを返す
	public	MonsterMasterData	GetMasterData(string id){
		
		if(this.masterDataKey == null || this.masterDataArray == null || this.masterDataKey.Length <= 0 || this.masterDataArray.Length <= 0 || this.masterDataKey.Length != this.masterDataArray.Length){
			return null;
		}
		
		int index = Array.IndexOf(this.masterDataKey, id);
		if(index >= 0){
			return this.masterDataArray[index];
		}

		//データが見つからなかった
		return null;
	}
}
