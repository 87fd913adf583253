using UnityEngine;
using UnityEngine.UI;
using SaveData;
using TownData;

/// <summary>
/// Room報酬演出画面ステートマシン.
/// </summary>
public class RoomRewardShowScoreState : StateMachine {
	/// <summary>
	/// Raises the state enter event.
	/// </summary>
	protected override void EvStateEnter() {
		ShowScoreAnimation();
	}
	
	/// <summary>
	/// Raises the state exit event.
	/// </summary>
	protected override void EvStateExit() {
	}
	
	/// <summary>
	/// ダンジョン攻略度演出を表示
	/// </summary>
	private void ShowScoreAnimation() {
		DialogController.GetInstance().dialogUI.HideBigRewardTitleWithItems();
		// Only the middle reward leaves a modal and common window open, so only that path removes
		// them before the score.
		if (RoomState.GetInstance().rewardType == "middlereward") {
			DialogController.GetInstance().dialogUI.RemoveModal();
			DialogController.GetInstance().HideCommonWindow();
		}
		DialogController.GetInstance().dialogUI.AddBigRewardScore(delegate() {
			// 次へ
			ChangeState("RoomRewardPlayDemoState");
		});
	}
}
