/*
 * Loads server-side master settings and answers feature, device, campaign and dungeon-event
 * questions from them. UpdateMasterData downloads a password-protected archive of Lua scripts and
 * loads the Master script through MelteRen. It fills a new DRMasterData with defaults, overrides
 * fields from the global Master table, checks two bonus rates and reports through callbacks. The
 * result stays in the singleton's masterData field, which most query methods read; several of them
 * dereference it without a null check and need a finished load first. Replace-dungeon and
 * limited-dungeon-event methods parse pipe-separated info strings, keep first-time and finished
 * state in SaveDataManager's PlayerParams, and call DungeonEvent Lua functions.
 */
#region Using Directives

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Diagnostics;
using System.Collections.Generic;

using SaveData;

#endregion

/// <summary>
/// Reached through GetInstance, which creates one instance on first use. The constructor is public
/// and does nothing, so an instance made with new has its own masterData, which stays null until
/// its own UpdateMasterData succeeds.
/// </summary>
public class DRMasterManager {

    #region Constants

    /// <summary>
    /// Exclusive upper bound for enhanceBonusRate and sameItemBonusRate. A parsed value of 1.5 is
    /// accepted, while 2.0 or 2.5 marks the whole load as a data error and sends it to the error
    /// callback instead of the complete callback.
    /// </summary>
    private const float MAX_ENHANCE_BONUS_RATE = 2.00f;

    #endregion

    #region Variables

    /// <summary>
    /// Null until the first download whose script defines a Master table; each such load replaces
    /// it with a new object. It is assigned before the rate checks run, so after a rate error it
    /// still holds the freshly parsed values. When the Master table is missing it keeps the
    /// previous object.
    /// </summary>
    private DRMasterData masterData = null;

    /// <summary>
    /// Set by the first GetInstance call and never cleared.
    /// </summary>
    private static DRMasterManager instance = null;

    /// <summary>
    /// Product IDs for which IsUnconsumableItem returns true. Matching is exact and case-sensitive,
    /// so "Ducks" would not match "ducks". The array is public and writable, so any change made to
    /// it alters that check.
    /// </summary>
    public string[] unconsumableItemProductIDs = {"ducks", "hako", "memory", "sato", "kamenoyu", "jalnotor", "pharaoh", "premium"};

    #endregion

    #region Constructor

    public DRMasterManager () {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Lazy creation with a plain null check; every caller after the first gets the same object and
    /// therefore the same masterData.
    /// </summary>
    public static DRMasterManager GetInstance () {
        if (instance != null) {
            return instance;
        }
        instance = new DRMasterManager();
        return instance;
    }

    public DRMasterData GetMasterData () {
        return masterData;
    }

    /// <summary>
    /// Returns at once; the result arrives through one of the callbacks after the download
    /// finishes. On success completeCallback gets the new DRMasterData, or null when the script
    /// defines no Master table. errorCallback gets the downloader's error text, "code:99999" when
    /// the Master script fails to load, or "code:9999" when a bonus rate is out of range. Either
    /// callback may be null, in which case that outcome is not reported.
    /// </summary>
    public void UpdateMasterData (System.Action<DRMasterData> completeCallback, System.Action<string> errorCallback) {
        // The current local time, converted to Unix milliseconds, becomes the p query parameter,
        // so requests made at different moments use different URLs.
        long masterLuaScriptsTimestamp = LocaleTimeInfo.ConvDateTimeToUnixTimeMilliSec(System.DateTime.Now);
        string masterLuaScriptsParameta = "?p=" + WWW.EscapeURL(masterLuaScriptsTimestamp.ToString());
        string url = ServerInfo.MasterZipURL;
        string subFolder = "LuaScripts/";
        string password = AppInfo.zipPass;
        // Success handler. It expects the archive's Master script under contentsFolder plus
        // "LuaScripts/Master/" and does all its work inside this lambda, so masterData changes
        // only after the download succeeds.
        StreamAssetDownloader.GetInstance().StartDownloadRequest(url, masterLuaScriptsParameta, subFolder, () => {
            // This is also the folder deleted recursively at the end of the success path.
            string temporaryFolderPath = FileUtility.contentsFolder + "LuaScripts/Master/";
            string masterLuaFileName = "Master";
            // Runs the Master script in MelteRen's Lua context; the Master global it defines is
            // what getTable reads below. A failed load reports "code:99999" and returns before any
            // master data is built, so masterData keeps its previous value.
            bool isLoaded = MelteRen.GetInstance().LoadLuaScript(temporaryFolderPath, masterLuaFileName);
            if (!isLoaded) {
                if (errorCallback != null) {
                    errorCallback("code:99999");
                }
                return;
            }
            // Fetches the global table named Master. When the script defines none, masterData is
            // left untouched and completeCallback receives null instead of data, so callers must
            // accept a null result on the success path.
            SLua.LuaTable master = MelteRen.GetInstance().luaContext.getTable("Master");
            if (master != null) {
                // セーブデータに含まれないデータは読み込んでおく
                masterData = new DRMasterData();
                // Defaults used when the Master table lacks the matching key; each key found in
                // the loop below overwrites its field. Fields not assigned here, such as the
                // maintenance and version settings, keep whatever DRMasterData initializes them to
                // when their key is absent.
                masterData.inventryMax = 300;
                masterData.msecPerAp = 180000;
                masterData.onigiriInterval = 604800;
                masterData.itemUseLogTimeSec = 2592000L;
                masterData.itemUseLogTimeSecLow = 1296000L;
                masterData.itemUseLogMax = 20000;
                masterData.itemUseLogMaxLow = 10000;
                masterData.hikkoshiBlockBorder = 10;
                masterData.spellFailBorder = 10;
                masterData.enhanceBonusRate = 1.1f;
                masterData.sameItemBonusRate = 1.1f;
                masterData.twitterUrlLength = 23;
                masterData.twitterImageLength = 24;
                masterData.isUnlockMaroyakaGoki = false;
                masterData.isUnlockAutoEventSkip = false;
                // Becomes true only when the Master table contains protectStealItemIDArray.
                // Otherwise the six IDs assigned next stay in place and an error listing them is
                // logged after the loop, but the load still succeeds.
                bool isFinedstealItemIDArray = false;
                masterData.protectStealItemIDArray = new string[] {
                    "ScrollSacred",
                    "ScrollG2",
                    "RingH2",
                    "ScrollF2",
                    "ScrollK2",
                    "ScrollU"
                };
                masterData.timeForComebackCampaign = 2592000;
                masterData.stepForComebackCampaign = 4;
                masterData.dateForComebackCampaign = 1463497200;
                // An absent key leaves these fields null, while the lists defaulted to new
                // string[0] further down come out as empty arrays instead. The two cases differ
                // for any code that checks for null.
                masterData.wildcardEvolutionMaterialID = null;
                masterData.isEnabledTweetBonusPresent = false;
                masterData.tweetBonusPresentInterval = 43200L;
                masterData.tweetBonusPresentOnigiriCount = 30;
                masterData.tweetBonusPresentOnigiriTimeInfo = null;
                masterData.tweetBonusPresentInfos = null;
                masterData.updateEventAnnouncementDateArray = null;
                masterData.showMainMenuItemIDs = null;
                masterData.isEnabledItemCollection = false;
                // Zero here means no floor limit was supplied; the warning after the loop reports
                // this as all Golden Pyramid floors unlocked.
                masterData.releaseGoldenPyramidFloorMax = 0;
                masterData.isEnabledMatchEquipmentReward = false;
                masterData.replaceMapNameInfos = null;
                masterData.privateItemShopContentsIDs = null;
                masterData.spellSearchCacheSec = 180;
                masterData.priceTableUpdateDate = null;
                masterData.bootableLowResolutionDeviceListForAndroid = null;
                masterData.bootableLowResolutionDeviceAPILevelForAndroid = 21;
                masterData.itemCollectionIgnoreDungeonIDs = new string[0];
                masterData.mamazonMemberRankInfos = new string[0];
                masterData.isEnableRecordingMode = false;
                masterData.kpiGroupInfos = new string[0];
                masterData.isEnableTutorialSkipMode = false;
                masterData.dungeonCommonEvents = new string[0];
                masterData.isEnableExchangeItemShop = false;
                masterData.isEnableAlrelinInfoShortcutButton = false;
                masterData.presentItemSpellZipUpdateDate = null;
                // Set when either bonus rate reaches MAX_ENHANCE_BONUS_RATE. The loop keeps going,
                // so every key is still read, and afterwards the flag picks the error callback.
                bool isDataError = false;
                // Walks every key of Master. Scalars are read from the value's ToString text: a
                // Lua boolean gives "True" or "False", which bool.Parse accepts, and a Lua number
                // 300 gives "300", which int.Parse accepts, while 1.5 would make int.Parse throw.
                // Nothing here catches a FormatException, so one malformed value aborts the rest
                // of the handler. Keys not listed are ignored, and each list key is fetched again
                // by its dotted path rather than taken from pair.value.
                foreach (SLua.LuaTable.TablePair pair in master) {
                    string key = pair.key.ToString();
                    string val = pair.value.ToString();
                    if (key == "isMaintenanceMode") {
                        masterData.isMaintenanceMode = bool.Parse(val);
                    } else if (key == "finishMaintenanceDate") {
                        masterData.finishMaintenanceDate = val;
                    } else if (key == "latestAppVersion_Android") {
                        // Only the _Android-suffixed variants of platform-specific keys are read;
                        // they land in unsuffixed fields such as latestAppVersion.
                        masterData.latestAppVersion = val;
                    } else if (key == "isAppVersionIgnore_Android") {
                        masterData.isAppVersionIgnore = bool.Parse(val);
                    } else if (key == "blockDevices_Android") {
                        // List values are looked up again as Master.<key> in the Lua context and
                        // flattened by GetStringArray, which keeps the values and drops the keys.
                        SLua.LuaTable masterBlockDevices = MelteRen.GetInstance().luaContext.getTable("Master.blockDevices_Android");
                        masterData.blockDevices = GetStringArray(masterBlockDevices);
                    } else if (key == "borderOsForSpellTweet_Android") {
                        masterData.borderOsForSpellTweet = val;
                    } else if(key == "reviewAppVersion_Android") {
                        masterData.reviewAppVersion = val;
                    } else if(key == "buildCheckVersion_Android") {
                        masterData.buildCheckVersion = val;
                    } else if(key == "borderStorageMB_Android") {
                        // borderStorageMB feeds IsLowStorageDevice; zero or a negative value there
                        // turns the storage check off.
                        masterData.borderStorageMB = int.Parse(val);
                    } else if(key == "hikkoshiEnable_Android") {
                        masterData.hikkoshiEnable = bool.Parse(val);
                    } else if(key == "hikkoshiBlockBorder_Android") {
                        masterData.hikkoshiBlockBorder = int.Parse(val);
                    } else if (key == "hideFunctionsTargetBuildVersion_Android") {
                        masterData.hideFunctionsTargetBuildVersion = val;
                    } else if (key == "isPlayBlockDisableForJB_Android") {
                        masterData.isPlayBlockDisableForJB = bool.Parse(val);
                    } else if (key == "isPurchaseBlockDisableForJB_Android") {
                        masterData.isPurchaseBlockDisableForJB = bool.Parse(val);
                    } else if (key == "isPurchaseReportBlockDisableForJB_Android") {
                        masterData.isPurchaseReportBlockDisableForJB = bool.Parse(val);
                    } else if (key == "isCheckJBWhenPurchase_Android") {
                        masterData.isCheckJBWhenPurchase = bool.Parse(val);
                    } else if(key == "msecPerAp") {
                        masterData.msecPerAp = int.Parse(val);
                    } else if(key == "inventryMax") {
                        masterData.inventryMax = int.Parse(val);
                    } else if(key == "onigiriInterval") {
                        masterData.onigiriInterval = int.Parse(val);
                    } else if(key == "itemUseLogTimeSec") {
                        masterData.itemUseLogTimeSec = long.Parse(val);
                    } else if(key == "itemUseLogTimeSecLow") {
                        masterData.itemUseLogTimeSecLow = long.Parse(val);
                    } else if(key == "itemUseLogMax") {
                        masterData.itemUseLogMax = int.Parse(val);
                    } else if(key == "itemUseLogMaxLow") {
                        masterData.itemUseLogMaxLow = int.Parse(val);
                    } else if(key == "productRecoverDisable") {
                        masterData.productRecoverDisable = bool.Parse(val);
                    } else if(key == "customerSupportEnable") {
                        masterData.customerSupportEnable = bool.Parse(val);
                    } else if(key == "purchaseHistoryEnable") {
                        masterData.purchaseHistoryEnable = bool.Parse(val);
                    } else if(key == "itemHistoryEnable") {
                        masterData.itemHistoryEnable = bool.Parse(val);
                    } else if(key == "legendEnhanceEnable") {
                        masterData.legendEnhanceEnable = bool.Parse(val);
                    } else if(key == "spellTweetEnable") {
                        masterData.spellTweetEnable = bool.Parse(val);
                    } else if(key == "spellFailBorder") {
                        masterData.spellFailBorder = int.Parse(val);
                    } else if(key == "isEnabledFraudLock") {
                        masterData.isEnabledFraudLock = bool.Parse(val);
                    } else if(key == "updateFraudUserListDate") {
                        masterData.updateFraudUserListDate = val;
                    } else if(key == "updateUdidResetUserListDate") {
                        masterData.updateUdidResetUserListDate = val;
                    } else if(key == "updatePresentListDate") {
                        masterData.updatePresentListDate = val;
                    } else if(key == "updateSupportUserListDate") {
                        masterData.updateSupportUserListDate = val;
                    } else if(key == "updatePrivilegedUserDate") {
                        masterData.updatePrivilegedUserDate = val;
                    } else if(key == "updateEventAnnouncementDate") {
                        masterData.updateEventAnnouncementDate = val;
                    } else if (key == "isEventAnnouncementForce") {
                        masterData.isEventAnnouncementForce = bool.Parse(val);
                    } else if(key == "updateShopItemsDate") {
                        masterData.updateShopItemsDate = val;
                    } else if(key == "updateLockDungeonInfoDate") {
                        masterData.updateLockDungeonInfoDate = val;
                    } else if(key == "updateLuaFileListDate") {
                        masterData.updateLuaFileListDate = val;
                    } else if(key == "updateAssetBundleFileListDate_Android") {
                        masterData.updateAssetBundleFileListDate = val;
                    } else if(key == "hikkoshiCompleteInterval") {
                        masterData.hikkoshiCompleteInterval = int.Parse(val);
                    } else if(key == "isTweetSearchTest") {
                        masterData.isTweetSearchTest = bool.Parse(val);
                    } else if(key == "strTweetSearchHashTag") {
                        masterData.strTweetSearchHashTag = val;
                    } else if(key == "strTweetSearchKeyWord") {
                        masterData.strTweetSearchKeyWord = val;
                    } else if(key == "isJumpButtonToOfficialTwitter") {
                        masterData.isJumpButtonToOfficialTwitter = bool.Parse(val);
                    } else if (key == "twitterUrlLength") {
                        masterData.twitterUrlLength = int.Parse(val);
                    } else if (key == "twitterImageLength") {
                        masterData.twitterImageLength = int.Parse(val);
                    } else if(key == "releaseYamanoteDungeonKeys") {
                        SLua.LuaTable masterReleaseYamanoteDungeonKeys = MelteRen.GetInstance().luaContext.getTable("Master.releaseYamanoteDungeonKeys");
                        masterData.releaseYamanoteDungeonKeys = GetStringArray(masterReleaseYamanoteDungeonKeys);
                    } else if(key == "releaseGuestEventKeys") {
                        SLua.LuaTable masterReleaseGuestEventKeys = MelteRen.GetInstance().luaContext.getTable("Master.releaseGuestEventKeys");
                        masterData.releaseGuestEventKeys = GetStringArray(masterReleaseGuestEventKeys);
                    } else if(key == "releaseSeasonEventKeys") {
                        SLua.LuaTable masterReleaseSeasonEventKeys = MelteRen.GetInstance().luaContext.getTable("Master.releaseSeasonEventKeys");
                        masterData.releaseSeasonEventKeys = GetStringArray(masterReleaseSeasonEventKeys);
                    } else if(key == "replaceDungeonInfos") {
                        SLua.LuaTable masterReplaceDungeonInfos = MelteRen.GetInstance().luaContext.getTable("Master.replaceDungeonInfos");
                        masterData.replaceDungeonInfos = GetStringArray(masterReplaceDungeonInfos);
                    } else if(key == "mamazonBonusEnableKeys") {
                        SLua.LuaTable masterMamazonBonusEnableKeys = MelteRen.GetInstance().luaContext.getTable("Master.mamazonBonusEnableKeys");
                        masterData.mamazonBonusEnableKeys = GetStringArray(masterMamazonBonusEnableKeys);
                    } else if(key == "enhanceBonusRate") {
                        // Parsed as float and checked right away. The value is stored even when it
                        // reaches the limit, so the error message built after the loop can report
                        // it.
                        masterData.enhanceBonusRate = float.Parse(val);
                        if (masterData.enhanceBonusRate >= MAX_ENHANCE_BONUS_RATE) {
                            isDataError = true;
                        }
                    } else if(key == "sameItemBonusRate") {
                        masterData.sameItemBonusRate = float.Parse(val);
                        if (masterData.sameItemBonusRate >= MAX_ENHANCE_BONUS_RATE) {
                            isDataError = true;
                        }
                    }else if(key == "isUnlockMaroyakaGoki") {
                        masterData.isUnlockMaroyakaGoki = bool.Parse(val);
                    } else if(key == "isUnlockAutoEventSkip") {
                        masterData.isUnlockAutoEventSkip = bool.Parse(val);
                    } else if(key == "protectStealItemIDArray") {
                        SLua.LuaTable protectStealItemIDArray = MelteRen.GetInstance().luaContext.getTable("Master.protectStealItemIDArray");
                        masterData.protectStealItemIDArray = GetStringArray(protectStealItemIDArray);
                        isFinedstealItemIDArray = true;
                    } else if(key == "isGoshipEventControlEnable") {
                        masterData.isGoshipEventControlEnable = bool.Parse(val);
                    } else if(key == "isWelcomeCampaignEnable") {
                        masterData.isWelcomeCampaignEnable = bool.Parse(val);
                    } else if(key == "isComebackCampaignEnable") {
                        masterData.isComebackCampaignEnable = bool.Parse(val);
                    } else if(key == "timeForComebackCampaign") {
                        masterData.timeForComebackCampaign = int.Parse(val);
                    } else if(key == "stepForComebackCampaign") {
                        masterData.stepForComebackCampaign = int.Parse(val);
                    } else if(key == "isStampSheetEnable") {
                        masterData.isStampSheetEnable = bool.Parse(val);
                    } else if(key == "isSearchInfoEnable") {
                        masterData.isSearchInfoEnable = bool.Parse(val);
                    } else if(key == "dateForComebackCampaign") {
                        // Read with int.Parse, so a value beyond the int range throws
                        // OverflowException and stops the handler like any other parse failure.
                        masterData.dateForComebackCampaign = int.Parse(val);
                    } else if(key == "isFreeTweetEnable") {
                        masterData.isFreeTweetEnable = bool.Parse(val);
                    } else if(key == "updateTweetAccountBanListDate") {
                        masterData.updateTweetAccountBanListDate = val;
                    } else if(key == "limitedDungeonEventInfos") {
                        SLua.LuaTable masterLimitedDungeonEventInfos = MelteRen.GetInstance().luaContext.getTable("Master.limitedDungeonEventInfos");
                        masterData.limitedDungeonEventInfos = GetStringArray(masterLimitedDungeonEventInfos);
                    } else if(key == "additionalHaraheriAdventurerArray") {
                        SLua.LuaTable additionalHaraheriAdventurerArray = MelteRen.GetInstance().luaContext.getTable("Master.additionalHaraheriAdventurerArray");
                        masterData.additionalHaraheriAdventurerArray = GetStringArray(additionalHaraheriAdventurerArray);
                    } else if(key == "resourceReloadDisable") {
                        masterData.resourceReloadDisable = bool.Parse(val);
                    } else if(key == "specialEventUserIds") {
                        SLua.LuaTable masterSpecialEventUserIds = MelteRen.GetInstance().luaContext.getTable("Master.specialEventUserIds");
                        masterData.specialEventUserIds = GetStringArray(masterSpecialEventUserIds);
                    } else if (key == "wildcardEvolutionMaterialID") {
                        masterData.wildcardEvolutionMaterialID = val;
                    } else if (key == "isEnabledTweetBonusPresent") {
                        masterData.isEnabledTweetBonusPresent = bool.Parse(val);
                    } else if (key == "tweetBonusPresentInterval") {
                        // Read with long.Parse, unlike the neighbouring int fields, so values
                        // above the int range are accepted here.
                        masterData.tweetBonusPresentInterval = long.Parse(val);
                    } else if (key == "tweetBonusPresentOnigiriCount") {
                        masterData.tweetBonusPresentOnigiriCount = int.Parse(val);
                    } else if (key == "tweetBonusPresentOnigiriTimeInfo") {
                        masterData.tweetBonusPresentOnigiriTimeInfo = val;
                    } else if (key == "tweetBonusPresentInfos") {
                        SLua.LuaTable masterTweetBonusPresentInfos = MelteRen.GetInstance().luaContext.getTable("Master.tweetBonusPresentInfos");
                        masterData.tweetBonusPresentInfos = GetStringArray(masterTweetBonusPresentInfos);
                    } else if (key == "updateEventAnnouncementDateArray") {
                        SLua.LuaTable masterUpdateEventAnnouncementDateArray = MelteRen.GetInstance().luaContext.getTable("Master.updateEventAnnouncementDateArray");
                        masterData.updateEventAnnouncementDateArray = GetStringArray(masterUpdateEventAnnouncementDateArray);
                    } else if (key == "showMainMenuItemIDs") {
                        SLua.LuaTable masterShowMainMenuItemIDs = MelteRen.GetInstance().luaContext.getTable("Master.showMainMenuItemIDs");
                        masterData.showMainMenuItemIDs = GetStringArray(masterShowMainMenuItemIDs);
                    } else if (key == "updateSoundListDate") {
                        masterData.updateSoundListDate = val;
                    } else if (key == "isCleanExpiredSpell") {
                        masterData.isCleanExpiredSpell = bool.Parse(val);
                    } else if (key == "isEnableEventShopItem") {
                        masterData.isEnableEventShopItem = bool.Parse(val);
                    } else if (key == "eventShopItemID") {
                        masterData.eventShopItemID = val;
                    } else if (key == "eventShopBonusItemID") {
                        masterData.eventShopBonusItemID = val;
                    } else if (key == "eventShopBonusEventInfos") {
                        SLua.LuaTable masterEventShopBonusEventInfos = MelteRen.GetInstance().luaContext.getTable("Master.eventShopBonusEventInfos");
                        masterData.eventShopBonusEventInfos = GetStringArray(masterEventShopBonusEventInfos);
                        // UpdateMaster is called while the loop is still running. Lua table
                        // traversal does not follow the order keys are written in the script, so
                        // at that moment masterData may still hold defaults for keys not yet
                        // visited.
                        EventShopBonusEventInfoManager.GetInstance().UpdateMaster();
                    } else if (key == "isEnabledInviteSpell") {
                        masterData.isEnabledInviteSpell = bool.Parse(val);
                    } else if (key == "inviteMaxCount") {
                        masterData.inviteMaxCount = int.Parse(val);
                    } else if (key == "inviteSpellTermStartDate") {
                        masterData.inviteSpellTermStartDate = val;
                    } else if (key == "invitePresentBonusItemID") {
                        masterData.invitePresentBonusItemID = val;
                    } else if (key == "thanksPresentBonusItemIDPrefix") {
                        masterData.thanksPresentBonusItemIDPrefix = val;
                    } else if (key == "haraheriAdventurerUpdateNoticeInfos") {
                        SLua.LuaTable masterHaraheriAdventurerUpdateNoticeInfos = MelteRen.GetInstance().luaContext.getTable("Master.haraheriAdventurerUpdateNoticeInfos");
                        masterData.haraheriAdventurerUpdateNoticeInfos = GetStringArray(masterHaraheriAdventurerUpdateNoticeInfos);
                        // As in the event-shop branch, this refresh happens mid-loop, before the
                        // remaining keys are applied.
                        HaraheriAdventurerMasterManager.GetInstance().UpdateHaraheriAdventurerUpdateNoticeInfo();
                    } else if (key == "noticeEventInfos") {
                        SLua.LuaTable masterNoticeEventInfos = MelteRen.GetInstance().luaContext.getTable("Master.noticeEventInfos");
                        masterData.noticeEventInfos = GetStringArray(masterNoticeEventInfos);
                        // Another mid-loop refresh; fields whose keys come later in traversal are
                        // not yet set when it runs.
                        NoticeEventInfoManager.GetInstance().UpdateMaster();
                    } else if (key == "addShopItemInfos") {
                        SLua.LuaTable masterAddShopItemInfos = MelteRen.GetInstance().luaContext.getTable("Master.addShopItemInfos");
                        masterData.addShopItemInfos = GetStringArray(masterAddShopItemInfos);
                        // Same mid-loop timing as the other UpdateMaster calls above.
                        AddShopItemInfoManager.GetInstance().UpdateMaster();
                    } else if (key == "isEnabledItemCollection") {
                        masterData.isEnabledItemCollection = bool.Parse(val);
                    } else if (key == "privateMatchEquipmentIDs") {
                        SLua.LuaTable masterPrivateMatchEquipmentIDs = MelteRen.GetInstance().luaContext.getTable("Master.privateMatchEquipmentIDs");
                        masterData.privateMatchEquipmentIDs = GetStringArray(masterPrivateMatchEquipmentIDs);
                    } else if (key == "releaseEventForDayKeys") {
                        SLua.LuaTable masterReleaseEventForDayKeys = MelteRen.GetInstance().luaContext.getTable("Master.releaseEventForDayKeys");
                        masterData.releaseEventForDayKeys = GetStringArray(masterReleaseEventForDayKeys);
                    } else if (key == "releaseGoldenPyramidFloorMax") {
                        masterData.releaseGoldenPyramidFloorMax = int.Parse(val);
                    } else if (key == "releaseGoldenPyramidSpecialFloorIDs") {
                        SLua.LuaTable masterReleaseGoldenPyramidSpecialFloorIDs = MelteRen.GetInstance().luaContext.getTable("Master.releaseGoldenPyramidSpecialFloorIDs");
                        masterData.releaseGoldenPyramidSpecialFloorIDs = GetStringArray(masterReleaseGoldenPyramidSpecialFloorIDs);
                    } else if (key == "isEnabledMatchEquipmentReward") {
                        masterData.isEnabledMatchEquipmentReward = bool.Parse(val);
                    } else if (key == "privateItemShopContentsIDs") {
                        SLua.LuaTable masterPrivateItemShopContentsIDs = MelteRen.GetInstance().luaContext.getTable("Master.privateItemShopContentsIDs");
                        masterData.privateItemShopContentsIDs = GetStringArray(masterPrivateItemShopContentsIDs);
                    } else if (key == "replaceMapNameInfos") {
                        SLua.LuaTable masterReplaceMapNameInfos = MelteRen.GetInstance().luaContext.getTable("Master.replaceMapNameInfos");
                        // Unlike the other list keys, this nested table becomes a
                        // dungeon-to-map-name dictionary through GetReplaceMapNameInfos, which
                        // keeps the inner keys.
                        masterData.replaceMapNameInfos = GetReplaceMapNameInfos(masterReplaceMapNameInfos);
                    } else if (key == "isDisableAnnouncementButton") {
                        masterData.isDisableAnnouncementButton = bool.Parse (val);
                    } else if (key == "spellSearchCacheSec") {
                        masterData.spellSearchCacheSec = int.Parse (val);
                    } else if (key == "isSpellCastAllEnable") {
                        masterData.isSpellCastAllEnable = bool.Parse(val);
                    } else if (key == "priceTableUpdateDate") {
                        masterData.priceTableUpdateDate = val;
                    } else if (key == "isDisabledBootableLowResolutionDeviceListForAndroid") {
                        masterData.isDisabledBootableLowResolutionDeviceListForAndroid = bool.Parse (val);
                    } else if (key == "bootableLowResolutionDeviceListForAndroid") {
                        // val2 is declared separately in each branch; every else-if body is its
                        // own scope, so the repeated name does not collide.
                        SLua.LuaTable val2 = MelteRen.GetInstance().luaContext.getTable("Master.bootableLowResolutionDeviceListForAndroid");
                        masterData.bootableLowResolutionDeviceListForAndroid = GetStringArray(val2);
                    } else if (key == "bootableLowResolutionDeviceAPILevelForAndroid") {
                        masterData.bootableLowResolutionDeviceAPILevelForAndroid = int.Parse (val);
                    } else if (key == "itemCollectionIgnoreDungeonIDs") {
                        SLua.LuaTable val2 = MelteRen.GetInstance().luaContext.getTable("Master.itemCollectionIgnoreDungeonIDs");
                        masterData.itemCollectionIgnoreDungeonIDs = GetStringArray(val2);
                    } else if (key == "kamenoyuBadgeMaxCount") {
                        masterData.kamenoyuBadgeMaxCount = int.Parse(val);
                    } else if (key == "mamazonMemberRankInfos") {
                        SLua.LuaTable val2 = MelteRen.GetInstance().luaContext.getTable("Master.mamazonMemberRankInfos");
                        masterData.mamazonMemberRankInfos = GetStringArray(val2);
                    } else if (key == "isEnableRecordingMode") {
                        masterData.isEnableRecordingMode = bool.Parse (val);
                    } else if (key == "beginnerSetResetDate") {
                        masterData.beginnerSetResetDate = val;
                    } else if (key == "haraheriBonusResetInfos") {
                        SLua.LuaTable val2 = MelteRen.GetInstance().luaContext.getTable("Master.haraheriBonusResetInfos");
                        // Converted by GetHaraheriBonusResetInfos into per-adventurer lists; that
                        // method never returns null, so a present key always yields a dictionary.
                        masterData.haraheriBonusResetInfos = GetHaraheriBonusResetInfos(val2);
                    } else if (key == "haraheriButtonInfo") {
                        masterData.haraheriButtonInfo = val;
                    } else if (key == "kpiGroupInfos") {
                        SLua.LuaTable val2 = MelteRen.GetInstance().luaContext.getTable ("Master.kpiGroupInfos");
                        masterData.kpiGroupInfos = GetStringArray (val2);
                    } else if (key == "isEnableTutorialSkipMode") {
                        masterData.isEnableTutorialSkipMode = bool.Parse(val);
                    } else if (key == "dungeonCommonEvents") {
                        SLua.LuaTable val2 = MelteRen.GetInstance().luaContext.getTable ("Master.dungeonCommonEvents");
                        masterData.dungeonCommonEvents = GetStringArray (val2);
                    } else if (key == "isEnableExchangeItemShop") {
                        masterData.isEnableExchangeItemShop = bool.Parse(val);
                    } else if (key == "isEnableAlrelinInfoShortcutButton") {
                        masterData.isEnableAlrelinInfoShortcutButton = bool.Parse(val);
                    } else if (key == "presentItemSpellZipUpdateDate") {
                        masterData.presentItemSpellZipUpdateDate = val;
                    }
                }
                if (!isFinedstealItemIDArray) {
                    Debug.LogError("DRMasterManager UpdateMasterData master.lua protectStealItemIDArray are not exist.\nSet default value:\n「聖なる全体攻撃の巻物(ScrollSacred)」\n「良いブツバリアの巻物(ScrollG2)」\n「良いヒールの巻物(RingH2)」\n「良いハヤブサの巻物(ScrollF2)」\n「良いバカヂカラの巻物(ScrollK2)」\n「ドロップ率アップの巻物(ScrollU)」");
                }
                // These checks only log: neither zero floors nor a null special-floor list counts
                // as an error. A null list makes IsGoldenPyramidSpecialFloorReleased return true
                // for every floor.
                if (masterData.releaseGoldenPyramidFloorMax == 0) {
                    Debug.LogWarning ("DRMasterManager UpdateMasterData Unlock All Golden Pyramid Floor");
                }
                if (masterData.releaseGoldenPyramidSpecialFloorIDs == null) {
                    Debug.LogWarning ("DRMasterManager UpdateMasterData Unlock All Golden Pyramid Special Floor");
                }

                // Applied after the loop, so the result does not depend on which of the two
                // announcement keys was visited first: a disabled announcement button always
                // clears isEventAnnouncementForce.
                if (!isDataError) {
                    if (masterData.isDisableAnnouncementButton) {
                        masterData.isEventAnnouncementForce = false;
                    }
                    if (completeCallback != null) {
                        completeCallback(masterData);
                    }
                } else {
                    if (errorCallback != null) {
                        // With a null errorCallback the rate error is neither logged nor reported,
                        // and completeCallback is not called either, so the caller receives no
                        // result.
                        string dataErrorText = string.Format("enhanceBonusRate error value:{0} sameItemBonusRate value:{1}", masterData.enhanceBonusRate.ToString(), masterData.sameItemBonusRate.ToString());
                        Debug.LogError("DRMasterManager UpdateMasterData isDataError == true dataErrorText:" + dataErrorText);
                        errorCallback("code:9999");
                    }
                }
            } else {
                if (completeCallback != null) {
                    completeCallback(null);
                }
            }
            // Cleanup runs after whichever callback fired, so the callbacks still see the
            // extracted scripts. An exception from a callback or a parse step skips this deletion.
            if (Directory.Exists(temporaryFolderPath)) {
                Directory.Delete(temporaryFolderPath, true);
            }
        }, (error) => {
            if (errorCallback != null) {
                errorCallback(error);
            }
        }, null, password, true, false);
    }

    /// <summary>
    /// Converts every value of the table with int.Parse in enumeration order and ignores the keys.
    /// A null table gives null, and a non-integer value throws.
    /// </summary>
    protected int[] GetIntArray (SLua.LuaTable table) {
        if (table != null) {
            List<int> list = new List<int>();
            foreach (SLua.LuaTable.TablePair pair in table) {
                string val = pair.value.ToString();
                list.Add(int.Parse(val));
            }
            return list.ToArray();
        }
        return null;
    }

    /// <summary>
    /// Values are turned into strings in the order the table enumerates them, and the keys are
    /// dropped. A null table gives null, while an empty table gives an empty array;
    /// UpdateMasterData stores either one as it is.
    /// </summary>
    protected string[] GetStringArray (SLua.LuaTable table) {
        if (table != null) {
            List<string> list = new List<string>();
            foreach (SLua.LuaTable.TablePair pair in table) {
                list.Add(pair.value.ToString());
            }
            return list.ToArray();
        }
        return null;
    }

    /// <summary>
    /// Exact, case-sensitive comparison against every blockDevices entry. A null or empty name and
    /// a missing list both mean not blocked; masterData itself must already be loaded.
    /// </summary>
    public bool IsDeviceBlocked(string deviceName) {
        if (masterData.blockDevices != null) {
	        if (!string.IsNullOrEmpty(deviceName)) {
	            foreach (string blockDevice in masterData.blockDevices) {
					if (blockDevice == deviceName) {
						return true;
					}
	            }
	        }
        }
        return false;
    }

    /// <summary>
    /// Takes the minimum playable resolution. A screen at least that size in both dimensions is
    /// never blocked; a smaller one is blocked unless the device meets the low-resolution allowance
    /// below. Example: a minimum of 720 by 1280 and a screen of 720 by 1184 falls through to the
    /// API-level check.
    /// </summary>
    public bool IsDeviceBlocked(int width , int height) {
        int screenWidth = ScreenUtility.OriginalScreenWidth;
        int screenHeight = ScreenUtility.OriginalScreenHeight;
        // 解像度が最小解像度以上の場合はプレイ可能
        if (screenWidth >= width && screenHeight >= height) {
            return false;
        }
        Debug.Log("DRmasterManager IsDeviceBlocked masterData.bootableLowResolutionDeviceAPILevelForAndroid:" + masterData.bootableLowResolutionDeviceAPILevelForAndroid);
        // LOLLIPOP対応デバイスを前提とする
        int deviceLevel = AndroidPackageInfo.GetAPILevelForAndroid();
        // The allowance needs an API level at or above the master threshold, which defaults to 21.
        // Then either the list check is switched off, or the model name ends with a listed entry;
        // "Maker X1" ends with "X1". A null list or an empty model returns true, and an empty
        // entry would match any model.
        if (deviceLevel >= masterData.bootableLowResolutionDeviceAPILevelForAndroid) {
            if (masterData.isDisabledBootableLowResolutionDeviceListForAndroid) {
                return false;
            }
            if (masterData.bootableLowResolutionDeviceListForAndroid != null) {
                string currentDeviceModel = SystemInfo.deviceModel;
                if (!string.IsNullOrEmpty(currentDeviceModel)) {
                    foreach (string bootableDeviceModel in masterData.bootableLowResolutionDeviceListForAndroid) {
                        // 機種名にメーカー名がついているため、未サポートデバイスにはメーカー名を含めないようにしてある。
                        // これにより、メーカー名が変更になっても未サポートデバイスリストを編集しなくて済む。
                        if (currentDeviceModel.EndsWith(bootableDeviceModel)) {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Compares dotted versions part by part, padding the shorter one with zeros and reading
    /// non-numeric parts as 0. It blocks only when the border is higher. Border 4.4 against user
    /// 4.3.1 compares 4=4 and then 4&gt;3, so it returns true; against 4.4 or 4.4.0 every part is
    /// equal and the loop ends with false. An empty border or empty user version never blocks.
    /// </summary>
    public bool IsSpellTweetBlocked(string osVersion) {
        if (!string.IsNullOrEmpty(masterData.borderOsForSpellTweet) && !string.IsNullOrEmpty(osVersion)) {
            string[] masterOsVersionStrArray = masterData.borderOsForSpellTweet.Split('.');
            string[] userOsVersionStrArray = osVersion.Split('.');
            // 大きい方の配列の長さを基準として何も記述されていない桁は0としてみなす
            int versionLength = masterOsVersionStrArray.Length;
            if (versionLength < userOsVersionStrArray.Length) {
                versionLength = userOsVersionStrArray.Length;
            }
            for (int i = 0; i < versionLength; i++) {
                int masterOsVersion = 0;
                if (masterOsVersionStrArray.Length > i) {
                    int.TryParse(masterOsVersionStrArray[i], out masterOsVersion);
                }
                int userOsVersion = 0;
                if (userOsVersionStrArray.Length > i) {
                    int.TryParse(userOsVersionStrArray[i], out userOsVersion);
                }
                // マスター設定値が使用者OSを上回る場合
                if (masterOsVersion > userOsVersion) {
                    return true;
                }
                if (masterOsVersion < userOsVersion) {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reads masterData without a null check, so it needs a completed UpdateMasterData; the same
    /// holds for IsSpellTweetSearchTest and the tweet search getters below.
    /// </summary>
    public bool IsLegendEnhanceEnable() {
        return masterData.legendEnhanceEnable;
    }

    public bool IsSpellTweetSearchTest() {
        return masterData.isTweetSearchTest;
    }

    /// <summary>
    /// Does not consult masterData at all; only the region selects the localization key.
    /// </summary>
    public string GetInfoTweetSearchHashTag() {
        return LocalizedStringManager.GetInstance().getLocalizedString((RegionInfo.IsRegionJP ? "UI_SearchInfo_HashTag_REGION_JP" : "UI_SearchInfo_HashTag_REGION_OTHER"), true);
    }

    /// <summary>
    /// A non-empty master value wins; otherwise the localized default for the region is used, so an
    /// empty string in the master counts as unset.
    /// </summary>
    public string GetSpellTweetSearchHashTag() {
        if (!string.IsNullOrEmpty(masterData.strTweetSearchHashTag)) {
            return masterData.strTweetSearchHashTag;
        }
        return LocalizedStringManager.GetInstance().getLocalizedString((RegionInfo.IsRegionJP ? "UI_LockDungeon_Hashtag_REGION_JP" : "UI_LockDungeon_HashTag_REGION_OTHER"), true);
    }

    /// <summary>
    /// Same fallback order as the hashtag getter: master value first, then the region's localized
    /// keyword.
    /// </summary>
    public string GetSpellTweetSearchKeyWord() {
        if (!string.IsNullOrEmpty(masterData.strTweetSearchKeyWord)) {
            return masterData.strTweetSearchKeyWord;
        }
        return LocalizedStringManager.GetInstance().getLocalizedString((RegionInfo.IsRegionJP ? "UI_LockDungeon_Keyword_REGION_JP" : "UI_LockDungeon_Keyword_REGION_OTHER"), true);
    }

    /// <summary>
    /// Exact match against the listed keys. A null list, which means the key was absent from
    /// Master, releases nothing; IsEventForDayReleased treats a null list the opposite way.
    /// </summary>
    public bool IsYamanoteDungeonReleased(string targetId) {
        if (masterData.releaseYamanoteDungeonKeys != null) {
            foreach (string key in masterData.releaseYamanoteDungeonKeys) {
                if (key == targetId) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same exact-match and null-means-none rule as IsYamanoteDungeonReleased, applied to guest
    /// event keys.
    /// </summary>
    public bool IsGuestEventReleased(string targetId) {
        if (masterData.releaseGuestEventKeys != null) {
            foreach (string key in masterData.releaseGuestEventKeys) {
                if (key == targetId) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same rule again for season event keys.
    /// </summary>
    public bool IsSeasonEventReleased(string targetId) {
        if (masterData.releaseSeasonEventKeys != null) {
            foreach (string key in masterData.releaseSeasonEventKeys) {
                if (key == targetId) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same rule for bonus keys; a missing list enables no bonus.
    /// </summary>
    public bool IsMamazonBonusEnable(string targetId) {
        if (masterData.mamazonBonusEnableKeys != null) {
            foreach (string key in masterData.mamazonBonusEnableKeys) {
                if (key == targetId) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The master stores a disable flag, so the result is its negation: blocked unless the master
    /// says otherwise. Before any load masterData is null and nothing is blocked; the two purchase
    /// checks below follow the same pattern.
    /// </summary>
    public bool IsPlayBlockForJB() {
        if (masterData != null) {
            return !masterData.isPlayBlockDisableForJB;
        }
        return false;
    }

    public bool IsPurchaseBlockForJB() {
        if (masterData != null) {
            return !masterData.isPurchaseBlockDisableForJB;
        }
        return false;
    }

    public bool IsPurchaseReportBlockForJB() {
        if (masterData != null) {
            return !masterData.isPurchaseReportBlockDisableForJB;
        }
        return false;
    }

    /// <summary>
    /// Not inverted, unlike the three block checks above; the flag is returned as stored, and the
    /// result is false before any load.
    /// </summary>
    public bool IsCheckJBWhenPurchase() {
        if (masterData != null) {
            return masterData.isCheckJBWhenPurchase;
        }
        return false;
    }

    /// <summary>
    /// Active only when borderStorageMB is positive. A negative size from InAppPurchasePlugin
    /// counts as unknown and is never low. Otherwise low means strictly below the border: with a
    /// border of 500, a size of 499 is low and 500 is not.
    /// </summary>
    public bool IsLowStorageDevice() {
        if (masterData != null && masterData.borderStorageMB > 0) {
            int size = InAppPurchasePlugin.GetStorageSizeMB();
            Debug.LogWarning("@@@ check size[" + size + "] > border[" + masterData.borderStorageMB + "]");
            return (size >= 0 && masterData.borderStorageMB > size);
        }
        return false;
    }

    #endregion



    #region Replace Dungeon

    /// <summary>
    /// ダンジョンIDの置き換え判定.
    /// </summary>
    /// <returns>boolean、targetIdを置きかえるかどうか</returns>
    /// <param name="targetId">Target identifier.</param>
    /// <param name="replacedId">Replaced identifier.　置き換えたダンジョンID</param>
    /// <param name="targetInfo">Target info.　targetId が設定されているM情報</param>
    public bool ReplaceDungeonId(string targetId, out string replacedId, out string targetInfo) {
        // Scans replaceDungeonInfos in array order and returns the first info that passes every
        // check: substring pre-filter, parse validity, exact originalId, enable flag, start date,
        // weekday, and an end date measured against the start time the player's save holds for
        // that exact info string. masterData must already be loaded.
        if (masterData.replaceDungeonInfos != null) {
            foreach (string info in masterData.replaceDungeonInfos) {
                // A cheap substring filter only; "D1" also matches an info naming "D10", which the
                // exact originalId comparison below rejects.
                if (!info.Contains(targetId)) continue;
                var replaceDungeonInfo = new ReplaceDungeonInfo(info);
                if (!replaceDungeonInfo.isValid) continue;
                if (replaceDungeonInfo.originalId != targetId) continue;
                if (!replaceDungeonInfo.IsReplaceDungeonIdEnable()) continue;
                if (!replaceDungeonInfo.CheckStartDate()) continue;
                var startTime = SaveDataManager.GetInstance().PlayerParams.GetReplaceDungeonStartTime(info);
                if (!replaceDungeonInfo.CheckEndDate(startTime)) continue;
                if (!replaceDungeonInfo.CheckWeekday()) continue;
                Debug.Log("@@@ REPLACE:INFO=" + info);
                replacedId = replaceDungeonInfo.replaceId;
                targetInfo = info;
                return true; // replaced
            }
        }
        // On no match replacedId echoes targetId, so callers can use it unconditionally, and
        // targetInfo is empty.
        replacedId = targetId;
        targetInfo = string.Empty; // not replaced.
        return false;
    }

    /// <summary>
    /// 置き換えダンジョンでの初回起動チェック.
    /// </summary>
    /// <param name="targetInfo">置き換えダンジョン情報（M該当行分）.</param>
    public void CheckThenCallInitialEventForReplaceDungeon(string targetInfo) {
        Debug.Log("@@@ CheckThenCallInitialEventForReplaceDungeon: targetInfo=" + targetInfo);
        // The info and the full master list are handed to PlayerParams, which decides whether this
        // is the first play. Only then is the start time stored; ReplaceDungeonId later passes it
        // to CheckEndDate for the same info string.
        if (SaveDataManager.GetInstance().PlayerParams.updateActiveReplaceDungeonInfosAndCheckFirstTime(targetInfo, masterData.replaceDungeonInfos)) {
            Debug.Log("@@@ INITIAL PLAY");
            SaveDataManager.GetInstance().PlayerParams.SetReplaceDungeonStartTime(targetInfo);
            string scriptName = string.Empty;
            string[] args = new string[]{};
            // With an empty targetInfo no ReplaceDungeonInfo is parsed and scriptName stays empty,
            // so no event runs even on a first play.
            if (!string.IsNullOrEmpty(targetInfo)) {
                var info = new ReplaceDungeonInfo(targetInfo);
                scriptName = info.GetInitialEventName();
                args = info.GetInitialEventArgs();
            }
            if (!string.IsNullOrEmpty(scriptName)) {
                Debug.Log("@@@ CALL [DungeonEvent." + scriptName + "]");
                // Two item-log entries, the event name and then a fixed marker, each with count 1,
                // are written before the Lua call is made.
                PlayerParamsManager.GetInstance().AddItemLog("event:" + scriptName, UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
                PlayerParamsManager.GetInstance().AddItemLog("** INITIAL EVENT **", UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
                // Invokes the Lua function DungeonEvent.<scriptName> with the info's initial-event
                // arguments.
                MelteRen.GetInstance().CallFunction("DungeonEvent." + scriptName, args);
            }
        } else {
            Debug.Log("@@@ NOT INITIAL PLAY");
        }
    }

    /// <summary>
    /// 置き換えダンジョンの終了チェック.
    /// </summary>
    public void CheckThenCallFinishEventForReplaceDungeon() {
        Debug.Log("@@@ CheckThenCallFinishEventForReplaceDungeon");
        // 終了したダンジョンの洗い出し.
        var isFinish = new List<string>();
        // Although collected into isFinish, these are the valid infos whose CheckEndDate passes
        // for the player's stored start time. That is the same test ReplaceDungeonId needs for a
        // replacement to apply.
        if (masterData.replaceDungeonInfos != null) {
            foreach (string info in masterData.replaceDungeonInfos) {
                var replaceDungeonInfo = new ReplaceDungeonInfo(info);
                if (!replaceDungeonInfo.isValid) continue;
                var startTime = SaveDataManager.GetInstance().PlayerParams.GetReplaceDungeonStartTime(info);
                if (!replaceDungeonInfo.CheckEndDate(startTime)) continue;
                isFinish.Add(info);
            }
        }
        {
            var finishInfos = isFinish.ToArray();
            // Re-registers with an empty info and that list; PlayerParams then supplies the infos
            // to finish through GetFinishReplaceDungeonInfos.
            SaveDataManager.GetInstance().PlayerParams.updateActiveReplaceDungeonInfosAndCheckFirstTime(string.Empty, finishInfos); // infoなしの再登録.
            // 終了情報を取得
            var finishInfoList = SaveDataManager.GetInstance().PlayerParams.GetFinishReplaceDungeonInfos();
            // 終了Event呼び出し
            foreach (var info in finishInfoList) {
                // Each finished info is parsed again to get its finish script and arguments; infos
                // without a finish script are skipped without any log.
                var replaceDungeonInfo = new ReplaceDungeonInfo(info);
                var scriptName = replaceDungeonInfo.GetFinishEventName();
                var args = replaceDungeonInfo.GetFinishEventArgs();
                if (!string.IsNullOrEmpty(scriptName)) {
                    Debug.Log("@@@ CALL [DungeonEvent." + scriptName + "]");
                    PlayerParamsManager.GetInstance().AddItemLog("event:" + scriptName, UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
                    PlayerParamsManager.GetInstance().AddItemLog("** FINISH EVENT **", UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
                    MelteRen.GetInstance().CallFunction("DungeonEvent." + scriptName, args);
                }
            }
            // Cleared only after the loop has called every finish event.
            SaveDataManager.GetInstance().PlayerParams.ResetFinishReplaceDungeonInfos();
        }
    }

    #endregion

    /// <summary>
    /// Enumerable.Contains with default string equality, so the match is exact and case-sensitive;
    /// a null itemID returns false.
    /// </summary>
    public bool IsUnconsumableItem(string itemID) {
        return unconsumableItemProductIDs.Contains(itemID);
    }

    /// <summary>
    /// Like the campaign, stamp-sheet, search, tweet and spell-cleanup getters that follow, this
    /// returns false while masterData is null instead of throwing.
    /// </summary>
    public bool IsGoshipEventControlEnable() {
        if (masterData != null) {
            return masterData.isGoshipEventControlEnable;
        }
        return false;
    }

    public bool IsWelcomeCampaignEnable() {
        if (masterData != null) {
            return masterData.isWelcomeCampaignEnable;
        }
        return false;
    }

    public bool IsComebackCampaignEnable() {
        if (masterData != null) {
            return masterData.isComebackCampaignEnable;
        }
        return false;
    }

    public bool IsStampSheetEnable() {
        if (masterData != null) {
            return masterData.isStampSheetEnable;
        }
        return false;
    }

    public bool IsSearchInfoEnable() {
        if (masterData != null) {
            return masterData.isSearchInfoEnable;
        }
        return false;
    }

    public bool IsFreeTweetEnable() {
        if (masterData != null) {
            return masterData.isFreeTweetEnable;
        }
        return false;
    }

    public bool IsCleanExpiredSpell() {
        if (masterData != null) {
            return masterData.isCleanExpiredSpell;
        }
        return false;
    }

    /// <summary>
    /// Both conditions must hold: the master flag must be on and the build must not be the
    /// hide-functions target. Matching that build switches the feature off whatever the flag says.
    /// </summary>
    public bool IsEnabledInviteSpell() {
        if (masterData == null) return false;
        // 招待魔法の有効フラグ
        bool isEnabledInviteSpell = masterData.isEnabledInviteSpell;
        // ハイド機能（緊急メンテ）
        bool isHideFunction = IsHideFunctionsVersion();
        return !isHideFunction && isEnabledInviteSpell;
    }

    /// <summary>
    /// 継続投稿期限日を確認
    /// </summary>
    /// <param name="lastInputUnixTime">UnixTime秒.最終入力時間.</param>
    public bool IsNextInviteTerm(long lastInputUnixTime) {
        // True only when the last input time is strictly earlier than inviteSpellTermStartDate
        // converted to Unix seconds. With the start at 1000 seconds, 999 gives true and 1000 gives
        // false. A null or unparsable date logs an error and gives false.
        if (masterData == null) return false;
        DateTime date;
        if (DateTime.TryParse(masterData.inviteSpellTermStartDate, out date)) {
            var unixTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(date);
            if (lastInputUnixTime < unixTime) {
                return true;
            }
        } else {
            Debug.LogError("@@@ INVALID inviteSpellTermStartDate [" + masterData.inviteSpellTermStartDate + "]");
            return false;
        }
        return false;
    }

    /// <summary>
    /// Plain string equality with AppInfo.buildVersion, so "1.2" and "1.2.0" differ; an absent
    /// review version never matches.
    /// </summary>
    public bool IsPurchaseReviewVersion() {
        if (masterData == null || string.IsNullOrEmpty(masterData.reviewAppVersion)) {
            return false;
        }
        return (AppInfo.buildVersion == masterData.reviewAppVersion);
    }

    public bool IsHideFunctionsVersion() {
        if (masterData == null || string.IsNullOrEmpty(masterData.hideFunctionsTargetBuildVersion)) {
            return false;
        }
        return (AppInfo.buildVersion == masterData.hideFunctionsTargetBuildVersion);
    }

    /// <summary>
    /// ダンジョン限定イベント抽選.
    /// </summary>
    /// <returns>抽選対象だったらtrue</returns>
    /// <param name="targetId">Target identifier.　判定するダンジョンid</param>
    /// <param name="eventId">Event identifier.　targetIdに対応するダンジョンイベントid.抽選対象時のみ setされる.</param>
    /// <param name="targetInfo">Target info.　targetIdが設定されているM情報。抽選対象時のみsetされる</param>
    public bool LimitedDungeonEvent(string targetId, out string eventId, out string targetInfo) {
        // Scans limitedDungeonEventInfos in order and pre-filters by substring.
        // IsActiveLimitedDungeonEvent then does the exact target match and the time check, with
        // the Lua OnInit lookup enabled. For Week entries the returned targetInfo is the
        // synthesized Date form, not the stored line.
        if (masterData.limitedDungeonEventInfos != null) {
            // 対象が含まれているレコードを探す。
            foreach (string info in masterData.limitedDungeonEventInfos) {
                if (!info.Contains(targetId)) continue;
                string eventId_internal;
                string targetInfo_internal;
                if (IsActiveLimitedDungeonEvent(info, out eventId_internal, out targetInfo_internal, targetId, true)) {
                    eventId = eventId_internal;
                    targetInfo = targetInfo_internal;
                    return true; // replaced
                }
            }
        }
        eventId = string.Empty;
        targetInfo = string.Empty;
        return false;
    }

    public void CheckThenCallInitialEventForLimitedDungeonEvent(string targetInfo, string eventID) {
        Debug.Log("DRMasterManager CheckThenCallInitialEventForLimitedDungeonEvent targetInfo:" + targetInfo + " eventID:" + eventID);
        // Because of the short-circuit, an empty eventID neither updates PlayerParams nor runs
        // anything. Otherwise OnInit runs only when updateActiveLimitedDungeonEventInfos returns
        // true for this info and event.
        if (!string.IsNullOrEmpty(eventID) && SaveDataManager.GetInstance().PlayerParams.updateActiveLimitedDungeonEventInfos(targetInfo, eventID)) {
            Debug.Log("@@@ CALL [DungeonEvent." + eventID + ".OnInit]");
            PlayerParamsManager.GetInstance().AddItemLog("event:" + eventID, UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
            PlayerParamsManager.GetInstance().AddItemLog("** INITIAL EVENT **", UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
            // Called without arguments; this is the same DungeonEvent.<id>.OnInit function whose
            // presence LimitedDungeonEvent checked.
            MelteRen.GetInstance().CallFunction("DungeonEvent." + eventID + ".OnInit");
        }
    }

    public bool IsActiveLimitedDungeonEventWithEventID(string eventId) {
        // Matches the event ID wrapped in pipes, so in "D5|EvA|Date|..." the ID EvA matches but Ev
        // does not. The OnInit check is skipped and no target is required, so only the format and
        // the time window decide.
        if (masterData.limitedDungeonEventInfos != null) {
            // 対象が含まれているレコードを探す。
            foreach (string info in masterData.limitedDungeonEventInfos) {
                // 対象が含まれているかチェック
                if (info.Contains(string.Format("|{0}|", eventId))) {
                    //  有効判定
                    string eventId_internal;
                    string targetInfo_internal;
                    if (IsActiveLimitedDungeonEvent(info, out eventId_internal, out targetInfo_internal, checkInitFunctions: false)) {
                        if (!string.IsNullOrEmpty(eventId_internal) && !string.IsNullOrEmpty(targetInfo_internal)) {
                            return true; // active
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Parses target|eventId|type|a|b with an optional sixth field. Both outputs are cleared first
    /// and set only on a true result. Date entries return the stored info; Week entries return a
    /// Date-form string built for the current server day. Every malformed field is logged and gives
    /// false.
    /// </summary>
    private bool IsActiveLimitedDungeonEvent(string info, out string eventId, out string targetInfo, string targetId = null, bool checkInitFunctions = false) {
        eventId = string.Empty;
        targetInfo = string.Empty;
        string[] buffer = info.Split('|');
        // [0] = target, [1] = eventId, [2] = duration type, [3], [4] = duration modified args...
        if (buffer.Length < 5) {
            Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT INFO:" + info);
            return false;
        }
        string target = buffer[0];
        if (!string.IsNullOrEmpty(targetId) && target != targetId) return false;
        string eventId_internal = buffer[1];
        if (checkInitFunctions) {
            // The indexer resolves the dotted path in the Lua context. The as-cast yields null
            // both when the name is missing and when it holds something other than a function.
            var eventLua = MelteRen.GetInstance().luaContext["DungeonEvent." + eventId_internal + ".OnInit"] as SLua.LuaFunction;
            if (eventLua == null) {
                Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT ID:" + eventId_internal);
                return false;
            }
        }
        string durationType = buffer[2];
        // Both bounds are inclusive against server time in Unix seconds. With a start of 1000 and
        // an end of 2000, 999 and 2001 are outside while 1000 and 2000 are active. A missing or
        // unparsable date on either side rejects the entry.
        if (durationType == "Date") {
            // 日付
            string date1_internal = buffer[3];
            if (!string.IsNullOrEmpty(date1_internal)) {
                DateTime time1;
                if (DateTime.TryParse(date1_internal, out time1)) {
                    long unixTime1 = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(time1);
                    if (PlayerParamsManager.GetInstance().GetServerTime() < unixTime1) {
                        return false; // 期限外
                    }
                } else {
                    Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT START DATE[" + date1_internal + "]");
                    return false; // 表示不可
                }
            } else {
                Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT START DATE[null]");
                return false;
            }
            string date2_internal = buffer[4];
            if (!string.IsNullOrEmpty(date2_internal)) {
                DateTime time2;
                if (DateTime.TryParse(date2_internal, out time2)) {
                    long unixTime2 = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(time2);
                    if (PlayerParamsManager.GetInstance().GetServerTime() > unixTime2) {
                        return false; // 期限外
                    }
                } else {
                    Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT END DATE[" + date2_internal + "]");
                    return false; // 表示不可
                }
            } else {
                Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT END DATE[null]");
                return false;
            }
            Debug.Log("@@@ LIMITED DUNGEON EVENT:INFO=" + info);
            eventId = eventId_internal;
            targetInfo = info;
            return true;
        } else if (durationType == "Week") {
            //  曜日（指定された時間帯）
            // 7/2以降記法
            if (buffer.Length < 6) {
                Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT INFO:" + info);
                return false;
            }
            // Week form: field 3 lists days separated by '/', each compared exactly with the
            // string GetServerDayOfWeek returns. Field 4 is the start hour and field 5 the
            // duration in hours; all three must be present, hence the six-field minimum.
            string argWeek_internal = buffer[3];
            if (!string.IsNullOrEmpty(argWeek_internal)) {
                var dayOfWeekMatch = false;
                var currentDayOfWeek = PlayerParamsManager.GetInstance().GetServerDayOfWeek();
                foreach (var dayOfWeek in argWeek_internal.Split('/')) {
                    if (currentDayOfWeek == dayOfWeek)
                    {
                        dayOfWeekMatch = true;
                        break;
                    }
                }
                if (!dayOfWeekMatch)
                {
                    return false;   // 曜日が一致しなかったので、イベント発生時刻時刻なし
                }
            } else {
                Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT WEEK[null]");
                return false;
            }
            // The start hour is inclusive, the end hour exclusive, and the end is capped at 24, so
            // a window never wraps past midnight. Start 10 with 2 hours is active at 10 and 11 but
            // not 12. Start 20 with 6 hours ends at min(26, 24) = 24 and is active through hour 23
            // only.
            int currentHour = PlayerParamsManager.GetInstance().GetServerHour();
            string arg3_internal = buffer[4];
            int StartHour;      // 開始時刻
            if (!string.IsNullOrEmpty(arg3_internal)) {
                if (int.TryParse(arg3_internal, out StartHour)) {
                    if (currentHour < StartHour) {
                        return false;   // イベント開始時刻ではない
                    }
                } else {
                    Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT START HOUR[" + arg3_internal + "]");
                    return false;
                }
            } else {
                Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT START HOUR[null]");
                return false;
            }
            string arg4_internal = buffer[5];
            int SpaceHour;      // イベント開催時間
            int EndHour;        // イベント終了時刻 = 開始時刻　＋　イベント開催時間
            if (!string.IsNullOrEmpty(arg4_internal)) {
                if (int.TryParse(arg4_internal, out SpaceHour)) {
                    EndHour = Mathf.Min(StartHour + SpaceHour, 24);
                    if (currentHour >= EndHour) {
                        return false;   // イベント開始イベント中ではない
                    }
                } else {
                    Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT SPACE HOUR[" + arg4_internal + "]");
                    return false;
                }
            } else {
                Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT SPACE HOUR[null]");
                return false;
            }

            // d_ClockDance情報への設定値を生成
            string currentShortDateString = PlayerParamsManager.GetInstance().GetServerShortDateString();
            // Builds a Date-form record for today, so callers can store and compare it like a Date
            // entry. Start 10 with 2 hours gives "<target>|<event>|Date|<today> 10:00|<today>
            // 12:00|". The start text is copied as written, so "09" stays "09:00", while the end
            // comes from the computed EndHour.
            string date1_internal = string.Format("{0} {1}:00", currentShortDateString, arg3_internal);
            string date2_internal = string.Format("{0} {1}:00", currentShortDateString, EndHour.ToString());
            eventId = eventId_internal;
            targetInfo = string.Format("{0}|{1}|Date|{2}|{3}|", target, eventId_internal, date1_internal, date2_internal);
            Debug.Log("@@@ LIMITED DUNGEON EVENT:INFO=" + targetInfo);
            return true;
        } else {
            // Any type other than Date or Week is logged and rejected.
            Debug.LogError("@@@ INVALID LIMITED DUNGEON EVENT TYPE:" + durationType);
            return false;
        }
    }

    /// <summary>
    /// M前提条件 を見て、スペルユーザーがいいぶつガチャを引いたか確認.
    /// </summary>
    /// <returns>スペルユーザーが引きました</returns>
    /// <param name="targetId">Target identifier.ガチャガチャ引いたやつのID</param>
    public bool CheckAdditionalHaraheriAdventurer(string targetId) {
        // Removes every occurrence of "HaraheriAdventurer_" from targetId, not just a leading one,
        // then needs an exact match in additionalHaraheriAdventurerArray. A null list means no
        // extra adventurer.
        if (masterData.additionalHaraheriAdventurerArray != null) {
            targetId = targetId.Replace("HaraheriAdventurer_", string.Empty);
            foreach (string id in masterData.additionalHaraheriAdventurerArray) {
                if (id == targetId) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The current user must appear in specialEventUserIds, and a given targetId must also equal
    /// that user ID. With the list ["u1"] and user u1: no target gives true, target "u1" gives
    /// true, and target "D3" gives false. A null list gives false for everyone.
    /// </summary>
    public bool CheckSpecialEventUserId(string targetId = null) {
        var playerId = PlayerParamsManager.GetInstance().GetUserID();
        var idFound = false;
        if (masterData.specialEventUserIds != null) {
            foreach (string id in masterData.specialEventUserIds) {
                if (id == playerId) {
                    idFound = true;
                    break;
                }
            }
        }
        if (!idFound) {
            return false;
        }
        // ダンジョンIDとユーザーID関係だったら、ユーザーID以外のダンジョンはfalseのまま待つ
        if (!string.IsNullOrEmpty(targetId) && targetId != playerId) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// いいぶつコレクション１を表示からの対象外装備かどうかを判定する.
    /// </summary>
    /// <returns><c>true</c> if this instance is check match equipment identifier when set equip collection view the specified targetId; otherwise, <c>false</c>.</returns>
    /// <param name="targetId">Target identifier.</param>
    private bool CheckMatchEquipmentIDWhenSetEquipCollectionView(string targetId) {
        // プライベート装備品IDのマスター設定がされていない場合は無条件でtrue
        if (masterData.privateMatchEquipmentIDs == null) {
            // A null private list hides nothing; otherwise any ID found in it is excluded from the
            // collection view.
            return true;
        }
        return (Array.IndexOf(masterData.privateMatchEquipmentIDs, targetId) < 0);
    }

    /// <summary>
    /// 見つかったものリストの装備品表示可能かどうかを取得.
    /// </summary>
    /// <returns><c>true</c> if this instance is enable match equipment identifier the specified matchId; otherwise, <c>false</c>.</returns>
    /// <param name="matchId">Match identifier.</param>
    public bool IsEnableMatchEquipmentId(string matchId) {
        // 共通装備表示非対象品かどうかを判定
        if (!CheckMatchEquipmentIDWhenSetEquipCollectionView(matchId)) {
            return false;
        }
        // Takes the first match-equipment entry with this matchID; no entry, or one without an
        // unlock flag, is visible. A stamp-sheet condition compares the current sheet with the
        // required one, so sheet 3 against condition 3 is visible. Any other flag must hold
        // exactly the text "true"; "True" or an unset flag keeps the entry hidden.
        var data = EquipmentsMasterManager.GetInstance().GetMatchEquipmentDataArray().Where(x => x.matchID == matchId).FirstOrDefault();
        if (data == null || string.IsNullOrEmpty(data.unlockFlagName)) {
            // 解除条件が無いものは見える
            return true;
        }
        // スタンプシートか
        if (data.IsStampSheetFlag()) {
            var now = SaveDataManager.GetInstance().EventControl.curSheet;
            var cond = data.GetStampSheetCont();
            return (now >= cond);
        }
        // 通常の解除フラグ
        string val = SaveDataManager.GetInstance().Flag.getVal(data.unlockFlagName);
        if (!string.IsNullOrEmpty(val) && val == "true") {
            // 解除条件も満たしているものは見える
            return true;
        }
        //  条件が対象として定義されている！なので見えない
        return false;
    }

    /// <summary>
    /// 見つかったものリストに表示可能な装備品数取得.
    /// </summary>
    /// <returns>現在見つかったものの数</returns>
    public int GetMatchEquipmentCount() {
        // 見つかったものリストを見て、UI表示対象・有効な情報を持っているものを数えて返す
        // [DRSetEquipmentGroupView.SetEquipCollection]と同じ処理
        return EquipmentsMasterManager.GetInstance().GetMatchEquipmentDataArray().Count(x =>
            IsEnableMatchEquipmentId(x.matchID) // 表示非対象のものは見ない
            && SaveDataManager.GetInstance().PlayerParams.checkSetEquipHistory(x.matchID)
        );
    }

    /// <summary>
    /// ダンジョンイベント[ReleaseEventForDay]のダンジョン解放フラグ取得.
    /// </summary>
    /// <returns><c>true</c> if this instance is event for day released the specified targetId; otherwise, <c>false</c>.</returns>
    /// <param name="targetId">Target identifier.</param>
    public bool IsEventForDayReleased(string targetId)
    {
        // A null list, the default when Master lacks the key, releases every target. A list, even
        // an empty one, releases only the IDs it contains.
        if (masterData.releaseEventForDayKeys != null)
        {
            foreach (string key in masterData.releaseEventForDayKeys)
            {
                if (key == targetId) return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }

    public bool IsGoldenPyramidSpecialFloorReleased(string targetId)
    {
        // Same null-means-all rule as IsEventForDayReleased, which is why the load logs a warning
        // when the special-floor list is absent.
        if (masterData.releaseGoldenPyramidSpecialFloorIDs != null)
        {
            foreach (string key in masterData.releaseGoldenPyramidSpecialFloorIDs)
            {
                if (key == targetId) return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// アイテムショップ用コンテンツIDが販売可能かどうかを取得.
    /// </summary>
    /// <returns><c>true</c> if this instance is enable contents identifier for item shop the specified targetId; otherwise, <c>false</c>.</returns>
    /// <param name="targetId">Target identifier.</param>
    public bool IsEnableSellContentsIDForItemShop(string targetId) {
        // プライベート装備品IDのマスター設定がされていない場合は無条件でtrue
        if (masterData.privateItemShopContentsIDs != null) {
            // Listed IDs are private and cannot be sold; a null list lets everything be sold.
            foreach (string id in masterData.privateItemShopContentsIDs) {
                if (id == targetId) {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// モンスターゲートにて表示する表示名の置換設定を取得
    /// </summary>
    /// <returns>置換設定,[string.Empty]なら置き換え無し.</returns>
    /// <param name="table">LuaTable.</param>
    private Dictionary<string, Dictionary<string, string>> GetReplaceMapNameInfos(SLua.LuaTable table) {
        // Builds a map from dungeonID to a map of map names and their replacements, taken from a
        // nested Lua table with keys kept as text. Entries whose value is not a table are skipped.
        // Keys go in through Dictionary.Add, so two Lua keys with the same text, such as the
        // number 1 and the string "1", throw ArgumentException.
        if (table != null) {
            Dictionary<string, Dictionary<string, string>> info = new Dictionary<string, Dictionary<string, string>>();
            foreach (SLua.LuaTable.TablePair pairDungeon in table) {
                string dungeonID = pairDungeon.key.ToString();
                SLua.LuaTable tableTarget = pairDungeon.value as SLua.LuaTable;
                if (tableTarget != null) {
                    Dictionary<string, string> target = new Dictionary<string, string>();
                    foreach (SLua.LuaTable.TablePair pairTarget in tableTarget) {
                        string targetMapName = pairTarget.key.ToString();
                        string replaceMapName = pairTarget.value.ToString();
                        target.Add(targetMapName, replaceMapName);
                        Debug.LogWarning("DRMasterManager GetReplaceMapNameInfos add dungeonID:" + dungeonID + " targetMapName:" + targetMapName + " replaceMapName:" + replaceMapName);
                    }
                    info.Add(dungeonID, target);
                }
            }
            return info;
        }
        return null;
    }

    /// <summary>
    /// モンスターゲートにて表示する表示名を置換する設定が存在するか
    /// </summary>
    /// <returns><c>true</c>, 置換設定が存在, <c>false</c> 存在しない.</returns>
    /// <param name="dungeonID">ダンジョンID.</param>
    /// <param name="mapname">対象となる表示名.</param>
    public bool IsExistReplaceMapName(string dungeonID, string mapname) {
        // False when the map is absent, when either argument is null or empty, or when the dungeon
        // has no entry for that map name. The two ContainsKey calls keep the indexer in
        // GetReplaceMapName from throwing KeyNotFoundException.
        if (masterData.replaceMapNameInfos != null && !string.IsNullOrEmpty(dungeonID) && !string.IsNullOrEmpty(mapname)) {
            if (masterData.replaceMapNameInfos.ContainsKey(dungeonID) && masterData.replaceMapNameInfos[dungeonID].ContainsKey(mapname)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// モンスターゲートにて表示する表示名の置換設定を取得
    /// </summary>
    /// <returns>置換設定,[string.Empty]なら置き換え無し.</returns>
    /// <param name="dungeonID">ダンジョンID.</param>
    /// <param name="mapname">対象となる表示名.</param>
    public string GetReplaceMapName(string dungeonID, string mapname) {
        // With no replacement the input mapname is returned unchanged, so callers can always
        // display the result.
        if (IsExistReplaceMapName(dungeonID, mapname)) {
            string replaceMapName = masterData.replaceMapNameInfos[dungeonID][mapname];
            Debug.LogWarning("DRMasterManager GetReplaceFloorID dungeonID:" + dungeonID + " mapname:" + mapname + " replaceMapName:" + replaceMapName);
            return replaceMapName;
        }
        return mapname;
    }

    /// <summary>
    /// Values take the form "name|price". A value without a pipe gets price 0, a non-integer price
    /// throws, and a repeated name throws on Add. A null table gives an empty dictionary rather
    /// than null.
    /// </summary>
    private Dictionary<string, int> GetPriceTable(SLua.LuaTable table) {
        Dictionary<string, int> priceTable = new Dictionary<string, int>();
        if (table == null) {
            return priceTable;
        }
        foreach (SLua.LuaTable.TablePair pair in table) {
            string[] priceArray = pair.value.ToString().Split('|');
            string itemName = priceArray[0];
            int price = 0;
            if (priceArray.Length > 1) {
                price = int.Parse(priceArray[1]);
            }
            priceTable.Add(itemName, price);
        }
        return priceTable;
    }

    /// <summary>
    /// Falls back to 180 before any load, the same value UpdateMasterData uses when the key is
    /// absent.
    /// </summary>
    public int GetSpellSearchCacheSec() {
        if (masterData != null) {
            return masterData.spellSearchCacheSec;
        }
        return 180;
    }

    /// <summary>
    /// 見つかったものリストのマッチ装備品紹介ダンジョンが有効かどうかをチェック。
    /// この条件は他の解除条件と違い、タップ時のみ判定させる。
    /// 条件を満たしているかは項目リスト描画毎に判定を行う
    /// </summary>
    /// <returns><c>true</c> if this instance is enabled match equipment reward; otherwise, <c>false</c>.</returns>
    public bool IsEnabledMatchEquipmentReward() {
        // Requires the master flag and a cleared room event 201. After that, a Gold or Platinum
        // rank worked out from the player's total purchased price returns true; any other rank
        // returns false.
        if (masterData == null || !masterData.isEnabledMatchEquipmentReward || !EventSequenceFunctions.GetInstance().ExecuteCheckRoomEvent201Cleared()) {
            return false;
        }
        int totalPurchasedPrice = SaveDataManager.GetInstance().UnConsumableData.totalPurchasedPrice;
        MamazonRankInfo.MamazonRankType mamazonRankType = MamazonRankInfoManager.GetInstance().GetMamazonRankType(totalPurchasedPrice);
        if (mamazonRankType == MamazonRankInfo.MamazonRankType.Gold || mamazonRankType == MamazonRankInfo.MamazonRankType.Platinum) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// スクリーン収録モードが有効かどうかチェックする
    /// 有効の場合デバッグメニュー等のダミーボタンが表示され、
    /// タップすると開始/終了するようになる
    /// </summary>
    /// <returns>有効な場合、<c>true</c> それ以外は <c>false</c>.</returns>
    public bool IsEnableRecordingMode() {
        // Checks in order: master data present, screen recorder available, master switch on, then
        // whether the current user ID is in specialEventUserIds. The user list matters only when
        // the recorder is available and the switch is off.
        if (masterData == null) {
            return false;
        }
        // アプリ・端末がスクリーン収録未対応の場合は有効にならない
        if (!ReplayKitBridge.IsScreenRecorderAvailable) {
            return false;
        }
        // スクリーン収録モードが有効
        if (masterData.isEnableRecordingMode) {
            return true;
        }
        // 特別な動作を許可されたユーザーの場合は有効
        if (masterData.specialEventUserIds == null) {
            return false;
        }
        return masterData.specialEventUserIds.Any(x => x == PlayerParamsManager.GetInstance().GetUserID());
    }

    /// <summary>
    /// Same rule as IsNextInviteTerm, using beginnerSetResetDate: a last purchase strictly before
    /// the reset moment allows another purchase, and a missing or unparsable date logs an error and
    /// refuses.
    /// </summary>
    public bool CanPurchaseBeginnerSet(long lastPurchaseUnixTime) {
        if (masterData == null) return false;
        DateTime date;
        if (DateTime.TryParse(masterData.beginnerSetResetDate, out date)) {
            var unixTime = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(date);
            if (lastPurchaseUnixTime < unixTime) {
                return true;
            }
        } else {
            Debug.LogError("@@@ INVALID beginnerSetResetDate [" + masterData.beginnerSetResetDate + "]");
            return false;
        }
        return false;
    }

    /// <summary>
    /// Each entry reads "id|resetKey|bool|bool" and is grouped under "HaraheriAdventurer_" plus the
    /// id, so "A|k1|true|false" is appended to the list for HaraheriAdventurer_A. Entries with
    /// fewer than four fields are skipped. A bad boolean logs an error and TryParse leaves that
    /// field false, but the entry is still added. The method always returns a dictionary, empty for
    /// a null table.
    /// </summary>
    public Dictionary<string, List<HaraheriBonusResetInfo>> GetHaraheriBonusResetInfos(SLua.LuaTable table) {
        Dictionary<string, List<HaraheriBonusResetInfo>> info = new Dictionary<string, List<HaraheriBonusResetInfo>>();
        string[] infoStr = GetStringArray(table);
        if (infoStr != null && infoStr.Length > 0) {
            foreach (string target in infoStr) {
                string[] parts = target.Split('|');
                if (parts.Length < 4) {
                    Debug.LogError("DRMasterManager GetHaraheriBonusResetInfos: INVALID INFO:" + target);
                    continue;
                }
                string adventurerId = "HaraheriAdventurer_" + parts[0];
                // resetKey
                HaraheriBonusResetInfo currentInfo = new HaraheriBonusResetInfo();
                currentInfo.resetKey = parts[1];
                if (!bool.TryParse(parts[2], out currentInfo.isReactivateInitialDiscount)) {
                    Debug.LogError("DRMasterManager GetHaraheriBonusResetInfos: isReactivateInitialDiscount: INVALID DATA:" + parts[2]);
                }
                if (!bool.TryParse(parts[3], out currentInfo.isResetConfirmedBonusCount)) {
                    Debug.LogError("DRMasterManager GetHaraheriBonusResetInfos: isResetConfirmedBonusCount: INVALID DATA:" + parts[3]);
                }
                if (!info.ContainsKey(adventurerId)) {
                    info.Add(adventurerId, new List<HaraheriBonusResetInfo>());
                }
                info [adventurerId].Add(currentInfo);
            }
        }
        return info;
    }

    /// <summary>
    /// Null when the master has no button info; otherwise a new HaraheriButtonInfo is parsed from
    /// the string on every call.
    /// </summary>
    public HaraheriButtonInfo GetHaraheriButtonInfo() {
        if (masterData == null || string.IsNullOrEmpty(masterData.haraheriButtonInfo)) {
            return null;
        }
        return new HaraheriButtonInfo(masterData.haraheriButtonInfo);
    }
}
