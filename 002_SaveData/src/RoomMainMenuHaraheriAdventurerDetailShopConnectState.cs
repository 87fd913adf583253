/// <summary>
/// Sets up the base shop connect step for rice items and names the haraheri shop idle state as the
/// next state. Both fields are assigned before the base entry logic runs, so the base already sees
/// them.
/// </summary>
public class RoomMainMenuHaraheriAdventurerDetailShopConnectState : BaseShopConnectState
{
	protected override void EvStateEnter()
	{
		nextStateName = "RoomMainMenuHaraheriAdventurerDetailShopIdleState";
		shopItemType = ShopView.eShopItemType.RICE;
		base.EvStateEnter();
	}
}
