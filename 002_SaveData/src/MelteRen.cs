/*
 * Connects C# game flow to Lua scripts through a singleton built on QUABERENLuaManager.
 * GetInstance creates the instance, copies the needed Lua scripts from streaming assets into
 * persistentDataPath on first creation, and initializes the Lua context whenever it is not
 * initialized. The transition methods load Lua code through LuaCodeMasterManager before raising
 * named events. The floor methods also dispatch dungeon-wide common events chosen by dungeon ID
 * and server time. Scenario methods turn Lua array tables into string arrays for the
 * DialogController on RoomUIRoot.
 */
using System;
using System.Collections.Generic;
using SLua;
using UnityEngine;
[CustomLuaClass]
public class MelteRen : QUABERENLuaManager
{
    public MelteRen() { }

    public static MelteRen GetInstance()
    {
        // The file copy runs only when the instance is first created and before the context check
        // below, so on that first call InitLuaContext runs after the scripts are already in
        // persistentDataPath.
        if (instance == null)
        {
            instance = new MelteRen();

            (instance as MelteRen).InitLuaFilesForAndroid();
        }
        // Checked on every call, not only on creation, so a context that is not initialized is set
        // up again on the next GetInstance.
        if (IsInitialized() == false)
        {
            instance.InitLuaContext();
        }
        return instance as MelteRen;
    }

    //---------- Luaのリストをリストにして返す例 ----------

    [DoNotToLua]
    public List<string> LoadFunctionList(string inFullPath)
    {
        // Returns an empty list instead of reading when there is no Lua state.
        if (mLua == null)
        {
            return new List<string>();
        }

        Profiler.StartProfile("MelteRen_LoadFunctionList");

        var table = mLua.luaState.getTable(inFullPath);

        var functionNameList = new List<string>();

        foreach (var pair in table)
        {
            // Keeps only entries whose value's string form is exactly "function"; tables, numbers
            // and strings under the same path are skipped.
            if (pair.value.ToString() == "function")
            {
                functionNameList.Add((string)pair.key);
            }
        }

        Profiler.EndProfile("MelteRen_LoadFunctionList");
        Profiler.PrintResults();

        return functionNameList;
    }

    [DoNotToLua]
    public Dictionary<string, LuaTable> LoadLevelList()
    {
        return LoadTableList("App.Levels");
    }

    [DoNotToLua]
    public Dictionary<string, LuaTable> LoadTableList(string inFullPath)
    {
        Profiler.StartProfile("MelteRen_LoadTableList");

        var dic = new Dictionary<string, LuaTable>();

        // Only entries whose value's string form is "table" are collected, keyed by their name, so
        // LoadLevelList yields one LuaTable per entry under App.Levels.
        var table = mLua.luaState.getTable(inFullPath);

        foreach (var pair in table)
        {
            if (pair.value.ToString() == "table")
            {
                dic.Add((string)pair.key, (LuaTable)pair.value);
            }
        }

        Profiler.EndProfile("MelteRen_LoadTableList");
        Profiler.PrintResults();

        return dic;
    }

    // 動的にタイトルに変更
    [DoNotToLua]
    public bool ChangeTitle()
    {
        return RaiseEvent("OnEnterToTitle");
    }

    // 動的にホームに変更
    [DoNotToLua]
    public bool ChangeHome(string from, string exp = "", string level = "", string alrelinFunctions = "")
    {
        //ここでRoomEvent以下のコードを読み込む
        LuaCodeMasterManager.GetInstance().LoadForRoom();
        // Room code is loaded first so that handlers reached by OnEnterToHome are available when
        // the event fires; optional arguments go through as empty strings.
        return RaiseEvent("OnEnterToHome", from, exp, level, alrelinFunctions);
    }

    // 動的に依頼報酬受け取りイベントを予約する
    [DoNotToLua]
    public bool ReserveEventForReward(string rewardType, int addExp, bool isLevelUp)
    {
        string addExpStr = addExp.ToString();
        // Stays empty unless the reward caused a level-up, so Lua can tell the two cases apart,
        // e.g. addExp 50 with a level-up at level 7 sends "50" and "7".
        string levelStr = string.Empty;
        if (isLevelUp)
        {
            levelStr = SaveDataManager.GetInstance().PlayerParams.level.ToString();
        }
        GetInstance().CallFunction("ReserveEventForReward", rewardType, addExpStr, levelStr);

        // The Lua call is expected to leave up to two reserved event IDs in RoomEvent globals;
        // each non-null one has its code loaded. The method returns true regardless of what was
        // reserved.
        object obj = GetInstance().luaContext["RoomEvent.ReservedEventID"];
        object obj_sub = GetInstance().luaContext["RoomEvent.ReservedEventID_sub"];
        var reservedEventName = obj == null ? null : obj.ToString();
        var reservedEventName_sub = obj_sub == null ? null : obj_sub.ToString();

        if (reservedEventName != null)
        { //読み込んだコードを実行
            LuaCodeMasterManager.GetInstance().LoadForCall(reservedEventName);
        }
        if (reservedEventName_sub != null)
        { //読み込んだコードを実行
            LuaCodeMasterManager.GetInstance().LoadForCall(reservedEventName_sub);
        }
        return true;
    }

    // 動的にレベルに変更(呼ばれたらまず最初にステートがDungeonステートに変更される)
    [DoNotToLua]
    public bool ChangeLevel(string inLevel)
    {
        Debug.Log("@@@ ChangeLevel = " + inLevel);
        // For inLevel "Cave1" the code loaded is "DungeonEvent.Cave1"; the flag is cleared before
        // OnEnterToLevel, while InitFloor sets it again for dungeon floors.
        LuaCodeMasterManager.GetInstance().LoadForCall("DungeonEvent." + inLevel);
        EventSequenceFunctions.GetInstance().isDungeonInitCall = false;
        return RaiseEvent("OnEnterToLevel", inLevel);
    }
    [DoNotToLua]
    public bool InitFloor(MapLoader.eFloorType floorType, int inFloor, bool ignoreDungeonCommonEvent = false)
    {
        bool isChangeEvent = false;
        if (floorType == MapLoader.eFloorType.Dungeon)
        {
            Debug.Log("@@@ InitFloor inFloor = " + inFloor);
            EventSequenceFunctions.GetInstance().isDungeonInitCall = true;
            // The event name carries the floor number, e.g. floor 3 raises "OnFloorInit3";
            // non-dungeon floors raise nothing and report true.
            isChangeEvent = RaiseEvent("OnFloorInit" + inFloor.ToString());
        }
        else
        {
            isChangeEvent = true;
        }

        // 全ダンジョン共通の初期化時イベント呼び出し
        if (inFloor > 0 && ignoreDungeonCommonEvent == false)
        {
            var dungeonId = PlayerParamsManager.GetInstance().dungeonID;
            var currentTimeStamp = PlayerParamsManager.GetInstance().GetServerTime();
            var eventNameList = DungeonCommonEventManager.I.GetDungeonCommonEventNameList(DungeonCommonEvent.EventType.Init, dungeonId, currentTimeStamp);
            InitFloor_DungeonCommonEvent(eventNameList);
        }

        return isChangeEvent;
    }

    // 共通の滞在イベント
    [DoNotToLua]
    public bool InitFloorCommon()
    {
        Debug.Log("@@@ InitFloorCommon");
        return RaiseEvent("OnFloorInitCommon");
    }

    [DoNotToLua]
    private void InitFloor_DungeonCommonEvent(List<string> eventNameList)
    {
        foreach (var name in eventNameList)
        {
            Debug.Log("@@@ InitFloor_DungeonCommonEvent : " + name);
            // Each name is embedded in a Lua chunk as a single-quoted string, so it is escaped
            // first.
            luaContext.doString("DispatchEvent('" + EscapeLuaString(name) + "')");
        }
    }

    [DoNotToLua]
    public bool ChangeFloor(string dungeonId, int inFloor)
    {
        Debug.Log("@@@ ChangeFloor inFloor = " + inFloor);
        // Like InitFloor, floor 2 raises "OnFloorEnter2", and floors above 0 then dispatch the
        // Enter-type common events for the given dungeonId.
        bool isChangeEvent = RaiseEvent("OnFloorEnter" + inFloor.ToString());

        // 全ダンジョン共通の踏み込み時イベント呼び出し
        if (inFloor > 0)
        {
            var currentTimeStamp = PlayerParamsManager.GetInstance().GetServerTime();
            var eventNameList = DungeonCommonEventManager.I.GetDungeonCommonEventNameList(DungeonCommonEvent.EventType.Enter, dungeonId, currentTimeStamp);
            ChangeFloor_DungeonCommonEvent(eventNameList);
        }

        return isChangeEvent;
    }

    [DoNotToLua]
    private void ChangeFloor_DungeonCommonEvent(List<string> eventNameList)
    {
        foreach (var name in eventNameList)
        {
            Debug.Log("@@@ ChangeFloor_DungeonCommonEvent : " + name);
            luaContext.doString("DispatchEvent('" + EscapeLuaString(name) + "')");
        }
    }

    private static string EscapeLuaString(string value)
    {
        if (value == null)
        {
            return value;
        }
        // Backslashes are doubled before quotes and line breaks are escaped, so the backslashes
        // added by later replacements are not doubled again; e.g. it's becomes it\'s.
        return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "\\r");
    }

    //--- シナリオ関係 ----

    public void BeginScenario(bool isUnskippable = false)
    {
        DialogController.GetInstance().BeginScenario(isUnskippable);
    }
    public void EndScenario()
    {
        DialogController.GetInstance().EndScenario();
    }
    public void AddScenario(string action, LuaTable inParams)
    {
        Profiler.StartProfile("MelteRen_AddScenario");

        List<string> p = new List<string>();
        // Reads the Lua array part from index 1 up to the first nil, so a nil in the middle ends
        // the list there.
        for (var n = 1; inParams[n] != null; ++n)
        {
            p.Add(LuaToCSharpStringConverter(inParams[n].ToString()));
        }

        PrintLog("AddScenario:" + GameObject.Find("RoomUIRoot"));

        // RoomUIRoot is looked up by name on every call and must carry a DialogController.
        DialogController dialogCon = GameObject.Find("RoomUIRoot").GetComponent<DialogController>();
        dialogCon.AddLuaScenario(action, p.ToArray());

        Profiler.EndProfile("MelteRen_AddScenario");
        Profiler.PrintResults();
    }


    public void RunScenario(string action, LuaTable inParams)
    {
        Profiler.StartProfile("MelteRen_RunScenario");

        List<string> p = new List<string>();
        for (var n = 1; inParams[n] != null; ++n)
        {
            p.Add(LuaToCSharpStringConverter(inParams[n].ToString()));
        }


        DialogController dialogCon = GameObject.Find("RoomUIRoot").GetComponent<DialogController>();
        dialogCon.RunLuaScenario(action, p.ToArray());

        Profiler.EndProfile("MelteRen_RunScenario");
        Profiler.PrintResults();
    }

    public void PrintLog(string log)
    {
    }
    public void PrintLogE(string log)
    {
    }
    /// <summary>
    /// 時刻をとる訳では無い、毎秒大きくなるような値を取得する。
    /// タイミング同期などに使用可能。
    /// 絶対値を毎回やり取りすると粒が荒くて目立つので相対値として使用してください。
    /// </summary>
    [DoNotToLua]
    public int SystemTime()
    {
        // UTC file time counts 100-nanosecond ticks; the int cast keeps only its low 32 bits, and
        // Math.Abs makes the result non-negative.
        return Math.Abs((int)DateTime.UtcNow.ToFileTimeUtc());
    }

    [DoNotToLua]
    public bool IsEditor()
    {
        return Application.isEditor;
    }

    [DoNotToLua]
    public void InitLuaFilesForAndroid()
    {
        Profiler.StartProfile("MelteRen_InitLuaFilesForAndroid");

        string[] necessaryDirs = App.GetNecessaryLuaDirs();
        foreach (string dir in necessaryDirs)
        {
            // Directories are created first so the later WriteAllBytes calls have an existing
            // target folder; existing directories are left as they are.
            string dirPath = System.IO.Path.Combine(Application.persistentDataPath, dir);
            System.IO.Directory.CreateDirectory(dirPath);
        }

        // 固定ファイル
        string[] files = { "Main.lua", "StateMachine.lua" };
        foreach (string file in files)
        {
            copyToPersistentDataPath(file);
        }

        // 必要なシナリオファイル
        string[] necessaryFiles = App.GetNecessaryLuaFiles();
        foreach (string file in necessaryFiles)
        {
            // Listed scenario names come without an extension, so ".lua" is added here, unlike the
            // fixed files above.
            copyToPersistentDataPath(file + ".lua");
        }

        Profiler.EndProfile("MelteRen_InitLuaFilesForAndroid");
        Profiler.PrintResults();
    }

    [DoNotToLua]
    private void copyToPersistentDataPath(string fileName)
    {
        Profiler.StartProfile("MelteRen_copyToPersistentDataPath");

        fileName = "Contents/LuaScripts/" + fileName;
        string savePath = System.IO.Path.Combine(Application.persistentDataPath, fileName);
        // A file already in persistentDataPath is never overwritten, so the streaming-assets copy
        // is used only once.
        if (System.IO.File.Exists(savePath))
        {
            return;
        }

        //Androidではstreamingasset以下から直接ファイルを読み込みができないので、WWWで読み込む必要がある。
        string readPath = System.IO.Path.Combine(Application.streamingAssetsPath, fileName);
        var readingData = new WWW(readPath);
        // Spins until the request finishes, making the copy synchronous and blocking the caller
        // meanwhile.
        while (!readingData.isDone) { } // これで同期処理できる
        System.IO.File.WriteAllBytes(savePath, readingData.bytes);

        Profiler.EndProfile("MelteRen_copyToPersistentDataPath");
        Profiler.PrintResults();

    }
    // クリア後の掃除にかかる時間(秒)をLuaから取得
    [DoNotToLua]
    public long GetSoujiCountTimeSec()
    {
        if (luaContext != null)
        {
            object obj = luaContext["souji_count_time_sec"];
            if (obj != null)
            {
                long outLong;
                // The Lua value is parsed through its string form, so a form with a fraction, such
                // as 3600.5, fails and falls back.
                if (long.TryParse(obj.ToString(), out outLong))
                {
                    return outLong; ;
                }
                Debug.LogError("@@@ GetSoujiCountTimeSec: souji_count_time is not Parasable");
            }
            else
            {
                Debug.LogError("@@@ GetSoujiCountTimeSec: souji_count_time is NULL");
            }
        }
        else
        {
            Debug.LogError("@@@ GetSoujiCountTimeSec: luaContext is NULL");
        }
        // Each failure path logs an error and returns this default of 86400.
        return 86400;
    }
}
