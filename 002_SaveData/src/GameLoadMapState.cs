/*
 * Prepares a dungeon floor each time this state is entered. It first clears per-floor player and
 * game flags. If a load was requested and the stored save belongs to the current dungeon, it then
 * restores player, monster, map and bookkeeping data from that save. The floor is built by one
 * action that calls GameState.LoadFloor, may free unused assets, adjusts monster views for a
 * restored floor and writes a save for a fresh one. On low-spec devices that action can be delayed
 * by a frame behind a loading text. The action ends by starting FloorStart, which plays the start
 * animation and hides the overlay before ChangeNextState switches state. Nearly all data passes
 * through the GameState singleton, so the resets at the top must come before the restore steps
 * that overwrite them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// EvStateEnter does all the setup work. The state is left only when the FloorStart coroutine
/// reaches ChangeNextState, so nothing leaves this state before that coroutine runs.
/// </summary>
public class GameLoadMapState : StateMachine {

	/// <summary>
	/// Period, in loaded floors, for forcing an asset unload. With loadFloorCount at 10, 20 or 30
	/// the remainder is 0 and unloading runs even when map objects don't require it. A count of 0
	/// is excluded by the separate greater-than-zero test.
	/// </summary>
	private const int UNLOAD_MEMORY_SCENE_COUNT = 10;

	/// <summary>
	/// Seconds FloorStart waits before hiding the loading text and continuing. Because the field is
	/// serialized, a value set on the component overrides this 0.001 default.
	/// </summary>
	[SerializeField]
	private float floorStartInterval = 0.001f;

	// ---------------------------------------------- // 

	protected override void EvStateEnter(){

		// Iphone6plus OS8.0̃N\iOSʒm쓮Gׁ̈̃p`
		iTween.RemoveNullReferenceObject();

		// I
		string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
		// vC[擾
		GamePlayer player = GameState.GetInstance().GetPlayer();
		// eJE gŌc莞ԏ
		GameState.GetInstance().timeCount = GameState.GetInstance().floorDefaultTimeCount;
		// t@̃Zu
		GameState.GetInstance().isResurrectionSaveData = false;
		// The resurrection flags start cleared on every entry. Only the save branch sets
		// isResurrectionSaveData again, and only ChangeNextState sets the floor-clear flag, so a
		// fresh floor never inherits them from the previous one.
		GameState.GetInstance().isResurrectionFloorClear = false;
		// tF[Ƃ̓̒Zobg
		GameState.GetInstance().ClearFloorDesignSaveData();
		// A[eBACe̍폜
		player.ResetFloorItemHistoryList();
		// XLʏ
		player.status.ResetSkillBonusParam();
		// [jbgXLʏ
		player.status.ResetElementsInfo();
		// ʏUԍϒ
		player.status.ResetNormalAttackInfo();
		// jbgʃf[^
		player.status.ResetUniqueDataDictionary();
		// vC[XLʏ
		GameState.GetInstance().isForceStartTimeCount = false;
		// {XhbǵƗvC[̕ʃ{XணhbŌ̒I
		GameState.GetInstance().ResetBossDropLotteryDataArray();
		// 
        GameState.GetInstance().UpdateCreateMonsterSeedArray();
		// XLƉ̉̐
		GameState.GetInstance().isLuckySpellMode = false;
		// pitch̏㏑
		GameState.GetInstance().overwriteBGMPitch = 0.0f;
		// Åł̎c^[
		GameState.GetInstance().darknessRestTurn = -1;
		// t[o[CXLꗗ
		GameState.GetInstance().floorSkillInfoList.Clear();
		// XL񓯊̐ݒ
		GameState.GetInstance().isSkillReloadFloor = false;

		// _VTp̃eڥXVi묊XpjAݏʐݒ
		GameState.GetInstance().UpdateRandomSeed();
		// _VTpXVȂpj
		GameState.GetInstance().randomSeed = UnityEngine.Random.seed;
		
		// sFbgƂ̃OfB[vǉ
		CheckPiramidFloorEnterForMetaps();
		
		// t_̕Zu
		bool isLoadSaveData = false;
		// The save is applied only when a load was requested, a save exists and its dungeonID
		// equals the current one. If the request is set but the save is missing or belongs to
		// another dungeon, neither branch runs. isLoadSaveData then stays false, and the wall
		// fields keep their previous values.
		if(GameState.GetInstance().isLoadSaveDataRequest){

			// QYtH_ȂΓǍ
			DungeonSaveData saveData = DungeonSaveDataManager.GetInstance().GetSaveData();
			if(saveData != null //f[^
			&& dungeonID == saveData.dungeonID){ //_WIDƈv

				// The saved seed replaces the one set by UpdateRandomSeed above, so later random
				// draws follow the saved floor's seed. The field copy keeps GameState.randomSeed
				// equal to the value just set.
				GameState.GetInstance().SetRandomSeed( saveData.randomSeed );
				GameState.GetInstance().randomSeed = saveData.randomSeed;
				// vC[pXL̎p_VTp
				GameState.GetInstance().randomSeedChargePlayer = saveData.randomSeedChargePlayer;
				// XL񓯊̃_VTpemFpj
				GameState.GetInstance().randomSeedContinue = saveData.randomSeedContinue;
				// {XhbǍXV
				if(saveData.bossDropLotteryDataArray != null
				&& saveData.bossDropLotteryDataArray.Length >= 3){
					// Null arrays or arrays shorter than 3 are ignored, so the data from
					// ResetBossDropLotteryDataArray at the top stays in use. For example, a saved
					// array of length 2 is dropped entirely.
					GameState.GetInstance().SetBossDropLotteryDataArray( saveData.bossDropLotteryDataArray );
				}
				//XV
				if (saveData.createMonsterSeedArray != null && saveData.createMonsterSeedArray.Length >= 30){
					// Same fallback as the boss drop data, with a minimum of 30 entries. The index
					// is restored only together with its array, so a saved index is never paired
					// with the array regenerated at the top.
					GameState.GetInstance().SetCreateMonsterSeedArray(saveData.createMonsterSeedArray);
                    GameState.GetInstance().createMonsterSeedIndex = saveData.createMonsterSeedIndex;
				}
				//K̓Xe[^ɓ܂Ă邽߁Aqׁ̈̂ɕʓɕۑBق̒lt_ɕۑꂽ͂B
				player.SetFloor( saveData.floorNo );
				player.SetSpecialFloor( saveData.specialFloorNo );
				player.specialFloorID = saveData.specialFloorID;
				// Remaining time and default time both come from the save, replacing the reset to
				// floorDefaultTimeCount done at the start of this method.
				GameState.GetInstance().timeCount = saveData.time;
				GameState.GetInstance().floorDefaultTimeCount = saveData.defaultTime;
				player.gold = saveData.gold;
				player.SetScore(saveData.score);
				player.coffinKey = saveData.coffinKey;
				player.maxDamage = saveData.maxDamage;
				player.perfectBonusCount = saveData.perfectBonusCount;
				player.floorType = saveData.floorType;
				GameState.GetInstance().pauseCurrentFloorBgmName = saveData.floorBgmName;
 				GameState.GetInstance().pauseCurrentFloorBgmPitch = saveData.floorBgmPitch;
				player.SetUnbreakableItemInfoDictionary(saveData.unbreakableItemInfoDictionary);
				player.walkTurnPoint = saveData.walkTurnPoint;
				// Treasure IDs are replayed one by one through the Update methods rather than
				// assigned as arrays. Null or empty saved arrays therefore add nothing.
				player.SetAcquisitionTreasure(saveData.acquisitionTreasureInfoList);
				//Kœ󔠒͂ԓ}bv̕r؋Ȃ̂Kǉ
				if(saveData.tresureEquipmentArray != null && saveData.tresureEquipmentArray.Length > 0){
					foreach(string itemID in saveData.tresureEquipmentArray){
						player.UpdateAcquisitionTreasureEquipment(itemID);
					}
				}
				if(saveData.tresureItemArray != null && saveData.tresureItemArray.Length > 0){
					foreach(string itemID in saveData.tresureItemArray){
						player.UpdateAcquisitionTreasureItem(itemID);
					}
				}
				// {XhbǍŏނlXV
				if(saveData.treasureEquipmentBossBattleDictionary != null){
					player.SetAcquisitionTreasureEquipmentBossBattleDictionary(saveData.treasureEquipmentBossBattleDictionary);
				}
				if(saveData.treasureItemBossBattleDictionary != null){
					player.SetAcquisitionTreasureItemBossBattleDictionary(saveData.treasureItemBossBattleDictionary);
				}
				if(saveData.readFloorIDs != null && saveData.readFloorIDs.Count > 0){
					foreach( string floorID in saveData.readFloorIDs ){
						player.UpdateReadFloorIDs( floorID );
					}
				}
				if(saveData.pitfallFloorIndexes != null && saveData.pitfallFloorIndexes.Count > 0){
					foreach(int index in saveData.pitfallFloorIndexes){
						player.UpdatePitfallFloorIndexes(index);
					}
				}
				// The drag line and the loaded map are stored in GameState here, ahead of
				// UpdateCurrentMonsterStatusArray and the per-monster restore further down.
				GameState.GetInstance().SetCurrentDragIndexArray( saveData.dragLineIndexes );
				GameState.GetInstance().SetCurrentMapData( MapLoader.GetInstance().LoadMapData( saveData.floorMapData ));

				// KʉI_SŒc̃ZuŐݒ
				GameState.GetInstance().SetFloorDesignSaveData( saveData.floorDesignSaveData );
				// o[̕\ÔoɕK\ɁB(Zu̍ۂɎg)
				GameState.GetInstance().isActiveDungeonWall = saveData.isActiveDungeonWall;
				GameState.GetInstance().dungeonWallIndex = saveData.dungeonWallIndex;
				
				// Xf[^ǍŋAʒu̓K
				GameState.GetInstance().UpdateCurrentMonsterStatusArray();

				// XV
				player.status.AppExp( saveData.exp );
				// These fields are assigned after AppExp has applied the saved experience, so the
				// saved values are the ones that remain.
				player.status.bonusPoint = saveData.bonusPoint;
				player.status.specialPowerLevel = saveData.specialPowerLevel;
				player.status.specialPowerTime = saveData.specialPowerTime;
				GameState.GetInstance().acquiredPlayerExp = saveData.acquiredPlayerExp;

				// UǍ
				if(saveData.currentPlayerDragColum >= 0){
					// A non-negative saved column marks a save made mid-drag. The column, the
					// sub-state to resume into and the resurrection flag are set together. A
					// negative value leaves the floor to start normally.
					GameState.GetInstance().currentPlayerDragColum = saveData.currentPlayerDragColum;
					GameState.GetInstance().resurrectSubStateName = saveData.resurrectSubStateName;
					GameState.GetInstance().isResurrectionSaveData = true;
				}

				// SaveDataXe[^XVǍEXṼubVɈړ@Sey
				player.status.currentHP = saveData.playerStatus.currentHP;
				// HP is first taken from the save and then adjusted for a mid-drag save. Without
				// isContinue it is raised to the current max HP. With isContinue the saved HP
				// stays, a forced continue is flagged and GameChargePlayerState becomes the resume
				// state.
				if(GameState.GetInstance().isResurrectionSaveData){
					// Aŏȏꍇ͘AɑJOP[^gpĂ̂ŏƂȂ悤HPS񕜂ŗhCAEg
					if(!saveData.isContinue){
						// GetCurrentMaxHP is read after the saved experience was applied to the
						// status.
						player.status.currentHP = player.status.GetCurrentMaxHP();
					}
					else { // P[Y
						// Aɖ߂玞hCAEgȂׁAObP[YŌ`I
						GameState.GetInstance().isForceContinue = true;
						GameState.GetInstance().resurrectStateName = "GameChargePlayerState";
					}
				}
				player.status.skillCounter = saveData.playerStatus.skillCounter;
				// tF[YXV邽߂̎guruguruf[^
				if (saveData.playerStatus.phaseChangesInfo != null && saveData.playerStatus.phaseChangesInfo.Length > 0){
					// Saved phase changes are added back in the order they were stored.
					foreach(PhaseChangesSaveData phaseChangesInfo in saveData.playerStatus.phaseChangesInfo){
						player.status.AddPhaseChangeFromSaveData(phaseChangesInfo);
					}
				}
				// tF[YXVɂꕕÍX
				if(!string.IsNullOrEmpty(saveData.playerStatus.metamorphosisMonsterID)){
					player.status.SetMetamorphosisMonsterDataFromID(saveData.playerStatus.metamorphosisMonsterID);
				}
				
				player.status.ssDarknessOverlayPartsName = saveData.playerStatus.ssDarknessOverlayPartsName;
				
				// [XVɕKvȏiJ{bNXg
				if (saveData.playerStatus.attachInvalidPhaseChanges != null && saveData.playerStatus.attachInvalidPhaseChanges.Length > 0){
					foreach(PhaseChangeMasterData.ePhaseChange phaseChange in saveData.playerStatus.attachInvalidPhaseChanges){
						player.status.AddAttachInvalidPhaseChanges(phaseChange);
					}
				}
				// XLʏ
				if(saveData.playerStatus.skillBonusParam != null
				&& saveData.playerStatus.skillBonusParam.Count > 0){
					// ResetSkillBonusParam ran at the start of this method, and the saved keys are
					// added back one by one after it. An empty or null dictionary adds nothing.
					foreach(string key in saveData.playerStatus.skillBonusParam.Keys){
						player.status.AddSkillBonusParam(key, saveData.playerStatus.skillBonusParam[key]);
					}
				}
				// XŽ~߂甖ID
				if(!string.IsNullOrEmpty(saveData.playerStatus.stopActionLoopSEKey)){
					player.status.stopActionLoopSEKey = saveData.playerStatus.stopActionLoopSEKey;
				}
				// [jbgX
				if(saveData.playerStatus.weakElements != null && saveData.playerStatus.weakElements.Length > 0){
					// Each element list is set only when the saved array has entries. An empty
					// array keeps whatever ResetElementsInfo left at the top.
					player.status.SetWeakElements(saveData.playerStatus.weakElements);
				}
				if(saveData.playerStatus.halfElements != null && saveData.playerStatus.halfElements.Length > 0){
					player.status.SetHalfElements(saveData.playerStatus.halfElements);
				}
				if(saveData.playerStatus.invalidElements != null && saveData.playerStatus.invalidElements.Length > 0){
					player.status.SetInvalidElements(saveData.playerStatus.invalidElements);
				}
				// ʏ
				if(saveData.playerStatus.normalAttackTag != null && saveData.playerStatus.normalAttackTag.Length > 0){
					// Same rule for normal-attack data, which ResetNormalAttackInfo handled at the
					// top.
					player.status.SetNormalAttackTag(saveData.playerStatus.normalAttackTag);
				}
				if(saveData.playerStatus.normalAttackElements != null && saveData.playerStatus.normalAttackElements.Length > 0){
					player.status.SetNormalAttackElements(saveData.playerStatus.normalAttackElements);
				}
				player.status.countdownActionName = saveData.playerStatus.countdownActionName;
				player.status.remainActionNoticeCount = saveData.playerStatus.remainActionNoticeCount;
				player.status.specialPowerCriticalRequest = saveData.playerStatus.specialPowerCriticalRequest;
				// 肜񕜂(|)
				player.status.resuscitationHP = saveData.playerStatus.resuscitationHP;
				player.status.resuscitationRate = saveData.playerStatus.resuscitationRate;
				player.status.resuscitationText = saveData.playerStatus.resuscitationText;
				player.status.resuscitationCount = saveData.playerStatus.resuscitationCount;
				// jbgʃf[^
				if(saveData.playerStatus.uniqueDataDictionary != null && saveData.playerStatus.uniqueDataDictionary.Count > 0){
					// A saved dictionary with entries replaces the data reset by
					// ResetUniqueDataDictionary at the top. An empty or null one keeps the reset
					// state.
					player.status.SetUniqueDataDictionary( saveData.playerStatus.uniqueDataDictionary );
				}
				// XLw
				if(saveData.playerStatus.battleInfoSkillHistory != null
				&& saveData.playerStatus.battleInfoSkillHistory.Count > 0){
					player.status.battleInfo.SetSkillHistoryList(saveData.playerStatus.battleInfoSkillHistory);
				}

				//Xf[^ɓ܂ĂȂ邽߂ʓǂݍ
				if(saveData.monsterStatusDictionary != null){
					// Runs after UpdateCurrentMonsterStatusArray. Each saved entry is matched by
					// floorMonsterID, and entries with no matching status in GameState are skipped
					// without error.
					foreach(string floorMonsterID in saveData.monsterStatusDictionary.Keys){
						GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(floorMonsterID);
						if(enemyStatus != null){
							StatusSaveData monsterStatusSaveData = saveData.monsterStatusDictionary[floorMonsterID];
							// The level is applied first, with the second argument true, so the
							// saved currentHP assigned afterwards is the value that remains.
							enemyStatus.UpdateMonsterLevel(monsterStatusSaveData.monsterLevel, true);
							// A saved reference level of 0 or below keeps the status's current
							// value.
							if(monsterStatusSaveData.bossDropReferenceLevel > 0){
								enemyStatus.bossDropReferenceLevel = monsterStatusSaveData.bossDropReferenceLevel;
							}
							enemyStatus.currentHP = monsterStatusSaveData.currentHP;
							enemyStatus.skillCounter = monsterStatusSaveData.skillCounter;
							// tF[YXV邽߂̎guruguruf[^
							if(monsterStatusSaveData.phaseChangesInfo != null && monsterStatusSaveData.phaseChangesInfo.Length > 0){
								foreach(PhaseChangesSaveData phaseChangesInfo in monsterStatusSaveData.phaseChangesInfo){
									enemyStatus.AddPhaseChangeFromSaveData(phaseChangesInfo);
								}
							}
							// tF[YXVɂꕕÍX
							if(!string.IsNullOrEmpty(monsterStatusSaveData.metamorphosisMonsterID)){
								enemyStatus.SetMetamorphosisMonsterDataFromID(monsterStatusSaveData.metamorphosisMonsterID);
							}
							// [XVɕKvȏiJ{bNXg
							if(monsterStatusSaveData.attachInvalidPhaseChanges != null && monsterStatusSaveData.attachInvalidPhaseChanges.Length > 0){
								foreach(PhaseChangeMasterData.ePhaseChange phaseChange in monsterStatusSaveData.attachInvalidPhaseChanges){
									enemyStatus.AddAttachInvalidPhaseChanges(phaseChange);
								}
							}
							// XLʏ
							if(monsterStatusSaveData.skillBonusParam != null
							&& monsterStatusSaveData.skillBonusParam.Count > 0){
								foreach(string key in monsterStatusSaveData.skillBonusParam.Keys){
									enemyStatus.AddSkillBonusParam(key, monsterStatusSaveData.skillBonusParam[key]);
								}
							}
							enemyStatus.idleAnimName = monsterStatusSaveData.idleAnimName;
							enemyStatus.ssDarknessOverlayPartsName = monsterStatusSaveData.ssDarknessOverlayPartsName;
							enemyStatus.isAppear = monsterStatusSaveData.isAppear;
							// XŽ~߂甖ID
							if(!string.IsNullOrEmpty(monsterStatusSaveData.stopActionLoopSEKey)){
								enemyStatus.stopActionLoopSEKey = monsterStatusSaveData.stopActionLoopSEKey;
							}
							// [jbgX
							if(monsterStatusSaveData.weakElements != null && monsterStatusSaveData.weakElements.Length > 0){
								enemyStatus.SetWeakElements(monsterStatusSaveData.weakElements);
							}
							if(monsterStatusSaveData.halfElements != null && monsterStatusSaveData.halfElements.Length > 0){
								enemyStatus.SetHalfElements(monsterStatusSaveData.halfElements);
							}
							if(monsterStatusSaveData.invalidElements != null && monsterStatusSaveData.invalidElements.Length > 0){
								enemyStatus.SetInvalidElements(monsterStatusSaveData.invalidElements);
							}
							// ʏ
							if(monsterStatusSaveData.normalAttackTag != null && monsterStatusSaveData.normalAttackTag.Length > 0){
								enemyStatus.SetNormalAttackTag(monsterStatusSaveData.normalAttackTag);
							}
							if(monsterStatusSaveData.normalAttackElements != null && monsterStatusSaveData.normalAttackElements.Length > 0){
								enemyStatus.SetNormalAttackElements(monsterStatusSaveData.normalAttackElements);
							}
							// Copied even when empty. The view pass in LoadMapAction treats a
							// non-empty countdownActionName with remainActionNoticeCount above 0
							// as a running countdown.
							enemyStatus.countdownActionName = monsterStatusSaveData.countdownActionName;
							enemyStatus.remainActionNoticeCount = monsterStatusSaveData.remainActionNoticeCount;
							// {XhbǍύXbZ[W폜ׁ̈{XhbǒI
							if(monsterStatusSaveData.bossDropLotteryAlreadyFlagDictionary != null){
								enemyStatus.SetBossDropLotteryAlreadyFlagDictionary(monsterStatusSaveData.bossDropLotteryAlreadyFlagDictionary);
							}
							if(monsterStatusSaveData.dropInfo != null){
								enemyStatus.SetDropInfo(monsterStatusSaveData.dropInfo);
							}
							if(monsterStatusSaveData.specialDropInfo != null){
								enemyStatus.SetSpecialDropInfo(monsterStatusSaveData.specialDropInfo);
							}
							// Restored here because LoadMapAction multiplies it by scaleRate to
							// size the monster view and its HP bar.
							enemyStatus.ssObjectScale = monsterStatusSaveData.ssObjectScale;
							// 肜񕜂(|)
							enemyStatus.resuscitationHP = monsterStatusSaveData.resuscitationHP;
							enemyStatus.resuscitationRate = monsterStatusSaveData.resuscitationRate;
							enemyStatus.resuscitationText = monsterStatusSaveData.resuscitationText;
							enemyStatus.resuscitationCount = monsterStatusSaveData.resuscitationCount;
							// jbgʃf[^
							if(monsterStatusSaveData.uniqueDataDictionary != null && monsterStatusSaveData.uniqueDataDictionary.Count > 0){
								enemyStatus.SetUniqueDataDictionary( monsterStatusSaveData.uniqueDataDictionary );
							}
							// XLw
							if(monsterStatusSaveData.battleInfoSkillHistory != null
							&& monsterStatusSaveData.battleInfoSkillHistory.Count > 0){
								enemyStatus.battleInfo.SetSkillHistoryList(monsterStatusSaveData.battleInfoSkillHistory);
							}
							// 肜z{X
							if(monsterStatusSaveData.luckySpellBossDropItemInfoList != null
							&& monsterStatusSaveData.luckySpellBossDropItemInfoList.Count > 0){
								enemyStatus.SetLuckySpellBossDropItemInfoList(monsterStatusSaveData.luckySpellBossDropItemInfoList);
							}
							enemyStatus.isForceBossDropItem = monsterStatusSaveData.isForceBossDropItem;
							enemyStatus.isLuckySpellMode = monsterStatusSaveData.isLuckySpellMode;
						}
					}
				}

				// The theme is set before the treasure icons below are added, because each icon
				// call receives the current floor theme.
				GameState.GetInstance().UpdateCurrentFloorTheme( saveData.currentFloorTheme, saveData.currentFloorSubTheme);
			
		
				// Aeʂ̏jɕ̌ASĂŋA͈ɂ
				// obN
				DungeonsMasterData.eTheme floorTheme = GameState.GetInstance().currentFloorTheme;
				// One inventory icon is added per acquired treasure, in bronze, silver, gold,
				// platinum order. For example, 3 bronze and 1 gold give three bronze calls and
				// then one gold call. A count of 0 skips that loop.
				int bronzeTreasureCount = player.GetAllAcquisitionTreasure(TileTreasureInfo.eRare.Bronze);
				for(int i = 0; i < bronzeTreasureCount; i++){
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddDroppedTreasureIcon(TileTreasureInfo.eRare.Bronze, floorTheme, false);
				}
				// VoER
				int silverTreasureCount = player.GetAllAcquisitionTreasure(TileTreasureInfo.eRare.Silver);
				for(int i = 0; i < silverTreasureCount; i++){
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddDroppedTreasureIcon(TileTreasureInfo.eRare.Silver, floorTheme, false);
				}
				// S[h
				int goldTreasureCount = player.GetAllAcquisitionTreasure(TileTreasureInfo.eRare.Gold);
				for(int i = 0; i < goldTreasureCount; i++){
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddDroppedTreasureIcon(TileTreasureInfo.eRare.Gold, floorTheme, false);
				}
				// vV
				int platinumTreasureCount = player.GetAllAcquisitionTreasure(TileTreasureInfo.eRare.Platinum);
				for(int i = 0; i < platinumTreasureCount; i++){
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddDroppedTreasureIcon(TileTreasureInfo.eRare.Platinum, floorTheme, false);
				}

				// Uǉ̑OɎ擾R[obNꍇ͈ماؽٕ̉
				if(saveData.dragLineIndexes != null && saveData.dragLineIndexes.Length > 0){
					// A saved drag line with at least one point requests resuming the charge. A
					// null or empty line leaves the request as it was.
					GameState.GetInstance().isResumeChargePlayerRequest = true;
				}
			
				// XL񓯊tOf[^݂̊tOtݒ
				GameState.GetInstance().isSkipFloorStartAnimRequest = !saveData.isPlayFloorStartAnimRequest;
				// gpg߂
				GameState.GetInstance().isUsedPako = saveData.isUsedPako;
				// J
				player.specialDropKakeraCount = saveData.specialDropKakeraCount;
				// N_h
				if(saveData.quizIDHistoryDictionary != null && saveData.quizIDHistoryDictionary.Count > 0){
					// Saved collections are copied into new instances here and below, so GameState
					// doesn't hold the save's own collection object. When the saved collection is
					// null or empty, the GameState value is left unchanged.
					GameState.GetInstance().quizIDHistoryDictionary = new Dictionary<string, List<int>>(saveData.quizIDHistoryDictionary);
				}
				// JEgJn
				GameState.GetInstance().isForceStartTimeCount = saveData.isForceStartTimeCount;
				// Mt@IID
				if(saveData.guerrillaFloorIDHistoryList != null && saveData.guerrillaFloorIDHistoryList.Count > 0){
					GameState.GetInstance().guerrillaFloorIDHistoryList = new List<string>(saveData.guerrillaFloorIDHistoryList);
				}
				// CxgtO
				if(saveData.stackEventFlagInfoList != null && saveData.stackEventFlagInfoList.Count > 0){
					GameState.GetInstance().stackEventFlagInfoList = new List<StackEventFlagInfo>(saveData.stackEventFlagInfoList);
				}
				// XLƉ
				GameState.GetInstance().isLuckySpellMode = saveData.isLuckySpellMode;
				// Kނ߂邳
				player.specialDropOnigiriCount = saveData.specialDropOnigiriCount;
				// _W
				player.specialDropDungeonKeyCount = saveData.specialDropDungeonKeyCount;
				// fxϏ
				player.specialDropSoukoCount = saveData.specialDropSoukoCount;
				// JΉ_W
				if(saveData.specialDropCustomDungeonKeyCountDictionary != null){
					player.specialDropCustomDungeonKeyCountDictionary = new Dictionary<string, int>(saveData.specialDropCustomDungeonKeyCountDictionary);
				}
				// BGM̉㏑
				GameState.GetInstance().overwriteBGMPitch = saveData.overwriteBGMPitch;
				// EgC//^CvtItemȂ̂//ݒKv
				if (saveData.specialDropEventItemCountDictionary != null){
					player.specialDropEventItemCountDictionary = new Dictionary<string, int>(saveData.specialDropEventItemCountDictionary); 
				}
				// 󔠏ꗗ񕜌
				if(GameState.GetInstance().rewardTreasureBoxTableInfoDictionaryForDungeon != null
				&& GameState.GetInstance().rewardTreasureBoxTableInfoDictionaryForDungeon.Count > 0
				&& saveData.treasureIndexListDictionaryForDungeon != null){
					// Iterates the keys GameState already holds, not the saved keys. A matching
					// key gets a copy of the saved index list. A key missing from the save is
					// logged and keeps its current list. Extra saved keys are ignored.
					foreach(string key in GameState.GetInstance().rewardTreasureBoxTableInfoDictionaryForDungeon.Keys){
						if(saveData.treasureIndexListDictionaryForDungeon.ContainsKey(key)){
							GameState.GetInstance().rewardTreasureBoxTableInfoDictionaryForDungeon[key].treasureIndexList = new List<int>(saveData.treasureIndexListDictionaryForDungeon[key]);
						}else{
							Debug.LogError("GameLoadMapState EvStateEnter saveData.treasureIndexListDictionaryForDungeon key not exist. key:" + key);
						}
					}
				}
				// A܂̃AC嗚p(FJELo)
				if(saveData.acquiredItemHistoryList != null){
					GameState.GetInstance().acquiredItemHistoryList = new List<string>(saveData.acquiredItemHistoryList);
				}
				// ԏo^[񐔓Denǰԍ񐔁j
				GameState.GetInstance().darknessRestTurn = saveData.darknessRestTurn;
				// ނ茠ƓLpA^X
				GameState.GetInstance().thiefSatoOriginItemHistoryList = new List<string>(saveData.thiefSatoOriginItemHisotyrList);
				// _Ώۂ̍Đ΍XBGMA\񏈗邽߃XgɒlrĂď
				if(saveData.reservePlayedBGMArray != null && saveData.reservePlayedBGMArray.Length > 0){
					JalnotorMusicManager.GetInstance().AddReservePlayedBGM(saveData.reservePlayedBGMArray);
				}
				// t[o[CX
				if(saveData.floorSkillInfoList != null){
					GameState.GetInstance().floorSkillInfoList = new List<FloorSkillInfo>(saveData.floorSkillInfoList);
				}
				// x^[Ή̒ǉ}XłXg
				if(saveData.onceDropItemInfoList != null ){
					GameState.GetInstance().onceDropItemInfoList = new List<OnceDropItemInfo>(saveData.onceDropItemInfoList);
				}
				//ǉ`~bVID
				if(!string.IsNullOrEmpty(saveData.addChallengeMissionID)){
					// The challenge mission is added only when a non-empty ID was saved.
					GameState.GetInstance().SetAddChallengeMisson(saveData.addChallengeMissionID);
				}
				//XL񓯊
				GameState.GetInstance().isSkillReloadFloor = saveData.isSkillReloadFloor;
				// Set only at the end of a successful restore. It selects the restored-floor work
				// inside LoadMapAction and skips the fresh-floor save.
				isLoadSaveData = true;
			}
		}else{

			// H_ȊN̒Kw
			GameState.GetInstance().isActiveDungeonWall = true;
			// Fresh-entry path: the wall becomes active again from index 0, and the dropped
			// treasure icons are sorted.
			GameState.GetInstance().dungeonWallIndex = 0;
			
			//obO΍
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SortDroppedTreasureIcon();
		}
		
		//Zu͂܂ň͎gpIɏĂB
		if(!isLoadSaveData){
			// Runs on every entry that did not apply a save, including a requested load whose save
			// was missing or mismatched.
			SaveDataManager.GetInstance().PlayerParams.ResetThiefSatoItem();
		}
		// Zuׂ͍폜Zĩڋe
		GameState.GetInstance().isLoadSaveDataRequest = false;

		// Cɉ̃{XhŏȂ΃\[XύX
		if(GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView() != null){
			// The star view can be absent, so it is disabled only when the inventory view returns
			// one.
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().SetEnabledStar(false);
		}

		// KȒƂunload
		bool isExeUnloadAssets = (GameState.GetInstance().loadFloorCount % UNLOAD_MEMORY_SCENE_COUNT == 0) && GameState.GetInstance().loadFloorCount > 0;

		// isExeUnloadAssets, computed just above, is true for loadFloorCount 10, 20 or 30 and
		// false for 0 or 15. The action captures it and isLoadSaveData by closure, so it sees the
		// same values whether it runs now or a frame later.
		Action LoadMapAction = () => {
			// The resurrection argument is the flag set by the save branch. For a fresh floor it
			// is false from the reset at the top.
			GameState.GetInstance().LoadFloor( isLoadSaveData, false, GameState.GetInstance().isResurrectionSaveData, 1 );
			// Heavy cleanup runs when map objects need loading or on every tenth floor.
			// Unreferenced sprite objects are released first, then Unity unloads unused assets and
			// a full garbage collection runs.
			if( GameState.GetInstance().IsNecessaryLoadMapObject(false) || isExeUnloadAssets ) {
				// X nonReference object
				DRAssetBundleManager.GetInstance().UnloadNonReferenceSpriteStudioObject();
				// 
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}

			// A[kXL^[̏
			GameState.GetInstance().GetPlayer().status.battleInfo.ClearSkillHistory();
			
			// Z[uȂ
			if(isLoadSaveData){
				
				//XŃGւ̃G[W߂邽ߏꏈ
				GameEnemyStatus[] statusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
				// Monster views are adjusted only for a restored floor, using the statuses
				// restored from the save. A null or empty array skips the whole pass.
				if(statusArray != null && statusArray.Length > 0){
					//݂̖ڕW̏擾
					Vector2 currentGoalDragIndex = new Vector2(-1,-1);
					Vector2[] dragLineIndexes = GameState.GetInstance().GetCurrentDragIndexArray();
					// The goal is the drag point one past the saved column. With
					// currentPlayerDragColum 2 and five points, that is dragLineIndexes[3]. When
					// the index is not below the array length, the goal stays (-1,-1).
					int nowDragColumn = GameState.GetInstance().currentPlayerDragColum+1;
					if(dragLineIndexes != null && nowDragColumn < dragLineIndexes.Length){
						currentGoalDragIndex = dragLineIndexes [ nowDragColumn ];
					}
					
					//ꂼHit
					foreach(GameEnemyStatus status in statusArray){
						//MonsterView Ă悤̂ViewŃXP[l(BossSizeϓ̏̂)̏󂯎
						MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
						// Views missing for a floorMonsterID are skipped. The view scale is
						// ssObjectScale times scaleRate, for example 1.2 × 0.5 = 0.6, and the HP
						// bar height uses the same product.
						if(monsterView != null){
							//XP[
							monsterView.SetScale(status.ssObjectScale * status.scaleRate, 0f);
							//HP[̍
							monsterView.GetHPBarView().UpdateHPBarHeight(status.monsterSize, status.ssObjectScale * status.scaleRate);
							//{XbZ[W̏ꍇ̓x\
							if(status.type == MonsterMasterData.eType.Boss){
								// Only bosses get their level shown on the HP bar.
								monsterView.GetHPBarView().SetMonsterLevel(status.monsterLevel);
							}
							//Ԃ񔻒ƃJm[ʕK邽ߏ
							bool isCountdown = !string.IsNullOrEmpty(status.countdownActionName) && 0 < status.remainActionNoticeCount;
							
							//ڕWȂELJgɂނ͕\Xe[^X̍Xg
							if(status.GetCurrentIndex() == currentGoalDragIndex || isCountdown)
							{
								//ڕWȂŃHyEVAĂ񔻒肪ƁAɕ\ȂƂ
								monsterView.SetActiveHPInfo(true);
								// HP info is shown for the monster at the current goal or with an
								// active countdown. A countdown means countdownActionName is set
								// and remainActionNoticeCount is, say, 2; a count of 0 or an empty
								// name is not a countdown.
								monsterView.UpdateHPInfo(status.GetCurrentMaxHP(), status.currentHP, false);
								
								//Ԃ񏈗
								if(isCountdown){
									// The critical display, its count and the notice effect all
									// receive the same remaining count.
									monsterView.GetHPBarView().SetActiveCriticalDisplay(true);
									monsterView.GetHPBarView().SetCriticalNoticeCount(status.remainActionNoticeCount);
									monsterView.UpdateCriticalNoticeEffect(status.remainActionNoticeCount);
								}
							}

							//Gtisێĉj
							string charaEffectPath = status.GetUniqueDataDictionaryStringValue("CharaEffectPref");
							// Effects stored in the unique data dictionary are re-created on the
							// view. A character effect needs both the prefab path and the
							// animation name; otherwise none is added.
							string charaEffectAnimName = status.GetUniqueDataDictionaryStringValue("CharaEffectAnim");
							if(!string.IsNullOrEmpty(charaEffectPath) && !string.IsNullOrEmpty(charaEffectAnimName)){
								monsterView.AddCharaEffect(charaEffectPath, charaEffectAnimName);
							}
							// Gt~i`j
							string rotEffPath = status.GetUniqueDataDictionaryStringValue("RotEffPath");
							// The rotating effect depends only on its path being set. Count,
							// radius, speed and sub parts take whatever the getters return for
							// their keys.
							if(!string.IsNullOrEmpty(rotEffPath)){
								int effNum = status.GetUniqueDataDictionaryIntValue("RotEffNum");
								float effRad = status.GetUniqueDataDictionaryFloatValue("RotEffRad");
								float effSpeed = status.GetUniqueDataDictionaryFloatValue("RotEffSpeed");
								string subParts = status.GetUniqueDataDictionaryStringValue("RotEffSubParts");
								monsterView.PlayRotateEffect(rotEffPath, effNum, effRad, effSpeed, subParts);
							}
						}
					}
				}

				// ʂɌGɐiԂ[hϓԂ̏ꍇ͒[hkɍpIAj
				if(GameState.GetInstance().isResurrectionSaveData && GameState.GetInstance().GetCurrentDragIndexArray() != null){
					// For a mid-drag save with a drag line, the grow-up animation is updated for
					// the saved column after the views were set up.
					GameState.GetInstance().UpdateGrowUpMonsterAnimation(GameState.GetInstance().currentPlayerDragColum, null);
				}
			}
			

			// Runs for both fresh and restored floors, using the unbreakable item dictionary that
			// the save branch may have replaced.
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetItemContentsRemainingTurn(player.GetUnbreakableItemInfoDictionary());
			
			// Only a fresh floor writes the dungeon save text and the player params, so the save
			// reflects the start of the floor. A restored floor keeps the save it was loaded from.
			if(!isLoadSaveData){
				//nbZ[u
				GameState.GetInstance().UpdateDungeonSaveLuaText(false, false, true);
				PlayerParamsManager.GetInstance().Save();
			}
						
			// FloorStart starts last, after the map and views are ready. It is the only route from
			// this state to ChangeState.
			StartCoroutine(FloorStart());
		};

		// Devices not reported as low spec build the floor at once. Low-spec devices defer the
		// build by Time.deltaTime only when map objects must be loaded or assets unloaded. They
		// show the loading text first, and FloorStart hides it later. This check passes true,
		// while the one inside the action passes false.
		if(!Utility.IsLowSpecDevice()) {
			LoadMapAction();
		}
		// fAhbǪ Ɖɏ,Ph,scale0 o[̕Ё̍쐬̂ЂƂؑ[hɏ󋵂悢
		else if( GameState.GetInstance().IsNecessaryLoadMapObject(true) || isExeUnloadAssets ) {
			// fAhbǍςȂ(handle == nullȂ) or ؑwټނӂƂsvł͂ȂŃr[O\悤ɂ
			// (X L^[Ԃɂ1łZŎԂ߂ꍇ͑Ώۊ̃}bvǍLɏbZ[WɐȂōXV)

			SystemUIController.GetInstance().ShowLoadingText();

			// Updateiɔő1tbogŃ[hɕKvȏ鐀҂j
			QUABERENActionDelay.Action(Time.deltaTime).Play( () => {
					LoadMapAction();
			});
		}
		else {
			// Low-spec devices with nothing heavy to load run the action immediately, like other
			// devices.
			LoadMapAction();
		}
	}

	// t[J n
	private IEnumerator FloorStart() {

		// The wait comes before HideLoadingText, which runs on every path even when no loading
		// text was shown.
		yield return new WaitForSeconds( floorStartInterval );
		SystemUIController.GetInstance().HideLoadingText();

		// KX^[gAj
		if( !GameState.GetInstance().isSkipFloorStartAnimRequest && !GameState.GetInstance().isSkillReloadFloor ) {
			// The floor start animation is skipped when the save asked not to play it or when the
			// floor is a skill reload.
			MelteRen.GetInstance().InitFloorCommon();
			MelteRen.GetInstance().InitFloor( GameState.GetInstance().GetPlayer().floorType, GameState.GetInstance().GetPlayer().floor, false);
		}

		// \ĂP[X
		if(GameViewController.GetInstance().GetGameUIView().IsShowOverlay() && !GameState.GetInstance().IsExistWarpEffect()){

			// t[̃}{\ACbvďIƂAXe[gA9
			float animationTime = 0.5f;
			// These times are passed to PlayOverlayAnimation in "Hide" mode. The state changes
			// only inside its completion callback, so the overlay finishes first.
			float waitTime = 0.3f;

			GameState.GetInstance().PlayOverlayAnimation(0.0f, 0.0f, 0.0f, animationTime, waitTime, () => {
					ChangeNextState();
			}, "Hide");
		}
		else {
			// With no overlay shown, or with a warp effect present, the state changes immediately.
			ChangeNextState();
		}
	}

	/// <summary>
	/// Always moves to GameFloorStartState. For a mid-drag save it first checks the tile at the
	/// saved column of the drag line. A Goal or Special tile records GameChargePlayerGoalState as
	/// the resume sub-state and marks the floor as cleared, replacing the sub-state name the save
	/// restored.
	/// </summary>
	private void ChangeNextState() {
		// tktCVP[XXgA܂B
		string subStateName = "GameFloorStartState";

		// 
		if(GameState.GetInstance().isResurrectionSaveData && GameState.GetInstance().GetCurrentDragIndexArray() != null){
			// Ugware
			int currentColumn = GameState.GetInstance().currentPlayerDragColum;
			Vector2[] dragArray = GameState.GetInstance().GetCurrentDragIndexArray();
			Vector2 nextGoal = dragArray[currentColumn];
			TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
			// The map is indexed row first: y selects the row and x the column. A point at x 4, y
			// 2 therefore reads mapData[2, 4].
			TileInfo nextGoalTile = mapData[(int)nextGoal.y, (int)nextGoal.x];
			// Ugw󎚂Ȃ^Cƈ(= ŌĂ7bȓ̃`bvǍꍇ̂ZuɎłi )
			if(nextGoalTile.type == TileInfo.eType.Goal || nextGoalTile.type == TileInfo.eType.Special){
				// UgwمGtFCbvɓiA{̕IɌPꍇ͈ماؽٕKvȂʂɃSɍƂݒ
				GameState.GetInstance().resurrectSubStateName = "GameChargePlayerGoalState";
				GameState.GetInstance().isResurrectionFloorClear = true;
			}
		}
		
		
		// The state name is the same in both cases. The resurrection choice travels through the
		// GameState fields set above.
		ChangeState( subStateName );
	}

	//Aowb`}ꗗɂ鐢̕UҐSݏKv
	private void CheckPiramidFloorEnterForMetaps()
	{
		// Called from EvStateEnter before the save branch applies floor numbers, so it reads the
		// player's floor values as they stand on entry. Only the dungeon whose ID is
		// Dungeon_EventPiramid is tracked.
		string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
		
		if( dungeonID == "Dungeon_EventPiramid" ){
			
			GamePlayer player = GameState.GetInstance().GetPlayer();
			
			if(player.floorType == MapLoader.eFloorType.Special){
				// On special floor 1, one event is sent per specialFloorID. The key
				// "_PIRAMID_ENTER_" plus that ID is then recorded so the same entry is not
				// reported again.
				if(player.specialFloor == 1){
					
					string entry  = player.specialFloorID;
					string hash_key = "_PIRAMID_ENTER_" + entry;
					
					// When the key is already recorded nothing is sent. Otherwise the key is
					// stored right after the event.
					if( SaveDataManager.GetInstance().PlayerParams.checkDoneReportDungeonIds( hash_key ) == false ){
						
						Debug.Log ("@@@ [METAPS]: TrackEvent( piramid_enter, " + entry + " )");
						MetapsAnalyticsScript.TrackEvent( "piramid_enter", entry, 1);
						
						SaveDataManager.GetInstance().PlayerParams.updateDoneReportDungeonIds( hash_key );
					}
				}
			}else if(player.floorType == MapLoader.eFloorType.Normal && player.floor % 5 == 0){
				
				// Normal floors report every fifth floor. Floor 10 gives key "_PIRAMID_FLOOR_10"
				// and entry "FLOOR_10", while floor 7 sends nothing.
				string hash_key = "_PIRAMID_FLOOR_" + player.floor;
				
				if( SaveDataManager.GetInstance().PlayerParams.checkDoneReportDungeonIds( hash_key ) == false ){
					
					string entry = "FLOOR_" + player.floor;
					
					Debug.Log ("@@@ [METAPS]: TrackEvent( piramid_floor, " + entry + " )");
					MetapsAnalyticsScript.TrackEvent( "piramid_floor", entry, 1);
					
					SaveDataManager.GetInstance().PlayerParams.updateDoneReportDungeonIds( hash_key );
				}
			}
		}	
	}
}
