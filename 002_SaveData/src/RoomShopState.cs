/*
 * Sets the shop's next sub-state, return state and target panel before handing entry to the base
 * shop state. On return it plays a ready event instead of falling back to the room idle state.
 */
using UnityEngine;

/// <summary>
/// Room商店ステートマシン.
/// </summary>
public class RoomShopState : BaseShopState
{
    /// <summary>
    /// Raises the begin event.
    /// </summary>
    protected override void EvStateEnter()
    {
		// 次画面定義
		this.nextSubStateName = "RoomShopConnectState";
		this.returnStateName  = "RoomIdleState";
		this.targetObject     = RoomViewController.GetInstance().roomContentsMenuPannelPref;
		base.EvStateEnter();
    }

    /// <summary>
    /// 前の状態に戻る.
    /// </summary>
    public override void ReturnPreviousState()
    {
        // A ready event takes priority over going back to the stored return state.
        if (SaveDataManager.GetInstance().EventControl.CheckEventReadyThenCall()) {
            RoomViewController.GetInstance().ResetDuckSignal();
            RoomState.GetInstance().ResetPlayableEventName();
            ChangeState("RoomPlayPlayableEventState");
        } else {
            ChangeState(this.returnStateName);
        }
    }
}
