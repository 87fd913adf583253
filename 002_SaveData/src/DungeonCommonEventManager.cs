/*
 * Parses pipe-separated master strings into dungeon event entries once, when the singleton is
 * first used. It then answers which event names apply to a dungeon at a given time. Each entry
 * holds a target dungeon ID fragment, an event type, an event name, and a start and end date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ダンジョン共通イベント情報
/// </summary>
public class DungeonCommonEvent
{
    public enum EventType
    {
        Init,   // 初期化時
        Enter,  // 入場時
    }

    /// <summary>
    /// Fields come in the order target|type|name|from|to, for example "D1|Enter|Ev|from|to".
    /// Missing trailing fields become empty strings, but a missing or unknown type makes Enum.Parse
    /// throw.
    /// </summary>
    public DungeonCommonEvent(string paramStr)
    {
        string[] separator = { "|" };
        string[] data = paramStr.Split(separator, StringSplitOptions.RemoveEmptyEntries);

        targetDungeonIdStr = (data.Length <= 0) ? string.Empty : data[0];
        string eventTypeStr = (data.Length <= 1) ? string.Empty : data[1];
        callEventType = (EventType) Enum.Parse(typeof(EventType), eventTypeStr);
        callEventName = (data.Length <= 2) ? string.Empty : data[2];
        fromDate = (data.Length <= 3) ? string.Empty : data[3];
        toDate = (data.Length <= 4) ? string.Empty : data[4];
    }

    public string targetDungeonIdStr { get; private set; }
    public EventType callEventType { get; private set; }
    public string callEventName { get; private set; }
    public string fromDate { get; private set; }
    /// <summary>
    /// Converted on each read rather than cached.
    /// </summary>
    public long fromDateUnixTime { get { return Utility.ConvertUnixTime(fromDate); } }
    public string toDate { get; private set; }
    public long toDateUnixtime { get { return Utility.ConvertUnixTime(toDate); } }
}

/// <summary>
/// ダンジョン共通イベント指定用のmaster管理
/// </summary>
public class DungeonCommonEventManager
{
    private static DungeonCommonEventManager m_Instance;

    private List<DungeonCommonEvent> m_DungeonCommonEventList = new List<DungeonCommonEvent>();

    #region initialize
    private DungeonCommonEventManager()
    {
        // The list is filled only here, so master data changes made after the first access are not
        // seen.
        LoadMasterData();
    }

    public static DungeonCommonEventManager I
    {
        get
        {

            if (m_Instance == null)
            {
                m_Instance = new DungeonCommonEventManager();
            }

            return m_Instance;
        }
    }

    private void LoadMasterData()
    {
        string[] dungeonDungeonEvents = DRMasterManager.GetInstance().GetMasterData().dungeonCommonEvents;
        if (dungeonDungeonEvents == null)
            return;

        foreach (string param in dungeonDungeonEvents)
        {
            DungeonCommonEvent dce = new DungeonCommonEvent(param);
            m_DungeonCommonEventList.Add(dce);
        }
    }
    #endregion

    /// <summary>
    /// 条件に一致するイベント名一覧を取得
    /// </summary>
    public List<string> GetDungeonCommonEventNameList(DungeonCommonEvent.EventType eventType, string dungeonId, long unixTime)
    {
        // Matches by substring: target "D1" selects dungeon "D1_2", and an empty target selects
        // every dungeon. The time window includes the start and excludes the end, and names keep
        // their master order.
        return m_DungeonCommonEventList.Where(x => x.callEventType == eventType)
            .Where(x => dungeonId.Contains(x.targetDungeonIdStr))
            .Where(x => unixTime >= x.fromDateUnixTime && unixTime < x.toDateUnixtime)
            .Select(x => x.callEventName)
            .ToList();
    }

}
