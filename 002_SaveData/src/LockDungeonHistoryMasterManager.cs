/*
 * Keeps a history of locked-dungeon plays in memory as a dictionary keyed by creation-time
 * strings, and mirrors it to SaveDataManager.LockDungeonHistory as pipe-separated strings. The
 * dictionary is loaded lazily on first use by any public method, and each change is written back
 * through Save, which replaces the whole stored dictionary. AddHistory records a new entry and
 * clears the matching dungeon-selected and menu-selected flags. UpdatePlayCount advances or
 * retires an entry, and GetUnlockDungeonCount counts entries for a dungeon, optionally narrowed to
 * one craft number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// LockDungeonHistoryMasterManager.
/// </summary>
public class LockDungeonHistoryMasterManager {
	private static LockDungeonHistoryMasterManager instance = null;

	/// <summary>
	/// Null until first loaded, and Load also leaves it null when nothing is stored, so readers
	/// must handle null.
	/// </summary>
	private Dictionary<string, LockDungeonHistoryMasterData> lockDungeonHistoryDictionary = null;

	public const int MAX_UNLOCK_DUNGEON_COUNT = 99;

	// 施錠ダンジョンのプレイ履歴の取得.
	public static LockDungeonHistoryMasterManager GetInstance() {
		if( instance == null) {
			instance = new LockDungeonHistoryMasterManager();
		}

		return instance;
	}

	// プレイ履歴を取得.
	public Dictionary<string , LockDungeonHistoryMasterData> GetHistory () {
		// Can return null when the save holds no entries, because Load returns null in that case
		// and no empty dictionary is substituted here.
		if (lockDungeonHistoryDictionary == null) {
			lockDungeonHistoryDictionary = Load ();
        }
		return lockDungeonHistoryDictionary;
	}

    // プレイ履歴を追加.
    public void AddHistory(double createTime , long folkCraftKey , int dungeonID , int level) {
		long createTimeRegist = LocaleTimeInfo.ConvDateTimeToUnixTimeMilliSec(DateTime.Now);

		// The key joins the caller's createTime with the current time in milliseconds; for
		// example, createTime 12 at 5000 ms gives "createTime_12_5000".
		string key = string.Format("createTime_{0}_{1}" , createTime.ToString() , createTimeRegist.ToString());

		if( lockDungeonHistoryDictionary == null) {
			lockDungeonHistoryDictionary = Load ();
			// Adding needs a writable dictionary, so an empty one is created when nothing was
			// stored.
			if( lockDungeonHistoryDictionary == null) {
				lockDungeonHistoryDictionary = new Dictionary<string, LockDungeonHistoryMasterData>();
			}
		}

		// If the same key already exists (same createTime within the same millisecond), the call
		// does nothing: no save and no flag reset.
		if (!lockDungeonHistoryDictionary.ContainsKey (key)) {
			// 存在しない場合は新規に作成する.
			LockDungeonHistoryMasterData history = new LockDungeonHistoryMasterData ();
			history.folkCraftKey = folkCraftKey;
			history.dungeonID = dungeonID;
			history.level = level;

			lockDungeonHistoryDictionary.Add (key, history);

			Save (lockDungeonHistoryDictionary);

			// プレイ履歴追加と同時に、クリエイターの履歴を初プレイ（未プレイの状態）に戻しておく.
			string dungeonSelectedKey = string.Format("Dungeon_Lock_{0}" , dungeonID.ToString("D4"));
			if (LockDungeonData.IsFolkCraftValid (dungeonID)) {
				dungeonSelectedKey += string.Format ("-{0}", PlayerParamsManager.GetInstance ().CreateFolkCraftID (history.folkCraftKey));
			}
			SaveDataManager.GetInstance ().PlayerParams.RemoveDungeonSelected (dungeonSelectedKey);

            // メニューの選択済み判定もリセットしておく
            if (SaveDataManager.GetInstance().PlayerParams.menuSelected.Contains("EVENTDUNGEON".ToString()))
            {
                SaveDataManager.GetInstance().PlayerParams.menuSelected.Remove("EVENTDUNGEON".ToString());
            }
        }
	}

	// プレイ回数更新.
	public void UpdatePlayCount(string key , int playLimit = 1 ) {
		if( lockDungeonHistoryDictionary == null) {
			lockDungeonHistoryDictionary = Load ();
		}

		if (lockDungeonHistoryDictionary != null) {
			if (lockDungeonHistoryDictionary.ContainsKey (key)) {
				// 存在している場合は、プレイ回数を更新.
				LockDungeonHistoryMasterData targetData = lockDungeonHistoryDictionary [key];
				int playedCount = targetData.playCount + 1;
				// Example with playLimit 3: the first two calls raise playCount from 0 to 1 and
				// then 2, and on the third call playedCount reaches 3 and the entry is removed.
				// With the default limit of 1, the first call removes it.
				if (playedCount >= playLimit) {
					// 指定の回数をプレイしてたら、このデータは役目を終えてたので履歴から消す.
					lockDungeonHistoryDictionary.Remove (key);
				} else {
					// The entry is replaced by an incremented copy rather than changed in place.
					LockDungeonHistoryMasterData updatedData = new LockDungeonHistoryMasterData (targetData);
					updatedData.playCount++;
					lockDungeonHistoryDictionary [key] = updatedData;
				}
				
				// Saves whenever the key exists, whether the entry was removed or updated; an
				// unknown key causes no save.
				Save (lockDungeonHistoryDictionary);
			}
		}
	}

	// プレイ履歴をロード.
	Dictionary< string , LockDungeonHistoryMasterData> Load() {
		Dictionary< string , LockDungeonHistoryMasterData> lockDungeonHistory = null;

		Dictionary< string , string> lockDungeonHistoryStrDictionary = SaveDataManager.GetInstance ().LockDungeonHistory;
		// An empty stored dictionary yields null rather than an empty dictionary.
		if (lockDungeonHistoryStrDictionary.Count > 0) {
			lockDungeonHistory = new Dictionary< string , LockDungeonHistoryMasterData>();
			string seplater = "|";
			string[] serializeLockDungeonHistoryArray = new string[]{ seplater };

			foreach (var key in lockDungeonHistoryStrDictionary.Keys) {
				string lockDungeonHistoryStr = lockDungeonHistoryStrDictionary [key].ToString ();
				// Empty fields are dropped by RemoveEmptyEntries, so records with fewer than four
				// non-empty fields are skipped, and a non-numeric field makes Parse throw.
				string[] splitList = lockDungeonHistoryStr.Split (serializeLockDungeonHistoryArray, StringSplitOptions.RemoveEmptyEntries);
				if (splitList != null && splitList.Length >= 4) {
					LockDungeonHistoryMasterData md = new LockDungeonHistoryMasterData ();
					md.folkCraftKey = long.Parse (splitList[0]);
					md.dungeonID = int.Parse (splitList[1]);
					md.level = int.Parse (splitList[2]);
					md.playCount = int.Parse (splitList[3]);
					lockDungeonHistory.Add (key, md);
				}
			}
		}
		return lockDungeonHistory;
	}

	// プレイ履歴のセーブ.
	void Save(Dictionary< string , LockDungeonHistoryMasterData> history) {
		// The string dictionary is rebuilt from scratch, so entries removed from the history also
		// disappear from the save. The field order folkCraftKey|dungeonID|level|playCount must
		// match what Load parses.
		Dictionary< string , string> lockDungeonHistoryStrDictionary = new Dictionary<string, string> ();
		if (history != null && history.Count > 0) {
			foreach (var key in history.Keys) {
				LockDungeonHistoryMasterData md = history [key];
				string str = string.Format ("{0}|{1}|{2}|{3}" ,
					md.folkCraftKey.ToString () , md.dungeonID.ToString () , md.level.ToString() , md.playCount.ToString ());
				lockDungeonHistoryStrDictionary.Add (key, str);
			}
		}

		// 保存.
		SaveDataManager.GetInstance ().LockDungeonHistory = lockDungeonHistoryStrDictionary;
	}

	// 施錠ダンジョン解除数（ショップ解除済みも含む）を取得.
	public int GetUnlockDungeonCount(int dungeonID , int craftNo ) {
		if (lockDungeonHistoryDictionary == null) {
			lockDungeonHistoryDictionary = Load ();
		}

		int count = 0 ;
		if (lockDungeonHistoryDictionary != null && lockDungeonHistoryDictionary.Count > 0) {
			foreach (var history in lockDungeonHistoryDictionary.Values) {
				if ( history.dungeonID == dungeonID) {
					// A negative craftNo counts every entry for the dungeon; zero or more keeps
					// only entries whose folkCraftKey maps to that craft number.
					if (craftNo >= 0) {
						// クリエイター制作の場合は制作Noも判定.
						int curCraftNo = PlayerParamsManager.GetInstance ().CalcFolkCraftNo (history.folkCraftKey);
						if (curCraftNo != craftNo) {
							continue;
						}
					}
					count++;
				}
			}
		}
		return count;
	}
}
