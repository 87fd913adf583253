/*
 * Builds the room screen's UI: it holds the resource paths of the room prefabs, the panel and
 * button references set on the scene object, and the view instances created from them. Awake
 * records this component as the static instance that GetInstance returns. InitRoom then loads
 * prefabs, places the collection, inventory, dungeon-detail and adventurer views under
 * roomContentsMenuPannelPref, and hides them. It spreads the creation of inventory slots over
 * short delays, adds the buttons, and caches each panel's render-queue settings. The public
 * callback properties only store delegates that other code assigns.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public partial class RoomViewController : MonoBehaviour
{
        /// <summary>
        /// Resource paths for the room prefabs; InitRoom passes several of them to
        /// FileUtility.LoadResource, and the rest are plain path constants of the same form.
        /// </summary>
        private const string titlePrefName = "Prefabs/Room/Title";
        private const string roomBgPrefName = "Prefabs/Room/MainMenuBg";
        private const string roomStatusPrefName = "Prefabs/Room/MenuStatusWindow";
        private const string roomMenuPrefName = "Prefabs/Room/ScalableMenuWindow";
        private const string roomDungeonSelectMenuPrefName = "Prefabs/Room/ScalableMenuWindow2";
        private const string roomDungeonDetailViewPrefName = "Prefabs/Room/DungeonDetails";
        private const string roomAlrelinMenuPrefName = "Prefabs/Room/AlrelinMenuWindow";
        //control
        private const string roomInventoryPrefName = "Prefabs/Room/Inventory_New";
        private const string roomMonsterCollectionPrefName = "Prefabs/Room/MonsterCollectionWindow";
        private const string roomSetEquipCollectionPrefName = "Prefabs/Room/SetEquipCollectonWindow";
        /// <summary>
        /// Static and writable, not const: InitRoom lowers it to 39 on low-spec devices. Because it
        /// is static, the lowered value stays for every later use in the process. It sets how many
        /// slot objects are created for each of the three inventory pools.
        /// </summary>
        public static int MAX_INVENTRY_ITEM_ADD = 48;
        /// <summary>
        /// Lowered together with MAX_INVENTRY_ITEM_ADD, from 4 to 3, when Utility.IsLowSpecDevice
        /// returns true.
        /// </summary>
        public static int MAX_INVENTRY_ITEM_COL = 4;
        private const string debugViewPrefName = "Prefabs/Room/DebugWindow";
        private const string soundDebugViewPrefName = "Prefabs/Room/SoundDebugWindow";
        //inventory
        private const string itemDetailWindowPrefName = "Prefabs/Room/ItemDetailWindow";
        private const string equipmentDetailWindowPrefName = "Prefabs/Room/EquipmentDetailWindow";

        private const string enhanceResultPrefName = "Prefabs/Room/EnhanceResultWindow";
        private const string enhanceResultCodePrefName = "Prefabs/Room/EnhanceResultWindow_CodeEffect";

        private const string loopCodePrefName = "Prefabs/Room/AlrelinRoom/ng_YR_CodeEffect_Loop";
        private const string loopEndCodePrefName = "Prefabs/Room/AlrelinRoom/ng_YR_CodeEffect_LoopEnd";

        private const string itemPrefName = "Prefabs/Common/InventoryContent_Item";
        private const string mcContentsPrefName = "Prefabs/Room/MonsterCollectionContent00";
        private const string secContentsPrefName = "Prefabs/Room/SetEquipCollectionContent00";

        private const string playerPrefName = "Prefabs/Game/Player";
        /// <summary>
        /// Folder prefix joined with challengeGatePrefName to form
        /// "SpriteStudioFiles/Prefab/ChallengeGate". The gate asset is loaded from that path
        /// through DRAssetBundleManager, not FileUtility.
        /// </summary>
        private const string ssPrefPath = "SpriteStudioFiles/Prefab/";

    private const string shopPrefName = "Prefabs/Room/Shop";    // shop
    private const string optionPrefName = "Prefabs/Room/OptionMenu";
    private const string rankingPrefName = "Prefabs/Room/Ranking";
    private const string rankingDetailPrefName = "Prefabs/Room/RankingDetailWindow";
    private const string debugCheckerPrefName = "Prefabs/Common/DebugCheckerUIRoot";
    /// <summary>
    /// A bare name, not a full path, because it is only used appended to ssPrefPath.
    /// </summary>
    private const string challengeGatePrefName = "ChallengeGate";

    private const string spellMenuPrefName = "Prefabs/Room/EnterSpellMenu";

    private const string limitedDungeonSelectPrefName = "Prefabs/Room/LimitedDungeonSelect";
    private const string limitedDungeonSpellPrefName = "Prefabs/Room/LimitedDungeonSpell";

    private const string limitedDungeonContentPrefName = "Prefabs/Room/LimitedDungeon_Content";

    private const string searchSpellMenu = "Prefabs/Common/SearchSpellMenu";

    private const string roomHaraheriAdventurerViewPrefName = "Prefabs/Room/HungryAdventurer";
    private const string stampSheetViewPrefName = "Prefabs/Room/StampSheet";
    private const string tweetBonusPresentViewPrefName = "Prefabs/Room/TwitterBonus";

    private const string kiyakuPrefName = "Prefabs/Common/Kiyaku";
    private const string csMenu = "Prefabs/Common/CsMenu";
    private const string shopLegalPrefName = "Prefabs/Common/ShopLegal";
    private const string webImagePrefName = "Prefabs/Common/WebImageView";
    private const string supportMoving = "Prefabs/Common/SupportMoving";
    private const string postToTwitterPrefName = "Prefabs/Common/postToTwitter";
    private const string postToTwitterTextOnlyPrefName = "Prefabs/Common/postToTwitterTextOnly";
    private const string searchInfoMenu = "Prefabs/Common/SearchInfoMenu";

    private const string roomSpecialDungeonLevelSelectMenuPrefName = "Prefabs/Room/ScalableMenuWindow3";
    private const string replaceEvolutionMaterialViewPrefName = "Prefabs/Room/SwapMaterialWindow";

    private const string inviteMenuPrefName = "Prefabs/Room/InvitationMenuWindow";
    private const string inviteSpellInputPrefName = "Prefabs/Room/InvitationSpellEnterMenuWindow";
    private const string thanksSpellMenuPrefName = "Prefabs/Room/ThankYouSpellMenuWindow";

    //Dropリスト追加 [13/08/26
    private const string itemCollectionViewPrefName = "Prefabs/Room/DropDungeonListlWindow";
    //Dropリスト追加 13/08/26]
    private const string roomDungeonDetailTimeLimitViewPrefName = "Prefabs/Room/DungeonDetailTimeLimit";
    private const string roomDungeonDetailMonsterTypeDetailWindowPrefName = "Prefabs/Room/MonsterTypeDetailWindow";

    private const string matchEquipmentRewardPrefName = "Prefabs/Room/SetEquipRewardWindow";
    private const string itemShopPrefName = "Prefabs/Room/ItemShopMenu";
    private const string jalnotorMusicPrefName = "Prefabs/Room/JalnotorMusic";
    private const string jalnotorMusicBGMNamePrefName = "Prefabs/Room/JalnotorMusic_BGMName";
    private const string exchangeItemDialogPrefName = "Prefabs/Common/SystemWIndow02";
        /// <summary>
        /// Private but serialized, so its value comes from the scene or prefab rather than from
        /// InitRoom.
        /// </summary>
        [SerializeField]
        Camera roomUICamera;

        /// <summary>
        /// Both arrays are overwritten in InitRoom with the components found on this object and its
        /// children, so values set in the inspector do not survive InitRoom.
        /// </summary>
        public Camera[] lookTarget;
        public UICamera[] uiCamera;

    public GameObject titlePannelPref;
        public GameObject titleStartBtn;
        public GameObject roomBgPannelPref;
        public GameObject roomStatusPannelPref;
        public GameObject roomMenuPannelPref;
        /// <summary>
        /// Common parent for the monster collection, set-equip collection, inventory, dungeon
        /// detail and adventurer views created in InitRoom.
        /// </summary>
        public GameObject roomDungeonSelectMenuPannelPref;
        public GameObject roomContentsMenuPannelPref;
        public GameObject roomDetailWindowMenuPannelPref;
        public GameObject roomDetail2WindowMenuPannelPref;
        public GameObject roomSmallDetailWindowMenuPannelPref;

        public GameObject shopBtn;
        public GameObject newsBtn;
        public GameObject optionBtn;
        public GameObject newsNewIcon;
    public GameObject movingBtn;
    public GameObject inviteBtn;
    public HaraheriBtns haraheriBtn;
    public GameObject alrelinInfoBtn;

    public GameObject roomMessagePannelPref;
        public GameObject roomAlertPannelPref;
        public GameObject eventMessagePannelPref;
        public GameObject topPannelPref;

        GameObject _versionInfoObject;

        /// <summary>
        /// Each pair below holds a panel's renderQueue mode and startingRenderQueue as read at the
        /// end of InitRoom. They stay at their defaults until then.
        /// </summary>
        UIPanel.RenderQueue roomDetailWindowMenuPannelRenderQueue;
        int roomDetailWindowMenuPannelRenderQueueNum;

        UIPanel.RenderQueue roomDetail2WindowMenuPannelRenderQueue;
        int roomDetail2WindowMenuPannelRenderQueueNum;

        UIPanel.RenderQueue roomSmallDetailWindowMenuPannelRenderQueue;
        int roomSmallDetailWindowMenuPannelRenderQueueNum;

        UIPanel.RenderQueue roomMessagePannelRenderQueue;
        int roomMessagePannelRenderQueueNum;

        UIPanel.RenderQueue roomAlertPannelRenderQueue;
        int roomAlertPannelRenderQueueNum;

        UIPanel.RenderQueue eventMessagePannelRenderQueue;
        int eventMessagePannelRenderQueueNum;

        /// <summary>
        /// Copied from DialogController's bigrewardPannelPref at the end of InitRoom and handed out
        /// by GetOverlayPannelPref.
        /// </summary>
        GameObject _overlayPannelPrefRef;
        GameObject _roomStatus;
        GameObject _roomMenu;
        GameObject _roomDungeonSelectMenu;
        GameObject _roomDungeonDetailView;
        GameObject _roomAlrelinMenu;
        GameObject _roomSokoMenu;
        GameObject _roomInventory;
        GameObject _roomMonsterCollection;
        GameObject _roomSetEquipCollection;
        GameObject _debugView;

        GameObject _itemDetailWindowView;
        GameObject _equipmentDetailWindowView;
        GameObject _evoItemDetailWindowView;
        GameObject _enhanceResultView;
        GameObject _codeEffectView;

        GameObject _loopCodeEffectView;
        GameObject _loopEndCodeEffectView;

        /// <summary>
        /// Prefab assets loaded in InitRoom. The inventory, collection and slot views are
        /// instantiated from them, and the content prefabs are kept for later instantiation.
        /// </summary>
        GameObject _inventryPref;
        GameObject _itemPref;
        GameObject _monsterCollectionPref;
        GameObject _setEquipCollectionPref;
        GameObject _mcContentsPref;
        GameObject _secContentsPref;
        GameObject _playerPref;
        GameObject _shopViewObj;       // shop
        GameObject _optionView;
        GameObject _rankingView;
        GameObject _rankingDetailView;
        GameObject _debugCheckerUI;

        GameObject _guideView;

        // pref
        GameObject _loopCodeEffectViewPref;
        GameObject _loopEndCodeEffectViewPref;

        GameObject _lockDungeonSpellFormView;
        GameObject _lockDungeonSearchView;
        GameObject _lockDungeonView;
        GameObject _lockDungeonSpellView;

        GameObject _limitedDungeonContentPref;

        GameObject _kiyakuView;
        GameObject _csMenuView;
        GameObject _shopLegalView;
        GameObject _webImageView;
        GameObject _supportMovingView;
        GameObject _postToTwitterView;
    GameObject _searchInfoView;
    GameObject _inviteMenuView;
    GameObject _inviteSpellInputView;
    GameObject _thanksSpellMenuView;

    /// <summary>
    /// Two separate instances of the same player prefab: the first under the inventory's
    /// playerGameView, the second under the dungeon detail's playerContainer. Each has its own
    /// PlayerView.
    /// </summary>
    GameObject _playerObject;
        GameObject _playerObject2;
        public StatusView statusView;

        PlayerView _playerView;
        PlayerView _playerView2;

        public eItemDetailPress itemDetailPressState;
        public eMainMenuActiveState mainMenuActiveState;
        public eAlrelinMenuActiveState alrelinMenuActiveState;
        public eGlobalScrollState globalScrollState;

        public float startTime;

        Script_SpriteStudio_DrawManagerView _dungeonDetailParentView;
        Script_SpriteStudio_DrawManagerView _dungeonDetailFrontParentView;

        GameObject _dungeonDetailLeftGate;
        GameObject _dungeonDetailRightGate;
        public bool pauseExtraAlrelinMess;

        ShopView _shopView;

        /// <summary>
        /// Filled by the delayed actions in InitRoom, not during the call. They are empty right
        /// after InitRoom returns. Each action appends one entry to every list, so index i in each
        /// list comes from the same action.
        /// </summary>
        public List<GameObject> items;
        public List<GameObject> weapons;
        public List<GameObject> protects;
        MonsterCollectionView _mcView;
        public List<GameObject> monsterContents;
        SetEquipCollectionView _secView;
        /// <summary>
        /// Created empty in InitRoom; nothing in InitRoom adds entries.
        /// </summary>
        public Dictionary<string, GameObject> setEquipContents;

        LockDungeonSpellView _spellView;

        DebugCheckerView _debugCheckerView;

        SpecialDungeonLevelSelectView _specialDungeonLevelSelectView;

        ReplaceEvolutionMaterialView _replaceEvolutionMaterialView;

        GameObject _roomHaraheriAdventurerDetailView;

        GameObject _stampSheetView;
        TweetBonusPresentView _tweetBonusPresentView;

    //Dropリスト追加 [13/08/26
    ItemCollectionView _itemCollectionView;
    //Dropリスト追加 13/08/26]

    DungeonDetailTimeLimitView _dungeonDetailTimeLimitView;
    MatchEquipmentRewardView _matchEquipmentRewardView;

    GameObject _spellButtonObject;
    GameObject _skipButtonObject;
    GameObject _roomFastForwardObject;
    MonsterTypeDetailWindowView _monsterTypeDetailWindowView;
    ItemShopListView _itemShopListView;
    JalnotorMusicView _jalnotorMusicView;
    JalnotorMusicBGMNameView _jalnotorMusicBGMNameView;
    ExchangeItemDialogView _exchangeItemDialogView;

    bool _bTweetButtonBaseAdjust = false;
    float _fTweetButtonBaseX = 0f;
    float _fTweetButtonBaseY = 0f;

    // dungeon detail openning
    public UIRoot uiRoot;
    public System.Action inventryVerticalScrollMoveDelegate;
    public System.Action shopViewCloseDelegate;
    public GameObject freeTweetBtn;
    public GameObject freeTweetBtnBody;
    public GameObject freeTweetBtnPresnetPopUp;

    private Script_SpriteStudio_DrawManagerView _ssView;
        private Script_SpriteStudio_PartsRoot _ssPartsRoot;
        private TapCursorManager _tapCursor;

        private bool _isInitRoom = false;
        private bool _isInventry = false;
        private bool _isBackToTitle = false;
        private bool _isHaraheriAdventurerDetail = false;
    private eGuide _guideState = eGuide.NONE;

    private Actor _titleKnightBg;
    private Actor _titleLogo;
    private Actor _titleBg;


    /// <summary>
    /// Null until InitRoom adds the TapCursorManager component to this object.
    /// </summary>
    public TapCursorManager tapCursor
    {
        get
        {
            return _tapCursor;
        }
    }

    /// <summary>
    /// Each button callback below is a plain get/set over its private field. Assigning replaces the
    /// earlier delegate rather than adding to it, and the value is null until a caller sets it.
    /// </summary>
    private System.Action _onPressShopButtonCallback;
    public System.Action onPressShopButtonCallback
    {
        get
        {
            return _onPressShopButtonCallback;
        }
        set
        {
            _onPressShopButtonCallback = value;
        }
    }

    private System.Action _onPressSpellButtonCallback;
    public System.Action onPressSpellButtonCallback
    {
        get
        {
            return _onPressSpellButtonCallback;
        }
        set
        {
            _onPressSpellButtonCallback = value;
        }
    }

    private System.Action _onPressNewsButtonCallback;
    public System.Action onPressNewsButtonCallback
    {
        get
        {
            return _onPressNewsButtonCallback;
        }
        set
        {
            _onPressNewsButtonCallback = value;
        }
    }

    private System.Action _onPressOptionButtonCallback;
    public System.Action onPressOptionButtonCallback
    {
        get
        {
            return _onPressOptionButtonCallback;
        }
        set
        {
            _onPressOptionButtonCallback = value;
        }
    }

    private System.Action _onPressMovingButtonCallback;
    public System.Action onPressMovingButtonCallback
    {
        get
        {
            return _onPressMovingButtonCallback;
        }
        set
        {
            _onPressMovingButtonCallback = value;
        }
    }

    private System.Action _onPressInviteButtonCallback;
    public System.Action onPressInviteButtonCallback
    {
        get
        {
            return _onPressInviteButtonCallback;
        }
        set
        {
            _onPressInviteButtonCallback = value;
        }
    }

    public GameObject inputInviteSpell;
    private System.Action _onPressInputInviteSpellButtonCallback;
    public System.Action onPressInputInviteSpellButtonCallback
    {
        get
        {
            return _onPressInputInviteSpellButtonCallback;
        }
        set
        {
            _onPressInputInviteSpellButtonCallback = value;
        }
    }

    private System.Action _onPressHaraheriButtonCallback;
    public System.Action onPressHaraheriButtonCallback
    {
        get
        {
            return _onPressHaraheriButtonCallback;
        }
        set
        {
            _onPressHaraheriButtonCallback = value;
        }
    }

    private System.Action _onPressAlrelinInfoButtonCallback;
    public System.Action onPressAlrelinInfoButtonCallback
    {
        get
        {
            return _onPressAlrelinInfoButtonCallback;
        }
        set
        {
            _onPressAlrelinInfoButtonCallback = value;
        }
    }

    /// <summary>
    /// Holds whichever instance ran Awake last, and is null before any Awake.
    /// </summary>
    static RoomViewController instance;
    public static RoomViewController GetInstance()
    {
        return instance;
    }

    // Use this for initialization
    void Awake()
        {
            // Set in Awake, so other components' Start methods can reach this object through
            // GetInstance. InitRoom is separate and must still be called before the views exist.
            instance = this;
        }

    /// <summary>
    /// Sub-views looked up under the inventory instance in InitRoom, one per item, weapon and
    /// protection tab for each of the inventory, enhance and sell modes.
    /// </summary>
    InventoryItemView _inventoryItemView;
    EnhanceItemView _enhanceItemView;
    SellItemView _sellItemView;
    InventoryWeaponView _inventoryWeaponView;
    EnhanceWeaponView _enhanceWeaponView;
    SellWeaponView _sellWeaponView;
    InventoryProtectionView _inventoryProtectionView;
    EnhanceProtectionView _enhanceProtectionView;
    SellProtectionView _sellProtectionView;

    /// <summary>
    /// Holds only the ScrollManagers found under the inventory when InitRoom runs; it is set before
    /// InitInventorySortIndex is called.
    /// </summary>
    ScrollManager[] _roomInventoryScrollManagerArray;

    /// <summary>
    /// Each delayed slot action appends three buttons in item, weapon, protect order. With 48 slots
    /// this list ends with 144 entries.
    /// </summary>
    List<InventoryItemViewBtns> _inventoryItemViewButtonList;

    float _newsNewIconTimer = 0.0f;

    // dungeon detail openning
    Vector3 defaultRoomContentsMenuPannelPosition;

    public System.Action onRestoreItemComplete;
    public System.Action onRestoreItemCancelOrError;

    /// <summary>
    /// State for the free tweet button, capture sprite and present callback; none of it is touched
    /// by InitRoom.
    /// </summary>
    private bool _freeTweetCalled;
    private bool _isEnableLuaTouchEvent0;
    private ScreenCpaturedSpriteForFreeTweet _freeTweetCaptureSprite;
    private System.Action<System.Action> _freeTweetPresentCallback;
    private TweetBonusPresentCategory? _freeTweetPresentCategory;
    private string _freeTweetLabel = "自由ツイート";

    /// <summary>
    /// Builds the room views once the scene references are set. It needs
    /// roomContentsMenuPannelPref, the six panel references read at the end, at least one child
    /// UICamera and a live DialogController. Each call adds a new set of children and components,
    /// so a second call duplicates them.
    /// </summary>
    public void InitRoom()
        {
            // GetComponentsInChildren also checks this object itself and, by default, skips
            // inactive children.
            lookTarget = gameObject.GetComponentsInChildren<Camera>();
            uiCamera = gameObject.GetComponentsInChildren<UICamera>();
            uiRoot = gameObject.GetComponent<UIRoot>();

            _inventryPref = FileUtility.LoadResource(roomInventoryPrefName) as GameObject;
            _itemPref = FileUtility.LoadResource(itemPrefName) as GameObject;
            _playerPref = FileUtility.LoadResource(playerPrefName) as GameObject;
            _monsterCollectionPref = FileUtility.LoadResource(roomMonsterCollectionPrefName) as GameObject;
            _mcContentsPref = FileUtility.LoadResource(mcContentsPrefName) as GameObject;
            _setEquipCollectionPref = FileUtility.LoadResource(roomSetEquipCollectionPrefName) as GameObject;
            _secContentsPref = FileUtility.LoadResource(secContentsPrefName) as GameObject;

            // Only the first UICamera found is changed; if none is found this index throws.
            uiCamera[0].allowMultiTouch = false;

            #region MonsterCollection
            Profiler.StartProfile("RoomViewController_Awake_Monster");
            _roomMonsterCollection = NGUITools.AddChild(roomContentsMenuPannelPref, _monsterCollectionPref);
            _mcView = _roomMonsterCollection.GetComponent<MonsterCollectionView>();
            // Parked far below the visible area and deactivated. It stays hidden until other code
            // moves it back and activates it.
            _roomMonsterCollection.transform.localPosition = new Vector3(0.0f, -10000.0f, 0.0f);
            _roomMonsterCollection.SetActive(false);
            monsterContents = new List<GameObject>();
            #endregion
            Profiler.EndProfile("RoomViewController_Awake_Monster");
            
            #region SetEquipCollection
            Profiler.StartProfile("RoomViewController_Awake_SetEquip");
            _roomSetEquipCollection = NGUITools.AddChild(roomContentsMenuPannelPref, _setEquipCollectionPref);
            _secView = _roomSetEquipCollection.GetComponent<SetEquipCollectionView>();
            _roomSetEquipCollection.transform.localPosition = new Vector3(0.0f, -10000.0f, 0.0f);
            _roomSetEquipCollection.SetActive(false);
            setEquipContents = new Dictionary<string, GameObject>();
            #endregion

            Profiler.EndProfile("RoomViewController_Awake_SetEquip");

            #region Inventry
            _roomInventory = NGUITools.AddChild(roomContentsMenuPannelPref, _inventryPref);

            // The three mode views are fetched right after the inventory instance is added; their
            // components are disabled further down once the player object is set up.
            InventoryView iview = GetInventoryView();
            EnhanceView Eview = GetEnhanceView();
            SellView Sview = GetSellView();

            // dungeon detail openning
            defaultRoomContentsMenuPannelPosition = roomContentsMenuPannelPref.transform.localPosition;

            _inventoryItemView = _roomInventory.GetComponentInChildren<InventoryItemView>();
            _enhanceItemView = _roomInventory.GetComponentInChildren<EnhanceItemView>();
            _sellItemView = _roomInventory.GetComponentInChildren<SellItemView>();
            _inventoryWeaponView = _roomInventory.GetComponentInChildren<InventoryWeaponView>();
            _enhanceWeaponView = _roomInventory.GetComponentInChildren<EnhanceWeaponView>();
            _sellWeaponView = _roomInventory.GetComponentInChildren<SellWeaponView>();
            _inventoryProtectionView = _roomInventory.GetComponentInChildren<InventoryProtectionView>();
            _enhanceProtectionView = _roomInventory.GetComponentInChildren<EnhanceProtectionView>();
            _sellProtectionView = _roomInventory.GetComponentInChildren<SellProtectionView>();

            // Reads the scroll managers before the slot objects exist, and before
            // InitInventorySortIndex runs.
            _roomInventoryScrollManagerArray = _roomInventory.GetComponentsInChildren<ScrollManager>();
            InitInventorySortIndex();

            Profiler.StartProfile("RoomViewController_Awake_Inventry");
            items = new List<GameObject>();
            weapons = new List<GameObject>();
            protects = new List<GameObject>();
            _inventoryItemViewButtonList = new List<InventoryItemViewBtns>();
            InventoryItemPool ipool = _roomInventory.GetComponent<InventoryItemPool>();
            // Low-spec devices get fewer slots per pool: 39 instead of 48, so 117 buttons instead
            // of 144.
            if (Utility.IsLowSpecDevice())
            {
                MAX_INVENTRY_ITEM_ADD = 39;
                MAX_INVENTRY_ITEM_COL = 3;
            }
            // Schedules one action per slot, each 0.003 s later than the one before. With 48 slots
            // the last starts at 0.003 × 47 = 0.141 s. Each action makes one item, one weapon and
            // one protect slot from the same prefab, stores the button, deactivates the slots and
            // records them.
            for (var i = 0; i < MAX_INVENTRY_ITEM_ADD; i++)
            {
                QUABERENActionDelay.Action((0.003f * i)).Play(() =>
                {
                    var child = NGUITools.AddChild(ipool.item, _itemPref);
                    var child3 = NGUITools.AddChild(ipool.weapon, _itemPref);
                    var child4 = NGUITools.AddChild(ipool.protect, _itemPref);

                    _inventoryItemViewButtonList.Add(child.GetComponent<InventoryItemViewBtns>());
                    _inventoryItemViewButtonList.Add(child3.GetComponent<InventoryItemViewBtns>());
                    _inventoryItemViewButtonList.Add(child4.GetComponent<InventoryItemViewBtns>());

                    child.SetActive(false);
                    child3.SetActive(false);
                    child4.SetActive(false);

                    items.Add(child);
                    weapons.Add(child3);
                    protects.Add(child4);
                });
                }
                // Scheduled at 0.003 × MAX_INVENTRY_ITEM_ADD, one step after the last slot action
                // (0.144 s against 0.141 s for 48; 0.117 s against 0.114 s for 39). The scroll is
                // set up only after every slot action's delay has passed.
                QUABERENActionDelay.Action((0.003f * MAX_INVENTRY_ITEM_ADD)).Play(() =>
                {
                    // item_new
                    iview.UpdateInitializeScroll();
                });

                // Only loaded here; no instance is created from it in InitRoom.
                _limitedDungeonContentPref = FileUtility.LoadResource(limitedDungeonContentPrefName) as GameObject;

            Profiler.EndProfile("RoomViewController_Awake_Inventry");

            // Placed at the parent's origin with unit scale so the player sits exactly on the
            // inventory's playerGameView.
            _playerObject = NGUITools.AddChild(iview.playerGameView, _playerPref);
            _playerObject.transform.localPosition = new Vector3(0, 0, 0);
            _playerObject.transform.localScale = new Vector3(1, 1, 1);
            
            #region Old player
            Profiler.StartProfile("RoomViewController_Awake_InitPlayerView");
            // InitPlayerView runs while the first player object is still active; the object is
            // deactivated only afterwards.
            _playerView = _playerObject.GetComponent<PlayerView>();
            _playerView.InitPlayerView();
            Profiler.EndProfile("RoomViewController_Awake_InitPlayerView");
            _playerObject.SetActive(false);
            #endregion

            // Unlike the two collections, the inventory is moved offscreen but left active. Its
            // view components are disabled below instead.
            _roomInventory.transform.localPosition = new Vector3(0.0f, -10000.0f, 0.0f);

            // dungoen detail openning
            iview.enabled = false;
            Eview.enabled = false;
            Sview.enabled = false;

            #endregion

            #region Dungeon detail
            GameObject dungeonDetailPref = FileUtility.LoadResource(roomDungeonDetailViewPrefName) as GameObject;
            _roomDungeonDetailView = NGUITools.AddChild(roomContentsMenuPannelPref, dungeonDetailPref);
            var ddView = _roomDungeonDetailView.GetComponent<DungeonDetailView>();
            // The second player is deactivated before its InitPlayerView call, the reverse of the
            // order used for the first player.
            _playerObject2 = NGUITools.AddChild(ddView.playerContainer, _playerPref);
            _playerObject2.SetActive(false);
            // Called while the new dungeon-detail instance is still active; the whole view is
            // deactivated only after the gates are added.
            ddView.UpdateDefaultEventMessageLabelPosition();
            Profiler.StartProfile("RoomViewController_Awake_InitPlayerView2");
            _playerView2 = _playerObject2.GetComponent<PlayerView>();
            _playerView2.InitPlayerView();
            Profiler.EndProfile("RoomViewController_Awake_InitPlayerView2");

            // A draw manager is added to both the back and front offsets. A MeshFilter and
            // MeshRenderer are added only when the offset has no MeshRenderer yet, because Unity
            // allows only one renderer of that kind per GameObject.
            _dungeonDetailParentView = ddView.challengeOffset.AddComponent<Script_SpriteStudio_DrawManagerView>();
            if( ddView.challengeOffset.GetComponent<MeshRenderer>() == null )
            {
                ddView.challengeOffset.AddComponent<MeshFilter>();
                ddView.challengeOffset.AddComponent<MeshRenderer>();
            }

            _dungeonDetailFrontParentView = ddView.challengeOffsetFront.AddComponent<Script_SpriteStudio_DrawManagerView>();
            if( ddView.challengeOffsetFront.GetComponent<MeshRenderer>() == null )
            {
                ddView.challengeOffsetFront.AddComponent<MeshFilter>();
                ddView.challengeOffsetFront.AddComponent<MeshRenderer>();
            }

            // The gate is loaded once under the tag
            // "RoomViewController_SpriteStudioFiles/Prefab/ChallengeGate". It is instantiated
            // twice: the left gate under the back offset, the right gate under the front offset.
            var gatePrefab = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPath + challengeGatePrefName, "RoomViewController_" + ssPrefPath + challengeGatePrefName);
            _dungeonDetailLeftGate = NGUITools.AddChild(ddView.challengeOffset, gatePrefab);
            _dungeonDetailRightGate = NGUITools.AddChild(ddView.challengeOffsetFront, gatePrefab);

            // Deactivated only after the players, draw managers and gates are in place, so all of
            // that setup runs on an active hierarchy.
            _roomDungeonDetailView.SetActive(false);

            #endregion

            #region HaraheriAdventurerView
            // Created under the contents panel and hidden right away, with no offscreen parking.
            var haraheriAdventurerViewPref = FileUtility.LoadResource(roomHaraheriAdventurerViewPrefName) as GameObject;
            _roomHaraheriAdventurerDetailView = NGUITools.AddChild(roomContentsMenuPannelPref, haraheriAdventurerViewPref);
            _roomHaraheriAdventurerDetailView.SetActive(false);
            #endregion

            // Added at runtime, which is why tapCursor is null before InitRoom.
            _tapCursor = gameObject.AddComponent<TapCursorManager>();

            // Points the dialog's message window at this room's event message panel, so dialog
            // messages are drawn in that panel.
            DialogController.GetInstance().dialogUI.messageWindowRef = eventMessagePannelPref;

            // The shop and news buttons start hidden.
            SetActiveShopButton(false);
            SetActiveNewsButton(false);

            AddTitleLoadView();

            // The version label is filled from a localized format string, with {0} replaced by the
            // revision text. The null check lets a prefab without a UILabel pass, and the object
            // is hidden either way.
            var _versionInfoPref = FileUtility.LoadResource("Prefabs/Room/VersionInfo") as GameObject;
            _versionInfoObject = NGUITools.AddChild(roomDungeonSelectMenuPannelPref, _versionInfoPref);

            var versionInfoLabel = _versionInfoObject.GetComponentInChildren<UILabel>();
            if (versionInfoLabel != null)
            {
                string revisionNumber = "2.9.3";

            // string.Format throws if the localized pattern refers to an index above {0}, because
            // only one argument is passed.
            string appVersionText = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Title_App_Version", true), revisionNumber);
                versionInfoLabel.text = appVersionText;
            }
            _versionInfoObject.SetActive(false);

            // The spell button's UIButtonMessage is aimed at this object, so its click message is
            // sent to this object. Unlike the skip label below, spellButton is used without a null
            // check.
            var _spellButtonPref = FileUtility.LoadResource("Prefabs/Room/SpellButton") as GameObject;
            _spellButtonObject = NGUITools.AddChild(roomDungeonSelectMenuPannelPref, _spellButtonPref);
            var spellButton = _spellButtonObject.GetComponentInChildren<UIButtonMessage>();
            spellButton.target = gameObject;
            SetActiveSpellButton(false);

            // The skip label text is localized only when the prefab has a UILabel; the button
            // starts hidden.
            var _skipButtonPref = FileUtility.LoadResource("Prefabs/Room/SkipButton") as GameObject;
            _skipButtonObject = NGUITools.AddChild(roomDungeonSelectMenuPannelPref, _skipButtonPref);
            var skipLabel = _skipButtonObject.GetComponentInChildren<UILabel>();
            if (skipLabel != null)
                skipLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_Event_Skip_Button_001", true);
            SetActiveSkipButton(false);

            // Parented to the alert panel rather than the dungeon select panel like the buttons
            // above, and hidden at first.
            var _roomFastForwardPref = FileUtility.LoadResource("Prefabs/Room/RoomFastForward") as GameObject;
            _roomFastForwardObject = NGUITools.AddChild(roomAlertPannelPref, _roomFastForwardPref);
            SetActiveRoomFastForwardObject(false);

            // Each of these six panels must have a UIPanel, or GetComponent returns null and the
            // property read throws. The values are captured once, as they are at this point.
            roomDetailWindowMenuPannelRenderQueue = roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue;
            roomDetailWindowMenuPannelRenderQueueNum = roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue;

            roomDetail2WindowMenuPannelRenderQueue = roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().renderQueue;
            roomDetail2WindowMenuPannelRenderQueueNum = roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue;

            roomSmallDetailWindowMenuPannelRenderQueue = roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue;
            roomSmallDetailWindowMenuPannelRenderQueueNum = roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue;

            roomMessagePannelRenderQueue = roomMessagePannelPref.GetComponent<UIPanel>().renderQueue;
            roomMessagePannelRenderQueueNum = roomMessagePannelPref.GetComponent<UIPanel>().startingRenderQueue;

            roomAlertPannelRenderQueue = roomAlertPannelPref.GetComponent<UIPanel>().renderQueue;
            roomAlertPannelRenderQueueNum = roomAlertPannelPref.GetComponent<UIPanel>().startingRenderQueue;

            eventMessagePannelRenderQueue = eventMessagePannelPref.GetComponent<UIPanel>().renderQueue;
            eventMessagePannelRenderQueueNum = eventMessagePannelPref.GetComponent<UIPanel>().startingRenderQueue;

            // Read last, so the overlay panel reference depends on DialogController's dialogUI,
            // which was also used earlier in this method.
            _overlayPannelPrefRef = DialogController.GetInstance().dialogUI.bigrewardPannelPref;
        }
        /// <summary>
        /// Returns the reference captured at the end of InitRoom; it is null if InitRoom has not
        /// run.
        /// </summary>
        public GameObject GetOverlayPannelPref()
        {
            return _overlayPannelPrefRef;
        }
    }
