using UnityEngine;

/// <summary>
/// Room商店待機ステートマシン.
/// </summary>
public class RoomShopIdleState : BaseShopIdleState
{
    /// <summary>
    /// Raises the state enter event.
    /// </summary>
    protected override void EvStateEnter()
    {
        // From idle the next step is always purchase.
        this.nextStateName = "RoomShopPurchaseState";
		base.EvStateEnter();
    }
}
