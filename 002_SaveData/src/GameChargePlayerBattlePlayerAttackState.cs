/*
 * Plays one player attack turn in the charge-player battle and then chooses the next state.
 * PlayAttackAction clears leftover transformations and steps through a chain of callbacks (floor
 * skill, darkness count, countdown) before firing either the active skill or a normal attack. Both
 * paths continue into PlayActiveAfterSkill, which may cast an after-skill, and then end in
 * OnPlayEnd. OnPlayEnd reports the attack end to the root state, may cast a stay-trap skill, and
 * then ChangeNextState routes onward. attackCount and battleMonsterID persist across a Falcon
 * extra attack within one entry.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// プレイヤーの攻撃状態クラス.
/// </summary>
public class GameChargePlayerBattlePlayerAttackState : StateMachine
{
	/// <summary>
	/// 攻撃回数
	/// </summary>
	int attackCount = 0;

	/// <summary>
	///  対象のモンスター
	/// </summary>
	string battleMonsterID = null;

	//=========================================================================
	// 継承関数
	//=========================================================================

	/// <summary>
	/// ステートに入った時の処理.
	/// </summary>
	protected override void EvStateEnter ()
	{
		// Both fields live on the state object, so they are cleared on each entry; otherwise an
		// extra attack already used, or a monster recorded in an earlier battle, would carry into
		// this turn.
		attackCount = 0;
		battleMonsterID = null;

		// 攻撃
		PlayAttackAction();
	}

	/// <summary>
	///  ステートから出る時の処理.
	/// </summary>
	protected override void EvStateExit ()
	{
	}


	/// <summary>
	/// プレイヤーの攻撃アクション中の処理.
	/// </summary>
	void PlayAttackAction()
	{
		// A failed challenge mission skips the attack and goes straight to ChangeNextStateRequest
		// without OnPlayEnd; ChangeNextState checks the same flag first and sends the root to the
		// game-over state.
		if(GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
		{
			ChangeNextStateRequest();
			return;
		}

		GameChargePlayerBattleState parent = GetParentStateMachine() as GameChargePlayerBattleState;
		GameChargePlayerState rootParent = parent.GetChargePlayerRoot();
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		// monsterStatus is dereferenced without a null check, so a next monster must exist here.
		// Its monsterID is recorded so that ChangeNextState can tell whether the opponent changed
		// during the turn.
		GameEnemyStatus monsterStatus = rootParent.GetNextMonsterStatus();

		// 戦闘前が記録
		battleMonsterID = monsterStatus.monsterID;

		// メタモルフォーゼが残っている可能性もあるので、確実に削除.
		if(playerStatus.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis, true))
		{
			GameState.GetInstance().RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Metamorphosis);
			EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();
			string effectID = "Player_Metamorphosis";
			effectParentView.AddEffect(effectID, "Effect_02", GameViewController.GetInstance().GetPlayerView().GetPosition());
			effectParentView.PlayEffect(effectID, "anime_1", true, 1, null);
		}

		if(!monsterStatus.isObstacle)
		{
			if(playerStatus.HasPhaseType(PhaseChangeMasterData.eType.Ghost, true))
			{
				GameState.GetInstance().CreatePrefabObject("Particles/Effect_GhostChangeOut", 3f, "Player");
				GameState.GetInstance().RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Ghost);
			}
		}

		// 視界外時のみ
		if(!GameState.GetInstance().IsActiveTarget("Player"))
		{
			// When the player is not the active target, only floor skills and the darkness count
			// advance before OnPlayEnd. Skill time, item turns and the attack itself are skipped.
			GameState.GetInstance().UpdateFloorSkill(()=>
			{
				GameState.GetInstance().UpdateDarknessRestCount(()=>
				{
					OnPlayEnd();
				});
			});

			return;
		}

		// スキル効果時間を減らす.
		GameState.GetInstance().UpdateSpecialPowerTime();

		// プレイヤーの戦利品のターンを更新する.
		GameState.GetInstance().GetPlayer().UpdateUnbreakableItemReusableTurn(1);
		// UIに反映させる.
		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetItemContentsRemainingTurn(GameState.GetInstance().GetPlayer().GetUnbreakableItemInfoDictionary());

		// Each step waits for the previous callback: floor skill, player death check, darkness
		// count, monster death check, countdown action, then skill or attack. A death at either
		// check ends the turn through OnPlayEnd with no attack.
		GameState.GetInstance().UpdateFloorSkill(()=>
		{
			// 攻撃前に死亡してしまったら、攻撃しない.
			if(GameState.GetInstance().GetPlayer().status.IsDead())
			{
				OnPlayEnd();
				return;
			}

			GameState.GetInstance().UpdateDarknessRestCount(()=>
			{
				// 倒されていたら、攻撃しない.
				if(monsterStatus.IsDead())
				{
					OnPlayEnd();
					return;
				}

				GameState.GetInstance().UpdateCountdownAction(monsterStatus.floorMonsterID);

				// スキルチェック
				string skillID = playerStatus.GetActiveSkillName();
				// A StopAction or Small phase type, or a Reversal phase change, blocks the skill.
				// For example, a player with a skill ID but a Small phase type falls through to
				// the normal attack below.
				bool isActiveSkill = !playerStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true)
				&& !playerStatus.HasPhaseType(PhaseChangeMasterData.eType.Small, true)
				&& !playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Reversal, true);
				if(!string.IsNullOrEmpty(skillID)
				)
				{
					if(isActiveSkill)
					{
						// The return stops the normal attack from also running. OnCompleteSkill
						// clears isPlayerFirstAttack and then joins PlayActiveAfterSkill, the same
						// as the attack path.
						GameState.GetInstance().ExeSkillRequest(OnCompleteSkill, skillID, "Player", monsterStatus.floorMonsterID);
						return;
					}
				}

				// 攻撃前にスキル表示
				// パワーアップ・道の力スキル発動時の表示
				GameState.GetInstance().ShowPowerUpSkillNameRequest(()=>
				{
					// Runs after the power-up skill name display. That display receives
					// isPlayerFirstAttack before the flag is cleared, so it still sees true on an
					// opening attack.
					GameViewController.GetInstance().GetGameUIView().ShowExtensionBuffEffect(() =>
					{
						// 攻撃
						GameState.GetInstance().ExeNormalAttackRequest(()=>
						{
							GameState.GetInstance().isPlayerFirstAttack = false;
							PlayActiveAfterSkill();
						}, "Player", monsterStatus.floorMonsterID);
					}, "Player", null);
				}, "Player", null, monsterStatus, GameState.GetInstance().isPlayerFirstAttack);
			});
		});
	}


	/// <summary>
	/// プレイヤーの攻撃アニメーション再生後の処理.
	/// </summary>
	public void PlayActiveAfterSkill()
	{
		GameChargePlayerBattleState parent = GetParentStateMachine() as GameChargePlayerBattleState;
		GameChargePlayerState rootParent = parent.GetChargePlayerRoot();
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		GameEnemyStatus monsterStatus = rootParent.GetNextMonsterStatus();
		string target = (monsterStatus == null)? null : monsterStatus.floorMonsterID;

		// アフタースキルチェック
		string skillID = playerStatus.GetActiveAfterSkillName();
		bool isActiveSkill = !playerStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true)
		&& !playerStatus.HasPhaseType(PhaseChangeMasterData.eType.Small, true)
		&& !playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Reversal, true);

		if(!string.IsNullOrEmpty(skillID)
		&& isActiveSkill
		)
		{
			// Order: the counter monster skill request completes, one frame passes, and then the
			// coroutine polls until no skill is active before it casts the after-skill. The skill
			// result is ignored.
			GameState.GetInstance().OnCounterMonsterSkillRequest(()=>
			{
				QUABERENActionDelay.Action(Time.deltaTime).Play(()=>
				{
					StartCoroutine(ExecutePlayActiveAfterSkill(skillID, target));
				});
			});
		}
		else
		{
			OnPlayEnd();
		}
	}

	/// <summary>
	/// プレイヤーの攻撃アニメーション再生後に、スキルを発動する.
	/// </summary>
	/// <returns>The play active after skill.</returns>
	/// <param name="skillID">Skill I.</param>
	/// <param name="target">Target.</param>
	IEnumerator ExecutePlayActiveAfterSkill(string skillID, string target)
	{
		while(GameSkillFunctions.GetInstance().IsActiveSkill())
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}
		
		GameState.GetInstance().ExeSkillRequest((result) =>
		                                        {
			QUABERENActionDelay.Action(Time.deltaTime).Play(()=>
			                                        {
				OnPlayEnd();
			});
		}, skillID, "Player", target);
	}

	/// <summary>
	/// プレイヤーの攻撃アニメーション終了時の処理.
	/// </summary>
	void OnPlayEnd()
	{
		GameChargePlayerBattleState parent = GetParentStateMachine() as GameChargePlayerBattleState;
		GameChargePlayerState rootParent = parent.GetChargePlayerRoot();
		GameEnemyStatus monsterStatus = rootParent.GetNextMonsterStatus();
		bool isMonsterDead = (monsterStatus == null || monsterStatus.IsDead());

		rootParent.OnAttackEndRequest("Player", isMonsterDead, ()=>
			{
				GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;

				// 罠発動スキル
				string skillID = playerStatus.GetUniqueDataDictionaryStringValue("StayTrapSkillID");
				// When the player holds a StayTrapSkillID entry, the trap skill runs. The attack
				// end is then reported a second time, with the monster flag forced to true, before
				// the state changes.
				if(!string.IsNullOrEmpty(skillID))
				{
					GameState.GetInstance().ExeSkillRequest((result) =>
						{
							rootParent.OnAttackEndRequest("Player", true, ()=>
								{
									ChangeNextStateRequest();
								});
						}, skillID, "Player", null);
				}
				else
				{
					ChangeNextStateRequest();
				}
			});
	}

	/// <summary>
	/// スキル終了時の処理.
	/// </summary>
	/// <param name="result">If set to <c>true</c> result.</param>
	void OnCompleteSkill(bool result)
	{
		GameState.GetInstance().isPlayerFirstAttack = false;
		PlayActiveAfterSkill();
	}

	void ChangeNextStateRequest()
	{
		// The coroutine is started by name, so this string must match the ChangeNextState method.
		StartCoroutine("ChangeNextState");
	}

	IEnumerator ChangeNextState()
	{
		GameChargePlayerBattleState parent = GetParentStateMachine() as GameChargePlayerBattleState;
		GameChargePlayerState rootParent = parent.GetChargePlayerRoot();
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		GameEnemyStatus monsterStatus = rootParent.GetNextMonsterStatus();

		// The attack count and the player's phase-change lottery update on every pass, before any
		// branch, including game over.
		GameState.GetInstance().UpdateBattleAttackCount();
		// 自身の異常抽選.
		playerStatus.UpdatePhaseChangeProbability();

		if(GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
		{
			// Branches are checked in this order: mission failure, player death, forced state
			// change, dead or missing monster, possible escape, unused Falcon extra attack, and
			// otherwise the enemy's turn.
			rootParent.ChangeState("GameGameOverState");
		}
		else if(playerStatus.IsDead()) // 戦闘中のダメージで死亡した場合.
		{
			GameState.GetInstance().resurrectStateName = typeof(GameChargePlayerState).Name;
			GameState.GetInstance().resurrectSubStateName = rootParent.CalculateNextState();
			rootParent.ChangeState("GameContinueState");
		}
		else if(GameState.GetInstance().IsForceChangeStateRequest())
		{
			// 遷移先をキャッシュする.
			string nextStateName = rootParent.CalculateNextState();
			parent.ChangeState(nextStateName);
		}
		else if(monsterStatus == null || monsterStatus.IsDead())
		{
			// With no living opponent the battle ends. The turn count and walk reset apply, the
			// player walks unless in Iron form, and the next attack is a first attack again. If
			// the root would re-enter the battle, the state moves to
			// GameChargePlayerBattleNextState instead.
			GameState.GetInstance().UpdateTurnCountForBattleEnd();
			rootParent.ResetWalkCount();
			// プレイヤーを待機中に
			if(!GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron, true))
			{
				GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Walk);
			}
			GameState.GetInstance().isPlayerFirstAttack = true;
			string nextStateName = rootParent.CalculateNextState();
			if(nextStateName != typeof(GameChargePlayerBattleState).Name)
			{
				parent.ChangeState(nextStateName);
			}
			else
			{
				ChangeState(typeof(GameChargePlayerBattleNextState).Name);
			}
		}
		else if(GameState.GetInstance().IsEnabledEscapeBattle(monsterStatus))
		{
			rootParent.OnCompleteWaitMetamorphosisEscape(()=>
			{
				string nextStateName = rootParent.CalculateNextState();
				if(nextStateName != typeof(GameChargePlayerBattleState).Name)
				{
					parent.ChangeState(nextStateName);
				}
				else
				{
					ChangeState(typeof(GameChargePlayerBattleNextState).Name);
				}
			});
		}
		else if(playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Falcon, true) && attackCount == 0)
		{
			// 鷹の目携帯時は、追加攻撃.
			attackCount += 1;
			// attackCount is now 1, so after this extra attack the Falcon branch is skipped and
			// the enemy takes its turn. This allows at most one extra attack per entry.
			// PlayAttackAction records the monster ID again.
			PlayAttackAction();
		}
		else // 相手モンスター
		{
			//　次の相手モンスターに変わっていたら.
			if(battleMonsterID != monsterStatus.monsterID)
			{
				// The monster ID differs from the one recorded before the attack, so the next
				// attack on the new monster counts as a first attack.
				GameState.GetInstance().isPlayerFirstAttack = true;
			}

			yield return new WaitForSeconds(rootParent.GetBattleAttackInterval());
			ChangeState(typeof(GameChargePlayerBattleEnemyAttackState).Name);
		}
	}
}
