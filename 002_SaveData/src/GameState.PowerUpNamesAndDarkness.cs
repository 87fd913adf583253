/*
 * Handles the battle presentation around status effects (phase changes): the power-up labels shown
 * before a player attack, the sounds and effects when an effect is removed, the light circles on
 * darkness floors, hidden traps and invisible monsters revealed by lamps, and a few state checks
 * plus the drag-line penalty attack. UpdateDarknessCircle saves its start and end ranges, the
 * monster views and the caller's callback in fields, then starts an iTween value tween;
 * OnUpdateDarknessCircle and OnCompleteDarknessCircle read those fields back on later frames. The
 * methods that take a callback call it right away when there is nothing to show, or call it or
 * pass it on once the animation they start has finished.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class GameState : StateMachine 
{
    /// <summary>
    /// パワーアップスキルEffect・SE開始処理のリクエスト
    /// </summary>
    public void ShowPowerUpSkillNameRequest(
        System.Action callback, 
        string caller,
        string skillName,
        GameBaseStatus targetStatus,
        bool isFirstAttack = true)
    {

        // Skips the whole label sequence and calls the callback at once in three cases: the attack
        // is not the first, the caller is not "Player", or the player has the Small phase change.
        if (!isFirstAttack || caller != "Player" || player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Small, true)) {
            if (callback != null) {
                callback();
            }
            return;
        }
    
        // Collects the label texts in display order. Its final count decides whether any view
        // animation runs.
        List<string> powerUpTextList = new List<string>();

        bool isPowerUpSEPlay = false;
        // Stays null unless a named magic skill, or a skill with an onEnableFunction, is being
        // used. Null sends control to the branch that gathers passive labels for a plain attack.
        SkillMasterData masterData = null;
        if (!string.IsNullOrEmpty(skillName)) {
            masterData = SkillMasterManager.GetInstance().GetMasterData(skillName);
            // A named skill that is not Magic and has no onEnableFunction is cleared here, so it
            // is handled by the same plain-attack branch as an attack with no skill name.
            if (masterData != null && (masterData.attribute != SkillMasterData.eAttribute.Magic && masterData.onEnableFunction == null)) {
                // 物理スキルのみStockAttackUpで判定する
                masterData = null;
            }

        }
        
        // Plain-attack branch. It lists the player's qualifying active physical skills, a
        // weakness-tag label, a weak-element label and the Falcon or BruteForce phase-change
        // names, in that order.
        if (masterData == null) {
            // 魔法不可フロアでベース攻撃で発動するStockAttackUp名
            List<string> skillIDList = player.status.GetSkillIDList();
            if (skillIDList.Count > 0) {
                for (int i = 0; i < skillIDList.Count; i++) {
                    masterData = SkillMasterManager.GetInstance().GetMasterData(skillIDList[i]);
                    // A skill qualifies only if it is a PhysicalAttack in the Active category,
                    // carries an element or a positive damageBlur, and has no onEnableFunction.
                    // The loop reuses masterData as its variable, which has no effect because the
                    // branch has already been chosen.
                    if (masterData != null && masterData.type == SkillMasterData.eType.PhysicalAttack && masterData.IsContainsCategory(SkillMasterData.eCategory.Active)) {
                        if (!string.IsNullOrEmpty(masterData.elementID) || masterData.damageBlur > 0) {
                            // 魔法不可フロアで発動しない判定が必要なスキルはここで外す
                            if (masterData.onEnableFunction == null) {
                                powerUpTextList.Add(masterData.name);
                            }
                        }
                    }
                }
            }

            // 敵の弱点属性に合致していたら名前を表示
            if (targetStatus != null) {
                // タグ
                // 火属性スキルでFireに弱い場合
                if (player.status.normalAttackTag != null && player.status.normalAttackTag.Length > 0) {
                    // Only the first tag the target is weak to adds a label, because of the break,
                    // so at most one "Killer" text comes from tags.
                    for (int i = 0; i < player.status.normalAttackTag.Length; i++) {
                        // 属性の弱点の判定を行うもの、魔法攻撃は除く
                        if (targetStatus.IsWeakSkillTag(player.status.normalAttackTag[i])) {
                            // The key is built from the tag itself, so each weakness tag needs its
                            // own localized entry.
                            string localizedKey = string.Format("Game_DungeonText_{0}Killer", player.status.normalAttackTag[i]);
                            string localizedStr = LocalizedStringManager.GetInstance().getLocalizedString(localizedKey);
                            powerUpTextList.Add(localizedStr);
                            break;
                        }
                    }
                }
                // Finds one element to announce. It first checks a direct elemental weakness, then
                // falls back to the reaction computed from the element's base tolerance against
                // the monster type.
                if (player.status.normalAttackElements != null && player.status.normalAttackElements.Length > 0) {
                    ElementMasterData.eType elementType = ElementMasterData.eType.None;
                    for (int i = 0; i < player.status.normalAttackElements.Length; i++) {
                        // Enum.Parse throws for any string that is not an ElementMasterData.eType
                        // member name, so the status's element strings must match enum names
                        // exactly.
                        ElementMasterData.eType type = (ElementMasterData.eType)System.Enum.Parse(typeof(ElementMasterData.eType), player.status.normalAttackElements[i]);
                        if (targetStatus.IsWeakElement(type)) {
                            elementType = type;
                            break;
                        }
                    }
                    if (elementType == ElementMasterData.eType.None) {
                        // 防御属性から弱点を調べる
                        UpdateCurrentHPResult result = new UpdateCurrentHPResult();
                        // Fallback pass: one UpdateCurrentHPResult is shared across the loop, and
                        // the first element whose reaction comes out as Weakness is chosen.
                        for (int i = 0; i < player.status.normalAttackElements.Length; i++) {
                            ElementMasterData.eType type = (ElementMasterData.eType)System.Enum.Parse(typeof(ElementMasterData.eType), player.status.normalAttackElements[i]);
                            ElementMasterData elementMaster = ElementMasterManager.GetInstance().GetMasterData(type);
                            if (elementMaster != null) {
                                result.UpdateReactionWithMonsterType(elementMaster.baseTolerance, targetStatus.type);
                            }
                            if (result.reaction == UpdateCurrentHPResult.eReaction.Weakness) {
                                elementType = type;
                                break;
                            }

                        }
                    }
                    // At most one element label is added. It is skipped when no element matched.
                    if (elementType != ElementMasterData.eType.None) {
                        string[] array = new string[] { "_" };
                        // Takes the second underscore-separated segment of the enum name. For
                        // example, a member named "A_B" produces the key "Game_DungeonText_B". A
                        // name without an underscore would have no index 1 and would throw.
                        string localizedElementName = elementType.ToString().Split(array, System.StringSplitOptions.RemoveEmptyEntries)[1];
                        string localizedKey = string.Format("Game_DungeonText_{0}", localizedElementName);
                        string localizedStr = LocalizedStringManager.GetInstance().getLocalizedString(localizedKey);
                        // A lookup that returns the key text itself is not shown, and neither is a
                        // text that is already in the list.
                        if (localizedKey != localizedStr && !powerUpTextList.Contains(localizedStr)) {
                            powerUpTextList.Add(localizedStr);
                        }
                    }
                }
            }
            
            // Add powerUp tags to powerUp list
            var phaseChangeInfoArray = player.status.GetPhaseChangeInfoArray();
            // Adds the names of the Falcon, BruteForce and BruteForce2 phase changes the player
            // currently holds, in the order the status array returns them.
            if (phaseChangeInfoArray != null && phaseChangeInfoArray.Length > 0) {
                for (int i = 0; i < phaseChangeInfoArray.Length; i++) {
                    var pc = phaseChangeInfoArray[i].master;
                    if (pc.phaseChange == PhaseChangeMasterData.ePhaseChange.Falcon ||
                        pc.phaseChange == PhaseChangeMasterData.ePhaseChange.BruteForce ||
                        pc.phaseChange == PhaseChangeMasterData.ePhaseChange.BruteForce2)
                    {
                        powerUpTextList.Add(pc.name);
                    }
                }
            }

            // The plain-attack path always asks the view to play the power-up sound effect.
            isPowerUpSEPlay = true;
        } else {
            // Only skill types whose enum name contains "Attack" get phase-change labels. Other
            // skill types still reach the view if earlier steps added texts, but this branch adds
            // none.
            if (masterData.type.ToString().Contains("Attack")) {
                // スキルの属性で判定する
                var phaseChangeInfoArray = player.status.GetPhaseChangeInfoArray();
                if (phaseChangeInfoArray != null && phaseChangeInfoArray.Length > 0) {
                    for (int i = 0; i < phaseChangeInfoArray.Length; i++) {
                        var pc = phaseChangeInfoArray[i].master;
                        if (pc != null) {
                            // Non-magic attacks announce only BruteForce and BruteForce2. Magic
                            // attacks announce buffs that raise magic.
                            if (masterData.attribute != SkillMasterData.eAttribute.Magic) {
                                if (pc.phaseChange == PhaseChangeMasterData.ePhaseChange.BruteForce) {
                                    powerUpTextList.Add(pc.name);   // 怒り
                                }
                                if (pc.phaseChange == PhaseChangeMasterData.ePhaseChange.BruteForce2) {
                                    powerUpTextList.Add(pc.name);   //怨怒
                                }
                            } else {
                                // ねむけざまし
                                if (pc.phaseChange == PhaseChangeMasterData.ePhaseChange.Buff) {
                                    // && binds tighter than ||, so this is true when either the
                                    // flat buffStatus or the percentage buffStatusPar raises
                                    // magic.
                                    if (pc.buffStatus != null && pc.buffStatus.magic > 0
                                     || pc.buffStatusPar != null && pc.buffStatusPar.magic > 0) {
                                        // The label is the name of the skill that applied the
                                        // buff, not the phase change's own name. It is dropped
                                        // when the skill ID is empty or has no master data.
                                        string skillID = phaseChangeInfoArray[i].skillID;
                                        if (!string.IsNullOrEmpty(skillID)) {
                                            var skillMaster = SkillMasterManager.GetInstance().GetMasterData(skillID);
                                            if (skillMaster != null) {
                                                powerUpTextList.Add(skillMaster.name);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // For a named skill, the power-up sound plays unless the skill is in the Move
            // category.
            isPowerUpSEPlay = !masterData.IsContainsCategory(SkillMasterData.eCategory.Move);
        }
        
        // Labels are shown near the player's current position. The view calls the lambda once per
        // label and calls the callback when the sequence ends.
        if (powerUpTextList.Count > 0) {
            // Add Powerup Names
            UnityEngine.Vector2 playerPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
            // The lambda plays the sound and updates the effect with a countdown. If the view
            // reports counts 0, 1 and 2 for three labels, the first argument is 2, 1, then 0. The
            // effect is hidden after 1.25 on the last label.
            GameViewController.GetInstance().GetGameUIView().ShowPowerUpSkillName(playerPosition, powerUpTextList.ToArray(), (int count) => {
                
                // PowerUp SE
                DRAudioManager.GetInstance().PlaySE("dungeon_skill_bakajikara");

                // view
                GameViewController.GetInstance().GetPlayerView().UpdatePowerUpSkillEffectView(powerUpTextList.Count - (count + 1), powerUpTextList.Count);
                if (count == powerUpTextList.Count - 1) {
                    GameViewController.GetInstance().GetPlayerView().HidePowerUpSkillEffect(1.25f);
                }
            }, callback, isPowerUpSEPlay);
        } else {
            // With no labels, the callback runs straight away, so every path out of this method
            // either calls the callback or hands it to the view.
            if (callback != null) {
                callback();
            }
        }
    }

    /// <summary>
    /// フェイズ解除のリクエスト
    /// </summary>
    /// <param name="target">フェイズ状態にする対象</param>
    /// <param name="phaseChange">フェイズ状態</param>
    /// <param name="skillID">スキル情報</param>
    public void RemovePhaseChange(string target, PhaseChangeMasterData.ePhaseChange phaseChange, string skillID = null) {
        // Only the string "Player" selects the player. Any other string is treated as a floor
        // monster ID.
        if (target == "Player") {
            // The status removes the effect and reports what was actually released. A null array
            // means nothing was removed, and then no view, sound or effect update happens.
            var result = player.status.RemovePhaseChange(phaseChange, false, skillID);
            // Each released effect's frame-end animation state is reset by its phaseChange name
            // before the removal animation plays.
            if (result.releasePhaseChangeArray != null) {
                foreach (var data in result.releasePhaseChangeArray) {
                    GameViewController.GetInstance().GetPlayerView().ResetAnimationFrameEnd(data.phaseChange.ToString());
                }
                // These branches test the requested phaseChange, not the released entries. For
                // example, Falcon turns quick idle off and restarts the default animation.
                if (phaseChange == PhaseChangeMasterData.ePhaseChange.Falcon)
                {
                    GameViewController.GetInstance().GetPlayerView().SetQuickIdleAnimation(false);
                    GameViewController.GetInstance().GetPlayerView().PlayDefaultAnimation(true);
                }

                // Removing MagicReflection plays the barrier-break sound and the barrier effect on
                // the player.
                if (phaseChange == PhaseChangeMasterData.ePhaseChange.MagicReflection) {
                    DRAudioManager.GetInstance().PlaySE("dungeon_barrier_break");
                    GameSkillFunctions.GetInstance().PlaySingleTargetEffect("Player", "Effect_19", "Barrier", null, "Top", "All");
                }
                // Small and Reversal each spawn a prefab on the player that is given a 3 value.
                if (phaseChange == PhaseChangeMasterData.ePhaseChange.Small) {
                    GetInstance().CreatePrefabObject("Particles/Effect_GhostChangeOut", 3f, "Player");
                }
                if (phaseChange == PhaseChangeMasterData.ePhaseChange.Reversal) {
                    GetInstance().CreatePrefabObject(SHOW_TRAP_EFFECT_PREF_NAME, 3f, "Player");
                }

                // Only the first released entry chooses the removal animation, even when several
                // effects were released together.
                GameViewController.GetInstance().GetPlayerView().RemovePhaseChangeAnimation(result.releasePhaseChangeArray[0].type, false, false, result.releasePhaseChangeArray[0].phaseChange.ToString());
            }
        } else {
            // A monster ID with no status on the floor does nothing.
            GameEnemyStatus monsterStatus = GetFloorMonsterStatus(target);
            if (monsterStatus != null) {
                var result = monsterStatus.RemovePhaseChange(phaseChange, false, skillID);
                if (result.releasePhaseChangeArray != null) {
                    // The monster's view is looked up by the same target ID, and every later step
                    // runs on it.
                    MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
                    foreach (var data in result.releasePhaseChangeArray) {
                        monsterView.ResetAnimationFrameEnd(data.phaseChange.ToString());
                    }
                    monsterView.RemovePhaseChangeAnimation(result.releasePhaseChangeArray[0].type, false, false, result.releasePhaseChangeArray[0].phaseChange.ToString());
                    // A monster that can still act goes back to its battle idle animation when
                    // that differs from plain Idle. This is applied before ResetDefaultAnimation
                    // so the reset picks it up.
                    if (!monsterStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true) && monsterStatus.battleIdleAnim != MonsterView.eAnim.Idle) {
                        monsterView.SetDefaultAnimation(monsterStatus.battleIdleAnim);
                        monsterView.SetIdleAnimation(monsterStatus.battleIdleAnim);
                    }
                    monsterView.ResetDefaultAnimation();
                   
                    if (phaseChange == PhaseChangeMasterData.ePhaseChange.Falcon)
                    {
                        monsterView.SetQuickIdleAnimation(false);
                    }
                    
                    // MagicReflection and Fire removals on a monster each get their own sound and
                    // effect. Fire spawns the extinguish particles on the target.
                    if (phaseChange == PhaseChangeMasterData.ePhaseChange.MagicReflection) {
                        DRAudioManager.GetInstance().PlaySE("dungeon_barrier_break");
                        GameSkillFunctions.GetInstance().PlaySingleTargetEffect(target, "Effect_19", "Barrier", null, "Top", "All");
                    } else if (phaseChange == PhaseChangeMasterData.ePhaseChange.Fire) {
                        DRAudioManager.GetInstance().PlaySE("dungeon_miss_mahobarrier");
                        GameSkillFunctions.GetInstance().CreatePrefabObject("Particles/Effect_Extinguish", 1.0f, target, null, false, null, false);
                    }

                    // If any released effect was of the StopAction type, the monster's looping
                    // sound is stopped.
                    if (result.releasePhaseChangeArray.Any(x => x.type == PhaseChangeMasterData.eType.StopAction)) {
                        StopLoopSERequest(target);
                    }
                    // Runs last so the monster shows whatever default animation the steps above
                    // set.
                    monsterView.PlayDefaultAnimation();
                }
            }
        }
    }

    #region darkness floor
    // ダークネスフロアでのサークル更新
    public void UpdateDarknessCircle(System.Action callback, float time = 0.2f) {
        // On a floor that is not dark, or when the player view has no darkness overlay, only the
        // callback runs.
        if (!_isDarknessFloor) {
            if (callback != null) {
                callback();
            }
            return;
        }
        PlayerView playerView = GameViewController.GetInstance().GetPlayerView();
        if (!playerView.HasDarknessFloorView()) {
            if (callback != null) {
                callback();
            }
            return;
        }
        
        BasePhaseChangeInfo phaseChangeInfo = null;
        // The player's light radius is 2 with no lamp, or the lamp value plus 1. For example, a
        // lamp value of 3 gives 4. A non-negative _replacePlayerCircleRange overrides both.
        float range = 2f;
        // The current drawn radius becomes the tween start. next is set equal to it, so an
        // unchanged radius needs no animation.
        prevDarknessPlayerCircleRange = playerView.GetDarknessCircleRange();
        nextDarknessPlayerCircleRange = prevDarknessPlayerCircleRange;
        if (player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Lamp)) {
            phaseChangeInfo = player.status.FindPhaseChangeInfo(PhaseChangeMasterData.ePhaseChange.Lamp);
            range = phaseChangeInfo.master.value + 1f;
        }
        if (_replacePlayerCircleRange >= 0f) {
            range = _replacePlayerCircleRange;
        }
        if (range != prevDarknessPlayerCircleRange) {
            nextDarknessPlayerCircleRange = range;
        }

        List<float> prevRangeList = new List<float>();
        List<float> nextRangeList = new List<float>();
        List<MonsterView> monsterViewList = new List<MonsterView>();
        // Builds three parallel lists of equal length with the same index for each monster: start
        // radius, end radius and view. Only monsters holding a lamp whose radius changes are
        // added.
        if (currentMonsterStatusArray != null) {
            DarknessFloorView darknessFloorView = GameViewController.GetInstance().GetDarknessFloorView();
            foreach (GameEnemyStatus monsterStatus in currentMonsterStatusArray) {
                // Reset for each monster. A living lamp holder gets the lamp value plus 1, the
                // same rule as the player.
                range = 0F;
                if (monsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Lamp)) {
                    
                    MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(monsterStatus.floorMonsterID);
                    // A dead lamp holder has its circle set to 0 at once and is left out of the
                    // tween.
                    if (!monsterStatus.IsDead()) {
                        phaseChangeInfo = monsterStatus.FindPhaseChangeInfo(PhaseChangeMasterData.ePhaseChange.Lamp);
                        range = phaseChangeInfo.master.value + 1f;
                    } else {
                        // 死んだらクリア
                        if (monsterView != null) {
                            monsterView.UpdateDarknessCircleRange(0);
                        }
                        continue;
                    }
                    // A monster that is not in view is skipped, so the three lists stay aligned.
                    if (monsterView != null) {
                        
                        // Fadein
                        float prevRange = 0;
                        // A view without a darkness overlay is attached at the target radius, and
                        // its start stays 0, so the tween grows it from 0. An existing overlay
                        // animates from its current radius.
                        if (!monsterView.HasDarknessFloorView()) {
                            monsterView.SetDarknessFloorView(darknessFloorView, range);
                        } else {
                            prevRange = monsterView.GetDarknessCircleRange();
                        }


                        if (range != prevRange) {
                            prevRangeList.Add(prevRange);
                            nextRangeList.Add(range);
                            monsterViewList.Add(monsterView);
                        }
                    }
                }

            }
        }

        // Tweens only when the player's radius or at least one monster's radius changes. An empty
        // list is stored as null, which OnUpdateDarknessCircle checks for.
        if (prevDarknessPlayerCircleRange != nextDarknessPlayerCircleRange || monsterViewList.Count > 0) {
            prevDarknessMonsterCircleRangeArray = prevRangeList.Count <= 0 ? null : prevRangeList.ToArray();
            nextDarknessMonsterCircleRangeArray = nextRangeList.Count <= 0 ? null : nextRangeList.ToArray();
            updateCircleMonsterViewArray = monsterViewList.Count <= 0 ? null : monsterViewList.ToArray();
            // The callback is kept in a field for OnCompleteDarknessCircle. A second call before
            // the tween ends replaces it.
            updateDarknessCircleCallback = callback;
            // iTween drives a value from 0 to 1 with easeOutCubic and calls the named methods on
            // this GameObject, so those method names must stay as they are.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0f,
                "to", 1f,
                "time", time,
                "onupdate", "OnUpdateDarknessCircle",
                "oncomplete", "OnCompleteDarknessCircle",
                "easetype", iTween.EaseType.easeOutCubic
                ));
        } else {
            // No change: the radius is set directly to its current value and the callback runs at
            // once.
            GameViewController.GetInstance().GetPlayerView().UpdateDarknessCircleRange(nextDarknessPlayerCircleRange);
            if (callback != null) {
                callback();
            }
        }
    }

    /// <summary>
    /// Receives the eased 0 to 1 progress and lerps each circle. For example, a start of 2, an end
    /// of 4 and a progress of 0.5 draw a radius of 3.
    /// </summary>
    private void OnUpdateDarknessCircle(float val) {
        // The player's circle is only redrawn when its radius actually changes.
        if (prevDarknessPlayerCircleRange != nextDarknessPlayerCircleRange) {
            float range = Mathf.Lerp(prevDarknessPlayerCircleRange, nextDarknessPlayerCircleRange, val);
            GameViewController.GetInstance().GetPlayerView().UpdateDarknessCircleRange(range);
        }
        if (updateCircleMonsterViewArray != null && updateCircleMonsterViewArray.Length > 0) {
            for (int index = 0; index < updateCircleMonsterViewArray.Length; index++) {
                // Uses the index-aligned arrays saved by UpdateDarknessCircle, so the three arrays
                // must have the same length.
                float range = Mathf.Lerp(prevDarknessMonsterCircleRangeArray[index], nextDarknessMonsterCircleRangeArray[index], val);
                updateCircleMonsterViewArray[index].UpdateDarknessCircleRange(range);
            }
        }
    }
    /// <summary>
    /// Runs once the tween finishes and calls the callback that UpdateDarknessCircle stored.
    /// </summary>
    private void OnCompleteDarknessCircle() {
        if (updateDarknessCircleCallback != null) {
            updateDarknessCircleCallback();
        }
    }
    #endregion

    /// <summary>
    /// インビジブルモンスターの状態確認（灯り範囲)
    /// </summary>
    /// <param name="callback"></param>
    public void CheckInvisibleMonsterState(System.Action callback) {
        // When a forced state change is pending and a callback is given, the callback runs and
        // nothing is revealed.
        if (IsForceChangeStateRequest() && callback != null) {
            callback();
            return;
        }

        // Dimension 0 is the row and dimension 1 the column. Each tile is checked for a hidden
        // trap.
        int row = currentMapData.GetLength(0);
        int column = currentMapData.GetLength(1);

        // フロア上のトラップ確認（サークルに入ったらにゅるっと出てくる）
        for (int index1 = 0; index1 < row; index1++) {
            for (int index2 = 0; index2 < column; index2++) {
                // Only hidden traps are toggled. A trap is shown while its tile position is inside
                // any lamp circle and hidden again when it leaves.
                TileTrapInfo trapInfo = currentMapData[index1, index2].objectInfo as TileTrapInfo;
                if (trapInfo != null && trapInfo.isHidden) {
                    Vector2 position = GameViewController.GetInstance().GetMapView().GetTileRootPosition(index1, index2);
                    if (GameViewController.GetInstance().GetMapView().GetActiveItem(index1, index2)) {
                        if (IsLampRange(position) == false) {
                            GameViewController.GetInstance().GetMapView().SetActiveItem(index1, index2, false);
                        }
                    } else {
                        if (IsLampRange(position)) {
                            GameViewController.GetInstance().GetMapView().SetActiveItem(index1, index2, true);
                            // A trap that just became visible plays its Blink animation once.
                            MapItemView mapItemView = GameViewController.GetInstance().GetMapView().GetMapTrapView(trapInfo.floorTrapID);
                            if (mapItemView != null) {
                                mapItemView.PlayAnimation(MapItemView.eAnim.Blink, null, false, true, 1.0f);
                            }
                        }
                    }
                }
            }
        }
        // With no monster array, the callback runs after the trap pass.
        if (currentMonsterStatusArray == null) {
            if (callback != null) {
                callback();
            }
            return;
        }

        // フロア上のモンスター確認　もろもろ処理
        List<GameEnemyStatus> invisibleList = new List<GameEnemyStatus>();
        // Collects the monsters that have the Invisible phase change. Only these can be shown or
        // hidden below.
        foreach (GameEnemyStatus monsterStatus in currentMonsterStatusArray) {
            if (monsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Invisible, true)) {
                invisibleList.Add(monsterStatus);
            }
        }
        // Splits the invisible monsters into lit and unlit, first by the player's lamp and then by
        // each lamp-holding monster. Lit wins over unlit.
        if (invisibleList.Count > 0) {
            List<GameEnemyStatus> lampInRange = new List<GameEnemyStatus>();
            List<GameEnemyStatus> lampInRangeOut = new List<GameEnemyStatus>();

            if (player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Lamp)) {
                Vector2 playerIndex = player.status.GetCurrentIndex();
                var phaseChangeInfo = player.status.FindPhaseChangeInfo(PhaseChangeMasterData.ePhaseChange.Lamp);
                // Lamp distance here is measured in tile-index units against the squared lamp
                // value. With a value of 2 the limit is 4: an offset of (1,1) gives 2 and is
                // inside, while (2,1) gives 5 and is outside.
                int lampRange = phaseChangeInfo.master.value * phaseChangeInfo.master.value;

                foreach (GameEnemyStatus monsterStatus in invisibleList) {
                    Vector2 monsterIndex = monsterStatus.GetCurrentIndex();
                    if ((playerIndex - monsterIndex).sqrMagnitude <= lampRange) {
                        lampInRange.Add(monsterStatus);
                    } else {
                        lampInRangeOut.Add(monsterStatus);
                    }
                }                
            }
            // Every lamp-holding monster is checked against every invisible monster. An invisible
            // monster that holds a lamp is at distance 0 from itself, so it is always lit.
            foreach (GameEnemyStatus monsterStatus in currentMonsterStatusArray) {
                if (monsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Lamp)) {
                    Vector2 startIndex = monsterStatus.GetCurrentIndex();
                    var phaseChangeInfo = monsterStatus.FindPhaseChangeInfo(PhaseChangeMasterData.ePhaseChange.Lamp);
                    int lampRange = phaseChangeInfo.master.value * phaseChangeInfo.master.value;
                    foreach (GameEnemyStatus checkMonsterStatus in invisibleList) {
                        Vector2 monsterIndex = checkMonsterStatus.GetCurrentIndex();
                        // A monster within this lamp moves from the unlit list to the lit list. A
                        // monster outside is added to unlit only if no lamp has lit it, so order
                        // does not change the result.
                        if ((startIndex - monsterIndex).sqrMagnitude <= lampRange) {
                            if (!lampInRange.Contains(checkMonsterStatus)) {
                                lampInRange.Add(checkMonsterStatus);
                            }
                            if (lampInRangeOut.Contains(checkMonsterStatus)) {
                                lampInRangeOut.Remove(checkMonsterStatus);
                            }
                        } else {
                            if (!lampInRangeOut.Contains(checkMonsterStatus) && !lampInRange.Contains(checkMonsterStatus)) {
                                lampInRangeOut.Add(checkMonsterStatus);
                            }
                        }
                    }
                }
            }

            // Only the first monster that is animated passes the callback to its animation, so the
            // callback runs once. The others animate with no callback.
            bool isActionComplete = false;

            if (lampInRangeOut.Count > 0) {
                foreach (var lampOut in lampInRangeOut) {
                    // Only monsters that are currently visible fade out. They are marked
                    // invisible, set back to plain Idle, and their object is deactivated after the
                    // Out animation.
                    if (lampOut.isInvisible == false) {
                        lampOut.isInvisible = true;
                        MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(lampOut.floorMonsterID);
                        if (monsterView != null) {
                            monsterView.SetIdleAnimation(MonsterView.eAnim.Idle);
                            monsterView.ResetDefaultAnimation();
                            if (isActionComplete == false) {
                                isActionComplete = true;
                                monsterView.PlayAnimation(MonsterView.eAnim.Out, () => {
                                    monsterView.SetActiveSSObject(false);
                                    if (callback != null) {
                                        callback();
                                    }
                                }, false, BaseSSCharacterView.eDirection.None, false, false, false);
                            } else {
                                monsterView.PlayAnimation(MonsterView.eAnim.Out, () => {
                                    monsterView.SetActiveSSObject(false);
                                }, false, BaseSSCharacterView.eDirection.None, false, false, false);
                            }
                        }
                    }
                }
            }

            if (lampInRange.Count > 0) {
                foreach (var lampIn in lampInRange) {
                    // Only monsters that are currently invisible are revealed. Their object is
                    // activated before the In animation, and their battle idle is restored when it
                    // is not plain Idle.
                    if (lampIn.isInvisible) {
                        lampIn.isInvisible = false;
                        MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(lampIn.floorMonsterID);
                        if (monsterView != null) {
                            if (lampIn.battleIdleAnim != MonsterView.eAnim.Idle) {
                                monsterView.SetIdleAnimation(lampIn.battleIdleAnim);
                                monsterView.ResetDefaultAnimation();
                            }
                            monsterView.SetActiveSSObject(true);
                            
                            if (isActionComplete == false) {
                                isActionComplete = true;
                                float delay = 0f;
                                // The first revealed monster waits 0.5 when its view is still on
                                // the Out animation, then plays In and calls the callback.
                                if (monsterView.GetCurrentAnim() == MonsterView.eAnim.Out) {
                                    delay = 0.5f;
                                }
                                QUABERENActionDelay.Action(delay).Play(() => {
                                    monsterView.PlayAnimation(MonsterView.eAnim.In, () => {
                                        if (callback != null) {
                                            callback();
                                        }
                                    }, true, BaseSSCharacterView.eDirection.None, false, false, false);
                                });
                            } else {
                                monsterView.PlayAnimation(MonsterView.eAnim.In, null, true, BaseSSCharacterView.eDirection.None, false, false, false);
                            }
                        }
                    }
                }
            }

            // If nothing was animated, no animation will call the callback, so it runs here.
            if (isActionComplete == false && callback != null) {
                callback();
            }
        } else {
            if (callback != null) {
                callback();
            }
        }


    }

    /// <summary>
    /// 対象が灯り範囲内かをチェック
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool IsLampRange(string target) {
        // A player who holds a lamp is always in light. Otherwise the player's tile position is
        // tested against all lamps.
        if (target == "Player") {
            if (player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Lamp)) {
                return true;
            }
            // Index x is the column and y is the row, so the row is passed first to
            // GetTileRootPosition.
            Vector2 playerIndex = player.status.GetCurrentIndex();
            return IsLampRange(GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)playerIndex.y, (int)playerIndex.x));
        } else {
            // A monster is tested by its tile's root position, with the same row-first order.
            GameEnemyStatus monsterStatus = GetFloorMonsterStatus(target);
            Vector2 monsterIndex = monsterStatus.GetCurrentIndex();
            return IsLampRange(GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)monsterIndex.y, (int)monsterIndex.x));
        }
    }

    /// <summary>
    /// 位置が灯り範囲内かをチェック
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public bool IsLampRange(Vector2 position) {
        // Unlike CheckInvisibleMonsterState, this test works in world units. The radius is the
        // lamp value times the tile width.
        float tileSize = MapView.GetTileSize().x;

        if (player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Lamp)) {
            var phaseChangeInfo = player.status.FindPhaseChangeInfo(PhaseChangeMasterData.ePhaseChange.Lamp);
            // The squared radius is compared with the squared distance, which avoids a square
            // root. For example, a lamp value of 2 and a tile width of 1.5 give a radius of 3 and
            // a limit of 9.
            float lampRange = phaseChangeInfo.master.value * tileSize * (phaseChangeInfo.master.value * tileSize);
            Vector2 playerIndex = player.status.GetCurrentIndex();
            if ((GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)playerIndex.y, (int)playerIndex.x) - position).sqrMagnitude <= lampRange) {
                return true;
            }
        }

        // Each monster holding a lamp is checked, and the first circle that contains the position
        // returns true. Returns false if none does.
        var statusArray = GetCurrentMonsterStatusArray();
        if (statusArray != null && statusArray.Length > 0) {
            foreach (GameEnemyStatus monsterStatus in statusArray) {
                if (monsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Lamp)) {
                    var phaseChangeInfo = monsterStatus.FindPhaseChangeInfo(PhaseChangeMasterData.ePhaseChange.Lamp);
                    float lampRange = phaseChangeInfo.master.value * tileSize * (phaseChangeInfo.master.value * tileSize);;
                    Vector2 monsterIndex = monsterStatus.GetCurrentIndex();
                    if ((GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)monsterIndex.y, (int)monsterIndex.x) - position).sqrMagnitude <= lampRange) {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// モンスター毎のダークネスフロア更新時に実行するスキル実行リクエスト
    /// </summary>
    public void MonsterOnUpdateDarknessSkillRequest() {
        if (currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0) {
            foreach (GameEnemyStatus monsterStatus in currentMonsterStatusArray) {
                string skillID = monsterStatus.GetOnUpdateDarknessSkillName();
                if (!string.IsNullOrEmpty(skillID)) {
                    // Runs each monster's darkness-update skill with that monster's floor ID as
                    // the caller. Monsters with no such skill are skipped.
                    GameSkillFunctions.GetInstance().ExecuteSkill(skillID, null, monsterStatus.floorMonsterID);
                }
            }
        }
    }
    /// <summary>
    /// ライト範囲内に入った場合のダークネスパワーアップ解除リクエスト
    /// </summary>
    public void RemovePlayerDarknessPowerUpRequest() {
        // On a darkness floor, a lit player loses the Buff phase change applied by the player
        // darkness power-up skill and has its darkness overlay removed.
        if (isDarknessFloor && IsLampRange("Player")) {
            player.status.RemovePhaseChange(PhaseChangeMasterData.ePhaseChange.Buff, false, "Skill_PhysicalDarknessPowerUpPlayer");
            GameSkillFunctions.GetInstance().RemoveDarknessOverlayObject("Player", true, 0f, 90f, 2f, 0.5f);
        }
    }

    /// <summary>
    /// 対象のモンスター(ターゲットタグを持つもの）とモンスター変化化で戦闘可能かの確認
    /// </summary>
    /// <param name="targetStatus"></param>
    /// <returns></returns>
    public bool IsEnabledEscapeBattle(GameEnemyStatus targetStatus) {
        // Gives false unless the player is metamorphosed and the target exists and is alive.
        if (targetStatus != null && player.status.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis, true) && !targetStatus.IsDead()) {
            // A non-empty matching metamorphosis tag on a different monster ID gives true straight
            // away, before the boss and big-monster checks.
            if (!string.IsNullOrEmpty(player.status.metamorphosisMonsterData.metamorphosisTag) && player.status.metamorphosisMonsterData.metamorphosisTag == targetStatus.metamorphosisTag && player.status.metamorphosisMonsterData.id != targetStatus.monsterID) {
                // NPCでタグが一緒など
                return true;
            }
            Vector2 currentIndex = targetStatus.GetCurrentIndex();
            // A bigMonsterID of 0 or more on the target's tile marks a big monster, which never
            // gives true past this point.
            bool isBigMonster = currentMapData[(int)currentIndex.y, (int)currentIndex.x].bigMonsterID >= 0;
            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(targetStatus.floorMonsterID);
            // A boss only passes when it is "Monster_Merchant" and its view's idle animation is
            // plain Idle.
            if (targetStatus.type != MonsterMasterData.eType.Boss || (targetStatus.monsterID == "Monster_Merchant" && monsterView.GetIdleAnimation() == MonsterView.eAnim.Idle)) {
                // ボスのときはダンジョン内商人のみ可能
                if (!isBigMonster) {
                    // 配置型は戦闘不可
                    if (player.status.metamorphosisMonsterData.type == targetStatus.type
                        || targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Sleep, true)
                        || targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.DeepSleep, true)
                        || targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Coma, true)
                        || targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.ComaForPlayer, true)
                        || player.status.metamorphosisMonsterData.isObstacle
                        || (player.status.metamorphosisMonsterData.type == MonsterMasterData.eType.Boss && player.status.metamorphosisMonsterData.id != "Monster_Merchant")
                        || targetStatus.isObstacle
                        || player.status.metamorphosisMonsterData.id == "Monster_Ghost") {
                        // True when any one listed condition holds: the same monster type as the
                        // player's form, the target asleep or in a coma, either side an obstacle,
                        // the player's form a boss other than the merchant, or the player's form
                        // the ghost.
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 対象が行動できる（行動不能でないかの確認）
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool IsActiveTarget(string target) {
        // "Player" selects the player status, and any other string a floor monster. An unknown ID
        // gives a null status and the result false.
        GameBaseStatus status = null;
        if (target == "Player") {
            status = player.status;
        } else {
            status = GetFloorMonsterStatus(target);
        }
        if (status != null) {
            // Without a StopAction effect the target can act. With one, it still acts under
            // Confusion, Reversal or Drunk.
            if (status.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true)) {
                if (status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion, true)
                    || status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Reversal, true)
                    || status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk, true)) {
                    return true;
                } else if (status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Short, true)) {
                    BasePhaseChangeInfo phaseChangeInfo = status.FindPhaseChangeInfo(PhaseChangeMasterData.ePhaseChange.Short);
                    // Random.Range with int arguments excludes the maximum, so rnd is 0 to 99.
                    // With a Short value of 30, the target acts about 70% of the time.
                    int rnd = UnityEngine.Random.Range(0, 100);
                    return rnd >= phaseChangeInfo.master.value;
                }
                // Any other StopAction effect keeps the target from acting.
                return false;
            }
            // The status has no StopAction-type effect, so the target can act.
            return true;
        }
        return false;
    }

    /// <summary>
    /// 罰状態を適用する
    /// </summary>
    /// <param name="attackCallback"></param>
    /// <param name="finishCallback"></param>
    public void PlayDragLinePenalty(System.Action attackCallback, System.Action finishCallback, PlayerView.eAnim afterDamageAnim) {
        // Despite its name, this is the column count, taken from dimension 1 of the map.
        int rowMax = currentMapData.GetLength(1);
        MapView mapView = GameViewController.GetInstance().GetMapView();

        // 範囲確認
        float normalAttackLength = mapView.GetTileRootPosition(0, 0).x - mapView.GetTileRootPosition(0, 1).x;
        // The half-size of the attack square is the spacing between columns 0 and 1 times (columns
        // + 1) / 2 with integer division. For example, 5 columns give 3 spacings and 4 columns
        // give 2.
        normalAttackLength = ((rowMax + 1) / 2) * normalAttackLength;

        // 攻撃場所決定 真ん中から割り当てる
        Vector2 attackMapPoint = Vector2.zero;
        // Random.Range(0, 2) gives 0 or 1. The spawn point lies on one of the four sides of the
        // square: 0 picks a left or right side with a random y, and 1 picks a top or bottom side
        // with a random x.
        int result = Random.Range(0, 2); // 横か縦どっちに出現するか
        if (result == 0) {
            // Y場所で出す、ランダムで縦どっちに出すか決める
            attackMapPoint.x = normalAttackLength;
            attackMapPoint.x *= (Random.Range(0, 2) != 0 ? -1 : 1);
            attackMapPoint.y = Random.Range(-normalAttackLength, normalAttackLength);
        } else {
            attackMapPoint.y = normalAttackLength;
            attackMapPoint.y *= (Random.Range(0, 2) != 0 ? -1 : 1);
            attackMapPoint.x = Random.Range(-normalAttackLength, normalAttackLength);
        }
        // Exactly one penalty point is created.
        Vector2[] indexes = new Vector2[] {
                attackMapPoint
        };
        float attackTime = 0.5f;

        // After the penalty view is added from the prefab name, every penalty attack flies at the
        // player's position as it is then. One callback runs on each hit and one after the last
        // hit.
        GameViewController.GetInstance().AddPenaltyViewWithArray(indexes, () => {
            Vector2 playerPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
            // Damage and the caller's callbacks apply only while GameDragLineState is still the
            // active state and no skill is running. Otherwise the hit does nothing.
            GameViewController.GetInstance().PlayAllPenaltyAttackAnimation(playerPosition, () => {
                // この状態のままなら、次のターンに行く
                if (GetActiveState().gameObject.name == "GameDragLineState" && !GameSkillFunctions.GetInstance().IsActiveSkill()) {
                    // ペナルティダメージのみ
                    AddPenaltyDamage(afterDamageAnim);

                    // Runs after each hit's penalty damage, so it can run once for each penalty
                    // point.
                    if (attackCallback != null) {
                        attackCallback();
                    }
                }
            }, () => {
                // この状態のままなら、次のターンに行く
                if (GetActiveState().gameObject.name == "GameDragLineState" && !GameSkillFunctions.GetInstance().IsActiveSkill()) {
                    // 最後の着弾した攻撃 checkを呼ぶ
                    AddPenaltyDamage(afterDamageAnim);
                    // Runs once, after the damage from the last hit.
                    if (finishCallback != null) {
                        finishCallback();
                    }
                }
            }, null, attackTime);
        }, _penaltyPrefName);
    }
}
