/*
 * Runs the sweep event after device time has been forced to server time. In the
 * ForceUpdateUnixTime callback, the event runs when the time left exceeds the cleanup period: both
 * values are logged and the sweep INIT and main events are dispatched to Lua. The wait coroutine
 * starts either way. Once no event is playing, it clears the sweep request, saves, may reload, and
 * moves to the connect state.
 */
using UnityEngine;
using System.Collections;
using SaveData;


/// <summary>
/// ホーム画面->スイープイベント発生
/// </summary>
public class RoomPlaySweepEventState : StateMachine
{
	private const string SWEEP_EVENT_NAME = "RoomEvent.RoomEventSub_009";

	protected override void EvStateEnter()
	{
		PlaySweepEventRequest();
	}
	
	protected override void EvStateExit()
	{
		App.GetInstance().SetFastForwardMode(false, () => {
			RoomViewController.GetInstance().SetActiveRoomFastForwardObject(false);
		});
		JalnotorMusicManager.GetInstance().UpdatePlayedBGMListFromReserve();
	}

	private void PlaySweepEventRequest()
	{
		// 強制的に端末時刻をサーバー時刻に合わせて実行
		PlayerParamsManager.GetInstance().ForceUpdateUnixTime(() => 
		{

			long cleanupTime    = MelteRen.GetInstance().GetSoujiCountTimeSec();    // 現サーバー時刻 + スイープ周期
			long cleanupTimeLeft= PlayerParamsManager.GetInstance().getCleanupTimeLeft();// Prefs保存のクリーンアップ発生時刻とUnix時間の差
			
			// The comparison is strict: with a cleanupTime of 3600, a timeLeft of 4000 runs the
			// sweep and a timeLeft of 3600 does not.
			if (cleanupTimeLeft > cleanupTime) 
			{
				// クリーンアップ情報のログ.
				PlayerParamsManager.GetInstance().AddItemLog (" timeLeft: " + cleanupTimeLeft, SaveData.UserItem.eLogType.I.ToString (), SaveData.UserItem.eLogFrom.Unk.ToString (), 1);
				PlayerParamsManager.GetInstance().AddItemLog (" cleaupTime: " + cleanupTime, SaveData.UserItem.eLogType.I.ToString (), SaveData.UserItem.eLogFrom.Unk.ToString (), 1);
				PlayerParamsManager.GetInstance().AddItemLog ("** CLEAN UP INFO **", SaveData.UserItem.eLogType.I.ToString (), SaveData.UserItem.eLogFrom.Unk.ToString (), 1);

				// INIT is dispatched before the sweep event itself.
				MelteRen.GetInstance().luaContext.doString(string.Format ("DispatchEvent('{0}')", "RoomEvent.RoomEventSub_009_INIT"));
				MelteRen.GetInstance().luaContext.doString(string.Format ("DispatchEvent('{0}')", SWEEP_EVENT_NAME));
				
			}
			StartCoroutine (ChangeNextState ());
		});
	}
	
	private IEnumerator ChangeNextState()
	{
		yield return new WaitForSeconds (Time.deltaTime);
		while (EventSequenceFunctions.GetInstance().isPlaying)
		{
			yield return new WaitForSeconds (Time.deltaTime);
		}

		// Cleared only after the event finishes, so the states that route here on
		// isPlaySweepEventRequest stop doing so. Save runs before the reload check.
		RoomState.GetInstance().isPlaySweepEventRequest = false;
		PlayerParamsManager.GetInstance().Save();

		// 端末時刻超過による再ログインが必要ならリロード（このメソッド内で実行制御している）.
		if (RoomState.GetInstance().ReloadSceneRequestWhenActivateDownloadAssetBundle()) yield break;

		ChangeState("RoomConnectState");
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
