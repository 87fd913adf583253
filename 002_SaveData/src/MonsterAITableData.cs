/*
 * Serializable pair of a Lua script and the skill IDs it needs.
 */
using UnityEngine;

[System.Serializable]
public class MonsterAITableData
{
	public string luaScript;
    public string[] necessarySkillIDs;
}
