/*
 * Delete mode of the lock dungeon list. Entry wires the close, delete, exit-delete-mode and item
 * callbacks, makes items selectable and switches the view to delete UI; exit undoes each of these.
 * Item presses go to the view's OnSelectItem. Delete asks for confirmation and, on yes, deletes
 * the selected items, updates saved expiration data through the parent, rebuilds the view and
 * returns to the list state.
 */
using UnityEngine;

public class RoomMainMenuLockDungeonDeleteState : StateMachine
{
	protected override void EvStateEnter()
	{
		LockDungeonListView lockDungeonListView = RoomViewController.GetInstance().GetLockDungeonListView();
		lockDungeonListView.onPressCloseButtonCallback = OnClose;
		lockDungeonListView.onPressDeleteButtonCallBack = OnPressDeleteButton;
		lockDungeonListView.onPressExitDeleteModeButtonCallBack = OnPressExitDeleteModeButton;
		lockDungeonListView.SetOnPressLockDungeonListButtonCallback(OnPressLockDungeonListButton);
		lockDungeonListView.SetItemsSelectable(isSelectable: true);
		lockDungeonListView.SetUIsForDeleteMode(isEnabled: true);
	}

	protected override void EvStateExit()
	{
		LockDungeonListView lockDungeonListView = RoomViewController.GetInstance().GetLockDungeonListView();
		lockDungeonListView.onPressCloseButtonCallback = null;
		lockDungeonListView.onPressDeleteButtonCallBack = null;
		lockDungeonListView.onPressExitDeleteModeButtonCallBack = null;
		lockDungeonListView.SetOnPressLockDungeonListButtonCallback(null);
		lockDungeonListView.SetItemsSelectable(isSelectable: false);
		lockDungeonListView.SetUIsForDeleteMode(isEnabled: false);
	}

	/// <summary>
	/// Close leaves the whole lock dungeon screen through the parent, not just delete mode.
	/// </summary>
	public void OnClose()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		RoomMainMenuLockDungeonState roomMainMenuLockDungeonState = GetParentStateMachine() as RoomMainMenuLockDungeonState;
		roomMainMenuLockDungeonState.ReturnPreviousState();
	}

	public void OnPressDeleteButton()
	{
		RoomViewController roomView = RoomViewController.GetInstance();
		GameObject layer = roomView.roomSmallDetailWindowMenuPannelPref;
		// The dialog layer is scaled to 3x before the confirm window is shown on it.
		layer.transform.localScale = new Vector3(3f, 3f, 1f);
		string message = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_024");
		// Deletion happens only in the confirm callback. The view is destroyed and added again so
		// the list is rebuilt after the saved expiration data is updated, and only then does the
		// state switch.
		DialogController.GetInstance().ShowCommonSelectWindow(layer, message, "center", 0, isAnimate: false, delegate
		{
			roomView.GetLockDungeonListView().DeleteSelectedItems();
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			DialogController.GetInstance().HideCommonWindow();
			// The render queue is set back to automatic only on confirm; cancel just hides the
			// window.
			layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
			RoomMainMenuLockDungeonState roomMainMenuLockDungeonState = GetParentStateMachine() as RoomMainMenuLockDungeonState;
			roomMainMenuLockDungeonState.UpdateExpirationDateSaveData();
			RoomViewController.GetInstance().DestroyLockDungeonView();
			RoomViewController.GetInstance().AddLockDungeonView();
			ChangeState<RoomMainMenuLockDungeonListState>();
		}, delegate
		{
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
			DialogController.GetInstance().HideCommonWindow();
		});
		// The label position and overlay are adjusted after the window is shown.
		DialogController.GetInstance().dialogUI.GetMessageWindowView().UpdateLbTxtPos(23f);
		DialogController.GetInstance().ShowCommonOverlay();
	}

	public void OnPressExitDeleteModeButton()
	{
		ChangeState<RoomMainMenuLockDungeonListState>();
	}

	public void OnPressLockDungeonListButton(string eventID, LockDungeonItemData data)
	{
		RoomViewController.GetInstance().GetLockDungeonListView().OnSelectItem(data);
	}

	/// <summary>
	/// Escape is ignored while a common window such as the confirmation is open. Otherwise it
	/// leaves delete mode like the exit button, not the whole screen.
	/// </summary>
	public virtual void EvPressEscapeKey()
	{
		if (DialogController.GetInstance().IsCommonWindowOpen())
		{
			Debug.LogWarning("RoomMainMenuLockDungeonDeleteState EvPressEscapeKey IsCommonWindowOpen");
		}
		else
		{
			OnPressExitDeleteModeButton();
		}
	}
}
