/*
 * Runs a sell screen made of three side-by-side pages (items, weapons, protection) inside one
 * horizontally dragged scroll panel. Each page keeps its own vertical scroll view. A horizontal
 * swipe or a page change rotates the left/centre/right order in _pannelList and tweens the outer
 * panel and its clip offset by perDistance. OnCompletePanelMove then moves the page that wrapped
 * round to its new slot and refreshes the labels. While the screen is open, items the player
 * selects are collected in _sellSelectedList and their price in _nowSellGp. OnSell confirms
 * through dialogs, then DoSell pays the gold, removes the items and saves. InitializeSell must run
 * before the other members are used, and DisposeSell undoes its event hooks and state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SellView : BaseInventory
{
	public enum eFlickDirection
	{
		None = 0,
		Left,
		Right,
		Up,
		Down,
	};

	/// <summary>
	/// Horizontal spacing between adjacent pages, in panel-local units. InitializeSell writes ±640
	/// into the page list directly but places the objects with this field, so the two agree only
	/// while it stays 640.
	/// </summary>
	public int perDistance = 640;
	/// <summary>
	/// Index of the page in view, in the range 1..MAX_PANNEL_NUM. 1 is the item page (panels[0]), 2
	/// the protection page (panels[2]) and 3 the weapon page (panels[1]); every branch on it in
	/// this class uses that mapping.
	/// </summary>
	public int currentIndex = 1;
	/// <summary>
	/// Wrap bound for currentIndex: stepping past 3 returns to 1, and stepping below 1 goes to 3.
	/// </summary>
	public int MAX_PANNEL_NUM = 3;

	public GameObject[] panels;
	public GameObject dragableContents;
	public GameObject scrollPannel;
	public GameObject scrollGrid;
	public GameObject sellSetItemView;
	public GameObject sellBtn;
	public GameObject resetBtn;

	public GameObject [] collisions;

	public UILabel titleLb;
	public UISprite titleLbBg;
	public UILabel stockLb;
	public UILabel sortLb;
	public UILabel goldLb;
	public UILabel sellLb;

	public UILabel leftBtnIcon;
	public UILabel rightBtnIcon;

	public int maxItemNum = 500;
	/// <summary>
	/// Cap checked by IsSellItemFull. It is also passed as the item-count argument to the
	/// centre-on-child and spring helpers.
	/// </summary>
	public const int MAX_SELL_SELECT_COUNT = 30;
	private const int MAX_ITEM_DISPLAY_NUM = 8;

	/// <summary>
	/// Used only as the extra width added to the title background past the printed title text.
	/// </summary>
	public const int CRAFT_SELL_RATE = 10;

	private UIScrollView _scrView;
	private SellSetItemView _sellSetItemView;
	private float _startTime;
	private bool _isDrag;
	/// <summary>
	/// Pages in left, centre, right order, so index 1 is always the page in view. Each entry's x is
	/// that page's slot in the outer panel's local space. OnLeft and OnRight rotate entries and
	/// give the moved page a new x one perDistance beyond the far end.
	/// </summary>
	private List<PannelInfo> _pannelList;
	/// <summary>
	/// Target x of the outer panel. It accumulates with every page step and is not wrapped: three
	/// OnLeft calls give -1920. The clip offset is kept at its negation so the visible window stays
	/// fixed on screen.
	/// </summary>
	private float _currentPannelX;
	/// <summary>
	/// True from movePanelTo until OnCompletePanelMove; OnClose and OnSortItem refuse to act while
	/// it is set.
	/// </summary>
	private bool _isMove = false;

	public bool isMove { get { return _isMove; } }
	/// <summary>
	/// Running gold total of the current selection, clamped at zero by UpdateNowSellGp and cleared
	/// by OnResetSell.
	/// </summary>
	private int _nowSellGp;

	/// <summary>
	/// Selected item ids. OnSell splits each id on "_", reading the first part as the kind and
	/// comparing the second with the stored item time.
	/// </summary>
	private List<string> _sellSelectedList;

	/// <summary>
	/// currentIndex as of the last finished page change. OnCompletePanelMove compares against it to
	/// skip the costly relayout when a drag only snapped back.
	/// </summary>
	private int _oldIndex = 1;
	
	/// <summary>
	/// Icon names shown on the side buttons, indexed 0 item, 1 protection, 2 weapon.
	/// </summary>
	private string[] _btnIconNames = {
		"iItem",
		"iDefence",
		"iAttack",
	};
	
	/// <summary>
	/// Localized page titles indexed by currentIndex - 1.
	/// </summary>
	private string[] _titleName = new string[3];
	
	private Action _onPressCloseButtonCallback = null;
	public Action onPressCloseButtonCallback {set{_onPressCloseButtonCallback = value;} get{return _onPressCloseButtonCallback;}}
	/// <summary>
	/// Set only when the StartSell coroutine finishes; until then OnClose does not invoke the close
	/// callback.
	/// </summary>
	private bool _isInitView = false;
	/// <summary>
	/// Cleared for the one-frame delay between confirming a sale and running DoSell. While false,
	/// OnSell, OnResetSell, OnClose and OnSortItem do nothing, which prevents a second sale from
	/// starting mid-sale.
	/// </summary>
	private bool _isCompleteSellAction = true;

	/// <summary>
	/// Builds the screen state from scratch; the page list and selection list are replaced, not
	/// reused. _currentPannelX is not reset here, so it relies on its default of 0 or on
	/// DisposeSell having reset it.
	/// </summary>
	public void InitializeSell()
	{
		_isInitView = false;
		_isCompleteSellAction = true;
		_titleName[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_001", true);
		_titleName[1] = LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_003", true);
		_titleName[2] = LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_002", true);
		
		stockLb.text = string.Empty;
		
		dragableContents.transform.localPosition = new Vector3(0, 62, 0);
		float aditionalY = Utility.GetScrollAditionalY();
		
		_sellSelectedList = new List<string>();
		
		//Initialize Pannel
		_pannelList = new List<PannelInfo>();
		// Initial order is protection on the left (-640), items in the centre (0) and weapons on
		// the right (640). The side pages start with their scroll views disabled.
		PannelInfo info = new PannelInfo();
		info.pannelObject = panels[2];
		info.collider = collisions[2];
		info.x = -640;
		info.scrView = panels[2].GetComponent<UIScrollView>();
		info.scrView.enabled = false;
		_pannelList.Add(info);
		
		info = new PannelInfo();
		info.pannelObject = panels[0];
		info.collider = collisions[0];
		info.x = 0;
		info.scrView = panels[0].GetComponent<UIScrollView>();
		_pannelList.Add(info);
		
		info = new PannelInfo();
		info.pannelObject = panels[1];
		info.collider = collisions[1];
		info.x = 640;
		info.scrView = panels[1].GetComponent<UIScrollView>();
		info.scrView.enabled = false;
		_pannelList.Add(info);

		// Zeroes each page's clip offset so every page starts scrolled to its top-left.
		for(int i = 0; i < _pannelList.Count; ++i)
		{
			Vector2 vector2 = (_pannelList[i].scrView.panel).clipOffset ;
			vector2.x = 0.0f ;
			vector2.y = 0.0f ;
			(_pannelList[i].scrView.panel).clipOffset = vector2;
		}
		
		SetBtnDisplayState(sellBtn, false);
		SetBtnDisplayState(resetBtn, false);
		
		int gp = PlayerParamsManager.GetInstance().getGp();
		goldLb.text = "iCoin" + gp.ToString();
		
		sellLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_004", true);
		
		_sellSetItemView = sellSetItemView.GetComponent<SellSetItemView>();
		_sellSetItemView.Initialize();
		
		// Each page is expected to hold one list view of its kind, and the first one found is
		// used.
		SellItemView[] iiview = panels[0].GetComponentsInChildren<SellItemView>();
		iiview[0].Initialize();
		SellWeaponView[] iwview = panels[1].GetComponentsInChildren<SellWeaponView>();
		iwview[0].Initialize();
		SellProtectionView[] ipview = panels[2].GetComponentsInChildren<SellProtectionView>();
		ipview[0].Initialize();
		
		// On low-spec devices the two off-screen pages have their children deactivated after 0.3
		// s. They are reloaded by UpdateBothSideScrollPanelContents just before they slide into
		// view.
		if(Utility.IsLowSpecDevice())
		{
			QUABERENActionDelay.Action( 0.3f ).Play( () => {
				iwview[0].gameObject.GetComponent<ScrollManager>().SetChildActive( false );
				ipview[0].gameObject.GetComponent<ScrollManager>().SetChildActive( false );
			});
		}

		// The page objects are placed by perDistance here, matching the x values just stored in
		// _pannelList.
		currentIndex = 1;
		_oldIndex = currentIndex;
		panels[0].transform.localPosition = new Vector3(0, 0, 0);
		panels[1].transform.localPosition = new Vector3(perDistance, 0, 0);
		panels[2].transform.localPosition = new Vector3(-perDistance, 0, 0);
		UpdateTitleLabel();
		
		// With items in the centre, the left button shows the protection icon and the right button
		// the weapon icon, matching the neighbours.
		leftBtnIcon.text = _btnIconNames[currentIndex];
		rightBtnIcon.text = _btnIconNames[2];
		
		UpdatePageNavi(currentIndex);
		
		collisions[0].transform.localPosition = new Vector3(0, -35, 50);
		collisions[1].transform.localPosition = new Vector3(perDistance, -35, 50);
		collisions[2].transform.localPosition = new Vector3(-perDistance, -35, 50);
		
		_pannelList[0].scrView.enabled = true;
		_pannelList[1].scrView.enabled = true;
		_pannelList[2].scrView.enabled = true;
		
		_pannelList[0].scrView.InitScrollPosition();
		_pannelList[1].scrView.InitScrollPosition();
		_pannelList[2].scrView.InitScrollPosition();
		
		// Called by the room controller on vertical scrolling. It refreshes only the visible
		// page's contents and re-evaluates centre-on-child for all three pages. It then re-applies
		// the outer panel position and clip, because vertical movement can disturb them.
		RoomViewController.GetInstance().inventryVerticalScrollMoveDelegate = () =>{
			if(currentIndex == 1) iiview[0].UpdateScrollContents(false, false);
			if(currentIndex == 3) iwview[0].UpdateScrollContents(false, false);
			if(currentIndex == 2) ipview[0].UpdateScrollContents(false, false);
			
			if(iiview[0].uiScrollView != null){
				int scroll_h = GetScrollH();
				UpdateCenterOnChildEnabled( iiview[0].uiScrollView.gameObject, iiview[0].gameObject, MAX_SELL_SELECT_COUNT, scroll_h + 50);
				UpdateCenterOnChildEnabled( iwview[0].uiScrollView.gameObject, iwview[0].gameObject, MAX_SELL_SELECT_COUNT, scroll_h + 50);
				UpdateCenterOnChildEnabled( ipview[0].uiScrollView.gameObject, ipview[0].gameObject, MAX_SELL_SELECT_COUNT, scroll_h + 50);
			}
			UpdatePanelPos(_currentPannelX);
			UpdatePanelClipPos(_currentPannelX);
		};

		UpdatePanelPos(_currentPannelX);
		
		_scrView = scrollPannel.GetComponent<UIScrollView>();

		// These handlers are removed in DisposeSell. Calling InitializeSell twice without
		// DisposeSell in between would attach them twice.
		_scrView.onDragFinished += OnDragFinished;
		_scrView.onDragStart += OnDragStart;
		
		_blinkItemCount = 0;
		_blinkItemLoopCount = 0;
		_isStockOver = false;

		UpdateSotedItemName();
		UpdateScrollRange(iiview[0].GetComponent<UIGrid>());
		InitScrollBar( panels );
		InitCenterOnChildTargets( iiview[0].GetComponent<UIGrid>(), false );
		UpdateMomentumAmountForLowSpecDevice( panels );

		// Started by name, so renaming the coroutine method breaks this call silently.
		StartCoroutine( "StartSell" );
	}

	public UIScrollView GetPanelScrView()
	{
		return _scrView;
	}

	/// <summary>
	/// Undoes InitializeSell: it clears all three pages and the selection tray, detaches the
	/// vertical-scroll delegate and the drag handlers, and returns the outer panel to x 0.
	/// </summary>
	public void DisposeSell()
	{
		_sellSetItemView.RemoveAllItems();

		SellItemView[] iiview = panels[0].GetComponentsInChildren<SellItemView>();
		iiview[0].ResetItemData(true);
		iiview[0].RemoveAllItems();
		iiview[0].AbstractResetItemsPosition();

		SellWeaponView[] iwview = panels[1].GetComponentsInChildren<SellWeaponView>();
		iwview[0].ResetItemData(true);
		iwview[0].RemoveAllItems();
		iwview[0].AbstractResetItemsPosition();

		SellProtectionView[] ipview = panels[2].GetComponentsInChildren<SellProtectionView>();
		ipview[0].ResetItemData(true);
		ipview[0].RemoveAllItems();
		ipview[0].AbstractResetItemsPosition();

		RoomViewController.GetInstance().inventryVerticalScrollMoveDelegate = null;

		// Run while _pannelList still holds its entries, so any page move in progress is finished
		// and _isMove is cleared before the list is emptied below.
		OnCompletePanelMove();

		SaveDataManager.GetInstance().PlayerParams.resetAllBase();

		_scrView.enabled = true;
		_currentPannelX = 0;
		UpdatePanelPos(_currentPannelX);
		UpdatePanelClipPos(_currentPannelX);
		
		// The guard keeps a second DisposeSell after the list was cleared from indexing an empty
		// list.
		if(_pannelList.Count != 0)
		{
			_pannelList[1].scrView.DisableSpring();
		}
		_pannelList.Clear();
		
		_scrView.onDragFinished -= OnDragFinished;
		_scrView.onDragStart -= OnDragStart;
		
		_nowSellGp = 0;
		
		DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
		
		_oldIndex = 1;
	}
	
	/// <summary>
	/// Runs every frame. It keeps the outer horizontal scroll and the three inner vertical scroll
	/// views from fighting over the same drag. Whichever axis the outer view has locked to decides
	/// which views may move, and any exception is logged rather than thrown.
	/// </summary>
	private void Update()
	{
		try{
			// お知らせ 在庫数
			UpdateItemStockOver( stockLb );

			// _isDrag is read but not assigned in this class; when true the input and axis
			// handling below is skipped for the frame.
			if(_isDrag) return;
			
			if(_scrView == null || _pannelList == null) 
			{
				Debug.LogWarning("SellView Update (_scrView == null):"+(_scrView == null) + " (_pannelList == null):" + (_pannelList == null));
				return;
			}
			
			// A new touch or mouse press restarts the flick timer that OnDragFinished uses to
			// choose between the short and long swipe thresholds.
			if(Input.touchCount > 0)
			{
				var touch = Input.touches[0];
				
				switch(touch.phase)
				{
				case TouchPhase.Began:
					OnTouchStart();
					break;
				}
			}
			else
			{
				if(Input.GetMouseButtonDown(0))
				{
					OnTouchStart();
				}
			}
			
			// A horizontal lock moves only the outer panel: inner vertical scrolling is switched
			// off and the outer movement is damped to 0.2 on low-spec devices.
			if(_scrView.lockState == UIScrollView.LockState.Horizontal){
				ResetScrollBar(panels);
				if(Utility.IsLowSpecDevice()){
					_scrView.customMovement = new Vector2(0.2f, 0);
				} else {
					_scrView.customMovement = new Vector2(1, 0);
				}
				_pannelList[0].scrView.enabled = false;
				_pannelList[1].scrView.enabled = false;
				_pannelList[2].scrView.enabled = false;
			}
			// A vertical lock freezes the outer panel and gives control back to the inner page
			// lists.
			if(_scrView.lockState == UIScrollView.LockState.Vertical){
				_scrView.customMovement = new Vector2(0, 0);
				_pannelList[0].scrView.enabled = true;
				_pannelList[1].scrView.enabled = true;
				_pannelList[2].scrView.enabled = true;
			}

			// An open detail window or a multi-finger touch freezes every scroll view for this
			// frame, whichever axis was locked.
			bool touchesOver = Input.touchCount > 1;
			
			if(RoomViewController.GetInstance().IsItemDetailOpen() || RoomViewController.GetInstance().IsEquipmentDetailOpen() || touchesOver )
			{
				ResetScrollBar(panels);
				_scrView.customMovement = new Vector2(0, 0);
				_pannelList[0].scrView.enabled = false;
				_pannelList[1].scrView.enabled = false;
				_pannelList[2].scrView.enabled = false;
			}
		}catch(Exception e){
			Debug.LogError("SellView Update error:"+e.Message);
		}

	}

	/// <summary>
	/// Unity's object-to-bool check makes this false when the outer scroll view is missing or
	/// destroyed.
	/// </summary>
	public bool IsDragg() { return _scrView && _scrView.isDragging; }

	/// <summary>
	/// Enables the outer view so it can take the new drag, and records when the touch began.
	/// </summary>
	private void OnTouchStart()
	{
		_scrView.enabled = true;
		_startTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Re-enables the outer view and only the centre page's scroll view (list index 1); the side
	/// pages stay frozen.
	/// </summary>
	private void OnTouchEnded()
	{
		_startTime = Time.realtimeSinceStartup;
		_scrView.enabled = true;
		
		for(int i=0; i<_pannelList.Count; ++i)
		{
			if(_pannelList[i].scrView != null)
			{
				if(i == 1) _pannelList[i].scrView.enabled = true;
				else _pannelList[i].scrView.enabled = false;
			}
		}
	}

	/// <summary>
	/// Restarts the flick timer, so the next drag finish is judged against the 1-second fast-flick
	/// window from now.
	/// </summary>
	public void ResetFlick()
	{
		_startTime = Time.realtimeSinceStartup;

	}

	/// <summary>
	/// Starts the sell flow. It refuses while a sale is pending or when any selected item is
	/// locked, and does nothing with an empty selection. Otherwise it shows a confirm dialog with
	/// the total, then a second warning if a rare or favourite item is included.
	/// </summary>
	public void OnSell()
	{
		if(!_isCompleteSellAction)
		{
			Debug.LogWarning("SallView OnSell _isCompleteSellAction:" + _isCompleteSellAction);
			return;
		}
		
		if(IsContainLockStateItem(_sellSelectedList))
		{
			ShowContainLockStateItemAlart(LocalizedStringManager.GetInstance().getLocalizedString("UI_SokoAlert_013", true));
			return;
		}
		
		if(_sellSelectedList.Count >= 1)
		{
			DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
			
			bool hasRareThreeItem = false;
			bool hasFavoriteItem = false;
			List<string> list  = GetSellSelectedList();
			string[] seps = { "_" };
			// Scans the selection once, before any dialog, so both confirm callbacks see the same
			// two flags.
			foreach(var id in list)
			{
				string[] split = id.Split(seps, StringSplitOptions.None);
				var data = InventryItemManager.GetInstance().GetUserItemsTable(string.Empty, id);

				string time = data.time.ToString();
				// Only entries whose second "_" segment matches the stored item's time are
				// checked. The kinds Weapon, Shield, Armor and Helmet read rarity from the
				// equipment master, and all others from the item master.
				if(time == split[1])
				{
					int rare = 0;
					if(split[0] == "Weapon" || split[0] == "Shield" || split[0] == "Armor" || split[0] == "Helmet")
					{
						rare = EquipmentsMasterManager.GetInstance().GetMasterData(data.id).rare;
					} else
					{
						rare = ItemMasterManager.GetInstance().GetMasterData(data.id).rare;
					}

					// Rarity 3 or higher triggers the extra warning; for example, rare 2 passes
					// straight to the sale and rare 3 does not.
					if(rare >= 3)
					{
						hasRareThreeItem = true;
					}

					if (data.isFavorite) 
					{ 
						hasFavoriteItem = true;
					}
				}
			}

			GameObject layer = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;
			// The shared dialog layer is scaled to (3, 3, 1) before both confirm windows are shown
			// on it.
			RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3, 3, 1);
			
			string strVendor = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_006", true), _nowSellGp);
			string strThank = LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_008", true);

			// The first callback confirms and the second cancels. On confirm, the sale goes
			// through a second warning only when a rare or favourite item was found.
			DialogController.GetInstance().ShowCommonSelectWindow(layer, strVendor, "center", 0,  false, 
			                                                        () => {
				// Rare check.
				if( hasRareThreeItem == true || hasFavoriteItem == true )
				{
					DialogController.GetInstance().HideCommonWindow();
					
					string mess = "UI_Sell_007";
					
					// When both flags are set, the favourite warning replaces the rarity warning.
					if(hasFavoriteItem)
					{
						mess = "UI_Sell_013";
					}
					
					string strMess = LocalizedStringManager.GetInstance().getLocalizedString(mess, true);
					
					DialogController.GetInstance().ShowCommonSelectWindow(layer, strMess, "center", 0,  false, 
						() => {
							
							DialogController.GetInstance().HideCommonWindow();
							// The flag blocks other sell-screen actions until the delayed sale
							// runs one frame later. It is set back to true before DoSell, because
							// DoSell calls OnResetSell and that method returns early while the
							// flag is false.
							_isCompleteSellAction = false;
							QUABERENActionDelay.Action(Time.deltaTime).Play(() => {
								
								_isCompleteSellAction = true;
								DoSell();
								SellComplete( strThank );
								
							});
						}, 
						() => {
							DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
							DialogController.GetInstance().HideCommonWindow();
						},
						false, 
						false,
						false
					);
					
					MessageWindowView messageView = DialogController.GetInstance().dialogUI.GetMessageWindowView();
					messageView.UpdateLbTxtPos(23);
					DialogController.GetInstance().ShowCommonOverlay();
					
					DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
				}
				else
				{
					DialogController.GetInstance().HideCommonWindow();
					_isCompleteSellAction = false;
					QUABERENActionDelay.Action(Time.deltaTime).Play(() => {
						
						_isCompleteSellAction = true;
						DoSell();
						SellComplete( strThank );
					});
				}
			}, 
			                                                                        () => {
				DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
				DialogController.GetInstance().HideCommonWindow();
			}, 
			                                                                        false, 
			                                                                        false,
			                                                                        false
			                                                                        );
			
			MessageWindowView messageViewInventry = DialogController.GetInstance().dialogUI.GetMessageWindowView();
			messageViewInventry.UpdateLbTxtPos(23);
			DialogController.GetInstance().ShowCommonOverlay();
		}
	}

	/// <summary>
	/// Shows the thank-you text in a small alert after the sale.
	/// </summary>
	private void SellComplete( string mess )
	{
		DialogController.GetInstance().ShowCommonSmallAlertWindow( null, mess, null );
	}

	/// <summary>
	/// Returns the whole selection to unselected: hides both buttons, empties the tray, resets each
	/// page's item data, zeroes the running total and replaces the list. It returns early while a
	/// sale is pending or the reset button is disabled.
	/// </summary>
	public void OnResetSell()
	{
		if(!_isCompleteSellAction || !IsEnabledBtn(resetBtn))
		{
			Debug.LogWarning("SallView OnResetSell _isCompleteSellAction:" + _isCompleteSellAction + " IsEnabledBtn(resetBtn):" + IsEnabledBtn(resetBtn));
			return;
		}
		
		if(_sellSelectedList.Count >= 1)
		{
			SetBtnDisplayState(sellBtn, false);
			SetBtnDisplayState(resetBtn, false);
			
			_sellSetItemView.RemoveAllItems();
			SellItemView[] iiview = panels[0].GetComponentsInChildren<SellItemView>();
			iiview[0].ResetItemData(false);
			iiview[0].UpdateScrollContents(false, false);
			SellWeaponView[] iwview = panels[1].GetComponentsInChildren<SellWeaponView>();
			iwview[0].ResetItemData(false);
			iwview[0].UpdateScrollContents(false, false);
			SellProtectionView[] ipview = panels[2].GetComponentsInChildren<SellProtectionView>();
			ipview[0].ResetItemData(false);
			ipview[0].UpdateScrollContents(false, false);
			
			_nowSellGp = 0;
			sellLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_004", true);
			
			_sellSelectedList = new List<string>();

			DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
		}
	}

	/// <summary>
	/// Adds a signed price change to the running total and shows it. The total never goes below
	/// zero: 100 plus -150 shows 0.
	/// </summary>
	public void UpdateNowSellGp(int val)
	{
		_nowSellGp += val;
		if(_nowSellGp < 0)
		{
			_nowSellGp = 0;
		}
		
		string mess = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_005", true), _nowSellGp);
		if(_nowSellGp < 0)
		{
			mess = LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_004", true);
		}
		
		sellLb.text = mess;
	}

	/// <summary>
	/// Completes a sale. Gold is read before and after adding the total so the label can count up
	/// between the two values. Each selected id is removed as a user item.
	/// </summary>
	public void DoSell()
	{
		int fromSellGp = PlayerParamsManager.GetInstance().getGp();
		PlayerParamsManager.GetInstance().updateGp(_nowSellGp, SaveData.UserItem.eLogFrom.Sel.ToString());
		int sellGp = PlayerParamsManager.GetInstance().getGp();
		AnimateGold(fromSellGp, sellGp, 0);
		
		for(int i=0; i<_sellSelectedList.Count; ++i)
		{
			PlayerParamsManager.GetInstance().RemoveUserItem(_sellSelectedList[i], SaveData.UserItem.eLogFrom.Sel.ToString());
		}
		
		DRAudioManager.GetInstance().PlaySE("event_sell_item", null);
	
		// Must come after the gold update and item removal, since it zeroes _nowSellGp and
		// replaces the selection list they read.
		OnResetSell();

		// After 0.1 s the pages and stock count are rebuilt from the updated inventory and the
		// player data is saved.
		QUABERENActionDelay.Action( 0.1f ).Play( () => 
		{
			UpdateAllItemView();
			UpdateTotalItemNum( stockLb, currentIndex, false);
			PlayerParamsManager.GetInstance().Save();
		});
	}

	/// <summary>
	/// Counts the gold label from one value to another over 1 second with cubic easing. iTween
	/// calls tweenOnUpdateCallBack by name on each step.
	/// </summary>
	public void AnimateGold(int from, int to, float delay)
	{
		iTween.ValueTo(base.gameObject, iTween.Hash("from", from, "to", to, "time", 1, "delay", delay, "onupdatetarget", base.gameObject, "onupdate", "tweenOnUpdateCallBack",  "easetype", iTween.EaseType.easeInOutCubic));
	}
	
	/// <summary>
	/// Receives the tweened value by name from AnimateGold, so the method name and parameter must
	/// stay as they are.
	/// </summary>
	void tweenOnUpdateCallBack(int newValue)
	{
		goldLb.text = "iCoin" + newValue.ToString();
	}

	/// <summary>
	/// Forwards the close request to the registered callback. This happens only after StartSell has
	/// finished, when no sale is pending and when no page slide is running; a close during a slide
	/// is logged and dropped.
	/// </summary>
	public void OnClose()
	{
		if(!_isCompleteSellAction)
		{
			Debug.LogWarning("SallView OnClose !_isCompleteSellAction");
			return;
		}
		
		if(_onPressCloseButtonCallback != null && _isInitView && !_isMove) _onPressCloseButtonCallback();
		
		if(_isMove) Debug.LogError("SellView OnClose _isMove:" + _isMove);
	}
	
	/// <summary>
	/// Waits 0.1 s after InitializeSell, then refreshes the stock count, re-places the pages, and
	/// enables their scroll views. It marks the view ready so OnClose starts working.
	/// </summary>
	private IEnumerator StartSell()
	{
		yield return new WaitForSeconds(0.1f);
		UpdateTotalItemNum( stockLb, currentIndex, false );
		panels[0].transform.localPosition = new Vector3(0, 0, 0);
		panels[1].transform.localPosition = new Vector3(perDistance, 0, 0);
		panels[2].transform.localPosition = new Vector3(-perDistance, 0, 0);
		UpdatePanelPos(_currentPannelX);
		_pannelList[0].scrView.enabled = true;
		_pannelList[1].scrView.enabled = true;
		_pannelList[2].scrView.enabled = true;
		_isInitView=true;
	}
	
	//pannel move
	private void movePanelTo(float dx)
	{
		// Disables the outer drag for the slide. When the page actually changed, each page's
		// spring target is moved to its new slot x so a running spring does not pull it back.
		_scrView.enabled = false;

		_isMove = true;

		if(_oldIndex != currentIndex)
		{
			for(int i=0; i<_pannelList.Count; ++i)
			{
				if(_pannelList[i].scrView.gameObject.GetComponent<SpringPanel>() != null){
					Vector3 target = _pannelList[i].scrView.gameObject.GetComponent<SpringPanel>().target;
					_pannelList[i].scrView.gameObject.GetComponent<SpringPanel>().target = new Vector3(_pannelList[i].x, target.y, target.z);
				}
			}
		}

		// Lifts each list view 0.01 in y for the slide; OnCompletePanelMove sets them back to 0.
		SellItemView[] view0 = panels[0].GetComponentsInChildren<SellItemView>();
		SellWeaponView[] view1 = panels[1].GetComponentsInChildren<SellWeaponView>();
		SellProtectionView[] view2 = panels[2].GetComponentsInChildren<SellProtectionView>();

		view0[0].gameObject.transform.localPosition = new Vector3( 0, 0.01f, 0 );
		view1[0].gameObject.transform.localPosition = new Vector3( 0, 0.01f, 0 );
		view2[0].gameObject.transform.localPosition = new Vector3( 0, 0.01f, 0 );

		// Two 0.2 s tweens run together: one moves the outer panel from its current x to dx, and
		// one moves the clip offset from its negation to -dx. Only the first has a completion
		// callback, which calls OnCompletePanelMove.
		float timer = 0.2f;

		//Pannel move
		iTween.ValueTo(base.gameObject, iTween.Hash("from", _scrView.panel.transform.localPosition.x, "to", dx, "time", timer, "onupdatetarget", base.gameObject, "onupdate", "tweenOnUpdatePanelPosCallBack", "oncomplete", "OnCompletePanelMove", "oncompleteparams", "",  "easetype", iTween.EaseType.easeInOutCubic));
		
		//maskpos
		iTween.ValueTo(base.gameObject, iTween.Hash("from", -_scrView.panel.clipOffset.x, "to", dx, "time", timer, "onupdatetarget", base.gameObject, "onupdate", "tweenOnUpdatePanelClipPosCallBack" , "oncompleteparams", "",  "easetype", iTween.EaseType.easeInOutCubic));
	}
	
	/// <summary>
	/// Finishes a slide, a snap-back or a dispose. It unlocks and re-enables scrolling and clears
	/// _isMove. When the page changed, it also moves every page and collider to its slot x, leaves
	/// only the centre list scrollable, and updates icons, title, sort name, stock and page
	/// indicator.
	/// </summary>
	private void OnCompletePanelMove()
	{
		if(!enabled) return;
		if(_scrView == null) return;

		_scrView.lockState = UIScrollView.LockState.None;
		_scrView.enabled = true;
		
		if(_pannelList.Count != 0)
		{
			_pannelList[0].scrView.enabled = true;
			_pannelList[1].scrView.enabled = true;
			_pannelList[2].scrView.enabled = true;
		}
		
		_isMove = false;

		SellItemView[] view0 = panels[0].GetComponentsInChildren<SellItemView>();
		SellWeaponView[] view1 = panels[1].GetComponentsInChildren<SellWeaponView>();
		SellProtectionView[] view2 = panels[2].GetComponentsInChildren<SellProtectionView>();
		
		view0[0].gameObject.transform.localPosition = new Vector3( 0, 0, 0 );
		view1[0].gameObject.transform.localPosition = new Vector3( 0, 0, 0 );
		view2[0].gameObject.transform.localPosition = new Vector3( 0, 0, 0 );

		// An open detail window or pending press leaves _oldIndex unchanged. The page relayout is
		// then done on the next completion instead.
		if(RoomViewController.GetInstance().IsItemDetailOpen() || RoomViewController.GetInstance().IsEquipmentDetailOpen())
		{
			return;
		}
		if(RoomViewController.GetInstance().itemDetailPressState != RoomViewController.eItemDetailPress.NONE)
		{
			return;
		}

		ResetScrollViewDragID(panels);

		// A snap-back to the same page stops here, so no list is reset.
		if(_oldIndex == currentIndex) return;
		
		// The page that wrapped from one end to the other is placed at its new slot now. During
		// the tween it stayed at its old position out of view.
		for(int i=0; i<_pannelList.Count; ++i)
		{
			_pannelList[i].pannelObject.transform.localPosition = new Vector3(_pannelList[i].x, 0, 0);
			_pannelList[i].collider.transform.localPosition = new Vector3(_pannelList[i].x, -35, 50);
			Vector2 vector = (_pannelList[i].scrView.panel).clipOffset ;
			vector.x = 0.0f ;
			vector.y = 0.0f ;
			(_pannelList[i].scrView.panel).clipOffset = vector;
			
			if(_pannelList[i].scrView != null)
			{
				if(i == 1) _pannelList[i].scrView.enabled = true;
				else _pannelList[i].scrView.enabled = false;
			}
		}
		
		if(_oldIndex != currentIndex)
		{
			view0[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			view0[0].UpdateScrollContents(false, false);
			view1[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			view1[0].UpdateScrollContents(false, false);
			view2[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			view2[0].UpdateScrollContents(false, false);
		}

		// On low-spec devices only the centre page keeps active children; the two neighbours are
		// deactivated until the next slide.
		if(currentIndex == 1)
		{
			leftBtnIcon.text = _btnIconNames[currentIndex];
			rightBtnIcon.text = _btnIconNames[2];
			if(Utility.IsLowSpecDevice())
			{
				view1[0].gameObject.GetComponent<ScrollManager>().SetChildActive( false );
				view2[0].gameObject.GetComponent<ScrollManager>().SetChildActive( false );
			}
		} 
		if(currentIndex == 2)
		{
			leftBtnIcon.text = _btnIconNames[currentIndex];
			rightBtnIcon.text = _btnIconNames[0];
			if(Utility.IsLowSpecDevice())
			{
				view0[0].gameObject.GetComponent<ScrollManager>().SetChildActive( false );
				view1[0].gameObject.GetComponent<ScrollManager>().SetChildActive( false );
			}

		} 
		if(currentIndex == 3)
		{
			leftBtnIcon.text = _btnIconNames[0];
			rightBtnIcon.text = _btnIconNames[1];
			if(Utility.IsLowSpecDevice())
			{
				view0[0].gameObject.GetComponent<ScrollManager>().SetChildActive( false );
				view2[0].gameObject.GetComponent<ScrollManager>().SetChildActive( false );
			}

		} 

		UpdateTitleLabel();
		UpdateSotedItemName();
		UpdateTotalItemNum( stockLb, currentIndex, false );
		UpdatePageNavi(currentIndex);
		// Recorded last, so the early returns above leave the change pending.
		_oldIndex = currentIndex;
	}
	
	/// <summary>
	/// Sets the title for the current page and sizes its background to the printed width plus 10;
	/// for example, a title 120 wide gives a background 130 wide.
	/// </summary>
	private void UpdateTitleLabel()
	{
		titleLb.text = _titleName[currentIndex - 1];
		Vector2 size = titleLb.printedSize;
		titleLbBg.width = (int)size.x + CRAFT_SELL_RATE;
	}
	
	/// <summary>
	/// On low-spec devices only, this reloads the neighbour page(s) about to slide in, because
	/// their children were deactivated. isBoth reloads both; otherwise isLeft picks the left
	/// neighbour and false picks the right.
	/// </summary>
	private void UpdateBothSideScrollPanelContents( bool isBoth = false, bool isLeft = false )
	{
		if(Utility.IsLowSpecDevice() == false ) return;

		SellItemView[] view0 = panels[0].GetComponentsInChildren<SellItemView>();
		SellWeaponView[] view1 = panels[1].GetComponentsInChildren<SellWeaponView>();
		SellProtectionView[] view2 = panels[2].GetComponentsInChildren<SellProtectionView>();
		// For each currentIndex, the left and right neighbours follow the rotation: at 1 the left
		// is view2 and the right view1, at 2 the left is view1 and the right view0, at 3 the left
		// is view0 and the right view2.
		if(currentIndex == 1)
		{
			if(isBoth)
			{
				view2[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				view2[0].UpdateScrollContents(false, false);
				view1[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				view1[0].UpdateScrollContents(false, false);
			} else{
				if(isLeft)
				{
					view2[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					view2[0].UpdateScrollContents(false, false);
				}else
				{
					view1[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					view1[0].UpdateScrollContents(false, false);
				}
			}
		}
		if(currentIndex == 2)
		{
			if(isBoth)
			{
				view1[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				view1[0].UpdateScrollContents(false, false);
				view0[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				view0[0].UpdateScrollContents(false, false);
			} else{
				if(isLeft)
				{
					view1[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					view1[0].UpdateScrollContents(false, false);
				}else
				{
					view0[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					view0[0].UpdateScrollContents(false, false);
				}
			}
		}
		if(currentIndex == 3)
		{
			if(isBoth)
			{
				view0[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				view0[0].UpdateScrollContents(false, false);
				view2[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				view2[0].UpdateScrollContents(false, false);
			} else{
				if(isLeft)
				{
					view0[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					view0[0].UpdateScrollContents(false, false);
				}else
				{
					view2[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
					view2[0].UpdateScrollContents(false, false);
				}
			}
		}
	}
	
	/// <summary>
	/// Per-step callback of the position tween in movePanelTo, skipped while this component is
	/// disabled.
	/// </summary>
	private void tweenOnUpdatePanelPosCallBack(float newValue)
	{
		if(!enabled) return;
		UpdatePanelPos(newValue);
	}
	
	/// <summary>
	/// Per-step callback of the clip tween in movePanelTo; it receives the panel x and negates it.
	/// </summary>
	private void tweenOnUpdatePanelClipPosCallBack(float newValue)
	{
		UpdatePanelClipPos(newValue);
	}
	
	/// <summary>
	/// The outer panel always sits at y -45; only x follows the argument.
	/// </summary>
	private void UpdatePanelPos(float targetX)
	{
		Vector3 pos = new Vector3(targetX, -45, 0);
		if(_scrView != null)
		{
			_scrView.panel.transform.localPosition = pos;
		}
	}
	
	/// <summary>
	/// Keeps the clip offset at -targetX so the visible area stays put while the contents shift
	/// underneath.
	/// </summary>
	private void UpdatePanelClipPos(float targetX)
	{
		if(_scrView != null)
		{
			Vector2 vector = _scrView.panel.clipOffset ;
			vector.x = targetX * -1;
			_scrView.panel.clipOffset = vector;
		}
	}
	
	/// <summary>
	/// Steps to the page on the right: the left-most page wraps to the far right and the contents
	/// slide left by perDistance. It is ignored during multi-touch, a drag, a pending detail press,
	/// or before initialization.
	/// </summary>
	public void OnLeft()
	{
		if(Input.touchCount > 1)
		{
			Debug.LogWarning("SellView OnLeft Input.touchCount:" + Input.touchCount);
			return;
		}
		
		if(_pannelList == null) 
		{
			Debug.LogWarning("SellView OnLeft (_pannelList == null):" + (_pannelList == null));
			return;
		}
		
		if(!enabled) return;
		if(_isDrag) return;
		
		if(RoomViewController.GetInstance().itemDetailPressState != RoomViewController.eItemDetailPress.NONE)
		{
			return;
		}

		// Called with defaults, which reloads the right neighbour that this step brings into view
		// on low-spec devices.
		UpdateBothSideScrollPanelContents();
		RoomViewController.GetInstance().globalScrollState = RoomViewController.eGlobalScrollState.ACTIVE;
		
		// From 1 (items) this moves to 3 (weapons), the right neighbour; below 1 it wraps to 3.
		currentIndex--;
		if(currentIndex < 1) currentIndex = MAX_PANNEL_NUM;
		
		// The page being moved goes one spacing past the current right-most slot; for example,
		// slots -640, 0, 640 become 0, 640, 1280.
		float newNextX = _pannelList[_pannelList.Count - 1].x + perDistance;

		GameObject obj = _pannelList[0].pannelObject;
		GameObject obj2 = _pannelList[0].collider;
		_pannelList.RemoveAt(0);
		PannelInfo info = new PannelInfo();

		info.pannelObject = obj;
		info.collider = obj2;
		info.x = newNextX;
		info.scrView = obj.GetComponent<UIScrollView>();
		_pannelList.Add(info);
		
		_currentPannelX -= perDistance;
		movePanelTo(_currentPannelX);

		DRAudioManager.GetInstance().PlaySE("system_swipe", null);
	}
	
	/// <summary>
	/// Mirror of OnLeft: the right-most page wraps to the far left, the contents slide right, and
	/// currentIndex steps up with a wrap from 3 to 1.
	/// </summary>
	public void OnRight()
	{
		if(Input.touchCount > 1)
		{
			Debug.LogWarning("SellView OnRight Input.touchCount:" + Input.touchCount);
			return;
		}
		
		if(_pannelList == null) 
		{
			Debug.LogWarning("SellView OnRight (_pannelList == null):" + (_pannelList == null));
			return;
		}
		
		if(!enabled) return;
		if(_isDrag) return;
		
		if(RoomViewController.GetInstance().itemDetailPressState != RoomViewController.eItemDetailPress.NONE)
		{
			return;
		}

		UpdateBothSideScrollPanelContents( false, true );
		RoomViewController.GetInstance().globalScrollState = RoomViewController.eGlobalScrollState.ACTIVE;
		
		currentIndex++;
		if(currentIndex > MAX_PANNEL_NUM) currentIndex = 1;
		
		// The new left-most slot is one spacing before the current first; for example, -640, 0,
		// 640 become -1280, -640, 0.
		float newNextX = _pannelList[0].x - perDistance;
		
		GameObject obj = _pannelList[_pannelList.Count - 1].pannelObject;
		GameObject obj2 = _pannelList[_pannelList.Count - 1].collider;
		PannelInfo info = new PannelInfo();

		info.pannelObject = obj;
		info.collider = obj2;
		info.x = newNextX;
		info.scrView = obj.GetComponent<UIScrollView>();
		// Insert is done before RemoveAt so the last entry is still the page being moved when its
		// fields are read.
		_pannelList.Insert(0, info);
		_pannelList.RemoveAt(_pannelList.Count - 1);
		
		_currentPannelX += perDistance;
		movePanelTo(_currentPannelX);
		DRAudioManager.GetInstance().PlaySE("system_swipe", null);
	}
	
	/// <summary>
	/// Hides the small item message window as soon as any outer drag begins.
	/// </summary>
	public void OnDragStart()
	{
		DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
	}
	
	/// <summary>
	/// Decides the result of an outer drag. A vertically locked drag always snaps back. Otherwise a
	/// drag ended within 1 s of the touch needs more than 20 units of horizontal travel to change
	/// page, and a slower drag needs more than 320 (half a page). Anything less snaps back.
	/// </summary>
	public void OnDragFinished()
	{
		if(_scrView.lockState == UIScrollView.LockState.Vertical)
		{
			movePanelTo(_currentPannelX);
			return;
		}
		
		if(UICamera.currentTouch != null)
		{
			if(IsEnabledChangePage())
			{
				Vector2 force = UICamera.currentTouch.totalDelta;

				// Example: a 30-unit flick in 0.5 s changes page, while the same 30 units over 2 s
				// fall short of 320 and snap back.
				if(Time.realtimeSinceStartup - _startTime <= 1.0f)
				{
					// A rightward drag (positive x) reveals the left page through OnRight, and a
					// leftward drag reveals the right page through OnLeft.
					if(force.x > 20) OnRight();
					else if(force.x < -20) OnLeft();
					else movePanelTo(_currentPannelX);
				}else
				{
					if(force.x > 320) OnRight();
					else if(force.x < -320) OnLeft();
					else movePanelTo(_currentPannelX);
				}
			}
		}
	}
	
	/// <summary>
	/// Duplicate ids are not rejected. Both buttons are shown only on the change from an empty to a
	/// one-item selection.
	/// </summary>
	public void AddSellItem(string id)
	{
		_sellSelectedList.Add(id);
		
		if(_sellSelectedList.Count == 1)
		{
			SetBtnDisplayState(sellBtn, true);
			SetBtnDisplayState(resetBtn, true);
		}
	}
	
	/// <summary>
	/// Removes every copy of the id; when the selection becomes empty, both buttons are hidden and
	/// the sell label is reset.
	/// </summary>
	public void RemoveSellItem(string id)
	{
		_sellSelectedList.RemoveAll( delegate( string eid ){
			return eid == id;
		});
		
		if(_sellSelectedList.Count == 0)
		{
			SetBtnDisplayState(sellBtn, false);
			SetBtnDisplayState(resetBtn, false);
			
			sellLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_004", true);
		}
	}
	
	public List<string> GetSellSelectedList()
	{
		return _sellSelectedList;
	}
	
	/// <summary>
	/// Empties the selection without touching buttons, labels or the running total.
	/// </summary>
	public void ResetSellItem()
	{
		if(_sellSelectedList != null)
		{
			_sellSelectedList.Clear();
		}
	}
	
	/// <summary>
	/// True once 30 or more items are selected; AddSellItem does not check this itself.
	/// </summary>
	public bool IsSellItemFull()
	{
		if(_sellSelectedList.Count >= MAX_SELL_SELECT_COUNT) return true;
		else return false;
	}
	
	/// <summary>
	/// Rebuilds all three page lists from current data, then refreshes their scroll items 0.1 s
	/// later.
	/// </summary>
	public void UpdateAllItemView()
	{
		SellItemView[] sellItemView = panels[0].GetComponentsInChildren<SellItemView>();
		sellItemView[0].UpdateItemView(0, 0);
		SellWeaponView[] sellWeaponView = panels[1].GetComponentsInChildren<SellWeaponView>();
		sellWeaponView[0].UpdateItemView(0, 0, false);
		SellProtectionView[] sellProtectionView = panels[2].GetComponentsInChildren<SellProtectionView>();
		sellProtectionView[0].UpdateItemView(0, 0, false);

		QUABERENActionDelay.Action( 0.1f ).Play( () => 
		{
			sellItemView[0].gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
			sellWeaponView[0].gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
			sellProtectionView[0].gameObject.GetComponent<ScrollManager>().UpdateScrollItem();
		});
	}
	
	/// <summary>
	/// Sorts only the visible page and shows the sort description it returns. It is ignored during
	/// multi-touch, a page slide, a pending sale, while disabled, or while the current app
	/// sub-state is named "GameState".
	/// </summary>
	public void OnSortItem()
	{
		if(Input.touchCount > 1)
		{
			Debug.LogWarning("SallView OnSortItem Input.touchCount:" + Input.touchCount);
			return;
		}
		
		if(_isMove)
		{
			Debug.LogWarning("SallView OnSortItem _isMove:" + _isMove);
			return;
		}
		
		if(!_isCompleteSellAction)
		{
			Debug.LogWarning("SallView OnSortItem !_isCompleteSellAction");
			return;
		}

		if(!enabled) { return; }

		if(App.GetInstance().GetCurrentSubState().name == "GameState") { return; }
		
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		
		string mess = string.Empty;
		if(currentIndex == 1) 
		{
			SellItemView[] view = panels[0].GetComponentsInChildren<SellItemView>();
			mess = view[0].SortItem();
			
			view[0].UpdateItemView(0, 0);
		}
		if(currentIndex == 3)
		{
			SellWeaponView[] view = panels[1].GetComponentsInChildren<SellWeaponView>();
			mess = view[0].SortItem();
			
			view[0].UpdateItemView(0, 0, false);
		}
		if(currentIndex == 2)
		{
			SellProtectionView[] view = panels[2].GetComponentsInChildren<SellProtectionView>();
			mess = view[0].SortItem();
			
			view[0].UpdateItemView(0, 0, false);
		}
		
		sortLb.text = mess;
	}
	
	/// <summary>
	/// Shows the sort name of the visible page; a currentIndex outside 1..3 leaves the label empty.
	/// </summary>
	public void UpdateSotedItemName()
	{
		string name = string.Empty;
		if(currentIndex == 1) 
		{
			SellItemView[] view = panels[0].GetComponentsInChildren<SellItemView>();
			name = view[0].GetSortedItemName();
		}
		if(currentIndex == 3) 
		{
			SellWeaponView[] view = panels[1].GetComponentsInChildren<SellWeaponView>();
			name = view[0].GetSortedItemName();
		}
		if(currentIndex == 2) 
		{
			SellProtectionView[] view = panels[2].GetComponentsInChildren<SellProtectionView>();
			name = view[0].GetSortedItemName();
		}
		
		sortLb.text = name;
	}
	
	/// <summary>
	/// Always reports false.
	/// </summary>
	public bool isItemFull()
	{
		return false;
	}

	/// <summary>
	/// Scroll height from the base class item counts, using whichever of the count and the maximum
	/// is larger. Rows come from integer division by the column count, times 157, minus 471; for
	/// example, 100 items at 5 columns give 20 × 157 − 471 = 2669.
	/// </summary>
	private int GetScrollH()
	{
		int _userItem = _userItemMaxNum;
		if(_userItemNum >= _userItemMaxNum)
			_userItem = _userItemNum;
		
		int _scroll_h =  (int)(_userItem/RoomViewController.MAX_INVENTRY_ITEM_COL * 157 - 471);
		return _scroll_h;
	}
	
	/// <summary>
	/// Reapplies spring limits to all three page lists using the current scroll height plus 50; it
	/// does nothing while disabled.
	/// </summary>
	public void OnResume()
	{
		if(!enabled) return;
		
		if(enabled)
		{
			SellItemView[] view0 = panels[0].GetComponentsInChildren<SellItemView>();
			SellWeaponView[] view1 = panels[1].GetComponentsInChildren<SellWeaponView>();
			SellProtectionView[] view2 = panels[2].GetComponentsInChildren<SellProtectionView>();
			if(view0[0].uiScrollView != null)
			{
				int scroll_h = GetScrollH();
				UpdateSpring( view0[0].uiScrollView.gameObject, view0[0].gameObject, MAX_SELL_SELECT_COUNT, scroll_h + 50);
				UpdateSpring( view1[0].uiScrollView.gameObject, view1[0].gameObject, MAX_SELL_SELECT_COUNT, scroll_h + 50);
				UpdateSpring( view2[0].uiScrollView.gameObject, view2[0].gameObject, MAX_SELL_SELECT_COUNT, scroll_h + 50);
			}
		}
	}

	/// <summary>
	/// Passes the current page list to the base-class helper, so it acts on the live
	/// left/centre/right order.
	/// </summary>
	public void SetEnabledPannelListScrollView( bool isEnabled )
	{
		ExecuteSetEnabledPannelListScrollView( isEnabled, _pannelList );
	}
}
