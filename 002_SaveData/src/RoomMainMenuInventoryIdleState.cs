/*
 * Idle state inside the inventory screen. It hooks the inventory view's equipment-match and close
 * callbacks on entry and unhooks them on exit. A match stores the event id and message on the
 * parent inventory state, updates the set-equipment history and moves to nextStateName. Close and
 * escape leave through the parent, except while a guide, a detail window or a common window is
 * open.
 */
using UnityEngine;

public class RoomMainMenuInventoryIdleState : StateMachine
{
	/// <summary>
	/// Target state after a match; protected, so derived states can change it.
	/// </summary>
	protected string nextStateName = "RoomMainMenuInventorySetEventState";

	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().GetInventoryView().onMatchEquipmentCallback = OnMatchEquipment;
		RoomViewController.GetInstance().GetInventoryView().onPressCloseButtonCallback = OnClose;
	}

	protected override void EvStateExit()
	{
		RoomViewController.GetInstance().GetInventoryView().onMatchEquipmentCallback = null;
		RoomViewController.GetInstance().GetInventoryView().onPressCloseButtonCallback = null;
	}

	private void OnMatchEquipment(string eventID, string message)
	{
		RoomMainMenuInventoryState roomMainMenuInventoryState = GetParentStateMachine() as RoomMainMenuInventoryState;
		roomMainMenuInventoryState.matchEventID = eventID;
		roomMainMenuInventoryState.matchMessage = message;
		// SET_EQUIP is removed only the first time this event id is seen. The check must come
		// before updateSetEquipHistory, which records the id.
		if (!SaveDataManager.GetInstance().PlayerParams.checkSetEquipHistory(eventID))
		{
			SaveDataManager.GetInstance().PlayerParams.removeAlrelinMenus("SET_EQUIP");
		}
		SaveDataManager.GetInstance().PlayerParams.updateSetEquipHistory(eventID);
		ChangeState(nextStateName);
	}

	private void ReturnParentPreviousState()
	{
		if (RoomViewController.GetInstance().IsGuideActive())
		{
			Debug.LogWarning("RoomMainMenuInventoryIdleState ReturnParentPreviousState IsGuideActive");
			return;
		}
		// Leaving is blocked while any detail or common dialog is open, so the screen is not
		// closed behind it. The negative sound plays only when leaving actually happens.
		if (RoomViewController.GetInstance().IsItemDetailOpen() || RoomViewController.GetInstance().IsEquipmentDetailOpen() || DialogController.GetInstance().IsCommonSkillWindowOpen() || DialogController.GetInstance().IsCommonPlayerStatusWindowOpen() || DialogController.GetInstance().IsCommonWindowOpen())
		{
			Debug.LogWarning("RoomMainMenuInventoryIdleState ReturnParentPreviousState IsItemDetailOpen");
			return;
		}
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		RoomMainMenuInventoryState roomMainMenuInventoryState = GetParentStateMachine() as RoomMainMenuInventoryState;
		roomMainMenuInventoryState.ReturnPreviousState();
	}

	protected virtual void OnClose()
	{
		ReturnParentPreviousState();
	}

	public void EvPressEscapeKey()
	{
		ReturnParentPreviousState();
	}
}
