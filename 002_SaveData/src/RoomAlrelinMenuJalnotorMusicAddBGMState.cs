/*
 * Lets the player pick several tracks from the track list and append them to the play list in one
 * step. On entry it puts the shared JalnotorMusicView into AddBGMList mode and hooks its button
 * and cell callbacks, and on exit it nulls them again. Taps toggle track IDs in a pending list
 * that only this state holds. Decide hands that list to the view and moves to the play-list
 * editor, while Close and Cancel discard it. Cancel returns to the sub-state named in the parent's
 * prevSubStateNameFromAddBGMState, so whoever enters this state must set that name first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// やだもんメニュー坊主フォルダ ミュージックリストステートクラス
/// </summary>
public class RoomAlrelinMenuJalnotorMusicAddBGMState : StateMachine
{
    /// <summary>
    /// Pending picks in tap order. It holds no duplicates, because tapping an ID that is already
    /// here removes it instead. Close, Decide and Cancel clear it; a long press or Escape leaves it
    /// as it is.
    /// </summary>
    private List<string> _tempAddBGMList = new List<string>();

	/// <summary>
	/// ステート開始イベント
	/// </summary>
    protected override void EvStateEnter()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.ChangeMode(JalnotorMusicView.eMode.AddBGMList, false);
        view.onPressCloseButtonCallback = OnPressCloseButton;
        view.onPressDecideButtonCallbackForAddBGMList = OnPressDecideButton;
        view.onPressCancelButtonCallback = OnPressCancelButton;
        view.onPressCellCallback = OnPressCell;
        view.onLongPressCellCallback = OnLongPressCell;
    }

	/// <summary>
	/// ステート終了イベント
	/// </summary>
    protected override void EvStateExit()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.onPressCloseButtonCallback = null;
        view.onPressDecideButtonCallbackForAddBGMList = null;
        view.onPressCancelButtonCallback = null;
        view.onPressCellCallback = null;
        view.onLongPressCellCallback = null;
	}

    private void OnPressCloseButton()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        _tempAddBGMList.Clear();
        RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
        parent.ReturnPreviousState();
    }

    private void OnPressDecideButton()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_possitive");
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        // Only the view's play list changes here. Save data is written later, when the edit
        // state's Decide button commits the view's result.
        view.AddBGMListToPlayList(_tempAddBGMList);
        view.ResetSelectBGMListCell();
        // The list is cleared only after the view has been given it and the cell highlights have
        // been reset.
        _tempAddBGMList.Clear();
        ChangeState("RoomAlrelinMenuJalnotorMusicEditPlayListState");
    }

    private void OnPressCancelButton()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        _tempAddBGMList.Clear();
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.ResetSelectBGMListCell();
        RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
        // Goes back to the state recorded by the caller, for example
        // RoomAlrelinMenuJalnotorMusicEditPlayListState, after dropping the picks and highlights.
        ChangeState(parent.prevSubStateNameFromAddBGMState);
    }

    private void OnPressCell(string bgmID, int index)
    {
		//詳細show用
		RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
		// Runs on every tap, before the toggle, whether the tap will end up adding or removing the
		// track.
		parent.UpdateBGMSelected(bgmID);

        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        int playListCount = view.GetActivePlayListCellsCount();
        DRAudioManager.GetInstance().PlaySE("system_button_possitive");
        if(!_tempAddBGMList.Contains(bgmID))
        {
            // The cap counts the cells already in the play list plus the pending picks. With 95
            // cells and 3 picks, 98 < 99, so a fourth pick is accepted for 99 in all. The next tap
            // fails the check and opens the max dialog.
            if(playListCount + _tempAddBGMList.Count < 99)
            {
                _tempAddBGMList.Add(bgmID);
                view.SetSelectBGMListCell(bgmID, true, false);
            }
            else
            {
                parent.ShowMaxPlayListDialog(null);
            }
        }
        else
        {
            // Deselecting skips the cap check, so it works even when the list is full.
            _tempAddBGMList.Remove(bgmID);
            view.SetSelectBGMListCell(bgmID, false, false);
        }
    }

    private void OnLongPressCell(string bgmID)
    {
		//詳細show用
		RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
		parent.UpdateBGMSelected(bgmID);

		// The detail state reads this ID and returns to the state named on the next line.
		parent.selectedBGMID = bgmID;
        parent.prevSubStateNameFromDetailState = "RoomAlrelinMenuJalnotorMusicAddBGMState";
        ChangeState("RoomAlrelinMenuJalnotorMusicDetailState");
	}

    #region 入力管理

    /// <summary>
    /// Escapeキー押下
    /// </summary>
    public void EvPressEscapeKey()
    {
        RoomAlrelinMenuJalnotorMusicState rootParent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
        if (rootParent.IsEnabledPressBackButton())
        {
            // Escape skips the discard done by Close, so pending picks survive in the list.
            rootParent.ReturnPreviousState();
        }
    }

    #endregion
}
