/*
 * Runs the playlist screen of the music folder. On entry it switches the shared JalnotorMusicView
 * to playlist mode and points every button callback at this state's handlers. On exit it clears
 * all of them, so a later sub-state never gets presses meant for this one. Handlers play or stop
 * music through JalnotorMusicManager, mark the tapped song as seen in the parent
 * RoomAlrelinMenuJalnotorMusicState, or move to a sibling sub-state by name. Before moving to the
 * detail or add screens they set the parent's return-state fields, so those screens come back
 * here.
 */
using UnityEngine;

/// <summary>
/// やだもんメニュー坊主フォルダ プレイリストステートクラス
/// </summary>
public class RoomAlrelinMenuJalnotorMusicPlayListState : StateMachine
{
	/// <summary>
	/// ステート開始イベント
	/// </summary>
	protected override void EvStateEnter()
	{
		JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
		view.ChangeMode(JalnotorMusicView.eMode.PlayList, false);
		view.onPressCloseButtonCallback = OnPressCloseButton;
		view.onPressBGMListButtonCallback = OnPressBGMListButton;
		view.onPressPlayBGMButtonCallbackForPlayList = OnPressPlayButton;
		view.onPressStopBGMButtonCallback = OnPressStopButton;
		view.onPressEditButtonCallback = OnPressEditButton;
		view.onPressCellCallback = OnPressCell;
		view.onLongPressCellCallback = OnLongPressCell;
		view.onPressAddBGMCellCallback = OnPressAddBGMCell;

		// プレイリストから再生中なら停止ボタンと再生中の曲を表示
		JalnotorMusicManager manager = JalnotorMusicManager.GetInstance();
		// All three conditions must hold. Playback from another source, or suspended playback,
		// leaves the view as ChangeMode set it.
		if (manager.isActiveJalnotorMusic && !manager.isSuspendBGM && manager.references == JalnotorMusicManager.eReferences.PlayList)
		{
			view.ShowStopBGMButton();
			view.SetSelectPlayListCell(manager.currentIndexFromPlayList);
		}
	}

	/// <summary>
	/// ステート終了イベント
	/// </summary>
	protected override void EvStateExit()
	{
		// Every callback assigned in EvStateEnter is nulled here. A handler added there must also
		// be cleared here, or it keeps firing into this state after it has exited.
		JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
		view.onPressCloseButtonCallback = null;
		view.onPressBGMListButtonCallback = null;
		view.onPressPlayBGMButtonCallbackForPlayList = null;
		view.onPressStopBGMButtonCallback = null;
		view.onPressEditButtonCallback = null;
		view.onPressCellCallback = null;
		view.onLongPressCellCallback = null;
		view.onPressAddBGMCellCallback = null;
	}

	private void OnPressCloseButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		// This state must run as a sub-state of RoomAlrelinMenuJalnotorMusicState, because the
		// as-cast gives null under any other parent.
		RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
		parent.ReturnPreviousState();
	}

	private void OnPressBGMListButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		ChangeState("RoomAlrelinMenuJalnotorMusicBGMListState");
	}

	private void OnPressPlayButton(int index)
	{
		// A negative index means no cell is selected. With 3 songs and nothing selected, -1
		// becomes 0, cell 0 is highlighted and play starts at the first song. With an empty
		// playlist only the negative sound plays.
		JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
		// 未選択ならプレイリストの先頭から。空なら再生しない
		if (index < 0)
		{
			if (SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList.Count == 0)
			{
				DRAudioManager.GetInstance().PlaySE("system_button_negative");
				return;
			}
			index = 0;
			view.SetSelectPlayListCell(index);
		}

		Debug.Log("RoomAlrelinMenuJalnotorMusicPlayListState OnPressPlayButton index:" + index);
		JalnotorMusicManager.GetInstance().PlayJalnotorBGMFromPlayList(index, JalnotorMusicManager.ePlayMode.Normal);
		view.ShowStopBGMButton();
	}

	private void OnPressStopButton()
	{
		// Stops through the manager first, then swaps the button back so the view matches the
		// stopped playback.
		JalnotorMusicManager.GetInstance().StopJalnotorBGM();
		RoomViewController.GetInstance().GetJalnotorMusicView().ShowPlayBGMButton();
	}

	private void OnPressEditButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		ChangeState("RoomAlrelinMenuJalnotorMusicEditPlayListState");
	}

	private void OnPressCell(string bgmID, int index)
	{
		RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
		// Marks the tapped song as seen before playing. UpdateBGMSelected ignores IDs that are
		// empty or not unlocked.
		parent.UpdateBGMSelected(bgmID);

		JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
		// タップした曲からプレイリスト順に再生
		JalnotorMusicManager.GetInstance().PlayJalnotorBGMFromPlayList(index, JalnotorMusicManager.ePlayMode.Normal, true);
		view.ShowStopBGMButton();
		// The highlight uses the same index passed to the manager, so the highlighted cell matches
		// the playing position.
		view.SetSelectPlayListCell(index);
	}

	private void OnLongPressCell(string bgmID)
	{
		RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
		parent.UpdateBGMSelected(bgmID);

		// The detail state needs the selected ID and the name of the state to return to. Both must
		// be set before ChangeState.
		parent.selectedBGMID = bgmID;
		parent.prevSubStateNameFromDetailState = "RoomAlrelinMenuJalnotorMusicPlayListState";
		ChangeState("RoomAlrelinMenuJalnotorMusicDetailState");
	}

	private void OnPressAddBGMCell()
	{
		RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		// The playlist is capped at 99. With 99 songs the dialog opens and the add state is never
		// entered; with 98 the add screen opens.
		if (SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList.Count >= 99)
		{
			parent.ShowMaxPlayListDialog(null);
			return;
		}

		// Clears any earlier BGM list selection so the add screen starts with nothing picked.
		RoomViewController.GetInstance().GetJalnotorMusicView().ResetSelectBGMListCell();
		// 追加をキャンセルしたらプレイリストへ戻る
		parent.prevSubStateNameFromAddBGMState = "RoomAlrelinMenuJalnotorMusicPlayListState";
		ChangeState("RoomAlrelinMenuJalnotorMusicAddBGMState");
	}

	#region 入力管理

	/// <summary>
	/// Escapeキー押下
	/// </summary>
	public void EvPressEscapeKey()
	{
		RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
		// Escape is dropped while a dialog is open or the list is repositioning. Otherwise it
		// closes the whole music folder, like the close button but without its sound.
		if (!parent.IsEnabledPressBackButton())
		{
			return;
		}

		parent.ReturnPreviousState();
	}

	#endregion
}
