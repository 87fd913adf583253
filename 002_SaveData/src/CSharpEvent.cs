/*
 * Base class for scripted events run from C#. A subclass receives its type and options through
 * SetProperty and supplies OnInit, the OnEnter coroutine and OnExit. The base class's Update turns
 * a touch-hold into fast-forward when m_IsEnableFastFowardMode is set. The static helpers drive UI
 * shared by event scripts: message and dialog windows, voice playback through Lua, and the
 * "adventurer" actor with its HP bar and heal effect. That shared state lives in static fields, so
 * every event instance sees the same values; the window helpers raise s_bMessageWindowActive and
 * their close callbacks clear it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CSharpEvent : MonoBehaviour
{
	// EventData(CSV)カテゴリ列挙
	public enum eCS_EVENT_TYPE
	{
		/// <summary>
		/// INVALID is -1, so the listed event kinds count up from 0; m_eType holds INVALID until
		/// SetProperty assigns a real kind.
		/// </summary>
		INVALID = -1,

		HARAHERI_ADVENTURER_ENTER,			// ハラヘリ冒険者：登場
		HARAHERI_ADVENTURER_EXIT,			// ハラヘリ冒険者：退場
		HARAHERI_ADVENTURER_DUNGEON,		// ハラヘリ冒険者：ダンジョン導線
		CREDIT,								// スタッフロール
	}

	// ハラヘリ冒険者：カメラ位置
	public const string _HA_CAMERA_HOME_X = "0";
	/// <summary>
	/// These positions are kept as strings; _HA_CAMERA_HOME_X, for example, is passed as the string
	/// position argument to ActorManager.AddActor when the adventurer actor is created.
	/// </summary>
	public const string _HA_CAMERA_HOME_Y = "0";
	public const string _HA_CAMERA_BASE_X = "-380";
	public const string _HA_CAMERA_BASE_Y = "0";

	//異世界ガチャの合流位置
	public const string _HA_GACHA_X = "42";
	public const string _HA_GACHA_Y = "24";
	public const string _HA_GACHA_Z = "2000";

	// 場所別退場位置
	public const string _HA_EXIT_X0 = "44";
	public const string _HA_EXIT_X = "56";
	public const string _HA_EXIT_Y = "-4";
	public const string _HA_EXIT_Z = "0";

	public const string _HA_EXIT_X_U = "57";
	public const string _HA_EXIT_Y_U = "-2";
	public const string _HA_EXIT_Z_U = "99";
	public const string _HA_EXIT_X_D = "56";
	public const string _HA_EXIT_Y_D = "-8";
	public const string _HA_EXIT_Z_D = "100";

	// 登場位置
	public const string _HA_BASE_X = "56";
	public const string _HA_BASE_Y = "-12";
	public const string _HA_BASE_Z = "200";
	public const string _HA_BASE_SX = "1.00";
	public const string _HA_BASE_SY = "1.00";
	public const string _HA_DETAIL_X = "28";
	public const string _HA_DETAIL_Y = "-11";			// 「深度50」と同じ位置
	public const string _HA_DETAIL_Z = "1001";
	public const string _HA_DETAIL_SX = "0.75";
	public const string _HA_DETAIL_SY = "0.75";
	public const string _HA_JUMP_H = "16";				// 腰に着ける場合の腰浮遊量
	public const string _HA_BATTLE_X = "70";
	public const string _HA_BATTLE_Y = "-11";
	public const string _HA_CLOUD_X = "69";
	public const string _HA_CLOUD_Y = "0";
	public const string _HA_CLOUD_Z = "1003";
	public const string _HA_LEVEL_UP_X = "70";			// レベルアップ時の登場位置
	public const string _HA_LEVEL_UP_Y = "20";
	public const string _HA_LEVEL_UP_Z = "1005";
	public const string _HA_REWARD_X = "48";			// ダンジョン報酬取得時の登場位置
	public const string _HA_REWARD_Y = "-10";

	// ハラヘリ冒険者HPバー位置
	public const int _HA_HP_BAR_Y = 13;	// 13.0f
	/// <summary>
	/// SetHaraheriAdventurerHpBarDepth treats any negative depth as "hide";
	/// CreateHaraheriAdventurer also writes this -1 directly into the bar's panel depth as its
	/// starting value.
	/// </summary>
	public const int _HA_HP_BAR_DEPTH_FOR_EXIT = -1;
	public const int _HA_HP_BAR_DEPTH_FOR_ENTER = 70;
	public const int _HA_HP_BAR_DEPTH_FOR_DETAIL = 70;

	// ハラヘリ冒険者回復エフェクトの深度
	public const int _HA_HEAL_EFFECT_DEPTH = 100;

	/// <summary>
	/// Static, so shared by every CSharpEvent instance and kept after a single event ends.
	/// ReleaseHaraheriAdventurer destroys the objects these fields hold, while ResetStatic only
	/// forgets them.
	/// </summary>
	protected static string s_strCurHaraheriAdventurerId = null;								// ハラヘリ冒険者ID

	protected static GameObject s_objHaraheriAdventurer = null;									// ハラヘリ冒険者オブジェクト
	protected static GameObject s_objHaraheriAdventurerHpBar = null;							// ハラヘリ冒険者HPバーオブジェクト
	protected static GameObject s_objHaraheriAdventurerHealEffect = null;						// ハラヘリ冒険者回復エフェクトオブジェクト
	protected static HPBarView s_scriptHaraheriAdventurerHpBar = null;							// ハラヘリ冒険者HPバースクリプト
	protected static UIPanel s_panelHaraheriAdventurerHpBar = null;								// ハラヘリ冒険者HPバーパネル
	/// <summary>
	/// Last gauge value on the 0-100 scale set up at creation; the next value is compared against
	/// it to decide whether the bar animates.
	/// </summary>
	protected static int s_nHaraheriAdventurerCurHp = 0;										// ハラヘリ冒険者HQバー用の現在HP

	protected static bool s_bMessageWindowActive = false;										// メッセージウィンドウの表示が終わるまで待機する場合： true

	/// <summary>
	/// 0 or 1, depending on which StartMessageWindowAsDialog callback ran last; read through
	/// GetMessageWindowSelected.
	/// </summary>
	protected static int s_nMessageWindowSelected = 0;											// メッセージウィンドウ選択肢処理の結果選択データ

	/// <summary>
	/// Filled in by SetProperty together with m_strOption and m_nOption.
	/// </summary>
	protected eCS_EVENT_TYPE m_eType = eCS_EVENT_TYPE.INVALID;

	protected string m_strOption = string.Empty;

	protected int m_nOption;

	// 長押し早送りモードの適用可不可
	protected bool m_IsEnableFastFowardMode = false;

	//-------------------------------------------------------------------------------------------
	//
	// C#のCSV実行制御
	//
	//-------------------------------------------------------------------------------------------
	//-----------------------------------------------------
	// セットプロパティ
	//-----------------------------------------------------
	public void SetProperty(eCS_EVENT_TYPE type, string strOption, int numOption)
	{
		m_eType = type;
		m_strOption = strOption;
		m_nOption = numOption;
	}
	
	//-----------------------------------------------------
	// 初期化
	//-----------------------------------------------------
	public virtual void OnInit()
	{
	}
	
	//-----------------------------------------------------
	// スタート＆待機
	//-----------------------------------------------------
	public virtual IEnumerator OnEnter()
	{
		// The base version only waits 0.1 seconds and then ends itself through OnExit;
		// CSharpEventCredit overrides both methods to run its own sequence.
		yield return new WaitForSeconds(0.1f);
		// スタート処理
		OnExit();
	}
	
	//-----------------------------------------------------
	// 終了
	//-----------------------------------------------------
	public virtual void OnExit()
	{
	}

	/// <summary>
	/// Runs every frame. While fast-forward is enabled and a touch is down,
	/// SetFastForwardMode(true, ...) with 3.0 rates is requested again on each frame. After release
	/// it only resets when App reports that fast-forward is currently on, so frames at normal speed
	/// make no extra calls.
	/// </summary>
	private void Update ()
	{
		// 長押し押下中

		if (m_IsEnableFastFowardMode == false) { return; }
		
		if (IsTapScreen() == true)
		{
			// 倍速状態にする
			App.GetInstance ().SetFastForwardMode (true, () => {
				// 倍速時に、倍速ガールの表示を行う
				RoomViewController.GetInstance ().SetActiveRoomFastForwardObject (true);
			}
			, 3.0f, 3.0f, 3.0f);
		}
		else
		{
			// 押下が外れたら、FFモードを外して、通常速度に戻す
			if (App.GetInstance ().IsFastForwardMode () == true) 
			{
				ResetFastFowardMode ();
			}
		}
	}
	
	// 倍速状態を、解除して、通常速度に戻す
	public void ResetFastFowardMode ()
	{
		// Puts all three rates back to 1.0 and hides the room's fast-forward object through the
		// callback; the BGM pitch is restored separately below.
		App.GetInstance ().SetFastForwardMode (false, () => {
			RoomViewController.GetInstance ().SetActiveRoomFastForwardObject (false);
		}
		, 1.0f, 1.0f, 1.0f);

		// BGMのピッチを戻す
		DRAudioManager.GetInstance ().SetBGMPitch (1.0f);
	}

	// タッチ判定
	private bool IsTapScreen ()
	{
		// Any touch count above zero counts as held; mouse input is not checked.
		return Input.touchCount > 0;
	}

	//-------------------------------------------------------------------------------------------
	//
	// イベント・サブ
	//
	//-------------------------------------------------------------------------------------------
	//-----------------------------------------------------
	// プレイ停止・再開
	//-----------------------------------------------------
	public static void SetPlayable(bool flag)
	{
		// isGamePlayable stores the flag as given, while the saved "event_demo_playing" flag
		// stores its inverse as a string: SetPlayable(false) writes "true".
		EventSequenceFunctions.GetInstance().isGamePlayable = flag;
		DebugUtility.updatePlayableHistory(true);
		
		string strFlag = (flag == true) ? "false" : "true";
		SaveDataManager.GetInstance().Flag.setVal("event_demo_playing", strFlag);
	}
	
	//-----------------------------------------------------
	// メッセージウィンドウ：通常
	//-----------------------------------------------------
	public static void StartMessageWindow(string mess,
										  string position = "bottom", int addY = 0,
										  bool isAuto = false, float delay = 0.0f, bool isAnimOff = false)
	{
		// フラグオン
		s_bMessageWindowActive = true;
		
		// プレイ停止
		DebugUtility.updateForcePlayableHistory(false, true);

		// Each "[page]" token ends a page. StringSplitOptions.None keeps empty pieces, so
		// "A[page][page]B" gives three pages "A", "", "B"; text without the token is a single
		// page.
		string[] arrStrMessage = { "[page]" };
		string[] arrMessageSplit = mess.Split(arrStrMessage, StringSplitOptions.None);
		
		// アニメを止める場合
		if (isAnimOff == true)
		{
			// The forced animation-off switch is raised only around the ShowCommonWindow call and
			// lowered right after it, so only what that call sets up sees it.
			MessageWindowTypoEffect.SetForceAnimationOff(true);
		}

		// addY is given in steps of 8, so addY 2 shifts the window by 16. The close callback
		// undoes this method's setup: it clears the active flag, plays the confirm SE and resumes
		// play.
		GameObject objMessage = DialogController.GetInstance().dialogUI.messagePannelPref;
		
		// ページ送りのメッセージ
		DialogController.GetInstance().ShowCommonWindow(objMessage, arrMessageSplit,
														position, addY * 8,
														isAuto, delay,
														new System.Action(() => {
			{
				// フラグオフ
				s_bMessageWindowActive = false;
				// SEを鳴らす
				DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
				// プレイ開始
				DebugUtility.updateForcePlayableHistory(true, true);
			}
		}));

		// フォースを切る
		MessageWindowTypoEffect.SetForceAnimationOff(false);
	}

	//-----------------------------------------------------
	// メッセージウィンドウ：通常の終了
	//-----------------------------------------------------
	public static void HideMessageWindow()
	{
		// フラグオフ
		s_bMessageWindowActive = false;
		// 通常の終了
		DialogController.GetInstance().HideCommonWindow();
	}

	//-----------------------------------------------------
	// メッセージウィンドウ：ポップアップの会話としての使用（選択肢付きのコード専用）
	//-----------------------------------------------------
	public static void StartMessageWindowAsDialog(string mess, string position = "center", int addY = 0)
	{
		// フラグオン
		s_bMessageWindowActive = true;
		
		// プレイ停止
		DebugUtility.updateForcePlayableHistory(false, true);
		
		// The first callback leaves 0 in s_nMessageWindowSelected and plays the confirm SE; the
		// second leaves 1 and plays no SE. Callers can wait on IsMessageWindowActive going false
		// and then read GetMessageWindowSelected.
		DialogController.GetInstance().ShowCommonSelectWindow(null, mess,
															  position, addY * 8,
															  new System.Action(() => {
			{
				// フラグオフ
				s_bMessageWindowActive = false;
				s_nMessageWindowSelected = 0;
				// 終了
				DialogController.GetInstance().HideCommonWindow();
				// SEを鳴らす
				DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
				// プレイ開始
				DebugUtility.updateForcePlayableHistory(true, true);
			}
		}),
															  new System.Action(() => {
			{
				// フラグオフ
				s_bMessageWindowActive = false;
				s_nMessageWindowSelected = 1;
				// 終了
				DialogController.GetInstance().HideCommonWindow();
				// Both choices resume play here.
				DebugUtility.updateForcePlayableHistory(true, true);
			}
		}));
	}

	//-----------------------------------------------------
	// キューテキスト・ウィンドウ開始
	//-----------------------------------------------------
	public static void StartSerifWindow(string actorName, string animTalk, string animEnd,
										string mess0, string strEmo = "1", string strPosition = "bottom", bool isAnimOff = false)
	{
		// メッセージのケア
		string mess1 = QUABERENLuaManager.CSharpToLuaStringConverter(mess0);

		// アニメを止める場合
		if (isAnimOff == true)
		{
			MessageWindowTypoEffect.SetForceAnimationOff(true);
		}
		
		// The message is passed through CSharpToLuaStringConverter before it is handed by name to
		// the Lua function. With animation off, the emotion argument is null. The active flag is
		// raised after the call, and this method never clears it.
		MelteRen.GetInstance().CallFunction("SetKutipackVoiceForCSharp",
												actorName, animTalk, animEnd,
												mess1, (isAnimOff == false) ? strEmo : null, strPosition);
		// フォースを切る
		MessageWindowTypoEffect.SetForceAnimationOff(false);

		// メッセージ再生完了時に見るフラグ
		s_bMessageWindowActive = true;
	}

	//-----------------------------------------------------
	// キューテキスト・再生を追加
	//-----------------------------------------------------
	public static void AddVoiceEffect(string actorName, string animTalk, string animEnd,
										string strEmo = "1")
	{
		// Same Lua function, called with a null message and null position, so only the actor
		// animations and the emotion are passed; s_bMessageWindowActive is left untouched.
		MelteRen.GetInstance().CallFunction("SetKutipackVoiceForCSharp",
														actorName, animTalk, animEnd,
														null, strEmo, null);
	}

	//-----------------------------------------------------
	// キューテキスト・再生停止
	//-----------------------------------------------------
	public static void FinishVoiceEffect()
	{
		// 割り込みのボイスを再生する
		MelteRen.GetInstance().luaContext.doString("if EventSequence_MsgComplete.OnMsgComplete ~= nil then EventSequence_MsgComplete.OnMsgComplete() EventSequence_MsgComplete.OnMsgComplete = nil end");
	}

	//-----------------------------------------------------
	// メッセージウィンドウ関連のフラグ
	//-----------------------------------------------------
	public static void SetMessageWindowActive(bool flag)
	{
		s_bMessageWindowActive = flag;
	}

	public static bool IsMessageWindowActive()
	{
		return s_bMessageWindowActive;
	}

	/// <summary>
	/// Instance accessor for the static result, so any event instance sees the last dialog choice.
	/// </summary>
	public int GetMessageWindowSelected()
	{
		return s_nMessageWindowSelected;
	}

	//-----------------------------------------------------
	// ハラヘリ冒険者の生成/取得
	//-----------------------------------------------------
	public static string GetCurHaraheriAdventurerId()
	{
		return s_strCurHaraheriAdventurerId;
	}
	
	public static string GetCurHaraheriAdventurerVoiceType()
	{
		// Returns string.Empty instead of null when the master lookup for the current id finds
		// nothing.
		HaraheriAdventurerMasterData haMaster = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(s_strCurHaraheriAdventurerId);
		if (haMaster != null)
			return haMaster.voiceType;
		
		return string.Empty;
	}
	
	public static void CreateHaraheriAdventurer(string adventurerId)
	{
		// The id is replaced on every call, even when the existing "adventurer" actor and HP bar
		// are reused below.
		s_strCurHaraheriAdventurerId = adventurerId;
		
		// アクター
		Actor actor = ActorManager.GetInstance().GetActor("adventurer");
		// Master data is looked up only when no "adventurer" actor exists yet; its ssName picks
		// the actor and _HA_CAMERA_HOME_X is passed as the position.
		if (actor == null)
		{
			HaraheriAdventurerMasterData haMaster = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(adventurerId);
			actor = ActorManager.GetInstance().AddActor("adventurer", haMaster.ssName, _HA_CAMERA_HOME_X);
		}
		
		// The HP bar is built once per adventurer object; a later call with another id keeps the
		// existing bar and its gauge.
		if (s_objHaraheriAdventurer == null)
		{
			// オブジェクト
			s_objHaraheriAdventurer = actor.GetActorObj();

			// HPバー
			GameObject objHpBar = FileUtility.LoadResource("Prefabs/Game/HPBarInfo") as GameObject;
			s_objHaraheriAdventurerHpBar = NGUITools.AddChild(s_objHaraheriAdventurer, objHpBar);
			s_objHaraheriAdventurerHpBar.SetActive(true);
			s_scriptHaraheriAdventurerHpBar = s_objHaraheriAdventurerHpBar.GetComponent<HPBarView>();
			s_scriptHaraheriAdventurerHpBar.SetPosition(0, _HA_HP_BAR_Y);
			s_scriptHaraheriAdventurerHpBar.isShowHPLabel = true;
			s_scriptHaraheriAdventurerHpBar.isCenterHPLabel = true;
			
			// ゲージの初期化
			s_nHaraheriAdventurerCurHp = 100;
			// The bar starts full at 100/100. Then SetHaraheriAdventurerHpBarGauge(10) runs
			// against the stored 100: since 100 > 10 the drop animates, the stored value becomes
			// 10, and because 10 <= 30 the blink starts.
			s_scriptHaraheriAdventurerHpBar.SetHPInfo(100, 100, MonsterMasterData.eMonsterSize.Small, false);
			SetHaraheriAdventurerHpBarGauge(10);
		
			// パネル
			s_panelHaraheriAdventurerHpBar = s_objHaraheriAdventurerHpBar.AddComponent<UIPanel>();
			// The panel is added after the gauge setup and starts at depth -1;
			// SetHaraheriAdventurerHpBarDepth later sets the depth at which the bar is shown.
			s_panelHaraheriAdventurerHpBar.depth = _HA_HP_BAR_DEPTH_FOR_EXIT;
		}
	}

	public static void ReleaseHaraheriAdventurer()
	{
		// Destroys the panel component, the HP bar object and the heal effect, then drops every
		// reference and the actor. Unlike ResetStatic, it leaves the stored HP and the
		// message-window state as they are.
		if (s_panelHaraheriAdventurerHpBar != null)
			GameObject.Destroy(s_panelHaraheriAdventurerHpBar);
		if (s_objHaraheriAdventurer != null)
			GameObject.Destroy(s_objHaraheriAdventurerHpBar);
		if (s_objHaraheriAdventurerHealEffect != null)
			GameObject.Destroy(s_objHaraheriAdventurerHealEffect);
		
		s_strCurHaraheriAdventurerId = null;
		
		s_objHaraheriAdventurer = null;
		s_objHaraheriAdventurerHpBar = null;
		s_objHaraheriAdventurerHealEffect = null;
		s_scriptHaraheriAdventurerHpBar = null;
		s_panelHaraheriAdventurerHpBar = null;
		
		ActorManager.GetInstance().DestroyActor("adventurer");
	}

	//-----------------------------------------------------
	// タイトル・ロックダンジョン用インプット
	//-----------------------------------------------------
	protected void CreateTitleLockDungeonInput()
	{
		// アクター
		Actor actor = ActorManager.GetInstance().GetActor("titleAlrelin");
		if (actor == null)
		{
			// The "titleAlrelin" actor is added only when absent, so repeated calls keep a single
			// actor; ReleaseTitleLockDungeonInput removes it by the same name.
			actor = ActorManager.GetInstance().AddActor("titleAlrelin", "yamadaroom", "162" /*眠り山田*/);
		}
	}
		
	protected void ReleaseTitleLockDungeonInput()
	{
		// 自前のアクターの破棄
		ActorManager.GetInstance().DestroyActor("titleAlrelin");
	}

	//-----------------------------------------------------
	// ハラヘリ冒険者HPバーの深度変更
	//-----------------------------------------------------
	public static void SetHaraheriAdventurerHpBarDepth(int depth)
	{
		// 退場でHPバー表示しない時のdepthは、-1でHPバーは非表示にさせている。
		
		if (s_objHaraheriAdventurer != null)
		{
			// A negative depth hides the HP info and keeps the panel's previous depth; zero or
			// more shows the info and applies the depth. Nothing happens while no adventurer
			// object exists.
			if (depth < 0)
			{
				// 表示しない
				s_scriptHaraheriAdventurerHpBar.SetActiveHPInfo(false);
			}
			else
			{
				s_scriptHaraheriAdventurerHpBar.SetActiveHPInfo(true);
				s_panelHaraheriAdventurerHpBar.depth = depth;
			}
		}
	}
	
	//-----------------------------------------------------
	// ハラヘリ冒険者HPバーのゲージ
	//-----------------------------------------------------
	public static void SetHaraheriAdventurerHpBarGauge(int rate)
	{
		if (s_objHaraheriAdventurer != null)
		{
			// Only a drop animates. From 50 to 20 the bar animates and starts blinking; from 20 to
			// 40 it jumps without animation and stops blinking. The threshold of 30 is inclusive.
			bool isAnimation = (s_nHaraheriAdventurerCurHp > rate) ? true : false;
			s_scriptHaraheriAdventurerHpBar.UpdateHPInfo(s_nHaraheriAdventurerCurHp, rate, true, isAnimation);
			s_nHaraheriAdventurerCurHp = rate;
			
			// 30%以下の場合は、点滅開始
			if (s_nHaraheriAdventurerCurHp <= 30) {
				s_scriptHaraheriAdventurerHpBar.PlayBlinkBGAnimation();
			} else {
				s_scriptHaraheriAdventurerHpBar.StopBlinkBGAnimation();
			}
		}
	}
	
	//-----------------------------------------------------
	// ハラヘリ冒険者HPバーのエスケープ処理
	//-----------------------------------------------------
	public static void EscapeHaraheriAdventurerHpBarGauge(bool isUpper)
	{
		if (s_objHaraheriAdventurer != null)
		{
			// Tweens only the bar's local y, linearly over 0.2 s: to 29 when isUpper is true,
			// otherwise back to _HA_HP_BAR_Y (13).
			iTween.MoveTo(s_scriptHaraheriAdventurerHpBar.gameObject, iTween.Hash(
				"y", (isUpper == false) ? _HA_HP_BAR_Y : 29,
				"time", 0.2f,
				"islocal", true,
				"easetype", iTween.EaseType.linear));
		}
	}

	//-----------------------------------------------------
	// ハラヘリ冒険者回復エフェクト
	//-----------------------------------------------------
	public static void SetHaraheriAddventurerHealEffect(bool flag)
	{
		// Any existing effect is removed first. Passing true therefore replaces the effect instead
		// of stacking a second one, and false only removes it.
		if (s_objHaraheriAdventurerHealEffect != null)
		{
			s_objHaraheriAdventurerHealEffect.SetActive(false);
			GameObject.Destroy(s_objHaraheriAdventurerHealEffect);
			s_objHaraheriAdventurerHealEffect = null;
		}

		if (flag == false) { return; }

		GameObject objHealEffect = FileUtility.LoadResource("Particles/AdventurerHealEffect00") as GameObject;
		s_objHaraheriAdventurerHealEffect = NGUITools.AddChild(s_objHaraheriAdventurer, objHealEffect);

		// Placed as a child of the adventurer object, 8 units above its origin.
		s_objHaraheriAdventurerHealEffect.transform.localPosition = new Vector3(0, 8, 0);
		s_objHaraheriAdventurerHealEffect.SetActive(true);

		// エフェクトを手前に描画して欲しいので、追加
		UIPanel panelHealEffect = s_objHaraheriAdventurerHealEffect.AddComponent<UIPanel>();
		panelHealEffect.depth = _HA_HEAL_EFFECT_DEPTH;
	}

	//-----------------------------------------------------
	// セーブ&コンティニュー時の初期化をお願いしたい
	//-----------------------------------------------------
	public static void ResetStatic()
	{
		// Forgets every static reference without destroying the objects, and sets HP, the active
		// flag and the dialog result back to their initial values.
		s_strCurHaraheriAdventurerId = null;
		
		s_objHaraheriAdventurer = null;
		s_objHaraheriAdventurerHpBar = null;
		s_objHaraheriAdventurerHealEffect = null;
		s_scriptHaraheriAdventurerHpBar = null;
		s_panelHaraheriAdventurerHpBar = null;
		
		s_nHaraheriAdventurerCurHp = 0;

		s_bMessageWindowActive = false;
		s_nMessageWindowSelected = 0;
	}
}
