/*
 * Builds and refreshes a pooled, scrollable grid of the player's owned equipment for the enhance
 * screen. Initialize must run first, because it caches the EnhanceView, the EnhanceSetItemView and
 * the equipped ids, then schedules the first build. UpdateItemView reads the user items from
 * SaveDataManager and turns each into an InventryItemData with stats and a sort index. It sets
 * each item's greyed overlay from the EnhanceView mode and select mode, sorts the items into lists
 * and joins them into _iiList, then maps grid positions to list indexes in _itemIndexes.
 * UpdateScrollContents then fills each pooled child through UpdateItemObj or clears it, and the
 * per-category button dictionaries let later calls toggle base and material flags on buttons
 * already drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(InventoryItemViewBtns))]
public class EnhanceProtectionView : BaseItemView
{
    /// <summary>
    /// Values double as indexes into _sortTypeName. SortItem steps through them in declared order
    /// and wraps from LatestFirst back to Enhance.
    /// </summary>
    public enum eSortType : int
    {
        Enhance = 0,
        None = 1,
        Perform = 2,
        Rare = 3,
        LatestFirst = 4,
    }
    /// <summary>
    /// Key under which SortItem saves the chosen sort type through UpdateInventorySortIndexInfos.
    /// </summary>
    public const string SAVE_DATA_SORT_INDEX_KEY = "EP";
    public int id;
    /// <summary>
    /// Must carry an EnhanceSetItemView component; Initialize fetches it from here.
    /// </summary>
    public GameObject enhanceSetItemView;
    /// <summary>
    /// Set to _iiList.Count right after the scan loop, before the evolution base, matched
    /// materials, material list and overlay list are merged in, so it counts only the primary
    /// bucket.
    /// </summary>
    public int itemNum;
    /// <summary>
    /// Passed as a string to CalculateSortIndex for every item, and in UpdateItemObj it decides
    /// between enhance data and a defence label on each button.
    /// </summary>
    public EnhanceProtectionView.eSortType sortType;
    public UIScrollView uiScrollView;
    EnhanceSetItemView _enhanceSetItemView;
    EnhanceView _enhanceView;
    /// <summary>
    /// Pooled child objects captured on the first build; Update and the delayed callback in
    /// UpdateItemView rewire their drag scroll views.
    /// </summary>
    List<GameObject> _ilist;
    /// <summary>
    /// Ordered data behind the grid: entry i is drawn in slot i, located through _itemIndexes.
    /// </summary>
    List<InventryItemData> _iiList;
    /// <summary>
    /// Weapons collected during the scan in Material select, or in Enhance mode with Base select;
    /// they are appended to _iiList afterwards unless the select mode is Base.
    /// </summary>
    List<InventryItemData> _materialList;
    /// <summary>
    /// Buttons for "Weapon" items keyed by "Category_time", filled in UpdateItemObj; _hDict, _aDict
    /// and _sDict below hold Helmet, Armor and Shield the same way.
    /// </summary>
    Dictionary<string, InventoryItemViewBtns> _wDict;
    Dictionary<string, InventoryItemViewBtns> _hDict;
    Dictionary<string, InventoryItemViewBtns> _aDict;
    Dictionary<string, InventoryItemViewBtns> _sDict;
    int _sortCount;
    /// <summary>
    /// Slot count from the last UpdateItemView, reused by AbstractResetItemsPosition.
    /// </summary>
    int _totalItemNum;
    float _cellW;
    float _cellH;
    /// <summary>
    /// Stays false until the delayed callback in UpdateItemView finishes the first layout; while
    /// false, each UpdateItemView repositions every pooled child.
    /// </summary>
    bool _isInitaialized;
    /// <summary>
    /// Maps a slot's "x_y" local-position string to its index in _iiList, or -1 for an empty slot.
    /// Keys come from float ToString, so they must be built with the same formula as the child
    /// positions that UpdateScrollContents reads.
    /// </summary>
    Dictionary<string, int> _itemIndexes;
    /// <summary>
    /// Equipped shield, armor and helmet ids in "Category_time" form, read once in Initialize and
    /// compared against each item during the scan.
    /// </summary>
    string _shieldID;
    string _armorID;
    string _helmetID;
    /// <summary>
    /// Seven slots, but Initialize fills only indexes 0 to 4, one per eSortType value.
    /// </summary>
    string[] _sortTypeName = new string[7];

    /// <summary>
    /// Loads the sort labels, caches references, then defers the first grid build by 0.2 seconds.
    /// </summary>
    public void Initialize()
    {
        // Each index matches the numeric value of the eSortType member it labels.
        _sortTypeName[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_006");
        _sortTypeName[1] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_001");
        _sortTypeName[2] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_002");
        _sortTypeName[3] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_004");
        _sortTypeName[4] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_016");
        _enhanceView = RoomViewController.GetInstance().GetEnhanceView();
        _enhanceSetItemView = enhanceSetItemView.GetComponent<EnhanceSetItemView>();
        _shieldID = SaveDataManager.GetInstance().PlayerParams.shieldActualID;
        _armorID = SaveDataManager.GetInstance().PlayerParams.armorActualID;
        _helmetID = SaveDataManager.GetInstance().PlayerParams.helmetActualID;
        _isInitaialized = false;
        // The deferred build passes wait 0.01, so its own final callback fires after 0.01 * 12 +
        // 0.1 = 0.22 seconds.
        QUABERENActionDelay.Action(0.2f).Play(() => {
            this.UpdateItemView(0.01f, false, false, string.Empty);
            this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
        });
        // Assigned right away, before the deferred build runs.
        this.uiScrollView = GetScrollView(this.gameObject);
    }

    /// <summary>
    /// With isEvo, id is the evolution base key and matList lists material times; each matched item
    /// receives max, select and deselect. With isAuto, the previous _iiList order is kept and only
    /// overlays and materials are refreshed.
    /// </summary>
    public void UpdateItemView(float wait = 0f, bool isEvo = false, bool isAuto = false, string id = "", List<int> matList = null, int max = 0, Action<string, string> select = null, Action<string, string> deselect = null)
    {
        // isForceReset is consumed once: when it is set, the pool is re-laid out, and clearing it
        // keeps the next call from doing so again.
        bool tempForceReset = isForceReset;
        if (tempForceReset)
        {
            this._isInitaialized = false;
        }
        isForceReset = false;

        List<InventryItemData> tempITList = null;
        // Snapshot taken before RemoveAllItems empties _iiList; the copy keeps its own references
        // to the previous item objects so the auto branch can restore them.
        if (isAuto)
        {
            tempITList = new List<InventryItemData>(_iiList);
        }
        RemoveAllItems();
        _cellW = this.gameObject.GetComponent<UIGrid>().cellWidth;
        _cellH = this.gameObject.GetComponent<UIGrid>().cellHeight;
        _iiList = new List<InventryItemData>();
        _materialList = new List<InventryItemData>();
        if (_itemIndexes != null)
        {
            _itemIndexes.Clear();
        }
        _itemIndexes = new Dictionary<string, int>();

        // temList gathers overlaid items when not auto, so they end up after every usable item.
        // notTemList gathers matched evolution materials, which are later inserted right after the
        // base.
        List<InventryItemData> temList = new List<InventryItemData>();
        List<InventryItemData> notTemList = new List<InventryItemData>();
        // Same list object as matList, so the RemoveAt below removes matched entries from the
        // caller's list.
        List<int> forEvoMat = matList;
        InventryItemData evolutionBase = null;

        char[] delimiterChars = { '_' };
        List<SaveData.UserItem> UserProtecitonItem = SaveDataManager.GetInstance().PlayerParams.userItems.GetUserProtectItem2();
        for (int j = 0; j < UserProtecitonItem.Count; j++)
        {
            SaveData.UserItem tempProtecitonItem = UserProtecitonItem[j];

            string protID = tempProtecitonItem.id;
            string strEnhanceLevel = tempProtecitonItem.EnhanceLevel.ToString();
            string strEnhanceBaseExp = tempProtecitonItem.EnhanceExp.ToString();
            string strTime = tempProtecitonItem.time.ToString();

            // The first part of the id is the category, compared against "Weapon" and used in the
            // "Category_time" keys.
            string[] splitProtID = protID.Split(delimiterChars);
            EquipmentsMasterData data = EquipmentsMasterManager.GetInstance().GetMasterData(protID);
            // Weapons with material "none" are never shown here; for other categories the material
            // value does not filter.
            if (splitProtID[0] == "Weapon" && data.material == "none")
                continue;
            int index = EquipmentsMasterManager.GetInstance().GetMasterIndex(protID);

            int tempPerform = 0;
            // Enhanced non-weapons take the matrix "def" at column "level_N" plus the base def;
            // for example, a matrix value of 12 at level_3 with data.def 20 gives performance 32.
            // Level 0 items and weapons use data.def alone.
            if (strEnhanceLevel != "0" && splitProtID[0] != "Weapon")
            {
                tempPerform = int.Parse(EnhanceMatrixMasterManager.GetInstance().GetEnhanceMatrixLevelData(splitProtID[0], data.enhanceMatrixType, "level_" + strEnhanceLevel)["def"].ToString());
                tempPerform += data.def;
            }

            InventryItemData ii = new InventryItemData();
            ii.id = protID;
            ii.category = splitProtID[0];
            ii.equiped = tempProtecitonItem.equiped.ToString();
            ii.isBase = tempProtecitonItem.isBase.ToString();
            ii.isMaterial = tempProtecitonItem.isMaterial.ToString();
            ii.time = long.Parse(strTime);
            ii.strTime = strTime;
            ii.rare = data.rare;
            ii.performance = (strEnhanceLevel != "0" && splitProtID[0] != "Weapon") ? tempPerform : data.def;
            ii.enhanceLevel = int.Parse(strEnhanceLevel);
            ii.enhanceMaxLevel = data.enhanceMaxLevel;
            ii.isFavorite = tempProtecitonItem.isFavorite;
            ii.icon = data.icon;
            ii.sell = data.sell;
            ii.hasSkill = data.hasSkill;
            ii.material = data.material;
            ii.evolutionItemID = data.evolutionItemID;
            ii.enhanceExp = InventryItemManager.GetInstance().GetEnhanceExpBarValueFromTable(null, ii.id, 0, int.Parse(strEnhanceBaseExp), int.Parse(strEnhanceLevel));
            ii.dispSkillNum = data.skillNum;
            ii.material = data.material;
            // Base exp times level, with level 0 counted as 1, plus 100000 when material is
            // "none". For example, base exp 50 at level 4 gives 200, or 100200 with material
            // "none".
            ii.enhanceSortVal = (data.enhanceBaseExp * ((ii.enhanceLevel != 0) ? ii.enhanceLevel : 1)) + (ii.material == "none" ? 100000 : 0);
            if (ii.enhanceLevel != 0)
            {
                ii.expVal = data.enhanceBaseExp * ii.enhanceLevel;
            }
            else
            {
                ii.expVal = data.enhanceBaseExp;
            }

            // Weapons and the other categories are ranked by separate sort masters.
            if (splitProtID[0] != "Weapon")
            {
                ii.sortIndex = CalculateSortIndex(this.sortType.ToString(), ii, index, ItemSortMasterManager.GetInstance().protectionSortMaster, null, data);
            }
            else
            {
                ii.sortIndex = CalculateSortIndex(this.sortType.ToString(), ii, index, ItemSortMasterManager.GetInstance().weaponSortMaster, null, data);
            }

            // "Category_time", for example "Shield_12345", is the id shared with the item
            // managers, the category dictionaries and the evolution id.
            string key = splitProtID[0] + "_" + ii.time.ToString();
            ii.isNew = InventryItemManager.GetInstance().GetNewIcon(key);

            string protItemID = splitProtID[0] + "_" + ii.time.ToString();
            // A match with a cached equipped id also writes equiped = 1 back onto the save item
            // object, not only onto the view data.
            if (protItemID == _shieldID || protItemID == _armorID || protItemID == _helmetID)
            {
                tempProtecitonItem.equiped = 1;
                ii.equiped = "1";
            }

            bool isBase = false;
            bool isTem = false;
            // The item whose key equals id becomes the base. An item becomes a material when its
            // time is in forEvoMat and it is not the base; the first matching entry is removed, so
            // two equal times in matList can match two items.
            if (isEvo)
            {
                if (key == id)
                {
                    isBase = true;
                    ii.isEvoBase = true;
                }

                for (int m = 0; m < forEvoMat.Count; m++)
                {
                    if (id != key && forEvoMat[m] == tempProtecitonItem.time)
                    {
                        ii.didItemSelectDelegate = select;
                        ii.didItemDeSelectDelegate = deselect;
                        ii.maxEvoMaterialNum = max;
                        ii.isEvo = true;
                        isTem = true;
                        forEvoMat.RemoveAt(m);
                        break;
                    }
                }
            }

            // In Enhance mode with Base select, an item is greyed when it is at max level with no
            // evolution target.
            ii.isOverlayActive = false;
            if (ii.enhanceLevel >= ii.enhanceMaxLevel && ii.evolutionItemID == string.Empty
                && _enhanceView.mode == EnhanceView.eDisplayMode.Enhance
                && _enhanceView.selectMode == EnhanceView.eSelectMode.Base)
            {
                ii.isOverlayActive = true;
            }

            // Base select also greys any item whose material is not "none". Material select greys
            // equipped items and "evolution" materials unless the item is the current enhance
            // base.
            if (_enhanceView.mode == EnhanceView.eDisplayMode.Enhance)
            {
                if (_enhanceView.selectMode == EnhanceView.eSelectMode.Base && ii.material != "none")
                {
                    ii.isOverlayActive = true;
                }
                if (_enhanceView.selectMode == EnhanceView.eSelectMode.Material)
                {
                    if (ii.equiped == "1" || ii.material == "evolution")
                    {
                        if (!InventryItemManager.GetInstance().IsEnhanceBase(key))
                        {
                            ii.isOverlayActive = true;
                        }
                    }
                }
            }
            // In evolution mode this overrides every earlier rule: only the base and the matched
            // materials stay selectable.
            if (isEvo)
            {
                if (isBase || isTem)
                {
                    ii.isOverlayActive = false;
                }
                else
                {
                    ii.isOverlayActive = true;
                }
            }

            // Non-weapons: selectable items go to _iiList, or become the base or join notTemList.
            // Greyed items go to temList, except in auto mode, where they are sorted like
            // selectable ones.
            if (splitProtID[0] != "Weapon")
            {
                if (!ii.isOverlayActive)
                {
                    if (!isBase)
                    {
                        if (!isTem)
                        {
                            this._iiList.Add(ii);
                        }
                        else
                        {
                            notTemList.Add(ii);
                        }
                    }
                    else
                    {
                        evolutionBase = ii;
                    }
                }
                else
                {
                    if (!isAuto)
                    {
                        temList.Add(ii);
                    }
                    else
                    {
                        if (!isBase)
                        {
                            if (!isTem)
                            {
                                this._iiList.Add(ii);
                            }
                            else
                            {
                                notTemList.Add(ii);
                            }
                        }
                        else
                        {
                            evolutionBase = ii;
                        }
                    }
                }
            }
            else
            {
                // Weapons outside Base select follow the same split, but plain selectable weapons
                // go to _materialList in Material select.
                if (_enhanceView.selectMode != EnhanceView.eSelectMode.Base)
                {
                    if (!ii.isOverlayActive)
                    {
                        if (!isBase)
                        {
                            if (!isTem)
                            {
                                if (_enhanceView.selectMode == EnhanceView.eSelectMode.Material)
                                {
                                    this._materialList.Add(ii);
                                }
                                else
                                {
                                    this._iiList.Add(ii);
                                }
                            }
                            else
                            {
                                notTemList.Add(ii);
                            }
                        }
                        else
                        {
                            evolutionBase = ii;
                        }
                    }
                    else
                    {
                        if (!isAuto)
                        {
                            temList.Add(ii);
                        }
                        else
                        {
                            if (!isBase)
                            {
                                if (!isTem)
                                {
                                    if (_enhanceView.selectMode == EnhanceView.eSelectMode.Material)
                                    {
                                        this._materialList.Add(ii);
                                    }
                                    else
                                    {
                                        this._iiList.Add(ii);
                                    }
                                }
                                else
                                {
                                    notTemList.Add(ii);
                                }
                            }
                            else
                            {
                                evolutionBase = ii;
                            }
                        }
                    }
                }
                else if (_enhanceView.mode == EnhanceView.eDisplayMode.Enhance)
                {
                    this._materialList.Add(ii);
                }
                else
                {
                    if (!ii.isOverlayActive)
                    {
                        if (!isBase)
                        {
                            if (!isTem)
                            {
                                this._iiList.Add(ii);
                            }
                            else
                            {
                                notTemList.Add(ii);
                            }
                        }
                        else
                        {
                            evolutionBase = ii;
                        }
                    }
                    else
                    {
                        if (!isAuto)
                        {
                            temList.Add(ii);
                        }
                        else
                        {
                            if (!isBase)
                            {
                                if (!isTem)
                                {
                                    this._iiList.Add(ii);
                                }
                                else
                                {
                                    notTemList.Add(ii);
                                }
                            }
                            else
                            {
                                evolutionBase = ii;
                            }
                        }
                    }
                }
            }
            continue;
        }
        
        this.itemNum = this._iiList.Count;
        // Ascending by sortIndex. List.Sort is not stable, so items with equal sortIndex can come
        // out in any order.
        this._iiList.Sort((t1, t2) => {
            if (t1.sortIndex < t2.sortIndex)
                return -1;
            if (t1.sortIndex > t2.sortIndex)
                return 1;
            return 0;
        });

        this._materialList.Sort((t1, t2) =>
        {
            if (t1.sortIndex < t2.sortIndex)
                return -1;
            if (t1.sortIndex > t2.sortIndex)
                return 1;
            return 0;
        });

        temList.Sort((t1, t2) =>
        {
            if (t1.sortIndex < t2.sortIndex)
                return -1;
            if (t1.sortIndex > t2.sortIndex)
                return 1;
            return 0;
        });
        // The evolution base takes slot 0, ahead of the sorted items.
        if (evolutionBase != null)
        {
            this._iiList.Insert(0, evolutionBase);
        }

        if (isEvo)
        {
            //テンポラリの整列
            int index = 0;
            // Matched materials fill slots 1 to n after the base. When no base was found,
            // notTemList entries are not added to _iiList and get no slot.
            if (evolutionBase != null)
            {
                index = 1;
                if (notTemList != null)
                {
                    for (int k = 0; k < notTemList.Count; k++)
                    {
                        this._iiList.Insert(index, notTemList[k]);
                        ++index;
                    }
                    notTemList.Clear();
                }
            }
        }


        //オートソート
        if (isAuto)
        {
            // The freshly scanned order is discarded in favour of the snapshot, whose overlays are
            // recomputed with the same rules minus the evolution override; then the new weapon
            // materials are appended.
            _iiList = new List<InventryItemData>(tempITList);
            for (int j = 0; j < _iiList.Count; j++)
            {
                this._iiList[j].isOverlayActive = false;
                string key = this._iiList[j].category + "_" + this._iiList[j].time.ToString();
                if (_iiList[j].enhanceLevel >= _iiList[j].enhanceMaxLevel && _iiList[j].evolutionItemID == string.Empty
                    && _enhanceView.mode == EnhanceView.eDisplayMode.Enhance
                    && _enhanceView.selectMode == EnhanceView.eSelectMode.Base)
                {
                    this._iiList[j].isOverlayActive = true;
                }

                if (_enhanceView.mode == EnhanceView.eDisplayMode.Enhance)
                {
                    if (_enhanceView.selectMode == EnhanceView.eSelectMode.Base && _iiList[j].material != "none")
                    {
                        this._iiList[j].isOverlayActive = true;
                    }
                    if (_enhanceView.selectMode == EnhanceView.eSelectMode.Material)
                    {
                        if (_iiList[j].equiped == "1" || _iiList[j].material == "evolution")
                        {
                            if (!InventryItemManager.GetInstance().IsEnhanceBase(key))
                            {
                                this._iiList[j].isOverlayActive = true;
                            }
                        }
                    }
                }
            }
            for (int k = 0; k < _materialList.Count; k++)
            {
                this._iiList.Add(_materialList[k]);
            }
            _materialList.Clear();
            tempITList.Clear();
        }
        else
        {
            //合成解除時の表示更新
            if (_enhanceView.selectMode != EnhanceView.eSelectMode.Base)
            {
                for (int j = 0; j < _materialList.Count; j++)
                {
                    this._iiList.Add(_materialList[j]);
                }
                _materialList.Clear();
            }
            // Greyed items always come last.
            for (int j = 0; j < temList.Count; j++)
            {
                this._iiList.Add(temList[j]);
            }
            temList.Clear();
        }

        // Recreated empty on each build; UpdateItemObj refills them as buttons are drawn.
        this._wDict = new Dictionary<string, InventoryItemViewBtns>();
        this._hDict = new Dictionary<string, InventoryItemViewBtns>();
        this._aDict = new Dictionary<string, InventoryItemViewBtns>();
        this._sDict = new Dictionary<string, InventoryItemViewBtns>();

        // At least the player's item max in slots. If the list reaches that max, it is the list
        // count plus any leftover materials: max 100 with 80 items gives 100 slots, 20 of them
        // empty; 120 items with 5 leftover materials gives 125.
        string maxPos2 = PlayerParamsManager.GetInstance().GetItemMax().ToString();
        int totalItemNum2 = int.Parse(maxPos2);
        if (_iiList.Count >= int.Parse(maxPos2))
        {
            totalItemNum2 = _iiList.Count;
            if (_materialList.Count != 0)
            {
                totalItemNum2 += _materialList.Count;
            }
        }
        _totalItemNum = totalItemNum2;
        UpdateActiveChildNum(totalItemNum2);
        List<Transform> children = this.gameObject.GetComponent<ScrollManager>().GetChildren();

        // First build: lays out the first MAX_INVENTRY_ITEM_ADD pooled children on the grid and
        // registers them in _ilist.
        if (!_isInitaialized)
        {
            this._ilist = new List<GameObject>();
            for (int i = 0; i < RoomViewController.MAX_INVENTRY_ITEM_ADD; ++i)
            {
                // Low-spec devices use a 53 offset and a 25 gap; other devices use plain cell
                // spacing. With 5 columns, cellW 100 and i = 7, the column is 2, so px is 303 on
                // low spec and 200 otherwise, and py is -cellH.
                float px = 53.0f + (_cellW + 25.0f) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
                if (!Utility.IsLowSpecDevice())
                {
                    px = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
                }
                float py = -_cellH * Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);
                GameObject obj = children[i].gameObject;
                obj.transform.localPosition = new Vector3(px, py, 0);
                obj.transform.localScale = new Vector3(3, 3, 1);
                // Only slots below the total are switched on; the rest keep their current active
                // state.
                if (i < totalItemNum2)
                {
                    obj.SetActive(true);
                }
                this._ilist.Add(obj);
                obj.GetComponent<InventoryItemViewBtns>().isActive = true;
                obj.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
            }

            this.gameObject.GetComponent<ScrollManager>().GetUIScrollView().dragState = UIScrollView.DragState.None;
            // The 0.01 y offset stays until the delayed callback resets it to 0 and marks the view
            // initialized.
            this.gameObject.transform.localPosition = new Vector3(0.0f, 0.01f, 0.0f);
        }
        else
        {
            // Later builds keep positions but clear oldRefKey so that UpdateItemObj redraws every
            // child.
            for (int i = 0; i < children.Count; i++)
            {
                Transform t = children[i];
                t.gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
            }
        }

        //Itemありインデックス計算
        for (int i = 0; i < totalItemNum2; i++)
        {
            // Uses the same position formula as the layout above, so the keys match the strings
            // UpdateScrollContents builds from child positions; slots past the list end map to -1.
            float px = 53.0f + (_cellW + 25.0f) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
            if (!Utility.IsLowSpecDevice())
            {
                px = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
            }
            float py = -_cellH * Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);
            if (i < _iiList.Count)
            {
                _itemIndexes[px.ToString() + "_" + py.ToString()] = i;
            }
            else
            {
                _itemIndexes[px.ToString() + "_" + py.ToString()] = -1;
            }
        }

        // Evolution selection scrolls back to the top so that the base and its materials in the
        // first slots are visible.
        if (isEvo)
        {
            this.gameObject.GetComponent<ScrollManager>().ResetPosition();
        }

        UpdateScrollContents(true);
        this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
        ForceToRedraw();
        // The delay is wait * 12 + 0.1 seconds, for example 0.1 seconds for the default wait of 0.
        QUABERENActionDelay.Action(wait * 12.0f + 0.1f).Play(() =>
        {
            if (!this._isInitaialized)
            {
                for (int i = 0; i < this._ilist.Count; i++)
                {
                    UIDragScrollView[] childViews = this._ilist[i].GetComponentsInChildren<UIDragScrollView>();
                    // When a child has exactly two UIDragScrollView components, the second is
                    // pointed at the enhance panel's scroll view.
                    if (childViews.Length == 2 && childViews[1] != null)
                    {
                        childViews[1].scrollView = RoomViewController.GetInstance().GetEnhanceView().GetPanelScrView();
                    }
                }
                this.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                this._isInitaialized = true;
            }
        });
    }

    /// <summary>
    /// Re-lays out the children with the cell size and slot count saved by the last UpdateItemView.
    /// </summary>
    public void AbstractResetItemsPosition()
    {
        ResetItemsPosition(this.gameObject, _cellW, _cellH, _totalItemNum);
    }

    /// <summary>
    /// Draws _iiList[i] onto a pooled button. key is the button's position string, and isInit is
    /// accepted but does not change what is drawn.
    /// </summary>
    void UpdateItemObj(GameObject btn, int i, string key, bool isInit = false)
    {
        if (_iiList.Count == 0)
        {
            return;
        }
        if (_iiList[i] == null)
        {
            return;
        }

        InventoryItemViewBtns item = btn.GetComponent<InventoryItemViewBtns>();
        // oldRefKey is set to the same position string at the end, so a button drawn at a position
        // is skipped until someone clears oldRefKey.
        if (item.oldRefKey == key) //すでに表示済、更新なし（isInitは位置リセット用なのでここでスルー
        {
            return;
        }
        int performance = _iiList[i].performance;
        int def = performance;
        string table = _iiList[i].category;
        string sepaChar = "_";
        string id = table + sepaChar + _iiList[i].time.ToString();

        item.isActive = true;
        item.id = id;
        item.itemID = _iiList[i].id;
        item.sell = _iiList[i].sell;
        this.UpdateLockIconStatusToButton(_iiList[i].id, id, item);
        this.UpdateFavoriteIconStatusToButton(_iiList[i].id, id, item);
        if (InventryItemManager.GetInstance().IsNew(id))
        {
            item.newIcon.SetActive(true);
        }
        else
        {
            item.newIcon.SetActive(false);
        }

        // Registers the button in its category dictionary. An unknown category goes in no
        // dictionary and keeps the previous itemType.
        switch (_iiList[i].category)
        {
            case "Weapon":
                item.itemType = InventoryItemViewBtns.eItemType.Weapon;
                this._wDict[id] = item;
                break;
            case "Shield":
                item.itemType = InventoryItemViewBtns.eItemType.Shield;
                this._sDict[id] = item;
                break;
            case "Armor":
                item.itemType = InventoryItemViewBtns.eItemType.Armor;
                this._aDict[id] = item;
                break;
            case "Helmet":
                item.itemType = InventoryItemViewBtns.eItemType.Helmet;
                this._hDict[id] = item;
                break;
            default:
                break;
        }
        item.UpdateEquipAtlas();
        item.pic.enabled = true;
        item.pic.spriteName = _iiList[i].icon;
        item.pic.MakePixelPerfect();
        item.pic.transform.localScale = new Vector3(1.33f, 1.33f, 1.0f);
        item.ResetValueObjPosition();
        item.rarity.enabled = true;
        // For example, rare 4 gives "Icon_Rarity4", with "_00" added on low-spec devices for rare
        // 3 and above.
        string rarityString = string.Format("Icon_Rarity{0}", _iiList[i].rare);
        if (_iiList[i].rare >= 3)
        {
            rarityString = string.Format("Icon_Rarity{0}", _iiList[i].rare) + (Utility.IsLowSpecDevice() ? "_00" : string.Empty);
        }
        item.rarity.spriteName = rarityString;
        item.rareNum = _iiList[i].rare;
        // By default, selecting a button adds it to the set item view; evolution items have these
        // delegates replaced below.
        item.didItemSelectDelegate = new Action<string, string>(this.AddItemToToSetItemView);
        item.didItemDeSelectDelegate = new Action<string, string>(this.RemoveItemToSetItemView);
        // Buttons are reused across items, so overlay, exp bar, equip mark and background are
        // reset before being reapplied.
        Utility.CustomSetActive(item.overlay, 0);
        item.UpdateEnhanceExp(_iiList[i].enhanceExp);
        Utility.CustomSetActive(item.expBar, 0);
        Utility.CustomSetActive(item.equip, 0);
        item.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
        item.bgSpr.spriteName = "Window01_Bg2";
        if (InventryItemManager.GetInstance().IsEquiped(id))
        {
            Utility.CustomSetActive(item.equip, 1);
            item.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
            item.equipSpr.spriteName = "Icon_Equip";
            item.bgSpr.spriteName = "Window01_Bg_Equip" + Utility.GetLegendBgSuffix(this._iiList[i].hasLegendEquip);
        }
        // Repeats the equipped visuals based on the status left from the button's previous fill,
        // since enhanceSatus is only reset further down.
        if (item.enhanceSatus != InventoryItemViewBtns.eEnhanceStatus.Base && InventryItemManager.GetInstance().IsEquiped(id))
        {
            Utility.CustomSetActive(item.equip, 1);
            item.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
            item.equipSpr.spriteName = "Icon_Equip";
            item.bgSpr.spriteName = "Window01_Bg_Equip" + Utility.GetLegendBgSuffix(this._iiList[i].hasLegendEquip);
        }

        item.isEnhanceMax = false;

        if (_iiList[i].enhanceLevel >= _iiList[i].enhanceMaxLevel)
        {
            item.isEnhanceMax = true;
        }

        item.isShowEnhanceMax = false;

        // Enhance and None sorts show enhance data. Other sorts show the material label, or a
        // defence label such as "iDefence+32" or "iDefence-5".
        if (sortType == EnhanceProtectionView.eSortType.Enhance || sortType == EnhanceProtectionView.eSortType.None)
        {
            this.SetEnhanceDataToButton(_iiList[i], item, "Enhance");
        }
        else
        {
            item.UpdateNormalItemView();
            if (_iiList[i].material != "none")
            {
                item.valueLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_002");
            }
            else
            {
                item.valueLb.text = def < 0 ? "iDefence" + def : "iDefence+" + def;
            }

        }

        // Base status is applied first; Material, checked afterwards, overrides it when an id is
        // both.
        item.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
        if (InventryItemManager.GetInstance().IsEnhanceBase(id))
        {
            item.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.Base;
            item.SetEnhanceBase(true);
        }
        // Evolution items take the delegates and limit stored during the scan, and lose their
        // equip mark, value text and exp bar.
        if (_iiList[i].isEvo)
        {
            item.didItemSelectDelegate = _iiList[i].didItemSelectDelegate;
            item.didItemDeSelectDelegate = _iiList[i].didItemDeSelectDelegate;
            item.maxEvoMaterialNum = _iiList[i].maxEvoMaterialNum;
            Utility.CustomSetActive(item.equip, 0);
            item.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
            item.valueLb.text = string.Empty;
            Utility.CustomSetActive(item.expBar, 0);
            item.equipSpr.spriteName = string.Empty;
            item.bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix(item.isLegend);
        }

        if (InventryItemManager.GetInstance().IsMaterial(id))
        {
            item.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.Material;
            item.SetEnhanceMaterial(true);
        }
        if (_iiList[i].isEvoBase)
        {
            item.SetEnhanceBase(true);
        }
        if (_iiList[i].isOverlayActive)
        {
            Utility.CustomSetActive(item.overlay, 1);
        }
        // Stores the position string, in the same format as key, so that the check at the top can
        // skip a redraw.
        var temp = btn.transform.localPosition;
        var temkey = temp.x.ToString();
        temkey += "_";
        temp = btn.transform.localPosition;
        temkey += temp.y.ToString();
        item.oldRefKey = temkey;
    }

    /// <summary>
    /// With isAuto, keeps the current order, recomputes overlays, moves _materialList items in with
    /// their overlays cleared, rebuilds the slot map and redraws. With only isBaseRemoved, rebuilds
    /// everything; with neither flag, does nothing.
    /// </summary>
    public void AutoSort(bool isAuto = false, bool isBaseRemoved = false)
    {
        if (isAuto)
        {
            List<Transform> tmpChildren = this.gameObject.GetComponent<ScrollManager>().GetChildren();
            for (int i = 0; i < _iiList.Count; i++)
            {
                this._iiList[i].isOverlayActive = false;
                string key = _iiList[i].category + "_" + _iiList[i].time.ToString();
                if (_iiList[i].enhanceLevel >= _iiList[i].enhanceMaxLevel && _iiList[i].evolutionItemID == string.Empty
                    && _enhanceView.mode == EnhanceView.eDisplayMode.Enhance
                    && _enhanceView.selectMode == EnhanceView.eSelectMode.Base)
                {
                    this._iiList[i].isOverlayActive = true;
                }

                if (_enhanceView.mode == EnhanceView.eDisplayMode.Enhance)
                {
                    if (_enhanceView.selectMode == EnhanceView.eSelectMode.Base && _iiList[i].material != "none")
                    {
                        this._iiList[i].isOverlayActive = true;
                    }
                    if (_enhanceView.selectMode == EnhanceView.eSelectMode.Material)
                    {
                        if (_iiList[i].equiped == "1" || _iiList[i].material == "evolution")
                        {
                            if (!InventryItemManager.GetInstance().IsEnhanceBase(key))
                            {
                                this._iiList[i].isOverlayActive = true;
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < _materialList.Count; i++)
            {
                _materialList[i].isOverlayActive = false;
                this._iiList.Add(_materialList[i]);
            }
            _materialList.Clear();
            string maxPos = PlayerParamsManager.GetInstance().GetItemMax().ToString();
            // Unlike UpdateItemView, no leftover materials are added here because _materialList
            // has just been emptied.
            int totalItemNum = int.Parse(maxPos);
            if (_iiList.Count >= int.Parse(maxPos))
            {
                totalItemNum = _iiList.Count;
            }

            for (int i = 0; i < tmpChildren.Count; i++)
            {
                Transform t = tmpChildren[i];
                t.gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
            }

            for (int i = 0; i < totalItemNum; i++)
            {
                float curPosX = 53.0f + (_cellW + 25.0f) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
                if (!Utility.IsLowSpecDevice())
                {
                    curPosX = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
                }
                float curPosY = -_cellH * Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);

                if (i < _iiList.Count)
                {
                    _itemIndexes[curPosX.ToString() + "_" + curPosY.ToString()] = i;
                }
                else
                {
                    _itemIndexes[curPosX.ToString() + "_" + curPosY.ToString()] = -1;
                }
            }
            UpdateActiveChildNum(totalItemNum);
            UpdateScrollContents(true);
            this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
            ForceToRedraw();
        }
        else if (isBaseRemoved)
        {
            // オートソートされていない時（eEnhanceStatus.Baseが取り外された時）は再表示
            UpdateItemView();
        }
    }

    /// <summary>
    /// Rebuilds the grid in evolution mode; matched entries are removed from matList as it runs.
    /// </summary>
    public void EvoSort(string id, List<int> matList, int max, Action<string, string> select, Action<string, string> deselect)
    {
        UpdateItemView(0, true, false, id, matList, max, select, deselect);
    }

    /// <summary>
    /// Deactivates RoomViewController.protects at each _ilist index, so protects needs at least
    /// _ilist.Count entries, then empties the lists and dictionaries.
    /// </summary>
    public void RemoveAllItems()
    {
        if (_ilist != null)
        {
            for (int i = 0; i < _ilist.Count; i++)
            {
                if (RoomViewController.GetInstance().protects[i].activeSelf)
                {
                    RoomViewController.GetInstance().protects[i].SetActive(false);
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
        if (_wDict != null)
        {
            _wDict.Clear();
        }
        if (_hDict != null)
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
        if (_itemIndexes != null)
        {
            _itemIndexes.Clear();
        }
    }

    /// <summary>
    /// Only weapon buttons are looked up; ids not in _wDict are ignored.
    /// </summary>
    public void UpdateMaterialEquip(string id, bool isRemove)
    {
        if (_wDict.ContainsKey(id))
        {
            if (!isRemove)
            {
                _wDict[id].SetEnhanceMaterial(true);
                _wDict[id].enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.Material;
            }
            else
            {
                _wDict[id].SetEnhanceMaterial(false);
                _wDict[id].enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
    }

    /// <summary>
    /// Steps to the next sort type and wraps: from LatestFirst (4) the count becomes 5, and 5 % 5
    /// == 0 resets it to Enhance. The choice is saved, and its label is returned.
    /// </summary>
    public string SortItem()
    {
        int sortTypeNum = System.Enum.GetValues(typeof(EnhanceProtectionView.eSortType)).Length;
        this._sortCount = (int)this.sortType;
        this._sortCount++;
        this.sortType = (EnhanceProtectionView.eSortType)this._sortCount;
        if (this._sortCount % sortTypeNum == 0)
        {
            this._sortCount = 0; //立ち上げ時のデフォオなのでリセット
            this.sortType = EnhanceProtectionView.eSortType.Enhance;
        }
        SaveDataManager.GetInstance().PlayerParams.UpdateInventorySortIndexInfos(SAVE_DATA_SORT_INDEX_KEY, (int)this.sortType);
        string s = GetSortedItemName();
        return s;
    }

    public string GetSortedItemName()
    {
        // Indexes by the enum value, within 0 to 4 for the declared members.
        string s = _sortTypeName[(int)this.sortType];
        return s;
    }

    /// <summary>
    /// Returns true if any item in _iiList is the current enhance base according to
    /// InventryItemManager; null entries are skipped.
    /// </summary>
    public bool HasBaseItem()
    {
        foreach (InventryItemData id in _iiList)
        {
            if (id != null)
            {
                string key = id.category + "_" + id.time.ToString();
                if (InventryItemManager.GetInstance().IsEnhanceBase(key))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Matches on each button's id value instead of its key and checks all four categories,
    /// clearing the material flag on every match.
    /// </summary>
    public void RemoveSetMaterial(string id)
    {
        foreach (KeyValuePair<string, InventoryItemViewBtns> kvp in _wDict)
        {
            if (kvp.Value.id == id)
            {
                kvp.Value.SetEnhanceMaterial(false);
                kvp.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
        foreach (KeyValuePair<string, InventoryItemViewBtns> kvp in _hDict)
        {
            if (kvp.Value.id == id)
            {
                kvp.Value.SetEnhanceMaterial(false);
                kvp.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
        foreach (KeyValuePair<string, InventoryItemViewBtns> kvp in _aDict)
        {
            if (kvp.Value.id == id)
            {
                kvp.Value.SetEnhanceMaterial(false);
                kvp.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
        foreach (KeyValuePair<string, InventoryItemViewBtns> kvp in _sDict)
        {
            if (kvp.Value.id == id)
            {
                kvp.Value.SetEnhanceMaterial(false);
                kvp.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
    }

    /// <summary>
    /// Clears base and material flags on every registered button; isActiveReset also marks the
    /// buttons inactive.
    /// </summary>
    public void ResetItemData(bool isActiveReset = true)
    {
        if (_wDict != null)
        {
            foreach (KeyValuePair<string, InventoryItemViewBtns> kvp in _wDict)
            {
                if (isActiveReset)
                {
                    kvp.Value.isActive = false;
                }
                kvp.Value.SetEnhanceBase(false);
                kvp.Value.SetEnhanceMaterial(false);
                kvp.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
        if (_hDict != null)
        {
            foreach (KeyValuePair<string, InventoryItemViewBtns> kvp in _hDict)
            {
                if (isActiveReset)
                {
                    kvp.Value.isActive = false;
                }
                kvp.Value.SetEnhanceBase(false);
                kvp.Value.SetEnhanceMaterial(false);
                kvp.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
        if (_aDict != null)
        {
            foreach (KeyValuePair<string, InventoryItemViewBtns> kvp in _aDict)
            {
                if (isActiveReset)
                {
                    kvp.Value.isActive = false;
                }
                kvp.Value.SetEnhanceBase(false);
                kvp.Value.SetEnhanceMaterial(false);
                kvp.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
        if (_sDict != null)
        {
            foreach (KeyValuePair<string, InventoryItemViewBtns> kvp in _sDict)
            {
                if (isActiveReset)
                {
                    kvp.Value.isActive = false;
                }
                kvp.Value.SetEnhanceBase(false);
                kvp.Value.SetEnhanceMaterial(false);
                kvp.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
    }

    /// <summary>
    /// Keeps buttons active while clearing their flags, then empties the set item view.
    /// </summary>
    public void Reset()
    {
        this.ResetItemData(false);
        _enhanceSetItemView.UpdateItemView(string.Empty);
    }

    /// <summary>
    /// After adding the material, refreshes only the empty slots: isUpdateItemNone skips
    /// UpdateItemObj for filled ones.
    /// </summary>
    public void AddItemToToSetItemView(string itemid, string id)
    {
        _enhanceSetItemView.SetMaterial(itemid, id);
        UpdateScrollContents(false, true);
    }

    public void RemoveItemToSetItemView(string itemid, string id)
    {
        _enhanceSetItemView.RemoveUsersItem(itemid, id);
    }

    /// <summary>
    /// Walks MAX_INVENTRY_ITEM_ADD children by index, so a non-empty child list must hold at least
    /// that many. Each child's position string is looked up in _itemIndexes: a found index draws
    /// that item, and a missing or -1 key clears the slot.
    /// </summary>
    public void UpdateScrollContents(bool isInit = false, bool isUpdateItemNone = false)
    {
        List<Transform> children = this.gameObject.GetComponent<ScrollManager>().GetChildren();
        for (int i = 0; i < RoomViewController.MAX_INVENTRY_ITEM_ADD; i++)
        {
            if (children.Count != 0)
            {
                Transform child = children[i];
                string key;
                key = child.gameObject.transform.localPosition.x.ToString();
                key += "_";
                key += child.gameObject.transform.localPosition.y.ToString();
                if (this._itemIndexes != null)
                {
                    int index = -1;
                    index = !this._itemIndexes.TryGetValue(key, out index) ? -1 : index;
                    if (index != -1)
                    {
                        if (!isUpdateItemNone)
                        {
                            UpdateItemObj(child.gameObject, index, key, isInit);
                        }
                    }
                    else
                    {
                        UpdateItemNone(child.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Re-points each pooled child's second drag scroll view at the enhance panel every frame, the
    /// same wiring the delayed callback in UpdateItemView applies once.
    /// </summary>
    void Update()
    {
        if (this._ilist != null)
        {
            for (int i = 0; i < this._ilist.Count; i++)
            {
                UIDragScrollView[] childViews = this._ilist[i].GetComponentsInChildren<UIDragScrollView>();
                if (childViews.Length == 2 && childViews[1] != null)
                {
                    childViews[1].scrollView = RoomViewController.GetInstance().GetEnhanceView().GetPanelScrView();
                }
            }
        }
    }
}
