/*
 * Wraps the inventory for the dungeon detail screen: the inventory view exists from entry to exit,
 * the idle substate starts first, and returning goes back to dungeon detail idle.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailInventoryState : RoomMainMenuInventoryState
{
	public RoomMainMenuDungeonDetailInventoryState()
	{
	}
	
    protected override void EvStateEnter()
    {
        RoomViewController.GetInstance().AddInventory();
        this.ChangeSubState("RoomMainMenuDungeonDetailInventoryIdleState");
    }

    protected override void EvStateExit()
    {
        RoomViewController.GetInstance().DestroyInventory();
    }

    public override void ReturnPreviousState()
    {
        ChangeState("RoomMainMenuDungeonDetailIdleState");
    }
}
