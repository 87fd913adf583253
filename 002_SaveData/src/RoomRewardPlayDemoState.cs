using UnityEngine;
using UnityEngine.UI;
using SaveData;

/// <summary>
/// Room報酬演出画面ステートマシン.
/// </summary>
public class RoomRewardPlayDemoState : StateMachine
{
	/// <summary>
	/// Raises the state enter event.
	/// </summary>
	protected override void EvStateEnter()
	{
		PlayDemoAnimation();
	}
	
	/// <summary>
	/// Raises the state exit event.
	/// </summary>
	protected override void EvStateExit()
	{
	}

    /// <summary>
    /// 演出開始.
    /// </summary>
    private void PlayDemoAnimation()
    {
        // 演出終了後に開始
        DialogController.GetInstance().dialogUI.AddBigRewardDemo(delegate() {
			// After a bad-access purchase error the flow stops here and shows the error dialog; no
			// transition to the event state happens.
			if (PlayerParamsManager.GetInstance().purchaseState == ePurchaseState.BAD_ACCESS_ERROR) {
				PlayerParamsManager.GetInstance().ShowInAppPurchaseErrorDialog();
			} else {
				// 次のステートへ
				ChangeState("RoomRewardPlayEventState");
			}
        });
    }
}
