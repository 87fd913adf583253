/*
 * For a dungeon ID, builds the lists of visible and invisible detail entries read from the Lua
 * tables DungeonsDetail.<id>.Visible and DungeonsDetail.<id>.InVisible.
 */
using System.Collections.Generic;
using SLua;

/// <summary>
/// ダンジョン詳細情報画面用マネージャー
/// </summary>
public class DungeonDetailMasterData
{

	private List<string> _visibleList;
	private List<string> _invisibleList;

	public DungeonDetailMasterData( List<string> vli, List<string> ivli )
	{
		_visibleList = vli;
		_invisibleList = ivli;		
	}

	/// <summary>
	/// Returns the stored list itself, so a caller that changes it changes this object.
	/// </summary>
	public List<string> visibleList{ get{ return _visibleList; } }
	public List<string> invisibleList{ get{ return _invisibleList; } }
}

public class DungeonDetailMasterManager
{
	public static DungeonDetailMasterManager instance;	
	
	public static DungeonDetailMasterManager GetInstance()
	{
		if( instance == null ) {
			instance = new DungeonDetailMasterManager();
		}
		return instance;
	}
	
	/// <summary>
	/// Reads both tables fresh on every call, with no cache, and adds each value's string form in
	/// the order the table is iterated.
	/// </summary>
	public DungeonDetailMasterData GetMasterData(string id)
	{
		LuaTable visibleLt =  MelteRen.GetInstance().luaContext.getTable("DungeonsDetail."+id+".Visible");
		LuaTable invisibleLt =  MelteRen.GetInstance().luaContext.getTable("DungeonsDetail."+id+".InVisible");

		List<string> tmpVisibleList = new List<string>();
		List<string> tmpInVisibleList = new List<string>();

		foreach (LuaTable.TablePair v in visibleLt) {
			string dd = v.value.ToString();
			tmpVisibleList.Add(dd);
		}

		foreach (LuaTable.TablePair iv in invisibleLt) {
			string dd = iv.value.ToString();
			tmpInVisibleList.Add(dd);
		}
		return new DungeonDetailMasterData(tmpVisibleList, tmpInVisibleList);
	}

	
}
