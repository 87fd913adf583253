/*
 * Resumes a suspended event. Entry destroys all executed events, dispatches the suspend-resume
 * event to Lua, then waits until no event is playing. It then moves to a ready event if
 * CheckEventReadyThenCall reports one, or otherwise to room idle. Exit updates the played BGM
 * list.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ホーム画面->復帰予約が入っていたら中断したイベントを再開.
/// </summary>
public class RoomPlayResumeEventState : StateMachine
{
	protected override void EvStateEnter()
	{
		PlayReservedEvent();
	}
	
	protected override void EvStateExit()
	{
		JalnotorMusicManager.GetInstance().UpdatePlayedBGMListFromReserve();
	}

	private void PlayReservedEvent()
	{
		// コピーして新しく再生する前に削除する.
		MultiEventManager.GetInstance().DestroyAllExecutedEvent(false);
		MelteRen.GetInstance().luaContext.doString("DispatchSuspendResumeEvent()");

		StartCoroutine (ChangeNextState ());
	}

	private IEnumerator ChangeNextState()
	{
		yield return new WaitForSeconds (Time.deltaTime);
		while (EventSequenceFunctions.GetInstance().isPlaying)
		{
			yield return new WaitForSeconds (Time.deltaTime);
		}

		if (SaveDataManager.GetInstance().EventControl.CheckEventReadyThenCall())
		{
			RoomViewController.GetInstance().ResetDuckSignal();
			RoomState.GetInstance().ResetPlayableEventName();
			ChangeState("RoomPlayPlayableEventState");
		}
		else 
		{
			ChangeState("RoomIdleState");
		}
	}
}
