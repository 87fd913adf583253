/*
 * Root state of the home main menu. Entry builds the menu, adds the owned-item strip and starts
 * the idle sub-state; exit destroys the menu. Backing out takes the first that applies: a reserved
 * resume of a suspended event, an event reported ready by CheckEventReadyThenCall, or the room
 * idle state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ホーム画面->メニュー.
/// </summary>
public class RoomMainMenuState : StateMachine
{
	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().AddMainMenu(true);
		AddCollectableItemView();
		ChangeSubState("RoomMainMenuIdleState");
	}

	protected override void EvStateExit()
	{
		RoomViewController.GetInstance().DestroyMainMenu();
	}

	public void ChangePlayableEventState(string eventID)
	{
		RoomState.GetInstance().playableEventName = eventID;
		ChangeState("RoomPlayPlayableEventState");
	}

	public void ReturnPreviousState()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_negative");

		// 復帰予約が入っていたら中断したイベントに戻る.
		if (EventSequenceFunctions.GetInstance().srReserveState == eSuspendResumeReserveState.Reserved)
		{
			// The reservation is cleared before switching, so each reservation leads to the resume
			// state only once.
			EventSequenceFunctions.GetInstance().srReserveState = eSuspendResumeReserveState.None;
			ChangeState ("RoomPlayResumeEventState");
		}
		else if (SaveDataManager.GetInstance().EventControl.CheckEventReadyThenCall())
		{
			RoomViewController.GetInstance().ResetDuckSignal();
			RoomState.GetInstance().ResetPlayableEventName();
			ChangeState("RoomPlayPlayableEventState");
		}
		else
		{
			ChangeState("RoomIdleState");
		}
	}

	private void AddCollectableItemView()
	{
		// An entry is made only for an ID listed in master data that the player owns at least one
		// of and that has an item master record. Example: with IDs A and B, owning 3 of A and 0 of
		// B gives one entry with count 3. With no entries, the view is not added.
		DRMasterData data = DRMasterManager.GetInstance().GetMasterData();
		if(data != null && data.showMainMenuItemIDs != null && data.showMainMenuItemIDs.Length > 0)
		{
			List<CollectableItemInfo> infoList = new List<CollectableItemInfo>();
			foreach(var itemID in data.showMainMenuItemIDs)
			{
				int itemCount = EventSequenceFunctions.GetInstance().GetOwnedItemCount(itemID);
				if(itemCount > 0){
					ItemMasterData itemMaster = ItemMasterManager.GetInstance().GetMasterData(itemID);
					if(itemMaster != null)
					{
						CollectableItemInfo info = new CollectableItemInfo();
						info.itemID = itemID;
						info.spriteName = itemMaster.icon;
						info.count = itemCount;
						infoList.Add(info);
					}
					else Debug.LogError("RoomMainMenuState AddCollectableItemView itemMaster is null. itemID:" + itemID);
				}
			}
			if(infoList.Count > 0)
			{
				RoomViewController.GetInstance().GetMainMenuWindowView().AddCollectableItemView(infoList);
			}
		}
	}
}
