/*
 * Asset that maps string keys to monster AI tables through two parallel arrays, plus one shared
 * Lua script.
 */
using UnityEngine;
using System;

public class MonsterAITableLuaObject : ScriptableObject
{

    public string[] keys;
    public MonsterAITableData[] monsterAITableDataArray;

    public string commonLuaScript;

    public MonsterAITableData GetLuaTableData(string key)
	{
		if (keys != null && monsterAITableDataArray != null &&
            keys.Length > 0 && monsterAITableDataArray.Length > 0 &&
            keys.Length == monsterAITableDataArray.Length) {
            // A key resolves only when both arrays are non-empty and equal in length; the first
            // matching key wins, and otherwise null is returned.
            int index = Array.IndexOf(keys, key);
            if (0 <= index) {
                return monsterAITableDataArray[index];
            }
        }

		return null;
	}
}
