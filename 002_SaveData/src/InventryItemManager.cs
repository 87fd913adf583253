/*
 * Tracks per-item flags on the player's saved items (equipped, new, enhancement base, enhancement
 * material) and answers queries about them through string arguments. Nearly every call looks the
 * item up by its unique id with SaveDataManager's PlayerParams.userItems.SearchItemByUid, then
 * reads or writes the returned UserItem, where an int flag of 1 means set. Setters parse their
 * string value with int.Parse, so a non-numeric value throws FormatException. The class also turns
 * saved enhancement experience into a 0–1 progress ratio using EnhanceLevelMasterManager
 * thresholds, and pairs equipped unique ids with their master ids.
 */
using System.Collections.Generic;
using SaveData;
using SLua;

public class InventryItemManager {
	public const int RARE_ALERT_NUM = 3;
	public static InventryItemManager instance;

	public Dictionary<string, LuaTable> userItems = new Dictionary<string, LuaTable>();
	public Dictionary<string, string> userItemRefs = new Dictionary<string, string>();

	public InventryItemManager() {

	}

	/// <summary>
	/// Creates the shared instance on first call and returns that same object on later calls.
	/// </summary>
	public static InventryItemManager GetInstance()
	{
		if(instance == null)
		{
			instance = new InventryItemManager();
		}
		return instance;
	}

	/// <summary>
	/// itemid is not used; only id selects the item, and IsEquiped treats only a parsed value of 1
	/// as equipped.
	/// </summary>
	public void UpdateEquipement(string itemid, string id, string equiped)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		item.equiped = int.Parse (equiped);
	}

	public bool IsEquiped(string id)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		if (item.equiped == 1) {
			return true;
		}
		return false;
	}



	public void UpdateNewIcon(string id)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		item.isNew = 0;
	}

	public string GetNewIcon(string id)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		// Returns the raw flag as text, such as "1" or "0", rather than a bool like IsNew.
		return item.isNew.ToString();
	}

	public bool IsNew(string id)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		if (item.isNew == 1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears the item's own equipped flag first, then removes every matching unique id from
	/// PlayerParams.equipedItems, so both records agree afterward.
	/// </summary>
	public void RemoveItemEquipement(string actualID)
	{
		this.UpdateEquipement (string.Empty, actualID, "0");

		var removeElement = SaveDataManager.GetInstance().PlayerParams.equipedItems;
		for(int i = 0; i < removeElement.Count; i ++)
		{
			if (removeElement [i] == actualID) {
				SaveDataManager.GetInstance().PlayerParams.removeEquipedItems (removeElement [i]);
			}
		}
	}

	public void UpdateEnhanceBase(string itemid, string id, string sbase)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		item.isBase = int.Parse (sbase);
	}

	public bool IsEnhanceBase(string id)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		if (item.isBase == 1) {
			return true;
		}
		return false;
	}

	public void UpdateEnhanceMaterial(string itemid, string id, string material)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		item.isMaterial = int.Parse (material);
	}

	public bool IsMaterial(string id)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		if (item.isMaterial == 1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Writes isBase, the same flag as UpdateEnhanceBase, so an item marked for sale also reads as
	/// an enhancement base and IsSell and IsEnhanceBase always agree.
	/// </summary>
	public void UpdateSell(string itemid, string id, string sbase)
	{
		this.UpdateEnhanceBase (itemid, id, sbase);
	}

	public bool IsSell(string id)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		if (item.isBase == 1) {
			return true;
		}
		return false;
	}

	void AbstractUpdateUserItem (string itemid, string id, string key, string val)
	{
	}

	public UserItem GetUserItemsTableByCategory(string cat, string itemid, string id)
	{
		return SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
	}

	public UserItem GetUserItemsTable(string itemid, string id)
	{
		return SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
	}

	/// <summary>
	/// Returns an empty string instead of failing when no saved item has this unique id, which lets
	/// callers test with string.IsNullOrEmpty.
	/// </summary>
	public string GetItemIDFromUserItems(string id){
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		if (item == null) {
			return string.Empty;
		}
		return item.id;
	}

	public bool HasItem(string itemid)
	{
		return false;
	}

	public bool HasItem2(string itemid)
	{
		return SaveDataManager.GetInstance ().PlayerParams.userItems.hasItem (itemid);
	}

	/// <summary>
	/// Looks up the saved item and passes it on with the optional level override; eexp and elv keep
	/// their defaults because a found item supplies its own values.
	/// </summary>
	public float GetEnhanceExpBarValue(string itemid, string id, int lv = 0)
	{
		UserItem table = GetUserItemsTable (itemid, id);
		float result = GetEnhanceExpBarValueFromTable (table, itemid, lv);
		return result;
	}

	/// <summary>
	/// Saved EnhanceLevel is shifted up by one to get the level whose threshold is the next target;
	/// lv, when non-zero, replaces that level. Example: stored level 2 gives level 3, reads
	/// thresholds level_3 = 250 and level_2 = 100, and exp 160 yields (160 - 100) / (250 - 100) =
	/// 0.4. At level 1 the ratio is exp divided by the level_1 threshold. The level is capped at
	/// 50, and the result is clamped to the range 0 to 1.
	/// </summary>
	public float GetEnhanceExpBarValueFromTable(
		UserItem table,
		string itemid,
		int lv = 0,
		int eexp = 0,
		int elv = 0)
	{
		EquipmentsMasterData equipmentsMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemid);
		string enhanceLevelType = equipmentsMasterData.enhanceLevelType;
		
		int exp;
		int level;
		if (table != null)
		{
			exp = table.EnhanceExp;
			level = table.EnhanceLevel + 1;
		}
		else
		{
			exp = eexp;
			level = elv + 1;
		}
		if (lv != 0)
		{
			level = lv;
		}
		// A level of 0 only arises when the stored level is -1; it is lifted to 1 so the "level_1"
		// row is read.
		if (lv == 0 && level == 0)
		{
			level = 1;
		}
		if (level >= 50)
		{
			level = 50;
		}
		int levelExp = EnhanceLevelMasterManager.GetInstance().master["level_" + level][enhanceLevelType];
		float ratio = (float)exp / (float)levelExp * 1f;
		if (level >= 2)
		{
			int prevLevelExp = EnhanceLevelMasterManager.GetInstance().master["level_" + (level - 1)][enhanceLevelType];
			ratio = (float)(exp - prevLevelExp) / (float)(levelExp - prevLevelExp) * 1f;
		}
		if (ratio < 0f)
		{
			ratio = 0f;
		}
		if (ratio >= 1f)
		{
			ratio = 1f;
		}
		return ratio;
	}

	public string GetItemID(string id)
	{
		UserItem item =  SaveDataManager.GetInstance ().PlayerParams.userItems.SearchItemByUid (id);
		return item.id;
	}
	
	public string GetActualItemID(string itemid)
	{
		return string.Empty;
	}

	//はらへりアドベンチャー用
	public List<string> GetActualItemIDs(List<string> itemid)
	{
		List<string> table = new List<string>();
		return table;
	}

	public List<int> GetActualItemIDs2(List<string> itemid)
	{
		return SaveDataManager.GetInstance ().PlayerParams.userItems.GetActualItemIDs (itemid);
	}

	/// <summary>
	/// Builds one entry per equipped unique id, in the order of PlayerParams.equipedItems, pairing
	/// the master item id with that unique id.
	/// </summary>
	public List<InventryItemData> GetEquipedItems(){
		List<InventryItemData> tmp = new List<InventryItemData>();
		var equipedItems = SaveDataManager.GetInstance().PlayerParams.equipedItems;
		for(int i = 0; i < equipedItems.Count; i ++)
		{
			InventryItemData item = new InventryItemData();
			item.id = this.GetItemID(equipedItems[i]);
			item.actualID = equipedItems[i];
			tmp.Add (item); 
		}
		return tmp;
	}

	// 強化ベース・素材の状態をすべてリセットする
	public void ResetAllBaseAndMaterial() 
	{
		SaveDataManager.GetInstance().PlayerParams.resetAllBase();
		SaveDataManager.GetInstance().PlayerParams.resetAllMaterial();
	}
}
