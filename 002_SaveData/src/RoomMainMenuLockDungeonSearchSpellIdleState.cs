/*
 * Idle state of the search screen: it shows the search view with its close callback and waits.
 * Close returns to the parent's previous state; a spell form data event moves on to the search
 * input state only when App holds a non-empty parsed spell source. Escape is routed through the
 * view's own OnClose.
 */
using UnityEngine;

public class RoomMainMenuLockDungeonSearchSpellIdleState : StateMachine
{
    public RoomMainMenuLockDungeonSearchSpellIdleState() { }

    protected override void EvStateEnter()
    {
        RoomViewController.GetInstance().GetLockDungeonSearchView().onPressCloseButtonCallback = OnClose;
        RoomViewController.GetInstance().SetDungeonSearchViewActive(true);
    }
    protected override void EvStateExit()
    {
        RoomViewController.GetInstance().GetLockDungeonSearchView().onPressCloseButtonCallback = null;
        RoomViewController.GetInstance().SetDungeonSearchViewActive(false);
    }

    protected virtual void OnClose()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        var parent = GetParentStateMachine() as RoomMainMenuLockDungeonSearchSpellState;
        parent.ReturnPreviousState();
    }

    public void EvSpellFormDataReceived(EventContext context)
    {
        // An empty or null parsed source leaves the state unchanged.
        if (string.IsNullOrEmpty(App.GetInstance().parsedLockDungeonSpellFrom))
            return;

        ChangeState("RoomMainMenuLockDungeonSearchSpellInputSpellState");
    }

    public void EvPressEscapeKey()
    {
        if(RoomViewController.GetInstance().GetLockDungeonSearchView() != null)
        {
            RoomViewController.GetInstance().GetLockDungeonSearchView().OnClose();
        }
    }
}
