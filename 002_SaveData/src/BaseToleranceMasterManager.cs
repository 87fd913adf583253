/*
 * Converts a Lua table of tolerance settings into BaseToleranceMasterData. Each key names one of
 * five reactions (weakness, half, invalid, absorption, reflection) for either monster types or
 * phase changes. Each value is a '|'-separated list of enum names; GetToleranceData gathers the
 * names into ten lists and turns each list into an array. Every array in the result is non-null,
 * and it is empty when the table is null or lacks that key.
 */
using UnityEngine;
using System.Collections.Generic;
using SLua;
using System;

/// <summary>
/// Fields start null here; GetToleranceData assigns every one of them.
/// </summary>
public class BaseToleranceMasterData
{
	public MonsterMasterData.eType[] weaknessMonsterTypeArray = null;
	public MonsterMasterData.eType[] halfMonsterTypeArray = null;
	public MonsterMasterData.eType[] invalidMonsterTypeArray = null;
	public MonsterMasterData.eType[] absorptionMonsterTypeArray = null;
	public MonsterMasterData.eType[] reflectionMonsterTypeArray = null;

	public PhaseChangeMasterData.ePhaseChange[] weaknessPhaseChangeArray = null;
	public PhaseChangeMasterData.ePhaseChange[] halfPhaseChangeArray = null;
	public PhaseChangeMasterData.ePhaseChange[] invalidPhaseChangeArray = null;
	public PhaseChangeMasterData.ePhaseChange[] absorptionPhaseChangeArray = null;
	public PhaseChangeMasterData.ePhaseChange[] reflectionPhaseChangeArray = null;
}

public class BaseToleranceMasterManager
{
	public BaseToleranceMasterManager ()
	{
	}

	/// <summary>
	/// Virtual, so a subclass can read the table differently.
	/// </summary>
	public virtual BaseToleranceMasterData GetToleranceData(LuaTable table) {
		BaseToleranceMasterData result = new BaseToleranceMasterData();

		List<MonsterMasterData.eType> weaknessMonsterTypeList = new List<MonsterMasterData.eType>();
		List<MonsterMasterData.eType> halfMonsterTypeList = new List<MonsterMasterData.eType>();
		List<MonsterMasterData.eType> invalidMonsterTypeList = new List<MonsterMasterData.eType>();
		List<MonsterMasterData.eType> absorptionMonsterTypeList = new List<MonsterMasterData.eType>();
		List<MonsterMasterData.eType> reflectionMonsterTypeList = new List<MonsterMasterData.eType>();

		List<PhaseChangeMasterData.ePhaseChange> weaknessPhaseChangeList = new List<PhaseChangeMasterData.ePhaseChange>();
		List<PhaseChangeMasterData.ePhaseChange> halfPhaseChangeList = new List<PhaseChangeMasterData.ePhaseChange>();
		List<PhaseChangeMasterData.ePhaseChange> invalidPhaseChangeList = new List<PhaseChangeMasterData.ePhaseChange>();
		List<PhaseChangeMasterData.ePhaseChange> absorptionPhaseChangeList = new List<PhaseChangeMasterData.ePhaseChange>();
		List<PhaseChangeMasterData.ePhaseChange> reflectionPhaseChangeList = new List<PhaseChangeMasterData.ePhaseChange>();

		if (table != null) {
			foreach(var kv in table) {
				string key = kv.key.ToString();
				// Keys and values are read through ToString, so any Lua value type is taken as
				// text; an empty value is skipped.
				string val = kv.value.ToString();
				if (!string.IsNullOrEmpty(val)) {
					// Empty pieces are dropped, so "A||B|" yields the two names A and B.
					string[] vals = val.Split(new char[]{'|'}, StringSplitOptions.RemoveEmptyEntries);
					foreach(var v in vals) {
						// The branch is chosen by substring before the exact key is checked. A key
						// containing Monster is parsed as monster types even when it matches none
						// of the five names, and its values are then discarded. Keys containing
						// neither substring are ignored.
						if (key.IndexOf("Monster") >= 0) {
							// Enum.Parse is case-sensitive here and throws for a name that is not
							// a member, which ends the whole conversion.
							MonsterMasterData.eType d = (MonsterMasterData.eType)System.Enum.Parse(typeof(MonsterMasterData.eType), v);
							if (key == "weaknessMonsterTypeList") {
								weaknessMonsterTypeList.Add(d);
							}
							else if (key == "halfMonsterTypeList") {
								halfMonsterTypeList.Add(d);
							}
							else if (key == "invalidMonsterTypeList") {
								invalidMonsterTypeList.Add(d);
							}
							else if (key == "absorptionMonsterTypeList") {
								absorptionMonsterTypeList.Add(d);
							}
							else if (key == "reflectionMonsterTypeList") {
								reflectionMonsterTypeList.Add(d);
							}
						}
						else if (key.IndexOf("PhaseChange") >= 0) {
							PhaseChangeMasterData.ePhaseChange d = (PhaseChangeMasterData.ePhaseChange)System.Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), v);
							if (key == "weaknessPhaseChangeList") {
								weaknessPhaseChangeList.Add(d);
							}
							else if (key == "halfPhaseChangeList") {
								halfPhaseChangeList.Add(d);
							}
							else if (key == "invalidPhaseChangeList") {
								invalidPhaseChangeList.Add(d);
							}
							else if (key == "absorptionPhaseChangeList") {
								absorptionPhaseChangeList.Add(d);
							}
							else if (key == "reflectionPhaseChangeList") {
								reflectionPhaseChangeList.Add(d);
							}
						}						
					}
				}
			}
		}
		// ToArray on an unused list gives a zero-length array, so no field is left null.
		result.weaknessMonsterTypeArray = weaknessMonsterTypeList.ToArray();
		result.halfMonsterTypeArray = halfMonsterTypeList.ToArray();
		result.invalidMonsterTypeArray = invalidMonsterTypeList.ToArray();
		result.absorptionMonsterTypeArray = absorptionMonsterTypeList.ToArray();
		result.reflectionMonsterTypeArray = reflectionMonsterTypeList.ToArray();
		result.weaknessPhaseChangeArray = weaknessPhaseChangeList.ToArray();
		result.halfPhaseChangeArray = halfPhaseChangeList.ToArray();
		result.invalidPhaseChangeArray = invalidPhaseChangeList.ToArray();
		result.absorptionPhaseChangeArray = absorptionPhaseChangeList.ToArray();
		result.reflectionPhaseChangeArray = reflectionPhaseChangeList.ToArray();
		return result;
	}
}
