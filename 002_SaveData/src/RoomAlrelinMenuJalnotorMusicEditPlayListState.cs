/*
 * Edit mode for the play list. The view holds the working order, and this state decides when that
 * order is saved. Decide copies the view's result into save data; Cancel pushes the saved list
 * back into the view, dropping the edits. Both then go to the play list state. From here the
 * add-tracks and detail states are told to return to this state, while a reorder comes back
 * through the completion state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// やだもんメニュー坊主フォルダ プレイリスト編集ステートクラス
/// </summary>
public class RoomAlrelinMenuJalnotorMusicEditPlayListState : StateMachine
{
	/// <summary>
	/// ステート開始イベント
	/// </summary>
    protected override void EvStateEnter()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.ChangeMode(JalnotorMusicView.eMode.EditPlayList, false);
        view.onPressCloseButtonCallback = OnPressCloseButton;
        view.onPressDecideButtonCallback = OnPressDecideButton;
        view.onPressCancelButtonCallback = OnPressCancelButton;
        view.onLongPressCellCallback = OnLongPressCell;
        view.onPressAddBGMCellCallback = OnPressAddBGMCell;
        view.onPressCellChangeOrderButtonCallback = OnPressCellChangeOrderButton;
    }

	/// <summary>
	/// ステート終了イベント
	/// </summary>
    protected override void EvStateExit()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.onPressCloseButtonCallback = null;
        view.onPressDecideButtonCallback = null;
        view.onPressCancelButtonCallback = null;
        view.onLongPressCellCallback = null;
        view.onPressAddBGMCellCallback = null;
        view.onPressCellChangeOrderButtonCallback = null;
    }

    private void OnPressCloseButton()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
        parent.ReturnPreviousState();
    }

    private void OnPressDecideButton(List<string> result)
    {
        DRAudioManager.GetInstance().PlaySE("system_button_possitive");
        // A new list is built from the result, so later changes the view makes to its own list do
        // not reach save data.
        SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList = new List<string>(result);
        ChangeState("RoomAlrelinMenuJalnotorMusicPlayListState");
    }

    private void OnPressCancelButton()
    {
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        List<string> playList = SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList;
        // Restoring the view from the saved list undoes adds and reorders made since entry,
        // including tracks appended by the add state.
        view.UpdatePlayList(playList);
        ChangeState("RoomAlrelinMenuJalnotorMusicPlayListState");
    }

    private void OnLongPressCell(string bgmID)
    {
        RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
        parent.selectedBGMID = bgmID;
        parent.prevSubStateNameFromDetailState = "RoomAlrelinMenuJalnotorMusicEditPlayListState";
        ChangeState("RoomAlrelinMenuJalnotorMusicDetailState");
    }

    private void OnPressAddBGMCell()
    {
        RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        DRAudioManager.GetInstance().PlaySE("system_button_possitive");
        // The view's cell count includes uncommitted additions. At 99 cells the max dialog opens
        // and the add state is not entered.
        int playListCount = view.GetActivePlayListCellsCount();
        if(playListCount >= 99)
        {
            parent.ShowMaxPlayListDialog(null);
            return;
        }

        // Old highlights are cleared and the return state is recorded before switching, because
        // the add state's Cancel reads prevSubStateNameFromAddBGMState.
        view.ResetSelectBGMListCell();
        parent.prevSubStateNameFromAddBGMState = "RoomAlrelinMenuJalnotorMusicEditPlayListState";
        ChangeState("RoomAlrelinMenuJalnotorMusicAddBGMState");
    }

    private void OnPressCellChangeOrderButton()
    {
        // No sound plays here. The reorder state later hands control to the completion state,
        // which comes back here.
        ChangeState("RoomAlrelinMenuJalnotorMusicChangeOrderState");
    }

    #region 入力管理

    /// <summary>
    /// Escapeキー押下
    /// </summary>
    public void EvPressEscapeKey()
    {
        RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
        // Escape is ignored while the parent disallows back navigation; otherwise the parent
        // handles the return.
        if(!parent.IsEnabledPressBackButton())
        {
            return;
        }
        
        parent.ReturnPreviousState();
    }

    #endregion
}
