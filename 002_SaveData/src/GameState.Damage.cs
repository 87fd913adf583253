/*
 * Works out and plays out one hit from a caller to a target, where either side is the player (the
 * literal id "Player") or a floor monster looked up by its unique id. AddDamage first gathers both
 * sides' status and view objects, then computes an integer damage from attack, defence, skill
 * data, critical, sleep, blur and phase changes. It hands the rest to the callback given to
 * PlayFlyAnimation, which applies HP, reactions, animations, drops, knockback and falls. The
 * callback and shared counters such as targetsDamageAnimationCount tie the finished hit back to
 * the caller. The queued tile, trap and sub-type influence lists are then drained.
 */
using UnityEngine;
using System;

public partial class GameState : StateMachine {

	#region ダメージ処理
	//ダメージ処理
	public UpdateCurrentHPResult AddDamage(Action callback, string caller, string target, bool isCritical, ExeAttackInfo exeAttackInfo, SkillMasterData skillData=null, bool isRoundAttack=false, bool isIronReflectionDamage=false, int fixedDamageValue=0) {
		//ダメージ情報
		GameBaseStatus callerStatus = null;
		GameBaseStatus targetStatus = null;
		GameEnemyStatus targetMonsterStatus = null;
		BaseSSCharacterView callerView = null;
		BaseSSCharacterView targetView = null;
		PlayerView targetPlayerView = null;
		MonsterView targetMonsterView = null;
		//
		if(caller == "Player") {
			// The player has a single status and view, so no lookup is needed; any other caller id
			// is resolved as a floor monster, and a failed lookup is only logged.
			callerStatus = player.status;
			callerView = GameViewController.GetInstance().GetPlayerView();
		}
		else {
			callerStatus = GetFloorMonsterStatus(caller);
			if(callerStatus == null) {
				Debug.LogError("AddDamage callerStatus is null. caller:" + caller);
			}
			else {
				callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
				if(callerView == null) {
					Debug.LogError("AddDamage callerView is null. caller:" + caller);
				}
			}
		}
		//
		if(target == "Player") {
			targetStatus = player.status;
			targetPlayerView = GameViewController.GetInstance().GetPlayerView();
			targetView = targetPlayerView;
		}
		else {
			// The target's monster-typed status is kept separately because the monster-only
			// branches later read fields such as beatExp, dieAnim replacements and boss drop data
			// from it.
			targetMonsterStatus = GetFloorMonsterStatus(target);
			targetStatus = targetMonsterStatus;
			if(targetStatus == null) {
				Debug.LogError("AddDamage targetStatus is null. target:" + target);
			}
			else {
				targetMonsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
				targetView = targetMonsterView;
				if(targetMonsterView == null) {
					Debug.LogError("AddDamage targetMonsterView is null. target:" + target);
				}
			}
		}
		// Working values for the calculation below; they keep these defaults (plain physical hit,
		// no knockback, rate 100, range "Target") unless the executing skill or the round and
		// iron-reflection modes overwrite them.
		int currentHP = 0;
		int nextHP = 0;
		int damage = 0;
		float attackRate = 0.0f;
		float defenceRate = 0.0f;
		float attackValue = 0.0f;
		float defenceValue = 0.0f;
		int magicDamage = 0;
		bool isSleeping = false;
		SkillMasterData duringExecutionSkillData = null;
		SkillMasterData.eType skillType = SkillMasterData.eType.PhysicalAttack;
		SkillMasterData.eAttribute attribute = SkillMasterData.eAttribute.Physical;
		ElementMasterData elementData = null;
		bool ignoreReflection = false;
		bool knockBack = false;
		bool isIgnoreDefence = false;
		bool isDeath = false;
		bool isEnableDeath = false;
		string attachPhaseChangeID = null;
		int attachPhaseChangeRate = 100;
		//
		int damageBlur = 0;
		int damageMinusBlur = 0;
		string range = "Target";
		bool fall = false;
		bool isIgnoreRangeInfluence = false;
		Vector2 knockBackIndex = new Vector2(-1.0f, -1.0f);
		//
		int roundAttackDamage = 0;
		int roundAttackDamageBlur = 0;
		//
		float passiveHitSkillDamageRate = 1.0f;
		string passiveHitSkillDamageAnimName = null;
		//
		float damageRangeRate2 = 0.6f;
		float damageRangeRate3 = DEFAULT_DAMAGE_RANGE_RATE_3;
		float damageRangeRate4 = DEFAULT_DAMAGE_RANGE_RATE_4;
		//
		PhaseChangeMasterData.ePhaseChange[] callerPhaseChangeArray = callerStatus.GetPhaseChangeArray();
		PhaseChangeMasterData.ePhaseChange[] targetPhaseChangeArray = targetStatus.GetPhaseChangeArray();
		//
		int dragColum = currentDragIndexArray == null ? 0 : _currentPlayerDragColum;
		MonsterView.eAnim targetMonsterDamageAnim = targetMonsterStatus == null ? MonsterView.eAnim.Damage :	targetMonsterStatus.GetReplaceDamageAnimation(MonsterView.eAnim.Damage, dragColum);
		PlayerView.eAnim targetPlayerDamageAnim = PlayerView.eAnim.Damage;
		//
		UpdateCurrentHPResult result = null;
		//
		bool isIgnoreExp = false;
		//
		bool isFloorSkill = false;
		//
		duringExecutionSkillData = callerStatus.GetDuringExecutionSkillData();
		if(duringExecutionSkillData == null && skillData != null) {
			duringExecutionSkillData = skillData;
		}
		currentHP = targetStatus.currentHP;
		// Callers other than the player scale attack by 0.6, and targets other than the player
		// scale defence by 0.5; the player uses the PLAYER_ATTACK_RATE and PLAYER_DIFENCE_RATE
		// constants instead.
		attackRate = caller == "Player" ? PLAYER_ATTACK_RATE : 0.6f;
		defenceRate = target == "Player" ? PLAYER_DIFENCE_RATE : 0.5f;
		int skillDamage = exeAttackInfo.skillDamage;
		// A positive replaceSkillDamage on the target overrides the attack's skillDamage. A
		// non-zero skillDamage then becomes the attack value in place of the caller's current
		// attack.
		if(targetStatus.replaceSkillDamage > 0) {
			skillDamage = targetStatus.replaceSkillDamage;
		}
		int callerCurrentAtk = caller == "Player" ? player.status.GetCurrentAtk() : callerStatus.GetCurrentAtk();
		attackValue = skillDamage != 0 ? (float)skillDamage : (float)callerCurrentAtk;
		defenceValue = target == "Player" ? player.status.GetCurrentDef() : targetStatus.GetCurrentDef();
		// Magic damage is taken from the attack value at this point, so the AddAtkValue, drunk,
		// level, addAttackValue and correction adjustments made below never reach a magic hit.
		magicDamage = callerStatus.CalculateMagicDamage((int)attackValue);
		// The flat AddAtkValue bonus is skipped for fixed-damage skills and clamped at 0. For
		// example, attack 30 with AddAtkValue -40 gives 0, not -10.
		if(callerStatus.GetUniqueDataDictionaryIntValue("AddAtkValue") != 0) {
			if(duringExecutionSkillData == null || duringExecutionSkillData.isFixedDamage == false) {
				//攻撃力に変動が無いスキルの場合は　上限突破系は機能させない
				attackValue = Mathf.Max(0, (((int)attackValue)+callerStatus.GetUniqueDataDictionaryIntValue("AddAtkValue")));
			}
		}
		// The drunk bonus is read from DrunkAddAtkValue but is added only while the caller
		// actually has the Drunk phase change, again never for fixed-damage skills and clamped at
		// 0.
		int addAtkValueForDrunk = callerStatus.GetUniqueDataDictionaryIntValue("DrunkAddAtkValue");
		//酔っぱらい系は指定したスキルにはつけない
		if(addAtkValueForDrunk != 0) {
			if(duringExecutionSkillData == null || duringExecutionSkillData.isFixedDamage == false) {
				//攻撃力に変動が無いスキルの場合は　上限突破系は機能させない
				if(callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk, true)) {
					attackValue = Mathf.Max(0, (((int)attackValue)+addAtkValueForDrunk));
				}
			}
		};
		// Unlike the attack bonus, the target's AddDefValue is added without a lower clamp, so a
		// negative value can push defence below zero and raise damage.
		if(targetStatus.GetUniqueDataDictionaryIntValue("AddDefValue") != 0) {
			defenceValue = ((int)defenceValue)+targetStatus.GetUniqueDataDictionaryIntValue("AddDefValue");
		}
		// Monster skill attacks with a non-zero skillDamage gain 2 × monsterLevel ×
		// MIN_BATTLE_WAIT_TIME on top, unless the skill is fixed-damage; player attacks never get
		// this.
		if(caller != "Player" && skillDamage != 0) {
			if(duringExecutionSkillData == null || duringExecutionSkillData.isFixedDamage == false) {
				//攻撃力に変動が無いスキルの場合は　上限突破系は機能させない
				attackValue += 2.0f*(callerStatus.monsterLevel*MIN_BATTLE_WAIT_TIME);
			}
		}
		Vector2 currentIndex = targetStatus.GetCurrentIndex();
		Vector2 pos = targetView.GetPosition();
		BaseSSCharacterView.eDirection direction = GetAttackDirection(caller, target);
		//
		ignoreReflection = callerStatus.isIgnoreReflection;
		isEnableDeath = targetStatus.isEnableDeath;
		//
		Vector2 callerPos = callerView.GetPosition();
		Vector2 targetPos = pos;
		// Any of the four sleep-like states counts as sleeping; it only matters for criticals,
		// where damage is multiplied by 1.2.
		isSleeping = targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Sleep, true) 
				|| targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.DeepSleep, true) 
				|| targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Coma, true) 
				|| targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.ComaForPlayer, true);
		// The passive-hit rate and animation are read and then reset at once to 1.0 and null, so
		// they affect only this one hit.
		passiveHitSkillDamageRate = targetStatus.passiveHitSkillDamageRate;
		passiveHitSkillDamageAnimName = targetStatus.passiveHitSkillDamageAnimName;
		//
		targetStatus.passiveHitSkillDamageRate = 1.0f;
		targetStatus.passiveHitSkillDamageAnimName = null;
		//
		if(passiveHitSkillDamageAnimName != null) {
			if(target == "Player") {
				if(targetStatus.IsDead() == false) {//このアニメーションはダメージを受けてもなる物なので、死んでいるとアニメーションが上書きできなくなるので、死んでいたらしない
					targetPlayerDamageAnim = (PlayerView.eAnim)Enum.Parse(typeof(PlayerView.eAnim), passiveHitSkillDamageAnimName);
				}
			}
			else {
				targetMonsterDamageAnim = (MonsterView.eAnim)Enum.Parse(typeof(MonsterView.eAnim), passiveHitSkillDamageAnimName);
			}
		}
		//
		bool isCunfusedDrunk = targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion, true)||targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk, true);
		if(target == "Player") {
			if(isCunfusedDrunk) {
				targetPlayerDamageAnim = PlayerView.eAnim.Walk_Confu;
			}
		}
		// Skill fields are read only for normal hits; iron-reflection damage keeps the defaults
		// set above (physical, no knockback, no element, no blur).
		if(duringExecutionSkillData != null && isIronReflectionDamage == false) {
			attackValue += duringExecutionSkillData.addAttackValue;
			skillType = duringExecutionSkillData.type;
			attribute = duringExecutionSkillData.attribute;
			knockBack = duringExecutionSkillData.isKnockBack;
			isIgnoreDefence = duringExecutionSkillData.isIgnoreDefence;
			// Instant death needs both the target's isEnableDeath and the skill's isDeath flag;
			// when set, HP is zeroed directly later instead of going through UpdateCurrentHP.
			isDeath = (isEnableDeath && duringExecutionSkillData.isDeath);
			elementData = duringExecutionSkillData.elementData;
			attachPhaseChangeID = duringExecutionSkillData.attachPhaseChangeID;
			attachPhaseChangeRate = duringExecutionSkillData.attachPhaseChangeRate;
			damageBlur = duringExecutionSkillData.damageBlur;
			damageMinusBlur = duringExecutionSkillData.damageMinusBlur;
			roundAttackDamage = duringExecutionSkillData.roundAttackDamage;
			roundAttackDamageBlur = duringExecutionSkillData.roundAttackDamageBlur;
			isIgnoreRangeInfluence = duringExecutionSkillData.isIgnoreRangeInfluence;
			//範囲攻撃で命中時表示を上書きする物
			if(duringExecutionSkillData.rangeDisplay != SkillMasterData.eRangeDisplay.None) {
				range = duringExecutionSkillData.rangeDisplay.ToString();
			}
			//
			if(target == "Player") {
				attackValue *= duringExecutionSkillData.damageCorrectionValueForPlayer;
			}
			else {
				attackValue *= duringExecutionSkillData.damageCorrectionValueForMonster;
			}
			//範囲補正
			if(duringExecutionSkillData.damageRangeRate2 >= 0.0f) {
				damageRangeRate2 = duringExecutionSkillData.damageRangeRate2;
			}
			if(duringExecutionSkillData.damageRangeRate3 >= 0.0f) {
				damageRangeRate3 = duringExecutionSkillData.damageRangeRate3;
			}
			if(duringExecutionSkillData.damageRangeRate4 >= 0.0f) {
				damageRangeRate4 = duringExecutionSkillData.damageRangeRate4;
			}
			//
			isIgnoreExp = duringExecutionSkillData.isIgnoreExp;
			//
			isFloorSkill = duringExecutionSkillData.isFloorSkill;
		}
		//
		if(isRoundAttack) {
			knockBack = false;
			attackValue = roundAttackDamage+UnityEngine.Random.Range(0, roundAttackDamageBlur+1);
		}
		if(isIronReflectionDamage) {
			// Iron-reflection damage ignores every stat and rolls 1 to 3, because the int
			// Random.Range upper bound is exclusive.
			damage = UnityEngine.Random.Range(1, 4);//棘の反射ダメージ 1～3
			if(PlayReplaceDamageSound(targetStatus) == false) {
				//SE
				if(caller == "Player") {
					DRAudioManager.GetInstance().PlaySE("dungeon_attack");
				} 
				else {
					DRAudioManager.GetInstance().PlaySE("dungeon_damage");
				}
			}
		}
		else if(attribute == SkillMasterData.eAttribute.Magic) {
			damage = magicDamage;
		}
		else {
			// A critical skips defence entirely: attack value plus 5 to 10, then ×1.2 truncated if
			// the target sleeps. For example, attack 14 with a roll of 6 gives 20, and 24 on a
			// sleeping target.
			if(isCritical) {
				int blur = UnityEngine.Random.Range(5, 11);
				damage = (int)attackValue+blur;
				if(isSleeping) {
					damage = (int)(damage*1.2f);
				}
				StopLoopSERequest(target);
				DRAudioManager.GetInstance().StopLoopSE();
				if(exeAttackInfo.skipSE == false) {
					var se = caller == "Player" ? "dungeon_critical" : "dungeon_deepdamage";
					DRAudioManager.GetInstance().PlaySE(se);
				}
				//
				if(caller == "Player") {
					// The critical title comes from the skill's legendary or normal override when
					// the player has legend equipment, and falls back to the default text ids; the
					// literal "None" suppresses the window.
					string playerMessageID = null;
					//伝説シリーズが装備されている場合は画像を変更
					if(duringExecutionSkillData != null) {
						playerMessageID = PlayerParamsManager.GetInstance().HasLegendEquipment() ? duringExecutionSkillData.overwriteLegendaryCriticalTitle : duringExecutionSkillData.overwriteCriticalTitle;
					}
					if(string.IsNullOrEmpty(playerMessageID)) {
						playerMessageID = PlayerParamsManager.GetInstance().HasLegendEquipment() ? "Game_PlayerCriticalText_001" : "Game_PlayerCriticalText_000";
					}
					if(playerMessageID != "None") {
						GameViewController.GetInstance().ShowSmallMessageWindow("Player_Critical", LocalizedStringManager.GetInstance().getLocalizedString(playerMessageID), callerPos, null, PLAYER_ATTACK_RATE, false);
					}
				}
				else {
					//モンスターのクリティカル
					string messageID = null;
					if(duringExecutionSkillData != null) {
						messageID = duringExecutionSkillData.overwriteCriticalTitle;
					}
					if(string.IsNullOrEmpty(messageID)) {
						messageID = "Game_MonsterCriticalText_000";
					}
					if(messageID != "None") {
						GameViewController.GetInstance().ShowSmallMessageWindow(target+"Critical", LocalizedStringManager.GetInstance().getLocalizedString(messageID), callerPos, null, PLAYER_ATTACK_RATE, false);
					}
				}
			}
			else {
				// With an attack rate of 0.6 and a defence rate of 0.5 (monster hitting monster),
				// attack 50 against defence 20 gives round(30 - 10) = 20. The result is never
				// below 1, and ignoring defence or a round attack uses the attack value alone.
				if(isIgnoreDefence == false && isRoundAttack == false) {
					damage = (int)(Mathf.Round((Mathf.Max(1.0f, (attackValue*attackRate) - (defenceValue*defenceRate)))));
				}
				else {
					damage = (int)(Mathf.Round(Mathf.Max(1.0f, (attackValue))));
				}
				DRAudioManager.GetInstance().StopLoopSE();
				//
				if(exeAttackInfo.skipSE == false) {
					if(PlayReplaceDamageSound(targetStatus) == false) {
						//SE
						if(caller == "Player") {
							DRAudioManager.GetInstance().PlaySE("dungeon_attack");
						}
						else {
							DRAudioManager.GetInstance().PlaySE("dungeon_damage");
						}
					}
				}
				else {
					if(target == "Player") {
						if(PlayReplaceDamageSound(targetStatus) == false) {
							//SE
							DRAudioManager.GetInstance().PlaySE("dungeon_damage");
						}
					}
				}
			}
			//
			if(callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Small, true) && isFloorSkill == false) {
				damageBlur = 0;
				damage = 1;
			}
		}
		//ランダムによるぶれ幅を調整
		if(damageBlur > 0) {
			if(damage >= 0) {
				int value = UnityEngine.Random.Range(-(Mathf.Abs(damageMinusBlur)), damageBlur+1);
				damage = Mathf.Max(1, damage+value);
			}
		}
		//passiveHitSkillDamageRate
		if(passiveHitSkillDamageRate != 1.0f) {
			if(damage > 1) {
				damage = Mathf.Max(1, (int)((float)damage*(float)passiveHitSkillDamageRate));
			}
		}
		//種族特防
		if(target == "Player") {
			if(player.status.specialPowerLevel > 0) {
				//
				if(damage > 1) {
					SpecialPowerMasterData specialPowerMasterData = SpecialPowerMasterManager.GetInstance().GetMasterData(player.status.specialPowerLevel);
					if(specialPowerMasterData != null) {
						damage =  Mathf.Max(damage - Mathf.RoundToInt((float)damage*(float)specialPowerMasterData.resistance), 0);
					}
				}
			}
		}
		// This legend-equipment bonus comes after resistance and before the invincible and
		// fixed-damage overrides, so 15 becomes 18 but can still be forced to 1 or replaced.
		if(isCritical && caller == "Player" && PlayerParamsManager.GetInstance().HasLegendEquipment()) {
			damage = Mathf.RoundToInt(damage*1.2f);
		}
		if(targetStatus.HasPhaseType(PhaseChangeMasterData.eType.Invincible, true)) {
			damage = 1;
		}
		//固定ダメージ
		bool isFixedDamage = fixedDamageValue > 0;
		if(isFixedDamage) {
			damage = fixedDamageValue;
		}
		//
		//範囲補正
		float rangeRate = 1.0f;
		if(string.IsNullOrEmpty(exeAttackInfo.range) == false && exeAttackInfo.range != "Single" && isIgnoreRangeInfluence == false) {
			Vector2 srcIndex = callerStatus.GetCurrentIndex();
			Vector2 targetIndex = targetStatus.GetCurrentIndex();
			Vector2 differenceIndex = new Vector2(Mathf.Abs(srcIndex.x-targetIndex.x), Mathf.Abs(srcIndex.y-targetIndex.y));
			float differenceInt = differenceIndex.x > differenceIndex.y ? differenceIndex.x : differenceIndex.y;
			if(differenceInt == 2.0f) {
				rangeRate = damageRangeRate2;
			}
			else if(differenceInt == 3.0f) {
				rangeRate = damageRangeRate3;
			}
			else if(differenceInt >= 4.0f) {
				rangeRate = damageRangeRate4;
			}
		}
		//
		bool isEnableHitEffect = string.IsNullOrEmpty(exeAttackInfo.hitEffectName) == false && exeAttackInfo.hitEffectName != "None" && isRoundAttack == false;
		// Everything that applies the hit runs inside this callback; result is assigned in it, so
		// the value this method returns is whatever the callback has set by the time
		// PlayFlyAnimation returns.
		PlayFlyAnimation((() => {
			if(targetStatus.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis, true)) {
				//メタモルフォーゼ効果が有れば解除して攻撃を受けたメタモルフォーゼモンスターの元に戻る演出を出す
				RemovePhaseChange(targetStatus.floorUniqueID, PhaseChangeMasterData.ePhaseChange.Metamorphosis, null);
				EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();
				string uniqueID = targetStatus.floorUniqueID+"_Metamorphosis";
				effectParentView.AddEffect(uniqueID, "Effect_02", pos);
				effectParentView.PlayEffect(uniqueID, "anime_1", true, 1, null, null, null, EffectParentView.eMode.Top);
				// When the player loses the state, the undo text is set only if the caller is a
				// Boss or stands on a tile whose bigMonsterID is 0 or more.
				if(target == "Player") {
					Vector2 selfIndex = callerStatus.GetCurrentIndex();
					bool isBigMonser = currentMapData[(int)selfIndex.y, (int)selfIndex.x].bigMonsterID >= 0;
					if(callerStatus.type == MonsterMasterData.eType.Boss || isBigMonser) {
						removeMetamorphosisText = LocalizedStringManager.GetInstance().getLocalizedString("Game_Remove_Metamorphosis_000", true);
					}
				}
			}
			if(targetStatus.HasPhaseType(PhaseChangeMasterData.eType.Ghost, true)) {
				//ゴースト効果が有れば解除して元に戻る演出を出す
				string effectName = "Particles/Effect_GhostChangeOut";
				GetInstance().CreatePrefabObject(effectName, 3.0f, "Player", null, false, null, null, false);
				RemovePhaseChange(targetStatus.floorUniqueID, PhaseChangeMasterData.ePhaseChange.Ghost, null);
				if(target == "Player") {
					Vector2 selfIndex = callerStatus.GetCurrentIndex();
					bool isBigMonser = currentMapData[(int)selfIndex.y, (int)selfIndex.x].bigMonsterID >= 0;
					if(callerStatus.type == MonsterMasterData.eType.Boss || isBigMonser) {
						removeMetamorphosisText = LocalizedStringManager.GetInstance().getLocalizedString("Game_Remove_Metamorphosis_000", true);
					}
				}
			}
			if(!isDeath) {
				string[] normalAttackTag = null;
				string[] normalAttackElements = null;
				// Normal-attack tags and elements reach UpdateCurrentHP only for plain physical
				// attacks, and not when the caller is Small or the target is invincible.
				if(skillType == SkillMasterData.eType.PhysicalAttack && callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Small, true) == false && targetStatus.HasPhaseType(PhaseChangeMasterData.eType.Invincible, true) == false) {
					//通常攻撃
					normalAttackTag = callerStatus.normalAttackTag;
					normalAttackElements = callerStatus.normalAttackElements;
				}
				//属性
				TileInfo tileInfo = currentMapData[(int)currentIndex.y, (int)currentIndex.x];
				result = targetStatus.UpdateCurrentHP(-damage, elementData, duringExecutionSkillData, ignoreReflection, tileInfo, normalAttackTag, normalAttackElements, rangeRate, (caller == "Player" && isCritical == true), isFixedDamage);
				// Fire is put out by a water element skill, or by Element_Water in the caller's
				// normal-attack elements even when this hit was a skill.
				if(targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Fire, true)) {
					//水属性のスキルか通常攻撃で追加された属性で水属性であるか
					if((elementData != null && elementData.type == ElementMasterData.eType.Element_Water)
						|| (callerStatus.normalAttackElements != null && Array.IndexOf(callerStatus.normalAttackElements, "Element_Water") >= 0)) {
						RemovePhaseChange(targetStatus.floorUniqueID, PhaseChangeMasterData.ePhaseChange.Fire);
					}
				}
				//
				if(knockBack == false && targetStatus.IsDead()) {
					//蘇生
					if(targetStatus.resuscitationCount > 0 || targetStatus.resuscitationCount == -1) {
						if(targetStatus.resuscitationRate > 0 && IsMovedTile(currentIndex) == false) {
							//
							if(UnityEngine.Random.Range(1, 101) <= targetStatus.resuscitationRate) {
								//
								if(targetStatus.resuscitationCount > 0) {
									targetStatus.resuscitationCount--;
								}
								targetStatus.currentHP = targetStatus.resuscitationHP;
								resuscitationText = targetStatus.resuscitationText;
								//1ターンに2回以上復活とか言う謎現象防止
								if(resuscitationTargetStatus.Contains(targetStatus) == false) {
									resuscitationTargetStatus.Add(targetStatus);
								}
								var seName = "dungeon_skill_funbatta";
								DRAudioManager.GetInstance().PlaySE(seName, null);
								DRAudioManager.GetInstance().PlaySE("dungeon_defence_butsubarrier");
								GameSkillFunctions.GetInstance().PlaySingleTargetEffect(targetStatus.floorUniqueID, "Barrier00", "Barrier00_3", null, "Top", "All", null, null);
								//
								string text = LocalizedStringManager.GetInstance().getLocalizedString("Game_SkillText_Resuscitation_001", true);
								if(string.IsNullOrEmpty(text) == false && text != "Game_SkillText_Resuscitation_001") {
									if(DialogController.GetInstance().IsSmallMessageWindowOpen(targetStatus.floorUniqueID) == false) {
										GameViewController.GetInstance().ShowSmallMessageWindow(targetStatus.floorUniqueID, text, targetPos, null, 1.0f);
									}
								}
							}
						}
					}
				}
				//
				nextHP = (int)(Mathf.Clamp(currentHP+result.value, 0.0f, targetStatus.GetCurrentMaxHP()));
				if(damage > 0 && targetStatus.IsDead() == false && targetStatus.isObstacle == false) {
					UpdatePhaseChange(target, null, true, isFixedDamage == false, attribute);
				}
				//ノックバック
				if(knockBack && result.value < 0 && targetStatus.type != MonsterMasterData.eType.Boss && targetStatus.isObstacle == false) {
					knockBackIndex = CalculateNnockBackIndex(currentIndex, direction);
					if(knockBackIndex.x >= 0 && knockBackIndex.y >= 0) {
						if(IsMovedTile(knockBackIndex)) {
							fall = true;
						}
					}
					else {						
						knockBackIndex = new Vector2(-1, -1);
					}
				}
				else {
					// Without knockback, a target on a tile for which IsMovedTile is true falls in
					// place, because its own index is used as the destination.
					if(IsMovedTile(currentIndex)) {
						knockBackIndex = currentIndex;
						fall = true;
					}
				}
			}
			else {
				targetStatus.currentHP = 0;
				nextHP = 0;
			}
			//
			targetStatus.damageInfo.value = result == null ? 0 : Mathf.Abs(result.value);
			targetStatus.damageInfo.attribute = attribute;
			targetStatus.damageInfo.element = elementData == null ? ElementMasterData.eType.None : elementData.type;
			targetStatus.damageInfo.direction = direction;
			targetStatus.damageInfo.range = range;
			targetStatus.damageInfo.opponent = caller;
			targetStatus.damageInfo.isCritical = isCritical;
			if(target == "Player") {
				targetStatus.battleInfo.damageInfoListForSkill.Add(new DamageInfo(targetStatus.damageInfo));
			}
			// Shake strength follows the remaining Iron turns: 2 turns gives 5, 3 gives about
			// 3.33, 5 gives 0, 1 or fewer gives 15, and above 5 there is no shake.
			if(callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron, true) && attribute == SkillMasterData.eAttribute.Physical) {
				int turn = callerStatus.GetCurrentRemainingPhaseChangeTurn(PhaseChangeMasterData.ePhaseChange.Iron);
				if(turn <= 5) {
					float shakeRate = 0.0f;
					float shakeDamage = 0.0f;
					if(turn > 1 && turn <= 5) {
						shakeRate = 1-((turn-2)/3.0f);
						shakeDamage = (5.0f*shakeRate);
					}
					else {
						shakeDamage = (15.0f);
					}
					//攻撃側
					callerView.PlayShakeSpriteAnimation(shakeDamage, 0.0f, _currentBattleWaitTime);		
				}
			}
			if(targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron, true)) {
				int turn = targetStatus.GetCurrentRemainingPhaseChangeTurn(PhaseChangeMasterData.ePhaseChange.Iron);
				if(turn <= 5) {
					float shakeRate = 0.0f;
					float shakeDamage = 0.0f;
					if(turn > 1 && turn <= 5) {
						shakeRate = 1-((turn-2)/3.0f);
						shakeDamage = (5.0f*shakeRate);
					}
					else {
						shakeDamage = (15.0f);
					}
					//防御側
					targetView.PlayShakeSpriteAnimation(shakeDamage, 0.0f, _currentBattleWaitTime);
				}
			}
			// A reflected hit hands the callback to the reflection skill list and skips the rest
			// of this branch, so no HP gauge, animation or callback call happens for this target
			// here.
			if(isDeath == false && result.reaction == UpdateCurrentHPResult.eReaction.Reflection) {
				ElementMasterData.eType damageElement = elementData == null ? ElementMasterData.eType.None : elementData.type;
				GameSkillFunctions.GetInstance().UpdateReflectionSkillDataList(duringExecutionSkillData.skillID, caller, target, callback, damageElement);
			}else {
				//
				string reactionText = null;
				if(targetStatus.isObstacle == false && result != null) {
					if(result.reaction == UpdateCurrentHPResult.eReaction.Half) {
						reactionText = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_Reaction_Half");
					}
					else if(result.reaction == UpdateCurrentHPResult.eReaction.Invalid) {
						reactionText = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_Reaction_Invalid");
					}
					else if(result.reaction == UpdateCurrentHPResult.eReaction.Absorption) {
						reactionText = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_Reaction_Absorption");
						//吸収
						if(targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Fire, true)) {
							//
							targetView.PlayUniquePhaseChangeAnimation("Fire2", "Fire1");
						}
					}
					// The reaction text appears after 0.25 seconds, only when no small window is
					// already open for the target; a player target then plays the ArmorEquip
					// animation.
					if(string.IsNullOrEmpty(reactionText) == false && DialogController.GetInstance().IsSmallMessageWindowOpen(targetStatus.floorUniqueID) == false) {
						QUABERENActionDelay.Action(0.25f).Play(()=>{
							float showTime = 1.0f;
							GameSkillFunctions.GetInstance().ShowSmallMessageWindow(reactionText, targetStatus.floorUniqueID, showTime, true, 0.0f);
						});
						//防御アニメーション
						if(target == "Player") {
							targetPlayerDamageAnim = PlayerView.eAnim.ArmorEquip;
						}
					}
				}
				string beatEventID = target == "Player" ? null : targetMonsterStatus.beatEventID;
				//体力ゲージを増減
				if(isDeath == false) {
					// result.value is negative for damage, so the display receives a positive
					// number.
					GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(-result.value, pos, isCritical, result.reaction, callerPhaseChangeArray, targetPhaseChangeArray, attribute);
				}
				string onDeadSkillName = null;
				if(target != "Player") {
					if(isDeath || result.value < 0) {
						if( targetMonsterStatus.battleIdleAnim != MonsterView.eAnim.Idle) {
							targetMonsterView.SetIdleAnimation(targetMonsterStatus.battleIdleAnim);
							targetMonsterView.ResetDefaultAnimation();
						}
						if(targetStatus.IsDead()) {
							//全てのフェイズ変化アニメーションを削除
							targetView.RemoveAllPhaseChangeAnimation(true);
							//キャラエフェクト
							targetView.RemoveCharaEffect();
							targetView.RemoveRotateEffect();
							onDeadSkillName = targetMonsterStatus.GetOnDeadSkillName();
							// Experience is converted through CalculateExp before being added to
							// the run total, while AddBeatMonsterBonus receives the raw beatExp.
							if(caller == "Player" && isIgnoreExp == false) {
								int beatExp = player.status.CalculateExp(targetMonsterStatus.beatExp);								
								_acquiredPlayerExp += beatExp;
								player.AddBeatMonsterBonus(targetMonsterStatus.beatExp);
							}                     
							MonsterView.eAnim dieAnim = targetMonsterStatus == null ? MonsterView.eAnim.Die : targetMonsterStatus.GetReplaceDieAnimation(MonsterView.eAnim.Die, dragColum);
							dieAnim = currentFloorDiePattern == DungeonsMasterData.eDieAnim.Bug ? MonsterView.eAnim.DieBug : dieAnim;
							// The die animation plays immediately only when there is no on-dead
							// skill, no beat event and no fall; otherwise the damage animation
							// plays and the death effect below is skipped.
							MonsterView.eAnim endDamageDieAnim = string.IsNullOrEmpty(onDeadSkillName) && string.IsNullOrEmpty(beatEventID) && fall == false ? dieAnim : targetMonsterDamageAnim;
							// The animation is replayed unless the view already shows the die
							// animation and the monster is an obstacle.
							if(targetMonsterView.GetCurrentAnim() != dieAnim || targetMonsterStatus.isObstacle == false) {
								targetMonsterView.PlayAnimation(endDamageDieAnim);
							}
							if(string.IsNullOrEmpty(targetMonsterStatus.deadSEName) == false) {//死んだ時に指定したSEを上書きして鳴らす
								DRAudioManager.GetInstance().PlaySE(targetMonsterStatus.deadSEName);
							}
							//死亡エフェクト
							if(endDamageDieAnim == dieAnim) {
								PlayDeadEffectAnimation(null, targetMonsterStatus.floorMonsterID, targetMonsterStatus.deadEffectPass, pos);
							}
							MonsterView attachRelevanceMonsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(targetMonsterStatus.floorMonsterID);
							attachRelevanceMonsterView.RemoveAttachEffect();

							// The first key that matches replaces the drop info: a "Skill_" key
							// equal to the executing skill id, a "Weapon_" key equal to the
							// equipped weapon id, or a key equal to the weapon's sort on a hit
							// with no skill.
							if(caller == "Player" && targetMonsterStatus.specialDropKeyArray != null && targetMonsterStatus.specialDropKeyArray.Length > 0 && targetMonsterStatus.specialDropInfo != null) {
								bool satisfied = false;
								EquipmentsMasterData weaponMasterData = null;
								string weaponUnpackID = SaveDataManager.GetInstance().PlayerParams.weapon;
								if(string.IsNullOrEmpty(weaponUnpackID) == false) {
									weaponMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(weaponUnpackID);
								}
								foreach(string specialDropKey in targetMonsterStatus.specialDropKeyArray) {
									satisfied = false;
									if((specialDropKey.Contains("Skill_") && duringExecutionSkillData != null && duringExecutionSkillData.skillID == specialDropKey) 
										|| specialDropKey.Contains("Weapon_") && string.IsNullOrEmpty(weaponUnpackID) == false && weaponUnpackID == specialDropKey
										|| ((weaponMasterData != null && weaponMasterData.sort == specialDropKey) && duringExecutionSkillData == null)) {
										satisfied = true;
									}
									if(satisfied) {
										targetMonsterStatus.SetDropInfo(targetMonsterStatus.specialDropInfo);
										break;
									}
								}
							}
						}
						else {
							bool isMerchan = false;
							if(targetMonsterStatus.monsterID == "Monster_Merchant" && targetMonsterView.GetIdleAnimation() == MonsterView.eAnim.Idle) {
								isMerchan = true;
							}
							// Frozen, imprisoned or invincible monsters shake instead of playing
							// the damage animation; invincible alone leaves ice_turn at 999, so
							// the rate falls to its floor of MIN_BATTLE_WAIT_TIME.
							if(targetMonsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Ice, true) || targetMonsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Prison, true) || targetMonsterStatus.HasPhaseType(PhaseChangeMasterData.eType.Invincible, true)) {
								float SENKOKU_RELEASE_TIME25 = 0.0f;
								int ice_turn = 999;
								if(targetMonsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Ice, true)) {
									ice_turn = targetMonsterStatus.GetCurrentRemainingPhaseChangeTurn(PhaseChangeMasterData.ePhaseChange.Ice);
								} else if(targetMonsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Prison, true)) {
									ice_turn = targetMonsterStatus.GetCurrentRemainingPhaseChangeTurn(PhaseChangeMasterData.ePhaseChange.Prison);
								}
								if(ice_turn > 1) {
									float rate = Mathf.Max(1.0f-((ice_turn-2)/3.0f), MIN_BATTLE_WAIT_TIME);
									SENKOKU_RELEASE_TIME25 = 5.0f*rate;
								}else {
									SENKOKU_RELEASE_TIME25 = 15.0f;
								}
								targetMonsterView.PlayShakeSpriteAnimation(SENKOKU_RELEASE_TIME25, 0.0f, _currentBattleWaitTime);
							} else {
								if(isMerchan == false) {
									targetMonsterView.PlayAnimation(targetMonsterDamageAnim);
								}
							}
						}
					}
					// A counterattack is queued only when the monster has no on-dead skill to run
					// and did not hit itself.
					if(string.IsNullOrEmpty(onDeadSkillName)) {
						string onCounterattackSkillName = targetMonsterStatus.GetOnCounterattackSkillName();
						if(string.IsNullOrEmpty(onCounterattackSkillName) == false && caller != target) {
							StackCounterattackMonsterInfo stackCounterattackMonsterInfo = new StackCounterattackMonsterInfo();
							stackCounterattackMonsterInfo.monsterStatus = targetMonsterStatus;
							stackCounterattackMonsterInfo.onCounterattackSkillName = onCounterattackSkillName;
							stackCounterattackMonsterInfoList.Add(stackCounterattackMonsterInfo);
						}
					}
					AddPhaseChangeFireRequest((isAddFire) => {
						if(isAddFire) {
							// When fire is added, both gauge ends are set to max HP, so the gauge
							// shows full and isPopupNumber becomes false.
							currentHP = targetMonsterStatus.GetCurrentMaxHP();
							nextHP = targetMonsterStatus.GetCurrentMaxHP();
						}
						if(caller == "Player" && result != null && result.value < 0) {
							int dealtDamage = Mathf.Abs(result.value);
							if(player.maxDamage < dealtDamage) {
								player.maxDamage = dealtDamage;
							}
						}
						if(targetMonsterStatus.IsDead() == false && result.value < 0) {
							//氷柱フェイズ変化を付与
							if(attachPhaseChangeID == "Ice" || attachPhaseChangeID == "Prison") {
								AttachPhaseChange(caller, target, attachPhaseChangeID, attachPhaseChangeRate);								
							}
						}
						bool isPopupNumber = (currentHP > nextHP);
						int beatExp = (caller != "Player" || isIgnoreExp) == true ? 0 : targetMonsterStatus.beatExp;
						// A hit that left HP unchanged and above 0, with no reaction text, updates
						// the gauge instantly; any other hit animates over the battle wait time.
						float DEATH_FALL_HP_SPEED = (nextHP != 0 && currentHP == nextHP && string.IsNullOrEmpty(reactionText)) ? 0 : _currentBattleWaitTime;
						// Only one boss drop can be pending, because any entry in
						// bossDropContentsInfo blocks new lotteries.
						if(targetMonsterStatus.hasBossDropItem && bossDropContentsInfo.Count == 0) {
							bool lotteryBossDrop = player.GetBeatMonsterCount(targetMonsterStatus.monsterID) > 0 && targetMonsterStatus.bossDropReferenceLevel > 1;
							if(_isLuckySpellMode || targetMonsterStatus.isLuckySpellMode) {
								lotteryBossDrop = true;
							}
							if(lotteryBossDrop) {
								bool lotterySatisfied = false;
								bool isReferenceLevel1 = false;
								GameEnemyStatus.eBossDropLottery lotteryID = GameEnemyStatus.eBossDropLottery.First;
								// At most one lottery stage fires per hit, tried in the order low
								// player HP, 70%, 40%, 10%. A boss going from 80% to 35% in one
								// hit triggers only First, and Second waits for a later hit.
								// Because && binds tighter than ||, isForceBossDropItem alone
								// always reaches Third.
								if(player.status.currentHP <= 10 && targetMonsterStatus.GetBossDropLotteryAlreadyFlag(GameEnemyStatus.eBossDropLottery.CrisisPlayer) == false) {
									lotterySatisfied = true;
									isReferenceLevel1 = true;
									lotteryID = GameEnemyStatus.eBossDropLottery.CrisisPlayer;
								}
								else if(targetMonsterStatus.CalculateCurrentHPPercent() <= 70.0f && targetMonsterStatus.GetBossDropLotteryAlreadyFlag(GameEnemyStatus.eBossDropLottery.First) == false) {
									lotterySatisfied = true;
									lotteryID = GameEnemyStatus.eBossDropLottery.First;
								}
								else if(targetMonsterStatus.CalculateCurrentHPPercent() <= 40.0f && targetMonsterStatus.GetBossDropLotteryAlreadyFlag(GameEnemyStatus.eBossDropLottery.Second) == false) {
									lotterySatisfied = true;
									lotteryID = GameEnemyStatus.eBossDropLottery.Second;
								}
								else if(targetMonsterStatus.CalculateCurrentHPPercent() <= 10.0f && targetMonsterStatus.GetBossDropLotteryAlreadyFlag(GameEnemyStatus.eBossDropLottery.Third) == false 
										|| targetMonsterStatus.isForceBossDropItem) {
									lotterySatisfied = true;
									lotteryID = GameEnemyStatus.eBossDropLottery.Third;
									targetMonsterStatus.isForceBossDropItem = false;
								}
								if(lotterySatisfied) {
									targetMonsterStatus.SetBossDropLotteryAlreadyFlag(lotteryID, true);
									// The global seed is saved, set from the monster ids and
									// lottery stage so the same stage always draws the same
									// result, and restored after the draw.
									int tmp = UnityEngine.Random.seed;
									//シードを固定にして抽選する
									SetRandomSeed(CalculateBossDropSeed(targetMonsterStatus.monsterID, targetMonsterStatus.floorMonsterID, lotteryID));
									MonsterMasterData monsterMasterData = MonsterMasterManager.GetInstance().GetMasterData(targetMonsterStatus.monsterID);
									string bossDropContentsID = null;
									if(_isLuckySpellMode || targetMonsterStatus.isLuckySpellMode) {
										LuckySpellContentsInfo luckySpellContentsInfo = CalculateLuckySpellContentsInfoWithBossDropItemInfoList(monsterMasterData.bossDropItemInfoList);
										MonsterDropInfo dropInfo = luckySpellContentsInfo.CalculateDropInfo();
										bossDropContentsID = dropInfo.dropValue;
									}else {
										bossDropContentsID = monsterMasterData.CalculateBossBattleDropContentsID(targetMonsterStatus.bossDropReferenceLevel, isReferenceLevel1);
									}
									SetRandomSeed(tmp);
									if(string.IsNullOrEmpty(bossDropContentsID) == false) {
										DropContentsInfo dropContentsInfo = new DropContentsInfo();
										dropContentsInfo.index = targetMonsterStatus.GetCurrentIndex();
										dropContentsInfo.contentsID = bossDropContentsID;
										bossDropContentsInfo.Add(targetMonsterStatus.monsterID, dropContentsInfo);
										CreateBossDropContents();
									}
								}
							}
						}
						else if(bossDropContentsInfo.Count == 0 && targetMonsterStatus.luckySpellBossDropItemInfoList != null && targetMonsterStatus.isForceBossDropItem) {
							targetMonsterStatus.isForceBossDropItem = false;
							GameEnemyStatus.eBossDropLottery lotteryID = GameEnemyStatus.eBossDropLottery.First;//便宜上
							int tmp = UnityEngine.Random.seed;
							//シードを固定にして抽選する
							SetRandomSeed(CalculateBossDropSeed(targetMonsterStatus.monsterID, targetMonsterStatus.floorMonsterID, lotteryID));
							LuckySpellContentsInfo luckySpellContentsInfo = CalculateLuckySpellContentsInfoWithBossDropItemInfoList(targetMonsterStatus.luckySpellBossDropItemInfoList);
							MonsterDropInfo dropInfo = luckySpellContentsInfo.CalculateDropInfo();
							string bossDropContentsID = dropInfo.dropValue;
							SetRandomSeed(tmp);
							if(string.IsNullOrEmpty(bossDropContentsID) == false) {
								DropContentsInfo dropContentsInfo = new DropContentsInfo();
								dropContentsInfo.index = targetMonsterStatus.GetCurrentIndex();
								dropContentsInfo.contentsID = bossDropContentsID;
								bossDropContentsInfo.Add(targetMonsterStatus.monsterID, dropContentsInfo);
								CreateBossDropContents();
							}
						}
						//ダメージを与えた
						targetsDamageAnimationCount++;
						targetMonsterView.UpdateHPInfo(currentHP, nextHP, isPopupNumber, true, DEATH_FALL_HP_SPEED, ()=>{							
							if(fall == false) {
								if(targetMonsterStatus.IsDead() == false && result.value < 0) {
									if(attachPhaseChangeID == "Ice" || attachPhaseChangeID == "Prison") {
									}
									else {
										AttachPhaseChange(caller, target, attachPhaseChangeID, attachPhaseChangeRate);
									}
								}
								UpdateKilledMonster(targetMonsterStatus, pos, beatExp, beatEventID, ()=> {
									targetsDamageAnimationCount--;
									if(callback != null) {
										callback();
									}
								}, onDeadSkillName, false);

							}
						});
					}, targetMonsterStatus, elementData);
				}
				else {
					if(isDeath || result.value < 0) {
						if(player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Ice, true) == false && player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Prison, true) == false) {
							targetPlayerView.PlayAnimation(targetPlayerDamageAnim);
						}
						else {
							float shakeRate = 0.0f;
							float shakeValue = 0.0f;
							int iceTurn = player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Ice, true) ? player.status.GetCurrentRemainingPhaseChangeTurn(PhaseChangeMasterData.ePhaseChange.Ice) : player.status.GetCurrentRemainingPhaseChangeTurn(PhaseChangeMasterData.ePhaseChange.Prison);
							if(iceTurn > 1) {
								shakeRate = Mathf.Max(1.0f-((iceTurn-2)/3.0f), MIN_BATTLE_WAIT_TIME);
								shakeValue = 5.0f*shakeRate;
							}
							else {
								shakeValue = 15.0f;
							}
							targetPlayerView.PlayShakeSpriteAnimation(shakeValue, shakeValue, _currentBattleWaitTime);
						}
					}
					else if(passiveHitSkillDamageAnimName != null && player.status.IsDead() == false && player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Ice, true) == false && player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Prison, true) == false) {
						targetPlayerView.PlayAnimation(targetPlayerDamageAnim);
					}
					if(player.status.IsDead() == false && result.value < 0) {
						if(attachPhaseChangeID == "Ice" || attachPhaseChangeID == "Prison") {
							AttachPhaseChange(caller, target, attachPhaseChangeID, attachPhaseChangeRate);
						}
					}
					bool isPopupNumber = (currentHP > nextHP);
					targetsDamageAnimationCount++;
					targetPlayerView.UpdateHPInfo(currentHP, nextHP, isPopupNumber, true, _currentBattleWaitTime, ()=>{
						if(fall == false) {
							// A falling player neither receives the remaining phase changes nor
							// decrements the counter here; the knockback end callback does that
							// instead.
							if(player.status.IsDead() == false && result.value < 0 && attachPhaseChangeID != "Ice" && attachPhaseChangeID != "Prison") {
								AttachPhaseChange(caller, target, attachPhaseChangeID, attachPhaseChangeRate);
							}
							targetsDamageAnimationCount--;
							if(callback != null) {
								callback();
							}
						}
					});
				}
			}
			// Hit effects play if the hit landed normally, or if a fly effect exists even when the
			// hit was nullified, absorbed or reflected.
			bool isDirectDamageEffectMove = result != null && (result.reaction == UpdateCurrentHPResult.eReaction.Invalid 
					|| result.reaction == UpdateCurrentHPResult.eReaction.Absorption || result.reaction == UpdateCurrentHPResult.eReaction.Reflection);
			if(string.IsNullOrEmpty(exeAttackInfo.hitEffectName) == false && exeAttackInfo.hitEffectName != "None" && isRoundAttack == false) {
				//飛来エフェクトがある場合は、回避でも飛来エフェクトが終わった後に演出を行う
				if(isDirectDamageEffectMove == false || string.IsNullOrEmpty(exeAttackInfo.flyEffectName) == false) {
					PlayHitEffectAnimation(null, caller, target, exeAttackInfo.hitEffectName, "Hit", pos);
				}
			}
			//
			//ノックバック
			if(knockBackIndex.x >= 0 && knockBackIndex.y >= 0) {
				float KNOCK_BACK_RATE = DEFAULT_DAMAGE_RANGE_RATE_4;
				float KNOCK_BACK_SPEED = _currentBattleWaitTime;
				float FALL_TIME = 1.0f;
				// On landing in a fall, the first callback drains the remaining nextHP through
				// UpdateCurrentHP and animates the gauge to 0 over FALL_TIME, awarding experience
				// when the player knocked a living monster down.
				PlayKnockBack(target, knockBackIndex, direction, KNOCK_BACK_RATE, KNOCK_BACK_SPEED, FALL_TIME, (isFall)=>{
					if(isFall) {
						if(caller == "Player" && targetMonsterStatus.IsDead() == false) {
							int beatExp = player.status.CalculateExp(targetMonsterStatus.beatExp);
							_acquiredPlayerExp += beatExp;
							player.AddBeatMonsterBonus(targetMonsterStatus.beatExp);
						}
						result = targetStatus.UpdateCurrentHP(-nextHP, null, duringExecutionSkillData, ignoreReflection);
						UpdateStatusUIWindow();
						if(nextHP > 0) {
							targetView.UpdateHPInfo(nextHP, 0, true, true, FALL_TIME);
						}
					}
				}, (isFall)=>{
					// After a fall, a monster is processed as killed with its HP set to 0, while
					// the player's sprite is shown again; both paths release the animation counter
					// and call the callback.
					if(isFall) {
						if(target != "Player") {
							int beatExp = caller == "Player" ? targetMonsterStatus.beatExp : 0;
							string _beatEventID = targetMonsterStatus.beatEventID;
							pos = targetMonsterView.GetPosition();
							UpdateKilledMonster(targetMonsterStatus, pos, beatExp, _beatEventID, ()=>{
								targetsDamageAnimationCount--;
								if(callback != null) {
									callback();
								}
							}, null, true);
							targetMonsterStatus.currentHP = 0;
							UpdateStatusUIWindow();
						}
						else {
							targetPlayerView.SetActiveSprite(true);
							targetsDamageAnimationCount--;
							if(callback != null) {
								callback();
							}
							UpdateStatusUIWindow();
						}
					}
				});
			}
			UpdateStatusUIWindow();
		}), target, exeAttackInfo.flyEffectName, exeAttackInfo.flyEffectSpeed, callerPos, targetPos, direction, exeAttackInfo.attachEffectName, !isEnableHitEffect);
		// The tile, trap and sub-type influence lists are shared state; each is applied once and
		// then cleared, so nothing carries over to the next hit.
		if(attackTileInfluenceInfoList.Count > 0) {
			foreach(AttackTileInfluenceInfo data in attackTileInfluenceInfoList) {
				Vector2 index = data.index;
				PlayTileInfluence(data.attackTileInfluence, currentMapData[(int)index.y, (int)index.x], (int)index.y, (int)index.x);
			}
			attackTileInfluenceInfoList.Clear();
		}
		if(attackTrapInfluenceInfoList.Count > 0) {
			foreach(AttackTrapInfluenceInfo data in attackTrapInfluenceInfoList) {
				Vector2 index = data.index;
				PlayTrapInfluence(data.attackTrapInfluence, currentMapData[(int)index.y, (int)index.x], (int)index.y, (int)index.x, true);
			}
			attackTrapInfluenceInfoList.Clear();
		}
		if(attackSubTypeInfluenceInfoList.Count > 0) {
			foreach(AttackSubTypeInfluenceInfo data in attackSubTypeInfluenceInfoList) {
				Vector2 index = data.index;
				TileInfo.eSubType subType = currentMapData[(int)index.y, (int)index.x].subType;

				// RemoveRoof removes only roofs, and RemoveRoofAndPipe removes roofs or pipes; the
				// whole group sharing the tile's sub-type group id is removed.
				if(data.attackSubTypeInfluence == SkillMasterData.eAttackSubTypeInfluence.RemoveRoof && subType == TileInfo.eSubType.Roof
					|| (data.attackSubTypeInfluence == SkillMasterData.eAttackSubTypeInfluence.RemoveRoofAndPipe 
						&& (subType == TileInfo.eSubType.Roof || subType == TileInfo.eSubType.Pipe))) {
					RemoveSubTypeTopObjectInfoAndViewWithGroup(currentMapData[(int)index.y, (int)index.x].subType, currentMapData[(int)index.y, (int)index.x].subTypeGroupID, true);
				}
			}
			attackSubTypeInfluenceInfoList.Clear();
		}
		// This is null when result was never assigned, for example on instant death or when the
		// fly callback has not yet run.
		return result;
	}
	#endregion
}
