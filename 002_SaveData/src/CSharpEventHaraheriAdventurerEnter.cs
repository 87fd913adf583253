/*
 * Walks the adventurer into the room as a coroutine with fast-forward allowed: the camera pans
 * over, the "alrelin" actor animates, the door opens, and the adventurer steps through in short
 * moves, each with its own depth, before saying a greeting line. OnEnter ends by calling OnExit,
 * which turns fast-forward off and fires the manager's completion callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スタンプで勇者の冒険命令
/// </summary>
public class CSharpEventHaraheriAdventurerEnter : CSharpEvent
{
    public CSharpEventHaraheriAdventurerEnter() { }

    public override void OnInit()
    {
        SetPlayable(false);
        m_IsEnableFastFowardMode = true;

        CreateHaraheriAdventurer(m_strOption);
    }

    public override IEnumerator OnEnter()
    {
        // The HP bar depth is set to -1 while the adventurer is outside and raised to 70 once it
        // has come through the door.
        SetHaraheriAdventurerHpBarDepth(-1);

        ActorManager.GetInstance().SetDepth("adventurer", "0");
        ActorManager.GetInstance().SetPosition("adventurer", _HA_EXIT_X0, _HA_EXIT_Y);
        ActorManager.GetInstance().PlayAnimation("adventurer", "Idle_Down", "true");

        EventSequenceFunctions.GetInstance().ExcuteRoomMoveTo(_HA_CAMERA_BASE_X, "0", "0.75");

        ActorManager.GetInstance().PlayAnimation("alrelin", "idling3", "true");
        yield return new WaitForSeconds(0.1f);

        ActorManager.GetInstance().PlayAnimation("alrelin", "idling4", "true");
        yield return new WaitForSeconds(0.15f);

        ActorManager.GetInstance().PlayAnimation("door", "Open2", "false");
        EventSequenceFunctions.GetInstance().ExcuteEventPlaySE("event_door_open", null, "false", "false");
        yield return new WaitForSeconds(0.25f);

        ActorManager.GetInstance().AddActor("effGacha", "ss_Kakimoji", _HA_GACHA_Z);
        ActorManager.GetInstance().SetPosition("effGacha", _HA_GACHA_X, _HA_GACHA_Y);
        ActorManager.GetInstance().PlayAnimation("effGacha", "Gacha", "true");

        ActorManager.GetInstance().MoveTo("adventurer", "", "56", _HA_EXIT_Y, "Walk_Down", "0.5", "false");
        // Each short move is paired with its own depth value, which changes as the adventurer
        // passes the door.
        ActorManager.GetInstance().SetDepth("adventurer", _HA_EXIT_Z_U);
        yield return new WaitForSeconds(0.5f);

        ActorManager.GetInstance().MoveTo("adventurer", "", _HA_EXIT_X_U, _HA_EXIT_Y_U, "Walk_Down", "0.2", "false");
        yield return new WaitForSeconds(0.2f);

        ActorManager.GetInstance().DestroyActor("effGacha");

        SetHaraheriAdventurerHpBarDepth(70);
        ActorManager.GetInstance().SetDepth("adventurer", _HA_EXIT_Z_D);
        ActorManager.GetInstance().MoveTo("adventurer", "", "56", _HA_EXIT_Y_D, "Walk_Down", "0.3", "false");
        yield return new WaitForSeconds(0.2f);

        EventSequenceFunctions.GetInstance().ExcuteEventPlaySE("event_door_close", null, "false", "false");
        ActorManager.GetInstance().PlayAnimation("door", "Close2", "false");
        yield return new WaitForSeconds(0.1f);

        ActorManager.GetInstance().MoveTo("adventurer", "", "56", _HA_BASE_Y, "Walk_Down", "0.4", "false");
        ActorManager.GetInstance().SetDepth("adventurer", _HA_BASE_Z);
        yield return new WaitForSeconds(0.5f);

        DRAudioManager.GetInstance().CacheBGM("bgm_haraheri");

        HaraheriAdventurerMasterData haData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(m_strOption);
        string mess = LocalizedStringManager.GetInstance().getLocalizedString(haData.messId_01);
        StartSerifWindow("adventurer", "Talk_Down", "Idle_Down", mess, "1", "bottom", false);

        while (IsMessageWindowActive())
        {
            yield return new WaitForSeconds(0.1f);
        }

        OnExit();
    }

    /// <summary>
    /// This OnExit does not call SetPlayable(true), so player control stays off after the event
    /// unless other code turns it back on; the exit event's OnExit does call it.
    /// </summary>
    public override void OnExit()
    {
        m_IsEnableFastFowardMode = false;
        ResetFastFowardMode();

        if (CSharpEventManager.GetInstance().m_eventCompleteCallback != null)
        {
            CSharpEventManager.GetInstance().m_eventCompleteCallback();
        }
    }
}
