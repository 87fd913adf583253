/*
 * Spends one rice ball from the dungeon detail screen to refill AP, then rechecks AP. The status
 * view is shown for the animation and hidden again afterwards, and the AP check waits for a fresh
 * server time.
 */
using System;
using UnityEngine;


public class RoomMainMenuDungeonDetailUseRiceBallState : StateMachine
{
	public RoomMainMenuDungeonDetailUseRiceBallState()
	{
	}
	
    protected override void EvStateEnter()
    {
        UseRiceBallRequest();
    }

    protected override void EvStateExit()
    {
    }

    /// <summary>
    /// ダンジョン画面から、おにぎりを使用するリクエスト
    /// </summary>
    private void UseRiceBallRequest()
    {
        float time = 0.25f;
        if (!RoomViewController.GetInstance().statusView.IsShow())
        {
            RoomViewController.GetInstance().statusView.ShowWithAnimation(time);
        }
        //おにぎりを使用。道具履歴にログを記録
        PlayerParamsManager.GetInstance().updateRiceBall(-1, true, SaveData.UserItem.eLogType.L.ToString(), SaveData.UserItem.eLogFrom.DnD.ToString());
        Debug.Log("@@@ [METAPS]: TrackSpend( onigiri, dungeondetail, 1 )");
        MetapsAnalyticsScript.TrackSpend("onigiri","dungeondetail",1);
        RoomViewController.GetInstance().statusView.updateRiceBallView();
        //APを回復
        PlayerParamsManager.GetInstance().recoverAllAp();
        // The first callback fills the AP bar; the second starts hiding the status view.
        RoomViewController.GetInstance().GetDungeonDetailView().DoOnigiriMotion(delegate
        {
            RoomViewController.GetInstance().statusView.updateApViewFullRecover(null);
        }, delegate
        {
            RoomViewController.GetInstance().statusView.HideWithAnimation(time);
            // The delay is the hide duration plus one frame, e.g. 0.25 + 0.016, so the status view
            // has finished hiding before the server time refresh and the AP check state run.
            QUABERENActionDelay.Action(time + Time.deltaTime).Play(delegate
            {
                PlayerParamsManager.GetInstance().UpdateUnixTime(delegate
                {
                    this.ChangeState("RoomMainMenuDungeonDetailCheckAPState");
                });
            });
        });
    }
}
