/*
 * Runs a skill's Lua OnActive function as a Unity coroutine. It builds a Lua global per caller and
 * skill that holds a coroutine.wrap of Skills.<skillID>.OnActive, records the running skill on the
 * player or floor monster, and shows the skill-name popup where the category allows it. It then
 * resumes the wrapped function repeatedly and reads each yielded value as an end result, a wait on
 * the shared isCompleteFunction flag, or a delay in seconds. Afterwards it removes the global,
 * clears the running skill, restores battle idle animations and waits for the info window and for
 * isCompleteFunction, forcing that flag after about 5 seconds. Last, it hands the boolean result
 * to the callback, either after a chain of guide dialogs or directly for PassiveHit skills.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SLua;

public partial class GameSkillFunctions : MonoBehaviour
{
    /// <summary>
    /// The coroutine's result comes only from a "true" or "false" string that the Lua side yields
    /// or returns. That value is passed to callback once all of the cleanup and waiting below has
    /// finished.
    /// </summary>
    [DoNotToLua]
    IEnumerator CallLuaSkillFunction(string skillID, Action<bool> callback, string caller, string target)
    {
        Debug.Log("CallLuaSkillFunction skillID:" + skillID + " caller:" + caller + " target:" + target + " (callback != null):" + (callback != null));
        isActiveSkill = true;

        SkillMasterData skillData = SkillMasterManager.GetInstance().GetMasterData(skillID);

        //LuaFunctionを生成
        string name = string.Format("Call_{0}_{1}", caller, skillID);

        // For caller "Player" and skillID "S1", this runs the chunk "Call_Player_S1 = {
        // OnActive_Wrap = coroutine.wrap (Skills.S1.OnActive) }". Because the global is keyed by
        // both caller and skill, different callers running the same skill each get their own
        // coroutine.
        string func = "{ OnActive_Wrap = coroutine.wrap (Skills." + skillID + ".OnActive) }";
        string wrap = string.Format("{0} = {1}", name, func);
        MelteRen.GetInstance().luaContext.doString(wrap);
        // This reads the wrapped function back by its dotted path. The as-cast gives null if the
        // Lua value there is not a function.
        LuaFunction onActiveFunction = MelteRen.GetInstance().luaContext[name + ".OnActive_Wrap"] as LuaFunction;

        // The lookup runs even when caller is "Player". The result is only used on the branches
        // where caller is not "Player".
        GameEnemyStatus monsterStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);

        if (skillData != null)
        {
            if (caller == "Player")
            {
                // The running skill is stored so it can be read while the skill executes. It is
                // cleared again once the Lua coroutine has ended.
                GameState.GetInstance().GetPlayer().status.SetDuringExecutionSkillData(skillData); // 実行中のskillデータを格納

                // 行動情報をセット
                GameState.GetInstance().GetPlayer().status.battleInfo.skillID = skillID;
                GameState.GetInstance().GetPlayer().status.battleInfo.actionType = BattleInfo.eActionType.Skill;
                GameState.GetInstance().GetPlayer().status.battleInfo.UpdateSkillHistory(skillID);
            }
            else if (monsterStatus != null)
            {
                monsterStatus.SetDuringExecutionSkillData(skillData); // 実行中のskillデータを格納

                // 行動情報をセット
                monsterStatus.battleInfo.skillID = skillID;
                monsterStatus.battleInfo.actionType = BattleInfo.eActionType.Skill;
                monsterStatus.battleInfo.UpdateSkillHistory(skillID);
            }
        }

        // The popup step only applies to skills that have master data and are not PassiveHit,
        // PassiveFloor or ActiveAfter.
        if (skillData != null &&
            !skillData.IsContainsCategory(SkillMasterData.eCategory.PassiveHit) &&
            !skillData.IsContainsCategory(SkillMasterData.eCategory.PassiveFloor) &&
            !skillData.IsContainsCategory(SkillMasterData.eCategory.ActiveAfter))
        {
            // 最初に攻撃しているのかフラグ
            bool isFirstAttack = true;
            string referenceSkillID = skillID;

            // For Active, non-Magic skills with no onEnableFunction, the first-attack flag comes
            // from game state and the popup request gets a null skill ID instead of this skill's
            // ID.
            if (skillData != null && skillData.IsContainsCategory(SkillMasterData.eCategory.Active) &&
                skillData.attribute != SkillMasterData.eAttribute.Magic && skillData.onEnableFunction == null)
            {
                isFirstAttack = GameState.GetInstance().isPlayerFirstAttack;
                referenceSkillID = null;
            }

            GameBaseStatus targetStatus = null;
            if (!String.IsNullOrEmpty(target))
            {
                targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
            }

            // フロアスキルはスキルのポップを表示しない
            if (!skillData.isFloorSkill)
            {
                // This flag is set only by the innermost callback, after
                // ShowPowerUpSkillNameRequest and then ShowExtensionBuffEffect have both finished.
                // skillData is non-null here because of the outer condition.
                bool isCompleteShowPowerUpSkillName = false;
                GameState.GetInstance().ShowPowerUpSkillNameRequest(delegate()
                {
                    GameViewController.GetInstance().GetGameUIView().ShowExtensionBuffEffect(delegate()
                    {
                        isCompleteShowPowerUpSkillName = true;
                    }, caller, referenceSkillID);
                }, caller, referenceSkillID, targetStatus, isFirstAttack);

                while (!isCompleteShowPowerUpSkillName)
                {
                    // Waiting for one frame's deltaTime works as a poll of roughly once per frame.
                    yield return new WaitForSeconds(Time.deltaTime);
                }
            }
        }

        // Each call resumes the Lua coroutine and receives whatever it yielded or returned. Only
        // "true" or "false" ends the loop. A returned value that is null, or of any other type or
        // string, resumes the coroutine again in the same frame without yielding.
        bool isEnd = false;
        bool result = false;
        while (!isEnd)
        {
            object resultObj;
            if (target != null)
            {
                resultObj = onActiveFunction.call(caller, target);
            }
            else
            {
                resultObj = onActiveFunction.call(caller, "None"); //nullだとうまく渡せないので
            }

            if (resultObj != null)
            {
                if (resultObj.GetType() == typeof(String))
                {
                    string resultStr = resultObj as string;
                    if (resultStr == "true" || resultStr == "false")
                    {
                        // Only the exact lowercase strings reach this line, so Boolean.Parse
                        // cannot throw here.
                        result = Boolean.Parse(resultStr);
                        isEnd = true;
                    }
                    else if (resultStr == "wait")
                    {
                        // A skill whose only category is PassiveHit logs an error for yielding
                        // "wait", but it still goes on to wait below.
                        if (skillData != null && skillData.IsContainsCategory(SkillMasterData.eCategory.PassiveHit) && skillData.categoryArray.Length == 1)
                        {
                            Debug.LogError("GameSkillFunctions CallLuaSkillFunction Category:PassiveHit Usage prohibited coroutine.yield wait");
                        }
                        // This blocks until OnCompleteFunction sets the shared flag. After that
                        // the loop resumes the Lua coroutine again.
                        while (!isCompleteFunction)
                        {
                            yield return new WaitForSeconds(Time.deltaTime);
                        }
                    }
                }
                else if (resultObj.GetType() == typeof(Double))
                {
                    if (skillData != null && skillData.IsContainsCategory(SkillMasterData.eCategory.PassiveHit) && skillData.categoryArray.Length == 1)
                    {
                        Debug.LogError("GameSkillFunctions CallLuaSkillFunction Category:PassiveHit Usage prohibited coroutine.yield(float time)");
                    }
                    //coroutine.yield(float time)の場合
                    float waitTime = (float)(Double)resultObj;
                    yield return new WaitForSeconds(waitTime);
                }
            }
        }

        //LuaFunctionを削除
        string remove = string.Format("{0} = {1}", name, "nil");
        // Setting the global to nil drops the table and its wrapped coroutine. Any later lookup by
        // this name then finds nothing.
        MelteRen.GetInstance().luaContext.doString(remove);

        if (skillData != null)
        {
            if (caller == "Player")
            {
                // The running skill is cleared here, matching the place where it was set, once the
                // Lua side has ended.
                GameState.GetInstance().GetPlayer().status.SetDuringExecutionSkillData(null);
            }
            else if (monsterStatus != null)
            {
                monsterStatus.SetDuringExecutionSkillData(null);
            }
        }

        // For a monster caller, an attack-type skill switches its view back to the stored battle
        // idle animation. This is skipped when the monster is dead or has a StopAction phase.
        if (caller != "Player")
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(caller);
            if (status != null)
            {
                bool hasPhaseStopAction = status.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true);
                bool isDead = status.IsDead();
                if (!hasPhaseStopAction && !isDead && skillData != null)
                {
                    if (skillData.type == SkillMasterData.eType.PhysicalAttack ||
                        skillData.type == SkillMasterData.eType.PhysicalRangeAttack ||
                        skillData.type == SkillMasterData.eType.MagicAttack)
                    {
                        if (status.battleIdleAnim != MonsterView.eAnim.Idle)
                        {
                            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);

                            monsterView.SetDefaultAnimation(status.battleIdleAnim);
                            monsterView.SetIdleAnimation(status.battleIdleAnim);
                        }
                    }
                }
            }

            // The countdown reset runs for every non-Player caller, even when no floor monster
            // status was found for it.
            GameState.GetInstance().ResetCountdownAction(caller);
        }

        // The same idle-animation restore is applied to a monster target.
        if (target != "Player")
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
            if (status != null)
            {
                bool hasPhaseStopAction = status.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true);
                bool isDead = status.IsDead();
                if (!hasPhaseStopAction && !isDead && skillData != null)
                {
                    if (skillData.type == SkillMasterData.eType.PhysicalAttack ||
                        skillData.type == SkillMasterData.eType.PhysicalRangeAttack ||
                        skillData.type == SkillMasterData.eType.MagicAttack)
                    {
                        if (status.battleIdleAnim != MonsterView.eAnim.Idle)
                        {
                            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);

                            monsterView.SetDefaultAnimation(status.battleIdleAnim);
                            monsterView.SetIdleAnimation(status.battleIdleAnim);
                        }
                    }
                }
            }
        }

        // 情報ウィンドウの表示を待つ
        bool isFinish = false;
        // The method waits while the item description window is showing. PassiveHit skills skip
        // this wait entirely.
        GameState gameState = GameState.GetInstance();
        while (!isFinish)
        {
            if (!gameState.isShowItemDescription || (skillData != null && skillData.IsContainsCategory(SkillMasterData.eCategory.PassiveHit)))
            {
                isFinish = true;
            }
            else
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }

        // OnCompleteFunction通ってなかったら
        if (!isCompleteFunction)
        {
            // パッシヴフロア、パッシヴヒット以外はここを通る
            if (skillData == null || (!skillData.IsContainsCategory(SkillMasterData.eCategory.PassiveFloor) &&
                                      !skillData.IsContainsCategory(SkillMasterData.eCategory.PassiveHit)))
            {
                // The loop adds deltaTime on each pass. Once 5 seconds have built up, it calls
                // OnCompleteFunction so the loop can exit.
                Debug.LogError("GameSkillFunctions CallLuaSkillFunction !isCompleteFunction skillID:" + skillID);
                float maxWaitCount = 5.0f;
                float currentWaitCount = 0.0f;
                while (!isCompleteFunction)
                {
                    yield return new WaitForSeconds(Time.deltaTime);

                    currentWaitCount += Time.deltaTime;
                    if (currentWaitCount >= maxWaitCount)
                    {
                        Debug.LogError("GameSkillFunctions CallLuaSkillFunction !isCompleteFunction skillID:" + skillID + " currentWaitCount >= maxWaitCount");
                        OnCompleteFunction();
                    }
                }
            }
        }

        // パッシヴヒット以外はここ
        if (skillData == null || !skillData.IsContainsCategory(SkillMasterData.eCategory.PassiveHit))
        {
            // For non-PassiveHit skills, the callback runs last, after a fixed chain. First the
            // item description is hidden, then any magic-reflection break text is shown, then the
            // first phase-change guide for the player's damage phase data.
            GameState.GetInstance().WaitHideItemDescription(delegate() {

                // 魔法破壊説明
                ShowBreakMagicReflectionTextRequest(delegate()
                {
                    // フェーズ変化説明
                    GameState.GetInstance().ShowGuideRequestFirstPhaseChange(delegate()
                    {
                        if (callback != null)
                        {
                            callback(result);
                        }
                    }, GameState.GetInstance().GetPlayer().status.damageInfo.phaseData);
                });

            }, false);
        }
        // パッシヴヒットはここ攻撃されるたび
        else
        {
            // PassiveHit skills run each time their owner is hit, so their result goes straight to
            // the callback with no dialogs.
            if (callback != null)
            {
                callback(result);
            }
        }
    }

    /// <summary>
    /// This clears the flag that "wait" yields and the final completion wait poll on. It does
    /// nothing while GetInstance().isIgnoreWaitCompleteFunction is set.
    /// </summary>
    [DoNotToLua]
    void ResetCompleteFunction()
    {
        if (!GetInstance().isIgnoreWaitCompleteFunction)
        {
            isCompleteFunction = false;
        }
    }

    /// <summary>
    /// This sets the completion flag that ends the waits in CallLuaSkillFunction. It is also called
    /// there as the timeout fallback, and, like the reset, it is skipped while
    /// isIgnoreWaitCompleteFunction is set.
    /// </summary>
    [DoNotToLua]
    void OnCompleteFunction()
    {
        if (!GetInstance().isIgnoreWaitCompleteFunction)
        {
            isCompleteFunction = true;
        }
    }

    /// <summary>
    /// 魔法反射破壊テキストを表示するリクエスト.
    /// </summary>
    [DoNotToLua]
    void ShowBreakMagicReflectionTextRequest(Action callback)
    {
        // 魔法反射破壊説明がなければ処理を終了
        if (String.IsNullOrEmpty(this.breakMagicReflectionText))
        {
            // With no pending text, the callback runs immediately and no dialog is opened.
            if (callback != null)
            {
                callback();
            }
            return;
        }

        string[] texts = new string[] {
            this.breakMagicReflectionText
        };
        GameViewController.GetInstance().ShowDialogWindow(
            texts,
            "bottom",
            null,
            true, 0, false);
        // The text is cleared when the dialog completes, so a later call finds it empty and skips
        // the dialog.
        StartCoroutine(OnCompleteShowMessageDialog(delegate () {
            this.breakMagicReflectionText = null;
            if (callback != null)
            {
                callback();
            }
        }));
    }

    [DoNotToLua]
    void OnDestroy()
    {
        instance = null;
    }
}
