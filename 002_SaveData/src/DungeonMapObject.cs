/*
 * Looks up a map string by key in parallel key and value arrays.
 */
using UnityEngine;

public class DungeonMapObject : ScriptableObject
{
	public string[] keys;
	public string[] values;
	
	public string GetMapDataString(string key)
	{
		int index = System.Array.IndexOf(keys, key);
		if( index >= 0 ){
			return values[index];
		}
		return null;
	}
}
