using System;
using UnityEngine;
using UnityEngine.UI;
using SaveData;
using Town;

/// <summary>
/// Room報酬画面初期化ステートマシン.
/// </summary>
public class RoomRewardStartState : StateMachine
{
    /// <summary>
    /// Raises the state enter event.
    /// </summary>
    protected override void EvStateEnter()
    {
		ShowRewardView();
    }
    
    /// <summary>
    /// Raises the state exit event.
    /// </summary>
    protected override void EvStateExit()
    {
    }
    
	/// <summary>
	/// Showing the reward view.
	/// </summary>
	private void ShowRewardView()
	{
		// ホームUIを生成したのでメモリを開放（Profilerで一瞬止まっているように見えるが動作には影響しない）
		Profiler.Reset();
		// Sprite objects are released before UnloadUnusedAssets so their assets count as unused in
		// the same pass.
		DRAssetBundleManager.GetInstance().UnloadNonReferenceSpriteStudioObject();
		Profiler.StartProfile("RoomRewardStartState_Initialize_UnloadUnusedAssets");
		Resources.UnloadUnusedAssets();
		Profiler.EndProfile("RoomRewardStartState_Initialize_UnloadUnusedAssets");
		Profiler.StartProfile("RoomRewardStartState_Initialize_System.GC.Collect");
		System.GC.Collect();
		Profiler.EndProfile("RoomRewardStartState_Initialize_System.GC.Collect");
		Profiler.PrintResults();
		Profiler.Reset();


		SystemUIController.GetInstance().HideLoadingText();
		DialogController.GetInstance().dialogUI.playerPannelPref.SetActive(true);

		// Assumes the parent is RoomRewardState; any other parent makes state null and the next
		// line throws.
		RoomRewardState state = GetParentStateMachine() as RoomRewardState;
		string rewardType = RoomState.GetInstance().rewardType;
		// The flag is true only for middle rewards, which change how the reward view is laid out.
		DialogController.GetInstance().dialogUI.AddRewardView(state.rewardContentsInfoList, rewardType == "middlereward", state.startGameGp);
		DialogController.GetInstance().dialogUI.HideBigRewardTitleWithItems();

		// Big rewards and escapes pass false for the last argument, every other case passes true;
		// the item set and order are the same in both branches.
		if (RoomState.GetInstance().rewardType == "bigreward" || RoomState.GetInstance().isEscapeDungeon) {
			DialogController.GetInstance().dialogUI.AddSpecialDropObject("SpecialDrop_Onigiri", state.specialDropOnigiriCount, false);
			DialogController.GetInstance().dialogUI.AddSpecialDropObject("SpecialDrop_DungeonKey", state.specialDropDungeonKeyCount, false);
			DialogController.GetInstance().dialogUI.AddSpecialDropObject("SpecialDrop_Souko", state.specialDropSoukoCount, false);

			// 新たに消費される鍵の予定を取得してみる
			if (state.specialDropCustomDungeonKeyCountDictionary != null) {
				// Null means the player had no entries at state entry, so the loop is skipped
				// rather than run on an empty dictionary.
				foreach (string itemKey in state.specialDropCustomDungeonKeyCountDictionary.Keys) {
					DialogController.GetInstance().dialogUI.AddSpecialDropObject(itemKey, state.specialDropCustomDungeonKeyCountDictionary[itemKey], false);
				}
			}

			if (state.specialDropEventItemCountDictionary != null) {
				foreach (string itemKey in state.specialDropEventItemCountDictionary.Keys) {
					DialogController.GetInstance().dialogUI.AddSpecialDropObject(itemKey, state.specialDropEventItemCountDictionary[itemKey], false);
				}
			}
		}
		else {
			DialogController.GetInstance().dialogUI.AddSpecialDropObject("SpecialDrop_Onigiri", state.specialDropOnigiriCount, true);
			DialogController.GetInstance().dialogUI.AddSpecialDropObject("SpecialDrop_DungeonKey", state.specialDropDungeonKeyCount, true);
			DialogController.GetInstance().dialogUI.AddSpecialDropObject("SpecialDrop_Souko", state.specialDropSoukoCount, true);

			// 新たに消費される鍵の予定を取得してみる
			if (state.specialDropCustomDungeonKeyCountDictionary != null) {
				foreach (string itemKey in state.specialDropCustomDungeonKeyCountDictionary.Keys) {
					DialogController.GetInstance().dialogUI.AddSpecialDropObject(itemKey, state.specialDropCustomDungeonKeyCountDictionary[itemKey], true);
				}
			}

			if (state.specialDropEventItemCountDictionary != null) {
				foreach (string itemKey in state.specialDropEventItemCountDictionary.Keys) {
					DialogController.GetInstance().dialogUI.AddSpecialDropObject(itemKey, state.specialDropEventItemCountDictionary[itemKey], true);
				}
			}
		}

		// Arguments are passed as strings, as the event sequence functions take them.
		EventSequenceFunctions.GetInstance().ExcuteEventFadeIn("1.0", "1000", "4000");

		// 演出終了後に開始
		float WAIT_TIME = 1.0f;

		// Runs one second after the fade-in starts so the drops are on screen before the next
		// state.
		QUABERENActionDelay.Action(WAIT_TIME).Play(delegate() {
			string rt = RoomState.GetInstance().rewardType;

			// ミッション結果確認（トロフィーの前に挿入）
			string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
			DungeonsMasterData dungeonData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID);
			string addChallengeMissionID = GameState.GetInstance().addChallengeMissionID;
			// dungeonData is dereferenced here before the null check below, so a missing master
			// entry throws here.
			string missionID = string.IsNullOrEmpty(addChallengeMissionID) ? dungeonData.challengeMissionID : addChallengeMissionID;
			
			if (dungeonData != null && dungeonData.isEvent) {
				if (rt == "middlereward" || rt == "smallreward") {
					DRAudioManager.GetInstance().PlayBGM("bgm_pre_pyramid", 1f, true);
				}
			}

			// Uses rewardType captured before the delay, while rt is read again inside the
			// callback; the two can differ if rewardType changes during the wait.
			if (rewardType == "bigreward") {
				if (string.IsNullOrEmpty(missionID) == false) {
					ChangeState("RoomRewardMissionResultState");
				}
				else {
					ChangeState("RoomRewardGetTrophyState");
				}
			}
			else {
				// Every non-big reward, including escapes, goes to the kakera state and never to
				// the mission result.
				ChangeState("RoomRewardGetKakeraState");
			}
		});
	}
}
