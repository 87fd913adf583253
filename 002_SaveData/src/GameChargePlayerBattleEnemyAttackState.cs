/*
 * Runs the monster's half of one charge-battle exchange. On entry it fetches the next monster from
 * the root state and makes it act against "Player" through a countdown action, an AI attack skill
 * or a normal attack, or it skips the action. Every branch reaches OnPlayEnd, either directly or
 * as a completion callback. OnPlayEnd reports the outcome to the root's OnAttackEndRequest with
 * ChangeNextStateRequest as the continuation. ChangeNextState waits the attack interval and then
 * picks the next state in priority order: mission failure, player death, forced change, monster
 * dead, escape, one extra Falcon attack, otherwise the player's attack.
 */
using UnityEngine;
using System.Collections;

public class GameChargePlayerBattleEnemyAttackState : StateMachine
{
    /// <summary>
    /// Extra attacks made during the current stay in this state. It is reset on entry and checked
    /// in ChangeNextState, so a Falcon monster attacks at most twice per entry.
    /// </summary>
    int attackCount;

    protected override void EvStateEnter()
    {
        // Must be reset before attacking so the Falcon repeat check starts from zero on every
        // entry.
        attackCount = 0;
        PlayAttackAction();
    }

    protected override void EvStateExit()
    {
    }

    private void PlayAttackAction()
    {
        // The monster is looked up again from the root each time it is needed. OnPlayEnd and
        // ChangeNextState repeat this lookup and keep no reference.
        GameChargePlayerBattleState parent = this.GetParentStateMachine() as GameChargePlayerBattleState;
        GameChargePlayerState root = parent.GetChargePlayerRoot();
        GameEnemyStatus monsterStatus = root.GetNextMonsterStatus();

        //このターンにメタモルフォーゼする可能性があるモンスターの場合の追加処理
        if (monsterStatus.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis, true))
        {
            // Clears the metamorphosis phase change from game state for this monster, then plays
            // an effect at its view position.
            GameState.GetInstance().RemovePhaseChange(monsterStatus.floorMonsterID, PhaseChangeMasterData.ePhaseChange.Metamorphosis);

            EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();
            // The key is unique per monster, so floor ID "M3" gives "M3_Metamorphosis".
            string effectKey = monsterStatus.floorMonsterID + "_Metamorphosis";
            MonsterView targetMonsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(monsterStatus.floorMonsterID);
            effectParentView.AddEffect(effectKey, "Effect_02", targetMonsterView.GetPosition());

            effectParentView.PlayEffect(effectKey, "anime_1", true, 1, null);
        }

        //モンスターは常に攻撃可能とは限らない
        if (!GameState.GetInstance().IsActiveTarget(monsterStatus.floorMonsterID))
        {
            // An inactive target takes no action but still goes through end handling, so the turn
            // advances.
            OnPlayEnd();
        }
        else
        {
            // A pending countdown action outranks the AI and normal attacks. OnCompleteSkill
            // ignores its result flag and just calls OnPlayEnd.
            string countdownActionName = monsterStatus.GetCountdownActionName();
            if (!string.IsNullOrEmpty(countdownActionName))
            {
                GameState.GetInstance().ExeSkillRequest(OnCompleteSkill, countdownActionName, monsterStatus.floorMonsterID, "Player");
            }
            else
            {
                string attackSkillName;
                if (monsterStatus.HasAI())
                {
                    // The AI skill is tried only when no countdown action name is set or notices
                    // remain. An empty skill name falls through to the obstacle and normal-attack
                    // path below.
                    if (string.IsNullOrEmpty(monsterStatus.countdownActionName) || monsterStatus.remainActionNoticeCount > 0)
                    {
                        attackSkillName = monsterStatus.GetOnAttackSkillName();
                        if (!string.IsNullOrEmpty(attackSkillName))
                        {
                            GameState.GetInstance().ExeSkillRequest(OnCompleteSkill, attackSkillName, monsterStatus.floorMonsterID, "Player");
                            // Returning here keeps the normal-attack path below from also running
                            // for the same turn.
                            return;
                        }
                    }
                }
                // Obstacles never make a normal attack; they only end the turn.
                if (monsterStatus.isObstacle)
                {
                    OnPlayEnd();
                }
                else
                {
                    if (monsterStatus.isAppear == false)
                    {
                        // A monster's first attack switches its view to the battle idle animation.
                        // Because isAppear then stays true, this happens once.
                        monsterStatus.isAppear = true;

                        MonsterView attackMonsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(monsterStatus.floorMonsterID);
                        if (attackMonsterView != null)
                        {
                            attackMonsterView.SetIdleAnimation(monsterStatus.battleIdleAnim);
                            attackMonsterView.ResetDefaultAnimation();
                        }
                    }

                    // Set only for the merchant monster while its idle animation is Idle; a
                    // cancelled attack still ends through OnPlayEnd.
                    bool isCanceled = false;

                    // IdleアニメーションがIdleだったら拒否する
                    if (monsterStatus.monsterID == "Monster_Merchant")
                    {
                        MonsterView attackMonsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(monsterStatus.floorMonsterID);
                        if (attackMonsterView != null && attackMonsterView.GetIdleAnimation() == MonsterView.eAnim.Idle)
                        {
                            isCanceled = true;
                        }
                    }

                    if (!isCanceled)
                    {
                        GameState.GetInstance().ExeNormalAttackRequest(OnPlayEnd, monsterStatus.floorMonsterID, "Player");
                    }
                    else
                    {
                        OnPlayEnd();
                    }
                }
            }
        }
    }

    private void OnPlayEnd()
    {
        // Battle info is cleared before the result is reported to the root.
        GameState.GetInstance().ResetPlayerBattleInfo();

        GameChargePlayerBattleState parent = this.GetParentStateMachine() as GameChargePlayerBattleState;
        GameChargePlayerState root = parent.GetChargePlayerRoot();
        GameEnemyStatus monsterStatus = root.GetNextMonsterStatus();
        // A missing monster status is reported with a null ID and counted as dead.
        string monsterID = (monsterStatus == null) ? null : monsterStatus.floorMonsterID;
        bool isMonsterDead = (monsterStatus == null) || monsterStatus.IsDead();
        root.OnAttackEndRequest(monsterID, isMonsterDead, ChangeNextStateRequest);
    }

    private void OnCompleteSkill(bool result)
    {
        this.OnPlayEnd();
    }

    private void ChangeNextStateRequest()
    {
        // Runs the transition as a coroutine so the attack interval can elapse between turns.
        this.StartCoroutine("ChangeNextState");
    }

    private IEnumerator ChangeNextState()
    {
        GameChargePlayerBattleState parent = this.GetParentStateMachine() as GameChargePlayerBattleState;
        GameChargePlayerState root = parent.GetChargePlayerRoot();

        yield return new WaitForSeconds(root.GetBattleAttackInterval());

        GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
        GameEnemyStatus monsterStatus = root.GetNextMonsterStatus();

        // These updates run before any branch, so every outcome sees the new attack count and
        // phase-change probabilities. The countdown reset needs a monster.
        GameState.GetInstance().UpdateBattleAttackCount();
        playerStatus.UpdatePhaseChangeProbability();
        if (monsterStatus != null)
        {
            GameState.GetInstance().ResetCountdownAction(monsterStatus.floorMonsterID);
        }

        // Mission failure is checked first and wins even if the player is also dead.
        if (GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
        {
            root.ChangeState("GameGameOverState");
        }
        else if (playerStatus.IsDead())
        {
            Debug.Log("GameChargePlayerBattleEnemyAttackState ChangeNextState playerStatus.IsDead()");
            // A surviving monster with a view returns to its default animation before the continue
            // screen.
            if (monsterStatus != null && !monsterStatus.IsDead() && root.GetNextMonsterView() != null)
            {
                root.GetNextMonsterView().PlayDefaultAnimation();
            }
            // Records where play resumes: the root state name and a sub-state computed now, before
            // leaving for the continue state.
            GameState.GetInstance().resurrectStateName = "GameChargePlayerState";
            GameState.GetInstance().resurrectSubStateName = root.CalculateNextState();
            root.ChangeState("GameContinueState");
        }
        else if (GameState.GetInstance().IsForceChangeStateRequest())
        {
            Debug.Log("GameChargePlayerBattleEnemyAttackState ChangeNextState IsForceChangeStateRequest()");
            string nextStateName = root.CalculateNextState();
            parent.ChangeState(nextStateName);
        }
        else if (monsterStatus == null || monsterStatus.IsDead())
        {
            Debug.Log("GameChargePlayerBattleEnemyAttackState ChangeNextState UpdateTurnCountForBattleEnd()");
            // Monster dead, or no monster: turn counts and the walk counter are updated before
            // choosing what follows the battle.
            GameState.GetInstance().UpdateTurnCountForBattleEnd();

            //自動歩数カウンターをリセットし、カウント表示を最新にしておきます
            root.ResetWalkCount();

            //モンスターが倒れた直後に歩かなくなってしまうのも不自然なので、プレイヤーも歩かせておく
            if (!GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron, true))
            {
                // The player resumes walking unless it has the Iron phase change.
                GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Walk, null, false, BaseSSCharacterView.eDirection.None, false);
            }


            string nextStateName = root.CalculateNextState();
            // If the battle continues, the next battle state is entered via
            // GameChargePlayerBattleNextState in this parent. Otherwise the parent switches to the
            // computed state.
            if (nextStateName != "GameChargePlayerBattleState")
            {
                parent.ChangeState(nextStateName);
            }
            else
            {
                ChangeState("GameChargePlayerBattleNextState");
            }
        }
        else if (GameState.GetInstance().IsEnabledEscapeBattle(monsterStatus))
        {
            Debug.Log("GameChargePlayerBattleEnemyAttackState ChangeNextState OnCompleteWaitMetamorphosisEscape()");
            // The escape transition happens only when the root invokes this callback. If the
            // computed state is still the battle state, no change is made here.
            root.OnCompleteWaitMetamorphosisEscape(() =>
            {
                string nextStateName = root.CalculateNextState();
                if (nextStateName != "GameChargePlayerBattleState")
                {
                    parent.ChangeState(nextStateName);
                }
            });
        }
        else if (monsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Falcon, true) && attackCount == 0)
        {
            // With Falcon, the second attack reruns PlayAttackAction without leaving the state.
            // attackCount of 1 blocks a third attack.
            attackCount++;
            PlayAttackAction();
        }
        else
        {
            // No other condition applied, so the player attacks next.
            ChangeState("GameChargePlayerBattlePlayerAttackState");
        }
    }
}
