/*
 * Loads enhancement-matrix tables from the Lua context into four nested dictionaries, one per
 * equipment category (Weapon, Shield, Armor, Helmet), keyed first by matrix type and then by level
 * key. It also computes an item's enhanced stats by adding one level's Lua values to the base
 * stats from EquipmentsMasterManager. GetInstance lazily creates the one shared instance.
 * LoadEnhanceMatrixMaster must run before GetEnhanceMatrixLevelData, which reads only the
 * dictionaries. GetMasterData reads the Lua table directly by dotted path, so it does not depend
 * on that load.
 */
using System;
using System.Collections.Generic;
using SLua;
public class EnhanceMatrixMasterManager
{
    public static EnhanceMatrixMasterManager instance;
    
    /// <summary>
    /// 武器強化行列マスターデータリスト
    /// </summary>
    public Dictionary<string, Dictionary<string, LuaTable>> weaponEnhanceMatrixMaster = new Dictionary<string, Dictionary<string, LuaTable>>();
    
    /// <summary>
    /// 盾強化行列マスターデータリスト
    /// </summary>
    public Dictionary<string, Dictionary<string, LuaTable>> shieldEnhanceMatrixMaster = new Dictionary<string, Dictionary<string, LuaTable>>();
    
    /// <summary>
    /// 鎧強化行列マスターデータリスト
    /// </summary>
    public Dictionary<string, Dictionary<string, LuaTable>> armorEnhanceMatrixMaster = new Dictionary<string, Dictionary<string, LuaTable>>();
    
    /// <summary>
    /// 頭強化行列マスターデータリスト
    /// </summary>
    public Dictionary<string, Dictionary<string, LuaTable>> helmetEnhanceMatrixMaster = new Dictionary<string, Dictionary<string, LuaTable>>();

	public static EnhanceMatrixMasterManager GetInstance()
	{
		if(instance == null)
		{
			instance = new EnhanceMatrixMasterManager();
		}
		return instance;
	}
	
    public void LoadEnhanceMatrixMaster()
    {
        // Each category table maps a matrix type to a table of level entries; the four loops below
        // copy that two-level shape unchanged.
        var weapon_data = MelteRen.GetInstance().luaContext.getTable("EnhanceMatrix.Weapon");
        var sh_data = MelteRen.GetInstance().luaContext.getTable("EnhanceMatrix.Shield");
        var arm_data = MelteRen.GetInstance().luaContext.getTable("EnhanceMatrix.Armor");
        var he_data = MelteRen.GetInstance().luaContext.getTable("EnhanceMatrix.Helmet");
        
        foreach(LuaTable.TablePair pair in weapon_data)
        {
            string weaponkey = pair.key.ToString();
            // A fresh inner dictionary replaces any earlier one for this key, so calling the load
            // again rebuilds each type present in the Lua data. Types that are no longer present
            // keep their old entries.
            weaponEnhanceMatrixMaster[weaponkey] = new Dictionary<string, LuaTable>();
            
            // The per-type value is read as a LuaTable whose own keys (level keys) map to the
            // per-level stat tables stored below.
            LuaTable WeaponkeyTable = pair.value as LuaTable;
            foreach(LuaTable.TablePair pair2 in WeaponkeyTable)
            {
                string weaponEvolvedKey = pair2.key.ToString();
                LuaTable weaponEvolvedKeyTable = pair2.value as LuaTable;
                weaponEnhanceMatrixMaster[weaponkey][weaponEvolvedKey] = weaponEvolvedKeyTable;
            }
        }
        
        foreach(LuaTable.TablePair pair in sh_data)
        {
            string shieldkey = pair.key.ToString();
            shieldEnhanceMatrixMaster[shieldkey] = new Dictionary<string, LuaTable>();
            
            LuaTable shieldkeyTable = pair.value as LuaTable;
            foreach(LuaTable.TablePair pair2 in shieldkeyTable)
            {
                string shieldEvolvedKey = pair2.key.ToString();
                LuaTable shieldEvolvedKeyTable = pair2.value as LuaTable;
                shieldEnhanceMatrixMaster[shieldkey][shieldEvolvedKey] = shieldEvolvedKeyTable;
            }
        }
        
        foreach(LuaTable.TablePair pair in arm_data)
        {
            string armorkey = pair.key.ToString();
            armorEnhanceMatrixMaster[armorkey] = new Dictionary<string, LuaTable>();
            
            LuaTable armorkeyTable = pair.value as LuaTable;
            foreach(LuaTable.TablePair pair2 in armorkeyTable)
            {
                string armorEvolvedKey = pair2.key.ToString();
                LuaTable armorEvolvedKeyTable = pair2.value as LuaTable;
                armorEnhanceMatrixMaster[armorkey][armorEvolvedKey] = armorEvolvedKeyTable;
            }
        }
        
        foreach(LuaTable.TablePair pair in he_data)
        {
            string helmetkey = pair.key.ToString();
            helmetEnhanceMatrixMaster[helmetkey] = new Dictionary<string, LuaTable>();
            
            LuaTable helmetkeyTable = pair.value as LuaTable;
            foreach(LuaTable.TablePair pair2 in helmetkeyTable)
            {
                string helmetEvolvedKey = pair2.key.ToString();
                LuaTable helmetEvolvedKeyTable = pair2.value as LuaTable;
                helmetEnhanceMatrixMaster[helmetkey][helmetEvolvedKey] = helmetEvolvedKeyTable;
            }
        }
    }
    
    /// <summary>
    /// 指定catのマスターデータ取得
    /// </summary>
    public LuaTable GetEnhanceMatrixLevelData(string cat, string type, string level)
    {
	    LuaTable strTable = null;
		switch(cat)
		{
			//! 武器
			case "Weapon":
				strTable = weaponEnhanceMatrixMaster[type][level];
			break;
			
			//! 盾
			case "Shield":
				strTable = shieldEnhanceMatrixMaster[type][level];
			break;
			
			//! 鎧
			case "Armor":
				strTable = armorEnhanceMatrixMaster[type][level];
			break;
			
			//! 頭
			case "Helmet":
				strTable = helmetEnhanceMatrixMaster[type][level];
			break;
    
		}
	    return strTable;
	}
	
	/// <summary>
	/// Returns the base stats of the equipment id with one enhancement level's modifiers added to
	/// them.
	/// </summary>
	public EnhanceMatrixMasterData GetMasterData(string id, string elv)
    {
		EquipmentsMasterManager emm = EquipmentsMasterManager.GetInstance();
		EquipmentsMasterData itemMasterData = emm.GetMasterData(id);
		
		string EnhanceCat = "Weapon"; //頭とか盾とか鎧とか武器
		// The category is the text before the first underscore: "Shield_001" gives "Shield". An ID
		// such as "Sword_01", whose prefix is none of the four categories, falls back to "Weapon".
		string[] splitid = id.Split(new Char[]{'_'});
		if(splitid[0] == "Weapon" || splitid[0] == "Shield" || splitid[0] == "Armor" || splitid[0] == "Helmet")
		{
			EnhanceCat = splitid[0];
		}
		else
		{
			EnhanceCat = "Weapon";
		}
		
		// With elv "3", this builds a path such as
		// "EnhanceMatrix.Shield.<enhanceMatrixType>.level_3", so level keys in the Lua data carry
		// a "level_" prefix.
		LuaTable masterdata = MelteRen.GetInstance().luaContext.getTable("EnhanceMatrix."+EnhanceCat+"."+itemMasterData.enhanceMatrixType+".level_"+elv);
		int hp = itemMasterData.hp;
		int atk = itemMasterData.atk;
		int def = itemMasterData.def;
		int speed = itemMasterData.speed;
		int accuracy = itemMasterData.accuracy;
		int luck = itemMasterData.luck;
		int guard = itemMasterData.guard;
	        // Only the seven known stat names are applied and other keys are ignored. For example,
	        // base atk 120 with an entry atk=15 gives 135. int.Parse throws if a value's text is
	        // not an integer.
	        foreach(LuaTable.TablePair pair in masterdata)
	        {
				string StatuName = pair.key.ToString();
				string alteration = pair.value.ToString();
				if(StatuName == "hp")
				{
					hp += int.Parse(alteration);
				}
				else if(StatuName == "atk")
				{
					atk += int.Parse(alteration);
				}
				else if(StatuName == "def")
				{
					def += int.Parse(alteration);
				}
				else if(StatuName == "speed")
				{
					speed += int.Parse(alteration);
				}
				else if(StatuName == "accuracy")
				{
					accuracy += int.Parse(alteration);
				}
				else if(StatuName == "luck")
				{
					luck += int.Parse(alteration);
				}
				else if(StatuName == "guard")
				{
					guard += int.Parse(alteration);
				}
			}
	        
		return new EnhanceMatrixMasterData(hp, atk, def, speed, accuracy, luck, guard);
	}
}
