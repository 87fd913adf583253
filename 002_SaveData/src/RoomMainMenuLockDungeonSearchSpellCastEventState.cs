/*
 * Plays the spell-cast event while the search screen is open. Entry hides the lock dungeon and
 * search views and dispatches the playable event named in RoomState to the Lua context, then a
 * coroutine polls each frame until the event sequence stops and moves to the search idle state.
 * While this state runs, Update turns fast forward on with 3x values when fast forward is allowed
 * and a touch is held or moved, and off when it is not allowed or no touch is present. Exit turns
 * fast forward off, resets the event name and shows both views again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoomMainMenuLockDungeonSearchSpellCastEventState : StateMachine
{
    public RoomMainMenuLockDungeonSearchSpellCastEventState() { }

    protected override void EvStateEnter()
    {
        RoomViewController.GetInstance().SetActiveLockDungeonView(false);
        RoomViewController.GetInstance().SetDungeonSearchViewActive(false);

        PlayPlayableEvent();
    }
    protected override void EvStateExit()
    {
        App.GetInstance().SetFastForwardMode(false, () =>
        {
            RoomViewController.GetInstance().SetActiveRoomFastForwardObject(false);
        }, 1f, 1f, 1f);
        RoomState.GetInstance().ResetPlayableEventName();

        RoomViewController.GetInstance().SetActiveLockDungeonView(true);
        RoomViewController.GetInstance().SetDungeonSearchViewActive(true, true);
    }

    private void PlayPlayableEvent()
    {
        string playableEventName = RoomState.GetInstance().playableEventName;

        // With no event name nothing is dispatched, but the coroutine still starts and leads on to
        // the idle state.
        if (!string.IsNullOrEmpty(playableEventName))
        {
            string script = string.Format("DispatchEvent('{0}')", playableEventName);

            MelteRen.GetInstance().luaContext.doString(script);
        }

        StartCoroutine(ChangeNextState());
    }

    private IEnumerator ChangeNextState()
    {
        // The first wait comes before isPlaying is checked, giving the dispatched event one frame
        // to start.
        yield return new WaitForSeconds(Time.deltaTime);

        while (EventSequenceFunctions.GetInstance().isPlaying)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        ChangeState("RoomMainMenuLockDungeonSearchSpellIdleState");
    }

    void Update()
    {
        if (IsEnableFastForwardMode())
        {
            // Touch 0 is read only when IsEnableFastForwardMode returned true, which needs
            // touchCount > 0.
            TouchPhase inputState = Input.GetTouch(0).phase;
            if (!App.GetInstance().IsFastForwardMode())
            {
                if (inputState == TouchPhase.Moved || inputState == TouchPhase.Stationary)
                {
                    App.GetInstance().SetFastForwardMode(true, () =>
                    {
                        RoomViewController.GetInstance().SetActiveRoomFastForwardObject(true);
                    }, 3f, 3f, 3f);
                }
            }
        }
        else
        {
            if (App.GetInstance().IsFastForwardMode())
            {
                App.GetInstance().SetFastForwardMode(false, () =>
                {
                    RoomViewController.GetInstance().SetActiveRoomFastForwardObject(false);
                }, 1f, 1f, 1f);
            }
        }
    }

    private bool IsEnableFastForwardMode()
    {
        // Fast forward needs the event sequence to exist and to allow fast forward for the current
        // event.
        if (EventSequenceFunctions.GetInstance() == null || !EventSequenceFunctions.GetInstance().isEnableEventFastForwardMode)
        {
            return false;
        }

        return Input.touchCount > 0;
    }
}
