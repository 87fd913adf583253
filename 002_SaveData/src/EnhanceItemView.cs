/*
 * Builds the scrollable item grid used to pick enhance bases and materials, from the player's
 * saved items. UpdateItemView turns each saved item into an InventryItemData, fills it from the
 * item or equipment master data, sorts it into one of three groups and joins them into _iiList. It
 * then lays the pooled child buttons out on a grid and records which list index belongs at each
 * grid position in _itemIndexes. UpdateScrollContents reads each child's current position and
 * either draws that item with UpdateItemObj or blanks the slot. Selecting a button is forwarded to
 * the EnhanceSetItemView, and SortItem cycles the sort order and saves it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(InventoryItemViewBtns))]
public class EnhanceItemView : BaseItemView {
    /// <summary>
    /// Key under which the chosen sort order is stored through UpdateInventorySortIndexInfos in
    /// SortItem.
    /// </summary>
    public const string SAVE_DATA_SORT_INDEX_KEY = "EI";
    public int id;
    public GameObject enhanceSetItemView;
    public int itemNum;
    public eSortType sortType;
    public UIScrollView uiScrollView;
    /// <summary>
    /// Localized sort labels indexed by the integer value of eSortType, filled in Initialize and
    /// read by GetSortedItemName.
    /// </summary>
    private string[] _sortTypeName = new string[6];

    /// <summary>
    /// The integer order of these values matters: SortItem steps through them by casting to int,
    /// and _sortTypeName is indexed the same way.
    /// </summary>
    public enum eSortType {
        Exp,
        None,
        UseCount,
        LatestFirst
    }

    private EnhanceSetItemView _enhanceSetItemView;
    private EnhanceView _enhanceView;
    /// <summary>
    /// Pooled child buttons taken from ScrollManager on the first layout pass; rebuilt only when
    /// _isInitaialized is false.
    /// </summary>
    private List<GameObject> _ilist;
    /// <summary>
    /// Display-ordered item data; a grid index stored in _itemIndexes points into this list.
    /// </summary>
    private List<InventryItemData> _iiList;
    /// <summary>
    /// Button currently showing each item, keyed by category plus "_" plus the item's time value,
    /// as built in UpdateItemObj.
    /// </summary>
    private Dictionary<string, InventoryItemViewBtns> _iDict;

    private int _sortCount = 0;
    private int _totalItemNum;
    private float _cellW;
    private float _cellH;

    /// <summary>
    /// False until the delayed callback at the end of UpdateItemView finishes the first layout;
    /// while false, the next UpdateItemView call repositions every pooled button.
    /// </summary>
    private bool _isInitaialized;

    /// <summary>
    /// Maps a position string "x_y" to an index in _iiList, or -1 for a grid slot with no item to
    /// show.
    /// </summary>
    private Dictionary<string, int> _itemIndexes;

    /// <summary>
    /// Must run before UpdateItemView, because it sets the labels, _enhanceView and
    /// _enhanceSetItemView that the build and drawing steps read.
    /// </summary>
    public void Initialize() {
        _sortTypeName[0]
            = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_008");
        _sortTypeName[1]
            = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_001");
        _sortTypeName[2]
            = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_017");
        _sortTypeName[3]
            = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_016");

        _enhanceView   = RoomViewController.GetInstance().GetEnhanceView();
        _enhanceSetItemView = enhanceSetItemView.GetComponent<EnhanceSetItemView>();

        _isInitaialized = false;

        // The first build is deferred by 0.1 seconds and passes wait 0.01, so its own finishing
        // callback fires 0.01 * 12 + 0.1 = 0.22 seconds after it runs.
        QUABERENActionDelay.Action(0.1f).Play(delegate {
            UpdateItemView(0, 0.01f);
            this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();                   
        });
                                        
        uiScrollView = GetScrollView(gameObject);
    }

    /// <summary>
    /// The delay parameter is not read here; wait only stretches the finishing callback to wait *
    /// 12 + 0.1 seconds, and isEvo is not read.
    /// </summary>
    public void UpdateItemView(float delay = 0.0f, float wait = 0.0f, bool isEvo = false) {

        // A forced reset clears the initialized flag so the full layout pass below runs again; the
        // flag is cleared on every call, so each request applies once.
        bool isResetData = isForceReset;
        if (isResetData) {
            _isInitaialized = false;
        }
        isForceReset = false;

        // Clears the old lists and hides the pooled buttons before everything is rebuilt from save
        // data.
        RemoveAllItems();

        _cellW = gameObject.GetComponent<UIGrid>().cellWidth;
        _cellH = gameObject.GetComponent<UIGrid>().cellHeight;


        List<string> equipedItems = SaveDataManager.GetInstance().PlayerParams.equipedItems;
        _iiList = new List<InventryItemData>();
        List<InventryItemData> em = new List<InventryItemData>();
        List<InventryItemData> ew = new List<InventryItemData>();
        if (_itemIndexes != null) {
            _itemIndexes.Clear();
        }
        _itemIndexes = new Dictionary<string, int>();

        List<InventryItemData> te = new List<InventryItemData>();
        string[] splitChar = { "_" };
        List<SaveData.UserItem> userItems
            = SaveDataManager.GetInstance().PlayerParams.userItems.GetUserItem();
        for (int j = 0; j < userItems.Count; j++) {
            var userItem = userItems[j];
            string id = userItem.id;
            int startTime = userItem.time;
            string startTimeString = startTime.ToString();
            // The category is the text before the first underscore of the saved id, and it chooses
            // between the item master and the equipment master below.
            string[] itemCategory = id.Split(splitChar, StringSplitOptions.None);
            var iid = new InventryItemData();
            iid.id = id;
            iid.category = itemCategory[0];
            // Stays "0" unless the category-plus-time key appears in the player's equipped list,
            // in which case the saved equipped flag is copied.
            iid.equiped = "0";
            iid.isBase = userItem.isBase.ToString();
            iid.isMaterial = userItem.isMaterial.ToString();
            iid.time = long.Parse(startTimeString);
            iid.strTime = startTimeString;
            iid.isFavorite = userItem.isFavorite;
            string itemId = itemCategory[0] + "_" + iid.time.ToString();
            iid.isNew = InventryItemManager.GetInstance().GetNewIcon(itemId);
            iid.useItemCount = ItemHistorySaveDataManager.GetUseCount(itemId);
            if (equipedItems.Contains(itemId)) {
                iid.equiped = userItem.equiped.ToString();
            }
            iid.isOverlayActive = false;
            // In Enhance mode while choosing a base, every entry starts with its overlay on.
            if (_enhanceView.mode == EnhanceView.eDisplayMode.Enhance
                && _enhanceView.selectMode == EnhanceView.eSelectMode.Base) {
                iid.isOverlayActive = true;
            }
            // Anything not in the Weapon category is looked up as an item; its material is fixed
            // to "none", which UpdateItemObj later uses to tell items from equipment.
            if (itemCategory[0] != "Weapon") {
                ItemMasterData masterData
                    = ItemMasterManager.GetInstance().GetMasterData(id);
                int sortArrayIndex
                    = ItemMasterManager.GetInstance().GetMasterIndex(id);
                iid.rare = masterData.rare;
                iid.performance = 0;
                iid.enhanceLevel = masterData.enhanceLevel;
                iid.defaultTurn = masterData.turn;
                iid.icon = masterData.icon;
                iid.sell = masterData.sell;
                iid.hasSkill = masterData.hasSkill;
                iid.material = "none";
                iid.brokenMaterialID = masterData.brokenMaterialID;
                iid.enhanceSortVal = masterData.enhanceBaseExp;
                // Experience is base exp times enhance level, or plain base exp at level 0; for
                // example base 30 at level 3 gives 90, and at level 0 gives 30.
                iid.expVal = iid.enhanceLevel != 0
                    ? masterData.enhanceBaseExp * iid.enhanceLevel
                    : masterData.enhanceBaseExp;
                // The sort key depends on the current sortType name and the item sort master; the
                // equipment branch passes equipment data and the weapon sort master instead.
                iid.sortIndex = CalculateSortIndex(
                    sortType.ToString(),
                    iid,
                    sortArrayIndex,
                    ItemSortMasterManager.GetInstance().itemSortMaster,
                    masterData,
                    null,
                    true,
                    false);
                // While choosing materials, equipped items and evolution materials get an overlay,
                // which also moves them to the last group.
                if (_enhanceView.mode == EnhanceView.eDisplayMode.Enhance
                    && _enhanceView.selectMode == EnhanceView.eSelectMode.Material) {
                    if (iid.equiped == "1"
                        || iid.material == "evolution") {
                        iid.isOverlayActive = true;
                    }
                }
                // Items without an overlay go in em and items with one go in te.
                if (!iid.isOverlayActive) {
                    em.Add(iid);
                } else {
                    te.Add(iid);
                }
            } else {
                EquipmentsMasterData materialData
                    = EquipmentsMasterManager.GetInstance().GetMasterData(id);
                // Equipment whose master material is "none" is skipped entirely, so it is never
                // listed, counted or shown.
                if (materialData.material == "none") {
                    continue;
                }
                int sortArrayIndex
                    = EquipmentsMasterManager.GetInstance().GetMasterIndex(id);
                iid.rare = materialData.rare;
                iid.performance = 0;
                iid.enhanceLevel = materialData.enhanceLevel;
                iid.icon = materialData.icon;
                iid.sell = materialData.sell;
                iid.material = materialData.material;
                iid.enhanceSortVal
                    = materialData.enhanceBaseExp
                      * (iid.enhanceLevel != 0 ? iid.enhanceLevel : 1)
                      + (iid.material == "none" ? 1000 * 100 : 0);
                iid.expVal = iid.enhanceLevel != 0
                    ? materialData.enhanceBaseExp * iid.enhanceLevel
                    : materialData.enhanceBaseExp;
                iid.sortIndex = CalculateSortIndex(
                    sortType.ToString(), iid, sortArrayIndex,
                    ItemSortMasterManager.GetInstance().weaponSortMaster,
                    null, materialData, true, false);
                ew.Add(iid);
            }
        }

        itemNum = te.Count + _iiList.Count + ew.Count;
        // Each group is sorted on its own in ascending sortIndex order before the groups are
        // joined.
        em.Sort(delegate(InventryItemData t1, InventryItemData t2) {
            if (t1.sortIndex < t2.sortIndex) {
                return -1;
            } else if (t1.sortIndex > t2.sortIndex) {
                return 1;
            }
            return 0;
        });
        ew.Sort(delegate(InventryItemData t1, InventryItemData t2) {
            if (t1.sortIndex < t2.sortIndex) {
                return -1;
            } else if (t1.sortIndex > t2.sortIndex) {
                return 1;
            }
            return 0;
        });
        te.Sort(delegate(InventryItemData t1, InventryItemData t2) {
            if (t1.sortIndex < t2.sortIndex) {
                return -1;
            } else if (t1.sortIndex > t2.sortIndex) {
                return 1;
            }
            return 0;
        });
        // Final order: equipment first, then items without an overlay, then items with an overlay.
        for (int k = 0; k < ew.Count; k++) {
            _iiList.Add(ew[k]);
        }
        ew.Clear();
        for (int k = 0; k < em.Count; k++) {
            _iiList.Add(em[k]);
        }
        em.Clear();
        for (int k = 0; k < te.Count; k++) {
            _iiList.Add(te[k]);
        }
        te.Clear();

        _iDict = new Dictionary<string, InventoryItemViewBtns>();

        // The grid size is the player's item capacity, or the item count if that is larger; for
        // example a capacity of 100 with 120 items gives 120 slots.
        string itemMax = PlayerParamsManager.GetInstance().GetItemMax().ToString();
        int toalItemNum = int.Parse(itemMax);
        if (_iiList.Count >= Int32.Parse(itemMax)) {
            toalItemNum = _iiList.Count;
        }
        _totalItemNum = toalItemNum;

        UpdateActiveChildNum(toalItemNum);

        List<Transform> children = gameObject.GetComponent<ScrollManager>().GetChildren();

        // First pass: place the first MAX_INVENTRY_ITEM_ADD pooled children on the grid, turn on
        // those within the slot count, and clear their cached position keys so they all redraw.
        if (!_isInitaialized) {
            _ilist = new List<GameObject>();
            for (int i = 0; i < RoomViewController.MAX_INVENTRY_ITEM_ADD; i++) {
                // Column comes from i modulo the column count and row from integer division. On
                // low-spec devices the column step is cellWidth + 25 with a 53 offset, otherwise
                // just cellWidth; with 5 columns, cellWidth 100 and i = 7, x = 200 and y =
                // -cellHeight.
                var x = 53.0f
                    + (_cellW + 25.0f)
                    * Mathf.Floor((float)(i % RoomViewController.MAX_INVENTRY_ITEM_COL));
                if (!Utility.IsLowSpecDevice()) {
                    x = _cellW
                        * Mathf.Floor((float)(i % RoomViewController.MAX_INVENTRY_ITEM_COL));
                }
                var y = -_cellH
                    * Mathf.Floor((float)(i / RoomViewController.MAX_INVENTRY_ITEM_COL));
                GameObject newBtn = children[i].gameObject;
                newBtn.transform.localPosition = new Vector3(x, y, 0);
                newBtn.transform.localScale = new Vector3(3, 3, 1);
                if (i < toalItemNum) {
                    newBtn.SetActive(true);
                }
                _ilist.Add(newBtn);
                newBtn.GetComponent<InventoryItemViewBtns>().isActive = true;
                newBtn.GetComponent<InventoryItemViewBtns>().oldRefKey
                    = string.Empty;
            }

            gameObject.GetComponent<ScrollManager>().GetUIScrollView().dragState
                = UIScrollView.DragState.None;

            // The 0.01 offset is undone by the delayed callback below, which sets the position
            // back to 0.
            gameObject.transform.localPosition = new Vector3(0, 0.01f, 0);
        } else {
            // Later passes keep the buttons where they are and only clear their cached position
            // keys, so UpdateScrollContents redraws each of them.
            for (int i = 0; i < children.Count; i++) {
                var child = children[i];
                child.gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
            }
        }

        // Uses the same grid formula as the layout pass, so the keys match the strings
        // UpdateScrollContents builds from child positions; slots past the item count map to -1.
        for (int i = 0; i < toalItemNum; i++) {
            var x = 53.0f
                + (_cellW + 25.0f) * Mathf.Floor((float)(i % RoomViewController.MAX_INVENTRY_ITEM_COL));
            if (!Utility.IsLowSpecDevice()) {
                x = _cellW
                    * Mathf.Floor((float)(i % RoomViewController.MAX_INVENTRY_ITEM_COL));
            }
            var y = -_cellH
                * Mathf.Floor((float)(i / RoomViewController.MAX_INVENTRY_ITEM_COL));
            if (i < _iiList.Count) {
                _itemIndexes[x.ToString() + "_" + y.ToString()] = i;
            } else {
                _itemIndexes[x.ToString() + "_" + y.ToString()] = -1;
            }
        }

        // Draws every slot at its current position, then refreshes the scroll manager and forces a
        // redraw.
        UpdateScrollContents(true);
        this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
        ForceToRedraw();

        // After the delay, on the first pass only, points the second UIDragScrollView under each
        // button at the enhance panel's scroll view, restores the y position and marks the view
        // initialized.
        QUABERENActionDelay.Action(wait * 12f + 0.10f).Play(delegate {
            if (!_isInitaialized) {
                for (int i = 0; i < _ilist.Count; i++) {
                    var uidsv = _ilist[i].GetComponentsInChildren<UIDragScrollView>();
                    if (uidsv.Length == 2
                        && uidsv[1] != null) {
                        uidsv[1].scrollView
                            = RoomViewController.GetInstance().GetEnhanceView().GetPanelScrView();
                    }
                }
                gameObject.transform.localPosition = new Vector3(0, 0.0f, 0);
                _isInitaialized = true;
            }
        });
    }

    /// <summary>
    /// Repositions the buttons with the cell size and slot count saved by the last UpdateItemView.
    /// </summary>
    public void AbstractResetItemsPosition() {
        ResetItemsPosition(
            gameObject,
            _cellW,
            _cellH,
            _totalItemNum,
            true);
    }

    /// <summary>
    /// Fills one button from _iiList[i]. key is the button's position string, and if it equals the
    /// button's cached oldRefKey the button already shows this slot and is left as it is.
    /// </summary>
    private void UpdateItemObj(
        GameObject btn, int i, string key, bool isInit = false)
    {
        if (_iiList.Count == 0) {
            return;
        }
        if (_iiList[i] == null) {
            return;
        }
        InventoryItemViewBtns eibtn = btn.GetComponent<InventoryItemViewBtns>();
        if (eibtn.oldRefKey == key) {
            return;
        }

        string itemId = _iiList[i].category + "_" + _iiList[i].time.ToString();
        _iDict[itemId] = eibtn;
        UpdateLockIconStatusToButton(_iiList[i].id, itemId, eibtn);
        UpdateFavoriteIconStatusToButton(_iiList[i].id, itemId, eibtn);

        eibtn.newIcon.SetActive(
            InventryItemManager.GetInstance().IsNew(itemId));

        int reusableTurn = 0;
        bool isBroken = false;
        // Items show a reusable turn count computed from the category-plus-time key and use the
        // item atlas; equipment uses the equipment atlas and keeps a turn of 0.
        if (_iiList[i].material == "none") {
            reusableTurn
                = ItemHistorySaveDataManager.CalculateUnbreakableItemReusableTurnFromActualItemID(
                    itemId);

            eibtn.itemType = InventoryItemViewBtns.eItemType.Item;
            eibtn.UpdateItemAtlas();
            eibtn.brokenMaterialID = _iiList[i].brokenMaterialID;
            // Broken state compares the item's default turn with its recorded use count, unless
            // the item is infinitely available.
            isBroken = ItemHistorySaveDataManager.IsOverBroken(_iiList[i].defaultTurn, ItemHistorySaveDataManager.GetUseCount(itemId), _iiList[i].isInfiniteAvailable);
        } else {
            eibtn.itemType = InventoryItemViewBtns.eItemType.Weapon;
            eibtn.UpdateEquipAtlas();
        }
        string turn = reusableTurn.ToString();

        eibtn.isActive = true;
        eibtn.id = itemId;
        eibtn.itemID = _iiList[i].id;
        eibtn.sell = _iiList[i].sell;
        eibtn.valueLb.text = string.Empty;
        eibtn.pic.enabled = true;
        // At 50 or more reusable turns, an item that is not infinitely available uses its icon
        // name with "_Broken" added.
        eibtn.pic.spriteName = reusableTurn >= 50
                                && _iiList[i].isInfiniteAvailable == false
            ? _iiList[i].icon + "_Broken"
            : _iiList[i].icon;
        eibtn.pic.MakePixelPerfect();
        eibtn.pic.transform.localScale = new Vector3(1.33f, 1.33f, 1.00f);
        eibtn.shadow.gameObject.SetActive(false);
        // The shadow copies the icon sprite and is shown only for items judged broken above;
        // otherwise it stays hidden.
        if (_iiList[i].material == "none") {
            if (isBroken) {
                eibtn.shadow.spriteName = eibtn.pic.spriteName;
                eibtn.shadow.MakePixelPerfect();
                eibtn.shadow.gameObject.SetActive(true);
                eibtn.shadow.transform.localScale = new Vector3(1.33f, 1.33f, 1.00f);
            }
        }
        eibtn.rarity.enabled = true;
        // Rarity sprite name, for example "Icon_Rarity4"; on low-spec devices rarity 3 and up adds
        // "_00", giving "Icon_Rarity4_00".
        string rare = string.Format("Icon_Rarity{0}", _iiList[i].rare);
        if (_iiList[i].rare >= 3) {
            rare = string.Format("Icon_Rarity{0}", _iiList[i].rare) + (Utility.IsLowSpecDevice() ? "_00" : string.Empty);
        }
        eibtn.rarity.spriteName = rare;
        eibtn.rareNum = _iiList[i].rare;

        // Selecting or deselecting the button is forwarded to the set-item view through the two
        // methods below.
        eibtn.didItemSelectDelegate = AddItemToToSetItemView;
        eibtn.didItemDeSelectDelegate = RemoveItemToSetItemView;

        // Overlay, exp bar, equip mark and background are reset first so a reused button carries
        // nothing over from the item it showed before.
        Utility.CustomSetActive(eibtn.overlay, 0);
        Utility.CustomSetActive(eibtn.expBar, 0);
        Utility.CustomSetActive(eibtn.equip, 0);
        eibtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
        eibtn.bgSpr.spriteName = "Window01_Bg2";
        if (InventryItemManager.GetInstance().IsEquiped(itemId)) {
            Utility.CustomSetActive(eibtn.equip, 1);
            eibtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
            eibtn.equipSpr.spriteName = "Icon_Equip";
            eibtn.bgSpr.spriteName = "Window01_Bg_Equip";
        }
        eibtn.UpdateNormalItemView();

        // Default label: equipment gets one fixed text, items at the 50-turn limit get another,
        // and other items get a text followed by the turn count.
        if (turn != string.Empty) {
            if (_iiList[i].material != "none") {
                eibtn.valueLb.text
                    = LocalizedStringManager.GetInstance()
                        .getLocalizedString("UI_alrelinInventryCard_002");
            } else if (reusableTurn >= 50
                       && _iiList[i].isInfiniteAvailable == false) {
                eibtn.valueLb.text
                    = LocalizedStringManager.GetInstance()
                        .getLocalizedString("UI_alrelinInventryCard_004");
            } else {
                eibtn.valueLb.text
                    = LocalizedStringManager.GetInstance()
                          .getLocalizedString("UI_alrelinInventryCard_003")
                      + turn;
            }
        } else {
            if (_iiList[i].material != "none") {
                eibtn.valueLb.text
                    = LocalizedStringManager.GetInstance()
                        .getLocalizedString("UI_alrelinInventryCard_002");
            } else {
                eibtn.valueLb.text = string.Empty;
            }
        }

        // Some sort modes replace that label: Exp shows "iExp" plus the exp value, while None and
        // UseCount show the use count for items only; LatestFirst keeps the default.
        if (sortType == eSortType.Exp) {
            eibtn.valueLb.text = "iExp" + _iiList[i].expVal.ToString();
        } else if (this.sortType == eSortType.None
                   || this.sortType == eSortType.UseCount) {
            if (_iiList[i].material == "none") {
                eibtn.valueLb.text
                    = _iiList[i].useItemCount
                      + LocalizedStringManager.GetInstance()
                          .getLocalizedString("UI_alrelinInventryCard_005");
            }
        }

        // An item flagged as both base and material ends with Material status, because that
        // assignment comes second.
        if (InventryItemManager.GetInstance().IsEnhanceBase(itemId)) {
            eibtn.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.Base;
            eibtn.SetEnhanceBase(true);
        }
        if (InventryItemManager.GetInstance().IsMaterial(itemId)) {
            eibtn.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.Material;
            eibtn.SetEnhanceMaterial(true);
        }
        if (_iiList[i].isOverlayActive) {
            Utility.CustomSetActive(eibtn.overlay, 1);
        }
        // Cached only after the button is fully drawn, so the next call for this same position
        // returns early.
        eibtn.oldRefKey = btn.transform.localPosition.x.ToString()
                          + "_"
                          + btn.transform.localPosition.y.ToString();
    }

    /// <summary>
    /// Rebuilds with the current sortType; SortItem changes the order but does not rebuild by
    /// itself.
    /// </summary>
    public void AutoSort() {
        UpdateItemView(0);
    }

    /// <summary>
    /// Hides RoomViewController's items at the same indices as the pooled buttons, then empties
    /// every list and map so UpdateItemView starts from nothing.
    /// </summary>
    public void RemoveAllItems() {
        if (_ilist != null) {
            for (int i = 0; i < _ilist.Count; i++) {
                if (RoomViewController.GetInstance().items[i].activeSelf) {
                    RoomViewController.GetInstance().items[i].SetActive(false);
                }
                _ilist[i] = null;
            }
            _ilist.Clear();
        }
        if (_iiList != null) {
            for (int i = 0; i < _iiList.Count; i++) {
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
    /// Turns the material mark on a button on or off by its category-plus-time key; keys with no
    /// button are ignored.
    /// </summary>
    public void UpdateMaterialEquip(string id, bool isRemove) {
        if (_iDict.ContainsKey(id)) {
            if (!isRemove) {
                _iDict[id].SetEnhanceMaterial(true);
                _iDict[id].enhanceSatus
                    = InventoryItemViewBtns.eEnhanceStatus.Material;
            } else {
                _iDict[id].SetEnhanceMaterial(false);
                _iDict[id].enhanceSatus
                    = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
    }

    /// <summary>
    /// Moves to the next sort type and wraps back to Exp; with 4 values, LatestFirst (3) becomes 4,
    /// and 4 % 4 == 0 resets it to Exp.
    /// </summary>
    public string SortItem() {
        int sortTotolCount
            = Enum.GetValues(
                typeof (eSortType)).Length;
        _sortCount = (int) sortType;
        _sortCount++;
        sortType = (eSortType) _sortCount;
        if (_sortCount % sortTotolCount == 0) {
            _sortCount = 0;
            sortType = eSortType.Exp;
        }

        // Stores the new order under the "EI" key before returning its localized label.
        SaveDataManager.GetInstance().PlayerParams.UpdateInventorySortIndexInfos(SAVE_DATA_SORT_INDEX_KEY, (int) sortType);

        string t = GetSortedItemName();
        return t;
    }

    public string GetSortedItemName() {
        string t = _sortTypeName[(int) this.sortType];
        return t;
    }

    /// <summary>
    /// Searches every mapped button by its id instead of by dictionary key, and clears the material
    /// mark on each match.
    /// </summary>
    public void RemoveSetMaterial(string id) {
        foreach (var iib in _iDict) {
            if (iib.Value.id == id) {
                iib.Value.SetEnhanceMaterial(false);
                iib.Value.enhanceSatus
                    = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
    }

    /// <summary>
    /// Clears the base and material marks on every mapped button; isActive is cleared only when
    /// isActiveReset is true.
    /// </summary>
    public void ResetItemData(bool isActiveReset = true) {
        if (_iDict != null) {
            foreach (var iib in _iDict) {
                if (isActiveReset) {
                    iib.Value.isActive = false;
                }
                iib.Value.SetEnhanceBase(false);
                iib.Value.SetEnhanceMaterial(false);
                iib.Value.enhanceSatus
                    = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
    }

    /// <summary>
    /// Keeps the buttons active, clears their marks and refreshes the set-item view with an empty
    /// id.
    /// </summary>
    public void Reset() {
        ResetItemData(false);
        _enhanceSetItemView.UpdateItemView(string.Empty, false);
    }

    /// <summary>
    /// After adding the material, refreshes with isUpdateItemNone set, so only empty slots are
    /// redrawn and item buttons keep their cached state.
    /// </summary>
    public void AddItemToToSetItemView(string itemid, string id)
    {
        _enhanceSetItemView.SetMaterial(itemid, id);
        UpdateScrollContents(false, true);
    }
    public void RemoveItemToSetItemView(string itemid, string id) {
        _enhanceSetItemView.RemoveUsersItem(itemid, id);
    }

    /// <summary>
    /// Walks MAX_INVENTRY_ITEM_ADD children and builds each position key with the same string
    /// format as UpdateItemView; nothing is drawn while the scroll manager has no children.
    /// </summary>
    public void UpdateScrollContents(bool isInit = false, bool isUpdateItemNone = false) {
        List<Transform> children = gameObject.GetComponent<ScrollManager>().GetChildren();
        for (int i = 0, n = RoomViewController.MAX_INVENTRY_ITEM_ADD; i < n; i++) {
            if (children.Count != 0) {
                var child = children[i];
                var key = child.gameObject.transform.localPosition.x.ToString()
                    + "_" + child.gameObject.transform.localPosition.y.ToString();
                if (_itemIndexes != null)
                {
                    int itemIndex;
                    // A position missing from the map is treated like an empty slot (-1) and
                    // blanked by UpdateItemNone.
                    itemIndex = !_itemIndexes.TryGetValue(key, out itemIndex) ? -1 : itemIndex;

                    if (itemIndex != -1) {
                        if (!isUpdateItemNone) {
                            UpdateItemObj(child.gameObject, itemIndex, key, isInit);
                        }
                    } else {
                        UpdateItemNone(child.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame and repeats the delayed callback's step, pointing each button's second
    /// UIDragScrollView at the enhance panel's scroll view.
    /// </summary>
    private void Update() {
        if (_ilist != null) {
            for (int i = 0; i < _ilist.Count; i++) {
                var uidsv = _ilist[i].GetComponentsInChildren<UIDragScrollView>();
                if (uidsv.Length == 2
                    && uidsv[1] != null) {
                    uidsv[1].scrollView
                        = RoomViewController.GetInstance().GetEnhanceView().GetPanelScrView();
                }
            }
        }
    }

    public void OnClick() {
    }
}
