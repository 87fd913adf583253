/*
 * Holds one map data object set from outside and looks up map data strings by name through it;
 * lookups return null until an object is set.
 */
using UnityEngine;

public class DungeonMapManager
{
	private static DungeonMapManager instance;
	private DungeonMapObject dungeonMapObjectAdd;
	
	public static DungeonMapManager GetInstance()
	{
		if(instance == null)
		{
			instance = new DungeonMapManager();
		}
		return instance;
	}
	
	public void SetDungeonMapObjectAdd(DungeonMapObject obj)
	{
		dungeonMapObjectAdd = obj;
	}
	
	public string GetMapDataString(string mapname)
	{
		if( dungeonMapObjectAdd != null ){
			return dungeonMapObjectAdd.GetMapDataString(mapname);
		}
		return null;
	}
	
}
