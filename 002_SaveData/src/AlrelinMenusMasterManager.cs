/*
 * Follows the same pattern as the functions master: one lazily created instance reads the Lua
 * table AlrelinMenus.{key} and copies name, index and actionType into a new AlrelinMenusMasterData
 * on every call.
 */
using System;
using SLua;

public class AlrelinMenusMasterManager
{
	private static AlrelinMenusMasterManager instance;

	public static AlrelinMenusMasterManager GetInstance()
	{
		if ( instance == null )
		{
			instance = new AlrelinMenusMasterManager();
		}

		return instance;
	}

	/// <summary>
	/// Lua の AlrelinMenus.{key} から作る. テーブルが無い時は null.
	/// </summary>
	public AlrelinMenusMasterData GetMasterData( string key )
	{
		LuaTable table = MelteRen.GetInstance().luaContext.getTable( "AlrelinMenus." + key );
		if ( table == null )
		{
			Debug.LogError( "AlrelinMenusMasterManager GetMasterData table is null. key:" + key );
			return null;
		}

		AlrelinMenusMasterData masterData = new AlrelinMenusMasterData();
		// Pair order does not matter here, unrecognized keys are ignored, and missing ones leave
		// their defaults.
		foreach ( LuaTable.TablePair tablePair in table )
		{
			string name = tablePair.key.ToString();
			if ( name == "name" )
			{
				masterData.name = tablePair.value.ToString();
			}
			else if ( name == "index" )
			{
				masterData.index = Convert.ToInt32( tablePair.value );
			}
			else if ( name == "actionType" )
			{
				masterData.actionType = tablePair.value.ToString();
			}
		}

		return masterData;
	}
}
