/*
 * Runs the shop screen in place of the main menu, with the sell view's close button routed to
 * OnClose. The close button and the escape key both go through ReturnPreviousState. It ignores the
 * request while any detail view or common window is open. Otherwise it plays the cancel sound and
 * returns to the idle menu.
 */
using UnityEngine;

/// <summary>
/// 道具屋画面状態.
/// </summary>
public class RoomMainMenuSellState : StateMachine
{
	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().SetActiveMainMenu (false);
		RoomViewController.GetInstance().AddSellView();
		RoomViewController.GetInstance().GetSellView().onPressCloseButtonCallback = OnClose;
	}

	protected override void EvStateExit()
	{
		RoomViewController.GetInstance().SetActiveMainMenu (true);
		// The callback is unhooked before the view is destroyed. Exit then raises OnClearSubState
		// and dispatches the return event to Lua.
		RoomViewController.GetInstance().GetSellView().onPressCloseButtonCallback = null;
		RoomViewController.GetInstance().DestroySellView();
		MelteRen.GetInstance().RaiseEvent ("OnClearSubState");
		MelteRen.GetInstance().luaContext.doString("DispatchEvent('RoomEvent.RoomEvent_901')");
	}

	private void ReturnPreviousState()
	{
		// 詳細画面やウィンドウを開いている間は、画面遷移しないようにする.
		if (RoomViewController.GetInstance().IsItemDetailOpen()
		||	RoomViewController.GetInstance().IsEquipmentDetailOpen()
		||	DialogController.GetInstance().IsCommonSkillWindowOpen()
		||	DialogController.GetInstance().IsCommonPlayerStatusWindowOpen()
		||	DialogController.GetInstance().IsCommonWindowOpen())
		{
			Debug.LogWarning("RoomMainMenuSellState ReturnPreviousState IsItemDetailOpen");
			return;
		}

		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		ChangeState("RoomMainMenuIdleState");
	}

	private void OnClose()
	{
		ReturnPreviousState();
	}

	public void EvPressEscapeKey()
	{
		ReturnPreviousState();
	}
}
