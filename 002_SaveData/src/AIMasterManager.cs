/*
 * Runs monster AI Lua scripts, taken from a bundled table asset and an optional add-on table,
 * inside the single Lua context held by MelteRen, and hands back each AI's hook functions.
 * LoadMonsterAIScript and SetMonsterAITableLuaObjectAdd run the shared common script.
 * GetFunctionData checks for the global AIs.<id> table and, only when it is missing, runs that
 * id's script through LoadFunctionData before reading the hooks. Each per-id script therefore runs
 * on first request rather than up front.
 */
using UnityEngine;
using SLua;

/// <summary>
/// Singleton that feeds monster AI Lua scripts into the shared MelteRen context. The add-on
/// table, when set, takes priority over the bundled one per id.
/// </summary>
public class AIMasterManager
{
	private static AIMasterManager instance = null;

	private MonsterAITableLuaObject monsterAITableLuaObject = null;
	/// <summary>
	/// Set from outside by SetMonsterAITableLuaObjectAdd; both id lookups below consult it before
	/// the bundled table.
	/// </summary>
	private MonsterAITableLuaObject monsterAITableLuaObjectAdd = null;

	public AIMasterManager ()
	{
	}

	public static AIMasterManager GetInstance () {
		if (instance == null) {
			instance = new AIMasterManager ();
		}

		return instance;
	}

	public void LoadMonsterAIScript() {
		try {
			// Loading runs the bundled common script at once. Any failure leaves the bundled table
			// null, which the lookups below then treat as holding no ids.
			this.monsterAITableLuaObject = Resources.Load<MonsterAITableLuaObject> ("ScriptableObject/Monster/MonsterAITableLuaObject");
			if (this.monsterAITableLuaObject != null) {
				MelteRen.GetInstance ().luaContext.doString (this.monsterAITableLuaObject.commonLuaScript);
			}
		} catch (System.Exception e) {
		    this.monsterAITableLuaObject = null;
		}
	}

	public void SetMonsterAITableLuaObjectAdd (MonsterAITableLuaObject obj) {
		this.monsterAITableLuaObjectAdd = obj;

		// The add-on common script runs only when no bundled table is loaded at the time of this
		// call; if LoadMonsterAIScript already succeeded, only the bundled common script has run.
		if (this.monsterAITableLuaObject == null && this.monsterAITableLuaObjectAdd != null) {
			MelteRen.GetInstance ().luaContext.doString (this.monsterAITableLuaObjectAdd.commonLuaScript);
		}
	}

	public void LoadFunctionData(string id) {
		MonsterAITableData tableData = this.monsterAITableLuaObjectAdd == null ? null : this.monsterAITableLuaObjectAdd.GetLuaTableData(id);
		if (tableData == null) {
			tableData = this.monsterAITableLuaObject == null ? null : this.monsterAITableLuaObject.GetLuaTableData(id);
			if (tableData==null)
			{
				Debug.LogError("AIMasterManager LoadFunctionData tableData is null. id:"+id);
				return;
			}
		}
		MelteRen.GetInstance().luaContext.doString(tableData.luaScript);
	}

	public string[] GetNecessarySkillIDs(string id) {
		// Returns null rather than an empty array when neither table holds the id.
		MonsterAITableData tableData = this.monsterAITableLuaObjectAdd == null ? null : this.monsterAITableLuaObjectAdd.GetLuaTableData(id);
		if (tableData == null) {
			tableData = this.monsterAITableLuaObject == null ? null : this.monsterAITableLuaObject.GetLuaTableData(id);
			if (tableData==null)
			{
				Debug.LogError("AIMasterManager GetNecessarySkillIDs tableData is null. id:"+id);
				return null;
			}
		}
		return tableData.necessarySkillIDs;
	}


	public AIFunctionsData GetFunctionData(string id) {
		AIFunctionsData functions = new AIFunctionsData();
		string s = "AIs.";
		// The table path is the id under AIs: id "A01" gives "AIs.A01" and hooks such as
		// "AIs.A01.OnLoad".
		var table = MelteRen.GetInstance().luaContext.getTable(s+id);
		if (table == null) {
			LoadFunctionData(id);
			table = MelteRen.GetInstance().luaContext.getTable(s+id);
			// A script that does not create the table is only logged, and the hook reads below
			// still run.
			if (table==null)
			{
				Debug.LogError("AIMasterManager GetFunctionData table is null. id:"+id);
			}
		}
		// Each hook is cast with as, so a value that is not a LuaFunction is stored as null and
		// callers see an absent hook as a null field.
		functions.onLoadFunction = MelteRen.GetInstance().luaContext[s+id+".OnLoad"] as LuaFunction;
		functions.onStartFunction = MelteRen.GetInstance().luaContext[s+id+".OnStart"] as LuaFunction;
		functions.onMoveFunction = MelteRen.GetInstance().luaContext[s+id+".OnMove"] as LuaFunction;
		functions.onAttackFunction = MelteRen.GetInstance().luaContext[s+id+".OnAttack"] as LuaFunction;
		functions.onDefenseFunction = MelteRen.GetInstance().luaContext[s+id+".OnDefense"] as LuaFunction;
		functions.onHitFunction = MelteRen.GetInstance().luaContext[s+id+".OnHit"] as LuaFunction;
		functions.onTurnFunction = MelteRen.GetInstance().luaContext[s+id+".OnTurn"] as LuaFunction;
		functions.onUpdateDarknessFunction = MelteRen.GetInstance().luaContext[s+id+".OnUpdateDarkness"] as LuaFunction;
		functions.onUsedPlayerSkill = MelteRen.GetInstance().luaContext[s+id+".OnUsedPlayerSkill"] as LuaFunction;
		functions.onCounterattackFunction = MelteRen.GetInstance().luaContext[s+id+".OnCounterattack"] as LuaFunction;
		functions.onDeadFunction = MelteRen.GetInstance().luaContext[s+id+".OnDead"] as LuaFunction;
		return functions;
	}
}
