/*
 * A plain container of public fields holding one combatant's battle state, including HP, skill
 * counter, element lists, drop data, revival figures and flags. DungeonSaveData uses it for the
 * player and, keyed by string, for each monster. The constructor only sets starting values and
 * leaves every collection and array null, so callers must create and assign them before use.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステータスセーブデータ.
/// </summary>
public class StatusSaveData
{
	/// <summary>現在HP.</summary>
	public int currentHP;
	/// <summary>スキルカウンター.</summary>
	public int skillCounter;
	/// <summary>フェーズ変化情報</summary>
	public PhaseChangesSaveData[] phaseChangesInfo;
	/// <summary>変身先モンスター.</summary>
	public string metamorphosisMonsterID;
	/// <summary>待機アニメ名.</summary>
	public string idleAnimName;
	/// <summary>特殊攻撃発動時に消えるパーツ名.</summary>
	public string ssDarknessOverlayPartsName;
	/// <summary>発動していないフェーズ変化.</summary>
	public PhaseChangeMasterData.ePhaseChange[] attachInvalidPhaseChanges;
	/// <summary>スキルボーナスパラメータ.</summary>
	public Dictionary<string, int> skillBonusParam;
	/// <summary>出現しているか.</summary>
	public bool isAppear;
	/// <summary>ループアクションのストップ用SEキー</summary>
	public string stopActionLoopSEKey;
	/// <summary>弱属性.</summary>
	public string[] weakElements;
	/// <summary>半減属性.</summary>
	public string[] halfElements;
	/// <summary>無効属性.</summary>
	public string[] invalidElements;
	/// <summary>通常攻撃のタグ</summary>
	public string[] normalAttackTag;
	/// <summary>通常攻撃の行動属性情報.</summary>
	public string[] normalAttackElements;
	/// <summary>カウントダウンアクションのアクション名.</summary>
	public string countdownActionName;
	/// <summary>残りアクション通知カウント.</summary>
	public int remainActionNoticeCount;
	/// <summary>ボスドロップ抽選済みフラグ辞書.</summary>
	public Dictionary<GameEnemyStatus.eBossDropLottery, bool> bossDropLotteryAlreadyFlagDictionary;
	/// <summary>必殺技クリティカルリクエストフラグ.</summary>
	public bool specialPowerCriticalRequest;
	/// <summary>モンスタースケールの上乗せ倍率.</summary>
	public float ssObjectScale;
	/// <summary>モンスターレベル.</summary>
	public int monsterLevel;
	/// <summary>ドロップ情報.</summary>
	public MonsterDropInfo dropInfo;
	/// <summary>スペシャルドロップ情報.</summary>
	public MonsterDropInfo specialDropInfo;
	/// <summary>蘇生HP量.</summary>
	public int resuscitationHP;
	/// <summary>蘇生率.</summary>
	public int resuscitationRate;
	/// <summary>蘇生表示テキスト.</summary>
	public string resuscitationText;
	/// <summary>蘇生カウント.</summary>
	public int resuscitationCount;
	/// <summary>ユニークデータ格納辞書.</summary>
	public Dictionary<string, string> uniqueDataDictionary;
	/// <summary>戦闘中に発動したスキルID格納辞書.</summary>
	public Dictionary<string, int> battleInfoSkillHistory;
	/// <summary>ボスドロップ抽選の参照レベル.</summary>
	public int bossDropReferenceLevel;
	/// <summary>ラッキースペルを看板に持つダンジョンのボス被弾時のレアドロップ品リスト.</summary>
	public List<BossBattleDropInfo> luckySpellBossDropItemInfoList;
	/// <summary>強制ボスドロップアイテム.</summary>
	public bool isForceBossDropItem;
	/// <summary>カウントダウンテキスト出現フラグ.</summary>
	public bool isEnableCountdown;
	/// <summary>ラッキースペル戦闘中.</summary>
	public bool isLuckySpellMode;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public StatusSaveData()
	{
		// Numeric fields start at zero and reference fields at null except where noted. No
		// collection is created here, so code that adds to skillBonusParam or any other dictionary
		// must first assign one.
		currentHP = 0;
		skillCounter = 0;
		phaseChangesInfo = null;
		metamorphosisMonsterID = null;
		idleAnimName = null;
		ssDarknessOverlayPartsName = null;
		attachInvalidPhaseChanges = null;
		skillBonusParam = null;
		// isAppear starts true, unlike the other flags, so a fresh status counts as present until
		// something sets it false.
		isAppear = true;
		stopActionLoopSEKey = null;
		weakElements = null;
		halfElements = null;
		invalidElements = null;
		normalAttackTag = null;
		normalAttackElements = null;
		countdownActionName = null;
		remainActionNoticeCount = 0;
		bossDropLotteryAlreadyFlagDictionary = null;
	specialPowerCriticalRequest = false;
		// The scale multiplier starts at 1.0f rather than 0, so multiplying a scale by it leaves
		// the scale unchanged; a value of 0 would reduce it to nothing.
		ssObjectScale = 1.0f;
		// monsterLevel starts at 1, while bossDropReferenceLevel below starts at 0.
		monsterLevel = 1;
		dropInfo = null;
		specialDropInfo = null;
		resuscitationHP = 0;
		resuscitationRate = 0;
		resuscitationText = null;
		resuscitationCount = 0;
		uniqueDataDictionary = null;
		battleInfoSkillHistory = null;
		bossDropReferenceLevel = 0;
		luckySpellBossDropItemInfoList = null;
		isForceBossDropItem = false;
		// isEnableCountdown is not assigned in this constructor and keeps the bool default of
		// false.
		isLuckySpellMode = false;
	}
}
