/*
 * Implements scripted skill actions on the dungeon grid; helpers marked DoNotToLua are kept out of
 * the SLua bindings. RemoveAllTrap is the largest: it sends rat effects one tile at a time from
 * the player toward every trap tile and toward random map edges, removing traps and attacking live
 * monsters on the way. A polling coroutine then waits for the rats, pending trap removals and
 * damage animations before it re-shows hidden roof and pipe groups and calls OnCompleteFunction.
 * The three fields playDamageMonsterIDs, playDamageMonsterIDHistory and pendingTrapRemoveCount
 * carry that shared progress. The other methods move monsters to empty tiles, submerge water, set
 * floor requests, reload floors and answer position, scale and draw-queue queries.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using SLua;

public partial class GameSkillFunctions : MonoBehaviour
{
    /// <summary>
    /// Sends max(defaultRatCount, trap count) rats out from the player's tile: one to each trap,
    /// the rest to random map edges. Completion is reported through OnCompleteFunction once
    /// DelayOnCompleteRemoveAllTrap sees all work finished, so callers must not expect the effect
    /// to be done when this returns.
    /// </summary>
    public void RemoveAllTrap(int defaultRatCount, float moveTime, float delayTime)
    {
        // Shared progress state is reset at the start of every run; the history list ensures each
        // monster is attacked at most once per run.
        playDamageMonsterIDs = new List<string>();
        playDamageMonsterIDHistory = new List<string>();
        pendingTrapRemoveCount = 0;

        // The map array is indexed [row, col], while the Vector2 indexes built below store x =
        // column and y = row.
        TileInfo[,] tileInfos = GameState.GetInstance().GetCurrentMapData();
        int rowMax = tileInfos.GetLength(0);
        int colMax = tileInfos.GetLength(1);
        List<Vector2> targetIndexs = new List <Vector2>();
        List<int> hideRoofGroupIDs = new List<int>();
        List<int> hidePipeGroupIDs = new List<int>();

        for (int i = 0; i < rowMax; i++)
        {
            for (int j = 0; j < colMax; j++)
            {
                TileInfo tileInfo = tileInfos[i, j];
                if (tileInfo.type == TileInfo.eType.Trap)
                {
                    targetIndexs.Add(new Vector2(j, i));
                }
                // Collects roof groups whose top object is visible now; rats hide these as they
                // walk under them, and the list is used to show them again at the end.
                if (tileInfo.subType == TileInfo.eSubType.Roof)
                {
                    if (!hideRoofGroupIDs.Contains(tileInfo.subTypeGroupID))
                    {
                        if (GameViewController.GetInstance().GetMapView().IsActiveSubTypeTopObjectWithGroup(TileInfo.eSubType.Roof, tileInfo.subTypeGroupID))
                        {
                            hideRoofGroupIDs.Add(tileInfo.subTypeGroupID);
                        }
                    }
                }
                else if (tileInfo.subType == TileInfo.eSubType.Pipe)
                {
                    if (!hidePipeGroupIDs.Contains(tileInfo.subTypeGroupID))
                    {
                        if (GameViewController.GetInstance().GetMapView().IsActiveSubTypeTopObjectWithGroup(TileInfo.eSubType.Pipe, tileInfo.subTypeGroupID))
                        {
                            hidePipeGroupIDs.Add(tileInfo.subTypeGroupID);
                        }
                    }
                }
            }
        }

        // Resets the completion callback before any effect starts, because later steps end by
        // calling OnCompleteFunction.
        ResetCompleteFunction();

        // Example: defaultRatCount 5 with 3 traps gives 5 rats (3 to traps, 2 to edges); with 7
        // traps it gives 7 rats and none go to edges.
        int ratCnt = defaultRatCount;
        if (ratCnt < targetIndexs.Count)
        {
            ratCnt = targetIndexs.Count;
        }

        Vector2 currentIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
        List<Vector2> ratIndexs = new List<Vector2>();
        // The retry limit for finding a free edge tile reuses defaultRatCount.
        int tryCntMax = defaultRatCount;
        for (int i = 0; i < ratCnt; i++)
        {
            // Every rat key shares the "RatEffect_" prefix, which the completion coroutine checks
            // for.
            string key = "RatEffect_" + i;
            if (i < targetIndexs.Count)
            {
                Vector2 targetIndex = targetIndexs[i];
                TileInfo tileInfo = tileInfos[(int)targetIndex.y, (int)targetIndex.x];
                TileTrapInfo trapInfo = tileInfo.objectInfo as TileTrapInfo;
                string floorTrapID = trapInfo.floorTrapID;
                // Trap rats end on the trap itself, so no off-map finish position is needed; the
                // trap ID marks this rat as a trap rat.
                PlayMoveToTargetEffect(key, currentIndex, targetIndex, Vector2.zero, moveTime, delayTime, floorTrapID);
                ratIndexs.Add(targetIndex);
            }
            else
            {
                Vector2 startIndex = Vector2.zero;
                Vector2 startPosition = Vector2.zero;

                int tryCnt = 0;
                bool isFinish = false;
                while (!isFinish)
                {
                    // The integer overload excludes the upper bound, so this picks a side from 1
                    // to 4.
                    int random = UnityEngine.Random.Range(1, 5);
                    if (random == 1)
                    {
                        // Top
                        startIndex.x = UnityEngine.Random.Range(0, colMax);
                        startIndex.y = 0;
                        startPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)startIndex.y, (int)startIndex.x);
                        // The finish position is one tile beyond the edge, so the rat walks off
                        // the map after reaching its edge tile.
                        startPosition.y += MapView.GetTileSize().y;
                    }
                    else if (random == 2)
                    {
                        // Bottom
                        startIndex.x = UnityEngine.Random.Range(0, colMax);
                        startIndex.y = rowMax - 1;
                        startPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)startIndex.y, (int)startIndex.x);
                        startPosition.y -= MapView.GetTileSize().y;
                    }
                    else if (random == 3)
                    {
                        // Left
                        startIndex.x = 0;
                        startIndex.y = UnityEngine.Random.Range(0, rowMax);
                        startPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)startIndex.y, (int)startIndex.x);
                        startPosition.x -= MapView.GetTileSize().y;
                    }
                    else if (random == 4)
                    {
                        // Right
                        startIndex.x = colMax - 1;
                        startIndex.y = UnityEngine.Random.Range(0, rowMax);
                        startPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)startIndex.y, (int)startIndex.x);
                        startPosition.x += MapView.GetTileSize().y;
                    }
                    
                    // Keeps rats from sharing a destination tile, including trap tiles already
                    // taken; after tryCntMax failed draws the duplicate is accepted so the loop
                    // always ends.
                    if (!ratIndexs.Contains(startIndex))
                    {
                        ratIndexs.Add(startIndex);
                        isFinish = true;
                    }
                    else
                    {
                        tryCnt++;
                        if (tryCnt >= tryCntMax)
                        {
                            isFinish = true;
                        }
                    }
                }
                // A null trap ID marks an edge rat, which makes PlayMoveToTargetEffect use
                // startPosition as its last off-map step.
                PlayMoveToTargetEffect(key, currentIndex, startIndex, startPosition, moveTime, delayTime, null);
            }
        }

        // Polling starts only after all rats are launched.
        StartCoroutine(DelayOnCompleteRemoveAllTrap(moveTime, OnCompleteFunction, delayTime, hideRoofGroupIDs, hidePipeGroupIDs));
    }

    [DoNotToLua]
    private void PlayMoveToTargetEffect(string key, Vector2 currentIndex, Vector2 targetIndex, Vector2 onFinishPosition, float moveTime, float delayTime, string floorTrapID, int count = 0)
    {
        // count alternates the axis checked first, so the path goes in a staircase rather than
        // along one full axis and then the other.
        Vector2 nextIndex = CalculateNextIndex(currentIndex, targetIndex, count);
        Vector2 currentPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)currentIndex.y, (int)currentIndex.x);
        Vector2 nextPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)nextIndex.y, (int)nextIndex.x);

        // An edge rat standing on its edge tile gets nextIndex equal to currentIndex, so its last
        // move is redirected to the off-map position.
        if (currentIndex == targetIndex && string.IsNullOrEmpty(floorTrapID))
        {
            nextPosition = onFinishPosition;
        }

        // Vertical change is tested first; each step changes only one axis, and an unchanged
        // position leaves the direction null.
        string direction = null;
        if (currentPosition.y < nextPosition.y)
        {
            direction = BaseSSCharacterView.eDirection.Up.ToString();
        }
        else if (currentPosition.y > nextPosition.y)
        {
            direction = BaseSSCharacterView.eDirection.Down.ToString();
        }
        else if(currentPosition.x > nextPosition.x)
        {
            direction = BaseSSCharacterView.eDirection.Left.ToString();
        }
        else if (currentPosition.x < nextPosition.x)
        {
            direction = BaseSSCharacterView.eDirection.Right.ToString();
        }

        EffectParentView effectView = GameViewController.GetInstance().GetEffectParentView();
        // The effect is created on the first step only; later steps reuse the same key and animate
        // it from its current tile.
        if (!effectView.IsContainsKey(key))
        {
            effectView.AddEffect(key, "Effect_Rat", currentPosition);
        }
        
        // A trap rat standing on its trap: unless the tile counts as moved, the trap is removed
        // from game state now, and the removal effect and view cleanup follow after a delay.
        if (currentIndex == targetIndex && !string.IsNullOrEmpty(floorTrapID))
        {
            if (!GameState.GetInstance().IsMovedTile(targetIndex))
            {
                string effectKey = key + "_Remove";
                StartCoroutine(DelayRemoveTrap(effectKey, currentPosition, floorTrapID, currentIndex));
                GameState.GetInstance().RemoveObjectInfo((int)targetIndex.y, (int)targetIndex.x);
            }
            // The rat is removed here directly, without a final animation.
            effectView.RemoveEffect(key);
        }
        else
        {
            // One step before the trap, the trap is revealed so it is visible when the rat
            // arrives.
            if (nextIndex == targetIndex)
            {
                if (!GameState.GetInstance().IsMovedTile(targetIndex))
                {
                    ShowTrap(floorTrapID);
                }
            }

            TileInfo[,] tileInfos = GameState.GetInstance().GetCurrentMapData();
            int rowMax = tileInfos.GetLength(0);
            int colMax = tileInfos.GetLength(1);
            // Bounds checks guard the array access for both the next and the current tile.
            if (nextIndex.x >= 0 && nextIndex.y >= 0 && nextIndex.x < colMax && nextIndex.y < rowMax)
            {
                TileInfo nextTileInfo = tileInfos[(int)nextIndex.y, (int)nextIndex.x];
                if (nextTileInfo.subType == TileInfo.eSubType.Roof || nextTileInfo.subType == TileInfo.eSubType.Pipe)
                {
                    // Hides a visible roof or pipe group as the rat enters it; only groups visible
                    // at this moment are changed.
                    if (GameViewController.GetInstance().GetMapView().IsActiveSubTypeTopObjectWithGroup(nextTileInfo.subType, nextTileInfo.subTypeGroupID))
                    {
                        GameViewController.GetInstance().GetMapView().SetActiveSubTypeTopObjectWithGroup(nextTileInfo.subType, nextTileInfo.subTypeGroupID, false);
                        if (nextTileInfo.subType == TileInfo.eSubType.Pipe)
                        {
                            // Pipes also enable their game-state objects while hidden; the
                            // completion coroutine turns them back off.
                            GameState.GetInstance().SetActiveSubTypeObjectsWithGroup(nextTileInfo.subType, nextTileInfo.subTypeGroupID, true);
                        }
                    }
                }
            }

            if (currentIndex.x >= 0 && currentIndex.y >= 0 && currentIndex.x < colMax && currentIndex.y < rowMax)
            {
                TileInfo currentTileInfo = tileInfos[(int)currentIndex.y, (int)currentIndex.x];
                if (currentTileInfo.type == TileInfo.eType.Monster)
                {
                    TileEnemyInfo tileEnemyInfo = currentTileInfo.objectInfo as TileEnemyInfo;
                    // A live monster on the rat's current tile is attacked once; its ID stays in
                    // playDamageMonsterIDs until its damage animation completes, which holds back
                    // the completion coroutine.
                    if (!tileEnemyInfo.status.IsDead())
                    {
                        if (!playDamageMonsterIDHistory.Contains(tileEnemyInfo.status.floorMonsterID))
                        {
                            playDamageMonsterIDs.Add(tileEnemyInfo.status.floorMonsterID);
                            playDamageMonsterIDHistory.Add(tileEnemyInfo.status.floorMonsterID);
                            GameState.GetInstance().ExeAttack(() =>
                            {
                                OnCompleteDamageAnimation(tileEnemyInfo.status.floorMonsterID);
                            }
                            , "Player", tileEnemyInfo.status.floorMonsterID);

                            DRAudioManager.GetInstance().PlaySE("dungeon_attack");
                        }
                    }
                }
            }

            // Each step gets its own random start delay between 0 and delayTime, which staggers
            // the rats.
            float delay = UnityEngine.Random.Range(0.0f, delayTime);
            effectView.PlayEffect(key, "Rat", false, 0, () =>
                {
                    // Until the target is reached the callback chains the next step; an edge rat's
                    // final off-map move ends by removing the rat.
                    if (currentIndex != targetIndex)
                    {
                        NextPlayMoveToTargetEffect(key, nextIndex, targetIndex, onFinishPosition, moveTime, delayTime, floorTrapID, count);
                    }
                    else
                    {
                        effectView.RemoveEffect(key);
                    }
                }
                , direction, null, EffectParentView.eMode.Top, currentPosition, nextPosition, moveTime, delay, true);
        }
    }

    [DoNotToLua]
    private void NextPlayMoveToTargetEffect(string key, Vector2 currentIndex, Vector2 targetIndex, Vector2 onFinishPosition, float moveTime, float delayTime, string floorTrapID, int count = 0)
    {
        // Advancing count flips the axis priority used by CalculateNextIndex on the next step.
        count++;
        PlayMoveToTargetEffect(key, currentIndex, targetIndex, onFinishPosition, moveTime, delayTime, floorTrapID, count);
    }

    [DoNotToLua]
    private IEnumerator DelayOnCompleteRemoveAllTrap(float moveTime, Action callback, float delayTime, List<int> hideRoofGroupIDs, List<int> hidePipeGroupIDs)
    {
        EffectParentView effectView = GameViewController.GetInstance().GetEffectParentView();

        bool isFinish = false;
        while (!isFinish)
        {
            // Waiting Time.deltaTime seconds makes this a poll on roughly every frame.
            yield return new WaitForSeconds(Time.deltaTime);

            // All three conditions must hold on the same check; the attack history is cleared only
            // then, so a monster cannot be attacked twice in one run.
            if (!effectView.IsContainsKey("RatEffect_", true, "_Remove") && playDamageMonsterIDs.Count == 0 && pendingTrapRemoveCount <= 0)
            {
                isFinish = true;
                playDamageMonsterIDHistory.Clear();
            }
        }

        if (hideRoofGroupIDs.Count > 0)
        {
            foreach (int groupID in hideRoofGroupIDs)
            {
                // Roof groups recorded at the start are shown again, with an extra false argument
                // that pipes do not pass.
                GameViewController.GetInstance().GetMapView().SetActiveSubTypeTopObjectWithGroup(TileInfo.eSubType.Roof, groupID, true, false);
            }
        }

        if (hidePipeGroupIDs.Count > 0)
        {
            foreach (int groupID in hidePipeGroupIDs)
            {
                GameViewController.GetInstance().GetMapView().SetActiveSubTypeTopObjectWithGroup(TileInfo.eSubType.Pipe, groupID, true);
                // Reverses the pipe state change made when the rat hid the group.
                GameState.GetInstance().SetActiveSubTypeObjectsWithGroup(TileInfo.eSubType.Pipe, groupID, false);
            }
        }

        if (callback != null)
        {
            // The callback is optional; RemoveAllTrap passes OnCompleteFunction.
            callback();
        }
    }

    [DoNotToLua]
    private Vector2 CalculateNextIndex(Vector2 currentIndex, Vector2 targetIndex, int count)
    {
        Vector2 nextIndex = currentIndex;
        if (count % 2 == 0)
        {
            if (currentIndex.y > targetIndex.y)
            {
                nextIndex.y -= 1;
            }
            else if (currentIndex.y < targetIndex.y)
            {
                nextIndex.y += 1;
            }
            else if (currentIndex.x > targetIndex.x)
            {
                nextIndex.x -= 1;
            }
            else if (currentIndex.x < targetIndex.x)
            {
                nextIndex.x += 1;
            }
        }
        else
        {
            if (currentIndex.x > targetIndex.x)
            {
                nextIndex.x -= 1;
            }
            else if (currentIndex.x < targetIndex.x)
            {
                nextIndex.x += 1;
            }
            else if (currentIndex.y > targetIndex.y)
            {
                nextIndex.y -= 1;
            }
            else if (currentIndex.y < targetIndex.y)
            {
                nextIndex.y += 1;
            }
        }
        return nextIndex;
    }

    // Number of trap removals still waiting for their removal effect to be added.
    private int pendingTrapRemoveCount = 0;

    [DoNotToLua]
    private IEnumerator DelayRemoveTrap(string removeEffectkey, Vector2 currentPosition, string floorTrapID, Vector2 currentIndex)
    {
        // The counter rises before the wait, because the rat effect is already gone during this
        // gap and the completion coroutine would otherwise finish too early.
        pendingTrapRemoveCount++;
        float delay = 0.5f;
        yield return new WaitForSeconds(delay);

        EffectParentView effectView = GameViewController.GetInstance().GetEffectParentView();
        effectView.AddEffect(removeEffectkey, "Effect_02", currentPosition);
        // The counter drops only after the removal effect has been added, so the completion check
        // never sees a moment with neither one present.
        pendingTrapRemoveCount--;
        effectView.PlayEffect(removeEffectkey, "anime_1", true, 1, ()=>
            {
                effectView.RemoveEffect(removeEffectkey);
            });

        DRAudioManager.GetInstance().PlaySE("dungeon_discover_trap");

        MapItemView itemView = GameViewController.GetInstance().GetMapView().GetMapTrapView(floorTrapID);
        if (itemView != null)
        {
            // Touch is disabled before the exit animation, and the map object is removed only when
            // that animation completes.
            itemView.SetActiveTouchEvent(false);
            itemView.PlayAnimation(MapItemView.eAnim.In, () => 
                {
                    GameViewController.GetInstance().GetMapView().RemoveMapObjectInfo((int)currentIndex.y, (int)currentIndex.x);
                }, true);
        }
    }

    [DoNotToLua]
    private void OnCompleteDamageAnimation(string floorMonsterID)
    {
        // Clearing the ID lets DelayOnCompleteRemoveAllTrap finish once nothing else is pending.
        playDamageMonsterIDs.Remove(floorMonsterID);
    }

    /// <summary>
    /// Plays an exit animation on a monster, moves it to an empty tile without tween, then plays an
    /// entry animation after interval seconds. When the monster or a free tile is missing,
    /// OnCompleteFunction runs at once so the caller is not left waiting.
    /// </summary>
    public void MoveToEmptyTile(string target, string outAnimName, string inAnimName, float interval, bool isCheckWater = false)
    {
        ResetCompleteFunction();

        GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
        MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
        if (status != null && view != null)
        {
            Vector2 currentIndex = status.GetCurrentIndex();
            Vector2 nextIndex = GetEmptyTileIndex(isCheckWater);
            // A negative index from GetEmptyTileIndex means no free tile was found.
            if (nextIndex.x >= 0 && nextIndex.y >= 0)
            {
                // Enum.Parse throws if the name is not a MonsterView.eAnim member.
                MonsterView.eAnim outAnim = (MonsterView.eAnim)Enum.Parse(typeof(MonsterView.eAnim), outAnimName);
                view.PlayAnimation(outAnim, () =>
                    {
                        // The move is instant because the exit animation hides the jump; monster
                        // arrays and item ranges are refreshed to match the new tile.
                        GameState.GetInstance().ReplaceMapObject(currentIndex, nextIndex, false, null);
                        GameState.GetInstance().UpdateCurrentMonsterStatusArray();
                        GameState.GetInstance().UpdateItemRange();

                        StartCoroutine(DelayOnCompleteMoveToEmptyTile(view, inAnimName, interval));
                    }, false);
            }
            else
            {
                OnCompleteFunction();
            }
        }
        else
        {
            OnCompleteFunction();
        }
    }

    [DoNotToLua]
    private IEnumerator DelayOnCompleteMoveToEmptyTile(MonsterView view, string inAnimName, float interval)
    {
        yield return new WaitForSeconds(interval);

        MonsterView.eAnim inAnim = (MonsterView.eAnim)Enum.Parse(typeof(MonsterView.eAnim), inAnimName);
        view.PlayAnimation(inAnim, () =>
            {
                OnCompleteFunction();
            }, true);
    }

    /// <summary>
    /// Moves a monster to an empty neighboring tile; it does nothing for "Player" or for an ID with
    /// no monster status.
    /// </summary>
    public void MoveToAroundEmptyTile(string target, float time, bool isRotate = false)
    {
        if (target != "Player")
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
            if (status != null)
            {
                Vector2 currentIndex = status.GetCurrentIndex();
                Vector2 nextIndex = GetAroundEmptyTileIndex(target);
                MoveToTargetIndex(currentIndex, nextIndex, time, isRotate);
            }
        }
    }

    [DoNotToLua]
    private void MoveToTargetIndex(Vector2 currentIndex, Vector2 nextIndex, float time, bool isRotate = false, bool isAnimation = true)
    {
        if (nextIndex.x >= 0 && nextIndex.y >= 0)
        {
            ResetCompleteFunction();

            GameState.GetInstance().ReplaceMapObject(currentIndex, nextIndex, isAnimation, ()=>
            {
                GameState.GetInstance().UpdateCurrentMonsterStatusArray();
                GameState.GetInstance().UpdateItemRange();

                OnCompleteFunction();
            }, iTween.EaseType.easeOutCubic, time, isRotate);
        }
    }

    /// <summary>
    /// Turns water tiles inside a box around the map center into submerged tiles and redraws them;
    /// height 0 makes the box square.
    /// </summary>
    public void RemoveWaterBox(int width, int height = 0)
    {
        if (height == 0)
        {
            height = width;
        }
        
        TileInfo[,] tileInfo = GameState.GetInstance().GetCurrentMapData();
        int rowMax = tileInfo.GetLength(0);
        int colMax = tileInfo.GetLength(1);

        // The integer division already rounds down: 9 columns and 7 rows give center (4,3), and
        // width 2 then covers columns 2 to 6 and rows 1 to 5 inclusive.
        Vector2 index = new Vector2(Mathf.Floor(colMax / 2), Mathf.Floor(rowMax / 2));
        Vector2[] waterIndex = GameState.GetInstance().GetSubTypeTileIndexArray(TileInfo.eSubType.Water);
        if (waterIndex != null && waterIndex.Length > 0)
        {
            foreach (Vector2 target in waterIndex)
            {
                if (index.x - width <= target.x && index.x + width >= target.x && index.y - height <= target.y && index.y + height >= target.y)
                {
                    TileInfo info = tileInfo[(int)target.y, (int)target.x];
                    // The subtype is changed in the live tile data, and the sprite is redrawn with
                    // the tile's current object ID if it has one.
                    info.subType = TileInfo.eSubType.Submerge;
                    GameViewController.GetInstance().GetMapView().SetTileSpriteWithType((int)target.y, (int)target.x,
                        TileView.eType.Submerge, info.subType, info.designID, info.IsDoorTile(), info.type, info.objectInfo == null ? null : info.objectInfo.objectID);
                }
            }
        }

        // Darkness floors rebuild their guide wall from the changed tiles.
        if (GameViewController.GetInstance().GetPlayerView().HasDarknessFloorView() && GameState.GetInstance().isDarknessFloor)
        {
            GameViewController.GetInstance().GetDarknessFloorView().CreateGuideWall(tileInfo, (int)GameState.GetInstance().currentFloorTheme, GameState.GetInstance().currentSubTheme, true);
        }

        // LonelyIsland floors redraw their outer frame to match the new tile layout.
        if (GameState.GetInstance().currentFloorTheme == DungeonsMasterData.eTheme.LonelyIsland)
        {
            GameViewController.GetInstance().GetMapView().UpdateOuterFrameView(tileInfo);
        }
    }

    /// <summary>
    /// OnCompleteFunction is handed to GameState as the callback; the two darkness requests are
    /// issued right away and do not wait for it.
    /// </summary>
    public void CheckInvisibleMonsterState()
    {
        ResetCompleteFunction();

        GameState.GetInstance().CheckInvisibleMonsterState(OnCompleteFunction);
        
        GameState.GetInstance().MonsterOnUpdateDarknessSkillRequest();
        GameState.GetInstance().RemovePlayerDarknessPowerUpRequest();
    }

    // Warpにより床を移動する必要がある場合はtrueに設定する
    public void WarpFloorRequest()
    {
        GameState.GetInstance().isWarpFloorRequest = true;
    }

    /// <summary>
    /// Only sets a flag; GameState acts on it later.
    /// </summary>
    public void ForceFloorClearRequest()
    {
        GameState.GetInstance().isForceFloorClear = true;
    }

    /// <summary>
    /// A pitfall is a forced floor clear with the pitfall flag also set.
    /// </summary>
    public void PitfallFloorRequest()
    {
        GameState.GetInstance().isPitfallFloor = true;
        GameState.GetInstance().isForceFloorClear = true;
    }

    /// <summary>
    /// Finds the start and goal tile positions, redraws the bottom background between them, and
    /// stores the settings in the floor design save data.
    /// </summary>
    public void UpdateFloorBottomBG(string bgName, bool isClippingStartDoor = true, bool isClippingGoalDoor = true)
    {
        TileInfo[,] tileInfo = GameState.GetInstance().GetCurrentMapData();
        Vector2 startPos = Vector2.zero;
        Vector2 goalPos = Vector2.zero;
        int rowMax = tileInfo.GetLength(0);
        int colMax = tileInfo.GetLength(1);

        for (int i = 0; i < rowMax; i++)
        {
            for (int j = 0; j < colMax; j++)
            {
                // If several start or goal tiles exist the last one scanned wins; if none exists
                // the position stays at zero.
                if (tileInfo[i, j].type == TileInfo.eType.Start)
                {
                    startPos = GameViewController.GetInstance().GetMapView().GetTileRootPosition(i, j);
                }
                else if (tileInfo[i, j].type == TileInfo.eType.Goal)
                {
                    goalPos = GameViewController.GetInstance().GetMapView().GetTileRootPosition(i, j);
                }
            }
        }

        GameViewController.GetInstance().UpdateRenderBottomBGObject(bgName, startPos, goalPos, isClippingStartDoor, isClippingGoalDoor);
        GameState.GetInstance().GetFloorDesignSaveData().bgName = bgName;
        GameState.GetInstance().GetFloorDesignSaveData().isClippingStartDoor = isClippingStartDoor;
        GameState.GetInstance().GetFloorDesignSaveData().isClippingGoalDoor = isClippingGoalDoor;
        // The vertical background offset is reset to 0 whenever the background changes.
        GameState.GetInstance().GetFloorDesignSaveData().bgPosY = 0;
    }

    /// <summary>
    /// Picks a floor ID from a "|"-separated list, preferring ones the player has not read yet,
    /// optionally hides the dungeon wall, then reloads the floor.
    /// </summary>
    public void ReloadFloor(string floorIDs, string monsterGroupID, int monsterMax, int goldMax, float time, bool shuffleRequest, bool forceChargePlayer = false, bool hideWall = false)
    {
        string[] strSplit = { "|" };
        string[] strings = floorIDs.Split(strSplit, StringSplitOptions.RemoveEmptyEntries);

        List<string> readFloorIDs = GameState.GetInstance().GetPlayer().GetReadFloorIDs();
        string floorID = null;
        if (readFloorIDs == null || readFloorIDs.Count == 0)
        {
            int random = UnityEngine.Random.Range(0, strings.Length);
            floorID = strings[random];
        }
        else
        {
            // Allows up to Length + 1 random draws; example: "A|B|C" with A and B read keeps
            // drawing until C appears or four draws have been made, and the last draw is used
            // either way.
            for (int i = 0; i <= strings.Length; i++)
            {
                int random = UnityEngine.Random.Range(0, strings.Length);
                floorID = strings[random];

                string result = readFloorIDs.Find(s => s == floorID);
                if (string.IsNullOrEmpty(result) || i == strings.Length)
                {
                    // まだ読み込んでいないステージを引いた場合、ループ回数を超えた場合はループを抜ける
                    break;
                }

            }
        }

        // The wall fades out over 0.5 seconds and its state flag is cleared before the reload
        // starts.
        if (hideWall)
        {
            DungeonWallView dungeonWallView = GameViewController.GetInstance().GetMapView().GetDungeonWallView();
            if (dungeonWallView != null)
            {
                int wallIndex = GameState.GetInstance().dungeonWallIndex;
                dungeonWallView.SetActiveWall(false, true, 0.5f, wallIndex);
                GameState.GetInstance().isActiveDungeonWall = false;
            }
        }

        GameState.GetInstance().ReloadFloor(floorID, monsterGroupID, monsterMax, goldMax, time, shuffleRequest, forceChargePlayer);
    }

    /// <summary>
    /// Shows or hides map objects and floor panels together and records both in the save data; the
    /// dungeon wall and its index are updated only when a wall view exists.
    /// </summary>
    public void SetActiveMapObject(bool isActive, int wallIndex = 0)
    {
        GameViewController.GetInstance().GetMapView().SetActiveMapObject(isActive);
        GameState.GetInstance().GetFloorDesignSaveData().isActiveMapObject = isActive;
        GameState.GetInstance().GetFloorDesignSaveData().isActiveFloorPanel = isActive;

        DungeonWallView dungeonWallView = GameViewController.GetInstance().GetMapView().GetDungeonWallView();
        if (dungeonWallView != null)
        {
            dungeonWallView.SetActiveWall(isActive, true, 0.5f, wallIndex);
            GameState.GetInstance().isActiveDungeonWall = isActive;
            GameState.GetInstance().dungeonWallIndex = wallIndex;
        }
    }

    /// <summary>
    /// Returns one coordinate of a player, monster, trap or named child part, multiplied by
    /// scaleRate. Targets use the form "SubParts=Owner|Child" for child parts; 0 is returned, with
    /// an error logged, when nothing matches.
    /// </summary>
    public float GetTargetPosition(string target, string coordinate, float scaleRate = 5, bool useSpritePosition = false)
    {
        // A scaleRate of 0 falls back to the default of 5 instead of producing 0.
        if(scaleRate == 0)
        {
            scaleRate = 5;
        }

        // An invalid coordinate is only logged; the lookup continues, matches no branch, and falls
        // through to the final return of 0.
        if(string.IsNullOrEmpty(coordinate) || !(coordinate == "x" || coordinate == "X" || coordinate == "y" || coordinate == "Y"))
        {
            Debug.LogError("GameSkillFunctions GetTargetPosition coordinate is incorrect value. coordinate:" + coordinate);
        }
        
        string partsName = "SubParts=";
        string childPartsName = null;
        Transform baseTransform = null;
        Vector2 parentPosition = Vector2.zero;

        if(target.StartsWith(partsName))
        {
            // Example: "SubParts=Player|Head" gives target "Player" and child "Head"; the text
            // needs a part after the "|".
            string replaceName = target.Replace(partsName, string.Empty);
            string[] replaceNames = { "|" };
            string[] replaceStringNames = replaceName.Split(replaceNames, StringSplitOptions.RemoveEmptyEntries);
            target = replaceStringNames[0];
            childPartsName = replaceStringNames[1];
        }

        if (target == "Player")
        {
            PlayerView view = GameViewController.GetInstance().GetPlayerView();
            if(string.IsNullOrEmpty(childPartsName))
            {
                if(coordinate == "x" || coordinate == "X")
                {

                    return view.GetPosition().x * scaleRate;
                }
                else if(coordinate == "y" || coordinate == "Y")
                {
                    return view.GetPosition().y * scaleRate;
                }
            }
            
            parentPosition = view.GetPosition();
            baseTransform = view.transform;
        }
        else
        {
            MonsterView view = null;
            // Names containing "Monster_" are matched against monsterID across current statuses
            // and the floor ID is used for the view; when several match, the last one wins.
            if (target.Contains("Monster_"))
            {
                GameEnemyStatus[] statusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
                foreach (GameEnemyStatus status in statusArray)
                {
                    if (status != null)
                    {
                        if (status.monsterID == target)
                        {
                            view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
                        }
                    }
                }
            }
            else
            {
                // Any other name is treated as a floor monster ID, and if no monster view exists
                // the trap views are tried next.
                view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            }

            if (view != null)
            {
                if (string.IsNullOrEmpty(childPartsName))
                {
                    if (!useSpritePosition)
                    {
                        if (coordinate == "x" || coordinate == "X")
                        {
                            return view.GetPosition().x * scaleRate;
                        }
                        else if (coordinate == "y" || coordinate == "Y")
                        {
                            return view.GetPosition().y * scaleRate;
                        }
                    }
                    else
                    {
                        if (coordinate == "x" || coordinate == "X")
                        {
                            return view.GetSpritePosition().x * scaleRate;
                        }
                        else if (coordinate == "y" || coordinate == "Y")
                        {
                            return view.GetSpritePosition().y * scaleRate;
                        }
                    }
                }
                
                // Child parts are placed relative to the sprite position when useSpritePosition is
                // set, otherwise relative to the view position.
                parentPosition = (useSpritePosition ? view.GetSpritePosition() : view.GetPosition());
                baseTransform = view.transform;
            }
            else
            {
                MapItemView itemView = GameViewController.GetInstance().GetMapView().GetMapTrapView(target);
                if (itemView != null)
                {
                    if (string.IsNullOrEmpty(childPartsName))
                    {
                        if (coordinate == "x" || coordinate == "X")
                        {
                            return itemView.GetPosition().x * scaleRate;
                        }
                        else if (coordinate == "y" || coordinate == "Y")
                        {
                            return itemView.GetPosition().y * scaleRate;
                        }
                    }
                    
                    parentPosition = itemView.GetPosition();
                    baseTransform = itemView.transform;
                }
            }
        }

        if(!string.IsNullOrEmpty(childPartsName) && baseTransform != null)
        {
            Transform childTransform = GameState.GetInstance().GetChildPartsTransformByName(baseTransform, childPartsName);
            if(childTransform != null)
            {
                // The child's local offset is added to the parent position, and the result is
                // rounded to one decimal: 1.234 × 5 = 6.17 becomes 6.2.
                Vector3 resultPosition = new Vector3(parentPosition.x, parentPosition.y) + childTransform.localPosition;
                if (coordinate == "x" || coordinate == "X")
                {
                    return Mathf.Round(resultPosition.x * scaleRate * 10.0f) / 10.0f;
                }
                else if (coordinate == "y" || coordinate == "Y")
                {
                    return Mathf.Round(resultPosition.y * scaleRate * 10.0f) / 10.0f;
                }
            }
        }

        // Reached when no view matches, the child part is missing, or the coordinate is invalid.
        Debug.LogError("GameSkillFunctions GetTargetPosition target is not exist. target:" + target);

        return 0;
    }

    /// <summary>
    /// Returns the player's or monster's view scale, or 0 when no view is found.
    /// </summary>
    public float GetTargetScale(string target)
    {
        float scale = 0;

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
            scale = view.GetScale();
        }

        return scale;
    }

    /// <summary>
    /// Sets the state of the first trap whose floor trap ID matches; Enum.Parse throws if the state
    /// name is not a member of TileTrapInfo.eState.
    /// </summary>
    public void SetTrapState(string target, string stateName)
    {
        TileInfo[,] tileInfos = GameState.GetInstance().GetCurrentMapData();
        int rowMax = tileInfos.GetLength(0);
        int colMax = tileInfos.GetLength(1);

        for (int i = 0; i < rowMax; i++)
        {
            for (int j = 0; j < colMax; j++)
            {
                TileInfo tileInfo = tileInfos[i, j];
                if (tileInfo.type == TileInfo.eType.Trap)
                {
                    TileTrapInfo trapInfo = tileInfo.objectInfo as TileTrapInfo;
                    if (trapInfo != null)
                    {
                        if (trapInfo.floorTrapID == target)
                        {
                            TileTrapInfo.eState state = (TileTrapInfo.eState)Enum.Parse(typeof(TileTrapInfo.eState), stateName);
                            trapInfo.state = state;
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unknown targets count as not appeared.
    /// </summary>
    public bool IsAppearTarget(string target)
    {
        GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
        if (status != null)
        {
            return status.isAppear;
        }

        return false;
    }

    /// <summary>
    /// Appearing monsters idle with their battle idle animation, others with plain Idle; the
    /// default animation is then reset and replayed so the change shows at once.
    /// </summary>
    public void SetAppearTarget(string target, bool isAppear)
    {
        GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
        MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
        if (status != null && view != null)
        {
            status.isAppear = isAppear;
            if (isAppear)
            {
                view.SetIdleAnimation(status.battleIdleAnim);
            }
            else
            {
                view.SetIdleAnimation(MonsterView.eAnim.Idle);
            }
            
            view.ResetDefaultAnimation();
            view.PlayDefaultAnimation();
        }
    }

    /// <summary>
    /// Returns the view's draw-queue offset, or 0 when no view is found.
    /// </summary>
    public int GetOffsetDrawQueue(string target)
    {
        int offsetDrawQueue = 0;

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
            offsetDrawQueue = view.GetOffsetDrawQueue();
        }

        return offsetDrawQueue;
    }
        
    public void CreateItem(string itemID, int row, int col, bool isCheckSubType = false)
    {
        // The last two arguments are always false and -1.
        GameState.GetInstance().CreateItem(itemID, row, col, isCheckSubType, false, -1);
    }

    public void StealPlayerItem(string caller, int rate, string itemID = null)
    {
        // The gold range is -1 to -1 here so only the item steal applies.
        ExecuteStealPlayerItem(caller, rate, -1, -1, itemID);
    }

    public void StealPlayerGold(string caller, int rate, int stealGoldMin, int stealGoldMax)
    {
        // Passes no item ID, so this call steals only gold, between stealGoldMin and stealGoldMax.
        ExecuteStealPlayerItem(caller, rate, stealGoldMin, stealGoldMax);
    }
}
