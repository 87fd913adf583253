/*
 * Chooses how a selected gp item is confirmed. On entry it compares the player's item count with
 * the inventory cap. Below the cap, a yes/no dialog shows the item's name, its price and how many
 * copies are already owned. At or above the cap, a single-button notice is shown instead. Yes
 * leads to the purchase result state, and no or the notice's button returns to the list.
 */
using UnityEngine;
using System.Collections.Generic;
using SaveData;

public class RoomMainMenuBuySelectedState : StateMachine {
	
	public RoomMainMenuBuySelectedState () {}

	protected override void EvStateEnter() {
		int maxInventory = PlayerParamsManager.GetInstance().GetItemMax();
		int currentInventory = SaveDataManager.GetInstance().PlayerParams.getUserItemNum();
		// The comparison is strict: with a cap of 50, 49 owned items allow the purchase and 50 go
		// straight to the notice. Gp was already checked by the list state, so only inventory
		// space is tested here.
		if (currentInventory < maxInventory) {
			ShowCheckPurchaseDialog();
		} else {
			ShowMaxInventoryDialog();
		}
	}

	protected override void EvStateExit() {
	}

	//--- Function ------------------------------
	private void ShowCheckPurchaseDialog() {
		RoomMainMenuBuyState buyState = GetParentStateMachine() as RoomMainMenuBuyState;
		ItemMasterData item = ItemMasterManager.GetInstance().GetMasterData(buyState.selectedItemID);

		// Each inventory entry whose id matches the selected ID adds one; e.g. three matching
		// entries put 3 into the second message line.
		int ownedNum = 0;
		List<UserItem> ownedItems = SaveDataManager.GetInstance().PlayerParams.userItems.Item;
		foreach (UserItem ownedItem in ownedItems) {
			if (ownedItem.id == buyState.selectedItemID) {
				ownedNum++;
			}
		}

		GameObject prefab = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;
		RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3f, 3f, 1f);
		string msg = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemShop_000"), item.GetLocalizedName(), item.price.ToString());
		msg += "\n" + string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemShop_006"), ownedNum.ToString());
		DialogController.GetInstance().ShowCommonSelectWindow(prefab,
			msg,
			"center",
			(int)CommonDialog.DialogHeight.NORMAL,
			false,
			delegate {
				DialogController.GetInstance().HideCommonWindow();
				ChangeState("RoomMainMenuBuyResultState");
			},
			delegate {
				DRAudioManager.GetInstance().PlaySE("system_button_negative");
				DialogController.GetInstance().HideCommonWindow();
				ChangeState("RoomMainMenuBuyListState");
			},
			false,
			true,
			false);
		// This runs after the window has been shown, so it moves the message label of the dialog
		// just created.
		DialogController.GetInstance().dialogUI.GetMessageWindowView().UpdateLbTxtPos(32f);
		DialogController.GetInstance().ShowCommonOverlay();
	}
	
	private void ShowMaxInventoryDialog() {
		GameObject prefab = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;
		RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3f, 3f, 1f);
		string msg = LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemShop_001");
		DialogController.GetInstance().ShowCommonWindow(
			prefab,
			msg,
			"center",
			(int)CommonDialog.DialogHeight.NORMAL,
			delegate {
				DRAudioManager.GetInstance().PlaySE("system_button_possitive");
				DialogController.GetInstance().HideCommonWindow();
				ChangeState("RoomMainMenuBuyListState");
			},
			false,
			false,
			true);
		DialogController.GetInstance().ShowCommonOverlay();
	}
}
