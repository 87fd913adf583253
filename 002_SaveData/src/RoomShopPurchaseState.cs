using UnityEngine;
using ItemData;

/// <summary>
/// Room商店ガチャ購入ステートマシン.
/// </summary>
public class RoomShopPurchaseState : BaseShopPurchaseState
{
    /// <summary>
    /// Raises the state enter event.
    /// </summary>
    protected override void EvStateEnter()
    {
        // After a purchase the flow returns to idle for further buying.
        this.nextStateName = "RoomShopIdleState";
		base.EvStateEnter();
    }
    
    /// <summary>
    /// 課金アイテム購入のイベントに呼ばれる.
    /// </summary>
    public override void EvOnPurchased(EventContext context)
    {
        // Both handlers only pass through to the base behaviour.
        base.EvOnPurchased(context);
    }

    public override void EvOnInAppPurchaseError(EventContext context)
    {
        base.EvOnInAppPurchaseError(context);
    }
}
