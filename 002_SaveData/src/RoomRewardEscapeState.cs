
/// <summary>
/// ホーム画面->報酬画面->リザルト状態.
/// 中報酬とリザルトの表示.
/// </summary>
public class RoomRewardEscapeState : StateMachine
{
	protected override void EvStateEnter()
	{
		// The parent must be a RoomRewardState; its escape animation info drives the middle reward
		// display.
		var state = GetParentStateMachine() as RoomRewardState;
		PlayEscapeAnimation(state.escapeAnimationInfo);
	}

	protected override void EvStateExit()
	{
	}

	private void PlayEscapeAnimation(EscapeAnimationInfo info)
	{
		DialogController.GetInstance().dialogUI.ShowMiddleReward(info, OnCompleteEscapeAnimation);
	}
	
	private void OnCompleteEscapeAnimation()
	{
		// Low-spec devices show the loading text before the move to the reward start state.
		if(Utility.IsLowSpecDevice())
		{
			SystemUIController.GetInstance().ShowLoadingText();
		}

		ChangeState("RoomRewardStartState");
	}
}
