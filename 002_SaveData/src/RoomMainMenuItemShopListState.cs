/*
 * Dungeon-list state reused as the item shop menu, where list entries choose between buying and
 * selling.
 */
using UnityEngine;

public class RoomMainMenuItemShopListState : RoomMainMenuDungeonListState
{
	public override void EvOnPressDungeonListButton(EventContext context)
	{
		PressDungeonListButtonAction();
		RoomViewController.GetInstance().GetDungeonListView().SetOnPressButtonCallback(null);
		RoomViewController.GetInstance().SetActiveMainMenu(isActive: false);
		RoomViewController.GetInstance().SetActiveDungeonListView(isActive: false);
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		Debug.Log("RoomMainMenuItemShopListState EvOnPressDungeonListButton id:" + RoomState.GetInstance().onSelectedDungeonInfo.id);
		if (RoomState.GetInstance().onSelectedDungeonInfo.id != "NONE")
		{
			PlayerParamsManager.GetInstance().updateMenuSelected(RoomState.GetInstance().onSelectedDungeonInfo.id);
		}
		// Only BUY opens the buy state; any other id, including NONE, opens the sell state. Every
		// id except NONE is stored as menu selected first.
		if (RoomState.GetInstance().onSelectedDungeonInfo.id == "BUY")
		{
			ChangeState("RoomMainMenuBuyState");
		}
		else
		{
			ChangeState("RoomMainMenuSellState");
		}
	}
}
