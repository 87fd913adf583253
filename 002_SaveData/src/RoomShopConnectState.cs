using UnityEngine;

/// <summary>
/// Room商店接続ステートマシン.
/// </summary>
public class RoomShopConnectState : BaseShopConnectState
{
    /// <summary>
    /// Raises the state enter event.
    /// </summary>
    protected override void EvStateEnter()
    {
        // Connect leads to idle and shows all shop item types.
        this.nextStateName = "RoomShopIdleState";
        this.shopItemType = ShopView.eShopItemType.ALL;
        base.EvStateEnter();
    }
}
