/*
 * Hub of the menu. On entry it creates and shows the menu window and wires its button and
 * outside-tap callbacks. The collections and stamp sheet open as sub-views inside this state with
 * the menu window hidden. Search info, music and options are separate states. The title choice
 * destroys the menu and leaves through RoomState. IsSubViewOpen and CloseSubView work as a pair:
 * menu buttons are ignored while a sub-view is up, and the menu is shown again after it closes.
 * Escape uses the same pair.
 */
using UnityEngine;

/// <summary>
/// やだもんメニュー ステートクラス
/// </summary>
// RoomState
// ├ RoomAlrelinMenuState (メニュー、モンスター図鑑、セット装備図鑑、スタンプ、タイトルへ)
// ├ RoomAlrelinMenuSearchInfoState
// ├ RoomAlrelinMenuOptionState
// └ RoomAlrelinMenuJalnotorMusicState
public class RoomAlrelinMenuState : StateMachine
{
	/// <summary>
	/// ステート開始イベント
	/// </summary>
	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().AddAlrelinMenu();
		RoomViewController.GetInstance().SetActiveAlrelinMenu(true);
		AlrelinMenuWindowView view = RoomViewController.GetInstance().GetAlrelinMenuWindowView();
		view.SetOnPressButtonCallback(OnPressButton);
		view.onTapBlockCollision = ReturnPreviousState;
	}

	/// <summary>
	/// ステート終了イベント
	/// </summary>
	protected override void EvStateExit()
	{
		AlrelinMenuWindowView view = RoomViewController.GetInstance().GetAlrelinMenuWindowView();
		// The window may already be gone, because ReturnPreviousState and the title choice destroy
		// it before the state changes.
		if (view != null)
		{
			view.SetOnPressButtonCallback(null);
			view.onTapBlockCollision = null;
		}
	}

	private void OnPressButton(string actionType)
	{
		// 図鑑などを開いている間はメニューのボタンを受け付けない
		if (IsSubViewOpen())
		{
			return;
		}
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		// The choice is recorded for every action, before branching, including the title choice.
		PlayerParamsManager.GetInstance().updateAlrelinMenuSelected(actionType);
		// Each branch that opens something hides the menu window first. Branches that change state
		// leave it hidden. Coming back to this state shows it again in EvStateEnter.
		switch (actionType)
		{
		case AlrelinMenuActionType.MONSTER:
			RoomViewController.GetInstance().SetActiveAlrelinMenu(false);
			RoomViewController.GetInstance().AddMonsterCollection();
			RoomViewController.GetInstance().GetMonsterCollectionView().onPressCloseButtonCallback = CloseSubView;
			break;
		case AlrelinMenuActionType.SET_EQUIP:
			RoomViewController.GetInstance().SetActiveAlrelinMenu(false);
			RoomViewController.GetInstance().AddSetEquipCollection();
			RoomViewController.GetInstance().GetSetEquipCollectionView().onPressCloseButtonCallback = CloseSubView;
			break;
		case AlrelinMenuActionType.STAMPSHEET:
			RoomViewController.GetInstance().SetActiveAlrelinMenu(false);
			RoomViewController.GetInstance().AddStampSheetView(CloseSubView, false);
			break;
		case AlrelinMenuActionType.SEARCHINFO:
			RoomViewController.GetInstance().SetActiveAlrelinMenu(false);
			ChangeState("RoomAlrelinMenuSearchInfoState");
			break;
		case AlrelinMenuActionType.JALNOTOR:
			RoomViewController.GetInstance().SetActiveAlrelinMenu(false);
			ChangeState("RoomAlrelinMenuJalnotorMusicState");
			break;
		case AlrelinMenuActionType.OPTION:
			RoomViewController.GetInstance().SetActiveAlrelinMenu(false);
			ChangeState("RoomAlrelinMenuOptionState");
			break;
		case AlrelinMenuActionType.GOTITLE:
			RoomViewController.GetInstance().DestroyAlrelinMenu();
			RoomState.GetInstance().ChangeTitleState();
			break;
		}
	}

	/// <summary>
	/// A collection counts as open only when its object exists and is active. The stamp sheet
	/// counts whenever it exists.
	/// </summary>
	private bool IsSubViewOpen()
	{
		RoomViewController roomViewController = RoomViewController.GetInstance();
		return (roomViewController.GetMonsterCollectionView() != null && roomViewController.GetMonsterCollectionView().gameObject.activeSelf)
			|| (roomViewController.GetSetEquipCollectionView() != null && roomViewController.GetSetEquipCollectionView().gameObject.activeSelf)
			|| roomViewController.IsExistStampSheetView();
	}

	// 図鑑・スタンプを閉じてメニューへ戻る
	private void CloseSubView()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		RoomViewController roomViewController = RoomViewController.GetInstance();
		// The checks are independent, so every open sub-view is closed. Callbacks are cleared
		// before each view is destroyed, and the menu window is shown again at the end.
		if (roomViewController.GetMonsterCollectionView() != null && roomViewController.GetMonsterCollectionView().gameObject.activeSelf)
		{
			roomViewController.GetMonsterCollectionView().onPressCloseButtonCallback = null;
			roomViewController.DestroyMonsterCollection();
		}
		if (roomViewController.GetSetEquipCollectionView() != null && roomViewController.GetSetEquipCollectionView().gameObject.activeSelf)
		{
			roomViewController.GetSetEquipCollectionView().onPressCloseButtonCallback = null;
			roomViewController.DestroySetEquipCollection();
		}
		if (roomViewController.IsExistStampSheetView())
		{
			roomViewController.DestroyStampSheetView();
		}
		roomViewController.SetActiveAlrelinMenu(true);
	}

	// メニューを閉じて部屋へ戻る
	private void ReturnPreviousState()
	{
		// Both the outside tap and Escape end here.
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		RoomViewController.GetInstance().DestroyAlrelinMenu();
		ChangeState("RoomIdleState");
	}

	/// <summary>
	/// Escapeキー押下
	/// </summary>
	public void EvPressEscapeKey()
	{
		// Escape first closes an open sub-view and stays in the menu. Only the next press leaves
		// to the room.
		if (IsSubViewOpen())
		{
			CloseSubView();
			return;
		}
		ReturnPreviousState();
	}
}
