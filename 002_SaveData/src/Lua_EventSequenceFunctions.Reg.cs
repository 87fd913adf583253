/*
 * Builds the Lua-side type table named EventSequenceFunctions through SLua, so that Lua event
 * scripts can call the static C# functions of this partial class. The work happens in reg, in
 * three fixed phases. First it obtains the type table on the Lua stack. Then it stores one
 * LuaCSFunction per addMember call into that table. Finally createTypeMetatable finishes the table
 * as the metatable for the C# type, with UnityEngine.MonoBehaviour as its parent. The phases must
 * stay in that order inside one call, because every addMember writes into the table that the first
 * phase left on top of the stack.
 */
using System;
using SLua;
using LuaInterface;
public partial class Lua_EventSequenceFunctions : LuaObject {
	/// <summary>
	/// Registration entry point that takes the raw lua_State pointer and returns nothing. It must
	/// run on a live state before any script touches EventSequenceFunctions, or those scripts will
	/// not find these members. Running it for one state binds all functions at once; nothing here
	/// registers a subset.
	/// </summary>
	static public void reg(IntPtr l) {
		// The string passed here is the name scripts see, so it has to match what the Lua side
		// indexes. This call leaves the table on top of the stack. Any extra push or pop added
		// between here and createTypeMetatable would make the following addMember calls write into
		// the wrong stack slot.
		LuaObject.getTypeTable(l,"EventSequenceFunctions");
		// addMember stores the delegate under the C# method name of the function it wraps. The Lua
		// key is therefore exactly the method name, spelling and case included. Renaming a method
		// changes what scripts must call, and calls that still use the old name will fail.
		LuaObject.addMember(l, ExcuteMultiEvent);
		// Entries with an Excute prefix and entries with an Execute prefix both occur, for example
		// ExcuteMultiEvent just above and ExecuteEventLua here. Since each key is the literal
		// method name, neither prefix stands in for the other, and a script must use the exact
		// spelling that is registered.
		LuaObject.addMember(l, ExecuteEventLua);
		LuaObject.addMember(l, ExcutePlayPlayableEventRequest);
		// ExcuteShowAlrelinMenuRequest and ExcuteShowAlrelinMenu, registered further down, are
		// different keys even though one name contains the other. Each function is looked up only
		// by its full name.
		LuaObject.addMember(l, ExcuteShowAlrelinMenuRequest);
		// The order of these calls does not affect lookup, because Lua table keys are unordered.
		// Order would matter only for a repeated name: a later addMember with the same key
		// replaces the earlier entry in that slot.
		LuaObject.addMember(l, ExcutePlaySweepEventRequest);
		LuaObject.addMember(l, ExcuteOnTouch);
		// The message entries here and below are registered one after another but stay independent
		// functions. The table puts no pairing or sequencing between them; any order of calls
		// comes from the scripts that use them.
		LuaObject.addMember(l, ExcuteShowMessage);
		LuaObject.addMember(l, ExcuteShowMessageWithActor);
		LuaObject.addMember(l, ExcuteShowAutoMessage);
		LuaObject.addMember(l, ExcuteSetMessageSpeed);
		LuaObject.addMember(l, ExcuteEventSelectMessage);
		LuaObject.addMember(l, ExcuteEventMultiSelectMessage);
		// ExcuteEventPlayable is a separate key from ExcutePlayPlayableEventRequest above. Adding
		// or removing one of them leaves the other unchanged.
		LuaObject.addMember(l, ExcuteEventPlayable);
		LuaObject.addMember(l, ExcuteStopEvent);
		LuaObject.addMember(l, ExcuteTouchEvent);
		LuaObject.addMember(l, ExcuteResetTouchPosition);
		LuaObject.addMember(l, ExcuteShowMainMenu);
		LuaObject.addMember(l, ExcuteHideMainMenu);
		LuaObject.addMember(l, ExcuteShowAlrelinMenu);
		LuaObject.addMember(l, ExcuteHideAlrelinMenu);
		LuaObject.addMember(l, ExcuteShowMessageWindow);
		LuaObject.addMember(l, ExcuteHideMessageWindow);
		LuaObject.addMember(l, ExcuteResetMessageWindowPosition);
		// Each of these update entries is its own binding. Adding a new one means adding both the
		// static function and an addMember line here, because a function that is not listed is
		// never visible to Lua.
		LuaObject.addMember(l, ExcuteUpdateExp);
		LuaObject.addMember(l, ExcuteUpdateLevel);
		LuaObject.addMember(l, ExcuteUpdateLevelParams);
		LuaObject.addMember(l, ExcuteUpdatePrevExpAndLevel);
		LuaObject.addMember(l, ExcuteUpdateRiceBallView);
		LuaObject.addMember(l, ExcuteShowStatus);
		LuaObject.addMember(l, ExcuteHideStatus);
		// The fade entries come in In/Out pairs across three variants (plain, White, Mask). Each
		// direction of each variant is a separate key, for six functions in all.
		LuaObject.addMember(l, ExcuteEventFadeIn);
		LuaObject.addMember(l, ExcuteEventFadeOut);
		LuaObject.addMember(l, ExcuteEventFadeWhiteIn);
		LuaObject.addMember(l, ExcuteEventFadeWhiteOut);
		LuaObject.addMember(l, ExcuteEventMaskFadeIn);
		LuaObject.addMember(l, ExcuteEventMaskFadeOut);
		LuaObject.addMember(l, ExcuteSetRoomPosition);
		LuaObject.addMember(l, ExcuteRoomMoveTo);
		LuaObject.addMember(l, ExcuteEventRoomZoom);
		// There are four edge getters, one for each of left, right, top and bottom. A script asks
		// for each coordinate by its own name rather than passing the edge as an argument.
		LuaObject.addMember(l, ExcuteGetPositionScreenLeftX);
		LuaObject.addMember(l, ExcuteGetPositionScreenRightX);
		LuaObject.addMember(l, ExcuteGetPositionScreenTopY);
		LuaObject.addMember(l, ExcuteGetPositionScreenBottomY);
		LuaObject.addMember(l, ExcuteGetDungeonName);
		LuaObject.addMember(l, ExcuteGetPlayerRegionalName);
		LuaObject.addMember(l, ExcuteShowShopAndNewsButtonRequest);
		LuaObject.addMember(l, ExcuteShowOption);
		LuaObject.addMember(l, ExcuteAddLockDungeonSpellFormView);
		LuaObject.addMember(l, ExcuteHideShopBtn);
		LuaObject.addMember(l, ExcuteChangeRoomEventRequest);
		LuaObject.addMember(l, ExcuteShowDebugMenuRequest);
		LuaObject.addMember(l, ExecuteCopyUserIDForClipboard);
		LuaObject.addMember(l, ExcuteGetLockDungeonID);
		LuaObject.addMember(l, ExcuteGetLockDungeonName);
		LuaObject.addMember(l, ExcuteGetLockDungeonRare);
		LuaObject.addMember(l, ExcuteGetLockDungeonShareURL);
		LuaObject.addMember(l, ExcuteGetLockDungeonSpell);
		LuaObject.addMember(l, ExcuteGetLockDungeonNameByInput);
		LuaObject.addMember(l, ExcuteGetLockDungeonRareByInput);
		LuaObject.addMember(l, ExcuteGetLockDungeonCastNumByInput);
		LuaObject.addMember(l, ExcuteGetLockDungeonTotalByInput);
		LuaObject.addMember(l, ExcuteGetIsLockDungeonCastAllByInput);
		LuaObject.addMember(l, ExcuteAddDungeonView);
		LuaObject.addMember(l, ExcuteGetNowClearedDungeonID);
		LuaObject.addMember(l, ExcuteIsYamanoteDungeon);
		LuaObject.addMember(l, ExcuteIsLostLockDungeon);
		// The base name plus P1 to P4 make five separate keys. A script selects a variant by its
		// name, so a new variant would need its own function and its own addMember line.
		LuaObject.addMember(l, ExcuteGetLocalizedString);
		LuaObject.addMember(l, ExcuteGetLocalizedStringP1);
		LuaObject.addMember(l, ExcuteGetLocalizedStringP2);
		LuaObject.addMember(l, ExcuteGetLocalizedStringP3);
		LuaObject.addMember(l, ExcuteGetLocalizedStringP4);
		// The title layout getters are registered one value per function (X, Y, Scale, Speed), so
		// a script makes one call for each value it needs.
		LuaObject.addMember(l, ExcuteGetTitleKnightBgX);
		LuaObject.addMember(l, ExcuteGetTitleKnightBgY);
		LuaObject.addMember(l, ExcuteGetTitleLogoX);
		LuaObject.addMember(l, ExcuteGetTitleLogoY);
		LuaObject.addMember(l, ExcuteGetTitleLogoScale);
		LuaObject.addMember(l, ExcuteGetTitleBgX);
		LuaObject.addMember(l, ExcuteGetTitleBgY);
		LuaObject.addMember(l, ExcuteGetTitleEventRoomZoomX);
		LuaObject.addMember(l, ExcuteGetTitleEventRoomZoomY);
		LuaObject.addMember(l, ExcuteGetTitleEventRoomZoomScale);
		LuaObject.addMember(l, ExcuteGetTitleEventRoomZoomSpeed);
		LuaObject.addMember(l, ExcuteBackToTitle);
		LuaObject.addMember(l, ExcuteGetPakoTime);
		LuaObject.addMember(l, ExcuteGetPakoSleepTime);
		LuaObject.addMember(l, ExcuteUnlockPako);
		LuaObject.addMember(l, ExcuteUsePako);
		// These three entries have no Excute or Execute prefix, so scripts call them by the bare
		// names IsPakoUnlock, IsPakoAvailable and IsPakoPurchased.
		LuaObject.addMember(l, IsPakoUnlock);
		LuaObject.addMember(l, IsPakoAvailable);
		LuaObject.addMember(l, IsPakoPurchased);
		LuaObject.addMember(l, ExcuteGetMonsterCollectionNum);
		LuaObject.addMember(l, ExcuteIsBeatedMonster);
		LuaObject.addMember(l, ExcuteGetBeatedMonsterCount);
		LuaObject.addMember(l, ExcuteSetBeatedMonsterCount);
		LuaObject.addMember(l, ExcuteUnlockCleanup);
		LuaObject.addMember(l, ExcuteSetCleanupTimeLeft);
		LuaObject.addMember(l, ExcuteGetCleanupTimeLeft);
		LuaObject.addMember(l, ExcuteResetCleanupTimeLeft);
		// Keys are case-sensitive Lua strings. ConvItemId here starts with a capital letter, while
		// convLogFromForLuaScript below starts with a lowercase one, and a script must match each
		// exactly.
		LuaObject.addMember(l, ConvItemId);
		LuaObject.addMember(l, ExcuteIsEquipment);
		LuaObject.addMember(l, ExcuteGetItemName);
		LuaObject.addMember(l, ExcuteGetItemIconName);
		LuaObject.addMember(l, ExcuteGetItemPrefabName);
		LuaObject.addMember(l, ExcuteAddUserItem);
		// The lowercase first letter is part of the key, so a script call written as
		// ConvLogFromForLuaScript would not resolve to this entry.
		LuaObject.addMember(l, convLogFromForLuaScript);
		LuaObject.addMember(l, ExcuteExpandSokoForDebug);
		LuaObject.addMember(l, ShowEnhanceResultView);
		LuaObject.addMember(l, ShowEnhanceScrollView);
		LuaObject.addMember(l, ShowEvolutionResultView);
		LuaObject.addMember(l, ExcuteEnhanceEvent);
		LuaObject.addMember(l, ExcuteEvolutionEvent);
		LuaObject.addMember(l, HideEnhanceResultView);
		LuaObject.addMember(l, HideEvolutionResultView);
		LuaObject.addMember(l, CloseEnhanceResultView);
		LuaObject.addMember(l, CloseEvolutionResultView);
		// The code effect entries form three families: plain, Loop and LoopEnd. Loop alone also
		// has a Load entry. Each Add, Close and Load is its own key with no shared state shown
		// here.
		LuaObject.addMember(l, AddCodeEffectView);
		LuaObject.addMember(l, CloseCodeEffectView);
		LuaObject.addMember(l, LoadLoopCodeEffectView);
		LuaObject.addMember(l, AddLoopCodeEffectView);
		LuaObject.addMember(l, CloseLoopCodeEffectView);
		LuaObject.addMember(l, AddLoopEndCodeEffectView);
		LuaObject.addMember(l, CloseLoopEndCodeEffectView);
		LuaObject.addMember(l, SetEquipmentAlrelinJump);
		LuaObject.addMember(l, AddEquipmentDemoBg);
		LuaObject.addMember(l, AddEquipmentSetEffect);
		LuaObject.addMember(l, AddEquipmentView);
		LuaObject.addMember(l, SetEquipmentViewTouchActive);
		LuaObject.addMember(l, SetLockDungeonName);
		LuaObject.addMember(l, SetLockDungeonBg);
		LuaObject.addMember(l, SetLockDungeonRewardBox1);
		LuaObject.addMember(l, SetLockDungeonRewardBox2);
		LuaObject.addMember(l, SetLockDungeonRewardItem1);
		LuaObject.addMember(l, SetLockDungeonRewardItem2);
		// The functions registered in this block have no common prefix. The table treats them no
		// differently from the prefixed ones.
		LuaObject.addMember(l, GetLockDungeonListMax);
		LuaObject.addMember(l, HideDungeonPlayer);
		LuaObject.addMember(l, ShowDungeonPlayer);
		LuaObject.addMember(l, ShowSpotLight);
		LuaObject.addMember(l, HideSpotLight);
		LuaObject.addMember(l, ShowDungeonExitText);
		LuaObject.addMember(l, HideDungeonExitText);
		LuaObject.addMember(l, HasIncompleteDungeonID);
		LuaObject.addMember(l, ExcuteShowAnnouncementRequest);
		LuaObject.addMember(l, ExcuteAddOnigiriForEvent);
		LuaObject.addMember(l, ExcuteAddOnigiriForDebug);
		LuaObject.addMember(l, ExcuteCheckAdditionalLuaEvent);
		// The audio bindings cover BGM and SE with separate play, stop and fade keys. The three
		// WithCleaner entries are further distinct keys, not options of the plain ones.
		LuaObject.addMember(l, ExcuteEventPlayBGM);
		LuaObject.addMember(l, ExcuteEventStopBGM);
		LuaObject.addMember(l, ExcuteEventPlayBGMAtOnce);
		LuaObject.addMember(l, ExcuteEventPlaySE);
		LuaObject.addMember(l, ExcuteEventStopSE);
		LuaObject.addMember(l, ExcuteEventStopAllSE);
		LuaObject.addMember(l, ExcuteEventStopAllExceptSelectedSE);
		LuaObject.addMember(l, ExcuteEventFadeInSE);
		LuaObject.addMember(l, ExcuteEventFadeOutSE);
		LuaObject.addMember(l, ExcuteEventFadeOutAllSE);
		LuaObject.addMember(l, ExcuteEventFadeAllExceptSelectedSE);
		LuaObject.addMember(l, ExecuteEventPushSEToCleaner);
		LuaObject.addMember(l, ExecuteEventStopAllSEWithCleaner);
		LuaObject.addMember(l, ExecuteEventFadeOutAllSEWithCleaner);
		LuaObject.addMember(l, ExcuteEventFadeInBGM);
		LuaObject.addMember(l, ExcuteEventFadeOutBGM);
		LuaObject.addMember(l, ExcuteIsPlayingBGM);
		LuaObject.addMember(l, PlayAlrelinRoomBGM);
		LuaObject.addMember(l, UnlockBouzeMusicBGM);
		// The save entries are plain registrations. Any ordering between the Middle, End and
		// general save calls is left to the scripts, because nothing here enforces it.
		LuaObject.addMember(l, ExcuteSaveEventFlagMiddle);
		LuaObject.addMember(l, ExcuteSaveEventFlagEnd);
		LuaObject.addMember(l, ExcuteSave);
		// The credit functions are three separate keys for starting, for checking whether it has
		// finished, and for reading a step tag. A script that waits on the credits has to call the
		// check repeatedly itself.
		LuaObject.addMember(l, ExecuteStartCredit);
		LuaObject.addMember(l, ExecuteIsCreditFinished);
		LuaObject.addMember(l, ExecuteGetCreditStepTag);
		LuaObject.addMember(l, TitleGameStart);
		// This entry and every other debug-named entry below are registered without any condition.
		// Nothing in reg leaves them out, so every state that runs reg can reach them.
		LuaObject.addMember(l, ForceDebugLog);
		LuaObject.addMember(l, ExecuteUpdateUnlockHaraheriAdventurers);
		LuaObject.addMember(l, ExecuteCreateHaraheriAdventurer);
		LuaObject.addMember(l, ExecuteReleaseHaraheriAdventurer);
		LuaObject.addMember(l, ExecuteSetHaraheriAdventurerHpBarDepth);
		LuaObject.addMember(l, ExecuteSetHaraheriAdventurerHpBarGauge);
		LuaObject.addMember(l, ExecuteGetCurHaraheriAdventurerVoiceType);
		LuaObject.addMember(l, ExecuteHasDuck);
		LuaObject.addMember(l, ExecuteIsDuckActive);
		LuaObject.addMember(l, ExecuteAddDuck);
		LuaObject.addMember(l, ExecuteUnlockDuck);
		LuaObject.addMember(l, ExecuteGetDuckTotal);
		LuaObject.addMember(l, ExecuteGetRestSecForApRecover);
		LuaObject.addMember(l, ExecuteIsRoomIdleState);
		LuaObject.addMember(l, ExecuteGetApFullRecoverFlag);
		LuaObject.addMember(l, ExecuteClearApFullRecoverFlag);
		LuaObject.addMember(l, ExecuteStartApEffectForRecover);
		LuaObject.addMember(l, ExecuteStartApEffectForRecoverL);
		LuaObject.addMember(l, ExecuteStartApEffectForRainbow);
		LuaObject.addMember(l, ExecuteIsMemoryActive);
		LuaObject.addMember(l, ExecuteUnlockMemory);
		LuaObject.addMember(l, ExecuteSetMemoryPlaying);
		LuaObject.addMember(l, ExecuteIsMemoryPlaying);
		LuaObject.addMember(l, ExecuteOpenStoreReview);
		LuaObject.addMember(l, ExecuteGetPresentDungeonSpell);
		LuaObject.addMember(l, ExecuteIsPresentDungeonSpellable);
		LuaObject.addMember(l, ExecuteCastPresentDungeonSpell);
		LuaObject.addMember(l, ExecuteGetPresentItemSpell);
		LuaObject.addMember(l, ExecuteIsPresentItemSpellable);
		LuaObject.addMember(l, ExecuteCastPresentItemSpell);
		LuaObject.addMember(l, ExecuteFlagReset);
		LuaObject.addMember(l, ExecuteFlagSet);
		LuaObject.addMember(l, ExecuteFlagGet);
		LuaObject.addMember(l, ExecuteCheckYamanoteDungeonReleased);
		LuaObject.addMember(l, ExecuteCheckGuestEventReleased);
		LuaObject.addMember(l, ExecuteCheckEventForDayReleased);
		LuaObject.addMember(l, ExecuteCheckSeasonEventReleased);
		LuaObject.addMember(l, ExecuteCheckGameStarted);
		// The Bridge entries are keyed by their full names. The ByName suffix is part of each key,
		// not a parameter that selects among them.
		LuaObject.addMember(l, ExecuteBridgeDeleteSaveData);
		LuaObject.addMember(l, ExecuteBridgeSetDungeonBossExists);
		LuaObject.addMember(l, ExecuteBridgeGetStringByName);
		LuaObject.addMember(l, ExecuteBridgeSetIntByName);
		LuaObject.addMember(l, ExecuteBridgeSetStringByName);
		LuaObject.addMember(l, ExecuteBridgeInsertIntForTableByName);
		LuaObject.addMember(l, ExecuteBridgeInsertStringForTableByName);
		LuaObject.addMember(l, ExecuteBridgeGetTableSizeByName);
		LuaObject.addMember(l, ExecuteUpdateUnlockDungeons);
		LuaObject.addMember(l, ExecuteUpdateUnlockKingDevilDungeons);
		LuaObject.addMember(l, ExecuteRemoveAllKingDevilDungeons);
		LuaObject.addMember(l, ExecuteRemoveKingDevilDungeon);
		LuaObject.addMember(l, ExecuteUpdateUnlockEventDungeons);
		LuaObject.addMember(l, ExecuteUpdateUnlockAlrelinFunctions);
		LuaObject.addMember(l, ExecuteUpdateUnlockAlrelinMenus);
		LuaObject.addMember(l, ExecuteUpdateUnlockShopItems);
		LuaObject.addMember(l, ExecuteUpdateDungeonSelected);
		LuaObject.addMember(l, ExecuteUpdateMenuSelected);
		LuaObject.addMember(l, ExecuteUpdateYamadamenuSelected);
		LuaObject.addMember(l, ExecuteUpdateShopItemPurchased);
		LuaObject.addMember(l, ExecuteUpdateLockDungeon);
		LuaObject.addMember(l, ExecuteUpdateDungeonCleared);
		LuaObject.addMember(l, ExecuteHasClearedDungeon);
		LuaObject.addMember(l, ExecuteUpdateEquipedItems);
		LuaObject.addMember(l, ExecuteRemoveEquipedItems);
		LuaObject.addMember(l, ExecuteRemoveAllEquipedItems);
		LuaObject.addMember(l, ExecutePushUserItemForDebug);
		LuaObject.addMember(l, ExecuteRemoveDungeon);
		LuaObject.addMember(l, ExecuteRemoveAlrelinFunctions);
		LuaObject.addMember(l, ExecutePreloadBGM);
		// From here the server-time and Goship entries follow, each as a single key with a Check
		// or Update name. Nothing in reg links a Check entry to its Update partner.
		LuaObject.addMember(l, ExecuteGetBinaryVersion);
		LuaObject.addMember(l, ExecuteCheckServerTimeByHHMM);
		LuaObject.addMember(l, ExecuteCheckServerTimeByDay);
		LuaObject.addMember(l, ExecuteCheckGoshipEventLastTime);
		LuaObject.addMember(l, ExecuteUpdateGoshipEventLastTime);
		LuaObject.addMember(l, ExecuteCheckGoshipEventWaitTime);
		LuaObject.addMember(l, ExecuteUpdateGoshipEventWaitTime);
		LuaObject.addMember(l, ExecuteCheckServerTimeByHHMMSS);
		// The bonus item and bonus dungeon entries each come as Is, Reserve and FixThenSave keys.
		// Each is independent in this table, so any reserve-before-fix order rests with the
		// calling scripts.
		LuaObject.addMember(l, ExecuteIsBonusItemDone);
		LuaObject.addMember(l, ExecuteReserveBonusItem);
		LuaObject.addMember(l, ExecuteFixBonusItemThenSave);
		LuaObject.addMember(l, ExecuteIsBonusDungeonDone);
		LuaObject.addMember(l, ExecuteReserveBonusDungeon);
		LuaObject.addMember(l, ExecuteFixBonusDungeonThenSave);
		LuaObject.addMember(l, ExecuteCheckEventStepForComebackCampaign);
		LuaObject.addMember(l, ExecuteUpdateComebackCampaignStepDone);
		LuaObject.addMember(l, ExecuteCheckWelcomeCampaign);
		LuaObject.addMember(l, ExecuteFinishWelcomeCampaign);
		// The stamp sheet functions are five separate keys in a natural lifecycle order: IsEnable,
		// Call, IsFinished, Destroy and FixThenNextDay. This table does not enforce that sequence.
		LuaObject.addMember(l, ExecuteIsStampSheetEnable);
		LuaObject.addMember(l, ExecuteCallStampSheetView);
		LuaObject.addMember(l, ExecuteIsStampSheetViewFinished);
		LuaObject.addMember(l, ExecuteDestroyStampSheetView);
		LuaObject.addMember(l, ExecuteFixStampSheetThenNextDay);
		LuaObject.addMember(l, ExecuteCloseFreeTweetButton);
		LuaObject.addMember(l, ExecuteSetFreeTweetButtonAdjustOff);
		LuaObject.addMember(l, ExecuteOpenFreeTweetButton);
		LuaObject.addMember(l, ExecuteOpenFreeTweetButtonForEvolution);
		LuaObject.addMember(l, ExecuteOpenFreeTweetButtonForLegend);
		LuaObject.addMember(l, ExecuteCheckSpecialEventUserId);
		// The consume-GP pair is Reserve and FixThenSave. As with the bonus entries, the two are
		// independent keys here.
		LuaObject.addMember(l, ExecuteReserveConsumeGp);
		LuaObject.addMember(l, ExecuteFixConsumeGpThenSave);
		LuaObject.addMember(l, ExecuteSetEnabledMultiSelectButton);
		LuaObject.addMember(l, ExcuteGetBonusItemName);
		LuaObject.addMember(l, ExecuteFixBonusThenSave);
		LuaObject.addMember(l, ExecuteCheckOnigiriIntervalForLoginBonus);
		LuaObject.addMember(l, ExecuteAddOnigiriForLoginBonus);
		// The random seed has one key that updates it and one that reads it. Both are exposed as
		// plain functions, with no state held by this table.
		LuaObject.addMember(l, ExecuteUpdateRandomseedForLua);
		LuaObject.addMember(l, ExecuteGetRandomseedForLua);
		LuaObject.addMember(l, ShowLoadingText);
		LuaObject.addMember(l, HideLoadingText);
		LuaObject.addMember(l, SetEnableEventFastForwardMode);
		LuaObject.addMember(l, SetEnableEventFastForwardModeForTurorial);
		// The functions in this block have no Excute or Execute prefix, so scripts call them by
		// their bare Get, Is, Show or other names.
		LuaObject.addMember(l, GetEventKeyCount);
		LuaObject.addMember(l, GetKakeraCount);
		LuaObject.addMember(l, GetLockDungeonIconName);
		LuaObject.addMember(l, GetCurrentLockDungeonListCount);
		LuaObject.addMember(l, ShowEventSkipButton);
		LuaObject.addMember(l, IsAutoEventSkipMode);
		LuaObject.addMember(l, HasLockDungeon);
		LuaObject.addMember(l, IsActiveLimitedDungeonEventWithEventID);
		LuaObject.addMember(l, GetDungeonKeyCount);
		LuaObject.addMember(l, ExecuteRemoveEventDungeon);
		LuaObject.addMember(l, IsUnlockEventDungeon);
		LuaObject.addMember(l, TrackEvent);
		LuaObject.addMember(l, UpdateEventItem);
		LuaObject.addMember(l, GetEventItemCount);
		LuaObject.addMember(l, GetTreasureContentsItemID);
		LuaObject.addMember(l, ExecuteCheckServerTimeByYMDHM);
		LuaObject.addMember(l, GetNotReceiveBonusItemPurchaseID);
		LuaObject.addMember(l, GetEventShopBonusItemID);
		LuaObject.addMember(l, GetNotReceiveBonusItemCount);
		LuaObject.addMember(l, AddEventShopItemReceiveCount);
		LuaObject.addMember(l, GetEnableNoticeEventID);
		LuaObject.addMember(l, UpdateNoticeEventExecTime);
		LuaObject.addMember(l, GetAddshopItemEventTotalCount);
		LuaObject.addMember(l, GetNotCompleteAddshopItemEventCount);
		LuaObject.addMember(l, AddShopItemEventCompleteCount);
		LuaObject.addMember(l, ExecuteUnlockSatoQuest);
		// These download-asset-bundle entries are ordinary registrations. Whether one of them is
		// called before another is decided by the script logic, not by reg.
		LuaObject.addMember(l, ActivateDownloadAssetBundle);
		LuaObject.addMember(l, IsEnabledDownloadAssetBundle);
		LuaObject.addMember(l, IsNecessaryDownloadAssetBundleWhenTutorialComplete);
		LuaObject.addMember(l, IsImplementedDownloadAssetBundleWhenTutorialComplete);
		LuaObject.addMember(l, TrackEventWithRegion);
		LuaObject.addMember(l, IsStoleThiefSatoOnceOrigintItem);
		LuaObject.addMember(l, GetTotalPurchasedPrice);
		LuaObject.addMember(l, ExecuteUnlockKamenoyuGold);
		LuaObject.addMember(l, GetKamenoyuBadgeMaxCount);
		LuaObject.addMember(l, IsUnlockKamenoyuGold);
		LuaObject.addMember(l, GetMamazonRankPrice);
		LuaObject.addMember(l, GetCurrentMamazonRank);
		LuaObject.addMember(l, UnlockSuperPharaoh);
		LuaObject.addMember(l, IsUnlockSuperPharaoh);
		LuaObject.addMember(l, DoneBeginnerSetEvent);
		LuaObject.addMember(l, GetRiceBallCount);
		LuaObject.addMember(l, GetSokoCount);
		LuaObject.addMember(l, IsGetOnceDropItem);
		LuaObject.addMember(l, UnlockPremiumSet);
		LuaObject.addMember(l, SetGameStartUnixTime);
		LuaObject.addMember(l, TrackEventCurrentGroup);
		LuaObject.addMember(l, GetOwnedItemCount);
		LuaObject.addMember(l, RemoveOwnedItem);
		// The debug windows and the debug message index entries are exposed to every script
		// through the same table as the regular functions.
		LuaObject.addMember(l, ShowSoundDebugWindow);
		LuaObject.addMember(l, ShowCommonDebugWindow);
		LuaObject.addMember(l, ExecuteShowEventMessageForDebug);
		LuaObject.addMember(l, InitEventMessageIndexListForDebug);
		LuaObject.addMember(l, GetEvetMessageIndexForDebug);
		LuaObject.addMember(l, GetEvetMessageIndexCountForDebug);
		LuaObject.addMember(l, ExecuteAddAllItemForDebug);
		LuaObject.addMember(l, ExecuteShowSkillMessageForDebug);
		LuaObject.addMember(l, InitSkillMessageIndexListForDebug);
		LuaObject.addMember(l, GetSkillMessageIndexForDebug);
		LuaObject.addMember(l, GetSkillMessageIndexCountForDebug);
		LuaObject.addMember(l, ForceUpdateItemShopContentsIDsForDebug);
		// The region and language checks are separate boolean-named keys (JP, OTHER, EN) next to
		// the generic getters. A script either asks for a value or tests a specific case by name.
		LuaObject.addMember(l, ExecuteGetRegion);
		LuaObject.addMember(l, ExecuteIsRegionJP);
		LuaObject.addMember(l, ExecuteIsRegionOTHER);
		LuaObject.addMember(l, ExecuteGetLang);
		LuaObject.addMember(l, ExecuteIsLangJP);
		LuaObject.addMember(l, ExecuteIsLangEN);
		// HasJalnotorMusic and the entries after it use "Jalnotor", but UnlockBouzeMusicBGM, registered
		// earlier, uses "Bouze". These are separate names, and a script has to use whichever one
		// is registered.
		LuaObject.addMember(l, HasJalnotorMusic);
		LuaObject.addMember(l, IsUnlockJalnotorMusic);
		LuaObject.addMember(l, UnlockJalnotorMusic);
		LuaObject.addMember(l, IsPlayJalnotorMusicBGM);
		LuaObject.addMember(l, IsSuspendJalnotorMusicBGM);
		// This is the last of 354 addMember registrations. The _s suffix is part of its key, so
		// scripts must write GetInstance_s exactly.
		LuaObject.addMember(l, GetInstance_s);
		// This must stay the final call, because it completes the table filled above as the type
		// metatable. Passing null where a constructor function would go means no constructor
		// function is supplied to Lua. The two typeof arguments tie the table to
		// EventSequenceFunctions and link it to the MonoBehaviour type as its parent.
		LuaObject.createTypeMetatable(l, null, typeof(EventSequenceFunctions),typeof(UnityEngine.MonoBehaviour));
	}
}
