/*
 * Asset holding treasure content tables as two parallel arrays, matching keys to tables by index.
 */
using UnityEngine;

public class TreasureContentsMasterDataObject : ScriptableObject {
	public string[] masterDataKey;
	public TreasureContentsMasterData[] masterDataArray;

	public TreasureContentsMasterData GetMasterData(string id){
		// Both arrays must be non-empty and equal in length, else null; repeated keys resolve to
		// the first match.
		if(this.masterDataKey != null && this.masterDataArray != null && this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0 && this.masterDataKey.Length == this.masterDataArray.Length){
			int index = System.Array.IndexOf(this.masterDataKey, id);
			if(index >= 0){
				return this.masterDataArray[index];
			}
		}
		return null;
	}
}
