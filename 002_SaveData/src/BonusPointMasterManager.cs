/*
 * Loads a CSV table of star counts and their bonus-point thresholds from resources once, then
 * converts in both directions between bonus points and stars. GetInstance creates the single
 * instance and fills the dictionary on the first call, so every calculation method reads that
 * table. CalculateStarProgress builds on CalculateStarCount and CalculateBonusPoint to give the
 * fraction earned toward the next star. maxBonusPoint is the largest threshold seen while loading.
 */
using System.Collections.Generic;
using UnityEngine;

public class BonusPointMasterManager
{
	const string BONUS_POINT_TABLE_FILE_NAME = "bonus_point_table";
	const string BONUS_POINT_TABLE_STAR_COUNT_HEADER_NAME = "StarCount";
	const string BONUS_POINT_TABLE_POINT_HEADER_NAME = "BonusPoint";

	private static BonusPointMasterManager instance = null;

	private Dictionary<int, int> bonusPointDictionary;
	private int maxBonusPoint;

	public static BonusPointMasterManager GetInstance()
	{
		if (instance == null)
		{
			instance = new BonusPointMasterManager();
			instance.InitBonusPointDictionary();
		}

		return instance;
	}

	/// <summary>
	/// This is the number of rows loaded, so it matches the highest star only when star keys run
	/// 1..N with no gaps.
	/// </summary>
	public int GetMaxStarCount()
	{
		return bonusPointDictionary.Count;
	}

	public int GetMaxBonusPoint()
	{
		return maxBonusPoint;
	}

	/// <summary>
	/// Walks stars upward from 1 and stops at the first missing key or unmet threshold. Example
	/// with table {1:100, 2:300, 3:600} and 350 points: star 1 passes, star 2 passes, star 3 fails,
	/// so the result is 2. Any value below the star-1 threshold gives 0.
	/// </summary>
	public int CalculateStarCount(int bonusPoint)
	{
		int starCount = 0;

		for (int i = 1; i <= GetMaxStarCount(); i++)
		{
			if (bonusPointDictionary.ContainsKey(i) && bonusPoint >= bonusPointDictionary[i])
			{
				starCount = i;
			}
			else
			{
				break;
			}
		}

		return starCount;
	}

	/// <summary>
	/// Any star count not in the table, including 0 and counts past the last row, gives 0.
	/// </summary>
	public int CalculateBonusPoint(int starCount)
	{
		int bonusPoint = 0;

		if (bonusPointDictionary.ContainsKey(starCount))
		{
			bonusPoint = bonusPointDictionary[starCount];
		}

		return bonusPoint;
	}

	/// <summary>
	/// Example with {1:100, 2:300, 3:600} and 350 points: star 2, point = 350 - 300 = 50, maxPoint
	/// = 600 - 300 = 300, so progress is about 0.167. At the top star the next lookup returns 0,
	/// which makes maxPoint zero or negative, so progress stays 0.
	/// </summary>
	public float CalculateStarProgress(int bonusPoint)
	{
		float progress = 0.0f;

		int starCount = CalculateStarCount(bonusPoint);
		int nextStarCount = starCount + 1;

		int point = bonusPoint - CalculateBonusPoint(starCount);
		int maxPoint = CalculateBonusPoint(nextStarCount) - CalculateBonusPoint(starCount);

		if (maxPoint > 0)
		{
			progress = (float)point / maxPoint;
		}

		return progress;
	}

	/// <summary>
	/// The first line is the header, and columns are found by name, so their order in the file does
	/// not matter. A duplicate star count makes Add throw. A missing header name gives index -1,
	/// and indexing with it throws.
	/// </summary>
	public void InitBonusPointDictionary()
	{
		bonusPointDictionary = new Dictionary<int, int>();

		maxBonusPoint = 0;

		TextAsset text = FileUtility.LoadResource("Texts/Table/bonus_point_table") as TextAsset;

		if (text != null)
		{
			// Splitting on "\r" and "\n" separately and dropping empty entries handles both LF and
			// CRLF line endings, and skips blank lines.
			string[] lines = text.text.Split(new string[] { "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			string[] header = null;

			// These defaults are replaced when row 0 is read.
			int headerStarCount = 0;
			int headerBonusPoint = 1;

			for (int i = 0; i < lines.Length; i++)
			{
				// Empty cells are dropped, so a row with a blank field shifts the later columns
				// left.
				string[] values = lines[i].Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);

				if (header == null)
				{
					header = new string[values.Length];
				}

				if (i == 0)
				{
					for (int j = 0; j < values.Length; j++)
					{
						header[j] = values[j];
					}

					headerStarCount = System.Array.IndexOf(header, BONUS_POINT_TABLE_STAR_COUNT_HEADER_NAME);
					headerBonusPoint = System.Array.IndexOf(header, BONUS_POINT_TABLE_POINT_HEADER_NAME);

					continue;
				}

				int starCount = int.Parse(values[headerStarCount]);
				int bonusPoint = int.Parse(values[headerBonusPoint]);

				bonusPointDictionary.Add(starCount, bonusPoint);

				if (maxBonusPoint < bonusPoint)
				{
					maxBonusPoint = bonusPoint;
				}
			}

			// Only the parsed integers are kept, so the text asset can be released.
			Resources.UnloadAsset(text);
			text = null;
		}
	}
}
