/*
 * Holds a battle unit's combat state on top of the base stats inherited from BaseStatusInfo:
 * current HP, weakness and resistance lists, active phase changes (entries with a master record
 * and remaining turns), and several per-unit key/value stores. Incoming HP changes go through
 * UpdateCurrentHP, which gets a reaction from CalculateReaction, scales the value and then applies
 * phase-change defenses before clamping HP. Phase changes enter through AddPhaseChange, or
 * AddPhaseChangeFromSaveData when restoring. UpdatePhaseChange ticks and expires them, and they
 * feed every GetCurrent* stat and the max HP that all HP clamping uses.
 * UpdatePhaseChangeProbability supplies the roll that the probability checks in these methods
 * read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Base stats such as _hp, _atk, _def, _speed, _accuracy, _luck, _guard and _magic come from
/// BaseStatusInfo. Everything in this class layers buffs, level bonuses and status effects over
/// them.
/// </summary>
[Serializable]
public class GameBaseStatus : BaseStatusInfo {

	#region Variable
	/// <summary>
	/// Every writer in this class keeps this within 0..GetCurrentMaxHP(), and exactly 0 is what
	/// IsDead reports as dead.
	/// </summary>
	protected int 						_currentHP;
	protected string 					_name;
	protected string					_monsterID;
	protected MonsterMasterData.eType	_type;
	protected string					_subType;
	/// <summary>
	/// These lists hold enum member names as strings and are compared with the enum value's
	/// ToString(), so entries must match the member names exactly. A null array and an empty array
	/// both mean no entry.
	/// </summary>
	protected string[] 					_weakPhaseChanges;
	protected string[] 					_invalidPhaseChanges;
	protected string[] 					_weakSkillTag;
	protected string[] 					_invalidSkillTag;
	protected string[] 					_weakElements;
	protected string[] 					_halfElements;
	protected string[] 					_invalidElements;
	protected string[]					_normalAttackTag;
	protected string[]					_normalAttackElements;
	/// <summary>
	/// The skill this unit is currently executing. Its skillID is stamped onto phase changes added
	/// while it is set, which is how Buff entries from different skills are kept apart.
	/// </summary>
	protected SkillMasterData			duringExecutionSkillData;
	protected int						_skillCounter;
	protected bool						_isIgnoreReflection;
	protected bool						_isInvisible;
	protected bool						_isEnableDeath;
	protected string					_metamorphosisTag;
	protected bool						_isAppear;
	protected MonsterMasterData 		_metamorphosisMonsterData;
	/// <summary>
	/// Tolerance row loaded once in the constructor. CalculateReaction uses it whenever no skill
	/// data is given, so attacks without a skill are judged as physical.
	/// </summary>
	protected BaseToleranceMasterData	physicalAttackToleranceData;
	/// <summary>
	/// Active phase changes, each holding a master record, remaining turns, a skill ID and an item
	/// ID. Order matters: the lookups return the first match, and RemovePhaseChange removes only
	/// the first match.
	/// </summary>
	protected List<BasePhaseChangeInfo> phaseChangeInfoList = new List<BasePhaseChangeInfo>();
	protected BattleInfo				_battleInfo;
	protected DamageInfo				_damageInfo;
	/// <summary>
	/// Grid position, stored by SetCurrentIndex as x = column, y = row.
	/// </summary>
	protected Vector2					currentIndex = Vector2.zero;
	protected string					_attackResult;
	protected string 					_passiveHitSkillResult;
	protected float						_passiveHitSkillDamageRate;
	protected string					_passiveHitSkillDamageAnimName;
	protected string					_idleAnimName;
	protected bool						_isObstacle;
	protected string					_ssDarknessOverlayPartsName;
	/// <summary>
	/// Phase changes that AddPhaseChange rejects in addition to _invalidPhaseChanges.
	/// AddAttachInvalidPhaseChanges keeps it free of duplicates.
	/// </summary>
	protected List<PhaseChangeMasterData.ePhaseChange>	attachInvalidPhaseChanges;
	/// <summary>
	/// Last roll of UpdatePhaseChangeProbability, 0 to 99. MagicDefense entries count only when the
	/// roll is at least their probability, while slip damage and gradual recovery fire only when it
	/// is below theirs.
	/// </summary>
	protected int						phaseChangeProbability;
	/// <summary>
	/// Counters keyed by bonus name. AddSkillBonusParam adds to an existing key instead of
	/// replacing it.
	/// </summary>
	protected Dictionary<string, int>	skillBonusParam;
	protected string					_floorUniqueID;
	protected string					_stopActionLoopSEKey;
	protected string					_countdownActionName;
	protected int						_remainActionNoticeCount;
	protected float						_ssObjectScale;
	protected float						_scaleRate;
	protected int						_bonusPoint;
	protected int						_specialPowerLevel;
	protected float						_specialPowerTime;
	protected bool						_specialPowerCriticalRequest;
	protected int						_monsterLevel;
	protected int						_bossDropReferenceLevel;
	protected int						_resuscitationHP;
	protected int						_resuscitationRate;
	protected string					_resuscitationText;
	protected int						_resuscitationCount;
	/// <summary>
	/// Typed key/value store. Keys are stored as "name*type" and values as strings, so the same
	/// name saved as int and as string becomes two separate entries.
	/// </summary>
	protected Dictionary<string, string>	_uniqueDataDictionary;
	protected float						_attackAnimationTime;
	protected int						_replaceSkillDamage;
	protected int						_lastHealValue;
	/// <summary>
	/// Called at the end of every UpdateCurrentHP with the final result, after HP has already
	/// changed.
	/// </summary>
	protected Action<UpdateCurrentHPResult>		_updateCurrentHPCallback;
	/// <summary>
	/// Called at the end of every UpdatePhaseChange, after expired entries have been removed.
	/// </summary>
	protected Action<UpdatePhaseChangeResult>	_updatePhaseChangeCallback;
	/// <summary>
	/// When set, negative changes in UpdateCurrentHP and slip damage in UpdatePhaseChange are
	/// zeroed. isDebugStrongest instead adds 9999 to attack and accuracy.
	/// </summary>
	protected bool						_isDebugInvincible;
	protected bool						_isDebugStrongest;
	#endregion

	#region Property
	/// <summary>
	/// The setter clamps the same way the internal paths do: with a max HP of 120, assigning 150
	/// stores 120 and assigning -5 stores 0.
	/// </summary>
	public int currentHP {
		get{ return _currentHP;}
		set{ _currentHP = Mathf.Clamp( value, 0, GetCurrentMaxHP() );}
	}
	public string name {
		get{ return _name;}	
	}
	public string monsterID {
		get{ return _monsterID;}	
	}
	public MonsterMasterData.eType type {
		get{ return _type;}	
	}
	public string subType {
		get{ return _subType;}	
	}
	public string[] weakPhaseChanges {
		get{ return _weakPhaseChanges;}	
	}
	public string[] invalidPhaseChanges {
		get{ return _invalidPhaseChanges;}	
	}
	public string[] weakSkillTag {
		get{ return _weakSkillTag;}	
	}
	public string[] invalidSkillTag {
		get{ return _invalidSkillTag;}	
	}
	public string[] weakElements {
		get{ return _weakElements;}	
	}
	public string[] halfElements {
		get{ return _halfElements;}	
	}
	public string[] invalidElements {
		get{ return _invalidElements;}	
	}
	public string[] normalAttackTag {
		get{ return _normalAttackTag;}	
	}
	public string[] normalAttackElements {
		get{ return _normalAttackElements;}	
	}
	public int skillCounter {
		get{ return _skillCounter;}
		set{ _skillCounter = value;}
	}
	public bool isIgnoreReflection {
		get{ return _isIgnoreReflection;}
		set{ _isIgnoreReflection = value;}
	}
	public bool isInvisible {
		get{ return _isInvisible;}
		set{ _isInvisible = value;}
	}
	public bool isEnableDeath {
		get{ return _isEnableDeath;}
	}
	public string metamorphosisTag {
		get{ return _metamorphosisTag;}
	}
	public bool isAppear {
		get{ return _isAppear;}
		set{ _isAppear = value;}
	}
	public MonsterMasterData metamorphosisMonsterData {
		get{ return _metamorphosisMonsterData;}
	}
	public BattleInfo battleInfo {
		get { return _battleInfo; }
	}
	public DamageInfo damageInfo {
		get { return _damageInfo; }
	}
	public string attackResult{
		get{ return _attackResult; }
		set{ _attackResult = value; }
	}
	public string passiveHitSkillResult{
		get{ return _passiveHitSkillResult; }
		set{ _passiveHitSkillResult = value; }
	}
	public float passiveHitSkillDamageRate {
		get{ return _passiveHitSkillDamageRate; }
		set{ _passiveHitSkillDamageRate = value; }
	}
	public string passiveHitSkillDamageAnimName {
		get{ return _passiveHitSkillDamageAnimName; }
		set{ _passiveHitSkillDamageAnimName = value; }
	}
	public string idleAnimName {
		get { return _idleAnimName; }
		set { _idleAnimName = value; }
	}
	public bool isObstacle {
		get{ return _isObstacle; }
	}
	public string ssDarknessOverlayPartsName {
		get { return _ssDarknessOverlayPartsName; }
		set { _ssDarknessOverlayPartsName = value; }
	}
	public string floorUniqueID {
		get{ return _floorUniqueID; }
	}
	public string stopActionLoopSEKey {
		get{ return _stopActionLoopSEKey; }
		set{ _stopActionLoopSEKey = value; }
	}
	public string countdownActionName {
		get{ return _countdownActionName; }	
		set{ _countdownActionName = value; }
	}
	public int remainActionNoticeCount {
		get{ return _remainActionNoticeCount; }	
		set{ _remainActionNoticeCount = value; }
	}
	public float ssObjectScale {
		get{ return _ssObjectScale; }	
		set{ _ssObjectScale = value; }
	}
	public float scaleRate {
		get{ return _scaleRate; }	
	}
	public int bonusPoint {
		get{ return _bonusPoint; }
		set{ _bonusPoint = value; }
	}
	public int specialPowerLevel {
		get{ return _specialPowerLevel; }
		set{ _specialPowerLevel = value; }
	}
	public float specialPowerTime {
		get{ return _specialPowerTime; }	
		set{ _specialPowerTime = value; }
	}
	public bool specialPowerCriticalRequest {
		get{ return _specialPowerCriticalRequest; }	
		set{ _specialPowerCriticalRequest = value; }
	}
	public int monsterLevel {
		get{ return _monsterLevel; }	
	}
	public int bossDropReferenceLevel {
		get{ return _bossDropReferenceLevel; }	
		set{ _bossDropReferenceLevel = value; }
	}
	public int resuscitationHP {
		get{ return _resuscitationHP; }	
		set{ _resuscitationHP = value; }
	}
	public int resuscitationRate {
		get{ return _resuscitationRate; }
		set{ _resuscitationRate = value; }	
	}
	public string resuscitationText {
		get{ return _resuscitationText; }	
		set{ _resuscitationText = value;}	
	}
	public int resuscitationCount {
		get{ return _resuscitationCount; }	
		set{ _resuscitationCount = value;}	
	}
	public float attackAnimationTime {
		get{ return _attackAnimationTime; }	
		set{ _attackAnimationTime = value;}	
	}
	public int replaceSkillDamage {
		get { return _replaceSkillDamage; }
		set { _replaceSkillDamage = value; }
	}
	public int lastHealValue {
		get{ return _lastHealValue; }	
		set{ _lastHealValue = value;}	
	}
	public Action<UpdateCurrentHPResult> updateCurrentHPCallback {
		get{ return _updateCurrentHPCallback; }
		set{ _updateCurrentHPCallback = value; }
	}
	public Action<UpdatePhaseChangeResult> updatePhaseChangeCallback {
		get{ return _updatePhaseChangeCallback; }
		set{ _updatePhaseChangeCallback = value; }
	}
	public bool isDebugInvincible {
		get{ return _isDebugInvincible; }	
		set{ _isDebugInvincible = value; }	
	}
	public bool isDebugStrongest {
		get{ return _isDebugStrongest; }	
		set{ _isDebugStrongest = value; }	
	}
	#endregion


	/// <summary>
	/// Sets every field to a neutral default: no type, no resistance lists, level 1, scales and
	/// passive hit rate of 1.0, and isAppear true. Construction needs the Lua context of
	/// MelteRen.GetInstance() to be ready, because the physical tolerance row is read here from the
	/// "SkillAttribute.Physical" table.
	/// </summary>
	public GameBaseStatus(){
		_hp = 0;
		_atk = 0;
		_def = 0;
		_speed = 0;
		_accuracy = 0;
		_luck = 0; 		
		_currentHP = 0;
		_type = MonsterMasterData.eType.None;
		_subType = null;
		_weakPhaseChanges = null;
		_invalidPhaseChanges = null;
		_weakSkillTag = null;
		_invalidSkillTag = null;
		_weakElements = null;
		_halfElements = null;
		_invalidElements = null;
		_normalAttackTag = null;
		_normalAttackElements = null;
		_skillCounter = 0;
		_isIgnoreReflection = false;
		_isInvisible = false;
		_isEnableDeath = false;
		_metamorphosisTag = null;
		_isAppear = true;
		_metamorphosisMonsterData = null;
		BaseToleranceMasterManager baseToleranceMasterManager = new BaseToleranceMasterManager();
		SLua.LuaTable table = MelteRen.GetInstance().luaContext.getTable( "SkillAttribute.Physical" );
		physicalAttackToleranceData = baseToleranceMasterManager.GetToleranceData( table );
		_battleInfo = new BattleInfo();
		_damageInfo = new DamageInfo();
		_passiveHitSkillDamageRate = 1.0f;
		_idleAnimName = null;
		_isObstacle = false;
		_ssDarknessOverlayPartsName = null;
		attachInvalidPhaseChanges = new List<PhaseChangeMasterData.ePhaseChange>();
		phaseChangeProbability = 0;
		skillBonusParam = new Dictionary<string, int>();
		_floorUniqueID = null;
		_countdownActionName = null;
		_remainActionNoticeCount = 0;
		_ssObjectScale = 1.0f;
		_scaleRate = 1.0f;
		_specialPowerCriticalRequest = false;
		_monsterLevel = 1;
		_bossDropReferenceLevel = 1;
		_resuscitationHP = 0;
		_resuscitationRate = 0;
		_resuscitationText = null;
		_resuscitationCount = 0;
		_uniqueDataDictionary = new Dictionary<string, string>();
		_attackAnimationTime = 0.0f;
		_replaceSkillDamage = 0;
		_lastHealValue = 0;
		_isDebugInvincible = false;
		_isDebugStrongest = false;
	}

	#region HP
	/// <summary>
	/// Applies an HP change and returns the value actually used together with the reaction.
	/// Negative h is damage and positive h is healing, because the final value is simply added to
	/// current HP. The steps run in a fixed order: reaction scaling, flame-floor cut, recovery
	/// rolls, physical defense, invincibility, range rate, fixed-damage override, debug
	/// invincibility, then the ±9999 clamp. Reordering changes results. For example, rangeRate
	/// comes after the 1-damage floors, so a rate of 0.5 turns -1 into 0.
	/// </summary>
	public UpdateCurrentHPResult UpdateCurrentHP( int h, ElementMasterData elementData = null, SkillMasterData skillData = null, bool ignoreReflection = false, TileInfo tileInfo = null, string[] tags = null, string[] elements = null, float rangeRate = 1.0f, bool isCritical = false, bool isFixedDamage = false ){
		
		UpdateCurrentHPResult result = new UpdateCurrentHPResult();
		result.value = h;
		// Half halves the value with rounding: -100 becomes -50. Invalid and Reflection set it to
		// 0. Absorption makes it non-negative, so damage of -80 heals 80.
		result.reaction = CalculateReaction( elementData, skillData, ignoreReflection, tags, elements, isCritical );
		
		// A weakness always ends as damage: a positive value is flipped to negative first. Without
		// skill data the multiplier is 1.5, so -100 becomes -150. A skill supplies its own
		// multiplier plus a random extra between 0 and weaknessValueBlur.
		if( result.reaction == UpdateCurrentHPResult.eReaction.Weakness ){
			// 弱点.
			if( result.value>0 ){
				result.value *= -1;
			}
			
			float value = (skillData==null)? 1.5f : skillData.weaknessValue;
			float blur = (skillData==null)? 0.0f : skillData.weaknessValueBlur;
			value += UnityEngine.Random.Range( 0.0f, blur );
			
			// With isWeaknessAdding, the multiplier is subtracted as a truncated flat amount
			// instead: -100 with a value of 20.7 gives -120.
			if( skillData!=null && skillData.isWeaknessAdding ){
				result.value -= (int)value;
			}else{
				result.value = Mathf.RoundToInt( result.value * value );
			}
			
		}else if( result.reaction == UpdateCurrentHPResult.eReaction.Half ){
			// 半減.
			result.value = Mathf.RoundToInt( result.value * 0.5f );
		}else if(result.reaction == UpdateCurrentHPResult.eReaction.Invalid || result.reaction == UpdateCurrentHPResult.eReaction.Reflection){
			// 無効/反射.
			result.value = 0;
		}else if(result.reaction == UpdateCurrentHPResult.eReaction.Absorption){
			// 吸収.
			result.value = (result.value>=0)? result.value : Mathf.Abs(result.value);
		}
		
		// A flame element on a tile whose subType is None cuts the value to a rounded third: -90
		// becomes -30. This runs after the reaction step, so a weakness result of -150 on such a
		// tile ends at -50.
		if( tileInfo!=null && elementData!=null && tileInfo.subType==TileInfo.eSubType.None && elementData.type==ElementMasterData.eType.Element_Flame ){
			// オバケの炎床x炎ダメージ x1/3.
			result.value = Mathf.RoundToInt( result.value/3f );
		}
		
		// Each active phase change gets its own roll from 1 to 100, but the roll only takes effect
		// when the value is zero or negative. A recovery of 30 ends the effect on rolls 1 to 30,
		// or 1 to 15 if the unit is weak to it. Values above 100 are not halved and always
		// succeed. The entry is only set to zero turns here; a later UpdatePhaseChange removes it.
		for (int i = 0; i < this.phaseChangeInfoList.Count; i++) {
			int rand = UnityEngine.Random.Range(1, 101);
			int recovery = this.phaseChangeInfoList[i].master.recovery;
			if (IsWeakPhaseChange(this.phaseChangeInfoList[i].master) && recovery <= 100) {
				recovery /= 2;
			}
			bool isRecovery = (recovery >= rand);
			if (isRecovery && result.value <= 0) {
				this.phaseChangeInfoList[i].currentRemainingTurn = 0;
			}
		}
		
		// 物理防衛のチェック.
		if( result.value < -1 ){
			// Physical defense applies to any hit of more than 1 damage that is not a Magic skill,
			// including hits with no skill. It scales the value by the entry's value as a
			// percentage but never goes below 1 damage. For example, -200 with value 25 becomes
			// -50, and -3 with value 10 becomes -1 rather than 0.
			if( skillData==null || skillData.attribute != SkillMasterData.eAttribute.Magic ){
				if( HasPhaseType(PhaseChangeMasterData.eType.PhysicsDefense, true) ){
					
					BasePhaseChangeInfo findInfo = FindPhaseChangeInfoWithType( PhaseChangeMasterData.eType.PhysicsDefense);
					result.value = Mathf.Min( Mathf.RoundToInt( result.value * ( findInfo.master.value/100.0f ) ), -1 );
				}
			}
		}
		
		// 無敵のチェック.
		if( result.value<-1 && HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Invincible, true) ){
			// An Invincible effect caps any hit of more than 1 damage at exactly 1. A hit of -1
			// and any healing pass through unchanged.
			result.value = -1;
		}
		
		// The range rate is applied after the 1-damage floors, so it can still reduce a minimum
		// hit to 0.
		result.value = Mathf.RoundToInt( result.value * rangeRate );

		// Fixed damage throws away every adjustment above and restores the raw h with reaction
		// None. The recovery rolls have already run by this point, and the debug zeroing and the
		// ±9999 clamp still apply.
		if( isFixedDamage ){
			result.reaction = UpdateCurrentHPResult.eReaction.None;
			result.value = h;
		}

		if ( _isDebugInvincible && result.value < 0 ) {
			result.value = 0;
		}
		// A single change is capped at ±9999 before it is added. With 50 HP left, -9999 simply
		// brings HP to 0.
		result.value = Mathf.Clamp( result.value, -9999, 9999 );
		_currentHP = Mathf.Clamp( _currentHP + result.value, 0, GetCurrentMaxHP() );
		
		// The callback receives the same result object that is returned, after HP has been
		// updated.
		if( _updateCurrentHPCallback != null ){
			_updateCurrentHPCallback( result );
		}
		
		return result;
	}

	/// <summary>
	/// Refills HP to the current max, so active buffs, the level bonus, subMaxHpPercent and setHP
	/// all count.
	/// </summary>
	public void ResetCurrentHP(){
		_currentHP = GetCurrentMaxHP();
	}

	/// <summary>
	/// Dead means exactly 0 HP. Every HP write in this class clamps at 0, so no negative value
	/// reaches this check through these paths.
	/// </summary>
	public bool IsDead(){
		return (_currentHP==0);
	}

	/// <summary>
	/// Measured against the base _hp rather than GetCurrentMaxHP(): 150 current HP over a base of
	/// 100 gives 150.
	/// </summary>
	public float CalculateCurrentHPPercent(){
		return ( (float)_currentHP / (float)_hp ) * 100;
	}

	/// <summary>
	/// Works out the reaction only and does not change HP. A later check replaces the reaction only
	/// when the current one is not above the candidate in eReaction's declared order. Sources are
	/// read in this order: active phase changes against the skill (or physical) and element
	/// tolerance, then the monster type, then the tags and elements passed in, then the skill's own
	/// tags and the element data.
	/// </summary>
	public UpdateCurrentHPResult.eReaction CalculateReaction( ElementMasterData elementData=null, SkillMasterData skillData=null, bool ignoreReflection=false, string[] tags=null, string[] elements=null, bool isCritical=false ){
				
		UpdateCurrentHPResult result = new UpdateCurrentHPResult();

		// A MagicDefense entry with probability 30 is consulted only when the last roll is 30 or
		// more, which is 70 of the 100 possible rolls.
		foreach( BasePhaseChangeInfo phaseInfo in phaseChangeInfoList ){
			// 魔力防衛でかつ確率が足りない場合は有効であるかを判定しない.
			if( phaseInfo.master.type == PhaseChangeMasterData.eType.MagicDefense && phaseChangeProbability < phaseInfo.master.probability ){
				continue;
			}
			
			PhaseChangeMasterData.ePhaseChange phaseChange = phaseInfo.master.phaseChange;
			
			// スキルの属性が設定されている場合はスキルの属性。設定されていない場合は物理.
			if( skillData!=null ){
				// Skill tolerance takes the place of physical tolerance. Element tolerance is
				// checked in addition, not instead.
				result.UpdateReactionWithPhaseChange( skillData.baseTolerance, phaseChange, ignoreReflection );
			}else{
				result.UpdateReactionWithPhaseChange( physicalAttackToleranceData, phaseChange, ignoreReflection );
			}
			
			// 属性の適正.
			if( elementData!=null ){
				result.UpdateReactionWithPhaseChange( elementData.baseTolerance, phaseChange, ignoreReflection );
			}
		}
		
		// 種類の適正.
		if( skillData!=null ){
			// The monster type is matched against the same tolerance rows: once for the skill (or
			// physical) row and once for the element row.
			result.UpdateReactionWithMonsterType( skillData.baseTolerance, _type, ignoreReflection );
		}else{
			result.UpdateReactionWithMonsterType( physicalAttackToleranceData, _type, ignoreReflection );
		}
		
		if( elementData!=null ){
			result.UpdateReactionWithMonsterType( elementData.baseTolerance, _type, ignoreReflection );
		}
		
		
		// 反射の場合はタグ/属性チェックをスキップ.
		if( result.reaction != UpdateCurrentHPResult.eReaction.Reflection ){
			// タグのチェック.
			if( tags!=null && tags.Length>0 ){
				// Each tag is checked for weakness before invalidity, so a tag that appears in
				// both lists counts as a weakness.
				foreach(string tag in tags){
					if( IsWeakSkillTag( tag ) && result.reaction <= UpdateCurrentHPResult.eReaction.Weakness ){
						result.reaction = UpdateCurrentHPResult.eReaction.Weakness;
					}else if(IsInvalidSkillTag( tag ) && result.reaction <= UpdateCurrentHPResult.eReaction.Invalid ){
						result.reaction = UpdateCurrentHPResult.eReaction.Invalid;
					}
				}
			}
		
			// 属性のチェック.
			if( elements!=null && elements.Length>0 ){
				foreach(string element in elements){
					// Enum.Parse throws for a name that is not an ElementMasterData.eType member.
					// Each element is tried as weak, then half, then invalid.
					ElementMasterData.eType e = (ElementMasterData.eType)Enum.Parse( typeof(ElementMasterData.eType), element );
					if( IsWeakElement( e ) && result.reaction <= UpdateCurrentHPResult.eReaction.Weakness ){
						result.reaction = UpdateCurrentHPResult.eReaction.Weakness;
					}else if(IsHalfElement( e ) && result.reaction <= UpdateCurrentHPResult.eReaction.Half ){
						result.reaction = UpdateCurrentHPResult.eReaction.Half;
					}else if(IsInvalidElement( e ) && result.reaction <= UpdateCurrentHPResult.eReaction.Invalid ){
						result.reaction = UpdateCurrentHPResult.eReaction.Invalid;
					}
				}
				// Only when no list matched is each element's master tolerance compared with the
				// monster type. This stops at the first element that produces a reaction and skips
				// elements with no master data.
				if (result.reaction == UpdateCurrentHPResult.eReaction.None) {
					foreach(string element in elements){
						ElementMasterData.eType e = (ElementMasterData.eType)Enum.Parse( typeof(ElementMasterData.eType), element );
						ElementMasterData elementMasterData = ElementMasterManager.GetInstance().GetMasterData(e);
						if (elementMasterData != null) {
							result.UpdateReactionWithMonsterType( elementMasterData.baseTolerance, this.type, ignoreReflection );
						}
						if( result.reaction != UpdateCurrentHPResult.eReaction.None ) {
							break;
						}
					}
				}
			}
			
			// スキルのタグ/属性を上書き.
			if( skillData!=null && skillData.tag!=null ){
				// The skill's own tags go through the same weak-before-invalid checks, using
				// whether any tag matches.
				if( Array.Exists( skillData.tag, (x) => IsWeakSkillTag(x) ) && result.reaction <= UpdateCurrentHPResult.eReaction.Weakness ){
					result.reaction = UpdateCurrentHPResult.eReaction.Weakness;
				}else if(Array.Exists( skillData.tag, (x) => IsInvalidSkillTag(x) ) && result.reaction <= UpdateCurrentHPResult.eReaction.Invalid ){
					result.reaction = UpdateCurrentHPResult.eReaction.Invalid;
				}
			}
			
			// The element data passed in is checked last against the unit's weak, half and invalid
			// element lists.
			if( elementData!=null ){
				if( IsWeakElement( elementData.type ) && result.reaction <= UpdateCurrentHPResult.eReaction.Weakness ){
					result.reaction = UpdateCurrentHPResult.eReaction.Weakness;
				}else if(IsHalfElement( elementData.type ) && result.reaction <= UpdateCurrentHPResult.eReaction.Half ){
					result.reaction = UpdateCurrentHPResult.eReaction.Half;
				}else if(IsInvalidElement( elementData.type ) && result.reaction <= UpdateCurrentHPResult.eReaction.Invalid ){
					result.reaction = UpdateCurrentHPResult.eReaction.Invalid;
				}
			}
			
			// クリティカルのとき、半減/無効/吸収なら通常に.
			if( isCritical ){
				// A critical hit turns Half, Invalid and Absorption back into None. Weakness is
				// kept.
				if( result.reaction==UpdateCurrentHPResult.eReaction.Half || result.reaction == UpdateCurrentHPResult.eReaction.Invalid || result.reaction == UpdateCurrentHPResult.eReaction.Absorption ){
					result.reaction = UpdateCurrentHPResult.eReaction.None;
				}
			}
		}else if( skillData!=null && skillData.type==SkillMasterData.eType.Floor ){
			// When the combined reaction is Reflection, the tag and element checks are skipped
			// entirely. A Floor skill still falls back to None instead of being reflected.
			result.reaction = UpdateCurrentHPResult.eReaction.None;
		}

		
		return result.reaction;
	}

	#endregion


	#region Parameter
	/// <summary>
	/// Max HP is base _hp plus each active entry's flat bonus and percentage bonus, then a level
	/// bonus, then the unique-data scaling and override. All HP clamping in this class goes through
	/// here, so adding or removing a phase change can lower max HP and trim current HP.
	/// </summary>
	public virtual int GetCurrentMaxHP(){
		int buffHP = 0;
		foreach( BasePhaseChangeInfo info in phaseChangeInfoList ){
			if( info.master.buffStatus != null ){
				buffHP += info.master.buffStatus.hp;
			}
			if( info.master.buffStatusPar != null ){
				// Percentage buffs are based on base _hp and truncated: base 95 with a 10% buff
				// adds 9, not 9.5.
				buffHP += (int)( _hp * ( info.master.buffStatusPar.hp/100.0f ) );
			}
		}

		int bonusHP = 0;
		// Bosses gain a flat 20 per level above 1, so level 4 adds 60. At level 1 the bonus is 0
		// because of the Max with 0.
		if( _type == MonsterMasterData.eType.Boss ){
			bonusHP = Mathf.Max( Mathf.RoundToInt( (_monsterLevel-1) * 20.0f ), 0 );
		}else if( _monsterLevel > 1 ){
			// Other units above level 1 gain level × 10% of base HP, so base 100 at level 2 adds
			// 20. A result ending exactly in .5 is nudged up by 0.1, so RoundToInt (which sends
			// halves to the even neighbour) rounds it up. Base 25 at level 5 gives 12.5, nudged to
			// 12.6, so 13 instead of 12.
			float sbfMaxHpPlus = _hp * (_monsterLevel * 0.10f);
			if ( (int)(sbfMaxHpPlus*10) % 10 == 5 ) {
				sbfMaxHpPlus += 0.1f;
			}
			bonusHP = Mathf.Max( Mathf.RoundToInt( sbfMaxHpPlus ), 0 );
		}

		int hp = _hp + buffHP + bonusHP;
		
		//teamHPRatioPercentの対応.
		int subMaxHpPercent = GetUniqueDataDictionaryIntValue( "subMaxHpPercent" );
		// A non-zero subMaxHpPercent scales the whole total and rounds up: 150 at 33 gives
		// ceil(49.5) = 50.
		if( subMaxHpPercent!=0 ){
			hp = Mathf.CeilToInt( hp * (subMaxHpPercent/100f) );
		}

		int setHP = GetUniqueDataDictionaryIntValue( "setHP" );
		// A non-zero setHP replaces everything computed above, buffs included.
		if( setHP!=0 ){
			hp = setHP;
		}

		return hp;
	}
	/// <summary>
	/// Attack adds flat and percentage buffs to base attack, plus a rounded level bonus of 1.5 per
	/// level above 1 for bosses and 0.4 otherwise. A non-boss at level 3 gets RoundToInt(0.8) = 1.
	/// The total is floored at 0.
	/// </summary>
	public virtual int GetCurrentAtk(){
		int buffAtk = 0;
		foreach( BasePhaseChangeInfo info in phaseChangeInfoList ){
			if( info.master.buffStatus != null ){
				buffAtk += info.master.buffStatus.atk;
			}
			if( info.master.buffStatusPar != null ){
				buffAtk += (int)( _atk * ( info.master.buffStatusPar.atk/100.0f ) );
			}
		}
		int bonusAtk = 0;
		if( _type == MonsterMasterData.eType.Boss ){
			bonusAtk = Mathf.Max( Mathf.RoundToInt( (_monsterLevel-1) * 1.5f ), 0 );
		}else{
			bonusAtk = Mathf.Max( Mathf.RoundToInt( (_monsterLevel-1) * 0.4f ), 0 );
		}
		if( _isDebugStrongest ){
			bonusAtk += 9999;
		}
		return Mathf.Max( 0, _atk + buffAtk + bonusAtk );
	}
	/// <summary>
	/// Same shape as attack, with 1.0 and 0.3 per level above 1, but no floor at 0 is applied.
	/// </summary>
	public virtual int GetCurrentDef(){
		int buffDef = 0;
		foreach( BasePhaseChangeInfo info in phaseChangeInfoList ){
			if( info.master.buffStatus != null ){
				buffDef += info.master.buffStatus.def;
			}
			if( info.master.buffStatusPar != null ){
				buffDef += (int)( _def * ( info.master.buffStatusPar.def/100.0f ) );
			}
		}
		int bonusDef = 0;
		if( _type == MonsterMasterData.eType.Boss ){
			bonusDef = Mathf.Max( Mathf.RoundToInt( (_monsterLevel-1) * 1.0f ), 0 );
		}else{
			bonusDef = Mathf.Max( Mathf.RoundToInt( (_monsterLevel-1) * 0.3f ), 0 );
		}
		return _def + buffDef + bonusDef;
	}
	/// <summary>
	/// Speed has no level bonus. Its extra flat term comes from the int unique-data entry
	/// AddSpeedValue, which reads as 0 when absent.
	/// </summary>
	public virtual int GetCurrentSpeed(){
		int buffSpeed = 0;
		foreach( BasePhaseChangeInfo info in phaseChangeInfoList ){
			if( info.master.buffStatus != null ){
				buffSpeed += info.master.buffStatus.speed;
			}
			if( info.master.buffStatusPar != null ){
				buffSpeed += (int)( _speed * ( info.master.buffStatusPar.speed/100.0f ) );
			}
		}
		int subSpeed = GetUniqueDataDictionaryIntValue( "AddSpeedValue" );
		return _speed + buffSpeed + subSpeed;
	}
	/// <summary>
	/// Accuracy sums base, buffs and the AddAccuracyValue unique entry. A HitDecrease effect then
	/// cuts it by its valuePar percent unless ignorePhaseChange is true, so 80 with valuePar 25
	/// becomes 60.
	/// </summary>
	public virtual int GetCurrentAccuracy( bool ignorePhaseChange=false ){
		int buffAccuracy = 0;
		foreach( BasePhaseChangeInfo info in phaseChangeInfoList ){
			if( info.master.buffStatus != null ){
				buffAccuracy += info.master.buffStatus.accuracy;
			}
			if( info.master.buffStatusPar != null ){
				buffAccuracy += (int)( _accuracy * ( info.master.buffStatusPar.accuracy/100.0f ) );
			}
		}
		int subAccuracy = GetUniqueDataDictionaryIntValue( "AddAccuracyValue" );
		int accuracy = _accuracy + buffAccuracy + subAccuracy;
		if( ignorePhaseChange!=true && HasPhaseType(PhaseChangeMasterData.eType.HitDecrease, true) ){
			BasePhaseChangeInfo findInfo = FindPhaseChangeInfoWithType( PhaseChangeMasterData.eType.HitDecrease);
			accuracy = (int)( accuracy * ( (100.0f-findInfo.master.valuePar)/100.0f ) );
		}

		// The debug bonus is added after the HitDecrease cut, so that cut never reduces it.
		if( _isDebugStrongest ){
			accuracy += 9999;
		}
		return accuracy;
	}
	/// <summary>
	/// Luck and guard below use only base plus buffs, with no level or unique-data terms.
	/// </summary>
	public virtual int GetCurrentLuck(){
		int buffLuck = 0;
		foreach( BasePhaseChangeInfo info in phaseChangeInfoList ){
			if( info.master.buffStatus != null ){
				buffLuck += info.master.buffStatus.luck;
			}
			if( info.master.buffStatusPar != null ){
				buffLuck += (int)( _luck * ( info.master.buffStatusPar.luck/100.0f ) );
			}
		}
		return _luck + buffLuck;
	}
	public virtual int GetCurrentGuard(){
		int buffGuard = 0;
		foreach( BasePhaseChangeInfo info in phaseChangeInfoList ){
			if( info.master.buffStatus != null ){
				buffGuard += info.master.buffStatus.guard;
			}
			if( info.master.buffStatusPar != null ){
				buffGuard += (int)( _guard * ( info.master.buffStatusPar.guard/100.0f ) );
			}
		}
		return _guard + buffGuard;
	}
	/// <summary>
	/// Starts from the incoming damage plus base magic and flat magic buffs. Percentage buffs scale
	/// the incoming damage, not _magic: damage 100, _magic 10 and a 20% buff give 130.
	/// </summary>
	public virtual int CalculateMagicDamage( int damage ){
		int magicDamage = damage + _magic;
		foreach( BasePhaseChangeInfo info in phaseChangeInfoList ){
			if( info.master.buffStatus != null ){
				magicDamage += info.master.buffStatus.magic;
			}
			if( info.master.buffStatusPar != null ){
				magicDamage += (int)( damage * ( info.master.buffStatusPar.magic/100.0f ) );
			}
		}
		return magicDamage;
	}
	/// <summary>
	/// Derived from current speed with integer division, so speed 7 gives 3.
	/// </summary>
	public virtual int GetCurrentSubAccuracy(){
		return GetCurrentSpeed() / 2;
	}
	
	/// <summary>
	/// Clamps the level to 1..20. On a level drop, HP is trimmed to the lower max. The boss drop
	/// reference level follows only when the level stays the same or rises, so a drop leaves it at
	/// its previous value. With isResetHP true (the default), HP is then refilled to the new max.
	/// </summary>
	public void UpdateMonsterLevel( int l, bool isResetHP=true ){
		int oldLevel = _monsterLevel;
		
		int clampMaxMaxMonsterLevel = 20;
		
		_monsterLevel = Mathf.Clamp( l, 1, clampMaxMaxMonsterLevel );
		
		if( oldLevel>_monsterLevel && _currentHP>GetCurrentMaxHP() ){
			_currentHP = GetCurrentMaxHP();
		}
		
		if ( oldLevel<=_monsterLevel ) {
			_bossDropReferenceLevel = _monsterLevel;
		}
		if( isResetHP ){
			ResetCurrentHP();
		}
	}
	#endregion

	/// <summary>
	/// Always returns 0. It is not virtual, so no subclass can change this result.
	/// </summary>
	public float AddVoicePitch()
	{
		return 0.0f;
	}

	#region PhaseChange
	/// <summary>
	/// Tries to apply a phase change and reports what was applied in result.phaseChange, which is
	/// None when the effect is blocked or outranked. It also reports any effect types removed as a
	/// side effect. Accepted effects are placed by type group: replace by type with separate
	/// permanent and non-permanent slots, replace by priority, or Buff stacking per skill.
	/// </summary>
	public virtual UpdateCurrentHPResult AddPhaseChange( PhaseChangeMasterData phaseData, SkillMasterData skillData=null, bool ignoreReflection=false, MonsterMasterData metamorphosisData=null, string actualItemID=null ){
		
		UpdateCurrentHPResult result = new UpdateCurrentHPResult();
		
		foreach( BasePhaseChangeInfo phaseInfo in phaseChangeInfoList ){
			// 魔力防衛でかつ確率が足りない場合は有効であるかを判定しない.
			if( phaseInfo.master.type == PhaseChangeMasterData.eType.MagicDefense && phaseChangeProbability < phaseInfo.master.probability ){
				continue;
			}
			
			PhaseChangeMasterData.ePhaseChange phaseChange = phaseInfo.master.phaseChange;
			
			if( skillData!=null ){
				result.UpdateReactionWithPhaseChange( skillData.baseTolerance, phaseChange, ignoreReflection );
			}
		}
		
		// 特殊処理. 無効 > 反射 or 無敵 > 無効.
		if( IsInvalidPhaseChange(phaseData) || IsContainAttachInvalidPhaseChanges(phaseData.phaseChange) ){
			result.reaction = UpdateCurrentHPResult.eReaction.Invalid;
		}
		if(HasPhaseType( PhaseChangeMasterData.eType.Invincible, true )){
			result.reaction = UpdateCurrentHPResult.eReaction.Invalid;
		}

		if (result.reaction != UpdateCurrentHPResult.eReaction.Invalid && result.reaction != UpdateCurrentHPResult.eReaction.Reflection) {
			float val = 1.0f;
			bool isWeakPhase = IsWeakPhaseChange(phaseData);
			// Escalation applies when a multiplePhaseChange exists and one of three things holds:
			// this effect is already active, the unit is weak to it, or the escalated effect is
			// already active. In that case the escalated master data is applied at normal
			// duration. Otherwise weakness alone doubles the turns, so 3 becomes 6.
			if ((HasPhaseChange(phaseData.phaseChange, true) || isWeakPhase) && phaseData.multiplePhaseChange != PhaseChangeMasterData.ePhaseChange.None || (phaseData.multiplePhaseChange != PhaseChangeMasterData.ePhaseChange.None && HasPhaseChange(phaseData.multiplePhaseChange, true))) {
				phaseData = PhaseChangeMasterManager.GetInstance().GetMasterData(phaseData.multiplePhaseChange);
			} else if (isWeakPhase) {
				val = 2.0f;
			}
			
			// For these types, at most one non-permanent and one permanent entry per type are
			// kept. A new effect overwrites the slot with the same permanence, and that entry
			// keeps its skill and item IDs. A permanent overwrite takes the raw turn count and
			// ignores the weakness doubling.
			if( phaseData.type == PhaseChangeMasterData.eType.SlipDamage || phaseData.type == PhaseChangeMasterData.eType.HitDecrease || phaseData.type == PhaseChangeMasterData.eType.RecoveryGradually
			|| 	phaseData.type == PhaseChangeMasterData.eType.Metamorphosis || phaseData.type == PhaseChangeMasterData.eType.Ghost || phaseData.type == PhaseChangeMasterData.eType.Small
			|| 	phaseData.type == PhaseChangeMasterData.eType.Invincible ){
				// 同タイプは常駐系以外上書き.
				
				int foundIndex = -1;
				int foundIndexPermanence = -1;
				
				// If several entries share the type, the last one in the list is the one that gets
				// overwritten.
				for( int i=0; i<phaseChangeInfoList.Count; i++ ){
					if( phaseChangeInfoList[i].master.type == phaseData.type ){
						if( phaseChangeInfoList[i].master.isPermanence==false ){
							foundIndex = i;
						}else{
							foundIndexPermanence = i;
						}
					}
				}
			
				if( foundIndex>=0 && phaseData.isPermanence==false){
					phaseChangeInfoList[foundIndex].master = phaseData;
					phaseChangeInfoList[foundIndex].currentRemainingTurn = (int)(phaseData.turn * val);
				}else if( foundIndexPermanence>=0 && phaseData.isPermanence ){
					phaseChangeInfoList[foundIndexPermanence].master = phaseData;
					phaseChangeInfoList[foundIndexPermanence].currentRemainingTurn = phaseData.turn;
				}else{
					BasePhaseChangeInfo info = new BasePhaseChangeInfo();
					info.master = phaseData;
					info.currentRemainingTurn = (int)(phaseData.turn * val);
					if( duringExecutionSkillData!=null ){
						info.skillID = duringExecutionSkillData.skillID;
					}
					info.actualItemID = actualItemID;
					phaseChangeInfoList.Add( info );
				}
				result.phaseChange = phaseData.phaseChange;
				
				// Metamorphosis and Small each remove Ghost and the other one through
				// RemovePhaseChange, iterating over a copy because removal changes the list. The
				// removed types are reported in removePhaseTypeArray.
				if( phaseData.type == PhaseChangeMasterData.eType.Metamorphosis ){
					_metamorphosisMonsterData = metamorphosisData;
					
					List<PhaseChangeMasterData.eType> removeTypeList = new List<PhaseChangeMasterData.eType>();
					BasePhaseChangeInfo[] array = phaseChangeInfoList.ToArray();
					foreach( BasePhaseChangeInfo info2 in array ){
						if( info2 != null && info2.master != null && (info2.master.phaseChange == PhaseChangeMasterData.ePhaseChange.Ghost || info2.master.phaseChange == PhaseChangeMasterData.ePhaseChange.Small) ){
							removeTypeList.Add( info2.master.type );
							RemovePhaseChange( info2.master.phaseChange );
						}
					}
					
					if( removeTypeList.Count > 0 ){
						result.removePhaseTypeArray = removeTypeList.ToArray();
					}
				}

				if( phaseData.type == PhaseChangeMasterData.eType.Small ){
					List<PhaseChangeMasterData.eType> removeTypeList = new List<PhaseChangeMasterData.eType>();
					BasePhaseChangeInfo[] array = phaseChangeInfoList.ToArray();
					foreach( BasePhaseChangeInfo info2 in array ){
						if( info2 != null && info2.master != null && (info2.master.phaseChange == PhaseChangeMasterData.ePhaseChange.Ghost || info2.master.phaseChange == PhaseChangeMasterData.ePhaseChange.Metamorphosis) ){
							removeTypeList.Add( info2.master.type );
							RemovePhaseChange( info2.master.phaseChange );
						}
					}
					
					if( removeTypeList.Count > 0 ){
						result.removePhaseTypeArray = removeTypeList.ToArray();
					}
				}

			}else if( phaseData.type == PhaseChangeMasterData.eType.StopAction || phaseData.type == PhaseChangeMasterData.eType.PhysicsDefense
				|| 	phaseData.type == PhaseChangeMasterData.eType.MagicDefense || phaseData.type == PhaseChangeMasterData.eType.Floor
				||	phaseData.type == PhaseChangeMasterData.eType.Unique || phaseData.type == PhaseChangeMasterData.eType.Empty ){
				// 同タイプは上書き.
				if(phaseData.phaseChange == PhaseChangeMasterData.ePhaseChange.Iron){
					// Iron first removes every non-permanent effect of any type, then is placed
					// itself.
					List<PhaseChangeMasterData.eType> removeTypeList = new List<PhaseChangeMasterData.eType>();
					BasePhaseChangeInfo[] array = phaseChangeInfoList.ToArray();
					foreach( BasePhaseChangeInfo info2 in array ){
						if( info2!=null && info2.master!=null && info2.master.isPermanence==false){
							removeTypeList.Add( info2.master.type );
							RemovePhaseChange( info2.master.phaseChange );
						}
					}
					
					if( removeTypeList.Count > 0 ){
						result.removePhaseTypeArray = removeTypeList.ToArray();
					}
				}
				
				// For these types, a same-slot entry is overwritten only when it is the same
				// effect or the new priority number is not greater than the existing one.
				// Otherwise nothing changes and None is reported. For example, an existing
				// priority 2 refuses a different effect with priority 3.
				int foundIndex = -1;
				int foundIndexPermanence = -1;
				for( int i=0; i<phaseChangeInfoList.Count; i++ ){
					if( phaseChangeInfoList[i].master.type == phaseData.type ){
						if( phaseChangeInfoList[i].master.isPermanence==false ){
							foundIndex = i;
						}else{
							foundIndexPermanence = i;
						}
					}
				}
				
				if( foundIndex>=0 && phaseData.isPermanence==false){
					if( phaseData.phaseChange == phaseChangeInfoList [foundIndex].master.phaseChange || phaseData.priority <= phaseChangeInfoList [foundIndex].master.priority) {
						phaseChangeInfoList [foundIndex].master = phaseData;
						phaseChangeInfoList [foundIndex].currentRemainingTurn = (int)(phaseData.turn * val);
						if (this.duringExecutionSkillData != null) {
							this.phaseChangeInfoList [foundIndex].skillID = this.duringExecutionSkillData.skillID;
						}
						// Visibility follows whichever effect was just placed in this group, so
						// placing anything other than Invisible clears the flag.
						if (phaseData.phaseChange == PhaseChangeMasterData.ePhaseChange.Invisible) {
							_isInvisible = true;
						} else {
							_isInvisible = false;
						}
						result.phaseChange = phaseData.phaseChange;
					} else {
						result.phaseChange = PhaseChangeMasterData.ePhaseChange.None;
					}
				}else if( foundIndexPermanence>=0 && phaseData.isPermanence ){
					if( phaseData.phaseChange == phaseChangeInfoList[foundIndexPermanence].master.phaseChange || phaseData.priority <= phaseChangeInfoList[foundIndexPermanence].master.priority) {
						phaseChangeInfoList[foundIndexPermanence].master = phaseData;
						// Unlike the first group, a permanent overwrite here keeps the weakness
						// doubling of turns.
						phaseChangeInfoList [foundIndexPermanence].currentRemainingTurn = (int)(phaseData.turn * val);
						if (this.duringExecutionSkillData != null) {
							phaseChangeInfoList [foundIndexPermanence].skillID = this.duringExecutionSkillData.skillID;
						}
						if (phaseData.phaseChange == PhaseChangeMasterData.ePhaseChange.Invisible) {
							_isInvisible = true;
						} else {
							_isInvisible = false;
						}
						result.phaseChange = phaseData.phaseChange;
					} else {
						result.phaseChange = PhaseChangeMasterData.ePhaseChange.None;
					}
				}else{
					BasePhaseChangeInfo info = new BasePhaseChangeInfo();
					info.master = phaseData;
					info.currentRemainingTurn = (int)(phaseData.turn * val);
					if( duringExecutionSkillData!=null ){
						info.skillID = duringExecutionSkillData.skillID;
					}
					info.actualItemID = actualItemID;
					phaseChangeInfoList.Add( info );

					if (phaseData.phaseChange == PhaseChangeMasterData.ePhaseChange.Invisible) {
						_isInvisible = true;
					} else {
						_isInvisible = false;
					}

					result.phaseChange = phaseData.phaseChange;
				}
			}else if( phaseData.type == PhaseChangeMasterData.eType.Buff ){
				// 同タイプ＆同スキルID＆同PhaseChange時のみ上書き.
				string targetSkillID = null;
				// Buffs stack as one entry per combination of effect and the executing skill's ID
				// (null when no skill is set). Reapplying the same combination only refreshes its
				// turns and keeps the old master data. A different skill adds a separate entry,
				// and both count in the GetCurrent* sums.
				if( duringExecutionSkillData!=null ){
					targetSkillID = duringExecutionSkillData.skillID;
				}
				int foundIndex = -1;
				for( int i=0; i<phaseChangeInfoList.Count; i++ ){
					if( phaseChangeInfoList[i].master.type == phaseData.type && phaseChangeInfoList[i].master.phaseChange == phaseData.phaseChange && phaseChangeInfoList[i].skillID==targetSkillID ){
						foundIndex = i;
						break;
					}
				}
				
				if( foundIndex>=0 ){
					phaseChangeInfoList[foundIndex].currentRemainingTurn = (int)(phaseData.turn * val);
				}else{
					BasePhaseChangeInfo info = new BasePhaseChangeInfo();
					info.master = phaseData;
					info.currentRemainingTurn = (int)(phaseData.turn * val);
					info.skillID = targetSkillID;
					info.actualItemID = actualItemID;
					phaseChangeInfoList.Add( info );
				}
				result.phaseChange = phaseData.phaseChange;
			}
		} else {
			result.phaseChange = PhaseChangeMasterData.ePhaseChange.None;
		}

		// Max HP depends on active effects, so any change here can lower it; HP is trimmed to
		// match.
		if( _currentHP>GetCurrentMaxHP() ){
			_currentHP = GetCurrentMaxHP();
		}
		
		return result;
	}
	
	/// <summary>
	/// Rebuilds one entry from save data and appends it as-is, without any of AddPhaseChange's
	/// checks or replacement rules. The saved numbers, buffs, permanence and effect names are
	/// written onto the master object fetched for that effect. Enum.Parse throws if masterID is not
	/// an ePhaseChange member name.
	/// </summary>
	public virtual void AddPhaseChangeFromSaveData( PhaseChangesSaveData saveData ){
		PhaseChangeMasterData.ePhaseChange phaseChange = (PhaseChangeMasterData.ePhaseChange)Enum.Parse( typeof(PhaseChangeMasterData.ePhaseChange), saveData.masterID );
		PhaseChangeMasterData phaseData = PhaseChangeMasterManager.GetInstance().GetMasterData( phaseChange );
		
		BasePhaseChangeInfo info = new BasePhaseChangeInfo();
		info.master = phaseData;
		info.currentRemainingTurn = saveData.turn;
		info.skillID = saveData.skillID;
		info.actualItemID = saveData.actualItemID;
		
		info.master.value = saveData.value;
		info.master.valueBlur = saveData.valueBlur;
		info.master.valuePar = saveData.valuePar;
		info.master.buffStatus = saveData.buffStatus;
		info.master.buffStatusPar = saveData.buffStatusPar;
		info.master.probability = saveData.probability;
		info.master.isPermanence = saveData.isPermanence;

		info.master.effectPrefName = saveData.effectPrefName;
		info.master.effectAnimName = saveData.effectAnimName;

		phaseChangeInfoList.Add( info );

		// The invisibility flag follows the last entry restored, so restoring Invisible and then
		// another effect leaves it false.
		if (info.master.phaseChange == PhaseChangeMasterData.ePhaseChange.Invisible) {
			_isInvisible = true;
		} else {
			_isInvisible = false;
		}

	}

	/// <summary>
	/// Sets the metamorphosis monster data from ID.
	/// </summary>
	/// <param name="mID">Monster ID.</param>
	public virtual void SetMetamorphosisMonsterDataFromID( string mID ){
		_metamorphosisMonsterData = MonsterMasterManager.GetInstance().GetMasterData( mID );
	}

	/// <summary>
	/// Advances active effects by one step of one kind: a regular pass (isDamageUpdate false) or a
	/// damage pass (true). Each pass touches only the entries whose isDamageUpdate matches. It
	/// counts turns down, applies slip damage and gradual recovery, and removes expired entries. It
	/// then reports the releases, the running effects and the drunk state through the result and
	/// the callback.
	/// </summary>
	public virtual UpdatePhaseChangeResult UpdatePhaseChange( bool isDamageUpdate=false, SkillMasterData.eAttribute attribute=SkillMasterData.eAttribute.None ){
		
		UpdatePhaseChangeResult result = new UpdatePhaseChangeResult();

		List<PhaseChangeMasterData> releaseMasterList = new List<PhaseChangeMasterData>();
		List<PhaseChangeMasterData> updatePhaseList = new List<PhaseChangeMasterData>();
		List<int> updatePhaseTurnList = new List<int>();

		for( int i=0; i<phaseChangeInfoList.Count; i++ ){

			if( phaseChangeInfoList[i].master.isDamageUpdate!=isDamageUpdate ){
				continue;
			}

			// In a damage pass, PhysicsDefense entries tick only for Physical attacks, so other
			// hits do not use up their turns.
			if(phaseChangeInfoList[i].master.type==PhaseChangeMasterData.eType.PhysicsDefense && isDamageUpdate && attribute != SkillMasterData.eAttribute.Physical){
				continue;
			}
			
			// Permanent entries never count down, and an entry already at 0 stays at 0.
			if( phaseChangeInfoList[i].currentRemainingTurn>0 && phaseChangeInfoList[i].master.isPermanence == false) {
				phaseChangeInfoList[ i ].currentRemainingTurn --;
			}
			
			// スリップダメージと状態を回復するフェーズの時.
			if( phaseChangeInfoList[i].master.type == PhaseChangeMasterData.eType.SlipDamage && phaseChangeProbability < phaseChangeInfoList[i].master.probability ){
				result.damage = phaseChangeInfoList[i].master.value;
				result.damagePhase = phaseChangeInfoList[i].master.phaseChange;
				result.slipDamageSEName = phaseChangeInfoList[i].master.slipDamageSEName;
				int blur = phaseChangeInfoList[i].master.valueBlur;
				if( blur>0 ){
					result.damage = UnityEngine.Random.Range( result.damage, result.damage+(blur+1) );
				}
				if ( _isDebugInvincible ) {
					result.damage = 0;
				}
				// For a unit whose floorUniqueID is "Player", the special power level's resistance
				// fraction reduces slip damage, never below 0. 12 damage with resistance 0.25
				// becomes 9.
				if( floorUniqueID == "Player" && _specialPowerLevel>0 && result.damage>0 ){
					SpecialPowerMasterData specialData = SpecialPowerMasterManager.GetInstance().GetMasterData( _specialPowerLevel );
					if( specialData!=null ){
						result.damage = Mathf.Max( result.damage - Mathf.RoundToInt( result.damage * specialData.resistance ), 0 );
					}
				}
				_currentHP = Mathf.Clamp( _currentHP - result.damage, 0, GetCurrentMaxHP() );
				
				// When slip damage brings HP to 0, the cause is recorded in damageInfo.opponent.
				if( _currentHP==0 ){
					_damageInfo.opponent = "SlipDamage=" + phaseChangeInfoList[i].master.name;
				}
			}

			// Gradual recovery is suppressed while Short is active and uses the same
			// below-probability roll. result.heal is the HP actually gained after clamping, so a
			// heal of 20 when HP is 5 below max reports 5.
			if( phaseChangeInfoList[i].master.type==PhaseChangeMasterData.eType.RecoveryGradually && !HasPhaseChange( PhaseChangeMasterData.ePhaseChange.Short, true ) && phaseChangeProbability < phaseChangeInfoList[i].master.probability ){
				int heal = phaseChangeInfoList[i].master.value;
				result.healPhase = phaseChangeInfoList[i].master.phaseChange;
				int blur = phaseChangeInfoList[i].master.valueBlur;
				if( blur>0 ){
					heal = UnityEngine.Random.Range( heal, heal+(blur+1) );
				}
				if( heal<0 ){
					heal = 0;
				}
				int prevHP = _currentHP;
				_currentHP = Mathf.Clamp( _currentHP + heal, 0, GetCurrentMaxHP() );
				result.heal = _currentHP-prevHP;
				result.healOriginalEffectPrefName = phaseChangeInfoList[i].master.effectPrefName;
				result.healOriginalEffectAnimName = phaseChangeInfoList[i].master.effectAnimName;
			}

			// ターン切れの場合は解除リストに追加.
			if( phaseChangeInfoList[i].currentRemainingTurn==0 && phaseChangeInfoList[i].master.isPermanence==false ){
				releaseMasterList.Add( phaseChangeInfoList[i].master );
			}
			
			if( phaseChangeInfoList[i].currentRemainingTurn>0 ){
				// Reported as still running: damage-pass effects during a damage pass, and Falcon
				// in either pass. && binds tighter than ||, so the Falcon test stands on its own.
				if( phaseChangeInfoList[i].master.isDamageUpdate && isDamageUpdate || phaseChangeInfoList[i].master.phaseChange == PhaseChangeMasterData.ePhaseChange.Falcon ){
					updatePhaseList.Add( phaseChangeInfoList[i].master );
					updatePhaseTurnList.Add( phaseChangeInfoList[i].currentRemainingTurn );
				}
			}
		}
		// phaseChangeInfoList から削除.
		if( releaseMasterList.Count>0 ){
			// Full scans repeat until as many entries as were collected have been removed.
			// Removing inside an index loop shifts later entries down, so a single scan can step
			// over some of them. Leaving Metamorphosis clears the form, and leaving Invisible
			// clears visibility.
			int removeCount = releaseMasterList.Count;
			while( removeCount > 0 ){
				for( int i=0; i<phaseChangeInfoList.Count; i++ ){
					if( phaseChangeInfoList[i]!=null && phaseChangeInfoList[i].currentRemainingTurn==0 ){
						BasePhaseChangeInfo info = phaseChangeInfoList[i];
						if(info.master.type==PhaseChangeMasterData.eType.Metamorphosis){
							// 変身解除.
							_metamorphosisMonsterData = null;
						}
						if(info.master.phaseChange == PhaseChangeMasterData.ePhaseChange.Invisible){
							_isInvisible = false;
						}
						phaseChangeInfoList.Remove( info );
						removeCount--;
					}
				}
			}
		}

		result.releasePhaseChangeArray = releaseMasterList.ToArray();
		result.updatePhaseChangeArray = updatePhaseList.ToArray();
		result.updatePhaseChangeTurnArray = updatePhaseTurnList.ToArray();
		// isDrunk can only be true on a regular pass.
		result.isDrunk = phaseChangeInfoList.Any(x => !isDamageUpdate && x.master.phaseChange == PhaseChangeMasterData.ePhaseChange.Drunk);
		
		if( _currentHP>GetCurrentMaxHP() ){
			_currentHP = GetCurrentMaxHP();
		}
		
		if( _updatePhaseChangeCallback != null ){
			_updatePhaseChangeCallback( result );
		}
		
		return result;
	}

	/// <summary>
	/// Removes only the first matching entry. Permanent entries are skipped unless
	/// isContainPermanence is true, and an empty skillID matches any skill. The loop breaks right
	/// after Remove because continuing a foreach over a modified List throws.
	/// releasePhaseChangeArray stays unset when nothing matched.
	/// </summary>
	public UpdatePhaseChangeResult RemovePhaseChange( PhaseChangeMasterData.ePhaseChange phaseChange, bool isContainPermanence=false, string skillID=null){
		UpdatePhaseChangeResult result = new UpdatePhaseChangeResult();
		PhaseChangeMasterData[] removeMasterArray = new PhaseChangeMasterData[1];
		foreach(BasePhaseChangeInfo info in phaseChangeInfoList){
			if(info.master.phaseChange==phaseChange && (isContainPermanence || info.master.isPermanence==false) && (string.IsNullOrEmpty(skillID) || info.skillID==skillID )){
				if(info.master.type==PhaseChangeMasterData.eType.Metamorphosis){
					// 変身解除.
					_metamorphosisMonsterData = null;
				}
				if(info.master.phaseChange == PhaseChangeMasterData.ePhaseChange.Invisible){
					_isInvisible = false;
				}
				removeMasterArray[0] = info.master;
				result.releasePhaseChangeArray = removeMasterArray;
				phaseChangeInfoList.Remove( info );
				break;
			}
		}
		if( _currentHP > GetCurrentMaxHP() ){
			_currentHP = GetCurrentMaxHP();
		}
		return result;
	}
	
	/// <summary>
	/// Clears every effect at once and also forgets the darkness overlay part name.
	/// _metamorphosisMonsterData and _isInvisible are left as they are.
	/// </summary>
	public void ResetPhaseChange(){
		phaseChangeInfoList.Clear();
		ssDarknessOverlayPartsName = null;
		if( _currentHP > GetCurrentMaxHP() ){
			_currentHP = GetCurrentMaxHP();
		}
	}
	
	/// <summary>
	/// Prefers a non-permanent entry and falls back to a permanent one. Returns null when neither
	/// exists. FindPhaseChangeInfoWithType below does the same by type.
	/// </summary>
	public BasePhaseChangeInfo FindPhaseChangeInfo( PhaseChangeMasterData.ePhaseChange phaseChange ){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.phaseChange==phaseChange && i.master.isPermanence==false );
		if( findInfo == null ){
			findInfo = phaseChangeInfoList.Find( i=>i.master.phaseChange==phaseChange && i.master.isPermanence==true );
		}
		return findInfo;
	}
	
	public BasePhaseChangeInfo FindPhaseChangeInfoWithType( PhaseChangeMasterData.eType type ){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.type==type && i.master.isPermanence==false );
		if( findInfo == null ){
			findInfo = phaseChangeInfoList.Find( i=>i.master.type==type && i.master.isPermanence==true );
		}
		return findInfo;
	}
	
	/// <summary>
	/// Returns a new array, so adding to or removing from it does not change the active list; the
	/// entries themselves are shared.
	/// </summary>
	public BasePhaseChangeInfo[] GetPhaseChangeInfoArray () {
		return phaseChangeInfoList.ToArray();
	}
	
	/// <summary>
	/// Passing isContainPermanence false ignores permanent entries. HasPhaseChange also filters by
	/// skillID when one is given.
	/// </summary>
	public bool HasPhaseType( PhaseChangeMasterData.eType type, bool isContainPermanence = true ){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.type==type && (isContainPermanence || i.master.isPermanence==false));
		return (findInfo==null)? false : true;
	}
	
	public bool HasPhaseChange( PhaseChangeMasterData.ePhaseChange phaseChange, bool isContainPermanence = true, string skillID=null ){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.phaseChange==phaseChange && (isContainPermanence || i.master.isPermanence==false) && (string.IsNullOrEmpty(skillID) || i.skillID==skillID ));
		return (findInfo==null)? false : true;
	}
	
	/// <summary>
	/// -1 means not active. 0 is possible for an entry already expired or recovered but not yet
	/// removed.
	/// </summary>
	public int GetCurrentRemainingPhaseChangeTurn( PhaseChangeMasterData.ePhaseChange phaseChange ){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.phaseChange==phaseChange );
		if( findInfo!=null ){
			return findInfo.currentRemainingTurn;
		}
		return -1;
	}
	
	public int GetPhaseChangeCount(){
		return phaseChangeInfoList.Count;
	}
	/// <summary>
	/// Each StopAction getter below reads the first StopAction entry in the list, whatever its
	/// permanence.
	/// </summary>
	public PhaseChangeMasterData GetStopAction(){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.type==PhaseChangeMasterData.eType.StopAction );
		if( findInfo!=null ){
			return findInfo.master;
		}
		return null;
	}
	public string GetStopActionAnimName(){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.type==PhaseChangeMasterData.eType.StopAction );
		if( findInfo!=null && !string.IsNullOrEmpty(findInfo.master.anim)){
			return findInfo.master.anim;
		}
		return null;
	}
	public bool IsLoopStopActionAnimation(){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.type==PhaseChangeMasterData.eType.StopAction );
		if( findInfo!=null ){
			return findInfo.master.isLoopAnim;
		}
		return false;
	}
	public string GetStopActionItemDisableText(){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.type==PhaseChangeMasterData.eType.StopAction );
		if( findInfo!=null && !string.IsNullOrEmpty(findInfo.master.anim)){
			return findInfo.master.disableText;
		}
		return null;
	}
	public string GetStopActionSpecialPowerDisableText(){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.type==PhaseChangeMasterData.eType.StopAction );
		if( findInfo!=null && !string.IsNullOrEmpty(findInfo.master.anim)){
			return findInfo.master.disableStarText;
		}
		return null;
	}
	public string GetStopActionLoopSEName(){
		BasePhaseChangeInfo findInfo = phaseChangeInfoList.Find( i=>i.master.type==PhaseChangeMasterData.eType.StopAction );
		if( findInfo!=null && !string.IsNullOrEmpty(findInfo.master.loopSEName)){
			return findInfo.master.loopSEName;
		}
		return null;
	}

	/// <summary>
	/// Returns the distinct effect IDs in list order, or null rather than an empty array when no
	/// effects are active.
	/// </summary>
	public PhaseChangeMasterData.ePhaseChange[] GetPhaseChangeArray(){
		if(phaseChangeInfoList != null && phaseChangeInfoList.Count > 0){
			List<PhaseChangeMasterData.ePhaseChange> phaseChangeList = new List<PhaseChangeMasterData.ePhaseChange>();
			foreach (BasePhaseChangeInfo info in phaseChangeInfoList) {
				if(info.master != null && !phaseChangeList.Contains(info.master.phaseChange)){
					phaseChangeList.Add(info.master.phaseChange);
				}
			}
			return phaseChangeList.ToArray();
		}
		return null;
	}
	#endregion
	
	#region Tolerance.
	/// <summary>
	/// Matches by enum member name against the weakness list; a null or empty list means no
	/// weakness. The other Is* checks below follow the same rule.
	/// </summary>
	public bool IsWeakPhaseChange( PhaseChangeMasterData phaseData ){
		
		if( _weakPhaseChanges!=null && _weakPhaseChanges.Length>0 ){
			string judgePhaseChange = phaseData.phaseChange.ToString();
			foreach(string weakPhaseChange in _weakPhaseChanges){
				if( weakPhaseChange == judgePhaseChange ){
					return true;
				}
			}
		}
		
		return false;
	}
	public bool IsInvalidPhaseChange( PhaseChangeMasterData phaseData ){
		
		if( _invalidPhaseChanges!=null && _invalidPhaseChanges.Length>0 ){
			string judgePhaseChange = phaseData.phaseChange.ToString();
			foreach(string invalidPhaseChange in _invalidPhaseChanges){
				if( invalidPhaseChange == judgePhaseChange ){
					return true;
				}
			}
		}
		
		return false;
	}
	/// <summary>
	/// Tags are compared as plain strings with ==, which is ordinal and case-sensitive.
	/// </summary>
	public bool IsWeakSkillTag( string tag ){
		
		if( _weakSkillTag!=null && _weakSkillTag.Length>0 ){
			foreach(string weakTag in _weakSkillTag){
				if( weakTag == tag ){
					return true;
				}
			}
		}
		
		return false;
	}
	public bool IsInvalidSkillTag( string tag ){
		
		if( _invalidSkillTag!=null && _invalidSkillTag.Length>0 ){
			foreach(string invalidTag in _invalidSkillTag){
				if( invalidTag == tag ){
					return true;
				}
			}
		}
		
		return false;
	}
	public bool IsWeakElement( ElementMasterData.eType element ){
		if( _weakElements!=null && _weakElements.Length>0 ){
			string judgeElement = element.ToString();
			foreach(string weakElement in _weakElements){
				if( weakElement == judgeElement ){
					return true;
				}
			}
		}

		return false;
	}
	/// <summary>
	/// Stores the caller's array itself, so later changes to that array change this unit's
	/// weaknesses. The other setters below behave the same way.
	/// </summary>
	public void SetWeakElements( string[] elements ){
		_weakElements = elements;
	}

	public bool IsHalfElement( ElementMasterData.eType element ){
		if( _halfElements!=null && _halfElements.Length>0 ){
			string judgeElement = element.ToString();
			foreach(string halfElement in _halfElements){
				if( halfElement == judgeElement ){
					return true;
				}
			}
		}
		
		return false;
	}
	public void SetHalfElements( string[] elements ){
		_halfElements = elements;
	}

	public bool IsInvalidElement( ElementMasterData.eType element ){
		if( _invalidElements!=null && _invalidElements.Length>0 ){
			string judgeElement = element.ToString();
			foreach(string invalidElement in _invalidElements){
				if( judgeElement == invalidElement ){
					return true;
				}
			}
		}
		return false;
	}
	public void SetInvalidElements( string[] elements ){
		_invalidElements = elements;
	}

	public void ResetElementsInfo(){
		_weakElements = null;
		_halfElements = null;
		_invalidElements = null;
	}

	public void SetNormalAttackTag(string[] tags){
		_normalAttackTag = tags;
	}

	public void SetNormalAttackElements(string[] elements){
		_normalAttackElements = elements;
	}

	public void ResetNormalAttackInfo(){
		_normalAttackTag = null;
		_normalAttackElements = null;
	}
	#endregion
	
	/// <summary>
	/// Same check as the PhaseChangeMasterData overload, taking the enum value directly.
	/// </summary>
	public bool IsInvalidPhaseChange( PhaseChangeMasterData.ePhaseChange phaseChange ){
		
		if( _invalidPhaseChanges!=null && _invalidPhaseChanges.Length>0 ){
			foreach( string invalidName in _invalidPhaseChanges ){
				if( invalidName == phaseChange.ToString() ){
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Adding an effect that is already in the list does nothing.
	/// </summary>
	public void AddAttachInvalidPhaseChanges( PhaseChangeMasterData.ePhaseChange phaseChange ){
		if( !attachInvalidPhaseChanges.Contains(phaseChange) ){
			attachInvalidPhaseChanges.Add( phaseChange );
		}
	}
	
	public bool IsContainAttachInvalidPhaseChanges( PhaseChangeMasterData.ePhaseChange phaseChange ){
		return attachInvalidPhaseChanges.Contains(phaseChange);
	}
	
	/// <summary>
	/// Returns the live list, so a caller's changes affect AddPhaseChange's checks.
	/// </summary>
	public List<PhaseChangeMasterData.ePhaseChange> GetAttachInvalidPhaseChanges(){
		return attachInvalidPhaseChanges;
	}
	
	public void ResetAttachInvalidPhaseChanges(){
		attachInvalidPhaseChanges.Clear();
	}
	
	/// <summary>
	/// Rolls 0 to 99 because the int Random.Range upper bound is exclusive. Until this is first
	/// called, the value is 0. With 0, MagicDefense entries with probability above 0 are skipped,
	/// and slip damage and recovery with probability above 0 always fire.
	/// </summary>
	public void UpdatePhaseChangeProbability(){
		phaseChangeProbability = UnityEngine.Random.Range( 0, 100 );
	}
	
	
	#region Skill Bonus Param
	/// <summary>
	/// Repeated keys add up: adding 5 and then 3 to the same key gives 8.
	/// </summary>
	public void AddSkillBonusParam( string key, int value ){
		if( !skillBonusParam.ContainsKey(key) ){
			skillBonusParam.Add( key, value );
		}else{
			skillBonusParam[key] += value;
		}
	}
	
	public bool IsContainSkillBonusParam( string key ){
		return skillBonusParam.ContainsKey(key);
	}
	
	public int GetSkillBonusParam( string key ){
		if( skillBonusParam.ContainsKey(key) ){
			return skillBonusParam[key];
		}
		return 0;
	}
	
	/// <summary>
	/// Returns only the keys, not their values, and null when no bonus has been added.
	/// </summary>
	public string[] GetSkillBonus(){
		if( skillBonusParam==null || skillBonusParam.Count==0 ){
			return null;
		}
		
		string[] returnArray = new string[skillBonusParam.Keys.Count];
		skillBonusParam.Keys.CopyTo( returnArray, 0 );
		
		return returnArray;
	}

	public void ResetSkillBonusParam(){
		skillBonusParam.Clear();
	}
	#endregion
	#region UniqueData
	/// <summary>
	/// Int, float and bool values are stored with ToString() and read back with Parse. An absent
	/// entry reads as 0, 0.0, false or null.
	/// </summary>
	public void AddUniqueDataDictionaryIntValue( string key, int val ){
		AddUniqueDataDictionaryValue( key, "int", val.ToString() );
	}
	
	public int GetUniqueDataDictionaryIntValue( string key ){
		string returnValue = GetUniqueDataDictionaryValue( key, "int");
		if( string.IsNullOrEmpty( returnValue ) ){
			return 0;
		}
		// int.Parse throws if the stored text is not an integer, for example a value copied in
		// through SetUniqueDataDictionary.
		return int.Parse( returnValue );
	}
	
	public void AddUniqueDataDictionaryFloatValue( string key, float val ){
		AddUniqueDataDictionaryValue( key, "float", val.ToString() );
	}
	
	public float GetUniqueDataDictionaryFloatValue( string key ){
		string returnValue = GetUniqueDataDictionaryValue( key, "float");
		if( string.IsNullOrEmpty( returnValue ) ){
			return 0.0f;
		}
		return float.Parse( returnValue );
	}
	
	public void AddUniqueDataDictionaryBoolValue( string key, bool val ){
		AddUniqueDataDictionaryValue( key, "bool", val.ToString() );
	}

	public bool GetUniqueDataDictionaryBoolValue( string key ){
		string returnValue = GetUniqueDataDictionaryValue( key, "bool");
		if( string.IsNullOrEmpty( returnValue ) ){
			return false;
		}
		return bool.Parse( returnValue );
	}

	public void AddUniqueDataDictionaryStringValue( string key, string val ){
		// Underscores become semicolons on write and turn back on read, so "a_b" is stored as
		// "a;b" and read as "a_b". A semicolon in the text passed in also comes back as an
		// underscore.
		AddUniqueDataDictionaryValue( key, "string", (!string.IsNullOrEmpty(val))? val.Replace('_', ';') : val );
	}

	public string GetUniqueDataDictionaryStringValue( string key ){
		string returnValue = GetUniqueDataDictionaryValue( key, "string");
		if( string.IsNullOrEmpty( returnValue ) ){
			return null;
		}
		return returnValue.Replace(';', '_');
	}
	
	private void AddUniqueDataDictionaryValue( string key, string type, string val ){

		// The type name is joined to the key, so the same key saved through different typed
		// setters never collides.
		string dataKey = string.Format( "{0}*{1}", key, type );

		if( !_uniqueDataDictionary.ContainsKey( dataKey ) ){
			_uniqueDataDictionary.Add( dataKey, val );
		}else{
			_uniqueDataDictionary[ dataKey ] = val;
		}
	}
	private string GetUniqueDataDictionaryValue( string key, string type ){
		string dataKey = string.Format( "{0}*{1}", key, type );
		string returnValue = null;
		if( _uniqueDataDictionary.ContainsKey( dataKey ) ) {
			returnValue = _uniqueDataDictionary[ dataKey ];
		}
		return returnValue;
	}
	/// <summary>
	/// Copies the given dictionary, so later changes to the argument do not reach this unit. Keys
	/// must already be in "name*type" form for the typed getters to find them.
	/// </summary>
	public void SetUniqueDataDictionary ( Dictionary<string, string> dict ) {
		_uniqueDataDictionary =  new Dictionary<string, string> (dict);
	}
	/// <summary>
	/// Returns the live dictionary, not a copy.
	/// </summary>
	public Dictionary<string, string> GetUniqueDataDictionary () {
		return _uniqueDataDictionary;
	}
	public void ResetUniqueDataDictionary(){
		_uniqueDataDictionary.Clear();
	}
	#endregion
	#region Temporay/Execution

	//一時的な数値でStepの間ずっと保存する//

	public SkillMasterData GetDuringExecutionSkillData(){
		return duringExecutionSkillData;
	}
	/// <summary>
	/// Must be set before AddPhaseChange for new entries to carry the skill ID; Buff stacking
	/// depends on it.
	/// </summary>
	public void SetDuringExecutionSkillData( SkillMasterData skillData ){
		duringExecutionSkillData = skillData;
	}

	public string GetCountdownActionName () {
		// A countdown name is returned only once the notice count has reached 0, and never when
		// the name is "Critical"; otherwise the result is null.
		if (_remainActionNoticeCount == 0 && !string.IsNullOrEmpty(_countdownActionName) && _countdownActionName != "Critical") {
			return _countdownActionName;
		}
		return null;
	}

	public Vector2 GetCurrentIndex(){
		return currentIndex;
	}
	/// <summary>
	/// The arguments are swapped into the vector: x = column, y = row.
	/// </summary>
	public void SetCurrentIndex( int row, int col ){
		currentIndex = new Vector2( col, row );
	}

	#endregion
	#region Rescue
	/// <summary>
	/// The base unit is never a rescue target; subclasses can override this.
	/// </summary>
	public virtual bool IsRescueTarget(){
		return false;
	}
	#endregion
}
