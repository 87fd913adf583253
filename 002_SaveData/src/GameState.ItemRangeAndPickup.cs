/*
 * Handles item use and pickup for the game state: it shows and hides the tiles an item's skill
 * would affect, waits for item dialogs to close, picks up items and treasure from the player's
 * tile, and replays pickups that were put off into a stack. ShowItemRange calls a Lua function on
 * the skill master to get an actor ID, then builds (x, y) grid indices for the range view.
 * UpdateItemRange redraws that view while _isShowItemDescription is set and a view is selected.
 * ExecuteCurrentTileGetItem and ExecuteCurrentTileGetTreasure update counters or the inventory,
 * then run coroutines that play effects, clear the tile unless called from the stack, and invoke
 * the callback. AddStackItemInfo queues entries by type in stackItemListDictionary, and
 * WinningStackItem drains them one at a time, chaining through callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// GameState : Dungeon Refugee でのゲーム全体を制御するStateAchine.
/// </summary>
public partial class GameState : StateMachine 
{
    /// <summary>
    /// 所持アイテムの使おうとしているスキルが封じられた時にダイアログを表示する
    /// </summary>
    private void ShowDisableItemDialog()
    {
        // The text comes from the player's status. When it is empty there is nothing to explain,
        // so the method logs and returns without touching overlays or the flag.
        string disableText = player.status.GetStopActionItemDisableText();
        if (string.IsNullOrEmpty(disableText))
        {
            Debug.LogError("GameState ShowDisableItemDialog disableText is empty.");
            return;
        }
        // A non-null currentDragIndexArray selects the game UI overlay instead of the inventory
        // overlay. The choice is kept in isShowOverlay, so the close callback removes the same
        // overlay it added even if currentDragIndexArray changes while the dialog is open.
        bool isShowOverlay = currentDragIndexArray != null;
        if (isShowOverlay)
        {
            GameViewController.GetInstance().GetGameUIView().AddOverlay();
        }
        else
        {
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().ShowOverlay();
        }

        // The flag is set before the dialog opens, so ExecuteWaitHideItemDescription keeps waiting
        // until the dialog's close callback clears it.
        _isShowItemDescription = true;
        string[] messageArray = { disableText };
        GameViewController.GetInstance().ShowDialogWindow(messageArray, "bottom", 2f, () =>
        {
            if (isShowOverlay)
            {
                GameViewController.GetInstance().GetGameUIView().RemoveOverlay();
            }
            else
            {
                GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().HideOverlay();
            }

            _isShowItemDescription = false;
        });
    }

    /// <summary>
    /// アイテム使用待機を解除する
    /// </summary>
    public void HideUseItemDialog()
    {
        // Both overlays are cleared no matter which one was added.
        HideItemRange();
        GameSkillFunctions.GetInstance().ResetShowDisableSkillDescriptionDialog();
        DialogController.GetInstance().HideCommonWindow();
        // Clearing the flag releases any pending ExecuteWaitHideItemDescription loop, as long as
        // GameSkillFunctions no longer reports its skill description dialog as shown.
        _isShowItemDescription = false;
        // Nulling the selected view makes UpdateItemRange a no-op until a new view is selected.
        currrentSelectItemView = null;

        GameViewController.GetInstance().GetGameUIView().RemoveOverlay();
        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().HideOverlay();
    }

    /// <summary>
    /// インベントリアイテムの使用をキャンセル
    /// </summary>
    public void CancelUseInventoryItem()
    {
        // 最後にリクエストに残ったインベントリアイテムを消す
        RemoveLastRequestInventoryItem(false);
        // Tempアイテムの削除
        GameViewController.GetInstance().GetPlayerView().GetTempItemView().RemoveItemContent();
        // アイテム使用待機を解除
        HideUseItemDialog();
    }

    /// <summary>
    /// アイテム使用時の効果範囲を描画する.
    /// </summary>
    public void ShowItemRange(ItemContentView view)
    {
        // The view's item ID leads to the item master, and its skillID leads to the skill master.
        // The skill master carries both the Lua range function and the rangeDisplay mode used
        // below.
        ItemMasterData masterData = ItemMasterManager.GetInstance().GetMasterData(view.GetItemInfo().itemID);
        SkillMasterData skillMasterData = SkillMasterManager.GetInstance().GetMasterData(masterData.skillID);
        // Without the Lua function no actor can be resolved, so it logs and leaves the range view
        // unchanged.
        if (skillMasterData.getRangeDisplayFunction == null)
        {
            Debug.LogError("GameState ShowItemRange getRangeDisplayFunction is null. masterData.skillID:" + masterData.skillID);
            return;
        }

        // 使用者のidを取得
        string actorID = null;
        // The Lua function is called with "Player" as the user. Its result is treated as a Lua
        // table, and only the value of the first pair enumerated becomes actorID; for example, a
        // table whose first value is "All" gives actorID "All". A null result leaves actorID null,
        // so no range is computed.
        object run = skillMasterData.getRangeDisplayFunction.call("Player");
        if (run != null)
        {
            SLua.LuaTable targetList = run as SLua.LuaTable;
            foreach (SLua.LuaTable.TablePair item in targetList)
            {
                actorID = item.value.ToString();
                break;
            }
        }

        Vector2[] rangeIndexArray = null;
        if (actorID != null)
        {
            // Target highlights specific tiles and Range delegates to FindRange. Any other mode
            // leaves rangeIndexArray null.
            switch (skillMasterData.rangeDisplay)
            {
                case SkillMasterData.eRangeDisplay.Target:
                    switch (actorID)
                    {
                        // "All" marks the player's tile plus every tile whose type is Monster,
                        // Item or Treasure. On a map with two monsters and one item, the array
                        // holds four entries, with the player first.
                        case "All":
                            List<Vector2> indexList = new List<Vector2>();

                            indexList.Add(player.status.GetCurrentIndex());

                            // currentMapData is indexed [y, x], so dimension 0 is the row count
                            // and dimension 1 the column count, while each stored Vector2 puts x
                            // first.
                            int mapSizeY = currentMapData.GetLength(0);
                            int mapSizeX = currentMapData.GetLength(1);
                            for (int y = 0; y < mapSizeY; y++)
                            {
                                for (int x = 0; x < mapSizeX; x++)
                                {
                                    TileInfo.eType type = currentMapData[y, x].type;
                                    if (type == TileInfo.eType.Monster || type == TileInfo.eType.Item || type == TileInfo.eType.Treasure)
                                    {
                                        indexList.Add(new Vector2(x, y));
                                    }
                                }
                            }
                            rangeIndexArray = indexList.ToArray();
                            break;

                        case "Player":
                            rangeIndexArray = new Vector2[1] { player.status.GetCurrentIndex() };
                            break;

                        default:
                            // Any other actorID is looked up as a floor monster. If
                            // GetFloorMonsterStatus returns null, the array stays null and the
                            // fallback at the end only re-enables the display.
                            GameEnemyStatus status = GetFloorMonsterStatus(actorID);
                            if (status != null)
                            {
                                Vector2 monsterIndex = status.GetCurrentIndex();
                                TileInfo tileInfo = currentMapData[(int)monsterIndex.y, (int)monsterIndex.x];
                                // A non-negative bigMonsterID marks a monster that covers several
                                // tiles. In that case every tile whose enemy info holds the same
                                // status object, compared by reference, is collected instead of
                                // only the monster's own index.
                                if (tileInfo != null && tileInfo.bigMonsterID >= 0) // 巨大モンスター
                                {
                                    // モンスターの情報を持っているマスを探す
                                    List<Vector2> tileIndexList = new List<Vector2>();
                                    int tileCountX = currentMapData.GetLength(0);
                                    int tileCountY = currentMapData.GetLength(1);
                                    // The outer loop runs over dimension 0 as y and the inner loop
                                    // over dimension 1 as x, which matches the [y, x] indexing.
                                    for (int y = 0; y < tileCountX; y++)
                                    {
                                        for (int x = 0; x < tileCountY; x++)
                                        {

                                            TileEnemyInfo enemyInfo = currentMapData[y, x].objectInfo as TileEnemyInfo;
                                            if (enemyInfo != null && enemyInfo.status != null && enemyInfo.status == status)
                                            {
                                                tileIndexList.Add(new Vector2(x, y));
                                            }
                                        }
                                    }
                                    rangeIndexArray = tileIndexList.ToArray();
                                }
                                else // 通常モンスター
                                {
                                    rangeIndexArray = new Vector2[1] { monsterIndex };
                                }
                            }
                            break;
                    }
                    break;

                // FindRange receives the resolved actorID together with "Player", the same user
                // string passed to the Lua function.
                case SkillMasterData.eRangeDisplay.Range:
                    // 攻撃予測をリストに格納する.
                    rangeIndexArray = FindRange(actorID, "Player");
                    break;
            }
        }

        // A computed array replaces the highlighted tiles. When no array was produced, the view is
        // only made active again and no new indices are passed.
        if (rangeIndexArray != null)
        {
            GameViewController.GetInstance().GetRangeDisplayView().UpdateRangeDisplay(rangeIndexArray);
        }
        else
        {
            GameViewController.GetInstance().GetRangeDisplayView().SetActiveRangeDisplay(true);
        }
    }

    /// <summary>
    /// アイテム使用時のスキル効果範囲を更新
    /// </summary>
    public void UpdateItemRange()
    {
        // Redraws only while a description is open and a view is selected, so the range follows
        // changes made while the player is choosing where to use the item.
        if (_isShowItemDescription && currrentSelectItemView != null)
        {
            ShowItemRange(currrentSelectItemView);
        }
    }

    /// <summary>
    /// アイテム使用時の効果範囲を非表示にする.
    /// </summary>
    public void HideItemRange()
    {
        // Only toggles visibility off. ShowItemRange's fallback path turns it back on without new
        // indices.
        GameViewController.GetInstance().GetRangeDisplayView().SetActiveRangeDisplay(false);
    }

    /// <summary>
    /// アイテムの使用待機を解除するまで待つ
    /// </summary>
    public void WaitHideItemDescription(Action callback, bool isSkip = false)
    {
        // With isSkip, the callback runs at once within this call. Otherwise a coroutine runs it,
        // and that coroutine calls it straight away if nothing is showing.
        if (isSkip)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        StartCoroutine(ExecuteWaitHideItemDescription(callback));
    }

    private IEnumerator ExecuteWaitHideItemDescription(Action callback)
    {
        // Polls about once per frame by waiting Time.deltaTime seconds. It stops when both this
        // class's description flag and GameSkillFunctions' dialog flag are false.
        while (_isShowItemDescription || GameSkillFunctions.GetInstance().IsShowDisableSkillDescriptionDialog())
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 現在のプレイヤーの位置のアイテムを取得
    /// </summary>
    public void ExecuteCurrentTileGetItem(TileItemInfo itemInfo, MapItemView view, System.Action callback, bool isPlayGoldAnim = false, bool isStackCall = false)
    {
        if (itemInfo != null)
        {
            // HP is captured before any buff is applied, so later code can tell whether the pickup
            // changed it. PlayGetPlayerItem uses prevHP to animate the HP display from the old
            // value to the new one.
            int prevHP = player.status.currentHP;
            // isPlaySE decides whether the shared PlayGetPlayerItem coroutine runs at the end.
            // Only the full-inventory branch clears it, because that branch drives its own
            // sequence through callbacks.
            bool isPlaySE = true;
            ItemParameters param = itemInfo.itemParam;
            ItemMasterData masterData = itemInfo.itemParam.master;
            ItemMasterData.eCategory category = masterData.category;

            // Immediately items take effect on pickup through AddItemBuff, and Inventory items go
            // into the inventory. Any other category goes straight to the shared coroutine.
            if (category == ItemMasterData.eCategory.Immediately)
            {
                player.AddItemBuff(itemInfo.itemParam);
                Vector2 playerPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
                // "Star" returns early into its own animation path, so neither the HP handling nor
                // PlayGetPlayerItem runs for it.
                if (masterData.id == "Star")
                {
                    PlayGetPlayerStar(callback, view, masterData, isStackCall);
                    return;
                }
                else
                {
                    // A positive hp value marks a healing item. Confusion is removed whenever one
                    // is picked up, even if HP did not change.
                    if (masterData.hp > 0)
                    {
                        // 混乱
                        if (player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion))
                        {
                            RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Confusion);
                        }
                        // The number appears only if HP actually moved; at full HP, for instance,
                        // nothing is shown. The amount shown is the master hp negated, not the
                        // real change in HP.
                        if (player.status.currentHP != prevHP)
                        {
                            // 回復表示
                            GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(-masterData.hp, playerPosition);
                        }
                    }
                    else
                    {
                        // The four fixed special drops are matched by exact ID. Custom dungeon
                        // keys and event items are matched by substring and tallied per full ID in
                        // dictionaries, starting at 1 on the first pickup.
                        if (masterData.id == "SpecialDrop_Kakera")
                        {
                            player.specialDropKakeraCount++;
                        }
                        else if (masterData.id == "SpecialDrop_Onigiri")
                        {
                            player.specialDropOnigiriCount++;
                        }
                        else if (masterData.id == "SpecialDrop_DungeonKey")
                        {
                            player.specialDropDungeonKeyCount++;
                        }
                        else if (masterData.id == "SpecialDrop_Souko")
                        {
                            player.specialDropSoukoCount++;
                        }
                        else if (masterData.id.Contains("SpecialDrop_CustomDungeonKey"))
                        {
                            if (player.specialDropCustomDungeonKeyCountDictionary.ContainsKey(masterData.id))
                            {
                                player.specialDropCustomDungeonKeyCountDictionary[masterData.id]++;
                            }
                            else
                            {
                                player.specialDropCustomDungeonKeyCountDictionary.Add(masterData.id, 1);
                            }
                        }
                        else if (masterData.id.Contains("SpecialDrop_EventItem"))
                        {
                            if (player.specialDropEventItemCountDictionary.ContainsKey(masterData.id))
                            {
                                player.specialDropEventItemCountDictionary[masterData.id]++;
                            }
                            else
                            {
                                player.specialDropEventItemCountDictionary.Add(masterData.id, 1);
                            }
                        }

                        // Gold items show the amount after player.CalculateItemGold. Other items
                        // show their item parameters as the pickup text.
                        if (masterData.gold > 0)
                        {
                            GameViewController.GetInstance().GetGameUIView().ShowGetItemText(playerPosition, player.CalculateItemGold(masterData.gold));
                        }
                        else
                        {
                            GameViewController.GetInstance().GetGameUIView().ShowGetItemText(playerPosition, param);
                        }
                    }
                }
            }
            else if (category == ItemMasterData.eCategory.Inventory)
            {
                // When the inventory has room, the item is added directly and the shared coroutine
                // at the end plays the effect.
                if (player.IsEnableAddInventoryItem())
                {
                    // インベントリアイテム
                    AddInventoryItem(itemInfo.objectID, itemInfo.itemParam.master.icon, itemInfo.useCount);
                }
                else
                {
                    // With a full inventory, the map item view is hidden and a floor pickup copy
                    // is created at the same local position and scale. This lets the player decide
                    // what to discard.
                    Vector3 localPosition = view.transform.localPosition;
                    Vector3 localScale = view.transform.localScale;
                    view.SetActive(false);

                    // 果てがない程度に浮いて出たのを入れとく
                    GameViewController.GetInstance().GetGameUIView().AddFloorPickUpContentView(itemInfo.objectID, itemInfo.itemParam.master.icon, OnTouchContent, localPosition, localScale);

                    HideUseItemDialog();

                    // Turned off so the shared coroutine at the end does not also run; all
                    // remaining work happens in the nested callbacks.
                    isPlaySE = false;

                    // Stays true until the discard choice comes back, and IsSelectThrowAwayItem
                    // exposes it meanwhile.
                    isSelectThrowAwayItem = true;

                    // プレイヤーのアイテムゲットはこちらで出るように
                    GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.ItemGet, null, false);
                    DRAudioManager.GetInstance().PlaySE("dungeon_itemget");
                    localPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
                    GameViewController.GetInstance().ShowSmallMessageWindow("GetItem", itemInfo.itemParam.master.GetLocalizedName(), localPosition, null, getItemInterval);

                    // 取れない時の処理をまとめて行うことにしました
                    GameViewController.GetInstance().GetGameUIView().GetFloorPickUpContentView().PlayPickUpFloorItemAnimation(() =>
                    {
                        // 満タン説明表示
                        string[] messageArray = { LocalizedStringManager.GetInstance().getLocalizedString("Game_InventoryMaxText_000") };
                        // The chain runs in this order: the pickup animation, the inventory-full
                        // message, then the list of items that can be discarded. That list's
                        // callback receives the chosen actual ID, or a null or empty value when
                        // nothing is discarded.
                        GameViewController.GetInstance().ShowDialogWindow(messageArray, "bottom", () =>
                        {
                            // 捨てていい持ち物一覧
                            ShowItemInventoryMaxDialog((string actualID) =>
                            {
                                // Cleared before branching, so it is reset on both outcomes.
                                isSelectThrowAwayItem = false;
                                if (!string.IsNullOrEmpty(actualID))
                                {
                                    // 捨てる
                                    InventryItemManager.GetInstance().RemoveItemEquipement(actualID);

                                    // After the discard, the player's state is checked. If the
                                    // player is alive, the new item is added and the shared
                                    // coroutine runs with isMaxInventory true, which plays the
                                    // floor pickup animation instead of the map view's out
                                    // animation.
                                    if (!player.status.IsDead())
                                    {
                                        AddInventoryItem(itemInfo.objectID, itemInfo.itemParam.master.icon, itemInfo.useCount);
                                        view.SetActiveTouchEvent(false);
                                        StartCoroutine(PlayGetPlayerItem(callback, view, masterData, prevHP, isPlayGoldAnim, isStackCall, true));
                                    }
                                    else
                                    {
                                        // ゲージ減って死んだので戻しちゃう.
                                        view.SetActive(true);
                                        // If the player died, the view is shown again, the item is
                                        // queued as a stack item, and its tile object info is
                                        // removed. The callback then runs immediately.
                                        Vector2 playerPosition = player.status.GetCurrentIndex();
                                        AddStackItemInfo(TileInfo.eType.Item, itemInfo, view);
                                        RemoveObjectInfo((int)playerPosition.y, (int)playerPosition.x, false);
                                        if (callback != null)
                                        {
                                            callback();
                                        }
                                    }
                                }
                                else
                                {
                                    // 捨てない
                                    view.SetActiveTouchEvent(false);
                                    // Declining plays the discard animation, shrinks the view to
                                    // near zero rather than destroying it, and removes the floor
                                    // pickup copy. The tile is cleared only when this was not a
                                    // stack call.
                                    GameViewController.GetInstance().GetGameUIView().GetFloorPickUpContentView().PlayThrowAwayItemAnimation(()=>
                                    {
                                        if (view != null)
                                        {
                                            view.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                                        }
                                        GameViewController.GetInstance().GetGameUIView().RemoveFloorPickUpContentView();
                                        if (!isStackCall)
                                        {
                                            Vector2 playerPosition = player.status.GetCurrentIndex();
                                            RemoveObjectInfo((int)playerPosition.y, (int)playerPosition.x, false);
                                        }
                                        if (callback != null)
                                        {
                                            callback();
                                        }
                                    });
                                }
                            });
                        }, true);
                    });
                }
            }

            // Only the full-inventory branch skips this, and the Star path has already returned.
            if (isPlaySE)
            {
                StartCoroutine(PlayGetPlayerItem(callback, view, masterData, prevHP, isPlayGoldAnim, isStackCall, false));
            }
        }
        else
        {
            // The callback still runs after the error, so callers chaining on it continue.
            Debug.LogError("GameState ExecuteCurrentTileGetItem itemInfo is null.");
            if (callback != null)
            {
                callback();
            }
        }
    }

    private IEnumerator PlayGetPlayerItem(System.Action callback, MapItemView view, ItemMasterData master, int prevHP, bool isPlayGoldAnim = false, bool isStackCall = false, bool isMaxInventory = false)
    {
        GamePlayerStatus playerStatus = player.status;
        // The tile index is captured before any wait, so the removal after the animation targets
        // the tile the item was taken from.
        Vector2 playerStatusPosition = playerStatus.GetCurrentIndex();
        int currentHP = playerStatus.currentHP;
        // isHealHP picks the heal sound instead of the item-get sound.
        bool isHealHP = master.hp > 0 && master.category == ItemMasterData.eCategory.Immediately;
        if (currentHP != prevHP)
        {
            GameViewController.GetInstance().GetPlayerView().UpdateHPInfo(prevHP, currentHP, false, true, currentBattleWaitTime);
        }
        // In the full-inventory path the caller has already hidden the map view and disabled its
        // touch, so the out animation is skipped.
        if (!isMaxInventory)
        {
            view.PlayAnimation(MapItemView.eAnim.Out, null, true, true);
            view.SetActiveTouchEvent(false);
        }

        // マップ上からアイテムの項目を削除したら名前を更新する.
        UpdateStatusUIWindow();

        // Shared completion: it restores the previous player animation unless the Iron phase
        // change is present, clears the tile unless this is a stack call, runs the callback, and
        // then resumes the loop SE paused below.
        Action onCompletePlayGetItemAnimation = () =>
        {
            // プレイヤーの位置からアイテムを削除する.
            if (!GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
            {
                GameViewController.GetInstance().GetPlayerView().PlayPrevAnimation();
            }
            if (!isStackCall)
            {
                RemoveObjectInfo((int)playerStatusPosition.y, (int)playerStatusPosition.x, false);
            }

            if (callback != null)
            {
                callback();
            }

            // BGMを戻す
            DRAudioManager.GetInstance().ResumeLoopSE();
        };

        // Non-gold items pause the looping SE before their sound. Gold plays a coin sound, never
        // pauses it, and never uses the completion action that resumes it.
        if (master.gold == 0)
        {
            DRAudioManager.GetInstance().PauseLoopSE();
            string seName = isHealHP ? "dungeon_heal" : "dungeon_itemget";
            DRAudioManager.GetInstance().PlaySE(seName);

            if (!isMaxInventory)
            {
                GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.ItemGet, null, false);
                Vector2 position = GameViewController.GetInstance().GetPlayerView().GetPosition();
                GameViewController.GetInstance().ShowSmallMessageWindow("GetItem", master.GetLocalizedName(), position, null, getItemInterval);
                // Waits getItemInterval seconds so the small message and the ItemGet animation can
                // show before completion.
                yield return new WaitForSeconds(getItemInterval);

                onCompletePlayGetItemAnimation();
            }
            else
            {
                // 持ち物のアイテム削除演出
                GameViewController.GetInstance().GetGameUIView().GetFloorPickUpContentView().PlayGetFloorItemAnimation(() =>
                {
                    if (view != null)
                    {
                        view.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                    }
                    GameViewController.GetInstance().GetGameUIView().RemoveFloorPickUpContentView();
                    onCompletePlayGetItemAnimation();
                });
            }
        }
        else
        {
            DRAudioManager.GetInstance().PlaySE("dungeon_coin");
            // The gold animation and its wait happen only when isPlayGoldAnim is set, which the
            // stack passes for gold. The ItemGet animation is not restarted if it is already
            // playing.
            if (isPlayGoldAnim)
            {
                if (GameViewController.GetInstance().GetPlayerView().GetCurrentAnim() != PlayerView.eAnim.ItemGet)
                {
                    GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.ItemGet, null, false);
                }
                yield return new WaitForSeconds(getGoldInterval);
            }
            // Unlike the non-gold completion, this branch does not restore the player's previous
            // animation.
            if (!isStackCall)
            {
                RemoveObjectInfo((int)playerStatusPosition.y, (int)playerStatusPosition.x, false);
            }
            if (callback != null)
            {
                callback();
            }
        }
    }

    private void PlayGetPlayerStar(System.Action callback, MapItemView view, ItemMasterData master, bool isStackCall = false)
    {
        Vector2 playerStatusPosition = player.status.GetCurrentIndex();

        string seName = "dungeon_itemget";
        DRAudioManager.GetInstance().PlaySE(seName);

        GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.ItemGet, null, false);
        Vector2 position = GameViewController.GetInstance().GetPlayerView().GetPosition();
        GameViewController.GetInstance().ShowSmallMessageWindow("GetItem", master.GetLocalizedName(), position, null, getItemInterval);

        // When no star view exists yet, the inventory window is reduced before the star flies
        // toward it.
        if (GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView() == null)
        {
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().ReductionWindowSize(true);
        }

        // The star animation flies to the star parent's world position, and everything else waits
        // for its completion callback.
        position = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetStarParentWorldPosition();
        view.PlayGetStarAnimation(position, () =>
        {
            // Bonus points are raised exactly to the threshold of the next star count. For
            // example, if the current points give 2 stars, CalculateBonusPoint(3) returns 300 and
            // the player holds 250, then 50 is added.
            int currentStarCount = BonusPointMasterManager.GetInstance().CalculateStarCount(player.status.bonusPoint);
            int nextStarCount = currentStarCount + 1;
            int nextBonusPoint = BonusPointMasterManager.GetInstance().CalculateBonusPoint(nextStarCount);
            int addBonusPoint = nextBonusPoint - player.status.bonusPoint;
            player.status.bonusPoint += addBonusPoint;

            // The first star creates the star view and wires its click to OnClickSpecialPowerStar.
            // Later stars are stocked into the existing view.
            if (GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView() == null)
            {
                GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddSpecialPowerStarView();
                GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().SetOnClickStarCallBack(() => { OnClickSpecialPowerStar(); });
            }
            else
            {
                GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().StockSpecialPowerStar();
            }
            if (!isStackCall)
            {
                RemoveObjectInfo((int)playerStatusPosition.y, (int)playerStatusPosition.x, false);
            }
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// True from the moment a full-inventory pickup starts until the player chooses whether to
    /// discard something.
    /// </summary>
    public bool IsSelectThrowAwayItem()
    {
        return isSelectThrowAwayItem;
    }

    /// <summary>
    /// 現在のプレイヤーの位置にある宝を取る
    /// </summary>
    public void ExecuteCurrentTileGetTreasure(TileTreasureInfo treasureInfo, MapItemView view, System.Action callback, bool isStackCall = false)
    {
        if (treasureInfo != null)
        {
            // The tile index is read before the animation and used to place the treasure display.
            Vector2 playerPosition = player.status.GetCurrentIndex();

            // SE
            DRAudioManager.GetInstance().PlaySE("dungeon_itemget");

            Vector2 position = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)playerPosition.y, (int)playerPosition.x);
            view.PlayAnimation(MapItemView.eAnim.Out, null, true, true);
            // The generic treasure display is used when the contents are unknown or the view does
            // not show them. Otherwise the contents name is shown in a small message.
            if (treasureInfo.contentsType == TileTreasureInfo.eContentsType.Unknown || !view.IsShowTreasureContents())
            {
                GameViewController.GetInstance().GetGameUIView().PlayTreasureDisplay(position);
            }
            else
            {
                GameViewController.GetInstance().ShowSmallMessageWindow("GetItem", treasureInfo.contentsName, position, null, getItemInterval);
            }
            view.SetActiveTouchEvent(false);

            // Every treasure pickup adds a dropped-treasure icon, keyed by rarity and the current
            // floor theme.
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddDroppedTreasureIcon(treasureInfo.rare, _currentFloorTheme);

            // Unknown contents record only the rarity, and equipment or ordinary items record
            // their contentsID. Special drops go into counters instead.
            if (treasureInfo.contentsType == TileTreasureInfo.eContentsType.Unknown)
            {
                // 初期宝
                player.UpdateAcquisitionTreasure(treasureInfo.rare);
            }
            else if(treasureInfo.contentsType == TileTreasureInfo.eContentsType.Equipment)
            {
                // 装備
                player.UpdateAcquisitionTreasureEquipment(treasureInfo.contentsID);
            }
            else if (treasureInfo.contentsType == TileTreasureInfo.eContentsType.Item)
            {
                // アイテム
                if(treasureInfo.contentsID.Contains("SpecialDrop_Kakera"))
                {
                    // Unlike item pickups, which compare the four basic special-drop IDs exactly,
                    // treasure contents are matched to them by substring.
                    player.specialDropKakeraCount++;
                }
                else if (treasureInfo.contentsID.Contains("SpecialDrop_Onigiri"))
                {
                    player.specialDropOnigiriCount++;
                }
                else if (treasureInfo.contentsID.Contains("SpecialDrop_DungeonKey"))
                {
                    player.specialDropDungeonKeyCount++;
                }
                else if (treasureInfo.contentsID.Contains("SpecialDrop_Souko"))
                {
                    player.specialDropSoukoCount++;
                }
                else if (treasureInfo.contentsID.Contains("SpecialDrop_CustomDungeonKey"))
                {
                    // The dictionary key is the part of the contents ID before the first '-', so
                    // an ID of the form X-Y is counted under X. This differs from item pickups,
                    // which use the full ID.
                    string[] idArray = treasureInfo.contentsID.Split('-');
                    if (player.specialDropCustomDungeonKeyCountDictionary.ContainsKey(idArray[0]))
                    {
                        player.specialDropCustomDungeonKeyCountDictionary[idArray[0]]++;
                    }
                    else
                    {
                        player.specialDropCustomDungeonKeyCountDictionary.Add(idArray[0], 1);
                    }                    
                }
                else if (treasureInfo.contentsID.Contains("SpecialDrop_EventItem"))
                {
                    string[] idArray = treasureInfo.contentsID.Split('-');
                    if (player.specialDropEventItemCountDictionary.ContainsKey(idArray[0]))
                    {
                        player.specialDropEventItemCountDictionary[idArray[0]]++;
                    }
                    else
                    {
                        player.specialDropEventItemCountDictionary.Add(idArray[0], 1);
                    }
                }
                else
                {
                    player.UpdateAcquisitionTreasureItem(treasureInfo.contentsID);
                }
            }
            // The loop SE is paused here and resumed at the end of PlayGetPlayerTreasure, after
            // the callback.
            DRAudioManager.GetInstance().PauseLoopSE();
            StartCoroutine(PlayGetPlayerTreasure(callback, treasureInfo.rare, isStackCall));
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// Unlike the item path, this restores the default player animation rather than the previous
    /// one.
    /// </summary>
    private IEnumerator PlayGetPlayerTreasure(System.Action callback, TileTreasureInfo.eRare rare, bool isStackCall = false)
    {
        GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.ItemGet, null, false);
        yield return new WaitForSeconds(getItemInterval);

        // リセット
        if (!GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
        {
            GameViewController.GetInstance().GetPlayerView().PlayDefaultAnimation();
        }

        // The position is read after the wait, whereas PlayGetPlayerItem captures it beforehand.
        Vector2 playerPosition = player.status.GetCurrentIndex();
        if (!isStackCall)
        {
            RemoveObjectInfo((int)playerPosition.y, (int)playerPosition.x, false);
        }

        if (callback != null)
        {
            callback();
        }

        // BGMを戻す
        DRAudioManager.GetInstance().ResumeLoopSE();
    }

    /// <summary>
    /// 棺桶を手に入れた演出.
    /// </summary>
    private void PlayGetCoffinAnimation(System.Action callback)
    {
        // Shows a single localized message with 3.5f passed to the dialog, then runs the callback
        // from the dialog's completion.
        string localizedString = LocalizedStringManager.GetInstance().getLocalizedString("Game_GetCoffinText_000");
        string[] messageArray = { localizedString };
        GameViewController.GetInstance().ShowDialogWindow(messageArray, "bottom", 3.5f, () =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    public void AddStackItemInfo(TileInfo.eType type, TileObjectInfo objectInfo, MapItemView view)
    {
        // Only Item and Treasure types get a stack type here. The check at the end discards
        // entries that still have type None.
        StackItemInfo info = new StackItemInfo();

        info.view = view;

        if (type == TileInfo.eType.Item)
        {
            TileItemInfo itemInfo = objectInfo as TileItemInfo;
            // Immediately items split into Gold when gold > 0, and ImmediatelyItem otherwise.
            // Inventory items become InventoryItem.
            if (itemInfo.itemParam.master.category == ItemMasterData.eCategory.Immediately)
            {
                if (itemInfo.itemParam.master.gold > 0)
                {
                    info.type = StackItemInfo.eStackType.Gold;
                }
                else
                {
                    info.type = StackItemInfo.eStackType.ImmediatelyItem;
                }
            }
            else if (itemInfo.itemParam.master.category == ItemMasterData.eCategory.Inventory)
            {
                info.type = StackItemInfo.eStackType.InventoryItem;
            }
            // The stored object info is a new TileItemInfo built from the object ID alone, not the
            // instance that was passed in.
            info.objectInfo = new TileItemInfo(objectInfo.objectID);
        }
        else if (type == TileInfo.eType.Treasure)
        {            
            info.type = StackItemInfo.eStackType.Treasure;
            // A treasure entry is likewise rebuilt from its ID, with both other constructor
            // arguments null.
            info.objectInfo = new TileTreasureInfo(objectInfo.objectID, null, null);
        }

        if (info.type != StackItemInfo.eStackType.None)
        {
            // Each type's list is created on first use and appended in call order, so every type
            // drains oldest first.
            if (!stackItemListDictionary.ContainsKey(info.type))
            {
                stackItemListDictionary.Add(info.type, new List<StackItemInfo>());
            }
            stackItemListDictionary[info.type].Add(info);
        }
    }

    public void WinningStackItemRequest(System.Action callback)
    {
        // 死んでたら即終了
        if (player.status.IsDead() && callback != null)
        {
            callback();
            return;
        }
        StartCoroutine(ExecuteWinningStackItem(callback));
    }

    private IEnumerator ExecuteWinningStackItem(System.Action callback)
    {
        // Waits one Time.deltaTime delay before the first entry is handled.
        yield return new WaitForSeconds(Time.deltaTime);

        WinningStackItem(callback);
    }

    private void WinningStackItem(System.Action callback)
    {
        // The drain ends when the dictionary is empty or the player has died. The callback is
        // invoked once at that point.
        if (stackItemListDictionary.Count == 0 || player.status.IsDead())
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        List<StackItemInfo> stackItemList = null;

        // ゴールドの入手演出
        if (stackItemListDictionary.ContainsKey(StackItemInfo.eStackType.Gold))
        {
            stackItemList = stackItemListDictionary[StackItemInfo.eStackType.Gold];
            if (stackItemList.Count > 0)
            {
                TileItemInfo itemInfo = stackItemList[0].objectInfo as TileItemInfo;
                // isPlayGoldAnim and isStackCall are both true, so the gold animation plays and
                // the tile is not cleared again.
                ExecuteCurrentTileGetItem(itemInfo, stackItemList[0].view, () =>
                 {
                     stackItemList.RemoveAt(0);
                     if(stackItemList.Count == 0)
                     {
                         stackItemListDictionary.Remove(StackItemInfo.eStackType.Gold);
                     }
                     WinningNextStackItem(callback);
                 }, true, true);
            }
            else
            {
                Debug.LogError("GameState WinningStackItem Gold count is 0.");
            }
        }
        // 即時アイテムの入手演出
        else if (stackItemListDictionary.ContainsKey(StackItemInfo.eStackType.ImmediatelyItem))
        {
            stackItemList = stackItemListDictionary[StackItemInfo.eStackType.ImmediatelyItem];
            if (stackItemList.Count > 0)
            {
                TileItemInfo itemInfo = stackItemList[0].objectInfo as TileItemInfo;
                // Immediate items are stack calls without the gold animation flag; their effects
                // and HP display still run through ExecuteCurrentTileGetItem.
                ExecuteCurrentTileGetItem(itemInfo, stackItemList[0].view, () =>
                {
                    stackItemList.RemoveAt(0);
                    if (stackItemList.Count == 0)
                    {
                        stackItemListDictionary.Remove(StackItemInfo.eStackType.ImmediatelyItem);
                    }
                    WinningNextStackItem(callback);
                }, false, true);
            }
            else
            {
                Debug.LogError("GameState WinningStackItem ImmediatelyItem count is 0.");
            }
        }
        // 宝箱の入手演出
        else if (stackItemListDictionary.ContainsKey(StackItemInfo.eStackType.Treasure))
        {
            stackItemList = stackItemListDictionary[StackItemInfo.eStackType.Treasure];
            if (stackItemList.Count > 0)
            {
                TileTreasureInfo treasureInfo = stackItemList[0].objectInfo as TileTreasureInfo;
                // isStackCall is true, so PlayGetPlayerTreasure leaves the tile as it is.
                ExecuteCurrentTileGetTreasure(treasureInfo, stackItemList[0].view, () =>
                {
                    stackItemList.RemoveAt(0);
                    if (stackItemList.Count == 0)
                    {
                        stackItemListDictionary.Remove(StackItemInfo.eStackType.Treasure);
                    }
                    WinningNextStackItem(callback);
                }, true);
            }
            else
            {
                Debug.LogError("GameState WinningStackItem Treasure count is 0.");
            }
        }
        // インベントリーアイテムの入手演出
        else if (stackItemListDictionary.ContainsKey(StackItemInfo.eStackType.InventoryItem))
        {
            stackItemList = stackItemListDictionary[StackItemInfo.eStackType.InventoryItem];
            if (stackItemList.Count > 0)
            {
                TileItemInfo itemInfo = stackItemList[0].objectInfo as TileItemInfo;
                ExecuteCurrentTileGetItem(itemInfo, stackItemList[0].view, () =>
                {
                   stackItemList.RemoveAt(0);
                   if (stackItemList.Count == 0)
                   {
                       stackItemListDictionary.Remove(StackItemInfo.eStackType.InventoryItem);
                   }
                   // After an inventory item, the inventory buttons are re-enabled and
                   // OnCounterMonsterSkillRequest must complete before the next entry starts.
                   GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
                   OnCounterMonsterSkillRequest(() =>
                   {
                       WinningNextStackItem(callback);
                   });
                }, false, true);
            }
            else
            {
                Debug.LogError("GameState WinningStackItem InventoryItem count is 0.");
            }
        }
    }

    private void WinningNextStackItem(System.Action callback)
    {
        // When the stack is finished, meaning empty or the player is dead, it waits
        // MapItemView.TWWEN_OUT_TIME through QUABERENActionDelay before the final WinningStackItem
        // call fires the callback. Otherwise it continues at once.
        if (stackItemListDictionary.Count == 0 || player.status.IsDead())
        {
            QUABERENActionDelay.Action(MapItemView.TWWEN_OUT_TIME).Play(() =>
            {
                WinningStackItem(callback);
            });
        }
        else
        {
            WinningStackItem(callback);
        }
    }

    public bool IsExistStackItem()
    {
        // True while any type still has entries, because a type's key is removed as soon as its
        // list empties.
        return (stackItemListDictionary.Count > 0);
    }

    public void UseSpecialPowerRequest(System.Action callback, bool isUseContinue = false)
    {
        // Proceeds when _isUseSpecialPowerRequest is set, or when isUseContinue is true and
        // specialPowerLevel is above zero. For example, with the flag false, isUseContinue true
        // and level 0, it only calls back.
        if (_isUseSpecialPowerRequest || (isUseContinue && player.status.specialPowerLevel > 0))
        {
            // When the player is dead or in a StopAction phase, only the callback runs and the
            // special power is not used.
            if (player.status.IsDead() || player.status.HasPhaseType(PhaseChangeMasterData.eType.StopAction))
            {
                if (callback != null)
                {
                    callback();
                }
            }
            else
            {
                UseSpecialPower(callback, isUseContinue);
            }
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
        }
    }
}
