/// <summary>
/// ランキング画面.
/// </summary>
public class RoomMainMenuRankingState : StateMachine
{
	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().SetActiveMainMenu (false);
		// Passing OnClose lets the ranking view end this state. Exit then reshows the main menu
		// and removes the view.
		RoomViewController.GetInstance().AddRankingView(OnClose);
	}

	protected override void EvStateExit()
	{
		RoomViewController.GetInstance().SetActiveMainMenu (true);
		RoomViewController.GetInstance().RemoveRankingView();
	}

	private void OnClose()
	{
		ChangeState("RoomMainMenuIdleState");
	}
}
