/*
 * Opens the shop from dungeon detail with the status view hidden, starting in the connect
 * substate. On leaving, a positive rice ball count leads to the rice ball state, otherwise it goes
 * back to detail idle.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailShopState : BaseShopState
{
	public RoomMainMenuDungeonDetailShopState()
	{
	}
	
    protected override void EvStateEnter()
    {
        RoomViewController.GetInstance().statusView.Hide();
        this.nextSubStateName = "RoomMainMenuDungeonDetailShopConnectState";
        this.returnStateName = "RoomMainMenuDungeonDetailIdleState";
        this.targetObject = RoomViewController.GetInstance().roomContentsMenuPannelPref;
        base.EvStateEnter();
    }

    public override void ReturnPreviousState()
    {
        int riceBall = PlayerParamsManager.GetInstance().getRiceBall();
        if (riceBall > 0)
        {
            this.ChangeState("RoomMainMenuDungeonDetailUseRiceBallState");
        }
        else
        {
            this.ChangeState(this.returnStateName);
        }
    }
}
