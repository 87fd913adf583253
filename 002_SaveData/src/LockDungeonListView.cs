/*
 * Shows the player's saved locked dungeons as a scrollable list of rows, with sorting, a delete
 * mode and tutorial guide hooks. Initialize sizes the scroll panel to the screen and parses each
 * save string into item data, split into an unlock list and a locked list. It then sorts both
 * lists, and UpdateItems rebuilds the row objects with unlocked entries first. Most button
 * handlers play a sound and invoke callbacks set by the owner, while delete mode toggles row
 * selection and removes chosen entries from save data. The row objects in _ldBtnObj are the state
 * that sorting, selection, deletion and the guides all read, and they exist only after Initialize
 * has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class LockDungeonListView : MonoBehaviour {
	/// <summary>
	/// Sort modes that OnSortItem cycles through in declaration order; MaxValue is only the count
	/// used for wrapping and is never selected.
	/// </summary>
	public enum eSortType {
		RarityInDescendingOrder,
		RarityInAscendingOrder,
		Level,
		IndexInDescendingOrder,
		IndexInAscendingOrder,
		MaxValue
	}

	public GameObject listContents;
	public GameObject castBtn;
	public GameObject searchBtn;
	public GameObject enterDeleteModeButton;
	public GameObject deleteButton;
	public GameObject exitDeleteModeButton;
	/// <summary>
	/// Margins above and below the scroll view; Initialize subtracts both from Screen.height to get
	/// the visible list height.
	/// </summary>
	public float topInset = 360;
	public float bottomInset = 70;
	public UILabel lockDungeonNumLb;
	public UIPanel scrollPanel;
	[SerializeField] UISprite _scrollBarForegroundSprite;
	[SerializeField] UISprite _scrollBarBackgroundSprite;

	/// <summary>
	/// Row height taken from the UIGrid, used as the vertical step when rows are placed at y =
	/// -cellH * position.
	/// </summary>
	private float _cellH;
	/// <summary>
	/// Blink counters: frames since the last tween, and tweens started so far, whose parity picks
	/// the color direction.
	/// </summary>
	private int _blinkItemCount;
	private int _blinkItemLoopCount;
	/// <summary>
	/// Set by Initialize when more saved entries exist than MAX_ITEM_ADD; while it is true, Update
	/// keeps the count label blinking.
	/// </summary>
	private bool _isStockOver;
	/// <summary>
	/// Display order rebuilt by UpdateItems: every unlock entry followed by every locked entry.
	/// </summary>
	private List<LockDungeonItemData> _ldList;
	private List<LockDungeonItemData> _unlockList = new List<LockDungeonItemData>();
	private List<LockDungeonItemData> _lockedList = new List<LockDungeonItemData>();
	/// <summary>
	/// Row objects in display position order, padded with inactive empty rows up to MAX_ITEM_ADD;
	/// slots can be null after RemoveItemAndUpdatePosition.
	/// </summary>
	private List<GameObject> _ldBtnObj;
	private GameObject limitedDungeonContentPref;
	/// <summary>
	/// Capacity shown as the denominator of the count label, and the minimum number of rows
	/// UpdateItems creates.
	/// </summary>
	public static int MAX_ITEM_ADD = 100;
	private Action _onPressSpellButtonCallback;
	public Action onPressSpellButtonCallback {
		get { return _onPressSpellButtonCallback; }
		set { _onPressSpellButtonCallback = value; }
	}
	private Action _onPressSearchButtonCallback;
	public Action onPressSearchButtonCallback {
		get { return _onPressSearchButtonCallback; }
		set { _onPressSearchButtonCallback = value; }
	}
	private Action _onPressCloseButtonCallback;
	public Action onPressCloseButtonCallback {
		get { return _onPressCloseButtonCallback; }
		set { _onPressCloseButtonCallback = value; }
	}

	// for delete mode
	public Action onPressEnterDeleteModeButtonCallBack { get; set; }
	public Action onPressDeleteButtonCallBack { get; set; }
	public Action onPressExitDeleteModeButtonCallBack { get; set; }

	/// <summary>
	/// Runs every frame so the count label keeps pulsing while the list is over capacity.
	/// </summary>
	void Update() {
		this.UpdateItemStockOver ();
	}

	/// <summary>
	/// Rebuilds everything from save data; with isAlertFull false the full-capacity dialog is
	/// skipped but the blink state is still set.
	/// </summary>
	public void Initialize(bool isAlertFull=true){
		// Example with Screen.height 1334 and the default insets: the view is 1334 - 360 - 70 =
		// 904 high, clipRange.y becomes -452 so the clip region hangs below the panel origin, and
		// the panel's parent goes to y = 667 - 360 = 307.
		float scrollViewHeight = Screen.height - this.topInset - this.bottomInset;

		Vector4 clipRange = this.scrollPanel.clipRange;
		clipRange.y = -(scrollViewHeight / 2.0f);
		clipRange.w = scrollViewHeight;
		scrollPanel.clipRange = clipRange;
		// The scroll bar sprites are stretched to the clip height so they span exactly the visible
		// area.
		this._scrollBarForegroundSprite.height = (int)clipRange.w;
		this._scrollBarBackgroundSprite.height = (int)clipRange.w;

		Transform panelTransform = this.scrollPanel.transform.parent;
		Vector3 localPosition = panelTransform.localPosition;
		localPosition.y = (Screen.height / 2.0f) - this.topInset;
		panelTransform.localPosition = localPosition;

		this._cellH = this.listContents.GetComponent<UIGrid>().cellHeight;

		// The row prefab comes from RoomViewController and is instantiated once per row in
		// UpdateItems.
		limitedDungeonContentPref = RoomViewController.GetInstance().GetLimitedDungeonContentPref();

		this._ldBtnObj = new List<GameObject>();
		this._ldList = new List<LockDungeonItemData>();

		// The two data lists are reused and emptied, so a repeated Initialize starts from the save
		// data alone.
		this._unlockList.Clear();
		this._lockedList.Clear();

		// Each save string is '|'-separated with empty fields dropped: field 0 is the dungeon ID,
		// field 1 the level, and fields 2 to 5 the weapon, shield, armor and helmet IDs, so at
		// least six fields are read.
		List<string> lockDungeonStrDataList = SaveDataManager.GetInstance().PlayerParams.lockDungeonList;
		int index = 0;

		for(int i = 0 ; i < lockDungeonStrDataList.Count ; i ++ )
		{
			string strdata = lockDungeonStrDataList[i];

			LockDungeonItemData data = new LockDungeonItemData();
			String[] parts = strdata.Split(new String[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
			string dungeonTypeMasterID = "Dungeon_Lock_" + parts[0];
			DungeonsMasterData imasterd = DungeonsMasterManager.GetInstance().GetMasterData(dungeonTypeMasterID);
			// When the master data has no icon name, the icon falls back to a name built from the
			// first two characters of the dungeon ID.
			data.icon = string.IsNullOrEmpty(imasterd.dungeonIconName) ? "LimitedDungeon_" + parts[0].Substring(0, 2) : imasterd.dungeonIconName;
			data.dungeonID = parts[0];
			data.dungeonMasterID = dungeonTypeMasterID;
			data.name = DungeonsMasterManager.GetInstance().ConvertDungeonName(dungeonTypeMasterID, imasterd.GetLocalizedName(false), PlayerParamsManager.GetInstance().GetMyFolkCraftKey());
			data.nameForTwitter = DungeonsMasterManager.GetInstance().ConvertDungeonNameWithRegion(dungeonTypeMasterID, imasterd, PlayerParamsManager.GetInstance().GetMyFolkCraftKey());
			data.rare = imasterd.rare;
			data.level = int.Parse (parts[1]);
			data.weaponID = parts[2];
			data.shieldID = parts[3];
			data.armorID = parts[4];
			data.helmetID = parts[5];
			data.strdata = strdata;
			data.dungeonExpireDate = imasterd.dungeonExpireDate;

			// The same two leading characters select the type entry whose master index serves as a
			// sort key.
			string typeName = string.Format("Type_{0}", data.dungeonID.Substring(0, 2));
			data.masterIndex = DungeonsMasterManager.GetInstance().GetDungeonsMasterIndex(typeName);

			bool isValid = true;

			// Entries with seven or more fields go to the unlock list; the rest go to the locked
			// list. The unlock time is read from field 7, which is the eighth field, when present.
			if(parts.Length >= 7)
			{
				data.isSpellUnlock=true;
				// Without field 7 the unlock time is 0, so no countdown text is set.
				double _crystalUnLockDate = parts.Length > 7 ? double.Parse(parts[7]) : 0;
				double _currentTime = PlayerParamsManager.GetInstance().GetServerTime();
				if(_currentTime < _crystalUnLockDate)
				{
					// The remaining seconds become a date offset from the epoch so hours and
					// minutes can be read. Example: 5400 seconds left gives hour 1 and minute 30,
					// text 01:30 with the yellow NGUI color tag, while 1800 seconds gives 00:30 in
					// red. Hours come from total seconds, so they can exceed 23.
					DateTime expireDate = LocaleTimeInfo.UNIX_EPOCH.AddSeconds(_crystalUnLockDate - _currentTime);
					TimeSpan span = expireDate.ToUniversalTime() - LocaleTimeInfo.UNIX_EPOCH;
					isValid = true;
					int hour = (int)Mathf.Floor((float)span.TotalSeconds / 3600f);
					string hourOrMinute = (hour >= 10 ? hour.ToString() : "0" + hour.ToString())+ ":" + (expireDate.Minute >= 10 ? expireDate.Minute.ToString() : "0" + expireDate.Minute.ToString());
					if((int)hour != 0){
						data.expirDate = "[ffff00]"+hourOrMinute;
					} else {
						data.expirDate = "[ff0000]"+hourOrMinute;
					}
				}

				if (isValid) {
					// index records the entry's position in the save list before sorting;
					// DeleteSelectedItems hands it back to the save data to remove that entry.
					data.index = index;
					_unlockList.Add(data);
				}
			}
			else if (isValid)
			{
				data.index = index;
				_lockedList.Add(data);
			}

			if (isValid)
			{
				index++;
			}
		}

		// The scroll manager is set to MAX_ITEM_ADD children before its own setup, which matches
		// the minimum row count UpdateItems creates.
		this.listContents.GetComponent<LockDungeonScrollManager>().activeChildNum = LockDungeonListView.MAX_ITEM_ADD;
		this.listContents.GetComponent<LockDungeonScrollManager>().Initialize();

		// Sorting must come before UpdateItems, which copies the two lists into rows in their
		// current order.
		this.Sort();
		this.UpdateItems();

		// A short white-to-white tween resets the count label color, clearing any red left from an
		// earlier blink.
		QUABERENTweenColor tw = UITweener.Begin<QUABERENTweenColor>(this.lockDungeonNumLb.gameObject, 0.1f);
		tw.from = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		tw.to = new Color (1.0f, 1.0f, 1.0f, 1.0f);

		this._isStockOver = false;
		// Stock-over means more than MAX_ITEM_ADD entries: with 100 the label reads 100/100 and
		// stays still, while 101 starts the blink and, if allowed, the full alert.
		if(index >= LockDungeonListView.MAX_ITEM_ADD + 1)
		{
			this._isStockOver = true;

			if (isAlertFull) {
				this.AddItemFullAlert ();
			}
		}
		this.lockDungeonNumLb.text = index + "/" + LockDungeonListView.MAX_ITEM_ADD;

		// With tweeting enabled the search button is shown and the cast button is mirrored to the
		// opposite side; otherwise the cast button is centered alone.
		if (App.GetInstance ().IsSpellTweetEnable ()) {
			this.searchBtn.SetActive (true);
			Vector3 castBtnPosition = this.castBtn.transform.localPosition;
			castBtnPosition.x = -searchBtn.transform.localPosition.x;
			this.castBtn.transform.localPosition = castBtnPosition;
		} else {
			this.searchBtn.SetActive (false);
			Vector3 castBtnPosition = this.castBtn.transform.localPosition;
			castBtnPosition.x = 0.0f;
			this.castBtn.transform.localPosition = castBtnPosition;
		}

		// for delete mode
		this.SetUIsForDeleteMode(false);
	}

	/// <summary>
	/// Rebuilds every row from _unlockList and _lockedList. Before the old rows are destroyed, each
	/// row's callback and selection state is saved under its data index. That state is copied onto
	/// the new row showing the same entry, so sorting or deleting keeps delete-mode selections.
	/// </summary>
	private void UpdateItems() {
		Dictionary<int, Dictionary<string, object>> listBtnPreservedInfo =
			new Dictionary<int, Dictionary<string, object>> ();
		foreach (GameObject ldLstBtnObj in this._ldBtnObj) {
			LockDungeonListBtn ldListBtn = ldLstBtnObj.GetComponent<LockDungeonListBtn> ();
			if (ldListBtn != null && ldListBtn.Data != null) {
				listBtnPreservedInfo.Add (ldListBtn.Data.index, new Dictionary<string, object> {
					{ "onPressLockDungeonListButtonCallback", ldListBtn.onPressLockDungeonListButtonCallback },
					{ "IsSelectable", ldListBtn.IsSelectable },
					{ "IsSelected", ldListBtn.IsSelected }
				});
			}
			// DestroyImmediate removes each old row at once, so it no longer exists when new rows
			// are added under the same parent later in this call.
			GameObject.DestroyImmediate (ldLstBtnObj);
		}
		this._ldBtnObj.Clear();

		this._ldList.Clear ();
		{
			// for delete mode
			int deleteIndex = 0;

			// deleteIndex numbers entries by final display position. Example: 3 unlock and 2
			// locked entries get 0 to 2 and 3 to 4.
			for(int i = 0 ; i < this._unlockList.Count ; i ++ )
			{
				_unlockList[i].deleteIndex = deleteIndex++;
				this._ldList.Add(_unlockList [i]);
			}

			for(int i = 0 ; i < this._lockedList.Count ; i ++ )
			{
				_lockedList[i].deleteIndex = deleteIndex++;
				this._ldList.Add(_lockedList [i]);
			}
		}

		int loopMax = this._ldList.Count;

		// At least MAX_ITEM_ADD rows are always made; with 5 entries, rows 0 to 4 show data and
		// rows 5 to 99 are inactive empty rows.
		if(loopMax < LockDungeonListView.MAX_ITEM_ADD) loopMax = LockDungeonListView.MAX_ITEM_ADD;

		for(int i = 0 ; i < loopMax ; i ++ )
		{
			GameObject requestObj = NGUITools.AddChild(this.listContents, this.limitedDungeonContentPref);
			float height = - this._cellH * (float)i;
			requestObj.transform.localPosition = new Vector3(0f, height, 0f);
			requestObj.transform.localScale = new Vector3(3f, 3f, 1f);
			requestObj.SetActive(true);

			LockDungeonListBtn btn = requestObj.GetComponent<LockDungeonListBtn> ();

			if(i < this._ldList.Count)
			{
				btn.isActive = true;
				btn.UpdateView (this._ldList [i]);

				if (listBtnPreservedInfo.ContainsKey (_ldList [i].index)) {
					Dictionary<string, object> preservedInfo = listBtnPreservedInfo[_ldList[i].index];
					btn.onPressLockDungeonListButtonCallback = (Action<string, LockDungeonItemData>)preservedInfo ["onPressLockDungeonListButtonCallback"];
					btn.IsSelectable = (bool)preservedInfo ["IsSelectable"];
					btn.IsSelected = (bool)preservedInfo ["IsSelected"];
				}
			}
			else
			{
				btn.isActive = false;
				btn.UpdateView (null);
			}

			btn.oldRefKey = string.Empty;

			this._ldBtnObj.Add(requestObj);
		}

		// The scroll manager is refreshed once all rows exist, and the scroll view is then reset
		// to its start.
		this.listContents.GetComponent<LockDungeonScrollManager>().UpdateScrollItem();
		this.scrollPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	// for delete mode
	public void RemoveItemAndUpdatePosition(int index) {
		// Destroys the row at display position index and nulls its slot instead of removing it, so
		// other slots keep their positions. An out-of-range index is only logged, and the
		// repacking below still runs.
		if (_ldBtnObj != null && index < _ldBtnObj.Count && _ldBtnObj[index] != null) {
			UnityEngine.Object.Destroy(_ldBtnObj[index]);
			_ldBtnObj[index] = null;
		} else {
			Debug.LogError("LockDungeonListView RemoveItemAndUpdatePosition index out of range");
		}

		// Remaining rows are repacked without gaps, and each is given the removed position.
		// Example: with rows 0 to 4, removing 2 moves rows 3 and 4 to y = -2 * cellH and -3 *
		// cellH.
		int foundItemsCount = 0;
		for (int i = 0; i < _ldBtnObj.Count; ++i) {
			if (_ldBtnObj[i] != null) {
				GameObject requestObj = _ldBtnObj[i];
				LockDungeonListBtn ldListBtn = requestObj.GetComponent<LockDungeonListBtn>();
				ldListBtn.updateDataIndex (index);
				float height = -_cellH * foundItemsCount;
				requestObj.transform.localPosition = new Vector3(0f, height, 0f);
				requestObj.transform.localScale = new Vector3(3f, 3f, 1f);
				++foundItemsCount;
			}
		}
	}

	private void UpdateItemStockOver()
	{
		if(this._isStockOver == false)
		{
			return;
		}

		// Every 20 frames a 0.4 second tween starts; odd counts fade white to red and even counts
		// fade red to white, so the label pulses red.
		this._blinkItemLoopCount++;
		if(this._blinkItemLoopCount % 20 == 0)
		{
			QUABERENTweenColor tw = UITweener.Begin<QUABERENTweenColor>(this.lockDungeonNumLb.gameObject, 0.4f);
			this._blinkItemCount++ ;
			if(this._blinkItemCount % 2 == 0)
			{
				tw.from = new Color (1.0f, 0.0f, 0.0f, 1.0f);
				tw.to = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			}
			else
			{
				tw.from = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				tw.to = new Color (1.0f, 0.0f, 0.0f, 1.0f);
			}

			this._blinkItemLoopCount = 0;
		}
	}

	private void AddItemFullAlert()
	{
		// The full-capacity message is a single localized string shown centered in the alert
		// panel.
		string[] messageAry = new string[] {string.Empty};
		messageAry[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_004");

		// Event dialogs are paused and a modal is added before the window opens; the close
		// callback undoes both.
		EventSequenceFunctions.GetInstance().isPauseDialog = true;
		DialogController.GetInstance().dialogUI.AddModal(false);

		// The alert panel is moved to the screen center while keeping its z depth.
		RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(
			0f,
			0f,
			RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
		DialogController.GetInstance().ShowCommonWindow(
			RoomViewController.GetInstance().roomAlertPannelPref,
			messageAry,
			"center",
			0,
			false,
			0,
			() => {
				DialogController.GetInstance().dialogUI.RemoveModal();
				EventSequenceFunctions.GetInstance().isPauseDialog = false;
			});
		DialogController.GetInstance().dialogUI.SetPivotCenter();
	}

	/// <summary>
	/// Static, so the chosen sort mode persists across instances and reopenings of the list.
	/// </summary>
	private static eSortType _currentSortType;
	public UILabel sortButtonLabel;

	private void Sort()
	{
		LocalizedStringManager manager = LocalizedStringManager.GetInstance();

		// These defaults apply if the switch matches no case; each mode also sets its own
		// localized button label.
		Comparison<LockDungeonItemData> comparison = CompareByRarityInDescendingOrder;
		string sortButtonLabelText = manager.getLocalizedString("UI_alrelinInventrySort_014");
		switch (_currentSortType)
		{
		case eSortType.RarityInDescendingOrder:
			comparison = CompareByRarityInDescendingOrder;
			sortButtonLabelText = manager.getLocalizedString("UI_alrelinInventrySort_014");
			break;
		case eSortType.RarityInAscendingOrder:
			comparison = CompareByRarityInAscendingOrder;
			sortButtonLabelText = manager.getLocalizedString("UI_alrelinInventrySort_013");
			break;
		case eSortType.Level:
			comparison = CompareByLevel;
			sortButtonLabelText = manager.getLocalizedString("UI_alrelinInventrySort_010");
			break;
		case eSortType.IndexInDescendingOrder:
			comparison = CompareByIndexInDescendingOrder;
			sortButtonLabelText = manager.getLocalizedString("UI_alrelinInventrySort_011");
			break;
		case eSortType.IndexInAscendingOrder:
			comparison = CompareByIndexInAscendingOrder;
			sortButtonLabelText = manager.getLocalizedString("UI_alrelinInventrySort_012");
			break;
		}

		// The two lists are sorted separately, so unlocked entries stay above locked ones whatever
		// the mode.
		this._unlockList.Sort(comparison);
		this._lockedList.Sort(comparison);

		if (this.sortButtonLabel != null)
			this.sortButtonLabel.text = sortButtonLabelText;
	}

	/// <summary>
	/// A positive result puts item1 later. Example: rare 3 against rare 5 returns -(3 - 5) = 2, so
	/// the rarer item comes first. Ties fall to master index, then level, both higher first, and
	/// finally later save position first.
	/// </summary>
	private int CompareByRarityInDescendingOrder(LockDungeonItemData item1, LockDungeonItemData item2)
	{
		if (item1.rare != item2.rare)
			return -(item1.rare - item2.rare);
		if (item1.masterIndex != item2.masterIndex)
			return -(item1.masterIndex - item2.masterIndex);
		if (item1.level != item2.level)
			return -(item1.level - item2.level);
		return CompareByIndexInDescendingOrder(item1, item2);
	}

	/// <summary>
	/// Only the rarity step is reversed here; the tie-breakers keep the same descending order as
	/// the other rarity mode.
	/// </summary>
	private int CompareByRarityInAscendingOrder(LockDungeonItemData item1, LockDungeonItemData item2)
	{
		if (item1.rare != item2.rare)
			return item1.rare - item2.rare;
		if (item1.masterIndex != item2.masterIndex)
			return -(item1.masterIndex - item2.masterIndex);
		if (item1.level != item2.level)
			return -(item1.level - item2.level);
		return CompareByIndexInDescendingOrder(item1, item2);
	}

	/// <summary>
	/// Higher level first, then the same descending chain of rarity, master index and save
	/// position.
	/// </summary>
	private int CompareByLevel(LockDungeonItemData item1, LockDungeonItemData item2)
	{
		if (item1.level != item2.level)
			return -(item1.level - item2.level);
		if (item1.rare != item2.rare)
			return -(item1.rare - item2.rare);
		if (item1.masterIndex != item2.masterIndex)
			return -(item1.masterIndex - item2.masterIndex);
		return CompareByIndexInDescendingOrder(item1, item2);
	}

	/// <summary>
	/// Later save entries come first.
	/// </summary>
	private int CompareByIndexInDescendingOrder(LockDungeonItemData item1, LockDungeonItemData item2)
	{
		return -CompareByIndexInAscendingOrder(item1, item2);
	}

	private int CompareByIndexInAscendingOrder(LockDungeonItemData item1, LockDungeonItemData item2)
	{
		return item1.index - item2.index; // index数字が小さい順
	}

	public void OnSortItem()
	{
		// Presses during multi-touch are ignored.
		if (Input.touchCount > 1)
			return;

		if (this.enabled == true)
		{
			DRAudioManager.GetInstance ().PlaySE ("system_button_possitive");
			// Advances to the next mode and wraps around. Example: IndexInAscendingOrder (4) + 1 =
			// 5, and 5 % 5 = 0 gives RarityInDescendingOrder.
			_currentSortType = (eSortType)(((int)_currentSortType + 1) % (int)eSortType.MaxValue);
			this.Sort();
			this.UpdateItems();
		}
	}

	public void RemoveAllItems()
	{
		// Destroys every row and empties _ldBtnObj; the item data lists are left unchanged.
		if (_ldBtnObj != null) {
			for(int i=0; i < _ldBtnObj.Count; i++) {
				if (_ldBtnObj [i] != null) {
					GameObject.Destroy( _ldBtnObj [i] ); 
					_ldBtnObj [i] = null;
				}
			}
			this._ldBtnObj.Clear();
		}
	}

	public void OnSpell(){
		// The sound plays only when a handler is assigned.
		if(this._onPressSpellButtonCallback!=null){
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			this._onPressSpellButtonCallback();
		}
	}

	public void OnSearch(){
		if (this._onPressSearchButtonCallback != null){
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			this._onPressSearchButtonCallback();
		}
		// The search guide flag is set even when no search handler is assigned.
		SaveDataManager.GetInstance().PlayerParams.guide [DungeonSpellGuide.SearchForDungeonSpellKey] = 1;
	}

	/// <summary>
	/// Assigns one press handler to every existing row; rows built later by UpdateItems get it only
	/// through the state carried over by data index.
	/// </summary>
	public void SetOnPressLockDungeonListButtonCallback(Action<string, LockDungeonItemData> callback) {
		if (_ldBtnObj != null) {
			foreach (GameObject ldLstBtnObj in this._ldBtnObj) {
				if (ldLstBtnObj != null) {
					LockDungeonListBtn ldListBtn = ldLstBtnObj.GetComponent<LockDungeonListBtn> ();
					if (ldListBtn != null) {
						ldListBtn.onPressLockDungeonListButtonCallback = callback;
					}
				}
			}
		}
	}

	public void OnClose(){
		if(this._onPressCloseButtonCallback!=null){
			this._onPressCloseButtonCallback();
		}
	}

	// for delete mode
	public void OnPressEnterDeleteModeButton() {
		if(onPressEnterDeleteModeButtonCallBack != null) {
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			onPressEnterDeleteModeButtonCallBack();
		}
	}

	// for delete mode
	public void OnPressDeleteButton() {
		if(onPressDeleteButtonCallBack != null) {
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			onPressDeleteButtonCallBack();
		}
	}

	// for delete mode
	public void OnPressExitDeleteModeButton() {
		if(onPressExitDeleteModeButtonCallBack != null) {
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
			onPressExitDeleteModeButtonCallBack();
		}
	}

	// for delete mode
	// 装備削除モードの開始ボタンを有効／無効にする
	public void EnableEnterDeleteModeButton(bool isEnabled) {
		// Acts only while the button is active in the hierarchy; disabling turns off its collider
		// and tints it dark gray.
		if(enterDeleteModeButton.activeInHierarchy) {
			var enterDeleteModeButtonBoxCollider = enterDeleteModeButton.GetComponent<BoxCollider>();
			if (enterDeleteModeButtonBoxCollider != null) {
				enterDeleteModeButtonBoxCollider.enabled = isEnabled;
			}

			var color = !isEnabled ? new Color(0.3f, 0.3f, 0.3f, 1f) : Color.white;
			GameUIUtility.SetColorRecursively(enterDeleteModeButton, color);
		}
	}

	// for delete mode
	// 装備削除モードUIを有効／無効にする
	public void SetUIsForDeleteMode(bool isEnabled) {
		// UpdateDeleteButton runs here so the delete button's usable state matches the current
		// selection whenever delete mode opens or closes.
		this.castBtn.SetActive(!isEnabled);
		this.searchBtn.SetActive(!isEnabled && App.GetInstance().IsSpellTweetEnable());
		this.enterDeleteModeButton.SetActive(!isEnabled);
		this.deleteButton.SetActive(isEnabled);
		this.UpdateDeleteButton();
		this.exitDeleteModeButton.SetActive(isEnabled);
	}

	// for delete mode
	// 削除ボタンを有効／無効にする
	public void UpdateDeleteButton() {
		// The delete button is usable only while some row is both selectable and selected;
		// otherwise its collider is off and it is tinted to 0.3 gray.
		bool isEnabled = false;
		if (_ldBtnObj != null) {
			foreach (GameObject ldLstBtnObj in this._ldBtnObj) {
				LockDungeonListBtn ldListBtn = ldLstBtnObj.GetComponent<LockDungeonListBtn> ();
				if (ldListBtn != null && ldListBtn.IsSelectable && ldListBtn.IsSelected) {
					isEnabled = true;
					break;
				}
			}
		}

		var deleteButtonBoxCollider = deleteButton.GetComponent<BoxCollider>();
		if (deleteButtonBoxCollider != null) {
			deleteButtonBoxCollider.enabled = isEnabled;
		}

		var color = !isEnabled ? new Color(0.3f, 0.3f, 0.3f, 1f) : Color.white;
		GameUIUtility.SetColorRecursively(deleteButton, color);
	}

	// for delete mode
	public void SetItemsSelectable(bool isSelectable) {
		// Changing selectability also clears every selection, so entering or leaving delete mode
		// starts with nothing chosen.
		if (_ldBtnObj != null) {
			foreach (GameObject ldLstBtnObj in this._ldBtnObj) {
				LockDungeonListBtn ldListBtn = ldLstBtnObj.GetComponent<LockDungeonListBtn> ();
				if (ldListBtn != null) {
					ldListBtn.IsSelectable = isSelectable;
					ldListBtn.IsSelected = false;
				}
			}
		}
	}

	// for delete mode
	public void OnSelectItem(LockDungeonItemData data) {
		// Toggles the first selectable row whose data matches, then refreshes the delete button;
		// the sound plays even when no row matches.
		if (_ldBtnObj != null) {
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");

			foreach (GameObject ldLstBtnObj in this._ldBtnObj) {
				LockDungeonListBtn ldListBtn = ldLstBtnObj.GetComponent<LockDungeonListBtn> ();
				if (ldListBtn != null && ldListBtn.IsSelectable && ldListBtn.HasDataIdenticalTo(data)) {
					ldListBtn.IsSelected = !ldListBtn.IsSelected;
					this.UpdateDeleteButton();
					break;
				}
			}
		}
	}

	// for delete mode
	public void DeleteSelectedItems() {
		if (_ldBtnObj != null) {
			// The save positions and rows of all selected entries are collected before anything is
			// changed.
			List<int> itemIndices = new List<int>();
			List<LockDungeonListBtn> ldListBtns = new List<LockDungeonListBtn>();

			foreach (GameObject ldLstBtnObj in _ldBtnObj) {
				LockDungeonListBtn ldListBtn = ldLstBtnObj.GetComponent<LockDungeonListBtn>();
				if (ldListBtn != null && ldListBtn.IsSelectable && ldListBtn.IsSelected) {
					LockDungeonItemData data = ldListBtn.Data;
					if (data != null) {
						itemIndices.Add(data.index);
						ldListBtns.Add(ldListBtn);
					}
				}
			}

			// Positions are removed from highest to lowest, so if each removal shifts later
			// entries down, the positions still pending stay correct. Example: selections 2 and 5
			// remove 5 first, then 2.
			itemIndices.Sort((a, b) => { return (a < b) ? 1 : ((a > b) ? -1 : 0); });
			foreach (int itemIndex in itemIndices) {
				SaveDataManager.GetInstance().PlayerParams.removeLockDungeon(itemIndex);
			}

			foreach (LockDungeonListBtn ldListBtn in ldListBtns) {
				// Data is removed from both lists by reference, since each entry sits in only one
				// of them.
				_unlockList.Remove(ldListBtn.Data);
				_lockedList.Remove(ldListBtn.Data);	
				// Deleted rows are dropped from the list and destroyed here; UpdateItems then destroys
				// the rest and rebuilds them. The remaining data keeps its old index values until
				// Initialize runs again.
				_ldBtnObj.Remove(ldListBtn.gameObject);
				GameObject.DestroyImmediate(ldListBtn.gameObject);
			}

			this.UpdateItems();
		}
	}

	// needs to show use dungeon spell guide
	public Boolean NeedsToShowGuide {
		get;
		set;
	}

	// show use dungeon spell guide; for dungeon spell guide
	public void ShowUseDungeonSpellGuide() {

		Vector3 position = new Vector3(88, 22, 0);
		LockDungeonListBtn originalButton = null; 

		// The guide points at the first row, which holds the top entry after sorting. Its copy
		// gets the same data and a handler that removes the guide and then forwards the press to
		// the original row's handler.
		if (this._ldBtnObj != null && this._ldBtnObj.Count >= 1) {
			originalButton = this._ldBtnObj[0].GetComponent<LockDungeonListBtn>();
		}

		if (originalButton != null) {
			RoomViewController roomViewController = RoomViewController.GetInstance();
			GameObject guide = roomViewController.ShowInteractiveGuide("Prefabs/Room/MenuGuide05_UseDungeonSpell", originalButton.gameObject, position);
			LockDungeonListBtn listBtn = guide.GetComponent<LockDungeonListBtn>();
			if (listBtn != null) {
				listBtn.lddata = originalButton.lddata;
				listBtn.onPressLockDungeonListButtonCallback = (string eventID, LockDungeonItemData data) => { 
					roomViewController.RemoveGuide(); 
					if (originalButton.onPressLockDungeonListButtonCallback != null) {
						originalButton.onPressLockDungeonListButtonCallback(eventID, data); 
					}
				};
			}
		}
	}

	// show search for dungeon spell guide; for dungeon spell guide
	public void ShowSearchForDungeonSpellGuide() {
		Vector3 position = new Vector3(10, 10, 0);

		RoomViewController roomViewController = RoomViewController.GetInstance();
		// The guide's button is redirected to OnPressSearchForDungeonSpellGuideButton, which
		// removes the guide before running the normal search press.
		GameObject guide = roomViewController.ShowInteractiveGuide("Prefabs/Room/MenuGuide06_SearchForDungeonSpell", this.searchBtn, position);
		UIButtonMessage interactiveButton = guide.GetComponent<UIButtonMessage>();
		if (interactiveButton != null) {
			interactiveButton.functionName = "OnPressSearchForDungeonSpellGuideButton";
		}
	}

	// on press search for dungeon spell guide button; for dungeon spell guide
	public void OnPressSearchForDungeonSpellGuideButton() {
		RoomViewController.GetInstance().RemoveGuide();
		this.OnSearch();
	}

	// show share dungeon spell guide; for dungeon spell guide
	public void ShowShareDungeonSpellGuide() {

		Vector3 position = new Vector3(66, 28, 0);
		LockDungeonListBtn originalButton = null; 

		// Picks the first row whose data is spell-unlocked; UpdateItems puts unlocked entries
		// first, so this is the top unlocked entry.
		if (this._ldBtnObj != null) {
			foreach (GameObject btnObj in this._ldBtnObj) {
				LockDungeonListBtn button = btnObj.GetComponent<LockDungeonListBtn>();
				if (btnObj != null && button != null && button.lddata != null && button.lddata.isSpellUnlock) {
					originalButton = button;
					break;
				}
			}
		}

		if (originalButton != null) {
			RoomViewController roomViewController = RoomViewController.GetInstance();
			GameObject guide = roomViewController.ShowInteractiveGuide("Prefabs/Room/MenuGuide07_ShareDungeonSpell1", originalButton.gameObject, position);
			LockDungeonListBtn listBtn = guide.GetComponent<LockDungeonListBtn>();
			if (listBtn != null) {
				listBtn.lddata = originalButton.lddata;
				listBtn.onPressLockDungeonListButtonCallback = (string eventID, LockDungeonItemData data) => { 
					roomViewController.RemoveGuide(); 
					if (originalButton.onPressLockDungeonListButtonCallback != null) {
						originalButton.onPressLockDungeonListButtonCallback(eventID, data); 
					}
				};
			}
		}
	}

	// tweetedLockDungeonsが更新されたときの処理(timeLimitの表示とツイート済みの更新)
	//   for dungeon spell guide
	public void UpdateTweetedTimeLimitLabel() {
		// Refreshes each data row's tweeted flag by checking whether its raw save string is in the
		// tweeted list, then redraws its time-limit label.
		foreach (GameObject btnObj in this._ldBtnObj) {
			if (btnObj != null) {
				LockDungeonListBtn button = btnObj.GetComponent<LockDungeonListBtn>();
				if (button.lddata != null) {
					button.lddata.isTweeted = SaveDataManager.GetInstance().PlayerParams.tweetsAlreadyLockDungeons.Contains(button.lddata.strdata);

					button.UpdateTimeLimitLabel();
				}
			}
		}
	}
}
