/*
 * Keeps use counts of breakable items, keyed by unique item id, in SaveDataManager.ItemHistory and
 * caches the dictionary in a static field. From a master turn value and the use count it computes
 * how many turns an item needs before reuse; the value grows with the square of the uses and is
 * capped at 99. IsOverBroken checks whether two more uses would push that value to 50 or more.
 */
using System.Collections.Generic;
using UnityEngine;

	public class ItemHistorySaveDataManager {
	
	public const int BROKEN_ITEM_TURN_COUNT = 50;
	public const int BROKEN_ITEM_TURN_USE_LEFT = 2;

	/// <summary>
	/// Refreshed from SaveDataManager by LoadHistory, UpdateHistory, RemoveHistory and
	/// RemoveAllHistory; the two readers load it only while it is still null.
	/// </summary>
	private static Dictionary<string, int> useItemHistoryDictionary = null;

	// セーブと破壊状態から、探索に戻る = Sleepや探索開始一歩目などで使う
	static public Dictionary<string, int> LoadHistory() {
		useItemHistoryDictionary = SaveDataManager.GetInstance().ItemHistory;
		return useItemHistoryDictionary;
	}
	
	// 一人の配列とする
	static public void UpdateHistory(Dictionary<string, int> historyDictionary) {
		// Copies the caller's dictionary, so later edits the caller makes to it do not change the
		// saved history.
		SaveDataManager.GetInstance().ItemHistory = new Dictionary<string, int>(historyDictionary);
		useItemHistoryDictionary = SaveDataManager.GetInstance().ItemHistory;
	}
	
	static public void RemoveHistory(string actualItemID) {
		useItemHistoryDictionary = SaveDataManager.GetInstance().ItemHistory;
		if (useItemHistoryDictionary.ContainsKey(actualItemID)) {
			useItemHistoryDictionary.Remove(actualItemID);
		}
	}
	
	static public void RemoveAllHistory() {
		SaveDataManager.GetInstance().ItemHistory = new Dictionary<string, int>();
		useItemHistoryDictionary = SaveDataManager.GetInstance().ItemHistory;
	}
	
	/// <summary>
	/// 実際の使用回数と、基準となるターン数から、ターン使用限界を計算して戻り値に返す
	/// </summary>
	static public int CalculateUnbreakableItemReusableTurnFromActualItemID(string actualItemID)
	{
		int retvalRemainTurn = 0;
		string itemID = InventryItemManager.GetInstance().GetItemIDFromUserItems(actualItemID);

		if (!string.IsNullOrEmpty(itemID)) {
			ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(itemID);
			if (itemMasterData != null) {
				retvalRemainTurn = itemMasterData.turn;
				if (useItemHistoryDictionary == null) {
					useItemHistoryDictionary = LoadHistory();
				}
				if (useItemHistoryDictionary != null &&
				    useItemHistoryDictionary.ContainsKey(actualItemID)) {
					int useCount = useItemHistoryDictionary[actualItemID];
					// Items with no repair material keep the master turn unchanged no matter how
					// often they are used.
					retvalRemainTurn = itemMasterData.isInfiniteAvailable ? retvalRemainTurn : CalculateUnbreakableItemReusableTurn(retvalRemainTurn, useCount);
				}
			}
		}

		return retvalRemainTurn;
	}
	
	/// <summary>
	/// 実際の使用回数と、基準となるターン数から、ターン使用限界を計算して戻り値に返す
	/// </summary>
	static public int CalculateUnbreakableItemReusableTurn(int defaultTurn, int useCount)
	{
		const float kScaleCoefficient = 0.8f;            // 伸びの係数
		const int kMaxTurnValue = 99;                    // ターン数の上限
		// Adds round(useCount² × 0.8) to the default turn and caps the sum at 99. Example: default
		// 10 with 5 uses gives 10 + 20 = 30; with 11 uses it gives 10 + 97 = 107, capped to 99.
		return (Mathf.Min (defaultTurn + Mathf.RoundToInt (useCount * (useCount * kScaleCoefficient)), kMaxTurnValue));
	}

	static public int GetUseCount(string actualItemID)
	{
		int useCount = 0;
		if (useItemHistoryDictionary == null) {
			LoadHistory();
		}
		if (useItemHistoryDictionary != null &&
		    useItemHistoryDictionary.ContainsKey(actualItemID)) {
			useCount = useItemHistoryDictionary[actualItemID];
		}
		return useCount;
	}

	/// <summary>
	/// Looks two uses ahead. Example: default 10 with 5 uses gives 7 uses, 10 + round(39.2) = 49,
	/// which is false; with 6 uses it gives 8 uses, 10 + 51 = 61, which is true. Unbreakable items
	/// always return false.
	/// </summary>
	static public bool IsOverBroken(int defaultTurn, int uCount, bool isInfiniteAvailable)
	{
		bool overBroken = false;
		int sumCount = uCount + BROKEN_ITEM_TURN_USE_LEFT;
		int sumTurn = isInfiniteAvailable ? defaultTurn : CalculateUnbreakableItemReusableTurn(defaultTurn, sumCount);
		overBroken = ( (sumTurn >= BROKEN_ITEM_TURN_COUNT)  && !isInfiniteAvailable);
		return overBroken;
	}
}
