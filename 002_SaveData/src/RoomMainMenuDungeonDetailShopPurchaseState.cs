/*
 * After a purchase the shop returns to the dungeon detail shop idle state; the purchase and error
 * handlers only defer to the base class.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailShopPurchaseState : BaseShopPurchaseState
{
	public RoomMainMenuDungeonDetailShopPurchaseState()
	{
	}
	
    protected override void EvStateEnter()
    {
        this.nextStateName = "RoomMainMenuDungeonDetailShopIdleState";
        base.EvStateEnter();
    }

    public override void EvOnPurchased(EventContext context)
    {
        base.EvOnPurchased(context);
    }

    public override void EvOnInAppPurchaseError(EventContext context)
    {
        base.EvOnInAppPurchaseError(context);
    }
}
