/*
 * Parent state for the whole shop flow. On entry it hides the main menu and builds the shop list
 * from the saved shop content IDs, keeping only items whose master data allows purchase. It then
 * fills in the gp and owned-count labels and starts the list sub-state. Child states pass the
 * chosen item to one another through selectedItemID. On exit it shows the main menu again and
 * removes the list view.
 */
using UnityEngine;
using System.Collections.Generic;
using SaveData;

public class RoomMainMenuBuyState : StateMachine {
	private string _selectedItemID;
	public string selectedItemID {
		get { return _selectedItemID; }
		set { _selectedItemID = value;}
	}
	
	public RoomMainMenuBuyState () {}

	protected override void EvStateEnter() {
		RoomViewController.GetInstance().SetActiveMainMenu(false);
		
		List<string> itemShopContentsIDs = SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs;
		List<string> itemShopContentsSelected = SaveDataManager.GetInstance().PlayerParams.itemShopContentsSelected;

		List<string> showContentsIds = new List<string>();
		foreach (var itemId in itemShopContentsIDs)
		{
			var targetItem = ItemMasterManager.GetInstance().GetMasterData(itemId);
			
			// Items with isEnabledPurchase false are left out of the view rather than shown
			// disabled; the saved ID list itself is not changed.
			if (targetItem.isEnabledPurchase == false)
				continue;

			showContentsIds.Add(itemId);
		}
		RoomViewController.GetInstance().CreateItemShopListView(showContentsIds, itemShopContentsSelected);

		ItemShopListView view = RoomViewController.GetInstance().GetItemShopListView();
		// Passing 0 as the previous value with isAnim false sets the gp label directly instead of
		// animating from zero.
		view.UpdateGp(SaveDataManager.GetInstance().PlayerParams.gp, 0, isAnim : false);
		
		int ownedNumMax = PlayerParamsManager.GetInstance().GetItemMax();
		int ownedNumCurrent = SaveDataManager.GetInstance().PlayerParams.getUserItemNum();
		view.UpdateOwnedNumberLabelText(ownedNumCurrent, ownedNumMax);

		ChangeSubState("RoomMainMenuBuyListState");
	}

	protected override void EvStateExit() {
		RoomViewController.GetInstance().SetActiveMainMenu(true);
		
		RoomViewController.GetInstance().RemoveItemShopListView();
	}

	//--- Function ------------------------------
	public void ReturnPreviousState() {
		// A room event is dispatched to the Lua context before switching to the idle state; the
		// list state calls this for both close and Escape.
		MelteRen.GetInstance().luaContext.doString("DispatchEvent('RoomEvent.RoomEvent_901')");
		ChangeState("RoomMainMenuIdleState");
	}
}
