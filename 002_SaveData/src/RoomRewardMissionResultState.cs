using UnityEngine;
using UnityEngine.UI;
using SaveData;
using TownData;

/// <summary>
/// Room報酬ミッション結果画面ステートマシン.
/// </summary>
public class RoomRewardMissionResultState : StateMachine {
	/// <summary>
	/// Raises the state enter event.
	/// </summary>
	protected override void EvStateEnter() {
		// A no-op handler, not null, is installed first so a tap during the big-reward mission
		// dialog does nothing until the dialog clears it in its own first callback.
		DialogController.GetInstance().dialogUI.onPressTapAreaCallbackWhenBigReward = delegate() { return;};
		ShowMissionResult();
	}
	
	/// <summary>
	/// Raises the state exit event.
	/// </summary>
	protected override void EvStateExit() {
	}

	/// <summary>
	/// ミッション結果画面表示.
	/// </summary>
	private void ShowMissionResult() {

		// ミッションクリア表示
		string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
		DungeonsMasterData dungeonData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID);
		string addChallengeMissionID = GameState.GetInstance().addChallengeMissionID;
		// A mission added by a challenge takes priority; the dungeon's own challenge mission is
		// only the fallback when that ID is null or empty.
		string missionID = string.IsNullOrEmpty(addChallengeMissionID) ? dungeonData.challengeMissionID : addChallengeMissionID;
		DialogController.GetInstance().dialogUI.AddMissionClear(missionID, delegate() {
			// Restores null so later big-reward dialogs get their default tap handling again.
			DialogController.GetInstance().dialogUI.onPressTapAreaCallbackWhenBigReward = null;
		}, delegate() {
			// 次へ
			ChangeState("RoomRewardGetTrophyState");
		});
	}
}
