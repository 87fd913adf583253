/*
 * Flattens the whole in-dungeon state into a string dictionary and stores it as SaveDataManager's
 * Dungeon entry. The state covers dungeon and floor identity, timers, money, random seeds,
 * per-floor histories, the tile map, floor design, the player's status and every current monster's
 * status. Lists and nested records become delimited strings using "|", "*", "," and "_", and most
 * optional entries are left out when null or empty, so a reader must treat a missing key as
 * "nothing saved". Writing the map can change it, because dead monsters are removed from their
 * tiles as they are met. After the dictionary is handed over, the item, guide and defeated-monster
 * histories are pushed and the inventory is saved.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameState : StateMachine
{
	/// <summary>
	/// Rebuilds the whole dungeon save dictionary from scratch on every call and hands it to
	/// SaveDataManager in one assignment, so keys left out of this call are absent from the save,
	/// not kept from an earlier one. Dictionary.Add throws on a repeated key, so every key,
	/// including the per-monster ones suffixed with floorMonsterID, must be unique within one call.
	/// </summary>
	public void UpdateDungeonSaveLuaText(bool isResurrection = false, bool isContinue = false, bool isPlayFloorStartAnimRequest = false)
	{
		// currentMapData is indexed [row, column], so dimension 0 gives the row count and
		// dimension 1 the column count. Both bound the tile loops in the map section near the end,
		// and swapping them would mix up rows and columns for any map that is not square.
		int height = currentMapData.GetLength(0);		// マップの高さ
		int width = currentMapData.GetLength(1);		// マップの幅

		// Stays empty when no dungeon master is available, but it is still added below, so the
		// dungeonName key is present in every save even when its value is blank.
		string dungeonName = string.Empty;
		DungeonsMasterData dungeonMaster = PlayerParamsManager.GetInstance().getDungeonMaster();
		if( dungeonMaster != null )
		{
			dungeonName = dungeonMaster.GetLocalizedName(false);
		}

		string floorBGMName = null;
		// A BGM name stored at pause takes precedence over whatever is playing now, so a save
		// taken while paused records the floor's track and not a pause or menu track.
		if( !string.IsNullOrEmpty(this._pauseCurrentFloorBgmName) ) floorBGMName = this._pauseCurrentFloorBgmName;
		else floorBGMName = DRAudioManager.GetInstance().GetCurrentPlayBgmName();

		float floorBGMPitch = 1.0f;
		// A paused pitch is only used when it differs from 1.0; a stored pitch of exactly 1.0
		// cannot be told apart from "not set" and falls through to the current BGM pitch.
		if( this._pauseCurrentFloorBgmPitch != 1.0f ) floorBGMPitch = this._pauseCurrentFloorBgmPitch;
		else floorBGMPitch = DRAudioManager.GetInstance().GetBGMPitch();

		// Every value is a string, so numbers go through ToString and booleans are stored as
		// "True" or "False". Dictionary<string, string> accepts null values, so a null dungeonID
		// or coffinKey still produces its key rather than being skipped.
		Dictionary<string, string> dungeonParams = new Dictionary<string, string>();
		dungeonParams.Add("dungeonID"				, PlayerParamsManager.GetInstance().dungeonID);
		dungeonParams.Add("dungeonName"				, dungeonName);
		// floorNo and specialFloorNo are written on every save, whatever their value.
		// specialFloorID is different: its key is simply absent when the ID is not set.
		dungeonParams.Add("floorNo"					, player.floor.ToString());
		dungeonParams.Add("specialFloorNo"			, player.specialFloor.ToString());
		// specialFloorIDが空の場合に除外する
		if( !string.IsNullOrEmpty(player.specialFloorID) ) dungeonParams.Add("specialFloorID", player.specialFloorID);
		// The running timer and the floor's default timer are saved side by side as separate keys,
		// both as their ToString output.
		dungeonParams.Add("time"					, this._timeCount.ToString());
		dungeonParams.Add("defaultTime"				, this._floorDefaultTimeCount.ToString());
		dungeonParams.Add("gold"					, player.gold.ToString());
		dungeonParams.Add("score"					, player.score.ToString());
		dungeonParams.Add("coffinKey"				, player.coffinKey);
		dungeonParams.Add("maxDamage"				, player.maxDamage.ToString());
		dungeonParams.Add("perfectBonusCount"		, player.perfectBonusCount.ToString());
		dungeonParams.Add("floorType"				, player.floorType.ToString());

		// From here on, each collection is skipped entirely when it is null or has no entries. In
		// that case no key is written at all, rather than a key with an empty value, so a reader
		// has to accept the key being absent.
		List<AcquisitionTreasureInfo> acquisitionTreasureInfoList = player.GetAcquisitionTreasureInfoList();
		if( acquisitionTreasureInfoList != null && acquisitionTreasureInfoList.Count > 0 )
		{
			string text = string.Empty;
			foreach( AcquisitionTreasureInfo treasureInfo in acquisitionTreasureInfoList )
			{
				// Each entry is rare|floor|floorType|specialFloorID followed by ",", with the ID
				// field left empty when absent, e.g. "2|5|1|,3|7|0|X,". The trailing comma is part
				// of the format.
				text += treasureInfo.rare.ToString() + "|";
				text += treasureInfo.floor.ToString() + "|";
				text += treasureInfo.floorType.ToString() + "|";
				if( !string.IsNullOrEmpty(treasureInfo.specialFloorID) ) text += treasureInfo.specialFloorID;
				text += ",";
			}
			dungeonParams.Add("acquisitionTreasureInfoList", text);
		}

		// floorBgmName is left out when no name was found, but floorBgmPitch is always written, so
		// a save can hold a pitch without a track name.
		if( !string.IsNullOrEmpty(floorBGMName) ) dungeonParams.Add("floorBgmName", floorBGMName);
		dungeonParams.Add("floorBgmPitch"			, floorBGMPitch.ToString());

		// Dictionary enumeration order is not part of its contract, so the order of entries in
		// this string is not fixed between saves. Each entry carries its own item ID, so the order
		// of entries does not affect which item gets which values.
		Dictionary<string, UnbreakableItemInfo> unbreakableItemInfoDictionary = player.GetUnbreakableItemInfoDictionary();
		if( unbreakableItemInfoDictionary != null && unbreakableItemInfoDictionary.Count > 0 )
		{
			string text = string.Empty;
			foreach( string unbreakableItemID in unbreakableItemInfoDictionary.Keys )
			{
				// Entries are joined by "*" and fields by "|":
				// id|turn|currentTurn|defaultTurn|useCount.
				if( text != string.Empty ) text += "*";
				UnbreakableItemInfo unbreakableItemInfo = unbreakableItemInfoDictionary[unbreakableItemID];
				text = text + unbreakableItemID + "|" + unbreakableItemInfo.turn.ToString() + "|" + unbreakableItemInfo.currentTurn.ToString() + "|" + unbreakableItemInfo.defaultTurn.ToString() + "|" + unbreakableItemInfo.useCount.ToString();
			}
			dungeonParams.Add("unbreakableItemInfoDictionary", text);
		}

		// walkTurnPoint is written on every save, including when it is zero.
		dungeonParams.Add("walkTurnPoint"			, this.player.walkTurnPoint.ToString());

		// 宝箱、宝箱ボスから取得した装備
		List<string> acquisitionTreasureEquipmentList = player.GetAcquisitionTreasureEquipmentList();
		// Equipment keys are joined by "|" with no trailing separator, e.g. ["a","b"] gives "a|b"
		// and a single key gives just that key. This differs from the treasure info list above,
		// which ends in a trailing comma.
		if( acquisitionTreasureEquipmentList != null && acquisitionTreasureEquipmentList.Count > 0 )
		{
			string text = string.Empty;
			for( int i = 0; i < acquisitionTreasureEquipmentList.Count; i++ )
			{
				string acquisitionEquipmentKey = acquisitionTreasureEquipmentList[i];
				if( i > 0 ) text += "|";
				text += acquisitionEquipmentKey;
			}
			dungeonParams.Add("tresureEquipmentArray", text);
		}
		// 宝箱、宝箱ボスから取得したアイテム
		List<string> acquisitionTreasureItemList = player.GetAcquisitionTreasureItemList();
		// Items acquired from treasure use the same "a|b" layout as the equipment list, but are
		// stored under their own key.
		if( acquisitionTreasureItemList != null && acquisitionTreasureItemList.Count > 0 )
		{
			string text = string.Empty;
			for( int i = 0; i < acquisitionTreasureItemList.Count; i++ )
			{
				string acquisitionItemKey = acquisitionTreasureItemList[i];
				if( i > 0 ) text += "|";
				text += acquisitionItemKey;
			}
			dungeonParams.Add("tresureItemArray", text);
		}

		// ボスバトルの宝箱・宝箱ボスから取得した装備
		string[] bossBattleEquipmentKeys = player.GetAcquisitionTreasureEquipmentBossBattleKeys();
		if( bossBattleEquipmentKeys != null && bossBattleEquipmentKeys.Length > 0 )
		{
			// Every boss-battle key becomes a separate dictionary entry. The keys reported by
			// GetAcquisitionTreasureEquipmentBossBattleKeys must therefore be distinct, or Add
			// throws on the second one.
			foreach( string key in bossBattleEquipmentKeys )
			{
				string text = string.Empty;
				// keyList is indexed without a null check, so the lookup has to return a list for
				// every key it reports, even if that list is empty.
				var keyList = player.GeteAcquisitionTreasureEquipmentBossBattle( key );
				for( int i = 0; i < keyList.Count; i++ )
				{
					string acquisitionEquipmentKey = keyList[i];
					if( i > 0 ) text += "|";
					text += acquisitionEquipmentKey;
				}
				// One key per boss-battle key, e.g. key "A" produces
				// "treasureEquipmentBossBattle_A". An empty list for a key still writes the key
				// with an empty value.
				dungeonParams.Add("treasureEquipmentBossBattle_" + key, text);
			}
		}

		// ボスバトルの宝箱・宝箱ボスから取得したアイテム
		string[] bossBattleItemsKeys = player.GetAcquisitionTreasureItemBossBattleKeys();
		if( bossBattleItemsKeys != null && bossBattleItemsKeys.Length > 0 )
		{
			foreach( string key in bossBattleItemsKeys )
			{
				string text = string.Empty;
				// Items follow the same rules as equipment: one entry per key, an empty value for
				// an empty list, and a non-null list required for each reported key.
				var keyList = player.GeteAcquisitionTreasureItemBossBattle( key );
				for( int i = 0; i < keyList.Count; i++ )
				{
					string acquisitionItemKey = keyList[i];
					if( i > 0 ) text += "|";
					text += acquisitionItemKey;
				}
				dungeonParams.Add("treasureItemBossBattle_" + key, text);
			}
		}

		// 読んだターンルール表のID配列
		List<string> readFloorIDs = player.GetReadFloorIDs();
		// Read turn-rule IDs are joined by "|" in list order, e.g. ["f1","f3"] gives "f1|f3".
		if( readFloorIDs != null && readFloorIDs.Count > 0 )
		{
			string text = string.Empty;
			for( int i = 0; i < readFloorIDs.Count; i++ )
			{
				string readFloorID = readFloorIDs[i];
				if( i > 0 ) text += "|";
				text += readFloorID;
			}
			dungeonParams.Add("readFloorIDs", text);
		}

		// すでに落とし穴に入って起動型スキルが発動しているかどうかのFlag配列
		List<int> pitfallFloorIndexes = player.GetPitfallFloorIndexes();
		// Pitfall indexes are ints written in decimal and joined by "|", e.g. [2,5] gives "2|5".
		if( pitfallFloorIndexes != null && pitfallFloorIndexes.Count > 0 )
		{
			string text = string.Empty;
			for( int i = 0; i < pitfallFloorIndexes.Count; i++ )
			{
				int pitfallFloorIndex = pitfallFloorIndexes[i];
				if( i > 0 ) text += "|";
				text += pitfallFloorIndex.ToString();
			}
			dungeonParams.Add("pitfallFloorIndexes", text);
		}

		// The seed values and flags from here on are written on every save, whatever their value.
		dungeonParams.Add("randomSeed"					, this.randomSeed.ToString());
		dungeonParams.Add("randomSeedChargePlayer"		, this.randomSeedChargePlayer.ToString());
		dungeonParams.Add("randomSeedContinue"			, this.randomSeedContinue.ToString());
		// This value comes from the method parameter, not from stored state, so the caller decides
		// what is saved. With the default argument it is always "False".
		dungeonParams.Add("isPlayFloorStartAnimRequest"	, isPlayFloorStartAnimRequest.ToString());
		dungeonParams.Add("isUsedPako"					, this._isUsedPako.ToString());
		dungeonParams.Add("specialDropKakeraCount"		, this.player.specialDropKakeraCount.ToString());

		// タワーでのクイズID履歴
		if( this._quizIDHistoryDictionary != null && this._quizIDHistoryDictionary.Count > 0 )
		{
			string text = string.Empty;
			int index = 0;
			// Within a module, the IDs keep their list order. The order of the modules themselves
			// follows dictionary enumeration.
			foreach( string moduleName in this._quizIDHistoryDictionary.Keys )
			{
				// Format is module|id|id*module|id..., e.g. two modules give "m1|3|8*m2|5". A
				// module with no IDs is written as just its name.
				if( index > 0 ) text += "*";
				text += moduleName;
				List<int> quizIDList = this._quizIDHistoryDictionary[moduleName];
				foreach( int quizID in quizIDList )
				{
					text += "|" + quizID.ToString();
				}
				index++;
			}
			dungeonParams.Add("quizIDHistoryDictionary", text);
		}

		dungeonParams.Add("isForceStartTimeCount"		, this._isForceStartTimeCount.ToString());

		// ボスドロップ抽選の決定済み種
		if( this._bossDropLotteryDataArray != null && this._bossDropLotteryDataArray.Length > 0 )
		{
			string text = string.Empty;
			int keyIndex = 0;
			foreach( BossDropLotteryData lotteryData in this._bossDropLotteryDataArray )
			{
				// Each lottery entry is key|seed|seed..., entries joined by "*"; the seeds are
				// what make boss drops reproduce the same way after a resume.
				if( keyIndex > 0 ) text += "*";
				text += lotteryData.key;
				// bossDropSeedArray is read without a null check, so every lottery entry must
				// carry an array. An entry whose array is empty writes just its key, e.g.
				// "k1*k2|7" when k1 has no seeds.
				for(int i = 0; i < lotteryData.bossDropSeedArray.Length; i++)
				{
					text += "|" + lotteryData.bossDropSeedArray[i].ToString();
				}
				keyIndex++;
			}
			dungeonParams.Add("bossDropLotteryDataArray", text);
		}

		// モンスター生成抽選の決定済み種
		if( this._createMonsterSeedArray != null && this._createMonsterSeedArray.Length > 0 )
		{
			string text = string.Empty;
			// Seeds are joined by "|". createMonsterSeedIndex is written afterwards with no
			// condition, so a save can hold an index such as "0" with no seed array at all.
			for(int i = 0; i < this._createMonsterSeedArray.Length; i++)
			{
				if( i > 0 ) text += "|";
				text += this._createMonsterSeedArray[i].ToString();
			}
			dungeonParams.Add("createMonsterSeedArray", text);
		}

		// モンスター生成抽選の決定済み種の使用位置
		dungeonParams.Add("createMonsterSeedIndex", this._createMonsterSeedIndex.ToString());

		// ゲリラダンジョン抽選した階ID履歴
		if( this._guerrillaFloorIDHistoryList != null && this._guerrillaFloorIDHistoryList.Count > 0 )
		{
			// Guerrilla floor IDs are joined by "|" in list order.
			string text = string.Empty;
			for( int i = 0; i < this._guerrillaFloorIDHistoryList.Count; i++ )
			{
				if( i > 0 ) text += "|";
				text += this._guerrillaFloorIDHistoryList[i];
			}
			dungeonParams.Add("guerrillaFloorIDHistoryList", text);
		}

		// 表示したイベントフラグ管理配下にある各キーのフラグをまとめたリスト
		if( this._stackEventFlagInfoList != null && this._stackEventFlagInfoList.Count > 0 )
		{
			string text = string.Empty;
			for( int i = 0; i < this._stackEventFlagInfoList.Count; i++ )
			{
				if( i > 0 ) text += "*";
				// Each entry is key|val followed by any reward names as extra "|" fields, so an
				// entry's field count varies; entries are separated by "*".
				text += string.Format("{0}|{1}", this._stackEventFlagInfoList[i].key, this._stackEventFlagInfoList[i].val);
				// An entry with no reward names is just key|val. So two flags, one without rewards
				// and one with rewards r1 and r2, give "k1|0*k2|1|r1|r2".
				if( this._stackEventFlagInfoList[i].targetRewardNameArray != null && this._stackEventFlagInfoList[i].targetRewardNameArray.Length > 0 )
				{
					foreach( string targetRewardName in this._stackEventFlagInfoList[i].targetRewardNameArray )
					{
						text += "|" + targetRewardName;
					}
				}
			}
			dungeonParams.Add("stackEventFlagInfoList", text);
		}

		dungeonParams.Add("isLuckySpellMode"					, this._isLuckySpellMode.ToString());
		// 特殊ドロップのおにぎり使用数
		dungeonParams.Add("specialDropOnigiriCount"				, this.player.specialDropOnigiriCount.ToString());
		// 特殊ドロップのダンジョン鍵報酬使用数
		dungeonParams.Add("specialDropDungeonKeyCount"			, this.player.specialDropDungeonKeyCount.ToString());
		// 特殊ドロップの倉報酬使用数
		dungeonParams.Add("specialDropSoukoCount"				, this.player.specialDropSoukoCount.ToString());
		// 特殊ドロップのカスタムダンジョン鍵報酬使用数
		if( this.player.specialDropCustomDungeonKeyCountDictionary.Count > 0 )
		{
			// This dictionary and specialDropEventItemCountDictionary are used without a null
			// check, so both must exist before saving. Entries are dungeonID|count joined by "*",
			// e.g. "d1|2*d2|1".
			string text = string.Empty;
			int keyIndex = 0;
			foreach( string dungeonID in this.player.specialDropCustomDungeonKeyCountDictionary.Keys )
			{
				if( keyIndex > 0 ) text += "*";
				text += string.Format( "{0}|{1}", dungeonID, this.player.specialDropCustomDungeonKeyCountDictionary[dungeonID].ToString() );
				keyIndex++;
			}
			dungeonParams.Add("specialDropCustomDungeonKeyCountDictionary", text);
		}

		// The floor theme is cast to int, so its numeric value is stored rather than an enum name.
		dungeonParams.Add("currentFloorTheme"				, ((int)this._currentFloorTheme).ToString());
		dungeonParams.Add("currentFloorSubTheme"			, this._currentSubTheme.ToString());
		dungeonParams.Add("overwriteBGMPitch"				, this._overwriteBGMPitch.ToString());

		// 特殊ドロップのイベントアイテム報酬使用数
		if( this.player.specialDropEventItemCountDictionary.Count > 0 )
		{
			// Uses the same id|count*id|count layout as the custom dungeon key counts above.
			string text = string.Empty;
			int keyIndex = 0;
			foreach( string rewardID in this.player.specialDropEventItemCountDictionary.Keys )
			{
				if( keyIndex > 0 ) text += "*";
				text += string.Format( "{0}|{1}", rewardID, this.player.specialDropEventItemCountDictionary[rewardID].ToString() );
				keyIndex++;
			}
			dungeonParams.Add("specialDropEventItemCountDictionary", text);
		}

		// 管理用の宝箱テーブルからの使用順情報リスト
		if( this._rewardTreasureBoxTableInfoDictionaryForDungeon != null && this._rewardTreasureBoxTableInfoDictionaryForDungeon.Count > 0 )
		{
			string text = string.Empty;
			int keyIndex = 0;
			foreach( string name in this._rewardTreasureBoxTableInfoDictionaryForDungeon.Keys )
			{
				if( keyIndex > 0 ) text += "*";
				// Format is name|i,i,i with entries split by "*", e.g. "tableA|0,2,1*tableB|3".
				// Inner indices use "," because "|" already separates the name.
				text += name + "|";
				// The index list is fetched through the dictionary on each step of the loop. A
				// table with an empty list writes "name|" with nothing after the bar.
				for( int i = 0; i < this._rewardTreasureBoxTableInfoDictionaryForDungeon[name].treasureIndexList.Count; i++ )
				{
					if( i > 0 ) text += ",";
					int listIndex = this._rewardTreasureBoxTableInfoDictionaryForDungeon[name].treasureIndexList[i];
					text += listIndex.ToString();
				}
				keyIndex++;
			}
			dungeonParams.Add("treasureIndexListDictionaryForDungeon", text);
		}

		// 取得したアイテムのリスト
		if( this._acquiredItemHistoryList != null && this._acquiredItemHistoryList.Count > 0 )
		{
			// Acquired item IDs are joined by "|" in list order.
			string text = string.Empty;
			for(int i = 0; i < this._acquiredItemHistoryList.Count; i++)
			{
				if( i > 0 ) text += "|";
				text += this._acquiredItemHistoryList[i];
			}
			dungeonParams.Add("acquiredItemHistoryList", text);
		}

		// darknessRestTurn is written on every save, including when it is zero.
		dungeonParams.Add("darknessRestTurn"				, this._darknessRestTurn.ToString());

		// 盗賊サトの階ごとにおいたアイテムのID
		if( this._thiefSatoOriginItemHistoryList != null && this._thiefSatoOriginItemHistoryList.Count > 0 )
		{
			// The per-floor origin item IDs are joined by "|" in list order.
			string text = string.Empty;
			for(int i = 0; i < this._thiefSatoOriginItemHistoryList.Count; i++)
			{
				if( i > 0 ) text += "|";
				text += this._thiefSatoOriginItemHistoryList[i];
			}
			dungeonParams.Add("thiefSatoOriginItemHistoryList", text);
		}

		// The reserved BGM list is read from the music manager singleton rather than from
		// GameState, so the save captures that list as it is at the moment of this call.
		List<string> reservePlayedBGMList = JalnotorMusicManager.GetInstance().reservePlayedBGMList;
		if( reservePlayedBGMList != null && reservePlayedBGMList.Count > 0 )
		{
			string text = string.Empty;
			foreach( string bgmName in reservePlayedBGMList )
			{
				// Separator is added based on current text length, so an empty first name would
				// drop the separator before the second.
				if( text.Length > 0 ) text += "|";
				text += bgmName;
			}
			dungeonParams.Add("reservePlayedBGMArray", text);
		}

		// フロアスキル情報配列
		if( this._floorSkillInfoList != null && this._floorSkillInfoList.Count > 0 )
		{
			// Each FloorSkillInfo produces its own text and the results are joined by "*". Because
			// the separator check looks at whether text is empty, an entry that serializes to an
			// empty string adds no separator before the next one.
			string text = string.Empty;
			foreach( FloorSkillInfo info in this._floorSkillInfoList )
			{
				if ( !string.IsNullOrEmpty(text) ) text += "*";
				text += info.Serialize();
			}
			dungeonParams.Add("floorSkillInfoList", text);
		}

		// アイテム効果でのドロップ情報リスト
		if( this._onceDropItemInfoList != null && this._onceDropItemInfoList.Count > 0 )
		{
			// Once-drop infos use the same Serialize-and-"*" scheme, with the same effect for
			// entries that serialize to nothing.
			string text = string.Empty;
			foreach( OnceDropItemInfo info in this._onceDropItemInfoList )
			{
				if( !string.IsNullOrEmpty(text) ) text += "*";
				text += info.Serialize();
			}
			dungeonParams.Add("onceDropItemInfoList", text);
		}

		// 下層ボスをランダムな階数で出現させる場合のみ生成する
		if( !string.IsNullOrEmpty(this._addChallengeMissionID) ) dungeonParams.Add("addChallengeMissionID", this._addChallengeMissionID);

		// ルーレット処理中用のスキルリロードフロア用のフラグ
		dungeonParams.Add("isSkillReloadFloor"				, this._isSkillReloadFloor.ToString());

		if( this.currentDragIndexArray != null )
		{
			string text = string.Empty;
			foreach( var dragIndex in currentDragIndexArray )
			{
				// Drag positions are cast to int and written as x|y with a trailing ",", e.g.
				// (2,3),(2,4) becomes "2|3,2|4,". An empty but non-null array writes an empty
				// value, while a null array omits the key.
				text = text + ((int)dragIndex.x).ToString() + "|" + ((int)dragIndex.y).ToString();
				text += ",";
			}
			dungeonParams.Add("dragLineIndexes", text);
		}



		// -------------------------------------------
		// マップ情報
		// -------------------------------------------
		{
			// One record is appended for every tile, so a map of height × width tiles gives height
			// × width records; for example, 8 rows of 6 give 48 records.
			string text = string.Empty;

			// Tiles are written row by row (h outer, w inner), so for width 3 the record order is
			// (0,0),(1,0),(2,0),(0,1) and so on; the w and h written into each record make the
			// position explicit anyway.
			for (int h = 0; h < height; h++)
			{
				for (int w = 0; w < width; w++)
				{
					// The dead-monster check runs before this tile's fields are read, so a monster
					// removed by RemoveObjectInfo is written with its cleared state rather than as
					// a live monster entry.
					TileInfo ti = currentMapData[h, w];

					if( ti.type == TileInfo.eType.Monster )
					{
						// A Monster tile is taken to hold a TileEnemyInfo with a non-null status.
						// The cast result is used directly, without a check.
						TileEnemyInfo tei = ti.objectInfo as TileEnemyInfo;
						GameEnemyStatus status = tei.status;
						if( status.IsDead() )
						{
							Vector2 idx = status.GetCurrentIndex();
							// The tile is removed using the monster's own current index, with y
							// passed as the row and x as the column, matching the
							// currentMapData[h, w] layout.
							this.RemoveObjectInfo((int)idx.y, (int)idx.x, true);
						}
					}

					// typeStr is the eType member name, e.g. "Monster", not its number.
					string typeStr = ti.type.ToString();
					string topStr = ti.top.ToString();
					string bottomStr = ti.bottom.ToString();
					string leftStr = ti.left.ToString();
					string rightStr = ti.right.ToString();
					// Empty slots are written as the literal text "null", not an empty field, so
					// the field count per record never changes.
					string objectIDStr = ti.objectInfo == null ? "null" : ti.objectInfo.objectID;
					// floorMonsterID starts as the text "null" and is filled only for Monster
					// tiles, with the monster's ID, and for Trap tiles, with the floorTrapID. The
					// same field therefore carries either kind of ID, depending on typeStr.
					string floorMonsterID = "null";
					string isActiveStr = "true";
					string designIDStr = ti.designID.ToString();
					string subType = ti.subType.ToString();
					// The three pipe fields default to "null", "null" and "0", and are replaced
					// only when the tile has a pipeObject.
					string pipeObjectDir = "null";
					string pipeObjectMonsterGroupID = "null";
					string pipeObjectRate = "0";
					string subDesignID = ti.subDesignID.ToString();
					string subTypeGroupID = ti.subTypeGroupID.ToString();
					string bigMonsterID = ti.bigMonsterID.ToString();
					string drawIndexXStr = ti.drawIndex.x.ToString();
					string drawIndexYStr = ti.drawIndex.y.ToString();
					string topDesignStr = ti.topDesign.ToString();
					string bottomDesignStr = ti.bottomDesign.ToString();
					string leftDesignStr = ti.leftDesign.ToString();
					string rightDesignStr = ti.rightDesign.ToString();
					string isDeployRandomItemStr = ti.isDeployRandomItem.ToString();
					// goldID and itemUseCount keep "-1" and "0" for every tile that is not an
					// item.
					string goldID = "-1";
					string itemUseCount = "0";

					if( ti.type == TileInfo.eType.Monster )
					{
						TileEnemyInfo tei = ti.objectInfo as TileEnemyInfo;
						floorMonsterID = tei.status.floorMonsterID;
					}
					else if( ti.type == TileInfo.eType.Item )
					{
						// An Item tile whose objectInfo is not a TileItemInfo keeps the default
						// goldID and itemUseCount instead of failing.
						TileItemInfo tii = ti.objectInfo as TileItemInfo;
						if( tii != null )
						{
							// goldID stays "-1" unless the item's master gold value is above zero,
							// so a zero or negative gold value saves as "-1".
							if( tii.itemParam.master.gold > 0 )	goldID = tii.itemParam.master.gold.ToString();
							itemUseCount = tii.useCount.ToString();
						}
					}
					else if( ti.type == TileInfo.eType.Trap )
					{
						// The trap view is looked up by floorTrapID. When no view is found,
						// isActiveStr keeps its default.
						TileTrapInfo tti = ti.objectInfo as TileTrapInfo;
						floorMonsterID = tti.floorTrapID;
						MapItemView mapTrapView = GameViewController.GetInstance().GetMapView().GetMapTrapView(floorMonsterID);
						// Non-trap tiles, and traps without a view, keep the literal "true". A
						// trap with a view gets bool.ToString output instead: "True" while its
						// animation is Blink, otherwise the inverse of GetActive, so a view
						// reporting active saves "False".
						if( mapTrapView != null )
							isActiveStr = mapTrapView.GetCurrentAnim() == MapItemView.eAnim.Blink ? true.ToString() : (!mapTrapView.GetActive()).ToString();
					}

					// Pipe settings are read from any tile that has a pipeObject, whatever the
					// tile's type.
					if( ti.pipeObject != null )
					{
						// パイプオブジェクトが設置されていたら、設定情報を取得
						pipeObjectDir = ti.pipeObject.direction;
						pipeObjectMonsterGroupID = ti.pipeObject.monsterGroupID;
						pipeObjectRate = ti.pipeObject.rate.ToString();
					}

					// Each tile is one record of 27 pipe-separated fields, always in this order:
					// w, h, then tile data, ending with goldID and itemUseCount. A reader that
					// splits on "|" depends on this order and count, so new fields belong at the
					// end. Records are joined by "," with a trailing comma, e.g. a 2x3 map yields
					// 6 records and 6 commas.
					text += string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}|{13}|{14}|{15}|{16}|{17}|{18}|{19}|{20}|{21}|{22}|{23}|{24}|{25}|{26}",
					                      w.ToString(), h.ToString(),
					                      typeStr, topStr, bottomStr, leftStr, rightStr, objectIDStr, floorMonsterID, isActiveStr, designIDStr,
					                      subType, pipeObjectDir, pipeObjectMonsterGroupID, pipeObjectRate, subDesignID,
					                      subTypeGroupID, bigMonsterID, drawIndexXStr, drawIndexYStr, topDesignStr, bottomDesignStr, leftDesignStr, rightDesignStr,
					                      isDeployRandomItemStr,
					                      goldID, itemUseCount);
					text += ",";
				}
			}
			// floorMapData is always written. For a map with no rows or no columns its value is an
			// empty string.
			dungeonParams.Add("floorMapData", text);
		}

		// DesignDataが存在する場合に生成する
		if( this.floorDesignSaveData != null )
		{
			// Each design field is prefixed "floorDesignSaveData_"; the name strings are only
			// written when non-empty, the flags and numbers always.
			if( !string.IsNullOrEmpty(this.floorDesignSaveData.bgName) ) dungeonParams.Add("floorDesignSaveData_BGName", this.floorDesignSaveData.bgName);
			dungeonParams.Add("floorDesignSaveData_IsClippingStartDoor", this.floorDesignSaveData.isClippingStartDoor.ToString());
			dungeonParams.Add("floorDesignSaveData_IsClippingGoalDoor", this.floorDesignSaveData.isClippingGoalDoor.ToString());
			dungeonParams.Add("floorDesignSaveData_IsActiveStartDoor", this.floorDesignSaveData.isActiveStartDoor.ToString());
			dungeonParams.Add("floorDesignSaveData_IsActiveGoalDoor", this.floorDesignSaveData.isActiveGoalDoor.ToString());
			dungeonParams.Add("floorDesignSaveData_IsActiveMapObject", this.floorDesignSaveData.isActiveMapObject.ToString());
			dungeonParams.Add("floorDesignSaveData_IsActiveMapSpecialObject", this.floorDesignSaveData.isActiveMapSpecialObject.ToString());
			dungeonParams.Add("floorDesignSaveData_IsActiveFloorPanel", this.floorDesignSaveData.isActiveFloorPanel.ToString());
			dungeonParams.Add("floorDesignSaveData_IsActiveStartDoorObject", this.floorDesignSaveData.isActiveStartDoorObject.ToString());
			dungeonParams.Add("floorDesignSaveData_IsResetClipping", this.floorDesignSaveData.isResetClipping.ToString());
			if( !string.IsNullOrEmpty(this.floorDesignSaveData.effectPrefabName) ) dungeonParams.Add("floorDesignSaveData_EffectPrefabName", this.floorDesignSaveData.effectPrefabName);
			if( !string.IsNullOrEmpty(this.floorDesignSaveData.effectAnimName) ) dungeonParams.Add("floorDesignSaveData_EffectAnimName", this.floorDesignSaveData.effectAnimName);
			dungeonParams.Add("floorDesignSaveData_EffectAddRenderQueue", this.floorDesignSaveData.effectAddRenderQueue.ToString());
			dungeonParams.Add("floorDesignSaveData_BgPosY", this.floorDesignSaveData.bgPosY.ToString());
		}

		// The dungeon wall state and the player's level, experience, bonus and special-power
		// values are written on every save.
		dungeonParams.Add("isActiveDungeonWall"		, this._isActiveDungeonWall.ToString());
		dungeonParams.Add("dungeonWallIndex"		, this._dungeonWallIndex.ToString());

		dungeonParams.Add("level"					, player.status.level.ToString());
		dungeonParams.Add("exp"						, player.status.exp.ToString());
		dungeonParams.Add("bonusPoint"				, player.status.bonusPoint.ToString());
		dungeonParams.Add("specialPowerLevel"		, player.status.specialPowerLevel.ToString());
		dungeonParams.Add("specialPowerTime"		, player.status.specialPowerTime.ToString());
		// acquiredPlayerExp is read from GameState, not from player.status.
		dungeonParams.Add("acquiredPlayerExp"		, this.acquiredPlayerExp.ToString());

		// 復活した場合の追加要素
		if( isResurrection )
		{
			// These keys exist only in saves written with isResurrection set. isContinue is
			// therefore never stored on an ordinary save, even when it is passed as true.
			dungeonParams.Add("currentPlayerDragColum", this._currentPlayerDragColum.ToString());
			if( !string.IsNullOrEmpty(this._resurrectSubStateName) ) dungeonParams.Add("resurrectSubStateName", this._resurrectSubStateName);
			dungeonParams.Add("isContinue", isContinue.ToString());
		}

		// -------------------------------------------
		// プレイヤー情報
		// -------------------------------------------
		dungeonParams.Add("playerCurrentHP"			, player.status.currentHP.ToString());
		dungeonParams.Add("playerSkillCounter"		, player.status.skillCounter.ToString());
		if( player.status.GetPhaseChangeCount() > 0 )
		{
			string text = string.Empty;
			// Each phase-change info produces one record followed by ",", e.g. two active phase
			// changes give "rec1,rec2,".
			BasePhaseChangeInfo[] infos = player.status.GetPhaseChangeInfoArray();
			foreach(BasePhaseChangeInfo phaseChangeInfo in infos)
			{
				// Player phase-change records have 13 fields ending actualItemID, effect, anim;
				// monster records below have 12 and no actualItemID, so the two need separate
				// parsing. Empty strings are saved as "None".
				string phaseChange = phaseChangeInfo.master.phaseChange.ToString();
				string currentRemainingTurn = phaseChangeInfo.currentRemainingTurn.ToString();
				string skillID = string.IsNullOrEmpty(phaseChangeInfo.skillID) ? "None" : phaseChangeInfo.skillID;
				string value = phaseChangeInfo.master.value.ToString();
				string valueBlur = phaseChangeInfo.master.valueBlur.ToString();
				string valuePar = phaseChangeInfo.master.valuePar.ToString();
				string effectName = string.IsNullOrEmpty(phaseChangeInfo.master.effectPrefName) ? "None" : phaseChangeInfo.master.effectPrefName;
				string anim = string.IsNullOrEmpty(phaseChangeInfo.master.effectAnimName) ? "None" : phaseChangeInfo.master.effectAnimName;
				string buffStatus = "None";
				// A null buff block is saved as the word "None" instead of eight "_"-joined
				// numbers, so a reader has to check for "None" before splitting on "_".
				if( phaseChangeInfo.master.buffStatus != null )
				{
					BaseStatusInfo s = phaseChangeInfo.master.buffStatus;
					// Buff stats are joined with "_" so the whole block stays one "|" field:
					// hp_atk_def_speed_accuracy_luck_guard_magic.
					buffStatus = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", s.hp, s.atk, s.def, s.speed, s.accuracy, s.luck, s.guard, s.magic);
				}
				string buffStatusPar = "None";
				if( phaseChangeInfo.master.buffStatusPar != null )
				{
					BaseStatusInfo s = phaseChangeInfo.master.buffStatusPar;
					buffStatusPar = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", s.hp, s.atk, s.def, s.speed, s.accuracy, s.luck, s.guard, s.magic);
				}
				string probability = phaseChangeInfo.master.probability.ToString();
				string isPermanence = phaseChangeInfo.master.isPermanence.ToString();
				string actualItemID = string.IsNullOrEmpty(phaseChangeInfo.actualItemID) ? "None" : phaseChangeInfo.actualItemID;

				// Remaining turn, skillID and actualItemID come from the live info object; every
				// other field comes from its master data.
				text += string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}", phaseChange, currentRemainingTurn, skillID, value, valueBlur, valuePar, buffStatus, buffStatusPar, probability, isPermanence, actualItemID, effectName, anim);
				text += ",";
			}
			dungeonParams.Add("playerPhaseChangesInfo", text);
		}
		// Only the id of the metamorphosis target is saved, not the whole master record.
		if( player.status.metamorphosisMonsterData != null )
		{
			dungeonParams.Add("playerMetamorphosisMonsterID", player.status.metamorphosisMonsterData.id);
		}
		// The idle animation and the darkness overlay name are read from the player view rather
		// than from status, so GameViewController must have a player view when this runs.
		dungeonParams.Add("playerIdleAnimName", GameViewController.GetInstance().GetPlayerView().GetDefaultAnimation().ToString());
		if( !string.IsNullOrEmpty(GameViewController.GetInstance().GetPlayerView().GetSSDarknessOverlayPartsName()) )
		{
			dungeonParams.Add("playerSSDarknessOverlayPartsName", GameViewController.GetInstance().GetPlayerView().GetSSDarknessOverlayPartsName());
		}
		// Invalid phase changes are saved as enum names joined by "|".
		List<PhaseChangeMasterData.ePhaseChange> playerInvalidPhaseChanges = player.status.GetAttachInvalidPhaseChanges();
		if( playerInvalidPhaseChanges != null && playerInvalidPhaseChanges.Count > 0 )
		{
			string text = string.Empty;
			for(int i=0; i<playerInvalidPhaseChanges.Count; i++)
			{
				if( i > 0 ) text += "|";
				text += playerInvalidPhaseChanges[i].ToString();
			}
			dungeonParams.Add("playerAttachInvalidPhaseChanges", text);
		}
		// Each skill bonus is written as name_param, so a bonus "atk" with a param of 3 gives
		// "atk_3". Bonuses are joined by "|".
		string[] playerSkillBonuss = player.status.GetSkillBonus();
		if( playerSkillBonuss != null && playerSkillBonuss.Length > 0 )
		{
			string text = string.Empty;
			for(int i=0; i<playerSkillBonuss.Length; i++)
			{
				string bonus = string.Format("{0}_{1}", playerSkillBonuss[i], player.status.GetSkillBonusParam(playerSkillBonuss[i]));
				if( i > 0 ) text += "|";
				text += bonus;
			}
			dungeonParams.Add("playerSkillBonus", text);
		}
		if( !string.IsNullOrEmpty(player.status.stopActionLoopSEKey) )
		{
			dungeonParams.Add("playerStopActionLoopSEKey", player.status.stopActionLoopSEKey);
		}
		// The element arrays and the attack tag arrays from here on all follow one rule: skipped
		// when null or empty, otherwise joined by "|" in array order.
		if( player.status.weakElements != null && player.status.weakElements.Length > 0 )
		{
			string text = string.Empty;
			for(int i=0; i<player.status.weakElements.Length; i++)
			{
				if( i > 0 ) text += "|";
				text += player.status.weakElements[i];
			}
			dungeonParams.Add("playerWeakElements", text);
		}
		if( player.status.halfElements != null && player.status.halfElements.Length > 0 )
		{
			string text = string.Empty;
			for(int i=0; i<player.status.halfElements.Length; i++)
			{
				if( i > 0 ) text += "|";
				text += player.status.halfElements[i];
			}
			dungeonParams.Add("playerHalfElements", text);
		}
		if( player.status.invalidElements != null && player.status.invalidElements.Length > 0 )
		{
			string text = string.Empty;
			for(int i=0; i<player.status.invalidElements.Length; i++)
			{
				if( i > 0 ) text += "|";
				text += player.status.invalidElements[i];
			}
			dungeonParams.Add("playerInvalidElements", text);
		}
		if( player.status.normalAttackTag != null && player.status.normalAttackTag.Length > 0 )
		{
			string text = string.Empty;
			for(int i=0; i<player.status.normalAttackTag.Length; i++)
			{
				if( i > 0 ) text += "|";
				text += player.status.normalAttackTag[i];
			}
			dungeonParams.Add("playerNormalAttackTag", text);
		}
		if( player.status.normalAttackElements != null && player.status.normalAttackElements.Length > 0 )
		{
			string text = string.Empty;
			for(int i=0; i<player.status.normalAttackElements.Length; i++)
			{
				if( i > 0 ) text += "|";
				text += player.status.normalAttackElements[i];
			}
			dungeonParams.Add("playerNormalAttackElements", text);
		}
		// The countdown name and its remaining notice count are saved as a pair, and only when a
		// countdown action name is set. Without a name, the count is not saved either.
		if( !string.IsNullOrEmpty(player.status.countdownActionName) )
		{
			dungeonParams.Add("playerCountdownActionName", player.status.countdownActionName);
			dungeonParams.Add("playerRemainActionNoticeCount", player.status.remainActionNoticeCount.ToString());
		}
		dungeonParams.Add("playerSpecialPowerCriticalRequest", player.status.specialPowerCriticalRequest.ToString());

		// 復活計算
		dungeonParams.Add("playerResuscitationHP", player.status.resuscitationHP.ToString());
		// HP, rate and count are always written; the resuscitation text is written only when it is
		// non-empty.
		dungeonParams.Add("playerResuscitationRate", player.status.resuscitationRate.ToString());
		if( !string.IsNullOrEmpty(player.status.resuscitationText) ) dungeonParams.Add("playerResuscitationText", player.status.resuscitationText);
		dungeonParams.Add("playerResuscitationCount", player.status.resuscitationCount.ToString());

		Dictionary<string, string> playerUniqueDataDictionary = player.status.GetUniqueDataDictionary();
		// Unique data is written as key_value joined by "|"; no null check is made, so
		// GetUniqueDataDictionary is expected to always return a dictionary.
		if( playerUniqueDataDictionary.Count > 0 )
		{
			// For example, entries a→1 and b→x give "a_1|b_x", in dictionary enumeration order.
			string text = string.Empty;
			int keyIndex = 0;

			foreach( string key in playerUniqueDataDictionary.Keys )
			{
				if( keyIndex > 0 ) text += "|";
				text = text + key + "_" + playerUniqueDataDictionary[key];
				keyIndex++;
			}

			dungeonParams.Add("playerUniqueDataDictionary", text);
		}

		// battleInfo is dereferenced without a check, so player.status must carry one.
		Dictionary<string, int> playerSkillHistory = player.status.battleInfo.GetSkillHistoryList();
		if( playerSkillHistory != null && playerSkillHistory.Count > 0 )
		{
			string text = string.Empty;
			int keyIndex = 0;
			foreach( string skillID in playerSkillHistory.Keys )
			{
				if( keyIndex > 0 ) text += "|";
				// Skill history is skillID*count joined by "|", e.g. "s1*2|s5*1", the reverse of
				// the separators used in most lists here.
				text = text + skillID + "*" + playerSkillHistory[skillID].ToString();
				keyIndex++;
			}
			dungeonParams.Add("playerBattleInfoSkillHistory", text);
		}
	
		// -------------------------------------------
		// モンスター情報
		// -------------------------------------------
		if( currentMonsterStatusArray != null )
		{
			// This loop applies no filter of its own. Every entry in currentMonsterStatusArray at
			// this point gets the per-monster keys below, each suffixed with its floorMonsterID.
			foreach(var status in currentMonsterStatusArray)
			{
				// Every monster key is suffixed with floorMonsterID, so two statuses sharing an ID
				// would make Add throw.
				dungeonParams.Add("monsterCurentHP_" + status.floorMonsterID, status.currentHP.ToString());

				// HP and the skill counter are written unconditionally, so these two keys exist
				// for every saved monster.
				dungeonParams.Add("monsterSkillCounter_" + status.floorMonsterID, status.skillCounter.ToString());
				// Monster records use the player's layout minus actualItemID, so counting from 0,
				// effectName is field 10 and anim is field 11 here, one position earlier than in
				// the player's records.
				if( status.GetPhaseChangeCount() > 0 )
				{
					string text = string.Empty;
					BasePhaseChangeInfo[] infos = status.GetPhaseChangeInfoArray();
					foreach(BasePhaseChangeInfo phaseChangeInfo in infos)
					{
						string phaseChange = phaseChangeInfo.master.phaseChange.ToString();
						string currentRemainingTurn = phaseChangeInfo.currentRemainingTurn.ToString();
						string skillID = string.IsNullOrEmpty(phaseChangeInfo.skillID) ? "None" : phaseChangeInfo.skillID;
						string value = phaseChangeInfo.master.value.ToString();
						string valueBlur = phaseChangeInfo.master.valueBlur.ToString();
						string valuePar = phaseChangeInfo.master.valuePar.ToString();
						string effectName = string.IsNullOrEmpty(phaseChangeInfo.master.effectPrefName) ? "None" : phaseChangeInfo.master.effectPrefName;
						string anim = string.IsNullOrEmpty(phaseChangeInfo.master.effectAnimName) ? "None" : phaseChangeInfo.master.effectAnimName;
						string buffStatus = "None";
						if( phaseChangeInfo.master.buffStatus != null )
						{
							BaseStatusInfo s = phaseChangeInfo.master.buffStatus;
							buffStatus = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", s.hp, s.atk, s.def, s.speed, s.accuracy, s.luck, s.guard, s.magic);
						}
						string buffStatusPar = "None";
						if( phaseChangeInfo.master.buffStatusPar != null )
						{
							BaseStatusInfo s = phaseChangeInfo.master.buffStatusPar;
							buffStatusPar = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", s.hp, s.atk, s.def, s.speed, s.accuracy, s.luck, s.guard, s.magic);
						}
						string probability = phaseChangeInfo.master.probability.ToString();
						string isPermanence = phaseChangeInfo.master.isPermanence.ToString();
						
						text += string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}", phaseChange, currentRemainingTurn, skillID, value, valueBlur, valuePar, buffStatus, buffStatusPar, probability, isPermanence, effectName, anim);
						text += ",";
					}
					dungeonParams.Add("monsterPhaseChangesInfo_" + status.floorMonsterID, text);
				}
				if( status.metamorphosisMonsterData != null )
				{
					dungeonParams.Add("monsterMetamorphosisMonsterID_" + status.floorMonsterID, status.metamorphosisMonsterData.id);
				}
				// The monster view is looked up by floorMonsterID. When no view is found, both the
				// idle animation key and the overlay key are skipped for that monster.
				MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
				if( monsterView != null )
				{
					dungeonParams.Add("monsterIdleAnimName_" + status.floorMonsterID, monsterView.GetIdleAnimation().ToString());
					if(!string.IsNullOrEmpty(monsterView.GetSSDarknessOverlayPartsName()))
					{
						dungeonParams.Add("monsterSSDarknessOverlayPartsName_" + status.floorMonsterID, monsterView.GetSSDarknessOverlayPartsName().ToString());
					}
				}
				List<PhaseChangeMasterData.ePhaseChange> invalidPhaseChanges = status.GetAttachInvalidPhaseChanges();
				if( invalidPhaseChanges != null && invalidPhaseChanges.Count > 0 )
				{
					string text = string.Empty;
					for(int i=0; i<invalidPhaseChanges.Count; i++)
					{
						if( i > 0 ) text += "|";
						text += invalidPhaseChanges[i].ToString();
					}
					dungeonParams.Add("monsterAttachInvalidPhaseChanges_" + status.floorMonsterID, text);
				}
				// Skill bonuses use the same name_param layout as the player's, joined by "|".
				string[] skillBonuss = status.GetSkillBonus();
				if( skillBonuss != null && skillBonuss.Length > 0 )
				{
					string text = string.Empty;
					for(int i=0; i<skillBonuss.Length; i++)
					{
						string bonus = string.Format("{0}_{1}", skillBonuss[i], status.GetSkillBonusParam(skillBonuss[i]));
						if( i > 0 ) text += "|";
						text += bonus;
					}
					dungeonParams.Add("monsterSkillBonus_" + status.floorMonsterID, text);
				}

				// monsterIsAppear is written for every monster.
				dungeonParams.Add("monsterIsAppear_" + status.floorMonsterID, status.isAppear.ToString());
				
				if( !string.IsNullOrEmpty(status.stopActionLoopSEKey) )
				{
					dungeonParams.Add("monsterStopActionLoopSEKey_" + status.floorMonsterID, status.stopActionLoopSEKey);
				}
				if( status.weakElements != null && status.weakElements.Length > 0 )
				{
					string text = string.Empty;
					for(int i=0; i<status.weakElements.Length; i++)
					{
						if( i > 0 ) text += "|";
						text += status.weakElements[i];
					}
					dungeonParams.Add("monsterWeakElements_" + status.floorMonsterID, text);
				}
				if( status.halfElements != null && status.halfElements.Length > 0 )
				{
					string text = string.Empty;
					for(int i=0; i<status.halfElements.Length; i++)
					{
						if( i > 0 ) text += "|";
						text += status.halfElements[i];
					}
					dungeonParams.Add("monsterHalfElements_" + status.floorMonsterID, text);
				}
				if( status.invalidElements != null && status.invalidElements.Length > 0 )
				{
					string text = string.Empty;
					for(int i=0; i<status.invalidElements.Length; i++)
					{
						if( i > 0 ) text += "|";
						text += status.invalidElements[i];
					}
					dungeonParams.Add("monsterInvalidElements_" + status.floorMonsterID, text);
				}
				if( status.normalAttackTag != null && status.normalAttackTag.Length > 0 )
				{
					string text = string.Empty;
					for(int i=0; i<status.normalAttackTag.Length; i++)
					{
						if( i > 0 ) text += "|";
						text += status.normalAttackTag[i];
					}
					dungeonParams.Add("monsterNormalAttackTag_" + status.floorMonsterID, text);
				}
				if( status.normalAttackElements != null && status.normalAttackElements.Length > 0 )
				{
					string text = string.Empty;
					for(int i=0; i<status.normalAttackElements.Length; i++)
					{
						if( i > 0 ) text += "|";
						text += status.normalAttackElements[i];
					}
					dungeonParams.Add("monsterNormalAttackElements_" + status.floorMonsterID, text);
				}
				
				if( !string.IsNullOrEmpty(status.countdownActionName) )
				{
					dungeonParams.Add("monsterCountdownActionName_" + status.floorMonsterID, status.countdownActionName);
					dungeonParams.Add("monsterRemainActionNoticeCount_" + status.floorMonsterID, status.remainActionNoticeCount.ToString());
				}

				// boss抽選フラグ、小物に持たせても無駄データになるけど。
				if( status.type == MonsterMasterData.eType.Boss )
				{
					// This key is written only for bosses, so for any other monster type it is
					// absent rather than holding false flags.
					string text = string.Empty;
					// Only boss drop lottery values 0 to 3 are written, as name_flag pairs; the
					// loop bound has to match the number of eBossDropLottery values that need
					// saving.
					for(int i = 0; i < 4; i++)
					{
						if( i > 0 ) text += "|";
						GameEnemyStatus.eBossDropLottery bdl = (GameEnemyStatus.eBossDropLottery)i;
						text += bdl.ToString() + "_" + status.GetBossDropLotteryAlreadyFlag(bdl).ToString();
					}
					dungeonParams.Add("monsterBossDropLotteryAlreadyFlagDictionary_" + status.floorMonsterID, text);
				}
				// Scale, level and boss drop reference level are written for every monster,
				// whatever its type.
				dungeonParams.Add("monsterSSObjectScale_" + status.floorMonsterID, status.ssObjectScale.ToString());
				
				// 元々レベル持たせてなかった、一応最初から突っ込んどく
				dungeonParams.Add("monsterMonsterLevel_" + status.floorMonsterID, status.monsterLevel.ToString());
				dungeonParams.Add("monsterBossDropReferenceLevel_" + status.floorMonsterID, status.bossDropReferenceLevel.ToString());

				// dropInfo and specialDropInfo share the same five-field layout and are written
				// under separate keys. Each is omitted when it is null.
				if(status.dropInfo != null)
				{
					// Drop info is dropType|dropValue|dropGold|useCount|treasureContentsSeed.
					string dropInfoStr = string.Format("{0}|{1}|{2}|{3}|{4}", status.dropInfo.dropType, status.dropInfo.dropValue, status.dropInfo.dropGold, status.dropInfo.useCount, status.dropInfo.treasureContentsSeed);
					dungeonParams.Add("monsterDropInfo_" + status.floorMonsterID, dropInfoStr);
				}
				if(status.specialDropInfo != null)
				{
					string specialDropInfoStr = string.Format("{0}|{1}|{2}|{3}|{4}", status.specialDropInfo.dropType, status.specialDropInfo.dropValue, status.specialDropInfo.dropGold, status.specialDropInfo.useCount, status.specialDropInfo.treasureContentsSeed);
					dungeonParams.Add("monsterSpecialDropInfo_" + status.floorMonsterID, specialDropInfoStr);
				}

				// 復活計算
				dungeonParams.Add("monsterResuscitationHP_" + status.floorMonsterID, status.resuscitationHP.ToString());
				dungeonParams.Add("monsterResuscitationRate_" + status.floorMonsterID, status.resuscitationRate.ToString());
				// These resuscitation keys mirror the player's: HP, rate and count always, text
				// only when set.
				if( !string.IsNullOrEmpty(status.resuscitationText) ) dungeonParams.Add("monsterResuscitationText_" + status.floorMonsterID, status.resuscitationText);
				dungeonParams.Add("monsterResuscitationCount_" + status.floorMonsterID, status.resuscitationCount.ToString());

				// Uses the same key_value layout as the player's unique data, and likewise has no
				// null check on the dictionary.
				Dictionary<string, string> uniqueDataDictionary = status.GetUniqueDataDictionary();
				if( uniqueDataDictionary.Count > 0 )
				{
					string text = string.Empty;
					int keyIndex = 0;

					foreach( string key in uniqueDataDictionary.Keys )
					{
						if( keyIndex > 0 ) text += "|";
						text = text + key + "_" + uniqueDataDictionary[key];
						keyIndex++;
					}

					dungeonParams.Add("monsterUniqueDataDictionary_" + status.floorMonsterID, text);
				}

				// Skill history uses the player's skillID*count format, joined by "|".
				Dictionary<string, int> skillHistory = status.battleInfo.GetSkillHistoryList();
				if( skillHistory != null && skillHistory.Count > 0 )
				{
					string text = string.Empty;
					int keyIndex = 0;
					foreach( string skillID in skillHistory.Keys )
					{
						if( keyIndex > 0 ) text += "|";
						text = text + skillID + "*" + skillHistory[skillID].ToString();
						keyIndex++;
					}
					dungeonParams.Add("monsterBattleInfoSkillHistory_" + status.floorMonsterID, text);
				}

				// ランダムスペルのボス超激レアドロップ情報
				if( status.luckySpellBossDropItemInfoList != null && status.luckySpellBossDropItemInfoList.Count > 0 )
				{
					// Lucky-spell drop entries are contentsID|probability joined by "*", e.g.
					// "c1|10*c2|5".
					string text = string.Empty;
					int keyIndex = 0;
					foreach( BossBattleDropInfo bossBattleDropInfo in status.luckySpellBossDropItemInfoList )
					{
						if( keyIndex > 0 ) text += "*";
						text = text + bossBattleDropInfo.contentsID + "|" + bossBattleDropInfo.probability.ToString();
						keyIndex++;
					}
					dungeonParams.Add("monsterLuckySpellBossDropItemInfoList_" + status.floorMonsterID, text);
				}
				// These three flags close the per-monster block and are written for every monster.
				dungeonParams.Add("monsterIsForceBossDropItem_" + status.floorMonsterID, status.isForceBossDropItem.ToString());
				dungeonParams.Add("monsterIsEnableCountdown_" + status.floorMonsterID, status.isEnableCountdown.ToString());
				dungeonParams.Add("monsterIsLuckySpellMode_" + status.floorMonsterID, status.isLuckySpellMode.ToString());
			}
		}

		// The dungeon data is assigned first, then the item, guide and defeated-monster histories
		// are updated and the inventory is saved.
		SaveDataManager.GetInstance().Dungeon = dungeonParams;
		ItemHistorySaveDataManager.UpdateHistory(player.GetUseItemHistoryDictionary());
		DungeonGuideHistorySaveDataManager.UpdateHistory(player.GetGuideHistoryList());
		// The defeated-monster history is not written here directly; the request is passed to the
		// player.
		player.UpdateBeatMonsterHistorySaveDataRequest();
		player.SaveInventoryItem();
	}
}
