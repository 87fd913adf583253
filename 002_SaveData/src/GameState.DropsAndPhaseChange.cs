/*
 * Places treasure chests and traps on empty tiles of the current map and shows boss drops. It also
 * runs passive floor skills one after another, counts battle turns, and adds and advances phase
 * changes on the player or on floor monsters. Drop animations share two pieces of state,
 * playDropObjectAnimationCounter and isPlayBossDropObjectAnimation, which are set when an
 * animation starts and cleared in its completion callback. WaitOnCompleteDropObjectAnimation polls
 * both until they are clear. CreateBossDropContents fills bossDropContentsText, and
 * ShowBossDropContentsDialogRequest uses it and then clears it. UpdatePhaseChange collects one
 * result per target and then runs a fixed chain of coroutines, ending with the dialogs and the
 * caller's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameState : StateMachine {

    #region private method

    /// <summary>
    /// Raises the shared counter before the animation starts, and the completion callback lowers it
    /// again. WaitOnCompleteDropObjectAnimation keeps waiting while the counter is above zero.
    /// </summary>
    private void PlayDropItemAnimation(MapItemView view) {
        this.playDropObjectAnimationCounter++;
        view.PlayDropAnimation(() =>
        {
            this.playDropObjectAnimationCounter--;
            // The clamp keeps surplus callbacks from pushing the counter negative. At -1, the next
            // animation would bring it back only to 0 and would not be waited for.
            if (this.playDropObjectAnimationCounter < 0) {
                this.playDropObjectAnimationCounter = 0;
            }
        });
    }

    /// <summary>
    /// Does nothing unless (row, col) lies inside currentMapData and the tile type is None. The
    /// method returns null on every path, even after it creates a chest.
    /// </summary>
    public string CreateTreasure(string treasureID, int row, int col, bool isCheckSubType = false, bool isPlayDropAnimation = false, int treasureContentsSeed = 0)
    {
        TileInfo[,] tileInfoArray = this.currentMapData;
        int length1 = tileInfoArray.GetLength(0);
        int length2 = tileInfoArray.GetLength(1);

        if (row >= 0  && row < length1 && col >= 0 && col < length2 && tileInfoArray[row, col].type == TileInfo.eType.None) {
            //宝箱の中身固定のためのシード値を保存と設定
            int currentSeed = 0;
            // A non-zero treasureContentsSeed saves the current Unity random seed and swaps in the
            // given one, so everything rolled until the restore below is repeatable. A seed of 0
            // means no seeding, and the seed is not restored.
            bool isChangeSeed = false;
            if (treasureContentsSeed != 0)
            {
                isChangeSeed = true;
                currentSeed = UnityEngine.Random.seed;
                SetRandomSeed(treasureContentsSeed);
            }

            //中身の取得
            //超激レア装備用の預け場が存在するか計算
            string treasureContentsID = null;
            // Example: a player count of 2 plus 1 such chest already on the floor gives (2 + 1) *
            // 10 = 30.
            int currentSPDropSoukoCount = (player.specialDropSoukoCount + GetCurrentFloorTreasureCount("SpecialDrop_Souko")) * 10;//フロア内の個数が１０％になっているので10倍する
            int itemMax = PlayerParamsManager.GetInstance().GetItemMax();

            //超激レア装備用の預け場所が所持容量を超えている
            if (currentSPDropSoukoCount + itemMax >= DRMasterManager.GetInstance().GetMasterData().inventryMax) {
                treasureContentsID = "SpecialDrop_Souko";
            }

            //宝箱の中身の抽選
            string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
            SaveData.RewardTreasureBoxTableInfo currentRewardBoxTableInfo = GetCurrentRewardTreasureBoxTableInfo();
            // Only an ID of "Random" is replaced, and only when a reward box table exists. Pop
            // receives whether the dungeon ID starts with "Dungeon_Lock_" and the current dungeon
            // level.
            if (currentRewardBoxTableInfo != null && treasureID == "Random") {
                int level = GameState.GetInstance().dungeonLevel;//現在のレベルで報酬宝箱の抽選を切り替え
                int replaceTreasureNo = currentRewardBoxTableInfo.Pop(dungeonID.StartsWith("Dungeon_Lock_"), level);
                // Pop results 0 to 3 become the name of the matching eRare value. For example, 2
                // becomes the name of eRare value 2. Any other result is logged, and treasureID
                // stays "Random".
                if (replaceTreasureNo >= 0 && replaceTreasureNo <= 3) {
                    treasureID = ((TileTreasureInfo.eRare)Enum.ToObject(typeof(TileTreasureInfo.eRare), replaceTreasureNo)).ToString();//idを数値からレアリティの文字列に
                    Debug.Log("GameState CreateTreasure replace treasure. treasureID:" + treasureID + " box next index:" + currentRewardBoxTableInfo.treasureIndexList.Count);
                } else {
                    Debug.LogError("GameState CreateTreasure replace treasure. out of range. replaceTreasureNo:" + replaceTreasureNo + " box next index:" + currentRewardBoxTableInfo.treasureIndexList.Count);
                }
            }

            //TileInfoの生成
            tileInfoArray[row, col].type = TileInfo.eType.Treasure;
            // The tile type is set to Treasure before the object info is built. The contents ID
            // passed in is either null or the forced one from above.
            tileInfoArray[row, col].SetupTileObjectInfo(treasureID, null, dungeonID, null, treasureContentsID);
            //MapViewにマップアイテムをAddItem
            GameViewController.GetInstance().GetMapView().AddItem(row, col, tileInfoArray[row, col], this._currentFloorTheme);
            //追加したマップアイテムをGetMapItemViewで取得
            MapItemView mapItemView = GameViewController.GetInstance().GetMapView().GetMapItemView(row, col);
            TileTreasureInfo treasureInfo = tileInfoArray[row, col].objectInfo as TileTreasureInfo;
            // The effect prefab name is the constant prefix plus the rarity as two digits, so rare
            // 3 gives the suffix "03".
            mapItemView.AddEffectObject(TREASURE_EFFECT_PREF_NAME + ((int)treasureInfo.rare).ToString("D2"));
            // Contents already decided (not Unknown) are shown on the map right away.
            if (treasureInfo.contentsType != TileTreasureInfo.eContentsType.Unknown) {
                mapItemView.ShowTreasureContentsAndHideSSObject();
            }

            //ドラッグ中に追加したマップアイテムはタッチイベントを有効にする
            string lastStateName = this.GetActiveState().gameObject.name;
            if (lastStateName == "GameDragLineState") {
                mapItemView.SetActiveTouchEvent(true);
            }
            // With isCheckSubType, IsNecessaryHideObject decides the visibility. A visible item
            // may also play the counted drop animation. A hidden item stays inactive so it can
            // appear later.
            if (isCheckSubType)
            {
                if (mapItemView != null)
                {
                    if (IsNecessaryHideObject(tileInfoArray[row, col]) ==  false){
                        //遅延で出現させるサブタイプじゃなかったので表示して終了
                        mapItemView.SetActive(true);
                        //カウンターを追加してカウンター経由で演出を呼ぶ
                        if (isPlayDropAnimation)
                        {
                            PlayDropItemAnimation(mapItemView);

                        }
                    }
                    else
                    {
                        //遅延させるのでもう一度非表示にする
                        mapItemView.SetActive(false);
                    }
                }
            }
            else
            {
                //必ず演出を流すタイプのアイテムがあるので演出を再生する
                if (isPlayDropAnimation)
                {
                    if (mapItemView != null)
                    {
                        PlayDropItemAnimation(mapItemView);
                    }
                }
            }
            //もう宝箱の中身が欲しくないのでシード値を戻す
            if (isChangeSeed)
            {
                // Restores the seed saved above, so later random rolls are unaffected by the chest
                // seed.
                SetRandomSeed(currentSeed);
            }
        }
        return null;
    }

    /// <summary>現在のフロアにある指定した中身の宝箱の数</summary>
    private int GetCurrentFloorTreasureCount(string contentsID) {
        int count = 0;

        TileInfo[,] tileInfoArray = this.currentMapData;
        int length1 = tileInfoArray.GetLength(0);
        int length2 = tileInfoArray.GetLength(1);

        // Scans every tile of currentMapData and counts Treasure tiles whose TileTreasureInfo
        // contentsID matches exactly. Returns 0 when there is no match.
        for (int i = 0; i < length1; i++) {
            for (int j = 0; j < length2; j++) {
                TileInfo tileInfo = this.currentMapData[i, j];
                if (tileInfo.type == TileInfo.eType.Treasure) {
                    TileTreasureInfo obj = tileInfo.objectInfo as TileTreasureInfo;
                    if (obj != null && obj.contentsID == contentsID) {
                        ++count;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Uses the same in-bounds, empty-tile check as CreateTreasure. Returns the new trap's floor
    /// ID, or null when the tile cannot take a trap.
    /// </summary>
    public string CreateTrap(string trapID, int row, int col, bool isCheckSubType = false) {
        TileInfo[,] tileInfoArray = this.currentMapData;
        int length1 = tileInfoArray.GetLength(0);
        int length2 = tileInfoArray.GetLength(1);

        if (row >= 0 && row < length1 && col >= 0 && col < length2 && tileInfoArray[row, col].type == TileInfo.eType.None) {
            // The ID comes from the tile position, so it is unique per tile. For example, row 3
            // and col 5 give "Trap_3_5".
            string floorTrapID = string.Format("Trap_{0}_{1}", row, col);

            //タイルにトラップをセット
            tileInfoArray[row, col].type = TileInfo.eType.Trap;
            tileInfoArray[row, col].SetupTileObjectInfo(trapID, floorTrapID, null, null, null);

            //マップにトラップを追加
            GameViewController.GetInstance().GetMapView().AddItem(row, col, tileInfoArray[row, col], DungeonsMasterData.eTheme.Normal);

            //追加したマップアイテムをGetMapItemViewで取得
            MapItemView mapItemView = GameViewController.GetInstance().GetMapView().GetMapItemView(row, col);

            //ドラッグ中に追加したマップアイテムはタッチイベントを有効にする
            string lastStateName = this.GetActiveState().gameObject.name;
            if (lastStateName == "GameDragLineState") {
                mapItemView.SetActiveTouchEvent(true);
            }
            // When mapItemView is null, the subtype check is skipped altogether.
            if (isCheckSubType  && mapItemView != null) {
                if (IsNecessaryHideObject(tileInfoArray[row, col]) == false) {
                    //遅延で出現させるサブタイプじゃなかったので表示して終了
                    mapItemView.SetActive(true);
                }else {
                    //遅延させるのでもう一度非表示にする
                    mapItemView.SetActive(false);
                }
            }
            return floorTrapID;
        }
        return null;
    }

    /// <summary>
    /// Does nothing when bossDropContentsInfo is empty. Otherwise it reads only the first key
    /// copied out of the collection, uses it as the monster ID, and ignores any other entries.
    /// </summary>
    private void CreateBossDropContents()
    {
        if (this.bossDropContentsInfo.Count > 0) {
            string[] monsterIDArray = new string[bossDropContentsInfo.Count];
            bossDropContentsInfo.Keys.CopyTo(monsterIDArray, 0);
            var monsterID = monsterIDArray[0];
            //とりあえず０しか前提としてないので１つしかないはず
            var index = this.bossDropContentsInfo[monsterID].index;
            string contentsID = this.bossDropContentsInfo[monsterID].contentsID;
            int rare = 0;
            string icon = null;
            TileTreasureInfo.eContentsType type = TileTreasureInfo.eContentsType.Unknown;
            string localizeKey = null;
            // Contents IDs containing "Weapon_", "Shield_", "Armor_" or "Helmet_" are read from
            // the equipment master. All other IDs are read from the item master, which uses the
            // anim field as the icon.
            if (contentsID.Contains("Weapon_") ||
                contentsID.Contains("Shield_") ||
                contentsID.Contains("Armor_") ||
                contentsID.Contains("Helmet_")) {
                EquipmentsMasterData equipmentData = EquipmentsMasterManager.GetInstance().GetMasterData(contentsID);
                // The master rarity is clamped to 0 to 3. The acquisition record then uses
                // "contentsID-" plus the name of the eRare value one below it.
                rare = Mathf.Clamp(equipmentData.rare, 0, 3);
                icon = equipmentData.icon;
                type = TileTreasureInfo.eContentsType.Equipment;
                localizeKey = equipmentData.GetLocalizedName();
                this.player.UpdateAcquisitionTreasureEquipmentBossBattle(monsterID, string.Format( "{0}-{1}", contentsID, ((TileTreasureInfo.eRare)Enum.ToObject(typeof(TileTreasureInfo.eRare), rare - 1)).ToString() ));
            } else {
                ItemMasterData itemData = ItemMasterManager.GetInstance().GetMasterData(contentsID);
                rare = Mathf.Clamp(itemData.rare, 0, 3);
                icon = itemData.anim;
                type = TileTreasureInfo.eContentsType.Item;
                localizeKey = itemData.GetLocalizedName();
                this.player.UpdateAcquisitionTreasureItemBossBattle(monsterID, string.Format("{0}-{1}", contentsID, ((TileTreasureInfo.eRare)Enum.ToObject(typeof(TileTreasureInfo.eRare), rare - 1)).ToString()));//「アイテム ＋ 上位レアリティ」で記録
            }
            // Stores the rarity one step lower, floored at 0, for the reward box icon. Master
            // rarity 3 is stored as 2, and both 0 and 1 are stored as 0. The map animation still
            // gets the unlowered value.
            this.bossDropContentsInfo[monsterID].rare = Mathf.Max(rare - 1, 0);//報酬ボックスの表示レアリティに１下げて登録しなければならない
            var monsterMaster = MonsterMasterManager.GetInstance().GetMasterData(monsterID);
            var monsterName = monsterMaster.GetLocalizedName();
            // This text is what ShowBossDropContentsDialogRequest checks later. Leaving it null or
            // empty skips that dialog.
            bossDropContentsText = string.Format( LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_BossDropContents_000", true), monsterName, localizeKey);

            // The flag is set before the animation starts and cleared only in its completion
            // callback. While it is true, WaitOnCompleteDropObjectAnimation holds the
            // UpdatePhaseChange chain. index.y is passed as the row and index.x as the column.
            this.isPlayBossDropObjectAnimation = true;
            GameViewController.GetInstance().GetMapView().PlayDropBossContentsAnimation((int)index.y, (int)index.x, rare, icon, type, this._currentFloorTheme, () => {
                this.isPlayBossDropObjectAnimation = false;
            });
        }
    }

    /// <summary>
    /// Waits first for any open dialog window to close. If bossDropContentsText is empty, the
    /// callback runs at once with no animation.
    /// </summary>
    private void ShowBossDropContentsDialogRequest(Action callback)
    {
        StartCoroutine(ExecuteWaitCloseDialog(() => {
            if (string.IsNullOrEmpty(bossDropContentsText) == false)
            {
                //報酬ボックスのアニメーション
                GameViewController.GetInstance().GetMapView().PlayShowBossContentsAnimation();

                string[] texts = new string[1] { this.bossDropContentsText };
                //日本語以外は表示時間を長くする
                var time = (LangInfo.Lang == "JP") ? 2.0f : 3.0f;
                GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", time, () => {
                    //SE
                    string[] monsterIDArray = new string[bossDropContentsInfo.Count];
                    bossDropContentsInfo.Keys.CopyTo(monsterIDArray, 0);
                    string monsterID = monsterIDArray[0];
                    DRAudioManager.GetInstance().PlaySE("dungeon_itemget", null);

                    var indexFrom = this.bossDropContentsInfo[monsterID].index;
                    var itemPositionFrom = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)indexFrom.y, (int)indexFrom.x);
                    GameViewController.GetInstance().GetGameUIView().PlayTreasureDisplay(itemPositionFrom);//宝箱はなしに
                    GameViewController.GetInstance().GetMapView().PlayGetBossContentsAnimation(null);//報酬ボックスはもう消していい

                    TileTreasureInfo.eRare rare = (TileTreasureInfo.eRare)(this.bossDropContentsInfo[monsterID].rare);
                    GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddDroppedTreasureIcon(rare, this._currentFloorTheme, true);
                    //もうおしまい
                    this.bossDropContentsInfo.Clear();
                    this.bossDropContentsText = null;

                    QUABERENActionDelay.Action( 1.0f).Play(()=>{
                        if (callback != null) {
                            callback();
                        }
                    });
                });
            } else {
                if (callback != null) {
                    callback();
                }
            }
        }));
    }

    /// <summary>
    /// Returns at once. The callback runs later from a coroutine, once no counted drop animation
    /// and no boss drop animation is still playing.
    /// </summary>
    public void OnCompleteDropObjectAnimation(Action callback) {
        StartCoroutine(WaitOnCompleteDropObjectAnimation(callback));
    }

    private IEnumerator WaitOnCompleteDropObjectAnimation(Action callback)
    {
        // Polls about once per frame, because the wait length is the last frame's deltaTime. It
        // loops while the counter is above 0 or the boss flag is true.
        while (!(this.playDropObjectAnimationCounter <= 0 && this.isPlayBossDropObjectAnimation == false)) {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        if (callback != null) {
            callback();
        }
    }

    /// <summary>
    /// The request flag is cleared before the dialog opens, so one request produces at most one
    /// 2-second dialog. Without a request, the callback runs as soon as any open dialog has closed.
    /// </summary>
    private void ShowDropMonsterDialogRequest(Action callback) {
        StartCoroutine(ExecuteWaitCloseDialog(() => {
            if (this.isRequestShowDropMonsterDialog) {
                this.isRequestShowDropMonsterDialog = false;

                string[] texts = new string[] {
                    LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_DropMonster_001", true)
                };
                GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 2.0f, () => {
                    if (callback != null) {
                        callback();
                    }
                });
            } else {
                if (callback != null) {
                    callback();
                }
            }
        }));
    }

    public void WaitCloseDialog(Action callback) {
        StartCoroutine(ExecuteWaitCloseDialog(callback));
    }

    private IEnumerator ExecuteWaitCloseDialog(Action callback) {
        // Polls about once per frame until the dialog UI reports no window. The callback is then
        // invoked once.
        while (DialogController.GetInstance().dialogUI.IsShowWindow() == true) {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        if (callback != null) {
            callback();
        }
    }

    /// <summary>
    /// Runs the player's passive floor skills in order, starting at index 0, and calls callback
    /// after the last one.
    /// </summary>
    public void PlayerPassiveFloorSkillRequest(System.Action callback) {
        string[] skillIDs = GameState.GetInstance().GetPlayer().status.GetPassiveFloorSkillNames();
        ExecutePlayerPassiveFloorSkillRequest(callback, skillIDs, 0);
    }

    private void ExecutePlayerPassiveFloorSkillRequest( System.Action callback, string[] skillIDs, int index )
    {
        // A null array, or an index past the end, ends the chain. This is the only place the final
        // callback is invoked.
        if ( skillIDs == null || index >= skillIDs.Length )
        {
            if ( callback != null )
            {
                callback();
            }
            return;
        }

        string skillID = skillIDs[index];
        // Each skill's completion callback moves on to the next index, so skills run one at a time
        // and never overlap. Empty entries are skipped straight away. For ["A", "", "B"], A runs
        // and finishes, the empty entry is skipped, B runs, and then callback is called.
        if ( string.IsNullOrEmpty(skillID) == false )
        {
            ExeSkillRequest( (result) =>
            {
                ExecuteNextPlayerPassiveFloorSkillRequest( callback, skillIDs, index );
            }, skillID, "Player" );
        }
        else
        {
            ExecuteNextPlayerPassiveFloorSkillRequest( callback, skillIDs, index );
        }
    }

    private void ExecuteNextPlayerPassiveFloorSkillRequest( System.Action callback, string[] skillIDs, int index )
    {
        this.ExecutePlayerPassiveFloorSkillRequest( callback, skillIDs, index + 1 );

    }

    public void FloorSkillRequest(string[] skillIDs, Action callback)
    {
        // Runs an arbitrary list through the same chain, so every skill here is executed with
        // "Player" as the caller.
        this.ExecutePlayerPassiveFloorSkillRequest( callback, skillIDs, 0 );
    }

	public void MonstersPassiveFloorSkillRequest( int index, Action callback ) {
        // The status array is fetched again at each step. Each monster's on-start skill runs with
        // its floorMonsterID as the caller, and the next index starts only after that skill
        // reports back.
        GameEnemyStatus[] monsterStatus = GameState.GetInstance().GetCurrentMonsterStatusArray();
        if (monsterStatus != null && index < monsterStatus.Length ) {
            string skillID = monsterStatus[index].GetOnStartSkillName();
            if ( !string.IsNullOrEmpty(skillID) ) {
                ExeSkillRequest( (result)=> this.NextMonstersPassiveFloorSkillRequest( index, callback ), skillID, monsterStatus[index].floorMonsterID );
            }
            else {
                this.NextMonstersPassiveFloorSkillRequest( index, callback );
			}
		}
		else {
			// A null array, or an index past the end, finishes the chain with the callback.
			// Starting with index 0 covers every monster.
			if ( callback != null ) {
				callback.Invoke();
			}
		}
	}

	private void NextMonstersPassiveFloorSkillRequest( int index, Action callback ) {
		this.MonstersPassiveFloorSkillRequest( index + 1, callback );
	}

    public void UpdateBattleAttackCount()
    {
        // Counts attacks, not turns. Two attacks make one turn in CalculateBattleTurnCount.
        this._battleAttackCount++;
    }

    public void UpdateTurnCountForBattleEnd()
    {
        // Rounds an odd count up to the next even number, so a half-finished turn counts as a full
        // one when the battle ends.
        if ((this._battleAttackCount % 2) != 0) {
            this._battleAttackCount += 1;
        }
    }

    public int CalculateBattleTurnCount()
    {
        // Integer division gives 1 + count / 2. A count of 0 gives turn 1 and a count of 3 gives
        // turn 2. After UpdateTurnCountForBattleEnd turns 3 into 4, the result is turn 3.
        return 1 + (this._battleAttackCount / 2);
    }

    public void AddPhaseChange(string caller, string target, PhaseChangeMasterData phaseData, MonsterMasterData metamorphosisData = null)
    {
        // The caller's executing skill and its isIgnoreReflection flag are passed on to the
        // target. An unknown caller ID leaves them as null and false.
        SkillMasterData skillData = null;
        bool invalid = false;
        if (caller == "Player") {
            skillData = this.player.status.GetDuringExecutionSkillData();
            invalid = this.player.status.isIgnoreReflection;
        } else {
            GameEnemyStatus callerStatus = GetFloorMonsterStatus(caller);
            if (callerStatus != null) {
                skillData = callerStatus.GetDuringExecutionSkillData();
                invalid = callerStatus.isIgnoreReflection;
            }
        }

        if (target == "Player") {
            // The result tells which phase types were removed and whether the change was
            // reflected, had no effect, or took hold. Each outcome is shown differently below.
            UpdateCurrentHPResult result = this.player.status.AddPhaseChange(phaseData, skillData, invalid, metamorphosisData, this.player.status.battleInfo.actualItemID);
            if (result.removePhaseTypeArray != null && result.removePhaseTypeArray.Length > 0) {
                //アニメーションを解除
                GameViewController.GetInstance().GetPlayerView().SetQuickIdleAnimation(false);
                foreach (PhaseChangeMasterData.eType type in result.removePhaseTypeArray) {
                    GameViewController.GetInstance().GetPlayerView().RemovePhaseChangeAnimation(type);
                }
            }

            if (result.reaction == UpdateCurrentHPResult.eReaction.Reflection) {
                //跳ね返し成功
                GameSkillFunctions.GetInstance().UpdateReflectionSkillDataList(skillData.skillID, caller, target);
            } else if (result.reaction == UpdateCurrentHPResult.eReaction.Invalid) {
                //影響を受けない
                string id = string.Format("Game_DungeonText_PhaseChange_Invalid_{0}", phaseData.phaseChange.ToString());
                string message = LocalizedStringManager.GetInstance().getLocalizedString(id);

                //メッセージウインドウがまだのときは「効かない」ばぶるを表示する
                if (string.IsNullOrEmpty(message) == false && message != id && DialogController.GetInstance().IsSmallMessageWindowOpen(target) == false) {
                    var showTime = 1.0f;
                    GameSkillFunctions.GetInstance().ShowSmallMessageWindow( message, target, showTime, true );
                } else {
                	var prisonPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
                	GameViewController.GetInstance().GetGameUIView().PlayGuardDisplay(prisonPosition);//ガードの表示
                }
                //ダメージアニメーション
                GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.ArmorEquip);
            } else {
                //状態異常を追加成功
                if (result.phaseChange != PhaseChangeMasterData.ePhaseChange.None) {
                    PhaseChangeMasterData pcd = PhaseChangeMasterManager.GetInstance().GetMasterData(result.phaseChange);
                    // Only a successful add is stored as the latest phaseData in damageInfo and
                    // recorded for challenge missions.
                    this.player.status.damageInfo.phaseData = pcd;

                    //チャレンジミッション用のフェイズ変化履歴取得フラグ更新
                    this.UpdateChallengeMissionResultWhenAddPhaseChange(result.phaseChange.ToString());
                    
                    if (result.phaseChange == PhaseChangeMasterData.ePhaseChange.Lamp) {
                        //ターンが再計算されるのでタイルを再計算
                        this.UpdateDarknessCircle(null, DEFAULT_DAMAGE_RANGE_RATE_4);
                    }

                    // Uses the master turn count unless the status already holds this phase
                    // change. In that case its remaining turns are shown instead.
                    int turn = pcd.turn;
                    BasePhaseChangeInfo phase = this.player.status.FindPhaseChangeInfo(pcd.phaseChange);
                    if (phase != null) {
                        turn = phase.currentRemainingTurn;
                    }
                    AddPhaseChangeEffect(target, pcd, turn);
                }
            }
        } else {
            GameEnemyStatus tagetStatus = GetFloorMonsterStatus(target);
            // Obstacle monsters are skipped, except for Lamp changes and rescue targets.
            if (tagetStatus != null && (tagetStatus.isObstacle == false || phaseData.phaseChange == PhaseChangeMasterData.ePhaseChange.Lamp || tagetStatus.IsRescueTarget())) //とりあえずオクトパスウォール対策として無効にしている
            {
                	UpdateCurrentHPResult result = tagetStatus.AddPhaseChange(phaseData, skillData, invalid, metamorphosisData);
                	if (result.removePhaseTypeArray != null && result.removePhaseTypeArray.Length > 0) {
                		MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
                		if (monsterView != null) {
                			//アニメーションを解除
                			monsterView.SetQuickIdleAnimation(false);
                			foreach (PhaseChangeMasterData.eType type in result.removePhaseTypeArray) {
                				monsterView.RemovePhaseChangeAnimation(type);
                				// The default animation is reset after each removed type, so the
                				// monster leaves any removed stop-action pose.
                				monsterView.ResetDefaultAnimation();
                			}
                		}
                	}

                	if (result.reaction == UpdateCurrentHPResult.eReaction.Reflection) {
                		//跳ね返し成功
                		GameSkillFunctions.GetInstance().UpdateReflectionSkillDataList(skillData.skillID, caller, target);
                	} else if (result.reaction == UpdateCurrentHPResult.eReaction.Invalid) {
                		//影響を受けない
                		MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
                		if (monsterView != null) {
                			string id = string.Format("Game_DungeonText_PhaseChange_Invalid_{0}", phaseData.phaseChange.ToString());
                			string message = LocalizedStringManager.GetInstance().getLocalizedString(id);

                			//メッセージウインドウがまだのときは「効かない」ばぶるを表示する
                			if (string.IsNullOrEmpty(message) == false && message != id && DialogController.GetInstance().IsSmallMessageWindowOpen(target) == false) {
                				var showTime = 1.0f;
                				GameSkillFunctions.GetInstance().ShowSmallMessageWindow( message, target, showTime, true );
                			} else {
                				var prisonPosition = monsterView.GetPosition();
                				GameViewController.GetInstance().GetGameUIView().PlayGuardDisplay(prisonPosition);//ガードの表示
                			}
                		}
                	} else {
                		//状態異常を追加成功
                		if (result.phaseChange != PhaseChangeMasterData.ePhaseChange.None) {
                			PhaseChangeMasterData pcd = PhaseChangeMasterManager.GetInstance().GetMasterData(result.phaseChange);
                			tagetStatus.damageInfo.phaseData = pcd;
                			int turn = pcd.turn;
                			BasePhaseChangeInfo phase = player.status.FindPhaseChangeInfo(pcd.phaseChange);
                			if (phase != null) {
                				turn = phase.currentRemainingTurn;
                			}
                			AddPhaseChangeEffect(target, pcd, turn);
                		}
                	}
            }else {
                // Only reached when the monster status is missing or the monster is an obstacle.
                // The error is logged only in the missing-status case.
                if (tagetStatus == null || !tagetStatus.isObstacle)
                {
                    Debug.LogError( "GameState AddPhaseChange status is null. target:" + target );
                }
            }
        }
    }

    /// <summary>
    /// 状態異常のエフェクトを再生する
    /// </summary>
    public void AddPhaseChangeEffect(string target, PhaseChangeMasterData phaseData, int turn = int.MinValue)
    {
        // int.MinValue is the marker for "no turn given", and it falls back to the master turn
        // count.
        if (turn == int.MinValue) {
            turn = phaseData.turn;
        }
        // Iron changes and Invincible-type phases skip the phase-change animation entirely. The
        // Falcon, stop-action and loop SE steps below still run for them.
        bool isTutorialDisable = (phaseData.phaseChange == PhaseChangeMasterData.ePhaseChange.Iron || phaseData.type == PhaseChangeMasterData.eType.Invincible);
        if (target == "Player") {
            if (isTutorialDisable == false) {
                // Metamorphosis swaps in the prefab of the status's metamorphosisMonsterData,
                // using its battle idle animation or "Idle". Other types pass the effect name, and
                // a Buff with no effect is marked invisible.
                if (phaseData.type != PhaseChangeMasterData.eType.Metamorphosis) {
                    bool isInvisible = phaseData.type == PhaseChangeMasterData.eType.Buff && string.IsNullOrEmpty(phaseData.effect) == true;
                    GameViewController.GetInstance().GetPlayerView().AddPhaseChangeAnimation(phaseData.type, phaseData.effect, turn, "Idle", false, isInvisible);
                } else {
                    string battleIdleAniamtion = string.IsNullOrEmpty(this.player.status.metamorphosisMonsterData.battleIdleAnim) ? "Idle" : this.player.status.metamorphosisMonsterData.battleIdleAnim;
                    string changedPrefabName = App.GetInstance().ConvertMonsterPrefabName(this.player.status.metamorphosisMonsterData.prefab);
                    GameViewController.GetInstance().GetPlayerView().AddPhaseChangeAnimation(phaseData.type, changedPrefabName, turn, battleIdleAniamtion);
                }
            }
            if (phaseData.phaseChange == PhaseChangeMasterData.ePhaseChange.Falcon) {
                GameViewController.GetInstance().GetPlayerView().SetQuickIdleAnimation(true);
                GameViewController.GetInstance().GetPlayerView().PlayDefaultAnimation();
            }

            string anim = this.player.status.GetStopActionAnimName();
            // Ice and Prison do not trigger the player's stop-action animation. For other changes,
            // the animation name must parse as a PlayerView.eAnim value. A non-negative
            // animFrameEnd sets where that animation ends.
            if (!string.IsNullOrEmpty(anim) && phaseData.phaseChange != PhaseChangeMasterData.ePhaseChange.Ice && phaseData.phaseChange != PhaseChangeMasterData.ePhaseChange.Prison) {
                PlayerView.eAnim animType = (PlayerView.eAnim)System.Enum.Parse(typeof(PlayerView.eAnim), anim);
                GameViewController.GetInstance().GetPlayerView().PlayAnimation(animType);
                if (phaseData.animFrameEnd >= 0) {
                    GameViewController.GetInstance().GetPlayerView().SetAnimationFrameEnd(anim, phaseData.animFrameEnd);
                }
            }
        } else {
            GameEnemyStatus target_status = GetFloorMonsterStatus(target);
            if (target_status != null) {
                MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(target);
                if (isTutorialDisable == false) {
                    if (phaseData.type != PhaseChangeMasterData.eType.Metamorphosis) {
                        Vector2 index = target_status.GetCurrentIndex();
                        // A monster is treated as big when the tile at its current index (y as the
                        // row, x as the column) has a bigMonsterID of 0 or more.
                        bool isBigMonsterType = currentMapData[(int)index.y, (int)index.x].bigMonsterID >= 0;
                        bool isInvisible = phaseData.type == PhaseChangeMasterData.eType.Buff && string.IsNullOrEmpty(phaseData.effect) == true;
                        monsterView.AddPhaseChangeAnimation(phaseData.type, phaseData.effect, turn, null, isBigMonsterType, isInvisible);
                    } else {
                        string battleIdleAniamtion = string.IsNullOrEmpty(target_status.metamorphosisMonsterData.battleIdleAnim) ? "Idle" : target_status.metamorphosisMonsterData.battleIdleAnim;
                        string changedPrefabName = App.GetInstance().ConvertMonsterPrefabName(target_status.metamorphosisMonsterData.prefab);
                        monsterView.AddPhaseChangeAnimation(phaseData.type, changedPrefabName, turn, battleIdleAniamtion);
                    }
                }
                if (phaseData.phaseChange == PhaseChangeMasterData.ePhaseChange.Falcon) {
                    monsterView.SetQuickIdleAnimation(true);
                    monsterView.PlayDefaultAnimation();
                }
                if (phaseData.phaseChange == PhaseChangeMasterData.ePhaseChange.Invisible) {
                    // The attached effect is hidden while the monster is invisible and shown
                    // otherwise.
                    monsterView.SetActiveAttachEffect(!target_status.isInvisible);
                }
                string anim = target_status.GetStopActionAnimName();
                if (!string.IsNullOrEmpty(anim)) {
                    // A stop-action name that does not parse as MonsterView.eAnim is skipped
                    // silently. The parsed animation also becomes the default, and a non-Idle
                    // battle idle animation is kept as the idle animation.
                    try {
                        MonsterView.eAnim animType = (MonsterView.eAnim)System.Enum.Parse(typeof(MonsterView.eAnim), anim);
                        monsterView.PlayAnimation(animType);
                        monsterView.SetDefaultAnimation(animType);
                        if (target_status.battleIdleAnim != MonsterView.eAnim.Idle) {
                            monsterView.SetIdleAnimation(target_status.battleIdleAnim);
                        }
                        if (phaseData.animFrameEnd >= 0) {
                            monsterView.SetAnimationFrameEnd(anim, phaseData.animFrameEnd);
                        }
                    } catch {
                    }
                } else if (phaseData.type == PhaseChangeMasterData.eType.SlipDamage || phaseData.type == PhaseChangeMasterData.eType.StopAction || phaseData.type == PhaseChangeMasterData.eType.HitDecrease) {
                    // With no stop-action animation, a monster under SlipDamage, StopAction or
                    // HitDecrease returns to its battle idle animation. This happens only when no
                    // StopAction phase is held and that idle is not Idle.
                    if (target_status.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true) == false
                    && target_status.battleIdleAnim != MonsterView.eAnim.Idle) {
                        monsterView.SetDefaultAnimation(target_status.battleIdleAnim);
                        monsterView.SetIdleAnimation(target_status.battleIdleAnim);
                        monsterView.PlayDefaultAnimation();
                    }
                }
            }
        }
        // Runs for the player and for monsters, including the tutorial-disabled cases above.
        PlayLoopSERequest(target, phaseData);
    }

    private void PlayLoopSERequest(string target, PhaseChangeMasterData phaseData) {
        // Only phase changes with a loopSEName start a looping sound.
        if (string.IsNullOrEmpty(phaseData.loopSEName) == false) {
            GameBaseStatus status = null;
            if (target == "Player") {
                status = this.player.status;
            } else {
                status = GetFloorMonsterStatus(target);
            }

            if (status != null) {
                string saveLoopSEKey = status.stopActionLoopSEKey;
                // An existing key is reused, so a status holds one loop key at a time. Example of
                // a new key: Ice at player index (2, 5) with an attack count of 3 gives
                // "Ice2_5_3". The player's position is used even when the target is a monster.
                if (string.IsNullOrEmpty(saveLoopSEKey)) {
                    Vector2 posVec2 = this.player.status.GetCurrentIndex();
                    saveLoopSEKey = phaseData.phaseChange.ToString();
                    saveLoopSEKey += string.Format("{0}_{1}_{2}", posVec2.x.ToString(), posVec2.y.ToString(), this.battleAttackCount.ToString());
                    status.stopActionLoopSEKey = saveLoopSEKey;
                }
                // The audio manager is given the key and the target and decides when to play.
                // StopLoopSERequest removes the key the same way.
                DRAudioManager.GetInstance().SetMultipleLoopSE(saveLoopSEKey, phaseData.loopSEName);
                DRAudioManager.GetInstance().AddMultipleLoopSERequest(saveLoopSEKey, target);//SE側でタイミング見て再生してくれるので
            }
        }
    }

    public void StopLoopSERequest(string target) {
        GameBaseStatus status = null;
        if (target == "Player") {
            status = this.player.status;
        } else {
            status = GetFloorMonsterStatus(target);
        }
        if (status != null) {
            string setLoopSEKey = status.stopActionLoopSEKey;
            if (string.IsNullOrEmpty(setLoopSEKey) == false) {
                // Clearing the key after removal lets the next PlayLoopSERequest build a new one.
                DRAudioManager.GetInstance().SubMultipleLoopSERequest(setLoopSEKey, target);
                status.stopActionLoopSEKey = null;
            }
        }
    }

    public void UpdatePhaseChange(string target, Action callback, bool skipStopAnimation = false, bool isDamageUpdate = false, SkillMasterData.eAttribute attribute = SkillMasterData.eAttribute.None)
    {
        // A pending forced state change ends the update at once. This happens only when a callback
        // was given.
        if (this.IsForceChangeStateRequest() && callback != null) {
            callback();
            return;
        }

        if (string.IsNullOrEmpty(target)) {
            if (callback != null) {
                callback();
            }
            return;
        }
        Dictionary<string, UpdatePhaseChangeResult> phaseChangeResultDictionary = new Dictionary<string, UpdatePhaseChangeResult>();
        // target may be "Player", "All", or a floor monster ID. "All" covers the player and every
        // monster with currentHP above 0.
        if (target == "Player" || target == "All") {
            GamePlayerStatus playerStatus = this.player.status;
            if (playerStatus.GetPhaseChangeCount() > 0) {
                UpdatePhaseChangeResult result = playerStatus.UpdatePhaseChange(isDamageUpdate, attribute);
                // Only statuses holding at least one phase change are advanced and enter the
                // result dictionary.
                phaseChangeResultDictionary.Add("Player", result);
            }
        }

        // A monster ID or "All" reaches this block, and "Player" alone skips it.
        if (target != "Player" || target == "All") {
            List<GameEnemyStatus> statusList = new List<GameEnemyStatus>();
            if (target != "All") {
                GameEnemyStatus monsterStatus = GetFloorMonsterStatus(target);
                if (monsterStatus != null) {
                    statusList.Add(monsterStatus);
                }
            } else {
                GameEnemyStatus[] monsterStatusArry = GetCurrentMonsterStatusArray();
                foreach (GameEnemyStatus status in monsterStatusArry) {
                    if (status.currentHP > 0) {
                        statusList.Add(status);
                    }
                }
            }
            foreach (GameEnemyStatus status in statusList) {
                if (status.GetPhaseChangeCount() > 0) {
                    UpdatePhaseChangeResult result = status.UpdatePhaseChange(isDamageUpdate, attribute);
                    // Results are keyed by floorMonsterID, and only the first result is kept for
                    // each ID.
                    if (!phaseChangeResultDictionary.ContainsKey(status.floorMonsterID)) {
                        phaseChangeResultDictionary.Add(status.floorMonsterID, result);
                    }
                }
            }
        }

        if (phaseChangeResultDictionary.Count > 0) {
            // The steps run strictly one after another, each starting in the previous step's
            // callback: stop action, slip damage, gradual recovery, transform, effect update and
            // removal, damage animations, phase-change text, drop animations, boss drop dialog,
            // drop monster dialog, and then the callback. Reordering them would let dialogs open
            // over animations that are still playing.
            StartCoroutine(PlayStopAction(phaseChangeResultDictionary, () => {
                StartCoroutine(PlaySlipDamageAction(phaseChangeResultDictionary, () => {
                    StartCoroutine(PlayRecoveryGraduallyAction( phaseChangeResultDictionary, () => {
                        StartCoroutine(PlayTransformPhaseAction( phaseChangeResultDictionary, () => {

                            UpdatePhaseChangeEffect(phaseChangeResultDictionary);
                            float wait = RemovePhaseChangeEffect(phaseChangeResultDictionary);
                            // Continues only after the number of seconds that
                            // RemovePhaseChangeEffect returned has passed.
                            DelayCompleteRemovePhaseChangeEffect ( wait, () =>
                            {
                                WaitOnCompleteTargetsDamageAnimation(()=>
                                {
                                    this.RemovePhaseChangeTextRequest(()=> {
                                        this.OnCompleteDropObjectAnimation(() =>
                                        {
                                            ShowBossDropContentsDialogRequest(() => {
                                                ShowDropMonsterDialogRequest(() => {
                                                    if ( callback != null ) {
                                                        callback();
                                                    }
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        }));
                    }));
                }));
            },skipStopAnimation));
        } else {
            // With no results, the callback runs at once, and the drop waits and dialogs in the
            // chain are not shown.
            if (callback != null) {
                callback();
            }
        }
    }
    #endregion // private method
}
