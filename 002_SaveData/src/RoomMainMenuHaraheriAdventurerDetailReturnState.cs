/// <summary>
/// Plays the return animation for a haraheri adventurer and then hands control back to the parent
/// detail state. On entry the detail view sets up the return, the BGM fades out and the adventurer
/// actor jumps at double animation speed. After a 0.3 second delay the landing sound plays, the
/// speed goes back to 1.0 and the idle animation starts. An exit event is then reserved for the
/// current adventurer id, and OnExit is registered as the event manager's completion callback.
/// </summary>
public class RoomMainMenuHaraheriAdventurerDetailReturnState : StateMachine
{
	protected override void EvStateEnter()
	{
		PlayReturnEvent();
	}

	protected override void EvStateExit()
	{
	}

	private void PlayReturnEvent()
	{
		RoomViewController instance = RoomViewController.GetInstance();
		instance.GetHaraheriAdventurerDetailView().SetupReturnEvent();
		DRAudioManager instance2 = DRAudioManager.GetInstance();
		instance2.FadeOutBGM();
		DRAudioManager.GetInstance().PlaySE("event_jump");
		ActorManager instance3 = ActorManager.GetInstance();
		instance3.GetActor("adventurer").PauseAnimation();
		ActorManager.GetInstance().SetAnimationSpeed("adventurer", "2.0");
		ActorManager.GetInstance().JumpToWithScale("adventurer", string.Empty, "56", "-12", "1.00", "1.00", "16", "Change2", "0.3", "false");
		QUABERENActionDelay.Action(0.3f).Play(delegate
		{
			DRAudioManager.GetInstance().PlaySE("event_land");
			ActorManager.GetInstance().SetAnimationSpeed("adventurer", "1.0");
			ActorManager.GetInstance().PlayAnimation("adventurer", "Idle_Down", "true");
			string haraheriAdventurerId = RoomState.GetInstance().GetHaraheriAdventurerId();
			CSharpEventManager.GetInstance().ReserveEvent(CSharpEvent.eCS_EVENT_TYPE.HARAHERI_ADVENTURER_EXIT, haraheriAdventurerId);
			// The callback is assigned right after the exit event is reserved, so OnExit runs when
			// that event finishes.
			CSharpEventManager.GetInstance().m_eventCompleteCallback = OnExit;
		});
	}

	/// <summary>
	/// The parent detail state decides where to go next: the adventurer list or the room idle
	/// state.
	/// </summary>
	private void OnExit()
	{
		RoomViewController.GetInstance().ShowAlrelin();
		RoomMainMenuHaraheriAdventurerDetailState roomMainMenuHaraheriAdventurerDetailState = GetParentStateMachine() as RoomMainMenuHaraheriAdventurerDetailState;
		roomMainMenuHaraheriAdventurerDetailState.ReturnPreviousState();
	}
}
