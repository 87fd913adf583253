/*
 * Handles item use from the inventory. A tap (OnTouchContent) opens a description dialog, and
 * confirming it queues the view in requestInventoryItemList. UseItem runs the item's skill, rolls
 * for breakage and reports the outcome on the view's callbackInfo. The queue is read and popped at
 * index 0 by GetLastRequestInventoryItem and RemoveLastRequestInventoryItem, and the reservation
 * checks need it to be empty. Drunk, confusion, stop-action, iron and reversal phases decide
 * whether the item is used, and which one. While itemInventoryMaxCallback is pending, taps open a
 * release dialog that uses, drops or stores an item, then hands that item's actual ID to the
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class GameState : StateMachine
{
    /// <summary>
    /// アイテムスキル発動
    /// </summary>
    public void UseItem(ItemContentView contentView, System.Action<ItemContentView> callback, bool forceRemove = false, bool isDrunkUse = false)
    {
        // isBroken and brokenText are decided before ExeSkillRequest is called because the skill's
        // completion lambda reads them to choose which message path to take.
        bool isBroken = false;
        string brokenText = null;
        // The skill's enable check runs with its disabled description shown. When it fails, the
        // final else clears the temp item and reports through
        // WaitHideDisableSkillDescriptionDialog, which passes false to its callback.
        if (IsEnabledUseSelectItemSkill(contentView, true))
        {
            bool hasDrunk = player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk);
            // isDrunkUse is true only on the recursive call below, so a drunk player swaps items
            // at most once per use.
            if (!isDrunkUse)
            {
                if (hasDrunk)
                {
                    ItemInventoryView view = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView();
                    ItemContentView[] contentsArray = view.gameObject.GetComponentsInChildren<ItemContentView>();
                    // Drunk-swap candidates pass the same tests OnTouchContent applies to a tap:
                    // an unbreakable turn below 50 or infinite use, and a reusable turn of 0. The
                    // chosen view itself is excluded. Views are collected from the inventory
                    // view's child hierarchy.
                    List<ItemContentView> contentViewList = contentsArray.Where(x => player.GetUnbreakableItemTurn(x.GetItemInfo().actualItemID) < 50 || x.IsInfiniteAvailable()).Where(x => player.GetUnbreakableItemReusableTurn(x.GetItemInfo().actualItemID) == 0).Where(x => x != contentView).ToList();
                    PhaseChangeMasterData masterData = PhaseChangeMasterManager.GetInstance().GetMasterData(PhaseChangeMasterData.ePhaseChange.Drunk);
                    // A swap needs at least one candidate and a successful IsExeRandom roll on the
                    // Drunk master value. Otherwise the chosen item is used as normal.
                    if (contentViewList.Count > 0 && GameSkillFunctions.GetInstance().IsExeRandom(masterData.value))
                    {
                        // The original view's pending use is cancelled, and the random replacement
                        // takes its index in requestInventoryItemList.
                        // RemoveLastRequestInventoryItem later pops the replacement from the same
                        // position.
                        contentView.CancelUseItem();
                        ItemContentView replaceView = contentViewList[Random.Range(0, contentViewList.Count)];
                        ReplaceRequestInventoryItemList(contentView, replaceView);
                        // contentView is reassigned before the dialog closures run, so the icon
                        // update, the animations and the recursive call all act on the
                        // replacement.
                        contentView = replaceView;
                        ItemMasterData replaceItemMasterData = ItemMasterManager.GetInstance().GetMasterData(contentView.GetItemInfo().itemID);
                        // The message names the replacement item, looked up in master data by its
                        // itemID.
                        string[] texts = { string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_Drunk_002"), replaceItemMasterData.GetLocalizedName()) };
                        GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", () =>
                        {
                            // Once the dialog closes, the temp icon switches to the replacement,
                            // and the pre-use and confused walk animations play before the
                            // recursion.
                            GameViewController.GetInstance().GetPlayerView().GetTempItemView().UpdateItemIcon(contentView.GetIconName());
                            contentView.PlayPreUseItem();
                            GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Walk_Confu, () =>
                            {
                                // The recursion passes isDrunkUse true, which skips this block and
                                // goes straight to the confusion roll and skill execution with the
                                // same callback and forceRemove.
                                UseItem(contentView, callback, forceRemove, true);
                            }, false, BaseSSCharacterView.eDirection.None, false, false, false);
                        }, true, 0, false);
                        // The outer callback is left to the recursive call and is not invoked on
                        // this path.
                        return;
                    }
                }
            }

            InventoryItemInfo itemInfo = contentView.GetItemInfo();
            ItemMasterData master = ItemMasterManager.GetInstance().GetMasterData(itemInfo.itemID);

            // Without Confusion the use always succeeds; with it, success depends on
            // confusionUseItemRate.
            bool isSuccess = !player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion);
            if (!isSuccess)
            {
                int successRate = DungeonsMasterManager.GetInstance().GetCommonMasterData().confusionUseItemRate;
                // Random.Range with int bounds excludes the upper bound, giving 0–99. With a rate
                // of 30, values 0–29 succeed, a 30% chance.
                int random = Random.Range(0, 100);
                isSuccess = random < successRate;
            }
            if (isSuccess)
            {
                int playerUseItemHistoryCount = player.GetUseItemHistory(itemInfo.actualItemID);

                // The break roll is made only when breakrate is 100, the use history count is at
                // least 2, or removal is forced. For example, with breakrate 40 and a history of 1
                // there is no roll. At a history of 2 the item breaks 40% of the time.
                if (master.breakrate == 100 || playerUseItemHistoryCount >= 2 || forceRemove)
                {
                    int rate = Random.Range(0, 100);
                    // && binds tighter than ||, so this is (rate < breakrate && breakrate > 0) ||
                    // forceRemove. Forced removal always breaks, and breakrate 100 always breaks
                    // because rate never exceeds 99.
                    if (rate < master.breakrate && master.breakrate > 0 || forceRemove)
                    {
                        isBroken = true;
                        // An item with breakrate 0 or less gets an empty text, so the broken
                        // message is skipped even when forceRemove broke it.
                        brokenText = master.breakrate <= 0 ? string.Empty : master.brokentext;
                    }
                }

                player.status.battleInfo.itemID = itemInfo.itemID;
                player.status.battleInfo.actualItemID = itemInfo.actualItemID;

                // Floor history is recorded by itemID, while the per-item use history is keyed by
                // actualItemID. Use history is not incremented for an item that just broke.
                player.UpdateUseFloorItemHistoryList(itemInfo.itemID);
                if (!isBroken)
                {
                    player.UpdateUseItemHistoryDictionary(itemInfo.actualItemID);
                }
                player.status.UpdatePhaseChangeProbability();

                // The completion lambda receives the skill's result as isUse. It refreshes board
                // and inventory state first, then, when callback is not null, picks one of three
                // message paths.
                ExeSkillRequest((isUse) =>
                {
                    // Resetting the used item's reusable turn and then pushing the whole
                    // unbreakable info dictionary keeps the remaining turns shown on every
                    // inventory view in step with the player data.
                    player.ResetUnbreakableItemReusableTurn(itemInfo.actualItemID);
                    UpdateTrapPitfallViewList();
                    UpdateGrowUpMonsterList();
                    GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetItemContentsRemainingTurn(player.GetUnbreakableItemInfoDictionary());
                    // After a use while confused or drunk, the status's looping stop-action
                    // animation is restored if the player view is currently showing a different
                    // one.
                    bool containItemConfusion = player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion) || player.status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk);
                    if (containItemConfusion)
                    {
                        string animName = player.status.GetStopActionAnimName();
                        bool isLoopStopActionAnimation = player.status.IsLoopStopActionAnimation();
                        if (!string.IsNullOrEmpty(animName) && isLoopStopActionAnimation)
                        {
                            // Enum.Parse throws when animName is not a PlayerView.eAnim member, so
                            // the status must supply a valid member name here.
                            PlayerView.eAnim nextAnim = (PlayerView.eAnim)System.Enum.Parse(typeof(PlayerView.eAnim), animName);
                            if (nextAnim != GameViewController.GetInstance().GetPlayerView().GetCurrentAnim())
                            {
                                GameViewController.GetInstance().GetPlayerView().PlayAnimation(nextAnim, null, false, BaseSSCharacterView.eDirection.None, false, false, false);
                            }
                        }
                    }
                    // Every branch below ends with ResumePenalty and then callback. This resumes
                    // the penalty that ShowUseItemDialog suspended when it opened.
                    if (callback != null)
                    {
                        // The temp item icon above the player is removed before any message is
                        // shown.
                        GameViewController.GetInstance().GetPlayerView().GetTempItemView().RemoveItemContent();
                        // The broken message is shown only for a natural break with non-empty
                        // text. Forced removals skip it and fall through to the later branches.
                        // Only this path sets the third CallbackInfo flag to true.
                        if (isBroken && !string.IsNullOrEmpty(brokenText) && !forceRemove)
                        {
                            HideUseItemDialog();
                            string[] texts = { brokenText };
                            GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 3f, () =>
                            {
                                // The broken animation plays on the inventory view after the
                                // message closes, before the challenge mission check.
                                contentView.PlayBrokenAnimation();
                                CheckChallengeMissionUseItem(() =>
                                {
                                    GameViewController.GetInstance().ResumePenalty();
                                    contentView.callbackInfo = new ItemContentView.CallbackInfo(isUse, isBroken, true, false);
                                    callback(contentView);
                                });
                            });
                        }
                        else if (player.GetUnbreakableItemTurn(itemInfo.actualItemID) >= 50 && !master.isInfiniteAvailable)
                        {
                            // Reached when the item survived but its unbreakable turn count is 50
                            // or more and it is not infinite. The message names the item from
                            // master data.
                            HideUseItemDialog();
                            string text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_RemainingTurnItem_002"), master.GetLocalizedName());
                            string[] texts = { text };
                            GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 3f, () =>
                            {
                                CheckChallengeMissionUseItem(() =>
                                {
                                    GameViewController.GetInstance().ResumePenalty();
                                    contentView.callbackInfo = new ItemContentView.CallbackInfo(isUse, isBroken, false, false);
                                    callback(contentView);
                                });
                            });
                        }
                        else
                        {
                            // Plain path: no message, only the challenge mission check before
                            // reporting.
                            CheckChallengeMissionUseItem(() =>
                            {
                                GameViewController.GetInstance().ResumePenalty();
                                contentView.callbackInfo = new ItemContentView.CallbackInfo(isUse, isBroken, false, false);
                                callback(contentView);
                            });
                        }
                    }
                }, master.skillID, "Player", null);
                // PlayUseItem is started right after the request is made, not from the completion
                // lambda.
                contentView.PlayUseItem(false);
            }
            else
            {
                // A confused failure plays the failure sequence and reports with only the fourth
                // CallbackInfo flag set. No history, break or battleInfo change is made on this
                // path.
                PlayFailedUseItemAnimation(() =>
                {
                    GameViewController.GetInstance().GetPlayerView().GetTempItemView().RemoveItemContent();
                    contentView.callbackInfo = new ItemContentView.CallbackInfo(false, false, false, true);
                    callback(contentView);
                }, master.skillID);
            }
        }
        else
        {
            GameViewController.GetInstance().GetPlayerView().GetTempItemView().RemoveItemContent();
            // WaitHideDisableSkillDescriptionDialog always passes false, so isSelect is false here
            // and callbackInfo reports no use.
            StartCoroutine(WaitHideDisableSkillDescriptionDialog(false, (isSelect) =>
            {
                contentView.callbackInfo = new ItemContentView.CallbackInfo(isSelect, false, false, false);
                callback(contentView);
            }, false));
        }
    }

    /// <summary>
    /// Wraps the failure coroutine so UseItem can start it from its plain control flow.
    /// </summary>
    private void PlayFailedUseItemAnimation(System.Action callback, string skillID)
    {
        StartCoroutine(ExecutePlayFailedUseItemAnimation(callback, skillID));
    }

    private IEnumerator ExecutePlayFailedUseItemAnimation(System.Action callback, string skillID)
    {
        SkillMasterData master = SkillMasterManager.GetInstance().GetMasterData(skillID);
        // An unknown skillID waits one Time.deltaTime, logs an error and still calls callback, so
        // the caller's completion runs either way.
        if (master == null)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            Debug.LogError("GameState ExecutePlayFailedUseItemAnimation master is null. skillID:" + skillID);
            callback();
            yield break;
        }
        string skillName = master.name;
        // Magic skills get the iSpell prefix on the name in the small message window and a spell
        // animation with sound before the wait. Other skills show idle then item-get, with the
        // item-use sound played after the waits instead.
        if (master.attribute == SkillMasterData.eAttribute.Magic)
        {
            skillName = string.Format("iSpell{0}", skillName);
        }
        GameSkillFunctions.GetInstance().ShowSmallMessageWindow(skillName, "Player", 1f, false, 0f);
        if (master.attribute == SkillMasterData.eAttribute.Magic)
        {
            GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Spell, null, false, BaseSSCharacterView.eDirection.None, false, false, false);
            DRAudioManager.GetInstance().PlaySE("dungeon_skill_player", null);
            yield return new WaitForSeconds(1f);
            GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.ItemUse, null, false, BaseSSCharacterView.eDirection.None, false, false, false);
            yield return new WaitForSeconds(DEFAULT_DAMAGE_RANGE_RATE_4);
        }
        else
        {
            GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Idle, null, false, BaseSSCharacterView.eDirection.None, false, false, false);
            yield return new WaitForSeconds(1);
            GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.ItemGet, null, false, BaseSSCharacterView.eDirection.None, false, false, false);
            yield return new WaitForSeconds(DEFAULT_DAMAGE_RANGE_RATE_4);
            DRAudioManager.GetInstance().PlaySE("dungeon_itemuse", null);
        }
        // The icon failure animation and the dialog run in parallel. The miss sound plays at half
        // the icon time, 0.875 seconds after the animation starts.
        float iconAnimationTime = 1.75f;
        bool isPlayIconAnimation = true;
        GameViewController.GetInstance().GetPlayerView().GetTempItemView().PlayFailedUseAnimation(iconAnimationTime, () =>
        {
            isPlayIconAnimation = false;
        });
        yield return new WaitForSeconds(iconAnimationTime / 2f);
        DRAudioManager.GetInstance().PlaySE("dungeon_miss_mahobarrier", null);

        string text = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonFailedUseItem_000");
        string[] texts = { text };
        bool isShowDialogWindow = true;
        GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 3f, () =>
        {
            isShowDialogWindow = false;
        });

        // Polls every Time.deltaTime until both the dialog callback and the icon animation
        // callback have cleared their flags, so callback fires only after the later of the two.
        while (isShowDialogWindow || isPlayIconAnimation)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        callback();
    }

    private void CheckChallengeMissionUseItem(System.Action callback)
    {
        // The challenge mission skill runs only for a UseItem mission while GamePenaltyState is
        // not active. callback runs in every case, after the skill's result when it runs.
        bool isPenalty = GetActiveState().gameObject.name == "GamePenaltyState";
        bool isUseItemMission = _currentChallengeMissionData.type == ChallengeMissionMasterData.eType.UseItem;
        if (isUseItemMission && !isPenalty)
        {
            ExeSkillRequest((result) =>
            {
                callback();
            }, "Skill_ChallengeMissonUseItem", "Player", "Player");
        }
        else
        {
            callback();
        }
    }

    public void AddInventoryItem(string objectID, string icon, int useCount = 0)
    {
        // During GameDragLineState the player is told not to update the save text.
        // UpdateDungeonSaveLuaText is called below instead, after the use history, acquired
        // history and unbreakable info have been updated.
        bool isUpdateSaveLuaText = GetActiveState().gameObject.name != "GameDragLineState";
        // AddInventoryItemInfo returns the actualItemID that keys both the use history and the new
        // inventory view.
        string actualItemID = GetPlayer().AddInventoryItemInfo(objectID, null, isUpdateSaveLuaText, false);
        if (useCount > 0)
        {
            // useCount replays earlier uses. An item added with useCount 2 already meets UseItem's
            // history condition, so its next use gets a break roll.
            for (int i = 0; i < useCount; i++)
            {
                player.UpdateUseItemHistoryDictionary(actualItemID);
            }
        }
        // objectID is recorded once. A null list is left untouched.
        if (_acquiredItemHistoryList != null && !_acquiredItemHistoryList.Contains(objectID))
        {
            _acquiredItemHistoryList.Add(objectID);
        }
        // Unbreakable info is rebuilt from the inventory after the item is added, so the new item
        // is included.
        GetPlayer().AddUnbreakableItemInfoReferenceInventory(true);
        if(!isUpdateSaveLuaText)
        {
            UpdateDungeonSaveLuaText(false, false, false);
        }

        // New views get OnTouchContent as their tap handler.
        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddItemContent(objectID, actualItemID, icon, OnTouchContent);
        if (useCount > 0)
        {
            // Remaining turns are refreshed only when use history was replayed.
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetItemContentsRemainingTurn(player.GetUnbreakableItemInfoDictionary());
        }
    }

    /// <summary>
    /// 遅い順でItemContentViewを返す
    /// </summary>
    public ItemContentView GetLastRequestInventoryItem()
    {
        // Returns element 0, the earliest view added by ShowUseItemDialog's confirm, or null when
        // nothing is queued.
        if (requestInventoryItemList.Count == 0)
        {
            return null;
        }
        return requestInventoryItemList[0];
    }
    public void ReplaceRequestInventoryItemList(ItemContentView before, ItemContentView after)
    {
        // The replacement keeps the original's index, so queue order is unchanged. If before is
        // not queued, nothing happens.
        int index = requestInventoryItemList.IndexOf(before);
        if (index >= 0)
        {
            requestInventoryItemList[index] = after;
        }
    }
    public void RemoveLastRequestInventoryItem(bool isUse)
    {
        // With a null or empty queue this is a no-op, and the inventory buttons are not re-enabled
        // by this call.
        if (requestInventoryItemList == null || requestInventoryItemList.Count == 0)
        {
            return;
        }
        // Pops the head, the same element GetLastRequestInventoryItem returns.
        ItemContentView view = requestInventoryItemList[0];
        requestInventoryItemList.Remove(view);
        if (isUse)
        {
            InventoryItemInfo itemInfo = view.GetItemInfo();
            // The full bag's new item, used where it lies, is not an inventory entry: the bag's
            // leave answer throws its view away, as ShowReleaseItemDialog's drop answer does.
            if (GameViewController.GetInstance().GetGameUIView().GetFloorPickUpContentView() != view)
            {
                GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().RemoveItemContents(view);
            }
            // In GameDragLineState the save update follows the drag state's IsUseItem. When that
            // is false, the player skips the update and UpdateDungeonSaveLuaText runs after the
            // use history is removed.
            bool isUpdateSaveLuaText = true;
            if (GetActiveState().gameObject.name == "GameDragLineState")
            {
                GameDragLineState dragLineState = GetActiveState() as GameDragLineState;
                isUpdateSaveLuaText = dragLineState.IsUseItem();
            }
            player.RemoveInventoryItem(itemInfo, isUpdateSaveLuaText);
            // The used item's use history entry is removed along with the item.
            player.RemoveUseItemHistory(itemInfo.actualItemID);
            if (!isUpdateSaveLuaText)
            {
                UpdateDungeonSaveLuaText(false, false, false);
            }
        }
        else if (view != null)
        {
            // An unused item has its pending use cancelled and stays in the inventory.
            view.CancelUseItem();
        }
        // Re-enables the buttons that ShowUseItemDialog's confirm disabled, whether or not the
        // item was used.
        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
    }
    public void RemoveInventoryItem(int index)
    {
        List<InventoryItemInfo> itemInfoList = player.GetInventoryItemInfoList();
        // A null list or an index at or beyond the count is ignored.
        if (itemInfoList != null && index < itemInfoList.Count)
        {
            InventoryItemInfo itemInfo = itemInfoList[index];
            // Removes the UI content by item info, whereas RemoveLastRequestInventoryItem removes
            // it by view.
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().RemoveItemContents(itemInfo, true);
            bool isUpdateSaveLuaText = true;
            if (GetActiveState().gameObject.name == "GameDragLineState")
            {
                GameDragLineState dragLineState = GetActiveState() as GameDragLineState;
                isUpdateSaveLuaText = dragLineState.IsUseItem();
            }
            player.RemoveInventoryItem(itemInfo, isUpdateSaveLuaText);
            if (!isUpdateSaveLuaText)
            {
                UpdateDungeonSaveLuaText(false, false, false);
            }
        }
    }
    public void ResetRequestInventoryItem()
    {
        requestInventoryItemList.Clear();
    }
    /// <summary>
    /// 所持アイテム掌押し時の挙動
    /// </summary>
    public void OnTouchContent(ItemContentView view)
    {
        // Taps are ignored while inventory buttons are disabled, as they are after a confirm in
        // ShowUseItemDialog and while ShowReleaseItemDialog builds its choice.
        if (!GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().IsEnabledButton())
        {
            return;
        }

        // A pending itemInventoryMaxCallback turns every tap into a release choice, before any
        // state check.
        if (IsShowItemInventoryMaxDialog())
        {
            DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
            ShowReleaseItemDialog(view);
        }
        else
        {
            string stateName = GetActiveState().gameObject.name;
            string actualItemID = view.GetItemInfo().actualItemID;
            // Taps do nothing during load, floor start and end, game over, escape and continue
            // states. They also do nothing while an item is being chosen to throw away, purchases
            // are being checked, or an event sequence plays.
            if (stateName != "GameInitState" && stateName != "GameLoadMapState" && stateName != "GameFloorStartState" && stateName != "GameFloorClearState" && stateName != "GameFloorPerfectClearState" && stateName != "GameGameOverState" && stateName != "GameFloorEscapeState" && stateName != "GameContinueState" && !isSelectThrowAwayItem && !isCheckPurchaseContents && !EventSequenceFunctions.GetInstance().isPlaying)
            {
                // The 50 unbreakable-turn limit and the zero reusable turn match UseItem's
                // drunk-swap filter. Stacked items or a time scale other than exactly 1 also block
                // the tap.
                if (player.GetUnbreakableItemTurn(actualItemID) < 50 || view.IsInfiniteAvailable())
                {
                    if (player.GetUnbreakableItemReusableTurn(actualItemID) == 0 && stackItemListDictionary.Count == 0 && Time.timeScale == 1f)
                    {
                        // While the guide is shown, only the guide's target item, compared by
                        // itemID, opens the dialog. Other taps do nothing.
                        if (isShowGuide)
                        {
                            string targetContentID = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetInventoryGuideView().GetTargetContentID();
                            if (targetContentID == view.GetItemInfo().itemID)
                            {
                                HideGuideWindow();
                                DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
                                ShowUseItemDialog(view, _showUseItemDialogCallback, true);
                            }
                        }
                        else if (IsEnabledReserveItem())
                        {
                            //選択肢の中にアイテムが含まれる場合も予約できない
                            DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
                            // enabledCheck is true, so the skill's enable check runs again on
                            // confirm.
                            ShowUseItemDialog(view, _showUseItemDialogCallback, true);
                        }
                        else if (player.status.HasPhaseType(PhaseChangeMasterData.eType.StopAction) && requestInventoryItemList.Count == 0)
                        {
                            //ラツモフルーツ　踊らされるなどの使用できないという説明を表示する
                            DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
                            // Reached only when reservation is refused. With a stop-action phase
                            // and an empty queue the player is told why; otherwise the tap is
                            // silent.
                            ShowDisableItemDialog();
                        }
                    }
                }
            }
        }
    }

    public void ShowItemInventoryMaxDialog(System.Action<string> callback)
    {
        GameObject uiDialogPanel = GameViewController.GetInstance().GetUiDialogPanel();
        // The offset starts at -150 and moves down by a third of the screen height above 960. At
        // 1280 pixels the excess is 320, and 320/3 is 106 in integer division, giving -256.
        int offsetY = -150;
        if (Screen.height > 960)
        {
            offsetY -= (Screen.height - 960) / 3;
        }
        // Pako mode needs both the InAppPurchase product state and IsPakoGetDone. It selects the
        // text variant here, and in ShowReleaseItemDialog it means storing the item instead of
        // dropping it.
        bool isPakoMode = PakoManager.GetInstance().GetPakoProductState() == PakoManager.ePakoProductState.InAppPurchase.ToString();
        if(!PakoManager.GetInstance().IsPakoGetDone())
        {
            isPakoMode = false;
        }
        string localizedID = isPakoMode ? "Game_InventoryMaxText_HasPako_001" : "Game_InventoryMaxText_001";
        DialogController.GetInstance().HideCommonWindow();
        DialogController.GetInstance().ShowCommonNormalWindow(uiDialogPanel, 
                                                              LocalizedStringManager.GetInstance().getLocalizedString(localizedID),
                                                              "bottom",
                                                              offsetY,
                                                              true,
                                                              false);

        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
        // Only the first callback is kept. The redisplay calls in this file pass
        // itemInventoryMaxCallback itself, and only ExecuteItemInventoryMaxCallback clears the
        // field.
        if (itemInventoryMaxCallback == null)
        {
            itemInventoryMaxCallback = callback;
        }
    }

    private void ShowReleaseItemDialog(ItemContentView view)
    {
        DialogController.GetInstance().HideCommonWindow();
        // Buttons stay disabled while the choice is built. They are re-enabled only on the use
        // path, before ShowUseItemDialog, so its confirm can queue the view.
        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);

        InventoryItemInfo itemInfo = view.GetItemInfo();
        ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(itemInfo.itemID);
        // The use option is offered only when items may be used now, the skill is enabled (checked
        // without its description) and the item can break. IsEnabledUseItemState needs an empty
        // queue, so the view queued by the confirm is the entry RemoveLastRequestInventoryItem
        // pops.
        if (IsEnabledUseItemState() && IsEnabledUseSelectItemSkill(view, false) && itemMasterData.breakrate > 0)
        {
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
            // enabledCheck is false because the skill check was just made above.
            ShowUseItemDialog(view, (isSelect) =>
            {
                if (isSelect)
                {
                    UseItem(view, (resultView) =>
                    {
                        // The pop also deletes the item from inventory when it was used, before
                        // the pending callback receives that item's actual ID.
                        RemoveLastRequestInventoryItem(resultView.callbackInfo.isUse);
                        if (resultView.callbackInfo.isUse)
                        {
                            DialogController.GetInstance().HideCommonWindow();
                            StartCoroutine(ExecuteItemInventoryMaxCallback(resultView.GetItemInfo().actualItemID));
                        }
                        else
                        {
                            // A cancelled or failed use shows the full-inventory dialog again with
                            // the same pending callback.
                            ShowItemInventoryMaxDialog(itemInventoryMaxCallback);
                        }
                    }, false, false);
                }
                else
                {
                    ShowItemInventoryMaxDialog(itemInventoryMaxCallback);
                }
            }, false);
        }
        else
        {
            bool isPet = PakoManager.GetInstance().GetPakoProductState() == PakoManager.ePakoProductState.InAppPurchase.ToString();
            if (!PakoManager.GetInstance().IsPakoGetDone())
            {
                isPet = false;
            }
            string localizedID = isPet ? "Game_InventoryMaxText_HasPako_002" : "Game_InventoryMaxText_002";
            string windowText = LocalizedStringManager.GetInstance().getLocalizedString(localizedID);

            ItemMasterData itemData = ItemMasterManager.GetInstance().GetMasterData(itemInfo.itemID);

            // The item in the window is a new child built from the ItemWindow_Content prefab,
            // separate from the tapped inventory view.
            GameObject prefab = FileUtility.LoadResource("Prefabs/Game/ItemWindow_Content") as GameObject;
            GameObject go = NGUITools.AddChild(GameViewController.GetInstance().GetUiDialogPanel(), prefab);
            ItemContentView itemContent = go.GetComponent<ItemContentView>();
            itemContent.InitItemContent(view.GetItemInfo().itemID, view.GetItemInfo().actualItemID, itemData.icon, null);
            // The count shown is the use history, or 0 for an item without an actual ID.
            int count = 0;
            if (!string.IsNullOrEmpty(view.GetItemInfo().actualItemID))
            {
                count = player.GetUseItemHistory(view.GetItemInfo().actualItemID);
            }
            DialogController.GetInstance().ShowCommonItemSelectWindow(GameViewController.GetInstance().GetUiDialogPanel(),
                                                                      go,
                                                                      count,
                                                                      windowText,
                                                                      itemData.GetLocalizedName(),
                                                                      itemData.GetLocalizedDescription(),
                                                                      "bottom",
                                                                      -100,
                                                                      () =>
                                                                      {
                                                                          // Without pako mode an infinite-use item cannot be
                                                                          // released: a refusal message is shown, then the
                                                                          // full-inventory dialog again. In pako mode such
                                                                          // items go to the repository like any other.
                                                                          if (!isPet && view.IsInfiniteAvailable())
                                                                          {
                                                                              DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
                                                                              DialogController.GetInstance().HideCommonWindow();
                                                                              string[] texts = { LocalizedStringManager.GetInstance().getLocalizedString("Game_InventoryMaxText_003") };
                                                                              GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", () =>
                                                                              {
                                                                                  DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
                                                                                  ShowItemInventoryMaxDialog(itemInventoryMaxCallback);
                                                                              }, true, 0, false);
                                                                          }
                                                                          else
                                                                          {
                                                                              // The floor pickup view is not an inventory entry,
                                                                              // so it is not removed from the inventory UI.
                                                                              if (GameViewController.GetInstance().GetGameUIView().GetFloorPickUpContentView() != view)
                                                                              {
                                                                                  GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().RemoveItemContents(view);
                                                                              }
                                                                              // Outside GameDragLineState the player updates the
                                                                              // save text itself. Inside it,
                                                                              // UpdateDungeonSaveLuaText runs below after the move
                                                                              // or removal.
                                                                              bool isUpdateSaveLuaText = GetActiveState().gameObject.name != "GameDragLineState";
                                                                              if (isPet)
                                                                              {
                                                                                  player.MoveToRepositoryItem(itemInfo, isUpdateSaveLuaText);
                                                                                  // Only items without an actual ID are added to the
                                                                                  // acquired history here, with no duplicate check
                                                                                  // unlike AddInventoryItem. Items with an actual ID
                                                                                  // only log a warning.
                                                                                  if (string.IsNullOrEmpty(itemInfo.actualItemID))
                                                                                  {
                                                                                      _acquiredItemHistoryList.Add(itemInfo.itemID);
                                                                                      Debug.Log("GameState ShowReleaseItemDialog _acquiredItemHistoryList.Add:" + itemInfo.itemID);
                                                                                  }
                                                                                  else
                                                                                  {
                                                                                      Debug.LogWarning("GameState ShowReleaseItemDialog itemID:" + itemInfo.itemID + " actualItemID:" + itemInfo.actualItemID);
                                                                                  }
                                                                              }
                                                                              else
                                                                              {
                                                                                  player.RemoveInventoryItem(itemInfo, isUpdateSaveLuaText);
                                                                              }
                                                                              if (!isUpdateSaveLuaText)
                                                                              {
                                                                                  UpdateDungeonSaveLuaText(false, false, false);
                                                                              }
                                                                              DialogController.GetInstance().HideCommonWindow();
                                                                              DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
                                                                              // The pending callback receives the released item's
                                                                              // actualItemID, which may be empty.
                                                                              StartCoroutine(ExecuteItemInventoryMaxCallback(itemInfo.actualItemID));
                                                                          }
                                                                      },
                                                                      () =>
                                                                      {
                                                                          // Declining returns to the full-inventory dialog
                                                                          // with the same pending callback.
                                                                          DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
                                                                          ShowItemInventoryMaxDialog(itemInventoryMaxCallback);
                                                                      },
                                                                      true);
        }
    }

    public bool IsShowItemInventoryMaxDialog()
    {
        // The pending callback is the only marker of full-inventory mode, checked first by
        // OnTouchContent.
        return itemInventoryMaxCallback != null;
    }

    private IEnumerator ExecuteItemInventoryMaxCallback(string actualID)
    {
        // Waits one Time.deltaTime before invoking. The field is cleared after the invoke, so
        // IsShowItemInventoryMaxDialog still returns true while the callback runs.
        yield return new WaitForSeconds(Time.deltaTime);
        if (itemInventoryMaxCallback != null)
        {
            itemInventoryMaxCallback.Invoke(actualID);
            itemInventoryMaxCallback = null;
        }
    }

    /// <summary>
    /// Reservation needs an empty queue and either no stop-action phase or one that
    /// HasEnableMoveStopActionPhase allows.
    /// </summary>
    private bool IsEnabledReserveItem()
    {
        //選択肢にアイテムが含まれる場合,予約不可
        return (requestInventoryItemList.Count == 0 && (!player.status.HasPhaseType(PhaseChangeMasterData.eType.StopAction) || PhaseChangeMasterData.HasEnableMoveStopActionPhase(player.status)));
    }

    /// <summary>
    /// 予約したアイテムが使用可能か
    /// </summary>
    /// <returns>true: 使用可能</returns>
    public bool IsEnabledUseReservedItem(bool isPlayOnTurnMonsterSkill = false)
    {
        GamePlayerStatus playerStatus = GetPlayer().status;
        // Confusion is checked before Reversal and Drunk, so a confused player can be refused even
        // when those phases would allow use.
        bool hasConfusion = playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Confusion);
        if (hasConfusion)
        {
            // During a monster's turn skill, a confused player never uses the reserved item.
            if (isPlayOnTurnMonsterSkill)
            {
                return false;
            }
            // With a confusionSkipItemRate of 20, values 0–19 of the 0–99 range skip the item, a
            // 20% chance.
            int rateValue = Random.Range(0, 100);
            if (rateValue < DungeonsMasterManager.GetInstance().GetCommonMasterData().confusionSkipItemRate)
            {
                return false;
            }
        }
        // Reversal and Drunk allow use even under a stop-action phase.
        bool hasReversal = playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Reversal);
        if (hasReversal)
        {
            return true;
        }
        bool hasDrunk = playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk);
        if (hasDrunk)
        {
            return true;
        }
        return !playerStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction);
    }

    /// <summary>
    /// アイテム使用可能か
    /// </summary>
    /// <returns>true: 使用可能</returns>
    private bool IsEnabledUseItemState()
    {
        GamePlayerStatus playerStatus = GetPlayer().status;
        // Allowed when the player is not stopped, or when Iron or Reversal is present, and only
        // while the reservation queue is empty.
        if (!playerStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction) || playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron) || playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Reversal))
        {
            if(requestInventoryItemList.Count == 0)
            {
                return true;
            }
        }
        return false;
    }

    private bool IsEnabledUseSelectItemSkill(ItemContentView view, bool isShowDisableDescription = true)
    {
        ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(view.GetItemInfo().itemID);
        SkillMasterData skillData = SkillMasterManager.GetInstance().GetMasterData(itemMasterData.skillID);
        // An item whose skill has no onEnableFunction is always usable.
        if (skillData.onEnableFunction != null)
        {
            // Only a string result counts. bool.Parse accepts True or False in any case and throws
            // on other text, while a null or non-string result gives false.
            object retObj = skillData.onEnableFunction.call("Player", isShowDisableDescription);
            if (retObj != null && retObj.GetType() == typeof(string))
            {
                string ret = retObj as string;
                return bool.Parse(ret);
            }
        }
        else
        {
            return true;
        }

        return false;
    }

    private void ShowUseItemDialog(ItemContentView view, System.Action<bool> callback = null, bool enabledCheck = true)
    {
        StartCoroutine(ExecuteWaitCloseDialog(() =>
        {
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().ShowOverlay();
            // isShowOverlay records whether currentDragIndexArray is set when the dialog opens,
            // and is passed on to WaitHideDisableSkillDescriptionDialog.
            bool isShowOverlay = currentDragIndexArray != null;

            ShowItemRange(view);
            // The penalty is suspended unless in GameDragLineState or a pause request is already
            // pending. Cancel and the disabled path resume it, and a confirm leaves it for
            // UseItem's completion to resume.
            if (GetActiveState().gameObject.name != "GameDragLineState" &&
                !GameViewController.GetInstance().isPausePenaltyRequest)
            {
                GameViewController.GetInstance().SuspendPenalty();
            }

            // _isShowItemDescription and currrentSelectItemView stay set until one of the dialog's
            // outcomes clears them.
            _isShowItemDescription = true;
            currrentSelectItemView = view;
            ItemMasterData itemData = ItemMasterManager.GetInstance().GetMasterData(view.GetItemInfo().itemID);

            GameObject prefab = FileUtility.LoadResource("Prefabs/Game/ItemWindow_Content") as GameObject;
            GameObject go = NGUITools.AddChild(GameViewController.GetInstance().GetUiDialogPanel(), prefab);
            ItemContentView itemContent = go.GetComponent<ItemContentView>();
            itemContent.InitItemContent(view.GetItemInfo().itemID, view.GetItemInfo().actualItemID, itemData.icon, null);
            int count = 0;
            if (!string.IsNullOrEmpty(view.GetItemInfo().actualItemID))
            {
                count = player.GetUseItemHistory(view.GetItemInfo().actualItemID);
            }
            string useText = LocalizedStringManager.GetInstance().getLocalizedString("Game_InventoryButtonText_000");
            DialogController.GetInstance().ShowCommonItemSelectWindow(GameViewController.GetInstance().GetUiDialogPanel(),
                                                                      go,
                                                                      count,
                                                                      useText,
                                                                      itemData.GetLocalizedName(),
                                                                      itemData.GetLocalizedDescription(),
                                                                      "bottom",
                                                                      -100,
                                                                      () =>
                                                                      {
                                                                          // With enabledCheck, the skill is rechecked on
                                                                          // confirm with its disabled description shown.
                                                                          if (!enabledCheck || IsEnabledUseSelectItemSkill(view, true))
                                                                          {
                                                                              // The view is queued only while buttons are enabled.
                                                                              // Because they are disabled right after, a second
                                                                              // confirm cannot queue it twice.
                                                                              if (GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().IsEnabledButton())
                                                                              {
                                                                                  requestInventoryItemList.Add(view);
                                                                                  // TempItemView is activated just long enough to add
                                                                                  // the icon and start its show animation, then set
                                                                                  // inactive again if it was inactive before.
                                                                                  bool isTempItemActive = GameViewController.GetInstance().GetPlayerView().GetTempItemView().gameObject.activeSelf;
                                                                                  if (!isTempItemActive)
                                                                                  {
                                                                                      GameViewController.GetInstance().GetPlayerView().GetTempItemView().gameObject.SetActive(true);
                                                                                  }

                                                                                  GameViewController.GetInstance().GetPlayerView().GetTempItemView().AddItemContent(view.GetIconName(), true);
                                                                                  GameViewController.GetInstance().GetPlayerView().GetTempItemView().PlayShowAnimation();

                                                                                  if (!isTempItemActive)
                                                                                  {
                                                                                      GameViewController.GetInstance().GetPlayerView().GetTempItemView().gameObject.SetActive(false);
                                                                                  }
                                                                                  view.SetDisabledColor(Color.white);
                                                                                  GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);                                                                                  
                                                                                  view.PlayPreUseItem();

                                                                                  DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
                                                                              }
                                                                              DialogController.GetInstance().HideCommonWindow();
                                                                              _isShowItemDescription = false;
                                                                              currrentSelectItemView = null;
                                                                              GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().HideOverlay();
                                                                              HideItemRange();
                                                                              if (callback != null)
                                                                              {
                                                                                  callback(true);
                                                                              }
                                                                          }
                                                                          else
                                                                          {
                                                                              DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
                                                                              // A disabled skill waits for its description dialog
                                                                              // to close before cleaning up and reporting false.
                                                                              StartCoroutine(WaitHideDisableSkillDescriptionDialog(isShowOverlay, callback, true));
                                                                          }
                                                                      },
                                                                      () =>
                                                                      {
                                                                          // Cancelling clears the same state as a confirm, and
                                                                          // also resumes the penalty and reports false.
                                                                          DialogController.GetInstance().HideCommonWindow();
                                                                          _isShowItemDescription = false;
                                                                          currrentSelectItemView = null;
                                                                          GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().HideOverlay();
                                                                          HideItemRange();
                                                                          DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
                                                                          GameViewController.GetInstance().ResumePenalty();
                                                                          if (callback != null)
                                                                          {
                                                                              callback(false);
                                                                          }
                                                                      },
                                                                      true);
        }));
    }

    private IEnumerator WaitHideDisableSkillDescriptionDialog(bool isShowOverlay, System.Action<bool> callback = null, bool isRemoveOverlay = true)
    {
        //ヒールドロップのポーション使用時に先に閉じられてしまうため
        while (GameSkillFunctions.GetInstance().IsShowDisableSkillDescriptionDialog())
        {
            // Checks again every Time.deltaTime until GameSkillFunctions reports the dialog
            // hidden.
            yield return new WaitForSeconds(Time.deltaTime);
        }

        _isShowItemDescription = false;
        currrentSelectItemView = null;
        // Overlay removal depends only on isRemoveOverlay. UseItem passes false, leaving the
        // overlay as it is.
        if (isRemoveOverlay)
        {
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().HideOverlay();
        }
        HideItemRange();
        // Resumes the penalty, then reports false to a non-null callback.
        GameViewController.GetInstance().ResumePenalty();
        if (callback != null)
        {
            callback(false);
        }
    }
}
