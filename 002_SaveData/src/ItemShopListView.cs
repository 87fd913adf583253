/*
 * Builds and runs a scrolling shop list with two tabs: items bought with coins and exchange
 * entries. Initialize sizes the list to the screen and reopens the tab saved in the save-data
 * flags. CreateGoldItemContents and CreateExchangeItemContents each clear and rebuild the shared
 * _cellList, then reveal the grid after a delay. Gold cells are ordered by Sort, which recomputes
 * each cell's sortValue. Update animates the tab "new" icons, blinks the owned-number label while
 * over its limit, and counts down a cooldown that throttles tab clicks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemShopListView : MonoBehaviour
{
    /// <summary>
    /// Sort modes cycled by OnSortItem; MaxValue is not a mode but the count of modes, used as the
    /// modulus when cycling.
    /// </summary>
    public enum eSortType
    {
        Kind,
        RarityInDescendingOrder,
        RarityInAscendingOrder,
        MaxValue
    }

    #region private member

    protected const int MAX_SORT_MASTER_INDEX_VALUE = 9999;
    protected const int MAX_SORT_CATEGORY_VALUE     = 9;
    protected const int MAX_SORT_RARE_VALUE         = 9;

	/// <summary>
	/// Save-data flag key that remembers the last open tab; its value is one of the two constants
	/// below.
	/// </summary>
	private const string SELECT_TAB_KEY = "selectItemShopTab";
	private const string SELECT_TAB_VALUE_GOLD = "Gold";
	private const string SELECT_TAB_VALUE_EXCHANGE = "Exchange";

	/// <summary>
	/// Save-data flag key that holds "true" once the exchange-shop notice has been shown.
	/// </summary>
	private const string EXCHANGE_SHOP_OPEN = "isSHowExchangeNotice";

    [SerializeField]
    private GameObject _listContents;
    [SerializeField]
    private UILabel _gpLabel;
    [SerializeField]
    private UILabel _sortButtonLabel;
    [SerializeField]
    private UILabel _titleInfoLabel;
    [SerializeField]
    private UIPanel _scrollPanel;
    [SerializeField]
    private UISprite _scrollBarForegroundSprite;
    [SerializeField]
    private UISprite _scrollBarBackgroundSprite;
    [SerializeField]
    private UIScrollView _scrollView;
    [SerializeField]
    private UILabel _ownedNumberLabel;

	// エクチェンジャンプショップ切り替えボタン
	[SerializeField]
	private GameObject _exchangeItemButton;
	[SerializeField]
	private GameObject _exchangeItemButtonNewIcon;
	// GPショップ切り替えボタン
	[SerializeField]
	private GameObject _goldItemButton;
	[SerializeField]
	private GameObject _goldItemButtonNewIcon;

	// 並び替えボタン
	[SerializeField]
	private GameObject _sortButton;

	private float _cellH;

    /// <summary>
    /// Cells currently in the grid, in display order; every tab switch destroys and replaces them.
    /// </summary>
    private List<ItemShopListCell> _cellList;

    private eSortType _currentSortType;

    private int _currentOwnedNumber;
    private int _maxOwnedNumber;
    /// <summary>
    /// Number of colour tweens started so far; its parity picks the tween direction in Update.
    /// </summary>
    private int _blinkCount;
    /// <summary>
    /// Frames counted since the last blink tween; a new tween starts every 20 frames.
    /// </summary>
    private int _blinkLoopCount;

    private Action _onPressCloseButtonCallback;

	private Action _onChangeTabButtonCallback;

	/// <summary>
	/// Item IDs offered in the gold tab, one cell per entry, in this order before sorting.
	/// </summary>
	private List<string> _itemShopContentsIDs;
	/// <summary>
	/// IDs already seen; a cell whose ID is missing here is marked new. Gold cells test the item
	/// ID, exchange cells test the exchange entry's id.
	/// </summary>
	private List<string> _itemShopContentsSelected;

	private float _newAnimTimerGold;
	private float _newAnimTimerExchange;

	/// <summary>
	/// Seconds left before another tab click is accepted; Update counts it down.
	/// </summary>
	private float _tabClickTimer;

    [SerializeField]
    private float _bottomInset = 70f;
    /// <summary>
    /// Height of the header above the list; Initialize sets it to 190 when the exchange tab is
    /// enabled, otherwise 120.
    /// </summary>
    private float _topInset = 120f;

    #endregion

    #region property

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

    /// <summary>
    /// Called after each completed tab switch. It is invoked without a null check, so it must be
    /// set before OnExchangeShop or OnGoldShop runs.
    /// </summary>
    public Action onChangeTabButtonCallback
    {
        set
        {
            this._onChangeTabButtonCallback = value;
        }
    }

    #endregion

    #region public method

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize(List<string> itemShopContentsIDs, List<string> itemShopContentsSelected)
    {
		bool isEnableExchangeItemShop = DRMasterManager.GetInstance().GetMasterData().isEnableExchangeItemShop;

        // Leaves room for the tab buttons, which are shown only when the exchange shop is enabled.
        _topInset = isEnableExchangeItemShop ? 190 : 120;

		_exchangeItemButton.SetActive(isEnableExchangeItemShop);
		_goldItemButton.SetActive(isEnableExchangeItemShop);

        // Example: Screen.height 1920, top inset 190, bottom inset 70 gives a 1660-pixel list, so
        // clipRange.y is -830 and the parent's y below is 960 - 190 = 770.
        float listHeight = Screen.height - _topInset - _bottomInset;

        // タッチの反応判定をListの位置と縦幅にあわせる
        Vector4 clipRange = _scrollPanel.clipRange;
        // With the parent placed at the header's bottom edge, a centre half the height down makes
        // the clip area hang below that edge.
        clipRange.y = - listHeight / 2f;
        clipRange.w = listHeight;
        _scrollPanel.clipRange = clipRange;

        // ScrollBarの縦幅をあわせる
        _scrollBarForegroundSprite.height   = (int)clipRange.w;
        _scrollBarBackgroundSprite.height   = (int)clipRange.w;

        Transform scrollViewParent = _scrollPanel.transform.parent;
        Vector3 pos = scrollViewParent.localPosition;
        pos.y = Screen.height/2f - _topInset; // ヘッダーの下から始まるようにポジションを調整する
        scrollViewParent.localPosition = pos;

        // The cell list must exist before either Create method runs, because ClearCellContents
        // iterates it.
        this._cellH     = this._listContents.GetComponent<UIGrid>().cellHeight;
        this._cellList  = new List<ItemShopListCell>();
        this._blinkCount = 0;
        this._blinkLoopCount = 0;

		this._itemShopContentsIDs = itemShopContentsIDs;
		this._itemShopContentsSelected = itemShopContentsSelected;

		this._newAnimTimerGold = 0;
		this._newAnimTimerExchange = 0;

		this._tabClickTimer = 0;

		this.UpdateTabNewNotice();

		// 保存したタブを利用する
		string tab = SaveDataManager.GetInstance().Flag.getVal(SELECT_TAB_KEY);
		// The exchange tab is restored only if it is enabled and was the saved tab; every other
		// case falls back to the gold tab.
		if (isEnableExchangeItemShop && !string.IsNullOrEmpty(tab) && tab == SELECT_TAB_VALUE_EXCHANGE)
		{
			this.CreateExchangeItemContents();
		}
		else
		{
			this.CreateGoldItemContents();
			// Gold cells are built with sortValue 0, so they must be sorted here to get an order.
			this.Sort();
		}
        // Names, scales and activates the new cells, then repositions the grid.
        this.UpdateItems();

		// エクスチェンジャンプショップお知らせ表示
		if (isEnableExchangeItemShop)
		{
			// On its first call this shows a dialog whose close action switches to the exchange
			// tab.
			this.ShowExchangeItemShopOpenNoticeDialog();
		}
	}
    
    private void CreateGoldItemContents(float delayTime = 0.0f, Action callback = null)
    {
		// Saves the tab choice immediately, so the next Initialize reopens this tab.
		SaveDataManager.GetInstance().Flag.setVal(SELECT_TAB_KEY, SELECT_TAB_VALUE_GOLD);

		// The grid is hidden while cells are rebuilt; the delayed action below shows it again.
		this._listContents.SetActive(false);

		GameUIUtility.SetDisableButton(this._goldItemButton, true, 0.4f, (GameObject obj) =>
		{
			return obj.GetComponent<UILabel>() != null;
		});

		GameUIUtility.SetDisableButton(this._exchangeItemButton, false, 0.4f, (GameObject obj) =>
		{
			return obj.GetComponent<UILabel>() != null;
		});

		this._titleInfoLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemShop_004");

		this._sortButton.SetActive(true);
		this.ClearCellContents();

		GameObject sourceObj = FileUtility.LoadResource("Prefabs/Room/ItemShopMenu_Content") as GameObject;

		foreach (string itemID in this._itemShopContentsIDs)
		{
			GameObject obj = NGUITools.AddChild(this._listContents, sourceObj);
			obj.GetComponent<UIDragScrollView>().scrollView = this._scrollView;
			ItemShopListCell Cell = obj.GetComponent<ItemShopListCell>();

			ItemMasterData masterData = ItemMasterManager.GetInstance().GetMasterData(itemID);

			ItemShopListCellData cellData = new ItemShopListCellData();
			cellData.itemID = itemID;
			cellData.itemName = masterData.GetLocalizedName();
			cellData.iconName = masterData.icon;
			// A cell counts as new until its item ID appears in the seen list.
			cellData.isNew = !this._itemShopContentsSelected.Contains(itemID);
			cellData.rare = masterData.rare;
			cellData.price = masterData.price;
			// Placeholder; Sort overwrites it from the sort master data.
			cellData.sortValue = 0;
			cellData.isEnable = true;

			Cell.UpdateCellData(cellData);
			this._cellList.Add(Cell);
		}

		// Runs after delayTime seconds. The null check covers the view being destroyed before the
		// delay ends.
		QUABERENActionDelay.Action(delayTime).Play(()=>
		{
			if (this._listContents != null)
			{
				this._listContents.SetActive(true);
			}

			if (callback != null)
			{
				callback();
			}
		});
	}

	private void CreateExchangeItemContents(float delayTime = 0.0f, Action callback = null)
	{
		SaveDataManager.GetInstance().Flag.setVal(SELECT_TAB_KEY, SELECT_TAB_VALUE_EXCHANGE);

		this._listContents.SetActive(false);

		GameUIUtility.SetDisableButton(this._goldItemButton, false, 0.4f, (GameObject obj) =>
		{
			return obj.GetComponent<UILabel>() != null;
		});

		GameUIUtility.SetDisableButton(this._exchangeItemButton, true, 0.4f, (GameObject obj) =>
		{
			return obj.GetComponent<UILabel>() != null;
		});

		this._titleInfoLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemShop_009");

		// The exchange tab has no sort mode, so its cells keep the order returned by
		// GetEnableMasterDataList.
		this._sortButton.SetActive(false);
		this.ClearCellContents();

		GameObject sourceObj = FileUtility.LoadResource("Prefabs/Room/ItemShopMenu_Content") as GameObject;

		long serverTime = PlayerParamsManager.GetInstance().GetServerTime();

		// Only entries enabled at the current server time are listed.
		List<ExchangeItemMasterData> enableList = ExchangeItemMasterManager.I.GetEnableMasterDataList(serverTime);

		foreach(ExchangeItemMasterData data in enableList)
		{
			// オブジェクト
			GameObject obj = NGUITools.AddChild(this._listContents, sourceObj);
			obj.GetComponent<UIDragScrollView>().scrollView = this._scrollView;
			ItemShopListCell Cell = obj.GetComponent<ItemShopListCell>();

			// 「表示用」アイテム/装備情報取得
			string name;
			string icon;
			int rare = 0;

			// The displayed reward may be equipment or an item, and each kind is read from its own
			// master table.
			if (EventSequenceFunctions.GetInstance().ExcuteIsEquipment(data.showPresentItemId))
			{
				EquipmentsMasterData equipData = EquipmentsMasterManager.GetInstance().GetMasterData(data.showPresentItemId);
				name = equipData.GetLocalizedName();
				icon = equipData.icon;
				rare = equipData.rare;
			}
			else
			{
				ItemMasterData itemData = ItemMasterManager.GetInstance().GetMasterData(data.showPresentItemId);
				name = itemData.GetLocalizedName();
				icon = itemData.icon;
				rare = itemData.rare;
			}

			// セルのデータ作成
			ItemShopListCellData cellData = new ItemShopListCellData();
			cellData.itemID = data.showPresentItemId;
			cellData.itemName = name;
			cellData.iconName = icon;
			// Unlike the gold tab, the seen check here uses the exchange entry's id, not the
			// displayed item ID.
			cellData.isNew = !this._itemShopContentsSelected.Contains(data.id);
			cellData.rare = rare;
			cellData.sortValue = data.sort;
			cellData.isEnable = true; // 初期化時は無限利用可能なものしかないので常にtrue(在庫数が公開された時点で計算する)
			// The cost item can also be equipment or an item, so ExchangeItemInfo is built from
			// whichever master record matches.
			if (EventSequenceFunctions.GetInstance().ExcuteIsEquipment(data.exchangeItemId))
			{
				EquipmentsMasterData exchangeEquipData = EquipmentsMasterManager.GetInstance().GetMasterData(data.exchangeItemId);
				cellData.exchangeItemInfo = new ItemShopListCellData.ExchangeItemInfo(data, exchangeEquipData);
			}
			else
			{
				ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(data.exchangeItemId);
				cellData.exchangeItemInfo = new ItemShopListCellData.ExchangeItemInfo(data, itemMasterData);
			}

			Cell.UpdateCellData(cellData);
			this._cellList.Add(Cell);
		}
		// Applies the ownership limits to the new cells before the grid is revealed.
		this.UpdateExchangeLimit();

		QUABERENActionDelay.Action(delayTime).Play(()=>
		{
			if (this._listContents != null)
			{
				this._listContents.SetActive(true);
			}

			if (callback != null)
			{
				callback();
			}
		});
	}

	/// <summary>
	/// 生成したオブジェクトを削除する
	/// </summary>
	private void ClearCellContents()
    {
        // Asks the grid to lay out again and returns the scroll view to its start before the old
        // cells go.
        this._listContents.GetComponent<UIGrid>().repositionNow = true;
        this._scrollView.ResetPosition();

        foreach (ItemShopListCell cell in this._cellList)
        {
            // Unity's Destroy takes effect at the end of the frame, so the objects linger briefly
            // after the list is cleared.
            Destroy(cell.gameObject);
        }

        this._cellList.Clear();
    }

	/// <summary>
	/// Enables or disables each cell by the items the player already owns. Exchange entries are
	/// disabled when any item in their disable list is owned.
	/// </summary>
	public void UpdateExchangeLimit()
	{
		foreach(ItemShopListCell cell in this._cellList)
		{
			// Cells without exchange info, such as gold cells, get true with 0.3 instead of 0.4
			// and keep their isEnable value.
			if (!cell.cellData.IsExchangeItem())
			{
				// 無限
				GameUIUtility.SetDisableButton(cell.gameObject, true, 0.3f);
				continue;
			}

			bool isEnable = true;

			List<string> disableItems = cell.cellData.exchangeItemInfo.exchangeItemMasterData.disableItemIdList;
			// An empty disable list leaves the entry enabled. The first owned item found ends the
			// scan.
			foreach(string disableItem in disableItems)
			{
				int ownedCount = EventSequenceFunctions.GetInstance().GetOwnedItemCount(disableItem);
				if (ownedCount > 0)
				{
					isEnable = false;
					break;
				}
			}

			GameUIUtility.SetDisableButton(cell.gameObject, isEnable, 0.4f);
			cell.cellData.isEnable = isEnable;
		}
	}

	/// <summary>
	/// Only hides the exchange tab's new icon; the argument is not read and the gold icon is left
	/// as it is.
	/// </summary>
	public void UpdateTabNewNotice(List<string> itemShopContentsSelected = null)
	{
		this._exchangeItemButtonNewIcon.SetActive(false);
	}

    void Update()
    {
		// アイテムタブ new アニメ
		if (this._goldItemButtonNewIcon.activeSelf)
		{
			// Each icon keeps its own timer, which the helper takes and returns every frame.
			this._newAnimTimerGold = NewIcon.UpdateNewIconSprite(this._goldItemButtonNewIcon, this._newAnimTimerGold);
		}
		// エクスチェンジタブ new アニメ
		if (this._exchangeItemButtonNewIcon.activeSelf)
		{
			this._newAnimTimerExchange = NewIcon.UpdateNewIconSprite(this._exchangeItemButtonNewIcon, this._newAnimTimerExchange);
		}

        // Blinks only while the owned count exceeds its maximum. No new tween starts once it drops
        // back.
        if (this._currentOwnedNumber > this._maxOwnedNumber)
        {
            this._blinkLoopCount++;
            if (this._blinkLoopCount % 20 == 0)
            {
                QUABERENTweenColor tweenColor = UITweener.Begin<QUABERENTweenColor>(this._ownedNumberLabel.gameObject, 0.4f);
                this._blinkCount++;
                // Odd counts fade white to red and even counts fade red to white. For example, the
                // first tween (count 1) turns the label red and the second turns it back.
                if (this._blinkCount % 2 == 0)
                {
                    tweenColor.from = new Color(1,0,0,1);
                    tweenColor.to   = new Color(1,1,1,1);
                }
                else
                {
                    tweenColor.from = new Color(1,1,1,1);
                    tweenColor.to   = new Color(1,0,0,1);
                }

                this._blinkLoopCount = 0;
            }
        }

		// Counts down the 0.15-second cooldown set by the tab buttons.
		if (this._tabClickTimer > 0)
		{
			this._tabClickTimer -= Time.deltaTime;
		}
	}


	public void UpdateGp(int gp, int prevGp = 0, bool isAnim = false)
    {
        if (!isAnim)
        {
            // Without animation the final value is written at once.
            this._gpLabel.text = String.Format("iCoin{0}", gp.ToString());
        }
        else
        {
            float animationTime = 1;

            // Stops any running tween on this object, so a fast second update does not race the
            // first.
            iTween.Stop(this.gameObject);
            // Tweens linearly from prevGp to gp over one second. iTween calls
            // OnUpdateGpTextAnimation by name with each intermediate value.
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", prevGp,
                "to", gp,
                "time", animationTime,
                "onupdate", "OnUpdateGpTextAnimation",
                "easetype", iTween.EaseType.linear
            ));
        }

        // Cells are coloured against the final gp straight away, even while the label is still
        // animating.
        foreach (ItemShopListCell cell in this._cellList)
        {
            cell.UpdateGpTextColor(gp);
        }
    }

    /// <summary>
    /// Target of the "onupdate" string above; renaming it breaks the animation.
    /// </summary>
    private void OnUpdateGpTextAnimation(int val)
    {
        this._gpLabel.text = String.Format("iCoin{0}", val.ToString());
    }

    private void Sort()
    {
        foreach(ItemShopListCell cell in _cellList)
        {
            cell.cellData.sortValue = this.CaluculateSortValue(this._currentSortType, cell.cellData.itemID);
        }

		// Orders cells by ascending sortValue: the comparer returns -1 when c1 is smaller, 1 when
		// larger and 0 when equal.
		_cellList.Sort((c1, c2) => (c1.cellData.sortValue >= c2.cellData.sortValue)?((c1.cellData.sortValue <= c2.cellData.sortValue)?0:1):-1);

        // ソートボタンのラベルの書き換え
        LocalizedStringManager lsm = LocalizedStringManager.GetInstance();
        switch (_currentSortType)
        {
			case eSortType.Kind:
				this._sortButtonLabel.text = lsm.getLocalizedString("UI_alrelinInventrySort_001");
				break;
			case eSortType.RarityInDescendingOrder:
				this._sortButtonLabel.text = lsm.getLocalizedString("UI_alrelinInventrySort_014");
				break;
			case eSortType.RarityInAscendingOrder:
				this._sortButtonLabel.text = lsm.getLocalizedString("UI_alrelinInventrySort_013");
				break;
        }
    }

    // 消費アイテムの購入パラメータによる「ソート値」を計算する
    private long CaluculateSortValue(eSortType sortType, string contentsID)
    {
        long ret = 0;

        // CSVからキャッシュされるパラメータ
        Dictionary<string, int> itemSortMater    = ItemSortMasterManager.GetInstance().buySortMaster; // ソートマスタ
        ItemMasterData          masterData       = ItemMasterManager.GetInstance().GetMasterData(contentsID); // マスタ
        int                     masterIndex      = ItemMasterManager.GetInstance().GetMasterIndex(contentsID); // マスターインデックス

        // ソートマスタ
        string  category = masterData.sort;
        // A missing or unknown category falls back to the "other" entry, so the sort master must
        // contain "other".
        int     categorySort    = (string.IsNullOrEmpty(category) || !itemSortMater.ContainsKey(category))? itemSortMater["other"] : itemSortMater[category];

        // レア値
        int rareSort = masterData.rare;
        // Inverts rarity so that higher rarity gives a smaller value and comes first in the
        // ascending sort. Rare 5 gives 0, rare 2 gives 3, and anything above 5 is clamped to 0.
        int reverseRareSort = Mathf.Max(0, 5 - masterData.rare);

        // Branches on the _currentSortType field rather than the sortType argument; Sort passes
        // the same value for both.
        switch (_currentSortType)
        {
            case eSortType.Kind:
                // 種別(id) > レア > マスターindex
                ret =   categorySort * 100000L + 
                        rareSort * 10000L +
                        masterIndex;
                break;
            case eSortType.RarityInDescendingOrder:
                // レア > 種別(id) > マスターindex
                ret =   reverseRareSort * 100000L + 
                        categorySort * 10000L + 
                        masterIndex;
                break;
            case eSortType.RarityInAscendingOrder:
                // レア > 種別(id) > マスターindex
                ret =   rareSort * 100000L + 
                        categorySort * 10000L + 
                        masterIndex;
                break;
        }

        return ret;
    }

    // グリッド表示を更新する
    private void UpdateItems()
    {
        for (int i = 0; i < this._cellList.Count; i++)
        {
            GameObject obj = this._cellList[i].gameObject;

            // Names follow display order with at least two digits: index 3 becomes "03" and 120
            // stays "120".
            obj.name = String.Format("{0}",i.ToString("D2"));
            obj.transform.localScale = new Vector3(3, 3, 1);
            obj.SetActive(true);
        }

        // Repositioning after the loop applies the new order; resetting the scroll returns the
        // view to the top.
        _listContents.GetComponent<UIGrid>().repositionNow = true;
        _scrollView.ResetPosition();
    }

    #endregion

    #region click event

    // ソートボタン
    public void OnSortItem()
    {
        // Ignores presses made with more than one finger on the screen.
        if (Input.touchCount > 1)
        {
            return;
        }
        

        DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

        // Cycles Kind, then RarityInDescendingOrder, then RarityInAscendingOrder, then back; for
        // example, (2 + 1) % 3 = 0 returns to Kind.
        this._currentSortType   = (eSortType)(((int)this._currentSortType + 1) % (int)eSortType.MaxValue);
        this.Sort();
        this.UpdateItems();
    }

    /// <summary>
    /// Assigns the callbacks only to cells that exist now; cells created by a later tab switch are
    /// new objects and must be given them again.
    /// </summary>
    public void SetOnPressCellCallback(Action<ItemShopListCellData> onPressCellCallback, Action<ItemShopListCellData> onLongPressCellCallback)
    {
        foreach(ItemShopListCell cell in this._cellList)
        {
            cell.onPressCellCallback = onPressCellCallback;
            cell.onLongPressCellCallback = onLongPressCellCallback;
        }
    }

    public void SetEnabledScrollView(bool isEnabled)
    {
        this._scrollView.enabled = isEnabled;    
    }

    public void UpdateOwnedNumberLabelText(int current, int max)
    {
        // These values feed the over-limit blink check in Update.
        this._currentOwnedNumber    = current;
        this._maxOwnedNumber        = max;

        this._ownedNumberLabel.text = String.Format("{0}/{1}", current.ToString(), max.ToString());
    }

    #endregion

    #region exchange

	/// <summary>
	/// エクスチェンジショップのちゅーとりある。
	/// </summary>
	private void ShowExchangeItemShopOpenNoticeDialog()
	{
		// 確認
		// 一回の表示なのでFlagに保存する（過去装備選択中に見たかどうかと同じ方式です）
		string flag = SaveDataManager.GetInstance().Flag.getVal(EXCHANGE_SHOP_OPEN);
		// The check ignores case, so "True" also counts as already shown.
		if (string.IsNullOrEmpty(flag) == false)
		{
			if (flag.ToLower() == "true")
			{
				return;
			}
		}

		// Flag更新
		SaveDataManager.GetInstance().Flag.setVal(EXCHANGE_SHOP_OPEN, "true");

		GameObject window = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;

		RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3, 3, 1);
		string[] separator = new string[] { "[page]" };
		// Splits the localized text on "[page]", one string per dialog page.
		string[] messages = LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemShop_012").Split(separator , System.StringSplitOptions.None);

		DialogController.GetInstance().ShowCommonWindow(window, messages, "center", 0, false, 0f,
						() => {
							// ウインドウを消去
							DialogController.GetInstance().HideCommonWindow();
							// Closing the notice switches straight to the exchange tab.
							OnExchangeShop();
						}, false, 
						false, true, true, false, string.Empty, false,false);
		DialogController.GetInstance().ShowCommonOverlay();
	}

	public void OnExchangeShop()
	{
		// The sound plays even when the click is then dropped by the cooldown.
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

		if (this._tabClickTimer > 0)
		{
			return;
		}

		// A 0.15-second cooldown stops repeated clicks from starting overlapping rebuilds.
		this._tabClickTimer = 0.15f;
		// タブ移動
		this.CreateExchangeItemContents(0.1f, () => {
			this.UpdateItems();

			this._onChangeTabButtonCallback();
		});
    }
    #endregion

	#region gold

	public void OnGoldShop()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

		if (this._tabClickTimer > 0)
		{
			return;
		}

		this._tabClickTimer = 0.15f;
		// タブ移動
		this.CreateGoldItemContents(0.1f, () => {

			// Gold cells come out of CreateGoldItemContents with sortValue 0, so they are sorted
			// before layout.
			Sort();

			this.UpdateItems();

			this._onChangeTabButtonCallback();
		});

    }
#endregion

	public void OnClose()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative", null);

        // Unlike the tab callback, this one is optional.
        if (this._onPressCloseButtonCallback != null)
        {
            this._onPressCloseButtonCallback();
        }
    }

    private void OnDestroy()
    {
        // Clears the reference when the view is destroyed.
        _cellList = null;
    }
}
