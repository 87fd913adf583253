/*
 * Carries out a confirmed gp purchase of the item stored on the parent buy state. It spends the
 * price, adds one of the item to the inventory, moves the gp display from the old total to the new
 * one and updates the owned-count label. A dialog then reports the result, and closing it returns
 * to the list state. The exchange result state reuses that dialog but replaces the purchase step
 * with its own.
 */
using UnityEngine;

public class RoomMainMenuBuyResultState : StateMachine {
	
	public RoomMainMenuBuyResultState () {}

	protected override void EvStateEnter() {
		ExecutePurchaseItem();
		ShowPurchasedDialog();
	}

	protected override void EvStateExit() {
	}

	private void ExecutePurchaseItem() {
		RoomMainMenuBuyState buyState = GetParentStateMachine() as RoomMainMenuBuyState;
		ItemMasterData item = ItemMasterManager.GetInstance().GetMasterData(buyState.selectedItemID);
		// This is read before useGp so that UpdateGp receives both totals; e.g. 500 before and 400
		// after a price of 100.
		int gpCurrent = SaveDataManager.GetInstance().PlayerParams.gp;
		PlayerParamsManager.GetInstance().useGp(item.price, SaveData.UserItem.eLogFrom.BUY.ToString());
		
		string actualItemID = PlayerParamsManager.GetInstance().GetActualItemID(buyState.selectedItemID);
		PlayerParamsManager.GetInstance().AddUserItem(buyState.selectedItemID, actualItemID, "0", SaveData.UserItem.eLogFrom.BUY.ToString());

		ItemShopListView view = RoomViewController.GetInstance().GetItemShopListView();
		view.UpdateGp(SaveDataManager.GetInstance().PlayerParams.gp, gpCurrent);

		int ownedNumMax = PlayerParamsManager.GetInstance().GetItemMax();
		int ownedNumCurrent = SaveDataManager.GetInstance().PlayerParams.getUserItemNum();
		view.UpdateOwnedNumberLabelText(ownedNumCurrent, ownedNumMax);

		DRAudioManager.GetInstance().PlaySE("event_sell_item");
	}

	protected void ShowPurchasedDialog() {
		GameObject prefab = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;
		RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3f, 3f, 1f);
		string msg = LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemShop_002");
		// The state change happens only when the player closes the dialog, so the flow waits here
		// until then.
		DialogController.GetInstance().ShowCommonSmallAlertWindow(prefab, msg, delegate {
			ChangeState("RoomMainMenuBuyListState");
		});
	}
}
