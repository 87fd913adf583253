using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SaveData;
using TownData;

/// <summary>
/// エスケープ時の演出処理に使うパラメータ.
/// </summary>
public struct EscapeAnimationInfo {
	public bool isThiefSet;
	public int dropNum;
	public string weapon;
	public string helmet;
	public string armor;
	public string shield;
	public PlayerView.eAnim thiefAnimType;
	public bool hasDropBonus;
	public bool isAllTreasureLost;
	public bool isDeadPlayer;
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public EscapeAnimationInfo(bool isThief, int num, string w, string h, string a, string s, PlayerView.eAnim type, bool hdb, bool atl, bool dp)
	{
		isThiefSet = isThief;
		dropNum = num;
		weapon = w;
		helmet = h;
		armor = a;
		shield = s;
		thiefAnimType = type;
		hasDropBonus = hdb;
		isAllTreasureLost = atl;
		isDeadPlayer = dp;
	}
}

/// <summary>
/// 報酬画面にてタブと表示するボックス/アイテム/御札の情報.
/// </summary>
public class RewardContentsInfo
{
	public string itemID;
	public string actualItemID;
	public TileTreasureInfo.eRare rare;
	public bool isDropItem;
	public bool isBossReward;

	public RewardContentsInfo(string iID, string aID, TileTreasureInfo.eRare r, bool drop, bool boss = false) 
	{
		itemID = iID;
		actualItemID = aID;
		rare = r;
		isDropItem = drop;
		isBossReward = boss;
	}
}

/// <summary>
/// 報酬画面にてタブと表示するトロフィーの情報.
/// </summary>
public struct RewardTrophyItemInfo
{
	public string contentsID;
	public string name;
	public string icon;
	public string sort;
	public int rare;
	public string actualItemID; // トロフィー由来の場合は使われない

	public RewardTrophyItemInfo(string c, string n, string i, string s, int r, string a = "")
	{
		contentsID = c;
		name = n;
		icon = i;
		sort = s;
		rare = r;
		actualItemID = a;
	}
}

/// <summary>
/// Room報酬画面ステートマシン.
/// </summary>
public class RoomRewardState : StateMachine
{
	/// <summary>
	/// Seconds of unscaled time a dialog stays open during fast-forward before it is tapped
	/// automatically.
	/// </summary>
	private const float SKIP_DIALOG_COUNT = 0.7f;

	private EscapeAnimationInfo _escapeAnimationInfo   = default(EscapeAnimationInfo);
	private List<RewardContentsInfo> _rewardContentsInfoList = new List<RewardContentsInfo>();
	private string _acquisitionTrophyName              = null;
	/// <summary>
	/// Only one trophy item is held; setting it again replaces the earlier one.
	/// </summary>
	private RewardTrophyItemInfo _rewardTrophyItemInfo = default(RewardTrophyItemInfo); // 現状、一つしか存在しない

	private int _specialDropKakeraCount  = 0;
	private int _specialDropOnigiriCount = 0;
	private int _specialDropDungeonKeyCount = 0;
	private int _specialDropSoukoCount = 0;
	/// <summary>
	/// Null, not empty, means no entries; the start state checks for null before iterating.
	/// </summary>
	private Dictionary<string, int> _specialDropCustomDungeonKeyCountDictionary = null;
	private Dictionary<string, int> _specialDropEventItemCountDictionary = null;
	private int _totalSpecialDropKakeraCount = 0;
	private int _startGameGp = 0;
	
	private float currentSkipDialogCount = 0f;
	private bool _isLockFastForwardMode = false;

	#region - Public

	public EscapeAnimationInfo escapeAnimationInfo {
		get {
			return _escapeAnimationInfo;
		}
		set {
			_escapeAnimationInfo = value;
		}
	}

	public List<RewardContentsInfo> rewardContentsInfoList {
		get {
			return _rewardContentsInfoList;
		}
	}

	public string acquisitionTrophyName {
		get {
			return _acquisitionTrophyName;
		}
		set {
			_acquisitionTrophyName = value;
		}
	}

	public RewardTrophyItemInfo rewardTrophyItemInfo {
		get {
			return _rewardTrophyItemInfo;
		}
		set {
			_rewardTrophyItemInfo = value;
		}
	}

	public int specialDropKakeraCount {
		get {
			return _specialDropKakeraCount;
		}
	}

	public int specialDropOnigiriCount {
		get {
			return _specialDropOnigiriCount;
		}
	}

	public int specialDropDungeonKeyCount {
		get {
			return _specialDropDungeonKeyCount;
		}
	}

	public int specialDropSoukoCount {
		get {
			return _specialDropSoukoCount;
		}
	}

	public Dictionary<string, int> specialDropCustomDungeonKeyCountDictionary {
		get {
			return _specialDropCustomDungeonKeyCountDictionary;
		}
	}

	public Dictionary<string, int> specialDropEventItemCountDictionary {
		get {
			return _specialDropEventItemCountDictionary;
		}
	}

	public int totalSpecialDropKakeraCount {
		get {
			return _totalSpecialDropKakeraCount;
		}
		set {
			_totalSpecialDropKakeraCount = value;
		}
	}

	public int startGameGp {
		get {
			return _startGameGp;
		}
		set {
			_startGameGp = value;
		}
	}

	#endregion

	/// <summary>
	/// Raises the state enter event.
	/// </summary>
	protected override void EvStateEnter()
	{
		// ドロップによる現在地カレンダーの表示更新を間に合わせるための対応.
		iTween.RemoveNullReferenceObject();

		// ステータス表示
		RoomViewController.GetInstance().statusView.Hide();
		EventSequenceFunctions.GetInstance().ExcuteEventFadeOut("0", "1000", "4000");

		// 鍵/石数
		_specialDropKakeraCount  = GameState.GetInstance().GetPlayer().specialDropKakeraCount;
		// Reset on every entry so totals from an earlier run are not carried over.
		_totalSpecialDropKakeraCount = 0;
		_specialDropOnigiriCount = GameState.GetInstance().GetPlayer().specialDropOnigiriCount;
		_specialDropDungeonKeyCount = GameState.GetInstance().GetPlayer().specialDropDungeonKeyCount;
		_specialDropSoukoCount = GameState.GetInstance().GetPlayer().specialDropSoukoCount;

		_specialDropCustomDungeonKeyCountDictionary = null;
		if (GameState.GetInstance().GetPlayer().specialDropCustomDungeonKeyCountDictionary.Count > 0) {
			// Copied so later changes to the player's dictionary do not alter what this run
			// displays.
			_specialDropCustomDungeonKeyCountDictionary = new Dictionary<string, int>(GameState.GetInstance().GetPlayer().specialDropCustomDungeonKeyCountDictionary);
		}

		_specialDropEventItemCountDictionary = null;
		if (GameState.GetInstance().GetPlayer().specialDropEventItemCountDictionary.Count > 0) {
			_specialDropEventItemCountDictionary = new Dictionary<string, int>(GameState.GetInstance().GetPlayer().specialDropEventItemCountDictionary);
		}
		
		currentSkipDialogCount = 0f;
		// A finger already down when the state starts must be lifted before fast-forward can
		// start, so a held touch from the dungeon does not carry over.
		this._isLockFastForwardMode = Input.touchCount > 0;

		ChangeSubState("RoomRewardInitState");
	}
	
	/// <summary>
	/// Raises the state exit event.
	/// </summary>
	protected override void EvStateExit()
	{
		// Always resets speed to 1 on exit, whatever the sub-state was, so fast-forward never
		// leaks out of the reward flow.
		App.GetInstance().SetFastForwardMode(false, delegate() {
			RoomViewController.GetInstance().SetActiveRoomFastForwardObject(false);
		}, 1f, 1f, 1f);
		// Cleared on exit; later code reading rewardType sees null until it is set again.
		RoomState.GetInstance().rewardType = null;
	}

	/// <summary>
	/// 状態遷移を実行.
	/// 休息室固有の状態遷移を挟む場合に使用.
	/// </summary>
	public void ChangeIdleState()
	{
		PlayerParamsManager.GetInstance().SetCheckCleanupEnableOnLocal();

		// Order sets priority: a ready event beats a sweep request, which beats forced news; idle
		// is the fallback.
		if (SaveDataManager.GetInstance().EventControl.CheckEventReadyThenCall()) {
			RoomViewController.GetInstance().ResetDuckSignal();
			RoomState.GetInstance().ResetPlayableEventName();
			ChangeState("RoomPlayPlayableEventState");
		}
		else if (RoomState.GetInstance().isPlaySweepEventRequest) {
			ChangeState("RoomPlaySweepEventState");
		}
		else if (PlayerParamsManager.GetInstance().IsAnnouncementForce(false)) {
			ChangeState("RoomNewsState");
		}
		else {
			ChangeState("RoomIdleState");
		}
	}

	void Update () {
		if (_isLockFastForwardMode && Input.touchCount == 0) {
			_isLockFastForwardMode = false;
		}
		if (IsEnableFastForwardMode()) {
			// Safe because IsEnableFastForwardMode returns true only when touchCount is greater
			// than 0.
			TouchPhase touchPhase = Input.GetTouch(0).phase;
			if (!App.GetInstance().IsFastForwardMode()) {
				// A touch in the Began phase does not yet start fast-forward; it must be held or
				// moved.
				if (touchPhase == TouchPhase.Moved || touchPhase == TouchPhase.Stationary) {
					App.GetInstance().SetFastForwardMode(true, delegate() {
						RoomViewController.GetInstance().SetActiveRoomFastForwardObject(true);
					}, 3f, 3f, 3f);
				}
			}
		}
		else {
			if (App.GetInstance().IsFastForwardMode()) {
				App.GetInstance().SetFastForwardMode(false, delegate() {
					RoomViewController.GetInstance().SetActiveRoomFastForwardObject(false);
				}, 1f, 1f, 1f);
			}
		}
		
		if (Time.timeScale > 1.0f) {
			if (DialogController.GetInstance().dialogUI.IsShowWindow() && !DialogController.GetInstance().dialogUI.isAnimateTextMode) {
				// Dividing by timeScale turns scaled delta back into real time, e.g. at timeScale
				// 3 a 0.05 delta adds about 0.0167, so the 0.7 s wait is in real seconds.
				currentSkipDialogCount += Time.deltaTime / Time.timeScale;
				if (currentSkipDialogCount >= SKIP_DIALOG_COUNT) {
					currentSkipDialogCount = 0.0f;
					// Counting pauses while text animates; the counter restarts after each auto
					// tap.
					DialogController.GetInstance().dialogUI.DidPressTapArea();
				}
			}
			else {
				currentSkipDialogCount = 0f;
			}
		}
		else {
			currentSkipDialogCount = 0f;
		}
	}

	private bool IsEnableFastForwardMode()
	{
		if (this._isLockFastForwardMode) {
			return false;
		}

		StateMachine state = GetCurrentSubState();
		string stateName = state != null ? state.gameObject.name : string.Empty;

		// Init and connect never fast-forward; the event state allows it only when the event
		// sequence permits.
		if (stateName == "RoomRewardInitState"
		    || (stateName == "RoomRewardPlayEventState" && !EventSequenceFunctions.GetInstance().isEnableEventFastForwardMode)
		    || stateName == "RoomRewardConnectState"
		) {
			return false;
		}

		return Input.touchCount > 0;
	}

}
