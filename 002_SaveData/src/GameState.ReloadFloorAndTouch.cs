/*
 * Rebuilds the current floor's map and views, keeps the status window in sync with the player,
 * turns tile, door, monster and item touches into state-machine events, and runs the chained
 * level-up sequence. ReloadFloor collects monsters marked for takeover from currentMapData, loads
 * a new map, moves those enemy infos onto matching monster tiles, clears the old views, then swaps
 * currentMapData and calls LoadFloor. The touch handlers read row and column from the names of the
 * tile's parent objects, store the selection or touch-item fields, and then call CallEvent.
 * Level-up runs UpdatePlayerLevel, PlayLevelUp, OnFinishedPlayLevelUp, ShowLevelUpDialog and
 * ChangeNextState in that order, looping once per levelUpInfoArray entry through the shared
 * levelupIndex, _acquiredPlayerExp and updateLevelCallback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

// ゲームのメイン状態
public partial class GameState : StateMachine
{
	/////////////////////////////////////////////////
	///<summary>フロアをロードする</summary>
	///<param name="floorID">読み込むフロアID</param>
	///<param name="monsterMax">フロアに配置する最大モンスター数</param>
	///<param name="goldMax">フロアに配置する最大ゴールド数</param>
	///<param name="shuffleRequest"> 宝箱のシャッフルAIの実行リクエストを送る </param>
	public void ReloadFloor(string floorID, string monsterGroupID, int monsterMax, int goldMax, float time, bool shuffleRequest, bool forceChargePlayer = false)
	{
		// Both the per-floor default time and the running countdown are set to the requested time
		// before any map work is done.
		_floorDefaultTimeCount = time;
		_timeCount = time;

		// Enemy infos whose status has isTakeoverStatus are kept here from the outgoing map so the
		// same objects, with their live status, can be placed on the new map.
		List<TileEnemyInfo> takeoverStatusList = new List<TileEnemyInfo>();
		// Starts at 1 and is overwritten by each takeover boss found in row-major order, so the
		// last such boss decides the level passed to LoadFloor.
		int bossLevel = 1;
		int rowMax = currentMapData.GetLength(0);
		int columMax = currentMapData.GetLength(1);
		for (int row = 0; row < rowMax; row++)
		{
			for (int col = 0; col < columMax; col++)
			{
				if (currentMapData[row, col].type == TileInfo.eType.Monster)
				{
					TileEnemyInfo tileEnemyInfo = currentMapData[row, col].objectInfo as TileEnemyInfo;

					GameEnemyStatus status = tileEnemyInfo.status;
					// Monsters without a status, or not flagged for takeover, are not carried
					// over.
					if (status == null || !status.isTakeoverStatus){
						continue;
					}
					takeoverStatusList.Add(tileEnemyInfo);
					// ボスのレベルを保存
					if (status.type == MonsterMasterData.eType.Boss)
					{
						bossLevel = status.monsterLevel;
					}
				}
			}
		}

		// 現在のダンジョンとフロアを読み込み
		string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
		int dungeonLevel = GetInstance().dungeonLevel;
		// The callback adds each floor ID the loader reads to the player's read-floor list, and
		// the current list is passed in as well. The loops below index the returned array with the
		// old map's rowMax and columMax, so the new map must be at least that large.
		TileInfo[,] tileInfoArray = MapLoader.GetInstance().LoadMapData(dungeonID, player.GetCurrentFloor(), MapLoader.eFloorType.Normal, player.specialFloorID, (string readFloorID) => {
			player.UpdateReadFloorIDs(readFloorID);
		}, player.GetReadFloorIDs(), floorID, monsterGroupID, monsterMax, goldMax, shuffleRequest, false, false, null, null, GetCurrentRewardTreasureBoxTableInfo(), dungeonLevel);
		// For every takeover monster tile in the new map, a stored info with the same monsterID
		// replaces the freshly generated one. Matching is by monsterID alone, so if several stored
		// entries match, each is assigned in turn and the last one stays on the tile.
		if (takeoverStatusList.Count > 0)
		{
			for (int row = 0; row < rowMax; row++)
			{
				for (int col = 0; col < columMax; col++)
				{
					if (tileInfoArray[row, col].type == TileInfo.eType.Monster){
						TileEnemyInfo tileEnemyInfo = tileInfoArray[row, col].objectInfo as TileEnemyInfo;
						GameEnemyStatus status = tileEnemyInfo.status;
						if (status == null || !status.isTakeoverStatus) {
							continue;
						}
						foreach (TileEnemyInfo stockTileEnemyInfo in takeoverStatusList) {
							if(stockTileEnemyInfo.status.monsterID == status.monsterID){
								tileInfoArray[row, col].objectInfo = stockTileEnemyInfo;
								
								GameEnemyStatus monsterStatus = stockTileEnemyInfo.status;
								// The index is a Vector2 with x as column and y as row, which is
								// why y is passed as the row. The lookup uses the old position, so
								// it has to run before SetCurrentIndex moves the status.
								Vector2 index = monsterStatus.GetCurrentIndex();
								MapObjectInfo info = GameViewController.GetInstance().GetMapView().GetMapMonsterInfo((int)index.y, (int)index.x);
								if(info != null){
									info.row = row;
									info.col = col;
								}
								// From here on the status reports the new tile, which the view
								// lookup below and later code use.
								monsterStatus.SetCurrentIndex(row, col);

								// MonsterView
								MonsterView mv = GameViewController.GetInstance().GetMapView().GetMonsterView(monsterStatus.floorMonsterID);
								// The existing monster view is reused and moved to the new tile's
								// root position instead of being recreated.
								if (mv != null) {
									Vector2 setPos = GameViewController.GetInstance().GetMapView().GetTileRootPosition(row, col);
									mv.SetPosition(setPos);

									// An HP bar is only created when the view has none, and it is
									// then sized from the monster's size and its combined scale.
									if (mv.GetHPBarView() == null){
										HPBarView hpBarView = GameViewController.GetInstance().GetGameUIView().AddMonsterHPBar(monsterStatus.floorMonsterID, monsterStatus.hpBarSize);
										mv.SetHPBarView(hpBarView,monsterStatus.type == MonsterMasterData.eType.Boss,monsterStatus.type != MonsterMasterData.eType.Boss || monsterStatus.monsterLevel <= 1);
										mv.SetHPInfo(monsterStatus.currentHP, monsterStatus.GetCurrentMaxHP(), monsterStatus.type == MonsterMasterData.eType.Boss);
										mv.GetHPBarView().UpdateHPBarHeight(monsterStatus.monsterSize, (monsterStatus.ssObjectScale * monsterStatus.scaleRate));
									}
								}
							}
						}
					}
				}
			}
		}



		// [300155] エフェクトを一度全部消す
		GameViewController.GetInstance().GetEffectParentView().RemoveAllEffect();



		// 特殊床ドアを全部削除
		GameViewController.GetInstance().GetMapView().RemoveAllSpecialDoorView();
		// Special, escape and skip doors have both their map view and their UI text removed. The
		// guerrilla and elevator doors below only have a map view to remove.
		GameViewController.GetInstance().GetGameUIView().RemoveSpecialDoorText();
		
		// 脱出ドアを全部削除
		GameViewController.GetInstance().GetMapView().RemoveEscapeDoorView();
		GameViewController.GetInstance().GetGameUIView().RemoveEscapeDoorText();

		// スキップドアを全部削除
		GameViewController.GetInstance().GetMapView().RemoveAllSkipDoorView();
		GameViewController.GetInstance().GetGameUIView().RemoveAllSkipDoorText();

		// ゲリラドアを全部削除
		GameViewController.GetInstance().GetMapView().RemoveGuerrillaDoorView();

		// エレベーターを全部削除
		GameViewController.GetInstance().GetMapView().RemoveElevatorDoorView();

		// 今までにいたモンスターをview から削除する
		for (int row = 0; row < rowMax; row++)
		{
			for (int col = 0; col < columMax; col++)
			{
				// currentMapData still holds the old map here. Only monsters without takeover have
				// their view, HP bar and time-count text removed, because takeover monsters keep
				// their views. Every monster with a status gets a loop-SE stop request, takeover
				// ones included.
				if (currentMapData[row, col].type == TileInfo.eType.Monster)
				{
					TileEnemyInfo tileEnemyInfo = currentMapData[row, col].objectInfo as TileEnemyInfo;

					// モンスターを削除
					GameEnemyStatus status = tileEnemyInfo.status;
					if (status != null && !status.isTakeoverStatus){
						GameViewController.GetInstance().GetMapView().RemoveMonster(status.floorMonsterID);
						GameViewController.GetInstance().GetGameUIView().RemoveMonsterHPBar(status.floorMonsterID);
						GameViewController.GetInstance().GetGameUIView().RemoveMonsterTimeCountText(status.floorMonsterID);
					}

					// ループSEを止める処理を撃つ
					if (status != null){
						StopLoopSERequest(status.floorMonsterID);
					}
				}
			}
		}

		// ドラッグインデックスを初期化
		_currentPlayerDragColum = 0;

		// The map is swapped only after the old monster views are cleared, and LoadFloor then
		// builds from the new data using the boss level found above.
		currentMapData = tileInfoArray;
		LoadFloor(false, true, false, bossLevel);

		// 闇範囲をデフォルトに戻す
		UpdateDarknessCircle(null, DEFAULT_DAMAGE_RANGE_RATE_4);

		// ドラッグ線をフェードアウトする
		_isForceDragLine = true;

		// プレイヤーを目的地まで強制的に進める
		_isForceChargePlayer = forceChargePlayer;
		// Builds a straight path from the player's tile to the goal: rows first, then columns, one
		// tile per step, without checking tile types. Example: start (x1,y3), goal (x4,y1) gives
		// (1,3),(1,2),(1,1),(2,1),(3,1),(4,1).
		if(_isForceChargePlayer){
			List<Vector2> forceDragArray = new List<Vector2>();

			Vector2 currentIndex = player.status.GetCurrentIndex();
			Vector2 goalIndex = GetGoalIndex();
			forceDragArray.Add(currentIndex);
			if(currentIndex != goalIndex){
				bool isLoop = true;
				Vector2 drag = currentIndex;
				while (isLoop) {
					// A zero step means no move was possible inside the grid, and that ends the
					// loop as well as reaching the goal does. Only real moves are added to the
					// path.
					Vector2 tempDrag = Vector2.zero;
					if (drag.y > goalIndex.y) {
						if (drag.y - 1f >= 0f) {
							tempDrag.y -= 1;
						}
					} else if (drag.y < goalIndex.y) {
						if (drag.y + 1f < rowMax) {
							tempDrag.y += 1;
						}
					} else if (drag.x > goalIndex.x) {
						if (drag.x - 1f >= 0f) {
							tempDrag.x -= 1;
						}
					}else if (drag.x < goalIndex.x) {
						if (drag.x + 1f < columMax) {
							tempDrag.x += 1;
						}
					}

					drag += tempDrag;

					if(tempDrag != Vector2.zero){
						forceDragArray.Add(drag);
					}

					if (tempDrag == Vector2.zero || drag == goalIndex) {
						isLoop = false;
					}
				}
			}
			// The path starts with the player's own tile. When the player already stands on the
			// goal it is the only entry.
			SetCurrentDragIndexArray(forceDragArray.ToArray());
		}

		// In lucky-spell mode every non-null monster status that is not a takeover gets its drop
		// info upgraded. Carried-over monsters are skipped.
		if (_isLuckySpellMode) {
			if(currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0){
				foreach(GameEnemyStatus status in currentMonsterStatusArray){
					if(status == null || status.isTakeoverStatus){
						continue;
					}
					UpgradeMonsterDropInfo(status);
				}
			}
		}
	}

	/////////////////////////////////////////////////
	///<summary>ランダムで配置するアイテムIDを取得</summary>
	private void DeployRandomItem()
	{
		// Drop settings come from the current dungeon's master data, and nothing is placed unless
		// both arrays are non-empty and the item count is positive.
		DungeonsMasterData dungeonMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();

		string[] dropItemIDArray = dungeonMasterData.floorDropItemIDs;
		int[] dropRateArray = dungeonMasterData.floorDropItemRates;
		int dropItemNum = dungeonMasterData.floorDropItemNum;

		if (dropItemIDArray != null && dropItemIDArray.Length > 0 && dropRateArray != null && dropRateArray.Length > 0 && 0 < dropItemNum) {
			// 配置できるタイルがあるか確認
			List<Vector2> settingTileList = new List<Vector2>();
			// A candidate tile is Normal, not Road, has no pipe object, allows random items and
			// has no boss in its eight neighbours. It is stored as Vector2(col, row).
			int rowMax = currentMapData.GetLength(0);
			int columMax = currentMapData.GetLength(1);
			for (int row = 0; row < rowMax; ++row) {
				for (int col = 0; col < columMax; ++col) {
					TileInfo info = currentMapData[row, col];
					if(info.type == TileInfo.eType.Normal && 
					   info.subType != TileInfo.eSubType.Road && 
					   info.pipeObject == null && 
					   info.isDeployRandomItem && 
					   !IsExistBossAroundTargetIndex(row, col))
					{
						settingTileList.Add(new Vector2(col, row));
					}
				}
			}
			if(settingTileList.Count > 0){
				// パラメータが普通なら配置を開始
				// 配置するアイテムを確保するため合計数を取得
				int rateSum = 0;
				// Only the first dropItemNum entries are used, so both arrays must have at least
				// that many elements.
				for(int i=0;i < dropItemNum; i++){
					rateSum += dropRateArray[i];
				}
				
				// 出現率に合わせて配置するアイテムのIDを配列に保存
				string[] pickupItemIDArray = new string[rateSum];
				// Each ID is repeated once per point of its rate, which turns Range into a
				// weighted draw. Example: IDs A,B with rates 3,1 give [A,A,A,B], and Range(0,4)
				// with its exclusive upper bound picks A three times in four.
				int pickupIndex = 0;
				for(int i=0;i < dropItemNum; i++){
					for(int j=0;j < dropRateArray[i]; j++){
						pickupItemIDArray[pickupIndex] = dropItemIDArray[i];
						pickupIndex++;
					}
				}
				
				// 配置するアイテムIDをランダムで取得
				string targetItemID = pickupItemIDArray[UnityEngine.Random.Range(0, rateSum)];
				// A null or empty entry drawn from the table falls back to the first configured
				// item ID.
				if(string.IsNullOrEmpty(targetItemID))
				{
					// idが該当しない場合テーブルの先頭のアイテムを利用
					targetItemID = dropItemIDArray[0];
				}
				if(!string.IsNullOrEmpty(targetItemID))
				{
					// タイルIDを取得
					int index = UnityEngine.Random.Range(0, settingTileList.Count);
					Vector2 tileIndex = settingTileList[index];
					// アイテムを配置
					CreateItem(targetItemID, (int)tileIndex.y, (int)tileIndex.x, true, false, -1, 0);
				}
			}
		}
	}

	/// <summary>
	/// Scans the 3x3 block around the tile, clipped to the map edges and excluding the tile itself,
	/// and returns true at the first boss found.
	/// </summary>
	private bool IsExistBossAroundTargetIndex(int row, int col){
		// 対象タイルの周囲にボスが存在するかチェックする
		int rowMax = currentMapData.GetLength(0);
		int columMax = currentMapData.GetLength(1);
		for (int r = row - 1; r <= row + 1; ++r) {
			for (int c = col - 1; c <= col + 1; ++c) {
				if(0 <= r && r < rowMax && 0 <= c && c < columMax)
				{
					// 自分自身を除外
					if(row != r || col != c)
					{
						TileInfo info2 = currentMapData[r, c];
						// タイルがモンスターならボスかどうか
						if(info2.type == TileInfo.eType.Monster)
						{
							TileEnemyInfo tileEnemyInfo = info2.objectInfo as TileEnemyInfo;
							if(tileEnemyInfo != null && tileEnemyInfo.status.type == MonsterMasterData.eType.Boss)
							{
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}

	/////////////////////////////////////////////////
	///<summary>ウィンドウバーを更新する</summary>
	public void UpdateWindowBarInfo()
	{
		GameStatusUIView gameStatusUI = GameViewController.GetInstance().GetGameUIView().GetGameStatusUIView();

		InGamePlayerStatusMaster inGamePlayerStatusMaster = InGamePlayerStatusMaster.GetInstance();
		// minExp is the threshold of the current level and maxExp that of the next level. At the
		// maximum level both use the top level's threshold, so for example level 5 of 10 uses
		// exp(5) and exp(6).
		int minExp = inGamePlayerStatusMaster.GetPlayerStatusWithLevel(player.status.level).exp;
		int maxExp = (player.status.level + 1 > inGamePlayerStatusMaster.GetMaxLevel()) ? inGamePlayerStatusMaster.GetPlayerStatusWithLevel(inGamePlayerStatusMaster.GetMaxLevel()).exp : inGamePlayerStatusMaster.GetPlayerStatusWithLevel(player.status.level + 1).exp;
		gameStatusUI.SetBarInfo(player.status.GetCurrentMaxHP(), minExp, maxExp);
	}

	/////////////////////////////////////////////////
	///<summary>ウィンドウのHPバーを更新する</summary>
	///<param name="barAnimation">バーを徐々に減らすアニメーションの有無</param>
	public void UpdateWindowHPBar(bool barAnimation)
	{
		GameStatusUIView gameStatusUI = GameViewController.GetInstance().GetGameUIView().GetGameStatusUIView();
		// Only the current HP is sent here; the bar's maximum comes from UpdateWindowBarInfo.
		gameStatusUI.UpdateHpBar(player.status.currentHP, barAnimation);
	}

	/////////////////////////////////////////////////
	///<summary>ウィンドウの経験値バーを更新する</summary>
	///<param name="barAnimation">バーを徐々に増やすアニメーションの有無</param>
	public void UpdateWindowExpBar(bool barAnimation)
	{
		// 取得予定の経験値を混ぜて更新
		UpdateWindowExpBar(player.status.exp + acquiredPlayerExp, barAnimation);
	}
	/// <summary>
	/// The parameterless overload adds acquiredPlayerExp to the stored exp, so the bar can show
	/// experience that has not been applied yet.
	/// </summary>
	public void UpdateWindowExpBar(int currentExp, bool barAnimation)
	{
		GameStatusUIView gameStatusUI = GameViewController.GetInstance().GetGameUIView().GetGameStatusUIView();
		gameStatusUI.UpdateExpBar(currentExp, barAnimation);
	}

	/////////////////////////////////////////////////
	///<summary>情報ウインドウの表示を全て更新する</summary>
	public void UpdateStatusUIWindow()
	{
		GameStatusUIView statusUI = GameViewController.GetInstance().GetGameUIView().GetGameStatusUIView();
		// Without a status view this logs an error and updates nothing.
		if (statusUI == null) {
			Debug.LogError("GameState UpdateStatusUIWindow statusUI is null");
			return;
		}
		// Only normal floors show a numbered floor against _maxFloor; other floor types show an
		// unknown-floor label.
		if (player.floorType == MapLoader.eFloorType.Normal) {
			statusUI.UpdateFloorLabel (player.GetCurrentFloor (), _maxFloor);
		} else {
			statusUI.UpdateFloorUnknownLabel ();
		}
		statusUI.UpdateGoldLabel (player.gold);
		statusUI.UpdateCurrentHPLabel (player.status.currentHP);
		statusUI.UpdateHPLabel (player.status.GetCurrentMaxHP ());
		statusUI.UpdateLevelLabel (player.status.level);
		UpdateWindowBarInfo ();
		UpdateWindowHPBar (false);
		UpdateWindowExpBar (false);
		// ダメージを受けて残死にわずかなら色を変える
		if (player.status.currentHP <= player.status.GetCurrentMaxHP () / 5) {
			statusUI.UpdateCurrentHPColor (new Color (1, 0, 0, 1));
		} else {
			statusUI.UpdateCurrentHPColor (new Color (1, 1, 1, 1));
		}
	}

	/////////////////////////////////////////////////
	///<summary>所持ゴールドが増えていくアニメーションを再生する</summary>
	///<param name="from">増やし始める所持ゴールド</param>
	///<param name="to">増やし終わりの所持ゴールド</param>
	///<param name="time">アニメーションにかかる時間</param>
	public void PlayUpdateGoldAnimation(int from, int to, float time)
	{
		StartCoroutine(ExecutePlayUpdateGoldAnimation(from, to, time));
	}
	/// <summary>
	/// Runs as a coroutine started by PlayUpdateGoldAnimation, so the caller continues while the
	/// label counts up.
	/// </summary>
	private IEnumerator ExecutePlayUpdateGoldAnimation(int from, int to, float time)
	{
		GameStatusUIView statusUI = GameViewController.GetInstance().GetGameUIView().GetGameStatusUIView();
		float currentTime = 0;
		while (currentTime < time) {
			currentTime = Mathf.Min(currentTime + Time.deltaTime, time);
			// The lerped value is truncated, for example 100 to 200 over 1 second shows 125 at
			// 0.25 seconds. The last line sets the exact target, and a time of zero or less skips
			// the loop entirely.
			int gold = (int)Mathf.Lerp(from, to, currentTime / time);
			statusUI.UpdateGoldLabel(gold);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		statusUI.UpdateGoldLabel(to);
	}

	/////////////////////////////////////////////////
	///<summary>ドラッグによる移動が開始された時に呼ばれる</summary>
	///<param name="sender">移動指示元のタイル</param>
	public void OnStartTouch(GameObject sender)
	{
		if (sender == null) {
			return;
		}
		// The tile hierarchy gives the row as the grandparent's name and the column as the
		// parent's name, and int.Parse throws when a name is not numeric.
		int row = int.Parse(sender.transform.parent.parent.gameObject.name);
		int col = int.Parse(sender.transform.parent.gameObject.name);
		currentSelectTileIndex = new Vector2(col, row);
		// Setting the last index to the start tile keeps OnTileHover from firing for the tile the
		// drag began on.
		lastSelectTileIndex = currentSelectTileIndex;
		
		// タッチ開始のイベントコールバック
		CallEvent (gameObject, "EvStartTouch");
		
		// ダイアログコントローラーにタッチ開始時間を記憶させる
		DialogController.GetInstance ().touchStartTime = Time.realtimeSinceStartup;
	}

	/////////////////////////////////////////////////
	///<summary>ドラッグ中にタイル上に乗った時に呼ばれる</summary>
	///<param name="sender">タイルのオブジェクト</param>
	///*再度Colliderの上に乗った時もなんども呼ばれるので注意
	public void OnTileHover(GameObject sender)
	{
		if (sender == null)
		{
			return;
		}
		int row = int.Parse(sender.transform.parent.parent.gameObject.name);
		int col = int.Parse(sender.transform.parent.gameObject.name);
		currentSelectTileIndex = new Vector2(col, row);


		// Collider re-entry calls this repeatedly, but EvTileHover is only raised when the tile
		// differs from the last one recorded.
		if (currentSelectTileIndex != lastSelectTileIndex)
		{
			// 現在記録している位置から動いた場合のみイベントコールバック
			CallEvent(gameObject, "EvTileHover");
		}
		
		lastSelectTileIndex = currentSelectTileIndex;
	}

	/////////////////////////////////////////////////
	///<summary>ドラッグ中に目的地タイル上に乗った時に呼ばれる</summary>
	///<param name="sender">目的地タイルのオブジェクト</param>
	public void OnGoalHover(GameObject sender)
	{
		if (sender == null)
		{
			return;
		}
		int row = int.Parse(sender.transform.parent.parent.gameObject.name);
		int col = int.Parse(sender.transform.parent.gameObject.name);
		UIButtonMessage button = sender.GetComponentInChildren<UIButtonMessage>();
		// A goal that reacts on press and shows an active door sprite is treated as a touch on the
		// door, with its name and description shown. Any other goal is handled like a hovered
		// tile.
		if (button != null && button.trigger == UIButtonMessage.Trigger.OnPress) {
			DoorView doorView = sender.GetComponentInChildren<DoorView>();
			if (doorView != null && doorView.IsActiveDoorSprite ()) {
				// クリックしたゴールのタイプ
				string currentDoorName = player.GetCurrentFloor() >= GetCurrentFloorMax() ? "Game_DungeonText_DoorName_003" : "Game_DungeonText_DoorName_001";
				string currentDoorDetail = player.GetCurrentFloor() >= GetCurrentFloorMax() ? "Game_DungeonText_TouchDoor_003" : "Game_DungeonText_TouchDoor_001";
				
				if (doorView.doorType == DoorView.eDoorType.SelectDoor) {
					currentDoorName = "Game_DungeonText_DoorName_008";
					currentDoorDetail = "Game_DungeonText_TouchDoor_008";
				}
				if (doorView.doorType == DoorView.eDoorType.PoisonWarp) {
					currentDoorName = "Game_DungeonText_DoorName_009";
					currentDoorDetail = "Game_DungeonText_TouchDoor_009";
				}
				if (doorView.doorType == DoorView.eDoorType.TypeAWarp) {
					currentDoorName = "Game_DungeonText_DoorName_010";
					currentDoorDetail = "Game_DungeonText_TouchDoor_010";
				}
				if (doorView.doorType == DoorView.eDoorType.TypeBWarp) {
					currentDoorName = "Game_DungeonText_DoorName_011";
					currentDoorDetail = "Game_DungeonText_TouchDoor_011";
				}
				if (doorView.doorType == DoorView.eDoorType.TypeCWarp) {
					currentDoorName = "Game_DungeonText_DoorName_012";
					currentDoorDetail = "Game_DungeonText_TouchDoor_012";
				}
				_touchItemSEName = "dungeon_dooropen";
				_touchItemPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition(row, col);
				// On a special floor the goal door shows the generic name, and its description
				// shows the dungeon name with the next floor number, or the final-floor text once
				// floor + 1 reaches _maxFloor.
				if (doorView == GameViewController.GetInstance().GetMapView().GetGoalDoorView()) {
					if (string.IsNullOrEmpty(player.specialFloorID))
					{
						_touchItemName = LocalizedStringManager.GetInstance().getLocalizedString(currentDoorName, true);
						_touchItemDescription = LocalizedStringManager.GetInstance().getLocalizedString(currentDoorDetail, true);
					}
					else
					{
						DungeonsMasterData dungeonMaster = PlayerParamsManager.GetInstance().getDungeonMaster();
						_touchItemName = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_DoorName_001", true);
						if (player.floor + 1 < _maxFloor) {
							_touchItemDescription = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_TouchDoor_004", true), dungeonMaster.GetLocalizedName(false), (player.floor + 1).ToString());
						} else {
							_touchItemDescription = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_TouchDoor_007", true), dungeonMaster.GetLocalizedName(false));
						}
					}
				} else if (!string.IsNullOrEmpty(doorView.specialFloorID)) {
					DungeonsMasterData dungeonMaster = PlayerParamsManager.GetInstance().getDungeonMaster();
					DungeonsDetailContentsInfo contentsInfo = null;
					if(dungeonMaster.detailContentsInfoList != null)
					{
						// Details are only looked up for a door leading to a special floor other
						// than the one the player is on, taking the first entry with the same ID.
						if(!string.IsNullOrEmpty(doorView.specialFloorID) && doorView.specialFloorID != player.specialFloorID)
						{
							foreach(DungeonsDetailContentsInfo info in dungeonMaster.detailContentsInfoList)
							{
								if(doorView.specialFloorID == info.specialFloorID)
								{
									contentsInfo = info;
									break;
								}
							}
						}
					}
					if(contentsInfo != null)
					{
						// Custom door text is used when the contents info supplies it, otherwise
						// the default keys are used.
						_touchItemName = LocalizedStringManager.GetInstance().getLocalizedString(string.IsNullOrEmpty(contentsInfo.doorName) ? currentDoorName : contentsInfo.GetLocalizedDoorName(), true);
						_touchItemDescription = LocalizedStringManager.GetInstance().getLocalizedString(string.IsNullOrEmpty(contentsInfo.doorDescription) ? currentDoorDetail : contentsInfo.GetLocalizedDoorDescription(), true);
					}
					else
					{
						_touchItemName = LocalizedStringManager.GetInstance().getLocalizedString(currentDoorName, true);
						_touchItemDescription = LocalizedStringManager.GetInstance().getLocalizedString(currentDoorDetail, true);
						// The warning is only logged when no details were found for a different
						// special floor.
						if(doorView.specialFloorID != player.specialFloorID){
							Debug.LogWarning("GameState OnGoalHover contentsInfo is null. specialFloorID:" + doorView.specialFloorID);
						}
					}
				} else if (doorView == GameViewController.GetInstance().GetMapView().GetEscapeDoorView()) {
					_touchItemName = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_DoorName_002", true);
					_touchItemDescription = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_TouchDoor_002", true);
				} else if (doorView.skipFloorCount > 0) {
					DungeonsMasterData dungeonMaster = PlayerParamsManager.GetInstance().getDungeonMaster();
					_touchItemName = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_DoorName_004", true);
					// A skip door shows how many floors it skips, or the final-floor text when the
					// skip count is not below _maxFloor.
					if (doorView.skipFloorCount < _maxFloor) {
						_touchItemDescription = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_TouchDoor_004", true), dungeonMaster.GetLocalizedName(false), doorView.skipFloorCount.ToString());
					} else {
						_touchItemDescription = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_TouchDoor_007", true), dungeonMaster.GetLocalizedName(false));
					}
				} else if (doorView == GameViewController.GetInstance().GetMapView().GetGuerrillaDoorView()) {
					_touchItemName = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_DoorName_005", true);
					_touchItemDescription = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_TouchDoor_005", true);
				} else if (doorView == GameViewController.GetInstance().GetMapView().GetElevatorDoorView()) {
					_touchItemName = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_DoorName_006", true);
					_touchItemDescription = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_TouchDoor_006", true);
				}
				CallEvent(gameObject, "EvItemTouch");
			}
		} else {
			// Like OnTileHover, EvGoalHover is only raised when the hovered tile changes.
			currentSelectTileIndex = new Vector2(col, row);
			if (currentSelectTileIndex != lastSelectTileIndex) {
				CallEvent(gameObject, "EvGoalHover");
			}
			lastSelectTileIndex = currentSelectTileIndex;
		}
	}

	/////////////////////////////////////////////////
	///<summary>動かしている対象がスタートタイルなら呼ばれる</summary>
	public void OnStartClick()
	{
		// スタート地点をクリックした
		CallEvent(gameObject, "EvStartClick");
	}
	
	/////////////////////////////////////////////////
	///<summary>動かしている先がモンスターなら呼ばれる</summary>
	///<param name="sender">ドラッグされているモンスターのオブジェクト</param>
	public void OnMonsterTouch(GameObject sender)
	{
		// ガイドの説明中だったら発動しない
		if(IsShowGuide()){
			// While a guide is showing, monster touches are ignored.
			return;
		}

		MonsterView monsterView = sender.GetComponent<MonsterView>();
		if (monsterView != null && monsterView.GetActiveSprite())
		{
			// The status is stored before the event fires so the event's handler can read the
			// touched monster.
			_touchMonsterStatus = GetFloorMonsterStatus(monsterView.floorMonsterID);
			CallEvent(gameObject, "EvMonsterTouch");
		}
	}

	/////////////////////////////////////////////////
	///<summary>動かしている先がアイテムなら呼ばれる</summary>
	///<param name="sender">ドラッグされているアイテムのオブジェクト</param>
	public void OnItemTouch(GameObject sender)
	{
		// ガイドの説明中だったら発動しない
		if(IsShowGuide()){
			return;
		}

		MapItemView view = sender.GetComponent<MapItemView>();
		if (view != null)
		{
			if(view.GetActive() || view.IsShowTreasureContents())
			{
				// Treasure contents text is used when a shop is enabled or the contents are
				// already shown, and only when that text is non-empty. Otherwise the item's own
				// name and description are used.
				bool isEnableShop = IsEnableShop() || view.IsShowTreasureContents();

				_touchItemName = !isEnableShop || string.IsNullOrEmpty(view.GetTouchTreasureContentsName()) ? view.GetTouchItemName() : view.GetTouchTreasureContentsName();
				_touchItemDescription = !isEnableShop || string.IsNullOrEmpty(view.GetTouchTreasureContentsDescription()) ? view.GetTouchItemDescription() : view.GetTouchTreasureContentsDescription();
				_touchItemSEName = view.GetTouchItemSEName();
				_touchItemPosition = view.GetPosition();
				CallEvent(gameObject, "EvItemTouch");
			}
		}
	}

	/////////////////////////////////////////////////
	///<summary>現在のマップ上すべてのタッチイベントを設定する</summary>
	///<param name="isActive">公開ならtrue</param>
	public void SetActiveAllTouchObjectEvent(bool isActive)
	{
		// Only monster, item, treasure and trap tiles are handled. Tiles with a Roof or Pipe
		// subtype always have touch disabled whatever isActive is.
		int rowMax = currentMapData.GetLength(0);
		int columMax = currentMapData.GetLength(1);
		for (int row = 0; row < rowMax; ++row)
		{
			for (int col = 0; col < columMax; ++col)
			{
				if (currentMapData[row, col].type == TileInfo.eType.Monster)
				{
					TileEnemyInfo tileEnemyInfo = currentMapData[row, col].objectInfo as TileEnemyInfo;
					MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(tileEnemyInfo.status.floorMonsterID);
					if (view != null) {
						if(currentMapData[row, col].subType == TileInfo.eSubType.Roof || 
						   currentMapData[row, col].subType == TileInfo.eSubType.Pipe)
						{
							view.SetActiveTouchEvent(false);
						}
						else
						{
							view.SetActiveTouchEvent(isActive);
						}
					}
				}
				else if (currentMapData[row, col].type == TileInfo.eType.Item || 
				         currentMapData[row, col].type == TileInfo.eType.Treasure || 
				         currentMapData[row, col].type == TileInfo.eType.Trap)
				{
					MapItemView view = GameViewController.GetInstance().GetMapView().GetMapItemView(row, col);
					if (view != null) {
						if(currentMapData[row, col].subType == TileInfo.eSubType.Roof ||
						   currentMapData[row, col].subType == TileInfo.eSubType.Pipe)
						{
							view.SetActiveTouchEvent(false);
						}
						else
						{
							view.SetActiveTouchEvent(isActive);
						}
					}
				}
			}
		}
	}

	/////////////////////////////////////////////////
	///<summary>入手した経験値から新しいレベルを確定する</summary>
	public void UpdatePlayerLevel(Action callback)
	{
		// The level-up sequence starts only after the item description is hidden. A dead player
		// gets the callback right away, and otherwise the callback runs from ChangeNextState after
		// the last level.
		WaitHideItemDescription(() => 
		{
			// プレイヤーの体力が失っていたら、中断
			if (!player.status.IsDead ()) {
				// アイテム画面のボタンを無効化する
				GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);
				// Stored for ChangeNextState, which calls it only once every level-up entry has
				// been shown.
				updateLevelCallback = callback;
				
				// インデックスを初期化
				levelupIndex = 0;
				
				// プレイヤーのステータス取得
				GamePlayerStatus status = player.status;
				// 現在の経験値取得
				int currentExp = status.exp;
				// 今回、入手した経験値取得
				int newExp = _acquiredPlayerExp;
				// 新しく入手した経験値から新しい経験値情報を入手
				levelUpInfoArray = InGamePlayerStatusMaster.GetInstance().GenerateLevelUpInfoArray (currentExp, newExp);
				
				// 勝利アニメーションをする
				GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Victory, null, false);
				
				// プレイヤーが死亡状態(停滞)ならレベルアップ時に状態回復を行なっていい、状態異常で死亡した場合状態異常判定が消えないといけないため。永続停滞は回復しない
				bool isShowClearBadPhaseChange = GameSkillFunctions.GetInstance ().HasBadPhaseChange ("Player");
				// Records whether any bad phase change existed before clearing them, so the first
				// level-up dialog can report the recovery.
				GameSkillFunctions.GetInstance ().RemoveAllBadPhaseChange ("Player");
				
				GetInstance().StopLoopSERequest("Player");
				
				// レベルアップ演出
				PlayLevelUp (isShowClearBadPhaseChange);
			} else {
				if (callback != null) {
					callback();
				}
			}
		}, false);
	}
	
	/////////////////////////////////////////////////
	///<summary>レベルアップ演出再生</summary>
	private void PlayLevelUp(bool isShowClearBadPhaseChange = false)
	{
		// レベルアップの音を再生
		DRAudioManager.GetInstance().PlaySE("jingle_levelup", null);
		
		// プレイヤー位置を取得
		Vector2 pos = GameViewController.GetInstance().GetPlayerView().GetPosition();
		// プレイヤーの位置に演出を再生
		GameViewController.GetInstance().GetGameUIView().PlayLevelUp(pos, () => {
			OnFinishedPlayLevelUp(isShowClearBadPhaseChange);
		});
	}
	
	/////////////////////////////////////////////////
	///<summary>レベルアップ演出が終わったら、数値を変更</summary>
	private void OnFinishedPlayLevelUp(bool isShowClearBadPhaseChange)
	{
		// ステータスの反映
		GamePlayerStatus status = player.status;
		// 回復前の体力を取得
		int beforeHp = status.currentHP;
		// プレイヤーの経験値を更新
		status.AppExp (levelUpInfoArray [levelupIndex].expDiff);
		// 取得した経験値を削る
		_acquiredPlayerExp -= levelUpInfoArray [levelupIndex].expDiff;
		// 体力を取得
		int hp = status.GetCurrentMaxHP();
		
		// プレイヤーView内表示を更新
		GameViewController.GetInstance().GetPlayerView().SetHPInfo(beforeHp, hp);
		
		// 情報ウィンドウを更新
		UpdateStatusUIWindow ();
		// Each pass moves its entry's expDiff out of _acquiredPlayerExp into the status before
		// this point, so the window shows the new level. The HP info update runs only for the
		// first entry of the chain.
		if (levelupIndex == 0) {
			// プレイヤーView内表示を更新
			GameViewController.GetInstance().GetPlayerView().UpdateHPInfo(beforeHp, hp, false);
		}
		
		// レベルアップのダイアログを表示
		ShowLevelUpDialog(isShowClearBadPhaseChange);
	}
	
	/////////////////////////////////////////////////
	///<summary>レベルアップのダイアログ表示</summary>
	private void ShowLevelUpDialog(bool isShowClearBadPhaseChange)
	{
		// レベル
		GamePlayerStatus status = player.status;
		int level = status.level;
		// 差分
		int atkDiff = levelUpInfoArray [levelupIndex].atkDiff;
		int defDiff = levelUpInfoArray [levelupIndex].defDiff;
		int hpDiff = levelUpInfoArray [levelupIndex].hpDiff;
		
		// 使用したアイテムのウインドウを見えなくする
		HideUseItemDialog ();
		
		// The dialog always has a level line and an HP line, with one more when attack or defence
		// rose and one more when a bad phase was cleared. For example, atk 2, def 0 and a cleared
		// phase give four lines: level, attack, recovery, HP.
		int messageListLength = (atkDiff <= 0 && defDiff <= 0) ? 2 : 3;
		if (isShowClearBadPhaseChange) {
			messageListLength += 1;
		}
		string[] messageList = new string[messageListLength];
		// レベル上昇
		messageList[0] = string.Format (LocalizedStringManager.GetInstance().getLocalizedString("Game_PlayerLevelUpText_000", true), level);
		// atk or defに差分があった場合に上昇値を表示
		int count = 1;
		// The message chosen depends on which of the two stats rose, and count moves past that
		// slot either way.
		if (atkDiff > 0 || defDiff > 0) {
			if (atkDiff > 0 && defDiff > 0) {
				messageList[count] = string.Format (LocalizedStringManager.GetInstance().getLocalizedString("Game_PlayerLevelUpText_001", true), atkDiff, defDiff);
			} else if (atkDiff > 0 && defDiff == 0) {
				messageList[count] = string.Format (LocalizedStringManager.GetInstance().getLocalizedString("Game_PlayerLevelUpText_002", true), atkDiff);
			} else if (atkDiff == 0 && defDiff > 0) {
				messageList[count] = string.Format (LocalizedStringManager.GetInstance().getLocalizedString("Game_PlayerLevelUpText_003", true), defDiff);
			}
			++count;
		}
		// 停滞の回復
		if (isShowClearBadPhaseChange) {
			// This line is added only on the first level of the chain, since later passes call
			// PlayLevelUp with false.
			messageList [count] = string.Format (LocalizedStringManager.GetInstance ().getLocalizedString ("Game_PlayerLevelUpText_004", true), defDiff);
			count++;
		}
		// HP回復量
		messageList[count] = string.Format (LocalizedStringManager.GetInstance ().getLocalizedString ("Game_PlayerLevelUpText_005", true), hpDiff);
		// レベルアップメッセージ描画
		GameViewController.GetInstance().ShowDialogWindow(messageList, "bottom", levelupTextDelay, new Action(ChangeNextState));
	}
	
	/////////////////////////////////////////////////
	///<summary>レベルアップ中の値と情報を更新</summary>
	private void ChangeNextState()
	{
		// レベルアップ情報を抜き取り
		GamePlayerStatus status = player.status;
		// レベルアップの回数をひとつ上げる
		levelupIndex++;
		// レベルアップの回数が、レベルアップに必要な経験値情報の配列の長さ以上なら
		if (levelupIndex >= levelUpInfoArray.Length) {
			// 最終的に取得した経験値とあまりをプレイヤー情報に反映
			if (_acquiredPlayerExp > 0) {
				// After the last entry, any experience left over that did not complete a level is
				// added to the status.
				status.AppExp (_acquiredPlayerExp);
			} else if (_acquiredPlayerExp < 0) {
				Debug.LogError("GameState ChangeNextState (_acquiredPlayerExp < 0):true _acquiredPlayerExp:" + _acquiredPlayerExp);
			}
			// Pending experience is cleared so later exp-bar updates do not add it a second time.
			_acquiredPlayerExp = 0;
			
			// 情報ウィンドウを更新
			UpdateStatusUIWindow ();
			// レベルアップ完了のコールバックを開始
			if (updateLevelCallback != null) {
				// アイテム画面のボタンを元に戻す
				GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(false);
				// The inventory buttons disabled in UpdatePlayerLevel are enabled again, and the
				// player's HP info is hidden.
				GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
				// プレイヤーが死亡ていなかったらプレイヤーの状態を元に戻す
				if(!player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron, true)){
					// The default animation is restored unless the player has the Iron phase
					// change.
					GameViewController.GetInstance().GetPlayerView().PlayDefaultAnimation();
				}
				// Each dialog's close calls ChangeNextState, so this callback runs once, after the
				// final level-up dialog.
				updateLevelCallback();
			}
		} else { // 回数が足りてなかったら、
			// レベルアップ演出を再生
			PlayLevelUp (false);
		}
	}
}
