/*
 * Helper methods for skills on a tile-grid dungeon. They pick destination tiles: a random free
 * tile, free neighbours of a target, or the nearest free tile. They turn a target name ("Player"
 * or a floor monster ID) into a status, view, screen position or grid index. They also drive skill
 * execution. ExecuteSkill runs the Lua skill function. It then replays, one by one, any
 * reflections that UpdateReflectionSkillDataList queued in reflectionSkillDataList during that
 * run. After that, each living monster may fire its counter skill. Every stage is chained through
 * callbacks, so the stages never overlap, and isActiveSkill is cleared in the last callback. Grid
 * indices are Vector2(column, row), while map arrays are read as [row, col].
 */
using SLua;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;



public partial class GameSkillFunctions : MonoBehaviour
{
#region Private Methods

		/// <summary>
	    /// 動ける方向を計算する
	    /// </summary>
		[DoNotToLua]
		Vector2 CalculateEnabledMoveDirection(Vector2 diff, Vector2 pulledIndex, TileInfo pulledTileInfo, int searchCount)
		{
				// First pass: the step is chosen on the dominant axis of diff and points against
				// its sign. For example, diff (1,3) has |y| >= |x| and y > 0, so it tries (0,-1).
				// The side's wall must be Pass, and the neighbour must be neither moved nor
				// blocked. On a tie |x| == |y|, both axes qualify and the vertical checks win
				// because they run first.
				if (searchCount == 0) {
						Vector2 d = new Vector2 (0, -1);
						// Occupancy is looked up for each candidate neighbour just before its own
						// test, so each direction is judged on its own target tile.
						bool isMovedTile = GameState.GetInstance ().IsMovedTile (pulledIndex + d);
						bool isBlockTile = GameState.GetInstance().IsBlockTile(pulledIndex + d);
						// 上
						if (diff.y > 0 && Mathf.Abs (diff.y) >= Mathf.Abs (diff.x) && pulledTileInfo.top == TileInfo.eWall.Pass && isMovedTile == false && isBlockTile == false) {
								return d;
						}
						d = new Vector2 (0, 1);
						isMovedTile = GameState.GetInstance ().IsMovedTile (pulledIndex + d);
						isBlockTile = GameState.GetInstance().IsBlockTile(pulledIndex + d);
						// 下
						if (diff.y < 0 && Mathf.Abs (diff.y) >= Mathf.Abs (diff.x) && pulledTileInfo.bottom == TileInfo.eWall.Pass && isMovedTile == false && isBlockTile == false) {
								return d;
						}
						d = new Vector2 (-1, 0);
						isMovedTile = GameState.GetInstance ().IsMovedTile (pulledIndex + d);
						isBlockTile = GameState.GetInstance().IsBlockTile(pulledIndex + d);
						// 左
						if (diff.x > 0 && Mathf.Abs (diff.x) >= Mathf.Abs (diff.y) && pulledTileInfo.left == TileInfo.eWall.Pass && isMovedTile == false && isBlockTile == false) {
								return d;
						}
						d = new Vector2 (1, 0);
						isMovedTile = GameState.GetInstance ().IsMovedTile (pulledIndex + d);
						isBlockTile = GameState.GetInstance().IsBlockTile(pulledIndex + d);
						// 右
						if (diff.x < 0 && Mathf.Abs (diff.x) >= Mathf.Abs (diff.y) && pulledTileInfo.right == TileInfo.eWall.Pass && isMovedTile == false && isBlockTile == false) {
								return d;
						}
				} else if (searchCount == 1) {
						// Second pass (searchCount 1): the dominance test is dropped and the order
						// becomes right, left, down, up. This lets a minor-axis step succeed when
						// the main axis failed. Example: diff (-1,3) with a top wall fails every
						// first-pass test, but here returns (1,0) because diff.x < 0. Any other
						// searchCount skips both passes.
						Vector2 d = new Vector2 (1, 0);
						bool isMovedTile = GameState.GetInstance ().IsMovedTile (pulledIndex + d);
						bool isBlockTile = GameState.GetInstance().IsBlockTile(pulledIndex + d);
						// 右
						if (diff.x < 0 && pulledTileInfo.right == TileInfo.eWall.Pass && isMovedTile == false && isBlockTile == false) {
								return d;
						}
						d = new Vector2 (-1, 0);
						isMovedTile = GameState.GetInstance ().IsMovedTile (pulledIndex + d);
						isBlockTile = GameState.GetInstance().IsBlockTile(pulledIndex + d);
						// 左
						if (diff.x > 0 && pulledTileInfo.left == TileInfo.eWall.Pass && isMovedTile == false && isBlockTile == false) {
								return d;
						}
						d = new Vector2 (0, 1);
						isMovedTile = GameState.GetInstance ().IsMovedTile (pulledIndex + d);
						isBlockTile = GameState.GetInstance().IsBlockTile(pulledIndex + d);
						// 下
						if (diff.y < 0 && pulledTileInfo.bottom == TileInfo.eWall.Pass && isMovedTile == false && isBlockTile == false) {
								return d;
						}
						d = new Vector2 (0, -1);
						isMovedTile = GameState.GetInstance ().IsMovedTile (pulledIndex + d);
						isBlockTile = GameState.GetInstance().IsBlockTile(pulledIndex + d);
						// 上
						if (diff.y > 0 && pulledTileInfo.top == TileInfo.eWall.Pass && isMovedTile == false && isBlockTile == false) {
								return d;
						}
				}
				// Vector2.zero means no direction was found; zero is never a valid step.
				return Vector2.zero;
		}


        /// <summary>
        /// どこの移動先か取得する
        /// </summary>
		[DoNotToLua]
        Vector2 GetEmptyTileIndex(bool isCheckWater = false, string subType = null)
        {
				//まだ動いていないモンスターが取れなくなる現象が起きていたのでステータスを作る
				GameState.GetInstance().UpdateCurrentMonsterStatusArray();

				// デフォルト
				Vector2 result = new Vector2(-1, -1);

				// Collects every candidate over the whole map, then picks one at random, so each
				// qualifying tile has equal chance.
				List<Vector2> rangeIndexList = new List<Vector2>();
				// The player's own tile is excluded below, whatever the subtype filters say.
				Vector2 baseIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
				TileInfo[,] mapDataTileArray = GameState.GetInstance().GetCurrentMapData();
				int rowMax = mapDataTileArray.GetLength(0);
				int colMax = mapDataTileArray.GetLength(1);
				for (int row=0; row<rowMax; row++)
				{
						for (int col=0; col<colMax; col++)
						{
								TileInfo tileInfo = mapDataTileArray[row, col];

								// Only Normal tiles can be destinations.
								if (tileInfo.type != TileInfo.eType.Normal)
								{
										continue;
								}
								// With isCheckWater, a tile needs some subtype other than None to
								// stay a candidate.
								if (isCheckWater && tileInfo.subType == TileInfo.eSubType.None)
								{
										continue;
								}
                                // Exclusion is a substring test of the tile's subtype enum name
                                // against subType. A string naming several subtypes therefore
                                // excludes each of them. Null or empty excludes nothing.
                                if (!string.IsNullOrEmpty(subType) && subType.Contains(tileInfo.subType.ToString()))
                                {
                                    continue;
                                }

								// x is the column and y the row, matching the [row, col] array
								// order reversed.
								Vector2 index = new Vector2(col, row);

								// IsMovedTile is consulted so a tile already used as a destination
								// is not handed out twice.
								if (baseIndex == index || GameState.GetInstance().IsMovedTile(index))
								{
										continue;
								}
								rangeIndexList.Add(index);
						}
				}
				if (rangeIndexList.Count > 0)
				{
						// The integer Random.Range excludes its upper bound, so value is always a
						// valid list index from 0 to Count-1.
						int value = UnityEngine.Random.Range(0, rangeIndexList.Count);
						result = rangeIndexList[value];
				}
				// Stays (-1,-1) when no tile qualified; callers must test for it.
				return result;
        }


		/// <summary>
	    /// プレイヤーまたはターゲットの周囲から空いているタイルを取得する
	    /// </summary>
		[DoNotToLua]
	    Vector2 GetAroundEmptyTileIndex(string target, bool isCheckWall = false, bool isCheckWater = false)
	    {
				Vector2 result = new Vector2(-1, -1);
				// Draws from the same list GetAroundEmptyTileIndexList builds, which has at most
				// four entries.
				List<Vector2> rangeIndexList = GetAroundEmptyTileIndexList(target, isCheckWall, isCheckWater);
	        
				if (rangeIndexList.Count > 0)
				{
						// Uniform pick among the free orthogonal neighbours; (-1,-1) remains when
						// none exist.
						int value = UnityEngine.Random.Range(0, rangeIndexList.Count);
						result = rangeIndexList[value];
				}
				return result;
	    }

		/// <summary>
	    /// プレイヤーまたはターゲットの周囲から空いているタイルリストを取得する
	    /// </summary>
		[DoNotToLua]
		List<Vector2> GetAroundEmptyTileIndexList(string target, bool isCheckWall, bool isCheckWater)
		{

				//まだ動いていないモンスターが取れなくなる現象が起きていたのでステータスを作る
				GameState.GetInstance().UpdateCurrentMonsterStatusArray();

				Vector2 defaultIndex = new Vector2(-1, -1);
				Vector2 baseIndex = Vector2.zero;
				List<Vector2> rangeIndexList = new List<Vector2>();

				// Target is either the literal "Player" or a floor monster ID.
				if (target == "Player")
				{
						baseIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
				}
				else
				{
						var status = GameState.GetInstance().GetFloorMonsterStatus(target);
						if (status == null)
						{
								Debug.LogError("GetAroundEmptyTileIndex (status != null) target:" + target);
								// Logs and returns an empty list for an unknown monster, so
								// callers see "no free tile" rather than an exception.
								return rangeIndexList;
						}
						baseIndex = status.GetCurrentIndex();
				}

				TileInfo[,] mapDataTileArray = GameState.GetInstance().GetCurrentMapData();
				int rowMax = mapDataTileArray.GetLength(0);
				int colMax = mapDataTileArray.GetLength(1);
				// Walls are read from the base tile's sides, not from the neighbour's facing side.
				TileInfo tileInfo = mapDataTileArray[(int)baseIndex.y, (int)baseIndex.x];
				// With isCheckWater the base tile itself must carry a subtype; otherwise no
				// neighbour is considered.
				if (isCheckWater && tileInfo.subType == TileInfo.eSubType.None) {
					return rangeIndexList;
				}
				// i runs 1 to 4 for up, down, left, right; up is y - 1.
				for (int i=1; i<=4; i++)
				{
						Vector2 index = baseIndex;
						// When isCheckWall is set and that side is not Pass, no branch moves
						// index. It stays at baseIndex and goes through the same checks below.
						if (i == 1 && (!isCheckWall || tileInfo.top == TileInfo.eWall.Pass))
						{
								index.y -= 1;
						}
						else if (i == 2 && (!isCheckWall || tileInfo.bottom == TileInfo.eWall.Pass))
						{
								index.y += 1;
						}
						else if (i == 3 && (!isCheckWall || tileInfo.left == TileInfo.eWall.Pass))
						{
								index.x -= 1;
						}
						else if (i == 4 && (!isCheckWall || tileInfo.right == TileInfo.eWall.Pass))
						{
								index.x += 1;
						}

						// Bounds check: x is compared with colMax (columns) and y with rowMax
						// (rows).
						if (index.x < 0 || index.x >= colMax || index.y < 0 || index.y >= rowMax)
						{
								continue;
						}
						if (mapDataTileArray[(int)index.y, (int)index.x].type != TileInfo.eType.Normal)
						{
								continue;
						}
						// The player's tile is always rejected, including when the base is a
						// monster standing next to the player.
						if (index == GameState.GetInstance().GetPlayer().status.GetCurrentIndex())
						{
								continue;
						}
						// Same water rule as for the base tile, applied to the neighbour.
						if (isCheckWater && mapDataTileArray[(int)index.y, (int)index.x].subType == TileInfo.eSubType.None)
						{
							continue;
						}
						// Tiles already flagged as moved-to are skipped, so the list holds only
						// unclaimed tiles.
						if (GameState.GetInstance().IsMovedTile(index))
						{
								continue;
						}
						rangeIndexList.Add(index);
				}
				return rangeIndexList;
		}

		/// <summary>
		/// プレイヤーから最も近い位置にある、空いているタイルを取得する
		/// </summary>
		[DoNotToLua]
		public Vector2 GetNearestEmptyTileIndex(string target)
		{
			// (-1,-1) is both the "not found" return and the marker that no candidate has been
			// kept yet.
			Vector2 result = new Vector2(-1, -1);
			Vector2 baseIndex = Vector2.zero;

			if (target == "Player")
			{
				baseIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
			}
			else
			{
				var status = GameState.GetInstance().GetFloorMonsterStatus(target);
				if (status == null)
				{
					// Returns (-1,-1) for an unknown monster after logging.
					Debug.LogError("GetAroundEmptyTileIndex (status != null) target:" + target);
					return result;
				}
				baseIndex = status.GetCurrentIndex();
			}

			TileInfo[,] mapDataTileArray = GameState.GetInstance().GetCurrentMapData();
			int rowMax = mapDataTileArray.GetLength(0);
			int colMax = mapDataTileArray.GetLength(1);
			// Full row-major scan of the map; the cost grows with map size.
			for (int row = 0; row < rowMax; row++)
			{
				for (int col = 0; col < colMax; col++)
				{
					TileInfo tileInfo = mapDataTileArray[row, col];

					if (tileInfo.type != TileInfo.eType.Normal)
					{
						continue;
					}

					Vector2 index = new Vector2(col, row);

					// The player's tile is excluded even when the distance base is a monster.
					if (index == GameState.GetInstance().GetPlayer().status.GetCurrentIndex() || GameState.GetInstance().IsMovedTile(index))
					{
						continue;
					}

					// Keeps a candidate only if it is strictly closer, so ties keep the first one
					// in scan order. Example: base (2,2) with free tiles (1,2) and (3,2), both at
					// squared distance 1, yields (1,2). Squared length orders distances the same
					// as true length without a square root.
					if (result.x >= 0 && result.y >= 0 && ((index - baseIndex).sqrMagnitude >= (result - baseIndex).sqrMagnitude))
					{
						// 最短距離のものより遠いので捨てる
						continue;
					}
					result = index;
				}
			}
			return result;
		}

		/// <summary>
	    /// ターゲットに対する逃走を行うか(task4498対応)
	    /// </summary>
		[DoNotToLua]
	    bool IsEnableEscapeBattle(string target)
	    {
	        // Escaping is never enabled against the player.
	        if (target == "Player")
	        {
                // プレイヤーに対しては通常通りreturn
	            return false;
	        }
	        var status = GameState.GetInstance().GetFloorMonsterStatus(target);
	        if(status == null)
	        {
                // An unknown monster ID enables escape.
                return true;
	        }
	        // For an existing monster, the decision rests entirely with GameState.
	        return GameState.GetInstance().IsEnabledEscapeBattle(status);
	    }

		/// <summary>
		/// ターゲットのステータスを取得する
		/// </summary>
		[DoNotToLua]
		public GameBaseStatus GetTargetStatus (string target)
		{
				// Can return null when the monster ID is not on the current floor; GetTargetIndex
				// guards against that.
				GameBaseStatus result =null;
				if (target == "Player")
				{
						result = GameState.GetInstance().GetPlayer().status;                        
				}
				else
				{
						result = GameState.GetInstance().GetFloorMonsterStatus(target);
				}

				return result;
		}

		/// <summary>
	    /// ターゲットのBaseSSCharacterViewを取得する
	    /// </summary>
		[DoNotToLua]
	    BaseSSCharacterView GetTargetBaseSSCharacterView(string target)
	    {
	        BaseSSCharacterView result = null;
	        if (target == "Player")
	        {
	            result = GameViewController.GetInstance().GetPlayerView();
	        }
	        else
	        {
	            // Monster views are looked up by the same ID used for floor statuses.
	            result = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
	        }

	        return result;
	    }

		/// <summary>
	    /// ターゲットの位置を取得する
	    /// </summary>
		[DoNotToLua]
	    Vector2 GetTargetPosition(string target)
	    {
	        // Returns a view position, not a grid index. It is (0,0) when the target has no view.
	        Vector2 result = Vector2.zero;

	        BaseSSCharacterView view = GetTargetBaseSSCharacterView(target);
	        if (view != null)
	        {
	            result = view.GetPosition();
	        }

	        return result;
	    }	 

		/// <summary>
	    /// ターゲットのいる位置を取得する
	    /// </summary>
		[DoNotToLua]
		Vector2 GetTargetIndex(string target)
		{
			// Falls back to (0,0), which is also a real grid index, so a missing target is
			// indistinguishable from the top-left tile.
			Vector2 result = Vector2.zero;

			GameBaseStatus status = GetTargetStatus (target);

			if (status != null) {
				result = status.GetCurrentIndex ();
			}

			return result;
		}

		/// <summary>
		/// ターゲットに付与可能なフェイズが変わるありがたい系状態リストを取得する
		/// </summary>
		[DoNotToLua]
		List<PhaseChangeMasterData.ePhaseChange> GetGoodPhaseChangeList(string[] ignorePhaseChangeArray = null)
		{
			// A null ignore array is treated as empty, so the full list is returned.
			if (ignorePhaseChangeArray == null)
			{
				ignorePhaseChangeArray = new string[0];
			}

			var goodPhaseChangeList = new List<PhaseChangeMasterData.ePhaseChange> ();
			goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.Falcon);
			goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.BruteForce);
			goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.BruteForce2);
            goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.PhysicsAbatement);
            goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.MagicHalf);
            goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.MagicReflection);
            goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.RecoveryGradually);
            goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.Metamorphosis);
            goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.Lamp);
            goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.Ghost);
            goodPhaseChangeList.Add(PhaseChangeMasterData.ePhaseChange.Small);

			// Filtering compares enum names exactly. Names that match no entry are ignored, and
			// the result keeps the listed order, with eleven entries when nothing is ignored.
			return goodPhaseChangeList.Where(x => !ignorePhaseChangeArray.Contains(x.ToString())).ToList ();
		}


		/// <summary>
	    /// 周囲のタイルインデックスを取得する
	    /// </summary>
		[DoNotToLua]
	    List<Vector2> GetAroundTileIndexList(string target, bool isCross)
	    {
	        List<Vector2> indexList = new List<Vector2>();

	        // Row and column come from the target's index through the helpers named here.
	        int row = GetIndexRow(target);
	        int col = GetIndexColumn(target);

	        // Cross mode gives the centre plus its four orthogonal neighbours (5 cells). Otherwise
	        // it gives the full 3x3 block (9 cells). Both include the target's own tile.
	        if (isCross)
	        {
	            indexList.Add(new Vector2(col + 1, row));

	            indexList.Add(new Vector2(col, row + 1));
	            indexList.Add(new Vector2(col, row));
	            indexList.Add(new Vector2(col, row - 1));

	            indexList.Add(new Vector2(col - 1, row));
	        }
	        else
	        {
	            indexList.Add(new Vector2(col + 1, row + 1));
	            indexList.Add(new Vector2(col + 1, row));
	            indexList.Add(new Vector2(col + 1, row - 1));

	            indexList.Add(new Vector2(col, row + 1));
	            indexList.Add(new Vector2(col, row));
	            indexList.Add(new Vector2(col, row - 1));

	            indexList.Add(new Vector2(col - 1, row + 1));
	            indexList.Add(new Vector2(col - 1, row));
	            indexList.Add(new Vector2(col - 1, row - 1));
	        }

	        TileInfo[,] mapDataTileArray = GameState.GetInstance().GetCurrentMapData();
	        int rowMax = mapDataTileArray.GetLength(0);
	        int colMax = mapDataTileArray.GetLength(1);

	        // Only off-map cells are dropped; tile type, walls and occupancy are not checked here.
	        return indexList.Where(o => 0 <= o.x && 0 <= o.y && o.x < colMax && o.y < rowMax).ToList();
	    }

		/// <summary>
		/// Read by other code to see whether a skill is still running; ExecuteSkill clears it at
		/// the end of its chain.
		/// </summary>
		[DoNotToLua]
		public bool IsActiveSkill()
		{
			return isActiveSkill;
		}


		/// <summary>
		/// Reports whether the disabled-skill description dialog is pending.
		/// </summary>
		[DoNotToLua]
		public bool IsShowDisableSkillDescriptionDialog()
		{
			return isShowDisableSkillDescriptionDialog;
		}

		/// <summary>
		/// Clears the dialog flag so the dialog is not shown again for the same request.
		/// </summary>
		[DoNotToLua]
		public void ResetShowDisableSkillDescriptionDialog()
		{
			isShowDisableSkillDescriptionDialog = false;
		}

		[DoNotToLua]
		public void UpdateReflectionSkillDataList(string skillID, string currentCaller, string currentTarget, Action callback = null, ElementMasterData.eType element = ElementMasterData.eType.None)
		{
			// The one who reflected (currentTarget) becomes the caster of the bounced skill.
			string caller = currentTarget;
			string target = null;
			Vector2 positionStart = Vector2.zero;
			Vector2 positionEnd = Vector2.zero;
			Vector2 callerPos = Vector2.zero;
			Vector2 targetPos = Vector2.zero;

            // True when the skill was self-cast or was monster against monster. The reflection is
            // then replayed without removing the receiver's MagicReflection state; only
            // player-involved reflections break it.
            bool isIgnoreBreakMagicReflection = currentCaller == currentTarget || (currentCaller != "Player" && currentTarget != "Player");

			// プレイヤーがキャスト
			if(currentTarget == "Player")
			{
				// The player reflected: the skill is sent to the monster CalculateCloseToTarget
				// returns for the player.
				positionStart = GameViewController.GetInstance().GetPlayerView().GetPosition();
				targetPos = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();

				target = CalculateCloseToTarget(caller, true, true);
				if(!string.IsNullOrEmpty(target))
				{
					callerPos = GameState.GetInstance().GetFloorMonsterStatus(target).GetCurrentIndex();
				}
				else
				{
					// With no monster found, callerPos equals targetPos, so the message offset
					// below is not applied and target stays null or empty.
					callerPos = targetPos;
				}
			}
			else
			{
				// A monster reflected: the skill always bounces back to the player.
				positionStart = GameViewController.GetInstance().GetMapView().GetMonsterView(currentTarget).GetPosition();
				callerPos = GameState.GetInstance().GetFloorMonsterStatus(currentTarget).GetCurrentIndex();
				target = "Player";
				targetPos = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
			}
			
			// Saved before the offset below, so the loop effect plays at the reflector's actual
			// position.
			positionEnd = positionStart;

			EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();
            // The key is per reflector, so several reflections in one skill keep separate effects
            // and messages.
            string reflectionKey = caller + "_Reflection";
            effectParentView.AddEffect(reflectionKey, "Effect_04", positionStart);
            effectParentView.PlayEffect(reflectionKey, "Barrier", true, 1, null);

			string text = LocalizedStringManager.GetInstance().getLocalizedString("Game_ReflectionText_000");
			// When the player's row is greater than the caller's, the message is moved by one tile
			// height.
			if(targetPos.y > callerPos.y)
			{
				positionStart.y = positionStart.y - MapView.GetTileSize().y;	
			}
            GameViewController.GetInstance().ShowSmallMessageWindow(reflectionKey, text, positionStart, null);
            
            // Only a non-null caller gets a queued replay. The barrier effect, message and loop
            // coroutine run either way.
            if(caller != null)
			{
				DRAudioManager.GetInstance().PlaySE("dungeon_barrier_reflect", null);

                ReflectionSkillData reflectionSkillData = new ReflectionSkillData();
				reflectionSkillData.skillID = skillID;
				reflectionSkillData.caller = caller;
				reflectionSkillData.target = target;
				reflectionSkillData.darknessCircleRange = 0;
				reflectionSkillData.removeDelayCircleTime = 0;
                reflectionSkillData.isIgnoreBreakMagicReflection = isIgnoreBreakMagicReflection;
                // The element picks the projectile effect. Flame, Sacred and Thunder also set a
                // darkness circle radius and removal time; the other cases leave both at 0.
                if (element == ElementMasterData.eType.Element_Flame)
				{
					reflectionSkillData.reflectEffectName = "Effect_ReflectBall_Fire";
					reflectionSkillData.darknessCircleRange = 2.5f;
					reflectionSkillData.removeDelayCircleTime = 1.5f;
				}
		        else if(element == ElementMasterData.eType.Element_Ice)
                {
					reflectionSkillData.reflectEffectName = "Effect_ReflectBall_Ice";
				}
		        else if(element == ElementMasterData.eType.Element_Water)
                {
					reflectionSkillData.reflectEffectName = "Effect_ReflectBall_Water";
				}
				else if (element == ElementMasterData.eType.Element_Thunder)
				{
					reflectionSkillData.reflectEffectName = "Effect_ReflectBall_Thunder";
					reflectionSkillData.darknessCircleRange = 10.5f;
					reflectionSkillData.removeDelayCircleTime = 0.35f;
				}
				else if(element == ElementMasterData.eType.Element_Sacred)
                {
					reflectionSkillData.reflectEffectName = "Effect_ReflectBall_Holy";					
					reflectionSkillData.darknessCircleRange = 2.5f;
					reflectionSkillData.removeDelayCircleTime = 1.5f;
				}
                else if(skillID.Contains("ScrollI"))
                {
					// The "ScrollI" check is reached only when the element matched none of the
					// five above.
					reflectionSkillData.reflectEffectName = "Effect_ReflectBall_Metal";
				}
                else 
                {
					reflectionSkillData.reflectEffectName = "Effect_ReflectBall_General";
				}
				// Queued entries are consumed by ExecuteSkill once the current Lua skill function
				// has finished.
				reflectionSkillDataList.Add(reflectionSkillData);
			}

			//反射技ループ演出
			StartCoroutine(PlayLoopReflectionEffect(caller, positionEnd, callback, element, skillID));
        }

		[DoNotToLua]
		IEnumerator PlayLoopReflectionEffect(string caller, Vector2 pos, Action callback, ElementMasterData.eType element = ElementMasterData.eType.None, string skillID = null)
		{
			// Chooses the loop effect with the same element and "ScrollI" precedence used for the
			// projectile.
			string effect = "Effect00_General";
			if (element == ElementMasterData.eType.Element_Flame)
			{
				effect = "Effect00_Fire";
			}
			else if (element == ElementMasterData.eType.Element_Ice)
			{
				effect = "Effect00_Ice";
			}
			else if (element == ElementMasterData.eType.Element_Water)
			{
				effect = "Effect00_Water";
			}
			else if (element == ElementMasterData.eType.Element_Thunder)
			{
				effect = "Effect00_Thunder";
			}
			else if (element == ElementMasterData.eType.Element_Sacred)
			{
				effect = "Effect00_Holy";
			}
			else if (skillID.Contains("ScrollI"))
			{
				effect = "Effect00_Metal";
			}

			// ExecuteReflectionSkill removes the effect under this same key 0.3 s after it starts
			// replaying this reflection.
			string key = caller + "_ReflectionLoop";
			EffectParentView effectView = GameViewController.GetInstance().GetEffectParentView();
			effectView.AddEffect(key, "Effect_ReflectEffect", pos);
			effectView.PlayEffect(key, effect, false, 0, null);

			// The callback fires after 0.5 s while the loop effect keeps playing.
			float delay = 0.5f;
            yield return new WaitForSeconds (delay);

			if (callback != null)
			{
				callback();
			}
		}

		[DoNotToLua]
	    string UpdateRangeWhenReflectionSkill(string caller, string range)
	    {
	        // While a reflection replays for this caller, the skill's range is forced to "Single"
	        // so the bounced skill hits only the chosen target.
	        if (string.IsNullOrEmpty(caller) == false && IsReflectionSkill(caller))
	        {
	            return "Single";
	        }
	        return range;
	    }

		/// <summary>
		/// スキル発動（反射技はここで総ダメージを一ヶ所に集めて、/// CallLuaSkillFunctionを呼び出す）
		/// </summary>
		[DoNotToLua]
		public void ExecuteSkill(string skillID, Action<bool> callback, string caller = null, string target = null)
		{
			// Everything in the delegate runs after the Lua skill function completes, including
			// reflections queued during it.
			StartCoroutine(CallLuaSkillFunction(skillID, delegate(bool result)
			{
				ReflectionSkillData[] reflectionDataArray = null;
				if (reflectionSkillDataList.Count > 0)
				{
					// The queue is snapshotted and then cleared, so the replays below work from
					// the array and the list starts empty.
					reflectionDataArray = reflectionSkillDataList.ToArray();
				}
				reflectionSkillDataList.Clear();

					
				if(reflectionDataArray == null)
				{
					SkillMasterData masterData = SkillMasterManager.GetInstance().GetMasterData(skillID);
					// Counter skills follow only a successful player skill that is not in the
					// PassiveHit category. Missing master data counts as not passive.
					if(result == true && caller == "Player" && (masterData == null || !masterData.IsContainsCategory(SkillMasterData.eCategory.PassiveHit)))
					{
						// 攻撃
						GameEnemyStatus[] monstersStatus = GameState.GetInstance().GetCurrentMonsterStatusArray();
		                // The monster array is read after the skill has run, so monsters killed by
		                // it are skipped as dead.
		                ExecuteCounterSkill(delegate 
						{
							isActiveSkill = false;

							if (callback != null)
							{
								callback(result);
							}
							
						}, 0, monstersStatus);
					}
					else
					{
						// Without counters, the skill ends here and the flag is cleared before the
						// caller is notified.
						isActiveSkill = false;

						if (callback != null)
						{
							callback(result);
						}					
					}
				}
				else
				{
					// When reflections happened, counter skills run after all of them whatever the
					// original caller was. The result reported is the last reflection's result.
					ExecuteReflectionSkill( delegate(bool r) 
					{ 
						GameEnemyStatus[] monstersStatus = GameState.GetInstance().GetCurrentMonsterStatusArray();
		                ExecuteCounterSkill(delegate 
						{
							isActiveSkill = false;

							if (callback != null)
							{
								callback(r);
							}
							
						}, 0, monstersStatus);					
					}, 0, reflectionDataArray);
				}

			}, caller, target));
		
		}

		/// <summary>
	    /// 反射技発動
	    /// </summary>
		[DoNotToLua]
		void ExecuteReflectionSkill(Action<bool> callback, int index, ReflectionSkillData[] reflectionSkillDataArray, bool result = true)
		{
			// Recursion over the array by index; past the end, the chain reports result (the last
			// Lua result, or true).
			if ( index >= reflectionSkillDataArray.Length)
			{
				if (callback != null)
				{
					callback(result);
				}
			}
			else
			{			
				string skillID = reflectionSkillDataArray[index].skillID;
				string caller = reflectionSkillDataArray[index].caller;
				string target = reflectionSkillDataArray[index].target;
				string reflectEffectName = reflectionSkillDataArray[index].reflectEffectName;				
				float darknessCircleRange = reflectionSkillDataArray[index].darknessCircleRange;
				float removeDelayCircleTime = reflectionSkillDataArray[index].removeDelayCircleTime;
                bool isIgnoreBreakMagicReflection = reflectionSkillDataArray[index].isIgnoreBreakMagicReflection;

                float damageAnimationDelay = 0; 


                // The replaying caster gets isIgnoreReflection set for the duration, so its
                // bounced skill is not reflected again. It is reset before advancing.
                GameBaseStatus status = null;
                if (caller == "Player")
                {
                    status = GameState.GetInstance().GetPlayer().status;
                }
                else
                {
                    status = GameState.GetInstance().GetFloorMonsterStatus(caller);
                }
                if (status != null)
                {
                    status.isIgnoreReflection = true;
                }

				GameBaseStatus targetStatus = null;
                if (!string.IsNullOrEmpty(target))
                {
                    if (target == "Player")
                    {
                        targetStatus = GameState.GetInstance().GetPlayer().status;
                    }
                    else
                    {
                        targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
                    }

                    // ターゲットが存在しないならば攻撃は無効
                    if (targetStatus == null)
                    {
                        // A target that no longer exists becomes null: the projectile still flies,
                        // but no Lua call follows.
                        target = null;
                    }
                    
	                // Adds 0.25 s of damage-animation delay when the receiver's MagicReflection is
	                // about to be broken.
	                if (targetStatus != null && !isIgnoreBreakMagicReflection && targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.MagicReflection))
	                {
		                damageAnimationDelay = 0.25f;
	                }
                }

				// Stops the loop effect started by PlayLoopReflectionEffect for this reflector.
				QUABERENActionDelay.Action(0.3f).Play (() => {
					string key = caller + "_ReflectionLoop";
					GameViewController.GetInstance().GetEffectParentView().RemoveEffect(key);
				});


				// スキルの移動演出
				float delay = 0.125f;
		        // The delegate runs once the projectile animation toward the target has finished.
		        ExecutePlayMoveToEffectAnimation(caller, target, reflectEffectName, "Fly_Right", delay, 0, darknessCircleRange, removeDelayCircleTime, "linear", delegate 
		        {
					if(targetStatus != null)
					{
                        // ターゲットがスキルを受けた場合は反射状態を解除する
                        if (!isIgnoreBreakMagicReflection && targetStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.MagicReflection))
                        {
                            // Breaking removes the state and stores a formatted message naming the
                            // receiver in breakMagicReflectionText.
                            targetStatus.RemovePhaseChange(PhaseChangeMasterData.ePhaseChange.MagicReflection);

                            // 魔法反射で跳ね返った場合テキストだけ別に表示して後の処理へ
                            var targetStatusName = targetStatus.name;
                            // The message is kept separately for later display instead of being
                            // shown at this point.
                            breakMagicReflectionText = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonSkillText_BreakMagicReflection"), targetStatusName);
                        }

						// ワープなどの位置が変わるスキルを分けるため、Nullじゃない場合はInvisibleを解除
						// Nullの場合は、移動位置において別の処理あり
						RemovePhaseChange(target, "Invisible", null, false);
					}

					// 反射後の攻撃
					if(string.IsNullOrEmpty(target) == false && target != "None")
					{
						// 戻り値をresultにして次の攻撃
						StartCoroutine(CallLuaSkillFunction(skillID, delegate(bool r)
						{
							// The flag is reset before advancing, so the caster can reflect again
							// in later turns.
							if (status != null)
							{
								status.isIgnoreReflection = false;
							}

			                // The Lua result is carried forward as this chain's result.
			                ExecuteNextReflectionSkill(callback, index, reflectionSkillDataArray, r);
						}, caller, target));
					}
					else
					{
						// With no target (null, empty or "None"), the chain advances one frame
						// later with true.
						QUABERENActionDelay.Action(Time.deltaTime).Play (() =>{
							if (status != null)
							{
								status.isIgnoreReflection = false;
							}

							ExecuteNextReflectionSkill(callback, index, reflectionSkillDataArray, true);
                            return ;
						} );						
					}

		        }, damageAnimationDelay, false);
			}
		}

		[DoNotToLua]
		void ExecuteNextReflectionSkill(Action<bool> callback, int index, ReflectionSkillData[] reflectionSkillDataArray, bool result)
		{
			// Advances by exactly one; ExecuteReflectionSkill handles the end-of-array case.
			int nextIndex = index + 1;
				ExecuteReflectionSkill(callback, nextIndex, reflectionSkillDataArray, result);
		}

		/// <summary>
	    /// カウンター技（反撃スキル）の発動
	    /// </summary>
		[DoNotToLua]
		void ExecuteCounterSkill(Action callback, int index, GameEnemyStatus[] monstersStatus)
		{
			// The text dictionary is reset only at the start of a chain, so it accumulates across
			// the whole pass over the monsters.
			if (index == 0)
			{
				counterSkillTextDictionary.Clear();
			}

			// A null or empty array, or an index past the end, ends the chain immediately.
			if (monstersStatus == null || monstersStatus.Length == 0 || index >= monstersStatus.Length)
			{
				if (callback != null)
				{
					callback();
				}
			}
			else
			{
				GameEnemyStatus status = monstersStatus[index];
				// Null or dead monsters, and monsters with no skill for this case, fall through
				// and the chain moves on.
				if (status != null && status.IsDead() == false)
				{
					string skillID = status.GetOnUsedPlayerSkill();
					if (string.IsNullOrEmpty(skillID) == false)
					{
						// Each counter skill is cast by the monster at the Player, and the
						// monsters run one at a time.
						StartCoroutine(CallLuaSkillFunction(skillID, delegate(bool r)
						{
							string nextSkillID = null;
							// Peeks at the next monster's skill to detect a run of identical
							// counters.
							if (index + 1 < monstersStatus.Length)
							{
								nextSkillID = monstersStatus[index + 1].GetOnUsedPlayerSkill();
							}

							// 例外的な処理 スキルが連続する場合は、スキルを纏めダイアログも一度だけ表示する
							if (skillID != nextSkillID && counterSkillTextDictionary.ContainsKey(skillID))//task6464 ダイアログのクローズタイミングを遅らせる
							{
								float delay = 3.0f;
								var text = counterSkillTextDictionary[skillID];
								GameViewController.GetInstance().ShowDialogWindow(new string[]{LocalizedStringManager.GetInstance().getLocalizedString(text)}, "bottom", delay, delegate()
								{
									ExecuteNextCounterSkill(callback, index, monstersStatus);
								});
							}
							else
							{
								ExecuteNextCounterSkill(callback, index, monstersStatus);
							}
						},status.floorMonsterID, "Player"));
						// Returning here keeps the chain from being advanced twice; the Lua
						// callback advances it instead.
						return;
					}
				}

				// Reached when this monster fires nothing.
				ExecuteNextCounterSkill(callback, index, monstersStatus);
			}
		}

		[DoNotToLua]
		void ExecuteNextCounterSkill(Action callback, int index, GameEnemyStatus[] monstersStatus)
		{
			// Steps to the next monster; ExecuteCounterSkill handles the end of the array.
			int nextIndex = index + 1;
			ExecuteCounterSkill(callback, nextIndex, monstersStatus);
		}
		#endregion

    }
