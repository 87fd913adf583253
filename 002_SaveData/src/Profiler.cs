/*
 * Times named sections of code in wall-clock ticks from Stopwatch.GetTimestamp. StartProfile
 * records a start stamp for a tag. EndProfile removes that stamp and adds the elapsed ticks and
 * one call to the tag's totals. PrintResults logs each tag's total in milliseconds, in the order
 * the tags first completed. All state is static and shared until Reset.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// 名前付きの区間の実時間を計測する(StartProfile〜EndProfile、PrintResultsで一覧を出す).
/// </summary>
public static class Profiler
{
	// 計測中の区間の開始時刻.
	private static Dictionary<string, long> _startTicks = new Dictionary<string, long>();
	// 区間ごとの合計時間と回数(記録順).
	private static List<string> _tags = new List<string>();
	private static Dictionary<string, long> _totalTicks = new Dictionary<string, long>();
	private static Dictionary<string, int> _counts = new Dictionary<string, int>();

	public static void Reset()
	{
		_startTicks.Clear();
		_tags.Clear();
		_totalTicks.Clear();
		_counts.Clear();
	}

	public static void StartProfile(string tag)
	{
		// Starting a tag again before ending it overwrites the first stamp, so only the later
		// start is timed.
		_startTicks[tag] = Stopwatch.GetTimestamp();
	}

	public static void EndProfile(string tag)
	{
		long startTick;
		if (!_startTicks.TryGetValue(tag, out startTick))
		{
			Debug.LogWarning("Profiler EndProfile without StartProfile:" + tag);
			return;
		}
		_startTicks.Remove(tag);
		long elapsed = Stopwatch.GetTimestamp() - startTick;
		if (!_totalTicks.ContainsKey(tag))
		{
			// _tags keeps first-completion order for PrintResults, because dictionary order is not
			// guaranteed.
			_tags.Add(tag);
			_totalTicks[tag] = 0;
			_counts[tag] = 0;
		}
		_totalTicks[tag] += elapsed;
		_counts[tag]++;
	}

	public static void PrintResults()
	{
		foreach (string tag in _tags)
		{
			// With a Frequency of 10,000,000 ticks per second, 25,000 total ticks come to 2.5 ms.
			double msec = _totalTicks[tag] * 1000.0 / Stopwatch.Frequency;
			Debug.Log(string.Format("[Profiler] {0}: {1:0.000} ms ({2} calls)", tag, msec, _counts[tag]));
		}
	}
}
