using UnityEngine;
using System;
using System.Text;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SLua;

[CustomLuaClass]
public class EventSequenceFunctions : MonoBehaviour
{
    [DoNotToLua]
    private const string _equipmentSetViewPrefName = "Prefabs/Room/SetEquip_Front"; // EquipmentSetView(UI)のファイル

    [DoNotToLua]
    public static EventSequenceFunctions instance = null;

    [DoNotToLua]
    public string  currentEventName = String.Empty;

    // 施錠型ダンジョン
    [DoNotToLua]
    public string lockDungeonSpell = String.Empty;
    [DoNotToLua]
    public string lockDungeonName = String.Empty;
    [DoNotToLua]
    public int lockDungeonRare = 0;
    [DoNotToLua]
    public int lockDungeonCastNum = 0;
    [DoNotToLua]
    public int lockDungeonTotal = 0;
    [DoNotToLua]
    public bool isLockDungeonCastAll = false;

    [DoNotToLua]
    public bool isOnTouch = false;
    [DoNotToLua]
    public bool isTapActivate = false;
    [DoNotToLua]
    public bool isPlaying = false;
    // b13080 inputNameで、Evtがまだ終わってない時にダンジョンであるとき、最終レアの入力を行う時がある。それの制御フラグ
    [DoNotToLua]
    public bool isDungeonInitCall = false;

    [DoNotToLua]
    public bool isPauseDialog = false;
    [DoNotToLua]
    public bool isLostLockDungeon = false;
    [DoNotToLua]
    public bool isSpellFromShareURL = false;
    [DoNotToLua]
    public bool isLockDungeonInputDemoPlaying = false;

    [DoNotToLua]
    public bool isGamePlayable = true;
    [DoNotToLua]
    public Vector2 touchPos1 = new Vector2(0f, 0f);
    [DoNotToLua]
    public Vector2 touchPos2 = new Vector2(0f, 0f);

    [DoNotToLua]
    public string titleKnightBgX = "0";
    [DoNotToLua]
    public string titleKnightBgY = "65";
    [DoNotToLua]
    public string titleLogoX = "2";
    [DoNotToLua]
    public string titleLogoY = "5";
    [DoNotToLua]
    public string titleLogoScale = "1.0";
    [DoNotToLua]
    public string titleBgX = "2";
    [DoNotToLua]
    public string titleBgY = "-114";
    [DoNotToLua]
    public string titleEventRoomZoomX = "0.0";
    [DoNotToLua]
    public string titleEventRoomZoomY = "0.0";
    [DoNotToLua]
    public string titleEventRoomZoomScale = "-3.0";
    [DoNotToLua]
    public string titleEventRoomZoomSpeed = "0.0";

    [DoNotToLua]
    public eSuspendResumeReserveState srReserveState = eSuspendResumeReserveState.None;


    [DoNotToLua]
    private bool _isTouchFromEvent = false;

    [DoNotToLua]
    private string _equipmentSetMess = String.Empty;
    [DoNotToLua]
    private GameObject _equipmentSetBgObj = null;
    [DoNotToLua]
    private GameObject _equipmentSetViewObj = null;
    [DoNotToLua]
    private List<GameObject> _equipmentSetEffectObjs = new List<GameObject>();

    [DoNotToLua]
    private static string _touchfuncname = string.Empty;
    [DoNotToLua]
    private static string[] _touchEventArgs = new string[5];
    [DoNotToLua]
    private static string[] _eventArgs = new string[5];
    [DoNotToLua]
    private static string _ctouchfuncname = string.Empty;
    [DoNotToLua]
    public bool isEnableLuaTouchEvent
    {
        get
        {
            return _isEnableLuaTouchEvent;
        }
        set
        {
            _isEnableLuaTouchEvent = value; 
        }
    }
    [DoNotToLua]
    private bool _isEnableLuaTouchEvent = true;
    [DoNotToLua]
    private bool _cachedIsEnableLuaTouchEvent;
    [DoNotToLua]
    public void pushIsEnableLuaTouchEvent()
    {
        _cachedIsEnableLuaTouchEvent = isEnableLuaTouchEvent;
    }
    [DoNotToLua]
    public void popIsEnableLuaTouchEvent()
    {
        isEnableLuaTouchEvent = _cachedIsEnableLuaTouchEvent;
    }
    [DoNotToLua]
    public bool isEnableEventFastForwardMode
    {
        get { return _isEnableEventFastForwardMode; }
    }
    [DoNotToLua]
    private bool _isEnableEventFastForwardMode;
    [DoNotToLua]
    private bool _isAutoEventSkip;

    [DoNotToLua]
    private int _reserveConsumeGp = 0;

    [DoNotToLua]
    public bool isPlayNotPermittedEventUntilTutorial
    {
        get { return _isPlayNotPermittedEventUntilTutorial; }
    }
    [DoNotToLua]
    private bool _isPlayNotPermittedEventUntilTutorial = false;

    [DoNotToLua]
    private List<string> _necessaryEventNameListUntilTutorial = new List<string>();

    private List<int> _eventMessageIndexListForDebug = null;
    private List<int> _skillMessageIndexListForDebug = null;

    public static EventSequenceFunctions GetInstance()
    {
        if (instance == null)
        {
            GameObject gobj = new GameObject("EventSequenceFunctions");
            instance = gobj.AddComponent<EventSequenceFunctions>();
        }
        return instance;
    }

    public void ExcuteMultiEvent(string cfuncname, 
                                 string inArg1 = "", 
                                 string inArg2 = "", 
                                 string inArg3 = "", 
                                 string inArg4 = "", 
                                 string inArg5 = "")
    {
        MultiEventManager.GetInstance().ExcuteMultiEvent(cfuncname, inArg1, inArg2, inArg3, inArg4, inArg5);
    }

    public void ExecuteEventLua(string cfuncname, 
                                string inArg1 = "", 
                                string inArg2 = "", 
                                string inArg3 = "", 
                                string inArg4 = "", 
                                string inArg5 = "")
    {
        Debug.Log("EventSequenceFunctions ExecuteEventLua cfuncname:" + cfuncname + " isOnTouch:" + isOnTouch);

        // 許可されていないイベントの再生後は何もしない
        if (_isPlayNotPermittedEventUntilTutorial)
        {
            return;
        }

		DRMasterData drData = DRMasterManager.GetInstance().GetMasterData();
		bool isExistUpdateAssetBundleFileListDate = (drData == null) ? false : (string.IsNullOrEmpty(drData.updateAssetBundleFileListDate)? false : true);
        if (isExistUpdateAssetBundleFileListDate)
        {
            // note: LuaServer切り替え直後の挙動確認用。この条件がtrueのとき、LuaServerアクセス可能かつ路頭チュートリアル未完了の状態。
            if (!App.GetInstance().isLuaLoadDirect && App.GetInstance().GetCurrentSubState().name == "RoomState" && !SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle)
            {
                if (_necessaryEventNameListUntilTutorial == null || _necessaryEventNameListUntilTutorial.Count == 0)
                {
                    LoadNecessaryFileNameListUntilTutorial();
                }

                // 免除されていないスクリプトイベントの実行をブロック
                if (!_necessaryEventNameListUntilTutorial.Contains(cfuncname))
                {
                    _isPlayNotPermittedEventUntilTutorial = true;

                    // 全部DLしておく
                    SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle = true;
                    PlayerParamsManager.GetInstance().Save();

                    string[] textKey = new string[]
                    {
                        string.Empty,
                    };
                    textKey[0] = LocalizedStringManager.GetInstance().getLocalizedString("AppAlert_DownloadStart", true);
                    GameObject roomAlertPannelPref = RoomViewController.GetInstance().roomAlertPannelPref;
                    DialogController.GetInstance().ShowCommonWindow(roomAlertPannelPref, textKey, "center", 0, false, 0.0f, () =>
                    {
                        DialogController.GetInstance().dialogUI.RemoveModal();
                        App.GetInstance().ReloadScene();
                    }, false, false, true, true, false, String.Empty, false, false);

                    DialogController.GetInstance().dialogUI.SetPivotCenter();
                    Debug.LogError("EventSequenceFunctions ExecuteEventLua !_necessaryEventNameListUntilTutorial.Contains cfuncname:" + cfuncname);
                    // 再起動
                    return;
                }
                else if (IsShopBonusEventID(cfuncname))
                {
                    // チュートリアルは終わっていて、景品がもらえるイベント
                    SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle = true;
                    Debug.LogWarning("EventSequenceFunctions ExecuteEventLua IsShopBonusEventID = true cfuncname:" + cfuncname);
                }
            }
        }

        if (null == inArg1) inArg1 = String.Empty;
        if (null == inArg2) inArg2 = String.Empty;
        if (null == inArg3) inArg3 = String.Empty;
        if (null == inArg4) inArg4 = String.Empty;
        if (null == inArg5) inArg5 = String.Empty;

        if (false == isOnTouch)
        {
            MultiEventManager.GetInstance().ExcuteMultiEvent(cfuncname, inArg1, inArg2, inArg3, inArg4, inArg5);
        }
        else
        {
            _ctouchfuncname = cfuncname;
            _eventArgs[0] = inArg1;
            _eventArgs[1] = inArg2;
            _eventArgs[2] = inArg3;
            _eventArgs[3] = inArg4;
            _eventArgs[4] = inArg5;
        }
    }

	[DoNotToLua]
	private void LoadNecessaryFileNameListUntilTutorial()
	{
		TextAsset necessaryEventNamesTextAsset = FileUtility.LoadResource("Texts/NecessaryEventNamesListUntilTutorial") as TextAsset;
		if (necessaryEventNamesTextAsset != null)
		{
			string[] line = necessaryEventNamesTextAsset.text.Split(new string[] { "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			_necessaryEventNameListUntilTutorial = new List<string>(line);
			Resources.UnloadAsset(necessaryEventNamesTextAsset);
			necessaryEventNamesTextAsset = null;
		}
	}

	[DoNotToLua]
	private bool IsShopBonusEventID(string eventID)
	{
		// ショップの景品があるかチェック
		string[] eventIDList = DRMasterManager.GetInstance().GetMasterData().eventShopBonusEventInfos;
		if (eventIDList != null && eventIDList.Length > 0)
		{
			foreach (string id in eventIDList)
			{
				if (!string.IsNullOrEmpty(id) && id.Contains(eventID.Replace(".OnEnter", string.Empty)))
				{
					// イベントが見つかった
					return true;
				}
			}
		}
		return false;
	}

	[DoNotToLua]
    public void DestroyExecutedEvent()
    {
    }

    public void ExcutePlayPlayableEventRequest(string eventName)
    {
        if(RoomState.GetInstance() != null)
        {
            RoomState.GetInstance().PlayPlayableEventRequest(eventName);
            return;
        }
        Debug.LogError("EventSequenceFunctions PlayPlayableEventRequedst RoomState is null. eventName" + eventName);
    }

    public bool ExcuteShowAlrelinMenuRequest()
	{
		if (ExecuteIsRoomIdleState() == false) return false;
        RoomState.GetInstance().ShowAlrelinMenuRequest();
		return true;
    }

    public void ExcutePlaySweepEventRequest()
    {
        RoomState.GetInstance().PlaySweepEventRequest();
    }

    public void ExcuteOnTouch(string fname, 
                              string inArg1 = "", 
                              string inArg2 = "", 
                              string inArg3 = "", 
                              string inArg4 = "", 
                              string inArg5 = "")
    {
        isOnTouch = true;

        DebugUtility.updateForcePlayableHistory(false, false);

        _touchfuncname = fname;

        if (null == inArg1) inArg1 = String.Empty;
        if (null == inArg2) inArg2 = String.Empty;
        if (null == inArg3) inArg3 = String.Empty;
        if (null == inArg4) inArg4 = String.Empty;
        if (null == inArg5) inArg5 = String.Empty;

        _touchEventArgs[0] = inArg1;
        _touchEventArgs[1] = inArg2;
        _touchEventArgs[2] = inArg3;
        _touchEventArgs[3] = inArg4;
        _touchEventArgs[4] = inArg5;
    }

    [DoNotToLua]
    public void ExcuteEventByOnTouch()
    {
        isOnTouch = false;

        DebugUtility.updateForcePlayableHistory(true, false);

        LuaFunction f = MelteRen.GetInstance().luaContext[_touchfuncname] as LuaFunction;
        f.call(_touchEventArgs[0], _touchEventArgs[1], _touchEventArgs[2], _touchEventArgs[3], _touchEventArgs[4]);
        ExecuteEventLua(_ctouchfuncname, _eventArgs[0], _eventArgs[1], _eventArgs[2], _eventArgs[3], _eventArgs[4]);

        // メッセージが最後ならskip消しておく
        RoomViewController.GetInstance().SetActiveSkipButton(false);
    }

    [DoNotToLua]
    private void ExcuteEventByOnSkip()
    {
        _isAutoEventSkip = false;
        isOnTouch = false;

        DebugUtility.updateForcePlayableHistory(true, false);

        if (!string.IsNullOrEmpty(_touchfuncname))
        {
            LuaFunction f = MelteRen.GetInstance().luaContext[_touchfuncname] as LuaFunction;
            f.call(_touchEventArgs[0], _touchEventArgs[1], _touchEventArgs[2], _touchEventArgs[3], _touchEventArgs[4]);
        }
        else
        {
            Debug.LogError("EventSequenceFunctions ExcuteEventByOnSkip _touchfuncname is null.");
        }

        if (!string.IsNullOrEmpty(_ctouchfuncname))
        {
            string skipFuncName = _ctouchfuncname.Replace(".OnEnter", ".OnSkip");
            ExecuteEventLua(skipFuncName, _eventArgs[0], _eventArgs[1], _eventArgs[2], _eventArgs[3], _eventArgs[4]);
        }
        else
        {
            Debug.LogError("EventSequenceFunctions ExcuteEventByOnSkip _ctouchfuncname is null.");
        }

        // メッセージが最後ならskip消しておく
        RoomViewController.GetInstance().SetActiveSkipButton(false);
    }

    // メッセージを表示する
    // @param key
    // @param window メッセージウィンドウの表示方法
    // @param position メッセージウィンドウの表示位置
    // @param message メッセージの内容
    public void ExcuteShowMessage(string key, LuaTable inParams)
    {
        AbstractShowMessage(key, inParams, () =>
        {
            MultiEventManager.GetInstance().ResetWait(key);
            isTapActivate = false;

            DebugUtility.updateForcePlayableHistory(true, true);
        });

        MessageWindowTypoEffect typoEffect = DialogController.GetInstance().dialogUI.GetMessageWindowView().typoEffect;
        typoEffect.completeTextMessCallback = () =>
        {
            MelteRen.GetInstance().luaContext.doString("if EventSequence_EvtMsgComplete.OnMsgComplete ~= nil then EventSequence_EvtMsgComplete.OnMsgComplete() end");
        };
    }

    // アクター付きでメッセージを表示
    public void ExcuteShowMessageWithActor(string key, LuaTable inParams)
    {
        AbstractShowMessage(key, inParams, () =>
        {
            // メッセージ実行終了
            MultiEventManager.GetInstance().ResetWait(key);
            isTapActivate = false;

            CSharpEvent.SetMessageWindowActive(false);
            DebugUtility.updateForcePlayableHistory(true, true);
        },
        () => // touchします
        {
            MelteRen.GetInstance().luaContext.doString("if EventSequence_MsgComplete.OnNextMessage ~= nil then EventSequence_MsgComplete.OnNextMessage() end");
        });

        MessageWindowTypoEffect typoEffect = DialogController.GetInstance().dialogUI.GetMessageWindowView().typoEffect;
        typoEffect.completeTextMessCallback = () =>
        {
            MelteRen.GetInstance().luaContext.doString("if EventSequence_MsgComplete ~= nil then EventSequence_MsgComplete.OnMsgComplete() end");
        };
    }

    // メッセージを表示する(所定の処理を行った後にメッセージを削除するため共通化されている)
    // @param key
    // @param window メッセージウィンドウの表示方法
    // @param position メッセージウィンドウの表示位置
    // @param message メッセージの内容
    [DoNotToLua]
    private void AbstractShowMessage(string key, LuaTable inParams, Action callback, Action touchupdate = null, bool isDebugDisplay = false)
    {
        isTapActivate = true;

        DebugUtility.updateForcePlayableHistory(false, true);

        MultiEventManager.GetInstance().AddWait(key);

        //InParamsの文字列を結合させる処理
        Dictionary<string, string> inParam = GetLuaParams(inParams);

        string message = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "message", string.Empty);
        string position = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "position", "bottom");
        string window = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "window", string.Empty);
        string pivot = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "pivot", string.Empty);
        string hasSE = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "se", string.Empty);
        string hint = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "hint", string.Empty);
        string arrow = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "arrow", string.Empty);
        string isAlignCenter = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "isAlignCenter", string.Empty);
        string actorName = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "actorName", string.Empty);

        string isUseMessageAlignVer200Str = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "isUseMessageAlignVer200", string.Empty);
        bool isUseMessageAlignVer200 = false;
        if (!string.IsNullOrEmpty(isUseMessageAlignVer200Str) && !bool.TryParse(isUseMessageAlignVer200Str, out isUseMessageAlignVer200))
        {
            Debug.LogError("EventSequenceFunctions AbstractShowMessage bool.TryParse error isUseMessageAlignVer200Str:" + isUseMessageAlignVer200Str);
        }

        if (isDebugDisplay)
        {
            // 引用符をダブルクォーテーションに戻して表示する必要がある
            message = message.Replace("''", "\"");
        }

        // [page]タグで分割する
        string[] tempstr = new string[] { "[page]" };
        string[] splitMessage = message.Split(tempstr, System.StringSplitOptions.None);

        // メッセージパネル
        GameObject inventryObj = RoomViewController.GetInstance().GetRoomInventryObj();
        GameObject messagePannel = RoomViewController.GetInstance().eventMessagePannelPref;

        bool isAlignCenterBool = false;
        if (isAlignCenter == "true")
        {
            isAlignCenterBool = true;
        }

        // 現在の状態に応じてメッセージパネルを切り替える
        string subStateName = App.GetInstance().GetCurrentSubState().name;
        if (subStateName == "GameState")
        {
            messagePannel = GameViewController.GetInstance().GetUiDialogPanel();
        }
        else if (subStateName == "RoomState" && RoomState.GetInstance().GetCurrentSubState() != null)
        {
            string roomSubStateName = RoomState.GetInstance().GetCurrentSubState().name;
            if (roomSubStateName == "HaraheriAdventurerListState")
            {
                messagePannel = DialogController.GetInstance().dialogUI.messagePannelPref;
            }
        }

        if (inventryObj.transform.localPosition.y == 0.0f)
        {
            messagePannel = RoomViewController.GetInstance().roomMessagePannelPref;
        }

        if (splitMessage.Length == 1)
        {
            DialogController.GetInstance().ShowCommonWindow(
                messagePannel,
                splitMessage,
                position,
                0,
                false,
                0.0f,
                () =>
                {
                    callback();
                    // テキスト表示しきった時のみSEを流す
                    if (hasSE != String.Empty)
                    {
                        DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
                    }
                },
                false,
                true,
                true,
                false,
                isAlignCenterBool,
                actorName,
                isUseMessageAlignVer200,
                false);
        }
        else
        {
            DialogController.GetInstance().ShowCommonWindow(
                messagePannel,
                splitMessage,
                position,
                0,
                false,
                0.0f,
                touchupdate,
                callback,
                false,
                true,
                true,
                false,
                isAlignCenterBool,
                actorName,
                isUseMessageAlignVer200,
                false);
        }

        if (window != String.Empty)
        {
            DialogController.GetInstance().dialogUI.UpdateMessageWindowLabel();
            if (window == "none")
            {
                // window引数がnoneの時は、非表示にする
                DialogController.GetInstance().dialogUI.HideMessageWindowBg();
            }
        }

        if (pivot != String.Empty)
        {
            DialogController.GetInstance().dialogUI.UpdateMessageWindowLabel();
            DialogController.GetInstance().dialogUI.SetMessageWindowVerticalPivot(pivot);
        }

        MessageWindowView _messageWindowView = DialogController.GetInstance().dialogUI.GetMessageWindowView();
        if (hint != String.Empty)
        {
            _messageWindowView.ShowHint();
        }
        if (arrow != String.Empty)
        {
            _messageWindowView.ShowArrow();
        }

    }

    // メッセージを削除する
    // @param key
    [DoNotToLua]
    public void ExcuteHideMessage()
    {
        DialogController.GetInstance().HideCommonWindow();

        isTapActivate = false;

        DebugUtility.updateForcePlayableHistory(true, true);

    }


    // メッセージ自動で表示する
    // @param key
    // @param window メッセージウィンドウの表示方法
    // @param position メッセージウィンドウの表示位置
    // @param message メッセージの内容
    public void ExcuteShowAutoMessage(LuaTable inParams)
    {
        if (isPauseDialog == true)
        {
            return;
        }

        //InParamsの文字列を結合させる処理
        Dictionary<string, string> inParam = GetLuaParams(inParams);

        string message = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "message", string.Empty);
        string position = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "position", "bottom");
        float delay = DialogController.GetInstance().dialogUI.FloatFromArgument(inParam, "delay", 0.0f);
        string window = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "window", string.Empty);
        string pivot = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "pivot", string.Empty);
        string hint = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "hint", string.Empty);
        string arrow = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "arrow", string.Empty);
        string isAlignCenter = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "isAlignCenter", string.Empty);
        string isUseMessageAlignVer200Str = DialogController.GetInstance().dialogUI.StringFromArgument(inParam, "isUseMessageAlignVer200", string.Empty);
        bool isUseMessageAlignVer200 = false;
        if (!string.IsNullOrEmpty(isUseMessageAlignVer200Str) && !bool.TryParse(isUseMessageAlignVer200Str, out isUseMessageAlignVer200))
        {
            Debug.LogError("EventSequenceFunctions AbstractShowMessage bool.TryParse error isUseMessageAlignVer200Str:" + isUseMessageAlignVer200Str);
        }

        // [page]タグで分割する
        string[] tempstr = new string[] { "[page]" };
        string[] splitMessage = message.Split(tempstr, System.StringSplitOptions.None);

        // メッセージパネル
        GameObject inventryObj = RoomViewController.GetInstance().GetRoomInventryObj();
        GameObject messagePannel = RoomViewController.GetInstance().eventMessagePannelPref;

        bool isAlignCenterBool = false;
        if (isAlignCenter == "true")
        {
            isAlignCenterBool = true;
        }

        if (App.GetInstance().GetCurrentSubState().name == "GameState")
        {
			messagePannel = GameViewController.GetInstance().GetUiDialogPanel();
        }

        if (inventryObj.transform.localPosition.y == 0.0f)
        {
			messagePannel = RoomViewController.GetInstance().roomMessagePannelPref;
        }

        DialogController.GetInstance().ShowCommonWindow(messagePannel, splitMessage, position, 0, true, delay, () =>
        {
            if (window != String.Empty)
            {
                MelteRen.GetInstance().luaContext.doString("if EventSequence_AutoMsgComplete.OnNextMessage ~= nil then EventSequence_AutoMsgComplete.OnNextMessage() end");
                DialogController.GetInstance().dialogUI.HideMessageWindowBg();
            }
        }, false, true, true, true, isAlignCenterBool, String.Empty, isUseMessageAlignVer200, false);

        MessageWindowView _messageWindowView = DialogController.GetInstance().dialogUI.GetMessageWindowView();
        MessageWindowTypoEffect typoEffect = _messageWindowView.typoEffect;
        typoEffect.completeTextMessCallback = () =>
        {
            MelteRen.GetInstance().luaContext.doString("if EventSequence_AutoMsgComplete.OnMsgComplete ~= nil then EventSequence_AutoMsgComplete.OnMsgComplete() end");
        };


        if (window != String.Empty)
        {
            DialogController.GetInstance().dialogUI.HideMessageWindowBg();
        }

        if (pivot != String.Empty)
        {
            DialogController.GetInstance().dialogUI.UpdateMessageWindowLabel();
            DialogController.GetInstance().dialogUI.SetMessageWindowVerticalPivot(pivot);
        }

        if (hint != String.Empty)
        {
            _messageWindowView.ShowHint();
        }
        if (arrow != String.Empty)
        {
            _messageWindowView.ShowArrow();
        }
    }

    // メッセージが送られる速さを変更する
    // @param speed int
    public void ExcuteSetMessageSpeed(string speed)
    {
        DialogController.GetInstance().dialogUI.SetMessageSpeed(float.Parse(speed));
    }

    // 選択肢付きメッセージ
    public void ExcuteEventSelectMessage(string key, LuaTable inParams, string hasSelectSound = "true")
    {
        bool hasSelectSoundBool = true;

        if (hasSelectSound == "false")
        {
            hasSelectSoundBool = false;
        }

        AbstractSelectMessage(key, inParams, false, 0, 0, hasSelectSoundBool);
    }

    // 選択肢付きメッセージ
    public void ExcuteEventMultiSelectMessage(string key, LuaTable inParams, string posY1, string posY2, string hasSelectSound = "true")
    {
        AbstractSelectMessage(key, inParams, true, float.Parse(posY1), float.Parse(posY2), hasSelectSound == "false" ? false : true);
    }

    // 選択肢付きメッセージを表示し、選択が終わったら消す
    // @param key
    // @param type 選択肢の付け方(single or multiple)
    // @param message メッセージ内容
    // @param select 無制限に指定可能 2-n
    [DoNotToLua]
    private void AbstractSelectMessage(string key,
                                       LuaTable inParams,
                                       bool isMultiple,
                                       float posY1 = 0,
                                       float posY2 = 0,
                                       bool hasSelectSound = true,
                                       Action callback = null,
                                       bool isDebugDisplay = false)
    {
        //selectを複数取る処理
        List<string> selectList = new List<string>();
        for (int i = 2; inParams[i] != null; i++)
        {
            selectList.Add(QUABERENLuaManager.LuaToCSharpStringConverter(inParams[i].ToString()));
        }

        if (null != key)
        {
            MultiEventManager.GetInstance().AddWait(key);
        }

        GameObject inventryObj = RoomViewController.GetInstance().GetRoomInventryObj();

		GameObject messagePannel = RoomViewController.GetInstance().eventMessagePannelPref;
		if (App.GetInstance().GetCurrentSubState().name == "GameState")
		{
			messagePannel = GameViewController.GetInstance().GetUiDialogPanel();
		}

        if (inventryObj.activeSelf)
        {
            messagePannel = RoomViewController.GetInstance().roomMessagePannelPref;
        }

        string message = QUABERENLuaManager.LuaToCSharpStringConverter(inParams[1].ToString());
        if (isDebugDisplay)
        {
            // 引用符をダブルクォーテーションに戻して表示する必要がある
            message = message.Replace("''", "\"");
        }
        
        DialogController.GetInstance().ShowCommonMultiSelectWindow(
            messagePannel,
            message,
            selectList,
            isMultiple,
            false,
            posY1,
            posY2,
            (int selected) =>
            {
                if (key != null)
                {
                    MultiEventManager.GetInstance().ResetWait(key);
                }

                DialogController.GetInstance().HideCommonWindow();
                MelteRen.GetInstance().luaContext.doString("if EventSequence_SelectMessage ~= nil then EventSequence_SelectMessage.OnSelected(" + selected + ") end");

                if(null != callback) callback();
            },
            false,
            hasSelectSound,
            -1,
			0
        );
    }

   
	// イベントを再生するかどうか
    // @param isPlayable
    // イベント中はプレイヤーの入力を受け付けなくしたい時に使用する
    public void ExcuteEventPlayable(string flg, bool fromCsharp = false)
    {
        string subStateName = App.GetInstance().GetCurrentSubState().name;
        if (flg == "true")
        {
            if (subStateName != "GameState")
            {
                isGamePlayable = true;
            }

            isPlaying = false;
        }
        else
        {
            if (subStateName != "GameState")
            {
                isGamePlayable = false;
            }

            isPlaying = true;
        }

        if (fromCsharp == false)
        {
            DebugUtility.updatePlayableHistory(false);
        }
        else
        {
            DebugUtility.updatePlayableHistory(true);
        }

    }

    // イベントを削除する
    // @param key
    public void ExcuteStopEvent(string key)
    {
        if (null != key)
        {
            MultiEventManager.GetInstance().DestroyExecutedEvent(key);
        }
    }

    // タッチした位置による判定を作る
    // @param x1,y1,x2,y2
    public void ExcuteTouchEvent(string x1, string y1, string x2, string y2)
    {
        touchPos1.x = float.Parse(x1);
        touchPos1.y = float.Parse(y1);
        touchPos2.x = float.Parse(x2);
        touchPos2.y = float.Parse(y2);
    }

    // タッチポジションを初期状態に戻す
    public void ExcuteResetTouchPosition()
    {
        touchPos1 = new Vector2(0f, 0f);
        touchPos2 = new Vector2(0f, 0f);
    }

    // メインメニューを表示する
    public void ExcuteShowMainMenu()
    {
        if(RoomViewController.GetInstance()!=null)
        {
            // メインメニューを表示してもイベント停止しないぞ
            RoomViewController.GetInstance().AddMainMenu(true);
        }
    }

    // メインメニューを非表示にする
    public void ExcuteHideMainMenu()
    {
        if(RoomViewController.GetInstance()!=null)
        {
            RoomViewController.GetInstance().DestroyMainMenu(false, false);
        }
    }

    // 山田メニューを表示する
    public void ExcuteShowAlrelinMenu()
    {
        if(RoomViewController.GetInstance()!=null)
        {
            RoomViewController.GetInstance().AddAlrelinMenu();
        }
    }

    // 山田メニューを非表示にする
    public void ExcuteHideAlrelinMenu()
    {
        if(RoomViewController.GetInstance()!=null)
        {
            RoomViewController.GetInstance().DestroyAlrelinMenu(false);
        }
    }

    // メッセージ幅を表示する
    public void ExcuteShowMessageWindow()
    {
        DialogController.GetInstance().dialogUI.SetWindowActive2(true);
    }

    // メッセージ幅を非表示にする
    public void ExcuteHideMessageWindow()
    {
        DialogController.GetInstance().dialogUI.SetWindowActive2(false);
    }

    // メッセージ枠の表示位置を元の位置に戻す
    public void ExcuteResetMessageWindowPosition()
    {
        DialogController.GetInstance().dialogUI.messageWindowRef.transform.localPosition = new Vector3(0, 10, DialogController.GetInstance().dialogUI.messageWindowRef.transform.localPosition.z);
    }

    // Expを更新する
    public void ExcuteUpdateExp(string exp = "")
    {
        if (null == exp)
        {
            exp = string.Empty;
        }
        PlayerParamsManager.GetInstance().setEventDummyExp(exp);
    }

    // Levelを更新する
    public void ExcuteUpdateLevel()
    {
        RoomViewController.GetInstance().statusView.updateLevelView();
    }

    // Levelを更新する
    public void ExcuteUpdateLevelParams(string exp = "")
    {
        if (null == exp)
        {
            exp = string.Empty;
        }
        PlayerParamsManager.GetInstance().updateExp(int.Parse(exp));
        PlayerParamsManager.GetInstance().updateLevel();
    }

    public void ExcuteUpdatePrevExpAndLevel()
    {
        PlayerParamsManager.GetInstance().updatePrevExpAndLevel();
    }

    // Riceballを更新する
    public void ExcuteUpdateRiceBallView()
    {
		if (RoomViewController.GetInstance().statusView != null)
		{
	        RoomViewController.GetInstance().statusView.updateRiceBallView();
		}
    }

    // statusを表示する
    public void ExcuteShowStatus()
    {
        RoomViewController.GetInstance().statusView.Show();
    }

    // statusを非表示にする
    public void ExcuteHideStatus()
    {
        RoomViewController.GetInstance().statusView.Hide();
    }

    // NOTE: 通常イベント(RoomState下)で呼ばれた場合も、ダンジョン(GameState下)で呼ばれた場合でも、正しく動作する必要あり。
    // 現在表示中の状態に応じてFadeInする
    // @param speed, depth
    public void ExcuteEventFadeIn(string speed, string depth, string renderQ)
    {
        FadeIn(speed, depth, renderQ, new Color(0f, 0f, 0f));
    }

    // NOTE: 通常イベント(RoomState下)で呼ばれた場合も、ダンジョン(GameState下)で呼ばれた場合でも、正しく動作する必要あり。
    public void ExcuteEventFadeOut(string speed, string depth, string renderQ)
    {
        FadeOut(speed, depth, renderQ, new Color(0f, 0f, 0f));
    }

    // NOTE: 通常イベント(RoomState下)で呼ばれた場合も、ダンジョン(GameState下)で呼ばれた場合でも、正しく動作する必要あり。
    // 白フェーズフェードイン
    // @param speed, depth
    public void ExcuteEventFadeWhiteIn(string speed, string depth, string renderQ)
    {
        FadeIn(speed, depth, renderQ, new Color(1f, 1f, 1f));
    }

    // NOTE: 通常イベント(RoomState下)で呼ばれた場合も、ダンジョン(GameState下)で呼ばれた場合でも、正しく動作する必要あり。
    // 白フェードアウト
    // @param speed, depth
    public void ExcuteEventFadeWhiteOut(string speed, string depth, string renderQ)
    {
        FadeOut(speed, depth, renderQ, new Color(1f, 1f, 1f));
    }

    // NOTE: 通常イベント(RoomState下)で呼ばれた場合も、ダンジョン(GameState下)で呼ばれた場合でも、正しく動作する必要あり。
    // マスク付きフェードイン
    // @param speed, depth
    public void ExcuteEventMaskFadeIn(string maskName, string x, string y, string speed, string depth, string renderQ)
    {
        MaskFadeIn(maskName, x, y, speed, depth, renderQ, new Color(0f, 0f, 0f));
    }

    // NOTE: 通常イベント(RoomState下)で呼ばれた場合も、ダンジョン(GameState下)で呼ばれた場合でも、正しく動作する必要あり。
    // マスク付きフェード
    // @param speed, depth
    public void ExcuteEventMaskFadeOut(string maskName, string x, string y, string speed, string depth, string renderQ)
    {
        MaskFadeOut(maskName, x, y, speed, depth, renderQ, new Color(0f, 0f, 0f));
    }

    [DoNotToLua]
    private void FadeIn(string speed, string depth, string renderQ, Color baseColor)
    {
        string subStateName = App.GetInstance().GetCurrentSubState().name;

        if (subStateName == "GameState")
        {
            GameObject subStateRoot = GameViewController.GetInstance().gameObject;
            foreach (Transform childTrans in subStateRoot.transform)
            {
                GameObject childGObj = childTrans.gameObject;
                if (childGObj.name == "GameUICamera")
                {
                    foreach (Transform childTrans1 in childGObj.transform)
                    {
                        GameObject childGObj1 = childTrans1.gameObject;
                        if (childGObj1.name == "99_Top")
                        {
                            foreach (Transform childTrans2 in childGObj1.transform)
                            {
                                GameObject childGObj2 = childTrans2.gameObject;
                                if (childGObj2.name == "bg_effect")
                                {
                                    childGObj2.SetActive(true);

                                    Color current = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);

                                    UISprite sprite = childGObj2.GetComponent<UISprite>();
                                    UIPanel panel = childGObj2.GetComponent<UIPanel>();
                                    sprite.color = current;
                                    panel.depth = int.Parse(depth);
                                    panel.startingRenderQueue = int.Parse(renderQ);

                                    QUABERENTweenColor tweener = UITweener.Begin<QUABERENTweenColor>(childGObj2, float.Parse(speed));
                                    tweener.from = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);
                                    tweener.to = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);
                                    QUABERENActionDelay.Action(float.Parse(speed)).Play(() =>
                                    {
                                        childGObj2.SetActive(false);
                                    });
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            GameObject playerPannel = DialogController.GetInstance().dialogUI.playerPannelPref;
            foreach (Transform childTrans in playerPannel.transform)
            {
                GameObject childGObj = childTrans.gameObject;
                if (childGObj.name == "bg_effect")
                {
                    childGObj.SetActive(true);

                    Color current = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);

                    UISprite sprite = childGObj.GetComponent<UISprite>();
                    UIPanel panel = childGObj.GetComponent<UIPanel>();
                    sprite.color = current;
                    panel.depth = int.Parse(depth);
                    panel.startingRenderQueue = int.Parse(renderQ);

                    QUABERENTweenColor tweener = UITweener.Begin<QUABERENTweenColor>(childGObj, float.Parse(speed));
                    tweener.from = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);
                    tweener.to = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);
                    QUABERENActionDelay.Action(float.Parse(speed)).Play(() =>
                    {
                        childGObj.SetActive(false);
                    });
                }
            }
        }
    }

    [DoNotToLua]
    private void FadeOut(string speed, string depth, string renderQ, Color baseColor)
    {
        string subStateName = App.GetInstance().GetCurrentSubState().name;

        if (subStateName == "GameState")
        {
            GameObject subStateRoot = GameViewController.GetInstance().gameObject;
            foreach (Transform childTrans in subStateRoot.transform)
            {
                GameObject childGObj = childTrans.gameObject;
                if (childGObj.name == "GameUICamera")
                {
                    foreach (Transform childTrans1 in childGObj.transform)
                    {
                        GameObject childGObj1 = childTrans1.gameObject;
                        if (childGObj1.name == "99_Top")
                        {
                            foreach (Transform childTrans2 in childGObj1.transform)
                            {
                                GameObject childGObj2 = childTrans2.gameObject;
                                if (childGObj2.name == "bg_effect")
                                {
                                    Color current = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);

                                    UISprite sprite = childGObj2.GetComponent<UISprite>();
                                    UIPanel panel = childGObj2.GetComponent<UIPanel>();
                                    sprite.color = current;
                                    panel.depth = int.Parse(depth);
                                    panel.startingRenderQueue = int.Parse(renderQ);

                                    if (speed == "0" || speed == "0.0")
                                    {
                                        QUABERENTweenColor tweener = UITweener.Begin<QUABERENTweenColor>(childGObj2, 0);
                                        tweener.from = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);
                                        tweener.to = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);
                                    }
                                    else
                                    {
                                        QUABERENTweenColor tweener = UITweener.Begin<QUABERENTweenColor>(childGObj2, float.Parse(speed));
                                        tweener.from = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);
                                        tweener.to = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);
                                    }

                                    childGObj2.SetActive(true);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            GameObject playerPannel = DialogController.GetInstance().dialogUI.playerPannelPref;
            foreach (Transform childTrans in playerPannel.transform)
            {
                GameObject childGObj = childTrans.gameObject;
                if (childGObj.name == "bg_effect")
				{
					Color current = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);
					UISprite sprite = childGObj.GetComponent<UISprite>();
					UIPanel panel = childGObj.GetComponent<UIPanel>();
					sprite.color = current;
					panel.depth = int.Parse(depth);
					panel.startingRenderQueue = int.Parse(renderQ);
					
					if (speed == "0" || speed == "0.0")
					{
						QUABERENTweenColor.Begin(childGObj, 0f, new Color(baseColor.r, baseColor.g, baseColor.b, 1f));
					}
					else
					{
						QUABERENTweenColor tweener = UITweener.Begin<QUABERENTweenColor>(childGObj, float.Parse(speed));
						tweener.from = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);
						tweener.to = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);
					}
					
					childGObj.SetActive(true);
				}
            }
        }
    }

    [DoNotToLua]
    private void MaskFadeIn(string maskName, string x, string y, string speed, string depth, string renderQ, Color baseColor)
    {
        GameObject playerPannel = DialogController.GetInstance().dialogUI.playerPannelPref;
        foreach (Transform childTrans in playerPannel.transform)
        {
            GameObject childGObj = childTrans.gameObject;
            if (childGObj.name == "ShapedOverlay")
            {
                childGObj.SetActive(true);

                Color current = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);

                UISprite sprite = childGObj.GetComponent<UISprite>();
                UIPanel panel = childGObj.GetComponent<UIPanel>();
                sprite.color = current;
                sprite.spriteName = maskName;
                panel.depth = int.Parse(depth);
                panel.startingRenderQueue = int.Parse(renderQ);

                QUABERENTweenColor tweener = UITweener.Begin<QUABERENTweenColor>(childGObj, float.Parse(speed));
                tweener.from = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);
                tweener.to = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);
                QUABERENActionDelay.Action(float.Parse(speed)).Play(() =>
                {
                    childGObj.SetActive(false);
                });

                childGObj.transform.localPosition = new Vector3(float.Parse(x), float.Parse(y), childGObj.transform.localPosition.z);
            }
        }
    }

    [DoNotToLua]
    private void MaskFadeOut(string maskName, string x, string y, string speed, string depth, string renderQ, Color baseColor)
    {
        GameObject playerPannel = DialogController.GetInstance().dialogUI.playerPannelPref;
        foreach (Transform childTrans in playerPannel.transform)
        {
            GameObject childGObj = childTrans.gameObject;
            if (childGObj.name == "ShapedOverlay")
            {
                childGObj.SetActive(true);

                Color current = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);

                UISprite sprite = childGObj.GetComponent<UISprite>();
                UIPanel panel = childGObj.GetComponent<UIPanel>();
                sprite.color = current;
                sprite.spriteName = maskName;
                panel.depth = int.Parse(depth);
                panel.startingRenderQueue = int.Parse(renderQ);

                if (speed == "0" || speed == "0.0")
                {
                    QUABERENTweenColor.Begin(childGObj, 0f, new Color(baseColor.r, baseColor.g, baseColor.b, 1f));
                }
                else
                {
                    QUABERENTweenColor tweener = UITweener.Begin<QUABERENTweenColor>(childGObj, float.Parse(speed));
                    tweener.from = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);
                    tweener.to = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);
                }
                childGObj.transform.localPosition = new Vector3(float.Parse(x), float.Parse(y), childGObj.transform.localPosition.z);
            }
        }
    }

    // RoomをGameObjectの位置を設定している、インタラクションのためにRoomが移動
    public void ExcuteSetRoomPosition(string x, string y)
    {
        GameObject playerPannel = DialogController.GetInstance().dialogUI.playerPannelPref;
        iTween.Stop(playerPannel);
        playerPannel.transform.localPosition = new Vector3(float.Parse(x), float.Parse(y), playerPannel.transform.localPosition.z);
    }

    // RoomをGameObjectの位置を移動している、インタラクションのためにRoomが移動
    public void ExcuteRoomMoveTo(string x, string y, string speed)
    {
        const float tmp = 1f;
        GameObject playerPannel = DialogController.GetInstance().dialogUI.playerPannelPref;

		iTween.MoveTo(playerPannel, iTween.Hash("x", float.Parse(x) * tmp, "y", float.Parse(y) * tmp, "time", float.Parse(speed), "islocal", true, "easetype", iTween.EaseType.linear));
    }

    // RoomZoomの設定、インタラクションのためにRoomがズームする(Zが奥に引っ込む)
    public void ExcuteEventRoomZoom(string x, string y, string scale, string speed)
    {
        const float roomDefaultScale = 1f;
        const float GameLayerZ = 8f;

        // ズームのスケールはroom_layerじゃなくてroomが拡大縮小を行うように修正
        float zoomScale = float.Parse(scale);
        if (zoomScale == 1f || zoomScale == 1f)
        {
            zoomScale = 0f;
        }
        float calclateScale = GameLayerZ + zoomScale;
        if (calclateScale < 0f)
        {
            calclateScale = 0f;
        }

        GameObject playerPannel = DialogController.GetInstance().dialogUI.playerPannelPref;

        float movex = float.Parse(x) * roomDefaultScale;
        float movey = float.Parse(y) * roomDefaultScale;
        float spd = float.Parse(speed);
        float scalez = calclateScale;

        if (0 < spd)
        {
            iTween.MoveTo(playerPannel, iTween.Hash("x", movex, "y", movey, "time", spd, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
            iTween.ScaleTo(playerPannel, iTween.Hash("x", scalez, "y", scalez, "time", spd, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
        }
        else
        {
            Vector3 posz = playerPannel.transform.localPosition;
            playerPannel.transform.localPosition = new Vector3(movex, movey, posz.z);
            float scalezz = playerPannel.transform.localScale.z;
            playerPannel.transform.localScale = new Vector3(scalez, scalez, scalezz);
        }
    }

    // 画面の左ギリギリのX位置
    public string ExcuteGetPositionScreenLeftX()
    {
        return Mathf.Floor(-(Screen.width / 8f / 2f)).ToString();
    }

    // 画面の右ギリギリのX位置
    public string ExcuteGetPositionScreenRightX()
    {
        return Mathf.Floor((Screen.width / 8f / 2f)).ToString();
    }

    // 画面の上ギリギリのY位置
    public string ExcuteGetPositionScreenTopY()
    {
       return Mathf.Floor((Screen.height / 8f / 2f)).ToString();
    }

    // 画面の下ギリギリのY位置
    public string ExcuteGetPositionScreenBottomY()
    {
        return Mathf.Floor(-(Screen.height / 8f / 2f)).ToString();
    }

    // 中断処理
    [DoNotToLua]
    public void UpdateApplicationPause(bool pause)
    {
        if ( ! pause) // rewume
        {
            // FGM-1308暫定対応: 起動直後にPAUSEの場合UpdateApplicationPauseが走ってしまう
            if (RoomViewController.GetInstance() == null)
            {
                return;
            }

            // ワーニングウィンドウが表示中の場合
            if (SystemUIController.GetInstance().IsShowWarningWindow())
            {
                return;
            }

            // レジューム時はルームボタンを更新する
            RoomViewController.GetInstance().OnResume();
            
            // 念のためNULLチェック
            if (App.GetInstance().GetCurrentSubState() == null)
            {
                return;
            }

            string state = App.GetInstance().GetCurrentSubState().name;

            // ダンジョン中は何もしない
            if (state == "GameState")
            {
                return;
            }

            // ビッグ報酬演出中は何もしない
            if (DialogController.GetInstance().dialogUI.IsBigRewardActive())
            {
				return;
            }

            // Purchasingだったら何もしない
            if (srReserveState == eSuspendResumeReserveState.Purchasing)
            {
                return;
            }

            // 強制再生中でない場合
            LuaFunction isCheckDemoPlaying = MelteRen.GetInstance().luaContext["IsEventDemoPlaying"] as LuaFunction;
            object retDemoPlaying = isCheckDemoPlaying.call();
            string isDemoPlaying = retDemoPlaying as string;
            if (isDemoPlaying == "false")
            {
                LuaFunction checkSuspendResume = MelteRen.GetInstance().luaContext["HasSuspendResumeEvent"] as LuaFunction;
                object retSr = checkSuspendResume.call();
                string isSuspendResumeEvent = retSr as string;
                if (isSuspendResumeEvent == "true")
                {
                    srReserveState = eSuspendResumeReserveState.Reserved;

                    // イベントがプレイアブルでメインメニューが表示されていない場合即座に実行
                    if (IsPlayable() && ! RoomViewController.GetInstance().IsMainMenuActive())
                    {
                        // リクエスト中はスキップ
                        if (App.GetInstance().httpRequestState == App.eHttpRequestState.Requesting)
                        {
                            return;
                        }
                        MelteRen.GetInstance().luaContext.doString("UpdateMenuOpenFlag(false)");
                        ExcuteReservedEvent();
                    }
                    else
                    {
                        MelteRen.GetInstance().luaContext.doString("UpdateMenuOpenFlag(true)");
					}
				}
			}
        }
    }

    [DoNotToLua]
    private bool ValidateLockDungeonInputForm(string query, string clipboard)
    {
        if (App.GetInstance().CheckSpellFormat(query))
        {
            return true;
        }

        if (App.GetInstance().CheckSpellFormat(clipboard))
        {
            return true;
        }

        return false;
    }

    // 予約されているイベントを実行する
    [DoNotToLua]
    public void ExcuteReservedEvent()
    {
        if (srReserveState == eSuspendResumeReserveState.Reserved)
        {
            RoomState.GetInstance().PlayReservedEventRequest();
            srReserveState = eSuspendResumeReserveState.None;
        }
    }

    // ダンジョン名を取得する
    public string ExcuteGetDungeonName(string dungeonid)
    {
        DungeonsMasterData drData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonid);
        if (drData == null)
        {
            return String.Empty;
        }

        return drData.GetLocalizedName();
    }

    // 道が分かれているチュートリアルでの開墾地の名前
    public string ExcuteGetPlayerRegionalName()
    {
        long folkCraftKey = PlayerParamsManager.GetInstance().GetMyFolkCraftKey();
        return QUABERENLuaManager.CSharpToLuaStringConverter(PlayerParamsManager.GetInstance().GetHometownName(folkCraftKey));
    }

    // ルームボタンの表示・非表示をリクエストする
    public void ExcuteShowShopAndNewsButtonRequest()
    {
        App.GetInstance().ShowShopAndNewsButtonRequest();
    }

    // オプション表示処理
    public void ExcuteShowOption()
    {
        App.GetInstance().ShowOptionRequest();
    }

    // 施錠ダンジョン 施錠型ダンジョンスペルフォーム表示処理
    public void ExcuteAddLockDungeonSpellFormView(string incompleteDungeon = "")
    {
        App.GetInstance().ShowSpellFormRequest();
    }


    // ルームにいた時ルームボタンを非表示にする
    public void ExcuteHideShopBtn()
    {
        RoomViewController.GetInstance().SetActiveShopButton(false);
        RoomViewController.GetInstance().SetActiveNewsButton(false);
    }

    // 家に帰る(家イベント呼び出し)処理
    public void ExcuteChangeRoomEventRequest()
    {
        App.GetInstance().ChangeRoomEventRequest();
    }

    // デバッグメニュー表示処理
    public void ExcuteShowDebugMenuRequest()
    {
    }

    // ユーザーIDのクリップボードに送る
    public void ExecuteCopyUserIDForClipboard()
    {
        string userid = PlayerParamsManager.GetInstance().GetUserID();
        ClipboardPlugin.SetTextToClipboard(userid);
    }

    // ロックのかかったダンジョンの生成処理を追加する
    public int ExcuteGetLockDungeonID(int level)
    {
        string matchEquipmentID = PlayerParamsManager.GetInstance().GetMatchEquipmentID();
        int matchEquipmentLevel = PlayerParamsManager.GetInstance().GetMatchEquipmentRare();
        if (matchEquipmentID == string.Empty || matchEquipmentID == null)
        {
            matchEquipmentID = null;
        }
        int lockDungeonID = LockDungeonContentsManager.GetInstance().CalculateLockDungeonID(level, matchEquipmentID, matchEquipmentLevel);

        // 現在の装備
        string weapon = SaveDataManager.GetInstance().PlayerParams.weapon;
        string shield = SaveDataManager.GetInstance().PlayerParams.shield;
        string armor = SaveDataManager.GetInstance().PlayerParams.armor;
        string helmet = SaveDataManager.GetInstance().PlayerParams.helmet;

        int recommendLebel = (int)(Mathf.Floor((level * 0.5f) - 5));
        if (recommendLebel <= 0)
        {
            recommendLebel = 1;
        }

        string lockDungeon = ((lockDungeonID < 1000 ? "0" : string.Empty) + lockDungeonID) + "|" + recommendLebel + "|" + weapon + "|" + shield + "|" + armor + "|" + helmet;
        SaveDataManager.GetInstance().PlayerParams.updateLockDungeon(lockDungeon);
        string newDungeonID = DungeonsMasterData.ConvDungeonIdFromLockDungeonId(lockDungeonID);
        DungeonsMasterData drDungeonData = DungeonsMasterManager.GetInstance().GetMasterData(newDungeonID);

        if (drDungeonData != null)
        {
            Debug.Log("@@@ [METAPS]: TrackEvent( lock_dungeon_rare_" + drDungeonData.rare + ", " + drDungeonData.name + "[" + lockDungeonID + "]" + " )");
            MetapsAnalyticsScript.TrackEvent("lock_dungeon_rare_" + drDungeonData.rare, drDungeonData.name);
        }

        return lockDungeonID;
    }

    // 鍵のかかったダンジョンIDを元に名前を取得する処理
    public string ExcuteGetLockDungeonName(int id)
    {
        // nil
        if (id == -1)
        {
            return string.Empty;
        }
        string newDungeonID = DungeonsMasterData.ConvDungeonIdFromLockDungeonId(id);
        DungeonsMasterData drDungeonData = DungeonsMasterManager.GetInstance().GetMasterData(newDungeonID);

        long folkCraftKey = PlayerParamsManager.GetInstance().GetMyFolkCraftKey();
        string dungeonNameLabel = DungeonsMasterManager.GetInstance().ConvertDungeonName(newDungeonID, drDungeonData.GetLocalizedName(), folkCraftKey);

        return QUABERENLuaManager.CSharpToLuaStringConverter(dungeonNameLabel);
    }

    // 鍵のかかったダンジョンIDを元にレアリティを取得する処理
    public string ExcuteGetLockDungeonRare(int id)
    {
        // nil
        if (id == -1)
        {
            return string.Empty;
        }
        string newDungeonID = DungeonsMasterData.ConvDungeonIdFromLockDungeonId(id);
        DungeonsMasterData drDungeonData = DungeonsMasterManager.GetInstance().GetMasterData(newDungeonID);

        return drDungeonData.rare.ToString();
    }


    // ダンジョン開放URLを取得する
    public string ExcuteGetLockDungeonShareURL()
    {
        // スペルフォーマット判定用
        string query = GetLockDungeonShareURL();
        // スペルフォーマット判定用
        string clipboard = String.Empty;

        // ステータスの確認
        if (!SaveDataManager.GetInstance().Flag.IsLockDungeonEnabled())
        {
            // 施錠型ダンジョンが未解禁の場合はスペルを受け取らない
            return String.Empty;
        }
        if (!App.GetInstance().IsSpellTweetEnable())
        {
            // 施錠型ダンジョンチュートリアルの場合はスペルを受け取らない
            return String.Empty;
        }

        // クリップボードの内容を取得
        clipboard = ClipboardPlugin.GetTextFromClipboard();

        if (!ValidateLockDungeonInputForm(query, clipboard))
        {
            MelteRen.GetInstance().luaContext.doString("GlobalHasSnsShareURL = false");
            return String.Empty;
        }

        if (query == String.Empty && clipboard != String.Empty)
        {
            return QUABERENLuaManager.CSharpToLuaStringConverter(clipboard);
        }

        return QUABERENLuaManager.CSharpToLuaStringConverter(query);
    }

    [DoNotToLua]
    public string GetLockDungeonShareURL()
    {
        Debug.Log(">>>>>>>>>> ExcuteGetLockDungeonShareURL");
        string query = URLSchemePlugin.GetURLParams();
        if (string.IsNullOrEmpty(query))
        {
            return String.Empty;
        }

        string[] splittedQuery = query.Split(new string[]{"://"}, System.StringSplitOptions.RemoveEmptyEntries);

        if (string.IsNullOrEmpty(query))
        {
            return String.Empty;
        }

        if (splittedQuery.Length != 2)
        {
            return String.Empty;
        }

        string spell = splittedQuery[1];
        string checkStr = String.Empty;

        if (RegionInfo.IsRegionJP)
        {
            if (spell.Length == 48)
            {
                string backup = spell;
                spell = String.Empty;

                for (int i = 0; i < 24; i ++)
                {
                    spell += "44";  // 2文字ごとに"44"を挿入する
                    spell += backup.Substring(2 * i, 2);
                }
            }
            else if (spell.Length != 96)
            {
                // 96でないとデコードエラーを起こす
                return String.Empty;
            }
            try
            {
                byte[] convertBase64Data = System.Convert.FromBase64String(spell);
            
                if (convertBase64Data != null)
                {
                    checkStr = System.Text.Encoding.GetEncoding("UTF-8").GetString(convertBase64Data);
                }
                else
                {
                    Debug.LogError("@@@ GetLockDungeonShareURL convertBase64Data is null.");
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("@@@ GetLockDungeonShareURL error:" + e.Message);
            }
        }
        else if (spell.Length == 24)
        {
            checkStr = spell;
        }

        return checkStr;
    }

    [DoNotToLua]
    public string FormatSpell(string spell)
    {
        if (string.IsNullOrEmpty(spell))
        {
            return String.Empty;
        }

        string spell1 = spell.Substring(0, 4);
        string spell2 = spell.Substring(4, 4);
        string spell3 = spell.Substring(8, 4);
        string spell4 = spell.Substring(12, 4);
        string spell5 = spell.Substring(16, 4);
        string spell6 = spell.Substring(20, 4);
        lockDungeonSpell = spell1 + " " + spell2 + " " + spell3 + " " + spell4 + " " + spell5 + " " + spell6;
        return lockDungeonSpell;
    }

    // 鍵のかかったダンジョンスペルを取得する
    public string ExcuteGetLockDungeonSpell()
    {
        return QUABERENLuaManager.CSharpToLuaStringConverter(lockDungeonSpell);
    }

    // 鍵のかかったダンジョン名を取得する
    public string ExcuteGetLockDungeonNameByInput()
    {
        return QUABERENLuaManager.CSharpToLuaStringConverter(lockDungeonName);
    }

    // 鍵のかかったレアリティを取得する
    public string ExcuteGetLockDungeonRareByInput()
    {
        return lockDungeonRare.ToString();
    }

    // 鍵のランクのcast数を取得する
    public int ExcuteGetLockDungeonCastNumByInput()
    {
        return lockDungeonCastNum;
    }

    // 鍵のランクのcast数の合計数を取得する
    public int ExcuteGetLockDungeonTotalByInput()
    {
        return lockDungeonTotal;
    }

    // 鍵のランクがコンプリートかどうか
    public bool ExcuteGetIsLockDungeonCastAllByInput()
    {
        return isLockDungeonCastAll;
    }

    //　ダンジョンを増やす
    public void ExcuteAddDungeonView(string id)
    {
    }

    public string ExcuteGetNowClearedDungeonID()
    {
        string id = PlayerParamsManager.GetInstance().dungeonID;
        return id;
    }

    // Yamanoteダンジョンかどうか
    public string ExcuteIsYamanoteDungeon()
    {
        string id = PlayerParamsManager.GetInstance().dungeonID;
        if (id.Contains("Dungeon_Yamanote"))
        {
            return "true";
        }
        return "false";
    }

    // 失敗したときのみ通る
    public bool ExcuteIsLostLockDungeon()
    {
        if (isLostLockDungeon)
        {
            isLostLockDungeon = false;
            return true;
        }
        return false;
    }

    // テキストをローカライズする(LocalizedStringManager.GetInstance().getLocalizedString("Title_Card_MenuShopTitle"))
    public string ExcuteGetLocalizedString(string id)
    {
        return QUABERENLuaManager.CSharpToLuaStringConverter(LocalizedStringManager.GetInstance().getLocalizedString(id));
    }

    // テキストにパラメータ1をセットして返す
    public string ExcuteGetLocalizedStringP1(string id, string p1)
    {
        string str = String.Format(LocalizedStringManager.GetInstance().getLocalizedString(id), p1);
        return str;
    }

    // テキストにパラメータ2をセットして返す
    public string ExcuteGetLocalizedStringP2(string id, string p1, string p2)
    {
        string str = String.Format(LocalizedStringManager.GetInstance().getLocalizedString(id), p1, p2);
        return str;
    }

    // テキストにパラメータ3をセットして返す
    public string ExcuteGetLocalizedStringP3(string id, string p1, string p2, string p3)
    {
        string str = String.Format(LocalizedStringManager.GetInstance().getLocalizedString(id), p1, p2, p3);
        return str;
    }

    // テキストにパラメータ4をセットして返す
    public string ExcuteGetLocalizedStringP4(string id, string p1, string p2, string p3, string p4)
    {
        string str = String.Format(LocalizedStringManager.GetInstance().getLocalizedString(id), p1, p2, p3, p4);
        return str;
    }

    // 待受画面の騎士背景X
    public string ExcuteGetTitleKnightBgX()
    {
        return titleKnightBgX;
    }

    // 待受画面の騎士背景Y
    public string ExcuteGetTitleKnightBgY()
    {
        return titleKnightBgY;
    }

    // 待受画面のロゴX
    public string ExcuteGetTitleLogoX()
    {
        return titleLogoX;
    }

    // 待受画面のロゴY
    public string ExcuteGetTitleLogoY()
    {
        return titleLogoY;
    }

    // 待受画面のロゴスケール
    public string ExcuteGetTitleLogoScale()
    {
        return titleLogoScale;
    }

    // 待受画面の背景X
    public string ExcuteGetTitleBgX()
    {
        return titleBgX;
    }

    // 待受画面の背景Y
    public string ExcuteGetTitleBgY()
    {
        return titleBgY;
    }

    // 待受画面のイベントルームズームのX
    public string ExcuteGetTitleEventRoomZoomX()
    {
        return titleEventRoomZoomX;
    }

    // 待受画面のイベントルームズームのY
    public string ExcuteGetTitleEventRoomZoomY()
    {
        return titleEventRoomZoomY;
    }

    // 待受画面のイベントルームズームのスケール
    public string ExcuteGetTitleEventRoomZoomScale()
    {
        return titleEventRoomZoomScale;
    }

    // 待受画面のイベントルームズームのスピード
    public string ExcuteGetTitleEventRoomZoomSpeed()
    {
        return titleEventRoomZoomSpeed;
    }


    // セーブデータを削除してタイトルに戻す
    public void ExcuteBackToTitle()
    {
        ExecuteBridgeDeleteSaveData();

        // アイテム履歴削除
        ItemHistorySaveDataManager.RemoveAllHistory();

        App.GetInstance().ReloadScene();
    }


    // パコの起きている時間
    public string ExcuteGetPakoTime()
    {
        return PlayerParamsManager.GetInstance().getPakoTime().ToString();
    }

    // パコの眠っている時間
    public int ExcuteGetPakoSleepTime()
    {
        return SaveDataManager.GetInstance().CommonData.pakoSleepTime;
    }



    // パコ起床
    public void ExcuteUnlockPako()
    {
        PakoManager.GetInstance().UnlockPako();
    }

    // パコ回復
    public void ExcuteUsePako()
    {
        PakoManager.GetInstance().UsePako();
    }

    // 　パコの状態が起床かどうか
    public bool IsPakoUnlock()
    {
        if (SaveDataManager.GetInstance().CommonData.pakoUnlockState == "Unlock")
            return true;
        else
            return false;
    }

    // パコの状態が使用可能かどうか
    public bool IsPakoAvailable()
    {
        if (SaveDataManager.GetInstance().CommonData.pakoAvailableState == "Available")
            return true;
        else
            return false;
    }

    // パコの状態が販売済みかどうか
    public bool IsPakoPurchased()
    {
        if (SaveDataManager.GetInstance().CommonData.pakoProductState == "InAppPurchase")
            return true;
        else
            return false;
    }

    // モンスター図鑑のコンプリート数を取得
    public string ExcuteGetMonsterCollectionNum()
    {
        MonsterMasterManager.GetInstance().GetCollectionMonsterNum();
        return MonsterMasterManager.GetInstance().GetCollectedMonsterNum().ToString();
    }

    // 指定したモンスターを倒していれば true
    public string ExcuteIsBeatedMonster(string id)
    {
        Dictionary<string, bool> flags = new Dictionary<string, bool>();
        flags = BeatMonsterHistoryMasterManager.LoadHistoryFlag();

        if (flags != null)
        {
            if (flags.ContainsKey(id))
            {
                return "true";
            }
            else
            {
                return "false";
            }

        }
        else
        {
            return "false";
        }
    }

    // 指定したモンスターを倒した数を取得 倒していなければ 0
    public int ExcuteGetBeatedMonsterCount(string id)
    {
        Dictionary<string, int> monsterIDs = BeatMonsterHistoryMasterManager.LoadHistory();

        if (monsterIDs != null && monsterIDs.ContainsKey(id))
        {
            return monsterIDs[id];
        }

        return 0;
    }

    // モンスターを倒した数を更新する
    public void ExcuteSetBeatedMonsterCount(string id, int count)
    {
        BeatMonsterHistoryMasterManager.SetHistory(id, count);
    }

    // おそうじロボが開放される条件を満たしたら呼ぶ
    public void ExcuteUnlockCleanup()
    {
        SaveDataManager.GetInstance().CommonData.cleanupUnlockState = eCleanupUnlockState.Unlock.ToString();
        PlayerParamsManager.GetInstance().isUnlockCleanup = true;
    }

    // おそうじロボのタイマーの秒数（初期値と、点検に送り出す時に使う）
    public void ExcuteSetCleanupTimeLeft(string sec)
    {
        PlayerParamsManager.GetInstance().setCleanupTimeLeft(sec);
    }

    // おそうじロボのタイマーに使われている秒数
    public string ExcuteGetCleanupTimeLeft()
    {
        return PlayerParamsManager.GetInstance().getCleanupTimeLeft().ToString();
    }

    // おそうじロボ点検済(次はタイマーをSetする)
    public void ExcuteResetCleanupTimeLeft()
    {
        PlayerParamsManager.GetInstance().ResetCleanupTimeLeft();
    }

    // アイテムのIDの変換、仕様がややこしいのだった引数が直の時もややこしいのだ
    public string ConvItemId(string id)
    {
        if (id == "onigiri1")
        {
            return "SpecialDrop_Onigiri";
        }
        else if (id == "goodkey1")
        {
            return "SpecialDrop_DungeonKey";
        }
        else if (id == "sokoadd10")
        {
            return "SpecialDrop_Souko";
        }
        else if (id == "pumpkin")
        {
            return "ScrollU_Pumpkin";
        }
        else if (id == "gameko")
        {
            return "ItemGameko";
        }
        return id;
    }

    // 装備品かどうか
    public bool ExcuteIsEquipment(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return false;
        }
        if (id.Contains("Weapon_") ||
            id.Contains("Shield_") ||
            id.Contains("Armor_") ||
            id.Contains("Helmet_"))
        {
            return true;
        }
        return false;
    }

    public string ExcuteGetItemName(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return string.Empty;
        }
        id = ConvItemId(id);
        if (DRMasterManager.GetInstance().IsUnconsumableItem(id))
        {
            ShopItemData drShopItemData = ShopItemMasterManager.GetInstance().GetMasterDataFromProductId(id);
            if (drShopItemData != null)
            {
                return drShopItemData.GetLocalizedName();
            }
        }
        else if (ExcuteIsEquipment(id))
        {
            EquipmentsMasterData drEquipmentsMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(id);
            if (drEquipmentsMasterData != null)
            {
                return QUABERENLuaManager.CSharpToLuaStringConverter(drEquipmentsMasterData.GetLocalizedName());
            }
        }
        else
        {
            ItemMasterData drItemMasterData = ItemMasterManager.GetInstance().GetMasterData(id);
            if (drItemMasterData != null)
            {
                return QUABERENLuaManager.CSharpToLuaStringConverter(drItemMasterData.GetLocalizedName());
            }
        }

        // なにかの理由でMaster上はUnconsumableItem扱いになっていないアイテムIDでも、products.csv上にあれば名称を取得できるようにしておく
        ShopItemData shopItemData = ShopItemMasterManager.GetInstance().GetMasterDataFromProductId(id);
        if (shopItemData != null)
        {
            return shopItemData.GetLocalizedName();
        }

        Debug.LogError("@@@ ExcuteGetItemName( " + id + " )");
        return string.Empty;
    }
    public string ExcuteGetItemIconName(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return string.Empty;
        }
        id = ConvItemId(id);
        if (ExcuteIsEquipment(id))
        {
            EquipmentsMasterData drEquipmentsMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(id);
            if (drEquipmentsMasterData != null)
            {
                return drEquipmentsMasterData.icon;
            }
        }
        else
        {
            ItemMasterData drItemMasterData = ItemMasterManager.GetInstance().GetMasterData(id);
            if (drItemMasterData != null)
            {
                return drItemMasterData.icon;
            }
        }
        return string.Empty;
    }
    public string ExcuteGetItemPrefabName(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return string.Empty;
        }
        id = ConvItemId(id);
        if (ExcuteIsEquipment(id))
        {
            return "ng_YR_Equipment";
        }
        return "ng_YR_Item";
    }

    // アイテムの確認・獲得APIのラッパー
    public void ExcuteAddUserItem(string itemID, string from)
    {
        from = convLogFromForLuaScript(from);

        string actualItemID = PlayerParamsManager.GetInstance().GetActualItemID(itemID);
        PlayerParamsManager.GetInstance().AddUserItem(itemID, actualItemID, "0", from);
    }

    public string convLogFromForLuaScript(string from)
    {
        if (string.IsNullOrEmpty(from))
        {
            from = SaveData.UserItem.eLogFrom.Evt.ToString();
        }
        else if (from == "INIT")
        {
            from = SaveData.UserItem.eLogFrom.Int.ToString();
        }
        else if (from == "EVENT")
        {
            from = SaveData.UserItem.eLogFrom.Evt.ToString();
        }
        else if (from == "SWEEP")
        {
            from = SaveData.UserItem.eLogFrom.Swp.ToString();
        }
        else if (from == "PRESENT")
        {
            from = SaveData.UserItem.eLogFrom.Prs.ToString();
        }
        return from;
    }

    public void ExcuteExpandSokoForDebug(int max)
    {
    }

    // 強化にて、結果アトラスと旧装備（進化の場合）を表示する
    public void ShowEnhanceResultView()
    {
        GameObject viewObj = RoomViewController.GetInstance().GetEnhanceResultView();
        viewObj.SetActive(true);
        RoomViewController.GetInstance().roomMessagePannelPref.SetActive(false);
    }

    // スクロールエフェクト中の画面を表示する
    public void ShowEnhanceScrollView()
    {
        EnhanceView enhanceView = RoomViewController.GetInstance().GetEnhanceView();
        enhanceView.ShowScrollContents();
        enhanceView.ResetEnhance(false, true);
        enhanceView.UpdateAllItemView();
        MelteRen.GetInstance().RaiseEvent("OnEnterToIdle");
        RoomViewController.GetInstance().roomMessagePannelPref.SetActive(false);
        isGamePlayable = true;
        DebugUtility.updatePlayableHistory(false);
    }

    // 進化にて、結果アトラスと新装備、ステータスの変化、古い所持アイテムの表示を行う
    public void ShowEvolutionResultView()
    {
        GameObject viewObj = RoomViewController.GetInstance().GetEnhanceResultView();
        viewObj.SetActive(true);
        MelteRen.GetInstance().RaiseEvent("OnEnterToIdle");
        RoomViewController.GetInstance().roomMessagePannelPref.SetActive(false);
        isGamePlayable = true;
        DebugUtility.updatePlayableHistory(false);
    }

    // 進化表示演出実行
    public void ExcuteEnhanceEvent(string key)
    {
        if (null != key)
        {
            MultiEventManager.GetInstance().AddWait(key);
        }

        RoomViewController.GetInstance().ExcuteEnhanceEvent(() =>
        {
            if (null != key)
            {
                MultiEventManager.GetInstance().ResetWait(key);
            }
        });
    }
    public void ExcuteEvolutionEvent(string key)
    {
        ExcuteEnhanceEvent(key);
    }

    // 強化にて、結果アトラスと古い装備、表示されている数値などを消す
    public void HideEnhanceResultView()
    {
        RoomViewController.GetInstance().HideEnhanceResultView();
    }

    // 進化にて、結果アトラスと古い装備、表示されている数値などを消す
    public void HideEvolutionResultView()
    {
        HideEnhanceResultView();
    }

    // ロイホと話すと表示される、アトラスのウィンドウを消す
    public void CloseEnhanceResultView()
    {
        RoomViewController.GetInstance().CloseEnhanceResultView();
    }

    // ロイホと話すと表示される、アトラスのウィンドウを消す
    public void CloseEvolutionResultView()
    {
        EnhanceView enhanceView = RoomViewController.GetInstance().GetEnhanceView();
        enhanceView.ShowScrollContents();
        RoomViewController.GetInstance().RemoveEnhanceResultView();
        RoomViewController.GetInstance().GetEnhanceView().OnResetEnhance();
        RoomViewController.GetInstance().roomMessagePannelPref.SetActive(false);
    }

    public void AddCodeEffectView()
    {
        RoomViewController.GetInstance().AddCodeEffectView();
    }
    public void CloseCodeEffectView()
    {
        RoomViewController.GetInstance().RemoveCodeEffectView();
    }

    // b14035 CodeSys 1130 Sprite猫OnTouch
    public void LoadLoopCodeEffectView()
    {
        RoomViewController.GetInstance().LoadLoopCodeEffectView();
    }
    // b14035
    public void AddLoopCodeEffectView()
    {
        RoomViewController.GetInstance().AddLoopCodeEffectView();
    }
    // b14035
    public void CloseLoopCodeEffectView()
    {
        RoomViewController.GetInstance().RemoveLoopCodeEffectView();
    }
    // b14035 CodeSys1201 終了ループSprite猫出現
    public void AddLoopEndCodeEffectView()
    {
        RoomViewController.GetInstance().AddLoopEndCodeEffectView();
    }
    // b14035 CodeSys1201 終了ループSprite猫消滅
    public void CloseLoopEndCodeEffectView()
    {
        RoomViewController.GetInstance().RemoveLoopEndCodeEffectView();
    }

    // これと対応する装備を表示するためのメッセージのセット
    [DoNotToLua]
    public void SetEquipmentSetMessage(string mess)
    {
        _equipmentSetMess = mess;
    }
    // 山田さんを表示された定位置から移動させる
    public void SetEquipmentAlrelinJump(string x, string y)
    {
        RoomViewController.GetInstance().DoEquipmentAlrelinJump(float.Parse(x), float.Parse(y));
    }
    // 山田さん以外の、背景への暗幕エフェクトを生成する
    public void AddEquipmentDemoBg(string prefab)
    {
        GameObject layer = GetEquipmentSetLayer();
        if (null != layer)
        {
            GameObject obj = FileUtility.LoadResource("Prefabs/Room/" + prefab) as GameObject;
            _equipmentSetBgObj = NGUITools.AddChild(layer, obj);
        }
    }

    // 光るエフェクトみたいなのを生成する
    public void AddEquipmentSetEffect(string prefab, string x, string y)
    {
        GameObject layer = GetEquipmentSetLayer();
        if (null != layer)
        {
            GameObject obj = FileUtility.LoadResource("Prefabs/Room/" + prefab) as GameObject;
            GameObject effectObj = NGUITools.AddChild(layer, obj);
            effectObj.transform.localPosition = new Vector3(float.Parse(x), float.Parse(y), effectObj.transform.localPosition.z);
            _equipmentSetEffectObjs.Add(effectObj);
        }
    }

    // {装備レア度別レイヤー の装備レアな感じの}見出しと、口上を表示する
    public void AddEquipmentView(string rarity, string title)
    {
        GameObject layer = GetEquipmentSetLayer();
        if (null != layer)
        {
            GameObject obj = FileUtility.LoadResource(_equipmentSetViewPrefName) as GameObject;
            _equipmentSetViewObj = NGUITools.AddChild(layer, obj);
        }

        if (null != _equipmentSetViewObj)
        {
            _equipmentSetViewObj.GetComponent<EquipmentSetView>().UpdateView(rarity, title, _equipmentSetMess);
        }
    }

    // 装備関連の演出で生成した物を全部削除する
    [DoNotToLua]
    public void DestroyEquipmentSetObj()
    {
        GameObject.Destroy(_equipmentSetBgObj);
        _equipmentSetBgObj = null;

        GameObject.Destroy(_equipmentSetViewObj);
        _equipmentSetViewObj = null;

        for (int i = 0; i < _equipmentSetEffectObjs.Count; ++i)
        {
            if (null != _equipmentSetEffectObjs[i])
            {
                GameObject.Destroy(_equipmentSetEffectObjs[i]);
                _equipmentSetEffectObjs[i] = null;
            }
        }
        _equipmentSetEffectObjs.Clear();
        _equipmentSetEffectObjs = new List<GameObject>();
    }

    // b13062 装備セットのView(UI)が存在しているか
    // _equipmentSetViewObj（装備セット枠にかかる半透明の黒）が残っている場合があるので、戦闘開始に邪魔にならないかを判断できる
    [DoNotToLua]
    public bool IsExistEquipmentSetView()
    {
        return (null != _equipmentSetViewObj);
    }

    // 装備の表示が完了して閉じるボタンが押されるようになったら呼ばれる
    public void SetEquipmentViewTouchActive()
    {
        if (null != _equipmentSetViewObj)
        {
            _equipmentSetViewObj.GetComponent<EquipmentSetView>().isCloseOk = true;
        }
    }

    // 演出に使うObjの階層の取得
    [DoNotToLua]
    private GameObject GetEquipmentSetLayer()
    {
        GameObject playerPannel = DialogController.GetInstance().dialogUI.playerPannelPref;
        foreach (Transform childTrans in playerPannel.transform)
        {
            GameObject childGObj = childTrans.gameObject;
            if (childGObj.name == "room_layer_04")
            {
                return childGObj;
            }
        }
        return null;
    }

    // 施錠型ダンジョンの名前を表示する処理
    public void SetLockDungeonName(string name)
    {
    }

    // 施錠型ダンジョンの護送品の背景URL
    public void SetLockDungeonBg(string file)
    {
    }

    // 施錠型ダンジョンの報酬種別１
    public void SetLockDungeonRewardBox1(string name)
    {
    }

    // 施錠型ダンジョンの報酬種別２
    public void SetLockDungeonRewardBox2(string name)
    {
    }

    // 施錠型ダンジョンの報酬アイテム１
    public void SetLockDungeonRewardItem1(string name)
    {
    }

    // 施錠型ダンジョンの報酬アイテム２
    public void SetLockDungeonRewardItem2(string name)
    {
    }

    // ダンジョン追加で何回増やせるか
    public string GetLockDungeonListMax()
    {
        return LockDungeonListView.MAX_ITEM_ADD.ToString();
    }

    [DoNotToLua]
    public string GetDungeonPlayerMovedEventID(Vector2 vec, string monsterID = null)
    {
        int x = int.Parse(MelteRen.GetInstance().luaContext["EventDungeonPlayerMoveParams.x"].ToString());
        int y = int.Parse(MelteRen.GetInstance().luaContext["EventDungeonPlayerMoveParams.y"].ToString());
        object eventID_o = MelteRen.GetInstance().luaContext["EventDungeonPlayerMoveParams.eventID"];
        object spMonsterID_o = MelteRen.GetInstance().luaContext["EventDungeonPlayerMoveParams.specialMonsterID"];
        string eventID = (eventID_o == null) ? null : eventID_o.ToString();
        string spMonsterID = (spMonsterID_o == null) ? null : spMonsterID_o.ToString();

        // 特殊モンスターIDが登録されていて、プレイヤーの座標と一致、
        // かつ攻撃がそのIDに対する場合しかイベントが起こらない
        if (monsterID == spMonsterID && x == (int)vec.x && y == (int)vec.y)
        {
            return eventID;
        }
        else if (monsterID == null && x == (int)vec.x && y == (int)vec.y)
        {
            return string.Empty; // 特殊モンスター不在
        }

        // 特殊モンスターIDに関係なく座標のみ一致する場合を確認する
        else if (x == (int)vec.x && y == (int)vec.y)
        {
            return eventID;
        }

        return string.Empty;
    }

    [DoNotToLua]
    public string GetDungeonBossLoseEventID()
    {
        object eventID_o = MelteRen.GetInstance().luaContext["EventDungeonBossParams.eventID"];
        string eventID = (eventID_o == null) ? null : eventID_o.ToString();
        return eventID;
    }

    // ダンジョンのゲーム画面のHPバーを隠す
    [DoNotToLua]
    public void HideDungeonGameUIs()
    {
        string subState = App.GetInstance().GetCurrentSubState().name;
        if (subState == "GameState")
        {
            GameObject GameUIView = GameViewController.GetInstance().GetGameUIView().gameObject;
            foreach (Transform childTransform in GameUIView.transform)
            {
                GameObject childGObj = childTransform.gameObject;
                if (childGObj.name == "HPBarInfo(Clone)")
                {
                    childGObj.SetActive(false);
                }
            }
        }
    }

    // ダンジョンのゲーム画面のHPバーを表示する
    [DoNotToLua]
    public void ShowDungeonGameUIs()
    {
        string subState = App.GetInstance().GetCurrentSubState().name;
        if (subState == "GameState")
        {
            GameObject GameUIView = GameViewController.GetInstance().GetGameUIView().gameObject;
            foreach (Transform childTransform in GameUIView.transform)
            {
                GameObject childGObj = childTransform.gameObject;
                if (childGObj.name == "HPBarInfo(Clone)")
                {
                    childGObj.SetActive(true);
                }
            }
        }
    }

    // プレイヤーのキャラクターを非表示にする
    public void HideDungeonPlayer()
    {
        string subState = App.GetInstance().GetCurrentSubState().name;
        if (subState == "GameState")
        {
            GameObject playerView = GameViewController.GetInstance().GetPlayerView().gameObject;
            playerView.SetActive(false);
        }
    }

    // プレイヤーのキャラクターを表示する
    public void ShowDungeonPlayer()
    {
        string subState = App.GetInstance().GetCurrentSubState().name;
        if (subState == "GameState")
        {
            GameObject playerView = GameViewController.GetInstance().GetPlayerView().gameObject;
            playerView.SetActive(true);
        }
    }

    // スポットライトを表示する
    public void ShowSpotLight(string x, string y)
    {
        string subState = App.GetInstance().GetCurrentSubState().name;

        if (subState == "GameState")
        {
            GameObject GameRootObj = GameViewController.GetInstance().gameObject;
            foreach (Transform child in GameRootObj.transform)
            {
                GameObject EventGroupObject = child.gameObject;
                if (EventGroupObject.name == "GameUICamera")
                {
                    foreach (Transform child2 in EventGroupObject.transform)
                    {
                        GameObject TopDepthObj = child2.gameObject;
                        if (TopDepthObj.name == "99_Top")
                        {
                            foreach (Transform child3 in TopDepthObj.transform)
                            {
                                GameObject spotlight = child3.gameObject;
                                if (spotlight.name == "Spotlight")
                                {
                                    foreach (Transform child4 in spotlight.transform)
                                    {
                                        GameObject childGObj2 = child4.gameObject;
                                        if (childGObj2.name == "Spot")
                                        {
                                            UIPanel panel = childGObj2.GetComponent<UIPanel>();
                                            panel.depth = 1000;
                                            panel.startingRenderQueue = 4000;
                                        }
                                        if (childGObj2.name == "ShapedOverlay")
                                        {
                                            UIPanel panel = childGObj2.GetComponent<UIPanel>();
                                            panel.depth = 1000;
                                            panel.startingRenderQueue = 4000;
                                        }
                                    }

                                    spotlight.SetActive(true);
                                    spotlight.transform.localPosition = new Vector3(float.Parse(x), float.Parse(y), spotlight.transform.localPosition.z);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            GameObject playerPannel = DialogController.GetInstance().dialogUI.playerPannelPref;
            foreach (Transform childTrans in playerPannel.transform)
            {
                GameObject childGObj = childTrans.gameObject;
                if (childGObj.name == "Spotlight")
                {
                    childGObj.SetActive(true);
                }
            }
        }
    }

    // スポットライトを非表示にする
    public void HideSpotLight()
    {
        string subState = App.GetInstance().GetCurrentSubState().name;

        if (subState == "GameState")
        {
            GameObject GameRootObj = GameViewController.GetInstance().gameObject;
            foreach (Transform child in GameRootObj.transform)
            {
                GameObject EventGroupObject = child.gameObject;

                if (EventGroupObject.name == "GameUICamera")
                {
                    foreach (Transform child2 in EventGroupObject.transform)
                    {
                        GameObject TopDepthObj = child2.gameObject;
                        if (TopDepthObj.name == "99_Top")
                        {
                            foreach (Transform child3 in TopDepthObj.transform)
                            {
                                GameObject spotlight = child3.gameObject;
                                if (spotlight.name == "Spotlight")
                                {
                                    spotlight.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            GameObject playerPannel = DialogController.GetInstance().dialogUI.playerPannelPref;
            foreach (Transform childTrans in playerPannel.transform)
            {
                GameObject childGObj = childTrans.gameObject;
                if (childGObj.name == "Spotlight")
                {
                    childGObj.SetActive(false);
                }
            }
        }
    }

    // ダンジョンイベント
    [DoNotToLua]
    public void DispatchDungeonEvent(string eventID, System.Action callback)
    {
        if (!string.IsNullOrEmpty(eventID))
        {
            string escapedEventID = eventID.Replace("\\", "\\\\").Replace("'", "\\'");
            MelteRen.GetInstance().luaContext.doString("DispatchEvent('" + escapedEventID + "')");
            StartCoroutine(OnDungeonEventComplete(callback));
        }
    }

    // ダンジョンイベントが終了したら反応する
    [DoNotToLua]
    private IEnumerator OnDungeonEventComplete(System.Action callback)
    {
        bool isEnd = false;
        while (!isEnd)
        {
            if (!isPlaying)
            {
                if (callback != null)
                {
                    callback();
                }
                MultiEventManager.GetInstance().DestroyAllExecutedEvent();
                isEnd = true;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    // 次のイベント実行可能にしとく処理
    [DoNotToLua]
    public void ClearDungeonEventInit()
    {
        isDungeonInitCall = false;
    }

    // ゴールのドアの見た目を装飾する
    public void ShowDungeonExitText()
    {
        ActiveDungeonExitText(true);
    }

    // ゴールの見た目を消す
    public void HideDungeonExitText()
    {
        ActiveDungeonExitText(false);
    }

    // 施錠型ダンジョンを保持しているかどうか
    public bool HasIncompleteDungeonID()
    {
        return PlayerParamsManager.GetInstance().HasIncompleteDungeonID();
    }

    //　flgに応じてドアの見た目の装飾を表示or消去する
    [DoNotToLua]
    void ActiveDungeonExitText(bool flg)
    {
        DoorTextView doorTextView = GameViewController.GetInstance().GetGameUIView().GetGoalDoorTextView();
        if (doorTextView != null)
        {
            doorTextView.gameObject.SetActive(flg);
        }
    }

    /**
     * ダンジョンにボスがいるかどうかの判定。
     */
    [DoNotToLua]
    public bool IsDungeonBossExists()
    {
        string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
        Dictionary<string, int> flags = SaveDataManager.GetInstance().PlayerParams.dungeonBossExists;
        if (flags != null && flags.ContainsKey(dungeonID))
        {
            if (flags[dungeonID] == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public void ExcuteShowAnnouncementRequest()
    {
        SystemUIController systemUIController = SystemUIController.GetInstance();

        Action<string> successAction = (key) =>
        {
            SystemUIController.GetInstance().HideWebView();
            MelteRen.GetInstance().luaContext.doString("if EventSequence_AnnouncementEvent ~= nil then if EventSequence_AnnouncementEvent.OnClose ~= nil then EventSequence_AnnouncementEvent.OnClose() end end");
        };

        systemUIController.ShowAnnouncement(successAction, null, (failEvent) =>
        {
            SystemUIController.GetInstance().HideWebView();
            if (failEvent != null)
            {
                Debug.Log("EventSequenceFunctions ShowAgreementRequest failEvent errorCode:" + failEvent.errorCode + " errorDomain:" + failEvent.errorDomain + " errorMessage:" + failEvent.errorMessage);
            }
            else
            {
                Debug.Log("EventSequenceFunctions ShowAgreementRequest failEvent = null");
            }

            // -999以外のエラーは接続エラーを表示してからリロード
            if (failEvent != null && failEvent.errorCode != -999)
            {
                string errReason = string.Format("code:{0}", failEvent.errorCode.ToString());
                SystemUIController.GetInstance().ShowConnectionErrorWindow(() =>
                {
                    SystemUIController.GetInstance().HideWarningWindow();
                    StartCoroutine(ReloadAnnouncement());
                }, errReason);
            }
            else
            {
                Debug.LogErrorForSmartBeat("EventSequenceFunctions ExcuteShowAnnouncementRequest errorCode = -999");
                StartCoroutine(ReloadAnnouncement());
            }
            
        });
    }

    [DoNotToLua]
    IEnumerator ReloadAnnouncement() {
        float delay = 0.5f;
        yield return new WaitForSeconds(delay);
        ExcuteShowAnnouncementRequest();
    }

    public void ExcuteAddOnigiriForEvent(int num, string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }

        bool isTarget = false;

        if (id == "TutorialOnigiri")
        {
            isTarget = true;
        }

        if (isTarget == false)
        {
            return;
        }

        if (num > 0 && !SaveDataManager.GetInstance().PlayerParams.checkDoneEventItemId(id))
        {
            string logFrom = SaveData.UserItem.eLogFrom.Evt.ToString();
            PlayerParamsManager.GetInstance().AddOnigiri(num, logFrom);
            SaveDataManager.GetInstance().PlayerParams.updateDoneEventItemIds(id);
            PlayerParamsManager.GetInstance().Save();

            ExcuteUpdateRiceBallView();
        }
    }

    public void ExcuteAddOnigiriForDebug(int num)
    {
    }

    public string ExcuteCheckAdditionalLuaEvent(string ename)
    {
        int index = ename.IndexOf('.');
        if (index > 0 && ename.IndexOf('.', index + 1) < 0)
        {
            LuaCodeMasterManager.GetInstance().LoadForCall(ename, null, "execute");
        }

        object obj = MelteRen.GetInstance().luaContext[ename + "_Add"];
        if (obj == null)
        {
            return ename;
        }
        else
        {
            return ename + "_Add";
        }
    }

    public void ExcuteEventPlayBGM(string name)
    {
        DRAudioManager.GetInstance().PlayBGM(name, 1.0f, true, 1.0f, false, 0f, false);
    }

    public void ExcuteEventStopBGM(string name)
    {
        DRAudioManager.GetInstance().StopBGM();
    }

    // 即時に再生を開始する
    public void ExcuteEventPlayBGMAtOnce(string name)
    {
        DRAudioManager.GetInstance().PlayBGM(name, 1.0f, false, 1.0f, false, 0f, false);
    }

    public void ExcuteEventPlaySE(string name, string eventname, string isLoop, string isComplete)
    {
        if (isLoop == "true")
        {
            DRAudioManager.GetInstance().SetMultipleLoopSE(name, name);
            DRAudioManager.GetInstance().SetMultipleLoopSEVolume(name, -1);
            DRAudioManager.GetInstance().PlayMultipleLoopSE(name);
        }
        else
        {
            if (isComplete == "true")
            {
                DRAudioManager.GetInstance().PlaySE(name, () =>
                {
                    MelteRen.GetInstance().luaContext.doString("if EventSequence_SeComplete ~= nil then if EventSequence_SeComplete.OnCompleteSE ~= nil then EventSequence_SeComplete.OnCompleteSE() end end");
                });
            }
            else
            {
                DRAudioManager.GetInstance().PlaySE(name, null);
            }
        }
    }

    public void ExcuteEventStopSE(string name)
    {
        DRAudioManager.GetInstance().StopSE(name);
    }

    public void ExcuteEventStopAllSE()
    {
        DRAudioManager.GetInstance().StopAllSE();
    }

    public void ExcuteEventStopAllExceptSelectedSE(string tb)
    {
        List<string> list = new List<string>();
        LuaTable table = MelteRen.GetInstance().luaContext.getTable(tb);
        foreach (LuaTable.TablePair pair in table)
        {
            list.Add((string)pair.value);
        }
        DRAudioManager.GetInstance().StopAllExceptSelectedSE(list);
    }

    public void ExcuteEventFadeInSE(float time = 0.0f, string name = "")
    {
        DRAudioManager.GetInstance().FadeInSE(time, name);
    }

    public void ExcuteEventFadeOutSE(float time = 0.0f, string name = "")
    {
        DRAudioManager.GetInstance().FadeOutSE(time, name);
    }

	public void ExcuteEventFadeOutAllSE(float time = 0.0f)
    {
        DRAudioManager.GetInstance().FadeOutAllSE(time);
    }

    public void ExcuteEventFadeAllExceptSelectedSE(float time = 0.0f, string tb = "")
    {
        List<string> list = new List<string>();
        LuaTable table = MelteRen.GetInstance().luaContext.getTable(tb);
        foreach (LuaTable.TablePair pair in table)
        {
            list.Add((string)pair.value);
        }
        DRAudioManager.GetInstance().FadeAllExceptSelectedSE(list, time);
    }

    public void ExecuteEventPushSEToCleaner(string name)
    {
        CSharpEventSeCleaner.GetInstance().PushSe(name);
    }

    public void ExecuteEventStopAllSEWithCleaner()
    {
        CSharpEventSeCleaner.GetInstance().StopSe();
    }

    public void ExecuteEventFadeOutAllSEWithCleaner(float time)
    {
        CSharpEventSeCleaner.GetInstance().FadeOutSe(time);
    }

    // BGMのフェードイン開始処理
    public void ExcuteEventFadeInBGM(float time = 0.0f)
    {
        DRAudioManager.GetInstance().FadeInBGM(time);
    }

    // BGMのフェードアウト開始処理
    public void ExcuteEventFadeOutBGM(float time = 0.0f)
    {
        DRAudioManager.GetInstance().FadeOutBGM(time);
    }

    // BGMが鳴っているかどうか
    public bool ExcuteIsPlayingBGM()
    {
        return DRAudioManager.GetInstance().IsPlayingBGM();
    }

    public void PlayAlrelinRoomBGM()
    {
        Debug.Log("EventSequenceFunctions PlayAlrelinRoomBGM");
        // ぼうず音楽BGMを再生
        if (!JalnotorMusicManager.GetInstance().PlayJalnotorBGMWhenRebootApp())
        {
            // 一時停止していた音楽を再開
            if (JalnotorMusicManager.GetInstance().isSuspendBGM)
            {
                Debug.Log("EventSequenceFunctions PlayAlrelinRoomBGM ResumeBGM");
                JalnotorMusicManager.GetInstance().ResumeBGM();
            }
            else if (!JalnotorMusicManager.GetInstance().isActiveJalnotorMusic)
            {
                Debug.Log("EventSequenceFunctions PlayAlrelinRoomBGM PlayBGM:bgm_alrelin_nonki");
                DRAudioManager.GetInstance().PlayBGM("bgm_alrelin_nonki", 1.0f, true, 1.0f, false, 0f, false);
            }
        }
    }

    public void UnlockBouzeMusicBGM(string id)
    {
        if (!(SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Contains(id)))
        {
            SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Add(id);
            Debug.Log("EventSequenceFunctions UnlockBouzeMusicBGM id:" + id);
        }
    }

    public void ExcuteSaveEventFlagMiddle()
    {
        PlayerParamsManager.GetInstance().Save();
    }
    
    public void ExcuteSaveEventFlagEnd()
    {
    
    }

    public void ExcuteSave()
    {
        PlayerParamsManager.GetInstance().Save();
    }

    public void ExecuteStartCredit()
    {
        CSharpEventManager.GetInstance().ReserveEvent(CSharpEvent.eCS_EVENT_TYPE.CREDIT);
        CSharpEventManager.GetInstance().CheckThenStartEvent();
    }

    public bool ExecuteIsCreditFinished()
    {
        return !CSharpEventManager.GetInstance().IsCreditActive();
    }
    public string ExecuteGetCreditStepTag()
    {
        return CSharpEventManager.GetInstance().GetCreditStepTag();
    }

    public void TitleGameStart()
    {
        TitleState.GetInstance().OnCompleteTitleFade();
    }

    // ログ確認用。
    public void ForceDebugLog(string str)
    {
        Debug.Log(str);
    }

    public void ExecuteUpdateUnlockHaraheriAdventurers(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateUnlockHaraheriAdventurers(id);
    }
    public void ExecuteCreateHaraheriAdventurer(string id)
    {
        CSharpEvent.CreateHaraheriAdventurer(id);
    }
    public void ExecuteReleaseHaraheriAdventurer()
    {
        CSharpEvent.ReleaseHaraheriAdventurer();
    }
    public void ExecuteSetHaraheriAdventurerHpBarDepth(int depth)
    {
        CSharpEvent.SetHaraheriAdventurerHpBarDepth(depth);
    }
    public void ExecuteSetHaraheriAdventurerHpBarGauge(int rate)
    {
        CSharpEvent.SetHaraheriAdventurerHpBarGauge(rate);
    }
    public string ExecuteGetCurHaraheriAdventurerVoiceType()
    {
        return CSharpEvent.GetCurHaraheriAdventurerVoiceType();
    }

    //ルームのアヒルAPI

    //アヒルを所持しているか調べる
    public bool ExecuteHasDuck(int duckId)
    {
        switch(duckId)
        {
        case 1:
            return SaveDataManager.GetInstance().UnConsumableData.hasDuck1;
        case 2:
            return SaveDataManager.GetInstance().UnConsumableData.hasDuck2;
        case 3:
            return SaveDataManager.GetInstance().UnConsumableData.hasDuck3;
        default:
            Debug.LogError("@@@ ExecuteHasDuck( " + duckId + " )");
            return false;
        }
    }
    //アヒルがアクティブ状態かを調べる
    public bool ExecuteIsDuckActive(int duckId)
    {
        switch(duckId)
        {
        case 1:
            return SaveDataManager.GetInstance().UnConsumableData.hasDuck1 && SaveDataManager.GetInstance().UnConsumableData.doneEvent1;
        case 2:
            return SaveDataManager.GetInstance().UnConsumableData.hasDuck2 && SaveDataManager.GetInstance().UnConsumableData.doneEvent2;
        case 3:
            return SaveDataManager.GetInstance().UnConsumableData.hasDuck3 && SaveDataManager.GetInstance().UnConsumableData.doneEvent3;
        default:
            Debug.LogError("@@@ ExecuteIsDuckActive( " + duckId + " )");
            return false;
        }
    }
    //アヒルを所有する
    public void ExecuteAddDuck(int duckId, bool isEventSkip)
    {
        switch(duckId)
        {
        case 1:
            SaveDataManager.GetInstance().UnConsumableData.hasDuck1 = true;
            break;
        case 2:
            SaveDataManager.GetInstance().UnConsumableData.hasDuck2 = true;
            break;
        case 3:
            SaveDataManager.GetInstance().UnConsumableData.hasDuck3 = true;
            break;
        default:
            Debug.LogError("@@@ ExecuteAddDuck( " + duckId + " )");
            break;
        }
        //イベントをスキップする場合はここでアンロックまで行う
        if(isEventSkip)
        {
            ExecuteUnlockDuck(duckId);
        }
    }
    //アヒル(アンロック状態)にする(アンロック状態は以後ゲーム内に存在する)
    public void ExecuteUnlockDuck(int duckId)
    {
        switch(duckId)
        {
        case 1:
            SaveDataManager.GetInstance().UnConsumableData.doneEvent1 = true;
            break;
        case 2:
            SaveDataManager.GetInstance().UnConsumableData.doneEvent2 = true;
            break;
        case 3:
            SaveDataManager.GetInstance().UnConsumableData.doneEvent3 = true;
            break;
        default:
            Debug.LogError("@@@ ExecuteUnlockDuck( " + duckId + " )");
            break;
        }
        PlayerParamsManager.GetInstance().updateAp(0, false);  //ストップしていたタイマーをリスタート
    }
    //所持しているアヒル数を取得する
    public int ExecuteGetDuckTotal()
    {
        return SaveDataManager.GetInstance().UnConsumableData.numDuckTotal;
    }

    //AP回復まであと何秒かを取得する     回復待ちの時間が無いときはマイナス値
    public float ExecuteGetRestSecForApRecover()
    {
        int nowAp   = PlayerParamsManager.GetInstance().localAP;
        int maxAp   = SaveDataManager.GetInstance().PlayerParams.maxAp;
        if(nowAp >= maxAp)
        {
            return -1;      //体力がMAXの時は回復時間なんて無い
        }
        if(PlayerParamsManager.GetInstance().IsApFullAlways)
        {
            return -1;
        }
        
        float apSec = PlayerParamsManager.GetInstance().SecPerAp;   //一つAP回復するのにかかる秒数
        float apTimer = PlayerParamsManager.GetInstance().apTimer;
        for(;apTimer >= apSec;apTimer-=apSec)   //一つ分の回復秒数未満になるまで減らす
        {
            
        }
        return apTimer;
    }

    // ルームのアイドル状態かどうか
    public bool ExecuteIsRoomIdleState()
    {
        if (RoomState.GetInstance() != null && RoomState.GetInstance().GetCurrentSubState() != null && RoomState.GetInstance().GetCurrentSubState().name == "RoomIdleState")
            return true;
        else
            return false;
    }

    public bool ExecuteGetApFullRecoverFlag()
    {
        if (ExecuteIsRoomIdleState() == false) return false;

        if (GetInstance().isGamePlayable && SaveDataManager.GetInstance().PlayerParams.isApLost && PlayerParamsManager.GetInstance().IsApFullAlways)
        {
            // 4.2秒遅延させて呼び出す
            QUABERENActionDelay.Action(4.2f).Play(() => 
            {
                RoomViewController.GetInstance().statusView.updateApViewFullRecover(null);
            });
            
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ExecuteClearApFullRecoverFlag()
    {
        SaveDataManager.GetInstance().PlayerParams.isApLost = false;
    }

    // AP回復時のエフェクトを再生
    public void ExecuteStartApEffectForRecover(float sec, float wait)
    {
        if (wait <= 0)
        {
            if (RoomViewController.GetInstance().statusView != null)
                RoomViewController.GetInstance().statusView.startApEffectForRecover(sec);
            return;
        }

        QUABERENActionDelay.Action(wait).Play(() =>
        {
            if (RoomViewController.GetInstance().statusView != null)
                RoomViewController.GetInstance().statusView.startApEffectForRecover(sec);
        });
    }

    // AP10回復時のエフェクトを再生
    public void ExecuteStartApEffectForRecoverL(float sec, float wait)
    {
        if (wait <= 0)
        {
            if (RoomViewController.GetInstance().statusView != null)
                RoomViewController.GetInstance().statusView.startApEffectForRecoverL(sec);
            return;
        }

        QUABERENActionDelay.Action(wait).Play(() =>
        {
            if (RoomViewController.GetInstance().statusView != null)
                RoomViewController.GetInstance().statusView.startApEffectForRecoverL(sec);
        });
    }

    // AP回復(レインボーモード)時のエフェクトを再生
    public void ExecuteStartApEffectForRainbow(float sec, float wait)
    {
        if (wait <= 0)
        {
            if (RoomViewController.GetInstance().statusView != null)
                RoomViewController.GetInstance().statusView.startApEffectForRainbow(sec);
            return;
        }

        QUABERENActionDelay.Action(wait).Play(() =>
        {
            if (RoomViewController.GetInstance().statusView != null)
                RoomViewController.GetInstance().statusView.startApEffectForRainbow(sec);
        });
    }

    // ヤマダメニューでメモリが使えるかどうか
    public bool ExecuteIsMemoryActive()
    {
        return SaveDataManager.GetInstance().UnConsumableData.hasMemory && SaveDataManager.GetInstance().UnConsumableData.doneMemory;
    }

    // メモリをアンロックする
    public void ExecuteUnlockMemory()
    {
        SaveDataManager.GetInstance().UnConsumableData.doneMemory = true;
        SaveDataManager.GetInstance().PlayerParams.updateUnlockAlrelinMenus("AlrelinMenu_Memory");
    }

    // メモリアドを再生するかどうかをセットする
    public void ExecuteSetMemoryPlaying(bool flag)
    {
        if(flag)
        {
            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }
        else
        {
            SaveUtility.LoadSaveData(null, "SaveDataTable", "Advertise");
        }
        
        PlayerParamsManager.GetInstance().SetMemoryPlaying(flag);
    }

    // メモリアドが再生中かどうか
    public bool ExecuteIsMemoryPlaying()
    {
        return PlayerParamsManager.GetInstance().IsMemoryPlaying();
    }

    // レビューページを開く
    public void ExecuteOpenStoreReview()
    {
        ServerInfo.OpenStoreReview();
    }

    // 特定の地域からのプレゼントスペルゲット
    public string ExecuteGetPresentDungeonSpell(string id)
    {
        return PresentDungeonSpellMasterManager.GetInstance().GetPresentDungeonSpell(id);
    }

    // 特定の地域からのプレゼントスペルを貰えるかどうか
    public bool ExecuteIsPresentDungeonSpellable(string id)
    {
        return  PresentDungeonSpellMasterManager.GetInstance().IsPresentDungeonSpellable(id);
    }

    // 特定の地域からのプレゼントスペルの権利を消費する
    public void ExecuteCastPresentDungeonSpell(string id)
    {
        PresentDungeonSpellMasterManager.GetInstance().CastPresentDungeonSpell(id);
    }

    // 特定の地域からのプレゼントスペル(ゲーム内アイテム)をゲット
    public string ExecuteGetPresentItemSpell(string id)
    {
        return PresentItemSpellMasterManager.GetInstance().GetPresentItemSpell(id);
    }

    // 特定の地域からのプレゼントスペル(ゲーム内アイテム)を貰えるかどうか
    public bool ExecuteIsPresentItemSpellable(string id)
    {
        return PresentItemSpellMasterManager.GetInstance().IsPresentItemSpellable(id);
    }

    // 特定の地域からのプレゼントスペル(ゲーム内アイテム)の権利を消費する
    public void ExecuteCastPresentItemSpell(string id)
    {
        PresentItemSpellMasterManager.GetInstance().CastPresentItemSpell(id);
    }

    // フラグリセット
    public void ExecuteFlagReset()
    {
        SaveDataManager.GetInstance().Flag.Reset();
    }
    // フラグセット
    public void ExecuteFlagSet(string key, string val)
    {
        SaveDataManager.GetInstance().Flag.setVal(key, val);
    }
    // フラグ取得
    public string ExecuteFlagGet(string key)
    {
        return SaveDataManager.GetInstance().Flag.getVal(key);
    }
    // 各種イベントの解放チェック
    public bool ExecuteCheckYamanoteDungeonReleased(string key)
    {
        return ExecuteCheckGameStarted() && DRMasterManager.GetInstance().IsYamanoteDungeonReleased(key);
    }
    public bool ExecuteCheckGuestEventReleased(string key)
    {
        return ExecuteCheckGameStarted() && DRMasterManager.GetInstance().IsGuestEventReleased(key);
    }
    public bool ExecuteCheckEventForDayReleased(string key)
    {
        return ExecuteCheckGameStarted() && DRMasterManager.GetInstance().IsEventForDayReleased(key);
    }
    public bool ExecuteCheckSeasonEventReleased(string key)
    {
        return ExecuteCheckGameStarted() && IsEnabledDownloadAssetBundle() && DRMasterManager.GetInstance().IsSeasonEventReleased(key);
    }
    // ゲームを開始しているか
    public bool ExecuteCheckGameStarted()
    {
        string key = SaveDataManager.GetInstance().Flag.getVal("RoomEvent_101");
        if (!string.IsNullOrEmpty(key) && key == "true")
        {
            return true;
        }
        return false;
    }
    // ロイホ登場イベントが再生済みか
    [DoNotToLua]
    public bool ExecuteCheckRoomEvent201Cleared()
    {
        string key = SaveDataManager.GetInstance().Flag.getVal("RoomEvent_201");
        if (!string.IsNullOrEmpty(key) && key == "true")
        {
            return true;
        }
        return false;
    }
    // SaveDataをすべて削除する
    public void ExecuteBridgeDeleteSaveData()
    {
        SaveData.BridgeForLua.DeleteSaveData();
    }
    // ダンジョンのボスの存在フラグを制御する
    public void ExecuteBridgeSetDungeonBossExists(string dungeonID, int val)
    {
        SaveData.BridgeForLua.SetDungeonBossExists(dungeonID, val);
    }
    // stringの取得
    public string ExecuteBridgeGetStringByName(string strName)
    {
        string retStr = SaveData.BridgeForLua.GetStringByName(strName);
        return retStr;
    }
    // stringのセット（int） 
    public void ExecuteBridgeSetIntByName(string strName, int val)
    {
        SaveData.BridgeForLua.SetValByName(strName, val, val.ToString());
    }
    // stringのセット（string） ・・・intにキャストが出来るのならば通常のセットで良い）
    public void ExecuteBridgeSetStringByName(string strName, string strVal)
    {
        int val;
        int.TryParse(strVal, out val);
        SaveData.BridgeForLua.SetValByName(strName, val, strVal);
    }
    // 単一パラメータを追加する（int）
    public void ExecuteBridgeInsertIntForTableByName(string strName, int val)
    {
        SaveData.BridgeForLua.InsertValForTableByName(strName, val, val.ToString());
    }
    // 単一パラメータを追加する（string） ・・・intにキャストが出来るのならば通常のInsertで良い）
    public void ExecuteBridgeInsertStringForTableByName(string strName, string strVal)
    {
        int val;
        int.TryParse(strVal, out val);
        SaveData.BridgeForLua.InsertValForTableByName(strName, val, strVal);
    }
    // 単一パラメータの配列のサイズを取得（string）
    public string ExecuteBridgeGetTableSizeByName(string strName)
    {
        return SaveData.BridgeForLua.GetTableSizeByName(strName).ToString();
    }
    // PlayerParamsのアンロック情報などを更新する
    public void ExecuteUpdateUnlockDungeons(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateUnlockDungeons(id);
    }
    public void ExecuteUpdateUnlockKingDevilDungeons(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateUnlockKingDevilDungeons(id);
    }
    public void ExecuteRemoveAllKingDevilDungeons()
    {
        SaveDataManager.GetInstance().PlayerParams.removeAllKingDevilDungeons();
    }
    public void ExecuteRemoveKingDevilDungeon(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.removeKingDevilDungeon(id);
    }
    public void ExecuteUpdateUnlockEventDungeons(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateUnlockEventDungeons(id);
    }
    public void ExecuteUpdateUnlockAlrelinFunctions(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateUnlockAlrelinFunctions(id);
    }
    public void ExecuteUpdateUnlockAlrelinMenus(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateUnlockAlrelinMenus(id);
    }
    public void ExecuteUpdateUnlockShopItems(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateUnlockShopItems(id);
    }
    public void ExecuteUpdateDungeonSelected(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateDungeonSelected(id);
    }
    public void ExecuteUpdateMenuSelected(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateMenuSelected(id);
    }
    public void ExecuteUpdateYamadamenuSelected(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateYamadamenuSelected(id);
    }
    public void ExecuteUpdateShopItemPurchased(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateShopItemPurchased(id);
    }
    public void ExecuteUpdateLockDungeon(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateLockDungeon(id);
    }
    public void ExecuteUpdateDungeonCleared(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateDungeonCleared(id);
    }
    public bool ExecuteHasClearedDungeon(string id)
    {
        return SaveDataManager.GetInstance().PlayerParams.hasClearedDungeon(id);
    }
    public void ExecuteUpdateEquipedItems(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.updateEquipedItems(id);
    }
    public void ExecuteRemoveEquipedItems(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.removeEquipedItems(id);
    }
    public void ExecuteRemoveAllEquipedItems()
    {
        SaveDataManager.GetInstance().PlayerParams.removeAllEquipedItems();
    }
    public void ExecutePushUserItemForDebug(string itemID, int equiped, int lv, int exp, int timestamp)
    {
    }
    public void ExecuteRemoveDungeon(string dungeonID)
    {
        SaveDataManager.GetInstance().PlayerParams.removeDungeon(dungeonID);
    }
    public void ExecuteRemoveAlrelinFunctions(string menuID)
    {
        SaveDataManager.GetInstance().PlayerParams.removeAlrelinFunctions(menuID);
    }

    // 音楽が再生中にポーズセーブされてしまった場合もあるのと
    // ダンジョン遷移で山田部屋の音楽の再生が止まってしまう問題への対処対応のためのAPI
    public void ExecutePreloadBGM(string bgmName)
    {
        DRAudioManager.GetInstance().CacheBGM(bgmName);
    }

    public string ExecuteGetBinaryVersion()
    {
        return "2.9.3";
    }

    // 比較する関数
    //  ◆現在地別で制御を行うイベントで使う。現在日時採用する。
    public bool ExecuteCheckServerTimeByHHMM(string fromHHMM, string toHHMM)
    {
        return PlayerParamsManager.GetInstance().CheckServerTimeByHHMM(fromHHMM,toHHMM);
    }
    // ◆この日になったら、ダンジョン解放などに使う。
    public bool ExecuteCheckServerTimeByDay(string checkDay)
    {
        return PlayerParamsManager.GetInstance().CheckServerTimeByDay(checkDay);
    }
    // ◆現在日時と、最後に実行した日時を比較し、指定期間が空いていればtrueを返す。たまにEvtを再生する系の処理担当
    public bool ExecuteCheckGoshipEventLastTime(string target, int span)
    {
        long lastTime = SaveDataManager.GetInstance().EventControl.GetLastTime(target);
        return PlayerParamsManager.GetInstance().CheckServerTimePast(lastTime, span);
    }
    // ◆EventControlのLAST_TIMEに現在日時を登録する。
    public void ExecuteUpdateGoshipEventLastTime(string target)
    {
        long nowTime = PlayerParamsManager.GetInstance().GetServerTime();
        SaveDataManager.GetInstance().EventControl.SetLastTime(target, nowTime);
    }
    // ◆現在日時が、事前に登録したWAIT_TIME をすぎているか？
    public bool ExecuteCheckGoshipEventWaitTime(string target)
    {
        long nowTime = PlayerParamsManager.GetInstance().GetServerTime();
        long waitTime = SaveDataManager.GetInstance().EventControl.GetWaitTime(target);
        return nowTime >= waitTime;
    }
    // ◆現在日時の、現在時刻からwait秒後を、WAIT_TIMEとして登録する。
    public void ExecuteUpdateGoshipEventWaitTime(string target, int wait)
    {
        long nowTime = PlayerParamsManager.GetInstance().GetServerTime();
        SaveDataManager.GetInstance().EventControl.SetWaitTime(target, nowTime + wait);
    }

    // b13058 時刻指定のイベントで使用　小さいのも大きいのも自由に対応する為「以上。以下。」の２つのパラメータ
    public bool ExecuteCheckServerTimeByHHMMSS(string fromHHMMSS, string toHHMMSS, bool includeTo)
    {
        return PlayerParamsManager.GetInstance().CheckServerTimeByHHMMSS(fromHHMMSS, toHHMMSS, includeTo);
    }
    public bool ExecuteIsBonusItemDone(string bonusId)
    {
        return BonusItemMasterManager.GetInstance().IsBonusItemDone(bonusId);
    }
    public void ExecuteReserveBonusItem(string bonusId)
    {
        BonusItemMasterManager.GetInstance().ReserveBonusItem(bonusId);
    }
    public void ExecuteFixBonusItemThenSave()
    {
        BonusItemMasterManager.GetInstance().AddReservedItemsThenSave(SaveData.UserItem.eLogFrom.Evt);
        ExcuteUpdateRiceBallView();
    }

    public bool ExecuteIsBonusDungeonDone(string bonusId)
    {
        return BonusDungeonMasterManager.GetInstance().IsBonusDungeonDone(bonusId);
    }
    public void ExecuteReserveBonusDungeon(string bonusId)
    {
        BonusDungeonMasterManager.GetInstance().ReserveBonusDungeon(bonusId);
    }
    public void ExecuteFixBonusDungeonThenSave()
    {
        BonusDungeonMasterManager.GetInstance().AddReservedDungeonsThenSave();
    }

    // b13090 カムバックキャンペーンで使う
    public int ExecuteCheckEventStepForComebackCampaign()
    {
        return SaveDataManager.GetInstance().ComebackCampaign.CheckEventStepForCampaign();
    }

    // b13090 カムバックキャンペーンで使う
    public void ExecuteUpdateComebackCampaignStepDone()
    {
        SaveDataManager.GetInstance().ComebackCampaign.UpdateCampaignStepDone();
    }

    // b13151 ウェルカムキャンペーン用にする
    public bool ExecuteCheckWelcomeCampaign()
    {
        return SaveDataManager.GetInstance().EventControl.isWelcomCampaignActive;
    }

    // b13151 ウェルカムキャンペーンを終了 戻し処理をする
    public void ExecuteFinishWelcomeCampaign()
    {
        PlayerParamsManager.GetInstance().AddItemLog("* WELCOME CAMPAIGN OFF *", SaveData.UserItem.eLogType.I.ToString(), SaveData.UserItem.eLogFrom.Unk.ToString(), 1);
        SaveDataManager.GetInstance().EventControl.isWelcomCampaignActive = false;
    }

    // b13174 スタンプカードができるかどうか
    public bool ExecuteIsStampSheetEnable()
    {
        return DRMasterManager.GetInstance().IsStampSheetEnable();
    }

    // b13174 スタンプカード表示
    public void ExecuteCallStampSheetView()
    {
        if (DRMasterManager.GetInstance().IsStampSheetEnable())
        {
            RoomViewController.GetInstance().AddStampSheetView(null, true);
        }
    }

    // b13174 スタンプカード終了判定
    public bool ExecuteIsStampSheetViewFinished()
    {
        return !DRMasterManager.GetInstance().IsStampSheetEnable() || RoomViewController.GetInstance().IsStampSheetFinished();
    }

    // b13174 スタンプカード消去
    public void ExecuteDestroyStampSheetView()
    {
        if (DRMasterManager.GetInstance().IsStampSheetEnable())
        {
            RoomViewController.GetInstance().DestroyStampSheetView();
        }
    }

    // b13174 スタンプカード消化
    public void ExecuteFixStampSheetThenNextDay()
    {
        if (DRMasterManager.GetInstance().IsStampSheetEnable())
        {
            SaveDataManager.GetInstance().EventControl.FixStampSheetThenNextDay();
            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }
    }

    // b13207 free tweet button
    public void ExecuteCloseFreeTweetButton()
    {
        RoomViewController.GetInstance().SetActiveFreeTweetButton(false);
    }
    // b13207 free tweet button
    public void ExecuteSetFreeTweetButtonAdjustOff()
    {
        RoomViewController.GetInstance().SetFreeTweetButtonPositionAdjust(false);
    }
    // b13207 free tweet button
    public void ExecuteOpenFreeTweetButton(float x, float y)
    {
        // Luaで吹き出し基準のズレをとり
        x += -88f;
        y += 20f;
        RoomViewController.GetInstance().SetFreeTweetButtonPositionXY(x, y);
        RoomViewController.GetInstance().SetFreeTweetLabel("イベント");
        RoomViewController.GetInstance().SetFreeTweetButtonPositionAdjust(true);
        RoomViewController.GetInstance().SetActiveFreeTweetButton(true);
        // b13157 UXの仕様にて、ポップアップは端でも表示する
        RoomViewController.GetInstance().SetActiveFreeTweetButtonPresentPopup(true, TweetBonusPresentCategory.Event);
    }
    // b13344 free tweet button
    public void ExecuteOpenFreeTweetButtonForEvolution(float x, float y)
    {
        // Luaで吹き出し基準のズレをとり
        x += -88f;
        y += 15f;
        RoomViewController.GetInstance().SetFreeTweetButtonPositionXY(x, y);
        RoomViewController.GetInstance().SetFreeTweetLabel("進化");
        RoomViewController.GetInstance().SetFreeTweetButtonPositionAdjust(true);
        RoomViewController.GetInstance().SetActiveFreeTweetButton(true);
        // b13157 UXの仕様にて、ポップアップは端でも表示する
        RoomViewController.GetInstance().SetActiveFreeTweetButtonPresentPopup(true, TweetBonusPresentCategory.Equip);
    }
    // b13344 free tweet button
    public void ExecuteOpenFreeTweetButtonForLegend(float x, float y)
    {
        // Luaで吹き出し基準のズレをとり
        x += -88f;
        y += 15f;
        RoomViewController.GetInstance().SetFreeTweetButtonPositionXY(x, y);
        RoomViewController.GetInstance().SetFreeTweetLabel("伝説進化");
        RoomViewController.GetInstance().SetFreeTweetButtonPositionAdjust(true);
        RoomViewController.GetInstance().SetActiveFreeTweetButton(true);
        // b13157 UXの仕様にて、ポップアップは端でも表示する
        RoomViewController.GetInstance().SetActiveFreeTweetButtonPresentPopup(true, TweetBonusPresentCategory.Equip);
    }

    #region SpecialEvent
    public bool ExecuteCheckSpecialEventUserId(string targetId)
    {
        return DRMasterManager.GetInstance().CheckSpecialEventUserId(targetId);
    }
    #endregion

    /// <summary>
    /// 強化に使用するGpを予約する
    /// </summary>
    /// <param name="consumeGp">消費するGp</param>
    public void ExecuteReserveConsumeGp(int consumeGp)
    {
        _reserveConsumeGp = consumeGp;
        
        StatusView statusView = RoomViewController.GetInstance().statusView;
        if (statusView != null)
        {
            int gp = Mathf.Max(0, SaveDataManager.GetInstance().PlayerParams.gp - _reserveConsumeGp);
            statusView.SetGp(gp, true, 0.25f);
        }
    }

    /// <summary>
    /// 予約されている強化に使用するGpを消費する
    /// </summary>
    public void ExecuteFixConsumeGpThenSave()
    {
        if (_reserveConsumeGp > 0)
        {
            PlayerParamsManager.GetInstance().useGp(_reserveConsumeGp, SaveData.UserItem.eLogFrom.Evt.ToString());
            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
            StatusView statusView = RoomViewController.GetInstance().statusView;
            if (statusView != null)
            {
                statusView.updateGpView();
            }
            _reserveConsumeGp = 0;
        }
    }

    /// <summary>
    /// 複数選択の選択ボタンを操作する
    /// </summary>
    public void ExecuteSetEnabledMultiSelectButton(bool isEnabled, int index)
    {
        MessageWindowView msgWindowView = DialogController.GetInstance().dialogUI.GetMessageWindowView();
        if (msgWindowView != null)
        {
            msgWindowView.SetEnabledMultiSelectButton(isEnabled, index);
        }
        else
        {
            Debug.LogError("EventSequenceFunctions ExecuteSetEnabledMultiSelectButton messageWindowView is null.");
        }
    }

    public string ExcuteGetBonusItemName(string bonusId)
    {
        BonusItemMasterData drBonusItem = BonusItemMasterManager.GetInstance().GetMasterData(bonusId);
        if (drBonusItem == null)
        {
            return string.Empty;
        }
        return ExcuteGetItemName(drBonusItem.item_id);
    }

    public void ExecuteFixBonusThenSave(string bonusId)
    {
        SaveDataManager.GetInstance().UnConsumableData.FixBonusThenSave(bonusId);
        ExcuteUpdateRiceBallView();
    }

	/// <summary>
	/// ログインボーナスによるおにぎりを获得できるインターバルが経過しているかをチェック
	/// </summary>
	/// <returns></returns>
	public bool ExecuteCheckOnigiriIntervalForLoginBonus()
	{
		long nowUnixtime = SaveDataManager.GetInstance().PersistentData.unixtime / 1000;
		long prevUnixtime = SaveDataManager.GetInstance().PersistentData.unixtimeForOnigiriBonus / 1000;
		long span = nowUnixtime - prevUnixtime;
		long interval = DRMasterManager.GetInstance().GetMasterData().onigiriInterval;
		return (span >= interval);
	}

	/// <summary>
	/// ログインボーナスのおにぎりを付与する
	/// </summary>
	public void ExecuteAddOnigiriForLoginBonus()
	{
		if (ExecuteCheckOnigiriIntervalForLoginBonus())
		{
			SaveDataManager.GetInstance().PersistentData.unixtimeForOnigiriBonus = SaveDataManager.GetInstance().PersistentData.unixtime;
			PlayerParamsManager.GetInstance().AddOnigiri(1, SaveData.UserItem.eLogFrom.Swp.ToString());
		}
		else
		{
			Debug.LogError("@@@ INVALID CALL: ExecuteAddOnigiriForLoginBonus");
		}
	}

	/// <summary>
	/// ランダムシードを更新
	/// </summary>
	public void ExecuteUpdateRandomseedForLua()
	{
		SaveDataManager.GetInstance().PlayerParams.updateRandomseedForLua();
	}

	/// <summary>
	/// ランダムシードを取得
	/// </summary>
	public int ExecuteGetRandomseedForLua()
	{
		return SaveDataManager.GetInstance().PlayerParams.randomseedForLua;
	}
	
	public void ShowLoadingText()
	{
		if (Utility.IsLowSpecDevice())
		{
			SystemUIController.GetInstance().ShowLoadingText();
		}
	}

	public void HideLoadingText()
	{
		SystemUIController.GetInstance().HideLoadingText();
	}

    /// <summary>
    /// 演出：イベントの高速化を設定
    /// </summary>
    /// <param name="isEnable"></param>
    public void SetEnableEventFastForwardMode(bool isEnable)
    {
        _isEnableEventFastForwardMode = isEnable;
    }

	/// <summary>
	/// 演出：チュートリアル(ダンジョンも)のイベントの高速化を設定
	/// </summary>
	/// <param name="isEnable"></param>
	public void SetEnableEventFastForwardModeForTurorial(bool isEnable)
	{
		DRMasterData drData = DRMasterManager.GetInstance().GetMasterData();
		if (drData != null && drData.isEnableTutorialSkipMode == true)
		{
			_isEnableEventFastForwardMode = isEnable;
		}
	}

	/// <summary>
	/// 演出：イベントキーを取得
	/// </summary>
	/// <returns></returns>
	public int GetEventKeyCount()
	{
		return PlayerParamsManager.GetInstance().getEventKey();
	}

	/// <summary>
	/// カケラを取得
	/// </summary>
	/// <returns></returns>
	public int GetKakeraCount()
	{
		return PlayerParamsManager.GetInstance().getKakera();
	}
	
	/// <summary>
	/// 施錠ダンジョンのアイコンを取得
	/// </summary>
	/// <param name="lockDungeonID"></param>
	/// <returns></returns>
	public string GetLockDungeonIconName(int lockDungeonID)
	{
		string lockDungeonIDStr = string.Format("{0:D4}", lockDungeonID);
		string dungeon = DungeonsMasterData.ConvDungeonIdFromLockDungeonId(lockDungeonID);
		DungeonsMasterData drDungeon = DungeonsMasterManager.GetInstance().GetMasterData(dungeon);
		return (drDungeon == null || string.IsNullOrEmpty(drDungeon.dungeonIconName)) ? "LimitedDungeon_" + lockDungeonIDStr.Substring(0, 2) : drDungeon.dungeonIconName;
	}

	/// <summary>
	/// 現在の施錠ダンジョンの数を取得
	/// </summary>
	/// <returns></returns>
	public int GetCurrentLockDungeonListCount()
	{
		int activeCount = 0;

        List<string> lockDungeonList = SaveDataManager.GetInstance().PlayerParams.lockDungeonList;
        for (int i = lockDungeonList.Count - 1; i >= 0; --i)
        {
            string lockDungeon = lockDungeonList[i];
            if (string.IsNullOrEmpty(lockDungeon))
            {
                continue;
            }
            string[] splits = lockDungeon.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
            bool expired = false;
            if (splits.Length >= 8)
            {
                // 7-3用として時刻も鍵情報保存
                double expireTime = double.Parse(splits[7]);
                double nowTime = double.Parse(PlayerParamsManager.GetInstance().GetServerTime().ToString(), System.Globalization.CultureInfo.InvariantCulture);
                expired = (nowTime >= expireTime);
            }
            // 時間切れのダンジョンが残っていても有効数にカウントしないようにするための対処
            if (!expired)
            {
                activeCount++;
            }
        }

		return activeCount;
	}

	/// <summary>
	/// 高速イベントスキップを表示する
	/// </summary>
	public void ShowEventSkipButton()
	{
		DRMasterData drData = DRMasterManager.GetInstance().GetMasterData();
		if (drData == null || drData.isUnlockAutoEventSkip == false || SaveDataManager.GetInstance().PlayerParams.isAutoEventSkip == false)
		{
			RoomViewController.GetInstance().SetActiveSkipButton(true);
		}
		else
		{
			// 間にポーズ状態で挟まってしまうので、Luaでのタッチイベントは消さない
			_isAutoEventSkip = true;
		}
	}

	/// <summary>
	/// 自動イベントスキップモードかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsAutoEventSkipMode()
	{
		DRMasterData drData = DRMasterManager.GetInstance().GetMasterData();
		return (drData != null && drData.isUnlockAutoEventSkip == true && SaveDataManager.GetInstance().PlayerParams.isAutoEventSkip == true);
	}

	/// <summary>
	/// 施錠ダンジョンを持っているかどうかを取得する
	/// </summary>
	/// <returns></returns>
	public bool HasLockDungeon(string lockDungeonID)
	{
	    List<string> lockDungeonList = SaveDataManager.GetInstance().PlayerParams.lockDungeonList;
		if (lockDungeonList != null && lockDungeonList.Count > 0)
		{
	        foreach (var lockDungeon in lockDungeonList)
	        {
	            // | で分割し 基本要素に <DUNGEON_BASE_ID>|<inRecomLv>|<weapon>|<shield>|<armor>|<helmet> が入ってるはず
	            var splits = lockDungeon.Split(new char[] { '|' });
	            string lockDungeonIDStr = splits[0];
	            bool expired = false;
	            if (splits.Length >= 8)
	            {
	                double expireTime = double.Parse(splits[7]);
	                double nowTime = double.Parse(PlayerParamsManager.GetInstance().GetServerTime().ToString(), System.Globalization.CultureInfo.InvariantCulture);
	                expired = (nowTime >= expireTime);
	            }
	            if (!expired)
	            {
	                if (lockDungeonIDStr == lockDungeonID)
	                {
	                    return true;
	                }
	            }
	        }
		}

        Dictionary<string, LockDungeonHistoryMasterData> history = LockDungeonHistoryMasterManager.GetInstance().GetHistory();
        if (history != null && history.Count > 0)
        {
            foreach (string key in history.Keys)
            {
                string lockDungeonIDStr = history[key].dungeonID < 1000 ? "0" + history[key].dungeonID.ToString() : history[key].dungeonID.ToString();
                if (lockDungeonIDStr == lockDungeonID)
                {
                    return true;
                }
            }
        }

		return false;
	}

    /// <summary>
    /// 期間限定ダンジョンイベントが有効かどうかを取得
    /// </summary>
    /// <returns></returns>
    public bool IsActiveLimitedDungeonEventWithEventID(string eventId)
    {
        return DRMasterManager.GetInstance().IsActiveLimitedDungeonEventWithEventID(eventId);
    }

	/// <summary>
	/// ダンジョンキーの取得
	/// </summary>
	/// <returns></returns>
	public int GetDungeonKeyCount(string keyName)
	{
		return PlayerParamsManager.GetInstance().getDungeonKeyCount(keyName);
	}
    
    /// <summary>
    /// イベントダンジョンをパーティから削除する
    /// </summary>
    /// <param name="id"></param>
    public void ExecuteRemoveEventDungeon(string id)
    {
        SaveDataManager.GetInstance().PlayerParams.removeEventDungeon(id);
    }

    /// <summary>
    /// イベントダンジョンが登場しているかどうか
    /// </summary>
    /// <param name="id"></param>
    public bool IsUnlockEventDungeon(string id)
    {
		if (SaveDataManager.GetInstance().PlayerParams.unlockDungeons != null)
		{
            bool ret = SaveDataManager.GetInstance().PlayerParams.unlockEventDungeons.Contains(id);
	        return ret;
		}

        return false;
    }

    public void TrackEvent(string category, string name)
    {
        TrackEventUtility.TrackEvent(category, name);
    }

    // 短期イベント等による持ち物ストックの更新
    public void UpdateEventItem(string keyName, int val)
    {
        if (val != 0)
        {
            string logType = ((val > 0) ? SaveData.UserItem.eLogType.G : SaveData.UserItem.eLogType.L).ToString();
            string logFrom = SaveData.UserItem.eLogFrom.Evt.ToString();
            PlayerParamsManager.GetInstance().updateEventItem(keyName, val, logType, logFrom);
        }
    }

    // 短期イベント等による持ち物数の取得
    public int GetEventItemCount(string keyName)
    {
        return PlayerParamsManager.GetInstance().getEventItemCount(keyName);
    }

    public string GetTreasureContentsItemID(string treasureContentsID, string removeContentsID)
    {
        return TreasureContentsMasterManager.GetInstance().GetContentsID(treasureContentsID, removeContentsID);
    }
    
    // 比較（UTCになっている事に注意） 
    // EventControl.csの汎用化以外での使用は控える
    public bool ExecuteCheckServerTimeByYMDHM(string fromYMDHM, string toYMDHM)
    {
        return PlayerParamsManager.GetInstance().CheckServerTimeByYMDHM(fromYMDHM,toYMDHM);
    }

    // イベント武器屋ボーナス
    // 受取られていない商品IDを取得する (無ければ、string.Emptyかnilが返る
    public string GetNotReceiveBonusItemPurchaseID()
    {
        return SaveDataManager.GetInstance().EventShopBonusItem.GetNotReceiveBonusItemPurchaseID();
    }

    // 短期・季節イベント武器屋ボーナス
    // 購入IDに対応するボーナスアイテムIDを取得する (無ければ、nilが返る
    public string GetEventShopBonusItemID(string purchaseID)
    {
        if (SaveDataManager.GetInstance().EventShopBonusItem.eventShopBonusItemID.ContainsKey(purchaseID))
            return SaveDataManager.GetInstance().EventShopBonusItem.eventShopBonusItemID[purchaseID];
        return null;
    }

    // イベント武器屋ボーナス
    // 購入IDに対応するで受取られていないボーナスアイテム数を返す
    public int GetNotReceiveBonusItemCount(string purchaseID)
    {
        return SaveDataManager.GetInstance().EventShopBonusItem.GetNotReceiveBonusItemCount(purchaseID);
    }

    // イベント武器屋ボーナス
    // 購入IDに対応するで受取ったボーナスアイテム数を加算する
    public void AddEventShopItemReceiveCount(string purchaseID, int count)
    {
        SaveDataManager.GetInstance().EventShopBonusItem.AddEventShopItemReceiveCount(purchaseID, count);
    }

    // ◆一定時間おきにイベントのような物を差し込むときに使う関数
    // ◆発生可能なイベントを確認する
    public string GetEnableNoticeEventID()
    {
        var drNoticeEvent = NoticeEventInfoManager.GetInstance().GetEnableEventInfo();
        if (drNoticeEvent != null)
        {
            return drNoticeEvent.eventId;
        }
        return null;
    }

    // ◆一定時間おきにイベントのような物を差し込むときに使う関数
    // 指定イベントの最終実行時間を更新する
    public void UpdateNoticeEventExecTime(string eventID)
    {
        NoticeEventInfoManager.GetInstance().UpdateNoticeEventExecTime(eventID);
    }

    // 指定武器屋ボーナス
    // 「指定武器屋で購入した回数」を取得する
    public int GetAddshopItemEventTotalCount(string purchaseID)
    {
        Dictionary<string, int> addShopItemEventCount = SaveDataManager.GetInstance().PlayerParams.addShopItemEventCount;
        int count = (addShopItemEventCount.ContainsKey(purchaseID)) ? addShopItemEventCount[purchaseID] : 0;
        return count;
    }
    // 指定武器屋ボーナス
    // 未完了の回数取得
    public int GetNotCompleteAddshopItemEventCount(string purchaseID)
    {
        return SaveDataManager.GetInstance().PlayerParams.GetNotCompleteAddshopItemEventCount(purchaseID);
    }
    // 指定武器屋ボーナス
    // 完了した回数を記録
    public void AddShopItemEventCompleteCount(string purchaseID, int count)
    {
        SaveDataManager.GetInstance().PlayerParams.AddShopItemEventCompleteCount(purchaseID, count);
    }
    // サトクエ解禁
    public void ExecuteUnlockSatoQuest()
    {
        SaveDataManager.GetInstance().UnConsumableData.doneSatoQuest = true;
        ExecuteUpdateUnlockEventDungeons("Dungeon_Shop_SatoQuest");
    }

    // アセトリ対応
    public void ActivateDownloadAssetBundle()
    {
        SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle = true;
    }
    public bool IsEnabledDownloadAssetBundle()
    {
        return SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle;
    }

    public bool IsNecessaryDownloadAssetBundleWhenTutorialComplete()
    {
        string fileListUpdateDate = PlayerParamsManager.GetInstance().GetUpdateAssetBundleFileListDate();
        bool isNecessaryDownload = string.IsNullOrEmpty(fileListUpdateDate);
        return isNecessaryDownload;
    }
    // チュートリアル後のRoomState入場時に一斉に落としにいくかどうか
    public bool IsImplementedDownloadAssetBundleWhenTutorialComplete()
    {
        return true;
    }


    /// <summary>
    /// 地域名付きのイベントログ
    /// </summary>
    public void TrackEventWithRegion(string category, string name)
    {
        TrackEventUtility.TrackEventWithRegion(category, name);
    }


    /// <summary>
    /// このモンスターを初回撃破で、このアイテムを盗んだか
    /// </summary>
    public bool IsStoleThiefSatoOnceOrigintItem(string monsterId)
    {
        MonsterMasterData monsterData = MonsterMasterManager.GetInstance().GetMasterData(monsterId);
        if (monsterData == null)
        {
            return false;
        }
        string originItemId = monsterData.thiefSatoOnceOrigintItemID;
        if(string.IsNullOrEmpty(originItemId))
        {
            return false;
        }
        string historyKey = ThiefSato.GetThiefSatoOriginItemHistoryKey(monsterData.id, originItemId);
        if (SaveDataManager.GetInstance().PlayerParams.thiehSatoOriginItemHistory.Contains(historyKey))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 購入額
    /// </summary>
    public int GetTotalPurchasedPrice()
    {
        return SaveDataManager.GetInstance().UnConsumableData.totalPurchasedPrice;
    }

    /// <summary>
    /// カメノユキゴールドをアンロックする
    /// </summary>
    public void ExecuteUnlockKamenoyuGold()
    {
        SaveDataManager.GetInstance().UnConsumableData.doneKamenoyuGold = true;
    }

    /// <summary>
    /// カメノユミバッヂ数
    /// </summary>
    public int GetKamenoyuBadgeMaxCount()
    {
        DRMasterData drMasterData = DRMasterManager.GetInstance().GetMasterData();
        return drMasterData == null ? 0 : drMasterData.kamenoyuBadgeMaxCount;
    }

    /// <summary>
    /// カメノユキゴールドをアンロックしているかどうか
    /// </summary>
    public bool IsUnlockKamenoyuGold()
    {
        return SaveDataManager.GetInstance().UnConsumableData.doneKamenoyuGold;
    }

    /// <summary>
    /// マモゾンランクの購入額を取得する
    /// </summary>
    public int GetMamazonRankPrice(string typeStr)
    {
        MamazonRankInfo.MamazonRankType type = (MamazonRankInfo.MamazonRankType)System.Enum.Parse(typeof(MamazonRankInfo.MamazonRankType),typeStr);
        MamazonRankInfo data = MamazonRankInfoManager.GetInstance().GetMamazonRankInfo(type);

        int ret = 0;

        if(data != null)
        {
            ret = data.price;
        }

        return ret;
    }

    /// <summary>
    /// 現在のマモゾンランクを取得する
    /// </summary>
    public string GetCurrentMamazonRank()
    {
        int totalPrice = SaveDataManager.GetInstance().UnConsumableData.totalPurchasedPrice;
        MamazonRankInfo.MamazonRankType type = MamazonRankInfoManager.GetInstance().GetMamazonRankType(totalPrice);

        return type.ToString();
    }

    /// <summary>
    /// スーパーファラオをアンロックする
    /// </summary>
    public void UnlockSuperPharaoh()
    {
        SaveDataManager.GetInstance().UnConsumableData.doneSuperPharaoh = true;
    }

    /// <summary>
    /// スーパーファラオをアンロックしているかどうか
    /// </summary>
    public bool IsUnlockSuperPharaoh()
    {
        return SaveDataManager.GetInstance().UnConsumableData.hasSuperPharaoh && SaveDataManager.GetInstance().UnConsumableData.doneSuperPharaoh;
    }

    /// <summary>
    /// 初心者セットを購入したときのイベントを発生済みにする
    /// </summary>
    public void DoneBeginnerSetEvent()
    {
        SaveDataManager.GetInstance().UnConsumableData.doneBeginnerSet = true;
    }

    /// <summary>
    /// おにぎりの個数を取得
    /// </summary>
    public int GetRiceBallCount()
    {
        return PlayerParamsManager.GetInstance().getRiceBall();
    }

    /// <summary>
    /// 倉庫数を取得
    /// </summary>
    public int GetSokoCount()
    {
        return PlayerParamsManager.GetInstance().GetItemMax();
    }

    /// <summary>
    /// このモンスターの一度きりのドロップアイテムを取得したか
    /// </summary>
    public bool IsGetOnceDropItem(string monsterId)
    {
        MonsterMasterData monsterData = MonsterMasterManager.GetInstance().GetMasterData(monsterId);
        if (monsterData == null)
        {
            return false;
        }
        string dropItemId = monsterData.onceDropItemID;
        if (string.IsNullOrEmpty(dropItemId))
        {
            return false;
        }
        if (SaveDataManager.GetInstance().PlayerParams.onceDropItemGetMonsterIDList.Contains(monsterData.id))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// おとくまとめ購入用イベント
    /// </summary>
    public void UnlockPremiumSet()
    {
        var data = SaveDataManager.GetInstance().UnConsumableData;

        string domain = ShopItemMasterManager.GetInstance().productDomain;
        string from = SaveData.UserItem.eLogFrom.Set.ToString();

        data.donePremiumSet = true;

        // アヒル未所持なら初回購入とみなす
        bool isFirstBuy = !(data.hasDuck1);

        if(isFirstBuy)
        {
            data.hasDuck1 = true;
            data.hasDuck2 = true;
            data.hasDuck3 = true;
            PlayerParamsManager.GetInstance().AddInAppPurchaseProductLog(domain + "ducks", SaveData.UserItem.eLogType.G.ToString(), from, 1);
        }
        if(!IsPakoPurchased())
        {
            PakoManager.GetInstance().UpdatePakoProductState();
            PlayerParamsManager.GetInstance().AddInAppPurchaseProductLog(domain + "hako", SaveData.UserItem.eLogType.G.ToString(), from, 1);
        }
        if(!data.hasSatoQuest)
        {
            data.hasSatoQuest = true;
            PlayerParamsManager.GetInstance().AddInAppPurchaseProductLog(domain + "sato", SaveData.UserItem.eLogType.G.ToString(), from, 1);
        }
        if(!data.hasJalnotorMusic)
        {
            data.hasJalnotorMusic = true;
            PlayerParamsManager.GetInstance().AddInAppPurchaseProductLog(domain + "jalnotor", SaveData.UserItem.eLogType.G.ToString(), from, 1);
        }

        PlayerParamsManager.GetInstance().AddOnigiri(10, from);

        SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
    }

    /// <summary>
    /// ゲーム開始日の日付設定
    /// </summary>
    public void SetGameStartUnixTime()
    {
        long unixTime = PlayerParamsManager.GetInstance().GetServerTime();
        SaveDataManager.GetInstance().PersistentData.gameStartUnixTime = unixTime;
    }

    /// <summary>
    /// 現在所属しているグループだけでイベントログを送る
    /// </summary>
    /// <param name="category"></param>
    /// <param name="eventName"></param>
    public void TrackEventCurrentGroup(string category, string eventName)
    {
        KpiGroupInfoManager.I.TrackEventCurrentGroup(category, eventName);
    }

    /// <summary>
    /// アイテムの所持数を取得する
    /// </summary>
    public int GetOwnedItemCount(string itemId)
    {
        int num = 0;
        
        if (itemId == "SpecialDrop_Kakera")
        {
            num = PlayerParamsManager.GetInstance().getKakera();
        }
        else if (itemId == "SpecialDrop_DungeonKey")
        {
            num = PlayerParamsManager.GetInstance().getEventKey();
        }
        else if (itemId.Contains("SpecialDrop_CustomDungeonKey"))
        {
            num = PlayerParamsManager.GetInstance().getDungeonKeyCount(itemId);
        }
        else if (itemId.Contains("SpecialDrop_EventItem"))
        {
            num = PlayerParamsManager.GetInstance().getEventItemCount(itemId);
        }
        else
        {
            num = SaveDataManager.GetInstance().PlayerParams.userItems.GetActualItemIDList(itemId).Count;
        }
        return num;
    }

    /// <summary>
    /// アイテムの所持数を減らす
    /// </summary>
    public void RemoveOwnedItem(string itemId, int count, string logFrom)
    {
        if (itemId == "SpecialDrop_Kakera")
        {
            PlayerParamsManager.GetInstance().updateKakera(-count, SaveData.UserItem.eLogType.L.ToString(), logFrom);
        }
        else if (itemId == "SpecialDrop_DungeonKey")
        {
            PlayerParamsManager.GetInstance().updateEventKey(-count, SaveData.UserItem.eLogType.L.ToString(), logFrom);
        }
        else if (itemId.Contains("SpecialDrop_CustomDungeonKey"))
        {
            PlayerParamsManager.GetInstance().updateDungeonKey(itemId, -count, SaveData.UserItem.eLogType.L.ToString(), logFrom);
        }
        else if (itemId.Contains("SpecialDrop_EventItem"))
        {
            PlayerParamsManager.GetInstance().updateEventItem(itemId, -count, SaveData.UserItem.eLogType.L.ToString(), logFrom);
        }
        else
        {
            for (int i = 0; i < count; ++i)
            {
                string actualItemID = SaveDataManager.GetInstance().PlayerParams.userItems.GetActualItemID(itemId);
                if (string.IsNullOrEmpty(actualItemID))
                {
                    Debug.LogError("RemoveOwnedItem : RemoveItem is Not Found. itemId=" + itemId);
                    break;
                }
                PlayerParamsManager.GetInstance().RemoveUserItem(actualItemID, logFrom);
            }
        }
    }

    #region Debug System

    /// <summary>
    /// サウンドデバッグWindowを表示
    /// </summary>
    public void ShowSoundDebugWindow()
    {
        RoomViewController.GetInstance().AddDebugView(RoomViewController.eDebugMode.SOUND);
    }

    /// <summary>
    /// デバッグWindowを表示
    /// </summary>
    public void ShowCommonDebugWindow(int param)
    {
        Debug.Log("ShowCommonDebugWindow : No => " + param);
        if (param == 1)
        {
            // モンスター表示チェック用
            GameObject debug = new GameObject("DebugShowMonsterContents");
            DebugShowMonsterContents debugShowMonsterContents = debug.AddComponent<DebugShowMonsterContents>();
            debugShowMonsterContents.ShowMonsterContents();
        }
    }

    /// <summary>
    /// ダンジョンイベント全メッセージ表示デバッグ用
    /// </summary>
    public void ExecuteShowEventMessageForDebug(int startIndex, int length, bool isDungeon, LuaTable selectMessageTable)
    {
        string functionName = "RoomEvent.LocalizeDebugShowText.OnEnter";

        if (null == _eventMessageIndexListForDebug)
        {
            InitEventMessageIndexListForDebug(isDungeon);
        }
        Dictionary<string, string[]> selectMessageDictionary = new Dictionary<string, string[]>();
        foreach (LuaTable.TablePair tablePair in selectMessageTable)
        {
            string selectMessageKey = tablePair.key.ToString();
            LuaTable subTable = tablePair.value as LuaTable;
            List<string> selectMessageList = new List<string>();
            foreach (LuaTable.TablePair subTablePair in subTable)
            {
                selectMessageList.Add(subTablePair.value.ToString());
            }
            selectMessageDictionary.Add(selectMessageKey, selectMessageList.ToArray());
        }

        int currentIndex = Mathf.Min(startIndex, _eventMessageIndexListForDebug.Count);
        int completeIndex = Mathf.Min(currentIndex + length, _eventMessageIndexListForDebug.Count);
        ShowEventMessageForDebug(currentIndex, completeIndex, isDungeon, selectMessageDictionary, functionName);
    }

    [DoNotToLua]  
    private void ShowEventMessageForDebug(int currentIndex, int completeIndex, bool isDungeon, Dictionary<string, string[]> selectMessageDictionary, string functionName)
    {
        string[] keys = LocalizedStringManager.GetInstance().GetLocalizedStringKeys();

        if (currentIndex < completeIndex)
        {   // 続けて次の文字列表示処理
            string key = keys[_eventMessageIndexListForDebug[currentIndex]];
            string message = LocalizedStringManager.GetInstance().getLocalizedString(key);
            int msgHpFullIndex = System.Array.IndexOf(keys, "Msg_DungeonEventSub_HpFull");
            // メッセージ内に表示されるダミーParamは文字列xxxxxxxxに置き換える
            string debugMessageInfo = string.Format("{0}\nIndex:{1}", key, (_eventMessageIndexListForDebug[currentIndex] - msgHpFullIndex + 2).ToString());
            const int MAX_PARAM_CNT = 5; // 文字出力用パラメータの最大数
            for (int paramCnt=0; paramCnt < MAX_PARAM_CNT; ++paramCnt)
            {
                string param = "{" + paramCnt.ToString() + "}";
                if (message.Contains( param ))
                {
                    message = message.Replace(param, "xxxxxxxx");
                }
            }

            bool isSelectMessage = false;
            foreach (string selectMessageKey in selectMessageDictionary.Keys)
            {
                string[] selectMessageList = selectMessageDictionary[selectMessageKey];
                if (System.Array.IndexOf(selectMessageList, key) >= 0)
                {
                    isSelectMessage = true;
                    break;
                }
            }
            if (isSelectMessage)
            {   // 選択肢用メッセージは次へ進む
                int nextIndex = currentIndex + 1;
                ShowNextEventMessageForDebug(nextIndex, completeIndex, isDungeon, selectMessageDictionary, functionName);
            }
            else if (!selectMessageDictionary.ContainsKey(key))
            {   // 通常のメッセージ処理
                string code = "global_debug_localized_message_table = { \"message\", \"" + message.Replace("\n","\\n").Replace("\"","''") + "\", \"position\", \"center\" }";
                MelteRen.GetInstance().luaContext.doString(code);
                LuaTable table = MelteRen.GetInstance().luaContext.getTable("global_debug_localized_message_table");

                // デバッグ用情報を画面に出力
                SystemUIController.GetInstance().ShowDebugInfoLabel(debugMessageInfo, new Vector2(0, (Screen.height / 2f) - 50f));

                AbstractShowMessage(functionName, table, () =>
                {
                    MultiEventManager.GetInstance().ResetWait(functionName);
                    int nextIndex = currentIndex + 1;
                    if (nextIndex < completeIndex)
                    {
                        Debug.Log("ExecuteShowEventMessageForDebug ShowEventMessageForDebug nextIndex:" + nextIndex + " completeIndex:" + completeIndex + " nextKey:" + keys[_eventMessageIndexListForDebug[nextIndex]]);
                    }
                    ShowNextEventMessageForDebug(nextIndex, completeIndex, isDungeon, selectMessageDictionary, functionName);
                },
                null,
                true);
            }
            else
            {   // 選択肢処理
                string code = "global_debug_localized_message_table = { \"" + message.Replace("\n", "\\n").Replace("\"", "''") + "\"";
                string[] selectMessageList = selectMessageDictionary[key];
                foreach (string selectMessageKey in selectMessageList)
                {
                    code += ", \"" + LocalizedStringManager.GetInstance().getLocalizedString(selectMessageKey).Replace("\n", "\\n").Replace("\"", "''") + "\" ";
                    debugMessageInfo += "," + (System.Array.IndexOf(keys, selectMessageKey) - msgHpFullIndex + 2);
                }
                code += "}";

                // デバッグ用情報を画面に出力
                SystemUIController.GetInstance().ShowDebugInfoLabel(debugMessageInfo, new Vector2(0, (Screen.height / 2f) - 50f));

                bool isMultiple = true;
                MelteRen.GetInstance().luaContext.doString(code);
                LuaTable table = MelteRen.GetInstance().luaContext.getTable("global_debug_localized_message_table");

                AbstractSelectMessage(functionName, table, isMultiple, 0, 0, true, () =>
                {
                    int nextIndex = currentIndex + 1;
                    if (nextIndex < completeIndex)
                    {
                        Debug.Log("ExecuteShowEventMessageForDebug ShowEventMessageForDebug nextIndex:" + nextIndex + " completeIndex:" + completeIndex + " nextKey:" + keys[_eventMessageIndexListForDebug[nextIndex]]);
                    }
                    ShowNextEventMessageForDebug(nextIndex, completeIndex, isDungeon, selectMessageDictionary, functionName);
                }, 
                true);
            }
        }
        else
        {   // 終わり
            SystemUIController.GetInstance().RemoveDebugInfoLabel();
            Debug.Log("ExecuteShowEventMessageForDebug ShowEventMessageForDebug complete currentIndex:" + currentIndex + " completeIndex:" + completeIndex);
        }
    }

    [DoNotToLua]  
    private void ShowNextEventMessageForDebug(int nextIndex, int completeIndex, bool isDungeon, Dictionary<string, string[]> selectMessageDictionary, string functionName)
    {
        ShowEventMessageForDebug(nextIndex, completeIndex, isDungeon, selectMessageDictionary, functionName);
    }

    [DoNotToLua]  
    private bool IsMatchEquipmentLocalizedStringID(string localizedStringID)
    {
        MatchEquipmentData[] matchEquipmentDatas = EquipmentsMasterManager.GetInstance().GetMatchEquipmentDataArray();
        foreach (MatchEquipmentData data in matchEquipmentDatas)
        {
            string matchID = data.matchID;
            if (localizedStringID == ("Msg_" + matchID) ||
                localizedStringID == ("Msg_" + matchID.Replace("Set", string.Empty)) ||
                localizedStringID == ( "Msg_BontageSet") ||
                localizedStringID == ("Msg_Piratin"))
            {
                return true;
            }
        }
        return false;
    }

    public void InitEventMessageIndexListForDebug(bool isDungeon)
    {
        string[] keys = LocalizedStringManager.GetInstance().GetLocalizedStringKeys();
        int msgHpFullIndex = System.Array.IndexOf(keys, "Msg_DungeonEventSub_HpFull");
        int skillMagicSleepIndex = System.Array.IndexOf(keys, "Skill_MagicSleep_Name") -1;

        _eventMessageIndexListForDebug = new List<int>();
        for (int i = msgHpFullIndex; i <= skillMagicSleepIndex; ++i)
        {
            string key = keys[i];

            // 表示が不適切であるためデバッグ用メッセージに乗せられないメッセージの考慮
            if (IsMatchEquipmentLocalizedStringID(key))
            {
                continue;
            }

            _eventMessageIndexListForDebug.Add( i );
        }
    }

    public int GetEvetMessageIndexForDebug(int index)
    {
        if (index >= _eventMessageIndexListForDebug.Count)
        {
            Debug.LogWarning("GetEvetMessageIndexForDebug index out of range:" + index + " count:" + _eventMessageIndexListForDebug.Count);
            index = _eventMessageIndexListForDebug.Count - 1;
        }
        string[] keys = LocalizedStringManager.GetInstance().GetLocalizedStringKeys();
        int msgHpFullIndex = System.Array.IndexOf(keys, "Msg_DungeonEventSub_HpFull");
        return _eventMessageIndexListForDebug[index] - msgHpFullIndex + 2;
    }

    public int GetEvetMessageIndexCountForDebug()
    {
        return _eventMessageIndexListForDebug.Count;
    }

    public void ExecuteAddAllItemForDebug()
    {
	}

    // スキルメッセージ
    public void ExecuteShowSkillMessageForDebug(int startIndex, int length, LuaTable smallMessageTable)
    {
        string functionName = "RoomEvent.LocalizeDebugSkillShowText.OnEnter";

        if (null == _skillMessageIndexListForDebug)
        {
            InitSkillMessageIndexListForDebug();
        }

        List<string> smallMessageList = new List<string>();
        foreach (LuaTable.TablePair tablePair in smallMessageTable)
        {
            string smallMessageKey = tablePair.value.ToString();
            smallMessageList.Add(smallMessageKey);
        }

        int currentIndex = Mathf.Min(startIndex, _skillMessageIndexListForDebug.Count);
        int completeIndex = Mathf.Min(currentIndex + length, _skillMessageIndexListForDebug.Count);
        MultiEventManager.GetInstance().AddWait(functionName);
        ShowSkillMessageForDebug(currentIndex, completeIndex, smallMessageList, functionName);
    }

    [DoNotToLua]  
    private void ShowSkillMessageForDebug(int currentIndex, int completeIndex, List<string> smallMessageList, string functionName)
    {
        string[] keys = LocalizedStringManager.GetInstance().GetLocalizedStringKeys();

        if (currentIndex < completeIndex)
        {   // 続けて次の文字列表示処理
            string key = keys[_skillMessageIndexListForDebug[currentIndex]];
            string message = LocalizedStringManager.GetInstance().getLocalizedString(key);
            int skillMagicSleepIndex = System.Array.IndexOf(keys, "Skill_MagicSleep_Name");
            // メッセージ内に表示されるダミーParamは文字列xxxxxxxxに置き換える
            string debugMessageInfo = string.Format("{0}\nIndex:{1}", key, (_skillMessageIndexListForDebug[currentIndex]-skillMagicSleepIndex + 2).ToString());
            SystemUIController.GetInstance().ShowDebugInfoLabel(debugMessageInfo, new Vector2(0, (Screen.height / 2f) - 50f));
            const int MAX_PARAM_CNT = 5; // 文字出力用パラメータの最大数
            for (int paramCnt=0; paramCnt < MAX_PARAM_CNT; ++paramCnt)
            {
                string param = "{" + paramCnt.ToString() + "}";
                if (message.Contains( param ))
                {
                    message = message.Replace(param, "xxxxxxxx");
                }
            }
            GameObject messagePannel = RoomViewController.GetInstance().eventMessagePannelPref;
            string subState = App.GetInstance().GetCurrentSubState().name;
            if (subState == "GameState")
            {
                messagePannel = GameViewController.GetInstance().GetUiDialogPanel();
            }

            if (key.EndsWith("_Name") || smallMessageList.Contains(key))
            {
                DialogController.GetInstance().ShowSmallMessageWindow(messagePannel, key, message, new Vector2(0, 0), () => 
                {
                    DialogController.GetInstance().HideSmallMessageWindow(key);
                    int nextIndex = currentIndex + 1;
                    ShowNextSkillMessageForDebug(nextIndex, completeIndex, smallMessageList, functionName);
                    Debug.Log("ExecuteShowSkillMessageForDebug ShowSkillMessageForDebug ShowSmallMessageWindow nextIndex:" + currentIndex + " completeIndex:" + completeIndex);
                }, 
                0, 
                false,
                false,
                true);
            }
            else if (key.EndsWith("_Description"))
            {
                DialogController.GetInstance().ShowCommonSKillWindow(messagePannel, key.Replace("_Description", string.Empty), () =>
                {
                    int nextIndex = currentIndex + 1;
                    ShowNextSkillMessageForDebug(nextIndex, completeIndex, smallMessageList, functionName);
                    Debug.Log("ExecuteShowSkillMessageForDebug ShowSkillMessageForDebug ShowCommonSKillWindow nextIndex:" + currentIndex + " completeIndex:" + completeIndex);
                });
            }
            else
            {
                DialogController.GetInstance().ShowCommonWindow(messagePannel, message, "bottom", -20, () =>
                {
                    DialogController.GetInstance().HideCommonWindow();
                    int nextIndex = currentIndex + 1;
                    ShowNextSkillMessageForDebug(nextIndex, completeIndex, smallMessageList, functionName);
                    Debug.Log("ExecuteShowSkillMessageForDebug ShowSkillMessageForDebug ShowCommonWindow nextIndex:" + currentIndex + " completeIndex:" + completeIndex);
                },
                true,
                true,
                false);
            }
        }
        else
        {   // 終わり
            SystemUIController.GetInstance().RemoveDebugInfoLabel();
            MultiEventManager.GetInstance().ResetWait(functionName);
            Debug.Log("ExecuteShowSkillMessageForDebug ShowSkillMessageForDebug complete currentIndex:" + currentIndex + " completeIndex:" + completeIndex);
        }
    }

    [DoNotToLua]  
    private void ShowNextSkillMessageForDebug(int currentIndex, int completeIndex, List<string> smallMessageList, string functionName)
    {
        ShowSkillMessageForDebug(currentIndex, completeIndex, smallMessageList, functionName);
    }

    public void InitSkillMessageIndexListForDebug()
    {
        string[] keys = LocalizedStringManager.GetInstance().GetLocalizedStringKeys();
        int skillMagicSleepIndex = System.Array.IndexOf(keys, "Skill_MagicSleep_Name");
        int skillEndIndex = System.Array.IndexOf(keys, "Gold_100_Name") - 1;
        
        _skillMessageIndexListForDebug = new List<int>();
        for (int i = skillMagicSleepIndex; i <= skillEndIndex; ++i)
        {
            _skillMessageIndexListForDebug.Add( i );
        }
    }

    public int GetSkillMessageIndexForDebug(int index)
    {
        if (index >= _skillMessageIndexListForDebug.Count)
        {
            index = _skillMessageIndexListForDebug.Count - 1;
        }
        string[] keys = LocalizedStringManager.GetInstance().GetLocalizedStringKeys();
        int skillMagicSleepIndex = System.Array.IndexOf(keys, "Skill_MagicSleep_Name");
        return _skillMessageIndexListForDebug[index] - skillMagicSleepIndex + 2;
    }

    public int GetSkillMessageIndexCountForDebug()
    {
        return _skillMessageIndexListForDebug.Count;
    }

    /// <summary>
    /// 期間限定ショップのコンテンツIDリストをすぐに更新する 
    /// </summary>
    public void ForceUpdateItemShopContentsIDsForDebug()
    {
        App.GetInstance().UpdateItemShopContentsIDsForCurrentUser();
        SaveDataManager.GetInstance().PlayerParams.isInitItemShopContentsIDs = true;
    }

    public string ExecuteGetRegion()
    {
        return RegionInfo.Region;
    }

    public bool ExecuteIsRegionJP()
    {
        return RegionInfo.IsRegionJP;
    }

    public bool ExecuteIsRegionOTHER()
    {
        return RegionInfo.IsRegionOTHER;
    }

    public string ExecuteGetLang()
    {
        return LangInfo.Lang;
    }

    public bool ExecuteIsLangJP()
    {
        return LangInfo.IsLangJP;
    }

    public bool ExecuteIsLangEN()
    {
        return LangInfo.IsLangEN;
    }

    #endregion

    #region 山田メニューのぼうず音楽関連

    /// <summary>
    /// ぼうず音楽を所持しているかどうか
    /// </summary>
    public bool HasJalnotorMusic()
    {
        return SaveDataManager.GetInstance().UnConsumableData.hasJalnotorMusic;
    }

    /// <summary>
    /// 山田メニューでぼうず音楽が使えるかどうか
    /// </summary>
    public bool IsUnlockJalnotorMusic()
    {
        return (SaveDataManager.GetInstance().UnConsumableData.hasJalnotorMusic && SaveDataManager.GetInstance().UnConsumableData.doneJalnotorMusic);
    }

    /// <summary>
    /// ぼうず音楽をアンロックする
    /// </summary>
    public void UnlockJalnotorMusic()
    {
        SaveDataManager.GetInstance().UnConsumableData.doneJalnotorMusic = true;
        SaveDataManager.GetInstance().PlayerParams.updateUnlockAlrelinMenus("AlrelinMenu_JalnotorMusic");
    }

    /// <summary>
    /// ぼうず音楽が再生中かどうか
    /// </summary>
    /// <returns>true / false</returns>
    public bool IsPlayJalnotorMusicBGM()
    {
        JalnotorMusicManager jalnotorMusicManager = JalnotorMusicManager.GetInstance();
        return jalnotorMusicManager.isActiveJalnotorMusic && !jalnotorMusicManager.isSuspendBGM;
    }

    /// <summary>
    /// ぼうず音楽が一時停止中かどうか
    /// </summary>
    public bool IsSuspendJalnotorMusicBGM()
    {
        JalnotorMusicManager jalnotorMusicManager = JalnotorMusicManager.GetInstance();
        return jalnotorMusicManager.isActiveJalnotorMusic && jalnotorMusicManager.isSuspendBGM;
    }

    #endregion

    #region privateAllocation

    [DoNotToLua]  
    private Dictionary<string, string> GetLuaParams(LuaTable inParams)
    {
        //selectを複数取る処理
        List<string> inParamList = new List<string>();
        for(int i = 1; inParams[i] != null; i++)
        {
            inParamList.Add(QUABERENLuaManager.LuaToCSharpStringConverter(inParams[i].ToString()));
        }

        Dictionary<string, string> inParam = DialogController.GetInstance().CreateArgumentsDictionary(inParamList.ToArray());
        return inParam;
    }

    // ルームのタッチイベントかどうかの確認
    [DoNotToLua]  
    public bool IsTouchFromLuaEvent()
    {
        return _isTouchFromEvent;
    }
    [DoNotToLua]  
    public void ResetTouchFromLuaEvent()
    {
        _isTouchFromEvent = false;
    }
    [DoNotToLua]  
    public bool IsShopBtn(Ray ray, RaycastHit hit)
    {
        if (Physics.Raycast(ray, out hit, 10))
        {
            GameObject hitBox = hit.collider.gameObject;
            if (hitBox.name == "Button")
            {
                return true;
            }
        }
        return false;
    }

    // ルーム画面のみ操作できる
    [DoNotToLua]  
    public bool IsPlayable()
    {
        if (RoomState.GetInstance() != null && RoomState.GetInstance().GetCurrentSubState() != null)
        {
            return RoomState.GetInstance().GetCurrentSubState().name == "RoomIdleState";
        }
        else if (App.GetInstance().GetCurrentSubState() != null)
        {
            return App.GetInstance().GetCurrentSubState().name == "TitleState";
        }
        return false;
    }

    // タップするごとに進む
    [DoNotToLua]  
    void Update()
    {
        ActorManager.GetInstance().UpdateActorActive();

        if (null != App.GetInstance() && ! App.GetInstance().GetGameStartFlg())
        {
            return;
        }

        if (isOnTouch)
        {
            
            // 自動でスキップするモード
            if (_isAutoEventSkip || (RoomViewController.GetInstance().IsActiveSkipButton() && RoomViewController.GetInstance().IsTouchSkipButton()))
            {
                ExcuteEventByOnSkip();
            }
            // 高速モードの時はタッチを待たない
            else if (Time.timeScale > 1.0f)
            {
                ExcuteEventByOnTouch();
            }
#if UNITY_EDITOR
            else if (Input.GetMouseButtonDown(0))
            {
                ExcuteEventByOnTouch();
            }
#else
            else if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    ExcuteEventByOnTouch();
                }
            }
#endif
        }

        if ( ! _isEnableLuaTouchEvent)
        {
            return;
        }

        RoomViewController.GetInstance().lookTarget[0].transform.position = Vector3.zero;
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // ルームのロジックによるタッチイベント
                if (_isTouchFromEvent == false)
                {
                    if (isGamePlayable && ! RoomViewController.GetInstance().IsMainMenuActive() && ! RoomViewController.GetInstance().IsAlrelinMenuActive())
                    {
                        Ray ray = RoomViewController.GetInstance().lookTarget[0].ScreenPointToRay(Input.mousePosition);
                        if (IsShopBtn(ray, new RaycastHit()))
                        {
                            return;
                        }
                        
                        // スマホのタッチの座標を取得
                        Vector3 touchPos = Input.mousePosition;
                        
                        // 当たった場所を仮にstart_posに格納
                        Vector3 start_pos = GameUIUtility.ScreenToUIPoint(touchPos, RoomViewController.GetInstance().uiRoot, RoomViewController.GetInstance().lookTarget[0]) / 8f;
                        
                        // 位置情報をLuaに渡して処理中に受け取れるように設定
                        if (MelteRen.GetInstance().luaContext != null)
                        {

                            MelteRen.GetInstance().luaContext.doString("UpdateTouch(" + start_pos.x + "," + start_pos.y + ")");
                        }

                    }
                    
                    _isTouchFromEvent = true;
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (_isTouchFromEvent)
                {
                    // ルームのロジックによるタッチイベント
                    if (isGamePlayable && ! RoomViewController.GetInstance().IsMainMenuActive() && ! RoomViewController.GetInstance().IsAlrelinMenuActive())
                    {
                        // 位置情報をLuaに渡して処理中に受け取れるように設定
                        Ray ray = RoomViewController.GetInstance().lookTarget[0].ScreenPointToRay(Input.mousePosition);
                        if (IsShopBtn(ray, new RaycastHit ()))
                        {
                            return;
                        }
                        if (MelteRen.GetInstance().luaContext != null)
                        {
                            MelteRen.GetInstance().luaContext.doString("UpdateTouchEnd()");
                        }
                    }
                }
                
                // 一度指を離したら、次に離すまでは処理を行わない
                _isTouchFromEvent = false;
            }
        }
    }

    [DoNotToLua]  
    void OnDestroy()
    {
        _isPlayNotPermittedEventUntilTutorial = false;
        _equipmentSetBgObj = null;
        _equipmentSetEffectObjs = null;
        _equipmentSetViewObj = null;
        instance = null;
    }

    #endregion
}
