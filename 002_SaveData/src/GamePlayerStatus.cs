/*
 * Tracks the player's in-game stats: base values come from the level table in
 * InGamePlayerStatusMaster, equipment bonuses are summed from the items equipped in four
 * categories, and special-power data adds to attack, accuracy and luck. AppExp converts total
 * experience into a level and rebuilds hp, atk and def from the table. After equipment changes,
 * UpdateEquippedStatus and UpdateEquippedSkillIDList refresh the equipment totals and skill list
 * that the stat getters and skill getters read. The skill getters filter that list by category and
 * by each skill's enable function, then pick at random among the highest priority.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ゲーム中のキャラクター(プレイヤー)のステータスクラス
/// </summary>
public class GamePlayerStatus : GameBaseStatus
{
	/// <summary>
	/// 所持スキルの情報
	/// </summary>
	private List<string> skillIDList = new List<string>();

	/// <summary>
	/// 装備データカテゴリ
	/// </summary>
	private string[] EQUIP_CATEGORY = new string[]{
		"weapon",
		"shield",
		"armor",
		"helmet"
	};

	private int _level;
	private int _exp;
	/// <summary>
	/// Sums over all equipped categories, rebuilt by UpdateEquippedStatus; they stay zero until it
	/// first runs.
	/// </summary>
	private int equippedHP;
	private int equippedAtk;
	private int equippedDef;
	private int equippedSpeed;
	private int equippedAccuracy;
	private int equippedLuck;
	private int equippedGuard;
	private bool _isTwoHanded;
	private string _attackSEName;
	/// <summary>
	/// One-shot override: GetActiveSkillName returns it once in place of normal selection and then
	/// clears it.
	/// </summary>
	private string _forceExecuteActiveSkillName;
	
	/// <summary>
	/// Starts at level 1 with full HP from the level-1 table row; equipment is not counted until
	/// UpdateEquippedStatus runs.
	/// </summary>
	public GamePlayerStatus() {
		_level = 1;
		InGameExpTableInfo playerStatus = InGamePlayerStatusMaster.GetInstance().GetPlayerStatusWithLevel(_level);
		_name = LocalizedStringManager.GetInstance().getLocalizedString("Game_PlayerName_000", true);
		_hp = playerStatus.hp;
		_atk = playerStatus.atk;
		_def = playerStatus.def;
		_speed = playerStatus.speed;
		_accuracy = playerStatus.accuracy;
		_luck = playerStatus.luck;
		_isTwoHanded = false;
		_forceExecuteActiveSkillName = null;
		_currentHP = _hp;
		_exp = 0;
		_bonusPoint = 0;
		_specialPowerLevel = 0;
		_specialPowerTime = 0;
		_floorUniqueID = "Player";
	}

	public int level {
		get { return _level; }
	}

	public int exp {
		get { return _exp; }
	}

	public bool isTwoHanded {
		get { return _isTwoHanded; }
	}

	public string attackSEName {
		get { return _attackSEName; }
	}

	public string forceExecuteActiveSkillName {
		get { return _forceExecuteActiveSkillName; }
		set { _forceExecuteActiveSkillName = value; }
	}

	/// <summary>
	/// 経験値の加算
	/// </summary>
	/// <returns>レベルアップしたかどうか</returns>
	public bool AppExp(int ex) {
		int stLv = _level;
		_exp += ex;
		
		// Level comes from total experience, so one gain can skip several levels; only a rise
		// changes stats.
		int afterLv = InGamePlayerStatusMaster.GetInstance().CalculateLevel(_exp);
		bool isLevelUp = false;
		if (stLv < afterLv) {
			InGameExpTableInfo playerStatus = InGamePlayerStatusMaster.GetInstance().GetPlayerStatusWithLevel(afterLv);
			_level = afterLv;
			// Only hp, atk and def are refreshed; speed, accuracy and luck keep earlier values.
			// _hp stores max HP including equipment, while atk and def equipment is added later by
			// the getters.
			_hp = playerStatus.hp + equippedHP;
			_atk = playerStatus.atk;
			_def = playerStatus.def;
			// A level-up fully heals to the new max HP.
			_currentHP = GetCurrentMaxHP();
			isLevelUp = true;
		}

		return isLevelUp;
	}

	/// <summary>
	/// 適用されるべき経験値を計算
	/// </summary>
	/// <returns>適用されるべき経験値</returns>
	/// <param name="ex">適用される本来の経験値</param>
	public int CalculateExp(int ex) {
		// ExpBonus is a percentage; for example, a bonus of 25 gives a factor of 1.25.
		float bonusExp = 1.0f;
		
		if (IsContainSkillBonusParam("ExpBonus")) {
			bonusExp += GetSkillBonusParam("ExpBonus") / 100.0f;
		}
		
		// 小数点以下切り捨て誤差修正(関係したらめんどくさいので変えない)
		float retExp = ex * bonusExp + 0.1f;
		// Example: ex 10 at 1.25 gives 12.5, plus 0.1 gives 12.6, which rounds to 13. Mathf.Round
		// would send an exact 12.5 to the even 12.
		return (int)Mathf.Round(retExp);
	}

	/// <summary>
	/// 装備情報を反映
	/// </summary>
	public void UpdateEquippedStatus() {
		// Totals are reset first so that repeated calls do not stack bonuses.
		equippedHP = 0;
		equippedAtk = 0;
		equippedDef = 0;
		equippedSpeed = 0;
		equippedAccuracy = 0;
		equippedLuck = 0;
		equippedGuard = 0;
		_isTwoHanded = false;
		foreach (string cat in EQUIP_CATEGORY) {
			UserItemsData items = UserItemsManager.GetInstance().GetEquipedData(cat);
			equippedHP += items.hp;
			equippedAtk += items.atk;
			equippedDef += items.def;
			equippedSpeed += items.speed;
			equippedAccuracy += items.accuracy;
			equippedLuck += items.luck;
			equippedGuard += items.guard;

			// _isTwoHanded is reset above and set to true here only when the weapon is two-handed.
			if (cat == "weapon" && items.isTwoHanded) {
				_isTwoHanded = true;
			}

			// _attackSEName is not reset above, so an earlier value stays when the weapon gives no
			// sound name.
			if (cat == "weapon" && items.attackSEName != null && items.attackSEName != "") {
				_attackSEName = items.attackSEName;
			}
		}
		
		InGameExpTableInfo playerStatus = InGamePlayerStatusMaster.GetInstance().GetPlayerStatusWithLevel(_level);
		// Read before _hp changes, so the difference below is the change in max HP.
		int beforeHp = GetCurrentMaxHP();
		_hp = playerStatus.hp + equippedHP;
		// Current HP moves by the max-HP change, kept between 1 and the new max. Example: max 100
		// to 120 with 50 current gives 70; max 100 to 70 with 10 current gives 1.
		_currentHP = Mathf.Clamp(_currentHP + (GetCurrentMaxHP() - beforeHp), 1, GetCurrentMaxHP());
	}
	
	/// <summary>
	/// 装備情報を元に取得できるスキルID一覧を更新する
	/// </summary>
	public void UpdateEquippedSkillIDList() {
		// Rebuilt from scratch in category order; empty and repeated IDs are skipped.
		skillIDList.Clear();
		foreach (string cat in EQUIP_CATEGORY) {
			string[] skillIDs = UserItemsManager.GetInstance().GetEquipedData(cat).skillIDs;
			if (skillIDs != null && skillIDs.Length > 0) {
				for (int i = 0;i < skillIDs.Length;i ++) {
					if (!string.IsNullOrEmpty(skillIDs[i]) && !skillIDList.Contains(skillIDs[i])) {
						skillIDList.Add(skillIDs[i]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 取得できるスキルID一覧を返す
	/// </summary>
	public List<string> GetSkillIDList() {
		// Returns the internal list itself, so changes by a caller alter later skill selection.
		return skillIDList;
	}

	public override int GetCurrentAtk() {
		// Attack is the base value, plus the equipment total, plus any special-power bonus.
		int ret = base.GetCurrentAtk() + equippedAtk;
		SpecialPowerMasterData specialPowerMasterData = GetCurrentSpecialPowerData();
		if (specialPowerMasterData != null) {
			ret += specialPowerMasterData.attack;
		}
		return ret;
	}

	public override int GetCurrentDef() {
		int ret = base.GetCurrentDef() + equippedDef;
		return ret;
	}
	
	public override int GetCurrentSpeed() {
		int ret = base.GetCurrentSpeed() + equippedSpeed;
		return ret;
	}
	
	public override int GetCurrentAccuracy(bool ignorePhaseChange = false) {
		// Base accuracy is taken with true; the HitDecrease cut is then applied here, after
		// equipment.
		int ret = base.GetCurrentAccuracy(true) + equippedAccuracy;
		if (HasPhaseType(PhaseChangeMasterData.eType.HitDecrease, true)) {
			BasePhaseChangeInfo phaseInfo = FindPhaseChangeInfoWithType(PhaseChangeMasterData.eType.HitDecrease);
			// Example: 80 with valuePar 25 becomes 80 × 0.75 = 60, with any fraction truncated.
			// The special-power bonus below is added after this cut, so it is not reduced.
			ret = (int)(((float)ret) * ((100.0f - phaseInfo.master.valuePar) / 100.0f));
		}
		SpecialPowerMasterData specialPowerMasterData = GetCurrentSpecialPowerData();
		if (specialPowerMasterData != null) {
			ret += specialPowerMasterData.accuracy;
		}
		return ret;
	}
	
	public override int GetCurrentLuck() {
		int ret = base.GetCurrentLuck() + equippedLuck;
		SpecialPowerMasterData specialPowerMasterData = GetCurrentSpecialPowerData();
		if (specialPowerMasterData != null) {
			ret += specialPowerMasterData.luck;
		}
		return ret;
	}
	
	public override int GetCurrentGuard() {
		int ret = base.GetCurrentGuard() + equippedGuard;
		return ret;
	}
	
	// スペシャルパワーレベルから現在のスペシャルパワーデータを取得
	private SpecialPowerMasterData GetCurrentSpecialPowerData() {
		// Callers treat a null result as no special-power bonus.
		return SpecialPowerMasterManager.GetInstance().GetMasterData(_specialPowerLevel);
	}

	/// <summary>
	/// 行動スキルを取得
	/// </summary>
	public string GetActiveSkillName() {
		// A forced skill takes priority and is consumed, so the next call falls back to normal
		// selection.
		if (!string.IsNullOrEmpty(_forceExecuteActiveSkillName)) {
			string ret = string.Copy(_forceExecuteActiveSkillName);
			_forceExecuteActiveSkillName = null;
			return ret;
		}

		return GetEnabledSkillName(SkillMasterData.eCategory.Active);
	}

	/// <summary>
	/// 行動後スキルを取得
	/// </summary>
	public string GetActiveAfterSkillName() {
		return GetEnabledSkillName(SkillMasterData.eCategory.ActiveAfter);
	}

	/// <summary>
	/// フロアパッシブスキル一覧を取得
	/// </summary>
	public string[] GetPassiveFloorSkillNames() {
		// Unlike the single-skill getters, this returns every enabled skill in the category
		// without priority filtering.
		return GetEnabledSkillNames(SkillMasterData.eCategory.PassiveFloor);
	}

	/// <summary>
	/// バトルパッシブスキルを取得
	/// </summary>
	public string GetPassiveBattleSkillName() {
		return GetEnabledSkillName(SkillMasterData.eCategory.PassiveBattle);
	}

	/// <summary>
	/// 被ヒットパッシブスキルを取得
	/// </summary>
	public string GetPassiveHitSkillName(string target) {
		return GetEnabledSkillName(SkillMasterData.eCategory.PassiveHit, target);
	}

	/// <summary>
	/// ターン終了時パッシブスキルを取得
	/// </summary>
	public string GetPassiveTurnSkillName() {
		return GetEnabledSkillName(SkillMasterData.eCategory.PassiveTurn);
	}

	/// <summary>
	/// 移動パッシブスキルを取得
	/// </summary>
	public string GetMoveSkillName() {
		return GetEnabledSkillName(SkillMasterData.eCategory.Move);
	}

	/// <summary>
	/// 指定カテゴリの使用可能スキルから最優先のものを1つ取得
	/// </summary>
	/// <param name="category">データカテゴリ</param>
	/// <param name="target">スキル有効判定に渡す対象</param>
	private string GetEnabledSkillName(SkillMasterData.eCategory category, string target = null) {
		List<SkillMasterData> enabledSkillMasterDataList = GetEnabledSkillMasterDataList(category, target);
		if (enabledSkillMasterDataList.Count > 0) {
			// Example: enabled priorities 3, 5 and 5 leave the two skills with priority 5; Range
			// excludes its upper bound, so each has an even chance.
			int maxPriority = enabledSkillMasterDataList.Max(x => x.priority);
			List<SkillMasterData> rets = enabledSkillMasterDataList.Where(x => x.priority == maxPriority).ToList();
			int calcRandom = UnityEngine.Random.Range(0, rets.Count);
			return rets[calcRandom].skillID;
		}

		// No enabled skill in the category yields null.
		return null;
	}

	/// <summary>
	/// 指定カテゴリの使用可能スキル一覧を取得
	/// </summary>
	/// <param name="category">データカテゴリ</param>
	/// <param name="target">スキル有効判定に渡す対象</param>
	private string[] GetEnabledSkillNames(SkillMasterData.eCategory category, string target = null) {
		return GetEnabledSkillMasterDataList(category, target).Select(x => x.skillID).ToArray();
	}

	/// <summary>
	/// 指定カテゴリの使用可能スキルMasterData一覧を取得
	/// </summary>
	/// <param name="category">データカテゴリ</param>
	/// <param name="target">スキル有効判定に渡す対象</param>
	private List<SkillMasterData> GetEnabledSkillMasterDataList(SkillMasterData.eCategory category, string target = null) {
		List<SkillMasterData> enabledSkillMasterDataList = new List<SkillMasterData>();
		foreach (string skillID in skillIDList) {
			SkillMasterData data = SkillMasterManager.GetInstance().GetMasterData(skillID);
			if (data.IsContainsCategory(category)) {
				if (data.onEnableFunction != null) {
					// The enable function is called with "Player" and the optional target.
					object obj = data.onEnableFunction.call("Player", target);
					if (obj != null && obj.GetType() == typeof(string)) {
						string ret = obj as string;
						// Only a string result exactly equal to "true" enables the skill; null or
						// any other value leaves it out.
						if (ret == "true") {
							enabledSkillMasterDataList.Add(data);
						}
					}
				} else {
					// Skills without an enable function are always enabled for their category.
					enabledSkillMasterDataList.Add(data);
				}
			}
		}
		
		return enabledSkillMasterDataList;
	}
}
