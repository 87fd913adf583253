/*
 * Sets the shop to rice items and the next state to the dungeon detail shop idle state before base
 * entry runs.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailShopConnectState : BaseShopConnectState
{
	public RoomMainMenuDungeonDetailShopConnectState()
	{
	}
	
    protected override void EvStateEnter()
    {
        this.nextStateName = "RoomMainMenuDungeonDetailShopIdleState";
        this.shopItemType = ShopView.eShopItemType.RICE;
        base.EvStateEnter();
    }
}
