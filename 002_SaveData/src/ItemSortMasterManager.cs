/*
 * Reads four Lua tables (item, weapon, protection and buy sort orders) from the Lua context into
 * string-to-int dictionaries kept on a lazily created shared instance. The dictionaries stay empty
 * until LoadItemSortMaster is called. Each pair's key and value are turned into text with ToString
 * and the value is parsed as an integer. Existing keys are overwritten and keys missing from the
 * tables are kept, so a second call merges into the old contents rather than replacing them.
 */
using System.Collections.Generic;

using SLua;

public class ItemSortMasterManager {
	public static ItemSortMasterManager instance = null;
	public Dictionary<string, int> itemSortMaster = new Dictionary<string, int>() ;
	public Dictionary<string, int> weaponSortMaster = new Dictionary<string, int>() ;
	public Dictionary<string, int> protectionSortMaster = new Dictionary<string, int>() ;	
	public Dictionary<string, int> buySortMaster = new Dictionary<string, int>() ;
	
	//生成＆初期化
	public ItemSortMasterManager()
	{
	
	}
	//Singleton用のGetInstance関数
	public static ItemSortMasterManager GetInstance( )
	{
		if(instance == null)
			instance = new ItemSortMasterManager();	

		return instance;
	}

	// Lua->テーブル取得
	public void LoadItemSortMaster( )
	{
		LuaTable itemLuaTableMaster = MelteRen.GetInstance().luaContext.getTable("ItemSort");
		LuaTable weaponLuaTableMaster = MelteRen.GetInstance().luaContext.getTable("WeaponSort");
		LuaTable protectionLuaTableMaster = MelteRen.GetInstance().luaContext.getTable("ProtectionSort");
		LuaTable buyLuaTableMaster = MelteRen.GetInstance().luaContext.getTable("BuySort");
		
		// int.Parse throws on text that is not an integer, which stops the load and leaves the
		// later tables unread.
		foreach(LuaTable.TablePair lt in itemLuaTableMaster){
			var key = lt.key.ToString();
			var val = lt.value.ToString();
			this.itemSortMaster[key] = int.Parse(val);
		}
		foreach(LuaTable.TablePair lt in weaponLuaTableMaster){
			var key = lt.key.ToString();
			var val = lt.value.ToString();
			this.weaponSortMaster[key] = int.Parse(val);
		}
		foreach(LuaTable.TablePair lt in protectionLuaTableMaster){
			var key = lt.key.ToString();
			var val = lt.value.ToString();
			this.protectionSortMaster[key] = int.Parse(val);
		}
        foreach (LuaTable.TablePair lt in buyLuaTableMaster)
        {
            var key = lt.key.ToString();
            var val = lt.value.ToString();
            this.buySortMaster[key] = int.Parse(val);
        }
    }
}
