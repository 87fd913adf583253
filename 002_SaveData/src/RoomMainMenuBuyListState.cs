/*
 * Lets the player browse the shop list and sends each tap to the next step of the buy flow. On
 * entry it attaches the close, tab-change and cell handlers to the shop list view. On exit it
 * detaches them and closes any open item or equipment detail window. A tap on a regular item marks
 * the cell as seen and moves to purchase confirmation only when the player's gp covers the price.
 * A tap on an exchange item either shows a refusal dialog or moves to exchange confirmation, and
 * the chosen ID is stored on the parent buy state for the next state to read.
 */
using UnityEngine;

public class RoomMainMenuBuyListState : StateMachine {

	public RoomMainMenuBuyListState () {}

	//--- State ------------------------------
	protected override void EvStateEnter() {
		ItemShopListView view = RoomViewController.GetInstance().GetItemShopListView();
		view.onPressCloseButtonCallback = OnPressCloseButton;
		// Each tab change calls SetOnPressCellCallback again, so the cell handlers are attached
		// for the newly shown tab as well as on entry.
		view.onChangeTabButtonCallback = SetOnPressCellCallback;
		SetOnPressCellCallback();
	}
	
	protected override void EvStateExit() {
		if (RoomViewController.GetInstance().IsItemDetailOpen()) {
			RoomViewController.GetInstance().RemoveItemDetailWindow();
		}
		if (RoomViewController.GetInstance().IsEquipmentDetailOpen()) {
			RoomViewController.GetInstance().RemoveEquipmentDetailWindow();
		}

		ItemShopListView view = RoomViewController.GetInstance().GetItemShopListView();
		// Clearing the handlers here stops taps on the list from reaching this state after it has
		// been left.
		view.SetOnPressCellCallback(null, null);
		view.onPressCloseButtonCallback = null;
		view.onChangeTabButtonCallback = null;
	}

	private void SetOnPressCellCallback() {
		ItemShopListView view = RoomViewController.GetInstance().GetItemShopListView();
		view.SetOnPressCellCallback(OnPressCell, OnLongPressCell);
	}

	//--- Function ------------------------------
	public void EvPressEscapeKey() {
		// The parent is cast with as, so this relies on running under RoomMainMenuBuyState; under
		// any other parent buyState would be null.
		RoomMainMenuBuyState buyState = GetParentStateMachine() as RoomMainMenuBuyState;
		buyState.ReturnPreviousState();
	}

	private void OnPressCell(ItemShopListCellData cell) {
		UpdateItemShopContentsSelected(cell);

		if (!cell.IsExchangeItem()) {
			ItemMasterData item = ItemMasterManager.GetInstance().GetMasterData(cell.itemID);
			int gp = SaveDataManager.GetInstance().PlayerParams.gp;
			// With too little gp the tap only marks the cell as seen, with no state change or
			// message; e.g. gp 90 against a price of 100 leaves the list as it is.
			if (gp >= item.price) {
				RoomMainMenuBuyState buyState = GetParentStateMachine() as RoomMainMenuBuyState;
				buyState.selectedItemID = cell.itemID;
				ChangeState("RoomMainMenuBuySelectedState");
			}
		} else {
			if (!cell.isEnable) {
				ShowDisableDialog(cell);
				return;
			}

			RoomMainMenuBuyState buyState = GetParentStateMachine() as RoomMainMenuBuyState;
			// For exchange cells the stored ID is the exchange master ID, not cell.itemID, because
			// the exchange states look it up in ExchangeItemMasterManager.
			buyState.selectedItemID = cell.exchangeItemInfo.exchangeItemMasterData.id;
			ChangeState("RoomMainMenuBuySelectedExchangeItemState");
		}
	}

	private void OnLongPressCell(ItemShopListCellData cell) {
		UpdateItemShopContentsSelected(cell);

		RoomMainMenuBuyState buyState = GetParentStateMachine() as RoomMainMenuBuyState;
		// A long press stores cell.itemID even for exchange cells and opens the detail state
		// without any gp check.
		buyState.selectedItemID = cell.itemID;
		ChangeState("RoomMainMenuBuyDetailState");
	}

	private void UpdateItemShopContentsSelected(ItemShopListCellData cell) {
		// The Contains check keeps the selected-key list free of duplicates, so each key is added
		// once before the tab's new-notice marker is refreshed.
		if (!SaveDataManager.GetInstance().PlayerParams.itemShopContentsSelected.Contains(cell.GetContentsSelectedKey())) {
			SaveDataManager.GetInstance().PlayerParams.itemShopContentsSelected.Add(cell.GetContentsSelectedKey());
		}
		RoomViewController.GetInstance().GetItemShopListView().UpdateTabNewNotice();
	}

	private void ShowDisableDialog(ItemShopListCellData cell) {
		string msgId = "UI_ItemShop_013";
		// The default message is replaced only when the exchange's present list includes that ID
		// and the player already owns at least one of the second item.
		if (cell.exchangeItemInfo.exchangeItemMasterData.presentItemIdList.Contains("ScrollPako")) {
			int pakoScrollCount = EventSequenceFunctions.GetInstance().GetOwnedItemCount("ScrollPakoInfinite");
			if (pakoScrollCount > 0) {
				msgId = "UI_ItemShop_014";
			}
		}

		GameObject prefab = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;
		// The scale is set on the shared prefab itself, so it carries over to every later dialog
		// built from it.
		RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3f, 3f, 1f);
		string msg = LocalizedStringManager.GetInstance().getLocalizedString(msgId);
		DialogController.GetInstance().ShowCommonSmallAlertWindow(prefab, msg, delegate {});
	}

	private void OnPressCloseButton() {
		RoomMainMenuBuyState buyState = GetParentStateMachine() as RoomMainMenuBuyState;
		buyState.ReturnPreviousState();
	}
}
