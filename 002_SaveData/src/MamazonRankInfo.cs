/*
 * Parses one rank record of the form "Rank|price", so "Gold|5000" gives Gold and 5000. Missing
 * parts default to None and 0, while an unknown rank name or a non-numeric price makes parsing
 * throw.
 */
using System;

/// <summary>
/// Mamazon会員ランク情報
/// </summary>
public class MamazonRankInfo
{
    public enum MamazonRankType
    {
        None,
        Bronze,
        Silver,
        Gold,
        Platinum
    }

    public MamazonRankType mamazonRankType { get; private set; }
    public int price { get; private set; }

    public MamazonRankInfo(string paramStr)
    {
        var seplator = new string[] { "|" };
        var paramArr = paramStr.Split(seplator, StringSplitOptions.RemoveEmptyEntries);

        mamazonRankType = (MamazonRankType)Enum.Parse(typeof(MamazonRankType), 0 < paramArr.Length ? paramArr[0] : MamazonRankType.None.ToString());
        price = 1 < paramArr.Length ? int.Parse(paramArr[1]) : 0;
    }
}
