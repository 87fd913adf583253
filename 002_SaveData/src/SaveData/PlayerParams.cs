/*
 * Holds one player's save state (counters, unlock and seen lists, equipment, owned items,
 * per-dungeon records and assorted timers) and converts it to and from a tagged StringData stream.
 * Reset fills the fields with starting values. Read then overwrites only the fields whose tags
 * appear in the stream, and Write emits most tags only when the value is not zero, false, empty or
 * an empty collection, so whatever the object held before Read stands in for anything omitted. A
 * parallel set of unserialized copies of the item state (userItems, equipedItems, kakera,
 * dungeonKeys, eventItems) is refreshed by Reset, Read, BackUpItemInfo and a normal Write, and
 * Write can be told to emit those copies instead of the live values. The remaining methods are
 * small helpers. They add ids to lists without duplicates, remove ids together with their
 * selection entries, key dungeon records by the reference dungeon id from master data, and track
 * daily try counts, cleanup times and event reservation counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SaveData {
	/// <summary>
	/// The class carries Serializable and the fields carry SerializeField, but the persisted format
	/// handled by Read and Write is the StringData stream, where each value is preceded by its eId
	/// number.
	/// </summary>
	[Serializable]
	public class PlayerParams {
		/// <summary>
		/// Key under which the count of spells cast from spell search is kept inside the guide
		/// dictionary. It is not one of the keys Reset puts there;
		/// IncrementCastSpellFromSpellSearchVal adds it on first use, and
		/// GetCastSpellFromSpellSearchVal treats a missing key as 0.
		/// </summary>
		private const string c_strCastSpellNumFromSearchID = "CastSpellNumFromSearch";
		/// <summary>
		/// Key in the guide dictionary for the value handled by GetCastSpellMultiGuideVal and
		/// SetCastSpellMultiGuideVal. It is created by the first Set call, and a missing key reads
		/// as 0.
		/// </summary>
		private const string c_strCastSpellMultiGuideID = "CastSpellMultiGuide";
		[SerializeField]
		protected int	m_nLevel;
		[SerializeField]
		protected int	m_nExp;
		[SerializeField]
		protected int	m_nMaxExp;
		[SerializeField]
		protected int	m_nAp;
		[SerializeField]
		protected int	m_nMaxAp;
		[SerializeField]
		protected int	m_nPrevLevel;
		[SerializeField]
		protected int	m_nPrevExp;
		[SerializeField]
		protected int	m_nPrevMaxExp;
		[SerializeField]
		protected int	m_nPrevAp;
		[SerializeField]
		protected int	m_nPrevMaxAp;
		[SerializeField]
		protected int	m_nRecoveryTime;				// AP回復時間(hour)
		[SerializeField]
		protected int	m_nPakoTime;					// ぱこ回復時間(hour)
		/// <summary>
		/// Reset sets this to 0. CheckCleanupTimeLeftThenInitLastCleanupServerTime consumes any
		/// value of 0 or more and then sets it to -1, so the initialisation runs once per stored
		/// value. Write skips only 0, so the -1 marker is saved.
		/// </summary>
		[SerializeField]
		protected int	m_nCleanupTimeLeft;				// 端数掃除残り時間()
		[SerializeField]
		protected int	m_nRiceBall;					// おにぎり回復数
		[SerializeField]
		protected int	m_nEventKey;					// カギ回復数
		[SerializeField]
		protected int	m_nMaxItems;					// 最大獲得アイテム
		[SerializeField]
		protected int	m_nGp;
		[SerializeField]
		protected int	m_nScore;
		[SerializeField]
		protected int	m_nMaxDamage;					// 最大ダメージ
		[SerializeField]
		protected int	m_nKakera;						// 魔晶石
		[SerializeField]
		protected string m_strIncompleteDungeonID;		// 実際のダンジョンキー。中断データに登録される前提
		[SerializeField]
		protected string m_strIncompleteEvent;			// 途中停止したイベント
		[SerializeField]
		protected string m_strIncompleteLoseBossEvent;  // ボス敗北中のイベント
		[SerializeField]
		protected string m_strCurrentDungeonID; 		// 実際のダンジョンキー
		[SerializeField]
		protected int	m_nCurrentFloor;				// 現在のフロア
		[SerializeField]
		protected int	m_nAddExp;						// ダンジョンリザルトで獲得した経験値
		[SerializeField]
		protected int	m_nIsLevelUp;					// ダンジョンリザルトでレベルアップしたか1:した
		[SerializeField]
		protected int	m_nBadgeCount;					// おすすめページの未閲覧数（デバイス上のADMのバッジ数と同期させる処理を入れてあります）
		[SerializeField]
		protected int	m_nIsFirstDungeonCleared;		// 「はじめてのダンジョン」をクリアしたか1：クリアした
		[SerializeField]
		protected int	m_nLockDungeonInputFailCount;
		[SerializeField]
		protected int	m_nLockDungeonInputFailStartDay;
		[SerializeField]
		protected int	m_nIsTutorialCleared;
		[SerializeField]
		protected int	m_nIsFirstInventrySelected;
		[SerializeField]
		protected int	m_nGameCenterRank;
		[SerializeField]
		protected int	m_nGameCenterScore;
		[SerializeField]
		protected string m_strGameCenterName;
		[SerializeField]
		protected string m_strGameCenterContext;
		[SerializeField]
		protected string m_strSettingBgm;
		[SerializeField]
		protected string m_strSettingSe;
		/// <summary>
		/// The List&lt;string&gt; fields below are used as sets: their update helpers add an id
		/// only when Contains finds it absent, and the remove helpers delete it and also clear the
		/// matching selection list where one exists.
		/// </summary>
		[SerializeField]
		protected List<string> m_strListUnlockDungeons;
		[SerializeField]
		protected List<string> m_strListUnlockAlrelinFunctions;
		[SerializeField]
		protected List<string> m_strListUnlockAlrelinMenus;
		[SerializeField]
		protected List<string> m_strListClearedDungeon;
		[SerializeField]
		protected List<string> m_strListMenuSelected;
		[SerializeField]
		protected List<string> m_strListDungeonSelected;
		[SerializeField]
		protected List<string> m_strListYamadamenuSelected;
		[SerializeField]
		protected List<string> m_strListSpecialDoorSelected;
		[SerializeField]
		protected List<string> m_strListUnlockKingDevilDungeons;
		[SerializeField]
		protected List<string> m_strListUnlockEventDungeons;
		[SerializeField]
		protected List<string> m_strListUnlockShopItems;
		[SerializeField]
		protected List<string> m_strListShopItemPurchased;
		[SerializeField]
		protected List<string> m_strListEquipedItems;
		[SerializeField]
		protected List<string> m_strListSetupEquipments;
		[SerializeField]
		protected string m_strWeapon;
		[SerializeField]
		protected string m_strHelmet;
		[SerializeField]
		protected string m_strArmor;
		[SerializeField]
		protected string m_strShield;
		[SerializeField]
		protected string m_strWeaponActualID; 			// 装備中武器の名前変更を考慮した実際の装備品ID(itemTable)
		[SerializeField]
		protected string m_strHelmetActualID; 			// 装備中兜の名前変更を考慮した実際の装備品ID(itemTable)
		[SerializeField]
		protected string m_strArmorActualID; 			// 装備中鎧の名前変更を考慮した実際の装備品ID(itemTable)
		[SerializeField]
		protected string m_strShieldActualID; 			// 装備中盾の名前変更を考慮した実際の装備品ID(itemTable)
		/// <summary>
		/// Live item store. Write emits it under the userItems tag on every call, even when it is
		/// empty, by delegating to UserItems.Write.
		/// </summary>
		[SerializeField]
		protected UserItems m_oUserItems;
		/// <summary>
		/// Keys are dungeon ids after they are replaced by the master data's referenceDungeonID
		/// when one is set, so variants that point to the same reference dungeon share one reward
		/// list.
		/// </summary>
		[SerializeField]
		protected Dictionary<string, List<string> > m_strListDictUserDungeonsRewards; // [key:dungeonID][val:itemID]
		[SerializeField]
		protected Dictionary<string, List<string> > m_strListDictUserDungeonsBossRewards; // [key:dungeonID][val:itemID] ダンジョンボス(最終フロア)から獲得した武器強化素材の情報
		[SerializeField]
		protected Dictionary<string, int> m_nDictUserDungeonsClearNum; // [key:dungeonID][cn:クリア回数]
		[SerializeField]
		protected List<string> m_strListTutorial;
		/// <summary>
		/// Besides the eleven tutorial-guide flags added by Reset, this dictionary also holds the
		/// two counters named by the constants at the top of the class. Write saves it only while
		/// it has at least one entry.
		/// </summary>
		[SerializeField]
		protected Dictionary<string, int> m_nDictGuide;
		[SerializeField]
		protected Dictionary<string, string> m_strDictDungeonTrophy;
		[SerializeField]
		protected Dictionary<string, int> m_nDictEventDungeonRecord;
		[SerializeField]
		protected Dictionary<string, int> m_nDictDungeonBossExists; // ユーザの一度でも遊んだダンジョンのキーと、ボスが出現かどうかのフラグが格納
		/// <summary>
		/// Unlike the other id lists, updateLockDungeon appends without a duplicate check, so the
		/// same id can appear more than once; removeLockDungeon deletes entries by position.
		/// </summary>
		[SerializeField]
		protected List<string> m_strListLockDungeonList; // ロック・スペシャルダンジョン進捗状況: 復活の書で残骸から誕生したロック・スペシャルダンジョン
		[SerializeField]
		protected Dictionary<string, DungeonInfoItem> m_oDictYamanoteDungeon; // ダンジョン山手線 ユーザの実績
		[SerializeField]
		protected LocalNotification m_oLocalNotification;
		[SerializeField]
		protected int m_nIncompleteDungeonLevel; // 中断データ：ダンジョンLV
		[SerializeField]
		protected long m_nIncompleteDungeonFolkCraftKey; // 中断データ：民芸品のDungeonKey
		[SerializeField]
		protected bool m_bIsApLost; // APロス中？
		[SerializeField]
		protected int m_nLastAp; // ロス前のAP
		[SerializeField]
		protected List<string> m_strListUnlockHaraheriAdventurers;
		[SerializeField]
		protected List<string> m_strListHaraheriAdventurerSelected;
		[SerializeField]
		protected Dictionary<string, int> m_nDictHaraheriAdventurerLevel;
		[SerializeField]
		protected List<string> m_strListHaraheriAdventurerWanings;

		// 合体強化機能
		protected UserItems m_oUserItems0;
		/// <summary>
		/// Item-state copies with no SerializeField: m_oUserItems0 (above), this list and
		/// m_nKakera0 below, plus m_nDictDungeonKeys0 and m_nDictEventItems0 further down. Reset,
		/// Read, BackUpItemInfo and Write(sd, false) set them from the live values, and Write(sd,
		/// true) saves them in place of the live values.
		/// </summary>
		protected List<string> m_strListEquipedItems0;
		/// <summary>
		/// Copy of kakera taken at the last Reset, Read of the kakera tag, BackUpItemInfo or normal
		/// Write; Write(sd, true) saves this number instead of kakera.
		/// </summary>
		protected int m_nKakera0;
		[SerializeField]
		protected List<string> m_strListSetEquipHistory; // セットエフェクト獲得確認用
		[SerializeField]
		protected List<string> m_strListSetEquipChecked; // セットエフェクト獲得確認完了
		[SerializeField]
		protected List<string> m_strListDonePresentItemSpellIds; // 入手したことのある合成済み強化素材のスペルID
		[SerializeField]
		protected List<string> m_strListDonePresentDungeonSpellIds; // 達人の儀クリアで報酬が出たことのある合成済みダンジョンスペルのスペルID
		[SerializeField]
		protected List<string> m_strListDoneEventItemIds; // 入手したことのあるイベントアイテムのID
		[SerializeField]
		protected List<string> m_strListDoneReportDungeonIds; // 日誌ボーナス獲得用
		[SerializeField]
		protected string m_strIncompleteActualDungeonID; // 中断データに登録される、ユーザー独自の新規民芸品ID
		[SerializeField]
		protected int m_nHikkoshiTryCount; // 引越し：試行回数
		[SerializeField]
		protected int m_nHikkoshiBlockStartDay; // 引越し：制限開始日
		/// <summary>
		/// Filled by updateRandomseedForLua during Reset and replaced on each call to it. Its range
		/// is 0 to 999999 for a non-negative millisecond count.
		/// </summary>
		[SerializeField]
		protected int m_nRandomseedForLua; // ランダムシード (生成の度に上書き保存 ※Unity乱数・LUA乱数で同じシードを使いたい場合はここの値を参照)
		[SerializeField]
		protected List<string> m_strListActiveReplaceDungeonInfos; // 置換ダンジョン発生情報 ("ダンジョンチェンジイベントKey + フィルタリングKey" の組合せ)
		[SerializeField]
		protected bool m_bIsMaroyakaGoki;
		/// <summary>
		/// Volumes are stored as an int equal to round(volume × 100) + 5 and converted back by the
		/// seVolume and bgmVolume properties. The +5 offset keeps any volume of 0.0 or more from
		/// being stored as 0, so Write's nonzero check still saves a muted setting.
		/// </summary>
		[SerializeField]
		protected int m_nSeVolume;
		[SerializeField]
		protected int m_nBgmVolume;
		[SerializeField]
		protected bool m_bIsAutoEventSkip;
		[SerializeField]
		protected List<string> m_strListDoneBonusItemIds; // 強化素材フィーバー期間中にボーナスが発生したことのある消滅スペルのスペルID
		[SerializeField]
		protected List<string> m_strListDoneBonusDungeonIds; // ダンジョンフィーバー期間中にボーナスが発生したことのある消滅スペルのスペルID
		[SerializeField]
		protected List<string> m_strListActiveLimitedDungeonEventInfos; // LimitedDungeonEvent ダンジョン発生情報 ("アクティブ化イベントkey + 復活の書ID" の組合せ)
		[SerializeField]
		protected List<string> m_strListFinishReplaceDungeonInfos; // 置き換え済みのダンジョンID
		[SerializeField]
		protected string m_strReservedBgNameForReward; // 報酬表示で使用する背景画像の予約情報
		/// <summary>
		/// Live counts that are mirrored into m_nDictDungeonKeys0 whenever the item backup is
		/// refreshed.
		/// </summary>
		[SerializeField]
		protected Dictionary<string, int> m_nDictDungeonKeys; // ダンジョン呪文の入手状況
		/// <summary>
		/// Backup of m_nDictDungeonKeys. It is always a separate Dictionary instance holding the
		/// same entries at the time of copying, so later changes to the live counts do not reach
		/// it.
		/// </summary>
		protected Dictionary<string, int> m_nDictDungeonKeys0;
		[SerializeField]
		protected long m_nLastTweetPresentUnixTime; // ひきよせの羅針盤最終取得時間
		[SerializeField]
		protected int m_nTweetPresentReceiveCount; // ひきよせの羅針盤取得回数
		[SerializeField]
		protected Dictionary<string, int> m_nDictEventItems; // イベントアイテム入手状況
		/// <summary>
		/// Backup of m_nDictEventItems, refreshed and used under the same rules as
		/// m_nDictDungeonKeys0.
		/// </summary>
		protected Dictionary<string, int> m_nDictEventItems0;
		[SerializeField]
		protected List<string> m_strListTweetsAlreadyLockDungeons; // ひきよせの羅針盤から引き寄せたことのあるホットダンジョンのスペルID
		[SerializeField]
		protected Dictionary<string, string> m_strDictHaraheriAdventurerLastSelectTime; // げんき花の最終更新時間[key][time]
		[SerializeField]
		protected Dictionary<string, string> m_strDictNoticeEventExecTime; // お知らせダイアログ最終実行時間[key][time]
		/// <summary>
		/// Paired with m_nDictAddShopItemEventCompleteCount by purchase id. The outstanding count
		/// for an id is this value minus the complete count, with a missing key read as 0.
		/// </summary>
		[SerializeField]
		protected Dictionary<string, int> m_nDictAddShopItemEventCount; // 言えから取得できる消耗品を買ったときのイベント実行予約回数
		[SerializeField]
		protected Dictionary<string, int> m_nDictAddShopItemEventCompleteCount; // 言えから取得できる消耗品を買ったときのイベント実行完了回数
		[SerializeField]
		protected bool m_bIsResetMaterialLockStatus; // 困ったときのキャンペーンで強化素材がロックされることがあるバグで一度努力状態を解除したか
		/// <summary>
		/// A value of 0 or less means no cleanup time has been recorded; GetTimeFromLastCleanup
		/// then reports 0 elapsed seconds.
		/// </summary>
		[SerializeField]
		protected long m_nLastCleanupServerTime; // 最後に端数掃除したサーバー時間
		/// <summary>
		/// Filled by SetReplaceDungeonStartTime with the server time; GetReplaceDungeonStartTime
		/// returns 0 for keys not present.
		/// </summary>
		[SerializeField]
		protected Dictionary<string, long> m_nDictReplaceDungeonPlayStartTime; // 置き換えダンジョンの攻略時間 [key]info,[val]unixTime
		[SerializeField]
		protected string m_strIncompleteLockDungeonKey; // 中断データ：ロック・スペシャルダンジョンキー
		[SerializeField]
		protected Dictionary<string, RewardItemBoxTableInfo> m_oDictRewardItemBoxTableInfo; // 宝箱・モンスターボックス報酬情報
		[SerializeField]
		protected Dictionary<string, RewardTreasureBoxTableInfo> m_oDictRewardTreasureBoxTableInfo; // 言えから輸送される宝箱（キャンペーン等）報酬情報
		[SerializeField]
		protected int m_nLastReceiveMatchEquipmentRewardCount; // 装備品マッチング報酬を最後に受け取った時の払底数
		[SerializeField]
		protected List<string> m_strListItemShopContentsIDs; // アイテムショップコンテンツ情報(ラインナップ情報)
		[SerializeField]
		protected bool m_bIsInitItemShopContentsIDs; // アイテムショップコンテンツ情報(ラインナップ情報)についてinitialがtrueのものを一度初期化したか
		[SerializeField]
		protected List<string> m_strListItemShopContentsSelected; // 現在のアイテムショップコンテンツ情報
		[SerializeField]
		protected Dictionary<string, int> m_nDictInventorySortIndexInfos; // インベントリのソート順情報 [key]ソートのカテゴリ(InventorySortData.sortID|InventoryDrawItemCategoryData.categoryID), [val]index
		/// <summary>
		/// Although marked Obsolete, this dictionary is still created by Reset, read from its own
		/// tag and written back when non-empty, so older saves keep their data.
		/// </summary>
		[Obsolete("m_strDictthiefSatoInfos2 を使用して下さい")]
		[SerializeField]
		protected Dictionary<string, string> m_strDictthiefSatoInfos; // 追い剥ぎ里イベント管理 [key]境界モンスターのキー, [val]ドロップ済みの強化素材Id
		/// <summary>
		/// For each key, the list position i holds the item dropped on occurrence i + 1.
		/// AddThiefSatoItem overwrites a position or appends, and ResetThiefSatoItem clears the
		/// whole dictionary.
		/// </summary>
		[SerializeField]
		protected Dictionary<string, List<string> > m_strDictthiefSatoInfos2; // 追い剥ぎ里イベント管理 [key]境界モンスターのキー, [val]1回目から順番にドロップ済みの強化素材Id
		[SerializeField]
		protected List<string> m_strListThiehSatoOriginItemHistory; // 追い剥ぎ里イベント管理 [val]ドロップ済みの強化素材Id リセット用リスト
		[SerializeField]
		protected List<string> m_strListUnlockJalnotorMusicIDs; // アンロック済みのボーズ楽曲ID
		[SerializeField]
		protected List<string> m_strListJalnotorMusicPlayList; // ボーズ楽曲再生リスト
		/// <summary>
		/// Reset sets -1, and Write emits it unconditionally, so both -1 and index 0 survive a save
		/// and load.
		/// </summary>
		[SerializeField]
		protected int m_nCurrentPlayJalnotorMusicIndex; // 現在再生中のボーズ楽曲のインデックス (無効値は -1)
		[SerializeField]
		protected List<string> m_strListPlayedBGMList; // 使用済みの BGMList (循環再生用に使う)
		[SerializeField]
		protected string m_strCurrentPlayJalnotorMusicID; // 現在再生中のボーズ楽曲のID
		[SerializeField]
		protected List<string> m_strListUnlockJalnotorMusicIDSelected; // 閲覧済みアンロックボーズ楽曲情報
		[SerializeField]
		protected List<string> m_strListOnceDropItemGetMonsterIDList; // [val]1回のみのアイテムドロップを獲得したことのあるモンスターID
		[SerializeField]
		protected Dictionary<string,bool> m_bDictHaraheriInitialDiscountFlags; // げんきの割引発動フラグ情報保持用(はらへり冒険者が選ばれたタイミングで取得し、買物を続けている限りは変更しない)
		[SerializeField]
		protected Dictionary<string,int> m_nDictHaraheriConfirmedBonusCounts; // げんきの確定ボーナス数を保持する用(はらへり冒険者が選ばれたタイミングで取得し、買物を続けている限りは変更しない)
		[SerializeField]
		protected Dictionary<string, List<string> > m_strListDictHaraheriBonusResetKeys; // げんきダンジョン発動済みのダンジョンKey
		[SerializeField]
		protected Dictionary<string, long> m_nDictLastTweetPresentUnixTimeInfo; // ひきよせの羅針盤最終取得時間 ウィンドウ別取得時刻保持用 "initialData|reserveData"

		/// <summary>
		/// A fresh player starts with only the Reset defaults.
		/// </summary>
		public PlayerParams() {
			Reset();
		}

		/// <summary>
		/// Reset runs first so that every collection exists and every field the stream omits keeps
		/// its starting value; Read then replaces only what the stream contains and reads
		/// localNotification into the object Reset created.
		/// </summary>
		public PlayerParams(StringData sd) {
			Reset();
			Read(sd);
		}

		public int level { get { return m_nLevel; } set { m_nLevel = value; } }
		public int exp { get { return m_nExp; } set { m_nExp = value; } }
		public int maxExp { get { return m_nMaxExp; } set { m_nMaxExp = value; } }
		public int ap { get { return m_nAp; } set { m_nAp = value; } }
		public int maxAp { get { return m_nMaxAp; } set { m_nMaxAp = value; } }
		public int prevLevel { get { return m_nPrevLevel; } set { m_nPrevLevel = value; } }
		public int prevExp { get { return m_nPrevExp; } set { m_nPrevExp = value; } }
		public int prevMaxExp { get { return m_nPrevMaxExp; } set { m_nPrevMaxExp = value; } }
		public int prevAp { get { return m_nPrevAp; } set { m_nPrevAp = value; } }
		public int prevMaxAp { get { return m_nPrevMaxAp; } set { m_nPrevMaxAp = value; } }
		public int recoveryTime { get { return m_nRecoveryTime; } set { m_nRecoveryTime = value; } }
		public int pakoTime { get { return m_nPakoTime; } set { m_nPakoTime = value; } }
		/// <summary>
		/// Protected, so outside code reaches this value only through
		/// CheckCleanupTimeLeftThenInitLastCleanupServerTime.
		/// </summary>
		protected int cleanupTimeLeft { get { return m_nCleanupTimeLeft; } set { m_nCleanupTimeLeft = value; } }
		public int riceBall { get { return m_nRiceBall; } set { m_nRiceBall = value; } }
		public int eventKey { get { return m_nEventKey; } set { m_nEventKey = value; } }
		public int maxItems { get { return m_nMaxItems; } set { m_nMaxItems = value; } }
		public int gp { get { return m_nGp; } set { m_nGp = value; } }
		public int score { get { return m_nScore; } set { m_nScore = value; } }
		public int maxDamage { get { return m_nMaxDamage; } set { m_nMaxDamage = value; } }
		public int kakera { get { return m_nKakera; } set { m_nKakera = value; } }
		public string incompleteDungeonID { get { return m_strIncompleteDungeonID; } set { m_strIncompleteDungeonID = value; } }
		public string incompleteEvent { get { return m_strIncompleteEvent; } set { m_strIncompleteEvent = value; } }
		public string incompleteLoseBossEvent { get { return m_strIncompleteLoseBossEvent; } set { m_strIncompleteLoseBossEvent = value; } }
		public string currentDungeonID { get { return m_strCurrentDungeonID; } set { m_strCurrentDungeonID = value; } }
		public int currentFloor { get { return m_nCurrentFloor; } set { m_nCurrentFloor = value; } }
		public int addExp { get { return m_nAddExp; } set { m_nAddExp = value; } }
		public int isLevelUp { get { return m_nIsLevelUp; } set { m_nIsLevelUp = value; } }
		public int badgeCount { get { return m_nBadgeCount; } set { m_nBadgeCount = value; } }
		public int isFirstDungeonCleared { get { return m_nIsFirstDungeonCleared; } set { m_nIsFirstDungeonCleared = value; } }
		public int lockDungeonInputFailCount { get { return m_nLockDungeonInputFailCount; } set { m_nLockDungeonInputFailCount = value; } }
		public int lockDungeonInputFailStartDay { get { return m_nLockDungeonInputFailStartDay; } set { m_nLockDungeonInputFailStartDay = value; } }
		public int isTutorialCleared { get { return m_nIsTutorialCleared; } set { m_nIsTutorialCleared = value; } }
		public int isFirstInventrySelected { get { return m_nIsFirstInventrySelected; } set { m_nIsFirstInventrySelected = value; } }
		public int gameCenterRank { get { return m_nGameCenterRank; } set { m_nGameCenterRank = value; } }
		public int gameCenterScore { get { return m_nGameCenterScore; } set { m_nGameCenterScore = value; } }
		public string gameCenterName { get { return m_strGameCenterName; } set { m_strGameCenterName = value; } }
		public string gameCenterContext { get { return m_strGameCenterContext; } set { m_strGameCenterContext = value; } }
		public string settingBgm { get { return m_strSettingBgm; } set { m_strSettingBgm = value; } }
		public string settingSe { get { return m_strSettingSe; } set { m_strSettingSe = value; } }
		public List<string> unlockDungeons { get { return m_strListUnlockDungeons; } set { m_strListUnlockDungeons = value; } }
		public List<string> unlockAlrelinFunctions { get { return m_strListUnlockAlrelinFunctions; } set { m_strListUnlockAlrelinFunctions = value; } }
		public List<string> unlockAlrelinMenus { get { return m_strListUnlockAlrelinMenus; } set { m_strListUnlockAlrelinMenus = value; } }
		public List<string> clearedDungeon { get { return m_strListClearedDungeon; } set { m_strListClearedDungeon = value; } }
		public List<string> menuSelected { get { return m_strListMenuSelected; } set { m_strListMenuSelected = value; } }
		public List<string> dungeonSelected { get { return m_strListDungeonSelected; } set { m_strListDungeonSelected = value; } }
		public List<string> yamadamenuSelected { get { return m_strListYamadamenuSelected; } set { m_strListYamadamenuSelected = value; } }
		public List<string> specialDoorSelected { get { return m_strListSpecialDoorSelected; } set { m_strListSpecialDoorSelected = value; } }
		public List<string> unlockKingDevilDungeons { get { return m_strListUnlockKingDevilDungeons; } set { m_strListUnlockKingDevilDungeons = value; } }
		public List<string> unlockEventDungeons { get { return m_strListUnlockEventDungeons; } set { m_strListUnlockEventDungeons = value; } }
		public List<string> unlockShopItems { get { return m_strListUnlockShopItems; } set { m_strListUnlockShopItems = value; } }
		public List<string> shopItemPurchased { get { return m_strListShopItemPurchased; } set { m_strListShopItemPurchased = value; } }
		public List<string> equipedItems { get { return m_strListEquipedItems; } set { m_strListEquipedItems = value; } }
		public List<string> setupEquipments { get { return m_strListSetupEquipments; } set { m_strListSetupEquipments = value; } }
		public string weapon { get { return m_strWeapon; } set { m_strWeapon = value; } }
		public string helmet { get { return m_strHelmet; } set { m_strHelmet = value; } }
		public string armor { get { return m_strArmor; } set { m_strArmor = value; } }
		public string shield { get { return m_strShield; } set { m_strShield = value; } }
		public string weaponActualID { get { return m_strWeaponActualID; } set { m_strWeaponActualID = value; } }
		public string helmetActualID { get { return m_strHelmetActualID; } set { m_strHelmetActualID = value; } }
		public string armorActualID { get { return m_strArmorActualID; } set { m_strArmorActualID = value; } }
		public string shieldActualID { get { return m_strShieldActualID; } set { m_strShieldActualID = value; } }
		public UserItems userItems { get { return m_oUserItems; } set { m_oUserItems = value; } }
		public Dictionary<string, List<string> > userDungeonsRewards { get { return m_strListDictUserDungeonsRewards; } set { m_strListDictUserDungeonsRewards = value; } }
		public Dictionary<string, List<string> > userDungeonsBossRewards { get { return m_strListDictUserDungeonsBossRewards; } set { m_strListDictUserDungeonsBossRewards = value; } }
		public Dictionary<string, int> userDungeonsClearNum { get { return m_nDictUserDungeonsClearNum; } set { m_nDictUserDungeonsClearNum = value; } }
		public List<string> tutorial { get { return m_strListTutorial; } set { m_strListTutorial = value; } }
		public Dictionary<string, int> guide { get { return m_nDictGuide; } set { m_nDictGuide = value; } }
		public Dictionary<string,string> dungeonTrophy { get { return m_strDictDungeonTrophy; } set { m_strDictDungeonTrophy = value; } }
		public Dictionary<string,int> eventDungeonRecord { get { return m_nDictEventDungeonRecord; } set { m_nDictEventDungeonRecord = value; } }
		public Dictionary<string, int> dungeonBossExists { get { return m_nDictDungeonBossExists; } set { m_nDictDungeonBossExists = value; } }
		public List<string> lockDungeonList { get { return m_strListLockDungeonList; } set { m_strListLockDungeonList = value; } }
		public Dictionary<string, DungeonInfoItem> yamanoteDungeon { get { return m_oDictYamanoteDungeon; } set { m_oDictYamanoteDungeon = value; } }
		public LocalNotification localNotification { get { return m_oLocalNotification; } set { m_oLocalNotification = value; } }
		public int incompleteDungeonLevel { get { return m_nIncompleteDungeonLevel; } set { m_nIncompleteDungeonLevel = value; } }
		public long incompleteDungeonFolkCraftKey { get { return m_nIncompleteDungeonFolkCraftKey; } set { m_nIncompleteDungeonFolkCraftKey = value; } }
		public bool isApLost { get { return m_bIsApLost; } set { m_bIsApLost = value; } }
		public int lastAp { get { return m_nLastAp; } set { m_nLastAp = value; } }
		public List<string> unlockHaraheriAdventurers { get { return m_strListUnlockHaraheriAdventurers; } set { m_strListUnlockHaraheriAdventurers = value; } }
		public List<string> haraheriAdventurerSelected { get { return m_strListHaraheriAdventurerSelected; } set { m_strListHaraheriAdventurerSelected = value; } }
		public Dictionary<string, int> haraheriAdventurerLevels { get { return m_nDictHaraheriAdventurerLevel; } set { m_nDictHaraheriAdventurerLevel = value; } }
		public List<string> haraheriAdventurerWarnings { get { return m_strListHaraheriAdventurerWanings; } set { m_strListHaraheriAdventurerWanings = value; } }
		public List<string> setEquipHistory { get { return m_strListSetEquipHistory; } set { m_strListSetEquipHistory = value; } }
		public List<string> setEquipChecked { get { return m_strListSetEquipChecked; } set { m_strListSetEquipChecked = value; } }
		public List<string> donePresentItemSpellIds { get { return m_strListDonePresentItemSpellIds; } set { m_strListDonePresentItemSpellIds = value; } }
		public List<string> donePresentDungeonSpellIds { get { return m_strListDonePresentDungeonSpellIds; } set { m_strListDonePresentDungeonSpellIds = value; } }
		public List<string> doneEventItemIds { get { return m_strListDoneEventItemIds; } set { m_strListDoneEventItemIds = value; } }
		public List<string> doneReportDungeonIds { get { return m_strListDoneReportDungeonIds; } set { m_strListDoneReportDungeonIds = value; } }
		public string incompleteActualDungeonID { get { return m_strIncompleteActualDungeonID; } set { m_strIncompleteActualDungeonID = value; } }
		public int hikkoshiTryCount { get { return m_nHikkoshiTryCount; } set { m_nHikkoshiTryCount = value; } }
		public int hikkoshiBlockStartDay { get { return m_nHikkoshiBlockStartDay; } set { m_nHikkoshiBlockStartDay = value; } }
		public int randomseedForLua { get { return m_nRandomseedForLua; } set { m_nRandomseedForLua = value; } }
		public List<string> activeReplaceDungeonInfos { get { return m_strListActiveReplaceDungeonInfos; } set { m_strListActiveReplaceDungeonInfos = value; } }
		public bool isMaroyakaGoki { get { return m_bIsMaroyakaGoki; } set { m_bIsMaroyakaGoki = value; } }

		/// <summary>
		/// Converts between the stored offset int and a float volume. Setting 0.5 stores round(50)
		/// + 5 = 55, and reading 55 returns (55 - 5) / 100 = 0.5. The Reset value of 100 reads back
		/// as 0.95.
		/// </summary>
		public float bgmVolume { get { float ret = (m_nBgmVolume - 5) / 100.0f; return ret; } set { float tmp = value * 100.0f; m_nBgmVolume = Mathf.RoundToInt(tmp) + 5; } }
		/// <summary>
		/// Same mapping as bgmVolume: setting 0 stores 5 and reads back as 0.0, and setting 1.0
		/// stores 105.
		/// </summary>
		public float seVolume { get { float ret = (m_nSeVolume - 5) / 100.0f; return ret; } set { float tmp = value * 100.0f; m_nSeVolume = Mathf.RoundToInt(tmp) + 5; } }

		public bool isAutoEventSkip { get { return m_bIsAutoEventSkip; } set { m_bIsAutoEventSkip = value; } }
		public List<string> doneBonusItemIds { get { return m_strListDoneBonusItemIds; } set { m_strListDoneBonusItemIds = value; } }
		public List<string> doneBonusDungeonIds { get { return m_strListDoneBonusDungeonIds; } set { m_strListDoneBonusDungeonIds = value; } }
		public List<string> activeLimitedDungeonEventInfos { get { return m_strListActiveLimitedDungeonEventInfos; } set { m_strListActiveLimitedDungeonEventInfos = value; } }
		public List<string> finishReplaceDungeonInfos { get { return m_strListFinishReplaceDungeonInfos; } set { m_strListFinishReplaceDungeonInfos = value; } }
		public string reservedBgNameForReward { get { return m_strReservedBgNameForReward; } set { m_strReservedBgNameForReward = value; } }
		public Dictionary<string, int> dungeonKeys { get { return m_nDictDungeonKeys; } set { m_nDictDungeonKeys = value; } }
		public long lastTweetPresentUnixTime { get { return m_nLastTweetPresentUnixTime; } set { m_nLastTweetPresentUnixTime = value; } }
		public int tweetPresentReceiveCount { get { return m_nTweetPresentReceiveCount; } set { m_nTweetPresentReceiveCount = value; } }
		public Dictionary<string, int> eventItems { get { return m_nDictEventItems; } set { m_nDictEventItems = value; } }
		public List<string> tweetsAlreadyLockDungeons { get { return m_strListTweetsAlreadyLockDungeons; } set { m_strListTweetsAlreadyLockDungeons = value; } }
		public Dictionary<string, string> haraheriAdventurerLastSelectTime { get { return m_strDictHaraheriAdventurerLastSelectTime; } set { m_strDictHaraheriAdventurerLastSelectTime = value; } }
		public Dictionary<string, string> noticeEventExecTime { get { return m_strDictNoticeEventExecTime; } set { m_strDictNoticeEventExecTime = value; } }
		public Dictionary<string, int> addShopItemEventCount { get { return m_nDictAddShopItemEventCount; } set { m_nDictAddShopItemEventCount = value; } }
		public Dictionary<string, int> addShopItemEventCompleteCount { get { return m_nDictAddShopItemEventCompleteCount; } set { m_nDictAddShopItemEventCompleteCount = value; } }
		public bool isResetMaterialLockStatus { get { return m_bIsResetMaterialLockStatus; } set { m_bIsResetMaterialLockStatus = value; } }
		public long lastCleanupServerTime { get { return m_nLastCleanupServerTime; } set { m_nLastCleanupServerTime = value; } }
		public string incompleteLockDungeonKey { get { return m_strIncompleteLockDungeonKey; } set { m_strIncompleteLockDungeonKey = value; } }
		public Dictionary<string, RewardItemBoxTableInfo> rewardItemBoxTableInfoDictionary { get { return m_oDictRewardItemBoxTableInfo; } set { m_oDictRewardItemBoxTableInfo = value; } }
		public Dictionary<string, RewardTreasureBoxTableInfo> rewardTreasureBoxTableInfoDictionary { get { return m_oDictRewardTreasureBoxTableInfo; } set { m_oDictRewardTreasureBoxTableInfo = value; } }
		public int lastReceiveMatchEquipmentRewardCount { get { return m_nLastReceiveMatchEquipmentRewardCount; } set { m_nLastReceiveMatchEquipmentRewardCount = value; } }
		public List<string> itemShopContentsIDs { get { return m_strListItemShopContentsIDs; } set { m_strListItemShopContentsIDs = value; } }
		public bool isInitItemShopContentsIDs { get { return m_bIsInitItemShopContentsIDs; } set { m_bIsInitItemShopContentsIDs = value; } }
		public List<string> itemShopContentsSelected { get { return m_strListItemShopContentsSelected; } set { m_strListItemShopContentsSelected = value; } }
		public Dictionary<string, int> inventorySortIndexInfos { get { return m_nDictInventorySortIndexInfos; } set { m_nDictInventorySortIndexInfos = value; } }
		/// <summary>
		/// Getter only: callers can change the returned dictionary's contents but cannot replace
		/// the instance, which only Reset and Read assign.
		/// </summary>
		public Dictionary<string, List<string>> thiefSatoInfos2 { get { return m_strDictthiefSatoInfos2; } }
		public List<string> thiehSatoOriginItemHistory { get { return m_strListThiehSatoOriginItemHistory; } set { m_strListThiehSatoOriginItemHistory = value; } }
		public List<string> unlockJalnotorMusicIDs { get { return m_strListUnlockJalnotorMusicIDs; } set { m_strListUnlockJalnotorMusicIDs = value; } }
		public List<string> jalnotorMusicPlayList { get { return m_strListJalnotorMusicPlayList; } set { m_strListJalnotorMusicPlayList = value; } }
		public int currentPlayJalnotorMusicIndex { get { return m_nCurrentPlayJalnotorMusicIndex; } set { m_nCurrentPlayJalnotorMusicIndex = value; } }
		public List<string> playedBGMList { get { return m_strListPlayedBGMList; } set { m_strListPlayedBGMList = value; } }
		public string currentPlayJalnotorMusicID { get { return m_strCurrentPlayJalnotorMusicID; } set { m_strCurrentPlayJalnotorMusicID = value; } }
		public List<string> unlockJalnotorMusicIDSelected { get { return m_strListUnlockJalnotorMusicIDSelected; } set { m_strListUnlockJalnotorMusicIDSelected = value; } }
		public List<string> onceDropItemGetMonsterIDList { get { return m_strListOnceDropItemGetMonsterIDList; } set { m_strListOnceDropItemGetMonsterIDList = value; } }
		public Dictionary<string, bool> haraheriInitialDiscountFlags { get { return m_bDictHaraheriInitialDiscountFlags; } set { m_bDictHaraheriInitialDiscountFlags = value; } }
		public Dictionary<string, int> haraheriConfirmedBonusCounts { get { return m_nDictHaraheriConfirmedBonusCounts; } set { m_nDictHaraheriConfirmedBonusCounts = value; } }
		public Dictionary<string, List<string>> haraheriBonusResetKeys { get { return m_strListDictHaraheriBonusResetKeys; } set { m_strListDictHaraheriBonusResetKeys = value; } }
		public Dictionary<string,long> lastTweetPresentUnixTimeInfo { get { return m_nDictLastTweetPresentUnixTimeInfo; } set { m_nDictLastTweetPresentUnixTimeInfo = value; } }

		/// <summary>
		/// Each member's number is what Write puts before a value and what Read casts back, so the
		/// order is the save format. Members may only be appended before max. The entries marked
		/// with leading underscores are kept so that every later member keeps its number, and so
		/// that Read can still consume their old values.
		/// </summary>
		protected enum eId {
			/// <summary>
			/// Set to -1 so that level starts at 0 and the following members number upward from
			/// there.
			/// </summary>
			invalid = -1,

			level,
			exp,
			maxExp,
			ap,
			maxAp,
			prevLevel,
			prevExp,
			prevMaxExp,
			prevAp,
			prevMaxAp,
			recoveryTime,
			pakoTime,
			cleanupTimeLeft,
			riceBall,
			eventKey,
			maxItems,
			gp,
			score,
			maxDamage,
			kakera,
			incompleteDungeonID,
			incompleteEvent,
			incompleteLoseBossEvent,
			currentDungeonID,
			currentFloor,
			addExp,
			isLevelUp,
			/// <summary>
			/// Retired tags like this one are never written. Read still consumes their values with
			/// the type they used to have and drops them, which keeps the stream position aligned
			/// for the tags that follow.
			/// </summary>
			_____unixtime, // 廃止
			badgeCount,
			isFirstDungeonCleared,
			_____isShowAgreement, // 廃止
			_____downloadFraudUserListDate, // 廃止
			_____downloadSupportUserListDate, // 廃止
			lockDungeonInputFailCount,
			lockDungeonInputFailStartDay,
			isTutorialCleared,
			isFirstInventrySelected,
			gameCenterRank,
			gameCenterScore,
			gameCenterName,
			gameCenterContext,
			settingBgm,
			settingSe,
			unlockDungeons,
			unlockAlrelinFunctions,
			unlockAlrelinMenus,
			clearedDungeon,
			menuSelected,
			dungeonSelected,
			yamadamenuSelected,
			unlockKingDevilDungeons,
			unlockEventDungeons,
			unlockShopItems,
			shopItemPurchased,
			equipedItems,
			_____additionalEventItems, // 廃止
			setupEquipments,
			weapon,
			helmet,
			armor,
			shield,
			weaponActualID,
			helmetActualID,
			armorActualID,
			shieldActualID,
			userItems,
			userDungeonsRewards,
			userDungeonsBossRewards,
			userDungeonsClearNum,
			tutorial,
			guide,
			dungeonTrophy,
			eventDungeonRecord,
			dungeonBossExists,
			lockDungeonList,
			yamanoteDungeon,
			localNotification,
			incompleteDungeonLevel,
			incompleteDungeonFolkCraftKey,
			_____downloadLuaFileListDate, // 廃止
			_____DownloadLuaFileDate, // 廃止
			_____updateEventAnnouncementDate, // 廃止
			_____downloadEventItemInfoDate, // 廃止
			_____updateLockDungeonInfoDate, // 廃止
			_____updateSpecialDungeonInfoDate, // 廃止
			_____userID,
			isApLost,
			lastAp,
			_____updateAssetBundleFileListDate, // 廃止
			_____updateAssetBundleFileDate, // 廃止
			unlockHaraheriAdventurers,
			haraheriAdventurerSelected,
			_____incompleteHaraheriAdventurerID, // 廃止
			_____updateShopItemsDate, // 廃止
			haraheriAdventurerLevels,
			haraheriAdventurerWarnings,
			setEquipHistory,
			setEquipChecked,
			specialDoorSelected,
			donePresentItemSpellIds,
			donePresentDungeonSpellIds,
			doneEventItemIds,
			doneReportDungeonIds,
			incompleteActualDungeonID,
			hikkoshiTryCount,
			hikkoshiBlockStartDay,
			randomseedForLua,
			activeReplaceDungeonInfos,
			isMaroyakaGoki,
			seVolume,
			bgmVolume,
			isAutoEventSkip,
			doneBonusItemIds,
			doneBonusDungeonIds,
			activeLimitedDungeonEventInfos,
			finishReplaceDungeonInfos,
			reservedBgNameForReward,
			dungeonKeys,
			lastTweetPresentUnixTime,
			tweetPresentReceiveCount,
			eventItems,
			tweetsAlreadyLockDungeons,
			haraheriAdventurerLastSelectTime,
			noticeEventExecTime,
			addShopItemEventCount,
			addShopItemEventCompleteCount,
			isResetMaterialLockStatus,
			lastCleanupServerTime,
			replaceDungeonPlayStartTime,
			incompleteLockDungeonKey,
			rewardItemBoxTableInfoDictionary,
			rewardTreasureBoxTableInfoDictionary,
			lastReceiveMatchEquipmentRewardCount,
			itemShopContentsIDs,
			isInitItemShopContentsIDs,
			itemShopContentsSelected,
			inventorySortIndexInfos,
			thiefSatoInfos,
			thiefSatoInfos2,
			thiehSatoOriginItemHistory,
			unlockJalnotorMusicIDs,
			jalnotorMusicPlayList,
			currentPlayJalnotorMusicIndex,
			playedBGMList,
			currentPlayJalnotorMusicID,
			unlockJalnotorMusicIDSelected,
			onceDropItemGetMonsterIDList,
			haraheriInitialDiscountFlags,
			haraheriConfirmedBonusCounts,
			haraheriBonusResetKeys,
			lastTweetPresentUnixTimeInfo,
			/// <summary>
			/// One past the last real tag; Read has no case for it.
			/// </summary>
			max,
		}

		/// <summary>
		/// Sets the fields to starting values, creates every collection (Read and Write call Count
		/// and Contains on them without null checks), and seeds the default unlocks, starting
		/// equipment, tutorial queue and guide flags. It also refreshes each item backup copy.
		/// </summary>
		public void Reset() {

			level = 1;
			exp = 0;
			maxExp = 30;
			ap = 5;
			maxAp = 5;
			prevLevel = 0;
			prevExp = 0;
			prevMaxExp = 0;
			prevAp = 0;
			prevMaxAp = 0;
			recoveryTime = 0;
			pakoTime = 0;
			cleanupTimeLeft = 0;
			riceBall = 0;
			eventKey = 0;
			maxItems = 30;
			gp = 100;
			score = 0;
			maxDamage = 0;
			kakera = 0;
			// Keeps the kakera backup equal to the live value after a reset.
			m_nKakera0 = this.kakera;
			incompleteDungeonID = string.Empty;
			incompleteEvent = string.Empty;
			incompleteLoseBossEvent = string.Empty;
			currentDungeonID = string.Empty;
			currentFloor = 0;
			addExp = 0;
			isLevelUp = 0;
			badgeCount = 0;
			isFirstDungeonCleared = 0;
			lockDungeonInputFailCount = 0;
			lockDungeonInputFailStartDay = 0;
			isTutorialCleared = 0;
			isFirstInventrySelected = 0;
			gameCenterRank = 1;
			gameCenterScore = 0;
			gameCenterName = string.Empty;
			gameCenterContext = string.Empty;
			unlockDungeons = new List<string>();
			unlockAlrelinFunctions = new List<string>();
			// Added with a plain Add because the list was created on the line above and is still
			// empty.
			unlockAlrelinFunctions.Add("AlrelinFunction_000");
			unlockAlrelinMenus = new List<string>();
			// Default menus go through updateUnlockAlrelinMenus, which ignores ids already
			// present. Read unlocks the last two of these again after every load.
			updateUnlockAlrelinMenus("AlrelinMenu_Schedule");
			updateUnlockAlrelinMenus("AlrelinMenu_Monster");
			updateUnlockAlrelinMenus("AlrelinMenu_SetEquip");
			updateUnlockAlrelinMenus("AlrelinMenu_Option");
			updateUnlockAlrelinMenus("AlrelinMenu_StampSheet");
			updateUnlockAlrelinMenus("AlrelinMenu_SearchInfo");
			clearedDungeon = new List<string>();
			menuSelected = new List<string>();
			dungeonSelected = new List<string>();
			yamadamenuSelected = new List<string>();
			specialDoorSelected = new List<string>();
			unlockKingDevilDungeons = new List<string>();
			unlockEventDungeons = new List<string>();
			unlockShopItems = new List<string>();
			// Unlocks every shop item whose master entry has initial set. The loop runs only if
			// ShopItemManager has an instance with a non-null, non-empty dictionary at the moment
			// Reset runs; otherwise unlockShopItems stays empty.
			if(ShopItemManager.GetInstance() != null && ShopItemManager.GetInstance().GetShopItemDictionary() != null) {
				Dictionary<string, ShopItemData> dic = ShopItemManager.GetInstance().GetShopItemDictionary();
				if(dic.Count >= 1) {
					foreach(string key in dic.Keys) {
						ShopItemData data = dic[key];
						if(data.initial) {
							updateUnlockShopItems(data.itemID);
						}
					}
				}
			}
			
			shopItemPurchased = new List<string>();
			
			// 装備小物のアンロックは小物アイテムのIDで行い(itemTable)、着せ替えませんのアンロックは着せ替え略称のIDで行う(EquipMasterTableのものを使う(装備品ID+character名))
			equipedItems = new List<string>();
			// Backup list starts empty, matching equipedItems.
			m_strListEquipedItems0 = new List<string>();
			// 名前が同じでも IDが違う場合があるので
			weapon = "Weapon_First";
			helmet = "Helmet_First";
			armor = "Armor_First";
			shield = "Shield_First";
			// The ActualID suffixes 100, 400, 300 and 200 are the same numbers passed to the
			// matching starter UserItem entries below.
			weaponActualID = "Weapon_100";
			helmetActualID = "Helmet_400";
			armorActualID = "Armor_300";
			shieldActualID = "Shield_200";

			setupEquipments = new List<string>();

			userItems = new UserItems();
			// Seeds one item and one starting piece of each equipment category. Their names match
			// weapon, helmet, armor and shield above, and their numeric arguments match the
			// ActualID suffixes.
			userItems.Item.Add(new UserItem("PotionP" , 0, 0, 0, 0/*timestamp*/, 0, 0, 0, 1/*itemTable id*/, string.Empty, /* isBase */false, false));
			userItems.Weapon.Add(new UserItem("Weapon_First", 1, 0, 0, 0/*timestamp*/, 0, 0, 0, 100, string.Empty, /* isBase */false, false));
			userItems.Shield.Add(new UserItem("Shield_First", 1, 0, 0, 0/*timestamp*/, 0, 0, 0, 200, string.Empty, /* isBase */false, false));
			userItems.Armor.Add(new UserItem("Armor_First", 1, 0, 0, 0/*timestamp*/, 0, 0, 0, 300, string.Empty, /* isBase */false, false));
			userItems.Helmet.Add(new UserItem("Helmet_First", 1, 0, 0, 0/*timestamp*/, 0, 0, 0, 400, string.Empty, /* isBase */false, false));
			// The item backup is built from the seeded userItems, so Write(sd, true) before any
			// BackUpItemInfo still saves the starter items.
			m_oUserItems0 = new UserItems(userItems);

			userDungeonsRewards = new Dictionary<string, List<string>>();
			// 普通に遊ぶなら変化しないキー(大元のキーが入ることになるダンジョン修正後にも重複し得ない)
			List<string> itemIDList = new List<string>();
			// Because of this entry, userDungeonsRewards is never empty after Reset, and Write
			// saves it even before any reward is recorded.
			userDungeonsRewards.Add("Dungeon_000", itemIDList);
            userDungeonsBossRewards = new Dictionary<string, List<string>>();
			userDungeonsClearNum = new Dictionary<string, int>();
			tutorial = new List<string>();
			// getTutorialDundeonID returns the first entry and removeTutorialDungeon drops it, so
			// these two are played in this order; isTutorialCleared becomes 1 after both are
			// removed.
			tutorial.Add("Dungeon_101");
			tutorial.Add("Dungeon_103");
			guide = new Dictionary<string,int>();
			// Eleven guide flags, all starting at 0. Since guide is non-empty from the start,
			// Write always saves it.
			guide.Add("soko_swipe", 0);
			guide.Add("soko_detail", 0);
			guide.Add("enhance_base", 0);
			guide.Add("enhance_material", 0);
			guide.Add("use_dungeon_spell", 0);
			guide.Add("search_for_dungeon_spell", 0);
			guide.Add("share_dungeon_spell1", 0);
			guide.Add("share_dungeon_spell2", 0);
			guide.Add("evolution_material_selected1", 0);
			guide.Add("evolution_material_selected2", 0);
			guide.Add("evolution_base", 0);
			dungeonTrophy = new Dictionary<string, string>();
			eventDungeonRecord = new Dictionary<string, int>();
			dungeonBossExists = new Dictionary<string, int>();
			lockDungeonList = new List<string>();
			yamanoteDungeon = new Dictionary<string, DungeonInfoItem>();
			// Created here because Read fills this existing object through localNotification.Read
			// instead of assigning a new one.
			localNotification = new LocalNotification();
			incompleteDungeonLevel = 0;
			incompleteDungeonFolkCraftKey = 0;
			m_bIsApLost = false;
			m_nLastAp = 0;
			unlockHaraheriAdventurers = new List<string>();
			haraheriAdventurerSelected = new List<string>();
			haraheriAdventurerLevels = new Dictionary<string, int>();
            m_strListHaraheriAdventurerWanings = new List<string>();
            m_strListSetEquipHistory = new List<string>();
            m_strListSetEquipChecked = new List<string>();
            m_strListDonePresentItemSpellIds = new List<string>();
            m_strListDonePresentDungeonSpellIds = new List<string>();
            m_strListDoneEventItemIds = new List<string>();
            m_strListDoneReportDungeonIds = new List<string>();
            incompleteActualDungeonID = string.Empty;
			hikkoshiTryCount = 0;
			hikkoshiBlockStartDay = 0;
			// Reset produces a new seed every time it runs, including inside the StringData
			// constructor before Read replaces it with a saved one.
			updateRandomseedForLua();
			m_strListActiveReplaceDungeonInfos = new List<string>();
			m_bIsMaroyakaGoki = false;
			// Raw stored values: 100 maps to 0.95 through the volume properties.
			m_nSeVolume = 100;
			m_nBgmVolume = 100;
			m_bIsAutoEventSkip = false;
			m_strListDoneBonusItemIds = new List<string>();
            m_strListDoneBonusDungeonIds = new List<string>();
			m_strListActiveLimitedDungeonEventInfos = new List<string>();
			m_strListFinishReplaceDungeonInfos = new List<string>();
			m_strReservedBgNameForReward = string.Empty;
			m_nDictDungeonKeys = new Dictionary<string, int>();
			m_nDictDungeonKeys0 = new Dictionary<string, int>();
			m_nDictEventItems = new Dictionary<string, int>();
			m_nDictEventItems0 = new Dictionary<string, int>();
			m_strListTweetsAlreadyLockDungeons = new List<string>();
			haraheriAdventurerLastSelectTime = new Dictionary<string, string>();
			noticeEventExecTime = new Dictionary<string, string>();
			addShopItemEventCount = new Dictionary<string, int>();
			addShopItemEventCompleteCount = new Dictionary<string, int>();
			m_bIsResetMaterialLockStatus = false;
			lastCleanupServerTime = 0;
			m_nDictReplaceDungeonPlayStartTime = new Dictionary<string, long>();
			m_strIncompleteLockDungeonKey = string.Empty;
			rewardItemBoxTableInfoDictionary = new Dictionary<string, RewardItemBoxTableInfo>();
			rewardTreasureBoxTableInfoDictionary = new Dictionary<string, RewardTreasureBoxTableInfo>();
			m_nLastReceiveMatchEquipmentRewardCount = 0;
			m_strListItemShopContentsIDs = new List<string>();
			m_bIsInitItemShopContentsIDs = false;
			m_strListItemShopContentsSelected = new List<string>();
			m_nDictInventorySortIndexInfos = new Dictionary<string, int>();
			m_strDictthiefSatoInfos = new Dictionary<string, string>();
			m_strDictthiefSatoInfos2 = new Dictionary<string, List<string> >();
			m_strListThiehSatoOriginItemHistory = new List<string>();
			m_strListUnlockJalnotorMusicIDs = new List<string>();
			m_strListJalnotorMusicPlayList = new List<string>();
			// -1 marks that no track index is active.
			m_nCurrentPlayJalnotorMusicIndex = -1;
			m_strListPlayedBGMList = new List<string>();
			m_strCurrentPlayJalnotorMusicID = string.Empty;
			m_strListUnlockJalnotorMusicIDSelected = new List<string>();
			m_strListOnceDropItemGetMonsterIDList = new List<string>();
			m_bDictHaraheriInitialDiscountFlags = new Dictionary<string, bool>();
			m_nDictHaraheriConfirmedBonusCounts = new Dictionary<string, int>();
			m_strListDictHaraheriBonusResetKeys = new Dictionary<string, List<string>>();
			m_nDictLastTweetPresentUnixTimeInfo = new Dictionary<string, long>();
		}

		/// <summary>
		/// Snapshots the live item state into the backup fields. The equipped list, dungeonKeys and
		/// eventItems become new collections with the same entries, and userItems goes through the
		/// UserItems constructor that takes an instance. A later Write(sd, true) saves this
		/// snapshot even if the live values have changed since.
		/// </summary>
		public void BackUpItemInfo() {
			m_oUserItems0 = new UserItems(userItems);
			m_strListEquipedItems0 = new List<string>();
			for(int i=0;i<equipedItems.Count;i++) {
				m_strListEquipedItems0.Add(equipedItems[i]);
			}
			m_nKakera0 = kakera;
			if(dungeonKeys.Count > 0) {
				m_nDictDungeonKeys0 = new Dictionary<string, int>(dungeonKeys);
			} else {
				m_nDictDungeonKeys0 = new Dictionary<string, int>();
			}
			if(eventItems.Count > 0) {
				m_nDictEventItems0 = new Dictionary<string, int>(eventItems);
			} else {
				m_nDictEventItems0 = new Dictionary<string, int>();
			}
		}
		

		/// <summary>
		/// Parses one object from the stream: it loops tag by tag until OBJECT_END, assigns each
		/// recognised tag's value to its field, and leaves fields without a tag untouched. It then
		/// runs the post-load migrations below. These also run when the stream does not start with
		/// OBJECT_START and nothing is read.
		/// </summary>
		public void Read(StringData sd) {
			if (sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START)) {
				while (!sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END)) {

					// The numeric tag is cast directly to eId, so it must come from the same enum
					// numbering Write used.
					PlayerParams.eId id = (PlayerParams.eId)sd.ReadNextId();
					switch (id) {
					case PlayerParams.eId.level:							level = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.exp:								exp = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.maxExp:							maxExp = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.ap:								ap = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.maxAp:							maxAp = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.prevLevel:						prevLevel = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.prevExp:							prevExp = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.prevMaxExp:						prevMaxExp = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.prevAp:							prevAp = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.prevMaxAp:						prevMaxAp = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.recoveryTime:						recoveryTime = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.pakoTime:							pakoTime = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.cleanupTimeLeft:					cleanupTimeLeft = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.riceBall:							riceBall = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.eventKey:							eventKey = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.maxItems:							maxItems = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.gp:								gp = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.score:							score = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.maxDamage:						maxDamage = sd.ReadNextDataInt(); break;
					// Loading kakera also refreshes its backup, so a Write(sd, true) right after
					// loading saves the loaded amount.
					case PlayerParams.eId.kakera:							kakera = sd.ReadNextDataInt(); m_nKakera0 = this.kakera; break;
					case PlayerParams.eId.incompleteDungeonID:				incompleteDungeonID = sd.ReadNextDataString(); break;
					case PlayerParams.eId.incompleteEvent:					incompleteEvent = sd.ReadNextDataString(); break;
					case PlayerParams.eId.incompleteLoseBossEvent:			incompleteLoseBossEvent = sd.ReadNextDataString(); break;
					case PlayerParams.eId.currentDungeonID:					currentDungeonID = sd.ReadNextDataString(); break;
					case PlayerParams.eId.currentFloor:						currentFloor = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.addExp:							addExp = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.isLevelUp:						isLevelUp = sd.ReadNextDataInt(); break;
					// Retired tag: the value is read as the type it was stored with and discarded.
					// The same pattern applies to every underscore-prefixed case below.
					case PlayerParams.eId._____unixtime: 					sd.ReadNextDataLong(); break;
					case PlayerParams.eId.badgeCount:						badgeCount = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.isFirstDungeonCleared:			isFirstDungeonCleared = sd.ReadNextDataInt(); break;
					case PlayerParams.eId._____isShowAgreement:				sd.ReadNextDataInt(); break;
					case PlayerParams.eId._____downloadFraudUserListDate: 	sd.ReadNextDataString(); break;
					case PlayerParams.eId._____downloadSupportUserListDate: sd.ReadNextDataString(); break;
					case PlayerParams.eId.lockDungeonInputFailCount:		lockDungeonInputFailCount = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.lockDungeonInputFailStartDay:		lockDungeonInputFailStartDay = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.isTutorialCleared:				isTutorialCleared = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.isFirstInventrySelected:			isFirstInventrySelected = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.gameCenterRank:					gameCenterRank = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.gameCenterScore:					gameCenterScore = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.gameCenterName:					gameCenterName = sd.ReadNextDataString(); break;
					case PlayerParams.eId.gameCenterContext:				gameCenterContext = sd.ReadNextDataString(); break;
					case PlayerParams.eId.settingBgm:						settingBgm = sd.ReadNextDataString(); break;
					case PlayerParams.eId.settingSe:						settingSe = sd.ReadNextDataString(); break;
					case PlayerParams.eId.unlockDungeons:					unlockDungeons = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.unlockAlrelinFunctions:			unlockAlrelinFunctions = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.unlockAlrelinMenus:				unlockAlrelinMenus = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.clearedDungeon:					clearedDungeon = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.menuSelected:						menuSelected = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.dungeonSelected:					dungeonSelected = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.yamadamenuSelected:				yamadamenuSelected = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.specialDoorSelected:				specialDoorSelected = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.unlockKingDevilDungeons:			unlockKingDevilDungeons = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.unlockEventDungeons:				unlockEventDungeons = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.unlockShopItems:					unlockShopItems = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.shopItemPurchased:				shopItemPurchased = sd.ReadNextDataStringList(); break;
					// The backup is rebuilt as a new list with the loaded ids, one by one, so it
					// is not the same instance as equipedItems.
					case PlayerParams.eId.equipedItems:
						equipedItems = sd.ReadNextDataStringList();
						m_strListEquipedItems0 = new List<string>();
						for(int i=0;i<equipedItems.Count;i++) {
							m_strListEquipedItems0.Add(equipedItems[i]);
						}
						break;
					case PlayerParams.eId._____additionalEventItems:		sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.setupEquipments:					setupEquipments = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.weapon:							weapon = sd.ReadNextDataString(); break;
					case PlayerParams.eId.helmet:							helmet = sd.ReadNextDataString(); break;
					case PlayerParams.eId.armor:							armor = sd.ReadNextDataString(); break;
					case PlayerParams.eId.shield:							shield = sd.ReadNextDataString(); break;
					case PlayerParams.eId.weaponActualID:					weaponActualID = sd.ReadNextDataString(); break;
					case PlayerParams.eId.helmetActualID:					helmetActualID = sd.ReadNextDataString(); break;
					case PlayerParams.eId.armorActualID:					armorActualID = sd.ReadNextDataString(); break;
					case PlayerParams.eId.shieldActualID:					shieldActualID = sd.ReadNextDataString(); break;
					// A new UserItems is parsed from the stream and the backup is rebuilt from it,
					// replacing the starter backup made by Reset.
					case PlayerParams.eId.userItems:
						userItems = new UserItems(sd);
						m_oUserItems0 = new UserItems(userItems);
						break;
					case PlayerParams.eId.userDungeonsRewards:				userDungeonsRewards = sd.ReadNextDataStringListDictionary(); break;
					case PlayerParams.eId.userDungeonsBossRewards:			userDungeonsBossRewards = sd.ReadNextDataStringListDictionary(); break;
					case PlayerParams.eId.userDungeonsClearNum:				userDungeonsClearNum = sd.ReadNextDataIntDictionary(); break;
					case PlayerParams.eId.tutorial:							tutorial = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.guide:							guide = sd.ReadNextDataIntDictionary(); break;
					case PlayerParams.eId.dungeonTrophy:					dungeonTrophy = sd.ReadNextDataStringDictionary(); break;
					case PlayerParams.eId.eventDungeonRecord:				eventDungeonRecord = sd.ReadNextDataIntDictionary(); break;
					case PlayerParams.eId.dungeonBossExists:				dungeonBossExists = sd.ReadNextDataIntDictionary(); break;
					case PlayerParams.eId.lockDungeonList:					lockDungeonList = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.yamanoteDungeon:					yamanoteDungeon = sd.ReadNextDataDungeonInfoItemDictionary(); break;
					// Reads into the instance Reset created instead of replacing it.
					case PlayerParams.eId.localNotification:				localNotification.Read(sd); break;
					case PlayerParams.eId.incompleteDungeonLevel:			incompleteDungeonLevel = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.incompleteDungeonFolkCraftKey:	incompleteDungeonFolkCraftKey = sd.ReadNextDataLong(); break;
					case PlayerParams.eId._____downloadLuaFileListDate: 	sd.ReadNextDataString(); break;
					case PlayerParams.eId._____DownloadLuaFileDate: 		sd.ReadNextDataStringDictionary(); break;
					case PlayerParams.eId._____updateEventAnnouncementDate:	sd.ReadNextDataString(); break;
					case PlayerParams.eId._____downloadEventItemInfoDate:	sd.ReadNextDataString(); break;
					case PlayerParams.eId._____updateLockDungeonInfoDate:	sd.ReadNextDataString(); break;
					case PlayerParams.eId._____updateSpecialDungeonInfoDate:sd.ReadNextDataString(); break;
					case PlayerParams.eId._____userID:						sd.ReadNextDataString(); break;
					case PlayerParams.eId.isApLost:							isApLost = sd.ReadNextDataBool(); break;
					case PlayerParams.eId.lastAp:							lastAp = sd.ReadNextDataInt(); break;
					case PlayerParams.eId._____updateAssetBundleFileListDate: sd.ReadNextDataString(); break;
					case PlayerParams.eId._____updateAssetBundleFileDate:	sd.ReadNextDataStringDictionary(); break;
					case PlayerParams.eId.unlockHaraheriAdventurers:		unlockHaraheriAdventurers = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.haraheriAdventurerSelected:		haraheriAdventurerSelected = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId._____incompleteHaraheriAdventurerID: sd.ReadNextDataString(); break;
					case PlayerParams.eId._____updateShopItemsDate: sd.ReadNextDataString(); break;
					case PlayerParams.eId.haraheriAdventurerLevels:			haraheriAdventurerLevels = sd.ReadNextDataIntDictionary(); break;
					case PlayerParams.eId.haraheriAdventurerWarnings:		m_strListHaraheriAdventurerWanings = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.setEquipHistory:					m_strListSetEquipHistory = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.setEquipChecked:					m_strListSetEquipChecked = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.donePresentItemSpellIds: m_strListDonePresentItemSpellIds = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.donePresentDungeonSpellIds: m_strListDonePresentDungeonSpellIds = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.doneEventItemIds: m_strListDoneEventItemIds = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.doneReportDungeonIds: m_strListDoneReportDungeonIds = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.incompleteActualDungeonID:		m_strIncompleteActualDungeonID = sd.ReadNextDataString(); break;
					case PlayerParams.eId.hikkoshiTryCount:					m_nHikkoshiTryCount = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.hikkoshiBlockStartDay:			m_nHikkoshiBlockStartDay = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.randomseedForLua:					m_nRandomseedForLua = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.activeReplaceDungeonInfos:		m_strListActiveReplaceDungeonInfos = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.isMaroyakaGoki:					m_bIsMaroyakaGoki = sd.ReadNextDataBool(); break;
					case PlayerParams.eId.seVolume:							m_nSeVolume = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.bgmVolume:						m_nBgmVolume = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.isAutoEventSkip:					m_bIsAutoEventSkip = sd.ReadNextDataBool(); break;
					case PlayerParams.eId.doneBonusItemIds:					m_strListDoneBonusItemIds = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.doneBonusDungeonIds:				m_strListDoneBonusDungeonIds = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.activeLimitedDungeonEventInfos:	m_strListActiveLimitedDungeonEventInfos = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.finishReplaceDungeonInfos:		m_strListFinishReplaceDungeonInfos = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.reservedBgNameForReward:			m_strReservedBgNameForReward = sd.ReadNextDataString(); break;
					// Both branches leave the backup as a separate dictionary with the same
					// entries as the loaded counts; an empty load gives an empty backup.
					case PlayerParams.eId.dungeonKeys:
						m_nDictDungeonKeys = sd.ReadNextDataIntDictionary();
						if(m_nDictDungeonKeys.Count > 0) {
							m_nDictDungeonKeys0 = new Dictionary<string, int>(m_nDictDungeonKeys);
						} else {
							m_nDictDungeonKeys0 = new Dictionary<string, int>();
						}
						break;
					case PlayerParams.eId.lastTweetPresentUnixTime:			m_nLastTweetPresentUnixTime = sd.ReadNextDataLong(); break;
					case PlayerParams.eId.tweetPresentReceiveCount:			m_nTweetPresentReceiveCount = sd.ReadNextDataInt(); break;
					// Same backup rule as dungeonKeys: the backup is always a separate dictionary
					// matching what was loaded.
					case PlayerParams.eId.eventItems:
						m_nDictEventItems = sd.ReadNextDataIntDictionary();
						if(m_nDictEventItems.Count > 0) {
							m_nDictEventItems0 = new Dictionary<string, int>(m_nDictEventItems);
						} else {
							m_nDictEventItems0 = new Dictionary<string, int>();
						}
						break;
					case PlayerParams.eId.tweetsAlreadyLockDungeons:		m_strListTweetsAlreadyLockDungeons = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.haraheriAdventurerLastSelectTime:	m_strDictHaraheriAdventurerLastSelectTime = sd.ReadNextDataStringDictionary(); break;
					case PlayerParams.eId.noticeEventExecTime:				m_strDictNoticeEventExecTime = sd.ReadNextDataStringDictionary(); break;
					case PlayerParams.eId.addShopItemEventCount:			m_nDictAddShopItemEventCount = sd.ReadNextDataIntDictionary(); break;
					case PlayerParams.eId.addShopItemEventCompleteCount:	m_nDictAddShopItemEventCompleteCount = sd.ReadNextDataIntDictionary(); break;
					case PlayerParams.eId.isResetMaterialLockStatus:		m_bIsResetMaterialLockStatus = sd.ReadNextDataBool(); break;
					case PlayerParams.eId.lastCleanupServerTime:			lastCleanupServerTime = sd.ReadNextDataLong(); break;
					case PlayerParams.eId.replaceDungeonPlayStartTime:		m_nDictReplaceDungeonPlayStartTime = sd.ReadNextDataLongDictionary(); break;
					case PlayerParams.eId.incompleteLockDungeonKey:			m_strIncompleteLockDungeonKey = sd.ReadNextDataString(); break;
					case PlayerParams.eId.rewardItemBoxTableInfoDictionary:	m_oDictRewardItemBoxTableInfo = sd.ReadNextDataRewardItemBoxTableInfoDictionary(); break;
					case PlayerParams.eId.rewardTreasureBoxTableInfoDictionary:	m_oDictRewardTreasureBoxTableInfo = sd.ReadNextDataRewardTreasureBoxTableInfoDictionary(); break;
					case PlayerParams.eId.lastReceiveMatchEquipmentRewardCount:	m_nLastReceiveMatchEquipmentRewardCount = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.itemShopContentsIDs:				m_strListItemShopContentsIDs = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.isInitItemShopContentsIDs:		m_bIsInitItemShopContentsIDs = sd.ReadNextDataBool(); break;
					case PlayerParams.eId.itemShopContentsSelected:			m_strListItemShopContentsSelected = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.inventorySortIndexInfos:			m_nDictInventorySortIndexInfos = sd.ReadNextDataIntDictionary(); break;
					case PlayerParams.eId.thiefSatoInfos:					m_strDictthiefSatoInfos = sd.ReadNextDataStringDictionary(); break;
					case PlayerParams.eId.thiefSatoInfos2:					m_strDictthiefSatoInfos2 = sd.ReadNextDataStringListDictionary(); break;
					case PlayerParams.eId.thiehSatoOriginItemHistory:		m_strListThiehSatoOriginItemHistory = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.unlockJalnotorMusicIDs:				m_strListUnlockJalnotorMusicIDs = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.jalnotorMusicPlayList:				m_strListJalnotorMusicPlayList = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.currentPlayJalnotorMusicIndex:		m_nCurrentPlayJalnotorMusicIndex = sd.ReadNextDataInt(); break;
					case PlayerParams.eId.playedBGMList:					m_strListPlayedBGMList = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.currentPlayJalnotorMusicID:			m_strCurrentPlayJalnotorMusicID = sd.ReadNextDataString(); break;
					case PlayerParams.eId.unlockJalnotorMusicIDSelected:		m_strListUnlockJalnotorMusicIDSelected = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.onceDropItemGetMonsterIDList:		m_strListOnceDropItemGetMonsterIDList = sd.ReadNextDataStringList(); break;
					case PlayerParams.eId.haraheriInitialDiscountFlags:		m_bDictHaraheriInitialDiscountFlags = sd.ReadNextDataBoolDictionary(); break;
					case PlayerParams.eId.haraheriConfirmedBonusCounts:		m_nDictHaraheriConfirmedBonusCounts = sd.ReadNextDataIntDictionary(); break;
					case PlayerParams.eId.haraheriBonusResetKeys:			m_strListDictHaraheriBonusResetKeys = sd.ReadNextDataStringListDictionary(); break;
					case PlayerParams.eId.lastTweetPresentUnixTimeInfo:		m_nDictLastTweetPresentUnixTimeInfo = sd.ReadNextDataLongDictionary(); break;
					}
				}
			}

			// If the stream held no incompleteActualDungeonID (or an empty one), it takes the
			// incompleteDungeonID value, so both name the same dungeon for saves that stored only
			// the older field.
			if (string.IsNullOrEmpty(m_strIncompleteActualDungeonID)) {
				m_strIncompleteActualDungeonID = m_strIncompleteDungeonID;
			}

			// 以前のボリューム形式が保存されていた場合の変換処理
			if (settingBgm == "OFF") {
				// Setting the volume to 0 stores 5. Emptying the old setting string means Write no
				// longer emits it, so this conversion runs at most once for a given save.
				this.bgmVolume = 0;
				settingBgm = string.Empty;
			}

			if (settingSe == "OFF") {
				// Same conversion for sound effects: the stored value becomes 5 and the old string
				// is cleared.
				this.seVolume = 0;
				settingSe = string.Empty;
			}

			// These two menus are unlocked again on every load, so saves made before they were
			// added get them too. updateUnlockAlrelinMenus skips ids that are already present.
			updateUnlockAlrelinMenus("AlrelinMenu_StampSheet");
			updateUnlockAlrelinMenus("AlrelinMenu_SearchInfo");
		}

		/// <summary>
		/// Emits the object as eId-numbered tags between OBJECT_START and OBJECT_END. With
		/// isUseUserItemsBackUp false, it writes live values and afterwards refreshes each item
		/// backup. With true, it writes kakera, equipedItems, userItems, dungeonKeys and eventItems
		/// from their backups and leaves those backups unchanged. Everything else is written from
		/// live state in both modes.
		/// </summary>
		public void Write(StringData sd, bool isUseUserItemsBackUp = false) {

			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);
			// Scalars are emitted only when nonzero, strings only when not equal to string.Empty,
			// and collections only when they have entries. On load, an omitted field therefore
			// keeps whatever the reading object already held, which is the Reset value when the
			// StringData constructor is used.
			if (this.level != 0) {													sd.WriteId((int)eId.level); sd.WriteDataInt(this.level); }
			if (this.exp != 0) {													sd.WriteId((int)eId.exp); sd.WriteDataInt(this.exp); }
			if (this.maxExp != 0) {													sd.WriteId((int)eId.maxExp); sd.WriteDataInt(this.maxExp); }
			if (this.ap != 0) {														sd.WriteId((int)eId.ap); sd.WriteDataInt(this.ap); }
			if (this.maxAp != 0) {													sd.WriteId((int)eId.maxAp); sd.WriteDataInt(this.maxAp); }
			if (this.prevLevel != 0) {												sd.WriteId((int)eId.prevLevel); sd.WriteDataInt(this.prevLevel); }
			if (this.prevExp != 0) {												sd.WriteId((int)eId.prevExp); sd.WriteDataInt(this.prevExp); }
			if (this.prevMaxExp != 0) {												sd.WriteId((int)eId.prevMaxExp); sd.WriteDataInt(this.prevMaxExp); }
			if (this.prevAp != 0) {													sd.WriteId((int)eId.prevAp); sd.WriteDataInt(this.prevAp); }
			if (this.prevMaxAp != 0) {												sd.WriteId((int)eId.prevMaxAp); sd.WriteDataInt(this.prevMaxAp); }
			if (this.recoveryTime != 0) {											sd.WriteId((int)eId.recoveryTime); sd.WriteDataInt(this.recoveryTime); }
			if (this.pakoTime != 0) {												sd.WriteId((int)eId.pakoTime); sd.WriteDataInt(this.pakoTime); }
			if (this.cleanupTimeLeft != 0) {										sd.WriteId((int)eId.cleanupTimeLeft); sd.WriteDataInt(this.cleanupTimeLeft); }
			if (this.riceBall != 0) {												sd.WriteId((int)eId.riceBall); sd.WriteDataInt(this.riceBall); }
			if (this.eventKey != 0) {												sd.WriteId((int)eId.eventKey); sd.WriteDataInt(this.eventKey); }
			if (this.maxItems != 0) {												sd.WriteId((int)eId.maxItems); sd.WriteDataInt(this.maxItems); }
			if (this.gp != 0) {														sd.WriteId((int)eId.gp); sd.WriteDataInt(this.gp); }
			if (this.score != 0) {													sd.WriteId((int)eId.score); sd.WriteDataInt(this.score); }
			if (this.maxDamage != 0) {												sd.WriteId((int)eId.maxDamage); sd.WriteDataInt(this.maxDamage); }
			// In backup mode the saved kakera is the snapshot amount, and the emptiness check
			// applies to the snapshot rather than the live value.
			if (isUseUserItemsBackUp) {
																					if(this.m_nKakera0 != 0) { sd.WriteId((int)eId.kakera); sd.WriteDataInt(this.m_nKakera0); }
			} else {
																					if(this.kakera != 0) { sd.WriteId((int)eId.kakera); sd.WriteDataInt(this.kakera); }
																					// After a normal save, the backup matches what was
																					// just written, so a later backup-mode Write saves
																					// this amount until BackUpItemInfo or another normal
																					// Write changes it.
																					this.m_nKakera0 = kakera;
			}
			if (this.incompleteDungeonID != string.Empty) {							sd.WriteId((int)eId.incompleteDungeonID); sd.WriteDataString(this.incompleteDungeonID); }
			if (this.incompleteEvent != string.Empty) {								sd.WriteId((int)eId.incompleteEvent); sd.WriteDataString(this.incompleteEvent); }
			if (this.incompleteLoseBossEvent != string.Empty) {						sd.WriteId((int)eId.incompleteLoseBossEvent); sd.WriteDataString(this.incompleteLoseBossEvent); }
			if (this.currentDungeonID != string.Empty) {							sd.WriteId((int)eId.currentDungeonID); sd.WriteDataString(this.currentDungeonID); }
			if (this.currentFloor != 0) {											sd.WriteId((int)eId.currentFloor); sd.WriteDataInt(this.currentFloor); }
			if (this.addExp != 0) {													sd.WriteId((int)eId.addExp); sd.WriteDataInt(this.addExp); }
			if (this.isLevelUp != 0) {												sd.WriteId((int)eId.isLevelUp); sd.WriteDataInt(this.isLevelUp); }
			if (this.badgeCount != 0) {												sd.WriteId((int)eId.badgeCount); sd.WriteDataInt(this.badgeCount); }
			if (this.isFirstDungeonCleared != 0) {									sd.WriteId((int)eId.isFirstDungeonCleared); sd.WriteDataInt(this.isFirstDungeonCleared); }
			if (this.lockDungeonInputFailCount != 0) {								sd.WriteId((int)eId.lockDungeonInputFailCount); sd.WriteDataInt(this.lockDungeonInputFailCount); }
			if (this.lockDungeonInputFailStartDay != 0) {							sd.WriteId((int)eId.lockDungeonInputFailStartDay); sd.WriteDataInt(this.lockDungeonInputFailStartDay); }
			if (this.isTutorialCleared != 0) {										sd.WriteId((int)eId.isTutorialCleared); sd.WriteDataInt(this.isTutorialCleared); }
			if (this.isFirstInventrySelected != 0) {								sd.WriteId((int)eId.isFirstInventrySelected); sd.WriteDataInt(this.isFirstInventrySelected); }
			if (this.gameCenterRank != 0) {											sd.WriteId((int)eId.gameCenterRank); sd.WriteDataInt(this.gameCenterRank); }
			if (this.gameCenterScore != 0) {										sd.WriteId((int)eId.gameCenterScore); sd.WriteDataInt(this.gameCenterScore); }
			if (this.gameCenterName != string.Empty) {								sd.WriteId((int)eId.gameCenterName); sd.WriteDataString(this.gameCenterName); }
			if (this.gameCenterContext != string.Empty) {							sd.WriteId((int)eId.gameCenterContext); sd.WriteDataString(this.gameCenterContext); }
			if (this.settingBgm != string.Empty) {									sd.WriteId((int)eId.settingBgm); sd.WriteDataString(this.settingBgm); }
			if (this.settingSe != string.Empty) {									sd.WriteId((int)eId.settingSe); sd.WriteDataString(this.settingSe); }
			if (this.unlockDungeons.Count > 0) {									sd.WriteId((int)eId.unlockDungeons); sd.WriteDataStringList(this.unlockDungeons); }
			if (this.unlockAlrelinFunctions.Count > 0) {								sd.WriteId((int)eId.unlockAlrelinFunctions); sd.WriteDataStringList(this.unlockAlrelinFunctions); }
			if (this.unlockAlrelinMenus.Count > 0) {									sd.WriteId((int)eId.unlockAlrelinMenus); sd.WriteDataStringList(this.unlockAlrelinMenus); }
			if (this.clearedDungeon.Count > 0) {									sd.WriteId((int)eId.clearedDungeon); sd.WriteDataStringList(this.clearedDungeon); }
			if (this.menuSelected.Count > 0) {										sd.WriteId((int)eId.menuSelected); sd.WriteDataStringList(this.menuSelected); }
			if (this.dungeonSelected.Count > 0) {									sd.WriteId((int)eId.dungeonSelected); sd.WriteDataStringList(this.dungeonSelected); }
			if (this.yamadamenuSelected.Count > 0) {								sd.WriteId((int)eId.yamadamenuSelected); sd.WriteDataStringList(this.yamadamenuSelected); }
			if (this.specialDoorSelected.Count > 0) {								sd.WriteId((int)eId.specialDoorSelected); sd.WriteDataStringList(this.specialDoorSelected); }
			if (this.unlockKingDevilDungeons.Count > 0) {							sd.WriteId((int)eId.unlockKingDevilDungeons); sd.WriteDataStringList(this.unlockKingDevilDungeons); }
			if (this.unlockEventDungeons.Count > 0) {								sd.WriteId((int)eId.unlockEventDungeons); sd.WriteDataStringList(this.unlockEventDungeons); }
			if (this.unlockShopItems.Count > 0) {									sd.WriteId((int)eId.unlockShopItems); sd.WriteDataStringList(this.unlockShopItems); }
			if (this.shopItemPurchased.Count > 0) {									sd.WriteId((int)eId.shopItemPurchased); sd.WriteDataStringList(this.shopItemPurchased); }
			// The equipped list follows the same pattern: backup mode saves the copied list, and
			// normal mode saves the live list and then rebuilds the copy from it.
			if (isUseUserItemsBackUp) {
																					if(this.m_strListEquipedItems0.Count > 0) { sd.WriteId((int)eId.equipedItems); sd.WriteDataStringList(this.m_strListEquipedItems0); }
			} else {
																					if(this.equipedItems.Count > 0) { sd.WriteId((int)eId.equipedItems); sd.WriteDataStringList(this.equipedItems); }
																					this.m_strListEquipedItems0 = new List<string>();
																					for(int i=0;i<equipedItems.Count;i++) {
																						m_strListEquipedItems0.Add(equipedItems[i]);
																					}
			}
			if (this.setupEquipments.Count > 0) {									sd.WriteId((int)eId.setupEquipments); sd.WriteDataStringList(this.setupEquipments); }
			if (this.weapon != string.Empty) {										sd.WriteId((int)eId.weapon); sd.WriteDataString(this.weapon); }
			if (this.helmet != string.Empty) {										sd.WriteId((int)eId.helmet); sd.WriteDataString(this.helmet); }
			if (this.armor != string.Empty) {										sd.WriteId((int)eId.armor); sd.WriteDataString(this.armor); }
			if (this.shield != string.Empty) {										sd.WriteId((int)eId.shield); sd.WriteDataString(this.shield); }
			if (this.weaponActualID != string.Empty) {								sd.WriteId((int)eId.weaponActualID); sd.WriteDataString(this.weaponActualID); }
			if (this.helmetActualID != string.Empty) {								sd.WriteId((int)eId.helmetActualID); sd.WriteDataString(this.helmetActualID); }
			if (this.armorActualID != string.Empty) {								sd.WriteId((int)eId.armorActualID); sd.WriteDataString(this.armorActualID); }
			if (this.shieldActualID != string.Empty) {								sd.WriteId((int)eId.shieldActualID); sd.WriteDataString(this.shieldActualID); }
			// userItems is written in both modes with no emptiness check, so every save contains
			// the tag and Read always replaces the Reset starter items.
			if (isUseUserItemsBackUp) {
																					sd.WriteId((int)eId.userItems); this.m_oUserItems0.Write(sd);
			} else {
																					sd.WriteId((int)eId.userItems); this.userItems.Write(sd);
																					this.m_oUserItems0 = new UserItems(userItems);
			}
			if (this.userDungeonsRewards.Count > 0) {								sd.WriteId((int)eId.userDungeonsRewards); sd.WriteDataStringListDictionary(this.userDungeonsRewards); }
			if (this.userDungeonsBossRewards.Count > 0) { 							sd.WriteId((int)eId.userDungeonsBossRewards); sd.WriteDataStringListDictionary(userDungeonsBossRewards); }
			if (this.userDungeonsClearNum.Count > 0) {								sd.WriteId((int)eId.userDungeonsClearNum); sd.WriteDataIntDictionary(userDungeonsClearNum); }
			if (this.tutorial.Count > 0) {											sd.WriteId((int)eId.tutorial); sd.WriteDataStringList(this.tutorial); }
			if (this.guide.Count > 0) {												sd.WriteId((int)eId.guide); sd.WriteDataIntDictionary(this.guide); }
			if (this.dungeonTrophy.Count > 0) {										sd.WriteId((int)eId.dungeonTrophy); sd.WriteDataStringDictionary(this.dungeonTrophy); }
			if (this.eventDungeonRecord.Count > 0) {								sd.WriteId((int)eId.eventDungeonRecord); sd.WriteDataIntDictionary(this.eventDungeonRecord); }
			if (this.dungeonBossExists.Count > 0) {									sd.WriteId((int)eId.dungeonBossExists); sd.WriteDataIntDictionary(dungeonBossExists); }
			if (this.lockDungeonList.Count > 0) {									sd.WriteId((int)eId.lockDungeonList); sd.WriteDataStringList(this.lockDungeonList); }
			if (this.yamanoteDungeon.Count > 0) {									sd.WriteId((int)eId.yamanoteDungeon); sd.WriteDataDungeonInfoItemDictionary(this.yamanoteDungeon); }
																					// Written unconditionally; Read expects to hand the
																					// stream to localNotification.Read when this tag
																					// appears.
																					sd.WriteId((int)eId.localNotification); localNotification.Write(sd);
			if (this.incompleteDungeonLevel != 0) {									sd.WriteId((int)eId.incompleteDungeonLevel); sd.WriteDataInt(this.incompleteDungeonLevel); }
			if (this.incompleteDungeonFolkCraftKey != 0) {							sd.WriteId((int)eId.incompleteDungeonFolkCraftKey); sd.WriteDataLong(this.incompleteDungeonFolkCraftKey); }
			if (this.isApLost) {													sd.WriteId((int)eId.isApLost); sd.WriteDataBool(this.isApLost); }
			if (this.lastAp != 0) {													sd.WriteId((int)eId.lastAp); sd.WriteDataInt(this.lastAp); }
			if (this.unlockHaraheriAdventurers.Count > 0) {							sd.WriteId((int)eId.unlockHaraheriAdventurers); sd.WriteDataStringList(this.unlockHaraheriAdventurers); }
			if (this.haraheriAdventurerSelected.Count > 0) {						sd.WriteId((int)eId.haraheriAdventurerSelected); sd.WriteDataStringList(this.haraheriAdventurerSelected); }
			if (this.haraheriAdventurerLevels.Count > 0) { sd.WriteId((int)eId.haraheriAdventurerLevels); sd.WriteDataIntDictionary(this.haraheriAdventurerLevels); }
            if (this.haraheriAdventurerWarnings.Count > 0) { sd.WriteId((int)eId.haraheriAdventurerWarnings); sd.WriteDataStringList(this.haraheriAdventurerWarnings); }
            if (this.setEquipHistory.Count > 0) { sd.WriteId((int)eId.setEquipHistory); sd.WriteDataStringList(this.setEquipHistory); }
            if (this.setEquipChecked.Count > 0) { sd.WriteId((int)eId.setEquipChecked); sd.WriteDataStringList(this.setEquipChecked); }
            if (this.donePresentItemSpellIds.Count > 0) { sd.WriteId((int)eId.donePresentItemSpellIds); sd.WriteDataStringList(this.donePresentItemSpellIds); }
			if (this.donePresentDungeonSpellIds.Count > 0) { sd.WriteId((int)eId.donePresentDungeonSpellIds); sd.WriteDataStringList(this.donePresentDungeonSpellIds); }
			if (this.doneEventItemIds.Count > 0) { sd.WriteId((int)eId.doneEventItemIds); sd.WriteDataStringList(this.doneEventItemIds); }
			if (this.doneReportDungeonIds.Count > 0) { sd.WriteId((int)eId.doneReportDungeonIds); sd.WriteDataStringList(this.doneReportDungeonIds); }
			if (incompleteActualDungeonID != string.Empty) {						sd.WriteId((int)eId.incompleteActualDungeonID); sd.WriteDataString(this.incompleteActualDungeonID); }
			if (this.hikkoshiTryCount != 0) {										sd.WriteId((int)eId.hikkoshiTryCount); sd.WriteDataInt(this.hikkoshiTryCount); }
			if (this.hikkoshiBlockStartDay != 0) {									sd.WriteId((int)eId.hikkoshiBlockStartDay); sd.WriteDataInt(this.hikkoshiBlockStartDay); }
			if (this.randomseedForLua != 0) {										sd.WriteId((int)eId.randomseedForLua); sd.WriteDataInt(this.randomseedForLua); }
			if (this.activeReplaceDungeonInfos.Count > 0) {							sd.WriteId((int)eId.activeReplaceDungeonInfos); sd.WriteDataStringList(this.activeReplaceDungeonInfos); }
			if (this.isMaroyakaGoki) {												sd.WriteId((int)eId.isMaroyakaGoki); sd.WriteDataBool(this.isMaroyakaGoki); }
			// The stored offset ints are saved, not the float volumes; because of the +5 offset,
			// any volume of 0 or more is nonzero here.
			if (this.m_nSeVolume != 0) {											sd.WriteId((int)eId.seVolume); sd.WriteDataInt(this.m_nSeVolume); }
			if (this.m_nBgmVolume != 0) {											sd.WriteId((int)eId.bgmVolume); sd.WriteDataInt(this.m_nBgmVolume); }
			if (this.isAutoEventSkip) {												sd.WriteId((int)eId.isAutoEventSkip); sd.WriteDataBool(this.isAutoEventSkip); }
			if (this.doneBonusItemIds.Count > 0) {									sd.WriteId((int)eId.doneBonusItemIds); sd.WriteDataStringList(this.doneBonusItemIds); }
			if (this.doneBonusDungeonIds.Count > 0) {								sd.WriteId((int)eId.doneBonusDungeonIds); sd.WriteDataStringList(this.doneBonusDungeonIds); }
			if (this.activeLimitedDungeonEventInfos.Count > 0) {					sd.WriteId((int)eId.activeLimitedDungeonEventInfos); sd.WriteDataStringList(this.activeLimitedDungeonEventInfos); }
			if (this.finishReplaceDungeonInfos.Count > 0) {							sd.WriteId((int)eId.finishReplaceDungeonInfos); sd.WriteDataStringList(this.finishReplaceDungeonInfos); }
			if (this.reservedBgNameForReward != string.Empty) {						sd.WriteId((int)eId.reservedBgNameForReward); sd.WriteDataString(this.reservedBgNameForReward); }
			// In backup mode both the emptiness check and the written dungeonKeys content come
			// from m_nDictDungeonKeys0.
			if (isUseUserItemsBackUp) {
																					// Whether this tag is written is decided by the
																					// backup dictionary's count, and its content comes
																					// from the backup.
																					if(this.m_nDictDungeonKeys0.Count > 0) { sd.WriteId((int)eId.dungeonKeys); sd.WriteDataIntDictionary(this.m_nDictDungeonKeys0); }
			} else {
																					// dungeonKeys returns m_nDictDungeonKeys, so the
																					// check and the written content refer to the same
																					// dictionary. Afterwards the backup is rebuilt as a
																					// separate copy.
																					if(this.dungeonKeys.Count > 0) { sd.WriteId((int)eId.dungeonKeys); sd.WriteDataIntDictionary(this.m_nDictDungeonKeys); }
																					if(this.dungeonKeys.Count > 0) { m_nDictDungeonKeys0 = new Dictionary<string, int>(this.dungeonKeys); } else { m_nDictDungeonKeys0 = new Dictionary<string, int>(); }
			}
			if (this.m_nLastTweetPresentUnixTime != 0) {							sd.WriteId((int)eId.lastTweetPresentUnixTime); sd.WriteDataLong(this.lastTweetPresentUnixTime); }
			if (this.m_nTweetPresentReceiveCount != 0) {							sd.WriteId((int)eId.tweetPresentReceiveCount); sd.WriteDataInt(this.tweetPresentReceiveCount); }
			// The eventItems tag uses the same rules as dungeonKeys in both modes.
			if (isUseUserItemsBackUp) {
																					// The count of the backup eventItems decides whether
																					// the backup content is written.
																					if(this.m_nDictEventItems0.Count > 0) { sd.WriteId((int)eId.eventItems); sd.WriteDataIntDictionary(this.m_nDictEventItems0); }
			} else {
																					if(this.eventItems.Count > 0) { sd.WriteId((int)eId.eventItems); sd.WriteDataIntDictionary(this.m_nDictEventItems); }
																					if(this.eventItems.Count > 0) { m_nDictEventItems0 = new Dictionary<string, int>(this.eventItems); } else { m_nDictEventItems0 = new Dictionary<string, int>(); }
			}
			if (this.tweetsAlreadyLockDungeons.Count > 0) {							sd.WriteId((int)eId.tweetsAlreadyLockDungeons); sd.WriteDataStringList(this.tweetsAlreadyLockDungeons); }
			if (this.haraheriAdventurerLastSelectTime.Count > 0) {					sd.WriteId((int)eId.haraheriAdventurerLastSelectTime);sd.WriteDataStringDictionary(this.haraheriAdventurerLastSelectTime); }
			if (this.noticeEventExecTime.Count > 0) {								sd.WriteId((int)eId.noticeEventExecTime); sd.WriteDataStringDictionary(this.noticeEventExecTime); }
			if (this.addShopItemEventCount.Count > 0) {								sd.WriteId((int)eId.addShopItemEventCount); sd.WriteDataIntDictionary(this.addShopItemEventCount); }
			if (this.addShopItemEventCompleteCount.Count > 0) {						sd.WriteId((int)eId.addShopItemEventCompleteCount); sd.WriteDataIntDictionary(this.addShopItemEventCompleteCount); }
			if (this.isResetMaterialLockStatus) {									sd.WriteId((int)eId.isResetMaterialLockStatus); sd.WriteDataBool(this.isResetMaterialLockStatus); }
			if (this.lastCleanupServerTime != 0) {									sd.WriteId((int)eId.lastCleanupServerTime); sd.WriteDataLong(this.lastCleanupServerTime); }
			if (this.m_nDictReplaceDungeonPlayStartTime.Count > 0) {				sd.WriteId((int)eId.replaceDungeonPlayStartTime); sd.WriteDataLongDictionary(this.m_nDictReplaceDungeonPlayStartTime); }
			if (!string.IsNullOrEmpty(incompleteLockDungeonKey)) {					sd.WriteId((int)eId.incompleteLockDungeonKey); sd.WriteDataString(this.incompleteLockDungeonKey); }
			if (this.rewardItemBoxTableInfoDictionary.Count > 0) {					sd.WriteId((int)eId.rewardItemBoxTableInfoDictionary); sd.WriteDataRewardItemBoxTableInfoDictionary(this.rewardItemBoxTableInfoDictionary); }
			if (this.rewardTreasureBoxTableInfoDictionary.Count > 0) {				sd.WriteId((int)eId.rewardTreasureBoxTableInfoDictionary); sd.WriteDataRewardTreasureBoxTableInfoDictionary(this.rewardTreasureBoxTableInfoDictionary); }
			if (this.m_nLastReceiveMatchEquipmentRewardCount != 0) {				sd.WriteId((int)eId.lastReceiveMatchEquipmentRewardCount); sd.WriteDataInt(this.m_nLastReceiveMatchEquipmentRewardCount); }
			if (this.m_strListItemShopContentsIDs.Count > 0) {						sd.WriteId((int)eId.itemShopContentsIDs); sd.WriteDataStringList(this.m_strListItemShopContentsIDs); }
			if (this.m_bIsInitItemShopContentsIDs) {								sd.WriteId((int)eId.isInitItemShopContentsIDs); sd.WriteDataBool(this.m_bIsInitItemShopContentsIDs); }
			if (this.m_strListItemShopContentsSelected.Count > 0) {					sd.WriteId((int)eId.itemShopContentsSelected); sd.WriteDataStringList(this.m_strListItemShopContentsSelected); }
			if (this.m_nDictInventorySortIndexInfos.Count > 0) {					sd.WriteId((int)eId.inventorySortIndexInfos); sd.WriteDataIntDictionary(this.m_nDictInventorySortIndexInfos); }
			if (this.m_strDictthiefSatoInfos.Count > 0) {							sd.WriteId((int)eId.thiefSatoInfos); sd.WriteDataStringDictionary(this.m_strDictthiefSatoInfos); }
			if (this.m_strDictthiefSatoInfos2.Count > 0) {							sd.WriteId((int)eId.thiefSatoInfos2); sd.WriteDataStringListDictionary(this.m_strDictthiefSatoInfos2); }
			if (this.m_strListThiehSatoOriginItemHistory.Count > 0) {				sd.WriteId((int)eId.thiehSatoOriginItemHistory); sd.WriteDataStringList(this.m_strListThiehSatoOriginItemHistory); }
			if (this.m_strListUnlockJalnotorMusicIDs.Count > 0) {						sd.WriteId((int)eId.unlockJalnotorMusicIDs); sd.WriteDataStringList(this.m_strListUnlockJalnotorMusicIDs); }
			if (this.m_strListJalnotorMusicPlayList.Count > 0) {						sd.WriteId((int)eId.jalnotorMusicPlayList); sd.WriteDataStringList(this.m_strListJalnotorMusicPlayList); }
			// Always written, so a stored -1 or 0 is restored exactly instead of falling back to
			// the Reset value.
			sd.WriteId((int)eId.currentPlayJalnotorMusicIndex); sd.WriteDataInt(m_nCurrentPlayJalnotorMusicIndex);
			if (this.m_strListPlayedBGMList.Count > 0) {							sd.WriteId((int)eId.playedBGMList); sd.WriteDataStringList(this.m_strListPlayedBGMList); }
			if (!string.IsNullOrEmpty(m_strCurrentPlayJalnotorMusicID)) {				sd.WriteId((int)eId.currentPlayJalnotorMusicID); sd.WriteDataString(this.m_strCurrentPlayJalnotorMusicID); }
			if (this.m_strListUnlockJalnotorMusicIDSelected.Count > 0) {				sd.WriteId((int)eId.unlockJalnotorMusicIDSelected); sd.WriteDataStringList(this.m_strListUnlockJalnotorMusicIDSelected); }
			if (this.m_strListOnceDropItemGetMonsterIDList.Count > 0) {				sd.WriteId((int)eId.onceDropItemGetMonsterIDList); sd.WriteDataStringList(this.m_strListOnceDropItemGetMonsterIDList); }
			if (this.m_bDictHaraheriInitialDiscountFlags.Count > 0) {				sd.WriteId((int)eId.haraheriInitialDiscountFlags); sd.WriteDataBoolDictionary(this.m_bDictHaraheriInitialDiscountFlags); }
			if (this.m_nDictHaraheriConfirmedBonusCounts.Count > 0) {				sd.WriteId((int)eId.haraheriConfirmedBonusCounts); sd.WriteDataIntDictionary(this.m_nDictHaraheriConfirmedBonusCounts); }
			if (this.m_strListDictHaraheriBonusResetKeys.Count > 0) {				sd.WriteId((int)eId.haraheriBonusResetKeys); sd.WriteDataStringListDictionary(this.m_strListDictHaraheriBonusResetKeys); }
			if (this.m_nDictLastTweetPresentUnixTimeInfo.Count > 0) {				sd.WriteId((int)eId.lastTweetPresentUnixTimeInfo); sd.WriteDataLongDictionary(this.m_nDictLastTweetPresentUnixTimeInfo); }
			// Closes the object that Read's loop stops at.
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
		}

		/// <summary>
		/// Adds an unlocked dungeon id once; repeated calls with the same id leave the list
		/// unchanged. The update helpers below follow the same rule for their own lists.
		/// </summary>
		public void updateUnlockDungeons(string id) {
			if (!this.unlockDungeons.Contains(id)) {
				this.unlockDungeons.Add(id);
			}
		}

		public void updateUnlockKingDevilDungeons(string id) {
			if (!this.unlockKingDevilDungeons.Contains(id)) {
				this.unlockKingDevilDungeons.Add(id);
			}
		}

		public void updateUnlockEventDungeons(string id) {
			if (!this.unlockEventDungeons.Contains(id)) {
				this.unlockEventDungeons.Add(id);
			}
		}

		public void updateUnlockAlrelinFunctions(string id) {
			// This single id is never added by this method, whatever the caller passes; every
			// other id is added once.
			if (id == "AlrelinFunction_006") {
				return;
			}
			if (!this.unlockAlrelinFunctions.Contains(id)) {
				this.unlockAlrelinFunctions.Add(id);
			}
		}

		public void updateUnlockAlrelinMenus(string id) {
			if(!this.unlockAlrelinMenus.Contains(id)) {
				this.unlockAlrelinMenus.Add(id);
			}
		}

		public void updateUnlockShopItems(string id) {
			if (!this.unlockShopItems.Contains(id)) {
				this.unlockShopItems.Add(id);
			}
		}

		public void updateMenuSelected(string id) {
			if (!this.menuSelected.Contains(id)) {
				this.menuSelected.Add(id);
			}
		}

		public void updateDungeonSelected(string id) {
			if (!this.dungeonSelected.Contains(id)) {
				this.dungeonSelected.Add(id);
			}
		}

		/// <summary>
		/// Removes the id from the selected list only; the unlock lists are left as they are.
		/// </summary>
		public void RemoveDungeonSelected(string id)
		{
			if (this.dungeonSelected.Contains(id))
			{
				this.dungeonSelected.Remove(id);
			}
		}

		public void updateYamadamenuSelected(string id) {
			if (!this.yamadamenuSelected.Contains(id)) {
				this.yamadamenuSelected.Add(id);
			}
		}

		public void updateSpecialDoorSelected(string id) {
			if (!this.specialDoorSelected.Contains(id)) {
				this.specialDoorSelected.Add(id);
			}
		}

		public void updateShopItemPurchased(string id) {
			if (!this.shopItemPurchased.Contains(id)) {
				this.shopItemPurchased.Add(id);
			}
		}

		/// <summary>
		/// Appends every time, so calling it twice with the same id yields two entries, and each
		/// needs its own removeLockDungeon call by index.
		/// </summary>
		public void updateLockDungeon(string id) {
			this.lockDungeonList.Add(id);
		}

		public void updateDungeonCleared(string id) {
			if (! this.clearedDungeon.Contains(id)) {
				this.clearedDungeon.Add(id);
			}
		}

		/// <summary>
		/// Linear scan with string equality; it gives the same answer as
		/// clearedDungeon.Contains(id).
		/// </summary>
		public bool hasClearedDungeon(string id) {
			foreach(string key in clearedDungeon) {
				if(key == id) { return true; }
			}
			return false;
		}

		public void updateEquipedItems(string id) {
			if (!this.equipedItems.Contains(id)) {
				this.equipedItems.Add(id);
			}
		}

		public void removeEquipedItems(string id) {
			if(this.equipedItems.Contains(id)) {
				this.equipedItems.Remove(id);
			}
		}

		/// <summary>
		/// Deletes every equipped item from userItems by uid before clearing the equipped list. The
		/// loop must come first because it enumerates the old list. The slot names are then set to
		/// the _999 ids and the ActualIDs are emptied, so Write omits those four ActualID tags.
		/// </summary>
		public void removeAllEquipedItems() {
			foreach(string itemUid in this.equipedItems) {
				userItems.DeleteItemByUid(itemUid);
			}
			this.equipedItems = new List<string>();
			weapon = "Weapon_999";
			helmet = "Helmet_999";
			armor = "Armor_999";
			shield = "Shield_999";
			weaponActualID = string.Empty;
			helmetActualID = string.Empty;
			armorActualID = string.Empty;
			shieldActualID = string.Empty;
		}

		/// <summary>
		/// Passes straight through to UserItems.AddItem and returns the item it creates.
		/// </summary>
		public UserItem addUserItem(string itemID, int equiped, int lv, int exp, int timestamp, string from) {
			return this.userItems.AddItem(itemID, equiped, lv, exp, timestamp, from);
		}

		public void removeUserItem(int timestamp) {
			this.userItems.DeleteItemByTimestamp(timestamp);
		}

		public UserItem getUserItem(int timestamp) {
			return this.userItems.SearchItemByTimestamp(timestamp);
		}

		/// <summary>
		/// Counts entries in the Item category and, unless ignoreMaterial is true, adds the
		/// weapon-category entries that are materials. Example: 4 items and 3 materials give 7, or
		/// 4 with ignoreMaterial set.
		/// </summary>
		public int getUserItemNum(bool ignoreMaterial = false) {
			int ret = this.userItems.Item.Count;
			if(!ignoreMaterial) {
				ret += getUserMaterialNum();
			}
			return ret;
		}

		// カスタマイズ素材の数のみ取得
		public int getUserMaterialNum() {
			// Counts only entries in the Weapon category for which IsMaterialForWeapon is true,
			// one per entry; other categories are never checked.
			int ret = 0;
			foreach(UserItem item in this.userItems.Weapon) {
				if(item.IsMaterialForWeapon()) {
					ret += 1; // 1ずつ増えていくことにした
				}
			}
			return ret;
		}

		// 武器の所持数を取得(消滅メッセージ報せ)
		public int getUserWeaponNum() {
			// Weapon-category entries minus the materials stored there. Example: 10 entries of
			// which 3 are materials gives 7.
			int ret = this.userItems.Weapon.Count;
			ret -= getUserMaterialNum();
			return ret;
		}

		// 防具(兜＋盾＋鎧)の所持数を取得(消滅メッセージ報せ)
		public int getUserProtectionNum() {
			// Plain sum of the Shield, Armor and Helmet category counts, with no material
			// filtering.
			int ret = 0;
			ret += this.userItems.Shield.Count;
			ret += this.userItems.Armor.Count;
			ret += this.userItems.Helmet.Count;
			return ret;
		}

		/// <summary>
		/// Wraps the single id in a one-element list and returns how many values
		/// InventryItemManager.GetActualItemIDs2 returns for it.
		/// </summary>
		public int getUserItemNum(string itemId) {
			List<string> itemIds = new List<string>();
			itemIds.Add(itemId);
			List<int> actualItemIds = InventryItemManager.GetInstance().GetActualItemIDs2(itemIds);
			return actualItemIds.Count;
		}

		/// <summary>
		/// Resolves the dungeon to its reference dungeon first, creates an empty list the first
		/// time that key is seen, and adds the item id only if it is not already listed.
		/// </summary>
		public void addDungeonsRewards(string dungeonID, string itemID) {
			DungeonsMasterData data = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID, true);
			if(! string.IsNullOrEmpty(data.referenceDungeonID)) {
				dungeonID = data.referenceDungeonID;
			}
			if (! this.userDungeonsRewards.ContainsKey (dungeonID)) {
				this.userDungeonsRewards.Add (dungeonID, new List<string>());
			}
			List<string> itemIDList = this.userDungeonsRewards [dungeonID];
			if(! itemIDList.Contains(itemID)) {
				itemIDList.Add(itemID);
			}
		}

		/// <summary>
		/// Uses the same reference-dungeon resolution as the add methods, then returns the boss or
		/// normal list for that key, or null when nothing was ever recorded. The returned list is
		/// the stored instance, so changes to it persist.
		/// </summary>
		public List<string> getDungeonReward(string dungeonID, bool isBoss) {
			DungeonsMasterData data = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID, true);
			if(! string.IsNullOrEmpty(data.referenceDungeonID)) {
				dungeonID = data.referenceDungeonID;
			}
			if(isBoss) {
				if(!userDungeonsBossRewards.ContainsKey(dungeonID)) { return null; }
				return userDungeonsBossRewards[dungeonID];
			} else {
				if(!userDungeonsRewards.ContainsKey(dungeonID)) { return null; }
				return userDungeonsRewards[dungeonID];
			}
		}

		/// <summary>
		/// Boss counterpart of addDungeonsRewards: same key resolution and duplicate check, stored
		/// in userDungeonsBossRewards.
		/// </summary>
		public void addDungeonsBossRewards(string dungeonID, string itemID) {
			DungeonsMasterData data = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID, true);
			if(! string.IsNullOrEmpty(data.referenceDungeonID)) {
				dungeonID = data.referenceDungeonID;
			}
			if (!this.userDungeonsBossRewards.ContainsKey(dungeonID)) {
				this.userDungeonsBossRewards.Add(dungeonID, new List<string>());
			}
			List<string> itemIDList = this.userDungeonsBossRewards[dungeonID];
			if (!itemIDList.Contains(itemID)) {
				itemIDList.Add(itemID);
			}
		}

		public void mergeDungeonMasterProp() {
            Debug.LogError("@@@ UN-SUPPORTED FUNCTION[mergeDungeonMasterProp]!!");
		}

		/// <summary>
		/// The first clear stores 1 and each later call adds 1. The raw dungeon id is used as the
		/// key, with no reference-dungeon resolution.
		/// </summary>
		public void addDungeonsClearNum(string dungeonID) {
			if (! this.userDungeonsClearNum.ContainsKey (dungeonID)) {
				this.userDungeonsClearNum.Add (dungeonID, 1);
			} else {
				this.userDungeonsClearNum[dungeonID] += 1;
			}
		}
        /// <summary>
        /// Drops the id from both the unlocked and the selected lists, so the dungeon does not stay
        /// marked as seen after removal.
        /// </summary>
        public void removeDungeon(string dungeonID) {
			if(this.unlockDungeons.Contains(dungeonID)) {
				this.unlockDungeons.Remove(dungeonID);
			}
			if(this.dungeonSelected.Contains(dungeonID)) {
				this.dungeonSelected.Remove(dungeonID);
			}
		}

		/// <summary>
		/// Clears selection entries for every king-devil dungeon before replacing the list. The
		/// list is swapped for a new one instead of cleared, so references taken earlier still see
		/// the old ids.
		/// </summary>
		public void removeAllKingDevilDungeons() {
			foreach(string dungeonID in this.unlockKingDevilDungeons) {
				if(this.dungeonSelected.Contains(dungeonID)) {
					this.dungeonSelected.Remove(dungeonID);
				}
			}
			this.unlockKingDevilDungeons = new List<string>();
		}

		/// <summary>
		/// Removes one id from the king-devil unlock list and from the selected list.
		/// </summary>
		public void removeKingDevilDungeon(string dungeonID) {
			if(this.unlockKingDevilDungeons.Contains(dungeonID)) {
				this.unlockKingDevilDungeons.Remove(dungeonID);
			}
			if(this.dungeonSelected.Contains(dungeonID)) {
				this.dungeonSelected.Remove(dungeonID);
			}
		}

		/// <summary>
		/// Event counterpart: removes the id from unlockEventDungeons and dungeonSelected.
		/// </summary>
		public void removeEventDungeon(string dungeonID) {
			if(this.unlockEventDungeons.Contains(dungeonID)) {
				this.unlockEventDungeons.Remove(dungeonID);
			}
			if(this.dungeonSelected.Contains(dungeonID)) {
				this.dungeonSelected.Remove(dungeonID);
			}
		}

		/// <summary>
		/// Copies the record keys into an array because entries are removed during the loop. Each
		/// recorded key that also appears in the master dungeon key array is removed from
		/// unlockEventDungeons, dungeonSelected and eventDungeonRecord; keys not in the master
		/// array are kept.
		/// </summary>
		public void removeUserOldEventDungeon() {
			string[] dungeonKeys = DungeonsMasterManager.GetInstance().GetDungeonsListKeyArray();
			string[] oldEventDungeonKeys = new string[this.eventDungeonRecord.Keys.Count];
			this.eventDungeonRecord.Keys.CopyTo(oldEventDungeonKeys,0);
			for(int key = oldEventDungeonKeys.Length -1; key >= 0; key--) {
				string oldEventDungeonKey = oldEventDungeonKeys[key];
				foreach(string dungeonKey in dungeonKeys) {
					if(oldEventDungeonKey == dungeonKey) {
						this.removeEventDungeon(oldEventDungeonKey);
						this.eventDungeonRecord.Remove(oldEventDungeonKey);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Removes the id from the unlocked functions and from menuSelected, which share the same
		/// ids.
		/// </summary>
		public void removeAlrelinFunctions(string menuID) {
			if(this.unlockAlrelinFunctions.Contains(menuID)) {
				this.unlockAlrelinFunctions.Remove(menuID);
			}
			if(this.menuSelected.Contains(menuID)) {
				this.menuSelected.Remove(menuID);
			}
		}

		/// <summary>
		/// Positions 0 to Count-1 are accepted. The id at that position is also taken out of
		/// tweetsAlreadyLockDungeons before removal, while it can still be read. Any other position
		/// logs an error and changes nothing.
		/// </summary>
		public void removeLockDungeon(int num) {
			if(num >= 0 && num < this.lockDungeonList.Count) {
				if (tweetsAlreadyLockDungeons.Contains(lockDungeonList[num])) {
					tweetsAlreadyLockDungeons.Remove(lockDungeonList[num]);
				}
				this.lockDungeonList.RemoveAt(num);
			} else {
				Debug.LogError("PlayerParams removeLockDungeon index out of range. num:"+num);
			}
		}

		public int getLockDungeonNum() {
			return this.lockDungeonList.Count;
		}

		/// <summary>
		/// Removes the menu id from the unlock list and from yamadamenuSelected, which stores the
		/// same ids.
		/// </summary>
		public void removeAlrelinMenus(string menuID) {
			if(this.unlockAlrelinMenus.Contains(menuID)) {
				this.unlockAlrelinMenus.Remove(menuID);
			}
			if(this.yamadamenuSelected.Contains(menuID)) {
				this.yamadamenuSelected.Remove(menuID);
			}
		}

		public void removeSpecialDoor(string doorID) {
			if(this.specialDoorSelected.Contains(doorID)) {
				this.specialDoorSelected.Remove(doorID);
			}
		}

		/// <summary>
		/// Removes the shop item id if present; shopItemPurchased is not touched.
		/// </summary>
		public void removeShopItems(string id) {
			if(this.unlockShopItems.Contains(id)) {
				this.unlockShopItems.Remove(id);
			}
		}

		/// <summary>
		/// The three methods here delegate straight to UserItems and change nothing in this class.
		/// </summary>
		public void resetAllBase() {
			userItems.resetAllBase();
		}

		public void resetAllMaterial() {
			userItems.resetAllMaterial();
		}

		public void resetEquipByKey(string category) {
			userItems.resetAllEquipedForCategory(category);
		}

		public void addLostItem(int timestamp, string id, int floor) {
            Debug.LogError("@@@ UN-SUPPORTED FUNCTION[addLostItem]!!");
		}

		public void removeLostItem(string id) {
            Debug.LogError("@@@ UN-SUPPORTED FUNCTION[removeLostItem]!!");
		}

		// チュートリアルダンジョンのキーを取得(オセロor節分)
		public string getTutorialDundeonID() {
			// Returns the next queued tutorial dungeon, or null once the queue is empty.
			if(tutorial.Count > 0) {
				return tutorial[0];
			}
			return null;
		}

		// チュートリアルダンジョンを削除
		public void removeTutorialDungeon() {
			// Pops the front of the queue. isTutorialCleared is set whenever the queue is empty
			// afterwards, including when it was already empty before the call.
			if(tutorial.Count > 0) {
				tutorial.RemoveAt(0);
			}
			// 全ダンジョン攻略しているとき
			if(tutorial.Count <= 0) {
				isTutorialCleared = 1;
			}
		}

		/// <summary>
		/// Stores or overwrites the trophy under the reference dungeon id, so a variant and its
		/// reference dungeon share one entry.
		/// </summary>
		public void updateDungeonTrophy(string key, string val) {
			DungeonsMasterData data = DungeonsMasterManager.GetInstance().GetMasterData(key, true);
			if(! string.IsNullOrEmpty(data.referenceDungeonID)) {
				key = data.referenceDungeonID;
			}
			this.dungeonTrophy[key] = val;
		}

		/// <summary>
		/// Resolves the key the same way as updateDungeonTrophy and returns string.Empty when no
		/// trophy is stored.
		/// </summary>
		public string getDungeonTrophy(string key) {
			DungeonsMasterData data = DungeonsMasterManager.GetInstance().GetMasterData(key, true);
			if(! string.IsNullOrEmpty(data.referenceDungeonID)) {
				key = data.referenceDungeonID;
			}
			if(dungeonTrophy.ContainsKey(key)) {
				return dungeonTrophy[key];
			}
			return string.Empty;
		}

		/// <summary>
		/// Inserts or overwrites the value for the key; removeUserOldEventDungeon later deletes
		/// entries from this dictionary.
		/// </summary>
		public void updateEventDungeonRecord(string key, int val) {
			if(this.eventDungeonRecord.ContainsKey(key)) {
				this.eventDungeonRecord[key] = val;
			} else {
				this.eventDungeonRecord.Add(key, val);
			}
		}

		/// <summary>
		/// Adds a setup key once; hasSetupEquipments checks the same list.
		/// </summary>
		public void updateSetupEquipments(string key) {
			if (!this.setupEquipments.Contains(key)) {
				this.setupEquipments.Add(key);
			}
		}

		public bool hasSetupEquipments(string key) {
			return this.setupEquipments.Contains(key);
		}

		public void playerSaveDataRef() {
			Debug.LogError("@@@ UN-SUPPORTED FUNCTION[playerSaveDataRef]!!");
		}

		public void removeDuplicates(List<string> list) {
			Debug.LogError("@@@ UN-SUPPORTED FUNCTION[removeDuplicates]!!");
		}

		/// <summary>
		/// Returns floor(num × cofficient + num × 0.1) as text. Example: num 100 with the default
		/// 0.5 gives floor(50 + 10) = "60".
		/// </summary>
		public string calculateFallRewardNum(float num, float cofficient = 0.5f) {
            return Mathf.Floor(num * cofficient + num * 0.1f).ToString();
		}

		/// <summary>
		/// Returns floor(exp × 0.25 × floor / maxFloor) as text. Example: exp 200, floor 3,
		/// maxFloor 10 gives floor(15) = "15". Since all operands are float, a maxFloor of 0
		/// produces a non-finite value instead of throwing.
		/// </summary>
		public string calculateMiddleRewardExp(float exp, float floor, float maxFloor) {
			return Mathf.Floor((exp * 0.25f * floor/ maxFloor)).ToString();
		}

		public void debugUnlockAllFunction() {
            Debug.LogError("@@@ UN-SUPPORTED FUNCTION[debugUnlockAllFunction]!!");
        }

		/// <summary>
		/// Adds an adventurer id to the unlocked list once.
		/// </summary>
		public void updateUnlockHaraheriAdventurers(string id) {
			if (!this.unlockHaraheriAdventurers.Contains(id)) {
				this.unlockHaraheriAdventurers.Add(id);
			}
		}

		public void updateHaraheriAdventurerSelected(string id) {
			if (!this.haraheriAdventurerSelected.Contains(id)) {
				this.haraheriAdventurerSelected.Add(id);
			}
		}

		/// <summary>
		/// True until updateHaraheriAdventurerSelected has recorded the id.
		/// </summary>
		public bool isHaraheriAdventurerNew(string id) {
			return !this.haraheriAdventurerSelected.Contains(id);
		}

		public void updateHaraheriAdventurerWarnings(string id) {
			if (!m_strListHaraheriAdventurerWanings.Contains(id)) {
				m_strListHaraheriAdventurerWanings.Add(id);
			}
		}

		public void removeHaraheriAdventurerWarnings(string id) {
			if (m_strListHaraheriAdventurerWanings.Contains(id)) {
				m_strListHaraheriAdventurerWanings.Remove(id);
			}
		}

		/// <summary>
		/// True until updateHaraheriAdventurerWarnings has added the id;
		/// removeHaraheriAdventurerWarnings makes it true again.
		/// </summary>
		public bool isHaraheriAdventurerNotWarned(string id) {
			return !m_strListHaraheriAdventurerWanings.Contains(id);
		}

		/// <summary>
		/// Adventurers with no stored level count as level 1.
		/// </summary>
		public int getHaraheriAdventurerLevel(string id) {
			if (haraheriAdventurerLevels.ContainsKey(id)) {
				return haraheriAdventurerLevels[id];
			} else {
				return 1;
			}
		}

		/// <summary>
		/// Raises the level by one, capped at the master data's levelMax. Example: with levelMax 3,
		/// a stored 2 becomes 3, and a stored 3 stays 3. When there is no master data the level is
		/// forced to 1. The result is stored and returned.
		/// </summary>
		public int incrementHaraheriAdventurerLevel(string id) {
			int lv = getHaraheriAdventurerLevel(id) + 1;
			HaraheriAdventurerMasterData masterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(id);
			if(masterData != null) {
				if(lv > masterData.levelMax) {
					lv = masterData.levelMax;
				}
			} else {
				lv = 1;
			}
			if (haraheriAdventurerLevels.ContainsKey(id)) {
				haraheriAdventurerLevels[id] = lv;
			} else {
				haraheriAdventurerLevels.Add(id, lv);
			}
			return lv;
		}

		/// <summary>
		/// Returns true only on the call that first records the id, so a caller can react once to a
		/// newly obtained set.
		/// </summary>
		public bool updateSetEquipHistory(string id) {
			if (!setEquipHistory.Contains(id)) {
				setEquipHistory.Add(id);
				return true;
			} else {
				return false;
			}
		}

		public bool checkSetEquipHistory(string id) {
			return setEquipHistory.Contains(id);
		}

		/// <summary>
		/// Marks the set id as checked; checkSetEquipChecked reports it.
		/// </summary>
		public void updateSetEquipChecked(string id) {
			if (!setEquipChecked.Contains(id)) {
				setEquipChecked.Add(id);
			}
		}

		public bool checkSetEquipChecked(string id) {
			return setEquipChecked.Contains(id);
		}

		/// <summary>
		/// The done-id helpers below each record an id once in their list and report membership
		/// through their check methods.
		/// </summary>
		public void updateDonePresentItemSpellIds(string id) {
			if (!m_strListDonePresentItemSpellIds.Contains(id)) {
				m_strListDonePresentItemSpellIds.Add(id);
			}
		}

		public bool checkDonePresentItemSpellId(string id) {
			return m_strListDonePresentItemSpellIds.Contains(id);
		}

		public void updateDonePresentDungeonSpellIds(string id) {
			if (!m_strListDonePresentDungeonSpellIds.Contains(id)) {
				m_strListDonePresentDungeonSpellIds.Add(id);
			}
		}

		public bool checkDonePresentDungeonSpellId(string id) {
			return m_strListDonePresentDungeonSpellIds.Contains(id);
		}

		public void updateDoneEventItemIds(string id) {
			if (!m_strListDoneEventItemIds.Contains(id)) {
				m_strListDoneEventItemIds.Add(id);
			}
		}

		public bool checkDoneEventItemId(string id) {
			return m_strListDoneEventItemIds.Contains(id);
		}

		public void updateDoneReportDungeonIds(string id) {
			if (!m_strListDoneReportDungeonIds.Contains(id)) {
				m_strListDoneReportDungeonIds.Add(id);
			}
		}

		public bool checkDoneReportDungeonIds(string id) {
			return m_strListDoneReportDungeonIds.Contains(id);
		}

		/// <summary>
		/// The limit comes from DRMasterManager's master data. A limit of 0 or less never blocks.
		/// Otherwise the daily counter is first reset if the day has changed, then compared.
		/// Example: a limit of 3 blocks once three tries have been counted on the same day.
		/// </summary>
		public bool isHikkoshiBlocked() {
			int hikkoshiBlockBorder = DRMasterManager.GetInstance().GetMasterData().hikkoshiBlockBorder;
			if (hikkoshiBlockBorder > 0) {
				updateHikkoshiCount();
				if (hikkoshiTryCount >= hikkoshiBlockBorder) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Clears the try count and start day when blocking is disabled, or when a start day is
		/// recorded and differs from the day of the current server time. Only the day-of-month
		/// number is compared. A start day of 0 means no try has been recorded yet, and nothing is
		/// reset.
		/// </summary>
		private void updateHikkoshiCount() {
			bool isDateChanged = false;
			int hikkoshiBlockBorder = DRMasterManager.GetInstance().GetMasterData().hikkoshiBlockBorder;
			if (hikkoshiBlockBorder <= 0) {
				isDateChanged = true;
			} else {
				if (hikkoshiBlockStartDay != 0) {
					DateTime now = LocaleTimeInfo.ConvUnixTimeToTimeDate(PlayerParamsManager.GetInstance().GetServerTime());
					isDateChanged = hikkoshiBlockStartDay != now.Day;
				}
			}
			if (isDateChanged) {
				hikkoshiTryCount = 0;
				hikkoshiBlockStartDay = 0;
			}
		}

		/// <summary>
		/// The first try records today's day-of-month from server time as the start day, and every
		/// call adds one try.
		/// </summary>
		public void incrementHikkoshiCount() {
			if (hikkoshiBlockStartDay == 0) {
				DateTime now = LocaleTimeInfo.ConvUnixTimeToTimeDate(PlayerParamsManager.GetInstance().GetServerTime());
				hikkoshiBlockStartDay = now.Day;
			}
			hikkoshiTryCount += 1;
		}

		/// <summary>
		/// Takes the current time in milliseconds and keeps the remainder after dividing by
		/// 1,000,000. Example: 12,345,678 ms gives 345678.
		/// </summary>
		public void updateRandomseedForLua() {
			long nowMilliSec = LocaleTimeInfo.ConvDateTimeToUnixTimeMilliSec(DateTime.Now);
			randomseedForLua = (int)(nowMilliSec % 1000000);
		}

		/// <summary>
		/// Keeps only the active entries that also appear in arrCurInfos, without duplicates.
		/// Entries that dropped out are moved to the finished list. Then targetInfo is added if it
		/// is non-empty and new. Example: active [A, B], current [B, C], target C gives [B, C],
		/// records A as finished and returns true; repeating the call returns false.
		/// </summary>
		public bool updateActiveReplaceDungeonInfosAndCheckFirstTime(string targetInfo, string[] arrCurInfos) {
			List<string> newInfos = new List<string>();
			foreach (string info in this.activeReplaceDungeonInfos) {
				bool isRemove = true;
				for (int i = 0; i < arrCurInfos.Length; i++) {
					if (info == arrCurInfos[i]) {
						if (!newInfos.Contains(info)) {
							newInfos.Add(info);
						}
						isRemove = false;
					}
				}
				if (isRemove) {
					if (!m_strListFinishReplaceDungeonInfos.Contains(info)) {
						m_strListFinishReplaceDungeonInfos.Add(info);
					}
				}
			}
			this.activeReplaceDungeonInfos = newInfos;
			if (! string.IsNullOrEmpty(targetInfo) && ! this.activeReplaceDungeonInfos.Contains(targetInfo)) {
				this.activeReplaceDungeonInfos.Add(targetInfo);
				return true;
			} else {
				return false;
			}
		}
		///<summary>
		///どこでも使いそうな誘い文言みたいなので関数置いておく
		///</summary>
		public List<string> GetFinishReplaceDungeonInfos() {
			// Returns the stored list itself, not a copy.
			return m_strListFinishReplaceDungeonInfos;
		}
		///<summary>
		///もし他に使いそうなら引数にbool でフラグ渡して使い分けても良いけど、
		///誘い誘われ呪文だけなら繰り返し呼び出されないので誘い誘われ関数に実装。
		///</summary>
		public void ResetFinishReplaceDungeonInfos() {
			// Replaces the list with a new one, so a list obtained earlier from
			// GetFinishReplaceDungeonInfos keeps its old contents.
			m_strListFinishReplaceDungeonInfos = new List<string>();
		}

		/// <summary>
		/// Records a bonus item id once; checkDoneBonusItemId reads it back.
		/// </summary>
		public void updateDoneBonusItemIds(string id) {
			if (!m_strListDoneBonusItemIds.Contains(id)) {
				m_strListDoneBonusItemIds.Add(id);
			}
		}

		public bool checkDoneBonusItemId(string id) {
			return m_strListDoneBonusItemIds.Contains(id);
		}

        /// <summary>
        /// Dungeon counterpart: records a bonus dungeon id once.
        /// </summary>
        public void updateDoneBonusDungeonIds(string id)
        {
            if (!m_strListDoneBonusDungeonIds.Contains(id))
            {
                m_strListDoneBonusDungeonIds.Add(id);
            }
        }


        public bool checkDoneBonusDungeonId(string id)
        {
            return m_strListDoneBonusDungeonIds.Contains(id);
        }

		// 新しくアクティブとなったイベントダンジョンが他のイベントダンジョンを置き換えるケースの情報を記録
		public bool updateActiveLimitedDungeonEventInfos(string newInfo, string eventID) {
			// Returns false without changes when newInfo is non-empty and already present.
			// Otherwise, if eventID is non-empty, it removes every entry whose text contains
			// eventID, iterating backward so RemoveAt does not skip items. It then appends newInfo
			// and returns true.
			bool retBool = false;
			if (!string.IsNullOrEmpty(newInfo)) {
				if (activeLimitedDungeonEventInfos.Contains(newInfo)) {
					retBool = true;
				}
			}
			if (!retBool) {
				if (activeLimitedDungeonEventInfos.Count > 0 && !string.IsNullOrEmpty(eventID)) {
					for (int i = activeLimitedDungeonEventInfos.Count -1; i >= 0; --i) {
						if (activeLimitedDungeonEventInfos[i].Contains(eventID)) {
							activeLimitedDungeonEventInfos.RemoveAt(i);
						}
					}
				}
				activeLimitedDungeonEventInfos.Add(newInfo);
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Ensures the key exists and then stores the time, so the net effect is to insert or
		/// overwrite the time for id.
		/// </summary>
		public void updateHaraheriAdventurerLastSelectTime(string id, string updateTimeStr) {
			if (!haraheriAdventurerLastSelectTime.ContainsKey(id)) {
				haraheriAdventurerLastSelectTime.Add(id, updateTimeStr);
			}
			haraheriAdventurerLastSelectTime[id] = updateTimeStr;
		}

		/// <summary>
		/// Same insert-or-overwrite behaviour for notice event times.
		/// </summary>
		public void updateNoticeEventExecTime(string id, string updateTimeStr) {
			if (!noticeEventExecTime.ContainsKey(id)) {
				noticeEventExecTime.Add(id, updateTimeStr);
			}
			noticeEventExecTime[id] = updateTimeStr;
		}

		/// <summary>
		/// Returns the first purchase id, in dictionary enumeration order, whose reserved count
		/// exceeds its completed count, or null when none is outstanding.
		/// </summary>
		public string GetNotCompleteAddshopItemEventPurchaseID() {
			foreach(string key in this.addShopItemEventCount.Keys) {
				int count = GetNotCompleteAddshopItemEventCount(key);
				if (count > 0) {
					return key;
				}
			}
			return null;
		}

		/// <summary>
		/// Reserved minus completed, with a missing key in either dictionary read as 0. Example: 3
		/// reserved and 1 completed gives 2. The result is negative when completions outnumber
		/// reservations.
		/// </summary>
		public int GetNotCompleteAddshopItemEventCount(string purchaseID) {
			int reserveCount = (!addShopItemEventCount.ContainsKey(purchaseID)) ? 0 : addShopItemEventCount[purchaseID];
			int compCount = (!addShopItemEventCompleteCount.ContainsKey(purchaseID)) ? 0 : addShopItemEventCompleteCount[purchaseID];
			return reserveCount - compCount;
		}

		/// <summary>
		/// Creates the entry at 0 on first use and then adds count (default 1).
		/// </summary>
		public void AddShopItemEventReserveCount(string purchaseID, int count = 1) {
			if (!addShopItemEventCount.ContainsKey(purchaseID)) {
				addShopItemEventCount.Add(purchaseID, 0);
			}
			addShopItemEventCount[purchaseID] += count;
		}

		/// <summary>
		/// Same as AddShopItemEventReserveCount but for the completed side.
		/// </summary>
		public void AddShopItemEventCompleteCount(string purchaseID, int count = 1) {
			if (!addShopItemEventCompleteCount.ContainsKey(purchaseID)) {
				addShopItemEventCompleteCount.Add(purchaseID, 0);
			}
			addShopItemEventCompleteCount[purchaseID] += count;
		}

		/// <summary>
		/// Records the cleanup time as the given server time minus pastSec, so elapsed time is
		/// measured from that earlier moment.
		/// </summary>
		public void SetLastCleanupTime(long timerApiSec, long pastSec) {
			lastCleanupServerTime = timerApiSec - pastSec;
		}

		/// <summary>
		/// Returns 0 when no cleanup time is recorded, and clamps a current time earlier than the
		/// recorded time to 0. Example: recorded 1000 and current 1600 gives 600.
		/// </summary>
		public long GetTimeFromLastCleanup(long curServerTime) {
			long elapsedSec = 0;
			if (lastCleanupServerTime > 0) {
				elapsedSec = curServerTime - lastCleanupServerTime;
				if (elapsedSec < 0) {
					elapsedSec = 0;
				}
			}
			return elapsedSec;
		}

		/// <summary>
		/// Runs only while cleanupTimeLeft is 0 or more. It moves the recorded cleanup time back by
		/// pastSec plus cleanupTimeLeft, logs the inputs and the result, and sets cleanupTimeLeft
		/// to -1 so later calls do nothing. Example: 10000, pastSec 300 and 200 left gives 9500.
		/// </summary>
		public void CheckCleanupTimeLeftThenInitLastCleanupServerTime(long timerApiSec, long pastSec) {
			if (cleanupTimeLeft >= 0) {
				SetLastCleanupTime(timerApiSec, pastSec + cleanupTimeLeft);
				PlayerParamsManager.GetInstance().AddItemLog("CUTL: "+cleanupTimeLeft, UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
				PlayerParamsManager.GetInstance().AddItemLog("pastSec: "+pastSec, UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
				PlayerParamsManager.GetInstance().AddItemLog("lastCUST: "+lastCleanupServerTime, UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
				PlayerParamsManager.GetInstance().AddItemLog("** INIT CLEANUP TIME **", UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
				cleanupTimeLeft = -1;
			}
		}

		/// <summary>
		/// Stores the current server time for the info key. An existing key is overwritten after a
		/// warning is logged.
		/// </summary>
		public void SetReplaceDungeonStartTime(string info) {
			long curServerTime = PlayerParamsManager.GetInstance().GetServerTime();
			if (!m_nDictReplaceDungeonPlayStartTime.ContainsKey(info)) {
				m_nDictReplaceDungeonPlayStartTime.Add(info, curServerTime);
			} else {
				Debug.LogWarning("alredy exist replace dungeon : "+ info);
				m_nDictReplaceDungeonPlayStartTime[info] = curServerTime;
			}
		}
		
		/// <summary>
		/// Returns the stored start time, or 0 when the key was never set.
		/// </summary>
		public long GetReplaceDungeonStartTime(string info) {
			if (m_nDictReplaceDungeonPlayStartTime.ContainsKey(info)) {
				return m_nDictReplaceDungeonPlayStartTime[info];
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Inserts or overwrites the sort index for the category key.
		/// </summary>
		public void UpdateInventorySortIndexInfos(string key, int val) {
			if (!m_nDictInventorySortIndexInfos.ContainsKey(key)) {
				m_nDictInventorySortIndexInfos.Add(key, val);
			} else {
				m_nDictInventorySortIndexInfos[key] = val;
			}
		}

		/// <summary>
		/// count is the 1-based occurrence number and is expected to be 1 or more. If the list
		/// already reaches that position, the item replaces it; otherwise the item is appended as
		/// the next entry, whatever the gap. Example: [a, b] with count 2 becomes [a, x]; with
		/// count 5 it becomes [a, b, x].
		/// </summary>
		public void AddThiefSatoItem(string floorMonsterId, string itemId, int count) {
			List<string> itemIds = new List<string>();
			if (m_strDictthiefSatoInfos2.ContainsKey(floorMonsterId)) {
				itemIds = m_strDictthiefSatoInfos2[floorMonsterId];
			}
			if (itemIds.Count >= count) {
				itemIds[count - 1] = itemId;
			} else {
				itemIds.Add(itemId);
			}
			m_strDictthiefSatoInfos2[floorMonsterId] = itemIds;
		}

		/// <summary>
		/// Clears only the per-key drop lists; m_strListThiehSatoOriginItemHistory keeps its
		/// entries.
		/// </summary>
		public void ResetThiefSatoItem() {
			m_strDictthiefSatoInfos2.Clear();
		}

		/// <summary>
		/// Reads the counter from the guide dictionary, with 0 when it has not been created yet.
		/// </summary>
		public int GetCastSpellFromSpellSearchVal() {
			if (guide.ContainsKey(c_strCastSpellNumFromSearchID)) {
				return guide[c_strCastSpellNumFromSearchID];
			} else {
				return 0;
			}
		}

		///<summary>
		///スペル捜索からのスペル詠唱回数を加算
		///</summary>
		public void IncrementCastSpellFromSpellSearchVal() {
			// Creates the counter at 0 if needed and then stores the incremented value, so the
			// first call leaves it at 1.
			int num = 0;
			if (guide.ContainsKey(c_strCastSpellNumFromSearchID)) {
				num = guide[c_strCastSpellNumFromSearchID];
			} else {
				guide.Add(c_strCastSpellNumFromSearchID, 0);
			}
			num++;
			guide[c_strCastSpellNumFromSearchID] = num;
		}

		/// <summary>
		/// Returns the stored value, or 0 if SetCastSpellMultiGuideVal has never been called.
		/// </summary>
		public int GetCastSpellMultiGuideVal() {
			if (guide.ContainsKey(c_strCastSpellMultiGuideID)) {
				return guide[c_strCastSpellMultiGuideID];
			} else {
				return 0;
			}
		}

		/// <summary>
		/// Inserts or overwrites the value under its guide key.
		/// </summary>
		public void SetCastSpellMultiGuideVal(int val) {
			if (!guide.ContainsKey(c_strCastSpellMultiGuideID)) {
				guide.Add(c_strCastSpellMultiGuideID, val);
			} else {
				guide[c_strCastSpellMultiGuideID] = val;
			}
		}

		///<summary>
		/// Dungeonspell丨全詠唱解禁状態を取得
		///</summary>
		public bool IsCastSpellMultiButtonEnabled() {
			// Returns false whenever the master data flag isSpellCastAllEnable is off. Otherwise
			// it returns true once either the guide value under
			// DungeonSpellGuide.ShareDungeonSpell2Key or the cast-from-search counter is above 0;
			// a missing key counts as 0.
			if (!DRMasterManager.GetInstance().GetMasterData().isSpellCastAllEnable) {
				return false;
			}
			int shareDungeonSpell2Num = 0;
			if (guide.ContainsKey(DungeonSpellGuide.ShareDungeonSpell2Key)) {
				shareDungeonSpell2Num = guide[DungeonSpellGuide.ShareDungeonSpell2Key];
			}
			int castFromSpellSearch = GetCastSpellFromSpellSearchVal();
			return (shareDungeonSpell2Num > 0 || castFromSpellSearch > 0);
		}
	}
}
