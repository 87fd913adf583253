/*
 * Builds the sell screen's inventory grid from the player's saved items and lets items be marked
 * for sale. UpdateItemView reads each saved item and fills an InventryItemData from item or
 * equipment master data. It orders the list as unequipped items, then weapons, then equipped
 * items, and maps every grid cell position to a list index in _itemIndexes. UpdateScrollContents
 * matches each pooled child by its current local position against that map, then draws it with
 * UpdateItemObj or clears it with UpdateItemNone. Selecting a button forwards the item to
 * SellSetItemView through delegates, and _iDict keeps drawn buttons so their sell marks can be
 * cleared later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SellItemView : BaseItemView
{
	/// <summary>
	/// Key under which SortItem stores the chosen sort type in the player's inventory sort
	/// settings.
	/// </summary>
	public const string SAVE_DATA_SORT_INDEX_KEY = "SI";

    /// <summary>
    /// Values 0 to 3 double as indexes into _sortTypeName and are cycled in order by SortItem;
    /// their names are passed to CalculateSortIndex as strings.
    /// </summary>
    public enum eSortType
    {
        None = 0,
        UseCount,
        Rare,
        LatestFirst,
    }
    public int id;
    public GameObject sellSetItemView;
    /// <summary>
    /// Count of sellable entries from the last UpdateItemView: unequipped items plus weapons, not
    /// counting equipped items.
    /// </summary>
    public int itemNum;
    public eSortType sortType;
    public UIScrollView uiScrollView;
    /// <summary>
    /// Labels for each eSortType, indexed by its int value; filled only by Initialize.
    /// </summary>
    private string[] _sortTypeName = new string[4];
    private SellSetItemView _sellSetItemView;
    private List<GameObject> _ilist;
    /// <summary>
    /// Display order for every slot lookup; each index stored in _itemIndexes refers to this list.
    /// </summary>
    private List<InventryItemData> _iiList;
    /// <summary>
    /// Maps each drawn item's instance key (category plus save time) to the button showing it; when
    /// a button is reused for another item within a build, the earlier key still points at it, so
    /// lookups compare the button's current id.
    /// </summary>
    private Dictionary<string, InventoryItemViewBtns> _iDict;
    private int _sortCount;
    /// <summary>
    /// Slot count from the last build, never below the player's item maximum; used by
    /// AbstractResetItemsPosition.
    /// </summary>
    private int _totalItemNum;
    private float _cellW = 0;
    private float _cellH = 0;
    /// <summary>
    /// False until the delayed action in the first UpdateItemView has run; while false, that method
    /// lays out the pooled children from scratch.
    /// </summary>
    private bool _isInitaialized;
    /// <summary>
    /// Cell position key "x_y" to an index into _iiList, or -1 for an empty slot.
    /// </summary>
    private Dictionary<string, int> _itemIndexes;

    /// <summary>
    /// Must run before the other public methods, since UpdateItemView and GetSortedItemName rely on
    /// _sellSetItemView and _sortTypeName set here; the label order follows the eSortType values 0
    /// to 3.
    /// </summary>
    public void Initialize()
    {
        _sortTypeName[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_001", true);
        _sortTypeName[1] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_017", true);
        _sortTypeName[2] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_004", true);
        _sortTypeName[3] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_016", true);
        
        _sellSetItemView = sellSetItemView.GetComponent<SellSetItemView>();
		// Forces the build below to position the pooled children and schedule the one-time drag
		// scroll setup.
		_isInitaialized = false;
        // With wait 0.01 the one-time setup action is scheduled at 0.01 * 12 + 0.1 = 0.22.
        UpdateItemView(delay: 0.0f, wait: 0.01f);
        uiScrollView = GetScrollView(gameObject);
        // The scroll manager is pointed at the scroll view only after the first build and then
        // refreshed.
        gameObject.GetComponent<ScrollManager>().scrollContainer = uiScrollView.gameObject;
        gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
    }
    
    void Awake()
    {
    }

    void Start()
    {
        
    }

    /// <summary>
    /// Rebuilds the whole list from save data and recomputes each sort index with the current
    /// sortType, so a new sort order only shows once this runs again. The wait argument sets the
    /// delay of the final one-time setup action.
    /// </summary>
    public void UpdateItemView(float delay = 0.0f, float wait = 0.0f)
    {
        RemoveAllItems();

        // Cell sizes are read on each build and kept for AbstractResetItemsPosition.
        _cellW = gameObject.GetComponent<UIGrid>().cellWidth;
        _cellH = gameObject.GetComponent<UIGrid>().cellHeight;

        List<string> equipedList = SaveDataManager.GetInstance().PlayerParams.equipedItems;

        _iiList = new List<InventryItemData>();

        if (_itemIndexes != null)
        {
            _itemIndexes.Clear();
        }
        _itemIndexes = new Dictionary<string, int>();

        List<InventryItemData> weaponList = new List<InventryItemData>();
        List<InventryItemData> equipedIIList = new List<InventryItemData>();

        const string SEPARATOR = "_";
        string[] separators = new string[] { SEPARATOR };
        // Each id is split on "_" and its first segment is the category; for example id "Sword_02"
        // saved with time 42 gives category "Sword" and instance key "Sword_42", which is used for
        // new, use count, equipped and sell lookups, while the full id is used for master data.
        List<SaveData.UserItem> saveDataItems = SaveDataManager.GetInstance().PlayerParams.userItems.GetUserItem();
        for (int i = 0; i < saveDataItems.Count; i++)
        {
            SaveData.UserItem saveDataItem = saveDataItems[i];
            string id = saveDataItem.id;
            string time = saveDataItem.time.ToString();
            string[] idStps = id.Split(separators, System.StringSplitOptions.None);

			InventryItemData itemData = new InventryItemData();
            itemData.id = id;
            itemData.category = idStps[0];
            // Stays "0" unless the instance key is in the player's equipped list, in which case
            // the saved equiped value's string form is copied.
            itemData.equiped = "0";
            itemData.isBase = saveDataItem.isBase.ToString();
            itemData.isMaterial = saveDataItem.isMaterial.ToString();

            itemData.time = long.Parse(time);
            itemData.strTime = time;
			itemData.isFavorite = saveDataItem.isFavorite;

            string actualItemID = idStps[0] + SEPARATOR + itemData.time.ToString();
            itemData.isNew = InventryItemManager.GetInstance().GetNewIcon(actualItemID);
            itemData.useItemCount = ItemHistorySaveDataManager.GetUseCount(actualItemID);
            if (equipedList.Contains(actualItemID))
            {
                itemData.equiped = saveDataItem.equiped.ToString();
            }

            // Anything whose category is not "Weapon" takes its values from item master data and
            // always gets material "none", which later marks it as an item rather than equipment.
            if (idStps[0] != "Weapon")
            {
                ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(id);
                int index = ItemMasterManager.GetInstance().GetMasterIndex(id);

                itemData.rare = itemMasterData.rare;
                itemData.performance = itemMasterData.hp;
                itemData.enhanceLevel = itemMasterData.enhanceLevel;
				itemData.icon = itemMasterData.icon;
                itemData.sell = itemMasterData.sell;
                itemData.material = "none";
                itemData.defaultTurn = itemMasterData.turn;
                itemData.brokenMaterialID = itemMasterData.brokenMaterialID;
				// Only a non-weapon whose equiped string is "1" goes to the equipped list that
				// ends up last in the display order.
				itemData.sortIndex = CalculateSortIndex(sortType.ToString(), itemData, index, ItemSortMasterManager.GetInstance().itemSortMaster, itemMasterData, null, false, false);
                if (itemData.equiped == "1")
                {
                    equipedIIList.Add(itemData);
                }
                else
                {
                    _iiList.Add(itemData);
                }
            }
            else
            {
				// Weapons whose equipment material is "none" are skipped entirely, so they get no
				// slot and are not counted in itemNum.
				EquipmentsMasterData equipmentsMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(id);
				if (equipmentsMasterData.material == "none")
                {
                    continue;
                }
				int index = EquipmentsMasterManager.GetInstance().GetMasterIndex(id);
                itemData.rare = equipmentsMasterData.rare;
                itemData.performance = equipmentsMasterData.atk;
                itemData.enhanceLevel = equipmentsMasterData.enhanceLevel;
				itemData.icon = equipmentsMasterData.icon;
                // Ids containing "_Mingeihin" sell for ten times the master price unless the id
                // equals the one CreateMyFolkCraftID returns; a master sell of 30 becomes 300.
                int sellNumber = 1;
                if (id.Contains("_Mingeihin") && saveDataItem.id != PlayerParamsManager.GetInstance().CreateMyFolkCraftID())
                {
                    sellNumber = 10;
                }
                itemData.sell = equipmentsMasterData.sell * sellNumber;
                itemData.material = equipmentsMasterData.material;
				itemData.sortIndex = CalculateSortIndex(sortType.ToString(), itemData, index, ItemSortMasterManager.GetInstance().weaponSortMaster, null, equipmentsMasterData, false, false);

                weaponList.Add(itemData);
            }
		}
        // Counted before equipped entries are appended, so equipped items are left out.
        itemNum = _iiList.Count + weaponList.Count;
        // The comparer returns -1, 0 or 1 for smaller, equal or greater sortIndex, so each list is
        // ascending; List.Sort is not stable, so entries with equal sortIndex may come in any
        // order.
        _iiList.Sort( (t1, t2) => t1.sortIndex >= t2.sortIndex ? t1.sortIndex <= t2.sortIndex ? 0 : 1 : -1);

        weaponList.Sort( (t1, t2) => t1.sortIndex >= t2.sortIndex ? t1.sortIndex <= t2.sortIndex ? 0 : 1 : -1);

        if (equipedIIList.Count > 0)
        {
            equipedIIList.Sort( (t1, t2) => t1.sortIndex >= t2.sortIndex ? t1.sortIndex <= t2.sortIndex ? 0 : 1 : -1);
        }
        // Final order is unequipped items, then weapons, then equipped items, each block sorted on
        // its own.
        for (int i = 0; i < weaponList.Count; i++)
        {
            _iiList.Add(weaponList[i]);
        }
        weaponList.Clear();
        for (int i = 0; i < equipedIIList.Count; i++)
        {
            _iiList.Add(equipedIIList[i]);
        }
        equipedIIList.Clear();

		_iDict = new Dictionary<string, InventoryItemViewBtns>();

        // Slot count is the larger of the player's item maximum and the entry count; with a
        // maximum of 100 and 80 entries, 100 slots are made and the last 20 map to -1.
        string itemMax = PlayerParamsManager.GetInstance().GetItemMax().ToString();
        int num = int.Parse(itemMax);
        if (_iiList.Count >= int.Parse(itemMax))
            num = _iiList.Count;
        _totalItemNum = num;

        UpdateActiveChildNum(num: num);

        List<Transform> childrens = gameObject.GetComponent<ScrollManager>().GetChildren();
        // On the first build the first MAX_INVENTRY_ITEM_ADD pooled children are placed in grid
        // order and scaled, and only those below num are switched on; this needs at least that
        // many children.
        if (_isInitaialized == false)
        {
            _ilist = new List<GameObject>();
            for (int i = 0,max=RoomViewController.MAX_INVENTRY_ITEM_ADD;i<max ;i++)
            {
                // Column is i % MAX_INVENTRY_ITEM_COL and row is i / MAX_INVENTRY_ITEM_COL. Low
                // spec devices get a 53 offset and 25 extra spacing, others sit flush: with
                // cellWidth 100, column 2 gives 303 versus 200.
                float posX = (53 + (_cellW + 25f)* UnityEngine.Mathf.Floor ((float)(i % RoomViewController.MAX_INVENTRY_ITEM_COL)));
                if (!Utility.IsLowSpecDevice())
                {
                    posX = (_cellW) * UnityEngine.Mathf.Floor((float)(i % RoomViewController.MAX_INVENTRY_ITEM_COL));
                }
                float posY = -_cellH * UnityEngine.Mathf.Floor((float)(i / RoomViewController.MAX_INVENTRY_ITEM_COL));
                var prefab = childrens[i].gameObject;
                prefab.transform.localPosition = new Vector3(posX, posY, 0f);
                prefab.transform.localScale = new Vector3(3f, 3f, 1f);
                if (i < num)
                    prefab.SetActive(true);
                _ilist.Add(prefab);

                var btn = prefab.GetComponent<InventoryItemViewBtns>();
                btn.isActive = true;
                // An empty oldRefKey makes the next UpdateItemObj redraw this button.
                btn.oldRefKey = string.Empty;
            }
            // The 0.01 y offset stays until the delayed first setup sets it back to zero.
            gameObject.transform.localPosition = new Vector3(0f, 0.01f, 0f);
        }
        else
        {
            // Later builds leave the children where they are and only clear their keys, so every
            // visible slot is redrawn from the new list.
            foreach (var c in childrens)
            {
                c.gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
            }
        }

        // This formula must match the one that placed the children exactly, because
        // UpdateScrollContents finds a child's item by building the same "x_y" string from its
        // local position; any difference leaves that slot looking empty.
        for (int i = 0; i < num; i++)
        {
            float posX = (53 + (_cellW + 25f) * UnityEngine.Mathf.Floor ((float)(i % RoomViewController.MAX_INVENTRY_ITEM_COL)));
            if (!Utility.IsLowSpecDevice())
            {
                posX = (_cellW) * UnityEngine.Mathf.Floor((float)(i % RoomViewController.MAX_INVENTRY_ITEM_COL));
            }


            float posY = -_cellH * UnityEngine.Mathf.Floor((float)(i / RoomViewController.MAX_INVENTRY_ITEM_COL));


            if (i < _iiList.Count)
            {
                _itemIndexes[posX.ToString() + "_" + posY.ToString()] = i;
            }
            else
            {
                _itemIndexes[posX.ToString() + "_" + posY.ToString()] = -1;
            }
        }

        // Draws every slot against the freshly built map.
        UpdateScrollContents(true);

        gameObject.GetComponent<ScrollManager>().UpdateScrollItem();

		// Runs once after the delay: gives each slot's second UIDragScrollView, when the slot has
		// exactly two, the sell view's panel scroll view, then clears the y offset and marks the
		// view initialized.
		QUABERENActionDelay.Action (wait*12+0.1f).Play (() => { 
			if (_isInitaialized == false)
			{
				for (int i = 0; i < _ilist.Count; i++)
				{
					UIDragScrollView[] dragScrollView = _ilist[i].GetComponentsInChildren<UIDragScrollView>();
					if (dragScrollView.Length == 2) {
						if (dragScrollView [1] != null) {
							dragScrollView [1].scrollView = RoomViewController.GetInstance().GetSellView().GetPanelScrView();
						}
					}
				}
				gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				_isInitaialized = true;
			}
		});
    }

    /// <summary>
    /// Uses the cell sizes and slot count from the last UpdateItemView, so they are zero before the
    /// first build.
    /// </summary>
    public void AbstractResetItemsPosition ()
    {
        ResetItemsPosition (gameObject, _cellW, _cellH, _totalItemNum, false);
    }

    /// <summary>
    /// Draws _iiList[i] on one pooled button. It returns early on an empty list, a null entry, or
    /// when the button's oldRefKey already equals key, meaning it last drew this same cell; the key
    /// written at the end is the button's position string, matching what UpdateScrollContents
    /// passes.
    /// </summary>
    void UpdateItemObj(GameObject btn, int i, string key, bool isInit = false)
    {
        var script_InventoryItemViewBtns = btn.GetComponent<InventoryItemViewBtns>();

        if (_iiList.Count == 0)
        {
            return;
        }

        if (_iiList[i] == null)
        {
            return;
        }

        if (script_InventoryItemViewBtns.oldRefKey == key)
        {
            return;
        }
		
        // Registering the button under the instance key lets RemoveSetSellItem and ResetItemData
        // reach it later.
        string actualItemID = _iiList[i].category + "_" + _iiList[i].time.ToString();
        _iDict[actualItemID] = script_InventoryItemViewBtns;
        UpdateLockIconStatusToButton(itemID: _iiList[i].id, actualItemID: actualItemID, button: script_InventoryItemViewBtns);
        UpdateFavoriteIconStatusToButton(itemID:_iiList[i].id, actualItemID:actualItemID, button:script_InventoryItemViewBtns);

        if (InventryItemManager.GetInstance().IsNew(actualItemID))
        {
            script_InventoryItemViewBtns.newIcon.SetActive(true);
        }
        else
        {
            script_InventoryItemViewBtns.newIcon.SetActive(false);
        }
        int unbreakableItemReusableTurn = 0;
        bool isOverBroken = false;
        // Material "none" marks non-weapon entries, since weapons with that material were dropped
        // earlier; these use the item atlas and the use-count based broken state.
        if (_iiList[i].material == "none")
        {
            unbreakableItemReusableTurn = ItemHistorySaveDataManager.CalculateUnbreakableItemReusableTurnFromActualItemID(actualItemID);
            script_InventoryItemViewBtns.itemType = InventoryItemViewBtns.eItemType.Item;
            script_InventoryItemViewBtns.UpdateItemAtlas();
			isOverBroken = ItemHistorySaveDataManager.IsOverBroken(_iiList[i].defaultTurn, ItemHistorySaveDataManager.GetUseCount(actualItemID), _iiList[i].isInfiniteAvailable);
        }
        else
        {
            script_InventoryItemViewBtns.itemType = InventoryItemViewBtns.eItemType.Weapon;
            script_InventoryItemViewBtns.UpdateEquipAtlas();
        }

        script_InventoryItemViewBtns.isActive = true;
        script_InventoryItemViewBtns.id = actualItemID;
        script_InventoryItemViewBtns.itemID = _iiList[i].id;
        script_InventoryItemViewBtns.sell = _iiList[i].sell;

        script_InventoryItemViewBtns.valueLb.text = string.Empty;
        script_InventoryItemViewBtns.pic.enabled = true;
		// An item shows its "_Broken" icon when its reusable-turn value is 50 or more and it is
		// not infinitely usable.
		script_InventoryItemViewBtns.pic.spriteName = unbreakableItemReusableTurn >= 50 && _iiList[i].isInfiniteAvailable == false ? _iiList[i].icon + "_Broken" : _iiList[i].icon;
        script_InventoryItemViewBtns.pic.MakePixelPerfect();
        script_InventoryItemViewBtns.pic.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
        script_InventoryItemViewBtns.ResetValueObjPosition();
        // The shadow is hidden first and shown again only for over-broken items, so a reused
        // button drops any shadow from its previous item.
        script_InventoryItemViewBtns.shadow.gameObject.SetActive(false);
        if (_iiList[i].material == "none")
        {
            if (isOverBroken)
            {
                script_InventoryItemViewBtns.shadow.spriteName = script_InventoryItemViewBtns.pic.spriteName;
                script_InventoryItemViewBtns.shadow.MakePixelPerfect();
                script_InventoryItemViewBtns.shadow.gameObject.SetActive(true);
                script_InventoryItemViewBtns.shadow.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
            }
        }

        script_InventoryItemViewBtns.rarity.enabled = true;

        // Rarity sprite is "Icon_Rarity" plus the rarity; from rarity 3 up, low spec devices add
        // "_00", so rarity 4 becomes "Icon_Rarity4_00" there.
        string rare = string.Format("Icon_Rarity{0}", _iiList [i].rare);
        if (_iiList [i].rare >= 3)
        {
            rare = string.Format ("Icon_Rarity{0}", _iiList [i].rare) + (Utility.IsLowSpecDevice () ? "_00" : string.Empty);
        }
        script_InventoryItemViewBtns.rarity.spriteName = rare;
        script_InventoryItemViewBtns.rareNum = _iiList [i].rare;
        // Selecting or deselecting this button forwards the item to the sell set view.
        script_InventoryItemViewBtns.didItemSelectDelegate = AddItemToToSetItemView;
        script_InventoryItemViewBtns.didItemDeSelectDelegate = RemoveItemToSetItemView;

        // Equip mark, overlay and background are reset first, then set again only if the inventory
        // manager reports the instance as equipped.
        Utility.CustomSetActive(script_InventoryItemViewBtns.overlay, 0f);
        Utility.CustomSetActive(script_InventoryItemViewBtns.expBar, 0f);
        script_InventoryItemViewBtns.isActive = true;
        Utility.CustomSetActive(script_InventoryItemViewBtns.equip, 0f);
        script_InventoryItemViewBtns.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
        script_InventoryItemViewBtns.bgSpr.spriteName = "Window01_Bg2";
        if (InventryItemManager.GetInstance().IsEquiped(actualItemID))
        {
            Utility.CustomSetActive(script_InventoryItemViewBtns.equip, 1f);
            script_InventoryItemViewBtns.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
            script_InventoryItemViewBtns.equipSpr.spriteName = "Icon_Equip";
            script_InventoryItemViewBtns.bgSpr.spriteName = "Window01_Bg_Equip";
            Utility.CustomSetActive(script_InventoryItemViewBtns.overlay, 1f);
        }

        // 売却モード
        if (sortType == eSortType.Rare || sortType == eSortType.None || sortType == eSortType.LatestFirst)
        {
            // Every sort type takes the same path here: equipment shows only its gold value, items
            // show gold plus their use count with a localized suffix.
            if (_iiList[i].material != "none")
            {
                script_InventoryItemViewBtns.ShowGold(_iiList[i].sell, string.Empty, true);
            }
            else
            {
                script_InventoryItemViewBtns.ShowGoldAndValueSimultaneously(_iiList[i].sell, _iiList[i].useItemCount + LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_005", true));
            }
        }
        else if (sortType == eSortType.UseCount)
        {
            if (_iiList[i].material != "none")
            {
                script_InventoryItemViewBtns.ShowGold(_iiList[i].sell, string.Empty, true);
            }
            else
            {
                script_InventoryItemViewBtns.ShowGoldAndValueSimultaneously(_iiList[i].sell, _iiList[i].useItemCount + LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_005", true));
            }
        }

        script_InventoryItemViewBtns.UpdateNormalItemView();

        // Sell status is reset and then restored from the inventory manager, so a reused button
        // does not keep a previous item's sell mark.
        script_InventoryItemViewBtns.sellStatus = InventoryItemViewBtns.eSellStatus.None;
        if (InventryItemManager.GetInstance().IsSell(actualItemID))
        {
            script_InventoryItemViewBtns.sellStatus = InventoryItemViewBtns.eSellStatus.Sell;
            script_InventoryItemViewBtns.SetItemSell(true);
        }
        // Stores the position string so the next UpdateItemObj for this cell can skip redrawing.
        string newRef = (btn.transform.localPosition.x + "_" + btn.transform.localPosition.y);
        script_InventoryItemViewBtns.oldRefKey = newRef;
    }

    /// <summary>
    /// Hides the RoomViewController item at each index held in _ilist and empties all per-build
    /// collections; UpdateItemView calls it first so nothing from the previous build remains.
    /// </summary>
    public void RemoveAllItems()
    {
        if (_ilist != null)
        {
            for (int i = 0; i < _ilist.Count; i++)
            {
                if (RoomViewController.GetInstance().items [i].activeSelf)
                {
                    RoomViewController.GetInstance().items [i].SetActive (false);
                }
                _ilist[i] = null;
            }
            _ilist.Clear();
        }
        if (_iiList != null)
        {
            for (int i = 0; i < _iiList.Count; i++)
            {
                _iiList[i] = null;
            }
            _iiList.Clear();
        }
        if (_iDict != null)
        {
            _iDict.Clear();
        }
        if (_itemIndexes != null)
        {
            _itemIndexes.Clear();
        }
    }

    /// <summary>
    /// Advances to the next sort type and wraps to None after the last: from LatestFirst (3), 3 + 1
    /// = 4 and 4 % 4 is 0, giving None. The choice is saved, but the list is not re-sorted until
    /// UpdateItemView runs.
    /// </summary>
    public string SortItem()
    {
        int maxCount = Enum.GetValues(typeof(eSortType)).Length;

        _sortCount = (int)sortType;
        _sortCount++;

        sortType = (eSortType)_sortCount;
        if (_sortCount % maxCount == 0)
        {
            _sortCount = 0;
            sortType = eSortType.None;
        }

		SaveDataManager.GetInstance().PlayerParams.UpdateInventorySortIndexInfos(SAVE_DATA_SORT_INDEX_KEY, (int)sortType);
        string txt = GetSortedItemName();
        return txt;
    }

    public string GetSortedItemName()
    {
        // Returns null before Initialize has filled the labels.
        var txt = _sortTypeName[(int)sortType];
        return txt;
    }


    /// <summary>
    /// Clears the sell mark on every registered button whose current id equals the given instance
    /// key.
    /// </summary>
    public void RemoveSetSellItem(string id)
    {
        foreach (KeyValuePair<string, InventoryItemViewBtns> kvp in _iDict)
        {
            if (kvp.Value.id == id)
            {
                kvp.Value.sellStatus = InventoryItemViewBtns.eSellStatus.None;
                kvp.Value.SetItemSell(false);
            }
        }
    }

    #region set item func

    /// <summary>
    /// Clears sell marks on all registered buttons and, by default, also marks them inactive.
    /// </summary>
    public void ResetItemData(bool isActiveReset = true)
    {
        if (_iDict != null)
        {
            foreach (KeyValuePair<string, InventoryItemViewBtns> kvp in _iDict)
            {
                if (isActiveReset)
                {
                    kvp.Value.isActive = false;
                }
                kvp.Value.sellStatus = InventoryItemViewBtns.eSellStatus.None;
                kvp.Value.SetItemSell(false);
            }
        }
    }

    /// <summary>
    /// Clears all marks and empties the sell set view by passing it an empty string.
    /// </summary>
    public void Reset()
    {
        ResetItemData();
        _sellSetItemView.UpdateItemView(string.Empty);
    }

    /// <summary>
    /// Called from a button's select delegate; the refresh with isUpdateItemNone true leaves filled
    /// slots alone and refreshes only empty ones.
    /// </summary>
    public void AddItemToToSetItemView(string itemid, string id)
    {
        _sellSetItemView.SetSellItem(itemid, id);
        UpdateScrollContents(isUpdateItemNone: true);
    }

    public void RemoveItemToSetItemView(string itemid, string id)
    {
        _sellSetItemView.RemoveUsersItem(itemid, id);
    }

    #endregion

    #region

    /// <summary>
    /// Matches each pooled child to an item by its current position string. Nothing happens when
    /// there are no children or no map yet; otherwise the first MAX_INVENTRY_ITEM_ADD children are
    /// read, and a position missing from the map counts as empty. With isUpdateItemNone true,
    /// filled slots are skipped and only empty ones are refreshed.
    /// </summary>
    public void UpdateScrollContents(bool isInit = false, bool isUpdateItemNone = false)
    {
        List<Transform> childrens = gameObject.GetComponent<ScrollManager>().GetChildren();

        for (int i = 0, max = RoomViewController.MAX_INVENTRY_ITEM_ADD; i < max; i++)
        {
            if (childrens.Count != 0)
            {
                Transform child = childrens [i];

                string key = child.gameObject.transform.localPosition.x + "_" + child.gameObject.transform.localPosition.y;
					if (_itemIndexes != null)
					{
						int index = _itemIndexes.TryGetValue (key, out index) ? index : -1;
						if (index != -1)
						{
							if (isUpdateItemNone == false)
	                            UpdateItemObj (child.gameObject, index, key, isInit);
						} else {
							// no item
							UpdateItemNone (child.gameObject);
						}
					}
            }
        }
    }

    #endregion

    public void OnClick()
    {
    }
}
