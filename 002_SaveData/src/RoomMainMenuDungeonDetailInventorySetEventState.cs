/*
 * Sets the next state back to the dungeon detail inventory idle state before base entry, pairing
 * with that idle state.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailInventorySetEventState : RoomMainMenuInventorySetEventState
{
	public RoomMainMenuDungeonDetailInventorySetEventState()
	{
	}
	
    protected override void EvStateEnter()
    {
        this.nextStateName = "RoomMainMenuDungeonDetailInventoryIdleState";
        base.EvStateEnter();
    }
}
