/*
 * Serves collection-reward data from a built-in asset, which a downloaded object can override.
 * GetMasterData tries the downloaded object first and falls back to the built-in one for each
 * record. GetNextReward and GetReceivableRewardList use the downloaded object alone whenever it is
 * set. Any query that reaches the built-in object needs LoadMasterData to have run first, since
 * masterDataObject is null until then.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// コレクション報酬のマスターデータ管理クラス
/// </summary>
public class CollectionRewardMasterManager
{
    /// <summary>
    ///  CollectionRewardMasterManagerのインスタンス
    /// </summary>
    private static CollectionRewardMasterManager instance;

    /// <summary>
    /// マスターデータ
    /// </summary>
    private CollectionRewardMasterDataObject masterDataObject;

    /// <summary>
    /// マスターデータ（差分用）
    /// </summary>
    private CollectionRewardMasterDataObject masterDataObjectAdd;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CollectionRewardMasterManager()
    {
    }
    
    /// <summary>
    /// インスタンスを取得する関数
    /// </summary>
    /// <returns>CollectionRewardMasterManagerのインスタンス</returns>
    public static CollectionRewardMasterManager GetInstance()
    {
        // The instance is created on first request and then reused, so both data objects it holds
        // are shared by all callers.
        if (instance == null)
        {
            instance = new CollectionRewardMasterManager();
        }
        
        return instance;
    }

    /// <summary>
    /// マスターデータを .asset ファイルから読み込む関数
    /// </summary>
    public void LoadMasterData()
    {
        // The built-in asset is loaded from Resources by a fixed path, and this replaces any
        // object loaded before.
        masterDataObject = Resources.Load<CollectionRewardMasterDataObject>("ScriptableObject/CollectionReward/CollectionRewardMasterDataObject") as CollectionRewardMasterDataObject;
    }
    
    /// <summary>
    /// 動的ダウンロードで受け取ったマスターデータをセット（差分データ用）
    /// </summary>
    /// <param name="obj">マスターデータ</param>
    public void SetMasterDataObjectAdd(CollectionRewardMasterDataObject obj)
    {
        // Passing null clears the override, so every later query goes back to the built-in asset.
        masterDataObjectAdd = obj;
    }

    /// <summary>
    /// コレクション報酬タイプとそのカウントのマスターデータを取得
    /// </summary>
    /// <param name="collectionRewardType">コレクション報酬タイプ</param>
    /// <param name="collectionCount">コレクション数</param>
    /// <returns>コレクション報酬のマスターデータ</returns>
    public CollectionRewardMasterData GetMasterData(CollectionRewardType collectionRewardType, int collectionCount)
    {
        // A null result from the downloaded object, whether it is unset or simply has no matching
        // record, falls through to the built-in asset.
        var md = null != masterDataObjectAdd ? masterDataObjectAdd.GetMasterData(collectionRewardType, collectionCount) : null;

        if (null == md)
        {
            return masterDataObject.GetMasterData(collectionRewardType, collectionCount);
        }

        return md;
    }
    
    /// <summary>
    /// 次回受け取り可能報酬を取得
    /// </summary>
    /// <param name="collectionRewardType">報酬タイプ</param>
    /// <param name="collectionCount">受け取り報酬のカウント</param>
    /// <returns>コレクション報酬のマスターデータ</returns>
    public CollectionRewardMasterData GetNextReward(CollectionRewardType collectionRewardType, int collectionCount)
    {
        // Unlike GetMasterData, there is no per-record fallback here. When a downloaded object is
        // set, only its records decide the next reward.
        CollectionRewardMasterDataObject obj = null != masterDataObjectAdd ? masterDataObjectAdd : masterDataObject;
        return obj.GetNextReward(collectionRewardType, collectionCount);
    }
    
    /// <summary>
    /// 最後に受け取りした報酬カウントから受け取り可能な報酬リストを取得（リスト内のマスター要素は受け取り順に並んでいる）
    /// </summary>
    /// <param name="collectionRewardType">報酬タイプ</param>
    /// <param name="collectionCount">受け取り報酬のカウント</param>
    /// <param name="lastReceiveCollectionCount">最後に受けとった報酬のカウント</param>
    /// <returns>受取可能なマスターデータのリスト、受け取り可能な報酬がなければ空のリスト</returns>
    public List<CollectionRewardMasterData> GetReceivableRewardList(CollectionRewardType collectionRewardType, int collectionCount, int lastReceiveCollectionCount)
    {
        // The same source choice as GetNextReward applies: a set downloaded object fully replaces
        // the built-in records for this list.
        CollectionRewardMasterDataObject obj = null != masterDataObjectAdd ? masterDataObjectAdd : masterDataObject;
        return obj.GetReceivableRewardList(collectionRewardType, collectionCount, lastReceiveCollectionCount);
    }
}
