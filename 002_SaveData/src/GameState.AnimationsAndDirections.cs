/*
 * Stages the visible side of combat and movement on the dungeon grid. It rolls and applies phase
 * changes, plays reflected damage, and ignites oil-state monsters hit by flame. It also plays the
 * miss, guard and wall sequences, spawns effect prefabs, and works out facing directions. Each
 * sequence is chained through callbacks, so the caller's callback fires when a chosen final visual
 * completes. PlayFlyAnimation is the shared first stage: it either runs its callback at once or
 * hands it to the effect's completion handler. Directions come from grid indices: the player's
 * cell is currentDragIndexArray[_currentPlayerDragColum], and a monster's cell comes from its
 * status.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GameState : StateMachine
{
    // 外見変化
    private void AttachPhaseChange(string caller, string target, string attachPhaseChangeID, int attachPhaseChangeRate)
    {
        // 付与する外見変化設定あり
        if (!string.IsNullOrEmpty(attachPhaseChangeID))
        {
            // 確率100%
            if (isDebugForceSuccessSkill)
            {
                // The debug flag forces a guaranteed success, because the roll below is drawn from
                // 0 to 99.
                attachPhaseChangeRate = 100;
            }
            
            // Enum.Parse is case-sensitive and throws if the ID is not exactly the name of an
            // ePhaseChange member.
            PhaseChangeMasterData.ePhaseChange ePhaseChange = (PhaseChangeMasterData.ePhaseChange)Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), attachPhaseChangeID);
            PhaseChangeMasterData phaseChangeData = PhaseChangeMasterManager.GetInstance().GetMasterData(ePhaseChange);
            // ターゲットステータスの取得
            GameBaseStatus targetStatus = null;
            // The literal "Player" marks the player; any other string is looked up as a floor
            // monster, and an unknown ID yields null, which leaves the rate undoubled.
            if (target == "Player")
            {
                targetStatus = player.status;
            }
            else
            {
                targetStatus = GetFloorMonsterStatus(target);
            }
            // フェイズ変化に弱い特徴を持っていたら確率を2倍
            if (targetStatus != null && targetStatus.IsWeakPhaseChange(phaseChangeData))
            {
                // Doubling happens before the roll, so 30 becomes 60, and any base rate of 50 or
                // more becomes a certain hit.
                attachPhaseChangeRate *= 2;
            }

            // Confusion and Drunk are only ever attached to the player; for monsters the method
            // returns before any random number is drawn.
            if (target != "Player" && (ePhaseChange == PhaseChangeMasterData.ePhaseChange.Confusion || ePhaseChange == PhaseChangeMasterData.ePhaseChange.Drunk))
            {
                return;
            }

            // Random.Range with ints excludes the upper bound, giving 0..99. A rate of 25
            // therefore succeeds on 25 of 100 values, a rate of 0 never succeeds, and 100 or more
            // always does.
            int rateRandom = UnityEngine.Random.Range(0, 100);
            if (rateRandom < attachPhaseChangeRate)
            {
                AddPhaseChange(caller, target, phaseChangeData);
            }
        }
    }

    /// <summary>
    /// Three outcomes are possible. A Small target only sees a miss with no attack tween. A floor
    /// skill continues straight to the callback with no damage. Otherwise AddDamage runs from
    /// caller to target with its last flag set to true.
    /// </summary>
    private void AddIronReflectionDamage(Action callback, string caller, string target, GameBaseStatus targetStatus, bool isFloorSkill = false)
    {
        // A fresh default ExeAttackInfo is used, so no values from the triggering attack carry
        // into the reflected hit.
        ExeAttackInfo attackInfo = new ExeAttackInfo();

        // 小さくなる
        if (targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Small))
        {
            PlayMissAnimation(callback, caller, target, null, null, 0, false, null, true);
        }
        else if (isFloorSkill)
        {
            callback();
        }
        else
        {
            // ダメージ割合必中
            AddDamage(callback, caller, target, false, attackInfo, null, false, true);
        }
    }

    /// <summary>
    /// Unlike the iron variant, this has no floor-skill branch. AddDamage is also called with the
    /// target as both source and receiver and with its last flag false, while the miss path still
    /// animates from caller to target.
    /// </summary>
    private void AddInvincibleReflectionDamage(Action callback, string caller, string target, GameBaseStatus targetStatus)
    {
        ExeAttackInfo attackInfo = new ExeAttackInfo();

        // 小さくなる
        if (targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Small))
        {
            PlayMissAnimation(callback, caller, target, null, null, 0, false, null, true);
        }
        else
        {
            // ダメージ割合必中
            AddDamage(callback, target, target, false, attackInfo, null, false, false);
        }
    }

    // 外見変化着火演出
    private void AddPhaseChangeFireRequest(Action<bool> callback, GameEnemyStatus monsterStatus, ElementMasterData elementData)
    {
        // currentMapData is indexed [row, column], so the index's y selects the row and its x
        // selects the column.
        Vector2 currentIndex = monsterStatus.GetCurrentIndex();
        TileInfo currentTileInfo = currentMapData[(int)currentIndex.y, (int)currentIndex.x];

        // Ignition needs two things: a flame element and a monster that is not on a Start tile.
        // Every other case reports false to the callback.
        if (currentTileInfo.type != TileInfo.eType.Start && elementData != null && elementData.type == ElementMasterData.eType.Element_Flame)
        {
            // オイル状態の場合は着火
			if (monsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Oil) || (monsterStatus.monsterID == "Monster_SlimeOil" && !monsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Fire)))
            {
                // This runs for an oil-coated monster, or for a Monster_SlimeOil that is not
                // already burning.
                PhaseChangeMasterData data = PhaseChangeMasterManager.GetInstance().GetMasterData(PhaseChangeMasterData.ePhaseChange.Fire);
                // The integer range 0..3 adds up to three extra turns, so a base of 5 turns
                // becomes 5 to 8.
                data.turn = data.turn + UnityEngine.Random.Range(0, 4);
                // The monster is passed as both caller and target, so the fire is self-applied
                // rather than credited to the attacker.
                AddPhaseChange(monsterStatus.floorMonsterID, monsterStatus.floorMonsterID, data);

                // フェイズ変化の場合は現在HPを再計算
                monsterStatus.ResetCurrentHP();

                // ゲージを増減
                var monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(monsterStatus.floorMonsterID);
                // The gauge is rebuilt from the recalculated HP, because ResetCurrentHP may change
                // it; Boss-type monsters get the boss variant of the gauge.
                monsterView.SetHPInfo(monsterStatus.currentHP, monsterStatus.GetCurrentMaxHP(), monsterStatus.type == MonsterMasterData.eType.Boss);
                monsterView.UpdateHPInfo(monsterStatus.GetCurrentMaxHP(), monsterStatus.GetCurrentMaxHP(), false, false);

                // The flag and text are only stored here. Showing them is left to whatever code in
                // GameState reads _isShowPhaseChangeDescriptionRequest.
                _isShowPhaseChangeDescriptionRequest = true;
                phaseChangeDescription = data.description;

                // True means the monster ignited. The callback may be null in every branch.
                if (callback != null)
                {
                    callback(true);
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }
        else
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }

    // 飛んでいくエフェクト表示
    private void PlayFlyAnimation(Action callback, string target, string prefName, float effectSpeed, Vector2 from, Vector2 to, BaseSSCharacterView.eDirection direction, string attachEffectName = null, bool playEndRemove = true)
    {
        // An empty name or "None" means there is no projectile, and the callback runs
        // synchronously.
        if (!string.IsNullOrEmpty(prefName) && prefName != "None")
        {
            MapView mapView = GameViewController.GetInstance().GetMapView();

            // タイルのサイズにあわせて時間調整
            float subtractX = mapView.GetTileRootPosition(0, 1).x - mapView.GetTileRootPosition(0, 0).x;
            // subtractX is one tile's width (column 1 minus column 0), so duration scales with
            // distance in tiles. For example, speed 0.1 over 3 tiles gives 0.3. It is measured
            // before the start point is shifted.
            float speedInterval = effectSpeed * ((from - to).magnitude / subtractX);

            // 出発地点 / 目的地点を現ターンの始点終点に補正
            if (direction == BaseSSCharacterView.eDirection.Up)
            {
                // The start point moves one tile width along the attack axis: Up and Right add,
                // Down and Left subtract. Direction None leaves it unchanged.
                from.y = from.y + subtractX;
            }
            else if (direction == BaseSSCharacterView.eDirection.Down)
            {
                from.y = from.y - subtractX;
            }
            else if (direction == BaseSSCharacterView.eDirection.Left)
            {
                from.x = from.x - subtractX;
            }
            else if (direction == BaseSSCharacterView.eDirection.Right)
            {
                from.x = from.x + subtractX;
            }


            // 始点から終点に行くように修正
            if (from != to)
            {
                // Only a None direction with coincident endpoints reaches the else branch. That is
                // the case for a self-targeted attack, where GetAttackDirection returns None.
                EffectParentView parent = GameViewController.GetInstance().GetEffectParentView();
                // The key combines prefab and target, so two flights of the same prefab toward the
                // same target share one key in EffectParentView.
                string flyEffectKey = prefName + "_" + target;
                parent.AddEffect(flyEffectKey, prefName, new Vector3(from.x, from.y));
                if (!string.IsNullOrEmpty(attachEffectName))
                {
                    parent.AttachEffect(flyEffectKey, attachEffectName);
                }
                // The completion handler removes the effect only when playEndRemove is set. The
                // miss, guard and wall callers pass !isShowHitEffect, so the projectile stays when
                // a hit effect follows it.
                parent.PlayEffect(flyEffectKey, "Fly", false, 0, () =>
                {
                    if (playEndRemove)
                    {
                        parent.RemoveEffect(flyEffectKey);
                    }
                    if (callback != null)
                    {
                        callback();
                    }
                }, direction.ToString(), "Fly", EffectParentView.eMode.Top, from, to, speedInterval);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
        }
    }

    // ミス時の挙動
    private void PlayMissAnimation(Action callback, string caller, string target, string hitEffectName = null, string flyEffectName = null, float flyEffectSpeed = 0, bool isPlayRoundEffect = false, string attachEffectName = null, bool isSkipAttackAnim = false)
    {
        // Caller status and view are resolved so the caller's attack tween can be played; a
        // monster caller is looked up on the floor by its ID.
        GameBaseStatus callerStatus = null;
        BaseSSCharacterView callerView = null;
        BaseSSCharacterView targetView = null;
        PlayerView targetPlayerView = null;
        MonsterView targetMonsterView = null;
        if (caller == "Player")
        {
            callerStatus = player.status;
            callerView = GameViewController.GetInstance().GetPlayerView();
        }
        else
        {
            callerStatus = GetFloorMonsterStatus(caller);
            if (callerStatus == null)
            {
                Debug.LogError("PlayMissAnimation callerStatus is null. caller:" + caller);
            }
            else
            {
                callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
                if (callerView == null)
                {
                    Debug.LogError("PlayMissAnimation callerView is null. caller:" + caller);
                }
            }
        }
        if (target == "Player")
        {
            targetPlayerView = GameViewController.GetInstance().GetPlayerView();
            targetView = targetPlayerView;
        }
        else
        {
            targetMonsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            targetView = targetMonsterView;
            if (targetMonsterView == null)
            {
                Debug.LogError("PlayMissAnimation targetMonsterView is null. target:" + target);
            }
        }
        // The target's position is captured now, so the miss label and hit effect appear where the
        // target stood when the attack began.
        Vector2 pos = targetView.GetPosition();
        BaseSSCharacterView.eDirection direction = GetAttackDirection(caller, target);
        Vector2 from = callerView.GetPosition();
        Vector2 to = targetView.GetPosition();
        // A hit effect needs a real prefab name and is suppressed when a round effect is playing
        // instead.
        bool isShowHitEffect = (!string.IsNullOrEmpty(hitEffectName) && hitEffectName != "None") && !isPlayRoundEffect;
        PlayFlyAnimation(() =>
        {
            // The miss label appears only after the projectile, if any, arrives.
            GameViewController.GetInstance().GetGameUIView().PlayMissDisplay(pos);

            // 攻撃アニメーションしないフラグが立っている場合は呼ばない
            if (!isSkipAttackAnim)
            {
                // A confused or drunk attacker plays its attack tween reversed.
                bool isPlayReverseAnim = callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion) || callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk);
                callerView.PlayAttackTween(direction, false, null, isPlayReverseAnim);
            }

            // This status lookup goes through GameSkillFunctions rather than
            // GetFloorMonsterStatus.
            GameBaseStatus gameBaseStatus = GameSkillFunctions.GetInstance().GetTargetStatus(target);
            bool isNotPlayAvoidAnimation = false;
            if (gameBaseStatus != null)
            {
                isNotPlayAvoidAnimation = gameBaseStatus.GetUniqueDataDictionaryBoolValue("isNotPlayAvoidAnimation");
            }

            // Monsters flagged isNotPlayAvoidAnimation skip the dodge tween, and callback is
            // then invoked directly instead of from that tween.
            if (!isNotPlayAvoidAnimation)
            {
                // The miss sequence's callback is tied to the target's dodge tween, not to the hit
                // effect or the sound.
                targetView.PlayAttackTween(direction, true, callback);

                // 回避アニメーション
                if (target == "Player")
                {
                    // A Ghost or Small player gets the tween but no dodge animation; Falcon
                    // selects its own dodge variant.
                    if (player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Ghost) == false && player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Small) == false)
                    {
                        PlayerView.eAnim animType = player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Falcon) ? PlayerView.eAnim.AvoidFalcon : PlayerView.eAnim.Avoid;
                        targetPlayerView.PlayAnimation(animType, null, true, direction);
                    }
                }
                else
                {
                    // Monsters play their default animation here rather than a dodge animation.
                    targetMonsterView.PlayDefaultAnimation();
                }
            }
            else if (callback != null)
            {
                callback();
            }

            if (isShowHitEffect)
            {
                // The hit effect runs with a null callback, so it never delays completion; it also
                // removes the lingering projectile through its own key.
                PlayHitEffectAnimation(null, caller, target, hitEffectName, "Miss", pos);
            }

            // 避けた時の効果音
            DRAudioManager.GetInstance().StopLoopSE();
            // Looping sounds are stopped first so that the dodge sound is not masked.
            DRAudioManager.GetInstance().PlaySE("dungeon_dodge");
        }, target, flyEffectName, flyEffectSpeed, from, to, direction, attachEffectName, !isShowHitEffect);
    }

    // 防御時の挙動
    private void PlayGuardAnimation(Action callback, string caller, string target, string hitEffectName = null, string flyEffectName = null, float flyEffectSpeed = 0, bool isPlayRoundEffect = false, string attachEffectName = null)
    {
        // Works like the miss sequence, except there is no option to skip the attack tween and no
        // avoid-animation flag. Completion follows the target's Defense animation.
        GameBaseStatus callerStatus = null;
        BaseSSCharacterView callerView = null;
        BaseSSCharacterView targetView = null;
        PlayerView targetPlayerView = null;
        MonsterView targetMonsterView = null;
        if (caller == "Player")
        {
            callerStatus = player.status;
            callerView = GameViewController.GetInstance().GetPlayerView();
        }
        else
        {
            callerStatus = GetFloorMonsterStatus(caller);
            if (callerStatus == null)
            {
                Debug.LogError("PlayGuardAnimation callerStatus is null. caller:" + caller);
            }
            else
            {
                callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
                if (callerView == null)
                {
                    Debug.LogError("PlayGuardAnimation callerView is null. caller:" + caller);
                }
            }
        }
        if (target == "Player")
        {
            targetPlayerView = GameViewController.GetInstance().GetPlayerView();
            targetView = targetPlayerView;
        }
        else
        {
            targetMonsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            targetView = targetMonsterView;
            if (targetMonsterView == null)
            {
                Debug.LogError("PlayGuardAnimation targetMonsterView is null. target:" + target);
            }
        }
        Vector2 pos = targetView.GetPosition();
        BaseSSCharacterView.eDirection direction = GetAttackDirection(caller, target);
        Vector2 from = callerView.GetPosition();
        Vector2 to = targetView.GetPosition();
        bool isShowHitEffect = (!string.IsNullOrEmpty(hitEffectName) && hitEffectName != "None") && !isPlayRoundEffect;
        PlayFlyAnimation(() =>
        {
            GameViewController.GetInstance().GetGameUIView().PlayGuardDisplay(pos);

            bool isPlayReverseAnim = callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion) || callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk);
            // The attacker's tween always plays here, and it is reversed when the attacker is
            // confused or drunk.
            callerView.PlayAttackTween(direction, false, null, isPlayReverseAnim);

            if (target == "Player")
            {
                // Both the player and monster Defense animations receive the callback, so the
                // guard sequence ends when the defence animation finishes.
                targetPlayerView.PlayAnimation(PlayerView.eAnim.Defense, callback, false);
            }
            else
            {
                targetMonsterView.PlayAnimation(MonsterView.eAnim.Defense, callback, true);
            }

            if (isShowHitEffect)
            {
                PlayHitEffectAnimation(null, caller, target, hitEffectName, "Guard", pos);
            }

            // 防御した時の効果音
            DRAudioManager.GetInstance().StopLoopSE();
            // Looping sounds are stopped before the guard sound plays, as in the miss sequence.
            DRAudioManager.GetInstance().PlaySE("dungeon_defence");
        }, target, flyEffectName, flyEffectSpeed, from, to, direction, attachEffectName, !isShowHitEffect);
    }

    // 壁の時の挙動
    private void PlayWallAnimation(Action callback, string caller, string target, string hitEffectName, Vector2 wallIndex, string flyEffectName = null, float flyEffectSpeed = 0, bool isPlayRoundEffect = false, string attachEffectName = null)
    {
        // Only the caller's view is needed, because the endpoint is a tile rather than a
        // character.
        BaseSSCharacterView callerView = null;
        if (caller == "Player")
        {
            callerView = GameViewController.GetInstance().GetPlayerView();
        }
        else
        {
            callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
            if (callerView == null)
            {
                Debug.LogError("PlayWallAnimation callerView is null. caller:" + caller);
            }
        }
        MapView mapView = GameViewController.GetInstance().GetMapView();
        BaseSSCharacterView.eDirection direction = GetAttackDirection(caller, target);
        Vector2 from = callerView.GetPosition();
        // The endpoint is the wall tile's root position, found by row y and column x.
        Vector2 to = mapView.GetTileRootPosition((int)wallIndex.y, (int)wallIndex.x);
        float subtractX = mapView.GetTileRootPosition(0, 1).x - mapView.GetTileRootPosition(0, 0).x;
        if (direction == BaseSSCharacterView.eDirection.Up)
        {
            // The endpoint moves half a tile width, with the opposite sign to the start-point
            // shift in PlayFlyAnimation. For a width of 100 and direction Up, to.y drops by 50.
            to.y = to.y - subtractX / 2;
        }
        else if (direction == BaseSSCharacterView.eDirection.Down)
        {
            to.y = to.y + subtractX / 2;
        }
        else if (direction == BaseSSCharacterView.eDirection.Left)
        {
            to.x = to.x + subtractX / 2;
        }
        else if (direction == BaseSSCharacterView.eDirection.Right)
        {
            to.x = to.x - subtractX / 2;
        }
        bool isShowHitEffect = (!string.IsNullOrEmpty(hitEffectName) && hitEffectName != "None") && !isPlayRoundEffect;
        PlayFlyAnimation(() =>
        {
            if (isShowHitEffect)
            {
                // Unlike the miss and guard sequences, the callback here waits for the hit effect,
                // which is drawn at the adjusted wall point.
                PlayHitEffectAnimation(callback, caller, target, hitEffectName, "Guard", to);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }
        }, target, flyEffectName, flyEffectSpeed, from, to, direction, attachEffectName, !isShowHitEffect);
    }

    // ヒットエフェクト表示
    public void PlayHitEffectAnimation(Action callback, string caller, string target, string prefName, string animName, Vector2 position)
    {
        // A name with no slash is an EffectParentView effect. A name with a slash is a resource
        // path spawned for one second, after which it is destroyed and the callback runs.
        if (prefName.Contains("/") == false)
        {
            string monsterID = caller;
            string floorUniqueID = target;
            // The direction is computed from caller to target and passed as its enum name, so the
            // effect can choose a directional variant.
            BaseSSCharacterView.eDirection direction = GetAttackDirection(monsterID, floorUniqueID);
            EffectParentView parent = GameViewController.GetInstance().GetEffectParentView();
            // The key shares its format with the fly key, so a hit effect using the same prefab
            // and target refers to the same key.
            string hitEffectKey = prefName + "_" + target;
            parent.AddEffect(hitEffectKey, prefName, new Vector3(position.x, position.y));
            // Once the effect's animation ends, the effect is removed and then the callback is
            // invoked.
            parent.PlayEffect(hitEffectKey, animName, true, 1, () =>
            {
                parent.RemoveEffect(hitEffectKey);
                if (callback != null)
                {
                    callback();
                }
            }, direction.ToString(), "Hit");
        }
        else
        {
            float time = 1.0f;
            CreatePrefabObject(prefName, time, target, null, false, callback);
        }
    }

    public void PlayDeadEffectAnimation(Action callback, string target, string effectPath, UnityEngine.Vector2 position)
    {
        // A monster's unique data can name an extra death effect. It spawns with no callback, so
        // it never delays completion.
        GameEnemyStatus targetStatus = GetFloorMonsterStatus(target);
        if (targetStatus != null)
        {
            string skillEffectPath = targetStatus.GetUniqueDataDictionaryStringValue("SKillDeadEffectPath");
            float effectTime = targetStatus.GetUniqueDataDictionaryFloatValue("SKillDeadEffectTime");
            string skillEffectTarget = targetStatus.GetUniqueDataDictionaryStringValue("SKillDeadEffectTarget");
            if (!string.IsNullOrEmpty(skillEffectPath))
            {
                CreatePrefabObject(skillEffectPath, effectTime, skillEffectTarget);
            }
        }

        // The second segment of the split path is taken as the prefab name; for "Prefab/Explosion"
        // that is "Explosion".
        if (effectPath.Contains("Prefab/"))
        {
            EffectParentView parent = GameViewController.GetInstance().GetEffectParentView();
            string deadEffectKey = effectPath + "_" + target;
            string[] pathArray = effectPath.Split('/');
            string prefName = pathArray[1];
            parent.AddEffect(deadEffectKey, prefName, new Vector3(position.x, position.y));
            // The fixed clip "anime_1" plays, and completion goes straight to the callback without
            // removing the effect here.
            parent.PlayEffect(deadEffectKey, "anime_1", true, 1, callback);
        }
        else if (effectPath.Contains("Particles/"))
        {
            // Particle paths become a two-second object, and the callback runs after it is
            // destroyed.
            float time = 2.0f;
            CreatePrefabObject(effectPath, time, target, null, false, callback);
        }
        else
        {
            // Any other path plays nothing and completes at once.
            if (callback != null)
            {
                callback();
            }
        }
    }

    // 効果音付きオブジェクトを作成
    public GameObject CreatePrefabObject(string path, float time, string target = null, string direction = null, bool useUICamera = false, Action callback = null, string range = null, bool ignoreObstacle = false, string subPartsName = null, Vector2? effectPos = null)
    {
        // 対象がプレイヤー以外から
        if (!string.IsNullOrEmpty(target) && target != "Player" && !string.IsNullOrEmpty(range))
        {
            // ターゲットの行動で決めた範囲を取得
            GameBaseStatus[] floorMonsters = GetInstance().GetTargetsStatusAndUpdateInfluence(range, target, false, "All", "Player");
            // These track which object gets the callback and which object is returned, across the
            // ranged targets.
            bool isCallback = false;
            GameObject firstObj = null;
            // Every monster that is not skipped gets an effect, and only the first one carries the
            // callback. When every monster is skipped, the method returns null and the callback
            // never runs.
            foreach (GameBaseStatus monsterStatus in floorMonsters)
            {
                // 障害物以外に出す場合、障害物であればスキップ
                if (ignoreObstacle && monsterStatus.isObstacle)
                {
                    // Obstacles are skipped only when ignoreObstacle is set; otherwise they
                    // receive effects like any other monster.
                    continue;
                }
                Action callback2 = null;
                if (!isCallback)
                {
                    callback2 = callback;
                    isCallback = true;
                }
                // Each effect is anchored to the monster's floorUniqueID, not to the original
                // target ID.
                GameObject createdObj = ExecureCreatePrefabObject(path, time, monsterStatus.floorUniqueID, subPartsName, effectPos, direction, useUICamera, callback2); //職人が用意したエフェクトの向きに表示できるものは表示方向を乗せてあげる
                if (firstObj == null)
                {
                    firstObj = createdObj;
                }
            }
            return firstObj;
        }
        else
        {
            // With no target, a player target, or no range, exactly one object is created and it
            // carries the callback.
            return ExecureCreatePrefabObject(path, time, target, subPartsName, effectPos, direction, useUICamera, callback); //職人が用意したエフェクトの向きに表示できるものは表示方向を乗せてあげる
        }

        return null;
    }

    // 効果音付きオブジェクトを作成
    private GameObject ExecureCreatePrefabObject(string path, float time, string target = null, string subPartsName = null, Vector2? effectPos = null, string direction = null, bool useUICamera = false, Action callback = null)
    {
        // ファイルパスに方向を加える
        if (!string.IsNullOrEmpty(direction) && direction != "None")
        {
            // The direction becomes a suffix: "Effect/Slash" with "Left" loads
            // "Effect/Slash_Left". The values "None" and null are ignored.
            path += "_" + direction;
        }

        GameObject pref = FileUtility.LoadResource(path) as GameObject;
        if (pref == null)
        {
            // On a failed load the callback still runs at once and null is returned, so a chained
            // sequence is not left waiting.
            Debug.LogError("GameState ExecureCreatePrefabObject pref is null. path:" + path);

            if (callback != null)
            {
                callback();
            }
            return null;
        }

        GameObject obj = null;
        // ダメージ数表示などUI上に表示したい場合
        if (!useUICamera)
        {
            // Ordinary effects go on the effect panel; UI-camera effects, such as damage numbers,
            // go on the UI panel.
            obj = NGUITools.AddChild(GameViewController.GetInstance().GetEffectPanel().gameObject, pref);
        }
        else
        {
            obj = NGUITools.AddChild(GameViewController.GetInstance().GetUIPanel().gameObject, pref);
            // Every child is given the root's layer, so the whole hierarchy shares the UI panel's
            // layer.
            Transform[] trans = obj.GetComponentsInChildren<Transform>();
            if (trans != null && trans.Length > 0)
            {
                foreach (Transform tran in trans)
                {
                    if (tran != null && tran.gameObject != obj)
                    {
                        tran.gameObject.layer = obj.layer;
                    }
                }
            }
        }
        obj.SetActive(true);

        if (!string.IsNullOrEmpty(target))
        {
            // Scale is reset before positioning, whatever the prefab's own scale.
            obj.transform.localScale = new Vector3(1, 1, 1);
            if (target == "Player")
            {
                PlayerView playerView = GameViewController.GetInstance().GetPlayerView();
                obj.transform.localPosition = playerView.GetPosition();
                // When the named sub-part is found, the object is reparented to it and zeroed, so
                // it follows that part instead of staying at the character's position.
                Transform childPartsTransform = !string.IsNullOrEmpty(subPartsName) ? GetChildPartsTransformByName(playerView.transform, subPartsName) : null;
                if (childPartsTransform != null)
                {
                    obj.transform.SetParent(childPartsTransform);
                    obj.transform.localPosition = Vector3.zero;
                }
            }
            else if(target.StartsWith(REUSE_EFFECT_TARGET_STR))
            {
                // After the prefix is stripped, the rest of the target is an existing effect's
                // key. Without a matching sub-part the object keeps its default position.
                string effectKey = target.Replace(REUSE_EFFECT_TARGET_STR, string.Empty);
                EffectView effectView = GameViewController.GetInstance().GetEffectParentView().GetEffectView(effectKey);
                if(effectView != null)
                {
                    Transform childPartsTransform = !string.IsNullOrEmpty(subPartsName) ? GetChildPartsTransformByName(effectView.transform, subPartsName) : null;
                    if (childPartsTransform != null)
                    {
                        obj.transform.SetParent(childPartsTransform);
                        obj.transform.localPosition = Vector3.zero;
                    }
                }
            }
            else
            {
                // A missing monster view leaves the object wherever AddChild placed it.
                MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
                if (monsterView != null)
                {
                    obj.transform.localPosition = monsterView.GetPosition();
                    Transform childPartsTransform = !string.IsNullOrEmpty(subPartsName) ? GetChildPartsTransformByName(monsterView.transform, subPartsName) : null;
                    if (childPartsTransform != null)
                    {
                        obj.transform.SetParent(childPartsTransform);
                        obj.transform.localPosition = Vector3.zero;
                    }
                }
            }
        }
        // An explicit position overrides all the placement above, including any sub-part
        // parenting, and reparents the object to the effect parent.
        if (effectPos != null)
        {
            EffectParentView parent = GameViewController.GetInstance().GetEffectParentView();
            obj.transform.SetParent(parent.transform);
            obj.transform.localPosition = new Vector3(((Vector2)effectPos).x, ((Vector2)effectPos).y, 0);
        }
        obj.SetActive(true);

        ParticleSystem[] particleSystemArray = obj.GetComponentsInChildren<ParticleSystem>();
        if (particleSystemArray != null)
        {
            foreach (ParticleSystem partSystem in particleSystemArray)
            {
                // Each particle renderer gets its own material copy with a render queue of 3200,
                // so the change affects only this object.
                Material mat = new Material(partSystem.GetComponent<Renderer>().material);
                mat.renderQueue = 3200;
                partSystem.GetComponent<Renderer>().material = mat;
            }
        }

        // With a time of zero or less, the object is never destroyed here and this method never
        // invokes the callback.
        if (time > 0)
        {
            StartCoroutine(RemovePrefabObject(obj, time, callback));
        }
        return obj;
    }

    /// <summary>
    /// This searches depth-first, checking each child before its descendants. It returns the first
    /// child whose name contains the text (so "Head" matches "HeadTop"), never checks the root
    /// itself, and returns null when nothing matches.
    /// </summary>
    public Transform GetChildPartsTransformByName(Transform rootTransform, string partsName)
    {
        foreach (Transform child in rootTransform)
        {
            if (child.name.Contains(partsName))
            {
                return child;
            }

            Transform enemyPartsTransformP1 = GetChildPartsTransformByName(child, partsName);
            if (enemyPartsTransformP1 != null)
            {
                return enemyPartsTransformP1;
            }
        }
        return null;
    }

    // プレハブを削除
    private IEnumerator RemovePrefabObject(GameObject obj, float time, Action callback = null)
    {
        // WaitForSeconds counts scaled time, so a paused time scale delays removal. Destruction
        // happens before the callback runs.
        yield return new WaitForSeconds(time);
        // ゲームオブジェクトを削除
        Destroy(obj);
        obj = null;
        if (callback != null)
        {
            callback();
        }
    }

    // プレイヤーの移動する方向を取得
    public BaseSSCharacterView.eDirection GetPlayerMoveDirection()
    {
        // The current drag cell is compared with the next one. A null path gives Right, and being
        // at or past the last cell gives Down.
        if (currentDragIndexArray != null)
        {
            int nextNo = _currentPlayerDragColum + 1;
            if (currentDragIndexArray.Length <= nextNo)
            {
                return BaseSSCharacterView.eDirection.Down;
            }
            else
            {
                Vector2 mySubjectTo = currentDragIndexArray[_currentPlayerDragColum];
                Vector2 nextSubjectTo = currentDragIndexArray[nextNo];
                // A vertical change wins: (2,3) to (2,2) is Up. When x grows, or the cell does not
                // change, the method falls through to Right.
                if (mySubjectTo.y > nextSubjectTo.y)
                {
                    return BaseSSCharacterView.eDirection.Up;
                }
                else if (mySubjectTo.y < nextSubjectTo.y)
                {
                    return BaseSSCharacterView.eDirection.Down;
                }
                else if (mySubjectTo.x > nextSubjectTo.x)
                {
                    return BaseSSCharacterView.eDirection.Left;
                }
            }
        }
        return BaseSSCharacterView.eDirection.Right;
    }

    /// <summary>
    /// Mirrors GetPlayerMoveDirection with each result flipped. The exception is the end of the
    /// path, which still returns Down; a null path gives Left.
    /// </summary>
    public BaseSSCharacterView.eDirection GetPlayerReverseMoveDirection()
    {
        if (currentDragIndexArray != null)
        {
            int nextNo = _currentPlayerDragColum + 1;
            if (currentDragIndexArray.Length <= nextNo)
            {
                return BaseSSCharacterView.eDirection.Down;
            }
            else
            {
                Vector2 mySubjectTo = currentDragIndexArray[_currentPlayerDragColum];
                Vector2 nextSubjectTo = currentDragIndexArray[nextNo];
                if (mySubjectTo.y > nextSubjectTo.y)
                {
                    return BaseSSCharacterView.eDirection.Down;
                }
                else if (mySubjectTo.y < nextSubjectTo.y)
                {
                    return BaseSSCharacterView.eDirection.Up;
                }
                else if (mySubjectTo.x > nextSubjectTo.x)
                {
                    return BaseSSCharacterView.eDirection.Right;
                }
            }
        }
        return BaseSSCharacterView.eDirection.Left;
    }

    // 座標を調べて攻撃方向を取得
    public BaseSSCharacterView.eDirection GetAttackDirection(string caller, string target)
    {
        // None is returned when there is no drag path, when caller and target are the same, or
        // when either cell cannot be resolved.
        BaseSSCharacterView.eDirection dir = BaseSSCharacterView.eDirection.None;
        if (currentDragIndexArray != null)
        {
            if (caller != target)
            {
                // The value -1 marks an unresolved cell; it fails the range check below.
                Vector2 callerSubject = new Vector2(-1, -1);
                Vector2 TargetSubject = new Vector2(-1, -1);
                if (caller == "Player")
                {
                    callerSubject = currentDragIndexArray[_currentPlayerDragColum];
                }
                else
                {
                    GameEnemyStatus callerStatus = GetFloorMonsterStatus(caller);
                    if (callerStatus != null)
                    {
                        callerSubject = callerStatus.GetCurrentIndex();
                    }
                }
                if (target == "Player")
                {
                    TargetSubject = currentDragIndexArray[_currentPlayerDragColum];
                }
                else
                {
                    GameEnemyStatus targetStatus = GetFloorMonsterStatus(target);
                    if (targetStatus != null)
                    {
                        TargetSubject = targetStatus.GetCurrentIndex();
                        TileInfo tileInfo = currentMapData[(int)TargetSubject.y, (int)TargetSubject.x];
                        // For a monster on a big-monster tile, the target cell becomes the
                        // player's next path cell, as long as a next cell exists.
                        if (tileInfo.bigMonsterID >= 0 && _currentPlayerDragColum + 1 < currentDragIndexArray.Length)
                        {
                            // 2ワイドキャラの場合は次の座標を↑にすれば正しい方向が返る
                            TargetSubject = currentDragIndexArray[_currentPlayerDragColum + 1];
                        }
                    }
                }
                // Vertical difference takes priority: caller (1,4) against target (3,2) gives Up
                // even though x differs.
                if (callerSubject.x >= 0 && callerSubject.y >= 0 && TargetSubject.x >= 0 && TargetSubject.y >= 0)
                {
                    if (callerSubject.y > TargetSubject.y)
                    {
                        dir = BaseSSCharacterView.eDirection.Up;
                    }
                    else if (callerSubject.y < TargetSubject.y)
                    {
                        dir = BaseSSCharacterView.eDirection.Down;
                    }
                    else if (callerSubject.x > TargetSubject.x)
                    {
                        dir = BaseSSCharacterView.eDirection.Left;
                    }
                    else if (callerSubject.x < TargetSubject.x)
                    {
                        dir = BaseSSCharacterView.eDirection.Right;
                    }
                }
            }
        }
        return dir;
    }

    /// <summary>
    /// Resolves the caller the same way as GetAttackDirection, then compares it with a raw grid
    /// index; a null drag path gives None.
    /// </summary>
    public BaseSSCharacterView.eDirection GetTargetIndexDirection(string caller, Vector2 targetIndex)
    {
        BaseSSCharacterView.eDirection dir = BaseSSCharacterView.eDirection.None;
        if (currentDragIndexArray != null)
        {
            Vector2 callerSubject = new Vector2(-1, -1);
            if (caller == "Player")
            {
                callerSubject = currentDragIndexArray[_currentPlayerDragColum];
            }
            else
            {
                GameEnemyStatus callerStatus = GetFloorMonsterStatus(caller);
                if (callerStatus != null)
                {
                    callerSubject = callerStatus.GetCurrentIndex();
                }
            }
            dir = GetIndexDirection(callerSubject, targetIndex);
        }
        return dir;
    }

    // 座標を調べて攻撃方向を取得
    public BaseSSCharacterView.eDirection GetIndexDirection(Vector2 callerIndex, Vector2 targetIndex)
    {
        // Any negative coordinate gives None, and so do identical indices. Otherwise the y axis
        // decides before the x axis.
        BaseSSCharacterView.eDirection dir = BaseSSCharacterView.eDirection.None;
        if (callerIndex.x >= 0 && callerIndex.y >= 0 && targetIndex.x >= 0 && targetIndex.y >= 0)
        {
            if (callerIndex.y > targetIndex.y)
            {
                dir = BaseSSCharacterView.eDirection.Up;
            }
            else if (callerIndex.y < targetIndex.y)
            {
                dir = BaseSSCharacterView.eDirection.Down;
            }
            else if (callerIndex.x > targetIndex.x)
            {
                dir = BaseSSCharacterView.eDirection.Left;
            }
            else if (callerIndex.x < targetIndex.x)
            {
                dir = BaseSSCharacterView.eDirection.Right;
            }
        }
        return dir;
    }

    public void ReplaceMapObject(Vector2 objectIndex1, Vector2 objectIndex2, bool animation, Action callback, iTween.EaseType easeType = iTween.EaseType.easeOutCubic, float time = 0.2f, bool isRotate = false)
    {
        // Both tiles' types and objects are read before either move starts, so each move carries
        // its tile's original contents.
        TileInfo tileInfo1 = currentMapData[(int)objectIndex1.y, (int)objectIndex1.x];
        TileInfo.eType type1 = tileInfo1.type;
        TileObjectInfo objectInfo1 = tileInfo1.objectInfo;


        TileInfo tileInfo2 = currentMapData[(int)objectIndex2.y, (int)objectIndex2.x];
        TileInfo.eType type2 = tileInfo2.type;
        TileObjectInfo objectInfo2 = tileInfo2.objectInfo;

        // Only the first move receives the callback. The second move shares the same ease and
        // time, but the callback does not wait for it.
        MoveToObject(objectIndex1, objectIndex2, objectInfo1, type1, animation, () =>
        {
            if (callback != null)
            {
                callback();
            }
        }, easeType, time, isRotate);

        MoveToObject(objectIndex2, objectIndex1, objectInfo2, type2, animation, null, easeType, time, isRotate);
    }
}
