/*
 * Runs when the charging player reaches a monster that has a rescue event. The event is dispatched
 * through Lua at most once per ID, and the dungeon UI stays hidden until EventSequenceFunctions
 * stops playing. The parent then picks the next sub-state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// チャージ中、救出イベントを持つモンスターの前に来た：救出イベントを一度だけ実行し、道が空いていれば歩き続ける
/// </summary>
public class GameChargePlayerRescueState : StateMachine
{
	protected override void EvStateEnter ()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		string eventID = parent.GetNextMonsterStatus().rescueEventID;

		if(!GameState.GetInstance().IsAlreadyPlayedEvent(eventID))
		{
			// アイテム所持数変化予定あり
			GameState.GetInstance().CancelUseInventoryItem();
			//イベント中に下画面のUIが見えないようにする
			EventSequenceFunctions.GetInstance().HideDungeonGameUIs();
			MelteRen.GetInstance().luaContext.doString("DispatchEvent('" + eventID + "')");
			// The event is marked as played right after dispatch, so entering this state again
			// skips straight to ChangeNextState.
			GameState.GetInstance().AddAlreadyPlayedEventID(eventID);
			StartCoroutine(OnRescueEventEnd());
		}
		else
		{
			ChangeNextState();
		}
	}

	/// <summary>
	/// 救出イベントの終了を待つ.
	/// </summary>
	IEnumerator OnRescueEventEnd()
	{
		// Polls once per frame; the cleanup below runs only after the sequence ends.
		while(EventSequenceFunctions.GetInstance().isPlaying)
		{
			yield return null;
		}
		EventSequenceFunctions.GetInstance().ShowDungeonGameUIs();
		MultiEventManager.GetInstance().DestroyAllExecutedEvent();
		ActorManager.GetInstance().DestroyAutoReleaseObj();
		ChangeNextState();
	}

	void ChangeNextState()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		string nextStateName = parent.CalculateNextState();
		// Re-entering this state would play nothing, so the charge ends at the goal state with
		// isForceDragLine set.
		if(nextStateName == typeof(GameChargePlayerRescueState).Name)
		{
			// 救出対象がまだ道をふさいでいるので、チャージを終えて線を引き直す
			GameState.GetInstance().isForceDragLine = true;
			nextStateName = GameChargePlayerState.PLAYER_GOAL_STATE_NAME;
		}
		ChangeState(nextStateName);
	}
}
