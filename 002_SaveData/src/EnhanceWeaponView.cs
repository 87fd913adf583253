/*
 * Builds and refreshes the weapon list on the enhance and evolution screen. UpdateItemView reads
 * the player's saved weapons and turns each into an InventryItemData with derived performance,
 * sort and exp values. It greys some entries out according to the EnhanceView's display and select
 * modes, then routes each into one of several buckets that are sorted and joined into _iiList. It
 * then lays a fixed pool of child buttons out on a grid and fills _itemIndexes, which maps each
 * cell's "x_y" position string to an index into _iiList, or to -1 for a blank cell.
 * UpdateScrollContents reads each child's position key and fills the child through UpdateItemObj
 * or blanks it, so _iiList and _itemIndexes must be rebuilt together before it runs. AutoSort,
 * EvoSort and SortItem re-enter this pipeline with different flags, and _iDict lets the material
 * and reset helpers reach the button that shows a given item.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Depends on inherited helpers (CalculateSortIndex, UpdateItemNone, ForceToRedraw,
/// ResetItemsPosition, the lock and favorite icon updaters) for sorting keys, blank cells and
/// redraws. Initialize must run before any other public method, because it captures _enhanceView
/// and _enhanceSetItemView, which every later step dereferences.
/// </summary>
[RequireComponent(typeof(InventoryItemViewBtns))]
public class EnhanceWeaponView : BaseItemView {
	/// <summary>
	/// Key under which SortItem saves the chosen sort type in the player's inventory sort settings.
	/// </summary>
	public const string SAVE_DATA_SORT_INDEX_KEY = "EW";
    public int id = 0;
    public GameObject enhanceSetItemView;
    public int itemNum = 0;
    
    /// <summary>
    /// SortItem steps through these values in declared order and wraps after LatestFirst, using the
    /// value count of 5 as the modulus. UpdateItemObj treats Enhance (0) and None alike and shows
    /// enhance data for both; any other value shows the attack text instead.
    /// </summary>
    public enum eSortType : int
	{
		Enhance = 0,
        None,
		Perform,
		Rare,
        LatestFirst
	}
	
    public eSortType sortType = eSortType.None;
	
    /// <summary>
    /// Initialize fills only indices 0 to 4, one per eSortType value, and GetSortedItemName reads
    /// the slot at (int)sortType.
    /// </summary>
    private string[] _sortTypeName = new string[7];
    private EnhanceSetItemView _enhanceSetItemView = null;
    private EnhanceView _enhanceView = null;
    private List<Vector3> _poslist = null;
    
    /// <summary>
    /// Pooled button objects taken from the ScrollManager's children on the first layout pass.
    /// Update and the delayed callback in UpdateItemView re-link their drag scroll views.
    /// </summary>
    private List<GameObject> _ilist = null;
    /// <summary>
    /// Final display order. Every non-negative value in _itemIndexes is an index into this list, so
    /// the two must always be rebuilt together.
    /// </summary>
    private List<InventryItemData> _iiList;
    /// <summary>
    /// Holds weapons whose master material is not "none" apart from the main list. Depending on the
    /// select mode and auto flag, they are appended after the main items or left out of the
    /// display.
    /// </summary>
    private List<InventryItemData> _materialList;
    public UIScrollView uiScrollView;
    /// <summary>
    /// Maps an item id of the form "Weapon_&lt;time&gt;" to the button that last drew it. An id
    /// drawn again overwrites its old entry.
    /// </summary>
    Dictionary<string, InventoryItemViewBtns> _iDict = null;

    private int _sortCount = 0;

    /// <summary>
    /// Number of grid cells laid out by the last build. AbstractResetItemsPosition passes it on.
    /// </summary>
    private int _totalItemNum = 0;

    private float _cellW = 0;
    private float _cellH = 0;
    /// <summary>
    /// Stays false until the delayed callback of the first UpdateItemView has run. While false,
    /// each UpdateItemView repositions and rescales the whole button pool instead of only
    /// invalidating the buttons' caches.
    /// </summary>
    private bool _isInitaialized = false;
    /// <summary>
    /// Cell-position key to _iiList index, or -1 for a cell inside the laid-out count that has no
    /// item.
    /// </summary>
    private Dictionary<string, int> _itemIndexes;
	/// <summary>
	/// Loads the localized sort labels, captures the enhance view and set-item view, then forces a
	/// full first build. UpdateItemView(0.01f) schedules its finishing callback after 0.01 * 12 +
	/// 0.1 = 0.22.
	/// </summary>
	public void Initialize() {
        _sortTypeName[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_006");
        _sortTypeName[1] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_001");
        _sortTypeName[2] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_002");
        _sortTypeName[3] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_004");
        _sortTypeName[4] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_016");
        
        _enhanceView = RoomViewController.GetInstance().GetEnhanceView();
        
        _enhanceSetItemView = enhanceSetItemView.GetComponent<EnhanceSetItemView>();
        
        // Clearing the flag makes the following UpdateItemView take the full pool-layout path.
        _isInitaialized = false;
        // 初期化
        UpdateItemView(0.01f);
        
        base.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
        
        this.uiScrollView = base.GetScrollView(this.gameObject);
    }
    
    /// <summary>
    /// isEvo switches to evolution mode. In that mode id names the base item as
    /// "Weapon_&lt;time&gt;", matList holds times of required material instances, legendMatItemID
    /// is a master id whose owned copies also count as materials, and select and deselect become
    /// those materials' tap handlers. isAuto keeps the current order of _iiList instead of the
    /// freshly sorted one.
    /// </summary>
    public void UpdateItemView(float wait = 0, bool isEvo = false, bool isAuto = false, string id = "", List<int> matList = null, int max = 0, string legendMatItemID = "", System.Action<string,string> select = null, System.Action<string,string> deselect = null) {
        // isForceReset is consumed once: a pending forced reset turns this call into a full layout
        // and is then cleared.
        bool tempForceReset = isForceReset;
        if (tempForceReset) {
            _isInitaialized = false;
        }
        
        isForceReset = false;
        
        List<InventryItemData> tempIiList = null;
        // The snapshot must be taken before RemoveAllItems clears _iiList in place. The copy has
        // its own storage, so nulling the old list's slots does not touch it. isAuto therefore
        // needs an earlier build, because the copy constructor throws on a null _iiList.
        if (isAuto) {
            tempIiList = new List<InventryItemData>(_iiList);
        }
        
        RemoveAllItems();
        
        // Cell size from the UIGrid drives every position computed below. Positions are later
        // compared as strings, so they must be computed the same way everywhere.
        _cellW = gameObject.GetComponent<UIGrid>().cellWidth;
        _cellH = gameObject.GetComponent<UIGrid>().cellHeight;
        
        _iiList = new List<InventryItemData>();
        _materialList = new List<InventryItemData>();
        
        if(null != _itemIndexes) {
            _itemIndexes.Clear();
        }
        _itemIndexes = new Dictionary<string, int>();
        
        string category = "Weapon";
        
        var _newIcon_iiList = new List<InventryItemData>();
        var _hasLegendOwned_iiList = new List<InventryItemData>();
        // tempEvoItem is the caller's list, not a copy. Matched entries are removed from it below,
        // so the caller's matList shrinks. It must be non-null whenever isEvo is true.
        var tempEvoItem = matList;
        InventryItemData baseEvoItem = null;
        
        // Brackets the stages of the rebuild with named profile sections. These do not affect the
        // list.
        Profiler.Reset();
        Profiler.StartProfile(">>>>> EnhanceWeaponView_UpdateItemView1");
        var userItems = SaveDataManager.GetInstance().PlayerParams.userItems.Weapon;
        for (int i = 0; i < userItems.Count; i++) {
            var userItem = userItems[i];
            var _id = userItem.id;
            // The level is kept as a string, so the check below compares against "0", and it is
            // parsed back to int for enhanceLevel.
            var _level = userItem.EnhanceLevel.ToString();
            var _exp = userItem.EnhanceExp.ToString();
            var _time = userItem.time.ToString();
            
            var master = EquipmentsMasterManager.GetInstance().GetMasterData(_id);
            var masterIndex = EquipmentsMasterManager.GetInstance().GetMasterIndex(_id);
            
            
            var performance = 0;
            
            // 強化レベルがある場合
            if(_level != "0") {
                // Performance is the matrix attack for this level plus the master attack. With a
                // matrix atk of 40 and a master atk of 100 the result is 140. At level 0 it stays
                // 0, and iiData.performance falls back to master.atk.
                performance = int.Parse(EnhanceMatrixMasterManager.GetInstance().GetEnhanceMatrixLevelData(category, master.enhanceMatrixType, "level_" + _level)["atk"].ToString());
                performance = performance + master.atk;
            }
            
            InventryItemData iiData = new InventryItemData();
            iiData.id = _id;
            iiData.category = category;
            iiData.equiped = userItem.equiped.ToString();
            iiData.isBase = userItem.isBase.ToString();
            iiData.isMaterial = userItem.isMaterial.ToString();
            // The save time doubles as the instance identity. Every id string in this class is
            // "Weapon_" followed by this value.
            iiData.time = long.Parse(_time);
            iiData.strTime = _time;
            iiData.rare = master.rare;
            iiData.performance = (performance == 0) ? master.atk : performance;
            iiData.enhanceLevel = int.Parse(_level);
            iiData.enhanceMaxLevel = master.enhanceMaxLevel;
            iiData.icon = master.icon;
            iiData.sell = master.sell;
            iiData.hasSkill = master.hasSkill;
            iiData.material = master.material;
            // Weighted exp that CalculateSortIndex can use. With an enhanceBaseExp of 50 and level
            // 3 it gives 150, and a non-material weapon adds 100000 for 100150. Level 0 multiplies
            // by 1 rather than 0.
            iiData.enhanceSortVal = (master.enhanceBaseExp * (iiData.enhanceLevel != 0 ? iiData.enhanceLevel : 1)) + (iiData.material == "none" ? 100000 : 0);
            iiData.isFavorite = userItem.isFavorite;
            if (iiData.enhanceLevel != 0) {
                iiData.expVal = master.enhanceBaseExp * iiData.enhanceLevel;
            } else {
                iiData.expVal = master.enhanceBaseExp;
            }
            // With a time of 12345 this gives "Weapon_12345". It is matched against the id
            // argument and used by all the InventryItemManager lookups.
            string inventryItemId = category + "_" + iiData.time.ToString();
            iiData.isNew = InventryItemManager.GetInstance().GetNewIcon(inventryItemId);
            
            bool isEvoBase = false;
            bool isEvoMatRare = false;
            // In evolution mode, isEvoBase marks the chosen base, and isEvoMatRare marks any item
            // usable as an evolution or legend material for it.
            if (isEvo) {
                if (inventryItemId == id) {
                    isEvoBase = true;
                    iiData.isEvoBase = true;
                }
                
                // Matches on the master id, not the instance, so every owned copy of the legend
                // material weapon is flagged except the base itself.
                if (legendMatItemID != string.Empty) {
                    if (id != inventryItemId) {
                        if (legendMatItemID == iiData.id) {
                            iiData.didItemSelectDelegate = select;
                            iiData.didItemDeSelectDelegate = deselect;
                            iiData.maxEvoMaterialNum = max;
                            iiData.isLegend = true;
                            
                            isEvoMatRare = true;
                        }
                    }
                }

                // Each matList entry can claim only one weapon, because it is removed on match and
                // the loop breaks. The base item is never claimed, since the id check sits inside
                // the loop.
                for (int j = 0; j < tempEvoItem.Count; j++) {
                    if (id != inventryItemId) {
                        if (tempEvoItem[j] == userItem.time) {
                            iiData.didItemSelectDelegate = select;
                            iiData.didItemDeSelectDelegate = deselect;
                            iiData.maxEvoMaterialNum = max;
                            iiData.isEvo = true;

                            isEvoMatRare = true;

                            tempEvoItem.RemoveAt(j);
                            
                            break;
                        }
                    }
                }
            }
            // When the converted legend id exists among the master keys, it becomes the evolution
            // target unless the master row names its own evolutionItemID. An empty evolutionItemID
            // means no target, which the overlay rule below relies on.
            var test = EquipmentsMasterManager.GetInstance().ConvWeaponLegendId(_id);
            var legend_id = System.Array.IndexOf(EquipmentsMasterManager.GetInstance().GetMasterDataKeyArray(), test);
            if (legend_id >= 0) {
                if (master.evolutionItemID == string.Empty) {
                    iiData.evolutionItemID = test;
                } else {
                    iiData.evolutionItemID = master.evolutionItemID;
                }
            } else {
                iiData.evolutionItemID = master.evolutionItemID;
            }
            // Converts the stored exp at the current level into the value the exp bar shows.
            iiData.enhanceExp = InventryItemManager.GetInstance().GetEnhanceExpBarValueFromTable(null, iiData.id, 0, int.Parse(_exp), int.Parse(_level));
            iiData.dispSkillNum = master.skillNum;
            iiData.material = master.material;
            iiData.hasLegendEquip = master.isLegend;
            
            // Overlay means the entry is drawn greyed out. Later rules may switch it on, and
            // evolution mode can override it either way.
            iiData.isOverlayActive = false;
            
            // X ボタンが表示される条件
            // 強化可能：正し、レアリティおよび進化不可のアイテムは除外
            // 進化可能：正し、進化条件アイテム以外は除外
            if (iiData.enhanceLevel >= iiData.enhanceMaxLevel)
            {
            	// A maxed weapon with no evolution target cannot be a base for enhancing, so it is
            	// greyed while choosing the base in Enhance mode.
            	if (iiData.evolutionItemID == string.Empty && _enhanceView.mode == EnhanceView.eDisplayMode.Enhance)
            	{
            		if (_enhanceView.selectMode == EnhanceView.eSelectMode.Base)
            		{
            			iiData.isOverlayActive = true;
            		}
            	}
            }
            
            // In Enhance mode, material-type weapons cannot be chosen as the base. While choosing
            // materials, equipped weapons and evolution materials are greyed unless they are the
            // current base.
            if (_enhanceView.mode == EnhanceView.eDisplayMode.Enhance)
            {
	            if (_enhanceView.selectMode == EnhanceView.eSelectMode.Base)
	            {
	            	// AD素材の場合
	            	if (iiData.material != "none")
	            	{
	            		iiData.isOverlayActive = true;
	            	}
	            }
	            if (_enhanceView.selectMode == EnhanceView.eSelectMode.Material)
	            {
	            	if(iiData.equiped == "1" || iiData.material == "evolution") {
	                	if(!InventryItemManager.GetInstance().IsEnhanceBase(inventryItemId)) {
	                    	iiData.isOverlayActive = true;
	                	}
	            	}
	            }
            }
            
            // 進化素材
            if (isEvo) {
            	// Evolution mode overrides every earlier overlay decision: only the base and its
            	// matched materials stay selectable.
            	if (isEvoBase || isEvoMatRare)  {
            		iiData.isOverlayActive = false;
            	} else {
            		iiData.isOverlayActive = true;
            	}
            }
            
            
            
            // 進化素材以外
            if (master.material == "none") {
                // Routing for ordinary weapons. Selectable items go to _iiList. Greyed ones go to
                // _newIcon_iiList, which is appended last, unless isAuto, where they are routed
                // like selectable items. The evo base is held in baseEvoItem, and when several
                // match, the last one wins. Matched materials go to _hasLegendOwned_iiList.
                if (!iiData.isOverlayActive) {
                    if (!isEvoBase) {
                        if (!isEvoMatRare) {
                            _iiList.Add(iiData);
                        } else {
                            _hasLegendOwned_iiList.Add(iiData);
                        }
                    } else {
                        baseEvoItem = iiData;
                    }
                } else {
                    if (!isAuto) {
                        _newIcon_iiList.Add(iiData);
                    } else {
                        if (!isEvoBase) {
                            if (!isEvoMatRare) {
                                _iiList.Add(iiData);
                            } else {
                                _hasLegendOwned_iiList.Add(iiData);
                            }
                        } else {
                            baseEvoItem = iiData;
                        }
                    }
                }
            } else {
                // 選択モードがベース以外の場合
                if (_enhanceView.selectMode != EnhanceView.eSelectMode.Base)
                {
                    // Material-type weapons outside Base selection follow the same routing, except
                    // that in Material selection their main-list destination is _materialList, so
                    // they end up after the ordinary weapons.
                    if (!iiData.isOverlayActive) {
                        if (!isEvoBase) {
                            if (!isEvoMatRare) {
                                if (_enhanceView.selectMode == EnhanceView.eSelectMode.Material) {
                                    _materialList.Add(iiData);
                                } else {
                                    _iiList.Add(iiData);
                                }
                            } else {
                                _hasLegendOwned_iiList.Add(iiData);
                            }
                        } else {
                            baseEvoItem = iiData;
                        }
                    } else {
                        if (!isAuto) {
                            _newIcon_iiList.Add(iiData);
                        } else {
                            if (!isEvoBase) {
                                if (!isEvoMatRare) {
                                    if (_enhanceView.selectMode == EnhanceView.eSelectMode.Material) {
	                                    _materialList.Add(iiData);
	                                } else {
	                                    _iiList.Add(iiData);
	                                }
                                } else {
                                    _hasLegendOwned_iiList.Add(iiData);
                                }
                            } else {
                                baseEvoItem = iiData;
                            }
                        }
                    }
                }
                else
                {
                	// 強化モードの場合は素材選択モードのみ表示する
                	if (_enhanceView.mode == EnhanceView.eDisplayMode.Enhance)
                	{
		            	// While choosing the base in Enhance mode, every material-type weapon is
		            	// parked here whatever its overlay. The non-auto path below appends
		            	// _materialList only outside Base selection, so these stay out of the
		            	// display.
		            	_materialList.Add(iiData);
                	}
                	else
                	{
                        if (!iiData.isOverlayActive) {
                            if (!isEvoBase) {
                                if (!isEvoMatRare) {
                                    _iiList.Add(iiData);
                                } else {
                                    _hasLegendOwned_iiList.Add(iiData);
                                }
                            } else {
                                baseEvoItem = iiData;
                            }
                        } else {
                            if (!isAuto) {
                                _newIcon_iiList.Add(iiData);
                            } else {
                                if (!isEvoBase) {
                                    if (!isEvoMatRare) {
                                        _iiList.Add(iiData);
                                    } else {
                                        _hasLegendOwned_iiList.Add(iiData);
                                    }
                                } else {
                                    baseEvoItem = iiData;
                                }
                            }
                        }
                	}
                }
            }
            // ソート用のデータをセット
            iiData.sortIndex = CalculateSortIndex(sortType.ToString(), iiData, masterIndex, ItemSortMasterManager.GetInstance().weaponSortMaster, null, master);
        }
        // Ascending by sortIndex, which is set on each item at the end of the loop above from the
        // current sortType. List.Sort is not stable, so items with equal indexes may come out in
        // any order. _hasLegendOwned_iiList is not sorted and keeps the save-data order.
        _iiList.Sort(delegate(InventryItemData t1, InventryItemData t2) {
            if(t1.sortIndex < t2.sortIndex) return -1;
            else if(t1.sortIndex == t2.sortIndex) return 0;
            return 1;
        });
        _materialList.Sort(delegate(InventryItemData t1, InventryItemData t2) {
            if(t1.sortIndex < t2.sortIndex) return -1;
            else if(t1.sortIndex == t2.sortIndex) return 0;
            return 1;
        });
        _newIcon_iiList.Sort(delegate(InventryItemData t1, InventryItemData t2) {
            if(t1.sortIndex < t2.sortIndex) return -1;
            else if(t1.sortIndex == t2.sortIndex) return 0;
            return 1;
        });
        // The evolution base goes first, and its matched materials follow at index 1 onward in
        // found order. When no base was found, the matched materials are not inserted into _iiList
        // at all.
        if (baseEvoItem != null) {
            _iiList.Insert(0, baseEvoItem);
        }
        if (isEvo) {
            int _startIndex = 0;
            if (baseEvoItem != null) {
                _startIndex = 1;
                if (_hasLegendOwned_iiList != null) {
                    for (int i = 0; i < _hasLegendOwned_iiList.Count; i++) {
                        _iiList.Insert(_startIndex, _hasLegendOwned_iiList[i]);
                        _startIndex++;
                    }
                    _hasLegendOwned_iiList.Clear();
                }
            }
        }
        Profiler.EndProfile(">>>>> EnhanceWeaponView_UpdateItemView1");
        
        Profiler.StartProfile(">>>>> EnhanceWeaponView_UpdateItemView2");
        // The auto path discards the fresh ordering and restores the snapshot of the previous item
        // objects, so positions do not jump. It recomputes only the Enhance-mode overlay rules on
        // them, then appends _materialList.
        if(isAuto) {
            _iiList = new List<InventryItemData>(tempIiList);
            for(int i=0;i<_iiList.Count;i++) {
                _iiList[i].isOverlayActive = false;
                string inventryItemId = _iiList[i].category + "_" + _iiList[i].time.ToString();
                if (_iiList[i].enhanceLevel >= _iiList[i].enhanceMaxLevel) {
                    if (_iiList[i].evolutionItemID == string.Empty && _enhanceView.mode == EnhanceView.eDisplayMode.Enhance) {
                        if (_enhanceView.selectMode == EnhanceView.eSelectMode.Base) {
                            _iiList[i].isOverlayActive = true;
                        }
                    }
                }
                if (_enhanceView.mode == EnhanceView.eDisplayMode.Enhance) {
                    if (_enhanceView.selectMode == EnhanceView.eSelectMode.Base) {
                        if (_iiList[i].material != "none") {
                            _iiList[i].isOverlayActive = true;
                        }
                    }

                    if (_enhanceView.selectMode == EnhanceView.eSelectMode.Material) {
                        if (_iiList[i].equiped == "1" || _iiList[i].material == "evolution") {
                            if (!InventryItemManager.GetInstance().IsEnhanceBase(inventryItemId)) {
                                _iiList[i].isOverlayActive = true;
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < _materialList.Count; i++) {
                _iiList.Add(_materialList[i]);
            }
            _materialList.Clear();
            tempIiList.Clear();
        }
        else {
            // In the normal path, material-type items are appended only outside Base selection,
            // and greyed items always come last.
            if (_enhanceView.selectMode != EnhanceView.eSelectMode.Base) {
                for (int i = 0; i < _materialList.Count; i++) {
                    _iiList.Add(_materialList[i]);
                }
                _materialList.Clear();
            }
            
            for (int i = 0; i < _newIcon_iiList.Count; i++) {
                _iiList.Add(_newIcon_iiList[i]);
            }
            _newIcon_iiList.Clear();
        }
        Profiler.EndProfile(">>>>> EnhanceWeaponView_UpdateItemView2");
        
        
        // 複雑な表示最適化のために表示対象アイテムを辞書化する
        // _itemIndexesには各行列に表示対象が入っているか判断するためのint値が入る
        // 必要なボタンオブジェクト生成と表示対象比較でより高速化できる
        
        _iDict = new Dictionary<string, InventoryItemViewBtns>();

        Profiler.StartProfile(">>>>> EnhanceWeaponView_UpdateItemView3");
	    // The cell count is the player's item capacity until the list reaches it. With a capacity
	    // of 100 and 40 items, 100 cells are laid out and 60 of them are blank. With 120 items it
	    // is 120, plus any items still in _materialList.
	    string _num = PlayerParamsManager.GetInstance().GetItemMax().ToString();
	    int num = int.Parse(_num);
	    
	    if (_iiList.Count >= int.Parse(_num)) {
	        num = _iiList.Count;
	        if (_materialList.Count != 0) {
	            num += _materialList.Count;
	        }
	    }
	    
	    _totalItemNum = num;
	
	    // Brings the count of active child cells in line with num before positions are assigned.
	    UpdateActiveChildNum(num);
	    
	    // The first-build loop indexes this list up to MAX_INVENTRY_ITEM_ADD, so the ScrollManager
	    // must supply at least that many children.
	    List<Transform> childs = gameObject.GetComponent<ScrollManager>().GetChildren();
	    
	    // インスタンス
	    if(!_isInitaialized) {
	        // 初期化
	        _ilist = new List<GameObject>();
	        
	        // 最大表示数分回す
	        for(int i=0,j=RoomViewController.MAX_INVENTRY_ITEM_ADD;i<j;i++) {
	            
	            // Index i maps to column i % MAX_INVENTRY_ITEM_COL and row i /
	            // MAX_INVENTRY_ITEM_COL. With a cell width of 100, column 2 sits at x = 200
	            // normally, but on a low-spec device at 53 + 125 * 2 = 303. Rows go downward as
	            // negative y.
	            float w = 53 + (_cellW + 25) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
                if (Utility.IsLowSpecDevice() == false) {
                    w = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
                }
	            float h = -_cellH *  Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);
	            
	            
	            GameObject btn = childs[i].gameObject;
	
	            btn.transform.localPosition = new Vector3( w, h, 0);
	            // Buttons beyond num are not deactivated here; only those inside the count are
	            // switched on.
	            btn.transform.localScale = new Vector3(3, 3, 1);
	            if(i < num) {
	                btn.SetActive(true);
	            }
	            _ilist.Add(btn);
	            
	            btn.GetComponent<InventoryItemViewBtns>().isActive = true;
	            // An empty oldRefKey makes UpdateItemObj refill the button even when it sits in
	            // the same cell as before.
	            btn.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
	        }
	        
	        // Stops any drag in progress. The 0.01 y offset is set back to 0 by the delayed
	        // callback below.
	        base.gameObject.GetComponent<ScrollManager>().GetUIScrollView().dragState = UIScrollView.DragState.None;
	        base.gameObject.transform.localPosition = new Vector3( 0, 0.01f, 0);
	    }
	    // タブ切り替え
	    else {
	        // Later builds keep the pooled buttons where they are and only invalidate their
	        // caches, so every visible cell is redrawn.
	        for (int i = 0; i < childs.Count; i++) {
	            Transform child = childs[i];
	            child.gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
	        }
	    }
	    
	    for(int i=0;i<num;i++) {
	
	    	// The same formula as the layout pass. Keys built from these floats must match the
	    	// strings UpdateScrollContents builds from each child's localPosition, so the two
	    	// computations have to stay identical.
	    	float w = 53 + (_cellW + 25) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
	        if (Utility.IsLowSpecDevice() == false) {
	            w = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
	        }
	        float h = -_cellH *  Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);
	
	        if(i < _iiList.Count) {
	            // Cells past the end of _iiList but inside num get -1 and are drawn blank.
	            _itemIndexes[w.ToString() + "_" + h.ToString ()] = i;
	        } else {
	            _itemIndexes[w.ToString() + "_" + h.ToString ()] = -1;
	        }
	    }

        Profiler.EndProfile(">>>>> EnhanceWeaponView_UpdateItemView3");
        Profiler.StartProfile(">>>>> EnhanceWeaponView_UpdateItemView4-1");

	    // 進化素材表示時
	    if (isEvo) {
	        // An evolution list starts scrolled back to the top, where the base and its materials
	        // were placed.
	        gameObject.GetComponent<ScrollManager>().ResetPosition();
	    }

        Profiler.EndProfile(">>>>> EnhanceWeaponView_UpdateItemView4-1");
        Profiler.StartProfile(">>>>> EnhanceWeaponView_UpdateItemView4-2");

	    // Fills every pooled button at its current cell. The caches were cleared above, so none is
	    // skipped.
	    UpdateScrollContents(true);

        Profiler.EndProfile(">>>>> EnhanceWeaponView_UpdateItemView4-2");
        Profiler.StartProfile(">>>>> EnhanceWeaponView_UpdateItemView4-3");

        this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
        
        Profiler.EndProfile(">>>>> EnhanceWeaponView_UpdateItemView4-3");
        Profiler.PrintResults();
	    
	    
        // 強化画面中は上部メニューシーンから遷移してくる時点でForceToRedrawを呼んで問題ない
        this.ForceToRedraw();
        
        // Runs after wait * 12 + 0.1, which is 0.1 for EvoSort's wait of 0. The callback does its
        // work only on the first build: it points each button's second drag scroll view at the
        // enhance panel's scroll view, puts the grid back at y = 0 and marks initialization done.
        QUABERENActionDelay.Action ((wait * 12) + 0.1f).Play(delegate() {
            if (!this._isInitaialized) {
                for (int i = 0; i < this._ilist.Count; i++) {
                    UIDragScrollView[] hoge = this._ilist[i].GetComponentsInChildren<UIDragScrollView>();
                    // Only buttons with exactly two UIDragScrollView components get index 1
                    // re-linked; the others are left as they are.
                    if (hoge.Length == 2) {
                        if(hoge[1] != null) {
                            hoge[1].scrollView = RoomViewController.GetInstance().GetEnhanceView().GetPanelScrView();
                       }
                    }
                }
                this.gameObject.transform.localPosition = new Vector3( 0, 0, 0);
                this._isInitaialized = true;
            }
        });
    }
    

    /// <summary>
    /// Draws item i into the button at cell key. It does nothing when the list is empty, the slot
    /// is null, or the button already shows this cell (oldRefKey == key). An index past the end
    /// would throw, but _itemIndexes only stores indexes below the list count.
    /// </summary>
    private void UpdateItemObj (GameObject btn, int i, string key, bool isInit = false) {
        if(_iiList.Count == 0) {return;}
        if(_iiList[i] == null) {return;}
        
        string inventryItemId = _iiList[i].category + "_" + _iiList[i].time.ToString();
        
        InventoryItemViewBtns ibtn = btn.GetComponent<InventoryItemViewBtns>();
        if (ibtn.oldRefKey == key){
            return;
        }
        
        // atk equals the item's performance. Since performance is set to master.atk when it would
        // be 0, it is 0 only when that attack is 0.
        int per = _iiList[i].performance;
        int atk = 0;
        if(per != 0) {
            atk = per;
        }
        
        // Registering the button under the item id lets UpdateMaterialEquip and the reset helpers
        // reach it later without rebuilding the list.
        _iDict[inventryItemId] = ibtn;
        
        // ロックアイコン
        UpdateLockIconStatusToButton(_iiList[i].id, inventryItemId, ibtn);
        // お気に入りアイコン
        UpdateFavoriteIconStatusToButton(_iiList[i].id, inventryItemId, ibtn);
        
        if (InventryItemManager.GetInstance().IsNew(inventryItemId)) {
            ibtn.newIcon.SetActive(true);
        } else {
            ibtn.newIcon.SetActive(false);
        }
        
        ibtn.isActive = true;
        ibtn.id = inventryItemId;
        ibtn.itemID = _iiList[i].id;
        ibtn.itemType = InventoryItemViewBtns.eItemType.Weapon;
        ibtn.sell = _iiList[i].sell;
        // Fields are reset to defaults first because the button may still hold another item's
        // state. The legend and evo branches below override some of them.
        ibtn.valueLb.text = string.Empty;

        ibtn.UpdateEquipAtlas();
        
        // アイコン
        ibtn.pic.enabled = true;
        // The sprite is resized to its native size first, then scaled by 1.33.
        ibtn.pic.spriteName = _iiList[i].icon;
        ibtn.pic.MakePixelPerfect();
        ibtn.pic.transform.localScale = new Vector3(1.33f, 1.33f, 1);
        ibtn.ResetValueObjPosition();

        ibtn.isLegend = _iiList[i].hasLegendEquip;
        ibtn.isLegendMaterial = false;
        ibtn.btntype = InventoryItemViewBtns.eBtnType.None;

        // 聖装備追加
        if (ibtn.isLegend) {
            // The legend badge sprite is named after the item's master id with "_Icon" appended.
            ibtn.legendIcon.SetActive(true);
            ibtn.legendIcon.GetComponent<UISprite>().spriteName = _iiList[i].id + "_Icon";
        } else {
            ibtn.legendIcon.SetActive(false);
        }
        
        ibtn.rarity.enabled = true;
        string _raritySuffix = string.Format("Icon_Rarity{0}", _iiList[i].rare);
        // Rarity 3 and above use the "_00" sprite variant on low-spec devices. A rarity 4 weapon
        // there shows "Icon_Rarity4_00" and elsewhere "Icon_Rarity4"; lower rarities never get the
        // suffix.
        if (_iiList[i].rare >= 3) {
            _raritySuffix = string.Format("Icon_Rarity{0}", _iiList[i].rare) + (Utility.IsLowSpecDevice() == false ? string.Empty : "_00");
        }
        ibtn.rarity.spriteName = _raritySuffix;
        ibtn.rareNum = _iiList[i].rare;
        
        // By default, tapping adds to or removes from the set-item view. Legend and evolution
        // materials replace these with the handlers passed to EvoSort.
        ibtn.didItemSelectDelegate = AddItemToToSetItemView;
        ibtn.didItemDeSelectDelegate = RemoveItemToSetItemView;
        
        // The overlay starts hidden and is shown at the end only when isOverlayActive was set
        // during the build.
        Utility.CustomSetActive(ibtn.overlay, 0);
        
        ibtn.UpdateEnhanceExp(_iiList[i].enhanceExp);
        Utility.CustomSetActive(ibtn.expBar, 0);
        Utility.CustomSetActive(ibtn.equip, 0);
        ibtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
        
        ibtn.bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix(_iiList[i].hasLegendEquip);
        // 装備中
        if (InventryItemManager.GetInstance().IsEquiped(inventryItemId)) {
        	Utility.CustomSetActive(ibtn.equip, 1);
            ibtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
            ibtn.equipSpr.spriteName = "Icon_Equip";
            ibtn.bgSpr.spriteName = "Window01_Bg_Equip" + Utility.GetLegendBgSuffix(_iiList[i].hasLegendEquip);
        }
        // At this point enhanceSatus still holds the value from this button's previous fill,
        // because it is reset further down.
        if (ibtn.enhanceSatus != InventoryItemViewBtns.eEnhanceStatus.Base && InventryItemManager.GetInstance().IsEquiped(inventryItemId)) {
        	Utility.CustomSetActive(ibtn.equip, 1);
            ibtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
            ibtn.equipSpr.spriteName = "Icon_Equip";
            
            ibtn.bgSpr.spriteName = "Window01_Bg_Equip" + Utility.GetLegendBgSuffix(_iiList[i].hasLegendEquip);
        }
        
        ibtn.isEnhanceMax = false;
        if (_iiList[i].enhanceLevel >= _iiList[i].enhanceMaxLevel) {
            ibtn.isEnhanceMax = true;
        }
        ibtn.isShowEnhanceMax = false;
        

        // 攻撃力表示
        if ((int)sortType== 0 || sortType == eSortType.None) {
            // Enhance and None show enhance data. Other sort types show a localized label for
            // material weapons, and otherwise the attack: 150 shows as "iAttack+150", and a
            // negative value keeps its own minus sign.
            SetEnhanceDataToButton(_iiList[i], ibtn, "Enhance");
        } else {
            ibtn.UpdateNormalItemView();
            if (_iiList[i].material != "none") {
                ibtn.valueLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_002");
            } else {
                ibtn.valueLb.text = atk < 0 ? "iAttack" + atk.ToString () : "iAttack+" + atk.ToString ();
            }
        }

        // Status is rebuilt from InventryItemManager, which marks the current base; a material
        // mark below replaces it.
        ibtn.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
        
        if(InventryItemManager.GetInstance().IsEnhanceBase(inventryItemId)) {
            ibtn.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.Base;
            ibtn.SetEnhanceBase(true);
        }

        // 聖レア、所持あり
        if (_iiList[i].isLegend) {
            // An unequipped legend material becomes selectable through the evolution handlers with
            // its equip and exp decorations cleared. Below max level it gets the
            // LegendIsNotLvMaxItem button type; at max level it is flagged as a legend material.
            // An equipped copy only gets the LegendMaterialEquip type.
            if (!InventryItemManager.GetInstance().IsEquiped (inventryItemId)) {
                ibtn.didItemSelectDelegate = _iiList[i].didItemSelectDelegate;
                ibtn.didItemDeSelectDelegate = _iiList[i].didItemDeSelectDelegate;
                ibtn.maxEvoMaterialNum = _iiList[i].maxEvoMaterialNum;
                Utility.CustomSetActive(ibtn.equip, 0);
                ibtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
                ibtn.valueLb.text = string.Empty;
                Utility.CustomSetActive(ibtn.expBar, 0);
                ibtn.equipSpr.spriteName = string.Empty;
                
                ibtn.bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix(ibtn.isLegend);
                
                if (!ibtn.isEnhanceMax) {
                    ibtn.btntype = InventoryItemViewBtns.eBtnType.LegendIsNotLvMaxItem;
                }
                else {
                    ibtn.isLegendMaterial = true;
                }
            } else {
                ibtn.btntype = InventoryItemViewBtns.eBtnType.LegendMaterialEquip;
            }
        }
        // 進化レア、所持あり
        if (_iiList[i].isEvo) {
            // Matched evolution materials get the same handler swap and decoration reset. Unlike
            // legend copies, they are not checked for being equipped.
            ibtn.didItemSelectDelegate = _iiList[i].didItemSelectDelegate;
            ibtn.didItemDeSelectDelegate = _iiList[i].didItemDeSelectDelegate;
            ibtn.maxEvoMaterialNum = _iiList[i].maxEvoMaterialNum;
            Utility.CustomSetActive(ibtn.equip, 0);
            ibtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
            ibtn.valueLb.text = string.Empty;
            Utility.CustomSetActive(ibtn.expBar, 0);
            ibtn.equipSpr.spriteName = string.Empty;
            
            ibtn.bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix(ibtn.isLegend);
        }
        if(InventryItemManager.GetInstance().IsMaterial(inventryItemId)) {
            ibtn.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.Material;
            ibtn.SetEnhanceMaterial(true);
        }
        // The evolution base reuses the enhance-base highlight so it stands out at the top of the
        // list.
        if (_iiList[i].isEvoBase) {
            ibtn.SetEnhanceBase(true);
        }
        if (_iiList[i].isOverlayActive) {
            Utility.CustomSetActive(ibtn.overlay, 1);
        }
        
        // The cache key uses the same "x_y" format as UpdateScrollContents, so this button is
        // skipped until its cell changes or its key is cleared.
        ibtn.oldRefKey = btn.transform.localPosition.x + "_" + btn.transform.localPosition.y;
    }

    /// <summary>
    /// Uses the cell size and cell count from the last UpdateItemView, so it is only meaningful
    /// after a build.
    /// </summary>
    public void AbstractResetItemsPosition () {
        ResetItemsPosition(this.gameObject, _cellW, _cellH, _totalItemNum);
    }
    
    /// <summary>
    /// The auto path works on the current _iiList without reloading save data. It recomputes
    /// overlays, appends the parked materials with their overlay cleared, re-keys the cells and
    /// redraws. Without isAuto, a full UpdateItemView runs only when isBaseRemoved is set;
    /// otherwise nothing happens.
    /// </summary>
    public void AutoSort(bool isAuto = false, bool isBaseRemoved = false) 
    {
        if(isAuto) {
            // Taken before the list changes and used below to clear every child's cached key.
            List<Transform> _childs = gameObject.GetComponent<ScrollManager>().GetChildren();
            for(int i=0;i<_iiList.Count;i++) {
                _iiList[i].isOverlayActive = false;
                string inventryItemId = _iiList[i].category + "_" + _iiList[i].time.ToString();
                if (_iiList[i].enhanceLevel >= _iiList[i].enhanceMaxLevel) {
                    if (_iiList[i].evolutionItemID == string.Empty && _enhanceView.mode == EnhanceView.eDisplayMode.Enhance) {
                        if (_enhanceView.selectMode == EnhanceView.eSelectMode.Base) {
                            _iiList[i].isOverlayActive = true;
                        }
                    }
                }
                if (_enhanceView.mode == EnhanceView.eDisplayMode.Enhance) {
                    if (_enhanceView.selectMode == EnhanceView.eSelectMode.Base) {
                        if (_iiList[i].material != "none") {
                            _iiList[i].isOverlayActive = true;
                        }
                    }

                    if (_enhanceView.selectMode == EnhanceView.eSelectMode.Material) {
                        if (_iiList[i].equiped == "1" || _iiList[i].material == "evolution") {
                            if (!InventryItemManager.GetInstance().IsEnhanceBase(inventryItemId)) {
                                _iiList[i].isOverlayActive = true;
                            }
                        }
                    }
                }
            }
            // Materials are appended ungreyed and _materialList is emptied, so a second auto run
            // does not add them twice.
            for (int i = 0; i < _materialList.Count; i++) {
                _materialList[i].isOverlayActive = false;
                _iiList.Add(_materialList[i]);
            }
            _materialList.Clear();
	
		    string _num = PlayerParamsManager.GetInstance().GetItemMax().ToString();
		    int num = int.Parse(_num);
		
		    // Unlike UpdateItemView, no material count is added here, because the materials are
		    // already inside _iiList.
		    if (_iiList.Count >= int.Parse(_num)) {
		        num = _iiList.Count;
		    }
		    
		    for (int i = 0; i < _childs.Count; i++) {
		    	Transform child = _childs [i];
		        child.gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
		    }
		    
		    for(int i=0;i<num;i++) {
		        
		        float w = 53 + (_cellW + 25) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
                if (Utility.IsLowSpecDevice() == false) {
                    w = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
                }
		        float h = -_cellH *  Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);

		        // Existing entries are overwritten in place. Keys for cells beyond the new num
		        // keep their previous values.
		        if(i < _iiList.Count) {
		            _itemIndexes[w.ToString() + "_" + h.ToString ()] = i;
		        } else {
		            _itemIndexes[w.ToString() + "_" + h.ToString ()] = -1;
		        }
		    }

	        // The active cell count must match num before UpdateScrollContents reads the
	        // children's positions.
	        UpdateActiveChildNum(num);
            
	        UpdateScrollContents(true);
            
            this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
	        
	        // 自動セットを実行した場合には表示が最新でないので、UIRoot.ForceUpdate()では確実に描かれない（動かすと下の画像に潜り込んで見えないことがある）
    	    ForceToRedraw();
        } else {
            // 未強化、進化可能表示を外して表示させるために、再描画をする
            if (isBaseRemoved) {
                UpdateItemView();
            }
        }
        
    }
    
    /// <summary>
    /// Rebuilds in evolution mode with no delay and no auto ordering. The matList passed in loses
    /// each entry that claims a weapon.
    /// </summary>
    public void EvoSort(string id, List<int> matList, int max, string legendMatItemID, System.Action<string,string> select, System.Action<string,string> deselect) {
        UpdateItemView(0f, true, false, id, matList, max, legendMatItemID, select, deselect);
    }
    
    /// <summary>
    /// Deactivates the first _ilist.Count entries of the controller's weapons array and empties the
    /// lists and dictionaries in place. Anyone holding a reference to _iiList sees it empty
    /// afterwards, which is why UpdateItemView snapshots it first.
    /// </summary>
    public void RemoveAllItems() {
        if(_ilist != null) {
            for(int i=0;i<_ilist.Count;i++) {
                if (RoomViewController.GetInstance().weapons[i].activeSelf == true){
                    RoomViewController.GetInstance().weapons[i].SetActive(false);
                }
                _ilist[i] = null;
            }
            _ilist.Clear();
        }

        if(_iiList != null) {
            for(int i=0;i<_iiList.Count;i++) {
                _iiList[i] = null;
            }
            _iiList.Clear();
        }

        if(_iDict != null) {
            _iDict.Clear();
        }
        
        if(_itemIndexes != null) {
            _itemIndexes.Clear();
        }
    }
    
    /// <summary>
    /// id is the "Weapon_&lt;time&gt;" form. Unknown ids are ignored, and _iDict must already be
    /// built by UpdateItemView.
    /// </summary>
    public void UpdateMaterialEquip(string id, bool isRemove) {
        if (_iDict.ContainsKey(id)) {
            if (!isRemove) {
                _iDict[id].SetEnhanceMaterial(true);
                _iDict[id].enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.Material;
            } else {
                _iDict[id].SetEnhanceMaterial(false);
                _iDict[id].enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
    }
    
    /// <summary>
    /// Advances to the next sort type, wrapping from LatestFirst: 4 + 1 = 5, and 5 % 5 == 0, so it
    /// goes back to Enhance. The choice is saved and its label returned. The list itself is
    /// reordered only when the next UpdateItemView recomputes sortIndex.
    /// </summary>
    public string SortItem() {
        int max = System.Enum.GetValues(typeof(eSortType)).Length;
        _sortCount = (int)sortType;
        _sortCount++;
        sortType = (eSortType)_sortCount;
        if (_sortCount % max == 0) {
            _sortCount = 0;
            sortType = eSortType.Enhance;
        }
        SaveDataManager.GetInstance().PlayerParams.UpdateInventorySortIndexInfos(SAVE_DATA_SORT_INDEX_KEY, (int)sortType);

        string _sortTypeName = GetSortedItemName();
        
        return _sortTypeName;
    }
    /// <summary>
    /// Needs Initialize to have filled the labels; otherwise the slot is null.
    /// </summary>
    public string GetSortedItemName() {
        string _sortTypeName = this._sortTypeName[(int)sortType];
        return _sortTypeName;
    }
    
    /// <summary>
    /// Matches on each button's current id rather than the dictionary key, so it finds the button
    /// wherever it is registered and clears its material mark.
    /// </summary>
    public void RemoveSetMaterial(string id) {
        foreach(KeyValuePair< string, InventoryItemViewBtns > p in _iDict) {
            if (p.Value.id == id) {
                p.Value.SetEnhanceMaterial(false);
                p.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
    }

    /// <summary>
    /// Clears base and material highlights on every registered button. With false, the buttons'
    /// isActive flags are kept.
    /// </summary>
    public void ResetItemData(bool isActiveReset = true) {
        if (_iDict != null) {
            foreach(KeyValuePair< string, InventoryItemViewBtns > p in _iDict) {
                if (isActiveReset) {
                    p.Value.isActive = false;
                }
                p.Value.SetEnhanceBase(false);
                p.Value.SetEnhanceMaterial(false);
                p.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
            }
        }
    }
    
    /// <summary>
    /// Clears highlights while keeping the buttons active, then refreshes the set-item view with an
    /// empty id.
    /// </summary>
    public void Reset() {
        ResetItemData(false);
        
        _enhanceSetItemView.UpdateItemView(string.Empty, false);
    }
    
    /// <summary>
    /// Reports whether any displayed weapon is the current enhance base, building the same
    /// "Weapon_&lt;time&gt;" key as elsewhere. _iiList must be non-null, so this needs a prior
    /// build.
    /// </summary>
    public bool HasBaseItem () {
        foreach (var data in _iiList) {
            if (data != null) {
                var key = data.category + "_" + data.time;
                if (InventryItemManager.GetInstance().IsEnhanceBase(key)) {
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// The default select handler. After adding to the set-item view it refreshes with
    /// isUpdateItemNone, which redraws only blank cells and leaves filled buttons untouched.
    /// </summary>
    public void AddItemToToSetItemView(string itemid, string id) {
        _enhanceSetItemView.SetMaterial(itemid, id);
        
        UpdateScrollContents(false, true);
    }
    
    public void RemoveItemToSetItemView(string itemid, string id) {
        _enhanceSetItemView.RemoveUsersItem(itemid, id);
    }
    
    /// <summary>
    /// Walks MAX_INVENTRY_ITEM_ADD children and resolves each by its current position. A cell with
    /// no entry or -1 is drawn blank, and a cell with an index is filled unless isUpdateItemNone is
    /// set. Nothing happens before _itemIndexes exists.
    /// </summary>
    public void UpdateScrollContents(bool isInit = false, bool isUpdateItemNone = false) {
        List<Transform> childs = gameObject.GetComponent<ScrollManager>().GetChildren();
        // 表示しているインベントリー数
        for (int i = 0,j = RoomViewController.MAX_INVENTRY_ITEM_ADD; i < j; i ++) {
            // An empty child list skips every iteration. A non-empty one must hold at least
            // MAX_INVENTRY_ITEM_ADD entries.
            if (childs.Count == 0) {
                continue;
            }
            
            Transform child = childs[i];
            string key = child.gameObject.transform.localPosition.x + "_" + child.gameObject.transform.localPosition.y;
            // 辞書にkeyを入れる
            if(_itemIndexes != null) {
                int index;
                // TryGetValue writes 0 on a miss, so the conditional swaps that for -1 to mark the
                // cell blank.
                index = !_itemIndexes.TryGetValue(key, out index) ? -1 : index;
                if (index != -1) {
                    if (!isUpdateItemNone) {
                        UpdateItemObj(child.gameObject, index, key, isInit);
                    }
                } else {
                    UpdateItemNone(child.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Repeats the drag-scroll re-link from UpdateItemView's delayed callback every frame, for
    /// every pooled button.
    /// </summary>
    private void Update() {
        if (_ilist != null) {
            for (int i = 0; i < _ilist.Count; i++) {
                UIDragScrollView[] hoge = _ilist[i].GetComponentsInChildren<UIDragScrollView>();
                // As in the delayed callback, only buttons with exactly two UIDragScrollView
                // components are touched.
                if (hoge.Length == 2) {
                    if(hoge[1] != null) {
                        hoge[1].scrollView = RoomViewController.GetInstance().GetEnhanceView().GetPanelScrView();
                    }
                }
            }
        }
    }
}
