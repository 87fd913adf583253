/*
 * Title-screen spell input built on BaseInputSpellState. Success leads to the playable-event state
 * and cancel returns to idle. Before the base change it clears executed events and names the
 * lock-dungeon Lua event to play. On close it notifies the Lua form event, if one exists.
 */
using UnityEngine;

public class TitleInputSpellState : BaseInputSpellState
{
	protected override void EvStateEnter()
	{
		// Both state names are set before the base entry runs.
		nextStateName = "TitlePlayPlayableEventState";
		returnStateName = "TitleIdleState";
		base.EvStateEnter();
	}

	protected override void ChangeNextState()
	{
		MultiEventManager.GetInstance().DestroyAllExecutedEvent(false);
		// Names the event that the next state, TitlePlayPlayableEventState, is set to play.
		TitleState.GetInstance().playableEventName = "TitleEvent.title_LockDungeon_Input";
		base.ChangeNextState();
	}

	protected override void OnOk(string spell)
	{
		base.OnOk(spell);
	}

	protected override void OnClose(bool isTapButton)
	{
		// The Lua guard calls OnClose only if the table and its function both exist, so a missing
		// event is skipped.
		MelteRen.GetInstance().luaContext.doString("if EventSequence_LockDungeonFormEvent ~= nil then if EventSequence_LockDungeonFormEvent.OnClose ~= nil then EventSequence_LockDungeonFormEvent.OnClose() end end");
		if (isTapButton)
		{
			// Only closes made by a tap start the 0.1 s next-button delay in the parent.
			TitleState titleState = GetParentStateMachine() as TitleState;
			titleState.delayActiveNextButtonTime = 0.1f;
			titleState.currentDelayActiveNextButtonTime = 0f;
		}
		base.OnClose(isTapButton);
	}

	public override void EvPressEscapeKey()
	{
		EventSequenceFunctions.GetInstance().ResetTouchFromLuaEvent();
		base.EvPressEscapeKey();
	}
}
