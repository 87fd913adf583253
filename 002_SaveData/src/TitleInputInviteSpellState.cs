/*
 * Shows the invite-spell input window on the room menu panel and routes its success and close
 * callbacks to state changes. Lua touch events stay off while the state is active. Exit clears the
 * callbacks, destroys the window and turns Lua touch back on.
 */
using UnityEngine;

public class TitleInputInviteSpellState : StateMachine
{
	protected override void EvStateEnter()
	{
		GameObject parent = RoomViewController.GetInstance().roomContentsMenuPannelPref;
		RoomViewController.GetInstance().AddInviteSpellInputWindow(parent);
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = false;
		RoomViewController.GetInstance().GetInviteSpellInputView().onInputSuccessCallback = OnInputSuccess;
		RoomViewController.GetInstance().GetInviteSpellInputView().onPressCloseButtonCallback = OnClose;
	}

	protected override void EvStateExit()
	{
		// The callbacks are cleared before the window is destroyed.
		RoomViewController.GetInstance().GetInviteSpellInputView().onInputSuccessCallback = null;
		RoomViewController.GetInstance().GetInviteSpellInputView().onPressCloseButtonCallback = null;
		RoomViewController.GetInstance().DestroyInviteSpellInputWindow();
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = true;
	}

	public void OnInputSuccess()
	{
		ChangeState("TitleShowThanksSpellState");
	}

	public void OnClose()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
		TitleState titleState = GetParentStateMachine() as TitleState;
		// Starts a 0.1 s next-button delay in the parent so that the idle state ignores next-room
		// taps right after closing.
		titleState.delayActiveNextButtonTime = 0.1f;
		titleState.currentDelayActiveNextButtonTime = 0f;
		// The return to idle is delayed by one frame's deltaTime through QUABERENActionDelay
		// rather than done at once.
		QUABERENActionDelay.Action(Time.deltaTime).Play(delegate
		{
			ChangeState("TitleIdleState");
		});
	}

	public void EvPressEscapeKey()
	{
		// Escape is ignored, with a warning, while a common window, the connection loop text or a
		// web view is showing.
		if (DialogController.GetInstance().IsCommonWindowOpen() || SystemUIController.GetInstance().IsShowConnectionLoopText() || RoomViewController.GetInstance().IsShowWebView())
		{
			Debug.LogWarning("TitleInputInviteSpellState EvPressEscapeKey IsCommonWindowOpen");
		}
		else
		{
			OnClose();
		}
	}
}
