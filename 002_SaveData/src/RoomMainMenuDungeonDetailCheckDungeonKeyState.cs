/*
 * Shows a selection dialog that lists each key option for the selected dungeon, with the required
 * and owned counts, plus a cancel button. Options the player cannot afford still appear, but their
 * buttons are recolored and choosing them does nothing. Choosing an affordable key stores its name
 * and count on the parent state and moves to the connect state; the AP check state later subtracts
 * that count. Cancelling restores the panel render queue and returns to idle.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class RoomMainMenuDungeonDetailCheckDungeonKeyState : RoomMainMenuDungeonDetailCheckSpecialKeyState
{
	//---------------------------------------------------------------------------------------------------------------
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//---------------------------------------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------------------------------------
	#region ■Constructor■

	public RoomMainMenuDungeonDetailCheckDungeonKeyState() : base()
	{
		//----------
	}

	#endregion


	//---------------------------------------------------------------------------------------------------------------
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//---------------------------------------------------------------------------------------------------------------

	protected override void ShowDungeonKeyDialog()
	{
		// The options come from the master data of the dungeon selected in RoomState.
		DungeonsMasterData dungeonsMasterData = DungeonsMasterManager.GetInstance().GetMasterData( RoomState.GetInstance().onSelectedDungeonInfo.id );
		List<string> buttonTextList = new List<string>();
		DungeonsKeyInfo[] infoArray = dungeonsMasterData.dungeonsKeyInfoArray;
		// ボタンに表示する文章リストを作成する
		int index = 0;
		// Holds zero-based key indices where the owned count is below the required count; for
		// example, owning 1 of a key that needs 2 adds its index.
		List<int> disableIndexList = new List<int>();
		foreach ( DungeonsKeyInfo info in infoArray ) {
			ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData( info.keyName );
			if ( itemMasterData == null ) {
				Debug.LogError( "RoomMainMenuDungeonDetailCheckDungeonKeyState ShowDungeonKeyDialog itemMaster is null. keyName:" + info.keyName );
				// A key with no item master stops the list, so later keys get no button.
				break;
			}
			int dungeonKeyCount = PlayerParamsManager.GetInstance().getDungeonKeyCount( info.keyName );
			buttonTextList.Add( string.Format( LocalizedStringManager.GetInstance().getLocalizedString( "Msg_alrelinDungeonDetail_014" ), itemMasterData.GetLocalizedName(), info.count.ToString(), dungeonKeyCount.ToString() ) );
			if ( dungeonKeyCount < info.count ) {
				// キーの所持数が足りない場合
				disableIndexList.Add( index );
			}
			++index;
		}
		// The cancel text goes last; when every key was listed, it sits at zero-based position
		// infoArray.Length.
		buttonTextList.Add( LocalizedStringManager.GetInstance().getLocalizedString( "Msg_alrelinDungeonDetail_010" ) );

		DialogController.GetInstance().dialogUI.AddModal( false, false );
		// While the dialog is open, the menu panel's render queue is fixed at a start value; both
		// closing branches set it back to Automatic.
		RoomViewController.GetInstance().roomMenuPannelPref.GetComponent<UIPanel>().renderQueue				= UIPanel.RenderQueue.StartAt;
		RoomViewController.GetInstance().roomMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue		= 4000;

		string chapter = string.Format ( LocalizedStringManager.GetInstance().getLocalizedString( "Msg_alrelinDungeonDetail_015" ), dungeonsMasterData.GetLocalizedName() );
		int column = 208;
		// The callback compares selected with cancelButtonIndex + 1 and indexes infoArray with
		// selected - 1, so it treats selected as one-based. With two keys, 1 and 2 pick keys and 3
		// cancels.
		int cancelButtonIndex = infoArray.Length;

		DialogController.GetInstance().ShowCommonMultiSelectWindow(
			null,
			chapter,
			buttonTextList,
			true,
			false,
			0.0f,0.0f,
			( int selected ) => {
				if ( selected == cancelButtonIndex + 1 ) {
					DialogController.GetInstance().HideCommonWindow();
					DialogController.GetInstance().dialogUI.RemoveModal();
					RoomViewController.GetInstance().roomMenuPannelPref.GetComponent<UIPanel>().renderQueue		= UIPanel.RenderQueue.Automatic;
					DRAudioManager.GetInstance().PlaySE( "system_button_negative" );
					ChangeState( "RoomMainMenuDungeonDetailIdleState" );
				} else if ( ! ( ( selected - 1 >= 0 ) && ( selected - 1 < infoArray.Length ) ) ) {
					// An out-of-range index is only logged, and the dialog stays open.
					Debug.LogError( "RoomMainMenuDungeonDetailCheckDungeonKeyState ShowDungeonKeyDialog selected index is out of range. index:"+ ( selected - 1 ) + " dungeonsKeyInfoArray length:" + infoArray.Length );
				}	else if ( ! disableIndexList.Contains( selected - 1 ) ) {
					// Reached only for an affordable key; picking a key listed in disableIndexList
					// matches no branch, so the dialog stays open.
					DialogController.GetInstance().HideCommonWindow();
					DialogController.GetInstance().dialogUI.RemoveModal();
					RoomViewController.GetInstance().roomMenuPannelPref.GetComponent<UIPanel>().renderQueue		= UIPanel.RenderQueue.Automatic;
					DRAudioManager.GetInstance().PlaySE( "system_button_possitive" );
					DungeonsKeyInfo info = infoArray[ selected - 1 ];
					RoomMainMenuDungeonDetailState state = GetParentStateMachine() as RoomMainMenuDungeonDetailState;
					// The AP check state reads these two fields to subtract the chosen key count
					// after AP has been consumed.
					state.selectedDungeonKeyName = info.keyName;
					state.selectedDungeonKeyConsumeCount = info.count;
					ChangeState( "RoomMainMenuDungeonDetailConnectState" );
				}
				return;
			},
			false,
			false,
			cancelButtonIndex, column
		);
		// キーの所持数が足りない場合は色を変更する
		if ( disableIndexList.Count > 0 ) {
			foreach ( int disableIndex in disableIndexList ) {
				// Disabled indices are zero-based and key buttons come first, so the same index
				// finds the button for that key.
				GameObject btn = DialogController.GetInstance().dialogUI.GetMessageWindowView().GetMultiSelectBtnObjs()[ disableIndex ];
				SetDisableButtonColor( btn );
			}
		} // if ( disableIndexList.Count > 0 )
	}
}
