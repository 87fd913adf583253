/*
 * Opens and closes the room screen's overlay views and configures its header buttons. Most
 * prefab-based views are loaded with FileUtility.LoadResource and added under a panel with
 * NGUITools.AddChild. The stored GameObject field then serves as the open flag that the Is...Open
 * and Get... methods check. The monster and set-equip collections are different: they are existing
 * objects that get activated and moved on screen, then parked at y -10000 and deactivated. Most
 * open methods log a non-playable entry with updateForcePlayableHistory(false). Most close methods
 * reverse this by marking the game playable, or by logging a forced playable entry when it already
 * is, so calls are expected in Add/Destroy pairs. Button setters place each button's child named
 * "Button" according to the hikkoshiEnable master flag and IsEnableInviteButton.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System;
using System.Security.Cryptography.X509Certificates;

using UnityEngine;
using PointGroup = System.String;


public partial class RoomViewController : MonoBehaviour
{
    /// <summary>
    /// Returns null when the inventory object is absent; otherwise it returns whatever SellView
    /// component that object carries, which can itself be null.
    /// </summary>
    public SellView GetSellView()
    {
        if (_roomInventory == null)
        {
            return null;
        }
        return _roomInventory.GetComponent<SellView>();
    }

    /// <summary>
    /// The collection object is not instantiated here: it is activated and initialized in place,
    /// and DestroyMonsterCollection reverses each of these steps.
    /// </summary>
    public void AddMonsterCollection()
    {
        statusView.Hide();

        _roomMonsterCollection.SetActive(true);
        MonsterCollectionView monsterCollectionView = _roomMonsterCollection.GetComponent<MonsterCollectionView>();

        monsterCollectionView.Initialize();

        // The move to the origin is deferred by Time.deltaTime seconds through the delay helper,
        // so the view becomes visible only after Initialize has had that delay to run.
        QUABERENActionDelay.Action(Time.deltaTime).Play(new Action(() =>
        {
            _roomMonsterCollection.transform.localPosition = new Vector3(0f, 0f, 0f);
        }));

        // The message panel and dialog window stay hidden while the collection is open;
        // DestroyMonsterCollection re-enables only the message panel.
        roomMessagePannelPref.SetActive(false);
        DialogController.GetInstance().dialogUI.SetWindowActive(false);
        DebugUtility.updateForcePlayableHistory(false);
    }

    public MonsterCollectionView GetMonsterCollectionView()
    {
        if (_roomMonsterCollection != null)
        {
            return _roomMonsterCollection.GetComponent<MonsterCollectionView>();
        }
        return null;
    }

    /// <summary>
    /// Parking the object at y -10000 before deactivating means a later Add starts it off-screen
    /// until the deferred move brings it back to the origin.
    /// </summary>
    public void DestroyMonsterCollection()
    {
        statusView.Show();

        _roomMonsterCollection.transform.localPosition = new Vector3(0f, -10000f, 0f);
        _roomMonsterCollection.SetActive(false);
        MonsterCollectionView monsterCollectionView = _roomMonsterCollection.GetComponent<MonsterCollectionView>();
        monsterCollectionView.Dispose();
        roomMessagePannelPref.SetActive(true);

        // If the game was marked not playable, it is set playable and a normal history entry is
        // logged; otherwise only a forced playable entry is logged. The same block closes most of
        // the Destroy methods below.
        if (!EventSequenceFunctions.GetInstance().isGamePlayable)
        {
            EventSequenceFunctions.GetInstance().isGamePlayable = true;
            DebugUtility.updatePlayableHistory(true);
        }
        else
        {
            DebugUtility.updateForcePlayableHistory(true);
        }
    }

    /// <summary>
    /// Follows the same flow as AddMonsterCollection, except that SetActive(true) also sits inside
    /// the delayed action, so Initialize runs while the object is still inactive.
    /// </summary>
    public void AddSetEquipCollection()
    {
        statusView.Hide();

        SetEquipCollectionView setEquipCollectionView = _roomSetEquipCollection.GetComponent<SetEquipCollectionView>();
        setEquipCollectionView.Initialize();

        QUABERENActionDelay.Action(Time.deltaTime).Play(new Action(() =>
        {
            _roomSetEquipCollection.SetActive(true);
            _roomSetEquipCollection.transform.localPosition = new Vector3(0f, 0f, 0f);
        }));

        roomMessagePannelPref.SetActive(false);
        DialogController.GetInstance().dialogUI.SetWindowActive(false);
        DebugUtility.updateForcePlayableHistory(false);
    }

    public SetEquipCollectionView GetSetEquipCollectionView()
    {
        if (_roomSetEquipCollection != null)
        {
            return _roomSetEquipCollection.GetComponent<SetEquipCollectionView>();
        }
        return null;
    }

    public void DestroySetEquipCollection()
    {
        statusView.Show();

        _roomSetEquipCollection.transform.localPosition = new Vector3(0f, -10000f, 0f);
        _roomSetEquipCollection.SetActive(false);
        SetEquipCollectionView setEquipCollectionView = _roomSetEquipCollection.GetComponent<SetEquipCollectionView>();
        setEquipCollectionView.Dispose();
        roomMessagePannelPref.SetActive(true);

        if (!EventSequenceFunctions.GetInstance().isGamePlayable)
        {
            EventSequenceFunctions.GetInstance().isGamePlayable = true;
            DebugUtility.updatePlayableHistory(true);
        }
        else
        {
            DebugUtility.updateForcePlayableHistory(true);
        }
    }

    /// <summary>
    /// Creates the view only when none exists, so repeated calls do nothing; the non-null
    /// _optionView is what IsOptionOpen reports.
    /// </summary>
    public void AddOption(GameObject panel)
    {
        if (_optionView == null)
        {
            // The status bar is hidden only in the RoomState sub-state, and DestroyOption applies
            // the same check when showing it again.
            string currentSubStateName = App.GetInstance().GetCurrentSubState().name;
            if (currentSubStateName == "RoomState")
            {
                statusView.Hide();
            }

            var uiPref = FileUtility.LoadResource(optionPrefName) as GameObject;
            _optionView = NGUITools.AddChild(panel, uiPref);
            var optionView = _optionView.GetComponent<OptionView>();

            // These three flags are read each time the view is created and handed to Initialize.
            var bFieldWarpFlag = DRMasterManager.GetInstance().GetMasterData().isUnlockMaroyakaGoki;
            var bAutoDemoSkip = DRMasterManager.GetInstance().GetMasterData().isUnlockAutoEventSkip;
            var isEnableRecordingMode = DRMasterManager.GetInstance().IsEnableRecordingMode();
            optionView.Initialize(bFieldWarpFlag, bAutoDemoSkip, isEnableRecordingMode);
            DebugUtility.updateForcePlayableHistory(false);
        }
    }

    public OptionView GetOptionView()
    {
        if (_optionView != null)
        {
            return _optionView.GetComponent<OptionView>();
        }
        return null;
    }

    /// <summary>
    /// The field is cleared right after Destroy, so IsOptionOpen reports closed at once, even
    /// though Unity removes the object only at the end of the frame.
    /// </summary>
    public void DestroyOption()
    {
        Destroy(_optionView);
        _optionView = null;

        string currentSubStateName = App.GetInstance().GetCurrentSubState().name;
        if (currentSubStateName == "RoomState")
        {
            statusView.Show();
            statusView.updateAll(false);
        }

        if (!EventSequenceFunctions.GetInstance().isGamePlayable)
        {
            EventSequenceFunctions.GetInstance().isGamePlayable = true;
            DebugUtility.updatePlayableHistory(true);
        }
        else
        {
            DebugUtility.updateForcePlayableHistory(true);
        }
    }

    public bool IsOptionOpen()
    {
        if (_optionView != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Follows the same lifecycle as AddOption. The instance is scaled by 3 on every axis after
    /// parenting, so a prefab one unit wide becomes three units wide in panel space.
    /// </summary>
    public void AddInviteMenu(GameObject panel)
    {
        if (_inviteMenuView == null)
        {
            string currentSubStateName = App.GetInstance().GetCurrentSubState().name;
            if (currentSubStateName == "RoomState")
            {
                statusView.Hide();
            }

            var uiPref = FileUtility.LoadResource(inviteMenuPrefName) as GameObject;
            _inviteMenuView = NGUITools.AddChild(panel, uiPref);
            _inviteMenuView.transform.localScale = Vector3.one * 3;
            InvitationMenuView inviteMenuView = _inviteMenuView.GetComponent<InvitationMenuView>();
            inviteMenuView.Initialize();
            DebugUtility.updateForcePlayableHistory(false);
        }
    }

    public InvitationMenuView GetInviteMenuView()
    {
        if (_inviteMenuView != null)
        {
            return _inviteMenuView.GetComponent<InvitationMenuView>();
        }
        return null;
    }

    public void DestroyInviteMenu()
    {
        Destroy(_inviteMenuView);
        _inviteMenuView = null;

        string currentSubStateName = App.GetInstance().GetCurrentSubState().name;
        if (currentSubStateName == "RoomState")
        {
            statusView.Show();
            statusView.updateAll(false);
        }

        if (!EventSequenceFunctions.GetInstance().isGamePlayable)
        {
            EventSequenceFunctions.GetInstance().isGamePlayable = true;
            DebugUtility.updatePlayableHistory(true);
        }
        else
        {
            DebugUtility.updateForcePlayableHistory(true);
        }
    }

    /// <summary>
    /// Unlike the invite menu, this window does not hide the status bar, and its destroy method
    /// does not show it again.
    /// </summary>
    public void AddInviteSpellInputWindow(GameObject panel)
    {
        if (_inviteSpellInputView == null)
        {
            var uiPref = FileUtility.LoadResource(inviteSpellInputPrefName) as GameObject;
            _inviteSpellInputView = NGUITools.AddChild(panel, uiPref);
            _inviteSpellInputView.transform.localScale = Vector3.one * 3f;
            InvitationSpellInputView invitationSpellInputView = _inviteSpellInputView.GetComponent<InvitationSpellInputView>();
            invitationSpellInputView.Initialize();
            DebugUtility.updateForcePlayableHistory(false);
        }
    }

    public InvitationSpellInputView GetInviteSpellInputView()
    {
        if (_inviteSpellInputView != null)
        {
            return _inviteSpellInputView.GetComponent<InvitationSpellInputView>();
        }
        return null;
    }

    public void DestroyInviteSpellInputWindow()
    {
        Destroy(_inviteSpellInputView);
        _inviteSpellInputView = null;

        if (!EventSequenceFunctions.GetInstance().isGamePlayable)
        {
            EventSequenceFunctions.GetInstance().isGamePlayable = true;
            DebugUtility.updatePlayableHistory(true);
        }
        else
        {
            DebugUtility.updateForcePlayableHistory(true);
        }
    }

    /// <summary>
    /// With isMessageView left false, the instance is scaled to 3; passing true keeps the scale it
    /// received when it was added under the panel.
    /// </summary>
    public void AddThanksSpellMenu(GameObject panel, bool isMessageView = false)
    {
        if (_thanksSpellMenuView == null)
        {
            string currentSubStateName = App.GetInstance().GetCurrentSubState().name;
            if (currentSubStateName == "RoomState")
            {
                statusView.Hide();
            }

            var uiPref = FileUtility.LoadResource(thanksSpellMenuPrefName) as GameObject;
            _thanksSpellMenuView = NGUITools.AddChild(panel, uiPref);

            if (isMessageView == false)
                _thanksSpellMenuView.transform.localScale = Vector3.one * 3f;


            ThanksSpellMenuView thanksSpellMenuView = _thanksSpellMenuView.GetComponent<ThanksSpellMenuView>();
            thanksSpellMenuView.Initialize();
            DebugUtility.updateForcePlayableHistory(false);
        }
    }

    public ThanksSpellMenuView GetThanksSpellMenuView()
    {
        if (_thanksSpellMenuView != null)
        {
            return _thanksSpellMenuView.GetComponent<ThanksSpellMenuView>();
        }
        return null;
    }

    public void DestroyThanksSpellMenu()
    {
        Destroy(_thanksSpellMenuView);
        _thanksSpellMenuView = null;

        string currentSubStateName = App.GetInstance().GetCurrentSubState().name;
        if (currentSubStateName == "RoomState")
        {
            statusView.Show();
            statusView.updateAll(false);
        }

        if (!EventSequenceFunctions.GetInstance().isGamePlayable)
        {
            EventSequenceFunctions.GetInstance().isGamePlayable = true;
            DebugUtility.updatePlayableHistory(true);
        }
        else
        {
            DebugUtility.updateForcePlayableHistory(true);
        }
    }

    /// <summary>
    /// The completion callback runs only when isComplete is true and a callback is set; every other
    /// case falls to the cancel/error callback if one is set. Both are cleared afterwards, so each
    /// registration fires at most once.
    /// </summary>
    public void OnRestoreItemFinished(bool isComplete)
    {
        if (isComplete && onRestoreItemComplete != null)
        {
            onRestoreItemComplete();
        }
        else if (onRestoreItemCancelOrError != null)
        {
            onRestoreItemCancelOrError();
        }

        onRestoreItemComplete = null;
        onRestoreItemCancelOrError = null;
    }

    #region Limited

    /// <summary>
    /// Opening only happens when no list exists. It first destroys the executed multi events, sets
    /// ActorManager.isSSActive (which RemoveLockDungeonView clears), resets the layer render queues
    /// and hides the status bar.
    /// </summary>
    public void AddLockDungeonView(bool isAlertFull = true)
    {
        if (_lockDungeonView == null)
        {
            MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
            ActorManager.isSSActive = true;
            ResetLayerRenderQueue();
            statusView.Hide();

            var pref = FileUtility.LoadResource(limitedDungeonSelectPrefName) as GameObject;
            // The scale is set on the loaded prefab asset itself, before instantiation, so the
            // copy starts at unit scale. The detail window panel is also reset, because the spell
            // and search-info views are later parented to it.
            pref.transform.localScale = new Vector3(1f, 1f, 1f);
            roomDetailWindowMenuPannelPref.transform.localScale = new Vector3(1f, 1f, 1f);
            _lockDungeonView = NGUITools.AddChild(roomContentsMenuPannelPref, pref);

            LockDungeonListView lockDungeonListView = _lockDungeonView.GetComponent<LockDungeonListView>();
            lockDungeonListView.Initialize(isAlertFull);
        }
    }

    public LockDungeonListView GetLockDungeonListView()
    {
        if (_lockDungeonView != null)
        {
            return _lockDungeonView.GetComponent<LockDungeonListView>();
        }
        return null;
    }

    /// <summary>
    /// Returns the stored field as it is, with no null check.
    /// </summary>
    public GameObject GetLimitedDungeonContentPref()
    {
        return _limitedDungeonContentPref;
    }

    /// <summary>
    /// Tears the list down without touching the playable flag; DestroyLockDungeonView wraps this
    /// call and adds the playable restore. Items are removed through the list view before its
    /// object is destroyed.
    /// </summary>
    public void RemoveLockDungeonView()
    {
        if (_lockDungeonView == null)
        {
            return;
        }

        ActorManager.isSSActive = false;

        var lockDungeonListView = _lockDungeonView.GetComponent<LockDungeonListView>();
        lockDungeonListView.RemoveAllItems();
        Destroy(_lockDungeonView);
        _lockDungeonView = null;

        statusView.Show();
    }

    /// <summary>
    /// Returns early when no list exists, so the playable flag is left unchanged in that case.
    /// </summary>
    public void DestroyLockDungeonView(bool hasLockDungeonEvent = false)
    {
        if (_lockDungeonView == null)
        {
            return;
        }

        RemoveLockDungeonView();

        if (!EventSequenceFunctions.GetInstance().isGamePlayable)
        {
            EventSequenceFunctions.GetInstance().isGamePlayable = true;
            DebugUtility.updatePlayableHistory(true);
        }
        else
        {
            DebugUtility.updateForcePlayableHistory(true);
        }
    }

    /// <summary>
    /// Hides or shows the list without destroying it, so its items survive; nothing happens when no
    /// list exists.
    /// </summary>
    public void SetActiveLockDungeonView(bool isActive)
    {
        if (_lockDungeonView != null)
        {
            _lockDungeonView.SetActive(isActive);
        }
    }

    /// <summary>
    /// Must be started as a coroutine. It polls every Time.deltaTime seconds until the event
    /// sequence stops playing, then clears isLockDungeonInputDemoPlaying. One more wait passes
    /// after that before the coroutine ends.
    /// </summary>
    public IEnumerator OnLockDungeonInputEventComplete()
    {
        var isEnd = false;
        while (!isEnd)
        {
            if (EventSequenceFunctions.GetInstance().isPlaying == false)
            {
                EventSequenceFunctions.GetInstance().isLockDungeonInputDemoPlaying = false;
                isEnd = true;
            }

            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    /// <summary>
    /// The index goes unchanged to the list view; nothing happens when the list is closed.
    /// </summary>
    public void RemoveLockDungeonItemAndUpdatePosition(int index)
    {
        if (_lockDungeonView != null)
        {
            LockDungeonListView lockDungeonListView = _lockDungeonView.GetComponent<LockDungeonListView>();
            lockDungeonListView.RemoveItemAndUpdatePosition(index);
        }
    }

    public bool IsLockDungeonViewOpen()
    {
        if (_lockDungeonView != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// ReadyForStart is called before creation, and DestroyLockDungeonSpellView pairs it with
    /// FinishThenRelease. The view is parented to the detail window panel and scaled 8 in x and y.
    /// Its component is cached in _spellView, which GetLockDungeonSpellView returns.
    /// </summary>
    public void AddLockDungeonSpellView(string demoID, LockDungeonItemData lddata)
    {
        if (_lockDungeonSpellView == null)
        {
            MapViewController.GetInstance().ReadyForStart();

            var pref = FileUtility.LoadResource(limitedDungeonSpellPrefName) as GameObject;
            _lockDungeonSpellView = NGUITools.AddChild(roomDetailWindowMenuPannelPref, pref);
            _lockDungeonSpellView.transform.localScale = new Vector3(8f, 8f, 1f);
            LockDungeonSpellView lockDungeonSpellView = _lockDungeonSpellView.GetComponent<LockDungeonSpellView>();
            lockDungeonSpellView.Initialize(lddata, demoID);
            _spellView = lockDungeonSpellView;
        }
    }

    /// <summary>
    /// FinishThenRelease runs even when no spell view exists.
    /// </summary>
    public void DestroyLockDungeonSpellView()
    {
        if (_lockDungeonSpellView != null)
        {
            Destroy(_lockDungeonSpellView);
            _lockDungeonSpellView = null;
        }
        MapViewController.GetInstance().FinishThenRelease();
    }

    public LockDungeonSpellView GetLockDungeonSpellView()
    {
        return _spellView;
    }

    /// <summary>
    /// The parent depends on the sub-state. In GameState the form goes under the game view's dialog
    /// panel at the scale it receives when added; elsewhere it goes under the overlay panel scaled
    /// by 3.
    /// </summary>
    public void AddLockDungeonSpellFormView()
    {
        if (_lockDungeonSpellFormView == null)
        {
            var uiPref = FileUtility.LoadResource(spellMenuPrefName) as GameObject;
            var stateMachineName = App.GetInstance().GetCurrentSubState().name;
            var panel = _overlayPannelPrefRef;

            if (stateMachineName == "GameState")
            {
                panel = GameViewController.GetInstance().GetUiDialogPanel();
                _lockDungeonSpellFormView = NGUITools.AddChild(panel, uiPref);
            }
            else
            {
                _lockDungeonSpellFormView = NGUITools.AddChild(panel, uiPref);
                _lockDungeonSpellFormView.transform.localScale = new Vector3(3f, 3f, 3f);
            }
        }
    }

    public LockDungeonSpellFormView GetLockDungeonSpellFormView()
    {
        if (_lockDungeonSpellFormView == null)
        {
            return null;
        }
        return _lockDungeonSpellFormView.GetComponent<LockDungeonSpellFormView>();
    }

    public void DestroyLockDungeonSpellFormView()
    {
        if (_lockDungeonSpellFormView != null)
        {
            Destroy(_lockDungeonSpellFormView);
            _lockDungeonSpellFormView = null;
        }
    }

    public bool IsLockDungeonSpellFormViewOpen()
    {
        if (_lockDungeonSpellFormView != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The view goes under the alert panel at 0.333 in x and y. Its render queue is set to
    /// Automatic and its web view renders for the room UI camera. The status bar is hidden, and
    /// DestroyLockDungeonSearchView does not show it again.
    /// </summary>
    public void AddLockDungeonSearchView()
    {
        if (_lockDungeonSearchView == null)
        {
            var uiPref = FileUtility.LoadResource(searchSpellMenu) as GameObject;
            _lockDungeonSearchView = NGUITools.AddChild(roomAlertPannelPref, uiPref);
            _lockDungeonSearchView.transform.localScale = new Vector3(0.333f, 0.333f, 1f);
            _lockDungeonSearchView.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
            _lockDungeonSearchView.GetComponent<WebViewController>().TargetCamera = roomUICamera;
            statusView.Hide();
        }
    }

    public LockDungeonSearchView GetLockDungeonSearchView()
    {
        if (_lockDungeonSearchView != null)
        {
            return _lockDungeonSearchView.GetComponent<LockDungeonSearchView>();
        }
        return null;
    }

    public bool IsLockDungeonSearchViewOpen()
    {
        if (_lockDungeonSearchView != null)
        {
            return true;
        }
        return false;
    }

    public void DestroyLockDungeonSearchView()
    {
        if (_lockDungeonSearchView != null)
        {
            Destroy(_lockDungeonSearchView);
            _lockDungeonSearchView = null;
        }
    }

    /// <summary>
    /// The object is toggled before the component call. When isReload is true, the view is asked to
    /// reload after the cast event instead of having its web visibility set to flag.
    /// </summary>
    public void SetDungeonSearchViewActive(bool flag, bool isReload = false)
    {
        if (_lockDungeonSearchView != null)
        {
            LockDungeonSearchView lockDngSearchView = _lockDungeonSearchView.GetComponent<LockDungeonSearchView>();
            _lockDungeonSearchView.SetActive(flag);
            if (isReload)
                lockDngSearchView.OnReloadAfterCastEvent();
            else
                lockDngSearchView.SetWebVisibility(flag);
        }
    }

    /// <summary>
    /// The status bar is hidden on every call, even when the view already exists. Both the parent
    /// panel and the new instance are reset to unit scale.
    /// </summary>
    public void AddSearchInfoView()
    {
        statusView.Hide();
        if (_searchInfoView == null)
        {
            //メッセ表示領域の再利用(スペルウインドウを表示を優先して表示崩れし難い)
            var uiPref = FileUtility.LoadResource(searchInfoMenu) as GameObject;
            roomDetailWindowMenuPannelPref.transform.localScale = new Vector3(1f, 1f, 1f);
            _searchInfoView = NGUITools.AddChild(roomDetailWindowMenuPannelPref, uiPref);
            _searchInfoView.transform.localScale = new Vector3(1f, 1f, 1f);
            _searchInfoView.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
            _searchInfoView.GetComponent<WebViewController>().TargetCamera = roomUICamera;
        }
    }

    public SearchInfoView GetSearchInfoView()
    {
        if (_searchInfoView != null)
        {
            return _searchInfoView.GetComponent<SearchInfoView>();
        }
        return null;
    }

    public bool IsSearchInfoViewOpen()
    {
        if (_searchInfoView != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Web visibility is set before SetActive, the reverse of the order in
    /// SetDungeonSearchViewActive.
    /// </summary>
    public void SetSearchInfoViewActive(bool flag)
    {
        if (_searchInfoView != null)
        {
            SearchInfoView searchInfoView = _searchInfoView.GetComponent<SearchInfoView>();
            searchInfoView.SetWebVisibility(flag);
            _searchInfoView.SetActive(flag);
        }
    }

    /// <summary>
    /// ShowStatusView runs even when no view exists; the playable flag is not touched here.
    /// </summary>
    public void DestroySearchInfoView()
    {
        if (_searchInfoView != null)
        {
            Destroy(_searchInfoView);
            _searchInfoView = null;
        }

        ShowStatusView();
    }

    #endregion

    /// <summary>
    /// Without master data, the method logs an error and opens nothing. Once opened, the shop
    /// object and its ShopView are cached, and mainMenuActiveState stays ACTIVE until
    /// RemoveShopView resets it to NONE.
    /// </summary>
    public void AddShopView(GameObject panel)
    {
        if (DRMasterManager.GetInstance().GetMasterData() == null)
        {
            Debug.LogError("RoomViewController AddShopView master is null.");
            return;
        }

        if (_shopViewObj == null)
        {
            var currentSubStateName = App.GetInstance().GetCurrentSubState().name;
            if (currentSubStateName == "RoomState")
            {
                statusView.Hide();
                // Room sound effects are stopped only when the shop opens from the RoomState
                // sub-state.
                DRAudioManager.GetInstance().StopAllAlrelinRoomSE();
            }

            GetInstance().mainMenuActiveState = eMainMenuActiveState.ACTIVE;

            var uiPref = FileUtility.LoadResource(shopPrefName) as GameObject;
            _shopViewObj = NGUITools.AddChild(panel, uiPref);
            _shopView = _shopViewObj.GetComponent<ShopView>();

            DebugUtility.updateForcePlayableHistory(false);
        }
    }

    /// <summary>
    /// Created lazily on the first delayed restore in RemoveShopView, so later closes reuse the
    /// same Action instance.
    /// </summary>
    private Action bio;

    /// <summary>
    /// When the first UI camera is disabled, the method returns immediately: the shop stays open
    /// and no state changes.
    /// </summary>
    public void RemoveShopView(bool hasCallback = true)
    {
        if (!GetInstance().uiCamera[0].enabled)
        {
            return;
        }

        if (_shopViewObj != null)
        {
            Destroy(_shopViewObj);
            _shopViewObj = null;
            _shopView = null;
            GetInstance().mainMenuActiveState = eMainMenuActiveState.NONE;
            // Closing the shop also clears any reserved suspend/resume state.
            EventSequenceFunctions.GetInstance().srReserveState = eSuspendResumeReserveState.None;
        }

        var currentSubStateName = App.GetInstance().GetCurrentSubState().name;
        if (currentSubStateName == "RoomState")
        {
            // When _isHaraheriAdventurerDetail is set, the status bar is shown and
            // shopViewCloseDelegate is invoked. The method then returns before the playable
            // restore below.
            if (_isHaraheriAdventurerDetail)
            {
                statusView.Show();
                if (shopViewCloseDelegate != null)
                {
                    shopViewCloseDelegate();
                }
                return;
            }
            else
            {
                // The status bar is shown only when no dungeon detail view is active, but it is
                // refreshed either way.
                if (!IsActiveDungeonDetailView())
                {
                    statusView.Show();
                }
                statusView.updateAll(false);
            }
        }

        // Unlike the other close methods, the flag is set playable only after a 0.1 second delay.
        if (!EventSequenceFunctions.GetInstance().isGamePlayable)
        {
            var delay = QUABERENActionDelay.Action(0.1f);
            if (bio == null)
            {
                bio = () =>
                {
                    EventSequenceFunctions.GetInstance().isGamePlayable = true;
                    DebugUtility.updatePlayableHistory(true);
                };
            }
            delay.Play(bio);
        }
        else
        {
            DebugUtility.updateForcePlayableHistory(true);
        }
    }

    public ShopView GetShopView()
    {
        return _shopView;
    }

    /// <summary>
    /// This checks the GameObject field, not the cached _shopView component.
    /// </summary>
    public bool IsShopOpen()
    {
        if (_shopViewObj != null)
        {
            return true;
        }
        return false;
    }

    public void OnShopOpen()
    {
        if (_onPressShopButtonCallback != null)
        {
            _onPressShopButtonCallback();
        }
    }

    public void SetActiveShopButton(bool isActive)
    {
        if (shopBtn != null)
        {
            shopBtn.SetActive(isActive);
        }
    }

    /// <summary>
    /// Converts the button's world position into the local space of the first UI camera's
    /// transform. It returns Vector3.zero when no UIButtonMessage is found among the children;
    /// shopBtn itself must be non-null.
    /// </summary>
    public Vector3 GetShopButtonPosition()
    {
        var pos = Vector3.zero;
        var shopBtnCpt = shopBtn.GetComponentInChildren<UIButtonMessage>();
        if (shopBtnCpt != null)
        {
            pos = this.uiCamera[0].transform.InverseTransformPoint(shopBtnCpt.transform.position);
        }
        return pos;
    }

    public void OnSpellOpen()
    {
        if (_onPressSpellButtonCallback != null)
        {
            _onPressSpellButtonCallback();
        }
    }

    public void SetActiveSpellButton(bool isActive)
    {
        if (_spellButtonObject != null)
        {
            _spellButtonObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// The child button's local y becomes positionY minus 24, so 100 gives 76; x and z are kept.
    /// </summary>
    public void SetSpellButtonPositionY(float positionY)
    {
        if (_spellButtonObject != null)
        {
            var spellBtnCpt = _spellButtonObject.GetComponentInChildren<UIButtonMessage>();
            if (spellBtnCpt != null)
            {
                var pos = spellBtnCpt.transform.localPosition;
                pos.y = positionY - 24;
                spellBtnCpt.transform.localPosition = pos;
            }
        }
    }

    /// <summary>
    /// Uses activeSelf, which ignores whether the parent objects are active.
    /// </summary>
    public bool IsActiveSkipButton()
    {
        if (_skipButtonObject != null && _skipButtonObject.activeSelf)
        {
            return true;
        }
        return false;
    }

    public void SetActiveSkipButton(bool isActive)
    {
        if (_skipButtonObject != null)
        {
            _skipButtonObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Only the first touch in its Began phase counts, so mouse input and held touches return
    /// false. A ray from the room UI camera is tested against the button's BoxCollider with
    /// unlimited distance. On a hit, the tap cursor moves to the touch point converted to UI
    /// coordinates.
    /// </summary>
    public bool IsTouchSkipButton()
    {
        if (_skipButtonObject != null && _skipButtonObject.activeSelf)
        {
            var skipBtnCpt = _skipButtonObject.GetComponentInChildren<BoxCollider>();
            if (skipBtnCpt != null)
            {
                var isInput = false;
                var position = Vector3.zero;
                if (Input.touchCount > 0)
                {
                    var touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)
                    {
                        isInput = true;
                        position = Input.GetTouch(0).position;
                    }
                }

                if (isInput)
                {
                    var ray = roomUICamera.ScreenPointToRay(position);
                    RaycastHit hit;
                    if (skipBtnCpt.Raycast(ray, out hit, float.MaxValue))
                    {
                        position = GameUIUtility.ScreenToUIPoint(position, GetInstance().uiRoot, GetInstance().lookTarget[0]);
                        GetInstance().tapCursor.SetPosition(position.x, position.y);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void OnNewsOpen()
    {
        if (_onPressNewsButtonCallback != null)
        {
            _onPressNewsButtonCallback();
        }
    }

    /// <summary>
    /// The isDisableAnnouncementButton master flag forces the button hidden; when the master or its
    /// data is missing, the caller's value is used. The unchecked marker is set only when the
    /// button is shown and the announcement is new.
    /// </summary>
    public void SetActiveNewsButton(bool isActive)
    {
        var master = DRMasterManager.GetInstance();
        if (master != null && master.GetMasterData() != null)
        {
            if (master.GetMasterData().isDisableAnnouncementButton)
            {
                isActive = false;
            }
        }

        if (newsBtn != null)
        {
            newsBtn.SetActive(isActive);
            SetNewsButtonUnchecked(isActive && PlayerParamsManager.GetInstance().IsAnnouncementNew());
        }
    }

    public Vector3 GetNewsButtonPosition()
    {
        var pos = Vector3.zero;
        var newsBtnCpt = newsBtn.GetComponentInChildren<UIButtonMessage>();
        if (newsBtnCpt != null)
        {
            pos = this.uiCamera[0].transform.InverseTransformPoint(newsBtnCpt.transform.position);
        }
        return pos;
    }

    public void OnOptionOpen()
    {
        if (_onPressOptionButtonCallback != null)
        {
            _onPressOptionButtonCallback();
        }
    }

    /// <summary>
    /// Children named "Button" are placed at x -44 when both hikkoshiEnable and the invite check
    /// pass, -30 when only one passes, and 0 when neither does. y and z are kept, and visibility
    /// follows isActive alone.
    /// </summary>
    public void SetActiveOptionButton(bool isActive)
    {
        if (optionBtn != null)
        {
            var isComfortMoveValid = DRMasterManager.GetInstance().GetMasterData().hikkoshiEnable;
            var isInvitationValid = IsEnableInviteButton();

            foreach (Transform child in optionBtn.transform)
            {
                var childObj = child.gameObject;
                if (childObj.name == "Button")
                {
                    var pos = child.localPosition;
                    pos.x = 0;

                    //両方ある場合
                    if (isComfortMoveValid && isInvitationValid)
                    {
                        pos.x = -44;
                    }

                    //片方のみ
                    if (isComfortMoveValid && !isInvitationValid)
                    {
                        pos.x = -30;
                    }
                    if (!isComfortMoveValid && isInvitationValid)
                    {
                        pos.x = -30;
                    }

                    //両方ない
                    if (!isComfortMoveValid && !isInvitationValid)
                    {
                        pos.x = 0;
                    }

                    child.localPosition = pos;
                }
            }

            optionBtn.SetActive(isActive);
        }
    }

    public void OnMovingOpen()
    {
        if (_onPressMovingButtonCallback != null)
        {
            _onPressMovingButtonCallback();
        }
    }

    /// <summary>
    /// Here x is 44 when both pass or only the invite check passes, and 30 otherwise. With both
    /// passing, the option, invite and moving buttons sit at -44, 0 and 44. The button shows only
    /// when isActive and hikkoshiEnable are both true.
    /// </summary>
    public void SetActiveMovingButton(bool isActive)
    {
        if (movingBtn != null)
        {
            var isComfortMoveValid = DRMasterManager.GetInstance().GetMasterData().hikkoshiEnable;
            var isInvitationValid = IsEnableInviteButton();

            foreach (Transform child in movingBtn.transform)
            {
                var childObj = child.gameObject;
                if (childObj.name == "Button")
                {
                    var pos = child.localPosition;
                    pos.x = 0;

                    //両方ある場合
                    if (isComfortMoveValid && isInvitationValid)
                    {
                        pos.x = 44;
                    }

                    //片方のみ
                    if (isComfortMoveValid && !isInvitationValid)
                    {
                        pos.x = 30;
                    }
                    if (!isComfortMoveValid && isInvitationValid)
                    {
                        pos.x = 44;
                    }

                    //両方ない
                    if (!isComfortMoveValid && !isInvitationValid)
                    {
                        pos.x = 30;
                    }

                    child.localPosition = pos;
                }
            }

            movingBtn.SetActive(isActive ? isComfortMoveValid : false);
        }
    }

    public void OnInviteOpen()
    {
        if (_onPressInviteButtonCallback != null)
        {
            _onPressInviteButtonCallback();
        }
    }

    /// <summary>
    /// x is 0 only when both checks pass and 30 in every other case; the button shows only when
    /// isActive and IsEnableInviteButton are both true.
    /// </summary>
    public void SetActiveInviteButton(bool isActive)
    {
        if (inviteBtn != null)
        {
            var isComfortMoveValid = DRMasterManager.GetInstance().GetMasterData().hikkoshiEnable;
            var isInvitationValid = IsEnableInviteButton();

            foreach (Transform child in inviteBtn.transform)
            {
                var childObj = child.gameObject;
                if (childObj.name == "Button")
                {
                    var pos = child.localPosition;
                    pos.x = 0;

                    //両方ある場合
                    if (isComfortMoveValid && isInvitationValid)
                    {
                        pos.x = 0;
                    }

                    //片方のみ
                    if (isComfortMoveValid && !isInvitationValid)
                    {
                        pos.x = 30;
                    }
                    if (!isComfortMoveValid && isInvitationValid)
                    {
                        pos.x = 30;
                    }

                    //両方ない
                    if (!isComfortMoveValid && !isInvitationValid)
                    {
                        pos.x = 30;
                    }

                    child.localPosition = pos;
                }
            }

            inviteBtn.SetActive(isActive ? isInvitationValid : false);
        }
    }

    /// <summary>
    /// Requires the master invite flag, plus either a started game or a saved inviter ID. For
    /// example, with the flag on and the game not started, any non-empty invitedUserID gives true,
    /// while a null or empty ID gives false.
    /// </summary>
    public bool IsEnableInviteButton()
    {
        var isEnabled = DRMasterManager.GetInstance().GetMasterData().isEnabledInviteSpell;
        var isAfterStartGame = EventSequenceFunctions.GetInstance().ExecuteCheckGameStarted();

        //ゲームスタートまで出ないが、招待者がいる場合はもう1つ判定を追加。
        //プレイヤーの招待者がいるか
        var inviterId = SaveDataManager.GetInstance().PersistentData.invitedUserID;
        var isEnabledInvitedUser = !string.IsNullOrEmpty(inviterId);

        return isEnabled && (isAfterStartGame || isEnabledInvitedUser);
    }

    public void OnInputInviteSpellOpen()
    {
        if (_onPressInputInviteSpellButtonCallback != null)
        {
            _onPressInputInviteSpellButtonCallback();
        }
    }
}
