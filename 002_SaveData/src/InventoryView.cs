/*
 * Runs a three-page inventory carousel whose pages are an item list (panels[0]), a weapon list
 * (panels[1]) and a protection list (panels[2]), with a dressed-up player preview and
 * attack/defence labels beside them. InitializeInventry must run first: it builds _pannelList as
 * left/centre/right, wires drag events and starts the StartInventory coroutine, which adds the
 * player and sets _isInitView. A horizontal drag ends in OnDragFinished, which calls OnLeft or
 * OnRight to rotate _pannelList and tween the shared scroll panel by perDistance. When that tween
 * ends, OnCompletePanelMove snaps panels and clip offsets, refreshes contents, titles and sort
 * labels. DisposeInventry undoes the setup. In RoomState.GameStateName only the item page is used
 * and horizontal paging stays locked.
 */
using System;
using System.Collections;
using System.Collections.Generic;


public class InventoryView : BaseInventory
{
	public enum eFlickDirection
	{
		None,
		Left,
		Right,
		Up,
		Down
	};

	/// <summary>
	/// Read by content type: index 0 is searched for InventoryItemView, 1 for InventoryWeaponView
	/// and 2 for InventoryProtectionView everywhere in this class; collisions uses the same indices
	/// for each page's collider.
	/// </summary>
	public UnityEngine.GameObject[] panels;
    public UnityEngine.GameObject[] collisions;
	public UnityEngine.GameObject dragableContents;
	public UnityEngine.GameObject scrollPannel;
	public UnityEngine.GameObject scrollGrid;
	public UnityEngine.GameObject playerGameView;
	public UnityEngine.GameObject attkUpCursor;
	public UnityEngine.GameObject defUpCursor;
	public UnityEngine.GameObject skillIcon;
	public UnityEngine.GameObject cursorPannel;
	public UnityEngine.GameObject itemSelect;
	public UnityEngine.GameObject playerInfo;
	public UnityEngine.GameObject blockCollision;
	public UILabel playerAtkLb;
	public UILabel playerDefLb;
	public UILabel titleLb;
	public UISprite titleLbBg;
	public UILabel stockLb;
	public UILabel sortLb;
	public UILabel leftBtnIcon;
	public UILabel rightBtnIcon;

	private UnityEngine.GameObject playerPref;
	private UIScrollView _scrView;
	private PlayerView _playerView;
	private GamePlayer _gamePlayer;
	private float _startTime;
	private bool _isDrag = false;
	/// <summary>
	/// Horizontal spacing between neighbouring pages; every swipe shifts _currentPannelX by exactly
	/// this amount.
	/// </summary>
	public int perDistance = 640;
	/// <summary>
	/// Visible page number, 1 to 3: 1 shows panels[0] (items), 2 shows panels[2] (protection), 3
	/// shows panels[1] (weapons), as the sort, title and refresh branches assume.
	/// </summary>
	public int currentIndex = 1;
	private int _playerIdleEndFrame;
	/// <summary>
	/// Upper bound for currentIndex wrapping: OnLeft turns 1 into this value, and OnRight turns
	/// values above it back into 1.
	/// </summary>
	public int MAX_PANNEL_NUM = 3;
	/// <summary>
	/// Always three entries ordered left, centre, right, each with an x one perDistance apart;
	/// entry 1 is the page in view, because each swipe moves one end entry to the other end.
	/// </summary>
	private List<PannelInfo> _pannelList;
	/// <summary>
	/// Target x of the outer scroll panel; the page in view sits at -_currentPannelX, so after one
	/// OnRight from 0 it is 640 and the centred page lies at -640.
	/// </summary>
	private float _currentPannelX = 0.0f;
	private bool _isMove;
	private UnityEngine.GameObject _weaponObj;
	private UnityEngine.GameObject _shieldObj;
	private bool _isDungeonDetail;
	private UnityEngine.GameObject _legendIconPref;
	private UnityEngine.GameObject _legendIconObj;
	private const string _legendIconPrefName = "Prefabs/Room/LegendGuardian_Alrelin";
	private Action _onPressCloseButtonCallback;
	private Action<string, string> _onMatchEquipmentCallback;
	/// <summary>
	/// Set only at the end of StartInventory; until then OnClose ignores the close button.
	/// </summary>
	private bool _isInitView;
	private bool _isUsePako;
	public int maxItemNum = 500;

	/// <summary>
	/// Render queues handed to the player view so it draws in front of the inventory UI; the
	/// dungeon-detail value is used when the inventory is opened with isDungeonDetail.
	/// </summary>
	public const int DEFAULT_PLAYER_RENDER_QUEUE = 3030;
	public const int DUNGEON_DETAIL_PLAYER_RENDER_QUEUE = 4101;
	public const int SET_EVENT_PLAYER_RENDER_QUEUE = 4101;
	private const int MAX_ITEM_DISPLAY_NUM = 8;

	/// <summary>
	/// Page shown when the last swipe finished; OnCompletePanelMove compares it with currentIndex
	/// to tell a real page change from a snap back.
	/// </summary>
	private int _oldIndex = 1;
	/// <summary>
	/// Indexed with the same numbers as currentIndex or its neighbours; the left and right button
	/// labels take the icon of the page on that side.
	/// </summary>
	private string[] _btnIconNames = new string[]{"iItem", "iDefence", "iAttack"};
	/// <summary>
	/// Filled in InitializeInventry in the order that lets _titleName[currentIndex - 1] match the
	/// page, so slot 1 belongs to page 2 (protection).
	/// </summary>
	private string[] _titleName = new string[3];

	private string _currentAnim = string.Empty;

	/// <summary>
	/// Start high so no rise is seen before the first real stat computation; UpdatePlayerParamsView
	/// overwrites both on every call.
	/// </summary>
	private int _oldAtk = 10000;
	private int _oldDef = 10000;

	/// <summary>
	/// Lets the long-press guide be added at most once between InitializeInventry and
	/// DisposeInventry.
	/// </summary>
	private bool _isShowPressLongGuide = true;
	private string _currentAppStateName = string.Empty;

	public bool isMove
	{
		get{
			return _isMove;
		}
	}
	public Action onPressCloseButtonCallback
	{
		set{
			_onPressCloseButtonCallback = value;
		}
		get{
			return _onPressCloseButtonCallback;
		}
	}
	public Action<string,string> onMatchEquipmentCallback
	{
		set{
			_onMatchEquipmentCallback = value;
		}
		get{
			return _onMatchEquipmentCallback;
		}
	}

	/// <summary>
	/// Loads the legend icon prefab once; UpdatePlayerParamsView instantiates it under the player
	/// whenever the equipped weapon is a legend item.
	/// </summary>
	private void Start(){
		_legendIconPref = FileUtility.LoadResource(_legendIconPrefName) as UnityEngine.GameObject;
	}

	/// <summary>
	/// Resets all per-open state and builds the carousel; isDungeonDetail selects the player render
	/// queue and is passed on to each list view, and isUsePako is kept for the stock-count label.
	/// </summary>
	public void InitializeInventry(bool isDungeonDetail = false, bool isUsePako = false)
	{
		_isInitView = false;
		_isUsePako = isUsePako;
		_isDungeonDetail = isDungeonDetail;

		//===================タイトルテキストの初期化 Start=========================
		_titleName[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryTitle_001");
		// Stored out of key order so that page 2 (protection) gets the 003 string and page 3
		// (weapons) gets the 002 string.
		_titleName[1] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryTitle_003");
		_titleName[2] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryTitle_002");
		//===================タイトルテキストの初期化 End==========================

		stockLb.text = string.Empty;
		// Read once per opening; every later check against RoomState.GameStateName uses this
		// cached name, not the live state.
		_currentAppStateName = App.GetInstance().GetCurrentSubState().name;

		_gamePlayer = new GamePlayer();

		//======================プレイヤーCL Start======================
		dragableContents.transform.localPosition = new UnityEngine.Vector3(0, 92, 0);

		float deviceAddOffset = Utility.GetScrollAditionalY();
		//======================プレイヤーCL End======================

		_pannelList = new List<PannelInfo>();

		// The protection page starts on the left at -640, the items page in the centre at 0, and
		// the weapon page on the right at 640, so entry 1 (centre) matches currentIndex 1.
		PannelInfo pannelInfo = new PannelInfo();
		pannelInfo.pannelObject = panels[2];
		pannelInfo.collider = collisions[2];
		pannelInfo.x = -1 * 640;
		pannelInfo.scrView = panels[2].GetComponent<UIScrollView>();
		_pannelList.Add(pannelInfo);

		pannelInfo = new PannelInfo();
		pannelInfo.pannelObject = panels[0];
		pannelInfo.collider = collisions[0];
		pannelInfo.x = 0;
		pannelInfo.scrView = panels[0].GetComponent<UIScrollView>();
		_pannelList.Add(pannelInfo);

		pannelInfo = new PannelInfo();
		pannelInfo.pannelObject = panels[1];
		pannelInfo.collider = collisions[1];
		pannelInfo.x = 1 * 640;
		pannelInfo.scrView = panels[1].GetComponent<UIScrollView>();
		_pannelList.Add(pannelInfo);

		// Zeroing each page's clip offset puts every inner list back at its origin, whatever
		// scroll state was left from an earlier opening.
		for(int i = 0; i < _pannelList.Count; i++){
			UnityEngine.Vector2 offset = _pannelList[i].scrView.panel.clipOffset;
			offset.x = 0.0f;
			offset.y = 0.0f;
			_pannelList[i].scrView.panel.clipOffset = offset;
		}

		//------------------------------各アイテムの初期化処理 Start-----------------------------------------
		//アイテム
		InventoryItemView[] iiview = panels[0].GetComponentsInChildren<InventoryItemView>();
		// The weapon and protection views are only set up outside the game state; in that state
		// iwview and ipview stay null, so every later use of them sits behind the same state
		// check.
		iiview[0].Initialize(isDungeonDetail, isUsePako);
		iiview[0].GetEquipedView().Initialize();
		InventoryWeaponView[] iwview = null;
		InventoryProtectionView[] ipview = null;
		if(_currentAppStateName != RoomState.GameStateName){
			//武器
			iwview = panels[1].GetComponentsInChildren<InventoryWeaponView>();
			iwview[0].Initialize(isDungeonDetail);
			//防具
			ipview = panels[2].GetComponentsInChildren<InventoryProtectionView>();
			ipview[0].Initialize(isDungeonDetail);
		}
		//重いデバイスの処理　遅延して武器・防具のスクロールビューの子要素を非アクティブにする
		if(Utility.IsLowSpecDevice()){
			// On low-spec devices the off-screen weapon and protection lists have their children
			// deactivated through ScrollManager after the 0.3f delay; the state check inside keeps
			// the null arrays from being touched.
			QUABERENActionDelay.Action(0.3f).Play(()=>{
				if(_currentAppStateName != RoomState.GameStateName){
					iwview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
					ipview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				}
			});
		}
		//------------------------------各アイテムの初期化処理 End-------------------------------------------

		currentIndex = 1;
		// _oldIndex equal to currentIndex means the first OnCompletePanelMove with no swipe only
		// snaps and skips the page refresh.
		_oldIndex = currentIndex;
		panels[0].transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
		panels[1].transform.localPosition = new UnityEngine.Vector3(perDistance, 0, 0);
		panels[2].transform.localPosition = new UnityEngine.Vector3(-perDistance, 0, 0);

		// On page 1 the left button shows the protection icon and the right button the weapon
		// icon, matching the pages placed at -perDistance and +perDistance.
		leftBtnIcon.text = _btnIconNames[currentIndex];
		rightBtnIcon.text = _btnIconNames[2];

		UpdatePageNavi(currentIndex);

		//======================コリジョン初期化 Start======================
		collisions[0].transform.localPosition = new UnityEngine.Vector3(0, -35, 50);
		collisions[1].transform.localPosition = new UnityEngine.Vector3(1 * perDistance, -35, 50);
		collisions[2].transform.localPosition = new UnityEngine.Vector3(-1 * perDistance, -35, 50);
		//======================コリジョン初期化 End======================

		_scrView = scrollPannel.GetComponent<UIScrollView>();
		// Subscribed here and removed in DisposeInventry; opening twice without disposing would
		// call each handler twice per drag.
		_scrView.onDragFinished += OnDragFinished;
		_scrView.onDragStart += OnDragStart;
		_scrView.enabled = true;
		_pannelList[0].scrView.enabled = true;

		if(_currentAppStateName != RoomState.GameStateName){
			_pannelList[1].scrView.enabled = true;
			_pannelList[2].scrView.enabled = true;
		}

		_pannelList[0].scrView.InitScrollPosition();

		if(_currentAppStateName != RoomState.GameStateName){

			_pannelList[1].scrView.InitScrollPosition();
			_pannelList[2].scrView.InitScrollPosition();

			playerInfo.SetActive(true);
			titleLb.text = _titleName[0];
			UpdateTitleBgWidth();
			ShowPageNavi();

			// customMovement x sets how far the outer view follows a horizontal drag: 0.2 damps it
			// on low-spec devices, 1 follows the finger fully. Update re-applies the same values
			// while horizontally locked.
			if(Utility.IsLowSpecDevice()){
				_scrView.customMovement = new UnityEngine.Vector2(0.2f, 0);
			}else{
				_scrView.customMovement = new UnityEngine.Vector2(1, 0);
			}
		}else{
			// In the game state the player panel and page navigation are hidden, horizontal
			// movement is zeroed and the lock is set to vertical, so only the item list scrolls.
			playerInfo.SetActive(false);
			HidePageNavi();
			_scrView.customMovement = new UnityEngine.Vector2(0, 0);
			_scrView.lockState = UIScrollView.LockState.Vertical;
			titleLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryTitle_005");
		}

		// Called by RoomViewController while an inner list scrolls vertically: it refreshes the
		// contents of the page in view, limits child centring to the range 30..endH+50 when the
		// user has items, then re-applies the horizontal position and clip so vertical scrolling
		// never shifts the page sideways.
		RoomViewController.GetInstance().inventryVerticalScrollMoveDelegate = ()=>{

			if(iiview[0].uiScrollView != null){
				if (currentIndex == 1) {
					iiview[0].UpdateScrollContents();
				}

				if(_currentAppStateName != RoomState.GameStateName){
					if (currentIndex == 3) {
						iwview[0].UpdateScrollContents();
					}
					if (currentIndex == 2) {
						ipview[0].UpdateScrollContents();
					}
				}

				// endH comes from GetScrollH; the +50 gives extra room past the computed end of
				// the list.
				int endH = GetScrollH();
				if(_userItemNum != 0){
					UpdateCenterOnChildEnabled(iiview[0].uiScrollView.gameObject, iiview[0].gameObject, 30, endH + 50);
					if(_currentAppStateName != RoomState.GameStateName){
						UpdateCenterOnChildEnabled(iwview[0].uiScrollView.gameObject, iwview[0].gameObject, 30, endH + 50);
						UpdateCenterOnChildEnabled(ipview[0].uiScrollView.gameObject, ipview[0].gameObject, 30, endH + 50);
					}
				}
			}

			UpdatePanelPos(_currentPannelX);
			UpdatePanelClipPos(_currentPannelX);
		};

		// Places the outer panel at the current x with the fixed y of -45 before the first frame.
		UpdatePanelPos(_currentPannelX);
		playerGameView.SetActive(false);

		playerAtkLb.enabled = false;
		playerDefLb.enabled = false;

		cursorPannel.SetActive(false);
		itemSelect.SetActive(false);
		skillIcon.SetActive(false);
		_blinkItemCount = 0;
		_blinkItemLoopCount = 0;
		_isStockOver = false;
		RoomViewController.GetInstance().AddGuide(RoomViewController.eGuide.SOKO_SWIPE);
		UpdateSotedItemName();
		UpdateScrollRange(iiview[0].GetComponent<UIGrid>());
		InitScrollBar(panels);
		InitCenterOnChildTargets(iiview[0].GetComponent<UIGrid>());
		UpdateMomentumAmountForLowSpecDevice(panels);
		_reloadSortRequest = false;
		// Started by name so the coroutine runs after the 0.1 second wait inside StartInventory,
		// once the list views above have set themselves up.
		StartCoroutine("StartInventory");
	}

	/// <summary>
	/// Gives all three page panels the same NGUI depth; it assumes panels holds at least three
	/// entries.
	/// </summary>
	public void SetPanelDepth(int depth)
	{
		for(int i = 0; i < 3; i++){
			panels[i].GetComponent<UIPanel>().depth = depth;
		}
	}

	//スクロールの再初期化
	public void UpdateInitializeScroll(){
		// Re-runs ScrollManager.Initialize on the first list view of each page, stopping at the
		// first page whose lookup yields null.
		InventoryItemView[] iiview = panels[0].GetComponentsInChildren<InventoryItemView>();

		if(iiview == null){
			return;
		}

		if(iiview != null && iiview.Length > 0){
			iiview[0].gameObject.GetComponent<ScrollManager>().Initialize();
		}

		InventoryWeaponView[] iwview = panels[1].GetComponentsInChildren<InventoryWeaponView>();
		if(iwview == null){
			return;
		}

		if(iwview != null && iwview.Length > 0){
			iwview[0].gameObject.GetComponent<ScrollManager>().Initialize();
		}

		InventoryProtectionView[] ipview = panels[2].GetComponentsInChildren<InventoryProtectionView>();
		if(ipview == null){
			return;
		}

		if(ipview != null && ipview.Length > 0){
			ipview[0].gameObject.GetComponent<ScrollManager>().Initialize();
		}
	}

	/// <summary>
	/// Exposes the outer horizontal scroll view, the one whose drag events this class handles.
	/// </summary>
	public UIScrollView GetPanelScrView(){
		return _scrView;
	}

	/// <summary>
	/// Undoes InitializeInventry: empties the list views, detaches the vertical-scroll delegate,
	/// forces the swipe completion, resets the carousel to x 0 and unsubscribes drag events. The
	/// steps that read _pannelList must run before it is cleared.
	/// </summary>
	public void DisposeInventry()
	{
		//------------------------------各アイテムの破棄処理 Start-----------------------------------------
		InventoryItemView[] iiview = panels[0].GetComponentsInChildren<InventoryItemView>();
		// The equipped-items view hanging off the item list is emptied as well, so a reopened
		// inventory starts without stale entries.
		iiview[0].RemoveAllItems();
		iiview[0].GetEquipedView().RemoveAllItems();
		iiview[0].AbstractResetItemsPosition();

		if(_currentAppStateName != RoomState.GameStateName){

			InventoryWeaponView[] iwview = panels[1].GetComponentsInChildren<InventoryWeaponView>();
			iwview[0].RemoveAllItems();
			iwview[0].AbstractResetItemsPosition();

			InventoryProtectionView[] ipview = panels[2].GetComponentsInChildren<InventoryProtectionView>();
			ipview[0].RemoveAllItems();
			ipview[0].AbstractResetItemsPosition();
		}

		// Clearing the delegate stops RoomViewController from calling into list views that were
		// just emptied.
		RoomViewController.GetInstance().inventryVerticalScrollMoveDelegate = null;
		//------------------------------各アイテムの破棄処理 End-------------------------------------------
		//パネル移動完了処理を強制実行する
		OnCompletePanelMove();
		// Running OnCompletePanelMove first ends any half-finished swipe while _pannelList still
		// holds its three pages: it clears _isMove and re-enables the views. After that, the
		// position and clip are forced back to 0.
		_scrView.enabled = true;
		_currentPannelX = 0;
		UpdatePanelPos(0.0f);
		UpdatePanelClipPos(0.0f);
		// Entry 1 is the centred page, so only the visible list has its spring motion stopped
		// before the list is cleared.
		if(_pannelList.Count != 0){
			_pannelList[1].scrView.DisableSpring();
		}
		_pannelList.Clear();

		// Must mirror the += in InitializeInventry exactly; otherwise handlers from an earlier
		// opening keep firing.
		_scrView.onDragFinished -= OnDragFinished;
		_scrView.onDragStart -= OnDragStart;

		DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
		// Restores the idle animation's full end frame and looping playback that AddPlayer
		// shortened to one frame.
		ResetFrameEnd();
		_isShowPressLongGuide = true;
		_oldIndex = 1;
	}

	//メインループ
	private void Update()
	{
		// The stock-over display is refreshed every frame, even while dragging or before
		// initialisation.
		UpdateItemStockOver(stockLb);
			
		if (_isDrag){
			return;
		}
		if (_scrView == null){
			return;
		}

		// Only the first touch's Began phase, or a left mouse press when there are no touches,
		// restarts the flick timer in OnTouchStart.
		if (UnityEngine.Input.touchCount > 0)
		{
			UnityEngine.Touch touch  = UnityEngine.Input.GetTouch(0);
			if (touch.phase == UnityEngine.TouchPhase.Began)
			{
				OnTouchStart();
			}
		}
		else
		{
			if(UnityEngine.Input.GetMouseButtonDown(0))
			{
				OnTouchStart();
			}
		}

		//バトルは演出なのでこれより下の処理を実行しなくて良い
		if(_currentAppStateName == RoomState.GameStateName){
			return;
		}

		// The lock state says which axis the current drag took: horizontal enables sideways
		// movement of the outer view and disables the three inner lists, vertical does the
		// opposite.
		if(_scrView.lockState == UIScrollView.LockState.Horizontal){
			ResetScrollBar(panels);
			if(Utility.IsLowSpecDevice()){
				_scrView.customMovement = new UnityEngine.Vector2(0.2f, 0);
			}else{
				_scrView.customMovement = new UnityEngine.Vector2(1, 0);
			}
			_pannelList[0].scrView.enabled = false;
			_pannelList[1].scrView.enabled = false;
			_pannelList[2].scrView.enabled = false;
		}

		if(_scrView.lockState == UIScrollView.LockState.Vertical){
			_scrView.customMovement = new UnityEngine.Vector2(0, 0);
			_pannelList[0].scrView.enabled = true;
			_pannelList[1].scrView.enabled = true;
			_pannelList[2].scrView.enabled = true;
		}

		// Checked last so it overrides both lock branches: an open item or equipment detail, or a
		// second finger, stops both outer and inner scrolling for this frame.
		bool isMultiTouch = UnityEngine.Input.touchCount > 1;

		if (RoomViewController.GetInstance().IsItemDetailOpen() || RoomViewController.GetInstance().IsEquipmentDetailOpen() || isMultiTouch)
		{
			ResetScrollBar(panels);
			_scrView.customMovement = new UnityEngine.Vector2(0, 0);

			_pannelList[0].scrView.enabled = false;
			_pannelList[1].scrView.enabled = false;
			_pannelList[2].scrView.enabled = false;
		}
	}

	public bool IsDragg()
	{
		// Uses UnityEngine.Object's bool conversion, so a missing or destroyed scroll view reads
		// as not dragging.
		return _scrView && _scrView.isDragging;
	}
	
	private void OnTouchStart(){
		// Records when the touch began; OnDragFinished compares against this time to choose
		// between the short and the long swipe threshold.
		_startTime = UnityEngine.Time.realtimeSinceStartup;
		RoomViewController.GetInstance().RemoveGuide(true);

		if (IsDragg()){
			return;
		}

		if(_isMove){
			return;
		}
		_scrView.enabled = true;
	}

	/// <summary>
	/// Restarts the flick timer only when no item detail, equipment detail, skill window or player
	/// status window is open.
	/// </summary>
	private void OnTouchEnded(){
		if(RoomViewController.GetInstance().IsItemDetailOpen()){
			return;
		}

		if(RoomViewController.GetInstance().IsEquipmentDetailOpen()){
			return;
		}

		if(DialogController.GetInstance().IsCommonSkillWindowOpen()){
			return;
		}

		if(DialogController.GetInstance().IsCommonPlayerStatusWindowOpen()){
			return;
		}
		_startTime = UnityEngine.Time.realtimeSinceStartup;
	}

	public void ResetFlick(){
		// Restarts the flick timer so the next drag is measured as a fresh, fast flick.
		_startTime = UnityEngine.Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Picks up the shared player view, finds its weapon and shield child objects by name for later
	/// show and hide calls, and dresses it from the saved equipment.
	/// </summary>
	public void AddPlayer()
	{
		_playerView = RoomViewController.GetInstance().GetPlayerView();

		if(!_isDungeonDetail){
			_playerView.SetRenderQueue(DEFAULT_PLAYER_RENDER_QUEUE);
		}else{
			_playerView.SetRenderQueue(DUNGEON_DETAIL_PLAYER_RENDER_QUEUE);
		}

		// Only direct children of the parts root are checked; the names must match "Wepon" and
		// "Shield" exactly, or _weaponObj and _shieldObj stay null.
		foreach(UnityEngine.Transform child in _playerView.GetSSPartsRoot().gameObject.transform){
			UnityEngine.GameObject childObj = child.gameObject;
			if(childObj.name == "Wepon"){
				_weaponObj = childObj;
			}

			if(childObj.name == "Shield"){
				_shieldObj = childObj;
			}
		}

		//======================Idleアニメーション Start=================
		_currentAnim = PlayerView.eAnim.Idle.ToString();

		// Idle is played once (playTimes 1), and the index is kept to patch its end frame.
		int idleIndex = _playerView.GetSSPartsRoot().AnimationGetIndexNo(_currentAnim);
		_playerView.GetSSPartsRoot().AnimationPlay(
			idleIndex, 
			1,
			-1, 0.0f, 
			Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, 
			string.Empty, 
			int.MinValue, 
			string.Empty, 
			int.MaxValue);
		// The real end frame is saved before being forced to 1, so ResetFrameEnd and
		// OnShowPlayerStatus can put it back.
		_playerIdleEndFrame = _playerView.GetSSPartsRoot().ListInformationPlay[idleIndex].FrameEnd;
		//待機アニメーションの終了フレームを1にする
		_playerView.GetSSPartsRoot().ListInformationPlay[idleIndex].FrameEnd = 1;
		//======================Idleアニメーション End=================

		//プレイヤー着せ替え
		SaveData.PlayerParams playerParams = SaveDataManager.GetInstance().PlayerParams;
		// The four saved IDs are applied with isInit true, so the first stat display shows no
		// up-arrows.
		string weaponID = playerParams.weapon;
		string shieldID = playerParams.shield;
		string armorID = playerParams.armor;
		string helmetID = playerParams.helmet;

		//初期装備にあわせて再設定
		ChangePlayerEquipment(weaponID, shieldID, armorID, helmetID, InventoryItemViewBtns.eItemType.None, 0, true);
	}

	/// <summary>
	/// Skipped in the game state, where AddPlayer never ran and _playerView is not set.
	/// </summary>
	private void ResetFrameEnd(){
		if(_currentAppStateName == RoomState.GameStateName){
			return;
		}

		_playerView.GetSSPartsRoot().FunctionPlayEnd = null;

		int idleIndex = _playerView.GetSSPartsRoot().AnimationGetIndexNo(PlayerView.eAnim.Idle.ToString());
		_playerView.GetSSPartsRoot().ListInformationPlay[idleIndex].FrameEnd = _playerIdleEndFrame;
		_playerView.GetSSPartsRoot().AnimationPlay(
			idleIndex, 
			0, // 無限ループ
			-1, 0.0f, 
			Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, 
			string.Empty, 
			int.MinValue, 
			string.Empty, 
			int.MaxValue);

		if(!_isDungeonDetail){
			// On leaving, the non-dungeon player goes to queue 3100, not
			// DEFAULT_PLAYER_RENDER_QUEUE.
			_playerView.SetRenderQueue(3100);
		}else{
			_playerView.SetRenderQueue(DUNGEON_DETAIL_PLAYER_RENDER_QUEUE);
		}
	}

	/// <summary>
	/// プレイヤーアニメーションを再生させる
	/// </summary>
	/// <param name="anim">アニメーション</param>
	/// <param name="playTimes">再生回数</param>
	public void PlayPlayerAnimation(PlayerView.eAnim anim, int playTimes){
		// Does nothing in the game state. Errors are caught and logged, so a missing weapon or
		// shield object does not stop the caller.
		if(_currentAppStateName == RoomState.GameStateName){
			return;
		}
		try{
			if(_playerView != null){
				Script_SpriteStudio_PartsRoot ssPartsRoot = _playerView.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
				if(ssPartsRoot != null){
					_currentAnim = anim.ToString();

					// The Victory_BigWepon animation hides the one-handed weapon and shield; every
					// other animation shows them again.
					if(_currentAnim == PlayerView.eAnim.Victory_BigWepon.ToString()){
						_weaponObj.SetActive(false);
						_shieldObj.SetActive(false);
					}else{
						_weaponObj.SetActive(true);
						_shieldObj.SetActive(true);
					}

					// While the big reward dialog is active, only the weapon and shield visibility
					// changes; no animation starts and no end callback is set.
					if(!DialogController.GetInstance().dialogUI.IsBigRewardActive()){
						//アニメーション再生
						int idleIndex = ssPartsRoot.AnimationGetIndexNo(_currentAnim);
						ssPartsRoot.AnimationPlay(
							idleIndex, 
							playTimes,
							-1, 0.0f, 
							Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, 
							string.Empty, 
							int.MinValue, 
							string.Empty, 
							int.MaxValue);
						// When the animation ends, CallbackPlayEnd returns the player to an idle
						// pose and hides the stat and skill cues.
						ssPartsRoot.FunctionPlayEnd = CallbackPlayEnd;
					}
				}else{
					Debug.LogWarning("InventoryView PlayPlayerAnimation ssPartsRoot is null.");
				}
			}else{
				Debug.LogWarning("InventoryView PlayPlayerAnimation _playerView is null.");
			}
		}catch(Exception e){
			Debug.LogError("InventoryView PlayPlayerAnimation e:" + e);
		}
	}

	/// <summary>
	/// 両手持ちの武器から片手持ちに戻す
	/// </summary>
	public void RemoveBigWeapon(){
		// Clears any pending end callback and plays Idle once; it leaves the active state of the
		// weapon and shield objects unchanged.
		if(_playerView != null){
			Script_SpriteStudio_PartsRoot ssPartsRoot = _playerView.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
			if(ssPartsRoot != null){
				ssPartsRoot.FunctionPlayEnd = null;
				int idleIndex = ssPartsRoot.AnimationGetIndexNo(PlayerView.eAnim.Idle.ToString());
				ssPartsRoot.AnimationPlay(
					idleIndex, 
					1,
					-1, 0.0f, 
					Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, 
					string.Empty, 
					int.MinValue, 
					string.Empty, 
					int.MaxValue);
			}else{
				Debug.LogError("InventoryView RemoveBigWeapon ssPartsRoot is null.");
			}
		}else{
			Debug.LogError("InventoryView RemoveBigWeapon _playerView is null.");	
		}
	}

	/// <summary>
	/// Clears itself first so it runs once per PlayPlayerAnimation call, then plays a single idle,
	/// two-handed after Victory_BigWepon. The cursors and skill icon are hidden even when the
	/// player view is missing; true is returned in every case.
	/// </summary>
	private bool CallbackPlayEnd(UnityEngine.GameObject ObjectControl){
		if(_playerView != null){
			Script_SpriteStudio_PartsRoot ssPartsRoot = _playerView.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
			if(ssPartsRoot != null){
				ssPartsRoot.FunctionPlayEnd = null;
				int idleIndex = ssPartsRoot.AnimationGetIndexNo(PlayerView.eAnim.Idle.ToString());
				if(_currentAnim == PlayerView.eAnim.Victory_BigWepon.ToString()){
					idleIndex = ssPartsRoot.AnimationGetIndexNo(PlayerView.eAnim.Idle_TwoHand.ToString());
				}
				ssPartsRoot.AnimationPlay(
					idleIndex, 
					1,
					-1, 0.0f, 
					Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, 
					string.Empty, 
					int.MinValue, 
					string.Empty, 
					int.MaxValue);
			}else{
				Debug.LogError("InventoryView CallbackPlayEnd ssPartsRoot is null.");
			}
		}else{
			Debug.LogError("InventoryView CallbackPlayEnd _playerView is null.");
		}
		attkUpCursor.SetActive(false);
		defUpCursor.SetActive(false);
		skillIcon.SetActive(false);
		return true;
	}

	/// <summary>
	/// Dresses the player model through GamePlayer, refreshes the stat labels, then shows or hides
	/// the shield.
	/// </summary>
	public void ChangePlayerEquipment(string wp, string sh, string ar, string hl, InventoryItemViewBtns.eItemType etype, int enhanceLevel = 0, bool isInit = false)
	{
		_gamePlayer.UpdatePlayerEquipments(wp, sh, ar, hl);
		PlayerEquipments eqp = _gamePlayer.playerEquipments;
		_playerView.ChangePlayerEquipment(eqp);


		// Stats and skill cues are updated before shield visibility. The shield is shown when all
		// four IDs end in _999, hidden when only the shield is Shield_999, and shown in every
		// other case.
		UpdatePlayerParamsView(wp, sh, ar, hl, etype, enhanceLevel, isInit);

		//Weapon、Shield、Armor、Helmet
		if(wp == "Weapon_999" && sh == "Shield_999" && ar == "Armor_999" && hl == "Helmet_999"){
			_shieldObj.SetActive(true);
		}else if(sh == "Shield_999"){
			_shieldObj.SetActive(false);
		}else{
			_shieldObj.SetActive(true);
		}
	}

	/// <summary>
	/// Sums attack and defence, flags a skill effect for the slot named by etype, and rebuilds the
	/// legend icon. etype None (as in AddPlayer) leaves the skill icon untouched.
	/// </summary>
	public void UpdatePlayerParamsView(string wp, string sh, string ar, string hl, InventoryItemViewBtns.eItemType etype, int enhanceLevel = 0, bool isInit = false){
		int playerBaseAtk = 0;
		int playerBaseDef = 0;

		//スキル
		bool isSkill = false;
		// A weapon counts as a skill item only if enhanceLevel reaches at least one of its unlock
		// levels, e.g. levels {5, 10} with enhanceLevel 7 matches at 5. Shield, armor and helmet
		// need only hasSkill and a matching or Special etype.
		EquipmentsMasterData weaponMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(wp);
		if(weaponMasterData.hasSkill){
			if(etype == InventoryItemViewBtns.eItemType.Weapon || etype == InventoryItemViewBtns.eItemType.Special){
				for(int i = 0 ; i < weaponMasterData.skillNum ; i ++){
					if(enhanceLevel >= weaponMasterData.skillUnlockLevels[i]){
						isSkill = true;
						break;
					}
				}
			}
		}
		// The numbers come from the equipped data held by UserItemsManager for each slot, not from
		// the IDs passed in.
		playerBaseAtk += UserItemsManager.GetInstance().GetEquipedData("weapon").atk;
		playerBaseDef += UserItemsManager.GetInstance().GetEquipedData("weapon").def;

		EquipmentsMasterData shieldMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(sh);
		if(shieldMasterData.hasSkill){
			if(etype == InventoryItemViewBtns.eItemType.Shield || etype == InventoryItemViewBtns.eItemType.Special){
				isSkill = true;
			}
		}
		playerBaseAtk += UserItemsManager.GetInstance().GetEquipedData("shield").atk;
		playerBaseDef += UserItemsManager.GetInstance().GetEquipedData("shield").def;

		EquipmentsMasterData armorMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(ar);
		if(armorMasterData.hasSkill){
			if(etype == InventoryItemViewBtns.eItemType.Armor || etype == InventoryItemViewBtns.eItemType.Special){
				isSkill = true;
			}
		}
		playerBaseAtk += UserItemsManager.GetInstance().GetEquipedData("armor").atk;
		playerBaseDef += UserItemsManager.GetInstance().GetEquipedData("armor").def;

		EquipmentsMasterData helmetMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(hl);
		if(helmetMasterData.hasSkill){
			if(etype == InventoryItemViewBtns.eItemType.Helmet || etype == InventoryItemViewBtns.eItemType.Special){
				isSkill = true;
			}
		}
		playerBaseAtk += UserItemsManager.GetInstance().GetEquipedData("helmet").atk;
		playerBaseDef += UserItemsManager.GetInstance().GetEquipedData("helmet").def;

		// Totals are the level-1 base status plus all four equipped slots.
		InGameExpTableInfo playerExpInfo1 = InGamePlayerStatusMaster.GetInstance().GetPlayerStatusWithLevel(1);
		int currentAtk = playerExpInfo1.atk + playerBaseAtk;
		int currentDef = playerExpInfo1.def + playerBaseDef;

		// An arrow appears only when a value rose since the previous call and this is not an init
		// call; e.g. old attack 120 and new 135 shows the attack arrow.
		if(currentAtk > _oldAtk && isInit == false){
			attkUpCursor.SetActive(true);
		}else{
			attkUpCursor.SetActive(false);
		}

		if(currentDef > _oldDef && isInit == false){
			defUpCursor.SetActive(true);
		}else{
			defUpCursor.SetActive(false);
		}

		playerAtkLb.text = currentAtk.ToString();
		playerDefLb.text = currentDef.ToString();
		// Saved so the next equipment change can be compared against what is shown now.
		_oldAtk = currentAtk;
		_oldDef = currentDef;

		if(etype != InventoryItemViewBtns.eItemType.None){
			//スキル付きアイテムに変更
			if(isSkill){
				//スキルエフェクト再生
				AddSkillIconEffect();
			}else{
				skillIcon.SetActive(false);
			}
		}

		//伝説アイテム
		if(_legendIconObj != null){
			// Any earlier legend icon is destroyed first, so at most one exists under the player
			// at a time.
			UnityEngine.Object.Destroy(_legendIconObj);
			_legendIconObj = null;
		}

		// Only the weapon's legend flag counts; the sprite name is the weapon ID plus "_Icon".
		if(weaponMasterData.isLegend){
			_legendIconObj = NGUITools.AddChild(RoomViewController.GetInstance().GetPlayerObj(), _legendIconPref);
			_legendIconObj.GetComponentsInChildren<UISprite>()[0].spriteName = wp + "_Icon";
		}
	}

	/// <summary>
	/// Hides both up-arrows without touching the skill icon.
	/// </summary>
	public void HideForceCursor(){
		attkUpCursor.SetActive(false);
		defUpCursor.SetActive(false);
	}

	/// <summary>
	/// Shows the skill icon and restarts all its position tweens and the alpha tweens in group 0
	/// from the beginning.
	/// </summary>
	public void AddSkillIconEffect()
	{
		skillIcon.SetActive(true);
		TweenPosition[] tps = skillIcon.GetComponentsInChildren<TweenPosition>();
		if(tps != null){
			foreach(TweenPosition tp in tps){
				tp.enabled = true;
				tp.ResetToBeginning();
				tp.PlayForward();
			}
		}

		TweenAlpha[] tas = skillIcon.GetComponentsInChildren<TweenAlpha>();
		if(tas != null){
			foreach(TweenAlpha ta in tas){
				// Alpha tweens in other groups are left as they are.
				if(ta.tweenGroup == 0){
					ta.enabled = true;
					ta.ResetToBeginning();
					ta.PlayForward();
				}
			}	
		}
	}

	/// <summary>
	/// The close callback runs only after StartInventory has finished and while no swipe is moving;
	/// a press during a swipe is logged and dropped.
	/// </summary>
	public void OnClose()
	{
		if(_onPressCloseButtonCallback != null && 
		   _isInitView == true && 
		   _isMove == false)
		{
			_onPressCloseButtonCallback();
		}else{
			if(_isMove == true){
				Debug.LogError("InventoryView OnClose _isMove:" + _isMove);
			}
		}
	}

	//===================サブコルーチン処理　Start===============================
	private IEnumerator StartInventory()
	{
		// Gives the list views a short delay before the stock count is read and the inner lists
		// are enabled.
		yield return new UnityEngine.WaitForSeconds(0.1f);

		UpdateTotalItemNum(stockLb, currentIndex, _isUsePako);

		_pannelList[0].scrView.enabled = true;
		_pannelList[1].scrView.enabled = true;
		_pannelList[2].scrView.enabled = true;

		if(_currentAppStateName != RoomState.GameStateName){
			playerGameView.SetActive(true);
			AddPlayer();
			playerAtkLb.enabled = true;
			playerDefLb.enabled = true;
			cursorPannel.SetActive(true);
		}else{
			itemSelect.SetActive(true);
		}
		// From here on OnClose accepts the close button.
		_isInitView = true;
	}
		
	/// <summary>
	/// Tweens the outer panel and its clip offset to dx over 0.2 seconds, blocking drags and
	/// flagging _isMove until OnCompletePanelMove runs.
	/// </summary>
	private void movePanelTo(float dx)
	{
		_scrView.enabled = false;
		_isMove = true;

		//主画面でスワイプしたとき表示しているスクロールビューのacrossXをリセットする
		if (_oldIndex != currentIndex)
		{
			// After a page change, each inner SpringPanel's x target moves to its page's new x, so
			// a running spring does not pull a list back to its old column.
			for (int i = 0; i < _pannelList.Count; i++)
			{
				if (_pannelList[i].scrView.gameObject.GetComponent<SpringPanel>() != null)
				{
					UnityEngine.Vector3 tg = _pannelList[i].scrView.gameObject.GetComponent<SpringPanel>().target;
					_pannelList[i].scrView.gameObject.GetComponent<SpringPanel>().target = new UnityEngine.Vector3(_pannelList[i].x, tg.y, tg.z);
				}
			}
		}
		InventoryItemView[]    iiview = null;
		InventoryWeaponView[]  iwview = null;
		InventoryProtectionView[]  ipview = null;
		iiview = panels[0].GetComponentsInChildren<InventoryItemView>();
		iwview = panels[1].GetComponentsInChildren<InventoryWeaponView>();
		ipview = panels[2].GetComponentsInChildren<InventoryProtectionView>();
		// Each list root is nudged to y 0.01 for the tween; OnCompletePanelMove sets it back to 0.
		iiview[0].gameObject.transform.localPosition = new UnityEngine.Vector3(0, 0.01f, 0);
		iwview[0].gameObject.transform.localPosition = new UnityEngine.Vector3(0, 0.01f, 0);
		ipview[0].gameObject.transform.localPosition = new UnityEngine.Vector3(0, 0.01f, 0);

		float targetX = dx;
		float scrollTime = 0.2f;
		// Moves the panel from its current x to dx; only this tween carries the completion
		// callback, so OnCompletePanelMove runs once per move.
		iTween.ValueTo(gameObject, iTween.Hash("from", _scrView.panel.transform.localPosition.x, "to", targetX, "time", scrollTime, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdatePanelPosCallBack", "oncomplete", "OnCompletePanelMove", "oncompleteparams", string.Empty, "easetype", iTween.EaseType.easeOutQuad));
		// Starts from the negated clip offset because UpdatePanelClipPos stores -x; moving the
		// panel and the clip offset together keeps the visible window fixed on screen.
		iTween.ValueTo(gameObject, iTween.Hash("from", -_scrView.panel.clipOffset.x, "to", targetX, "time", scrollTime, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdatePanelClipPosCallBack", "oncompleteparams", string.Empty, "easetype", iTween.EaseType.easeOutQuad));
	}
		
	//スワイプ終了
	private void OnCompletePanelMove()
	{
		// Ignored while this component is disabled or when no outer view exists.
		if(!enabled)
			return;

		if(_scrView == null){
			return;
		}

		// Clears the lock so the next drag can choose its axis again, and re-enables every scroll
		// view disabled during the move.
		_scrView.lockState = UIScrollView.LockState.None;
		_scrView.enabled = true;

		if(_pannelList.Count != 0){
			_pannelList[0].scrView.enabled = true;
			_pannelList[1].scrView.enabled = true;
			_pannelList[2].scrView.enabled = true;
		}

		_isMove = false;

		InventoryItemView[]    iiview = null;
		InventoryWeaponView[]  iwview = null;
		InventoryProtectionView[]  ipview = null;
		iiview = panels[0].GetComponentsInChildren<InventoryItemView>();
		iwview = panels[1].GetComponentsInChildren<InventoryWeaponView>();
		ipview = panels[2].GetComponentsInChildren<InventoryProtectionView>();
		// Undoes the 0.01 nudge from movePanelTo.
		iiview[0].gameObject.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
		iwview[0].gameObject.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
		ipview[0].gameObject.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);

		// With a detail window open or a detail press pending, the page is not finalised and
		// _oldIndex stays behind, so a later completion still sees the change.
		if(RoomViewController.GetInstance().IsItemDetailOpen() || RoomViewController.GetInstance().IsEquipmentDetailOpen()){
			return;
		}

		//スワイプ中に装備アイテム詳細を呼び出された場合は何もしない
		if(RoomViewController.GetInstance().itemDetailPressState != RoomViewController.eItemDetailPress.NONE){
			return;
		}

		// Drag IDs are reset even on a snap back with no page change, which returns just below.
		ResetScrollViewDragID(panels);

		//ピタっと位置を戻す
		if(_oldIndex == currentIndex){
			return;
		}

		// Panels and colliders are placed at their list x, which is where the finished tween
		// expects them, and inner clip offsets are zeroed.
		for(int i = 0; i < _pannelList.Count; i++){
			_pannelList[i].pannelObject.transform.localPosition = new UnityEngine.Vector3(_pannelList[i].x, 0, 0);
			_pannelList[i].collider.transform.localPosition = new UnityEngine.Vector3(_pannelList[i].x, -35, 50);
			UnityEngine.Vector2 offset = _pannelList[i].scrView.panel.clipOffset;
			offset.x = 0.0f;
			offset.y = 0.0f;
			_pannelList[i].scrView.panel.clipOffset = offset;
		}

		// Every page's scroll position is reset and its contents rebuilt, so each page starts from
		// the top after a page change.
		if(_oldIndex != currentIndex){
			//スワイプ後にスクロール位置をリセットする
			iiview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			iiview[0].UpdateScrollContents();

			iwview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			iwview[0].UpdateScrollContents();

			ipview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			ipview[0].UpdateScrollContents();
		}

		//重いデバイスの場合は左右スワイプ後に表示外のパネルを非アクティブにする
		if(currentIndex == 1){
			// Each page's button icons name its neighbours, and on low-spec devices the two hidden
			// lists have their children deactivated.
			leftBtnIcon.text = _btnIconNames[currentIndex];
			rightBtnIcon.text = _btnIconNames[2];
			if(Utility.IsLowSpecDevice()){
				iwview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				ipview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
			}
		}
		if(currentIndex == 2){
			leftBtnIcon.text = _btnIconNames[currentIndex];
			rightBtnIcon.text = _btnIconNames[0];
			if(Utility.IsLowSpecDevice()){
				iiview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				iwview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
			}
		}
		if(currentIndex == 3){
			leftBtnIcon.text = _btnIconNames[0];
			rightBtnIcon.text = _btnIconNames[1];
			if(Utility.IsLowSpecDevice()){
				iiview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				ipview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
			}
		}

		// Pages 1..3 map to _titleName slots 0..2; the background is then resized to the printed
		// title.
		titleLb.text = _titleName[currentIndex - 1];
		UpdateTitleBgWidth();
		UpdateSotedItemName();
		UpdateTotalItemNum(stockLb, currentIndex, _isUsePako);
		UpdatePageNavi(currentIndex);
		// Leaving the items page for the first time, while the saved soko_detail guide value is 0,
		// swaps the swipe guide for the detail guide and sets the saved soko_swipe value to 1.
		if(currentIndex != 1 && 
		   SaveDataManager.GetInstance().PlayerParams.guide["soko_detail"] == 0 && 
		   _isShowPressLongGuide == true){
			RoomViewController.GetInstance().RemoveGuide(false, false);
			RoomViewController.GetInstance().AddGuide(RoomViewController.eGuide.SOKO_DETAIL);
			SaveDataManager.GetInstance().PlayerParams.guide["soko_swipe"] = 1;
			_isShowPressLongGuide = false;
		}

		//レアリティソートを再度処理する必要のある場合
		ReloadSort();
		// ReloadSort above reads _oldIndex, so it reloads the page just left; only now does
		// _oldIndex follow currentIndex.
		_oldIndex = currentIndex;
	}

	/// <summary>
	/// Sizes the title background to the label's printed width plus 10 units.
	/// </summary>
	private void UpdateTitleBgWidth(){
		UnityEngine.Vector2 size = titleLb.printedSize;
		titleLbBg.width = (int)size.x + 10;
	}

	/// <summary>
	/// ウィンドウ左右スワイプ時のスクロールビューのコンテンツ更新　低スペック端末のみ有効
	/// </summary>
	/// <param name="isBoth">If set to <c>true</c> is both.</param>
	/// <param name="isLeft">If set to <c>true</c> is left.</param>
	private void UpdateBothSideScrollPanelContents(bool isBoth = false, bool isLeft = false){
		//負荷軽減処理の有効化、母数の少ないカテゴリのスクロールビュー更新をスワイプ時に行う
		if(!Utility.IsLowSpecDevice()){
			return;
		}

		InventoryItemView[]    iiview = null;
		InventoryWeaponView[]  iwview = null;
		InventoryProtectionView[]  ipview = null;

		iiview = panels[0].GetComponentsInChildren<InventoryItemView>();
		iwview = panels[1].GetComponentsInChildren<InventoryWeaponView>();
		ipview = panels[2].GetComponentsInChildren<InventoryProtectionView>();

		// Called before currentIndex changes, on low-spec devices only, to rebuild the page a
		// swipe will reveal: OnLeft passes isLeft false, so from page 1 the weapon list (page 3)
		// refreshes; OnRight passes isLeft true, so from page 1 the protection list (page 2)
		// refreshes. isBoth refreshes both neighbours.
		if(currentIndex == 1){
			//スワイプ後にスクロール位置をリセットする
			if(isBoth){
				ipview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				ipview[0].UpdateScrollContents();
				iwview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iwview[0].UpdateScrollContents();
			}else{
				if(isLeft){
					ipview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					ipview[0].UpdateScrollContents();
				}else{
					iwview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					iwview[0].UpdateScrollContents();					
				}
			}
		}
		if(currentIndex == 2){
			//スワイプ後にスクロール位置をリセットする
			if(isBoth){
				iwview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iwview[0].UpdateScrollContents();
				iiview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iiview[0].UpdateScrollContents();
			}else{
				if(isLeft){
					iwview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					iwview[0].UpdateScrollContents();
				}else{
					iiview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					iiview[0].UpdateScrollContents();					
				}
			}
		}
		if(currentIndex == 3){
			//スワイプ後にスクロール位置をリセットする
			if(isBoth){
				iiview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iiview[0].UpdateScrollContents();
				ipview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				ipview[0].UpdateScrollContents();
			}else{
				if(isLeft){
					iiview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					iiview[0].UpdateScrollContents();
				}else{
					ipview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					ipview[0].UpdateScrollContents();					
				}
			}
		}
	}
	/// <summary>
	/// Returns while the component is disabled; the clip callback below has no such check.
	/// </summary>
	private void tweenOnUpdatePanelPosCallBack(float newValue)
	{
		if (!enabled){
			return;
		}
		UpdatePanelPos(newValue);
	}
		
	private void tweenOnUpdatePanelClipPosCallBack(float newValue)
	{
		UpdatePanelClipPos(newValue);
	}

	/// <summary>
	/// y is always -45, so only x follows the tween.
	/// </summary>
	private void UpdatePanelPos(float targetX)
	{
		UnityEngine.Vector3 position = new UnityEngine.Vector3( targetX, -45, 0);
		//ビューのスワイプ位置を設定
		if(_scrView != null){
			_scrView.panel.transform.localPosition = position;
		}
	}

	private void UpdatePanelClipPos(float targetX)
	{
		UnityEngine.Vector3 position = new UnityEngine.Vector3( targetX, -45, 0);
		if(_scrView != null){
			UnityEngine.Vector2 offset = _scrView.panel.clipOffset;
			// The clip offset moves opposite to the panel: a target of 640 puts the panel at x 640
			// and the clip offset at -640.
			offset.x = position.x * -1;
			_scrView.panel.clipOffset = offset;
		}
	}

	/// <summary>
	/// Brings the right-hand page into view: currentIndex goes down with wrap (1 becomes 3), the
	/// leftmost list entry moves to the right end, and the panel x falls by perDistance.
	/// </summary>
	public void OnLeft(){
		if(UnityEngine.Input.touchCount > 1){
			Debug.LogWarning("InventoryView OnLeft Input.touchCount:" + UnityEngine.Input.touchCount);
			return;
		}

		// Returns early on multi-touch, before initialisation, when disabled, while dragging, or
		// during a detail press.
		if(RoomState.GetInstance().GetCurrentSubState() == null || _pannelList == null){
			Debug.LogWarning("InventoryView OnLeft (GetCurrentSubState() == null):" + 
				(RoomState.GetInstance().GetCurrentSubState() == null) + " (_pannelList == null):" + (_pannelList == null));
			return;
		}

		if(!enabled){
			return;
		}

		if(_isDrag){
			return;
		}

		if(RoomViewController.GetInstance().itemDetailPressState != RoomViewController.eItemDetailPress.NONE){
			return;
		}

		// Refreshed before the index changes, so the helper sees the page being left.
		UpdateBothSideScrollPanelContents();

		RoomViewController.GetInstance().globalScrollState = RoomViewController.eGlobalScrollState.ACTIVE;
		UnityEngine.GameObject g = null;
		UnityEngine.GameObject g2 = null;
		//カーソルを前へ戻す
		currentIndex -= 1;
		if(currentIndex < 1){
			currentIndex = MAX_PANNEL_NUM;
		}
		// The moved entry goes one perDistance beyond the rightmost, e.g. list x {-640, 0, 640}
		// becomes {0, 640, 1280} with the centre at 640.
		float dx = _pannelList[_pannelList.Count - 1].x + perDistance;
		g = _pannelList[0].pannelObject;
		g2 = _pannelList[0].collider;
		_pannelList.RemoveAt(0);

		PannelInfo pInfo = new PannelInfo();
		pInfo.pannelObject = g;
		pInfo.collider = g2;
		pInfo.x = dx;
		pInfo.scrView = g.GetComponent<UIScrollView>();
		_pannelList.Add(pInfo);

		// With the panel at -perDistance, the page at +perDistance comes under the fixed clip
		// window.
		_currentPannelX -= perDistance;

		movePanelTo(_currentPannelX);

		//スワイプSE
		DRAudioManager.GetInstance().PlaySE("system_swipe");
	}

	/// <summary>
	/// Mirror of OnLeft: currentIndex goes up with wrap (3 becomes 1), the rightmost entry moves to
	/// the front at one perDistance left of the first, and the panel x rises by perDistance.
	/// </summary>
	public void OnRight(){
		if(UnityEngine.Input.touchCount > 1){
			Debug.LogWarning("InventoryView OnRight Input.touchCount:" + UnityEngine.Input.touchCount);
			return;
		}

		if(RoomState.GetInstance().GetCurrentSubState() == null || _pannelList == null){
			Debug.LogWarning("InventoryView OnRight (GetCurrentSubState() == null):" + 
				(RoomState.GetInstance().GetCurrentSubState() == null) + " (_pannelList == null):" + (_pannelList == null));
			return;
		}

		if(!enabled){
			return;
		}

		if(_isDrag){
			return;
		}

		if(RoomViewController.GetInstance().itemDetailPressState != RoomViewController.eItemDetailPress.NONE){
			return;
		}

		// isLeft true makes the helper rebuild the page on the left, which this swipe brings in.
		UpdateBothSideScrollPanelContents(false, true);

		RoomViewController.GetInstance().globalScrollState = RoomViewController.eGlobalScrollState.ACTIVE;
		UnityEngine.GameObject g = null;
		UnityEngine.GameObject g2 = null;
		//カーソルを次へ送る
		currentIndex += 1;
		if( currentIndex > MAX_PANNEL_NUM){
			currentIndex = 1;
		}
		// E.g. list x {-640, 0, 640} becomes {-1280, -640, 0}; the old last entry is inserted at
		// the front before the duplicate at the end is removed.
		float dx = _pannelList[0].x - perDistance;
		g = _pannelList[_pannelList.Count - 1].pannelObject;
		g2 = _pannelList[_pannelList.Count - 1].collider;

		PannelInfo pInfo = new PannelInfo();
		pInfo.pannelObject = g;
		pInfo.collider = g2;
		pInfo.x = dx;
		pInfo.scrView = g.GetComponent<UIScrollView>();

		_pannelList.Insert(0, pInfo);
		_pannelList.RemoveAt(_pannelList.Count - 1);

		_currentPannelX += perDistance;

		movePanelTo(_currentPannelX);

		//スワイプSE
		DRAudioManager.GetInstance().PlaySE("system_swipe");
	}

	//ドラッグ開始時のスクロールビューのイベント
	public void OnDragStart(){
		// Any open small item message is closed as soon as a drag starts.
		DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
	}

	//スクロールビューのアニメーション中
	private void OnMove(UIPanel panel){
	}

	//ドラッグが終了したときのスクロールビューのイベント
	public void OnDragFinished(){
		//縦スクロール中は元の位置に戻す
		if(_scrView.lockState == UIScrollView.LockState.Vertical){
			// A vertical drag never changes page; the outer panel is tweened back to its current
			// x.
			movePanelTo(_currentPannelX);
			return;
		}

		// A page change needs the current touch and IsEnabledChangePage; otherwise nothing moves
		// here.
		if (UICamera.currentTouch != null && IsEnabledChangePage())
		{
			UnityEngine.Vector2 delta = UICamera.currentTouch.totalDelta;

			float non_flick_time = 1.0f;
			float compare = delta.x;

			// Within 1 second of the touch start, 20 units of horizontal travel turn the page;
			// after that 320 are needed. E.g. 50 to the right after 0.4 s calls OnRight, while the
			// same drag after 1.5 s snaps back.
			if((UnityEngine.Time.realtimeSinceStartup - _startTime) <= non_flick_time)
			{
				float panSwipeLength = 20.0f;
				if(compare > panSwipeLength){
					OnRight();
				}else if(compare < -panSwipeLength){
					OnLeft();
				}else{
					movePanelTo( _currentPannelX );
				}
			}else{
				float flickSwipeLength = 320.0f;
				if(compare > flickSwipeLength){
					OnRight();
				}else if(compare < -flickSwipeLength){
					OnLeft();
				}else{
					movePanelTo( _currentPannelX );
				}
			}
		}
	}

	/// <summary>
	/// Sorts only the list of the visible page and shows the resulting sort name; blocked on
	/// multi-touch, during a swipe or when disabled.
	/// </summary>
	public void OnSortItem(){
		if(UnityEngine.Input.touchCount > 1){
			Debug.LogWarning("InventoryView OnSortItem Input.touchCount:" + UnityEngine.Input.touchCount);
			return;
		}

		if(_isMove){
			Debug.LogWarning("InventoryView OnSortItem _isMove:" + _isMove);
			return;
		}

		if(!enabled){
			return;
		}

		DRAudioManager.GetInstance().PlaySE("system_button_possitive");

		string sortedItemName = string.Empty;

		// Page numbers map to panels as 1 items, 3 weapons, 2 protection.
		if(currentIndex == 1){
			//ソートの動作
			InventoryItemView[] iiview  = panels[0].GetComponentsInChildren<InventoryItemView>();
			sortedItemName = iiview[0].SortItem();
			iiview[0].UpdateItemView();
		}
		if(currentIndex == 3){
			//ソートの動作
			InventoryWeaponView[]  iwview = panels[1].GetComponentsInChildren<InventoryWeaponView>();
			sortedItemName = iwview[0].SortItem();
			iwview[0].UpdateItemView();
		}

		if(currentIndex == 2){
			//ソートの動作
			InventoryProtectionView[]  ipview = panels[2].GetComponentsInChildren<InventoryProtectionView>();
			sortedItemName = ipview[0].SortItem();
			ipview[0].UpdateItemView();
		}

		sortLb.text = sortedItemName;
	}

	/// <summary>
	/// Applies a pending sort reload to the page recorded in _oldIndex, then clears the request.
	/// </summary>
	public void ReloadSort(){
		if(_reloadSortRequest){
			if(_oldIndex == 1){
				InventoryItemView iiview  = panels[0].GetComponentInChildren<InventoryItemView>();
				iiview.UpdateItemView();
			}
			if(_oldIndex == 3){
				InventoryWeaponView  iwview = panels[1].GetComponentInChildren<InventoryWeaponView>();
				iwview.UpdateItemView();
			}

			if(_oldIndex == 2){
				InventoryProtectionView  ipview = panels[2].GetComponentInChildren<InventoryProtectionView>();
				ipview.UpdateItemView();
			}
			_reloadSortRequest = false;
			Debug.Log("InventoryView ReloadSort _oldIndex:" + _oldIndex);
		}
	}

	public void UpdateSotedItemName(){
		//ソート後のアイテム名取得
		string sortedItemName = string.Empty;
		// Shows the visible page's current sort name without sorting again.
		if(currentIndex == 1){
			InventoryItemView[] iiview  = panels[0].GetComponentsInChildren<InventoryItemView>();
			sortedItemName = iiview[0].GetSortedItemName();
		}
		if(currentIndex == 3){
			InventoryWeaponView[]  iwview = panels[1].GetComponentsInChildren<InventoryWeaponView>();
			sortedItemName = iwview[0].GetSortedItemName();
		}

		if(currentIndex == 2){
			InventoryProtectionView[]  ipview = panels[2].GetComponentsInChildren<InventoryProtectionView>();
			sortedItemName = ipview[0].GetSortedItemName();
		}

		sortLb.text = sortedItemName;
	}

	public void OnShowPlayerStatus(){
		if(_playerView != null){
			Script_SpriteStudio_PartsRoot ssPartsRoot = _playerView.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
			if(ssPartsRoot != null){
				int idleIndex = ssPartsRoot.AnimationGetIndexNo(PlayerView.eAnim.Idle.ToString());
				// The idle end frame is restored so idle plays fully before the player status
				// window opens.
				ssPartsRoot.ListInformationPlay[idleIndex].FrameEnd = _playerIdleEndFrame;

				PlayPlayerAnimation(PlayerView.eAnim.Idle, 1);

				UnityEngine.GameObject largeWindowPannel = RoomViewController.GetInstance().roomDetailWindowMenuPannelPref;
				UnityEngine.GameObject smallWindowPannel = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;
				// In dungeon detail, the small panel acts as the large one, the alert panel as the
				// small one, and both draw from queue 4201 instead of 3130.
				if(_isDungeonDetail){
					largeWindowPannel = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;
					smallWindowPannel = RoomViewController.GetInstance().roomAlertPannelPref;

					largeWindowPannel.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
					largeWindowPannel.GetComponent<UIPanel>().startingRenderQueue = 4201;
				}else{
					largeWindowPannel.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
					largeWindowPannel.GetComponent<UIPanel>().startingRenderQueue = 3130;
				}

				InGameExpTableInfo playerExpInfo1 = InGamePlayerStatusMaster.GetInstance().GetPlayerStatusWithLevel(1);
				DialogController.GetInstance().ShowCommonPlayerStatusWindow(
					largeWindowPannel, 
					smallWindowPannel,
					playerExpInfo1,
					false
				);
				DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			}else{
				Debug.LogError("InventoryView OnShowPlayerStatus ssPartRoot is null.");
			}
		}else{
			Debug.LogError("InventoryView OnShowPlayerStatus _playerView is null.");
		}
	}

	/// <summary>
	/// True only when the equipped view under the item list exists and reports itself full.
	/// </summary>
	public bool isItemFull(){
		InventoryItemView iiview  = panels[0].GetComponentInChildren<InventoryItemView>();
		if(iiview != null && iiview.GetEquipedView() != null &&
		   iiview.GetEquipedView().isItemFull()){
			return true;
		}
		return false;
	}

	//スクロールビューの終端計算
	private int GetScrollH(){
		// The list end uses the larger of the stock limit and the item count, in rows of
		// RoomViewController.MAX_INVENTRY_ITEM_COL. E.g. 100 slots in 5 columns gives 20 * 157 -
		// 471 = 2669; integer division drops a partly filled last row.
		int itemStock = _userItemMaxNum;
		if(_userItemNum >= _userItemMaxNum){
			itemStock = _userItemNum;
		}
		int endH = (itemStock / RoomViewController.MAX_INVENTRY_ITEM_COL) * 157 - 471;
		return endH;
	}

	//バトル終了アイコンリセット後の処理
	public void OnResume(){
		
		//アイテムが減っている可能性があるので有効のときだけ更新する
		if(enabled == true){
			// Runs only while enabled; weapon and protection views are fetched only outside the
			// game state.
			InventoryItemView[]    iiview = panels[0].GetComponentsInChildren<InventoryItemView>();
			InventoryWeaponView[]  iwview = null;
			InventoryProtectionView[]  ipview = null;
			if(_currentAppStateName != RoomState.GameStateName){
				iwview = panels[1].GetComponentsInChildren<InventoryWeaponView>();
				ipview = panels[2].GetComponentsInChildren<InventoryProtectionView>();
			}

			// The spring range matches the one used by the vertical-scroll delegate in
			// InitializeInventry.
			if(iiview[0].uiScrollView != null){
				int endH = GetScrollH();
				UpdateSpring(iiview[0].uiScrollView.gameObject, iiview[0].gameObject, 30, endH + 50);
				if(_currentAppStateName != RoomState.GameStateName){
					UpdateSpring(iwview[0].uiScrollView.gameObject, iwview[0].gameObject, 30, endH + 50);
					UpdateSpring(ipview[0].uiScrollView.gameObject, ipview[0].gameObject, 30, endH + 50);
				}
			}
		}
	}

	/// <summary>
	/// Passes the current left/centre/right list so every page's scroll view is switched together.
	/// </summary>
	public void SetEnabledPannelListScrollView(bool isEnabled){
		ExecuteSetEnabledPannelListScrollView(isEnabled, _pannelList);
	}

	/// <summary>
	/// Drops only the reference to the prefab; a legend icon instance under the player is left
	/// untouched.
	/// </summary>
	private void OnDestroy(){
		_legendIconPref = null;
	}
}
