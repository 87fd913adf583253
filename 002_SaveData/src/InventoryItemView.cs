/*
 * Fills the scrollable inventory grid from the player's saved user items, sorting items and
 * weapons separately and listing weapons after items. UpdateItemView turns each user item into an
 * InventryItemData and builds _itemIndexes, mapping each cell's position key to a list index or
 * -1. UpdateScrollContents then fills every pooled button from that map, and UpdateItemObj writes
 * icon, labels, equip and rarity state. Buttons are the ScrollManager's children and are reused;
 * the first build positions them and later hooks their drag scrolling. Selecting or deselecting a
 * button goes through the paired InventoryEquipedItemView, which calls back into
 * UpdateEquipedView.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent (typeof (InventoryItemViewBtns))]
public class InventoryItemView : BaseItemView
{
	/// <summary>
	/// Key under which SortItem saves the chosen sort type's number.
	/// </summary>
	public const String SAVE_DATA_SORT_INDEX_KEY = "II";
	/// <summary>
	/// Values index _sortTypeName and are cycled by SortItem, which wraps after the last member, so
	/// adding a member lengthens the cycle.
	/// </summary>
	public enum eSortType {
		None                 = 0,
        UseCount             = 1,
        Rare                 = 2
	}
	public int id;
	public GameObject itemView;
	public GameObject equipedItemView;
	public int itemNum;
    public eSortType sortType;
	public UIScrollView uiScrollView;
	/// <summary>
	/// Display names per sort type, filled in Initialize; only the slots for the three enum values
	/// are set.
	/// </summary>
	private string[] _sortTypeName = new string[6];
	private InventoryEquipedItemView _equipedItemView;
	private List<GameObject> _ilist;
	private List<InventryItemData> _iiList;
	/// <summary>
	/// Maps category_time ids to the button currently showing that item, so UpdateEquipedView can
	/// reach it directly; it is rebuilt on each UpdateItemView.
	/// </summary>
	private Dictionary<string, InventoryItemViewBtns> _iDict;
	private int _sortCount;
	private int _totalItemNum;
	private float _cellW;
	private float _cellH;
	/// <summary>
	/// False until the delayed action of a build runs; while false each rebuild repositions the
	/// pooled buttons, afterwards only their oldRefKey is cleared.
	/// </summary>
	private bool _isInitaialized;
    /// <summary>
    /// Maps a cell's position key, x and y joined by an underscore, to its index in _iiList, or -1
    /// for an empty cell.
    /// </summary>
    private Dictionary<string, int> _itemIndexes;
	/// <summary>
	/// When true, weapon entries are left out of the list entirely.
	/// </summary>
	private bool _isUsePako;

	/// <summary>
	/// Resets the initialized flag so the first build positions the pooled buttons; that build
	/// passes 0.01 for delay and wait, so its drag hookup is scheduled at 0.01 times 12 plus 0.01,
	/// that is 0.13.
	/// </summary>
	public void Initialize(bool isDungeonDetail = false, bool isUsePako = false) {
		
		_isUsePako = isUsePako;
		_sortTypeName[(int)eSortType.None] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_001", true);
		_sortTypeName[(int)eSortType.UseCount] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_017", true);
		_sortTypeName[(int)eSortType.Rare] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_004", true);
		_isInitaialized = false;
		_equipedItemView = equipedItemView.GetComponent<InventoryEquipedItemView>();
		UpdateItemView(0.01f,0.01f);
		uiScrollView = GetScrollView (this.gameObject);
		this.gameObject.GetComponent<ScrollManager>().scrollContainer = uiScrollView.gameObject;
		this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem ();
	}

	public InventoryEquipedItemView GetEquipedView() {
		if (_equipedItemView == null) {
			return null;
		} else {
			return _equipedItemView;
		}
	}

	/// <summary>
	/// Rebuilds everything from saved data: clears the previous state, builds and sorts the list,
	/// sets the number of active pooled children and the position-to-index map, then refreshes the
	/// buttons; delay and wait only affect when the first-time drag hookup runs.
	/// </summary>
	public void UpdateItemView(float delay = 0f, float wait = 0f) {
        RemoveAllItems();
        _cellW = this.gameObject.GetComponent<UIGrid>().cellWidth;
        _cellH = this.gameObject.GetComponent<UIGrid>().cellHeight;
        var usrEquipedItems = SaveDataManager.GetInstance().PlayerParams.equipedItems;
        _iiList = new List<InventryItemData>();
        if (_itemIndexes != null) {
            _itemIndexes.Clear();
        }
        _itemIndexes = new Dictionary<string, int>();

        List<InventryItemData> weaponList = new List<InventryItemData>();
        string[] strSeparator = new string[]{
            "_"
        };

        List<SaveData.UserItem> items = SaveDataManager.GetInstance().PlayerParams.userItems.GetUserItem();
        for (int i = 0; i < items.Count; i++) {
            var user_item = items[i];
            string ic = user_item.id;
            var t = user_item.time;
            var time = t.ToString();
           
            // Item ids are split on underscores; the first part is the category, and Weapon
            // selects the equipment master path.
            string[] ss = ic.Split(strSeparator, System.StringSplitOptions.None);
			InventryItemData _invData = new InventryItemData();
            _invData.id = ic;
			_invData.category = ss[0];
			_invData.equiped = "0";
			_invData.time = long.Parse(time);
            _invData.strTime = time;
			_invData.isFavorite = user_item.isFavorite;
            // The key, category plus time, has the same form as equipped-list entries and
            // use-count history, so it links this owned item to those records.
            var key = ss[0] + "_" + _invData.time.ToString();
			string tmp_isNew = InventryItemManager.GetInstance().GetNewIcon(key);
            // Any value other than the string 0 is stored unchanged as the new flag.
            if (tmp_isNew != "0") {
                _invData.isNew = tmp_isNew;
            } else {
                _invData.isNew = "0";
            }
            _invData.useItemCount = ItemHistorySaveDataManager.GetUseCount(key);

            // The equipped value from the save is only taken when the key is also in the equipped
            // list; otherwise it stays 0.
            if (usrEquipedItems.Contains(key)) {
                _invData.equiped = user_item.equiped.ToString();
            }
            if (ss[0] != "Weapon") {
                var master_data = ItemMasterManager.GetInstance().GetMasterData(ic);
                int ict = ItemMasterManager.GetInstance().GetMasterIndex(ic);
                _invData.rare = master_data.rare;
                _invData.performance = 0;
                _invData.enhanceLevel = master_data.enhanceLevel;
                _invData.defaultTurn = master_data.turn;
                // sortIndex depends on the current sortType's name and the item's master index, so
                // a changed sortType only takes effect on the next rebuild.
                _invData.sortIndex = CalculateSortIndex(sortType.ToString(), _invData, ict, ItemSortMasterManager.GetInstance().itemSortMaster, master_data, null, true, false);
                _invData.icon = master_data.icon;
                _invData.material = "none";
                _invData.brokenMaterialID = master_data.brokenMaterialID;
                _iiList.Add(_invData);
            } else {
                if (_isUsePako == false) {
                    var master_data = EquipmentsMasterManager.GetInstance().GetMasterData(ic);
                    // Weapons whose material is none are skipped, so they never appear and are not
                    // counted in itemNum.
                    if (master_data.material == "none") {
                        continue;
                        
                    }
                    int ict = EquipmentsMasterManager.GetInstance().GetMasterIndex(ic);
                    _invData.rare = master_data.rare;
                    _invData.performance = master_data.atk;
                    _invData.enhanceLevel = master_data.enhanceLevel;
                    _invData.sortIndex = CalculateSortIndex(sortType.ToString(), _invData, ict, ItemSortMasterManager.GetInstance().weaponSortMaster, null, master_data, true, false);
                    _invData.icon = master_data.icon;
                    _invData.material = master_data.material;
                    weaponList.Add(_invData);
               }
            }
        }
		
		// Counts every listed entry, weapons included, before the two lists are merged.
		itemNum = _iiList.Count + weaponList.Count;
        // Ascending by sortIndex; List.Sort is not stable, so entries with equal indexes may
        // change order between rebuilds.
        _iiList.Sort(delegate (InventryItemData t1, InventryItemData t2) {
            if(t1.sortIndex < t2.sortIndex) {
                return -1;
            } else if (t1.sortIndex > t2.sortIndex) { 
                return 1;
            } else {
                return 0;
            }
        });
        weaponList.Sort(delegate (InventryItemData t1, InventryItemData t2) {
            if(t1.sortIndex < t2.sortIndex) {
                return -1;
            } else if (t1.sortIndex > t2.sortIndex) { 
                return 1;
            } else {
                return 0;
            }
        });
        
		
        
        // Weapons are appended after all items, so items always come first, each group in its own
        // sorted order.
        for (int i = 0; i < weaponList.Count; i++) {
			_iiList.Add(weaponList[i]);
        }

        weaponList.Clear();

        _iDict = new Dictionary<string, InventoryItemViewBtns>();
        // The grid shows at least the player's item maximum in cells: with a maximum of 100 and 30
        // entries totalNum is 100 and 70 cells are empty; with 120 entries it is 120.
        var strMaxNum = PlayerParamsManager.GetInstance().GetItemMax().ToString();
        var cullColMax = int.Parse(strMaxNum);
		var totalNum = cullColMax;
		if (_iiList.Count >= int.Parse(strMaxNum)){
			totalNum = _iiList.Count;
		} else {
			totalNum = cullColMax;
		}
		_totalItemNum = totalNum;
        UpdateActiveChildNum(totalNum);
		//		 アイテム表示内容の更新処理を行う。初回は新規追加を行う。

        var transChildren = this.gameObject.GetComponent<ScrollManager>().GetChildren();
		// First build: positions the first MAX_INVENTRY_ITEM_ADD pooled children in a grid,
		// activates those below totalNum and collects them into _ilist.
		if (!_isInitaialized) {
			_ilist = new List<GameObject>();
	        for (int i = 0; i < RoomViewController.MAX_INVENTRY_ITEM_ADD; i++) {
	            // Column is i modulo MAX_INVENTRY_ITEM_COL and row is i divided by it; low-spec
	            // devices add a 53 offset and 25 spacing, so with 4 columns and cellWidth 80, i 5
	            // sits in column 1, row 1, at x 80 normally or 158 on low-spec.
	            var iX = 53 + (_cellW + 25) * Mathf.Floor((i ) % RoomViewController.MAX_INVENTRY_ITEM_COL);
				if (!Utility.IsLowSpecDevice()) {
            	    iX = _cellW * Mathf.Floor((i ) % RoomViewController.MAX_INVENTRY_ITEM_COL);
				}
	            var iY = -_cellH * Mathf.Floor(i / (float)RoomViewController.MAX_INVENTRY_ITEM_COL);
				var btn = transChildren[i].gameObject;
	            btn.transform.localPosition = new Vector3(iX, iY, 0);
				btn.transform.localScale = new Vector3(3f, 3f, 1);
                if (i < totalNum) {
				    btn.SetActive(true);
                }
                _ilist.Add(btn);
                btn.GetComponent<InventoryItemViewBtns> ().isActive = true;
                // Clearing oldRefKey forces UpdateItemObj to refill the button, since it skips
                // buttons whose key already matches.
                btn.GetComponent<InventoryItemViewBtns> ().oldRefKey = string.Empty;
			}
			this.gameObject.transform.localPosition = new Vector3(0,0.01f,0);
		} else {
            // Later builds keep positions and only clear oldRefKey, so every button is refilled
            // from the new list.
            for (int i = 0; i < transChildren.Count; i++) {
                Transform item = transChildren[i];
                item.gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
            }
		}

        // Uses the same position formula as the layout, because UpdateScrollContents looks buttons
        // up by the string of their current x and y; cells past the list get -1 and are shown
        // empty.
        for (int i = 0; i < totalNum; i++) {
            var iX = 53 + (_cellW + 25) * Mathf.Floor((i ) % RoomViewController.MAX_INVENTRY_ITEM_COL);
            if (!Utility.IsLowSpecDevice()) {
                iX = _cellW * Mathf.Floor((i ) % RoomViewController.MAX_INVENTRY_ITEM_COL);
            }
			var iY = -_cellH * Mathf.Floor(i / (float)RoomViewController.MAX_INVENTRY_ITEM_COL);
            if (i < _iiList.Count) {
                _itemIndexes[iX.ToString() + "_" + iY.ToString()] = i;
            } else {
                _itemIndexes[iX.ToString() + "_" + iY.ToString()] = -1;
            }
        }

        // isInit is passed through to UpdateItemObj, and the false second flag means filled cells
        // are refreshed as well as empty ones.
        UpdateScrollContents(true, false);
	    this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();

        // Runs after wait times 12 plus delay; on the first build it points each button's second
        // UIDragScrollView at the inventory panel's scroll view, resets the position offset and
        // marks the view initialized.
        QUABERENActionDelay.Action(wait * 12 + delay).Play(()=>{
			// サムネイルのボタンを作成
            if (!_isInitaialized) {
                for (int i = 0; i < _ilist.Count; i++) {
                    UIDragScrollView[] drags = _ilist[i].GetComponentsInChildren<UIDragScrollView>();
                    // Only buttons with exactly two drag components are changed.
                    if (drags.Length == 2) {
                        if (drags[1] != null) {
                            drags[1].scrollView = RoomViewController.GetInstance().GetInventoryView().GetPanelScrView();
                        }
                    }
                }
                this.gameObject.transform.localPosition = new Vector3(0,0f,0);
                _isInitaialized = true;
            }
		});
	}

	/// <summary>
	/// Uses the cell size and total count saved by the last UpdateItemView.
	/// </summary>
	public void AbstractResetItemsPosition () {
		ResetItemsPosition(this.gameObject, _cellW, _cellH, _totalItemNum, false);
	}
	
	/// <summary>
	/// Fills one pooled button from _iiList[i]; key is the button's position key, and the method
	/// returns early when the button already shows that key, so repeated scroll refreshes skip the
	/// work. It also records the button in _iDict under category_time.
	/// </summary>
	private void UpdateItemObj ( GameObject btn, int i, string key, bool isInit = false) {

        if (_iiList.Count == 0) {
            return;
        }
        if (_iiList[i] == null) {
            return;
        }

        var script = btn.GetComponent<InventoryItemViewBtns>();
        if (script.oldRefKey == key) {
            return;
        }
		var id = _iiList[i].category + "_" + _iiList[i].time.ToString();
		_iDict[id] = script;
        UpdateLockIconStatusToButton(_iiList[i].id, id, script);
        UpdateFavoriteIconStatusToButton(_iiList[i].id, id, script);

		if (InventryItemManager.GetInstance().IsNew(id)) {
			script.newIcon.SetActive(true);
		} else {
			script.newIcon.SetActive(false);
		}

		// turn stays 0 for weapons, so only items can reach the broken icon and broken label.
		int turn = 0;
        bool equipStatus = false;
		if (_iiList[i].material == "none") {
			turn = ItemHistorySaveDataManager.CalculateUnbreakableItemReusableTurnFromActualItemID(id);
			turn = PlayerParamsManager.GetInstance().FixItemTurnForGamePlayer(id, turn);
			equipStatus = ItemHistorySaveDataManager.IsOverBroken(_iiList[i].defaultTurn, ItemHistorySaveDataManager.GetUseCount(id), _iiList[i].isInfiniteAvailable);
			script.itemType = InventoryItemViewBtns.eItemType.Item;
			script.UpdateItemAtlas();
			script.brokenMaterialID = _iiList[i].brokenMaterialID;

		} else {
			script.itemType = InventoryItemViewBtns.eItemType.Weapon;
			script.UpdateEquipAtlas();
		}
		var disp_turn = turn.ToString();
        script.isActive = true;
        script.id = id;
        script.itemID = _iiList[i].id;
        script.pic.enabled = true;
        // A finite item at 50 turns or more shows its _Broken sprite: turn 50 gives the broken
        // icon, 49 the normal one.
        script.pic.spriteName = (turn >= 50 && !(_iiList[i].isInfiniteAvailable)) ? _iiList[i].icon + "_Broken" : _iiList[i].icon;
        script.pic.MakePixelPerfect();
        script.pic.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
        // The shadow is hidden first so a reused button does not keep a previous item's shadow.
        script.shadow.gameObject.SetActive(false);
        if (_iiList[i].material == "none") {
            if (equipStatus) {
    			script.shadow.spriteName = script.pic.spriteName;
    			script.shadow.MakePixelPerfect();
    			script.shadow.gameObject.SetActive(true);
                script.shadow.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
            }
        }
		script.btntype = InventoryItemViewBtns.eBtnType.None;
        script.ResetValueObjPosition();
        script.rarity.enabled = true;
        // The sprite name is Icon_Rarity plus the number; from rarity 3 low-spec devices add _00,
        // so rarity 4 becomes Icon_Rarity4_00 there and Icon_Rarity4 elsewhere.
        string rare = string.Format ("Icon_Rarity{0}", _iiList [i].rare);
        if (_iiList [i].rare >= 3) {
            rare = string.Format ("Icon_Rarity{0}", _iiList [i].rare) + (!Utility.IsLowSpecDevice() ? "" : "_00");
        }
        script.rarity.spriteName = rare;
        script.rareNum = _iiList[i].rare;
       
        script.didItemSelectDelegate = this.AddItemToEquipedView;
        script.didItemDeSelectDelegate = this.RemoveItemToEquipedView;
        // Only finite items get the reload-on-broken-deselect callback.
        if (!(_iiList[i].isInfiniteAvailable)) {
            script.didBrokenItemDeSelectDelegate = this.ReloadItemView;
        }

        // Overlay, bar and equip mark are reset before the equipped check so reused buttons start
        // neutral.
        Utility.CustomSetActive (script.overlay, 0);
        Utility.CustomSetActive (script.expBar, 0);
        Utility.CustomSetActive (script.equip, 0);
        script.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
        script.equipSpr.spriteName = string.Empty;
        script.bgSpr.spriteName = "Window01_Bg2";
        if (InventryItemManager.GetInstance().IsEquiped(id)) {
            Utility.CustomSetActive (script.equip, 1f);
            script.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
            script.equipSpr.spriteName = "Icon_Equip";
            script.bgSpr.spriteName = "Window01_Bg_Equip";
        }

        script.UpdateNormalItemView();
        // Weapons show the _002 string; items under 50 turns or infinite show the use count in
        // UseCount sort or the remaining turn otherwise, and other items show the _004 string.
        if (disp_turn != string.Empty) {
            if (_iiList[i].material != "none") {
                script.valueLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_002", true);
            } else {
                if (turn < 50 || _iiList[i].isInfiniteAvailable) {
                    if (sortType == eSortType.UseCount) {
                        script.valueLb.text = _iiList[i].useItemCount + LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_005", true);
                    } else {
                        script.valueLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_003", true) + disp_turn;
                    }
                } else {
                    script.valueLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_004", true);
                }
            }
		} else {
            if (_iiList[i].material != "none") {
                script.valueLb.text =  LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_002", true);
            } else {
                script.valueLb.text = string.Empty;
            }
        }
		// The key is rebuilt from the current position in the same form as the keys in
		// _itemIndexes.
		var _id = btn.transform.localPosition.x.ToString() + "_" + btn.transform.localPosition.y.ToString();
		script.oldRefKey = _id;
	}

	/// <summary>
	/// Advances to the next sort type, wrapping after the last: None, UseCount, Rare, then None
	/// again. Saves the new type and returns its display name; the list is only re-sorted when
	/// UpdateItemView next runs.
	/// </summary>
	public string SortItem () {
		// Sort
		int itemSortMax = System.Enum.GetValues(typeof(eSortType)).Length;
		_sortCount = (int)sortType;
		_sortCount ++;
		this.sortType = (eSortType)_sortCount;
		if (_sortCount % itemSortMax == 0) {
			_sortCount = 0;
			this.sortType = eSortType.None;
		}

        SaveDataManager.GetInstance().PlayerParams.UpdateInventorySortIndexInfos(InventoryItemView.SAVE_DATA_SORT_INDEX_KEY, (int)sortType);

		string sortedName = GetSortedItemName();
		return sortedName;

	}


	public string GetSortedItemName() {
		var str = _sortTypeName[(int)this.sortType];
		return str;
	}

	/// <summary>
	/// Sets or clears the equip mark on the button showing id: an empty val clears it, any other
	/// value sets it, and unknown ids are ignored.
	/// </summary>
	public void UpdateEquipedView(string id, string val) {
		if (!_iDict.ContainsKey(id)) {
			return;
		}
		if (val == string.Empty) {
			Utility.CustomSetActive (_iDict[id].equip, 0f);
			_iDict[id].equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
			_iDict[id].equipSpr.spriteName = string.Empty;
			_iDict[id].bgSpr.spriteName = "Window01_Bg2";
		} else {
			Utility.CustomSetActive (_iDict[id].equip, 1f);
			_iDict[id].equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
			_iDict[id].equipSpr.spriteName = "Icon_Equip";
			_iDict[id].bgSpr.spriteName = "Window01_Bg_Equip";
		}
	}

	/// <summary>
	/// After equipping, refreshes only empty cells, because the second argument makes
	/// UpdateScrollContents skip filled ones.
	/// </summary>
	public void AddItemToEquipedView(string itemid, string id) {
		_equipedItemView.EquipItem(itemid,id);
		UpdateScrollContents(false, true);
	}
	/// <summary>
	/// The equipped view then clears the equip mark here through UpdateEquipedView.
	/// </summary>
	public void RemoveItemToEquipedView(string itemid, string id) {
		_equipedItemView.RemoveUsersItem(itemid,id);
	}

    public void ReloadItemView() {
        UpdateItemView();
    }

	/// <summary>
	/// Deactivates the RoomViewController items at each index of _ilist instead of destroying
	/// anything, then empties all lists and maps.
	/// </summary>
	public void RemoveAllItems() {
        if (_ilist != null) {
            for (var i = 0; i < _ilist.Count; i++) {
                if (RoomViewController.GetInstance().items[i].activeSelf) {
                    RoomViewController.GetInstance().items[i].SetActive(false);
                }
                _ilist[i] = null;
            }
            _ilist.Clear();
        }
        if (_iiList != null) {
            for (var i = 0; i < _iiList.Count; i++) {
                _iiList[i] = null;
            }
            _iiList.Clear();
        }
        if (_iDict != null) {
            _iDict.Clear();
        }
        if (_itemIndexes != null) {
            _itemIndexes.Clear();
        }
    }


    /// <summary>
    /// Walks the first MAX_INVENTRY_ITEM_ADD children, looks up each one's position key in
    /// _itemIndexes and fills the button or marks it empty; nothing happens while there are no
    /// children or before the map exists.
    /// </summary>
    public void UpdateScrollContents(bool isInit = false, bool isUpdateItemNone = false) {
        var transChildren = this.gameObject.GetComponent<ScrollManager>().GetChildren();
        for (int i = 0, max = RoomViewController.MAX_INVENTRY_ITEM_ADD; i < max; i++) {
            if (transChildren.Count != 0) {
                Transform item = transChildren[i];
                string itemId = item.gameObject.transform.localPosition.x.ToString() + "_" + item.gameObject.transform.localPosition.y.ToString();
                if (_itemIndexes != null) {
                    // Position keys missing from the map, such as cells past totalNum, are treated
                    // like -1 and shown empty.
                    int index = _itemIndexes.TryGetValue(itemId, out index) ? index : -1;
                    if (index != -1) {
                        if (!isUpdateItemNone) {
                            UpdateItemObj(item.gameObject, index, itemId, isInit);
                        }
                    } else {
                        UpdateItemNone(item.gameObject);
                    }
                }
            }
        }
    }

	public void OnClick () {
	}
}
