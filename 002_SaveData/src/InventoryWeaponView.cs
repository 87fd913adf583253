/*
 * Builds the weapon grid of the inventory from the player's saved weapons, dropping any entry
 * whose master data has a material other than "none". UpdateItemView turns each weapon into an
 * InventryItemData, sorts the list and maps each grid-cell position string "x_y" to a list index
 * in _itemIndexes. UpdateScrollContents then reads each recycled cell's localPosition, finds its
 * index and either fills the cell with UpdateItemObj or clears it with UpdateItemNone. Initialize
 * must run first, because it fills the sort names and schedules the first build. SortItem changes
 * the saved sort type, which only affects the order when sortIndex is next computed in
 * UpdateItemView.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (InventoryItemViewBtns))]
public class InventoryWeaponView : BaseItemView
{
	public int id;
	/// <summary>
	/// Six slots, of which Initialize fills indexes 0 to 2, one per eSortType value.
	/// GetSortedItemName indexes this array by sortType.
	/// </summary>
	string[] _sortTypeName = new string[6];

	public GameObject itemView;
	public int itemNum;

	/// <summary>
	/// Grid cell GameObjects taken from the ScrollManager children on the first build. Its count
	/// also limits how many RoomViewController weapons RemoveAllItems deactivates.
	/// </summary>
	List<GameObject> _ilist;
	/// <summary>
	/// Weapon data sorted by sortIndex; each index stored in _itemIndexes refers to a position in
	/// this list.
	/// </summary>
	List<InventryItemData> _iiList;
	/// <summary>
	/// Buttons keyed by "Weapon_" plus the item time, filled as cells are drawn, so RestItemEquip
	/// can reset the equip look of every drawn cell.
	/// </summary>
	Dictionary<string, InventoryItemViewBtns> _iDict;	

	/// <summary>
	/// SortItem steps through these values in declared order and wraps back to None; their int
	/// values are the saved sort index and the index into _sortTypeName.
	/// </summary>
	public enum eSortType {
		None,
		Perform,
		Rare,
	};

	public eSortType sortType;
	public UIScrollView uiScrollView;

	int _sortCount;
	/// <summary>
	/// Slot count from the last build: the larger of the item capacity and the weapon count.
	/// AbstractResetItemsPosition passes it on.
	/// </summary>
	int _totalItemNum = 0;
	float _cellW;
	float _cellH;

	/// <summary>
	/// False until the delayed step at the end of the first UpdateItemView has wired the drag
	/// scroll views. Until then, a build positions and collects the cells instead of only clearing
	/// their oldRefKey.
	/// </summary>
	bool _isInitaialized = false;

	/// <summary>
	/// Maps a cell position string such as "53_-120" to an index in _iiList, or to -1 for an empty
	/// slot, so recycled cells find their data by where they sit.
	/// </summary>
	Dictionary<string, int> _itemIndexes;

	public const string SAVE_DATA_SORT_INDEX_KEY = "IW"; //ここで指定したキーでソートの種類が保存される

	/// <summary>
	/// Fills the sort names, then builds the grid after a 0.1 s delay.
	/// </summary>
	public void Initialize(bool isDungeonDetail = false)
	{
		_sortTypeName [0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_001");
		_sortTypeName [1] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_002");
		_sortTypeName [2] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventrySort_004");

		// Resetting this flag makes the next UpdateItemView lay out and collect the cells again.
		_isInitaialized = false;

		QUABERENActionDelay.Action(0.1f).Play(()=>
		{
			UpdateItemView(0.01f, 0.01f);
			this.gameObject.GetComponent<ScrollManager>().scrollContainer = this.uiScrollView.gameObject;
			this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
		});
		// This assignment runs before the delayed callback fires, so the callback can already read
		// uiScrollView.gameObject.
		uiScrollView = GetScrollView(this.gameObject);
	}

	/// <summary>
	/// Rebuilds all data and index maps from save data. The final wiring step runs after wait * 12
	/// + delay seconds; with the 0.01 values passed by Initialize, that is 0.13 s.
	/// </summary>
	public void UpdateItemView(float delay = 0f, float wait = 0f){		

		// Clears the old lists, dictionaries and index map and deactivates the listed weapon
		// objects before the new data is read.
		RemoveAllItems();
		_cellW = this.gameObject.GetComponent<UIGrid>().cellWidth;
		_cellH = this.gameObject.GetComponent<UIGrid>().cellHeight;
		_iiList = new List<InventryItemData>();

		if(null != _itemIndexes){
			
			_itemIndexes.Clear ();
		}
		_itemIndexes = new Dictionary<string, int> ();

		string tname = "Weapon";

		List<SaveData.UserItem> datas = SaveDataManager.GetInstance().PlayerParams.userItems.Weapon;
		for (int i = 0; i < datas.Count; i++) {

			SaveData.UserItem d = datas [i];
			string itemId = d.id;
			string level = d.EnhanceLevel.ToString();
			string time = d.time.ToString ();

			EquipmentsMasterData em = EquipmentsMasterManager.GetInstance().GetMasterData(itemId);

			// Only entries whose material is "none" are shown in this grid.
			if (em.material != "none") {
				continue;
			}

			int midx = EquipmentsMasterManager.GetInstance ().GetMasterIndex (itemId);

			// With no enhancement the performance stays the base atk. At a nonzero level it is the
			// matrix atk for "level_N" plus the base atk; for example, base 10 and matrix 5 at
			// level 3 give 15.
			int increaseAmount = 0;
			if (level != "0") {
				increaseAmount = int.Parse (EnhanceMatrixMasterManager.GetInstance ().GetEnhanceMatrixLevelData (tname, em.enhanceMatrixType, "level_" + level) ["atk"].ToString ());
				increaseAmount += em.atk;
			}

			InventryItemData iid = new InventryItemData ();
			iid.id = itemId;
			iid.category = tname;
			iid.equiped = d.equiped.ToString ();
			iid.time = long.Parse (time);
			iid.strTime = time;
			iid.rare = em.rare;
			string itemIDForManager = tname + "_" + iid.time.ToString ();
			iid.isNew = InventryItemManager.GetInstance ().GetNewIcon (itemIDForManager);
			// A computed sum of 0 also falls back to the base atk.
			iid.performance = (increaseAmount == 0) ? em.atk : increaseAmount;
			iid.enhanceLevel = int.Parse (level);
			iid.enhanceMaxLevel = em.enhanceMaxLevel;
			iid.icon = em.icon;
			iid.hasSkill = em.hasSkill;
			iid.dispSkillNum = em.skillNum;
			iid.material = em.material;
			iid.hasLegendEquip = em.isLegend;
			iid.isFavorite = d.isFavorite;
			// The sort key depends on the current sortType, so a change made by SortItem shows
			// only after this method runs again.
			iid.sortIndex = CalculateSortIndex (sortType.ToString (), 
												iid,
												midx,
												ItemSortMasterManager.GetInstance ().weaponSortMaster,
												null, 
												em, 
												true);
			//スキルの数を算出
			if (em.hasSkill) {
				iid.skillNum = em.skillNum;
			} else {
				iid.skillNum = 0;
			}
			_iiList.Add (iid);
		}
		itemNum = _iiList.Count;

		// Sorts in ascending order of sortIndex. Equal keys return 0 and so keep no guaranteed
		// relative order.
		_iiList.Sort ((InventryItemData t1 ,InventryItemData t2) => {

			return (t1.sortIndex > t2.sortIndex) ? 1 : ((t1.sortIndex == t2.sortIndex) ? 0 : -1);

		});

		_iDict = new Dictionary<string, InventoryItemViewBtns> ();

		// The slot count is at least the item capacity; for example, a capacity of 50 with 12
		// weapons gives 50 cells, 38 of them empty, and 60 weapons give 60 cells.
		string maxStr = PlayerParamsManager.GetInstance ().GetItemMax ().ToString ();
		int totalNum = int.Parse (maxStr);
		if (_iiList.Count >= int.Parse (maxStr)) {
			totalNum = _iiList.Count;
		}
		_totalItemNum = totalNum;

		this.UpdateActiveChildNum (totalNum);

		List<Transform> ctlist = this.gameObject.GetComponent<ScrollManager>().GetChildren();

		// On the first build, each pooled child is placed in the grid, scaled and collected. Later
		// builds only clear oldRefKey so every cell is redrawn.
		if(!_isInitaialized){
			_ilist = new List<GameObject>();

			for (int i = 0; i < RoomViewController.MAX_INVENTRY_ITEM_ADD; i++) {

				// Column x on low-spec devices uses a 53 offset and 25 extra spacing; on other
				// devices it is plain cellWidth times the column. For a column count of 4, index 5
				// falls in column 1, row 1.
				float nx = 53f + (_cellW + 25f) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
				if (!Utility.IsLowSpecDevice ()) {
					nx = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);	
				}

				// Rows grow downward, so y is negative.
				float ny = -_cellH *  Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);

				GameObject o = ctlist[i].gameObject;
				ctlist[i].gameObject.transform.localPosition = new Vector3(nx, ny, 0f);
				ctlist[i].gameObject.transform.localScale = new Vector3(3f, 3f, 1f);

				// Only cells below the slot count are switched on here; the rest keep their
				// current active state.
				if(i < totalNum){	
					o.SetActive(true);
				}
				_ilist.Add(o);
				o.GetComponent<InventoryItemViewBtns>().isActive = true;
				// An empty oldRefKey makes UpdateItemObj redraw the cell instead of skipping it.
				o.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
			}
			// The container is nudged 0.01 on y until the delayed step sets it back to 0.
			this.gameObject.transform.localPosition = new Vector3(0f, 0.01f, 0f);
		}else {
			for (int i = 0; i < ctlist.Count; i++) {

				Transform t = ctlist[i];
				t.gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
			}
		}

		// Uses the same x and y formulas as the layout above. A lookup in UpdateScrollContents
		// only succeeds if a cell's localPosition turns into exactly the same string.
		for (int i = 0; i < totalNum; i++) {

			float nx = 53f + (_cellW + 25f) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
			if (!Utility.IsLowSpecDevice ()) {
				nx = _cellW * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);	
			}

			float ny = -_cellH *  Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);

			// Slots past the weapon count map to -1, which UpdateScrollContents draws as empty.
			if (i < _iiList.Count) {
				_itemIndexes[nx.ToString () + "_" + ny.ToString()] = i;
			}else {

				_itemIndexes[nx.ToString () + "_" + ny.ToString()] = -1;
			}
		}
		UpdateScrollContents (true);
		this.gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
		// On the first build only, this points the second UIDragScrollView of each cell at the
		// inventory panel's scroll view, and it only does so when exactly two are found. The
		// container then returns to y 0 and the view is marked initialized.
		QUABERENActionDelay.Action(wait * 12f + delay).Play(()=>
		{
			if (!_isInitaialized) {
				for (int i = 0; i < _ilist.Count; i++) {

					UIDragScrollView[] uds = _ilist[i].GetComponentsInChildren<UIDragScrollView>();
					if (uds.Length == 2 && null != uds[1]) {

						uds[1].scrollView = RoomViewController.GetInstance().GetInventoryView().GetPanelScrView();
					}		
				}
				this.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				_isInitaialized = true;
			}
		});
	}

	public void AbstractResetItemsPosition()
	{
		ResetItemsPosition(this.gameObject, _cellW, _cellH, _totalItemNum, false);
	}

	/// <summary>
	/// Draws item i onto a button. It returns early when the list is empty, the entry is null, or
	/// the button already shows position key.
	/// </summary>
	void UpdateItemObj(GameObject btn, int i, string key, bool isInit = false)
	{
		if(_iiList.Count == 0){

			return;
		}

		if(null == _iiList[i]){

			return;
		}

		InventoryItemViewBtns ib = btn.GetComponent<InventoryItemViewBtns>();
		if(ib.oldRefKey == key){
			return;
		}

		int ip = _iiList[i].performance;
		int ipRep = 0;
		if (ip != 0) {
			ipRep = (int)ip;
		}
		// The same "category_time" ID is used for the new, equipped, lock and favorite lookups and
		// as the _iDict key.
		string itemIDForManager = _iiList[ i ].category + "_" + _iiList[ i ].time.ToString();
		_iDict [itemIDForManager] = ib;

		UpdateLockIconStatusToButton (_iiList [i].id, itemIDForManager, ib);
		UpdateFavoriteIconStatusToButton (_iiList [i].id, itemIDForManager, ib);

		// 新アイテムのチェック
		if( InventryItemManager.GetInstance().IsNew( itemIDForManager ) ){
			ib.newIcon.SetActive( true );

		}else {
			ib.newIcon.SetActive( false );
		}

		ib.isActive = true;
		ib.id = itemIDForManager;
		ib.itemID = _iiList[i].id;
		ib.itemType = InventoryItemViewBtns.eItemType.Weapon;
		ib.UpdateEquipAtlas();
		ib.pic.enabled = true;
		ib.pic.spriteName = _iiList[i].icon;
		ib.pic.MakePixelPerfect();
		ib.pic.transform.localScale = new Vector3 (1.33f, 1.33f, 1);
		ib.ResetValueObjPosition ();
		
		ib.isLegend = _iiList [i].hasLegendEquip;
		ib.btntype = InventoryItemViewBtns.eBtnType.None;

		if (ib.isLegend) {

			ib.legendIcon.SetActive (true);
			ib.legendIcon.GetComponent<UISprite> ().spriteName = _iiList [i].id + "_Icon";
		} else {

			ib.legendIcon.SetActive (false);
		}

		ib.rarity.enabled = true;
		// Rarity 3 or higher on a low-spec device gets an "_00" suffix; for example, rarity 4
		// gives "Icon_Rarity4_00", while other devices use "Icon_Rarity4".
		string rareImgName = string.Format ("Icon_Rarity{0}", _iiList [i].rare);
		if(_iiList [i].rare >= 3){
			rareImgName = string.Format ("Icon_Rarity{0}", _iiList [i].rare) + (!Utility.IsLowSpecDevice() ? string.Empty : "_00");
		}
		ib.rarity.spriteName = rareImgName;
		ib.rareNum = _iiList [i].rare;
		// Selecting any weapon runs SelectWeapon, which clears the weapon equip state.
		ib.didItemSelectDelegate = this.SelectWeapon;

		Utility.CustomSetActive (ib.overlay, 0f);
		Utility.CustomSetActive (ib.expBar, 0f);
		// Overlay, exp bar and equip mark start hidden; the equip mark and equip background return
		// only when the manager reports the item as equipped.
		Utility.CustomSetActive (ib.equip, 0f);

		ib.equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
		ib.equipSpr.spriteName = string.Empty;
		ib.bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix (_iiList[i].hasLegendEquip);
		if (InventryItemManager.GetInstance ().IsEquiped (itemIDForManager)) {
			Utility.CustomSetActive (ib.equip, 1f);

			ib.equipedStatus = InventoryItemViewBtns.eEquipedStatus.Equiped;
			ib.equipSpr.spriteName = "Icon_Equip";
			ib.bgSpr.spriteName = "Window01_Bg_Equip" + Utility.GetLegendBgSuffix (_iiList[i].hasLegendEquip);
		} 

		ib.isShowEnhanceMax = false;
		ib.UpdateNormalItemView ();

		// The value label shows a localized text for non-"none" materials; otherwise it shows the
		// attack with an explicit sign, for example "iAttack+15" or "iAttack-3".
		if (_iiList [i].material != "none") {

			ib.valueLb.text = LocalizedStringManager.GetInstance ().getLocalizedString ("UI_alrelinInventryCard_002");

		} else {

			ib.valueLb.text = (ip < 0) ? "iAttack" + ip.ToString () : "iAttack+" + ip.ToString ();
		}

		// Stores the position this content was drawn at, so a later refresh at the same position
		// skips the redraw.
		ib.oldRefKey = btn.transform.localPosition.x.ToString() + "_" + btn.transform.localPosition.y.ToString();
	}

	/// <summary>
	/// Clears the equip mark and equip background on every drawn weapon button, refreshes only the
	/// empty cells, then clears the saved weapon equip entry.
	/// </summary>
	public void RestItemEquip(){

		foreach (string key in _iDict.Keys)
		{
			Utility.CustomSetActive (_iDict[key].equip, 0f);
			_iDict [key].equipedStatus = InventoryItemViewBtns.eEquipedStatus.None;
			_iDict[key].equipSpr.spriteName = string.Empty;
			_iDict[key].bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix (_iDict[key].isLegend);
		}
		UpdateScrollContents (false, true);
		SaveDataManager.GetInstance ().PlayerParams.resetEquipByKey ("Weapon");
	}

	/// <summary>
	/// Both arguments are ignored; any selection clears all weapon equips.
	/// </summary>
	public void SelectWeapon(string itemid, string id)
	{
		//重複不可orIDにより同じ武器が存在する場合重複になるので　&&これひとつで装備解除
		RestItemEquip();
	}

	/// <summary>
	/// Moves to the next eSortType and wraps to None: with three values, Rare (2) becomes 3, and 3
	/// % 3 is 0, so the result is None. The new index is saved under SAVE_DATA_SORT_INDEX_KEY.
	/// </summary>
	public string SortItem(){
		int count = System.Enum.GetValues( typeof(eSortType) ).Length;
		_sortCount = (int)sortType;
		_sortCount ++;
		sortType = (eSortType)_sortCount;
		if(_sortCount % count == 0 ){
			_sortCount = 0;
			sortType = eSortType.None;
		}
		SaveDataManager.GetInstance().PlayerParams.UpdateInventorySortIndexInfos(SAVE_DATA_SORT_INDEX_KEY, (int)sortType);

		string itemname = GetSortedItemName();

		return itemname;
	}

	/// <summary>
	/// Relies on Initialize having filled _sortTypeName.
	/// </summary>
	public string GetSortedItemName()
	{
		string itemname = _sortTypeName[(int)sortType];
		return itemname;
	}

	/// <summary>
	/// Index i of RoomViewController.weapons is deactivated for each collected cell, so both lists
	/// are expected to share positions.
	/// </summary>
	public void RemoveAllItems()
	{
		if (null != _ilist) {		

			for (int i = 0; i < _ilist.Count; i++) {

				if(RoomViewController.GetInstance ().weapons[i].activeSelf){
					RoomViewController.GetInstance().weapons[i].SetActive(false);
				}

				_ilist[i] = null;
			}
			_ilist.Clear ();
		}

		if(null != _iiList) {

			for (int i = 0; i < _iiList.Count; i++) {

				_iiList[i] = null;
			}
			_iiList.Clear();
		}

		if (null != _iDict) {
			_iDict.Clear ();
		}

		if (null != _itemIndexes) {
			_itemIndexes.Clear ();
		}
	}

	/// <summary>
	/// Update the item contents of UIScrollView.
	/// </summary>
	/// <param name="isInit">If set to <c>true</c> is init.</param>
	/// <param name="isUpdateItemNone">If set to <c>true</c> is update item none.</param>
	public void UpdateScrollContents(bool isInit = false, bool isUpdateItemNone = false)
	{
		// Walks the MAX_INVENTRY_ITEM_ADD pooled children, reading ctlist by that count.
		List<Transform> ctlist = this.gameObject.GetComponent<ScrollManager>().GetChildren();

		for (int i = 0, len = RoomViewController.MAX_INVENTRY_ITEM_ADD; i < len; i++) {

			if (ctlist.Count == 0) {
				
				continue;
			}

			Transform t = ctlist[i];
			string key = t.gameObject.transform.localPosition.x.ToString() + "_" + t.gameObject.transform.localPosition.y.ToString();

			if (null == _itemIndexes) {
				continue;
			}

			int indexKey = -1;
			// A position missing from the map is treated like -1 and drawn empty.
			indexKey = !_itemIndexes.TryGetValue (key, out indexKey) ? -1 : indexKey;
			if (indexKey != -1) {
				// With isUpdateItemNone set, occupied cells are left as they are and only empty
				// slots are refreshed.
				if (!isUpdateItemNone) {
					
					UpdateItemObj(t.gameObject, indexKey, key, isInit);
				}

			} else {
				UpdateItemNone(t.gameObject);
			}
		}
	}

	void Update () {
	}

}
