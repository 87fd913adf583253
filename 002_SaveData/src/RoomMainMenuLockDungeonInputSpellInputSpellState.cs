/// <summary>
/// Runs a spell-input step that names its next and return states on entry, before the base entry
/// runs. To advance, it clears executed events, stores the playable event name on RoomState, then
/// climbs two parent state machines so the lock-dungeon state switches to event play.
/// </summary>
public class RoomMainMenuLockDungeonInputSpellInputSpellState : BaseInputSpellState
{
	protected override void EvStateEnter()
	{
		base.nextStateName = "RoomPlayPlayableEventState";
		base.returnStateName = "RoomMainMenuLockDungeonSearchSpellIdleState";
		base.EvStateEnter();
	}

	protected override void ChangeNextState()
	{
		MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
		RoomState.GetInstance().playableEventName = "RoomEvent.RoomEventSub_LockDungeon_Input";
		RoomMainMenuLockDungeonSearchSpellState roomMainMenuLockDungeonSearchSpellState = base.GetParentStateMachine() as RoomMainMenuLockDungeonSearchSpellState;
		RoomMainMenuLockDungeonState roomMainMenuLockDungeonState = roomMainMenuLockDungeonSearchSpellState.GetParentStateMachine() as RoomMainMenuLockDungeonState;
		roomMainMenuLockDungeonState.ChangePlayableEventState();
	}

	protected override void OnOk(string spell)
	{
		base.OnOk(spell);
	}

	protected override void OnClose(bool isTapButton)
	{
		base.OnClose(isTapButton);
	}
}
