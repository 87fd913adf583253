/*
 * Decides how a dead player comes back inside the continue flow. If the dungeon grants a full
 * recovery on death and the AlrelinFunction_002 unlock is absent, a dungeon event refills HP and
 * goes straight to resurrection. Otherwise the continue view is built with two intro dialogs when
 * missing. CheckResurrection then goes to the rice ball check when none are held, or asks whether
 * to spend one. That question's Yes button stays disabled for a delay run by a coroutine kept in a
 * field, so EvStateExit can stop it if the state is left early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//! コンティニュー復活判定状態
public class GameContinueCheckResurrectionState : StateMachine
{
    /// <summary>
    /// Seconds before the Yes button becomes tappable.
    /// </summary>
    private const float ENABLED_TAP_TIME = 0.75f;
    /// <summary>
    /// Handle of the running delay coroutine; null when none runs, cleared on finish or on exit.
    /// </summary>
    private IEnumerator _delaySetEnabledCoroutine;

    // 初期化
    public GameContinueCheckResurrectionState()
    {
    }

    //! 状態開始
    protected override void EvStateEnter()
    {
        string dungeonID = PlayerParamsManager.GetInstance().dungeonID;

        List<string> unlockAlrelinFunctions = SaveDataManager.GetInstance().PlayerParams.unlockAlrelinFunctions;
        // Having the AlrelinFunction_002 unlock turns off the dungeon's free full recovery, and the
        // rice ball flow runs instead.
        bool isExistAlrelinSkill = (unlockAlrelinFunctions != null && unlockAlrelinFunctions.Count > 0 && unlockAlrelinFunctions.Contains("AlrelinFunction_002") == true);

        // E.g. no unlock and a dungeon flagged for full recovery gives a free revival with no rice
        // ball spent.
        bool isFreeResurrection = (isExistAlrelinSkill == false && DungeonsMasterManager.GetInstance().GetMasterData(dungeonID).IsFullRecoveryByDead());
        if (isFreeResurrection == true)
        {
            int isTutorialCleared = SaveDataManager.GetInstance().PlayerParams.isTutorialCleared;
            // A death before the tutorial is cleared tracks a tutorial event named
            // dungeonID_floor_Dead.
            if (isTutorialCleared == 0)
            {
                int floor = GameState.GetInstance().GetPlayer().GetCurrentFloor();
                KpiGroupInfoManager.I.TrackEventCurrentGroup("tutorial", dungeonID + "_" + floor + "_Dead");
            }

            PlayResurrectionEvent();
        }
        else if( GameViewController.GetInstance().GetContinueView() == null )
        {
            // まだ作られていない場合は、作る
            StartContinue( CheckResurrection );
        }else{
            CheckResurrection();
        }
    }

    //! 状態終了
    protected override void EvStateExit()
    {
        if (_delaySetEnabledCoroutine != null)
        {
            StopCoroutine(_delaySetEnabledCoroutine);
            _delaySetEnabledCoroutine = null;
        }
    }

    ///////////////////////////
    // 初期化関連
    ////////////////////////// 
    private void StartContinue( System.Action callback )
    {
        // Inventory depth is raised to 100 while the continue view is up;
        // GameContinueState.EvStateExit resets it.
        int windowDepth = 100;

        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetWindowDepth(windowDepth);

        // ダメな場合は、ここでやる
        {
            GameViewController.GetInstance().AddContinueView();
            ContinueView cView = GameViewController.GetInstance().GetContinueView();

            string[] continueWords0 = { LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonLose_Shop_005") };
            // The first dialog reveals the rice ball object, and closing the second runs the
            // callback.
            GameViewController.GetInstance().ShowDialogWindow(continueWords0, "center", () =>
            {
                DRAudioManager.GetInstance().PlaySE( "system_button_possitive" );
                cView.riceBallObj.SetActive(true);
                string[] continueWords1 = { LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonLose_Shop_006") };
                GameViewController.GetInstance().ShowDialogWindow(continueWords1, "center", () =>
                {
                    DRAudioManager.GetInstance().PlaySE( "system_button_possitive" );
                    callback();
                }, true, -225);
            }, true, -225 );
            
        }
    }
    
    //! 復活判定
    private void CheckResurrection()
    {
        int curRiceBall = PlayerParamsManager.GetInstance().getRiceBall();
        if (curRiceBall == 0)
        {
            // With none held, the rice ball state starts after a one-frame wait.
            StartCoroutine( ChangeCheckRiceBallState() );
        }
        else
        {
            int riceBall = PlayerParamsManager.GetInstance().getRiceBall();
            string confirmTextFormat = LocalizedStringManager.GetInstance().getLocalizedString( "Game_DungeonLose_Shop_004" );
            // The held count fills the confirm text's format placeholder.
            string confirmText = string.Format( confirmTextFormat, riceBall );

            // Yes goes to the rice ball check, which spends one; No goes to the recheck, which
            // offers giving up.
            DialogController.GetInstance().ShowCommonSelectWindow( 
                GameViewController.GetInstance().GetUiDialogPanel(), confirmText, "center", -175, false,
                () =>
            {
                DRAudioManager.GetInstance().PlaySE( "system_button_possitive" );
                DialogController.GetInstance().HideCommonWindow();
                ChangeState( "GameContinueCheckRiceBallState" );
            }, () =>
            {
                DRAudioManager.GetInstance().PlaySE( "system_button_negative" );
                DialogController.GetInstance().HideCommonWindow();
                ChangeState( "GameContinueReCheckResurrectionState" );
            }, true, false, false);

            var messageWindowView = DialogController.GetInstance().dialogUI.GetMessageWindowView();
            if (messageWindowView != null)
            {
                // Yes is disabled right after the dialog opens and re-enabled by the delay
                // coroutine.
                messageWindowView.SetEnabledYesButton(false);
            }

            _delaySetEnabledCoroutine = DelaySetEnabledYesBotton(ENABLED_TAP_TIME);
            StartCoroutine(_delaySetEnabledCoroutine);
        }
    }

    //! Yesボタンの有効化の遅らせる
    private IEnumerator DelaySetEnabledYesBotton(float time)
    {
        yield return new WaitForSeconds(time);

        var messageWindowView = DialogController.GetInstance().dialogUI.GetMessageWindowView();
        if (messageWindowView != null)
        {
            messageWindowView.SetEnabledYesButton(true);
        }

        // Cleared so EvStateExit does not stop a finished coroutine.
        _delaySetEnabledCoroutine = null;
    }

    //! 復活判定イベント
    private void PlayResurrectionEvent()
    {
        // 復活PL回復イベント
        EventSequenceFunctions.GetInstance().DispatchDungeonEvent(
            "DungeonEvent.DungeonEventSub_HpFull",
            () =>
            {
                GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
                // HP is refilled only after the event sequence finishes.
                playerStatus.ResetCurrentHP();
                ChangeState("GameContinueResurrectionState");
            }
        );
    }

    //! コンティニュー状態へ変更
    IEnumerator ChangeCheckRiceBallState()
    {
        yield return new WaitForSeconds(Time.deltaTime);
        ChangeState( "GameContinueCheckRiceBallState" );
    }
}
