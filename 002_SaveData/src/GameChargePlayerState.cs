/*
 * Walks the player character one tile at a time along the path of tile indices that GameState
 * holds, where currentPlayerDragColum marks the current tile and the column after it marks the
 * next one. On entry a coroutine settles any continue or resurrect case. It then picks the first
 * sub-state with CalculateNextState, which maps the next tile's type to one of the named
 * sub-states. The public request methods take completion callbacks and are the steps the
 * sub-states can chain: phase changes, monster skills, reserved items, pipe monsters and move
 * events, most of them first waiting for the item description to close and calling back at once
 * when GameState reports a forced state change. Update meanwhile turns fast-forward on while the
 * player holds a finger on the upper part of the screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameChargePlayerState : StateMachine
{
	/// <summary>
	/// Sub-state names returned by CalculateNextState and handed to ChangeSubState, so each string
	/// must name a sub-state this machine can switch to.
	/// </summary>
	public const string PLAYER_MOVE_STATE_NAME = "GameChargePlayerMoveState";
	public const string PLAYER_BATTLE_STATE_NAME = "GameChargePlayerBattleState";
	public const string PLAYER_GET_ITEM_STATE_NAME = "GameChargePlayerGetItemState";
	public const string PLAYER_LEVEL_UP_STATE_NAME = "GameChargePlayerLevelUpState";
	public const string PLAYER_GET_TREASURE_STATE_NAME = "GameChargePlayerGetTreasureState";
	public const string PLAYER_TRAP_STATE_NAME = "GameChargePlayerTrapState";
	public const string PLAYER_RESCUE_STATE_NAME = "GameChargePlayerRescueState";
	public const string PLAYER_GOAL_STATE_NAME = "GameChargePlayerGoalState";
	public const string PLAYER_SELECT_DOOR_STATE_NAME = "GameChargePlayerSelectDoorState";

	/// <summary>
	/// Divisor used by IsUpdateRequestPhaseChange; at 1, every positive walkCount is a multiple of
	/// it.
	/// </summary>
	private const int UPDATE_PHASE_CHANGE_COUNT = 1;
	/// <summary>
	/// Number of tile-break sound variants; GetTileBrokenSE picks a number from 1 to this value.
	/// </summary>
	private const int MAX_TILE_BROKEN_SE = 5;
	
	/// <summary>
	/// Continuation stored by ExecuteUseRequestInventoryItem and invoked by OnFinishUseSkill once
	/// the asynchronous item use ends; the field holds a single continuation, so each new
	/// reserved-item use replaces the previous one.
	/// </summary>
	private System.Action onFinishUseSkillCallback = null;
	/// <summary>
	/// Steps counted through UpdateWalkCount; set back to 0 when the first sub-state is chosen and
	/// by ResetWalkCount.
	/// </summary>
	private int walkCount = 0;
	/// <summary>
	/// Number of the last tile-break sound played, so GetTileBrokenSE never plays the same one
	/// twice in a row; set to -1 on entry so the first roll is always accepted.
	/// </summary>
	private int currentPlaySEIndex = 0;
	/// <summary>
	/// BGM pitch for the current floor; it is passed in when fast-forward starts and restored when
	/// fast-forward stops.
	/// </summary>
	private float _currentDungeonBGMPitch = 0f;

	/// <summary>
	/// Seconds StartChargePlayer waits before it checks for active skills and chooses the first
	/// sub-state.
	/// </summary>
	[SerializeField] private float chargeAttackInterval = 0.3f;
	/// <summary>
	/// Seconds between entering the first sub-state and starting the start door's closing
	/// animation.
	/// </summary>
	[SerializeField] private float doorCloseInterval = 0.1f;
	/// <summary>
	/// Read only through GetBattleAttackInterval.
	/// </summary>
	[SerializeField] private float battleAttackInterval = 0.2f;

	/// <summary>
	/// Prepares the walk: switches PlayerParamsManager to the item backup (undone in EvStateExit),
	/// makes Walk the default animation and turns off touch-object events. It also caches the
	/// floor's BGM pitch from dungeon master data. The rest of the entry work runs in the
	/// StartChargePlayer coroutine so it can wait across frames.
	/// </summary>
	override protected void EvStateEnter()
	{
		PlayerParamsManager.GetInstance().SetUseUserItemsBackUp(true);
		GameViewController.GetInstance().GetPlayerView().SetDefaultAnimation(PlayerView.eAnim.Walk);
		GameState.GetInstance().SetActiveAllTouchObjectEvent(false);
		GameState.GetInstance().UpdateChallengeMissionResultWhenChangeChargePlayerState(false);
		this.currentPlaySEIndex = -1;

		int currentFloor = GameState.GetInstance().GetPlayer().GetCurrentFloor();
		string specialFloorID = GameState.GetInstance().GetPlayer().specialFloorID;
		MapLoader.eFloorType floorType = GameState.GetInstance().GetPlayer().floorType;
		DungeonsMasterData masterData = PlayerParamsManager.GetInstance().getDungeonMaster();
		this._currentDungeonBGMPitch = masterData.GetCurrentFloorBGMPitch(currentFloor, floorType, specialFloorID);
		// A non-zero override wins over the master-data pitch; 0 means no override is set.
		if (GameState.GetInstance().overwriteBGMPitch != 0f)
		{
			this._currentDungeonBGMPitch = GameState.GetInstance().overwriteBGMPitch;
		}
		StartCoroutine(this.StartChargePlayer());
	}

	/// <summary>
	/// If fast-forward is still on, it is turned off here, its marker is hidden through the
	/// callback and the BGM pitch goes back to the cached floor pitch; the Idle default animation
	/// and the backup flag then undo what EvStateEnter set.
	/// </summary>
	override protected void EvStateExit()
	{
		if (App.GetInstance().IsFastForwardMode())
		{
			App.GetInstance().SetFastForwardMode(false, delegate
			{
				var statusUIView = GameViewController.GetInstance().GetGameUIView().GetGameStatusUIView();
				statusUIView.SetActiveFastForwardObject(false);
			});
			DRAudioManager.GetInstance().SetBGMPitch(this._currentDungeonBGMPitch);
		}
		GameViewController.GetInstance().GetPlayerView().SetDefaultAnimation(PlayerView.eAnim.Idle);
		PlayerParamsManager.GetInstance().SetUseUserItemsBackUp(false);
	}

	/// <summary>
	/// Each frame, starts fast-forward when IsEnableFastForwardMode holds and the first touch is
	/// held at or above the inventory view's Top screen point; Unity screen y grows upward, so this
	/// is the area above the inventory. When the conditions stop holding, including when no finger
	/// is down, fast-forward is turned off and the floor pitch restored. A touch that only slides
	/// below the line while fast-forward is on does not stop it.
	/// </summary>
	private void Update()
	{
		if (this.IsEnableFastForwardMode())
		{
			// Touch 0 exists here because IsEnableFastForwardMode requires touchCount above 0.
			Touch touch = Input.GetTouch(0);
			TouchPhase phase = touch.phase;
			Vector2 position = Input.GetTouch(0).position;
			Vector2 screenPosition = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetScreenPosition("Top");

			if (!App.GetInstance().IsFastForwardMode())
			{
				// A Began touch does not start fast-forward; the finger must still be down in a
				// later phase, moved or stationary.
				if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary)
				{
					if (position.y >= screenPosition.y)
					{
						// Turns fast-forward on once, passing the cached floor pitch along; the
						// callback shows the fast-forward marker on the status UI.
						App.GetInstance().SetFastForwardMode(true, delegate
						{
							var statusUIView = GameViewController.GetInstance().GetGameUIView().GetGameStatusUIView();
							statusUIView.SetActiveFastForwardObject(true);
						}, 4f, 1.5f, this._currentDungeonBGMPitch);
					}
				}
			}
		}
		else
		{
			// Fast-forward is cleared as soon as any blocking condition appears, such as an event
			// starting or the player standing on a door tile, or when the finger lifts.
			if (App.GetInstance().IsFastForwardMode())
			{
				App.GetInstance().SetFastForwardMode(false, delegate
				{
					var statusUIView = GameViewController.GetInstance().GetGameUIView().GetGameStatusUIView();
					statusUIView.SetActiveFastForwardObject(false);
				});
				DRAudioManager.GetInstance().SetBGMPitch(this._currentDungeonBGMPitch);
			}
		}
	}

	/// <summary>
	/// True only while at least one finger is down and nothing needs the player's attention: no
	/// event sequence playing, no full-inventory dialog or throw-away selection, no guide, no thief
	/// display, and a current tile that is not a guerrilla, elevator or select door. Those three
	/// door checks go through GetCurrentTile, which gives null at an out-of-range column, and treat
	/// null as no door.
	/// </summary>
	private bool IsEnableFastForwardMode()
	{

		return Input.touchCount > 0 &&
			!EventSequenceFunctions.GetInstance().isPlaying &&
			!GameState.GetInstance().IsShowItemInventoryMaxDialog() &&
			!GameState.GetInstance().IsSelectThrowAwayItem() &&
			!GameState.GetInstance().IsShowGuide() &&
			!this.IsGuerrillaDoor() &&
			!this.IsElevatorDoor() &&
			!this.IsSelectDoor() &&
			!GameState.GetInstance().isShowThiefSato;
	}
    #region Charge
    /// <summary>
    /// Coroutine started by EvStateEnter. A failed challenge mission goes straight to
    /// GameGameOverState. On a forced continue or a resurrect, an item or treasure under the player
    /// that is not yet stacked is added to the stack. If the player is alive, that item is then
    /// awarded and removed from the map. A forced continue with a dead player goes to
    /// GameContinueState; otherwise it waits chargeAttackInterval and for any active skill, then
    /// starts a fresh walk or resumes the saved sub-state.
    /// </summary>
    private IEnumerator StartChargePlayer()
	{
		if (GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
		{
			this.ChangeState("GameGameOverState");
			yield break;
		}

		string resurrectSubStateName = GameState.GetInstance().resurrectSubStateName;
		if (GameState.GetInstance().isForceContinue || !string.IsNullOrEmpty(resurrectSubStateName))
		{
			// Only when the stack is empty, so the tile's object is not stacked twice.
			if (!GameState.GetInstance().IsExistStackItem())
			{
				TileInfo currentTile = this.GetCurrentTile();
				if (currentTile != null)
				{
					if (currentTile.type == TileInfo.eType.Item || currentTile.type == TileInfo.eType.Treasure)
					{
						Vector2 currentIndex = GetCurrentTileIndex();
						// Map views and map data are indexed row first: y is the row, x the
						// column.
						MapItemView view = GameViewController.GetInstance().GetMapView().GetMapItemView((int)currentIndex.y, (int)currentIndex.x);
						GameState.GetInstance().AddStackItemInfo(currentTile.type, currentTile.objectInfo, view);
						// Award and removal happen only for a living player; for a dead player the
						// object stays on the stack and on the map.
						if (!GameState.GetInstance().GetPlayer().status.IsDead())
						{
							bool isCompleteWinningStackItem = false;
							GameState.GetInstance().WinningStackItemRequest(delegate
							{
								isCompleteWinningStackItem = true;
							});
							// The map object is removed right after the award request, and the
							// loop below polls every frame until the award callback sets the flag.
							GameState.GetInstance().RemoveObjectInfo((int)currentIndex.y, (int)currentIndex.x, true);
							while (!isCompleteWinningStackItem)
							{
								yield return new WaitForSeconds(Time.deltaTime);
							}
						}
					}
				}
			}
		}

		// A dead player on a forced continue goes to the continue state after the stack handling
		// above, one frame later.
		if (GameState.GetInstance().isForceContinue && GameState.GetInstance().GetPlayer().status.IsDead())
		{
            yield return new WaitForSeconds(Time.deltaTime);
            this.ChangeState("GameContinueState");
			yield break;
		}

		yield return new WaitForSeconds(chargeAttackInterval);

		// Polls every 0.01 s so the first sub-state is not chosen while a skill is still running.
		while (GameSkillFunctions.GetInstance().IsActiveSkill())
		{
			yield return new WaitForSeconds(0.01f);
		}

        // A fresh walk: no resurrect sub-state was saved.
        if (string.IsNullOrEmpty(resurrectSubStateName))
		{
			if (!GameState.GetInstance().GetPlayer().status.HasPhaseType(PhaseChangeMasterData.eType.StopAction))
			{
				GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Walk);
			}

			// Puts the walk back at the first column of the path before CalculateNextState, which
			// reads column + 1 as the next tile; battleAttackCount is zeroed so the odd/even test
			// in ExecuteOnAttackEndRequest starts over.
			GameState.GetInstance().currentPlayerDragColum = 0;
			GameState.GetInstance().battleAttackCount = 0;

			// The sub-state is entered first and walkCount is zeroed after it, then the door
			// closes after doorCloseInterval.
			this.ChangeSubState(this.CalculateNextState());
			this.walkCount = 0;
			yield return new WaitForSeconds(this.doorCloseInterval);

			// The Closing animation's callback chains the Close animation and the door-close
			// sound.
			GameViewController.GetInstance().GetMapView().GetStartDoorView().PlayAnimation(DoorView.eAnim.Closing, delegate
			{
				GameViewController.GetInstance().GetMapView().GetStartDoorView().PlayAnimation(DoorView.eAnim.Close, null);
				DRAudioManager.GetInstance().PlaySE("dungeon_doorclose", 2f);
            });
		}
		else
		{
			// A saved name that contains Recalculation asks for a new decision from the current
			// position; any other saved name is resumed as it is.
			if(resurrectSubStateName.Contains("Recalculation"))
			{
				this.ChangeSubState(this.CalculateNextState());
			}
			else
			{
				this.ChangeSubState(resurrectSubStateName);
			}

			// Cleared so the next entry starts a fresh walk.
			GameState.GetInstance().resurrectSubStateName = null;
		}
	}

	//目的地に到着したかどうか
	public bool IsArrivalGoal()
	{
		// Arrival means the current column is at or past the end of the path: with 5 indices,
		// column 4 is still the last tile and column 5 counts as arrival.
		Vector2[] currentDragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
		return currentDragIndexArray.Length <= GameState.GetInstance().currentPlayerDragColum;
	}

	public void UpdateWalkCount()
	{
		walkCount++;
	}

	public void ResetWalkCount()
	{
		walkCount = 0;
	}

	public bool IsUpdateRequestPhaseChange()
	{
		// With UPDATE_PHASE_CHANGE_COUNT at 1 this is true for any walkCount of 1 or more and
		// false only at 0.
		return walkCount > 0 && walkCount % GameChargePlayerState.UPDATE_PHASE_CHANGE_COUNT == 0;
	}
	//方向コントローラーの選択数を増やす
	public void UpdateCurrentDragColum()
	{
		// Advances the player one tile along the path; GetCurrentTileIndex and GetNextTileIndex
		// both read this column.
		GameState.GetInstance().currentPlayerDragColum += 1;
	}
	//現在いるタイルの情報を取得
	public TileInfo GetCurrentTile()
	{
		// Returns null when GetCurrentTileIndex gives its (-1, -1) marker for an out-of-range
		// column.
		Vector2 currentIndex = GetCurrentTileIndex();

		if (currentIndex.x < 0 || currentIndex.y < 0)
		{
			Debug.LogWarning("GameChargePlayerState GetCurrentTile currentIndex is out of range. currentIndex:" + currentIndex);
			return null;
		}

		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
		// Row-major lookup: [y, x].
		return mapData[(int)currentIndex.y, (int)currentIndex.x];
	}

	//次いくタイルの情報を取得
	public TileInfo GetNextTile()
	{
		// Reads the tile at column + 1; past the end of the path GetNextTileIndex gives
		// Vector2.zero, so this reads the tile at row 0, column 0.
		Vector2 nextIndex = GetNextTileIndex();
		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
		return mapData[(int)nextIndex.y, (int)nextIndex.x];
	}

	public void PlayCurrentTileAnimation()
	{
		// Plays the effects of stepping onto the current tile. The break animation and a sound
		// play everywhere except on the Start tile and on indices in the ignore list, which
		// CalculateNextState fills during a Metamorphosis swap. A roof or pipe marking is cleared
		// from the tile's data, and a trap tile gets the Remove trap influence.
		Vector2 currentIndex = GetCurrentTileIndex();
		if (currentIndex.x < 0 || currentIndex.y < 0)
		{
			Debug.LogWarning("GameChargePlayerState PlayCurrentTileAnimation currentIndex is out of range. currentIndex:" + currentIndex);
			return;
		}

		if (this.GetCurrentTile().type != TileInfo.eType.Start && !GameState.GetInstance().IsContainIgnoreTileIndexList(currentIndex))
		{
			GameViewController.GetInstance().GetMapView().PlayTileAnimation((int)currentIndex.y, (int)currentIndex.x);

			//タイルが割れるときの破壊SEを再生
			string se = this.GetTileBrokenSE();
			DRAudioManager.GetInstance().PlaySE(se);
		}

		// Stepping onto a roof or pipe tile drops its subtype and group, so
		// ExecuteUpdateActiveSubTypeTop no longer counts this tile in that group.
		if (GetCurrentTile().subType == TileInfo.eSubType.Roof || GetCurrentTile().subType == TileInfo.eSubType.Pipe)
        {
			GetCurrentTile().subType = TileInfo.eSubType.None;
			GetCurrentTile().subTypeGroupID = 0;
        }

		//トラップの場合は登場アニメ
		if (GetCurrentTile().type == TileInfo.eType.Trap)
        {
			Vector2 trapIndex = GetCurrentTileIndex();
			GameState.GetInstance().PlayTrapInfluence(SkillMasterData.eAttackTrapInfluence.Remove, GetCurrentTile(), (int)trapIndex.y, (int)trapIndex.x);
		}
	}

	//SEをランダムで再生する
	private string GetTileBrokenSE()
	{
		// Rerolls until the number differs from the last one, then formats it with two digits, so
		// a roll of 3 gives dungeon_floorbroken_03. Random.Range has an exclusive upper bound for
		// ints, hence MAX_TILE_BROKEN_SE + 1 to include 5.
		string se = "dungeon_floorbroken_";

		while (true)
		{
			int rand = UnityEngine.Random.Range(1, GameChargePlayerState.MAX_TILE_BROKEN_SE + 1);
			if (this.currentPlaySEIndex != rand)
			{
				this.currentPlaySEIndex = rand;
				break;
			}
		}

		se = se + this.currentPlaySEIndex.ToString("D2");
		return se;
	}

	//HPの更新
	public void UpdatePlayerHPInfo(int current, int next, bool useShake, System.Action callback = null)
	{
		// The player view draws the HP change from current to next using GameState's current
		// battle wait time; useShake and callback are passed through to it.
		float currentBattleWaitTime = GameState.GetInstance().currentBattleWaitTime;
		GameViewController.GetInstance().GetPlayerView().UpdateHPInfo(current, next, useShake, true, currentBattleWaitTime, callback);
	}
	//敵の情報取得
	public GameEnemyStatus GetNextMonsterStatus()
	{
		// Null when the next tile holds no enemy object.
		TileEnemyInfo enemyInfo = this.GetNextTileObjectInfo() as TileEnemyInfo;
		if(enemyInfo == null)
        {
			return null;
        }

		GameEnemyStatus status = enemyInfo.status;
		return status;
	}
	//敵のビュー取得
	public MonsterView GetNextMonsterView()
	{
		// Looks the monster view up by the next tile's row and column rather than by monster ID.
		Vector2 nextIndex = GetNextTileIndex();
		return GameViewController.GetInstance().GetMapView().GetMonsterView((int)nextIndex.y, (int)nextIndex.x);
	}

	public bool IsShowNextTileTrap()
	{
		// True only for a trap on the next tile whose isHidden flag is false; any other tile type
		// gives false.
		TileInfo nextTile = this.GetNextTile();
		if (nextTile.type == TileInfo.eType.Trap)
		{
			TileTrapInfo trapInfo = nextTile.objectInfo as TileTrapInfo;
			if (trapInfo != null)
			{
				return !trapInfo.isHidden;
			}
		}

		return false;
	}

	//次のタイルのトラップを表示（※トラップ以外のオブジェクトは非表示）
	public void ShowNextTileTrap(bool isPlayFadeIn = false)
	{
		// On a trap tile, calls SetActiveItem for the next index with TileInfo.eType.None and
		// clears the trap's isHidden flag, so IsShowNextTileTrap then returns true. With
		// isPlayFadeIn it also plays the FadeIn animation on the trap view found by floorTrapID.
		TileInfo nextTile = this.GetNextTile();
		if (nextTile.type == TileInfo.eType.Trap)
		{
			Vector2 nextIndex = GetNextTileIndex();

			GameViewController.GetInstance().GetMapView().SetActiveItem((int)nextIndex.y, (int)nextIndex.x, true, TileInfo.eType.None);

			TileTrapInfo trapInfo = nextTile.objectInfo as TileTrapInfo;
			if (trapInfo != null)
			{
				trapInfo.isHidden = false;
				if (isPlayFadeIn)
				{
					MapItemView view = GameViewController.GetInstance().GetMapView().GetMapTrapView(trapInfo.floorTrapID);
					if (view != null)
					{
						view.PlayAnimation(MapItemView.eAnim.FadeIn, null, false);
					}
				}
			}
		}
	}
	//すぎさとの部屋に入るか
	public bool IsNextSpecialDoor()
	{
		// Tests the next tile, while the door checks below test the tile the player stands on.
		TileInfo nextTile = GetNextTile();

		return nextTile.type == TileInfo.eType.Special;
	}
	//すぎさとの部屋にいるか
	public bool IsSpecialDoor()
	{
		TileInfo currentTile = GetCurrentTile();

		return currentTile.type == TileInfo.eType.Special;
	}

	//投了の扉判定
	public bool IsEscapeDoor()
	{
		TileInfo currentTile = GetCurrentTile();

		return currentTile.type == TileInfo.eType.Escape;
	}
	//エスケープ扉判定
	public bool IsSkipDoor()
	{
		TileInfo currentTile = GetCurrentTile();

		return currentTile.type == TileInfo.eType.Skip;
	}

	//ゲリラの扉判定
	public bool IsGuerrillaDoor()
	{
		// A null tile, from an out-of-range column, counts as no guerrilla door; IsElevatorDoor
		// and IsSelectDoor treat null the same way.
		TileInfo currentTile = GetCurrentTile();

		return currentTile != null && currentTile.type == TileInfo.eType.Guerrilla;
	}

	//エレベーターの扉判定
	public bool IsElevatorDoor()
	{
		TileInfo currentTile = GetCurrentTile();

		return currentTile != null && currentTile.type == TileInfo.eType.Elevator;
	}

	//選択してワープできる扉判定
	public bool IsSelectDoor()
	{
		TileInfo currentTile = GetCurrentTile();

		return currentTile != null && currentTile.type == TileInfo.eType.SelectDoor;
	}

	public void RemoveGuerrillaDoor()
	{
		// Turns the current guerrilla door into a Normal tile without an object, so
		// IsGuerrillaDoor turns false and that door no longer blocks fast-forward.
		if (this.IsGuerrillaDoor())
		{
			TileInfo currentTile = GetCurrentTile();
			currentTile.type = TileInfo.eType.Normal;
			currentTile.objectInfo = null;
		}
	}

	public void RemoveElevatorDoor()
	{
		// The same conversion for an elevator door tile.
		if (this.IsElevatorDoor())
		{
			TileInfo currentTile = GetCurrentTile();
			currentTile.type = TileInfo.eType.Normal;
			currentTile.objectInfo = null;
		}
	}

	public TileObjectInfo GetCurrentTileObjectInfo()
	{
		TileInfo currentTile = GetCurrentTile();
		return currentTile.objectInfo;
	}

	public TileObjectInfo GetNextTileObjectInfo()
	{
		TileInfo nextTile = GetNextTile();
		return nextTile.objectInfo;
	}
    #endregion ExecuteCurrentTileGetItem

    #region Getting
    public void ExecuteCurrentTileGetItem(Action callback)
	{
		// Picks up the item under the player. A pending forced state change with a callback only
		// calls back, and an out-of-range column logs a warning and calls back. A living player
		// gets the item through GameState, then the stacked-item award, and the callback runs
		// after both; for a dead player the item is only added to the stack and the callback runs.
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback.Invoke();
			return;
		}

		Vector2 currentIndex = GetCurrentTileIndex();
		if (currentIndex.x < 0 || currentIndex.y < 0)
		{
			Debug.LogWarning("GameChargePlayerState ExecuteCurrentTileGetItem currentIndex is out of range. currentIndex:" + currentIndex);
			if (callback != null)
			{
				callback.Invoke();
			}
			return;
		}

		// The as-cast gives null for any object that is not a TileItemInfo.
		TileItemInfo itemInfo = GetCurrentTileObjectInfo() as TileItemInfo;
		MapItemView view = GameViewController.GetInstance().GetMapView().GetMapItemView((int)currentIndex.y, (int)currentIndex.x);

		if (!GameState.GetInstance().GetPlayer().status.IsDead())
		{
			//取得処理
			GameState.GetInstance().ExecuteCurrentTileGetItem(itemInfo, view, delegate ()
			{
				GameState.GetInstance().WinningStackItemRequest(delegate
				{
					if (callback != null)
					{
						callback.Invoke();
					}
				});
			}, false, false);
		}
		else
        {
			GameState.GetInstance().AddStackItemInfo(TileInfo.eType.Item, itemInfo, view);

			if (callback != null)
			{
				callback.Invoke();
			}
		}
	}

	public void ExecuteCurrentTileGetTreasure(Action callback)
	{
		// Same flow as ExecuteCurrentTileGetItem for a treasure, except that for a living player
		// the callback goes straight to GameState.ExecuteCurrentTileGetTreasure with no
		// stacked-item award after it.
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback.Invoke();
			return;
		}

		Vector2 currentIndex = GetCurrentTileIndex();
		if (currentIndex.x < 0 || currentIndex.y < 0)
		{
			Debug.LogWarning("GameChargePlayerState ExecuteCurrentTileGetTreasure currentIndex is out of range. currentIndex:" + currentIndex);
			if (callback != null)
			{
				callback.Invoke();
			}
			return;
		}

		TileTreasureInfo treasureInfo = GetCurrentTileObjectInfo() as TileTreasureInfo;
		MapItemView view = GameViewController.GetInstance().GetMapView().GetMapItemView((int)currentIndex.y, (int)currentIndex.x);

		if (!GameState.GetInstance().GetPlayer().status.IsDead())
		{
			//取得処理
			GameState.GetInstance().ExecuteCurrentTileGetTreasure(treasureInfo, view, callback, false);
		}
		else
        {
			GameState.GetInstance().AddStackItemInfo(TileInfo.eType.Treasure, treasureInfo, view);
			if (callback != null)
			{
				callback.Invoke();
			}
		}
	}
	#endregion ExecuteCurrentTileGetItem



	//MARK: GameChargePlayerMoveState
	//次のタイルに移動
	public void MoveToPlayerNextPosition(Action<bool> callback)
	{
		// Moves the player one tile. Metamorphosis escape is decided first from the current tile:
		// a monster there that IsEnabledEscapeBattle accepts turns this move into a dodge. After
		// the item description closes, a player who can act runs the move skill, the roof or pipe
		// enter update, per-step map effects, the floor skill, the darkness count and the move
		// animation. callback(true) means the move was made, or that a forced state change cut it
		// short; callback(false) means the player could not act or died.
		bool isMetamorphosisEscape = false;
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
        if (playerStatus.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis))
        {
            TileInfo currentTile = GetCurrentTile();
            if (currentTile.type == TileInfo.eType.Monster)
            {
                TileEnemyInfo enemyInfo = currentTile.objectInfo as TileEnemyInfo;
                GameEnemyStatus monsterStatus = enemyInfo.status;
                if (GameState.GetInstance().IsEnabledEscapeBattle(monsterStatus))
                {
                    isMetamorphosisEscape = true;
                }
            }
        }

		GameState.GetInstance().WaitHideItemDescription(delegate
		{
			// Moving is allowed without a StopAction phase, or with one that PhaseChangeMasterData
			// lets move anyway.
			if (!playerStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction) ||
				PhaseChangeMasterData.HasEnableMoveStopActionPhase(playerStatus))
			{
				//スキル処理
				PlayerMoveSkillRequest(isMetamorphosisEscape,
								delegate
								{
									//主人公死んでたら処理を抜ける
									if (!playerStatus.IsDead())
									{
										if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
										{
											callback.Invoke(true);
										}
										else
										{
											// isPlayIn is true when the enter update played a roof
											// or pipe transition; below it decides whether the
											// exit update runs after the move.
											this.UpdateActiveSubTypeTop((isPlayIn) =>
											{   //移動処理する
												Vector2 nextIndex = this.GetNextTileIndex();
												Vector2 nextPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)nextIndex.y, (int)nextIndex.x);

												if (isMetamorphosisEscape)
												{
													DRAudioManager.GetInstance().PlaySE("dungeon_dodge");
												}

												Vector2 currentIndex = this.GetCurrentTileIndex();
												BaseSSCharacterView.eDirection moveDir = BaseSSCharacterView.eDirection.None;
												string wallDir = null;

												// Direction from the index change: a falling y is Up
												// and the Top wall, for example from (x 2, y 3) to
												// (x 2, y 2). Vertical change is checked before
												// horizontal, and equal indices leave None and no
												// wall name.
												if (currentIndex.y > nextIndex.y)
                                                {
                                                    moveDir = BaseSSCharacterView.eDirection.Up;
													wallDir = "Top";
                                                }
                                                else if (currentIndex.y < nextIndex.y)
                                                {
                                                    moveDir = BaseSSCharacterView.eDirection.Down;
													wallDir = "Bottom";
                                                }
                                                else if (currentIndex.x > nextIndex.x)
                                                {
                                                    moveDir = BaseSSCharacterView.eDirection.Left;
													wallDir = "Left";
                                                }
                                                else if (currentIndex.x < nextIndex.x)
                                                {
                                                    moveDir = BaseSSCharacterView.eDirection.Right;
													wallDir = "Right";
                                                }

												// A Crazing wall on the side being crossed plays the
												// wall animation on the current tile.
												TileInfo currentTile = this.GetCurrentTile();
												//壁貫通判定
												if ((moveDir == BaseSSCharacterView.eDirection.Up && currentTile.topDesign == TileInfo.eWallDesign.Crazing) ||
													(moveDir == BaseSSCharacterView.eDirection.Down && currentTile.bottomDesign == TileInfo.eWallDesign.Crazing) ||
													(moveDir == BaseSSCharacterView.eDirection.Left && currentTile.leftDesign == TileInfo.eWallDesign.Crazing) ||
													(moveDir == BaseSSCharacterView.eDirection.Right && currentTile.rightDesign == TileInfo.eWallDesign.Crazing))
                                                {
													GameViewController.GetInstance().GetMapView().PlayWallAnimation((int)currentIndex.y, (int)currentIndex.x, wallDir);
                                                }

												//落とし穴のHP増加判定
												int currentDragColum = GameState.GetInstance().currentPlayerDragColum + 1;
												// Pitfall and grow-up monster updates receive the
												// column being entered, one past
												// currentPlayerDragColum.
												GameState.GetInstance().UpdateAllPitfallAnimation(currentDragColum);	//アニメも同時に再生

												//モンスター増殖
												GameState.GetInstance().UpdateGrowUpMonsterAnimation(currentDragColum);

												//ユーザーが所持中のアイテムにかかっている効果ターン数をデクリメント
												GameState.GetInstance().GetPlayer().UpdateWalkTurnPoint();
												// After the walk turns of held item effects are
												// counted down, the inventory's remaining-turn
												// display is refreshed from the player's unbreakable
												// items.
												GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetItemContentsRemainingTurn(GameState.GetInstance().GetPlayer().GetUnbreakableItemInfoDictionary());

												//フロアスキルの効果を適用（※魔法陣ダメージのための移動時点でのフロアスキル発動）
												GameState.GetInstance().UpdateFloorSkill(delegate ()
												{
													//主人公死んでたら処理を抜ける
													if (GameState.GetInstance().GetPlayer().status.IsDead())
													{
														// A death from the floor skill hides the use-item
														// dialog and reports no move; the move animation
														// never starts.
														GameState.GetInstance().HideUseItemDialog();
														if (callback != null)
														{
															callback.Invoke(false);
														}
														return;
													}

													GameState.GetInstance().UpdateDarknessRestCount(delegate ()
													{
														//エレベーターの扉の場合は背景なしアニメーションを再生する
														var nextTile = this.GetNextTile();
														// When the tile being entered is an elevator door,
														// its background fade starts before the player walks
														// in.
														if (nextTile != null && nextTile.type == TileInfo.eType.Elevator)
														{
															DoorView elevatorDoorView = GameViewController.GetInstance().GetMapView().GetElevatorDoorView();
															if (elevatorDoorView != null)
															{
																int queue = 3210;
																elevatorDoorView.PlayAnimation(DoorView.eAnim.Owl_BgFadeOut, null);
																elevatorDoorView.SetOffsetDrawQueue(queue);
															}
														}

														// MoveTo's completion callback clears the pending
														// after-move action and animation info; both are
														// read as arguments of this same call, so this move
														// still gets the values set before it.
														GameViewController.GetInstance().GetPlayerView().MoveTo(nextPosition, delegate (string msg) {

															//移動後処理を削除
															GameState.GetInstance().moveAfterActionName = null;
															GameState.GetInstance().moveAnimationInfo = null;

															// スキル・アイテム効果時間を更新
															GameState.GetInstance().UpdateSpecialPowerTime();

															// 暗黒階の場合、モンスターの発見中スキルを解除する
															if (GameState.GetInstance().isDarknessFloor)
															{
																// On a darkness floor, each completed step runs the
																// monster darkness-skill request and removes the
																// player's darkness power-up.
																GameState.GetInstance().MonsterOnUpdateDarknessSkillRequest();

																// プレイヤーの暗黒階暗視スキルが効いてたら解除する
																GameState.GetInstance().RemovePlayerDarknessPowerUpRequest();
															}

															// If the enter update already played a transition,
															// the exit update is skipped; otherwise the exit
															// update may restore the roof or pipe of the tile
															// being left before the item range is updated.
															if (isPlayIn)
															{
																GameState.GetInstance().UpdateItemRange();

																if (callback != null)
																{
																	callback.Invoke(true);
																}
															}
															else
															{
																this.UpdateActiveSubTypeTop((isPlayOut) =>
																{
																	GameState.GetInstance().UpdateItemRange();
																	if (callback != null)
																	{
																		callback.Invoke(true);
																	}
																}, false);
															}

														}, isMetamorphosisEscape, GameState.GetInstance().moveAnimationInfo, GameState.GetInstance().moveAfterActionName,
														(afterActionName) =>
														{
															// An after-action named RemoveTrap clears the trap
															// on the next tile during the move.
															if (afterActionName == "RemoveTrap")
															{
																this.RemoveNextTileTrap();
															}
														});
														// The Walk animation is not forced while the Iron
														// phase change is active.
														if (!GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
														{
															GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Walk);
														}
														// The player's own index is set to the next tile
														// right after MoveTo starts, not in its completion
														// callback.
														GameState.GetInstance().GetPlayer().status.SetCurrentIndex((int)nextIndex.y, (int)nextIndex.x);

													});
												});
                                            },true);
										}
									}
									else
									{
										// A player who died during the move skill reports no move.
										if (callback != null)
										{
											callback.Invoke(false);
										}
									}
								});
			}
			else
			{
				//アイテム範囲更新
				GameState.GetInstance().UpdateItemRange();

				// A player who is kept from moving has had the item range updated just above and
				// reports false.
				if (callback != null)
				{
					callback.Invoke(false);
				}
			}
		}, false);
	}

	private void PlayerMoveSkillRequest(bool isMetamorphosisEscape, Action callback)
	{
		// Runs the player's move skill unless there is none, the move is a Metamorphosis dodge,
		// the player has a StopAction or Small phase, or the next tile is a goal, escape, special,
		// skip, guerrilla, elevator or select door. When a callback is present, that case calls it
		// and returns. Otherwise ExeSkillRequest runs the skill named by GetMoveSkillName for
		// Player and calls back whatever the result.
		string playerSkillName = GameState.GetInstance().GetPlayer().status.GetMoveSkillName();

        bool hasStopActionPhase = GameState.GetInstance().GetPlayer().status.HasPhaseType(PhaseChangeMasterData.eType.StopAction);
        bool hasSmallPhase = GameState.GetInstance().GetPlayer().status.HasPhaseType(PhaseChangeMasterData.eType.Small);

        TileInfo nextTile = this.GetNextTile();
		if (string.IsNullOrEmpty(playerSkillName) || isMetamorphosisEscape || hasStopActionPhase || hasSmallPhase ||
			(nextTile != null && (nextTile.type == TileInfo.eType.Goal || nextTile.type == TileInfo.eType.Escape ||
								nextTile.type == TileInfo.eType.Special || nextTile.type == TileInfo.eType.Skip ||
								nextTile.type == TileInfo.eType.Guerrilla || nextTile.type == TileInfo.eType.Elevator ||
								nextTile.type == TileInfo.eType.SelectDoor)))
        {
            if (callback != null)
            {
                callback.Invoke();
                return;
            }
        }

		GameState.GetInstance().ExeSkillRequest((result) =>
		{
			if(callback != null)
            {
				callback.Invoke();
            }
		}, playerSkillName, "Player");
	}
	#region NormalMove
	//入る時・出るタイルの上部装飾の有効化処理
	public void UpdateActiveSubTypeTop(Action<bool> callback, bool isEnter = true)
	{
		// Runs as a coroutine so the callback can come after the transition's 0.5 s wait.
		StartCoroutine(this.ExecuteUpdateActiveSubTypeTop(callback, isEnter));
	}

	private IEnumerator ExecuteUpdateActiveSubTypeTop(Action<bool> callback, bool isEnter = true)
	{
		// Handles the roof and pipe overlays around a move. Entering a roof or pipe tile from a
		// tile outside that subtype and group hides the entered group's top; for pipes it also
		// shows the group's subtype objects, and a roof or pipe group of another ID being left is
		// shown again. It then waits 0.5 s, removes a roof group's data and views, and calls back
		// true. Leaving a roof or pipe tile for a tile without one restores the left group's top,
		// waits 0.5 s and calls back true; every other case calls back false at once.
		var currentTile = this.GetCurrentTile();
		var nextTile = this.GetNextTile();

		//現在歩いてるマスのタイルの上部装飾を隠す
		if ((nextTile.subType == TileInfo.eSubType.Roof || nextTile.subType == TileInfo.eSubType.Pipe) && isEnter)
		{
			// The same subtype and group on both tiles means the player is already under that
			// overlay, so nothing changes.
			if (currentTile.subType != nextTile.subType || currentTile.subTypeGroupID != nextTile.subTypeGroupID)
			{
                GameViewController.GetInstance().GetMapView().SetActiveSubTypeTopObjectWithGroup(nextTile.subType, nextTile.subTypeGroupID, false, nextTile.subType == TileInfo.eSubType.Roof);

                if (nextTile.subType == TileInfo.eSubType.Pipe)
                {
                    GameState.GetInstance().SetActiveSubTypeObjectsWithGroup(nextTile.subType, nextTile.subTypeGroupID, true);
                }

				if (currentTile.subType == TileInfo.eSubType.Roof || currentTile.subType == TileInfo.eSubType.Pipe)
				{
					// A current group with the same ID as the entered one is not restored.
					if(nextTile.subTypeGroupID != currentTile.subTypeGroupID)
					{
						GameViewController.GetInstance().GetMapView().SetActiveSubTypeTopObjectWithGroup(currentTile.subType, currentTile.subTypeGroupID, true, false);

						if (currentTile.subType == TileInfo.eSubType.Pipe)
						{
							GameState.GetInstance().SetActiveSubTypeObjectsWithGroup(currentTile.subType, currentTile.subTypeGroupID, false);
						}
					}
				}


				var time = 0.5f;

				yield return new WaitForSeconds(time);

				// Only roof groups are removed for good; pipe groups stay and are shown again when
				// the player leaves them.
				if (nextTile.subType == TileInfo.eSubType.Roof)
				{
					GameState.GetInstance().RemoveSubTypeTopObjectInfoAndViewWithGroup(nextTile.subType, nextTile.subTypeGroupID, false);
				}

				if (callback != null)
				{
					callback.Invoke(true);
				}
			}
			else
            {
				if (callback != null)
				{
					callback.Invoke(false);
				}
			}
		}
		else if ((nextTile.subType != TileInfo.eSubType.Roof && nextTile.subType != TileInfo.eSubType.Pipe) && !isEnter)
		{
			if (currentTile.subType == TileInfo.eSubType.Roof || currentTile.subType == TileInfo.eSubType.Pipe)
            {
                GameViewController.GetInstance().GetMapView().SetActiveSubTypeTopObjectWithGroup(currentTile.subType, currentTile.subTypeGroupID, true, false);

                if (currentTile.subType == TileInfo.eSubType.Pipe)
                {
                    GameState.GetInstance().SetActiveSubTypeObjectsWithGroup(currentTile.subType, currentTile.subTypeGroupID, false);
                }

                var time = 0.5f;

				yield return new WaitForSeconds(time);

				if (callback != null)
				{
					callback.Invoke(true);
				}
			}
			else
            {
				if (callback != null)
				{
					callback.Invoke(false);
				}
			}
		}
		else
        {
			if (callback != null)
			{
				callback.Invoke(false);
			}
		}
	}
	#endregion NormalMove

	#region Aiia
	public float GetBattleAttackInterval()
    {
		return battleAttackInterval;
    }
	#endregion

	public Vector2 GetCurrentTileIndex()
	{
		// Returns the path entry at currentPlayerDragColum, or (-1, -1) with a warning when the
		// path is null or the column is past its end; callers test for negative components to
		// detect this.
		Vector2[] currentDragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
		if (currentDragIndexArray == null ||
			currentDragIndexArray.Length <= GameState.GetInstance().currentPlayerDragColum)
		{
			Debug.LogWarning("GameChargePlayerState GetCurrentTileIndex currentPlayerDragColum is out of range. currentPlayerDragColum:" + GameState.GetInstance().currentPlayerDragColum);
			return new Vector2(-1f, -1f);
		}
		return currentDragIndexArray[GameState.GetInstance().currentPlayerDragColum];
	}

	public Vector2 GetNextTileIndex()
	{
		// Returns the path entry at column + 1; past the end it logs a warning and returns
		// Vector2.zero rather than the (-1, -1) marker of GetCurrentTileIndex.
		int nextDragColum = GameState.GetInstance().currentPlayerDragColum + 1;
		Vector2[] currentDragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();

		if(currentDragIndexArray.Length <= nextDragColum)
        {
			Debug.LogWarning("GameChargePlayerState GetNextTileIndex Players are already goal. currentDragIndexArray.Length:" + currentDragIndexArray.Length + " nextDragColum:" + nextDragColum);
			return Vector2.zero;
		}

		return currentDragIndexArray[nextDragColum];
	}

	#region OnMove
	//移動終了時の処理
	public void OnMoveEndRequest(Action callback)
	{
		// End-of-step processing: a pending forced change with a callback calls back at once,
		// otherwise the chain runs in ExecuteOnMoveEndRequest.
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback.Invoke();
			return;
		}
		StartCoroutine(this.ExecuteOnMoveEndRequest(callback));
	}

	private IEnumerator ExecuteOnMoveEndRequest(Action callback)
	{
		// When a phase change is due (walkCount above 0), or the player holds a StopAction phase
		// that forbids moving, the chain begins with an all-phase change and a reserved-item use;
		// otherwise those two steps are left out. Both branches then run monster OnMove skills,
		// counter skills, another item use, pipe monsters, the invisible-monster check and the
		// move event. A player free to move gets ResetPlayerBattleInfo and the callback. A stopped
		// player repeats the whole pass through NextExecuteOnMoveRequest, so the callback waits
		// until the stop ends.
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;

		if (IsUpdateRequestPhaseChange() || (playerStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction) &&
				!PhaseChangeMasterData.HasEnableMoveStopActionPhase(playerStatus)))
		{
			// Waits for the item description to close first, polling every frame.
			while (GameState.GetInstance().isShowItemDescription)
			{
				yield return new WaitForSeconds(Time.deltaTime);
			}

			GameState.GetInstance().UpdatePhaseChange("All", delegate ()
			{
				UseRequestStarAndInventoryItem(delegate ()
				{
					ExecuteOnMoveMonsterSkillRequest(delegate ()
					{
						GameState.GetInstance().OnCounterMonsterSkillRequest(delegate()
						{
							UseRequestStarAndInventoryItem(delegate ()
							{
								CreateMonsterFromPipeRequest(delegate()
								{
									GameState.GetInstance().CheckInvisibleMonsterState(delegate()
									{
										OnMoveEndEventRequest(() =>
										{
											if (!playerStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction) ||
												PhaseChangeMasterData.HasEnableMoveStopActionPhase(playerStatus))
											{
												GameState.GetInstance().ResetPlayerBattleInfo();
												if (callback != null)
												{
													callback.Invoke();
												}
											}
											else
											{
												NextExecuteOnMoveRequest(callback);
											}
										});
									});
								});
							}, false, 0);
						});
					});
				}, false, 0);
			}, false, false, SkillMasterData.eAttribute.None);
		}
		else
		{
			while (GameState.GetInstance().isShowItemDescription)
			{
				yield return new WaitForSeconds(Time.deltaTime);
			}

			ExecuteOnMoveMonsterSkillRequest(delegate ()
			{
				GameState.GetInstance().OnCounterMonsterSkillRequest(delegate ()
				{
					UseRequestStarAndInventoryItem(delegate ()
					{
						CreateMonsterFromPipeRequest(delegate ()
						{
							GameState.GetInstance().CheckInvisibleMonsterState(delegate ()
							{
								OnMoveEndEventRequest(() =>
								{
									if (!playerStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction) ||
										PhaseChangeMasterData.HasEnableMoveStopActionPhase(playerStatus))
									{
										GameState.GetInstance().ResetPlayerBattleInfo();
										if (callback != null)
										{
											callback.Invoke();
										}
									}
									else
									{
										NextExecuteOnMoveRequest(callback);
									}
								});
							});
						});
					}, false, 0);
				});
			});
		}
	}

	private void NextExecuteOnMoveRequest(Action callback)
	{
		// Restarts ExecuteOnMoveEndRequest after a delay of Time.deltaTime instead of calling it
		// directly, so each repeated pass for a stopped player begins from a fresh call.
		QUABERENActionDelay.Action(Time.deltaTime)
			.Play(() =>
			{
				StartCoroutine(this.ExecuteOnMoveEndRequest(callback));
			});
	}
	#endregion OnMove



	//MARK: GameChargePlayerBattleState
	#region OnAttack
	//攻撃終了時の処理
	public void OnAttackEndRequest(string caller, bool isSkipOnTurnSkill, Action callback)
	{
		// End-of-attack processing: a pending forced change with a callback calls back at once;
		// otherwise ExecuteOnAttackEndRequest runs with the caller name, which is passed on to
		// UpdatePhaseChange.
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback.Invoke();
			return;
		}
		StartCoroutine(this.ExecuteOnAttackEndRequest(caller, isSkipOnTurnSkill, callback));
	}

	private IEnumerator ExecuteOnAttackEndRequest(string caller, bool isSkipOnTurnSkill, Action callback)
	{
		// After every attack, counter skills, the level check, the caller's phase change, counter
		// skills again and an item use run. The turn part runs only when battleAttackCount is odd:
		// a count of 1 or 3 runs it, while 2 or 4 calls back right after the item use. In the turn
		// part, monster OnTurn skills, counter skills and pipe monsters run unless
		// isSkipOnTurnSkill is set; the other monsters' phase changes and a second level check run
		// either way.
		while (GameState.GetInstance().isShowItemDescription)
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}

		GameState.GetInstance().OnCounterMonsterSkillRequest(delegate ()
		{
			//レベルアップ処理
			UpdatePlayerLevel(delegate ()
			{
				GameState.GetInstance().UpdatePhaseChange(caller, delegate ()
				{
					GameState.GetInstance().OnCounterMonsterSkillRequest(delegate ()
					{
						UseRequestStarAndInventoryItem(delegate ()
						{
							if (GameState.GetInstance().battleAttackCount % 2 != 0)
							{
								if (!isSkipOnTurnSkill)
                                {
									ExecuteOnTurnMonsterSkillRequest(delegate ()
                                    {
										GameState.GetInstance().OnCounterMonsterSkillRequest(delegate ()
										{
											UpdateOtherMonsterPhaseChange(delegate ()
											{
												CreateMonsterFromPipeRequest(delegate ()
												{
													UpdatePlayerLevel(()=>
													{
														if (callback != null)
														{
															callback.Invoke();
														}
													});
												});
											});
										});
									});
                                }
                                else
                                {
									UpdateOtherMonsterPhaseChange(delegate ()
									{
										UpdatePlayerLevel(() =>
										{
											if (callback != null)
											{
												callback.Invoke();
											}
										});
									});
								}
							}
							else
							{
								if (callback != null)
								{
									callback.Invoke();
								}
							}
						}, false, 0);
					});
				}, false, false, SkillMasterData.eAttribute.None);
			});
		});
	}
	#endregion OnAttack

	#region Trap
	public void CheckTrapRequest(Action<bool> callback)
	{
		// A pending forced change with a callback reports true at once; otherwise
		// ExecuteCheckTrapRequest starts after a delay of Time.deltaTime.
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback.Invoke(true);
		}
		else
		{
			QUABERENActionDelay.Action(Time.deltaTime)
			.Play(() =>
			{
				StartCoroutine(this.ExecuteCheckTrapRequest(callback));
			});
		}
	}

	private IEnumerator ExecuteCheckTrapRequest(Action<bool> callback)
	{
		// Runs the all-phase change and an item use, triggers the current tile's trap, then the
		// same monster, pipe and move-event chain used at the end of a move. The result is true
		// only when the trap ended Used or Invalid and the player is free to move; an Idle or
		// Active trap, or a StopAction phase that forbids moving, gives false.
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		while (GameState.GetInstance().isShowItemDescription)
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}

		GameState.GetInstance().UpdatePhaseChange("All", delegate () 
		{ 
			UseRequestStarAndInventoryItem(delegate ()
			{
				this.CurrentTileTrapSkillRequest((currentTrapState) =>
				{
                    UseRequestStarAndInventoryItem(delegate ()
                    {
                        ExecuteOnMoveMonsterSkillRequest(delegate ()
                        {
                            GameState.GetInstance().OnCounterMonsterSkillRequest(delegate ()
                            {
                                UseRequestStarAndInventoryItem(delegate ()
                                {
                                    CreateMonsterFromPipeRequest(delegate ()
                                    {
                                        GameState.GetInstance().CheckInvisibleMonsterState(delegate()
                                        {
                                            OnMoveEndEventRequest(() =>
                                            {
                                                bool isCorrectState = false;
                                                if (currentTrapState == TileTrapInfo.eState.Used || currentTrapState == TileTrapInfo.eState.Invalid)
                                                {
                                                    if (!playerStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction) ||
                                                        PhaseChangeMasterData.HasEnableMoveStopActionPhase(playerStatus))
                                                    {
                                                        isCorrectState = true;
                                                    }
                                                }

                                                if (callback != null)
                                                {
                                                    callback.Invoke(isCorrectState);
                                                }
                                            });
                                        });
                                    });
                                }, false, 0);
                            });
                        });
                    }, false, 0);
				});
			}, false, 0);
		}, false, false, SkillMasterData.eAttribute.None);
	}

	//現在のタイルのトラップを削除する
	public void RemoveCurrentTileTrap()
    {
		// Applies the Remove trap influence to the current tile with the extra true flag, which
		// PlayCurrentTileAnimation does not pass.
		TileInfo tile = this.GetCurrentTile();
		Vector2 index = this.GetCurrentTileIndex();
		GameState.GetInstance().PlayTrapInfluence(SkillMasterData.eAttackTrapInfluence.Remove, tile, (int)index.y, (int)index.x, true);
    }

	//次のタイルのトラップを削除する
	public void RemoveNextTileTrap()
	{
		// Called from the move's after-action handler for RemoveTrap; a null next tile is logged
		// as an error.
		TileInfo tile = this.GetNextTile();
		if (tile != null)
		{
			Vector2 index = this.GetNextTileIndex();
			GameState.GetInstance().PlayTrapInfluence(SkillMasterData.eAttackTrapInfluence.Remove, tile, (int)index.y, (int)index.x, true);
		}
		else
		{
			Debug.LogError("GameChargePlayerState RemoveNextTileTrap nextTile is null.");
		}
	}
	#endregion Trap

	#region ExecuteMonsterAction
	//次のタイル以外のモンスターのフェーズチェンジを更新する
	public void UpdateOtherMonsterPhaseChange(Action callback)
	{
		// Updates the phase of every live monster that has phase changes, except the one on the
		// next tile; a pending forced change with a callback only calls back.
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback.Invoke();
			return;
		}
		StartCoroutine(this.ExecuteUpdateOtherMonsterPhaseChange(callback));
	}

	private IEnumerator ExecuteUpdateOtherMonsterPhaseChange(Action callback)
	{
		while (GameState.GetInstance().isShowItemDescription)
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}

		GameEnemyStatus[] statusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		GameEnemyStatus nextStatus = this.GetNextMonsterStatus();
		// Counts the phase-change requests still open; each request adds one before it is issued
		// and its completion callback takes one away, so a request that completes at once still
		// leaves the count balanced.
		int completeOtherMonsterPhaseChangeCount = 0;

		if (statusArray != null)
		{
			foreach(GameEnemyStatus status in statusArray)
            {
                // Passed over: null entries, monsters at 0 HP or below, and monsters with no phase
                // changes.
                if (status != null && status.currentHP > 0 && status.GetPhaseChangeCount() > 0)
                {
                    if (nextStatus == null || status.floorMonsterID != nextStatus.floorMonsterID)
                    {
						completeOtherMonsterPhaseChangeCount++;

						void OnCompletePhaseChange()
						{
							completeOtherMonsterPhaseChangeCount--;
						}
						GameState.GetInstance().UpdatePhaseChange(status.floorMonsterID, OnCompletePhaseChange, true, false, SkillMasterData.eAttribute.None);
                    }
                }
            }
		}

		// Waits until every phase change that was started has reported back, then runs counter
		// skills before calling back.
		while (completeOtherMonsterPhaseChangeCount > 0)
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}

		GameState.GetInstance().OnCounterMonsterSkillRequest(delegate ()
		{
			if (callback != null)
			{
				callback.Invoke();
			}
		});
	}
	#endregion



	#region Move
	public void ExecuteOnMoveMonsterSkillRequest(Action callback)
	{
		// Starts the OnMove pass over all monsters; a pending forced change with a callback calls
		// back at once.
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback.Invoke();
			return;
		}

		StartCoroutine(this.ExecuteMonsterSkillRequest(callback, "OnMove"));
	}

	public void ExecuteOnTurnMonsterSkillRequest(Action callback)
    {
		// Same as ExecuteOnMoveMonsterSkillRequest with the OnTurn trigger.
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback.Invoke();
			return;
		}

		StartCoroutine(this.ExecuteMonsterSkillRequest(callback, "OnTurn"));
	}

	private IEnumerator ExecuteMonsterSkillRequest(Action callback, string triggerType)
	{
		while (GameState.GetInstance().isShowItemDescription)
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}

		// A missing or empty monster list calls back at once; otherwise the monsters are handled
		// one after another from index 0 through ExecuteMonsterSkill.
		GameEnemyStatus[] monstersStatus = GameState.GetInstance().GetCurrentMonsterStatusArray();
		bool isFinish = false;
		if(monstersStatus == null || monstersStatus.Length == 0)
        {
			isFinish = true;
			if (callback != null)
			{
				callback.Invoke();
			}
		}

		if (!isFinish)
        {
			this.ExecuteMonsterSkill(callback, monstersStatus, triggerType, 0);
		}
	}

	/// <summary>
	/// Handles the monster at index, then hands over to ExecuteNextMonsterSkill, which moves on to
	/// the following index. Dead monsters, missing ones and monsters in a StopAction phase are
	/// passed over without a skill.
	/// </summary>
	private void ExecuteMonsterSkill(Action callback, GameEnemyStatus[] statusArray, string triggerType, int index)
	{
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback.Invoke();
			return;
		}

		GameEnemyStatus status = statusArray[index];
		// The status is read again by floorMonsterID, so a monster that changed since the array
		// was taken is judged by its present state.
		status = GameState.GetInstance().GetFloorMonsterStatus(status.floorMonsterID);

		if (status != null && !status.IsDead() && !status.HasPhaseType(PhaseChangeMasterData.eType.StopAction))
		{
			string monsterSkillName = null;

			// OnTurn always leaves out the monster on the next tile, and OnMove leaves it out
			// unless the player has a StopAction phase or stands on a trap.
			GameEnemyStatus nextStatus = this.GetNextMonsterStatus();
			if (triggerType == "OnMove")
			{
				GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
				TileInfo currentTile = this.GetCurrentTile();
				bool isTrap = currentTile.type == TileInfo.eType.Trap;
				if (nextStatus == null || status.floorMonsterID != nextStatus.floorMonsterID || (status.floorMonsterID == nextStatus.floorMonsterID && ((playerStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction) || isTrap))))
				{
					// A pending countdown other than Critical with notices remaining is advanced
					// first; then a countdown action, when GetCountdownActionName gives one, takes
					// the place of the regular skill.
					if (!String.IsNullOrEmpty(status.countdownActionName) && status.countdownActionName != "Critical" && status.remainActionNoticeCount > 0)
					{
						GameState.GetInstance().UpdateCountdownAction(status.floorMonsterID);
					}
					monsterSkillName = status.GetCountdownActionName();
					if(monsterSkillName == null)
                    {
						monsterSkillName = status.GetOnMoveSkillName();
					}
				}
			}
			else if(triggerType == "OnTurn")
            {
				if (nextStatus == null || status.floorMonsterID != nextStatus.floorMonsterID)
				{
					if (!String.IsNullOrEmpty(status.countdownActionName) && status.countdownActionName != "Critical" && status.remainActionNoticeCount > 0)
					{
						GameState.GetInstance().UpdateCountdownAction(status.floorMonsterID);
					}
					monsterSkillName = status.GetCountdownActionName();
					if (monsterSkillName == null)
					{
						monsterSkillName = status.GetOnTurnSkillName();
					}
				}
			}

			if (!String.IsNullOrEmpty(monsterSkillName))
			{
				// The player's phase change probability is refreshed before each monster skill.
				GameState.GetInstance().GetPlayer().status.UpdatePhaseChangeProbability();
				string floorMonsterID = status.floorMonsterID;
				GameState.GetInstance().ExeSkillRequest((result) =>
				{
					// The next monster is handled only after this skill request completes.
					this.ExecuteNextMonsterSkill(callback, statusArray, triggerType, index);
				}, monsterSkillName, floorMonsterID, "Player");

				// The critical display on the monster's HP bar is hidden once the skill request
				// has been made.
				MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(floorMonsterID);
				if (view != null)
				{
					view.GetHPBarView().HideCriticalDisplayAnimation();
				}
			}
			else
			{
				this.ExecuteNextMonsterSkill(callback, statusArray, triggerType, index);
			}
		}
		else
		{
			this.ExecuteNextMonsterSkill(callback, statusArray, triggerType, index);
		}
	}

	private void ExecuteNextMonsterSkill(Action callback, GameEnemyStatus[] statusArray, string triggerType, int index)
	{
		// An item use runs between monsters, and the chain calls back after the last index or as
		// soon as the player is dead. For OnTurn the index is passed on, and the item use turns it
		// into the flag for IsEnabledUseReservedItem.
		int next = index + 1;

		UseRequestStarAndInventoryItem(delegate ()
		{
			GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
			if (statusArray.Length <= next || playerStatus.IsDead())
			{
				if (callback != null)
				{
					callback.Invoke();
				}
			}
			else
			{
				this.ExecuteMonsterSkill(callback, statusArray, triggerType, next);
			}
		}, triggerType == "OnTurn", index);
	}

	public void CurrentTileTrapSkillRequest(Action<TileTrapInfo.eState> callback)
	{
		// A forced change reports Invalid, and with the Iron phase change the trap is removed and
		// Invalid is reported; with a callback, both cases return there. Otherwise the trap is
		// resolved in ExecuteCurrentTileTrapSkillRequest.
		if (GameState.GetInstance().IsForceChangeStateRequest())
		{
			if (callback != null)
			{
				callback.Invoke(TileTrapInfo.eState.Invalid);
				return;
			}
		}
		else
		{
			GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
			if (playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
			{
				this.RemoveCurrentTileTrap();

				if (callback != null)
				{
					callback.Invoke(TileTrapInfo.eState.Invalid);
					return;
				}
			}
		}

		StartCoroutine(this.ExecuteCurrentTileTrapSkillRequest(callback));
	}

	private IEnumerator ExecuteCurrentTileTrapSkillRequest(Action<TileTrapInfo.eState> callback)
	{
		while (GameState.GetInstance().isShowItemDescription)
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}

		// Triggers only an Idle or Active Stepped trap with turns left; for any other trap the
		// inventory button is re-enabled and the trap's state is reported, or Invalid when there
		// is no trap.
		TileTrapInfo trapInfo = this.GetCurrentTileObjectInfo() as TileTrapInfo;

		if(trapInfo != null && (trapInfo.state == TileTrapInfo.eState.Idle || trapInfo.state == TileTrapInfo.eState.Active))
        {
			if (trapInfo.currentTurn > 0 && trapInfo.master.type == TrapMasterData.eType.Stepped)
			{
				bool isShowDescription = false;
				string skillID = trapInfo.master.skillID;

				// The skill callback counts down the trap's turns: a trap with turn 3 goes from 3
				// to 2 on the first step and switches from Idle to Active, then from 2 to 1, then
				// from 1 to 0 and becomes Used. The description is queued only on the first
				// trigger, while currentTurn still equals master.turn, and only when the skill
				// result is true.
				GameSkillFunctions.GetInstance().ExecuteSkill(skillID, delegate (bool result)
				{
					if (!String.IsNullOrEmpty(trapInfo.master.description) && trapInfo.currentTurn == trapInfo.master.turn)
					{
						if(result)
                        {
							isShowDescription = true;
						}
					}

					trapInfo.currentTurn--;
					if (trapInfo.currentTurn <= 0)
					{
						trapInfo.state = TileTrapInfo.eState.Used;
					}
					else if (trapInfo.state == TileTrapInfo.eState.Idle)
					{
						trapInfo.state = TileTrapInfo.eState.Active;
						GameState.GetInstance().UpdateChallengeMissionResultWhenChangeTrapState(trapInfo.master.trapID);
					}
				}, trapInfo.floorTrapID, "Player");

				// Polls until the trap's skill has finished before any damage is applied.
				while (GameSkillFunctions.GetInstance().IsActiveSkill())
				{
					yield return new WaitForSeconds(Time.deltaTime);
				}

				bool isCompleteShowDamage = true;
				// Damage applies only when the trap master's maxValue is above 0.
				if (trapInfo.master.maxValue > 0)
                {
					//ダメージを求める
					GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
					int prevHP = playerStatus.currentHP;
					// A special power level above 0 cuts damage by the rounded resistance share,
					// never below 0: damage 10 with resistance 0.3 loses 3 and deals 7. Damage of
					// 1 is never reduced.
					int damage = trapInfo.master.GetDamageValue();

					// 特殊効果パワーによるダメージ減算
					if (playerStatus.specialPowerLevel > 0 && damage > 1)
					{
						SpecialPowerMasterData specialPowerMaster = SpecialPowerMasterManager.GetInstance().GetMasterData(playerStatus.specialPowerLevel);
						if (specialPowerMaster != null)
						{
							damage = Mathf.Max(damage - Mathf.RoundToInt(damage * specialPowerMaster.resistance), 0);
						}
					}

					// HP changes in the status right away; the view update, damage number and
					// shake follow after damageDelayTime, and isCompleteShowDamage holds the
					// coroutine until they have run.
					playerStatus.UpdateCurrentHP(-damage);
					int currentHP = playerStatus.currentHP;
					playerStatus.damageInfo.opponent = "TrapDamage=" + trapInfo.master.name;

					MapItemView view = GameViewController.GetInstance().GetMapView().GetMapTrapView(trapInfo.floorTrapID);
					if (view != null)
					{
						view.PlayAnimation(MapItemView.eAnim.In, null, false);
						if(!String.IsNullOrEmpty(trapInfo.master.updateSE))
                        {
							DRAudioManager.GetInstance().PlaySE(trapInfo.master.updateSE);
						}
					}

					isCompleteShowDamage = false;
					QUABERENActionDelay.Action(trapInfo.master.damageDelayTime)
					.Play(() =>
					{
						UpdatePlayerHPInfo(prevHP, currentHP, true);

						Vector2 playerPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
						GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(damage, playerPosition);
						GameState.GetInstance().UpdateStatusUIWindow();

						if (trapInfo.master.isDamageShake)
						{
							GameViewController.GetInstance().GetMapView().PlayShakeMapAnimation(2.0f, 2f, 0.3f);
						}
						isCompleteShowDamage = true;
					});

					//トラップのダメージが主人公のアニメが別に指定されているならそのアニメを再生
					PlayerView.eAnim damageAnim = PlayerView.eAnim.Damage_Trap;
					if (!String.IsNullOrEmpty(trapInfo.master.damageAnim))
					{
						// damageAnim must be a member name of PlayerView.eAnim; Enum.Parse throws
						// for any other text.
						damageAnim = (PlayerView.eAnim)Enum.Parse(typeof(PlayerView.eAnim), trapInfo.master.damageAnim);
					}
					GameViewController.GetInstance().GetPlayerView().PlayAnimation(damageAnim);

					string damageSound = "dungeon_damage";
					if (!String.IsNullOrEmpty(trapInfo.master.damageSE))
					{
						damageSound = trapInfo.master.damageSE;
					}
					DRAudioManager.GetInstance().PlaySE(damageSound);
					// With a battle wait time of 0.4 s, this holds for 0.6 s after the damage
					// animation and sound start.
					yield return new WaitForSeconds(GameState.GetInstance().currentBattleWaitTime * 1.5f);
				}

				while (!isCompleteShowDamage)
                {
					yield return new WaitForSeconds(Time.deltaTime);
				}

				// A first-trigger description waits for any item description to close, hides the
				// use-item dialog and shows in a bottom dialog for 2 s; the inventory button is
				// re-enabled and the trap state reported only when the dialog ends.
				if (isShowDescription)
				{
					while (GameState.GetInstance().isShowItemDescription)
					{
						yield return new WaitForSeconds(Time.deltaTime);
					}

					GameState.GetInstance().HideUseItemDialog();
					string[] texts = new string[1] { trapInfo.master.description };
					GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 2f, delegate ()
					{
						GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
						if (callback != null)
						{
							callback.Invoke(trapInfo.state);
						}
					});
				}
				else
				{
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
					if (callback != null)
					{
						callback.Invoke(trapInfo.state);
					}
				}
				yield break;
			}
		}

		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
		if (callback != null)
		{
			if (trapInfo != null)
			{
				callback.Invoke(trapInfo.state);
			}
			else
			{
				callback.Invoke(TileTrapInfo.eState.Invalid);
			}
		}
	}
	#endregion



	//MARK: GameChargePlayerGoalState
	public void OnGoalPlayerRequest(Action callback)
	{
		StartCoroutine(this.ExecuteOnGoalPlayerRequest(callback));
	}

	private IEnumerator ExecuteOnGoalPlayerRequest(Action callback)
	{
		// After the item description closes, records the current action text in GameState and runs
		// one reserved-item use before calling back.
		while (GameState.GetInstance().isShowItemDescription)
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}

		GameState.GetInstance().currentChargePlayerAction = "ExecuteOnGoalPlayerRequest UseRequestStarAndInventoryItem";
		UseRequestStarAndInventoryItem(delegate ()
		{
			if (callback != null)
			{
				callback.Invoke();
			}
		}, false, 0);
	}



	//MARK: Process
	//最後尾のチャージを処理が終わったら探索開始するモンスターを作る
	private void CreateMonsterFromPipeRequest(Action callback)
	{
		// Spawns one monster from each active pipe that GameState returns, in order; with none it
		// calls back at once.
		Vector2[] indexArray = GameState.GetInstance().GetActivePipeObjectIndexArray();

		if (indexArray != null && indexArray.Length > 0)
		{
			this.CreateMonsterFromPipe(indexArray, 0, callback);
		}
		else
		{
			if (callback != null)
			{
				callback.Invoke();
			}
		}
	}

	private void CreateMonsterFromPipe(Vector2[] indexArray, int count, Action callback)
	{
		// Creates the monster for the pipe at position count and plays its appear animation; when
		// that ends it moves on to count + 1 after 0.1 s. The callback runs once count reaches the
		// array length, and a pending forced change with a callback stops the chain and calls
		// back.
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback.Invoke();
			return;
		}

		if (count >= indexArray.Length)
		{
			if (callback != null)
			{
				callback.Invoke();
			}
		}
		else
		{
			Vector2 index = indexArray[count];
			TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
			PipeObjectInfo pipeObjectInfo = mapData[(int)index.y, (int)index.x].pipeObject;

			// The monster ID comes from the pipe's monster group; CreateMonster places the monster
			// at the pipe's row and column and returns the floor ID used to find its view.
			string monsterID = pipeObjectInfo.monsterGroupData.GetMonsterID();
			string floorMonsterID = GameState.GetInstance().CreateMonster(monsterID, (int)index.y, (int)index.x);

			BaseSSCharacterView.eDirection createDirection = BaseSSCharacterView.eDirection.None;
			// The pipe's direction text sets the appearance direction: Top gives Up, Bottom gives
			// Down, Left and Right keep their names, and any other text leaves None.
			if(pipeObjectInfo.direction == "Top")
            {
				createDirection = BaseSSCharacterView.eDirection.Up;
            }
			else if (pipeObjectInfo.direction == "Bottom")
			{
				createDirection = BaseSSCharacterView.eDirection.Down;
			}
			else if (pipeObjectInfo.direction == "Left")
			{
				createDirection = BaseSSCharacterView.eDirection.Left;
			}
			else if (pipeObjectInfo.direction == "Right")
			{
				createDirection = BaseSSCharacterView.eDirection.Right;
			}

			MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(floorMonsterID);
			float delay = 0.3f;
			bool isRotate = false;
			MonsterMasterData monsterMaster = MonsterMasterManager.GetInstance().GetMasterData(monsterID);
			// isRotate stays false when the monster has no master data.
			if(monsterMaster != null)
            {
				isRotate = monsterMaster.isRotate;
            }

			monsterView.PlayAppearFromPipeAnimation(delay, MapView.GetTileSize().x, createDirection, () =>
			{
				StartCoroutine(this.NextCreateMonsterFromPipe(indexArray, count, callback));
			}, isRotate);
		}
	}

	private IEnumerator NextCreateMonsterFromPipe(Vector2[] indexArray, int count, Action callback)
	{
		float delay = 0.1f;
		yield return new WaitForSeconds(delay);

		int nextCount = count + 1;
		this.CreateMonsterFromPipe(indexArray, nextCount, callback);
	}
	#region UseItem
	private void UseRequestStarAndInventoryItem(Action callback, bool isPlayOnTurnMonsterSkill = false, int onTurnSkillIndex = 0)
	{
		// Runs the special power request, then the reserved inventory item use unless a forced
		// change is pending; the OnTurn flag and index pass through unchanged.
		GameState.GetInstance().UseSpecialPowerRequest(delegate ()
		{
			if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
			{
				callback.Invoke();
				return;
			}
			StartCoroutine(this.ExecuteUseRequestInventoryItem(callback, isPlayOnTurnMonsterSkill, onTurnSkillIndex));
		}, false);
	}

	private IEnumerator ExecuteUseRequestInventoryItem(Action callback, bool isPlayOnTurnMonsterSkill = false, int onTurnSkillIndex = 0)
	{
		while (GameState.GetInstance().isShowItemDescription)
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}

		// Uses the last reserved inventory item when there is one and GameState allows it. The
		// flag passed to IsEnabledUseReservedItem is true only during OnTurn monster skills at an
		// index that is not a multiple of 3: indices 1, 2 and 4 give true, while 0, 3 and 6 give
		// false. When the item is used, the callback waits in onFinishUseSkillCallback for
		// OnFinishUseSkill; otherwise it is called directly.
		ItemContentView contentView = GameState.GetInstance().GetLastRequestInventoryItem();
		if(contentView != null)
        {
			if (GameState.GetInstance().IsEnabledUseReservedItem(isPlayOnTurnMonsterSkill && (onTurnSkillIndex % 3) != 0))
			{
				this.onFinishUseSkillCallback = callback;

				GameState.GetInstance().UseItem(contentView, (resultView) =>
				{
					StartCoroutine(this.OnFinishUseSkill(resultView.callbackInfo.isUse, resultView.callbackInfo.isBroken, resultView.callbackInfo.animation, resultView.callbackInfo.failedUseItem));
				}, false);
				yield break;
			}
		}

		callback();
	}

	private IEnumerator OnFinishUseSkill(bool isUse, bool isBroken, bool animation, bool failedUseItem)
	{
		// After an animated use waits 0.8 s, removes the reserved item, passing isBroken on. For a
		// living player, the stacked-item award and counter skills run before the stored
		// continuation; a dead player gets the continuation at once.
		if (animation)
		{
			float delay = 0.8f; // アニメ再生してから消すまで少し待機
			yield return new WaitForSeconds(delay);
		}

		GameState.GetInstance().RemoveLastRequestInventoryItem(isBroken);

		//主人公が死んでなかったら処理を進める
		if (!GameState.GetInstance().GetPlayer().status.IsDead())
		{
			GameState.GetInstance().WinningStackItemRequest(delegate
			{
				GameState.GetInstance().OnCounterMonsterSkillRequest(delegate ()
				{
					if (this.onFinishUseSkillCallback != null)
					{
						this.onFinishUseSkillCallback.Invoke();
					}
				});
			});
		}
		else
        {
			if (this.onFinishUseSkillCallback != null)
			{
				this.onFinishUseSkillCallback.Invoke();
			}
		}
	}
	#endregion UseItem
	#region Status
	//レベルアップ更新
	public void UpdatePlayerLevel(Action callback)
	{
		StartCoroutine(this.ExecuteUpdatePlayerLevel(callback));
	}

	private IEnumerator ExecuteUpdatePlayerLevel(Action callback)
	{
		// Runs GameState's level update only when CheckUpdateLevelCount finds at least one level
		// to gain from the current and acquired experience; the callback follows in both cases.
		while (GameState.GetInstance().isShowItemDescription)
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}

		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		int levelUpCount = InGamePlayerStatusMaster.GetInstance().CheckUpdateLevelCount(playerStatus.exp, GameState.GetInstance().acquiredPlayerExp);
		if (levelUpCount > 0)
		{
			GameState.GetInstance().UpdatePlayerLevel(delegate ()
			{
				if (callback != null)
				{
					callback.Invoke();
				}
			});
		}
		else
		{
			if (callback != null)
			{
				callback.Invoke();
			}
		}
	}

	//次のタイル以外のモンスターのHP表示を更新
	private void HideMonsterHPBar()
	{
		// For each monster not on the next tile, shows its HP info only while it has a countdown
		// action and hides it otherwise; the monster on the next tile is left as it is.
		GameEnemyStatus[] currentMonsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();

		foreach (GameEnemyStatus status in currentMonsterStatusArray)
		{
			if (status != null)
			{
				Vector2 currentIndex = status.GetCurrentIndex();
				Vector2 nextIndex = this.GetNextTileIndex();
				if (currentIndex != nextIndex)
				{
					MonsterView view = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
					if (view != null)
					{
						bool isActiveHPInfo = view != null && !String.IsNullOrEmpty(status.countdownActionName);
						view.SetActiveHPInfo(isActiveHPInfo);
					}
				}
			}
		}
    }
	#endregion Status

	#region OnMoveEvent

	private void OnMoveEndEventRequest(Action callback)
	{
		// Once dialogs close, looks up a move event for the current tile. Without monsters flagged
		// isOnMoveEventTriger the lookup uses the tile alone; otherwise each flagged monster's ID
		// is tried in order and the first non-empty event ID is used. An event not played before
		// is dispatched through the Lua context and marked played, and the callback waits for it
		// to end; otherwise the callback runs at once.
		GameState.GetInstance().WaitCloseDialog(() =>
		{
			Vector2 tileIndex = this.GetCurrentTileIndex();
			if (tileIndex.x < 0 || tileIndex.y < 0)
			{
				if (callback != null)
				{
					callback.Invoke();
				}
				return;
			}

			List<GameEnemyStatus> eventExistMonsterStatusList = new List<GameEnemyStatus>();
			GameEnemyStatus[] monsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
			if (monsterStatusArray != null && monsterStatusArray.Length > 0)
			{
				foreach (var status in monsterStatusArray)
				{
					if (status.isOnMoveEventTriger)
					{
						eventExistMonsterStatusList.Add(status);
					}
				}
			}

			string eventID = null;

			if (eventExistMonsterStatusList.Count == 0)
			{
				eventID = EventSequenceFunctions.GetInstance().GetDungeonPlayerMovedEventID(tileIndex);
			}
			else
			{
				foreach (var status in eventExistMonsterStatusList)
				{
					string monsterID = status.monsterID;
					eventID = EventSequenceFunctions.GetInstance().GetDungeonPlayerMovedEventID(tileIndex, monsterID);

					if (!string.IsNullOrEmpty(eventID))
					{
						break;
					}
				}
			}

			if (!string.IsNullOrEmpty(eventID) &&
				!GameState.GetInstance().IsAlreadyPlayedEvent(eventID))
			{

				// The event ID is placed inside the single-quoted Lua call text, then the Lua
				// move-event parameter is set back to an empty string.
				MelteRen.GetInstance().luaContext.doString("DispatchEvent('" + eventID + "')");
				MelteRen.GetInstance().luaContext["EventDungeonPlayerMoveParams.eventID"] = string.Empty;

				StartCoroutine(this.OnPlayerMovedEventEnd(callback));

				// Recorded as played right after dispatch, so the check above keeps this event
				// from being dispatched again.
				GameState.GetInstance().AddAlreadyPlayedEventID(eventID);
			}


			else
			{
				if (callback != null)
				{
					callback.Invoke();
				}
			}
		});
	}

	private IEnumerator OnPlayerMovedEventEnd(Action callback)
	{
		// Polls once per frame until no event sequence is playing, then destroys executed events
		// and auto-release objects and calls back once.
		bool isEnd = false;
		while (!isEnd)
		{
			if (!EventSequenceFunctions.GetInstance().isPlaying)
			{
				MultiEventManager.GetInstance().DestroyAllExecutedEvent();
				ActorManager.GetInstance().DestroyAutoReleaseObj();

				if (callback != null)
				{
					callback.Invoke();
				}

				isEnd = true;
			}

			yield return new WaitForSeconds(Time.deltaTime);
		}
	}


	#endregion

	#region MetamorphosisEscape
	//メタモルフォーゼ連続回避の前に敵撃破の待機と待機処理が終わっていたら敵を隠す
	public void OnCompleteWaitMetamorphosisEscape(Action callback)
    {
		StartCoroutine(this.ExecuteOnCompleteWaitMetamorphosisEscape(callback));
	}

	private IEnumerator ExecuteOnCompleteWaitMetamorphosisEscape(Action callback)
    {
		// With Metamorphosis and an escapable monster on the next tile, records the monster's ID
		// in metamorphosisEscapeMonsterList once, without duplicates, and waits 0.3 s before
		// calling back; in every other case it calls back at once.
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;

		if (playerStatus.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis))
		{
			TileInfo nextTileInfo = this.GetNextTile();

			if (nextTileInfo.type == TileInfo.eType.Monster)
			{
				TileEnemyInfo info = nextTileInfo.objectInfo as TileEnemyInfo;
				GameEnemyStatus status = info.status;

				if (GameState.GetInstance().IsEnabledEscapeBattle(status))
				{
					if (!GameState.GetInstance().metamorphosisEscapeMonsterList.Contains(status.monsterID))
					{
						GameState.GetInstance().metamorphosisEscapeMonsterList.Add(status.monsterID);
					}

					float delay = 0.3f; //HPがマスに消費されてから敵を消すまで待機
					yield return new WaitForSeconds(delay);
				}
			}
		}

		if (callback != null)
		{
			callback.Invoke();
		}
	}
	#endregion MetamorphosisEscape

	public string CalculateNextState()
	{
		// Chooses the sub-state for the next tile. A pending forced change or a failed mission
		// ends in the goal state, and at the end of the path it returns null. Otherwise a level-up
		// comes first, and then the next tile's type decides: a living monster leads to battle, or
		// to rescue when it has a rescue event, or to goal for an end-point monster while the
		// end-point penalty request is set, which clears that flag. Item, treasure, trap and
		// select-door tiles have their own states, goal, escape, special and skip tiles lead to
		// goal, and every other tile, guerrilla and elevator doors included, is a plain move.
		this.HideMonsterHPBar();

		if (GameState.GetInstance().IsForceChangeStateRequest() ||
			GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
		{
			return GameChargePlayerState.PLAYER_GOAL_STATE_NAME;
		}

		int nextDragColum = GameState.GetInstance().currentPlayerDragColum + 1;
		string nextState = GameChargePlayerState.PLAYER_MOVE_STATE_NAME;
		Vector2[] currentDragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();

		if (currentDragIndexArray.Length <= nextDragColum)
		{
			Debug.LogWarning("GameChargePlayerState CalculateNextState Players are already goal.");
			return null;
		}

		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		// The player's phase change probability is refreshed each time a next state is chosen.
		playerStatus.UpdatePhaseChangeProbability();

		//メタモルフォーゼの時次のマスがモンスターの場合、モンスターの位置を歩くマスへ
		TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
		TileInfo nextTile = mapData[(int)currentDragIndexArray[nextDragColum].y, (int)currentDragIndexArray[nextDragColum].x];
		// Under Metamorphosis, an escapable monster on the next tile is passed to ReplaceMapObject
		// with the player's index over 0.2 s, and the player's index joins the ignore list that
		// PlayCurrentTileAnimation checks.
		if (playerStatus.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis) && nextTile.type == TileInfo.eType.Monster)
		{
			TileEnemyInfo enemyInfo = nextTile.objectInfo as TileEnemyInfo;
			GameEnemyStatus monsterStatus = enemyInfo.status;
			if (GameState.GetInstance().IsEnabledEscapeBattle(monsterStatus))
            {
				GameState.GetInstance().ReplaceMapObject(monsterStatus.GetCurrentIndex(), playerStatus.GetCurrentIndex(), true, null, iTween.EaseType.easeOutCubic, 0.2f);
				GameState.GetInstance().UpdateIgnoreTileIndexList(playerStatus.GetCurrentIndex());
			}
		}

		//レベルアップ確認
		int levelUpCount = InGamePlayerStatusMaster.GetInstance().CheckUpdateLevelCount(playerStatus.exp, GameState.GetInstance().acquiredPlayerExp);
		if (levelUpCount > 0)
		{
			nextState = GameChargePlayerState.PLAYER_LEVEL_UP_STATE_NAME;
		}
		else if (nextTile.type == TileInfo.eType.Monster)
		{
			TileEnemyInfo enemyInfo = nextTile.objectInfo as TileEnemyInfo;
			GameEnemyStatus monsterStatus = enemyInfo.status;
			if (monsterStatus.currentHP > 0)
			{
				if (!monsterStatus.isEndPoint || !GameState.GetInstance().isExecuteEndPointPenaltyRequest)
				{
					if (String.IsNullOrEmpty(monsterStatus.rescueEventID))
					{
						nextState = GameChargePlayerState.PLAYER_BATTLE_STATE_NAME;
					}
					else
					{
						nextState = GameChargePlayerState.PLAYER_RESCUE_STATE_NAME;
					}
				}
				else
				{
					nextState = GameChargePlayerState.PLAYER_GOAL_STATE_NAME;
					GameState.GetInstance().isExecuteEndPointPenaltyRequest = false;
				}
			}
			else
			{
				// A monster tile whose monster has 0 HP or less is logged and falls back to the
				// move state.
				Debug.LogError("GameChargePlayerState CalculateNextState currentHP is zero.");
			}
		}
		else if (nextTile.type == TileInfo.eType.Item)
		{
			nextState = GameChargePlayerState.PLAYER_GET_ITEM_STATE_NAME;
		}
		else if (nextTile.type == TileInfo.eType.Treasure)
		{
			nextState = GameChargePlayerState.PLAYER_GET_TREASURE_STATE_NAME;
		}
		else if (nextTile.type == TileInfo.eType.Trap)
		{
			nextState = GameChargePlayerState.PLAYER_TRAP_STATE_NAME;
		}
		else if (nextTile.type == TileInfo.eType.SelectDoor)
        {
			nextState = GameChargePlayerState.PLAYER_SELECT_DOOR_STATE_NAME;
		}
		else if (nextTile.type == TileInfo.eType.Goal || nextTile.type == TileInfo.eType.Escape || nextTile.type == TileInfo.eType.Special || nextTile.type == TileInfo.eType.Skip)
		{
			nextState = GameChargePlayerState.PLAYER_GOAL_STATE_NAME;
		}



		return nextState;
	}

	public void EvOverwriteBGMPitch(EventContext context)
    {
		// Copies a non-zero pitch override into the cached pitch, which fast-forward later
		// restores; a zero override leaves the floor pitch unchanged.
		if (GameState.GetInstance().overwriteBGMPitch != 0f)
		{
			this._currentDungeonBGMPitch = GameState.GetInstance().overwriteBGMPitch;
		}
	}
}
