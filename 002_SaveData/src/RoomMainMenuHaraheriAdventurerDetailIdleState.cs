/// <summary>
/// Adventurer detail screen waiting for input: feed (start) goes to the rice-ball check, or offers
/// the rice-ball shop when the player has too few; cancel plays the return scene.
/// </summary>
public class RoomMainMenuHaraheriAdventurerDetailIdleState : StateMachine
{
	protected override void EvStateEnter()
	{
		RoomViewController roomViewController = RoomViewController.GetInstance();
		// The view is added once per visit; coming back from the shop or the check keeps it.
		if (!roomViewController.IsExistHaraheriAdventurerView())
		{
			roomViewController.AddHaraheriAdventurerView(RoomState.GetInstance().GetHaraheriAdventurerId(), null);
		}
		HaraheriAdventurerDetailView view = roomViewController.GetHaraheriAdventurerDetailView();
		view.onPressStartButtonCallback = OnPressStartButton;
		view.onPressCancelButtonCallback = OnPressCancelButton;
	}

	protected override void EvStateExit()
	{
		HaraheriAdventurerDetailView view = RoomViewController.GetInstance().GetHaraheriAdventurerDetailView();
		view.onPressStartButtonCallback = null;
		view.onPressCancelButtonCallback = null;
	}

	private void OnPressStartButton()
	{
		string haraheriAdventurerId = RoomState.GetInstance().GetHaraheriAdventurerId();
		int haraheriAdventurerLevel = SaveDataManager.GetInstance().PlayerParams.getHaraheriAdventurerLevel(haraheriAdventurerId);
		HaraheriAdventurerMasterData masterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(haraheriAdventurerId);
		int costOnigiri = masterData.GetDropInfoForLevel(haraheriAdventurerLevel).costOnigiri;
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		if (costOnigiri <= PlayerParamsManager.GetInstance().getRiceBall())
		{
			ChangeState("RoomMainMenuHaraheriAdventurerDetailCheckRiceBallState");
		}
		else
		{
			// おにぎりが足りなければ取引所を開くか確認する
			RoomViewController.GetInstance().GetHaraheriAdventurerDetailView().ShowCheckOpenShopDialog(delegate
			{
				ChangeState("RoomMainMenuHaraheriAdventurerDetailShopState");
			}, null);
		}
	}

	private void OnPressCancelButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		ChangeState("RoomMainMenuHaraheriAdventurerDetailReturnState");
	}

	public void EvPressEscapeKey()
	{
		RoomViewController.GetInstance().GetHaraheriAdventurerDetailView().OnCancel();
	}
}
