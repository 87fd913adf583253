/*
 * Opens the thanks code menu over the title, blocks script touch events while it is shown, and
 * wires its close button to OnClose. EvStateExit undoes all three. The parent must be TitleState,
 * because OnClose casts to it.
 */
using UnityEngine;

// TitleState
// └ TitleShowThanksSpellState
// 　└招待コードを受け付けた後、招待してくれた人に送る感謝コードを表示する
public class TitleShowThanksSpellState : StateMachine
{
	protected override void EvStateEnter()
	{
		GameObject parent = RoomViewController.GetInstance().roomContentsMenuPannelPref;
		RoomViewController.GetInstance().AddThanksSpellMenu(parent);
		// 表示中はLuaのタッチを止める (終了時に戻す)
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = false;
		RoomViewController.GetInstance().GetThanksSpellMenuView().onPressCloseButtonCallback = OnClose;
	}

	protected override void EvStateExit()
	{
		// The callback is cleared before the menu is destroyed, so the view no longer points at
		// this state.
		RoomViewController.GetInstance().GetThanksSpellMenuView().onPressCloseButtonCallback = null;
		RoomViewController.GetInstance().DestroyThanksSpellMenu();
		EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = true;
	}

	/// <summary>
	/// 閉じた時のタップでタイトルが進まないよう0.1秒止めて、1フレーム後に待機に戻る.
	/// </summary>
	public void OnClose()
	{
		TitleState titleState = GetParentStateMachine() as TitleState;
		titleState.delayActiveNextButtonTime = 0.1f;
		titleState.currentDelayActiveNextButtonTime = 0f;
		// The delay is the length of the last frame, so the state change comes about one frame
		// later, after the tap that closed the menu has been handled.
		QUABERENActionDelay.Action(Time.deltaTime).Play(delegate
		{
			ChangeState("TitleIdleState");
		});
	}
}
