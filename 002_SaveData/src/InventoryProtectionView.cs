/*
 * Builds and shows a scrollable grid of the player's protection items (helmet, armor, shield) and
 * lets the player cycle the sort order and clear equipped pieces by category. UpdateItemView reads
 * the saved protect items, turns each into an InventryItemData with a computed defence and sort
 * index, sorts them, and maps each grid slot position ("x_y") to an item index.
 * UpdateScrollContents then walks the ScrollManager's children and fills each one from the item at
 * its current position, or shows it as empty. Slots are matched by position, not by child order.
 * Initialize starts this chain through a delayed first UpdateItemView, which also finishes the
 * one-time layout and sets _isInitaialized.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

[RequireComponent(typeof(InventoryItemViewBtns))]
public class InventoryProtectionView : BaseItemView
{
    /// <summary>
    /// Save-data key under which SortItem stores the current sort type as an int.
    /// </summary>
    public const string SAVE_DATA_SORT_INDEX_KEY = "IP";

	public enum eSortType
    {
	    None = 0,
        SetEquip,
	    Perform,
	    Rare
    }

    public int                  id;
    public GameObject   itemView;
    public int                  itemNum;
    public eSortType            sortType;
    public UIScrollView uiScrollView;

    /// <summary>
    /// Indexed by (int)sortType; Initialize fills only slots 0 to 3, one per eSortType value.
    /// </summary>
    private string[]                _sortTypeName = new string[6];
    /// <summary>
    /// Grid child objects in first-layout order; RemoveAllItems uses the same indexes to deactivate
    /// RoomViewController.protects entries.
    /// </summary>
    private List<GameObject>        _ilist;
    private List<InventryItemData>  _iiList;
    /// <summary>
    /// Per-category button maps keyed by "category_time"; filled by UpdateItemObj and used by
    /// SelectProtection to clear equip visuals.
    /// </summary>
    private Dictionary<string, InventoryItemViewBtns>   _hDict;
    private Dictionary<string, InventoryItemViewBtns>   _aDict;
    private Dictionary<string, InventoryItemViewBtns>   _sDict;
    private int                 _sortCount;
    /// <summary>
    /// Slot count from the last UpdateItemView, the larger of the item cap and the item count; used
    /// by AbstractResetItemsPosition.
    /// </summary>
    private int                 _totalItemNum;
    private float               _cellW, _cellH;
    private bool _isInitaialized;
    /// <summary>
    /// Maps a slot position key "x_y" to an index into _iiList, or -1 for an empty slot.
    /// </summary>
    private Dictionary<string, int> _itemIndexes;

    public void Initialize(bool isDungeonDetail = false)
    {
        _sortTypeName[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_001", true);
        _sortTypeName[1] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_007", true);
        _sortTypeName[2] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_002", true);
        _sortTypeName[3] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_004", true);

        _isInitaialized = false;
        // The callback reads uiScrollView, which is assigned on the line after Play, so it relies
        // on Play deferring the callback.
        var action = QUABERENActionDelay.Action(0.2f);
        action.Play(() =>
        {
            this.UpdateItemView(0.02f, 0.01f);
            gameObject.GetComponent<ScrollManager>().scrollContainer = uiScrollView.gameObject;
            gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
        });

        this.uiScrollView = this.GetScrollView(gameObject);
    }

    /// <summary>
    /// delay and wait only set how long the end-of-layout callback waits; the data and slot mapping
    /// are rebuilt at once.
    /// </summary>
    public void UpdateItemView(float delay=0, float wait = 0)
    {
        this.RemoveAllItems();

        this._cellW = this.gameObject.GetComponent<UIGrid>().cellWidth;
        this._cellH = this.gameObject.GetComponent<UIGrid>().cellHeight;

        this._iiList = new List<InventryItemData>();
        if (this._itemIndexes != null)
        {
            this._itemIndexes.Clear();
        }
        this._itemIndexes = new Dictionary<string, int>();

        string[] delimiter = new string[] { "_" };

        List<SaveData.UserItem> userProtects = SaveDataManager.GetInstance().PlayerParams.userItems.GetUserProtectItem();
        for (var j = 0; j < userProtects.Count; j++)
        {
            var it = userProtects[j];
            var strId = it.id;
            var enhanceLevel = it.EnhanceLevel.ToString();
            var strTime = it.time.ToString();
            string[] cates = strId.Split(delimiter, StringSplitOptions.None);

            if(cates.Length == 0)
            {
                Debug.LogError("UpdateItemView cates.Length strId:" + strId + " time:" + it.time);
            }

            EquipmentsMasterData ed = EquipmentsMasterManager.GetInstance().GetMasterData(strId);
            int index = EquipmentsMasterManager.GetInstance().GetMasterIndex(strId);
            int numPerformance = 0;

            // Enhanced items take their defence as the matrix "def" for "level_N" plus the base
            // def, e.g. level 2 with matrix def 15 and base def 40 gives 55; level 0 uses the base
            // def alone.
            if (enhanceLevel != "0")
            {
                SLua.LuaTable enhanceData = EnhanceMatrixMasterManager.GetInstance().GetEnhanceMatrixLevelData(cates[0], ed.enhanceMatrixType, "level_" + enhanceLevel);
                // int.Parse throws if the matrix entry is not an integer string.
                numPerformance = int.Parse(enhanceData["def"].ToString());
                numPerformance += ed.def;
            }

            InventryItemData idata = new InventryItemData();
            idata.id = strId;
            idata.category = cates[0];
            idata.equiped = it.equiped.ToString();
            idata.time = long.Parse(strTime);
            idata.strTime = strTime;
            idata.isFavorite = it.isFavorite;
            // Same "category_time" format as the refKey that UpdateItemObj builds for the button.
            string key = cates[0] + "_" + idata.time.ToString();
            idata.isNew = InventryItemManager.GetInstance().GetNewIcon(key);
            idata.rare = ed.rare;
            idata.performance = (enhanceLevel == "0") ? ed.def : numPerformance;
            idata.enhanceLevel = int.Parse(enhanceLevel);
            idata.enhanceMaxLevel = ed.enhanceMaxLevel;
            idata.icon = ed.icon;
            idata.hasSkill = ed.hasSkill;
            idata.dispSkillNum = ed.skillNum;
            idata.material = ed.material;
            idata.setEquipsort = EquipmentsMasterManager.GetInstance().CalculateMatchEquipmentIndex(strId, MAX_SORT_MATCH_EQUIP_INDEX_VALUE, 999, false);
            // The sort index depends on the current sortType, so a new sort order only takes
            // effect on the next UpdateItemView.
            idata.sortIndex = CalculateSortIndex(sortType.ToString(), idata, index, ItemSortMasterManager.GetInstance().protectionSortMaster, null, ed, true, false);
            if (ed.hasSkill)
            {
                idata.skillNum = ed.skillNum;
            }
            else
            {
                idata.skillNum = 0;
            }

            this._iiList.Add(idata);
        }

        this.itemNum = this._iiList.Count;

        // Ascending by sortIndex; List.Sort is not stable, so items with equal indexes may swap
        // order between rebuilds.
        this._iiList.Sort((t1, t2) => t1.sortIndex == t2.sortIndex ? 0 : t1.sortIndex > t2.sortIndex ? 1 : -1);

        this._hDict = new Dictionary<string, InventoryItemViewBtns>();
        this._aDict = new Dictionary<string, InventoryItemViewBtns>();
        this._sDict = new Dictionary<string, InventoryItemViewBtns>();

        // At least itemMax slots are shown, e.g. cap 100 with 37 items gives 100 slots (63 empty),
        // and 120 items gives 120 slots.
        string itemMax = PlayerParamsManager.GetInstance().GetItemMax().ToString();
        int batchItemNum = int.Parse(itemMax);
        if (this._iiList.Count >= int.Parse(itemMax))
        {
            batchItemNum = this._iiList.Count;
        }
        this._totalItemNum = batchItemNum;
        this.UpdateActiveChildNum(batchItemNum);

        List<Transform> children = this.gameObject.GetComponent<ScrollManager>().GetChildren();

        // The first pass after Initialize lays out and registers all MAX_INVENTRY_ITEM_ADD
        // children; this needs the ScrollManager to hold at least that many.
        if (this._isInitaialized == false)
        {
            this._ilist = new List<GameObject>();
            for (var i = 0; i < RoomViewController.MAX_INVENTRY_ITEM_ADD; i++)
            {
                // Low-spec devices use a 53 offset and a 25 gap between columns; other devices
                // place columns exactly cellW apart. With four columns, index 5 is in column 1,
                // row 1.
                float x = 53f + (_cellW + 25f) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
                if (!Utility.IsLowSpecDevice())
                {
                    x = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
                }
                float y = -_cellH * Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);
                GameObject btn = children[i].gameObject;
                btn.transform.localPosition = new Vector3(x, y, 0f);
                btn.transform.localScale = new Vector3(3f, 3f, 1f);
                if (i < batchItemNum)
                {
                    btn.SetActive(true);
                }
                this._ilist.Add(btn);
                btn.GetComponent<InventoryItemViewBtns>().isActive = true;
                // An empty oldRefKey makes UpdateItemObj repopulate this button on the next pass.
                btn.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
            }

            // Offset by 0.01 until the delayed callback below resets the position to zero.
            gameObject.transform.localPosition = new Vector3(0f, 0.01f, 0f);
        }
        else
        {
            // Later rebuilds keep the existing layout and only force every child to refresh.
            for (var i = 0; i < children.Count; i++)
            {
                Transform targetObject = children[i];
                targetObject.gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
            }
        }

        // These positions use the same formula as the layout, so the string keys match the ones
        // UpdateScrollContents builds from each child's localPosition.
        for (var i = 0; i < batchItemNum; i++)
        {
            float x = 53f + (_cellW + 25f) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
            if (!Utility.IsLowSpecDevice())
            {
                x = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
            }
            float y = -this._cellH * Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);
            if (i < this._iiList.Count)
            {
                this._itemIndexes[x.ToString() + "_" + y.ToString()] = i;
            }
            else
            {
                this._itemIndexes[x.ToString() + "_" + y.ToString()] = -1;
            }
        }

        this.UpdateScrollContents(true);
        this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();

        // From Initialize this waits 0.01 × 12 + 0.02 = 0.14 seconds; with the defaults it is 0.
        var action = QUABERENActionDelay.Action(wait * 12f + delay);
        action.Play(() =>
        {
            if (_isInitaialized == false)
            {
                for (int i = 0; i < this._ilist.Count; i++)
                {
                    UIDragScrollView[] list = this._ilist[i].GetComponentsInChildren<UIDragScrollView>();
                    // Only when exactly two UIDragScrollView components are found is the second
                    // one pointed at the inventory panel's scroll view.
                    if (list.Length == 2 && list[1] != null)
                    {
                        list[1].scrollView = RoomViewController.GetInstance().GetInventoryView().GetPanelScrView();
                    }
                }

                gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                _isInitaialized = true;
            }
        });
    }

    /// <summary>
    /// Passes on the cell size and slot count cached by the last UpdateItemView, so that method
    /// must have run first.
    /// </summary>
    public void AbstractResetItemsPosition()
    {
        base.ResetItemsPosition(this.gameObject, this._cellW, this._cellH, this._totalItemNum, false);
    }

    /// <summary>
    /// key is the slot position; a button whose oldRefKey already equals it is left as it is, so
    /// repeated scroll passes skip unchanged slots.
    /// </summary>
    private void UpdateItemObj(GameObject btn, int i, string key, bool isInit=false)
    {
        if (this._iiList.Count == 0)
        {
            return;
        }

        if(this._iiList[i] == null)
        {
            return;
        }

        InventoryItemViewBtns viewBtn = btn.GetComponent<InventoryItemViewBtns>();

        if (viewBtn.oldRefKey == key)
        {
            return;
        }
        int numPerformance = this._iiList[i].performance;
        int numDef = numPerformance;

        string refKey = this._iiList[i].category + "_" + this._iiList[i].time.ToString();
        viewBtn.id = refKey;
        viewBtn.itemID = this._iiList[i].id;
        // A category other than these three leaves itemType unchanged and puts the button in no
        // dictionary.
        switch (this._iiList[i].category)
        {
            case "Helmet":
                viewBtn.itemType = InventoryItemViewBtns.eItemType.Helmet;
                _hDict[refKey] = viewBtn;
                break;
            case "Armor":
                viewBtn.itemType = InventoryItemViewBtns.eItemType.Armor;
                _aDict[refKey] = viewBtn;
                break;
            case "Shield":
                viewBtn.itemType = InventoryItemViewBtns.eItemType.Shield;
                _sDict[refKey] = viewBtn;
                break;
        }
        UpdateLockIconStatusToButton(this._iiList[i].id, refKey, viewBtn);
        UpdateFavoriteIconStatusToButton(this._iiList[i].id, refKey, viewBtn);
        if (InventryItemManager.GetInstance().IsNew(refKey))
        {
            viewBtn.newIcon.SetActive(true);
        }
        else
        {
            viewBtn.newIcon.SetActive(false);
        }
        viewBtn.isActive = true;
        viewBtn.valueLb.text = string.Empty;
        viewBtn.UpdateEquipAtlas();

        viewBtn.pic.enabled = true;
        viewBtn.pic.spriteName = this._iiList[i].icon;
        viewBtn.pic.MakePixelPerfect();
        viewBtn.pic.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
        viewBtn.ResetValueObjPosition();
        viewBtn.rarity.enabled = true;
        // For example, rarity 2 gives "Icon_Rarity2", while rarity 4 on a low-spec device gives
        // "Icon_Rarity4_00".
        string ratiryName = string.Format("Icon_Rarity{0}", _iiList[i].rare);
        if (_iiList[i].rare >= 3)
        {
            ratiryName = string.Format("Icon_Rarity{0}", _iiList[i].rare) + (Utility.IsLowSpecDevice() ? "_00" : string.Empty);
        }
        viewBtn.rarity.spriteName = ratiryName;
        viewBtn.rareNum = _iiList[i].rare;
        viewBtn.didProtectionSelectDelegate = SelectProtection;
        // Reset to the unequipped look first, because recycled buttons may still show a previous
        // item's equip state.
        Utility.CustomSetActive(viewBtn.overlay, 0f);
        Utility.CustomSetActive(viewBtn.expBar, 0f);
        Utility.CustomSetActive(viewBtn.equip, 0f);
        viewBtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
        viewBtn.equipSpr.spriteName = string.Empty;
        viewBtn.bgSpr.spriteName = "Window01_Bg2";

        if (InventryItemManager.GetInstance().IsEquiped(refKey))
        {
            Utility.CustomSetActive(viewBtn.equip, 1f);
            viewBtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
            viewBtn.equipSpr.spriteName = "Icon_Equip";
            viewBtn.bgSpr.spriteName = "Window01_Bg_Equip";
        }
        viewBtn.isShowEnhanceMax = false;
        viewBtn.UpdateNormalItemView();

        // Items with a material show a localized label instead of a defence value.
        if (this._iiList[i].material != "none")
        {    
            viewBtn.valueLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_002", true);
        }
        else
        {
            // The sign is written in by hand: 12 gives "iDefence+12", and -5 gives "iDefence-5".
            viewBtn.valueLb.text = numDef < 0 ? "iDefence" + numDef : "iDefence+" + numDef;
        }

        // Recording the position key marks this slot as filled until something clears oldRefKey.
        viewBtn.oldRefKey = btn.transform.localPosition.x.ToString() + "_" + btn.transform.localPosition.y.ToString();
    }

    /// <summary>
    /// Clears the equip look on every button registered for the given category and resets that
    /// category's equipment in save data. Only buttons filled since the last UpdateItemView are in
    /// the maps.
    /// </summary>
    public void SelectProtection(InventoryItemViewBtns.eItemType type)
    {
        switch (type)
        {
            case InventoryItemViewBtns.eItemType.Helmet:
                foreach (string key in this._hDict.Keys)
                {
                    if (this._hDict[key].itemType == type)
                    {
                        Utility.CustomSetActive(this._hDict[key].equip, 0f);
                        this._hDict[key].equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
                        this._hDict[key].equipSpr.spriteName = string.Empty;
                        this._hDict[key].bgSpr.spriteName = "Window01_Bg2";
                    }
                }
                SaveDataManager.GetInstance().PlayerParams.resetEquipByKey("Helmet");
                break;
            case InventoryItemViewBtns.eItemType.Armor:
                foreach (string key in this._aDict.Keys)
                {
                    if (this._aDict[key].itemType == type)
                    {
                        Utility.CustomSetActive(this._aDict[key].equip, 0f);
                        this._aDict[key].equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
                        this._aDict[key].equipSpr.spriteName = string.Empty;
                        this._aDict[key].bgSpr.spriteName = "Window01_Bg2";
                    }
                }
                SaveDataManager.GetInstance().PlayerParams.resetEquipByKey("Armor");
                break;
            case InventoryItemViewBtns.eItemType.Shield:
                foreach (string key in this._sDict.Keys)
                {
                    if (this._sDict[key].itemType == type)
                    {
                        Utility.CustomSetActive(this._sDict[key].equip, 0f);
                        this._sDict[key].equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
                        this._sDict[key].equipSpr.spriteName = string.Empty;
                        this._sDict[key].bgSpr.spriteName = "Window01_Bg2";
                    }
                }
                SaveDataManager.GetInstance().PlayerParams.resetEquipByKey("Shield");
                break;
        }

        // With isUpdateItemNone set, only empty slots are redrawn; filled buttons keep their
        // state.
        this.UpdateScrollContents(false, true);
    }

    /// <summary>
    /// Steps the sort type None → SetEquip → Perform → Rare → None; from Rare the count reaches 4,
    /// and 4 % 4 == 0 wraps it to None. The new value is saved and its localized name returned, but
    /// the list is not re-sorted here.
    /// </summary>
    public string SortItem()
    {
        int len = Enum.GetValues(typeof(eSortType)).Length;
        this._sortCount = (int)this.sortType;
        this._sortCount++;
        this.sortType = (eSortType)this._sortCount;
        if (this._sortCount % len == 0)
        {
            this._sortCount = 0;
            this.sortType = eSortType.None;
        }
        SaveDataManager.GetInstance().PlayerParams.UpdateInventorySortIndexInfos(SAVE_DATA_SORT_INDEX_KEY, (int)sortType);

        var sortedItemName = GetSortedItemName();
        return sortedItemName;
    }

    public string GetSortedItemName()
    {
        var sortItemName = _sortTypeName[(int)this.sortType];
        return sortItemName;
    }

    public void RemoveAllItems()
    {
        if (this._ilist != null)
        {
            for (int i = 0; i < this._ilist.Count; i++)
            {
                // Assumes RoomViewController.protects has at least as many entries as _ilist.
                if (RoomViewController.GetInstance().protects[i].activeSelf)
                {
                    RoomViewController.GetInstance().protects[i].SetActive(false);
                }
                this._ilist[i] = null;
            }
            this._ilist.Clear();
        }
        if (this._iiList != null)
        {
            for (int i = 0; i < this._iiList.Count; i++)
            {
                this._iiList[i] = null;
            }
            this._iiList.Clear();
        }

        if(_hDict != null)
        {
            _hDict.Clear();
        }
        
        if (_aDict != null)
        {
            _aDict.Clear();
        }
        
        if (_sDict != null)
        {
            _sDict.Clear();
        }

        if (this._itemIndexes != null)
        {
            this._itemIndexes.Clear();
        }
    }

    /// <summary>
    /// Goes through the first MAX_INVENTRY_ITEM_ADD children and looks each one up by its current
    /// position, so a child moved by scrolling shows the item for its new slot.
    /// </summary>
    public void UpdateScrollContents(bool isInit = false, bool isUpdateItemNone = false)
    {
        List<Transform> children = this.gameObject.GetComponent<ScrollManager>().GetChildren();

        int itemCnt = RoomViewController.MAX_INVENTRY_ITEM_ADD;

        for (int i = 0; i < itemCnt; i++)
        {
            if (children.Count == 0)
            {
                continue;
            }
            Transform targetObject = children[i];

            string childrenKey = targetObject.gameObject.transform.localPosition.x.ToString() + "_" + targetObject.gameObject.transform.localPosition.y.ToString();
            if (_itemIndexes == null)
            {
                continue;
            }
            // A position missing from _itemIndexes is treated like a slot mapped to -1 and drawn
            // empty.
            int indexVal = (_itemIndexes.TryGetValue(childrenKey, out indexVal) == true) ? indexVal : -1;
            if (indexVal != -1)
            {
                if (isUpdateItemNone == false)
                {
                    UpdateItemObj(targetObject.gameObject, indexVal, childrenKey, isInit);
                }
            }
            else
            {
                UpdateItemNone(targetObject.gameObject);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}

/// <summary>
/// Plain holder pairing a panel object with its collider, an x value and a scroll view; the
/// constructor sets nothing.
/// </summary>
public class PannelInfo
{
	public GameObject	pannelObject;
	public GameObject	collider;
	public float		x;
	public UIScrollView	scrView;

    public PannelInfo()
    {
    }
}
