/*
 * Dungeon-list state reused as the haraheri adventurer list. Pressing an entry runs the base press
 * action, detaches the list's press callback, hides the main menu and the list, plays the confirm
 * sound and opens the adventurer detail state.
 */
using UnityEngine;

public class RoomMainMenuHaraheriAdventurerListState : RoomMainMenuDungeonListState
{
	public override void EvOnPressDungeonListButton(EventContext context)
	{
		PressDungeonListButtonAction();
		// Detaching the callback first stops further list presses from reaching this state during
		// the change.
		RoomViewController.GetInstance().GetDungeonListView().SetOnPressButtonCallback(null);
		RoomViewController.GetInstance().SetActiveMainMenu(isActive: false);
		RoomViewController.GetInstance().SetActiveDungeonListView(isActive: false);
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		Debug.Log("RoomMainMenuHaraheriAdventurerListState EvOnPressDungeonListButton id:" + RoomState.GetInstance().onSelectedDungeonInfo.id);
		ChangeState("RoomMainMenuHaraheriAdventurerDetailState");
	}
}
