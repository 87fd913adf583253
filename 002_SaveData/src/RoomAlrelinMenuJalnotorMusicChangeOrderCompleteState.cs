/*
 * Waits for the view's cell-settling animation after a reorder: entry starts FinishChangeOrderCell
 * with a completion callback, and only when that callback fires does control return to the
 * play-list edit state.
 */
using UnityEngine;

/// <summary>
/// やだもんメニュー坊主フォルダ プレイリスト並び替え完了ステートクラス
/// </summary>
public class RoomAlrelinMenuJalnotorMusicChangeOrderCompleteState : StateMachine
{
	/// <summary>
	/// ステート開始イベント
	/// </summary>
    protected override void EvStateEnter()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.FinishChangeOrderCell(OnCompleteTweenCell);
    }

	/// <summary>
	/// ステート終了イベント
	/// </summary>
    protected override void EvStateExit()
	{
        // 何もしない
    }

    private void OnCompleteTweenCell()
    {
        ChangeState("RoomAlrelinMenuJalnotorMusicEditPlayListState");
    }
}
