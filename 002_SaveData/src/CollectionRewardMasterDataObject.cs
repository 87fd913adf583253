/*
 * Keeps the collection-reward records as an asset and answers queries by filtering them on reward
 * type and threshold count with LINQ. One query returns an exact match, another the next threshold
 * above a count, and a third the list of rewards a player can now claim.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// コレクション報酬用のマスターデータをまとめたクラス
/// </summary>
public class CollectionRewardMasterDataObject : ScriptableObject
{
    /// <summary>
    /// コレクション報酬のマスターデータ配列
    /// </summary>
    public CollectionRewardMasterData[] masterDataArray;

    /// <summary>
    /// コレクション報酬タイプとそのカウントのマスターデータを取得
    /// </summary>
    /// <param name="collectionRewardType">コレクション報酬タイプ</param>
    /// <param name="collectionCount">コレクション数</param>
    /// <returns>コレクション報酬のマスターデータ</returns>
    public CollectionRewardMasterData GetMasterData(CollectionRewardType collectionRewardType, int collectionCount)
    {
        // Returns the first exact match in array order, or null when none matches. Unlock state is
        // not checked here.
        return masterDataArray
            .Where(x => x.collectionRewardType == collectionRewardType && x.collectionCount == collectionCount)
            .FirstOrDefault();
    }
    
    /// <summary>
    /// 次回受け取り可能報酬を取得
    /// </summary>
    /// <param name="collectionRewardType">報酬タイプ</param>
    /// <param name="collectionCount">受け取り報酬のカウント</param>
    /// <returns>コレクション報酬のマスターデータ</returns>
    public CollectionRewardMasterData GetNextReward(CollectionRewardType collectionRewardType, int collectionCount)
    {
        // Only unlocked rewards qualify, and the smallest threshold strictly above collectionCount
        // wins. For example, with thresholds 10, 20 and 30, a count of 20 gives the reward at 30,
        // and a count of 30 or more gives null.
        return masterDataArray
            .Where(x => x.IsUnlock() && x.collectionRewardType == collectionRewardType && x.collectionCount > collectionCount)
            .OrderBy(x => x.collectionCount)        // 次の未受取報酬
            .FirstOrDefault();
    }
    
    /// <summary>
    /// 最後に受け取りした報酬カウントから、受け取りも報酬のリストを取得（リスト内のマスター要素は受け取り順に並んでいる）
    /// </summary>
    /// <param name="collectionRewardType">報酬タイプ</param>
    /// <param name="collectionCount">受け取り報酬のカウント</param>
    /// <param name="lastReceiveCount">最後に受けとった報酬のカウント</param>
    /// <returns>受取可能なマスターデータのリスト、受け取り可能な報酬がなければ空のリスト</returns>
    public List<CollectionRewardMasterData> GetReceivableRewardList(CollectionRewardType collectionRewardType, int collectionCount, int lastReceiveCount)
    {
        // Selects unlocked rewards with lastReceiveCount < threshold <= collectionCount, in
        // ascending order. For example, thresholds 10, 20 and 30 with last 10 and count 25 give
        // [20].
        return masterDataArray
             .Where(x => x.IsUnlock() && x.collectionRewardType == collectionRewardType && x.collectionCount > lastReceiveCount && !(x.collectionCount > collectionCount))
             .OrderBy(x => x.collectionCount)        // 次の未受取報酬
             .ToList();
    }
}
