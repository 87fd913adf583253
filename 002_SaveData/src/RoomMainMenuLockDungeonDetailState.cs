/*
 * Drives the detail screen for one locked dungeon picked from the list. On entry it builds the
 * spell view from the selection stored on the parent RoomMainMenuLockDungeonState, wires the
 * view's buttons to this state's handlers and, one frame later, may show the second share guide.
 * The handlers go on to the spell-create state, go back to the list, delete an entry after a
 * confirm dialog, copy the spell to the clipboard, or record that an entry was tweeted. On exit,
 * tweeted entries are purged from save data, open detail windows are closed, callbacks are cleared
 * and the view is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoomMainMenuLockDungeonDetailState : StateMachine
{
    public RoomMainMenuLockDungeonDetailState() { }
    
    protected override void EvStateEnter()
    {
        var parent = GetParentStateMachine() as RoomMainMenuLockDungeonState;

        // selectedEventID and selectedItemData are written by the list state's
        // OnPressLockDungeonListButton just before it changes to this state.
        RoomViewController.GetInstance().AddLockDungeonSpellView(parent.selectedEventID, parent.selectedItemData);
        RoomViewController.GetInstance().GetLockDungeonSpellView().onPressYesCallback = OnYes;
        RoomViewController.GetInstance().GetLockDungeonSpellView().onPressNoCallback = OnNo;
        RoomViewController.GetInstance().GetLockDungeonSpellView().onPressGarbageCallback = OnGarbage;
        RoomViewController.GetInstance().GetLockDungeonSpellView().onPressCopyCallback = OnCopy;
        RoomViewController.GetInstance().GetLockDungeonSpellView().onUpdateTweetCallback = OnUpdateTweet;

        StartCoroutine(ShowGuideIfNecessary());
    }
    protected override void EvStateExit()
    {
        // Runs before the view teardown, so entries tweeted on this screen leave lockDungeonList
        // and the list view is rebuilt without them.
        DeleteTweetedDungeon();

        if (RoomViewController.GetInstance().IsItemDetailOpen())
        {
            RoomViewController.GetInstance().RemoveItemDetailWindow();
        }
        if (RoomViewController.GetInstance().IsEquipmentDetailOpen())
        {
            RoomViewController.GetInstance().RemoveEquipmentDetailWindow();
        }

        // Callbacks are detached before the view is destroyed, so the view holds no handlers of a
        // state that is no longer active.
        RoomViewController.GetInstance().GetLockDungeonSpellView().onPressYesCallback = null;
        RoomViewController.GetInstance().GetLockDungeonSpellView().onPressNoCallback = null;
        RoomViewController.GetInstance().GetLockDungeonSpellView().onPressGarbageCallback = null;
        RoomViewController.GetInstance().GetLockDungeonSpellView().onPressCopyCallback = null;
        RoomViewController.GetInstance().GetLockDungeonSpellView().onUpdateTweetCallback = null;
        RoomViewController.GetInstance().DestroyLockDungeonSpellView();
    }
    
    private IEnumerator ShowGuideIfNecessary()
    {
        // Waits one frame after the view was added in EvStateEnter before reading it.
        yield return null;

        LockDungeonSpellView view = RoomViewController.GetInstance().GetLockDungeonSpellView();

        SaveDataManager saveDataManager = SaveDataManager.GetInstance();

        // The second share guide appears only after the list state set ShareDungeonSpell1 to 1,
        // and at most once, because ShareDungeonSpell2 is set to 1 right after it is shown.
        if (saveDataManager.PlayerParams.guide[DungeonSpellGuide.ShareDungeonSpell1Key] == 1
            && saveDataManager.PlayerParams.guide[DungeonSpellGuide.ShareDungeonSpell2Key] == 0)
        {
            view.ShowShareDungeonSpellGuide();
            saveDataManager.PlayerParams.guide[DungeonSpellGuide.ShareDungeonSpell2Key] = 1;
        }
    }
    
    private void OnYes(SelectedLockDungeonInfo info)
    {
        List<string> list = SaveDataManager.GetInstance().PlayerParams.lockDungeonList;

        // An index outside lockDungeonList, or a null list, is logged and the press is ignored
        // without a state change.
        if (list == null ||
            info.dataIndex < 0 || SaveDataManager.GetInstance().PlayerParams.lockDungeonList.Count <= info.dataIndex)
        {
            Debug.LogError("RoomMainMenuLockDungeonDetailState OnYes lockDungeonList index out of range. info.dataIndex:" + info.dataIndex);
            return;
        }
        
        // 解除数上限チェック
        int lockDungeonId = int.Parse(info.dungeonID);
        // Stays -1 when no master data exists for the dungeon, and the unlock count below is then
        // looked up with -1.
        int folkCraftNo = -1;
        string dungeonId = DungeonsMasterData.ConvDungeonIdFromLockDungeonId(lockDungeonId);
        var data = DungeonsMasterManager.GetInstance().GetMasterData(dungeonId);
        if (data != null)
        {
            folkCraftNo = LockDungeonData.CalcFolkCraftNo(lockDungeonId, PlayerParamsManager.GetInstance().GetMyFolkCraftKey());
        }
        // Unlock cap: when the history already holds 99 or more unlocks for this dungeon and folk
        // craft number, an error alert is shown and the state does not change.
        if (LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(lockDungeonId, folkCraftNo) >= 99)
        {
            string descString = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_025");
            RoomViewController.GetInstance().AddErrorAlert(descString);
            return;
        }

        RoomMainMenuLockDungeonState parent = GetParentStateMachine() as RoomMainMenuLockDungeonState;
        // The chosen entry is kept on the parent so it is still reachable after the change to the
        // create-spell state.
        parent.selectedLockDungeonInfo = info;

        RoomViewController.GetInstance().DestroyLockDungeonView();

        DRAudioManager.GetInstance().PlaySE("system_button_possitive");

        ChangeState("RoomMainMenuLockDungeonCreateSpellState");
    }
    
    private void OnNo()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        ChangeState("RoomMainMenuLockDungeonListState");
    }

    /// <summary>
    /// Asks for confirmation before deleting an entry; the alert panel is pinned to render queue
    /// 5000 while the dialog is open, and both answers set it back to Automatic.
    /// </summary>
    private void OnGarbage(SelectedLockDungeonDeleteInfo info)
    {
        GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;
        layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        layer.GetComponent<UIPanel>().startingRenderQueue = 5000;

        //窗口を少し大きくする
        RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3f, 3f, 1f);

        string desc = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_005"), info.name, info.level);
        DialogController.GetInstance().ShowCommonSelectWindow(layer, desc, "center", 0, false, () =>
        {
            // Two indices are used: dataIndex removes the entry from save data, deleteIndex
            // removes the row from the view.
            SaveDataManager.GetInstance().PlayerParams.removeLockDungeon(info.dataIndex);
            RoomViewController.GetInstance().RemoveLockDungeonItemAndUpdatePosition(info.deleteIndex);
            DRAudioManager.GetInstance().PlaySE("system_button_possitive");
            DialogController.GetInstance().HideCommonWindow();
            layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;

            var parent = this.GetParentStateMachine() as RoomMainMenuLockDungeonState;
            // After the delete, expiration data is saved again and the list view is rebuilt from
            // scratch before returning to the list state.
            parent.UpdateExpirationDateSaveData();

            RoomViewController.GetInstance().DestroyLockDungeonView();
            RoomViewController.GetInstance().AddLockDungeonView();

            ChangeState("RoomMainMenuLockDungeonListState");
        }, () =>
        {
            DRAudioManager.GetInstance().PlaySE("system_button_negative");
            DialogController.GetInstance().HideCommonWindow();
            layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
        });
        DialogController.GetInstance().dialogUI.GetMessageWindowView().UpdateLbTxtPos(23f);
        DialogController.GetInstance().ShowCommonOverlay();
    }
    
    /// <summary>
    /// Copies the spell text and shows a notice; the alert panel gets queue 9402 and the big-reward
    /// overlay 9401, so the notice draws just above the overlay until closing puts both back to
    /// Automatic and removes the modal.
    /// </summary>
    private void OnCopy(string spell)
    {
        ClipboardPlugin.SetTextToClipboard(spell);

        DialogController.GetInstance().dialogUI.AddModal();
        // Moves the alert panel to x 0, y 0 while keeping its z.
        RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0, 0, RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
        // ShowCommonWindow takes the message lines as a string array, here a single line.
        string[] str = { string.Empty };
        str[0] = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_011");

        GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;
        layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        layer.GetComponent<UIPanel>().startingRenderQueue = 9402;

        GameObject overlayLayer = DialogController.GetInstance().dialogUI.bigrewardPannelPref;
        overlayLayer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        overlayLayer.GetComponent<UIPanel>().startingRenderQueue = 9401;

        DialogController.GetInstance().ShowCommonWindow(layer, str, "center", 0, false, 0f, () =>
        {
            DialogController.GetInstance().dialogUI.RemoveModal();
            layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
            overlayLayer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
        });
        DialogController.GetInstance().dialogUI.SetPivotCenter();
    }
    
    /// <summary>
    /// Records the tweeted entry by its save string; a string already in tweetsAlreadyLockDungeons
    /// is not added twice. A bad index is logged with the list count, which is reported as 0 when
    /// the list is null.
    /// </summary>
    private void OnUpdateTweet(int index)
    {
        List<string> list = SaveDataManager.GetInstance().PlayerParams.lockDungeonList;

        if (list != null && 0 <= index && index < list.Count)
        {
            if (!SaveDataManager.GetInstance().PlayerParams.tweetsAlreadyLockDungeons.Contains(list[index]))
            {
                SaveDataManager.GetInstance().PlayerParams.tweetsAlreadyLockDungeons.Add(list[index]);
            }
        }
        else
        {
            int count = 0;
            if (list != null)
            {
                count = list.Count;
            }
            Debug.LogError("RoomMainMenuLockDungeonDetailState OnUpdateTweet error lockDungeonList.Count:" + count + " index:" + index);
        }
    }

    /// <summary>
    /// Removes every entry whose string is in tweetsAlreadyLockDungeons, one per call: it finds the
    /// first match, removes it and calls itself until none remain. Only the outermost call rebuilds
    /// the list view, and only when it removed something. Example: list [A, B, C] with A and C
    /// tweeted removes A, then C at index 1, then finds nothing, and the view is rebuilt once.
    /// </summary>
    private void DeleteTweetedDungeon(bool isRecursion = false)
    {
        int index = -1;

        SaveData.PlayerParams param = SaveDataManager.GetInstance().PlayerParams;
        var list = param.lockDungeonList;
        for (int i = 0; i < list.Count; i++)
        {
            if (param.tweetsAlreadyLockDungeons.Contains(list[i]))
            {
                index = i;
                break;
            }
        }
        
        if (index >= 0)
        {
            param.removeLockDungeon(index);
            DeleteTweetedDungeon(true);
            if (isRecursion == false)
            {
                RoomViewController.GetInstance().DestroyLockDungeonView();
                RoomViewController.GetInstance().AddLockDungeonView();
            }
        }
    }

    /// <summary>
    /// Escape is ignored while a tweet is in progress or the tweet bonus view exists; otherwise it
    /// behaves like the No button.
    /// </summary>
    public void EvPressEscapeKey()
    {
        if (RoomViewController.GetInstance().GetLockDungeonSpellView().isTweeting
            || RoomViewController.GetInstance().IsExistsTweetBonusPresentView())
        {
            // ツイート中かTweetボーナス演出が流れている場合は戻れない
            return;
        }

        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        ChangeState("RoomMainMenuLockDungeonListState");
    }
}
