/*
 * Static helpers over the saved defeated-monster counts in SaveDataManager, keyed by monster id;
 * writes store a new copy of the dictionary back through the BeatMonsterHistory property.
 */
using System.Collections.Generic;

public class BeatMonsterHistoryMasterManager
{
	public BeatMonsterHistoryMasterManager ()
	{
	}

	public static Dictionary<string, int> LoadHistory() {
		return SaveDataManager.GetInstance().BeatMonsterHistory;
	}

	public static Dictionary<string, bool> LoadHistoryFlag() {
		Dictionary<string, int> tohatta_kazu = SaveDataManager.GetInstance().BeatMonsterHistory;

		Dictionary<string, bool> tohatta = new Dictionary<string, bool>();
		// A count of zero or below maps to false, so an id can appear in the flag map with false.
		foreach (var tem in tohatta_kazu.Keys)
			tohatta.Add(tem, (tohatta_kazu[tem] > 0));

		return tohatta;
	}

	public static void UpdateHistory(Dictionary<string, int> beatMonsterHistoryDictionary) {
		SaveDataManager.GetInstance().BeatMonsterHistory = new Dictionary<string, int> (beatMonsterHistoryDictionary);
	}

	public static void SetHistory(string key, int val) {
		Dictionary<string, int> beatMonsterHistoryDictionary = SaveDataManager.GetInstance().BeatMonsterHistory;
		// A null history is replaced by an empty dictionary so the first write creates it.
		if (beatMonsterHistoryDictionary == null) {
			beatMonsterHistoryDictionary = new Dictionary<string, int> ();
		}

		if (beatMonsterHistoryDictionary.ContainsKey (key)) {
			beatMonsterHistoryDictionary [key] = val;
		} else {
			beatMonsterHistoryDictionary.Add(key, val);
		}


		SaveDataManager.GetInstance().BeatMonsterHistory = new Dictionary<string, int> (beatMonsterHistoryDictionary);
	}

	public static bool IsBeatedMonster(string id) {
		// True only when the id is present with a count above zero.
		return SaveDataManager.GetInstance().BeatMonsterHistory.ContainsKey(id) && SaveDataManager.GetInstance().BeatMonsterHistory[id]>0;
	}

}
