/*
 * Holds helper functions for the dungeon game's skill scripts, exposed to Lua through SLua except
 * where DoNotToLuaAttribute hides a member. They read and change the GameState singleton: the
 * current map as a [row, column] TileInfo grid, the player and floor monster statuses, and the
 * player's drag path. They also drive views from GameViewController and sound through
 * DRAudioManager. Sets of monster IDs go in and out as strings joined with "|", and a target of
 * "Player" means the player instead of a floor monster. The animation helpers clear the completion
 * callback before they start and call OnCompleteFunction when the tween ends.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using SLua;

public partial class GameSkillFunctions : MonoBehaviour
{
	#region GameUI
	/// <summary>
	/// Turns back on the HUD parts and per-object labels whose _isRedisplay flag or list entry is
	/// set. It only activates views, so anything not flagged stays hidden, and a view that no
	/// longer exists is skipped through the null checks.
	/// </summary>
	public void RedisplayGameUI()
	{
		GameUIView ui = GameViewController.GetInstance().GetGameUIView();

		if (_isRedisplayPlayerHPBar && ui.GetPlayerHPBarView() != null) ui.GetPlayerHPBarView().gameObject.SetActive(true);
		if (_isRedisplayPlayerTempItem && ui.GetPlayerTempItemView() != null) ui.GetPlayerTempItemView().gameObject.SetActive(true);
		if (_isRedisplayStartDoorText && ui.GetStartDoorTextView() != null) ui.GetStartDoorTextView().gameObject.SetActive(true);
		if (_isRedisplayGoalDoorText && ui.GetGoalDoorTextView() != null) ui.GetGoalDoorTextView().gameObject.SetActive(true);
		if (_isRedisplaySpecialDoorText && ui.GetSpecialDoorTextView() != null) ui.GetSpecialDoorTextView().gameObject.SetActive(true);
		if (_isRedisplayEscapeDoorText && ui.GetEscapeDoorTextView() != null) ui.GetEscapeDoorTextView().gameObject.SetActive(true);
        // Monsters and skip doors are looked up by floor ID on each call, so an ID whose view is
        // gone is passed over rather than failing.
        foreach(string floorMonsterID in _redisplayMonsterHPBarList)
		{
			MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(floorMonsterID);
			if (view != null && view.GetHPBarView() != null) view.GetHPBarView().gameObject.SetActive(true);
		}
		foreach(string floorSkipDoorID in _redisplaySkipDoorTextList)
		{
			DoorView view = GameViewController.GetInstance().GetMapView().GetSkipDoorView(floorSkipDoorID);
			if (view != null && view.GetTextView() != null) view.GetTextView().gameObject.SetActive(true);
		}
	}
	#endregion

	#region GameState
	public string GetCurrentFloorTheme()
	{
		return GameState.GetInstance().currentFloorTheme.ToString();
	}
	#endregion

	#region GameMap
	/// <summary>
	/// Here x is the first (row) index into the map and y the second (column), so the tile counts
	/// as empty only if it is Normal, not excluded by water or subtype, not under the player, and
	/// not a moved tile.
	/// </summary>
	public bool IsEmptyTile(int x, int y, bool isCheckWater = false, string subType = null)
	{
		// Refreshes the monster status array before tiles are checked, so the test sees the
		// current monster state.
		GameState.GetInstance().UpdateCurrentMonsterStatusArray();

		Vector2 currentIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
		TileInfo[,] currentMapData = GameState.GetInstance().GetCurrentMapData();
		TileInfo tileInfo = currentMapData[x, y];
		if (tileInfo.type == TileInfo.eType.Normal)
		{
			if (isCheckWater && tileInfo.subType == TileInfo.eSubType.Water) return false;
            // subType is matched by substring, so one string such as "A|B" can exclude several
            // subtypes at once.
            if (!string.IsNullOrEmpty(subType) && subType.Contains(tileInfo.subType.ToString())) return false;

			// The player index and IsMovedTile use (column, row) order, so the row/column
			// arguments are swapped back here.
			Vector2 index = new Vector2(y, x);
			if (currentIndex != index && !GameState.GetInstance().IsMovedTile(index))
			{
				return true;
			}
		}
		return false;
	}

	public void CreateItemWithOption(string itemID, int row, int col, bool isCheckSubType = false, bool isPlayDropAnimation = false, int dropGold = -1, int useCount = 0)
	{
		GameState.GetInstance().CreateItem(itemID, row, col, isCheckSubType, isPlayDropAnimation, dropGold, useCount);
	}

	/// <summary>
	/// Looks one step past currentPlayerDragColum along the drag path and returns that tile's type
	/// name, or null when the path ends there or is missing.
	/// </summary>
	public string GetNextTileType()
	{
		int nextColumn = GameState.GetInstance().currentPlayerDragColum +1;
		Vector2[] dragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
		if (dragIndexArray != null && nextColumn < dragIndexArray.Length)
		{
			Vector2 index = dragIndexArray[nextColumn];
			TileInfo[,] currentMapData = GameState.GetInstance().GetCurrentMapData();
			// Drag path entries store x as column and y as row, while the map is indexed [row,
			// column].
			TileInfo tileInfo = currentMapData[(int)index.y, (int)index.x];
			return tileInfo.type.ToString();
		}
		return null;
	}

	public void SetMoveAfterActionName(string actionName)
	{
		GameState.GetInstance().moveAfterActionName = actionName;
	}

	public void SetMoveAnimationInfo(string animationInfo)
	{
		GameState.GetInstance().moveAnimationInfo = animationInfo;
	}

	/// <summary>
	/// Walks in a straight line from the caller and returns the farthest reachable tile as
	/// "row|col", or null if none qualifies. For example, with the caller at column 2, row 2 and
	/// direction "Right", baseIndex is (3,2) and the scan starts at (4,2). If (4,2) and (5,2) are
	/// Normal and (6,2) holds a monster, the result is "2|5".
	/// </summary>
	public string GetEmptyTileIndexWithDirection(string caller, string direction, string ignoreSubType, bool isContainsMovedTile)
	{
		// A missing or "None" direction is logged and gives null before any map access.
		if (string.IsNullOrEmpty(direction) || direction == "None")
		{
			Debug.LogError("GameSkillFunctions GetEmptyTileIndexWithDirection direction is None. direction:" + direction);
			return null;
		}
		Vector2 addIndex = Vector2.zero;
		if (direction == "Up")
		{
			addIndex = new Vector2(0, -1);
		}
		else if (direction == "Down")
		{
			addIndex = new Vector2(0, 1);
		}
		else if (direction == "Left")
		{
			addIndex = new Vector2(-1, 0);
		}
		else if (direction == "Right")
		{
			addIndex = new Vector2(1, 0);
		}

		// baseIndex is the tile next to the caller, and walls are measured from it. The scan
		// itself starts one step further on.
		Vector2 baseIndex = Vector2.zero;
		if (caller == "Player")
		{
			baseIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex() + addIndex;
		}
		else
		{
			GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(caller);
			if (status != null)
			{
				baseIndex = status.GetCurrentIndex() + addIndex;
			}
			else
			{
				Debug.LogError("GameSkillFunctions GetEmptyTileIndexWithDirection (status != null) caller:" + caller);
				return null;
			}
		}

		TileInfo[,] currentMapData = GameState.GetInstance().GetCurrentMapData();
		int mapHeight = currentMapData.GetLength(0);
		int mapWidth = currentMapData.GetLength(1);

		Vector2 playerIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
		
		Vector2 index = baseIndex + addIndex;
		string targetIndexStr = null;
		// Stops at the map edge, at the player's tile, at a wall, at an ignored subtype, or at a
		// tile type that does not qualify. Each qualifying tile overwrites targetIndexStr, so the
		// last one reached wins.
		while (index.x >= 0 && index.x <= mapWidth - 1 && index.y >= 0 && index.y <= mapHeight - 1)
		{
			if (index == playerIndex) break;

			Vector2 wallIndex = GameState.GetInstance().CalculateWallIndex(baseIndex, index);
			TileInfo tileInfo = currentMapData[(int)index.y, (int)index.x];
			TileInfo.eType tileType = tileInfo.type;
			TileInfo.eSubType tileSubType = tileInfo.subType;
			// A negative component in the wall index is taken to mean no wall between baseIndex
			// and this tile. ignoreSubType is matched by substring, as elsewhere.
			if((wallIndex.x < 0 || wallIndex.y < 0) && (string.IsNullOrEmpty(ignoreSubType) || !ignoreSubType.Contains(tileSubType.ToString())))
			{
				// Normal, Trap and Item tiles always count. Moved tiles count only when
				// isContainsMovedTile is set and the tile is not the Start tile.
				if (tileType == TileInfo.eType.Normal || tileType == TileInfo.eType.Trap || tileType == TileInfo.eType.Item || 
					(isContainsMovedTile && GameState.GetInstance().IsMovedTile(index) && tileType != TileInfo.eType.Start))
				{
					targetIndexStr = ((int) index.y).ToString() + "|" + ((int) index.x).ToString();
					index += addIndex;
					continue;
				}
			}
			break;
		}
		Debug.Log("GameSkillFunctions GetEmptyTileIndexWithDirection targetIndexStr:" + targetIndexStr + " direction:" + direction);
		return targetIndexStr;
	}

	public bool IsExistEmptyTileWithDirection(string caller, string direction, string ignoreSubType, bool isContainsMovedTile)
	{
		return !string.IsNullOrEmpty(this.GetEmptyTileIndexWithDirection(caller, direction, ignoreSubType, isContainsMovedTile));
	}
    #endregion

    #region GameMonster
    /// <summary>
    /// Joins the floor IDs of every monster whose monsterID contains findID, dead or hidden ones
    /// included. Returns null when nothing matches or the array is empty.
    /// </summary>
    public string GetFloorMonsterIDList(string findID)
    {
        GameEnemyStatus[] monsterArray = GameState.GetInstance().GetCurrentMonsterStatusArray();

        if (monsterArray != null && monsterArray.Length > 0)
        {
            string floorMonsterIDList = null;
            foreach (GameEnemyStatus status in monsterArray)
            {
                if(status.monsterID.Contains(findID))
                {
                    if (string.IsNullOrEmpty(floorMonsterIDList))
                    {
                        floorMonsterIDList = status.floorMonsterID;
                    }
                    else
                    {
                        floorMonsterIDList += "|" + status.floorMonsterID;
                    }
                }
            }
            return floorMonsterIDList;
        }

        return null;
    }

    /// <summary>
    /// Plays the sound effect after delay seconds through the action-delay helper, without blocking
    /// the caller.
    /// </summary>
    public void DelayPlaySingleSE(string name, float delay)
    {
        QUABERENActionDelay.Action(delay).Play(() =>
		{
			DRAudioManager.GetInstance().PlaySE(name, null);
		});
    }

    /// <summary>
    /// Sets lucky spell mode first, then upgrades each monster's drop info. Bosses whose drop
    /// lottery completes are flagged to force their drop, which IsForceBossDropItem later reads.
    /// </summary>
    public void UpgradeCurrentFloorDropItem()
    {
        GameState.GetInstance().isLuckySpellMode = true;
        GameEnemyStatus[] monsterArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
        foreach(GameEnemyStatus status in monsterArray)
        {
			if(status != null)
			{
				GameState.GetInstance().UpgradeMonsterDropInfo(status);
				if (status.type == MonsterMasterData.eType.Boss && status.IsCompleteBossDropLottery(true))
				{
					status.isForceBossDropItem = true;
				}
			}
        }
    }

    /// <summary>
    /// Parses attackResultName into GameState.eAttackResult only when the player has attack
    /// results. An unknown name makes System.Enum.Parse throw instead of returning false.
    /// </summary>
    public bool IsContainsAttackResultInPlayerAttack(string attackResultName)
    {
        GameBaseStatus player = GameState.GetInstance().GetPlayer().status;
        if(player != null && player.battleInfo.attackResultList.Count > 0)
        {
            GameState.eAttackResult checkResult = (GameState.eAttackResult)System.Enum.Parse(typeof(GameState.eAttackResult), attackResultName);
            foreach (AttackResult result in player.battleInfo.attackResultList)
            {
				if(checkResult == result.result)
				{
					return true;
				}
            }
        }
        return false;
    }

	public bool IsLuckySpellMode()
	{
		return GameState.GetInstance().isLuckySpellMode;
	}

    /// <summary>
    /// Joins the floor IDs of living, appeared monsters, optionally including obstacles and
    /// invisible ones. Monsters standing on a subtype contained in ignoreSubType are skipped.
    /// Unlike the other list getters, it returns string.Empty rather than null when the array is
    /// non-empty but nothing matches.
    /// </summary>
    public string GetAllFloorMonsterIDList(bool includeObstacle, bool includeInvisibleMonster, string ignoreSubType = null)
    {
        GameEnemyStatus[] monsterArray = GameState.GetInstance().GetCurrentMonsterStatusArray();

        if (monsterArray != null && monsterArray.Length > 0)
        {
			string floorMonsterIDList = string.Empty;
			foreach (GameEnemyStatus status in monsterArray)
			{
				string subTypeStr = GetTileSubTypeAtTarget(status.floorUniqueID);
				if (!status.IsDead() && status.isAppear)
				{
					if (includeObstacle || !status.isObstacle)
					{
						if (includeInvisibleMonster || !status.isInvisible)
						{
							if(string.IsNullOrEmpty(ignoreSubType) || !ignoreSubType.Contains(subTypeStr)) 
							{
								if(string.IsNullOrEmpty(floorMonsterIDList))
								{
									floorMonsterIDList = status.floorMonsterID;
								}
								else
								{
									floorMonsterIDList += "|" + status.floorMonsterID;
								}
							}
						}
					}
				}
			}
            return floorMonsterIDList;
        }
        return null;
    }

	/// <summary>
	/// Like GetAllFloorMonsterIDList, but keeps only monsters whose type name occurs as a substring
	/// of typeStrings, and returns null when nothing matches.
	/// </summary>
	public string GetFloorMonsterIDListByType(string typeStrings, bool includeInvisibleMonster, string ignoreSubType = null)
	{
		GameEnemyStatus[] monsterArray = GameState.GetInstance().GetCurrentMonsterStatusArray();

		if (monsterArray != null && monsterArray.Length > 0)
		{
			string floorMonsterIDList = null;
			foreach (GameEnemyStatus status in monsterArray)
			{
				string subTypeStr = GetTileSubTypeAtTarget(status.floorUniqueID);
				if (!status.IsDead() && status.isAppear)
				{
					if (includeInvisibleMonster || !status.isInvisible)
					{
						if (typeStrings.Contains(status.type.ToString()))
						{
							if(string.IsNullOrEmpty(ignoreSubType) || !ignoreSubType.Contains(subTypeStr)) 
							{
								if(string.IsNullOrEmpty(floorMonsterIDList))
								{
									floorMonsterIDList = status.floorMonsterID;
								}
								else 
								{
									floorMonsterIDList += "|" + status.floorMonsterID;
								}
							}
						}
					}
				}
			}
			return floorMonsterIDList;
		}
		return null;
	}

	/// <summary>
	/// Picks one floor unique ID at random from the "|"-joined candidates. If includeMonsterIDs is
	/// given, only candidates whose monsterID contains one of its entries are kept. A candidate
	/// matching several entries is added once per match, which raises its odds.
	/// </summary>
	public string SelectFloorMonsterIDByIncludeMonsterID(string floorMonsterIDs, string includeMonsterIDs = null, string ignoreSubType = null)
	{
        string[] splitSeparator = new string[]{"|"};
        string[] floorMonsterIDList = string.IsNullOrEmpty(floorMonsterIDs) ? new string[0] : floorMonsterIDs.Split(splitSeparator, System.StringSplitOptions.RemoveEmptyEntries);
        string[] joinMonsterIDList = null;
		if(includeMonsterIDs != null)
		{
 	        joinMonsterIDList = includeMonsterIDs.Split(splitSeparator, System.StringSplitOptions.RemoveEmptyEntries);
		}
		// Null or empty input skips the loop and returns null.
		if (floorMonsterIDs != null && floorMonsterIDs.Length > 0)
		{
            List<string> monsterIDList = new List<string>();
            foreach (string floorMonsterID in floorMonsterIDList)
            {
                GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(floorMonsterID);
				string subTypeStr = GetTileSubTypeAtTarget(floorMonsterID);
				if (joinMonsterIDList != null)
				{
					foreach (string monsterID in joinMonsterIDList)
					{
						if (status.monsterID.Contains(monsterID))
						{
		 					if(string.IsNullOrEmpty(ignoreSubType) || !ignoreSubType.Contains(subTypeStr)) 
							{
							    monsterIDList.Add(status.floorUniqueID);
							}
						}
					}
				}
				else
				{
					if(string.IsNullOrEmpty(ignoreSubType) || !ignoreSubType.Contains(subTypeStr)) 
					{
						monsterIDList.Add(status.floorUniqueID);
					}
				}
            }
            if(monsterIDList.Count > 0)
            {
                int selectIndex = UnityEngine.Random.Range(0, monsterIDList.Count);
                return monsterIDList[selectIndex];
            }
		}
		return null;
	}

	/// <summary>
	/// Picks a random candidate for each exclude entry its monsterID does not contain. With two
	/// exclude entries, a candidate matching neither is added twice and one matching only one is
	/// added once. excludeMonsterIDs is split without a null check, so it must be given.
	/// </summary>
	public string SelectFloorMonsterIDByExcludeMonsterID(string floorMonsterIDs, string excludeMonsterIDs, string ignoreSubType = null)
	{
        string[] splitSeparator = new string[]{"|"};
        string[] floorMonsterIDList = string.IsNullOrEmpty(floorMonsterIDs) ? new string[0] : floorMonsterIDs.Split(splitSeparator, System.StringSplitOptions.RemoveEmptyEntries);
        string[] excludeMonsterIDList = excludeMonsterIDs.Split(splitSeparator, System.StringSplitOptions.RemoveEmptyEntries);
		if (floorMonsterIDs != null && floorMonsterIDs.Length > 0)
		{
            List<string> monsterIDList = new List<string>();
            foreach (string floorMonsterID in floorMonsterIDList)
            {
                GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(floorMonsterID);
				string subTypeStr = GetTileSubTypeAtTarget(floorMonsterID);
				foreach(string monsterID in excludeMonsterIDList)
				{
					if(!status.monsterID.Contains(monsterID))
					{
 						if(string.IsNullOrEmpty(ignoreSubType) || !ignoreSubType.Contains(subTypeStr)) 
						{
 							monsterIDList.Add(status.floorUniqueID);
						}
					}
				}
            }
            if(monsterIDList.Count > 0)
            {
                int selectIndex = UnityEngine.Random.Range(0, monsterIDList.Count);
                return monsterIDList[selectIndex];
            }
		}
		return null;
	}
	#endregion

    #region PlayAnimation
    /// <summary>
    /// Forwards to ExecutePlayMoveToEffectAnimation with the distance check turned off (the true
    /// argument) and no extra callback or offset.
    /// </summary>
    public void PlayMoveToEffectAnimationIgnoreDistance(string caller, string target, string prefName, string animName, float time = 0f, float delay = 0f, float darknessCircleRange = 0f, float removeDelayCircleTime = 0f, string easeType = "easeInCubic", int addRenderQueue = 0, bool isNotRotation = false)
	{
        ExecutePlayMoveToEffectAnimation(caller, target, prefName, animName, time, delay, darknessCircleRange, removeDelayCircleTime, easeType, null, 0, true, addRenderQueue, isNotRotation);
	}
	#endregion

	#region Other
	/// <summary>
	/// Returns true on the first living, appeared monster, filtered for obstacles and invisibility,
	/// whose tile subtype is not contained in ignoreSubType. ignoreSubType is read without a null
	/// check here.
	/// </summary>
	public bool IsExistMonsterWithIgnoreSubType(string ignoreSubType, bool includeObstacle = false, bool includeInvisibleMonster = false)
	{
		GameEnemyStatus[] monsterArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if (monsterArray != null)
		{
			foreach (GameEnemyStatus status in monsterArray)
			{
				string subTypeStr = GetTileSubTypeAtTarget(status.floorUniqueID);
				if (!status.IsDead() && status.isAppear)
				{
					if (includeObstacle || !status.isObstacle)
					{
						if (includeInvisibleMonster || !status.isInvisible)
						{
						    if(!ignoreSubType.Contains(subTypeStr)) 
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

	/// <summary>
	/// Writes hp straight into the status without clamping to max HP, then refreshes the HP
	/// display. Bosses pass true so their bar is drawn in the boss style. An unknown monster target
	/// does nothing, and a missing view is logged after the value is already set.
	/// </summary>
	public void SetCurrentHP(string target, int hp)
	{
        GameBaseStatus status = null;
        BaseSSCharacterView view = null;
		if (target == "Player")
		{
			status = GameState.GetInstance().GetPlayer().status;
            view = GameViewController.GetInstance().GetPlayerView();
		}
		else
		{
			status = GameState.GetInstance().GetFloorMonsterStatus(target);
            view = status != null ? GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorUniqueID) : null;
        }
        if(status != null)
        {
			status.currentHP = hp;
			if(view != null)
			{
				view.SetHPInfo(status.currentHP, status.GetCurrentMaxHP(), status.type == MonsterMasterData.eType.Boss);
			}
			else
			{
				Debug.LogError("GameSkillFunctions SetCurrentHP view is null. target:" + target);
			}
        }
	}
#endregion

#region シーン限定
    public void PlayHomerunAnimation(string caller, string target, float time, int renderQueue, string type = "linear")
	{
        ExecutePlayHomerunAnimation(caller, target, time, renderQueue, type);
	}

    /// <summary>
    /// Hidden from Lua. It is reached through PlayHomerunAnimation, which Lua calls.
    /// </summary>
    [DoNotToLuaAttribute]
    void ExecutePlayHomerunAnimation(string caller, string target, float time, int renderQueue, string type = "linear")
	{
		if(string.IsNullOrEmpty(type))
		{
			type = "linear";
		}

        BaseSSCharacterView callerView = null;
        BaseSSCharacterView targetView = null;
		if (caller == "Player")
		{
            callerView = GameViewController.GetInstance().GetPlayerView();
		}
		else
		{
            callerView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
		}
		if (target == "Player")
		{
            targetView = GameViewController.GetInstance().GetPlayerView();
		}
		else
		{
            targetView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
		}
        // The callerView position is read only when the target view exists. The caller view is
        // looked up the same way but not null-checked.
        if (targetView != null)
        {
			this.ResetCompleteFunction();
            iTween.EaseType easeType = (iTween.EaseType)System.Enum.Parse(typeof(iTween.EaseType), type);
			Vector2 targetPos = targetView.GetPosition();
			Vector2 callerPos = callerView.GetPosition();
			Vector2 direction = targetPos - callerPos;
			// Pushes the target six times its offset past its own position. With the caller at
			// (0,0) and the target at (1,0), the end point is (7,0).
			targetPos += direction * 6;
			targetView.PlayHomerunAnimation(targetPos, (string result) => { 
				this.OnCompleteFunction(); 
			}, easeType, time, renderQueue);
		}
	}
#endregion
	
#region シーン限定
	/// <summary>
	/// Places trapID on a random empty tile next to the target, with or without diagonals, and
	/// returns the string from CreateTrap. Returns null when no tile is found, signalled by a
	/// negative index.
	/// </summary>
	public string CreateTrapAroundEmptyTile(string target, string trapID, bool isIncludeCross = false)
	{
        string createTrapIndexStr = null;
        Vector2 index = isIncludeCross ? GetAroundEmptyTileIndexIncludeCross(target) : GetAroundEmptyTileIndex(target, false, false);
		if(index.x >= 0 && index.y >= 0)
		{
			createTrapIndexStr = GameState.GetInstance().CreateTrap(trapID, (int)index.y, (int)index.x, true);
		}

		return createTrapIndexStr;
	}

	/// <summary>
	/// Remembers the trap's current position, jumps it to (x, y), then tweens it back, so it
	/// appears to fly in from that point. An empty easing name falls back to linear.
	/// </summary>
	public void PlayMoveToCurrentPositionAnimationForTrap(string target, float x, float y, float time, string type = "linear")
	{
		if(string.IsNullOrEmpty(type))
		{
			type = "linear";
		}
		MapItemView view = GameViewController.GetInstance().GetMapView().GetMapTrapView(target);
		if (view != null)
		{
            iTween.EaseType easeType = (iTween.EaseType)System.Enum.Parse(typeof(iTween.EaseType), type);
			Vector2 position = view.GetPosition();
			view.SetPosition(new Vector2(x, y));
			view.MoveTo(position, null, easeType, time, true);
		}
	}

	public bool IsExistAroundEmptyTileIncludeCross(string target)
	{
		Vector2 index = this.GetAroundEmptyTileIndexIncludeCross(target);
		return index.x >= 0 && index.y >= 0;
	}

	/// <summary>
	/// Picks a random tile from the 3x3 block around the target, diagonals included, or returns
	/// (-1,-1) when the target is unknown or no tile qualifies.
	/// </summary>
	[DoNotToLuaAttribute]
	public Vector2 GetAroundEmptyTileIndexIncludeCross(string target)
	{
		Vector2 aroundIndex = new Vector2(-1, -1);
		Vector2 index = Vector2.zero;
		if (target == "Player")
		{
			index = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
		}
		else
		{
			GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
			if (status != null)
			{
				index = status.GetCurrentIndex();
			}
			else
			{
				Debug.LogError("GetAroundEmptyTileIndexIncludeCross (status != null) target:" + target);
				return aroundIndex;
			}
		}

		TileInfo[,] tileInfoArray = GameState.GetInstance().GetCurrentMapData();
		int yend = tileInfoArray.GetLength(0) - 1;
		int xend = tileInfoArray.GetLength(1) - 1;
		// The block is clamped to the map. A target at column 0, row 0 checks only columns 0–1 and
		// rows 0–1, which is four tiles.
		int yMin = Mathf.Clamp((int)index.y - 1, 0, yend);
		int xMin = Mathf.Clamp((int)index.x - 1, 0, xend);
		int yMax = Mathf.Clamp((int)index.y + 1, 0, yend);
		int xMax = Mathf.Clamp((int)index.x + 1, 0, xend);

        List<Vector2> aroundEmptyTileIndexList = new List<Vector2>();
		for(int y = yMin; y <= yMax; y++)
		{
			for(int x = xMin; x <= xMax; x++)
			{
				TileInfo tileInfo = tileInfoArray[y, x];
                Vector2 emptyIndex = new Vector2(x, y);
				// Qualifying tiles must be Normal, not under the player, and not moved. The
				// target's own tile is inside the block and goes through the same test.
				if(tileInfo.type == TileInfo.eType.Normal && emptyIndex != GameState.GetInstance().GetPlayer().status.GetCurrentIndex() && !GameState.GetInstance().IsMovedTile(emptyIndex))
				{
                    aroundEmptyTileIndexList.Add(emptyIndex);
				}
			}
		}
        if (aroundEmptyTileIndexList.Count > 0)
        {
            int selectIndex = UnityEngine.Random.Range(0, aroundEmptyTileIndexList.Count);
            aroundIndex = aroundEmptyTileIndexList[selectIndex];
        }

		return aroundIndex;
	}

	/// <summary>
	/// Only the player can homerun. The monster on the next drag-path tile must pass
	/// IsEnableKnockBackType and be able to die.
	/// </summary>
	public bool IsEnableHomerun(string caller)
	{
		if(caller != "Player") return false;

		GameEnemyStatus status = null;
		TileInfo[,] currentMapData = GameState.GetInstance().GetCurrentMapData();
		int currentColumn = GameState.GetInstance().currentPlayerDragColum;
		int nextColumn = currentColumn + 1;
		Vector2[] dragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
		bool isBigMonster = false;
		// When the next tile is not a monster or the path ends, status stays null and isBigMonster
		// false, and both are handed to IsEnableKnockBackType as they are.
		if (dragIndexArray != null && nextColumn < GameState.GetInstance().GetCurrentDragIndexArray().Length)
		{
			Vector2 index = dragIndexArray[nextColumn];
			TileInfo tileInfo = currentMapData[(int)index.y, (int)index.x];
			if (tileInfo.type == TileInfo.eType.Monster)
			{
				TileEnemyInfo tileEnemyInfo = tileInfo.objectInfo as TileEnemyInfo;
				status = tileEnemyInfo.status;
				isBigMonster = tileInfo.bigMonsterID >= 0;
			}
		}

		if (!IsEnableKnockBackType(status, isBigMonster)) return false;
		if (!status.isEnableDeath) return false;

		return true;
	}

	/// <summary>
	/// Collects living, appeared monsters with any tile in the given row (isRowMode) or column.
	/// Multi-tile monsters are matched through GetMonsterIndexList. The player is appended as
	/// "Player" when on the same line.
	/// </summary>
	public string GetLineTargets(int index, bool isRowMode, bool includeObstacle = true, bool includeInvisible = false)
	{
		string targets = null;
		GameEnemyStatus[] monsterArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if (monsterArray != null && monsterArray.Length > 0)
		{
			foreach (GameEnemyStatus status in monsterArray)
			{
				if (!status.IsDead() && status.isAppear)
				{
					if (includeObstacle || !status.isObstacle)
					{
						if (includeInvisible || !status.isInvisible)
						{
							List<Vector2> indexList = GetMonsterIndexList(status.floorMonsterID);
							List<int> xyList = isRowMode ?
								indexList.Select(pos => (int)pos.y).ToList() : indexList.Select(pos => (int)pos.x).ToList();
							if (xyList.Any(p => p == index))
							{
								if (string.IsNullOrEmpty(targets))
								{
									targets = status.floorMonsterID;
								}
								else
								{
									targets += "|" + status.floorMonsterID;
								}
							}
						}
					}
				}
			}
		}
		int checkIndex;
		if (isRowMode)
		{
			Vector2 playerIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
			checkIndex = (int)playerIndex.y;
		}
		else
		{
			checkIndex = (int)GameState.GetInstance().GetPlayer().status.GetCurrentIndex().x;
		}
		if (index == checkIndex)
		{
			if (string.IsNullOrEmpty(targets))
			{
				targets = "Player";
			}
			else
			{
				targets += "|Player";
			}
		}
		return targets;
	}

	public int GetTargetLevelMonsterCountExcludeObstacle(int level, bool includeInvisibleMonster)
	{
		return this.GetTargetLevelMonsterCount(level, includeInvisibleMonster, false);
	}

	/// <summary>
	/// Chooses uniformly among living, appeared monsters that pass the filters. The exclusion uses
	/// substring matching against the joined string, so an ID inside a longer excluded ID is also
	/// skipped.
	/// </summary>
	public string GetRandomMonster(bool includeInvisibleMonster, bool includeObstacle, string excludeFloorMonsterIDs = null)
	{
		List<string> monsterIDList = new List<string>();
		GameEnemyStatus[] monsterArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if(monsterArray != null)
		{
			foreach(GameEnemyStatus status in monsterArray)
			{
				if(!status.IsDead() && status.isAppear)
				{
					if (includeInvisibleMonster || !status.isInvisible)
					{
						if (includeObstacle || !status.isObstacle)
						{
							if (string.IsNullOrEmpty(excludeFloorMonsterIDs) || !excludeFloorMonsterIDs.Contains(status.floorMonsterID))
							{
								monsterIDList.Add(status.floorMonsterID);
							}
						}
					}
				}
			}

            if(monsterIDList.Count > 0)
            {
                int selectIndex = Random.Range(0, monsterIDList.Count);
                return monsterIDList[selectIndex];
            }
		}
		return null;
	}
	#endregion

	#region MonsterSkill
	/// <summary>
	/// Hides the HP display of the player or a monster. A monster with a countdown action keeps its
	/// display, so the countdown stays visible.
	/// </summary>
	public void HideHPBar(string target)
	{
		if(target == "Player")
		{
			GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(false);
		}
		else 
		{
			GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
			if(status != null)
			{
				MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
				if (view != null)
				{
					if(string.IsNullOrEmpty(status.countdownActionName))
					{
						view.SetActiveHPInfo(false);
					}
				}
			}
		}
	}

	public bool IsForceBossDropItem(string target)
	{
		GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
		return status != null && status.isForceBossDropItem;
	}

	public void SetForceBossDropItem(string target, bool isForceBossDrop)
	{
		GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
		if (status != null)
		{
			status.isForceBossDropItem = isForceBossDrop;
		}
	}
	#endregion

	#region BGM
	/// <summary>
	/// Shows the HP display and syncs the bar to current HP, except for monsters with a countdown
	/// action, which are left untouched.
	/// </summary>
	public void ShowHPBar(string target)
	{
		if (target == "Player")
		{
			GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(true);
		}
		else
		{
			GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
			if (status != null)
			{
				MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
				if (view != null)
				{
					if(string.IsNullOrEmpty(status.countdownActionName))
					{
                        view.SetActiveHPInfo(true);
                        view.GetHPBarView().UpdateHPBar(status.currentHP);
					}
				}
			}
		}
	}

    public void PlayBGM(string bgmName, float fadeTime = 0f)
	{
        if (fadeTime > 0f)
        {
            // A positive fadeTime starts a fade-in with 0 as its argument before the track starts.
            // PlayBGM then runs with fixed settings either way.
            DRAudioManager.GetInstance().FadeInBGM(0);
        }
		DRAudioManager.GetInstance().PlayBGM(bgmName, 1f, true, 1, false, 0, false);
	}

    /// <summary>
    /// A positive fadeTime fades the track out over that time. Zero or less stops it at once.
    /// </summary>
    public void StopBGM(float fadeTime = 0f)
	{
        if (fadeTime > 0f)
        {
        	DRAudioManager.GetInstance().FadeOutBGM(fadeTime);
        }
        else
        {
        	DRAudioManager.GetInstance().StopBGM();
		}
	}

    public void PauseBGM(float fadeTime = 0f)
	{
        if (fadeTime > 0f)
        {
            DRAudioManager.GetInstance().FadeOutPauseBGM(fadeTime);
        }
        else
        {
            DRAudioManager.GetInstance().PauseBGM();
        }
	}

    /// <summary>
    /// Resumes first so the optional fade-in acts on the resumed track.
    /// </summary>
    public void ResumeBGM(float fadeTime = 0f)
	{
        DRAudioManager.GetInstance().ResumeBGM();
        if (fadeTime > 0f)
        {
        	DRAudioManager.GetInstance().FadeInBGM(fadeTime);
        }
	}
	#endregion

	#region Goal
	/// <summary>
	/// True when the equipped match ID contains any "|"-separated entry. False at once when nothing
	/// is equipped, before matchEquipmentIDs is split.
	/// </summary>
	public bool HasMatchEquipmentID(string matchEquipmentIDs)
	{
		string equipmentID = PlayerParamsManager.GetInstance().GetMatchEquipmentID();

		if (string.IsNullOrEmpty(equipmentID))
		{
			return false;
		}

		string[] splitSeparator = new string[]{"|"};
		string[] equipmentIDs = matchEquipmentIDs.Split(splitSeparator, System.StringSplitOptions.RemoveEmptyEntries);
		foreach(string eqID in equipmentIDs)
		{
			if(equipmentID.Contains(eqID))
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Skill
	/// <summary>
	/// Looks nextCount steps ahead on the drag path and returns the floor ID of a living, appeared
	/// monster there, with invisible and obstacle monsters filtered by the flags. Returns null
	/// otherwise, including past the path's end.
	/// </summary>
	public string GetNextTileMonster(int nextCount = 1, bool includeInvisibleMonster = false, bool includeObstacle = false)
	{
		int nextColumn = GameState.GetInstance().currentPlayerDragColum + nextCount;
		Vector2[] dragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
		if (dragIndexArray != null && nextColumn < dragIndexArray.Length)
		{
            Vector2 index = dragIndexArray[nextColumn];
			TileInfo[,] currentMapData = GameState.GetInstance().GetCurrentMapData();
            TileInfo tileInfo = currentMapData[(int)index.y, (int)index.x];
			if (tileInfo.type == TileInfo.eType.Monster)
			{
				TileEnemyInfo tileEnemyInfo = tileInfo.objectInfo as TileEnemyInfo;
                if(tileEnemyInfo != null)
                {
					if (!tileEnemyInfo.status.IsDead() && tileEnemyInfo.status.isAppear)
					{
						if(includeInvisibleMonster || !tileEnemyInfo.status.isInvisible)
						{
							if(includeObstacle || !tileEnemyInfo.status.isObstacle)
							{
								return tileEnemyInfo.status.floorMonsterID;
							}
						}
					}
                }
			}
		}
		return null;
	}

	public bool IsExistNextTileMonster(int nextCount, bool includeInvisibleMonster = false, bool includeObstacle = false)
	{
		return this.GetNextTileMonster(nextCount, includeInvisibleMonster, includeObstacle) != null;
	}
	#endregion

	#region InfoView(Lua切り替え時)
	public string GetCurrentDungeonID()
	{
		return PlayerParamsManager.GetInstance().dungeonID;
	}

    public void OverwriteBGMPitch(float pitch)
    {
		GameState.GetInstance().OverwriteBGMPitch(pitch);
	}
	#endregion

	#region Other2
	/// <summary>
	/// Reads monsterID from the player or the named floor monster. An unknown floor ID is not
	/// null-checked.
	/// </summary>
	public string GetMonsterID(string target)
	{
		string monsterID = null;
		if (target == "Player")
		{
			monsterID = GameState.GetInstance().GetPlayer().status.monsterID;
		}
		else
		{
			monsterID = GameState.GetInstance().GetFloorMonsterStatus(target).monsterID;
		}
        return monsterID;
    }

    /// <summary>
    /// Forwards to CreatePrefabObject with subPartsName added and a null placed in the argument
    /// slot this wrapper leaves unused.
    /// </summary>
    public void CreatePrefabObjectSubParts(string path, float time, string target, string subPartsName, string direction = null, bool useUICamera = false, string range = null, bool ignoreObstacle = false)
	{
		GameState.GetInstance().CreatePrefabObject(path, time, target, direction, useUICamera, null, range, ignoreObstacle, subPartsName);
	}
	#endregion

	#region シーン限定
    /// <summary>
    /// Starts the view's around-world animation with the parsed easing, clearing the completion
    /// callback first and calling OnCompleteFunction when it ends. A missing view skips both, so no
    /// completion is signalled.
    /// </summary>
    public void PlayAroundWorldAnimation(string target, float animationTime, float intervalTime, int renderQueue, string type = "linear")
	{
		if(string.IsNullOrEmpty(type))
		{
			type = "linear";
		}

		BaseSSCharacterView view = null;
		if (target == "Player")
		{
			view = GameViewController.GetInstance().GetPlayerView();
		}
		else
		{
			view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
		}
        if (view != null)
        {
			this.ResetCompleteFunction();

            iTween.EaseType easeType = (iTween.EaseType)System.Enum.Parse(typeof(iTween.EaseType), type);
		
            view.PlayAroundWorldAnimation(delegate(string result) {
				OnCompleteFunction();
		    }, easeType, animationTime, intervalTime, renderQueue);
        }
	}
	#endregion
}
