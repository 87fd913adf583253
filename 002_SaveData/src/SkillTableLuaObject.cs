/*
 * Holds Lua skill scripts in parallel key and script arrays, plus one common script. GetLuaScript
 * returns the script at the key's index. It returns null when either array is missing or empty, or
 * the lengths differ.
 */
using System;
using UnityEngine;

public class SkillTableLuaObject : ScriptableObject
{
	public string[] keys;
	
	public string[] luaScriptArray;
	
	public string commonLuaScript;
	
	public SkillTableLuaObject()
	{
	}
	
	public string GetLuaScript(string key)
	{
		if (this.keys != null && this.luaScriptArray != null && this.keys.Length > 0 && this.luaScriptArray.Length > 0 && this.keys.Length == this.luaScriptArray.Length)
		{
			int num = Array.IndexOf<string>(this.keys, key);
			if (num >= 0)
			{
				return this.luaScriptArray[num];
			}
		}
		return null;
	}
}
