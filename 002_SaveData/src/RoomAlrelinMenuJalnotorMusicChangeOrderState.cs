/*
 * Drag-to-reorder step of the play-list editor. Entry starts reordering in the shared view and
 * hooks the release callback, which hands off to the completion state. Exit clears that hook, so a
 * release no longer calls into this state.
 */
using UnityEngine;

/// <summary>
/// やだもんメニュー坊主フォルダ プレイリスト並び替えステートクラス
/// </summary>
public class RoomAlrelinMenuJalnotorMusicChangeOrderState : StateMachine
{
	/// <summary>
	/// ステート開始イベント
	/// </summary>
    protected override void EvStateEnter()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.StartChangeOrderCell();
        view.onReleaseChangeOrderCellCallback = OnReleaseCell;
    }

	/// <summary>
	/// ステート終了イベント
	/// </summary>
    protected override void EvStateExit()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.onReleaseChangeOrderCellCallback = null;
    }

    private void OnReleaseCell()
    {
        ChangeState("RoomAlrelinMenuJalnotorMusicChangeOrderCompleteState");
    }
}
