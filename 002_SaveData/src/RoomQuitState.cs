/*
 * Asks for confirmation before quitting. Yes hides the window, updates pause notifications, writes
 * the save data, calls Application.Quit and returns to room idle. No hides the window, plays the
 * cancel sound and returns to idle.
 */
using UnityEngine;
using System. Collections;

/// <summary>
/// 終了確認の表示.
/// </summary>
public class RoomQuitState : StateMachine
{
	protected override void EvStateEnter()
	{
		ShowQuitDialog();
	}
	
	protected override void EvStateExit()
	{
	}
	
	private void ShowQuitDialog()
	{
		DialogController.GetInstance().ShowCommonSelectWindow(
			null,
			LocalizedStringManager.GetInstance().getLocalizedString("Title_Quit_Application", true),
			"center", 
			0, 
			()=>
			{
				DialogController.GetInstance().HideCommonWindow();
				Debug.Log("RoomQuitState ShowQuitDialog Application.Quit");
				LocalNotificationManager.GetInstance ().UpdateApplicationPause (true);
				
				// 終了前にセーブデータを書き込む.
				SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");

				// In the Unity editor Application.Quit does nothing, so there only the state
				// change below takes effect.
				Application.Quit();
				
				ChangeState("RoomIdleState");
			},
			()=>
			{
				DialogController.GetInstance().HideCommonWindow();
				DRAudioManager.GetInstance().PlaySE("system_button_negative");
				
				ChangeState("RoomIdleState");
			});
	}
}
