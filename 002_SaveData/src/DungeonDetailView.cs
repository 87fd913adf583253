/*
 * Builds and animates the dungeon detail screen shown before a dungeon starts. Init reads the
 * dungeon's master data and any replacement-dungeon info, then fills the labels, background, boss
 * silhouette, reward chests or golden-pyramid doors, and the player's equipped look. It also
 * schedules sound and chest sequences through QUABERENActionDelay callbacks. The button handlers
 * only forward to callbacks the owner assigns. The owner then runs PlayEnterAnimation or
 * PlayReturnAnimation, and each of these ends in Dispose, which destroys everything this view
 * created. Init must run before the other members, because it creates the item lists, takes the
 * shared player object and gates from RoomViewController, and sets _viewState, which steers
 * layout, animation and the start callback.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Inspector fields hold the screen's widgets. Runtime fields track the objects this view creates,
/// so that Dispose can destroy them and release their assets.
/// </summary>
public class DungeonDetailView : MonoBehaviour
{
	/// <summary>
	/// Init chooses the layout mode: Event when the master data marks the dungeon as an event, Lock
	/// when the id contains "Dungeon_Lock", otherwise None. OnStart passes the value to the start
	/// callback, and reward layout and the enter and return animations branch on it.
	/// </summary>
	public enum eDungeonViewState {
		None,
		Event,
		Lock,
		Yamanote,
	};

	/// <summary>
	/// Member names are turned into strings with ToString and looked up as localized SpriteStudio
	/// animation names on the gate objects, so renaming a member breaks the lookup. Start plays in
	/// Init and Back on return. On entry, Open2 plays on the left gate and Open on the right, each
	/// prefixed with "Platinum" once the super pharaoh flag is set.
	/// </summary>
	public enum eGateAnime {
		Start,
		Back,
		Open,
		Open2
	};

	//------------------------------------------------------------------------------
	// ////////////////////////////////////
	// constant
	// ////////////////////////////////////
	//		

	public const float RETURN_ANIMATION_TIME = 0.8f;
	private const string playerPrefName = "Prefabs/Game/Player";
	private const string _itemPrefName = "Prefabs/Common/InventoryContent_Item";
	private const string _treasureEffectPrefName = "Prefabs/Common/InventoryContent_TreasureChest";
	private const string _eventKeyPrefName = "Prefabs/Room/KeyWindow";
	private const string _superPharaohPrefName = "Prefabs/Room/PlatinumKeyWindow";
	private const string _onigiriUsePrefName = "Prefabs/Room/DungeonDetailOnigiriUse";
	private const string _doneIconPrefName = "Prefabs/Room/DoneIcon";
	private const string _missionDetailPrefName = "Prefabs/Common/PopUp_MissionDetail";
	/// <summary>
	/// Folder prefix joined to the converted boss prefab name in AddBoss. The joined path also
	/// forms the reference-counter key that Dispose releases.
	/// </summary>
	private const string SS_PREF_ADDRESS = "SpriteStudioFiles/Prefab/";
	/// <summary>
	/// Offset draw queue given to the boss's SpriteStudio draw manager in AddBoss.
	/// </summary>
	private const int BASE_CHARACTER_RENDER_QUEUE = 200;
		
	//ヒールエフェクト関連
	private const string _healEffectPrefName = "Particles/AdventurerHealEffect00";
	/// <summary>
	/// Depth of the UIPanel that SetHealEffect adds to each heal effect.
	/// </summary>
	private const int HEAL_DEPTH = 100;
	
	//------------------------------------------------------------------------------
	// ////////////////////////////////////
	// variable
	// ////////////////////////////////////
	//
	public GameObject playerContainer;
	public GameObject itemContainer;
	public GameObject itemPannel;
	public GameObject pannelTop;
	public GameObject trophy;
	public GameObject playLimited;
	public GameObject lockDungeonRare;
	public GameObject yamanote;
	public GameObject eventMess1;
	public GameObject eventMess2;
	
	public UILabel titleLb;
	public UILabel apLb;
	public UILabel maxFloorLb;
	public UILabel rewardExpLb;
	public UILabel rewardStateLb;
	public UILabel recordLb;
	public UILabel startBtnLb;
	public UILabel monsterTypesLb;
	public UILabel lockDungeonRareLb;
	public UILabel bossLevelLb;
	public UILabel eventMessLb1;
	public UILabel eventMessLb2;
	
	public UISprite titleBg;
	public Vector3 titleBgSize;
	public GameObject bossSiluet;
	public GameObject princess;
	public GameObject itemWindow;
	public GameObject banner;
	public GameObject record;
	public GameObject entranceObj;
	public GameObject challengeOffset;
	public GameObject challengeOffsetFront;
	public GameObject bossItemWindow;
	public GameObject monsterTypeObj;
	public UITexture bg0;
	public UITexture bg1;
	
	public string prevState;
	/// <summary>
	/// Icon slots for equipped items, filled in order by UpdateUserItems. Slots beyond the equipped
	/// count are hidden.
	/// </summary>
	public UISprite[] userItems;
	
	public UISprite bronzeTrophy;
	public UISprite silverTrophy;
	public UISprite goldTrophy;
	
	public UISprite difficulty;
	public GameObject lockDungeonDifficultyParent;
	public UILabel lockDungeonDifficultyLabel;
	
	public UISprite statusWinBg;
	public UISprite statusWinFrame;
	public UIGrid statusWinGrid;
	
	/// <summary>
	/// Horizontal spacing of the four-column chest and door grid. The column index times this gives
	/// the x offset, so with the default of 157, column 3 sits at x 471.
	/// </summary>
	[SerializeField]
	private int cellWidth = 157;
	
	/// <summary>
	/// Vertical spacing of the grid. Each row moves down by this amount, and
	/// CreatePyramidItemWindowView uses it to place the window on its door's row.
	/// </summary>
	[SerializeField]
	private int cellHeight = 124;
	
	/// <summary>
	/// Tap area of the status window. Init resizes it to the final window height, which depends on
	/// which status rows are shown.
	/// </summary>
	[SerializeField]
	private BoxCollider windowCollider;
	
	/// <summary>
	/// Shared player object obtained from RoomViewController in Init. The onigiri prop, key window
	/// and heal effect are parented to it, and the enter animations move it along x.
	/// </summary>
	private GameObject _playerObject = null;
	/// <summary>
	/// Boss SpriteStudio instance created by AddBoss. Dispose destroys its parent holder, and this
	/// field being non-null tells Dispose that a boss asset reference must be released.
	/// </summary>
	private GameObject _ssPlayerObject = null;
	/// <summary>
	/// Done-mark prefab, loaded in Init and added to chests or doors whose contents the player
	/// already owns.
	/// </summary>
	private GameObject _doneIconPref = null;
	
	private GameObject _healEffect = null;
	
	private PlayerView _playerView = null;
	/// <summary>
	/// Reward chest roots created by CreateRewardItem. Outside the event view, Init fills this with
	/// the dungeon's rewards; in the event view only CreatePyramidItemWindowView fills it, with the
	/// open door's contents.
	/// </summary>
	private List<GameObject> _items = null;
	/// <summary>
	/// Boss drop chest roots from CreateBossRewardItem. They are kept apart from _items, so the
	/// pyramid window never receives or clears them.
	/// </summary>
	private List<GameObject> _bitems = null;
	private GamePlayer _gamePlayer = null;
	private GameObject _missionObj;
	private string _id = string.Empty;
	private string _missionID = string.Empty;
	private eDungeonViewState _viewState = eDungeonViewState.None;
	/// <summary>
	/// Non-null only while a pyramid item window is open; IsShowPyramidItemWindowView reports
	/// exactly this.
	/// </summary>
	private PyramidItemWindowView _pyramidItemWindowView = null;
	/// <summary>
	/// When true, the pending chest-frame callbacks in CreateRewardItem return without touching the
	/// sprites. Init clears it.
	/// </summary>
	private bool _isSelected;
	/// <summary>
	/// Re-entry guard for OnYamanote, cleared by the dialog's close callback.
	/// </summary>
	private bool _isYamanoteDetail;
	/// <summary>
	/// Set in Init when the dungeon has a gold trophy reward. CreateRewardItem then makes every
	/// chest tappable, even when its item is not yet owned.
	/// </summary>
	private bool _hasTrophy;
	/// <summary>
	/// While true, OnBossItem ignores taps. Init clears it.
	/// </summary>
	private bool _isCancel;
	
	private System.Action<eDungeonViewState> _onPressStartButtonCallback;
	private System.Action _onPressCancelButtonCallback;
	private System.Action _onPressItemButtonCallback;
	private System.Action _onPressWindowCallback;
	
	// 表示システム
	private GameObject ssPref;
	private Script_SpriteStudio_PartsRoot ssPartsRoot;
	private Script_SpriteStudio_PartsRoot ssPartsRootLeftGate;
	private Script_SpriteStudio_PartsRoot ssPartsRootRightGate;
	
	/// <summary>
	/// Door views in slot order, so a door index from a tap maps straight to its entry.
	/// CreateSpecialDungeonDoor fills the list and Dispose empties it.
	/// </summary>
	private List<DungeonDetailDoorView> _dungeonDetailDoorViewList = new List<DungeonDetailDoorView>();
	/// <summary>
	/// The running door open or close coroutine. Starting a new one stops this first, so two
	/// animations never write the same door sprite at once.
	/// </summary>
	private System.Collections.IEnumerator _specialDungeonContentsDoorCoroutine = null;
	/// <summary>
	/// Door slot the running coroutine animates, or -1 when none. PlayContentsDoorAnimation resets
	/// it to -1 when it finishes.
	/// </summary>
	private int _currentContentsDoorAnimationIndex = -1;

	/// <summary>
	/// Positions captured by UpdateDefaultEventMessageLabelPosition, which Init uses as the base
	/// for its 8-unit shift of the event messages. Before the first capture they hold the zero
	/// vector.
	/// </summary>
	private UnityEngine.Vector3 _defaultEventMessageLabel1Position;
	private UnityEngine.Vector3 _defaultEventMessageLabel2Position;

	/// <summary>
	/// Countdown view made by AddTimeLimit for an active replacement event. Dispose asks
	/// RoomViewController to destroy it, and PlayReturnAnimation slides it out.
	/// </summary>
	private DungeonDetailTimeLimitView _timeLimitObject;
	/// <summary>
	/// Asset path loaded in AddBoss, kept so that Dispose can decrement the same reference counter
	/// entry.
	/// </summary>
	private string _bossPrefPath;

	/// <summary>
	/// Enter callbacks stored for the special animation. Its next step,
	/// OnCompletePlayerMoveAnimation, is reached by an iTween completion message that cannot carry
	/// arguments.
	/// </summary>
	private System.Action _specialAnimShowLoadingTextCallback;
	private System.Action _specialAnimCompleteCallback;


	//------------------------------------------------------------------------------
	// ////////////////////////////////////
	// accessor
	// ////////////////////////////////////
	//
	public System.Action<eDungeonViewState> onPressStartButtonCallback {
		// Invoked by OnStart with the current view state. OnStart does nothing while this is null.
		get { return _onPressStartButtonCallback; }
		set { _onPressStartButtonCallback = value; }
	}
	
	public System.Action onPressCancelButtonCallback {
		// Invoked by OnCancel when set.
		get { return _onPressCancelButtonCallback; }
		set { _onPressCancelButtonCallback = value; }
	}

	public System.Action onPressItemButtonCallback {
		// Invoked by OnItem when set.
		get { return _onPressItemButtonCallback; }
		set { _onPressItemButtonCallback = value; }
	}
	
	public System.Action onPressWindowCallback {
		// Invoked by OnPressWindow when set.
		get { return _onPressWindowCallback; }
		set { _onPressWindowCallback = value; }
	}

	//------------------------------------------------------------------------------		
	/// <summary>
	/// 初期化
	/// </summary>
	/// id= ダンジョンID
	public void Init(string id, string lockDungeonKey = "", int lockDungeonPlayCount = 0, int lockDungeonLevel = 0, long craftKey = 0L)
	{
		// Asks the master manager whether this id is a replacement dungeon. If it is, the old id
		// seeds ReplaceDungeonInfo, and its detail-view info may later override the messages,
		// background and boss. Both stay null otherwise, and every later use checks
		// replaceDetailViewInfo for null and isValid first.
		string newDungeonId = null;
		string oldDungeonId = null;
		ReplaceDungeonInfo replaceInfo = null;
		ReplaceDungeonInfoForDetailView replaceDetailViewInfo = null;
		
		if (DRMasterManager.GetInstance().ReplaceDungeonId(id, out newDungeonId, out oldDungeonId)) {
			replaceInfo = new ReplaceDungeonInfo(oldDungeonId);
			replaceDetailViewInfo = replaceInfo.GetInfoForDetailView();
		}
		
		// Resets the flags left from any earlier call, so that the timed callbacks and taps behave
		// as on a fresh screen.
		_id = id;
		_isSelected = false;
		_isCancel = false;
		_hasTrophy = false;
				
		// Master data is fetched for the requested id, not the replaced one, with lockDungeonLevel
		// passed through. The challenge mission id is kept for the Yamanote popup and OnYamanote.
		DungeonsMasterData ddata = DungeonsMasterManager.GetInstance().GetMasterData(_id, true, lockDungeonLevel);
		_missionID = ddata.challengeMissionID;
		
		bossItemWindow.GetComponent<BossItemWindowView>().Initialize();
		
		// Starts every optional panel from a known visibility; the branches below switch on only
		// what applies.
		trophy.SetActive(true);
		playLimited.SetActive(false);
		eventMess1.SetActive(false);
		eventMess2.SetActive(false);
		yamanote.SetActive(false);
		lockDungeonRare.SetActive(false);
		
		// A dungeon with no gold trophy reward shows no trophy row at all.
		if(string.IsNullOrEmpty(ddata.goldTrophyReward)){
			trophy.SetActive(false);
		}
		
		bool isLimitedWeek = false;
		bool isLimitedHour = false;
		
		// Event layout: the record and banner replace the entrance, and the two gate objects owned
		// by RoomViewController are prepared and set to their Start animation.
		if(ddata.isEvent) {
			_viewState = eDungeonViewState.Event;
			record.SetActive(true);
			banner.SetActive(true);
			entranceObj.SetActive(false);
			challengeOffset.SetActive(true);
			challengeOffsetFront.SetActive(true);
			
			GameObject leftGate = RoomViewController.GetInstance().GetDungeonDetailLeftGate();
			GameObject rightGate = RoomViewController.GetInstance().GetDungeonDetailRightGate();
			
			ssPartsRootLeftGate = leftGate.GetComponent<Script_SpriteStudio_PartsRoot>();
			ssPartsRootRightGate = rightGate.GetComponent<Script_SpriteStudio_PartsRoot>();
						
			RoomViewController.GetInstance().SetDungeonDetailParentOffsetDrawQueue(300);
			RoomViewController.GetInstance().SetDungeonDetailFrontParentOffsetDrawQueue(400);
			
			// The gates get opposite z offsets (1 on the left, -1 on the right) and normal
			// animation speed before their localized Start animation is looked up and played.
			var cPos = ssPartsRootLeftGate.transform.localPosition;
			cPos.z = 1f;
			ssPartsRootLeftGate.transform.localPosition = cPos;
			ssPartsRootLeftGate.RateTimeAnimation = 1f;
			
			cPos = ssPartsRootRightGate.transform.localPosition;
			cPos.z = -1f;
			ssPartsRootRightGate.transform.localPosition = cPos;
			ssPartsRootRightGate.RateTimeAnimation = 1f;
			
			string lang = LangInfo.Lang;
			int index1 = ssPartsRootLeftGate.AnimationGetLocalizedIndexNo(eGateAnime.Start.ToString(), lang);
			ssPartsRootLeftGate.AnimationPlay(index1, 1);
			int index2 = ssPartsRootRightGate.AnimationGetLocalizedIndexNo(eGateAnime.Start.ToString(), lang);
			ssPartsRootRightGate.AnimationPlay(index2, 1);
			
			
			// The banner texture is loaded from Resources under Textures/Etc/ and assigned to the
			// first UITexture found under the banner.
			string challengeDungeonPopImage = ddata.challengeDungeonPopImage;		
			string resourcePath = "Textures/Etc/";
			Texture2D challengeBanner = Resources.Load(resourcePath + challengeDungeonPopImage, typeof(Texture2D)) as Texture2D;
			
			UITexture[] bannerTextures = banner.GetComponentsInChildren<UITexture>();
			bannerTextures[0].mainTexture = challengeBanner;
			
			// The banner position is stored as "x|y" text: "120|-40" gives (120, -40, 0). Both
			// parts must parse as floats, and any extra parts are ignored.
			string challengeDungeonPopPos = ddata.challengeDungeonPopPos;
			string[] cbp = new string[]{"|"};
			string[] bannerpos = challengeDungeonPopPos.Split(cbp, System.StringSplitOptions.None);
			banner.transform.localPosition = new Vector3(float.Parse(bannerpos[0]), float.Parse(bannerpos[1]), 0);
				
			// Event and lock windows use the taller 86/84 heights, while the other views use
			// 72/70. Every view loses 14 more further down when the dungeon has no monster types.
			statusWinBg.height = 86;
			statusWinFrame.height = 84;
			
			// A record of 0 shows the text under key UI_alrelinDungeonDetail_005. Any other value
			// shows the number followed by the _001 text (the same text the max-floor label
			// appends), and the whole string gets NGUI's yellow color prefix.
			int recordvalue = PlayerParamsManager.GetInstance().GetEventDungeonRecord(_id);
			string recordstr = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinDungeonDetail_005");
			if (recordvalue != 0) {
				recordstr = recordvalue.ToString() + LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinDungeonDetail_001");
			}
			recordLb.text = "[FFFF00]" + recordstr;
			startBtnLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinDungeonDetail_006");
			// The event view puts the top panel's render queue at 3200, below the player's 3300
			// set later; the other views use 3400, above the player.
			pannelTop.GetComponent<UIPanel>().startingRenderQueue = 3200;
		} else {
			
			_viewState = eDungeonViewState.None;
			
			// Lock dungeons are recognised only by "Dungeon_Lock" appearing in the id.
			if(_id.Contains("Dungeon_Lock")){
				_viewState = eDungeonViewState.Lock;
				
				trophy.SetActive(false);
				yamanote.SetActive(false);		
				playLimited.SetActive(true);
				lockDungeonRare.SetActive(true);
				
				// The rarity label is written only for a non-zero rarity, so a rarity of 0 keeps
				// the label's previous text.
				if(ddata.rare != 0){
					lockDungeonRareLb.text = "iRarity" +  ddata.rare.ToString();
				}
				
				statusWinBg.height = 86;
				statusWinFrame.height = 84;
				
				UILabel limitLabel = playLimited.GetComponentInChildren<UILabel>();
				
				if (limitLabel != null)
				{
					limitLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_DungeonDetail_009");
					
					// A weekday limit is valid for days 0 to 6. An hour limit needs a start of 0
					// to 23 and a span of at least 1. Out-of-range values mean no limit, and the
					// extra header line is added only if either limit applies.
					isLimitedWeek = ddata.limitDayOfWeek >= 0 && ddata.limitDayOfWeek <= 6;
					isLimitedHour = ddata.limitStartHour >= 0 && ddata.limitStartHour <= 23 && ddata.limitSpaceHour >= 1;
					
					// 制限メッセージがどちらかの場合
					if (isLimitedWeek || isLimitedHour)
					{
						limitLabel.text = limitLabel.text + "\n" + LocalizedStringManager.GetInstance().getLocalizedString("UI_DungeonDetail_013");
					}
					
					// 曜日制限の場合
					if (isLimitedWeek)
					{
						// The weekday text comes from a key built from the day number; day 3, for
						// example, reads UI_DungeonDetail_012_3_v120.
						limitLabel.text += LocalizedStringManager.GetInstance().getLocalizedString("UI_DungeonDetail_012_" + ddata.limitDayOfWeek + "_v120");
					}
					
					// 時間制限の場合
					if (isLimitedHour)
					{
						int startHour = ddata.limitStartHour;
						// The end hour is capped at 24, so a start of 22 with a span of 5 shows 22
						// to 24, not 27.
						int endHour = Mathf.Min(startHour + ddata.limitSpaceHour, 24);
						limitLabel.text += string.Format(
							LocalizedStringManager.GetInstance().getLocalizedString("UI_DungeonDetail_011_v120"),
							startHour.ToString(),
							endHour.ToString()
						);
					}
				}
			}else{
				// Yamanote dungeons show their own notice in place of the trophy and limits. They
				// also open the challenge mission popup for _missionID at once, with no close
				// callback.
				if(_id.Contains("Dungeon_Yamanote")){
					trophy.SetActive(false);
					playLimited.SetActive(false);
					yamanote.SetActive(true);
					
					UILabel yamanoteLabel = yamanote.GetComponentInChildren<UILabel>();
					if (yamanoteLabel != null)
					{
						yamanoteLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinDungeonDetail_020");
					}
					
					// 限界突破お試しクエストの詳細を表示
					ChallengeMissionMasterData missionData = ChallengeMissionMasterManager.GetInstance().GetMasterData(_missionID);
					ShowChallengeMissionDetail(missionData.spriteName, missionData.title, null);
				}
				
				// Plain and Yamanote dungeons use the shorter window heights.
				statusWinBg.height = 72;
				statusWinFrame.height = 70;
			}
			
			// Every non-event view hides the challenge decoration, record and banner and shows the
			// entrance instead.
			challengeOffset.SetActive(false);
			challengeOffsetFront.SetActive(false);
			record.SetActive(false);
			banner.SetActive(false);
			entranceObj.SetActive(true);
			
			startBtnLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_DungeonDetail_003");
			pannelTop.GetComponent<UIPanel>().startingRenderQueue = 3400;
			itemPannel.GetComponent<UIPanel>().depth = 70;
		}
		
		// ステータスパネルの位置調整
		statusWinGrid.Reposition();
				
		// An empty monster-type string hides that row, shrinks both window sprites by 14, and in
		// the event view moves the record label up from y -56 to -42.
		if(!string.IsNullOrEmpty(ddata.GetMonsterTypes())){
			monsterTypesLb.text = ddata.GetMonsterTypes() + "iDNote";
			monsterTypeObj.SetActive(true);
			
			// イベント用表示位置調整
			if (_viewState == eDungeonViewState.Event) {
				record.transform.localPosition = new Vector3(0f, -56f, 0f);
			}
		}else{
			statusWinBg.height = statusWinBg.height - 14;
			statusWinFrame.height = statusWinFrame.height - 14;
			monsterTypeObj.SetActive(false);
			
			// イベント用表示位置調整
			if (_viewState == eDungeonViewState.Event) {
				record.transform.localPosition = new Vector3(0f, -42f, 0f);
			}
		}
		
		// ステータスウィンドウのタップ判定サイズ調整（ステータス人数で変わるため）
		var windowBoundsCenter = windowCollider.center;
		var windowBoundsSize = windowCollider.size;
		
		// The collider is sized to the final window height and centred half that height below the
		// origin. For example, 72 shrunk to 58 by a missing monster row gives centre y -29 and
		// size y 58.
		windowBoundsCenter.y = -statusWinBg.height / 2;
		windowBoundsSize.y = statusWinBg.height;
		
		windowCollider.center = windowBoundsCenter;
		windowCollider.size = windowBoundsSize;
		
		
		// 期間限定ダンジョン(開放時間)の場合に限定メッセージ変更
		if (replaceDetailViewInfo != null && replaceDetailViewInfo.isValid)
		{
			// The event variant of the messages and the countdown are used only when the
			// replacement has an event duration and a start time is saved for the old id.
			// GetRestEventTime then gives the seconds left.
			bool isEventActive = false;
			
			var info = SaveDataManager.GetInstance().PlayerParams.GetReplaceDungeonStartTime(oldDungeonId);
			if (replaceInfo.eventTime > 0 && info > 0)
			{
				isEventActive = true;
				long restTimeSec = replaceInfo.GetRestEventTime(info);
				AddTimeLimit(restTimeSec);
			}
			
			string mess1 = isEventActive ? replaceDetailViewInfo.mess1_event : replaceDetailViewInfo.mess1;
			
			// Each message row is shown only when its chosen text is non-empty; otherwise it stays
			// hidden from the reset above.
			if(!string.IsNullOrEmpty(mess1)){
				eventMessLb1.text = mess1;
				eventMess1.SetActive(true);
			}
			
			string mess2 = isEventActive ? replaceDetailViewInfo.mess2_event : replaceDetailViewInfo.mess2;
			
			if(!string.IsNullOrEmpty(mess2)){
				eventMessLb2.text = mess2;
				eventMess2.SetActive(true);
			}

			// When the lock limit text adds lines, both messages move 8 units down from the
			// positions last captured by UpdateDefaultEventMessageLabelPosition. That method must
			// have run earlier for the shift to start from the real layout.
			if (isLimitedWeek || isLimitedHour)
			{
				float offsetY = -8f;
				Vector3 defaultPositionEventMessage1 = _defaultEventMessageLabel1Position;
				Vector3 defaultPositionEventMessage2 = _defaultEventMessageLabel2Position;

				defaultPositionEventMessage1.y += offsetY;
				defaultPositionEventMessage2.y += offsetY;

				eventMess1.transform.localPosition = defaultPositionEventMessage1;
				eventMess2.transform.localPosition = defaultPositionEventMessage2;
			}
		}
		
		
		// 背景
		string bgname = ddata.dungeonBg;
		string bgpath = "SpriteStudioFiles/Texture/";
		
		// ボーナスデー・マルチプレイ背景変更対応
		if (replaceDetailViewInfo != null && replaceDetailViewInfo.isValid)
		{
			// A non-empty replacement background name wins over the master's dungeonBg.
			if (!string.IsNullOrEmpty(replaceDetailViewInfo.bgName))
			{
				bgname = replaceDetailViewInfo.bgName;
			}
		}

		// The background is two textures, the name plus _00 and _01 under
		// SpriteStudioFiles/Texture/, loaded through the localized dungeon-detail loader into bg0
		// and bg1.
		if(bgname != null){
			string pass0 = bgpath + bgname + "_00";
			
			Texture2D tex0 = DRAssetBundleManager.GetInstance().LoadLocalizedTexture2DAsDungeonDetailsBg(pass0);
			string pass1 = bgpath + bgname + "_01";
			
			Texture2D tex1 = DRAssetBundleManager.GetInstance().LoadLocalizedTexture2DAsDungeonDetailsBg(pass1);
			
			bg0.mainTexture = tex0;
			
			bg1.mainTexture = tex1;
		}
		
		// ダンジョン名
		if (craftKey == 0L)
		{
			// A craft key of 0 means none was passed, so the player's own key is used when
			// converting the dungeon name.
			craftKey = PlayerParamsManager.GetInstance().GetMyFolkCraftKey();
		}
		
		titleLb.text = DungeonsMasterManager.GetInstance().ConvertDungeonName(_id, ddata.GetLocalizedName(false), craftKey);
		// Japanese titles are drawn one pixel tighter per character; every other language uses
		// normal spacing.
		if(LangInfo.Lang == "JP"){
			titleLb.spacingX = -1;
		}else{
			titleLb.spacingX = 0;
		}
		
		// The title background is the printed width, truncated to an int, plus 2 pixels on each
		// side: a printed width of 200.6 gives 204.
		Vector2 size = titleLb.printedSize;

		titleBg.width = (int)size.x + 2 * 2;
		
		// AP
		apLb.text = ddata.consumptionAp.ToString() + " " + LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinDungeonDetail_007");
		
		// 最大到達フロア
		maxFloorLb.text = ddata.GetCurrentFloorMax().ToString() + " " + LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinDungeonDetail_001");
		
		// 獲得経験値
		rewardExpLb.text = ddata.bigRewardExp.ToString() + " " + LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinDungeonDetail_002");		
		
		// 画面遷移で設定されない場合は頭身データのボスシルエットを表示する
		// ※特殊条件発生ダンジョン遷移でダンジョン詳細指定されていない場合
		string bossID = ddata.bossSiluet;
		// Boss selection starts from the master's silhouette id, which the replacement info's
		// bossId overrides when present. The id is then cleared when a save flag named after it
		// exists and is not "true".
		MonsterMasterData bossMonsterMstData = null;
		
		if (replaceDetailViewInfo != null && replaceDetailViewInfo.isValid)
		{
			if (!string.IsNullOrEmpty(replaceDetailViewInfo.bossId))
			{
				bossID = replaceDetailViewInfo.bossId;
			}
		}

		// MEMO:ボスキャラを表示制御しているフラグがあれば、trueの場合のみ表示させる
		if (!string.IsNullOrEmpty(bossID))
		{
			string isActive = SaveDataManager.GetInstance().Flag.getVal(bossID);

			// Only a non-null flag value other than "true", compared without regard to case, hides
			// the boss. A missing flag returns null and leaves the boss shown.
			if (isActive != null && !isActive.Equals("true", StringComparison.OrdinalIgnoreCase))
			{
				bossID = string.Empty;
			}
		}

		if (!string.IsNullOrEmpty(bossID))
		{
			// The boss prefab name is converted through App before AddBoss loads the boss and
			// slides it in.
			bossMonsterMstData = MonsterMasterManager.GetInstance().GetMasterData(bossID);

			string bossPrefab = App.GetInstance().ConvertMonsterPrefabName(bossMonsterMstData.prefab, false);
			AddBoss(bossPrefab, bossSiluet);
			
			//チャレンジしたかどうかでLVを表示させる
			int beatCount = App.GetInstance().CalculateDungeonBossBeatedCount(_id) + 1;
			if (beatCount <= 1)
			{//未チャレンジは非表示
				bossItemWindow.SetActive(false);
				bossItemWindow.GetComponent<BoxCollider>().enabled = false;
				bossLevelLb.text = string.Empty;
			}
			else
			{
				bossItemWindow.SetActive(true);
				bossItemWindow.GetComponent<BoxCollider>().enabled = true;
				var exists = SaveDataManager.GetInstance().PlayerParams.dungeonBossExists;
				Debug.Log(string.Format("DungeonDetailView Init bossExists.ContainsKey({0}):{1}", _id, exists != null && exists.ContainsKey(_id)));
				if (exists != null && exists.ContainsKey(_id))
				{
					bossLevelLb.text = "LV." + beatCount;
				}
				else
				{
					bossLevelLb.text = string.Empty;
				}
			}
		}
		else
		{
			// Without a boss, the drop window is hidden and the level label cleared.
			bossItemWindow.SetActive(false);
			bossLevelLb.text = string.Empty;
		}
		
		//王女様
		if(ddata.bigRewardDemo == "NoPrincess") {
			princess.SetActive(false);
		} else {
			princess.SetActive(true);
		}
		
		// list
		_items = new List<GameObject>();
		_bitems = new List<GameObject>();
		
		// Player
		_playerObject = RoomViewController.GetInstance().GetDungeonPlayerObj();
		_playerObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		_playerObject.transform.localScale = new Vector3(1f, 1f, 1f);
			
		_playerView = RoomViewController.GetInstance().GetDungeonPlayerView();
		_playerView.SetQuickIdleAnimation(false);
		_playerView.PlayAnimation(PlayerView.eAnim.Idle);
		
		// The preview wears the equipment stored in the save data, turned into PlayerEquipments
		// through a new GamePlayer.
		string w = SaveDataManager.GetInstance().PlayerParams.weapon;
		string s = SaveDataManager.GetInstance().PlayerParams.shield;
		string a = SaveDataManager.GetInstance().PlayerParams.armor;
		string h = SaveDataManager.GetInstance().PlayerParams.helmet;		
		_gamePlayer = new GamePlayer();
		_gamePlayer.UpdatePlayerEquipments(w, s, a, h);
		
		PlayerEquipments pe = _gamePlayer.playerEquipments;
		_playerView.ChangePlayerEquipment(pe);
		
		QUABERENActionDelay.Action(0.1f).Play(() =>
		{
			foreach (Transform child in _playerObject.transform) 
			{
				GameObject childGObj = child.gameObject;
				
				childGObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			_playerObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			_playerObject.transform.localScale = new Vector3(1f, 1f, 1f);
			
			_playerObject.SetActive(true);
		});
		
		// The player renders at queue 3300 with its SpriteStudio animation at normal speed.
		_playerView.SetRenderQueue(3300);
		_playerView.GetSSPartsRoot().RateTimeAnimation = 1.0f;
		
		// item
		GameObject itemPref = FileUtility.LoadResource(_itemPrefName) as GameObject;
		GameObject treasureEffectPref = FileUtility.LoadResource(_treasureEffectPrefName) as GameObject;
		_doneIconPref = FileUtility.LoadResource(_doneIconPrefName) as GameObject;
		// Shared counter that the delayed item callbacks read and increment, instead of the loop
		// variable. Each callback takes the next list entry when it runs, which relies on the
		// callbacks firing in the order of their increasing delays.
		int index = 0;
		
		//BGM再生
		string bgmName = "bgm_pre_dungeon";
		
		// Event wins over Yamanote when choosing the pre-dungeon BGM; plain dungeons use
		// bgm_pre_dungeon.
		if (ddata.isEvent) {
			bgmName = "bgm_pre_pyramid";
		} else if (_id.Contains("Dungeon_Yamanote")) {
			bgmName = "bgm_pre_yamanote";
		}
		
		DRAudioManager.GetInstance().PlaySE("system_weapon_hold");
		
		// Sound schedule after Init: the weapon SE now, the chest-open SE and BGM at 0.05 s, the
		// chest-move SE at 0.5 s and the treasure SE at 1 s. Yamanote instead stops the BGM, plays
		// the crossing SE, then the jingle 1.6 s later and the BGM 2.0 s after that. Each of these
		// later steps is skipped if this view was deactivated or disabled in the meantime.
		QUABERENActionDelay.Action(0.05f).Play(() =>
		{
			DRAudioManager.GetInstance().PlaySE("event_treasurebox_open");
			
			if (_id.Contains("Dungeon_Yamanote"))
			{
				DRAudioManager.GetInstance().StopBGM(false);
				
				DRAudioManager.GetInstance().PlaySE("event_fumikiri");
				
				float delay = 1.6f;
				
				QUABERENActionDelay.Action(delay).Play(() =>
				{
					if (gameObject.activeSelf && enabled)
					{
						// 標識SE再生(電車到着SE再生中停止)
						DRAudioManager.GetInstance().PlaySE("jingle_mission");
						
						delay = 2.0f;
				
						QUABERENActionDelay.Action(delay).Play(() =>
						{
							if (gameObject.activeSelf && enabled)
							{
								DRAudioManager.GetInstance().PlayBGM(bgmName, 1f, true);
							}
						});
					}
				});
			}
			else
			{
				DRAudioManager.GetInstance().PlayBGM(bgmName, 1f, true);
			}
		});
		
		QUABERENActionDelay.Action(0.5f).Play(() =>
		{
			DRAudioManager.GetInstance().PlaySE("event_treasurebox_move");
		});
		
		QUABERENActionDelay.Action(1f).Play(() =>
		{
			DRAudioManager.GetInstance().PlaySE("event_appear_treasure");
		});
		
		
		// Outside the event view the rewards are chests; the event view builds doors instead.
		if (_viewState != eDungeonViewState.Event) {
			// 報酬ボックスの出現
			List<DungeonsDetailItem> detailItemList = ddata.GetDetailItemList();
			
			// Seven chest slots come before the gold trophy. The trophy callback is delayed 0.07
			// s, after the seventh item's callback at 0.06 s. Items past seven are still created
			// but hidden by CreateRewardItem.
			int maxRewardItemNum = 7;
			int len = detailItemList == null ? 0 : detailItemList.Count;
			int itemCount = 0;
			
			// The label is cleared first, so an empty or null list runs no callback and leaves it
			// empty.
			rewardStateLb.text = string.Empty;
			
			if (detailItemList != null) 
			{
				for (int i = 0; i < len; i++) 
				{
					QUABERENActionDelay.Action(i * 0.01f).Play(() =>
					{
						// TreasureContents_ ids are replaced by their main content id, so the
						// chest shows and checks the actual item. An id with no master entry keeps
						// its original value.
						string itemID = detailItemList[index].itemID;
						
						// トレジャーコンテンツマスタの場合は、その中のコンテンツIDを親アイテムIDに上書きする
						if (itemID.Contains("TreasureContents_")) 
						{
							TreasureContentsMasterData treasureContentsMasterData = TreasureContentsMasterManager.GetInstance().GetMasterData(itemID);
							
							if (treasureContentsMasterData != null) 
							{
								itemID = treasureContentsMasterData.GetMainContentsID();
							}
						}
						
						
						string treasurebox = detailItemList[index].treasurebox;
						bool isVisible = detailItemList[index].isVisible;
						
						bool hasRewardItem = PlayerParamsManager.GetInstance().HasRewardItem(itemID, _id, false);
						// The entry's isVisible flag fills CreateRewardItem's isInvisible
						// parameter.
						CreateRewardItem(treasureEffectPref, itemPref, index, cellWidth, cellHeight, hasRewardItem, itemID, GetTreasureTex(treasurebox), isVisible);
						
						index++;
						
						// The state label is rewritten after every item. Once all len items are
						// owned it shows the _004 text, otherwise the _003 text: 5 items with 5
						// owned ends on _004, and 5 with 4 owned ends on _003.
						if (hasRewardItem) 
						{
							itemCount++;
						}
						
						// コンプリート判定
						if (itemCount == len) 
						{
							rewardStateLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinDungeonDetail_004");
						} else {
							rewardStateLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinDungeonDetail_003");
						}
					});
				}
			}
			
			// trophy
			if (string.IsNullOrEmpty(ddata.goldTrophyReward) == false) 
			{
				_hasTrophy = true;
			}
			
			QUABERENActionDelay.Action(maxRewardItemNum * 0.01f).Play(() =>
			{
				// トロフィー
				if (!string.IsNullOrEmpty(ddata.goldTrophyReward) && _viewState != eDungeonViewState.Lock) {
					// The gold trophy chest goes into slot 7 (second row, fourth column) and
					// carries its rule. It counts as owned only if the reward item is held and the
					// saved trophy is Gold. Lock dungeons never show it.
					bool hasRewardItem = PlayerParamsManager.GetInstance().HasRewardItem(ddata.goldTrophyReward, _id, false) && hasTrophy(DungeonsMasterData.eTrophyState.Gold.ToString());
					string goldTrophyRule = string.IsNullOrEmpty(ddata.goldTrophyReward) ? null : ddata.goldTrophyRule;
					
					CreateRewardItem(treasureEffectPref, itemPref, maxRewardItemNum, cellWidth, cellHeight, hasRewardItem, ddata.goldTrophyReward, "GoldTrophyRewardBg00", true, goldTrophyRule);
				}
			});
			
		} else {
			// 現在8固定ボタンだが、特殊条件発動では後方迄ボタンに配置されているため対応が必要
			int maxDoorNum = 8;
			
			// When any contents exist, all eight door slots are laid out. A slot with released
			// contents gets its own door; every other slot, whether beyond the list or not yet
			// released, gets a sealed PyramidDoor00. An empty or null list creates no doors.
			List<DungeonsDetailContentsInfo> detailContentsInfoList = ddata.detailContentsInfoList;
			if (detailContentsInfoList != null && detailContentsInfoList.Count > 0) {
				for (int index2 = 0; index2 < maxDoorNum; index2++)
				{
					if (index2 < detailContentsInfoList.Count && IsGoldenPyramidDungeonsDetailContentsReleased(detailContentsInfoList[index2], ddata.GetCurrentFloorMax()))
					{
						DungeonsDetailContentsInfo contentsInfo = detailContentsInfoList[index2];

						// ドアの中に配置されているアイテムがすべてもらい済みかどうか
						bool hasItem = true;
						
						// A door gets the done mark only when every item inside it is owned. A
						// door with no items counts as done.
						foreach (DungeonsDetailItem detailItem in contentsInfo.detailItemList) 
						{
							if (PlayerParamsManager.GetInstance().HasRewardItem(detailItem.itemID, _id, false) == false) 
							{
								hasItem = false;
								break;
							}
						}

						CreateSpecialDungeonDoor(index2, cellWidth, cellHeight, contentsInfo.doorSpriteName, hasItem);
					
					} else {
						// 封印されたドアを作成
						CreateSpecialDungeonDoor(index2, cellWidth, cellHeight, "PyramidDoor00", false, true);
					}
				}
			}
		}
		
		// 限界ボスの報酬アイテム
		if(bossID != string.Empty && bossID != null) {
			// Every occurrence of "Detail" is removed from the id before the drop data is read.
			// This runs on the id after the flag check, so a flag-hidden boss adds no drops.
			bossID = bossID.Replace("Detail", string.Empty);
			bossMonsterMstData = MonsterMasterManager.GetInstance().GetMasterData(bossID);
			
			AddBossRewardItem(itemPref, treasureEffectPref, bossMonsterMstData);
		}
		
		// Refreshes the equipped item icons from the save data.
		UpdateUserItems();
		
		// The _Bg sprites mark tiers not earned. The save holds one trophy string per dungeon, so
		// at most one of the three checks below matches: Gold lights all three, Silver lights
		// bronze and silver, Bronze lights only bronze, and none leaves all three dark.
		bronzeTrophy.spriteName = "IconTrophy00_Bg";
		silverTrophy.spriteName = "IconTrophy01_Bg";
		goldTrophy.spriteName = "IconTrophy02_Bg";
		
		if (hasTrophy(DungeonsMasterData.eTrophyState.Gold.ToString())) 
		{
			bronzeTrophy.spriteName = "IconTrophy00";
			silverTrophy.spriteName = "IconTrophy01";
			goldTrophy.spriteName = "IconTrophy02";
		}
		
		if (hasTrophy(DungeonsMasterData.eTrophyState.Silver.ToString())) 
		{
			bronzeTrophy.spriteName = "IconTrophy00";
			silverTrophy.spriteName = "IconTrophy01";
			goldTrophy.spriteName = "IconTrophy02_Bg";
		}
		
		if (hasTrophy(DungeonsMasterData.eTrophyState.Bronze.ToString())) 
		{
			bronzeTrophy.spriteName = "IconTrophy00";
			silverTrophy.spriteName = "IconTrophy01_Bg";
			goldTrophy.spriteName = "IconTrophy02_Bg";
		}
		
		Debug.Log("DungeonDetailView Init ddata.difficulty:" + ddata.difficulty);
		
		// Yamanote dungeons never show a difficulty. A difficulty without "Lv" names its sprite
		// directly, while one with "Lv" is mapped to one of four texts from rarity and level.
		if (!string.IsNullOrEmpty(ddata.difficulty) && !_id.Contains("Dungeon_Yamanote"))
		{
			if (!ddata.difficulty.Contains("Lv"))
			{
				difficulty.enabled = true;
				difficulty.spriteName = "DifficultyText_" + ddata.difficulty;
				lockDungeonDifficultyParent.SetActive(false);
			}
			else
			{
				// point starts at the rarity for 3 or less, or one below the rarity for 4 and up.
				// A rarity of 0 or less passes through and is lifted by the clamp.
				int point = 1;

				if (ddata.rare <= 3)
				{
					point = ddata.rare;
				}
				else if (ddata.rare >= 4)
				{
					point = ddata.rare - 1;
				}

				int level = 1;
				// The level is the first run of digits. With no digits the level stays 1. A digit
				// run too large for an int also falls back to 1, because TryParse sets the value
				// to 0 on failure.
				Match match = Regex.Match(ddata.difficulty, "([0-9]+)");

				if (match.Success && !int.TryParse(match.Groups[1].Value, out level))
				{
					level = 1;
				}

				// Levels of 3 or less lower point by one and levels of 15 or more raise it. The
				// result is clamped to 1..4 and capped at 3 for rarity 3. Rarity 5 with Lv20 gives
				// 4, then 5, clamped to 4: hardest. Rarity 3 with Lv16 gives 3, then 4, capped to
				// 3: harder. Rarity 2 with Lv2 gives 2, then 1: easy.
				if (level <= 3)
				{
					point -= 1;
				}
				else if (level >= 15)
				{
					point += 1;
				}

				point = Mathf.Clamp(point, 1, 4);

				if (ddata.rare == 3 && point > 3)
				{
					point = 3;
				}

				string spriteTextName = string.Empty;

				switch (point)
				{
					case 1: spriteTextName = "easy"; break;
					case 2: spriteTextName = "hard"; break;
					case 3: spriteTextName = "harder"; break;
					case 4: spriteTextName = "hardest"; break;
				}

				difficulty.enabled = true;
				difficulty.spriteName = "DifficultyText_" + spriteTextName;
				lockDungeonDifficultyParent.SetActive(false);
			}
		}
		else
		{
			difficulty.enabled = false;
			lockDungeonDifficultyParent.SetActive(false);
		}

		// The item window children fade in over 0.1 s, and the child named "Label" gets its
		// message text.
		foreach (Transform child in itemWindow.transform) {
			GameObject childGObj = child.gameObject;
			
			TweenAlpha.Begin(childGObj, 0.1f, 1f);
			
			if (child.gameObject.name == "Label") {
				UILabel label = child.gameObject.GetComponent<UILabel>();
				if (label != null) {
					label.text = LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinDungeonDetail_019");
				}
			}
		}

		// All done
		Debug.Log("DungeonDetailView Init complete");
	}
	
	/// <summary>
	/// 渡されたダンジョン詳細表示用コンテンツ情報がコンテンツ解放しているかをチェックする
	/// この関数の戻り値がfalseの場合はダンジョン詳細画面に黄金のピラミッドのドアが表示される
	/// 
	/// 黄金のピラミッドの考え方…
	/// 
	/// ・フロア数で変化する黄金のピラミッドの考え方
	/// 黄金のピラミッドの解放状況はダンジョン詳細画面表示時に渡してもらう
	/// ダンジョン遷移中は黄金のピラミッドのフロア数が+1になることを踏まえて、
	/// ダンジョン詳細画面表示時にはフロア数を+1である前提でしきい値比較を行う
	/// 
	/// ・マスタで解放する黄金のピラミッドの考え方
	/// 常にしきい値はtrue判定となり、表示自体をロックすることはなく
	/// かつ常に全アイテムを獲得しているかどうかで宝箱の🌟表示の有無が決まる
	/// 
	/// </summary>
	public bool IsGoldenPyramidDungeonsDetailContentsReleased(DungeonsDetailContentsInfo contentsInfo, int releaseGoldenPyramidFloorMax)
	{
		// Floor-based contents, which have no specialFloorID, are released when both range ends
		// are 0 or when the floor max reached is at least floorRangeFrom; && binds tighter than
		// ||. For example, from 10 with max 12 is released, while from 15 with max 12 is not, and
		// Init seals that door. Contents with a special floor id depend only on the master
		// manager's release check.
		if (string.IsNullOrEmpty(contentsInfo.specialFloorID))
		{
			return contentsInfo.floorRangeFrom == 0 && contentsInfo.floorRangeTo == 0 || releaseGoldenPyramidFloorMax >= contentsInfo.floorRangeFrom;
		}

		return DRMasterManager.GetInstance().IsGoldenPyramidSpecialFloorReleased(contentsInfo.specialFloorID);
	}

	/// <summary>
	/// 報酬宝箱出現アニメーション後に設定すると、チャレンジクエストのフェードが確実に消えるので、宝箱関係の処理の後に呼び出すこと
	/// やたら汎用化したため、数箇所それっぽくないメソッド名に・・・
	/// </summary>
	public void UpdateDefaultEventMessageLabelPosition()
	{
		// Captures the current message label positions as the base for Init's 8-unit shift.
		// Calling it again after such a shift would take the shifted position as the new base.
		_defaultEventMessageLabel1Position = eventMess1.transform.localPosition;
		_defaultEventMessageLabel2Position = eventMess2.transform.localPosition;
	}

	/// <summary>
	/// チャレンジミッション詳細を表示する
	/// </summary>
	/// <param name="spriteName">Sprite name.</param>
	/// <param name="description">Description.</param>
	/// <param name="callback">Callback.</param>
	public void ShowChallengeMissionDetail(string spriteName, string description, System.Action<string> callback)
	{
		// The popup is created under the room alert panel at 1.66 scale and remembered in
		// _missionObj, so RemoveMissionDetail or Dispose can destroy it.
		GameObject pref = (GameObject)FileUtility.LoadResource(_missionDetailPrefName);
		_missionObj = NGUITools.AddChild(RoomViewController.GetInstance().roomAlertPannelPref, pref);
		_missionObj.transform.localScale = new Vector3(1.66f, 1.66f, 1f);

		// MissionDetailView のアクティベートによって Awake メソッドは呼ばれているが
		// オブジェクトの Y 軸反転により各ウィジェットに設定している UIPlayTween の反転位置から動きだすための手動再生を行う
		UIPlayTween playTween = _missionObj.GetComponent<UIPlayTween>();
		if (playTween != null)
		{
			playTween.enabled = true;
			playTween.Play(true);
		}

		MissionDetailView missionDetailView = _missionObj.GetComponent<MissionDetailView>();
		missionDetailView.SetSprite(spriteName);
		missionDetailView.SetDescription(description);
		// The overlay, other parts and danger parts get depths 1000, 1001 and 1002, in that order.
		missionDetailView.SetOverlayDepth(1000);
		missionDetailView.SetOthetrPartsDepth(1001);
		missionDetailView.SetDangerPartsDepth(1002);
		// Closing the popup passes the name to the caller's callback, if any, and then destroys
		// the popup.
		missionDetailView.SetCallback((name) =>
		{
			if (callback != null)
			{
				callback(name);
			}

			RemoveMissionDetail();
		});
		missionDetailView.SetEnableFastForwadMode(true);
	}

	/// <summary>
	/// チャレンジミッションの詳細ウィンドウを削除
	/// </summary>
	private void RemoveMissionDetail()
	{
		// Does nothing when no popup exists, so Dispose can call it every time.
		if (_missionObj != null)
		{
			Destroy(_missionObj);
			_missionObj = null;
		}
	}

	/// <summary>
	/// 「いま そうびしている ぶき」と「たからばこのアイコン」
	/// の表示を更新
	/// </summary>
	public void UpdateUserItems()
	{
		// Each equipped item fills the next userItems slot in order, so the equipped list is
		// expected to fit within userItems.
		List<string> equipItems = SaveDataManager.GetInstance().PlayerParams.equipedItems;
		
		int itemCount = 0;
		
		for (int i = 0; i < equipItems.Count; i++) {
			
			string id = equipItems[i];
			
			// The reusable-turn count is computed from the saved id before that id is mapped to
			// the master item id.
			int restTurn = ItemHistorySaveDataManager.CalculateUnbreakableItemReusableTurnFromActualItemID(id);
			
			id = InventryItemManager.GetInstance().GetItemID(id);
			
			ItemMasterData imdata = ItemMasterManager.GetInstance().GetMasterData(id);
			
			// An item shows its _Broken icon when its turn count is 50 or more and it is not
			// infinitely usable: 50 gives the broken icon, 49 the normal one.
			userItems[itemCount++].spriteName = (restTurn >= 50 && imdata.isInfiniteAvailable == false) ? imdata.icon + "_Broken" : imdata.icon;
		}
		
		// Slots past the last equipped item are hidden, and filled slots are re-enabled in case an
		// earlier call hid them.
		for (int k = 0; k < userItems.Length; k++) {
			if (k >= itemCount) {
				userItems[k].enabled = false;
			} else {
				userItems[k].enabled = true;
			}
		}
	}
	
	public bool hasTrophy(string type)
	{
		// Compares the single trophy string saved for this dungeon with the requested tier name.
		// An empty saved string never matches.
		string tropheyType = SaveDataManager.GetInstance().PlayerParams.getDungeonTrophy(_id);
		
		if (tropheyType == string.Empty) {
			return false;
		}
		
		if (tropheyType == type) {
			return true;
		}
		
		return false;
	}	
	
	/// <summary>
	/// ボスを追加
	/// </summary>
	/// <param name="prefName">Pref name.</param>
	/// <param name="target">Target.</param>
	private void AddBoss(string prefName, GameObject target)
	{
		// A holder named after this view is placed under target, on target's layer, with a
		// SpriteStudio draw manager and mesh components. The loaded boss prefab goes under it, and
		// Dispose later destroys the holder through the boss's parent.
		GameObject obj = new GameObject(this.name);
		obj.transform.parent = target.transform;
		obj.layer = target.layer;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = new Vector3(1f, 1f, 1f);

		Script_SpriteStudio_DrawManagerView drawer = obj.AddComponent<Script_SpriteStudio_DrawManagerView>();
		obj.AddComponent<MeshFilter>();
		obj.AddComponent<MeshRenderer>();

		_bossPrefPath = SS_PREF_ADDRESS + prefName;

		// The asset bundle manager counts a reference under "DungeonDetailView_" plus the path,
		// and Dispose subtracts with the same key.
		ssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(_bossPrefPath, "DungeonDetailView_" + _bossPrefPath);
		
		_ssPlayerObject = NGUITools.AddChild(obj, ssPref);

		ssPartsRoot = _ssPlayerObject.GetComponent<Script_SpriteStudio_PartsRoot>();

		drawer.OffsetDrawQueue = BASE_CHARACTER_RENDER_QUEUE;

		// 先頭から順に探査していく
		int index = ssPartsRoot.AnimationGetIndexNo(MonsterView.eAnim.Idle_1.ToString());

		// Idle_1 is tried first, then Idle2, then Idle. If none exists, no animation is started.
		if (index == -1)
		{
			index = ssPartsRoot.AnimationGetIndexNo(MonsterView.eAnim.Idle2.ToString());

			if (index == -1)
			{
				index = ssPartsRoot.AnimationGetIndexNo(MonsterView.eAnim.Idle.ToString());
			}
		}

		if (index >= 0)
		{
			ssPartsRoot.AnimationPlay(index, 0);
		}
		
		// The silhouette starts at x 560 and slides to 260 in 0.3 s; PlayReturnAnimation slides it
		// back to 560.
		bossSiluet.transform.localPosition = new Vector3(560f, 245f, 100f);
		iTween.MoveTo(bossSiluet, iTween.Hash("x", 260f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
	}
	
	/// <summary>
	/// トレジャーのセンス名を取得
	/// </summary>
	/// <returns>The treasure tex.</returns>
	/// <param name="treasurebox">Treasurebox.</param>
	private string GetTreasureTex(string treasurebox)
	{
		// Matches by substring in the order Bronze, Silver, Gold, Platina, so a name containing
		// two tiers takes the first. Anything else falls back to TreasureC01. CreateRewardItem
		// swaps the 1 in these names for 2 or 3 to get the other chest frames.
		if (treasurebox.Contains("Bronze")) {
			return "TreasureC01";
		} else if (treasurebox.Contains("Silver")) {
			return "TreasureS01";
		} else if (treasurebox.Contains("Gold")) {
			return "TreasureG01";
		} else if (treasurebox.Contains("Platina")) {
			return "TreasureP01";
		}
		
		return "TreasureC01";
	}
	
	/// <summary>
	/// ボスドロップの表示
	/// </summary>
	/// <param name="ipref">Ipref.</param>
	/// <param name="tpref">Tpref.</param>
	/// <param name="data">Data.</param>
	private void AddBossRewardItem(GameObject ipref,GameObject tpref, MonsterMasterData data)
	{
		// With no drop list, the boss drop window is hidden entirely.
		if (data.bossDropItemInfoList == null || data.bossDropItemInfoList.Count == 0)
		{
			bossItemWindow.SetActive(false);
			return;
		}
		
		// At most four drops are shown, one per container, and further iterations are skipped.
		// While under four, itemIndex equals i, so the container and the drop entry share an
		// index.
		int len = 4;
		int bossItemCount = data.bossDropItemInfoList.Count;
		
		GameObject[] containers = bossItemWindow.GetComponent<BossItemWindowView>().itemContainer;
		int itemIndex = 0;
		
		//出現するアイテムのみに絞られたリストを読みこむ
		var appearItems = data.GetDungeonDetailBossDropItemArray();
		
		for(int i = 0; i < bossItemCount; i++) {
			if (itemIndex >= len) {
				continue;
			}
			
			string itemID = data.bossDropItemInfoList[itemIndex].contentsID;
			// An item counts as appearing when its id is in GetDungeonDetailBossDropItemArray.
			// That flag fills CreateBossRewardItem's isInvisible parameter.
			bool isAppear = false;
			if (appearItems != null)
			{
				for (int appearItemIndex = 0; appearItemIndex < appearItems.Length; appearItemIndex++)
				{
					if (appearItems[appearItemIndex] == itemID)
					{
						isAppear = true;
					}
				}
			}
			
			// Boss drops are checked with HasRewardItem's third argument set to true, whereas
			// chests pass false.
			bool hasItem = PlayerParamsManager.GetInstance().HasRewardItem(itemID, _id, true);
			CreateBossRewardItem(containers[i], tpref, ipref, itemIndex, hasItem, itemID, isAppear);
			
			// Each filled container is deactivated right after its chest is built.
			containers[i].SetActive(false);
			
			itemIndex++;
			
		}
	}
	
	public void OnBossItem()
	{
		// Ignored while _isCancel is set. Otherwise the item window children fade out over 0.3 s,
		// and if the boss window is active its items are shown with the positive SE.
		if( _isCancel)
			return;
		
		foreach (Transform child in itemWindow.transform)
		{
			GameObject childGObj = child.gameObject;
			
			TweenAlpha.Begin(childGObj, 0.3f, 0f);
		}
		
		if (bossItemWindow.activeSelf)
		{
			bossItemWindow.GetComponent<BossItemWindowView>().ShowItems();
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		}
	}
	
	public void OnCloseBossItem()
	{
		// Reverses OnBossItem: the item window fades back in and the boss items hide with
		// HideItems(true), whereas OnStart uses HideItems(false).
		foreach (Transform child in itemWindow.transform)
		{
			GameObject childGObj = child.gameObject;
			
			TweenAlpha.Begin(childGObj, 0.3f, 1f);
		}
		
		bossItemWindow.GetComponent<BossItemWindowView>().HideItems(true);
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
	}
	
	/// <summary>
	/// 報酬のアイテムを配置
	/// </summary>
	/// <param name="tpref">Tpref.</param>
	/// <param name="ipref">Ipref.</param>
	/// <param name="index">Index.</param>
	/// <param name="cw">Cw.</param>
	/// <param name="ch">Ch.</param>
	/// <param name="itemID">Item I.</param>
	private void CreateRewardItem(GameObject tpref, GameObject ipref, int index, float cw, float ch, bool hasItem, string itemID, string treasure, bool isInvisible = false, string goldTrophyRule = null)
	{
		// The grid has four columns. Slots from maxRewardItemNum on (7, or 8 in the event view)
		// are hidden unless a gold trophy rule is passed, which is how the trophy in slot 7 stays
		// visible.
		int maxColNum = 4;
		int maxRewardItemNum = 7;
		int delardx = 0;
		
		if (_viewState == eDungeonViewState.Event) {
			maxRewardItemNum = 8;
		}
		
		// Each reward is a treasure-effect root under itemContainer with the item view inside it.
		// The item's button and collider start disabled and are enabled below only for tappable
		// rewards.
		GameObject treasureEffect = NGUITools.AddChild(itemContainer, tpref);
		GameObject e = NGUITools.AddChild(treasureEffect, ipref);
		
		e.GetComponent<ButtonActions>().enabled = false;
		e.GetComponent<BoxCollider>().enabled = false;
		
		if (string.IsNullOrEmpty(goldTrophyRule) && index >= maxRewardItemNum) {
			treasureEffect.SetActive(false);
			e.SetActive (false);
		}
		
		// Traced: not owned without isInvisible shows the item, and so do not owned with
		// isInvisible and owned without it. Owned with isInvisible keeps whatever state the steps
		// before left.
		if (hasItem == false && isInvisible == false) {
			e.SetActive(true);
		}
		
		if ((hasItem == false && isInvisible == true) || (hasItem == true && isInvisible == false)) {
			e.SetActive(true);
		}
		
		// Only the root is tracked; destroying it in Dispose or DestroyPyramidItemWindowView
		// removes the item view too.
		_items.Add(treasureEffect);
		
		// Roots are scaled 5x. The position is the column times cw and minus the row times ch,
		// with integer division for the row. Index 5 with 157 and 124 gives (157, -124), and the
		// pyramid window passes 0 and 0, so all its items start at the origin.
		treasureEffect.transform.localScale = new Vector3(5f, 5f, 1f);
				
		float sx = cw * Mathf.Floor((float)(index % maxColNum)) + delardx;
		float sy = - ch * Mathf.Floor((float)(index / maxColNum));
		
		treasureEffect.transform.localPosition = new Vector3(sx, sy, 0f);
				
		e.transform.localScale = new Vector3(1f, 1f, 1f);
		
		e.transform.localPosition = new Vector3(0f, 4f, 0f);
		
		InventoryItemViewBtns iBtns = e.GetComponent<InventoryItemViewBtns>();
		iBtns.itemID = itemID;
		iBtns.rareObj.transform.localPosition = new Vector3(iBtns.rareObj.transform.localPosition.x, 12f, 0f);
		iBtns.rareObj.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		iBtns.goldTrophyRule = goldTrophyRule;
		
		// The first underscore-separated part of the id picks the master. Weapon, Shield, Armor
		// and Helmet use equipment data, and only Weapon gets the Weapon item type. Everything
		// else uses item data, where icons starting with Gold_0 are shown as RewardGold.
		string[] itemArray = (itemID).Split('_');
		string icon = string.Empty;
		
		string sort = string.Empty;
		int rare = 0;
		bool isEquip = true;

		if (itemArray[0] != "Weapon" && itemArray[0] != "Shield" && itemArray[0] != "Armor" && itemArray[0] != "Helmet") {
			icon = ItemMasterManager.GetInstance().GetMasterData(itemID).icon;
			if (icon.StartsWith("Gold_0")) 
			{
				icon = "RewardGold";
			}
			
			rare = ItemMasterManager.GetInstance().GetMasterData(itemID).rare;
			isEquip = false;
			iBtns.itemType = InventoryItemViewBtns.eItemType.Item;

		} else {
			icon = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).icon;
			
			rare = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).rare;
			
			sort = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).sort;
			
			if (itemArray[0] == "Weapon") {
				iBtns.itemType = InventoryItemViewBtns.eItemType.Weapon;
			} else {
				iBtns.itemType = InventoryItemViewBtns.eItemType.None;
			}
		}
		
		iBtns.rarity.spriteName = string.Format("Icon_Rarity{0}", rare);
		
		iBtns.equip.SetActive(false);
		
		iBtns.overlay.SetActive(false);
		
		iBtns.bg.SetActive(false);
		
		iBtns.expBar.SetActive(false);
		
		// A chest becomes tappable, with a 22 by 22 collider, when the dungeon has a gold trophy,
		// the item is owned, or isInvisible is set.
		if(_hasTrophy || hasItem || isInvisible) {
			iBtns.btntype = InventoryItemViewBtns.eBtnType.DungeonDetail;
			
			e.GetComponent<BoxCollider>().enabled = true;
			e.GetComponent<ButtonActions>().enabled = true;			
			e.GetComponent<BoxCollider>().size = new Vector3(22f, 22f, 1f);
		}
		
		// Rarity 3 and up marks the item view as rare and stores its rarity number.
		if(rare >= 3) {
			iBtns.rareNum = rare;
			iBtns.isActive = true;
		}
		
		
		// Normal chests shake for 0.5 s starting at 0.4 s and snap back to their row at 0.9 s.
		// Trophy chests, which are passed a rule, do not shake.
		if (string.IsNullOrEmpty(goldTrophyRule)) {
			iTween.ShakeRotation(treasureEffect, iTween.Hash("z", 20, "time", 0.5f, "delay", 0.4f, "easetype", iTween.EaseType.linear));
			iTween.ShakePosition(treasureEffect, iTween.Hash("y", 0.005f, "time", 0.5f, "delay", 0.4f, "easetype", iTween.EaseType.linear));
			iTween.MoveTo(treasureEffect, iTween.Hash("y", sy, "time", 0, "delay", 0.9f, "isLocal", true, "easetype", iTween.EaseType.linear));
		}
		
		foreach (Transform child in treasureEffect.transform) 
		{
			GameObject childGObj = child.gameObject;
			
			// Chest timeline: normal chests flip between frame 2 and frame 1 at 0.1, 0.2, 0.3 and
			// 0.5 s. Owned or isInvisible chests go to frame 2 at 1.0 s and frame 3 at 1.1 s,
			// while the icon and rarity pop up from zero scale. Other chests show a question mark
			// at 1.2 s and return to frame 1 at 1.3 s. Owned chests get the done mark at 1.6 s.
			if (childGObj.name == "TreasureChest") {
				if (string.IsNullOrEmpty(goldTrophyRule)) {
					QUABERENActionDelay.Action(0.1f).Play(() =>
					{
						// Every delayed step stops once the view is marked selected or the chest
						// object has been destroyed, since Unity's == treats a destroyed object as
						// null.
						if (_isSelected || childGObj == null)
						{
							return;
						}
						
						// Frame 2 is the base name with its 1 replaced by 2, so TreasureG01
						// becomes TreasureG02. GoldTrophyRewardBg00 has no 1, so its frames all
						// stay the same sprite.
						childGObj.GetComponent<UISprite>().spriteName = treasure.Replace("1", "2");
					});
						
					QUABERENActionDelay.Action(0.2f).Play(() =>
					{
						if (_isSelected || childGObj == null)
						{
							return;
						}
						
						childGObj.GetComponent<UISprite>().spriteName = treasure;
					});
						
					QUABERENActionDelay.Action(0.3f).Play(() =>
					{
						if (_isSelected || childGObj == null)
						{
							return;
						}
						
						childGObj.GetComponent<UISprite>().spriteName = treasure.Replace("1", "2");
					});
						
					QUABERENActionDelay.Action(0.5f).Play(() =>
					{
						if (_isSelected || childGObj == null)
						{
							return;
						}
						
						childGObj.GetComponent<UISprite>().spriteName = treasure;
					});
				}
				
				// The icon and rarity stay hidden until the 1.1 s pop, except on trophy chests,
				// which keep them visible throughout.
				if (isInvisible || hasItem) {
					childGObj.GetComponent<UISprite>().spriteName = treasure;
					
					if (string.IsNullOrEmpty(goldTrophyRule)) {
						iBtns.pic.gameObject.SetActive(false);
						iBtns.rarity.gameObject.SetActive(false);
					}
					
					QUABERENActionDelay.Action(1f).Play(() =>
					{
						if (_isSelected || childGObj == null)
						{
							return;
						}
						
						childGObj.GetComponent<UISprite>().spriteName = treasure.Replace("1", "2");
					});
					
					QUABERENActionDelay.Action(1.1f).Play(() =>
					{
						if (_isSelected || childGObj == null)
						{
							return;
						}
						
						childGObj.GetComponent<UISprite>().spriteName = treasure.Replace("1", "3");
						
						if (string.IsNullOrEmpty(goldTrophyRule) && iBtns != null)
						{
							iBtns.pic.gameObject.SetActive(true);
							iBtns.rarity.gameObject.SetActive(true);
							iBtns.pic.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
							iBtns.rarity.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
							
							// In the event view, the rarity badge is moved 100 units forward in z.
							if(_viewState == eDungeonViewState.Event){
								var pos = iBtns.rarity.transform.localPosition;
								pos.z -= 100f;
								iBtns.rarity.transform.localPosition = pos;
							}
							
							iTween.MoveTo(iBtns.pic.gameObject, iTween.Hash("y", 8f, "time", 0.3f, "isLocal", true, "easetype", iTween.EaseType.easeOutQuad));
							iTween.MoveTo(iBtns.pic.gameObject, iTween.Hash("y", 0f, "time", 0.3f, "delay", 0.3f, "isLocal", true, "easetype", iTween.EaseType.easeOutBounce));
							iTween.MoveTo(iBtns.rarity.gameObject, iTween.Hash("y", 20f, "time", 0.3f, "isLocal", true, "easetype", iTween.EaseType.easeOutQuad));
							iTween.MoveTo(iBtns.rarity.gameObject, iTween.Hash("y", 12f, "time", 0.3f, "isLocal", true, "delay", 0.3f, "easetype", iTween.EaseType.easeOutBounce));
							iTween.ScaleTo(iBtns.pic.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
							iTween.ScaleTo(iBtns.rarity.gameObject, iTween.Hash("x", 0.6f, "y", 0.6f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
						}
					});
				} else {
					
					// Unowned chests hide the icon and rarity and show a transparent question
					// icon, which the 1.2 s step makes opaque and bounces in.
					if (hasItem == false) {
						iBtns.pic.gameObject.SetActive(false);
						iBtns.rarity.gameObject.SetActive(false);
						iBtns.questionIcon.gameObject.SetActive(true);
						iBtns.questionIcon.alpha = 0f;
					}
					
					childGObj.GetComponent<UISprite>().spriteName = treasure;
					
					QUABERENActionDelay.Action(1.2f).Play(() =>
					{
						if (_isSelected || childGObj == null)
						{
							return;
						}
						
						childGObj.GetComponent<UISprite>().spriteName = treasure.Replace("1", "2");
						
						iBtns.questionIcon.alpha = 1f;
						
						iBtns.questionIcon.transform.localScale = new Vector3(0f, 0f, 1f);
						
						iTween.MoveTo(iBtns.questionIcon.gameObject, iTween.Hash("y", 7f, "time", 0.3f, "isLocal", true, "easetype", iTween.EaseType.easeOutQuad));
						iTween.MoveTo(iBtns.questionIcon.gameObject, iTween.Hash("y", -1f, "time", 0.3f, "delay", 0.3f, "isLocal", true, "easetype", iTween.EaseType.easeOutBounce));
						
						iTween.ScaleTo(iBtns.questionIcon.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
					});
					
					QUABERENActionDelay.Action(1.3f).Play(() =>
					{
						if (_isSelected || childGObj == null)
						{
							return;
						}
						
						childGObj.GetComponent<UISprite>().spriteName = treasure;
					});
				}
				
				if (hasItem) {
					QUABERENActionDelay.Action(1.6f).Play(() =>
					{
						if (_isSelected || childGObj == null)
						{
							return;
						}
						
						GameObject doneIcon = NGUITools.AddChild(treasureEffect, _doneIconPref);
					});
				}
				
				childGObj.GetComponent<UISprite>().MakePixelPerfect();
			}
			
			// The open-chest child is always hidden; the closed sprite is cycled through its
			// frames instead.
			if (childGObj.name == "TreasureChestOpen") {
				childGObj.SetActive(false);
			}
		}
		
		// Equipment of the purchase sort skips the equipment atlas update, just as plain items do.
		if (sort == "purchase") {
			isEquip = false;
		}
		
		if (isEquip) {
			iBtns.UpdateEquipAtlas();
		}
		
		iBtns.pic.spriteName = icon;
		
		iBtns.pic.MakePixelPerfect();
	}
	
	/// <summary>
	/// 宝箱のアイテムのマスクの有効状態を切り替える
	/// マスクが有効になっていない場合、
	/// 宝箱が素早くダブルタップされた際に宝箱の中のアイテムが複数回タップされるため
	/// 宝箱の中のアイテムのマスクの有効状態をダンジョン出発アニメーション開始時に無効化し、
	/// 他の挙動を踏まえてタイミングを考えて遅延処理的な再度有効化を行うようにする
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetTreasureButtonActive(bool isActive)
	{
		// Toggles the first BoxCollider that GetComponentInChildren finds under each chest root.
		// Does nothing before Init or when no chests exist.
		if (_items != null && _items.Count > 0)
		{
			foreach (GameObject item in _items)
			{
				BoxCollider boxCollider = item.GetComponentInChildren<BoxCollider>();
				
				if (boxCollider != null)
				{
					boxCollider.enabled = isActive;
				}
			}
		}
	}

	public void SetBossItemWindowButtonActive(bool isActive)
	{
		// Touches the collider only while the boss window is active.
		if (bossItemWindow != null && bossItemWindow.activeSelf == true)
		{
			bossItemWindow.GetComponent<BoxCollider>().enabled = isActive;
		}
	}

	/// <summary>
	/// 特殊条件発動ダンジョン用のドアを作成
	/// </summary>
	private void CreateSpecialDungeonDoor(int index, float cw, float ch, string spriteName, bool hasItem, bool isSealed = false)
	{
		// Doors use the same four-column grid and 5x scale as the chests; the door prefab is
		// loaded again on each call.
		int maxColNum = 4;

		GameObject contentsDoorPref = FileUtility.LoadResource("Prefabs/Room/DungeonDetailDoor") as GameObject;
		GameObject containerObj = NGUITools.AddChild(itemContainer, contentsDoorPref);

		containerObj.transform.localScale = new Vector3(5f, 5f, 1f);
				
		float sx = cw * Mathf.Floor((float)(index % maxColNum));
		float sy = - ch * Mathf.Floor((float)(index / maxColNum));
		
		containerObj.transform.localPosition = new Vector3(sx, sy, 0f);

		DungeonDetailDoorView dungeonDetailDoorView = containerObj.GetComponent<DungeonDetailDoorView>();
		dungeonDetailDoorView.doorIndex = index;
		// Doors start with the _Closed sprite. Sealed doors are then switched to the _Sealed
		// sprite of the same base name and flagged as sealed.
		dungeonDetailDoorView.SetDoorSpriteName(spriteName + "_Closed");
		
		_dungeonDetailDoorViewList.Add(dungeonDetailDoorView);

		// 新規コンテンツの場合はNEWアイコンを追加する
		// 封印マークはキラキラとかNEWアイコンがあると邪魔になってしまうので付けない
		string specialFloor = string.Format("{0}_{1}", _id, index.ToString());

		// The NEW icon appears unless "<dungeon id>_<slot>" is in the save's specialDoorSelected
		// list; sealed doors never get it.
		if (!SaveDataManager.GetInstance().PlayerParams.specialDoorSelected.Contains(specialFloor)
		    && isSealed == false)
		{
			GameObject newIconPref = FileUtility.LoadResource("Prefabs/Room/NewIcon") as GameObject;
			GameObject newIcon = NGUITools.AddChild(containerObj, newIconPref);

			newIcon.transform.localPosition = new Vector3(0f, 0f, 0f);
		}

		// A door whose items are all owned gets the done mark.
		if (hasItem) 
		{
			NGUITools.AddChild(containerObj, _doneIconPref);
		}
		
		if (isSealed == true) 
		{
			dungeonDetailDoorView.SetDoorSpriteName(spriteName + "_Sealed");
			dungeonDetailDoorView.isSealed = true;
		}
	}

	public void SetOnPressDoorCallback(System.Action<int> callback)
	{
		// Applies only to doors that already exist, so it should be called after Init has created
		// them.
		if (_dungeonDetailDoorViewList != null && _dungeonDetailDoorViewList.Count > 0)
		{
			foreach (DungeonDetailDoorView view in _dungeonDetailDoorViewList)
			{
				view.onPressDoorCallback = callback;
			}
		}
	}

	/// <summary>
	/// ドアの「NEW」アイコンを削除する
	/// </summary>
	public void RemoveSpecialDungeonDoorNewIcon(int index)
	{
		// The index is the door slot. Any NewIconLabel under that door is destroyed, and a door
		// without one is left as it is.
		NewIconLabel newIconLabel = _dungeonDetailDoorViewList[index].gameObject.GetComponentInChildren<NewIconLabel>();
		
		if (newIconLabel != null)
		{
			GameObject.Destroy(newIconLabel.gameObject);
		}
	}

	/// <summary>
	/// ピラミッドアイテムウィンドウを表示
	/// </summary>
	public void CreatePyramidItemWindowView(int index, string title, List<DungeonsDetailItem> detailItemList, System.Action<int> callback)
	{
		// With no items there is no window and no door animation.
		if (detailItemList == null || detailItemList.Count == 0)
		{
			return;
		}

		int maxColNum = 4;
		// sy puts the window on the row of the tapped door, using integer division: slot 6 gives
		// row 1, so y is -124 with the default cell height.
		float sy = - cellHeight * Mathf.Floor((float)(index / maxColNum));

		for (int itemIndex = 0; itemIndex < detailItemList.Count; itemIndex++)
		{
			// Item chests are built with cell sizes of 0, so each one lands at the container
			// origin before SetContents hands the whole _items list to the window.
			GameObject treasureEffectPref = FileUtility.LoadResource(_treasureEffectPrefName) as GameObject;
			GameObject itemPref = FileUtility.LoadResource(_itemPrefName) as GameObject;

			string itemID = detailItemList[itemIndex].itemID;
			
			// トレジャーコンテンツマスタの場合は、その中のコンテンツIDを親アイテムIDに上書きする
			if (itemID.Contains("TreasureContents_"))
			{
				TreasureContentsMasterData treasureContentsMasterData = TreasureContentsMasterManager.GetInstance().GetMasterData(itemID);
				
				if (treasureContentsMasterData != null)
				{
					itemID = treasureContentsMasterData.GetMainContentsID();
				}
			}
			
			string treasurebox = detailItemList[itemIndex].treasurebox;
			bool isVisible = detailItemList[itemIndex].isVisible;
			
			bool hasRewardItem = PlayerParamsManager.GetInstance().HasRewardItem(itemID, _id, false);
			CreateRewardItem(treasureEffectPref, itemPref, itemIndex, 0f, 0f, hasRewardItem, itemID, GetTreasureTex(treasurebox), isVisible);
		}

		GameObject pref = (GameObject)FileUtility.LoadResource("Prefabs/Room/PyramidItemWindow");

		GameObject viewObj = NGUITools.AddChild(itemContainer, pref);

		viewObj.transform.localPosition = new Vector3(0f, sy, 0f);
		viewObj.transform.localScale = new Vector3(5f, 5f, 1f);

		_pyramidItemWindowView = viewObj.GetComponent<PyramidItemWindowView>();

		_pyramidItemWindowView.doorIndex = index;
		_pyramidItemWindowView.onPressBlockCollisionCallback = callback;
		// Passes every chest in _items. In the event view Init creates no reward chests, so this
		// holds only the door's contents.
		_pyramidItemWindowView.SetContents(_items.ToArray());
		_pyramidItemWindowView.SetTitle(title);
		_pyramidItemWindowView.SetPointerPositionX(_dungeonDetailDoorViewList[index].transform.position.x);

		// A running door animation is stopped first, and if it was on another door, that door
		// snaps back to its closed sprite. The tapped door then animates open.
		if (_dungeonDetailDoorViewList != null && index < _dungeonDetailDoorViewList.Count)
		{
			if (_specialDungeonContentsDoorCoroutine != null)
			{
				StopCoroutine(_specialDungeonContentsDoorCoroutine);

				if (_currentContentsDoorAnimationIndex >= 0 && _currentContentsDoorAnimationIndex != index)
				{
					string spriteName = _dungeonDetailDoorViewList[_currentContentsDoorAnimationIndex].GetBaseDoorSpriteName() + "_Closed";

					_dungeonDetailDoorViewList[_currentContentsDoorAnimationIndex].SetDoorSpriteName(spriteName);
				}
			}

			_currentContentsDoorAnimationIndex = index;
			_specialDungeonContentsDoorCoroutine = PlayContentsDoorAnimation(index, true);
			StartCoroutine(_specialDungeonContentsDoorCoroutine);
		}
	}

	/// <summary>
	/// ピラミッドアイテムウィンドウを非表示にする
	/// </summary>
	public void DestroyPyramidItemWindowView(int index)
	{
		// Acts only while a window is open. It destroys and clears the window's chests, destroys
		// the window, then plays the door's close animation with the same stop-and-reset rule as
		// opening.
		if (_pyramidItemWindowView != null)
		{
			if (_items != null && _items.Count > 0)
			{
				foreach (GameObject item in _items)
				{
					Destroy(item);
				}

				_items.Clear();
			}

			Destroy(_pyramidItemWindowView.gameObject);
			_pyramidItemWindowView = null;

			if (_dungeonDetailDoorViewList != null && index < _dungeonDetailDoorViewList.Count)
			{
				if (_specialDungeonContentsDoorCoroutine != null)
				{
					StopCoroutine(_specialDungeonContentsDoorCoroutine);

					if (_currentContentsDoorAnimationIndex >= 0 && _currentContentsDoorAnimationIndex != index)
					{
						string spriteName = _dungeonDetailDoorViewList[_currentContentsDoorAnimationIndex].GetBaseDoorSpriteName() + "_Closed";
						
						_dungeonDetailDoorViewList[_currentContentsDoorAnimationIndex].SetDoorSpriteName(spriteName);
					}
				}

				_currentContentsDoorAnimationIndex = index;
				_specialDungeonContentsDoorCoroutine = PlayContentsDoorAnimation(index, false);
				StartCoroutine(_specialDungeonContentsDoorCoroutine);
			}
		}
	}

	/// <summary>
	/// ピラミッドアイテムウィンドウが表示されているか取得
	/// </summary>
	/// <returns><c>true</c> if this instance is show pyramid item window view; otherwise, <c>false</c>.</returns>
	public bool IsShowPyramidItemWindowView()
	{
		return _pyramidItemWindowView != null;
	}

	/// <summary>
	/// コンテンツドアを開いた時と閉じた時アニメーション再生
	/// </summary>
	/// <returns>The contents door animation.</returns>
	/// <param name="index">Index.</param>
	/// <param name="isOpen">If set to <c>true</c> is open.</param>
	private System.Collections.IEnumerator PlayContentsDoorAnimation(int index, bool isOpen)
	{
		// Runs two steps: HalfOpen, then Open or Closed. Each loop waits about one frame and adds
		// deltaTime until 0.015 s has built up, then shows the next step and restarts the count;
		// at 60 fps that is two frames per step. When done, it clears the running index and the
		// coroutine field.
		float interval = 0.015f;
		int count = 0;
		float currentTime = 0f;

		while (count < 2)
		{
			yield return new WaitForSeconds(Time.deltaTime);

			if (currentTime < interval)
			{
				currentTime += Time.deltaTime;
			}
			else
			{
				string spriteName = _dungeonDetailDoorViewList[index].GetBaseDoorSpriteName();

				if (count == 0)
				{
					spriteName += "_HalfOpen";	
				}
				else if (count == 1)
				{
					spriteName += (isOpen == false) ? "_Closed" : "_Open";
				}
				
				_dungeonDetailDoorViewList[index].SetDoorSpriteName(spriteName);

				currentTime = 0f;
				count++;
			}
		}

		_currentContentsDoorAnimationIndex = -1;
		_specialDungeonContentsDoorCoroutine = null;
	}
	
	private void CreateBossRewardItem(GameObject container,GameObject tpref, GameObject ipref, int index, bool hasItem, string itemID, bool isInvisible = false)
	{
		// Boss drops go one per container at 2.3x scale with the chest sprite turned off. Only the
		// item shows, plus a done mark pulled to z -30 when the drop is owned.
		int maxColNum = 4;
		
		int maxRewardItemNum = maxColNum;
		
		GameObject treasureEffect = NGUITools.AddChild(container, tpref);
		GameObject e = NGUITools.AddChild(treasureEffect, ipref);
		
		e.GetComponent<ButtonActions>().enabled = false;
		e.GetComponent<BoxCollider>().enabled = false;
		
		if (index >= maxRewardItemNum) {
			treasureEffect.SetActive(false);
			e.SetActive (false);
		}
		
		// Not owned and not appearing hides the item. Not owned but appearing, or owned but not
		// appearing, shows it. Owned and appearing keeps its current state.
		if (hasItem == false && isInvisible == false) {
			e.SetActive(false);
		}
		
		if ((hasItem == false && isInvisible == true) || (hasItem == true && isInvisible == false)) {
			e.SetActive(true);
		}
	
		_bitems.Add(treasureEffect);
				
		treasureEffect.transform.localScale = new Vector3(2.3f, 2.3f, 1f);
		
		treasureEffect.transform.localPosition = new Vector3(0f, -8f, 0f);
		
		e.transform.localScale = new Vector3(1f, 1f, 1f);

		e.transform.localPosition = new Vector3(0f, 4f, 0f);

		InventoryItemViewBtns iBtns = e.GetComponent<InventoryItemViewBtns>();
		iBtns.itemID = itemID;
		iBtns.rareObj.transform.localPosition = new Vector3(iBtns.rareObj.transform.localPosition.x, 12f, -10f);
		iBtns.rareObj.transform.localScale = new Vector3(0.6f, 0.6f, 1f);

		string[] itemArray = (itemID).Split('_');
		string icon = string.Empty;
		string sort = string.Empty;
		int rare = 0;
		
		bool isEquip = true;
		
		if (itemArray[0] != "Weapon" && itemArray[0] != "Shield" && itemArray[0] != "Armor" && itemArray[0] != "Helmet") 
		{
			icon = ItemMasterManager.GetInstance().GetMasterData(itemID).icon;
			rare = ItemMasterManager.GetInstance().GetMasterData(itemID).rare;
			isEquip = false;
			iBtns.itemType = InventoryItemViewBtns.eItemType.Item;
		} 
		else 
		{
			icon = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).icon;
			
			rare = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).rare;
			
			sort = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).sort;

			if (itemArray[0] == "Weapon")
			{
				iBtns.itemType = InventoryItemViewBtns.eItemType.Weapon;
			}
			else
			{
				iBtns.itemType = InventoryItemViewBtns.eItemType.None;
			}
		}
		
		iBtns.rarity.spriteName = string.Format("Icon_Rarity{0}", rare);

		iBtns.equip.SetActive(false);
		iBtns.overlay.SetActive(false);
		iBtns.bg.SetActive(false);
		iBtns.expBar.SetActive(false);
		
		// Owned or appearing drops become tappable with a 22 by 22 collider.
		if (hasItem || isInvisible) {
			iBtns.btntype = InventoryItemViewBtns.eBtnType.DungeonDetail;
			
			e.GetComponent<BoxCollider>().enabled = true;
			e.GetComponent<ButtonActions>().enabled = true;
			
			e.GetComponent<BoxCollider>().size = new Vector3(22f, 22f, 1f);
			
		}
		
		if(rare >= 3) {
			iBtns.rareNum = rare;
			iBtns.isActive = true;
		}

		foreach (Transform child in treasureEffect.transform) {
			GameObject childGObj = child.gameObject;
			
			if (childGObj.name == "TreasureChest") {
				childGObj.GetComponent<UISprite>().enabled = false;
				
				if (hasItem) {
					GameObject doneIcon = NGUITools.AddChild(treasureEffect, _doneIconPref);
					UISprite sprite = doneIcon.GetComponentInChildren<UISprite>();
					
					if (sprite != null)
					{
						Vector3 tmpPosition = sprite.transform.localPosition;
						tmpPosition.z = -30;
						
						sprite.transform.localPosition = tmpPosition;
					}
				}
			}
			
			if (childGObj.name == "TreasureChestOpen") {
				childGObj.SetActive(false);
			}
			
		}
		
		
		if (sort == "purchase") {
			isEquip = false;
		}
		
		if (isEquip) {
			iBtns.UpdateEquipAtlas();
		}
		
		iBtns.pic.spriteName = icon;
		
		iBtns.pic.MakePixelPerfect();		
	}
	
	/// <summary>
	/// スタートボタンを押した時の処理
	/// </summary>
	public void OnStart()
	{
		// Without a start callback nothing happens. Otherwise any open boss items are hidden
		// before the callback receives the view state.
		if (_onPressStartButtonCallback != null)
		{
			if (bossItemWindow != null && bossItemWindow.activeSelf == true)
			{
				bossItemWindow.GetComponent<BossItemWindowView>().HideItems(false);
			}
			
			_onPressStartButtonCallback(_viewState);
		}
	}

	/// <summary>
	/// 冒険出発アニメーション開始
	/// </summary>
	/// <param name="showLoadingTextCallback">Show loading text callback.</param>
	/// <param name="completeCallback">Complete callback.</param>
	public void PlayEnterAnimation(System.Action showLoadingTextCallback, System.Action completeCallback)
	{
		// 黄金のピラミッドの場合
		if (_viewState == eDungeonViewState.Event)
		{
			// Both variants end by running Dispose and then completeCallback.
			// showLoadingTextCallback runs only on low-spec devices.
			PlayEnterSpecialAnimation(showLoadingTextCallback, completeCallback);
		}
		// 通常の場合
		else
		{
			PlayEnterNormalAnimation(showLoadingTextCallback, completeCallback);
		}
	}
	
	/// <summary>
	/// 特殊アニメーション再生
	/// </summary>
	private void PlayEnterSpecialAnimation(System.Action showLoadingTextCallback, System.Action completeCallback)
	{
		// Timeline: the victory pose now, an SE at 0.4 s, and at 1 s a 0.25 s walk to x 40 while
		// the item window fades out.
		_specialAnimShowLoadingTextCallback = showLoadingTextCallback;
		_specialAnimCompleteCallback = completeCallback;
		
		_playerView.PlayAnimation(PlayerView.eAnim.Victory);
		
		QUABERENActionDelay.Action(0.4f).Play(() =>
		{
			DRAudioManager.GetInstance().PlaySE("dungeon_hitofude");
		});
		
		QUABERENActionDelay.Action(1f).Play(() =>
		{
			// oncomplete sends the message OnCompletePlayerMoveAnimation to this object by name,
			// so that private method must keep its name.
			iTween.MoveTo(_playerObject, iTween.Hash("x", 40, "time", 0.25f, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "OnCompletePlayerMoveAnimation", "easetype", iTween.EaseType.linear));
			_playerView.PlayAnimation(PlayerView.eAnim.Walk);
			
			foreach (Transform child in itemWindow.transform)
			{
				GameObject childGObj = child.gameObject;
				
				TweenAlpha.Begin(childGObj, 0.3f, 0f);
			}
		});
	}

	/// <summary>
	/// 特殊アニメーション開始処理
	/// </summary>
	private void OnCompletePlayerMoveAnimation()
	{
		//キー選択
		bool doneSuperPharaoh = SaveDataManager.GetInstance().UnConsumableData.doneSuperPharaoh;
		
		// Timeline from the end of the walk: key window and SE now. At 1 s the key is removed (one
		// frame later after the super pharaoh), the gates open, and sparkle SEs follow at 1.6, 2.1
		// and 2.35 s. At 3 s comes a 0.5 s walk to x 120, and at 3.5 s the fade out, BGM stop and
		// Lua hook. Low-spec loading text shows at 4.49 s, and at 4.5 s Dispose, fade in and
		// completion run.
		string keyPrefName = (!doneSuperPharaoh) ? _eventKeyPrefName : _superPharaohPrefName;
		
		GameObject pref = (GameObject)FileUtility.LoadResource(keyPrefName);
		GameObject keyObject = NGUITools.AddChild(_playerObject, pref);
		
		//SE選択
		string seName = (!doneSuperPharaoh) ? "dungeon_itemuse" : "dungeon_itemuse_pharaoh";
		
		DRAudioManager.GetInstance().PlaySE(seName);
		
		Debug.Log("DungeonDetailView OnCompletePlayerMoveAnimation seName:" + seName);
		
		QUABERENActionDelay.Action(1f).Play(() =>
		{
			if (doneSuperPharaoh == true) {
				QUABERENActionDelay.Action(Time.deltaTime).Play(() =>
				{
					Destroy(keyObject);
					keyObject = null;
				});
			} else {
				Destroy(keyObject);
				keyObject = null;
			}
			
			string lang = LangInfo.Lang;
			
			// The left gate plays Open2 and the right gate Open, each with the Platinum prefix
			// once the super pharaoh flag is set.
			string gateAnime = (!doneSuperPharaoh) ? eGateAnime.Open2.ToString() : "Platinum" + eGateAnime.Open2.ToString();
			int index = ssPartsRootLeftGate.AnimationGetLocalizedIndexNo(gateAnime, lang);
			ssPartsRootLeftGate.AnimationPlay(index, 1);
			
			gateAnime = (!doneSuperPharaoh) ? eGateAnime.Open.ToString() : "Platinum" + eGateAnime.Open.ToString();
			int index2 = ssPartsRootRightGate.AnimationGetLocalizedIndexNo(gateAnime, lang);
			ssPartsRootRightGate.AnimationPlay(index2, 1);
			
			//キラキラボイス選択
			string keySEName = (!doneSuperPharaoh) ? "event_pyramid_starblink_01" : "event_pyramid_starblink_01_pharaoh";
			
			Debug.Log("DungeonDetailView OnCompletePlayerMoveAnimation keySEName:" + keySEName);
			DRAudioManager.GetInstance().PlaySE(keySEName);
			
			//キラキラ・開く音
			float delay = 0.6f;
			
			QUABERENActionDelay.Action(delay).Play(() =>
			{
				DRAudioManager.GetInstance().PlaySE("event_pyramid_starblink_02");
				
				delay = 0.5f;
				
				QUABERENActionDelay.Action(delay).Play(() =>
				{
					DRAudioManager.GetInstance().PlaySE("event_pyramid_starblink_03");
					
					delay = 0.25f;
					
					QUABERENActionDelay.Action(delay).Play(() =>
					{
						DRAudioManager.GetInstance().PlaySE("event_pyramid_open");
					});
				});
			});
		});
		
		QUABERENActionDelay.Action(3f).Play(() =>
		{
			iTween.MoveTo(_playerObject, iTween.Hash("x", 120, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
			
			QUABERENActionDelay.Action(0.5f).Play(() =>
			{
				EventSequenceFunctions.GetInstance().ExcuteEventFadeOut("1","1000","4000");
				
				DRAudioManager.GetInstance().FadeOutBGM(0f);
				
				// The Lua hook runs only if EventSequenceParams.OnLoadDungeon is defined.
				MelteRen.GetInstance().luaContext.doString("if EventSequenceParams.OnLoadDungeon ~= nil then EventSequenceParams.OnLoadDungeon() end");

				QUABERENActionDelay.Action(0.99f).Play(() =>
				{
					if (Utility.IsLowSpecDevice() && _specialAnimShowLoadingTextCallback != null)
					{
						_specialAnimShowLoadingTextCallback();
					}
				});
			});
			
			QUABERENActionDelay.Action(1.5f).Play(() =>
			{	
				Dispose();
				
				EventSequenceFunctions.GetInstance().ExcuteEventFadeIn("0.1","1000","4000");

				if (_specialAnimCompleteCallback != null)
				{
					_specialAnimCompleteCallback();
				}
			});
			
		});
	}

	/// <summary>
	/// 通常アニメーション再生
	/// </summary>
	private void PlayEnterNormalAnimation(System.Action showLoadingTextCallback, System.Action completeCallback)
	{
		// Timeline: the victory pose and an SE at 0.4 s. At 1 s comes a 0.6 s walk to x 120 with
		// the BGM fading over 0.3 s and the stairs SE at 1.3 s. At 1.6 s (1 plus the walk time) a
		// 0.15 s fade out starts, low-spec loading text shows at 1.74 s, and at 1.9 s Dispose,
		// fade in and completeCallback run.
		float playerTweenTime = 0.6f;
		_playerView.PlayAnimation(PlayerView.eAnim.Victory);
		
		QUABERENActionDelay.Action(0.4f).Play(() =>
		{
			DRAudioManager.GetInstance().PlaySE("dungeon_hitofude");
		});
		
		QUABERENActionDelay.Action(1f).Play(() =>
		{
			iTween.MoveTo(_playerObject, iTween.Hash("x", 120, "time", playerTweenTime, "islocal", true, "easetype", iTween.EaseType.linear));
			// Quick idle stays on until Dispose switches it off again.
			_playerView.SetQuickIdleAnimation(true);
			_playerView.PlayAnimation(PlayerView.eAnim.Walk);
			
			DRAudioManager.GetInstance().FadeOutBGM(0.3f);
			
			QUABERENActionDelay.Action(0.3f).Play(() =>
			{
				DRAudioManager.GetInstance().PlaySE("dungeon_stairs");
			});
			
			foreach (Transform child in itemWindow.transform)
			{
				GameObject childGObj = child.gameObject;
				
				TweenAlpha.Begin(childGObj, 0.3f, 0f);
			}
		});
		
		float beforeTime = 1f + playerTweenTime;

		QUABERENActionDelay.Action(beforeTime).Play(() =>
		{
			EventSequenceFunctions.GetInstance().ExcuteEventFadeOut("0.15","1000","4000");

			QUABERENActionDelay.Action(0.14f).Play(() =>
			{
				if(Utility.IsLowSpecDevice() && showLoadingTextCallback != null){
					showLoadingTextCallback();
				}
			});
			
			QUABERENActionDelay.Action(0.3f).Play(() =>
			{
				Dispose();
				
				EventSequenceFunctions.GetInstance().ExcuteEventFadeIn("0.1","1000","4000");

				if (completeCallback != null)
				{
					completeCallback();
				}
				
			});
		});
	}

	/// <summary>
	/// おにぎりモーション
	/// </summary>
	public void DoOnigiriMotion(System.Action healAnimCallback, System.Action completeCallback)
	{
		// Timeline: the prop goes under the player now and the ItemGet pose starts at 0.2 s. At
		// 0.5 s come the heal effect and healAnimCallback, with the heal SE 1 s later. The eating
		// SE and resumed animation follow at 0.6 s, the idle pose and prop removal at 1.0 s, and
		// completeCallback at 2.5 s.
		GameObject pref = (GameObject)FileUtility.LoadResource(_onigiriUsePrefName);
		GameObject onigiriObject = NGUITools.AddChild(_playerObject, pref);

		QUABERENActionDelay.Action(0.2f).Play(() =>
		{
			_playerView.PlayAnimation(PlayerView.eAnim.ItemGet);
		});

		QUABERENActionDelay.Action(0.5f).Play(() =>
		{
			SetHealEffect();
			
			if (healAnimCallback != null)
			{
				healAnimCallback();
			}
			
			QUABERENActionDelay.Action(1f).Play(() =>
			{
				DRAudioManager.GetInstance().PlaySE("dungeon_heal");
			});
		});

		QUABERENActionDelay.Action(0.6f).Play(() =>
		{
			// おにぎりＳＥ
			DRAudioManager.GetInstance().PlaySE("dungeon_eat_onigiri");

			_playerView.ResumeAnimation();
		});

		QUABERENActionDelay.Action(1.0f).Play(() =>
		{
			_playerView.PlayAnimation(PlayerView.eAnim.Idle);

			Destroy(onigiriObject);
			onigiriObject = null;
		});
		
		QUABERENActionDelay.Action(2.5f).Play(() =>
		{
			if (completeCallback != null)
			{
				completeCallback();
			}
		});
	}

	/// <summary>
	/// ダンジョンキャンセル
	/// </summary>
	public void OnCancel()
	{
		// Only forwards to the cancel callback when one is set.
		if (_onPressCancelButtonCallback != null)
		{
			_onPressCancelButtonCallback();
		}
	}
	
	public void PlayReturnAnimation(System.Action startFadeCallback, System.Action completeAllCallback)
	{
		// Timeline: the fade-out idle starts now while the boss, timer and boss items leave at
		// once. At 0.3 s every child iTweenEvent named Cancel and every group-1 TweenAlpha
		// replays, the gates play Back in the event view, and startFadeCallback runs. At 0.8 s
		// Dispose runs, all child alpha, position and scale tweens are disabled, the game is
		// marked playable, and completeAllCallback runs.
		_playerView.PlayAnimation(PlayerView.eAnim.Idle_FadeOut, null, false, BaseSSCharacterView.eDirection.None, false, false, false);
		
        float beforeTime = 0.3f;
        
        QUABERENActionDelay.Action(beforeTime).Play(() =>
		{
			iTweenEvent[] iTweenEvents = gameObject.GetComponentsInChildren<iTweenEvent>();

			if (iTweenEvents != null)
			{
				foreach (iTweenEvent iTweenEventObj in iTweenEvents)
				{
					if (iTweenEventObj.tweenName == "Cancel")
					{
						iTweenEventObj.enabled = true;
						iTweenEventObj.Play();
					}
				}
			}

			TweenAlpha[] tweenAlphas = gameObject.GetComponentsInChildren<TweenAlpha>();

			if (tweenAlphas != null)
			{
				foreach (TweenAlpha tweenAlpha in tweenAlphas)
				{
					// Group-1 alpha tweens restart from their first value, so they play fully even
					// if they ran before.
					if (tweenAlpha.tweenGroup == 1)
					{
						tweenAlpha.enabled = true;
						tweenAlpha.ResetToBeginning();
						tweenAlpha.PlayForward();
					}
				}
			}

			if (_viewState == eDungeonViewState.Event)
			{

				string lang = LangInfo.Lang;
				int index = ssPartsRootLeftGate.AnimationGetLocalizedIndexNo(eGateAnime.Back.ToString(), lang);
				ssPartsRootLeftGate.AnimationPlay(index, 1);
				int index2 = ssPartsRootRightGate.AnimationGetLocalizedIndexNo(eGateAnime.Back.ToString(), lang);
				ssPartsRootRightGate.AnimationPlay(index2, 1);
			}

			if (startFadeCallback != null)
			{
				startFadeCallback();
			}
		});
       
		
        beforeTime = RETURN_ANIMATION_TIME;
        
        QUABERENActionDelay.Action(beforeTime).Play(() =>
		{
			Dispose();
			
			TweenAlpha[] tweenAlphas = gameObject.GetComponentsInChildren<TweenAlpha>();
			
			if (tweenAlphas != null)
			{
				foreach (TweenAlpha tweenAlpha in tweenAlphas)
				{
					tweenAlpha.enabled = false;
				}
			}
			
			TweenPosition[] tweenPositions = gameObject.GetComponentsInChildren<TweenPosition>();
			
			if (tweenPositions != null)
			{
				foreach (TweenPosition tweenPosition in tweenPositions)
				{						
					tweenPosition.enabled = false;
				}
			}

			TweenScale[] tweenScales = gameObject.GetComponentsInChildren<TweenScale>();
			
			if (tweenScales != null)
			{
				foreach (TweenScale tweenScale in tweenScales)
				{						
					tweenScale.enabled = false;
				}
			}
			
			EventSequenceFunctions.GetInstance().isGamePlayable = true;
			DebugUtility.updatePlayableHistory(true);
			
			if (completeAllCallback != null)
			{
				completeAllCallback();
			}
		});
		
		// The boss and the countdown slide out to x 560 in 0.2 s, the boss only when AddBoss
		// created one.
		if (_ssPlayerObject != null)
		{
			iTween.MoveTo(bossSiluet, iTween.Hash("x", 560f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
		}

		if (_timeLimitObject != null)
		{
			iTween.MoveTo(_timeLimitObject.gameObject, iTween.Hash("x", 560f, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.linear));
		}

		if (bossItemWindow != null && bossItemWindow.activeSelf == true)
		{
			bossItemWindow.GetComponent<BossItemWindowView>().ForceHideItems();
		}
	}

	/// <summary>
	/// ボタンとトロフィーのヘルプ
	/// </summary>
	public void OnTrophy()
	{

	}

	public void OnYamanote()
	{
		if (_isYamanoteDetail)
		{
			return;
		}
		
		_isYamanoteDetail = true;
		
		// The message is the UI_DungeonDetail_010 format filled with the shown title and the
		// localized mission description, shown centred in the room message panel. Closing it
		// clears the guard and plays the negative SE.
		string challengeMessage = ChallengeMissionMasterManager.GetInstance().GetMasterData(_missionID).description;
		
		string format = LocalizedStringManager.GetInstance().getLocalizedString("UI_DungeonDetail_010");
		string challengeDetail = LocalizedStringManager.GetInstance().getLocalizedString(challengeMessage);
		string message = string.Format(format, titleLb.text, challengeDetail);
		
		string[] messages = new string[]{string.Empty};
			
		messages[0] = message;
		
		DialogController.GetInstance().ShowCommonWindow(
			RoomViewController.GetInstance().roomMessagePannelPref,
			messages, "center", 0, false, 0f, () => { 
				_isYamanoteDetail = false;
					
				DRAudioManager.GetInstance().PlaySE("system_button_negative");
			}
		);
		
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
	}

	public void OnItem()
	{
		if (_onPressItemButtonCallback != null)
		{
			_onPressItemButtonCallback();
		}
	}

	private void OnPressWindow()
	{
		if (_onPressWindowCallback != null)
		{
			_onPressWindowCallback();
		}
	}

	/// <summary>
	/// 回復エフェクトをセットする
	/// </summary>
	private void SetHealEffect()
	{
		// Any earlier effect is destroyed first, so at most one heal effect exists at a time.
		if (_healEffect != null)
		{
			_healEffect.SetActive(false);
			Destroy(_healEffect);
			_healEffect = null;
		}
		
		//Prefabを読み込み
		GameObject pref = (GameObject)FileUtility.LoadResource(_healEffectPrefName);
		_healEffect = NGUITools.AddChild(_playerObject, pref);	//プレイヤーオブジェクトの子にする
		 
		//手動でパーティクル起こし
		_healEffect.transform.localPosition = new Vector3(0f, 8f, 0f);
		_healEffect.SetActive(true);
			
		//描画を整形
		UIPanel healeffectPanel = _healEffect.AddComponent<UIPanel>();
		
		healeffectPanel.depth = HEAL_DEPTH;
	}

	/// <summary>
	/// 残り時間表示追加
	/// </summary>
	/// <param name="restTimeSec">Rest time.</param>
	private void AddTimeLimit(long restTimeSec)
	{
		// RoomViewController creates the countdown under this view. It starts at x 500 and slides
		// to 0 in 0.4 s, and its rest time is set.
		_timeLimitObject = RoomViewController.GetInstance().AddDungeonDetailTimeLimitView(gameObject);
		_timeLimitObject.transform.SetLocalPositionX(500f);
		iTween.MoveTo(_timeLimitObject.gameObject, iTween.Hash("x", 0f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.linear));

		_timeLimitObject.SetRestTime(restTimeSec);
	}
	
	/// <summary>
	/// 攻略リストの後始末
	/// </summary>
	public void Dispose()
	{
		// Called by both enter animations and by the return animation. Each part checks for null
		// and clears its reference after destroying, so a second call skips what is already gone;
		// the chest lists keep their null slots.
		if (_playerObject != null)
		{
			_playerObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			_playerView.SetQuickIdleAnimation(false);
			_playerView.PlayAnimation(PlayerView.eAnim.Idle);
		}
	
		if (_items != null) {
			for (int i = 0; i < _items.Count; i++) {
				if (_items[i] != null) {
					Destroy(_items[i]);
					_items[i] = null;
				}
			}
		}
		
		if (_bitems != null) {
			for (int i = 0; i < _bitems.Count; i++) {
				if (_bitems[i] != null) {
					Destroy(_bitems[i]);
					_bitems[i] = null;
				}
			}
		}

		if (_ssPlayerObject != null)
		{
			// Destroying the parent removes the holder AddBoss made, together with the boss under
			// it.
			Destroy(_ssPlayerObject.transform.parent.gameObject);
			_ssPlayerObject = null;
			ssPartsRoot = null;

			// Releases the asset bundle reference taken in AddBoss, using the same key.
			if (!string.IsNullOrEmpty(_bossPrefPath))
			{
				DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(_bossPrefPath, "DungeonDetailView_" + _bossPrefPath);
				_bossPrefPath = null;
			}
		}

		// 残り時間表示削除
		if (_timeLimitObject != null)
		{
			RoomViewController.GetInstance().DestroyDungeonDetailTimeLimitView();
			_timeLimitObject = null;
		}

		// ヒールエフェクト
		if (_healEffect != null)
		{	
			_healEffect.SetActive(false);
			Destroy(_healEffect);
			_healEffect = null;
		}

		// Doors are destroyed and the list emptied, so a later Init starts with no door slots.
		if (_dungeonDetailDoorViewList != null && _dungeonDetailDoorViewList.Count > 0)
		{
			foreach (DungeonDetailDoorView view in _dungeonDetailDoorViewList)
			{
				Destroy(view.gameObject);
			}

			_dungeonDetailDoorViewList.Clear();
		}
		
		RemoveMissionDetail();
	}
	
	public bool IsCancel()
	{
		return _isCancel;
	}
	
	public bool IsSelected()
	{
		return _isSelected;
	}
	
	private void OnDestroy()
	{
		// Drops the prefab references when Unity destroys this component.
		_doneIconPref = null;
		ssPref = null;
	}
}
