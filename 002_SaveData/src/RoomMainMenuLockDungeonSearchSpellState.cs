/*
 * Parent of the search sub-states: entry adds the search view and starts in the idle sub-state;
 * exit destroys the view and hides the keyboard. Going back runs the Lua menu close hook and
 * returns to the list state.
 */
using UnityEngine;

public class RoomMainMenuLockDungeonSearchSpellState : StateMachine
{
    public RoomMainMenuLockDungeonSearchSpellState() { }

    protected override void EvStateEnter()
    {
        RoomViewController.GetInstance().AddLockDungeonSearchView();
        ChangeSubState("RoomMainMenuLockDungeonSearchSpellIdleState");
    }

    protected override void EvStateExit()
    {
        RoomViewController.GetInstance().DestroyLockDungeonSearchView();
        URLSchemePlugin.HideKeybord();
    }

    public virtual void ReturnPreviousState()
    {
        // The Lua hook is called only if set and cleared after the call, so it runs once.
        MelteRen.GetInstance().luaContext.doString("if EventSequence_AlrelinMenuEvent.OnClose ~= nil then EventSequence_AlrelinMenuEvent.OnClose() EventSequence_AlrelinMenuEvent.OnClose = nil end");
        ChangeState("RoomMainMenuLockDungeonListState");
    }
}
