/*
 * Reverses the entry walk: the camera is placed at the adventurer's base, the adventurer walks up
 * through the opened door with depth changes, the camera pans back to 0, and the door closes.
 * Fast-forward is allowed while it runs. OnExit, called at the end of OnEnter, resets the room
 * position, releases the adventurer and gives control back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スタンプで勇者の冒険命令
/// </summary>
public class CSharpEventHaraheriAdventurerExit : CSharpEvent
{
    public CSharpEventHaraheriAdventurerExit() { }


    public override void OnInit()
    {
        SetPlayable(false);
        m_IsEnableFastFowardMode = true;

        CreateHaraheriAdventurer(m_strOption);
    }

    public override IEnumerator OnEnter()
    {
        EventSequenceFunctions.GetInstance().ExcuteSetRoomPosition(_HA_CAMERA_BASE_X, "0");

        ActorManager.GetInstance().SetDepth("adventurer", _HA_BASE_Z);
        ActorManager.GetInstance().SetPosition("adventurer", "56", _HA_BASE_Y);
        ActorManager.GetInstance().PlayAnimation("adventurer", "Walk_Down", "true");
        yield return new WaitForSeconds(0.1f);

        ActorManager.GetInstance().MoveTo("adventurer", "", "56", _HA_EXIT_Y_D, "Walk_Up", "0.30", "false");
        yield return new WaitForSeconds(0.4f);
        ActorManager.GetInstance().SetDepth("adventurer", _HA_EXIT_Z_D);

        ActorManager.GetInstance().PlayAnimation("door", "Open2", "false");
        EventSequenceFunctions.GetInstance().ExcuteEventPlaySE("event_door_open", null, "false", "false");
        yield return new WaitForSeconds(0.1f);

        ActorManager.GetInstance().AddActor("effGacha", "ss_Kakimoji", _HA_GACHA_Z);
        ActorManager.GetInstance().SetPosition("effGacha", _HA_GACHA_X, _HA_GACHA_Y);
        ActorManager.GetInstance().PlayAnimation("effGacha", "Gacha", "false");

        EventSequenceFunctions.GetInstance().ExcuteRoomMoveTo("0", "0", "0.75");

        ActorManager.GetInstance().MoveTo("adventurer", "", _HA_EXIT_X_U, _HA_EXIT_Y_U, "Walk_Up", "0.20", "false");
        yield return new WaitForSeconds(0.25f);

        // Mirrors the entry event, which raises the HP bar depth to 70 on the way in; here it goes
        // back to -1 once the adventurer is outside.
        SetHaraheriAdventurerHpBarDepth(-1);

        ActorManager.GetInstance().SetDepth("adventurer", "0");
        ActorManager.GetInstance().MoveTo("adventurer", "", "56", _HA_EXIT_Y, "", "0.5", "false");
        ActorManager.GetInstance().PlayAnimation("adventurer", "Idle_Down", "true");

        yield return new WaitForSeconds(0.25f);

        ActorManager.GetInstance().PlayAnimation("alrelin", "idling3", "true");
        yield return new WaitForSeconds(0.15f);
        ActorManager.GetInstance().PlayAnimation("alrelin", "type1", "true");

        ActorManager.GetInstance().DestroyActor("effGacha");

        EventSequenceFunctions.GetInstance().ExcuteEventPlaySE("event_door_close", null, "false", "false");
        ActorManager.GetInstance().PlayAnimation("door", "Close2", "false");
        yield return new WaitForSeconds(0.2f);

        OnExit();
    }

    /// <summary>
    /// Releasing the adventurer here ends the actor that CreateHaraheriAdventurer made in OnInit.
    /// If the manager stops the coroutine before its end, none of this cleanup runs from here.
    /// </summary>
    public override void OnExit()
    {
        EventSequenceFunctions.GetInstance().ExcuteSetRoomPosition("0", "0");
        ReleaseHaraheriAdventurer();

        m_IsEnableFastFowardMode = false;
        ResetFastFowardMode();
        SetPlayable(true);

        if (CSharpEventManager.GetInstance().m_eventCompleteCallback != null)
        {
            CSharpEventManager.GetInstance().m_eventCompleteCallback();
        }
    }
}
