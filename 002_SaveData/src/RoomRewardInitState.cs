/*
 * Settles the end of a dungeon run when this state is entered. It waits one frame, then branches
 * on RoomState's rewardType ("bigreward", "middlereward" or "smallreward") to grant reward items,
 * run the drop lottery, update trophies and special-drop counters, save progress and move to the
 * next reward state. In each branch UpdateRewardItems must run before UpdateSaveData, because the
 * drop lottery removes dropped entries from GameState's thiefSatoOriginItemHistoryList and
 * onceDropItemInfoList, and UpdateSaveData then writes whatever is left into save data. The parent
 * RoomRewardState carries the results: this class fills its rewardContentsInfoList,
 * escapeAnimationInfo, startGameGp and trophy fields for later states to show.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Child state that reads and writes its parent through GetParentStateMachine cast with "as" to
/// RoomRewardState, so it must run under that parent for the state field accesses to work.
/// </summary>
public class RoomRewardInitState : StateMachine
{
	/// <summary>
	/// Rarity threshold for event (special) dungeons: an entry counts as rare when its rarity's
	/// underlying value plus one reaches this constant, that is, a value of 2 or more.
	/// CalculateDropItems can shield such entries from the drop lottery.
	/// </summary>
	private const int SPECIAL_DUNGEON_IGNORE_DROP_RARITY = 3;
	/// <summary>
	/// Indexes into the parent's rewardContentsInfoList that CalculateDropItems picked as lost. The
	/// list is cleared before every drop calculation, and UpdateRewardItems reads it to skip
	/// granting those entries and flag them isDropItem instead.
	/// </summary>
	private System.Collections.Generic.List<int> _dropItemIndexList = new System.Collections.Generic.List<int> ();

	public RoomRewardInitState ()
	{
	}

	/// <summary>
	/// The work runs as a coroutine so that InitRewardView can yield for a frame before touching
	/// save data and views.
	/// </summary>
	protected override void EvStateEnter ()
	{
		base.StartCoroutine (InitRewardView ());
	}

	protected override void EvStateExit ()
	{

	}

	/// <summary>
	/// Chooses the result path. "bigreward" grants every collected item with no drop lottery and
	/// also handles the tutorial, trophies and special drops. "middlereward" runs the lottery only
	/// when the player did not escape. "smallreward" either plays the event state or, for event
	/// dungeons, is reclassified as a middle reward that uses the death drop rules.
	/// </summary>
	private IEnumerator InitRewardView ()
	{
		// 次のフレームまで待たないと　呼び出し元のメッシュ生成の後で、アウトラインの頂点描画が走り、　メッシュの頂点がハミパキになる
		yield return new WaitForSeconds (Time.deltaTime);

		string dungeonID = PlayerParamsManager.GetInstance ().dungeonID;
		int level = PlayerParamsManager.GetInstance ().GetIncompleteDungeonLevel ();
		DungeonsMasterData master = DungeonsMasterManager.GetInstance ().GetMasterData (dungeonID, true, level);

		DebugViewController.GetInstance ().SetCameraActive (false);
		DialogController.GetInstance ().dialogUI.RemoveModal ();
		// The Lua hook runs only when EventSequenceParams.OnLoadResult is defined on the Lua side,
		// so a missing handler is skipped instead of raising a Lua error.
		MelteRen.GetInstance ().luaContext.doString ("if EventSequenceParams.OnLoadResult ~= nil then EventSequenceParams.OnLoadResult() end");
		// Shows the level as it stands in save data. Any level-up from this run is applied later
		// in UpdateSaveData.
		RoomViewController.GetInstance ().statusView.forceLevel (SaveDataManager.GetInstance ().PlayerParams.level.ToString ());

		string resultType = RoomState.GetInstance ().rewardType;
		switch (resultType) {
		case "bigreward":
			RoomState.GetInstance().isUpdateApByLevelUp = true;
			RoomViewController.GetInstance ().roomDetailWindowMenuPannelPref.GetComponent <UIPanel> ().renderQueue = UIPanel.RenderQueue.Automatic;
			// A value of 0 means the tutorial is not cleared yet. On that first big reward, a
			// tutorial KPI event with the dungeon ID plus "_E" is tracked and the tutorial dungeon
			// is removed from player params.
			int isTutorialCleared = SaveDataManager.GetInstance ().PlayerParams.isTutorialCleared;
			if (isTutorialCleared == 0) {
				KpiGroupInfoManager.I.TrackEventCurrentGroup("tutorial", dungeonID + "_E");
				SaveDataManager.GetInstance ().PlayerParams.removeTutorialDungeon ();
			}
			SaveDataManager.GetInstance ().PlayerParams.updateDungeonCleared (dungeonID);
			// False, with rewardType "bigreward", sends UpdateRewardItems to its last drop branch,
			// so no lottery runs and every collected entry is granted.
			UpdateRewardItems (false);
			UpdateTrophyInfo ();
			// Kakera and the other special-drop counters are granted here and in the escaped
			// middle-reward case, but not when the middle-reward lottery runs.
			UpdateKakeraData ();
			UpdateSpecialDropData ();
			UpdateSaveData (resultType);
			// 広告出す条件が来るので、 state 先に切り替えて演出を流す。
			ChangeState ("RoomRewardStartState");
			yield break;
		case "middlereward":
			SystemUIController.GetInstance ().HideLoadingText ();
			RoomViewController.GetInstance ().statusView.updateApView ();
			bool isUpdateDropItem = !RoomState.GetInstance ().isEscapeDungeon;	// 逃げた場合は、下で上書きしてるので抽選しない
			// When the player has not escaped, the lottery runs with the normal rules. After an
			// escape, UpdateRewardItems still reaches CalculateDropItems through its
			// "middlereward" branch, but with isSkipDrop true, so nothing is lost.
			UpdateRewardItems (isUpdateDropItem);
			if (!isUpdateDropItem) {
				UpdateKakeraData ();
				UpdateSpecialDropData ();
			}
			UpdateSaveData (resultType);
			ChangeState ("RoomRewardEscapeState");
			yield break;
		case "smallreward":
			// A non-event small reward computes no reward items. It only restores the UI, saves,
			// and hands over to the event-playing state.
			if (!master.isEvent) {
					EventSequenceFunctions.GetInstance ().ExcuteEventFadeIn ("1.0", "1000", "4000");
					SystemUIController.GetInstance ().HideLoadingText ();
					GameViewController.GetInstance ().DestroyContinueView ();
					RoomViewController.GetInstance ().statusView.updateApView ();
					// In the BAD_ACCESS_ERROR purchase state the coroutine ends after showing the
					// purchase error dialog. Nothing is saved and the state does not change.
					if (PlayerParamsManager.GetInstance ().purchaseState == ePurchaseState.BAD_ACCESS_ERROR) {
						RoomViewController.GetInstance ().statusView.updateAll (true);
						PlayerParamsManager.GetInstance ().ShowInAppPurchaseErrorDialog (-1);
						yield break;
					}
					DialogController.GetInstance ().dialogUI.RemoveModal ();
					DialogController.GetInstance ().dialogUI.playerPannelPref.SetActive (true);
					this.gameObject.SetActive (true);
					
					UpdateSaveData (resultType);
					ChangeState ("RoomRewardPlayEventState");
			}else{
					// An event dungeon's small result is rewritten to "middlereward", both in
					// RoomState and in the save path, so it earns middle-reward exp. Passing true
					// for isExecuteDeadIgnoreProcess makes CalculateDropItems use the common
					// master's player-dead counts.
					RoomState.GetInstance ().rewardType = "middlereward";
					SystemUIController.GetInstance ().HideLoadingText ();
					RoomViewController.GetInstance ().statusView.updateApView ();
					UpdateRewardItems (true, true);
					UpdateSaveData ("middlereward");
					DialogController.GetInstance ().dialogUI.ChangeBigrewardDemoAnim (BigRewardView.eAnim.Naked.ToString ());
					ChangeState ("RoomRewardStartState");
			}
			break;
		}


	}

	/// <summary>
	/// Writes the run's outcome into save data: best damage and score, exp and level, event floor
	/// record, treasure box tables, shop and once-only histories, lock-dungeon play count, stack
	/// flags and clear count. It ends by removing the dungeon resume data and saving, so every
	/// change above goes into that one save.
	/// </summary>
	private void UpdateSaveData (string resultType)
	{
		string dungeonID = PlayerParamsManager.GetInstance ().dungeonID;
		int level = PlayerParamsManager.GetInstance ().GetIncompleteDungeonLevel ();
		DungeonsMasterData master = DungeonsMasterManager.GetInstance ().GetMasterData (dungeonID, true, level);


		// Keeps the higher of this run's and the saved max damage. Example: run 1200 against saved
		// 1500 keeps and submits 1500, while run 1800 raises the saved value to 1800.
		int cumulativeDamage = GameState.GetInstance ().GetPlayer ().maxDamage;
		int saveDataMaxDamage = SaveDataManager.GetInstance ().PlayerParams.maxDamage;
		if (saveDataMaxDamage >= cumulativeDamage) {
			cumulativeDamage = saveDataMaxDamage;
		} else {
			SaveDataManager.GetInstance ().PlayerParams.maxDamage = cumulativeDamage;
		}

		// A failed score submission is caught and logged, so the rest of the save still runs.
		// gameBestDamage holds the best damage only for the encode call and is set back to 0 after
		// the submit.
		try {
			PlayerParamsManager.GetInstance ().gameBestDamage = cumulativeDamage;
			SaveDataManager.GetInstance ().PlayerParams.gameCenterScore = GameState.GetInstance ().GetPlayer ().score;
			GameCenterPlugin.SubmitScore (GameState.GetInstance ().GetPlayer ().score, RankingUtility.EncodeUserContext (PlayerParamsManager.GetInstance ().gameBestDamage));
			PlayerParamsManager.GetInstance ().gameBestDamage = 0;
		} catch (System.Exception _e) {
			Debug.LogError ("Score Submit Error. error:" + _e.Message);
			DebugUtility.scoreSubmitState = "[FF0000]Score Submit error";
		}
		// Runs before updateExpByDungeon and updateLevel below, so it records values from before
		// this run's exp is added.
		PlayerParamsManager.GetInstance ().updatePrevExpAndLevel ();

		// クリア済みの中間報酬等を取っていた場合、 クリア用の経験値になっていたので、途中やめを上書きしておく。
		string incompleteDungeonEventKey = RoomState.InCompleteEventType.BIGREWARD.ToString ();
		// The quit type defaults to BIGREWARD. A middle reward also stores the reached floor as
		// currentFloor in save data.
		DungeonResult quitType = DungeonResult.BIGREWARD;
		if (resultType == "middlereward") {
			int floor = GameState.GetInstance ().GetPlayer ().floor;
			SaveDataManager.GetInstance ().PlayerParams.currentFloor = floor;
			quitType = DungeonResult.MIDDLEREWARD;
			incompleteDungeonEventKey = RoomState.InCompleteEventType.MIDDLEREWARD.ToString ();
		} else if (resultType == "smallreward") { 
			quitType = DungeonResult.SMALLREWARD;
			incompleteDungeonEventKey = RoomState.InCompleteEventType.SMALLREWARD.ToString ();
		}
		// ポイントアイテム
		if (master.isEvent) {
			int recordFloor = PlayerParamsManager.GetInstance ().GetEventDungeonRecord (dungeonID);
			int currentFloor = GameState.GetInstance ().GetPlayer ().floor;
			if (currentFloor > recordFloor) {
				SaveDataManager.GetInstance ().PlayerParams.updateEventDungeonRecord (dungeonID, currentFloor);
			}			
		}

		System.Collections.Generic.Dictionary<string, SaveData.RewardTreasureBoxTableInfo> rewardTreasureBoxTableInfoDictionaryForDungeon = GameState.GetInstance ().rewardTreasureBoxTableInfoDictionaryForDungeon;
		string dungeonID_actual = PlayerParamsManager.GetInstance ().dungeonID_actual;
		// Uses dungeonID_actual when it is set and differs from the master ID, otherwise the
		// master ID. The table master is fetched at level 0.
		string masterDataKey = string.IsNullOrEmpty (dungeonID_actual) || (master.id == dungeonID_actual) ? master.id : dungeonID_actual;
		DungeonsMasterData masterDataForRewardTable = DungeonsMasterManager.GetInstance ().GetMasterData (masterDataKey, true, 0);
		if (rewardTreasureBoxTableInfoDictionaryForDungeon != null && rewardTreasureBoxTableInfoDictionaryForDungeon.Count > 0 &&
			masterDataForRewardTable.rewardItemInfoList != null && masterDataForRewardTable.rewardItemInfoList.Count > 0) {
			// 保存情報更新
			foreach (RewardItemInfo rewardItemInfo in masterDataForRewardTable.rewardItemInfoList) {
				// Builds the key as ID-from-to. Example: ID "D01" with floors 1 to 10 gives
				// "D01-1-10", plus "-" and specialFloorID when that is present. An entry is
				// overwritten only when both the saved and the run's dictionaries hold the key.
				// Missing keys are logged, never added.
				string key = string.Format ("{0}-{1}-{2}", masterDataForRewardTable.id, rewardItemInfo.floorRangeFrom.ToString (), rewardItemInfo.floorRangeTo.ToString ());
				if (!string.IsNullOrEmpty (rewardItemInfo.specialFloorID)) {
					key += "-" + rewardItemInfo.specialFloorID;
				}
				if (SaveDataManager.GetInstance ().PlayerParams.rewardTreasureBoxTableInfoDictionary.ContainsKey (key) && rewardTreasureBoxTableInfoDictionaryForDungeon.ContainsKey (key)) {
					// 保存データをダンジョンプレイ時の抽選結果で上書きする
					SaveDataManager.GetInstance ().PlayerParams.rewardTreasureBoxTableInfoDictionary [key] = new SaveData.RewardTreasureBoxTableInfo (rewardTreasureBoxTableInfoDictionaryForDungeon [key]);
					Debug.Log ("RoomRewardInitState UpdateSaveData rewardTreasureBoxTableInfoDictionary save. key:" + key);
				} else {
						Debug.LogError ("RoomRewardInitState UpdateSaveData rewardTreasureBoxTableInfoDictionary key not exist. key:" + key);
				}
			}
		} else {
				Debug.LogError ("RoomRewardInitState UpdateSaveData rewardTreasureBoxTableInfoDictionaryForDungeon.Count:" + (rewardTreasureBoxTableInfoDictionaryForDungeon != null ? rewardTreasureBoxTableInfoDictionaryForDungeon.Count : 0));
		}
		
		// コインショップ
		System.Collections.Generic.List<string> acquiredItemHistoryList = GameState.GetInstance().acquiredItemHistoryList;
		if (acquiredItemHistoryList != null && acquiredItemHistoryList.Count > 0) {
			foreach (string key in acquiredItemHistoryList) {
				if (!SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Contains(key)) {
					SaveDataManager.GetInstance().PlayerParams.itemShopContentsIDs.Add(key);
				}
			}
		}
		
		// Thief Sato Origin Item
		if (quitType == DungeonResult.BIGREWARD || quitType == DungeonResult.MIDDLEREWARD) {
			System.Collections.Generic.List<string> thiefSatoOriginItemHistoryList = GameState.GetInstance ().thiefSatoOriginItemHistoryList;
			if (thiefSatoOriginItemHistoryList != null && thiefSatoOriginItemHistoryList.Count > 0) {
				foreach (string key in thiefSatoOriginItemHistoryList) {
					if (!SaveDataManager.GetInstance().PlayerParams.thiehSatoOriginItemHistory.Contains (key)) {
						SaveDataManager.GetInstance().PlayerParams.thiehSatoOriginItemHistory.Add (key);
					} else {
						Debug.LogError ("[RoomRewardInitState.UpdateSaveData] Duplicate Thief Sato Origin Item Key. : key=" + key);
					}
				}
			}
		}

		// Once Drop Item
		if (quitType == DungeonResult.BIGREWARD || quitType == DungeonResult.MIDDLEREWARD) {
			System.Collections.Generic.List<OnceDropItemInfo> onceDropItemInfoList = GameState.GetInstance ().onceDropItemInfoList;
			if (onceDropItemInfoList != null && onceDropItemInfoList.Count > 0) {
				foreach (OnceDropItemInfo info in onceDropItemInfoList) {
					if (!SaveDataManager.GetInstance().PlayerParams.onceDropItemGetMonsterIDList.Contains (info.monsteId)) {
						SaveDataManager.GetInstance().PlayerParams.onceDropItemGetMonsterIDList.Add (info.monsteId);
					} else {
						Debug.LogError ("[RoomRewardInitState.UpdateSaveData] Duplicate Once Drop Item Id : monsterId=" + info.monsteId);
					}
				}
			}
		}
		// Exp and the level-up flag are stored in RoomState, where the reserved reward event and
		// the incomplete-event record both read them.
		RoomState.GetInstance ().exp = PlayerParamsManager.GetInstance ().updateExpByDungeon (quitType);
		RoomState.GetInstance ().isLevelUp = PlayerParamsManager.GetInstance ().updateLevel ();
		

		MelteRen.GetInstance ().ReserveEventForReward (resultType, RoomState.GetInstance ().exp, RoomState.GetInstance ().isLevelUp);
		
		// The level-up flag is passed as 1 or 0, under the key for the chosen result type.
		PlayerParamsManager.GetInstance ().UpdateIncompleteEvent (incompleteDungeonEventKey, RoomState.GetInstance ().exp, RoomState.GetInstance ().isLevelUp ? 1 : 0);
		PlayerParamsManager.GetInstance ().updateGameGp (SaveData.UserItem.eLogFrom.Rwd.ToString ());

		// The lock-dungeon play count rises by one only when incompleteLockDungeonKey is non-empty
		// and the result is a big or middle reward.
		string dungeonIDForLockDungeonHistory = SaveDataManager.GetInstance ().PlayerParams.incompleteLockDungeonKey;
		if (!string.IsNullOrEmpty (dungeonIDForLockDungeonHistory)) {
			if (resultType == "bigreward" || resultType == "middlereward") {
				LockDungeonHistoryMasterManager.GetInstance ().UpdatePlayCount (dungeonIDForLockDungeonHistory, 1);
			}
		}
		// 未クリアの情報を削除
		PlayerParamsManager.GetInstance ().RemoveIncompleteDungeonInfo ();
		// 負けイベントのsave dataをクリアする
		SaveDataManager.GetInstance ().PlayerParams.incompleteLoseBossEvent = string.Empty;
		
		// update stack flags.
		if (GameState.GetInstance ().stackEventFlagInfoList != null && GameState.GetInstance().stackEventFlagInfoList.Count > 0) {
			// Each stack flag is set only when resultType appears in its targetRewardNameArray.
			// Array.IndexOf returns -1 otherwise.
			foreach (StackEventFlagInfo info in GameState.GetInstance().stackEventFlagInfoList) {
				int index = System.Array.IndexOf(info.targetRewardNameArray, resultType);
				if (index >= 0) {
					SaveDataManager.GetInstance ().Flag.setVal (info.key, info.val);
				}
			}
		}
		// 再生した BGM の更新
		JalnotorMusicManager.GetInstance().UpdatePlayedBGMListFromReserve();
		
		if (resultType == "bigreward") {
			// The dungeon clear count rises only on a big reward.
			SaveDataManager.GetInstance ().PlayerParams.addDungeonsClearNum (dungeonID);
			// LoseBoss指定アイテム取得判定
			if (SaveDataManager.GetInstance ().PlayerParams.userDungeonsClearNum.ContainsKey (dungeonID)) {
				
				// 現在装備中の装備値合計取得
				int totalAtk = 0;
				int totalDef = 0;
				
				foreach (string layerFolderName in PlayerStatusWindowView.EQUIP_CATEGORY) {
					totalAtk += UserItemsManager.GetInstance ().GetEquipedData (layerFolderName).atk;
					totalDef += UserItemsManager.GetInstance ().GetEquipedData (layerFolderName).def;
				}
				
				// 現在装備中の装備スキル取得
				System.Collections.Generic.List<string> equipedSkillIDList = new System.Collections.Generic.List<string> ();
				string[] equipedSkillIDStrArray;
				foreach (string layerFolderName in PlayerStatusWindowView.EQUIP_CATEGORY) {
					equipedSkillIDStrArray = UserItemsManager.GetInstance ().GetEquipedData (layerFolderName).skillIDs;
					if (equipedSkillIDStrArray != null) {
						for (int i = 0; i < equipedSkillIDStrArray.Length; i++) {
							if (!string.IsNullOrEmpty (equipedSkillIDStrArray [i])) {
								equipedSkillIDList.Add (equipedSkillIDStrArray [i]);
							}
						}
					}
				}
			}

		}
		
		// Runs last, so the single Save below includes every change made above.
		App.GetInstance ().RemoveDungeonSaveData ();
		PlayerParamsManager.GetInstance ().Save ();
	}

	/// <summary>
	/// Rebuilds the parent's reward list from scratch. It gathers treasure draws, equipment, items
	/// and both kinds of boss-battle lists, then chooses a drop branch, grants every entry not
	/// picked as lost, and finally sorts the list by rarity. isExecuteDeadIgnoreProcess is passed
	/// through to CalculateDropItems.
	/// </summary>
	private void UpdateRewardItems (bool isUpdateDropItem, bool isExecuteDeadIgnoreProcess = false)
	{
		RoomRewardState state = GetParentStateMachine () as RoomRewardState;
		state.rewardContentsInfoList.Clear ();
		string dungeonID = PlayerParamsManager.GetInstance ().dungeonID;
		{
			string dungeonID_original = PlayerParamsManager.GetInstance ().dungeonID_original;
			string dungeonID_actual = PlayerParamsManager.GetInstance ().dungeonID_actual;
			// When an actual dungeon ID is set and differs from the original, the reward tables
			// are read from the actual dungeon.
			if (!string.IsNullOrEmpty (dungeonID_actual) && (dungeonID_original != dungeonID_actual)) {
				Debug.Log ("RoomRewardInitState UpdateRewardItems replace dungeonID. original:" + dungeonID_original + " actual:" + dungeonID_actual);
				dungeonID = dungeonID_actual;
			}
		}
		int level = PlayerParamsManager.GetInstance ().GetIncompleteDungeonLevel ();
		DungeonsMasterData master = DungeonsMasterManager.GetInstance ().GetMasterData (dungeonID, true, level);

		System.Collections.Generic.List<RewardContentsInfo> rewardContentsInfoList = null;

		// trf acquisition treasureをパースして報酬リストを計算
		System.Collections.Generic.List<AcquisitionTreasureInfo> acquisitionTreasureInfoList = GameState.GetInstance ().GetPlayer ().GetAcquisitionTreasureInfoList ();
		// Returns null for an empty treasure list, which the null check below tolerates.
		rewardContentsInfoList = CalculateRewardContentsInfoListFromTreasureInfo (acquisitionTreasureInfoList, master);
		if (rewardContentsInfoList != null && rewardContentsInfoList.Count > 0) {
			state.rewardContentsInfoList.AddRange (rewardContentsInfoList);
		}

		// trf  Contentsパースして報酬リストを計算
		// 装備を取得
		System.Collections.Generic.List<string> acquisitionTreasureEquipmentInfoList = GameState.GetInstance ().GetPlayer ().GetAcquisitionTreasureEquipmentList ();
		rewardContentsInfoList = CalculateRewardContentsInfoListFromContentsID (acquisitionTreasureEquipmentInfoList);
		if (rewardContentsInfoList != null && rewardContentsInfoList.Count > 0) {
			state.rewardContentsInfoList.AddRange (rewardContentsInfoList);
		}

		// アイテムを取得
		System.Collections.Generic.List<string> acquisitionTreasureItemInfoList = GameState.GetInstance ().GetPlayer ().GetAcquisitionTreasureItemList ();
		rewardContentsInfoList = CalculateRewardContentsInfoListFromContentsID (acquisitionTreasureItemInfoList);
		if (rewardContentsInfoList != null && rewardContentsInfoList.Count > 0) {
			state.rewardContentsInfoList.AddRange (rewardContentsInfoList);
		}

		// ボスバトルで取得した装備と、宝箱で取得した装備を結合
		string[] acquisitionTreasureEquipmentBossBattleKeys = GameState.GetInstance ().GetPlayer ().GetAcquisitionTreasureEquipmentBossBattleKeys ();
		if (acquisitionTreasureEquipmentBossBattleKeys != null && acquisitionTreasureEquipmentBossBattleKeys.Length > 0) {
			foreach (string key in acquisitionTreasureEquipmentBossBattleKeys) {
				System.Collections.Generic.List<string> acquisitionTreasureEquipmentBossBattle = GameState.GetInstance ().GetPlayer ().GeteAcquisitionTreasureEquipmentBossBattle (key);
				// True marks these entries as boss rewards. Each key's list is added in full, so
				// repeats across keys stay as separate entries.
				rewardContentsInfoList = CalculateRewardContentsInfoListFromContentsID (acquisitionTreasureEquipmentBossBattle, true);
				// 宝箱入手した装備品は、重複アイテムでも加算する
				if (rewardContentsInfoList != null && rewardContentsInfoList.Count > 0) {
					state.rewardContentsInfoList.AddRange (rewardContentsInfoList);
				}
			}
		}
		
		{
			string[] acquisitionTreasureItemBossBattleKeys = GameState.GetInstance ().GetPlayer ().GetAcquisitionTreasureItemBossBattleKeys ();
			if (acquisitionTreasureItemBossBattleKeys != null && acquisitionTreasureItemBossBattleKeys.Length > 0) {
				foreach (string key in acquisitionTreasureItemBossBattleKeys) {
					System.Collections.Generic.List<string> acquisitionTreasureItemBossBattle = GameState.GetInstance ().GetPlayer ().GeteAcquisitionTreasureItemBossBattle (key);
					rewardContentsInfoList = CalculateRewardContentsInfoListFromContentsID (acquisitionTreasureItemBossBattle, true);
					// 宝箱入手した装備品は、重複アイテムでも加算する
					if (rewardContentsInfoList != null && rewardContentsInfoList.Count > 0) {
						state.rewardContentsInfoList.AddRange (rewardContentsInfoList);
					}
				}
			}
		}		
		// Drop Item
		{
			_dropItemIndexList.Clear ();
			// Three cases: run the lottery; skip it for a middle reward, which still clears
			// dropItems; or build an empty result for other types.
			if (isUpdateDropItem) {
				state.escapeAnimationInfo = CalculateDropItems (false, master.isEvent, isExecuteDeadIgnoreProcess);
			} else if (RoomState.GetInstance ().rewardType == "middlereward") { 
				state.escapeAnimationInfo = CalculateDropItems (true, master.isEvent, isExecuteDeadIgnoreProcess);
			} else {
				// An empty EscapeAnimationInfo: no animation, zero lost entries and blank
				// equipment names.
				state.escapeAnimationInfo = new EscapeAnimationInfo (false, 0, string.Empty, string.Empty, string.Empty, string.Empty, PlayerView.eAnim.None, false, false, false);
			}

			// 取得件数分の御札
			// ゴールド加算
			// アイテム付与処理
			state.startGameGp = PlayerParamsManager.GetInstance ().gameGp;
			if (state.rewardContentsInfoList.Count > 0) {
				#region 【開発】romrov-476 備考1 ドロップアイテム(最後に捨てたリストのアイテム)にチェックをつける
				for (int i = 0; i < state.rewardContentsInfoList.Count; i++) {
					RewardContentsInfo info = state.rewardContentsInfoList [i];
					// These indexes refer to the list order before the sort at the end, so the
					// sort has to stay after this loop.
					if (_dropItemIndexList.Count == 0 || (!_dropItemIndexList.Contains (i))) {
						// IDs starting with "Gold_" add their master's gold to gameGp instead of
						// going into the inventory. A missing master is logged and adds nothing.
						// Every granted entry, gold included, is recorded as a dungeon reward
						// item.
						if (!info.itemID.StartsWith ("Gold_")) {
							PlayerParamsManager.GetInstance ().AddUserItem (info.itemID, info.actualItemID, "0", SaveData.UserItem.eLogFrom.Rwd.ToString ());
						} else {
							ItemMasterData itemMaster = ItemMasterManager.GetInstance ().GetMasterData (info.itemID);
							if (itemMaster != null) {
								PlayerParamsManager.GetInstance ().gameGp += itemMaster.gold;
							} else {
								Debug.LogError ("RoomRewardInitState UpdateRewardItems itemMaster is null. info.itemID:" + info.itemID);
							}
						}
						PlayerParamsManager.GetInstance ().AddUserDungeonsRewardItem (info.itemID, info.isBossReward);
					} else {
						info.isDropItem = true;
					}
				}
				#endregion
			}

			Debug.Log ("RoomRewardInitState UpdateRewardItems gameGp:" + PlayerParamsManager.GetInstance ().gameGp + " startGameGp:" + state.startGameGp);

			// 【開発】romrov-675 報酬置き換え画面でアイテムソート機能の追加-2017/06/15
			state.rewardContentsInfoList.Sort ((x, y) => 
				(x.rare > y.rare) ? -1 : (x.rare < y.rare) ? 1 : 0);
		}
	}

	/// <summary>
	/// Before drawing, makes sure save data holds a box table for every reward range and rarity,
	/// sized to the master's item array. GetRewardItem then draws from those tables. Null or empty
	/// input returns null.
	/// </summary>
	private System.Collections.Generic.List<RewardContentsInfo> CalculateRewardContentsInfoListFromTreasureInfo (System.Collections.Generic.List<AcquisitionTreasureInfo> treasureInfoList, DungeonsMasterData master)
	{
		if (treasureInfoList == null || treasureInfoList.Count == 0) {
			return null;
		}
		if (master.rewardItemInfoList != null && master.rewardItemInfoList.Count > 0) {
			foreach (RewardItemInfo info in master.rewardItemInfoList) {
				for (int rare = 0; rare <= 3; rare++) {
					string[] itemIDArray = null;
					if (rare == 0 && info.bigRewardBronzeItemIDs != null && info.bigRewardBronzeItemIDs.Length > 0) {
						itemIDArray = info.bigRewardBronzeItemIDs;
					} else if (rare == 1 && info.bigRewardSilverItemIDs != null && info.bigRewardSilverItemIDs.Length > 0) {
						itemIDArray = info.bigRewardSilverItemIDs;
					} else if (rare == 2 && info.bigRewardGoldItemIDs != null && info.bigRewardGoldItemIDs.Length > 0) {
						itemIDArray = info.bigRewardGoldItemIDs;
					} else if (rare == 3 && info.bigRewardPlatinaItemIDs != null && info.bigRewardPlatinaItemIDs.Length > 0) {
						itemIDArray = info.bigRewardPlatinaItemIDs;
					}
					if (itemIDArray != null) {
						// Example key: master "D01", rarity 2, floors 1 to 10 gives "D01-2-1-10",
						// with an optional "-" and special floor ID after it.
						string key = string.Format ("{0}-{1}-{2}-{3}", master.id, rare.ToString (), info.floorRangeFrom.ToString (), info.floorRangeTo.ToString ());
						if (!string.IsNullOrEmpty (info.specialFloorID)) {
							key += "-" + info.specialFloorID;
						}
						if (!SaveDataManager.GetInstance ().PlayerParams.rewardItemBoxTableInfoDictionary.ContainsKey (key)) {
							SaveData.RewardItemBoxTableInfo saveInfo = new SaveData.RewardItemBoxTableInfo (itemIDArray.Length);
							SaveDataManager.GetInstance ().PlayerParams.rewardItemBoxTableInfoDictionary.Add (key, saveInfo);
						} else {
							// resetした場合、セーブデータに該当keyが存在するが、要素数がかわる場合がありうる
							SaveData.RewardItemBoxTableInfo saveInfo = SaveDataManager.GetInstance ().PlayerParams.rewardItemBoxTableInfoDictionary [key];
							// A saved table whose length no longer matches the master array is
							// replaced by a fresh table of the new length.
							if (saveInfo.length != itemIDArray.Length) {
								saveInfo = new SaveData.RewardItemBoxTableInfo (itemIDArray.Length);
								SaveDataManager.GetInstance ().PlayerParams.rewardItemBoxTableInfoDictionary [key] = new SaveData.RewardItemBoxTableInfo (itemIDArray.Length);
								Debug.LogError ("RoomRewardInitState CalculateRewardContentsInfoListFromTreasureInfo update rewardItemBoxTableInfo. key:" + key);
							}
						}
					}
				}
			}
		}

		System.Collections.Generic.List<RewardContentsInfo> rewardContentsInfoList = new System.Collections.Generic.List<RewardContentsInfo> ();
		foreach (AcquisitionTreasureInfo treasureInfo in treasureInfoList) {
			RewardContentsInfo rewardContentsInfo = new RewardContentsInfo (string.Empty, string.Empty, treasureInfo.rare, false, false);
			// Entries whose drawn ID is empty are dropped, so the result can be shorter than the
			// input or empty.
			rewardContentsInfo.itemID = DungeonsMasterManager.GetInstance ().GetRewardItem (treasureInfo.floor, treasureInfo.rare, treasureInfo.floorType, master, treasureInfo.specialFloorID, SaveDataManager.GetInstance ().PlayerParams.rewardItemBoxTableInfoDictionary);
			if (!string.IsNullOrEmpty (rewardContentsInfo.itemID)) {
				rewardContentsInfo.actualItemID = PlayerParamsManager.GetInstance ().GetActualItemID (rewardContentsInfo.itemID);
				rewardContentsInfoList.Add (rewardContentsInfo);
			}
		}
		return rewardContentsInfoList;
	}

	/// <summary>
	/// Turns contents strings of the form "itemID" or "itemID-rarity" into reward entries. Null or
	/// empty input returns null.
	/// </summary>
	private System.Collections.Generic.List<RewardContentsInfo> CalculateRewardContentsInfoListFromContentsID (System.Collections.Generic.List<string> contentsIDList, bool isBossReward = false)
	{
		if (contentsIDList == null || contentsIDList.Count == 0) {
			return null;
		}
		System.Collections.Generic.List<RewardContentsInfo > rewardContentsInfoList = new System.Collections.Generic.List<RewardContentsInfo> ();
		foreach (string contentsID in contentsIDList) {
			// Only the text before the first hyphen is the item ID, and the second part, if any,
			// is the rarity. Example: "Weapon_X-Gold" gives item Weapon_X with rarity Gold.
			string[] contentsInfo = contentsID.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries);
			string itemID = contentsInfo [0];
			string actualItemID = PlayerParamsManager.GetInstance().GetActualItemID(itemID);
			TileTreasureInfo.eRare rare = TileTreasureInfo.eRare.Bronze;
			if (contentsInfo.Length > 1 && !string.IsNullOrEmpty(contentsInfo[1])) {
				// A rarity that is not an enum name is read as a number and clamped to 0 to 3, so
				// "7" becomes the value 3. Text that is not a number falls back to Bronze.
				if (contentsInfo[1] != TileTreasureInfo.eRare.Bronze.ToString()&& contentsInfo[1] != TileTreasureInfo.eRare.Silver.ToString()
					&& contentsInfo[1] != TileTreasureInfo.eRare.Gold.ToString() && contentsInfo[1] != TileTreasureInfo.eRare.Platinum.ToString()
				) {
					Debug.LogWarning("RoomRewardInitState CalculateRewardContentsInfoListFromContentsID contentsInfo[1] is not enum. contentsInfo[1]:" + contentsInfo[1]);
					int itemRareInt = 0;
					bool parseResult = int.TryParse(contentsInfo[1], out itemRareInt);
					if (parseResult) {
						itemRareInt = Mathf.Clamp(itemRareInt, 0, 3);
						contentsInfo[1] = ((TileTreasureInfo.eRare) System.Enum.ToObject(typeof(TileTreasureInfo.eRare), itemRareInt)).ToString();					
						Debug.LogWarning("RoomRewardInitState CalculateRewardContentsInfoListFromContentsID convert contentsInfo[1]:" + contentsInfo[1]);
					} else {
						Debug.LogError("RoomRewardInitState CalculateRewardContentsInfoListFromContentsID !parseResult contentsInfo[1]:" + contentsInfo[1]);
						contentsInfo[1] = TileTreasureInfo.eRare.Bronze.ToString();
					}
				} 
				rare = (TileTreasureInfo.eRare)System.Enum.Parse(typeof(TileTreasureInfo.eRare), contentsInfo[1]);
			} else {
				Debug.LogWarning("RoomRewardInitState CalculateRewardContentsInfoListFromContentsID contentsInfo.Length = 1 itemID:" + itemID);
				// itemidからレア度を作るいきなんとかしたい
				int itemRareInt = 0;
				if (itemID.Contains ("Weapon_") || itemID.Contains ("Shield_") || itemID.Contains ("Armor_") || itemID.Contains ("Helmet_")) {
					EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
					if (masterData != null) {
						itemRareInt = masterData.rare;
					}
				} else {
					ItemMasterData masterData = ItemMasterManager.GetInstance().GetMasterData(itemID);
					if (masterData != null) {
						itemRareInt = ItemMasterManager.GetInstance().GetMasterData(itemID).rare;
					}
				}
				// The master's rare value is one higher than the enum value. Example: master rare
				// 3 gives 2. A missing master leaves 0, which clamps to 0.
				itemRareInt = Mathf.Clamp(itemRareInt - 1, 0, 3);
				rare = (TileTreasureInfo.eRare)System.Enum.ToObject(typeof(TileTreasureInfo.eRare), itemRareInt);
			}
			RewardContentsInfo rewardContentsInfo = new RewardContentsInfo (itemID, actualItemID, rare, false, isBossReward);
			rewardContentsInfoList.Add (rewardContentsInfo);
		}
		return rewardContentsInfoList;
	}

	/// <summary>
	/// Runs the drop lottery on the parent's reward list. getRewardCount is the number of entries
	/// lost, the chosen indexes go to _dropItemIndexList, and each loss adds a chest ID to
	/// dropItems. It returns that count with escape animation data. When isSkipDrop is true only
	/// the animation fields are filled and the count stays 0.
	/// </summary>
	private EscapeAnimationInfo CalculateDropItems (bool isSkipDrop = false, bool isSpecialDungeon = false, bool isExecuteDeadIgnoreProcess = false)
	{
		string layer1ItemFolderName = SaveDataManager.GetInstance ().PlayerParams.weapon;
		string layer2ItemFolderName = SaveDataManager.GetInstance ().PlayerParams.helmet;
		string layer3ItemFolderName = SaveDataManager.GetInstance ().PlayerParams.armor;
		string layer4ItemFolderName = SaveDataManager.GetInstance ().PlayerParams.shield;

		bool isPlayEscapeAnimation = false;
		PlayerView.eAnim escapeAnim = PlayerView.eAnim.None;
		// The DropBonus skill turns on the escape animation. Wearing Armor_Goemon selects Escape2.
		if (GameState.GetInstance ().GetPlayer ().status.IsContainSkillBonusParam (Status.eSkillBonus.DropBonus.ToString ())) {
			isPlayEscapeAnimation = true;
			escapeAnim = (layer3ItemFolderName == "Armor_Goemon") ? PlayerView.eAnim.Escape2 : PlayerView.eAnim.Escape;
		}

		int getRewardCount = 0;
		bool isEscape = false;
		bool isEscapeFullTreasure = false;
		if (!isSkipDrop) {
			// スキルによる特別処理
			DungeonCommonMasterData dungeonCommonMaster = DungeonsMasterManager.GetInstance ().GetCommonMasterData ();
			// rewardKeepRatio is the share passed to calculateFallRewardNum. For a special dungeon
			// given up, it is 1 minus the common master rate over 100, clamped to 0 to 1. Example:
			// a rate of 30 gives 0.7.
			float rewardKeepRatio = 0.5f;	// 全部没収以外
			if(isSpecialDungeon && !isExecuteDeadIgnoreProcess){
				rewardKeepRatio = Mathf.Clamp01 ((1f - (float)dungeonCommonMaster.specialDungeonGetTresureRateWhenPlayerGiveUp / 100f));
			}
			if (isPlayEscapeAnimation && !isExecuteDeadIgnoreProcess) {
				isEscape = true;
				// The skill value is a percent, and the lower ratio wins. Example: a skill value
				// of 40 turns 0.5 into 0.4.
				float rewardKeepRatioBySkill = (float)GameState.GetInstance ().GetPlayer ().status.GetSkillBonusParam (Status.eSkillBonus.DropBonus.ToString ()) / 100f;
				if (rewardKeepRatioBySkill < rewardKeepRatio) {
					rewardKeepRatio = rewardKeepRatioBySkill;
				}
			}
			// 計算
			RoomRewardState roomRewardState = GetParentStateMachine () as RoomRewardState;
			int contentsCount = roomRewardState.rewardContentsInfoList.Count;
			System.Collections.Generic.List<int> rareRewardIndexList = new System.Collections.Generic.List<int> ();
			// トレジャー件数がある場合のみ
			if(isSpecialDungeon && contentsCount > 0) {
				// Counts how many rare entries to shield, using the give-up value or the dead
				// value from the common master. Zero or less shields none.
				int playerGiveUpGetRareCount = (!isExecuteDeadIgnoreProcess) ? dungeonCommonMaster.specialDungeonGetRareCountWhenPlayerGiveUp : dungeonCommonMaster.specialDungeonGetRareCountWhenPlayerDead;
				if (playerGiveUpGetRareCount > 0) {
					System.Collections.Generic.List<int> allRareIndexList = new System.Collections.Generic.List<int>();
					for (int i = 0; i < contentsCount; i++) {
						RewardContentsInfo contentsInfo = roomRewardState.rewardContentsInfoList [i];
						if ((int)contentsInfo.rare + 1 >= SPECIAL_DUNGEON_IGNORE_DROP_RARITY) {
							allRareIndexList.Add(i);
						}
					}
					if (allRareIndexList.Count > 0) {
						// When the rare entries fit in the count, all of them are shielded.
						// Otherwise distinct ones are picked at random, with at most ten times the
						// list size in attempts, so fewer may be shielded if the attempts run out.
						if (allRareIndexList.Count <= playerGiveUpGetRareCount) {
							rareRewardIndexList.AddRange(allRareIndexList);
						} else {
							int getRareRewardCount = 0;
							int searchCount = 0;
							int maxSearchCount = allRareIndexList.Count * 10;
							while (getRareRewardCount < playerGiveUpGetRareCount && searchCount < maxSearchCount) {
								int rareRewardIndex = allRareIndexList[Random.Range(0, allRareIndexList.Count)];
								if (!rareRewardIndexList.Contains(rareRewardIndex)) {
									rareRewardIndexList.Add(rareRewardIndex);
									getRareRewardCount++;
								}
								searchCount++;
								if (searchCount >= maxSearchCount) {
									Debug.LogError("RoomRewardState CalculateDropItems (searchCount >= maxSearchCount) rareRewardIndexList.Count:" + allRareIndexList.Count);
								}
							}
						}
					}
				}
			}
			if (contentsCount > 0) {
				// On a special-dungeon death, the loss is the entry count minus the kept count
				// from the common master (example: 8 - 3 = 5). Otherwise calculateFallRewardNum
				// returns the count as a string. Either result is clamped to 0 up to the entry
				// count.
				if (isSpecialDungeon && isExecuteDeadIgnoreProcess != false) {
					getRewardCount = contentsCount - dungeonCommonMaster.specialDungeonGetTresureCountWhenPlayerDead;
				} else {
					string count = SaveDataManager.GetInstance ().PlayerParams.calculateFallRewardNum (contentsCount, rewardKeepRatio);
					getRewardCount = int.Parse (count);
				}
				getRewardCount = Mathf.Clamp(getRewardCount, 0, contentsCount);
				// rareIndex分の差分だけ取得件数を補正する
				if (rareRewardIndexList.Count > 0 && getRewardCount > 0) {
					// substituteIndex is how many entries survive. When it is smaller than the
					// shielded count, the loss shrinks by the difference. Example: 10 entries, 8
					// lost and 3 shielded gives 8 - (3 - 2) = 7.
					int substituteIndex = contentsCount - getRewardCount;
					if (substituteIndex < rareRewardIndexList.Count) {
						// 自動探索の抽選による報酬取得件数と、取得できない報酬件数が　trpデフォルトレア報酬以上の場合 ⇒ trpレア以下の報酬を減らす
						getRewardCount = Mathf.Max (0, getRewardCount - (rareRewardIndexList.Count - substituteIndex));
					}
				}

				// Set when every entry is lost.
				if (contentsCount == getRewardCount) {
					isEscapeFullTreasure = true;
				}
			}
			PlayerParamsManager.GetInstance ().dropItems = new System.Collections.Generic.List<string> ();
			if (getRewardCount > 0 && getRewardCount <= contentsCount) {
				int dropItemCount = 0;
				int searchCount = 0;
				int maxSearchCount = contentsCount * 10;
				// Picks random distinct indexes that are not shielded, with at most ten times the
				// entry count in attempts. If the attempts run out, fewer entries are lost than
				// getRewardCount, yet the returned info still carries getRewardCount.
				while (dropItemCount < getRewardCount && searchCount < maxSearchCount) {
					int dropItemIndex = Random.Range (0, contentsCount);
					if ((!_dropItemIndexList.Contains (dropItemIndex)) && (!rareRewardIndexList.Contains(dropItemIndex))) {
						_dropItemIndexList.Add (dropItemIndex);
						dropItemCount++;
						RewardContentsInfo dropItemInfo = roomRewardState.rewardContentsInfoList [dropItemIndex];
						// Each lost entry adds a chest ID that matches its rarity.
						if ((int)dropItemInfo.rare == (int)0) {
							PlayerParamsManager.GetInstance ().dropItems.Add ("TreasureC01");
						} else if (dropItemInfo.rare == TileTreasureInfo.eRare.Silver) {
							PlayerParamsManager.GetInstance ().dropItems.Add ("TreasureS01");
						} else if (dropItemInfo.rare == TileTreasureInfo.eRare.Gold) {
							PlayerParamsManager.GetInstance ().dropItems.Add ("TreasureG01");
						} else if (dropItemInfo.rare == TileTreasureInfo.eRare.Platinum) {
							PlayerParamsManager.GetInstance ().dropItems.Add ("TreasureP01");
						}

						//【開発】romrov-957 シロウトオタクＯＨＢモンスター追加２　-2017/07/27 
						{
							// Searches a copy, then removes the first history entry whose origin
							// item ID matches the lost item, so UpdateSaveData does not save it.
							System.Collections.Generic.List<string> thiefSatoOriginItemHistoryList = new System.Collections.Generic.List<string> (GameState.GetInstance ().thiefSatoOriginItemHistoryList);
							string firstData = thiefSatoOriginItemHistoryList.Where(x => dropItemInfo.itemID == ThiefSato.GetThiefSatoOriginItemIdFromHistoryKey(x)).FirstOrDefault();
							if (!string.IsNullOrEmpty(firstData)) {
								GameState.GetInstance ().thiefSatoOriginItemHistoryList.Remove (firstData);
							}
						}
						
						//【開発】romrov-959 一回限りのドロップアイテム処理の追加-2017/07/26
						{
							// The same applies to once-only drops: the first matching entry is
							// removed from GameState's list, so its monster ID is not saved.
							System.Collections.Generic.List<OnceDropItemInfo> onceDropItemInfoList = new System.Collections.Generic.List<OnceDropItemInfo> (GameState.GetInstance ().onceDropItemInfoList);
							var onceDropItemInfo = onceDropItemInfoList.Where(x => dropItemInfo.itemID == x.itemId).FirstOrDefault();
							if (onceDropItemInfo != null) {
								GameState.GetInstance ().onceDropItemInfoList.Remove (onceDropItemInfo);
							}
						}
					}
					searchCount++;
					if (searchCount >= maxSearchCount) {
						Debug.LogError("RoomRewardInitState CalculateDropItems (searchCount >= maxSearchCount) dropNum:" + getRewardCount);
					}
				}
			}
		}
		return new EscapeAnimationInfo (isPlayEscapeAnimation, getRewardCount, layer1ItemFolderName, layer2ItemFolderName, layer3ItemFolderName, layer4ItemFolderName, escapeAnim, isEscape, isEscapeFullTreasure, isExecuteDeadIgnoreProcess);
	}


	/// <summary>
	/// Clears the parent's trophy fields, then checks for an upgrade unless the saved trophy is
	/// already Gold.
	/// </summary>
	private void UpdateTrophyInfo ()
	{
		// トロフィー獲得状況
		RoomRewardState state = GetParentStateMachine () as RoomRewardState;
		state.acquisitionTrophyName = null;
		state.rewardTrophyItemInfo = new RewardTrophyItemInfo(null, null, null, null, 0, string.Empty);

		string dungeonID = PlayerParamsManager.GetInstance ().dungeonID;
		string cleardTrophyType = SaveDataManager.GetInstance ().PlayerParams.getDungeonTrophy (dungeonID);
		if (cleardTrophyType != DungeonsMasterData.eTrophyState.Gold.ToString ()) {
			// トロフィー判定取得
			string acquisitionTrophy = CalculateAcquisitionTrophy ();
			if (!string.IsNullOrEmpty (acquisitionTrophy) && acquisitionTrophy != cleardTrophyType) {	// 今回獲得した場合、ダイアログに表示して保存 シルバークリア済みをゴールド獲得した場合も
				bool isUpdateTrophy = false;
				if (string.IsNullOrEmpty (cleardTrophyType)) {
					isUpdateTrophy = true;
				} else {
					// Saves only when the new trophy's enum value is higher than the stored one,
					// so a lower tier never replaces a higher one.
					DungeonsMasterData.eTrophyState cleared = (DungeonsMasterData.eTrophyState)System.Enum.Parse (typeof(DungeonsMasterData.eTrophyState), cleardTrophyType);
					DungeonsMasterData.eTrophyState acquired = (DungeonsMasterData.eTrophyState)System.Enum.Parse (typeof(DungeonsMasterData.eTrophyState), acquisitionTrophy);
					if (acquired > cleared) {
						isUpdateTrophy = true;
					}
				}
				if (isUpdateTrophy) {
					state.acquisitionTrophyName = acquisitionTrophy;	// 表示アニメーションをして獲得情報を保存
					SaveDataManager.GetInstance ().PlayerParams.updateDungeonTrophy (dungeonID, state.acquisitionTrophyName);
					// ゴールド取得時に即時付与
					if (state.acquisitionTrophyName == DungeonsMasterData.eTrophyState.Gold.ToString ()) {
						int level = PlayerParamsManager.GetInstance ().GetIncompleteDungeonLevel ();
						DungeonsMasterData master = DungeonsMasterManager.GetInstance ().GetMasterData (dungeonID, true, level);
						state.rewardTrophyItemInfo = AddTrophyReward (master.goldTrophyReward);
					}
				}
			}
		}
	}

	/// <summary>
	/// Checks Gold, then Silver, then Bronze, and returns the first tier whose "|"-separated rules
	/// all hold, or an empty string. A null goldTrophyRule returns empty at once.
	/// </summary>
	private string CalculateAcquisitionTrophy ()
	{
		//【開発】romrov-570 トロフィー条件追加文字列出し分け-2017/06/06
		string dungeonID = PlayerParamsManager.GetInstance ().dungeonID;
		int level = PlayerParamsManager.GetInstance ().GetIncompleteDungeonLevel ();
		DungeonsMasterData master = DungeonsMasterManager.GetInstance ().GetMasterData (dungeonID, true, level);

		System.Collections.Generic.List<string> strList = new System.Collections.Generic.List<string> ();
		strList.Add ("|");
		if (master.goldTrophyRule == null) {
			return string.Empty;
		}
		string[] silverRuleStrArrayForGold = null;
		string cleardTrophyType = SaveDataManager.GetInstance ().PlayerParams.getDungeonTrophy (dungeonID);
		// For a player who already holds Silver, any gold rule that also appears among the silver
		// rules counts as met. Example: gold "PERFECT_CLEAR|ITEM_COMPLETE" with silver
		// "PERFECT_CLEAR" needs only ITEM_COMPLETE this run.
		if (!string.IsNullOrEmpty (cleardTrophyType) && cleardTrophyType == DungeonsMasterData.eTrophyState.Silver.ToString ()) {
			silverRuleStrArrayForGold = master.silverTrophyRule.Split (strList.ToArray (), System.StringSplitOptions.None);
		}
		string[] goldRuleStrArray = master.goldTrophyRule.Split (strList.ToArray (), System.StringSplitOptions.None);
		int goldTrophyClearCount = 0;
		for (int i = 0; i < goldRuleStrArray.Length; i++) {
			if (CheckTrophyConditional (goldRuleStrArray [i], master.GetCurrentFloorMax ()) || (silverRuleStrArrayForGold != null && System.Array.IndexOf (silverRuleStrArrayForGold, goldRuleStrArray [i]) >= 0)) {
				goldTrophyClearCount++;
			}
		}
		if (goldTrophyClearCount == goldRuleStrArray.Length) {
			return DungeonsMasterData.eTrophyState.Gold.ToString ();
		}

		string[] silverRuleStrArray = master.silverTrophyRule.Split (strList.ToArray (), System.StringSplitOptions.None);
		int silverTrophyClearCount = 0;
		for (int i = 0; i < silverRuleStrArray.Length; i++) {
			if (CheckTrophyConditional (silverRuleStrArray [i], master.GetCurrentFloorMax ())) {
				silverTrophyClearCount++;
			}
		}
		if (silverTrophyClearCount == silverRuleStrArray.Length) {
			return DungeonsMasterData.eTrophyState.Silver.ToString ();
		}

		string[] bronzeRuleStrArray = master.bronzeTrophyRule.Split (strList.ToArray (), System.StringSplitOptions.None);
		int bronzeTrophyClearCount = 0;
		for (int i = 0; i < bronzeRuleStrArray.Length; i++) {
			if (CheckTrophyConditional (bronzeRuleStrArray [i], master.GetCurrentFloorMax ())) {
				bronzeTrophyClearCount++;
			}
		}
		if (bronzeTrophyClearCount == bronzeRuleStrArray.Length) {
			return DungeonsMasterData.eTrophyState.Bronze.ToString ();
		}

		return string.Empty;
	}

	/// <summary>
	/// Rule names other than the three cases return false, so a tier containing one can never be
	/// reached.
	/// </summary>
	private bool CheckTrophyConditional (string rule, int floorMax)
	{
		bool result = false;
		int playerPerfectBonusCount = GameState.GetInstance ().GetPlayer ().perfectBonusCount;
		switch (rule) {
		case "NORMAL_CLEAR":
			result = true;
			break;
		case "PERFECT_CLEAR":
			// Example: a floor maximum of 10 needs at least 10 perfect bonuses.
			result = playerPerfectBonusCount >= floorMax;
			break;
		case "ITEM_COMPLETE":	// アイテムコンプ（どの階ドロップでもアイテム箱に入れる）
			result = ItemCompletionCheck ();
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns true once HasRewardItem confirms every detail item of the dungeon. A null or empty
	/// list returns false.
	/// </summary>
	private bool ItemCompletionCheck ()
	{
		string dungeonID = PlayerParamsManager.GetInstance ().dungeonID;
		int level = PlayerParamsManager.GetInstance ().GetIncompleteDungeonLevel ();
		DungeonsMasterData master = DungeonsMasterManager.GetInstance ().GetMasterData (dungeonID, true, level);
		System.Collections.Generic.List<DungeonsDetailItem> dropItemDataList = master.GetDetailItemList ();
		if (dropItemDataList != null) {
			int dropItemCount = dropItemDataList.Count;
			int teasureCount = 0;
			for (int i = 0; i < dropItemCount; i++) {
				string itemID = dropItemDataList [i].itemID;
				bool hasReward = PlayerParamsManager.GetInstance ().HasRewardItem (itemID, dungeonID);
				if (hasReward) {
					teasureCount++;
				}
				// ドロップチェック速度最適化 品切れ前に消えてたのは ItemDBにないitemIDがあったため。 2017.07.17
				if (teasureCount == dropItemCount) {
					return true;
				}
			}
		}
		return false;
	}
		
	/// <summary>
	/// Grants a single trophy reward and returns its display info: name, icon, sort, rarity and
	/// actual item ID.
	/// </summary>
	private RewardTrophyItemInfo AddTrophyReward (string rewardContentsID)
	{
		// 処理としては、トロフィーも報酬もあまり変わらんので、まとめたかったが、
		// 演出の都合により、別々に加算する必要があるので、共通処理もすべて分けることにした。

		string itemName = null;
		string itemIcon = null;
		string itemSort = null;
		int itemRareInt = 0;
		// IDs containing "SpecialDrop" are looked up in the item master, and all other IDs in the
		// equipment master.
		if (!rewardContentsID.Contains ("SpecialDrop")) {
			EquipmentsMasterData equipmentMaster = EquipmentsMasterManager.GetInstance ().GetMasterData (rewardContentsID);
			itemName = equipmentMaster.GetLocalizedName ();
			itemIcon = equipmentMaster.icon;
			itemSort = equipmentMaster.sort;
			itemRareInt = equipmentMaster.rare;
		} else {
			ItemMasterData itemMaster = ItemMasterManager.GetInstance ().GetMasterData (rewardContentsID);
			itemName = itemMaster.GetLocalizedName ();
			itemIcon = itemMaster.icon;
			itemSort = itemMaster.sort;
			itemRareInt = itemMaster.rare;
		}
		string actualItemID = PlayerParamsManager.GetInstance ().GetActualItemID (rewardContentsID);
		RewardTrophyItemInfo rewardTrophyItemInfo = new RewardTrophyItemInfo (rewardContentsID, itemName, itemIcon, itemSort, itemRareInt, actualItemID);

		// 付与
		if (itemSort != "purchase") {
			PlayerParamsManager.GetInstance ().AddUserItem (rewardContentsID, actualItemID, "0", SaveData.UserItem.eLogFrom.Rwd.ToString ());
		} else {
			if (rewardContentsID == "SpecialDrop_Onigiri") {
				// おにぎりは報酬なのでログはGから
				PlayerParamsManager.GetInstance ().updateRiceBall (1, false, SaveData.UserItem.eLogType.G.ToString (), SaveData.UserItem.eLogFrom.Dng.ToString ());
			} else if (rewardContentsID == "SpecialDrop_DungeonKey") {
				// ダンジョンキーは報酬なのでログはGから
				PlayerParamsManager.GetInstance ().updateEventKey (1, SaveData.UserItem.eLogType.G.ToString (), SaveData.UserItem.eLogFrom.Dng.ToString ());
			}
		}
		// Every trophy reward is recorded as a non-boss dungeon reward item.
		PlayerParamsManager.GetInstance ().AddUserDungeonsRewardItem (rewardContentsID, false);
		return rewardTrophyItemInfo;
	}

	/// <summary>
	/// Adds one kakera per count on the parent, then stores the saved total for display.
	/// </summary>
	private void UpdateKakeraData ()
	{
		// 合計　かけらの数
		RoomRewardState state = GetParentStateMachine () as RoomRewardState;
		for (int i=0; i<state.specialDropKakeraCount; i++) {
			PlayerParamsManager.GetInstance ().updateKakera (1, SaveData.UserItem.eLogType.G.ToString (), SaveData.UserItem.eLogFrom.Dng.ToString ());
		}
		state.totalSpecialDropKakeraCount = PlayerParamsManager.GetInstance ().getKakera ();
	}

	/// <summary>
	/// Turns the parent's special-drop counters into player items. Each storage count raises the
	/// item limit by 10, so 2 gives +20.
	/// </summary>
	private void UpdateSpecialDropData ()
	{	// 【開発】romrov-387 合成ドロップ　御札の表示を追加-2017/06/01
		RoomRewardState state = GetParentStateMachine () as RoomRewardState;
		for (int i=0; i<state.specialDropOnigiriCount; i++) {
			PlayerParamsManager.GetInstance ().updateRiceBall (1, false, SaveData.UserItem.eLogType.G.ToString (), SaveData.UserItem.eLogFrom.Dng.ToString ());
		}
		for (int i=0; i<state.specialDropDungeonKeyCount; i++) {
			PlayerParamsManager.GetInstance ().updateEventKey (1, SaveData.UserItem.eLogType.G.ToString (), SaveData.UserItem.eLogFrom.Dng.ToString ());
		}
		// 【開発】romrov-495 工房ドロップ倉庫確定ドロップ　装備起動-2017/06/08
		for (int i=0; i<state.specialDropSoukoCount; i++) {
			PlayerParamsManager.GetInstance ().updateItemMax (10, SaveData.UserItem.eLogType.G.ToString (), SaveData.UserItem.eLogFrom.Dng.ToString ());
		}
		// 【開発】romrov-520 工房ドロップカスタムチケット　カスタムチケット入手-2017/06/09
		if (state.specialDropCustomDungeonKeyCountDictionary != null) {
			// Each custom key ID is granted its whole count in one call, and event items work the
			// same way below.
			foreach(string itemId in state.specialDropCustomDungeonKeyCountDictionary.Keys) {
				PlayerParamsManager.GetInstance ().updateDungeonKey (itemId, state.specialDropCustomDungeonKeyCountDictionary[itemId], SaveData.UserItem.eLogType.G.ToString (), SaveData.UserItem.eLogFrom.Dng.ToString ());
			}
		}
		// 【開発】romrov-521 工房ドロップイベントアイテム　ポイント付与アイテムドロップ-2017/06/12
		if (state.specialDropEventItemCountDictionary != null) {
			foreach(string itemId in state.specialDropEventItemCountDictionary.Keys) {
				PlayerParamsManager.GetInstance ().updateEventItem (itemId, state.specialDropEventItemCountDictionary[itemId], SaveData.UserItem.eLogType.G.ToString (), SaveData.UserItem.eLogFrom.Dng.ToString ());
			}
		}
	}
}
