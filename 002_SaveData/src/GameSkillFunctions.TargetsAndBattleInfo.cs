/*
 * Answers yes/no and lookup questions for skill logic about grid positions, targets, counters,
 * inventory, status values and per-character battle info. Every value is read from or written to
 * the GameState singleton, and nothing is cached in this class. Most methods take a target string
 * that is either "Player" or a floor monster ID resolved through GetFloorMonsterStatus. An unknown
 * ID gives a neutral result (false, 0, null or empty) rather than an exception. The exceptions are
 * the methods that parse enum names, which throw on an unknown name.
 */
using UnityEngine;
using System.Collections.Generic;
using SLua;

public partial class GameSkillFunctions : MonoBehaviour
{
	//移動先判定関数
	public bool IsEnableMoveToTarget(string caller, string target)
	{
		// Returns true only when caller and target differ, both are found, they share a row or
		// column, no wall lies between them, and every tile from the caller's own tile up to the
		// target's tile passes the checks below. A (-1,-1) index marks "not found".
		Vector2 callerIndex = new Vector2 (-1, -1);
		Vector2 targetIndex = new Vector2 (-1, -1);
		// A caller naming itself skips every check and returns false at the end.
		if (caller != target) {
			if (caller == "Player") {
				callerIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
			} else {
				// An unknown monster ID leaves the index at (-1,-1), and the non-negative check
				// below rejects it.
				GameEnemyStatus callerStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
				if (callerStatus != null) {
					callerIndex = callerStatus.GetCurrentIndex ();
				}
			}
			if (target == "Player") {
				targetIndex = GameState.GetInstance ().GetPlayer ().status.GetCurrentIndex ();
			} else {
				GameEnemyStatus targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
				if (targetStatus != null) {
					targetIndex = targetStatus.GetCurrentIndex ();
				}
			}
			if (callerIndex.x >= 0 && callerIndex.y >= 0 && targetIndex.x >= 0 && targetIndex.y >= 0) {
				// Only straight lines qualify. For example, (3,1) and (3,6) share x and go on,
				// while (3,1) and (4,6) return false.
				if (callerIndex.x == targetIndex.x || callerIndex.y == targetIndex.y) {
					if (callerIndex != targetIndex) {
						// A negative component in the returned wall index is read as "no wall on
						// the line"; any wall found means false.
						Vector2 tmpWallIndex = GameState.GetInstance ().CalculateWallIndex (callerIndex, targetIndex, false);
						if (tmpWallIndex.x < 0 || tmpWallIndex.y < 0) {
							// The step direction comes from GetAttackDirection, not from the index
							// difference. Up and Down change y, which is the row, and Left and
							// Right change x, the column.
							BaseSSCharacterView.eDirection direction = GameState.GetInstance ().GetAttackDirection (caller, target);
							Vector2 directionVector = Vector2.zero;
							if (direction == BaseSSCharacterView.eDirection.Up) {
								directionVector.y = -1;
							} else if (direction == BaseSSCharacterView.eDirection.Down) {
								directionVector.y = 1;
							} else if (direction == BaseSSCharacterView.eDirection.Left) {
								directionVector.x = -1;
							} else if (direction == BaseSSCharacterView.eDirection.Right) {
								directionVector.x = 1;
							}

							// Rows are the first array dimension and columns the second, so tiles
							// are read as mapData[y, x] throughout.
							TileInfo[ , ] mapData = GameState.GetInstance ().GetCurrentMapData ();
							int rowLength = mapData.GetLength (0);
							int columnLength = mapData.GetLength (1);

							//索敵開始
							Vector2 searchIndex = callerIndex;
							int count = 0;
							if (directionVector != Vector2.zero) {
								// Trace: caller (2,5), target (2,8), direction Down gives the
								// tiles (2,5), (2,6) and (2,7). The loop then stops when
								// searchIndex equals (2,8), so the target's own tile is never
								// inspected. Steps are whole numbers, so the exact Vector2
								// comparison can match.
								while (searchIndex != targetIndex) {
									//索敵タイルが移動済みかどうかのチェック
									TileInfo currentTile = mapData [((int)searchIndex.y), (int)(searchIndex.x)];
									// The caller's own tile is checked first, so a caller standing
									// on a moved tile already returns false.
									if (GameState.GetInstance ().IsMovedTile (searchIndex)) {
										return false;
									}
									//移動先とする不当なタイルの場合もはじく
									if (currentTile.type == TileInfo.eType.Start 
										|| currentTile.type == TileInfo.eType.Goal 
										|| currentTile.type == TileInfo.eType.Escape 
										|| currentTile.type == TileInfo.eType.Block 
										|| currentTile.type == TileInfo.eType.Special
										|| currentTile.type == TileInfo.eType.Skip
										|| currentTile.type == TileInfo.eType.Guerrilla
										|| currentTile.type == TileInfo.eType.Elevator) {
										return false;
									}
									//モンスターの場合で
									//インデックス指定ではない場合はマスで弾く
									if (currentTile.type == TileInfo.eType.Monster) {
										// A tile with bigMonsterID of zero or more blocks the
										// path, and so does one whose monster has isEndPoint set.
										// Any other monster tile is passable.
										bool isBigMonsterMasu = (currentTile.bigMonsterID >= 0) ? (true) : (false);
										bool isEndPointMonster = false;
										if (currentTile.objectInfo != null) {
											// The direct cast assumes a Monster tile's objectInfo
											// is a TileEnemyInfo; any other type would throw
											// InvalidCastException.
											TileEnemyInfo enemyTile = (TileEnemyInfo)currentTile.objectInfo;
											GameEnemyStatus tmpStatus = enemyTile.status;
											if (tmpStatus != null && tmpStatus.isEndPoint) {
												isEndPointMonster = true;
											}
										}
										if (isBigMonsterMasu || isEndPointMonster) {
											return false;
										}
									}

									//対象のモンスターとの間のマスを検索するため、
									//次に検索するタイルに移動
									searchIndex += directionVector;
									count++;

									//配列外のタイルまで検索された場合はおかしいのでエラーログを表示して、張り付いた判定とする
									if (searchIndex.x < 0 || searchIndex.y < 0 || searchIndex.x >= columnLength || searchIndex.y >= rowLength) {
										Debug.LogError ("IsEnableMoveToTarget searchIndex is out of range. searchIndex:" + searchIndex + " callerIndex:" + callerIndex + " targetIndex:" + targetIndex + " directionVector:" + directionVector);
										return false;
									}

									//1ターンあたりの検索回数に異常が出たというのをチェック条件とします
									//一番長い検索はマップ外周の場合ですが、設計上はじくべきはずなので
									//100マス以上という条件になります。
									if (count > 100) {
										Debug.LogError ("IsEnableMoveToTarget searchCount is over. count:" + count + "searchIndex:" + searchIndex + " callerIndex:" + callerIndex + " targetIndex:" + targetIndex + " directionVector:" + directionVector);
										return false;
									}
								}
							} else {
								// Reached when the direction is None or any value other than the
								// four handled above.
								Debug.LogError ("IsEnableMoveToTarget directionVector is zero. searchIndex:" + searchIndex + " callerIndex:" + callerIndex + " targetIndex:" + targetIndex);
								return false;
							}
							//全て検索出来たようなのでタイルずらしなどは能力的にOKという判定をします
							return true;
						}
					}
				}
			}
		}
		// Every rejected precondition above ends here with false.
		return false;
	}

	//油を渡せる仲間の有無を判定
	public bool IsExistEnabledGiveOilMonster(string caller)
	{
		// Existence only: the ID below is picked at random, so a later call may return a different
		// neighbour. It still agrees that one exists as long as the map has not changed.
		string id = CalculateEnabledGiveOilMonsterID (caller);
		return !string.IsNullOrEmpty (id);
	}

	/// <summary>
	/// Only a monster caller can get a result; "Player" or an unknown ID gives null. It collects
	/// eligible monsters on the up-to-four orthogonal neighbour tiles and returns one of their
	/// floor monster IDs at random.
	/// </summary>
	public string CalculateEnabledGiveOilMonsterID(string caller)
	{
		if (caller != "Player") {
			GameEnemyStatus callerStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
			if (callerStatus != null) {
				//周囲のモンスターを限定して渡せるモンスターをリストアップ
				Vector2 callerIndexVector = callerStatus.GetCurrentIndex ();
				List<GameEnemyStatus> nearMonsterList = new List<GameEnemyStatus> ();

				TileInfo[,] mapData = GameState.GetInstance ().GetCurrentMapData ();
				int rowLength = mapData.GetLength (0);
				int columnLength = mapData.GetLength (1);

				// i+1 is compared against the direction enum values. An i+1 matching none of Up,
				// Down, Left or Right leaves the vector unchanged, and the next check then skips
				// it.
				for (int i = 0; i < 4; i++) {
					Vector2 tmpIndexVector = callerIndexVector;
					if (i+1 == (int)BaseSSCharacterView.eDirection.Up) {
						tmpIndexVector.y -= 1;
					}else if (i+1 == (int)BaseSSCharacterView.eDirection.Down) {
						tmpIndexVector.y += 1;
					}else if (i+1 == (int)BaseSSCharacterView.eDirection.Left) {
						tmpIndexVector.x -= 1;
					}else if (i+1 == (int)BaseSSCharacterView.eDirection.Right) {
						tmpIndexVector.x += 1;
					}
					if (tmpIndexVector != callerIndexVector) {
						// Neighbours off the map, such as y-1 on row 0, are dropped.
						if (tmpIndexVector.x >= 0 && tmpIndexVector.y >= 0 && tmpIndexVector.x < columnLength && tmpIndexVector.y < rowLength) {
							TileInfo currentTile = mapData [((int)tmpIndexVector.y), (int)(tmpIndexVector.x)];
							if (currentTile.type == TileInfo.eType.Monster) {
								// Tiles without a TileEnemyInfo are skipped. This relies on a
								// TileEnemyInfo always holding a status.
								TileEnemyInfo enemyInfo = currentTile.objectInfo as TileEnemyInfo;
								// A neighbour qualifies when it has no Unique phase type, is not
								// an obstacle, has appeared, and does not report Oil as an invalid
								// phase change.
								if (enemyInfo != null
								    && enemyInfo.status.HasPhaseType (PhaseChangeMasterData.eType.Unique, true) == false
								    && enemyInfo.status.isObstacle == false
								    && enemyInfo.status.isAppear == true
								    && enemyInfo.status.IsInvalidPhaseChange (PhaseChangeMasterData.ePhaseChange.Oil) == false) {
									nearMonsterList.Add (enemyInfo.status);
								}
							}
						}
					}
				}
				if (nearMonsterList.Count > 0) {
					// The integer Random.Range excludes its maximum, so three candidates give an
					// index of 0, 1 or 2 with equal chance.
					int randomIndex = Random.Range (0, nearMonsterList.Count);
					return nearMonsterList [randomIndex].floorMonsterID;
				}
			}
		}
		return null;
	}

	//トラップ設置有無のチェック
	public bool IsExistTrap()
	{
		// Scans row by row and returns at the first Trap tile; a map with no Trap tiles gives
		// false.
		TileInfo[,] mapData = GameState.GetInstance ().GetCurrentMapData ();
		int rowLength = mapData.GetLength (0);
		int columnLength = mapData.GetLength (1);

		for (int rowCount = 0; rowCount < rowLength; rowCount++) {
			for (int columnCount = 0; columnCount < columnLength; columnCount++) {
				if (mapData [rowCount, columnCount].type == TileInfo.eType.Trap) {
					return true;
				}
			}
		}
		return false;
	}

	public bool IsExistFloorEmptyTile(bool isCheckWater = false)
	{
		// An index with both components non-negative means an empty tile was found. The water
		// check is off by default here.
		Vector2 floorEmptyTile = GetEmptyTileIndex (isCheckWater, null);
		return (floorEmptyTile.x >= 0 && floorEmptyTile.y >= 0) ? (true) : (false);
	}

	public bool IsExistAroundEmptyTile(string target, bool isCheckWall = false, bool isCheckWater = true)
	{
		// Unlike the floor-wide variant, the water check defaults to on here.
		Vector2 floorEmptyTile = GetAroundEmptyTileIndex (target, isCheckWall, isCheckWater);
		return (floorEmptyTile.x >= 0 && floorEmptyTile.y >= 0) ? (true) : (false);
	}

	public bool IsExistSubTypeTile(string subTypeName)
	{
		// Enum.Parse is case-sensitive and throws ArgumentException when the name is not an
		// eSubType member.
		TileInfo.eSubType subType = (TileInfo.eSubType)System.Enum.Parse (typeof(TileInfo.eSubType), subTypeName);
		Vector2[] tmpArray = GameState.GetInstance ().GetSubTypeTileIndexArray (subType);
		return (tmpArray != null && tmpArray . Length > 0) ? (true) : (false);
	}

	public string CalculatePlayerAttackDirection(string r, int width = 1, int height = 1, bool isPerforate = true)
	{
		// Starts as the name of None, so a result of "None" means no direction was chosen.
		string direction = (BaseSSCharacterView.eDirection.None).ToString ();
		//プレイヤーが移動後の場合
		//その移動方向と判定する
		if (GameState.GetInstance ().IsChargePlayerState ()) {
			// While the player is in the charge state, the direction of the player's move wins
			// outright.
			direction = GameState.GetInstance ().GetPlayerMoveDirection ().ToString ();
		}else {
			//まだ移動していない場合は範囲攻撃相当を行って
			//一番当たる数が高いところに
			//方向を決める
			List<int> tmpCounts = new List<int> ();
			// Casts 1 to 4 to direction values and builds one range string each. For example, r
			// "Rect", Up, width 2 and height 3 give "RectUp_2_3". A null result counts as 0 hits.
			for (int i = 1; i <= 4; ++i) {
				BaseSSCharacterView.eDirection tmpDirection = (BaseSSCharacterView.eDirection)System.Enum.ToObject ( typeof (BaseSSCharacterView.eDirection), i );
				string tmpRange = r;
				tmpRange += tmpDirection.ToString ();
				tmpRange += string.Format ("_{0}_{1}", width.ToString (), height.ToString ());
				GameBaseStatus[] targetsStatus = GameState.GetInstance ().GetTargetsStatusAndUpdateInfluence (tmpRange, null, isPerforate, "All", "Player", false, false);
				int count = 0;
				if (targetsStatus != null && targetsStatus.Length > 0) {
					count = targetsStatus.Length;
				}
				tmpCounts.Add (count);
			}
			BaseSSCharacterView.eDirection tmpMaxDirection = BaseSSCharacterView.eDirection.None;
			int tmpMaxCount = 0;
			if (tmpCounts.Count > 0) {
				for (int i = 1; i <= 4; ++i) {
					BaseSSCharacterView.eDirection tmpDirection = (BaseSSCharacterView.eDirection)System.Enum.ToObject ( typeof (BaseSSCharacterView.eDirection), i );
					if (i-1 >= tmpCounts.Count) {
						break;
					}
					// The strict greater-than keeps the earliest direction on ties. Counts
					// [0,2,2,1] pick value 2, and all zeros keep None.
					if (tmpCounts [i-1] > tmpMaxCount) {
						tmpMaxDirection = tmpDirection;
						tmpMaxCount = tmpCounts [i-1];
					}
				}
			}
			direction = tmpMaxDirection.ToString ();
		}
		return direction;
	}

	//プレイヤーの攻撃可能範囲を決める
	public string CalculatePlayerAttackRange(string r, int width = 1, int height = 1)
	{
		// The direction search runs with isPerforate left at its default of true.
		string direction = CalculatePlayerAttackDirection (r, width, height);
		string range = r;
		// With no direction, nothing is inserted: r "Rect", width 1 and height 1 give "Rect_1_1".
		if (direction != (BaseSSCharacterView.eDirection.None).ToString ()) {
			range += direction;
		}
		range += string.Format ("_{0}_{1}", width, height);
		return range;
	}

	//プレイヤー以外の攻撃可能範囲を決める
	public string CalculateAttackRange(string caller, string target, string r, int width = 1, int height = 1)
	{
		// Same format as the player version, but the direction is taken from the caller's facing
		// toward the target, with no hit counting.
		string direction = (GameState.GetInstance ().GetAttackDirection (caller, target)).ToString ();
		string range = r;
		if (direction != (BaseSSCharacterView.eDirection.None).ToString ()) {
			range += direction;
		}
		range += string.Format ("_{0}_{1}", width, height);
		return range;
	}

	//一番近い対象を決める
	//必要に応じてdefaultかつ座標上近い対象を出してくれます
	public string CalculateCloseToTarget(string caller, bool includeInvisibleMonster = false, bool ignoreObstacle = false)
	{
		// Stays null when the player has no visible candidate.
		string closeMonsterID = null;
		if (caller == "Player") {
			//プレイヤーの場合は、一番近い敵
			//既に戦闘対象が設定していたらそれが永続対象
			string battleMonsterID = GetBattleMonsterID ();
			if (!string.IsNullOrEmpty (battleMonsterID)) {
				GameEnemyStatus tmpMonsterStatus = GameState.GetInstance ().GetFloorMonsterStatus (battleMonsterID);
				if (tmpMonsterStatus != null && !tmpMonsterStatus.IsDead () && tmpMonsterStatus.isAppear) {
					if (includeInvisibleMonster || !tmpMonsterStatus.isInvisible) {
						if (!ignoreObstacle || !tmpMonsterStatus.isObstacle) {
							return tmpMonsterStatus.floorMonsterID;
						}
					}
				}
			}
			//対象反射の時は障害物は必ず無視
			if (this.IsReflectionSkill (caller)) {
				ignoreObstacle = true;
			}
			Vector2 playerIndex = GameState.GetInstance ().GetPlayer ().status.GetCurrentIndex ();
			GameEnemyStatus[] monsterStatusArray = GameState.GetInstance ().GetCurrentMonsterStatusArray ();
			float closeValue = System.Single.MaxValue;
			foreach (GameEnemyStatus monsterStatus in monsterStatusArray) {
				if (monsterStatus != null && !monsterStatus.IsDead() && monsterStatus.isAppear) {
					if (includeInvisibleMonster || !monsterStatus.isInvisible) {
						if (!ignoreObstacle || !monsterStatus.isObstacle) {
							Vector2 monsterIndex = monsterStatus.GetCurrentIndex ();
							// Euclidean distance in tiles: a player at (0,0) and a monster at
							// (3,4) are 5 apart. The strict less-than keeps the earlier array
							// entry on ties.
							float tmpValue = (playerIndex - monsterIndex).magnitude;
							if (tmpValue < closeValue) {
								closeMonsterID = monsterStatus.floorMonsterID;
								closeValue = tmpValue;
							}
						}
					}
				}
			}
		}else {
			//それ以外の場合は常にプレイヤーをターゲットとする
			closeMonsterID = "Player";
		}
		return closeMonsterID;
	}

	//プレイヤーから近い対象を決める(対象の前の判定)
	public string CalculateFrontTarget(int range, bool includeInvisible = false, bool isPerforate = false)
	{
		//プレイヤーが移動後の場合
		//その移動方向と判定する
		if (GameState.GetInstance ().IsChargePlayerState ()) {
			// Outside the charge state the method returns null without looking at the map.
			BaseSSCharacterView.eDirection playerDirection = GameState.GetInstance ().GetPlayerMoveDirection ();
			//rangeが指定されていた場合は、一致する1マスのみの判定
			if (range > 0) {
				// A positive range checks only the tile exactly that many steps ahead.
				return CalculateFrontTargetWithIndex (range, playerDirection, includeInvisible, isPerforate);
			} else {
				//rangeが0でrangeタグが指定されると全域判定となります。
				TileInfo[,] mapData = GameState.GetInstance ().GetCurrentMapData ();
				// The larger of the row and column counts bounds the scan in both axes. Tiles that
				// fall off the map return null from the helper, so the extra steps are harmless.
				int mapLength = Mathf.Max (mapData.GetLength (0), mapData.GetLength (1));
				// A range of zero or below scans outward one step at a time and returns the first
				// hit. For example, a 10-row by 15-column map allows up to 15 steps.
				for (int tmpRange = 1; tmpRange <= mapLength; ++tmpRange) {
					string tmpAimTarget = CalculateFrontTargetWithIndex (tmpRange, playerDirection, includeInvisible, isPerforate);
					if (!string.IsNullOrEmpty (tmpAimTarget)) {
						return tmpAimTarget;
					}
				}
			}
		} 
		return null;
	}

	/// <summary>
	/// SLua's DoNotToLua attribute keeps this helper out of the Lua binding. It returns the floor
	/// monster ID on the tile exactly index steps from the player in the given direction, or null.
	/// </summary>
	[DoNotToLua]
	private string CalculateFrontTargetWithIndex(int index, BaseSSCharacterView.eDirection direction, bool includeInvisible = false, bool isPerforate = false)
	{
		Vector2 directionVector = Vector2.zero;
		if (direction == BaseSSCharacterView.eDirection.Up) {
			directionVector.y = -1;
		} else if (direction == BaseSSCharacterView.eDirection.Down) {
			directionVector.y = 1;
		} else if (direction == BaseSSCharacterView.eDirection.Left) {
			directionVector.x = -1;
		} else if (direction == BaseSSCharacterView.eDirection.Right) {
			directionVector.x = 1;
		}
		// Scaling by index gives the offset; Right with index 3 from (4,2) lands on (7,2). None
		// leaves a zero vector, so the player's own tile is examined.
		directionVector *= (float)index;

		Vector2 playerIndex = GameState.GetInstance ().GetPlayer ().status.GetCurrentIndex ();
		Vector2 searchIndex = playerIndex;
		searchIndex += directionVector;
		int searchIndexRow = (int)(searchIndex.y);
		int searchIndexColumn = (int)(searchIndex.x);
		// Perforating attacks skip the wall test. Otherwise the tile is examined only when no wall
		// lies between it and the player.
		bool isCheckObstacle = isPerforate;
		if (isCheckObstacle == false) {
			Vector2 tmpWallIndex = GameState.GetInstance ().CalculateWallIndex (playerIndex, searchIndex, false);
			isCheckObstacle = (tmpWallIndex.x < 0 || tmpWallIndex.y < 0) ? (true) : (false);
		}
		if (isCheckObstacle) {
			TileInfo[,] mapData = GameState.GetInstance ().GetCurrentMapData ();
			int rowLength = mapData.GetLength (0);
			int columnLength = mapData.GetLength (1);
			if (searchIndexRow >= 0 && searchIndexRow < rowLength && searchIndexColumn >= 0 && searchIndexColumn < columnLength) {
				TileInfo currentTile = mapData [searchIndexRow, searchIndexColumn];
				if (currentTile != null) {
					if (currentTile.type == TileInfo.eType.Monster && currentTile.objectInfo != null) {
						// The cast assumes a Monster tile's objectInfo is a TileEnemyInfo, as in
						// the move check above.
						TileEnemyInfo enemyTile = (TileEnemyInfo)currentTile.objectInfo;
						if(enemyTile.status != null && !enemyTile.status.IsDead() && enemyTile.status.isAppear){
							if(includeInvisible || !enemyTile.status.isInvisible){
								return enemyTile.status.floorMonsterID;
							}
						}
					}
				}
			}
		}
		return null;
	}

	public bool IsContainMonsterType(string target, string typeString)
	{
		// Enum.Parse throws on a name that is not a MonsterMasterData.eType member.
		MonsterMasterData.eType type = (MonsterMasterData.eType)System.Enum.Parse (typeof(MonsterMasterData.eType), typeString);
		// An unknown monster keeps None, so passing "None" returns true for a missing target.
		MonsterMasterData.eType targetType = MonsterMasterData.eType.None;
		if (target == "Player") {
			targetType = GameState.GetInstance ().GetPlayer ().status.type;
		} else {
			GameEnemyStatus targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if (targetStatus != null) {
				targetType = targetStatus.type;
			}
		}
		return (type == targetType) ? (true) : (false);
	}

	//プレイヤーの移動に対してチャージしている状態かどうかを判定をします
	public bool IsChargePlayerState()
	{
		return GameState.GetInstance ().IsChargePlayerState ();
	}

	//暗闇マップかどうかを判定をします
	public bool IsDarknessFloor()
	{
		return GameState.GetInstance ().isDarknessFloor;
	}

	//照らし範囲内かどうかを判定をします
	public bool IsLampRange(string target)
	{
		return GameState.GetInstance ().IsLampRange(target);
	}


	//インベントリにアイテムを持っているかどうか
	public bool HasPlayerItem(bool containsInfiniteItem = false)
	{
		// A null inventory list counts as no items.
		List<InventoryItemInfo> invenItem = GameState.GetInstance ().GetPlayer().GetInventoryItemInfoList ();
		if (invenItem == null) {
			return false;
		}
		// With the default false, only finite items count. Entries with an empty itemID or no
		// master data are ignored.
		if (containsInfiniteItem == false) {
			//無限アイテム以外の有限アイテムを持っているかどうか
			foreach (InventoryItemInfo tmpInvItem in invenItem) {
				if (string.IsNullOrEmpty (tmpInvItem.itemID)) {
					continue;
				}
				ItemMasterData itemMaster = ItemMasterManager.GetInstance ().GetMasterData (tmpInvItem.itemID);
				if (itemMaster != null && !itemMaster.isInfiniteAvailable) {
					return true;
				}
			}
			return false;
		} else {
			// With true, any entry counts, including entries whose itemID is empty.
			return (invenItem.Count > 0) ? (true) : (false);
		}
	}

	//所持Goldが指定された額より多く持っているかをチェックします
	public bool HasPlayerGold(int gold = 0)
	{
		// Strictly more: gold 100 against an amount of 100 gives false, and the default of 0 asks
		// for any gold at all.
		return GameState.GetInstance ().GetPlayer ().gold > gold ? (true) : (false);
	}

	public bool HasDropItem(string target)
	{
		// The player never has a drop, and an unknown monster also gives false.
		if (target != "Player") {
			GameEnemyStatus targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if (targetStatus != null) {
				return (targetStatus.dropInfo != null && targetStatus.dropInfo.dropType != MonsterDropInfo.eDropType.None) ? (true) : (false);
			}
		} 
		return false;
	}

	//カウンターを取得
	public int GetSkillCounter(string target)
	{
		// An unknown monster gives 0.
		if (target == "Player") {
			return GameState.GetInstance ().GetPlayer ().status.skillCounter;
		} else {
			GameEnemyStatus targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if (targetStatus != null) {
				return targetStatus.skillCounter;
			}
		}
		return 0;
	}

	public string GetSkillCounterText(string target, int baseCount = 0)
	{
		// A positive baseCount turns the counter into a remainder: base 5 with counter 2 gives
		// "3", and counter 6 gives "-1". An unknown monster gives "0" whatever the base.
		int counter = 0;
		if (target == "Player") {
			counter = GameState.GetInstance ().GetPlayer ().status.skillCounter;
			if (baseCount > 0) {
				counter = baseCount - counter;
			}
		} else {
			GameEnemyStatus targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if (targetStatus != null) {
				counter = targetStatus.skillCounter;
				if (baseCount > 0) {
					counter = baseCount - counter;
				}
			}
		}
		return counter.ToString();
	}

	//カウンターをインクリメント
	public void AddSkillCounter(string target)
	{
		// An unknown monster ID is ignored with no log.
		if (target == "Player") {
			GameState.GetInstance ().GetPlayer ().status.skillCounter += 1;
		} else {
			GameEnemyStatus targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if (targetStatus != null) {
				targetStatus.skillCounter += 1;
			}
		}
	}
	//カウンターをリセット
	public void ResetSkillCounter(string target)
	{
		// Resets to 0; an unknown monster ID is ignored.
		if (target == "Player") {
			GameState.GetInstance ().GetPlayer ().status.skillCounter = 0;
		} else {
			GameEnemyStatus targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if (targetStatus != null) {
				targetStatus.skillCounter = 0;
			}
		}
	}

	public bool IsExistBoss()
	{
		return GameState.GetInstance().IsExistBoss();
	}



	//倉庫執事モードの時のメソッド
	//倉庫への入り口は内部的にワープモードのマップとして管理しているため
	//倉庫執事モードの判定は、ワープ区分のマップかどうかを判定を実施
	public bool IsWarpFloor()
	{
		// True for the Warp, WarpSpecial and EventWarp floor types; every other type gives false.
		MapLoader.eFloorType tmpType = GameState.GetInstance ().GetPlayer ().floorType;
		return (tmpType == MapLoader.eFloorType.Warp || tmpType == MapLoader.eFloorType.WarpSpecial || tmpType == MapLoader.eFloorType.EventWarp)? (true) : (false);
	}

	//空きマスが設置可能なスキル用判定確認
	public bool IsExistEmptyTile(string target)
	{
		// An index with both components non-negative means an empty tile was found near the
		// target.
		Vector2 tmpIndex = GetNearestEmptyTileIndex (target);
		return (tmpIndex.x >= 0 && tmpIndex.y >= 0 )? (true) : (false);
	}

	//ステータスの差を取得
	//現状のパラメータまで全て注意
	public int GetStatusDiff(string caller, string target, string parameterKey, int correctionValue = 0, int minValue = 0, int maxValue = 999)
	{
		int result = 0;
		int callerStatus = 0;
		int targetStatus = 0;
		// A missing monster makes the difference 0, so only the correction is clamped: 5 gives 5,
		// and -3 gives 0 with the default minimum. Checking up front lets the branches below call
		// GetFloorMonsterStatus without null checks.
		if ((caller != "Player" && GameState.GetInstance ().GetFloorMonsterStatus (caller) == null)
			|| (target != "Player" && GameState.GetInstance ().GetFloorMonsterStatus (target) == null)) {
			return Mathf.Clamp (result + correctionValue, minValue, maxValue);
		}
		// "hp" compares maximum HP, not remaining HP.
		if (parameterKey == "hp") {
			if (caller == "Player") {
				callerStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentMaxHP ();
			} else {
				callerStatus = GameState.GetInstance ().GetFloorMonsterStatus (caller).GetCurrentMaxHP ();
			}
			if (target == "Player") {
				targetStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentMaxHP ();
			} else {
				targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target).GetCurrentMaxHP ();
			}
			result = callerStatus - targetStatus;
		} else if (parameterKey == "atk") {
			if (caller == "Player") {
				callerStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentAtk ();
			} else {
				callerStatus = GameState.GetInstance ().GetFloorMonsterStatus (caller).GetCurrentAtk ();
			}
			if (target == "Player") {
				targetStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentAtk ();
			} else {
				targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target).GetCurrentAtk ();
			}
			result = callerStatus - targetStatus;
		} else if (parameterKey == "def") {
			if (caller == "Player") {
				callerStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentDef ();
			} else {
				callerStatus = GameState.GetInstance ().GetFloorMonsterStatus (caller).GetCurrentDef ();
			}
			if (target == "Player") {
				targetStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentDef ();
			} else {
				targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target).GetCurrentDef ();
			}
			result = callerStatus - targetStatus;
		} else if (parameterKey == "speed") {
			if (caller == "Player") {
				callerStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentSpeed ();
			} else {
				callerStatus = GameState.GetInstance ().GetFloorMonsterStatus (caller).GetCurrentSpeed ();
			}
			if (target == "Player") {
				targetStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentSpeed ();
			} else {
				targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target).GetCurrentSpeed ();
			}
			result = callerStatus - targetStatus;
		} else if (parameterKey == "accuracy") {
			if (caller == "Player") {
				callerStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentAccuracy (false);
			} else {
				callerStatus = GameState.GetInstance ().GetFloorMonsterStatus (caller).GetCurrentAccuracy (false);
			}
			if (target == "Player") {
				targetStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentAccuracy (false);
			} else {
				targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target).GetCurrentAccuracy (false);
			}
			result = callerStatus - targetStatus;
		} else if (parameterKey == "luck") {
			if (caller == "Player") {
				callerStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentLuck ();
			} else {
				callerStatus = GameState.GetInstance ().GetFloorMonsterStatus (caller).GetCurrentLuck ();
			}
			if (target == "Player") {
				targetStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentLuck ();
			} else {
				targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target).GetCurrentLuck ();
			}
			result = callerStatus - targetStatus;
		} else if (parameterKey == "guard") {
			if (caller == "Player") {
				callerStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentGuard ();
			} else {
				callerStatus = GameState.GetInstance ().GetFloorMonsterStatus (caller).GetCurrentGuard ();
			}
			if (target == "Player") {
				targetStatus = GameState.GetInstance ().GetPlayer ().status.GetCurrentGuard ();
			} else {
				targetStatus = GameState.GetInstance ().GetFloorMonsterStatus (target).GetCurrentGuard ();
			}
			result = callerStatus - targetStatus;
		}
		// Example: attack 50 against 30 with correction 5 gives 25. 10 against 40 gives -30, which
		// clamps to 0. An unrecognised key leaves the result at 0 plus the correction.
		return Mathf.Clamp (result + correctionValue, minValue, maxValue);
	}

	public int GetIndexRow(string target)
	{
		// An unknown monster also gives 0, which cannot be told apart from row 0.
		int row = 0;
		if (target == "Player") {
			Vector2 playerIndex = GameState.GetInstance ().GetPlayer ().status.GetCurrentIndex ();
			row = (int)playerIndex.y;
		} else {
			GameEnemyStatus tmpMonsterStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if (tmpMonsterStatus != null) {
				row = (int)(tmpMonsterStatus.GetCurrentIndex ().y);
			}
		}
		return row;
	}

	public int GetIndexColumn(string target)
	{
		// As with the row, an unknown monster gives column 0.
		int column = 0;
		if (target == "Player") {
			Vector2 playerIndex = GameState.GetInstance ().GetPlayer ().status.GetCurrentIndex ();
			column = (int)playerIndex.x;
		} else {
			GameEnemyStatus tmpMonsterStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if (tmpMonsterStatus != null) {
				column = (int)(tmpMonsterStatus.GetCurrentIndex ().x);
			}
		}
		return column;
	}

	//BattleInfo skillIDの取得
	public string GetBattleInfoSkillID(string target)
	{
		// Reads from the battleInfo of the player or the monster; an unknown monster gives an
		// empty string.
		string tmpSkillID = string.Empty;
		GameBaseStatus tmpStatus = null;
		if (target == "Player") {
			tmpStatus = GameState.GetInstance ().GetPlayer ().status;
		} else {
			tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
		}
		if (tmpStatus != null) {
			tmpSkillID = tmpStatus.battleInfo.skillID;
		}
		return tmpSkillID;
	}

	//BattleInfo itemIDの取得
	public string GetBattleInfoItemID(string target)
	{
		string tmpItemID = string.Empty;
		GameBaseStatus tmpStatus = null;
		if (target == "Player") {
			tmpStatus = GameState.GetInstance ().GetPlayer ().status;
		} else {
			tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
		}
		if (tmpStatus != null) {
			tmpItemID = tmpStatus.battleInfo.itemID;
		}
		return tmpItemID;
	}

	//BattleInfo skillTypeの取得
	public string GetBattleInfoSkillType(string target)
	{
		string tmpSkillType = string.Empty;
		GameBaseStatus tmpStatus = null;
		if (target == "Player") {
			tmpStatus = GameState.GetInstance ().GetPlayer ().status;
		} else {
			tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
		}
		if (tmpStatus != null) {
			// Enum results are returned as their member names through ToString, here and in the
			// getters below.
			tmpSkillType = tmpStatus.battleInfo.GetSkillType ().ToString ();
		}
		return tmpSkillType;
	}

	//BattleInfo skillAttributeの取得
	public string GetBattleInfoSkillAttribute(string target)
	{
		string tmpSkillAttribute = string.Empty;
		GameBaseStatus tmpStatus = null;
		if (target == "Player") {
			tmpStatus = GameState.GetInstance ().GetPlayer ().status;
		} else {
			tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
		}
		if (tmpStatus != null) {
			tmpSkillAttribute = tmpStatus.battleInfo.GetSkillAttribute ().ToString ();
		}
		return tmpSkillAttribute;
	}
	//BattleInfo skillElementの取得
	public string GetBattleInfoSkillElement(string target)
	{
		string tmpSkillElement = string.Empty;
		GameBaseStatus tmpStatus = null;
		if (target == "Player") {
			tmpStatus = GameState.GetInstance ().GetPlayer ().status;
		} else {
			tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
		}
		if (tmpStatus != null) {
			tmpSkillElement = tmpStatus.battleInfo.GetSkillElement ().ToString ();
		}
		return tmpSkillElement;
	}

	//BattleInfo actionTypeの取得
	public string GetBattleInfoActionType(string target)
	{
		string tmpActionType = string.Empty;
		GameBaseStatus tmpStatus = null;
		if (target == "Player") {
			tmpStatus = GameState.GetInstance ().GetPlayer ().status;
		} else {
			tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
		}
		if (tmpStatus != null) {
			tmpActionType = tmpStatus.battleInfo.actionType.ToString ();
		}
		return tmpActionType;
	}

	//BattleInfo targetの検索
	//対象に指定するとそれに値する結果を返してくる
	public bool IsContainBattleInfoTarget(string target , string monsterID, bool fuzzySearch = false)
	{
		bool result = false;
		GameBaseStatus tmpStatus = null;
		if (target == "Player") {
			tmpStatus = GameState.GetInstance ().GetPlayer ().status;
		} else {
			tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
		}
		if (tmpStatus != null) {
			// An unknown target gives false; fuzzySearch is forwarded unchanged.
			result = tmpStatus.battleInfo.IsContainTarget (monsterID, fuzzySearch);
		}
		return result;
	}
	//updated v275 新たにFloorMonsterIDから対象が含まれているか調べる処理を作成
	public bool IsContainBattleInfoTargetWithFloorMonsterID(string target , string floorMonsterID)
	{
		bool result = false;
		GameBaseStatus tmpStatus = null;
		if (target == "Player") {
			tmpStatus = GameState.GetInstance ().GetPlayer ().status;
		} else {
			tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
		}
		if (tmpStatus != null) {
			// Matches by floor monster ID rather than by monster master ID.
			result = tmpStatus.battleInfo.IsContainTargetWithFloorMonsterID(floorMonsterID);
		}
		return result;
	}

	//BattleInfo skillHistoryの取得
	public int GetBattleInfoSkillHistory(string target, string skillID)
	{
		GameBaseStatus tmpStatus = null;
		if (target == "Player") {
			tmpStatus = GameState.GetInstance ().GetPlayer ().status;
		} else {
			tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
		}
		if (tmpStatus != null) {
			// An unknown target has no history and gives 0.
			return tmpStatus.battleInfo.GetSkillHistory (skillID);
		}
		return 0;
	}

	//BattleInfo SkillHistoryの削除
	public void ClearBattleInfoSkillHistory(string target)
	{
		GameBaseStatus tmpStatus = null;
		if (target == "Player") {
			tmpStatus = GameState.GetInstance ().GetPlayer ().status;
		} else {
			tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
		}
		if (tmpStatus != null) {
			// An unknown target is a no-op.
			tmpStatus.battleInfo.ClearSkillHistory ();
		}
	}

	//updated v269 ハンターのスキルで使用するのでアイテムを所持しているかの判定スクリプトを追加(コストで必要になるため)
	public bool HasItem(string itemID)
	{
		// Relies on GetInventoryItemCount; any count above zero means the item is held.
		return (GetInventoryItemCount (itemID) > 0) ? (true) : (false);
	}

	//updated v269 ハンターのスキルで使用するのでマジックアイテムを所持しているかの判定スクリプトを追加(コストで必要になるため)
	public bool HasMagicItem()
	{
		// Returns true at the first inventory item whose master data names a skill of type
		// MagicAttack. Items with an empty itemID or no skillID are skipped.
		List<InventoryItemInfo> tmpInvItems = GameState.GetInstance ().GetPlayer ().GetInventoryItemInfoList ();
		foreach (InventoryItemInfo tmpInvItem in tmpInvItems) {
			if (string.IsNullOrEmpty (tmpInvItem.itemID)) {
				continue;
			}
			ItemMasterData tmpItemMaster = ItemMasterManager.GetInstance ().GetMasterData (tmpInvItem.itemID);
			if (tmpItemMaster != null && string.IsNullOrEmpty (tmpItemMaster.skillID) == false) {
				SkillMasterData tmpSkillMaster = SkillMasterManager.GetInstance ().GetMasterData (tmpItemMaster.skillID);
				if (tmpSkillMaster.type == SkillMasterData.eType.MagicAttack) {
					return true;
				}
			}
		}
		return false;
	}

	//変身家脱出対象のモンスターリストに含まれているかの判定をします
	//※ファイルから引っ張ってくるようになったのでオールモンスター用のスクリプトに変更１月30日
	public bool IsContainMetamorphosisEscapeMonsterList(string monsterID)
	{
		Debug.Log ("IsContainMetamorphosisEscapeMonsterList\u3000monsterID:" + monsterID);
		// Looks up the monster master ID in the list held by GameState; the log line is written on
		// every call.
		return GameState.GetInstance ().metamorphosisEscapeMonsterList.Contains (monsterID);
	}

	//下層→現層モンスターIDを取得
	//あくまで現層にいるのを下層から持ってきたものには変わりないのでその対応をする
	public string GetTargetFloorMonsterID(string target)
	{
		// Maps a monster master ID to a floor monster ID. The whole array is scanned, so when
		// several monsters share the master ID the last one wins; no match gives null.
		string floorMonsterID = null;
		GameEnemyStatus[] targetStatusArray = GameState.GetInstance ().GetCurrentMonsterStatusArray ();
		foreach (GameEnemyStatus targetStatus in targetStatusArray) {
			if (targetStatus.monsterID == target) {
				floorMonsterID = targetStatus.floorMonsterID;
			}
		}
		return floorMonsterID;
	}

	//Lua書きのパラメータを取得
	public int GetTargetStatus(string target, string key)
	{
		// "level" reads level for the player but monsterLevel for a monster. An unknown key or
		// monster logs an error and returns 0.
		if (target == "Player") {
			GamePlayerStatus tmpStatus = GameState.GetInstance ().GetPlayer ().status;
			if (key == "hp") {
				return tmpStatus.GetCurrentMaxHP ();
			} else if (key == "atk") {
				return tmpStatus.GetCurrentAtk ();
			} else if (key == "def") {
				return tmpStatus.GetCurrentDef ();
			} else if (key == "speed") {
				return tmpStatus.GetCurrentSpeed ();
			} else if (key == "accuracy") {
				return tmpStatus.GetCurrentAccuracy (false);
			} else if (key == "luck") {
				return tmpStatus.GetCurrentLuck ();
			} else if (key == "guard") {
				return tmpStatus.GetCurrentGuard ();
			} else if (key == "level") {
				return tmpStatus.level;
			} else {
				Debug.LogError ("GetTargetStatus key is incorrect value. target:" + target + " key:" + key);
			}
		} else {
			GameEnemyStatus tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if(tmpStatus != null){
				if (key == "hp") {
					return tmpStatus.GetCurrentMaxHP ();
				} else if (key == "atk") {
					return tmpStatus.GetCurrentAtk ();
				} else if (key == "def") {
					return tmpStatus.GetCurrentDef ();
				} else if (key == "speed") {
					return tmpStatus.GetCurrentSpeed ();
				} else if (key == "accuracy") {
					return tmpStatus.GetCurrentAccuracy (false);
				} else if (key == "luck") {
					return tmpStatus.GetCurrentLuck ();
				} else if (key == "guard") {
					return tmpStatus.GetCurrentGuard ();
				} else if (key == "level") {
					return tmpStatus.monsterLevel;
				}else{
					Debug.LogError("GetTargetStatus key is incorrect value. target:" + target + " key:" + key);
				}
			}else{
				Debug.LogError("GetTargetStatus target is incorrect value. target:" + target);
			}
		}
		return 0;
	}

	//プレイヤーの行動を強制的に入れ替えるためのハンター用アクティブスキル用メソッド
	public void SetForceExecuteActiveSkillName (string skillName)
	{
		// Overwrites any earlier value on the player status; this method does not read it.
		GameState.GetInstance ().GetPlayer().status.forceExecuteActiveSkillName = skillName;
	}

	//特定の変化を持っているモンスターの数を考えるためのメソッド
	//ラートベル＆ネビュラと油の関係を想定して製作+現在のフェイズにある変化のみ考慮
	//IDが欲しい時はHasPhaseChangeMonsterID
	public int HasPhaseChangeCount(string phaseName)
	{
		// Enum.Parse throws on an unknown phase name. Every monster in the current status array is
		// counted once at most.
		PhaseChangeMasterData.ePhaseChange phase = (PhaseChangeMasterData.ePhaseChange)System.Enum.Parse (typeof(PhaseChangeMasterData.ePhaseChange), phaseName);
		int count = 0;
		GameEnemyStatus[] tmpStatus = GameState.GetInstance ().GetCurrentMonsterStatusArray ();
		foreach (GameEnemyStatus monster in tmpStatus) {
			//updated v276 h264対応⇒現状のフェイズにあるものし考慮
			if(monster.HasPhaseChange (phase, true, null)){
				count++;
			}
		}
		return count;
	}
	public string HasPhaseChangeMonsterID(string phaseName)
	{
		// Returns the monster master ID, not the floor monster ID, of the first match in array
		// order.
		PhaseChangeMasterData.ePhaseChange phase = (PhaseChangeMasterData.ePhaseChange)System.Enum.Parse (typeof(PhaseChangeMasterData.ePhaseChange), phaseName);
		GameEnemyStatus[] tmpStatus = GameState.GetInstance ().GetCurrentMonsterStatusArray ();
		foreach (GameEnemyStatus monster in tmpStatus) {
			if(monster.HasPhaseChange (phase, true, null)){
				return monster.monsterID;
			}
		}
		return null;
	}

	//ID→モンスター名を取得→フォースファンクション移行
	public string GetMonsterName(string monsterID)
	{
		// An ID with no master data logs an error and returns null.
		MonsterMasterData tmpMaster = MonsterMasterManager.GetInstance ().GetMasterData (monsterID);
		//deugエラー書いた方途中止めれるし
		//luaで変な値を登録しているのも検知できる
		if (tmpMaster != null) {
			return tmpMaster.GetLocalizedName ();
		} else {
			Debug.LogError ("GetMonsterName master is null. monsterID:" + monsterID);
		}
		return null;
	}

	//ターゲット文字列を指定したものの名前を取得
	public string GetTargetName(string target)
	{
		if (target == "Player") {
			// The player's name comes from a localization key and a monster's from its status
			// name; an unknown ID gives null.
			return LocalizedStringManager.GetInstance ().getLocalizedString ("Game_PlayerName_000", true);
		} else {
			GameEnemyStatus tmpStatus = GameState.GetInstance ().GetFloorMonsterStatus (target);
			if (tmpStatus != null) {
				return tmpStatus.name;
			}
		}
		return null;
	}
}
