/*
 * Holds one dungeon's master settings as a serializable object and answers gameplay queries from
 * them. The two constructors either fill defaults or copy another instance into fresh arrays and
 * lists. Every per-floor getter follows one routing pattern. Normal and special floors read the
 * FloorInfo chosen by specialFloorID and index its arrays by floor minus one. Warp floors read the
 * common master data from DungeonsMasterManager, and event warps read the first entry of another
 * dungeon's base FloorInfo. Guerrilla floors are picked from a shuffled list of matching special
 * floor IDs; other members count rewards, check mission tags, roll a gold ID and cache a localized
 * name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using System.Linq;

/// <summary>
/// Masterdata for dungeons.
/// </summary>
[Serializable()]
public class DungeonsMasterData {

	/// <summary>
	/// Every member has an explicit number and the numbering has gaps, so a theme is identified by
	/// its value rather than its position. None is what GetCurrentFloorTheme returns when no source
	/// supplies a theme.
	/// </summary>
	public enum eTheme : int {
		None = -1,

		Normal = 0,
		Forest = 1,
		Sewer = 2,
		Ghost = 3,
		Final = 4,
		Office = 5,
		Pyramid = 6,
		Shinjuku = 7,		// ★追加	東京の山手線
		ShinOokubo = 8,
		Takadanobaba = 9,
		Mejiro = 10,
		Ikebukuro = 11,
		Ootuka = 12,
		Sugamo = 13,
		Komagome = 14,
		Tabata = 15,
		Nishinippori = 16,
		Nippori = 17,
		Uguisudani = 18,
		Ueno = 19,
		Okatimati = 20,
		Akihabara = 21,
		Kanda = 22,
		Tokyo = 23,
		Yurakutyo = 24,
		DarkA = 25,
		DarkB = 26,
		DarkC = 27,
		DarkD = 28,
		Oosaki = 29,
		Gotanda = 30,
		Meguro = 31,
		Ebisu = 32,
		Beach = 77,
		Hebereke = 78,
		Prison = 79,			// ★追加（刑務所テーマ）
		Department = 80,		// ★追加（デパートテーマ）
		Bronson = 81,       	// ★追加（ブロンソンテーマ）
		Xmas = 82, 				// ★追加（クリスマステーマ）
		Toho = 83,				// ★追加（東京ジャンクションタワーフロア用テーマ）
		Snow = 86,
		Harbor = 87,
		Pumpkin = 88,
		Bessy = 89,
		Goblin = 90,
		Mamaya = 91,
		Selomon = 92,
		Sentou = 93,
		Golf = 94,
		Rougoku = 95,
		Suityu = 96,
		Uematu = 97,
		Shrine = 98,
		LonelyIsland = 99,
	}

	/// <summary>
	/// 初回クリア後の周回でのトロフィーの状態
	/// </summary>
	public enum eTrophyState : int {
		/// <summary>
		/// These members take the implicit values 0, 1 and 2 in this order, so reordering them
		/// changes their numeric values.
		/// </summary>
		Bronze,
		Silver,
		Gold,
	}

	/// <summary>
	/// Returned by GetCurrentMonsterDieAnimPattern, which falls back to Normal when no floor data
	/// is found or the floor type is not handled.
	/// </summary>
	public enum eDieAnim : int {
		Normal,
		Bug,
	}

	/// <summary>
	/// フロアの探索制限時間のデフォルト
	/// </summary>
	public const int DEFAULT_FLOOR_TIME_LIMIT = 20;

	/// <summary>
	/// ブロンズトロフィーのルールに使われる文字列
	/// </summary>
	public const string TROPHY_RULE_NORMAL_CLEAR = "NORMAL_CLEAR";

	/// <summary>
	/// シルバートロフィーのルールに使われる文字列
	/// </summary>
	public const string TROPHY_RULE_PERFECT_CLEAR = "PERFECT_CLEAR";

	/// <summary>
	/// ゴールドトロフィーのルールに使われる文字列
	/// </summary>
	public const string TROPHY_RULE_ITEM_COMPLETE = "ITEM_COMPLETE";

	/// <summary>
	/// ゲリラフロア・最大作成数のデフォルト
	/// </summary>
	public const int DEFAULT_MAX_CREATE_GUERRILLA_FLOOR_COUNT = 2;

	/// <summary>
	/// ゲリラフロア・出現確率のデフォルト
	/// </summary>
	public const float DEFAULT_CREATE_GUERRILLA_FLOOR_RATE = 5.0f;

	/// <summary>
	/// ゲリラフロア・出現確率の加算値のデフォルト
	/// </summary>
	public const float DEFAULT_CREATE_GUERRILLA_FLOOR_ADD_RATE = 1.0f;

	/// <summary>
	/// ゲリラフロア・最大出現確率のデフォルト
	/// </summary>
	public const float DEFAULT_MAX_CREATE_GUERRILLA_FLOOR_RATE = 24.0f;

	public int consumptionAp;			//消費AP(スタミナ)
	public int unlockLevel;				//開放レベル
	public int smallRewardExp;			//転送された時の経験値
	public int bigRewardExp;			//クリアしたときの経験値

	/// <summary>
	/// GetCurrentFloorMax returns this value when neither a special floor entry nor the pyramid
	/// override supplies a count.
	/// </summary>
	public int floorMax;				//ダンジョン総フロア数
	public int rare;					//報酬アイテム判定時に使用
	public string penaltyPrefName;		//ペナルティの対象パラメータ名。キャラのPenalty00～Penalty24から選択
	public int penaltyDamage;			//ダンジョンペナルティ１フロアごとのダメージ

	/// <summary>
	/// perfectRewardItemNum and hasPerfectRewardItem read this array and skip only null or empty
	/// strings.
	/// </summary>
	public string[] perfectRewardItemIDs;		//完全制覇でもらえるアイテムIDリスト。Noneで報酬なし。複数の場合は三つのみ有効
	public int[] perfectRewardItemRates;		//完全制覇でもらえるアイテムの単品レート/10000。完全制覇後にDropItem.xmlのロジックで報酬獲得抽選する。

	/// <summary>
	/// floorDropItemNum and hasFloorDropItem read this array and skip only null or empty strings.
	/// </summary>
	public string[] floorDropItemIDs;			//全フロアクリアでもらえるアイテムIDリスト。Noneで報酬なし。複数の場合は三つのみ有効
	public int[] floorDropItemRates;			//全フロアクリアでもらえるアイテムの単品レート/10000。完全制覇後にDropItem.xmlのロジックで報酬獲得抽選する。

	public int bigRewardBronzeRate;		//残り時間を残してクリアしたときドロップ率　ブロンズ
	public int bigRewardSilverRate;		//残り時間を残してクリアしたときドロップ率　シルバー
	public int bigRewardGoldRate;		//残り時間を残してクリアしたときドロップ率　ゴールド
	public int bigRewardPlatinaRate;	//残り時間を残してクリアしたときドロップ率　プラチナ

	/// <summary>
	/// 制覇報酬見出しと報酬アイテム情報のリスト
	/// </summary>
	public List<RewardItemInfo> rewardItemInfoList;

	public string bigRewardDemo;		//残り時間を残してクリアしたときのデモID

	/// <summary>
	/// 塔詳細：概要で表示する名前、他ガイドで使う名前（ローカライズデータを使用した場合は最後から2番目の『_』以降の文字列が必要）
	/// </summary>
	public string name;

	public string bossSiluet;			//ボスモンスターシルエット

	public string challengeMissionID;	//⑰チャレンジミッションID

	/// <summary>
	/// 各フロアの探索対象物のリスト
	/// </summary>
	public List<DungeonsDetailContentsInfo> detailContentsInfoList;

	/// <summary>
	/// The entry whose specialFloorID is null or empty serves normal floors. Entries with a
	/// specialFloorID serve special floors, and they are also scanned for IDs containing Guerrilla
	/// or Elevator.
	/// </summary>
	public List<FloorInfo> floorInfoList;

	public string dungeonBg;		// BG画像

	/// <summary>
	/// IsFullRecoveryByDead enables the recovery only for the exact, case-sensitive text on; null
	/// or any other text means off.
	/// </summary>
	public string fullRecoveryByDead;	// プレイヤー死亡時のHP＆MP完全回復処理のON/OFF

	public string bronzeTrophyRule;		// ブロンズトロフィー獲得条件
	public string silverTrophyRule;		// シルバートロフィー獲得条件
	public string goldTrophyRule;		// ゴールドトロフィー獲得条件
	public string goldTrophyReward;		// ゴールドトロフィー獲得報酬

	public string difficulty;
	/// <summary>
	/// GetMonsterTypes overwrites this field with its converted text, so after the first call it no
	/// longer holds the raw data value.
	/// </summary>
	public string monsterTypes;
	/// <summary>
	/// isEvent is true only when this equals event exactly.
	/// </summary>
	public string dungeonType;

	public int challengeDungeonKey;						// 塔の鍵セットID
	public string challengeDungeonPopImage;				// 塔の鍵不足時に表示するポップアップに使用するイメージファイル名
	public string challengeDungeonPopPos;				// 塔の鍵不足時に表示するポップアップの表示位置
	public string trendskill;							// 有効なトレンドスキル文字列
	public int dungeonExpireDate;						// ダンジョンに表示する期限、0の場合は表示しない

	/// <summary>
	/// IsEnabledDungeonReferenceNecessaryMissionTag checks the All list first. It ignores the four
	/// per-slot lists whenever All has at least one tag.
	/// </summary>
	public string[] necessaryMissionTagArrayAll;		  // 必須ミッションタグリスト（全装備）	※優先
	public string[] necessaryMissionTagArrayWeapon;		  // 必須ミッションタグリスト（武器）
	public string[] necessaryMissionTagArrayShield;		  // 必須ミッションタグリスト（盾）
	public string[] necessaryMissionTagArrayArmor;		  // 必須ミッションタグリスト（鎧）
	public string[] necessaryMissionTagArrayHelmet;		  // 必須ミッションタグリスト（兜）

	public string referenceDungeonID;					// 参照ダンジョンID

	/// <summary>
	/// GetGoldID walks these entries in order and turns their rate values into cumulative bands on
	/// a roll from 0 to 100.
	/// </summary>
	public DungeonsGoldInfo[] dungeonsGoldInfoArray;    // 傾斜報酬情報リスト

	public int limitStartHour;							// 時間限定開始（設定しない場合は-1）
	public int limitSpaceHour;							// 制限時間（設定しない場合は0）
	public int limitDayOfWeek;							// 曜日

	public string dungeonIconName;						// ダンジョンアイコンファイル名。
	#region ゲリラフロア
	/// <summary>
	/// The four values below feed CalculateAppearGuerrillaFloorRate. The field initializers and the
	/// default constructor both set them to the same default constants.
	/// </summary>
	public int maxCreateGuerrillaFloorCount = DEFAULT_MAX_CREATE_GUERRILLA_FLOOR_COUNT;							// 作成ゲリラフロア数
	public float createGuerrillaFloorRate = DEFAULT_CREATE_GUERRILLA_FLOOR_RATE;									// 作成ゲリラフロア確率
	public float createGuerrillaFloorAddRate = DEFAULT_CREATE_GUERRILLA_FLOOR_ADD_RATE;								// 作成ゲリラフロア確率の加算値
	public float maxCreateGuerrillaFloorRate = DEFAULT_MAX_CREATE_GUERRILLA_FLOOR_RATE;								// 最大作成ゲリラフロア確率
	/// <summary>
	/// ContainsIgnoreGuerrillaFloorNumbers consults this array; null and empty both mean that no
	/// floor is excluded.
	/// </summary>
	public int[] ignoreGuerrillaFloorNumberArray;       // ゲリラフロアの出現を無視するフロア番号のリスト
	#endregion ゲリラフロア

	public string defaultLuckySpellDropContentsID;		// ラッキースペルドロップコンテンツIDデフォルト値

	/// <summary>
	/// IsNecessaryDungeonsKey reports true whenever this array has at least one element, whatever
	/// those elements hold.
	/// </summary>
	public DungeonsKeyInfo[] dungeonsKeyInfoArray;		// 塔の鍵情報配列

	/// <summary>
	/// Only this field initializer sets int.MaxValue. The default constructor leaves it untouched,
	/// and the copy constructor carries over the source value.
	/// </summary>
	public int itemCollectionPriority = int.MaxValue;	//アイテムコレクションの表示優先度

	/// <summary>
	/// デバッグ用ダンジョン。
	/// </summary>
	public bool isDebug = true;

	/// <summary>
	/// Backing field for id. GetCurrentFloorMax compares it directly, and GetLocalizedName builds
	/// its lookup key from it.
	/// </summary>
	private string _id;
	/// <summary>
	/// ID（例：Dungeon_Training）
	/// </summary>
	public string id
	{
		set{ this._id = value;}
		get{ return this._id;}
	}

	/// <summary>
	/// Cache filled by GetLocalizedName. Once it is non-empty, it is returned without another
	/// lookup unless a temporary result is forced.
	/// </summary>
	private string _localizedName;
	public string localizedName
	{
		set{ this._localizedName = value;}
		get{ return this._localizedName;}
	}

	// コンストラクタ
	public DungeonsMasterData(){
		// 初期化
		this.consumptionAp 			= 0;
		this.unlockLevel 			= 9999;
		this.smallRewardExp 		= 0;
		this.bigRewardExp			= 0;

		this.floorMax				= 0;
		this.rare					= 1;
		this.penaltyPrefName		= "Penalty00";
		this.penaltyDamage			= 1;
		this.perfectRewardItemIDs	= null;
		this.perfectRewardItemRates	= null;
		this.floorDropItemIDs		= null;
		this.floorDropItemRates		= null;
		this.bigRewardBronzeRate 	= 0;
		this.bigRewardSilverRate 	= 0;
		this.bigRewardGoldRate 		= 0;
		this.bigRewardPlatinaRate 	= 0;
		// Lists are created empty here, while every array field is left null. Code reading this
		// object can iterate the lists directly but must treat the arrays as possibly null.
		this.rewardItemInfoList		= new List<RewardItemInfo>();
		this.bigRewardDemo 			= null;

		this.detailContentsInfoList	= new List<DungeonsDetailContentsInfo>();
		this.name					= null;
		this.bossSiluet				= null;
		this.challengeMissionID		= null;

		this.floorInfoList			= new List<FloorInfo>();

		this.dungeonBg				= null;
		this.fullRecoveryByDead		= null;
		this.bronzeTrophyRule		= TROPHY_RULE_NORMAL_CLEAR;
		this.silverTrophyRule		= TROPHY_RULE_PERFECT_CLEAR;
		// Joins the two rule strings with a vertical bar, giving PERFECT_CLEAR|ITEM_COMPLETE.
		this.goldTrophyRule			= (TROPHY_RULE_PERFECT_CLEAR + "|" + TROPHY_RULE_ITEM_COMPLETE);
		this.goldTrophyReward		= null;

		this.difficulty				= "easy";
		this.monsterTypes			= null;
		this.dungeonType			= null;
		this.challengeDungeonKey	= 0;
		this.challengeDungeonPopImage = null;
		this.challengeDungeonPopPos = null;
		this.trendskill				= null;
		this.dungeonExpireDate		= 0;
		this.necessaryMissionTagArrayAll	= null;
		this.necessaryMissionTagArrayWeapon	= null;
		this.necessaryMissionTagArrayShield	= null;
		this.necessaryMissionTagArrayArmor	= null;
		this.necessaryMissionTagArrayHelmet	= null;
		this.referenceDungeonID		= null;

		this.dungeonsGoldInfoArray  = null;

		this.limitStartHour			= -1;
		this.limitSpaceHour 		= 0;
		this.limitDayOfWeek 		= -1;

		this.dungeonIconName 		= null;
        this.maxCreateGuerrillaFloorCount = DEFAULT_MAX_CREATE_GUERRILLA_FLOOR_COUNT;
        this.createGuerrillaFloorRate = DEFAULT_CREATE_GUERRILLA_FLOOR_RATE;
        this.createGuerrillaFloorAddRate = DEFAULT_CREATE_GUERRILLA_FLOOR_ADD_RATE;
        this.maxCreateGuerrillaFloorRate = DEFAULT_MAX_CREATE_GUERRILLA_FLOOR_RATE;
        this.ignoreGuerrillaFloorNumberArray = null;
		this.defaultLuckySpellDropContentsID = null;

		this.dungeonsKeyInfoArray	= null;
	}

	// コンストラクタ（コピー）
	public DungeonsMasterData(DungeonsMasterData md){
		// 指定オブジェクトのデータを複製
		this.consumptionAp 			= md.consumptionAp;
		// Value fields and strings are assigned directly. Strings are immutable, so sharing them
		// with the source cannot let one instance change the other's text.
		this.unlockLevel 			= md.unlockLevel;
		this.smallRewardExp 		= md.smallRewardExp;
		this.bigRewardExp 			= md.bigRewardExp;

		this.floorMax				= md.floorMax;
		this.rare					= md.rare;
		this.penaltyPrefName		= md.penaltyPrefName;
		this.penaltyDamage			= md.penaltyDamage;
		// Each array is copied into a new array of equal length, so replacing an element in the
		// copy leaves the source array alone. A null or zero-length source array leaves the field
		// null, because array fields have no initializer.
		if( md.perfectRewardItemIDs != null && md.perfectRewardItemIDs.Length > 0 ){
			this.perfectRewardItemIDs		= new string[ md.perfectRewardItemIDs.Length ];
			md.perfectRewardItemIDs.CopyTo( this.perfectRewardItemIDs, 0 );
		}
		if( md.perfectRewardItemRates != null && md.perfectRewardItemRates.Length > 0 ){
			this.perfectRewardItemRates		= new int[ md.perfectRewardItemRates.Length ];
			md.perfectRewardItemRates.CopyTo( this.perfectRewardItemRates, 0 );
		}
		if( md.floorDropItemIDs != null && md.floorDropItemIDs.Length > 0 ){
			this.floorDropItemIDs			= new string[ md.floorDropItemIDs.Length ];
			md.floorDropItemIDs.CopyTo( this.floorDropItemIDs, 0 );
		}
		if( md.floorDropItemRates != null && md.floorDropItemRates.Length > 0 ){
			this.floorDropItemRates			= new int[ md.floorDropItemRates.Length ];
			md.floorDropItemRates.CopyTo( this.floorDropItemRates, 0 );
		}

		this.bigRewardBronzeRate 	= md.bigRewardBronzeRate;
		this.bigRewardSilverRate	= md.bigRewardSilverRate;
		this.bigRewardGoldRate		= md.bigRewardGoldRate;
		this.bigRewardPlatinaRate	= md.bigRewardPlatinaRate;
		// The new list holds the same element references as the source. A null or empty source
		// gives a fresh empty list, so the copy's lists are never null.
		if( md.rewardItemInfoList != null && md.rewardItemInfoList.Count > 0 ){
			this.rewardItemInfoList		= new List<RewardItemInfo>( md.rewardItemInfoList );
		} else {
			this.rewardItemInfoList		= new List<RewardItemInfo>();
		}
		this.bigRewardDemo 			= md.bigRewardDemo;

		if( md.detailContentsInfoList != null && md.detailContentsInfoList.Count > 0 ) {
		  this.detailContentsInfoList	= new List<DungeonsDetailContentsInfo>( md.detailContentsInfoList );
		}
		else {
		  this.detailContentsInfoList	= new List<DungeonsDetailContentsInfo>();
		}
		this.name					= md.name;
		this.bossSiluet				= md.bossSiluet;
		this.challengeMissionID		= md.challengeMissionID;

		if( md.floorInfoList != null && md.floorInfoList.Count > 0 ){
			this.floorInfoList			= new List<FloorInfo>( md.floorInfoList );
		} else {
			this.floorInfoList			= new List<FloorInfo>();
		}

		this.dungeonBg				= md.dungeonBg;
		this.fullRecoveryByDead		= md.fullRecoveryByDead;
		this.bronzeTrophyRule		= md.bronzeTrophyRule;
		this.silverTrophyRule		= md.silverTrophyRule;
		this.goldTrophyRule			= md.goldTrophyRule;
		this.goldTrophyReward		= md.goldTrophyReward;

		this.difficulty				= md.difficulty;
		this.monsterTypes			= md.monsterTypes;
		this.dungeonType			= md.dungeonType;
		this.challengeDungeonKey	= md.challengeDungeonKey;
		this.challengeDungeonPopImage = md.challengeDungeonPopImage;
		this.challengeDungeonPopPos = md.challengeDungeonPopPos;
		this.trendskill				= md.trendskill;
		this.dungeonExpireDate		= md.dungeonExpireDate;
		if( md.necessaryMissionTagArrayAll != null && md.necessaryMissionTagArrayAll.Length > 0 ){
			this.necessaryMissionTagArrayAll	= new string[ md.necessaryMissionTagArrayAll.Length ];
			md.necessaryMissionTagArrayAll.CopyTo( this.necessaryMissionTagArrayAll, 0 );
		}
		if( md.necessaryMissionTagArrayWeapon != null && md.necessaryMissionTagArrayWeapon.Length > 0 ){
			this.necessaryMissionTagArrayWeapon	= new string[ md.necessaryMissionTagArrayWeapon.Length ];
			md.necessaryMissionTagArrayWeapon.CopyTo( this.necessaryMissionTagArrayWeapon, 0 );
		}
		if( md.necessaryMissionTagArrayShield != null && md.necessaryMissionTagArrayShield.Length > 0 ){
			this.necessaryMissionTagArrayShield	= new string[ md.necessaryMissionTagArrayShield.Length ];
			md.necessaryMissionTagArrayShield.CopyTo( this.necessaryMissionTagArrayShield, 0 );
		}
		if( md.necessaryMissionTagArrayArmor != null && md.necessaryMissionTagArrayArmor.Length > 0 ){
			this.necessaryMissionTagArrayArmor	= new string[ md.necessaryMissionTagArrayArmor.Length ];
			md.necessaryMissionTagArrayArmor.CopyTo( this.necessaryMissionTagArrayArmor, 0 );
		}
		if( md.necessaryMissionTagArrayHelmet != null && md.necessaryMissionTagArrayHelmet.Length > 0 ){
			this.necessaryMissionTagArrayHelmet	= new string[ md.necessaryMissionTagArrayHelmet.Length ];
			md.necessaryMissionTagArrayHelmet.CopyTo( this.necessaryMissionTagArrayHelmet, 0 );
		}
		this.referenceDungeonID		= md.referenceDungeonID;

		if( md.dungeonsGoldInfoArray != null && md.dungeonsGoldInfoArray.Length > 0 ){
			this.dungeonsGoldInfoArray	= new DungeonsGoldInfo[ md.dungeonsGoldInfoArray.Length ];
			md.dungeonsGoldInfoArray.CopyTo( this.dungeonsGoldInfoArray, 0 );
		}

		this.limitStartHour			= md.limitStartHour;
		this.limitSpaceHour 		= md.limitSpaceHour;
		this.limitDayOfWeek 		= md.limitDayOfWeek;

		this.dungeonIconName 		= md.dungeonIconName;

		this.maxCreateGuerrillaFloorCount = md.maxCreateGuerrillaFloorCount;
		this.createGuerrillaFloorRate = md.createGuerrillaFloorRate;
		this.createGuerrillaFloorAddRate = md.createGuerrillaFloorAddRate;
		this.maxCreateGuerrillaFloorRate = md.maxCreateGuerrillaFloorRate;
		if( md.ignoreGuerrillaFloorNumberArray != null && md.ignoreGuerrillaFloorNumberArray.Length > 0 ) {
			this.ignoreGuerrillaFloorNumberArray =  new int[ md.ignoreGuerrillaFloorNumberArray.Length ];
			md.ignoreGuerrillaFloorNumberArray.CopyTo( this.ignoreGuerrillaFloorNumberArray, 0 );
		}
		this.defaultLuckySpellDropContentsID = md.defaultLuckySpellDropContentsID;

		if( md.dungeonsKeyInfoArray != null && md.dungeonsKeyInfoArray.Length > 0 ){
			this.dungeonsKeyInfoArray	= new DungeonsKeyInfo[ md.dungeonsKeyInfoArray.Length ];
			md.dungeonsKeyInfoArray.CopyTo( this.dungeonsKeyInfoArray, 0 );
		}

		// itemCollectionPriority and isDebug are copied last. id and the cached localized name are
		// not copied, so the new instance starts with both null.
		this.itemCollectionPriority = md.itemCollectionPriority;

		this.isDebug = md.isDebug;
	}

	/// <summary>
	/// 表示制限があるダンジョンのIDから実IDへ変換する
	/// </summary>
	/// <param name="lockDungeonID">Lock dungeon ID.</param>
	public static string ConvDungeonIdFromLockDungeonId( int lockDungeonID ){
		// Pads the number to at least four digits with leading zeros. For example, 7 gives
		// Dungeon_Lock_0007, while 12345 keeps all five digits as Dungeon_Lock_12345.
		return( string.Format("Dungeon_Lock_{0:D4}", lockDungeonID) );
	}

	/// <summary>
	/// 完全制覇報酬アイテム数を返す。
	/// </summary>
	public int perfectRewardItemNum{
		get{
			// Counts entries that are neither null nor empty; for {"A", "", null, "B"} the result
			// is 2.
			int cnt = 0;

			if( this.perfectRewardItemIDs == null || this.perfectRewardItemIDs.Length == 0 ){
				return( cnt );
			}

			for( int i=0; i<this.perfectRewardItemIDs.Length; i++ ){
				string itemID = this.perfectRewardItemIDs[i];
				if( !string.IsNullOrEmpty( itemID ) ){
					cnt++;
				}
			}

			return( cnt );
		}
	}

	/// <summary>
	/// 完全制覇報酬アイテムを持っているかどうかを判定する。
	/// </summary>
	public bool hasPerfectRewardItem{
		get{
			// Stops at the first non-empty ID, so the answer equals perfectRewardItemNum > 0
			// without walking the whole array.
			if( this.perfectRewardItemIDs == null || this.perfectRewardItemIDs.Length == 0 ){
				return( false );
			}

			for( int i=0; i<this.perfectRewardItemIDs.Length; i++ ){
				string itemID = this.perfectRewardItemIDs[i];
				if( !string.IsNullOrEmpty( itemID ) ){
					return( true );
				}
			}

			return( false );
		}
	}

	/// <summary>
	/// 全フロアクリア報酬アイテム数を返す。
	/// </summary>
	public int floorDropItemNum{
		get{
			int cnt = 0;

			// Only null is tested here. An empty array runs the loop zero times and still returns
			// 0.
			if( this.floorDropItemIDs == null ){
				return( cnt );
			}

			for( int i=0; i<this.floorDropItemIDs.Length; i++ ){
				string itemID = this.floorDropItemIDs[i];
				if( !string.IsNullOrEmpty( itemID ) ){
					cnt++;
				}
			}

			return( cnt );
		}
	}

	/// <summary>
	/// 全フロアクリア報酬アイテムを持っているかどうかを判定する。
	/// </summary>
	public bool hasFloorDropItem{
		get{
			// Applies the same rule as hasPerfectRewardItem to the floor drop list, returning at
			// the first non-empty ID.
			if( this.floorDropItemIDs != null ){
				for( int i=0; i<this.floorDropItemIDs.Length; i++ ){
					string itemID = this.floorDropItemIDs[i];
					if( !string.IsNullOrEmpty( itemID ) ){
						return( true );
					}
				}
			}

			return( false );
		}
	}

	/// <summary>
	/// プレイヤー死亡時のHP＆MP完全回復処理のON/OFFを返す。
	/// </summary>
	public bool IsFullRecoveryByDead(){
		// String equality here is ordinal and case-sensitive, so On, ON and null all give false.
		return( this.fullRecoveryByDead == "on" );
	}

	/// <summary>
	/// タイプモンスター文字列を返す。
	/// </summary>
	public string GetMonsterTypes(){
		// The result is written back into monsterTypes before it is returned. A second call
		// therefore passes the already converted text to Utility.GetTextWithMonsterType instead of
		// the original data value.
		this.monsterTypes = Utility.GetTextWithMonsterType( this.monsterTypes, false );
		return( this.monsterTypes );
	}

	/// <summary>
	/// イベントかどうかを判定する
	/// ※DungeonTypeがeventならtrue。
	/// </summary>
	public bool isEvent{
		get{
			// Exact, case-sensitive match; null or any other text gives false.
			if( this.dungeonType == "event" ){
				return( true );
			}
			return( false );
		}
	}

	/// <summary>
	/// Find returns the first matching entry or null. With no specialID it picks the base entry,
	/// whose specialFloorID is empty; otherwise it needs an exact specialFloorID match. An unknown
	/// ID yields null, and the per-floor getters then log an error and keep their defaults.
	/// </summary>
	public FloorInfo GetFloorInfo( string specialID = null ) {
		if( string.IsNullOrEmpty( specialID ) ) {
			return this.floorInfoList.Find( ( i ) => string.IsNullOrEmpty( i.specialFloorID ) );
		}
		return this.floorInfoList.Find( ( i ) => i.specialFloorID == specialID );
	}

	/// <summary>
	/// 有効なゲリラフロアが存在するか
	/// </summary>
	public bool IsExistGuerrillaFloor()
	{
		// Builds and shuffles the full guerrilla ID list only to test its count, so the shuffle
		// does not affect the answer.
		var guerrillaFloorIDList = this.CreateGuerrillaFloorIDList( );
		if( guerrillaFloorIDList.Count > 0 ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// ゲリラフロアを計算して有効なゲリラフロアIDを返す
	/// </summary>
	public string CalculateGuerrillaFloorID( string[] ignoreIDArray )
	{
		// ゲリラフロアのIDリストを作成する
		var list = CreateGuerrillaFloorIDList();

		// リストのカウントが0なら返す
		if( list.Count == 0 ) {
			// When floorInfoList has no guerrilla entries, the method logs an error and returns
			// null.
			Debug.LogError( "DungeonsMasterData CalculateGuerrillaFloorID guerrilla floor are not exist." );
			return null;
		}

		// リストのカウントが1か、無視したいIDのカウントとリストのカウントがイコールなら先頭を返す
		var guerrillaFloorID = (string)null;
		// CreateGuerrillaFloorIDList shuffles on each call, so list[0] is a random guerrilla ID.
		// When only one ID exists, or ignoreIDArray has as many entries as the list, that first ID
		// is returned even if it is listed in ignoreIDArray. The length comparison does not check
		// which IDs the array holds.
		if( list.Count == 1 || ( ignoreIDArray != null && ignoreIDArray.Length == list.Count ) ) {
			Debug.LogError( "DungeonsMasterData CalculateGuerrillaFloorID empty guerrilla floorID are not exist." );
			guerrillaFloorID = list[0];
		}
		// 引数がnullなら先頭を返す
		else if( ignoreIDArray == null || ignoreIDArray.Length == 0 ) {
			guerrillaFloorID = list[0];
		}
		// それ以外なら無視しないIDを返す
		else {
			// Returns the first shuffled ID not found in ignoreIDArray; a shuffled list [G2, G1,
			// G3] with ignore {G2} gives G1. If every ID is ignored but the lengths differ, the
			// result is null. For example, ignore {G1, G2, G3, X} against three IDs returns null.
			foreach( var id in list ) {
				var index = System.Array.IndexOf( ignoreIDArray, id );
				if( index < 0 ) {
					guerrillaFloorID = id;
					break;
				}
			}
		}

		return guerrillaFloorID;
	}

	/// <summary>
	/// ゲリラフロアのIDリストを作成する
	/// </summary>
	private List<string> CreateGuerrillaFloorIDList()
	{
		// ゲリラフロアのIDリストを作成する
		var list = new List<string>();
		foreach( var info in this.floorInfoList ) {
			// Entries without a specialFloorID, such as the base floor data, are skipped first, so
			// Contains is never called on null.
			if( string.IsNullOrEmpty( info.specialFloorID ) ) continue;
			if( !info.specialFloorID.Contains( "Guerrilla" ) ) continue;

			list.Add( info.specialFloorID );
		}

		// リストをシャッフルする
		var n = list.Count;
		// This is a Fisher-Yates shuffle. Integer UnityEngine.Random.Range excludes its upper
		// bound, so n + 1 lets k range over 0..n, and an element may stay in place. For three IDs,
		// n becomes 2 and then 1, giving two swaps.
		while (n > 1) {
			n--;
			var k = UnityEngine.Random.Range(0, n + 1);
			var work = list[k];
			list[k] = list[n];
			list[n] = work;
		}
		
		return list;
	}

	/// <summary>
	/// エレベーターフロアが存在するか
	/// </summary>
	public bool IsExistElevatorFloor() {
		// True when GetElevatorFloorID finds any entry; the first match in list order decides.
		var guerrillaFloorID = this.GetElevatorFloorID();
		if( !string.IsNullOrEmpty( guerrillaFloorID ) ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// エレベーターフロアのフロアIDを返す
	/// </summary>
	public string GetElevatorFloorID() {
		foreach( var info in this.floorInfoList ) {
			if( string.IsNullOrEmpty( info.specialFloorID ) ) continue;
			// Uses the same case-sensitive substring test as the guerrilla scan, but returns the
			// first match instead of collecting all of them.
			if( !info.specialFloorID.Contains( "Elevator" ) ) continue;

			return info.specialFloorID;
		}

		return null;
	}

	/// <summary>
	/// ゲリラフロアの出現を無視するフロアか
	/// </summary>
	public bool ContainsIgnoreGuerrillaFloorNumbers( int floorNumber ) {
		var result = false;
		// A null array means no floor is excluded, so the answer is false.
		if( this.ignoreGuerrillaFloorNumberArray == null ) {
			return result;
		}
		if( this.ignoreGuerrillaFloorNumberArray.Length == 0 ) {
			return result;
		}
		
		// 無視するフロア番号でない
		var index = System.Array.IndexOf( this.ignoreGuerrillaFloorNumberArray, floorNumber );
		// Array.IndexOf gives -1 when floorNumber is absent, and any non-negative index means the
		// floor is excluded.
		if( index < 0 ) {
			return result;
		}

		return true;
	}

	/// <summary>
	/// ゲリラフロアが出現する確率を計算する
	/// </summary>
	public float CalculateAppearGuerrillaFloorRate( int beatedCount )
	{
		// The rate grows linearly with beatedCount and is capped. With the defaults 5, 1 and 24,
		// beatedCount 10 gives 15, while 30 gives 35, which the cap lowers to 24. Only an upper
		// bound is applied, so a negative count drops the rate below the base value.
		var rate = Mathf.Min( this.createGuerrillaFloorRate + beatedCount * this.createGuerrillaFloorAddRate, this.maxCreateGuerrillaFloorRate );
		Debug.Log("DungeonsMasterData CalculateAppearGuerrillaFloorRate rate:" + rate + " beatedCount:" + beatedCount +" name:" + name );
		return rate;
	}

	/// <summary>
	/// 必須塔の鍵が存在するか
	/// </summary>
	public bool IsNecessaryDungeonsKey()
	{
		// 必須の塔の鍵がない場合
		if( dungeonsKeyInfoArray == null || dungeonsKeyInfoArray.Length == 0 ) {
			// Only the presence of elements is tested; their contents are not inspected.
			return false;
		}

		return true;
	}

	/// <summary>
	/// With isForceTemporary false, a cached non-empty name is returned at once. Otherwise the key
	/// id + "_Name" is looked up; for id Dungeon_Training the key is Dungeon_Training_Name.
	/// </summary>
	public string GetLocalizedName( bool isForceTemporary = false ){
		// インスタンス化時にローカライズ済みなら実施しない
		if( !string.IsNullOrEmpty( this._localizedName ) && !isForceTemporary ){
			return( this._localizedName );
		}
		
		var key = string.Format( "{0}_Name", this.id );
		string localizedName = LocalizedStringManager.GetInstance().getLocalizedString( key, true );
		// When the manager returns the key unchanged, the lookup counts as having no translation,
		// and the raw name field is used instead, which may be null.
		if( key == localizedName )
			localizedName = this.name;
		
		// A forced temporary lookup returns here, so it neither reads nor overwrites the cached
		// _localizedName.
		if( isForceTemporary ) return localizedName;
		
		this._localizedName = localizedName;
		return( localizedName );
	}

	/// <summary>
	/// Sources are tried in priority order. First comes the floorMapIDs length of a special floor
	/// entry named by specialID. Next, for the Dungeon_EventPiramid ID, a positive
	/// releaseGoldenPyramidFloorMax from DRMasterManager. Otherwise floorMax is used. An unknown
	/// specialID falls through to the later checks instead of failing.
	/// </summary>
	public int GetCurrentFloorMax( string specialID = null ) {
		if( !string.IsNullOrEmpty( specialID ) ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				return fi.floorMapIDs.Length;
			}
		}

		if(this._id == "Dungeon_EventPiramid") {
			DRMasterData drData = DRMasterManager.GetInstance().GetMasterData();
			// A null DR master record, or a zero or negative value in it, is ignored, leaving
			// floorMax in effect.
			if( (drData != null) && (0 < drData.releaseGoldenPyramidFloorMax) ) {
				return drData.releaseGoldenPyramidFloorMax;
			}
		}

		return floorMax;
	}
	/// <summary>
	/// Normal and Special both go through GetFloorInfo(specialID), so a Normal floor gets the base
	/// entry only when specialID is null or empty. Warp and WarpSpecial read fixed themes from the
	/// common master data. EventWarp loads master data by specialID and uses the first theme of its
	/// base FloorInfo. Any other floor type returns None.
	/// </summary>
	public DungeonsMasterData.eTheme GetCurrentFloorTheme( int floor, MapLoader.eFloorType floorType, string specialID = null ) {
		DungeonsMasterData.eTheme theme = DungeonsMasterData.eTheme.None;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				// floor is 1-based, so floor 1 reads floorThemes[0]. The index is not
				// range-checked, so 0 or a floor beyond the array length throws
				// IndexOutOfRangeException.
				theme = fi.floorThemes[floor - 1];
        } else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData GetCurrentFloorTheme info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			theme = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpTheme;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			theme = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpSpecialTheme;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			// Only index 0 of the looked-up FloorInfo is read, so every event warp floor shares
			// one value regardless of floor.
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			theme = fi.floorThemes[0];
		}
		return theme;
	}

	/// <summary>
	/// Follows the same floor-type routing as GetCurrentFloorTheme. The default 0 is returned for
	/// unhandled floor types and when the FloorInfo lookup fails.
	/// </summary>
	public int GetCurrentFloorSubTheme( int floor, MapLoader.eFloorType floorType, string specialID = null ) {
		int subTheme = 0;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				subTheme = fi.floorSubThemes[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData GetCurrentFloorSubTheme info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			subTheme = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpSubTheme;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			subTheme = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpSpecialSubTheme;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			subTheme = fi.floorSubThemes[0];
		}
		return subTheme;
	}

	/// <summary>
	/// Same routing as GetCurrentFloorTheme; false is returned when no branch supplies a value or
	/// the FloorInfo lookup fails.
	/// </summary>
	public bool IsDarkness( int floor, MapLoader.eFloorType floorType, string specialID = null ) {
		bool isDarkness = false;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				isDarkness = fi.isDarknessArray[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData IsDarkness info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			isDarkness = DungeonsMasterManager.GetInstance().GetCommonMasterData().isWarpDarkness;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			isDarkness = DungeonsMasterManager.GetInstance().GetCommonMasterData().isWarpSpecialDarkness;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			isDarkness = fi.isDarknessArray[0];
		}
		return isDarkness;
	}

	/// <summary>
	/// Same routing as GetCurrentFloorTheme; null is returned when no branch supplies a value or
	/// the FloorInfo lookup fails.
	/// </summary>
	public string GetCurrentFloorBottomBG( int floor, MapLoader.eFloorType floorType, string specialID = null ) {
		string bottomBG = null;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				bottomBG = fi.floorBottomBGArray[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData GetCurrentFloorBottomBG info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp  ) {
			bottomBG = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpBottomBG;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial  ) {
			bottomBG = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpSpecialBottomBG;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			bottomBG = fi.floorBottomBGArray[0];
		}
		return bottomBG;
	}

	/// <summary>
	/// フロアごとの死亡演出パターン
	/// </summary>
	public eDieAnim GetCurrentMonsterDieAnimPattern( int floor, MapLoader.eFloorType floorType, string specialID = null) {
		eDieAnim anim = eDieAnim.Normal;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				anim = fi.monsterDieAnimPatternArray[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData GetCurrentMonsterDieAnimPattern info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			anim = DungeonsMasterManager.GetInstance().GetCommonMasterData().warpMonsterDieAnimPattern;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			anim = DungeonsMasterManager.GetInstance().GetCommonMasterData().warpSpecialMonsterDieAnimPattern;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			anim = fi.monsterDieAnimPatternArray[0];
		}
		return anim;
	}

	/// <summary>
	/// Same routing as GetCurrentFloorTheme, starting from DEFAULT_FLOOR_TIME_LIMIT. That default
	/// survives only for unhandled floor types or a missing FloorInfo. A value read from data,
	/// including 0, replaces it unchanged.
	/// </summary>
	public int GetCurrentFloorTimeLimit( int floor, MapLoader.eFloorType floorType, string specialID = null) {
		int floorTimeLimit = DEFAULT_FLOOR_TIME_LIMIT;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				floorTimeLimit = fi.floorTimeLimitArray[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData GetCurrentFloorTimeLimit info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			floorTimeLimit = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpTimeLimit;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			floorTimeLimit = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpSpecialTimeLimit;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			floorTimeLimit = fi.floorTimeLimitArray[0];
		}
		return floorTimeLimit;
	}

	// フロアのゴールゲートのデザインを返す
	public int GetCurrentFloorGoalDoorDesign( int floor, MapLoader.eFloorType floorType, string specialID = null) {
		// Same routing as GetCurrentFloorTheme; 0 is kept when no branch supplies a value.
		int script = 0;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				script = fi.floorGoalDoorDesignArray[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData GetCurrentFloorGoalDoorDesign info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			script = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpGoalDoorDesign;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			script = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpSpecialGoalDoorDesign;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			script = fi.floorGoalDoorDesignArray[0];
		}
		return script;
	}

	/// <summary>
	/// Same routing as GetCurrentFloorTheme; false is kept when no branch supplies a value.
	/// </summary>
	public bool IsCurrentFloorDanger( int floor, MapLoader.eFloorType floorType, string specialID = null) {
		bool isDanger = false;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				isDanger = fi.isDangerFloorArray[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData IsCurrentFloorDanger info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			isDanger = DungeonsMasterManager.GetInstance().GetCommonMasterData().isWarpDangerFloor;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			isDanger = DungeonsMasterManager.GetInstance().GetCommonMasterData().isWarpSpecialDangerFloor;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			isDanger = fi.isDangerFloorArray[0];
		}
		return isDanger;
	}

	/// <summary>
	/// Same routing as GetCurrentFloorTheme; null is kept when no branch supplies a value.
	/// </summary>
	public string GetCurrentFloorDangerPrefName( int floor, MapLoader.eFloorType floorType, string specialID = null) {
		string dangerPrefName = null;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				dangerPrefName = fi.dangerFloorPrefNameArray[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData GetCurrentFloorDangerPrefName info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			dangerPrefName = DungeonsMasterManager.GetInstance().GetCommonMasterData().warpDangerFloorPrefName;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			dangerPrefName = DungeonsMasterManager.GetInstance().GetCommonMasterData().warpSpecialDangerFloorPrefName;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			dangerPrefName = fi.dangerFloorPrefNameArray[0];
		}
		return dangerPrefName;
	}

	/// <summary>
	/// Same routing as GetCurrentFloorTheme; false is kept when no branch supplies a value.
	/// </summary>
	public bool IsCurrentFloorShuffle( int floor, MapLoader.eFloorType floorType, string specialID = null) {
		bool isShuffle = false;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				isShuffle = fi.isShuffleFloor[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData IsCurrentFloorShuffle info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			isShuffle = DungeonsMasterManager.GetInstance().GetCommonMasterData().isWarpShuffleFloor;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			isShuffle = DungeonsMasterManager.GetInstance().GetCommonMasterData().isWarpSpecialShuffleFloor;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			isShuffle = fi.isShuffleFloor[0];
		}
		return isShuffle;
	}

	/// <summary>
	/// Same routing as GetCurrentFloorTheme, followed by a fallback that keeps the returned string
	/// from ever being empty.
	/// </summary>
	public string GetCurrentShuffleType( int floor, MapLoader.eFloorType floorType, string specialID = null) {
		string shuffleType = null;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				shuffleType = fi.shuffleType[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData GetCurrentShuffleType info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			shuffleType = DungeonsMasterManager.GetInstance().GetCommonMasterData().warpShuffleType;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			shuffleType = DungeonsMasterManager.GetInstance().GetCommonMasterData().warpSpecialShuffleType;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			shuffleType = fi.shuffleType[0];
		}

		// The fallback also covers values read from data, so an empty cell in the floor data
		// behaves as All.
		if( string.IsNullOrEmpty( shuffleType ) ){
			shuffleType = "All";
		}

		return shuffleType;
	}

	// フロアBGMを返す
	public string GetCurrentFloorBGM( int floor, MapLoader.eFloorType floorType, string specialID = null ) {
		// Starts at bgm_tower and, after routing, replaces a null or empty value with bgm_tower
		// again, so the result is never empty.
		string bgm = "bgm_tower";
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				bgm = fi.floorBGMs[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData GetCurrentFloorBGM info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			bgm = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpBGM;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			bgm = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpSpecialBGM;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			bgm = fi.floorBGMs[0];
		}

		if( string.IsNullOrEmpty( bgm ) ) {
			bgm = "bgm_tower";
		}

		return bgm;
	}

	public float GetCurrentFloorBGMPitch( int floor, MapLoader.eFloorType floorType, string specialID = null ) {
		// Same routing as GetCurrentFloorTheme, starting from a pitch of 1.0.
		float pitch = 1.0f;
		if ( floorType == MapLoader.eFloorType.Normal || floorType == MapLoader.eFloorType.Special ) {
			FloorInfo fi = this.GetFloorInfo( specialID );
			if( fi != null ) {
				pitch = fi.floorBGMPitches[floor - 1];
			} else { 
				// エラーになるパターンを追加時に把握するため
				Debug.LogError( "DungeonsMasterData GetCurrentFloorBGMPitch info is null. floorType:" + floorType + " specialID:" + specialID );
			}
		} else if( floorType == MapLoader.eFloorType.Warp ) {
			pitch = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpBGMPitch;
		} else if( floorType == MapLoader.eFloorType.WarpSpecial ) {
			pitch = DungeonsMasterManager.GetInstance().GetCommonMasterData().floorWarpSpecialBGMPitch;
		} else if( floorType == MapLoader.eFloorType.EventWarp ) {
			var com = DungeonsMasterManager.GetInstance().GetMasterData( specialID, true, 0 );
			var fi = com.GetFloorInfo();
			pitch = fi.floorBGMPitches[0];
		}

		// A pitch of exactly 0 from any source becomes 1.0, while other values, including
		// negatives, pass through. The exact float comparison matches a configured zero, which is
		// stored as exactly 0.0f.
		if( pitch == 0.0f ) {
			pitch = 1.0f;
		}

		return pitch;
	}

	/// <summary>
	/// 指定フロア、又は指定の特殊フロア番号の詳細アイテムリストを返す
	/// </summary>
	public List<DungeonsDetailItem> GetDetailItemList( int floor = 0, string specialFloorID = null ) {
		// Entries are checked in list order and the first match wins. When specialFloorID is
		// given, only an exact specialFloorID match counts.
		if( this.detailContentsInfoList != null && this.detailContentsInfoList.Count > 0 ) {
			foreach( var dci in this.detailContentsInfoList ) {
				if( !string.IsNullOrEmpty( specialFloorID ) ) {
					if( dci.specialFloorID == specialFloorID ) {
						return dci.detailItemList;
					}
				} else {
					// Without a specialFloorID, an entry matches when either range bound is 0,
					// acting as a catch-all, or when floor is inside the inclusive range. With
					// From 3 and To 5, floors 3 to 5 match. A catch-all placed first shadows every
					// later range, and the default floor 0 matches only catch-alls or ranges
					// starting at 0 or below.
					if( dci.floorRangeFrom == 0 || dci.floorRangeTo == 0 || ( floor >= dci.floorRangeFrom && floor <= dci.floorRangeTo ) ) {
						return dci.detailItemList;
					}
				}
			}
		}

		// Reached when the list is null or empty, or when no entry matches.
		return null;
	}

	/// <summary>
	/// 指定タグ配列で必須ミッションタグの条件を満たすかを返す。
	/// </summary>
	public bool IsEnabledDungeonReferenceNecessaryMissionTag( string[] weaponTags, string[] shieldTags, string[] armorTags, string[] helmetTags ){

		// 必須ミッションタグが何もない場合は制限なし
		bool isEnabled = false;
		// All five lists being null means no restriction. A non-null but empty list skips this
		// shortcut yet still passes below, because an empty All list leads to the per-slot branch,
		// where empty lists count as matched.
		if( this.necessaryMissionTagArrayAll == null && this.necessaryMissionTagArrayWeapon == null && this.necessaryMissionTagArrayShield == null && this.necessaryMissionTagArrayArmor == null && this.necessaryMissionTagArrayHelmet == null ){
			isEnabled = true;
			return( isEnabled );
		}

		// 必須ミッションタグに指定のタグが含まれているかを判定する
		bool isWeaponMatch = false;
		bool isShieldMatch = false;
		bool isArmorMatch = false;
		bool isHelmetMatch = false;

		// When All has tags, each of the four slot tag arrays must contain at least one of them,
		// not necessarily the same one. All {A, B} with weapon {A}, shield {B}, armor {A} and
		// helmet {B} passes. A helmet holding neither A nor B fails. Enumerable.Contains throws
		// ArgumentNullException when an argument array is null.
		if( this.necessaryMissionTagArrayAll != null && this.necessaryMissionTagArrayAll.Length > 0 ){
			foreach( var tagAll in this.necessaryMissionTagArrayAll ){
				if( weaponTags.Contains( tagAll ) ){
					isWeaponMatch = true;
				}
				if( shieldTags.Contains( tagAll ) ){
					isShieldMatch = true;
				}
				if( armorTags.Contains( tagAll ) ){
					isArmorMatch = true;
				}
				if( helmetTags.Contains( tagAll ) ){
					isHelmetMatch = true;
				}
			}
		} else {

			// A slot with no required tags counts as matched. Otherwise one shared tag is enough,
			// and the loop stops at it.
			if( this.necessaryMissionTagArrayWeapon == null || this.necessaryMissionTagArrayWeapon.Length == 0 ){
				isWeaponMatch = true;
			} else {
				foreach( var tagWeapon in this.necessaryMissionTagArrayWeapon ){
					if( weaponTags.Contains( tagWeapon ) ){
						// 必須武器タグが１つでも含まれていればＯＫ
						isWeaponMatch = true;
						break;
					}
				}
			}

			if( this.necessaryMissionTagArrayShield == null || this.necessaryMissionTagArrayShield.Length == 0 ){
				isShieldMatch = true;
			} else {
				foreach( var tagShield in this.necessaryMissionTagArrayShield ){
					if( shieldTags.Contains( tagShield ) ){
						// 必須盾タグが１つでも含まれていればＯＫ
						isShieldMatch = true;
						break;
					}
				}
			}

			if( this.necessaryMissionTagArrayArmor == null || this.necessaryMissionTagArrayArmor.Length == 0 ){
				isArmorMatch = true;
			} else {
				foreach( var tagArmor in this.necessaryMissionTagArrayArmor ){
					if( armorTags.Contains( tagArmor ) ){
						// 必須鎧タグが１つでも含まれていればＯＫ
						isArmorMatch = true;
						break;
					}
				}
			}

			if( this.necessaryMissionTagArrayHelmet == null || this.necessaryMissionTagArrayHelmet.Length == 0 ){
				isHelmetMatch = true;
			} else {
				foreach( var tagHelmet in this.necessaryMissionTagArrayHelmet ){
					if( helmetTags.Contains( tagHelmet ) ){
						// 必須兜タグが１つでも含まれていればＯＫ
						isHelmetMatch = true;
						break;
					}
				}
			}
		}

		// 必須ミッションタグ条件を満たすか判定する
		if( isWeaponMatch ){
			// The nested checks require all four slot results; any false slot leaves isEnabled
			// false.
			if( isShieldMatch ){
				if( isArmorMatch ){
					if( isHelmetMatch ){
						isEnabled = true;
					}
				}
			}
		}

		return( isEnabled );
	}

	/// <summary>
	/// 傾斜報酬情報の情報から算出した傾斜報酬に使用するIDを返す。
	/// </summary>
	public string GetGoldID(){
		string _goldID = null;

		if( this.dungeonsGoldInfoArray != null && this.dungeonsGoldInfoArray.Length > 0 ){

			// 傾斜報酬IDを決定する
			float val = UnityEngine.Random.Range ( 0.0f, 100.0f );
			// Rolls a float from 0 to 100 and walks the bands cumulatively. With rates 30 and 70,
			// a roll of 45 fails the first band because 45 exceeds 30, and rateCount becomes 30.
			// The second band, 30 to 100, then selects its goldID. Both bounds are inclusive, so a
			// roll exactly on a boundary goes to the earlier entry.
			float rateCount = 0.0f;
			foreach( var v in this.dungeonsGoldInfoArray ){
				if( val >= rateCount && val <= v.rate + rateCount ){
					_goldID = v.goldID;
					break;
				}
				rateCount = rateCount + v.rate;
			}
		}

		// The literal Gold_100 is returned in three cases: the rates sum to less than the roll,
		// the array is null or empty, or the chosen entry has an empty goldID.
		if( string.IsNullOrEmpty( _goldID ) ){
			_goldID = "Gold_100"; 
		}

		return( _goldID );
	}
}
