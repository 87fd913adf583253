/*
 * Handles several dungeon-field jobs for the game state: move-penalty damage to the player, hiding
 * and restoring items lying on penalty tiles, first-time events when a monster is killed, and
 * full-screen overlay, warp and cut-screen effects. It also toggles and removes roof and pipe
 * tiles, sells the ghost merchant's treasure-contents preview, and shows tutorial guides. Most
 * methods walk `currentMapData`, a grid indexed [row, col], and drive views through the
 * `GameViewController` singleton. State shared between calls lives in fields: `hideItemIndexList`,
 * `alreadyPlayedEventIDList`, the `warpEffect` and `cuttingScreen` camera components, and
 * `isCheckPurchaseContents`. Timed work runs in coroutines or animation callbacks, so most public
 * methods return before their callback fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// ダンジョンフィールドのステート
/// </summary>
public partial class GameState : StateMachine
{
	/// <summary>
	/// ムーブペナルティ処理
	/// </summary>
	private void AddPenaltyDamage(PlayerView.eAnim afterDamageAnim)
	{
		// The position is read before any phase is removed, so the damage number appears where the
		// player stood when hit.
		Vector2 playerPos = GameViewController.GetInstance().GetPlayerView().GetPosition();
		// The Iron phase turns the penalty into 0 damage, but the rest of the method still runs:
		// other phases are still removed, the mission update runs and the sound plays.
		int damage = player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron, true) ? 0 : _penaltyDamage;
        int beforeHp = player.status.currentHP;
        // `afterHp` is clamped at 0 and only feeds the HP bar animation; the real change goes
        // through `UpdateCurrentHP`. For example, with `beforeHp` 3 and damage 5, the bar animates
        // from 3 to 0.
        int afterHp = Mathf.Max(beforeHp - damage, 0);

        //メタモルフォーゼ状態ならダメージを食らった時点で解除
        if (player.status.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis, true))
        {
			// Removes Metamorphosis and plays the `Player_Metamorphosis` effect at the player's
			// current view position.
			RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Metamorphosis, null);
            EffectParentView effectParent = GameViewController.GetInstance().GetEffectParentView();
            string loadEffectName = "Player_Metamorphosis";
            effectParent.AddEffect(loadEffectName, "Effect_02", GameViewController.GetInstance().GetPlayerView().GetPosition());
            effectParent.PlayEffect(loadEffectName, "anime_1", true, 1, null);
        }
        //ゴースト状態ならダメージを食らった時点で解除
		if (player.status.HasPhaseType(PhaseChangeMasterData.eType.Ghost, true))
        {
            // Ghost removal spawns a particle prefab under "Player" before the phase is taken off.
            GetInstance().CreatePrefabObject("Particles/Effect_GhostChangeOut", 3.0f, "Player");
            RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Ghost, null);
        }
		//スモール状態ならダメージを食らった時点で解除
        if (player.status.HasPhaseType(PhaseChangeMasterData.eType.Small, true))
        {
            RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Small, null);
        }
		//リバール状態ならダメージを食らった時点で解除
		if (player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Reversal, true)) {
			// Reversal is checked by the specific phase change through `HasPhaseChange`, while
			// Metamorphosis, Ghost and Small are checked by phase type.
			RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Reversal, null);
		}
        
        // UpdateCurrentHPはフェイズ状態で判定があるので、フェイズを外してダメージ減算する
		GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(damage, playerPos);
        player.status.UpdateCurrentHP(-damage);
        // The HP view gets the locally computed before and after values, not a fresh read of
        // `player.status`.
        GameViewController.GetInstance().GetPlayerView().UpdateHPInfo(beforeHp, afterHp, false);
        // Runs even when the damage is 0 under Iron, so the mission counts the penalty event
        // itself.
        UpdateChallengeMissionResultWhenPenaltyDamage();

        // ダメージのアニメーション
        // アイアン状態か
		if (!player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron, true))
		{
			// The penalty animation is skipped under Iron. Otherwise, when it finishes, the
			// caller-chosen `afterDamageAnim` plays.
			GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.PenaltyDamage,
				() =>
				{
					// If the penalty killed the player, `afterDamageAnim` is not played.
					if (!player.status.IsDead())
					{
						GameViewController.GetInstance().GetPlayerView().PlayAnimation(afterDamageAnim);
					}
				}, false);
		}

        // The sound and the status window refresh run in every case, Iron included.
        DRAudioManager.GetInstance().PlaySE("dungeon_wisp");
		UpdateStatusUIWindow();
	}

    /// <summary>
    /// 足元に落ちているものを非表示
    /// </summary>
    public void HideAllFloorItem()
    {
        // With a null or empty penalty array, `hideItemIndexList` is left as it was, so a later
        // `ShowAllFloorItem` acts on whatever was recorded before.
        if (penaltyTileIndexArray != null && penaltyTileIndexArray.Length > 0)
        {
            // The list is reset before collecting, so `ShowAllFloorItem` restores only the tiles
            // hidden by this call.
            hideItemIndexList.Clear();
            for (int i = 0; i < penaltyTileIndexArray.Length; i++)
            {
                // `tileIndex.x` is the column and `.y` the row, matching the [row, col] map
                // indexing. An Item or Treasure tile is hidden only if its view is active and
                // `IsMovedTile` is false. Hidden tiles are recorded, and their map data is not
                // touched.
                Vector2 tileIndex = penaltyTileIndexArray[i];

                // 現在調べているタイルがどういう性質か？
                TileInfo.eType currentType = currentMapData[(int)tileIndex.y, (int)tileIndex.x].type;    // Display用のIndexを指定

                // 足元のアイテムは表示状態にする
                if (currentType == TileInfo.eType.Item ||
                    currentType == TileInfo.eType.Treasure)
                {
                    // アクティブ状態を取得
                    if (GameViewController.GetInstance().GetMapView().GetActiveItem((int)tileIndex.y, (int)tileIndex.x) && !IsMovedTile(tileIndex))
                    {
                        // 非表示にしたのをメモる
                        hideItemIndexList.Add(tileIndex);
                        // ステータスはそのままにしておく
                        GameViewController.GetInstance().GetMapView().SetActiveItem((int)tileIndex.y, (int)tileIndex.x, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 足元に落ちているものを表示
    /// </summary>
    public void ShowAllFloorItem()
    {
        // 非表示にしたものは元に戻す
        if (hideItemIndexList.Count > 0)
        {
            // Re-activates every recorded tile. The list is not cleared here, so a repeated call
            // only sets the same views active again.
            foreach (Vector2 tileIndex in hideItemIndexList)
            {
                // ステータスはそのままにしておく
                GameViewController.GetInstance().GetMapView().SetActiveItem((int)tileIndex.y, (int)tileIndex.x, true);
            }
        }
    }

    /// <summary>
    /// 倒された際に起動するイベント
    /// </summary>
    private void OnKilledMonsterEventRequest(string eventID, Action callback)
    {
        //イベントがあるなら
        if (!string.IsNullOrEmpty(eventID))
        {
            // 初イベント
            if (!IsAlreadyPlayedEvent(eventID))
            {
                // アイテム所持数変化予定あり
                CancelUseInventoryItem();

                // 呼ばれていなかったら初期化してね（サバイバルとかリザルトから帰る場合とか）
                if (!EventSequenceFunctions.GetInstance().isDungeonInitCall)
                {
                    // When the dungeon side of the event system has not been set up yet, the floor
                    // is initialised first so the event has a floor to run on.
                    MelteRen.GetInstance().InitFloor(player.floorType, player.floor, true);
                }

                //イベント中に下画面のUIが見えないようにする
                EventSequenceFunctions.GetInstance().HideDungeonGameUIs();

                //その後イベントを実行
                MelteRen.GetInstance().luaContext.doString("DispatchEvent('" + eventID + "')");

                // The callback is not called now; the polling coroutine calls it once the event
                // stops playing. The ID is marked as played right away, so a later kill with the
                // same ID skips the event and calls the callback at once.
                StartCoroutine(OnKilledMonsterEventEnd(callback));
                AddAlreadyPlayedEventID(eventID);
            }
            else
            {
                 // The event was already seen, so only the callback runs, synchronously.
                 if (callback != null)
                {
                    callback();
                }
            }
        }
        else
        {
            // A null or empty event ID means there is nothing to play; the callback runs
            // immediately.
            if (callback != null)
            {
                callback();
            }
        }
    }

    /// <summary>
    /// 倒された方のイベント監視
    /// </summary>
    private IEnumerator OnKilledMonsterEventEnd(Action callback)
    {
        bool isEnd = false;

        while (!isEnd)
        {
            // Once the event stops playing, the dungeon UI comes back, executed events and
            // auto-release actors are cleaned up, and then the callback runs. If `isPlaying` is
            // already false at the first check, this happens on the first pass.
            if (!EventSequenceFunctions.GetInstance().isPlaying)
            {
                EventSequenceFunctions.GetInstance().ShowDungeonGameUIs();
                // The `false` argument is passed through as is to `DestroyAllExecutedEvent`.
                MultiEventManager.GetInstance().DestroyAllExecutedEvent(false);
                ActorManager.GetInstance().DestroyAutoReleaseObj();

                if (callback != null)
                {
                    callback();
                }
                isEnd = true;
            }

            // Waiting for the current frame's `deltaTime` spaces the polls about one frame apart.
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    //初回イベントか
    public bool IsAlreadyPlayedEvent(string eventID)
    {
        // `true` means the event ID has already been played in this game state and will not play
        // on a kill again.
        return alreadyPlayedEventIDList.Contains(eventID);
    }

    //初回イベントリストに追加
    public void AddAlreadyPlayedEventID(string eventID)
    {
        // The only caller shown adds an ID just after `IsAlreadyPlayedEvent` returned `false` for
        // it.
        alreadyPlayedEventIDList.Add(eventID);
    }

    // 初回イベントリストのクリア
    public void ClearAlreadyPlayedEventID()
    {
        // After clearing, every kill event plays again the next time its monster is defeated.
        alreadyPlayedEventIDList.Clear();
    }

    /// <summary>
    /// オーバーレイ演出（形式は参考程度になります）
    /// </summary>
    public void PlayOverlayAnimation(float r, float g, float b, float animationTime, float waitTime, Action callback = null, string type = "All")
    {
        // Returns immediately; the optional callback runs when the coroutine finishes.
        StartCoroutine(ExecuteOverlayAnimation(r, g, b, animationTime, waitTime, callback, type));
    }

    /// <summary>
    /// オーバーレイ演出（形式は参考程度になります）
    /// </summary>
    private IEnumerator ExecuteOverlayAnimation(float r, float g, float b, float animationTime, float waitTime, Action callback, string type)
    {
        // An overlay that is already showing is reused instead of a second one being added.
        if (!GameViewController.GetInstance().GetGameUIView().IsShowOverlay())
        {
            GameViewController.GetInstance().GetGameUIView().AddOverlay();
        }

        Color color = new Color(r, g, b);
        float time = 0.0f;
        // `type` picks the phases. "All" fades in, waits and fades out. "Show" fades in and waits,
        // leaving the overlay up. "Hide" waits, then fades out and removes the overlay. Any other
        // string only waits, and an overlay added above stays.
        if (type == "All" || type == "Show") 
        {
            while (time < animationTime)
            {
                // `time` is clamped so the last step uses rate exactly 1. With `animationTime` 0.5
                // and steps of 0.2, the rates are 0.4, 0.8 and 1.0. An `animationTime` of 0 skips
                // the loop entirely.
                time = Mathf.Min(time + Time.deltaTime, animationTime);
                GameViewController.GetInstance().GetGameUIView().SetOverlayColor(color, time / animationTime);
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }
        
        // This wait happens for every type, between the fade-in and the fade-out phases.
        yield return new WaitForSeconds(waitTime);

        if (type == "All" || type == "Hide") 
        {
            time = 0.0f;
            while (time < animationTime)
            {
                time = Mathf.Min(time + Time.deltaTime, animationTime);
                // The fade-out mirrors the fade-in: the alpha runs from 1 down to 0, and the
                // overlay is removed only after the loop ends.
                GameViewController.GetInstance().GetGameUIView().SetOverlayColor(color, 1.0f - time / animationTime);
                yield return new WaitForSeconds(Time.deltaTime);
            }
            GameViewController.GetInstance().GetGameUIView().RemoveOverlay();
        }

        // The callback runs last, after any overlay removal.
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Adds the camera warp component if it is missing, then puts a fully transparent white overlay
    /// over the screen. The overlay stays up after this method finishes; `RemoveWarpAnimation`
    /// takes it away.
    /// </summary>
    public void PlayWarpAnimation(System.Action callback)
    {
        LoadWarpEffect();
        GameViewController.GetInstance().GetGameUIView().AddOverlay();
        // Alpha starts at 0 so the screen looks unchanged until the ramp in the tick callback
        // begins.
        GameViewController.GetInstance().GetGameUIView().SetOverlayColor(Color.white, 0);
        // オーバーレイよりも手前にイベント位置ステートウィンドウが出て邪魔なので消しておく
        GameSkillFunctions.GetInstance().SetActiveStartDoorText(false);
        GameSkillFunctions.GetInstance().SetActiveGoalDoorText(false);

        float alpha = 0.0f;
        // The first lambda gets the elapsed time on each tick and the second runs at the end.
        // Alpha stays 0 for `WARP_FADEIN_TIME`, then ramps linearly to 1 at twice that time;
        // `Mathf.Lerp` clamps, so it holds 1 after that. If the constant were 1.0, time 1.5 would
        // give alpha 0.5.
        this.warpEffect.PlayInAnimation((float time) =>
        {
            // WARP_FADEIN_TIME秒待って、
            if (time >= WARP_FADEIN_TIME)
            {
                // オーバーレイを背景まで透けさせる演出
                alpha = Mathf.Lerp(0.0f, 1.0f, (time - WARP_FADEIN_TIME) / WARP_FADEIN_TIME);
            }
            GameViewController.GetInstance().GetGameUIView().SetOverlayColor(Color.white, alpha);
        }, () =>
        {
            // 最後に真っ白にして無事完了
			GameViewController.GetInstance().GetGameUIView().SetOverlayColor(Color.white, 1);
            // The caller's callback runs only after the screen has been forced fully white.
            if (callback != null) callback();
        }, 3.0f);
    }

    public void RemoveWarpAnimation(System.Action callback)
    {
        // Without a loaded warp component, the door texts are restored and the callback runs at
        // once. The overlay is left untouched.
        if (this.warpEffect == null)
        {
            Debug.LogError("RemoveWarpAnimation warpEffect is null.");
            GameSkillFunctions.GetInstance().SetActiveStartDoorText(true);
            GameSkillFunctions.GetInstance().SetActiveGoalDoorText(true);
            if (callback != null) callback();
            return;
        }

        // オーバーレイよりも手前にイベント位置ステートウィンドウが出て邪魔なので消しておく
        GameSkillFunctions.GetInstance().SetActiveStartDoorText(false);
        GameSkillFunctions.GetInstance().SetActiveGoalDoorText(false);

        float alpha = 0.0f;
        // Alpha falls from 1 to 0 over the first `WARP_FADEIN_TIME`. After that it keeps the last
        // value computed, and the overlay is removed at completion anyway.
        this.warpEffect.PlayOutAnimation((float time) =>
        {
            if (time < WARP_FADEIN_TIME)
            {
                // オーバーレイを背景まで透けさせる演出
                alpha = Mathf.Lerp(1.0f, 0.0f, time / WARP_FADEIN_TIME);
            }
            GameViewController.GetInstance().GetGameUIView().SetOverlayColor(Color.white, alpha);
        }, () =>
        {
            // Completion restores what `PlayWarpAnimation` changed: the overlay is removed and the
            // door texts are shown again, before the callback runs.
            GameViewController.GetInstance().GetGameUIView().RemoveOverlay();
            GameSkillFunctions.GetInstance().SetActiveStartDoorText(true);
            GameSkillFunctions.GetInstance().SetActiveGoalDoorText(true);
            if (callback != null) callback();

            // 他の処理が終わってから消します
            GameObject.Destroy(this.warpEffect);
            // Clearing the field makes `IsExistWarpEffect` false and lets `LoadWarpEffect` add a
            // fresh component next time.
            this.warpEffect = null;
        }, 3.0f);
    }

    public void LoadWarpEffect()
    {
        if (this.warpEffect == null)
        {
            // Only one `RasterScroll` is ever kept. It lives on the main camera object, so it is
            // removed with `Destroy` on the component, not the GameObject.
            this.warpEffect = GameViewController.GetInstance().GetGameMainCameraObject().AddComponent<RasterScroll>();
        }
    }

    public void DestroyWarpEffect()
    {
        if (this.warpEffect != null)
        {
            // Removes the warp component without any animation or overlay changes.
            GameObject.Destroy(this.warpEffect);
            this.warpEffect = null;
        }
    }

    /// <summary>
    /// `true` between a load and the next destroy.
    /// </summary>
    public bool IsExistWarpEffect()
    {
        return this.warpEffect != null;
    }

    /// <summary>
    /// 切り絵演出 top：上の切り取る割合、bottom：下の切り取る割合、animationTime：演出によりかかる時間(秒数)、waitTime：演出完了後の待ち時間(秒数)
    /// </summary>
    public void PlayCuttingScreenAnimation(Action callback, float top, float bottom, float animationTime, float waitTime)
    {
        // Returns at once; the coroutine adds the `CuttingScreen` component, animates it and
        // destroys it before calling back.
        StartCoroutine(ExecuteCuttingScreenAnimation(callback, top, bottom, animationTime, waitTime));
    }

    /// <summary>
    /// 切り絵演出 top：上の切り取る割合、bottom：下の切り取る割合、animationTime：演出によりかかる時間(秒数)、waitTime：演出完了後の待ち時間(秒数)
    /// </summary>
    private IEnumerator ExecuteCuttingScreenAnimation(Action callback, float top, float bottom, float animationTime, float waitTime)
    {
        // The component is added only if it is missing, so it is created on demand for each
        // animation.
        LoadCuttingScreenEffect();
        float time = 0.0f;
        while (time < animationTime)
        {
            time = Mathf.Min(time + Time.deltaTime, animationTime);
            // The rate runs from 0 to 1 and reaches exactly 1 on the last step because `time` is
            // clamped.
            float rate = time / animationTime;
            var rowMax = currentMapData.GetLength(0);
            // The top cut grows linearly, while the bottom uses `rate` squared and starts slower:
            // at rate 0.5 the top is at half its target and the bottom at a quarter. The last
            // argument is the map height, tile height × row count × panel scale; for example 64 ×
            // 8 × 1.0 = 512.
            cuttingScreen.SetParam(
                Mathf.Lerp(0f, top, rate),
                Mathf.Lerp(0f, bottom, rate * rate), 
                Screen.height, 
                MapView.GetTileSize().y * rowMax * GameViewController.GetInstance().GetBGPanelScale().y);
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // After the hold, the component is destroyed, so the cut disappears before the callback
        // runs.
        yield return new WaitForSeconds(waitTime);
        GameObject.Destroy(this.cuttingScreen);
        this.cuttingScreen = null;

        if (callback != null)
        {
            callback();
        }
    }

    public void LoadCuttingScreenEffect()
    {
        if (this.cuttingScreen == null)
        {
            // Adds the component to the main camera object only when none is held.
            this.cuttingScreen = GameViewController.GetInstance().GetGameMainCameraObject().AddComponent<CuttingScreen>();
        }
    }

    /// <summary>
    /// 保持情報変更せずのサブタイプオブジェクトの表示状態の切り替え
    /// </summary>
    /// <param name="subType">Sub type.</param>
    /// <param name="active">If set to <c>true</c> active.</param>
    public void SetActiveSubTypeObjectsWithGroup(TileInfo.eSubType subType, int group, bool active)
    {
        int rowMax = currentMapData.GetLength(0);
        int colMax = currentMapData.GetLength(1);
        // The active state is identified by its GameObject name. Only "GameDragLineState" triggers
        // the touch re-enabling below.
        string activeStateName = GetActiveState().gameObject.name;
        bool isMoveState = (activeStateName == "GameDragLineState");

        for (int row = 0; row < rowMax; row++)
        {
            for (int col = 0; col < colMax; col++)
            {
                TileInfo info = currentMapData[row, col];

                // Only tiles marked Roof or Pipe are affected. A `subType` of None matches both,
                // and a group of -1 matches any group.
                if (info.subType == TileInfo.eSubType.Roof || info.subType == TileInfo.eSubType.Pipe)
                {
                    if (info.subType == subType || subType == TileInfo.eSubType.None)
                    {
                        if (info.subTypeGroupID == group || group == -1)
                        {
                            // Monster tiles are reached through their status's floor monster ID.
                            // Only the view is toggled; map data and status stay as they are.
                            if (info.type == TileInfo.eType.Monster && info.objectInfo != null)
                            {
                                // モンスターの表示・非表示切り替え
                                TileEnemyInfo enemyInfo = info.objectInfo as TileEnemyInfo;
                                if (enemyInfo.status != null)
                                {
                                    MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(enemyInfo.status.floorMonsterID);

                                    if (monsterView != null)
                                    {
                                        // With `active` false the monster sprite is hidden but the
                                        // monster still exists in the map data.
                                        monsterView.SetActiveSprite(active);

                                        // 移動時処理はプレイヤーに已然性を確保するためにタッチイベントが切られているため有効に。
                                        if (isMoveState)
                                        {
                                            monsterView.SetActiveTouchEvent(true);
                                        }
                                    }
                                }
                            }
                            else if (info.type == TileInfo.eType.Item || info.type == TileInfo.eType.Treasure ||
                                info.type == TileInfo.eType.Trap)
                            {
                                // マップアイテムの表示・非表示切り替え
                                MapItemView mapItemView =
                                    GameViewController.GetInstance().GetMapView().GetMapItemView(row, col);

                                if (mapItemView != null)
                                {
                                    // Items, treasures and traps share one map item view per tile,
                                    // found by row and column.
                                    mapItemView.SetActive(active);

                                    // 移動時処理はプレイヤーに已然性を確保するためにタッチイベントが切られているため有効に。
                                    if (isMoveState)
                                    {
                                        mapItemView.SetActiveTouchEvent(true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// サブタイプオブジェクトの保持情報削除
    /// 何らかの状態変化で歩行可能になる屋根パイプの削除時に利用
    /// </summary>
    /// <param name="subType">サブタイプ</param>
    /// <param name="group">グループ</param>
    public void RemoveSubTypeTopObjectInfoAndViewWithGroup (TileInfo.eSubType subType, int group, bool animation = false)
    {
        int rowMax = currentMapData.GetLength(0);
        int colMax = currentMapData.GetLength(1);

        // This branch runs when `animation` is false: the top views for the matching subtype and
        // group are removed at once.
        if ( !animation == true ) {
            GameViewController.GetInstance().GetMapView().RemoveSubTypeTopObjectWithGroup(subType, group);
        }
        else
        {
            if ( subType == TileInfo.eSubType.Roof )
            {
                // A roof is hidden first and its view removed 2 seconds later, which leaves room
                // for the hide animation.
                GameViewController.GetInstance().GetMapView().SetActiveSubTypeTopObjectWithGroup(subType, group, false, true);
                float time = 2f;
                StartCoroutine(DelayRemoveSubTypeTopObjectInfoAndViewWithGroup(subType, group, time));
            }
            else if ( subType == TileInfo.eSubType.Pipe )
            {
                // 屋根とは違い、ここではViewの削除・非表示は行わない
                GameViewController.GetInstance().GetMapView().SetActiveSubTypeTopObjectWithGroup(subType, group, false, false);
                // 配置していたモンスターを表示に変更する。
                SetActiveSubTypeObjectsWithGroup(subType, group, true);

                // The objects under the pipes were shown just above, while the tiles still carry
                // the Pipe subtype. That order is needed because
                // `SetActiveSubTypeObjectsWithGroup` filters on Roof and Pipe, and the loop at the
                // end of this method clears that mark. This loop then puts an effect on every tile
                // still marked Pipe, whatever its group.
                for ( int row = 0; row < rowMax; row++ ) {
                    for ( int col = 0; col < colMax; col++ ) {

                        TileInfo info = currentMapData[row, col];

                        // Each effect is a child of the effect panel, placed at the tile's root
                        // position.
                        if ( info.subType == TileInfo.eSubType.Pipe ) {
                            // 該当マスにSFXを表示
                            GameObject newObject = FileUtility.LoadResource(SHOW_TRAP_EFFECT_PREF_NAME) as GameObject;
                            GameObject particleObject = NGUITools.AddChild(GameViewController.GetInstance().GetEffectPanel().gameObject, newObject);
                            particleObject.transform.localPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition( row, col );

                            ParticleSystem[] particleSystems = particleObject.GetComponentsInChildren<ParticleSystem>();
                            if ( particleSystems != null ) {
                                foreach ( ParticleSystem particleSystem in particleSystems ) {
                                    // Each renderer's material is copied before its render queue
                                    // is changed, so the prefab's shared material stays as it was.
                                    // The queue is 3060 + `MAX_CREATE_MONSTER_SEED_LENGTH` × row,
                                    // which puts lower rows later; with a constant of 10, row 3
                                    // gets 3090.
                                    Material newMaterial = new Material( particleSystem.GetComponent<Renderer>().material );
                                    newMaterial.renderQueue = 3060 + MAX_CREATE_MONSTER_SEED_LENGTH * row;
                                    particleSystem.GetComponent<Renderer>().material = newMaterial;
                                    particleSystem.Play();
                                }
                            }

                            // Each spawned effect object is passed to the `DelayRemoveTrapEffect`
                            // coroutine.
                            StartCoroutine(DelayRemoveTrapEffect(particleObject));
                        }
                    }
                }

                {
                    // For pipes, view removal waits only 0.01 s.
                    float time = 0.01f;
                    StartCoroutine(DelayRemoveSubTypeTopObjectInfoAndViewWithGroup(subType, group, time));
                }
            }
        }

        // The map data is updated in every branch, right away, even when the view removal is
        // delayed. The filter is the same as in `SetActiveSubTypeObjectsWithGroup`.
        for (int row = 0; row < rowMax; row++)
        {
            for (int col = 0; col < colMax; col++)
            {
                TileInfo info = currentMapData[row, col];

                // For matching pipe tiles, walls are opened on every side that has a neighbour,
                // and the neighbour's facing side is opened too. Map edges are skipped: a pipe in
                // row 0 keeps its top wall. Roof tiles only lose their subtype; their walls are
                // left alone.
                if ( info.subType == TileInfo.eSubType.Roof || info.subType == TileInfo.eSubType.Pipe ) {
                    if ( info.subType == subType || subType == TileInfo.eSubType.None ) {
                        if ( info.subTypeGroupID == group || group == -1 ) {
                            // メモリリークはしないがパイプは解除が走り終わってから周囲情報を消してあげる
                            if ( info.subType == TileInfo.eSubType.Pipe ) {
                                // Up
                                if ( row > 0 ) {
                                    // Both sides of a shared edge are set to Pass so movement is
                                    // open from either direction.
                                    info.top = TileInfo.eWall.Pass;
                                    if ( row-1 >= 0 ) {
                                        currentMapData[row-1, col].bottom = TileInfo.eWall.Pass;
                                    }
                                }
                                // Down
                                if ( row < rowMax - 1 ) {
                                    info.bottom = TileInfo.eWall.Pass;
                                    if ( row+1 <= rowMax - 1 ) {
                                        currentMapData[row+1, col].top = TileInfo.eWall.Pass;
                                    }
                                }
                                // Left
                                if ( col > 0 ) {
                                    info.left  = TileInfo.eWall.Pass;
                                    if ( col-1 >= 0 ) {
                                        currentMapData[row, col-1].right = TileInfo.eWall.Pass;
                                    }
                                }
                                // Right
                                if ( col < colMax - 1 ) {
                                    info.right = TileInfo.eWall.Pass;
                                    if ( col+1 <= colMax - 1 ) {
                                        currentMapData[row, col+1].left = TileInfo.eWall.Pass;
                                    }
                                }
                            }
                            
                            // Resetting the subtype to None and the group to 0 makes later subtype
                            // calls skip this tile.
                            info.subType = TileInfo.eSubType.None;
                            info.subTypeGroupID = 0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The delayed removal works from the subtype and group arguments, not from tile data, so the
    /// earlier data reset does not affect it.
    /// </summary>
    private IEnumerator DelayRemoveSubTypeTopObjectInfoAndViewWithGroup (TileInfo.eSubType subType, int group, float delay) {
        yield return new WaitForSeconds(delay);
        GameViewController.GetInstance().GetMapView().RemoveSubTypeTopObjectWithGroup(subType, group);
    }

    /// <summary>
    /// 保持情報変更せずのサブタイプオブジェクトの表示状態の切り替え
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    public void SetActiveSubTypeObjects(bool active)
    {
        // None and -1 are the wildcards, so every roof and pipe object in the map is toggled.
        SetActiveSubTypeObjectsWithGroup(TileInfo.eSubType.None, -1, active);
    }

    /// <summary>
    /// おばけ商人が売りに来た際に開始できる時間はカウントの開始時
    /// </summary>
    /// <returns>The enable shop.</returns>
    public bool IsEnableShop()
    {
        // The shop can open only if a merchant exists, its idle animation is `Idle`, and
        // `_timeCount` still equals the floor's default, meaning no time has been used on this
        // floor.
        GameEnemyStatus merchantStatus = GetMerchantStatus();
        if (merchantStatus != null)
        {
            MonsterView merchantView = GameViewController.GetInstance().GetMapView().GetMonsterView(merchantStatus.floorMonsterID);

            if (merchantView.GetIdleAnimation() == MonsterView.eAnim.Idle && this._timeCount == this._floorDefaultTimeCount)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary> マップ上にいるおばけ商人のステータスを取得 </summary>
    public GameEnemyStatus GetMerchantStatus()
    {
        // Scans the current monsters and returns the first whose `monsterID` is
        // "Monster_Merchant". It returns null when the array is null, empty or has no merchant.
        GameEnemyStatus[] currentMonsterStatusArray = GetCurrentMonsterStatusArray();

        if (currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0)
        {
            GameEnemyStatus merchantStatus;
            for (int i = 0; i < currentMonsterStatusArray.Length; i++)
            {
                merchantStatus = currentMonsterStatusArray[i];
                if (merchantStatus.monsterID == "Monster_Merchant")
                {
                    return merchantStatus;
                }
            }
        }
        return null;
    }

    /// <summary> おばけ商人がいるかどうかのチェック </summary>
    public bool IsExistMerchant()
    {
        // `true` whenever `GetMerchantStatus` finds a merchant.
        return GetMerchantStatus() != null;
    }

    /// <summary>
    /// 全部の宝箱の中身を表示
    /// </summary>
    public void ShowAllTreasureContents()
    {
        // Contents are shown only on treasure tiles with a `TileTreasureInfo` whose contents type
        // is not Unknown. Those views are shown whether or not they are active.
        int rowMax = currentMapData.GetLength(0);
        int colMax = currentMapData.GetLength(1);

        for (int row = 0; row < rowMax; row++)
        {
            for (int col = 0; col < colMax; col++)
            {
                TileInfo tileInfo = currentMapData[row, col];

                // 宝箱の場合
                if (tileInfo.type == TileInfo.eType.Treasure)
                {
                    // `as` yields null for other object types, and those tiles are skipped.
                    TileTreasureInfo treasureInfo = tileInfo.objectInfo as TileTreasureInfo;

                    if (treasureInfo != null)
                    {
                        // ミミックでない場合
                        if (treasureInfo.contentsType != TileTreasureInfo.eContentsType.Unknown)
                        {
                            MapItemView mapItemView = GameViewController.GetInstance().GetMapView().GetMapItemView(row, col);

                            // A tile can have no view, for example after its item was removed, so
                            // the view is null-checked.
                            if (mapItemView != null)
                            {
                                mapItemView.ShowTreasureContents();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 全部の宝箱の中身を非表示
    /// </summary>
    public void HideAllTreasureContents()
    {
        int rowMax = currentMapData.GetLength(0);
        int colMax = currentMapData.GetLength(1);

        for (int row = 0; row < rowMax; row++)
        {
            for (int col = 0; col < colMax; col++)
            {
                TileInfo tileInfo = currentMapData[row, col];

                // 宝箱の場合
                if (tileInfo.type == TileInfo.eType.Treasure)
                {
                    TileTreasureInfo treasureInfo = tileInfo.objectInfo as TileTreasureInfo;

                    if (treasureInfo != null)
                    {
                        // ミミックでない場合
                        if (treasureInfo.contentsType != TileTreasureInfo.eContentsType.Unknown)
                        {
                            MapItemView mapItemView = GameViewController.GetInstance().GetMapView().GetMapItemView(row, col);

                            // Unlike the show pass, contents are hidden only on views that are
                            // currently active.
                            if (mapItemView != null && mapItemView.GetActive())
                            {
                                mapItemView.HideTreasureContents();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// お宝内容物見たい場合
    /// </summary>
    public void CheckPurchaseContents(Action callback = null)
    {
        DRAudioManager.GetInstance().PlaySE("system_button_possitive");

        // The flag stays true until one of the three endings below resets it: bought, too little
        // gold, or cancelled.
        isCheckPurchaseContents = true;
        int purchaseAmount = 0;

        int rowMax = currentMapData.GetLength(0);
        int colMax = currentMapData.GetLength(1);

        for (int row = 0; row < rowMax; row++)
        {
            for (int col = 0; col < colMax; col++)
            {
                TileInfo tileInfo = currentMapData[row, col];

                // 宝箱の場合
                if (tileInfo.type == TileInfo.eType.Treasure)
                {
                    TileTreasureInfo treasureInfo = tileInfo.objectInfo as TileTreasureInfo;

                    if (treasureInfo != null)
                    {
                        // ミミックでない場合
                        if (treasureInfo.contentsType != TileTreasureInfo.eContentsType.Unknown)
                        {
                            // The price sums the contents value of every known-content treasure.
                            // It is later doubled, so treasures worth 30 and 50 cost 160. With no
                            // such treasures the price is 0 and buying always succeeds.
                            purchaseAmount += treasureInfo.contentsValue;
                        }
                    }
                }
            }
        }

        // 見たい中身の合計額の２倍かかる
        purchaseAmount = (int)(purchaseAmount * 2.0f);

        // The computed price is put into the localized confirmation text.
        string message = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_CheckPurchaseContents_001"), purchaseAmount);

        // 本当に買う？
        DialogController.GetInstance().ShowCommonSelectWindow(GameViewController.GetInstance().GetUiPopupPanel(), message, "bottom", -100, true,
        () =>
        {
            // On confirm, the selection window closes before the gold check.
            DialogController.GetInstance().HideCommonWindow();

            // 買える状態か
            if (player.gold >= purchaseAmount)
            {
                // The old and new totals are taken before gold is subtracted, for an animation of
                // 0.25 s. Gold can reach exactly 0 but never goes below it here.
                int gold = player.gold;
                int updateGold = player.gold - purchaseAmount;
                float duration = 0.25f;
                player.gold -= purchaseAmount;
                PlayUpdateGoldAnimation(gold, updateGold, duration);
                DRAudioManager.GetInstance().PlaySE("event_sell_item");

                // 購入完了
                string[] textArray = { LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_CheckPurchaseContents_002") };
                // After the purchase dialog, the merchant is looked up again and, if still
                // present, plays its vanish effect and is removed. Then the flag resets and the
                // callback runs.
                GameViewController.GetInstance().ShowDialogWindow(textArray, "bottom", () =>
                {
                    GameEnemyStatus merchantStatus = GetMerchantStatus();
                    if (merchantStatus != null)
                    {
                        GameSkillFunctions.GetInstance().PlaySingleTargetEffect(merchantStatus.floorMonsterID, "Effect_Buybuy", "Vanish");
                        GameSkillFunctions.GetInstance().RemoveMonster(merchantStatus.floorMonsterID);
                    }

                    isCheckPurchaseContents = false;

                    if (callback != null)
                    {
                        callback();
                    }
                });
            }
            else
            {
                // Not enough gold: nothing is charged, the merchant stays, and the negative sound
                // plays once the dialog is closed.
                DRAudioManager.GetInstance().PlaySE("system_button_possitive");

                // お金が足りません
                string[] textArray = { LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_CheckPurchaseContents_003") };
                // The callback runs only after the dialog has been dismissed.
                GameViewController.GetInstance().ShowDialogWindow(textArray, "bottom", () =>
                {
					DRAudioManager.GetInstance().PlaySE("system_button_negative");

                    isCheckPurchaseContents = false;

                    if (callback != null)
                    {
                        callback();
                    }
                });
            }
        },
        () =>
        {
			// On cancel, the callback runs before the selection window is hidden, the reverse of
			// the confirm path.
			DRAudioManager.GetInstance().PlaySE("system_button_negative");

            isCheckPurchaseContents = false;

            if (callback != null)
            {
                callback();
            }

            // Closes the selection window after the callback has already run.
            DialogController.GetInstance().HideCommonWindow();
        });
    }

    /// <summary>
    /// 冒険前準備ガイド
    /// </summary>
    public void ShowGuideRequestPreparationLine(System.Action callback = null, int textRowIndex = 1)
    {
        // At most one guide is shown per call, because each match returns right away.
        bool isActiveGuide = false;

        // 【チュートリアルガイド】
        if (!player.ContainsGuideID("Guide00"))
        {
            string currentDungeonID = PlayerParamsManager.GetInstance().dungeonID;

            // Guide00 shows only on floor 1 of Dungeon_101 and only if the player has not seen it.
            // The callback goes to `ShowDungeonGuide` instead of being called here.
            if ((currentDungeonID == "Dungeon_101" && player.floor == 1))
            {
                isActiveGuide = true;

                // The guide, the inventory pointer and the text window are shown together. Text
                // window offset -30.
                ShowDungeonGuide("Guide00", "Guide00", callback);
                ShowItemInventoryGuide(null, "Guide_Item0");
                ShowDungeonGuideWindow("Game_DungeonGuideText_001", -30, true);
                return;
            }
        }

        // 【チュートリアルガイド】
        if (!player.ContainsGuideID("Guide06"))
        {
            // Same pattern as Guide00, for floor 1 of Dungeon_103.
            string currentDungeonID = PlayerParamsManager.GetInstance().dungeonID;

            if ((currentDungeonID == "Dungeon_103" && player.floor == 1))
            {
                isActiveGuide = true;

                ShowDungeonGuide("Guide06", "Guide06", callback);
                ShowItemInventoryGuide(null, "Guide_Item0");
                ShowDungeonGuideWindow("Game_DungeonGuideText_001", -30, true);
                return;
            }
        }

        // 該当ガイドがない場合は何もせずスルー
        if (!isActiveGuide)
        {
            // Reaching this point means no guide was shown, so the callback runs immediately.
            if (callback != null)
            {
                callback();
            }
        }
    }
    private void ShowNextGuideRequestPreparationLine(System.Action callback, int textRowIndex)
    {
        // Calls the main method again with the next text row index.
        this.ShowGuideRequestPreparationLine(callback, textRowIndex + 1);
    }

    /// <summary>
    /// 「回復魔法」を使ってください。
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void ShowGuideRequestChargePlayer(System.Action callback)
    {
        bool isActiveGuide = false;

        // 【チュートリアルガイド】
        // ダンジョン突入早々に回復魔法を使う必要が出る場合の勢いで学んでもらう
        if (!player.ContainsGuideID("Guide01"))
        {
            string currentDungeonID = PlayerParamsManager.GetInstance().dungeonID;
            Vector2 currentIndex = player.status.GetCurrentIndex();    // Data用

            // The trigger is a specific tile, given as x and y from `GetCurrentIndex`: (2, 4) on
            // floor 1 of Dungeon_104 or (2, 0) on floor 1 of Dungeon_BitSummit. The player must
            // also hold PotionP and be below max HP.
            if ((currentDungeonID == "Dungeon_104" && player.floor == 1 && currentIndex.x == 2 && currentIndex.y == 4)
                || (currentDungeonID == "Dungeon_BitSummit" && player.floor == 1 && currentIndex.x == 2 && currentIndex.y == 0))
            {
                if (player.ContainsItem("PotionP") && player.status.currentHP < player.status.GetCurrentMaxHP())
                {
                    // If PotionP is not in the floor item history, the guide is shown with the
                    // callback passed on.
                    if (player.ContainsFloorItemHistoryList("PotionP") == false)
                    {
                        isActiveGuide = true;

                        ShowDungeonGuide("Guide01", "Guide01", callback, UIButtonMessage.Trigger.OnClick, 2.0f);
                        ShowItemInventoryGuide("PotionP", "Guide_Item0");

                        ShowDungeonGuideWindow("Game_DungeonGuideText_002", -160, true);
                    }
                    else
                    {
                        // PotionP is already in the floor item history, so Guide01 is recorded as
                        // seen without being shown and the callback runs below.
                        player.UpdateGuideHistoryList("Guide01");
                    }
                }
            }
        }

        if (!isActiveGuide)
        {
            if (callback != null)
            {
                callback();
            }
        }
    }

	/// <summary>
	/// 「リバレス」を使ってください。
	/// </summary>
	/// <param name="startCallback">Start callback.</param>
	/// <param name="completeCallback">Complete callback.</param>
	public void ShowGuideRequestStartCountdown(System.Action startCallback, System.Action completeCallback = null)
	{
		// Guide02 needs floor 3 of Dungeon_104, ScrollT in the inventory and no ScrollT in the
		// floor item history.
		bool isActiveGuide = false;

        if (!player.ContainsGuideID("Guide02"))
        {
            string currentDungeonID = PlayerParamsManager.GetInstance().dungeonID;
            if (currentDungeonID == "Dungeon_104" && player.floor == 3)
            {
                if (player.ContainsItem("ScrollT") == true)
                {
                    if (player.ContainsFloorItemHistoryList("ScrollT") == false)
                    {
                        if (startCallback != null)
                        {
                            // `startCallback` runs only when the guide is about to be shown,
                            // before it appears.
                            startCallback();
                        }

                        isActiveGuide = true;

                        // `completeCallback` goes to the guide instead of running here.
                        ShowDungeonGuide("Guide02", "Guide03", completeCallback, UIButtonMessage.Trigger.OnClick, 2.0f);
                        ShowItemInventoryGuide("ScrollT", "Guide_Item0");

                        ShowDungeonGuideWindow("Game_DungeonGuideText_003", -160, true);
                    }
                    else
                    {
                        // Marks Guide02 as seen without showing it, as with Guide01.
                        player.UpdateGuideHistoryList("Guide02");
                    }
                }
            }
        }

		if (!isActiveGuide)
		{
			// When no guide appears, only `completeCallback` runs; `startCallback` is skipped.
			if (completeCallback != null)
			{
				completeCallback();
			}
		}
	}

    /// <summary>
    /// タイム関連の解説
    /// </summary>
    public void ShowGuideRequestUpdateCountdown(System.Action startCallback = null, System.Action completeCallback = null)
    {
        bool isActiveGuide = false;

        if (!player.ContainsGuideID("Guide_UpdateTime01"))
        {
            // The first time guide fires when 0 < `timeCount` ≤ 10. The second needs `timeCount` ≤
            // 0, so for a given `timeCount` the two ranges never overlap.
            if (timeCount <= 10f && timeCount > 0f)
            {
                if (startCallback != null)
                {
                    startCallback();
                }

                isActiveGuide = true;

                ShowDungeonGuide("Guide_UpdateTime01", "Guide03", completeCallback, UIButtonMessage.Trigger.OnPress, -1.0f, 3.0f);
                ShowItemInventoryGuide(null, "Guide_Item0");
                // "EXIT" is used on the last floor or beyond and "GOAL" otherwise. On floor 3 of 3
                // the text says EXIT.
                string done = (player.GetCurrentFloor() >= GetCurrentFloorMax()) ? "EXIT" : "GOAL";
                string str = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_004"), done);
                ShowDungeonGuideWindow(str, -30, false);

                // オープニングミニメッセージを消す
                DialogController.GetInstance().HideAllSmallMessageWindow();
            }
        }

        if (!player.ContainsGuideID("Guide_UpdateTime02"))
        {
            // Time has run out; this branch uses the Guide_UpdateTime02 text with the same EXIT or
            // GOAL choice.
            if (timeCount <= 0f)
            {
                if (startCallback != null)
                {
                    startCallback();
                }

                isActiveGuide = true;

                ShowDungeonGuide("Guide_UpdateTime02", "Guide03", completeCallback, UIButtonMessage.Trigger.OnPress, -1.0f, 3.0f);
                ShowItemInventoryGuide(null, "Guide_Item0");
				string done = (player.GetCurrentFloor() >= GetCurrentFloorMax()) ? "EXIT" : "GOAL";
				string str = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_005"), done);
                ShowDungeonGuideWindow(str, -30, false);
                
                // オープニングミニメッセージを消す
                DialogController.GetInstance().HideAllSmallMessageWindow();
            }
        }

        // `completeCallback` runs here only when neither time guide was shown.
        if (!isActiveGuide)
        {
            if (completeCallback != null)
            {
                completeCallback();
            }
        }
    }

    /// <summary>
    /// 初めてのフェーズ変化ガイド
    /// </summary>
    public void ShowGuideRequestFirstPhaseChange(System.Action callback, PhaseChangeMasterData phaseData)
    {
        // Null phase data means there is nothing to explain, so the callback runs and the method
        // returns.
        if (phaseData == null)
        {
            if (callback != null)
            {
                callback();
            }

            return;
        }

        bool isActiveGuide = false;

        //フェーズ状態のガイド
        string guideID = string.Format("Guide_{0}", phaseData.phaseChange.ToString());

        // The guide ID is "Guide_" plus the phase change enum name, for example "Guide_Iron". It
        // shows only if not seen before and if a first-time description exists.
        if (!player.ContainsGuideID(guideID) && !String.IsNullOrEmpty(phaseData.firstDescription))
        {
            isActiveGuide = true;

            // The description text from the master data is shown directly, not looked up as a
            // localization key.
            ShowDungeonGuide(guideID, "Guide03", callback, UIButtonMessage.Trigger.OnClick, 0f, 0f, true);
            ShowItemInventoryGuide(null, "Guide_Item0");
            ShowDungeonGuideWindow(phaseData.firstDescription, -30, false);

            // ガイドコライダーを切っておく
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetInventoryGuideView()
                .SetEnabledGuideCollider(false);
        }

        // No guide shown means the callback runs immediately.
        if (!isActiveGuide)
        {
            if (callback != null)
            {
                callback();
            }
        }
    }
}
