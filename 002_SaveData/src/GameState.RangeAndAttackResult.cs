/*
 * Works out which map tiles a skill's range string covers, finds where walls or obstacle monsters
 * cut a straight path, decides the outcome of a single attack, and plays the effects that reveal
 * or remove a trap. FindRange reads keywords in the range string and hands the work to
 * FindRangeFront, FindRangeBox or FindRangeRoute, or handles it inline. It reads the shared grid
 * currentMapData, which is indexed [row, column], so a Vector2 index keeps the column in x and the
 * row in y. CalculateAttackResult uses CalculateWallIndex for wall checks and hands its result to
 * a callback, sometimes only after the target's passive skill has run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GameState : StateMachine{

	//罠の影響を再生
	public void PlayTrapInfluence(SkillMasterData.eAttackTrapInfluence attackTrapInfluence, TileInfo info, int row, int col, bool animation = true){
		// Show marks the trap visible and shows its view, adding a particle effect when animated.
		// Remove turns off the trap view's touch events and removes the tile's object info at
		// once, while the view itself is removed right away or only after its "In" animation ends.
		if( info == null ){
			Debug.LogError("GameState PlayTrapInfluence TileInfo is null.");
		}
		TileTrapInfo tileTrapInfo = info.objectInfo as TileTrapInfo;
		// The trap's view is looked up by the floorTrapID stored in the tile's trap info.
		MapItemView mapTrapView = GameViewController.GetInstance().GetMapView().GetMapTrapView(tileTrapInfo.floorTrapID);

		if(attackTrapInfluence == SkillMasterData.eAttackTrapInfluence.Show){
			// The tile data is marked visible even when no view is found, so the game state still
			// changes without a view.
			tileTrapInfo.isHidden = false;
			if(mapTrapView != null){
				mapTrapView.SetActive(true);
				if(animation){
					// The effect is created as a child of the effect panel and placed at the trap
					// view's position.
					GameObject prefab = FileUtility.LoadResource(SHOW_TRAP_EFFECT_PREF_NAME) as GameObject;
					GameObject showTrapEffect = NGUITools.AddChild(GameViewController.GetInstance().GetEffectPanel().gameObject, prefab);
					showTrapEffect.transform.localPosition = mapTrapView.GetPosition();
					ParticleSystem[] particleSystemArray = showTrapEffect.GetComponentsInChildren<ParticleSystem>();
					if(particleSystemArray != null){
						foreach(ParticleSystem effect in particleSystemArray){
							// The renderer's material is copied and the copy is assigned, so the
							// queue change below applies to this renderer's copy.
							Material material = new Material(effect.GetComponent<Renderer>().material);
							// The render queue rises with the row, so effects on lower rows draw
							// after those above them: row 0 gets 3060 and row 1 gets 3060 +
							// MAX_CREATE_MONSTER_SEED_LENGTH.
							material.renderQueue = 3060 + row * MAX_CREATE_MONSTER_SEED_LENGTH;
							effect.GetComponent<Renderer>().material = material;
							effect.Play();
						}
					}
					// The effect object removes itself 1.2 seconds later through
					// DelayRemoveTrapEffect.
					StartCoroutine(DelayRemoveTrapEffect(showTrapEffect));
				}
			}
		}else if(attackTrapInfluence == SkillMasterData.eAttackTrapInfluence.Remove){
			mapTrapView.SetActiveTouchEvent(false);
			if(animation){
				GameObject prefab = FileUtility.LoadResource(REMOVE_TRAP_EFFECT_PREF_NAME) as GameObject;
				GameObject trapEffect = NGUITools.AddChild(GameViewController.GetInstance().GetEffectPanel().gameObject, prefab);
				trapEffect.transform.localPosition = mapTrapView.GetPosition();
				ParticleSystem[] particleSystemArray = trapEffect.GetComponentsInChildren<ParticleSystem>();
				if(particleSystemArray != null){
					foreach(ParticleSystem effect in particleSystemArray){
						Material material = new Material(effect.GetComponent<Renderer>().material);
						material.renderQueue = 3060 + row * MAX_CREATE_MONSTER_SEED_LENGTH;
						effect.GetComponent<Renderer>().material = material;
						effect.Play();
					}
				}
				StartCoroutine(DelayRemoveTrapEffect(trapEffect));
				// With animation, the view object leaves the map view only in the completion
				// callback, after the "In" animation has played.
				mapTrapView.PlayAnimation(MapItemView.eAnim.In, delegate() {
					GameViewController.GetInstance().GetMapView().RemoveMapObjectInfo(row, col);
				}, true);
			}else{
				GameViewController.GetInstance().GetMapView().RemoveMapObjectInfo(row, col);
			}
			// The game-state object info goes away right now in both branches, so game logic sees
			// the trap as gone while its view may still be animating.
			GetInstance().RemoveObjectInfo(row, col);
		}
	}

	//罠除去する際のパーティクル遅延を
	IEnumerator DelayRemoveTrapEffect(GameObject showTrapEffect){
		// Waits long enough for the trap particles to play, then destroys the whole effect object.
		yield return new WaitForSeconds(1.2f);
		Destroy(showTrapEffect);
		showTrapEffect = null;
	}

	//攻撃範囲の切り替え
	public Vector2[] FindRange(string range, string caller = "Player", bool isPerforate = true){
		List<Vector2> indexList = new List<Vector2>();
		// currentMapData is indexed [row, column], so dimension 0 counts rows and dimension 1
		// counts columns.
		int mapVertical  = currentMapData.GetLength(0);	//マップの列
		int mapHorizontal = currentMapData.GetLength(1);	//マップの行
		int launchSameColumDrag = 0;

		Vector2 currentIndex = Vector2.zero;	//現在地
		if(caller == "Player"){
			currentIndex = player.status.GetCurrentIndex();
		}else{
			// If no monster has this ID, the origin stays at (0,0).
			GameEnemyStatus callerMonsterStatus = GetFloorMonsterStatus(caller);
			if(callerMonsterStatus != null){
				currentIndex = callerMonsterStatus.GetCurrentIndex();
			}
		}

		Vector2 nextIndex = Vector2.zero; //一つ先

		// While the player is following a drag path, the player's origin is the path entry at
		// _currentPlayerDragColum and nextIndex is the entry after it, which gives the facing
		// direction. For a monster, nextIndex is the player's tile. At the last entry of the path,
		// nextIndex stays (0,0).
		if(currentDragIndexArray != null && _currentPlayerDragColum < currentDragIndexArray.Length){
			launchSameColumDrag = _currentPlayerDragColum + 1;
			if(caller == "Player"){
				currentIndex = currentDragIndexArray[_currentPlayerDragColum];
				if(currentDragIndexArray.Length > launchSameColumDrag){
					nextIndex = currentDragIndexArray[launchSameColumDrag];
				}
			}else{
				nextIndex = player.status.GetCurrentIndex();
			}
		}else if(currentDragIndexArray != null && _currentPlayerDragColum >= currentDragIndexArray.Length){
			Debug.LogError("GameState FindRange currentDragIndexArray Array index is out of range. _currentPlayerDragColum:" + _currentPlayerDragColum + " currentDragIndexArray.Length:" + currentDragIndexArray.Length);
		}

		//前方
		if(range.Contains("Front") && currentDragIndexArray != null && currentDragIndexArray.Length > launchSameColumDrag){
			indexList.AddRange(FindRangeFront(range, currentIndex, nextIndex, isPerforate));
		}else if(range.Contains("Box")){	//範囲
			BaseSSCharacterView.eDirection dir = BaseSSCharacterView.eDirection.None;
			if(range.Contains("Center")){
				// The map centre uses integer division: a map 7 columns wide and 5 rows high gives
				// (3,2).
				currentIndex = new Vector2(Mathf.Floor(mapHorizontal / 2), Mathf.Floor(mapVertical / 2) );
			}else if(range.Contains("Up")){
				dir = BaseSSCharacterView.eDirection.Up;
			}else if(range.Contains("Down")){
				dir = BaseSSCharacterView.eDirection.Down;
			}else if(range.Contains("Left")){
				dir = BaseSSCharacterView.eDirection.Left;
			}else if(range.Contains("Right")){
				dir = BaseSSCharacterView.eDirection.Right;
			}

			// "_2" gives hor = ver = 2, and "_2_3" gives hor 2 and ver 3. route is their sum and
			// sets the walking distance when walls must be respected.
			string[] line = range.Split(new string[]{"_"}, StringSplitOptions.RemoveEmptyEntries);
			if( !string.IsNullOrEmpty(line[1]) ){
				int hor = int.Parse(line[1]);
				int ver = hor;
				if( line.Length > 2 && !string.IsNullOrEmpty(line[2]) ){
					ver = int.Parse(line[2]);
				}
				int route = hor + ver;
				if(dir != BaseSSCharacterView.eDirection.None){
					// For a directional box, hor is halved so it becomes a half-width. Example: Up
					// with 3 and 2 gives route 5, hor 1 and ver 2, which covers columns x-1..x+1
					// and rows y-2..y-1.
					hor = (int)Mathf.Floor(hor / 2);    //切り捨て
				}
				// Left and Right swap the axes, so the same 3 and 2 give columns x-2..x-1 and rows
				// y-1..y+1.
				if(dir == BaseSSCharacterView.eDirection.Left || dir == BaseSSCharacterView.eDirection.Right){
					int tmp = hor;
					hor = ver;
					ver = tmp;
				}

				List<Vector2> boxIndexList = null;
				string rangeCheckType = null;
				// Piercing ranges collect candidates from a plain square: the range itself, or
				// "Box_N" where N is the larger half-size, so the square covers the directional
				// rectangle. Non-piercing ranges collect only tiles walkable within route steps,
				// or route/2 for a direction, so walls limit the area.
				if(isPerforate){
					if(dir == BaseSSCharacterView.eDirection.None){
						rangeCheckType = range;
					}else{
						rangeCheckType = "Box_";
						rangeCheckType += (hor <= ver ? ver : hor);
					}
				}else{
					if(dir == BaseSSCharacterView.eDirection.None){
						// Example: non-piercing "Box_2" becomes "Route_4": tiles reachable in four
						// open steps, later trimmed to the 5x5 square.
						rangeCheckType = "Route_" + route;
					}else{
						rangeCheckType = "Route_" + (route / 2);
					}
				}

				if(rangeCheckType.Contains("Box")){
					boxIndexList = FindRangeBox(rangeCheckType, currentIndex, nextIndex);
				}else if(rangeCheckType.Contains("Route")){
					boxIndexList = FindRangeRoute(rangeCheckType, currentIndex, nextIndex);
				}

				// Candidates are trimmed to the rectangle. The directional cases leave out the
				// origin's own row or column, and Up means a lower y, which matches FindRoute,
				// where top leads to y - 1.
				if(boxIndexList != null){
					foreach(Vector2 point in boxIndexList){
						if(dir == BaseSSCharacterView.eDirection.None){
							if(currentIndex.x - hor <= point.x && currentIndex.x + hor >= point.x && currentIndex.y - ver <= point.y && currentIndex.y + ver >= point.y){
								indexList.Add(point);
							}
						}else if(dir == BaseSSCharacterView.eDirection.Up){
							if(currentIndex.x - hor <= point.x && currentIndex.x + hor >= point.x && currentIndex.y - ver <= point.y && currentIndex.y - 1 >= point.y){
								indexList.Add(point);
							}
						}else if(dir == BaseSSCharacterView.eDirection.Down){
							if(currentIndex.x - hor <= point.x && currentIndex.x + hor >= point.x && currentIndex.y + 1 <= point.y && currentIndex.y + ver >= point.y){
								indexList.Add(point);
							}
						}else if(dir == BaseSSCharacterView.eDirection.Left){
							if(currentIndex.x - hor <= point.x && currentIndex.x - 1 >= point.x && currentIndex.y - ver <= point.y && currentIndex.y + ver >= point.y){
								indexList.Add(point);
							}
						}else if(dir == BaseSSCharacterView.eDirection.Right){
							if(currentIndex.x + 1 <= point.x && currentIndex.x + hor >= point.x && currentIndex.y - ver <= point.y && currentIndex.y + ver >= point.y){
								indexList.Add(point);
							}
						}
					}
				}
			}
		}else if(range.Contains("Route")){	//通路
			// Tiles reachable by walking through open tile sides, up to the step count in the
			// string.
			indexList.AddRange(FindRangeRoute(range, currentIndex, nextIndex));
		}else if(range.Contains("Line")){	//線
			bool isToWallCollision = range.Contains("ToWallCollision");
			string[] line = range.Split(new string[]{"_"}, StringSplitOptions.RemoveEmptyEntries);
			// targetIndex here holds the tile size in map units, not an index.
			Vector2 targetIndex   = MapView.GetTileSize();
			Vector2 targetPoint   = Vector2.zero;  //ターゲット位置
			// "Line_x_y" aims at column x, row y. Without both numbers the aim point stays at tile
			// (0,0).
			if(line.Length >= 3){
				targetPoint.x = float.Parse(line[1]);
				targetPoint.y = float.Parse(line[2]);
			}
			// Positions are tile root positions in map space, found by row then column.
			Vector2 startPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)currentIndex.y, (int)currentIndex.x);
			Vector2 endPosition   = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)targetPoint.y, (int)targetPoint.x);
			//強制的に向く方向へ補正する
			if(isToWallCollision){
				// ToWallCollision keeps the angle toward the target but stretches the segment to
				// tile width times the row count, so it runs past the target toward the map edge.
				float toWallCollisionRange = targetIndex.x * mapVertical;
				float correctionAngle = Mathf.Atan2(endPosition.y - startPosition.y, endPosition.x - startPosition.x);
				endPosition.x = startPosition.x + toWallCollisionRange * Mathf.Cos(correctionAngle);
				endPosition.y = startPosition.y + toWallCollisionRange * Mathf.Sin(correctionAngle);
			}
			for(int row = 0;row < mapVertical;row ++){
				for(int column = 0;column < mapHorizontal;column ++){
					Vector2 pos = GameViewController.GetInstance().GetMapView().GetTileRootPosition(row, column);
					// A tile counts when the segment crosses its tile-sized rectangle centred on
					// its root position. All values are cut to int first. The origin tile always
					// counts, since the segment starts at its centre.
					if( IsOverlappedLineSegmentToRect(((int)startPosition.x), ((int)startPosition.y), ((int)endPosition.x), ((int)endPosition.y),  ((int)(pos.x - targetIndex.x / 2)), ((int)(pos.y - targetIndex.y / 2)),  ((int)targetIndex.x), ((int)targetIndex.y)) )
					{
						Vector2 point = new Vector2(column, row);
						indexList.Add(point);
					}
				}
			}
			if(indexList.Count > 0){
				//射程に近い順に並び替え
				bool isAscendingOrder = !range.Contains("DescendingOrder");
				// Sorting by squared distance from the start gives tiles in the order the line
				// reaches them; DescendingOrder reverses this.
				indexList.Sort(delegate(Vector2 a, Vector2 b) {
					Vector2 aPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)a.y, (int)a.x);
					Vector2 bPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)b.y, (int)b.x);
					float aDistance = (startPosition - aPosition).sqrMagnitude;
					float bDistance = (startPosition - bPosition).sqrMagnitude;
					return isAscendingOrder ? aDistance.CompareTo(bDistance) : bDistance.CompareTo(aDistance);
				});
				if(isPerforate == false && indexList.Count > 1){
					//貫通しない場合、壁に衝突した位置で打ち切る
					for(int i = 0;i < indexList.Count - 1;i ++){
						Vector2 result = CalculateWallIndex(indexList[i], indexList[i + 1]);
						if(result.x >= 0){
							indexList.RemoveRange(i + 1, indexList.Count - (i + 1));
							break;
						}
					}
				}
			}
		}else if(range.Contains("All")){	//マップ全体
			// Every tile, row by row.
			for(int row = 0;row < mapVertical;row ++){
				for(int column = 0;column < mapHorizontal;column ++){
					Vector2 point = new Vector2(column, row);
					indexList.Add(point);
				}
			}
		}else if(range.Contains("Targets")){	//干渉吸引用
			// Format "Targets=Player|id|id": each name becomes that unit's current tile, and names
			// with no matching monster are skipped.
			string workString = range.Replace("Targets=", string.Empty);
			string[] targetWorks = workString.Split(new string[]{"|"}, StringSplitOptions.RemoveEmptyEntries);
			if(targetWorks != null && targetWorks.Length > 0){
				foreach(string targetWork in targetWorks){
					GameBaseStatus targetStatus = null;
					if(targetWork == "Player"){
						targetStatus = player.status;
					}else{
						targetStatus = GetFloorMonsterStatus(targetWork);
					}
					if(targetStatus != null){
						indexList.Add(targetStatus.GetCurrentIndex());
					}
				}
			}
		}

		return indexList.ToArray();
	}

	//前方
	List<Vector2> FindRangeFront(string range, Vector2 currentIndex, Vector2 nextIndex, bool isPerforate = true){
		// Steps from the origin in the direction of nextIndex. Each axis is clamped to -1..1, so
		// diagonals are possible. Example: origin (2,3), next (3,3), "Front_3" gives (3,3), (4,3),
		// (5,3). The walk stops early once the next step would leave the map.
		List<Vector2> indexList = new List<Vector2>();
		int mapVertical  = currentMapData.GetLength(0);	//マップの列
		int mapHorizontal = currentMapData.GetLength(1);	//マップの行

		string[] line = range.Split(new string[]{"_"}, StringSplitOptions.RemoveEmptyEntries);
		if( !string.IsNullOrEmpty(line[1]) ){
			int distance = int.Parse(line[1]);
			Vector2 dir = nextIndex - currentIndex;
			dir.x = Mathf.Clamp(dir.x, -1, 1);
			dir.y = Mathf.Clamp(dir.y, -1, 1);

			Vector2 frontIndex = currentIndex + dir;
			while(distance > 0){
				indexList.Add(frontIndex);
				frontIndex += dir;
				distance --;

				Vector2 wallIndex = new Vector2(-1, -1);
				// When not piercing, the wall check runs from the origin to the tile about to be
				// added. If a wall blocks the right side of (3,3), the check to (4,3) finds it,
				// and the list ends at (3,3).
				if(!isPerforate){
					wallIndex = CalculateWallIndex(currentIndex, frontIndex);
				}
				if(frontIndex.x < 0 || frontIndex.x >= mapHorizontal || frontIndex.y < 0 || frontIndex.y >= mapVertical || wallIndex.x >= 0){
					distance = 0;
				}
			}
		}

		return indexList;
	}

	//範囲
	List<Vector2> FindRangeBox(string range, Vector2 currentIndex, Vector2 nextIndex){
		// Collects the rectangle from (x-hor, y-ver) to (x+hor, y+ver) row by row and skips tiles
		// off the map. Example: "Box_1" at (0,0) gives (0,0), (1,0), (0,1), (1,1).
		List<Vector2> indexList = new List<Vector2>();
		int mapVertical  = currentMapData.GetLength(0);	//マップの列
		int mapHorizontal = currentMapData.GetLength(1);	//マップの行

		string[] line = range.Split(new string[]{"_"}, StringSplitOptions.RemoveEmptyEntries);
		if( !string.IsNullOrEmpty(line[1]) ){
			if(range.Contains("Center")){
				currentIndex = new Vector2(Mathf.Floor(mapHorizontal / 2), Mathf.Floor(mapVertical / 2) );
			}

			int hor = int.Parse(line[1]);
			int ver = hor;
			if( line.Length > 2 && !string.IsNullOrEmpty(line[2]) ){
				ver = int.Parse(line[2]);
			}
			Vector2 startPoint = new Vector2(currentIndex.x - hor, currentIndex.y - ver);
			for(int row = (int)startPoint.y;row <= ((int)startPoint.y + ver * 2);row ++){
				for(int column = (int)startPoint.x;column <= ((int)startPoint.x + hor * 2);column ++){
					if(row >= 0 && column >= 0 && row < mapVertical && column < mapHorizontal){
						Vector2 point = new Vector2(column, row);
						indexList.Add(point);
					}
				}
			}
		}

		return indexList;
	}

	//通路
	private List<Vector2> FindRangeRoute(string range, Vector2 currentIndex, Vector2 nextIndex){
		// Builds "Route_N" level by level. Level 0 holds the open neighbours of the origin. Level
		// i expands every pivot from level i-1 but never steps straight back to the tile it came
		// from. The levels are then merged in order with duplicates removed. N of 0 gives an empty
		// list.
		List<Vector2> workRoot = new List<Vector2>();
		string[] line = range.Split(new string[]{"_"}, StringSplitOptions.RemoveEmptyEntries);
		if( !string.IsNullOrEmpty(line[1]) ){
			int rootLength = int.Parse(line[1]);
			List<FindPivot>[] pivotArray = new List<FindPivot>[rootLength];
			for(int i = 0;i < rootLength;i ++){
				if(i == 0){
					// Passing the origin as its own prev excludes nothing, since no neighbour
					// equals the tile itself.
					pivotArray[i] = FindRoute(currentIndex, currentIndex);
				}else{
					pivotArray[i] = new List<FindPivot>();
					foreach(FindPivot pivot in pivotArray[i - 1]){
						pivotArray[i].AddRange(FindRoute(pivot.root, pivot.prev));
					}
				}
			}

			for(int i = 0;i < rootLength;i ++){
				foreach(FindPivot pivot in pivotArray[i]){
					if(workRoot.Contains(pivot.root) == false){
						workRoot.Add(pivot.root);
					}
				}
			}
		}

		return workRoot;
	}
	/// <summary>
	/// Returns the neighbours up, down, left and right whose side on the root tile is Pass and that
	/// lie inside the map, leaving out prev. Only the root tile's wall flag is read, not the
	/// neighbour's facing side. Each FindPivot records the reached tile and the tile it came from.
	/// </summary>
	private List<FindPivot> FindRoute(Vector2 root, Vector2 prev){
		List<FindPivot> workRoot = new List<FindPivot>();
		int mapVertical  = currentMapData.GetLength(0);	//マップの列
		int mapHorizontal = currentMapData.GetLength(1);	//マップの行

		Vector2 targetPos = new Vector2(root.x, root.y - 1);
		if(targetPos.y >= 0 && currentMapData[(int)root.y, (int)root.x].top == TileInfo.eWall.Pass && targetPos != prev){
			FindPivot pivot = new FindPivot(targetPos, root);
			workRoot.Add(pivot);
		}
		targetPos = new Vector2(root.x, root.y + 1);
		if(targetPos.y < mapVertical && currentMapData[(int)root.y, (int)root.x].bottom == TileInfo.eWall.Pass && targetPos != prev){
			FindPivot pivot = new FindPivot(targetPos, root);
			workRoot.Add(pivot);
		}
		targetPos = new Vector2(root.x - 1, root.y);
		if(targetPos.x >= 0 && currentMapData[(int)root.y, (int)root.x].left == TileInfo.eWall.Pass && targetPos != prev){
			FindPivot pivot = new FindPivot(targetPos, root);
			workRoot.Add(pivot);
		}
		targetPos = new Vector2(root.x + 1, root.y);
		if(targetPos.x < mapHorizontal && currentMapData[(int)root.y, (int)root.x].right == TileInfo.eWall.Pass && targetPos != prev){
			FindPivot pivot = new FindPivot(targetPos, root);
			workRoot.Add(pivot);
		}

		return workRoot;
	}

	//スキル使用可能判断
	public bool IsExistTargetRange(string range, string caller){
		// True only when the player's tile is inside the range computed from the caller, using
		// FindRange's default piercing.
		Vector2[] targetIndexArray = FindRange(range, caller);
		if(targetIndexArray != null){
			Vector2 targetIndex = player.status.GetCurrentIndex();
			foreach(Vector2 index in targetIndexArray){
				if(index == targetIndex){
					return true;
				}
			}
		}
		return false;
	}

	//壁の衝突位置を計算
	public Vector2 CalculateWallIndex(Vector2 root, Vector2 target, bool isCalculateObstacle = false){
		// Returns (-1,-1) when nothing blocks; otherwise returns the stop tile. Only pairs in the
		// same row or column are walked, and any other pair, or root equal to target, returns
		// (-1,-1). Example: root (1,2), target (4,2), right side of (2,2) Blocked: (1,2) passes,
		// then (2,2) stops the walk and (3,2) is returned, the first tile beyond the wall.
		Vector2 result = new Vector2(-1, -1);
		int findLinear = 0;    //計算
		Vector2 dir = Vector2.zero;
		if(root.y == target.y){
			//横柱
			if(root.x < target.x){
				dir.x = 1;
			}else if(root.x > target.x){
				dir.x = -1;
			}
			findLinear = (int)Mathf.Abs(root.x - target.x);
		}else if(root.x == target.x){
			//縦柱
			if(root.y < target.y){
				dir.y = 1;
			}else if(root.y > target.y){
				dir.y = -1;
			}
			findLinear = (int)Mathf.Abs(root.y - target.y);
		}

		if(dir != Vector2.zero){
			int mapVertical  = currentMapData.GetLength(0);	//マップの列
			int mapHorizontal = currentMapData.GetLength(1);	//マップの行

			Vector2 nextIndex = new Vector2(root.x, root.y);
			while(findLinear > 0){
				if(nextIndex.x < 0 || nextIndex.x >= mapHorizontal || nextIndex.y < 0 || nextIndex.y >= mapVertical){
					//範囲外
					break;
				}

				GameEnemyStatus obstacleMonsterStatus = null;
				TileInfo info = currentMapData[(int)nextIndex.y, (int)nextIndex.x];
				// With isCalculateObstacle, a monster flagged isObstacle on any tile walked,
				// including root, returns that tile itself instead of the tile beyond it.
				if(isCalculateObstacle && info.type == TileInfo.eType.Monster){
					TileEnemyInfo tmp = info.objectInfo as TileEnemyInfo;
					if(tmp != null){
						obstacleMonsterStatus = tmp.status;
					}
				}
				if(obstacleMonsterStatus != null && obstacleMonsterStatus.isObstacle){
					//通行不可能なモンスター
					result = nextIndex;
					break;
				}

				info = currentMapData[(int)nextIndex.y, (int)nextIndex.x];
				nextIndex = nextIndex + dir;
				// The tile's side facing the direction of travel is read, and nextIndex has
				// already moved on, which is why the tile past the wall is returned.
				if(dir.y < 0 && info.top == TileInfo.eWall.Blocked){
					//上
					result = nextIndex;
					break;
				}else if(dir.y > 0 && info.bottom == TileInfo.eWall.Blocked){
					//下
					result = nextIndex;
					break;
				}else if(dir.x < 0 && info.left == TileInfo.eWall.Blocked){
					//左
					result = nextIndex;
					break;
				}else if(dir.x > 0 && info.right == TileInfo.eWall.Blocked){
					//右
					result = nextIndex;
					break;
				}
				findLinear --;
			}
		}
		return result;
	}

	//	移動済みか
	public bool IsMovedTile(Vector2 index){
		// True when the index matches a path entry before currentPlayerDragColum, meaning a tile
		// already walked on this drag.
		if(currentDragIndexArray != null && currentPlayerDragColum > 0){
			for(int i = 0;i < currentPlayerDragColum;i ++){
				if(currentDragIndexArray[i] == index){
					return true;
				}
			}
		}
		return false;
	}

	//	壁か
	public bool IsBlockTile(Vector2 index){
		// Anything outside the map also counts as a block.
		int mapVertical  = currentMapData.GetLength(0);	//マップの列
		int mapHorizontal = currentMapData.GetLength(1);	//マップの行
		return (int)index.x < 0 || (int)index.x >= mapHorizontal || (int)index.y < 0 || (int)index.y >= mapVertical || currentMapData[(int)index.y, (int)index.x].type == TileInfo.eType.Block;
	}

	//攻撃結果の計算
	private void CalculateAttackResult(string caller, string target, bool isBuffForceHit, bool isBuffForceCritical, Action<AttackResult> resultCallback, bool isRoundAttack = false){
		// Settles one attack in this order: wall check, hit roll, critical, guard, forced miss.
		// The result is written on the caller as a string. On Hit or Critical against a target
		// that can act, the target's on-hit passive skill may overwrite the result, and then the
		// callback runs from that skill's completion delegate. Otherwise the callback runs at the
		// end.
		GameBaseStatus callerStatus = null;
		GameBaseStatus targetStatus = null;

		if(caller == "Player"){
			callerStatus = player.status;
		}else{
			callerStatus = GetFloorMonsterStatus(caller); 
			if(callerStatus == null){ Debug.LogError("CalculateAttackResult callerStatus is null. caller:" + caller); }
		}

		if(target == "Player"){
			targetStatus = player.status;
		}else{
			targetStatus = GetFloorMonsterStatus(target);
			if(targetStatus == null){ Debug.LogError("CalculateAttackResult targetStatus is null. target:" + target); }
		}	

		int hitRateOfGuard = 0;				//命中率
		int diceOfGuard = 0;				//ガードダイス
		// Random.Range with int bounds leaves out the maximum, so the roll is 1..100.
		int randomRateOfHit = UnityEngine.Random.Range(1, 101);	//命中率ダイス
		bool isTargetIsStopAction = false;	//行動可能か
		bool isTargetIsMetamorphosis = false;//異常状態
		bool isTargetIsGhost = false;		//ゴースト
		bool isTargetIsSmall = false;		//小
		bool isForceMissMode = false;		//強制ミス
		bool isPerforate = false;			//貫通
		bool isForceCritical = false;		//確定クリティカル
		bool isForceHit = false;			//確定ヒット
		bool isTargetDeath = false;			//対象が即死可能
		bool isCallerDeath = false;			//即死攻撃
		bool isPhaseChangeFalcon = false;	//鷲に化ける
		SkillMasterData currentCallerSkillMasterData = null;	//攻撃側の実行されたスキルデータ
		SkillMasterData.eAttribute currentSkillAttribute = SkillMasterData.eAttribute.None;	//スキル属性を保存

		AttackResult resultObject = new AttackResult();
		resultObject.wallIndex = new Vector2(-1, -1);
		resultObject.attackTargetStatus = targetStatus;

		currentCallerSkillMasterData = callerStatus.GetDuringExecutionSkillData();
		// True when the target has no StopAction phase and is not an obstacle, that is, when it
		// can act. When false, the attack lands automatically and guard is skipped.
		isTargetIsStopAction = !targetStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true) && !targetStatus.isObstacle;
		int tmpRate = caller == "Player" ? player.status.GetCurrentAccuracy(false) : callerStatus.GetCurrentAccuracy(false);
		if(currentCallerSkillMasterData != null && currentCallerSkillMasterData.replaceAccuracy > 0){
			tmpRate = currentCallerSkillMasterData.replaceAccuracy;
		}
		int hitRateWithoutGuard = targetStatus.GetCurrentSubAccuracy();
		// Example: accuracy 90 and target sub accuracy 15 give 75, so a roll of 1..75 hits. A
		// positive replaceAccuracy on the skill replaces the attacker's accuracy.
		hitRateOfGuard = (int)Mathf.Clamp(tmpRate - hitRateWithoutGuard, 0, 100);
		int unitLuk = caller == "Player" ? player.status.GetCurrentLuck() : callerStatus.GetCurrentLuck();
		isTargetDeath = targetStatus.isEnableDeath;
		isPhaseChangeFalcon = targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Falcon, true);

		isTargetIsMetamorphosis = targetStatus.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis, true);
		isTargetIsGhost = targetStatus.HasPhaseType(PhaseChangeMasterData.eType.Ghost, true);
		isTargetIsSmall = targetStatus.HasPhaseType(PhaseChangeMasterData.eType.Small, true);
		isForceMissMode = targetStatus.GetUniqueDataDictionaryBoolValue("isForceMissMode");

		if(currentCallerSkillMasterData != null){
			isPerforate = currentCallerSkillMasterData.isPerforate;
			isForceCritical = currentCallerSkillMasterData.isForceCritical;
			isForceHit = currentCallerSkillMasterData.isHit;
			// An instant-kill hit needs both the skill's isDeath and the target's isEnableDeath.
			isCallerDeath = isTargetDeath && currentCallerSkillMasterData.isDeath;
			currentSkillAttribute = currentCallerSkillMasterData.attribute;	//スキル属性
			if(isRoundAttack){
				// A round attack uses the skill's roundAttackAccuracy in place of the normal rate
				// for the hit roll only.
				hitRateOfGuard = (int)Mathf.Clamp(currentCallerSkillMasterData.roundAttackAccuracy - hitRateWithoutGuard, 0, 100);
			}

			if(!isPerforate){
				if(currentSkillAttribute != SkillMasterData.eAttribute.Magic){
					// Non-piercing, non-magic skills look for walls between the two units.
					// Obstacle monsters only block monster callers that are not obstacles
					// themselves. Without skill data, no wall check is made.
					resultObject.wallIndex = CalculateWallIndex(callerStatus.GetCurrentIndex(), targetStatus.GetCurrentIndex(), caller != "Player" && !callerStatus.isObstacle);
				}
			}
		}

		MonsterView monsterView;
		// A "Critical" countdown that has reached zero forces both hit and critical and hides that
		// monster's critical display.
		if(callerStatus.countdownActionName == "Critical" && callerStatus.remainActionNoticeCount == 0){
			isForceCritical = true;
			isForceHit = true;
			if(caller != "Player"){
				monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
				if(monsterView != null){
					monsterView.GetHPBarView().HideCriticalDisplayAnimation();
				}
			}
		}

		bool isSpecialPowerCritical = false;	//特能のクリティカル発動
		// The special-power request is used up here: it forces a hit, resets _battleAttackCount,
		// and later gives a critical through the last branch.
		if( callerStatus.specialPowerCriticalRequest ){
			isForceHit = true;
			_battleAttackCount = 0;
			callerStatus.specialPowerCriticalRequest = false;

			isSpecialPowerCritical = true;
		}

		if(isBuffForceHit){
			isForceHit = true;
		}
		if(isBuffForceCritical){
			isForceCritical = true;
		}

		if(resultObject.wallIndex.x < 0 && resultObject.wallIndex.y < 0){
			if(currentSkillAttribute != SkillMasterData.eAttribute.Magic){
				bool isReverseMove = false;
				if(isPhaseChangeFalcon){
					// Against a Falcon target, an attacker more than one unit away blocks the
					// normal hit path unless a buff forces the hit; a diagonal neighbour at about
					// 1.41 already counts. Only instant kill or forced critical still land.
					float distance = (callerStatus.GetCurrentIndex() - targetStatus.GetCurrentIndex()).magnitude;
					if(distance > 1.0f && isBuffForceHit == false){
						isReverseMove = true;
					}
				}

				resultObject.result = eAttackResult.Hit;
				if(isCallerDeath
				|| isForceCritical
				|| (!isReverseMove
				&& (randomRateOfHit <= hitRateOfGuard || !isTargetIsStopAction || isForceHit || isTargetIsMetamorphosis)) 
				){
					bool judgeCritical = false;
					// The critical check runs on player turns where CalculateBattleTurnCount() % 5
					// == 0, including 0, or when a critical is forced. On those player turns, luck
					// is the chance: luck 30 gives a critical on a roll of 1..30.
					if((CalculateBattleTurnCount() % 5 == 0 && caller == "Player")
						|| isForceCritical || isSpecialPowerCritical){
						if(isForceCritical){
							judgeCritical = true;
						}else if(caller == "Player" && !isSpecialPowerCritical){
							hitRateOfGuard = unitLuk;
							if(isDebugForceSuccessSkill){	//Debug用、確定成功
								hitRateOfGuard = 100;
							}
							if(hitRateOfGuard > 0){
								diceOfGuard = UnityEngine.Random.Range(1, 101);
								if(diceOfGuard <= hitRateOfGuard){
									//ダイスが運以下ならクリティカル
									judgeCritical = true;
								}
							}
						}else{
							judgeCritical = true;
						}
					}

					bool isSmall = callerStatus.HasPhaseType(PhaseChangeMasterData.eType.Small, true);
					// An attacker in the Small phase never scores a critical.
					if(judgeCritical && isSmall == false){
						resultObject.result = eAttackResult.Critical;
					}
				}else{
					// A dead target keeps Hit instead of Miss.
					if(targetStatus.IsDead() == false){
						resultObject.result = eAttackResult.Miss;
					}
				}

				//ガード判定
				if(!isCallerDeath && !isForceHit){
					if(isTargetIsStopAction && isTargetIsMetamorphosis == false && targetStatus.IsDead() == false){
						diceOfGuard = UnityEngine.Random.Range(1, 101);
						int targetUnitGuardRate = (target == "Player" ? player.status.GetCurrentGuard() : targetStatus.GetCurrentGuard());
						if(targetUnitGuardRate > 0){
							// Example: accuracy 80 and guard 30 give 50, so a roll of 51..100
							// turns the result into Guard. Guard can replace Critical or Miss, and
							// uses the base rate even for round attacks.
							hitRateOfGuard = (int)Mathf.Clamp(tmpRate - targetUnitGuardRate, 0, 100);
							if(diceOfGuard > hitRateOfGuard){
								resultObject.result = eAttackResult.Guard;
							}
						}
					}
				}
			}else{	//魔法はガード及びそれに絡む不可能判定はなし
				// Magic always counts as Hit at this point, with no critical roll.
				resultObject.result = eAttackResult.Hit;
			}

			//強制ミス
			if(isTargetIsGhost || isTargetIsSmall || isForceMissMode){
				resultObject.result = eAttackResult.Miss;
			}
		}else{	//衝突判定
			resultObject.result = eAttackResult.HitWall;
		}

		callerStatus.attackResult = resultObject.result.ToString();
		//攻撃判定の発生時、相手が発動できるパッシブがあれば処理する
		bool isEndSearch = false;
		if(resultObject.result == eAttackResult.Hit || resultObject.result == eAttackResult.Critical){
			if(!targetStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true)){
				//パッシブ発動可能
				if(target == "Player"){
					//対象がプレイヤー
					string skillName = player.status.GetPassiveHitSkillName(callerStatus.floorUniqueID);
					if(!string.IsNullOrEmpty(skillName)){
						isEndSearch = true;
						GameSkillFunctions.GetInstance().ExecuteSkill(skillName, delegate(bool result) {
							if(!string.IsNullOrEmpty(player.status.passiveHitSkillResult)){
								// The passive skill leaves its outcome as an enum name, which is
								// read and cleared so the next attack starts clean.
								resultObject.result = (eAttackResult)Enum.Parse(typeof(eAttackResult), player.status.passiveHitSkillResult);
								player.status.passiveHitSkillResult = null;
							}

							if(resultCallback != null){ resultCallback(resultObject); }
						}, "Player", callerStatus.floorUniqueID);
					}
				}else{
					//対象がモンスター
					GameEnemyStatus monsterStatus = GetFloorMonsterStatus(target);
					string skillName = monsterStatus.GetOnHitSkillName();
					if(!string.IsNullOrEmpty(skillName)){
						isEndSearch = true;
						GameSkillFunctions.GetInstance().ExecuteSkill(skillName, delegate(bool result) {
							if(!string.IsNullOrEmpty(monsterStatus.passiveHitSkillResult)){
								resultObject.result = (eAttackResult)Enum.Parse(typeof(eAttackResult), monsterStatus.passiveHitSkillResult);
								monsterStatus.passiveHitSkillResult = null;
							}

							if(resultCallback != null){ resultCallback(resultObject); }
						}, monsterStatus.floorMonsterID, callerStatus.floorUniqueID);
					}
				}
			}
		}

		// Runs at once when no passive skill took over delivering the result.
		if(!isEndSearch && resultCallback != null){ resultCallback(resultObject); }
	}
}
