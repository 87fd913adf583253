/*
 * Converts between DateTime and seconds or milliseconds since the UTC epoch. It formats Unix
 * seconds in the device's local time, in a fixed UTC+9, or as an English weekday name.
 */
using System;

/// <summary>
/// UNIX時間とDateTimeの変換、表示用の日時文字列.
/// </summary>
public static class LocaleTimeInfo
{
	public static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	// 日本時間(UTC+9).
	private static readonly TimeSpan JST_OFFSET = new TimeSpan(9, 0, 0);

	public static long ConvDateTimeToUnixTimeSec(DateTime dateTime)
	{
		// ToUniversalTime treats an Unspecified kind as local time, and the cast drops any
		// fraction of a second.
		return (long)(dateTime.ToUniversalTime() - UNIX_EPOCH).TotalSeconds;
	}

	public static long ConvDateTimeToUnixTimeMilliSec(DateTime dateTime)
	{
		return (long)(dateTime.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds;
	}

	/// <summary>
	/// UNIX時間(秒)を端末のローカル時刻にする.
	/// </summary>
	public static DateTime ConvUnixTimeToTimeDate(long unixTimeSec)
	{
		return UNIX_EPOCH.AddSeconds(unixTimeSec).ToLocalTime();
	}

	/// <summary>
	/// ローカル時刻の "yyyy/MM/dd HH:mm:ss".
	/// </summary>
	public static string GetUnixTimeStamp(long unixTimeSec)
	{
		// In this pattern, '/' and ':' are replaced by the current culture's date and time
		// separators.
		return ConvUnixTimeToTimeDate(unixTimeSec).ToString("yyyy/MM/dd HH:mm:ss");
	}

	/// <summary>
	/// アイテム履歴用: ローカル時刻の "yyyy/MM/dd HH:mm".
	/// </summary>
	public static string GetUnixTimeStampForItemLog(long unixTimeSec)
	{
		return ConvUnixTimeToTimeDate(unixTimeSec).ToString("yyyy/MM/dd HH:mm");
	}

	/// <summary>
	/// 日本時間の "yyyy/MM/dd HH:mm:ss".
	/// </summary>
	public static string GetUnixTimeStampForJP(long unixTimeSec)
	{
		// This adds a fixed nine hours to UTC and ignores the device time zone, so 0 gives
		// 1970/01/01 09:00:00.
		return UNIX_EPOCH.AddSeconds(unixTimeSec).Add(JST_OFFSET).ToString("yyyy/MM/dd HH:mm:ss");
	}

	/// <summary>
	/// 曜日「Sunday」〜「Saturday」.
	/// </summary>
	public static string GetDayOfWeekFromUnixTime(long unixTimeSec)
	{
		// Enum names do not depend on culture, so this returns an English name even when the
		// display language is JP.
		return ConvUnixTimeToTimeDate(unixTimeSec).DayOfWeek.ToString();
	}
}
