/*
 * Fetches the current time from the server before a dungeon start continues: once UpdateUnixTime
 * calls back, the server time is stored as connectTime on the parent
 * RoomMainMenuDungeonDetailState and the AP check state runs next.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailConnectState : StateMachine
{
	public RoomMainMenuDungeonDetailConnectState()
	{
	}
	
    protected override void EvStateEnter()
    {
        UpdateTimerRequest();
    }

    protected override void EvStateExit()
    {
    }
    
    private void UpdateTimerRequest()
    {
        PlayerParamsManager.GetInstance().UpdateUnixTime(() =>
        {
            var mainStateMachine = this.GetParentStateMachine() as RoomMainMenuDungeonDetailState;
            mainStateMachine.connectTime = PlayerParamsManager.GetInstance().GetServerTime();
            this.ChangeState("RoomMainMenuDungeonDetailCheckAPState");
        });
    }
}
