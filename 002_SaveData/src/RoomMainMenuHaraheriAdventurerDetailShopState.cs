/// <summary>
/// Shop wrapper for the haraheri detail screen. On entry it names the connect sub-state, the detail
/// idle state to return to and the menu panel as target, then runs base entry. On return it checks
/// whether the player can now afford feeding the adventurer.
/// </summary>
public class RoomMainMenuHaraheriAdventurerDetailShopState : BaseShopState
{
	protected override void EvStateEnter()
	{
		nextSubStateName = "RoomMainMenuHaraheriAdventurerDetailShopConnectState";
		returnStateName = "RoomMainMenuHaraheriAdventurerDetailIdleState";
		targetObject = RoomViewController.GetInstance().roomContentsMenuPannelPref;
		base.EvStateEnter();
	}

	public override void ReturnPreviousState()
	{
		string haraheriAdventurerId = RoomState.GetInstance().GetHaraheriAdventurerId();
		int haraheriAdventurerLevel = SaveDataManager.GetInstance().PlayerParams.getHaraheriAdventurerLevel(haraheriAdventurerId);
		HaraheriAdventurerMasterData masterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(haraheriAdventurerId);
		HaraheriAdventurerDropInfo dropInfoForLevel = masterData.GetDropInfoForLevel(haraheriAdventurerLevel);
		int costOnigiri = dropInfoForLevel.costOnigiri;
		int riceBall = PlayerParamsManager.GetInstance().getRiceBall();
		// Compares the onigiri cost for the adventurer's current level with the rice balls held.
		// For example, a cost of 3 with 5 held goes to the rice ball check state, and a cost of 3
		// with 2 held goes back to idle. An equal count counts as affordable.
		if (costOnigiri <= riceBall)
		{
			ChangeState("RoomMainMenuHaraheriAdventurerDetailCheckRiceBallState");
		}
		else
		{
			ChangeState(returnStateName);
		}
	}
}
