/*
 * Inventory idle state for the dungeon detail screen; it sets the next state name to the dungeon
 * detail set-event state before the base entry logic uses it.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailInventoryIdleState : RoomMainMenuInventoryIdleState
{
	public RoomMainMenuDungeonDetailInventoryIdleState()
	{
	}
	
    protected override void EvStateEnter()
    {
        this.nextStateName = "RoomMainMenuDungeonDetailInventorySetEventState";
        base.EvStateEnter();
    }

	/**
	 * 戻るボタン押下時の処理.
	 */
    protected override void OnClose()
    {
        base.OnClose();
    }
}
