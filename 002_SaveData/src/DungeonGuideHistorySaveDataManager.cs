using System.Collections.Generic;

/// <summary>
/// ダンジョンガイド履歴用のセーブデータマネージャー
/// </summary>
public class DungeonGuideHistorySaveDataManager
{
	/// <summary>
	/// ダンジョンガイドの履歴情報読み込み
	/// 已經改成使用LIST方式
	/// 取得出來之後請不要直接更新
	/// 引用端請自行拷貝
	/// </summary>
	public static List<string> LoadHistory()
	{
		// Returns the live saved list, not a copy; callers must copy it before changing it.
		return SaveDataManager.GetInstance().GuideHistory;
	}
	
	/// <summary>
	/// ダンジョンガイドの履歴情報更新
	/// </summary>
	public static void UpdateHistory( List<string> guideHistoryList )
	{
		// Saves a copy, so later edits to the caller's list do not affect saved data.
		SaveDataManager.GetInstance().GuideHistory = new List<string>(guideHistoryList);

	}
}
