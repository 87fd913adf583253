-- The game's master settings, read by DRMasterManager.UpdateMasterData (global table Master).
-- A set update date makes the game fetch that list from files/ once per new date.
Master = {
	isMaintenanceMode = false,
	latestAppVersion_Android = "2.9.3",
	isAppVersionIgnore_Android = false,
	buildCheckVersion_Android = "2.9.3",
	borderStorageMB_Android = 0,
	hikkoshiEnable_Android = true,
	hikkoshiBlockBorder_Android = 10,
	hikkoshiCompleteInterval = 0,
	isPlayBlockDisableForJB_Android = false,
	isPurchaseBlockDisableForJB_Android = false,
	isPurchaseReportBlockDisableForJB_Android = false,
	isCheckJBWhenPurchase_Android = false,

	msecPerAp = 180000,
	inventryMax = 300,
	onigiriInterval = 604800,
	itemUseLogTimeSec = 2592000,
	itemUseLogTimeSecLow = 1296000,
	itemUseLogMax = 20000,
	itemUseLogMaxLow = 10000,
	spellFailBorder = 10,
	spellSearchCacheSec = 180,
	twitterUrlLength = 23,
	twitterImageLength = 24,

	productRecoverDisable = false,
	customerSupportEnable = true,
	purchaseHistoryEnable = true,
	itemHistoryEnable = true,
	legendEnhanceEnable = true,
	spellTweetEnable = true,
	isSearchInfoEnable = true,
	isFreeTweetEnable = true,
	isSpellCastAllEnable = true,
	resourceReloadDisable = false,
	isUnlockAutoEventSkip = true,
	isUnlockMaroyakaGoki = true,
	isEnableRecordingMode = true,
	isDisableAnnouncementButton = false,
	isEventAnnouncementForce = false,
	isStampSheetEnable = true,
	isEnabledItemCollection = true,
	updateEventAnnouncementDate = "20240401",

	-- Lists fetched and checked against the player's user ID.
	isEnabledFraudLock = true,
	updateFraudUserListDate = "20240401",
	updateUdidResetUserListDate = "20240401",
	updatePrivilegedUserDate = "20240401",
	updateSupportUserListDate = "20240401",
	updatePresentListDate = "20240401",

	-- Tables and downloads.
	updateSoundListDate = "20240401",
	updateLockDungeonInfoDate = "20240401",
	updateShopItemsDate = "20240401",
	priceTableUpdateDate = "20240401",
	presentItemSpellZipUpdateDate = "20240401",
	updateTweetAccountBanListDate = "20240401",
	updateLuaFileListDate = "20240401",
	updateAssetBundleFileListDate_Android = "20240401",

	-- Invitation spells: BonusItem master IDs.
	isEnabledInviteSpell = true,
	inviteMaxCount = 3,
	inviteSpellTermStartDate = "2024/04/01 00:00:00",
	invitePresentBonusItemID = "Bonus_Invite",
	thanksPresentBonusItemIDPrefix = "Bonus_Thanks_",

	-- Tweet bonus: BonusItem master IDs as "Type|ID|weight"; the first bonus and every n-th one is the onigiri.
	isEnabledTweetBonusPresent = true,
	tweetBonusPresentInterval = 43200,
	tweetBonusPresentOnigiriCount = 30,
	tweetBonusPresentOnigiriTimeInfo = "Item|Bonus_Tweet",
	tweetBonusPresentInfos = { "Item|Bonus_Thanks_1|1" },

	-- Yamanote line stations whose dungeons are open (the part of the ID after Dungeon_Yamanote_).
	releaseYamanoteDungeonKeys = { "Shibuya" },

	protectStealItemIDArray = { "ScrollSacred", "ScrollG2", "RingH2", "ScrollF2", "ScrollK2", "ScrollU" },

	-- Events every dungeon whose ID contains the first field plays: "dungeonId|Init or Enter|event|from|to".
	dungeonCommonEvents = { "Dungeon_Event|Enter|DungeonEvent.DungeonEventSub_EventEnter|2024/04/01 00:00:00|2099/12/31 00:00:00" },
}
