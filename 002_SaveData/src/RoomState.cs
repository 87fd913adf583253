/*
 * Top-level room state that other code reaches through the static GetInstance, set on entry and
 * cleared in OnDestroy. On entry it prepares the status window and recovery timers and seeds item
 * shop contents once per save. It then either shows the room and picks the next step, or, if
 * rewardType was set before entry, goes straight to the reward sub-state. Menu, dungeon-list and
 * playable-event requests store their arguments in fields and then raise a named event on this
 * GameObject, so handlers read them back through the properties. It also sends the game to the
 * title or dungeon state, and each frame passes playability to the escape check in save data.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// 村.
/// </summary>
public class RoomState : StateMachine
{
	// ダンジョン側のステート名（ステート名はクラス名）
	public const string GameStateName = "GameState";

	/// <summary>
	/// Experience passed to MelteRen's ChangeHome as a string, and also stored as addExp when a
	/// level-up is pending.
	/// </summary>
	public int exp = 0;

	/// <summary>
	/// Read and reset by ChangeHomeWithUpdateExpLevel, which records the level-up in save data only
	/// while this is true.
	/// </summary>
	public bool isLevelUp = false;

	public bool isUpdateApByLevelUp = false;

	private static RoomState instance = null;

	private string _playableEventName = null;

	private string _onPressMainManuButtonID = null;

    private Vector3 _onPressMainManuButtonPosition = Vector3.zero;

    private Vector3 _onPressMainManuButtonAnchorPosOffsetPosition = Vector3.zero;

	private SelectedDungeonInfo _onSelectedDungeonInfo = null;

	private string _previousDungeonListStateName = null;

	/// <summary>
	/// A non-empty value makes EvStateEnter go to RoomRewardState instead of adding the room view.
	/// </summary>
	private string _rewardType = null;// クエストクリアorリタイアのsetがあり、リワード表示の処理が中で実行される。

    private bool _isEscapeDungeon = false;
    
    /// <summary>
    /// Stored in save data as the member name via ToString; this class writes only the three reward
    /// values.
    /// </summary>
    public enum InCompleteEventType
    {
        NONE = 0,
        HOME,
        BIGREWARD,
        MIDDLEREWARD,
        SMALLREWARD,
        DUNGEON,
    }

    public string playableEventName
    {
        get { return _playableEventName; }
        set { _playableEventName = value; }
    }

	public string onPressMainManuButtonID
	{
		get { return _onPressMainManuButtonID; }
	}

    public Vector3 onPressMainManuButtonPosition
    {
        get { return _onPressMainManuButtonPosition; }
    }

    public Vector3 onPressMainManuButtonAnchorPosOffsetPosition
    {
        get { return _onPressMainManuButtonAnchorPosOffsetPosition; }
    }

	public SelectedDungeonInfo onSelectedDungeonInfo
	{
		get { return _onSelectedDungeonInfo; }
	}

	public string previousDungeonListStateName
	{
		get { return _previousDungeonListStateName; }
		set { _previousDungeonListStateName = value; }
	}

	public string rewardType
	{
		get { return _rewardType; }
		set { _rewardType = value; }
	}
    public bool isEscapeDungeon
    {
        get { return _isEscapeDungeon; }
        set { _isEscapeDungeon = value; }
    }

    private bool _isPlaySweepEventRequest = false;
    /// <summary>
    /// PlaySweepEventRequest only raises this flag; unlike the other request methods, it raises no
    /// event.
    /// </summary>
    public bool isPlaySweepEventRequest
    {
        get { return _isPlaySweepEventRequest; }
        set { _isPlaySweepEventRequest = value; }
    }

	public static RoomState GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// StateMachineの状態が変化したときのイベントメソッド
	/// 状態クラスがインスタンス化された後で呼ばれる
	/// </summary>
	protected override void EvStateEnter()
	{
        // Set first, so anything called below through RoomState.GetInstance() already sees this
        // state.
        instance = this;
        RoomViewController.GetInstance().InitStatusWindow();
        PlayerParamsManager.GetInstance().initRecoverTime();
        // Runs once per save: the flag is saved as true right after the shop contents are filled.
        if (!SaveDataManager.GetInstance().PlayerParams.isInitItemShopContentsIDs)
        {
            App.GetInstance().UpdateItemShopContentsIDsForCurrentUser();
            SaveDataManager.GetInstance().PlayerParams.isInitItemShopContentsIDs = true;
        }

		// The two branches do not overlap. The normal path shows the room and picks the next step;
		// the reward path only re-activates the view controller and enters RoomRewardState.
		if (string.IsNullOrEmpty(_rewardType))
		{
            InAppPurchasePlugin.ProcessTransactions();
			RoomViewController.GetInstance().AddRoomView(string.Empty);
            ChangeNextState();
		}
		else
		{
			// ネストしたステートマシンに状態遷移
            RoomViewController.GetInstance().gameObject.SetActive(true);
			ChangeSubState("RoomRewardState");
		}
	}

	protected override void EvStateExit()
	{
        RoomViewController.GetInstance().DestroyRoomView();
	}

	private void Update()
	{
        bool isGamePlayable = EventSequenceFunctions.GetInstance().isGamePlayable;
        // While the Alrelin menu is open the game counts as not playable, whatever
        // EventSequenceFunctions reports.
        bool isShowAlrelinMenu = false;
        // An open Alrelin menu forces playability to false, whatever EventSequenceFunctions
        // reports, and marks the menu as shown.
        if (RoomViewController.GetInstance() != null && RoomViewController.GetInstance().IsAlrelinMenuActive())
        {
            isGamePlayable = false;
            isShowAlrelinMenu = true;
        }
        SaveDataManager.GetInstance().UnConsumableData.checkEscapeFromOtherEvent(isGamePlayable, Time.deltaTime, isShowAlrelinMenu);
	}

	/// <summary>
	/// ReloadSceneメソッドからの呼び出し(ゲーム再起動後、Room状態に以降させたい時ここから)
	/// </summary>
	private void ChangeNextState()
	{
		bool isIncompleteDungeonEvent = PlayerParamsManager.GetInstance().HasIncompleteDungeonID();

		// If a dungeon was left unfinished, the game resumes it. The init Lua event runs, then
		// after a 1.0 delay the executed events, auto-release actors, room zoom and title load
		// view are cleaned up before ChangeGameState.
		if (isIncompleteDungeonEvent)
		{
			EventSequenceFunctions.GetInstance().ExecuteEventLua("RoomEvent.RoomEvent_INIT.OnEnter", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

			QUABERENActionDelay.Action(1.0f)
                .Play(() =>
			          {
                            MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
                            EventSequenceFunctions.GetInstance().isOnTouch = false;
                            ActorManager.GetInstance().DestroyAutoReleaseObj();
                            EventSequenceFunctions.GetInstance().ExcuteEventRoomZoom("0.0", "0.0", "0.0", "0.0");
                            RoomViewController.GetInstance().RemoveTitleLoadView();
                            ChangeGameState();
			          });
		}
		else
		{
			// With no unfinished dungeon, the room continues through the play-start event
			// sub-state.
			ChangeSubState("RoomPlayStartEventState");
		}
	}

	/// <summary>
	/// Assetからの呼び出し
	/// </summary>
	/// <param name="from">From.</param>
	public void ChangeHomeWithUpdateExpLevel(string from, DungeonResult res)
	{
		string level = string.Empty;

		// The level string stays empty unless a level-up is pending. In that case save data
		// records it and the pending exp, action points are fully restored, and the flag is reset
		// so the next call does not repeat this.
		if (isLevelUp)
		{
			level = SaveDataManager.GetInstance().PlayerParams.level.ToString();
			SaveDataManager.GetInstance().PlayerParams.isLevelUp = 1;
			SaveDataManager.GetInstance().PlayerParams.addExp = exp;
			PlayerParamsManager.GetInstance().recoverAllAp();
			isLevelUp = false;
		}

		string functionNames = PlayerParamsManager.GetInstance().getUnlockFunctionNames();

        // Only the three reward results set incompleteEvent; any other result leaves the saved
        // value as it was.
        switch (res)
        {
            case DungeonResult.BIGREWARD:
                SaveDataManager.GetInstance().PlayerParams.incompleteEvent = InCompleteEventType.BIGREWARD.ToString();
                break;

            case DungeonResult.MIDDLEREWARD:
                SaveDataManager.GetInstance().PlayerParams.incompleteEvent = InCompleteEventType.MIDDLEREWARD.ToString();
                break;

            case DungeonResult.SMALLREWARD:
                SaveDataManager.GetInstance().PlayerParams.incompleteEvent = InCompleteEventType.SMALLREWARD.ToString();
                break;
        }
        
        MelteRen.GetInstance().ChangeHome(from, exp.ToString(), level, QUABERENLuaManager.CSharpToLuaStringConverter(functionNames));
        RoomViewController.GetInstance().statusView.updateAll(true);
        RoomViewController.GetInstance().roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        RoomViewController.GetInstance().roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 3040;
        // Removes the dialog modal and refreshes the inventory scroll after the room view has been
        // updated for the return home.
        DialogController.GetInstance().dialogUI.RemoveModal();
        RoomViewController.GetInstance().GetInventoryView().UpdateInitializeScroll();
	}

	/// <summary>
	/// ルーム状態からタイトル状態に送り出す処理
	/// </summary>
	public void ChangeTitleState()
	{
		RoomViewController.GetInstance().BackToTitle();
		base.ChangeState("TitleState");
	}

	/// <summary>
	/// ダンジョンに送り出す処理
	/// </summary>
	public void ChangeGameState()
	{
		// The unfinished dungeon's IDs and key are read from player params, then applied to
		// MelteRen's level and floor 0 and to the dungeon selection. After that the dungeon menus
		// and main menu are torn down and the state switches.
		string incompleteDungeonID = PlayerParamsManager.GetInstance().GetIncompleteDungeonID();
		string incompleteActualDungeonID = PlayerParamsManager.GetInstance().GetIncompleteActualDungeonID();
		long incompleteDungeonFolkCraftKey = PlayerParamsManager.GetInstance().GetIncompleteDungeonFolkCraftKey();
		
		MelteRen.GetInstance().ChangeLevel(incompleteActualDungeonID);
		MelteRen.GetInstance().ChangeFloor(incompleteDungeonID, 0);
		PlayerParamsManager.GetInstance().updateDungeonSelected(incompleteDungeonID, incompleteActualDungeonID, incompleteDungeonFolkCraftKey);
		RoomViewController.GetInstance().DestroyDungeonListMenu(true, false);
        RoomViewController.GetInstance().DestroySpecialDungeonLevelSelectView();
		RoomViewController.GetInstance().DestroyMainMenu(true, false);
        JalnotorMusicManager.GetInstance().UpdatePlayedBGMListFromReserve();
		ChangeState("GameState");
	}

    /// <summary>
    /// アセットダウンロードが終了した時の処理.
    /// </summary>
    public bool ReloadSceneRequestWhenActivateDownloadAssetBundle()
    {
        var master = DRMasterManager.GetInstance().GetMasterData();
        string updateDate = master == null ? null : master.updateAssetBundleFileListDate;
        // A reload happens only when the master data has an update date, a download is needed
        // after the tutorial, and downloads are enabled. In every other case the method returns
        // false and does nothing.
        if(!string.IsNullOrEmpty(updateDate) && EventSequenceFunctions.GetInstance().IsNecessaryDownloadAssetBundleWhenTutorialComplete() && SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle) // チュートリアルが終わったタイミングでダウンロードを終えている＆ダウンロードを有効にしている
        {
            // Player params are saved before the alert, because confirming it reloads the scene.
            PlayerParamsManager.GetInstance().Save();
            string[] list = new string[] { string.Empty };
            list[0] = LocalizedStringManager.GetInstance().getLocalizedString("AppAlert_DownloadStart", true);
            GameObject alertPannel = RoomViewController.GetInstance().roomAlertPannelPref;
            // The dialog's callback removes the modal and reloads the scene; the method returns
            // true without waiting for it.
            DialogController.GetInstance().ShowCommonWindow(alertPannel, list, "center", 0, false, 0.0f, () => {
                DialogController.GetInstance().dialogUI.RemoveModal();
                App.GetInstance().ReloadScene();
            }, false, false, true);
            DialogController.GetInstance().dialogUI.SetPivotCenter();   // ダイアログの位置を画面中央にする
            return true;
        }
        return false;
    }

	public void OnPressMainMenuButton(string id, Vector3 position, Vector3 anchorPosOffsetPosition)
	{
		// The button's ID and positions are stored before the event is raised, so handlers can
		// read them through the read-only properties.
		_onPressMainManuButtonID = id;
        _onPressMainManuButtonPosition = position;
        _onPressMainManuButtonAnchorPosOffsetPosition = anchorPosOffsetPosition;
		CallEvent(base.gameObject, "EvOnPressMainMenuButton");
	}

	public void OnPressDungeonListButton(SelectedDungeonInfo info)
	{
		_onSelectedDungeonInfo = info;
		CallEvent(base.gameObject, "EvOnPressDungeonListButton");
	}

	/// <summary>
	/// 再生アイコンメニューからのリクエスト
	/// 再生アイコン共通episodeイベント用
	/// </summary>
	/// <param name="eventName">イベント名</param>
	public void PlayPlayableEventRequest(string eventName)
	{
		_playableEventName = eventName;
		CallEvent(base.gameObject, "EvPlayPlayableEventRequest");
	}

	public void ResetPlayableEventName()
	{
		// Clears the name stored by PlayPlayableEventRequest.
		_playableEventName = null;
	}

	public void PlayReservedEventRequest()
	{
		CallEvent(base.gameObject, "EvPlayReservedEventRequest");
	}

	public void ShowAlrelinMenuRequest()
	{
		CallEvent(base.gameObject, "EvShowAlrelinMenuRequest");
	}

    public void PlaySweepEventRequest()
    {
        _isPlaySweepEventRequest = true;
    }

	public string GetHaraheriAdventurerId()
	{
		// An explicit selectHaraheriAdventurerId takes priority; otherwise the ID comes from the
		// last dungeon info passed to OnPressDungeonListButton.
		if (!string.IsNullOrEmpty(selectHaraheriAdventurerId))
		{
			return selectHaraheriAdventurerId;
		}
		return _onSelectedDungeonInfo.id;
	}

	private void OnDestroy()
	{
		// Clears the static reference, so GetInstance returns null once this object is destroyed.
		instance = null;
	}

    /// <summary>
    /// Read by GetHaraheriAdventurerId; when null or empty, the selected dungeon's ID is used
    /// instead.
    /// </summary>
    public string selectHaraheriAdventurerId;
}
