/*
 * Shows a popup list with one button per distinct dungeon level among the keys in a
 * SelectedDungeonInfo, each labelled with the level and how many keys share it. Init builds the
 * list: keys are grouped by the level read from the lock dungeon history, and the groups are
 * sorted by ascending level and written into button objects. The background, colliders, clip
 * region, pointer and offset are then sized and placed beside the info's target label. When the
 * grid repositions, the scroll manager is initialized. SetOnPressButtonCallback hands one callback
 * to every button and has effect only after Init has filled the button list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialDungeonLevelSelectView : MonoBehaviour {

	/// <summary>
	/// One group per level: lockDungeonKey is the first key seen at that level, and collectCount is
	/// how many keys share it.
	/// </summary>
	private class SpecialDungeonLevalSortInfo
	{
		public string lockDungeonKey;
		public int level;
		public int collectCount;
	}

	/// <summary>
	/// Right limit, in the posOffset parent's local units, for the far edge of the window.
	/// </summary>
	private const float MAX_POS_OFFSET_X = 640.0f;
	private const int MAX_MENU_NUM = 7;

	[SerializeField]
	private GameObject _posOffset;
	[SerializeField]
	private GameObject _scaleOffset;
	[SerializeField]
	private GameObject _baseMenuButtonObject;
	[SerializeField]
	private UISprite _bgSprite;
	[SerializeField]
	private UISprite _pointerSprite;
	[SerializeField]
	private UIPanel _panel;
	[SerializeField]
	private UIScrollView _scrollView;
	[SerializeField]
	MenuScrollManager _scrollManager;

	/// <summary>
	/// Filled by AddMenuContents in sorted level order and read by SetOnPressButtonCallback.
	/// </summary>
	private List<DebugBtnInfo> _buttonList = new List<DebugBtnInfo>();
	private List<SpecialDungeonLevalSortInfo> _specialDungeonLevalSortInfoList = new List<SpecialDungeonLevalSortInfo>();


	public void Init(SelectedDungeonInfo selectedDungeonInfo)
	{
		AddMenuContents(selectedDungeonInfo);
	}

	private void AddMenuContents(SelectedDungeonInfo selectedDungeonInfo)
	{
		int setMenuCountForApp = 0;
		TowerSelectBtns towerBtns = null;
		List<int> sortLInt = new List<int>();
		Dictionary<string, LockDungeonHistoryMasterData> specialDungeonHistoryDictionary = LockDungeonHistoryMasterManager.GetInstance().GetHistory();

		int specialDungeonLevalSortInfoIndex = 0;
		List<GameObject> createBtnObjectList = new List<GameObject>();
		_specialDungeonLevalSortInfoList.Clear();
		foreach (string lockDungeonKey in selectedDungeonInfo.collectLockDungeonKeyArray) 
		{
			SpecialDungeonLevalSortInfo existSpecialDungeonLevalSortInfo = null;

			// The dictionary indexer throws KeyNotFoundException when a key has no history entry.
			int lockDungeonLevel = specialDungeonHistoryDictionary[lockDungeonKey].level;

			if( _specialDungeonLevalSortInfoList.Count > 0 )
			{
				// Matching by level folds keys of the same level into one entry, so keys at levels
				// 3, 5, 3 give two groups with counts 2 and 1.
				existSpecialDungeonLevalSortInfo = _specialDungeonLevalSortInfoList.Find( (obj)=>{ return obj.level == lockDungeonLevel; } );
			}

			if( existSpecialDungeonLevalSortInfo == null )
			{
				SpecialDungeonLevalSortInfo tmpSpecialDungeonLevalSortInfo = new SpecialDungeonLevalSortInfo();
				tmpSpecialDungeonLevalSortInfo.lockDungeonKey = lockDungeonKey;
				tmpSpecialDungeonLevalSortInfo.level = lockDungeonLevel;
				tmpSpecialDungeonLevalSortInfo.collectCount = 1;
				
				existSpecialDungeonLevalSortInfo = tmpSpecialDungeonLevalSortInfo;
				_specialDungeonLevalSortInfoList.Add( existSpecialDungeonLevalSortInfo );
				
				GameObject createBtn = null;
				
				// Only the first group reuses the base object and adds TowerSelectBtns to it;
				// later groups clone it under the same parent, so the clones already carry the
				// component. Objects are made in encounter order but filled after sorting, which
				// works because each one is still an unfilled copy.
				if (specialDungeonLevalSortInfoIndex == 0) 
				{
					_baseMenuButtonObject.AddComponent<TowerSelectBtns> ();
					createBtn = _baseMenuButtonObject; 
				} else 
				{
					createBtn = NGUITools.AddChild (_baseMenuButtonObject.transform.parent.gameObject, _baseMenuButtonObject);
					createBtn.transform.localScale = _baseMenuButtonObject.transform.localScale;
				}
				createBtnObjectList.Add(createBtn);
					
				specialDungeonLevalSortInfoIndex ++;
			}
			else
			{
				existSpecialDungeonLevalSortInfo.collectCount ++;
			}

		}
		
		// Sorting must come before the fill loop, because groups are matched to button objects by
		// list index.
		Sort();
		
		foreach (SpecialDungeonLevalSortInfo specialDungeonLevalSortInfo in _specialDungeonLevalSortInfoList) 
		{
			DebugBtnInfo createButtonInfo = new DebugBtnInfo ();
			
			long lockDungeonCraftKey = specialDungeonHistoryDictionary[specialDungeonLevalSortInfo.lockDungeonKey].folkCraftKey;
			int lockDungeonId = specialDungeonHistoryDictionary[specialDungeonLevalSortInfo.lockDungeonKey].dungeonID;
			
			string id = DungeonsMasterData.ConvDungeonIdFromLockDungeonId( lockDungeonId );
			int lockDungeonLevel = specialDungeonLevalSortInfo.level;
			int collectCount = specialDungeonLevalSortInfo.collectCount;

			GameObject _newMenuBtn = createBtnObjectList[setMenuCountForApp];
			// Two-digit names (00, 01, ...) keep string order equal to index order for up to 100
			// buttons.
			_newMenuBtn.name = setMenuCountForApp.ToString("D2");
			towerBtns = _newMenuBtn.GetComponent<TowerSelectBtns> ();
			towerBtns.id = id;
			towerBtns.lockDungeonKey = specialDungeonLevalSortInfo.lockDungeonKey;
			towerBtns.lockDungeonLevel = lockDungeonLevel;
			towerBtns.playCount = specialDungeonHistoryDictionary[specialDungeonLevalSortInfo.lockDungeonKey].playCount;
			towerBtns.craftKey = lockDungeonCraftKey;
			
			towerBtns.lb = _newMenuBtn.GetComponentInChildren<UILabel>();
			// Level 12 with 3 keys reads "Lv.12 x3"; counts over 99 show as 99+.
			string collectCountstr = collectCount > 99? "99+" : collectCount.ToString ();
			towerBtns.lb.text = string.Format ("Lv.{0} x{1}", lockDungeonLevel.ToString(), collectCountstr);
			Vector2 sizePos = towerBtns.lb.printedSize;
			// Printed width plus 10 units of padding; the largest of these values sets the
			// background width.
			int tmpInt = (int)(sizePos.x + 10);
			sortLInt.Add (tmpInt);
			
			towerBtns.menuName = towerBtns.lb.text;
			
			createButtonInfo.btn = createBtnObjectList[setMenuCountForApp];
			createButtonInfo.bc = createButtonInfo.btn.GetComponent<BoxCollider> ();
			createButtonInfo.mBtn = towerBtns;
			createButtonInfo.lb = towerBtns.lb;
			createButtonInfo.isLockDungeon = true;
			_buttonList.Add (createButtonInfo);
			
			setMenuCountForApp ++;
		}

		if (setMenuCountForApp > MAX_MENU_NUM) {
			_scrollView.enabled = true;
		}else{
			_scrollView.enabled = false;
		}

		sortLInt.Sort ();
		int masterNum = sortLInt.Count -1;
		int count = 0;
		// The sort leaves the widest label last, and the background is that width plus 20.
		_bgSprite.width = (int)sortLInt[masterNum] + 20;

		Vector3 dropItemailyPosition = selectedDungeonInfo.targetLabel.transform.position;
		Vector3 setPosOffset = _posOffset.transform.parent.InverseTransformPoint(dropItemailyPosition);
		// The x offset is the smaller of a position past the target label's right side and the
		// largest x that still fits the background and pointer inside 640 units; with a 150-wide
		// background, a 20-wide pointer and scale 1, x is at most 470.
		setPosOffset.x = Mathf.Min ( 320.0f - setPosOffset.x + selectedDungeonInfo.targetLabel.printedSize.x, MAX_POS_OFFSET_X - (_bgSprite.width + _pointerSprite.width) * _scaleOffset.transform.localScale.x);
		setPosOffset.z = _posOffset.transform.localPosition.z;
		_posOffset.transform.localPosition = setPosOffset;

		for (count = 0; count < _buttonList.Count; count ++) {
			// Every collider gets the background width less 10 and is centered at half that, so it
			// starts at the button's pivot.
			_buttonList[count].bc.size = new Vector3(_bgSprite.width - 10,_buttonList[count].bc.size.y,1);
			_buttonList[count].bc.center = new Vector3(_buttonList[count].bc.size.x * 0.5f,0,0);
		}
		
		// Each visible row beyond the first adds one collider height; with MAX_MENU_NUM at 7, the
		// height stops growing after seven rows.
		_bgSprite.height = _bgSprite.height + (int)_buttonList[0].bc.size.y * (Mathf.Min (setMenuCountForApp, MAX_MENU_NUM) - 1);
		
		Vector3 bgPosition = base.transform.InverseTransformPoint (_bgSprite.transform.position);
		// bgPosition now marks the scaled bottom edge of the background; if it reaches past half
		// the screen height, posOffset moves up by the excess.
		bgPosition.y -= (_bgSprite.height * _scaleOffset.transform.localScale.x);

		float absBgPositionY = Mathf.Abs (bgPosition.y);

		if (Screen.height / 2.0f <= Mathf.Abs (bgPosition.y)) 
		{
			float setYPos = absBgPositionY - Screen.height / 2.0f;
			setPosOffset.y += setYPos;
			_posOffset.transform.localPosition = setPosOffset;
		}

		// The pointer keeps its x and is placed 10 units above the target label's y in the
		// pointer's parent space.
		_pointerSprite.transform.localPosition = new Vector3(_pointerSprite.transform.localPosition.x, _pointerSprite.transform.parent.InverseTransformPoint(dropItemailyPosition).y + 10.0f, 0);
		
		_panel.baseClipRegion = new Vector4 (_panel.baseClipRegion.x + sortLInt [masterNum], _panel.baseClipRegion.y, _panel.baseClipRegion.z + sortLInt [masterNum], _panel.baseClipRegion.w);
		
		UIGrid grid = this.gameObject.GetComponentInChildren<UIGrid> ();
		grid.repositionNow = true;
		grid.onReposition = () => {
			// Unity's overloaded null check catches a view that was destroyed before the grid
			// finished repositioning.
			if (this != null) {
				_scrollManager.Initialize(MAX_MENU_NUM);
			}
			return;
		};
	}
	

	public void SetOnPressButtonCallback( System.Action<SelectedDungeonInfo> callback )
	{
		if( _buttonList != null &&
		    _buttonList.Count > 0)
		{
			foreach( DebugBtnInfo mbtnInfo in _buttonList )
			{
				TowerSelectBtns btn = mbtnInfo.mBtn as TowerSelectBtns;
				// All buttons share the same callback, and a later call replaces it.
				btn.onPressButtonCallback = callback;
			}
		}
	}

	private void Sort()
	{
		_specialDungeonLevalSortInfoList.Sort(CompareByLevel);
	}

	private int CompareByLevel(SpecialDungeonLevalSortInfo item1, SpecialDungeonLevalSortInfo item2)
	{
		if (item1.level != item2.level)
		{
			// Only nonzero differences reach Mathf.Sign here, so the result is -1 or 1 and the
			// order is ascending by level: level 5 against level 3 gives 1.
			return (int)Mathf.Sign(item1.level - item2.level);
		}
		return 0;
	}
}
