/*
 * Implements skill effects that heal HP, read and set attack and passive-hit results, manage
 * countdown actions, create, swap, hide and relevel floor monsters, and apply or remove phase
 * changes and stat buffs. Targets and callers are named either by the literal "Player" or by a
 * floor monster ID, and most methods resolve that name to a status through GameState before acting
 * on it. Effects that animate share a completion protocol: they call ResetCompleteFunction first
 * and OnCompleteFunction when done, and HealHP counts per-target completions through
 * completeHealCount and maxHealCount. All phase-change entry points funnel into
 * ExecuteAddPhaseChange, which treats int.MinValue + 1 as "argument not given"; helpers marked
 * DoNotToLua are kept out of the SLua binding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SLua;

/// <summary>
/// ゲームに関連するスキル機能関数クラス
/// </summary>
public partial class GameSkillFunctions : MonoBehaviour 
{
	//================================================================================
	// HP回復
	//================================================================================

	/// <summary>
	/// HP回復
	/// </summary>
	/// <param name="caller">呼び出し元</param>
	/// <param name="target">ターゲット</param>
	/// <param name="heal">回復量</param>
	/// <param name="time">バックライトオンにしている時間</param>
	/// <param name="range">範囲</param>
	public void HealHP(string caller, string target, int heal = 0, float time = 0.5f, string range = null)
	{
		// The range used for targeting comes from UpdateRangeWhenReflectionSkill, so it can differ
		// from the argument when the caller's skill is being reflected.
		range = UpdateRangeWhenReflectionSkill(caller, range);
		// The completion state and both counters are reset before any branch can complete, because
		// OnCompleteHealHP compares completeHealCount against maxHealCount and stale values from
		// an earlier heal would fire completion too early.
		ResetCompleteFunction();
		completeHealCount = 0;
		maxHealCount = 0;
		
		// 実行中のスキルデータを取得
		SkillMasterData skillData = null;
		ElementMasterData elementData = null;
		bool isIgnoreReflection = false;
		bool isGourmet = false;
		// The caller is "Player" or a floor monster ID; an unknown monster ID leaves skillData
		// null, so the heal then has no element, no Food tag and no item fallback.
		if(caller == "Player")
		{
			skillData = GameState.GetInstance().GetPlayer().status.GetDuringExecutionSkillData();
			isIgnoreReflection = GameState.GetInstance().GetPlayer().status.isIgnoreReflection;
		}
		else
		{
			GameEnemyStatus characterStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
			if(characterStatus != null)
			{
				skillData = characterStatus.GetDuringExecutionSkillData();
				isIgnoreReflection = characterStatus.isIgnoreReflection;
			}
		}


		if(skillData != null)
		{
			elementData = skillData.elementData;
		
			// A skill tagged "Food" marks the heal as food, which only matters if the player also
			// has the "isGourmet" flag checked below.
			if(skillData.tag != null && Array.Exists(skillData.tag, x => x == "Food"))
			{
				isGourmet = true;
			}
		}

		// 回復量が指定されていなくアイテムIDがあるときはアイテムの回復量
		if(heal == 0 && skillData != null)
		{
			string referenceItemID = skillData.referenceItemID;
			if(referenceItemID != null)
			{
				ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(referenceItemID);
				heal = itemMasterData.hp;
			}
		}

		// 回復処理
		if(target == "Player")
		{
			GamePlayerStatus status = GameState.GetInstance().GetPlayer().status;
			int beforeHP = status.currentHP;

			// 一時スキルにお料理のパッシブスキルが発動中か
			if(status.GetUniqueDataDictionaryBoolValue("isGourmet") && isGourmet)
			{
				CreatePrefabObject("Particles/GoodHealEffect03", 1.5f, target);
				PlaySingleSE("dungeon_skill_gastronomist");
				// The food bonus is 1.5x rounded up, e.g. heal 15 becomes 22.5 and then 23; it
				// needs both the Food tag and the player's unique flag.
				heal = Mathf.CeilToInt(heal * 1.5f);
			}

			// UpdateCurrentHP applies the heal and reports a reaction; the three branches below
			// handle Reflection, Weakness and a normal heal, and each ends in exactly one
			// OnCompleteFunction path.
			UpdateCurrentHPResult result = status.UpdateCurrentHP(heal, elementData, skillData, isIgnoreReflection);
			if(result.reaction == UpdateCurrentHPResult.eReaction.Reflection)
			{
				// A reflected heal is handed to the reflection list with OnCompleteFunction as its
				// completion and the Sacred element, so the player's HP bar is not animated here.
				UpdateReflectionSkillDataList(skillData.skillID, caller, target, OnCompleteFunction, ElementMasterData.eType.Element_Sacred);
			}
			else if(result.reaction == UpdateCurrentHPResult.eReaction.Weakness)
			{
				GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Damage);
			
				int currentHP = status.currentHP;
				// On Weakness the HP bar is animated with before and after swapped and a damage
				// flag, because the heal lowered HP. If HP did not change, completion is called
				// directly.
				if(currentHP != beforeHP)
				{
					GameViewController.GetInstance().GetPlayerView().UpdateHPInfo(currentHP, beforeHP, true, true, time, OnCompleteFunction);
				}
				else
				{
					OnCompleteFunction();
				}
			}
			else
			{
				// 痛恨治療の場合があるので、最後に回復した値を記憶
				status.lastHealValue = heal;

				Vector2 position = GameViewController.GetInstance().GetPlayerView().GetPosition();
				// The result value is negated before display, so the damage display receives a
				// negative amount for a heal.
				GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(-result.value, position);
				
				int currentHP = status.currentHP;
				if(currentHP != beforeHP)
				{
					// The status window is refreshed and the HP bar shown only when HP actually
					// changed; the bar is hidden again inside the animation callback, just before
					// completion.
					GameState.GetInstance().UpdateStatusUIWindow();
					GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(true);
					GameViewController.GetInstance().GetPlayerView().UpdateHPInfo(beforeHP, currentHP, false, true, time, 
					() => { 
						GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(false);
						OnCompleteFunction();
					}
					);
				}
				else
				{
					OnCompleteFunction();
				}
			}
		}
		else
		{
			// ターゲットのステータスを取得して、反応チェックして、回復を処理
			GameBaseStatus[] characterStatusArray = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence(range, target, false, "All");
			maxHealCount = characterStatusArray.Length;
			// With no targets the loop never runs and nothing would call OnCompleteHealHP, so
			// completion is triggered directly here.
			if(maxHealCount == 0)
			{
				OnCompleteFunction();
			}
			// Every path through this loop calls OnCompleteHealHP once, either directly or as a
			// callback, including null entries and statuses without a view.
			foreach(GameBaseStatus characterStatus in characterStatusArray)
			{
				if(characterStatus != null)
				{
					MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(characterStatus.floorUniqueID);
					// A non-null status with no view still calls OnCompleteHealHP once, so the
					// count can reach maxHealCount in that case.
					if(view != null)
					{
						int beforeHP = characterStatus.currentHP;

						// 回復量が指定されていなくアイテムIDがあるときはアイテムの回復量
						if(heal == 0 && skillData != null)
						{
							string referenceItemID = skillData.referenceItemID;
							if(referenceItemID != null)
							{
								ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(referenceItemID);
								heal = itemMasterData.hp;
							}
						}

						// The reaction is checked before HP is touched, because a weak monster
						// must take damage instead of being healed.
						UpdateCurrentHPResult.eReaction reaction = characterStatus.CalculateReaction(elementData, skillData, isIgnoreReflection);
						if(reaction == UpdateCurrentHPResult.eReaction.Weakness)
						{
							// On weakness the heal amount becomes the skill damage of an attack
							// sent through AddDamage with OnCompleteHealHP as callback; continue
							// skips the HP update for this monster.
							ExeAttackInfo info = new ExeAttackInfo();
							info.skillDamage = heal;
							GameState.GetInstance().AddDamage(OnCompleteHealHP, caller, characterStatus.floorUniqueID, false, info, skillData);
							continue;
						}

						UpdateCurrentHPResult result = characterStatus.UpdateCurrentHP(heal, elementData, skillData, isIgnoreReflection);

						if(result.reaction == UpdateCurrentHPResult.eReaction.Reflection)
						{
							UpdateReflectionSkillDataList(skillData.skillID, caller, characterStatus.floorUniqueID, OnCompleteHealHP, ElementMasterData.eType.Element_Sacred);
						}
						else
						{
							// 痛恨治療の場合があるので、最後に回復した値を記憶
							characterStatus.lastHealValue = heal;

							Vector2 position = view.GetPosition();
							GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(-result.value, position);

							int currentHP = characterStatus.currentHP;
							if(currentHP != beforeHP)
							{
								view.SetActiveHPInfo(true);
								view.UpdateHPInfo(beforeHP, currentHP, false, true, time, 
								() => { 
									// The monster's HP bar stays visible while it has a countdown
									// action name and is hidden otherwise; completion is counted
									// either way.
									if(string.IsNullOrEmpty(characterStatus.countdownActionName))
									{
										view.SetActiveHPInfo(false);
									}

									OnCompleteHealHP();
								}
								);
							}
							else
							{
								OnCompleteHealHP();
							}
						}
					}
					else
					{
						OnCompleteHealHP();
					}
				}
				else
				{
					OnCompleteHealHP();
				}
			}
		}
	}

	// 完了したときの回数をカウントして、回数が最大値に達したときに完了処理を実行する。
	#region 完了したときの回数をカウントして、回数が最大値に達したときに完了処理を実行する。
	[DoNotToLua]
	void OnCompleteHealHP()
	{
		// completeHealCount is a shared field; each completed target adds one, e.g. with 3 targets
		// completion fires on the third call.
		completeHealCount++;
	
		// Uses >= rather than == so extra completions after the total is reached still trigger
		// completion. With zero targets HealHP calls the completion itself.
		if(completeHealCount >= maxHealCount)
		{
			OnCompleteFunction();
		}
	}
	#endregion

	/// <summary>
	/// 与えたダメージを参照して回復する
	/// </summary>
	public void HealHPReferenceTargetDamage(string caller, string target, int min, int max, float time, string range = null)
	{
		// ランダムに回復する値を決める
		int heal = UnityEngine.Random.Range(min, max + 1);

		// 自キャラは与えたダメージがキャラクターステータスにあるので回復後仕様に応じて調整する。
		// モンスターは与えたダメージがキャラクターステータスにない場合があるので、モンスター戦闘情報から取り出す。
		DamageInfo damageInfo = null;
		// The damage record is looked up on the target named here, but the heal below is applied
		// to the caller.
		if(target == "Player")
		{
			damageInfo = GameState.GetInstance().GetPlayer().status.damageInfo;
		}
		else
		{
			// A monster that has already died keeps its damage record in GameState and
			// PopDeadMonsterDamageInfo retrieves it, so that lookup comes first; the live floor
			// status is used only when it returns nothing.
			damageInfo = GameState.GetInstance().PopDeadMonsterDamageInfo(target);
			if(damageInfo == null)
			{
				GameBaseStatus mStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
				if(mStatus != null)
				{
					damageInfo = mStatus.damageInfo;
				}
			}
		}

		if(damageInfo != null)
		{
			// The roll is capped by the recorded damage, e.g. a roll of 40 against 25 damage heals
			// 25. Without a record the roll is used unchanged.
			heal = Mathf.Min(damageInfo.value, heal);
		}

		// caller is passed as both caller and target, so the caller is healed. A heal that ends up
		// 0 is read by HealHP as "not given" and may be replaced by the skill's item hp.
		HealHP(caller, caller, heal, time, range);
	}

	/// <summary>
	/// HPをMAXにする
	/// </summary>
	public void SetHPMax(string target)
	{
		// Only the stored HP value is set to the current maximum; no view, HP bar or status window
		// is refreshed here.
		if(target == "Player")
		{
			GamePlayerStatus status = GameState.GetInstance().GetPlayer().status;
			status.currentHP = status.GetCurrentMaxHP();
		}
		else
		{
			GameEnemyStatus mStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
			if(mStatus != null)
			{
				mStatus.currentHP = mStatus.GetCurrentMaxHP();
			}
		}
	}

	//================================================================================
	// 攻撃結果
	//================================================================================
	
	/// <summary>
	/// 攻撃結果の取得
	/// </summary>
	public string GetAttackResult(string target)
	{
		// Returns null when the monster ID does not resolve to a status, as well as when
		// attackResult itself is null.
		string result = null;
		GameBaseStatus characterStatus = null;
		if(target == "Player")
		{
			characterStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			characterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		if(characterStatus != null)
		{
			result = characterStatus.attackResult;
		}

		return result;
	}
	
	/// <summary>
	/// パッシブスキルのダメージ結果を設定
	/// </summary>
	public void SetPassiveHitSkillResult(string target, string result)
	{
		// An unknown monster ID is ignored, so the result is only stored on a status that exists.
		if(target == "Player")
		{
			GamePlayerStatus status = GameState.GetInstance().GetPlayer().status;
			status.passiveHitSkillResult = result;
		}
		else
		{
			GameEnemyStatus mStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
			if(mStatus != null)
			{
				mStatus.passiveHitSkillResult = result;
			}
		}
	}
	
	/// <summary>
	/// パッシブスキルのダメージレートを設定
	/// </summary>
	public void SetPassiveHitSkillDamageRate(string target, float rate)
	{
		// Same target resolution as the other passive-hit setters; the rate is written only when a
		// status is found.
		GameBaseStatus characterStatus = null;
		if(target == "Player")
		{
			characterStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			characterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}

		if(characterStatus != null)
		{
			characterStatus.passiveHitSkillDamageRate = rate;
		}
	}
	
	/// <summary>
	/// パッシブスキルのダメージ時のアニメーション名を設定
	/// </summary>
	public void SetPassiveHitSkillDamageAnimName(string target, string animName)
	{
		// The animation name is stored only on a resolved status; an unknown ID leaves every
		// status unchanged.
		GameBaseStatus characterStatus = null;
		if(target == "Player")
		{
			characterStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			characterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		if(characterStatus != null)
		{
			characterStatus.passiveHitSkillDamageAnimName = animName;
		}
	}

	//================================================================================
	// カウントダウンアクション
	//================================================================================

	/// <summary>
	/// カウントダウンアクションを登録できるかどうか
	/// </summary>
	public bool IsEnabledReserveCountdownAction(string target)
	{
		// The target's status is used below without a null check, so the name must resolve to a
		// player or an existing floor monster.
		GameBaseStatus characterStatus = null;
		if(target == "Player")
		{
			characterStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			characterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}

		// Reserving is allowed only when no countdown action is named and no action notices
		// remain, e.g. an empty name with remainActionNoticeCount 2 still returns false.
		return (string.IsNullOrEmpty(characterStatus.countdownActionName) && !(characterStatus.remainActionNoticeCount > 0));
	}
	
	/// <summary>
	/// カウントダウンアクションがターゲットに設定されているかの取得
	/// </summary>
	public string GetCountdownActionName(string target)
	{
		GameBaseStatus characterStatus = null;
		if(target == "Player")
		{
			characterStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			characterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}

		return characterStatus.countdownActionName;
	}
	
	/// <summary>
	/// カウントダウンアクションの設定
	/// </summary>
	public void SetCountdownAction(string target, string skillName, int skillTurn)
	{
		// The target must resolve to a status, because its countdown name is read below without a
		// null check.
		GameBaseStatus characterStatus = null;
		if(target == "Player")
		{
			characterStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			characterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}

		// まだカウントダウンアクションが設定されていないときのみにする
		if(string.IsNullOrEmpty(characterStatus.countdownActionName))
		{
			GameState.GetInstance().UpdateCountdownAction(target, skillName, skillTurn);
		}
	}
	
	/// <summary>
	/// カウントダウンアクションのリセット
	/// </summary>
	public void ResetCountdownAction(string target)
	{
		GameBaseStatus characterStatus = null;
		if(target == "Player")
		{
			characterStatus = GameState.GetInstance().GetPlayer().status;
		}
		else
		{
			characterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
		}
		
		// Unknown monster IDs and targets with no countdown action are both left unchanged.
		if(characterStatus != null)
		{
			// カウントダウンアクションがあるときのみ
			if(!string.IsNullOrEmpty(characterStatus.countdownActionName))
			{
				// The notice count is cleared before GameState resets the countdown action.
				characterStatus.remainActionNoticeCount = 0;
				GameState.GetInstance().ResetCountdownAction(target);
			}
		}
	}
	
	//================================================================================
	// モンスター
	//================================================================================
	
	/// <summary>
	/// モンスター作成
	/// </summary>
	public string CreateMonster(string monsterID, int row, int col, bool isCheckSubType = false)
	{
		// Forwards to GameState and returns the ID it gives for the new monster.
		return GameState.GetInstance().CreateMonster(monsterID, row, col, isCheckSubType);
	}
	
	/// <summary>
	/// モンスター作成(モンスターグループ経由)
	/// </summary>
	public string CreateMonsterFromGroupID(string groupID, int row, int col, bool isCheckSubType = false)
	{
		// Stays null when the group ID has no master data, so callers get null rather than an
		// exception.
		string id = null;
		
		// グループIDからモンスターIDを取得して作成
		MonsterGroupMasterData data = MonsterGroupMasterManager.GetInstance().GetMasterData(groupID);
		if(data != null)
		{
			string monsterID = data.GetMonsterID();
			id = GameState.GetInstance().CreateMonster(monsterID, row, col, isCheckSubType);
		}
		
		return id;
	}
	
	/// <summary>
	/// モンスター削除
	/// </summary>
	public void RemoveMonster(string mID)
	{
		// "Monster_"から始まるときはモンスターのみに反応するときで、中身はモンスターIDになっている
		if(mID.Contains("Monster_"))
		{
			// Matching floor IDs are collected first and removed afterwards, so the removals run
			// only after the whole status array has been scanned.
			GameEnemyStatus[] mStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
			List<string> floorMonsterIDList = new List<string>();

			if(mStatusArray != null)
			{
				foreach(GameEnemyStatus mStatus in mStatusArray)
				{
					if(mStatus != null)
					{	
						if(mStatus.monsterID.Contains(mID))
						{
							floorMonsterIDList.Add(mStatus.floorMonsterID);
						}
					}
				}

				if(floorMonsterIDList.Count > 0)
				{
					foreach(string floorMonsterID in floorMonsterIDList)
					{
						// モンスターを除外して削除(倒したときと同様の処理を行っているので削除するときは除外してはならない)
						RemoveMonsterWithFloorMonsterID(floorMonsterID, false);
					}
				}
			}
		}
		else
		{
			// Any other value is treated as a single floor monster ID.
			RemoveMonsterWithFloorMonsterID(mID, false);
		}
	}
	
	/// <summary>
	/// モンスター変更
	/// </summary>
	public string ChangeMonster(string currentFloorMonsterID, string monsterID)
	{
		// Returns null when the current monster does not exist; otherwise the old monster is
		// removed and the new one is created on its tile.
		GameEnemyStatus eStatus = GameState.GetInstance().GetFloorMonsterStatus(currentFloorMonsterID);
		if(eStatus != null)
		{
			// Map indices are stored with x as the column and y as the row, so the map is indexed
			// [y, x] throughout.
			Vector2 index = eStatus.GetCurrentIndex();
		
			string bossPrefix = "BigMonster=";
			// A "BigMonster=" prefix asks for a large monster. The tiles of the current large
			// monster are gathered so the replacement can occupy them, and the prefix is stripped
			// before creation, e.g. "BigMonster=A" creates "A".
			if(monsterID.Contains(bossPrefix))
			{
				List<Vector2> indexList = new List<Vector2>();
				TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
				int currentBigMonsterID = mapData[(int)index.y, (int)index.x].bigMonsterID;
				// A negative bigMonsterID means the tile is not part of a large monster; the scan
				// is skipped and an empty index list is passed on with that ID.
				if(currentBigMonsterID >= 0)
				{
					int height = mapData.GetLength(0);
					int width = mapData.GetLength(1);
					for(int i = 0; i < height; i++)
					{
						for(int j = 0; j < width; j++)
						{
							if(mapData[i, j].type == TileInfo.eType.Monster && mapData[i, j].bigMonsterID == currentBigMonsterID)
							{								
								// Each collected tile is stored as Vector2(column, row), the same
								// layout GetCurrentIndex uses.
								indexList.Add(new Vector2(j, i));
							}
						}
					}
				}

				// The old monster is removed before the new one is created so that its tiles are
				// free for the replacement.
				RemoveMonster(currentFloorMonsterID);

				return GameState.GetInstance().CreateBigMonster(monsterID.Substring(bossPrefix.Length), currentBigMonsterID, index, indexList);
			}
			else
			{
				RemoveMonster(currentFloorMonsterID);
				return CreateMonster(monsterID, (int)index.y, (int)index.x);
			}
		}

		return null;
	}
	
	/// <summary>
	/// モンスター変更(モンスターグループ経由)
	/// floorMonsterIDがnullのときは新規にモンスターを作成する
	/// </summary>
	public string ChangeMonsterFromGroupID(string currentFloorMonsterID, string groupID, bool isCheckEnableChange = false, bool isCheckReflection = false, string caller = null)
	{
		// 変化前に反射のチェックを行う
		if(isCheckReflection && !string.IsNullOrEmpty(caller))
		{
			// 呼び出し元ステータスの取得
			GameBaseStatus callerStatus = null;
			if(caller == "Player")
			{
				callerStatus = GameState.GetInstance().GetPlayer().status;
			}
			else
			{
				callerStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
			}

			// 変化対象ステータスの取得
			GameEnemyStatus changeStatus = GameState.GetInstance().GetFloorMonsterStatus(currentFloorMonsterID);

			if(callerStatus != null && changeStatus != null)
			{
				// 実行中のスキルデータを取得
				SkillMasterData skillData = callerStatus.GetDuringExecutionSkillData();

				if(skillData != null)
				{
					// ダメージ計算
					ElementMasterData elementData = skillData == null ? null : skillData.elementData;
					bool isIgnoreReflection = callerStatus.isIgnoreReflection;
					UpdateCurrentHPResult.eReaction reaction = changeStatus.CalculateReaction(elementData, skillData, isIgnoreReflection);

					// 反射の場合は跳ね返す
					if(reaction == UpdateCurrentHPResult.eReaction.Reflection)
					{
						UpdateReflectionSkillDataList(skillData.skillID, caller, currentFloorMonsterID);
						// Callers receive three kinds of result: "Reflection", null when nothing
						// changed, or the new floor monster ID.
						return ("Reflection");
					}
				}
			}
		}

		// 払うのチェック
		if(isCheckEnableChange)
		{
			GameEnemyStatus changeStatus = GameState.GetInstance().GetFloorMonsterStatus(currentFloorMonsterID);
			if(changeStatus != null)
			{
				TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
				Vector2 index = changeStatus.GetCurrentIndex();
				// A non-negative bigMonsterID on the target's tile marks a large monster.
				bool isBig = mapData[(int)index.y, (int)index.x].bigMonsterID >= 0;
				// ボスまたは大型モンスターまたはキャラバンのときは変更できない。
				if(changeStatus.type == MonsterMasterData.eType.Boss 
				   || isBig 
				   || changeStatus.monsterID == "Monster_Merchant")
				{
					return null;
				}
			}
		}


		string id = null;
		
		// グループIDからモンスターIDを取得して作成
		MonsterGroupMasterData data = MonsterGroupMasterManager.GetInstance().GetMasterData(groupID);
		if(data != null)
		{
			string monsterID = data.GetMonsterID();
			// A group ID with no master data leaves id null, so no removal happens.
			id = ChangeMonster(currentFloorMonsterID, monsterID);
		}

		return id;
	}

	/// <summary>
	/// モンスターのアクティブ設定
	/// </summary>
	public void SetActiveMonster(string mID, bool isActive)
	{
		MonsterView view = null;
		// "Monster_"から始まるときはモンスターのみに反応するときで、中身はモンスターIDになっている
		if(mID.Contains("Monster_"))
		{
			GameEnemyStatus[] mStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
			foreach(GameEnemyStatus mStatus in mStatusArray)
			{
				if(mStatus.monsterID == mID)
				{
					Vector2 index = mStatus.GetCurrentIndex();
					view = GameViewController.GetInstance().GetMapView().GetMonsterView((int)index.y, (int)index.x);
					if(view != null)
					{
						view.gameObject.SetActive(isActive);
					}
				}
			}
		}
		else
		{
			// Any other value is treated as a floor monster ID; a missing view is ignored.
			view = GameViewController.GetInstance().GetMapView().GetMonsterView(mID);
			if(view != null)
			{
				view.gameObject.SetActive(isActive);
			}
		}
	}

	/// <summary>
	/// 対象周囲の空きタイルにモンスター作成
	/// </summary>
	public string CreateMonsterAroundEmptyTile(string target, string monsterID, bool animation, float time, float height, bool useMonsterGroup = false, bool isCheckWater = true)
	{
		// 一番近い空きタイルのインデックス取得
		Vector2 index = GetAroundEmptyTileIndex(target, false, isCheckWater);

		// 一番近い空きタイルの場所にモンスターを作成
		if(index.x >= 0 && index.y >= 0)
		{
			string mID = null;
			if(!useMonsterGroup)
			{
				mID = CreateMonster(monsterID, (int)index.y, (int)index.x, true);
			}
			else
			{
				MonsterGroupMasterData mGData = MonsterGroupMasterManager.GetInstance().GetMasterData(monsterID);
				if(mGData != null)
				{
					mID = GameState.GetInstance().CreateMonster(mGData.GetMonsterID(), (int)index.y, (int)index.x, true);
				}
			}


			// A failed creation leaves mID null; the view lookup then finds nothing and the
			// animation is skipped, but mID is still returned.
			MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(mID);
			if(view != null)
			{
				if(animation)
				{
					// 一番近い空きタイルが中心地のどちらの方にあるか比較し、
					// 一番近い空きタイルがある方から出現するようにする
					TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
					int currentMapHeight = mapData.GetLength(0);
					int currentMapWidth = mapData.GetLength(1);
					Vector3 targetPos = view.GetPosition();
			
					// The center tile is chosen with RoundToInt(size / 2f) - 1, e.g. a 10-column
					// map gives column 4.
					Vector3 centerTilePos = GameViewController.GetInstance().GetMapView().GetTileRootPosition(Mathf.RoundToInt(currentMapHeight / 2f) - 1, Mathf.RoundToInt(currentMapWidth / 2f) - 1);
					float width, dummy;
					Vector2 tileSize = MapView.GetTileSize();
					width = tileSize.x;
					dummy = 0;
					
					// A monster at or past the center's x starts two tile widths beyond column 0's
					// x. Otherwise it starts two tile widths beyond the last column's x, and
					// PlayAppearAnimation moves it in from there.
					if(targetPos.x >= centerTilePos.x)
					{
						Vector2 topLeftTilePos = GameViewController.GetInstance().GetMapView().GetTileRootPosition(0, 0);
						dummy = topLeftTilePos.x - width * 2;
					}
					else
					{
						dummy = GameViewController.GetInstance().GetMapView().GetTileRootPosition(0, currentMapWidth - 1).x + width * 2;
					}

					view.PlayAppearAnimation(time, dummy, height);
				}
			}

			return mID;
		}
		
		return null;
	}

	/// <summary>
	/// 対象の一番近い空きタイルにモンスター作成
	/// </summary>
	public string CreateMonsterNearestEmptyTile(string target, string monsterID, bool animation, float animationTime, float removeEffectTime, string direction, string effectName, bool useMonsterGroup = false,
	                                            bool battleIdleAnim = false)
	{
		// Completion is reset here, but OnCompleteFunction is only called on the animated path,
		// after the appear animation and the effect delay.
		ResetCompleteFunction();

		// 一番近い空きタイルのインデックス取得
		Vector2 index = GetNearestEmptyTileIndex(target);
		
		// 一番近い空きタイルの場所にモンスターを作成
		if(index.x >= 0 && index.y >= 0)
		{
			string mID = null;
			if(!useMonsterGroup)
			{
				mID = CreateMonster(monsterID, (int)index.y, (int)index.x, true);
			}
			else
			{
				MonsterGroupMasterData mGData = MonsterGroupMasterManager.GetInstance().GetMasterData(monsterID);
				if(mGData != null)
				{
					mID = GameState.GetInstance().CreateMonster(mGData.GetMonsterID(), (int)index.y, (int)index.x, true);
				}
			}

			MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(mID);
			if(view != null)
			{
				if(animation)
				{
					// 指定した方向から表れるようにする。
					TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
					int currentMapWidth = mapData.GetLength(1);
					Vector3 targetPos = view.GetPosition();
					float width = MapView.GetTileSize().x;
					// "Left" or "Right" starts the monster (map width + 1) tiles away, e.g. 8
					// columns of width 64 give an offset of 576. Any other direction leaves the
					// start x at 0.
					float dummy = 0;
					if(direction == "Left")
					{
						dummy = targetPos.x - width * (currentMapWidth + 1);
					}
					else if(direction == "Right")
					{
						dummy = targetPos.x + width * (currentMapWidth + 1);
					}
					
					view.AddParticle(effectName, false, "Top");
					GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(mID);
					// The battle idle animation is used only when requested and the status exists;
					// otherwise the monster walks in with Walk_Down.
					MonsterView.eAnim anim = (!battleIdleAnim || status == null) ? MonsterView.eAnim.Walk_Down : status.battleIdleAnim;
					view.PlayAnimation(anim, null, false, BaseSSCharacterView.eDirection.None, true);
					view.PlayAppearAnimation(animationTime, dummy, 0, 
                    () => {
							if(status != null)
							{
								// Once the monster arrives, its idle animation is switched to the
								// battle idle and made the default before the effect is removed.
								view.SetIdleAnimation(status.battleIdleAnim);
								view.ResetDefaultAnimation();
								view.PlayDefaultAnimation();
							}

							// 指定した時間後にエフェクトを除外する（SSが1秒間必要なので）

							StartCoroutine(DelayRemoveParticle(view, removeEffectTime, 
					       	() => {
								OnCompleteFunction();
							}));
						});
				}
			}
			
			return mID;
		}
		
		return null;
	}
	
	[DoNotToLua]
	IEnumerator DelayRemoveParticle(MonsterView view, float removeEffectTime, Action callback)
	{
		// The particle stays for removeEffectTime seconds; only after it is removed is the
		// callback invoked, which is what delays skill completion.
		yield return new WaitForSeconds(removeEffectTime);
		
		view.RemoveParticle();
		
		if(callback != null)
		{
			callback();
		}
	}
	
	/// <summary>
	/// モンスターレベル更新
	/// </summary>
	public void UpdateMonsterLevel(string mID, int level)
	{
		GameEnemyStatus mStatus = null;
		// A "Monster_" name selects the first floor monster whose type matches exactly; the break
		// leaves any others at their old level.
		if(mID.Contains("Monster_"))
		{
			GameEnemyStatus[] mStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
			if(mStatusArray != null)
			{
				foreach(GameEnemyStatus s in mStatusArray)
				{
					if(s != null)
					{
						if(s.monsterID == mID)
						{
							mStatus = s;
							break;
						}
					}
				}
			}
		}
		else
		{
			mStatus = GameState.GetInstance().GetFloorMonsterStatus(mID);
		}

		if(mStatus != null)
		{
			// After the level changes, the HP bar's level label and the HP and max HP display are
			// refreshed; the boss flag selects how the HP info is drawn.
			mStatus.UpdateMonsterLevel(level);
			MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(mStatus.floorMonsterID);
			if(view != null)
			{
				view.GetHPBarView().SetMonsterLevel(mStatus.monsterLevel);
				view.SetHPInfo(mStatus.currentHP, mStatus.GetCurrentMaxHP(), mStatus.type == MonsterMasterData.eType.Boss);
			}
		}
	}
	//================================================================================
	// フェーズ
	//================================================================================
	
	/// <summary>
	/// フェーズ変更
	/// </summary>
	public void AddPhaseChange(string caller, string target, string phaseName, string range = null)
	{
		// The wrappers differ only in which overrides they pass; omitted ones keep
		// ExecuteAddPhaseChange's markers and so leave the master values alone.
		ExecuteAddPhaseChange(caller, target, phaseName, range);
	}

	/// <summary>
	/// フェーズ変更(ターン数指定あり)
	/// </summary>
	public void AddPhaseChangeWithTurn(string caller, string target, string phaseName, string range, int turn)
	{
		ExecuteAddPhaseChange(caller, target, phaseName, range, turn);
	}

	/// <summary>
	/// フェーズ変更(数値指定あり)
	/// </summary>
	public void AddPhaseChangeWithValue(string caller, string target, string phaseName, string range, int turn, int value, int valueBlur)
	{
		ExecuteAddPhaseChange(caller, target, phaseName, range, turn, value, valueBlur);
	}

	/// <summary>
	/// フェーズ変更(カスタム指定)
	/// </summary>
	public void AddCustomPhaseChange(string caller, string target, string phaseName, string range, int turn, int value, int valueBlur, int probability, bool isPermanence, int recovery)
	{
		ExecuteAddPhaseChange(caller, target, phaseName, range, turn, value, valueBlur, probability, isPermanence, recovery);
	}

	/// <summary>
	/// フェーズ変更(カスタム指定+特殊変更)
	/// </summary>
	public void AddCustomPhaseChangeWithOriginalEffect(string caller, string target, string phaseName, string range, int turn, int value, int valueBlur, int probability, bool isPermanence, int recovery, 
	                                                   string effectPrefName, string effectAnimName)
	{
		ExecuteAddPhaseChange(caller, target, phaseName, range, turn, value, valueBlur, probability, isPermanence, recovery, effectPrefName, effectAnimName);
	}

	// 実際に上記の関数から呼び出される処理
	#region 上記の関数から呼び出される処理
	[DoNotToLua]
	void ExecuteAddPhaseChange(string caller, string target, string phaseName, string range = null, 
	                           int turn = int.MinValue + 1, int value = int.MinValue + 1, int valueBlur = int.MinValue + 1, int probability = 100, 
	                           bool isPermanence = false, int recovery = -1, string effectPrefName = null, string effectAnimName = null)
	{
		// Before targeting, range goes through UpdateRangeWhenReflectionSkill, as in HealHP.
		range = UpdateRangeWhenReflectionSkill(caller, range);

		// 引数文字列からフェーズ変更タイプを取得
		PhaseChangeMasterData.ePhaseChange phaseChange = (PhaseChangeMasterData.ePhaseChange)Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), phaseName);

		// フェーズ変更タイプの基本設定値をそのまま使用する場合マスターデータを取得する
		PhaseChangeMasterData data = PhaseChangeMasterManager.GetInstance().GetMasterData(phaseChange);
		
		// dummy holds the monster data for Metamorphosis and stays null for every other phase
		// change.
		MonsterMasterData dummy = null;
		
		//ターン数が指定されているときはそのターン数にする
		if(turn != int.MinValue + 1)
		{
			data.turn = turn;
		}
		
		// 数値が指定されているときはその値にする
		if(value != int.MinValue + 1)
		{
			data.value = value;
		}

		// 数値のぶれが指定されているときはそのぶれ値にする
		if(valueBlur != int.MinValue + 1)
		{
			data.valueBlur = valueBlur;
		}

		// エフェクト名が指定されているときはエフェクト名を更新する
		if(effectPrefName != null)
		{
			data.effectPrefName = effectPrefName;
		}
		
		// エフェクトアニメ名が指定されているときはエフェクトアニメ名を更新する
		if(effectAnimName != null)
		{
			data.effectAnimName = effectAnimName;
		}

		// 回復率が指定されているときはその値にする
		if(recovery != -1)
		{
			data.recovery = recovery;
		}

		// スキルによる永続状態かどうか
		data.isPermanence = isPermanence;

		// 状態の発生率の補正値
		data.probability = probability;
		
		// モンスター変化の場合はキャラタイプによって変化するモンスターを変更する
		if(phaseChange == PhaseChangeMasterData.ePhaseChange.Metamorphosis)
		{
			// Metamorphosis picks its result monster from the target, and that monster's master
			// data is passed along with the phase change.
			string monsterID = SearchMetamorphosisMonsterID(target);
			dummy = MonsterMasterManager.GetInstance().GetMasterData(monsterID);
		}

		if(target == "Player")
		{
			// For the player the range is not used and the phase change is applied straight to
			// "Player".
			GameState.GetInstance().AddPhaseChange(caller, target, data, dummy);
		}
		else
		{
			// ターゲットのステータスを取得
			GameBaseStatus[] characterStatusArray = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence(range, target, false, "All");
			foreach(GameBaseStatus characterStatus in characterStatusArray)
			{
				// gameObjectステータスに障害物化はフェーズチェンジを有効にさせない。 -> #228657の対応
				// ただし、「ランプ」と「救助隊エリア」はフェーズフェンジを受け付けるように修正するため例外とする。 -> #252065の対応
				if(!characterStatus.isObstacle || (phaseChange == PhaseChangeMasterData.ePhaseChange.Lamp) || characterStatus.IsRescueTarget())
				{
					// フェーズ変更ステータスのセット
					GameState.GetInstance().AddPhaseChange(caller, characterStatus.floorUniqueID, data, dummy);
				}
			}
		}
	}
	#endregion
	
	/// <summary>
	/// フェーズ変更(成功率の指定あり)
	/// </summary>
	public void AddPhaseChangeWithRate(int successRate, string caller, string target, string phaseName, string range = null)
	{
		// These wrappers add a success roll in front of the same override rules as the plain
		// AddPhaseChange family; they take no effect name overrides.
		ExecuteAddPhaseChangeWithRate(successRate, caller, target, phaseName, range);
	}

	/// <summary>
	/// フェーズ変更(成功率の指定あり・ターン数指定あり)
	/// </summary>
	public void AddPhaseChangeWithRateAndTurn(int successRate, string caller, string target, string phaseName, string range, int turn)
	{
		ExecuteAddPhaseChangeWithRate(successRate, caller, target, phaseName, range, turn);
	}

	/// <summary>
	/// フェーズ変更(成功率の指定あり・数値指定あり)
	/// </summary>
	public void AddPhaseChangeWithRateAndValue(int successRate, string caller, string target, string phaseName, string range, int turn, int value, int valueBlur)
	{
		ExecuteAddPhaseChangeWithRate(successRate, caller, target, phaseName, range, turn, value, valueBlur);
	}
	
	/// <summary>
	/// フェーズ変更(成功率の指定あり・カスタム指定)
	/// </summary>
	public void AddCustomPhaseChangeWithRate(int successRate, string caller, string target, string phaseName, string range, int turn, int value, int valueBlur, int probability, bool isPermanence, int recovery)
	{
		ExecuteAddPhaseChangeWithRate(successRate, caller, target, phaseName, range, turn, value, valueBlur, probability, isPermanence, recovery);
	}
	
	// 実際に上記の関数から呼び出される処理
	#region 上記の関数から呼び出される処理
	[DoNotToLua]
	void ExecuteAddPhaseChangeWithRate(int successRate, string caller, string target, string phaseName, string range = null, 
	                                   int turn = int.MinValue + 1, int value = int.MinValue + 1, int valueBlur = int.MinValue + 1, int probability = 100, 
	                                   bool isPermanence = false, int recovery = -1)
	{
		range = UpdateRangeWhenReflectionSkill(caller, range);
		// Both outcomes below end in OnCompleteFunction, so the reset must come first.
		ResetCompleteFunction();

		// The roll is 1 to 100 inclusive, e.g. successRate 30 succeeds on rolls 1 to 30. A rate of
		// 100 or more always succeeds, and 0 or less never does.
		int rand = UnityEngine.Random.Range(1, 101);
		
		// 乱数が成功率以内であるときのみ成功
		if(rand <= successRate)
		{
			// フェーズ変更
			ExecuteAddPhaseChange(caller, target, phaseName, range, turn, value, valueBlur, probability, isPermanence, recovery);
			
			// On success completion fires at once, right after the phase change is applied.
			OnCompleteFunction();
		}
		else
		{
			// 失敗したときは対象の位置にミスを表示する。
			Vector2 position = Vector2.zero;
			if(target == "Player")
			{
				position = GameViewController.GetInstance().GetPlayerView().GetPosition();
			}
			else
			{
				MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
				if(view != null)
				{
					position = view.GetPosition();
				}
			}

			GameViewController.GetInstance().GetGameUIView().PlayMissDisplay(position);

			float mdSpeed = 1f;
			// On a miss, completion is delayed by mdSpeed seconds so the miss display can play
			// before control returns.
			StartCoroutine(OnFinishShowAddPhaseChangeMissAnimation(mdSpeed));
		}
	}
	
	// 状態異常のリリーススキルがミスしたときに処理を遅延させて制御を呼び戻す
	// 処理が止まるタイミングバグ対策の#334258の修正で制御を呼び戻さないまま止まってしまうバグ
	#region 状態異常のリリーススキルがミスしたときに処理を遅延させて制御を呼び戻す
	[DoNotToLua]
	IEnumerator OnFinishShowAddPhaseChangeMissAnimation(float delay)
	{
		// Waits the given seconds, then calls OnCompleteFunction.
		yield return new WaitForSeconds(delay);
		OnCompleteFunction();
	}
	#endregion
	#endregion

	/// <summary>
	/// フェーズ変更(永続ステータス)
	/// </summary>
	public void AddPermanencePhaseChange(string caller, string target, string phaseName, string range = null)
	{
		// The markers are passed explicitly only to reach the isPermanence argument; probability
		// stays at 100.
		ExecuteAddPhaseChange(caller, target, phaseName, range, int.MinValue + 1, int.MinValue + 1, int.MinValue + 1, 100, true);
	}

	/// <summary>
	/// フェーズ変更(永続ステータス+カスタム対応)
	/// </summary>
	public void AddCustomPermanencePhaseChange(string caller, string target, string phaseName, string range, int value, int valueBlur, int probability)
	{
		// Turn keeps its marker, so the master turn count stands, while value, blur and
		// probability are overridden and the state is permanent.
		ExecuteAddPhaseChange(caller, target, phaseName, range, int.MinValue + 1, value, valueBlur, probability, true);
	}
	
	/// <summary>
	/// 任意パラメータの付与
	/// </summary>
	public void AddParam(string caller, string target, int h, int at, int df, int spd, int ht, int l, int gd, int turn, string name = null, bool isPar = false, int mgc = 0)
	{
		// データを作成
		PhaseChangeMasterData baseData = new PhaseChangeMasterData();
		// A fresh Buff data object is built for each call, so no master data is read or changed.
		baseData.name = name;
		baseData.type = PhaseChangeMasterData.eType.Buff;
		baseData.phaseChange = PhaseChangeMasterData.ePhaseChange.Buff;
		baseData.turn = turn;
		// The constructor order is h, at, df, spd, ht, l, gd, mgc; the luck, guard and magic
		// helpers below fill only the l, gd and mgc slots.
		BaseStatusInfo info = new BaseStatusInfo(h, at, df, spd, ht, l, gd, mgc);
		
		// PARか通常かによって設定を変える
		if(!isPar)
		{
			// isPar selects whether the values go into buffStatus or buffStatusPar; the other
			// field is left unset.
			baseData.buffStatus = info;
		}
		else
		{
			baseData.buffStatusPar = info;
		}

		// データをセットする
		GameState.GetInstance().AddPhaseChange(caller, target, baseData);
	}
	
	/// <summary>
	/// 任意ラックパラメータの付与
	/// </summary>
	public void AddLuckParam(string caller, string target, int param, int turn, string name = null, bool isPar = false)
	{
		AddParam(caller, target, 0, 0, 0, 0, 0, param, 0, turn, name, isPar);
	}
	
	/// <summary>
	/// 任意ガードパラメータの付与
	/// </summary>
	public void AddGuardParam(string caller, string target, int param, int turn, string name = null, bool isPar = false)
	{
		AddParam(caller, target, 0, 0, 0, 0, 0, 0, param, turn, name, isPar);
	}
	
	/// <summary>
	/// 任意マジックパラメータの付与
	/// </summary>
	public void AddMagicParam(string caller, string target, int param, int turn, bool isPar = false, string name = null)
	{
		// AddMagicParam takes isPar before name, the opposite order to the luck and guard helpers,
		// so positional callers must follow this signature.
		AddParam(caller, target, 0, 0, 0, 0, 0, 0, 0, turn, name, isPar, param);
	}

	/// <summary>
	/// フェーズ変更解除
	/// </summary>
	public void RemovePhaseChange(string target, string name, string range = null, bool includeInvisible = false, string caller = null, string skillID = null)
	{
		// The range is adjusted for reflection using caller, which defaults to null.
		range = UpdateRangeWhenReflectionSkill(caller, range);

		// Enum.Parse throws for a name that is not an ePhaseChange member.
		PhaseChangeMasterData.ePhaseChange phaseChange = (PhaseChangeMasterData.ePhaseChange)Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), name);

		// With no range the named target is handled directly; with a range the statuses are
		// expanded, with includeInvisible passed through, and each one is handled by floor ID.
		// skillID is forwarded in both cases.
		if(string.IsNullOrEmpty(range))
		{
			GameState.GetInstance().RemovePhaseChange(target, phaseChange, skillID);
		}
		else
		{
			GameBaseStatus[] characterStatusArray = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence(range, target, false, "All", "Player", false, includeInvisible);
			foreach(GameBaseStatus characterStatus in characterStatusArray)
			{
				GameState.GetInstance().RemovePhaseChange(characterStatus.floorUniqueID, phaseChange, skillID);
			}
		}
	}
}
