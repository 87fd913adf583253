/*
 * Holds rank records read once from the master data when the singleton is first created, and
 * answers lookups by rank or by amount. Each record is parsed from one string by the rank info
 * constructor. An absent array leaves the list empty, which turns the rank display off.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Mamazon会員ランク情報管理クラス
/// </summary>
public class MamazonRankInfoManager
{
    private static MamazonRankInfoManager m_Instance = null;
    private List<MamazonRankInfo> m_MamazonRankInfoList = new List<MamazonRankInfo>();

    private MamazonRankInfoManager()
    {
        LoadMasterData();
    }
    public static MamazonRankInfoManager GetInstance()
    {
        if (m_Instance == null) {
            m_Instance = new MamazonRankInfoManager();
        }

        return m_Instance;
    }

    /// <summary>
    /// 会員ランク情報マスターデータのロード
    /// </summary>
    private void LoadMasterData()
    {
        var mamazonRankInfoArr = DRMasterManager.GetInstance().GetMasterData().mamazonMemberRankInfos;
        if (mamazonRankInfoArr == null) {
            return;
        }

        foreach (var paramStr in mamazonRankInfoArr) {
            var mamazonRankInfo = new MamazonRankInfo(paramStr);
            m_MamazonRankInfoList.Add(mamazonRankInfo);
        }
    }

    /// <summary>
    /// ランク表示が必要な状態かどうかの判定
    /// </summary>
    /// <returns></returns>
    public bool IsEnableMamazonRank()
    {
        // Rank display is enabled only when at least one record was loaded.
        return 0 < m_MamazonRankInfoList.Count;
    }

    /// <summary>
    /// 会員ランク情報の取得
    /// </summary>
    /// <param name="type">会員ランクタイプ</param>
    /// <returns>会員ランク情報</returns>
    public MamazonRankInfo GetMamazonRankInfo(MamazonRankInfo.MamazonRankType type)
    {
        // Returns the first record with that rank, or null when none matches.
        return m_MamazonRankInfoList.Where(x => x.mamazonRankType == type).FirstOrDefault();
    }

    /// <summary>
    /// 会員ランク判定用の金額を取得
    /// </summary>
    /// <param name="type">表示したい会員ランクタイプ</param>
    /// <returns>金額</returns>
    public int GetMamazonRankPrice(MamazonRankInfo.MamazonRankType type)
    {
        // Defaults to 0 when the rank has no record.
        var price = 0;
        var info = m_MamazonRankInfoList.Where(x => x.mamazonRankType == type).FirstOrDefault();
        if (info != null) {
            price = info.price;
        }

        return price;
    }

    /// <summary>
    /// 会員ランクタイプの取得
    /// </summary>
    /// <param name="price">金額</param>
    /// <returns>会員ランクタイプ</returns>
    public MamazonRankInfo.MamazonRankType GetMamazonRankType(int price)
    {
        var type = MamazonRankInfo.MamazonRankType.None;

        // Picks the record with the highest threshold not above the amount. With Bronze 1000,
        // Silver 5000 and Gold 10000, an amount of 7000 gives Silver and 500 gives None.
        var info = m_MamazonRankInfoList
            .Where(x => x.price <= price)
            .OrderByDescending(x => x.price)
            .FirstOrDefault();
        if (info != null) {
            type = info.mamazonRankType;
        }

        return type;
    }
}
