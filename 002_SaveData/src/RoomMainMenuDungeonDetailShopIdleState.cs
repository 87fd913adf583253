/*
 * Points the shop's next state at the dungeon detail purchase state before base entry runs.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailShopIdleState : BaseShopIdleState
{
	public RoomMainMenuDungeonDetailShopIdleState()
	{
	}
	
    protected override void EvStateEnter()
    {
        this.nextStateName = "RoomMainMenuDungeonDetailShopPurchaseState";
        base.EvStateEnter();
    }
}
