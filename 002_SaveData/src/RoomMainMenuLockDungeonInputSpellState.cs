/*
 * Spell-input state reached from the lock dungeon list. It sets where the base input state goes on
 * success or on back. On success it clears executed events, names the lock dungeon input playable
 * event and asks the parent to switch to its playable-event state.
 */
using UnityEngine;

public class RoomMainMenuLockDungeonInputSpellState : BaseInputSpellState
{
    public RoomMainMenuLockDungeonInputSpellState() : base() { }

    protected override void EvStateEnter()
    {
        // Both names are set before the base entry runs.
        nextStateName = "RoomPlayPlayableEventState";
        returnStateName = "RoomMainMenuLockDungeonListState";
        base.EvStateEnter();
    }

    protected override void ChangeNextState()
    {
        MultiEventManager.GetInstance().DestroyAllExecutedEvent();

        RoomState.GetInstance().playableEventName = "RoomEvent.RoomEventSub_LockDungeon_Input";

        RoomMainMenuLockDungeonState parent = GetParentStateMachine() as RoomMainMenuLockDungeonState;
        parent.ChangePlayableEventState();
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
