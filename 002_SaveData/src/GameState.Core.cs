/*
 * Holds the shared state of one dungeon run as a singleton partial GameState. EvStateEnter makes
 * this instance the one GetInstance returns, creates the GamePlayer and hooks its HP, phase and
 * gold changes and the app pause callback. It then reads floor count, penalty and challenge
 * mission from the dungeon master, builds the treasure tables and starts GameInitState. The floor
 * sub states coordinate only through the flags and properties held here. The map helpers index
 * currentMapData as [row, column] but return Vector2 with x as column and y as row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲームのステート（状態と基本の取得・設定）
/// </summary>
public partial class GameState : StateMachine
{
	// 定数
	private const float DEFAULT_DAMAGE_RANGE_RATE_3 = 0.8f;
	private const float DEFAULT_DAMAGE_RANGE_RATE_4 = 1.0f;
	private const string LEGENDARY_CRITICAL_EFFECT_PREF_NAME = "Particles/Effect_LegendaryCritical";
	private const int MAX_CREATE_MONSTER_SEED_LENGTH = 30;
	private const float MIN_BATTLE_WAIT_TIME = 0.1f;
	private const float PLAYER_ATTACK_RATE = 0.5f;
	private const float PLAYER_DIFENCE_RATE = 0.4f;
	private const string REMOVE_TRAP_EFFECT_PREF_NAME = "Particles/Effect_RemoveTrap";
	private const string REUSE_EFFECT_TARGET_STR = "ReuseKey=";
	private const string SHOW_TRAP_EFFECT_PREF_NAME = "Particles/Effect_ShowTrap";
	private const string TREASURE_EFFECT_PREF_NAME = "Particles/TreasureEffect";
	private const float WARP_FADEIN_TIME = 0.5f;

	/// <summary>
	/// Assigned in EvStateEnter; before the first entry GetInstance returns null.
	/// </summary>
	private static GameState instance = null;

	// プロパティ付きフィールド
	private List<string> _acquiredItemHistoryList = new List<string>();
	private int _acquiredPlayerExp;
	private string _addChallengeMissionID;
	private int _battleAttackCount;
	private eChallengeMissionResult _challengeMissionResult;
	private int _createMonsterSeedIndex;
	private float _currentBattleWaitTime;
	private ChallengeMissionMasterData _currentChallengeMissionData;
	private DungeonsMasterData.eTheme _currentFloorTheme;
	private string _currentGuideID;
	private int _currentPlayerDragColum;
	private int _currentSubTheme;
	private int _darknessRestTurn;
	private Action _deadEndPointMonsterCallback;
	private int _dungeonLevel;
	private int _dungeonWallIndex;
	private float _floorDefaultTimeCount;
	private List<FloorSkillInfo> _floorSkillInfoList = new List<FloorSkillInfo>();
	private List<string> _guerrillaFloorIDHistoryList = new List<string>();
	private bool _isActiveDungeonWall;
	private bool _isDarknessFloor;
	private bool _isExecuteEndPointPenaltyRequest;
	private bool _isForceChargePlayer;
	private bool _isForceDragLine;
	private bool _isForceStartTimeCount;
	private bool _isLuckySpellMode;
	private bool _isNecessaryShowGuideUpdateCountdown;
	private bool _isShowItemDescription;
	private bool _isSkillReloadFloor;
	private bool _isUsedPako;
	private int _loadFloorCount;
	private int _maxFloor;
	private List<string> _metamorphosisEscapeMonsterList = new List<string>();
	private List<OnceDropItemInfo> _onceDropItemInfoList = new List<OnceDropItemInfo>();
	/// <summary>
	/// Zero or below means no override; PlayCurrentFloorBGM applies it only when it is positive.
	/// </summary>
	private float _overwriteBGMPitch;
	private string _pauseCurrentFloorBgmName;
	/// <summary>
	/// Starts at normal pitch 1.0 and is reset to 1.0 every time PlayCurrentFloorBGM consumes the
	/// saved pause BGM.
	/// </summary>
	private float _pauseCurrentFloorBgmPitch = 1.0f;
	private int _penaltyDamage;
	private string _penaltyPrefName;
	private Dictionary<string, List<int>> _quizIDHistoryDictionary = new Dictionary<string, List<int>>();
	private float _replacePlayerCircleRange;
	private string _resurrectSubStateName;
	/// <summary>
	/// Keys come from GetRewardTreasureBoxTableKey, and the dictionary is rebuilt on every dungeon
	/// entry.
	/// </summary>
	private Dictionary<string, SaveData.RewardTreasureBoxTableInfo> _rewardTreasureBoxTableInfoDictionaryForDungeon = new Dictionary<string, SaveData.RewardTreasureBoxTableInfo>();
	private Action<bool> _showUseItemDialogCallback;
	private List<StackEventFlagInfo> _stackEventFlagInfoList = new List<StackEventFlagInfo>();
	private List<string> _thiefSatoOriginItemHistoryList = new List<string>();
	private float _timeCount;
	private string _touchItemDescription;
	private string _touchItemName;
	private Vector2 _touchItemPosition;
	private string _touchItemSEName;
	private GameEnemyStatus _touchMonsterStatus;

	public List<string> acquiredItemHistoryList { get { return _acquiredItemHistoryList; } set { _acquiredItemHistoryList = value; } }
	public int acquiredPlayerExp { get { return _acquiredPlayerExp; } set { _acquiredPlayerExp = value; } }
	public string addChallengeMissionID { get { return _addChallengeMissionID; } set { _addChallengeMissionID = value; } }
	public int battleAttackCount { get { return _battleAttackCount; } set { _battleAttackCount = value; } }
	public eChallengeMissionResult challengeMissionResult { get { return _challengeMissionResult; } set { _challengeMissionResult = value; } }
	public int createMonsterSeedIndex { get { return _createMonsterSeedIndex; } set { _createMonsterSeedIndex = value; } }
	public float currentBattleWaitTime { get { return _currentBattleWaitTime; } set { _currentBattleWaitTime = value; } }
	public ChallengeMissionMasterData currentChallengeMissionData { get { return _currentChallengeMissionData; } set { _currentChallengeMissionData = value; } }
	public DungeonsMasterData.eTheme currentFloorTheme { get { return _currentFloorTheme; } set { _currentFloorTheme = value; } }
	public string currentGuideID { get { return _currentGuideID; } set { _currentGuideID = value; } }
	public int currentPlayerDragColum { get { return _currentPlayerDragColum; } set { _currentPlayerDragColum = value; } }
	public int currentSubTheme { get { return _currentSubTheme; } set { _currentSubTheme = value; } }
	public int darknessRestTurn { get { return _darknessRestTurn; } set { _darknessRestTurn = value; } }
	public Action deadEndPointMonsterCallback { get { return _deadEndPointMonsterCallback; } set { _deadEndPointMonsterCallback = value; } }
	public int dungeonLevel { get { return _dungeonLevel; } set { _dungeonLevel = value; } }
	public int dungeonWallIndex { get { return _dungeonWallIndex; } set { _dungeonWallIndex = value; } }
	public float floorDefaultTimeCount { get { return _floorDefaultTimeCount; } set { _floorDefaultTimeCount = value; } }
	public List<FloorSkillInfo> floorSkillInfoList { get { return _floorSkillInfoList; } set { _floorSkillInfoList = value; } }
	public List<string> guerrillaFloorIDHistoryList { get { return _guerrillaFloorIDHistoryList; } set { _guerrillaFloorIDHistoryList = value; } }
	public bool isActiveDungeonWall { get { return _isActiveDungeonWall; } set { _isActiveDungeonWall = value; } }
	public bool isDarknessFloor { get { return _isDarknessFloor; } set { _isDarknessFloor = value; } }
	public bool isExecuteEndPointPenaltyRequest { get { return _isExecuteEndPointPenaltyRequest; } set { _isExecuteEndPointPenaltyRequest = value; } }
	public bool isForceChargePlayer { get { return _isForceChargePlayer; } set { _isForceChargePlayer = value; } }
	public bool isForceDragLine { get { return _isForceDragLine; } set { _isForceDragLine = value; } }
	public bool isForceStartTimeCount { get { return _isForceStartTimeCount; } set { _isForceStartTimeCount = value; } }
	public bool isLuckySpellMode { get { return _isLuckySpellMode; } set { _isLuckySpellMode = value; } }
	public bool isNecessaryShowGuideUpdateCountdown { get { return _isNecessaryShowGuideUpdateCountdown; } set { _isNecessaryShowGuideUpdateCountdown = value; } }
	public bool isShowItemDescription { get { return _isShowItemDescription; } set { _isShowItemDescription = value; } }
	public bool isSkillReloadFloor { get { return _isSkillReloadFloor; } set { _isSkillReloadFloor = value; } }
	public bool isUsedPako { get { return _isUsedPako; } set { _isUsedPako = value; } }
	public int loadFloorCount { get { return _loadFloorCount; } set { _loadFloorCount = value; } }
	public int maxFloor { get { return _maxFloor; } set { _maxFloor = value; } }
	public List<string> metamorphosisEscapeMonsterList { get { return _metamorphosisEscapeMonsterList; } set { _metamorphosisEscapeMonsterList = value; } }
	public List<OnceDropItemInfo> onceDropItemInfoList { get { return _onceDropItemInfoList; } set { _onceDropItemInfoList = value; } }
	public float overwriteBGMPitch { get { return _overwriteBGMPitch; } set { _overwriteBGMPitch = value; } }
	public string pauseCurrentFloorBgmName { get { return _pauseCurrentFloorBgmName; } set { _pauseCurrentFloorBgmName = value; } }
	public float pauseCurrentFloorBgmPitch { get { return _pauseCurrentFloorBgmPitch; } set { _pauseCurrentFloorBgmPitch = value; } }
	public int penaltyDamage { get { return _penaltyDamage; } set { _penaltyDamage = value; } }
	public string penaltyPrefName { get { return _penaltyPrefName; } set { _penaltyPrefName = value; } }
	public Dictionary<string, List<int>> quizIDHistoryDictionary { get { return _quizIDHistoryDictionary; } set { _quizIDHistoryDictionary = value; } }
	public float replacePlayerCircleRange { get { return _replacePlayerCircleRange; } set { _replacePlayerCircleRange = value; } }
	public string resurrectSubStateName { get { return _resurrectSubStateName; } set { _resurrectSubStateName = value; } }
	public Dictionary<string, SaveData.RewardTreasureBoxTableInfo> rewardTreasureBoxTableInfoDictionaryForDungeon { get { return _rewardTreasureBoxTableInfoDictionaryForDungeon; } set { _rewardTreasureBoxTableInfoDictionaryForDungeon = value; } }
	public Action<bool> showUseItemDialogCallback { get { return _showUseItemDialogCallback; } set { _showUseItemDialogCallback = value; } }
	public List<StackEventFlagInfo> stackEventFlagInfoList { get { return _stackEventFlagInfoList; } set { _stackEventFlagInfoList = value; } }
	public List<string> thiefSatoOriginItemHistoryList { get { return _thiefSatoOriginItemHistoryList; } set { _thiefSatoOriginItemHistoryList = value; } }
	public float timeCount { get { return _timeCount; } set { _timeCount = value; } }
	public string touchItemDescription { get { return _touchItemDescription; } set { _touchItemDescription = value; } }
	public string touchItemName { get { return _touchItemName; } set { _touchItemName = value; } }
	public Vector2 touchItemPosition { get { return _touchItemPosition; } set { _touchItemPosition = value; } }
	public string touchItemSEName { get { return _touchItemSEName; } set { _touchItemSEName = value; } }
	public GameEnemyStatus touchMonsterStatus { get { return _touchMonsterStatus; } set { _touchMonsterStatus = value; } }

	// フィールド
	private BossDropLotteryData[] _bossDropLotteryDataArray;
	/// <summary>
	/// Read from _createMonsterSeedIndex, which UpdateCreateMonsterSeedArray resets to 0.
	/// </summary>
	private int[] _createMonsterSeedArray;
	private Dictionary<string, GrowAnimationInfo> _growUpAnimationInfoDictionary = new Dictionary<string, GrowAnimationInfo>();
	private List<GameEnemyStatus> _growUpMonsterList = new List<GameEnemyStatus>();
	private bool _isShowPhaseChangeDescriptionRequest;
	private bool _isUseSpecialPowerRequest;
	private int _prevGrowUpMonsterAnimationCount;
	public List<string> alreadyPlayedEventIDList = new List<string>();
	public List<AttackSubTypeInfluenceInfo> attackSubTypeInfluenceInfoList = new List<AttackSubTypeInfluenceInfo>();
	public List<AttackTileInfluenceInfo> attackTileInfluenceInfoList = new List<AttackTileInfluenceInfo>();
	public List<AttackTrapInfluenceInfo> attackTrapInfluenceInfoList = new List<AttackTrapInfluenceInfo>();
	private string battleLog;
	public Dictionary<string, DropContentsInfo> bossDropContentsInfo = new Dictionary<string, DropContentsInfo>();
	private string bossDropContentsText;
	[SerializeField]
	private float criticalFlashInterval = 0.5f;
	public string currentChargePlayerAction;
	public string currentChargePlayerState;
	private Vector2[] currentDragIndexArray;
	public DungeonsMasterData.eDieAnim currentFloorDiePattern;
	/// <summary>
	/// Indexed [row, column]: every scan below takes dimension 0 as rows and dimension 1 as
	/// columns.
	/// </summary>
	private TileInfo[,] currentMapData;
	private string currentMapName;
	/// <summary>
	/// Null until UpdateCurrentMonsterStatusArray runs; the lookups below treat null as a floor
	/// with no monsters.
	/// </summary>
	private GameEnemyStatus[] currentMonsterStatusArray;
	private Vector2 currentSelectTileIndex;
	public string currentStateAction;
	private ItemContentView currrentSelectItemView;
	private CuttingScreen cuttingScreen;
	public Dictionary<string, DamageInfo> deadMonsterDamageInfo = new Dictionary<string, DamageInfo>();
	public FloorDesignSaveData floorDesignSaveData;
	private int forceMoveToFloorNo;
	[SerializeField]
	private float getGoldInterval = 0.5f;
	[SerializeField]
	private float getItemInterval = 1.0f;
	public List<Vector2> hideItemIndexList = new List<Vector2>();
	public bool isBigDamageFontMode;
	private bool isCheckPurchaseContents;
	private bool isDebugForceSuccessSkill;
	private bool isDebugTimeStop;
	public bool isDisabledMissionUpdate;
	public bool isForceContinue;
	/// <summary>
	/// One of the three requests IsForceChangeStateRequest reports; GameFloorEscapeState clears it
	/// before returning to the room.
	/// </summary>
	public bool isForceFloorClear;
	public bool isLoadSaveDataRequest;
	public bool isPitfallFloor;
	private bool isPlayBossDropObjectAnimation;
	public bool isPlayerFirstAttack;
	private bool isRequestShowDropMonsterDialog;
	public bool isResumeChargePlayerRequest;
	public bool isResurrectionFloorClear;
	/// <summary>
	/// When this is set, GameFloorStartState raises isResumeChargePlayerRequest so that charging
	/// resumes along the saved line.
	/// </summary>
	public bool isResurrectionSaveData;
	private bool isSelectThrowAwayItem;
	private bool isShowGuide;
	public bool isShowThiefSato;
	/// <summary>
	/// GameFloorStartState reads this and resets it, so it skips the entry event and Enter
	/// animation for a single floor start only.
	/// </summary>
	public bool isSkipFloorStartAnimRequest;
	public bool isWarpFloorRequest;
	private Action<string> itemInventoryMaxCallback;
	private Vector2 lastSelectTileIndex;
	private InGamePlayerStatusMaster.LevelUpInfo[] levelUpInfoArray;
	private int levelupIndex;
	[SerializeField]
	private float levelupTextDelay = 1.5f;
	public string moveAfterActionName;
	public string moveAnimationInfo;
	private Action moveToObjectCallback;
	[SerializeField]
	private float multiAttackInterval = 0.2f;
	private float[] nextDarknessMonsterCircleRangeArray;
	private float nextDarknessPlayerCircleRange;
	[SerializeField]
	private float normalAttackInterval = 0.3f;
	/// <summary>
	/// Rebuilt by UpdatePenaltyTileIndexArray and null before the first call.
	/// </summary>
	private Vector2[] penaltyTileIndexArray;
	private string phaseChangeDescription;
	private int playDropObjectAnimationCounter;
	private GamePlayer player;
	private float[] prevDarknessMonsterCircleRangeArray;
	private float prevDarknessPlayerCircleRange;
	public int randomSeed;
	public int randomSeedChargePlayer;
	public int randomSeedContinue;
	private string removeMetamorphosisText;
	private string removePhaseChangeText;
	public List<ItemContentView> requestInventoryItemList = new List<ItemContentView>();
	public string resurrectStateName;
	public List<GameBaseStatus> resuscitationTargetStatus = new List<GameBaseStatus>();
	public string resuscitationText;
	[SerializeField]
	private float roundAttackInterval = 0.2f;
	public List<StackCounterattackMonsterInfo> stackCounterattackMonsterInfoList = new List<StackCounterattackMonsterInfo>();
	public Dictionary<StackItemInfo.eStackType, List<StackItemInfo>> stackItemListDictionary = new Dictionary<StackItemInfo.eStackType, List<StackItemInfo>>();
	public List<StackKilledMonsterInfo> stackKilledMonsterInfoList = new List<StackKilledMonsterInfo>();
	private int targetsDamageAnimationCount;
	public List<MapItemView> trapPitfallViewList = new List<MapItemView>();
	private MonsterView[] updateCircleMonsterViewArray;
	private Action updateDarknessCircleCallback;
	private Action updateLevelCallback;
	private RasterScroll warpEffect;

	/// <summary>パイプ穴からモンスターを出すタイルインデックス</summary>
	private List<Vector2> activePipeObjectIndexList = new List<Vector2>();
	/// <summary>壊れる演出を行わないタイルインデックス</summary>
	private List<Vector2> ignoreTileIndexList = new List<Vector2>();

	/// <summary>ボスドロップ抽選データ数</summary>
	private const int BOSS_DROP_LOTTERY_DATA_LENGTH = 3;

	public static GameState GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// ステート開始。ダンジョン攻略のプレイヤーとダンジョン情報を用意して初期化ステートへ。
	/// </summary>
	protected override void EvStateEnter()
	{
		// Set first, so the callbacks and sub states wired below can already reach this state
		// through GetInstance.
		instance = this;

		player = new GamePlayer();
		// HP・フェイズ変化・ゴールドの変化でチャレンジミッションの成否を更新する
		player.status.updateCurrentHPCallback = OnUpdateCurrentHP;
		player.status.updatePhaseChangeCallback = OnUpdatePhaseChange;
		player.updateGoldCallback = OnUpdateGold;
		// 中断(バックグラウンド)時にダンジョンの状態を保存する
		App.GetInstance().gameApplicationPauseCallback += GameApplicationPauseCallback;

		DungeonsMasterData dMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
		_dungeonLevel = PlayerParamsManager.GetInstance().GetIncompleteDungeonLevel();
		if( dMasterData != null )
		{
			_maxFloor = dMasterData.GetCurrentFloorMax();
			_penaltyDamage = dMasterData.penaltyDamage;
			_penaltyPrefName = dMasterData.penaltyPrefName;
			// Passing -1 for both takes theme and sub theme from the master for the player's
			// current floor.
			UpdateCurrentFloorTheme( -1, -1 );
			// ダンジョンのチャレンジミッション（中断データの追加ミッションはロード時に上書きされる）
			if( !string.IsNullOrEmpty( dMasterData.challengeMissionID ) )
			{
				_currentChallengeMissionData = ChallengeMissionMasterManager.GetInstance().GetMasterData( dMasterData.challengeMissionID );
			}
			// Only reset when master data exists; without it the result keeps whatever value it
			// held before.
			_challengeMissionResult = eChallengeMissionResult.ChallengeIn;
		}
		// Also called with null master data, in which case it leaves an empty dictionary.
		UpdateRewardTreasureBoxTableInfoDictionaryForDungeon( dMasterData );

		// 中断データがあればロード時に再開する
		isLoadSaveDataRequest = DungeonSaveDataManager.GetInstance().GetSaveData() != null;

		// GameInitState builds the views and the player, then moves on to GameLoadMapState.
		ChangeSubState( "GameInitState" );
	}

	/// <summary>
	/// ステート終了。ダンジョンのビューと音を片付けて、中断時の保存をやめる。
	/// </summary>
	protected override void EvStateExit()
	{
		// Unhooked first, so a pause during teardown no longer reaches
		// GameApplicationPauseCallback.
		App.GetInstance().gameApplicationPauseCallback -= GameApplicationPauseCallback;

		DRAudioManager.GetInstance().StopAllMultipleLoopSE();
		DRAudioManager.GetInstance().StopLoopSE();
		// フロアのBGMが鳴ったままなら止める（リザルトのBGMはそのまま）
		DungeonsMasterData dMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
		// The name is looked up for the player's floor at exit time; any other track playing at
		// that moment keeps playing.
		if( dMasterData != null && DRAudioManager.GetInstance().GetCurrentPlayBgmName() == dMasterData.GetCurrentFloorBGM( player.GetCurrentFloor(), player.floorType, player.specialFloorID ) )
		{
			StopCurrentFloorBGM( false );
		}

		GameViewController.GetInstance().DestroyAll();
	}

	/// <summary>ダンジョン用の宝箱テーブル情報を保存データから複製する、無ければ部屋と同じくマスターから作る（キーは"id-from-to[-specialFloorID]"）.
	/// 差し替えダンジョン(dungeonID_actual)があればそのテーブルを使う（RoomRewardInitStateの保存と同じキー）.</summary>
	private void UpdateRewardTreasureBoxTableInfoDictionaryForDungeon( DungeonsMasterData dMasterData )
	{
		// A new dictionary on each call, so no table from an earlier dungeon survives.
		_rewardTreasureBoxTableInfoDictionaryForDungeon = new Dictionary<string, SaveData.RewardTreasureBoxTableInfo>();
		string dungeonID_actual = PlayerParamsManager.GetInstance().dungeonID_actual;
		// When dungeonID_actual names a different dungeon, its master replaces dMasterData, so
		// both the key ids and the new tables come from it.
		if( dMasterData != null && !string.IsNullOrEmpty( dungeonID_actual ) && dMasterData.id != dungeonID_actual )
		{
			dMasterData = DungeonsMasterManager.GetInstance().GetMasterData( dungeonID_actual, true, 0 );
		}
		if( dMasterData == null || dMasterData.rewardItemInfoList == null ) return;

		Dictionary<string, SaveData.RewardTreasureBoxTableInfo> saved = SaveDataManager.GetInstance().PlayerParams.rewardTreasureBoxTableInfoDictionary;
		foreach( RewardItemInfo rewardItemInfo in dMasterData.rewardItemInfoList )
		{
			string key = GetRewardTreasureBoxTableKey( dMasterData.id, rewardItemInfo );
			// Several reward entries can share a floor range and special id. Only the first
			// creates a table; skipping the rest keeps Dictionary.Add from throwing on a duplicate
			// key.
			if( _rewardTreasureBoxTableInfoDictionaryForDungeon.ContainsKey( key ) ) continue;
			// A saved table for the key is preferred; otherwise a new one is built from the master
			// data.
			if( saved != null && saved.ContainsKey( key ) )
			{
				_rewardTreasureBoxTableInfoDictionaryForDungeon.Add( key, new SaveData.RewardTreasureBoxTableInfo( saved[key] ) );
			}
			else
			{
				_rewardTreasureBoxTableInfoDictionaryForDungeon.Add( key, new SaveData.RewardTreasureBoxTableInfo( dMasterData ) );
			}
		}
	}

	private string GetRewardTreasureBoxTableKey( string dungeonID, RewardItemInfo rewardItemInfo )
	{
		// For example, id "d01" with floors 1 to 10 gives "d01-1-10", and with special id "sp" it
		// gives "d01-1-10-sp".
		string key = string.Format( "{0}-{1}-{2}", dungeonID, rewardItemInfo.floorRangeFrom.ToString(), rewardItemInfo.floorRangeTo.ToString() );
		if( !string.IsNullOrEmpty( rewardItemInfo.specialFloorID ) ) key += "-" + rewardItemInfo.specialFloorID;
		return key;
	}

	/// <summary>現在のフロアで使う宝箱テーブル情報</summary>
	public SaveData.RewardTreasureBoxTableInfo GetCurrentRewardTreasureBoxTableInfo()
	{
		DungeonsMasterData dMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
		if( dMasterData == null || dMasterData.rewardItemInfoList == null || _rewardTreasureBoxTableInfoDictionaryForDungeon == null ) return null;

		int floor = player.GetCurrentFloor();
		foreach( RewardItemInfo rewardItemInfo in dMasterData.rewardItemInfoList )
		{
			// The range is inclusive at both ends: with From 1 and To 10, floors 1 and 10 match
			// and floor 11 does not.
			if( floor < rewardItemInfo.floorRangeFrom || floor > rewardItemInfo.floorRangeTo ) continue;
			bool isSpecial = !string.IsNullOrEmpty( rewardItemInfo.specialFloorID );
			// Special ids must agree: both empty, or both present and equal. So a normal floor 5
			// matches "1-10" but skips "1-10-sp".
			if( isSpecial != !string.IsNullOrEmpty( player.specialFloorID ) ) continue;
			if( isSpecial && rewardItemInfo.specialFloorID != player.specialFloorID ) continue;

			string key = GetRewardTreasureBoxTableKey( dMasterData.id, rewardItemInfo );
			// Returns the first matching entry whose table exists, and null when none match.
			if( _rewardTreasureBoxTableInfoDictionaryForDungeon.ContainsKey( key ) ) return _rewardTreasureBoxTableInfoDictionaryForDungeon[key];
		}
		return null;
	}

	public GamePlayer GetPlayer()
	{
		return player;
	}

	#region マップ

	public TileInfo[,] GetCurrentMapData()
	{
		return currentMapData;
	}

	public void SetCurrentMapData( TileInfo[,] mapData )
	{
		currentMapData = mapData;
	}

	public Vector2[] GetCurrentDragIndexArray()
	{
		return currentDragIndexArray;
	}

	public void SetCurrentDragIndexArray( Vector2[] indexArray )
	{
		currentDragIndexArray = indexArray;
	}

	public Vector2 GetCurrentSelectTileIndex()
	{
		return currentSelectTileIndex;
	}

	public FloorDesignSaveData GetFloorDesignSaveData()
	{
		return floorDesignSaveData;
	}

	public void SetFloorDesignSaveData( FloorDesignSaveData saveData )
	{
		floorDesignSaveData = saveData;
	}

	/// <summary>フロアごとの見た目を既定に戻す（スキルは読み込み後いつでも書き込む）</summary>
	public void ClearFloorDesignSaveData()
	{
		floorDesignSaveData = new FloorDesignSaveData();
	}

	/// <summary>プレイヤーが立っているタイル</summary>
	public TileInfo GetCurrentTileInfo()
	{
		Vector2 index = player.status.GetCurrentIndex();
		// A missing map or an out-of-range index returns null instead of throwing.
		if( currentMapData == null || index.y < 0 || index.x < 0 || index.y >= currentMapData.GetLength( 0 ) || index.x >= currentMapData.GetLength( 1 ) ) return null;
		// インデックスは x = 列, y = 行
		return currentMapData[(int)index.y, (int)index.x];
	}

	/// <summary>ゴールのタイルインデックス（x = 列, y = 行）。無ければ(-1,-1)</summary>
	public Vector2 GetGoalIndex()
	{
		Vector2 goalIndex = new Vector2( -1, -1 );
		// Scans every tile in row-major order and keeps the last Goal or SelectDoor found. With
		// several, the one in the highest row wins, and within that row the highest column.
		for( int r = 0; r < currentMapData.GetLength( 0 ); r++ )
		{
			for( int c = 0; c < currentMapData.GetLength( 1 ); c++ )
			{
				if( currentMapData[r, c].type == TileInfo.eType.Goal || currentMapData[r, c].type == TileInfo.eType.SelectDoor )
				{
					goalIndex = new Vector2( c, r );
				}
			}
		}
		return goalIndex;
	}

	/// <summary>指定サブ種別のタイルインデックス一覧（x = 列, y = 行）</summary>
	public Vector2[] GetSubTypeTileIndexArray( TileInfo.eSubType subType )
	{
		List<Vector2> indexList = new List<Vector2>();
		for( int r = 0; r < currentMapData.GetLength( 0 ); r++ )
		{
			for( int c = 0; c < currentMapData.GetLength( 1 ); c++ )
			{
				if( currentMapData[r, c].subType == subType ) indexList.Add( new Vector2( c, r ) );
			}
		}
		return indexList.ToArray();
	}

	/// <summary>フロアトラップIDからトラップ情報を探す</summary>
	public TileTrapInfo GetTrapInfo( string floorTrapID )
	{
		if( currentMapData == null ) return null;
		for( int r = 0; r < currentMapData.GetLength( 0 ); r++ )
		{
			for( int c = 0; c < currentMapData.GetLength( 1 ); c++ )
			{
				TileTrapInfo trapInfo = currentMapData[r, c].objectInfo as TileTrapInfo;
				if( trapInfo != null && trapInfo.floorTrapID == floorTrapID ) return trapInfo;
			}
		}
		return null;
	}

	/// <summary>タイルの設置物情報を取り除く</summary>
	/// <param name="isChangeNormalTile">タイルを通常床に戻すか（倒したモンスターのマスは常に通常床：歩く時に種別を読む）</param>
	public void RemoveObjectInfo( int row, int col, bool isChangeNormalTile = true )
	{
		TileInfo tileInfo = currentMapData[row, col];
		tileInfo.objectInfo = null;
		// Monster tiles always revert to Normal, even when isChangeNormalTile is false.
		if( isChangeNormalTile || tileInfo.type == TileInfo.eType.Monster ) tileInfo.type = TileInfo.eType.Normal;
	}

	/// <summary>サブ種別（屋根・配管）の下にある設置物は隠す</summary>
	public bool IsNecessaryHideObject( TileInfo tileInfo )
	{
		if( tileInfo == null ) return false;
		return tileInfo.subType == TileInfo.eSubType.Roof || tileInfo.subType == TileInfo.eSubType.Pipe;
	}

	/// <summary>フロアの土台オブジェクトを作る（MapViewControllerと同じ手順）</summary>
	public void CreateBaseMapObject()
	{
		MapView mapView = GameViewController.GetInstance().GetMapView();
		mapView.SetActiveMapObject( true );

		// Building is skipped once the base map object is initialised, so later calls only
		// re-enable the map.
		if( !mapView.IsInitBaseMapObject() )
		{
			mapView.RemoveBaseMapObject();
			// Without a dungeon master the ignore list is null; otherwise it comes from the common
			// master for the current theme and sub theme.
			var ignoreTileDesignIDList = ( PlayerParamsManager.GetInstance().getDungeonMaster() == null ) ? null : DungeonsMasterManager.GetInstance().GetCommonMasterData().GetIgnoreTileDesignIDList( _currentFloorTheme, _currentSubTheme );
			mapView.InitBaseMapObject( (int)_currentFloorTheme, _currentSubTheme, ignoreTileDesignIDList );

			GameUIView gameUIView = GameViewController.GetInstance().GetGameUIView();
			mapView.GetStartDoorView().SetTextView( gameUIView.AddStartDoorText() );
			mapView.GetGoalDoorView().SetTextView( gameUIView.AddGoalDoorText() );
		}
	}

	/// <summary>フロアのモンスター状態を重複なく集める</summary>
	public void UpdateCurrentMonsterStatusArray()
	{
		List<GameEnemyStatus> statusList = new List<GameEnemyStatus>();
		for( int r = 0; r < currentMapData.GetLength( 0 ); r++ )
		{
			for( int c = 0; c < currentMapData.GetLength( 1 ); c++ )
			{
				if( currentMapData[r, c].type != TileInfo.eType.Monster ) continue;
				TileEnemyInfo enemyInfo = currentMapData[r, c].objectInfo as TileEnemyInfo;
				GameEnemyStatus status = ( enemyInfo == null ) ? null : enemyInfo.status;
				// A Monster tile without enemy status is logged and skipped, so the array never
				// holds null.
				if( status == null )
				{
					Debug.LogError( "GameState UpdateCurrentMonsterStatusArray status is null. r:" + r + " c:" + c );
				}
				else if( !statusList.Contains( status ) )
				{
					// A monster spanning several Monster tiles is added once. Its index is the
					// first tile met scanning rows top to bottom and columns left to right.
					status.SetCurrentIndex( r, c );
					statusList.Add( status );
				}
			}
		}
		currentMonsterStatusArray = statusList.ToArray();
	}

	public GameEnemyStatus[] GetCurrentMonsterStatusArray()
	{
		return currentMonsterStatusArray;
	}

	public GameEnemyStatus GetFloorMonsterStatus( string floorMonsterID )
	{
		if( currentMonsterStatusArray == null ) return null;
		foreach( GameEnemyStatus status in currentMonsterStatusArray )
		{
			if( status.floorMonsterID == floorMonsterID ) return status;
		}
		return null;
	}

	public bool IsExistBoss()
	{
		if( currentMonsterStatusArray == null ) return false;
		foreach( GameEnemyStatus status in currentMonsterStatusArray )
		{
			if( status.type == MonsterMasterData.eType.Boss && !status.IsDead() ) return true;
		}
		return false;
	}

	/// <summary>生きて出現しているモンスター（障害物を除く）がいるか</summary>
	public bool IsExistMonster( bool includeInvisibleMonster )
	{
		if( currentMonsterStatusArray == null ) return false;
		foreach( GameEnemyStatus status in currentMonsterStatusArray )
		{
			// Dead monsters, monsters not yet appeared and obstacles never count; invisible
			// monsters count only when includeInvisibleMonster is true.
			if( status.IsDead() || !status.isAppear || status.isObstacle ) continue;
			if( includeInvisibleMonster || !status.isInvisible ) return true;
		}
		return false;
	}

	/// <summary>ドラッグで踏まなかった床（アイテム・宝箱・罠の床を含む）をペナルティタイルとする（x = 列, y = 行）</summary>
	public void UpdatePenaltyTileIndexArray()
	{
		List<Vector2> indexList = new List<Vector2>();
		Vector2 playerIndex = player.status.GetCurrentIndex();
		for( int r = 0; r < currentMapData.GetLength( 0 ); r++ )
		{
			for( int c = 0; c < currentMapData.GetLength( 1 ); c++ )
			{
				Vector2 index = new Vector2( c, r );
				TileInfo.eType type = currentMapData[r, c].type;
				// Only Normal, Item, Treasure and Trap tiles qualify. The player's own tile is
				// excluded, and any remaining tile that IsMovedTile rejects becomes a penalty
				// tile.
				if( type != TileInfo.eType.Normal && type != TileInfo.eType.Item && type != TileInfo.eType.Treasure && type != TileInfo.eType.Trap ) continue;
				if( index == playerIndex ) continue;
				if( !IsMovedTile( index ) ) indexList.Add( index );
			}
		}
		penaltyTileIndexArray = indexList.ToArray();
	}

	public Vector2[] GetPenaltyTileIndexArray()
	{
		return penaltyTileIndexArray;
	}

	public void ResetActivePipeObjectIndexArray()
	{
		activePipeObjectIndexList.Clear();
	}

	/// <summary>配管の出現率で抽選し、モンスターを出す配管のインデックスを返す（x = 列, y = 行）</summary>
	public Vector2[] GetActivePipeObjectIndexArray()
	{
		activePipeObjectIndexList.Clear();
		for( int r = 0; r < currentMapData.GetLength( 0 ); r++ )
		{
			for( int c = 0; c < currentMapData.GetLength( 1 ); c++ )
			{
				PipeObjectInfo pipe = currentMapData[r, c].pipeObject;
				// Random.Range(0, 100) yields 0 to 99, so a rate of 30 fires on 30 of the 100
				// values, 0 never fires and 100 always does.
				if( pipe != null && UnityEngine.Random.Range( 0, 100 ) < pipe.rate ) activePipeObjectIndexList.Add( new Vector2( c, r ) );
			}
		}
		return activePipeObjectIndexList.ToArray();
	}

	public void ClearIgnoreTileIndexList()
	{
		ignoreTileIndexList.Clear();
	}

	public void UpdateIgnoreTileIndexList( Vector2 index )
	{
		// An index is added only once, so the list holds no duplicates.
		if( !ignoreTileIndexList.Contains( index ) ) ignoreTileIndexList.Add( index );
	}

	public bool IsContainIgnoreTileIndexList( Vector2 index )
	{
		return ignoreTileIndexList.Contains( index );
	}

	/// <summary>省メモリ端末で、前のフロアと背景テーマが変わってマップオブジェクトの作り直しが要るか</summary>
	public bool IsNecessaryLoadMapObject( bool isCheckBeforeLoad )
	{
		MapView mapView = GameViewController.GetInstance().GetMapView();
		if( isCheckBeforeLoad )
		{
			// これから読み込むフロアのテーマが読み込み済みと違えば作り直し
			DungeonsMasterData dMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
			// Without a dungeon master there is no theme to compare, so only an uninitialised base
			// map forces a rebuild.
			if( dMasterData == null ) return !mapView.IsInitBaseMapObject();
			DungeonsMasterData.eTheme theme = dMasterData.GetCurrentFloorTheme( player.GetCurrentFloor(), player.floorType, player.specialFloorID );
			int subTheme = dMasterData.GetCurrentFloorSubTheme( player.GetCurrentFloor(), player.floorType, player.specialFloorID );
			// The master's theme for the floor about to load is compared with the theme last
			// stored by UpdateCurrentFloorTheme; any difference requires a rebuild.
			return !mapView.IsInitBaseMapObject() || theme != _currentFloorTheme || subTheme != _currentSubTheme;
		}
		return !mapView.IsInitBaseMapObject();
	}

	#endregion

	#region フロア

	public int GetCurrentFloorMax()
	{
		// A special floor with an id uses that special floor's own maximum. Every other case,
		// including Special with an empty id, uses _maxFloor from EvStateEnter.
		if( player.floorType == MapLoader.eFloorType.Special && !string.IsNullOrEmpty( player.specialFloorID ) )
		{
			DungeonsMasterData dMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
			if( dMasterData != null ) return dMasterData.GetCurrentFloorMax( player.specialFloorID );
		}
		return _maxFloor;
	}

	/// <summary>ゲリラフロアがあるダンジョンか</summary>
	public bool IsExistGuerrillaFloor()
	{
		DungeonsMasterData dMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
		return dMasterData != null && dMasterData.IsExistGuerrillaFloor();
	}

	/// <summary>背景テーマを更新する。負の値は書き換え無しでマスターのテーマを使う</summary>
	public void UpdateCurrentFloorTheme( int replaceTheme, int replaceSubTheme )
	{
		DungeonsMasterData dMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
		// For example, (3, -1) forces theme 3 but takes the sub theme from the master. With no
		// master, a negative value leaves the old value in place.
		if( replaceTheme >= 0 ) _currentFloorTheme = (DungeonsMasterData.eTheme)replaceTheme;
		else if( dMasterData != null ) _currentFloorTheme = dMasterData.GetCurrentFloorTheme( player.GetCurrentFloor(), player.floorType, player.specialFloorID );

		if( replaceSubTheme >= 0 ) _currentSubTheme = replaceSubTheme;
		else if( dMasterData != null ) _currentSubTheme = dMasterData.GetCurrentFloorSubTheme( player.GetCurrentFloor(), player.floorType, player.specialFloorID );
	}

	/// <summary>強制的にステートを変える要求（ドラッグ状態へ戻る・ワープ・強制フロアクリア）があるか</summary>
	public bool IsForceChangeStateRequest()
	{
		return _isForceDragLine || isWarpFloorRequest || isForceFloorClear;
	}

	public bool IsChargePlayerState()
	{
		StateMachine subState = GetCurrentSubState();
		// Compares the sub state object's name, so only a sub state named exactly
		// "GameChargePlayerState" counts.
		return subState != null && subState.name == "GameChargePlayerState";
	}

	/// <summary>ダンジョンを終えて部屋へ戻る</summary>
	/// <param name="rewardType">"bigreward" / "middlereward" / "smallreward"</param>
	public void ReturnRoomState( string rewardType )
	{
		// The order matters: the new RoomState becomes App's current sub state only after
		// ChangeState, and only then can it receive rewardType.
		ChangeState( "RoomState" );
		// 新しい部屋ステートに報酬の種類を渡す
		RoomState roomState = App.GetInstance().GetCurrentSubState() as RoomState;
		if( roomState != null ) roomState.rewardType = rewardType;
	}

	#endregion

	#region BGM

	public void PlayCurrentFloorBGM()
	{
		// A BGM name saved at pause takes priority over the master's floor BGM, and its saved
		// pitch comes with it.
		string bgmName = _pauseCurrentFloorBgmName;
		float pitch = _pauseCurrentFloorBgmPitch;
		DungeonsMasterData dMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
		if( string.IsNullOrEmpty( bgmName ) && dMasterData != null )
		{
			bgmName = dMasterData.GetCurrentFloorBGM( player.GetCurrentFloor(), player.floorType, player.specialFloorID );
			pitch = dMasterData.GetCurrentFloorBGMPitch( player.GetCurrentFloor(), player.floorType, player.specialFloorID );
		}
		// 再開したら中断時のBGMは使い終わり
		_pauseCurrentFloorBgmName = null;
		_pauseCurrentFloorBgmPitch = 1.0f;

		// A positive override wins over both saved and master pitch; with an override of 1.2 the
		// floor BGM always plays at 1.2.
		if( _overwriteBGMPitch > 0.0f ) pitch = _overwriteBGMPitch;
		// With no name from either source nothing plays, though the saved pause values have
		// already been cleared.
		if( string.IsNullOrEmpty( bgmName ) ) return;
		DRAudioManager.GetInstance().PlayBGM( bgmName, pitch );
	}

	public void StopCurrentFloorBGM( bool isFade = true )
	{
		// By default it fades over 0.5 seconds; the states that leave the dungeon pass false to
		// stop the BGM at once.
		if( isFade ) DRAudioManager.GetInstance().FadeOutBGM( 0.5f );
		else DRAudioManager.GetInstance().StopBGM();
	}

	public void OverwriteBGMPitch( float pitch )
	{
		// The stored value keeps later PlayCurrentFloorBGM calls at this pitch. A value of 0 or
		// below ends the override for those calls but is still applied to the current BGM now.
		_overwriteBGMPitch = pitch;
		DRAudioManager.GetInstance().SetBGMPitch( pitch );
	}

	#endregion

	#region 乱数

	public void SetRandomSeed( int seed )
	{
		// Reseeds Unity's global generator, so every later Random call follows from this seed,
		// including the monster seed and pipe draws here.
		UnityEngine.Random.seed = seed;
	}

	/// <summary>時刻から乱数の種を作り直す</summary>
	public void UpdateRandomSeed()
	{
		// The cast keeps the low 32 bits of the tick count, so the seed follows the current time.
		SetRandomSeed( (int)DateTime.Now.Ticks );
	}

	/// <summary>モンスター生成用の種を作り直す</summary>
	public void UpdateCreateMonsterSeedArray()
	{
		_createMonsterSeedArray = new int[MAX_CREATE_MONSTER_SEED_LENGTH];
		for( int i = 0; i < _createMonsterSeedArray.Length; i++ )
		{
			// Draws 30 seeds in [-10000000, 10000000) from the current global seed, so reseeding
			// first with a known seed reproduces the array.
			_createMonsterSeedArray[i] = UnityEngine.Random.Range( -10000000, 10000000 );
		}
		_createMonsterSeedIndex = 0;
	}

	public void SetCreateMonsterSeedArray( int[] seedArray )
	{
		// Replaces only the array; _createMonsterSeedIndex keeps its current value.
		_createMonsterSeedArray = seedArray;
	}

	/// <summary>ボスドロップ抽選の種を作り直す</summary>
	public void ResetBossDropLotteryDataArray()
	{
		// Three slots mean at most three distinct boss keys get stored seeds; a fourth key finds
		// no free slot in CalculateBossDropSeed.
		_bossDropLotteryDataArray = new BossDropLotteryData[BOSS_DROP_LOTTERY_DATA_LENGTH];
		for( int i = 0; i < _bossDropLotteryDataArray.Length; i++ )
		{
			_bossDropLotteryDataArray[i] = new BossDropLotteryData();
			_bossDropLotteryDataArray[i].Reset();
		}
	}

	public void SetBossDropLotteryDataArray( BossDropLotteryData[] dataArray )
	{
		_bossDropLotteryDataArray = dataArray;
	}

	/// <summary>ボスと抽選段階ごとに決まった種を返す（中断から再開しても同じドロップになる）</summary>
	public int CalculateBossDropSeed( string monsterID, string floorMonsterID, GameEnemyStatus.eBossDropLottery lotteryID )
	{
		// The key joins the monster and floor monster ids, as in "m10_f3", so the same monster
		// placed twice on a floor gets two separate slots.
		string key = monsterID + "_" + floorMonsterID;
		BossDropLotteryData lotteryData = null;
		foreach( BossDropLotteryData data in _bossDropLotteryDataArray )
		{
			if( data.key == key ) { lotteryData = data; break; }
		}
		if( lotteryData == null )
		{
			// 未使用の枠を割り当てる
			foreach( BossDropLotteryData data in _bossDropLotteryDataArray )
			{
				// A slot whose key is "None" counts as free and is claimed by writing the key into
				// it. The claim lasts as long as this array does, including after
				// SetBossDropLotteryDataArray restores it.
				if( data.key == "None" ) { lotteryData = data; lotteryData.key = key; break; }
			}
		}
		if( lotteryData == null )
		{
			Debug.LogWarning( "GameState CalculateBossDropSeed no lottery data. key:" + key );
			// When every slot holds another key, the seed is a fresh draw from the global
			// generator instead of a stored value.
			return UnityEngine.Random.Range( -10000000, 10000000 );
		}
		// The lottery stage's integer value indexes the slot's seed array, so each stage of one
		// boss always reads the same stored seed.
		return lotteryData.bossDropSeedArray[(int)lotteryID];
	}

	#endregion
}
