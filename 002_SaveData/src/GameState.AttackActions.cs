/// <summary>
/// ゲームの状態管理
/// 状態はプレイヤーと敵盤面の情報
/// </summary>
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class GameState : StateMachine
{
    /// <summary>
    /// 攻撃動作を流すコルーチン
    /// </summary>
    /// <param name="callback">動作終了後のコールバック</param>
    /// <param name="caller">呼び出した相手</param>
    /// <param name="target">受けた相手</param>
    /// <param name="results">攻撃結果情報</param>
    IEnumerator PlayAttackAnimation(System.Action callback, string caller, string target, GameBaseStatus[] targetsStatus, AttackResult[] results, ExeAttackInfo exeAttackInfo)
    {
        // Set to true when at least one result in the batch is a Critical. The player branch uses
        // it to choose the critical swing, and the monster branch uses it to add the screen flash
        // at the end.
        bool isCritical = false;

        foreach (var result in results)
        {
            if (result.result == eAttackResult.Critical)
            {
                isCritical = true;
                break;
            }
        }
        
        bool isPlayAttackAnimation;

        // The opening animation is skipped only when a name is given and it contains "None". A
        // null name still plays the default animation. For example, null or "Attack2" plays, while
        // "None" skips straight to the per-result playback.
        isPlayAttackAnimation = (exeAttackInfo.attackAnimName == null || !exeAttackInfo.attackAnimName.Contains("None"));

        if (isPlayAttackAnimation)
        {
            BaseSSCharacterView.eDirection direction = BaseSSCharacterView.eDirection.None;

            // A confuse direction set on the attack info takes priority over the direction worked
            // out from the caller toward the target, so a confused attacker swings the way it was
            // sent.
            if (exeAttackInfo.confuseDirection != BaseSSCharacterView.eDirection.None)
            {
                direction = exeAttackInfo.confuseDirection;
            }
            else
            {
                direction = GetAttackDirection(caller, target);
            }

            if (caller == "Player")
            {
                // The animation time is cleared first and then set in each branch to the total
                // time that branch waits. Other code reading attackAnimationTime therefore sees
                // how long this swing lasts.
                player.status.attackAnimationTime = 0.0f;

                if (isCritical && !exeAttackInfo.isSkipCriticalAnim)
                {
                    // With legendary equipment, a Victory pose plays for one extra second before
                    // the critical swing. That is why the recorded time is criticalFlashInterval +
                    // 1.0: one second here plus the criticalFlashInterval wait below.
                    if (PlayerParamsManager.GetInstance().HasLegendEquipment())
                    {
                        player.status.attackAnimationTime = criticalFlashInterval + 1.0f;
                        var legendaryEffectPref = FileUtility.LoadResource(LEGENDARY_CRITICAL_EFFECT_PREF_NAME) as GameObject;
                        var legendaryEffect = NGUITools.AddChild(GameViewController.GetInstance().GetPlayerView().gameObject, legendaryEffectPref);
                        var sprite = legendaryEffect.GetComponentInChildren<UISprite>();
                        var spriteName = PlayerParamsManager.GetInstance().GetLegendIconName();

                        // The icon on the spawned effect is replaced only when the prefab has a
                        // UISprite and a legend icon name is available. Otherwise the prefab's own
                        // sprite is kept.
                        if(sprite != null && !string.IsNullOrEmpty(spriteName))
                        {
                            sprite.spriteName = spriteName;
                        }

                        GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Victory);
                        yield return new WaitForSeconds(1.0f);
                    }
                    else
                    {
                        player.status.attackAnimationTime = criticalFlashInterval;
                    }

                    var anim = PlayerView.eAnim.Attack2;

                    // A two-handed weapon swaps the critical swing for its Big variant. The same
                    // rule applies to the normal swing below, through AttackBig.
                    if (player.status.isTwoHanded) { anim = PlayerView.eAnim.Attack2_Big; }

                    GameViewController.GetInstance().GetPlayerView().PlayAnimation(anim);
                    DRAudioManager.GetInstance().PlaySE("dungeon_skill_tobikiri");
                    // The screen flash fires only after the full criticalFlashInterval has passed,
                    // so it lands at the end of the swing rather than at the start.
                    yield return new WaitForSeconds(criticalFlashInterval);
                    GameViewController.GetInstance().GetGameUIView().PlayFlash();
                }
                else
                {
                    var anim = PlayerView.eAnim.Attack1;

                    if(!string.IsNullOrEmpty(exeAttackInfo.attackAnimName))
                    {
                        // The name must exactly match a PlayerView.eAnim member, because
                        // Enum.Parse throws when no member matches. A given name takes priority
                        // over the two-handed default.
                        anim = (PlayerView.eAnim)System.Enum.Parse(typeof(PlayerView.eAnim), exeAttackInfo.attackAnimName);
                    }
                    else if (player.status.isTwoHanded)
                    {
                        anim = PlayerView.eAnim.AttackBig;
                    }

                    // Drunk is treated the same as Confusion for the swing animation and for the
                    // interval choice below.
                    bool isConfuse = player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion) ||
                                     player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk);
                    bool isReversal = player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Reversal);
                    GameViewController.GetInstance().GetPlayerView().PlayAnimation(anim, null, false, direction: direction, isLoop: false, isConfuse: isConfuse);
                    float interval = normalAttackInterval;
                    // The running skill's own attackInterval is used only when the player is
                    // neither confused nor reversed. In any of those states, normalAttackInterval
                    // is used instead.
                    if(player.status.GetDuringExecutionSkillData() != null && !isConfuse && !isReversal)
                    {
                        interval = player.status.GetDuringExecutionSkillData().attackInterval;
                    }
                    player.status.attackAnimationTime = interval;
                    // The interval is split into two equal waits with the attack sound between
                    // them. For example, an interval of 0.6 plays the sound at 0.3 s and ends the
                    // swing at 0.6 s.
                    yield return new WaitForSeconds(interval / 2.0f);
                    if (!string.IsNullOrEmpty(player.status.attackSEName))
                    {
                        DRAudioManager.GetInstance().PlaySE(player.status.attackSEName);
                    }
                    yield return new WaitForSeconds(interval / 2.0f);
                }
            }
            else
            {
                // In this branch the caller is a floor unique ID, and both the monster's status
                // and its view are looked up with it.
                GameEnemyStatus monsterStatus = GetFloorMonsterStatus(caller);
                MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);

                // The battle idle animation is installed only when the monster is not in a
                // StopAction phase and its battle idle differs from plain Idle.
                if (!monsterStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction) 
                    && monsterStatus.battleIdleAnim != MonsterView.eAnim.Idle)
                {
                    monsterView.SetDefaultAnimation(monsterStatus.battleIdleAnim);
                    monsterView.SetIdleAnimation(monsterStatus.battleIdleAnim);
                }

                var anim = MonsterView.eAnim.Attack;

                // As on the player side, a given name must match a MonsterView.eAnim member
                // exactly. Without one, the plain Attack animation plays.
                if (!string.IsNullOrEmpty(exeAttackInfo.attackAnimName))
                {
                    anim = (MonsterView.eAnim)System.Enum.Parse(typeof(MonsterView.eAnim), exeAttackInfo.attackAnimName);
                }

                monsterView.PlayAnimation(anim, null, true, direction: direction);
                float interval = monsterStatus.attackInterval;
                if (monsterStatus.GetDuringExecutionSkillData() != null)
                {
                    interval = monsterStatus.GetDuringExecutionSkillData().attackInterval;
                }
                monsterStatus.attackAnimationTime = interval;

                if (!string.IsNullOrEmpty(monsterStatus.attackSEName))
                {
                    // A count of 0 or 1 plays the base sound name. A larger count appends a random
                    // suffix; because the integer Random.Range excludes its upper bound, a count
                    // of 3 picks "name1", "name2" or "name3", played with the monster's voice
                    // pitch.
                    if(monsterStatus.attackSECount <= 1)
                    {
                        DRAudioManager.GetInstance().PlaySE(monsterStatus.attackSEName);
                    }
                    else
                    {
                        var index = Random.Range(1, (monsterStatus.attackSECount + 1));
                        DRAudioManager.GetInstance().PlaySE(monsterStatus.attackSEName + index.ToString(), pitch: monsterStatus.AddVoicePitch());
                    }
                }

                // Monsters wait the whole interval before the after-sound and the flash. They do
                // not split it at the midpoint the way the player swing does.
                yield return new WaitForSeconds(interval);

                if (!string.IsNullOrEmpty(monsterStatus.attackAfterSEName))
                {
                    DRAudioManager.GetInstance().PlaySE(monsterStatus.attackAfterSEName);
                }

                if (isCritical)
                {
                    GameViewController.GetInstance().GetGameUIView().PlayFlash();
                }
            }
        }

        // Per-result playback starts at index 0 whether or not an opening animation played. The
        // callback is handed down the chain and runs only when every result has been handled.
        PlayAction(callback, caller, target, targetsStatus, results, 0, exeAttackInfo);
    }

    /// <summary>
    /// 攻撃リザルトに応じたダメージやミスを走らせる
    /// </summary>
    /// <param name="callback">このコード以下のラムダ式がコールバック</param>
    private void PlayAction(System.Action callback, string caller, string target, GameBaseStatus[] targetsStatus, AttackResult[] results, int index, ExeAttackInfo exeAttackInfo)
    {
        // This is the end of the recursion. Once every result has been handled, the possible
        // confused-miss display runs, and after it the original callback.
        if (index >= results.Length)
        {
            ConfuseMissActionRequset(() =>
            {
                if (callback != null) { callback(); }
            }, caller, exeAttackInfo.confuseDirection, !string.IsNullOrEmpty(exeAttackInfo.skillID));

        }
        else
        {
            // The battle info is recorded before each result's animation starts, so it already
            // reflects this result while the hit plays.
            UpdateBattleInfo(caller, targetsStatus, results, index);

            bool isRoundAttack = false;
            bool isPlayRoundEffect = false;

            SkillMasterData skillMasterData = player.status.GetDuringExecutionSkillData();

            // A round attack needs a running skill flagged isRoundAttack and more than one target.
            // For example, with 3 targets every index is part of a round attack, but
            // isPlayRoundEffect is false at index 0 and true at indices 1 and 2.
            isRoundAttack = skillMasterData != null && skillMasterData.isRoundAttack && 1 < targetsStatus.Length;
            isPlayRoundEffect = isRoundAttack && 1 <= index;

            // The round effect plays only once, on the second target. A name containing
            // "Particles/" is spawned as a prefab object for 1.0; any other name plays as a
            // single-target effect with the "anime_1" animation.
            if (isRoundAttack && index == 1)
            {
                string currentRoundAttackEffectName = skillMasterData.roundAttackEffectName;
                if (currentRoundAttackEffectName.Contains("Particles/"))
                {
                    CreatePrefabObject(currentRoundAttackEffectName, 1.0f, target);
                }
                else
                {
                    GameSkillFunctions.GetInstance().PlaySingleTargetEffect(target, currentRoundAttackEffectName, "anime_1");
                }
                if (!string.IsNullOrEmpty(skillMasterData.roundAttackSEName))
                {
                    DRAudioManager.GetInstance().PlaySE(skillMasterData.roundAttackSEName);
                }
            }

            // Each result type starts its own coroutine. Every branch eventually calls
            // NextPlayAction for this index, which continues the chain.
            if (results[index].result == eAttackResult.Critical)
            {
                StartCoroutine(HitAction(true, callback, caller, target, targetsStatus, results, index, exeAttackInfo, isRoundAttack, isPlayRoundEffect));
            }
            else if (results[index].result == eAttackResult.Hit)
            {
                StartCoroutine(HitAction(false, callback, caller, target, targetsStatus, results, index, exeAttackInfo, isRoundAttack, isPlayRoundEffect));
            }
            else if (results[index].result == eAttackResult.Miss)
            {
                StartCoroutine(MissAction(true, callback, caller, target, targetsStatus, results, index, exeAttackInfo, isPlayRoundEffect));
            }
            else if (results[index].result == eAttackResult.Guard)
            {
                StartCoroutine(GuardAction(true, callback, caller, target, targetsStatus, results, index, exeAttackInfo, isPlayRoundEffect));
            }
            else if (results[index].result == eAttackResult.HitWall)
            {
                StartCoroutine(HitWallAction(true, callback, caller, target, targetsStatus, results, index, exeAttackInfo, isPlayRoundEffect));
            }
            else if (results[index].result == eAttackResult.OutOfRange)
            {
                // OutOfRange results have no animation and advance at once, with no wait.
                NextPlayAction(callback, caller, target, targetsStatus, results, index, exeAttackInfo);
            }
        }
    }

    /// <summary>
    /// 次の攻撃リザルトに
    /// </summary>
    private void NextPlayAction(System.Action callback, string caller, string target, GameBaseStatus[] targetsStatus, AttackResult[] results, int index, ExeAttackInfo exeAttackInfo)
    {
        // Continuing at index + 1 moves to the next result. When the index passes the end of the
        // results, PlayAction takes the finishing branch.
        var nextIndex = index + 1;
        PlayAction(callback, caller, target, targetsStatus, results, nextIndex, exeAttackInfo);
    }

    IEnumerator HitAction(bool isCritical, System.Action callback, string caller, string target, GameBaseStatus[] targetsStatus, AttackResult[] results, int index, ExeAttackInfo exeAttackInfo, bool isRoundAttack = false, bool isPlayRoundEffect = false)
    {
        GameBaseStatus callerStatus = null;
        GameBaseStatus targetStatus = null;
        BaseSSCharacterView callerView = null;
        // Marks the last result. For example, with 3 results, only index 2 is the finish, and its
        // chain advance comes from the damage callback rather than from the timed wait at the
        // bottom.
        bool isFinishAttack = index + 1 >= results.Length;

        if (caller == "Player")
        {
            callerStatus = player.status;
            callerView = GameViewController.GetInstance().GetPlayerView();
        }
        else
        {
            callerStatus = GetFloorMonsterStatus(caller);
            callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
        }

        // targetsStatus is read in parallel with results, so it needs at least as many entries as
        // there are results.
        targetStatus = targetsStatus[index];

        SkillMasterData duringExecutionSkillData = callerStatus.GetDuringExecutionSkillData();
        BaseSSCharacterView.eDirection direction = BaseSSCharacterView.eDirection.None;

        // No direction is computed when the animation name contains "None". That also skips the
        // attack tween for later hits once the name has been overwritten further down.
        if (exeAttackInfo.attackAnimName == null || !exeAttackInfo.attackAnimName.Contains("None"))
        {
            direction = GetAttackDirection(caller, targetStatus.floorUniqueID);
        }

        if (direction != BaseSSCharacterView.eDirection.None)
        {
            // The lunge tween plays only for the first result. Hits on further targets reuse the
            // same swing.
            if (index == 0)
            {
                bool isConfusion = callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion) || callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk);
                callerView.PlayAttackTween(direction, isConfuse: isConfusion);
            }
        }

        // A target in an Invincible phase shows its own effect when both the prefab and animation
        // names are stored in its unique data. This is visual only; the damage routing below is
        // decided separately.
        if (targetStatus.HasPhaseType(PhaseChangeMasterData.eType.Invincible))
        {
            string prefName = targetStatus.GetUniqueDataDictionaryStringValue("InvincibleEffectPref");
            string animName = targetStatus.GetUniqueDataDictionaryStringValue("InvincibleEffectAnim");

            if (!string.IsNullOrEmpty(prefName) && !string.IsNullOrEmpty(animName))
            {
                GameSkillFunctions.GetInstance().PlaySingleTargetEffect(target, prefName, animName);
            }
        }

        // Iron reflects plain attacks. With a skill running, it reflects only non-magic skills
        // flagged isIronReflection, and damage is sent back to the caller instead of being dealt
        // to the target.
        if (targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron) &&
            (duringExecutionSkillData == null || (duringExecutionSkillData.attribute != SkillMasterData.eAttribute.Magic && duringExecutionSkillData.isIronReflection)))//魔法の場合は反射を起こさない。
        {
            isRoundAttack = false;//アイアン中は連撃にはしない。
            bool isFloorSkill = duringExecutionSkillData != null && duringExecutionSkillData.isFloorSkill;
            AddIronReflectionDamage(() =>
            {
                // Only the last result advances from the damage callback. Earlier results advance
                // from the timed wait at the bottom of this coroutine, so each index moves forward
                // exactly once.
                if (isFinishAttack == true)
                {
                    NextPlayAction(callback, caller, target, targetsStatus, results, index, exeAttackInfo);
                }
            }, targetStatus.floorUniqueID, caller, callerStatus, isFloorSkill);
        }
        else if (targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.InvincibleReflection) &&
            (duringExecutionSkillData == null || duringExecutionSkillData.attribute != SkillMasterData.eAttribute.Magic))
        {
            isRoundAttack = false;//バト木中は連撃にはしない。
            DRAudioManager.GetInstance().PlaySE("dungeon_defence_butsubarrier");
            // The reflected damage is delayed by the target's stored effect time, so it lands
            // after the barrier effect and sound.
            float time = targetStatus.GetUniqueDataDictionaryFloatValue("InvincibleEffectTime");
            QUABERENActionDelay.Action(time).Play(() =>
            {
                AddInvincibleReflectionDamage(() =>
                 {
                     if (isFinishAttack == true)
                     {
                         NextPlayAction(callback, caller, target, targetsStatus, results, index, exeAttackInfo);
                     }
                 }, targetStatus.floorUniqueID, caller, callerStatus);
            });
        }
        else
        {
            // isRoundAttack is passed to the damage call only for the second target onward. The
            // first target takes a normal hit even inside a round attack.
            AddDamage(() =>
            {
                if (isFinishAttack == true)
                {
                    NextPlayAction(callback, caller, target, targetsStatus, results, index, exeAttackInfo);
                }
            }, caller, targetStatus.floorUniqueID, isCritical, exeAttackInfo, isRoundAttack: (isRoundAttack && index > 0));
        }

        // Intermediate results wait here and then advance. The last result returns without
        // advancing here, because its damage callback does that.
        if (!isFinishAttack)
        {
            if (exeAttackInfo.attackAnimName != "None")
            {
                if (isRoundAttack && index == 0)
                {
                    yield return new WaitForSeconds(roundAttackInterval);
                    // Writing "None" into the shared attack info after the first round hit affects
                    // all later results in this attack. The following hits and the miss, guard and
                    // wall waits then use the shorter paths, and no direction is computed for
                    // them.
                    exeAttackInfo.attackAnimName = "None";
                }
                else
                {
                    yield return new WaitForSeconds(multiAttackInterval);
                }
            }
            else
            {
                // With the animation suppressed, only the first round hit waits. Other hits
                // advance with no delay.
                if (isRoundAttack && index == 0)
                {
                    yield return new WaitForSeconds(roundAttackInterval);
                }
            }
            NextPlayAction(callback, caller, target, targetsStatus, results, index, exeAttackInfo);
        }
    }

    IEnumerator MissAction(bool isCritical, System.Action callback, string caller, string target, GameBaseStatus[] targetsStatus, AttackResult[] results, int index, ExeAttackInfo exeAttackInfo, bool isPlayRoundEffect = false)
    {

        bool isFinishAttack = index + 1 >= results.Length;

        GameBaseStatus targetStatus = targetsStatus[index];

        // The miss animation is given no callback. Timing comes only from the waits below.
        PlayMissAnimation(null, caller, targetStatus.floorUniqueID, exeAttackInfo.hitEffectName, exeAttackInfo.flyEffectName, exeAttackInfo.flyEffectSpeed, isPlayRoundEffect: isPlayRoundEffect, attachEffectName: exeAttackInfo.attachEffectName);

        // The last result waits the full battle wait before advancing into the finish branch.
        // Intermediate results wait multiAttackInterval unless the animation is suppressed, in
        // which case they advance immediately.
        if (isFinishAttack)
        {
            yield return new WaitForSeconds(_currentBattleWaitTime);
        }
        else if (exeAttackInfo.attackAnimName != "None")
        {
            yield return new WaitForSeconds(multiAttackInterval);
        }

        NextPlayAction(callback, caller, target, targetsStatus, results, index, exeAttackInfo);
    }

    IEnumerator GuardAction(bool isCritical, System.Action callback, string caller, string target, GameBaseStatus[] targetsStatus, AttackResult[] results, int index, ExeAttackInfo exeAttackInfo, bool isPlayRoundEffect = false)
    {
        bool isFinishAttack = index + 1 >= results.Length;

        GameBaseStatus targetStatus = targetsStatus[index];

        // The guard animation is also given no callback, and it follows the same timing rule as a
        // miss.
        PlayGuardAnimation(null, caller, targetStatus.floorUniqueID, exeAttackInfo.hitEffectName, exeAttackInfo.flyEffectName, exeAttackInfo.flyEffectSpeed, isPlayRoundEffect, exeAttackInfo.attachEffectName);

        if (isFinishAttack)
        {
            yield return new WaitForSeconds(_currentBattleWaitTime);
        }
        else if (exeAttackInfo.attackAnimName != "None")
        {
            yield return new WaitForSeconds(multiAttackInterval);
        }

        NextPlayAction(callback, caller, target, targetsStatus, results, index, exeAttackInfo);
    }

    IEnumerator HitWallAction(bool isCritical, System.Action callback, string caller, string target, GameBaseStatus[] targetsStatus, AttackResult[] results, int index, ExeAttackInfo exeAttackInfo, bool isPlayRoundEffect = false)
    {
        // wallIndex holds the column in x and the row in y, which is why the map lookups index it
        // as [y, x].
        Vector2 wallIndex = results[index].wallIndex;
        GameBaseStatus targetStatus = targetsStatus[index];

        GameEnemyStatus targetMonsterStatus = null;
        bool includeMonster = false;

        // The redirect check runs only when a monster attacks the player. It looks for a monster
        // standing on the wall tile that was struck.
        if (caller != target && target == "Player")
        {
            TileInfo tileInfo = currentMapData[(int)wallIndex.y, (int)wallIndex.x];

            if (tileInfo.type == TileInfo.eType.Monster)
            {
                TileEnemyInfo monsterInfo = tileInfo.objectInfo as TileEnemyInfo;

                if (monsterInfo != null && monsterInfo.status != null)
                {
                    BaseSSCharacterView.eDirection direction = GetAttackDirection(monsterInfo.status.floorMonsterID, caller);

                    // The monster on the wall tile counts only when the side of its tile facing
                    // the attacker is Pass. For example, if the attacker lies Up from it,
                    // tileInfo.top must be Pass.
                    if (direction == BaseSSCharacterView.eDirection.Up && tileInfo.top == TileInfo.eWall.Pass ||
                        direction == BaseSSCharacterView.eDirection.Down && tileInfo.bottom == TileInfo.eWall.Pass ||
                        direction == BaseSSCharacterView.eDirection.Left && tileInfo.left == TileInfo.eWall.Pass ||
                        direction == BaseSSCharacterView.eDirection.Right && tileInfo.right == TileInfo.eWall.Pass)
                    {
                        targetMonsterStatus = monsterInfo.status;
                    }
                }
            }

            // includeMonster comes from the attacking monster's running skill. Without a skill it
            // stays false.
            GameEnemyStatus monsterStatus = GetFloorMonsterStatus(caller);
            SkillMasterData duringExecutionSkillData = monsterStatus.GetDuringExecutionSkillData();

            if (duringExecutionSkillData != null)
            {
                includeMonster = duringExecutionSkillData.isIncludeMonster;
            }
        }

        if(targetMonsterStatus != null)
        {
            // When the monster on that tile is an obstacle, or the skill includes monsters, the
            // hit becomes damage on that monster. The chain advances from the damage callback, and
            // the wall animation is skipped through yield break.
            if (targetMonsterStatus.isObstacle || includeMonster)
            {
                AddDamage(() =>
                {
                    NextPlayAction(callback, caller, target, targetsStatus, results, index, exeAttackInfo);
                }
                , caller, targetMonsterStatus.floorUniqueID, results[index].result == eAttackResult.Critical, exeAttackInfo);
                yield break;
            }
        }

        bool isFinishAttack = index + 1 >= results.Length;
        
        PlayWallAnimation(null, caller, targetStatus.floorUniqueID, exeAttackInfo.hitEffectName, wallIndex, exeAttackInfo.flyEffectName, exeAttackInfo.flyEffectSpeed, isPlayRoundEffect, exeAttackInfo.attachEffectName);

        if (isFinishAttack)
        {
            // A final wall hit waits only a third of the battle wait. For example, a wait of 0.9
            // becomes 0.3 before the finish branch.
            yield return new WaitForSeconds(_currentBattleWaitTime / 3.0f);
        }
        else if (exeAttackInfo.attackAnimName != "None")
        {
            yield return new WaitForSeconds(multiAttackInterval);
        }

        NextPlayAction(callback, caller, target, targetsStatus, results, index, exeAttackInfo);
    }

    void ConfuseMissActionRequset(System.Action callback, string caller, BaseSSCharacterView.eDirection confuseDirection = BaseSSCharacterView.eDirection.None, bool isUseSkill = false)
    {
        // The confused-miss display runs only when a confuse direction is set and no skill was
        // used. Otherwise the callback fires immediately.
        if (confuseDirection == BaseSSCharacterView.eDirection.None || isUseSkill)
        {
            if (callback != null) { callback(); }
            return;
        }
        StartCoroutine(ConfuseMissAction(callback, caller, confuseDirection));
    }

    IEnumerator ConfuseMissAction(System.Action callback, string caller, BaseSSCharacterView.eDirection confuseDirection = BaseSSCharacterView.eDirection.None)
    {
        GameBaseStatus callerStatus = null;
        BaseSSCharacterView callerView = null;

        if (caller == "Player")
        {
            callerStatus = player.status;
            callerView = GameViewController.GetInstance().GetPlayerView();
        }
        else
        {
            callerStatus = GetFloorMonsterStatus(caller);
            callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
        }

        if(callerStatus != null && callerView != null)
        {
            bool isConfusion = callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion) || callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk);
            callerView.PlayAttackTween(confuseDirection, isConfuse: isConfusion);

            // The struck tile is the caller's neighbour in the confuse direction. Up lowers the
            // row index and Down raises it.
            Vector2 targetIndex = callerStatus.GetCurrentIndex();
            
            if(confuseDirection == BaseSSCharacterView.eDirection.Up)
            {
                targetIndex.y -= 1.0f;
            }
            else if(confuseDirection == BaseSSCharacterView.eDirection.Down)
            {
                targetIndex.y += 1.0f;
            }
            else if(confuseDirection == BaseSSCharacterView.eDirection.Left)
            {
                targetIndex.x -= 1.0f;
            }
            else if (confuseDirection == BaseSSCharacterView.eDirection.Right)
            {
                targetIndex.x += 1.0f;
            }

            int rowMax = currentMapData.GetLength(0);
            int colMax = currentMapData.GetLength(1);

            // Off-map neighbours get no miss text or sound. The 1.2 s wait still happens either
            // way.
            if (targetIndex.x >= 0 && targetIndex.x < colMax && targetIndex.y >= 0 && targetIndex.y < rowMax)
            {
                Vector2 position = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)targetIndex.y, (int)targetIndex.x);
                GameViewController.GetInstance().GetGameUIView().PlayMissDisplay(position);
                DRAudioManager.GetInstance().PlaySE("dungeon_dodge");
            }

            yield return new WaitForSeconds(1.2f);

            if (callback != null) { callback(); }
        }
        else
        {
            // Even when the caller cannot be resolved, the callback still runs, so the attack
            // sequence does not stall.
            Debug.LogError("ConfuseMissAction caller contents is null. caller:" + caller + " (callerStatus != null):" + (callerStatus != null) + " (callerView != null):" + (callerView != null));

            if (callback != null) { callback(); }
        }
    }

    void UpdateBattleInfo(string caller, GameBaseStatus[] targetsStatus, AttackResult[] results, int index)
    {
        GameBaseStatus callerStatus = null;
        string targetID = null;

        if (caller == "Player")
        {
            callerStatus = player.status;
        }
        else
        {
            callerStatus = GetFloorMonsterStatus(caller);
        }

        // The player is recorded as "Player". A monster target is recorded by its monsterID, while
        // the floor unique ID goes into a separate list.
        if (targetsStatus[index].floorUniqueID == "Player")
        {
            targetID = "Player";
        }
        else
        {
            var fakeEnemy = GetFloorMonsterStatus(targetsStatus[index].floorUniqueID);
            targetID = fakeEnemy.monsterID;
        }

        if (callerStatus != null)
        {
            // A monster's battle info is cleared on every call, so it holds only the latest
            // result. The player's accumulates across results until ResetPlayerBattleInfo clears
            // it.
            if (caller != "Player")
            {
                callerStatus.battleInfo.skillID = null;
                callerStatus.battleInfo.actionType = BattleInfo.eActionType.Normal;

                callerStatus.battleInfo.targetMonsterList.Clear();
                callerStatus.battleInfo.targetFloorMonsterIDList.Clear();
                callerStatus.battleInfo.attackResultList.Clear();
            }

            SkillMasterData callerSkillMasterData = callerStatus.GetDuringExecutionSkillData();

            // isResetSkill suppresses the skill labelling for one call and is then cleared, so the
            // next call labels the skill again.
            if (callerSkillMasterData != null &&
                !callerStatus.battleInfo.isResetSkill)
            {
                callerStatus.battleInfo.skillID = callerSkillMasterData.skillID;
                callerStatus.battleInfo.actionType = BattleInfo.eActionType.Skill;
            }

            callerStatus.battleInfo.isResetSkill = false;

            callerStatus.battleInfo.targetMonsterList.Add(targetID);
            callerStatus.battleInfo.targetFloorMonsterIDList.Add(targetsStatus[index].floorUniqueID);
            callerStatus.battleInfo.attackResultList.Add(results[index]);
        }
    }

    /// <summary>
    /// プレイヤーと敵が次の攻撃実行までにロストしたHPの情報をリセットする
    /// </summary>
    public void ResetDamageInfo()
    {
        // Clears the HP-loss record on the player and on every current monster. The monster loop
        // is skipped when the array is null or empty.
        player.status.damageInfo.Reset();

        GameEnemyStatus[] monsterStatus = GetCurrentMonsterStatusArray();

        if (monsterStatus != null && monsterStatus.Length > 0)
        {
            foreach (GameEnemyStatus status in monsterStatus)
            {
                status.damageInfo.Reset();
            }
        }
    }

    /// <summary>
    /// Clears the player's action record, including item IDs, which UpdateBattleInfo never resets
    /// for the player.
    /// </summary>
    public void ResetPlayerBattleInfo()
    {
        player.status.battleInfo.skillID = null;
        player.status.battleInfo.itemID = null;
        player.status.battleInfo.actualItemID = null;
        player.status.battleInfo.actionType = BattleInfo.eActionType.Normal;
        player.status.battleInfo.targetMonsterList.Clear();
        player.status.battleInfo.targetFloorMonsterIDList.Clear();
        player.status.battleInfo.attackResultList.Clear();
    }

    /// <summary>
    /// 攻撃を受ける対象のステータスを取得し、
    /// 範囲内の罠・タイル・サブタイプへの影響情報を追加する
    /// </summary>
    /// <param name="range">マスターデータの概念範囲をそのまま入れること</param>
    /// <param name="isPerforate">貫通により、概念範囲の検出場所を変えるのに使う。</param>
    /// <param name="targetType">マスターデータの対象種別をそのまま入れること。</param>
    public GameBaseStatus[] GetTargetsStatusAndUpdateInfluence(string range = null, string target = null, bool isPerforate = false, string targetType = "All", string caller = "Player", bool includeCaller = false, bool includeInvisible = false)
    {
        // A range containing "None" returns null rather than an empty array, so callers have to
        // handle null.
        if (range != null && range.Contains("None"))
        {
            return null;
        }
        
        List<GameBaseStatus> statusList = new List<GameBaseStatus>();
        int row = 0;
        SkillMasterData duringExecutionSkillData = null;

        if (caller == "Player")
        {
            duringExecutionSkillData = player.status.GetDuringExecutionSkillData();
        }
        else
        {
            GameEnemyStatus callerStatus = GetFloorMonsterStatus(caller);

            if (callerStatus != null)
            {
                duringExecutionSkillData = callerStatus.GetDuringExecutionSkillData();
            }
        }

        Vector2 originalIndex = Vector2.zero;

        // row is one past the current drag column. A player caller starts from that drag index,
        // while a monster caller starts from the player's position.
        if (currentDragIndexArray != null)
        {
            row = _currentPlayerDragColum + 1;

            if (caller == "Player")
            {
                if (currentDragIndexArray.Length > row)
                {
                    originalIndex = currentDragIndexArray[row];
                }
            }
            else
            {
                originalIndex = player.status.GetCurrentIndex();
            }
        }

        SkillMasterData.eAttackTileInfluence attackTileInfluence = SkillMasterData.eAttackTileInfluence.None;
        SkillMasterData.eAttackTrapInfluence attackTrapInfluence = SkillMasterData.eAttackTrapInfluence.None;
        SkillMasterData.eAttackSubTypeInfluence attackSubTypeInfluence = SkillMasterData.eAttackSubTypeInfluence.None;

        if (duringExecutionSkillData != null)
        {
            attackTileInfluence = duringExecutionSkillData.attackTileInfluence;
            attackTrapInfluence = duringExecutionSkillData.attackTrapInfluence;
            attackSubTypeInfluence = duringExecutionSkillData.attackSubTypeInfluence;
        }

        if (string.IsNullOrEmpty(range) || range == "Single")
        {
            // A single-target call with no target from the player picks the monster on the drag
            // tile. Otherwise the named target is looked up by ID.
            if (string.IsNullOrEmpty(target) && caller == "Player")
            {
                if (currentDragIndexArray != null && currentDragIndexArray.Length > row)
                {
                    // The tile is not checked for being of type Monster. Only the objectInfo cast
                    // decides whether a monster is there.
                    TileEnemyInfo monsterInfo = currentMapData[(int)originalIndex.y, (int)originalIndex.x].objectInfo as TileEnemyInfo;

                    if (monsterInfo != null && monsterInfo.status != null)
                    {
                        if (includeInvisible || !monsterInfo.status.isInvisible)
                        {
                            if (!statusList.Contains(monsterInfo.status) && monsterInfo.status.isAppear)
                            {
                                statusList.Add(monsterInfo.status);
                            }
                        }
                    }
                }
            }
            else
            {
                GameBaseStatus statusTemp = null;

                if (target == "Player")
                {
                    statusTemp = player.status;
                }
                else
                {
                    statusTemp = GetFloorMonsterStatus(target);
                }

                if (statusTemp != null && statusTemp.isAppear)
                {
                    if (includeInvisible || !statusTemp.isInvisible)
                    {
                        if (!statusList.Contains(statusTemp))
                        {
                            statusList.Add(statusTemp);
                        }
                    }
                }
            }
        }
        else if (range.Contains("Box") || range.Contains("Line") || range.Contains("Front") && currentDragIndexArray != null && currentDragIndexArray.Length > row || range.Contains("Route") || range.Contains("All") || range.Contains("Targets"))
        {
            
            if (duringExecutionSkillData != null)
            {
                // A running skill overrides the isPerforate parameter, and magic always
                // perforates. Without a skill, the passed value is used.
                if (duringExecutionSkillData.isPerforate || duringExecutionSkillData.attribute == SkillMasterData.eAttribute.Magic)//魔法攻撃の場合は、貫通判定がtrue
                {
                    isPerforate = true;
                }
                else
                {
                    isPerforate = false;
                }
            }

            Vector2[] indexArray = FindRange(range, caller, isPerforate);

            if (indexArray != null)
            {
                bool isBreak = false;
                foreach (Vector2 index in indexArray)
                {
                    if (currentMapData[(int)index.y, (int)index.x].type == TileInfo.eType.Monster)
                    {
                        TileEnemyInfo monsterInfo = currentMapData[(int)index.y, (int)index.x].objectInfo as TileEnemyInfo;
                        GameEnemyStatus status = monsterInfo.status;

                        // targetType filters by kind: "Monster" takes non-obstacles, "Obstacle"
                        // takes obstacles, and "All" takes both.
                        if (targetType.Contains("All") || (targetType.Contains("Monster") && !monsterInfo.status.isObstacle) || (targetType.Contains("Obstacle") && monsterInfo.status.isObstacle))
                        {
                            if (caller != status.floorUniqueID || includeCaller)//自分には適応を受けない
                            {
                                if (includeInvisible || !status.isInvisible)
                                {
                                    if (!status.IsDead() && !statusList.Contains(status) && status.isAppear)
                                    {
                                        statusList.Add(status);

                                        // A magic Front attack stops at the first target with
                                        // MagicReflection. That target is still included, and its
                                        // tile's influences are recorded before the loop breaks.
                                        if (duringExecutionSkillData != null &&
                                            range.Contains("Front") && 
                                            duringExecutionSkillData.attribute == SkillMasterData.eAttribute.Magic && 
                                            status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.MagicReflection))
                                        {
                                            isBreak = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (index == player.status.GetCurrentIndex())
                    {
                        if (targetType.Contains("All") || targetType.Contains("Player"))
                        {
                            if (caller != player.status.floorUniqueID || includeCaller)//自分には適応を受けない
                            {
                                if (includeInvisible || !player.status.isInvisible)
                                {
                                    if (!player.status.IsDead() && !statusList.Contains(player.status) && player.status.isAppear)
                                    {
                                        statusList.Add(player.status);

                                        if (duringExecutionSkillData != null &&
                                            range.Contains("Front") && 
                                            duringExecutionSkillData.attribute == SkillMasterData.eAttribute.Magic && 
                                            player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.MagicReflection))
                                        {
                                            isBreak = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if(attackTrapInfluence != SkillMasterData.eAttackTrapInfluence.None && currentMapData[(int)index.y, (int)index.x].type == TileInfo.eType.Trap)
                    {
                        AttackTrapInfluenceInfo info = new AttackTrapInfluenceInfo(index, attackTrapInfluence);

                        attackTrapInfluenceInfoList.Add(info);
                    }

                    // Tile influence is queued for any tile with no subtype, whether or not
                    // someone stands on it.
                    if (attackTileInfluence != SkillMasterData.eAttackTileInfluence.None && currentMapData[(int)index.y, (int)index.x].subType == TileInfo.eSubType.None)
                    {
                        AttackTileInfluenceInfo info = new AttackTileInfluenceInfo(index, attackTileInfluence);

                        attackTileInfluenceInfoList.Add(info);
                    }

                    if (attackSubTypeInfluence != SkillMasterData.eAttackSubTypeInfluence.None)
                    {
                        // Subtype influence is queued only for Roof and Pipe tiles.
                        if (currentMapData[(int)index.y, (int)index.x].subType == TileInfo.eSubType.Roof || currentMapData[(int)index.y, (int)index.x].subType == TileInfo.eSubType.Pipe)
                        {
                            AttackSubTypeInfluenceInfo info = new AttackSubTypeInfluenceInfo(index, attackSubTypeInfluence);

                            attackSubTypeInfluenceInfoList.Add(info);
                        }
                    }

                    if (isBreak)
                    {
                        break;
                    }
                }
            }
        }

        // Returns an empty array when nothing matched. The influence lists are appended to across
        // calls, not cleared here.
        return statusList.ToArray();
    }

    void PlayTileInfluence(SkillMasterData.eAttackTileInfluence attackTileInfluence, TileInfo info, int row, int col)
    {
        // Only ChangeIce has an effect. The model tile's subtype is changed first and then the
        // view is redrawn from that updated subtype.
        if (attackTileInfluence == SkillMasterData.eAttackTileInfluence.ChangeIce)
        {
            info.subType = TileInfo.eSubType.Ice;

            GameViewController.GetInstance().GetMapView().SetTileSpriteWithType(row, col, TileView.eType.Ice, info.subType, info.designID, info.IsDoorTile(), info.type, info.objectInfo == null ? null : info.objectInfo.objectID);
        }
    }
}
