/*
 * Builds the sell screen's grid of protection items (shields, armor, helmets) from the player's
 * saved items and fills reusable grid buttons with icons, rarity, sell price and equip/sell marks.
 * UpdateItemView turns each saved item into an InventryItemData, puts unequipped items first in
 * sort order with equipped items after them, and maps every grid position key "x_y" to an item
 * index or -1. UpdateScrollContents then walks the children, looks up each child's position key,
 * and either fills it through UpdateItemObj or blanks it through UpdateItemNone. Selecting or
 * deselecting a button reports to the SellSetItemView, which calls back here to clear sell marks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class SellProtectionView : BaseItemView
{
	/// <summary>
	/// Key under which the chosen sort type is saved in the player's inventory sort settings.
	/// </summary>
	public const string SAVE_DATA_SORT_INDEX_KEY = "SP";


	//-----------------------------------------

	public enum eSortType
	{
		/// <summary>
		/// SortItem steps through these values in declaration order and wraps back to None, so any
		/// new value changes the cycle.
		/// </summary>
		None = 0,
		Perform,
		Rare,
		LatestFirst
	};

	public int id = 0;

	public GameObject sellSetItemView;
	/// <summary>
	/// Holds the count of unequipped items only; equipped items are appended after it is set.
	/// </summary>
	public int itemNum = 0;
	public eSortType sortType = eSortType.None;

	//------------------------------------------

	public UIScrollView uiScrollView;

	//------------------------------------------

	SellSetItemView _sellSetItemView;
	/// <summary>
	/// Grid child objects laid out on the first build; entries are nulled and cleared by
	/// RemoveAllItems.
	/// </summary>
	List<GameObject> _ilist;
	List<InventryItemData> _iiList;
	/// <summary>
	/// Buttons by category (helmet, armor, shield), keyed by the item's "category_time" id; filled
	/// only as UpdateItemObj draws buttons.
	/// </summary>
	Dictionary<string, InventoryItemViewBtns> _hDict;
	Dictionary<string, InventoryItemViewBtns> _aDict;
	Dictionary<string, InventoryItemViewBtns> _sDict;
	int _sortCount = 0;

	int _totalItemNum = 0;
	float _cellW = 0.0f;
	float _cellH = 0.0f;
	bool _isInitaialized = false;
	/// <summary>
	/// Maps a child's position string "x_y" to an index into _iiList, or -1 for an empty slot.
	/// </summary>
	Dictionary<string, int> _itemIndexes;
	/// <summary>
	/// Equipped item ids in "category_time" form, compared with each item in UpdateItemView.
	/// </summary>
	string _shieldID = string.Empty;
	string _armorID = string.Empty;
	string _helmetID = string.Empty;

	/// <summary>
	/// Indexed by (int)sortType; Initialize fills only the first four entries, one for each
	/// eSortType value.
	/// </summary>
	string[] _sortTypeName = new string[6];

	/// <summary>
	/// Reads the equipped ids before the first UpdateItemView, because that call compares against
	/// them to mark equipped items.
	/// </summary>
	public void  Initialize()
	{
		_sortTypeName[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_001",true);
		_sortTypeName[1] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_002",true);
		_sortTypeName[2] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_004",true);
		_sortTypeName[3] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_016",true);
		
		_sellSetItemView = sellSetItemView.GetComponent<SellSetItemView>();
		
		_shieldID = SaveDataManager.GetInstance().PlayerParams.shieldActualID;
		_armorID = SaveDataManager.GetInstance().PlayerParams.armorActualID;
		_helmetID = SaveDataManager.GetInstance().PlayerParams.helmetActualID;
		
		// Cleared so that UpdateItemView lays out the children and wires the drag scroll views on
		// this pass.
		_isInitaialized = false;
		UpdateItemView(0.02f, 0.01f);
		uiScrollView = GetScrollView(gameObject);
		gameObject.GetComponent<ScrollManager>().scrollContainer = uiScrollView.gameObject;
		gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
	}
	
	/// <summary>
	/// Rebuilds the item list, slot layout and index map from save data, then redraws the grid;
	/// delay is not read here.
	/// </summary>
	public void  UpdateItemView(float delay = 0.0f, float wait = 0.0f, bool isEvo = false)
	{
		RemoveAllItems();
		
		_cellW = gameObject.GetComponent<UIGrid>().cellWidth;
		_cellH = gameObject.GetComponent<UIGrid>().cellHeight;
		
		_iiList = new List<InventryItemData>();
		
		if (_itemIndexes != null) {
			_itemIndexes.Clear();
		}
		
		_itemIndexes = new Dictionary<string, int>();
		
		List<InventryItemData> equipedItems = new List<InventryItemData>();
		
		// The saved id is split on "_" and its first segment is taken as the category for enhance
		// lookups and for ids.
		string[] sp = new string[]{"_"};
		
		List<SaveData.UserItem> ues = SaveDataManager.GetInstance().PlayerParams.userItems.GetUserProtectItem();
		
		for(int i = 0;i < ues.Count;i++){
			SaveData.UserItem ue = ues[i];
			
			string id = ue.id.ToString();
			string level = ue.EnhanceLevel.ToString();
			string time = ue.time.ToString();
			
			string[] splitStrs = id.Split(sp,StringSplitOptions.None);
			
			EquipmentsMasterData emd = EquipmentsMasterManager.GetInstance().GetMasterData(id);
			
			int protectionMasterIndex = EquipmentsMasterManager.GetInstance().GetMasterIndex(id);
			
			int def = 0;
			
			// Level "0" uses the master def; any other level uses the matrix def plus the master
			// def, e.g. matrix def 5 with master def 10 gives 15.
			if (level != "0") {
				SLua.LuaTable enhanceLevelAndParamData = EnhanceMatrixMasterManager.GetInstance().GetEnhanceMatrixLevelData(splitStrs[0], emd.enhanceMatrixType, "level_" + level);
				def = int.Parse(enhanceLevelAndParamData["def"].ToString());
				def += emd.def;
			}
			
			InventryItemData iis = new InventryItemData();
			
			iis.id = id;
			iis.category = splitStrs[0];
			iis.equiped = ue.equiped.ToString();
			iis.isBase = ue.isBase.ToString();
			iis.isMaterial = ue.isMaterial.ToString();
			iis.time = long.Parse(time);
			iis.strTime = time;
			
			iis.rare = emd.rare;
			iis.performance = (level != "0") ? def : emd.def;
			iis.enhanceLevel = int.Parse(level);
			iis.enhanceMaxLevel = emd.enhanceMaxLevel;
			iis.icon = emd.icon;
			
			iis.hasSkill = emd.hasSkill;
			iis.sell = emd.sell;
			iis.dispSkillNum = emd.skillNum;
			iis.material = emd.material;
			iis.isFavorite = ue.isFavorite;
			
			// Items matching one of the player's equipped ids are marked equipped in both the save
			// entry and the view data.
			string targetIDKey = iis.category + "_" + iis.time;
			if (targetIDKey == _shieldID || targetIDKey == _armorID || targetIDKey == _helmetID) {
				ue.equiped = 1;
				iis.equiped = "1";
			}
			
			string newIconKey = splitStrs[0] + "_" + iis.time.ToString();
			
			iis.isNew = InventryItemManager.GetInstance().GetNewIcon(newIconKey);
			
			if (emd.hasSkill) {
				iis.skillNum = emd.skillNum;
			} else {
				iis.skillNum = 0;
			}
			
			iis.sortIndex = CalculateSortIndex( sortType.ToString(), iis, protectionMasterIndex, ItemSortMasterManager.GetInstance().protectionSortMaster, null, emd, false, true);

			// Equipped items are held apart so they can be appended after the sort and always end
			// up last.
			if (iis.equiped == "1") {
				equipedItems.Add(iis);
			} else {
				_iiList.Add(iis);
			}
		}
		
		itemNum = _iiList.Count;
		
		// Sorts ascending by sortIndex; the sort is not stable, so items with equal indexes may
		// come out in any order.
		_iiList.Sort( (t1, t2) => {
				return (t1.sortIndex < t2.sortIndex) ? -1 : ((t1.sortIndex == t2.sortIndex) ? 0 : 1);
			}
		);
		
		for(int i = 0;i < equipedItems.Count;i++){
			_iiList.Add(equipedItems[i]);
		}
		
		equipedItems.Clear();
		
		_hDict = new Dictionary<string, InventoryItemViewBtns>();
		
		_aDict = new Dictionary<string, InventoryItemViewBtns>();
		
		_sDict = new Dictionary<string, InventoryItemViewBtns>();
		
		// The slot count is the larger of the item limit and the list size: a limit of 50 with 30
		// items gives 50 slots (20 empty), and with 62 items it gives 62.
		string max = PlayerParamsManager.GetInstance().GetItemMax().ToString();
		
		int miniMax = int.Parse(max);
		
		if (_iiList.Count >= int.Parse(max)) {
			miniMax = _iiList.Count;
		}
		
		_totalItemNum = miniMax;
		
		UpdateActiveChildNum(miniMax);
		
		List<Transform> list = gameObject.GetComponent<ScrollManager>().GetChildren();
		
		// The first build positions MAX_INVENTRY_ITEM_ADD children and keeps them in _ilist; later
		// builds reuse them.
		if (!_isInitaialized) {
			_ilist = new List<GameObject>();
			for(int i = 0, childCount = RoomViewController.MAX_INVENTRY_ITEM_ADD;i < childCount;i++){
				// Column is i % MAX_INVENTRY_ITEM_COL and row is i / MAX_INVENTRY_ITEM_COL;
				// low-spec devices add a 53 offset and a 25 gap per column.
				float posX = 53 + (_cellW + 25) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
				
				if (!Utility.IsLowSpecDevice()) {
					posX = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
				}
				
				float posY = - _cellH * Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);
				
				GameObject child = list[i].gameObject;
				
				child.transform.localPosition = new Vector3(posX, posY, 0.0f);
				child.transform.localScale = new Vector3(3.0f,3.0f,1.0f);
				
				// Only the first miniMax children are activated here; the rest keep their current
				// active state.
				if(i < miniMax){
					child.SetActive(true);
				}
				_ilist.Add(child);
				
				child.GetComponent<InventoryItemViewBtns>().isActive = true;
				// An empty oldRefKey makes UpdateItemObj redraw the button instead of skipping it.
				child.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
			}
			gameObject.transform.localPosition = new Vector3(0.0f, 0.01f, 0.0f);
		} else {
			for (int i = 0; i < list.Count; i ++) {
				Transform tmpTrans = list[i];
				tmpTrans.gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
			}
		}
		
		// Uses the same position formula as the layout so that the string keys match each child's
		// localPosition exactly.
		for (int i = 0; i < miniMax; i ++) {
			float posX = 53 + (_cellW + 25) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
			
			if (!Utility.IsLowSpecDevice()) {
				posX = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
			}
			
			float posY = - _cellH * Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);
			
			// Slots past the end of the item list map to -1 and are blanked by
			// UpdateScrollContents.
			if (i < _iiList.Count) {
				_itemIndexes[posX.ToString() + "_" + posY.ToString()] = i;
			} else {
				_itemIndexes[posX.ToString() + "_" + posY.ToString()] = -1;
			}
		}

		UpdateScrollContents(true);

		gameObject.GetComponent<ScrollManager>().UpdateScrollItem();

		// Runs once after a delay of wait * 12 + 0.1 seconds (0.22 s for Initialize's 0.01); it
		// points each child's second UIDragScrollView at the sell view's panel scroll view and
		// sets the initialized flag.
		QUABERENActionDelay.Action(wait * 12 + 0.1f).Play(delegate() {
				if (!_isInitaialized) {
					for (int i = 0; i < _ilist.Count; i ++) {
						Component[] tmpCs = _ilist[i].GetComponentsInChildren<UIDragScrollView>();
						if (tmpCs != null && tmpCs.Length == 2) {
							if(tmpCs[1] != null) {
								((UIDragScrollView)tmpCs[1]).scrollView = RoomViewController.GetInstance().GetSellView().GetPanelScrView();
							}
						}
					}
					gameObject.transform.localPosition = new Vector3(0, 0.0f, 0);
					_isInitaialized = true;
				}
			});
	}
	
	public void  AbstractResetItemsPosition()
	{
		ResetItemsPosition(gameObject, _cellW, _cellH, _totalItemNum, false);
	}
	
	/// <summary>
	/// Fills one button from _iiList[i]; key is the button's position string, and a button already
	/// drawn for that key is left as it is.
	/// </summary>
	private void  UpdateItemObj(GameObject btn, int i, string key,bool isInit=false)
	{
		//設定.
		if (_iiList.Count == 0) {
			return;
		}
		
		if (_iiList[i] == null) {
			return;
		}
		
		InventoryItemViewBtns btnSc = btn.GetComponent<InventoryItemViewBtns>();
		
		if (btnSc.oldRefKey == key) {
			return;
		}
		
		int perf = _iiList[i].performance;
		
		int sellP = perf;
		
		// The "category_time" id is used for all manager lookups and as the dictionary key.
		string id = _iiList[i].category + "_" + _iiList[i].time.ToString();
		
		UpdateLockIconStatusToButton(_iiList[i].id, id, btnSc);

		UpdateFavoriteIconStatusToButton(_iiList[i].id, id, btnSc);

		if (InventryItemManager.GetInstance().IsNew(id)) {
			btnSc.newIcon.SetActive(true);
		} else {
			btnSc.newIcon.SetActive(false);
		}

		btnSc.isActive = true;
		
		btnSc.id = id;
		btnSc.itemID = _iiList[i].id;
		btnSc.sell = _iiList[i].sell;
		
		// Registers the button in its category's dictionary so RemoveSetSellItem and ResetItemData
		// can reach it; other categories are not registered.
		switch (_iiList[i].category){
		case "Shield":
			btnSc.itemType = InventoryItemViewBtns.eItemType.Shield;
			_sDict[id] = btnSc;
			break;
		case "Armor":
			btnSc.itemType = InventoryItemViewBtns.eItemType.Armor;
			_aDict[id] = btnSc;
			break;
		case "Helmet":			
			btnSc.itemType = InventoryItemViewBtns.eItemType.Helmet;
			_hDict[id] = btnSc;
			break;
		}

		btnSc.UpdateEquipAtlas();

		btnSc.pic.enabled = true;
		
		btnSc.pic.spriteName= _iiList[i].icon;
		
		btnSc.pic.MakePixelPerfect();
		
		btnSc.pic.transform.localScale = new Vector3(1.33f, 1.33f, 1.00f);

		btnSc.ResetValueObjPosition();
		
		string raf = string.Format("Icon_Rarity{0}", _iiList[i].rare);
		
		// Rarity 3 and above gets a "_00" suffix on low-spec devices, e.g. rarity 4 gives
		// "Icon_Rarity4_00".
		if (_iiList[i].rare >= 3) {
			raf = string.Format("Icon_Rarity{0}", _iiList[i].rare) + ((!Utility.IsLowSpecDevice()) ? string.Empty : "_00");
		}
		
		btnSc.rarity.spriteName = raf;
		
		btnSc.rareNum = _iiList[i].rare;
		btnSc.didItemSelectDelegate = AddItemToToSetItemView;
		btnSc.didItemDeSelectDelegate = RemoveItemToSetItemView;
		
		// Overlay, exp bar and equip mark are hidden first so a reused button does not keep the
		// previous item's state.
		Utility.CustomSetActive(btnSc.overlay, 0.0f);
		Utility.CustomSetActive(btnSc.expBar, 0.0f);
		Utility.CustomSetActive(btnSc.equip, 0.0f);
		btnSc.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
		
		btnSc.bgSpr.spriteName = "Window01_Bg2";
		
		if (InventryItemManager.GetInstance().IsEquiped(id)) {
			Utility.CustomSetActive(btnSc.equip, 1.0f);
			
			btnSc.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
			
			btnSc.equipSpr.spriteName = "Icon_Equip";
			
			btnSc.bgSpr.spriteName = "Window01_Bg_Equip";
			
			Utility.CustomSetActive(btnSc.overlay, 1.0f);
		}
		
		btnSc.isShowEnhanceMax = false;
		
		// The value label depends on the sort type: the plain price for Rare and LatestFirst, the
		// defence for Perform, and enhance data for None.
		if (sortType == eSortType.Rare || sortType == eSortType.LatestFirst) {
			btnSc.ShowGold(_iiList[i].sell, string.Empty, true);
		} else if (sortType == eSortType.Perform) {
			if (_iiList[i].material != "none") {
				btnSc.ShowGold(_iiList[i].sell,LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_002",true),false);
			} else {
				// Non-material items show a signed defence, e.g. "iDefence+12" or "iDefence-3".
				btnSc.ShowGold(_iiList[i].sell, (sellP < 0) ? "iDefence" + sellP.ToString() : "iDefence+" + sellP.ToString(), false);
			}
		} else if (sortType == eSortType.None) {
			SetEnhanceDataToButton(_iiList[i], btnSc, "Sell");
			string valueText = btnSc.valueLb.text;
			btnSc.ShowGold(_iiList[i].sell, valueText, false);
		}
		
		btnSc.UpdateNormalItemView();
		
		btnSc.sellStatus = InventoryItemViewBtns.eSellStatus.None;
		
		if(InventryItemManager.GetInstance().IsSell(id)){
			btnSc.sellStatus = InventoryItemViewBtns.eSellStatus.Sell;
			
			btnSc.SetItemSell(true);
		}
		
		// The position key is stored last, so a later call for the same position is skipped until
		// the key is cleared.
		btnSc.oldRefKey = btn.transform.localPosition.x.ToString() + "_" + btn.transform.localPosition.y.ToString();
	}
	
	/// <summary>
	/// Clears all lists, dictionaries and the index map, and hides the RoomViewController protects
	/// entry at each _ilist index.
	/// </summary>
	public void  RemoveAllItems()
	{
		if (_ilist != null) {
			for(int i=0; i<_ilist.Count; i++){
				if(RoomViewController.GetInstance().protects[i].activeSelf) {
					RoomViewController.GetInstance().protects[i].SetActive(false);
				}
				
				_ilist[i] = null;
			}
			_ilist.Clear();
		}

		if (_iiList != null) {
			for(int i=0; i<_iiList.Count; i++){
				_iiList[i] = null;
			}
			
			_iiList.Clear();
		}

		if (_hDict != null) {
			_hDict.Clear();
		}

		if (_aDict != null) {
			_aDict.Clear();
		}

		if (_sDict != null) {
			_sDict.Clear();
		}
		
		if (_itemIndexes != null) {
			_itemIndexes.Clear();
		}
	}	
	
	/// <summary>
	/// Moves to the next sort type and saves it, e.g. LatestFirst (3) becomes 4, and 4 % 4 == 0
	/// wraps to None; returns the new type's localized name.
	/// </summary>
	public String SortItem()
	{
		int numSortTypes = System.Enum.GetValues(typeof(eSortType)).Length;
		
		_sortCount = (int)sortType;
		_sortCount ++;
		sortType = (eSortType)_sortCount;
		
		if(_sortCount % numSortTypes == 0){
			_sortCount = 0;
			sortType = eSortType.None;
		}
		
		SaveDataManager.GetInstance().PlayerParams.UpdateInventorySortIndexInfos(SAVE_DATA_SORT_INDEX_KEY, (int)sortType);
		
		string sortName = GetSortedItemName ();
		
		return sortName;
	}

	public String GetSortedItemName() {
		string sortName = _sortTypeName[(int)sortType];

		return sortName;
	}

	/// <summary>
	/// Clears the sell mark on every registered button whose id matches, in all three category
	/// dictionaries.
	/// </summary>
	public void  RemoveSetSellItem(string id)
	{
		foreach (KeyValuePair<string, InventoryItemViewBtns> keyValue in _hDict) {
			if (keyValue.Value.id == id) {
				keyValue.Value.SetItemSell(false);
				keyValue.Value.sellStatus = InventoryItemViewBtns.eSellStatus.None;
			}
		}
		
		foreach (KeyValuePair<string, InventoryItemViewBtns> keyValue in _aDict) {
			if (keyValue.Value.id == id) {
				keyValue.Value.SetItemSell(false);
				keyValue.Value.sellStatus = InventoryItemViewBtns.eSellStatus.None;
			}
		}
		
		foreach (KeyValuePair<string, InventoryItemViewBtns> keyValue in _sDict) {
			if (keyValue.Value.id == id) {
				keyValue.Value.SetItemSell(false);
				keyValue.Value.sellStatus = InventoryItemViewBtns.eSellStatus.None;
			}
		}
	}
	
	/// <summary>
	/// Clears sell marks on all registered buttons and, by default, also marks them inactive.
	/// </summary>
	public void  ResetItemData(bool isActiveReset = true)
	{
		if (_hDict != null) {
			foreach (KeyValuePair<string, InventoryItemViewBtns> keyValue in _hDict) {
				if (isActiveReset) {
					keyValue.Value.isActive = false;
				}
				keyValue.Value.SetItemSell(false);
				keyValue.Value.sellStatus = InventoryItemViewBtns.eSellStatus.None;
			}
		}
		
		if (_aDict != null) {
			foreach (KeyValuePair<string, InventoryItemViewBtns> keyValue in _aDict) {
				if (isActiveReset) {
					keyValue.Value.isActive = false;
				}
				keyValue.Value.SetItemSell(false);
				keyValue.Value.sellStatus = InventoryItemViewBtns.eSellStatus.None;
			}
		}
		
		if (_sDict != null) {
			foreach (KeyValuePair<string, InventoryItemViewBtns> keyValue in _sDict) {
				if (isActiveReset) {
					keyValue.Value.isActive = false;
				}
				keyValue.Value.SetItemSell(false);
				keyValue.Value.sellStatus = InventoryItemViewBtns.eSellStatus.None;
			}
		}
	}

	public void Reset() {
		ResetItemData();

		_sellSetItemView.UpdateItemView ();
	}

	/// <summary>
	/// Selection callback; passing isUpdateItemNone true refreshes only the empty slots and leaves
	/// the item buttons as they are.
	/// </summary>
	public void AddItemToToSetItemView(string itemid, string id) {
		_sellSetItemView.SetSellItem(itemid, id);

		UpdateScrollContents(false, true);
	}

	public void RemoveItemToSetItemView(string itemid, string id) {
		_sellSetItemView.RemoveUsersItem (itemid, id);
	}

	/// <summary>
	/// アイテム更新.
	/// </summary>
	public void UpdateScrollContents(bool isInit = false, bool isUpdateItemNone = false) {
		// Children are processed by position rather than by list order, because the index map is
		// keyed by localPosition.
		List<Transform> nowlist = gameObject.GetComponent<ScrollManager>().GetChildren();
		for (int i = 0, childCount = RoomViewController.MAX_INVENTRY_ITEM_ADD; i < childCount; i ++) {
			if (nowlist.Count == 0) {
				continue;
			}
			
			GameObject filler = nowlist[i].gameObject;
			
			string key = filler.transform.localPosition.x.ToString() + "_" + filler.transform.localPosition.y.ToString();
			if (_itemIndexes != null) {
				int val = -1;
				// A position missing from the map is treated as an empty slot.
				if (!_itemIndexes.TryGetValue(key, out val)) {
					val = -1;
				}
				if (val != -1) {
					if (!isUpdateItemNone) {
						UpdateItemObj(filler, val, key, isInit);
					}
				} else {
					UpdateItemNone(filler);
				}
			}
		}
	}
}
