/*
 * Tracks a per-character attack notice countdown for the player or a floor monster, keeping the
 * state on the character's status and mirroring it onto the HP bar view. UpdateCountdownAction
 * starts a countdown, either from a given skill or from a luck roll every fifth battle turn, or
 * else counts an existing one down and flashes the display at zero. ResetCountdownAction clears a
 * countdown only once it has a name and a count of zero. A countdown must therefore run down
 * through UpdateCountdownAction before a reset does anything.
 */
using UnityEngine;
using System;
using System.Linq;

public partial class GameState : StateMachine {
    /// <summary>
    /// プレイヤーとエネミーの攻撃予告を更新する。
    /// </summary>
    public void UpdateCountdownAction(string caller, string skillName = null, int skillTurn = 0)
    {
        GameBaseStatus callerStatus = null;
        BaseSSCharacterView callerView = null;

        // Only the exact string "Player" selects the player; any other caller is looked up as a
        // floor monster, and an unknown one logs and returns.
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
                Debug.LogError("CalculateAttackResult callerStatus is null. caller:" + caller);
                return;
            }

            callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(callerStatus.floorUniqueID);
        }

        //エネミーかつクリティカル無効の場合は、下記の処理を行わない。
        GameEnemyStatus tmpEnemyStatus = callerStatus as GameEnemyStatus;
        // Enemy statuses with countdowns disabled stop here, and statuses that are not
        // GameEnemyStatus carry on.
        if (tmpEnemyStatus != null)
        {
            if (!tmpEnemyStatus.isEnableCountdown)
            {
                return;
            }
        }

        //現在設定されている攻撃予告が存在しない場合
        if (string.IsNullOrEmpty(callerStatus.countdownActionName) && callerStatus.remainActionNoticeCount <= 0)
        {
            //スキル名、スキル発動ターンが空の場合は、クリティカルディスプレイ
            if (string.IsNullOrEmpty(skillName) || skillTurn == 0)
            {
                //クリティカルの判定
                if (CalculateBattleTurnCount() % 5 == 0 && callerStatus.luck > 0)
                {
                    // The integer Random.Range excludes its upper bound, so the roll is 1 to 100.
                    // A luck of 30 therefore gives a 30% chance on turns whose battle turn count
                    // is a multiple of 5.
                    int result = UnityEngine.Random.Range(1, 101);
                    if (result <= callerStatus.luck)
                    {
                        // A critical notice always starts with two turns left.
                        int defaultCountdown = 2;

                        callerStatus.countdownActionName = "Critical";
                        callerStatus.remainActionNoticeCount = defaultCountdown;
                    }
                }


            }
            else
            {
                //攻撃予告を設定する。
                callerStatus.countdownActionName = skillName;
                // A zero or negative skillTurn never gets here because of the check above. A
                // negative one does pass that check, and then sets the name with no display.
                callerStatus.remainActionNoticeCount = skillTurn;
            }



            //攻撃予告が設定されている場合
            if (!string.IsNullOrEmpty(callerStatus.countdownActionName) && callerStatus.remainActionNoticeCount > 0 && callerView != null)
            {
                // The display is only shown if a countdown actually started. A failed roll leaves
                // the name empty and the count zero, so nothing appears.
                callerView.SetActiveHPInfo(true);
                callerView.GetHPBarView().SetActiveCriticalDisplay(true);
                callerView.GetHPBarView().SetCriticalNoticeCount(callerStatus.remainActionNoticeCount);
                callerView.GetHPBarView().ShowCriticalDisplayAnimation();
                callerView.UpdateCriticalNoticeEffect(callerStatus.remainActionNoticeCount);
            }
        }
        else
        {
            //それ以外の場合、攻撃予告ターンを1つデクリメントするだけ。
            callerStatus.remainActionNoticeCount = Mathf.Max(callerStatus.remainActionNoticeCount - 1, 0);
            // The status is updated even when no view exists.
            if (callerView == null)
            {
                return;
            }
            callerView.GetHPBarView().SetCriticalNoticeCount(callerStatus.remainActionNoticeCount);
            callerView.UpdateCriticalNoticeEffect(callerStatus.remainActionNoticeCount);

            //0になったら点滅にする。
            if (callerStatus.remainActionNoticeCount == 0)
            {
                callerView.GetHPBarView().PlayCriticalDisplayAnimation();
            }
        }
    }

    /// <summary>
    /// プレイヤーとエネミーの攻撃予告をリセットする。
    /// </summary>
    public void ResetCountdownAction(string caller)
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

            if (callerStatus == null)
            {
                Debug.LogWarning("CalculateAttackResult callerStatus is null. caller:" + caller);
                return;
            }

            callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(callerStatus.floorUniqueID);
        }
        
        //攻撃予告が発動済みの場合
        if (!string.IsNullOrEmpty(callerStatus.countdownActionName) && callerStatus.remainActionNoticeCount <= 0)
        {
            // Clearing both fields lets the next UpdateCountdownAction start a new countdown.
            callerStatus.countdownActionName = null;
            callerStatus.remainActionNoticeCount = 0;
            if (callerView == null)
            {
                return;
            }
            // The flashing animation is stopped before the display is hidden.
            callerView.GetHPBarView().StopCriticalDisplayAnimation();
            callerView.GetHPBarView().SetActiveCriticalDisplay(false);
            callerView.HideCriticalNoticeEffect();
        }
    }
}
