/*
 * Game-side functions for skill scripts, reachable from Lua through SLua except members marked
 * DoNotToLua, that query and change the current floor: monster lists, tile lookups, floor
 * decoration switches, effects, item and monster movement, and pull calculations. Most of them
 * read the shared GameState singleton and drive views through GameViewController. Several write
 * the same value into the floor design save data as well as into the view, so the view state is
 * kept in saved data. Animated calls run ResetCompleteFunction before starting and
 * OnCompleteFunction from the animation callback. Pulling goes from
 * CalculateEnabledPullIndexListArray (candidate rings checked by IsEnabledPullIndex) to
 * CalculatePulledObjectInfo, which steps a tile toward the player and asks GetHitObjectIndex for
 * blockers.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using SLua;
using System.Reflection;

    /// <summary>
    /// ゲームのスキル関数管理
    /// </summary>
    public partial class GameSkillFunctions : MonoBehaviour
    {
        #region Share

        /// <summary>
        /// 状態変化IDのリストを所持するモンスターリスト拾い
        /// </summary>
        [DoNotToLua]
        public List<GameEnemyStatus> GetMonsterListHasWeakSkillTag(string weakSkillTag, bool includeObstacle = false, bool includeInvisibleMonster = false) {
            // Filled only with monsters that pass every filter below; an empty list, never null,
            // is returned when nothing matches or the status array is missing.
            List<GameEnemyStatus> outputMonsterLiost = new List<GameEnemyStatus>();

            var monsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();

            if (monsterStatusArray != null) {
                foreach (var status in monsterStatusArray) {
                    // 死んでいないモンスター、かつログをONにしたい
                    if (!status.IsDead() && status.isAppear) {
                        // Obstacles and invisible monsters are skipped by default and kept only
                        // when the matching include flag is true; dead or not yet appeared
                        // monsters are always skipped.
                        if (!includeObstacle && status.isObstacle) {
                            continue;
                        }
                        if (!includeInvisibleMonster && status.isInvisible) {
                            continue;
                        }

                        // The tag match itself is decided by the status object; this loop only
                        // adds the statuses that match, keeping the status array's order.
                        if (status.IsWeakSkillTag(weakSkillTag)) {
                            outputMonsterLiost.Add(status);
                        }
                    }
                }
            }

            return outputMonsterLiost;
        }

        /// <summary>
        /// チャレンジミッションの成功失敗の判定が入るボタンを押した際の処理
        /// 成功失敗判定はluaで記載し、当判定に引っかかった際に当処理を実行
        /// </summary>
        public void SetChallengeMission(string challengeMissionID) {
            // The mission is registered first so that currentChallengeMissionData, read on the
            // next line, already reflects it.
            GameState.GetInstance().SetAddChallengeMisson(challengeMissionID);
            var championMissionMasterData = GameState.GetInstance().currentChallengeMissionData;

            // チャレンジミッションあり
            if (championMissionMasterData.type != ChallengeMissionMasterData.eType.None) {

                // SE再生
                DRAudioManager.GetInstance().PlaySE("jingle_mission", null);

                // Clears the completion state before the detail display starts; the callback below
                // then signals completion when the display closes. If the mission type is None,
                // neither call is made.
                ResetCompleteFunction();
                // 演出開始
                GameViewController.GetInstance().GetGameUIView().ShowChallengeMissionDetail(championMissionMasterData.spriteName, championMissionMasterData.title, (string result) => {
                    OnCompleteFunction();
                });
            }


        }

        /// <summary>
        /// 掃除機演出を実施する
        /// </summary>
        public void PlayVacuumAnimation(string target, float toPosX, float toPosY, float toScaleRate, float animationTime, int renderQueue, string type = "linear") {


            //デフォルト値設定
            if (string.IsNullOrEmpty(type)) {
                // A null or empty type falls back to linear easing; any other string must be an
                // exact iTween.EaseType name, or Enum.Parse throws.
                type = "linear";
            }

            BaseSSCharacterView targetView = null;

            // 対象がPlayer
            if (target == "Player") {
                // The literal "Player" selects the player view; every other value is treated as a
                // monster key for the map view.
                targetView = GameViewController.GetInstance().GetPlayerView();

                // 対象がモンスター
            } else {
                targetView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            }

            if (targetView != null) {
                // Completion is reset only when a view was found; if no view matches the target,
                // nothing animates and no completion callback is set up.
                ResetCompleteFunction();

                iTween.EaseType iTweenEaseType = (iTween.EaseType)Enum.Parse(typeof(iTween.EaseType), type);

                targetView.PlayVacuumAnimation((string result) => {
                    OnCompleteFunction();
                }, iTweenEaseType, new Vector2(toPosX, toPosY), toScaleRate, animationTime, renderQueue);
            }
        }

        /// <summary>
        /// パネルの表示非表示切り替え
        /// </summary>
        public void SetActiveAllFloorPanel(bool isActive) {
            // The flag is saved in the floor design data before the map view is switched, so the
            // saved state and the display match.
            GameState.GetInstance().GetFloorDesignSaveData().isActiveFloorPanel = isActive;

            GameViewController.GetInstance().GetMapView().SetActiveAllFloorPanel(isActive);
        }

        /// <summary>
        /// 入り口オブジェクトの表示非表示切り替え
        /// </summary>
        public void SetActiveStartDoor(bool isActive) {
            // Same pattern as the floor panels: the saved flag and the start door object are set
            // to the same value.
            GameState.GetInstance().GetFloorDesignSaveData().isActiveStartDoorObject = isActive;

            GameViewController.GetInstance().GetMapView().GetStartDoorView().gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 地面タイルのフロア物更新
        /// </summary>
        public void UpdateTitleDesign(int tileDesignID, int row, int col) {
            // The view is redrawn first and then the map data's designID is changed; row is the
            // first array index and col the second.
            GameViewController.GetInstance().GetMapView().UpdateTitleDesign(tileDesignID, row, col);

            TileInfo[,] mapTileArray = GameState.GetInstance().GetCurrentMapData();
            mapTileArray[row, col].designID = tileDesignID;
        }

        /// <summary>
        /// 指定したタイル招待IDから、ランダムで1つの座標をstringで返す(行|列)
        /// 複数のIDに紐ずく座標もランダムに返す
        /// </summary>
        public string GetRandomTileIndexStrByDesignID(string designIDs) {
            // Collects every matching tile across all given IDs as (col,row) vectors, so each tile
            // is equally likely to be picked.
            List<Vector2> tileInfoList = new List<Vector2>();

            // Input is a "|"-separated list such as "3|5"; empty parts from doubled separators are
            // dropped. A repeated ID adds its tiles again, which doubles their chance.
            string[] desingIDArray = designIDs.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var tmpID in desingIDArray) {

                int tmpDesignID;
                if (!Int32.TryParse(tmpID, out tmpDesignID)) {
                    Debug.LogError("GetRandomTileIndexStrByDesignID invalid designID : " + tmpID);
                    // An entry that is not an integer is logged and skipped; the remaining IDs are
                    // still used.
                    continue;
                }

                tileInfoList.AddRange(GetTileInfoListByDesignID(tmpDesignID));
            }

            if (tileInfoList.Count == 0) {
                // Null, not an empty string, tells the caller that none of the IDs has a tile.
                return null;
            }

            int index = UnityEngine.Random.Range(0, tileInfoList.Count);
            Vector2 v = tileInfoList[index];
            // Returns row first: a tile stored as (x=4, y=2) becomes "2|4".
            return ((int)(v.y)) + "|" + ((int)(v.x));
        }


        /// <summary>
        /// 指定した座標のタイルの実際の座標を取得する
        /// </summary>
        public float GetTilePosition(int row, int col, string coordinate) {
            // Any value other than x, X, y or Y is only logged; execution continues and the method
            // returns 0 for it below.
            if (string.IsNullOrEmpty(coordinate) || (coordinate != "x" && coordinate != "X" && coordinate != "y" && coordinate != "Y")) {
                Debug.LogError("GameSkillFunctions GetTilePosition coordinate is incorrect value. coordinate:" + coordinate);
            }
            coordinate = coordinate.ToLower();


            var position = GameViewController.GetInstance().GetMapView().GetTileRootPosition(row, col);
            if (coordinate == "x") {
                // Rounds to one decimal place: 1.26 becomes Round(12.6) = 13, then 1.3.
                return Mathf.Round(position.x * 10f) / 10f;
            } else if (coordinate == "y") {
                return Mathf.Round(position.y * 10f) / 10f;
            }
            return 0f;
        }

        /// <summary>
        /// Shows or hides the map's special object and stores the same flag in the floor design
        /// save data.
        /// </summary>
        public void SetActiveMapSpecialObject(bool isActive) {
            GameViewController.GetInstance().GetMapView().SetActiveMapSpecialObject(isActive);

            GameState.GetInstance().GetFloorDesignSaveData().isActiveMapSpecialObject = isActive;
        }

        /// <summary>
        /// 下部背景のレンダリング設定を再セット
        /// </summary>
        public void ResetRenderBottomBGParameter() {
            // Sets the saved clipping reset flag before asking the view controller to reapply the
            // bottom background rendering.
            GameState.GetInstance().GetFloorDesignSaveData().isResetClipping = true;

            GameViewController.GetInstance().ResetRenderBottomBGParameter();
        }

        /// <summary>
        /// 完走しなくていいフラグをセット
        /// </summary>
        public void SetIgnoreWaitCompleteFunction(bool isIgnore) {
            // Stored in a field shared with the completion logic of this class; it is only set
            // here.
            _isIgnoreWaitCompleteFunction = isIgnore;
        }

        /// <summary>
        /// Picks a random empty tile that is both next to target and on a straight line (same row
        /// or column) with caller, and returns it as "col|row"; null when caller has no status or
        /// no tile qualifies.
        /// </summary>
        public string GetTargetAroundEmptyTileIndexWithStraightLine(string caller, string target) {

            string ret = null;

            GameBaseStatus targetStatus = GetTargetStatus(caller);
            if (targetStatus == null) {
                return ret;
            }

            // The straight line is measured from caller, not target.
            List<Vector2> straightEmptyTileIndexList = GetStraightEmptyTileIndexList(caller);

            // Tiles around the target; the two flags are passed as given to
            // GetAroundEmptyTileIndexList.
            List<Vector2> aroundEmptyTileIndexList = GetAroundEmptyTileIndexList(target, false, true);

            // Keeps only the around tiles that are also on caller's line; Contains compares
            // Vector2 values, so equal indices match.
            List<Vector2> moveEmptyTileIndexList = aroundEmptyTileIndexList.Where(x => straightEmptyTileIndexList.Contains(x)).ToList();
            if (moveEmptyTileIndexList.Count > 0) {

                int randomIndex = UnityEngine.Random.Range(0, moveEmptyTileIndexList.Count);
                Vector2 v = moveEmptyTileIndexList[randomIndex];
                // Unlike GetRandomTileIndexStrByDesignID, this string puts x (column) first: (x=4,
                // y=2) gives "4|2".
                ret = Mathf.FloorToInt(v.x) + "|" + Mathf.FloorToInt(v.y);
            }

            return ret;
        }

        /// <summary>
        /// True when GetStraightEmptyTileIndexList finds at least one tile for target; an unknown
        /// target gives an empty list and so false.
        /// </summary>
        public bool IsExistStraightEmptyTile(string target) {

            List<Vector2> straightEmptyTileIndexList = GetStraightEmptyTileIndexList(target);

            return straightEmptyTileIndexList.Count > 0;
        }

        /// <summary>
        /// Scans the whole map and returns every free tile in the same row or column as target, as
        /// (col,row) vectors; empty when target has no status.
        /// </summary>
        [DoNotToLua]
        private List<Vector2> GetStraightEmptyTileIndexList(string target) {
            List<Vector2> emptyIndexList = new List<Vector2>();

            GameBaseStatus targetStatus = GetTargetStatus(target);
            if (targetStatus == null) {
                return emptyIndexList;
            }

            Vector2 targetIndex = targetStatus.GetCurrentIndex();

            Vector2 playerIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();


            TileInfo[,] mapTileArray = GameState.GetInstance().GetCurrentMapData();
            int rowMax = mapTileArray.GetLength(0);
            int colMax = mapTileArray.GetLength(1);

            for (int curRow = 0; curRow < rowMax; curRow++) {

                for (int curCol = 0; curCol < colMax; curCol++) {
                    TileInfo tileInfo = mapTileArray[curRow, curCol];

                    // Built as (col,row) so it can be compared directly with the status indices,
                    // which use x for column and y for row.
                    Vector2 tileIndex = new Vector2(curCol, curRow);

                    // プレイヤー移動済み箇所でないか、空いているか、移動先ではないか、プレイヤーと重なっていないか
                    if (GameState.GetInstance().IsMovedTile(tileIndex)) {
                        // A tile is kept only if the player has not moved over it, holds no object
                        // (type None), has a subType other than None, and is not the player's
                        // tile.
                        continue;
                    }
                    if (tileInfo.type != TileInfo.eType.None) {
                        continue;
                    }
                    if (tileInfo.subType == TileInfo.eSubType.None) {
                        continue;
                    }
                    if (tileIndex == playerIndex) {
                        continue;
                    }

                    // 直線
                    if (tileIndex.x == targetIndex.x || tileIndex.y == targetIndex.y) {
                        emptyIndexList.Add(tileIndex);
                    }


                }
            }

            return emptyIndexList;
        }

        /// <summary>
        /// Moves a non-player target to a random tile from GetStraightEmptyTileIndexList; it does
        /// nothing for "Player", an unknown target or when no tile is free.
        /// </summary>
        public void MoveToStraightEmptyTile(string target, float time, bool isRotate = false) {

            if (target == "Player") {
                return;
            }

            GameBaseStatus targetStatus = GetTargetStatus(target);
            if (targetStatus == null) {
                return;
            }

            List<Vector2> emptyIndexList = GetStraightEmptyTileIndexList(target);
            if (emptyIndexList.Count == 0) {
                return;
            }

            // 対象対象でランダムで移動対象候補の座標を拾う
            int randomIndex = UnityEngine.Random.Range(0, emptyIndexList.Count);
            Vector2 moveIndex = emptyIndexList[randomIndex];

            Vector2 sourceIndex = targetStatus.GetCurrentIndex();
            // The move goes from the status's current index to the chosen index; time and isRotate
            // are passed through, and the last argument is always true here.
            MoveToTargetIndex(sourceIndex, moveIndex, time, isRotate, true);
        }

        /// <summary>
        /// フロアのテーマを更新
        /// </summary>
        public void UpdateCurrentFloorTheme(string themeStr, int subTheme) {
            // themeStr must be an exact eTheme name, or Enum.Parse throws; the enum is then passed
            // on as its int value along with subTheme.
            var theme = (DungeonsMasterData.eTheme)Enum.Parse(typeof(DungeonsMasterData.eTheme), themeStr);

            GameState.GetInstance().UpdateCurrentFloorTheme((int)theme, subTheme);
        }

        /// <summary>
        /// 良い賞悪笑う増えしているモンスターがいるか
        /// </summary>
        public bool IsExistHasGoodPhaseChangeMonster(bool includeInvisibleMonster = false, string ignorePhaseChanges = null, bool isContainPermanence = false) {
            // Reuses the ID list builder; the list is null when no monster qualifies, so an empty
            // or null result means false.
            var monsterFloorId = GetHasGoodPhaseChangeMonsterIDList(includeInvisibleMonster, ignorePhaseChanges, isContainPermanence);

            return !string.IsNullOrEmpty(monsterFloorId);
        }

        /// <summary>
        /// 良い賞悪笑う増えしているモンスター郡を、区切り文字付きの文字列で返す
        /// </summary>
        public string GetHasGoodPhaseChangeMonsterIDList(bool includeInvisibleMonster = false, string ignorePhaseChanges = null, bool isContainPermanence = false) {
            // Stays null when no monster qualifies, so callers can test for null or empty instead
            // of parsing.
            string ret = null;

            var monsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
            if (monsterStatusArray != null) {
                foreach (var status in monsterStatusArray) {
                    // 死んでいないモンスター、かつログをONにしたい
                    if (!status.IsDead() && status.isAppear) {
                        if (!includeInvisibleMonster && status.isInvisible) {
                            continue;
                        }

                        // Unlike GetMonsterListHasWeakSkillTag, obstacles are always excluded
                        // here, with no option to include them.
                        if (status.isObstacle) {
                            continue;
                        }

                        if (HasGoodPhaseChange_IgnoreOption(status.floorMonsterID, ignorePhaseChanges, isContainPermanence)) {
                            // Builds a "|"-joined list of floorMonsterID values, for example "m1"
                            // then "m1|m2", in the status array's order.
                            ret = !string.IsNullOrEmpty(ret) ? ret + "|" + status.floorMonsterID : status.floorMonsterID;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 現在の最新のダンジョン保存データを保存する
        /// </summary>
        public void SaveDungeonSaveData() {
            // ステータスを再度更新
            GameState.GetInstance().UpdateDungeonSaveLuaText(false, false, false);

            // Runs after the save Lua text is refreshed, so the stored data contains the latest
            // state rather than the previous one.
            PlayerParamsManager.GetInstance().Save();
        }

        /// <summary>
        /// 現在のフロアの再生BGMをセットする
        /// </summary>
        public void ReplaceCurrentFloorBGM(string bgmName = null, float pitch = 1f) {
            // Both values are stored under the "Player" entry of the unique data dictionary; a
            // null bgmName is stored as given.
            AddUniqueDataDictionaryStringValue("Player", "ReplaceBgmName", bgmName);
            AddUniqueDataDictionaryFloatValue("Player", "ReplaceBgmPitch", pitch);
        }

        /// <summary>
        /// フロアを再ロードするフラグをセットする
        /// </summary>
        public void SetSkillReloadFloor() {
            // Only sets the reload flag on GameState; the reload itself is left to whatever reads
            // isSkillReloadFloor.
            GameState.GetInstance().isSkillReloadFloor = true;
        }

        /// <summary>
        /// Creates an item on an empty tile and animates it along an arc from (x, y) to that tile;
        /// returns "row-col" (dash-separated) on success, or null when no empty tile is found or no
        /// item view is found.
        /// </summary>
        public string CreateItemWithPlayParabolaCurrentPositionAnimation(string itemId, float x, float y, float h, float time, bool isReferringDistance, int renderQueue, string type = "linear") {
            string ret = null;
            Vector2 index = GetEmptyTileIndex(true, null);
            // A negative component marks that GetEmptyTileIndex found no empty tile; no item is
            // created in that case.
            if (index.x < 0 || index.y < 0) {
                return ret;
            }

            int row = (int)index.y;
            int col = (int)index.x;

            // The item data is created before the view is looked up, so GetMapItemView can find
            // the new item at (row, col).
            GameState.GetInstance().CreateItem(itemId, row, col, false, false, -1, 0);


            //デフォルト値設定
            if (string.IsNullOrEmpty(type)) {
                type = "linear";
            }

            MapItemView targetView = GameViewController.GetInstance().GetMapView().GetMapItemView(row, col);

            if (targetView != null) {
                ResetCompleteFunction();

                iTween.EaseType iTweenEaseType = (iTween.EaseType)Enum.Parse(typeof(iTween.EaseType), type);

                // The item view's own tile position is saved as the arc's end point before the
                // view is moved to the start point.
                var startPos = targetView.GetPosition();

                var fromPos = new Vector2(x, y);

                // 距離参照場合はここで時間を調整する
                if (isReferringDistance) {
                    var distance = (startPos - fromPos).magnitude;
                    // Scales time by distance in tiles: a distance of 300 with a tile width of 100
                    // and time 0.5 gives 0.5 * 3 = 1.5.
                    time = time * (distance / MapView.GetTileSize().x);
                }

                // The view is first placed at (x, y) so that Parabola plays from there back to the
                // tile position in startPos, with height h.
                targetView.SetPosition(fromPos);
                targetView.Parabola(startPos, h, (string result) => {
                    OnCompleteFunction();
                }, iTweenEaseType, time, false, renderQueue);

                ret = row + "-" + col;
            }


            return ret;
        }


        /// <summary>
        /// 複数エフェクトの場合におかしな状態になりやすいので、下記関数で後から整理できるようにする
        /// </summary>
        public void UpdateReuseEffectLayerAndPosZ(string key, string layer = null, float addPosZ = 0f) {
            // key is the key given to the effect when it was added; PlaySingleEffect uses the
            // reuse key as that key.
            EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();
            EffectView targetView = effectParentView.GetEffectView(key);

            if (targetView != null) {

                if (!string.IsNullOrEmpty(layer)) {
                    // The layer and Z offset are applied to the effect's parent transform, not to
                    // the effect view itself; an empty layer leaves the layer unchanged.
                    targetView.transform.parent.gameObject.layer = LayerMask.NameToLayer(layer);
                }
                // The offset is added to the current local Z; calling this twice with 1 moves the
                // parent by 2.
                targetView.transform.parent.AddLocalPositionZ(addPosZ);
            }
        }

        /// <summary>
        /// ターゲットの方向を返す
        /// </summary>
        public string GetTargetDirection(string caller, string target) {
            // Both names go through GetTargetIndex, and the direction from caller to target is
            // returned as the enum's name string.
            Vector2 callerIndex = GetTargetIndex(caller);
            Vector2 targetIndex = GetTargetIndex(target);

            return GameState.GetInstance().GetIndexDirection(callerIndex, targetIndex).ToString();
        }

        /// <summary>
        /// Moves a floor monster to a tile from GetEmptyTileIndex; "Player" and unknown monsters
        /// are ignored.
        /// </summary>
        public void MoveToEmptyTileWithRotation(string target, float time, bool isRotate = false, bool isCheckWater = false, string subType = null) {

            if (target == "Player") {
                return;
            }

            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
            if (status == null) {
                return;
            }

            Vector2 monstarIndex = status.GetCurrentIndex();


            // Unlike CreateItemWithPlayParabolaCurrentPositionAnimation, no check for a negative
            // index is made here; the result goes straight to MoveToTargetIndex.
            Vector2 emptyTileIndex = GetEmptyTileIndex(isCheckWater, subType);

            MoveToTargetIndex(monstarIndex, emptyTileIndex, time, isRotate, true);
        }

        /// <summary>
        /// アイテムインベントリー
        /// </summary>
        public void SetEnabledItemInventory(bool isEnable) {

            GameUIView view = GameViewController.GetInstance().GetGameUIView();
            // Both the UI view and its inventory view are checked, so the call does nothing when
            // the inventory is not present.
            if (view != null && view.GetItemInventoryView() != null) {
                view.GetItemInventoryView().SetEnabledButton(isEnable);
            }
        }

        /// <summary>
        /// ゲーム開始時、つまりフロアに入った時点でひくだけでカードが揃っている場合は
        /// ここでエスケープドア用の設定を行う
        /// </summary>
        public void CreateEscapeDoorForInit(int row, int col) {

            // The index is given as (col,row) to match the class's Vector2 convention; the other
            // arguments are null and zero for this start-of-floor case.
            StartCoroutine(ExecuteCreateEscapeDoor(new Vector2(col, row), null, null, 0f, 0f));
        }

        /// <summary>
        /// Saves prefab, animation and render queue offset in the floor design save data, then
        /// plays the effect, so saved and shown state match.
        /// </summary>
        public void PlayGameBGEffect(string prefabName, string animName, int addRenderQueue) {
            GameState.GetInstance().GetFloorDesignSaveData().effectPrefabName = prefabName;
            GameState.GetInstance().GetFloorDesignSaveData().effectAnimName = animName;
            GameState.GetInstance().GetFloorDesignSaveData().effectAddRenderQueue = addRenderQueue;

            GameViewController.GetInstance().PlayGameBGEffect(prefabName, animName, addRenderQueue);
        }

        /// <summary>
        /// Clears the saved effect fields to null and 0 before removing the effect from the view.
        /// </summary>
        public void RemoveGameBGEffect() {
            GameState.GetInstance().GetFloorDesignSaveData().effectPrefabName = null;
            GameState.GetInstance().GetFloorDesignSaveData().effectAnimName = null;
            GameState.GetInstance().GetFloorDesignSaveData().effectAddRenderQueue = 0;

            GameViewController.GetInstance().RemoveGameBGEffect();
        }

        /// <summary>
        /// Moves the bottom background to posY, or by posY relative to the saved position when
        /// isAddMode is set, and saves the result.
        /// </summary>
        public void MoveToFloorBottomBG(float posY, float time = 0f, string easeTypeStr = "linear", bool isAddMode = false) {

            var y = posY;
            if(isAddMode) {
                // Relative mode adds to the saved position: saved bgPosY 2 with posY -1 gives a
                // target of 1.
                y = GameState.GetInstance().GetFloorDesignSaveData().bgPosY + posY;
            }
            // easeTypeStr must be an exact iTween.EaseType name; unlike the animation methods
            // above, no default is applied for null or empty.
            iTween.EaseType iTweenEaseType = (iTween.EaseType)Enum.Parse(typeof(iTween.EaseType), easeTypeStr);
            GameViewController.GetInstance().MoveToBottomBGObject(y, time, iTweenEaseType);

            // The final absolute y is saved, so the next relative call starts from it.
            GameState.GetInstance().GetFloorDesignSaveData().bgPosY = y;
        }

        /// <summary>
        /// Looks up a single tile index for designID and checks whether it is among the tiles
        /// around target; isCross is passed to the around-tile lookup.
        /// </summary>
        public bool IsExistAroundTileDesignID(string target, int designID, bool isCross = false) {
            Vector2 targetIndex = GetTileInfoByDesignID(designID);
            List<Vector2> aroundPosList = GetAroundTileIndexList(target, isCross);

            return aroundPosList.Any(pos => pos == targetIndex);
        }

        /// <summary>
        /// スキルMASTER参照
        /// </summary>
        public string GetSkillInfo(string skillID, string propertyName) {
            // An unknown skill ID returns null instead of throwing.
            var master = SkillMasterManager.GetInstance().GetMasterData(skillID);
            if(master == null) {
                return null;
            }

            // Reflection looks up a field, not a property, by exact name; an unknown name returns
            // null.
            FieldInfo fieldInfo = master.GetType().GetField(propertyName);
            if(fieldInfo == null) {
                return null;
            }

            var val = fieldInfo.GetValue(master);
            if(val == null) {
                return null;
            }

            // The field value is returned through ToString, so numbers and enums come back as
            // their text forms, and a null value returns null.
            return val.ToString();

        }

        /// <summary>
        /// Changes only where a monster is drawn: it sets drawIndex on the monster's tile data (and
        /// on every tile of the same big monster) and moves its view, while the status's own index
        /// is left as it is.
        /// </summary>
        public void SetDrawIndex(string target, int row, int col) {
            

            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
            GameBaseStatus gameBaseStatus = GetTargetStatus(target);
            if (gameBaseStatus == null || monsterView == null) {
                return;
            }
            TileInfo[,] mapTileArray = GameState.GetInstance().GetCurrentMapData();

            var targetIndex = gameBaseStatus.GetCurrentIndex();
            int targetCol = (int)targetIndex.x;
            // Row and column come from the status's current index, so the drawIndex update starts
            // at the tile the monster really occupies.
            int targetRow = (int)gameBaseStatus.GetCurrentIndex().y;


            var setIndex = new Vector2(col, row);

            // 大型モンスター関連
            int targetTileMonsterId = -1;
            var tileInfo = mapTileArray[targetRow, targetCol];
            if (tileInfo.type == TileInfo.eType.Monster) {
                // drawIndex is set only if that tile is a Monster tile; otherwise the tile data is
                // left as it is and only the view moves below.
                tileInfo.drawIndex = setIndex;

                // 大型モンスターと判定するためのモンスターID
                targetTileMonsterId = tileInfo.bigMonsterID;
            }

            // 大型モンスターの場合はこちらが通る
            if (targetTileMonsterId >= 0) {
                int mapTileRowMax = mapTileArray.GetLength(0);
                int mapTileColMax = mapTileArray.GetLength(1);

                for (int curRow = 0; curRow < mapTileRowMax; curRow++) {
                    for (int curCol = 0; curCol < mapTileColMax; curCol++) {

                        var tmpTile = mapTileArray[curRow, curCol];

                        if (tmpTile.type == TileInfo.eType.Monster && tmpTile.bigMonsterID == targetTileMonsterId) {
                            // Every Monster tile with the same bigMonsterID gets the same
                            // drawIndex, so all tiles of a big monster point at one draw position.
                            tmpTile.drawIndex = setIndex;
                        }
                    }
                }
            }

            // マップのタイルから描き順を計算した座標を取得
            var position = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)setIndex.y, (int)setIndex.x);
            // The view is placed at the root position of the requested tile, taken from the map
            // view.
            monsterView.SetPosition(position);
        }

        #endregion

        #region 一部だけ使用
        /// <summary>
        /// 指定モンスター計算
        /// </summary>
        [DoNotToLua]
        private GameEnemyStatus[] CalculateTargetMonster(string target) {
            // Collects living monsters for a target key; the result is an empty array when none
            // qualify.
            List<GameEnemyStatus> monsterStatusList = new List<GameEnemyStatus>();

            // ひとつ
            if (target != "Monster_All") {
                GameEnemyStatus targetFloorMonsterStatus = GameState.GetInstance().GetFloorMonsterStatus(target);

                // 生きているモンスター
                if (targetFloorMonsterStatus != null && targetFloorMonsterStatus.currentHP > 0) {
                    monsterStatusList.Add(targetFloorMonsterStatus);
                }
                // 全部
            } else {
                GameEnemyStatus[] statusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();

                if (statusArray != null) {
                    for (int i = 0; i < statusArray.Length; i++) {
                        GameEnemyStatus status = statusArray[i];

                        // 生きているモンスター
                        if (status != null && status.currentHP > 0) {
                            monsterStatusList.Add(status);
                        }
                    }
                }
            }
            return monsterStatusList.ToArray();
        }

        /// <summary>
        /// ID指定モンスター削除
        /// </summary>
        [DoNotToLua]
        private void RemoveMonsterWithFloorMonsterID(string fID, bool isLeaveDropContents = false) {

            // Removes one monster by floor ID from view, UI and map data; an unknown ID does
            // nothing.
            GameEnemyStatus monsterStatus = GameState.GetInstance().GetFloorMonsterStatus(fID);
            if (monsterStatus != null) {
                if (!isLeaveDropContents) {
                    // Drops are cleared unless the caller asks to keep them, before any view or
                    // data is removed.
                    monsterStatus.ResetDropInfo();
                }

                // MAP
                GameViewController.GetInstance().GetMapView().RemoveMonster(monsterStatus.floorMonsterID);
                // HP表示
                GameViewController.GetInstance().GetGameUIView().RemoveMonsterHPBar(monsterStatus.floorMonsterID);
                // カウント
                GameViewController.GetInstance().GetGameUIView().RemoveMonsterTimeCountText(monsterStatus.floorMonsterID);


                // データ
                Vector2 monsterIndex = monsterStatus.GetCurrentIndex();
                // The tile data is removed last, using the index read from the status before
                // removal, with y as row and x as column.
                GameState.GetInstance().RemoveObjectInfo((int)monsterIndex.y, (int)monsterIndex.x, false);
            }
        }

        /// <summary>
        /// 単発エフェクト再生
        /// </summary>
        [DoNotToLua]
        private void PlaySingleEffect(string prefName, Vector3 position, string animName, string layer = "Top", string reuseKey = null, int addRenderQueue = 0) {

            if (string.IsNullOrEmpty(layer)) {
                // Defaults to "Top"; the value must be an EffectParentView.eMode name or
                // Enum.Parse throws.
                layer = "Top";
            }

            EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();
            EffectParentView.eMode mode = (EffectParentView.eMode)Enum.Parse(typeof(EffectParentView.eMode), layer);

            string key = prefName;

            // Effects without a reuse key are removed after playing; effects with a reuse key are
            // kept so they can be found again by key.
            bool isRemove = true;

            // 再利用キーなし
            if (string.IsNullOrEmpty(reuseKey)) {
                int count = 0;
                // Finds a free key by adding a counter: if "fx" and "fx_1" are taken, the effect
                // uses "fx_2".
                while (effectParentView.IsContainsKey(key, false, null)) {
                    count++;
                    key = string.Format("{0}_{1}", prefName, count.ToString());
                }
                // 再利用キーあり
            } else {
                key = reuseKey;
                // A reuse key replaces the generated key as given, and the effect is kept after
                // playing so UpdateReuseEffectLayerAndPosZ can still look it up.
                isRemove = false;
            }


            // エフェクトを追加するがモードに応じて座標を変更して利用する
            effectParentView.AddEffect(key, prefName, position);

            effectParentView.PlayEffect(key, animName, isRemove, 1, null, null, null, mode, addRenderQueue: addRenderQueue);
        }

        /// <summary>
        /// 脱出ドアを設置する座標計算
        /// </summary>
        [DoNotToLua]
        public Vector2[] CalculateSetEscapeDoorIndexArray(string range) {

            // Collects tiles in range of the player where an escape door can go; returns null
            // instead of an empty array when none remain.
            List<Vector2> setIndexList = new List<Vector2>();

            Vector2 playerIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
            // プレイヤーから設定範囲を取得
            Vector2[] rangeIndexArray = GameState.GetInstance().FindRange(range, "Player", true);
            // 範囲から設置するタイルの条件を満たすものを振り分ける
            if (rangeIndexArray != null) {

                TileInfo[,] mapTileArray = GameState.GetInstance().GetCurrentMapData();

                foreach (var rangeIndex in rangeIndexArray) {
                    // プレイヤーと同じ座標
                    if (rangeIndex == playerIndex) {
                        continue;
                    }
                    int row = (int)rangeIndex.y;
                    int col = (int)rangeIndex.x;

                    // タイルが通行不可のものは条件対象外
                    if (mapTileArray[row, col].subType == TileInfo.eSubType.None) {
                        // Tiles whose subType is None are excluded, as are the player's own tile
                        // and tiles holding other kinds of object.
                        continue;
                    }

                    // 空き地
                    if (mapTileArray[row, col].type == TileInfo.eType.None) {
                        // Always true here, since the player's tile was already skipped at the top
                        // of the loop.
                        if (rangeIndex != playerIndex) {
                            setIndexList.Add(rangeIndex);
                        }
                        // こっちのが脱出ドア条件としてはもっともかな
                    } else if (mapTileArray[row, col].type == TileInfo.eType.Item) {
                        // アイテムがゴールド
                        TileItemInfo itemInfo = mapTileArray[row, col].objectInfo as TileItemInfo;
                        // An item tile is accepted only if its item's master data has gold above
                        // 0.
                        if (itemInfo != null && itemInfo.itemParam.master.gold > 0) {
                            setIndexList.Add(rangeIndex);
                        }
                    }

                }

                if (setIndexList.Count > 0) {

                    // 現在の指の座標を計算
                    Vector2[] tmpCurrentDragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
                    // Tiles on the current drag path are removed from the candidates; the drag
                    // column count sets how many drag entries are checked.
                    int tmpCurrentPlayerDragColum = GameState.GetInstance().currentPlayerDragColum;

                    if (tmpCurrentDragIndexArray != null && tmpCurrentPlayerDragColum > 0) {
                        // Checks the first tmpCurrentPlayerDragColum drag indices in order; the
                        // array is not bounds-checked against that count.
                        for (int i = 0; i < tmpCurrentPlayerDragColum; i++) {
                            bool loop = true;
                            int index = 0;
                            while (loop) {
                                if (setIndexList.Count > index) {
                                    if (setIndexList[index] == tmpCurrentDragIndexArray[i]) {
                                        // Each drag index removes at most its first match, after
                                        // which the inner loop stops.
                                        setIndexList.Remove(tmpCurrentDragIndexArray[i]);
                                        loop = false;
                                    } else {
                                        index++;
                                        if (setIndexList.Count <= index) {
                                            // Stops once the whole candidate list was searched
                                            // without a match for this drag index.
                                            loop = false;
                                        }
                                    }
                                } else {
                                    break;
                                }
                            }
                        }
                    }


                    if (setIndexList.Count > 0) {
                        // If the drag path used up every candidate, the method falls through to
                        // return null.
                        return setIndexList.ToArray();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds one list per ring around the player: list i holds usable pull tiles at Chebyshev
        /// distance i+1, checked by IsEnabledPullIndex. With 10 map rows there are 9 rings.
        /// </summary>
        [DoNotToLua]
        private List<Vector2>[] CalculateEnabledPullIndexListArray(bool isItem = false) {
            TileInfo[,] mapTileArray = GameState.GetInstance().GetCurrentMapData();
            int pageMapRowMax = mapTileArray.GetLength(0);

            // Ring count comes from the row count only; tiles out of bounds are rejected later by
            // IsEnabledPullIndex.
            List<Vector2>[] enabledPullIndexLists = new List<Vector2>[pageMapRowMax - 1];

            Vector2 playerIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
            for (int i = 0; i < enabledPullIndexLists.Length; i++) {
                enabledPullIndexLists[i] = new List<Vector2>();


                // j is the offset from the player's column (or row) along a ring side, from 0 up
                // to the ring radius i+1.
                for (int j = 0; j <= i + 1; j++) {


                    for (int mode = 0; mode < 2; mode++) {
                        // 行を計算
                        int row;
                        if (mode == 0) {
                            // mode 0 is the row above the player at distance i+1 and mode 1 the
                            // row below.
                            row = (int)playerIndex.y - (i + 1);
                        } else {
                            row = (int)playerIndex.y + (i + 1);
                        }

                        // 右端・左端
                        if (j == 0) {
                            // j = 0 takes the player's own column; other values take both columns
                            // at offset j, so each ring row covers columns x-(i+1) to x+(i+1).
                            int col = (int)playerIndex.x;
                            if (IsEnabledPullIndex(playerIndex, row, col, isItem)) {
                                enabledPullIndexLists[i].Add(new Vector2(col, row));
                            }
                        } else {
                            // 左
                            int col = (int)playerIndex.x - j;
                            if (IsEnabledPullIndex(playerIndex, row, col, isItem)) {
                                enabledPullIndexLists[i].Add(new Vector2(col, row));
                            }
                            // 右
                            col = (int)playerIndex.x + j;
                            if (IsEnabledPullIndex(playerIndex, row, col, isItem)) {
                                enabledPullIndexLists[i].Add(new Vector2(col, row));
                            }
                        }
                    }

                    // Side columns skip j = i+1 because those corner tiles were already added by
                    // the row pass; for i = 0 this gives 8 tiles in the order: above, below, left,
                    // right, then the four diagonals.
                    if (j < i + 1) {
                        for (int mode = 0; mode < 2; mode++) {
                            // 列を計算
                            int col;
                            if (mode == 0) {
                                // mode 0 is the column left of the player at distance i+1 and mode
                                // 1 the column right.
                                col = (int)playerIndex.x - (i + 1);
                            } else {
                                col = (int)playerIndex.x + (i + 1);
                            }

                            // 上・下
                            if (j == 0) {

                                int row = (int)playerIndex.y;

                                if (IsEnabledPullIndex(playerIndex, row, col, isItem)) {
                                    enabledPullIndexLists[i].Add(new Vector2(col, row));
                                }
                            } else {
                                // 上
                                int row = (int)playerIndex.y - j;
                                if (IsEnabledPullIndex(playerIndex, row, col, isItem)) {
                                    enabledPullIndexLists[i].Add(new Vector2(col, row));
                                }
                                // 下
                                row = (int)playerIndex.y + j;
                                if (IsEnabledPullIndex(playerIndex, row, col, isItem)) {
                                    enabledPullIndexLists[i].Add(new Vector2(col, row));
                                }
                            }
                        }
                    }
                }
            }
            return enabledPullIndexLists;
        }

        [DoNotToLua]
        private bool IsEnabledPullIndex(Vector2 currentIndex, int row, int col, bool isItem = false) {

            // プレイヤーと大きく離れていないか
            TileInfo[,] mapTileArray = GameState.GetInstance().GetCurrentMapData();
            // Decides whether the tile at (row, col) can be pulled toward currentIndex; the rules
            // differ between object mode and item mode.
            int pageMapRowMax = mapTileArray.GetLength(0);
            int pageMapColMax = mapTileArray.GetLength(1);

            // Manhattan distance from the player: (row+1, col+1) gives 2, and directly next to the
            // player gives 1.
            int diff = Mathf.Abs(row - (int)currentIndex.y) + Mathf.Abs(col - (int)currentIndex.x);
            if (!isItem) {
                // In object mode the tile must be on the map and at Manhattan distance 2 or more,
                // so the four orthogonal neighbours are never pulled while the diagonals can be.
                if (row < 0 || row >= pageMapRowMax || col < 0 || col >= pageMapColMax || diff <= 1) {
                    return false;
                }

                TileInfo.eType type = mapTileArray[row, col].type;
                // Only Monster, Item and Treasure tiles can be pulled in object mode.
                if (type != TileInfo.eType.Monster && type != TileInfo.eType.Item && type != TileInfo.eType.Treasure) {
                    return false;
                }

                if (type == TileInfo.eType.Monster) {
                    // モンスター
                    TileEnemyInfo tileEnemyInfo = mapTileArray[row, col].objectInfo as TileEnemyInfo;
                    // 大型モンスター
                    bool isBigMonster = mapTileArray[row, col].bigMonsterID >= 0;

                    // 各判定
                    var curChallengeMissionData = GameState.GetInstance().currentChallengeMissionData;

                    // In a BeatMonsters challenge mission, a monster listed in its parameters can
                    // be pulled even if it is an obstacle.
                    bool isChallengeMissionInvisible = false;
                    // チャレンジミッション - モンスター撃破が指定されている場合
                    if (curChallengeMissionData.type == ChallengeMissionMasterData.eType.BeatMonsters) {
                        // 指定の子かどうか
                        isChallengeMissionInvisible = GameState.GetInstance().currentChallengeMissionData.IsContainsParam(tileEnemyInfo.status.monsterID, false);
                    }

                    // 引っ張れない条件
                    if (tileEnemyInfo != null && (tileEnemyInfo.status.type == MonsterMasterData.eType.Boss
                        || isBigMonster
                        || (tileEnemyInfo.status.isObstacle && !tileEnemyInfo.status.IsRescueTarget() && !isChallengeMissionInvisible))) {
                        return false;
                    }
                }

                return true;
            } else {
                // In item mode only the player's own tile is excluded by distance, so adjacent
                // items qualify.
                if (row < 0 || row >= pageMapRowMax || col < 0 || col >= pageMapColMax || diff <= 0) {
                    return false;
                }

                TileInfo.eType type = mapTileArray[row, col].type;
                // Item mode accepts only Item and Treasure tiles, never monsters.
                if (type != TileInfo.eType.Item && type != TileInfo.eType.Treasure) {
                    return false;
                }

                return true;
            }

        }

        /// <summary>
        /// Steps the tile at (row, col) toward the player one tile at a time, trying the horizontal
        /// direction first and then the vertical one, and records where it ends and what blocked
        /// it.
        /// </summary>
        [DoNotToLua]
        private PulledObjectInfo CalculatePulledObjectInfo(int row, int col, bool isItem = false) {

            PulledObjectInfo info = new PulledObjectInfo();

            // 開始座標・現在座標、ループ初期状態
            info.startIndex = new Vector2(col, row);
            info.pulledIndex = info.startIndex;
            // (-1,-1) means no blocker; after the loop it holds the result of the last blocker
            // check.
            info.hitObjectIndex = new Vector2(-1, -1);

            TileInfo[,] mapTileArray = GameState.GetInstance().GetCurrentMapData();
            int pageMapRowMax = mapTileArray.GetLength(0);
            int pageMapColMax = mapTileArray.GetLength(1);

            // ループ用計算
            // ループ終了条件となる座標
            Vector2 playerIndex = GameState.GetInstance().GetPlayer().status.GetCurrentIndex();
            // 移動が止まるべき距離
            // 0・・・プレイヤーに重なる手前まで
            // 1・・・プレイヤーとの距離が1のまで
            bool loopEnd = false;
            // Objects stop when the Manhattan distance is 1 (next to the player); items keep
            // moving while it is above 0.
            int diffMinLimit = isItem ? 0 : 1;
            int debugCount = 0;
            while (!loopEnd) {
                // 現在と移動先の座標の差分を算出(移動先が正の値の場合は正の方向に、負の値の場合は負の方向に移動すべき)
                Vector2 diff = info.pulledIndex - playerIndex;

                // 移動先に応じて座標を変化させる
                bool isMove = false;

                Vector2 moveDirection = Vector2.zero;
                // Example in object mode: a monster 3 columns right of the player moves left until
                // the distance is 1, unless something blocks it.
                if (Mathf.Abs(diff.x) + Mathf.Abs(diff.y) > diffMinLimit) {
                    // 横移動
                    TileInfo tileInfo = mapTileArray[(int)info.pulledIndex.y, (int)info.pulledIndex.x];
                    // Mode 0 asks CalculateEnabledMoveDirection for the horizontal step from the
                    // offset and this tile; a zero vector means no horizontal step.
                    moveDirection = CalculateEnabledMoveDirection(diff, info.pulledIndex, tileInfo, 0);

                    // 横移動が出来るか
                    if (moveDirection != Vector2.zero) {
                        // A move is made only when the next tile has no blocker and lies on the
                        // map.
                        info.hitObjectIndex = GetHitObjectIndex((int)info.pulledIndex.y, (int)info.pulledIndex.x, moveDirection, isItem);
                        if (info.hitObjectIndex.x < 0 || info.hitObjectIndex.y < 0) {
                            // 移動先の確定
                            Vector2 checkPos = info.pulledIndex + moveDirection;
                            if (checkPos.x >= 0 && checkPos.x < pageMapColMax && checkPos.y >= 0 && checkPos.y < pageMapRowMax) {
                                info.pulledIndex = checkPos;
                                isMove = true;
                            }
                        }
                    }

                    // 横移動できなかった 且つ 縦移動できるか
                    if (!isMove) {
                        // Vertical is tried only when no horizontal step happened in this round,
                        // so each round moves at most one tile.
                        moveDirection = CalculateEnabledMoveDirection(diff, info.pulledIndex, tileInfo, 1);

                        // 縦移動が出来るか
                        if (moveDirection != Vector2.zero) {
                            info.hitObjectIndex = GetHitObjectIndex((int)info.pulledIndex.y, (int)info.pulledIndex.x, moveDirection, isItem);
                            if (info.hitObjectIndex.x < 0 || info.hitObjectIndex.y < 0) {
                                // 移動先の確定
                                Vector2 checkPos = info.pulledIndex + moveDirection;
                                if (checkPos.x >= 0 && checkPos.x < pageMapColMax && checkPos.y >= 0 && checkPos.y < pageMapRowMax) {
                                    info.pulledIndex = checkPos;
                                    isMove = true;
                                }
                            }
                        }
                    }
                }

                // プレイヤーに重なっていたら
                if (playerIndex == info.pulledIndex) {
                    // When a step lands on the player's tile, the loop ends with pulledIndex on
                    // that tile.
                    isMove = false;
                }

                // 移動できなかった場合は移動終了
                // 移動できた場合は再度算出ループする
                if (!isMove) {
                    loopEnd = true;
                }

                debugCount++;
                // Stops after more than 100 rounds and keeps the position reached so far.
                if (debugCount > 100) {
                    Debug.LogError("CalculatePulledObjectInfo count error");
                    break;
                }
            }

            return info;
        }

        [DoNotToLua]
        private Vector2 GetHitObjectIndex(int row, int col, Vector2 direction, bool isItem = false) {

            // Returns the column and row of a blocking object in the next tile along direction, or
            // (-1,-1) when there is none.
            Vector2 hitObjectIndex = new Vector2(-1f, -1f);

            TileInfo[,] mapTileArray = GameState.GetInstance().GetCurrentMapData();
            int pageMapRowMax = mapTileArray.GetLength(0);
            int pageMapColMax = mapTileArray.GetLength(1);

            int curRow = row;
            int curCol = col;
            // Only one axis is used: a non-zero y is checked before x, so (1,1) is treated as a
            // downward step.
            if (direction.y < 0) { // 上
                curRow -= 1;
            } else if (direction.y > 0) { // 下
                curRow += 1;
            } else if (direction.x < 0) { // 左
                curCol -= 1;
            } else if (direction.x > 0) { // 右
                curCol += 1;
            }

            // A zero direction leaves the position unchanged, and an off-map tile also gives no
            // blocker.
            if (row != curRow || col != curCol) {
                if (curRow >= 0 && curRow < pageMapRowMax && curCol >= 0 && curCol < pageMapColMax) {
                    TileInfo.eType type = mapTileArray[curRow, curCol].type;
                    // In item mode nothing counts as a blocker; in object mode any occupied tile
                    // blocks.
                    if (type != TileInfo.eType.None && !isItem) {
                        if (type == TileInfo.eType.Monster) {
                            TileEnemyInfo tileEnemyInfo = mapTileArray[curRow, curCol].objectInfo as TileEnemyInfo;
                            // A Monster tile whose monster is dead does not block, so pulled
                            // objects can pass over it.
                            if (!tileEnemyInfo.status.IsDead()) {
                                hitObjectIndex = new Vector2(curCol, curRow);
                            }
                        } else {
                            hitObjectIndex = new Vector2(curCol, curRow);
                        }
                    }
                }
            }
            return hitObjectIndex;
        }


        #endregion // 一部だけ使用
    }
