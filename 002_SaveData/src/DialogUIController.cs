/*
 * Builds and runs the dialogue and reward presentation layer. It creates and destroys message,
 * selection, monster-status and guide windows from prefabs, moves the menu character, and plays
 * the big-reward, middle-reward, trophy, shard and mission-clear sequences. Script commands arrive
 * as an action name plus a string dictionary through DoAction, which calls the public method of
 * that name by reflection. Each command reports completion through didFinishActionDelegate unless
 * its arguments say otherwise. Taps come in through DidPressTapArea and go out through the press
 * delegates, while Update auto-advances in fast-forward and maps the device back key. A second
 * "top" window can be stacked over the current one by parking the lower window in spare slots, and
 * sprite-animation assets loaded from asset bundles are recorded in a path list so each reference
 * can be released later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Text;

/// <summary>
/// When this component is added to an object, Unity also adds a BigRewardDemoView to it if none is
/// there yet.
/// </summary>
[RequireComponent(typeof(BigRewardDemoView))]
public class DialogUIController : MonoBehaviour
{
	public enum eDemoType
	{
		NONE,
		BIGREWARD,
		MIDDLEREWARD,
		SMALLREWARD
	}
	
	public enum eDropBoxAnim
	{
		None = 0,
		DropBox1,
		DropBox2,
		DropBox3,
		DropBox4
	}
	
	public enum eBigRewardAnimationState {
		NONE,
		TROPHY,
		TREASURE,
		DEMO
	}
	
    /// <summary>
    /// Resource paths loaded through FileUtility.LoadResource; the message window switches to the
    /// dungeon variant whenever a Show method is called with isDungeon set.
    /// </summary>
    private const string messageWindowPrefName = "Prefabs/Common/SystemWindow01";
    private const string messageWindowPrefNameForDungeon = "Prefabs/Common/SystemWIndow01_Dungeon";
		/// <summary>
		/// Monster-status and guide windows replace the normal message window prefab, but their
		/// views are still stored in _messageWindowView, so shared code such as
		/// updateMessagePosition and ClearMessageText works on them too.
		/// </summary>
		private const string dungeonMonsterWindowPrefName = "Prefabs/Game/EnemyStatusWindow";
		private const string dungeonGuideWindowPrefName = "Prefabs/Common/GuideWindow";
	    private const string playerPrefName = "Prefabs/Room/Player_Menu";
    private const string bigrewardPrefName = "Prefabs/Room/BigRewardWindowNew";
    /// <summary>
    /// The same plane prefab serves as the reward backdrop, both modal layers and the full-screen
    /// tap cover; only its colour, scale, parent and collider differ.
    /// </summary>
    private const string bgPrefName = "Prefabs/Common/BlackPlane";
    private const string bigrewardDemoTextPrefName = "Prefabs/Room/BigRewardDemoText";
    private const string trophyBronzePrefName = "Prefabs/Game/PopUp_TrophyBronze";
    private const string trophySilverPrefName = "Prefabs/Game/PopUp_TrophySilver";
    private const string trophyGoldPrefName = "Prefabs/Game/PopUp_TrophyGold";
    private const string kakeraPrefName = "Prefabs/Game/PopUp_KakeraGet";
    private const string missionClearPrefName = "Prefabs/Game/PopUp_MissionClear";

    /// <summary>
    /// Seconds the trophy and mission-clear coroutines wait after the entrance animation starts
    /// before calling their callback.
    /// </summary>
    private const float ON_DISPLAYED_TROPHY_TIME = 3.0f;
	/// <summary>
	/// Same wait for the shard text animation, kept as its own constant so it can differ from the
	/// trophy wait.
	/// </summary>
	private const float ON_DISPLAYED_KAKERA_TIME = 3.0f;
    
    /// <summary>
    /// Public so it can be set on the component; the same string serves as the asset path, the
    /// suffix of the reference key and the entry stored in _referenceSSObjectPathList.
    /// </summary>
    public string bigrewardDemoPrefName = "SpriteStudioFiles/Prefab/cleardemo01";
	
    /// <summary>
    /// Fallback tap handler, used by DidPressTapArea only when no text is typing and no
    /// message-window handler is set.
    /// </summary>
    public System.Action didPressDelegate;
    /// <summary>
    /// Handler for taps on the current message window; DestroyWindow clears it, and the top-window
    /// code swaps it with the parked and top handlers.
    /// </summary>
    public System.Action didPressMessageWindowDelegate;
    /// <summary>
    /// Fired by DidFinishAction whenever a script command reports completion, so the caller can run
    /// the next command.
    /// </summary>
    public System.Action didFinishActionDelegate;
    /// <summary>
    /// Receives the event name and its parameter string from CallGameEvent.
    /// </summary>
    public System.Action<string, string> didCallGameEventDelegate;
    /// <summary>
    /// Panel of the last normal, monster or guide window; SetWindowActive moves this panel rather
    /// than the window object itself.
    /// </summary>
    public GameObject messageWindowRef;
		
    //メッセージウィンドウ
    private MessageWindowView _messageWindowView = null;
	
		//メッセージウィンドウ
		public GameObject messagePannelPref;
		
		//メッセージウィンドウインスタンス
    private GameObject _messageWindow = null;
		
		//プレイヤービュー
		private AlrelinView _playerView;
		
		//プレイヤー用プラネットパネル
		public GameObject playerPannelPref;
		
		//プレイヤーインスタンス
		private GameObject _player = null;
		
		/// <summary>
		/// Set in AddRewardView and used by the reward, trophy, treasure and gold methods, which
		/// therefore require AddRewardView to have run first.
		/// </summary>
		private BigRewardView _bigRewardView;

    	//ビッグリワード用プラネットパネル
		public GameObject bigrewardPannelPref;

		//ビッグリワードデモ
		private GameObject _bigrewardDemo = null;
		
		//ビッグリワードデモテキスト
		private GameObject _bigrewardDemoTxt = null;
		
		//ビッグリワードデモテキストView
		private BigRewardDemoText _bigRewardDemoText;
		
		//ビッグリワードデモの主人公
		private Vector3 _bigrewardDemoAlrelinPos;
		/// <summary>
		/// The demo's "PlayerNull" child, found in AddRewardView; Update touches it on every frame
		/// while both _bigreward and _player exist.
		/// </summary>
		private GameObject _bigrewardDemoAlrelin = null;
		
		/// <summary>
		/// Local scale given to the demo when it is created; AddBigRewardDemo later tweens it to
		/// the view's demoScale.
		/// </summary>
		private float _bigrewardDemoScale = 5.0f;
		/// <summary>
		/// Name of the demo animation. It stays "Kiss" unless ChangeBigrewardDemoAnim sets another;
		/// AddRewardView swaps the default for the dungeon's own demo, and the play-end callback
		/// resets it to "Kiss".
		/// </summary>
		private string _bigrewardDemoName = "Kiss";

		//ビッグリワードインステンス
		private GameObject _bigreward = null;
		
		//ビッグリワード背景
		private GameObject _bg = null;
			
		//モーダル
    private GameObject _modal = null;
			
		//コライダ(雲throファイア演出中のタップ無効化用)
		private GameObject _collider = null;
			
		//入力をブロックするかしないか
		private bool isTapActive = true;
		
		/// <summary>
		/// Starts true; DestroyWindow sets it to false and only ShowMultiSelectWindowWithText sets
		/// it true again.
		/// </summary>
		private bool _isMultiWindowShowing = true;

    //メッセージウィンドウ（一番上）
    private bool _isTopActive = false;
    /// <summary>
    /// Window created by ShowMessageWindowWithTextTop; while _isTopActive holds, RecoverTopWindow
    /// puts it back into _messageWindow after every rebuild of the lower window.
    /// </summary>
    private GameObject _messageWindowTop = null;
    private MessageWindowView _messageWindowViewTop = null;
    public System.Action didPressMessageWindowDelegateTop;

    //メッセージウィンドウ（２番目）
    private GameObject _messageWindow0 = null;
   	/// <summary>
   	/// The slots ending in 0 park the lower window, its view and its handler while a top window is
   	/// active.
   	/// </summary>
   	private MessageWindowView _messageWindowView0 = null;
	private System.Action _didPressMessageWindowDelegate0;

    //モーダル（一番上）
    private GameObject _modalTop = null;
		
		//ビッグリワードタップ用に引き渡し
		private System.Action _onPressTapAreaCallbackWhenBigReward;
	
		//飛び道具用
		private GameObject _playerEscapeObject = null;
		/// <summary>
		/// The player sprite and drop boxes exist only during the middle reward;
		/// OnCompleteMiddleRewardDemo destroys them.
		/// </summary>
		private PlayerView _playerEscapeView = null;
		private GameObject _dropBoxObject = null;
		/// <summary>
		/// Asset path of the drop box; like the demo path it is also the reference-key suffix, and
		/// it is pushed into _referenceSSObjectPathList once per box.
		/// </summary>
		private string _dropBoxPrefName = "SpriteStudioFiles/Prefab/DropBox";
		private GameObject _dropBoxParentObject = null;
		private List<GameObject> _dropBoxObjects = null;

		/// <summary>
		/// One entry per sprite-animation reference taken from the asset bundle manager, so a path
		/// can appear several times. Each removal is paired with releasing one reference, and
		/// OnDestroy releases whatever entries remain.
		/// </summary>
		private List<string> _referenceSSObjectPathList = new List<string>();
		
		//中間報酬用
		private System.Action _completeMiddleRewardCallback = null;
		/// <summary>
		/// Extra wait before the middle reward callback; stays 0 when there are no drop boxes.
		/// </summary>
		private float _completeMiddleRewardDelay = 0.0f;
		
		//トロフィー用
		private GameObject _goldTrophyView = null;
		/// <summary>
		/// Each trophy, shard and mission view is held as a single instance; the Add and Play
		/// methods refuse to start while their view exists, and the Remove methods destroy it.
		/// </summary>
		private GameObject _silverTrophyView = null;
		private GameObject _bronzeTrophyView = null;
		private GameObject _kakeraTextAnimationObject = null;

		/// <summary>
		/// Completion callbacks stored by the Play...Finish methods and run from the matching
		/// OnFinished handler; a second call before the first finishes replaces the stored
		/// callback.
		/// </summary>
		private System.Action _goldTrophyEndCallBack = null;
		private System.Action _silverTrophyEndCallBack = null;
		private System.Action _bronzeTrophyEndCallBack = null;
		private System.Action _onCompleteKakeraAnimationCallback = null;
	
		//ミッション用
		private GameObject _missionClearView = null;
		private System.Action _missionClearEndCallBack = null;
	
		/// <summary>
		/// Run by DidPressTapArea before the isTapActive check, so it fires even while input is
		/// disabled.
		/// </summary>
		public System.Action onPressTapAreaCallbackWhenBigReward
		{
        		get
        		{
            		return _onPressTapAreaCallbackWhenBigReward;
        		}
			set
			{
				this._onPressTapAreaCallbackWhenBigReward = value;
			}
		}
		
			//テキストアニメーターモードか否か
	    private bool _isAnimateTextMode = false;
		/// <summary>
		/// Set from the "isAnimate" argument by each window that shows text; Update only
		/// auto-advances when it is true.
		/// </summary>
		public bool isAnimateTextMode
		{
			get
			{
				return this._isAnimateTextMode;
			}
		}
		
 		//デバイスのバックキーを有効にするか否か
	    private bool _enabledDeviceBackKey = false;
		/// <summary>
		/// DestroyWindow sets the backing field back to false, so it has to be enabled again for
		/// every new window.
		/// </summary>
		public bool enabledDeviceBackKey
		{
			get
			{
				return this._enabledDeviceBackKey;
			}
			set
			{
				this._enabledDeviceBackKey = value;
			}
		}
    //----------------------------------------------------------------------
    #region MonoBehaviour functions

    private void Awake()
    {
				this.EnableInput(true);
    }
		
		private void Update()
		{
			
			// A time scale above 1 is treated as fast-forward: once a multi-select window's text
			// has finished typing, a tap is simulated on every frame.
			if( Time.timeScale > 1 )
			{
				if( IsShowWindow() && this.isAnimateTextMode && !IsAnimateText() )
				{
					if( this._messageWindowView != null  && _messageWindowView.multiSelectWindow )
					{
						DidPressTapArea();
					}
				}
			}
			else if (Input.GetKeyDown(KeyCode.Escape)) {
				// The back key acts only while enabled and while a message-window handler is set;
				// it goes through DidPressTapArea, so typing text is completed first instead of
				// being dismissed.
				if( _enabledDeviceBackKey && (this.didPressMessageWindowDelegate != null) ) {
					this.DidPressTapArea();
				}
			}

			// チュートリアルでやまだ座標がおかしくなる問題のための対策目的
			// ビッグリワードにだけ適用。
			if( _bigreward != null && _player != null )
			{
				// On every frame while the big reward and the menu player both exist, the player
				// is pinned to local (2, -10, 0); all three components of the copied vector are
				// overwritten.
				Vector3 v2 = _bigrewardDemoAlrelin.transform.localPosition;
				v2.x = 2;
				v2.y = -10;
				v2.z = 0;
				_player.transform.localPosition = v2;
			}
		}
		
		#endregion
    //----------------------------------------------------------------------
    #region public functions
    
		/**
		 * 初期化
		 */
    public void Reset()
    {
			// ignoreFinish keeps these calls from firing didFinishActionDelegate, so a reset never
			// advances the script.
			Dictionary<string, string> dict = new Dictionary<string, string>() {{"ignoreFinish", "1"}, {"immediate", "1"}};
			ClearMessage(dict);
			HideMessageWindow(dict);
			// HideAlrelin returns at once while a big reward exists, so the player survives a
			// reset during that sequence.
			HideAlrelin(dict);			
    }
    
    //会話開始
    public void Show(bool animated, System.Action didFinishDelegate = null)
    {
        this.Reset();
        // Only the non-animated path calls didFinishDelegate.
        if (animated) {
        } else {
            if (null != didFinishDelegate) {
                didFinishDelegate();
            }
        }
    }
    
    private void DidHide()
    {
			EnableInput(true);
    }

    //閉じる
    public void Hide(bool animated, System.Action didFinishDelegate = null)
    {
			// ignoreFinish stops HideMessageWindow from reporting a finished command.
			Dictionary<string, string> dict = new Dictionary<string, string>() {
				{"ignoreFinish", "1"},
				{"immediate", animated ? "0" : "1"}
			};
			HideMessageWindow(dict);
			// As in Show, only the non-animated path calls didFinishDelegate.
			if (animated) {
			} else if (null != didFinishDelegate) {
				didFinishDelegate();
			}
   }
    
    #endregion
    //----------------------------------------------------------------------
    #region function for actions
		/**
		 * タップ待機
		 */
		private void EnableInput(bool isEnabled)
		{
			// Read by DidPressTapArea; AddBigRewardDemo also sets the field directly.
			this.isTapActive = isEnabled;
		}
		
		/**
		 * メッセージ文クリア
		 */
    private void ClearMessageText()
    {
        if (null != this._messageWindowView) {
            this._messageWindowView.ClearText();
        }
    }
		
		/// <summary>
		/// The value must be an integer string: "1" gives true and "0" false, while text such as
		/// "true" makes int.Parse throw a FormatException. A null dictionary or a missing key gives
		/// the default.
		/// </summary>
		private bool BoolFromArgument(Dictionary<string, string> arguments, string key, bool defaultValue = false)
		{
			if (null != arguments && arguments.ContainsKey(key)) {
				return (int.Parse(arguments[key]) != 0);
			} else {
				return defaultValue;
			}
		}
		/// <summary>
		/// Returns the stored string as it is, which may be empty; a null dictionary or missing key
		/// gives the default.
		/// </summary>
		public string StringFromArgument(Dictionary<string, string> arguments, string key, string defaultValue = "")
		{
			if(null != arguments && arguments.ContainsKey(key)) {
				return arguments[key];
			} else {
				return defaultValue;
			}
		}
		/// <summary>
		/// There is no fallback on bad text: int.Parse throws on values such as "1.5" or an empty
		/// string.
		/// </summary>
		private int IntFromArgument(Dictionary<string, string> arguments, string key, int defaultValue = 0)
		{
			if(null != arguments && arguments.ContainsKey(key)) {
				return int.Parse(arguments[key]);
			} else {
				return defaultValue;
			}
		}
		/// <summary>
		/// float.Parse follows the current culture and throws on unparsable text, unlike the vector
		/// and colour readers below, which swallow such errors.
		/// </summary>
		public float FloatFromArgument(Dictionary<string, string> arguments, string key, float defaultValue = 0f)
		{
			if(null != arguments && arguments.ContainsKey(key)) {
				return float.Parse(arguments[key]);
			} else {
				return defaultValue;
			}
		}
		/// <summary>
		/// Reads "x,y,z"; missing trailing parts keep the default. A parse failure stops reading
		/// but keeps what was already read: "1,2" gives (1, 2, default z), and "1,a,3" gives (1,
		/// default y, default z).
		/// </summary>
		private Vector3 Vector3FromArgument(Dictionary<string, string> arguments, string key, Vector3 defaultValue)
		{
			Vector3 vector = defaultValue;
			if(null != arguments && arguments.ContainsKey(key)) {
				string[] components = arguments[key].Split(',');
				try {
					if (components.Length >= 1) { vector.x = float.Parse(components[0]); }
					if (components.Length >= 2) { vector.y = float.Parse(components[1]); }
					if (components.Length >= 3) { vector.z = float.Parse(components[2]); }
				} catch { }
			}
			return vector;
		}
		private Vector3 Vector3FromArgument(Dictionary<string, string> arguments, string key)
		{
			return this.Vector3FromArgument(arguments, key, Vector3.zero);
		}
    /// <summary>
    /// Same scheme with four parts r,g,b,a; for example "1,0,0" over the white default gives red
    /// with alpha 1.
    /// </summary>
    private Color ColorFromArgument(Dictionary<string, string> arguments, string key, Color defaultValue)
    {
			Color color = defaultValue;
			if(null != arguments && arguments.ContainsKey(key)) {
				string[] components = arguments[key].Split(',');
				try {
					if (components.Length >= 1) { color.r = float.Parse(components[0]); }
					if (components.Length >= 2) { color.g = float.Parse(components[1]); }
					if (components.Length >= 3) { color.b = float.Parse(components[2]); }
					if (components.Length >= 4) { color.a = float.Parse(components[3]); }
				} catch { }
			}
			return color;
    }
		private Color ColorFromArgument(Dictionary<string, string> arguments, string key)
		{
			return this.ColorFromArgument(arguments, key, Color.white);
		}
		
		/**
		 * アクション
		 */		
    public void DoAction(string action, Dictionary<string, string> arguments)
    {
			// Only a public method with exactly one Dictionary<string,string> parameter matches,
			// so overloads such as EnableInput(bool) cannot be reached. An unknown action is
			// ignored and then no finish is reported; exceptions thrown inside arrive wrapped in
			// TargetInvocationException.
			System.Reflection.MethodInfo methodInfo = typeof(DialogUIController).GetMethod(action, new Type[] { typeof(Dictionary<string, string>) });
			if (null != methodInfo) {
				object[] param = { arguments };
				methodInfo.Invoke(this, param);
			}
    }
		
		private void FinishActionIfNecessary(Dictionary<string, string> arguments)
		{
			// Null arguments report nothing; otherwise the command finishes unless ignoreFinish
			// holds a non-zero integer.
			if ((null != arguments) && (false == BoolFromArgument(arguments, "ignoreFinish", false))) {
				this.DidFinishAction();
			}
		}
		
		/// <summary>
		/// Lets a command call this twice, once when it starts (false) and once when its animation
		/// ends (true), with finish reported on only one of them: with immediate set it finishes at
		/// the start, with dontWaitForCompletion it also finishes at the start, and with neither it
		/// waits for the end call.
		/// </summary>
		private void FinishActionIfNecessary(Dictionary<string, string> arguments, bool animationFinished)
		{
			if (null != arguments) {
				if (BoolFromArgument(arguments, "immediate", false)) {
					if (animationFinished == false) {
						FinishActionIfNecessary(arguments);
					}
				} else {
					if (!(BoolFromArgument(arguments, "dontWaitForCompletion", false)) && (animationFinished != false)) {
						FinishActionIfNecessary(arguments);
					} else if ((BoolFromArgument(arguments, "dontWaitForCompletion", false)) && (animationFinished == false)) {
						FinishActionIfNecessary(arguments);
					}
				}
			}
		}
		
		/// <summary>
		/// A target starting with "lua:" is evaluated as Lua and the text of its result is used as
		/// the object name; if the script returns null, the whole "lua:..." string is searched as a
		/// name. GameObject.Find returns null when nothing matches.
		/// </summary>
		private GameObject FindTargetObject(string target)
		{
			if (target.IndexOf("lua:") == 0) {
				object result = MelteRen.GetInstance().luaContext.doString(target.Substring(4));
				if (null != result) {
					target = result.ToString();
				}
			}
			return GameObject.Find(target);
		}
		
		/**
		 * ユーザーからのタップ受付
		 */
		public void EnableInput(Dictionary<string, string> arguments)
		{
			// Script-facing variant reached through DoAction; it turns taps on and reports the
			// command finished.
			this.EnableInput(true);
			this.FinishActionIfNecessary(arguments);
		}
		
		
		/**
		 * ユーザーからのタップ拒否
		 */
		public void DisableInput(Dictionary<string, string> arguments)
		{
			this.EnableInput(false);
			this.FinishActionIfNecessary(arguments);
		}
		
		/**
		 * 吹き出し表示
		 */
		public void ShowMessageWindow(Dictionary<string, string> arguments)
		{
			// isAddingFromLua is passed as true, so the window is created and configured but no
			// text is set and it is not positioned; a later ShowMessage fills and places it.
			this.ShowMessageWindowWithText(messagePannelPref, arguments, true, false, false, false);
			this.FinishActionIfNecessary(arguments);
		}
		
		public void ShowMessageWindowWithText(GameObject pannel, Dictionary<string, string> arguments, bool isAddingFromLua = false, bool isDungeon = false, bool isAuto = false, bool isSkipLuaCommand = false) {
					// With a top window active this brings the parked lower window back into
					// _messageWindow, so the lower window is the one destroyed below.
					this.EscapeTopWindow();
					this.messageWindowRef = pannel;
					
			if (null != this._messageWindow) {
				// A pending delayed action is stopped before the old window goes away, so it
				// cannot act on the destroyed window.
				if(DialogController.GetInstance().GetDelayAction() != null)
				{
					DialogController.GetInstance().GetDelayAction().Stop();
				}
				Debug.Log(">>>>>>>>>>> ShowMessageWindowWithText1 destroy");
				// Unity destroys the object at the end of the frame, so the old and new windows
				// can both exist for that frame.
				UnityEngine.Object.Destroy(this._messageWindow);
				this._messageWindow = null;
			}
			
			string mwpref = isDungeon ? messageWindowPrefNameForDungeon : messageWindowPrefName;
			
				UnityEngine.Object prefMessageWindow = FileUtility.LoadResource(mwpref);
			
      // NGUITools.AddChild instantiates the prefab under the panel; the new view then receives the
      // position mode, the extra y offset and a back-reference to this controller.
      this._messageWindow = NGUITools.AddChild(pannel, prefMessageWindow as GameObject);
      this._messageWindowView = this._messageWindow.GetComponent<MessageWindowView>();
			this._messageWindowView.winPosition = StringFromArgument(arguments, "position", "bottom");
			this._messageWindowView.additionalY = IntFromArgument(arguments, "y", 0);
			this._messageWindowView.dialogUI = this;

			// Only the exact text "true" turns animation on; any other given value, including
			// "True", turns it off, while a missing key defaults to on.
			bool isAnimate = (StringFromArgument (arguments, "isAnimate", "true") == "true" ) ? true : false;
			this._isAnimateTextMode = isAnimate;

            // すでに表示しているメッセージを流用している場合、もう一度表示する必要はない
            if ( !isAddingFromLua ) {
                // 既存の表示をクリア
                ClearMessageText();

                // 吹き出しを表示
                string message = TextFormatter.Format (StringFromArgument (arguments, "message", string.Empty), new object[] { TextReplacements.GetDictionary () });

                // Like isAnimate, these flags are on only for the exact text "true".
                bool isAlignCenter = (StringFromArgument(arguments, "isAlignCenter", "false") == "true") ? true : false;
                bool isUseMessageAlignVer200 = (StringFromArgument(arguments, "isUseMessageAlignVer200", "false") == "true") ? true : false;
                if( isAlignCenter )
                {
                    if( isUseMessageAlignVer200 == false )
                    {
                        // AlignCenterの際に、はみ出てしまう問題の修正
                        // 改行が発生していないかだけで判定する
                        if( message.Contains("\n") == false )
                        {
                            // 一時的に表示位置を調整
                            this._messageWindowView.lb.text = message;
                            this._messageWindowView.lbYesNo.text = message;

                            // SetMessageAlignByOne measures the printed width of the temporary
                            // text and shifts each label left by half of it; both labels are then
                            // blanked so the typing animation starts empty. Messages containing a
                            // newline skip this step.
                            SetMessageAlignByOne();

                            // 表示をクリア
                            this._messageWindowView.lb.text = string.Empty;
                            this._messageWindowView.lbYesNo.text = string.Empty;
                        }
                    }
                    else
                    {
                        // With the newer alignment option the view handles centring itself through
                        // its isAlignCenter flag.
                        this._messageWindowView.isAlignCenter = true;
                    }
                 }

                this._messageWindowView.targetActorName = StringFromArgument(arguments, "actorName", string.Empty);
                this._messageWindowView.isSkipLuaCommand = isSkipLuaCommand;
                // The actor name and skip flag are set before the text, so the view already has
                // them when it starts showing the message.
                this._messageWindowView.UpdateText(message, isAnimate);

                this._messageWindowView.typoEffect.SetPivotLeft();
				       
                // ウィンドウ位置を更新
                updateMessagePosition(pannel);
		        }

			// For languages other than "JP", automatic text in a dungeon or in the "GameState"
			// sub-state gets a correction value of 2 on the typing effect.
			if (LangInfo.Lang != "JP") {
                        if ( isDungeon || App.GetInstance().GetCurrentSubState().name == "GameState") {
					if (null != this._messageWindowView.typoEffect) {
						if (isAuto) {
							this._messageWindowView.typoEffect.otherLangCorrectionValue = 2;
						}
					}
				}
			}

        	// Must follow every rebuild: with a top window active, the new window is parked in the
        	// "0" slots and the top window becomes current again.
        	RecoverTopWindow();
		}
		
		/**
		 * メッセージウィンドウのラベルを取得
		 */
		public MessageWindowView GetMessageWindowView(){
			// May return a monster or guide view, since those are stored here too; null when no
			// window exists.
			return this._messageWindowView;
		}

        /*
         * メッセージウィンドウのポジションをセンターに設定
         */
        public void SetPivotCenter() {
            if(_messageWindowView != null && _messageWindowView.typoEffect != null)
            {
                this._messageWindowView.typoEffect.SetPivotCenter();
            }
        }

        /*
         * メッセージウィンドウのメッセージを即時表示
         */
        public void ShowImmediateText(){
			if(this._messageWindowView != null)
			{
                this._messageWindowView.typoEffect.ShowImmediateText();
            }
		}

		public bool IsAnimateText()
		{
			if(this._messageWindowView != null)
			{
				// Defers to the typing effect; without a window it reports no animation.
				return this._messageWindowView.typoEffect.IsAnimate();
			}
			return false;
		}

				//メッセージ送り速度の変更
		public void SetMessageSpeed(float speed)
		{
			if(this._messageWindowView != null)
			{
				// Multiplies the speed by 60 and truncates to int: 1.0 gives 60, 0.5 gives 30, and
				// 0.51 also gives 30.
				this._messageWindowView.typoEffect.SetMessageSpeed((int)((speed / 1f) * 60));
			}
		}

        /*
         * 背景を非表示
         */
        public void HideMessageWindowBg(){
            if (null != this._messageWindowView) {
                this._messageWindowView.HideWindowBg();
            }
        }

        /*
         * メッセージウィンドウのラベルを更新
         */
        public void UpdateMessageWindowLabel(){
            if (null != this._messageWindowView) {
                // A maxLineCount of 0 means no line limit on an NGUI label, and the height is
                // raised to 500 to make room for the extra lines.
                this._messageWindowView.lb.maxLineCount = 0;
                this._messageWindowView.lb.height = 500;
            }
        }

        /*
         * メッセージウィンドウのアラインメントをセンターに設定
         */
        public void SetMessageAlignByOne(){
            if ( this._messageWindowView != null ) {
                // 中心から半分ずらす
                float offset = this._messageWindowView.lb.printedSize.x / 2;
                Vector3 oldPos = this._messageWindowView.lb.gameObject.transform.localPosition;
                this._messageWindowView.lb.gameObject.transform.localPosition = new Vector3(-offset, oldPos.y, oldPos.z);

                // 対応
                offset = this._messageWindowView.lbYesNo.printedSize.x / 2;
                oldPos = this._messageWindowView.lbYesNo.gameObject.transform.localPosition;
                this._messageWindowView.lbYesNo.gameObject.transform.localPosition = new Vector3(-offset, oldPos.y, oldPos.z);
            }
        }

		/*
		 * メッセージウィンドウの縦のピボット位置を変更
		 */
		public void SetMessageWindowVerticalPivot(string pivot)
		{
			// Pivot strings other than "top", "center" and "bottom" leave the pivot unchanged.
			if ( this._messageWindowView != null ) {
				// ピボット位置
				switch (pivot) {
				case "top": 	this._messageWindowView.lb.pivot = UILabel.Pivot.Top;		break;
				case "center": 	this._messageWindowView.lb.pivot = UILabel.Pivot.Center;	break;
				case "bottom": 	this._messageWindowView.lb.pivot = UILabel.Pivot.Bottom;	break;
				}
			}
		}

		/**
		 * 選択吹き出し表示
		 */
		public void ShowSelectWindowWithText(GameObject pannel, Dictionary<string, string> arguments, System.Action didYesDelegate = null, System.Action didNoDelegate = null, bool isDungeon = false, bool enabledDeviceBackKey = false, bool isSkipLuaCommand = false) {
			// Same rebuild order as ShowMessageWindowWithText: escape the top window, stop the
			// delay, destroy, instantiate, configure, set text, position, recover.
			this.EscapeTopWindow();
						
			if (null != this._messageWindow) {
				if(DialogController.GetInstance().GetDelayAction() != null)
				{
					DialogController.GetInstance().GetDelayAction().Stop();
				}
				UnityEngine.Object.Destroy(this._messageWindow);
				this._messageWindow = null;
			}
			
			string mwpref = isDungeon ? messageWindowPrefNameForDungeon : messageWindowPrefName;
				
				UnityEngine.Object prefMessageWindow = FileUtility.LoadResource(mwpref);
				
			// A null panel falls back to messagePannelPref; the plain text window has no such
			// fallback.
			if (null == pannel) {
				pannel = messagePannelPref;
			}
				
      this._messageWindow = NGUITools.AddChild(pannel, prefMessageWindow as GameObject);
      this._messageWindowView = this._messageWindow.GetComponent<MessageWindowView>();
			this._messageWindowView.winPosition = StringFromArgument(arguments, "position", "bottom");
			this._messageWindowView.additionalY = IntFromArgument(arguments, "y", 0);
			this._messageWindowView.dialogUI = this;
			
			// The yes/no handlers are held by the view, not by this controller, so DestroyWindow
			// does not clear them.
			this._messageWindowView.didPressYesDelegate = didYesDelegate;
			this._messageWindowView.didPressNoDelegate = didNoDelegate;
			this._messageWindowView.enabledDeviceBackKey = enabledDeviceBackKey;
            this._messageWindowView.isSkipLuaCommand = isSkipLuaCommand;

			ClearMessageText();
			
			string message = TextFormatter.Format(StringFromArgument(arguments, "message", string.Empty), new object[] { TextReplacements.GetDictionary() });
			bool isAnimate = (StringFromArgument(arguments, "isAnimate", "true") == "true") ? true : false;
			this._isAnimateTextMode = isAnimate;
			this._messageWindowView.UpdateSelectWindowText(message, isAnimate);
			
			this.updateMessagePosition(pannel);
			
			RecoverTopWindow();
			
		}

		public void AddTypoCallbackForKutipakuEffect(System.Action callback = null)
		{
			// Replaces any earlier completion callback on the typing effect; when the text
			// finishes typing, the voice effect is ended first and then the optional callback
			// runs. A window must already exist.
			this._messageWindowView.typoEffect.completeTextMessCallback = () => {
				CSharpEvent.FinishVoiceEffect();
				if(callback != null)
				{
					callback();
				}
			};
		}

		/**
		 * アイテム選択吹き出し表示
		 */
		public void ShowItemSelectWindowWithText(GameObject pannel, GameObject item, int count, string buttonText, Dictionary<string, string> arguments, System.Action didYesDelegate = null, System.Action didNoDelegate = null, bool isDungeon = true) {
			this.EscapeTopWindow();
			
			if (null != this._messageWindow) {
				if(DialogController.GetInstance().GetDelayAction() != null)
				{
					DialogController.GetInstance().GetDelayAction().Stop();
				}
				UnityEngine.Object.Destroy(this._messageWindow);
				this._messageWindow = null;
			}
			
			string mwpref = isDungeon ? messageWindowPrefNameForDungeon : messageWindowPrefName;
				
				UnityEngine.Object prefMessageWindow = FileUtility.LoadResource(mwpref);
				
			if (null == pannel) {
				pannel = messagePannelPref;
			}
				
			this._messageWindow = NGUITools.AddChild(pannel, prefMessageWindow as GameObject);
			this._messageWindowView = this._messageWindow.GetComponent<MessageWindowView>();
			this._messageWindowView.winPosition = StringFromArgument(arguments, "position", "bottom");
			this._messageWindowView.additionalY = IntFromArgument(arguments, "y", 0);
			this._messageWindowView.dialogUI = this;
			
			this._messageWindowView.didPressYesDelegate = didYesDelegate;
			this._messageWindowView.didPressNoDelegate = didNoDelegate;
			
			this.ClearMessageText();
			
			// Item windows read "name" and "desc" instead of "message" and leave the animate-text
			// mode unchanged.
			string name = TextFormatter.Format(StringFromArgument(arguments, "name", string.Empty), new object[] { TextReplacements.GetDictionary() });
			string desc = TextFormatter.Format(StringFromArgument(arguments, "desc", string.Empty), new object[] { TextReplacements.GetDictionary() });
			this._messageWindowView.UpdateItemSelectWindowText(item, name, desc, count, buttonText);
			
			this.updateMessagePosition(pannel);
			
			RecoverTopWindow();
		}
		
		/**
		 * マルチ選択吹き出し表示
		 */
		public void ShowMultiSelectWindowWithText(GameObject pannel, Dictionary<string, string> arguments, List<string> slist, System.Action<int> didSelectDelegate = null, bool isDungeon = false, float posY1 = 0.0f, float posY2 = 0.0f, bool hasSelectSound = true, int deviceBackKeyIndex = -1, int maxButtonWidth = 0) {
			this.EscapeTopWindow();
						
			if (null != this._messageWindow) {
				if(DialogController.GetInstance().GetDelayAction() != null)
				{
					DialogController.GetInstance().GetDelayAction().Stop();
				}
				UnityEngine.Object.Destroy(this._messageWindow);
				this._messageWindow = null;
			}
			
			string mwpref = isDungeon ? messageWindowPrefNameForDungeon : messageWindowPrefName;
							
				UnityEngine.Object prefMessageWindow = FileUtility.LoadResource(mwpref);
				
			if (null == pannel) {
					pannel = this.messagePannelPref;
			}
				
			
      this._messageWindow = NGUITools.AddChild(pannel, prefMessageWindow as GameObject);
      this._messageWindowView = this._messageWindow.GetComponent<MessageWindowView>();
			this._messageWindowView.dialogUI = this;

			// The multi-select window is not placed by updateMessagePosition; its buttons are laid
			// out from posY1, posY2 and maxButtonWidth in UpdateMultiSelectView.
			this._messageWindowView.didPressSelectDelegate = didSelectDelegate;
			this._messageWindowView.deviceBackKeyIndex = deviceBackKeyIndex;
			this._messageWindowView.hasSelectSound = hasSelectSound;
		
			this.ClearMessageText();
			
			string message = TextFormatter.Format(StringFromArgument(arguments, "message", string.Empty), new object[] { TextReplacements.GetDictionary() });
			bool isAnimate = (StringFromArgument(arguments, "isAnimate", "true") == "true") ? true : false;
			bool isMultiple = (StringFromArgument(arguments, "isMultiple", "true") == "true") ? true : false;
			this._isAnimateTextMode = isAnimate;
			this._messageWindowView.UpdateMultiSelectWindowText(message, isAnimate);
			
			this._messageWindowView.UpdateMultiSelectView(slist, posY1, posY2, isMultiple, maxButtonWidth);
			// Sets the flag that DestroyWindow clears.
			this._isMultiWindowShowing = true;

			RecoverTopWindow();
		}
		
		public bool isMultiWindowShowing()
		{
			return _isMultiWindowShowing;
		}
		
		public void ShowDungeonMonsterWindowWithText(GameObject pannel, Dictionary<string, string> arguments, int currentHP, int maxHP, int attack, int defence, int speed, string type = "") {
			this.EscapeTopWindow();
			
			this.messageWindowRef = pannel;
			if (null != this._messageWindow) {
				if(DialogController.GetInstance().GetDelayAction() != null)
				{
					DialogController.GetInstance().GetDelayAction().Stop();
				}
				UnityEngine.Object.Destroy(this._messageWindow);
				this._messageWindow = null;
			}
			
				UnityEngine.Object prefMessageWindow = FileUtility.LoadResource(dungeonMonsterWindowPrefName);
				
			this._messageWindow = NGUITools.AddChild(pannel, prefMessageWindow as GameObject);
			// The monster view is stored in _messageWindowView below, so it is a
			// MessageWindowView; its stats are filled before the shared window setup.
			DungeonMonsterWindowView dungeonMonsterWindowView = this._messageWindow.GetComponent<DungeonMonsterWindowView>();
			dungeonMonsterWindowView.SetHPValue(currentHP,maxHP);
			dungeonMonsterWindowView.SetAttackValue(attack);
			dungeonMonsterWindowView.SetDefenceValue(defence);
			dungeonMonsterWindowView.SetSpeedValue(speed);
			dungeonMonsterWindowView.SetMonsterTypeValue(type);
				
			this._messageWindowView = dungeonMonsterWindowView;	
			this._messageWindowView.winPosition = StringFromArgument(arguments, "position", "bottom");
			this._messageWindowView.additionalY = IntFromArgument(arguments, "y", 0);
			this._messageWindowView.dialogUI = this;
		
			this.ClearMessageText();
			
			// 吹き出しを表示
			string message = TextFormatter.Format (StringFromArgument (arguments, "message", string.Empty), new object[] { TextReplacements.GetDictionary () });
			
			bool isAnimate = (StringFromArgument(arguments, "isAnimate", "true") == "true") ? true : false;
			
			this._isAnimateTextMode = isAnimate;
			this._messageWindowView.UpdateText(message, isAnimate);
			
			this._messageWindowView.typoEffect.SetPivotLeft();
			
			// ウィンドウ位置を更新
			this.updateMessagePosition(pannel);
			
			RecoverTopWindow();
			
		}

		public void ShowDungeonGuideWindowWithText(GameObject pannel, Dictionary<string, string> arguments, string title) {
			this.EscapeTopWindow();

			this.messageWindowRef = pannel;
			if (null != this._messageWindow) {
				if(DialogController.GetInstance().GetDelayAction() != null)
				{
					DialogController.GetInstance().GetDelayAction().Stop();
				}
				UnityEngine.Object.Destroy(this._messageWindow);
				this._messageWindow = null;
			}

				UnityEngine.Object prefMessageWindow = FileUtility.LoadResource(dungeonGuideWindowPrefName);

			this._messageWindow = NGUITools.AddChild(pannel, prefMessageWindow as GameObject);
			GuideWindowView guideWindowView = this._messageWindow.GetComponent<GuideWindowView>();
			guideWindowView.SetWindowTitle (title);
			// The guide window turns off its own tap area.
			guideWindowView.SetDisableTapArea (true);
			this._messageWindowView = guideWindowView;	
			this._messageWindowView.winPosition = StringFromArgument(arguments, "position", "bottom");
			this._messageWindowView.additionalY = IntFromArgument(arguments, "y", 0);
			this._messageWindowView.dialogUI = this;

			this.ClearMessageText();

			// 吹き出しを表示
			string message = TextFormatter.Format (StringFromArgument (arguments, "message", string.Empty), new object[] { TextReplacements.GetDictionary () });

			bool isAnimate = (StringFromArgument(arguments, "isAnimate", "true") == "true") ? true : false;

			this._isAnimateTextMode = isAnimate;
			this._messageWindowView.UpdateText(message, isAnimate);

			this._messageWindowView.typoEffect.SetPivotLeft();

			// ウィンドウ位置を更新
			this.updateMessagePosition(pannel);

			RecoverTopWindow();

		}
		/**
		 * 吹き出し閉じる
		 */
		public void HideMessageWindow(Dictionary<string, string> arguments)
		{
			// Completion is reported first and then the window is destroyed and its handler and
			// flags are reset.
			this.FinishActionIfNecessary(arguments);
			this.DestroyWindow();
		}

		public bool IsShowWindow()
		{
			// True while a window object is held, even when it has been deactivated through
			// SetWindowActive2.
			return (this._messageWindow != null);
		}
		/*
		 * ウィンドウ破棄
		 */
		public void DestroyWindow(){
			this.ClearMessageText();
			
			if (null != this._messageWindow) {
				UnityEngine.Object.Destroy(this._messageWindow);
			}
			this._messageWindow = null;
			
			// Clearing the handler, the multi-select flag and the back-key flag means each new
			// window has to set them again.
			this.didPressMessageWindowDelegate = null;
			
			this._isMultiWindowShowing = false;
			
			this._enabledDeviceBackKey = false;
		}

        /*
         * ウィンドウ活性/非活性
         */
        public void SetWindowActive(bool flg) {
            if (flg) {
                // 活性化
                messageWindowRef.transform.localPosition = new Vector3(0.0f, 0.0f, messageWindowRef.transform.localPosition.z);
            } else {
                // 非活性化
                messageWindowRef.transform.localPosition = new Vector3(0.0f, 0.0f, messageWindowRef.transform.localPosition.z);
            }
        }
		
		/// <summary>
		/// Toggles the window object itself, unlike SetWindowActive, which moves the panel; without
		/// a window nothing happens.
		/// </summary>
		public void SetWindowActive2(bool flg) {
						
			if (flg) {
				if (_messageWindow != null) {
					_messageWindow.SetActive(true);
				}
			}
			else
			{
				if (_messageWindow != null) {
					_messageWindow.SetActive(false);
				}
			}
		}
		
        public void ShowMessage(Dictionary<string, string> arguments)
        {

                // 既存の表示をクリア
                ClearMessageText();
			
                // 吹き出しを表示
                string message = TextFormatter.Format (StringFromArgument (arguments, "message", string.Empty), new object[] { TextReplacements.GetDictionary () });
                // Needs an existing window, typically created by ShowMessageWindow; here the text
                // always animates, whatever isAnimate said.
                this._messageWindowView.UpdateText(message, true);
			
                this._messageWindowView.typoEffect.SetPivotLeft();
			
                // ウィンドウ位置を更新
                updateMessagePosition(messagePannelPref);
        }

		/**
		 * ウィンドウ位置を更新
		 */
		private void updateMessagePosition (GameObject pannel) {
			// Starts from the current position, so x and z are kept for the "center" and numeric
			// modes, while "bottom" and "top" replace it with a point from GameUIUtility.
			Vector3 pos = this._messageWindow.transform.localPosition;
			
	  		// Half of half the extra height beyond 640, scaled by the panel. For example a height
	  		// of 1136 gives 124 before scaling. It applies only to RATIO_16_9 screens that are
	  		// not RATIO_3_2, and is 0 otherwise.
	  		float y = (Screen.height - 640f) / 2f / 2f;
	    		y /= pannel.transform.localScale.y;
		
	    		if(ScreenUtility.OriginalAspectRatio != ScreenUtility.AspectRatio.RATIO_16_9)
	     		{
	     			y = 0;
	     		}
	   			if(ScreenUtility.OriginalAspectRatio == ScreenUtility.AspectRatio.RATIO_3_2)
	   			{
	   				y = 0;
	   			}
	        
	        // For "bottom" the window's centre sits half its height above the bottom point, minus
	        // the extra offset, plus half of y. With panel scale 1, bottom point -568, window
	        // height 200, additionalY 0 and y 124: -568 + 100 - 0 + 62 = -406.
	        if (this._messageWindowView.winPosition == "bottom") {
	            pos = GameUIUtility.BottomPointInUI();
	            	pos.y = (pos.y / pannel.transform.localScale.y) + (this._messageWindowView.GetWinHeight()/2) - (float)this._messageWindowView.additionalY / pannel.transform.localScale.y + (y/2);
	        } else if (this._messageWindowView.winPosition == "top") {
	            pos = GameUIUtility.TopPointInUI();
	            	// "top" mirrors the bottom rule downward from the top point.
	            	pos.y = (pos.y / pannel.transform.localScale.y) - (this._messageWindowView.GetWinHeight()/2) - (float)this._messageWindowView.additionalY / pannel.transform.localScale.y - (y/2);
	        } else if (this._messageWindowView.winPosition == "center") {
	            // "center" uses only the extra offset divided by the panel scale and ignores the
	            // window height.
	            pos.y = (float)this._messageWindowView.additionalY / pannel.transform.localScale.y;
	        } else {
	            // Any other position string is taken as an absolute local y, such as "120"; text
	            // that is not a number makes float.Parse throw.
	            pos.y = float.Parse(this._messageWindowView.winPosition);
	        }
			this._messageWindow.transform.localPosition = pos;
		}
		
		/**
		 * 吹き出し文を消す
		 */
		public void ClearMessage(Dictionary<string, string> arguments)
		{
			this.ClearMessageText();
			this.FinishActionIfNecessary(arguments);
		}
		
		/**
		 * 吹き出し表示とキャラアニメーションを行う
		 */
		public void ShowMessageWithCharaAnimation(Dictionary<string, string> arguments)
		{
			// Needs an existing window and menu player; neither ShowMessage nor AlrelinDirection
			// checks for them.
			this.ShowMessage(arguments);
			this.AlrelinDirection(arguments);
			
            string action = StringFromArgument (arguments, "action", string.Empty);
            if (action != string.Empty) {
                // Looked up by name alone and invoked with no arguments, so the named method must
                // be public and parameterless; an overloaded name makes GetMethod throw
                // AmbiguousMatchException.
                MethodInfo methodInfo = typeof(DialogUIController).GetMethod (action);
                if (null != methodInfo) {
                    methodInfo.Invoke (this, null);
                }
            }
		}
		
		/**
		 * ゆめえの表示
		 */
		public void ShowAlrelin(Dictionary<string, string> arguments)
		{
				UnityEngine.Object prefPlayer = FileUtility.LoadResource(playerPrefName);
			// The player is instantiated under playerPannelPref and its view is kept for the
			// animation, scale and move commands.
			this._player = NGUITools.AddChild(this.playerPannelPref, prefPlayer as GameObject);
			this._playerView = this._player.GetComponent<AlrelinView>();
			
			Vector3 pos = this._player.transform.localPosition;
			
			int x = IntFromArgument(arguments, "x", 0);
			int y = IntFromArgument(arguments, "y", 0);
			// Both coordinates are divided by the panel's y scale; x 100 on a panel scaled 0.5
			// becomes 200.
			pos.x = x / this.playerPannelPref.transform.localScale.y;
			pos.y = y / this.playerPannelPref.transform.localScale.y;
			
			string mode = string.Empty;

			
			// During a big reward the player is shrunk to 0.6, plays "kiss", keeps its prefab
			// position and reports no finish; otherwise it is placed, plays "walk3" by default and
			// finishes at once.
			if(this._bigreward != null){

				Dictionary<string, string> dict0 = new Dictionary<string, string>() {
						{"scaleX", "0.6"},
						{"scaleY", "0.6"}
				};
				
				this.AlrelinScale(dict0);
				mode = "kiss";				
			}
			else {
				mode = this.StringFromArgument(arguments, "mode", "walk3");
				this._player.transform.localPosition = pos;
				this.FinishActionIfNecessary(arguments);	
			}
			
			int repeat = IntFromArgument(arguments, "repeat", 0);
			// repeat defaults to 0 and is passed straight to the view.
			this._playerView.changeAnimation(mode, (int)repeat);
			
		}
		
		/**
		 * ゆめえの消去
		 */
		public void HideAlrelin(Dictionary<string, string> arguments)
		{
			//ビッグリワードの際にはキャラは削除しない
			if( this._bigreward != null  )
			{
				return;
			}
			
			UnityEngine.Object.Destroy(this._player);
			this._player = null;
			
			this.FinishActionIfNecessary(arguments);
		}
		
		/**
		 * ゆめえのスケール
		 */
		public void AlrelinScale(Dictionary<string, string> arguments)
		{
			// Does nothing until ShowAlrelin has created the player view.
			if (null != this._playerView) {
				float scaleX = FloatFromArgument(arguments, "scaleX", 1f);
				float scaleY = FloatFromArgument(arguments, "scaleY", 1f);
				
				this._player.transform.localScale = new Vector3(scaleX,scaleY, 1);
			}	
		}
		
		
		/**
		 * ゆめえのスケール
		 */
		public void AlrelinScaleTo(Dictionary<string, string> arguments)
		{
			if (null != this._playerView) {
				float scaleX = FloatFromArgument(arguments, "scaleX", 1f);
				float scaleY = FloatFromArgument(arguments, "scaleY", 1f);
				// speed defaults to 0 when not given.
				float speed = FloatFromArgument(arguments, "speed", 0f);
				
					// The scale callback is empty, so the tween never reports completion; the
					// command finishes only when immediate is "1".
					Action<string> del = (string message) =>{
					};
				this._playerView.ScaleTo(new Vector2(scaleX,scaleY), speed, del);
				
				string immediate = StringFromArgument (arguments, "immediate", string.Empty);
				// Compared as a string, so only exactly "1" counts here, while
				// FinishActionIfNecessary parses the same key as an integer.
				if (immediate == "1") {
					this.FinishActionIfNecessary(arguments);
				}
			}
		}
		
		/**
		 * ゆめえの移動
		 */
		public void AlrelinMove(Dictionary<string, string> arguments)
		{
			if(null != this._playerView) {
			
				//移動先座標
				int intX = IntFromArgument(arguments, "x", 0);
				int intY = IntFromArgument(arguments, "y", 0);
				//移動するスピード
				float speed = FloatFromArgument (arguments, "speed", 0f);
				
				//移動後にプレイするアニメーション
				string mode = StringFromArgument (arguments, "completeAnimationMode", string.Empty);
				//リピート回数
				int repeat = IntFromArgument (arguments, "repeat", 0);
				
				// Same conversion as ShowAlrelin: each coordinate divided by the panel's y scale.
				float x = (float)intX / this.playerPannelPref.transform.localScale.y;
				float y = (float)intY / this.playerPannelPref.transform.localScale.y;
				
				//デリゲート(移動終了時に呼ばれる)
				System.Action<string> del = (string message) =>{
					if( mode != string.Empty) {
						this._playerView.changeAnimation(mode, repeat);
					}
				};
				
				//移動
				this._playerView.MoveTo(new Vector2(x,y), speed, 
					del
				);
				
				string immediate = StringFromArgument (arguments, "immediate", string.Empty);
				if (immediate == "1") {
					this.FinishActionIfNecessary(arguments);
				}
			}
		}

		/**
		 * ゆめえのアニメーション
		 */
		public void AlrelinDirection(Dictionary<string, string> arguments)
		{
			string mode = StringFromArgument (arguments, "mode", string.Empty);
			int repeat = IntFromArgument (arguments, "repeat", 0);
			// An empty mode leaves the current animation running.
			if((mode !=  string.Empty )&& (mode != null) ) {
				this._playerView.changeAnimation(mode, repeat);
			}
			string immediate = StringFromArgument (arguments, "immediate", string.Empty);
			if (immediate == "1") {
				this.FinishActionIfNecessary (arguments);
			}
		}
		
		/**
		 * ゆめえのステータスアニメーション
		 */
		public void AlrelinStatusWithAnimation(Dictionary<string, string> arguments)
		{
			//ここでは使われていない
		}
		
		/**
		 * ゆめえアニメーションの変化
		 */
		public void AlrelinChangeAnimation(string mode)
		{
			// Uses the touch animation path with a repeat of 1.
			this._playerView.TouchUpdateAnimation(mode, 1);
		}
		
		/**
		 * リザルト画面経験値ゲージを更新
		 */
		public void UpdateExpView()
		{
			// These three status updates go straight to the room controller's status view.
			RoomViewController.GetInstance().statusView.updateExpView();
		}
		
		/**
		 * リザルト画面レベルを更新
		 */
		public void UpdateLevelView()
		{
			RoomViewController.GetInstance().statusView.updateLevelView();
		}
		
		/**
		 * リザルト画面AP回復ゲージを更新
		 */
		public void UpdateApView()
		{
			RoomViewController.GetInstance().statusView.updateApView();
		}
		
		/**
		 * ビッグリワード表示
		 */
		public void AddRewardView(List<RewardContentsInfo> rewardContentsInfoList, bool isMiddle, int startGameGp)
		{
			// The current dungeon's master data supplies the background, the demo name and the
			// event flag used below.
			string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
			DungeonsMasterData dungeonsMasterData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID);
			
			//透明なプレーンを表示して、完了時に破棄
			if (null == this._bg) {
					// The backdrop plane is created only if none exists and is reused otherwise;
					// it starts hidden and HideBigRewardTitleWithItems shows it.
					UnityEngine.Object prefBg = FileUtility.LoadResource(bgPrefName);
				this._bg = NGUITools.AddChild(RoomViewController.GetInstance().roomBgPannelPref, prefBg as GameObject);
    		// Enlarged tenfold in x and y, with z scale 0.
    		this._bg.transform.localScale = new Vector3(10,10,0);
    	}
			this._bg.SetActive(false);
			
			//ビッグリワードを表示して、完了時に破棄
				UnityEngine.Object prefBigreward = FileUtility.LoadResource(bigrewardPrefName);
			
			// The panel field is overwritten with the room menu panel, so later fades and demo
			// texts use that panel.
			bigrewardPannelPref = RoomViewController.GetInstance().roomMenuPannelPref;
			this._bigreward = NGUITools.AddChild(this.bigrewardPannelPref, prefBigreward as GameObject);
			
			// The draw manager is always added, while a mesh filter and renderer are added
			// together only when the prefab has no renderer.
			this._bigreward.AddComponent<Script_SpriteStudio_DrawManagerView>();
			if(this._bigreward.GetComponent<MeshRenderer>() == null)
			{
				this._bigreward.AddComponent<MeshFilter>();
				this._bigreward.AddComponent<MeshRenderer>();
			}
			
			this._bigRewardView = this._bigreward.GetComponent<BigRewardView>();
			this._bigRewardView.dialogUI = this;
			
			this._bigRewardView.Initialize(rewardContentsInfoList,isMiddle, startGameGp);
	
				// Loading takes a reference under the key "DialogUIController_" plus the path; the
				// path is recorded so HideBigRewardDemo or OnDestroy can release it, and each call
				// records one more entry.
				GameObject bigrewardDemoPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(this.bigrewardDemoPrefName ,"DialogUIController_"+ bigrewardDemoPrefName);
				_referenceSSObjectPathList.Add(this.bigrewardDemoPrefName);
				
			this._bigrewardDemo = NGUITools.AddChild(this._bigreward,bigrewardDemoPref);
			this._bigrewardDemo.transform.localScale = new Vector3(this._bigrewardDemoScale, this._bigrewardDemoScale,1);
			this._bigrewardDemo.AddComponent<BigRewardDemoView>();
			
			Script_SpriteStudio_PartsRoot bigrewardDemoRoot = this._bigrewardDemo.GetComponent<Script_SpriteStudio_PartsRoot>();
			// The demo animation is set to play once.
			bigrewardDemoRoot.PlayTimes = 1;
			
			string weapon = SaveDataManager.GetInstance().PlayerParams.weapon;
			string shield = SaveDataManager.GetInstance().PlayerParams.shield;
			string armor = SaveDataManager.GetInstance().PlayerParams.armor;
			string helmet = SaveDataManager.GetInstance().PlayerParams.helmet;
			string dungeonbg = dungeonsMasterData.dungeonBg;
			// A reserved background name saved for the reward overrides the dungeon's own
			// background.
			if(!string.IsNullOrEmpty(SaveDataManager.GetInstance().PlayerParams.reservedBgNameForReward))
			{
				dungeonbg = SaveDataManager.GetInstance().PlayerParams.reservedBgNameForReward;
			}
			string bigrewardDemoName = dungeonsMasterData.bigRewardDemo;
			
			// Two-handed weapons use the "BigWepon" part and hide "Wepon" and "sheeld"; one-handed
			// weapons hide "BigWepon".
			bool isTwoHanded = EquipmentsMasterManager.GetInstance().GetMasterData(weapon).isTwoHanded;
			
			this.ChangePlayerEquipment(bigrewardDemoRoot, weapon, shield, armor, helmet,dungeonbg);
			
			//bigrewardDemo_Photoshoot プレハブのプレイヤーを取得し各パーツを装備付け替え
			foreach (Transform bigrewardDemoChild in this._bigrewardDemo.transform) {
				
				// Only direct children of the demo are checked. Event dungeons keep the Challenge
				// parts and hide ExitPlate; other dungeons do the reverse.
				GameObject obj = bigrewardDemoChild.gameObject;
									
				if( obj.name == "PlayerNull" ){
				//主人公の場合
				this._bigrewardDemoAlrelin = obj;
					foreach (Transform objChild in obj.transform) {
						GameObject alrelinParts = objChild.gameObject;
						if(isTwoHanded == false && alrelinParts.name == "BigWepon")
						{
							alrelinParts.SetActive(false);
						}
						if(isTwoHanded == true )
						{
							if( alrelinParts.name == "Wepon" || alrelinParts.name == "sheeld")
							{
								alrelinParts.SetActive(false);
							}
						}
					}
				}
				//チャレンジアイテム
				if(obj.name == "Challenge" && dungeonsMasterData.isEvent == false)
				{
					obj.SetActive(false);
				}
				if(obj.name == "Challenge2" && dungeonsMasterData.isEvent == false)
				{
					obj.SetActive(false);
				}
				if(obj.name == "ChallengeBg" && dungeonsMasterData.isEvent == false)
				{
					obj.SetActive(false);
				}
				if(obj.name == "ExitPlate" && dungeonsMasterData.isEvent == true)
				{
					obj.SetActive(false);
				}					
			}
			// The dungeon's demo replaces the name only while it is still the default "Kiss", so a
			// name set through ChangeBigrewardDemoAnim wins.
			if(this._bigrewardDemoName == BigRewardView.eAnim.Kiss.ToString() && bigrewardDemoName !=  string.Empty && bigrewardDemoName != null)
			{
				this._bigrewardDemoName = bigrewardDemoName;
			}
			// The animation index is chosen for the current language; it starts and is paused
			// right away, so its first frame shows until AddBigRewardDemo unpauses it.
			int index = bigrewardDemoRoot.AnimationGetLocalizedIndexNo(_bigrewardDemoName, LangInfo.Lang);
			bigrewardDemoRoot.AnimationPlay(index, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, System.Int32.MinValue, string.Empty, System.Int32.MaxValue);
			bigrewardDemoRoot.AnimationPause(true);
		}
		
		public void ShowDebugDemo()
		{
			// Adds another demo under the existing big reward without the reward view setup,
			// background or part toggling; each call takes one more asset reference.
			GameObject bigrewardDemoPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(this.bigrewardDemoPrefName ,"DialogUIController_"+ bigrewardDemoPrefName);
			_referenceSSObjectPathList.Add(this.bigrewardDemoPrefName);
			
			this._bigrewardDemo = NGUITools.AddChild(this._bigreward,bigrewardDemoPref);
			this._bigrewardDemo.transform.localScale = new Vector3(this._bigrewardDemoScale, this._bigrewardDemoScale,1);
			this._bigrewardDemo.AddComponent<BigRewardDemoView>();
			
			Script_SpriteStudio_PartsRoot bigrewardDemoRoot = this._bigrewardDemo.GetComponent<Script_SpriteStudio_PartsRoot>();
			
			string weapon = SaveDataManager.GetInstance().PlayerParams.weapon;
			string shield = SaveDataManager.GetInstance().PlayerParams.shield;
			string armor = SaveDataManager.GetInstance().PlayerParams.armor;
			string helmet = SaveDataManager.GetInstance().PlayerParams.helmet;
			
			this.ChangePlayerEquipment(bigrewardDemoRoot, weapon, shield, armor, helmet);
			
		}
		
		/// <summary>
		/// Each material is matched by its name text in a fixed order (Armor, Helmet, Shield,
		/// Wepon, then the three background slots), and the first match wins. The matched material
		/// is copied, given the loaded texture and put back into the table, so the source material
		/// is left as it was; slots whose texture fails to load keep their material.
		/// </summary>
		public void ChangePlayerEquipment(Script_SpriteStudio_PartsRoot ssPartsRoot, string weapon, string shield, string armor, string helmet, string dungeonbg = "")
		{
			//プレーヤー装備変更
				for( int index = 0; index < ssPartsRoot.TableMaterial.Length; index++ ) {
					string objname = ssPartsRoot.TableMaterial[index].ToString();
	
					Texture2D loadTexture = null;
					string strPath = string.Empty;
					if(objname.Contains("Armor")) {
						EquipmentsMasterData data1 = EquipmentsMasterManager.GetInstance().GetMasterData(armor);
					strPath = "SpriteStudioFiles/Texture/Armors/" + data1.texture;
					loadTexture = DRAssetBundleManager.GetInstance().LoadTexture2DAsArmor(strPath);
					}
					else if( objname.Contains("Helmet") ) {
						EquipmentsMasterData data2 = EquipmentsMasterManager.GetInstance().GetMasterData(helmet);
						strPath = "SpriteStudioFiles/Texture/Helmets/" + data2.texture;
					loadTexture = DRAssetBundleManager.GetInstance().LoadTexture2DAsHelmet(strPath);
					}
					else if( objname.Contains("Shield") ) {
						// For this one combination of armor, helmet and shield IDs, the shield
						// slot shows the weapon texture at the path given here instead of the
						// shield's own texture.
						if(armor == "Armor_Bontage" && helmet == "Helmet_Bontage" && shield == "Shield_999")
						{
							strPath = "SpriteStudioFiles/Texture/Weapons/Wepon_naked";
							loadTexture = DRAssetBundleManager.GetInstance().LoadTexture2DAsWeapon(strPath);
						}
						else
						{
							EquipmentsMasterData data3 = EquipmentsMasterManager.GetInstance().GetMasterData(shield);
							strPath = "SpriteStudioFiles/Texture/Shields/" + data3.texture;
							loadTexture = DRAssetBundleManager.GetInstance().LoadTexture2DAsShield(strPath);
						}
					}
					else if( objname.Contains("Wepon") ) {
						EquipmentsMasterData data4 = EquipmentsMasterManager.GetInstance().GetMasterData(weapon);
						strPath = "SpriteStudioFiles/Texture/Weapons/" + data4.texture;
					loadTexture = DRAssetBundleManager.GetInstance().LoadTexture2DAsWeapon(strPath);
					}
					else if( objname.Contains("DungeonDetailsBg00_00") ) {
						string resourcePath;
						// Without a background name the default sheet is used; otherwise the name
						// plus "_00", so "Bg12" loads "SpriteStudioFiles/Texture/Bg12_00". The
						// "_01" and "_02" slots follow the same rule.
						if(string.IsNullOrEmpty(dungeonbg))
						{	
							resourcePath = "SpriteStudioFiles/Texture/DungeonDetailsBg00_00";
						}
						else
						{
							resourcePath = "SpriteStudioFiles/Texture/" + dungeonbg + "_00";
						}
						loadTexture = DRAssetBundleManager.GetInstance().LoadLocalizedTexture2DAsDungeonDetailsBg(resourcePath);
					}
					else if( objname.Contains("DungeonDetailsBg00_01") ) {
						string resourcePath;
						if(string.IsNullOrEmpty(dungeonbg))
						{	
							resourcePath = "SpriteStudioFiles/Texture/DungeonDetailsBg00_01";
						}
						else
						{
							resourcePath = "SpriteStudioFiles/Texture/" + dungeonbg + "_01";
						}
						loadTexture = DRAssetBundleManager.GetInstance().LoadLocalizedTexture2DAsDungeonDetailsBg(resourcePath);
					}
					else if( objname.Contains("DungeonDetailsBg00_02") ) {
						string resourcePath;
						if(string.IsNullOrEmpty(dungeonbg))
						{	
							resourcePath = "SpriteStudioFiles/Texture/DungeonDetailsBg00_02";
						}
						else
						{
							resourcePath = "SpriteStudioFiles/Texture/" + dungeonbg + "_02";
						}
						loadTexture = DRAssetBundleManager.GetInstance().LoadLocalizedTexture2DAsDungeonDetailsBg(resourcePath);
					}

					if( null != loadTexture ) {
						Texture mainTexture = loadTexture as Texture;
						Material material = new Material(ssPartsRoot.TableMaterial[index]);
						material.mainTexture = mainTexture;
						ssPartsRoot.TableMaterial[index] = material;
				}
			}
		
		}
		
		
		/*
			ビッグリワードタイトル表示
		*/
		public void ShowBigRewardTitleWithItems()
		{
			if(null != this._bigRewardView) {
				// Showing the title hides the backdrop; HideBigRewardTitleWithItems does the
				// opposite.
				this._bg.SetActive(false);
				this._bigRewardView.rewardWindow.SetActive(true);
				
				// The Naked demo hides the title.
				if(this._bigrewardDemoName == BigRewardView.eAnim.Naked.ToString() )
				{
					this._bigRewardView.rewardTitle.SetActive(false);
				}
				else
				{
					this._bigRewardView.rewardTitle.SetActive(true);
				}
				
				this._bigRewardView.ShowGoldStatusView();

				// The popup sound plays 0.3 s after the window appears.
				QUABERENActionDelay.Action(0.3f).Play(() =>{
				DRAudioManager.GetInstance().PlaySE("result_popup_window", null);
				});
			}
		}
	
		//アイテム表示アニメ
		public void PlayRewardViewAnimation()
		{
			// Requires the reward view from AddRewardView.
			this._bigRewardView.PlayViewAnimation();
		}
		
		public void HideBigRewardTitleWithItems()
		{
			if(null != this._bigRewardView) {
				this._bg.SetActive(true);
				this._bigRewardView.rewardWindow.SetActive(false);
				this._bigRewardView.rewardTitle.SetActive(false);
				this._bigRewardView.HideGoldStatusView();
			}
		}
        /*
         * ビッグリワードのデモアニメーション
         */
		public void ChangeBigrewardDemoAnim(string name = "Kiss")
		{
			// Takes effect on the next AddRewardView or AddBigRewardDemo; the play-end callback
			// restores "Kiss".
			this._bigrewardDemoName = name;
		}
        public void AddBigRewardDemo(Action completeAnimationCallback)
		{		
	        this.HideBigRewardScore();
			
			Script_SpriteStudio_PartsRoot bigrewardDemoRoot = this._bigrewardDemo.GetComponent<Script_SpriteStudio_PartsRoot>();
			
				// Registered before unpausing, so the end of the single play destroys the demo
				// through CallbackBigrewardDemoPlayEnd.
				bigrewardDemoRoot.FunctionPlayEnd = CallbackBigrewardDemoPlayEnd;
			bigrewardDemoRoot.AnimationPause(false);
			
			// All sound effects are stopped first. Cue times count from this call: Kiss at 2.0,
			// 2.2 and 2.7 s, NoPrincess at 2.2 and 4.2 s, End at 2.2 s, and Naked at once and at
			// 1.0, 2.33 and 3.33 s. Every demo except Naked also plays the stair cue at once.
			DRAudioManager.GetInstance().StopAllSE();
			
			if(this._bigrewardDemoName != BigRewardView.eAnim.Naked.ToString() )
			{
				DRAudioManager.GetInstance().PlaySE("result_stair", null);
			}
			
			if(this._bigrewardDemoName == BigRewardView.eAnim.Kiss.ToString())
			{
				//SEキス
				QUABERENActionDelay.Action(2.0f).Play(() =>{
				DRAudioManager.GetInstance().PlaySE("result_kiss_princess", null);
				});
					
				QUABERENActionDelay.Action(2.2f).Play(() =>{
				DRAudioManager.GetInstance().PlaySE("result_popup_heart", null);
				});
					
				QUABERENActionDelay.Action(2.7f).Play(() =>{
				DRAudioManager.GetInstance().PlaySE("result_kiss_alrelin", null);
				});
			}
			if(this._bigrewardDemoName == BigRewardView.eAnim.NoPrincess.ToString())
			{
				//SEキス
					
				QUABERENActionDelay.Action(2.2f).Play(() =>{
				DRAudioManager.GetInstance().PlaySE("result_popup_heart", null);
				});
				
				
				QUABERENActionDelay.Action(4.2f).Play(() =>{
				DRAudioManager.GetInstance().PlaySE("event_alrelin_arabesque01", null);
				});
					
			}
			if(this._bigrewardDemoName == BigRewardView.eAnim.End.ToString())
			{
				//SE
					
					QUABERENActionDelay.Action(2.2f).Play(() =>{
				DRAudioManager.GetInstance().PlaySE("event_hold_in_arms", null);
				});
			}
			if(this._bigrewardDemoName == BigRewardView.eAnim.Naked.ToString() )
			{
				//落とす音入れる
				
				DRAudioManager.GetInstance().PlaySE("result_basirula_land", null);

				QUABERENActionDelay.Action(1.0f).Play(() =>{
				DRAudioManager.GetInstance().PlaySE("result_bodyfall_heavy", null);
				});
					
				QUABERENActionDelay.Action(2.33f).Play(() =>{
				DRAudioManager.GetInstance().PlaySE("result_weapon_takeoff", null);
				});
				
				QUABERENActionDelay.Action(3.33f).Play(() =>{
				DRAudioManager.GetInstance().PlaySE("result_bodyfall_light", null);
				DRAudioManager.GetInstance().PlaySE("result_bodyfall_alrelin", null);
				});
			}
			//ビッグリワードデモを小さくして移動
			QUABERENActionDelay.Action(this._bigRewardView.demoScaleDelay).Play(() =>{
			// After demoScaleDelay the demo shrinks and moves over 1 s and the BGM fades unless
			// the demo is End; 1 s later the panel fades out over 0.3 s, the backdrop fades and is
			// destroyed, and the callback runs, so the callback comes demoScaleDelay + 1 s after
			// this call.
			iTween.ScaleTo(this._bigrewardDemo, iTween.Hash("x",this._bigRewardView.demoScale,"y",this._bigRewardView.demoScale,"time",1.0f, "easetype", iTween.EaseType.linear));
			iTween.MoveTo(this._bigrewardDemo, iTween.Hash("x",this._bigRewardView.demoPosX,"y",this._bigRewardView.demoPosY,"time",1.0f,"islocal",true, "easetype", iTween.EaseType.linear));		
			
			//最後のタイトルへの移行
			if(this._bigrewardDemoName != BigRewardView.eAnim.End.ToString()) {
			  DRAudioManager.GetInstance().FadeOutBGM(1.0f);
			}
			
			QUABERENActionDelay.Action(1.0f).Play(() =>{
				TweenAlpha.Begin(this.bigrewardPannelPref, 0.3f, 0);
				
                //透明なプレーンを非表示
                this.HideBigRewardBg();
				if(null != completeAnimationCallback)
				{
					completeAnimationCallback();
				}
			});
			});
			
			// Taps are re-enabled at once, not when the sequence ends.
			this.isTapActive = true;
 		}
		
	    private bool CallbackBigrewardDemoPlayEnd (GameObject ObjectControl)
		{
			// The panel alpha is restored instantly, undoing the fade from AddBigRewardDemo so the
			// next panel content is visible.
			TweenAlpha.Begin(this.bigrewardPannelPref, 0, 1);
			// Resetting to the default lets the next AddRewardView pick the dungeon's own demo
			// again.
			_bigrewardDemoName = BigRewardView.eAnim.Kiss.ToString();
			this.HideBigRewardDemo ();
			
			return true;
		}
        /*
         * ビッグリワードのデモを非表示
         * 既存の親要素と破棄
         */
        public void HideBigRewardDemo(){
			
			// Destroying the reward parent also removes the demo under it; one recorded reference
			// is then released.
			UnityEngine.Object.Destroy(this._bigreward);
			this._bigreward = null;
			
			UnityEngine.Object.Destroy(this._bigrewardDemo);
			this._bigrewardDemo = null;
			
			if(this._referenceSSObjectPathList.Contains(bigrewardDemoPrefName)) {
				// Only one entry and one reference are removed per call, matching what one
				// AddRewardView took.
				DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(bigrewardDemoPrefName,"DialogUIController_"+ bigrewardDemoPrefName);
				_referenceSSObjectPathList.Remove(bigrewardDemoPrefName);
			}
			
        }

		//ビッグリワードデモの吹き出し追加
		public void AddBigRewardDemoMessage(Dictionary<string, string> arguments)
		{
			string message = StringFromArgument(arguments, "message", string.Empty);
			
				UnityEngine.Object prefBigRewardDemoText = FileUtility.LoadResource(bigrewardDemoTextPrefName);

			// Each call creates a new text object; the field keeps only the latest, which
			// HideBigRewardDemoMessage destroys.
			this._bigrewardDemoTxt = NGUITools.AddChild(this.bigrewardPannelPref, prefBigRewardDemoText as GameObject);
			this._bigRewardDemoText = this._bigrewardDemoTxt.GetComponent<BigRewardDemoText>();
			
			this._bigRewardDemoText.setText(message);
			this.FinishActionIfNecessary(arguments);
		}
		
		//ビッグリワードデモの吹き出し削除
		public void HideBigRewardDemoMessage(Dictionary<string, string> arguments)
		{
			UnityEngine.Object.Destroy(this._bigrewardDemoTxt);
			this._bigrewardDemoTxt = null;
			this._bigRewardDemoText = null;
			
			// The text is removed at once, so the action finishes now.
			this.FinishActionIfNecessary(arguments);
		}
		
		//ビッグリワードスコア表示
		public void AddBigRewardScore (Action completeAnimationCallback)
		{
	        // Requires the reward view from AddRewardView.
	        this._bigRewardView.scoreView.SetActive (true);
			BigRewardScoreView view = this._bigRewardView.scoreView.GetComponent<BigRewardScoreView> ();
			view.UpdateScore ();
			
			// The callback runs after a fixed 3 s, independent of the score display.
			if(completeAnimationCallback != null)
			{
				//3秒後にコールする
				float time = 3.0f;
				QUABERENActionDelay.Action(time).Play(() =>{
					completeAnimationCallback();
				});	
			}
	    }
		
		//ビッグリワードスコア非表示
		public void HideBigRewardScore ()
		{
	        this._bigRewardView.scoreView.SetActive (false);
	    }
		
		//透明なプレーンを非表示にする
		public void HideBigRewardBg()
		{
			var tween = TweenAlpha.Begin(this._bg, 0.3f, 0);
			// EventDelegate.Set replaces any earlier finish handlers on this tween.
			EventDelegate.Set(tween.onFinished, onFinishBigRewardBgTweenAlpha);
		}
		
		private void onFinishBigRewardBgTweenAlpha()
		{
			if(this._bg != null) {
				UnityEngine.Object.Destroy(this._bg);
				this._bg = null;
			}
		}
		
		/// <summary>
		/// True whenever the shared backdrop exists, which covers the middle reward as well as the
		/// big reward.
		/// </summary>
		public bool IsBigRewardActive()
		{
			if(this._bg != null)
			{
				return true;
			}	
			return false;
		}
		
        /*
         * 中間報酬表示
         */
        public void ShowMiddleReward(EscapeAnimationInfo info, Action callback)
        {
					// Stored for OnCompleteMiddleRewardDemo; the delay is reset to 0 before any
					// drop boxes raise it.
					this._completeMiddleRewardCallback = callback;
					this._completeMiddleRewardDelay = 0.0f;
					
            //透明なプレーン(領域全体の当たり判定を確保)を表示。完了時に破棄
                UnityEngine.Object prefBg = FileUtility.LoadResource(bgPrefName);
            // Unlike AddRewardView, a new plane is always created here and assigned over _bg.
            this._bg = NGUITools.AddChild(RoomViewController.GetInstance().roomBgPannelPref, prefBg as GameObject);
            this._bg.transform.localScale = new Vector3(10, 10, 0);

            //プレイヤーを生成
            this._playerEscapeObject = NGUITools.AddChild(RoomViewController.GetInstance().roomMenuPannelPref, RoomViewController.GetInstance().GetPlayerPref());
            // The player starts at x 320 at scale 5, and iTween walks it to x -450 below.
            this._playerEscapeObject.transform.localPosition = new Vector3(320, 0, 0);
            this._playerEscapeObject.transform.localScale = new Vector3(5, 5, 5);
            this._playerEscapeView = this._playerEscapeObject.GetComponent<PlayerView>();
            this._playerEscapeView.InitPlayerView();

            //プレイヤーのアニメーション設定
            Script_SpriteStudio_PartsRoot[] ScriptPlayerParts = this._playerEscapeView.GetComponentsInChildren<Script_SpriteStudio_PartsRoot > ();
            string animName = PlayerView.eAnim.Walk.ToString();
			
			// Thief runs use the thief animation and keep the current look; other runs apply the
			// given equipment first.
			if(info.isThiefSet)
			{
				animName = info.thiefAnimType.ToString();
			}
			else
			{	//UpdatePlayerEquipmentした装備を取得してプレイヤーの見た目が変更する
				GamePlayer player = new GamePlayer();
				player.UpdatePlayerEquipments(info.weapon, info.shield, info.armor, info.helmet);
				PlayerEquipments equipments = player.playerEquipments;
				this._playerEscapeView.ChangePlayerEquipment(equipments);
			}
			
			// The first animation root in the player hierarchy drives the animation, so the player
			// prefab must contain at least one.
			int index = ScriptPlayerParts[0].AnimationGetIndexNo(animName);
            ScriptPlayerParts[0].AnimationPlay(index, 0, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, System.Int32.MinValue, string.Empty, System.Int32.MaxValue);
			
			float flyingTime = 0.0f;
			
			//宝箱の表示
			if( info.dropNum != 0 )
			{
				// With dropNum 3: flyingTime 0.3, so the walk lasts 1.3 s, boxes launch at 0.5,
				// 0.6 and 0.7 s, and the callback waits an extra 0.8 s after the walk. The last
				// launch, at 0.4 + 0.1 × dropNum, always comes before the walk ends at 1 + 0.1 ×
				// dropNum.
				flyingTime = info.dropNum * 0.1f;
				//飛ばす前にプレイヤーの動きを止めたくないので待ち時間を設けます
				this._completeMiddleRewardDelay = 0.5f + 0.1f * info.dropNum;
				
				// An empty parent under the room menu panel holds the boxes and carries its own
				// draw manager, mesh filter and renderer.
				this._dropBoxParentObject = new GameObject("DropBoxParent");
				this._dropBoxParentObject.transform.parent = RoomViewController.GetInstance().roomMenuPannelPref.transform;
				this._dropBoxParentObject.transform.localPosition = Vector3.zero;
				this._dropBoxParentObject.transform.localScale = new Vector3(1,1,1);
				this._dropBoxParentObject.AddComponent<Script_SpriteStudio_DrawManagerView>();
				this._dropBoxParentObject.AddComponent<MeshFilter>();
				this._dropBoxParentObject.AddComponent<MeshRenderer>();

				this._dropBoxObjects = new List<GameObject>();
				
				// animCount and oldTarget are shared by all delayed launches; the launches run in
				// time order, so animCount picks box and drop item 0, 1, 2 in turn.
				int animCount = 0;
				int oldTarget = 0;
				for(int index2 = 0; index2 < info.dropNum; index2++)
				{
						// One reference is taken and recorded per box.
						var prefDropBox = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(this._dropBoxPrefName ,"DialogUIController_"+ _dropBoxPrefName);
						_referenceSSObjectPathList.Add(this._dropBoxPrefName);
						
						GameObject dropBoxObject = NGUITools.AddChild(this._dropBoxParentObject, prefDropBox as GameObject);
					  	dropBoxObject.transform.localPosition = new Vector3(320, 0, 0);
                		dropBoxObject.transform.localScale = new Vector3(5, 5, 5);
						this._dropBoxObjects.Add(dropBoxObject);
						dropBoxObject.SetActive(false);
					
						//ディレイをかけてアイテムを飛ばす
						QUABERENActionDelay.Action(index2 * 0.1f + 0.5f).Play(() =>{
						string resourcePath = PlayerParamsManager.GetInstance().dropItems[animCount] + "_1";
						
						// A style from 0 to 2 is drawn; if it equals the previous box's style it
						// is raised by one, so styles 0 to 3 occur. For example previous 2 and
						// roll 2 give 3, and the animation name becomes the drop item's ID plus
						// "_4".
						int dropTreasureStateIndex = UnityEngine.Random.Range(0, 3);
						
						DRAudioManager.GetInstance().PlaySE("result_drop_tresurebox", null);
						//同じ出方かチェック。同じなら1プラス　それがeDropBoxAnimの４以上なら0にする
						if(oldTarget == dropTreasureStateIndex )
						{
							if(oldTarget == 3)
							{
								oldTarget = 0;
							}
							else 
							{
								dropTreasureStateIndex++;
							}
						}
						
						if(dropTreasureStateIndex == 0)
						{
							resourcePath = PlayerParamsManager.GetInstance().dropItems[animCount] + "_1";
						}
						if(dropTreasureStateIndex == 1)
						{
							resourcePath = PlayerParamsManager.GetInstance().dropItems[animCount] + "_2";
						}
						if(dropTreasureStateIndex == 2)
						{
							resourcePath = PlayerParamsManager.GetInstance().dropItems[animCount] + "_3";
						}
						if(dropTreasureStateIndex == 3)
						{
							resourcePath = PlayerParamsManager.GetInstance().dropItems[animCount] + "_4";
						}
						oldTarget = dropTreasureStateIndex;
						this._dropBoxObjects[animCount].SetActive(true);	
						Script_SpriteStudio_PartsRoot droptreasure = this._dropBoxObjects[animCount].GetComponent<Script_SpriteStudio_PartsRoot>();
						int animIndex = droptreasure.AnimationGetIndexNo(resourcePath);					
						droptreasure.AnimationPlay(animIndex, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, System.Int32.MinValue, string.Empty, System.Int32.MaxValue);
					
						animCount++;
					});
				}
			}
			else
			{
				flyingTime = 1;
			}
				// The move calls OnUpdateMiddleRewardDemo and OnCompleteMiddleRewardDemo on this
				// object by name, so those method names must stay in step with these strings;
				// without drops the walk lasts 2 s.
				iTween.MoveTo(this._playerEscapeObject, iTween.Hash("x", -450, "time", 1+flyingTime, "islocal", true, "onupdatetarget", this.gameObject, "onupdate", "OnUpdateMiddleRewardDemo", "oncompletetarget", this.gameObject, "oncomplete", "OnCompleteMiddleRewardDemo", "easetype", iTween.EaseType.linear));
		}
		
		private void OnUpdateMiddleRewardDemo()
		{
			//連動して動かす
			if(this._dropBoxObjects != null)
			{
				for(int i = 0; i < this._dropBoxObjects.Count; i++)
				{
					// Boxes follow the player on every tween frame, including ones not yet
					// launched and still inactive.
					this._dropBoxObjects[i].transform.localPosition = this._playerEscapeObject.transform.localPosition;
				}
			}
		}
		
		private void OnCompleteMiddleRewardDemo()
		{
			if(this._dropBoxObjects != null)
			{
				for(int i = 0; i < this._dropBoxObjects.Count; i++)
				{
					UnityEngine.Object.Destroy(this._dropBoxObjects[i]);
					this._dropBoxObjects[i] = null;
						// One reference is released per box, matching the one recorded per box.
						if(this._referenceSSObjectPathList.Contains(this._dropBoxPrefName)) {
							DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(this._dropBoxPrefName,"DialogUIController_"+ _dropBoxPrefName);
							_referenceSSObjectPathList.Remove(this._dropBoxPrefName);
						}
				}
				this._dropBoxObjects.Clear();
				this._dropBoxObjects = null;
				
				UnityEngine.Object.Destroy(this._dropBoxParentObject);
				this._dropBoxParentObject = null;
			}
			
			if(this._playerEscapeObject != null)
		    {
		        UnityEngine.Object.Destroy(this._playerEscapeObject);
		        this._playerEscapeObject = null;
		    }
			
		
			//中間報酬表示を指示
			if(this._completeMiddleRewardCallback != null)
			{
				// Without drops the callback runs at once; otherwise a fresh delay of 0.5 + 0.1 ×
				// dropNum seconds is started.
				if(this._completeMiddleRewardDelay == 0.0f)
				{
					this._completeMiddleRewardCallback();
				}
				else
				{
					//待ち時間があるので新たにディレイを作ってコールしている
					QUABERENActionDelay.Action(this._completeMiddleRewardDelay).Play(() =>{
						this._completeMiddleRewardCallback();
					});
				}
			}
		}
    	
	
		//-----------------------------------
		/// @brief	ゴールドトロフィ表示
		//-------------------------------------
		public void AddGoldTrophy( RewardTrophyItemInfo info, System.Action completeAnimationCallback, int totalKakeraCount = 0 )
		{
			if(this._goldTrophyView != null)
			{
				// A second gold trophy is refused with an error while a gold view exists.
				Debug.LogError("DialogUIController AddGoldTrophy _goldTrophyView is already exist.");
				return;
			}
			
			//当たり判定用の透明背景非表示
			this._bg.SetActive(false);
			
			// The trophy is added to the reward view's items at once; the visible trophy appears
			// after 1 s.
			this._bigRewardView.AddGoldTrophyItem(info.contentsID, info.actualItemID, false);
			
			//１秒後にトロフィー出現
			QUABERENActionDelay.Action(1.0f).Play(() =>{
			
			// From the call: trophy view at 1 s, its sound at 1.5 s, its display callback at 4 s,
			// then the shine 0.3 s later and the callout window.
			QUABERENActionDelay.Action(0.5f).Play(() =>{
			DRAudioManager.GetInstance().PlaySE("result_get_goldtrophy", null);
			});
			
			PlayGoldTrophy(()=>{
			
			QUABERENActionDelay.Action(0.3f).Play(() =>{
			DRAudioManager.GetInstance().PlaySE("dungeon_shine_gold", null);
			});
			
			string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
			DungeonsMasterData dungeonData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID);
			
			//ゴールドトロフィ獲得のコールアウト表示
			string[] items = null;
			
			// A third line with the total shard count is added only for shard trophies with a
			// positive total.
			if( info.contentsID == "SpecialDrop_Kakera" && totalKakeraCount > 0)
			{
			   items = new string[3];
				items[2] = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Reward_Kakera_002"),totalKakeraCount.ToString());
				
			}else{
				items = new string[2];
			}
			
			items[0] = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Trophy_001"), dungeonData.GetLocalizedName());
			items[1] = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Trophy_002"), info.name);
			
			// The flag lets the first window callback add and animate the reward item only once,
			// however often it is called.
			bool isShowReward = false;
			
			DialogController.GetInstance().ShowCommonWindow(RoomViewController.GetInstance().roomMessagePannelPref,items, "bottom", 0, false, 0, () => {
				if( !isShowReward )
				{
					TrophyGetView view = this._goldTrophyView.GetComponent<TrophyGetView>();
					view.AddRewardItem( info.icon, info.sort, info.rare );
					view.PlayShowItemAnimation();
					isShowReward = true;
				}
			}, () => {
					// Closing the callout plays the finish animation; when it ends the view is
					// destroyed and the caller's callback runs.
					PlayGoldTrophyFinish(()=>{
					RemoveGoldTrophy();
							if(null != completeAnimationCallback)
							{
								completeAnimationCallback();
							}
					});
			}, false, false, true, true, false, string.Empty, false, false );
			});
			});
		}
		
		/// <summary>
		/// Returns without calling back if a gold view already exists.
		/// </summary>
		private void PlayGoldTrophy(System.Action callback)
		{
			if( this._goldTrophyView != null )
			{
				return;
			}
				UnityEngine.Object prefGoldTrophy = FileUtility.LoadResource(trophyGoldPrefName);

			this._goldTrophyView = NGUITools.AddChild(RoomViewController.GetInstance().roomMenuPannelPref, prefGoldTrophy as GameObject);
	        this._goldTrophyView.transform.localPosition = Vector3.zero;
	        this._goldTrophyView.transform.localScale = new Vector3(5, 5, 5);
			this._goldTrophyView.SetActive(true);
			
			// 登場アニメーション開始
			TrophyGetView view = this._goldTrophyView.GetComponent<TrophyGetView>();
			view.PlayShowTextAnimation(1.5f, "result_trophy_impact", "result_trophy_popup");
			
			//3秒間GET画面を表示後にコールバック
			StartCoroutine(OnDisplayedGoldTrophy(callback));
		}
		
		private IEnumerator OnDisplayedGoldTrophy(System.Action callback)
		{
			// WaitForSeconds uses scaled time, so fast-forward shortens the 3 s.
			yield return new WaitForSeconds (ON_DISPLAYED_TROPHY_TIME);
			
			if(null != callback ) {
                callback();
            }
		}
	
	
		public void PlayGoldTrophyFinish(System.Action callback)
		{		
			this._goldTrophyEndCallBack = callback;
			
			TrophyGetView view = this._goldTrophyView.GetComponent<TrophyGetView>();
			view.PlayFinishAnimation();
			
			// The end of the finish animation is taken from an iTweenEventCallback in the trophy's
			// hierarchy; if none is found, the stored callback never runs.
			iTweenEventCallback tweenCallback = this._goldTrophyView.GetComponentInChildren<iTweenEventCallback>();
			if( tweenCallback )
			{
				tweenCallback.SetOnCompleteTarget(OnFinishedGoldTrophy);
			}
		}
		
		private void OnFinishedGoldTrophy()
		{
			// The view is only hidden here; RemoveGoldTrophy, called from the stored callback,
			// destroys it.
			TrophyGetView view = this._goldTrophyView.GetComponent<TrophyGetView>();
			view.RemoveRewardItem();
			this._goldTrophyView.SetActive(false);
			
			if(null != this._goldTrophyEndCallBack ) {
				this._goldTrophyEndCallBack();
			}
		}
		
		//ゴールドトロフィー表示を削除
		public void RemoveGoldTrophy()
		{
			if(this._goldTrophyView != null )
			{
				UnityEngine.Object.Destroy(this._goldTrophyView);
				this._goldTrophyView = null;
			}
		}

	
		//-------------------------------------
		/// @brief	シルバートロフィ表示
		//-------------------------------------
		public void AddSilverTrophy( System.Action completeAnimationCallback )
	    {
			// Unlike gold, a duplicate silver request returns without logging.
			if( this._silverTrophyView != null ){
				return;
			}
			
			//当たり判定用の透明背景非表示
			this._bg.SetActive(false);
			
			QUABERENActionDelay.Action(1.0f).Play(() =>{
			
			QUABERENActionDelay.Action(0.5f).Play(() =>{
			DRAudioManager.GetInstance().PlaySE("result_get_silvertrophy", null);
			});
			
			PlaySilverTrophy(()=>{
			
			QUABERENActionDelay.Action(0.3f).Play(() =>{
			DRAudioManager.GetInstance().PlaySE("dungeon_shine_silver", null);
			});
			
			string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
			DungeonsMasterData dungeonData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID);
			
			//シルバートロフィ獲得のコールアウト表示
			string[] items = {string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Trophy_003"), dungeonData.GetLocalizedName())};
			
			// Unlike gold, no callback is passed for the window's first stage, so no reward item
			// is added to the silver view.
			DialogController.GetInstance().ShowCommonWindow(RoomViewController.GetInstance().roomMessagePannelPref,items, "bottom", 0, false, 0, null,()=>{
						
				PlaySilverTrophyFinish(()=>{
				RemoveSilverTrophy();
						if(null != completeAnimationCallback)
						{
							completeAnimationCallback();
						}
				});
			}, false, false, true, true, false, string.Empty, false, false );
			});
			});
	    }
		
		public void PlaySilverTrophy(System.Action callback)
		{
			if( this._silverTrophyView != null )
			{
				return;
			}
				UnityEngine.Object prefSilverTrophy = FileUtility.LoadResource(trophySilverPrefName);

			this._silverTrophyView = NGUITools.AddChild(RoomViewController.GetInstance().roomMenuPannelPref, prefSilverTrophy as GameObject);
	        this._silverTrophyView.transform.localPosition = Vector3.zero;
	        this._silverTrophyView.transform.localScale = new Vector3(5, 5, 5);
			this._silverTrophyView.SetActive(true);
			
			// 登場アニメーション開始
			TrophyGetView view = this._silverTrophyView.GetComponent<TrophyGetView>();
			view.PlayShowTextAnimation(1.5f,"result_trophy_impact", "result_trophy_popup");
			StartCoroutine(OnDisplayedSilverTrophy(callback));
		}
		
		/// <summary>
		/// Same 3 s scaled wait as the gold trophy.
		/// </summary>
		private IEnumerator OnDisplayedSilverTrophy( System.Action callback )
		{
			yield return new WaitForSeconds (ON_DISPLAYED_TROPHY_TIME);
			
			if(null != callback ) {
				callback();
			}
		}
		
		//シルバートロフィー終了アニメ
		public void PlaySilverTrophyFinish( System.Action callback )
		{
			this._silverTrophyEndCallBack = callback;
			TrophyGetView view = this._silverTrophyView.GetComponent<TrophyGetView>();
			view.PlayFinishAnimation();
			
			iTweenEventCallback tweenCallback = this._silverTrophyView.GetComponentInChildren<iTweenEventCallback>();
			if( tweenCallback )
			{
				tweenCallback.SetOnCompleteTarget(OnFinishedSilverTrophy);
			}
		}
		
		//シルバートロフィー終了後の処理
		private void OnFinishedSilverTrophy()
		{
			// Only hidden here; RemoveSilverTrophy destroys it.
			this._silverTrophyView.SetActive(false);
			
			if(null != this._silverTrophyEndCallBack ) {
				this._silverTrophyEndCallBack();
			}
		}
		
		//シルバートロフィー削除
		public void RemoveSilverTrophy()
		{
			if(this._silverTrophyView != null )
			{
				UnityEngine.Object.Destroy(this._silverTrophyView);
				this._silverTrophyView = null;
			}
		}

		//---------------------------------------
		/// @brief	ブロンズトロフィ表示
		//---------------------------------------
	    public void AddBronzeTrophy( System.Action completeAnimationCallback )
	    {				
			// A duplicate bronze request returns without logging.
			if(this._bronzeTrophyView != null){
				return;
			}
			
			//当たり判定用の透明背景非表示
			this._bg.SetActive(false);
			
			QUABERENActionDelay.Action(1.0f).Play(() =>{
			
			QUABERENActionDelay.Action(0.5f).Play(() =>{
			DRAudioManager.GetInstance().PlaySE("result_get_bronzetrophy", null);
			});
			
			PlayBronzeTrophy(()=>{
			
			QUABERENActionDelay.Action(0.3f).Play(() =>{
			DRAudioManager.GetInstance().PlaySE("dungeon_shine_bronze", null);
			});
			
			string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
			DungeonsMasterData dungeonData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID);
			
			//ブロンズトロフィ獲得のコールアウト表示
			string[] items = {string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Trophy_004"), dungeonData.GetLocalizedName())};
			
			// Same callout flow as silver, with the bronze text.
			DialogController.GetInstance().ShowCommonWindow(RoomViewController.GetInstance().roomMessagePannelPref,items, "bottom", 0, false, 0, null,()=>{
				
				PlayBronzeTrophyFinish(()=>{
				RemoveBronzeTrophy();
						if(null != completeAnimationCallback)
						{
							completeAnimationCallback();
						}
				});
			}, false, false, true, true, false, string.Empty, false, false );
			});
			});
	    }
		
		public void PlayBronzeTrophy(System.Action callback)
		{
			if( this._bronzeTrophyView != null )
			{
				return;
			}
				UnityEngine.Object prefBronzeTrophy = FileUtility.LoadResource(trophyBronzePrefName);

				
			this._bronzeTrophyView= NGUITools.AddChild(RoomViewController.GetInstance().roomMenuPannelPref, prefBronzeTrophy as GameObject);
	        this._bronzeTrophyView.transform.localPosition = Vector3.zero;
	        this._bronzeTrophyView.transform.localScale = new Vector3(5, 5, 5);
			this._bronzeTrophyView.SetActive(true);
			
			// 登場アニメーション開始
			TrophyGetView view = this._bronzeTrophyView.GetComponent<TrophyGetView>();
			view.PlayShowTextAnimation(1.5f,"result_trophy_impact", "result_trophy_popup");

			//3秒間GET画面を表示後にコールバック
			StartCoroutine(OnDisplayedBronzeTrophy(callback));
		}
		
		private IEnumerator OnDisplayedBronzeTrophy( System.Action callback )
		{
			yield return new WaitForSeconds (ON_DISPLAYED_TROPHY_TIME);
			
			if(null != callback ) {
				callback();
			}
		}
		
		/**
		 * ブロンズトロフィ終了アニメ
		 */
		public void PlayBronzeTrophyFinish( System.Action callback )
		{
			this._bronzeTrophyEndCallBack = callback;
			TrophyGetView view = this._bronzeTrophyView.GetComponent<TrophyGetView>();
			view.PlayFinishAnimation();
			
			iTweenEventCallback tweenCallback = this._bronzeTrophyView.GetComponentInChildren<iTweenEventCallback>();
			if( tweenCallback )
			{
				tweenCallback.SetOnCompleteTarget(OnFinishedBronzeTrophy);
			}
		}
		
		//ブロンズトロフィー終了後の処理
		private void OnFinishedBronzeTrophy()
		{
			// Only hidden here; RemoveBronzeTrophy destroys it.
			this._bronzeTrophyView.SetActive(false);
			
			if(null != this._bronzeTrophyEndCallBack ) {
				this._bronzeTrophyEndCallBack();
			}
		}
		
		//ブロンズトロフィー削除
		public void RemoveBronzeTrophy()
		{
			if(this._bronzeTrophyView != null )
			{
				UnityEngine.Object.Destroy(this._bronzeTrophyView);
				this._bronzeTrophyView = null;
			}
		}
		
		//-----------------------------------
		/// @brief	カケラ獲得テキストアニメーション表示
		//-------------------------------------
		public void AddKakeraTextAnimation( int kakeraCount, int totalKakeraCount, string icon, int rarity,  System.Action completeAnimationCallback )
		{
			// A second shard animation is refused with an error while one exists.
			if( this._kakeraTextAnimationObject != null )
			{
				Debug.LogError("DialogUIController AddKakeraTextAnimation _kakeraTextAnimationObject is already exist.");
				return;
			}
			
			//当たり判定用の透明背景非表示
			this._bg.SetActive(false);
			
			for(int i = 0; i < kakeraCount; ++i) {
				// IDs come from the saved timestamp plus index plus 1000; timestamp 5000 and count
				// 2 give "SpecialDrop_6000" and "SpecialDrop_6001". AddDropKakeraObject uses the
				// same formula and so yields the same IDs for the same timestamp.
				string uniqueID = "SpecialDrop_" + (SaveDataManager.GetInstance().PlayerParams.userItems.curTimestamp + i + 1000).ToString();
				this._bigRewardView.AddGoldTrophyItem("SpecialDrop_Kakera", uniqueID, false);
			}
			
			float delay = 0.5f;
			// From the call: sound and text animation at 0.5 s, then the item and callout 3 s
			// later.
			QUABERENActionDelay.Action(delay).Play(() =>{
				
				DRAudioManager.GetInstance().PlaySE("result_get_goldtrophy", null);
				
				PlayKakeraTextAnimation(()=>{
							
					QUABERENActionDelay.Action(0.3f).Play(() =>{
						DRAudioManager.GetInstance().PlaySE("dungeon_shine_gold", null);
					});
                
					FloorPerfectClearView view = this._kakeraTextAnimationObject.GetComponent<FloorPerfectClearView>();
					view.AddRewardItem( "SpecialDrop_Kakera", icon, null, rarity, DungeonsMasterData.eTheme.Normal );

					view.PlayShowItemAnimation();
					
					//カケラ獲得のコールアウト表示
					string kakeraGetText = kakeraCount <= 1 ? string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Reward_Kakera_003")) : string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Reward_Kakera_001"), kakeraCount.ToString());
					
					// The first line uses the singular text for counts of 0 or 1 and the counted
					// text otherwise; the second shows the total.
					string[] items = {kakeraGetText, string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Reward_Kakera_002"), totalKakeraCount.ToString())};
					
					DialogController.GetInstance().ShowCommonWindow(RoomViewController.GetInstance().roomMessagePannelPref,items, "bottom", 0, false, 0, null
						,()=>{PlayFinishKakeraTextAnimation(()=>{
							RemoveKakeraTextAnimation();
							if(null != completeAnimationCallback)
							{
								completeAnimationCallback();
							}
					});}
					, false, false, true, true, false, string.Empty, false, false );
				});
			});
		}
		
		private void PlayKakeraTextAnimation(System.Action callback)
		{
			float scale = 5.0f;
			
			string resourcePath = kakeraPrefName;
			UnityEngine.Object prefKakera = null;
			
			// 言語ごとに読み込むプレハブを分ける
			if( LangInfo.Lang != "JP" ) {
				
				// ロケーションが存在するか否かはロケーションを含むリソース名で読み込んでみて判断
				string localizedResourcePath = string.Format("{0}-{1}", resourcePath, LangInfo.Lang );
				// For languages other than "JP" a prefab named "<path>-<lang>" is tried first, and
				// the base prefab is loaded when that returns null.
				prefKakera = FileUtility.LoadResource(localizedResourcePath);
			}
			
			if( prefKakera == null ) {
				prefKakera = FileUtility.LoadResource(resourcePath);
			}
			
			
			this._kakeraTextAnimationObject = NGUITools.AddChild(RoomViewController.GetInstance().roomMenuPannelPref, prefKakera as GameObject);
			this._kakeraTextAnimationObject.transform.localPosition = Vector3.zero;
			this._kakeraTextAnimationObject.transform.localScale = new Vector3(scale, scale, scale);
			this._kakeraTextAnimationObject.SetActive(true);
			
			// 登場アニメーション開始
			FloorPerfectClearView view = this._kakeraTextAnimationObject.GetComponent<FloorPerfectClearView>();
			view.PlayShowTextAnimation();
			
			//3秒間GET画面を表示後にコールバック
			StartCoroutine(OnDisplayedKakeraTextAnimation(callback));
		}
		
		private IEnumerator OnDisplayedKakeraTextAnimation(System.Action callback)
		{
			yield return new WaitForSeconds (ON_DISPLAYED_KAKERA_TIME);
			
			if(null != callback ) {
				callback();
			}
		}
	
	
		private void PlayFinishKakeraTextAnimation(System.Action callback)
		{		
			this._onCompleteKakeraAnimationCallback = callback;
			
			FloorPerfectClearView view = this._kakeraTextAnimationObject.GetComponent<FloorPerfectClearView>();
			view.PlayFinishAnimation();
			
			iTweenEventCallback tweenCallback = this._kakeraTextAnimationObject.GetComponentInChildren<iTweenEventCallback>();
			if( tweenCallback )
			{
				tweenCallback.SetOnCompleteTarget(OnFinishedKakeraTextAnimation);
			} else {
				// Without a tween callback the stored completion never runs, so the missing
				// component is logged.
				Debug.LogError("DialogUIController PlayFinishKakeraTextAnimation tweenCallback is null.");
			}
		}
		
		private void OnFinishedKakeraTextAnimation()
		{
			// The shown item is removed and the object hidden; RemoveKakeraTextAnimation destroys
			// it later.
			FloorPerfectClearView view = this._kakeraTextAnimationObject.GetComponent<FloorPerfectClearView>();
			view.RemoveRewardItem();
			this._kakeraTextAnimationObject.SetActive(false);
			
			if(null != this._onCompleteKakeraAnimationCallback ) {
				this._onCompleteKakeraAnimationCallback();
			}
		}
		
		//カケラTextAnimation表示を削除
		public void RemoveKakeraTextAnimation()
		{
			if(this._kakeraTextAnimationObject != null )
			{
				UnityEngine.Object.Destroy(this._kakeraTextAnimationObject);
				this._kakeraTextAnimationObject = null;
			}
		}
		
		public void AddDropKakeraObject(int kakeraCount)
		{
			if(kakeraCount > 0) {
				for(int i = 0; i < kakeraCount; ++i) {
					// isDropItem is passed as true here, unlike AddKakeraTextAnimation.
					string uniqueID = "SpecialDrop_" + (SaveDataManager.GetInstance().PlayerParams.userItems.curTimestamp + i + 1000).ToString();
					this._bigRewardView.AddGoldTrophyItem("SpecialDrop_Kakera", uniqueID, true );
				}
			}
		}
		
		public void AddSpecialDropObject(string contentsName, int contentsCount, bool isDropItem = false)
		{
			if(contentsCount > 0) {
				for(int i = 0; i < contentsCount; ++i) {
					// Same ID formula with the contents name as prefix, so "Gem" with timestamp
					// 5000 gives "Gem6000".
					string uniqueID = contentsName + (SaveDataManager.GetInstance().PlayerParams.userItems.curTimestamp + i + 1000).ToString();
					this._bigRewardView.AddGoldTrophyItem(contentsName, uniqueID, isDropItem );
				}
			}
		}
		
		//---------------------------------------
		/// @brief	ミッションクリア表示
		//---------------------------------------
	    public void AddMissionClear( string missionID, System.Action enabledPressCallback, System.Action completeAnimationCallback )
	    {				
			// A second mission-clear display is refused with an error while one exists.
			if(this._missionClearView != null){
				Debug.LogError("DialogUIController AddBronzeTrophy _bronzeTrophyView is already exist.");
				return;
			}
			
			//当たり判定用の透明背景非表示
			this._bg.SetActive(false);
			
			// From the call: view at 1 s, sound at 1.5 s, display callback at 4 s, press callback
			// and shine at 4.3 s, finish animation at 7 s, then removal and the completion
			// callback.
			QUABERENActionDelay.Action(1.0f).Play(() =>{
			
			QUABERENActionDelay.Action(0.5f).Play(() =>{
			DRAudioManager.GetInstance().PlaySE("result_get_bronzetrophy", null);
			});
			
			PlayMissionClear(()=>{
			
				QUABERENActionDelay.Action(0.3f).Play(() =>{
					if(enabledPressCallback != null){
                        enabledPressCallback();
                    }
					DRAudioManager.GetInstance().PlaySE("dungeon_shine_gold", null);
				});
					
				QUABERENActionDelay.Action(3.0f).Play(() =>{
					PlayMissionClearFinish(()=>{
					RemoveMissionClear();
							if(null != completeAnimationCallback)
							{
								completeAnimationCallback();
							}
					});
				});
				});
				
			// Runs in the same delayed block right after PlayMissionClear created the view; the
			// sprite and title come from the mission's master data.
			ChallengeMissionMasterData missionInfo = ChallengeMissionMasterManager.GetInstance().GetMasterData(missionID);
			TrophyGetView view = this._missionClearView.GetComponent<TrophyGetView>();	
			MissionDetailView missionDetail = view.itemView.GetComponent<MissionDetailView>();
			missionDetail.SetSprite(missionInfo.spriteName);
			missionDetail.SetDescription(missionInfo.title);
			});
	    }
		
		public void PlayMissionClear(System.Action callback)
		{
			if( this._missionClearView != null )
			{
				return;
			}
				UnityEngine.Object prefMissionClearTrophy = FileUtility.LoadResource(missionClearPrefName);

				
			this._missionClearView = NGUITools.AddChild(RoomViewController.GetInstance().roomMenuPannelPref, prefMissionClearTrophy as GameObject);
	        this._missionClearView.transform.localPosition = Vector3.zero;
	        this._missionClearView.transform.localScale = new Vector3(5, 5, 5);
			
			// 登場アニメーション開始
			TrophyGetView view = this._missionClearView.GetComponent<TrophyGetView>();
			view.PlayShowTextAnimation(1.5f,"result_trophy_impact", "result_trophy_popup");

			//3秒間GET画面を表示後にコールバック
			StartCoroutine(OnDisplayedMissionClear(callback));
		}
		
		private IEnumerator OnDisplayedMissionClear( System.Action callback )
		{
			// Same 3 s scaled wait as the trophies.
			yield return new WaitForSeconds (ON_DISPLAYED_TROPHY_TIME);
			
			if(null != callback ) {
				callback();
		}
		}
	
	
		public void PlayMissionClearFinish( System.Action callback )
		{
			this._missionClearEndCallBack = callback;
			TrophyGetView view = this._missionClearView.GetComponent<TrophyGetView>();
			view.PlayFinishAnimation();
			
			iTweenEventCallback tweenCallback = this._missionClearView.GetComponentInChildren<iTweenEventCallback>();
			if( tweenCallback )
			{
				tweenCallback.SetOnCompleteTarget(OnFinishedMissionClear);
			}
		}
		
		private void OnFinishedMissionClear()
		{
			// Only hidden here; RemoveMissionClear destroys it.
			this._missionClearView.SetActive(false);
			
			if(null != this._missionClearEndCallBack ) {
				this._missionClearEndCallBack();
			}
		}
		
		//ミッションクリア削除
		public void RemoveMissionClear()
		{
			if(this._missionClearView != null )
			{
				UnityEngine.Object.Destroy(this._missionClearView);
				this._missionClearView = null;
			}
		}
		
		//----------------------------------
		// @brief	宝箱開封アニメーション表示
		//	引数：
		//	　enabledSkipAnimationCallback 宝箱開封演出の開始後、スキップを有効にする時のコールバック
		// 　completeAnimationCallback  宝箱開封演出終了時のコールバック
		//----------------------------------
		public void PlayTreasureBoxAnimation( System.Action enabledSkipAnimationCallback, System.Action completeAnimationCallback )
		{
			// Public entry that forwards to the private sequence.
			ShowTreasureBoxAnimation( enabledSkipAnimationCallback, completeAnimationCallback);
	    }
		
				
		// 宝箱開封アニメーション演出
		private void ShowTreasureBoxAnimation(Action enabledSkipAnimationCallback, Action completeAnimationCallback)
		{
				// Box positions are reset at 0.5 s and opening starts at 1 s; if it cannot start,
				// completion runs at once, otherwise skipping is allowed 1 s later, at 2 s.
				QUABERENActionDelay.Action(0.5f).Play(() =>{
					_bigRewardView.InitTreasureBoxPos();
					
				});
			
			QUABERENActionDelay.Action(1.0f).Play(() =>{
				
				bool success = _bigRewardView.ShowTreasureOpenAnim( ()=>{
					if(null != completeAnimationCallback) {
		                    completeAnimationCallback();
		                }
						}
					);
					
				if(!success) {
					if(null != completeAnimationCallback) {
						completeAnimationCallback();
					}
				} else {
					QUABERENActionDelay.Action(1.0f).Play(() =>{
						if(null != enabledSkipAnimationCallback) {
							enabledSkipAnimationCallback();
						}
					});
				}
			});
		}
		
		//宝箱開封演出のスキップリクエスト
		public void SkipTreasureBoxAnimationRequest()
		{
			// Asks the reward view to finish opening at once.
			this._bigRewardView.immediateTreasureOpen();
		}
		
		public void ShowDropItemAnimationRequest(System.Action callback = null, bool isThiefSet = false, bool isDropKakera = false, bool hasDropBonus = false, bool isAllTreasureLost = false, bool isDeadPlayer = false )
		{
			this._bigRewardView.ShowDropItemAnimation(callback, isThiefSet, isDropKakera, hasDropBonus, isAllTreasureLost, isDeadPlayer);
		}
		
		
		//----------------------------------
		// @brief	お宝ゲット(ゴールド獲得)演出
		//----------------------------------
		public void ShowGoldAnimation(System.Action completeAnimationCallback = null )
		{
			// A running gold animation is skipped to its end before a new one starts.
			if(this._bigRewardView.IsPlayGoldAnimation()){
				this._bigRewardView.SkipGoldAnimation();
			}
			
			this._bigRewardView.DoGoldAnimation(completeAnimationCallback);
		}
		
		public bool IsPlayGoldAnimation()
		{
			return this._bigRewardView.IsPlayGoldAnimation();
		}
		
		public void SkipGoldAnimation()
		{
			this._bigRewardView.SkipGoldAnimation();
		}
		
        #endregion
    //----------------------------------------------------------------------
    #region modal screen functions
		
			/**
			 * モーダル表示
			 */
			public void AddModal(bool isShop = false, bool isSpell = false, bool isSpellByGame = false)
			{
				// Only one modal exists at a time; any previous one is removed first.
				this.RemoveModal();
					
				UnityEngine.Object prefBg = FileUtility.LoadResource(bgPrefName);

				GameObject pannel = RoomViewController.GetInstance().GetOverlayPannelPref();
				
				// Panel choice: overlay by default, the shop detail panel for isShop, the message
				// panel for isSpell (overriding isShop); in the "GameState" sub-state the game's
				// item-detail panel with render queue 3600, or the popup panel for isSpellByGame,
				// overrides them all.
				if(isShop)
				{
					pannel = RoomViewController.GetInstance().roomDetailWindowMenuPannelPref;
				}
				if(isSpell)
				{
					pannel = RoomViewController.GetInstance().roomMessagePannelPref;
				}
				StateMachine currentState = null;
					if(App.GetInstance() != null) {
                currentState = App.GetInstance().GetCurrentSubState();
					}
                if ( currentState != null && currentState.name == "GameState") {
                    if (!isSpellByGame) {
                        pannel = GameViewController.GetInstance().GetUIItemDetailPanel().gameObject;
                        pannel.GetComponent<UIPanel>().startingRenderQueue = 3600;
                    } else {
                        pannel = GameViewController.GetInstance().GetUiPopupPanel();    // UI Popup
                    }
                }
				
				this._modal = NGUITools.AddChild(pannel, prefBg as GameObject);
				
				if(isSpellByGame)
				{
					// Depth -1 draws the cover before the popup panel's widgets at depth 0 or
					// above.
					this._modal.GetComponent<UITexture>().depth = -1;
				}
				
				// Black at 60% opacity.
				Color color = new Color(0, 0, 0, 0.6f);
				this._modal.GetComponent<UITexture>().color = color;
			}
			
			public void RemoveModal()
			{
				if(null != this._modal )
				{

                    if ( App.GetInstance().GetCurrentSubState().name == "GameState") {
		                // Puts the item-detail panel's render queue back to 3560 whenever a modal
		                // is removed in the game state, whichever panel the modal used.
		                GameViewController.GetInstance().GetUIItemDetailPanel().gameObject.GetComponent<UIPanel>().startingRenderQueue = 3560;
					}
					
					UnityEngine.Object.Destroy(this._modal);
					this._modal = null;
				}
			}
			
			//雲ファイア演出用に画面全体の透明なカバー
			public void AddColliderForDungeonEvent()
			{
				// Only one cover exists at a time; any previous one is removed first.
				this.RemoveColliderForDungeonEvent();
				
				UnityEngine.Object prefBg = FileUtility.LoadResource(bgPrefName);

				GameObject pannel = GameViewController.GetInstance().GetUiDialogPanel();
				this._collider = NGUITools.AddChild(pannel, prefBg as GameObject);
				// The cover is fully transparent and sits at z 20 on the dialog panel.
				this._collider.transform.localPosition = new Vector3(0,0, 20);
				Color color = new Color(0, 0, 0, 0);

				this._collider.GetComponent<UITexture>().color = color;
				
				// 当たり判定も画面全体に
				BoxCollider boxCollider = this._collider.AddComponent<BoxCollider>();
				// A 2000 by 3000 collider centred on the panel makes taps anywhere hit the cover.
				boxCollider.size = new Vector3(2000, 3000, 1);
				boxCollider.center = new Vector3(0,0,0);
				
			}
			
			//雲ファイア消す時用
			public void RemoveColliderForDungeonEvent()
			{
				if(null != this._collider )
				{
					UnityEngine.Object.Destroy(this._collider);
					this._collider = null;
				}
			}
			
			/*
				ウェイト
			*/
			public void Wait(Dictionary<string, string> arguments)
			{
				// "time" defaults to 0 seconds.
				QUABERENActionDelay.Action(this.FloatFromArgument(arguments, "time", 0.0f)).Play(() => {
					this.FinishActionIfNecessary(arguments, true);
				});
				// Called first with false: immediate or dontWaitForCompletion finish now,
				// otherwise finish comes from the delayed call. {"time":"2"} finishes after 2 s;
				// adding "immediate":"1" finishes now and the later call reports nothing.
				this.FinishActionIfNecessary(arguments, false);
			}

			/**
			 * ビルトインイベントを発火する
			 */
			public void CallGameEvent(Dictionary<string, string> arguments)
			{
				// An empty event name skips the delegate, but the command still finishes.
				string evname = this.StringFromArgument(arguments, "event", string.Empty);
				if (false == string.IsNullOrEmpty(evname)) {
					if (null != this.didCallGameEventDelegate) {
						this.didCallGameEventDelegate(evname, this.StringFromArgument(arguments, "parameter", string.Empty));
					}
				}
				this.FinishActionIfNecessary(arguments);
			}
			
			/**
			 * スクリプトの実行
			 */
			public void RunLuaScript(Dictionary<string, string> arguments)
			{
				string script = this.StringFromArgument(arguments, "script", string.Empty);
				if(false == string.IsNullOrEmpty(script)) {
					// The script's result is ignored.
					MelteRen.GetInstance().luaContext.doString(script);
				}
				this.FinishActionIfNecessary(arguments);
			}
	
	
		#endregion
	//----------------------------------------------------------------------	
	#region dialog communication funcs
	
		//入力受付
		public void DidPressTapArea()
		{
			//ビッグリワードが表示されていればタップで表示を飛ばす
			if( this._onPressTapAreaCallbackWhenBigReward != null) {
				// Runs even when taps are disabled.
				this._onPressTapAreaCallbackWhenBigReward();
			}
			
			if (!this.isTapActive) {
				return;
			}
			// A typing message is completed instantly first; only a later tap reaches the window
			// handler, and the general handler only when there is none.
			if (this.IsAnimateText()) {
				this.ShowImmediateText();
			} else if (null != this.didPressMessageWindowDelegate) {
				this.didPressMessageWindowDelegate();
			} else if (null != this.didPressDelegate) {
				this.didPressDelegate();
			}
		}
		
		//コマンド終了
		private void DidFinishAction()
		{
			// Tells the caller that the current script command is done.
			if (null != this.didFinishActionDelegate) {
				this.didFinishActionDelegate();
			}
		}
		
		
	#endregion
  //----------------------------------------------------------------------	
	#region OnDestroy
		private void OnDestroy()
		{
			// References are only nulled here; the objects themselves are not destroyed.
			this._messageWindow = null;
			this._messageWindowView = null;
			this._player = null;
			this._playerView = null;
			this._bg = null;
			this._bigreward = null;
			this._bigRewardView = null;
			this._bigrewardDemo = null;
			this._bigrewardDemoTxt = null;
			this._bigRewardDemoText = null;
			
			this._dropBoxObjects = null;
			this._goldTrophyView = null;
			this._silverTrophyView = null;
			this._bronzeTrophyView = null;
			this._missionClearView = null;
			
			this._modal = null;
			this._collider = null;
			
			this._messageWindow0 = null;
		    this._messageWindowView0 = null;
		    this._modalTop = null;

			// Every remaining recorded path releases one reference, so repeated entries release
			// once each.
			if( this._referenceSSObjectPathList != null && this._referenceSSObjectPathList.Count > 0 ) {
				foreach( string path in this._referenceSSObjectPathList ) {
					DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(path,"DialogUIController_"+ path);
				}
				
				this._referenceSSObjectPathList = null;
			}
			
		}
		
		#endregion
	//------------------------------------------------------------------------
	#region extended functions
		
		//吹き出し内のラベルをパス付きで取得
		public string GetMessageWindowPass()
		{
		  if (null != this._messageWindow) {
			// Builds the hierarchy path by prepending each parent's name; a window "Win" under
			// "Panel" under "UI Root" gives "UI Root/Panel/Win". Returns null without a window.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(this._messageWindow.name);
			
			bool isRoot = false;
			Transform t = this._messageWindow.transform.parent;
			while(!isRoot){
				if( t != null ) {
					sb.Insert(0, string.Format("{0}/", t.gameObject.name) );
					t = t.parent;
					}else{
					isRoot = true;
				}
			}
			return sb.ToString();
		  }
          return null;
		}
		
		//吹き出し内のラベルを取得
		public string GetMessageWindowText()
		{
			if(null != this._messageWindow)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// GetComponentsInChildren skips inactive objects by default, so hidden labels are
				// left out; texts are joined with "/", for example "Hello/Yes/No".
				UILabel[] labls = this._messageWindow.GetComponentsInChildren<UILabel>();
				if( labls != null && labls.Length > 0 ){
					int index = 0;
					foreach( UILabel label in labls ) {
						if(index > 0)
						{
							sb.Append("/");
						}
						sb.Append(label.text);
						index++;
					}
					return sb.ToString();
				}
			}
			return null;
		}
		
		
        //--------------------------------------------------
        //メッセージウィンドウ（一番上）
        //--------------------------------------------------

				//会話開始
        public void ShowMessageWindowWithTextTop(GameObject pannel0, Dictionary<string, string> arguments, bool isAddingFromLua = false, bool isDungeon = false)
		{
			// An error is logged if a parked window or handler remains from an earlier top window,
			// but the call goes on and overwrites the slots.
			if ((this._didPressMessageWindowDelegate0 != null)
				||((UnityEngine.Object)this._messageWindowView0 != null)
				||((UnityEngine.Object)this._messageWindow0 != null)) {
                Debug.LogError("@@@ ShowMessageWindowWithTextTop: WINDOW REMAINED!!");
            }
            // The current window and handler are parked and the current slots emptied, so the
            // rebuild below neither destroys nor reuses the lower window.
            this._didPressMessageWindowDelegate0 = didPressMessageWindowDelegate;
            this._messageWindowView0             = this._messageWindowView;
            this._messageWindow0                 = this._messageWindow;
            this._messageWindowView              = null;
            this._messageWindow                  = null;
			
			GameObject pannel = pannel0;
			// The default panel is the room's top panel, moved to x 0, y 0 with its z kept.
			if (pannel == null) {
				// デフォルトはRoomViewControllerのtopPannelPrefに表示する
				pannel = RoomViewController.GetInstance().topPannelPref;
				pannel.transform.localPosition = new Vector3(0.0f, 0.0f, pannel.transform.localPosition.z);
			}
			
            // For a first top window _isTopActive is still false here, so the escape and recover
            // steps inside do nothing.
            this.ShowMessageWindowWithText(pannel, arguments, isAddingFromLua, isDungeon);
			if (pannel0 == null) {
	            GameObject t = this._messageWindowView.gameObject;
	            // Windows on the default panel are enlarged three times in x and y.
	            t.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
            }
            // didPressMessageWindowDelegateTop has to be set before this call, since it becomes
            // the current handler here.
            this.didPressMessageWindowDelegate = this.didPressMessageWindowDelegateTop;
            this._messageWindowViewTop           = this._messageWindowView;
            this._messageWindowTop               = this._messageWindow;
            // From here on, every lower-window rebuild goes through the escape and recover swap.
            this._isTopActive                  = true;
        }

        public void ShowMessageTop(Dictionary<string, string> arguments)
        {
            // Works on the current window, which is the top window while one is active.
            this.ShowMessage(arguments);
        }

        //--------------------------------------
        /*
         * ウィンドウ破棄
         */
        public void DestroyWindowTop(){
            // Destroys whatever is current, which is the top window while one is active, then
            // restores the parked lower window and its handler and clears all top and parked
            // slots.
            this.ClearMessageText();

            if (null != this._messageWindow) {
                UnityEngine.Object.Destroy(this._messageWindow);
            }
            this._messageWindow = this._messageWindow0;
            this._messageWindowView = this._messageWindowView0;
            this.didPressMessageWindowDelegate = this._didPressMessageWindowDelegate0;

            this._messageWindow0 = null;
            this._messageWindowView0 = null;
            this._didPressMessageWindowDelegate0 = null;

            this._messageWindowTop = null;
            this._messageWindowViewTop = null;
            this.didPressMessageWindowDelegateTop = null;

            this._isTopActive = false;
        }


        //モーダル（一番上）
        public void AddModalTop()
        {
            RemoveModalTop();

                UnityEngine.Object prefBg = FileUtility.LoadResource(bgPrefName);

            GameObject pannel = RoomViewController.GetInstance().roomAlertPannelPref;

            this._modalTop = NGUITools.AddChild(pannel, prefBg as GameObject);
            this._modalTop.GetComponent<UITexture>().color = new Color(0, 0, 0, 0.6f);
        }

        public void RemoveModalTop() {
            if ( this._modalTop != null ) {
                UnityEngine.Object.Destroy(this._modalTop);
                this._modalTop = null;
            }
        }
		
		/// <summary>
		/// Swaps the top window out before a lower window is rebuilt. Putting the parked lower
		/// window into _messageWindow here stops the caller from destroying the top window and
		/// lets it destroy the old lower window instead.
		/// RecoverTopWindow must run after the rebuild to put the top window back.
		/// </summary>
		private void EscapeTopWindow()
		{
			if (this._isTopActive == true) {
	            // With a top window active, anything in the "0" slots is the parked lower window.
	            // It is moved back into the current slots so the caller destroys it before the
	            // rebuild.
	            if ((this._didPressMessageWindowDelegate0 != null)
					||((UnityEngine.Object)this._messageWindowView0 != null)
					||((UnityEngine.Object)this._messageWindow0 != null)) {
	                Debug.LogError("@@@ EscapeTopWindow: UNEXPECTED STATUS!!");
	            }
				
	            this._messageWindow = this._messageWindow0;
	            this._messageWindowView = this._messageWindowView0;
	            this.didPressMessageWindowDelegate = this._didPressMessageWindowDelegate0;
	            this._messageWindow0 = null;
	            this._messageWindowView0 = null;
	            this._didPressMessageWindowDelegate0 = null;
			}
		}
		
		private void RecoverTopWindow()
		{
			// Inverse of EscapeTopWindow: the freshly built lower window and its handler go into
			// the "0" slots and the stored top window becomes current again.
			if (this._isTopActive == true) {
	            this._messageWindow0               = this._messageWindow;
	            this._messageWindowView0           = this._messageWindowView;
	            this._didPressMessageWindowDelegate0 = this.didPressMessageWindowDelegate;
				
	            this._messageWindow                = this._messageWindowTop;
	            this._messageWindowView            = this._messageWindowViewTop;
	            this.didPressMessageWindowDelegate = this.didPressMessageWindowDelegateTop;
			}
		}
	
	#endregion
  //------------------------------------------------------------------------
		}
