/*
 * Browse state for the full track list. Tapping a cell plays that track on loop, and buttons play,
 * stop, add the chosen track to the saved play list, or open the play list. On entry it puts the
 * shared view into BGMList mode, wires the callbacks that exit later nulls, and rebuilds the
 * screen from JalnotorMusicManager and save data. The stop button appears only while music is
 * active and not suspended. The highlighted cell is the manager's current track, or else the first
 * unlocked ID. A long press opens the detail state after recording this state as the place to
 * return to.
 */
using UnityEngine;

/// <summary>
/// やだもんメニュー坊主フォルダ ミュージックリストステートクラス
/// </summary>
public class RoomAlrelinMenuJalnotorMusicBGMListState : StateMachine
{
	/// <summary>
	/// ステート開始イベント
	/// </summary>
    protected override void EvStateEnter()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.ChangeMode(JalnotorMusicView.eMode.BGMList, false);
        view.onPressCloseButtonCallback = OnPressCloseButton;
        view.onPressPlayListButtonCallback = OnPressPlayListButton;
        view.onPressPlayBGMButtonCallbackForBGMList = OnPressPlayButton;
        view.onPressStopBGMButtonCallback = OnPressStopButton;
        view.onPressAddBGMButtonCallback = OnPressAddBGMButton;
        view.onPressCellCallback = OnPressCell;
        view.onLongPressCellCallback = OnLongPressCell;

        JalnotorMusicManager manager = JalnotorMusicManager.GetInstance();
        // The stop button shows only while Jalnotor music is active and not suspended.
        if(manager.isActiveJalnotorMusic && !manager.isSuspendBGM)
        {
            view.ShowStopBGMButton();
        }

        // If nothing has yet been played from the list, the first unlocked ID is highlighted
        // instead. With no unlocked IDs at all, no cell is highlighted.
        if(!string.IsNullOrEmpty(manager.currentBGMIDFromBGMList))
        {
            view.SetSelectBGMListCell(manager.currentBGMIDFromBGMList, true, true);
        }
        else if(SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Count > 0)
        {
            string bgmID = SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs[0];
            view.SetSelectBGMListCell(bgmID, true, true);
        }
    }

	/// <summary>
	/// ステート終了イベント
	/// </summary>
    protected override void EvStateExit()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.onPressCloseButtonCallback = null;
        view.onPressPlayListButtonCallback = null;
        view.onPressPlayBGMButtonCallbackForBGMList = null;
        view.onPressStopBGMButtonCallback = null;
        view.onPressAddBGMButtonCallback = null;
        view.onPressCellCallback = null;
        view.onLongPressCellCallback = null;
    }

    private void OnPressCloseButton()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
        parent.ReturnPreviousState();
    }

    private void OnPressPlayListButton()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_possitive");
        ChangeState("RoomAlrelinMenuJalnotorMusicPlayListState");
    }

    private void OnPressPlayButton(string bgmID)
    {
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        bool isSelectListTop = false;
        // An empty ID means no cell is selected. The code falls back to the first unlocked track
        // and highlights it. If nothing is unlocked, it plays the negative sound and returns
        // without starting any music.
        if(string.IsNullOrEmpty(bgmID))
        {
            if(SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Count == 0)
            {
                DRAudioManager.GetInstance().PlaySE("system_button_negative");
                return;
            }

            bgmID = SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs[0];
            isSelectListTop = true;
            view.SetSelectBGMListCell(bgmID, true, true);
        }

        Debug.Log("RoomAlrelinMenuJalnotorMusicBGMListState OnPressPlayButton bgmID:" + bgmID);
        // isSelectListTop is true here only when the fallback chose the track; a direct cell tap
        // always passes true.
        JalnotorMusicManager.GetInstance().PlayJalnotorBGMFromBGMList(bgmID, JalnotorMusicManager.ePlayMode.Loop, isSelectListTop);
        view.ShowStopBGMButton();
    }

    private void OnPressStopButton()
    {
        JalnotorMusicManager.GetInstance().StopJalnotorBGM();
        // Stopping swaps the view back to the play button, the reverse of the ShowStopBGMButton
        // calls.
        RoomViewController.GetInstance().GetJalnotorMusicView().ShowPlayBGMButton();
    }

    private void OnPressAddBGMButton(string bgmID)
    {
        // An empty ID is rejected with a warning and the negative sound, and nothing is added.
        if(string.IsNullOrEmpty(bgmID))
        {
            Debug.LogWarning("RoomAlrelinMenuJalnotorMusicBGMListState OnPressAddBGMButton bgmID is empty.");
            DRAudioManager.GetInstance().PlaySE("system_button_negative");
            return;
        }

        DRAudioManager.GetInstance().PlaySE("system_button_possitive");

        // Unlike the add state, this checks the saved list's count, not the view's cells, and
        // writes to save data at once. At 98 entries the add goes through and the list reaches 99;
        // at 99 the max dialog shows.
        if(SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList.Count < 99)
        {
            SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList.Add(bgmID);
            JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
            // The saved list and the view are updated in the same branch, so both gain the track
            // together.
            view.AddBGMToPlayList(bgmID);
        }
        else
        {
            RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
            parent.ShowMaxPlayListDialog(null);
        }
    }

    private void OnPressCell(string bgmID, int index)
    {
		//詳細show用
		RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
		parent.UpdateBGMSelected(bgmID);

        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        // A tap starts the track straight away and moves the highlight; there is no separate
        // select step.
        JalnotorMusicManager.GetInstance().PlayJalnotorBGMFromBGMList(bgmID, JalnotorMusicManager.ePlayMode.Loop, true);
        view.ShowStopBGMButton();
        view.SetSelectBGMListCell(bgmID, true, true);
    }

    private void OnLongPressCell(string bgmID)
    {
		//詳細show用
		RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
		parent.UpdateBGMSelected(bgmID);

		parent.selectedBGMID = bgmID;
        // The detail state's Close button sends control back here through this name.
        parent.prevSubStateNameFromDetailState = "RoomAlrelinMenuJalnotorMusicBGMListState";
        ChangeState("RoomAlrelinMenuJalnotorMusicDetailState");
	}

    #region 入力管理

    /// <summary>
    /// Escapeキー押下
    /// </summary>
    public void EvPressEscapeKey()
    {
        RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
        // When the parent refuses back navigation, the refusal is logged and the key press is
        // ignored.
        if(!parent.IsEnabledPressBackButton())
        {
            Debug.LogWarning("RoomAlrelinMenuJalnotorMusicBGMListState EvPressEscapeKey parent.IsEnabledPressBackButton():false");
            return;
        }
        
        parent.ReturnPreviousState();
    }

    #endregion
}
