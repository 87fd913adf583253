/// <summary>
/// This holds the server-driven operation settings and feature switches. Each field's meaning is
/// set by the code that reads it.
/// </summary>
public class DRMasterData
{
	/// <summary>
	/// メンテナンスモードON
	/// </summary>
	public bool isMaintenanceMode;
	
	/// <summary>
	/// メンテナンス完了日時
	/// </summary>
	public string finishMaintenanceDate;

	/// <summary>
	/// 最新のアプリバージョン
	/// </summary>
	public string latestAppVersion;
	
	/// <summary>
	/// アプリバージョンを無視
	/// </summary>
	public bool isAppVersionIgnore;
	
	/// <summary>
	/// 審査中アプリバージョン
	/// </summary>
	public string buildCheckVersion;
	
	/// <summary>
	/// 審査中アプリバージョン
	/// </summary>
	public string reviewAppVersion;
	
	/// <summary>
	/// BAN端末
	/// </summary>
	public string[] blockDevices;
	
	/// <summary>
	/// AP1の時間 [m/s]
	/// </summary>
	public int msecPerAp;
	
	/// <summary>
	/// 持ち物最大容量
	/// </summary>
	public int inventryMax;

	/// <summary>
	/// おにぎり回復間隔
	/// </summary>
	public int onigiriInterval;
	
	/// <summary>
	/// おにぎり使用ログの有効時間[s]
	/// </summary>
	public long itemUseLogTimeSec;
	
	/// <summary>
	/// おにぎり使用ログの有効時間[s]
	/// </summary>
	public long itemUseLogTimeSecLow;
	
	/// <summary>
	/// おにぎり使用ログの上限(通常)
	/// </summary>
	public int itemUseLogMax;
	
	/// <summary>
	/// おにぎり使用ログの上限（格安）
	/// </summary>
	public int itemUseLogMaxLow;
	
	/// <summary>
	/// 商品の復元の無効
	/// </summary>
	public bool productRecoverDisable;
	
	/// <summary>
	/// カスタマーサポート機能の有効
	/// </summary>
	public bool customerSupportEnable;

	/// <summary>
	/// 購入履歴機能の有効
	/// </summary>
	public bool purchaseHistoryEnable;

	/// <summary>
	/// アイテム履歴機能の有効
	/// </summary>
	public bool itemHistoryEnable;

	/// <summary>
	/// レジェンド強化機能の有効
	/// </summary>
	public bool legendEnhanceEnable;
	
	/// <summary>
	/// スペルツイート機能の有効
	/// </summary>
	public bool spellTweetEnable;

	/// <summary>
	/// スペルTweet機能を利用できるOS世代
	/// </summary>
	public string borderOsForSpellTweet;

	/// <summary>
	/// 引っ越し機能の有効
	/// </summary>
	public bool hikkoshiEnable;
	
	/// <summary>
	/// 引っ越し機能の説明表示の有効
	/// </summary>
	public bool hikkoshiExplain;

	/// <summary>
	/// 引っ越し機能をブロックする個別フラグの閾値
	/// </summary>
	public int hikkoshiBlockBorder;

	/// <summary>
	/// 引っ越し機能後の待ち時間
	/// </summary>
	public int hikkoshiCompleteInterval;
	
	/// <summary>
	/// スペル失敗機能の有効
	/// </summary>
	public int spellFailBorder;
	
	/// <summary>
	/// アイテム不正ロックの有効
	/// </summary>
	public bool isEnabledFraudLock;
	
	/// <summary>
	/// 不正ユーザリスト最終更新日時
	/// </summary>
	public string updateFraudUserListDate;

	/// <summary>
	/// UDIDリセットユーザリスト
	/// </summary>
	public string updateUdidResetUserListDate;

	/// <summary>
	/// プレゼント最終更新日時
	/// </summary>
	public string updatePresentListDate;
	
	/// <summary>
	/// 要注意ユーザリスト
	/// </summary>
	public string updateSupportUserListDate;

	/// <summary>
	/// 優遇ユーザリスト
	/// </summary>
	public string updatePrivilegedUserDate;

	/// <summary>
	/// お知らせリスト最終更新日時
	/// </summary>
	public string updateEventAnnouncementDate;
	
	/// <summary>
	/// お知らせリストの強制表示
	/// </summary>
	public bool isEventAnnouncementForce;

	/// <summary>
	/// ショップ商品リスト最終更新日時
	/// </summary>
	public string updateShopItemsDate;
	
	/// <summary>
	/// 限定ダンジョン設定最終更新日時
	/// </summary>
	public string updateLockDungeonInfoDate;
	
	/// <summary>
	/// ダウンロードLuaファイルリスト最終更新日時
	/// </summary>
	public string updateLuaFileListDate;
	
	/// <summary>
	/// ダウンロードアセットバンドルファイルリスト最終更新日時
	/// </summary>
	public string updateAssetBundleFileListDate;

	/// <summary>
	/// 新ツイート検索が有効か
	/// </summary>
	public bool isTweetSearchTest;

	/// <summary>
	/// ツイート検索で使用するハッシュタグ
	/// </summary>
	public string strTweetSearchHashTag;

	/// <summary>
	/// ツイート検索で使用するキーワード
	/// </summary>
	public string strTweetSearchKeyWord;

	/// <summary>
	/// ゲーム内ツイートボタン押下時、公式ツイッターへのURLジャンプを行う
	/// </summary>
	public bool isJumpButtonToOfficialTwitter;

	/// <summary>
	/// ツイート本文に付与するURLの文字数
	/// </summary>
	public int twitterUrlLength;

	/// <summary>
	/// ツイート本文に付与する画像に付与する文字数
	/// </summary>
	public int twitterImageLength;

	/// <summary>
	/// Jb検知時のBAN機能（再生）が有効か
	/// </summary>
	public bool isPlayBlockDisableForJB;

	/// <summary>
	/// Jb検知時のBAN機能（課金）が有効か
	/// </summary>
	public bool isPurchaseBlockDisableForJB;

	/// <summary>
	/// Jb検知時のBAN機能（課金OB）が有効か
	/// </summary>
	public bool isPurchaseReportBlockDisableForJB;

	/// <summary>
	/// 課金開始時にJB検知を行うか
	/// </summary>
	public bool isCheckJBWhenPurchase;

	/// <summary>
	/// 空き容量不足の閾値
	/// </summary>
	public int borderStorageMB;

	/// <summary>
	/// 限定ダンジョンのリリースを行うダンジョン名配列
	/// </summary>
	public string[] releaseYamanoteDungeonKeys;

    /// <summary>
    /// ゲストイベントの解禁
    /// </summary>
    public string[] releaseGuestEventKeys;

    /// <summary>
    /// スペシャルダンジョンの解禁
    /// </summary>
    public string[] releaseSeasonEventKeys;

	/// <summary>
	/// ダンジョン情報入れ替え
	/// </summary>
	public string[] replaceDungeonInfos;

	/// <summary>
	/// ママゾンボーナス対象ダンジョン名配列
	/// </summary>
	public string[] mamazonBonusEnableKeys;

	/// <summary>
	/// はらぺこの結晶 装備強化によるボーナスの付与倍率
	/// </summary>
	public float enhanceBonusRate;

	/// <summary>
	/// はらぺこの結晶 同アイテム補正によるボーナスの付与倍率
	/// </summary>
	public float sameItemBonusRate;

	/// <summary>
	/// Gokiの陣を利用可能とするか [true:利用可能 / false: 利用不可]
	/// </summary>
	public bool isUnlockMaroyakaGoki;

	/// <summary>
	/// イベントスキップ機能の解禁 [true:利用可 / false:利用不可]
	/// </summary>
	public bool isUnlockAutoEventSkip;

	/// <summary>
	/// 盗難防止IDリスト
	/// </summary>
	public string[] protectStealItemIDArray;

	/// <summary>
	/// ゴシップ関連のイベント排他制御を有効とするか [true:有効 / false:無効]
	/// </summary>
	public bool isGoshipEventControlEnable;

	/// <summary>
	/// ウェルカムキャンペーン有効フラグ [true:有効 / false:無効]
	/// </summary>
	public bool isWelcomeCampaignEnable;

	/// <summary>
	/// カムバックキャンペーン有効フラグ [true:有効 / false:無効]
	/// </summary>
	public bool isComebackCampaignEnable;

	/// <summary>
	/// カムバックキャンペーン有効になるまでの未ログイン時間（分）
	/// </summary>
	public int timeForComebackCampaign;

	/// <summary>
	/// カムバックキャンペーンのステップ
	/// </summary>
	public int stepForComebackCampaign;

	/// <summary>
	/// ゴシッププロダクト_スタンプシート有効フラグ [true:有効 / false:無効]
	/// </summary>
	public bool isStampSheetEnable;

	/// <summary>
	/// 大臣聖域スキップ有効フラグ [true:有効 / false:無効]
	/// </summary>
	public bool isSearchInfoEnable;

	/// <summary>
	/// カムバック有効期間（分）
	/// </summary>
	public int dateForComebackCampaign;

	/// <summary>
	/// フリーツイート回数有効フラグ [true:有効 / false:無効]
	/// </summary>
	public bool isFreeTweetEnable;

	/// <summary>
	/// ツイートアカウント禁止リスト最終更新日時
	/// </summary>
	public string updateTweetAccountBanListDate;

	/// <summary>
	/// 期間内出現型の限定ダンジョンの設定情報
	/// </summary>
	public string[] limitedDungeonEventInfos;

	/// <summary>
	/// 各ハラぺこ勇者の追加設定用
	/// [ハラぺこ勇者の名前 / 追加エフェクト]
	/// </summary>
	public string[] additionalHaraheriAdventurerArray;

	/// <summary>
	/// リソース再読み込み機能無効フラグ
	/// </summary>
	public bool resourceReloadDisable;

	/// <summary>
	/// 特別イベントの発生するユーザーIDリスト
	/// </summary>
	public string[] specialEventUserIds;

	/// <summary>
	/// ワイルドカード進化素材指定
	/// </summary>
	public string wildcardEvolutionMaterialID;

	/// <summary>
	/// ツイートボーナスプレゼント機能有効フラグ
	/// </summary>
	public bool isEnabledTweetBonusPresent;

	/// <summary>
	/// ツイートボーナスプレゼントの間隔
	/// </summary>
	public long tweetBonusPresentInterval;

	/// <summary>
	/// ツイートボーナスプレゼント個数
	/// </summary>
	public int tweetBonusPresentOnigiriCount;

	/// <summary>
	/// ツイートボーナス受取可能時間
	/// </summary>
	public string tweetBonusPresentOnigiriTimeInfo;

	/// <summary>
	/// ツイートボーナスタイマー演出指示
	/// </summary>
	public string[] tweetBonusPresentInfos;

	/// <summary>
	/// その他
	/// </summary>

	/// <summary>
	/// お知らせリスト更新日時配列
	/// </summary>
	public string[] updateEventAnnouncementDateArray;

	/// <summary>
	/// 表示するメインメニューID配列
	/// </summary>
	public string[] showMainMenuItemIDs;

	/// <summary>
	/// サウンドリスト最終更新日時
	/// </summary>
	public string updateSoundListDate;

	/// <summary>
	/// 何か重大な不具合の起きたスペルのキャンセル機能
	/// </summary>
	public bool isCleanExpiredSpell;

	/// <summary>
	/// イベント限定ショップ有効フラグ
	/// </summary>
	public bool isEnableEventShopItem;
	
	/// <summary>
	/// イベント限定おにぎり商品ID
	/// </summary>
	public string eventShopItemID;

	/// <summary>
	/// イベント限定ショップボーナス用アイテムID
	/// </summary>
	public string eventShopBonusItemID;

	/// <summary>
	/// イベント限定ショップボーナスの対象イベント情報
	/// </summary>
	public string[] eventShopBonusEventInfos;

	/// <summary>
	/// 親子詠唱飛び降りの有効フラグ
	/// </summary>
	public bool isEnabledInviteSpell;

	/// <summary>
	/// 親子詠唱の人数制限
	/// </summary>
	public int inviteMaxCount;
	
	/// <summary>
	/// 親子詠唱期間開始日時
	/// </summary>
	public string inviteSpellTermStartDate;

	/// <summary>
	/// 親子詠唱情報の招待者向けボーナスプレゼント
	/// </summary>
	public string invitePresentBonusItemID;

	/// <summary>
	/// 親子詠唱情報の被招待者向けボーナスプレゼント
	/// </summary>
	public string thanksPresentBonusItemIDPrefix;

	/// <summary>
	/// アドベンチャー画面表示時に出現する特別なハラぺこ勇者に関する情報配列
	/// </summary>
	public string[] haraheriAdventurerUpdateNoticeInfos;

	/// <summary>
	/// 神殿画面のお知らせ情報配列
	/// </summary>
	public string[] noticeEventInfos;

	/// <summary>
	/// 商品配列
	/// </summary>
	public string[] addShopItemInfos;

	/// <summary>
	/// 機能別半封鎖リリース基準とするアプリビルドバージョン
	/// </summary>
	public string hideFunctionsTargetBuildVersion;

	/// <summary>
	/// アイテムコレクション機能有効か
	/// </summary>
	public bool isEnabledItemCollection;

	/// <summary>
	/// プライベートマッチの装備アイテム配列
	/// </summary>
	public string[] privateMatchEquipmentIDs;

	/// <summary>
	/// 期間限定ダンジョンリリース情報
	/// </summary>
	public string[] releaseEventForDayKeys;

	/// <summary>
	/// ゴールデンピラミッドの階層解禁情報
	/// </summary>
	public int releaseGoldenPyramidFloorMax;

	/// <summary>
	/// ゴールデンピラミッドの特別階層ID
	/// </summary>
	public string[] releaseGoldenPyramidSpecialFloorIDs;

	/// <summary>
	/// マッチ装備の特別報酬機能
	/// </summary>
	public bool isEnabledMatchEquipmentReward;

	/// <summary>
	/// 個別出現ショップ商品ID一覧
	/// </summary>
	public string[] privateItemShopContentsIDs;

	/// <summary>
	/// リージョンIDごとにマップ名を置換する情報
	/// </summary>
	public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> replaceMapNameInfos;

	/// <summary>
	/// 各通知ボタンの無効化
	/// </summary>
	public bool isDisableAnnouncementButton;

	/// <summary>
	/// スペルサーチのキャッシュ有効時間(秒)
	/// </summary>
	public int spellSearchCacheSec;

	/// <summary>
	/// アイテム使用ポップアップの「全員使用」ボタン
	/// </summary>
	public bool isSpellCastAllEnable;

	/// <summary>
	/// 課金価格表の更新有効期間
	/// </summary>
	public string priceTableUpdateDate;

	/// <summary>
	/// 低解像度での起動を禁止する情報
	/// </summary>
	public bool isDisabledBootableLowResolutionDeviceListForAndroid;

	/// <summary>
	/// 低解像度での起動を禁止する機種リスト
	/// </summary>
	public string[] bootableLowResolutionDeviceListForAndroid;

	/// <summary>
	/// 低解像度での起動を禁止するAndroidのAPIレベル閾値
	/// </summary>
	public int bootableLowResolutionDeviceAPILevelForAndroid;

	/// <summary>
	/// アイテムコレクションにおいてドロップ率を考慮しないダンジョンリスト
	/// </summary>
	public string[] itemCollectionIgnoreDungeonIDs;

	/// <summary>
	/// カメノユ入浴証獲得最大枚数
	/// </summary>
	public int kamenoyuBadgeMaxCount;

	/// <summary>
	/// MamazonMainMenu用メンバーランク選定基準
	/// </summary>
	public string[] mamazonMemberRankInfos;

	/// <summary>
	/// 撮影モードの有効フラグ
	/// </summary>
	public bool isEnableRecordingMode;

	/// <summary>
	/// 初心者セットのリセット日時
	/// </summary>
	public string beginnerSetResetDate;

	/// <summary>
	/// ハラペコの結晶ボーナスリセット情報
	/// </summary>
	public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<HaraheriBonusResetInfo>> haraheriBonusResetInfos;

	/// <summary>
	/// ハラペコの結晶通常ボタンのONOFF及びセットで(str_num1)円お得をアクティブ条件情報
	/// </summary>
	public string haraheriButtonInfo;

	/// <summary>
	/// KPIターゲティングの際に利用するDataJointにて定義したグループ
	/// </summary>
	public string[] kpiGroupInfos;

	/// <summary>
	/// チュートリアルスキップモードの有効フラグ
	/// </summary>
	public bool isEnableTutorialSkipMode;

	/// <summary>
	/// ダンジョン共通イベント	
	/// </summary>
	public string[] dungeonCommonEvents;

	/// <summary>
	/// 交換所でアイテム交換機能を有効とする
	/// </summary>
	public bool isEnableExchangeItemShop;

	/// <summary>
	/// ヤマダ情報戦線ショートカットボタン
	/// </summary>
	public bool isEnableAlrelinInfoShortcutButton;

	/// <summary>
	/// カレント配送物呪文表示zip更新には継ぎ情報
	/// </summary>
	public string presentItemSpellZipUpdateDate;
}

/// <summary>
/// Each entry holds the reset settings for one bonus reset key.
/// </summary>
public class HaraheriBonusResetInfo
{
	/// <summary>
	/// リセットキー
	/// </summary>
	public string resetKey;
	
	/// <summary>
	/// 初回の割引ボーナスを再度利用可能？
	/// </summary>
	public bool isReactivateInitialDiscount;

	/// <summary>
	/// 割引ボーナスの段階表示回数をリセットする？
	/// </summary>
	public bool isResetConfirmedBonusCount;
}
