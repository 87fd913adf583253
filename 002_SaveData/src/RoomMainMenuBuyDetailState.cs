/*
 * Opens a detail window for the shop item chosen in the parent RoomMainMenuBuyState. Weapon_,
 * Shield_, Armor_ and Helmet_ ids use the equipment window; every other id uses the item window.
 * The shop list's scrolling is off while the window is open. Either close callback turns scrolling
 * back on and returns to RoomMainMenuBuyListState.
 */
using UnityEngine;

public class RoomMainMenuBuyDetailState : StateMachine {

	// Use this for initialization
	//======================================================
	// 開始時に呼ばれるメソッド
	//======================================================
	protected override void EvStateEnter()
	{
		ShowDitailDialog();
	}
	
	//======================================================
	// 終了時に呼ばれるメソッド
	//======================================================
	protected override void EvStateExit()
	{
	}

	private void ShowDitailDialog()
	{
		RoomViewController.GetInstance().GetItemShopListView().SetEnabledScrollView(false);
		
		// The parent state must be a RoomMainMenuBuyState, since state.selectedItemID is read
		// without a null check.
		RoomMainMenuBuyState state = this.GetParentStateMachine() as RoomMainMenuBuyState;
		string itemId = EventSequenceFunctions.GetInstance().ConvItemId(state.selectedItemID);
		InventoryItemViewBtns.eItemType itemType = InventoryItemViewBtns.eItemType.Item;
		bool isEquip = false;
		// The first matching substring wins. An id containing both "Weapon_" and "Shield_" is
		// typed Weapon, and "Armor_" alone gives Armor and the equipment window.
		if( itemId.Contains("Weapon_") )
		{
			itemType = InventoryItemViewBtns.eItemType.Weapon;
			isEquip = true;
		}
		else if( itemId.Contains("Shield_") )
		{
			itemType = InventoryItemViewBtns.eItemType.Shield;
			isEquip = true;
		}
		else if( itemId.Contains("Armor_") )
		{
			itemType = InventoryItemViewBtns.eItemType.Armor;
			isEquip = true;
		}
		else if( itemId.Contains("Helmet_") )
		{
			itemType = InventoryItemViewBtns.eItemType.Helmet;
			isEquip = true;
		}
		
		if(isEquip)
		{
			RoomViewController.GetInstance().AddEquipmentDetailWindow(itemId, string.Empty, itemType, 0, null, true, false,
				                                                      () => {
				// Scrolling is re-enabled before the state change, so the list accepts drags again
				// when RoomMainMenuBuyListState begins.
				RoomViewController.GetInstance().GetItemShopListView().SetEnabledScrollView(true);
				this.ChangeState("RoomMainMenuBuyListState");
			});
		}else{
			RoomViewController.GetInstance().AddItemDetailWindow(itemId, string.Empty, itemType, 0, null,
			                                                     ()=>{
				RoomViewController.GetInstance().GetItemShopListView().SetEnabledScrollView(true);
				this.ChangeState("RoomMainMenuBuyListState");
			});
		}
	}
}
