/*
 * Shows the info view on entry and destroys it on exit. Closing returns to the menu, or to the
 * room when the menu window no longer exists.
 */
using UnityEngine;

/// <summary>
/// やだもんメニュー 山詣での情報局ステートクラス
/// </summary>
public class RoomAlrelinMenuSearchInfoState : StateMachine
{
	/// <summary>
	/// ステート開始イベント
	/// </summary>
	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().AddSearchInfoView();
		RoomViewController.GetInstance().GetSearchInfoView().onPressCloseButtonCallback = OnPressCloseButton;
	}

	/// <summary>
	/// ステート終了イベント
	/// </summary>
	protected override void EvStateExit()
	{
		RoomViewController.GetInstance().DestroySearchInfoView();
	}

	// やだもんメニューから開いたならメニューへ、ショートカットボタンからなら部屋へ戻る
	private void OnPressCloseButton()
	{
		// Whether the menu window still exists decides which screen closing returns to.
		if (RoomViewController.GetInstance().GetAlrelinMenuWindowView() != null)
		{
			ChangeState("RoomAlrelinMenuState");
		}
		else
		{
			ChangeState("RoomIdleState");
		}
	}

	/// <summary>
	/// Escapeキー押下
	/// </summary>
	public void EvPressEscapeKey()
	{
		// Escape goes through the view's own OnClose rather than changing state here.
		RoomViewController.GetInstance().GetSearchInfoView().OnClose();
	}
}
