/*
 * Runs the lock dungeon list screen. On entry it wires the list view's buttons, enables delete
 * mode only once the use guide flag is set, and, when the view requests it, shows at most one
 * guide one frame later; exit clears every callback it set. Guide choice depends on the save-data
 * guide flags and on counts of used and unused entries in lockDungeonList; an entry counts as used
 * when splitting it on "|" yields at least 7 non-empty fields. Selecting an entry stores it on the
 * parent state, updates the guide flags and moves to the detail state.
 */
using UnityEngine;
using System.Collections;

public class RoomMainMenuLockDungeonListState : StateMachine
{
    /// <summary>
    /// True only when the first share guide was shown during the current visit; reset on each entry
    /// and checked when an entry is selected.
    /// </summary>
    private bool isShowShareDungeonSpell1Guide;

    public RoomMainMenuLockDungeonListState() { }

    protected override void EvStateEnter()
    {
        RoomViewController.GetInstance().GetLockDungeonListView().onPressSpellButtonCallback = OnSpell;
        RoomViewController.GetInstance().GetLockDungeonListView().onPressSearchButtonCallback = OnSearch;
        RoomViewController.GetInstance().GetLockDungeonListView().onPressCloseButtonCallback = OnClose;
        RoomViewController.GetInstance().GetLockDungeonListView().SetOnPressLockDungeonListButtonCallback(OnPressLockDungeonListButton);
        LockDungeonListView view = RoomViewController.GetInstance().GetLockDungeonListView();
        SaveDataManager savedata = SaveDataManager.GetInstance();
        // The UseDungeonSpell flag becomes 1 when any entry is selected, so the delete mode button
        // stays disabled until the player has opened an entry once.
        if (savedata.PlayerParams.guide[DungeonSpellGuide.UseDungeonSpellKey] != 0)
        {
            view.onPressEnterDeleteModeButtonCallBack = OnPressEnterDeleteModeButton;
            view.EnableEnterDeleteModeButton(true);
        }
        else
        {
            view.onPressEnterDeleteModeButtonCallBack = null;
            view.EnableEnterDeleteModeButton(false);
        }

        isShowShareDungeonSpell1Guide = false;
        // The view's request is cleared at once, so re-entering the list does not run the guide
        // again unless the view sets the request anew.
        if (view.NeedsToShowGuide)
        {
            StartCoroutine(ShowGuideIfNecessary());
            view.NeedsToShowGuide = false;
        }

        view.UpdateTweetedTimeLimitLabel();
    }
    protected override void EvStateExit()
    {
        RoomViewController.GetInstance().GetLockDungeonListView().onPressSpellButtonCallback = null;
        RoomViewController.GetInstance().GetLockDungeonListView().onPressSearchButtonCallback = null;
        RoomViewController.GetInstance().GetLockDungeonListView().onPressCloseButtonCallback = null;
        RoomViewController.GetInstance().GetLockDungeonListView().SetOnPressLockDungeonListButtonCallback(null);
        RoomViewController.GetInstance().GetLockDungeonListView().onPressEnterDeleteModeButtonCallBack = null;
    }
    
    private IEnumerator ShowGuideIfNecessary()
    {
        yield return null;

        LockDungeonListView view = RoomViewController.GetInstance().GetLockDungeonListView();
        SaveDataManager saveDataManager = SaveDataManager.GetInstance();

        // Priority order, one guide per visit: the use guide when it is unseen and at least one
        // unused entry exists, else the search guide when it is unseen, else the first share guide
        // when it is unseen and at least one used entry exists. Example: use flag 0 with no unused
        // entries falls through to the search check.
        if (saveDataManager.PlayerParams.guide[DungeonSpellGuide.UseDungeonSpellKey] == 0
            && CalculateUnusedLockDungeonScrollCount() > 0)
        {
            view.ShowUseDungeonSpellGuide();
        }
        else if (saveDataManager.PlayerParams.guide[DungeonSpellGuide.SearchForDungeonSpellKey] == 0)
        {
            view.ShowSearchForDungeonSpellGuide();
        }
        else if (saveDataManager.PlayerParams.guide[DungeonSpellGuide.ShareDungeonSpell1Key] == 0)
        {
            int count = CalculateUsedLockDungeonScrollCount();
            if (count > 0)
            {
                view.ShowShareDungeonSpellGuide();
                isShowShareDungeonSpell1Guide = true; //ShareDungeonSpell1ガイドを表示したフラグを立てる
            }
        }
    }

    /// <summary>
    /// Counts entries with fewer than 7 non-empty "|" fields; with a null or empty list the result
    /// is 0.
    /// </summary>
    private int CalculateUnusedLockDungeonScrollCount()
    {
        int count = 0;

        var lockDungeonList = SaveDataManager.GetInstance().PlayerParams.lockDungeonList;
        if (lockDungeonList != null)
        {
            if (lockDungeonList.Count > 0)
            {
                for (int i = lockDungeonList.Count - 1; i >= 0; --i)
                {
                    string strdata = lockDungeonList[i];

                    // RemoveEmptyEntries drops empty fields, so "a||b" yields 2 fields, not 3.
                    string[] splitData = strdata.Split(new string[] { "|" },
                                                       System.StringSplitOptions.RemoveEmptyEntries);

                    const int USED_DUNGEON_DATA_LENGTH_MIN_VALUE = 7;
                    if (splitData.Length < USED_DUNGEON_DATA_LENGTH_MIN_VALUE)
                    {
                        // ロックダンジョンの数を取得
                        count += 1;
                    }
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Counts the entries the method above leaves out, so the two results add up to the list's
    /// Count.
    /// </summary>
    private int CalculateUsedLockDungeonScrollCount()
    {
        int count = 0;

        var lockDungeonList = SaveDataManager.GetInstance().PlayerParams.lockDungeonList;
        if (lockDungeonList != null)
        {
            if (lockDungeonList.Count > 0)
            {
                for (int i = lockDungeonList.Count - 1; i >= 0; --i)
                {
                    string strdata = lockDungeonList[i];

                    string[] splitData = strdata.Split(new string[] { "|" },
                                                       System.StringSplitOptions.RemoveEmptyEntries);

                    const int USED_DUNGEON_DATA_LENGTH_MIN_VALUE = 7;
                    if (splitData.Length >= USED_DUNGEON_DATA_LENGTH_MIN_VALUE)
                    {
                        // ロックダンジョンの数を取得
                        count += 1;
                    }
                }
            }
        }

        return count;
    }

    private void OnSpell()
    {
        ChangeState("RoomMainMenuLockDungeonInputSpellState");
    }

    private void OnSearch()
    {
        ChangeState("RoomMainMenuLockDungeonSearchSpellState");
    }

    private void OnPressLockDungeonListButton(string eventID, LockDungeonItemData data)
    {
        DRAudioManager.GetInstance().PlaySE("system_button_possitive");
        RoomMainMenuLockDungeonState parent = GetParentStateMachine() as RoomMainMenuLockDungeonState;
        parent.selectedEventID = eventID;
        parent.selectedItemData = data;

        SaveDataManager savedata = SaveDataManager.GetInstance();
        // ShareDungeonSpell1 is marked seen only when its guide was shown on this visit and the
        // selected entry is a used one, with at least 7 fields; the detail state checks this flag
        // to show the second share guide.
        if (savedata.PlayerParams.guide[DungeonSpellGuide.ShareDungeonSpell1Key] == 0 && isShowShareDungeonSpell1Guide)
        {
            string strdata = data.strdata;

            string[] splitData = strdata.Split(new string[] { "|" },
                                               System.StringSplitOptions.RemoveEmptyEntries);

            const int USED_DUNGEON_DATA_LENGTH_MIN_VALUE = 7;
            if (splitData.Length >= USED_DUNGEON_DATA_LENGTH_MIN_VALUE)
            {
                // ShareDungeonSpell1ガイドを見たフラグ設定
                savedata.PlayerParams.guide[DungeonSpellGuide.ShareDungeonSpell1Key] = 1;
            }
        }
        savedata.PlayerParams.guide[DungeonSpellGuide.UseDungeonSpellKey] = 1;

        ChangeState("RoomMainMenuLockDungeonDetailState");
    }

    /// <summary>
    /// Both closing and Escape hand control back to the parent's previous state with the negative
    /// sound.
    /// </summary>
    private void OnClose()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        RoomMainMenuLockDungeonState parent = GetParentStateMachine() as RoomMainMenuLockDungeonState;
        parent.ReturnPreviousState();
    }

    /// <summary>
    /// Switches to the delete state by type rather than by name.
    /// </summary>
    public void OnPressEnterDeleteModeButton()
    {
        ChangeState<RoomMainMenuLockDungeonDeleteState>();
    }

    public void EvPressEscapeKey()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative");

        RoomMainMenuLockDungeonState parent = GetParentStateMachine() as RoomMainMenuLockDungeonState;
        parent.ReturnPreviousState();
    }
}
