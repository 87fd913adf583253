/*
 * Plays the on-screen side of status-effect turn results for the player and floor monsters:
 * stop-action loops, slip damage, gradual healing, the drunk-to-sleep change, per-turn updates and
 * releases. Each entry point takes a dictionary keyed by target ID, where the key "Player" selects
 * the player and any other key is looked up as a floor monster. The coroutines first wait until
 * the item description closes, then start their effects. If anything played they wait the battle
 * wait time, and then they invoke the callback. Release handling leaves message text in fields
 * that the later text-request methods show and clear, and it returns a delay for
 * DelayCompleteRemovePhaseChangeEffect.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameState : StateMachine
{
    #region Private Functions
    /// <summary>状態異常による行動不能演出の再生</summary>
    private System.Collections.IEnumerator PlayStopAction(Dictionary<string, UpdatePhaseChangeResult> results, System.Action callback, bool skipStopAnimation)
    {
        // アイテム説明の表示中は待つ
        while(isShowItemDescription)
        {
            // Checks again roughly once per frame until the item description closes, so no effect
            // starts underneath it. The same wait opens every coroutine in this group.
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Set only when an animation or shake actually starts here. It alone decides whether the
        // coroutine pauses before invoking the callback.
        bool isPlay = false;

        // 状態異常発生時は結果情報を渡してもらう
        if (results != null && !skipStopAnimation)
        {
            // When skipStopAnimation is true the whole loop is skipped, including the loop sound
            // request at the end of each iteration, and the callback runs with no wait.
            foreach (var target in results.Keys)
            {
                PhaseChangeMasterData phaseData = null;

                // プレイヤーキャラクター
                if (target == "Player")
                {
                    GamePlayerStatus playerStatus = GetPlayer().status;
                    // Non-null only while a stop-action phase change applies to the player. It is
                    // kept until the end of the iteration to request the loop sound.
                    phaseData = playerStatus.GetStopAction();

                    // アニメーション名はループ設定になっている必要がある
                    var animName = playerStatus.GetStopActionAnimName();
                    var isLoop = playerStatus.IsLoopStopActionAnimation();
                    if (!string.IsNullOrEmpty(animName))
                    {
                        if (isLoop)
                        {
                            // Enum.Parse needs the stored name to match a PlayerView.eAnim member
                            // exactly, otherwise it throws. Names flagged as non-loop are skipped
                            // entirely, so only loop clips are replayed here.
                            PlayerView.eAnim anim = (PlayerView.eAnim)System.Enum.Parse(typeof(PlayerView.eAnim), animName);
                            // The clip is replayed only when the current clip differs, so a loop
                            // that is already running is not restarted every turn and does not
                            // count as played.
                            if (anim != GameViewController.GetInstance().GetPlayerView().GetCurrentAnim())
                            {
                                GameViewController.GetInstance().GetPlayerView().PlayAnimation(anim);
                                isPlay = true;
                            }
                        }
                    }


                    // 鋼化状態の残りターン数を取得
                    // ユーザーの残りターンが5以下の場合プレイヤー画像を震わせる
                    if (playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
                    {
                        // Iron shaking begins only in the last five remaining turns. Earlier turns
                        // play nothing from this block.
                        int Remainturncount = playerStatus.GetCurrentRemainingPhaseChangeTurn(PhaseChangeMasterData.ePhaseChange.Iron);
                        if (Remainturncount <= 5)
                        {
                            float rate = 0f;
                            float range_width = 0f;
                            // Worked shake widths: 5 turns gives rate 0 and width 0, 4 gives about
                            // 1.67, 3 about 3.33 and 2 gives 5. A count of 1 or fewer takes the
                            // else branch and shakes hardest at 15.
                            if (Remainturncount > 1 && Remainturncount <= 5)
                            {
                                // 残りターン動揺度をコマ量で算出
                                rate = 1f - (Remainturncount - 2) / 3f;
                                range_width = 5f * rate;
                            }
                            else
                            {
                                range_width = 15f;
                            }
                            // The shake lasts the battle wait time. isPlay is set even when the
                            // width is 0 at five remaining turns, so the coroutine still waits.
                            GameViewController.GetInstance().GetPlayerView().PlayShakeSpriteAnimation(range_width, 0f, _currentBattleWaitTime);
                            isPlay = true;
                        }
                    }
                }
                // 敵
                else
                {
                    // A key with no matching floor monster is skipped. phaseData then stays null,
                    // so no loop sound is requested for it either.
                    GameEnemyStatus status = GetFloorMonsterStatus(target);
                    if (status != null)
                    {
                        MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
                        
                        phaseData = status.GetStopAction();

                        // アニメーション名はループ設定になっている必要がある
                        var animName = status.GetStopActionAnimName();
                        var isLoop = status.IsLoopStopActionAnimation();
                        if (!string.IsNullOrEmpty(animName))
                        {
                            if (isLoop)
                            {
                                // Same rule as the player branch: the name must exist in
                                // MonsterView.eAnim or Enum.Parse throws, and a clip already
                                // running is left alone.
                                MonsterView.eAnim anim = (MonsterView.eAnim)System.Enum.Parse(typeof(MonsterView.eAnim), animName);
                                if (anim != view.GetCurrentAnim())
                                {
                                    view.PlayAnimation(anim);
                                    isPlay = true;
                                }
                            }
                        }


                        // 鋼化状態の残りターン数を取得
                        // 敵の残りターンが5以下の場合敵画像を震わせる
                        if (status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
                        {
                            // Same width mapping as for the player: remaining turns 2 to 5 scale
                            // linearly from 5 down to 0, and 1 or fewer uses 15.
                            int Remainturncount = status.GetCurrentRemainingPhaseChangeTurn(PhaseChangeMasterData.ePhaseChange.Iron);
                            if (Remainturncount <= 5)
                            {
                                float rate = 0f;
                                float range_width = 0f;
                                if (Remainturncount > 1 && Remainturncount <= 5)
                                {
                                    // 残りターン動揺度をコマ量で算出
                                    rate = 1f - (Remainturncount - 2) / 3f;
                                    range_width = 5f * rate;
                                }
                                else
                                {
                                    range_width = 15f;
                                }
                                view.PlayShakeSpriteAnimation(range_width, 0f, _currentBattleWaitTime);
                                isPlay = true;
                            }
                        }
                    }
                }

                // Requested for each target separately, and also when its loop animation was
                // already running, so the sound request does not depend on isPlay.
                if (phaseData != null)
                {
                    // ループサウンド再生リクエスト
                    PlayLoopSERequest(target, phaseData);
                }
            }
        }

        if (isPlay)
        {
            // A single wait covers all targets, because each animation above was started without
            // waiting.
            float time = currentBattleWaitTime;
            yield return new WaitForSeconds(time);
        }

        // The callback is optional. It runs after the wait, or immediately if nothing new played.
        if (callback != null)
        {
            callback.Invoke();
        }
    }
    /// <summary>スリップダメージの再生</summary>
    private System.Collections.IEnumerator PlaySlipDamageAction(Dictionary<string, UpdatePhaseChangeResult> results, System.Action callback)
    {
        // アイテム説明の表示中は待つ
        while (isShowItemDescription)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Becomes true once any target actually shows damage. Zero or negative damage shows
        // nothing for that target.
        bool isPlay = false;
        // Shared by all targets and captured by the closure handed to AddSlipDamage. After its
        // fixed wait, the coroutine blocks until that closure clears the flag.
        bool beatEventRequest = false;

        if (results != null)
        {
            foreach (var target in results.Keys)
            {
                if (target == "Player")
                {
                    GamePlayerStatus playerStatus = GetPlayer().status;
                    // By this point the damage has already been subtracted from the status. The HP
                    // bar is therefore animated from a reconstructed old value.
                    int damage = results[target].damage;
                    if (damage > 0)
                    {
                        isPlay = true;

                        // ダメージ表示
                        PlayerView view = GameViewController.GetInstance().GetPlayerView();
                        Vector2 pos = view.GetPosition();
                        GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(damage, pos);

                        // ダメージアニメーション再生
                        GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Damage);

                        // HP更新
                        int currentHP = playerStatus.currentHP + damage;
                        // Example: currentHP 30 after 12 slip damage animates the bar from 42 down
                        // to 30.
                        int nextHP = playerStatus.currentHP;
                        view.UpdateHPInfo(currentHP, nextHP, true, true, _currentBattleWaitTime);

                        // ダメージSE再生
                        if (!string.IsNullOrEmpty(results[target].slipDamageSEName)) {
                            // The sound name comes from the result itself. An empty name plays no
                            // sound, but the number and the animation still show.
                            DRAudioManager.GetInstance().PlaySE(results[target].slipDamageSEName);
                        }

                        // ステータスウインドウの表示値を更新
                        UpdateStatusUIWindow();
                    }
                }
                else
                {
                    // Results for monsters that can no longer be found are ignored.
                    GameEnemyStatus status = GetFloorMonsterStatus(target);
                    if (status != null)
                    {
                        int damage = results[target].damage;
                        if (damage > 0)
                        {
                            isPlay = true;

                            // ダメージ表示
                            MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
                            Vector2 pos = view.GetPosition();
                            GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(damage, pos);

                            // ダメージSE再生
                            if (!string.IsNullOrEmpty(results[target].slipDamageSEName))
                            {
                                DRAudioManager.GetInstance().PlaySE(results[target].slipDamageSEName);
                            }

                            // 死亡時スキルの確認
                            string onDeadSkillName = null;
                            // Without an active drag array the column falls back to 0 when the
                            // replacement animations are picked.
                            int dragColum = currentDragIndexArray == null ? 0 : _currentPlayerDragColum; 

                            // ダメージアニメーション
                            MonsterView.eAnim damageAnim = status == null ? MonsterView.eAnim.Damage : status.GetReplaceDamageAnimation(MonsterView.eAnim.Damage, dragColum);

                            // Death is judged from the already-reduced HP. Experience is added to
                            // _acquiredPlayerExp and the beat bonus is applied at once, before any
                            // death animation runs.
                            if (status.IsDead())
                            {
                                // 死亡
                                onDeadSkillName = status.GetOnDeadSkillName();
                                // プレイヤー経験値計算
                                int beatExp = player.status.CalculateExp(status.beatExp);
                                // 取得経験値を合計する
                                _acquiredPlayerExp += beatExp;
                                // 撃破ボーナスステータスを加算する
                                player.AddBeatMonsterBonus(status.beatExp);
                                //死亡アニメーション
                                MonsterView.eAnim dieAnim = status == null ? MonsterView.eAnim.Die : status.GetReplaceDieAnimation(MonsterView.eAnim.Die, dragColum);
                                // A floor with the Bug die pattern overrides any replacement die
                                // animation with DieBug.
                                dieAnim = currentFloorDiePattern == DungeonsMasterData.eDieAnim.Bug ? MonsterView.eAnim.DieBug : dieAnim;
                                // アニメーション再生
                                MonsterView.eAnim anim = string.IsNullOrEmpty(onDeadSkillName) && string.IsNullOrEmpty(status.beatEventID) ? dieAnim : damageAnim;
                                // The die clip plays only when the monster has neither an on-death
                                // skill nor a beat event. Otherwise only the damage clip plays
                                // here.
                                view.PlayAnimation(anim);
                                // すべての状態異常演出を非表示にする(HP0なので)
                                view.RemoveAllPhaseChangeAnimation(true);
                                // A dead monster also loses its character effect and rotate effect
                                // in the same step, so no phase visuals remain on a body at 0 HP.
                                view.RemoveCharaEffect();
                                // 状態異常の回転エフェクト
                                view.RemoveRotateEffect();
                            }
                            else
                            {
                                // 生存している
                                // ダメージアニメーション再生
                                view.PlayAnimation(damageAnim);
                            }

                            // HP更新
                            int currentHP = status.currentHP + damage;
                            // The same reconstruction as for the player: the bar runs from the
                            // pre-damage HP to the current HP.
                            int nextHP = status.currentHP;

                            var id = status.beatEventID;
                            if (!string.IsNullOrEmpty(id)) {
                                // Nothing resets the flag between targets. Once any monster has a
                                // beat event, every later damaged monster in this loop also
                                // receives the clearing closure.
                                beatEventRequest = true;
                            }
                            if (beatEventRequest) {
                                // The flag is cleared by whichever kill callback runs first, which
                                // releases the wait at the end of the coroutine.
                                System.Action act = () => {
                                    beatEventRequest = false;
                                };
                                AddSlipDamage(currentHP, nextHP, status, view, pos, act, onDeadSkillName);
                            }
                            else {
                                AddSlipDamage(currentHP, nextHP, status, view, pos, null, onDeadSkillName);
                            }
                            
                        }
                    }
                }
            }
        }

        if (isPlay)
        {
            // Five frames are added to the battle wait. For example, a wait of 0.5 s at 60 fps
            // gives about 0.583 s.
            float time = _currentBattleWaitTime + (Time.deltaTime * 5f);
            yield return new WaitForSeconds(time);
        }

        // Reached only after the fixed wait. It holds back the callback until UpdateKilledMonster
        // has finished for a monster that carries a beat event.
        while (beatEventRequest) {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        if (callback != null)
        {
            callback.Invoke();
        }
    }
    /// <summary>
    /// Starts the enemy HP bar animation and passes the monster to UpdateKilledMonster when the bar
    /// finishes. The monster is counted in targetsDamageAnimationCount until that handling calls
    /// back.
    /// </summary>
    void AddSlipDamage(int currentHP, int nextHP, GameEnemyStatus status, MonsterView view, Vector2 pos, System.Action callback, string onDeadSkillName) {

        //撃破時エフェクト
        PlayDeadEffectAnimation(null, status.floorMonsterID, status.deadEffectPass, view.GetPosition());

        // beatExp and beatEventID are read now and captured in the closures, so the kill handling
        // gets the values as they were when the damage played.
        int beatExp = status.beatExp;
        string beatEventID = status.beatEventID;
        float waitTime = _currentBattleWaitTime;

        // Incremented before the animation starts and decremented only inside
        // UpdateKilledMonster's callback. The counter therefore stays raised until this monster's
        // kill check completes.
        targetsDamageAnimationCount++;
        view.UpdateHPInfo(currentHP, nextHP, true, true, waitTime, () => {
            UpdateKilledMonster(status, pos, beatExp, beatEventID, () => {
                targetsDamageAnimationCount--;
                if (callback != null) {
                    callback.Invoke();
                }

            }, onDeadSkillName);
        });
    }
    /// <summary>継続回復の再生</summary>
    private System.Collections.IEnumerator PlayRecoveryGraduallyAction(Dictionary<string, UpdatePhaseChangeResult> results, System.Action callback)
    {
        // アイテム説明の表示中は待つ
        while (isShowItemDescription)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        bool isPlay = false;

        // リプレイスエフェクト確認
        System.Func<GameBaseStatus, string, string> replaceAnimName =
            (status, currentAnimName) =>
            {
                // A status-specific unique value overrides the animation name, whatever the name's
                // source. When that value is missing or empty, the name passed in is kept.
                string effectName = status.GetUniqueDataDictionaryStringValue("ReplaceRecoveryGraduallyAnim");

                if (!string.IsNullOrEmpty(effectName))
                {
                    return effectName;
                }
                else
                {
                    return currentAnimName;
                }
            };

        if (results != null)
        {
            foreach (var target in results.Keys)
            {
                if (target == "Player")
                {
                    GamePlayerStatus playerStatus = GetPlayer().status;
                    int heal = results[target].heal;
                    if (heal > 0)
                    {
                        // Only a positive heal shows anything. Zero leaves this target silent.
                        isPlay = true;

                        // 回復表示
                        PlayerView view = GameViewController.GetInstance().GetPlayerView();
                        Vector2 pos = view.GetPosition();
                        // The shared damage display is given the negated amount so that it shows a
                        // heal.
                        GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(-heal, pos);

                        // 回復エフェクト再生

                        // 状態異常マスタデータから回復エフェクトを取得する
                        string prefName = "Effect_01";
                        // These defaults are used when the result carries no effect names. The
                        // prefab and the animation name can each be overridden separately.
                        string animName = "Heal";
                        if (!string.IsNullOrEmpty(results[target].healOriginalEffectPrefName))
                        {
                            prefName = results[target].healOriginalEffectPrefName;
                        }
                        if (!string.IsNullOrEmpty(results[target].healOriginalEffectAnimName))
                        {
                            animName = results[target].healOriginalEffectAnimName;
                        }
                        // リプレイスエフェクト再生
                        animName = replaceAnimName(playerStatus, animName);
                        // The replacement check runs last, so a status override wins over both the
                        // default and the result's own effect name.
                        GameSkillFunctions.GetInstance().PlaySingleTargetEffect("Player", prefName, animName);

                        // 回復SE
                        DRAudioManager.GetInstance().PlaySE("dungeon_heal");

                        // HP更新
                        int currentHP = playerStatus.currentHP - heal;
                        // The heal has already been added, so the bar rises from the old value.
                        // For example, currentHP 50 after an 8 heal animates 42 to 50. The third
                        // argument is false here, where the damage calls pass true.
                        int nextHP = playerStatus.currentHP;
                        view.UpdateHPInfo(currentHP, nextHP, false, true, _currentBattleWaitTime);

                        // ステータスウインドウの表示値を更新
                        UpdateStatusUIWindow();
                    }
                }
                else
                {
                    GameEnemyStatus status = GetFloorMonsterStatus(target);
                    if (status != null)
                    {
                        int heal = results[target].heal;
                        if (heal > 0)
                        {
                            isPlay = true;

                            // 回復表示
                            MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
                            Vector2 pos = view.GetPosition();
                            GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(-heal, pos);

                            // 回復エフェクト再生

                            // 拡張状態により再生エフェクトを変更する必要がある為
                            // 状態異常マスタデータから回復エフェクトを取得する
                            string prefName = "Effect_01";
                            string animName = "Heal";
                            // 状態異常情報を取得する
                            BasePhaseChangeInfo recoveryGraduallyinfo = status.FindPhaseChangeInfo(PhaseChangeMasterData.ePhaseChange.RecoveryGradually);
                            // For enemies the effect names come from the monster's
                            // RecoveryGradually phase master, not from the result. Only null is
                            // tested, so an empty string still replaces the default.
                            if (recoveryGraduallyinfo != null && recoveryGraduallyinfo.master.effectPrefName != null)
                            {
                                prefName = recoveryGraduallyinfo.master.effectPrefName;
                            }
                            if (recoveryGraduallyinfo != null && recoveryGraduallyinfo.master.effectAnimName != null)
                            {
                                animName = recoveryGraduallyinfo.master.effectAnimName;
                            }
                            // リプレイスエフェクト再生
                            animName = replaceAnimName(status, animName);
                            // Enemy effects are addressed by the monster's floorUniqueID.
                            GameSkillFunctions.GetInstance().PlaySingleTargetEffect(status.floorUniqueID, prefName, animName);

                            // 回復SE
                            DRAudioManager.GetInstance().PlaySE("dungeon_heal");

                            // HP更新
                            int currentHP = status.currentHP - heal;
                            int nextHP = status.currentHP;
                            view.UpdateHPInfo(currentHP, nextHP, false, true, _currentBattleWaitTime);
                        }
                    }
                }
            }
        }

        if (isPlay)
        {
            // Same timing as slip damage: the battle wait plus five frames, and only when some
            // target was healed.
            float time = _currentBattleWaitTime + (Time.deltaTime * 5f);
            yield return new WaitForSeconds(time);
        }

        if (callback != null)
        {
            callback.Invoke();
        }
    }
    /// <summary>戦闘中の変身状態再生</summary>
    private System.Collections.IEnumerator PlayTransformPhaseAction(Dictionary<string, UpdatePhaseChangeResult> results, System.Action callback)
    {
        // アイテム説明の表示中は待つ
        while (isShowItemDescription)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        if (results != null)
        {
            // The Drunk master's probability is the chance that each drunk target falls asleep.
            PhaseChangeMasterData drunkPhaseData = PhaseChangeMasterManager.GetInstance().GetMasterData(PhaseChangeMasterData.ePhaseChange.Drunk);
            PhaseChangeMasterData sleepPhaseData = PhaseChangeMasterManager.GetInstance().GetMasterData(PhaseChangeMasterData.ePhaseChange.DeepSleep);

            foreach (var target in results.Keys)
            {
                // Only targets whose result has isDrunk set take part, and each one gets its own
                // roll.
                if (!results[target].isDrunk)
                {
                    continue;
                }
                
                // 確率で居眠りダウン状態になるかどうか決める
                bool isSleep = GameSkillFunctions.GetInstance().IsExeRandom(drunkPhaseData.probability);
                if (isSleep)
                {
                    if (target == "Player")
                    {
                        // ダイアログ表示
                        bool isDialogClose = false;
                        // Only the player gets a dialog. The coroutine waits until the dialog
                        // closes before changing any phase.
                        string[] texts = new string[] { LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_Drunk_001") };
                        GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 2f, () => {

                            isDialogClose = true;
                        });

                        while(!isDialogClose)
                        {
                            yield return new WaitForSeconds(Time.deltaTime);
                        }
                    }

                    // ちゃんと酔っ払い状態解除してから登録する
                    RemovePhaseChange(target, PhaseChangeMasterData.ePhaseChange.Drunk);

                    // 居眠り状態へ変更
                    PhaseChangeMasterData phaseData = PhaseChangeMasterManager.GetInstance().GetMasterData(PhaseChangeMasterData.ePhaseChange.DeepSleep);
                    // Drunk is removed before DeepSleep is added. The target is passed as both the
                    // source and the receiver of the new phase.
                    AddPhaseChange(target, target, phaseData);

                    // The pause is applied once for each target that falls asleep, so several
                    // sleepers add their waits together.
                    yield return new WaitForSeconds(WARP_FADEIN_TIME);
                }
            }
        }

        // When no target was drunk, or no roll succeeded, the callback runs right after the
        // item-description wait.
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    #region status performance update Functions
    /// <summary>状態異常による演出の更新</summary>
    private void UpdatePhaseChangeEffect(Dictionary<string, UpdatePhaseChangeResult> results)
    {
        // This method is not a coroutine. Every update starts immediately and nothing here waits.
        if (results != null)
        {
            foreach (var target in results.Keys)
            {
                GameBaseStatus status = null;
                BaseSSCharacterView charaView = null;

                // プレイヤーキャラクター
                if (target == "Player")
                {
                    status = player.status;
                    charaView = GameViewController.GetInstance().GetPlayerView();
                }
                // 敵
                else
                {
                    status = GetFloorMonsterStatus(target);
                    if (status != null)
                    {
                        charaView = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorUniqueID);
                    }
                }

                if (status != null && charaView != null)
                {
                    UpdatePhaseChangeResult res = results[target];
                    // The two arrays are parallel: index i pairs a phase change with its turn
                    // count. Both must be non-null, non-empty and of equal length, otherwise
                    // nothing plays for this target.
                    if (res.updatePhaseChangeArray != null && res.updatePhaseChangeTurnArray != null
                        && res.updatePhaseChangeArray.Length > 0 && res.updatePhaseChangeTurnArray.Length > 0
                        && res.updatePhaseChangeArray.Length == res.updatePhaseChangeTurnArray.Length
                        )
                    {
                        for (int i = 0; i < res.updatePhaseChangeArray.Length; i++)
                        {
                            // Checked for each entry, so a target that is already dead receives no
                            // updates at all.
                            if (!status.IsDead())
                            {
                                PhaseChangeMasterData.eType type = res.updatePhaseChangeArray[i].type;
                                int turn = res.updatePhaseChangeTurnArray[i];
                                PhaseChangeMasterData.ePhaseChange phase = res.updatePhaseChangeArray[i].phaseChange;
                                // The view receives the type, the remaining turns and the phase,
                                // so it can refresh the icon or animation for that phase.
                                charaView.UpdatePhaseChangeAnimation(type, turn, phase);

                                // テキスト表示
                                ExecUpdatePhaseChangeText(res.updatePhaseChangeArray[i], status);

                                // SE
                                ExecUpdatePhaseChangeSE(res.updatePhaseChangeArray[i]);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>状態異常更新時のテキスト表示</summary>
    private void ExecUpdatePhaseChangeText(PhaseChangeMasterData phaseChange, GameBaseStatus status)
    {
        string effectText = phaseChange.updateText;
        // An empty updateText shows nothing. When a small message window is already open for this
        // target, the new text is dropped, not queued.
        if (!string.IsNullOrEmpty(effectText))
        {
            // 他のテキスト表示中は再生しない
            if (!DialogController.GetInstance().IsSmallMessageWindowOpen(status.floorUniqueID))
            {
                // The text is shown for PLAYER_ATTACK_RATE seconds at the target's floorUniqueID.
                float intervalTime = PLAYER_ATTACK_RATE;
                GameSkillFunctions.GetInstance().ShowSmallMessageWindow(effectText, status.floorUniqueID, intervalTime, true, 0f);
            }
        }
    }

    /// <summary>状態異常更新時のSE</summary>
    private void ExecUpdatePhaseChangeSE(PhaseChangeMasterData phaseChange)
    {
        // An empty updateSEName plays no sound.
        string updateSEName = phaseChange.updateSEName;
        if (!string.IsNullOrEmpty(updateSEName))
        {
            DRAudioManager.GetInstance().PlaySE(updateSEName);
        }
    }
    #endregion status performance update Functions

    #region status performance remove Functions
    /// <summary>状態異常の解除</summary>
    private float RemovePhaseChangeEffect(Dictionary<string, UpdatePhaseChangeResult> results)
    {
        // Stays 0 unless a Sleep or DeepSleep release plays the wake-up effect, which sets it to
        // 0.75. It is assigned, not added, so several wake-ups still give 0.75.
        float delay = 0;

        if (results != null)
        {
            foreach (var target in results.Keys)
            {
                PhaseChangeMasterData stopData = null;

                // プレイヤーキャラクター
                if (target == "Player")
                {
                    GamePlayerStatus status = GetPlayer().status;
                    PlayerView view = GameViewController.GetInstance().GetPlayerView();

                    UpdatePhaseChangeResult result = results[target];
                    // releasePhaseChangeArray is read without a null check, so results passed here
                    // must carry an array, even an empty one.
                    if (result.releasePhaseChangeArray.Length > 0)
                    {
                        foreach (var releasePhaseChange in result.releasePhaseChangeArray)
                        {
                            GameViewController.GetInstance().GetPlayerView().RemovePhaseChangeAnimation(releasePhaseChange.type, false, false, releasePhaseChange.phaseChange.ToString());
                            // Releasing Falcon turns off the quick idle and restarts the default
                            // animation.
                            if(releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.Falcon)
                            {
                                GameViewController.GetInstance().GetPlayerView().SetQuickIdleAnimation(false);
                                GameViewController.GetInstance().GetPlayerView().PlayDefaultAnimation(true);
                            }

                            // 身体能力低下効果切れ演出とテキストもかぶるので別々に表示する
                            if (releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.PhysicsAbatement)
                            {
                                // PhysicsAbatement shows its updateText as a small message here,
                                // apart from the removeText dialog handled below.
                                ExecUpdatePhaseChangeText(releasePhaseChange, status);
                                ExecUpdatePhaseChangeSE(releasePhaseChange);
                            }

                            // 睡眠/熟睡効果切れエフェクト
                            if(releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.Sleep ||
                                releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.DeepSleep
                                )
                            {
                                // 起床エフェクト
                                GameSkillFunctions.GetInstance().PlaySingleTargetEffect(target, "Effect_WakeUp", "anime_1");
                                // 遅延する
                                delay = 0.75f;
                            }

                            // テキスト
                            if(!string.IsNullOrEmpty(releasePhaseChange.removeText))
                            {
                                // Each release that has text overwrites the field, across all
                                // targets. Only the last such text survives for
                                // RemovePhaseChangeTextRequest.
                                removePhaseChangeText = releasePhaseChange.removeText;

                                
                                if (releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.MagicReflection)
                                {
                                    // For MagicReflection the text is a format string filled with
                                    // the target's name. It also gets its own break sound and
                                    // barrier effect. Every other release with text plays the
                                    // generic sound.
                                    removePhaseChangeText = string.Format(removePhaseChangeText, status.name);
                                    // スキル解除効果音
                                    DRAudioManager.GetInstance().PlaySE("dungeon_barrier_break");
                                    // 解除演出を再生する
                                    GameSkillFunctions.GetInstance().PlaySingleTargetEffect(target, "Effect_19", "Barrier");
                                }
                                else
                                {
                                    DRAudioManager.GetInstance().PlaySE("dungeon_miss_mahobarrier");
                                }
                            }

                            // ループ系の演出があったらキャラクターの再生アニメーションを元に戻す必要がある
                            if(releasePhaseChange.type == PhaseChangeMasterData.eType.StopAction)
                            {
                                // Any released StopAction marks this target, so its loop sound is
                                // stopped after the loop.
                                stopData = releasePhaseChange;
                            }
                            if (releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.Small)
                            {
                                // The player-side effects for Small and Reversal are created with
                                // a 3 second argument and attached to "Player".
                                GetInstance().CreatePrefabObject("Particles/Effect_GhostChangeOut", 3f, "Player");
                            }
                            // 能力半減
                            if (releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.Reversal)
                            {
                                GetInstance().CreatePrefabObject(SHOW_TRAP_EFFECT_PREF_NAME, 3f, "Player");
                                // SE
                                DRAudioManager.GetInstance().PlaySE("dungeon_skill_amanojaku_out");
                            }
                        }
                    }

                    //停止演出はidle演出をずらさないといけない
                    string stopAnimName = status.GetStopActionAnimName();
                    // The animation reset and the default idle run only when the status reports no
                    // stop animation name after the releases.
                    if (string.IsNullOrEmpty(stopAnimName))
                    {
                        view.ResetAnimationFrameEnd(stopAnimName);
                        view.PlayDefaultAnimation(false);
                    }
                }
                // 敵
                else
                {
                    GameEnemyStatus status = GetFloorMonsterStatus(target);
                    if (status != null)
                    {
                        UpdatePhaseChangeResult result = results[target];
                        // Monster views are looked up here by the dictionary key itself.
                        var view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);

                        if (result.releasePhaseChangeArray.Length > 0)
                        {
                            foreach (var releasePhaseChange in result.releasePhaseChangeArray)
                            {
                                view.RemovePhaseChangeAnimation(releasePhaseChange.type, false, false, releasePhaseChange.phaseChange.ToString());
                                if (releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.Falcon)
                                {
                                    view.SetQuickIdleAnimation(false);
                                    view.PlayDefaultAnimation();
                                }

                                // 身体能力低下効果切れ演出とテキストもかぶるので別々に表示する
                                if (releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.PhysicsAbatement)
                                {
                                    ExecUpdatePhaseChangeText(releasePhaseChange, status);
                                    ExecUpdatePhaseChangeSE(releasePhaseChange);
                                }

                                //隠れし解除
                                if(releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.Invisible)
                                {
                                    // After Invisible is released, attached effects are shown
                                    // again unless the status still reports isInvisible.
                                    view.SetActiveAttachEffect(!status.isInvisible);
                                }

                                // テキスト
                                if (!string.IsNullOrEmpty(releasePhaseChange.removeText))
                                {
                                    removePhaseChangeText = releasePhaseChange.removeText;

                                    if (releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.MagicReflection)
                                    {
                                        removePhaseChangeText = string.Format(removePhaseChangeText, status.name);
                                        // スキル解除効果音
                                        DRAudioManager.GetInstance().PlaySE("dungeon_barrier_break");
                                        // 解除演出を再生する
                                        GameSkillFunctions.GetInstance().PlaySingleTargetEffect(target, "Effect_19", "Barrier");
                                    }
                                    else if (releasePhaseChange.phaseChange == PhaseChangeMasterData.ePhaseChange.Fire)
                                    {
                                        removePhaseChangeText = string.Format(removePhaseChangeText, status.name);
                                        // 燃焼は火が消える
                                        System.Action closure = () => {
                                        DRAudioManager.GetInstance().PlaySE("dungeon_miss_mahobarrier");
                                        // 解除演出を再生する
                                        GameSkillFunctions.GetInstance().CreatePrefabObject("Particles/Effect_Extinguish", 2f, target);
                                    };
                                        // Fire text is formatted with the name, as for
                                        // MagicReflection. The extinguish sound and particle are
                                        // deferred by DEFAULT_DAMAGE_RANGE_RATE_4 seconds.
                                        QUABERENActionDelay.Action(DEFAULT_DAMAGE_RANGE_RATE_4).Play(closure);
                                    }
                                    else
                                    {
                                        DRAudioManager.GetInstance().PlaySE("dungeon_miss_mahobarrier");
                                    }
                                }

                                // ループ系の演出があったらキャラクターの再生アニメーションを元に戻す必要がある
                                if (releasePhaseChange.type == PhaseChangeMasterData.eType.StopAction)
                                {
                                    stopData = releasePhaseChange;
                                }
                            }
                        }

                        
                        // 停止演出はidle演出をずらさないといけない
                        string stopAnimName = status.GetStopActionAnimName();
                        if (string.IsNullOrEmpty(stopAnimName))
                        {
                            view.ResetAnimationFrameEnd(stopAnimName);
                            // Monsters also reset their default animation before replaying it, a
                            // step the player branch does not take.
                            view.ResetDefaultAnimation();
                            view.PlayDefaultAnimation();
                        }
                    }
                }

                // The loop sound stop is sent once per target, however many StopAction releases it
                // had.
                if(stopData != null)
                {
                    // ループのサウンドがあった場合停止リクエストを送る
                    StopLoopSERequest(target);
                }
            }
        }

        // 遅延時間を返す
        return delay;
    }
    /// <summary>指定した遅延時間後に、状態異常解除完了時の処理を呼び出す</summary>
    private void DelayCompleteRemovePhaseChangeEffect(float delay, System.Action callback)
    {
        // A zero delay calls back synchronously, in the same frame. Any other value schedules the
        // call. The callback is invoked without a null check, so it must be non-null.
        if (delay == 0)
        {
            callback();
        }
        else
        {
            System.Action closure = () => {
            callback();
        };
            QUABERENActionDelay.Action(delay).Play(closure);
        }
    }
    /// <summary>状態異常解除時メッセージ再生リクエスト</summary>
    private void RemovePhaseChangeTextRequest(System.Action callback)
    {
        // With no pending release text the callback runs at once.
        if (string.IsNullOrEmpty(removePhaseChangeText))
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
        else
        {
            // The text is copied into the array before the field is cleared, so the delayed
            // closure keeps its own copy.
            string[] texts = new string[] { removePhaseChangeText };

            // 少し遅らせてから表示する
            System.Action closure = () => {
                 // After 0.5 s this waits for any open dialog to close, then shows a 3 s bottom
                 // dialog. The callback runs when that dialog closes.
                 StartCoroutine(ExecuteWaitCloseDialog(() => {
                        // ダイアログ表示
                        GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 3f, () => {
                            if (callback != null)
                            {
                                callback.Invoke();
                            }
                        });
                    }));
            };
            // The field is cleared right after scheduling, so a second call made before the dialog
            // appears does not show the text again.
            QUABERENActionDelay.Action(0.5f).Play(closure);

            // クリアしたのでダイアログ切り替えまで実行しないようにnullにする
            removePhaseChangeText = null;
        }
    }
    /// <summary>状態異常の復活時メッセージ再生リクエスト</summary>
    private void ResuscitationTextRequest(System.Action callback)
    {
        float delay = 0;

        // 復活状態解除時のHP変更を実行
        if (resuscitationTargetStatus.Count > 0) {

            float waitTime = 0.5f;

            // Each revived target's HP bar refills from 0 to its current HP after
            // DEFAULT_DAMAGE_RANGE_RATE_4 seconds. delay gets the same total on each pass rather
            // than a sum.
            for (int i = 0; i < resuscitationTargetStatus.Count; ++i) {
                var status = resuscitationTargetStatus[i];
                if (status != null)
                {

                    BaseSSCharacterView view = null;
                    // The player is recognised by the floorUniqueID "Player", the same key the
                    // results dictionaries use.
                    if (status.floorUniqueID == "Player")
                    {
                        view = GameViewController.GetInstance().GetPlayerView();
                    }
                    else
                    {
                        view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorUniqueID);
                    }

                    if (view != null)
                    {
                        System.Action closure = () => {
                        view.UpdateHPInfo(0, status.currentHP, false, true, waitTime);
                    };
                        QUABERENActionDelay.Action(DEFAULT_DAMAGE_RANGE_RATE_4).Play(closure);
                        delay = waitTime + DEFAULT_DAMAGE_RANGE_RATE_4;
                    }
                }
            }

            // The list is cleared right away. The scheduled closures already hold their own status
            // and view.
            resuscitationTargetStatus.Clear();
        }

        // With no text the callback runs at once, even while the HP refills above are still
        // pending.
        if (string.IsNullOrEmpty(resuscitationText))
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
        else
        {
            // HP増加から状態異常解除への流れに相当の時間が空いてるので遅らせる
            System.Action closure = () => {
            string[] texts = new string[] { resuscitationText };

                StartCoroutine(ExecuteWaitCloseDialog(() => {
                    // ダイアログ表示
                    GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 2f, () => {
                        // Unlike the release text, resuscitationText is cleared only when its
                        // dialog closes.
                        resuscitationText = null;
                        if (callback != null)
                        {
                            callback.Invoke();
                        }
                    });
                }));
        };
            // delay is 0 when no view was found. Otherwise it is the refill delay plus the refill
            // time, so the dialog follows the HP bar.
            QUABERENActionDelay.Action(delay).Play(closure);
        }
    }
    /// <summary>状態異常の解除時メッセージ再生リクエスト：変身解除</summary>
    private void RemoveMetamorphosisTextRequest(System.Action callback)
    {
        if (string.IsNullOrEmpty(removeMetamorphosisText))
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        }
        else
        {
            // The text is copied first, so the closure keeps it after the field is cleared.
            string[] texts = new string[] { removeMetamorphosisText };

            // 表示中のダイアログが閉じるのを待つ
            StartCoroutine(ExecuteWaitCloseDialog(() => {
            // The field is cleared only once the earlier dialog has closed, just before the sound
            // and the 3 s dialog.
            removeMetamorphosisText = null;
                // スキル解除効果音
                DRAudioManager.GetInstance().PlaySE("dungeon_miss_mahobarrier");
                // ダイアログ表示
                GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 3f, () => {
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                });
            }));
        }
    }
    #endregion status performance remove Functions
    #endregion Private Functions
}
