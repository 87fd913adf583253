/*
 * Loads skill definitions written in Lua into the shared Lua context and turns them into
 * SkillMasterData objects. Scripts come from two SkillTableLuaObject assets: a built-in one read
 * from Resources and an added one supplied at run time. For each ID the added asset's script is
 * preferred, and the built-in one is the fallback. GetMasterData reads the global table
 * Skills.<id> and runs that skill's script on demand when the table is absent. It then maps each
 * key to a typed field, resolves attribute tolerance and element data, and picks up the skill's
 * Lua callbacks.
 */
using System;
using System.Text;
using SLua;

public class SkillMasterManager : BaseToleranceMasterManager
{
	public SkillMasterManager()
	{
	}
	
	public static SkillMasterManager GetInstance()
	{
		if (SkillMasterManager.instance == null)
		{
			SkillMasterManager.instance = new SkillMasterManager();
		}
		return SkillMasterManager.instance;
	}
	
	/// <summary>
	/// Runs the common script from the built-in table. On any exception the table is dropped to
	/// null, and later per-ID lookups then use only the added table.
	/// </summary>
	public void LoadSkillScript()
	{
		try
		{
			this.skillTableLuaObject = UnityEngine.Resources.Load<SkillTableLuaObject>("ScriptableObject/Skill/SkillTableLuaObject");
			if (this.skillTableLuaObject != null)
			{
				MelteRen.GetInstance().luaContext.doString(this.skillTableLuaObject.commonLuaScript);
			}
		}
		catch (Exception)
		{
			this.skillTableLuaObject = null;
		}
	}
	
	/// <summary>
	/// Runs the added asset's common script only when no built-in asset is held. If this is called
	/// before LoadSkillScript, both common scripts end up run, the added one first.
	/// </summary>
	public void SetSkillTableLuaObjectAdd(SkillTableLuaObject obj)
	{
		this.skillTableLuaObjectAdd = obj;
		if (this.skillTableLuaObject == null && this.skillTableLuaObjectAdd != null)
		{
			MelteRen.GetInstance().luaContext.doString(this.skillTableLuaObjectAdd.commonLuaScript);
		}
	}
	
	public void LoadMasterDataWithSkillID(string skillID)
	{
		// A non-empty script in the added asset always wins over the built-in one for the same ID.
		string str = (!(this.skillTableLuaObjectAdd != null)) ? null : this.skillTableLuaObjectAdd.GetLuaScript(skillID);
		if (string.IsNullOrEmpty(str) && this.skillTableLuaObject != null)
		{
			// Reached when the added table has no entry and the built-in table loaded.
			str = this.skillTableLuaObject.GetLuaScript(skillID);
		}
		// A skill found in neither asset gives null here, which LoadMasterData ignores.
		this.LoadMasterData(str);
	}
	
	/// <summary>
	/// Joins each ID's script into one newline-separated chunk run by a single doString; an ID with
	/// no script adds only a newline. A Lua syntax error in any one script stops the whole chunk
	/// from compiling, so none of them load.
	/// </summary>
	public void LoadMasterDataWithSkillIDs(string[] skillIDs)
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (string skillID in skillIDs)
		{
			string str = (!(this.skillTableLuaObjectAdd != null)) ? null : this.skillTableLuaObjectAdd.GetLuaScript(skillID);
			if (string.IsNullOrEmpty(str) && this.skillTableLuaObject != null)
			{
				str = this.skillTableLuaObject.GetLuaScript(skillID);
			}
			stringBuilder.Append(str + "\n");
		}
		this.LoadMasterData(stringBuilder.ToString());
	}
	
	private void LoadMasterData(string skillScript)
	{
		if (string.IsNullOrEmpty(skillScript))
		{
			return;
		}
		MelteRen.GetInstance().luaContext.doString(skillScript);
	}
	
	/// <summary>
	/// Each call builds a new object from the live Lua table; nothing is cached here. Once
	/// Skills.&lt;id&gt; exists in the context, its script is not run again, so an added asset set
	/// later does not replace a skill that is already loaded.
	/// </summary>
	public SkillMasterData GetMasterData(string id)
	{
		SkillMasterData skillMasterData = new SkillMasterData();
		skillMasterData.skillID = id;
		LuaTable table = MelteRen.GetInstance().luaContext.getTable("Skills." + id);
		// Only one load attempt is made. If the table is still absent afterwards, the error is
		// logged and null returned.
		if (table == null)
		{
			this.LoadMasterDataWithSkillID(id);
			table = MelteRen.GetInstance().luaContext.getTable("Skills." + id);
			if (table == null)
			{
				Debug.LogError("SkillMasterManager GetMasterData table is null. id:" + id);
				return null;
			}
		}
		// Each value is converted through its string form. Keys not listed below are ignored, and
		// each listed key overwrites the constructor default.
		foreach (LuaTable.TablePair tablePair in table)
		{
			string key = tablePair.key.ToString();
			string value = tablePair.value.ToString();
			if (key == "skillType")
			{
				// Here and for each enum key, Enum.Parse matches member names and throws
				// ArgumentException for a name the enum lacks, which ends the whole lookup.
				skillMasterData.type = (SkillMasterData.eType)((int)Enum.Parse(typeof(SkillMasterData.eType), value));
			}
			else if (key == "category")
			{
				// Categories are separated by |, and empty pieces are dropped: "Active||Move"
				// yields Active and Move.
				string[] categories = value.Split(new string[]
				{
					"|"
				}, StringSplitOptions.RemoveEmptyEntries);
				skillMasterData.categoryArray = new SkillMasterData.eCategory[categories.Length];
				for (int i = 0; i < categories.Length; i++)
				{
					skillMasterData.categoryArray[i] = (SkillMasterData.eCategory)((int)Enum.Parse(typeof(SkillMasterData.eCategory), categories[i]));
				}
			}
			else if (key == "attribute")
			{
				skillMasterData.attribute = (SkillMasterData.eAttribute)((int)Enum.Parse(typeof(SkillMasterData.eAttribute), value));
			}
			else if (key == "tag")
			{
				skillMasterData.tag = value.Split(new string[]
				{
					"|"
				}, StringSplitOptions.RemoveEmptyEntries);
			}
			else if (key == "elementID")
			{
				skillMasterData.elementID = value;
			}
			else if (key == "isPerforate")
			{
				// bool.Parse accepts only true or false text, in any letter case, and throws
				// FormatException otherwise.
				skillMasterData.isPerforate = bool.Parse(value);
			}
			else if (key == "isForceCritical")
			{
				skillMasterData.isForceCritical = bool.Parse(value);
			}
			else if (key == "isHit")
			{
				skillMasterData.isHit = bool.Parse(value);
			}
			else if (key == "isKnockBack")
			{
				skillMasterData.isKnockBack = bool.Parse(value);
			}
			else if (key == "isIgnoreDefence")
			{
				skillMasterData.isIgnoreDefence = bool.Parse(value);
			}
			else if (key == "isIncludeMonster")
			{
				skillMasterData.isIncludeMonster = bool.Parse(value);
			}
			else if (key == "isIncludeCaller")
			{
				skillMasterData.isIncludeCaller = bool.Parse(value);
			}
			else if (key == "isDeath")
			{
				skillMasterData.isDeath = bool.Parse(value);
			}
			else if (key == "attackInterval")
			{
				skillMasterData.attackInterval = float.Parse(value);
			}
			else if (key == "attachPhaseChangeID")
			{
				skillMasterData.attachPhaseChangeID = value;
			}
			else if (key == "attachPhaseChangeRate")
			{
				// Here and for the other int fields, int.Parse throws on text that is not a whole
				// number, such as "2.5".
				skillMasterData.attachPhaseChangeRate = int.Parse(value);
			}
			else if (key == "attackTileInfluence")
			{
				skillMasterData.attackTileInfluence = (SkillMasterData.eAttackTileInfluence)((int)Enum.Parse(typeof(SkillMasterData.eAttackTileInfluence), value));
			}
			else if (key == "attackTrapInfluence")
			{
				skillMasterData.attackTrapInfluence = (SkillMasterData.eAttackTrapInfluence)((int)Enum.Parse(typeof(SkillMasterData.eAttackTrapInfluence), value));
			}
			else if (key == "attackSubTypeInfluence")
			{
				skillMasterData.attackSubTypeInfluence = (SkillMasterData.eAttackSubTypeInfluence)((int)Enum.Parse(typeof(SkillMasterData.eAttackSubTypeInfluence), value));
			}
			else if (key == "addAttackValue")
			{
				skillMasterData.addAttackValue = int.Parse(value);
			}
			else if (key == "replaceAccuracy")
			{
				skillMasterData.replaceAccuracy = int.Parse(value);
			}
			else if (key == "damageBlur")
			{
				skillMasterData.damageBlur = int.Parse(value);
			}
			else if (key == "damageMinusBlur")
			{
				skillMasterData.damageMinusBlur = int.Parse(value);
			}
			else if (key == "isIronReflection")
			{
				skillMasterData.isIronReflection = bool.Parse(value);
			}
			else if (key == "isRoundAttack")
			{
				skillMasterData.isRoundAttack = bool.Parse(value);
			}
			else if (key == "roundAttackDamage")
			{
				skillMasterData.roundAttackDamage = int.Parse(value);
			}
			else if (key == "roundAttackDamageBlur")
			{
				skillMasterData.roundAttackDamageBlur = int.Parse(value);
			}
			else if (key == "roundAttackEffectName")
			{
				skillMasterData.roundAttackEffectName = value;
			}
			else if (key == "roundAttackAccuracy")
			{
				skillMasterData.roundAttackAccuracy = int.Parse(value);
			}
			else if (key == "roundAttackSEName")
			{
				skillMasterData.roundAttackSEName = value;
			}
			else if (key == "weaknessValue")
			{
				skillMasterData.weaknessValue = float.Parse(value);
			}
			else if (key == "weaknessValueBlur")
			{
				skillMasterData.weaknessValueBlur = float.Parse(value);
			}
			else if (key == "isWeaknessAdding")
			{
				skillMasterData.isWeaknessAdding = bool.Parse(value);
			}
			else if (key == "isIgnoreRangeInfluence")
			{
				skillMasterData.isIgnoreRangeInfluence = bool.Parse(value);
			}
			else if (key == "referenceItemID")
			{
				skillMasterData.referenceItemID = value;
			}
			else if (key == "rangeDisplay")
			{
				skillMasterData.rangeDisplay = (SkillMasterData.eRangeDisplay)((int)Enum.Parse(typeof(SkillMasterData.eRangeDisplay), value));
			}
			else if (key == "name")
			{
				// The table holds a localization key; the stored name is the text it resolves to.
				skillMasterData.name = LocalizedStringManager.GetInstance().getLocalizedString(value, true);
			}
			else if (key == "description")
			{
				skillMasterData.description = LocalizedStringManager.GetInstance().getLocalizedString(value, true);
			}
			else if (key == "VC_105_damageCorrectionValueForPlayer")
			{
				skillMasterData.damageCorrectionValueForPlayer = float.Parse(value);
			}
			else if (key == "VC_105_damageCorrectionValueForMonster")
			{
				skillMasterData.damageCorrectionValueForMonster = float.Parse(value);
			}
			else if (key == "VC_106_overwriteCriticalTitle")
			{
				skillMasterData.overwriteCriticalTitle = value;
			}
			else if (key == "VC_106_overwriteLegendaryCriticalTitle")
			{
				skillMasterData.overwriteLegendaryCriticalTitle = value;
			}
			else if (key == "VC_125_damageRangeRate2")
			{
				skillMasterData.damageRangeRate2 = float.Parse(value);
			}
			else if (key == "VC_125_damageRangeRate3")
			{
				skillMasterData.damageRangeRate3 = float.Parse(value);
			}
			else if (key == "VC_125_damageRangeRate4")
			{
				skillMasterData.damageRangeRate4 = float.Parse(value);
			}
			else if (key == "VC_203_isFixedDamage")
			{
				skillMasterData.isFixedDamage = bool.Parse(value);
			}
			else if (key == "VC_220_priority")
			{
				skillMasterData.priority = int.Parse(value);
			}
			else if (key == "VC_230_isIgnoreExp")
			{
				skillMasterData.isIgnoreExp = bool.Parse(value);
			}
			else if (key == "VC_230_isFloorSkill")
			{
				skillMasterData.isFloorSkill = bool.Parse(value);
			}
		}
		// Attribute None skips this and leaves baseTolerance null. Otherwise the
		// SkillAttribute.Physical or SkillAttribute.Magic table goes to the base class's
		// GetToleranceData.
		if (skillMasterData.attribute != SkillMasterData.eAttribute.None)
		{
			LuaTable attributeTable = MelteRen.GetInstance().luaContext.getTable("SkillAttribute." + skillMasterData.attribute.ToString());
			skillMasterData.baseTolerance = base.GetToleranceData(attributeTable);
		}
		if (!string.IsNullOrEmpty(skillMasterData.elementID))
		{
			// elementID must be an ElementMasterData.eType member name. Any other value throws
			// here, after all keys were read.
			ElementMasterData.eType type = (ElementMasterData.eType)((int)Enum.Parse(typeof(ElementMasterData.eType), skillMasterData.elementID));
			skillMasterData.elementData = ElementMasterManager.GetInstance().GetMasterData(type);
		}
		// The as cast leaves null when the skill has no OnEnable entry or the entry is not a Lua
		// function.
		skillMasterData.onEnableFunction = (MelteRen.GetInstance().luaContext["Skills." + id + ".OnEnable"] as LuaFunction);
		if (skillMasterData.rangeDisplay != SkillMasterData.eRangeDisplay.None)
		{
			skillMasterData.getRangeDisplayFunction = (MelteRen.GetInstance().luaContext["Skills." + id + ".GetRangeDisplay"] as LuaFunction);
		}
		return skillMasterData;
	}
	
	private static SkillMasterManager instance;
	
	/// <summary>
	/// Built-in asset; null when Resources had none or LoadSkillScript caught an exception.
	/// </summary>
	private SkillTableLuaObject skillTableLuaObject;
	
	/// <summary>
	/// Run-time asset set by SetSkillTableLuaObjectAdd and searched first for each skill ID.
	/// </summary>
	private SkillTableLuaObject skillTableLuaObjectAdd;
}
