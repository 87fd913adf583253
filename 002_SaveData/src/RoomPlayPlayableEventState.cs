/*
 * Plays the event named in RoomState.playableEventName, then keeps playing events as they become
 * ready. Entry dispatches the name to Lua and starts a coroutine. Each round it waits a frame,
 * polls until no event is playing, and repeats while CheckEventReadyThenCall reports another
 * event. It then routes to the sweep event, a forced announcement or room idle. Update toggles
 * fast-forward from touches, and exit switches it off.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ホーム画面->再生可能なイベントだったら再生する.
/// </summary>
public class RoomPlayPlayableEventState : StateMachine
{
	protected override void EvStateEnter()
	{
		PlayPlayableEvent();
	}
	
	protected override void EvStateExit()
	{
		App.GetInstance().SetFastForwardMode(false, () => {
			RoomViewController.GetInstance().SetActiveRoomFastForwardObject(false);
		});
		RoomState.GetInstance().ResetPlayableEventName();

		JalnotorMusicManager.GetInstance().UpdatePlayedBGMListFromReserve();
	}

	private void PlayPlayableEvent()
	{
		string eventID = RoomState.GetInstance().playableEventName;
		if (!string.IsNullOrEmpty(eventID))
		{
			// Backslashes are doubled before quotes are escaped, so Ev'1 becomes Ev\'1 and stays
			// inside the Lua string. An empty name skips the dispatch, but the coroutine still
			// runs.
			string escapedEventID = eventID.Replace("\\", "\\\\").Replace("'", "\\'");
			MelteRen.GetInstance().luaContext.doString (string.Format ("DispatchEvent('{0}')", escapedEventID));
		}

		StartCoroutine (ChangeNextState ());
	}

	private IEnumerator ChangeNextState()
	{
		bool isEventLoop = true;
		while(isEventLoop)
		{
			yield return new WaitForSeconds (Time.deltaTime);
			while (EventSequenceFunctions.GetInstance().isPlaying)
			{
				yield return new WaitForSeconds (Time.deltaTime);
			}

			isEventLoop = SaveDataManager.GetInstance().EventControl.CheckEventReadyThenCall();

		}

		PlayerParamsManager.GetInstance().SetCheckCleanupEnableOnLocal();	// 後のスイープ発生条件に影響するので先に判定しておく

		// 端末時刻超過による再ログインが必要ならリロード（このメソッド内で実行制御している）.
		if (RoomState.GetInstance().ReloadSceneRequestWhenActivateDownloadAssetBundle()) yield break;

		if (RoomState.GetInstance().isPlaySweepEventRequest)
		{
			ChangeState("RoomPlaySweepEventState");
		}
		// お知らせファイル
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
		// Fast-forward switches on only from off, when the first touch has just begun or is held
		// still; a moving touch leaves it unchanged. It switches off once the event disallows it
		// or no finger is down.
		if(IsEnableFastForwardMode())
		{
			var tousPahse = Input.GetTouch(0).phase;
			if(App.GetInstance().IsFastForwardMode() == false){
				if(tousPahse == TouchPhase.Began || tousPahse == TouchPhase.Stationary)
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
