/*
 * Shows a special dungeon's level selector over the dungeon list. Entry makes sure the main menu
 * is active and reshows an existing dungeon list view. It then either creates the level view from
 * the selected dungeon info or reactivates the one already there. Finally it routes the view's
 * buttons to RoomState.OnPressDungeonListButton.
 */
using UnityEngine;
using UnityEngine.UI;
using SaveData;


/// <summary>
/// ホーム画面->メニュー->ダンジョン->ダンジョン選択画面.
/// </summary>
public class RoomMainMenuSpecialDungeonLevelListState : RoomMainMenuDungeonListState
{
	protected override void EvStateEnter()
	{
		if(!RoomViewController.GetInstance().IsMainMenuActive())
		{
			RoomViewController.GetInstance().SetActiveMainMenu(true);
		}
		
		if(RoomViewController.GetInstance().IsExistDungeonListObject()
		)
		{
			RoomViewController.GetInstance().SetActiveDungeonListView(true);
		}

		if(!RoomViewController.GetInstance().IsExistSpecialDungeonLevelSelectView())
		{
			RoomViewController.GetInstance().AddSpecialDungeonLevelSelectView(RoomState.GetInstance().onSelectedDungeonInfo, true);
		}

		else 
		{
			RoomViewController.GetInstance().SetActiveSpecialDungeonLevelSelectView(true);
		}
		
		RoomViewController.GetInstance().GetSpecialDungeonLevelSelectView().SetOnPressButtonCallback(RoomState.GetInstance().OnPressDungeonListButton);
	}
	
	protected override void ReturnPreviousState()
	{
		RoomViewController.GetInstance().GetSpecialDungeonLevelSelectView().SetOnPressButtonCallback(null);
		RoomViewController.GetInstance().DestroySpecialDungeonLevelSelectView();
		ChangeState("RoomMainMenuSpecialDungeonListState");
	}

	public override void EvOnPressDungeonListButton(EventContext context )
	{
		// The level view is hidden rather than destroyed before the base handler runs. A later
		// entry therefore finds it still there and takes the reactivate branch.
		RoomViewController.GetInstance().GetSpecialDungeonLevelSelectView().SetOnPressButtonCallback(null);
		RoomViewController.GetInstance().SetActiveSpecialDungeonLevelSelectView(false);
		base.EvOnPressDungeonListButton(context);
	}
}
