/*
 * Parent state of the music folder. On entry it builds the JalnotorMusicView from the player's
 * unlocked song IDs, playlist and seen-song IDs, then starts in the BGM list sub-state. On exit it
 * removes the view, so sub-states can rely on the view existing while they run. Sub-states share
 * three strings through it: the selected song and the states to return to from the detail and add
 * screens. It also owns the seen-song record, the back-button guard and the playlist-full dialog.
 */
using System;
using UnityEngine;

/// <summary>
/// やだもんメニュー坊主フォルダ ステートクラス
/// </summary>
// RoomState
// └ RoomAlrelinMenuJalnotorMusicState
// 　├ RoomAlrelinMenuJalnotorMusicBGMListState
// 　├ RoomAlrelinMenuJalnotorMusicPlayListState
// 　├ RoomAlrelinMenuJalnotorMusicEditPlayListState
// 　├ RoomAlrelinMenuJalnotorMusicAddBGMState
// 　├ RoomAlrelinMenuJalnotorMusicChangeOrderState / ChangeOrderCompleteState
// 　└ RoomAlrelinMenuJalnotorMusicDetailState
public class RoomAlrelinMenuJalnotorMusicState : StateMachine
{
	private string _selectedBGMID = null;

	// 詳細を閉じた時に戻るステート名
	private string _prevSubStateNameFromDetailState = null;

	// 曲の追加をキャンセルした時に戻るステート名
	private string _prevSubStateNameFromAddBGMState = null;

	public string selectedBGMID
	{
		get { return _selectedBGMID; }
		set { _selectedBGMID = value; }
	}

	public string prevSubStateNameFromDetailState
	{
		get { return _prevSubStateNameFromDetailState; }
		set { _prevSubStateNameFromDetailState = value; }
	}

	public string prevSubStateNameFromAddBGMState
	{
		get { return _prevSubStateNameFromAddBGMState; }
		set { _prevSubStateNameFromAddBGMState = value; }
	}

	/// <summary>
	/// ステート開始イベント
	/// </summary>
	protected override void EvStateEnter()
	{
		SaveData.PlayerParams playerParams = SaveDataManager.GetInstance().PlayerParams;
		RoomViewController.GetInstance().CreateJalnotorMusicView(playerParams.unlockJalnotorMusicIDs, playerParams.jalnotorMusicPlayList, playerParams.unlockJalnotorMusicIDSelected);
		// The view must exist before the sub-state starts, because the sub-state's EvStateEnter
		// fetches it and assigns callbacks.
		ChangeSubState("RoomAlrelinMenuJalnotorMusicBGMListState");
	}

	/// <summary>
	/// ステート終了イベント
	/// </summary>
	protected override void EvStateExit()
	{
		RoomViewController.GetInstance().RemoveJalnotorMusicView();
	}

	/// <summary>
	/// 坊主フォルダを閉じて、やだもんメニューに戻る
	/// </summary>
	public void ReturnPreviousState()
	{
		ChangeState("RoomAlrelinMenuState");
	}

	/// <summary>
	/// 曲を閲覧済みにする (解放済みの曲のみ)
	/// </summary>
	public void UpdateBGMSelected(string bgmID)
	{
		SaveData.PlayerParams playerParams = SaveDataManager.GetInstance().PlayerParams;
		// Only non-empty, unlocked IDs are recorded. The Contains check keeps the seen list free
		// of duplicates, so tapping the same song twice adds it once.
		if (string.IsNullOrEmpty(bgmID) || !playerParams.unlockJalnotorMusicIDs.Contains(bgmID))
		{
			return;
		}
		if (!playerParams.unlockJalnotorMusicIDSelected.Contains(bgmID))
		{
			playerParams.unlockJalnotorMusicIDSelected.Add(bgmID);
		}
	}

	/// <summary>
	/// ダイアログ表示中、リストの再配置中は戻るボタンを受け付けない
	/// </summary>
	public bool IsEnabledPressBackButton()
	{
		if (DialogController.GetInstance().IsCommonWindowOpen())
		{
			return false;
		}
		JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
		// When the view is absent, only the dialog check applies.
		if (view != null && view.isRepositionNow)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// プレイリストが上限 (99曲) に達した時のダイアログ
	/// </summary>
	public void ShowMaxPlayListDialog(Action callback)
	{
		string text = LocalizedStringManager.GetInstance().getLocalizedString("UI_AlrelinMenu_JalnotorMusic_PlayList_Max", true);
		// The close handler hides the dialog before running the callback, so a callback that opens
		// another dialog keeps it open. A null callback just closes.
		DialogController.GetInstance().ShowCommonWindow(RoomViewController.GetInstance().roomMessagePannelPref, text, "center", 0, () => {
			DialogController.GetInstance().HideCommonWindow();
			if (callback != null)
			{
				callback();
			}
		});
	}
}
