/*
 * Runs the screen where a base item is either enhanced with up to five materials or evolved with a
 * set of required materials. Three inventory pages (items, weapons, protection) scroll sideways
 * and wrap around like a ring. InitializeEnhance wires the child views and starts the StartEnhance
 * coroutine, which builds the ring and later unlocks input. Flicks and arrow taps rotate the ring
 * through OnLeft/OnRight, movePanelTo and OnCompleteEnhancePanelMove. The public Add/Remove
 * methods keep the selection lists, preview icons, gold cost and enhance button in step. OnEnhance
 * confirms, charges gold and writes the result to the saved user items; DisposeEnhance undoes the
 * setup and unsubscribes the drag handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll-bar, stock-count, centering and spring helpers called through base come from
/// BaseInventory. Every page lookup below uses only the first list view found under that page's
/// GameObject.
/// </summary>
public class EnhanceView : BaseInventory
{
	private const int MAX_ITEM_DISPLAY_NUM = 8;

	public GameObject[] panels;

	public GameObject[] collisions;

	public GameObject scrollPannel;

	public UILabel titleLb;

	public UILabel stockLb;

	public UILabel sortLb;

	public UILabel goldLb;

	public UILabel totalGpLb;

	public UILabel enhanceBtnLb;

	public UILabel leftBtnIcon;

	public UILabel rightBtnIcon;

	public string enhanceBaseItemId;

	public string evoBaseItemId;

	public GameObject baseContainer;

	public GameObject resultContainer;

	public GameObject dragableContents;

	public GameObject contentsInfo;

	public GameObject cursorPanel;

	public GameObject itemWindow;

	public GameObject enhanceSetItemView;

	public GameObject enhanceBtn;

	public GameObject resetBtn;

	public GameObject overlayPannel;

	public GameObject bg;

	public GameObject selectBaseLb;

	public GameObject selectMaterialLb;

	public GameObject arrow1;

	public GameObject arrow2;

	public GameObject statusUpCursor;

	public GameObject topParts;

	public GameObject bottomParts;

	/// <summary>
	/// Spacing between neighbouring pages and the step _currentPannelX moves per page turn.
	/// StartEnhance, DisposeEnhance and the -640 start position use literal multiples of 640. Those
	/// places and this value must match for the ring to line up.
	/// </summary>
	public int perDistance = 640;

	/// <summary>
	/// Visible page, from 1 to MAX_PANNEL_NUM. Page 1 is panels[0] (EnhanceItemView), page 3 is
	/// panels[1] (EnhanceWeaponView) and page 2 is panels[2] (EnhanceProtectionView), so page
	/// numbers do not follow array order.
	/// </summary>
	public int currentIndex = 1;

	public int MAX_PANNEL_NUM = 3;

	public int maxItemNum = 500;

	public EnhanceView.eDisplayMode mode = EnhanceView.eDisplayMode.Enhance;

	public EnhanceView.eSelectMode selectMode = EnhanceView.eSelectMode.Base;

	/// <summary>
	/// Page that was showing when the last move finished. OnCompleteEnhancePanelMove compares it
	/// with currentIndex to decide whether to refresh anything, and ReloadSort reloads this page
	/// before it is overwritten.
	/// </summary>
	private int _oldIndex = 1;

	/// <summary>
	/// Icon names written to the left and right arrow labels; which entry goes to which arrow is
	/// chosen per page in StartEnhance and OnCompleteEnhancePanelMove.
	/// </summary>
	private string[] _btnIconNames = new string[]
	{
		"iItem",
		"iDefence",
		"iAttack"
	};

	/// <summary>
	/// Page titles indexed by currentIndex - 1, filled from localized strings in InitializeEnhance.
	/// </summary>
	private string[] _titleName = new string[3];

	/// <summary>
	/// Master item ID of the enhance base. Paired with _baseID, the per-instance ID, it is the key
	/// GetUserItemsTable looks up.
	/// </summary>
	private string _baseItemID = string.Empty;

	private string _baseID = string.Empty;

	/// <summary>
	/// Master and instance IDs of the evolution base, set in AddSelectedMaxEnhanceItem and read
	/// when evolving.
	/// </summary>
	private string _evoBaseItemID = string.Empty;

	private string _evoBaseID = string.Empty;

	/// <summary>
	/// Item that the last evolution produced, set in UpdateUserItemByEnhanceEvo and handed to the
	/// result view by ExcuteEnhanceEvent.
	/// </summary>
	private string _evoItemID = string.Empty;

	public InventoryItemViewBtns baseItemBtnRef;

	/// <summary>
	/// Required material IDs for the current evolution base, rebuilt in AddSelectedMaxEnhanceItem
	/// and cleared when UpdateView returns to enhance mode.
	/// </summary>
	public List<string> evoItemList;

	/// <summary>
	/// Instance IDs of the chosen enhance materials; IsEnhanceMaterialFull reports full at five
	/// entries.
	/// </summary>
	private List<string> _enhanceSelectedList;

	private List<string> _evoSelectedList;

	/// <summary>
	/// Rarity of each selected enhance material, keyed by instance ID; ShowWaringDialogRequest
	/// reads it to warn about rarity 3 or above.
	/// </summary>
	private Dictionary<string, int> _enhanceSelectedRareList;

	/// <summary>
	/// Maps a selected wildcard material's instance ID to the base item ID it stands in for;
	/// AddEvoMaterial keeps only the first value given for an ID.
	/// </summary>
	private Dictionary<string, string> _selectedWildcardBaseItemIDDictionary;

	/// <summary>
	/// Shows the material guide only on the first result preview per instance of this view.
	/// </summary>
	private bool _isFirstSelect = true;

	private UIScrollView _scrView;

	/// <summary>
	/// Time of the latest touch start, or of ResetFlick; OnDragFinished uses the drag's age to
	/// choose between the flick threshold and the half-page threshold.
	/// </summary>
	private float _startTime;

	/// <summary>
	/// Stays true from InitializeEnhance until 0.3 s after StartEnhance finishes. Until then Update
	/// skips touch handling and OnLeft/OnRight refuse to turn.
	/// </summary>
	private bool _isDrag;

	/// <summary>
	/// List and lookup of item buttons that RemoveSelectedMaxEnhanceItem resets and clears;
	/// AddSelectedMaxEnhanceItem recreates both empty.
	/// </summary>
	private List<GameObject> _ilist;

	private Dictionary<string, InventoryItemViewBtns> _iDict;

	private GameObject _itemPref;

	private GameObject _baseObj;

	private GameObject _resultObj;

	private GameObject _evoBaseObj;

	private GameObject _evoResultObj;

	private EnhanceSetItemView _enhanceSetItemView;

	/// <summary>
	/// Base experience before the pending materials, captured in AddResultItem. _totalExp holds the
	/// experience after UpdateGoldAndExp adds the materials.
	/// </summary>
	private int _nowExp;

	private int _totalExp;

	/// <summary>
	/// Levels after and before an enhance, worked out in UpdateUserItemByEnhanceEvo and passed to
	/// the result view.
	/// </summary>
	private int _resultElv;

	private int _nowElv;

	/// <summary>
	/// Cost of the current selection as last computed by UpdateGoldAndExp; UpdateGold charges it.
	/// </summary>
	private int _gold;

	/// <summary>
	/// Set by updateGoldAttention when the player's gp is below _gold; while set, Update blinks the
	/// gold label.
	/// </summary>
	private bool _hasNotEnoghGold;

	/// <summary>
	/// True when the current evolution target is a legend weapon; it switches the button text and
	/// the event raised.
	/// </summary>
	private bool _isLegend;

	private int _blinkCount;

	private int _blinkLoopCount;

	/// <summary>
	/// Ring of the three pages in on-screen order, each with its stored x. OnLeft and OnRight keep
	/// the visible page at index 1. The list is empty until StartEnhance runs and is cleared by
	/// DisposeEnhance, so the code that indexes [0] to [2] depends on StartEnhance having finished.
	/// </summary>
	private List<PannelInfo> _pannelList;

	/// <summary>
	/// Negated x of the visible page. It starts at -640 so the entry at x 640 is on screen, and
	/// each page turn changes it by perDistance.
	/// </summary>
	private float _currentPannelX;

	/// <summary>
	/// Page (currentIndex) on which the current base was chosen; UpdateViewsAndFocusToBaseItem
	/// turns back to it.
	/// </summary>
	private int _baseItemPanelIndex = 0;

	private bool _isMove;

	/// <summary>
	/// Weapon category of the enhance base. UpdateGoldAndExp gives bonus experience to stone
	/// materials that match it.
	/// </summary>
	private EnhanceView.eBonusType _bonusType;

	/// <summary>
	/// Multiplier for matching stone materials; _sameRate is the multiplier for materials with the
	/// same master ID as the base. UpdateGoldAndExp floors both results.
	/// </summary>
	private float _bonusRate;

	private float _sameRate;

	/// <summary>
	/// Item ID accepted in place of any evolution material; null or empty turns off every wildcard
	/// check.
	/// </summary>
	private string _wildcardEvolutionMaterialID = null;

	private Action _onPressCloseButtonCallback = null;

	private Action<string> _onEvolutionCallback = null;

	private Action _onEnhanceCallback = null;

	private Action<string, InventoryItemViewBtns> _onPressWildcardEvolutionMaterialCallback = null;

	/// <summary>
	/// Set at the end of StartEnhance; OnClose ignores the close button until then.
	/// </summary>
	private bool _isInitView;

	public bool isMove
	{
		get
		{
			return this._isMove;
		}
	}

	public Action onPressCloseButtonCallback
	{
		get
		{
			return this._onPressCloseButtonCallback;
		}
		set
		{
			this._onPressCloseButtonCallback = value;
		}
	}

	public Action<string> onEvolutionCallback
	{
		get
		{
			return this._onEvolutionCallback;
		}
		set
		{
			this._onEvolutionCallback = value;
		}
	}

	public Action onEnhanceCallback
	{
		get
		{
			return this._onEnhanceCallback;
		}
		set
		{
			this._onEnhanceCallback = value;
		}
	}

	public Action<string, InventoryItemViewBtns> onPressWildcardEvolutionMaterialCallback
	{
		get
		{
			return this._onPressWildcardEvolutionMaterialCallback;
		}
		set
		{
			this._onPressWildcardEvolutionMaterialCallback = value;
		}
	}

	/// <summary>
	/// Must run before the other methods, because it creates the selection lists and dictionaries
	/// that the Add/Remove methods write into. Panels go to x 0, 640 and 1280, and the shared
	/// scroll panel is shifted to -640 so panels[1] (the weapon page, currentIndex 3) shows first.
	/// </summary>
	public void InitializeEnhance(float bonusRate, float sameRate, string wildcardEvolutionMaterialID)
	{
		this._isInitView = false;
		this._bonusRate = bonusRate;
		this._sameRate = sameRate;
		this._wildcardEvolutionMaterialID = wildcardEvolutionMaterialID;
		// Title slots follow currentIndex - 1, so slot 1 (page 2, protection) takes the 003 key
		// and slot 2 (page 3, weapons) takes the 002 key.
		this._titleName[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryTitle_001", true);
		this._titleName[1] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryTitle_003", true);
		this._titleName[2] = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryTitle_002", true);
		this.stockLb.text = string.Empty;
		this._enhanceSelectedList = new List<string>();
		this._evoSelectedList = new List<string>();
		this._enhanceSelectedRareList = new Dictionary<string, int>();
		this._selectedWildcardBaseItemIDDictionary = new Dictionary<string, string>();
		this._itemPref = RoomViewController.GetInstance().GetItemPref();
		this.dragableContents.transform.localPosition = new Vector3(0f, 62f, 0f);
		float scrollAditionalY = Utility.GetScrollAditionalY();
		this._enhanceSetItemView = this.enhanceSetItemView.GetComponent<EnhanceSetItemView>();
		this._enhanceSetItemView.Initialize();
		this.goldLb.text = string.Empty;
		this.enhanceBtnLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinEnhance_002", true);
		this.SetBtnDisplayState(this.enhanceBtn, false);
		this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
		this.SetBtnDisplayState(this.resetBtn, false);
		int gp = PlayerParamsManager.GetInstance().getGp();
		this.totalGpLb.text = "iCoin" + gp.ToString();
		this._scrView = this.scrollPannel.GetComponent<UIScrollView>();
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		iiview[0].Initialize();
		EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		iwview[0].Initialize();
		EnhanceProtectionView[] ipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		ipview[0].Initialize();
		// On low-spec devices the item and protection pages have their children turned off after
		// 0.3 s, leaving only the starting weapon page populated.
		if (Utility.IsLowSpecDevice())
		{
			QUABERENActionDelay.Action(0.3f).Play(delegate
			{
				iiview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				ipview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
			});
		}
		this.contentsInfo.SetActive(true);
		this.ShowPageNavi();
		// DisposeEnhance removes these handlers with matching -=. Calling InitializeEnhance again
		// without disposing first would subscribe them twice.
		this._scrView.onDragFinished += new UIScrollView.OnDragFinished(this.OnDragFinished);
		this._scrView.onDragStart += new UIScrollView.OnDragStart(this.OnDragStart);
		this._isDrag = true;
		this.currentIndex = 3;
		this._oldIndex = this.currentIndex;
		this.panels[0].transform.localPosition = new Vector3(0f, 0f, 0f);
		this.panels[1].transform.localPosition = new Vector3((float)this.perDistance, 0f, 0f);
		this.panels[2].transform.localPosition = new Vector3((float)(this.perDistance * 2), 0f, 0f);
		this.collisions[0].transform.localPosition = new Vector3(0f, -35f, 50f);
		this.collisions[1].transform.localPosition = new Vector3((float)this.perDistance, -35f, 50f);
		// Colliders are placed at 0, 640 and -640 here; StartEnhance later stores 0, 640 and 1280
		// for them, and ResetPannlesPosition applies those values.
		this.collisions[2].transform.localPosition = new Vector3((float)(-(float)this.perDistance), -35f, 50f);
		this._currentPannelX = -640f;
		this.UpdateEnhancePanelPos(this._currentPannelX);
		this.UpdateEnhancePanelClipPos(this._currentPannelX);
		this._blinkItemCount = 0;
		this._blinkItemLoopCount = 0;
		this._isStockOver = false;
		base.UpdateScrollRange(iiview[0].GetComponent<UIGrid>());
		base.InitScrollBar(this.panels);
		base.InitCenterOnChildTargets(iiview[0].GetComponent<UIGrid>(), false);
		// Zeroes every page's clip offset so each inner list starts at its top.
		foreach (GameObject pannel in this.panels)
		{
			UIPanel component = pannel.GetComponent<UIPanel>();
			if (component != null)
			{
				component.clipOffset = Vector2.zero;
			}
		}
		base.UpdateMomentumAmountForLowSpecDevice(this.panels);
		this._reloadSortRequest = false;
		base.StartCoroutine("StartEnhance");
	}

	/// <summary>
	/// Undoes InitializeEnhance. It empties every page and the set view, clears the saved base and
	/// material flags, and goes back to enhance mode at the first scroll position. It then empties
	/// the panel ring and unsubscribes the drag events.
	/// </summary>
	public void DisposeEnhance()
	{
		this._oldIndex = 1;
		this._enhanceSetItemView.RemoveAllItems();
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		iiview[0].ResetItemData(true);
		iiview[0].RemoveAllItems();
		iiview[0].AbstractResetItemsPosition();
		EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		iwview[0].ResetItemData(true);
		iwview[0].RemoveAllItems();
		iwview[0].AbstractResetItemsPosition();
		EnhanceProtectionView[] ipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		ipview[0].ResetItemData(true);
		ipview[0].RemoveAllItems();
		ipview[0].AbstractResetItemsPosition();
		SaveDataManager.GetInstance().PlayerParams.resetAllBase();
		SaveDataManager.GetInstance().PlayerParams.resetAllMaterial();
		// Caps the debug history at 20 lines: when it is full, the oldest entry is dropped before
		// the new timestamped one is added.
		if (DebugUtility.playableHistory.Count == 20)
		{
			DebugUtility.playableHistory.RemoveAt(0);
		}
		DebugUtility.playableHistory.Add("[FFFFFF] resetAllBase resetAllMaterial " + DateTime.Now.ToString("HH:mm:ss"));
		this.ResetEnhance(true, true);
		this.mode = EnhanceView.eDisplayMode.Enhance;
		// Called directly so the outer scroll view is unlocked and _isMove cleared even if a page
		// tween was cut short; _pannelList is still filled at this point.
		this.OnCompleteEnhancePanelMove();
		this._scrView.enabled = true;
		this._currentPannelX = -640f;
		this.UpdateEnhancePanelPos(this._currentPannelX);
		this.UpdateEnhancePanelClipPos(this._currentPannelX);
		// Stops the spring on the visible page before the ring is emptied; the Count check covers
		// a dispose that happens before StartEnhance ran.
		if (this._pannelList.Count != 0)
		{
			this._pannelList[1].scrView.DisableSpring();
		}
		this._pannelList.Clear();
		if (DebugUtility.playableHistory.Count == 20)
		{
			DebugUtility.playableHistory.RemoveAt(0);
		}
		DebugUtility.playableHistory.Add("[FFFFFF] _pannelList.Clear() " + DateTime.Now.ToString("HH:mm:ss"));
		this._scrView.onDragFinished -= new UIScrollView.OnDragFinished(this.OnDragFinished);
		this._scrView.onDragStart -= new UIScrollView.OnDragStart(this.OnDragStart);
		RoomViewController.GetInstance().inventryVerticalScrollMoveDelegate = null;
		DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
		// Destroys the preview icons left in both containers. Unity's Destroy takes effect at the
		// end of the frame, so iterating the children while destroying them is allowed.
		foreach (Transform transform in this.baseContainer.transform)
		{
			GameObject gameObject = transform.gameObject;
			UnityEngine.Object.Destroy(gameObject);
			gameObject = null;
		}
		foreach (Transform transform2 in this.resultContainer.transform)
		{
			GameObject gameObject2 = transform2.gameObject;
			UnityEngine.Object.Destroy(gameObject2);
			gameObject2 = null;
		}
	}

	/// <summary>
	/// Per-frame work: blinks the gold label, then decides which scroll views may move depending on
	/// drag lock, detail windows and touch count.
	/// </summary>
	private void Update()
	{
		base.UpdateItemStockOver(this.stockLb);
		// Every 20 frames while gold is short, a 0.4 s colour tween starts, alternating between
		// red-to-faded-white and white-to-faded-red. For example, frames 20, 40 and 60 start
		// tweens with _blinkCount 1, 2 and 3: odd, even, odd.
		if (this._hasNotEnoghGold)
		{
			this._blinkLoopCount++;
			if (this._blinkLoopCount % 20 == 0)
			{
				QUABERENTweenColor abgtweenColor = UITweener.Begin<QUABERENTweenColor>(this.goldLb.gameObject, 0.4f);
				this._blinkCount++;
				if (this._blinkCount % 2 == 0)
				{
					abgtweenColor.from = new Color(1f, 0f, 0f, 1f);
					abgtweenColor.to = new Color(1f, 1f, 1f, 0.5f);
				}
				else
				{
					abgtweenColor.from = new Color(1f, 1f, 1f, 1f);
					abgtweenColor.to = new Color(1f, 0f, 0f, 0.5f);
				}
				this._blinkLoopCount = 0;
			}
		}
		// Paging is not handled in evolution mode. This branch only turns the three page scroll
		// views back on if all of them were left off.
		if (this.mode == EnhanceView.eDisplayMode.Evolution)
		{
			if (!this._pannelList[0].scrView.enabled && !this._pannelList[1].scrView.enabled && !this._pannelList[2].scrView.enabled)
			{
				this._pannelList[0].scrView.enabled = true;
				this._pannelList[1].scrView.enabled = true;
				this._pannelList[2].scrView.enabled = true;
			}
			return;
		}
		// While _isDrag is set, nothing below runs, which also keeps the _pannelList indexing from
		// happening before StartEnhance has filled the ring.
		if (this._isDrag)
		{
			return;
		}
		if (this._scrView == null)
		{
			return;
		}
		// A new touch, or a mouse press when no touch exists, records the start time that
		// OnDragFinished measures.
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				this.OnTouchStart();
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				this.OnTouchStart();
			}
		}
		// While the outer view is locked horizontally, the inner vertical lists are frozen and
		// horizontal drag speed is set: 0.2 on low-spec devices, 1 elsewhere.
		if (this._scrView.lockState == UIScrollView.LockState.Horizontal)
		{
			base.ResetScrollBar(this.panels);
			if (Utility.IsLowSpecDevice())
			{
				this._scrView.customMovement = new Vector2(0.2f, 0f);
			}
			else
			{
				this._scrView.customMovement = new Vector2(1f, 0f);
			}
			this._pannelList[0].scrView.enabled = false;
			this._pannelList[1].scrView.enabled = false;
			this._pannelList[2].scrView.enabled = false;
		}
		// A vertical lock zeroes the outer horizontal movement and frees the inner lists.
		if (this._scrView.lockState == UIScrollView.LockState.Vertical)
		{
			this._scrView.customMovement = new Vector2(0f, 0f);
			this._pannelList[0].scrView.enabled = true;
			this._pannelList[1].scrView.enabled = true;
			this._pannelList[2].scrView.enabled = true;
		}
		// An open item or equipment detail, or a multi-touch, freezes all scrolling. This check
		// runs last, so it overrides both lock branches in the same frame.
		bool flag = 1 < Input.touchCount;
		if (RoomViewController.GetInstance().IsItemDetailOpen() || RoomViewController.GetInstance().IsEquipmentDetailOpen() || flag)
		{
			base.ResetScrollBar(this.panels);
			this._scrView.customMovement = new Vector2(0f, 0f);
			this._pannelList[0].scrView.enabled = false;
			this._pannelList[1].scrView.enabled = false;
			this._pannelList[2].scrView.enabled = false;
		}
	}

	/// <summary>
	/// Rebuilds the screen for the current mode. Evolution locks paging, clears the enhance
	/// selection, shows both arrows and the reset button, and may queue the evolution-material
	/// guide. Enhance clears all evolution objects and lists, refreshes all pages and waits for a
	/// base. Both paths end with the gold label showing zero.
	/// </summary>
	public void UpdateView(bool isUpdateBaseAndMaterial = true)
	{
		if (this.mode == EnhanceView.eDisplayMode.Evolution)
		{
			this._scrView.enabled = false;
			this.contentsInfo.SetActive(false);
			this.ResetEnhance(isUpdateBaseAndMaterial, true);
			if (!this._isLegend)
			{
				this.enhanceBtnLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinEnhance_001", true);
			}
			else
			{
				this.enhanceBtnLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinEnhance_004", true);
			}
			this.SetBtnDisplayState(this.resetBtn, true);
			this.selectBaseLb.SetActive(false);
			this.selectMaterialLb.SetActive(false);
			this.HidePageNavi();
			this._enhanceSetItemView.UpdateItemView(string.Empty, true);
			this.arrow1.SetActive(true);
			this.arrow2.SetActive(true);
			string text = "evolution_base";
			string text2 = "evolution_material_selected2";
			// The material guide is queued only when the evolution_base guide flag is 1 and the
			// evolution_material_selected2 flag is missing or 0.
			bool flag = SaveDataManager.GetInstance().PlayerParams.guide.ContainsKey(text) && SaveDataManager.GetInstance().PlayerParams.guide[text] == 1;
			if (flag)
			{
				bool flag2 = !SaveDataManager.GetInstance().PlayerParams.guide.ContainsKey(text2) || SaveDataManager.GetInstance().PlayerParams.guide[text2] == 0;
				if (flag2)
				{
					Vector3 evolutionMaterialIconPosition = this._enhanceSetItemView.GetEvolutionMaterialIconPosition();
					string text3 = "MenuGuide10_EvolutionMaterial";
					RoomViewController.GetInstance().AddGuideForEvolutionMaterial(text3, evolutionMaterialIconPosition, delegate
					{
					});
				}
			}
			this.ResetPannlesPosition();
		}
		else
		{
			this.selectMode = EnhanceView.eSelectMode.Base;
			this.RemoveBaseEvoItem();
			this.RemoveResultEvoItem();
			this.RemoveSelectedMaxEnhanceItem();
			this.ResetEvoMaterial();
			this.evoItemList.Clear();
			this._scrView.enabled = true;
			this.contentsInfo.SetActive(true);
			this.UpdateAllItemView();
			this.enhanceBtnLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinEnhance_002", true);
			this.SetBtnDisplayState(this.enhanceBtn, false);
			this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
			this.SetBtnDisplayState(this.resetBtn, false);
			this.selectBaseLb.SetActive(false);
			this.selectMaterialLb.SetActive(true);
			this.ShowPageNavi();
		}
		this.goldLb.text = "iCoin0";
	}

	/// <summary>
	/// Reports whether the outer horizontal scroll view is being dragged right now.
	/// </summary>
	public bool IsDragg()
	{
		return this._scrView.isDragging;
	}

	/// <summary>
	/// Restarts the flick timer and re-enables the outer view so a new drag can page.
	/// </summary>
	private void OnTouchStart()
	{
		this._scrView.enabled = true;
		this._startTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Does nothing while an item, equipment, skill or status window is open. Otherwise it leaves
	/// only ring entry 1, the visible page, able to scroll vertically.
	/// </summary>
	private void OnTouchEnded()
	{
		if (RoomViewController.GetInstance().IsItemDetailOpen())
		{
			return;
		}
		if (RoomViewController.GetInstance().IsEquipmentDetailOpen())
		{
			return;
		}
		if (DialogController.GetInstance().IsCommonSkillWindowOpen())
		{
			return;
		}
		if (DialogController.GetInstance().IsCommonPlayerStatusWindowOpen())
		{
			return;
		}
		this._startTime = Time.realtimeSinceStartup;
		this._scrView.enabled = true;
		for (int i = 0; i < this._pannelList.Count; i++)
		{
			if (this._pannelList[i].scrView != null)
			{
				if (i == 1)
				{
					this._pannelList[i].scrView.enabled = true;
				}
				else
				{
					this._pannelList[i].scrView.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Restarts the flick timer, so a drag that ends within 1 s of this call is judged with the
	/// 20-unit flick threshold.
	/// </summary>
	public void ResetFlick()
	{
		this._startTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Calls the close callback only once StartEnhance has finished and no page tween is running; a
	/// press during a tween is only logged.
	/// </summary>
	public void OnClose()
	{
		if (this._onPressCloseButtonCallback != null && this._isInitView && !this._isMove)
		{
			this._onPressCloseButtonCallback();
		}
		else if (this._isMove)
		{
			Debug.LogError("EnhanceView OnClose _isMove:" + this._isMove);
		}
	}

	/// <summary>
	/// Waits 0.1 s, then builds the ring with x 0, 640 and 1280, re-centres at -640, resets clips,
	/// and sets title, sort label and arrow icons for page 3. It then installs the vertical-scroll
	/// callback. Input opens 0.3 s later through _isDrag, and _isInitView makes the screen
	/// closable.
	/// </summary>
	private IEnumerator StartEnhance()
	{
		yield return new WaitForSeconds(0.1f);
		base.UpdateTotalItemNum(this.stockLb, this.currentIndex, false);
		this._pannelList = new List<PannelInfo>();
		PannelInfo pinfo = new PannelInfo();
		pinfo.pannelObject = this.panels[0];
		pinfo.collider = this.collisions[0];
		pinfo.x = 0f;
		pinfo.scrView = this.panels[0].GetComponent<UIScrollView>();
		this._pannelList.Add(pinfo);
		pinfo = new PannelInfo();
		pinfo.pannelObject = this.panels[1];
		pinfo.collider = this.collisions[1];
		pinfo.x = 640f;
		pinfo.scrView = this.panels[1].GetComponent<UIScrollView>();
		// The second and third entries start disabled; all three are enabled again further down,
		// once positions and clips are reset.
		pinfo.scrView.enabled = false;
		this._pannelList.Add(pinfo);
		pinfo = new PannelInfo();
		pinfo.pannelObject = this.panels[2];
		pinfo.collider = this.collisions[2];
		pinfo.x = 1280f;
		pinfo.scrView = this.panels[2].GetComponent<UIScrollView>();
		pinfo.scrView.enabled = false;
		this._pannelList.Add(pinfo);
		this.currentIndex = 3;
		this._oldIndex = this.currentIndex;
		this.panels[0].transform.localPosition = new Vector3(0f, 0f, 0f);
		this.panels[1].transform.localPosition = new Vector3((float)this.perDistance, 0f, 0f);
		this.panels[2].transform.localPosition = new Vector3((float)(this.perDistance * 2), 0f, 0f);
		this._currentPannelX = -640f;
		this.UpdateEnhancePanelPos(this._currentPannelX);
		this.UpdateEnhancePanelClipPos(this._currentPannelX);

		Vector2 vector;
		int i;
		for (i = 0; i < this._pannelList.Count; i++)
		{
			vector = this._pannelList[i].scrView.panel.clipOffset;
			vector.x = 0f;
			vector.y = 0f;
			this._pannelList[i].scrView.panel.clipOffset = vector;
		}
		this.leftBtnIcon.text = this._btnIconNames[0];
		this.rightBtnIcon.text = this._btnIconNames[1];
		this.titleLb.text = this._titleName[this.currentIndex - 1];
		this.UpdateSotedItemName();
		this.UpdatePageNavi(this.currentIndex);
		this._scrView.enabled = true;
		this._pannelList[0].scrView.enabled = true;
		this._pannelList[1].scrView.enabled = true;
		this._pannelList[2].scrView.enabled = true;
		this._pannelList[0].scrView.InitScrollPosition();
		this._pannelList[1].scrView.InitScrollPosition();
		this._pannelList[2].scrView.InitScrollPosition();
		EnhanceItemView[] pview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		EnhanceWeaponView[] wview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		EnhanceProtectionView[] ppivew = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		// RoomViewController runs this when the inventory scrolls vertically. It refreshes only
		// the visible page's contents, updates centering on all three pages, and re-applies the
		// horizontal position and clip offset from _currentPannelX.
		RoomViewController.GetInstance().inventryVerticalScrollMoveDelegate = delegate()
		{
			if (this.currentIndex == 1)
			{
				pview[0].UpdateScrollContents(false, false);
			}
			if (this.currentIndex == 3)
			{
				wview[0].UpdateScrollContents(false, false);
			}
			if (this.currentIndex == 2)
			{
				ppivew[0].UpdateScrollContents(false, false);
			}
			if (pview[0].uiScrollView != null)
			{
				// Centering is enabled over the range 30 to scrollH + 50, using the height
				// GetScrollH derives from the item count.
				int scrollH = this.GetScrollH();
				this.UpdateCenterOnChildEnabled(pview[0].uiScrollView.gameObject, pview[0].gameObject, 30, scrollH + 50);
				this.UpdateCenterOnChildEnabled(wview[0].uiScrollView.gameObject, wview[0].gameObject, 30, scrollH + 50);
				this.UpdateCenterOnChildEnabled(ppivew[0].uiScrollView.gameObject, ppivew[0].gameObject, 30, scrollH + 50);
			}
			this.UpdateEnhancePanelPos(this._currentPannelX);
			this.UpdateEnhancePanelClipPos(this._currentPannelX);
		};
		QUABERENActionDelay.Action(0.3f).Play(delegate
		{
			this._isDrag = false;
		});
		this.AddGuideRequest();
		this._isInitView = true;
		yield break;
	}

	/// <summary>
	/// Queues the evolution guide when any weapon can evolve, otherwise the enhance guide.
	/// </summary>
	public void AddGuideRequest()
	{
		if (this.HasEnabledEvolutionWeapon())
		{
			RoomViewController.GetInstance().AddGuide(RoomViewController.eGuide.EVOLUTION_BASE);
		}
		else
		{
			RoomViewController.GetInstance().AddGuide(RoomViewController.eGuide.ENHANCE_BASE);
		}
	}

	/// <summary>
	/// True when an owned weapon has reached its master enhanceMaxLevel and either has an evolution
	/// result or qualifies for legend evolution. A null or empty weapon list gives false.
	/// </summary>
	private bool HasEnabledEvolutionWeapon()
	{
		List<SaveData.UserItem> weapon = SaveDataManager.GetInstance().PlayerParams.userItems.Weapon;
		if (weapon != null && weapon.Count > 0)
		{
			foreach (SaveData.UserItem userItem in weapon)
			{
				EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(userItem.id);
				int enhanceMaxLevel = masterData.enhanceMaxLevel;
				if (userItem.EnhanceLevel >= enhanceMaxLevel)
				{
					bool flag = !string.IsNullOrEmpty(masterData.evolutionItemID) || EquipmentsMasterManager.GetInstance().IsEnabledLegendEvolution(userItem.id);
					if (flag)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public UIScrollView GetPanelScrView()
	{
		return this._scrView;
	}

	/// <summary>
	/// Slides the outer panel to dx. When animated, _isMove is set and the outer view is disabled
	/// until OnCompleteEnhancePanelMove clears them. A non-animated move skips that handler, so
	/// titles, icons and _oldIndex are not refreshed by it.
	/// </summary>
	private void movePanelTo(float dx, bool animated = true)
	{
		if (animated)
		{
			this._isMove = true;
			this._scrView.enabled = false;
		}
		// After a page change, each page's SpringPanel target x is re-aimed at its stored ring x
		// so a running spring does not pull the page out of place.
		if (this._oldIndex != this.currentIndex)
		{
			for (int i = 0; i < this._pannelList.Count; i++)
			{
				if (this._pannelList[i].scrView.gameObject.GetComponent<SpringPanel>() != null)
				{
					Vector3 target = this._pannelList[i].scrView.gameObject.GetComponent<SpringPanel>().target;
					this._pannelList[i].scrView.gameObject.GetComponent<SpringPanel>().target = new Vector3(this._pannelList[i].x, target.y, target.z);
				}
			}
		}
		EnhanceItemView[] ipview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		EnhanceProtectionView[] ippivew = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		// Nudges the three list views to y 0.01 during the move; OnCompleteEnhancePanelMove puts
		// them back at 0.
		ipview[0].gameObject.transform.localPosition = new Vector3(0f, 0.01f, 0f);
		iwview[0].gameObject.transform.localPosition = new Vector3(0f, 0.01f, 0f);
		ippivew[0].gameObject.transform.localPosition = new Vector3(0f, 0.01f, 0f);
		if (!animated)
		{
			this.UpdateEnhancePanelPos(dx);
			this.UpdateEnhancePanelClipPos(dx);
			return;
		}
		float time = 0.2f;
		// iTween calls the update and complete handlers by method name, so renaming
		// tweenOnUpdateEnhancePanelPosCallBack or OnCompleteEnhancePanelMove quietly stops them
		// running.
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this._scrView.panel.transform.localPosition.x,
			"to",
			dx,
			"time",
			time,
			"onupdatetarget",
			base.gameObject,
			"onupdate",
			"tweenOnUpdateEnhancePanelPosCallBack",
			"oncomplete",
			"OnCompleteEnhancePanelMove",
			"oncompleteparams",
			string.Empty,
			"easetype",
			iTween.EaseType.easeOutCubic
		}));
		// Drives the clip offset alongside the position with the same time and easing, so both
		// finish together. It has no oncomplete of its own; only the first tween signals
		// completion.
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			-this._scrView.panel.clipOffset.x,
			"to",
			dx,
			"time",
			time,
			"onupdatetarget",
			base.gameObject,
			"onupdate",
			"tweenOnUpdateEnhancePanelClipPosCallBack",
			"oncompleteparams",
			string.Empty,
			"easetype",
			iTween.EaseType.easeOutCubic
		}));
	}

	/// <summary>
	/// Ends a page move. It unlocks scrolling and resets the list positions, and when the page
	/// changed it refreshes the contents, arrow icons, title, sort label, stock count and page
	/// indicator.
	/// </summary>
	private void OnCompleteEnhancePanelMove()
	{
		// Returns before clearing _isMove if the view is disabled or the scroll panel is hidden.
		if (!base.enabled)
		{
			return;
		}
		if (!this.scrollPannel.activeSelf)
		{
			Debug.LogWarning("EnhanceView OnCompleteEnhancePanelMove !scrollPannel.activeSelf");
			return;
		}
		this._isMove = false;
		this._scrView.lockState = UIScrollView.LockState.None;
		this._scrView.enabled = true;
		if (this._pannelList.Count != 0)
		{
			this._pannelList[0].scrView.enabled = true;
			this._pannelList[1].scrView.enabled = true;
			this._pannelList[2].scrView.enabled = true;
		}
		EnhanceItemView[] pview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		EnhanceWeaponView[] wview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		EnhanceProtectionView[] ppivew = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		pview[0].gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		wview[0].gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		ppivew[0].gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		// With a detail window open or an item press in progress, it stops after re-enabling
		// scrolling and leaves the page refresh and _oldIndex unchanged.
		if (RoomViewController.GetInstance().IsItemDetailOpen() || RoomViewController.GetInstance().IsEquipmentDetailOpen())
		{
			return;
		}
		if (RoomViewController.GetInstance().itemDetailPressState != RoomViewController.eItemDetailPress.NONE)
		{
			return;
		}
		base.ResetScrollViewDragID(this.panels);
		if (this._oldIndex == this.currentIndex)
		{
			return;
		}
		this.ResetPannlesPosition();
		if (this._oldIndex != this.currentIndex)
		{
			pview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			pview[0].UpdateScrollContents(false, false);
			wview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			wview[0].UpdateScrollContents(false, false);
			ppivew[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			ppivew[0].UpdateScrollContents(false, false);
		}
		// Each page gets its own pair of arrow icons. On low-spec devices the two pages not shown
		// have their children turned off.
		if (this.currentIndex == 1)
		{
			this.leftBtnIcon.text = this._btnIconNames[this.currentIndex];
			this.rightBtnIcon.text = this._btnIconNames[2];
			if (Utility.IsLowSpecDevice())
			{
				wview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				ppivew[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
			}
		}
		if (this.currentIndex == 2)
		{
			this.leftBtnIcon.text = this._btnIconNames[this.currentIndex];
			this.rightBtnIcon.text = this._btnIconNames[0];
			if (Utility.IsLowSpecDevice())
			{
				pview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				wview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
			}
		}
		if (this.currentIndex == 3)
		{
			this.leftBtnIcon.text = this._btnIconNames[0];
			this.rightBtnIcon.text = this._btnIconNames[1];
			if (Utility.IsLowSpecDevice())
			{
				pview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				ppivew[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
			}
		}
		this.titleLb.text = this._titleName[this.currentIndex - 1];
		this.UpdateSotedItemName();
		base.UpdateTotalItemNum(this.stockLb, this.currentIndex, false);
		this.UpdatePageNavi(this.currentIndex);
		// ReloadSort reloads the page named by _oldIndex, the page just left, so it must run
		// before _oldIndex is overwritten below.
		this.ReloadSort();
		this._oldIndex = this.currentIndex;
	}

	/// <summary>
	/// Runs on low-spec devices only. Before a page turn it resets and refills the neighbouring
	/// page the turn will show, since other pages are deactivated there. OnRight passes isLeft true
	/// and OnLeft false. For example, on page 1, true refreshes the protection page (page 2, where
	/// OnRight goes) and false refreshes the weapon page (page 3, where OnLeft wraps to).
	/// </summary>
	private void UpdateBothSideScrollPanelContents(bool isBoth = false, bool isLeft = false)
	{
		if (!Utility.IsLowSpecDevice())
		{
			return;
		}
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		EnhanceProtectionView[] ipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		if (this.currentIndex == 1)
		{
			if (isBoth)
			{
				ipview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				ipview[0].UpdateScrollContents(false, false);
				iwview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iwview[0].UpdateScrollContents(false, false);
			}
			else if (isLeft)
			{
				ipview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				ipview[0].UpdateScrollContents(false, false);
			}
			else
			{
				iwview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iwview[0].UpdateScrollContents(false, false);
			}
		}
		if (this.currentIndex == 2)
		{
			if (isBoth)
			{
				iwview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iwview[0].UpdateScrollContents(false, false);
				iiview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iiview[0].UpdateScrollContents(false, false);
			}
			else if (isLeft)
			{
				iwview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iwview[0].UpdateScrollContents(false, false);
			}
			else
			{
				iiview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iiview[0].UpdateScrollContents(false, false);
			}
		}
		if (this.currentIndex == 3)
		{
			if (isBoth)
			{
				iiview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iiview[0].UpdateScrollContents(false, false);
				ipview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				ipview[0].UpdateScrollContents(false, false);
			}
			else if (isLeft)
			{
				iiview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				iiview[0].UpdateScrollContents(false, false);
			}
			else
			{
				ipview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
				ipview[0].UpdateScrollContents(false, false);
			}
		}
	}

	/// <summary>
	/// Moves every page and collider back to its stored ring x and zeroes each page's clip offset,
	/// which also snaps the inner lists to their tops.
	/// </summary>
	private void ResetPannlesPosition()
	{
		for (int i = 0; i < this._pannelList.Count; i++)
		{
			this._pannelList[i].pannelObject.transform.localPosition = new Vector3(this._pannelList[i].x, 0f, 0f);
			this._pannelList[i].collider.transform.localPosition = new Vector3(this._pannelList[i].x, -35f, 50f);
			Vector2 vector = this._pannelList[i].scrView.panel.clipOffset;
			vector.x = 0f;
			vector.y = 0f;
			this._pannelList[i].scrView.panel.clipOffset = vector;
		}
	}

	/// <summary>
	/// Called by iTween each frame with the tweened x.
	/// </summary>
	private void tweenOnUpdateEnhancePanelPosCallBack(float newValue)
	{
		this.UpdateEnhancePanelPos(newValue);
	}

	private void tweenOnUpdateEnhancePanelClipPosCallBack(float newValue)
	{
		this.UpdateEnhancePanelClipPos(newValue);
	}

	/// <summary>
	/// Only x follows the argument; y stays at -45 and z at 0.
	/// </summary>
	private void UpdateEnhancePanelPos(float targetX)
	{
		Vector3 localPosition = default(Vector3);
		localPosition.x = targetX;
		localPosition.y = -45f;
		localPosition.z = 0f;
		this._scrView.panel.transform.localPosition = localPosition;
	}

	/// <summary>
	/// The clip offset is the negated position, so shifting the panel to -1280 moves its clip
	/// window to +1280. The visible window stays fixed on screen while the content slides under it.
	/// </summary>
	private void UpdateEnhancePanelClipPos(float targetX)
	{
		Vector2 vector = this._scrView.panel.clipOffset;
		vector.x = targetX * -1f;
		this._scrView.panel.clipOffset = vector;
	}

	public void OnLeft()
	{
		this.OnLeft(true);
	}

	/// <summary>
	/// Turns one page left; extra touches, a disabled view, setup in progress or a pending item
	/// press make it return with no changes. The leftmost entry moves to the right end at last x +
	/// perDistance. For example, ring x 0, 640, 1280 at view -640 becomes 640, 1280, 1920 at view
	/// -1280, keeping the visible page at index 1.
	/// </summary>
	public void OnLeft(bool animated)
	{
		if (Input.touchCount > 1)
		{
			Debug.LogWarning("EnhanceView OnLeft Input.touchCount:" + Input.touchCount);
			return;
		}
		if (!base.enabled)
		{
			return;
		}
		if (this._isDrag)
		{
			return;
		}
		if (RoomViewController.GetInstance().itemDetailPressState != RoomViewController.eItemDetailPress.NONE)
		{
			return;
		}
		this.UpdateBothSideScrollPanelContents(false, false);
		RoomViewController.GetInstance().globalScrollState = RoomViewController.eGlobalScrollState.ACTIVE;
		// Page numbers wrap downward: 1 goes to MAX_PANNEL_NUM (3).
		this.currentIndex--;
		if (this.currentIndex < 1)
		{
			this.currentIndex = this.MAX_PANNEL_NUM;
		}
		float num = this._pannelList[this._pannelList.Count - 1].x + (float)this.perDistance;
		GameObject pannelObject = this._pannelList[0].pannelObject;
		GameObject collider = this._pannelList[0].collider;
		this._pannelList.RemoveAt(0);
		PannelInfo pannelInfo = new PannelInfo();
		pannelInfo.pannelObject = pannelObject;
		pannelInfo.collider = collider;
		pannelInfo.x = num;
		pannelInfo.scrView = pannelObject.GetComponent<UIScrollView>();
		this._pannelList.Add(pannelInfo);
		this._currentPannelX -= (float)this.perDistance;
		this.movePanelTo(this._currentPannelX, animated);
		DRAudioManager.GetInstance().PlaySE("system_swipe", null);
	}

	public void OnRight()
	{
		this.OnRight(true);
	}

	/// <summary>
	/// Turns one page right, with the same guards as OnLeft. The rightmost entry moves to the front
	/// at first x - perDistance. For example, ring x 0, 640, 1280 at view -640 becomes -640, 0, 640
	/// at view 0, so the visible page stays at index 1.
	/// </summary>
	public void OnRight(bool animated)
	{
		if (Input.touchCount > 1)
		{
			Debug.LogWarning("EnhanceView OnRight Input.touchCount:" + Input.touchCount);
			return;
		}
		if (!base.enabled)
		{
			return;
		}
		if (this._isDrag)
		{
			return;
		}
		if (RoomViewController.GetInstance().itemDetailPressState != RoomViewController.eItemDetailPress.NONE)
		{
			return;
		}
		this.UpdateBothSideScrollPanelContents(false, true);
		RoomViewController.GetInstance().globalScrollState = RoomViewController.eGlobalScrollState.ACTIVE;
		this.currentIndex++;
		// Page numbers wrap upward: MAX_PANNEL_NUM goes to 1.
		if (this.currentIndex > this.MAX_PANNEL_NUM)
		{
			this.currentIndex = 1;
		}
		float num = this._pannelList[0].x - (float)this.perDistance;
		GameObject pannelObject = this._pannelList[this._pannelList.Count - 1].pannelObject;
		GameObject collider = this._pannelList[this._pannelList.Count - 1].collider;
		PannelInfo pannelInfo = new PannelInfo();
		pannelInfo.pannelObject = pannelObject;
		pannelInfo.collider = collider;
		pannelInfo.x = num;
		pannelInfo.scrView = pannelObject.GetComponent<UIScrollView>();
		this._pannelList.Insert(0, pannelInfo);
		this._pannelList.RemoveAt(this._pannelList.Count - 1);
		this._currentPannelX += (float)this.perDistance;
		this.movePanelTo(this._currentPannelX, animated);
		DRAudioManager.GetInstance().PlaySE("system_swipe", null);
	}

	public void OnDragStart()
	{
		DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
	}

	private void OnMove(UIPanel panel)
	{
	}

	/// <summary>
	/// Decides the outcome when a drag on the outer view ends. A vertically locked drag just snaps
	/// back to the current page.
	/// </summary>
	public void OnDragFinished()
	{
		if (this._scrView.lockState == UIScrollView.LockState.Vertical)
		{
			this.movePanelTo(this._currentPannelX, true);
			return;
		}
		// Without a current touch, nothing happens; IsEnabledChangePage can also veto the turn.
		if (UICamera.currentTouch != null)
		{
			if (!this.IsEnabledChangePage())
			{
				return;
			}
			Vector2 totalDelta = UICamera.currentTouch.totalDelta;
			// A drag lasting up to 1 s is a flick and needs only 20 units; a slower drag needs
			// 320, half a page. For example, 200 units in 0.5 s turns the page, while 200 units
			// over 2 s snaps back. A positive x delta calls OnRight.
			if (Time.realtimeSinceStartup - this._startTime <= 1f)
			{
				if (totalDelta.x > 20f)
				{
					this.OnRight();
					return;
				}
				if (totalDelta.x < -20f)
				{
					this.OnLeft();
					return;
				}
				this.movePanelTo(this._currentPannelX, true);
			}
			else
			{
				if (totalDelta.x > 320f)
				{
					this.OnRight();
				}
				else if (totalDelta.x < -320f)
				{
					this.OnLeft();
				}
				else
				{
					this.movePanelTo(this._currentPannelX, true);
				}
			}
		}
	}

	/// <summary>
	/// Only the weapon and protection pages are asked; the item page is not checked.
	/// </summary>
	public bool HasBaseItem()
	{
		EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		if (iwview[0].HasBaseItem())
		{
			return true;
		}
		EnhanceProtectionView[] ipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		return ipview[0].HasBaseItem();
	}

	/// <summary>
	/// Records a material and marks it on all three pages. The dictionary's Add throws on a key it
	/// already holds, so each ID must be added only once until it is removed.
	/// </summary>
	public void AddEnhanceMaterial(string id, int rareNum)
	{
		this._enhanceSelectedList.Add(id);
		this._enhanceSelectedRareList.Add(id, rareNum);
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		iiview[0].UpdateMaterialEquip(id, false);
		EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		iwview[0].UpdateMaterialEquip(id, false);
		EnhanceProtectionView[] ipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		ipview[0].UpdateMaterialEquip(id, false);
	}

	/// <summary>
	/// Removes every occurrence of the ID from the list; an ID that is not present is ignored by
	/// both collections.
	/// </summary>
	public void RemoveEnhanceMaterial(string id)
	{
		this._enhanceSelectedList.RemoveAll((string eid) => eid == id);
		this._enhanceSelectedRareList.Remove(id);
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		iiview[0].UpdateMaterialEquip(id, true);
		EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		iwview[0].UpdateMaterialEquip(id, true);
		EnhanceProtectionView[] ipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		ipview[0].UpdateMaterialEquip(id, true);
	}

	/// <summary>
	/// Returns the live list, so callers see later additions and removals.
	/// </summary>
	public List<string> GetEnhanceSelectedList()
	{
		return this._enhanceSelectedList;
	}

	/// <summary>
	/// The null checks let it run before InitializeEnhance has created the collections.
	/// </summary>
	public void ResetEnhanceMaterial()
	{
		if (this._enhanceSelectedList != null)
		{
			this._enhanceSelectedList.Clear();
		}
		if (this._enhanceSelectedRareList != null)
		{
			this._enhanceSelectedRareList.Clear();
		}
	}

	/// <summary>
	/// Reports full at five or more selected materials.
	/// </summary>
	public bool IsEnhanceMaterialFull()
	{
		return 5 <= this._enhanceSelectedList.Count;
	}

	/// <summary>
	/// The list accepts duplicates. A wildcard replacement is recorded only when one is given and
	/// the ID has none yet.
	/// </summary>
	public void AddEvoMaterial(string id, string replaceBaseItemID = null)
	{
		this._evoSelectedList.Add(id);
		if (!string.IsNullOrEmpty(replaceBaseItemID) && !this._selectedWildcardBaseItemIDDictionary.ContainsKey(id))
		{
			this._selectedWildcardBaseItemIDDictionary.Add(id, replaceBaseItemID);
		}
	}

	public void RemoveEvoMaterial(string id)
	{
		this._evoSelectedList.RemoveAll((string eid) => eid == id);
		if (this._selectedWildcardBaseItemIDDictionary.ContainsKey(id))
		{
			this._selectedWildcardBaseItemIDDictionary.Remove(id);
		}
	}

	public List<string> GetEvoSelectedList()
	{
		return this._evoSelectedList;
	}

	public Dictionary<string, string> GetSelectedWildcardBaseItemIDDictionary()
	{
		return this._selectedWildcardBaseItemIDDictionary;
	}

	public void ResetEvoMaterial()
	{
		if (this._evoSelectedList != null)
		{
			this._evoSelectedList.Clear();
		}
		if (this._selectedWildcardBaseItemIDDictionary != null)
		{
			this._selectedWildcardBaseItemIDDictionary.Clear();
		}
	}

	/// <summary>
	/// The caller supplies the required count; reports true once at least that many materials are
	/// selected.
	/// </summary>
	public bool IsEvoMaterialFull(int max)
	{
		return max <= this._evoSelectedList.Count;
	}

	/// <summary>
	/// True only when the set view has a selected list and the ID is either the wildcard or one of
	/// its entries.
	/// </summary>
	public bool isEvoMaterialSetAvailable(string itemID)
	{
		if (this._enhanceSetItemView.selectedList != null)
		{
			if (this.IsWildcardEvolutionMaterial(itemID))
			{
				return true;
			}
			for (int i = 0; i < this._enhanceSetItemView.selectedList.Count; i++)
			{
				if (this._enhanceSetItemView.selectedList[i] == itemID)
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsWildcardEvolutionMaterial(string itemID)
	{
		return !string.IsNullOrEmpty(this._wildcardEvolutionMaterialID) && this._wildcardEvolutionMaterialID == itemID;
	}

	/// <summary>
	/// Passes the press on to the registered handler, if there is one.
	/// </summary>
	public void OnPressWildcardEvolutionMaterial(string actualItemID, InventoryItemViewBtns button)
	{
		if (this._onPressWildcardEvolutionMaterialCallback != null)
		{
			this._onPressWildcardEvolutionMaterialCallback(actualItemID, button);
		}
	}

	/// <summary>
	/// Makes the given item the enhance base and records the page it came from. Equipment gets a
	/// bonus category from its master sort, and the base icon stays hidden until a material is
	/// chosen. Selection then moves to materials and the pages re-sort.
	/// </summary>
	public void AddBaseItem(string itemID, string id, bool isItem)
	{
		this._baseItemID = itemID;
		this._baseID = id;
		this._baseItemPanelIndex = this.currentIndex;
		this._baseObj = NGUITools.AddChild(this.baseContainer, this._itemPref);
		InventoryItemViewBtns component = this._baseObj.GetComponent<InventoryItemViewBtns>();
		this._bonusType = EnhanceView.eBonusType.None;
		string text = string.Empty;
		if (!isItem)
		{
			EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
			if (masterData.sort == "lance")
			{
				this._bonusType = EnhanceView.eBonusType.Lance;
			}
			else if (masterData.sort == "axe")
			{
				this._bonusType = EnhanceView.eBonusType.Axe;
			}
			else if (masterData.sort == "sword")
			{
				// A sword that lists the Skill_PhysicalSengokuKiller skill counts as Katana, not
				// Sword; skillNum is checked first before searching skillIDs.
				if (masterData.skillNum > 0 && Array.IndexOf<string>(masterData.skillIDs, "Skill_PhysicalSengokuKiller") >= 0)
				{
					this._bonusType = EnhanceView.eBonusType.Katana;
				}
				else
				{
					this._bonusType = EnhanceView.eBonusType.Sword;
				}
			}
			else if (masterData.sort == "whip")
			{
				this._bonusType = EnhanceView.eBonusType.Whip;
			}
			else if (masterData.sort == "hummer")
			{
				this._bonusType = EnhanceView.eBonusType.Hummer;
			}
			text = masterData.icon;
			component.UpdateEquipAtlas();
		}
		else
		{
			text = ItemMasterManager.GetInstance().GetMasterData(itemID).icon;
		}
		Debug.Log(string.Concat(new object[]
		{
			"EnhanceView AddBaseItem _bonusType:",
			this._bonusType,
			" itemID:",
			itemID
		}));
		component.pic.spriteName = text;
		component.pic.MakePixelPerfect();
		component.pic.transform.localScale = new Vector3(1.66f, 1.66f, 1f);
		component.rarity.enabled = false;
		Utility.CustomSetActive(component.equip, 0f);
		Utility.CustomSetActive(component.overlay, 0f);
		component.bg.SetActive(false);
		component.valueObj.transform.localPosition = new Vector3(0f, -21f, -50f);
		SaveData.UserItem userItemsTable = InventryItemManager.GetInstance().GetUserItemsTable(itemID, id);
		int enhanceLevel = userItemsTable.EnhanceLevel;
		// The level label appears only from level 1 up; level 0 leaves it blank.
		if (enhanceLevel >= 1)
		{
			component.valueLb.text = "iEnhance" + enhanceLevel.ToString();
		}
		else
		{
			component.valueLb.text = string.Empty;
		}
		float enhanceExpBarValueFromTable = InventryItemManager.GetInstance().GetEnhanceExpBarValueFromTable(userItemsTable, itemID, 0, 0, 0);
		component.UpdateEnhanceExp(enhanceExpBarValueFromTable);
		component.btntype = InventoryItemViewBtns.eBtnType.Disabled;
		component.ShowEnhanceExpBar();
		this.SetBtnDisplayState(this.resetBtn, true);
		// The enhance button can light up only when materials are already selected.
		if (this._enhanceSelectedList.Count != 0)
		{
			this.SetBtnDisplayState(this.enhanceBtn, true);
			this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = true;
		}
		this.selectBaseLb.SetActive(false);
		// With no materials yet, the base icon is hidden and the prompt shown; AddResultItem makes
		// the icon visible once a material exists.
		if (this._enhanceSelectedList.Count == 0)
		{
			this._baseObj.SetActive(false);
			this.selectMaterialLb.SetActive(true);
		}
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		base.InitCenterOnChildTargets(iiview[0].GetComponent<UIGrid>(), true);
		this.selectMode = EnhanceView.eSelectMode.Material;
		this.AutoSort(true, false);
	}

	/// <summary>
	/// Evolution mode skips the re-sort that enhance mode performs after the base is removed.
	/// </summary>
	public void RemoveBaseItem(bool isRemoveBaseAssets = true)
	{
		if (isRemoveBaseAssets)
		{
			this.RemoveBaseAssets();
		}
		if (this.mode != EnhanceView.eDisplayMode.Evolution)
		{
			this.AutoSort(false, true);
		}
	}

	/// <summary>
	/// Destroys the base icon and the result preview and zeroes the accumulated experience. The
	/// reset button stays as it was only while materials remain selected.
	/// </summary>
	private void RemoveBaseAssets()
	{
		UnityEngine.Object.Destroy(this._baseObj);
		this._baseObj = null;
		this.RemoveResultItem();
		this._totalExp = 0;
		if (this._enhanceSelectedList.Count == 0)
		{
			this.SetBtnDisplayState(this.enhanceBtn, false);
			this.SetBtnDisplayState(this.resetBtn, false);
		}
		else
		{
			this.SetBtnDisplayState(this.enhanceBtn, false);
		}
		this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
		this.selectBaseLb.SetActive(true);
		this.selectMaterialLb.SetActive(false);
		if (this._baseObj != null)
		{
			this._baseObj.SetActive(false);
		}
		this.arrow1.SetActive(false);
		this.arrow2.SetActive(false);
		this.selectMode = EnhanceView.eSelectMode.Base;
	}

	/// <summary>
	/// Builds the preview of the enhanced base. It needs a base; with no materials it removes the
	/// preview and blanks the gold label. It then sums experience and cost, finds the level the
	/// total reaches, and sets the level label, the progress bar and the gold warning.
	/// </summary>
	public void AddResultItem()
	{
		if (this._baseObj == null)
		{
			return;
		}
		if (this._enhanceSelectedList.Count == 0)
		{
			this.RemoveResultItem();
			this.goldLb.text = string.Empty;
			return;
		}
		this._baseObj.SetActive(true);
		this.arrow1.SetActive(true);
		this.arrow2.SetActive(true);
		if (this._isFirstSelect)
		{
			RoomViewController.GetInstance().AddGuide(RoomViewController.eGuide.ENHANCE_MATERIAL);
			this._isFirstSelect = false;
		}
		if (this._resultObj == null)
		{
			this._resultObj = NGUITools.AddChild(this.resultContainer, this._itemPref);
		}
		InventoryItemViewBtns component = this._baseObj.GetComponent<InventoryItemViewBtns>();
		InventoryItemViewBtns component2 = this._resultObj.GetComponent<InventoryItemViewBtns>();
		// Both preview icons are made non-interactive.
		this._baseObj.GetComponent<ButtonActions>().enabled = false;
		this._baseObj.GetComponent<BoxCollider>().enabled = false;
		this._resultObj.GetComponent<ButtonActions>().enabled = false;
		this._resultObj.GetComponent<BoxCollider>().enabled = false;
		string spriteName = component.pic.spriteName;
		if (component.itemType != InventoryItemViewBtns.eItemType.Item)
		{
			component2.UpdateEquipAtlas();
		}
		component2.itemID = this._baseItemID;
		component2.pic.spriteName = spriteName;
		component2.pic.MakePixelPerfect();
		component2.pic.transform.localScale = new Vector3(1.66f, 1.66f, 1f);
		component2.rarity.enabled = false;
		Utility.CustomSetActive(component2.equip, 0f);
		Utility.CustomSetActive(component2.overlay, 0f);
		component2.bg.SetActive(false);
		component2.valueObj.transform.localPosition = new Vector3(0f, -21f, -50f);
		string[] array = this._baseItemID.Split(new char[]
		{
			'_'
		});
		if (array[0] == "Weapon")
		{
			component2.itemType = InventoryItemViewBtns.eItemType.Weapon;
		}
		SaveData.UserItem userItemsTable = InventryItemManager.GetInstance().GetUserItemsTable(this._baseItemID, this._baseID);
		this._totalExp = userItemsTable.EnhanceExp;
		int num = userItemsTable.EnhanceLevel;
		EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(this._baseItemID);
		string enhanceLevelType = masterData.enhanceLevelType;
		int enhanceMaxLevel = masterData.enhanceMaxLevel;
		// A levelled item with no stored experience starts from its current level's threshold; for
		// example, level 3 with 0 experience starts at the level_3 value.
		if (num != 0 && this._totalExp == 0)
		{
			this._totalExp = int.Parse(EnhanceLevelMasterManager.GetInstance().master["level_" + num.ToString()][enhanceLevelType].ToString());
		}
		// Captured before UpdateGoldAndExp adds material experience to _totalExp, so it holds the
		// before value shown in the result.
		this._nowExp = this._totalExp;
		this.UpdateGoldAndExp(this._enhanceSelectedList, false, num, masterData.rare);
		int num2 = -1;
		// Walks levels from the current one up to enhanceMaxLevel (at most 50). The first
		// threshold above the total gives the level below it, and an exact match gives that level.
		// For example, with thresholds 100, 250 and 450, starting at level 1 with 300 experience,
		// level 3's 450 is the first above, so the result is level 2.
		for (int i = 1; i <= 50; i++)
		{
			if (i <= enhanceMaxLevel)
			{
				object obj = EnhanceLevelMasterManager.GetInstance().master["level_" + i.ToString()][enhanceLevelType];
				int num3 = int.Parse(obj.ToString());
				if (i >= num)
				{
					if (num3 > this._totalExp)
					{
						num2 = i - 1;
						break;
					}
					if (this._totalExp == num3)
					{
						num2 = i;
						break;
					}
				}
			}
		}
		// No threshold above the total means the item reached enhanceMaxLevel.
		if (num2 == -1)
		{
			num2 = enhanceMaxLevel;
		}
		bool flag = false;
		if (num2 == enhanceMaxLevel)
		{
			component2.valueLb.text = "[FFFF00]iEnhance MAX";
			num2 = enhanceMaxLevel;
			flag = true;
		}
		else if (num2 >= 1)
		{
			component2.valueLb.text = "[FFFF00]iEnhance" + num2.ToString();
		}
		else
		{
			component2.valueLb.text = string.Empty;
		}
		component2.enhanceNextLevel = num2;
		// The bar measures progress toward num4, the next level, or toward the current level when
		// at max.
		int num4 = num2 + 1;
		if (flag)
		{
			num4 = num2;
		}
		object obj2 = EnhanceLevelMasterManager.GetInstance().master["level_" + num4.ToString()][enhanceLevelType];
		int num5 = int.Parse(obj2.ToString());
		int num6 = num5;
		int num7 = 0;
		num7 = this._totalExp;
		if (flag)
		{
			num7 = num5;
		}
		// The fraction is (total - previous threshold) / (next - previous), clamped to 0 to 1. For
		// example, 300 experience between 250 and 450 gives 0.25. At max, num7 equals num5, so the
		// bar is full.
		float num8 = (float)num7 / (float)num5 * 1f;
		if (num4 != 0)
		{
			// From level 0 the next level is 1, and the fraction is total / level_1 threshold.
			if (num4 - 1 == 0)
			{
				object obj3 = EnhanceLevelMasterManager.GetInstance().master["level_1"][enhanceLevelType];
				num6 = int.Parse(obj3.ToString());
				num8 = (float)num7 / (float)num6 * 1f;
			}
			else
			{
				num6 = int.Parse(EnhanceLevelMasterManager.GetInstance().master["level_" + (num4 - 1).ToString()][enhanceLevelType].ToString());
				num8 = (float)(num7 - num6) / (float)(num5 - num6) * 1f;
			}
		}
		if (num8 < 0f)
		{
			num8 = 0f;
		}
		if (1f <= num8)
		{
			num8 = 1f;
		}
		component2.UpdateEnhanceExp(num8);
		component2.ShowEnhanceExpBar();
		this.statusUpCursor.SetActive(true);
		this.goldLb.text = "iCoin" + this._gold.ToString();
		this.updateGoldAttention();
		this.selectMaterialLb.SetActive(false);
	}

	/// <summary>
	/// Destroys the result preview and stops the gold blink. Buttons and prompts then follow what
	/// remains: nothing selected turns both buttons off; a base without materials keeps reset on;
	/// selected materials keep the prompt visible.
	/// </summary>
	public void RemoveResultItem()
	{
		UnityEngine.Object.Destroy(this._resultObj);
		this._resultObj = null;
		this.statusUpCursor.SetActive(false);
		this._hasNotEnoghGold = false;
		QUABERENTweenColor abgtweenColor = UITweener.Begin<QUABERENTweenColor>(this.goldLb.gameObject, 0.3f);
		abgtweenColor.from = new Color(1f, 1f, 1f, 1f);
		abgtweenColor.to = new Color(1f, 1f, 1f, 1f);
		if (this._enhanceSelectedList.Count == 0 && this._baseObj == null)
		{
			this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
			this.SetBtnDisplayState(this.enhanceBtn, false);
			this.SetBtnDisplayState(this.resetBtn, false);
			this.selectMaterialLb.SetActive(true);
		}
		if (this._enhanceSelectedList.Count == 0 && this._baseObj != null)
		{
			this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
			this.SetBtnDisplayState(this.enhanceBtn, false);
			this.SetBtnDisplayState(this.resetBtn, true);
			this.selectMaterialLb.SetActive(true);
		}
		if (this._enhanceSelectedList.Count != 0)
		{
			this.selectMaterialLb.SetActive(true);
		}
		if (this._baseObj != null)
		{
			this._baseObj.SetActive(false);
			this.arrow1.SetActive(false);
			this.arrow2.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the evolution base with a MAX label and a full bar, whatever its stored level.
	/// </summary>
	public void AddBaseEvoItem(string itemID)
	{
		this._evoBaseObj = NGUITools.AddChild(this.baseContainer, this._itemPref);
		InventoryItemViewBtns component = this._evoBaseObj.GetComponent<InventoryItemViewBtns>();
		string[] array = itemID.Split(new char[]
		{
			'_'
		});
		string spriteName = string.Empty;
		int num = 0;
		// The ID prefix before the first underscore decides between the equipment and item master
		// tables.
		if (array[0] == "Weapon" || array[0] == "Shield" || array[0] == "Armor" || array[0] == "Helmet")
		{
			spriteName = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).icon;
			num = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).rare;
			component.UpdateEquipAtlas();
		}
		else
		{
			spriteName = ItemMasterManager.GetInstance().GetMasterData(itemID).icon;
			num = ItemMasterManager.GetInstance().GetMasterData(itemID).rare;
			component.itemType = InventoryItemViewBtns.eItemType.Item;
		}
		component.pic.spriteName = spriteName;
		component.pic.MakePixelPerfect();
		component.pic.transform.localScale = new Vector3(1.66f, 1.66f, 1f);
		// The rarity sprite is set but hidden.
		component.rarity.spriteName = string.Format("Icon_Rarity{0}", num);
		component.rarity.enabled = false;
		Utility.CustomSetActive(component.equip, 0f);
		Utility.CustomSetActive(component.overlay, 0f);
		component.bg.SetActive(false);
		component.valueObj.transform.localPosition = new Vector3(0f, -21f, -50f);
		component.valueLb.text = "iEnhance MAX";
		component.UpdateEnhanceExp(1f);
		component.btntype = InventoryItemViewBtns.eBtnType.Disabled;
		component.ShowEnhanceExpBar();
	}

	public void RemoveBaseEvoItem()
	{
		UnityEngine.Object.Destroy(this._evoBaseObj);
		this._evoBaseObj = null;
	}

	/// <summary>
	/// Shows the evolution result icon without a level label.
	/// </summary>
	public void AddResultEvoItem(string itemID)
	{
		this._evoResultObj = NGUITools.AddChild(this.resultContainer, this._itemPref);
		InventoryItemViewBtns component = this._evoResultObj.GetComponent<InventoryItemViewBtns>();
		string[] array = itemID.Split(new char[]
		{
			'_'
		});
		string spriteName = string.Empty;
		int num = 0;
		if (array[0] == "Weapon" || array[0] == "Shield" || array[0] == "Armor" || array[0] == "Helmet")
		{
			EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
			spriteName = masterData.icon;
			num = masterData.rare;
			component.UpdateEquipAtlas();
		}
		else
		{
			spriteName = ItemMasterManager.GetInstance().GetMasterData(itemID).icon;
			num = ItemMasterManager.GetInstance().GetMasterData(itemID).rare;
			component.itemType = InventoryItemViewBtns.eItemType.Item;
		}
		component.pic.spriteName = spriteName;
		component.pic.MakePixelPerfect();
		component.pic.transform.localScale = new Vector3(1.66f, 1.66f, 1f);
		component.rarity.spriteName = string.Format("Icon_Rarity{0}", num);
		component.rarity.enabled = false;
		component.valueLb.text = string.Empty;
		Utility.CustomSetActive(component.equip, 0f);
		Utility.CustomSetActive(component.overlay, 0f);
		component.bg.SetActive(false);
		component.UpdateNormalItemView();
		component.btntype = InventoryItemViewBtns.eBtnType.Disabled;
	}

	public void RemoveResultEvoItem()
	{
		UnityEngine.Object.Destroy(this._evoResultObj);
		this._evoResultObj = null;
	}

	/// <summary>
	/// Recomputes _gold from scratch and adds material experience to _totalExp, which is not reset
	/// here; callers set _totalExp beforehand. Each entry in mList is an instance ID mapped back to
	/// its master ID.
	/// </summary>
	private void UpdateGoldAndExp(List<string> mList, bool isEvo = false, int baseElv = 0, int baseRare = 0)
	{
		char[] separator = new char[]
		{
			'_'
		};
		this._gold = 0;
		int num = 10;
		// Cost rate per base rarity, indexed by baseRare, so baseRare must be 0 to 5.
		int[] array = new int[]
		{
			0,
			80,
			50,
			40,
			25,
			16
		};
		for (int i = 0; i < mList.Count; i++)
		{
			string itemID = InventryItemManager.GetInstance().GetItemID(mList[i]);
			string[] array2 = itemID.Split(separator);
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			if (array2[0] == "Weapon" || array2[0] == "Shield" || array2[0] == "Armor" || array2[0] == "Helmet")
			{
				EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
				SaveData.UserItem userItemsTable = InventryItemManager.GetInstance().GetUserItemsTable(itemID, mList[i]);
				num3 = masterData.enhanceBaseExp;
				num2 = userItemsTable.EnhanceLevel;
				num4 = masterData.rare;
				// Stone materials get _bonusRate when they match the base's weapon category; any
				// other equipment gets _sameRate only when its master ID equals the base's. Both
				// are floored: 100 × 1.5 gives 150.
				if (masterData.sort == "stone")
				{
					if (this._bonusType == EnhanceView.eBonusType.Lance && itemID.Contains("Weapon_MaterialYari") || (this._bonusType == EnhanceView.eBonusType.Axe && itemID.Contains("Weapon_MaterialOno")) || (this._bonusType == EnhanceView.eBonusType.Sword && itemID.Contains("Weapon_MaterialTsurugi")) || (this._bonusType == EnhanceView.eBonusType.Katana && itemID.Contains("Weapon_MaterialKatana")) || (this._bonusType == EnhanceView.eBonusType.Whip && itemID.Contains("Weapon_MaterialMuti")) || (this._bonusType == EnhanceView.eBonusType.Hummer && itemID.Contains("Weapon_MaterialHummer")))
					{
						num3 = Mathf.FloorToInt((float)num3 * this._bonusRate);
					}
				}
				else if (this._baseItemID == itemID)
				{
					num3 = Mathf.FloorToInt((float)num3 * this._sameRate);
				}
			}
			else
			{
				num3 = ItemMasterManager.GetInstance().GetMasterData(itemID).enhanceBaseExp;
				num2 = ItemMasterManager.GetInstance().GetMasterData(itemID).enhanceLevel;
				num4 = ItemMasterManager.GetInstance().GetMasterData(itemID).rare;
			}
			// A level of 0 counts as 1, so an unlevelled material still adds its base experience
			// once.
			if (num2 == 0)
			{
				num2 = 1;
			}
			if (!isEvo)
			{
				// Experience adds baseExp × level, so a material with 150 base experience at level
				// 2 adds 300.
				this._totalExp += num3 * num2;
				if (baseElv == 0)
				{
					baseElv = 1;
				}
				// Enhance cost per material depends only on the base: level × rarity × rate. For
				// example, level 3 and rarity 2 give 3 × (2 × 50) = 300, so two materials cost
				// 600.
				this._gold += baseElv * (baseRare * array[baseRare]);
			}
			else
			{
				// Evolution cost grows with position: rarity² × (position × 10). For example, two
				// rarity-3 materials cost 9 × 10 + 9 × 20 = 270.
				this._gold += num4 * num4 * ((i + 1) * num);
			}
		}
	}

	public void OnResetEnhance()
	{
		this.ResetEnhanceRequest(true);
	}

	/// <summary>
	/// Runs only when the reset button is enabled. It optionally stops the visible page's scroll
	/// and then clears the gold warning. From evolution mode it returns to enhance mode; otherwise
	/// it clears the enhance selection and the base.
	/// </summary>
	public void ResetEnhanceRequest(bool isResetScroll)
	{
		if (!this.IsEnabledBtn(this.resetBtn))
		{
			Debug.LogWarning("EnhanceView OnResetEnhance IsEnabledBtn(resetBtn):" + this.IsEnabledBtn(this.resetBtn));
			return;
		}
		if (isResetScroll)
		{
			SpringPanel springPanel = null;
			if (this.currentIndex == 1)
			{
				EnhanceItemView enhanceItemView = this.panels[0].GetComponentInChildren<EnhanceItemView>();
				enhanceItemView.isForceReset = true;
				enhanceItemView.uiScrollView.StopScroll();
				springPanel = enhanceItemView.uiScrollView.gameObject.GetComponent<SpringPanel>();
			}
			else if (this.currentIndex == 2)
			{
				EnhanceProtectionView[] iprview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
				iprview[0].isForceReset = true;
				iprview[0].uiScrollView.StopScroll();
				springPanel = iprview[0].uiScrollView.gameObject.GetComponent<SpringPanel>();
			}
			else if (this.currentIndex == 3)
			{
				EnhanceWeaponView[] iiwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
				iiwview[0].isForceReset = true;
				iiwview[0].uiScrollView.StopScroll();
				springPanel = iiwview[0].uiScrollView.gameObject.GetComponent<SpringPanel>();
			}
			this.ResetPannlesPosition();
			// Fires the spring's finish handler before disabling it, so listeners still see the
			// scroll end.
			if (springPanel != null)
			{
				if (springPanel.onFinished != null)
				{
					springPanel.onFinished();
				}
				springPanel.enabled = false;
			}
		}
		this._hasNotEnoghGold = false;
		QUABERENTweenColor abgtweenColor = UITweener.Begin<QUABERENTweenColor>(this.goldLb.gameObject, 0.3f);
		abgtweenColor.from = new Color(1f, 1f, 1f, 1f);
		abgtweenColor.to = new Color(1f, 1f, 1f, 1f);
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		base.InitCenterOnChildTargets(iiview[0].GetComponent<UIGrid>(), false);
		// Leaving evolution resets base and material flags, rebuilds the enhance view without a
		// second flag reset, clears evolution materials and raises OnEnterEnhance.
		if (this.mode == EnhanceView.eDisplayMode.Evolution)
		{
			this.mode = EnhanceView.eDisplayMode.Enhance;
			InventryItemManager.GetInstance().ResetAllBaseAndMaterial();
			this.UpdateView(false);
			this.ResetEvoMaterial();
			this.OnTouchStart();
			this.enhanceBtnLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinEnhance_002", true);
			MelteRen.GetInstance().RaiseEvent("OnEnterEnhance", new object[0]);
			this.ResetSelectText();
			DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
			return;
		}
		if (this._baseObj != null)
		{
			DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
		}
		this.ResetEnhance(false, true);
		this.RemoveBaseItem(false);
	}

	public void ResetSelectText()
	{
		this.goldLb.text = string.Empty;
		this.selectBaseLb.SetActive(true);
		this.selectMaterialLb.SetActive(false);
		this.arrow1.SetActive(false);
		this.arrow2.SetActive(false);
	}

	/// <summary>
	/// Clears the enhance selection, the base and result previews, the cost and the buttons.
	/// isClose skips resetting the three pages; isUpdateBaseAndMaterial also clears the manager's
	/// base and material flags.
	/// </summary>
	public void ResetEnhance(bool isClose = false, bool isUpdateBaseAndMaterial = true)
	{
		this.ResetEnhanceMaterial();
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		EnhanceProtectionView[] ipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		if (!isClose)
		{
			iiview[0].Reset();
			iwview[0].Reset();
			ipview[0].Reset();
		}
		this.RemoveBaseAssets();
		this.RemoveResultItem();
		this._totalExp = 0;
		this.enhanceBaseItemId = string.Empty;
		this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
		this.SetBtnDisplayState(this.enhanceBtn, false);
		this.SetBtnDisplayState(this.resetBtn, false);
		this._gold = 0;
		this.goldLb.text = string.Empty;
		QUABERENTweenColor abgtweenColor = UITweener.Begin<QUABERENTweenColor>(this.goldLb.gameObject, 0.3f);
		abgtweenColor.from = new Color(1f, 1f, 1f, 1f);
		abgtweenColor.to = new Color(1f, 1f, 1f, 1f);
		this.selectBaseLb.SetActive(true);
		this.selectMaterialLb.SetActive(false);
		this.arrow1.SetActive(false);
		this.arrow2.SetActive(false);
		if (isUpdateBaseAndMaterial)
		{
			InventryItemManager.GetInstance().ResetAllBaseAndMaterial();
		}
	}

	/// <summary>
	/// Runs the confirmed action for the current mode. It needs an enabled button and no locked
	/// item among the mode's selected materials.
	/// </summary>
	public void OnEnhance()
	{
		if (!this.IsEnabledBtn(this.enhanceBtn))
		{
			return;
		}
		if (this.IsContainLockStateItem((this.mode == EnhanceView.eDisplayMode.Evolution) ? this._evoSelectedList : this._enhanceSelectedList))
		{
			this.ShowContainLockStateItemAlart(LocalizedStringManager.GetInstance().getLocalizedString("UI_SokoAlert_012", true));
			return;
		}
		bool flag = false;
		if (this.mode == EnhanceView.eDisplayMode.Evolution)
		{
			bool flag2 = this.IsEvoMaterialAllCollected();
			if (flag2)
			{
				// Evolution charges gold only once every required material is collected and the
				// warning is confirmed, and stops there if the charge fails.
				this.ShowWaringDialogRequest(false, true, delegate
				{
					flag = this.UpdateGold(SaveData.UserItem.eLogFrom.Evo.ToString());
					if (!flag)
					{
						return;
					}
					// After a successful charge the set view stops taking input, events and
					// messages are cleared, and the scroll UI is hidden. The callback receives the
					// base's evoDemoID before the user items are rewritten.
					this._enhanceSetItemView.DisableButtonAction();
					MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
					ActorManager.GetInstance().DestroyAutoReleaseObj();
					EventSequenceFunctions.GetInstance().ExcuteHideMessage();
					RoomViewController.GetInstance().roomMessagePannelPref.SetActive(true);
					this.HideScrollContents();
					EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(this._evoBaseItemID);
					string evoDemoID = masterData.evoDemoID;
					DRAudioManager.GetInstance().StopAllSE();
					if (this._onEvolutionCallback != null)
					{
						this._onEvolutionCallback(evoDemoID);
					}
					RoomViewController.GetInstance().DestroyAlrelin();
					base.CancelAdvanceTowardsPosition(this.panels);
					this.ResetPannlesPosition();
					this.UpdateUserItemByEnhanceEvo();
				});
			}
		}
		else
		{
			// Enhance needs at least one material and checks both rarity and favourites before
			// ProcessEnhance runs.
			if (this._enhanceSelectedList.Count == 0)
			{
				return;
			}
			this.ShowWaringDialogRequest(true, true, delegate
			{
				this.ProcessEnhance();
			});
		}
	}

	/// <summary>
	/// Asks for confirmation when a selected material has rarity 3 or more (if isCheckRareItem) or
	/// is a favourite (if isCheckFavoriteItem). Confirming runs callback and cancelling does
	/// nothing; with nothing to warn about, callback runs at once.
	/// </summary>
	private void ShowWaringDialogRequest(bool isCheckRareItem, bool isCheckFavoriteItem, Action callback)
	{
		bool flag = this.IsContainFavoriteStateItem((this.mode == EnhanceView.eDisplayMode.Evolution) ? this._evoSelectedList : this._enhanceSelectedList);
		bool flag2 = false;
		if (isCheckRareItem)
		{
			using (Dictionary<string, int>.KeyCollection.Enumerator enumerator = this._enhanceSelectedRareList.Keys.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string text = enumerator.Current;
					if (!string.IsNullOrEmpty(text) && 3 <= this._enhanceSelectedRareList[text])
					{
						flag2 = true;
						break;
					}
				}
			}
		}
		if ((isCheckRareItem && flag2) || (isCheckFavoriteItem && flag))
		{
			DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
			// The menu panel is scaled to 3 while the dialog is open; both answers restore the
			// saved scale.
			Vector3 oldLocalScale = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale;
			GameObject roomSmallDetailWindowMenuPannelPref = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;
			RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3f, 3f, 1f);
			string text2 = "UI_Sell_007";
			// The favourite message replaces the rarity message when both apply.
			if (flag)
			{
				text2 = "UI_Sell_013";
			}
			string localizedString = LocalizedStringManager.GetInstance().getLocalizedString(text2, true);
			DialogController.GetInstance().ShowCommonSelectWindow(roomSmallDetailWindowMenuPannelPref, localizedString, "center", 0, false, delegate
			{
				DialogController.GetInstance().HideCommonWindow();
				RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = oldLocalScale;
				DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
				if (callback != null)
				{
					callback();
				}
			}, delegate
			{
				DialogController.GetInstance().HideCommonWindow();
				RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = oldLocalScale;
				DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
			}, false, false, false);
			DialogController.GetInstance().dialogUI.GetMessageWindowView().UpdateLbTxtPos(23f);
			DialogController.GetInstance().ShowCommonOverlay();
		}
		else if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Charges gold first and returns with nothing changed if the charge fails. Otherwise it clears
	/// the base button's flags, hides the UI, invokes the enhance callback and then persists the
	/// result.
	/// </summary>
	private void ProcessEnhance()
	{
		bool flag = this.UpdateGold(SaveData.UserItem.eLogFrom.Enh.ToString());
		if (!flag)
		{
			return;
		}
		if (this.baseItemBtnRef != null)
		{
			SaveDataManager.GetInstance().PlayerParams.resetAllBase();
			SaveDataManager.GetInstance().PlayerParams.resetAllMaterial();
			this.baseItemBtnRef.SetEnhanceBase(false);
			this.baseItemBtnRef.SetEnhanceMaterial(false);
			this.baseItemBtnRef.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
		}
		this._enhanceSetItemView.DisableButtonAction();
		this.HideScrollContents();
		DRAudioManager.GetInstance().StopAllSE();
		if (this._onEnhanceCallback != null)
		{
			this._onEnhanceCallback();
		}
		RoomViewController.GetInstance().DestroyAlrelin();
		base.CancelAdvanceTowardsPosition(this.panels);
		this.ResetPannlesPosition();
		this.UpdateUserItemByEnhanceEvo();
	}

	/// <summary>
	/// Counts selected materials whose master ID is a required ID or the wildcard, and compares the
	/// count with evolutionItemNum. Each entry counts once, but repeats of one kind all count. For
	/// example, with 3 required, A, B and a wildcard give 3, and so do A, A and B.
	/// </summary>
	private bool IsEvoMaterialAllCollected()
	{
		if (this._evoSelectedList.Count == 0)
		{
			return false;
		}
		int num = 0;
		EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(this._evoBaseItemID);
		int evolutionItemNum = masterData.evolutionItemNum;
		string[] evolutionItemIDs = masterData.evolutionItemIDs;
		List<string> list = new List<string>();
		for (int i = 0; i < this._evoSelectedList.Count; i++)
		{
			string itemID = InventryItemManager.GetInstance().GetItemID(this._evoSelectedList[i]);
			list.Add(itemID);
		}
		for (int j = 0; j < list.Count; j++)
		{
			for (int k = 0; k < evolutionItemIDs.Length; k++)
			{
				if (list[j] == evolutionItemIDs[k] || (!string.IsNullOrEmpty(this._wildcardEvolutionMaterialID) && list[j] == this._wildcardEvolutionMaterialID))
				{
					num++;
					break;
				}
			}
		}
		return num == evolutionItemNum;
	}

	/// <summary>
	/// Reads the IDs and levels set by UpdateUserItemByEnhanceEvo, so it must run after OnEnhance
	/// has completed.
	/// </summary>
	public void ExcuteEnhanceEvent(Action OnEndResult)
	{
		if (this.mode == EnhanceView.eDisplayMode.Evolution)
		{
			RoomViewController.GetInstance().roomMessagePannelPref.SetActive(true);
			RoomViewController.GetInstance().AddEvolutionResultView(this._evoItemID, this._evoBaseItemID, OnEndResult);
		}
		else
		{
			RoomViewController.GetInstance().AddEnhanceResultView(this._baseItemID, this._baseID, this._nowElv, this._resultElv, this._nowExp, this._totalExp, OnEndResult);
		}
	}

	/// <summary>
	/// Writes the result to the saved user items and saves. Evolution replaces the base with its
	/// evolved item, and enhance raises the base's experience and level; both consume the
	/// materials.
	/// </summary>
	private void UpdateUserItemByEnhanceEvo()
	{
		if (this.mode == EnhanceView.eDisplayMode.Evolution)
		{
			EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(this._evoBaseItemID);
			this._evoItemID = masterData.evolutionItemID;
			string text = EquipmentsMasterManager.GetInstance().ConvWeaponLegendId(this._evoBaseItemID);
			// For weapons, a legend version replaces the result when its master data exists.
			if (this._evoBaseItemID.Contains("Weapon_") && EquipmentsMasterManager.GetInstance().GetMasterData(text) != null)
			{
				this._evoItemID = text;
			}
			for (int i = 0; i < this._evoSelectedList.Count; i++)
			{
				PlayerParamsManager.GetInstance().RemoveUserItem(this._evoSelectedList[i], SaveData.UserItem.eLogFrom.Evo.ToString());
			}
			string text2 = "0";
			string weaponActualID = SaveDataManager.GetInstance().PlayerParams.weaponActualID;
			string helmetActualID = SaveDataManager.GetInstance().PlayerParams.helmetActualID;
			string armorActualID = SaveDataManager.GetInstance().PlayerParams.armorActualID;
			string shieldActualID = SaveDataManager.GetInstance().PlayerParams.shieldActualID;
			// Lock and favourite flags are read before the base is removed and copied onto the new
			// item afterwards.
			bool isLock = InventryItemManager.GetInstance().GetUserItemsTable(null, this._evoBaseID).isLock;
			bool isFavorite = InventryItemManager.GetInstance().GetUserItemsTable(null, this._evoBaseID).isFavorite;
			PlayerParamsManager.GetInstance().RemoveUserItem(this._evoBaseID, SaveData.UserItem.eLogFrom.Evo.ToString());
			string actualItemID = PlayerParamsManager.GetInstance().GetActualItemID(this._evoItemID);
			// If the base was equipped in any slot, that slot switches to the new item and text2
			// becomes "1", which is passed to AddUserItem.
			if (weaponActualID == this._evoBaseID)
			{
				text2 = "1";
				SaveDataManager.GetInstance().PlayerParams.weaponActualID = actualItemID;
				SaveDataManager.GetInstance().PlayerParams.weapon = this._evoItemID;
			}
			if (helmetActualID == this._evoBaseID)
			{
				text2 = "1";
				SaveDataManager.GetInstance().PlayerParams.helmetActualID = actualItemID;
				SaveDataManager.GetInstance().PlayerParams.helmet = this._evoItemID;
			}
			if (armorActualID == this._evoBaseID)
			{
				text2 = "1";
				SaveDataManager.GetInstance().PlayerParams.armorActualID = actualItemID;
				SaveDataManager.GetInstance().PlayerParams.armor = this._evoItemID;
			}
			if (shieldActualID == this._evoBaseID)
			{
				text2 = "1";
				SaveDataManager.GetInstance().PlayerParams.shieldActualID = actualItemID;
				SaveDataManager.GetInstance().PlayerParams.shield = this._evoItemID;
			}
			PlayerParamsManager.GetInstance().AddUserItem(this._evoItemID, actualItemID, text2, SaveData.UserItem.eLogFrom.Evo.ToString());
			SaveData.UserItem userItemsTable = InventryItemManager.GetInstance().GetUserItemsTable(null, actualItemID);
			userItemsTable.isLock = isLock;
			userItemsTable.isFavorite = isFavorite;
			PlayerParamsManager.GetInstance().Save();
		}
		else
		{
			SaveData.UserItem userItemsTable2 = InventryItemManager.GetInstance().GetUserItemsTable(this._baseItemID, this._baseID);
			this._nowElv = userItemsTable2.EnhanceLevel;
			EquipmentsMasterData masterData2 = EquipmentsMasterManager.GetInstance().GetMasterData(this._baseItemID);
			string enhanceLevelType = masterData2.enhanceLevelType;
			int enhanceMaxLevel = masterData2.enhanceMaxLevel;
			// Same level search as AddResultItem, starting at the stored level; with no threshold
			// above _totalExp the result is enhanceMaxLevel.
			this._resultElv = -1;
			for (int j = 1; j <= 50; j++)
			{
				if (j <= enhanceMaxLevel)
				{
					int num = int.Parse(EnhanceLevelMasterManager.GetInstance().master["level_" + j.ToString()][enhanceLevelType].ToString());
					if (j >= this._nowElv)
					{
						if (num > this._totalExp)
						{
							this._resultElv = j - 1;
							break;
						}
						if (this._totalExp == num)
						{
							this._resultElv = j;
							break;
						}
					}
				}
			}
			if (this._resultElv == -1)
			{
				this._resultElv = enhanceMaxLevel;
			}
			// Experience and level are written before the materials are removed and the save
			// happens.
			userItemsTable2.EnhanceExp = this._totalExp;
			userItemsTable2.EnhanceLevel = this._resultElv;
			for (int k = 0; k < this._enhanceSelectedList.Count; k++)
			{
				PlayerParamsManager.GetInstance().RemoveUserItem(this._enhanceSelectedList[k], SaveData.UserItem.eLogFrom.Enh.ToString());
			}
			PlayerParamsManager.GetInstance().AddItemLog(this._baseItemID, SaveData.UserItem.eLogType.E.ToString(), SaveData.UserItem.eLogFrom.Enh.ToString(), 1);
			PlayerParamsManager.GetInstance().Save();
		}
	}

	/// <summary>
	/// Tries to spend _gold and refreshes both gold displays whether or not it succeeds; returns
	/// useGp's result.
	/// </summary>
	private bool UpdateGold(string from)
	{
		bool flag = PlayerParamsManager.GetInstance().useGp(this._gold, from);
		RoomViewController.GetInstance().statusView.updateGpView();
		int gp = PlayerParamsManager.GetInstance().getGp();
		this.totalGpLb.text = "iCoin" + gp.ToString();
		return flag;
	}

	/// <summary>
	/// Sets up evolution for the given base. It builds the required list and the owned candidates,
	/// adding the wildcard if owned, and has the visible page sort them. It then shows base and
	/// result icons and raises the evolution or legend event.
	/// </summary>
	public void AddSelectedMaxEnhanceItem(string itemID, string id)
	{
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		EnhanceProtectionView[] ipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		this.RemoveSelectedMaxEnhanceItem();
		this._ilist = new List<GameObject>();
		this._iDict = new Dictionary<string, InventoryItemViewBtns>();
		this._evoBaseItemID = itemID;
		this._evoBaseID = id;
		int num = 0;
		EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
		int evolutionItemNum = masterData.evolutionItemNum;
		num++;
		string[] evolutionItemIDs = masterData.evolutionItemIDs;
		string evolutionItemID = masterData.evolutionItemID;
		string text = evolutionItemIDs[0];
		List<string> list = new List<string>();
		this.evoItemList = new List<string>();
		int num2 = 0;
		this._isLegend = false;
		// If the first required ID has a legend version that is a weapon, that ID becomes an
		// evolution entry, the result becomes the legend ID and the loop below starts at index 1.
		// Otherwise the first ID is blanked and the loop starts at 0.
		string text2 = EquipmentsMasterManager.GetInstance().ConvWeaponLegendId(text);
		if (EquipmentsMasterManager.GetInstance().GetMasterData(text2) != null)
		{
			if (text2.Contains("Weapon_"))
			{
				if (text != string.Empty)
				{
					this.evoItemList.Add(text);
				}
				evolutionItemID = text2;
				this._isLegend = true;
				num2 = 1;
			}
			else
			{
				text = string.Empty;
			}
		}
		else
		{
			text = string.Empty;
		}
		// Empty IDs are skipped; owned materials become candidates, and every non-empty ID goes
		// into evoItemList.
		for (int i = num2; i < evolutionItemIDs.Length; i++)
		{
			if (evolutionItemIDs[i] != string.Empty)
			{
				if (!InventryItemManager.GetInstance().HasItem2(evolutionItemIDs[i]))
				{
					num++;
				}
				else
				{
					list.Add(evolutionItemIDs[i]);
				}
				this.evoItemList.Add(evolutionItemIDs[i]);
			}
		}
		if (!string.IsNullOrEmpty(this._wildcardEvolutionMaterialID) && InventryItemManager.GetInstance().HasItem2(this._wildcardEvolutionMaterialID))
		{
			list.Add(this._wildcardEvolutionMaterialID);
		}
		List<int> actualItemIDs = InventryItemManager.GetInstance().GetActualItemIDs2(list);
		// Only the protection (2) and weapon (3) pages sort for evolution; the item page does
		// nothing here.
		if (this.currentIndex == 2)
		{
			ipview[0].EvoSort(this._evoBaseID, actualItemIDs, evolutionItemNum, new Action<string, string>(this.AddItemToToSetItemView), new Action<string, string>(this.RemoveItemToSetItemView));
			if (Utility.IsLowSpecDevice())
			{
				QUABERENActionDelay.Action(0.3f).Play(delegate
				{
					iiview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
					iwview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				});
			}
		}
		if (this.currentIndex == 3)
		{
			iwview[0].EvoSort(this._evoBaseID, actualItemIDs, evolutionItemNum, text, new Action<string, string>(this.AddItemToToSetItemView), new Action<string, string>(this.RemoveItemToSetItemView));
			if (Utility.IsLowSpecDevice())
			{
				QUABERENActionDelay.Action(0.3f).Play(delegate
				{
					iiview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
					ipview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				});
			}
		}
		this.AddBaseEvoItem(itemID);
		this.AddResultEvoItem(evolutionItemID);
		base.InitCenterOnChildTargets(iiview[0].GetComponent<UIGrid>(), true);
		if (!this._isLegend)
		{
			MelteRen.GetInstance().RaiseEvent("OnEnterEvolution", new object[0]);
		}
		else
		{
			MelteRen.GetInstance().RaiseEvent("OnEnterLegend", new object[0]);
		}
	}

	/// <summary>
	/// Unmarks the material on the visible page and recomputes the cost. It turns the button off;
	/// AddItemToToSetItemView turns it back on.
	/// </summary>
	public void RemoveSetEvoMaterial(string id)
	{
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		EnhanceProtectionView[] ipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		if (this.currentIndex == 1)
		{
			iiview[0].RemoveSetMaterial(id);
		}
		if (this.currentIndex == 2)
		{
			ipview[0].RemoveSetMaterial(id);
		}
		if (this.currentIndex == 3)
		{
			iwview[0].RemoveSetMaterial(id);
		}
		this.UpdateGoldAndExp(this._evoSelectedList, true, 0, 0);
		this.goldLb.text = "iCoin" + this._gold.ToString();
		this.updateGoldAttention();
		this.SetBtnDisplayState(this.enhanceBtn, false);
		this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
	}

	/// <summary>
	/// Puts a material into the set view and recomputes the cost. The collection check runs after
	/// updateGoldAttention and decides the final button state.
	/// </summary>
	public void AddItemToToSetItemView(string itemid, string id)
	{
		this._enhanceSetItemView.SetEvoMaterial(itemid, id);
		this.UpdateGoldAndExp(this._evoSelectedList, true, 0, 0);
		this.goldLb.text = "iCoin" + this._gold.ToString();
		this.updateGoldAttention();
		bool flag = this.IsEvoMaterialAllCollected();
		if (flag)
		{
			this.SetBtnDisplayState(this.enhanceBtn, true);
			this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = true;
		}
		else
		{
			this.SetBtnDisplayState(this.enhanceBtn, false);
			this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
		}
	}

	/// <summary>
	/// With no materials left, the gold label is blanked instead of recomputed; the button is off
	/// either way.
	/// </summary>
	public void RemoveItemToSetItemView(string itemid, string id)
	{
		this._enhanceSetItemView.RemoveUsersItemByEvo(itemid, id);
		if (this._evoSelectedList.Count == 0)
		{
			this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
			this.goldLb.text = string.Empty;
		}
		else
		{
			this.UpdateGoldAndExp(this._evoSelectedList, true, 0, 0);
			this.goldLb.text = "iCoin" + this._gold.ToString();
			this.updateGoldAttention();
		}
		this.SetBtnDisplayState(this.enhanceBtn, false);
		this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
	}

	/// <summary>
	/// Enough gold (gp ≥ _gold, with equal counting as enough) turns the button on and stops the
	/// blink. Less turns it off and starts the blink in Update; for example, 250 gp against a cost
	/// of 300.
	/// </summary>
	private void updateGoldAttention()
	{
		int gp = SaveDataManager.GetInstance().PlayerParams.gp;
		if (gp >= this._gold)
		{
			this.SetBtnDisplayState(this.enhanceBtn, true);
			this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = true;
			this._hasNotEnoghGold = false;
			QUABERENTweenColor abgtweenColor = UITweener.Begin<QUABERENTweenColor>(this.goldLb.gameObject, 0.3f);
			abgtweenColor.from = new Color(1f, 1f, 1f, 1f);
			abgtweenColor.to = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			this.SetBtnDisplayState(this.enhanceBtn, false);
			this.enhanceBtnLb.GetComponent<TweenAlpha>().enabled = false;
			this._hasNotEnoghGold = true;
		}
	}

	/// <summary>
	/// Clears the enhance marks on recorded buttons, empties the set view when there were any, and
	/// destroys the listed objects.
	/// </summary>
	private void RemoveSelectedMaxEnhanceItem()
	{
		if (this._iDict != null)
		{
			foreach (KeyValuePair<string, InventoryItemViewBtns> keyValuePair in this._iDict)
			{
				keyValuePair.Value.SetEnhanceMaterial(false);
				keyValuePair.Value.enhanceSatus = InventoryItemViewBtns.eEnhanceStatus.None;
			}
			this._enhanceSetItemView.RemoveAllItems();
		}
		if (this._ilist != null)
		{
			for (int i = 0; i < this._ilist.Count; i++)
			{
				UnityEngine.Object.Destroy(this._ilist[i]);
				this._ilist[i] = null;
			}
			this._ilist.Clear();
		}
		if (this._iDict != null)
		{
			this._iDict.Clear();
		}
	}

	/// <summary>
	/// The item page re-sorts after 0.1 s. The weapon and protection pages re-sort at once when
	/// visible and after 0.3 s otherwise. Low-spec devices then turn off the pages not shown.
	/// </summary>
	private void AutoSort(bool isAuto = false, bool isBaseRemoved = false)
	{
		float time = 0.3f;
		float time2 = 0.3f;
		if (this.currentIndex == 3)
		{
			time = 0f;
		}
		if (this.currentIndex == 2)
		{
			time2 = 0f;
		}
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		QUABERENActionDelay.Action(0.1f).Play(delegate
		{
			iiview[0].AutoSort();
		});
		EnhanceWeaponView[] iiwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		if (time == 0f)
		{
			iiwview[0].AutoSort(isAuto, isBaseRemoved);
		}
		else
		{
			QUABERENActionDelay.Action(time).Play(delegate
			{
				iiwview[0].AutoSort(isAuto, isBaseRemoved);
			});
		}
		EnhanceProtectionView[] iipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		if (time2 == 0f)
		{
			iipview[0].AutoSort(isAuto, isBaseRemoved);
		}
		else
		{
			QUABERENActionDelay.Action(time2).Play(delegate
			{
				iipview[0].AutoSort(isAuto, isBaseRemoved);
			});
		}
		if (Utility.IsLowSpecDevice())
		{
			QUABERENActionDelay.Action(0.3f).Play(delegate
			{
				if (this.currentIndex == 3)
				{
					iiview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
					iipview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				}
				if (this.currentIndex == 2)
				{
					iiview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
					iiwview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				}
			});
		}
	}

	/// <summary>
	/// Rebuilds the visible page at once and the other two 0.1 s and 0.2 s later, then on low-spec
	/// devices turns off the two not shown.
	/// </summary>
	public void UpdateAllItemView()
	{
		EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
		EnhanceWeaponView[] iiwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
		EnhanceProtectionView[] iipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
		if (this.currentIndex == 1)
		{
			iiview[0].UpdateItemView(0f, 0f, false);
			QUABERENActionDelay.Action(0.1f).Play(delegate
			{
				iiwview[0].UpdateItemView(0f, false, false, string.Empty, null, 0, string.Empty, null, null);
			});
			QUABERENActionDelay.Action(0.2f).Play(delegate
			{
				iipview[0].UpdateItemView(0f, false, false, string.Empty, null, 0, null, null);
			});
		}
		if (this.currentIndex == 3)
		{
			iiwview[0].UpdateItemView(0f, false, false, string.Empty, null, 0, string.Empty, null, null);
			QUABERENActionDelay.Action(0.1f).Play(delegate
			{
				iiview[0].UpdateItemView(0f, 0f, false);
			});
			QUABERENActionDelay.Action(0.2f).Play(delegate
			{
				iipview[0].UpdateItemView(0f, false, false, string.Empty, null, 0, null, null);
			});
		}
		if (this.currentIndex == 2)
		{
			iipview[0].UpdateItemView(0f, false, false, string.Empty, null, 0, null, null);
			QUABERENActionDelay.Action(0.1f).Play(delegate
			{
				iiview[0].UpdateItemView(0f, 0f, false);
			});
			QUABERENActionDelay.Action(0.2f).Play(delegate
			{
				iiwview[0].UpdateItemView(0f, false, false, string.Empty, null, 0, string.Empty, null, null);
			});
		}
		if (Utility.IsLowSpecDevice())
		{
			QUABERENActionDelay.Action(0.3f).Play(delegate
			{
				if (this.currentIndex == 1)
				{
					iiwview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
					iipview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				}
				if (this.currentIndex == 3)
				{
					iiview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
					iipview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				}
				if (this.currentIndex == 2)
				{
					iiview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
					iiwview[0].gameObject.GetComponent<ScrollManager>().SetChildActive(false);
				}
			});
		}
	}

	/// <summary>
	/// Cycles the sort order of the visible page, redraws it and shows the returned sort name;
	/// ignored during multi-touch or a page tween.
	/// </summary>
	public void OnSortItem()
	{
		if (Input.touchCount > 1)
		{
			Debug.LogWarning("EnhanceView OnSortItem Input.touchCount:" + Input.touchCount);
			return;
		}
		if (this._isMove)
		{
			Debug.LogWarning("EnhanceView OnSortItem _isMove:" + this._isMove);
			return;
		}
		if (!base.enabled)
		{
			return;
		}
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		string text = string.Empty;
		if (this.currentIndex == 1)
		{
			EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
			text = iiview[0].SortItem();
			iiview[0].UpdateItemView(0f, 0f, false);
		}
		if (this.currentIndex == 3)
		{
			EnhanceWeaponView[] iiwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
			text = iiwview[0].SortItem();
			iiwview[0].UpdateItemView(0f, false, false, string.Empty, null, 0, string.Empty, null, null);
		}
		if (this.currentIndex == 2)
		{
			EnhanceProtectionView[] iipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
			text = iipview[0].SortItem();
			iipview[0].UpdateItemView(0f, false, false, string.Empty, null, 0, null, null);
		}
		this.sortLb.text = text;
	}

	/// <summary>
	/// When a reload was requested, redraws the page named by _oldIndex once and clears the
	/// request.
	/// </summary>
	public void ReloadSort()
	{
		if (this._reloadSortRequest)
		{
			if (this._oldIndex == 1)
			{
				EnhanceItemView enhanceItemView = this.panels[0].GetComponentInChildren<EnhanceItemView>();
				enhanceItemView.UpdateItemView(0f, 0f, false);
			}
			if (this._oldIndex == 3)
			{
				EnhanceWeaponView enhanceWeaponView = this.panels[1].GetComponentInChildren<EnhanceWeaponView>();
				enhanceWeaponView.UpdateItemView(0f, false, false, string.Empty, null, 0, string.Empty, null, null);
			}
			if (this._oldIndex == 2)
			{
				EnhanceProtectionView enhanceProtectionView = this.panels[2].GetComponentInChildren<EnhanceProtectionView>();
				enhanceProtectionView.UpdateItemView(0f, false, false, string.Empty, null, 0, null, null);
			}
			this._reloadSortRequest = false;
			Debug.Log("EnhanceView ReloadSort _oldIndex:" + this._oldIndex);
		}
	}

	public void UpdateSotedItemName()
	{
		string text = string.Empty;
		if (this.currentIndex == 1)
		{
			EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
			text = iiview[0].GetSortedItemName();
		}
		if (this.currentIndex == 3)
		{
			EnhanceWeaponView[] iiwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
			text = iiwview[0].GetSortedItemName();
		}
		if (this.currentIndex == 2)
		{
			EnhanceProtectionView[] iipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
			text = iipview[0].GetSortedItemName();
		}
		this.sortLb.text = text;
	}

	/// <summary>
	/// Restores the scroll UI. After one frame the lists are reset and the scroll panel is turned
	/// off and on again.
	/// </summary>
	public void ShowScrollContents()
	{
		this.overlayPannel.SetActive(false);
		this.enhanceBtn.SetActive(true);
		this.resetBtn.SetActive(true);
		this.cursorPanel.SetActive(true);
		this.contentsInfo.SetActive(true);
		this.scrollPannel.SetActive(true);
		QUABERENActionDelay.Action(Time.deltaTime).Play(delegate
		{
			this.topParts.SetActive(true);
			this.bottomParts.SetActive(true);
			EnhanceItemView[] ipview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
			EnhanceWeaponView[] iwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
			EnhanceProtectionView[] iisview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
			ipview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			iwview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			iisview[0].gameObject.GetComponent<ScrollManager>().ResetPosition();
			ipview[0].UpdateScrollContents(false, false);
			iwview[0].UpdateScrollContents(false, false);
			iisview[0].UpdateScrollContents(false, false);
			using (List<PannelInfo>.Enumerator enumerator = this._pannelList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PannelInfo pannelInfo = enumerator.Current;
					pannelInfo.scrView.StopScroll();
					pannelInfo.scrView.ResetPosition();
				}
			}
			this.scrollPannel.SetActive(false);
			this.scrollPannel.SetActive(true);
		});
		base.UpdateTextureColor(this.bg, 0f, 0.5f);
		this.ShowPageNavi();
		base.UpdateTotalItemNum(this.stockLb, this.currentIndex, false);
	}

	public void HideScrollContents()
	{
		this.overlayPannel.SetActive(true);
		this.scrollPannel.SetActive(false);
		this.enhanceBtn.SetActive(false);
		this.resetBtn.SetActive(false);
		this.cursorPanel.SetActive(false);
		this.contentsInfo.SetActive(false);
		this.topParts.SetActive(false);
		this.bottomParts.SetActive(false);
		base.UpdateTextureColor(this.bg, 0f, 0f);
		this.HidePageNavi();
	}

	/// <summary>
	/// Scroll height from the larger of the item limit and the item count: rows × 157 - 471, three
	/// rows' worth. For example, 60 items at 5 per row give 12 × 157 - 471 = 1413.
	/// </summary>
	private int GetScrollH()
	{
		int num = this._userItemMaxNum;
		if (num <= this._userItemNum)
		{
			num = this._userItemNum;
		}
		int num2 = num / RoomViewController.MAX_INVENTRY_ITEM_COL;
		int result = num2 * 157 - 471;
		return result;
	}

	/// <summary>
	/// Reapplies spring limits (30 to scrollH + 50) to all three pages, provided the item page view
	/// exists.
	/// </summary>
	public void OnResume()
	{
		if (!base.enabled)
		{
			return;
		}
		if (base.enabled)
		{
			EnhanceItemView[] iiview = this.panels[0].GetComponentsInChildren<EnhanceItemView>();
			EnhanceWeaponView[] iiwview = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
			EnhanceProtectionView[] iipview = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
			if (iiview != null && 0 < iiview.Length && iiview[0] != null && iiview[0].uiScrollView != null)
			{
				int scrollH = this.GetScrollH();
				this.UpdateSpring(iiview[0].uiScrollView.gameObject, iiview[0].gameObject, 30, scrollH + 50);
				this.UpdateSpring(iiwview[0].uiScrollView.gameObject, iiwview[0].gameObject, 30, scrollH + 50);
				this.UpdateSpring(iipview[0].uiScrollView.gameObject, iipview[0].gameObject, 30, scrollH + 50);
			}
		}
	}

	/// <summary>
	/// Turns without animation to the page where the base was chosen, refreshes all pages, and
	/// scrolls that page so the base's button sits at the top. For example, at page 1 with the base
	/// from page 3, OnLeft wraps 1 to 3. The item page is never a target.
	/// </summary>
	public void UpdateViewsAndFocusToBaseItem()
	{
		if ((this.currentIndex == 1 && this._baseItemPanelIndex == 3) || (this.currentIndex == 3 && this._baseItemPanelIndex == 2))
		{
			this.OnLeft(false);
		}
		else if ((this.currentIndex == 1 && this._baseItemPanelIndex == 2) || (this.currentIndex == 2 && this._baseItemPanelIndex == 3))
		{
			this.OnRight(false);
		}
		this.UpdateAllItemView();
		UIScrollView uiscrollView = null;
		if (this._baseItemPanelIndex == 3)
		{
			EnhanceWeaponView[] array = this.panels[1].GetComponentsInChildren<EnhanceWeaponView>();
			if (array != null && 1 <= array.Length)
			{
				uiscrollView = array[0].uiScrollView;
			}
		}
		else if (this._baseItemPanelIndex == 2)
		{
			EnhanceProtectionView[] array2 = this.panels[2].GetComponentsInChildren<EnhanceProtectionView>();
			if (array2 != null && 1 <= array2.Length)
			{
				uiscrollView = array2[0].uiScrollView;
			}
		}
		if (uiscrollView == null)
		{
			return;
		}
		InventoryItemViewBtns[] componentsInChildren = uiscrollView.GetComponentsInChildren<InventoryItemViewBtns>(true);
		// The button is matched by instance ID, inactive ones included; if none is found the
		// scroll is left as it is.
		InventoryItemViewBtns inventoryItemViewBtns = Array.Find<InventoryItemViewBtns>(componentsInChildren, (InventoryItemViewBtns a) => a.id == this._baseID);
		if (inventoryItemViewBtns == null)
		{
			return;
		}
		uiscrollView.DisableSpring();
		// First moves the list back to its origin, then down by the button's offset so the button
		// ends up at the top.
		uiscrollView.MoveRelative(new Vector3(0f, -uiscrollView.transform.localPosition.y, 0f));
		uiscrollView.MoveRelative(new Vector3(0f, -inventoryItemViewBtns.transform.localPosition.y, 0f));
	}

	public void SetEnabledPannelListScrollView(bool isEnabled)
	{
		base.ExecuteSetEnabledPannelListScrollView(isEnabled, this._pannelList);
	}

	/// <summary>
	/// Base while waiting for a base, Material once AddBaseItem has set one.
	/// </summary>
	public enum eSelectMode
	{
		None,
		Base,
		Material
	}

	public enum eDisplayMode
	{
		None,
		Enhance,
		Evolution
	}

	public enum eFlickDirection
	{
		None,
		Left,
		Right,
		Up,
		Down
	}

	/// <summary>
	/// Base weapon category, matched against stone material IDs in UpdateGoldAndExp.
	/// </summary>
	public enum eBonusType
	{
		None,
		Lance,
		Axe,
		Sword,
		Katana,
		Whip,
		Hummer
	}
}
