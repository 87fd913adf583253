/// <summary>
/// Purchase step of the haraheri shop that goes back to the shop idle state. The next state is set
/// before base entry runs, and both purchase callbacks hand everything to the base class.
/// </summary>
public class RoomMainMenuHaraheriAdventurerDetailShopPurchaseState : BaseShopPurchaseState
{
	protected override void EvStateEnter()
	{
		nextStateName = "RoomMainMenuHaraheriAdventurerDetailShopIdleState";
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
