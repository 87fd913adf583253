/// <summary>
/// Points the shop idle step at the haraheri purchase state, set before base entry so the base
/// already sees it.
/// </summary>
public class RoomMainMenuHaraheriAdventurerDetailShopIdleState : BaseShopIdleState
{
	protected override void EvStateEnter()
	{
		nextStateName = "RoomMainMenuHaraheriAdventurerDetailShopPurchaseState";
		base.EvStateEnter();
	}
}
