/*
 * Runs the actions that Lua skill code calls through SLua, while members marked DoNotToLua stay
 * out of the bindings. These actions steal an item or gold from the player, run the Pako
 * item-recovery sequence, show dialogs, small messages, multi-select windows and quizzes, change
 * monster levels and positions, and read or write per-character unique data. Each asynchronous
 * action calls ResetCompleteFunction on entry and then OnCompleteFunction when its last callback
 * or coroutine ends. Targets are resolved by string: "Player" selects the player's status, and any
 * other value is looked up as a floor monster's unique ID in GameState. multiSelectWindowIndex and
 * correctAnswerIndex are shared between the quiz, multi-select and answer-check methods.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SLua;

public partial class GameSkillFunctions : MonoBehaviour
{
    /// <summary>
    /// Makes a monster steal either one inventory item or some gold from the player, depending on
    /// whether a valid gold range is given. Every branch finishes through OnCompleteFunction,
    /// either directly, after a dialog closes, or through the miss coroutine.
    /// </summary>
    [DoNotToLua]
    private void ExecuteStealPlayerItem(string caller, int rate, int stealGoldMin = -1, int stealGoldMax = -1, string itemID = null)
    {
        // Resets the completion state before the early exits below, so that each of them can
        // signal completion at once.
        ResetCompleteFunction();

        // Gold is stolen only when the minimum is positive and the maximum is not below it. The
        // default -1 arguments therefore select item theft.
        bool isStealGold = (stealGoldMin > 0 && (stealGoldMax >= stealGoldMin));

        // Nothing can be taken when item theft finds no items or gold theft finds zero gold, so
        // the skill completes with no effect.
        if ((!HasPlayerItem(false) && !isStealGold) || 
            (GameState.GetInstance().GetPlayer().gold == 0 && isStealGold != false))
        {
            OnCompleteFunction();
            return;
        }

        // A caller that is not a monster on the floor skips the whole steal and goes to the final
        // else branch, which completes immediately.
        GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(caller);
        if (status != null)
        {
            // Range with int bounds excludes the upper bound, so n is 1 to 100 and the check n <=
            // rate gives a chance of rate percent. For example, a rate of 30 succeeds on rolls 1
            // to 30.
            int n = UnityEngine.Random.Range(1, 100 + 1);

            // The debug flag sets n to 0, so any rate of 0 or more succeeds.
            if (GameState.GetInstance().IsDebugForceSuccessSkill())
            {
                n = 0;
            }

            // The guard flag is checked before the roll result, so a guarded player always blocks
            // the steal, even when the roll would have succeeded. The block shows a defense
            // animation and then completes after the same one-second delay used by the message.
            if (GameState.GetInstance().GetPlayer().status.GetUniqueDataDictionaryBoolValue("PhysicalPlayerStealGuard"))
            {
                float delay = 1f;

                string text = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonText_Skill_PhysicalPlayerStealGuard");
                ShowSmallMessageWindow(text, "Player", delay);

                Vector2 position = GameViewController.GetInstance().GetPlayerView().GetPosition();
                GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Defense);
                GameViewController.GetInstance().GetGameUIView().PlayGuardDisplay(position);
                DRAudioManager.GetInstance().PlaySE("dungeon_steal_guard");

                StartCoroutine(OnFinishShowStealMissAnimation(delay));
            }
            else if (n <= rate)
            {
                // The branch is entered when n <= rate. The steal itself runs only after any open
                // item description has been hidden, so the result dialog does not overlap it.
                GameState.GetInstance().WaitHideItemDescription(() =>
                {
            string text = null;
            if (!isStealGold)
            {
                // When itemID is given, the first matching inventory entry is used. When it is not
                // held or not given, index stays -1 and a random item is picked.
                int index = -1;
                List<InventoryItemInfo> playerItemList = GameState.GetInstance().GetPlayer().GetInventoryItemInfoList();
                if (!string.IsNullOrEmpty(itemID))
                {
                    for (int i = 0; i < playerItemList.Count; i++)
                    {
                        if (playerItemList[i].itemID == itemID)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                // Range with int bounds excludes the upper bound, so the random index is always a
                // valid position in the list.
                if (index < 0)
                {
                    index = UnityEngine.Random.Range(0, playerItemList.Count);
                }
                
                InventoryItemInfo info = playerItemList[index];
                ItemMasterData masterData = ItemMasterManager.GetInstance().GetMasterData(info.itemID);
                
                // An item is immune to theft when its master data marks it as infinitely available
                // or when its ID appears in the master protect list. Both cases show a miss and
                // complete after one second.
                bool isProtectedItemID = false;
                string[] protectStealItemIDArray = DRMasterManager.GetInstance().GetMasterData().protectStealItemIDArray;
                if ((protectStealItemIDArray != null) && (protectStealItemIDArray.Length > 0))
                {
                    isProtectedItemID = Array.IndexOf(protectStealItemIDArray, info.itemID) >= 0;
                }
                
                if (masterData.isInfiniteAvailable || isProtectedItemID)
                {
                    Vector2 position = GameViewController.GetInstance().GetPlayerView().GetPosition();
                    GameViewController.GetInstance().GetGameUIView().PlayMissDisplay(position);
                    StartCoroutine(OnFinishShowStealMissAnimation(1f));
                    // This return only leaves the lambda; completion comes from the coroutine
                    // started just above.
                    return;
                }
                // When the stolen item is the one the player has requested to use, that pending
                // use is cancelled before the item leaves the inventory.
                ItemContentView lastRequestItem = GameState.GetInstance().GetLastRequestInventoryItem();
                if (lastRequestItem != null)
                {
                    var lastRequestItemInfo = lastRequestItem.GetItemInfo();
                    if (lastRequestItemInfo.actualItemID == info.actualItemID)
                    {
                        GameState.GetInstance().CancelUseInventoryItem();
                    }
                }
                
                // The monster's drop info records the stolen item's ID together with its current
                // unbreakable use count, which is read before the item is removed.
                int remainingTurn = 0;
                
                remainingTurn = GameState.GetInstance().GetPlayer().GetUnbreakableItemUseCount(info.actualItemID);
                status.SetDropInfo(MonsterDropInfo.eDropType.Item, info.itemID, remainingTurn);
                
                // The item is removed by its list index, so index must still refer to the same
                // entry as info. Nothing between the lookup and this call changes the list.
                GameState.GetInstance().RemoveInventoryItem(index);
                
                text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_SkillText_Steal_000"), status.name, masterData.GetLocalizedName());
                
                // A light item is matched by substring in its skill ID. Only when it is the exact
                // item, by actualItemID, that is currently powering the player's Lamp phase change
                // is that phase removed and the darkness circle updated.
                if (masterData.skillID.Contains("Skill_ItemC") || masterData.skillID.Contains("Lamp"))
                {
                    BasePhaseChangeInfo phaseInfo = GameState.GetInstance().GetPlayer().status.FindPhaseChangeInfo(PhaseChangeMasterData.ePhaseChange.Lamp);
                    if(phaseInfo != null)
                    {
                        if(!string.IsNullOrEmpty(phaseInfo.actualItemID) 
                          && phaseInfo.actualItemID == info.actualItemID)
                        {
                            GameState.GetInstance().RemovePhaseChange("Player", PhaseChangeMasterData.ePhaseChange.Lamp);
                            GameState.GetInstance().UpdateDarknessCircle(null,0.2f);
                        }
                    }
                }
            }
            else
            {
                // For gold theft, a player holding the minimum or less loses everything. Otherwise
                // the maximum is capped at the player's gold, and the amount is rolled from an
                // inclusive range.
                int playerGold = GameState.GetInstance().GetPlayer().gold;
                int steal = 0;

                if (playerGold <= stealGoldMin)
                {
                    steal = playerGold;
                }
                else
                {
                    if (playerGold < stealGoldMax)
                    {
                        stealGoldMax = playerGold;
                    }
                    steal = UnityEngine.Random.Range(stealGoldMin, stealGoldMax + 1);

                    // The roll is rounded down: values from 11 to 99 go to tens and values above
                    // 100 go to hundreds, while 10 or less and exactly 100 are kept. For example,
                    // 57 becomes 50 and 345 becomes 300. This happens after capping, so the result
                    // never exceeds the player's gold.
                    if (steal > 10 && steal < 100)
                    {
                        steal = steal / 10 * 10;
                    }
                    else if (steal > 100)
                    {
                        steal = steal / 100 * 100;
                    }
                }

                // The stolen amount is given to the monster as its gold drop, so the same amount
                // leaves the player.
                GameState.GetInstance().GetPlayer().gold -= steal;
                status.SetDropGoldInfo(steal);

                text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_SkillText_Steal_001"), status.name, steal.ToString());
            }

            string[] texts = new string[1] { text };
            float delay = 2f;
            // The status UI is refreshed only after the two-second dialog has closed, followed by
            // completion.
            GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", delay, () =>
            {
                GameState.GetInstance().UpdateStatusUIWindow();

                OnCompleteFunction();
            });
                });
            }
            else
            {
                // A failed roll shows a miss over the player and completes after one second
                // through the same coroutine as the protected-item case.
                Vector2 position = GameViewController.GetInstance().GetPlayerView().GetPosition();
                GameViewController.GetInstance().GetGameUIView().PlayMissDisplay(position);
                StartCoroutine(OnFinishShowStealMissAnimation(1f));
            }
        }
        else
        {
            // The caller could not be found as a floor monster, so the skill completes with
            // nothing stolen.
            OnCompleteFunction();
        }
    }

    /// <summary>
    /// Waits the given number of seconds so that a miss or guard display can play out before the
    /// skill reports completion.
    /// </summary>
    [DoNotToLua]
    private IEnumerator OnFinishShowStealMissAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        OnCompleteFunction();
    }

    /// <summary>
    /// Adds a skill bonus value under the given key to the player or to a floor monster. An unknown
    /// monster ID is ignored.
    /// </summary>
    public void AddSkillBonusParam(string target, string key, int value)
    {
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }

        if (status != null)
        {
            status.AddSkillBonusParam(key, value);
        }
    }

    /// <summary>
    /// Clears a floor monster's drop info, for example the item or gold recorded by a steal. An
    /// unknown ID is ignored.
    /// </summary>
    public void ResetDropInfo(string target)
    {
        GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
        if (status != null)
        {
            status.ResetDropInfo();
        }
    }

    /// <summary>
    /// Sets the values used to revive a character: HP, rate, count and message. Nothing happens
    /// when the target is not found.
    /// </summary>
    public void SetResuscitationInfo(string target, int hp, int rate, int count, string text)
    {
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }

        if (status != null)
        {
            // The text argument is a localization key. Its localized string is formatted with the
            // character's name as {0} before it is stored.
            text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString(text), status.name);

            status.resuscitationHP = hp;
            status.resuscitationRate = rate;
            status.resuscitationText = text;
            status.resuscitationCount = count;
        }
    }

    /// <summary>
    /// Starts the Pako item-recovery sequence. Completion is signalled only after the close button
    /// runs OnClosePakoWindow and the coroutine it starts finishes its exit animation.
    /// </summary>
    public void ShowPakoWindow(int recoveryCount, bool isPurchased)
    {
	    // The flag stays set until OnClosePakoWindow clears it.
	    _isShowPakoWindow = true;
	    
        ResetCompleteFunction();

        // The recovery count is stored on the player before anything is shown.
        GameState.GetInstance().GetPlayer().itemRecoveryCount = recoveryCount;

        PakoView pakoView = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetPakoView();

        pakoView.SetPetDog(isPurchased);

        // During GameDragLineState, the current item-backup setting is saved in
        // _isBeforeItemBackUpFlgForPako and forced on. DelayAddInventoryItem restores it only if
        // that state is still active at the end.
        bool isStateMove = GameState.GetInstance().GetActiveState().gameObject.name == "GameDragLineState";
        if (isStateMove)
        {
            _isBeforeItemBackUpFlgForPako = PlayerParamsManager.GetInstance().IsUseUserItemsBackUp();
            PlayerParamsManager.GetInstance().SetUseUserItemsBackUp(true);
        }

        pakoView.SetActivePako(true);

        // The nested delays play the landing sounds 0.45 seconds apart: fall at 0, then bounces at
        // 0.45, 0.9 and 1.35 seconds. These run alongside the In animation, not before it.
        DRAudioManager.GetInstance().PlaySE("dungeon_yuryopako_falldown01");
        float delay = 0.45f;
        QUABERENActionDelay.Action(delay).Play(() =>
        {
            DRAudioManager.GetInstance().PlaySE("dungeon_yuryopako_bounce01");
            QUABERENActionDelay.Action(delay).Play(() =>
            {
                DRAudioManager.GetInstance().PlaySE("dungeon_yuryopako_bounce02");
                QUABERENActionDelay.Action(delay).Play(() =>
                {
                    DRAudioManager.GetInstance().PlaySE("dungeon_yuryopako_bounce03");
                });
            });
        });

        // The animations run as a callback chain, In, Dog, Bow, then DogIdle looping. Only after
        // Bow ends is the item view added, and its close callback leads to OnClosePakoWindow.
        pakoView.PlayAnimation(PakoView.eAnim.In, () =>
        {
            DRAudioManager.GetInstance().PlaySE("dungeon_yuryopako_move");

            QUABERENActionDelay.Action(0.1f).Play(() =>
            {
                DRAudioManager.GetInstance().PlaySE("dungeon_yuryopako_break");
            });

            pakoView.PlayAnimation(PakoView.eAnim.Dog, () =>
            {
                DRAudioManager.GetInstance().PlaySE("event_bark_pako");
                pakoView.PlayAnimation(PakoView.eAnim.Bow, () =>
                {
                    pakoView.PlayAnimation(PakoView.eAnim.DogIdle, null, 0);

                    // The callback runs when the added item view is closed. It plays the negative
                    // button sound, destroys the view and continues the sequence.
                    RoomViewController.GetInstance().AddItemView(() =>
                    {
                        DRAudioManager.GetInstance().PlaySE("system_button_negative");
                        RoomViewController.GetInstance().DestroyItemView();

                        OnClosePakoWindow();
                    });
                });
            });
        });
    }
    
    /// <summary>
    /// Clears the inventory and its view, then rebuilds both in a coroutine that also plays the
    /// recovery effect and the Pako exit.
    /// </summary>
    [DoNotToLua]
    public void OnClosePakoWindow()
    {
	    _isShowPakoWindow = false;
        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetPakoView().PlayAnimation(
            PakoView.eAnim.DogIdle, null);

        // The player inventory and the view contents are cleared together so that the rebuild
        // below does not duplicate entries.
        GameState.GetInstance().GetPlayer().ResetInventoryItem();
        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().ResetItemContents();

        StartCoroutine(DelayAddInventoryItem());
    }

    /// <summary>
    /// Rebuilds the inventory from the equipped items, shows the recovery effect and ends the Pako
    /// sequence. The waits let each view update settle before the next step reads it.
    /// </summary>
    [DoNotToLua]
    private IEnumerator DelayAddInventoryItem()
    {
        // Waits for about one frame's duration after the reset before items are added again.
        yield return new WaitForSeconds(Time.deltaTime);
        {
            var items = InventryItemManager.GetInstance().GetEquipedItems();
            foreach( var item in items)
            {
                GameState.GetInstance().GetPlayer().AddInventoryItemInfo(item.id, item.actualID, false, true);
            }
        }
        // Unbreakable item info is attached only after all equipped items have been re-added.
        GameState.GetInstance().GetPlayer().AddUnbreakableItemInfoReferenceInventory(false);

        List<InventoryItemInfo> infoList = GameState.GetInstance().GetPlayer().GetInventoryItemInfoList();
        foreach (InventoryItemInfo info in infoList)
        {
            ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(info.itemID);
            string icon = itemMasterData.icon;

            Action<ItemContentView> callback = GameState.GetInstance().OnTouchContent;

            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddItemContent(info.itemID, info.actualItemID, icon, callback, true);
        }

        float delay = 0.06f;
        yield return new WaitForSeconds(delay);

        // Remaining-turn labels are set 0.06 seconds after the contents are added, using the same
        // unbreakable info dictionary that the recovery effect reads later.
        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetItemContentsRemainingTurn(GameState.GetInstance().GetPlayer().GetUnbreakableItemInfoDictionary());

        float time = 1f;
        PakoView pakoView = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetPakoView();

        // The recovery call is passed true only when the Pako product state string equals the
        // InAppPurchase enum name.
        GameState.GetInstance().GetPlayer().RecoveryUnbreakableItemReusableTurn(PakoManager.GetInstance().GetPakoProductState() == PakoManager.ePakoProductState.InAppPurchase.ToString());

        delay = 0.5f;
        yield return new WaitForSeconds(delay);

        // The effect, the exit animations and OnCompleteFunction run only while the Pako is still
        // active. The three callbacks handle movement, a per-item bark and sound, and the final
        // recede, Box and Out_f chain.
        if ((pakoView != null) && pakoView.IsActivePako())
        {
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().PlayRecoveryItemContentsEffect(GameState.GetInstance().GetPlayer().GetUnbreakableItemInfoDictionary(), time, (distance, moveTime) =>
            {
                pakoView.PlayMoveAnimation(distance, moveTime);
            }, () =>
            {
                pakoView.PlayAnimation(PakoView.eAnim.Bow_NoWan, null);
                DRAudioManager.GetInstance().PlaySE("event_bark_pako");
                DRAudioManager.GetInstance().PlaySE("dungeon_yuryopako_itemrecover");
            }, () =>
            {
                DRAudioManager.GetInstance().PlaySE("dungeon_yuryopako_recede");
                pakoView.PlayAnimation(PakoView.eAnim.Box, () =>
                {
                    DRAudioManager.GetInstance().PlaySE("dungeon_yuryopako_falldown02");
                    pakoView.PlayAnimation(PakoView.eAnim.Out_f, () =>
                    {
                        pakoView.ResetPosition();
                        pakoView.SetActivePako(false);

                        // Restores the backup setting saved by ShowPakoWindow, checking the active
                        // state again because it may differ from the one at the start.
                        bool isStateMove = GameState.GetInstance().GetActiveState().gameObject.name == "GameDragLineState";
                        if(isStateMove)
                        {
                            PlayerParamsManager.GetInstance().SetUseUserItemsBackUp(_isBeforeItemBackUpFlgForPako);
                        }
                        
                        OnCompleteFunction();
                    });
                });
            });
        }
    }

    /// <summary>
    /// Shows a localized bottom dialog and completes once the dialog window is no longer shown,
    /// rather than when a callback from the dialog fires.
    /// </summary>
    public void ShowMessageDialog(string text, float delay = 0f,string addText = null)
    {
        string[] texts = new string[1];
        texts[0] = LocalizedStringManager.GetInstance().getLocalizedString(text);
        
        // When addText is given, it is localized as well and substituted into {0} of the main
        // text.
        if (string.IsNullOrEmpty(addText) == false)
        {
	        addText = LocalizedStringManager.GetInstance().getLocalizedString(addText);
	        texts[0] = string.Format(texts[0], addText);
        }

        ResetCompleteFunction();

        GameState.GetInstance().WaitHideItemDescription(() =>
        {
            // A delay of 0 selects the dialog overload without a delay. Any other value uses the
            // timed overload.
            if (delay == 0f)
            {
                GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", null);
            }
            else
            {
                GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", delay, null);
            }
            // The polling coroutine starts inside the callback, after the dialog has been
            // requested, so its first check already sees the window.
            StartCoroutine(OnCompleteShowMessageDialog(OnCompleteFunction));
        });
    }

    /// <summary>
    /// Polls about once per frame until the dialog UI reports no window shown, then invokes the
    /// callback when it is not null.
    /// </summary>
    [DoNotToLua]
    private IEnumerator OnCompleteShowMessageDialog(Action callback)
    {
        while (DialogController.GetInstance().dialogUI.IsShowWindow())
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Shows the name of the skill the caller is currently executing as a small message. Nothing is
    /// shown when there is none or when the monster is not found.
    /// </summary>
    public void ShowSkillName(string caller, float time = 0f, float offsetY = 0f)
    {
        SkillMasterData skillMasterData = null;
        if (caller == "Player")
        {
            skillMasterData = GameState.GetInstance().GetPlayer().status.GetDuringExecutionSkillData();
        }
        else
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(caller);
            if (status != null)
            {
                skillMasterData = status.GetDuringExecutionSkillData();
            }
        }

        if (skillMasterData != null)
        {
            string name = skillMasterData.name;
            // Magic-attribute skills have their name wrapped in a fixed format string before it is
            // localized in ShowSmallMessageWindow.
            if (skillMasterData.attribute == SkillMasterData.eAttribute.Magic)
            {
                name = string.Format("iSpell{0}", name);
            }
            ShowSmallMessageWindow(name, caller, time, true, offsetY);
        }
    }

    /// <summary>
    /// Shows a localized small message over the player or a monster, keyed by an ID that
    /// HideSmallMessageWindow can rebuild. A monster without a view gets position zero.
    /// </summary>
    public void ShowSmallMessageWindow(string text, string caller, float time = 0f, bool canOverlap = false, float offsetY = 0f)
    {
        // The ID starts as the caller. Monsters executing a skill get "_" plus the skill ID
        // appended, while the player never does, because the skill lookup below is made only for
        // monsters.
        string canOverlapUniqueID = caller;
        SkillMasterData skillMasterData = null;
        Vector2 position = Vector2.zero;
        if (caller == "Player")
        {
            position = GameViewController.GetInstance().GetPlayerView().GetPosition();
        }
        else
        {
            MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(caller);
            if (monsterView != null)
            {
                position = monsterView.GetPosition();
            }

            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(caller);
            if (status != null)
            {
                skillMasterData = status.GetDuringExecutionSkillData();
            }
        }

        if (skillMasterData != null)
        {
            canOverlapUniqueID = canOverlapUniqueID + "_" + skillMasterData.skillID;
        }
        // Windows that may overlap and close on a timer get the current time appended when their
        // ID is already open, so a second window is added instead of reusing the first. For
        // example, "M3_SkillA" becomes "M3_SkillA_12.5".
        if (canOverlap && (time > 0f) && DialogController.GetInstance().IsSmallMessageWindowOpen(canOverlapUniqueID))
        {
            canOverlapUniqueID = canOverlapUniqueID + "_" + Time.time.ToString();
        }

        // offsetY moves the window upward in the same units as the view position.
        if (offsetY != 0f)
        {
            position += Vector2.up * offsetY;
        }

        GameViewController.GetInstance().ShowSmallMessageWindow(canOverlapUniqueID, LocalizedStringManager.GetInstance().getLocalizedString(text), position, null, time, false);
    }

    /// <summary>
    /// Hides the small message whose ID is built the same way as in ShowSmallMessageWindow, caller
    /// plus an optional skill ID. Windows given a time suffix are not matched by this ID.
    /// </summary>
    public void HideSmallMessageWindow(string caller)
    {
        string canOverlapUniqueID = caller;
        SkillMasterData skillMasterData = null;

        if (caller != "Player")
        {
            GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(caller);
            if (status != null)
            {
                skillMasterData = status.GetDuringExecutionSkillData();
            }
        }

        // The skill ID must still be the one running when the window was shown, or the rebuilt ID
        // will not match.
        if (skillMasterData != null)
        {
            canOverlapUniqueID = canOverlapUniqueID + "_" + skillMasterData.skillID;
        }

        DialogController.GetInstance().HideSmallMessageWindow(canOverlapUniqueID);
    }

    /// <summary>
    /// Only show == true does anything. It closes any common window, then sets
    /// isShowDisableSkillDescriptionDialog until the dialog's close callback clears it.
    /// </summary>
    public void ShowDisableSkillDescriptionDialog(string text, bool show)
    {
        if (show)
        {
            DialogController.GetInstance().HideCommonWindow();
            isShowDisableSkillDescriptionDialog = true;

            string[] texts = new string[1];
            texts[0] = LocalizedStringManager.GetInstance().getLocalizedString(text);

            GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", () =>
            {
                isShowDisableSkillDescriptionDialog = false;
            });
        }
    }

    /// <summary>
    /// Stores a counter-skill text once per skill ID. Later calls with the same ID keep the first
    /// text.
    /// </summary>
    public void SetCounterSkillDialogText(string skillID, string text)
    {
        if (!counterSkillTextDictionary.ContainsKey(skillID))
        {
            counterSkillTextDictionary.Add(skillID, text);
        }
    }

    /// <summary>
    /// Parses result as an enum name, matching case exactly. An unknown name throws, which is
    /// logged here, and the previous result stays unchanged.
    /// </summary>
    public void SetChallengeMissionResult(string result)
    {
        try
        {
            GameState.GetInstance().challengeMissionResult = (GameState.eChallengeMissionResult)Enum.Parse(typeof(GameState.eChallengeMissionResult), result);
        }
        catch (Exception e)
        {
            Debug.LogError("GameSkillFunctions SetChallengeMissionResult result:" + result + " error:" + e.Message);
        }
    }

    /// <summary>
    /// Shows a multi-select window built from "|"-separated localization keys. It stores the chosen
    /// index and then completes.
    /// </summary>
    public void ShowMultiSelectWindow(string text, string param)
    {
        ResetCompleteFunction();

        // The inventory button is disabled only when it was enabled, and the same flag decides
        // whether it is enabled again after the choice.
        bool enabledButton = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().IsEnabledButton();
        if (enabledButton)
        {
            GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);
        }

        // Empty entries are dropped, so "A||B" gives two options. The index returned later counts
        // only the kept entries.
        string[] paramSplit = param.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < paramSplit.Length; i++)
        {
            paramSplit[i] = LocalizedStringManager.GetInstance().getLocalizedString(paramSplit[i]);
        }
        List<string> paramList = new List<string>(paramSplit);

        GameState.GetInstance().WaitHideItemDescription(() =>
        {
            DialogController.GetInstance().ShowCommonMultiSelectWindow(GameViewController.GetInstance().GetUiDialogPanel(), LocalizedStringManager.GetInstance().getLocalizedString(text), paramList, true, false, 0f, 0f, (index) =>
            {
                DialogController.GetInstance().HideCommonWindow();

                if (enabledButton)
                {
                    GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
                }

                // The index is stored before completion so that Lua can read it with
                // GetMultiSelectWindowIndex as soon as the action finishes.
                multiSelectWindowIndex = index;

                OnCompleteFunction();
            });
        });
    }

    public int GetMultiSelectWindowIndex()
    {
        return multiSelectWindowIndex;
    }

    /// <summary>
    /// Adds gold, or subtracts it when the value is negative, with no bound, then animates the
    /// display from the old total to the new one over the given time.
    /// </summary>
    public void AddPlayerGold(int gold, float time)
    {
        GamePlayer player = GameState.GetInstance().GetPlayer();
        int currentGold = player.gold;
        player.gold = player.gold + gold;

        GameState.GetInstance().PlayUpdateGoldAnimation(currentGold, player.gold, time);
    }

    /// <summary>
    /// Returns true as soon as a living monster that has appeared, and is visible unless
    /// includeInvisibleMonster is set, has a level at or above the given level. A null array gives
    /// false.
    /// </summary>
    public bool IsExistTargetLevelMonster(int level, bool includeInvisibleMonster)
    {
        GameEnemyStatus[] monsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
        if (monsterStatusArray != null)
        {
            foreach (var status in monsterStatusArray)
            {
                if (!status.IsDead() && status.isAppear)
                {
                    if (includeInvisibleMonster || !status.isInvisible)
                    {
                        if (status.monsterLevel >= level)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Raises the level of each monster in range by the given amount, optionally resetting HP, and
    /// refreshes its HP display. A "Player" target is ignored.
    /// </summary>
    public void AddLevel(string caller, string target, string range, int level, bool isResetHP)
    {
        // The range may be replaced when the caller is affected by reflection, so targets are
        // chosen from the adjusted range.
        range = UpdateRangeWhenReflectionSkill(caller, range);

        if (target != "Player")
        {
            GameBaseStatus[] statusArray = GameState.GetInstance().GetTargetsStatusAndUpdateInfluence(range, target, false, "All");
            foreach (var status in statusArray)
            {
                status.UpdateMonsterLevel(status.monsterLevel + level, isResetHP);
                
                MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorUniqueID);
                if (view != null)
                {
                    if (status.type == MonsterMasterData.eType.Boss)
                    {
                        view.GetHPBarView().SetMonsterLevel(status.monsterLevel);
                    }
                    view.SetHPInfo(status.currentHP, status.GetCurrentMaxHP(), status.type == MonsterMasterData.eType.Boss);
                    view.GetHPBarView().UpdateHPBar(status.currentHP);
                }
                
                // Boss monsters also update their level label, above, and play the expand
                // animation after 0.2 seconds.
                if (status.type == MonsterMasterData.eType.Boss)
                {
                    const float delay = 0.2f;
                    PlayBossExpandAnimation(status.floorUniqueID, delay);
                }
            }
        }
    }

    /// <summary>
    /// Returns the player's current drag column count from GameState.
    /// </summary>
    public int GetPlayerWalkCount()
    {
        return GameState.GetInstance().currentPlayerDragColum;
    }

    public int GetPlayerGold()
    {
        return GameState.GetInstance().GetPlayer().gold;
    }

    /// <summary>
    /// Calls the direction-aware search with a null direction. An empty or null result means that
    /// no neighbor was found, which IsExistNeighborMonster relies on.
    /// </summary>
    public string FindNeighborMonster(string caller, string monsterID, bool fuzzySearch, bool isPerforate, bool includeInvisible)
    {
        return FindNeighborMonsterWithDirection(caller, monsterID, fuzzySearch, isPerforate, includeInvisible, null);
    }

    public bool IsExistNeighborMonster(string caller, string monsterID, bool fuzzySearch, bool isPerforate, bool includeInvisible)
    {
        return !string.IsNullOrEmpty(FindNeighborMonster(caller, monsterID, fuzzySearch, isPerforate, includeInvisible));
    }

    /// <summary>
    /// Swaps the map positions of two floor monsters with an animation over the given time. When
    /// either ID is not found, it logs an error and completes at once.
    /// </summary>
    public void ExchangeTargetMonster(string caller, string target, float time)
    {
        ResetCompleteFunction();

        GameEnemyStatus callerStatus = GameState.GetInstance().GetFloorMonsterStatus(caller);
        GameEnemyStatus targetStatus = GameState.GetInstance().GetFloorMonsterStatus(target);

        if (callerStatus == null)
        {
            Debug.LogError("GameSkillFunctions caller is null. caller:" + caller);
            OnCompleteFunction();
            return;
        }

        if (targetStatus == null)
        {
            Debug.LogError("GameSkillFunctions target is null. target:" + target);
            OnCompleteFunction();
            return;
        }

        // The grid indexes are read before the swap, which moves both objects.
        Vector2 callerIndex = callerStatus.GetCurrentIndex();
        Vector2 targetIndex = targetStatus.GetCurrentIndex();
        ResetCompleteFunction();
        // After the swap animation ends, the monster status array and the item range are refreshed
        // so that they match the new positions before completion.
        GameState.GetInstance().ReplaceMapObject(callerIndex, targetIndex, true, () =>
        {
            GameState.GetInstance().UpdateCurrentMonsterStatusArray();
            GameState.GetInstance().UpdateItemRange();

            OnCompleteFunction();
        }, iTween.EaseType.easeOutCubic, time);
    }

    /// <summary>
    /// The unique-data accessors below all resolve the target the same way and then forward to its
    /// status. The target must name the player or a monster on the floor, because the status is
    /// used without a check.
    /// </summary>
    public void AddUniqueDataDictionaryIntValue(string target, string key, int val)
    {
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }
        // For a monster, status is the result of GetFloorMonsterStatus and is used directly.
        status.AddUniqueDataDictionaryIntValue(key, val);
    }

    public int GetUniqueDataDictionaryIntValue(string target, string key)
    {
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }
        return status.GetUniqueDataDictionaryIntValue(key);
    }

    public void AddUniqueDataDictionaryFloatValue(string target, string key, float val)
    {
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }
        status.AddUniqueDataDictionaryFloatValue(key, val);
    }

    public float GetUniqueDataDictionaryFloatValue(string target, string key)
    {
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }
        return status.GetUniqueDataDictionaryFloatValue(key);
    }

    public void AddUniqueDataDictionaryBoolValue(string target, string key, bool val)
    {
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }
        status.AddUniqueDataDictionaryBoolValue(key, val);
    }

    public bool GetUniqueDataDictionaryBoolValue(string target, string key)
    {
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }
        return status.GetUniqueDataDictionaryBoolValue(key);
    }

    public void AddUniqueDataDictionaryStringValue(string target, string key, string val)
    {
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }
        status.AddUniqueDataDictionaryStringValue(key, val);
    }

    public string GetUniqueDataDictionaryStringValue(string target, string key)
    {
        GameBaseStatus status = null;
        if (target == "Player")
        {
            status = GameState.GetInstance().GetPlayer().status;
        }
        else
        {
            status = GameState.GetInstance().GetFloorMonsterStatus(target);
        }
        return status.GetUniqueDataDictionaryStringValue(key);
    }

    /// <summary>
    /// Picks a random quiz in the group that has not been asked since the group's history was last
    /// reset, records it, and returns its ID as the group name plus a two-digit number.
    /// </summary>
    public string CalculateQuizID(string groupID)
    {
        int groupQuizCount = 0;

        // Counts consecutive quizzes by probing title keys "group_01_Title", "group_02_Title" and
        // so on, stopping at the first missing key, so numbers after a gap are never used.
        const int MaxQuizCount = 99;
        for (int i = 0; i < MaxQuizCount; i++)
        {
            string localizedStringID = string.Format("{0}_{1}_Title", groupID, (i + 1).ToString("D2"));
            if (LocalizedStringManager.GetInstance().IsExistLocalizedStringID(localizedStringID))
            {
                groupQuizCount++;
            }
            else
            {
                break;
            }
        }

        // Once the history holds as many entries as the group has quizzes, it is cleared, and
        // every quiz becomes a candidate again.
        List<int> historyList = null;
        if (GameState.GetInstance().quizIDHistoryDictionary.ContainsKey(groupID))
        {
            historyList = GameState.GetInstance().quizIDHistoryDictionary[groupID];
            if (historyList.Count >= groupQuizCount)
            {
                historyList = null;

                GameState.GetInstance().quizIDHistoryDictionary.Remove(groupID);

                Debug.Log("GameSkillFunctions CalculateQuizID history reset groupID:" + groupID);
            }
        }

        // The candidates are the indexes not in the history. For example, with three quizzes and a
        // history of [0, 2], only 1 is left, giving "group_02". At least one quiz must exist for
        // the pick below.
        List<int> targetQuizIndexList = new List<int>();
        for (int i = 0; i < groupQuizCount; i++)
        {
            if ((historyList == null) || (historyList.Contains(i) == false))
            {
                targetQuizIndexList.Add(i);
            }
        }

        int quizIndex = targetQuizIndexList[UnityEngine.Random.Range(0, targetQuizIndexList.Count)];

        if (!GameState.GetInstance().quizIDHistoryDictionary.ContainsKey(groupID))
        {
            GameState.GetInstance().quizIDHistoryDictionary.Add(groupID, new List<int>());
        }
        GameState.GetInstance().quizIDHistoryDictionary[groupID].Add(quizIndex);

        // The stored index is 0-based, while the ID uses index + 1 with two digits.
        string quizID = string.Format("{0}_{1}", groupID, (quizIndex + 1).ToString("D2"));
        return quizID;
    }

    /// <summary>
    /// Shows a three-answer quiz in a random order and records where the correct answer landed, for
    /// IsSelectCorrectAnswer to check.
    /// </summary>
    public void ShowQuizDialog(string quizID, string correctAddText = null,string incorrectAddTextA = null, string incorrectAddTextB = null)
    {
        string titleLocalizedID = string.Format("{0}_Title", quizID);

        List<string> answerList = new List<string>();
        answerList.Add(string.Format("{0}_CorrectAnswer", quizID));
        answerList.Add(string.Format("{0}_IncorrectAnswerA", quizID));
        answerList.Add(string.Format("{0}_IncorrectAnswerB", quizID));
        
        // This is a Fisher–Yates shuffle. Each step swaps position n with a random position from 0
        // to n, so all six orders of the three keys are equally likely.
        int n = answerList.Count;
        while (n > 1)
        {
            n--;
            int rand = UnityEngine.Random.Range(0, n + 1);
            string value = answerList[rand];
            answerList[rand] = answerList[n];
            answerList[n] = value;
        }

        string paramText = string.Empty;
        for (int i = 0; i < answerList.Count; i++)
        {
            // correctAnswerIndex is stored as the position plus one, and IsSelectCorrectAnswer
            // compares it with the index stored by the multi-select window.
            if (answerList[i].Contains("_CorrectAnswer"))
            {
                correctAnswerIndex = i + 1;
            }
            
            // An answer with add text is localized and formatted here. Any other answer is passed
            // on as its raw key and localized in ShowMultiSelectWindow.
            var text = answerList[i];
            if (text.Contains("_CorrectAnswer") &&
                !string.IsNullOrEmpty(correctAddText))
            {
                text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString(text),correctAddText );
            }
            else if (text.Contains("_IncorrectAnswerA") &&
                     !string.IsNullOrEmpty(incorrectAddTextA))
            {
                text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString(text),incorrectAddTextA );
            }
            else if (text.Contains("_IncorrectAnswerB") &&
                     !string.IsNullOrEmpty(incorrectAddTextB))
            {
                text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString(text),incorrectAddTextB );
            }

            // Answers are joined with "|" so that ShowMultiSelectWindow can split them back into
            // the same order.
            if (i >= 1)
            {
                paramText += "|";
            }
            paramText += text;
        }

        ShowMultiSelectWindow(titleLocalizedID, paramText);
    }

    /// <summary>
    /// Compares the stored correct position with the last multi-select choice, so it must be called
    /// after the quiz window has completed.
    /// </summary>
    public bool IsSelectCorrectAnswer()
    {
        return correctAnswerIndex == multiSelectWindowIndex;
    }

    /// <summary>
    /// Adds one to the upper bound because Range with int bounds excludes it, so 1 to 6 can return
    /// 6.
    /// </summary>
    public int RandomRangeIntValue(int from, int to)
    {
        return UnityEngine.Random.Range(from, to+1);
    }
    
    public float RandomRangeFloatValue(int from, int to)
    {
        // The ints are cast to select the float overload, which includes both ends, so 1 to 6
        // returns any value from 1.0 to 6.0.
        return UnityEngine.Random.Range((float)from, (float)to);
    }

    /// <summary>
    /// Reports whether a growing monster has reached its final growth stage. A missing target or a
    /// monster that does not grow counts as complete.
    /// </summary>
    public bool IsCompleteGrowUp(string target)
    {
        GameEnemyStatus status = GameState.GetInstance().GetFloorMonsterStatus(target);
        if (status != null)
        {
            if (status.IsGrowUpMonster())
            {
                // The drag column count is used only while the player is charging. Otherwise
                // growth is computed with 0 columns.
                int dragColumnNum = GameState.GetInstance().IsChargePlayerState() == false ? 0 : GameState.GetInstance().currentPlayerDragColum;
                int growIndex = status.CalculateGrowUpIndex(dragColumnNum);
                return (growIndex >= status.GetMaxGrowUpIndex());
            }
        }

        // Falls through to true for a missing monster or a monster that does not grow.
        return true;
    }
}
