/*
 * Carries out a confirmed exchange. It removes the required count of the exchange item from the
 * player and grants every entry in the present list. It then refreshes the owned-count label, the
 * exchange limits and the collectable view, and plays a sound. Finally it shows the result dialog
 * inherited from RoomMainMenuBuyResultState, and closing that dialog returns to the list.
 */
using UnityEngine;

public class RoomMainMenuBuyResultExchangeItemState : RoomMainMenuBuyResultState {

	public RoomMainMenuBuyResultExchangeItemState () {}

	protected override void EvStateEnter() {
		ExecuteExchangeItem();
		ShowPurchasedDialog();
	}

	protected override void EvStateExit() {
	}
	
	private void ExecuteExchangeItem() {
		RoomMainMenuBuyState buyState = GetParentStateMachine() as RoomMainMenuBuyState;
		ExchangeItemMasterData item = ExchangeItemMasterManager.I.GetMasterData(buyState.selectedItemID);

		EventSequenceFunctions.GetInstance().RemoveOwnedItem(
			item.exchangeItemId,
			item.exchangeItemCount,
			SaveData.UserItem.eLogFrom.Exc.ToString()
		);
		// Each present entry is granted once through AddUserItem with its resolved actual ID; an
		// empty list grants nothing, but the cost above is still removed.
		foreach (string itemId in item.presentItemIdList) {
			string actualItemID = PlayerParamsManager.GetInstance().GetActualItemID(itemId);
			PlayerParamsManager.GetInstance().AddUserItem(itemId, actualItemID, "0", SaveData.UserItem.eLogFrom.Exc.ToString());
		}

		ItemShopListView view = RoomViewController.GetInstance().GetItemShopListView();
		int ownedNumMax = PlayerParamsManager.GetInstance().GetItemMax();
		int ownedNumCurrent = SaveDataManager.GetInstance().PlayerParams.getUserItemNum();
		view.UpdateOwnedNumberLabelText(ownedNumCurrent, ownedNumMax);

		view.UpdateExchangeLimit();

		RoomViewController.GetInstance().GetMainMenuWindowView().UpdateCollectableItemView();

		DRAudioManager.GetInstance().PlaySE("event_exchange_item");
	}
}
