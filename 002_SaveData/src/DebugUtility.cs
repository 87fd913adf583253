/*
 * Static debug state shared across the app: checker flags, display strings, counters and a short
 * history of playable-state changes. The force-exec skill lists stay null until a Set call creates
 * them, so null means no skill is forced. Each Set call appends to its list and never replaces it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// デバッグ用のフラグ・カウンタ・履歴(DebugView / DebugCheckerView で表示・変更する).
/// </summary>
public static class DebugUtility
{
	// プレイアブル履歴の最大件数.
	private const int PLAYABLE_HISTORY_MAX = 20;

	// チェッカー表示.
	public static bool flagFpsChk = false;
	public static bool flagPlayableChk = false;
	public static bool flagSaveChk = false;
	// モンスター図鑑を全て表示.
	public static bool flagMonster = false;

	public static bool ignoreTimerApi = false;
	public static bool isIgnoreDungeonTimeLimit = false;

	// 表示用.
	public static string apTime = string.Empty;
	public static string onigiriNum = string.Empty;
	public static string scoreSubmitState = string.Empty;
	public static string saveState = string.Empty;
	public static string currentEvent = string.Empty;
	public static string itemReceipt = string.Empty;
	public static string purchaseHistory = string.Empty;

	// カウンタ.
	public static DateTime startTime = DateTime.Now;
	public static int deadCount = 0;
	public static int timerApiCount = 0;

	// プレイアブル状態の変化の履歴.
	public static List<string> playableHistory = new List<string>();

	// 強制発動させるスキル.
	public static List<SkillMasterData> playerForceExecSkillList = null;
	public static List<SkillMasterData> enemyForceExecSkillList = null;

	/// <summary>
	/// プレイアブル状態の変化を履歴に残す.
	/// </summary>
	public static void updatePlayableHistory(bool isPlayable)
	{
		// The prefix differs for true and false, so the two states can be told apart in the stored
		// text.
		AddPlayableHistory((isPlayable ? "[00FF00]" : "[FFFF00]") + "playable:" + isPlayable);
	}

	/// <summary>
	/// 強制的なプレイアブル状態の変化(メッセージウィンドウ等)を履歴に残す.
	/// </summary>
	public static void updateForcePlayableHistory(bool isPlayable, bool isMessage = false)
	{
		AddPlayableHistory((isPlayable ? "[00FFFF]" : "[FF00FF]") + "force playable:" + isPlayable + (isMessage ? " message" : string.Empty));
	}

	/// <summary>
	/// スキルIDを指定してプレイヤーに強制発動させるスキルを追加する(カンマ区切りで複数可).
	/// </summary>
	public static void SetPlayerForceExecSkill(string skillIDs)
	{
		if (playerForceExecSkillList == null)
		{
			playerForceExecSkillList = new List<SkillMasterData>();
		}
		AddForceExecSkill(playerForceExecSkillList, skillIDs);
	}

	/// <summary>
	/// スキルIDを指定して敵に強制発動させるスキルを追加する(カンマ区切りで複数可).
	/// </summary>
	public static void SetEnemyForceExecSkill(string skillIDs)
	{
		if (enemyForceExecSkillList == null)
		{
			enemyForceExecSkillList = new List<SkillMasterData>();
		}
		AddForceExecSkill(enemyForceExecSkillList, skillIDs);
	}

	private static void AddForceExecSkill(List<SkillMasterData> list, string skillIDs)
	{
		// skillIDs must not be null. Example: " a, ,b" splits into " a", " ", "b"; the blank entry
		// is skipped after Trim. An id with no master data only logs a warning and is not added.
		foreach (string skillID in skillIDs.Split(','))
		{
			string id = skillID.Trim();
			if (string.IsNullOrEmpty(id))
			{
				continue;
			}
			SkillMasterData data = SkillMasterManager.GetInstance().GetMasterData(id);
			if (data == null)
			{
				Debug.LogWarning("DebugUtility skill not found:" + id);
				continue;
			}
			list.Add(data);
		}
	}

	private static void AddPlayableHistory(string text)
	{
		// Keeps at most PLAYABLE_HISTORY_MAX (20) entries: when the 21st arrives, the oldest one
		// at index 0 is dropped first.
		if (playableHistory.Count >= PLAYABLE_HISTORY_MAX)
		{
			playableHistory.RemoveAt(0);
		}
		// Each entry ends with the local time of day to the second.
		playableHistory.Add(text + " " + DateTime.Now.ToString("HH:mm:ss"));
	}
}
