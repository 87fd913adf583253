/*
 * Builds and removes the in-dungeon NGUI overlay: status and item windows, HP bars, door labels,
 * floating damage and reward numbers, the floor start, danger, clear and game-over popups, and
 * other effects. Awake loads most prefabs from Resources up front; the rest are loaded on first
 * use or on every call. Most persistent pieces follow an Add/Get/Remove pattern in which the
 * cached field also serves as the "already shown" flag, while keyed pieces such as monster HP bars
 * and door labels are held in dictionaries. Popups that finish asynchronously store the caller's
 * Action in a field and invoke it from a tween or animation completion handler, and coroutines
 * provide timed delays and fades.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameUIView : MonoBehaviour {

	private const string UI_TOP_PREF_NAME	= "Prefabs/Game/DungeonStatusWindow";
	private const string UI_BOTTOM_PREF_NAME = "Prefabs/Game/ItemWindow";
	private const string UI_HP_BAR_PREF_NAME = "Prefabs/Game/HPBarInfo";
	private const string UI_HP_BAR_LONG_PREF_NAME = "Prefabs/Game/HPBarInfo2";
	private const string UI_TEMP_ITEM_PREF_NAME = "Prefabs/Game/TempItem";
	private const string UI_TEMP_STAR_PREF_NAME = "Prefabs/Game/TempStar";
	private const string UI_STAR_TEXT_PREF_NAME = "Prefabs/Game/StarPowerUpTexts";
	private const string UI_DOOR_TEXT_START_PREF_NAME = "Prefabs/Game/DoorText_Start";
	private const string UI_DOOR_TEXT_GOAL_PREF_NAME	= "Prefabs/Game/DoorText_Goal";
	private const string UI_DAMAGE_DISPLAY_PREF_NAME	= "Prefabs/Game/DamageDisplay";
	private const string UI_DAMAGE_DISPLAY_WEAKNESS_PREF_NAME	= "Prefabs/Game/DamageDisplay2";
	private const string UI_DAMAGE_DISPLAY_BRUTE_FORCE_PREF_NAME = "Prefabs/Game/DamageDisplay3";
	private const string UI_DAMAGE_DISPLAY_PHYSICS_DEFENSE_PREF_NAME = "Prefabs/Game/DamageDisplay4";
	private const string UI_MISS_DISPLAY_PREF_NAME	= "Prefabs/Game/MissDisplay";
	private const string UI_GUARD_DISPLAY_PREF_NAME	= "Prefabs/Game/GuardDisplay";
	private const string UI_FLASH_PREF_NAME	= "Prefabs/Game/Flash";
	private const string ITEM_RESULT_PREF_NAME = "Prefabs/Game/FloorObject_Item_Result";
	private const string UI_EXP_DISPLAY_PREF_NAME	= "Prefabs/Game/ExpDisplay";
	private const string UI_TRESURE_DISPLAY_PREF_NAME	= "Prefabs/Game/TreasureDisplay";
	private const string UI_LEVEL_UP_DISPLAY_PREF_NAME	= "Prefabs/Game/LevelUpDisplay";

	private const string UI_FLOOR_START_PREF_NAME		= "Prefabs/Game/PopUp_StageStart";

	private const string UI_FLOOR_DANGER_PREF_NAME	= "Prefabs/Game/PopUp_Danger";
	private const string UI_FLOOR_CLEAR_PREF_NAME	= "Prefabs/Game/PopUp_StageClear";
	private const string UI_FLOOR_PERFECTCLEAR_PREF_NAME = "Prefabs/Game/PopUp_PerfectClear";
	private const string UI_GAME_OVER_PREF_NAME		= "Prefabs/Game/PopUp_GameOver";
	private const string UI_OVERLAY_PREF_NAME	= "Prefabs/Common/BlackPlane";
	public const string UI_GUIDE_PREF_NAME = "Prefabs/Game/Guide";
	private const string UI_PERFECT_BONUS_STAR_PREF_NAME = "Prefabs/Game/SpecialPowerStar";
	private const string UI_MISSION_DETAIL_PREF_NAME = "Prefabs/Common/PopUp_MissionDetail";
	private const string UI_POWER_UP_SKILL_PREF_NAME = "Prefabs/Game/SkillOverlapDisplay";
	private const string UI_MONSTER_ATTENTION = "Prefabs/Game/MonsterAttention";
	private const string UI_DEBUG_UI_VIEW_PREF_NAME = "Prefabs/Game/Debug/DebugGameUIView";
	public const string UI_THIEF_SATO_PREF_NAME = "Prefabs/Game/ThiefSato";

	/// <summary>
	/// Seconds the perfect-clear popup stays up before PlayFloorPerfectClear's callback runs.
	/// DelayRemoveStarPowerUpText reuses the same span as the lifetime of the power-up text.
	/// </summary>
	private const float ON_DISPLAYED_PERFECTCLEAR_TIME = 1.5f;

	/// <summary>
	/// Default NGUI depth that AddOverlay gives the overlay texture when the caller passes no
	/// depth.
	/// </summary>
	private const int					UI_OVERLAY_DEPTH = 50;

	/// <summary>
	/// Prefab templates filled in Awake. uiTempStarPref, uiStarTextPref and uiPerfectBonusStarPref
	/// are not loaded there; each is loaded the first time the method that needs it runs.
	/// </summary>
	GameObject							uiTopPref;
	GameObject							uiBottomPref;
	GameObject							uiHPBarPref;
	GameObject							uiHPBarLongPref;
	GameObject							uiTempItemPref;
	GameObject							uiTempStarPref;
	GameObject							uiStarTextPref;
	GameObject							uiDoorTextStartPref;
	GameObject							uiDoorTextGoalPref;
	GameObject							uiDamageDisplayPref;
	GameObject							uiDamageDisplayWeaknessPref;
	GameObject							uiDamageDisplayBruteForcePref;
	GameObject							uiDamageDisplayPhysicsDefensePref;
	GameObject							uiMissDisplayPref;
	GameObject							uiGuardDisplayPref;
	GameObject							uiFlashPref;
	GameObject							itemResultPref;
	GameObject							uiExpDisplayPref;
	GameObject							uiTreasureDisplayPref;
	GameObject							uiLevelUpDisplayPref;
	GameObject							uiFloorStartPref;
	GameObject							uiFloorDangerPref;
	GameObject							uiFloorClearPref;
	GameObject							uiFloorPerfectClearPref;
	GameObject							uiGameOverPref;
	GameObject							uiOverlayPref;
	GameObject							uiGuidePref;
	GameObject							uiPerfectBonusStarPref;

	/// <summary>
	/// Live instances. A non-null field means the piece is on screen, and the Add methods use it to
	/// refuse a second copy.
	/// </summary>
	GameStatusUIView					_gameStatusUIView				= null;
	ItemInventoryView					_itemInventoryView				= null;
	HPBarView							_playerHPBarView				= null;
	PlayerTempItemView					_playerTempItemView				= null;
	PlayerTempStarView					_playerTempStarView				= null;
	StarPowerUpTextView					_starPowerUpTextView			= null;
	/// <summary>
	/// Monster HP bars keyed by the id passed to AddMonsterHPBar, with at most one bar per id.
	/// </summary>
	Dictionary<string, HPBarView>		_monsterHPBarDictionary			= new Dictionary<string, HPBarView>();
	DoorTextView						_startDoorTextView				= null;
	DoorTextView						_goalDoorTextView				= null;
	DoorTextView						_specialDoorTextView			= null;
	DoorTextView						_escapeDoorTextView				= null;
	/// <summary>
	/// Skip-door labels keyed by their floor-count string, and countdown labels keyed by fID. Both
	/// are built from the goal door text prefab.
	/// </summary>
	Dictionary<string, DoorTextView>	_skipDoorTextViewDictionary		= new Dictionary<string, DoorTextView>();
	Dictionary<string, DoorTextView>	_monsterTimeCountTextDictionary	= new Dictionary<string, DoorTextView>();
	GameObject							_uiPlayDenger					= null;

	/// <summary>
	/// Parts root of the SpriteStudio animation that PlayFloorDangerUnique builds. Its transform
	/// parent is the generated root object, and that parent is what gets destroyed.
	/// </summary>
	Script_SpriteStudio_PartsRoot		floorDangerUniqueSSPartsRoot	= null;

	GameObject							_uiFloorClear					= null;
	GameObject 							_uiFloorPerfectClear			= null;
	GameObject							_uiGameOver						= null;
	GameObject							_uiOverlay						= null;
	GuideView							_dungeonGuideView				= null;
	PerfectBonusStarView				_perfectBonusStarView			= null;
	ItemContentView						_floorPickUpContentView			= null;
	GameObject							_monsterAttention				= null;
	ThiefSatoView						_thiefSatoView					= null;
	DebugGameUIView _debugGameUIView						= null;

	/// <summary>
	/// Continuations held from each Play call until the matching finish handler fires.
	/// </summary>
	Action 								playDangerCallback				= null;
	Action 								playDangerUniqueCallback		= null;
	Action 								floorClearCallback				= null;
	Action 								floorPerfectClearCallback		= null;
	Action 								gameOverCallback				= null;
	/// <summary>
	/// Fade coroutine started by RemoveMonsterAttention, kept so AddMonsterAttention can stop it.
	/// </summary>
	IEnumerator monsterAttentionCoroutine = null;

	/// <summary>
	/// Asset path of the current unique danger animation, kept so the end handler can release the
	/// same reference it loaded.
	/// </summary>
	string floorDangerUniqueSSPath = null;

	/// <summary>
	/// Unity runs Awake when the component is created, so these loads complete before any Add or
	/// Play call reads the prefab fields. Each result is cast with as, so a path that resolves to
	/// something other than a GameObject leaves its field null.
	/// </summary>
	void Awake() {
		uiTopPref					= FileUtility.LoadResource(UI_TOP_PREF_NAME) as GameObject;
		uiBottomPref				= FileUtility.LoadResource(UI_BOTTOM_PREF_NAME) as GameObject;
		uiHPBarPref					= FileUtility.LoadResource(UI_HP_BAR_PREF_NAME) as GameObject;
		uiHPBarLongPref				= FileUtility.LoadResource(UI_HP_BAR_LONG_PREF_NAME) as GameObject;
		uiTempItemPref				= FileUtility.LoadResource(UI_TEMP_ITEM_PREF_NAME) as GameObject;
		uiDoorTextStartPref			= FileUtility.LoadResource(UI_DOOR_TEXT_START_PREF_NAME) as GameObject;
		uiDoorTextGoalPref			= FileUtility.LoadResource(UI_DOOR_TEXT_GOAL_PREF_NAME) as GameObject;
		uiDamageDisplayPref			= FileUtility.LoadResource(UI_DAMAGE_DISPLAY_PREF_NAME) as GameObject;
		uiDamageDisplayWeaknessPref	= FileUtility.LoadResource(UI_DAMAGE_DISPLAY_WEAKNESS_PREF_NAME) as GameObject;
		uiDamageDisplayBruteForcePref = FileUtility.LoadResource(UI_DAMAGE_DISPLAY_BRUTE_FORCE_PREF_NAME) as GameObject;
		uiDamageDisplayPhysicsDefensePref = FileUtility.LoadResource(UI_DAMAGE_DISPLAY_PHYSICS_DEFENSE_PREF_NAME) as GameObject;
		uiMissDisplayPref			= FileUtility.LoadResource(UI_MISS_DISPLAY_PREF_NAME) as GameObject;
		uiGuardDisplayPref			= FileUtility.LoadResource(UI_GUARD_DISPLAY_PREF_NAME) as GameObject;
		uiFlashPref					= FileUtility.LoadResource(UI_FLASH_PREF_NAME) as GameObject;
		itemResultPref				= FileUtility.LoadResource(ITEM_RESULT_PREF_NAME) as GameObject;
		uiExpDisplayPref			= FileUtility.LoadResource(UI_EXP_DISPLAY_PREF_NAME) as GameObject;
		uiTreasureDisplayPref		= FileUtility.LoadResource(UI_TRESURE_DISPLAY_PREF_NAME) as GameObject;
		uiLevelUpDisplayPref		= FileUtility.LoadResource(UI_LEVEL_UP_DISPLAY_PREF_NAME) as GameObject;
		uiFloorStartPref			= FileUtility.LoadResource(UI_FLOOR_START_PREF_NAME) as GameObject;
		uiFloorDangerPref			= FileUtility.LoadResource(UI_FLOOR_DANGER_PREF_NAME) as GameObject;
		uiFloorClearPref			= FileUtility.LoadResource(UI_FLOOR_CLEAR_PREF_NAME) as GameObject;
		uiFloorPerfectClearPref		= FileUtility.LoadResource(UI_FLOOR_PERFECTCLEAR_PREF_NAME) as GameObject;
		uiGameOverPref				= FileUtility.LoadResource(UI_GAME_OVER_PREF_NAME) as GameObject;
		uiOverlayPref				= FileUtility.LoadResource(UI_OVERLAY_PREF_NAME) as GameObject;
		uiGuidePref					= FileUtility.LoadResource(UI_GUIDE_PREF_NAME) as GameObject;
	}

	/// <summary>
	/// Creates the top status window once, under this object at the local origin; a second call
	/// logs an error and keeps the existing window. The same guard, NGUITools.AddChild
	/// instantiation and cache pattern repeats for the single-instance pieces below.
	/// </summary>
	public void AddUITop() {
		if(_gameStatusUIView != null) {
			Debug.LogError("GameUIView AddUITop _gameStatusUIView are already exist.");
			return;
		}

		GameObject uITopObj = NGUITools.AddChild(gameObject, uiTopPref);
		uITopObj.transform.localPosition = Vector3.zero;
		_gameStatusUIView = uITopObj.GetComponent<GameStatusUIView>();
	}

	/// <summary>
	/// Logs an error and returns null when AddUITop has not run yet or RemoveUITop has already
	/// cleared the field.
	/// </summary>
	public GameStatusUIView GetGameStatusUIView() {
		if(_gameStatusUIView == null) {
			Debug.LogError("GameUIView GetGameStatusUIView _gameStatusUIView is null");
			return null;
		}

		return _gameStatusUIView;
	}

	/// <summary>
	/// Destroying the GameObject also removes the view on it, and clearing the field lets a later
	/// AddUITop create a new one.
	/// </summary>
	public void RemoveUITop() {
		if(_gameStatusUIView != null) {
			Destroy(_gameStatusUIView.gameObject);
			_gameStatusUIView = null;
		}
	}

	/// <summary>
	/// Bottom item window, with the same single-instance guard as AddUITop.
	/// </summary>
	public void AddUIBottom() {
		if(_itemInventoryView != null) {
			Debug.LogError("GameUIView AddUIBottom _itemInventoryView are already exist.");
			return;
		}

		GameObject uIBottomObj = NGUITools.AddChild(gameObject, uiBottomPref);
		uIBottomObj.transform.localPosition = Vector3.zero;
		_itemInventoryView = uIBottomObj.GetComponent<ItemInventoryView>();
	}

	public ItemInventoryView GetItemInventoryView() {
		if(_itemInventoryView == null) {
			Debug.LogError("GameUIView GetItemInventoryView _itemInventoryView is null");
			return null;
		}

		return _itemInventoryView;
	}

	public void RemoveUIBottom() {
		if(_itemInventoryView != null) {
			Destroy(_itemInventoryView.gameObject);
			_itemInventoryView = null;
		}
	}

	/// <summary>
	/// Unlike AddUITop, a duplicate call returns the existing bar, so the caller always gets a view
	/// back.
	/// </summary>
	public HPBarView AddPlayerHPBar() {
		if(_playerHPBarView != null) {
			Debug.LogError("GameUIView AddPlayerHPBar _playerHPBarView are already exist.");
			return _playerHPBarView;
		}

		GameObject hPBarObj = NGUITools.AddChild(gameObject, uiHPBarPref);
		hPBarObj.transform.localPosition = Vector3.zero;
		_playerHPBarView = hPBarObj.GetComponent<HPBarView>();

		return _playerHPBarView;
	}

	public HPBarView GetPlayerHPBarView() {
		return _playerHPBarView;
	}

	public void RemovePlayerHPBar() {
		if(_playerHPBarView != null) {
			Destroy(_playerHPBarView.gameObject);
			_playerHPBarView = null;
		}
	}

	/// <summary>
	/// Picks the prefab from barSize. Any size other than Normal or Long leaves prefab null, so the
	/// method logs and returns null without creating anything. For an id already in the dictionary,
	/// the new bar is created first and the old one is then destroyed and removed, so
	/// Dictionary.Add does not throw on the duplicate key.
	/// </summary>
	public HPBarView AddMonsterHPBar(string id, MonsterMasterData.eHPBarSize barSize = MonsterMasterData.eHPBarSize.Normal) {
		GameObject prefab = null;
		switch(barSize) {
			case MonsterMasterData.eHPBarSize.Normal:
				prefab = uiHPBarPref;
				break;

			case MonsterMasterData.eHPBarSize.Long:
				prefab = uiHPBarLongPref;
				break;
		}

		if(prefab == null) {
			Debug.LogError("GameUIView AddMonsterHPBar hpBarPref is null. barSize:" + barSize);
			return null;
		}

		GameObject hPBarObj = NGUITools.AddChild(gameObject, prefab);
		hPBarObj.transform.localPosition = Vector3.zero;
		HPBarView monsterHPBarView = hPBarObj.GetComponent<HPBarView>();
		if(_monsterHPBarDictionary.ContainsKey(id)) {
			RemoveMonsterHPBar(id);
		}
		_monsterHPBarDictionary.Add(id, monsterHPBarView);

		return monsterHPBarView;
	}

	/// <summary>
	/// Uses the dictionary indexer directly, so an id that was never added, or has been removed,
	/// throws KeyNotFoundException.
	/// </summary>
	public HPBarView GetMonsterHPBarView(string id) {
		return _monsterHPBarDictionary[id];
	}

	/// <summary>
	/// Ids that are not in the dictionary are ignored.
	/// </summary>
	public void RemoveMonsterHPBar(string id) {
		if(_monsterHPBarDictionary.ContainsKey(id)) {
			HPBarView monsterHPBarView = _monsterHPBarDictionary[id];
			Destroy(monsterHPBarView.gameObject);
			_monsterHPBarDictionary[id] = null;
			_monsterHPBarDictionary.Remove(id);
		}
	}

	/// <summary>
	/// Keys are copied to an array first because removing entries while enumerating Keys would
	/// throw InvalidOperationException.
	/// </summary>
	public void RemoveAllMonsterHPBar() {
		if(_monsterHPBarDictionary.Count == 0) {
			return;
		}

		string[] keys = new string[_monsterHPBarDictionary.Count];
		_monsterHPBarDictionary.Keys.CopyTo(keys, 0);
		foreach(string key in keys) {
			HPBarView monsterHPBarView = _monsterHPBarDictionary[key];
			Destroy(monsterHPBarView.gameObject);
			_monsterHPBarDictionary.Remove(key);
		}
		_monsterHPBarDictionary.Clear();
	}

	/// <summary>
	/// Same duplicate handling as AddPlayerHPBar.
	/// </summary>
	public PlayerTempItemView AddPlayerTempItem() {
		if(_playerTempItemView != null) {
			Debug.LogError("GameUIView AddPlayerTempItem _playerTempItemView are already exist.");
			return _playerTempItemView;
		}

		GameObject uITopObj = NGUITools.AddChild(gameObject, uiTempItemPref);
		uITopObj.transform.localPosition = Vector3.zero;
		_playerTempItemView = uITopObj.GetComponent<PlayerTempItemView>();

		return _playerTempItemView;
	}

	public PlayerTempItemView GetPlayerTempItemView() {
		return _playerTempItemView;
	}

	public void RemovePlayerTempItem() {
		if(_playerTempItemView != null) {
			Destroy(_playerTempItemView.gameObject);
			_playerTempItemView = null;
		}
	}


	/// <summary>
	/// Loads the star prefab on the first call and keeps it in uiTempStarPref for later calls.
	/// </summary>
	public PlayerTempStarView AddPlayerTempStar(){
		if(_playerTempStarView!=null) {
			Debug.LogError("GameUIView AddPlayerTempStar _playerTempStarView are already exist.");
			return _playerTempStarView;
		}
		
		if (uiTempStarPref==null) {
			uiTempStarPref = FileUtility.LoadResource(UI_TEMP_STAR_PREF_NAME) as GameObject;
		}

		GameObject uITopObj = NGUITools.AddChild(gameObject, uiTempStarPref);
		uITopObj.transform.localPosition = Vector3.zero;
		_playerTempStarView = uITopObj.GetComponent<PlayerTempStarView>();
		
		return _playerTempStarView;
	}
	
	public PlayerTempStarView GetPlayerTempStarView() {
		return _playerTempStarView;
	}
	
	public void RemovePlayerTempStar() {
		if(_playerTempStarView != null) {
			Destroy(_playerTempStarView.gameObject);
			_playerTempStarView = null;
		}
	}

	/// <summary>
	/// Refuses only while a power-up text is already on screen. Otherwise the text appears after
	/// the delay in DelayShowStarPowerUpText.
	/// </summary>
	public void ShowStarPowerUpText(Vector3 position, int accuracy, int luck) {
		
		if(_starPowerUpTextView!=null) {
			Debug.LogError("GameUIView ShowStarPowerUpText _starPowerUpTextView are already exist.");
			return;
		}
		StartCoroutine(DelayShowStarPowerUpText(position , accuracy , luck));
	}
	/// <summary>
	/// Waits 0.5 s, creates the text at the given local position with accuracy and luck, then
	/// schedules its removal. With ON_DISPLAYED_PERFECTCLEAR_TIME at 1.5, the text appears 0.5 s
	/// after the call and is gone 2.0 s after it.
	/// </summary>
	private IEnumerator DelayShowStarPowerUpText( Vector3 position, int accuracy, int luck ){
		float delay=0.5f;
		yield return new WaitForSeconds(delay);
		if (uiStarTextPref==null) {
			uiStarTextPref = FileUtility.LoadResource(UI_STAR_TEXT_PREF_NAME) as GameObject;
		}
		GameObject starPowerUpText = NGUITools.AddChild(gameObject, uiStarTextPref);
		starPowerUpText.transform.localPosition = position;
		_starPowerUpTextView = starPowerUpText.GetComponent<StarPowerUpTextView>();
		_starPowerUpTextView.SetStarus(accuracy, luck);
		
		StartCoroutine(DelayRemoveStarPowerUpText());
	}
	/// <summary>
	/// Destroys the text and clears the field, so a later ShowStarPowerUpText passes its guard.
	/// </summary>
	private IEnumerator DelayRemoveStarPowerUpText() {
		float delay = ON_DISPLAYED_PERFECTCLEAR_TIME;
		yield return new WaitForSeconds(delay);
		
		Destroy(_starPowerUpTextView.gameObject);
		_starPowerUpTextView=null;
	}
	/// <summary>
	/// A duplicate call only logs a warning and returns the existing label.
	/// </summary>
	public DoorTextView AddStartDoorText() {
		if(_startDoorTextView != null) {
			Debug.LogWarning("GameUIView AddStartDoorText _startDoorTextView are already exist.");
			return _startDoorTextView;
		}

		GameObject doorTextObj = NGUITools.AddChild(gameObject, uiDoorTextStartPref);
		doorTextObj.transform.localPosition = Vector3.zero;
		_startDoorTextView = doorTextObj.GetComponent<DoorTextView>();

		return _startDoorTextView;
	}

	public DoorTextView GetStartDoorTextView() {
		return _startDoorTextView;
	}

	public void RemoveStartDoorText() {
		if(_startDoorTextView != null) {
			Destroy(_startDoorTextView.gameObject);
			_startDoorTextView = null;
		}
	}

	public DoorTextView AddGoalDoorText() {
		if(_goalDoorTextView != null) {
			Debug.LogWarning("GameUIView AddGoalDoorText _goalDoorTextView are already exist.");
			return _goalDoorTextView;
		}

		GameObject doorTextObj = NGUITools.AddChild(gameObject, uiDoorTextGoalPref);
		doorTextObj.transform.localPosition = Vector3.zero;
		_goalDoorTextView = doorTextObj.GetComponent<DoorTextView>();

		return _goalDoorTextView;
	}

	public DoorTextView GetGoalDoorTextView() {
		return _goalDoorTextView;
	}

	public void RemoveGoalDoorText() {
		if(_goalDoorTextView != null) {
			Destroy(_goalDoorTextView.gameObject);
			_goalDoorTextView = null;
		}
	}

	/// <summary>
	/// The special, escape, skip and countdown labels are all built from the goal door prefab. They
	/// differ only in which field or dictionary holds them and what text is set on them.
	/// </summary>
	public DoorTextView AddSpecialDoorText() {
		if(_specialDoorTextView != null) {
			Debug.LogWarning("GameUIView AddSpecialDoorText _specialDoorTextView are already exist.");
			return _specialDoorTextView;
		}

		GameObject doorTextObj = NGUITools.AddChild(gameObject, uiDoorTextGoalPref);
		doorTextObj.transform.localPosition = Vector3.zero;
		_specialDoorTextView = doorTextObj.GetComponent<DoorTextView>();

		return _specialDoorTextView;
	}

	public DoorTextView GetSpecialDoorTextView() {
		return _specialDoorTextView;
	}

	public void RemoveSpecialDoorText() {
		if(_specialDoorTextView != null) {
			Destroy(_specialDoorTextView.gameObject);
			_specialDoorTextView = null;
		}
	}

	public DoorTextView AddEscapeDoorText() {
		if(_escapeDoorTextView != null) {
			Debug.LogError("GameUIView AddEscapeDoorText _escapeDoorTextView are already exist.");
			return _escapeDoorTextView;
		}

		GameObject doorTextObj = NGUITools.AddChild(gameObject, uiDoorTextGoalPref);
		doorTextObj.transform.localPosition = Vector3.zero;
		_escapeDoorTextView = doorTextObj.GetComponent<DoorTextView>();

		return _escapeDoorTextView;
	}

	public DoorTextView GetEscapeDoorTextView() {
		return _escapeDoorTextView;
	}

	public void RemoveEscapeDoorText() {
		if(_escapeDoorTextView != null) {
			Destroy(_escapeDoorTextView.gameObject);
			_escapeDoorTextView = null;
		}
	}

	/// <summary>
	/// Keeps one label per floor-count string; a repeated key returns the existing label. The
	/// prefab's UIString component is destroyed before the text is set. The label reads the count
	/// followed by F, so "3" shows as "3F".
	/// </summary>
	public DoorTextView AddSkipDoorText(string skipFloorCountStr) {
		if(_skipDoorTextViewDictionary.ContainsKey(skipFloorCountStr)) {
			Debug.Log("GameUIView AddSkipDoorText skipFloorCount are already exist. skipFloorCountStr:" + skipFloorCountStr);
			return _skipDoorTextViewDictionary[skipFloorCountStr];
		}

		GameObject doorTextObj = NGUITools.AddChild(gameObject, uiDoorTextGoalPref);
		doorTextObj.transform.localPosition = Vector3.zero;

		UIString uiString = doorTextObj.GetComponent<UIString>();
		if(uiString != null) {
			Destroy(uiString);
		}

		DoorTextView doorTextView = doorTextObj.GetComponent<DoorTextView>();
		doorTextView.SetDoorText(string.Format("{0}F", skipFloorCountStr));

		_skipDoorTextViewDictionary.Add(skipFloorCountStr, doorTextView);

		return doorTextView;
	}

	public DoorTextView GetSkipDoorTextView(string skipFloorCountStr) {
		if(string.IsNullOrEmpty(skipFloorCountStr) || (_skipDoorTextViewDictionary.ContainsKey(skipFloorCountStr) == false)) {
			Debug.LogError("GameUIView SetSkipDoorText _skipDoorViewDictionary[skipFloorCountStr] is null. skipFloorCountStr:" + skipFloorCountStr);
		}

		return _skipDoorTextViewDictionary[skipFloorCountStr];
	}

	/// <summary>
	/// Null, empty and unknown keys are ignored.
	/// </summary>
	public void RemoveSkipDoorText(string skipFloorCountStr) {
		if(string.IsNullOrEmpty(skipFloorCountStr) == false && _skipDoorTextViewDictionary.ContainsKey(skipFloorCountStr)) {
			Destroy(_skipDoorTextViewDictionary[skipFloorCountStr].gameObject);
			_skipDoorTextViewDictionary[skipFloorCountStr] = null;
			_skipDoorTextViewDictionary.Remove(skipFloorCountStr);
		}
	}

	/// <summary>
	/// Keys are copied first because RemoveSkipDoorText removes entries from the dictionary being
	/// walked.
	/// </summary>
	public void RemoveAllSkipDoorText() {
		if(_skipDoorTextViewDictionary.Count > 0) {
			string[] keys = new string[_skipDoorTextViewDictionary.Count];
			_skipDoorTextViewDictionary.Keys.CopyTo(keys, 0);
			foreach(string key in keys) {
				RemoveSkipDoorText(key);
			}
		}
	}

	/// <summary>
	/// Both the door text and the exit text start empty; afterwards the label is driven through the
	/// All methods below. Dictionary.Add throws ArgumentException on a duplicate fID, so an
	/// existing entry must be removed first.
	/// </summary>
	public DoorTextView AddMonsterTimeCountText(string fID) {
		GameObject doorTextObj = NGUITools.AddChild(gameObject, uiDoorTextGoalPref);
		doorTextObj.transform.localPosition = Vector3.zero;
		DoorTextView doorTextView = doorTextObj.GetComponent<DoorTextView>();
		doorTextView.SetDoorText(string.Empty);
		doorTextView.SetExitDoorText(string.Empty);

		_monsterTimeCountTextDictionary.Add(fID, doorTextView);

		return doorTextView;
	}

	/// <summary>
	/// Returns null for an unknown fID instead of throwing.
	/// </summary>
	public DoorTextView GetMonsterTimeCountText(string fID) {
		if(_monsterTimeCountTextDictionary.ContainsKey(fID)) {
			return _monsterTimeCountTextDictionary[fID];
		}
		return null;
	}

	public void RemoveMonsterTimeCountText(string fID) {
		if(_monsterTimeCountTextDictionary.ContainsKey(fID)) {
			DoorTextView doorTextView = _monsterTimeCountTextDictionary[fID];
			Destroy(doorTextView.gameObject);
			_monsterTimeCountTextDictionary[fID] = null;
			_monsterTimeCountTextDictionary.Remove(fID);
		}
	}

	/// <summary>
	/// Sends the same time value to every countdown label. These loops only read the dictionary, so
	/// enumerating Keys directly does not conflict with modification.
	/// </summary>
	public void UpdateAllMonsterTimeCount(float time) {
		if(_monsterTimeCountTextDictionary.Count > 0) {
			foreach(string fID in _monsterTimeCountTextDictionary.Keys) {
				DoorTextView doorTextView = _monsterTimeCountTextDictionary[fID];
				doorTextView.UpdateTimeCount(time);
			}
		}
	}

	/// <summary>
	/// Skips labels that already have the requested color, so SetTimeCountColor runs only when the
	/// color changes.
	/// </summary>
	public void SetAllMonsterTimeCountColor(Color color) {
		if(_monsterTimeCountTextDictionary.Count > 0) {
			foreach(string fID in _monsterTimeCountTextDictionary.Keys) {
				DoorTextView doorTextView = _monsterTimeCountTextDictionary[fID];
				if(doorTextView.GetTimeCountColor() != color) {
					doorTextView.SetTimeCountColor(color);
				}
			}
		}
	}

	public void SetActiveAllMonsterTimeCount(bool isActive) {
		if(_monsterTimeCountTextDictionary.Count > 0) {
			foreach(string fID in _monsterTimeCountTextDictionary.Keys) {
				DoorTextView doorTextView = _monsterTimeCountTextDictionary[fID];
				doorTextView.SetActiveTimeCount(isActive);
			}
		}
	}

	public void PlayAllMonsterTimeCountAnimation() {
		if(_monsterTimeCountTextDictionary.Count > 0) {
			foreach(string fID in _monsterTimeCountTextDictionary.Keys) {
				DoorTextView doorTextView = _monsterTimeCountTextDictionary[fID];
				doorTextView.PlayDoorTimeAnimation();
			}
		}
	}

	/// <summary>
	/// Destroys every label while enumerating, then empties the dictionary with one Clear, so no
	/// entry is removed during enumeration.
	/// </summary>
	public void RevomeAllMonsterTimeCount() {
		if(_monsterTimeCountTextDictionary.Count > 0) {
			foreach(string fID in _monsterTimeCountTextDictionary.Keys) {
				DoorTextView doorTextView = _monsterTimeCountTextDictionary[fID];
				Destroy(doorTextView.gameObject);
			}
			_monsterTimeCountTextDictionary.Clear();
		}
	}

	/// <summary>
	/// Shorthand for a non-critical hit with no reaction, phase changes or attribute. It uses the
	/// base prefab unless big damage font mode is on.
	/// </summary>
	public void PlayDamageDisplay(int damage, Vector2 pos) {
		PlayDamageDisplay(damage, pos, false);
	}

	public void PlayDamageDisplay(int damage, Vector2 pos, bool isCritical, UpdateCurrentHPResult.eReaction reaction = UpdateCurrentHPResult.eReaction.None,
		PhaseChangeMasterData.ePhaseChange[] callerPhaseChangeArray = null, PhaseChangeMasterData.ePhaseChange[] targetPhaseChangeArray = null,
		SkillMasterData.eAttribute attribute = SkillMasterData.eAttribute.None) {
		// When the global big-damage-font mode is on, it forces the weakness prefab and is also
		// passed on to the view.
		bool weaknessFlag = GameState.GetInstance().isBigDamageFontMode;

		GameObject prefab = uiDamageDisplayPref;

		// 強制ブルートフォースがある場合は攻撃側のえんえんエフェクトを表示するプレハブを変更する
		if(callerPhaseChangeArray != null) {
			for(int i = 0, count = callerPhaseChangeArray.Length; i < count; ++i) {
				PhaseChangeMasterData.ePhaseChange phaseChange = callerPhaseChangeArray[i];
				if(phaseChange == PhaseChangeMasterData.ePhaseChange.BruteForce || phaseChange == PhaseChangeMasterData.ePhaseChange.BruteForce2) {
					prefab = uiDamageDisplayBruteForcePref;
				}
			}
		}

		// The checks run in order and later ones win: caller brute force, then weakness, then
		// physical abatement on the target. Example: the caller has BruteForce and the reaction is
		// Weakness, so the weakness display is chosen. If the target also has PhysicsAbatement and
		// the attribute is Physical, the physics defense display replaces it.
		if(reaction == UpdateCurrentHPResult.eReaction.Weakness || weaknessFlag) {
			prefab = uiDamageDisplayWeaknessPref;
		}

		// Only physical attacks select this prefab. A PhysicsAbatement target hit with any other
		// attribute keeps the earlier choice.
		if(targetPhaseChangeArray != null) {
			for(int i = 0, count = targetPhaseChangeArray.Length; i < count; ++i) {
				PhaseChangeMasterData.ePhaseChange phaseChange = targetPhaseChangeArray[i];
				if(phaseChange == PhaseChangeMasterData.ePhaseChange.PhysicsAbatement && attribute == SkillMasterData.eAttribute.Physical) {
					prefab = uiDamageDisplayPhysicsDefensePref;
				}
			}
		}


		// Damage, position, the critical flag and the font mode are all handed to
		// DamageDisplayView.PlayDamageDisplay; no position is set here.
		GameObject damageDisplayObj = NGUITools.AddChild(gameObject, prefab);
		DamageDisplayView damageDisplayView = damageDisplayObj.GetComponent<DamageDisplayView>();
		damageDisplayView.PlayDamageDisplay(damage, pos, isCritical, weaknessFlag);
	}

	/// <summary>
	/// Miss, guard, flash and treasure displays are not stored in any field, so nothing in this
	/// class removes them.
	/// </summary>
	public void PlayMissDisplay(Vector2 pos) {
		GameObject fadeObj = NGUITools.AddChild(gameObject, uiMissDisplayPref);
		fadeObj.transform.localPosition = new Vector3(pos.x, pos.y, 0);
	}

	public void PlayGuardDisplay(Vector2 pos) {
		GameObject fadeObj = NGUITools.AddChild(gameObject, uiGuardDisplayPref);
		fadeObj.transform.localPosition = new Vector3(pos.x, pos.y, 0);
	}

	public void PlayFlash() {
		GameObject fadeObj = NGUITools.AddChild(gameObject, uiFlashPref);
		fadeObj.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Health takes precedence over gold: an item with hp 20 and gold 100 shows 20. When neither
	/// value is positive, value stays 0 and no text is created. A null prm does nothing.
	/// </summary>
	public void ShowGetItemText(Vector2 position, ItemParameters prm) {
		if(prm != null) {
			int value = 0;
			if(prm.master.hp > 0) {
				value = prm.master.hp;
			}
			else if(prm.master.gold > 0) {
				value = prm.master.gold;
			}

			if(value != 0) {
				ShowGetItemText(position, value);
			}
		}
	}

	/// <summary>
	/// Only the first child UILabel named "Value" receives the text, so a positive 30 reads "+30".
	/// If no label has that name, the object is still created and no label is changed.
	/// </summary>
	public void ShowGetItemText(Vector2 position, int value) {
		GameObject inst = NGUITools.AddChild (gameObject , itemResultPref);
		inst.transform.localPosition = new Vector3 (position.x, position.y , 0);
		UILabel[] labels = inst.GetComponentsInChildren<UILabel>();
		if(labels != null ) {
			foreach(UILabel label in labels) {
				if(label.gameObject.name == "Value") {
					string signStr = value < 0 ? "-" : "+";
					label.text = signStr + value.ToString();
					break;
				}
			}
		}
	}

	public void PlayExpDisplay(int exp, Vector2 pos) {
		GameObject obj = NGUITools.AddChild(gameObject, uiExpDisplayPref);
		ExpDisplayView view = obj.GetComponent<ExpDisplayView>();
		view.PlayExpDisplay(exp, pos);
	}

	public void PlayTreasureDisplay(Vector2 pos) {
		GameObject obj = NGUITools.AddChild(gameObject, uiTreasureDisplayPref);
		obj.transform.localPosition = new Vector3(pos.x, pos.y, 0);
	}

	/// <summary>
	/// The callback is passed on to GameUIEffectDisplayView, which decides when to call it.
	/// </summary>
	public void PlayLevelUp(Vector2 pos, Action callback) {
		GameObject obj = NGUITools.AddChild(gameObject, uiLevelUpDisplayPref);
		GameUIEffectDisplayView view = obj.GetComponent<GameUIEffectDisplayView>();
		view.PlayEffect(pos, callback);
	}

	/// <summary>
	/// The popup is not tracked in a field, so repeated calls each create their own.
	/// </summary>
	public void PlayFloorStart(Action callback, string towerName, int floorNumber, bool isUnknown = false) {
		GameObject obj = NGUITools.AddChild(gameObject, uiFloorStartPref);
		FloorStartView floorStartView = obj.GetComponent<FloorStartView>();
		floorStartView.PlayFloorStart(callback, towerName, floorNumber, isUnknown);
	}

	/// <summary>
	/// Single instance: while one is on screen, further calls log and return without storing their
	/// callback. The UIPlayTween is enabled and played forward, and UIPlayTweenCallback routes
	/// completion to OnFinishedFloorDanger.
	/// </summary>
	public void PlayFloorDanger(Action callback) {
		if(_uiPlayDenger != null) {
			Debug.LogError("GameUIView PlayFloorDanger _uiPlayDenger are already exist.");
			return;
		}

		playDangerCallback = callback;

		_uiPlayDenger = NGUITools.AddChild(gameObject, uiFloorDangerPref);
		_uiPlayDenger.transform.localPosition = Vector3.zero;
		UIPlayTween uIPlayTween = _uiPlayDenger.GetComponent<UIPlayTween>();
		if(uIPlayTween != null) {
			uIPlayTween.enabled = true;
			uIPlayTween.Play(true);
		}
		UIPlayTweenCallback tweenCallback = _uiPlayDenger.GetComponent<UIPlayTweenCallback>();
		if(tweenCallback) {
			tweenCallback.SetCallback(OnFinishedFloorDanger);
		}
		else {
			Debug.LogError("GameUIView PlayFloorDanger tweenCallback is null.");
		}
	}

	/// <summary>
	/// The stored callback runs before the popup is destroyed. The name argument from the tween is
	/// not used.
	/// </summary>
	private void OnFinishedFloorDanger(string name) {
		if(playDangerCallback != null) {
			playDangerCallback();
		}

		Destroy(_uiPlayDenger);
		_uiPlayDenger = null;
	}

	/// <summary>
	/// A continuation still pending from an earlier call is invoked first, and the earlier
	/// animation root is destroyed, so the earlier caller is not left waiting. The field does not
	/// need clearing here because the new callback overwrites it just below.
	/// </summary>
	public void PlayFloorDangerUnique(Action callback, string prefName) {
		if(playDangerUniqueCallback != null) {
			playDangerUniqueCallback();
		}

		if(floorDangerUniqueSSPartsRoot != null) {
			Destroy(floorDangerUniqueSSPartsRoot.transform.parent.gameObject);
			floorDangerUniqueSSPartsRoot = null;
		}

		playDangerUniqueCallback = callback;

		// Builds a root object named after the prefab, on this object's layer at unit scale. It
		// carries a SpriteStudio draw manager, a MeshFilter and a MeshRenderer, and the loaded
		// SpriteStudio object is added beneath it.
		GameObject rootObject = new GameObject(prefName);
		rootObject.transform.parent = transform;
		rootObject.layer = gameObject.layer;
		rootObject.transform.localPosition = Vector3.zero;
		rootObject.transform.localScale = new Vector3(1f, 1f, 1f);
		Script_SpriteStudio_DrawManagerView drawManager = rootObject.AddComponent<Script_SpriteStudio_DrawManagerView>();
		rootObject.AddComponent<MeshFilter>();
		rootObject.AddComponent<MeshRenderer>();

		// The same path and the same "GameUIView_"-prefixed key are passed to
		// SubtractionSpriteStudioReferenceCounter in CallbackPlayEndFloorDangerUnique, so the two
		// calls must stay in step.
		floorDangerUniqueSSPath = "SpriteStudioFiles/Prefab/" + prefName;
		GameObject ssObj = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(floorDangerUniqueSSPath, "GameUIView_" + floorDangerUniqueSSPath);
		GameObject childObj = NGUITools.AddChild(rootObject, ssObj);
		floorDangerUniqueSSPartsRoot = childObj.GetComponent<Script_SpriteStudio_PartsRoot>();

		// Draws in the transparent render queue with an offset of 1000, and routes the end of
		// playback to CallbackPlayEndFloorDangerUnique.
		drawManager.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
		drawManager.OffsetDrawQueue = 1000;
		floorDangerUniqueSSPartsRoot.FunctionPlayEnd = CallbackPlayEndFloorDangerUnique;

		// Looks up the "BossAppearance_Base" animation localized for the current language. A
		// negative index means no match was found; it is logged and nothing is played.
		string lang = LangInfo.Lang;
		int index = floorDangerUniqueSSPartsRoot.AnimationGetLocalizedIndexNo("BossAppearance_Base", lang);
		if(index >= 0) {
			floorDangerUniqueSSPartsRoot.AnimationPlay(index, 1, -1, 0.0f);
		}
		else {
			Debug.LogError("GameUIView PlayFloorDangerUnique index:" + index);
		}
	}

	/// <summary>
	/// Runs the stored continuation and clears it so a later PlayFloorDangerUnique does not call it
	/// again. It then destroys the root and releases the asset reference taken at load time.
	/// </summary>
	bool CallbackPlayEndFloorDangerUnique(GameObject ObjectControl) {
		if(playDangerUniqueCallback != null) {
			playDangerUniqueCallback();
		}
		playDangerUniqueCallback = null;

		if(floorDangerUniqueSSPartsRoot != null) {
			Destroy(floorDangerUniqueSSPartsRoot.transform.parent.gameObject);
			floorDangerUniqueSSPartsRoot = null;
			DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(floorDangerUniqueSSPath, "GameUIView_" + floorDangerUniqueSSPath);
			floorDangerUniqueSSPath = null;
		}

		return true;
	}

	/// <summary>
	/// All iTweenEvent components in the children are enabled and started together. The first
	/// iTweenEventCallback found in the children reports completion to OnFinishedFloorClear.
	/// </summary>
	public void PlayFloorClear(Action callback) {
		if(_uiFloorClear != null) {
			Debug.LogError("GameUIView PlayFloorClear _uiFloorClear are already exist.");
			return;
		}

		floorClearCallback = callback;

		_uiFloorClear = NGUITools.AddChild(gameObject, uiFloorClearPref);
		_uiFloorClear.transform.localPosition = Vector3.zero;

		iTweenEvent[] tweenEventArray = _uiFloorClear.GetComponentsInChildren<iTweenEvent>();
		if(tweenEventArray != null) {
			for(int i = 0; i < tweenEventArray.Length; i++) {
				iTweenEvent tweenEvent = tweenEventArray[i];
				tweenEvent.enabled = true;
				tweenEvent.Play();
			}
		}

		iTweenEventCallback tweenCallback = _uiFloorClear.GetComponentInChildren<iTweenEventCallback>();
		if(tweenCallback) {
			tweenCallback.SetOnCompleteTarget(OnFinishedFloorClear);
		}
		else {
			Debug.LogError("GameUIView PlayFloorClear tweenCallback is null.");
		}
	}

	/// <summary>
	/// Destroys the popup before running the callback, which is the reverse order of the danger and
	/// game-over handlers.
	/// </summary>
	private void OnFinishedFloorClear() {
		if(floorClearCallback != null) {
			Destroy(_uiFloorClear);
			_uiFloorClear = null;
			floorClearCallback();
		}
	}

	/// <summary>
	/// Creates the perfect-clear popup hidden. It must exist before PlayFloorPerfectClear,
	/// AddPerfectRewardItem, ShowRewardItemNameWindow and PlayFloorPerfectClearFinish; the last
	/// three use _uiFloorPerfectClear directly.
	/// </summary>
	public void AddFloorPerfectClear() {
		if(_uiFloorPerfectClear != null) {
			Debug.LogError("GameUIView AddFloorPerfectClear _uiFloorPerfectClear are already exist.");
			return;
		}

		_uiFloorPerfectClear = NGUITools.AddChild(gameObject, uiFloorPerfectClearPref);
		_uiFloorPerfectClear.transform.localPosition = Vector3.zero;

		_uiFloorPerfectClear.SetActive(false);
	}

	/// <summary>
	/// Shows the hidden popup, starts its text animation, and calls back after
	/// ON_DISPLAYED_PERFECTCLEAR_TIME (1.5 s) through OnDisplayedPerfectClear. No tween completion
	/// is involved.
	/// </summary>
	public void PlayFloorPerfectClear(Action callback) {
		if(_uiFloorPerfectClear == null) {
			Debug.LogError("GameUIView PlayFloorPerfectClear _uiFloorPerfectClear is null.");
			return;
		}
		_uiFloorPerfectClear.SetActive(true);
		
		FloorPerfectClearView floorPerfectClearView = _uiFloorPerfectClear.GetComponent<FloorPerfectClearView>();
		floorPerfectClearView.PlayShowTextAnimation();

		StartCoroutine(OnDisplayedPerfectClear(callback));
	}

	IEnumerator OnDisplayedPerfectClear(Action callback)
	{
		yield return new WaitForSeconds(ON_DISPLAYED_PERFECTCLEAR_TIME);

		if(callback != null) {
			callback();
		}
	}

	/// <summary>
	/// Adds one reward item to the popup and plays its item animation; rarity and theme are passed
	/// through unchanged.
	/// </summary>
	public void AddPerfectRewardItem(string itemID, string icon, Action<ItemContentView> callback, int rarity, DungeonsMasterData.eTheme theme = DungeonsMasterData.eTheme.Normal) {
		FloorPerfectClearView floorPerfectClearView = _uiFloorPerfectClear.GetComponent<FloorPerfectClearView>();
		floorPerfectClearView.AddRewardItem(itemID, icon, callback, rarity, theme);
		floorPerfectClearView.PlayShowItemAnimation();
	}
	
	/// <summary>
	/// Places a small message window on the dialog panel at the reward item's local position, with
	/// y raised by 0.1.
	/// </summary>
	public void ShowRewardItemNameWindow(string name){
		GameObject UIRoot = GameViewController.GetInstance().GetUiDialogPanel();
		FloorPerfectClearView floorPerfectClearView = _uiFloorPerfectClear.GetComponent<FloorPerfectClearView>();
		Vector2 pos = floorPerfectClearView.itemView.transform.localPosition;
		pos.y += 0.1f;
		DialogController.GetInstance().ShowSmallItemMessageWindow(UIRoot , "PERFECT_REWARD_ITEM" , name , pos , null );
	}

	/// <summary>
	/// Plays the closing animation and sends its completion to OnFinishedFloorPerfectClear. The
	/// callback is stored before the handler is registered, so it is already in place when
	/// completion fires.
	/// </summary>
	public void PlayFloorPerfectClearFinish(Action callback) {
		floorPerfectClearCallback = callback;

		FloorPerfectClearView floorPerfectClearView = _uiFloorPerfectClear.GetComponent<FloorPerfectClearView>();
		floorPerfectClearView.PlayFinishAnimation();

		iTweenEventCallback tweenCallback = _uiFloorPerfectClear.GetComponentInChildren<iTweenEventCallback>();
		if(tweenCallback) {
			tweenCallback.SetOnCompleteTarget(OnFinishedFloorPerfectClear);
		}
		else {
			Debug.LogError("GameUIView PlayFloorPerfectClearFinish tweenCallback is null.");
		}
	}

	/// <summary>
	/// Runs the continuation, removes the reward item and hides the popup instead of destroying it.
	/// The same instance stays available until RemoveFloorPerfectClear destroys it.
	/// </summary>
	private void OnFinishedFloorPerfectClear() {
		if(floorPerfectClearCallback != null) {
			floorPerfectClearCallback();
		}

		FloorPerfectClearView floorPerfectClearView = _uiFloorPerfectClear.GetComponent<FloorPerfectClearView>();
		floorPerfectClearView.RemoveRewardItem();

		_uiFloorPerfectClear.SetActive(false);
	}

	public void RemoveFloorPerfectClear() {
		if(_uiFloorPerfectClear != null) {
			Destroy(_uiFloorPerfectClear);
			_uiFloorPerfectClear = null;
		}
	}

	/// <summary>
	/// Same single-instance tween flow as PlayFloorDanger, finishing through OnFinishedGameOver.
	/// </summary>
	public void PlayGameOver(Action callback) {
		if(_uiGameOver != null) {
			Debug.LogError("GameUIView PlayGameOver _uiGameOver are already exist.");
			return;
		}

		gameOverCallback = callback;

		_uiGameOver = NGUITools.AddChild(gameObject, uiGameOverPref);
		_uiGameOver.transform.localPosition = Vector3.zero;
		UIPlayTween uIPlayTween = _uiGameOver.GetComponent<UIPlayTween>();
		if(uIPlayTween != null) {
			uIPlayTween.enabled = true;
			uIPlayTween.Play(true);
		}

		UIPlayTweenCallback tweenCallback = _uiGameOver.GetComponent<UIPlayTweenCallback>();
		if(tweenCallback) {
			tweenCallback.SetCallback(OnFinishedGameOver);
		}
		else {
			Debug.LogError("GameUIView PlayGameOver tweenCallback is null.");
		}
	}

	private void OnFinishedGameOver(string name) {
		if(gameOverCallback != null) {
			gameOverCallback();
		}

		Destroy(_uiGameOver);
		_uiGameOver = null;
	}

	/// <summary>
	/// Attaches to parentObject when one is given, otherwise to this object, at half alpha and the
	/// given depth. Only one overlay exists at a time; a second call only logs a warning.
	/// </summary>
	public void AddOverlay(GameObject parentObject = null, int depth = UI_OVERLAY_DEPTH) {
		if(_uiOverlay != null) {
			Debug.LogWarning("GameUIView AddOverlay _uiOverlay are already exist.");
			return;
		}
		GameObject attachObj = (parentObject == null) ? gameObject : parentObject;
		_uiOverlay = NGUITools.AddChild(attachObj, uiOverlayPref);
		_uiOverlay.transform.localPosition = Vector3.zero;

		UITexture texture = _uiOverlay.GetComponent<UITexture>();
		texture.alpha = 0.5f;
		texture.depth = depth;
	}

	/// <summary>
	/// Does nothing when no overlay is shown. The alpha argument is applied after the color, so it
	/// overrides the color's own alpha.
	/// </summary>
	public void SetOverlayColor(Color col, float a) {
		if(_uiOverlay != null) {
			UITexture texture = _uiOverlay.GetComponent<UITexture>();
			texture.color = col;
			texture.alpha = a;
		}
	}

	public void RemoveOverlay() {
		if(_uiOverlay != null) {
			Destroy(_uiOverlay);
		}
	}

	/// <summary>
	/// Relies on Unity's overloaded == for UnityEngine.Object: a destroyed overlay compares equal
	/// to null once the destruction takes effect at the end of the frame.
	/// </summary>
	public bool IsShowOverlay() {
		return (_uiOverlay != null);
	}

	/// <summary>
	/// Resets the position through the GuideView's transform, which is the transform of the
	/// instantiated object itself.
	/// </summary>
	public void AddDungeonGuideView() {
		if(_dungeonGuideView != null) {
			Debug.LogError("GameUIView AddDungeonGuideView _dungeonGuideView are already exist.");
			return;
		}

		GameObject dungeonGuideViewObj = NGUITools.AddChild(gameObject, uiGuidePref);
		_dungeonGuideView = dungeonGuideViewObj.GetComponent<GuideView>();
		_dungeonGuideView.transform.localPosition = Vector3.zero;
	}

	public GuideView GetDungeonGuideView() {
		return _dungeonGuideView;
	}

	public void RemoveDungeonGuideView() {
		if(_dungeonGuideView != null) {
			Destroy(_dungeonGuideView.gameObject);
			_dungeonGuideView = null;
		}
	}

	/// <summary>
	/// Loads the bonus star prefab on first use; a duplicate call returns the existing view.
	/// </summary>
	public PerfectBonusStarView AddPerfectBonusStarView() {
		if(_perfectBonusStarView != null) {
			Debug.LogError("GameUIView AddPerfectBonusStarView _perfectBonusStarView are already exist.");
			return _perfectBonusStarView;
		}

		if(uiPerfectBonusStarPref == null) {
			uiPerfectBonusStarPref = FileUtility.LoadResource(UI_PERFECT_BONUS_STAR_PREF_NAME) as GameObject; ;
		}

		GameObject perfectBonusStarViewObj = NGUITools.AddChild(gameObject, uiPerfectBonusStarPref);
		_perfectBonusStarView = perfectBonusStarViewObj.GetComponent<PerfectBonusStarView>();
		_perfectBonusStarView.transform.localPosition = Vector3.zero;

		return _perfectBonusStarView;
	}

	public PerfectBonusStarView GetPerfectBonusStarView() {
		return _perfectBonusStarView;
	}

	/// <summary>
	/// Removing when no view exists is logged as an error rather than silently ignored.
	/// </summary>
	public void RemovePerfectBonusStarView() {
		if(_perfectBonusStarView == null) {
			Debug.LogError("GameUIView RemovePerfectBonusStarView _perfectBonusStarView is null.");
			return;
		}

		Destroy(_perfectBonusStarView.gameObject);
		_perfectBonusStarView = null;
	}

	/// <summary>
	/// Loads the content prefab on every call, places it at the given local position and scale, and
	/// initializes it with an empty second argument. Only one may exist at a time, and a repeated
	/// call returns the existing view.
	/// </summary>
	public ItemContentView AddFloorPickUpContentView(string itemID, string icon, Action<ItemContentView> callback, Vector3 position, Vector3 scale) {
		if(_floorPickUpContentView != null) {
			Debug.LogError("GameUIView AddFloorGetItem _floorPickUpContentView are already exist.");
			return _floorPickUpContentView;
		}

		GameObject itemContentViewRes = FileUtility.LoadResource("Prefabs/Game/ItemWindow_Content") as GameObject; ;

		GameObject floorPickUpContentViewObj = NGUITools.AddChild(gameObject, itemContentViewRes);
		floorPickUpContentViewObj.transform.localPosition = position;
		floorPickUpContentViewObj.transform.localScale = scale;

		_floorPickUpContentView = floorPickUpContentViewObj.GetComponent<ItemContentView>();

		_floorPickUpContentView.InitItemContent(itemID, string.Empty, icon, callback);

		return _floorPickUpContentView;
	}

	public ItemContentView GetFloorPickUpContentView() {
		return _floorPickUpContentView;
	}

	public void RemoveFloorPickUpContentView() {
		if(_floorPickUpContentView == null) {
			Debug.LogError("GameUIView RemoveFloorPickUpContentView _floorPickUpContentView is null.");
			return;
		}

		Destroy(_floorPickUpContentView.gameObject);
		_floorPickUpContentView = null;
	}

	/// <summary>
	/// Each call loads the prefab and creates a new popup. The wrapped callback passes the name to
	/// the caller's callback, if there is one, and then destroys the popup, so the caller does not
	/// need to remove it.
	/// </summary>
	public void ShowChallengeMissionDetail(string spriteName , string description , Action<string> callback) {
		var missionDetailPref = FileUtility.LoadResource(UI_MISSION_DETAIL_PREF_NAME) as GameObject;
		var missionUIObj = NGUITools.AddChild(gameObject , missionDetailPref);
		var uIPlayTween = missionUIObj.GetComponent<UIPlayTween>();
		if(uIPlayTween != null) {
			uIPlayTween.enabled = true;
			uIPlayTween.Play(true);
		}
		var missionDetailView = missionUIObj.GetComponent<MissionDetailView>();
		missionDetailView.SetSprite(spriteName);
		missionDetailView.SetDescription(description);
		missionDetailView.SetCallback( (name) => {
			if(callback != null) {
				callback(name);
			}
			Destroy(missionUIObj);
		} );
	}

	/// <summary>
	/// Shows each entry of nameArray as its own label, one after another, through
	/// ExecuteShowPowerUpSkillName.
	/// </summary>
	public void ShowPowerUpSkillName(Vector2 pos , string[] nameArray , Action<int> updateCallback, Action completeCallback, bool isWaitOnCompletePowerUpText = false) {
		StartCoroutine(ExecuteShowPowerUpSkillName(pos , nameArray , updateCallback, completeCallback, isWaitOnCompletePowerUpText));
	}

	IEnumerator ExecuteShowPowerUpSkillName(Vector2 pos , string[] nameArray , Action<int> updateCallback, Action completeCallback, bool isWaitOnCompletePowerUpText = false) {
		// Without the wait flag, completeCallback fires at once and the labels keep playing on
		// their own. With the flag set, the callback runs after the last label's delay.
		if(isWaitOnCompletePowerUpText == false && completeCallback != null) {
			completeCallback();
		}
	
		// Spacing aims at one second in total but never drops below 0.25 s per label. Two names
		// wait 0.5 s each; eight names would get 0.125 s and are raised to 0.25 s. An empty array
		// skips the loop, so no delay is ever waited on.
		float delay = Mathf.Max(0.25f , 1f / nameArray.Length);
		List<GameObject> powerUpSkillNameObjectList = new List<GameObject>();
		for(int count = 0; count < nameArray.Length; count++) {
			// updateCallback receives the zero-based index of the label about to appear.
			if(updateCallback != null) {
				updateCallback(count);
			}
			GameObject pref = FileUtility.LoadResource(UI_POWER_UP_SKILL_PREF_NAME) as GameObject;
			GameObject obj = NGUITools.AddChild(gameObject, pref);
			UILabel label = obj.GetComponentInChildren<UILabel>();
			label.text = nameArray[count];
			float textWidth = label.printedSize.x;
			// Keeps the label inside a 640-unit-wide screen divided by the parent's x scale.
			// Example with parent scale 1: pos.x 250 and a text width of 200 put the right edge at
			// 350, 30 past 320, so pos.x becomes 220. Likewise pos.x -250 moves to -220. The shift
			// stays in pos, so later labels start from the adjusted x.
			float screenWidth = 640f / transform.parent.localScale.x;
			float diff = 0;
			if(pos.x + textWidth / 2f > screenWidth / 2f) {
				diff = (pos.x + textWidth / 2f) - screenWidth / 2f;
				pos.x -= diff;
			}
			else if(pos.x - textWidth / 2f < -screenWidth / 2f) {
				diff = Mathf.Abs(pos.x - textWidth / 2f) - screenWidth / 2f;
				pos.x += diff;
			}
			obj.transform.localPosition = pos;
			powerUpSkillNameObjectList.Add(obj);
			yield return new WaitForSeconds(delay);
		}
		
		if(isWaitOnCompletePowerUpText && completeCallback != null) {
			completeCallback();
		}

		// Every label created here is destroyed together once QUABERENActionDelay.Action(0.5f)
		// plays the lambda.
		QUABERENActionDelay.Action(0.5f).Play(() => {
			for(int i = 0; i < powerUpSkillNameObjectList.Count; i++) {
				Destroy(powerUpSkillNameObjectList[i]);
			}
		});
	}

	/// <summary>
	/// completeCallback is invoked without a null check on every path, so callers must pass one.
	/// Callers other than "Player" finish immediately.
	/// </summary>
	public void ShowExtensionBuffEffect(Action completeCallback, string caller, string skillId = null) {
		if(caller != "Player") {
			completeCallback();
			return;
		}

		// A skill keeps its master data only when it is magic or has an onEnableFunction;
		// otherwise it is treated as if no skill were given. A kept skill whose type name lacks
		// "Attack" finishes here without any effects.
		SkillMasterData masterData = null;
		if(string.IsNullOrEmpty(skillId) == false) {
			masterData = SkillMasterManager.GetInstance().GetMasterData(skillId);
			if(masterData != null && masterData.attribute != SkillMasterData.eAttribute.Magic && masterData.onEnableFunction == null) {
				masterData = null;
			}
		}
		if(masterData != null && (masterData.type.ToString().Contains("Attack") == false)) {
			completeCallback();
			return;
		}

		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		// A player under Reversal skips the buff effects entirely.
		if(playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Reversal)) {
			completeCallback();
			return;
		}
		
		List<ExtensionBuff.eType> list = ExtensionBuff.GetEnableExtensionBuffList(playerStatus);

		StartCoroutine(ExecuteShowExtensionBuffEffect(caller, list, completeCallback));
	}

	/// <summary>
	/// Plays the buffs one after another. For each type it plays a sound named "dungeon_skill_"
	/// plus the lower-case type name and creates the matching Effect_ExBuff_ particle through
	/// CreatePrefabObject with the caller. It then waits for that particle system's duration before
	/// moving to the next type.
	/// </summary>
	IEnumerator ExecuteShowExtensionBuffEffect(string caller, List<ExtensionBuff.eType> typeList, Action completeCallback) {
		foreach(ExtensionBuff.eType type in typeList) {
			DRAudioManager.GetInstance().PlaySE("dungeon_skill_" + type.ToString().ToLower());
			GameObject go = GameState.GetInstance().CreatePrefabObject("Particles/Effect_ExBuff_" + type.ToString(), 5.0f, caller);
			float effectTime = go.GetComponent<ParticleSystem>().duration;
			yield return new WaitForSeconds(effectTime);
		}

		// The drunk message shows only while the flag is true, and the flag is set to false before
		// the event is dispatched. In this branch completeCallback runs from the event's finish
		// handler after DestroyAutoReleaseObj, and yield break stops the final call below from
		// running a second time.
		if(caller == "Player") {
			string dunkBuffLey = "isShowDrunkBuffMessage";
			GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
			if(playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Drunk) && playerStatus.GetUniqueDataDictionaryBoolValue(dunkBuffLey)) {
				playerStatus.AddUniqueDataDictionaryBoolValue(dunkBuffLey, false);
				EventSequenceFunctions.GetInstance().DispatchDungeonEvent("DungeonEvent.Dungeon_DrunkBuff", () => {
					ActorManager.GetInstance().DestroyAutoReleaseObj();
					completeCallback();
				});
				yield break;
			}
		}

		completeCallback();
	}

	/// <summary>
	/// Stops any fade still in progress before replacing the marker; otherwise that coroutine's
	/// last step would destroy the new _monsterAttention. Any existing marker is then destroyed
	/// immediately and a fresh one is created at position.
	/// </summary>
	public void AddMonsterAttention(Vector2 position) {
		if(monsterAttentionCoroutine != null) {
			StopCoroutine(monsterAttentionCoroutine);
			monsterAttentionCoroutine = null;
		}

		if(_monsterAttention != null) {
			Destroy(_monsterAttention);
			_monsterAttention = null;
		}

		GameObject pref = FileUtility.LoadResource(UI_MONSTER_ATTENTION) as GameObject;
		_monsterAttention = NGUITools.AddChild(gameObject, pref);
		_monsterAttention.transform.localPosition = position;
	}

	/// <summary>
	/// Disables the marker's tweeners so they stop animating it, then fades its first UISprite. If
	/// there is no sprite, the marker is destroyed at once.
	/// </summary>
	public void RemoveMonsterAttention() {
		if(_monsterAttention != null) {
			UITweener[] tweenerArray = _monsterAttention.GetComponentsInChildren<UITweener>();
			if(tweenerArray != null && tweenerArray.Length > 0) {
				foreach(UITweener tweener in tweenerArray) {
					tweener.enabled = false;
				}
			}

			UISprite sprite = _monsterAttention.GetComponentInChildren<UISprite>();
			if(sprite != null) {
				monsterAttentionCoroutine = ExecuteRemoveMonsterAttention(sprite);
				StartCoroutine(monsterAttentionCoroutine);
			}
			else {
				Destroy(_monsterAttention);
				_monsterAttention = null;
			}
		}
	}

	/// <summary>
	/// Fades linearly over 0.25 s from the sprite's starting alpha: with a starting alpha of 1 and
	/// 0.1 s elapsed, alpha is 0.6. Mathf.Lerp clamps the fraction, so a last frame that overshoots
	/// lands exactly on 0.
	/// </summary>
	IEnumerator ExecuteRemoveMonsterAttention(UISprite sprite) {
		float alpha = sprite.alpha;
		float time = 0.25f;
		float currentTime = 0;
		while(currentTime < time) {
			currentTime += Time.deltaTime;
			sprite.alpha = Mathf.Lerp(alpha, 0, currentTime / time);
			yield return new WaitForSeconds(Time.deltaTime);
		}

		if(_monsterAttention != null) {
			Destroy(_monsterAttention);
			_monsterAttention = null;
		}
	}


	/// <summary>
	/// Loads the prefab on every call and passes target, the speed range, goldModeRate and callback
	/// to ThiefSatoView.InitView.
	/// </summary>
	public ThiefSatoView AddThiefSatoView(string target, float minSpeed, float maxSpeed, float goldModeRate, Action callback) {
		GameObject pref = FileUtility.LoadResource(UI_THIEF_SATO_PREF_NAME) as GameObject;
		GameObject obj = NGUITools.AddChild(gameObject, pref);
		_thiefSatoView = obj.GetComponent<ThiefSatoView>();
		_thiefSatoView.InitView(target, minSpeed, maxSpeed, goldModeRate, callback);

		return _thiefSatoView;
	}

	/// <summary>
	/// Does nothing when no view is shown.
	/// </summary>
	public void RemoveThiefSatoView() {
		if(_thiefSatoView == null) {
			return;
		}

		Destroy(_thiefSatoView.gameObject);
		_thiefSatoView = null;
	}

	/// <summary>
	/// Drops every cached view, dictionary, callback and prefab reference when this component is
	/// destroyed. UI objects created with NGUITools.AddChild under this GameObject, which is all of
	/// them except an overlay attached to another parent, are destroyed with it by Unity.
	/// </summary>
	void OnDestroy() {
		_gameStatusUIView					= null;
		_itemInventoryView					= null;
		_playerHPBarView					= null;
		_playerTempItemView					= null;
		_playerTempStarView					= null;
		_starPowerUpTextView				= null;
		_monsterHPBarDictionary				= null;
		_startDoorTextView					= null;
		_goalDoorTextView					= null;
		_specialDoorTextView				= null;
		_escapeDoorTextView					= null;
		_skipDoorTextViewDictionary			= null;
		_monsterTimeCountTextDictionary		= null;
		_uiPlayDenger						= null;
		floorDangerUniqueSSPartsRoot		= null;
		_uiFloorClear						= null;
		_uiFloorPerfectClear				= null;
		_uiGameOver							= null;
		_uiOverlay							= null;
		_dungeonGuideView					= null;
		_perfectBonusStarView				= null;
		_floorPickUpContentView				= null;
		_monsterAttention					= null;
		_debugGameUIView					= null;
		_thiefSatoView						= null;
		playDangerCallback					= null;
		playDangerUniqueCallback			= null;
		floorClearCallback					= null;
		floorPerfectClearCallback			= null;
		gameOverCallback					= null;
		monsterAttentionCoroutine			= null;
		uiTopPref							= null;
		uiBottomPref						= null;
		uiHPBarPref							= null;
		uiHPBarLongPref						= null;
		uiTempItemPref						= null;
		uiTempStarPref						= null;
		uiStarTextPref						= null;
		uiDoorTextStartPref					= null;
		uiDoorTextGoalPref					= null;
		uiDamageDisplayPref					= null;
		uiDamageDisplayWeaknessPref			= null;
		uiDamageDisplayBruteForcePref		= null;
		uiDamageDisplayPhysicsDefensePref	= null;
		uiMissDisplayPref					= null;
		uiGuardDisplayPref					= null;
		uiFlashPref							= null;
		itemResultPref						= null;
		uiExpDisplayPref					= null;
		uiTreasureDisplayPref				= null;
		uiLevelUpDisplayPref				= null;
		uiFloorStartPref					= null;
		uiFloorDangerPref					= null;
		uiFloorClearPref					= null;
		uiFloorPerfectClearPref				= null;
		uiGameOverPref						= null;
		uiOverlayPref						= null;
		uiGuidePref							= null;
		uiPerfectBonusStarPref				= null;
	}

		
	/// <summary>
	/// Loads and adds the debug view, logging a warning when one already exists.
	/// </summary>
	public void AddDebugGameUIView() {
		if(_debugGameUIView != null) {
			Debug.LogWarning("GameUIView AddDebugViewController _debugGameUIView are already exist.");
		}

		GameObject pref = FileUtility.LoadResource(UI_DEBUG_UI_VIEW_PREF_NAME) as GameObject;
		GameObject obj = NGUITools.AddChild(gameObject, pref);
		_debugGameUIView = obj.gameObject.GetComponent<DebugGameUIView>();
	}

	/// <summary>
	/// True while the debug view reference is set.
	/// </summary>
	public bool IsShowDebugGameUIView() {
		return (_debugGameUIView != null);
	}

	public void RemoveDebugGameUIView() {
		if(_debugGameUIView == null) {
			Debug.LogWarning("GameUIView RemoveDebugGameUIView _debugGameUIView is null.");
			return;
		}

		Destroy(_debugGameUIView.gameObject);
		_debugGameUIView = null;

	}
}
