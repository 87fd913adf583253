/*
 * Spell-input state for the room. It sets its next and return state names before the base entry
 * runs. Before the base transition, it discards executed events and stores the lock-dungeon input
 * event name on RoomState.
 */
using UnityEngine;

public class RoomInputSpellState : BaseInputSpellState
{
	//======================================================
	// 開始時に呼ばれるメソッド
	//======================================================
	protected override void EvStateEnter()
	{
		nextStateName = "RoomPlayPlayableEventState";	
		returnStateName = "RoomIdleState";	
		
		base.EvStateEnter();
	}

	protected override void ChangeNextState() {
		//だいたいいる既存イベントは破棄
		MultiEventManager.GetInstance().DestroyAllExecutedEvent();
		RoomState.GetInstance().playableEventName = "RoomEvent.RoomEventSub_LockDungeon_Input";
		base.ChangeNextState();
	}
	
	protected override void OnOk(string spell){
		base.OnOk(spell);
	}

	protected override void OnClose(bool isTapButton)
	{
		base.OnClose(isTapButton);
	}
}
