/*
 * Holds one saved snapshot of a dungeon run in a single object: floor position, timers, gold and
 * score, treasure and drop records, random seeds, BGM settings, player level figures, and
 * StatusSaveData for the player and for monsters. Every value is supplied once through one
 * positional constructor and afterwards only read through get-only properties; the class has no
 * setters and no other methods. Value-typed arguments are copied, but lists, dictionaries, arrays
 * and save objects are stored as the same references the caller passed. The builder and every
 * reader of the properties therefore share those instances, and changes made through either side
 * appear in the other.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ダンジョンセーブデータ.
/// </summary>
public class DungeonSaveData
{
	/// <summary>ダンジョンID.</summary>
	private string _dungeonID;
	/// <summary>ダンジョン名.</summary>
	private string _dungeonName;
	/// <summary>階数.</summary>
	private int _floorNo;
	/// <summary>特殊階数.</summary>
	private int _specialFloorNo;
	/// <summary>特殊フロアID.</summary>
	private string _specialFloorID;
	/// <summary>所要時間.</summary>
	private float _time;
	/// <summary>規定時間.</summary>
	private float _defaultTime;
	/// <summary>獲得ゴールド.</summary>
	private int _gold;
	/// <summary>スコア.</summary>
	private int _score;
	/// <summary>棺桶クリアキー.</summary>
	private string _coffinKey;
	/// <summary>最大ダメージ.</summary>
	private int _maxDamage;
	/// <summary>パーフェクトボーナスカウント.</summary>
	private int _perfectBonusCount;
	/// <summary>フロアタイプ.</summary>
	private MapLoader.eFloorType _floorType;
	/// <summary>フロアBGM名.</summary>
	private string _floorBgmName;
	/// <summary>フロアBGMピッチ.</summary>
	private float _floorBgmPitch;
	/// <summary>フロアブレイキングアイテムリスト.</summary>
	private Dictionary<string, UnbreakableItemInfo> _unbreakableItemInfoDictionary;
	/// <summary>1歩ごとにターンを要求する閾値</summary>
	private float _walkTurnPoint;
	/// <summary>現在フロアで募得したトレジャー情報リスト</summary>
	private List<AcquisitionTreasureInfo> _acquisitionTreasureInfoList;
	/// <summary>宝箱出現装備配</summary>
	private string[] _tresureEquipmentArray;
	/// <summary>宝箱出現装アイテム配</summary>
	private string[] _tresureItemArray;
	/// <summary>ボスバトルの宝箱出現装備の辞書</summary>
	private Dictionary<string, List<string>> _treasureEquipmentBossBattleDictionary;
	/// <summary>ボスバトルの宝箱出現アイテムの辞書</summary>
	private Dictionary<string, List<string>> _treasureItemBossBattleDictionary;
	/// <summary>読んだ看板ID群</summary>
	private List<string> _readFloorIDs;
	/// <summary>落とし穴を踏んだフロアインデックス群</summary>
	private List<int> _pitfallFloorIndexes;
	/// <summary>タッチ方向記録</summary>
	private Vector2[] _dragLineIndexes;
	/// <summary>マッピングデータ</summary>
	private FloorMapSaveData[] _floorMapData;
	/// <summary>フロア設計データ</summary>
	private FloorDesignSaveData _floorDesignSaveData;
	/// <summary>ダンジョンの壁更新有無.</summary>
	private bool _isActiveDungeonWall;
	/// <summary>ダンジョンの壁インデックス.</summary>
	private int _dungeonWallIndex;
	/// <summary>プレイヤーレベル.</summary>
	private int _level;
	/// <summary>プレイヤー経験値.</summary>
	private int _exp;
	/// <summary>ボーナスポイント.</summary>
	private int _bonusPoint;
	/// <summary>必殺技レベル.</summary>
	private int _specialPowerLevel;
	/// <summary>必殺技時間.</summary>
	private float _specialPowerTime;
	/// <summary>ドラッグによるプレイヤー経験値獲得量.</summary>
	private int _acquiredPlayerExp;
	/// <summary>現在プレイヤーのドラッグ列.</summary>
	private int _currentPlayerDragColum;
	/// <summary>蘇生ステートから復帰後実行するサブステート名.</summary>
	private string _resurrectSubStateName;
	/// <summary>コンティニュー状態.</summary>
	private bool _isContinue;
	/// <summary>ランダムシード.</summary>
	private int _randomSeed;
	/// <summary>アイテム落ち一歩ランダムシード（ドロップが存在するフロア）</summary>
	private int _randomSeedChargePlayer;
	/// <summary>アイテム落ち一歩ランダムシード（どのフロアでも1歩ごとに確定でランダム計算されるもの）</summary>
	private int _randomSeedContinue;
	/// <summary>フロアを開始したときのアニメーションを再生するか</summary>
	private bool _isPlayFloorStartAnimRequest;
	/// <summary>特殊ドロップ発動判定使用状態</summary>
	private bool _isUsedPako;
	/// <summary>かけらドロップ回数</summary>
	private int _specialDropKakeraCount;
	/// <summary>クイズ問題ID履歴辞書</summary>
	private Dictionary<string, List<int>> _quizIDHistoryDictionary;
	/// <summary>強制タイムカウント</summary>
	private bool _isForceStartTimeCount;
	/// <summary>ボスドロップ抽選データ配列</summary>
	private BossDropLotteryData[] _bossDropLotteryDataArray;
	/// <summary>モンスターロビーシード配列</summary>
	private int[] _createMonsterSeedArray;
	/// <summary>モンスターロビーシードインデックス</summary>
	private int _createMonsterSeedIndex;
	/// <summary>ゲリラロビー出現履歴</summary>
	private List<string> _guerrillaFloorIDHistoryList;
	/// <summary>コモンイベントフラグ切替之丞情報リスト</summary>
	private List<StackEventFlagInfo> _stackEventFlagInfoList;
	/// <summary>ラッキースペル中</summary>
	private bool _isLuckySpellMode;
	/// <summary>おにぎりドロップ回数</summary>
	private int _specialDropOnigiriCount;
	/// <summary>鍵ドロップ回数</summary>
	private int _specialDropDungeonKeyCount;
	/// <summary>倉庫券ドロップ回数</summary>
	private int _specialDropSoukoCount;
	/// <summary>カスタム鍵ドロップ回数辞書</summary>
	private Dictionary<string, int> _specialDropCustomDungeonKeyCountDictionary;
	/// <summary>フロアテーマ</summary>
	private int _currentFloorTheme;
	/// <summary>フロアサブテーマ</summary>
	private int _currentFloorSubTheme;
	/// <summary>フロアbgmをこのピッチで強制上書き</summary>
	private float _overwriteBGMPitch;
	/// <summary>スペシャルドロップ回数イベントアイテム辞書</summary>
	private Dictionary<string, int> _specialDropEventItemCountDictionary;
	/// <summary>ダンジョン報酬ランキングで実際に入手したフロア情報リスト</summary>
	private Dictionary<string, List<int>> _treasureIndexListDictionaryForDungeon;
	/// <summary>獲得したアイテム履歴</summary>
	private List<string> _acquiredItemHistoryList;
	/// <summary>暗闇残りターン数</summary>
	private int _darknessRestTurn;
	/// <summary>盗賊佐藤の元アイテム履歴の辞書</summary>
	private List<string> _thiefSatoOriginItemHistoryList;
	/// <summary>フロアの切り替え時に再生中の上書きBGMを含む配列</summary>
	private string[] _reservePlayedBGMArray;
	/// <summary>フロアスキル情報リスト</summary>
	private List<FloorSkillInfo> _floorSkillInfoList;
	/// <summary>一度できりのドロップ回収済み情報リスト</summary>
	private List<OnceDropItemInfo> _onceDropItemInfoList;
	/// <summary>追加挑戦中のミッションID</summary>
	private string _addChallengeMissionID;
	/// <summary>スキル強制リロードフロアかどうか</summary>
	private bool _isSkillReloadFloor;
	/// <summary>プレイヤーステータス</summary>
	private StatusSaveData _playerStatus;
	/// <summary>モンスターステータス辞書</summary>
	private Dictionary<string, StatusSaveData> _monsterStatusDictionary;

	/// <summary>ダンジョンID</summary>
	public string dungeonID			{ get { return _dungeonID; } }
	/// <summary>ダンジョン名</summary>
	public string dungeonName		{ get { return _dungeonName; } }
	/// <summary>階数</summary>
	public int floorNo				{ get { return _floorNo; } }
	/// <summary>特殊階数</summary>
	public int specialFloorNo			{ get { return _specialFloorNo; } }
	/// <summary>特殊フロアID</summary>
	public string specialFloorID			{ get { return _specialFloorID; } }
	/// <summary>所要時間</summary>
	public float time					{ get { return _time; } }
	/// <summary>規定時間</summary>
	public float defaultTime			{ get { return _defaultTime; } }
	/// <summary>獲得ゴールド</summary>
	public int gold					{ get { return _gold; } }
	/// <summary>スコア</summary>
	public int score					{ get { return _score; } }
	/// <summary>棺桶クリアキー</summary>
	public string coffinKey			{ get { return _coffinKey; } }
	/// <summary>最大ダメージ</summary>
	public int maxDamage				{ get { return _maxDamage; } }
	/// <summary>パーフェクトボーナスカウント</summary>
	public int perfectBonusCount		{ get { return _perfectBonusCount; } }
	/// <summary>フロアタイプ</summary>
	public MapLoader.eFloorType floorType	{ get { return _floorType; } }
	/// <summary>フロアBGM名</summary>
	public string floorBgmName		{ get { return _floorBgmName; } }
	/// <summary>フロアBGMピッチ</summary>
	public float floorBgmPitch			{ get { return _floorBgmPitch; } }
	/// <summary>フロアブレイキングアイテムリスト</summary>
	public Dictionary<string, UnbreakableItemInfo> unbreakableItemInfoDictionary	{ get { return _unbreakableItemInfoDictionary; } }
	/// <summary>1歩ごとにターンを要求する閾値</summary>
	public float walkTurnPoint			{ get { return _walkTurnPoint; } }
	/// <summary>現在フロアで募得したトレジャー情報リスト</summary>
	public List<AcquisitionTreasureInfo> acquisitionTreasureInfoList	{ get { return _acquisitionTreasureInfoList; } }
	/// <summary>宝箱出現装備配</summary>
	public string[] tresureEquipmentArray		{ get { return _tresureEquipmentArray; } }
	/// <summary>宝箱出現装アイテム配</summary>
	public string[] tresureItemArray		{ get { return _tresureItemArray; } }
	/// <summary>ボスバトルの宝箱出現装備の辞書</summary>
	public Dictionary<string, List<string>> treasureEquipmentBossBattleDictionary	{ get { return _treasureEquipmentBossBattleDictionary; } }
	/// <summary>ボスバトルの宝箱出現アイテムの辞書</summary>
	public Dictionary<string, List<string>> treasureItemBossBattleDictionary	{ get { return _treasureItemBossBattleDictionary; } }
	/// <summary>読んだ看板ID群</summary>
	public List<string> readFloorIDs			{ get { return _readFloorIDs; } }
	/// <summary>落とし穴を踏んだフロアインデックス群</summary>
	public List<int> pitfallFloorIndexes		{ get { return _pitfallFloorIndexes; } }
	/// <summary>タッチ方向記録</summary>
	public Vector2[] dragLineIndexes	{ get { return _dragLineIndexes; } }
	/// <summary>マッピングデータ</summary>
	public FloorMapSaveData[] floorMapData	{ get { return _floorMapData; } }
	/// <summary>フロア設計データ</summary>
	public FloorDesignSaveData floorDesignSaveData		{ get { return _floorDesignSaveData; } }
	/// <summary>ダンジョンの壁更新有無</summary>
	public bool isActiveDungeonWall		{ get { return _isActiveDungeonWall; } }
	/// <summary>ダンジョンの壁インデックス</summary>
	public int dungeonWallIndex			{ get { return _dungeonWallIndex; } }
	/// <summary>プレイヤーレベル</summary>
	public int level				{ get { return _level; } }
	/// <summary>プレイヤー経験値</summary>
	public int exp					{ get { return _exp; } }
	/// <summary>ボーナスポイント</summary>
	public int bonusPoint			{ get { return _bonusPoint; } }
	/// <summary>必殺技レベル</summary>
	public int specialPowerLevel		{ get { return _specialPowerLevel; } }
	/// <summary>必殺技時間</summary>
	public float specialPowerTime		{ get { return _specialPowerTime; } }
	/// <summary>ドラッグによるプレイヤー経験値獲得量</summary>
	public int acquiredPlayerExp		{ get { return _acquiredPlayerExp; } }
	/// <summary>現在プレイヤーのドラッグ列</summary>
	public int currentPlayerDragColum	{ get { return _currentPlayerDragColum; } }
	/// <summary>ランダムシード</summary>
	public int randomSeed				{ get { return _randomSeed; } }
	/// <summary>アイテム落ち一歩ランダムシード（ドロップが存在するフロア）</summary>
	public int randomSeedChargePlayer{ get { return _randomSeedChargePlayer; } }
	/// <summary>アイテム落ち一歩ランダムシード（どのフロアでも1歩ごとに確定でランダム計算されるもの）</summary>
	public int randomSeedContinue{ get { return _randomSeedContinue; } }
	/// <summary>フロアを開始したときのアニメーションを再生するか</summary>
	public bool isPlayFloorStartAnimRequest	{ get { return _isPlayFloorStartAnimRequest; } }
	/// <summary>特殊ドロップ発動判定使用状態</summary>
	public bool isUsedPako			{ get { return _isUsedPako; } }
	/// <summary>かけらドロップ回数</summary>
	public int specialDropKakeraCount		{ get { return _specialDropKakeraCount; } }
	/// <summary>クイズ問題ID履歴辞書</summary>
	public Dictionary<string, List<int>> quizIDHistoryDictionary			{ get { return _quizIDHistoryDictionary; } }
	/// <summary>強制タイムカウント</summary>
	public bool isForceStartTimeCount	{ get { return _isForceStartTimeCount; } }
	/// <summary>ボスドロップ抽選データ配列</summary>
	public BossDropLotteryData[] bossDropLotteryDataArray	{ get { return _bossDropLotteryDataArray; } }
	/// <summary>モンスターロビーシード配列</summary>
	public int[] createMonsterSeedArray		{ get { return _createMonsterSeedArray; } }
	/// <summary>モンスターロビーシードインデックス</summary>
	public int createMonsterSeedIndex	{ get { return _createMonsterSeedIndex; } }
	/// <summary>ゲリラロビー出現履歴</summary>
	public List<string> guerrillaFloorIDHistoryList	{ get { return _guerrillaFloorIDHistoryList; } }
	/// <summary>コモンイベントフラグ切替之丞情報リスト</summary>
	public List<StackEventFlagInfo> stackEventFlagInfoList	{ get { return _stackEventFlagInfoList; } }
	/// <summary>ラッキースペル中</summary>
	public bool isLuckySpellMode		{ get { return _isLuckySpellMode; } }
	/// <summary>おにぎりドロップ回数</summary>
	public int specialDropOnigiriCount		{ get { return _specialDropOnigiriCount; } }
	/// <summary>鍵ドロップ回数</summary>
	public int specialDropDungeonKeyCount		{ get { return _specialDropDungeonKeyCount; } }
	/// <summary>倉庫券ドロップ回数</summary>
	public int specialDropSoukoCount		{ get { return _specialDropSoukoCount; } }
	/// <summary>カスタム鍵ドロップ回数辞書</summary>
	public Dictionary<string, int> specialDropCustomDungeonKeyCountDictionary		{ get { return _specialDropCustomDungeonKeyCountDictionary; } }
	/// <summary>フロアテーマ</summary>
	public int currentFloorTheme		{ get { return _currentFloorTheme; } }
	/// <summary>フロアサブテーマ</summary>
	public int currentFloorSubTheme		{ get { return _currentFloorSubTheme; } }
	/// <summary>フロアbgmをこのピッチで強制上書き</summary>
	public float overwriteBGMPitch		{ get { return _overwriteBGMPitch; } }
	/// <summary>スペシャルドロップ回数イベントアイテム辞書</summary>
	public Dictionary<string, int> specialDropEventItemCountDictionary		{ get { return _specialDropEventItemCountDictionary; } }
	/// <summary>ダンジョン報酬ランキングで実際に入手したフロア情報リスト</summary>
	public Dictionary<string, List<int>> treasureIndexListDictionaryForDungeon		{ get { return _treasureIndexListDictionaryForDungeon; } }
	/// <summary>獲得したアイテム履歴</summary>
	public List<string> acquiredItemHistoryList		{ get { return _acquiredItemHistoryList; } }
	/// <summary>暗闇残りターン数</summary>
	public int darknessRestTurn		{ get { return _darknessRestTurn; } }
	/// <summary>盗賊佐藤の元アイテム履歴の辞書</summary>
	public List<string> thiefSatoOriginItemHisotyrList		{ get { return _thiefSatoOriginItemHistoryList; } }
	/// <summary>フロアの切り替え時に再生中の上書きBGMを含む配列</summary>
	public string[] reservePlayedBGMArray		{ get { return _reservePlayedBGMArray; } }
	/// <summary>フロアスキル情報リスト</summary>
	public List<FloorSkillInfo> floorSkillInfoList	{ get { return _floorSkillInfoList; } }
	/// <summary>一度できりのドロップ回収済み情報リスト</summary>
	public List<OnceDropItemInfo> onceDropItemInfoList		{ get { return _onceDropItemInfoList; } }
	/// <summary>追加挑戦中のミッションID</summary>
	public string addChallengeMissionID		{ get { return _addChallengeMissionID; } }
	/// <summary>スキル強制リロードフロアかどうか</summary>
	public bool isSkillReloadFloor		{ get { return _isSkillReloadFloor; } }
	/// <summary>蘇生ステートから復帰後実行するサブステート名</summary>
	public string resurrectSubStateName	{ get { return _resurrectSubStateName; } }
	/// <summary>コンティニュー状態</summary>
	public bool isContinue				{ get { return _isContinue; } }
	/// <summary>プレイヤーステータス</summary>
	public StatusSaveData playerStatus	{ get { return _playerStatus; } }
	/// <summary>モンスターステータス辞書</summary>
	public Dictionary<string, StatusSaveData> monsterStatusDictionary	{ get { return _monsterStatusDictionary; } }

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="did">ダンジョンID</param>
	/// <param name="dn">ダンジョン名</param>
	/// <param name="fno">階数</param>
	/// <param name="sfno">特殊階数</param>
	/// <param name="sfid">特殊フロアID</param>
	/// <param name="t">所要時間</param>
	/// <param name="det">規定時間</param>
	/// <param name="gld">獲得ゴールド</param>
	/// <param name="scr">スコア</param>
	/// <param name="cky">棺桶クリアキー</param>
	/// <param name="mdg">最大ダメージ</param>
	/// <param name="pbc">パーフェクトボーナスカウント</param>
	/// <param name="ftp">フロアタイプ</param>
	/// <param name="fbn">フロアBGM名</param>
	/// <param name="fbp">フロアBGMピッチ</param>
	/// <param name="uii">フロアブレイキングアイテムリスト</param>
	/// <param name="wtp">1歩ごとにターンを要求する閾値</param>
	/// <param name="til">現在フロアで募得したトレジャー情報リスト</param>
	/// <param name="tea">宝箱出現装備配列</param>
	/// <param name="tia">宝箱出現アイテム配列</param>
	/// <param name="tebd">ボスバトルの宝箱出現装備の辞書</param>
	/// <param name="tibd">ボスバトルの宝箱出現アイテムの辞書</param>
	/// <param name="fil">読んだ看板ID群</param>
	/// <param name="pfl">落とし穴を踏んだフロアインデックス群</param>
	/// <param name="dli">タッチ方向記録</param>
	/// <param name="fmd">マッピングデータ</param>
	/// <param name="fdd">フロア設計データ</param>
	/// <param name="adw">ダンジョンの壁更新有無</param>
	/// <param name="wid">ダンジョンの壁インデックス</param>
	/// <param name="lv">プレイヤーレベル</param>
	/// <param name="ex">プレイヤー経験値</param>
	/// <param name="bp">ボーナスポイント</param>
	/// <param name="spl">必殺技レベル</param>
	/// <param name="spt">必殺技時間</param>
	/// <param name="ape">ドラッグによるプレイヤー経験値獲得量.</param>
	/// <param name="pdc">現在プレイヤーのドラッグ列.</param>
	/// <param name="rsn">蘇生ステートから復帰後実行するサブステート名</param>
	/// <param name="ic">コンティニュー状態</param>
	/// <param name="rsd">ランダムシード</param>
	/// <param name="rsdcp">アイテム落ち一歩ランダムシード（ドロップが存在するフロア）</param>
	/// <param name="rsdct">アイテム落ち一歩ランダムシード（どのフロアでも1歩ごとに確定でランダム計算されるもの）</param>
	/// <param name="ifr">フロアを開始したときのアニメーションを再生するか</param>
	/// <param name="iup">特殊ドロップ発動判定使用状態</param>
	/// <param name="kakera">かけらドロップ回数</param>
	/// <param name="quiz">クイズIDの履歴辞書</param>
	/// <param name="fstc">強制タイムカウント</param>
	/// <param name="bdld">ボスドロップ抽選データ配列</param>
	/// <param name="cmsa">モンスターロビーシード配列</param>
	/// <param name="cmsi">モンスターロビーシードインデックス</param>
	/// <param name="gfil">ゲリラロビー出現履歴</param>
	/// <param name="seil">コモンイベントフラグ切替之丞情報リスト</param>
	/// <param name="ils">ラッキースペル中</param>
	/// <param name="onigiri">おにぎりドロップ回数</param>
	/// <param name="dkey">鍵ドロップ回数</param>
	/// <param name="soko">倉庫券ドロップ回数</param>
	/// <param name="dkeydict">ダンジョン鍵ドロップ回数辞書</param>
	/// <param name="fth">フロアテーマ</param>
	/// <param name="fsth">フロアサブテーマ</param>
	/// <param name="owbp">フロアbgmをこのピッチで強制上書き</param>
	/// <param name="evItemdict">スペシャルドロップ回数イベントアイテム辞書</param>
	/// <param name="tiListDict">ダンジョン報酬ランキングで実際に入手したフロア情報リスト</param>
	/// <param name="ahList">獲得したアイテム履歴</param>
	/// <param name="dt">暗闇残りターン数</param>
	/// <param name="thList">盗賊佐藤の元アイテム履歴リスト</param>
	/// <param name="rpbArray">フロア切り替え時に再生中の上書きBGMを含む配列</param>
	/// <param name="fsiList">フロアスキル情報リスト</param>
	/// <param name="odiList">一度きりのドロップを回収したリスト</param>
	/// <param name="acmId">追加挑戦中のミッションID</param>
	/// <param name="isrf">スキル強制リロードフロアかどうか</param>
	/// <param name="ps">プレイヤーステータス</param>
	/// <param name="msd">モンスターステータス辞書</param>
	public DungeonSaveData(string did, string dn, int fno, int sfno, string sfid, float t, float det, int gld, int scr, string cky,
						   int mdg, int pbc, MapLoader.eFloorType ftp, string fbn, float fbp, Dictionary<string, UnbreakableItemInfo> uii, float wtp, List<AcquisitionTreasureInfo> til,
						   string[] tea, string[] tia, Dictionary<string, List<string>> tebd, Dictionary<string, List<string>> tibd, List<string> fil, List<int> pfl,
						   Vector2[] dli, FloorMapSaveData[] fmd, FloorDesignSaveData fdd, bool adw, int wid, int lv, int ex, int bp, int spl, float spt, int ape, int pdc, 
						   string rsn, bool ic, int rsd, int rsdcp, int rsdct, bool ifr, bool iup, int kakera, Dictionary<string, List<int>> quiz, bool fstc, BossDropLotteryData[] bdld, 
						   int[] cmsa, int cmsi, List<string> gfil, List<StackEventFlagInfo> seil, bool ils, int onigiri, int dkey, int soko, Dictionary<string, int> dkeydict, 
						   int fth, int fsth, float owbp, Dictionary<string, int> evItemdict, Dictionary<string, List<int>> tiListDict, List<string> ahList, int dt, List<string> thList, 
						   string[] rpbArray, List<FloorSkillInfo> fsiList, List<OnceDropItemInfo> odiList, string acmId, bool isrf, StatusSaveData ps, Dictionary<string, StatusSaveData> msd)
	{
		// Each argument is stored exactly as passed, in the order the parameters are declared.
		// There is no null check, range check or default, so a null collection or an out-of-range
		// number given here is what the matching property later returns.
		_dungeonID = did;
		_dungeonName = dn;
		// fno and sfno are adjacent ints, as are many later parameters. Because the call is
		// positional, swapping two same-typed arguments compiles without complaint and shows up
		// only as wrong saved data.
		_floorNo = fno;
		_specialFloorNo = sfno;
		_specialFloorID = sfid;
		// t and det are both floats kept in separate fields; nothing here compares them or
		// requires one to stay below the other.
		_time = t;
		_defaultTime = det;
		_gold = gld;
		_score = scr;
		// The key string is kept as given, so null or empty values pass straight through to
		// coffinKey.
		_coffinKey = cky;
		_maxDamage = mdg;
		_perfectBonusCount = pbc;
		// The floor type is an enum and is copied by value, so later changes to the caller's
		// variable do not reach this field.
		_floorType = ftp;
		_floorBgmName = fbn;
		_floorBgmPitch = fbp;
		// From here on, dictionaries, lists and arrays keep the caller's reference rather than a
		// copy. Adding to uii after construction, or to the dictionary returned by
		// unbreakableItemInfoDictionary, changes this saved object as well.
		_unbreakableItemInfoDictionary = uii;
		_walkTurnPoint = wtp;
		// The treasure list is shared in the same way. It may be empty or null, and duplicate
		// entries are kept because nothing here filters them.
		_acquisitionTreasureInfoList = til;
		// tea and tia are both string[] and sit side by side, so the compiler cannot catch the
		// equipment and item arguments being given in the wrong order.
		_tresureEquipmentArray = tea;
		_tresureItemArray = tia;
		// tebd and tibd share the type Dictionary<string, List<string>> and are open to the same
		// silent swap. Their inner lists are references too, so the getters expose the data to
		// change at two levels.
		_treasureEquipmentBossBattleDictionary = tebd;
		_treasureItemBossBattleDictionary = tibd;
		// fil holds string IDs and pfl holds int floor indexes. Both are kept by reference with no
		// deduplication, so an ID or index added twice stays twice.
		_readFloorIDs = fil;
		_pitfallFloorIndexes = pfl;
		// Vector2 is a struct, but the array that holds them is a reference. Writing to an element
		// through dragLineIndexes therefore alters the stored record.
		_dragLineIndexes = dli;
		// fmd is an array of per-floor save objects and fdd is a single save object. Both are kept
		// by reference, so later edits made through another holder are visible when this save is
		// read.
		_floorMapData = fmd;
		_floorDesignSaveData = fdd;
		// The wall flag and wall index are stored independently. The index is kept even when adw
		// is false, so a reader needing both has to look at the flag itself.
		_isActiveDungeonWall = adw;
		_dungeonWallIndex = wid;
		// lv, ex, bp and spl are consecutive ints, followed by spt as a float and then ape and pdc
		// as ints. Only the argument order keeps level, experience, bonus points and the
		// special-power values apart.
		_level = lv;
		_exp = ex;
		_bonusPoint = bp;
		_specialPowerLevel = spl;
		_specialPowerTime = spt;
		_acquiredPlayerExp = ape;
		_currentPlayerDragColum = pdc;
		// rsn and ic follow pdc here, but their properties are declared near the end of the
		// property list. Constructor order, field order and property order do not all match, so
		// each must be checked on its own when adding a value.
		_resurrectSubStateName = rsn;
		_isContinue = ic;
		// Three seeds are kept in separate fields rather than combined. Because they arrive as
		// three consecutive ints, exchanging two of them in the call compiles without warning.
		_randomSeed = rsd;
		_randomSeedChargePlayer = rsdcp;
		_randomSeedContinue = rsdct;
		_isPlayFloorStartAnimRequest = ifr;
		// The two flags ifr and iup are adjacent bools; like the ints, they can be swapped
		// positionally without a compile error.
		_isUsedPako = iup;
		_specialDropKakeraCount = kakera;
		// quiz and tiListDict below share the type Dictionary<string, List<int>>, and dkeydict and
		// evItemdict share Dictionary<string, int>. These pairs are also open to silent swaps, and
		// their inner lists are shared references.
		_quizIDHistoryDictionary = quiz;
		_isForceStartTimeCount = fstc;
		// The lottery data array is shared, not copied. A null or empty array is stored unchanged.
		_bossDropLotteryDataArray = bdld;
		// The seed array and its index are stored independently. Nothing here checks that cmsa is
		// non-null or that cmsi lies within its length; for an array of 5 seeds, an index of 5
		// would be kept unchanged.
		_createMonsterSeedArray = cmsa;
		_createMonsterSeedIndex = cmsi;
		// gfil, ahList and thList are all List<string>, so the history lists can be mixed up in
		// the call without a compile error.
		_guerrillaFloorIDHistoryList = gfil;
		_stackEventFlagInfoList = seil;
		_isLuckySpellMode = ils;
		// onigiri, dkey and soko are consecutive int drop counts. Per-ID key counts live
		// separately in dkeydict, and no total across them is computed or checked here.
		_specialDropOnigiriCount = onigiri;
		_specialDropDungeonKeyCount = dkey;
		_specialDropSoukoCount = soko;
		_specialDropCustomDungeonKeyCountDictionary = dkeydict;
		// The theme and sub-theme are plain ints stored without any range check.
		_currentFloorTheme = fth;
		_currentFloorSubTheme = fsth;
		// The override pitch is stored apart from _floorBgmPitch, so both the floor's pitch and
		// the override survive in the save. The constructor does not choose between them or
		// combine them.
		_overwriteBGMPitch = owbp;
		_specialDropEventItemCountDictionary = evItemdict;
		_treasureIndexListDictionaryForDungeon = tiListDict;
		_acquiredItemHistoryList = ahList;
		// The remaining darkness turn count is stored as given; zero or negative values are not
		// clamped.
		_darknessRestTurn = dt;
		_thiefSatoOriginItemHistoryList = thList;
		// rpbArray keeps the caller's array, so replacing its elements after construction changes
		// the saved set of BGM names.
		_reservePlayedBGMArray = rpbArray;
		_floorSkillInfoList = fsiList;
		// The once-only drop list is shared, so entries added to it later count as already
		// collected when this save is read.
		_onceDropItemInfoList = odiList;
		_addChallengeMissionID = acmId;
		_isSkillReloadFloor = isrf;
		// ps is the single StatusSaveData for the player, and msd maps string keys to one
		// StatusSaveData each. Those objects have public fields and are shared, so editing them
		// through playerStatus or monsterStatusDictionary changes this save in place.
		_playerStatus = ps;
		_monsterStatusDictionary = msd;
	}
}
