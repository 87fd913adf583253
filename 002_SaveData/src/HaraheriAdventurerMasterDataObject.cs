/*
 * Keeps master entries in two parallel arrays, so masterDataKey[i] names masterDataArray[i].
 * GetMasterData finds the first matching key with Array.IndexOf and returns null unless both
 * arrays are non-empty and equal in length.
 */
using UnityEngine;

/// <summary>
/// マスターデータ.
/// </summary>
public class HaraheriAdventurerMasterDataObject : ScriptableObject
{
	[SerializeField]public string[]				masterDataKey 	= null;
	[SerializeField]public HaraheriAdventurerMasterData[] masterDataArray = null;

	/**
	 * 特定モンスターのデータを探す.
	 */
	public HaraheriAdventurerMasterData GetMasterData(string id)
	{
		if(this.masterDataKey != null && this.masterDataArray != null 
		   && this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0
		   && this.masterDataKey.Length == this.masterDataArray.Length)
		{
			int indexFind = System.Array.IndexOf(this.masterDataKey, id);
			if(indexFind >= 0)
			{
				return this.masterDataArray[indexFind];
			}
		}
		return null;
	}

	/**
	 * シンプルなデータの判定
	 */
	public bool IsValid()
	{
		// Checks only that both arrays are non-empty; unlike GetMasterData, it does not compare
		// their lengths.
		return (this.masterDataKey.Length > 0 && this.masterDataArray.Length > 0);
	}
}
