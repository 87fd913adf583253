/*
 * Carries the state of one battle action: its kind, the skill or item in use, the targets, the
 * results and a per-skill use counter. Skill type, attribute and element are not stored. They are
 * looked up by skillID on every call, so they follow skillID as soon as it changes.
 */
using System.Collections.Generic;

/// <summary>
/// 戦闘情報（行動の種類・対象・攻撃結果・スキル使用履歴）
/// </summary>
public class BattleInfo
{
	/// <summary>行動の種類</summary>
	public enum eActionType
	{
		Normal,
		Skill,
	}

	/// <summary>行動の種類</summary>
	public eActionType actionType = eActionType.Normal;
	/// <summary>使用中のスキルID</summary>
	public string skillID;
	/// <summary>使用中のアイテムID</summary>
	public string itemID;
	/// <summary>使用中の実アイテムID</summary>
	public string actualItemID;
	/// <summary>スキルの対象をリセットするか</summary>
	public bool isResetSkill;
	/// <summary>攻撃対象のモンスターID</summary>
	public List<string> targetMonsterList = new List<string>();
	/// <summary>攻撃対象のフロアモンスターID</summary>
	public List<string> targetFloorMonsterIDList = new List<string>();
	/// <summary>攻撃結果</summary>
	public List<AttackResult> attackResultList = new List<AttackResult>();
	/// <summary>スキルで受けたダメージ情報</summary>
	public List<DamageInfo> damageInfoListForSkill = new List<DamageInfo>();

	/// <summary>スキルID毎の使用回数</summary>
	private Dictionary<string, int> skillHistory = new Dictionary<string, int>();

	/// <summary>
	/// A null or empty skillID returns null without a lookup, and the three getters below turn that
	/// into None or an empty string.
	/// </summary>
	private SkillMasterData GetSkillData()
	{
		if( string.IsNullOrEmpty( skillID ) ) return null;
		return SkillMasterManager.GetInstance().GetMasterData( skillID );
	}

	public SkillMasterData.eType GetSkillType()
	{
		SkillMasterData skillData = GetSkillData();
		return skillData == null ? SkillMasterData.eType.None : skillData.type;
	}

	public SkillMasterData.eAttribute GetSkillAttribute()
	{
		SkillMasterData skillData = GetSkillData();
		return skillData == null ? SkillMasterData.eAttribute.None : skillData.attribute;
	}

	public string GetSkillElement()
	{
		SkillMasterData skillData = GetSkillData();
		return skillData == null || skillData.elementID == null ? string.Empty : skillData.elementID;
	}

	/// <summary>対象にモンスターIDが含まれるか</summary>
	/// <param name="fuzzySearch">部分一致で調べる</param>
	public bool IsContainTarget( string monsterID, bool fuzzySearch )
	{
		foreach( string target in targetMonsterList )
		{
			if( target == monsterID ) return true;
			// An exact match is tested first. With fuzzySearch, a target that contains monsterID
			// also counts, e.g. target "slime_02" matches "slime". Null values are left out of the
			// partial test.
			if( fuzzySearch && target != null && monsterID != null && target.Contains( monsterID ) ) return true;
		}
		return false;
	}

	public bool IsContainTargetWithFloorMonsterID( string floorMonsterID )
	{
		return targetFloorMonsterIDList.Contains( floorMonsterID );
	}

	public void UpdateSkillHistory( string id )
	{
		if( string.IsNullOrEmpty( id ) ) return;
		// A count starts at 1 on first use. Null or empty ids are never recorded, so
		// GetSkillHistory returns 0 for them.
		if( skillHistory.ContainsKey( id ) ) skillHistory[id]++;
		else skillHistory.Add( id, 1 );
	}

	public int GetSkillHistory( string id )
	{
		int count;
		return ( id != null && skillHistory.TryGetValue( id, out count ) ) ? count : 0;
	}

	public Dictionary<string, int> GetSkillHistoryList()
	{
		// This returns the live dictionary, not a copy, so edits made by the caller change this
		// history.
		return skillHistory;
	}

	public void SetSkillHistoryList( Dictionary<string, int> history )
	{
		// Stores a copy, so later edits to the passed dictionary do not leak in; null resets the
		// history to empty.
		skillHistory = history == null ? new Dictionary<string, int>() : new Dictionary<string, int>( history );
	}

	public void ClearSkillHistory()
	{
		skillHistory.Clear();
	}
}
