/*
 * Offers to use a rice ball after AP consumption fails; the AP check state moves here. When the
 * player accepts, it goes to the use state if at least one rice ball is owned, otherwise to a
 * second prompt that can open the shop. Declining either prompt returns to the idle state.
 */
using UnityEngine;

public class RoomMainMenuDungeonDetailCheckRiceBallState : StateMachine
{
	//---------------------------------------------------------------------------------------------------------------
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//---------------------------------------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------------------------------------
	#region ■Constructor■

	public RoomMainMenuDungeonDetailCheckRiceBallState() : base()
	{
		//----------
	}

	#endregion


	//---------------------------------------------------------------------------------------------------------------
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//---------------------------------------------------------------------------------------------------------------

	#region ■ State ■

	protected override void EvStateEnter()
	{
		ShowUseRiceBallDialog();
	}

	protected override void EvStateExit()
	{
	}

	#endregion

	#region ■

	//---------------------------------------------------------------------------------------------------------------

	private void ShowUseRiceBallDialog()
	{
		float animationTime = 0.25f;
		// The status view is shown for the dialog; only the decline branch of the first prompt
		// hides it again.
		RoomViewController.GetInstance().statusView.ShowWithAnimation( animationTime );
		// Runs on entry, before the player answers, so it happens whichever button is chosen.
		PlayerParamsManager.GetInstance().RemoveIncompleteDungeonInfo();
		// The count is read once here; the callbacks use this value and do not read it again.
		int haveRiceBalls = PlayerParamsManager.GetInstance().getRiceBall();
		DialogController.GetInstance().ShowCommonSelectWindow(
			 null, string.Format( LocalizedStringManager.GetInstance().getLocalizedString( "Msg_alrelinDungeonDetail_001" ), haveRiceBalls ), "center", 0,
			() => {
				DialogController.GetInstance().HideCommonWindow();
				// One or more rice balls leads straight to the use state; zero opens the shop
				// offer instead.
				if ( haveRiceBalls >= 1 ) {
					ChangeState( "RoomMainMenuDungeonDetailUseRiceBallState" );
				} else {
					DialogController.GetInstance().ShowCommonSelectWindow(
						 null, LocalizedStringManager.GetInstance().getLocalizedString( "Game_DungeonLose_Shop_003" ), "center", 0,
						() => {
							// 購入キャンセル時処理が走らないので終了処理だけ走らせる
							InAppPurchasePlugin.ProcessTransactions();
							// The shop view is added to the contents panel before the state moves
							// to the shop state.
							RoomViewController.GetInstance().AddShopView( RoomViewController.GetInstance().roomContentsMenuPannelPref );
							DialogController.GetInstance().HideCommonWindow();
							DRAudioManager.GetInstance().PlaySE( "system_button_possitive" );

							ChangeState( "RoomMainMenuDungeonDetailShopState" );
						},
						() => {
							DialogController.GetInstance().HideCommonWindow();
							DRAudioManager.GetInstance().PlaySE( "system_button_negative" );
							ChangeState( "RoomMainMenuDungeonDetailIdleState" );
						},
						false,
						false
					);
				}
				// The positive sound plays after both branches, including when the shop offer has
				// just opened.
				DRAudioManager.GetInstance().PlaySE( "system_button_possitive" );
				return;
			},
			() => {
				DialogController.GetInstance().HideCommonWindow();
				DRAudioManager.GetInstance().PlaySE( "system_button_negative" );
				// Uses the same 0.25-second animation time as the show call above.
				RoomViewController.GetInstance().statusView.HideWithAnimation( animationTime );
				ChangeState( "RoomMainMenuDungeonDetailIdleState" );
			},
			false,
			true
		);
	}

	//---------------------------------------------------------------------------------------------------------------
	#endregion
}
