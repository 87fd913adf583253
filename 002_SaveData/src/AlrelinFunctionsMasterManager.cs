/*
 * Builds AlrelinFunctionsMasterData records from Lua tables in MelteRen's Lua context, through one
 * shared instance that is created on first use. GetMasterData reads the global path
 * AlrelinFunctions.{key}, walks every key/value pair and copies the recognized fields into a new
 * object. Nothing is cached, so every call builds a fresh object.
 */
using System;
using SLua;

public class AlrelinFunctionsMasterManager
{
	private static AlrelinFunctionsMasterManager instance;

	public static AlrelinFunctionsMasterManager GetInstance()
	{
		if ( instance == null )
		{
			instance = new AlrelinFunctionsMasterManager();
		}

		return instance;
	}

	/// <summary>
	/// Lua の AlrelinFunctions.{key} から作る. テーブルが無い時は null.
	/// </summary>
	public AlrelinFunctionsMasterData GetMasterData( string key )
	{
		LuaTable table = MelteRen.GetInstance().luaContext.getTable( "AlrelinFunctions." + key );
		if ( table == null )
		{
			Debug.LogError( "AlrelinFunctionsMasterManager GetMasterData table is null. key:" + key );
			return null;
		}

		AlrelinFunctionsMasterData masterData = new AlrelinFunctionsMasterData();
		// Keys other than the six handled below are skipped, and a field whose key is absent keeps
		// its default of null or 0. A value that Convert.ToInt32 cannot convert throws here.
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
			else if ( name == "functionType" )
			{
				masterData.functionType = Convert.ToInt32( tablePair.value );
			}
			else if ( name == "menuType" )
			{
				masterData.menuType = Convert.ToInt32( tablePair.value );
			}
			else if ( name == "unlockLevel" )
			{
				masterData.unlockLevel = Convert.ToInt32( tablePair.value );
			}
		}

		return masterData;
	}
}
