/*
 * A singleton that reads the Lua table "EnhanceLevels" into a nested dictionary mapping group key
 * to id to integer level. LoadEnhanceLevelMaster must be called before master holds any data.
 */
using UnityEngine;
using SLua;
using System.Collections.Generic;

public class EnhanceLevelMasterManager
{
	public static EnhanceLevelMasterManager	instance;
	
	public Dictionary<string, Dictionary<string, int>> master = new Dictionary<string, Dictionary<string, int>>();
	
	public static EnhanceLevelMasterManager GetInstance()
	{
		if ( instance == null )
		{
			instance = new EnhanceLevelMasterManager();
		}
		
		return instance;
	}
	
	public void LoadEnhanceLevelMaster()
	{
		LuaTable tableLang = MelteRen.GetInstance().luaContext.getTable("EnhanceLevels");

		foreach ( LuaTable.TablePair pair in tableLang )
		{
			string	group = pair.key.ToString();
			LuaTable tableLevel = pair.value as LuaTable;

			// On reload, each group's inner dictionary is replaced, so ids removed from Lua
			// disappear; groups no longer in Lua stay.
			this.master[group] = new Dictionary<string, int>();

			foreach ( LuaTable.TablePair pair2 in tableLevel )
			{
				string	id = pair2.key.ToString();
				// Each value is parsed from its string form, so a non-integer value throws
				// FormatException.
				int		lv = int.Parse( pair2.value.ToString() );

				this.master[group][id] = lv;
			}
		}
	}
}
