/*
 * Parses one pipe-separated rule that replaces one dungeon ID with another. It then answers
 * whether the rule applies now by checking a start date, an end date or a timed window, and a
 * weekday list against the server time. Fields 0 to 3 are required; fields 4 to 8 are optional and
 * default to empty or zero. Each check returns false while isValid is false, so a rule that failed
 * to parse never applies.
 */
using System;
using System.Linq;

public class ReplaceDungeonInfo
{
	/// <summary>
	/// Becomes true only once at least four fields have been parsed.
	/// </summary>
	public bool   isValid   = false;
	/// <summary>
	/// Length of a timed window in minutes, counted from a start time the caller passes in; 0 means
	/// the end date decides instead.
	/// </summary>
	public int    eventTime = 0;
	
	public string originalId = string.Empty;
	public string replaceId  = string.Empty;
	public string startDate  = string.Empty;
	public string endDate    = string.Empty;
	public string weekday    = string.Empty;

	/// <summary>
	/// Each event string is a name followed by colon-separated arguments.
	/// </summary>
	private string initialEvent     = string.Empty;
	private string finishEvent      = string.Empty;
	private string infoForDetail    = string.Empty;


	// ------------------------------------------------
	// Constructor
	// ------------------------------------------------
	public ReplaceDungeonInfo(string info)
	{
		if (string.IsNullOrEmpty(info)) {return;}

		char[] delim = { '|' };

		// For the input A|B|S|E the rule is valid, with weekday, events and detail text empty and
		// eventTime 0. A ninth field must be an integer, or int.Parse throws.
		string [] data = info.Split(delim);
		if (data.Length < 4) {
			Debug.LogError("@@@ ReplaceDungeonInfo: INVALID INFO:" + info);
			return;
		}

		isValid    = true;
		originalId = data[0];
		replaceId  = data[1];
		startDate  = data[2];
		endDate    = data[3];
		weekday    = data.Length <= 4 ? string.Empty : data[4];

		initialEvent   = data.Length <= 5  ? string.Empty : data[5];
		finishEvent    = data.Length <= 6  ? string.Empty : data[6];
		infoForDetail  = data.Length <= 7  ? string.Empty : data[7];
		eventTime      = data.Length <= 8  ? 0            : int.Parse(data[8]);
	}

	// ------------------------------------------------
	// Public
	// ------------------------------------------------
	public bool IsReplaceDungeonIdEnable()
	{
		if (!isValid) {return false;}
		// The rule counts as enabled only if the master data has an entry for replaceId;
		// originalId is not looked up.
		DungeonsMasterData replaceDungeonData = DungeonsMasterManager.GetInstance().GetMasterData(replaceId);
		if (replaceDungeonData == null) {
			Debug.LogError("@@@ ReplaceDungeonInfo: INVALID DUNGEON ID:" + replaceId);
			return false;
		}
		return true;
	}

	// ------------------------------------------------
	// Check
	// ------------------------------------------------
	public bool CheckStartDate()
	{
		if (!isValid) {return false;}
		// An empty start date means there is no lower bound.
		if (string.IsNullOrEmpty(startDate)) {return true;}

		DateTime	startDat;
		if (!DateTime.TryParse(startDate, out startDat)) {
			Debug.LogError("@@@ ReplaceDungeonInfo: INVALID START DATE[" + startDate + "]");
			return false;
		}
		long startDatUnixTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(startDat);
		// Both sides are Unix seconds, so the rule starts applying at exactly the start instant.
		if (PlayerParamsManager.GetInstance().GetServerTime() < startDatUnixTime) { return false; }
		return true;
	}
	public bool CheckEndDate(long startTime)
	{
		if (!isValid) {return false;}
		// An empty end date means there is no upper bound, even when eventTime is set.
		if (string.IsNullOrEmpty(endDate)) {return true;}

		// グランドオープンイベントはendTimeではなく
		// [経過時間: eventTime(min)] で発生するので、こっち優先
		// このメソッドでの引数で取れるのはstartDate
		if (eventTime > 0 && startTime > 0) {
			// For eventTime 30 and startTime 1000 the window ends at 1000 + 30 × 60 = 2800, and
			// the rule stops applying once server time passes 2800.
			long endDatUnixTime = eventTime * 60 + startTime;
			if (PlayerParamsManager.GetInstance().GetServerTime() > endDatUnixTime) {
				return false;
			}

		}
		// がんばり丘など
		else {
			// When there is no timed window or no positive startTime, the parsed end date decides.
			DateTime	endDat;
			if (!DateTime.TryParse(endDate, out endDat)) {
				Debug.LogError("@@@ ReplaceDungeonInfo: INVALID END DATE[" + endDate + "]");
				return false;
			}
			long endDatUnixTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(endDat);
			if (PlayerParamsManager.GetInstance().GetServerTime() > endDatUnixTime) { 
				return false;
			}
		}
		return true;
	}
	public bool CheckWeekday()
	{
		if (!isValid) {return false;}
		if (string.IsNullOrEmpty(weekday)) {return true;}

		string	serverDayOfWeek	= PlayerParamsManager.GetInstance().GetServerDayOfWeek();
		// The weekday field holds slash-separated values, and a match needs exact, case-sensitive
		// equality with the server's day-of-week string.
		string[] weekdayList = weekday.Split('/');

		for (int i = 0; i < weekdayList.Length; i++) {
			if (serverDayOfWeek == weekdayList[i]) {
				return true;
			}
		}
		return false;
	}

	// ------------------------------------------------
	// DetailView
	// ------------------------------------------------
	public ReplaceDungeonInfoForDetailView GetInfoForDetailView()
	{
		if (!isValid) {return null;}
		// The detail string is parsed again into a new object on each call.
		return new ReplaceDungeonInfoForDetailView(infoForDetail);
	}

	// ------------------------------------------------
	// Event
	// ------------------------------------------------
	public string GetInitialEventName()
	{
		return GetEventName(initialEvent);
	}
	public string[] GetInitialEventArgs()
	{
		return GetEventArgs(initialEvent);
	}
	public string GetFinishEventName()
	{
		return GetEventName(finishEvent);
	}
	public string[] GetFinishEventArgs()
	{
		return GetEventArgs(finishEvent);
	}

	private string GetEventName(string eventStr)
	{
		string eventName = string.Empty;
		if (!string.IsNullOrEmpty(eventStr)) {
			// For S:x:y the name is S and the arguments are x and y; an empty string gives an
			// empty name and no arguments.
			eventName = eventStr.Split(new char[] { ':' })[0];
		}
		return eventName;
	}
	private string[] GetEventArgs(string eventStr)
	{
		string[] eventArgList = new string [0];
		if (!string.IsNullOrEmpty(eventStr)) {
			string[] eventDataList = eventStr.Split(new char[] { ':' });
			if (eventDataList.Length > 1) {
				eventArgList = eventDataList.Skip(1).ToArray();
			}
		}
		return eventArgList;
	}

	public long GetRestEventTime(long startTime)
	{
		long nowTime = PlayerParamsManager.GetInstance().GetServerTime();
		long endTime = startTime + (eventTime * 60);
		// Gives the seconds left in the timed window using the same end formula as CheckEndDate,
		// and the value is negative once the window has passed.
		return (endTime - nowTime);
	}
}
