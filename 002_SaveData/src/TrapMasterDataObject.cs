/*
 * Asset holding trap records as two parallel arrays, the key at index i naming the record at index
 * i.
 */
using UnityEngine;

public class TrapMasterDataObject : ScriptableObject {
	public string[] masterDataKey;
	public TrapMasterData[] masterDataArray;

	public TrapMasterData GetMasterData(string id){
		// Lookup runs only when both arrays are non-empty and equal in length; otherwise null is
		// returned.
		if(this.masterDataKey != null && this.masterDataArray != null && this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0 && this.masterDataKey.Length == this.masterDataArray.Length){
			// The first matching key wins if keys repeat.
			int index = System.Array.IndexOf(this.masterDataKey, id);
			if(index >= 0){
				return this.masterDataArray[index];
			}
		}
		return null;
	}
	
}
