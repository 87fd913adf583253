/*
 * Plain record for one skill, filled by SkillMasterManager.GetMasterData from a Lua table whose
 * keys each set one field. The constructor's values are what a skill keeps for any key its table
 * omits. The nested enums are parsed from the table's strings by member name.
 */
using System;

public class SkillMasterData
{
	public SkillMasterData.eType type;
	
	/// <summary>
	/// The constructor does not set this, so it stays null for a skill whose table has no category
	/// key; IsContainsCategory then returns false.
	/// </summary>
	public SkillMasterData.eCategory[] categoryArray;
	
	public SkillMasterData.eAttribute attribute;
	
	public string[] tag;
	
	public string elementID;
	
	public string skillID;
	
	public bool isPerforate;
	
	public bool isForceCritical;
	
	public bool isHit;
	
	public bool isKnockBack;
	
	public bool isIgnoreDefence;
	
	public bool isIncludeMonster;
	
	public bool isIncludeCaller;
	
	public bool isDeath;
	
	public float attackInterval;
	
	public string attachPhaseChangeID;
	
	public int attachPhaseChangeRate;
	
	public SkillMasterData.eAttackTileInfluence attackTileInfluence;
	
	public SkillMasterData.eAttackTrapInfluence attackTrapInfluence;
	
	public SkillMasterData.eAttackSubTypeInfluence attackSubTypeInfluence;
	
	public int addAttackValue;
	
	public int replaceAccuracy;
	
	public int damageBlur;
	
	public int damageMinusBlur;
	
	public bool isIronReflection;
	
	public bool isRoundAttack;
	
	public int roundAttackDamage;
	
	public int roundAttackDamageBlur;
	
	public string roundAttackEffectName;
	
	public int roundAttackAccuracy;
	
	public string roundAttackSEName;
	
	public float weaknessValue;
	
	public float weaknessValueBlur;
	
	public bool isWeaknessAdding;
	
	public bool isIgnoreRangeInfluence;
	
	public string referenceItemID;
	
	public SkillMasterData.eRangeDisplay rangeDisplay;
	
	/// <summary>
	/// Holds localized text, not the lookup key; GetMasterData resolves the key through
	/// LocalizedStringManager before storing it.
	/// </summary>
	public string name;
	
	public string description;
	
	/// <summary>
	/// Taken from the skill's OnEnable Lua entry; null when the skill defines none.
	/// </summary>
	public SLua.LuaFunction onEnableFunction;
	
	/// <summary>
	/// Built from the SkillAttribute table for the skill's attribute; stays null when attribute is
	/// None.
	/// </summary>
	public BaseToleranceMasterData baseTolerance;
	
	public ElementMasterData elementData;
	
	/// <summary>
	/// Looked up only when rangeDisplay is not None, so it is null for skills with no range
	/// display.
	/// </summary>
	public SLua.LuaFunction getRangeDisplayFunction;
	
	public float damageCorrectionValueForPlayer;
	
	public float damageCorrectionValueForMonster;
	
	public string overwriteCriticalTitle;
	
	public string overwriteLegendaryCriticalTitle;
	
	/// <summary>
	/// All three stay -1 unless the skill's table supplies a value.
	/// </summary>
	public float damageRangeRate2;
	
	public float damageRangeRate3;
	
	public float damageRangeRate4;
	
	public bool isFixedDamage;
	
	public int priority;
	
	public bool isIgnoreExp;
	
	public bool isFloorSkill;
	
	public SkillMasterData()
	{
		this.type = SkillMasterData.eType.None;
		this.attribute = SkillMasterData.eAttribute.None;
		this.tag = null;
		this.elementID = null;
		this.skillID = null;
		this.isPerforate = false;
		this.isForceCritical = false;
		this.isHit = false;
		this.isKnockBack = false;
		this.isIgnoreDefence = false;
		this.isIncludeMonster = false;
		this.isIncludeCaller = false;
		this.isDeath = false;
		this.attackInterval = 0.2f;
		this.attachPhaseChangeID = null;
		this.attachPhaseChangeRate = 100;
		this.attackTileInfluence = SkillMasterData.eAttackTileInfluence.None;
		this.attackTrapInfluence = SkillMasterData.eAttackTrapInfluence.None;
		this.attackSubTypeInfluence = SkillMasterData.eAttackSubTypeInfluence.None;
		this.addAttackValue = 0;
		this.replaceAccuracy = 0;
		this.damageBlur = 0;
		this.damageMinusBlur = 0;
		this.isIronReflection = false;
		this.isRoundAttack = false;
		this.roundAttackDamage = 0;
		this.roundAttackDamageBlur = 0;
		this.roundAttackEffectName = null;
		this.roundAttackAccuracy = 45;
		this.roundAttackSEName = null;
		this.weaknessValue = 1.5f;
		this.weaknessValueBlur = 0f;
		this.isWeaknessAdding = false;
		this.isIgnoreRangeInfluence = false;
		this.referenceItemID = null;
		this.rangeDisplay = SkillMasterData.eRangeDisplay.None;
		this.name = null;
		this.description = null;
		this.baseTolerance = null;
		this.elementData = null;
		this.getRangeDisplayFunction = null;
		this.damageCorrectionValueForPlayer = 1f;
		this.damageCorrectionValueForMonster = 1f;
		this.overwriteCriticalTitle = null;
		this.overwriteLegendaryCriticalTitle = null;
		this.damageRangeRate2 = -1f;
		this.damageRangeRate3 = -1f;
		this.damageRangeRate4 = -1f;
		this.isFixedDamage = false;
		this.priority = 0;
		this.isIgnoreExp = false;
		this.isFloorSkill = false;
	}
	
	/// <summary>
	/// Linear search with Array.IndexOf; a null or empty categoryArray matches no category.
	/// </summary>
	public bool IsContainsCategory(SkillMasterData.eCategory c)
	{
		if (this.categoryArray != null && this.categoryArray.Length > 0)
		{
			int num = Array.IndexOf<SkillMasterData.eCategory>(this.categoryArray, c);
			return num >= 0;
		}
		return false;
	}
	
	public enum eType
	{
		None,
		
		Recovery,
		
		Healing,
		
		PhysicalAttack,
		
		PhysicalRangeAttack,
		
		MagicAttack,
		
		Defense,
		
		Interference,
		
		Destruct,
		
		Ability,
		
		Floor
	}
	
	public enum eCategory
	{
		Active,
		
		ActiveAfter,
		
		PassiveFloor,
		
		PassiveBattle,
		
		PassiveHit,
		
		PassiveTurn,
		
		Move
	}
	
	public enum eAttribute
	{
		None,
		
		Physical,
		
		Magic
	}
	
	/// <summary>
	/// These four enums start at None = -1, so their first real member is 0. A table that omits the
	/// key leaves the field at None.
	/// </summary>
	public enum eAttackTileInfluence
	{
		None = -1,
		
		ChangeIce
	}
	
	public enum eAttackTrapInfluence
	{
		None = -1,
		
		Show,
		
		Remove
	}
	
	public enum eAttackSubTypeInfluence
	{
		None = -1,
		
		RemoveRoof,
		
		RemoveRoofAndPipe
	}
	
	public enum eRangeDisplay
	{
		None = -1,
		
		Target,
		
		Range
	}
}
