/*
 * Status of one monster placed on a floor, built from MonsterMasterData looked up by monster ID.
 * The constructor copies stats, resistances and flags, computes the normal and special drops once,
 * and loads the AI's Lua functions. Many read-only properties forward straight to the master data.
 * Later code can overwrite the drops, track which boss-drop lotteries have run, derive growth
 * animations from a dragged-column count, and ask the AI for skill names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲーム中のモンスターのステータスクラス（フロアに配置された1体分）
/// </summary>
public class GameEnemyStatus : GameBaseStatus
{
	/// <summary>ボスドロップ抽選の段階</summary>
	public enum eBossDropLottery
	{
		First,
		CrisisPlayer,
		Second,
		Third,
	}

	/// <summary>成長段階の最大インデックス（Idle_Grow1～Idle_Grow4）</summary>
	private const int MAX_GROW_UP_INDEX = 3;
	/// <summary>何列ドラッグするごとに成長するか（モンスターのLuaがユニークデータに設定する）</summary>
	private const string GROW_UP_INTERVAL_KEY = "GrowUpInterval";

	private string				_floorMonsterID;
	private MonsterMasterData	_master;
	private AIFunctionsData		_aiFunctions;
	private MonsterView.eAnim	_battleIdleAnim;
	private MonsterDropInfo		_dropInfo;
	private MonsterDropInfo		_specialDropInfo;
	private List<BossBattleDropInfo>	_luckySpellBossDropItemInfoList;
	/// <summary>
	/// A missing key reads as false through GetBossDropLotteryAlreadyFlag, so a new instance counts
	/// as having run no lottery.
	/// </summary>
	private Dictionary<eBossDropLottery, bool>	_bossDropLotteryAlreadyFlagDictionary = new Dictionary<eBossDropLottery, bool>();

	/// <summary>ボスドロップを強制するか</summary>
	public bool isForceBossDropItem;
	/// <summary>ラッキーの呪文の対象か</summary>
	public bool isLuckySpellMode;
	/// <summary>カウントダウン行動が有効か</summary>
	public bool isEnableCountdown = true;

	public string floorMonsterID				{ get { return _floorMonsterID; } }
	public MonsterView.eAnim battleIdleAnim		{ get { return _battleIdleAnim; } }
	public MonsterDropInfo dropInfo				{ get { return _dropInfo; } }
	public MonsterDropInfo specialDropInfo		{ get { return _specialDropInfo; } }
	public List<BossBattleDropInfo> luckySpellBossDropItemInfoList	{ get { return _luckySpellBossDropItemInfoList; } }

	// マスターデータの値
	public string description				{ get { return _master.GetLocalizedDescription(); } }
	/// <summary>
	/// These read _master on every access, so they reflect the master object and not a snapshot
	/// taken at construction.
	/// </summary>
	public int beatExp						{ get { return _master.beatExp; } }
	public bool isEndPoint					{ get { return _master.isEndPoint; } }
	public bool isEnableEndPenalty			{ get { return _master.isEnableEndPenalty; } }
	public bool isTakeoverStatus			{ get { return _master.isTakeoverStatus; } }
	public bool isOnMoveEventTriger			{ get { return _master.isOnMoveEventTriger; } }
	public MonsterMasterData.eMonsterSize monsterSize	{ get { return _master.monsterSize; } }
	public MonsterMasterData.eHPBarSize hpBarSize		{ get { return _master.hpBarSize; } }
	public string deadEffectPass			{ get { return _master.deadEffectPass; } }
	public float attackInterval				{ get { return _master.attackInterval; } }
	public string mimicryName				{ get { return _master.GetLocalizedMimicryName(); } }
	public string mimicryDescription		{ get { return _master.GetLocalizedMimicryDescription(); } }
	public string hitofudeSEName			{ get { return _master.hitofudeSEName; } }
	public string attackSEName				{ get { return _master.attackSEName; } }
	public int attackSECount				{ get { return _master.attackSECount; } }
	public string attackAfterSEName			{ get { return _master.attackAfterSEName; } }
	public string deadSEName				{ get { return _master.deadSEName; } }
	public string beatEventID				{ get { return _master.beatEventID; } }
	public string rescueEventID				{ get { return _master.rescueEventID; } }
	public string[] specialDropKeyArray		{ get { return _master.specialDropKeyArray; } }
	public bool hasBossDropItem				{ get { return _master.HasBossDropItem(); } }

	/// <summary>
	/// コンストラクタ。マスターデータから能力値と耐性を写し、ドロップを抽選する。
	/// </summary>
	/// <param name="mID">モンスターID</param>
	/// <param name="fID">フロアモンスターID</param>
	public GameEnemyStatus( string mID, string fID ) : base()
	{
		_monsterID = mID;
		_floorMonsterID = fID;
		_floorUniqueID = fID;
		_battleIdleAnim = MonsterView.eAnim.Idle;

		// _master must be set before anything else, because nearly every property and method below
		// reads through it.
		_master = MonsterMasterManager.GetInstance().GetMasterData( mID );
		_name = _master.GetLocalizedName();
		_hp = _master.hp;
		_atk = _master.atk;
		_def = _master.def;
		_speed = _master.speed;
		_accuracy = _master.accuracy;
		_luck = _master.luck;
		_guard = _master.guard;
		_magic = _master.magic;
		// Current HP starts full, equal to the master HP.
		_currentHP = _hp;
		_type = _master.type;
		_subType = _master.subType;
		_weakPhaseChanges = _master.weakPhaseChanges;
		_invalidPhaseChanges = _master.invalidPhaseChanges;
		_weakSkillTag = _master.weakSkillTag;
		_invalidSkillTag = _master.invalidSkillTag;
		_weakElements = _master.weakElements;
		_invalidElements = _master.invalidElements;
		_isObstacle = _master.isObstacle;
		_isEnableDeath = _master.isEnableDeath;
		_metamorphosisTag = _master.metamorphosisTag;
		_scaleRate = _master.scaleRate;

		// Only a name that matches an eAnim member exactly replaces the default Idle. An empty or
		// unknown string keeps Idle instead of reaching Enum.Parse, which would throw.
		if( !string.IsNullOrEmpty( _master.battleIdleAnim ) && Enum.IsDefined( typeof( MonsterView.eAnim ), _master.battleIdleAnim ) )
		{
			_battleIdleAnim = (MonsterView.eAnim)Enum.Parse( typeof( MonsterView.eAnim ), _master.battleIdleAnim );
		}

		// Drops are computed once here, so dropInfo keeps returning the same result until a setter
		// replaces it.
		_dropInfo = _master.CalculateDropInfo();
		_specialDropInfo = _master.CalculateSpecialDropInfo();
		_luckySpellBossDropItemInfoList = _master.luckySpellBossDropItemInfoList;

		// A monster without a monsterAI name keeps _aiFunctions null, and every GetOn… method then
		// returns null.
		if( HasAI() )
		{
			_aiFunctions = AIMasterManager.GetInstance().GetFunctionData( _master.monsterAI );
		}
	}

	#region ドロップ

	public void SetDropInfo( MonsterDropInfo info )
	{
		_dropInfo = info;
	}

	/// <summary>
	/// Builds a fresh drop object instead of editing the current one, so the other fields of the
	/// previous drop are discarded.
	/// </summary>
	public void SetDropInfo( MonsterDropInfo.eDropType type, string value, int useCount )
	{
		_dropInfo = new MonsterDropInfo();
		_dropInfo.dropType = type;
		_dropInfo.dropValue = value;
		_dropInfo.useCount = useCount;
	}

	/// <summary>盗んだゴールドをドロップとして持たせる</summary>
	public void SetDropGoldInfo( int gold )
	{
		if( _dropInfo == null ) _dropInfo = new MonsterDropInfo( "None" );
		// A negative amount counts as 0 before adding. Example: dropGold -1 plus 30 stolen gives
		// 30, and a second theft of 20 then gives 50.
		_dropInfo.dropGold = Mathf.Max( _dropInfo.dropGold, 0 ) + gold;
	}

	public void ResetDropInfo()
	{
		// Resetting replaces the drop instead of nulling it, so dropInfo stays non-null
		// afterwards.
		_dropInfo = new MonsterDropInfo( "None" );
	}

	public void SetSpecialDropInfo( MonsterDropInfo info )
	{
		_specialDropInfo = info;
	}

	public void SetLuckySpellBossDropItemInfoList( List<BossBattleDropInfo> infoList )
	{
		_luckySpellBossDropItemInfoList = infoList;
	}

	public bool GetBossDropLotteryAlreadyFlag( eBossDropLottery lottery )
	{
		bool flag;
		return _bossDropLotteryAlreadyFlagDictionary.TryGetValue( lottery, out flag ) && flag;
	}

	public void SetBossDropLotteryAlreadyFlag( eBossDropLottery lottery, bool flag )
	{
		// The indexer adds or overwrites, so setting the same stage twice never throws.
		_bossDropLotteryAlreadyFlagDictionary[lottery] = flag;
	}

	public void SetBossDropLotteryAlreadyFlagDictionary( Dictionary<eBossDropLottery, bool> dictionary )
	{
		// Copies the given dictionary so later changes by the caller do not reach this monster;
		// null clears every flag.
		_bossDropLotteryAlreadyFlagDictionary = dictionary == null ? new Dictionary<eBossDropLottery, bool>() : new Dictionary<eBossDropLottery, bool>( dictionary );
	}

	/// <summary>ボスドロップ抽選を全段階行い終えたか</summary>
	/// <param name="isIgnoreCrisisPlayer">プレイヤー瀕死時の抽選は数えない</param>
	public bool IsCompleteBossDropLottery( bool isIgnoreCrisisPlayer )
	{
		// Every enum member is required, including any stage added later. Example: First, Second
		// and Third done with CrisisPlayer not done gives false, unless isIgnoreCrisisPlayer is
		// true.
		foreach( eBossDropLottery lottery in Enum.GetValues( typeof( eBossDropLottery ) ) )
		{
			if( isIgnoreCrisisPlayer && lottery == eBossDropLottery.CrisisPlayer ) continue;
			if( !GetBossDropLotteryAlreadyFlag( lottery ) ) return false;
		}
		return true;
	}

	#endregion

	#region 成長

	private int GetGrowUpInterval()
	{
		// Reads the GrowUpInterval entry from the monster's unique data. A value of 0 or less
		// means the monster does not grow.
		return GetUniqueDataDictionaryIntValue( GROW_UP_INTERVAL_KEY );
	}

	public bool IsGrowUpMonster()
	{
		return GetGrowUpInterval() > 0;
	}

	public int GetMaxGrowUpIndex()
	{
		return MAX_GROW_UP_INDEX;
	}

	/// <summary>ドラッグ列数からの成長段階（0～最大）</summary>
	public int CalculateGrowUpIndex( int count )
	{
		int interval = GetGrowUpInterval();
		if( interval <= 0 ) return 0;
		// Example: with interval 5, 12 dragged columns give index 2. 40 columns would give 8,
		// which is clamped to MAX_GROW_UP_INDEX (3). A negative count is clamped to 0.
		return Mathf.Clamp( count / interval, 0, MAX_GROW_UP_INDEX );
	}

	public MonsterView.eAnim CalculateGrowUpIdleAnimation( int count )
	{
		// Relies on Idle_Grow1 to Idle_Grow4 being consecutive in eAnim; index 0 maps to
		// Idle_Grow1.
		return (MonsterView.eAnim)( (int)MonsterView.eAnim.Idle_Grow1 + CalculateGrowUpIndex( count ) );
	}

	/// <summary>再生中の成長アニメ。成長アニメでなければNone</summary>
	public MonsterView.eAnim CalculateGrowUpAnimation( MonsterView.eAnim currentAnim )
	{
		// Relies on Grow1 to Grow3 being consecutive; any value outside that range counts as no
		// growth animation.
		if( (int)currentAnim >= (int)MonsterView.eAnim.Grow1 && (int)currentAnim <= (int)MonsterView.eAnim.Grow3 ) return currentAnim;
		return MonsterView.eAnim.None;
	}

	/// <summary>到達すべき成長アニメ。変化が無ければNone</summary>
	public MonsterView.eAnim CalculateNextGrowUpAnimation( int count, MonsterView.eAnim currentAnim )
	{
		int index = CalculateGrowUpIndex( count );
		// Index 0 has no growth animation, and index n maps to the nth Grow animation, e.g. index
		// 2 gives Grow2. None is returned when that animation is already current, so the same
		// growth is not played twice.
		MonsterView.eAnim nextAnim = index <= 0 ? MonsterView.eAnim.None : (MonsterView.eAnim)( (int)MonsterView.eAnim.Grow1 + index - 1 );
		if( nextAnim == CalculateGrowUpAnimation( currentAnim ) ) return MonsterView.eAnim.None;
		return nextAnim;
	}

	/// <summary>成長モンスターは成長段階のダメージアニメに置き換える</summary>
	public MonsterView.eAnim GetReplaceDamageAnimation( MonsterView.eAnim anim, int count )
	{
		if( !IsGrowUpMonster() ) return anim;
		// Uses the same 0 to 3 index as the idle animation, counted from Damage_Grow1. A monster
		// that does not grow gets anim back unchanged.
		return (MonsterView.eAnim)( (int)MonsterView.eAnim.Damage_Grow1 + CalculateGrowUpIndex( count ) );
	}

	/// <summary>成長モンスターは成長段階の死亡アニメに置き換える</summary>
	public MonsterView.eAnim GetReplaceDieAnimation( MonsterView.eAnim anim, int count )
	{
		if( !IsGrowUpMonster() ) return anim;
		// The same mapping, counted from Die_Grow1.
		return (MonsterView.eAnim)( (int)MonsterView.eAnim.Die_Grow1 + CalculateGrowUpIndex( count ) );
	}

	#endregion

	#region AI

	public bool HasAI()
	{
		return !string.IsNullOrEmpty( _master.monsterAI );
	}

	/// <summary>AIのLua関数を呼び、返されたスキル名を返す（関数が無ければnull）</summary>
	private string CallAIFunction( SLua.LuaFunction function )
	{
		if( function == null ) return null;
		// The Lua function receives the floor monster ID. A result that is not a string, such as
		// nil or a number, becomes null.
		object result = function.call( _floorMonsterID );
		return result as string;
	}

	/// <summary>
	/// Each hook returns null both when the monster has no AI and when that Lua function is absent.
	/// </summary>
	public string GetOnLoadSkillName()				{ return _aiFunctions == null ? null : CallAIFunction( _aiFunctions.onLoadFunction ); }
	public string GetOnStartSkillName()				{ return _aiFunctions == null ? null : CallAIFunction( _aiFunctions.onStartFunction ); }
	public string GetOnMoveSkillName()				{ return _aiFunctions == null ? null : CallAIFunction( _aiFunctions.onMoveFunction ); }
	public string GetOnAttackSkillName()			{ return _aiFunctions == null ? null : CallAIFunction( _aiFunctions.onAttackFunction ); }
	public string GetOnHitSkillName()				{ return _aiFunctions == null ? null : CallAIFunction( _aiFunctions.onHitFunction ); }
	public string GetOnTurnSkillName()				{ return _aiFunctions == null ? null : CallAIFunction( _aiFunctions.onTurnFunction ); }
	public string GetOnUpdateDarknessSkillName()	{ return _aiFunctions == null ? null : CallAIFunction( _aiFunctions.onUpdateDarknessFunction ); }
	public string GetOnUsedPlayerSkill()			{ return _aiFunctions == null ? null : CallAIFunction( _aiFunctions.onUsedPlayerSkill ); }
	public string GetOnCounterattackSkillName()		{ return _aiFunctions == null ? null : CallAIFunction( _aiFunctions.onCounterattackFunction ); }
	public string GetOnDeadSkillName()				{ return _aiFunctions == null ? null : CallAIFunction( _aiFunctions.onDeadFunction ); }

	#endregion
}
