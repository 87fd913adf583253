/*
 * Builds the weapon sell grid from the player's saved weapons. Material items are dropped, and
 * each weapon gets an attack value and sort key from master data. Unequipped weapons are sorted
 * and equipped ones are appended at the end. UpdateItemView lays out grid cells and maps each cell
 * position string to a list index, and UpdateScrollContents paints each child by looking up its
 * current position in that map. Selections go to the SellSetItemView fetched in Initialize, and
 * Initialize must run first because it sets that view and the sort names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SellWeaponView : BaseItemView
{

	/// <summary>
	/// Key under which SortItem saves the chosen sort type in the player's inventory sort settings.
	/// </summary>
	public const string SAVE_DATA_SORT_INDEX_KEY = "SW"; // セーブデータ用キー名

	public int id;
	public GameObject sellSetItemView;
	/// <summary>
	/// Number of unequipped weapons, counted before the equipped ones are appended to the list.
	/// </summary>
	public int itemNum;

	public eSortType sortType = eSortType.None;

	public UIScrollView uiScrollView;

	public enum eSortType
	{
		None,
		Perform,
		Rare,
		LatestFirst
	}

	/// <summary>
	/// Localized sort labels indexed by eSortType, filled in Initialize and read by
	/// GetSortedItemName.
	/// </summary>
	private string[] _sortTypeName = new string [6];

	private SellSetItemView _sellSetItemView;
	private List<Vector3> _poslist;
	private List<GameObject> _ilist;
	/// <summary>
	/// Display list: unequipped weapons by ascending sortIndex, then equipped weapons in save
	/// order.
	/// </summary>
	private List<InventryItemData> _iiList;
	/// <summary>
	/// Painted buttons keyed by category plus save time, such as Weapon_12345, used later to clear
	/// sell marks.
	/// </summary>
	private Dictionary<string, InventoryItemViewBtns> _iDict;

    // ソートの種類を数え、ソートを実行するときに使います。
    private int _sortCount;

    /// <summary>
    /// Cell count used by the last layout, which is never below the player's item maximum;
    /// AbstractResetItemsPosition passes it on.
    /// </summary>
    private int _totalItemNum;
    private float _cellW;
    private float _cellH;
    private bool _isInitaialized = false;
	/// <summary>
	/// Maps a cell position string "x_y" to its index in _iiList, or to -1 for an empty cell past
	/// the end of the list.
	/// </summary>
	Dictionary<string, int> _itemIndexes;
	
	public void Initialize ()
	{
		_sortTypeName[(int)eSortType.None] 			= LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_001");
		_sortTypeName[(int)eSortType.Perform] 		= LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_002");
		_sortTypeName[(int)eSortType.Rare] 			= LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_004");
		_sortTypeName[(int)eSortType.LatestFirst] 	= LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_016");

		_sellSetItemView = sellSetItemView.GetComponent<SellSetItemView>();
		_isInitaialized = false;
		// The first layout waits 0.1 s, and the delayed action then reads uiScrollView, which is
		// assigned at the end of this method.
		QUABERENActionDelay.Action (0.1f).Play (() => {
			UpdateItemView(0.01f, 0.01f);
			GetComponent<ScrollManager>().scrollContainer = uiScrollView.gameObject;
			GetComponent<ScrollManager>().UpdateScrollItem();
		});
		// スクロールバー設定用の記述
		uiScrollView = GetScrollView (this.gameObject);
	}

	public void UpdateItemView(float delay = 0f, float wait = 0f, bool isEvo = false)
	{
		// Clearing first drops the previous list, button map and index map, so no stale entry
		// survives a rebuild.
		RemoveAllItems();
		_cellW = gameObject.GetComponent<UIGrid>().cellWidth;
		_cellH = gameObject.GetComponent<UIGrid>().cellHeight;
		_iiList = new List<InventryItemData>();
		if(_itemIndexes != null) {
			_itemIndexes.Clear();
		}
		_itemIndexes = new Dictionary<string, int>();
		string category = "Weapon";
		List<InventryItemData> equips = new List<InventryItemData>();
		List<SaveData.UserItem> wInv = SaveDataManager.GetInstance().PlayerParams.userItems.Weapon;
		
		for(int i = 0; i < wInv.Count; i++)
		{
			SaveData.UserItem inv = wInv[i];
		 	string id = inv.id.ToString();
			string enhanceLevel = inv.EnhanceLevel.ToString();
			string time = inv.time.ToString();
			EquipmentsMasterData ed = EquipmentsMasterManager.GetInstance().GetMasterData(id);
			if (ed.material != "none") continue; // 武器に攻撃力を表記する為、武器素材は表示除外

			int index = EquipmentsMasterManager.GetInstance().GetMasterIndex(id);
			int enhancePer = 0;
			// An enhanced weapon's attack is the matrix bonus for its level plus base attack, so
			// base 40 with a level_3 bonus of 12 gives 52. Level 0 leaves enhancePer at 0, and
			// performance then falls back to the base atk.
			if (enhanceLevel != "0") {
				enhancePer = int.Parse (EnhanceMatrixMasterManager.GetInstance().GetEnhanceMatrixLevelData(category, ed.enhanceMatrixType, "level_" + enhanceLevel)["atk"].ToString());
				enhancePer += ed.atk;
			}
			
			InventryItemData iiData = new InventryItemData();
			iiData.id = id;
			iiData.category = category;
			iiData.equiped = inv.equiped.ToString();
			iiData.isBase = inv.isBase.ToString();
			iiData.isMaterial = inv.isMaterial.ToString();
			iiData.time = long.Parse(time);
			iiData.strTime = time;
			iiData.rare = ed.rare;
			iiData.performance = (enhancePer==0)?ed.atk:enhancePer;
			iiData.enhanceLevel = int.Parse(enhanceLevel);
			iiData.enhanceMaxLevel = ed.enhanceMaxLevel;
			iiData.icon = ed.icon;
			iiData.hasSkill = ed.hasSkill;
			iiData.sell = ed.sell;
			iiData.dispSkillNum = ed.skillNum;
			iiData.material = ed.material;
			iiData.hasLegendEquip = ed.isLegend;
			iiData.isFavorite = inv.isFavorite;
			string key = category + "_" + iiData.time.ToString();
			iiData.isNew = InventryItemManager.GetInstance().GetNewIcon(key);
			if (ed.hasSkill) iiData.skillNum = ed.skillNum;
			else iiData.skillNum = 0;
			iiData.sortIndex = CalculateSortIndex(sortType.ToString(), iiData, index,
				ItemSortMasterManager.GetInstance().weaponSortMaster, null, ed, false, true);
			
			// Equipped weapons are held back and appended after sorting, so they end up last and
			// are left out of itemNum.
			if (iiData.equiped == "1")
			{
				equips.Add(iiData);
			} else {
				_iiList.Add(iiData);
			}

		}

		itemNum = _iiList.Count;
		_iiList.Sort((t1, t2) =>
		{
			// Ascending comparer that returns 1 when t1 is larger, 0 when equal and -1 when
			// smaller, so sort indexes 5, 2, 9 become 2, 5, 9.
			return t1.sortIndex >= t2.sortIndex ? t1.sortIndex > t2.sortIndex ? 1 : 0 : -1;
		});

		for(int i = 0; i < equips.Count; i++)
		{
			_iiList.Add(equips[i]);
		}

		equips.Clear();

		_iDict = new Dictionary<string, InventoryItemViewBtns>();

		string ms = PlayerParamsManager.GetInstance().GetItemMax().ToString();
		int activeNum = (int.Parse(ms));
		// At least the item maximum in cells is shown. With a maximum of 100 and 30 weapons, 100
		// cells are active and 70 stay empty, and with 120 weapons, 120 cells are used.
		if (_iiList.Count >= int.Parse(ms)) activeNum = _iiList.Count;
		
		_totalItemNum = activeNum;

		UpdateActiveChildNum(activeNum);

		List<Transform> clist = gameObject.GetComponent<ScrollManager>().GetChildren();

		// The first pass places the first MAX_INVENTRY_ITEM_ADD children on the grid, scales them
		// and activates those below activeNum. Later passes only clear each child's oldRefKey so
		// that UpdateItemObj repaints it.
		if (_isInitaialized == false) {
			_ilist = new List<GameObject>();

			for (int i = 0, j = RoomViewController.MAX_INVENTRY_ITEM_ADD; i < j; i++) {

				// Low-spec devices add a 53 offset and a 25 gap per column, and otherwise x is
				// column times cell width. With 5 columns and cellW 100, i = 7 is column 2, row 1,
				// giving cx = 200 and cy = -cellH.
				float cx = (float)53 + ((_cellW + 25) * (Mathf.Floor (i % RoomViewController.MAX_INVENTRY_ITEM_COL)));
				if (!Utility.IsLowSpecDevice ()) cx = _cellW * (Mathf.Floor (i % RoomViewController.MAX_INVENTRY_ITEM_COL));
				float cy = -(_cellH * (Mathf.Floor (i / RoomViewController.MAX_INVENTRY_ITEM_COL)));

				GameObject go = clist [i].gameObject;
				go.transform.localPosition = new Vector3 (cx, cy, 0.0f);
				go.transform.localScale = new Vector3 (3.0f, 3.0f, 1f);
				if (i < activeNum) go.SetActive (true);

				_ilist.Add (go);

				go.GetComponent<InventoryItemViewBtns> ().isActive = true;
				go.GetComponent<InventoryItemViewBtns> ().oldRefKey = string.Empty;
			}
			gameObject.transform.localPosition = new Vector3(0f, 0.01f, 0.0f);
		}
		else {
			for (var i = 0; i < clist.Count; i++) {
				Transform t = clist [i];
				t.gameObject.GetComponent<InventoryItemViewBtns> ().oldRefKey = string.Empty;
			}
		}

		for (var i = 0; i < activeNum; i++) {
			
			// This uses the same formula as the layout, so these keys match the strings
			// UpdateScrollContents builds from child positions.
			float cx = (float)53 + ((_cellW + 25) * (Mathf.Floor (i % RoomViewController.MAX_INVENTRY_ITEM_COL)));
			if (!Utility.IsLowSpecDevice ()) cx = _cellW * (Mathf.Floor (i % RoomViewController.MAX_INVENTRY_ITEM_COL));
			float cy = -(_cellH * (Mathf.Floor (i / RoomViewController.MAX_INVENTRY_ITEM_COL)));

			if (i < _iiList.Count) {
				_itemIndexes[cx + "_" + cy] = i;
			} else {
				_itemIndexes[cx + "_" + cy] = -1;
			}
		}

		UpdateScrollContents (true);

		gameObject.GetComponent<ScrollManager> ().UpdateScrollItem ();
		// After wait*12 + 0.1 s, the first pass hooks each cell's second drag-scroll component to
		// the sell view's panel scroll view and then marks the view initialized.
		QUABERENActionDelay.Action (wait * 12 + 0.1f).Play (() => {
			if (!_isInitaialized) {
				for (var i = 0; i < _ilist.Count; i++) {
					var views = _ilist [i].GetComponentsInChildren<UIDragScrollView> ();
					if (views.Length == 2 && views [1] != null) {
						views [1].scrollView = RoomViewController.GetInstance ().GetSellView ().GetPanelScrView ();
					}
				}
				gameObject.transform.localPosition = new Vector3 (0f, 0f, 0.0f);
				_isInitaialized = true;
			}
		});
	}


	public void AbstractResetItemsPosition ()
	{
		ResetItemsPosition (gameObject, _cellW, _cellH, _totalItemNum);
	}

	/// <summary>
	/// Paints one cell from _iiList[i]. val is the cell's position key, and when it equals
	/// oldRefKey the cell already shows this entry and is left untouched.
	/// </summary>
	private void UpdateItemObj (GameObject btn, int i, string val, bool isInit = false)
	{
		if (_iiList.Count == 0) return;
		if (_iiList [i] == null) return;

		var invBtn = btn.GetComponent<InventoryItemViewBtns> ();
		if (invBtn.oldRefKey == val) return;

		int perform = _iiList [i].performance;
		int iPer = 0;
		if (perform != 0) iPer = perform;

		string key = _iiList [i].category + "_" + _iiList [i].time.ToString();
		// Registers the button so that RemoveSetSellItem and ResetItemData can reach it.
		_iDict [key] = invBtn;

		UpdateLockIconStatusToButton (_iiList [i].id, key, invBtn);
		UpdateFavoriteIconStatusToButton (_iiList [i].id, key, invBtn);

		if (InventryItemManager.GetInstance().IsNew(key))
		{
			invBtn.newIcon.SetActive(true);
		} else {
			invBtn.newIcon.SetActive(false);
		}

		invBtn.isActive = true;
		invBtn.id = key;
        invBtn.itemID = _iiList [i].id;
		invBtn.itemType = InventoryItemViewBtns.eItemType.Weapon;
		invBtn.sell = _iiList [i].sell;

		invBtn.valueLb.text = string.Empty;

		invBtn.UpdateEquipAtlas();
		invBtn.pic.enabled = true;
		invBtn.pic.spriteName = (_iiList[i].icon);
		invBtn.pic.MakePixelPerfect();
		invBtn.pic.transform.localScale = new Vector3(1.33f,1.33f,1);

		invBtn.ResetValueObjPosition();

		invBtn.isLegend = _iiList [i].hasLegendEquip;
		invBtn.btntype = InventoryItemViewBtns.eBtnType.None;
		if (invBtn.isLegend) {
			invBtn.legendIcon.SetActive (true);
			invBtn.legendIcon.GetComponent<UISprite> ().spriteName = _iiList [i].id + "_Icon";
		} else {
			invBtn.legendIcon.SetActive (false);
		}

		invBtn.rarity.enabled = true;
		string rSprName = "Icon_Rarity" + _iiList[i].rare;
		// Rarity 3 and above gets an "_00" suffix on low-spec devices, so rare 4 becomes
		// Icon_Rarity4_00 there and Icon_Rarity4 elsewhere.
		if (_iiList[i].rare >= 3) rSprName = "Icon_Rarity" + _iiList[i].rare + ((Utility.IsLowSpecDevice())?"_00":string.Empty);
		invBtn.rarity.spriteName = rSprName;
		invBtn.rareNum = _iiList [i].rare;
		invBtn.didItemSelectDelegate = AddItemToToSetItemView;
		invBtn.didItemDeSelectDelegate = RemoveItemToSetItemView;

		Utility.CustomSetActive (invBtn.overlay, 0f);
		Utility.CustomSetActive (invBtn.expBar, 0f);
		Utility.CustomSetActive (invBtn.equip, 0f);
		invBtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;

		invBtn.bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix(_iiList [i].hasLegendEquip);
		if (InventryItemManager.GetInstance ().IsEquiped (key)) {
			Utility.CustomSetActive (invBtn.equip, 1f);
			invBtn.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
			invBtn.equipSpr.spriteName = "Icon_Equip";
			invBtn.bgSpr.spriteName = "Window01_Bg_Equip" +Utility.GetLegendBgSuffix(_iiList [i].hasLegendEquip);
			Utility.CustomSetActive (invBtn.overlay, 1f);
		}

		invBtn.isShowEnhanceMax = false;

		// The label follows the sort: none for rarity or newest, signed attack such as iAttack+52
		// or iAttack-3 for performance, and enhancement text when no sort is set.
		if (sortType == eSortType.Rare || sortType == eSortType.LatestFirst) {
			invBtn.ShowGold (_iiList [i].sell, string.Empty, true);
		} else if (sortType == eSortType.Perform) {
			if (_iiList [i].material != "none") {
				invBtn.ShowGold (_iiList [i].sell, LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_002"), false);
			} else {
				invBtn.ShowGold (_iiList [i].sell, (iPer < 0) ? "iAttack" + iPer.ToString () : "iAttack+" + iPer.ToString (), false);
			}
		} else if ((int)sortType == (int)eSortType.None) {
			SetEnhanceDataToButton (_iiList [i], invBtn, "Sell");
			invBtn.ShowGold (_iiList [i].sell, invBtn.valueLb.text, false);
		}

		invBtn.UpdateNormalItemView ();

		invBtn.sellStatus = InventoryItemViewBtns.eSellStatus.None;
		if (InventryItemManager.GetInstance().IsSell(key))
		{
			invBtn.sellStatus = InventoryItemViewBtns.eSellStatus.Sell;
			invBtn.SetItemSell(true);
		}
		// Storing the position key turns the next call for this position into a no-op until the
		// key is cleared.
		string itemYPos = btn.transform.localPosition.x + "_" +  btn.transform.localPosition.y;
		invBtn.oldRefKey = itemYPos;
	}

	// сброс элементов
	public void RemoveAllItems ()
	{
		// Hides as many of the room's weapon objects as _ilist has entries before dropping the
		// references.
		if (_ilist != null) {
			for (var i = 0; i < _ilist.Count; i++) {
				if (RoomViewController.GetInstance ().weapons [i].activeSelf) {
					RoomViewController.GetInstance ().weapons [i].SetActive (false);
				}
				_ilist [i] = null;
			}
			_ilist.Clear ();
		}
		if (_iiList != null) {
			for (var i = 0; i < _iiList.Count; i++) {
				_iiList [i] = null;
			}
			_iiList.Clear ();
		}
		if (_iDict != null) {
			_iDict.Clear ();
		}
		if (_itemIndexes != null) {
			_itemIndexes.Clear ();
		}
	}
	// кнопка сортировки инвентаря  
	public string SortItem ()
    {
        
        // ソートの候補数
        int sortTypeCount = System.Enum.GetValues(typeof(eSortType)).Length;

        // 現在のソートの状態    
        _sortCount = (int)sortType;

        // ソートの状態をインクリメント
        _sortCount++;

        // ソートの状態を更新します
        sortType = (eSortType)_sortCount;

        // 最後まで到達し一周した場合ソートを押していない状態に戻す
        if ((_sortCount % sortTypeCount) == 0)
        {
            // From LatestFirst the count reaches 4, the number of sort types, so 4 % 4 is 0 and
            // the cycle returns to None.
            _sortCount = (int)eSortType.None;
            sortType = eSortType.None;
        }
        // Only the choice is saved here, and the list is reordered when UpdateItemView next
        // computes sortIndex from sortType.
        SaveDataManager.GetInstance().PlayerParams.UpdateInventorySortIndexInfos(SAVE_DATA_SORT_INDEX_KEY, (int)sortType);
        string sortStr = (GetSortedItemName());

		return sortStr;
	}

	public string GetSortedItemName() {
		return _sortTypeName[(int)sortType];
	}

	public void RemoveSetSellItem (string id)
	{
		foreach (var i in _iDict) {
			// Ids take the category_time form, and every matching cell loses its sell mark.
			if (i.Value.id == id) {
				i.Value.sellStatus = InventoryItemViewBtns.eSellStatus.None;
				i.Value.SetItemSell(false);
			}
		}
	}

	public void ResetItemData (bool isActiveReset = true)
	{
		if (_iDict != null) {
			foreach (var i in _iDict) {
				if (isActiveReset) {
					i.Value.isActive = false;
				}
				i.Value.sellStatus = InventoryItemViewBtns.eSellStatus.None;
				i.Value.SetItemSell (false);
			}
		}
	}

	public void Reset ()
	{
		ResetItemData ();
		_sellSetItemView.UpdateItemView (string.Empty);
	}

	public void AddItemToToSetItemView (string itemid, string id)
	{
		_sellSetItemView.SetSellItem (itemid, id);
		// With isUpdateItemNone, filled cells are skipped and only empty ones are refreshed, so
		// painted weapons keep their state.
		UpdateScrollContents (isUpdateItemNone: true);
	}

	public void RemoveItemToSetItemView (string itemid, string id)
	{
		_sellSetItemView.RemoveUsersItem (itemid, id);
	}

	public void UpdateScrollContents (bool isInit = false, bool isUpdateItemNone = false) {
		var clist = gameObject.GetComponent<ScrollManager>().GetChildren();
		// Children are matched by their current position, not by child index, so a moved cell
		// shows the entry for where it now sits. Positions absent from the map count as empty.
		for (int i = 0, j = RoomViewController.MAX_INVENTRY_ITEM_ADD; i < j; i++) {
			if (clist.Count == 0) {
				continue;
			}
			Transform t = clist [i];
			string yPosStr = t.gameObject.transform.localPosition.x + "_" + t.gameObject.transform.localPosition.y;
			if (_itemIndexes != null) {
				int idx = -1;
				if (!_itemIndexes.TryGetValue (yPosStr, out idx)) idx = -1;
				if (idx != -1) {
					if (!isUpdateItemNone) {
						UpdateItemObj (t.gameObject, idx, yPosStr, isInit);
					}
				} else {
					UpdateItemNone (t.gameObject);
				}
			}
		}
	}

	private void Update()
	{ 
	}
}
