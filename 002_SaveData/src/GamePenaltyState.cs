/*
 * Runs the penalty phase as a state. It closes the goal door when no drag path is set, places
 * penalty views on the tiles GameState lists, plays their change and attack animations, and takes
 * HP from the player for the attacks. Control passes through a chain of view callbacks and
 * coroutines: EvStateEnter, AddPenalty, the change and attack animations, AddPenaltyDamage, and
 * finally ChangeNextState. ChangeNextState picks game over, continue, floor clear, charging or
 * line drawing. Before each hit a reserved inventory item use is resolved. _isUsingItem and
 * _isCancelPenalty are shared between these steps and the callbacks this state registers on
 * GameState, which EvStateExit removes again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePenaltyState : StateMachine {

    // =============================================
    // variable
    // =============================================

    /// <summary> 使用アイテムフラグ </summary>
    private bool                _isUsingItem = false;
    /// <summary> ペナルティキャンセルフラグ </summary>
    private bool                _isCancelPenalty = false;

    /// <summary> 追加ペナルティの間隔 </summary>
    [SerializeField]
    private float               addPenaltyInterval = 1.0f;
    /// <summary> タイル変化の間隔 </summary>
    [SerializeField]
    private float               changeNextInterval = 0.7f;

    // =============================================
    // callback
    // =============================================

    // ===========================================================================
    /// <summary>
    /// 状態開始
    /// </summary>
    //----------------------------------------------------------------------------
    protected override void EvStateEnter()
    {
        // パラメータの追加・削除を保存する
        PlayerParamsManager.GetInstance().SetUseUserItemsBackUp(true);

        // Under Iron the player's pose is left alone; otherwise it returns to Idle for the penalty
        // sequence.
        if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron) == false)
        {
            GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Idle);
        }

        // The star view may be absent, so it is disabled only when present.
        if (GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView() != null)
        {
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().SetEnabledStar(false);
        }

        // A confirmed use-item dialog during the penalty uses the reserved item with a null
        // callback, so it never advances the penalty chain itself.
        GameState.GetInstance().showUseItemDialogCallback = delegate( bool isSelect ) {
            if (isSelect)
            {
                StartCoroutine( ExecuteUseRequestInventoryItem(null) );
            }
        };

        DRAudioManager.GetInstance().StopLoopSE();

        // Lets a monster dying on the end point cancel the penalty. Both flags are reset so a
        // previous run of this state leaves nothing behind.
        GameState.GetInstance().deadEndPointMonsterCallback = OnDeadEndPointMonster;
        _isUsingItem = false;
        _isCancelPenalty = false;

        // With a drag path already set, the door step is skipped and the penalty starts at once.
        // Without one, the goal door closes first and AddPenalty runs from its callback.
        if (GameState.GetInstance().GetCurrentDragIndexArray() != null)
        {
            AddPenalty();
        }
        else
        {
            CloseGoal();
        }
    }

    // ===========================================================================
    /// <summary>
    /// 状態終了
    /// </summary>
    //----------------------------------------------------------------------------
    protected override void EvStateExit()
    {
        // Both callbacks are cleared so nothing reaches this state after it has been left.
        GameState.GetInstance().showUseItemDialogCallback = null;
        GameState.GetInstance().deadEndPointMonsterCallback = null;

        // パラメータの追加・削除を元に戻す
        PlayerParamsManager.GetInstance().SetUseUserItemsBackUp(false);
    }

    // ===========================================================================
    /// <summary>
    /// ゴールのドアを閉める
    /// </summary>
    //----------------------------------------------------------------------------
    private void CloseGoal()
    {
        // When the door is inactive, OnFinishCloseDoor is called directly, so the sound and
        // AddPenalty happen on both paths.
        if (GameViewController.GetInstance().GetMapView().IsActiveGoalDoor() == true)
        {
            GameViewController.GetInstance().GetMapView().GetGoalDoorView().PlayAnimation(DoorView.eAnim.Closing, OnFinishCloseDoor);
        }
        else
        {
            OnFinishCloseDoor();
        }
    }

    // ===========================================================================
    /// <summary>
    /// ゴールのドアを閉める終了
    /// </summary>
    //----------------------------------------------------------------------------
    private void OnFinishCloseDoor()
    {
        // After Closing ends the door is set to its Close animation; the sound plays even when no
        // door is active.
        if (GameViewController.GetInstance().GetMapView().IsActiveGoalDoor() == true)
        {
            GameViewController.GetInstance().GetMapView().GetGoalDoorView().PlayAnimation(DoorView.eAnim.Close, null);
        }
        
        DRAudioManager.GetInstance().PlaySE("dungeon_doorclose");

        AddPenalty();
    }

    // ===========================================================================
    /// <summary>
    /// ペナルティを追加
    /// </summary>
    ///---------------------------------------------------------------------------
    private void AddPenalty()
    {
        // Indices are stored as (x = column, y = row), and GetTileRootPosition takes the row
        // first, so y and x swap in the call. For example, index (3, 1) becomes
        // GetTileRootPosition(1, 3). Positions keep the order of the index array.
        Vector2[] penaltyTileIndexArray = GameState.GetInstance().GetPenaltyTileIndexArray();
        Vector2[] positionArray = new Vector2[penaltyTileIndexArray.Length];
        for (int i = 0; i < penaltyTileIndexArray.Length; i++) { Vector2 indexArrayContent = penaltyTileIndexArray[i];
            positionArray[i] = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)indexArrayContent.y, (int)indexArrayContent.x);
        }

        // アイテム非表示
        GameState.GetInstance().HideAllFloorItem();

        // The floor items hidden just above are shown again only on ChangeNextState's no-path,
        // player-alive branch. Once the views are placed, OnFinishAddPenalty starts the change
        // animation.
        GameViewController.GetInstance().AddPenaltyViewWithArray(positionArray, OnFinishAddPenalty, GameState.GetInstance().penaltyPrefName);
    }

    // ===========================================================================
    /// <summary>
    /// ペナルティの追加の終了
    /// </summary>
    ///---------------------------------------------------------------------------
    private void OnFinishAddPenalty()
    {
        // ペナルティ変化
        PlayPenaltyChange();
    }

    // ===========================================================================
    /// <summary>
    /// ペナルティの変化を再生
    /// </summary>
    //----------------------------------------------------------------------------
    private void PlayPenaltyChange()
    {
        // OnFinishPlayPenaltyChange is the completion callback and starts the attack coroutine.
        GameViewController.GetInstance().PlayAllPenaltyChangeAnimation(OnFinishPlayPenaltyChange);
    }

    // ===========================================================================
    /// <summary>
    /// ペナルティの変化の終了
    /// </summary>
    //----------------------------------------------------------------------------
    private void OnFinishPlayPenaltyChange ()
    {
        // 属性攻撃
        StartCoroutine( PlayPenaltyAttackAnimation() );
    }

    // ===========================================================================
    /// <summary>
    /// 属性攻撃の再生
    /// </summary>
    //----------------------------------------------------------------------------
    private IEnumerator PlayPenaltyAttackAnimation()
    {
        // Pause between the change animation and the attacks, set by addPenaltyInterval in the
        // inspector.
        yield return new WaitForSeconds( addPenaltyInterval );

        var playerPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
        // OnFinishAllPenaltyAttack differs from OnFinishPenaltyAttack only by handing
        // OnFinishedAddPenaltyDamage to AddPenaltyDamage. That callback is what starts
        // ChangeNextState, while the other handler applies damage without advancing the state.
        GameViewController.GetInstance().PlayAllPenaltyAttackAnimation( playerPosition, OnFinishPenaltyAttack, OnFinishAllPenaltyAttack, OnFinishedAddPenaltyDamage , 0);
    }

    // ===========================================================================
    /// <summary>
    /// ペナルティの属性攻撃の終了
    /// </summary>
    //----------------------------------------------------------------------------
    private void OnFinishPenaltyAttack()
    {
        AddPenaltyDamage();
    }

    // ===========================================================================
    /// <summary>
    /// 全てのペナルティの属性攻撃の終了
    /// </summary>
    //----------------------------------------------------------------------------
    private void OnFinishAllPenaltyAttack ()
    {
        AddPenaltyDamage(OnFinishedAddPenaltyDamage);
    }

    // ===========================================================================
    /// <summary>
    /// ペナルティの追加
    /// </summary>
    //----------------------------------------------------------------------------
    private void AddPenaltyDamage (System.Action callback = null)
    {
        // For each hit, the method waits until the item description is hidden, resolves any
        // reserved inventory item, and then applies damage. A non-null callback marks the final
        // hit, which also stops further penalty requests.
        var playerStatus = GameState.GetInstance().GetPlayer().status;
        GameState.GetInstance().WaitHideItemDescription( delegate {
            StartCoroutine( ExecuteUseRequestInventoryItem( delegate {

                // After OnDeadEndPointMonster sets the cancel flag, damage is skipped, but the
                // callback still runs so the state can move on.
                if(_isCancelPenalty == false)
                {
                    var beforePlayerHP = playerStatus.currentHP;
                    var penaltyDamage = GameState.GetInstance().penaltyDamage;
                    // Damage is applied as a negative HP change.
                    playerStatus.UpdateCurrentHP(-penaltyDamage);

                    // ダメージ要因記録
                    playerStatus.damageInfo.opponent = "ClearPenaltyDamage";

                    // 現在のチャレンジミッション達成状況を更新
                    GameState.GetInstance().UpdateChallengeMissionResultWhenPenaltyDamage();

                    // 一度だけ食らう系状態異常は解除する
                    if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Metamorphosis) == true)
                    {
                        // Per hit, only the first matching one-time status is removed, in the
                        // order Metamorphosis, Ice, Prison, Ghost, Small, Reversal. A player with
                        // both Ice and Ghost loses Ice now and Ghost on a later hit.
                        GameState.GetInstance().RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Metamorphosis);
                    }
                    else if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Ice) == true)
                    {
                        GameState.GetInstance().RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Ice);
                    }
                    else if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Prison) == true)
                    {
                        GameState.GetInstance().RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Prison);
                    }
                    else if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Ghost) == true)
                    {
                        GameState.GetInstance().RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Ghost);
                    }
                    else if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Small) == true)
                    {
                        GameState.GetInstance().RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Small);
                    }
                    else if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Reversal) == true)
                    {
                        GameState.GetInstance().RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Reversal);
                    }

                    var playerPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
                    // Under Iron the popup shows 0 and no HP bar or damage animation plays, so the
                    // callback is called directly instead of being handed to the animation.
                    if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron) == false)
                    {
                        GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(penaltyDamage, playerPosition);

                        // The bar's target is clamped at 0: 30 HP before with 50 damage gives 0,
                        // not -20.
                        int afterPlayerHP = (int)Mathf.Max(beforePlayerHP - penaltyDamage, 0.0f);
                        GameViewController.GetInstance().GetPlayerView().UpdateHPInfo(beforePlayerHP, afterPlayerHP, false);
                        // The callback goes to the damage animation, so on the final hit the state
                        // advances only through this call.
                        GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.PenaltyDamage, callback, false);
                    }
                    else
                    {
                        GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(0, playerPosition);

                        if (callback != null)
                        {
                            callback();
                        }
                    }

                    GameState.GetInstance().UpdateStatusUIWindow();

                    DRAudioManager.GetInstance().PlaySE("dungeon_wisp");
                }
                else
                {
                    Debug.LogWarning ("GamePenaltyState AddPenaltyDamage _isCancelPenalty (callback != null):" + (callback != null));
                    if(callback != null)
                    {
                        callback();
                    }
                }

                // Runs on death or on the final hit. It drops the use-item dialog callback and
                // stops penalty requests; on death it also cancels the reserved item and disables
                // the inventory buttons.
                if (playerStatus.IsDead() == true || callback != null)
                {
                    GameState.GetInstance().showUseItemDialogCallback = null;

                    if (playerStatus.IsDead() == true)
                    {
                        GameState.GetInstance().CancelUseInventoryItem();

                        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);
                    }

                    GameViewController.GetInstance().StopPenaltyRequest();
                }

            } ) );
        });
    }

    // ===========================================================================
    /// <summary>
    /// ペナルティの追加の終了
    /// </summary>
    //----------------------------------------------------------------------------
    private void OnFinishedAddPenaltyDamage()
    {
        // Reached through the callbacks handed to the attack animation and to AddPenaltyDamage;
        // the actual transition happens after the delays in ChangeNextState.
        StartCoroutine( ChangeNextState() );
    }

    // ===========================================================================
    /// <summary>
    /// 敵が死亡する目標地点にいた場合のコールバック
    /// </summary>
    //----------------------------------------------------------------------------
    public void OnDeadEndPointMonster()
    {
        // Every later AddPenaltyDamage then skips the HP loss, and further penalty requests are
        // stopped.
        _isCancelPenalty = true;

        GameViewController.GetInstance().StopPenaltyRequest();
    }

    // ===========================================================================
    /// <summary>
    /// アイテム使用のリクエストの実行
    /// </summary>
    //----------------------------------------------------------------------------
    private IEnumerator ExecuteUseRequestInventoryItem(System.Action callback)
    {
        // Polls about once per frame until no item description is shown and no skill is active, so
        // item use never overlaps them.
        while (GameState.GetInstance().isShowItemDescription == true || GameSkillFunctions.GetInstance().IsActiveSkill() == true)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        ItemContentView contentView = GameState.GetInstance().GetLastRequestInventoryItem();
        // The active-skill test is repeated because a skill could start between the loop and here.
        // Without a reserved, usable item, the callback runs at once.
        if (contentView != null && GameState.GetInstance().IsEnabledUseReservedItem(false) == true && GameSkillFunctions.GetInstance().IsActiveSkill() == false)
        {
            // Set before UseItem and cleared only after OnFinishUseSkill's chained requests
            // finish; ChangeNextState waits on this flag.
            _isUsingItem = true;
            GameState.GetInstance().UseItem(contentView,
                delegate(ItemContentView resultView)
                {
                    // The flags on the returned item view decide the delay and whether the item is
                    // removed as broken.
                    StartCoroutine( OnFinishUseSkill(callback, resultView.callbackInfo.isUse, 
                        resultView.callbackInfo.isBroken, resultView.callbackInfo.animation, resultView.callbackInfo.failedUseItem));
                }, false, false);
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
        }
    }

    // ===========================================================================
    /// <summary>
    /// アイテムの使用の終了
    /// </summary>
    //----------------------------------------------------------------------------
    private IEnumerator OnFinishUseSkill(System.Action callback, bool isUse, bool isBroken, bool animation, bool failedUseItem)
    {
        if (animation == true)
        {
            // Waits 0.8 s only when the item played an animation.
            const float delay = 0.8f;
            yield return new WaitForSeconds(delay);
        }

        GameState.GetInstance().RemoveLastRequestInventoryItem(isBroken);

        // Stacked item wins are resolved first, then counterattacking monster skills; only after
        // both does the flag clear and the callback run.
        GameState.GetInstance().WinningStackItemRequest(delegate {

            GameState.GetInstance().OnCounterMonsterSkillRequest(delegate {

                _isUsingItem = false;

                if(callback != null)
                {
                    callback();
                }
            });
        });
    }

    // ===========================================================================
    /// <summary>
    /// 次の状態に遷移
    /// </summary>
    //----------------------------------------------------------------------------
    private IEnumerator ChangeNextState()
    {
        // Waits changeNextInterval, then keeps waiting while a dialog is open or an item is in
        // use, so the state never changes under them.
        yield return new WaitForSeconds(changeNextInterval);

        while (DialogController.GetInstance().dialogUI.IsShowWindow() == true || 
            _isUsingItem == true)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Inventory buttons are disabled here and re-enabled only on the charging branch below.
        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);

        GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
        if (GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
        {
            // このタイミングでダメージを受けていた時は、先にGameOverへ行く
            // GameContinueStateを挟むと、コンティニュー復活の顔でゲームが再開してしまう為
            ChangeState("GameGameOverState");
        }
        else
        if (playerStatus.IsDead() == true)
        {
            // チャレンジミッション結果を再確認
            GameState.GetInstance().UpdateChallengeMissionResult();
            // The mission result is recomputed after death, and a failure found now also skips
            // continue.
            if (GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
            {
                ChangeState("GameGameOverState");
                yield break;
            }

            // コンティニュー出来るかチェック
            // =============================================
            if (GameState.GetInstance().GetCurrentDragIndexArray() != null) {
                // Chooses where revival resumes. At or past the last path column the player
                // revives into floor clear; with path length 5 and column 4, 4 <= 4 holds. Earlier
                // columns revive into charging.
                if (GameState.GetInstance().GetCurrentDragIndexArray().Length - 1 <= GameState.GetInstance().currentPlayerDragColum) // ゴール条件
                {
                    GameState.GetInstance().resurrectStateName    = "GameFloorClearState";
                    GameState.GetInstance().resurrectSubStateName = null;
                }
                else
                {
                    GameState.GetInstance().resurrectStateName    = "GameChargePlayerState";
                }
            }
            else {

                // Without a path, the timer is refilled and revival returns to line drawing.
                GameState.GetInstance().timeCount = GameState.GetInstance().floorDefaultTimeCount;

                GameState.GetInstance().resurrectStateName    = "GameDragLineState";
                GameState.GetInstance().resurrectSubStateName = null;
            }
            
            // 死亡状態用へ
            // =============================================
            ChangeState("GameContinueState");

        }
        else
        {
            if (GameState.GetInstance().GetCurrentDragIndexArray() != null)
            {
                // パスが通ってて、既に踏んだタイルにプレイヤーがいないなら
                {
                    Vector2[] indexArray = GameState.GetInstance().GetCurrentDragIndexArray();
                    int drugColum = GameState.GetInstance().currentPlayerDragColum;

                    TileInfo currentTile = null;
                    // The column is range-checked before indexing. Past the end, currentTile stays
                    // null and only the length test can lead to floor clear. mapData is indexed
                    // [row, column], that is [y, x].
                    if (drugColum < indexArray.Length)
                    {
                        Vector2 currentIndex = indexArray[drugColum];
                        TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
                        currentTile = mapData[(int)currentIndex.y, (int)currentIndex.x];
                    }
                    // Reaching the end of the path or standing on a Special tile clears the floor,
                    // and phase changes and their animations are reset first.
                    if (indexArray.Length - 1 <= drugColum || (currentTile != null && currentTile.type == TileInfo.eType.Special))
                    {
                        GameState.GetInstance().GetPlayer().status.ResetPhaseChange();
                        GameViewController.GetInstance().GetPlayerView().RemoveAllPhaseChangeAnimation();

                        ChangeState("GameFloorClearState");
                    }
                    else
                    {
                        // Otherwise inventory use is allowed again and the player goes back to
                        // charging along the path.
                        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
                        
                        ChangeState("GameChargePlayerState");
                    }
                }
            }
            else {

                // The floor items hidden in AddPenalty are shown again, the timer is refilled and
                // line drawing starts over.
                GameState.GetInstance().ShowAllFloorItem();
                
                GameState.GetInstance().timeCount = GameState.GetInstance().floorDefaultTimeCount;
                
                ChangeState("GameDragLineState");
            }
        }
    }
}
