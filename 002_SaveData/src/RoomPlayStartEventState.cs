/*
 * Starts the home screen and replays the reward flow of a dungeon run recorded as incomplete. With
 * no record, it clears the record and changes home with empty arguments. With one, it reserves the
 * matching reward event with the saved experience and level-up flag, runs the room INIT event and
 * rebuilds the home after 0.5 s. A coroutine then waits out the delay and any playing event, and
 * routes to a ready event, the sweep event, a forced announcement or room idle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ホーム画面->開始状態.
/// </summary>
public class RoomPlayStartEventState : StateMachine
{
	protected override void EvStateEnter()
	{
		PlayStartEvent();
	}
	
	protected override void EvStateExit()
	{
		App.GetInstance().SetFastForwardMode(false, () => {
			RoomViewController.GetInstance().SetActiveRoomFastForwardObject(false);
		});
		JalnotorMusicManager.GetInstance().UpdatePlayedBGMListFromReserve();
	}

	private void PlayStartEvent()
	{
		// 「途中終了イベント」の状態を取得する.
		string incompleteEvent = PlayerParamsManager.GetInstance().GetInCompleteEvent();
		
		// 待機時間
		float delay = 0.0f;
		
		// 途中終了イベントが無ければそのまま最初へ.
		if (incompleteEvent == string.Empty)
		{
			// Only an exact empty string counts as no incomplete event; any other value, known or
			// not, takes the reward branch.
			PlayerParamsManager.GetInstance().ClearIncompleteEvent();
			MelteRen.GetInstance().ChangeHome (string.Empty, string.Empty, string.Empty, string.Empty);
			RoomViewController.GetInstance().statusView.updateAll(false);
			PlayerParamsManager.GetInstance().updateApView();
		}
		// 途中終了イベントがあった時の処理
		else 
		{
			// レベルアップ判定
			if (SaveDataManager.GetInstance().PlayerParams.isLevelUp == 1)
			{
				RoomState.GetInstance().isLevelUp = true;
			}

			// 経験値の取得.
			RoomState.GetInstance().exp = SaveDataManager.GetInstance().PlayerParams.addExp;

			// 途中で終わったイベントを再生.
			string eventID = "smallreward";
			// BIGREWARD maps to bigreward, MIDDLEREWARD to middlereward, and any other value to
			// smallreward.
			if (incompleteEvent == RoomState.InCompleteEventType.BIGREWARD.ToString())
			{
				eventID = "bigreward";
			}
			else if (incompleteEvent == RoomState.InCompleteEventType.MIDDLEREWARD.ToString())
			{
				eventID = "middlereward";
			}

			// Reserved before the per-reward blocks. A value matching none of the three names is
			// still reserved as smallreward, but it runs no INIT and leaves delay at 0.
			MelteRen.GetInstance().ReserveEventForReward(eventID, RoomState.GetInstance().exp, RoomState.GetInstance().isLevelUp);

			// 大報酬.
			if(incompleteEvent == RoomState.InCompleteEventType.BIGREWARD.ToString())
			{
				// 開始状態.
				EventSequenceFunctions.GetInstance().ExecuteEventLua("RoomEvent.RoomEvent_INIT.OnEnter", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

				// そのアクションを待つ.
				delay = 0.5f;
				// The delayed callback destroys executed events and auto-release objects, forces
				// the status view back to prevLevel on level-up, and rebuilds the home with the
				// big reward result. Only this branch sets isUpdateApByLevelUp and skips the early
				// updateApView call.
				QUABERENActionDelay.Action(delay).Play(() => {


				MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);

				ActorManager.GetInstance().DestroyAutoReleaseObj ();
				
				// レベルアップ判定
				if (RoomState.GetInstance().isLevelUp)
				{
					RoomState.GetInstance().isUpdateApByLevelUp = true;
					RoomViewController.GetInstance().statusView.forceLevel(SaveDataManager.GetInstance().PlayerParams.prevLevel.ToString());
				}

				RoomState.GetInstance().ChangeHomeWithUpdateExpLevel("bigreward", DungeonResult.BIGREWARD);


				});
			}

			// 中報酬.
			if(incompleteEvent == RoomState.InCompleteEventType.MIDDLEREWARD.ToString())
			{
				PlayerParamsManager.GetInstance().updateApView();

				// 開始状態.
				EventSequenceFunctions.GetInstance().ExecuteEventLua("RoomEvent.RoomEvent_INIT.OnEnter", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				
				// そのアクションを待つ.
				delay = 0.5f;
				QUABERENActionDelay.Action(delay).Play(() => {

				MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
				
				ActorManager.GetInstance().DestroyAutoReleaseObj ();
				
				// レベルアップ判定
				if (RoomState.GetInstance().isLevelUp)
				{
					// Middle reward forces the previous level as the big reward does, but it
					// leaves isUpdateApByLevelUp untouched.
					RoomViewController.GetInstance().statusView.forceLevel(SaveDataManager.GetInstance().PlayerParams.prevLevel.ToString());
				}

				RoomState.GetInstance().ChangeHomeWithUpdateExpLevel("middlereward", DungeonResult.MIDDLEREWARD);


				});
			}

			// 小報酬.
			if(incompleteEvent == RoomState.InCompleteEventType.SMALLREWARD.ToString())
			{
				PlayerParamsManager.GetInstance().updateApView();

				// 開始状態.
				EventSequenceFunctions.GetInstance().ExecuteEventLua("RoomEvent.RoomEvent_INIT.OnEnter", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				
				// そのアクションを待つ.
				delay = 0.5f;
				QUABERENActionDelay.Action(delay).Play(() => {
					
				MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);

				ActorManager.GetInstance().DestroyAutoReleaseObj ();

				// Small reward does no level handling before the home rebuild.
				RoomState.GetInstance().ChangeHomeWithUpdateExpLevel("smallreward", DungeonResult.SMALLREWARD);


				});
			}

		}

		// Runs for every branch; delay is 0.5 after a reward block and 0 otherwise.
		StartCoroutine (ChangeNextState (delay));
	}
	
	private IEnumerator ChangeNextState(float delay)
	{
		yield return new WaitForSeconds (Time.deltaTime);
		// Waiting delay plus a frame outlasts the 0.5 s given to the delayed action. For example,
		// at 60 fps this waits about 0.517 s after the first frame, so polling isPlaying begins
		// only after that interval.
		if (delay > 0) yield return new WaitForSeconds(delay + Time.deltaTime);

		while (EventSequenceFunctions.GetInstance().isPlaying)
		{
			yield return new WaitForSeconds (Time.deltaTime);
		}

		PlayerParamsManager.GetInstance().SetCheckCleanupEnableOnLocal();	// 後のスイープ発生条件に影響するので先に判定しておく

		// 端末時刻超過による再ログインが必要ならリロード（このメソッド内で実行制御している）.
		if (RoomState.GetInstance().ReloadSceneRequestWhenActivateDownloadAssetBundle()) yield break;

		// 予約イベントがある場合は予約イベントの再生を行う.
		if(SaveDataManager.GetInstance().EventControl.CheckEventReadyThenCall())
		{
			// Unlike RoomPlayPlayableEventState, this state checks for a ready event before the
			// sweep request.
			RoomViewController.GetInstance().ResetDuckSignal();
			RoomState.GetInstance().ResetPlayableEventName();
			ChangeState("RoomPlayPlayableEventState");
		}
		else if (RoomState.GetInstance().isPlaySweepEventRequest)
		{
			ChangeState("RoomPlaySweepEventState");
		}
		// お知らせファイルの強制。
		else if (PlayerParamsManager.GetInstance().IsAnnouncementForce())
		{
			ChangeState("RoomNewsState");
		}
		else 
		{
			ChangeState("RoomIdleState");
		}
	}

	// タッチ時にメインループがブロックされるため、
	// この画面でのみ倍速再生可能となるようにここに記述する.
	private void Update()
	{
		if(IsEnableFastForwardMode())
		{
			var touchPhase = Input.GetTouch(0).phase;
			if(App.GetInstance().IsFastForwardMode() == false){
				if(touchPhase == TouchPhase.Began || touchPhase == TouchPhase.Stationary)
				{
					App.GetInstance().SetFastForwardMode(true, () => {
						RoomViewController.GetInstance().SetActiveRoomFastForwardObject(true);
					},3.0f,3.0f,3.0f);
				}
			}
		}
		else if(App.GetInstance().IsFastForwardMode() == true){
			App.GetInstance().SetFastForwardMode(false, () => {
				RoomViewController.GetInstance().SetActiveRoomFastForwardObject(false);
			});
		}
	}

	private bool IsEnableFastForwardMode()
	{
		// イベントが倍速再生を許可していなければ、倍速にしない.
		if (EventSequenceFunctions.GetInstance() == null || !EventSequenceFunctions.GetInstance().isEnableEventFastForwardMode)
			return false;


		// 画面のタップがなければ、倍速にしない.
		if(Input.touchCount <= 0) return false;


		return true;
	}
}
