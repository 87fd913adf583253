/*
 * Plays the adventurer's dungeon run as a timed coroutine: after a heal and an opening line it
 * repeats a fight round m_nOption times, each draining the HP gauge while a message is shown, then
 * shows a level-up message and one more fight round before a closing line. Treasure boxes are
 * scheduled once by initForBoxEffect and counted down by updateBoxEffect, which OnEnter calls on
 * each fight tick with the current round index. getCurSpeed is polled after most waits; touching
 * the adventurer doubles Time.timeScale and lets messages be skipped. The coroutine ends by
 * calling OnExit itself, which removes the effect actors and fires the manager's completion
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スタンプで勇者の冒険ダンジョン編
/// </summary>
public class CSharpEventHaraheriAdventurerDungeon : CSharpEvent
{
    /// <summary>
    /// Per-box state, all indexed alike: the rarity from the room view, the round index from which
    /// the box may drop, and the seconds still to wait once that round is reached.
    /// </summary>
    private int[] m_nArrBoxRarity = null;
    private int m_nNumBox = 0;
    private int[] m_nArrDropTiming = null;
    private float[] m_fArrDropWait = null;

    public CSharpEventHaraheriAdventurerDungeon() { }

    /// <summary>
    /// Sizes the box arrays from the rarity list and gives each box a random round from 0 to
    /// maxTiming-1 (the int overload of Random.Range excludes its upper bound) and a delay of 0.8
    /// to 4.0 seconds. OnEnter passes m_nOption + 1, so with 3 rounds a box can be due in round 0,
    /// 1 or 2, or in the extra run after the level-up, which uses index 3.
    /// </summary>
    private void initForBoxEffect(int maxTiming)
    {
		m_nArrBoxRarity = RoomViewController.GetInstance().GetHaraheriAdventurerRewardTreasureBoxRarity();
        m_nNumBox = m_nArrBoxRarity.Length;
        m_nArrDropTiming = new int[m_nNumBox];
        m_fArrDropWait = new float[m_nNumBox];
        for (int ii = 0; ii < m_nNumBox; ++ii)
        {
            m_nArrDropTiming[ii] = Random.Range(0, maxTiming);
            m_fArrDropWait[ii] = 0.8f + Random.Range(0f, 3.2f);
        }
    }

    /// <summary>
    /// Counts down each box whose round has come and pops its effect when the wait reaches zero.
    /// Example: a box due in round 1 with 2.0 s left is left alone in round 0, then loses 0.23375
    /// per tick in round 1 and pops on the ninth tick (9 × 0.23375 = 2.10). A delta of 100 pops
    /// every due box at once.
    /// </summary>
    private void updateBoxEffect(int timing, float delta, float speed)
    {
        for (int ii = 0; ii < m_nNumBox; ++ii)
        {
            if (m_nArrDropTiming[ii] <= timing)
            {
                m_fArrDropWait[ii] -= delta;
                if (m_fArrDropWait[ii] <= 0)
                {
                    RoomViewController.GetInstance().PopHaraheriAdventurerTreasureBoxEffect(m_nArrBoxRarity[ii], speed);

                    // Stopping the pickup sound before playing it restarts it for each box that
                    // pops.
                    DRAudioManager.GetInstance().StopSE("event_item_get");
                    DRAudioManager.GetInstance().PlaySE("event_item_get", speed, null);

                    // Setting the round to 999 makes later passes skip this box, as long as the
                    // round index stays below 999.
                    m_nArrDropTiming[ii] = 999;
                }
            }
        }
    }

    /// <summary>
    /// Runs before OnEnter: turns off player control, creates the adventurer chosen by m_strOption,
    /// and adds the cloud and level-up effect actors parked at 9999 until OnEnter moves them into
    /// place.
    /// </summary>
    public override void OnInit()
    {
        SetPlayable(false);

        CreateHaraheriAdventurer(m_strOption);

        ActorManager.GetInstance().AddActor("effectCloud", "Effect_Cloud00", _HA_CLOUD_Z);
        ActorManager.GetInstance().SetPosition("effectCloud", "9999", "9999");
        ActorManager.GetInstance().SetScale("effectCloud", "0.75", "0.75");

        ActorManager.GetInstance().AddActor("effectLevelUp", "ss_LevelUp", _HA_LEVEL_UP_Z);
        ActorManager.GetInstance().SetPosition("effectLevelUp", "9999", "9999");
    }

    public override IEnumerator OnEnter()
    {
        // m_strOption selects the master data (message ids, cloud animation, battle sound), and
        // m_nOption is the number of fight rounds before the level-up.
        HaraheriAdventurerMasterData haData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(m_strOption);

        int maxLoop = m_nOption;
        int numLoop = 0;
        int hp = 100;
        int seWait = 0;
        int skipCount = 0;
        // A message is hidden after four polls taken while sped up. The count is not reset when
        // speed drops back to 1, so polls add up across separate touches within one message.
        int skipBorder = 4;
        float speed = 1.0f;
        bool isSwapMessage = false;
        initForBoxEffect(maxLoop + 1);

        ActorManager.GetInstance().SetDepth("adventurer", _HA_DETAIL_Z);
        ActorManager.GetInstance().SetPosition("adventurer", _HA_DETAIL_X, "-11");
        ActorManager.GetInstance().PlayAnimation("adventurer", "Idle_Down2", "true");
        ActorManager.GetInstance().SetAnimationSpeed("adventurer", "1.0");

        EscapeHaraheriAdventurerHpBarGauge(false);

        yield return new WaitForSeconds(0.3f);
        RoomViewController.GetInstance().SetHaraheriAdventurerTurboIconOn(true);

        // Each getCurSpeed call also sets Time.timeScale, so the scaled WaitForSeconds calls that
        // follow run twice as fast while the adventurer is touched.
        speed = getCurSpeed();

        SetHaraheriAddventurerHealEffect(true);

        yield return new WaitForSeconds(0.4f);
        speed = getCurSpeed();

        DRAudioManager.GetInstance().PlaySE("dungeon_eat_onigiri", speed, null);

        yield return new WaitForSeconds(0.5f);
        speed = getCurSpeed();

        DRAudioManager.GetInstance().PlaySE("dungeon_heal", speed, null);

        SetHaraheriAdventurerHpBarGauge(100);
        skipCount = 0;

        string mess = LocalizedStringManager.GetInstance().getLocalizedString(haData.messId_02);

        StartSerifWindow("adventurer", "Talk_Down2", "Idle_Down2", mess, "1", "bottom", (speed > 1.0f));

        while (IsMessageWindowActive())
        {
            yield return new WaitForSeconds(0.2f);
            speed = getCurSpeed();

            if (speed > 1.0f)
            {
                ++skipCount;
                if (skipCount >= skipBorder)
                {
                    HideMessageWindow();
                }
            }
        }

        yield return new WaitForSeconds(0.2f);
        speed = getCurSpeed();

        RoomViewController.GetInstance().HideStatusView();

        ActorManager.GetInstance().MoveTo("adventurer", "", "70", "-11", "Walk_Down2", "0.55", "true");
        ActorManager.GetInstance().SetAnimationSpeed("adventurer", "2.0");
        DRAudioManager.GetInstance().PlaySE("event_emergency_person", speed, null);

        yield return new WaitForSeconds(0.5f);
        speed = getCurSpeed();

        // One pass per fight round; numLoop is the round index handed to updateBoxEffect, which
        // decides which boxes may drop.
        while (numLoop < m_nOption)
        {
            hp = 100;
            seWait = 0;

            ActorManager.GetInstance().SetPosition("effectCloud", _HA_CLOUD_X, "0");
            ActorManager.GetInstance().PlayAnimation("effectCloud", haData.animName, "true");
            ActorManager.GetInstance().SetAnimationSpeed("adventurer", "2.0");

            skipCount = 0;

            // isSwapMessage flips after each round, so successive rounds alternate between
            // messId_04 and messId_05.
            mess = LocalizedStringManager.GetInstance().getLocalizedString(!isSwapMessage ? haData.messId_04 : haData.messId_05);
            StartSerifWindow("adventurer", "Walk_Down2", "Walk_Down2", mess, "1", "bottom", (speed > 1.0f));

            // Each tick lasts 0.23375 s of scaled time, and a round lasts exactly as long as its
            // message window stays open.
            while (IsMessageWindowActive())
            {
                // While HP is 12 or more it drops by a twelfth (integer division), then by one per
                // tick, and it stops at 1: 100 → 92 → 85 → 78 → 72 and so on.
                if (hp > 1)
                {
                    if (hp < 12)
                    {
                        --hp;
                    }
                    else
                    {
                        hp -= (hp / 12);
                    }

                    SetHaraheriAdventurerHpBarGauge(hp);
                }

                // seWait alternates between 0 and 1, so a hit sound plays on every second tick,
                // picked at random between the damage sound and the master data's battle sound.
                if (seWait <= 0)
                {
                    DRAudioManager.GetInstance().StopSE("dungeon_damage");
                    DRAudioManager.GetInstance().StopSE(haData.battleSe);

                    if (Random.Range(0, 2) == 0)
                    {
                        DRAudioManager.GetInstance().PlaySE("dungeon_damage", speed, null);
                    }
                    else
                    {
                        DRAudioManager.GetInstance().PlaySE(haData.battleSe, speed, null);
                    }

                    seWait = 1;
                }
                else
                {
                    --seWait;
                }

                yield return new WaitForSeconds(0.23375f);
                speed = getCurSpeed();

                // The fixed delta matches the wait just taken in scaled time, so box delays also
                // pass twice as fast in real time while sped up.
                updateBoxEffect(numLoop, 0.23375f, speed);

                if (speed > 1.0f)
                {
                    ++skipCount;
                    if (skipCount >= skipBorder)
                    {
                        HideMessageWindow();
                    }
                }

                // Moves the adventurer's sprite to 9999 for the rest of the round; it is set back
                // to 0,0 once the message closes.
                EscapeHaraheriAdventurerHpBarGauge(true);
                ActorManager.GetInstance().SetSsPosition("adventurer", "9999", "9999");
            }

            // A delta of 100 flushes any box still waiting for this round before the next round
            // starts.
            updateBoxEffect(numLoop, 100.0f, speed);

            ++numLoop;
            isSwapMessage = !isSwapMessage;

            // Between rounds the gauge is shown empty and then refilled by the heal sequence
            // below; after the last round this step is skipped and the level-up follows.
            if (numLoop < maxLoop)
            {
                hp = 0;
                SetHaraheriAdventurerHpBarGauge(hp);
            }

            EscapeHaraheriAdventurerHpBarGauge(false);
            ActorManager.GetInstance().SetSsPosition("adventurer", "0", "0");
            ActorManager.GetInstance().PlayAnimation("adventurer", "Idle_Down2", "true");
            ActorManager.GetInstance().SetAnimationSpeed("adventurer", "1.0");

            ActorManager.GetInstance().PlayAnimation("effectCloud", "FadeOut", "false");
            yield return new WaitForSeconds(0.2f);
            speed = getCurSpeed();

            if (numLoop < maxLoop)
            {
                yield return new WaitForSeconds(0.2f);
                SetHaraheriAddventurerHealEffect(true);

                yield return new WaitForSeconds(0.4f);
                speed = getCurSpeed();

                DRAudioManager.GetInstance().PlaySE("dungeon_eat_onigiri", speed, null);

                yield return new WaitForSeconds(0.5f);
                speed = getCurSpeed();

                DRAudioManager.GetInstance().PlaySE("dungeon_heal", speed, null);

                SetHaraheriAdventurerHpBarGauge(100);

                yield return new WaitForSeconds(0.4f);
                speed = getCurSpeed();

                ActorManager.GetInstance().SetAnimationSpeed("adventurer", "2.0");
                ActorManager.GetInstance().PlayAnimation("adventurer", "Walk_Down2", "true");

                yield return new WaitForSeconds(0.2f);
                speed = getCurSpeed();
            }
        }

        // The level-up follows the last round: the gauge is refilled, and the level read from save
        // data is formatted together with the localized nameS into the system message.
        DRAudioManager.GetInstance().PlaySE("jingle_levelup", speed, null);
        ActorManager.GetInstance().PlayAnimation("effectLevelUp", "LevelUp", "true");
        ActorManager.GetInstance().SetPosition("effectLevelUp", "70", _HA_LEVEL_UP_Y);

        yield return new WaitForSeconds(0.2f);
        speed = getCurSpeed();

        SetHaraheriAdventurerHpBarGauge(100);

        int level = SaveDataManager.GetInstance().PlayerParams.getHaraheriAdventurerLevel(m_strOption);
        string nameS = LocalizedStringManager.GetInstance().getLocalizedString(haData.nameS);
        string messF = LocalizedStringManager.GetInstance().getLocalizedString("Msg_HA_SYSTEM_LevelUp");
        string mess2 = string.Format(messF, nameS, level);
        skipCount = 0;
        StartMessageWindow(mess2, "bottom", 0, false, 0.0f, (speed > 1.0f));

        while (IsMessageWindowActive())
        {
            yield return new WaitForSeconds(0.2f);
            speed = getCurSpeed();

            if (speed > 1.0f)
            {
                ++skipCount;
                if (skipCount >= skipBorder)
                {
                    HideMessageWindow();
                }
            }
        }

        ActorManager.GetInstance().SetPosition("effectLevelUp", "9999", "9999");

        yield return new WaitForSeconds(0.2f);
        speed = getCurSpeed();

        ActorManager.GetInstance().PlayAnimation("effectCloud", haData.animName, "true");
        ActorManager.GetInstance().SetAnimationSpeed("adventurer", "2.0");

        // One extra fight round after the level-up uses index m_nOption, so boxes scheduled for
        // that index can only drop here; this loop counts boxes down before each wait, not after
        // it.
        hp = 100;
        seWait = 0;

        skipCount = 0;

        mess = LocalizedStringManager.GetInstance().getLocalizedString(!isSwapMessage ? haData.messId_04 : haData.messId_05);
        StartSerifWindow("adventurer", "Walk_Down2", "Walk_Down2", mess, "1", "bottom", (speed > 1.0f));

        while (IsMessageWindowActive())
        {
            if (hp > 1)
            {
                if (hp < 12)
                {
                    --hp;
                }
                else
                {
                    hp -= (hp / 12);
                }

                SetHaraheriAdventurerHpBarGauge(hp);
            }

            if (seWait <= 0)
            {
                DRAudioManager.GetInstance().StopSE("dungeon_damage");
                DRAudioManager.GetInstance().StopSE(haData.battleSe);

                if (Random.Range(0, 2) == 0)
                {
                    DRAudioManager.GetInstance().PlaySE("dungeon_damage", speed, null);
                }
                else
                {
                    DRAudioManager.GetInstance().PlaySE(haData.battleSe, speed, null);
                }

                seWait = 1;
            }
            else
            {
                --seWait;
            }

            updateBoxEffect(numLoop, 0.23375f, speed);

            yield return new WaitForSeconds(0.23375f);
            speed = getCurSpeed();

            if (speed > 1.0f)
            {
                ++skipCount;
                if (skipCount >= skipBorder)
                {
                    HideMessageWindow();
                }
            }

            EscapeHaraheriAdventurerHpBarGauge(true);
            ActorManager.GetInstance().SetSsPosition("adventurer", "9999", "9999");
        }

        updateBoxEffect(numLoop, 100.0f, speed);

        // The run always ends with low HP. A gauge still at 20 or more is set to 19 minus 0..9,
        // giving a value from 10 to 19; a value below 20 keeps the drained number.
        if (hp >= 20)
        {
            hp = 19 - Random.Range(0, 10);
            SetHaraheriAdventurerHpBarGauge(hp);
        }

        // Speed is reset here and not polled again, so the closing line plays at normal speed
        // without the touch-count skip.
        RoomViewController.GetInstance().SetHaraheriAdventurerTurboIconOn(false);
        Time.timeScale = 1.0f;

        EscapeHaraheriAdventurerHpBarGauge(false);
        ActorManager.GetInstance().SetSsPosition("adventurer", "0", "0");
        ActorManager.GetInstance().PlayAnimation("adventurer", "Idle_Down2", "true");
        ActorManager.GetInstance().PlayAnimation("effectCloud", "FadeOut", "false");
        yield return new WaitForSeconds(0.2f);

        mess = LocalizedStringManager.GetInstance().getLocalizedString(haData.messId_06);
        StartSerifWindow("adventurer", "Talk_Down2", "Idle_Down2", mess, "1", "bottom", false);

        while (IsMessageWindowActive())
        {
            yield return new WaitForSeconds(0.1f);
        }

        OnExit();
    }

    /// <summary>
    /// Reached only from the end of OnEnter. If the manager stops the coroutine early, this cleanup
    /// and the callback do not run from here.
    /// </summary>
    public override void OnExit()
    {
        ActorManager.GetInstance().DestroyActor("effectCloud");
        ActorManager.GetInstance().DestroyActor("effectLevelUp");

        if (CSharpEventManager.GetInstance().m_eventCompleteCallback != null)
        {
            CSharpEventManager.GetInstance().m_eventCompleteCallback();
        }
    }

    /// <summary>
    /// Returns 2 while the adventurer is touched and 1 otherwise. As a side effect it sets
    /// Time.timeScale to the same value, which speeds up every scaled wait until the next call.
    /// </summary>
    public float getCurSpeed()
    {
        bool flag = RoomViewController.GetInstance().IsHaraheriAdventurerTouched();
        if (flag)
        {
            Time.timeScale = 2.0f;
            return 2.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
            return 1.0f;
        }
    }
}
