/*
 * Holds the Lua-callable query side of the skill system: checks that read the shared GameState,
 * map data and map view, and return flags, HP values or monster IDs to skill scripts. Most checks
 * take a caller or target string, where "Player" means the player and any other value is looked up
 * as a floor monster ID through GetFloorMonsterStatus. Positional checks compare grid indices,
 * where x is the column, y is the row, and mapData is indexed [row, column]. Members marked
 * DoNotToLua stay hidden from Lua, so scripts reach the single component through GetInstance.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// スキル機能.
/// </summary>
[SLua.CustomLuaClass]
public partial class GameSkillFunctions : MonoBehaviour {
  
  /// <summary>
  /// Single shared component, created on demand by GetInstance; hidden from Lua, so scripts must go
  /// through GetInstance.
  /// </summary>
  [SLua.DoNotToLua]
  public static GameSkillFunctions instance;
  /// <summary>
  /// Starts true, unlike the other flags here, which start false.
  /// </summary>
  [SLua.DoNotToLua]
  private bool isCompleteFunction = true;
  [SLua.DoNotToLua]
  private bool isActiveSkill;
  [SLua.DoNotToLua]
  private List<ReflectionSkillData> reflectionSkillDataList = new List<ReflectionSkillData>();
  [SLua.DoNotToLua]
  private string breakMagicReflectionText;
  [SLua.DoNotToLua]
  private Vector2 moveToBossStartPosition = Vector2.zero;
  [SLua.DoNotToLua]
  private bool isShowDisableSkillDescriptionDialog;
  [SLua.DoNotToLua]
  private bool _isShowPakoWindow;
  [SLua.DoNotToLua]
  private bool _isBeforeItemBackUpFlgForPako;
  [SLua.DoNotToLua]
  private bool _isIgnoreWaitCompleteFunction;
  [SLua.DoNotToLua]
  private RasterScroll rasterScroll;
  [SLua.DoNotToLua]
  private bool onCompleteFirstAttack;
  [SLua.DoNotToLua]
  private bool onCompleteFirstAnimation;
  [SLua.DoNotToLua]
  private int completeHealCount;
  [SLua.DoNotToLua]
  private int maxHealCount;
  /// <summary>
  /// Not created with the object; it stays null until something assigns a list.
  /// </summary>
  [SLua.DoNotToLua]
  private List<string> playDamageMonsterIDs;
  /// <summary>
  /// Also starts null, like playDamageMonsterIDs.
  /// </summary>
  [SLua.DoNotToLua]
  private List<string> playDamageMonsterIDHistory;
  [SLua.DoNotToLua]
  private int multiSelectWindowIndex;
  [SLua.DoNotToLua]
  private int correctAnswerIndex;
  [SLua.DoNotToLua]
  private bool _isRedisplayPlayerHPBar;
  [SLua.DoNotToLua]
  private bool _isRedisplayPlayerTempItem;
  [SLua.DoNotToLua]
  private List<string> _redisplayMonsterHPBarList = new List<string>();
  [SLua.DoNotToLua]
  private bool _isRedisplayStartDoorText;
  [SLua.DoNotToLua]
  private List<string> _redisplaySkipDoorTextList = new List<string>();
  [SLua.DoNotToLua]
  private bool _isRedisplayGoalDoorText;
  [SLua.DoNotToLua]
  private bool _isRedisplaySpecialDoorText;
  [SLua.DoNotToLua]
  private bool _isRedisplayEscapeDoorText;
  /// <summary>
  /// Created with the object; keys and values are both strings.
  /// </summary>
  [SLua.DoNotToLua]
  private Dictionary<string, string> counterSkillTextDictionary = new Dictionary<string, string>();

  /// <summary>
  /// Read-only view of _isShowPakoWindow; only this class can change it.
  /// </summary>
  [SLua.DoNotToLua]
  public bool isShowPakoWindow
  {
    get { return this._isShowPakoWindow; }
  }

  /// <summary>
  /// Read-only view of _isIgnoreWaitCompleteFunction.
  /// </summary>
  [SLua.DoNotToLua]
  public bool isIgnoreWaitCompleteFunction
  {
    get { return this._isIgnoreWaitCompleteFunction; }
  }

  /// <summary>
  /// Gets the instance.
  /// </summary>
  /// <returns>The instance.</returns>
  public static GameSkillFunctions GetInstance()
  {
    // Unity's overloaded == also treats a destroyed component as null, so a destroyed instance is
    // replaced by a fresh GameObject carrying a new component.
    if (instance == null) {
      GameObject obj = new GameObject("GameSkillFunctions");
      instance = obj.AddComponent<GameSkillFunctions>();
    }
    return instance;
  }

  #region 計算ロジック

  /// <summary>
  /// ランダム比較.
  /// </summary>
  /// <returns><c>true</c>, if exe random was ised, <c>false</c> otherwise.</returns>
  /// <param name="par">Par.</param>
  public bool IsExeRandom(int par)
  {
    // 成功率指定デバッグスキル発動中
    if (GameState.GetInstance().IsDebugForceSuccessSkill()) {
      // The debug force-success mode bypasses the roll entirely, so every chance check passes.
      return true;
    }

    // ランダムで確率計算を行う
    int randomValue = UnityEngine.Random.Range(1, 101);
    // Range(1, 101) with ints excludes the upper bound, giving 1 to 100; par 30 passes on rolls
    // 1–30, a 30% chance, par 0 or less never passes and par 100 or more always does.
    if (par >= randomValue) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// True only when current HP equals the current maximum exactly.
  /// </summary>
  public bool IsMaxPlayerHP()
  {
    GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
    if (playerStatus.GetCurrentMaxHP() == playerStatus.currentHP) {
      return true;
    }
    return false;
  }

  public bool IsDeadPlayer()
  {
    GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
    // Zero and negative HP both count as dead.
    if (playerStatus.currentHP <= 0) {
      return true;
    }
    return false;
  }

  public bool IsExistBattleMonster()
  {
    // Asks for a single target as seen from the player; true only if the first result is alive and
    // not an obstacle.
    GameBaseStatus[] targetsStatus = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence("Single", null, false, "All", "Player", false, false);
    if (targetsStatus.Length > 0 && targetsStatus[0].currentHP > 0 && !targetsStatus[0].isObstacle ) {
      return true;
    }
    return false;
  }

  public bool IsMaxBattleMonsterHP()
  {
    // Same single-target query as IsExistBattleMonster.
    GameBaseStatus[] targetsStatus = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence("Single", null, false, "All", "Player", false, false);
    if (targetsStatus.Length > 0) {
      if (targetsStatus[0].GetCurrentMaxHP() == targetsStatus[0].currentHP && targetsStatus[0].currentHP > 0) {
        return true;
      }
      return false;
    }
    // With no target at all the method reports true, so an empty fight counts as full HP.
    return true;
  }

  public string GetBattleMonsterID()
  {
    // Same query again; the first target's floorUniqueID is returned, or null when the result is
    // empty.
    GameBaseStatus[] targetsStatus = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence("Single", null, false, "All", "Player", false, false);
    if (targetsStatus.Length > 0) {
      return targetsStatus[0].floorUniqueID;
    }
    return null;
  }

  /// <summary>
  /// 戦闘中のＨＰをチェック
  /// </summary>
  public int  GetCurrentHP(string caller)
  {
    int currentHp = 0;
    // An unknown monster ID leaves the result at 0.
    if (caller == "Player") {
      GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
      currentHp = playerStatus.currentHP;
    } else {
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
      if (enemyStatus != null) {
        currentHp = enemyStatus.currentHP;
      }
    }
    return currentHp;
  }

  public int  GetCurrentHPPercent(string caller)
  {
    int currentHp = 0;
    int maxHp = 0;
    // Reads current and maximum HP from the player or from the named floor monster.
    if (caller == "Player") {
      GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
      currentHp = playerStatus.currentHP;
      maxHp = playerStatus.GetCurrentMaxHP();
    } else {
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
      if (enemyStatus != null) {
        currentHp = enemyStatus.currentHP;
        maxHp = enemyStatus.GetCurrentMaxHP();
      }
    }
    int currentHpPercent = 0;
    if (maxHp > 0) {
      // Float division, then truncation: 37 of 120 HP gives 30.83, returned as 30. An unknown
      // monster leaves maxHp at 0, which returns 0 instead of dividing by zero.
      currentHpPercent = (int)(((float)currentHp / (float)maxHp) * 100.0f);
    }
    return currentHpPercent;
  }

  public bool IsExistMonster(bool includeInvisibleMonster = false)
  {
    GameEnemyStatus[] _enemyStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
    if (_enemyStatusArray != null) {
      for (int i = 0;i < _enemyStatusArray.Length;i++) {
        // A monster counts only if it is alive and has appeared; invisible ones count only when
        // includeInvisibleMonster is set. A null or empty array returns false.
        if (!_enemyStatusArray[i].IsDead() && _enemyStatusArray[i].isAppear) {
          if (includeInvisibleMonster || !_enemyStatusArray[i].isInvisible) {
            return true;
          }
        }
      }
    }
    return false;
  }

  /// <summary>
  /// 引数のスキルのTagデータが所属するか判定
  /// </summary>
  public bool HasSkillTag(string target, string tag)
	{
		bool returnValue = false;
    // Checks the tags of the skill the target is executing right now; the match is an exact string
    // comparison, and a missing skill or missing tag list gives false.
    if (target == "Player") {
      GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
      SkillMasterData skillData = playerStatus.GetDuringExecutionSkillData();
      if (skillData != null && 
        skillData.tag != null && 
        skillData.tag.Any(x => x == tag)) { // Linqの使い方
        returnValue = true;
      }
    } else {
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
      SkillMasterData skillData = enemyStatus.GetDuringExecutionSkillData();
      if (skillData != null && 
        skillData.tag != null && 
        skillData.tag.Any(x => x == tag)) { // Linqの使い方
        returnValue = true;
      }
    }
		return returnValue;
	}

  public bool IsExistTargetNextTile(string target)
  {
    // Looks one step past the player's current column on the drag path; each path entry holds a
    // tile index with x as column and y as row.
    int searchColum = GameState.GetInstance().currentPlayerDragColum + 1;
    Vector2[] dragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
    if (dragIndexArray != null && searchColum < dragIndexArray.Length) {
      Vector2 index = dragIndexArray[searchColum];
      TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
      TileInfo mapInfo = mapData[(int)index.y, (int)index.x];
      // True only when that next tile holds a monster whose floorMonsterID equals target; a path
      // end or a non-monster tile gives false.
      if (mapInfo.type == TileInfo.eType.Monster) {
        TileEnemyInfo monsterInfo = mapInfo.objectInfo as TileEnemyInfo;
        if (monsterInfo != null && monsterInfo.status.floorMonsterID == target) {
          return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// キャラクターの手前にターゲットの存在確認.
  /// </summary>
  /// <param name="range">Range.</param>
  /// <param name="includeInvisible">isInvisibleがtrueの場合に含めるかどうか</param>
  /// <param name="isPerforate">穴抜けしているかどうか</param>
  public bool IsExistTargetFront(int range, bool includeInvisible = false, bool isPerforate = false)
  {
    // CalculateFrontTarget returns an ID string, and any non-empty ID counts as a target in front.
    return (!String.IsNullOrEmpty(CalculateFrontTarget(range, includeInvisible, isPerforate)) ? (true) : (false));
  }

  /// <summary>
  /// 引数の方向にターゲットの存在確認.
  /// </summary>
  /// <param name="caller">Caller.</param>
  /// <param name="target">Target.</param>
  /// <param name="direction">Direction.</param>
  /// <param name="range">Range.</param>
  /// <param name="isCheckWall">壁差し貫通<c>true</c> false.</param>
  public bool IsExistTargetDirection(string caller, string target, string direction, int range, bool isCheckWall = false)
  {
    // (-1, -1) marks an unknown caller; the sign checks below then skip every comparison.
    Vector2 baseIndex = new Vector2(-1.0f, -1.0f);
    List<Vector2> targetIndexList = new List<Vector2>();
    
    if (caller == "Player") {
      baseIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
    } else {
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
      if (enemyStatus != null) {
        baseIndex = enemyStatus.GetCurrentIndex();
      }
    }
    
    if (target == "Player") {
      Vector2 targetIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
      targetIndexList.Add(targetIndex);
    } else {
      // A monster target may cover several indices, for example a large monster, so each index is
      // tested.
      targetIndexList = GetMonsterIndexList(target);
    }
    
    bool isCheckDirection = false;
    foreach (Vector2 targetIndex in targetIndexList) {
      if (baseIndex.x >= 0)  {
        if (baseIndex.y >= 0)  {
          if (targetIndex.x >= 0) {
            if (targetIndex.y >= 0) {
              // Rows grow downward: "Top" needs the same column and a smaller row. Base (2,4) and
              // target (2,1) with range 3 give a gap of 3, which matches.
              if (direction == "Top") {
                if (baseIndex.x == targetIndex.x && baseIndex.y > targetIndex.y && (int)(baseIndex.y - targetIndex.y) <= range) {
                  isCheckDirection = true;
                }
              } else if(direction == "Bottom") {
                if (baseIndex.x == targetIndex.x && baseIndex.y < targetIndex.y && (int)(targetIndex.y - baseIndex.y) <= range) {
                  isCheckDirection = true;
                }
              } else if(direction == "Left") {
                if (baseIndex.y == targetIndex.y && baseIndex.x > targetIndex.x && (int)(baseIndex.x - targetIndex.x) <= range) {
                  isCheckDirection = true;
                }
              } else if(direction == "Right") {
                if (baseIndex.y == targetIndex.y && baseIndex.x < targetIndex.x && (int)(targetIndex.x - baseIndex.x) <= range) {
                  isCheckDirection = true;
                }
              }
            }
          }
        }
      }
      
      // 方向に存在した
      if (isCheckDirection) {
        break;
      }
    }

    if (isCheckDirection) {
      // After a match, the wall test runs over every index in the list, not only the matching one;
      // CalculateWallIndex gives x >= 0 when a wall lies between.
      bool isHitWall = targetIndexList.Any(pos => GameState.GetInstance().CalculateWallIndex(baseIndex, pos, false).x >= 0); // 1つでも壁に当たるか判定

      // Walls block the result only when isCheckWall is set.
      if (!isCheckWall || !isHitWall) {
        // A monster target passes at once; a player target passes only when IsEnableEscapeBattle
        // is false for the caller.
        return target != "Player" || !IsEnableEscapeBattle(caller);
      }
    }
    
    return false;
  }

  /// <summary>
  /// 横の範囲にターゲットが存在確認（指定されたモンスター から range マスで見れるターゲットの存在を確認）.
  /// </summary>
  /// <param name="target">Target.</param>
  /// <param name="range">Range.</param>
  /// <param name="isCheckWall">壁差し貫通<c>true</c> false.</param>
  public bool IsExistTargetRow(string caller, string target, int range, bool isCheckWall = false)
  {
    // For a player target the caller is looked up as a floor monster, and its position is the
    // line's origin.
    if (target == "Player") {
      Vector2 baseIndex = new Vector2(-1.0f, -1.0f);
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
      if (enemyStatus != null) {
        baseIndex = enemyStatus.GetCurrentIndex();
      }

      if (baseIndex.x >= 0) {
        if (baseIndex.y >= 0) {
          Vector2 targetIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
          // Same row, with a column gap of at most range in either direction, distance 0 included:
          // base x 3 and range 2 accept player columns 1 to 5.
          if (baseIndex.y == targetIndex.y && baseIndex.x - range <= targetIndex.x && baseIndex.x + range >= targetIndex.x) {
            // 壁差し貫通が有効の場合はケア
            if (isCheckWall) {
              Vector2 hitIndex = GameState.GetInstance().CalculateWallIndex(baseIndex, targetIndex, false);
              if (hitIndex.x < 0) {
                // The wall check is only needed when isCheckWall is set; a clear line still passes
                // through the escape-battle test.
                return !IsEnableEscapeBattle(caller);
              }
            } else {
              return !IsEnableEscapeBattle(caller);
            }
          }
        }
      }
    } else {
      // For a monster target the player is the origin, and every monster on the map view is
      // checked; the target and caller names are not used for matching.
      Vector2 targetIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
      List<MapObjectInfo> _mapMonsterInfoList = GameViewController.GetInstance().GetMapView().GetMapMonsterInfoList();
      foreach (MapObjectInfo _info in _mapMonsterInfoList) {
        Vector2 baseIndex = new Vector2(_info.col, _info.row);
        if (targetIndex.y == baseIndex.y && targetIndex.x - range <= baseIndex.x && targetIndex.x + range >= baseIndex.x) {
          // 壁差し貫通が有効の場合はケア
          if (isCheckWall) {
            // The wall is traced from the player to the monster, the reverse of the player-target
            // branch.
            Vector2 hitIndex = GameState.GetInstance().CalculateWallIndex(targetIndex, baseIndex, false);
            if (hitIndex.x < 0) {
              return true;
            }
          } else {
            return true;
          }
        }
      }
    }
    return false;
  }

  /// <summary>
  /// 縦の範囲にターゲットの存在を確認（指定されたモンスター から range マスで見れるターゲットの存在を確認）.
  /// </summary>
  /// <param name="target">Target.</param>
  /// <param name="range">Range.</param>
  /// <param name="isCheckWall">壁差し貫通<c>true</c> false.</param>
  public bool IsExistTargetColumn(string caller, string target, int range, bool isCheckWall = false)
  {
    // Same as IsExistTargetRow with rows and columns swapped.
    if (target == "Player") {
      Vector2 baseIndex = new Vector2(-1.0f, -1.0f);
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
      if (enemyStatus != null) {
        baseIndex = enemyStatus.GetCurrentIndex();
      }

      if (baseIndex.x >= 0) {
        if (baseIndex.y >= 0) {
          Vector2 targetIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
          // Same column, with a row gap of at most range either way.
          if (baseIndex.x == targetIndex.x && baseIndex.y - range <= targetIndex.y && baseIndex.y + range >= targetIndex.y) {
            // 壁差し貫通が有効の場合はケア
            if (isCheckWall) {
              Vector2 hitIndex = GameState.GetInstance().CalculateWallIndex(baseIndex, targetIndex, false);
              if (hitIndex.x < 0) {
                return !IsEnableEscapeBattle(caller);
              }
            } else {
              return !IsEnableEscapeBattle(caller);
            }
          }
        }
      }
    } else {
      Vector2 targetIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
      List<MapObjectInfo> _mapMonsterInfoList = GameViewController.GetInstance().GetMapView().GetMapMonsterInfoList();
      foreach (MapObjectInfo _info in _mapMonsterInfoList) {
        Vector2 baseIndex = new Vector2(_info.col, _info.row);
        // Any map monster in the player's column within range is enough.
        if (targetIndex.x == baseIndex.x && targetIndex.y - range <= baseIndex.y && targetIndex.y + range >= baseIndex.y) {
          // 壁差し貫通が有効の場合はケア
          if (isCheckWall) {
            Vector2 hitIndex = GameState.GetInstance().CalculateWallIndex(targetIndex, baseIndex, false);
            if (hitIndex.x < 0) {
              return true;
            }
          } else {
            return true;
          }
        }
      }
    }
    
    return false;
  }

  /// <summary>
  /// 十字に対してターゲットの存在を確認.
  /// </summary>
  /// <param name="target">Target.</param>
  /// <param name="range">Range.</param>
  /// <param name="isCheckWall">壁差し貫通<c>true</c> false.</param>
  public bool IsExistTargetCross(string caller, string target, int range, bool isCheckWall = false)
  {
    // The || short-circuits, so the column check runs only when the row check fails.
    if (IsExistTargetRow(caller, target, range, isCheckWall) ||
      IsExistTargetColumn(caller, target, range, isCheckWall)) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// 斜めの範囲にターゲットが存在確認（チェビシェフ距離で範囲内か？を確認）.
  ///
  /// 0,0,0
  /// 0,4,0
  /// 0,0,0
  /// の 4の左右 上下 斜めしか攻撃しない.L3は中心から 十字範囲の L2と同じ
  ///
  /// 0,0,0
  /// 0,3,0
  /// 0,0,0
  /// の 3の左右 上下 斜めしか攻撃しない
  ///
  /// 参照URL https://ja.wikipedia.org/wiki/%E3%83%81%E3%82%A7%E3%83%93%E3%82%B7%E3%82%A7%E3%83%95%E8%B7%9D%E9%9B%A2
  /// </summary>
  /// <param name="target">Target.</param>
  /// <param name="range">Range.</param>
  public bool IsExistTargetSautoir(string caller, string target, int range)
  {
    // The caller monster is the origin; an unknown caller keeps (-1, -1) and fails the sign
    // checks.
    if (target == "Player") {
      Vector2 baseIndex = new Vector2(-1.0f, -1.0f);
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
      if (enemyStatus != null) {
        baseIndex = enemyStatus.GetCurrentIndex();
      }

      if (baseIndex.x >= 0) {
        if (baseIndex.y >= 0) {
          Vector2 targetIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
          // Both axis gaps must be equal and at most range, so only exact diagonals qualify. Base
          // (3,3) and player (5,1) give gaps (2,2), which pass at range 2. The same cell, gaps
          // (0,0), also passes. No wall check is made.
          Vector2 calcIndex = baseIndex - targetIndex;
          calcIndex.x = Mathf.Abs(calcIndex.x);
          calcIndex.y = Mathf.Abs(calcIndex.y);
          if (calcIndex.x == calcIndex.y && calcIndex.x <= range) {
            return !IsEnableEscapeBattle(caller);
          }
        }
      }
    } else {
      Vector2 targetIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
      List<MapObjectInfo> _mapMonsterInfoList = GameViewController.GetInstance().GetMapView().GetMapMonsterInfoList();
      foreach (MapObjectInfo _info in _mapMonsterInfoList) {
        Vector2 baseIndex = new Vector2(_info.col, _info.row);
        // Any map monster on an exact diagonal from the player within range is enough.
        Vector2 calcIndex = targetIndex - baseIndex;
        calcIndex.x = Mathf.Abs(calcIndex.x);
        calcIndex.y = Mathf.Abs(calcIndex.y);
        if (calcIndex.x == calcIndex.y && calcIndex.x <= range) {
          return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// 中心点から縦横でのX個の範囲にターゲットが存在確認.
  ///
  /// </summary>
  /// <param name="caller">Caller.</param>
  /// <param name="target">Target.</param>
  /// <param name="width">横のマス数.</param>
  /// <param name="height">縦のマス数.</param>
  /// <param name="tag">中心地の指定方法.</param>
  public bool IsExistTargetBox(string caller, string target, int width, int height = 0, string tag = null, bool isPerforate = true, bool includeInvisible = false)
  {
    // A height of 0 makes the box square.
    if ((height == 0)) {
      height = width;
    }
    
    // 中心のマスの座標を設定
    TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
    // Dimension 0 is rows and dimension 1 is columns, matching mapData[row, column].
    int rowLength = mapData.GetLength(0);
    int columnLength = mapData.GetLength(1);
    
    if (target == "Player") {      
      Vector2 centerIndex = Vector2.zero;
      if (!String.IsNullOrEmpty(tag) && tag.Contains("Center")) {
        // A tag containing "Center" centres the box on the map rather than on the caller: 5
        // columns and 6 rows give a centre at (2, 3).
        centerIndex = new Vector2((float)Mathf.Floor(columnLength / 2.0f),(float)Mathf.Floor(rowLength / 2.0f));
      } else {
        // calller の中心位置を設定する
        centerIndex = new Vector2(-1.0f, -1.0f);
        GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
        if (enemyStatus != null) {
          centerIndex = enemyStatus.GetCurrentIndex();
        }
      }

      if (centerIndex.x >= 0) {
        if (centerIndex.y >= 0) {
          Vector2 targetIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
          // width and height are half-extents around the centre, so width 1 covers three columns,
          // from centre - 1 to centre + 1.
          if (centerIndex.x - width <= targetIndex.x && centerIndex.x + width >= targetIndex.x &&
            centerIndex.y - height <= targetIndex.y && centerIndex.y + height >= targetIndex.y) {
            return !IsEnableEscapeBattle(caller);
          }
        }
      }

    } else {
      // For a monster target, the box is encoded as a target string for
      // GetTargetsStatusAndUpdateInfluence: width 2, height 0 and no tag give "Box_2_2", and tag
      // "Center" gives "BoxCenter_2_2".
      string searchTargetString = "Box";
      if (!String.IsNullOrEmpty(tag)) {
        searchTargetString += tag;
      }

      searchTargetString += String.Format("_{0}_{1}", width.ToString(), height.ToString());
      // The caller is passed as the viewpoint; isPerforate and includeInvisible go through
      // unchanged.
      GameBaseStatus[] targetsStatus = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence(searchTargetString, null, isPerforate, "All", caller, false, includeInvisible);
      if (targetsStatus != null && targetsStatus.Length > 0) {
        return true;
      }
    }
    
    return false;
  }

  /// <summary>
  /// 移動物モンスターの移動ルート範囲のターゲットの存在を確認.
  /// </summary>
  public bool IsExistMonsterRoute(int range)
  {
    // The range is encoded into the target string, so range 3 queries "Route_3" from the player's
    // view.
    GameBaseStatus[] targetsStatus = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence("Route_" + range.ToString(), null, false, "All", "Player", false, false);
    if (targetsStatus != null && targetsStatus.Length > 0) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// 戦闘中のスキルがはね返されるかどうか判定
  /// </summary>
  public bool IsReflectionSkill(string caller)
  {
    // Returns the caller's isIgnoreReflection flag; an unknown monster gives false.
    if (caller == "Player") {
      GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
      return playerStatus.isIgnoreReflection;
    } else {
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
      if (enemyStatus != null) {
        return enemyStatus.isIgnoreReflection;
      }
    }
    return false;
  }

  public bool IsExistWall()
  {
    TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
    int rowLength = mapData.GetLength(0);
    int columnLength = mapData.GetLength(1);
    for (int row = 0; row < rowLength; ++row) {
      for (int column = 0; column < columnLength; ++column) {
        // A blocked edge on the map's outer border is ignored, so only walls between two tiles
        // count; a blocked top edge in row 0 does not.
        if ((mapData[row, column].top == TileInfo.eWall.Blocked && row != 0) ||
          (mapData[row, column].bottom == TileInfo.eWall.Blocked && row != rowLength - 1) ||
          (mapData[row, column].left == TileInfo.eWall.Blocked && column != 0) ||
          (mapData[row, column].right == TileInfo.eWall.Blocked && column != columnLength - 1)
        ) {
          return true;
        }
      }
    }
    return false;
  }

  public bool IsEnabledSetEscapeDoor(string range)
  {
    // First there must be at least one candidate door index for the given range.
    Vector2[] doorIndexArray = CalculateSetEscapeDoorIndexArray(range);
    if (doorIndexArray != null && doorIndexArray.Length > 0) {
      TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
      int rowLength = mapData.GetLength(0);
      int columnLength = mapData.GetLength(1);
      for (int row = 0; row < rowLength; ++row) {
        for (int column = 0; column < columnLength; ++column) {
          // Any existing Escape or SelectDoor tile anywhere on the map rules out placing another.
          if (mapData[row, column].type == TileInfo.eType.Escape) {
            return false;
          } else if (mapData[row, column].type == TileInfo.eType.SelectDoor) {
            return false;
          }
        }
      }
      return true;
    }
    return false;
  }

  public bool IsLastFloor()
  {
    int playerFloor = GameState.GetInstance().GetPlayer().GetCurrentFloor();
    int maxFloor = GameState.GetInstance().GetCurrentFloorMax();
    // Uses >=, so a floor past the maximum also counts as last.
    if (playerFloor >= maxFloor) {
      return true;
    }
    return false;
  }

  public bool IsExistEnabledPullObject()
  {
    TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
    int rowLength = mapData.GetLength(0);
    int columnLength = mapData.GetLength(1);
    for (int row = 0; row < rowLength; ++row) {
      for (int column = 0; column < columnLength; ++column) {
        TileInfo.eType type = mapData[row, column].type;
        // Any Monster, Item or Treasure tile on the map is enough.
        if (type == TileInfo.eType.Monster || type == TileInfo.eType.Item || type == TileInfo.eType.Treasure) {
          return true;
        }
      }
    }
    return false;
  }

  public bool IsPlayerGoal()
  {
    int columnIndex = GameState.GetInstance().currentPlayerDragColum;
    Vector2[] dragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
    // A null path gives false.
    if (dragIndexArray != null) {
      if (columnIndex < dragIndexArray.Length) {
        Vector2 index = dragIndexArray[columnIndex];
        TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
        TileInfo.eType type = mapData[(int)index.y, (int)index.x].type;
        // Goal, Escape, Special and Skip tiles all count as reaching the goal.
        if (type == TileInfo.eType.Goal || type == TileInfo.eType.Escape || type == TileInfo.eType.Special || type == TileInfo.eType.Skip) {
          return true;
        }
      } else {
        // A column past the end of the path counts as already at the goal.
        return true;
      }
    }
    return false;
  }

  public bool IsEnableKnockBack(string caller, string target = null, bool allowObstacle = false)
  {
    // ターゲット座標を初期化
    Vector2 targetIndex = new Vector2(-1.0f,-1.0f);
    BaseSSCharacterView.eDirection direction;

    GameEnemyStatus enemyStatus = null;
    // Only a named monster target is looked up; null, empty and "Player" leave enemyStatus null.
    if (!String.IsNullOrEmpty(target) && target != "Player") {
      enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
    }
        
    if (caller == "Player") {
      bool isBigMonster = false;
      // まだ対象が設定されない場合は、発動と同時に自動で戦闘状態に入る対象を探す
      if (enemyStatus == null) {
        TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
        int _currentPlayerColumn = GameState.GetInstance().currentPlayerDragColum;
        int _nextColumn = _currentPlayerColumn + 1;
        Vector2[] dragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
        if (dragIndexArray != null && _nextColumn < GameState.GetInstance().GetCurrentDragIndexArray().Length) {
          Vector2 index = dragIndexArray[_nextColumn];
          TileInfo mapInfo = mapData[(int)index.y, (int)index.x];
          if (mapInfo.type == TileInfo.eType.Monster) {
            TileEnemyInfo monster = mapInfo.objectInfo as TileEnemyInfo;
            enemyStatus = monster.status;
            isBigMonster = mapInfo.bigMonsterID >= 0;
          } 
        }
      } else {
        isBigMonster = IsBigMonster(target);
      }

      // If no monster was found, enemyStatus is still null here and IsEnableKnockBackType returns
      // false before it is dereferenced.
      if (!IsEnableKnockBackType(enemyStatus, isBigMonster, allowObstacle)) {
        return false;
      }
      
      // ターゲットの位置を設定
      direction = GameState.GetInstance().GetAttackDirection(caller, enemyStatus.floorMonsterID);
      targetIndex = enemyStatus.GetCurrentIndex();

    } else {
      // 対象がない場合は、プレイヤーが対象として設定しなおす
      if (enemyStatus == null) {
        GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
        direction = GameState.GetInstance().GetAttackDirection(caller, "Player");
        targetIndex = playerStatus.GetCurrentIndex();
      } else {
        bool isBigMonster = IsBigMonster(target);
        if (!IsEnableKnockBackType(enemyStatus, isBigMonster, allowObstacle)) {
          return false;
        }
      
        // ターゲットの位置を設定
        direction = GameState.GetInstance().GetAttackDirection(caller, enemyStatus.floorMonsterID);
        targetIndex = enemyStatus.GetCurrentIndex();
      }        
    }

    // CalculateNnockBackIndex gives the landing tile in the attack direction, and a negative
    // coordinate means there is none.
    Vector2 calcIndex = GameState.GetInstance().CalculateNnockBackIndex(targetIndex, direction);
    if (calcIndex.x >= 0 && calcIndex.y >= 0) {
			return true;
		}
    return false;
  }

  [SLua.DoNotToLua]
  private bool IsEnableKnockBackType(GameEnemyStatus status, bool isBigMonster, bool allowObstacle = false)
  {
    // Rules checked in order: no status, an obstacle unless allowObstacle is set, a boss, an end
    // point, a big monster, or a Prison or Ice phase change each block knockback.
    if (status == null) {
      return false;
    } else if (!allowObstacle && status.isObstacle) {
      return false;
    } else if (status.type == MonsterMasterData.eType.Boss ||
      status.isEndPoint ||
      isBigMonster ||
      status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Prison, true, null) ||
      status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Ice, true, null)) {
      return false;
    }
    return true;
  }

  public bool IsReflection(string caller, string target)
  {
    UpdateCurrentHPResult.eReaction reaction = UpdateCurrentHPResult.eReaction.None;
    SkillMasterData duringExecutionSkillData = null;
    
    bool isIgnoreReflection = false;
    // Takes the skill the caller is executing and the caller's ignore-reflection flag; an unknown
    // monster caller gives false.
    if (caller == "Player") {
      duringExecutionSkillData = GameState.GetInstance().GetPlayer().status.GetDuringExecutionSkillData();
      isIgnoreReflection = GameState.GetInstance().GetPlayer().status.isIgnoreReflection;
    } else {
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
      if (enemyStatus != null) {
        duringExecutionSkillData = enemyStatus.GetDuringExecutionSkillData();
        isIgnoreReflection = enemyStatus.isIgnoreReflection;
      } else {
        return false;
      }
    }
    // With no executing skill, both the skill and its element are passed as null.
    ElementMasterData elementData = (duringExecutionSkillData == null) ? null : duringExecutionSkillData.elementData;

    // The target computes its reaction to that element and skill; only a Reflection reaction gives
    // true, and an unknown target gives false.
    if (target == "Player") {
      reaction = GameState.GetInstance().GetPlayer().status.CalculateReaction(elementData, duringExecutionSkillData, isIgnoreReflection, null, null, false);
    } else {
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(target);
      if (enemyStatus != null) {
        reaction = enemyStatus.CalculateReaction(elementData, duringExecutionSkillData, isIgnoreReflection, null, null, false);
      } else {
        return false;
      }
    }
    return (reaction == UpdateCurrentHPResult.eReaction.Reflection) ? true : false;
  }

  public bool IsExistEnableMetamorphosisMonster(string target)
  {
    // A metamorphosis candidate exists whenever the search returns a non-empty ID.
    string target_ = SearchMetamorphosisMonsterID(target, false);
    return (!String.IsNullOrEmpty(target_) ? (true) : (false));
  }

  /// <summary>
  /// 対象とする異形に対して基本的に次に戦闘予定か、直近のモンスターのIDを取得する.
  /// isFloorMonsterIDがtrueの場合は、current_xxxx-x_0-x形式（フロアモンスターID）で返却、falseの場合はcurrent_xxxx-x形式（モンスターID）で返却される.
  /// </summary>
  public string SearchMetamorphosisMonsterID(string target, bool isFloorMonsterID = false)
  {
    string monsterID = null;
    GameEnemyStatus[] enemyStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
    if (enemyStatusArray != null && enemyStatusArray.Length > 0) {
      // For the player, the drag path is scanned first, from the next column onward, and the first
      // living monster on it wins.
      if (target == "Player") {
        Vector2[] dragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
        int _currentPlayerColumn = GameState.GetInstance().currentPlayerDragColum;
        int _nextColumn = _currentPlayerColumn + 1;
        // The path scan runs only when at least two path cells remain from the next column onward;
        // otherwise it falls through to the distance search.
        if (dragIndexArray != null && _nextColumn < dragIndexArray.Length - 1) {
          TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
          for (int column = _nextColumn; column < dragIndexArray.Length; ++column) {
            Vector2 index = dragIndexArray[column];
            TileInfo mapInfo = mapData[(int)index.y, (int)index.x];
            if (mapInfo.type == TileInfo.eType.Monster) {
              TileEnemyInfo monster = mapInfo.objectInfo as TileEnemyInfo;
              if (monster != null && !monster.status.IsDead()) {
                if (!isFloorMonsterID) {
                  return monster.status.monsterID;
                } else {
                  return monster.status.floorMonsterID;
                }
              }
            }
          }
        } 
               
        // マップに居ない場合は距離が近いものをリストから探す
        float minDistance = float.MaxValue;
        Vector2 playerIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
        foreach (GameEnemyStatus enemyStatus in enemyStatusArray) {
          float distance = (playerIndex - enemyStatus.GetCurrentIndex()).sqrMagnitude;
          if (distance < minDistance) {
            minDistance = distance;
            if (!isFloorMonsterID) {
              monsterID = enemyStatus.monsterID;
            } else {
              monsterID = enemyStatus.floorMonsterID;
            }
          }
        }
      } else {
        // For a monster target, the nearest other monster is chosen, skipping the target itself;
        // an unknown target returns null.
        GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
        if (status != null) {
          float minDistance = float.MaxValue;
          Vector2 targetIndex = status.GetCurrentIndex();
          foreach (GameEnemyStatus enemyStatus in enemyStatusArray) {
            if (status.floorMonsterID != enemyStatus.floorMonsterID) {
              float distance = (targetIndex - enemyStatus.GetCurrentIndex()).sqrMagnitude;
              if (distance < minDistance) {
                minDistance = distance;
                // isFloorMonsterID selects the per-floor ID rather than the monster ID, as in the
                // player branch.
                if (!isFloorMonsterID) {
                  monsterID = enemyStatus.monsterID;
                } else {
                  monsterID = enemyStatus.floorMonsterID;
                }
              }
            }
          }
        }
      }
    }
    return monsterID;
  }

  /// <summary>
  /// 任意の対象を攻撃できるかどうか（戦闘回避中は攻撃ができない）
  /// </summary>
  /// <returns><c>true</c> if this instance is enable attack target the specified target; otherwise, <c>false</c>.</returns>
  public bool IsEnableAttackTarget(string caller, string target)
  {
    // Only a monster attacking the player is limited: it is blocked while GameState reports an
    // escape battle for that monster. Every other pairing, and an unknown monster, returns true.
    if (caller != "Player" && target == "Player") {
      GameEnemyStatus enemyStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
      if (enemyStatus != null) {
        return !GameState.GetInstance().IsEnabledEscapeBattle(enemyStatus);
      }
    }
    return true;
  }

  /// <summary>
  /// 経過ターン数を取得する
  /// </summary>
  /// <returns>The trap elapsed turn count.</returns>
  /// <param name="target">Target.</param>
  public int GetTrapElapsedTurnCount(string target)
  {
    int elapsedTurnCount = 0;
    TileTrapInfo trapInfo = GameState.GetInstance().GetTrapInfo(target);
    if (trapInfo != null) {
      // The trap's master turn count minus its currentTurn: a master turn of 5 and a currentTurn
      // of 2 give 3. An unknown trap gives 0.
      elapsedTurnCount = trapInfo.master.turn - trapInfo.currentTurn;
    }
    return elapsedTurnCount;
  }

  #endregion

}
