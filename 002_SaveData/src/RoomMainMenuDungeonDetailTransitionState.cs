/*
 * Opens dungeon detail by clearing executed events, refreshing the detail object and playing the
 * Alrelin transform animation, then hands off to idle; room sound effects are stopped on entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RoomMainMenuDungeonDetailTransitionState : StateMachine
{
	public RoomMainMenuDungeonDetailTransitionState()
	{
	}
	
    protected override void EvStateEnter()
    {
        PlayTransition();
        
        DRAudioManager.GetInstance().StopAllAlrelinRoomSE();
    }

    protected override void EvStateExit()
    {
    }
    
    private void PlayTransition()
    {
        MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
        RoomViewController.GetInstance().UpdateDungeonDetailSSObject();
        RoomViewController.GetInstance().PlayAlrelinTransformAnimation(delegate
        {
            ChangeState("RoomMainMenuDungeonDetailIdleState");
        });
    }

    /// <summary>
    /// Coroutine variant that dispatches a Lua room event named from the dungeon ID without
    /// "Dungeon_", e.g. "Dungeon_Abc" gives RoomEvent.RoomEventAbc, then waits one frame and polls
    /// every frame until the event sequence stops before going to idle.
    /// </summary>
    private IEnumerator PlayEvent()
    {
        MultiEventManager.GetInstance().DestroyAllExecutedEvent(false);
        string eventId = RoomState.GetInstance().onSelectedDungeonInfo.id.Replace("Dungeon_", string.Empty);
        MelteRen.GetInstance().luaContext.doString("DispatchEvent('RoomEvent.RoomEvent" + eventId + "')");
        yield return new WaitForSeconds(Time.deltaTime);
        while (EventSequenceFunctions.GetInstance().isPlaying)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
        RoomViewController.GetInstance().UpdateDungeonDetailSSObject();
        ChangeState("RoomMainMenuDungeonDetailIdleState");
    }
}
