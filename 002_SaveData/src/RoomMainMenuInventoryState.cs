/*
 * Parent state for the inventory screen. It hides the main menu and adds the inventory view on
 * entry, and shows the menu again and destroys the view on exit. matchEventID and matchMessage
 * carry the last equipment match from the idle sub-state to the set-event sub-state.
 */
using UnityEngine;

public class RoomMainMenuInventoryState : StateMachine
{
	private string _matchEventID;

	private string _matchMessage;

	public string matchEventID
	{
		get
		{
			return _matchEventID;
		}
		set
		{
			_matchEventID = value;
		}
	}

	public string matchMessage
	{
		get
		{
			return _matchMessage;
		}
		set
		{
			_matchMessage = value;
		}
	}

	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().SetActiveMainMenu(isActive: false);
		RoomViewController.GetInstance().AddInventory();
		ChangeSubState("RoomMainMenuInventoryIdleState");
	}

	protected override void EvStateExit()
	{
		RoomViewController.GetInstance().SetActiveMainMenu(isActive: true);
		RoomViewController.GetInstance().DestroyInventory();
	}

	public virtual void ReturnPreviousState()
	{
		// The first time the inventory is left, the flag is set to 1 and the parent main menu
		// switches to the playable event state with RoomEvent_106_INIT. Every later exit returns
		// to the main menu idle state.
		int isFirstInventrySelected = SaveDataManager.GetInstance().PlayerParams.isFirstInventrySelected;
		if (isFirstInventrySelected == 0)
		{
			EventSequenceFunctions.GetInstance().isGamePlayable = false;
			DebugUtility.updatePlayableHistory(isPlayable: true);
			SaveDataManager.GetInstance().PlayerParams.isFirstInventrySelected = 1;
			ActorManager.GetInstance().DestroyAutoReleaseObj();
			RoomState.GetInstance().playableEventName = "RoomEvent.RoomEvent_106_INIT";
			RoomMainMenuState roomMainMenuState = GetParentStateMachine() as RoomMainMenuState;
			roomMainMenuState.ChangeState("RoomPlayPlayableEventState");
		}
		else
		{
			ChangeState("RoomMainMenuIdleState");
		}
	}
}
