/*
 * Builds, shows, hides and destroys the room screen's UI pieces: the title-load actors, the
 * monster and set-equipment collection grids, the main and alrelin menus, the dungeon list, the
 * special dungeon level select and the dungeon detail view. Most views are loaded once with
 * FileUtility.LoadResource, added under a panel with NGUITools.AddChild and kept in a field, where
 * null means not yet created; each Destroy method nulls its field so the next Add call creates the
 * view again. Timed steps run through QUABERENActionDelay.Action(delay).Play callbacks, which
 * spread object creation over time and schedule follow-up work. UpdateDungeonDetailSSObject must
 * run before AddDungeonDetailView or PlayAlrelinTransformAnimation, because it sets the _ssView
 * and _ssPartsRoot fields they read.
 */
using UnityEngine;
using System.Collections.Generic;


using System;
using System.Linq;


public partial class RoomViewController : MonoBehaviour
{
    /// <summary>
    /// パネルのRQを調整する
    /// </summary>
    public void ResetLayerRenderQueue()
    {
        // Each of the six panels below gets the render queue mode from its paired field.
        // startingRenderQueue is written only when that mode is StartAt; in any other mode the
        // panel keeps whatever startingRenderQueue it already had.
        roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = roomDetailWindowMenuPannelRenderQueue;
        if (roomDetailWindowMenuPannelRenderQueue == UIPanel.RenderQueue.StartAt)
        {
            roomDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = roomDetailWindowMenuPannelRenderQueueNum;
        }

        roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = roomDetail2WindowMenuPannelRenderQueue;
        if (roomDetail2WindowMenuPannelRenderQueue == UIPanel.RenderQueue.StartAt)
        {
            roomDetail2WindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = roomDetail2WindowMenuPannelRenderQueueNum;
        }

        roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = roomSmallDetailWindowMenuPannelRenderQueue;
        if (roomSmallDetailWindowMenuPannelRenderQueue == UIPanel.RenderQueue.StartAt)
        {
            roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = roomSmallDetailWindowMenuPannelRenderQueueNum;
        }

        roomMessagePannelPref.GetComponent<UIPanel>().renderQueue = roomMessagePannelRenderQueue;
        if (roomMessagePannelRenderQueue == UIPanel.RenderQueue.StartAt)
        {
            roomMessagePannelPref.GetComponent<UIPanel>().startingRenderQueue = roomMessagePannelRenderQueueNum;
        }

        roomAlertPannelPref.GetComponent<UIPanel>().renderQueue = roomAlertPannelRenderQueue;
        if (roomAlertPannelRenderQueue == UIPanel.RenderQueue.StartAt)
        {
            roomAlertPannelPref.GetComponent<UIPanel>().startingRenderQueue = roomAlertPannelRenderQueueNum;
        }

        eventMessagePannelPref.GetComponent<UIPanel>().renderQueue = eventMessagePannelRenderQueue;
        if (eventMessagePannelRenderQueue == UIPanel.RenderQueue.StartAt)
        {
            eventMessagePannelPref.GetComponent<UIPanel>().startingRenderQueue = eventMessagePannelRenderQueueNum;
        }
    }

    #region TitleLoadView

    /// <summary>
    /// 起動ベースビューを追加する
    /// </summary>
    private void AddTitleLoadView()
    {
        // These layout values are strings and are passed on unchanged to Actor.SetPosition,
        // Actor.SetScale and ExcuteEventRoomZoom, so any parsing happens in those methods.
        string titleKnightBgX = EventSequenceFunctions.GetInstance().titleKnightBgX;
        string titleKnightBgY = EventSequenceFunctions.GetInstance().titleKnightBgY;
        string titleLogoX = EventSequenceFunctions.GetInstance().titleLogoX;
        string titleLogoY = EventSequenceFunctions.GetInstance().titleLogoY;
        string titleLogoScale = EventSequenceFunctions.GetInstance().titleLogoScale;
        string titleBgX = EventSequenceFunctions.GetInstance().titleBgX;
        string titleBgY = EventSequenceFunctions.GetInstance().titleBgY;

        string eventRoomZoomX = EventSequenceFunctions.GetInstance().titleEventRoomZoomX;
        string eventRoomZoomY = EventSequenceFunctions.GetInstance().titleEventRoomZoomY;
        string eventRoomZoomScale = EventSequenceFunctions.GetInstance().titleEventRoomZoomScale;
        string eventRoomZoomSpeed = EventSequenceFunctions.GetInstance().titleEventRoomZoomSpeed;

        // 夜背景
        _titleKnightBg = this.gameObject.AddComponent<Actor>();
        // All three title actors are added as components on this controller's own GameObject;
        // RemoveTitleLoadView disposes and destroys each one again.
        _titleKnightBg.Init("pre_nightbg", "ss_TitleBg", "79");
        _titleKnightBg.SetPosition(titleKnightBgX, titleKnightBgY);

        // 欠月ロゴ
        _titleLogo = this.gameObject.AddComponent<Actor>();
        _titleLogo.Init("pre_titlelogo", "AlrelinLogo", "100");
        _titleLogo.SetPosition(titleLogoX, titleLogoY);

        // 背景
        _titleBg = this.gameObject.AddComponent<Actor>();
        _titleBg.Init("pre_titlebg", "ng_YR_TitleBg", "200");
        _titleBg.SetPosition(titleBgX, titleBgY);

        _titleLogo.SetSSAnimationLoop(1);

        // タイトルイベント発生フラグを確認してアニメーションをfalseで再生する
        string unlocked = SaveDataManager.GetInstance().Flag.getVal("RoomEvent_Yamatesen_Unlock");
        // The logo plays "AlrelinLogo" with "false" when the flag is missing, empty or equal to
        // "false" in any letter case; for any other value, such as "true", this PlayAnimation call
        // is skipped.
        if (!string.IsNullOrEmpty(unlocked))
        {
            if (unlocked.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                _titleLogo.PlayAnimation("AlrelinLogo", "false");
            }
        } else
        {
            _titleLogo.PlayAnimation("AlrelinLogo", "false");
        }

        // The zoom and the logo scale each have their own try block, so an exception from the zoom
        // is logged and the logo scale is still applied.
        try
        {
            // 会話フィールド判定
            EventSequenceFunctions.GetInstance().ExcuteEventRoomZoom(eventRoomZoomX, eventRoomZoomY, eventRoomZoomScale, eventRoomZoomSpeed);
        }
        catch (Exception ex)
        {
            Debug.LogError("RoomViewController AddTitleLoadView ExcuteEventRoomZoom error:" + ex.Message);
        }

        try
        {
            // The same string is used for both the x and the y scale, so the logo scales evenly.
            _titleLogo.SetScale(titleLogoScale, titleLogoScale);
        }
        catch (Exception ex)
        {
            Debug.LogError("RoomViewController AddTitleLoadView _titleLogo error:" + ex.Message);
        }
    }

    /// <summary>
    /// 起動ベースビューを消去する
    /// </summary>
    public void RemoveTitleLoadView()
    {
        // Each actor is disposed, its component destroyed and its field nulled, so a second call
        // does nothing and a later AddTitleLoadView adds new actors. AddTitleView calls this 0.1
        // seconds after it starts.
        if (_titleKnightBg != null)
        {
            _titleKnightBg.Dispose();
            Destroy(_titleKnightBg);
            _titleKnightBg = null;
        }
        if (_titleLogo != null)
        {
            _titleLogo.Dispose();
            Destroy(_titleLogo);
            _titleLogo = null;
        }
        if (_titleBg != null)
        {
            _titleBg.Dispose();
            Destroy(_titleBg);
            _titleBg = null;
        }
    }

    #endregion

    #region InventorySort

    /// <summary>
    /// 所持品一覧の保存されているソートインデックスを呼び出して適用する
    /// </summary>
    private void InitInventorySortIndex()
    {
        // Each two-letter key holds a saved int sort index for one view, paired as the blocks
        // below show; a missing key leaves that view's current sortType unchanged.
        Dictionary<string, int> infos = SaveDataManager.GetInstance().PlayerParams.inventorySortIndexInfos;
        if (infos.ContainsKey("II"))
        {
            try
            {
                // Enum.ToObject turns the saved int into the enum without checking that it is a
                // defined member, so an unknown number is stored as-is. Each key has its own try
                // block, so an exception for one view is logged and the remaining keys are still
                // applied.
                _inventoryItemView.sortType = (InventoryItemView.eSortType)System.Enum.ToObject(typeof(InventoryItemView.eSortType), infos["II"]);
            }
            catch (Exception ex)
            {
                Debug.LogError("RoomViewController InitInventorySortIndex _inventoryItemView error:" + ex.Message);
            }
        }
        if (infos.ContainsKey("IW"))
        {
            try
            {
                _inventoryWeaponView.sortType = (InventoryWeaponView.eSortType)System.Enum.ToObject(typeof(InventoryWeaponView.eSortType), infos["IW"]);
            }
            catch (Exception ex)
            {
                Debug.LogError("RoomViewController InitInventorySortIndex _inventoryWeaponView error:" + ex.Message);
            }
        }
        if (infos.ContainsKey("IP"))
        {
            try
            {
                _inventoryProtectionView.sortType = (InventoryProtectionView.eSortType)System.Enum.ToObject(typeof(InventoryProtectionView.eSortType), infos["IP"]);
            }
            catch (Exception ex)
            {
                Debug.LogError("RoomViewController InitInventorySortIndex _inventoryProtectionView error:" + ex.Message);
            }
        }
        if (infos.ContainsKey("EI"))
        {
            try
            {
                _enhanceItemView.sortType = (EnhanceItemView.eSortType)System.Enum.ToObject(typeof(EnhanceItemView.eSortType), infos["EI"]);
            }
            catch (Exception ex)
            {
                Debug.LogError("RoomViewController InitInventorySortIndex _enhanceItemView error:" + ex.Message);
            }
        }
        if (infos.ContainsKey("EW"))
        {
            try
            {
                _enhanceWeaponView.sortType = (EnhanceWeaponView.eSortType)System.Enum.ToObject(typeof(EnhanceWeaponView.eSortType), infos["EW"]);
            }
            catch (Exception ex)
            {
                Debug.LogError("RoomViewController InitInventorySortIndex _enhanceWeaponView error:" + ex.Message);
            }
        }
        if (infos.ContainsKey("EP"))
        {
            try
            {
                _enhanceProtectionView.sortType = (EnhanceProtectionView.eSortType)System.Enum.ToObject(typeof(EnhanceProtectionView.eSortType), infos["EP"]);
            }
            catch (Exception ex)
            {
                Debug.LogError("RoomViewController InitInventorySortIndex _enhanceProtectionView error:" + ex.Message);
            }
        }
        if (infos.ContainsKey("SI"))
        {
            try
            {
                _sellItemView.sortType = (SellItemView.eSortType)System.Enum.ToObject(typeof(SellItemView.eSortType), infos["SI"]);
            }
            catch (Exception ex)
            {
                Debug.LogError("RoomViewController InitInventorySortIndex _sellItemView error:" + ex.Message);
            }
        }
        if (infos.ContainsKey("SW"))
        {
            try
            {
                _sellWeaponView.sortType = (SellWeaponView.eSortType)System.Enum.ToObject(typeof(SellWeaponView.eSortType), infos["SW"]);
            }
            catch (Exception ex)
            {
                Debug.LogError("RoomViewController InitInventorySortIndex _sellWeaponView error:" + ex.Message);
            }
        }
        if (infos.ContainsKey("SP"))
        {
            try
            {
                _sellProtectionView.sortType = (SellProtectionView.eSortType)System.Enum.ToObject(typeof(SellProtectionView.eSortType), infos["SP"]);
            }
            catch (Exception ex)
            {
                Debug.LogError("RoomViewController InitInventorySortIndex _sellProtectionView error:" + ex.Message);
            }
        }
    }

    #endregion

    #region MonsterCollectionView

    public void AddMonsterCollectionObject()
    {
        // Profiler.Reset clears earlier timings before this span; the span covers scheduling, not
        // the work the delayed callbacks do after their delays.
        Profiler.Reset();
        Profiler.StartProfile("RoomViewController_AddMonsterCollectionObject");

        MonsterMasterManager.GetInstance().GetCollectionMonsterNum();
        int monsterNum = MonsterMasterManager.GetInstance().GetMasterMonsterNum();

        // Creation is spread out at 0.003 seconds per entry. With 200 monsters, entry 0 is
        // scheduled at 0 seconds and entry 199 at 0.597 seconds. Each object starts inactive and
        // is appended to monsterContents when its callback runs.
        for (int iii = 0; iii < monsterNum; iii++)
        {
            QUABERENActionDelay.Action(0.003f * iii).Play(() =>
            {
                GameObject obj = NGUITools.AddChild(_mcView.grid, _mcContentsPref);
                obj.SetActive(false);
                monsterContents.Add(obj);
            });
        }

        // Scheduled at 0.003 * monsterNum seconds, later than the last creation delay of 0.003 *
        // (monsterNum - 1), so the scroll view is set up after the grid children are added; with
        // 200 monsters this runs at 0.6 seconds.
        QUABERENActionDelay.Action(0.003f * monsterNum).Play(() =>
        {
            _mcView.UpdateInitializeScroll();
        });

        Profiler.EndProfile("RoomViewController_AddMonsterCollectionObject");
        Profiler.PrintResults();
    }

    #endregion

    #region SetEquipCollectionView

    public void AddSetEquipCollectionObject()
    {
        Profiler.Reset();
        Profiler.StartProfile("RoomViewController_AddSetEquipCollectionObject");

        // 有効なマッチのみ出力する
        MatchEquipmentData[] allSetEquips = EquipmentsMasterManager.GetInstance().GetMatchEquipmentDataArray();
        // Only matches that DRMasterManager reports as enabled are kept. The delays below use
        // positions in this filtered array, so skipped matches leave no gaps in the timing.
        MatchEquipmentData[] setEquips = allSetEquips
            .Where((x) => {
                return DRMasterManager.GetInstance().IsEnableMatchEquipmentId(x.matchID);
            })
            .ToArray();

        int len = setEquips.Length;
        for (int ii = 0; ii < len; ii++)
        {
            // The id is copied into a local first because a for loop's counter is shared by every
            // lambda; reading setEquips[ii] inside the callback would use the counter's final
            // value.
            string matchId = setEquips[ii].matchID;
            QUABERENActionDelay.Action(0.003f * ii).Play(() =>
            {
                // An entry made on demand, or by the title's earlier load (a return to the title loads again), stays.
                if (!setEquipContents.ContainsKey(matchId))
                {
                    CreateSetEquipCollectionObject(matchId);
                }
            });
        }

        // Runs after every creation delay, as in the monster grid, so the scroll view is set up
        // once after all entries exist.
        QUABERENActionDelay.Action(0.003f * len).Play(() =>
        {
            _secView.UpdateInitializeScroll();
        });

        Profiler.EndProfile("RoomViewController_AddSetEquipCollectionObject");
        Profiler.PrintResults();
    }

    /// <summary>
    /// Creates the entry on demand if it does not exist yet, passing true so the scroll view's
    /// child list is refreshed. The result can be null, because an entry is stored as null when its
    /// sprite is missing.
    /// </summary>
    public GameObject GetSetEquipCollectionObject(string matchId)
    {
        if (!setEquipContents.ContainsKey(matchId)) // 見つからなかったらその場で生成
        {
            CreateSetEquipCollectionObject(matchId, true);
        }
        return setEquipContents[matchId];
    }

    /// <summary>
    /// Callers must check ContainsKey first, because Dictionary.Add throws when the key already
    /// exists. isUpdateList stays false during bulk creation, since AddSetEquipCollectionObject
    /// sets up the scroll view once at the end.
    /// </summary>
    private void CreateSetEquipCollectionObject(string matchId, bool isUpdateList = false)
    {
        // マッチのスプライトがない場合はnullを登録する
        SetEquipCollectionContentsBtn setEquipCollectionContentsBtn = _secContentsPref.GetComponent<SetEquipCollectionContentsBtn>();
        GameObject obj = null;
        // The sprite is looked up by match id in the atlas of the prefab's own button component,
        // before any instance exists, so no grid child is created for ids without art.
        if (setEquipCollectionContentsBtn.spr.atlas.GetSprite(matchId) != null)
        {
            obj = NGUITools.AddChild(_secView.grid, _secContentsPref);
            obj.SetActive(false);

            if (isUpdateList)
            {
                _secView.UpdateScrollChildrenList();
            }
        }
        else
        {
            Debug.LogWarning("SetEquipCollectionContentsView Initialize sprite is null. id:" + matchId);
        }

        // An entry is stored even when no sprite exists, as null, so the lookup below returns null
        // instead of creating it again.
        setEquipContents.Add(matchId, obj);
    }

    #endregion

    #region TitleView

    public void AddTitleView()
    {
        // When the purchase state is BAD_ACCESS_ERROR, only the shop and news buttons are hidden.
        // The camera change, the zoom reset and the removal of the title-load view are all
        // skipped.
        if (PlayerParamsManager.GetInstance().purchaseState == ePurchaseState.BAD_ACCESS_ERROR)
        {
            // 各種ボタンを非表示にする
            SetActiveShopButton(false);
            SetActiveNewsButton(false);
            return;
        }

        // The game view camera is switched off and the room zoom is given zeros before the
        // title-load actors are removed 0.1 seconds later.
        GameViewController.GetInstance().SetActiveGameViewCamera(false);

        // 会話フィールド判定
        EventSequenceFunctions.GetInstance().ExcuteEventRoomZoom("0.0", "0.0", "0.0", "0.0");

        QUABERENActionDelay.Action(0.1f).Play(() =>
        {
            RemoveTitleLoadView();
        });
    }

    /// <summary>
    /// Hides the shop and news buttons, then clears executed events and auto-release objects. The
    /// player panel is shown again 0.2 seconds later only when _isBackToTitle is set.
    /// </summary>
    public void OnCompleteTitleFade()
    {
        // 各種ボタンを非表示にする
        SetActiveShopButton(false);
        SetActiveNewsButton(false);

        // イベント、オブジェクトを全て削除する
        MultiEventManager.GetInstance().DestroyAllExecutedEvent(false);
        ActorManager.GetInstance().DestroyAutoReleaseObj();

        if (_isBackToTitle)
        {
            QUABERENActionDelay.Action(0.2f).Play(() =>
            {
                ActivePlayerPannelObj(true);
            });
        }
    }

    public void DestroyTitleView()
    {
    }

    #endregion

    #region StatusView

    /// <summary>
    /// 街画面でステータスを表示する
    /// </summary>
    public void InitStatusWindow()
    {
        // Creates the status window only once; statusView is assigned here and is later used by
        // DestroyRoomView and AddDungeonDetailView. The first full refresh runs 0.5 seconds after
        // creation.
        if (_roomStatus == null)
        {
            GameObject roomStatus_ref = FileUtility.LoadResource(roomStatusPrefName) as GameObject;
            _roomStatus = NGUITools.AddChild(roomStatusPannelPref, roomStatus_ref);

            statusView = _roomStatus.GetComponent<StatusView>();

            QUABERENActionDelay.Action(0.5f).Play(() =>
            {
                statusView.updateAll(false);
            });
        }
    }

    #endregion

    #region RoomView

    /// <summary>
    /// _isInitRoom is cleared, set at 0.1 seconds and checked at 0.3 seconds. In a normal call, the
    /// 0.1-second callback backs up item info when from is empty and sets the flag, so the
    /// 0.3-second callback skips updateAll. If another AddRoomView call clears the flag between 0.1
    /// and 0.3 seconds, the first call's 0.3-second callback sees false and refreshes the status
    /// view.
    /// </summary>
    public void AddRoomView(string from = "")
    {
        startTime = Time.realtimeSinceStartup;

        // The player panel is shown here; DestroyRoomView hides it again.
        DialogController.GetInstance().dialogUI.playerPannelPref.SetActive(true);

        _isInitRoom = false;

        QUABERENActionDelay.Action(0.1f).Play(() =>
        {
            if (from == "")
            {
                SaveDataManager.GetInstance().BackUpPlayerItemInfo();
            }
            _isInitRoom = true;
        });

        QUABERENActionDelay.Action(0.3f).Play(() =>
        {
            if (!_isInitRoom)
            {
                statusView.updateAll(false);
            }
            _isInitRoom = true;
        });
    }

    private void OnComplete(bool success)
    {

    }

    #endregion

    #region HeaderView

    /***====================================================
        ヘッダー関連
    ====================================================*/

    //ゲームセンターの名前情報取得
    public void OnLoginGameCenter(string playerName)
    {
        // A non-empty name marks the login and stores the name both in PlayerParamsManager and in
        // the saved player params. An empty name only resets the state to NONE. A null name is not
        // equal to the empty string, so it takes the login branch.
        if (playerName != "")
        {
            PlayerParamsManager.GetInstance().gameCenterState = GameCenterState.LOGIN;
            PlayerParamsManager.GetInstance().gameCenterUserName = playerName;
            SaveDataManager.GetInstance().PlayerParams.gameCenterName = playerName;
        }
        else
        {
            PlayerParamsManager.GetInstance().gameCenterState = GameCenterState.NONE;
        }
    }

    // 購入履歴
    public void OnLoadPurchaseHistory(string result)
    {
        // The raw result is kept in DebugUtility, passed to the shop view only if one is open, and
        // then passed to App.
        DebugUtility.purchaseHistory = result;
        if (_shopView != null)
        {
            _shopView.UpdateHistoryView(result);
        }
        App.GetInstance().OnLoadPurchaseHistory(result);
    }
    public void OnInAppPurchaseError(string result)
    {
        Debug.Log("OnInAppPurchaseError: " + result);
    }

    /// <summary>
    /// プレイヤー情報を受け取ったとき
    /// </summary>
    /// <param name="bytesString"></param>
    public void RankingDataReceived(string bytesString)
    {
        // Ignored when no ranking view exists. On received data the view's error object is hidden.
        if (_rankingView != null)
        {
            RankingView rankingView = _rankingView.GetComponent<RankingView>();
            rankingView.RankingDataReceived(bytesString);
            rankingView.error.SetActive(false);
        }
    }

    /// <summary>
    /// Only error code "100" is handled; any other code does nothing.
    /// </summary>
    public void RankingDataErrorOccured(string errorCode)
    {
        switch (errorCode)
        {
            case "100":
                // 通信接続障害時にエラー出力する
                string player_name = SaveDataManager.GetInstance().PlayerParams.gameCenterName;
                int score = SaveDataManager.GetInstance().PlayerParams.gameCenterScore;
                string player_score = score.ToString();
                string player_rank = SaveDataManager.GetInstance().PlayerParams.gameCenterRank.ToString();
                string player_title = SaveDataManager.GetInstance().PlayerParams.gameCenterContext;
                // Builds a one-entry list in single-quoted JSON form from the saved own entry. For
                // example, name "A", score 10, rank 3 and context "T" give
                // [{'name':'A','icon':'','score':10,'rank':3,'userType':'me','context':'T'}].
                string errorMessage = "[{'name':'" + player_name + "','icon':'','score':" + player_score + ",'rank':" + player_rank + ",'userType':'me','context':'" + player_title + "'}]";
                // This fallback entry is sent only when a saved name exists.
                if (player_name != "")
                    RankingDataReceived(errorMessage);

                // The error object is turned on after RankingDataReceived, because that call turns
                // it off; reversing the order would hide the error.
                if (_rankingView != null)
                {
                    RankingView rankingView = _rankingView.GetComponent<RankingView>();
                    rankingView.error.SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    #endregion

    #region MainMenu

    /// <summary>
    /// Tears down the room: removes the main menu, hides the player panel, clears executed events,
    /// auto-release objects and dialog state, and shows the room message panel. statusView must
    /// already be set by InitStatusWindow, because Hide is called on it.
    /// </summary>
    public void DestroyRoomView()
    {
        DestroyMainMenu(false, false);
        DialogController.GetInstance().dialogUI.playerPannelPref.SetActive(false);

        MultiEventManager.GetInstance().DestroyAllExecutedEvent(true);
        ActorManager.GetInstance().DestroyAutoReleaseObj();
        DialogController.GetInstance().Reset();

        roomMessagePannelPref.SetActive(true);

        //プレイヤーステータスをオブジェクトからおろす
        statusView.Hide();

        DialogController.GetInstance().dialogUI.playerPannelPref.SetActive(false);
    }

    /// <summary>
    /// The menu is created only when none exists; a second call only logs a warning. While the menu
    /// exists, the dialog window is hidden. DestroyMainMenu and HideMainMenu show it again, but
    /// SetActiveMainMenu does not.
    /// </summary>
    public void AddMainMenu(bool hasAnimation = true)
    {
        startTime = Time.realtimeSinceStartup;

        if (_roomMenu == null)
        {
            GameObject room_menu_ref = FileUtility.LoadResource(roomMenuPrefName) as GameObject;
            _roomMenu = NGUITools.AddChild(roomMenuPannelPref, room_menu_ref);

            _roomMenu.GetComponent<MainMenuWindowView>().AddMenuContents(hasAnimation);

            DialogController.GetInstance().dialogUI.SetWindowActive(false);
        }
        else
        {
            Debug.LogWarning("RoomViewController AddMainMenu (_roomMenu != null):" + (_roomMenu != null));
        }
    }

    /// <summary>
    /// Returns null until AddMainMenu has created the menu.
    /// </summary>
    public MainMenuWindowView GetMainMenuWindowView()
    {
        if (_roomMenu != null)
        {
            return _roomMenu.GetComponent<MainMenuWindowView>();
        }
        return null;
    }

    public void SetActiveMainMenu(bool isActive)
    {
        if (_roomMenu != null)
        {
            _roomMenu.SetActive(isActive);
        }
    }

    /// <summary>
    /// Unlike DestroyMainMenu, this keeps the object. Afterwards IsMainMenuActive returns false
    /// while HasMainMenu still returns true.
    /// </summary>
    public void HideMainMenu()
    {
        if (_roomMenu != null)
        {
            _roomMenu.SetActive(false);
            DialogController.GetInstance().dialogUI.SetWindowActive(true);
        }
        else
        {
            Debug.LogWarning("MainMenu is null:" + _roomMenu);
        }
    }

    /// <summary>
    /// activeSelf reads only the menu's own flag, so this can return true while a parent panel is
    /// inactive.
    /// </summary>
    public bool IsMainMenuActive()
    {
        if (this._roomMenu != null)
        {
            if (this._roomMenu.activeSelf)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    public bool HasMainMenu()
    {
        return (this._roomMenu != null);
    }

    /// <summary>
    /// Destroys the menu, nulls the field and shows the dialog window again; when no menu exists it
    /// only logs a warning.
    /// </summary>
    public void DestroyMainMenu(bool isSndOn = true, bool isForceDestroy = false)
    {
        if (_roomMenu != null)
        {
            Debug.Log("RoomViewController DestroyMainMenu Destroy(_roomMenu)");
            Destroy(_roomMenu);
            _roomMenu = null;
            DialogController.GetInstance().dialogUI.SetWindowActive(true);
        }
        else
        {
            Debug.LogWarning("RoomViewController DestroyMainMenu (_roomMenu != null):" + (_roomMenu != null));
        }
    }

    /// <summary>
    /// 強制的にメインメニューを削除する
    /// </summary>
    public void ForceDestroyMainMenu()
    {
        // Unlike DestroyMainMenu, this leaves the dialog window as it is and logs nothing when no
        // menu exists.
        if (_roomMenu != null)
        {
            Destroy(_roomMenu);
            _roomMenu = null;
        }
    }

    public void AddAlrelinMenu()
    {
        // Needs an actor named "alrelin"; the animation is played before the menu exists check, so
        // it plays on every call.
        ActorManager.GetInstance().GetActor("alrelin").PlayAnimation("Schedule", "false");  //にやっとする

        startTime = Time.realtimeSinceStartup;
        // Created once under the same panel as the main menu; the dialog window is hidden while
        // this menu exists.
        if (_roomAlrelinMenu == null)
        {
            GameObject _roomAlrelinMenu_ref = FileUtility.LoadResource(roomAlrelinMenuPrefName) as GameObject;
            _roomAlrelinMenu = NGUITools.AddChild(roomMenuPannelPref, _roomAlrelinMenu_ref);
            DialogController.GetInstance().dialogUI.SetWindowActive(false);
        }
        GetInstance().ResetDuckSignal();
    }

    /// <summary>
    /// Unity's GetComponentInChildren checks the root and then its children, but only on active
    /// objects, so this returns null while the menu is inactive.
    /// </summary>
    public AlrelinMenuWindowView GetAlrelinMenuWindowView()
    {
        if (_roomAlrelinMenu != null)
        {
            return _roomAlrelinMenu.GetComponentInChildren<AlrelinMenuWindowView>();
        }
        return null;
    }

    public bool IsAlrelinMenuActive()
    {
        if (_roomAlrelinMenu != null)
        {
            if (_roomAlrelinMenu.activeSelf)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    public void SetActiveAlrelinMenu(bool isActive)
    {
        if (_roomAlrelinMenu != null)
        {
            if (isActive == false)
            {
                // ResetButtonScale is called before SetActive(false), while the menu is still
                // active, because GetAlrelinMenuWindowView finds the component only on active
                // objects.
                GetAlrelinMenuWindowView().ResetButtonScale();
            }
            _roomAlrelinMenu.SetActive(isActive);
        }
    }

    public void DestroyAlrelinMenu(bool isSndOn = true)
    {
        // The alrelin animation is reset on every call, even when no menu exists; the dialog
        // window is shown again only when a menu is destroyed.
        ActorManager.GetInstance().GetActor("alrelin").PlayAnimation("type2", "true");  //通常状態に戻す

        if (_roomAlrelinMenu != null)
        {
            Destroy(_roomAlrelinMenu);
            _roomAlrelinMenu = null;
            DialogController.GetInstance().dialogUI.SetWindowActive(true);
        }
    }

    #endregion


    #region DungeonListMenu

    public void AddDungeonListMenu(bool hasAnimation = true, string requestStateName = null, Vector3 posOffsetPosition = new Vector3())
    {
        // An existing list is only reactivated and left as it was: requestStateName, the offset
        // and hasAnimation are not applied again.
        if (_roomDungeonSelectMenu != null)
        {
            _roomDungeonSelectMenu.SetActive(true);
            return;
        }

        GameObject room_dungeon_ref = FileUtility.LoadResource(roomDungeonSelectMenuPrefName) as GameObject;
        _roomDungeonSelectMenu = NGUITools.AddChild(roomDungeonSelectMenuPannelPref, room_dungeon_ref);


        // 推奨レベル表示用
        TowerSelectWindowView towerSelectWindowView = _roomDungeonSelectMenu.GetComponentInChildren<TowerSelectWindowView>();
        // 初期位置
        if (towerSelectWindowView != null)
        {
            towerSelectWindowView.requestStateName = requestStateName;
            towerSelectWindowView.Init(posOffsetPosition);
        }

        if (!hasAnimation)
        {
            // With hasAnimation false, every TweenPosition on the active objects in the list is
            // disabled, so the list appears at its final layout. GetComponentsInChildren without
            // includeInactive skips inactive children.
            TweenPosition[] tweenPositions = _roomDungeonSelectMenu.GetComponentsInChildren<TweenPosition>();
            if (tweenPositions != null)
            {
                foreach (TweenPosition nowPos in tweenPositions)
                {
                    nowPos.enabled = false;
                }
            }
            else
            {
                Debug.LogError("RoomViewController AddDungeonListMenu tweenPositions = null");
            }
        }
    }

    public bool IsExistDungeonListObject()
    {
        return (_roomDungeonSelectMenu != null);
    }

    public TowerSelectWindowView GetDungeonListView()
    {
        if (_roomDungeonSelectMenu != null)
        {
            return _roomDungeonSelectMenu.GetComponentInChildren<TowerSelectWindowView>();
        }
        return null;
    }

    /// <summary>
    /// The list is destroyed, not hidden; SetActiveDungeonListView hides it and keeps its state.
    /// </summary>
    public void DestroyDungeonListMenu(bool isSndOn = true, bool hide = false)
    {
        if (_roomDungeonSelectMenu != null)
        {
            Destroy(_roomDungeonSelectMenu);
            _roomDungeonSelectMenu = null;
        }
    }

    public void SetActiveDungeonListView(bool isActive)
    {
        if (_roomDungeonSelectMenu != null)
        {
            _roomDungeonSelectMenu.SetActive(isActive);
        }
    }

    #endregion

    #region SpecialDungeonLevelSelect

    public void AddSpecialDungeonLevelSelectView(SelectedDungeonInfo selectedDungeonInfo, bool hasAnimation = true)
    {
        // As with the dungeon list, an existing view is only reactivated: selectedDungeonInfo and
        // hasAnimation are ignored on that path.
        if (_specialDungeonLevelSelectView != null)
        {
            _specialDungeonLevelSelectView.gameObject.SetActive(true);
            return;
        }

        GameObject nowObj = FileUtility.LoadResource(roomSpecialDungeonLevelSelectMenuPrefName) as GameObject;
        GameObject viewObj = NGUITools.AddChild(roomDungeonSelectMenuPannelPref, nowObj);

        // The view is moved 100 units along negative z from the prefab's local position; a prefab
        // at z 0 ends up at z -100.
        Vector3 pos = viewObj.transform.localPosition;
        pos.z = pos.z - 100;
        viewObj.transform.localPosition = pos;

        // The field holds the component, not the GameObject, so destroying and activating go
        // through its gameObject.
        _specialDungeonLevelSelectView = viewObj.GetComponent<SpecialDungeonLevelSelectView>();
        _specialDungeonLevelSelectView.Init(selectedDungeonInfo);

        if (!hasAnimation)
        {
            TweenPosition[] tweenPositions = _specialDungeonLevelSelectView.gameObject.GetComponentsInChildren<TweenPosition>();
            if (tweenPositions != null)
            {
                foreach (TweenPosition nowPos in tweenPositions)
                {
                    nowPos.enabled = false;
                }
            }
            else
            {
                Debug.LogError("RoomViewController AddSpecialDungeonLevelSelectView tweenPositions = null");
            }
        }
    }

    public bool IsExistSpecialDungeonLevelSelectView()
    {
        return (_specialDungeonLevelSelectView != null);
    }

    public SpecialDungeonLevelSelectView GetSpecialDungeonLevelSelectView()
    {
        return _specialDungeonLevelSelectView;
    }

    public void DestroySpecialDungeonLevelSelectView()
    {
        if (_specialDungeonLevelSelectView != null)
        {
            Destroy(_specialDungeonLevelSelectView.gameObject);
            _specialDungeonLevelSelectView = null;
        }
    }

    public void SetActiveSpecialDungeonLevelSelectView(bool isActive)
    {
        if (_specialDungeonLevelSelectView != null)
        {
            _specialDungeonLevelSelectView.gameObject.SetActive(isActive);
        }
    }

    #endregion

    #region DungeonDetail

    /// <summary>
    /// Needs _ssView to be set by UpdateDungeonDetailSSObject and statusView to be set by
    /// InitStatusWindow. Restarts the view's group-0 tweens, hides alrelin, initializes the detail
    /// view with the id and lock values, and calls completeFadeCallback after the longest tween has
    /// finished.
    /// </summary>
    public void AddDungeonDetailView(Action completeFadeCallback, string id, string lockDungeonKey = "", int lockDungeonPlayCount = 0, int lockDungeonLevel = 0, long craftKey = 0, bool isYamanote = false)
    {
        float duration = 0;

        statusView.Hide();

        _roomDungeonDetailView.SetActive(true);
        _playerObject2.SetActive(true);

        // When the mesh draw list exists, RenderQueueSet applies the queue kind and offset.
        // Otherwise the same two values are written to the view's fields directly.
        if (_ssView.ArrayListMeshDraw != null)
        {
            // Geometry queue with the alrelin actor's depth puts this view in a different draw pass
            // from the transparent setting used in UpdateDungeonDetailSSObject.
            _ssView.RenderQueueSet(Library_SpriteStudio.DrawManager.KindDrawQueue.GEOMETRY, ActorManager.GetInstance().GetActor("alrelin").GetDepth());
        }
        else
        {
            _ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.GEOMETRY;
            _ssView.OffsetDrawQueue = ActorManager.GetInstance().GetActor("alrelin").GetDepth();
        }

        // Only tweens in group 0 are restarted; the others are left as they are. duration becomes
        // the largest delay plus duration. For example, alpha 0.2 + 0.3, position 0 + 0.4 and
        // scale 0.1 + 0.5 give 0.6 seconds. With no group-0 tweens it stays 0.
        TweenAlpha[] tweenAlphas = _roomDungeonDetailView.GetComponentsInChildren<TweenAlpha>();
        if (tweenAlphas != null)
        {
            foreach (TweenAlpha nowAlpha in tweenAlphas)
            {
                if (nowAlpha.tweenGroup == 0)
                {
                    nowAlpha.enabled = true;
                    nowAlpha.ResetToBeginning();
                    nowAlpha.PlayForward();
                    if (duration < (nowAlpha.delay + nowAlpha.duration))
                    {
                        duration = nowAlpha.delay + nowAlpha.duration;
                    }
                }
            }
        }

        TweenPosition[] tweenPositions = _roomDungeonDetailView.GetComponentsInChildren<TweenPosition>();
        if (tweenPositions != null)
        {
            foreach (TweenPosition nowPos in tweenPositions)
            {
                if (nowPos.tweenGroup == 0)
                {
                    nowPos.enabled = true;
                    nowPos.ResetToBeginning();
                    nowPos.PlayForward();
                    if (duration < (nowPos.delay + nowPos.duration))
                    {
                        duration = nowPos.delay + nowPos.duration;
                    }
                }
            }
        }

        TweenScale[] tweenScales = _roomDungeonDetailView.GetComponentsInChildren<TweenScale>();
        if (tweenScales != null)
        {
            foreach (TweenScale nowScale in tweenScales)
            {
                if (nowScale.tweenGroup == 0)
                {
                    nowScale.enabled = true;
                    nowScale.ResetToBeginning();
                    nowScale.PlayForward();
                    if (duration < (nowScale.delay + nowScale.duration))
                    {
                        duration = nowScale.delay + nowScale.duration;
                    }
                }
            }
        }

        //yamaを隠す
        HideAlrelin();


        // The detail view is initialized after its tweens are restarted and alrelin is hidden.
        DungeonDetailView dungeonDetailView = _roomDungeonDetailView.GetComponent<DungeonDetailView>();
        dungeonDetailView.Init(id, lockDungeonKey, lockDungeonPlayCount, lockDungeonLevel, craftKey);
        
        // A null callback is allowed; then nothing is scheduled.
        if (completeFadeCallback != null)
        {
            QUABERENActionDelay.Action(duration).Play(() =>
            {
                completeFadeCallback();
            });
        }
    }

    /// <summary>
    /// Returns the view's own active flag, which AddDungeonDetailView sets to true.
    /// </summary>
    public bool IsActiveDungeonDetailView()
    {
        return _roomDungeonDetailView.activeSelf;
    }

    /// <summary>
    /// クエスト詳細用にYamadaのSSビューを取得し直す
    /// </summary>
    public void UpdateDungeonDetailSSObject()
    {
        // Pauses the alrelin actor and caches its SS view and parts root for AddDungeonDetailView
        // and PlayAlrelinTransformAnimation.
        ActorManager.GetInstance().GetActor("alrelin").PauseAnimation();
        _ssView = ActorManager.GetInstance().GetActor("alrelin").GetSSView();
        _ssPartsRoot = ActorManager.GetInstance().GetActor("alrelin").GetSsPartsRoot();

        if (_ssView.ArrayListMeshDraw != null)
        {
            // Resets the alrelin view to the transparent queue with no offset; AddDungeonDetailView
            // later moves it to the geometry queue.
            _ssView.RenderQueueSet(Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, 0);
        }
        else
        {
            _ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
            _ssView.OffsetDrawQueue = 0;
        }
    }

    /// <summary>
    /// ダンジョン潜入中の山田変化演出
    /// </summary>
    /// <param name="callback"></param>
    public void PlayAlrelinTransformAnimation(Action callback)
    {
        // Uses the parts root cached by UpdateDungeonDetailSSObject. callback is passed to the
        // CheckAnimationComplete coroutine, and the three sounds are timed from this call at 0.02,
        // 0.05 and 0.45 seconds.
        int animationNo = _ssPartsRoot.AnimationGetIndexNo("Jump");
        _ssPartsRoot.AnimationPlay(animationNo, 1);
        StartCoroutine(CheckAnimationComplete(_ssPartsRoot, callback));

        QUABERENActionDelay.Action(0.02f).Play(() =>
        {
            DRAudioManager.GetInstance().PlaySE("event_alrelin_yorokobi_01", null);
        });

        QUABERENActionDelay.Action(0.05f).Play(() =>
        {
            DRAudioManager.GetInstance().PlaySE("event_jump", null);
        });

        QUABERENActionDelay.Action(0.45f).Play(() =>
        {
            DRAudioManager.GetInstance().PlaySE("event_land", null);
        });
    }

    #endregion
}
