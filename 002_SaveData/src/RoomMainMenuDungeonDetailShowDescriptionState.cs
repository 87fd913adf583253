/*
 * Shows the description text that the idle state stored on the parent in a monster type window;
 * the cancel button returns to idle, and exit removes the window whichever state follows.
 */
using System;
using UnityEngine;


public class RoomMainMenuDungeonDetailShowDescriptionState : StateMachine
{
	public RoomMainMenuDungeonDetailShowDescriptionState()
	{
	}
	
    protected override void EvStateEnter()
    {
        var mainStateMachine = this.GetParentStateMachine() as RoomMainMenuDungeonDetailState;
        RoomViewController.GetInstance().CreateMonsterTypeDetailWindowView(mainStateMachine.dungeonDetailDescription, new Action(this.OnReleaseCancelButton));
    }

    protected override void EvStateExit()
    {
        RoomViewController.GetInstance().RemoveMonsterTypeDetailWindowView();
    }
    
    private void OnReleaseCancelButton()
    {
        this.ChangeState("RoomMainMenuDungeonDetailIdleState");
    }
}
