using UnityEngine;
using System;

/// <summary>
/// コレクション報酬のマスターデータ
/// </summary>
[Serializable()]
public class CollectionRewardMasterData
{
	/// <summary>
	/// コレクション報酬タイプ
	/// </summary>
	[SerializeField]
	private CollectionRewardType m_CollectionRewardType;
	/// <summary>
	/// コレクション報酬タイプを取得する
	/// </summary>
	/// <value>The collection reward.</value>
	public CollectionRewardType collectionRewardType
	{
		get { return m_CollectionRewardType; }
	}
	
	/// <summary>
	/// コレクション数
	/// </summary>
	[SerializeField]
	private int m_CollectionCount;
	/// <summary>
	/// コレクション数を取得する
	/// </summary>
	/// <value>The collection count.</value>
	public int collectionCount
	{
		get { return m_CollectionCount; }
	}
		
	/// <summary>
	/// 報酬アイテムのID
	/// </summary>
	[SerializeField]
	private string m_ItemId;
	/// <summary>
	/// 報酬アイテムのIDを取得する
	/// </summary>
	public string itemId
	{
		get { return m_ItemId; }
	}
	
	/// <summary>
	/// 報酬アイテム数
	/// </summary>
	[SerializeField]
	private int m_ItemNum;
	/// <summary>
	/// 報酬アイテム数を取得する
	/// </summary>
	public int itemNum
	{
		get { return m_ItemNum; }
	}
	
	/// <summary>
	/// アイテム報酬受け取り時に流すジングル
	/// </summary>
	[SerializeField]
	private string m_JingleName;
	/// <summary>
	/// アイテム報酬受け取り時に流すジングル名を取得する
	/// </summary>
	public string jingleName
	{
		get { return m_JingleName; }
	}
		
	/// <summary>
	/// 直前の再生を行うPrefab名
	/// </summary>
	[SerializeField]
	private string m_StartPrefabName;
	/// <summary>
	/// 直前の再生を行うPrefab名
	/// </summary>
	public string startPrefabName
	{
		get { return m_StartPrefabName; }
	}
		
	/// <summary>
	/// 直前の再生を行うアニメ名
	/// </summary>
	[SerializeField]
	private string m_StartAnimName;
	/// <summary>
	/// 直前の再生を行うアニメ名を取得する
	/// </summary>
	public string startAnimName
	{
		get { return m_StartAnimName; }
	}
	
	/// <summary>
	/// メインの再生を行うPrefab名
	/// </summary>
	[SerializeField]
	private string m_MainPrefabName;
	/// <summary>
	/// メインの再生を行うPrefab名を取得する
	/// </summary>
	public string mainPrefabName
	{
		get { return m_MainPrefabName; }
	}
	
	/// <summary>
	/// メインの再生を行うアニメ名
	/// </summary>
	[SerializeField]
	private string m_MainAnimName;
	/// <summary>
	/// メインの再生を行うアニメ名を取得する
	/// </summary>
	public string mainAnimName
	{
		get { return m_MainAnimName; }
	}

	/// <summary>
	/// 解放フラグ名
	/// </summary>
	[SerializeField]
	private string m_UnlockFlagName;
	/// <summary>
	/// 解放フラグ名の取得
	/// </summary>
	public string unlockFlagName
	{
		get { return m_UnlockFlagName; }
	}
	
	/// <summary>
	/// The constructor assigns values only and does not validate them; the fields are also filled
	/// directly by Unity serialization through SerializeField.
	/// </summary>
	public CollectionRewardMasterData (CollectionRewardType collectionRewardType,
	                                   int collectionCount,
	                                   string itemId,
	                                   int itemNum,
	                                   string jingleName,
	                                   string startPrefabName, 
	                                   string startAnimName,
	                                   string mainPrefabName, 
	                                   string mainAnimName,
	                                   string unlockFlagName
	                                   )
	{
		m_CollectionRewardType = collectionRewardType;
		m_CollectionCount = collectionCount;
		m_ItemId = itemId;
		m_ItemNum = itemNum;
		m_JingleName = jingleName;
		m_StartPrefabName = startPrefabName;
		m_StartAnimName = startAnimName;
		m_MainPrefabName = mainPrefabName;
		m_MainAnimName = mainAnimName;
		m_UnlockFlagName = unlockFlagName;
	}

    /// <summary>
    /// 直前演出があるかどうか
    /// </summary>
    /// <returns>true:直前演出ON false:直前演出OFF</returns>
    public bool IsExsitStartPrefabAnim()
    {
        // A lead-in effect is played only when both the prefab name and the animation name are
        // set; having just one of them counts as no effect.
        return !string.IsNullOrEmpty(m_StartPrefabName) && !string.IsNullOrEmpty(m_StartAnimName);
    }
    
    /// <summary>
    /// メイン演出があるかどうか
    /// </summary>
    /// <returns>true:メイン演出ON false:メイン演出OFF</returns>
    public bool IsExsitMainPrefabAnim()
    {
        return !string.IsNullOrEmpty(m_MainPrefabName) && !string.IsNullOrEmpty(m_MainAnimName);
    }

	/// <summary>
	/// 解放状況の取得
	/// </summary>
	public bool IsUnlock()
	{
		// An entry with no unlock flag name is always unlocked.
		if (string.IsNullOrEmpty(unlockFlagName))
		{
			return true;
		}
		
		// The flag is stored as a string, and only the exact lowercase value "true" unlocks the
		// entry; "True", "1" or a missing value all count as locked.
		string flagValue = SaveDataManager.GetInstance().Flag.getVal(unlockFlagName);
		
		if (!string.IsNullOrEmpty(flagValue) && flagValue == "true")
		{
			return true;
		}
			
		return false;
	}
}
