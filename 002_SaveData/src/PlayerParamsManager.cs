/*
 * Mediates between gameplay code and the persisted player record reached through SaveDataManager.
 * Experience, levels, action points (AP), gold, item counts, unlocks, selections and dated update
 * markers are read and written there, while store product counts live in InAppPurchasePlugin. One
 * shared instance keeps volatile state: the local AP value, the AP countdown and a server-clock
 * estimate built from the last Timer API reply plus accumulated seconds. A typical run calls
 * UpdateUnixTime, which rebuilds AP through AbstractUpdateTimerData, then feeds elapsed seconds to
 * recoverApByTime and UpdateSeverTime, and finally copies results back with SaveAp and Save. Item
 * changes clamp at zero and append item-log entries, and level and unlock tables come from the Lua
 * context.
 */
using SaveData;
using System;
using System.Collections.Generic;
using SLua;
using UnityEngine;

/// <summary>
/// Plain class reached through GetInstance; most methods hold no data of their own and act on
/// SaveDataManager.GetInstance().PlayerParams, PersistentData or UnConsumableData on each call, so
/// state set here only persists once a Save or SaveUtility.Write runs.
/// </summary>
public class PlayerParamsManager
{
    /// <summary>
    /// Base storage capacity. GetItemMax adds the store counts of the sokoadd products to it, so
    /// with no purchases the capacity is exactly 30.
    /// </summary>
    public const int INITIAL_SOKO_MAX = 30;
    /// <summary>
    /// Slots granted per ADD_SOKO_ITEM_ID drop. updateItemMax divides by it when logging, so adding
    /// 10 slots is logged as one pack.
    /// </summary>
    public const int ADD_SOKO_ITEM_COUNT = 10;

    #region definitions
    /// <summary>
    /// Drop ids compared in AddUserItem. Some are matched exactly and some with Contains or
    /// StartsWith, so renaming one changes which branch catches an id.
    /// </summary>
    public const string ADD_SOKO_ITEM_ID = "SpecialDrop_Souko";
    public const string DUNGEON_KAKERA_ID = "SpecialDrop_Kakera";
    public const string ONIGIRI_ID = "SpecialDrop_Onigiri";
    public const string DUNGEON_KEY_ID = "SpecialDrop_DungeonKey";
    public const string CUSTOM_DUNGEON_KEY_ID = "SpecialDrop_CustomDungeonKey";

    // For Anniversary Event
    public const string EVENT_ITEM_ID = "SpecialDrop_EventItem";

    // For LockDungeon
    public const string LOCK_DUNGEON_ID = "SpecialDrop_Dungeon_Lock";
    #endregion

    /// <summary>
    /// Shared instance, created lazily by GetInstance and replaced by Awake or Start when those run
    /// on another object.
    /// </summary>
    static private PlayerParamsManager instance;
    /// <summary>
    /// Dungeon id as selected. _dungeonID_actual holds an optional substitute id that the dungeonID
    /// property returns only while the current sub-state is named "GameState".
    /// </summary>
    private string _dungeonID = string.Empty;
    private string _dungeonID_actual = string.Empty;
    /// <summary>
    /// Gold earned during the current game; updateGameGp adds it to the saved total but does not
    /// reset it.
    /// </summary>
    public int gameGp;
    public int gameBestDamage;
    /// <summary>
    /// Working AP value. It can differ from PlayerParams.ap until SaveAp copies it across, and
    /// updateAp reads it instead of the saved value when isUseSaveData is false.
    /// </summary>
    private int _localAP;
    /// <summary>
    /// Seconds left until AP is full, not until the next point. With 3 missing points at 300 s each
    /// it starts at 900, and 0 means full.
    /// </summary>
    public float apTimer;
    public bool isUnlockCleanup;
    public bool isCleanupAvailable;
    public float pakoTimer;
    public float pakoSleepTime;
    public bool isPakoAvailable;
    public GameCenterState gameCenterState;
    public string haraheriId = string.Empty;
    public string gameCenterUserName = string.Empty;

    /// <summary>
    /// Throttle window for UpdateUnixTime. A non-forced request within 10 seconds of the last
    /// successful reply is skipped and only runs the callback.
    /// </summary>
    private float UNAVAILABEL_REQUEST_TIME = 10f; // 10秒
    public List<string> dropItems;
    /// <summary>
    /// Restore-state map keyed by product ids ("ducks", "hako" and the others); CheckRestoreItem
    /// reads 0 or 1 per id and indexes it directly, so every checked id needs an entry.
    /// </summary>
    private Dictionary<string, int> _dictRestoreItem = new Dictionary<string, int>();
    public ePurchaseState purchaseState;

    /// <summary>
    /// Set to Requesting when a Timer API call is sent and back to None only in the success
    /// handler, so after a failure it stays Requesting.
    /// </summary>
    public eTimerApiState timerApiState;
    /// <summary>
    /// Counts taken just before DoPurchaseItem starts a store purchase, kept for comparison with
    /// the counts after it completes.
    /// </summary>
    public int prevRiceballNum;
    public int prevKeyNum;

    /// <summary>
    /// Display-only experience and threshold for the level-up animation; seeded by setEventDummyExp
    /// from the prev* snapshot and consumed by updateEventDummyLevelup without touching the saved
    /// exp.
    /// </summary>
    private int _eventDummyExpRef;
    private int _eventDummyMaxExpRef;

    /// <summary>
    /// Inside the sub-state named "GameState" this yields the actual id, elsewhere the selected
    /// one; both are set together by setDungeonID, so they only differ when an actual id was
    /// passed.
    /// </summary>
    public string dungeonID
    {
        get
        {
            if (App.GetInstance().GetCurrentSubState().name == "GameState")
            {
                return _dungeonID_actual;
            }
            return _dungeonID;
        }
    }
    public string dungeonID_original
    {
        get
        {
            return _dungeonID;
        }
    }
    public string dungeonID_actual
    {
        get
        {
            return _dungeonID_actual;
        }
    }

    /// <summary>
    /// Outcome of the last dungeon run, set by updateExpByDungeon or restored by setEventDummyExp
    /// from the saved incomplete event; it decides whether big or small reward exp is shown.
    /// </summary>
    private DungeonResult _dresult;

    /// <summary>
    /// Seconds since the epoch at the last clock sync, either the server reply or the device clock
    /// on resume. GetServerTime adds _addServerTime to it.
    /// </summary>
    private long _preServerUtime = 0L; // 1970/01/01 00:00:00～該当時刻までの秒数
    /// <summary>
    /// Seconds accumulated by UpdateSeverTime since the last sync; reset to 0 whenever
    /// _preServerUtime is reassigned or timers are rebuilt.
    /// </summary>
    private float _addServerTime = 0f; // _preServerUtime取得後の加算秒数をためる用
    /// <summary>
    /// Lower bound for GetServerTime. Only a successful Timer API reply sets it, so resyncing from
    /// the device clock cannot move the reported time below the last server value.
    /// </summary>
    private long _lastTimerApiUtime = 0L; // 最後にTimer APIから受け取ったサーバ時刻（ゲーム中に改竄待ち続けて進められるのを防止するため）
    /// <summary>
    /// Time.realtimeSinceStartup of the last successful Timer API reply; 0 means none yet, which
    /// disables the throttle check in UpdateUnixTime.
    /// </summary>
    private float _startTimerApiRequestChk;

    public int localAP
    {
        get
        {
            return _localAP;
        }
    }

    #region SNS Metaps Share
    // -------------------------------- SNS Metaps Share Tag --------------------------------

    private string _snsShareTagForMetaps = null;

    /// <summary>
    /// Stored share tag with plain get, set and reset; the value stays until reset or overwritten,
    /// and the getter returns null after a reset.
    /// </summary>
    public void ResetSnsShareTagForMetaps()
    {
        _snsShareTagForMetaps = null;
    }

    public void SetSnsShareTagForMetaps(string tag)
    {
        _snsShareTagForMetaps = tag;
    }

    public string GetSnsShareTagForMetaps()
    {
        return _snsShareTagForMetaps;
    }

    // -------------------------------- SNS Metaps Share Tag --------------------------------

    // -------------------------------- Twitter Done Action for iOS --------------------------------

    private Action<bool> _onTwitterDoneActionForIOS = null;

    public void ResetTwitterDoneActionForIOS()
    {
        _onTwitterDoneActionForIOS = null;
    }

    public void SetTwitterDoneActionForIOS(Action<bool> action)
    {
        _onTwitterDoneActionForIOS = action;
    }

    /// <summary>
    /// One-shot callback: it is invoked at most once per Set call and is cleared only after a
    /// non-null callback has run, so repeated calls after the first are ignored.
    /// </summary>
    public void CallTwitterDoneActionForIOS(bool isPosted)
    {
        if (_onTwitterDoneActionForIOS != null)
        {
            _onTwitterDoneActionForIOS(isPosted);

            // 重複して呼ばないようにクリアしておく
            _onTwitterDoneActionForIOS = null;
        }
    }

    // -------------------------------- Twitter Done Action for iOS --------------------------------
    #endregion

    private bool _hasUnixTimeResponse = false;

    private bool _isUseUserItemsBackUp = false;
    private bool _isMemoryPlaying = false;
    private bool _isCheckCleanupEnableOnLocal = false;
    private bool _forceAccessForTimerApi = false;
    private string _saveDataErrorCode;

    /// <summary>
    /// True when the master entry for the current duck total has msecPerAp of zero or less. AP then
    /// never counts down, and the AP methods keep AP at max or restore the cached lastAp instead of
    /// dividing by SecPerAp.
    /// </summary>
    public bool IsApFullAlways
    {
        get
        {
            int duckType = SaveDataManager.GetInstance().UnConsumableData.numDuckTotal;
            DuckMasterData duck = DuckMasterManager.GetInstance().GetMasterData((int)duckType);
            return duck.msecPerAp <= 0;
        }
    }

    /// <summary>
    /// Seconds needed to regain one AP; msecPerAp 300000 gives 300. It is zero or negative when
    /// IsApFullAlways holds, so divisions by it run only on the timed branch.
    /// </summary>
    public float SecPerAp
    {
        get
        {
            int duckType = SaveDataManager.GetInstance().UnConsumableData.numDuckTotal;
            DuckMasterData duck = DuckMasterManager.GetInstance().GetMasterData((int)duckType);
            return duck.msecPerAp / 1000f;
        }
    }

    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Creates the instance on first use when nothing has assigned one; later calls return the same
    /// object until Awake or Start replaces it.
    /// </summary>
    static public PlayerParamsManager GetInstance()
    {
        if (instance == null)
        {
            instance = new PlayerParamsManager();
        }
        return instance;
    }
    void Start()
    {
        instance = this;
    }
    void Update()
    {
    }

    /// <summary>
    /// Applies pending experience to the saved level. If exp has reached maxExp, it carries the
    /// surplus and looks up the next level in the Lua LevelTables rows (level, nextExp, ap).
    /// Example: exp 120, maxExp 100 and level 5 give surplus 20; row 6 with nextExp 150 sets level
    /// 6, maxExp 150, and ap and maxAp to row 6's ap with AP refilled. It returns true on a
    /// level-up and false when nothing changed or the Lua skip flag is 1.
    /// </summary>
    public bool updateLevel()
    {
        // The Lua value is read through ToString and parsed, so a missing or non-numeric entry
        // makes int.Parse throw before any save data changes.
        int skipFlag = int.Parse(MelteRen.GetInstance().luaContext["EventSequenceParams.isSkipBigRewardExp"].ToString());
        if (skipFlag == 1)
        {
            return false;
        }
        LuaTable t = (LuaTable)MelteRen.GetInstance().luaContext.getTable("LevelTables");
        int exp = SaveDataManager.GetInstance().PlayerParams.exp;
        int maxExp = SaveDataManager.GetInstance().PlayerParams.maxExp;
        if (exp >= maxExp)
        {
            // The surplus is written before the table search, so exp ends up holding only the
            // leftover even if no row matches the new level.
            int surplus = exp - maxExp;
            SaveDataManager.GetInstance().PlayerParams.exp = surplus;
            int nowLevel = SaveDataManager.GetInstance().PlayerParams.level;
            nowLevel++;
            // These stay 0 when no LevelTables row has the new level, and the code below then
            // stores maxExp 0 and AP 0.
            int nextExp = 0;
            int ap = 0;
            foreach (LuaTable.TablePair pair in t)
            {
                LuaTable list = (LuaTable)pair.value;
                int level = int.Parse(list["level"].ToString());
                if (nowLevel == level)
                {
                    nextExp = int.Parse(list["nextExp"].ToString());
                    ap = int.Parse(list["ap"].ToString());
                    // When the surplus already covers the next level's threshold, this stores the
                    // new level and threshold, then hands off to a new call and returns.
                    if (surplus >= nextExp)
                    {
                        SaveDataManager.GetInstance().PlayerParams.level = nowLevel;
                        SaveDataManager.GetInstance().PlayerParams.maxExp = nextExp;
                        updateLevel();
                        return true;
                    }
                }
            }
            SaveDataManager.GetInstance().PlayerParams.level = nowLevel;
            SaveDataManager.GetInstance().PlayerParams.maxExp = nextExp;
            // Level-up refills AP: current AP, maxAp and the local copy all take the row's value
            // and the countdown is cleared, which discards any partial recovery progress.
            SaveDataManager.GetInstance().PlayerParams.ap = ap;
            SaveDataManager.GetInstance().PlayerParams.maxAp = ap;
            _localAP = ap;
            apTimer = 0f;

            // Runs after the level is stored because the unlock pass compares each function's
            // unlockLevel against the saved level.
            unlockAlrelinFunction();
            EventSequenceFunctions.GetInstance().ExecuteClearApFullRecoverFlag();
            Debug.Log("############## updateLevel:" + nowLevel);
            Debug.Log("############## updateLevel nextAp:" + ap);
            return true;
        }
        else
        {
            int nowLevel = SaveDataManager.GetInstance().PlayerParams.level;
            // No level-up: this clears the flag that recoverApByTime and updateEventDummyLevelup
            // check before refreshing the AP view, so AP display updates resume.
            RoomState.GetInstance().isUpdateApByLevelUp = false;
            Debug.Log("############## updateLevel:" + exp + " : " + maxExp + " : " + nowLevel);
            return false;
        }
    }

    /// <summary>
    /// Prepares the level-up animation values. It adds reward exp to the prev* snapshot from
    /// updatePrevExpAndLevel instead of the live exp. An empty strExp derives the amount from the
    /// dungeon master using _dresult, and any other text is parsed as the exp. Example: prevExp 80,
    /// prevMaxExp 100 and a small reward of 30 give a dummy exp of 110 against a threshold of 100,
    /// which the animation then treats as a level-up.
    /// </summary>
    public void setEventDummyExp(string strExp)
    {
        int val = 0;
        if (strExp == string.Empty)
        {
            // With no dungeon selected, as when resuming, the saved current dungeon is reselected
            // and _dresult is rebuilt by matching the saved incomplete event text against the
            // DungeonResult names.
            if (string.IsNullOrEmpty(this.dungeonID))
            {
                setDungeonID(SaveDataManager.GetInstance().PlayerParams.currentDungeonID);
                string incompleteEvent = GetInCompleteEvent();
                if (incompleteEvent == DungeonResult.BIGREWARD.ToString())
                {
                    _dresult = DungeonResult.BIGREWARD;
                }
                else if (incompleteEvent == DungeonResult.MIDDLEREWARD.ToString())
                {
                    _dresult = DungeonResult.MIDDLEREWARD;
                }
            }
            if (_dresult == DungeonResult.BIGREWARD)
            {
                val = DungeonsMasterManager.GetInstance().GetMasterData(this.dungeonID).bigRewardExp;

                // The same Lua skip flag that updateLevel checks zeroes the big reward here, so
                // the animation and the saved values agree.
                int skipFlag = int.Parse(MelteRen.GetInstance().luaContext["EventSequenceParams.isSkipBigRewardExp"].ToString());
                if (skipFlag == 1)
                {
                    val = 0;
                }
            }
            else
            {
                val = DungeonsMasterManager.GetInstance().GetMasterData(this.dungeonID).smallRewardExp;
            }
        }
        else
        {
            val = int.Parse(strExp);
        }

        _eventDummyExpRef = SaveDataManager.GetInstance().PlayerParams.prevExp + val;
        _eventDummyMaxExpRef = SaveDataManager.GetInstance().PlayerParams.prevMaxExp;
        updateEventDummyLevelup();
    }

    /// <summary>
    /// Animates the dummy exp bar. When the dummy exp reaches the threshold, it computes the
    /// surplus and looks up nextExp for prevLevel + 1. If the surplus still covers that threshold,
    /// it schedules itself again after 1.1 s, resetting the bar first. Otherwise it schedules the
    /// final bar fill after 1.1 s and an AP view refresh 0.5 s later, which also clears
    /// isUpdateApByLevelUp. Below the threshold it fills the bar directly and shows the saved
    /// level.
    /// </summary>
    public void updateEventDummyLevelup()
    {
        LuaTable t = (LuaTable)MelteRen.GetInstance().luaContext.getTable("LevelTables");
        int exp = _eventDummyExpRef;
        int maxExp = _eventDummyMaxExpRef;
        if (exp >= maxExp)
        {
            Debug.Log("updateEventDummyLevelup =================== ");
            int surplus = exp - maxExp;
            _eventDummyExpRef = surplus;
            // The level comes from the saved prevLevel each time, not from a counter carried
            // between the delayed calls.
            int nowLevel = SaveDataManager.GetInstance().PlayerParams.prevLevel;
            nowLevel++;
            int nextExp = 0;
            bool isFindLevelup = false;
            foreach (LuaTable.TablePair pair in t)
            {
                LuaTable list = (LuaTable)pair.value;
                int level = int.Parse(list["level"].ToString());
                if (nowLevel == level)
                {
                    nextExp = int.Parse(list["nextExp"].ToString());
                    if (surplus >= nextExp)
                    {
                        isFindLevelup = true;
                        // The repeat runs 1.1 s later, after the view code below and the threshold
                        // update have already run for this pass.
                        QUABERENActionDelay.Action(1.1f).Play(() =>
                        {
                            if (RoomViewController.GetInstance().statusView != null)
                            {
                                RoomViewController.GetInstance().statusView.resetExpBar();
                            }
                            updateEventDummyLevelup();
                        });
                    }
                }
            }
            if (RoomViewController.GetInstance().statusView != null)
            {
                // Both branches end with the same bar update and AP refresh; the non-repeating
                // branch first resets the view with updateExpViewByEventInit and waits 1.1 s.
                if (!isFindLevelup)
                {
                    RoomViewController.GetInstance().statusView.updateExpViewByEventInit();
                    QUABERENActionDelay.Action(1.1f).Play(() =>
                    {
                        RoomViewController.GetInstance().statusView.updateExpViewByEvent(_eventDummyExpRef, nextExp, false);
                        QUABERENActionDelay.Action(0.5f).Play(() =>
                        {
                            RoomViewController.GetInstance().statusView.updateApView();
                            RoomState.GetInstance().isUpdateApByLevelUp = false;
                        });
                    });
                }
                else
                {
                    RoomViewController.GetInstance().statusView.updateExpViewByEvent(_eventDummyExpRef, nextExp, false);
                    QUABERENActionDelay.Action(0.5f).Play(() =>
                    {
                        RoomViewController.GetInstance().statusView.updateApView();
                        RoomState.GetInstance().isUpdateApByLevelUp = false;
                    });
                }
            }
            // Set synchronously, before any delayed callback runs, so the repeated call compares
            // the surplus against the new level's threshold.
            _eventDummyMaxExpRef = nextExp;
        }
        else
        {
            // All view work is skipped when no status view exists, and so is clearing
            // isUpdateApByLevelUp.
            if (RoomViewController.GetInstance().statusView != null)
            {
                Debug.Log("updateEventDummyLevelup no levelup =================== " + _eventDummyExpRef + " : " + _eventDummyMaxExpRef);
                RoomViewController.GetInstance().statusView.updateExpViewByEvent(_eventDummyExpRef, _eventDummyMaxExpRef, true);
                RoomState.GetInstance().isUpdateApByLevelUp = false;
                RoomViewController.GetInstance().statusView.levelLb.text = SaveDataManager.GetInstance().PlayerParams.level.ToString();
            }
        }
    }

    /// <summary>
    /// Snapshots the current exp, threshold, level and AP into the prev* fields, which
    /// setEventDummyExp and updateEventDummyLevelup animate from. It must run before experience is
    /// added for the animation to start from the old values.
    /// </summary>
    public void updatePrevExpAndLevel()
    {
        int exp = SaveDataManager.GetInstance().PlayerParams.exp;
        int maxExp = SaveDataManager.GetInstance().PlayerParams.maxExp;
        int level = SaveDataManager.GetInstance().PlayerParams.level;
        int ap = SaveDataManager.GetInstance().PlayerParams.ap;
        int maxAp = SaveDataManager.GetInstance().PlayerParams.maxAp;
        SaveDataManager.GetInstance().PlayerParams.prevExp = exp;
        SaveDataManager.GetInstance().PlayerParams.prevMaxExp = maxExp;
        SaveDataManager.GetInstance().PlayerParams.prevLevel = level;
        SaveDataManager.GetInstance().PlayerParams.prevAp = ap;
        SaveDataManager.GetInstance().PlayerParams.prevMaxAp = maxAp;
    }

    /// <summary>
    /// Records the run result and adds the dungeon's reward exp to saved exp without applying
    /// level-ups; updateLevel does that separately. It returns the amount added. When the Lua skip
    /// flag is 1, a big reward returns 0 before updateExp, so nothing is added.
    /// </summary>
    public int updateExpByDungeon(DungeonResult result)
    {
        _dresult = result;
        int val = 0;
        if (result == DungeonResult.BIGREWARD)
        {
            val = DungeonsMasterManager.GetInstance().GetMasterData(this.dungeonID).bigRewardExp;

            int skipFlag = int.Parse(MelteRen.GetInstance().luaContext["EventSequenceParams.isSkipBigRewardExp"].ToString());
            if (skipFlag == 1)
            {
                val = 0;
                return val;
            }
        }
        else
        {
            val = DungeonsMasterManager.GetInstance().GetMasterData(this.dungeonID).smallRewardExp;
        }
        updateExp(val);
        return val;
    }

    /// <summary>
    /// Adds to the saved exp with no clamping or level check; negative values lower exp.
    /// </summary>
    public void updateExp(int val)
    {
        int exp = SaveDataManager.GetInstance().PlayerParams.exp;
        exp += val;
        SaveDataManager.GetInstance().PlayerParams.exp = exp;
    }

    /// <summary>
    /// Deducts the dungeon's AP cost from the saved AP and persists it. It returns false and
    /// changes nothing when the saved AP is below the cost; a cost of 0 always succeeds.
    /// </summary>
    public bool updateApByDungeon(string dungID)
    {
        int ap = SaveDataManager.GetInstance().PlayerParams.ap;
        int val = 0;
        val = DungeonsMasterManager.GetInstance().GetMasterData(dungID).consumptionAp;
        if (ap >= val)
        {
            // Passing true bases the change on saved AP rather than _localAP, and SaveAp then
            // writes the resulting local value and countdown back.
            updateAp(-val, true);
            SaveAp();
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Advances AP recovery by elapsed real seconds. Points regained are counted as the drop in
    /// ceil(apTimer / SecPerAp). Example: SecPerAp 300 and apTimer 601 give ceil 3; after 2 seconds
    /// apTimer is 599 and ceil is 2, so one AP is added. In always-full mode it instead restores
    /// lastAp if AP was marked lost and otherwise pins AP to max.
    /// </summary>
    public void recoverApByTime(float realDeltaTime)
    {
        if (IsApFullAlways)
        {
            int maxAp = SaveDataManager.GetInstance().PlayerParams.maxAp;
            bool isCacheLostFlag = SaveDataManager.GetInstance().PlayerParams.isApLost;
            if (isCacheLostFlag)
            {
                int cacheLostAp = SaveDataManager.GetInstance().PlayerParams.lastAp;
                _localAP = cacheLostAp;
            }
            else
            {
                SaveDataManager.GetInstance().PlayerParams.lastAp = maxAp;
                _localAP = maxAp;
            }
        }
        else
        {
            // Ceil makes a point count as regained as soon as the timer crosses a multiple of
            // SecPerAp, not when a whole interval has passed since the last call.
            int prevRecvAP = (int)Mathf.Ceil(this.apTimer / this.SecPerAp);

            this.apTimer -= realDeltaTime;
            if (this.apTimer < 0f)
            {
                this.apTimer = 0f;
            }

            int nextRecvAP = (int)Mathf.Ceil(this.apTimer / this.SecPerAp);

            int deltaAP = prevRecvAP - nextRecvAP;
            if (deltaAP > 0)
            {
                this.updateAp(deltaAP, false);

                int curAP = this._localAP;
                int maxAP = SaveDataManager.GetInstance().PlayerParams.maxAp;

                // After a gain the countdown is rebuilt from the missing points, so any leftover
                // fraction of the current interval is dropped.
                this.apTimer = (maxAP - curAP) * this.SecPerAp;

                if (RoomViewController.GetInstance() != null && RoomViewController.GetInstance().statusView != null && !RoomState.GetInstance().isUpdateApByLevelUp)
                {
                    RoomViewController.GetInstance().statusView.updateApView();
                }

                // lastAp mirrors the local AP so the always-full branch and resume logic can
                // restore it.
                SaveDataManager.GetInstance().PlayerParams.lastAp = curAP;
            }
        }

        // Runs every call, including the always-full branch, which leaves apTimer unchanged; it is
        // skipped while a level-up AP animation is pending.
        if (this.apTimer >= 0f && RoomViewController.GetInstance().statusView != null && !RoomState.GetInstance().isUpdateApByLevelUp)
        {
            RoomViewController.GetInstance().statusView.updateApByTimeView(this.apTimer);
        }
    }

    /// <summary>
    /// Fills an unset countdown from the saved AP, for example 4 missing points at 300 s give 1200,
    /// and forces it to 0 when AP is full. A non-zero timer is kept as is. It needs a status view,
    /// since the view is used without a null check.
    /// </summary>
    public void initRecoverTime()
    {
        int ap = SaveDataManager.GetInstance().PlayerParams.ap;
        int maxAp = SaveDataManager.GetInstance().PlayerParams.maxAp;
        if (this.apTimer == 0f)
        {
            this.apTimer = (maxAp - ap) * this.SecPerAp;
        }
        if (ap == maxAp)
        {
            this.apTimer = 0f;
        }
        RoomViewController.GetInstance().statusView.updateApByTimeView(this.apTimer);
    }

    /// <summary>
    /// Changes AP by val, clamped to 0..maxAp, while keeping partial recovery progress. The
    /// negative part of apTimer minus the full-refill time is time already spent toward the next
    /// point. Example: maxAp 10, AP 7, SecPerAp 300 and apTimer 800 give 800 - 900 = -100; spending
    /// 2 AP gives 5 * 300 - 100 = 1400 s. The result goes to _localAP and lastAp, but not to
    /// PlayerParams.ap.
    /// </summary>
    public void updateAp(int val, bool isUseSaveData)
    {
        var curAp = isUseSaveData ? SaveDataManager.GetInstance().PlayerParams.ap : this._localAP;
        var maxAp = SaveDataManager.GetInstance().PlayerParams.maxAp;
        
        var prevPreRecvSec = .0f;
        if (maxAp > curAp)
        {
            // A positive result would mean more time left than the missing points need, so it is
            // dropped to 0 instead of adding extra wait.
            prevPreRecvSec = this.apTimer - (maxAp - curAp) * this.SecPerAp;
            if (prevPreRecvSec > .0f)
            {
                prevPreRecvSec = .0f;
            }
        }

        curAp += val;
        if (curAp < 0)
        {
            curAp = 0;
        }
        else if (curAp >= maxAp)
        {
            curAp = maxAp;
        }

        this.apTimer = (maxAp - curAp) * this.SecPerAp + prevPreRecvSec;
        // A full AP or a negative remainder leaves no countdown.
        if (curAp == maxAp || this.apTimer < 0f)
        {
            this.apTimer = 0;
        }

        this._localAP = curAp;

        // In always-full mode isApLost records that AP sits below max, which makes recoverApByTime
        // and the resume logic restore lastAp instead of refilling. In timed mode the flag is
        // always cleared.
        if (this.IsApFullAlways)
        {
            SaveDataManager.GetInstance().PlayerParams.isApLost = (curAp < maxAp);
        }
        else
        {
            SaveDataManager.GetInstance().PlayerParams.isApLost = false;
        }

        SaveDataManager.GetInstance().PlayerParams.lastAp = curAp;
    }

    /// <summary>
    /// Refills AP everywhere at once: saved, cached and local values, with the countdown zeroed,
    /// and then persists through SaveAp. It needs a status view, since the view is used without a
    /// null check.
    /// </summary>
    public void recoverAllAp()
    {
        int maxAp = SaveDataManager.GetInstance().PlayerParams.maxAp;
        SaveDataManager.GetInstance().PlayerParams.ap = maxAp;
        SaveDataManager.GetInstance().PlayerParams.lastAp = maxAp;
        _localAP = maxAp;
        apTimer = 0f;
        RoomViewController.GetInstance().statusView.updateApByTimeView(apTimer);
        EventSequenceFunctions.GetInstance().ExecuteClearApFullRecoverFlag();
        SaveAp();
    }

    public void updateApView()
    {
        RoomViewController.GetInstance().statusView.updateApByTimeView(apTimer);
    }

    public void SavePakoTime()
    {
        // Stored as whole seconds; Mathf.Floor drops the fraction, so 59.9 is saved as 59.
        SaveDataManager.GetInstance().PlayerParams.pakoTime = (int)Mathf.Floor(pakoTimer);
    }
    /// <summary>
    /// Starts the sleep period from the common data duration, persists it, marks the feature
    /// unavailable and writes the save file.
    /// </summary>
    public void sleepPako()
    {
        pakoTimer = SaveDataManager.GetInstance().CommonData.pakoSleepTime;
        SavePakoTime();
        isPakoAvailable = false;
        Save();
    }
    public int getPakoTime()
    {
        // Minutes remaining, rounded down: 125.9 seconds give 2.
        return (int)Mathf.Floor(pakoTimer / 60);
    }

    #region Cleanup Locked
    public void SetCheckCleanupEnableOnLocal()
    {
        _isCheckCleanupEnableOnLocal = true;
    }

    /// <summary>
    /// One-shot check: it returns false unless SetCheckCleanupEnableOnLocal ran since the last
    /// call, and it consumes that request. When cleanup is unlocked, it is available once the
    /// seconds since the last cleanup at server time reach the wait length from MelteRen.
    /// </summary>
    public bool IsCleanupEnableOnLocal()
    {
        if (!_isCheckCleanupEnableOnLocal)
        {
            return false;
        }

        _isCheckCleanupEnableOnLocal = false;

        if (isUnlockCleanup)
        {
            long left = MelteRen.GetInstance().GetSoujiCountTimeSec();
            long timeFromLastCleanupSec = (SaveDataManager.GetInstance().PlayerParams.GetTimeFromLastCleanup(GetServerTime()));
            return left <= timeFromLastCleanupSec;
        }

        return false;
    }

    public void ResetCleanupTimeLeft()
    {
        // Records a cleanup at the last server-confirmed time with 0 seconds of offset, restarting
        // the wait from that point.
        SaveDataManager.GetInstance().PlayerParams.SetLastCleanupTime(_lastTimerApiUtime, 0L);
    }

    public void setCleanupTimeLeft(string strSec)
    {
        int lastSec = 0;
        // Non-numeric text is ignored, so the saved cleanup time is left unchanged.
        if (int.TryParse(strSec, out lastSec))
        {
            SaveDataManager.GetInstance().PlayerParams.SetLastCleanupTime(_lastTimerApiUtime, lastSec);
        }
    }

    /// <summary>
    /// Returns elapsed seconds since the last cleanup as computed by PlayerParams, truncated to
    /// int, or 0 while cleanup is locked.
    /// </summary>
    public int getCleanupTimeLeft()
    {
        if (isUnlockCleanup)
        {
            return (int)(SaveDataManager.GetInstance().PlayerParams.GetTimeFromLastCleanup(GetServerTime()));
        }
        return 0;
    }
    #endregion Cleanup Locked

    #region Item Over write
    #region Gp
    /// <summary>
    /// Adds val to saved gold, clamping the total at 0. A log entry of type G with the signed
    /// amount is written only when from is non-empty; useGp passes an empty from to suppress it.
    /// </summary>
    public void updateGp(int val, string from)
    {
        int gp = SaveDataManager.GetInstance().PlayerParams.gp;
        gp += val;
        if (gp < 0)
        {
            gp = 0;
        }
        if (from != string.Empty)
        {
            AddItemLog("G", SaveData.UserItem.eLogType.G.ToString(), from, val);
        }
        SaveDataManager.GetInstance().PlayerParams.gp = gp;
    }
    /// <summary>
    /// Spends gold only when the balance covers the whole amount; otherwise it returns false and
    /// nothing changes. The spend is logged once here as type L with the positive amount, not by
    /// updateGp.
    /// </summary>
    public bool useGp(int consumptionGp, string from)
    {
        int gp = SaveDataManager.GetInstance().PlayerParams.gp;
        if (gp >= consumptionGp)
        {
            updateGp(-consumptionGp, string.Empty);
            if (from != string.Empty)
            {
                AddItemLog("G", SaveData.UserItem.eLogType.L.ToString(), from, consumptionGp);
            }
        }
        else
        {
            return false;
        }
        return true;
    }
    public int getGp()
    {
        int gp = SaveDataManager.GetInstance().PlayerParams.gp;
        return gp;
    }
    #endregion Gp
    #region Gamegp
    /// <summary>
    /// Adds this game's gold to the saved total; gameGp itself is left unchanged, so repeated calls
    /// add it again.
    /// </summary>
    public void updateGameGp(string from)
    {
        int sg = GetInstance().gameGp;
        updateGp(sg, from);
    }
    #endregion Gamegp
    #region Rice ball
    public int getRiceBall()
    {
        int ric = 0;
        ric = InAppPurchasePlugin.GetCount("onigiri1");
        return ric;
    }
    /// <summary>
    /// Adds val onigiri through the store plugin under the domain-prefixed key. Counts are read by
    /// the bare name, and the count checked for the fraud dialog is the one from before the
    /// addition, shown only when showErrorDialog is set.
    /// </summary>
    public void updateRiceBall(int val, bool showErrorDialog, string logtype, string from)
    {
        Debug.Log("=============== updateRiceBall:" + val);
        string tmpKey = ShopItemMasterManager.GetInstance().productDomain + "onigiri1";

        int num = InAppPurchasePlugin.GetCount("onigiri1");
        if (showErrorDialog)
        {
            ShowInAppPurchaseErrorDialog(num);
        }

        InAppPurchasePlugin.AddProduct(tmpKey, val);

        AddInAppPurchaseProductLog(tmpKey, logtype, from, val);
    }
    #endregion Rice ball
    #region Dungeon key
    public int getEventKey()
    {
        int dk = 0;
        dk = InAppPurchasePlugin.GetCount("goodkey1");
        return dk;
    }
    /// <summary>
    /// Same flow as updateRiceBall but always shows the dialog check, then sets the one-time
    /// key-obtained flag if the count is now positive.
    /// </summary>
    public void updateEventKey(int val, string logtype, string from)
    {
        string tmpKey = ShopItemMasterManager.GetInstance().productDomain + "goodkey1";

        int num = InAppPurchasePlugin.GetCount("goodkey1");
        ShowInAppPurchaseErrorDialog(num);

        InAppPurchasePlugin.AddProduct(tmpKey, val);

        AddInAppPurchaseProductLog(tmpKey, logtype, from, val);
        checkKeyGetFlag();
    }
    /// <summary>
    /// Returns true only on the call that first sets "system_key_get"; once set, it always returns
    /// false regardless of count.
    /// </summary>
    public bool checkKeyGetFlag()
    {
        if (SaveDataManager.GetInstance().Flag.getVal("system_key_get") == "true")
        {
            return false;
        }
        int num = InAppPurchasePlugin.GetCount("goodkey1");
        if (num > 0)
        {
            SaveDataManager.GetInstance().Flag.setVal("system_key_get", "true");
            return true;
        }
        return false;
    }
    #endregion Dungeon key
    #region Kakera
    /// <summary>
    /// Adjusts the saved Kakera count, clamped at 0. It writes two log entries: an I-type snapshot
    /// line with the new total and the change amount under DUNGEON_KAKERA_ID. Example: 3 Kakera
    /// with val -5 gives 0, logged as "Kakera: 0" and an amount of 5.
    /// </summary>
    public void updateKakera(int val, string logType, string from)
    {
        int kakera = SaveDataManager.GetInstance().PlayerParams.kakera + val;
        if (kakera < 0)
        {
            kakera = 0;
        }
        SaveDataManager.GetInstance().PlayerParams.kakera = kakera;
        AddItemLog("Kakera: " + getKakera(), SaveData.UserItem.eLogType.I.ToString(), from, 1);
        AddItemLog(DUNGEON_KAKERA_ID, logType, from, Mathf.Abs(val));
        checkKakeraGetFlag();
    }
    public bool checkKakeraGetFlag()
    {
        if (SaveDataManager.GetInstance().Flag.getVal("system_kakera_get") == "true")
        {
            return false;
        }
        if (SaveDataManager.GetInstance().PlayerParams.kakera > 0)
        {
            SaveDataManager.GetInstance().Flag.setVal("system_kakera_get", "true");
            return true;
        }
        return false;
    }
    public int getKakera()
    {
        int kak = SaveDataManager.GetInstance().PlayerParams.kakera;
        return kak;
    }
    #endregion Kakera
    #region Item Max
    /// <summary>
    /// Adds val storage slots to the sokoadd10 product. The log amount is in packs of
    /// ADD_SOKO_ITEM_COUNT, so val 10 logs 1 and val 5 logs 0, which AddInAppPurchaseProductLog
    /// ignores.
    /// </summary>
    public void updateItemMax(int val, string logtype, string from)
    {
        string tmpKey = ShopItemMasterManager.GetInstance().productDomain + "sokoadd10";

        int num = InAppPurchasePlugin.GetCount("sokoadd10");
        ShowInAppPurchaseErrorDialog(num);

        InAppPurchasePlugin.AddProduct(tmpKey, val);

        AddInAppPurchaseProductLog(tmpKey, logtype, from, val / ADD_SOKO_ITEM_COUNT);
    }
    /// <summary>
    /// Capacity is the base plus the combined sokoadd10 and sokoadd100 counts; counts of 20 and 0
    /// give 50. A combined count of zero or less, including the negative error codes the plugin can
    /// report, gives the base 30.
    /// </summary>
    public int GetItemMax()
    {
        int maxAdd = 0;
        int maxTen = 0;
        maxTen += InAppPurchasePlugin.GetCount("sokoadd10");
        maxTen += InAppPurchasePlugin.GetCount("sokoadd100");
        int init = PlayerParamsManager.INITIAL_SOKO_MAX;
        if (maxTen <= 0)
        {
            maxAdd = init;
        }
        else
        {
            maxAdd = maxTen + init;
        }
        return maxAdd;
    }
    #endregion Item Max
    #region Fastival mura
    // カボチャ
    public int GetPumpkin()
    {
        int pum = 0;
        pum = InAppPurchasePlugin.GetCount("pumpkin");
        return pum;
    }
    /// <summary>
    /// Same add-then-log flow as updateRiceBall, with the pre-add count passed to the fraud dialog
    /// check.
    /// </summary>
    public void updatePumpkin(int val, string logtype, string from)
    {
        string tmpKey = ShopItemMasterManager.GetInstance().productDomain + "pumpkin";

        int num = InAppPurchasePlugin.GetCount("pumpkin");
        ShowInAppPurchaseErrorDialog(num);

        InAppPurchasePlugin.AddProduct(tmpKey, val);

        AddInAppPurchaseProductLog(tmpKey, logtype, from, val);
    }

    // 貴金属メダル
    public int GetMedal()
    {
        int med = 0;
        med = InAppPurchasePlugin.GetCount("medal");
        return med;
    }
    public void updateMedal(int val, string logtype, string from)
    {
        string tmpKey = ShopItemMasterManager.GetInstance().productDomain + "medal";

        int num = InAppPurchasePlugin.GetCount("medal");
        ShowInAppPurchaseErrorDialog(num);

        InAppPurchasePlugin.AddProduct(tmpKey, val);

        AddInAppPurchaseProductLog(tmpKey, logtype, from, val);
    }

    // セット
    public int GetBeginnerSet()
    {
        int set = 0;
        set = InAppPurchasePlugin.GetCount("beginner");
        return set;
    }

    // ゲームコ
    public int GetGameko()
    {
        int gam = 0;
        gam = InAppPurchasePlugin.GetCount("gameko");
        return gam;
    }
    public void updateGameko(int val, string logtype, string from)
    {
        string tmpKey = ShopItemMasterManager.GetInstance().productDomain + "gameko";

        int num = InAppPurchasePlugin.GetCount("gameko");
        ShowInAppPurchaseErrorDialog(num);

        InAppPurchasePlugin.AddProduct(tmpKey, val);

        AddInAppPurchaseProductLog(tmpKey, logtype, from, val);
    }
    #endregion Fastival mura

    #region DungeonKey
    /// <summary>
    /// Adds val to the named dungeon key, creating the entry when missing. Both paths clamp at 0,
    /// so a first negative change stores 0 instead of skipping the entry. It logs a snapshot line
    /// and the change amount, then sets the key's one-time flag if the count is positive.
    /// </summary>
    public void updateDungeonKey(string keyName, int val, string logType, string from)
    {
        int num = 0;
        if (!SaveDataManager.GetInstance().PlayerParams.dungeonKeys.ContainsKey(keyName))
        {
            num = val;
            if (num < 0)
            {
                num = 0;
            }
            SaveDataManager.GetInstance().PlayerParams.dungeonKeys.Add(keyName, num);
        }
        else
        {
            num = SaveDataManager.GetInstance().PlayerParams.dungeonKeys[keyName] + val;
            if (num < 0)
            {
                num = 0;
            }
            SaveDataManager.GetInstance().PlayerParams.dungeonKeys[keyName] = num;
        }
        AddItemLog(keyName + ": " + getDungeonKeyCount(keyName), SaveData.UserItem.eLogType.I.ToString(), from, 1);
        AddItemLog(keyName, logType, from, Mathf.Abs(val));
        checkDungeonKeyFlag(keyName);
    }
    /// <summary>
    /// Per-key one-shot flag: it returns true only on the call that first records a positive count
    /// for keyName.
    /// </summary>
    public bool checkDungeonKeyFlag(string keyName)
    {
        if (SaveDataManager.GetInstance().Flag.getVal("system_dungeon_key_get_" + keyName) == "true")
        {
            return false;
        }
        if (SaveDataManager.GetInstance().PlayerParams.dungeonKeys.ContainsKey(keyName))
        {
            if (SaveDataManager.GetInstance().PlayerParams.dungeonKeys[keyName] > 0)
            {
                SaveDataManager.GetInstance().Flag.setVal("system_dungeon_key_get_" + keyName, "true");
                return true;
            }
        }
        return false;
    }
    public int getDungeonKeyCount(string keyName)
    {
        if (SaveDataManager.GetInstance().PlayerParams.dungeonKeys.ContainsKey(keyName))
        {
            return SaveDataManager.GetInstance().PlayerParams.dungeonKeys[keyName];
        }
        return 0;
    }
    # endregion
    # region Anniversary

    /// <summary>
    /// Same create-or-adjust, clamp, double log and one-time flag flow as updateDungeonKey, applied
    /// to the eventItems dictionary.
    /// </summary>
    public void updateEventItem(string keyName, int val, string logType, string from)
    {
        int num = 0;
        if (!SaveDataManager.GetInstance().PlayerParams.eventItems.ContainsKey(keyName))
        {
            num = val;
            if (num < 0)
            {
                num = 0;
            }
            SaveDataManager.GetInstance().PlayerParams.eventItems.Add(keyName, num);
        }
        else
        {
            num = SaveDataManager.GetInstance().PlayerParams.eventItems[keyName] + val;
            if (num < 0)
            {
                num = 0;
            }
            SaveDataManager.GetInstance().PlayerParams.eventItems[keyName] = num;
        }
        AddItemLog(keyName + ": " + getEventItemCount(keyName), SaveData.UserItem.eLogType.I.ToString(), from, 1);
        AddItemLog(keyName, logType, from, Mathf.Abs(val));
        checkEventItemFlag(keyName);
    }
    public bool checkEventItemFlag(string keyName)
    {
        if (SaveDataManager.GetInstance().Flag.getVal("system_event_item_get_" + keyName) == "true")
        {
            return false;
        }
        if (SaveDataManager.GetInstance().PlayerParams.eventItems.ContainsKey(keyName))
        {
            if (SaveDataManager.GetInstance().PlayerParams.eventItems[keyName] > 0)
            {
                SaveDataManager.GetInstance().Flag.setVal("system_event_item_get_" + keyName, "true");
                return true;
            }
        }
        return false;
    }
    public int getEventItemCount(string keyName)
    {
        if (SaveDataManager.GetInstance().PlayerParams.eventItems.ContainsKey(keyName))
        {
            return SaveDataManager.GetInstance().PlayerParams.eventItems[keyName];
        }
        return 0;
    }
    /// <summary>
    /// Returns the saved record for the dungeon, or 0 when it has none.
    /// </summary>
    public int GetEventDungeonRecord(string dungID)
    {
        var rec = SaveDataManager.GetInstance().PlayerParams.eventDungeonRecord;
        if (rec.ContainsKey(dungID))
        {
            return rec[dungID];
        }
        return 0;
    }
    # endregion
    #endregion Item Over write
    #region unlock
    /// <summary>
    /// Adds every id in the Lua table named by list whose unlockLevel is at or below the saved
    /// level and is not yet in playerUnclockData. Thresholds come from the dungeon master for
    /// "Dungeons" and from the function master for any other list. func selects the PlayerParams
    /// updater; an unknown value adds nothing.
    /// </summary>
    private void updateUnlock(string list, List<string> playerUnclockData, string func)
    {
        int nowLevel = SaveDataManager.GetInstance().PlayerParams.level;
        LuaTable t = MelteRen.GetInstance().luaContext.getTable(list);
        foreach (LuaTable.TablePair s in t)
        {
            int unlockLevel = 0;
            if (list == "Dungeons")
            {
                unlockLevel = DungeonsMasterManager.GetInstance().GetMasterData(s.key.ToString()).unlockLevel;
            }
            else
            {
                unlockLevel = AlrelinFunctionsMasterManager.GetInstance().GetMasterData(s.key.ToString()).unlockLevel;
            }
            if (unlockLevel <= nowLevel)
            {
                string id = s.key.ToString();
                bool isNew = true;
                // Linear scan with no early exit; it only decides whether the id is already
                // present.
                for (int i = 0; i < playerUnclockData.Count; i++)
                {
                    if (id == playerUnclockData[i])
                    {
                        isNew = false;
                    }
                }
                if (isNew)
                {
                    switch (func)
                    {
                        case "updateUnlockDungeons":
                            SaveDataManager.GetInstance().PlayerParams.updateUnlockDungeons(id);
                            break;
                        case "updateUnlockAlrelinFunctions":
                            SaveDataManager.GetInstance().PlayerParams.updateUnlockAlrelinFunctions(id);
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Comma-joined names of functions whose unlockLevel equals the current level exactly, with a
    /// trailing comma. A level with none yields an empty string.
    /// </summary>
    public string getUnlockFunctionNames()
    {
        string ret = string.Empty;
        int nowLevel = SaveDataManager.GetInstance().PlayerParams.level;
        LuaTable t = MelteRen.GetInstance().luaContext.getTable("AlrelinFunctions");
        foreach (LuaTable.TablePair s in t)
        {
            int unlockLevel = AlrelinFunctionsMasterManager.GetInstance().GetMasterData(s.key.ToString()).unlockLevel;
            if (unlockLevel == nowLevel)
            {
                string name = AlrelinFunctionsMasterManager.GetInstance().GetMasterData(s.key.ToString()).name;
                ret = ret + name + ",";
            }
        }
        return ret;
    }
    public void unlockDungeon()
    {
        updateUnlock("Dungeons", SaveDataManager.GetInstance().PlayerParams.unlockDungeons, "updateUnlockDungeons");
    }
    public void unlockAlrelinFunction()
    {
        updateUnlock("AlrelinFunctions", SaveDataManager.GetInstance().PlayerParams.unlockAlrelinFunctions, "updateUnlockAlrelinFunctions");
    }
    #endregion unlock

    #region selected
    /// <summary>
    /// Each selection method below records the id through selected(), which adds it only when it is
    /// not already listed.
    /// </summary>
    public void updateMenuSelected(string id)
    {
        selected(id, SaveDataManager.GetInstance().PlayerParams.menuSelected, "updateMenuSelected");
    }
    /// <summary>
    /// Selects and saves the dungeon, then records it as selected. For ids like "Dungeon_Lock_3",
    /// the number after the prefix goes to LockDungeonData.IsFolkCraftValid. If valid, the recorded
    /// key gains "-" and the craft id from folkCraftKey, such as
    /// "Dungeon_Lock_3-Weapon_MingeihinShake" for a key ending in 0 or 1. A non-numeric suffix only
    /// logs an error, and the plain id is recorded.
    /// </summary>
    public void updateDungeonSelected(string dungID, string actualID = null, long folkCraftKey = 0L)
    {
        setDungeonID(dungID, actualID);
        SaveDataManager.GetInstance().PlayerParams.currentDungeonID = dungID;
        string dungeonKey = dungID;
        const string LOCK_DUNGEON_PREFIX = "Dungeon_Lock_";
        if (dungID.StartsWith(LOCK_DUNGEON_PREFIX))
        {
            int index;
            // Replace removes every occurrence of the prefix, not only the leading one.
            if (int.TryParse(dungID.Replace(LOCK_DUNGEON_PREFIX, string.Empty), out index))
            {
                if (LockDungeonData.IsFolkCraftValid(index))
                {
                    dungeonKey += string.Format("-{0}", CreateFolkCraftID(folkCraftKey));
                }
            }
            else
            {
                Debug.LogError("PlayerParamsManager updateDungeonSelected TryParse error. dungeonID:" + dungID);
            }
        }
        selected(dungeonKey, SaveDataManager.GetInstance().PlayerParams.dungeonSelected, "updateDungeonSelected");
    }

    /// <summary>
    /// An empty or null actualID makes the actual id equal the selected one, so the dungeonID
    /// property returns the same value in every state.
    /// </summary>
    public void setDungeonID(string dungID, string actualID = null)
    {
        _dungeonID = dungID;
        if (!string.IsNullOrEmpty(actualID))
        {
            _dungeonID_actual = actualID;
        }
        else
        {
            _dungeonID_actual = dungID;
        }
    }

    public void updateAlrelinMenuSelected(string id)
    {
        selected(id, SaveDataManager.GetInstance().PlayerParams.yamadamenuSelected, "updateYamadamenuSelected");
    }
    public void updateSpecialDoorSelected(string id)
    {
        selected(id, SaveDataManager.GetInstance().PlayerParams.specialDoorSelected, "updateSpecialDoorSelected");
    }
    /// <summary>
    /// Adds id to a saved selection list through the PlayerParams updater named by func. The local
    /// flag becomes true when id is already in the list, and only a missing id is added. An
    /// unrecognised func adds nothing.
    /// </summary>
    public void selected(string id, List<string> selected, string func)
    {
        bool isNew = false;
        for (int i = 0; i < selected.Count; i++)
        {
            if (id == selected[i])
            {
                isNew = true;
            }
        }
        if (!isNew)
        {
            switch (func)
            {
                case "updateMenuSelected":
                    SaveDataManager.GetInstance().PlayerParams.updateMenuSelected(id);
                    break;
                case "updateDungeonSelected":
                    SaveDataManager.GetInstance().PlayerParams.updateDungeonSelected(id);
                    break;
                case "updateYamadamenuSelected":
                    SaveDataManager.GetInstance().PlayerParams.updateYamadamenuSelected(id);
                    break;
                case "updateShopItemPurchased":
                    SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased(id);
                    break;
                case "updateSpecialDoorSelected":
                    SaveDataManager.GetInstance().PlayerParams.updateSpecialDoorSelected(id);
                    break;
            }
        }
    }
    public DungeonsMasterData getDungeonMaster()
    {
        return DungeonsMasterManager.GetInstance().GetMasterData(this.dungeonID);
    }

    #endregion selected

    #region userItem
    /// <summary>
    /// Builds a new instance id from the part before the first underscore and the next timestamp
    /// from the saved item list: "Weapon_Sword" becomes "Weapon_" followed by that timestamp.
    /// </summary>
    public string GetActualItemID(string id)
    {
        string[] itemName = id.Split(new char[] { '_' });
        string actualID = itemName[0] + "_" + SaveDataManager.GetInstance().PlayerParams.userItems.GetNextTimestamp().ToString();
        return actualID;
    }
    /// <summary>
    /// Grants an item. Equipment, recognised by the actualID prefix, takes its enhance level and
    /// exp from the master; level 3 with base 100 gives exp 300. Special drop ids go to their
    /// counters and return without adding an item, and ids missing from the item master are
    /// ignored. Everything else is stored with the parsed equip flag and the timestamp after the
    /// first underscore of actualID.
    /// </summary>
    public void AddUserItem(string id, string actualID, string equiped, string from)
    {
        string[] itemName = actualID.Split(new char[] { '_' });
        int lv = 0;
        int exp = 0;
        if (itemName[0] == "Weapon" || itemName[0] == "Shield" || itemName[0] == "Armor" || itemName[0] == "Helmet")
        {
            EquipmentsMasterData equipData = EquipmentsMasterManager.GetInstance().GetMasterData(id);
            if (equipData == null)
            {
                return;
            }
            lv = equipData.enhanceLevel; // ドロップ品
            exp = equipData.enhanceLevel * equipData.enhanceBaseExp;
        }
        else
        {
            // Branch order matters: any id containing "Kakera" is caught here before the exact and
            // prefix matches below.
            if (id.Contains("Kakera"))
            {
                updateKakera(1, SaveData.UserItem.eLogType.G.ToString(), from);
                return;
            }
            else if (id == ADD_SOKO_ITEM_ID)
            {
                updateItemMax(ADD_SOKO_ITEM_COUNT, SaveData.UserItem.eLogType.G.ToString(), from);
                return;
            }
            else if (id == ONIGIRI_ID)
            {
                updateRiceBall(1, false, SaveData.UserItem.eLogType.G.ToString(), from);
                return;
            }
            else if (id == DUNGEON_KEY_ID)
            {
                updateEventKey(1, SaveData.UserItem.eLogType.G.ToString(), from);
                return;
            }
            else if (id.Contains(CUSTOM_DUNGEON_KEY_ID))
            {
                updateDungeonKey(id, 1, SaveData.UserItem.eLogType.G.ToString(), from);
                return;
            }
            else if (id.Contains(EVENT_ITEM_ID))
            {
                updateEventItem(id, 1, SaveData.UserItem.eLogType.G.ToString(), from);
                return;
            }
            else if (id.StartsWith(LOCK_DUNGEON_ID))
            {
                // For lock-dungeon drops, the part of actualID after the first underscore is
                // parsed as the creation time. A missing or bad value is logged and left at 0.0,
                // and the history entry is still added.
                double createTime = 0.0;
                if (itemName.Length <= 1 || !double.TryParse(itemName[1], out createTime))
                {
                    Debug.LogErrorForSmartBeat("PlayerParamsManager AddUserItem createTime not exist. id:" + id + " actualID:" + actualID);
                }
                string[] split = id.Split(new char[] { '_' });
                // The dungeon number is the last underscore-separated part of id, for example 5 in
                // "SpecialDrop_Dungeon_Lock_5"; a non-numeric part logs and aborts.
                string lockDungeonIDStr = split[split.Length - 1];
                int lockDungeonID = 0;
                if (!int.TryParse(lockDungeonIDStr, out lockDungeonID))
                {
                    Debug.LogErrorForSmartBeat("PlayerParamsManager AddUserItem lockDungeonID not exist. id:" + id + " lockDungeonIDStr:" + lockDungeonIDStr);
                    return;
                }
                long key = GetMyFolkCraftKey();
                LockDungeonHistoryMasterManager.GetInstance().AddHistory(createTime, key, lockDungeonID, 1);
                return;
            }
            // 管理していないアイテムの場合は処理しない
            else if (ItemMasterManager.GetInstance().GetMasterData(id) == null)
            {
                return;
            }
        }
        // equiped and the timestamp part of actualID go through int.Parse, so non-numeric text
        // throws here after the checks above have passed.
        SaveDataManager.GetInstance().PlayerParams.addUserItem(id, int.Parse(equiped), lv, exp, int.Parse(itemName[1]), from);

        AddItemLog(id, SaveData.UserItem.eLogType.G.ToString(), from, 1);
    }
    /// <summary>
    /// Removes the item's history, then the item itself by its time field, and logs an L entry. The
    /// lookup result is used without a null check, so actualID must name an existing item.
    /// </summary>
    public void RemoveUserItem(string actualID, string from)
    {
        ItemHistorySaveDataManager.RemoveHistory(actualID);
        SaveData.UserItem item = (SaveData.UserItem)SaveDataManager.GetInstance().PlayerParams.userItems.SearchItemByUid(actualID);
        SaveDataManager.GetInstance().PlayerParams.removeUserItem(item.time);

        AddItemLog(item.id, SaveData.UserItem.eLogType.L.ToString(), from, 1);
    }
    /// <summary>
    /// Records a reward under the current dungeonID, so the dungeon must be selected first.
    /// </summary>
    public void AddUserDungeonsRewardItem(string itemID, bool isBoss = false)
    {
        if (!isBoss)
        {
            SaveDataManager.GetInstance().PlayerParams.addDungeonsRewards(dungeonID, itemID);
        }
        else
        {
            SaveDataManager.GetInstance().PlayerParams.addDungeonsBossRewards(dungeonID, itemID);
        }
    }
    /// <summary>
    /// True when itemID appears in the stored reward list for the dungeon; a missing list counts as
    /// not owned.
    /// </summary>
    public bool HasRewardItem(string itemID, string did, bool isBoss = false)
    {
        List<string> reward = SaveDataManager.GetInstance().PlayerParams.getDungeonReward(did, isBoss);
        if (reward == null)
        {
            return false;
        }
        for (int i = 0; i < reward.Count; i++)
        {
            string itemid = reward[i];
            if (itemid == itemID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Checks only the equipped weapon id for the substring "_Den".
    /// </summary>
    public bool HasLegendEquipment()
    {
        string wea = SaveDataManager.GetInstance().PlayerParams.weapon;
        if (wea.Contains("_Den"))
        {
            return true;
        }
        return false;
    }
    public string GetLegendIconName()
    {
        if (HasLegendEquipment())
        {
            string wea = SaveDataManager.GetInstance().PlayerParams.weapon;
            return (wea + "_Icon");
        }
        return string.Empty;
    }
    /// <summary>
    /// Starts a store purchase after a chain of guards. A blocked jailbroken device, a failed
    /// shop-info check, or storage that would exceed the master inventryMax (for example 30 + 10 =
    /// 40 against a limit of 35) shows a dialog and returns false. So does an unconsumable already
    /// owned. Every rejection re-enables uiCamera[0]. On success the item is marked purchased, the
    /// camera stays disabled and the state is ACTIVE.
    /// </summary>
    public bool DoPurchaseItem(ShopItemMasterData data)
    {
        ShopView.GetInstance().purchaseActiveState = ePurchaseActiveState.NONE;

        if (SaveDataManager.GetInstance().IS_JAIL_BREAK)
        {
            if (DRMasterManager.GetInstance().IsPurchaseBlockForJB())
            {
                Debug.Log("@@@ [METAPS]: TrackEvent( fraud_check, jail_break_purchase_error )");
                MetapsAnalyticsScript.TrackEvent("fraud_check", "jail_break_purchase_error", 1);

                ShopView.GetInstance().ShowDialog("jail_break_purchase_error", false);
                RoomViewController.GetInstance().uiCamera[0].enabled = true;
                return false;
            }
        }

        // A true result from CheckShopInfo is treated as a failed check and reuses the jailbreak
        // dialog text.
        if (ShopItemMasterManager.GetInstance().CheckShopInfo())
        {
            Debug.Log("@@@ [METAPS]: TrackEvent( fraud_check, tampered_purchase_error )");
            MetapsAnalyticsScript.TrackEvent("fraud_check", "tampered_purchase_error", 1);

            ShopView.GetInstance().ShowDialog("jail_break_purchase_error", false);
            RoomViewController.GetInstance().uiCamera[0].enabled = true;
            return false;
        }

        if (data.productID.IndexOf("sokoadd") != -1)
        {
            DRMasterData drmaster = DRMasterManager.GetInstance().GetMasterData();
            int iMax = GetItemMax();
            iMax += data.val;
            if (iMax > drmaster.inventryMax)
            {
                ShopView.GetInstance().ShowDialog("sokoadd_error", false);
                RoomViewController.GetInstance().uiCamera[0].enabled = true;
                return false;
            }
        }

        // This runs before the ownership check below, so an owned unconsumable is still added to
        // the purchased list when the purchase is refused.
        selected(data.itemid, SaveDataManager.GetInstance().PlayerParams.shopItemPurchased, "updateShopItemPurchased");
        RoomViewController.GetInstance().uiCamera[0].enabled = false;
        if (DRMasterManager.GetInstance().IsUnconsumableItem(data.productID))
        {
            int nc = InAppPurchasePlugin.GetCountForUnconsumable(data.productID);
            if (nc == 1)
            {
                RoomViewController.GetInstance().uiCamera[0].enabled = true;
                return false;
            }
        }

        ShopView.GetInstance().purchaseActiveState = ePurchaseActiveState.ACTIVE;

        string tmpKey = data.productID;
        tmpKey = ShopItemMasterManager.GetInstance().productDomain + tmpKey;

        // Snapshots are taken after every guard has passed and immediately before the store flow
        // starts.
        prevRiceballNum = getRiceBall();
        prevKeyNum = getEventKey();

        InAppPurchasePlugin.StartPurchase(tmpKey);
        return true;
    }

    #region Restore
    public void DoRestoreItem()
    {
        _dictRestoreItem.Clear();
    }
    /// <summary>
    /// Reconciles each unconsumable product with local flags using its _dictRestoreItem value. With
    /// 0, a store count of exactly 1 grants the item, logs it and updates the purchase total. With
    /// 1, the item is granted without a log when the local flag is missing. It returns true if any
    /// product was granted. Every one of the seven ids must be in the map, since the indexer throws
    /// on a missing key.
    /// </summary>
    public bool CheckRestoreItem()
    {
        bool bret = false;
        int cnt;
        string id;

        id = "ducks";
        if (_dictRestoreItem[id] == 0)
        {
            cnt = InAppPurchasePlugin.GetCountForUnconsumable(id);
            if (cnt == 1)
            {
                SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(id, 1);
                GetInAppPurchaseItem_ducks(SaveData.UserItem.eLogFrom.Rst.ToString());
                bret = true;
            }
        }
        else if (_dictRestoreItem[id] == 1)
        {
            if (!SaveDataManager.GetInstance().UnConsumableData.hasDuck1)
            {
                GetInAppPurchaseItem_ducks(SaveData.UserItem.eLogFrom.Rst.ToString(), false);
                bret = true;
            }
        }

        id = "hako";
        if (_dictRestoreItem[id] == 0)
        {
            cnt = InAppPurchasePlugin.GetCountForUnconsumable(id);
            if (cnt == 1)
            {
                SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(id, 1);
                GetInAppPurchaseItem_hako(SaveData.UserItem.eLogFrom.Rst.ToString());
                bret = true;
            }
        }
        else if (_dictRestoreItem[id] == 1)
        {
            if (!EventSequenceFunctions.GetInstance().IsPakoPurchased())
            {
                GetInAppPurchaseItem_hako(SaveData.UserItem.eLogFrom.Rst.ToString(), false);
                bret = true;
            }
        }

        id = "memory";
        if (_dictRestoreItem[id] == 0)
        {
            cnt = InAppPurchasePlugin.GetCountForUnconsumable(id);
            if (cnt == 1)
            {
                SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(id, 1);
                GetInAppPurchaseItem_memory(SaveData.UserItem.eLogFrom.Rst.ToString());
                bret = true;
            }
        }
        else if (_dictRestoreItem[id] == 1)
        {
            if (!SaveDataManager.GetInstance().UnConsumableData.hasMemory)
            {
                GetInAppPurchaseItem_memory(SaveData.UserItem.eLogFrom.Rst.ToString(), false);
                bret = true;
            }
        }

        id = "sato";
        if (_dictRestoreItem[id] == 0)
        {
            cnt = InAppPurchasePlugin.GetCountForUnconsumable(id);
            if (cnt == 1)
            {
                SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(id, 1);
                GetInAppPurchaseItem_sato(SaveData.UserItem.eLogFrom.Rst.ToString());
                bret = true;
            }
        }
        else if (_dictRestoreItem[id] == 1)
        {
            if (!SaveDataManager.GetInstance().UnConsumableData.hasSatoQuest)
            {
                GetInAppPurchaseItem_sato(SaveData.UserItem.eLogFrom.Rst.ToString(), false);
                bret = true;
            }
        }

        id = "kamenoyu";
        if (_dictRestoreItem[id] == 0)
        {
            cnt = InAppPurchasePlugin.GetCountForUnconsumable(id);
            if (cnt == 1)
            {
                SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(id, 1);
                GetInAppPurchaseItem_kamenoyu(SaveData.UserItem.eLogFrom.Rst.ToString());
                bret = true;
            }
        }
        else if (_dictRestoreItem[id] == 1)
        {
            if (!SaveDataManager.GetInstance().UnConsumableData.hasKamenoyuGold)
            {
                GetInAppPurchaseItem_kamenoyu(SaveData.UserItem.eLogFrom.Rst.ToString(), false);
                bret = true;
            }
        }

        id = "jalnotor";
        if (_dictRestoreItem[id] == 0)
        {
            cnt = InAppPurchasePlugin.GetCountForUnconsumable(id);
            if (cnt == 1)
            {
                SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(id, 1);
                GetInAppPurchaseItem_jalnotor(SaveData.UserItem.eLogFrom.Rst.ToString());
                bret = true;
            }
        }
        else if (_dictRestoreItem[id] == 1)
        {
            if (!SaveDataManager.GetInstance().UnConsumableData.hasJalnotorMusic)
            {
                GetInAppPurchaseItem_jalnotor(SaveData.UserItem.eLogFrom.Rst.ToString(), false);
                bret = true;
            }
        }

        id = "pharaoh";
        if (_dictRestoreItem[id] == 0)
        {
            cnt = InAppPurchasePlugin.GetCountForUnconsumable(id);
            if (cnt == 1)
            {
                SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(id, 1);
                GetInAppPurchaseItem_pharaoh(SaveData.UserItem.eLogFrom.Rst.ToString());
                bret = true;
            }
        }
        else if (_dictRestoreItem[id] == 1)
        {
            if (!SaveDataManager.GetInstance().UnConsumableData.hasSuperPharaoh)
            {
                GetInAppPurchaseItem_pharaoh(SaveData.UserItem.eLogFrom.Rst.ToString(), false);
                bret = true;
            }
        }

        id = "premium";
        if (_dictRestoreItem[id] == 0)
        {
            cnt = InAppPurchasePlugin.GetCountForUnconsumable(id);
            if (cnt == 1)
            {
                SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(id, 1);
                GetInAppPurchaseItem_premium(SaveData.UserItem.eLogFrom.Rst.ToString());
                bret = true;
            }
        }
        else if (_dictRestoreItem[id] == 1)
        {
            if (!SaveDataManager.GetInstance().UnConsumableData.hasPremiumSet)
            {
                GetInAppPurchaseItem_premium(SaveData.UserItem.eLogFrom.Rst.ToString(), false);
                bret = true;
            }
        }

        return bret;
    }
    #endregion Restore

    /// <summary>
    /// Grants the ducks unlock once: the three duck flags, the purchased marker and an optional
    /// log, then writes the save. When hasDuck1 is already set, it does nothing.
    /// </summary>
    public void GetInAppPurchaseItem_ducks(string from, bool isAddLog = true)
    {
        if (!SaveDataManager.GetInstance().UnConsumableData.hasDuck1)
        {
            SaveDataManager.GetInstance().UnConsumableData.hasDuck1 = true;
            SaveDataManager.GetInstance().UnConsumableData.hasDuck2 = true;
            SaveDataManager.GetInstance().UnConsumableData.hasDuck3 = true;

            SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased("ShopItem_Ducks");

            if (isAddLog)
            {
                AddInAppPurchaseProductLog(ShopItemMasterManager.GetInstance().productDomain + "ducks", SaveData.UserItem.eLogType.G.ToString(), from, 1);
            }

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }
    }
    /// <summary>
    /// Same once-only grant keyed on the purchase check from EventSequenceFunctions, and it also
    /// updates the product state through PakoManager.
    /// </summary>
    public void GetInAppPurchaseItem_hako(string from, bool isAddLog = true)
    {
        if (!EventSequenceFunctions.GetInstance().IsPakoPurchased())
        {
            PakoManager.GetInstance().UpdatePakoProductState();

            SaveDataManager.GetInstance().PlayerParams.updateUnlockShopItems("ShopItem_Pako");
            SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased("ShopItem_Pako");

            if (isAddLog)
            {
                AddInAppPurchaseProductLog(ShopItemMasterManager.GetInstance().productDomain + "hako", SaveData.UserItem.eLogType.G.ToString(), from, 1);
            }

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }
    }
    /// <summary>
    /// Each of these grant methods sets its own UnConsumableData flag, marks the shop item unlocked
    /// and purchased, optionally logs, and writes the save. A second call finds the flag set and
    /// does nothing.
    /// </summary>
    public void GetInAppPurchaseItem_memory(string from, bool isAddLog = true) // For Memory Item
    {
        if (!SaveDataManager.GetInstance().UnConsumableData.hasMemory)
        {
            SaveDataManager.GetInstance().UnConsumableData.hasMemory = true;

            SaveDataManager.GetInstance().PlayerParams.updateUnlockShopItems("ShopItem_Memory");
            SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased("ShopItem_Memory");

            if (isAddLog)
            {
                AddInAppPurchaseProductLog(ShopItemMasterManager.GetInstance().productDomain + "memory", SaveData.UserItem.eLogType.G.ToString(), from, 1);
            }

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }
    }
    public void GetInAppPurchaseItem_sato(string from, bool isAddLog = true)
    {
        if (!SaveDataManager.GetInstance().UnConsumableData.hasSatoQuest)
        {
            SaveDataManager.GetInstance().UnConsumableData.hasSatoQuest = true;

            SaveDataManager.GetInstance().PlayerParams.updateUnlockShopItems("ShopItem_ThiefSato");
            SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased("ShopItem_ThiefSato");

            if (isAddLog)
            {
                AddInAppPurchaseProductLog(ShopItemMasterManager.GetInstance().productDomain + "sato", SaveData.UserItem.eLogType.G.ToString(), from, 1);
            }

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }
    }
    public void GetInAppPurchaseItem_kamenoyu(string from, bool isAddLog = true)
    {
        if (!SaveDataManager.GetInstance().UnConsumableData.hasKamenoyuGold)
        {
            SaveDataManager.GetInstance().UnConsumableData.hasKamenoyuGold = true;

            SaveDataManager.GetInstance().PlayerParams.updateUnlockShopItems("ShopItem_KamenoyuGold");
            SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased("ShopItem_KamenoyuGold");

            if (isAddLog)
            {
                AddInAppPurchaseProductLog(ShopItemMasterManager.GetInstance().productDomain + "kamenoyu", SaveData.UserItem.eLogType.G.ToString(), from, 1);
            }

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }
    }
    public void GetInAppPurchaseItem_jalnotor(string from, bool isAddLog = true)
    {
        if (!SaveDataManager.GetInstance().UnConsumableData.hasJalnotorMusic)
        {
            SaveDataManager.GetInstance().UnConsumableData.hasJalnotorMusic = true;

            SaveDataManager.GetInstance().PlayerParams.updateUnlockShopItems("ShopItem_JalnotorMusic");
            SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased("ShopItem_JalnotorMusic");

            if (isAddLog)
            {
                AddInAppPurchaseProductLog(ShopItemMasterManager.GetInstance().productDomain + "jalnotor", SaveData.UserItem.eLogType.G.ToString(), from, 1);
            }

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }
    }
    public void GetInAppPurchaseItem_pharaoh(string from, bool isAddLog = true)
    {
        if (!SaveDataManager.GetInstance().UnConsumableData.hasSuperPharaoh)
        {
            SaveDataManager.GetInstance().UnConsumableData.hasSuperPharaoh = true;

            SaveDataManager.GetInstance().PlayerParams.updateUnlockShopItems("ShopItem_SuperPharaoh");
            SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased("ShopItem_SuperPharaoh");

            if (isAddLog)
            {
                AddInAppPurchaseProductLog(ShopItemMasterManager.GetInstance().productDomain + "pharaoh", SaveData.UserItem.eLogType.G.ToString(), from, 1);
            }

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }
    }
    public void GetInAppPurchaseItem_premium(string from, bool isAddLog = true)
    {
        if (!SaveDataManager.GetInstance().UnConsumableData.hasPremiumSet)
        {
            SaveDataManager.GetInstance().UnConsumableData.hasPremiumSet = true;

            SaveDataManager.GetInstance().PlayerParams.updateUnlockShopItems("ShopItem_PremiumSet");
            SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased("ShopItem_PremiumSet");

            if (isAddLog)
            {
                AddInAppPurchaseProductLog(ShopItemMasterManager.GetInstance().productDomain + "premium", SaveData.UserItem.eLogType.G.ToString(), from, 1);
            }

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }
    }

    #endregion userItem

    #region saveData
    /// <summary>
    /// Resets base parameters, then applies the saved audio settings. Any value other than exactly
    /// "ON" mutes that channel, and volume maxima come from saved floats.
    /// </summary>
    public void Load()
    {
        SaveDataManager.GetInstance().PlayerParams.resetAllBase();
        if (SaveDataManager.GetInstance().PlayerParams.settingBgm != "ON")
        {
            DRAudioManager.GetInstance().MuteBgm(true);
        }
        if (SaveDataManager.GetInstance().PlayerParams.settingSe != "ON")
        {
            DRAudioManager.GetInstance().MuteSe(true);
        }
        float bgmVol = SaveDataManager.GetInstance().PlayerParams.bgmVolume;
        DRAudioManager.GetInstance().SetupBgmVolumeMax(bgmVol);
        float seVol = SaveDataManager.GetInstance().PlayerParams.seVolume;
        DRAudioManager.GetInstance().SetupSeVolumeMax(seVol);
    }
    #endregion saveData
    #region time

    /// <summary>
    /// ゲーム開始・タイトルに戻る時にタイマを更新する
    /// </summary>
    public void AbstractUpdateTimerData(bool hasServerTime = false)
    {
        // Rebuilds AP state. With server time, the saved recovery time is reduced by the seconds
        // between the last saved timestamp and the server reply. AP is then the number of whole
        // intervals already recovered. Example: maxAp 10, SecPerAp 300, recoveryTime 1200 and 500
        // s elapsed give apTimer 700 and floor((3000 - 700) / 300) = 7 AP. Without server time it
        // uses the device-clock resume path.
        int maxAp = SaveDataManager.GetInstance().PlayerParams.maxAp;
        this._addServerTime = 0f;
        this._hasUnixTimeResponse = true;

        if (hasServerTime)
        {
            // The saved timestamp is in milliseconds, written at the end of the previous run of
            // this method, so dividing by 1000 gives seconds comparable with server time.
            long currentTimestampByClient = SaveDataManager.GetInstance().PersistentData.unixtime / 1000L;

            this.apTimer = SaveDataManager.GetInstance().PlayerParams.recoveryTime;
            this.apTimer = Mathf.Max(0f, this.apTimer - (this._preServerUtime - currentTimestampByClient));

            float maxApValue = maxAp * this.SecPerAp;
            float recoverAPPreSec = maxApValue - this.apTimer;
            this._localAP = (int)Mathf.Min(Mathf.Floor(recoverAPPreSec / this.SecPerAp), maxAp);

            if (SaveDataManager.GetInstance().CommonData.cleanupUnlockState == eCleanupUnlockState.Unlock.ToString())
            {
                isUnlockCleanup = true;

                // Seconds between the last server time and the last saved timestamp, passed along
                // so the cleanup timer can be checked against the gap.
                long lastSec = this._lastTimerApiUtime - currentTimestampByClient;
                SaveDataManager.GetInstance().PlayerParams.CheckCleanupTimeLeftThenInitLastCleanupServerTime(this._lastTimerApiUtime, lastSec);
            }
        }
        else
        {
            this.UpdateLocalUnixTimeByResume();
        }

        // Persists the rebuilt AP and countdown before the timestamp below is updated.
        SaveAp();

        // 次回以降のバック中のタイマ用に保存する
        SaveDataManager.GetInstance().PersistentData.unixtime = this.GetServerTime() * 1000L;

        Debug.Log("PlayerParamsManager AbstractUpdateTimerData apTimer:" + apTimer + " _localAP:" + _localAP + " GetServerTime():" + GetServerTime());

        // キャッシュ残と永続化データの不整合対策
        if (!SaveDataManager.GetInstance().PlayerParams.isApLost)
        {
            int ap = SaveDataManager.GetInstance().PlayerParams.ap;
            SaveDataManager.GetInstance().PlayerParams.lastAp = ap;
        }
    }

    #region Timer API
    /// <summary>
    /// Sets a one-call bypass of the 10-second throttle; UpdateUnixTime clears it once a request
    /// goes out.
    /// </summary>
    public void ForceUpdateUnixTime(Action callback)
    {
        _forceAccessForTimerApi = true;
        UpdateUnixTime(callback);
    }

    /// <summary>
    /// オフラインもしくはタイマ取得に失敗した場合はローカル時間のまま
    /// </summary>
    /// <param name="callback"></param>
    public void UpdateUnixTime(Action callback)
    {
        // Syncs server time. Offline, it rebuilds timers from the device clock and runs the
        // callback. Within 10 s of the last successful reply, it only runs the callback. Otherwise
        // it sends a Timer API request, and success stores the reply as both the base and the
        // floor for GetServerTime, then rebuilds timers. Failure shows a connection-error window
        // whose retry repeats this call, and the callback waits until a request succeeds or a
        // later call takes the offline or throttled path.
        if (CommonDataManager.GetInstance().netWork == eNetWork.Offline)
        {
            AbstractUpdateTimerData();

            if (callback != null)
                callback();
            return;
        }

        if (this._startTimerApiRequestChk != 0f && !_forceAccessForTimerApi)
        {
            float pre = Time.realtimeSinceStartup - this._startTimerApiRequestChk;
            if (pre < UNAVAILABEL_REQUEST_TIME)
            {
                if (callback != null)
                    callback();
                return;
            }
        }

        _forceAccessForTimerApi = false;

        _hasUnixTimeResponse = false;
        DebugUtility.timerApiCount++;
        this.timerApiState = eTimerApiState.Requesting;
        TimeApiManager.GetInstance().Send(
            (successRes) =>
            {
                this.timerApiState = eTimerApiState.None;

                // The reply body must be plain integer seconds; long.Parse throws on anything
                // else.
                this._preServerUtime = long.Parse(successRes.text);
                this._lastTimerApiUtime = this._preServerUtime;

                this._hasUnixTimeResponse = true;

                this._startTimerApiRequestChk = Time.realtimeSinceStartup;

                // Rebuilds timers before invoking the callback, so callers see updated AP and
                // server time.
                AbstractUpdateTimerData(true);

                if (callback != null)
                    callback();

                if (RoomViewController.GetInstance().statusView != null)
                {
                    RoomViewController.GetInstance().statusView.updateAll(false);
                }
            },
            (failedRes) =>
            {
                this._hasUnixTimeResponse = false;

                string code = null;
                if (failedRes != null && failedRes.meta != null)
                {
                    code = "code:" + failedRes.meta.status.ToString();
                }

                SystemUIController.GetInstance().ShowConnectionErrorWindow(
                    () =>
                    {
                        RetryUpdateUnixTime(callback);
                    }, code);

                if (failedRes != null && failedRes.meta != null)
                {
                    Debug.LogWarning("PlayerParamsManager UpdateUnixTime failedRes status:" + failedRes.meta.status + " message:" + failedRes.meta.message);
                }
                else
                {
                    Debug.LogWarning("PlayerParamsManager UpdateUnixTime failedRes");
                }
            });
    }
    private void RetryUpdateUnixTime(Action callback)
    {
        SystemUIController.GetInstance().HideWarningWindow();
        UpdateUnixTime(callback);
    }
    #endregion Timer API

    /// <summary>
    /// アプリ遊びしようシーンに戻る時にタイマを始める
    /// </summary>
    public void UpdateLocalUnixTimeByResume()
    {
        // Rebuilds AP from the device clock. Elapsed seconds are the device time minus
        // GetServerTime(), and a device clock behind that value makes the elapsed time negative,
        // which increases apTimer. AP is computed as in AbstractUpdateTimerData, and in
        // always-full mode lastAp or maxAp replaces it. The device time then becomes the new base,
        // but GetServerTime still never reports less than the last server reply.
        long localUnixTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(DateTime.Now);

        this.apTimer = Mathf.Max(0f, this.apTimer - (localUnixTime - this.GetServerTime()));

        int maxAp = SaveDataManager.GetInstance().PlayerParams.maxAp;
        float maxApValue = maxAp * this.SecPerAp;
        float recoverAPPreSec = maxApValue - this.apTimer;
        this._localAP = (int)Mathf.Min(Mathf.Floor(recoverAPPreSec / this.SecPerAp), maxAp);

        if (IsApFullAlways)
        {
            // 戻ってきた時もキャッシュ残が戻っていなければキャッシュ残にするが、、
            // 実際問題キャットは体力回復しないか、キャッシュ残がOFFかのどちらか。
            // もし後に両方行う場合は、キャッシュ残時間の処理を追加する必要がある。
            if (SaveDataManager.GetInstance().PlayerParams.isApLost)
            {
                this._localAP = SaveDataManager.GetInstance().PlayerParams.lastAp;
            }
            else
            {
                this._localAP = maxAp;
            }
        }

        this._preServerUtime = localUnixTime;
        this._addServerTime = 0f;

        if (RoomViewController.GetInstance() != null && RoomViewController.GetInstance().statusView != null)
        {
            RoomViewController.GetInstance().statusView.updateApView();
        }
    }

    /// <summary>
    /// Time API 受信時のフラグを取得する
    /// </summary>
    /// <returns></returns>
    public bool HasUnixTimeResponse()
    {
        return _hasUnixTimeResponse;
    }

    /// <summary>
    /// 前回のバトル終了時から経過した時間を加算する
    /// （Update()の中で呼び出すこと）
    /// </summary>
    public void UpdateSeverTime(float realDeltaTime)
    {
        // Accumulates fractional seconds; GetServerTime floors the total, so ten calls of 0.1 s
        // advance it by one second.
        this._addServerTime += realDeltaTime;
    }

    /// <summary>
    /// サーバ時刻を取得する　※1970/01/01 00:00:00～該当時刻までの秒数
    /// </summary>
    /// <returns></returns>
    public long GetServerTime()
    {
        // The base plus whole accumulated seconds, but never earlier than the last server reply.
        // Base 1000 and 12.7 accumulated give 1012, and with a last reply of 1020 the result is
        // 1020.
        long unixTime = this._preServerUtime + (long)Mathf.Floor(this._addServerTime);

        if (unixTime > this._lastTimerApiUtime)
        {
            return unixTime;
        }
        else
        {
            return this._lastTimerApiUtime;
        }
    }

    /// <summary>
    /// サーバーの曜日を取得する
    /// </summary>
    /// <returns>曜日「Sunday」「Monday」「Tuesday」「Wednesday」「Thursday」「Friday」「Saturday」</returns>
    public string GetServerDayOfWeek()
    {
        // Day name as DayOfWeek.ToString produces it, in English from "Sunday" to "Saturday", for
        // comparison with CheckServerTimeByDay and similar.
        long unixTime = GetInstance().GetServerTime();

        DateTime date = LocaleTimeInfo.ConvUnixTimeToTimeDate(unixTime);

        return date.DayOfWeek.ToString();
    }

    /// <summary>
    /// サーバーの時刻を取得する(0～23)
    /// </summary>
    /// <returns>時刻0～23</returns>
    public int GetServerHour()
    {
        long unixTime = GetInstance().GetServerTime();

        DateTime date = LocaleTimeInfo.ConvUnixTimeToTimeDate(unixTime);

        return date.Hour;
    }

    /// <summary>
    /// サーバー時刻の日付文字列を取得する
    /// </summary>
    /// <returns>日付文字列(YYYY/MM/DD)</returns>
    public string GetServerShortDateString()
    {
        long unixTime = GetInstance().GetServerTime();
        DateTime date = LocaleTimeInfo.ConvUnixTimeToTimeDate(unixTime);

        // Zero-padded parts keep the "YYYY/MM/DD" layout fixed-width.
        string YYYY = date.Year.ToString("D4");
        string MM = date.Month.ToString("D2");
        string DD = date.Day.ToString("D2");
        string dt = YYYY + "/" + MM + "/" + DD;
        return dt;
    }

    /// <summary>
    /// サーバーの時間比較用ヘルパ(引数のフォーマットは「YYYY/MM/DD HH:MM」)
    /// </summary>
    /// <param name="fromYMDHM0">「YYYY/MM/DD HH:MM」</param>
    /// <param name="toYMDHM0">「YYYY/MM/DD HH:MM」</param>
    /// <returns></returns>
    public bool CheckServerTimeByYMDHM(string fromYMDHM0, string toYMDHM0)
    {
        // Removes "/", " " and ":" so both bounds become one YYYYMMDDHHMM number, compared
        // numerically. The window is half-open: from is inclusive and to is exclusive. Bad input
        // or from after to logs an error and returns false.
        string from1 = (fromYMDHM0.Replace("/", string.Empty)).Replace(" ", string.Empty).Replace(":", string.Empty);
        string to1 = (toYMDHM0.Replace("/", string.Empty)).Replace(" ", string.Empty).Replace(":", string.Empty);

        long inputFromTimeStamp;
        if (!long.TryParse(from1, out inputFromTimeStamp))
        {
            Debug.LogError("@@@ CheckServerTimeByYMDHM: INVALID TIME: fromYMDHM0=" + fromYMDHM0 + " toYYYYMMDD0=" + toYMDHM0);
            return false;
        }

        long inputToTimeStamp;
        if (!long.TryParse(to1, out inputToTimeStamp))
        {
            Debug.LogError("@@@ CheckServerTimeByYMDHM: INVALID TIME: fromYMDHM0=" + fromYMDHM0 + " toYYYYMMDD0=" + toYMDHM0);
            return false;
        }

        if (inputFromTimeStamp > inputToTimeStamp)
        {
            Debug.LogError("@@@ CheckServerTimeByYMDHM: IMPOSSIBLE: fromYMDHM0=" + fromYMDHM0 + " toYYYYMMDD0=" + toYMDHM0);
            return false;
        }

        long unixTime = GetInstance().GetServerTime();
        string unixTimeStamp = LocaleTimeInfo.GetUnixTimeStamp(unixTime);
        // The current stamp loses its last two characters before the same separators are removed,
        // so it is compared at the precision of the inputs.
        string curTimeStamp = unixTimeStamp.Substring(0, unixTimeStamp.Length - 2);
        curTimeStamp = (curTimeStamp.Replace("/", string.Empty)).Replace(" ", string.Empty).Replace(":", string.Empty);

        long checkCurTimeStamp;
        if (!long.TryParse(curTimeStamp, out checkCurTimeStamp))
        {
            Debug.LogError("@@@ CheckServerTimeByYMDHM: INVALID CURTIME: curTimeStamp=" + curTimeStamp + "(" + unixTimeStamp + ")");
            return false;
        }

        return inputFromTimeStamp <= checkCurTimeStamp && checkCurTimeStamp < inputToTimeStamp;
    }

    /// <summary>
    /// サーバーの時間比較用ヘルパ(引数のフォーマットは「HH:MM」)
    /// </summary>
    /// <returns></returns>
    public bool CheckServerTimeByHHMM(string fromHHMM0, string toHHMM0)
    {
        // Compares "HH:MM" bounds as numbers; "09:30" becomes 930 and "18:00" becomes 1800, so a
        // server time of 12:05 (1205) is inside. Because from must not exceed to, a window
        // crossing midnight is rejected as impossible.
        string from1 = fromHHMM0.Replace(":", string.Empty);
        string to1 = toHHMM0.Replace(":", string.Empty);

        int inputFromTimeHHMM;
        if (!int.TryParse(from1, out inputFromTimeHHMM))
        {
            Debug.LogError("@@@ CheckServerTimeByHHMM: INVALID TIME: fromHHMM0=" + fromHHMM0 + " toHHMM0=" + toHHMM0);
            return false;
        }

        int inputToTimeHHMM;
        if (!int.TryParse(to1, out inputToTimeHHMM))
        {
            Debug.LogError("@@@ CheckServerTimeByHHMM: INVALID TIME: fromHHMM0=" + fromHHMM0 + " toHHMM0=" + toHHMM0);
            return false;
        }

        if (inputFromTimeHHMM > inputToTimeHHMM)
        {
            Debug.LogError("@@@ CheckServerTimeByHHMM: IMPOSSIBLE: fromHHMM0=" + fromHHMM0 + " toHHMM0=" + toHHMM0);
            return false;
        }

        long unixTime = GetInstance().GetServerTime();
        string unixTimeStamp = LocaleTimeInfo.GetUnixTimeStamp(unixTime);
        string curTimeStamp = unixTimeStamp;
        // Keeps the text after the first space and its first five characters, then removes ":",
        // which gives the current HHMM number.
        curTimeStamp = curTimeStamp.Substring(curTimeStamp.IndexOf(' ') + 1, curTimeStamp.Length - (curTimeStamp.IndexOf(' ') + 1));
        curTimeStamp = curTimeStamp.Substring(0, 5);
        curTimeStamp = curTimeStamp.Replace(":", string.Empty);

        int inputCurTimeHHMM;
        if (!int.TryParse(curTimeStamp, out inputCurTimeHHMM))
        {
            Debug.LogError("@@@ CheckServerTimeByHHMM: INVALID CURTIME: curTimeStamp=" + curTimeStamp + "(" + unixTimeStamp + ")");
            return false;
        }

        return inputFromTimeHHMM <= inputCurTimeHHMM && inputCurTimeHHMM < inputToTimeHHMM;
    }

    /// <summary>
    /// サーバーの時間比較用ヘルパ(引数のフォーマットは「HH:MM:SS」)
    /// </summary>
    /// <returns></returns>
    public bool CheckServerTimeByHHMMSS(string fromHHMMSS0, string toHHMMSS0, bool includeTo = false)
    {
        // Same as the HH:MM check with seconds kept, so "09:30:00" becomes 93000; includeTo makes
        // the upper bound inclusive.
        string from1 = fromHHMMSS0.Replace(":", string.Empty);
        string to1 = toHHMMSS0.Replace(":", string.Empty);

        int inputFromTimeHHMM;
        if (!int.TryParse(from1, out inputFromTimeHHMM))
        {
            Debug.LogError("@@@ CheckServerTimeByHHMMSS: INVALID TIME: fromHHMMSS0=" + fromHHMMSS0 + " toHHMMSS0=" + toHHMMSS0);
            return false;
        }

        int inputToTimeHHMM;
        if (!int.TryParse(to1, out inputToTimeHHMM))
        {
            Debug.LogError("@@@ CheckServerTimeByHHMMSS: INVALID TIME: fromHHMMSS0=" + fromHHMMSS0 + " toHHMMSS0=" + toHHMMSS0);
            return false;
        }

        if (inputFromTimeHHMM > inputToTimeHHMM)
        {
            Debug.LogError("@@@ CheckServerTimeByHHMMSS: IMPOSSIBLE: fromHHMMSS0=" + fromHHMMSS0 + " toHHMMSS0=" + toHHMMSS0);
            return false;
        }

        long unixTime = GetInstance().GetServerTime();
        string unixTimeStamp = LocaleTimeInfo.GetUnixTimeStamp(unixTime);
        string curTimeStamp = unixTimeStamp;
        curTimeStamp = curTimeStamp.Substring(curTimeStamp.IndexOf(' ') + 1, curTimeStamp.Length - (curTimeStamp.IndexOf(' ') + 1));
        curTimeStamp = curTimeStamp.Replace(":", string.Empty);

        int inputCurTimeHHMM;
        if (!int.TryParse(curTimeStamp, out inputCurTimeHHMM))
        {
            Debug.LogError("@@@ CheckServerTimeByHHMMSS: INVALID CURTIME: curTimeStamp=" + curTimeStamp + "(" + unixTimeStamp + ")");
            return false;
        }

        return inputFromTimeHHMM <= inputCurTimeHHMM && (includeTo ? inputCurTimeHHMM <= inputToTimeHHMM : inputCurTimeHHMM < inputToTimeHHMM);
    }

    /// <summary>
    /// サーバーの時間比較用ヘルパ(曜日基準)
    /// </summary>
    /// <param name="checkDay"></param>
    /// <returns></returns>
    public bool CheckServerTimeByDay(string checkDay)
    {
        // Exact, case-sensitive match against the English day name from GetServerDayOfWeek.
        string nowDay = GetServerDayOfWeek();
        return nowDay == checkDay;
    }

    /// <summary>
    /// サーバーの時間比較用ヘルパ(指定期間経過かどうか判定)
    /// </summary>
    /// <returns></returns>
    public bool CheckServerTimePast(long targettime, long checkspan)
    {
        // True once at least checkspan seconds of server time have passed since targettime; a
        // target in the future gives a negative elapsed value and false.
        long unixTime = GetInstance().GetServerTime();
        long timepast = unixTime - targettime;
        return timepast >= checkspan;
    }

    /// <summary>
    /// 直近のタイマーAPIパシャ後時刻
    /// </summary>
    /// <returns>1970/01/01 00:00:00～該当時刻までの秒数</returns>
    public long GetLastApiTime()
    {
        // Zero until the first successful Timer API reply.
        return _lastTimerApiUtime;
    }

    /// <summary>
    /// 指定した期間かどうかを判定する
    /// </summary>
    /// <param name="startDate"></param>
    /// <param name="endDate"></param>
    /// <returns></returns>
    public bool IsAvailableDate(string startDate, string endDate)
    {
        // Both bounds are inclusive. DateTime.Parse throws on text it cannot read, and each bound
        // goes through LocaleTimeInfo before being compared with server time.
        long startTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(DateTime.Parse(startDate));
        long endTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(DateTime.Parse(endDate));
        long currntTime = GetServerTime();
        Debug.Log("============== unixtime:" + startTime.ToString());
        Debug.Log("============== unixtime:" + endTime.ToString());
        Debug.Log("============== unixtime:" + currntTime.ToString());
        if ((currntTime >= startTime) && (currntTime <= endTime))
        {
            Debug.Log("IsAvailableDate:OK");
            return true;
        }
        return false;
    }

    /// <summary>
    /// 指定した曜日かどうかを判定する
    /// </summary>
    /// <param name="targetDayOfWeek"></param>
    /// <returns></returns>
    public bool IsAvailableDayOfWeek(string targetDayOfWeek)
    {
        // Day name from LocaleTimeInfo compared exactly with the target; it matches the behaviour
        // of CheckServerTimeByDay only if both produce the same day names.
        long time = GetServerTime();
        string dayOfWeek = LocaleTimeInfo.GetDayOfWeekFromUnixTime(time);

        Debug.Log("============== dayOfWeek:" + dayOfWeek + ":" + targetDayOfWeek);
        if (dayOfWeek == targetDayOfWeek)
        {
            Debug.Log("IsAvailableDayOfWeek:OK");
            return true;
        }
        return false;
    }
    #endregion time

    #region savePassword
    private void AbstractSave()
    {
        SaveDataManager.GetInstance().PlayerParams.gameCenterName = gameCenterUserName;
    }
    /// <summary>
    /// Copies the display name into the save data and then writes the save file; values changed
    /// elsewhere are written as they stand.
    /// </summary>
    public void Save()
    {
        AbstractSave();
        SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
    }
    /// <summary>
    /// Copies AP into the save data. Always-full mode stores max AP with no countdown; otherwise it
    /// stores _localAP and the countdown rounded down to whole seconds.
    /// </summary>
    private void SaveAp()
    {
        if (IsApFullAlways)
        {
            SaveDataManager.GetInstance().PlayerParams.recoveryTime = 0;
            SaveDataManager.GetInstance().PlayerParams.ap = SaveDataManager.GetInstance().PlayerParams.maxAp;
        }
        else
        {
            SaveDataManager.GetInstance().PlayerParams.recoveryTime = (int)Mathf.Floor(this.apTimer);
            SaveDataManager.GetInstance().PlayerParams.ap = this._localAP;
        }
    }
    #endregion savePassword

    #region IncompleteEvent
    /// <summary>
    /// Saves both dungeon ids for an interrupted run and refreshes the Lua random seed only when a
    /// non-empty id is set, so clearing does not touch the seed.
    /// </summary>
    public void UpdateIncompleteDungeonID(string dungID, string actualID)
    {
        SaveDataManager.GetInstance().PlayerParams.incompleteDungeonID = dungID;
        SaveDataManager.GetInstance().PlayerParams.incompleteActualDungeonID = actualID;
        if (!string.IsNullOrEmpty(dungID))
        {
            SaveDataManager.GetInstance().PlayerParams.updateRandomseedForLua();
        }
    }
    /// <summary>
    /// Mirrors the dungeonID property: the actual id in the sub-state named "GameState", the
    /// original elsewhere.
    /// </summary>
    public string GetIncompleteDungeonID()
    {
        if (App.GetInstance().GetCurrentSubState().name == "GameState")
        {
            return SaveDataManager.GetInstance().PlayerParams.incompleteActualDungeonID;
        }
        return SaveDataManager.GetInstance().PlayerParams.incompleteDungeonID;
    }
    public string GetIncompleteOriginalDungeonID()
    {
        return SaveDataManager.GetInstance().PlayerParams.incompleteDungeonID;
    }
    public string GetIncompleteActualDungeonID()
    {
        return SaveDataManager.GetInstance().PlayerParams.incompleteActualDungeonID;
    }
    /// <summary>
    /// Only the empty string counts as no interrupted dungeon.
    /// </summary>
    public bool HasIncompleteDungeonID()
    {
        string dungID = SaveDataManager.GetInstance().PlayerParams.incompleteDungeonID;
        if (dungID == string.Empty)
        {
            return false;
        }
        return true;
    }
    public void UpdateIncompleteDungeonLevel(int level)
    {
        SaveDataManager.GetInstance().PlayerParams.incompleteDungeonLevel = level;
    }
    public int GetIncompleteDungeonLevel()
    {
        if (SaveDataManager.GetInstance().PlayerParams.incompleteDungeonLevel == 0)
        {
            return 0;
        }
        return SaveDataManager.GetInstance().PlayerParams.incompleteDungeonLevel;
    }
    public void UpdateIncompleteDungeonFolkCraftKey(long key)
    {
        SaveDataManager.GetInstance().PlayerParams.incompleteDungeonFolkCraftKey = key;
    }
    public long GetIncompleteDungeonFolkCraftKey()
    {
        if (SaveDataManager.GetInstance().PlayerParams.incompleteDungeonFolkCraftKey == 0L)
        {
            return 0L;
        }
        return SaveDataManager.GetInstance().PlayerParams.incompleteDungeonFolkCraftKey;
    }
    /// <summary>
    /// Clears every interrupted-dungeon field, including the lock-dungeon key, which has no setter
    /// of its own here.
    /// </summary>
    public void RemoveIncompleteDungeonInfo()
    {
        UpdateIncompleteDungeonID(string.Empty, string.Empty);
        UpdateIncompleteDungeonLevel(0);
        UpdateIncompleteDungeonFolkCraftKey(0L);
        SaveDataManager.GetInstance().PlayerParams.incompleteLockDungeonKey = string.Empty;
    }
    /// <summary>
    /// Stores the event text that setEventDummyExp matches against DungeonResult names, along with
    /// the level-up marker and exp amount.
    /// </summary>
    public void UpdateIncompleteEvent(string from, int exp, int levelup)
    {
        SaveDataManager.GetInstance().PlayerParams.incompleteEvent = from;
        SaveDataManager.GetInstance().PlayerParams.isLevelUp = levelup;
        SaveDataManager.GetInstance().PlayerParams.addExp = exp;
    }
    public void ClearIncompleteEvent()
    {
        SaveDataManager.GetInstance().PlayerParams.incompleteEvent = string.Empty;
    }
    public string GetInCompleteEvent()
    {
        string str = SaveDataManager.GetInstance().PlayerParams.incompleteEvent;
        return str;
    }
    #endregion IncompleteEvent
    #region matchEquip
    /// <summary>
    /// Uses the first entry of the match list; an empty list or an empty matchID yields null.
    /// </summary>
    public string GetMatchEquipmentID()
    {
        MatchEquipmentData match = GetMatchEquipmentMaster();
        if (match == null)
        {
            return null;
        }
        string matchID = match.matchID;
        if (string.IsNullOrEmpty(matchID))
        {
            return null;
        }
        return matchID;
    }
    public int GetMatchEquipmentRare()
    {
        MatchEquipmentData match = GetMatchEquipmentMaster();
        if (match == null)
        {
            return 0;
        }
        return EquipmentsMasterManager.GetInstance().GetMasterData(match.equipID).rare;
    }
    /// <summary>
    /// Returns null for an empty list, so the callers above return null or 0 rarity instead of
    /// indexing.
    /// </summary>
    private MatchEquipmentData GetMatchEquipmentMaster()
    {
        List<MatchEquipmentData> match = UserItemsManager.GetInstance().GetMatchParams();
        if (match.Count == 0)
        {
            return null;
        }
        return match[0];
    }
    #endregion matchEquip

    #region UpdateDate

    // 利用規約の表示
    public bool IsShowAgreement()
    {
        return SaveDataManager.GetInstance().PersistentData.isShowAgreement;
    }
    public void SetShowAgreement(bool isShow)
    {
        SaveDataManager.GetInstance().PersistentData.isShowAgreement = isShow;
    }

    // Lua
    public string GetDownloadLuaFileListDate()
    {
        return SaveDataManager.GetInstance().PersistentData.downloadLuaFileListDate;
    }
    public void SetDownloadLuaFileListDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.downloadLuaFileListDate = date;
    }

    /// <summary>
    /// Strips every ".zip" from the name, then scans the saved dates; returns null when the map is
    /// missing or has no entry.
    /// </summary>
    public string GetDownloadLuaFileDate(string fileName)
    {
        fileName = fileName.Replace(".zip", string.Empty);
        var _downloadLuaFileDate = SaveDataManager.GetInstance().PersistentData.DownloadLuaFileDate;
        if (_downloadLuaFileDate != null)
        {
            foreach (string name in _downloadLuaFileDate.Keys)
            {
                var date = _downloadLuaFileDate[name];

                if (name == fileName)
                {
                    return date;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Does nothing when the saved map is missing, since it only updates or adds entries to an
    /// existing map.
    /// </summary>
    public void SetDownloadLuaFileDate(string fileName, string date)
    {
        fileName = fileName.Replace(".zip", string.Empty);
        var _downloadLuaFileDate = SaveDataManager.GetInstance().PersistentData.DownloadLuaFileDate;
        if (_downloadLuaFileDate != null)
        {
            if (_downloadLuaFileDate.ContainsKey(fileName))
            {
                SaveDataManager.GetInstance().PersistentData.DownloadLuaFileDate[fileName] = date;
            }
            else
            {
                SaveDataManager.GetInstance().PersistentData.DownloadLuaFileDate.Add(fileName, date);
            }
        }
    }

    // AssetBundle

    public string GetUpdateAssetBundleFileListDate()
    {
        return SaveDataManager.GetInstance().PersistentData.updateAssetBundleFileListDate;
    }
    public void SetUpdateAssetBundleFileListDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.updateAssetBundleFileListDate = date;
    }

    public string GetCurrentAssetBundleFileListDate()
    {
        return SaveDataManager.GetInstance().PersistentData.currentAssetBundleFileListDate;
    }
    /// <summary>
    /// Refuses to replace a different non-empty date, logging and returning false;
    /// ResetCurrentAssetBundleFileListDate must clear it first. An empty current value or an
    /// identical date stores and returns true.
    /// </summary>
    public bool UpdateCurrentAssetBundleFileListDate(string date)
    {
        string curDate = SaveDataManager.GetInstance().PersistentData.currentAssetBundleFileListDate;
        if (!string.IsNullOrEmpty(curDate))
        {
            if (curDate != date)
            {
                Debug.LogWarning("@@@ CURRENT ASSET BUNDLE IS REMINING: cur=" + curDate + ", date=" + date);
                return false;
            }
        }
        SaveDataManager.GetInstance().PersistentData.currentAssetBundleFileListDate = date;
        return true;
    }
    public void ResetCurrentAssetBundleFileListDate()
    {
        SaveDataManager.GetInstance().PersistentData.currentAssetBundleFileListDate = string.Empty;
    }

    public string GetUpdateAssetBundleFileDate(string fileName)
    {
        fileName = fileName.Replace(".zip", string.Empty);
        var _updateAssetBundleFileDate = SaveDataManager.GetInstance().PersistentData.updateAssetBundleFileDate;
        if (_updateAssetBundleFileDate != null)
        {
            foreach (string name in _updateAssetBundleFileDate.Keys)
            {
                var date = _updateAssetBundleFileDate[name];

                if (name == fileName)
                {
                    return date;
                }
            }
        }
        return null;
    }
    public void SetUpdateAssetBundleFileDate(string fileName, string date)
    {
        fileName = fileName.Replace(".zip", string.Empty);
        var _updateAssetBundleFileDate = SaveDataManager.GetInstance().PersistentData.updateAssetBundleFileDate;
        if (_updateAssetBundleFileDate != null)
        {
            if (_updateAssetBundleFileDate.ContainsKey(fileName))
            {
                SaveDataManager.GetInstance().PersistentData.updateAssetBundleFileDate[fileName] = date;
            }
            else
            {
                SaveDataManager.GetInstance().PersistentData.updateAssetBundleFileDate.Add(fileName, date);
            }
        }
    }

    // SupportUser
    public string GetDownloadSupportUserListDate()
    {
        return SaveDataManager.GetInstance().PersistentData.downloadSupportUserListDate;
    }
    public void SetDownloadSupportUserListDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.downloadSupportUserListDate = date;
    }

    // FraudUser
    public string GetDownloadFraudUserListDate()
    {
        return SaveDataManager.GetInstance().PersistentData.downloadFraudUserListDate;
    }
    public void SetDownloadFraudUserListDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.downloadFraudUserListDate = date;
    }

    // UdidResetUser
    public string GetDownloadUdidResetUserListDate()
    {
        return SaveDataManager.GetInstance().PersistentData.downloadUdidResetUserListDate;
    }
    public void SetDownloadUdidResetUserListDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.downloadUdidResetUserListDate = date;
    }

    // PresentList
    public string GetDownloadPresentListDate()
    {
        return SaveDataManager.GetInstance().PersistentData.downloadPresentListDate;
    }
    public void SetDownloadPresentListDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.downloadPresentListDate = date;
    }

    // Announcements
    public string GetUpdateAnnouncementDate()
    {
        return SaveDataManager.GetInstance().PersistentData.updateEventAnnouncementDate;
    }
    /// <summary>
    /// Saves the announcement date and reports whether it is new. A date differing from a non-empty
    /// stored one is new, as is any date when none was stored. An empty date leaves the flag at
    /// isForceNew. The unchecked-news flag is only ever set here, not cleared, so pending news
    /// stays marked until SetAnnouncementNew clears it.
    /// </summary>
    public bool SetUpdateAnnouncementDate(string date, bool isForceNew = false)
    {
        var newFlag = isForceNew;
        if (!string.IsNullOrEmpty(date))
        {
            var curr = SaveDataManager.GetInstance().PersistentData.updateEventAnnouncementDate;
            if (!string.IsNullOrEmpty(curr))
            {
                newFlag = date != curr; // 異なっていたらtrue
            }
            else
            {
                newFlag = true; // 初回はtrue
            }
        }
        SaveDataManager.GetInstance().PersistentData.updateEventAnnouncementDate = date;

        // 表示確認されていなければ不利上書きして変更しない
        if (!SaveDataManager.GetInstance().PersistentData.newsUnchecked)
        {
            SaveDataManager.GetInstance().PersistentData.newsUnchecked = newFlag;
        }

        return newFlag;
    }
    public void SetAnnouncementNew(bool isNew)
    {
        SaveDataManager.GetInstance().PersistentData.newsUnchecked = isNew;
    }
    public bool IsAnnouncementNew()
    {
        return SaveDataManager.GetInstance().PersistentData.newsUnchecked;
    }

    /// <summary>
    /// Decides whether to force-show announcements. After the test override and progress gates, it
    /// scans the master dates from last to first. For the first date that is reached and later than
    /// the stored time, it stores that time and returns true, so each date fires once. Unparseable
    /// dates are logged and skipped, and without a hit the result falls back to the unchecked flag
    /// combined with the master force setting.
    /// </summary>
    public bool IsAnnouncementForce(bool isTitle = false)
    {
        if (App.GetInstance().isTestForceAnnouncement)
        {
            return true;
        }
        bool checkGameStarted = EventSequenceFunctions.GetInstance().ExecuteCheckGameStarted();
        bool checkRoomEvent201Cleared = EventSequenceFunctions.GetInstance().ExecuteCheckRoomEvent201Cleared();
        if (isTitle && !checkGameStarted)
        {
            return false;
        }
        if (!isTitle && !checkRoomEvent201Cleared)
        {
            return false;
        }
        string[] eventAnnouncementDates = DRMasterManager.GetInstance().GetMasterData().updateEventAnnouncementDateArray;
        if (eventAnnouncementDates != null)
        {
            if (eventAnnouncementDates.Length > 0)
            {
                long unixTime = GetInstance().GetServerTime();
                for (int i = eventAnnouncementDates.Length - 1; i >= 0; i--)
                {
                    string eventAnnouncementDate = eventAnnouncementDates[i];
                    DateTime targetTime;
                    if (DateTime.TryParse(eventAnnouncementDate, out targetTime))
                    {
                        long targetUnixTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(targetTime);
                        if (unixTime >= targetUnixTime)
                        {
                            long latestUnixTime = SaveDataManager.GetInstance().PersistentData.updateEventAnnouncementUnixTime;
                            if (targetUnixTime > latestUnixTime)
                            {
                                SaveDataManager.GetInstance().PersistentData.updateEventAnnouncementUnixTime = targetUnixTime;
                                return true; // 一度だけtrue
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("PlayerParamsManager IsAnnouncementForce TryParse error eventAnnouncementDate:" + eventAnnouncementDate);
                    }
                }
            }
        }

        // テストでデータ切り替えた時のために残す
        return IsAnnouncementNew() && DRMasterManager.GetInstance().GetMasterData().isEventAnnouncementForce;
    }

    // LockDungeonInfo
    public string GetUpdateLockDungeonInfoDate()
    {
        return SaveDataManager.GetInstance().PersistentData.updateLockDungeonInfoDate;
    }
    public void SetUpdateLockDungeonInfoDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.updateLockDungeonInfoDate = date;
    }

    // ShopItems
    public string GetUpdateShopItemsDate()
    {
        return SaveDataManager.GetInstance().PersistentData.updateShopItemsDate;
    }
    public void SetUpdateShopItemsDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.updateShopItemsDate = date;
    }

    // PrivilegedUser
    public string GetUpdatePrivilegedUserDate()
    {
        return SaveDataManager.GetInstance().PersistentData.updatePrivilegedUserDate;
    }
    public void SetUpdatePrivilegedUserDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.updatePrivilegedUserDate = date;
    }

    // TweetAccountBanList
    public string GetUpdateTweetAccountBanListDate()
    {
        return SaveDataManager.GetInstance().PersistentData.updateTweetAccountBanListDate;
    }
    public void SetUpdateTweetAccountBanListDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.updateTweetAccountBanListDate = date;
    }

    // SoundList
    public string GetUpdateSoundListDate()
    {
        return SaveDataManager.GetInstance().PersistentData.updateSoundListDate;
    }
    public void SetUpdateSoundListDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.updateSoundListDate = date;
    }

    // PriceTable
    public string GetUpdatePriceTableDate()
    {
        return SaveDataManager.GetInstance().PersistentData.updatePriceTableDate;
    }
    public void SetUpdatePriceTableDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.updatePriceTableDate = date;
    }

    // PresentItemSpellZip
    public string GetUpdatePresentItemSpellZipDate()
    {
        return SaveDataManager.GetInstance().PersistentData.updatePresentItemSpellZipDate;
    }
    public void SetUpdatePresentItemSpellZipDate(string date)
    {
        SaveDataManager.GetInstance().PersistentData.updatePresentItemSpellZipDate = date;
    }
    #endregion UpdateDate
    #region identity
    /// <summary>
    /// Lazily creates and stores the id on first request; later calls return the saved value.
    /// </summary>
    public string GetUserID()
    {
        string id = SaveDataManager.GetInstance().PersistentData.userID;
        if (string.IsNullOrEmpty(id))
        {
            return CreateUserID();
        }
        return SaveDataManager.GetInstance().PersistentData.userID;
    }
    public string CreateUserID()
    {
        string id = InAppPurchasePlugin.GetAppId();
        SaveDataManager.GetInstance().PersistentData.userID = id;
        return id;
    }
    /// <summary>
    /// Takes the last decimal digit and halves it: key 17 gives 7 / 2 = 3. Non-negative keys give 0
    /// to 4, and a negative key gives a negative result, because % keeps the sign.
    /// </summary>
    public int CalcFolkCraftNo(long key)
    {
        return (int)((key % 10) / 2);
    }
    /// <summary>
    /// Maps the craft number to a weapon id: 0 Shake, 1 Oosaka, 2 Fujisan, 3 Siisaa, and anything
    /// else, including 4, Tokyo. A region other than "JP" is appended after "RegionInfo", for
    /// example "Weapon_MingeihinShakeRegionInfoUS".
    /// </summary>
    public string CreateFolkCraftID(long key)
    {
        string folkCraftID = "Weapon_MingeihinTokyo";
        long craftNo = this.CalcFolkCraftNo(key);
        if (craftNo == 0) {
            folkCraftID = "Weapon_MingeihinShake";
        } else if (craftNo == 1) {
            folkCraftID = "Weapon_MingeihinOosaka";
        } else if (craftNo == 2) {
            folkCraftID = "Weapon_MingeihinFujisan";
        } else if (craftNo == 3) {
            folkCraftID = "Weapon_MingeihinSiisaa";
        }

        if (!string.IsNullOrEmpty(RegionInfo.Region) && RegionInfo.Region != "JP")
        {
            folkCraftID = folkCraftID + "RegionInfo" + RegionInfo.Region;
        }

        return folkCraftID;
    }
    public string CreateMyFolkCraftID()
    {
        long key = this.GetMyFolkCraftKey();
        return this.CreateFolkCraftID(key);
    }
    /// <summary>
    /// Takes the last seven characters of the user id and passes them to RadixConvert with radix
    /// 36. An id shorter than seven characters makes Substring throw.
    /// </summary>
    public long GetMyFolkCraftKey()
    {
        string id = this.GetUserID();
        string subid = id.Substring(id.Length - 7, 7);
        long key = RadixConvert.ToInt64(subid.Substring(subid.Length - 7, 7), 36);
        return key;
    }
    /// <summary>
    /// Turns the craft id into a localisation key: the "Weapon_Mingeihin" prefix is removed and
    /// "RegionInfo" becomes "-", so "ShakeRegionInfoUS" looks up "Common_Regional_Name_Shake-US".
    /// </summary>
    public string GetHometownName(long key)
    {
        string folkCraftID = this.CreateFolkCraftID(key);
        folkCraftID = folkCraftID.Replace("Weapon_Mingeihin", string.Empty);
        folkCraftID = folkCraftID.Replace("RegionInfo", "-");
        var targetKey = string.Format("Common_Regional_Name_{0}", folkCraftID);
        return LocalizedStringManager.GetInstance().getLocalizedString(targetKey, true);
    }
    #endregion
    #region userItemsBackUp
    /// <summary>
    /// Only the transition from on to off moves reserved log entries into the item log; setting the
    /// same value again does nothing.
    /// </summary>
    public void SetUseUserItemsBackUp(bool flg)
    {
        if (flg != _isUseUserItemsBackUp && !flg)
        {
            // ONからOFFになる場合はログを予約配列から移しておく
            SaveDataManager.GetInstance().ItemLog.ConvReserve();
        }
        _isUseUserItemsBackUp = flg;
    }
    public bool IsUseUserItemsBackUp()
    {
        return _isUseUserItemsBackUp;
    }
    #endregion
    #region Memory
    public void SetMemoryPlaying(bool flag)
    {
        _isMemoryPlaying = flag;
    }
    public bool IsMemoryPlaying()
    {
        return _isMemoryPlaying;
    }
    #endregion
    #region SaveData
    public string GetSaveDataErrorCode()
    {
        return _saveDataErrorCode;
    }

    public void SetSaveDataErrorCode(string code)
    {
        _saveDataErrorCode = code;
    }

    /// <summary>
    /// Any non-empty error code marks the save as broken.
    /// </summary>
    public bool IsSaveDataBroken()
    {
        return !string.IsNullOrEmpty(_saveDataErrorCode);
    }

    #endregion

    #region InAppPurchase

    /*
     * @param res = -1:bloked -2:system error >=0:ok
     */
    public void ShowInAppPurchaseErrorDialog(int res)
    {
        // Only the -1 result, treated as blocked, opens the fraud window, and only when the master
        // enables the fraud lock; other codes and a missing master do nothing.
        Debug.Log("====== ShowInAppPurchaseErrorDialog:" + res);
        if (DRMasterManager.GetInstance().GetMasterData() == null)
        {
            return;
        }
        if (DRMasterManager.GetInstance().GetMasterData().isEnabledFraudLock && res == -1)
        {
            SystemUIController.GetInstance().ShowFraudWindow(true, null);
        }
    }

    /// <summary>
    /// The helpers below add store products for grants outside a purchase; each unit of sokoadd10
    /// adds ADD_SOKO_ITEM_COUNT slots.
    /// </summary>
    public void AddOnigiri(int num, string from)
    {
        AddInAppPurchaseItem("onigiri1", num, 1, from);
    }
    public void AddDungeonKey(int num, string from)
    {
        AddInAppPurchaseItem("goodkey1", num, 1, from);
    }
    public void AddSokoAdd10(int num, string from)
    {
        AddInAppPurchaseItem("sokoadd10", num, PlayerParamsManager.ADD_SOKO_ITEM_COUNT, from);
    }
    public void AddKakera(int num, string from)
    {
        updateKakera(1 * num, SaveData.UserItem.eLogType.G.ToString(), from);
    }
    /// <summary>
    /// For unconsumables, the store product is added only when the plugin reports none, and the
    /// local grant then runs without a second log, since AddInAppPurchaseItem has already logged
    /// it. An owned product only gets its local flags set.
    /// </summary>
    public void AddDucks(string from)
    {
        int nc = InAppPurchasePlugin.GetCountForUnconsumable("ducks");
        if (nc == 0)
        {
            AddInAppPurchaseItem("ducks", 1, 1, from);
        }
        GetInAppPurchaseItem_ducks(from, false);
    }
    public void AddHako(string from)
    {
        int nc = InAppPurchasePlugin.GetCountForUnconsumable("hako");
        if (nc == 0)
        {
            AddInAppPurchaseItem("hako", 1, 1, from);
        }
        GetInAppPurchaseItem_hako(from, false);
    }
    public void AddMemory(string from)
    {
        int nc = InAppPurchasePlugin.GetCountForUnconsumable("memory");
        if (nc == 0)
        {
            AddInAppPurchaseItem("memory", 1, 1, from);
        }
        GetInAppPurchaseItem_memory(from, false);
    }
    public void AddPumpkin(int num, string from)
    {
        AddInAppPurchaseItem("pumpkin", num, 1, from);
    }
    public void AddMedal(int num, string from)
    {
    }
    public void AddSato(string from)
    {
        int nc = InAppPurchasePlugin.GetCountForUnconsumable("sato");
        if (nc == 0)
        {
            AddInAppPurchaseItem("sato", 1, 1, from);
        }
        GetInAppPurchaseItem_sato(from, false);
    }
    public void AddKamenoyu(string from)
    {
        int nc = InAppPurchasePlugin.GetCountForUnconsumable("kamenoyu");
        if (nc == 0)
        {
            AddInAppPurchaseItem("kamenoyu", 1, 1, from);
        }
        GetInAppPurchaseItem_kamenoyu(from, false);
    }
    public void AddJalnotor(string from)
    {
        int nc = InAppPurchasePlugin.GetCountForUnconsumable("jalnotor");
        if (nc == 0)
        {
            AddInAppPurchaseItem("jalnotor", 1, 1, from);
        }
        GetInAppPurchaseItem_jalnotor(from, false);
    }
    public void AddSuperPharaoh(string from)
    {
        int nc = InAppPurchasePlugin.GetCountForUnconsumable("pharaoh");
        if (nc == 0)
        {
            AddInAppPurchaseItem("pharaoh", 1, 1, from);
        }
        GetInAppPurchaseItem_pharaoh(from, false);
    }
    public void AddBeginnerSet(int num, string from)
    {
    }
    public void AddPremiumSet(string from)
    {
        int nc = InAppPurchasePlugin.GetCountForUnconsumable("premium");
        if (nc == 0)
        {
            AddInAppPurchaseItem("premium", 1, 1, from);
        }
        GetInAppPurchaseItem_premium(from, false);
    }
    public void AddGameko(int num, string from)
    {
        AddInAppPurchaseItem("gameko", num, 1, from);
    }

    /// <summary>
    /// Ignores non-positive amounts. It adds num * numRate units, so AddSokoAdd10(2) adds 20 slots,
    /// but logs num, that is 2 packs. It then rereads the count with the unconsumable or normal
    /// getter for the fraud dialog check.
    /// </summary>
    protected void AddInAppPurchaseItem(string productID, int num, int numRate, string from)
    {
        if (num <= 0)
        {
            return;
        }
        InAppPurchasePlugin.AddProduct(ShopItemMasterManager.GetInstance().productDomain + productID, num * numRate);

        AddInAppPurchaseProductLog(ShopItemMasterManager.GetInstance().productDomain + productID, SaveData.UserItem.eLogType.G.ToString(), from, num);

        int cnt = 0;
        if (DRMasterManager.GetInstance().IsUnconsumableItem(productID))
        {
            cnt = InAppPurchasePlugin.GetCountForUnconsumable(productID);
        }
        else
        {
            cnt = InAppPurchasePlugin.GetCount(productID);
        }
        GetInstance().ShowInAppPurchaseErrorDialog(cnt);
    }
    /// <summary>
    /// Writes the plugin log entry with the absolute amount; a zero amount or the "Int" source
    /// writes nothing. Before that, known products add an I-type snapshot line with their new
    /// total, chosen by the first matching substring of productID, and a goodkey entry also updates
    /// the one-time key flag.
    /// </summary>
    public void AddInAppPurchaseProductLog(string productID, string type, string from, int val)
    {
        if (val == 0)
        {
            return;
        }
        if (from == SaveData.UserItem.eLogFrom.Int.ToString())
        {
            return;
        }
        if (productID.IndexOf("onigiri") >= 0)
        {
            AddItemLog("Onigiri: " + getRiceBall(), SaveData.UserItem.eLogType.I.ToString(), from, 1);
        }
        else if (productID.IndexOf("goodkey") >= 0)
        {
            checkKeyGetFlag();
            AddItemLog("GoodKey: " + getEventKey(), SaveData.UserItem.eLogType.I.ToString(), from, 1);
        }
        else if (productID.IndexOf("sokoadd") >= 0)
        {
            AddItemLog("SokoMax: " + GetItemMax(), SaveData.UserItem.eLogType.I.ToString(), from, 1);
        }
        else if (productID.IndexOf("pumpkin") >= 0)
        {
            AddItemLog("Pumpkin: " + GetPumpkin(), SaveData.UserItem.eLogType.I.ToString(), from, 1);
        }
        else if (productID.IndexOf("medal") >= 0)
        {
            AddItemLog("Medal: " + GetMedal(), SaveData.UserItem.eLogType.I.ToString(), from, 1);
        }
        else if (productID.IndexOf("beginner") >= 0)
        {
            AddItemLog("BeginnerSet: " + GetBeginnerSet(), SaveData.UserItem.eLogType.I.ToString(), from, 1);
        }
        else if (productID.IndexOf("gameko") >= 0)
        {
            AddItemLog("Gameko: " + GetGameko(), SaveData.UserItem.eLogType.I.ToString(), from, 1);
        }

        string str = UserItem.FormatLogInfo(productID, type, from);
        InAppPurchasePlugin.AddLog(str, Mathf.Abs(val).ToString());
    }
    /// <summary>
    /// Formats and appends one item-log cell with the signed value; a zero value or the "Int"
    /// source is skipped, so those changes leave no trace.
    /// </summary>
    public void AddItemLog(string itemID, string type, string from, int val)
    {
        if (val == 0)
        {
            return;
        }
        if (from == SaveData.UserItem.eLogFrom.Int.ToString())
        {
            return;
        }
        string str = UserItem.FormatLogInfo(itemID, type, from);
        SaveDataManager.GetInstance().ItemLog.AddCell(str, val);
    }
    #endregion InAppPurchase

    /// <summary>
    /// In the sub-state named "GameState", a positive temporary turn recorded for the item replaces
    /// the given turn; in any other state, or when none is recorded, turn is returned unchanged.
    /// </summary>
    public int FixItemTurnForGamePlayer(string actualItemID, int turn)
    {
        if (App.GetInstance() != null && App.GetInstance().GetCurrentSubState() != null && App.GetInstance().GetCurrentSubState().name == "GameState")
        {
            int itemTurn = GameState.GetInstance().GetTemporayItemTurn(actualItemID);
            if (itemTurn > 0)
            {
                turn = itemTurn;
            }
        }
        return turn;
    }
}
