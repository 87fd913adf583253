using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SaveData;
using TownData;

/// <summary>
/// Room報酬演出画面Eventステートマシン.
/// </summary>
public class RoomRewardPlayEventState : StateMachine {
	/// <summary>
	/// Raises the state enter event.
	/// </summary>
	protected override void EvStateEnter() {
		PlayEvent();
	}

	/// <summary>
	/// Raises the state exit event.
	/// </summary>
	protected override void EvStateExit() {
		// BGMを再生リストに戻す
		JalnotorMusicManager.GetInstance().UpdatePlayedBGMListFromReserve();
	}

	/// <summary>
	/// Eventを再生
	/// </summary>
	private void PlayEvent() {
		// The status view is reset to the previous level and experience so the event can animate
		// the level-up from there.
		RoomViewController.GetInstance().statusView.Show();
		RoomViewController.GetInstance().statusView.forceLevel(SaveDataManager.GetInstance().PlayerParams.prevLevel.ToString());
		RoomViewController.GetInstance().statusView.updatePrevExpView();
		RoomViewController.GetInstance().statusView.updatePreApByLevelUp();

		// 報酬EventProc
		string rewardType = RoomState.GetInstance().rewardType;

		// Any other reward type, including null, skips the home update but still waits for events
		// and moves on.
		switch (rewardType) {
			case "bigreward":
				RoomState.GetInstance().ChangeHomeWithUpdateExpLevel(rewardType, DungeonResult.BIGREWARD);
				break;
			case "middlereward":
				RoomState.GetInstance().ChangeHomeWithUpdateExpLevel(rewardType, DungeonResult.MIDDLEREWARD);
				break;
			case "smallreward":
				RoomState.GetInstance().ChangeHomeWithUpdateExpLevel(rewardType, DungeonResult.SMALLREWARD);
				break;
		}

		StartCoroutine(ChangeNextState());
	}

	/// <summary>
	/// Eventが再生終了したら次へ
	/// </summary>
	/// <returns></returns>
	private IEnumerator ChangeNextState()
	{
		// 終了用の「WaitForEndOfFrame」は止める設定の場合があるので「WaitForSeconds」にしている
		yield return new WaitForSeconds(Time.deltaTime);
		// Polls once per frame-length wait until the event sequence stops; if isPlaying never
		// clears, this state never advances.
		while (EventSequenceFunctions.GetInstance().isPlaying)
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}
		
		// メモリ開放
		Resources.UnloadUnusedAssets();
		// Unloading and collecting before the next screen keeps event assets from piling up across
		// states.
		System.GC.Collect();
		
		// 終了したら次の画面へ
		ChangeState("RoomRewardConnectState");
	}
}
