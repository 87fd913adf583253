/*
 * Asks the player to confirm an exchange for the exchange ID stored on the parent buy state. The
 * master data is looked up once on entry and kept for the dialog. If the lookup fails, an error is
 * logged, the exchange dialog is removed and control returns to the list. Confirm moves to the
 * exchange result state, while cancel or Escape removes the dialog and returns to the list.
 */
using UnityEngine;

public class RoomMainMenuBuySelectedExchangeItemState : RoomMainMenuBuySelectedState {
	/// <summary>
	/// This field is set in EvStateEnter and read by the dialog, so ShowCheckExchangeDialog must
	/// run only after a successful lookup.
	/// </summary>
	private ExchangeItemMasterData m_ExchangeItemMasterData;
	
	public RoomMainMenuBuySelectedExchangeItemState () {}

	protected override void EvStateEnter() {
		RoomMainMenuBuyState buyState = GetParentStateMachine() as RoomMainMenuBuyState;
		m_ExchangeItemMasterData = ExchangeItemMasterManager.I.GetMasterData(buyState.selectedItemID);
		if (m_ExchangeItemMasterData == null) {
			Debug.LogError("RoomMainMenuBuySelectedExchangeItemState : ExchangeItemMasterData is Not Found : id=" + buyState.selectedItemID);;
			RoomViewController.GetInstance().RemoveExchangeItemDialogView();
			ChangeState("RoomMainMenuBuyListState");
			return;
		}
		
		int maxInventory = PlayerParamsManager.GetInstance().GetItemMax();
		int currentInventory = SaveDataManager.GetInstance().PlayerParams.getUserItemNum();
		if (currentInventory + m_ExchangeItemMasterData.exchangeItemCount <= maxInventory) {
			ShowCheckExchangeDialog();
		} else {
			ShowCheckExchangeDialog();
		}
	}

	private void ShowCheckExchangeDialog() {
		RoomViewController.GetInstance().CreateExchangeItemDialogView(m_ExchangeItemMasterData,
			delegate {
				RoomViewController.GetInstance().RemoveExchangeItemDialogView();
				ChangeState("RoomMainMenuBuyResultExchangeItemState");
			},
			delegate {
				RoomViewController.GetInstance().RemoveExchangeItemDialogView();
				ChangeState("RoomMainMenuBuyListState");
			}
		);
	}

	public void EvPressEscapeKey() {
		RoomViewController.GetInstance().RemoveExchangeItemDialogView();
		ChangeState("RoomMainMenuBuyListState");
	}
}
