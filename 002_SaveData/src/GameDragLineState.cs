/*
 * Runs the path-drawing phase of a dungeon floor as one state of a state machine. Touch callbacks
 * (EvStartTouch, EvTileHover, EvGoalHover) pass the tile under the finger to UpdateDrag, which
 * grows or cuts dragIndexList and recomputes isEnableAttack from the tile at its end. Update runs
 * every frame. It checks GameState flags for state changes, counts the floor timer down, applies
 * penalties once the time is out, and drives the phase machine. In the End phase a path that
 * finishes on an end tile is handed to GameState before the switch to GameChargePlayerState.
 * Pending item use and level-up set flags that pause Update and every touch handler until their
 * callbacks clear them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// The public Ev* handlers take an EventContext but never read it. They rely on GameState for the
/// selected tile, touched monster or touched item.
/// </summary>
public class GameDragLineState : StateMachine
{
	/// <summary>
	/// Names the side of the current path end on which a search candidate lies. Top is row minus
	/// one (y - 1), Bottom is row plus one, Left is column minus one (x - 1) and Right is column
	/// plus one.
	/// </summary>
	public enum eDragDirection : int
	{
		None = 0,
		Top = 1,
		Bottom = 2,
		Left = 3,
		Right = 4
	}

	/// <summary>
	/// Idle waits for a first touch and Drag follows the finger. End is handled once in the next
	/// Update, which returns to Idle. Continue hands a dead player over to the continue state.
	/// SkipDrag replays a stored path after a short wait and then moves to End.
	/// </summary>
	public enum eDragPhase : int
	{
		Idle = 0,
		Drag = 1,
		End = 2,
		Continue = 3,
		SkipDrag = 4
	}

	/// <summary>
	/// How many seconds the finger must rest on one tile before the path beyond that tile is cut
	/// away.
	/// </summary>
	[SerializeField]
	private float rewindDragLineInterval = 0.7f;
	/// <summary>
	/// Seconds between penalties once the timer reaches zero. penaltyTimeCount starts at this
	/// value, so the first penalty lands on the first frame that is out of time.
	/// </summary>
	[SerializeField]
	private float penaltyInterval = 3f;
	/// <summary>
	/// How long SkipDrag waits before it moves to End. ChangePhase can preset the counter to this
	/// value so that End follows on the next frame.
	/// </summary>
	[SerializeField]
	private float resumeChargePlayerInterval = 1f;
	private GameDragLineState.eDragPhase phase;
	/// <summary>
	/// The path as tile indices, with x as the column and y as the row; element 0 is the tile where
	/// the touch began. Each later element is an orthogonal neighbour of the one before it, and no
	/// index appears twice. ForceNextState replaces the list object.
	/// </summary>
	private List<Vector2> dragIndexList = new List<Vector2>();
	/// <summary>
	/// Running total of seconds for the penalty clock. UpdatePenaltyCount divides it by
	/// penaltyInterval and compares the result with lastPenaltyCount.
	/// </summary>
	private float penaltyTimeCount;
	private int lastPenaltyCount;
	/// <summary>
	/// True while the last path tile is an end tile, or after ForceNextState. In End it decides
	/// whether the charge starts, and while it is true monster and item info touches and the status
	/// window are refused.
	/// </summary>
	private bool isEnableAttack;
	/// <summary>
	/// (-1, -1) means no tile has been selected since the state was entered.
	/// </summary>
	private Vector2 currentDragLineIndex = new Vector2(-1f, -1f);
	/// <summary>
	/// Copied from currentDragLineIndex at the end of each completed Update. If the two are equal,
	/// no new tile was reported since the previous frame.
	/// </summary>
	private Vector2 lastDragLineIndex;
	/// <summary>
	/// Seconds since UpdateDrag last ran or the path was rewound. The rewind-by-resting check
	/// compares it with rewindDragLineInterval.
	/// </summary>
	private float rewindTapCount;
	private float resumeChargePlayerCount;
	/// <summary>
	/// Set while an item is being used. It pauses the state until the last callback in
	/// OnFinishUseSkill clears it.
	/// </summary>
	private bool isUseItem;
	private bool isShowLevelUp;
	/// <summary>
	/// True while the floor timer has not started. The first hover during a drag clears it, starts
	/// the timer display and hides the treasure contents.
	/// </summary>
	private bool isPreparation;
	/// <summary>
	/// Set by the confirm callback of the exit dialog. The next unpaused Update consumes it and
	/// switches to GameFloorGiveUpState.
	/// </summary>
	private bool isGiveUpDungeon;
	private bool isUseTutorialPako;
	/// <summary>
	/// Label of the monster or item whose info window is open. It is reset to empty when that
	/// window is closed.
	/// </summary>
	private string _currentSelectedMonsterName = string.Empty;
	/// <summary>
	/// Whole-second value of the timer from the previous frame, or -1 once the timer is exactly
	/// zero. It lets each countdown sound play once per second.
	/// </summary>
	private int prevTimeCount;
	/// <summary>
	/// Turned off when an info dialog closes and turned back on by a delayed action one frame's
	/// deltaTime later. EvPressEscapeKey ignores the key while it is false.
	/// </summary>
	private bool _enableEscapeKey = true;
	/// <summary>
	/// Every per-entry field is reset here, because the same component is entered again for each
	/// drawing turn.
	/// </summary>
	protected override void EvStateEnter()
	{
		this.dragIndexList.Clear();
		// Starting at a full interval makes the first UpdatePenaltyCount call reach quotient 1 at
		// once, for example (3 + 0.016) / 3 = 1 > 0.
		this.penaltyTimeCount = this.penaltyInterval;
		this.lastPenaltyCount = 0;
		this.isEnableAttack = false;
		this.currentDragLineIndex = new Vector2(-1f, -1f);
		this.lastDragLineIndex = this.currentDragLineIndex;
		this.rewindTapCount = 0f;
		this.isUseItem = false;
		this.isShowLevelUp = false;
		this.isGiveUpDungeon = false;
		GameViewController.GetInstance().GetDragLineView().RemoveAllLine();
		GameViewController.GetInstance().ResetCurrentDragLinePanelDepth();
		if (!GameState.GetInstance().isForceContinue)
		{
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
		}
		// Example with a default of 60: a timeCount of 60 gives preparation and 45 does not. A
		// negative default (no time limit) always gives preparation. isForceStartTimeCount forces
		// false in every case.
		this.isPreparation = (((double)GameState.GetInstance().timeCount >= (double)GameState.GetInstance().floorDefaultTimeCount && (double)GameState.GetInstance().floorDefaultTimeCount >= 0.0) || (double)GameState.GetInstance().floorDefaultTimeCount < 0.0) && !GameState.GetInstance().isForceStartTimeCount;
		// When the timer is already running (a mid-floor re-entry), its display is shown at once
		// instead of on the first hover.
		if (!this.isPreparation)
		{
			this.ShowTimeCount();
		}
		// Seeds the per-second sound check so that entering the state does not play a count sound
		// by itself.
		this.prevTimeCount = (int)GameState.GetInstance().timeCount;
		if (GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView() != null)
		{
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().SetEnabledStar(true);
		}
		// Stays true for as long as this state is active; EvStateExit clears it.
		GameViewController.GetInstance().isIgnoreWaitPenaltyWhenDragLine = true;
		// A resumed charge, a forced charge or a forced continue skips drawing. ForceNextState
		// loads the path stored in GameState and replays it through SkipDrag.
		if (GameState.GetInstance().isResumeChargePlayerRequest || GameState.GetInstance().isForceChargePlayer || GameState.GetInstance().isForceContinue)
		{
			if (!GameState.GetInstance().isForceContinue)
			{
				GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);
			}
			this.ForceNextState();
		}
		else
		{
			this.InitDragLineState();
		}
	}
	/// <summary>
	/// Undoes what entering and drawing set up: the timer display (on the door or over the
	/// monsters, chosen the same way as in ShowTimeCount), the damage info, small windows, the
	/// monster marker and the update-time guides.
	/// </summary>
	protected override void EvStateExit()
	{
		DoorView timerDoor = this.GetTimerDoor();
		if (timerDoor != null)
		{
			timerDoor.GetTextView().SetActiveTimeCount(false);
		}
		else
		{
			GameViewController.GetInstance().GetGameUIView().SetActiveAllMonsterTimeCount(false);
		}
		GameViewController.GetInstance().isIgnoreWaitPenaltyWhenDragLine = false;
		GameState.GetInstance().ResetDamageInfo();
		DialogController.GetInstance().HideAllSmallMessageWindow();
		GameViewController.GetInstance().GetGameUIView().RemoveMonsterAttention();
		if (GameState.GetInstance().IsShowGuide() && (GameState.GetInstance().currentGuideID == "Guide_UpdateTime01" || GameState.GetInstance().currentGuideID == "Guide_UpdateTime02"))
		{
			GameState.GetInstance().HideGuideWindow();
		}
	}
	/// <summary>
	/// Prepares a fresh drawing turn. The stored path array is cleared, so a later ForceNextState
	/// needs the charge flow to store a new one.
	/// </summary>
	private void InitDragLineState()
	{
		GameViewController.GetInstance().GetPlayerView().SetDefaultAnimation(PlayerView.eAnim.Idle);
		GameState.GetInstance().SetCurrentDragIndexArray(null);
		GameState.GetInstance().CancelUseInventoryItem();
		// Treasure contents are shown only before the timer starts and only when the shop is
		// enabled. They are hidden again by the first hover or after item use.
		if (this.isPreparation && GameState.GetInstance().IsEnableShop())
		{
			GameState.GetInstance().ShowAllTreasureContents();
		}
		// A dead player never gets Idle and goes straight to the Continue handling in the next
		// Update.
		if (!GameState.GetInstance().GetPlayer().status.IsDead())
		{
			GameState.GetInstance().ShowGuideRequestPreparationLine(null, 1);
			this.ChangePhase(GameDragLineState.eDragPhase.Idle);
		}
		else
		{
			this.ChangePhase(GameDragLineState.eDragPhase.Continue);
		}
	}
	/// <summary>
	/// Per-frame driver. The pause check comes first, then the GameState transition flags in fixed
	/// priority. Each transition returns, so at most one fires per frame.
	/// </summary>
	private void Update()
	{
		if (this.IsPauseDragLineState())
		{
			return;
		}
		if (GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
		{
			GameViewController.GetInstance().GetDragLineView().RemoveAllLine();
			this.ChangeState("GameGameOverState");
			return;
		}
		if (GameState.GetInstance().isWarpFloorRequest)
		{
			GameState.GetInstance().isWarpFloorRequest = false;
			this.ChangeState("GameFloorWarpState");
			return;
		}
		if (GameState.GetInstance().isForceFloorClear)
		{
			this.ChangeState("GameFloorClearState");
			return;
		}
		// A forced redraw waits while a forced charge is pending. The SkipDrag phase clears both
		// flags before End.
		if (GameState.GetInstance().isForceDragLine && !GameState.GetInstance().isForceChargePlayer)
		{
			GameState.GetInstance().isForceDragLine = false;
			this.InitDragLineState();
			return;
		}
		if (this.isGiveUpDungeon)
		{
			this.isGiveUpDungeon = false;
			this.ChangeState("GameFloorGiveUpState");
			return;
		}
		// UpdateTimeCount runs on every unpaused frame whatever the phase. The flag is true once
		// the time is out and a limit exists.
		bool flag = !this.UpdateTimeCount();
		// Penalties apply only in Idle or Drag and only while no skill is active.
		if (this.phase != GameDragLineState.eDragPhase.End && this.phase != GameDragLineState.eDragPhase.Continue && this.phase != GameDragLineState.eDragPhase.SkipDrag && !GameSkillFunctions.GetInstance().IsActiveSkill())
		{
			if (flag)
			{
				GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
				// Because of the short-circuit, the penalty clock advances only while the player
				// is alive.
				if (!playerStatus.IsDead() && this.UpdatePenaltyCount())
				{
					// The looping penalty animation is only used while dragging. In Idle, None
					// is passed.
					PlayerView.eAnim penaltyAnim = (this.phase != GameDragLineState.eDragPhase.Drag) ? PlayerView.eAnim.None : PlayerView.eAnim.PenaltyDamage;
					// After the penalty plays, a queued item use takes priority. Only when no item
					// is used, no skill runs and the player has died does the phase become
					// Continue.
					GameState.GetInstance().PlayDragLinePenalty(null, delegate
					{
						bool flag3 = this.UseItemRequest();
						if (!flag3 && !GameSkillFunctions.GetInstance().IsActiveSkill() && playerStatus.IsDead())
						{
							this.ChangePhase(GameDragLineState.eDragPhase.Continue);
						}
					}, penaltyAnim);
				}
			}
		}
		// A queued item is tried every frame. When it starts, the rest of the frame is skipped,
		// including the lastDragLineIndex update, and isUseItem pauses later frames.
		if (this.phase != GameDragLineState.eDragPhase.Continue && this.phase != GameDragLineState.eDragPhase.SkipDrag && !GameState.GetInstance().GetPlayer().status.IsDead())
		{
			bool flag2 = this.UseItemRequest();
			if (flag2)
			{
				return;
			}
		}
		switch (this.phase)
		{
		case GameDragLineState.eDragPhase.Idle:
			break;
		case GameDragLineState.eDragPhase.Drag:
			// Only the first touch is read here. Its Ended or Canceled phase ends the drag.
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					this.ChangePhase(GameDragLineState.eDragPhase.End);
				}
			}
			if (this.phase == GameDragLineState.eDragPhase.End)
			{
				break;
			}
			// Example: with the path [A,B,C,D] and the finger resting on B for 0.7 s, IndexOf
			// returns 1 and 3 >= 2 holds, so RewindDragLine(1) leaves [A,B]. Resting on D, the
			// last tile, fails 3 >= 4 and nothing changes.
			this.rewindTapCount += Time.deltaTime;
			if (this.rewindTapCount >= this.rewindDragLineInterval && this.lastDragLineIndex == this.currentDragLineIndex)
			{
				int num = this.dragIndexList.IndexOf(this.currentDragLineIndex);
				if (num >= 0 && this.dragIndexList.Count - 1 >= num + 1)
				{
					this.RewindDragLine(num);
					this.rewindTapCount = 0f;
				}
			}
			break;
		case GameDragLineState.eDragPhase.End:
			// Idle is set before any state change, so this branch runs only once per drag end.
			this.ChangePhase(GameDragLineState.eDragPhase.Idle);
			if (GameState.GetInstance().GetPlayer().status.IsDead())
			{
				// A dead player goes to the charge state only under a forced continue; otherwise
				// the dead check in the next frame's penalty or item flow takes over.
				if (GameState.GetInstance().isForceContinue)
				{
					GameState.GetInstance().isResumeChargePlayerRequest = false;
					this.ChangeState("GameChargePlayerState");
				}
				return;
			}
			if (this.isEnableAttack)
			{
				// The time bonus uses whole seconds left, so 45.7 s gives 45.
				GameState.GetInstance().GetPlayer().AddTimeBonus((int)GameState.GetInstance().timeCount);
				Vector2[] array = this.dragIndexList.ToArray();
				GameState.GetInstance().SetCurrentDragIndexArray(array);
				// A fresh charge draws a new seed in [-10000000, 10000000), because the int Range
				// excludes its upper bound. It is written to the dungeon save and to the player
				// params before the charge begins. A resumed charge reuses the stored seed
				// instead.
				if (!GameState.GetInstance().isResumeChargePlayerRequest)
				{
					GameState.GetInstance().randomSeedChargePlayer = Random.Range(-10000000, 10000000);
					GameState.GetInstance().SetRandomSeed(GameState.GetInstance().randomSeedChargePlayer);
					GameState.GetInstance().UpdateDungeonSaveLuaText(false, false, false);
					PlayerParamsManager.GetInstance().Save();
				}
				else
				{
					GameState.GetInstance().SetRandomSeed(GameState.GetInstance().randomSeedChargePlayer);
				}
				GameState.GetInstance().isResumeChargePlayerRequest = false;
				int isTutorialCleared = SaveDataManager.GetInstance().PlayerParams.isTutorialCleared;
				// Tutorial tracking fires only while isTutorialCleared is 0. The event name joins
				// the dungeon id, the floor number and a fixed suffix.
				if (isTutorialCleared == 0)
				{
					string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
					int currentFloor = GameState.GetInstance().GetPlayer().GetCurrentFloor();
					KpiGroupInfoManager.I.TrackEventCurrentGroup("tutorial", dungeonID + "_" + currentFloor + "_ChargeStart");
				}
				this.ChangeState("GameChargePlayerState");
			}
			// This cleanup runs after ChangeState as well, so the path is cleared whether or not a
			// charge started.
			this.PlayAllMonsterIdleAnimation();
			this.PlayAllTreasureIdleAnimation();
			GameViewController.GetInstance().GetDragLineView().RemoveAllLine();
			this.dragIndexList.Clear();
			this.rewindTapCount = 0f;
			break;
		// Clears the board, saves, and then leaves through ChangeContinueState, which closes the
		// timer door and resets the timer.
		case GameDragLineState.eDragPhase.Continue:
			this.PlayAllMonsterIdleAnimation();
			this.PlayAllTreasureIdleAnimation();
			GameViewController.GetInstance().GetDragLineView().RemoveAllLine();
			this.dragIndexList.Clear();
			GameState.GetInstance().UpdateDungeonSaveLuaText(false, false, false);
			PlayerParamsManager.GetInstance().Save();
			this.ChangeContinueState();
			break;
		case GameDragLineState.eDragPhase.SkipDrag:
			// Accumulates real time until the wait ends. ChangePhase(SkipDrag) may have preset it
			// to the full interval, so End comes on the first frame.
			this.resumeChargePlayerCount += Time.deltaTime;
			if (this.resumeChargePlayerCount >= this.resumeChargePlayerInterval)
			{
				if (!GameState.GetInstance().isForceContinue)
				{
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
				}
				// Clearing both flags here stops the forced-redraw and forced-charge checks from
				// firing again after the replay.
				GameState.GetInstance().isForceChargePlayer = false;
				GameState.GetInstance().isForceDragLine = false;
				this.ChangePhase(GameDragLineState.eDragPhase.End);
			}
			break;
		}
		// Recorded after the switch, so the rewind check in the next frame compares against this
		// frame's tile.
		this.lastDragLineIndex = this.currentDragLineIndex;
	}
	/// <summary>
	/// The phase is stored first because the cases read this.phase and not the argument. Idle and
	/// End share the door and touch-object setup. Drag and SkipDrag play the start animation and
	/// sound unless the player has a StopAction phase.
	/// </summary>
	private void ChangePhase(GameDragLineState.eDragPhase ph)
	{
		this.phase = ph;
		GamePlayerStatus status = GameState.GetInstance().GetPlayer().status;
		switch (this.phase)
		{
		case GameDragLineState.eDragPhase.Idle:
		case GameDragLineState.eDragPhase.End:
			if (!status.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true))
			{
				GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Idle);
			}
			// Door triggers go back to OnPress; EvStartTouch switches them to OnTouchOver for the
			// duration of a drag.
			GameViewController.GetInstance().GetMapView().GetStartDoorView().SetTouchTrigger(UIButtonMessage.Trigger.OnPress);
			if (GameViewController.GetInstance().GetMapView().GetGoalDoorView() != null)
			{
				GameViewController.GetInstance().GetMapView().GetGoalDoorView().SetTouchTrigger(UIButtonMessage.Trigger.OnPress);
			}
			if (GameViewController.GetInstance().GetMapView().GetEscapeDoorView() != null)
			{
				GameViewController.GetInstance().GetMapView().GetEscapeDoorView().SetTouchTrigger(UIButtonMessage.Trigger.OnPress);
			}
			if (GameViewController.GetInstance().GetMapView().GetGuerrillaDoorView() != null)
			{
				GameViewController.GetInstance().GetMapView().GetGuerrillaDoorView().SetTouchTrigger(UIButtonMessage.Trigger.OnPress);
			}
			if (GameViewController.GetInstance().GetMapView().GetElevatorDoorView() != null)
			{
				GameViewController.GetInstance().GetMapView().GetElevatorDoorView().SetTouchTrigger(UIButtonMessage.Trigger.OnPress);
			}
			{
				string[] specialDoorKeys = GameViewController.GetInstance().GetMapView().GetSpecialDoorKeys();
				if (specialDoorKeys != null && specialDoorKeys.Length > 0)
				{
					int i = 0;
					int num = specialDoorKeys.Length;
					while (i < num)
					{
						string key = specialDoorKeys[i];
						if (GameViewController.GetInstance().GetMapView().GetSpecialDoorView(key) != null)
						{
							GameViewController.GetInstance().GetMapView().GetSpecialDoorView(key).SetTouchTrigger(UIButtonMessage.Trigger.OnPress);
						}
						i++;
					}
				}
			}
			{
				string[] skipDoorKeys = GameViewController.GetInstance().GetMapView().GetSkipDoorKeys();
				if (skipDoorKeys != null && skipDoorKeys.Length > 0)
				{
					int j = 0;
					int num = skipDoorKeys.Length;
					while (j < num)
					{
						string key = skipDoorKeys[j];
						if (GameViewController.GetInstance().GetMapView().GetSkipDoorView(key) != null)
						{
							GameViewController.GetInstance().GetMapView().GetSkipDoorView(key).SetTouchTrigger(UIButtonMessage.Trigger.OnPress);
						}
						j++;
					}
				}
			}
			// Touch objects are enabled outside a drag, which lets monster and item info taps
			// reach EvMonsterTouch and EvItemTouch.
			GameState.GetInstance().SetActiveAllTouchObjectEvent(true);
			// Pitfall idle animations restart only in Idle, only without a finished path and only
			// while the timer is running.
			if (this.phase == GameDragLineState.eDragPhase.Idle && !this.isEnableAttack && !this.isPreparation)
			{
				this.PlayAllPitfallIdleAnimation();
			}
			// Grow-up monsters are reset to path length 0, except during a forced continue or a
			// resurrection from save data.
			if (this.phase == GameDragLineState.eDragPhase.Idle && !GameState.GetInstance().isForceContinue && !GameState.GetInstance().isResurrectionSaveData)
			{
				GameState.GetInstance().UpdateGrowUpMonsterAnimation(0, null);
			}
			{
				DoorView timerDoor = this.GetTimerDoor();
				if (timerDoor != null)
				{
					timerDoor.ResetColliderSize();
				}
				else
				{
					this.ResetEndPointColliderSize();
				}
			}
			break;
		case GameDragLineState.eDragPhase.Drag:
			if (!status.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true))
			{
				GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Victory, null, false, BaseSSCharacterView.eDirection.None, false, false, false);
				this.PlayStartHitofudeSE();
			}
			// Touch objects are disabled during a drag, so passing over monsters and items extends
			// the path instead of opening info windows.
			GameState.GetInstance().SetActiveAllTouchObjectEvent(false);
			this.StopAllPitfallLoopAnimation();
			break;
		case GameDragLineState.eDragPhase.SkipDrag:
			// Normal replay, meaning no forced charge or a forced continue: the stored path is
			// drawn with its goal animation unless this is a resurrection, and a dead player skips
			// the wait.
			if (!GameState.GetInstance().isForceChargePlayer || GameState.GetInstance().isForceContinue)
			{
				if (!status.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true) && !status.IsDead())
				{
					GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Victory, null, false, BaseSSCharacterView.eDirection.None, false, false, false);
					this.PlayStartHitofudeSE();
				}
				if (!GameState.GetInstance().isResurrectionSaveData)
				{
					GameViewController.GetInstance().GetDragLineView().UpdateDragLine(this.dragIndexList);
					GameViewController.GetInstance().GetDragLineView().PlayGoalAnimation();
				}
				if (status.IsDead())
				{
					this.resumeChargePlayerCount = this.resumeChargePlayerInterval;
				}
			}
			else
			{
				this.resumeChargePlayerCount = this.resumeChargePlayerInterval;
				GameState.GetInstance().UpdateDungeonSaveLuaText(false, false, false);
				PlayerParamsManager.GetInstance().Save();
			}
			break;
		}
	}
	/// <summary>
	/// Handles the tile now under the finger. A tile outside the path extends it by walking from
	/// the path end toward the target. A tile already in the path may cut the path back. Requires a
	/// non-empty dragIndexList, which EvStartTouch guarantees before any call.
	/// </summary>
	private void UpdateDrag(Vector2 currentIndex)
	{
		TileInfo[,] currentMapData = GameState.GetInstance().GetCurrentMapData();
		int num = this.dragIndexList.IndexOf(currentIndex);
		// Any reported tile restarts the rest timer, so the rewind in Update happens only when no
		// tile reports come in.
		this.rewindTapCount = 0f;
		// Once the path ends on an end tile it cannot grow. Only moves back onto path tiles are
		// handled.
		if (num < 0 && this.isEnableAttack)
		{
			return;
		}
		Vector2 vector = this.dragIndexList[this.dragIndexList.Count - 1];
		Vector2 vector2 = currentIndex;
		// GetTilePosition takes the row first, so y is passed before x.
		Vector2 tilePosition = GameViewController.GetInstance().GetMapView().GetTilePosition((int)vector.y, (int)vector.x);
		Vector2 tilePosition2 = GameViewController.GetInstance().GetMapView().GetTilePosition((int)vector2.y, (int)vector2.x);
		Vector2 tileSize = MapView.GetTileSize();
		bool flag = false;
		// The walk is limited to the box spanned by the old path end and the target.
		if (num < 0)
		{
			Vector2 lower = Vector2.zero;
			Vector2 upper = Vector2.zero;
			if (vector.y < vector2.y)
			{
				lower.y = vector.y;
				upper.y = vector2.y;
			}
			else
			{
				lower.y = vector2.y;
				upper.y = vector.y;
			}
			if (vector.x < vector2.x)
			{
				lower.x = vector.x;
				upper.x = vector2.x;
			}
			else
			{
				lower.x = vector2.x;
				upper.x = vector.x;
			}
			int length = currentMapData.GetLength(0);
			int length2 = currentMapData.GetLength(1);
			List<SearchTileInfo> list = new List<SearchTileInfo>();
			int num2 = 0;
			bool flag2 = false;
			bool flag3 = false;
			// Each pass collects up to four in-map neighbours of the current end inside the box,
			// in the order Top, Bottom, Left, Right. The first one whose rectangle is crossed by
			// the screen segment from the old end to the target is the only candidate. The segment
			// stays fixed while the end moves.
			while (!flag3)
			{
				Vector2 vector3 = this.dragIndexList[this.dragIndexList.Count - 1];
				// Example: end (2,3), target (4,3), box x 2..4 and y 3..3. Only Right (3,3) fits.
				// If it is appended, lower.x becomes 3. In the next pass Left (2,3) is outside the
				// box, Right (4,3) is appended and equals the target, so the walk stops.
				if (vector3.y - 1f >= 0f && vector3.y - 1f >= lower.y && vector3.y - 1f <= upper.y)
				{
					SearchTileInfo searchTileInfo = new SearchTileInfo();
					searchTileInfo.index = new Vector2(vector3.x, vector3.y - 1f);
					searchTileInfo.direction = GameDragLineState.eDragDirection.Top;
					list.Add(searchTileInfo);
				}
				if (vector3.y + 1f <= (float)(length - 1) && vector3.y + 1f >= lower.y && vector3.y + 1f <= upper.y)
				{
					SearchTileInfo searchTileInfo2 = new SearchTileInfo();
					searchTileInfo2.index = new Vector2(vector3.x, vector3.y + 1f);
					searchTileInfo2.direction = GameDragLineState.eDragDirection.Bottom;
					list.Add(searchTileInfo2);
				}
				if (vector3.x - 1f >= 0f && vector3.x - 1f >= lower.x && vector3.x - 1f <= upper.x)
				{
					SearchTileInfo searchTileInfo3 = new SearchTileInfo();
					searchTileInfo3.index = new Vector2(vector3.x - 1f, vector3.y);
					searchTileInfo3.direction = GameDragLineState.eDragDirection.Left;
					list.Add(searchTileInfo3);
				}
				if (vector3.x + 1f <= (float)(length2 - 1) && vector3.x + 1f >= lower.x && vector3.x + 1f <= upper.x)
				{
					SearchTileInfo searchTileInfo4 = new SearchTileInfo();
					searchTileInfo4.index = new Vector2(vector3.x + 1f, vector3.y);
					searchTileInfo4.direction = GameDragLineState.eDragDirection.Right;
					list.Add(searchTileInfo4);
				}
				bool flag4 = false;
				if (list.Count > 0)
				{
					IEnumerator<SearchTileInfo> enumerator = list.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							SearchTileInfo current = enumerator.Current;
							Vector2 tilePosition3 = GameViewController.GetInstance().GetMapView().GetTilePosition((int)current.index.y, (int)current.index.x);
							if (GameState.GetInstance().IsOverlappedLineSegmentToRect((int)tilePosition.x, (int)tilePosition.y, (int)tilePosition2.x, (int)tilePosition2.y, (int)(tilePosition3.x - tileSize.x / 2f), (int)(tilePosition3.y - tileSize.y / 2f), (int)tileSize.x, (int)tileSize.y))
							{
								flag4 = true;
								// The wall check uses the tile being left, not the tile being
								// entered.
								TileInfo tileInfo = currentMapData[(int)vector3.y, (int)vector3.x];
								// The step is only allowed when the current tile's wall on that
								// side is open (eWall.Pass).
								if ((current.direction == GameDragLineState.eDragDirection.Top && tileInfo.top == TileInfo.eWall.Pass) || (current.direction == GameDragLineState.eDragDirection.Bottom && tileInfo.bottom == TileInfo.eWall.Pass) || (current.direction == GameDragLineState.eDragDirection.Left && tileInfo.left == TileInfo.eWall.Pass) || (current.direction == GameDragLineState.eDragDirection.Right && tileInfo.right == TileInfo.eWall.Pass))
								{
									if (this.dragIndexList.IndexOf(current.index) < 0)
									{
										TileInfo tileInfo2 = currentMapData[(int)current.index.y, (int)current.index.x];
										// Block tiles and tiles whose subType is None end the walk
										// instead of being added.
										if (tileInfo2.type != TileInfo.eType.Block && tileInfo2.subType != TileInfo.eSubType.None)
										{
											this.dragIndexList.Add(current.index);
											flag2 = true;
											if (tileInfo2.type == TileInfo.eType.Item || tileInfo2.type == TileInfo.eType.Treasure || tileInfo2.type == TileInfo.eType.Trap)
											{
												// Every item, treasure and trap gets the touch
												// effect except pitfall traps, whose animation is
												// driven by UpdateAllPitfallAnimation.
												if (tileInfo2.type != TileInfo.eType.Trap || tileInfo2.objectInfo == null || tileInfo2.objectInfo.objectID == null || !tileInfo2.objectInfo.objectID.Contains("Pitfall"))
												{
													GameViewController.GetInstance().GetMapView().PlayTouchItem((int)current.index.y, (int)current.index.x);
												}
												if (tileInfo2.type == TileInfo.eType.Treasure)
												{
													GameViewController.GetInstance().GetMapView().PlayHalfOpened((int)current.index.y, (int)current.index.x, null);
												}
												if (tileInfo2.type == TileInfo.eType.Trap)
												{
													TileTrapInfo tileTrapInfo = tileInfo2.objectInfo as TileTrapInfo;
													if (tileTrapInfo != null)
													{
														MapItemView mapTrapView = GameViewController.GetInstance().GetMapView().GetMapTrapView(tileTrapInfo.floorTrapID);
														if (mapTrapView != null)
														{
															// A trap that is not active yet is revealed with its
															// hide effect and its own sound.
															if (!mapTrapView.GetActive())
															{
																mapTrapView.PlayHideTrapEffect();
																DRAudioManager.GetInstance().PlaySE("dungeon_hitofude_hidden_trap", null);
															}
															else
															{
																DRAudioManager.GetInstance().PlaySE("dungeon_hitofude_trap", null);
															}
														}
													}
												}
												else if (tileInfo2.type == TileInfo.eType.Item)
												{
													TileItemInfo tileItemInfo = tileInfo2.objectInfo as TileItemInfo;
													if (tileItemInfo != null)
													{
														// The sound is chosen by priority: gold, then
														// immediate healing, then the generic item sound.
														if (tileItemInfo.itemParam.master.gold > 0)
														{
															DRAudioManager.GetInstance().PlaySE("dungeon_hitofude_coin", null);
														}
														else if (tileItemInfo.itemParam.master.hp > 0 && tileItemInfo.itemParam.master.category == ItemMasterData.eCategory.Immediately)
														{
															DRAudioManager.GetInstance().PlaySE("dungeon_hitofude_heal", null);
														}
														else
														{
															DRAudioManager.GetInstance().PlaySE("dungeon_hitofude_item", null);
														}
													}
												}
												else if (tileInfo2.type == TileInfo.eType.Treasure)
												{
													DRAudioManager.GetInstance().PlaySE("dungeon_hitofude_box", null);
												}
											}
											else if (tileInfo2.type == TileInfo.eType.Monster)
											{
												TileEnemyInfo tileEnemyInfo = tileInfo2.objectInfo as TileEnemyInfo;
												MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView((int)current.index.y, (int)current.index.x);
												if (monsterView != null)
												{
													// The touch action animates only when the monster is
													// not in a StopAction phase.
													monsterView.PlayTouchAction(!tileEnemyInfo.status.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true));
													if (!string.IsNullOrEmpty(tileEnemyInfo.status.hitofudeSEName))
													{
														float delay = tileEnemyInfo.status.AddVoicePitch();
														DRAudioManager.GetInstance().PlaySE(tileEnemyInfo.status.hitofudeSEName, 0f, null, delay);
													}
												}
											}
											else if (tileInfo2.type == TileInfo.eType.Goal || tileInfo2.type == TileInfo.eType.SelectDoor)
											{
												GameViewController.GetInstance().GetMapView().GetGoalDoorView().GetTextView().PlayTouchAction();
												DoorTextView goalDoorTextView = GameViewController.GetInstance().GetGameUIView().GetGoalDoorTextView();
												if (goalDoorTextView != null)
												{
													goalDoorTextView.PlayDoorTextScaleAnimation();
												}
												DRAudioManager.GetInstance().PlaySE("dungeon_dooropen", null);
											}
											else if (tileInfo2.type == TileInfo.eType.Escape)
											{
												GameViewController.GetInstance().GetMapView().GetEscapeDoorView().GetTextView().PlayTouchAction();
												DoorTextView escapeDoorTextView = GameViewController.GetInstance().GetGameUIView().GetEscapeDoorTextView();
												if (escapeDoorTextView != null)
												{
													escapeDoorTextView.PlayDoorTextScaleAnimation();
												}
												DRAudioManager.GetInstance().PlaySE("dungeon_dooropen", null);
											}
											else if (tileInfo2.type == TileInfo.eType.Special)
											{
												DoorTextView specialDoorTextView = GameViewController.GetInstance().GetGameUIView().GetSpecialDoorTextView();
												if (specialDoorTextView != null)
												{
													specialDoorTextView.PlayTouchAction();
													specialDoorTextView.PlayDoorTextScaleAnimation();
												}
												if (tileInfo2.objectInfo != null)
												{
													// The special door opens unless this is a warp floor
													// or the door leads to the current special floor
													// itself. It never replays Opening when it is
													// already opening or open.
													if (GameState.GetInstance().GetPlayer().floorType != MapLoader.eFloorType.Warp && GameState.GetInstance().GetPlayer().specialFloorID != tileInfo2.objectInfo.objectID)
													{
														DoorView specialDoorView = GameViewController.GetInstance().GetMapView().GetSpecialDoorView(tileInfo2.objectInfo.objectID);
														if (specialDoorView != null && specialDoorView.GetCurrentAnim() != DoorView.eAnim.Opening && specialDoorView.GetCurrentAnim() != DoorView.eAnim.Open)
														{
															specialDoorView.PlayAnimation(DoorView.eAnim.Opening, null, int.MinValue);
														}
													}
												}
												DRAudioManager.GetInstance().PlaySE("dungeon_dooropen", null);
											}
											else if (tileInfo2.type == TileInfo.eType.Skip)
											{
												TileObjectInfo objectInfo = tileInfo2.objectInfo;
												if (objectInfo != null)
												{
													DoorTextView skipDoorTextView = GameViewController.GetInstance().GetGameUIView().GetSkipDoorTextView(objectInfo.objectID);
													if (skipDoorTextView != null)
													{
														skipDoorTextView.PlayTouchAction();
														skipDoorTextView.PlayDoorTextScaleAnimation();
													}
													DoorView skipDoorView = GameViewController.GetInstance().GetMapView().GetSkipDoorView(objectInfo.objectID);
													if (skipDoorView != null && skipDoorView.GetCurrentAnim() != DoorView.eAnim.Opening && skipDoorView.GetCurrentAnim() != DoorView.eAnim.Open)
													{
														skipDoorView.PlayAnimation(DoorView.eAnim.Opening, null, int.MinValue);
													}
												}
												DRAudioManager.GetInstance().PlaySE("dungeon_dooropen", null);
											}
											else if (tileInfo2.type == TileInfo.eType.Guerrilla)
											{
												GameViewController.GetInstance().GetMapView().GetGuerrillaDoorView().PlayTouchAction();
												DRAudioManager.GetInstance().PlaySE("dungeon_dooropen", null);
											}
											else if (tileInfo2.type == TileInfo.eType.Elevator)
											{
												GameViewController.GetInstance().GetMapView().GetElevatorDoorView().PlayTouchAction();
												DRAudioManager.GetInstance().PlaySE("dungeon_dooropen", null);
											}
											TileEnemyInfo tileEnemyInfo2 = null;
											if (tileInfo2.type == TileInfo.eType.Monster)
											{
												tileEnemyInfo2 = (tileInfo2.objectInfo as TileEnemyInfo);
											}
											// The walk stops on any end tile or on the target
											// itself. Otherwise the box shrinks on the side the
											// step came from, so the walk cannot turn back.
											if (tileInfo2.type == TileInfo.eType.Goal || tileInfo2.type == TileInfo.eType.Escape || tileInfo2.type == TileInfo.eType.Special || tileInfo2.type == TileInfo.eType.Skip || tileInfo2.type == TileInfo.eType.SelectDoor || current.index == currentIndex || (tileEnemyInfo2 != null && tileEnemyInfo2.status.isEndPoint))
											{
												flag3 = true;
											}
											else if (current.direction == GameDragLineState.eDragDirection.Top)
											{
												upper.y = upper.y - 1f;
											}
											else if (current.direction == GameDragLineState.eDragDirection.Bottom)
											{
												lower.y = lower.y + 1f;
											}
											else if (current.direction == GameDragLineState.eDragDirection.Left)
											{
												upper.x = upper.x - 1f;
											}
											else if (current.direction == GameDragLineState.eDragDirection.Right)
											{
												lower.x = lower.x + 1f;
											}
										}
										else
										{
											flag3 = true;
										}
									}
									else
									{
										flag3 = true;
									}
									// Both branches break out of the foreach, so at most one tile
									// is appended per pass.
									break;
								}
								// The segment crossed a neighbour but a wall blocks it, so the
								// walk stops without adding anything.
								flag3 = true;
								break;
							}
						}
					}
					finally
					{
						enumerator.Dispose();
					}
				}
				list.Clear();
				// No neighbour in the box lies on the segment; no further tile can be reached.
				if (!flag4)
				{
					flag3 = true;
				}
				num2++;
				// Hard cap of 100 passes as a safety stop for the loop.
				if (num2 > 100)
				{
					Debug.LogError("GameDragLineState UpdateDrag searchCount > 100");
					break;
				}
			}
			GameViewController.GetInstance().GetDragLineView().UpdateDragLine(this.dragIndexList);
			GameState.GetInstance().UpdateAllPitfallAnimation(this.dragIndexList.Count - 1, this.dragIndexList);
			if (flag2)
			{
				// The sound index is the number of steps, floored at 0 and formatted with two
				// digits. A path of 5 tiles gives "dungeon_line_03". It plays only when a tile was
				// added.
				int num3 = Mathf.Max(0, this.dragIndexList.Count - 2);
				string sEName = "dungeon_line_" + num3.ToString("D2");
				DRAudioManager.GetInstance().PlaySE(sEName, null);
			}
		}
		else
		{
			// The target is already in the path. The path is cut back to it when the segment from
			// the end to the target crosses the second-to-last tile, meaning the finger moved back
			// along the line, or when the path has a single tile.
			if (this.dragIndexList.Count > 1)
			{
				Vector2 vector4 = this.dragIndexList[this.dragIndexList.Count - 2];
				Vector2 tilePosition4 = GameViewController.GetInstance().GetMapView().GetTilePosition((int)vector4.y, (int)vector4.x);
				if (GameState.GetInstance().IsOverlappedLineSegmentToRect((int)tilePosition.x, (int)tilePosition.y, (int)tilePosition2.x, (int)tilePosition2.y, (int)(tilePosition4.x - tileSize.x / 2f), (int)(tilePosition4.y - tileSize.y / 2f), (int)tileSize.x, (int)tileSize.y))
				{
					flag = true;
				}
			}
			else
			{
				flag = true;
			}
			if (flag)
			{
				this.RewindDragLine(num);
			}
		}
		// Monsters off the path return to their default animation, except grow-up monsters, which
		// UpdateGrowUpMonsterAnimation handles.
		List<MapObjectInfo> mapMonsterInfoList = GameViewController.GetInstance().GetMapView().GetMapMonsterInfoList();
		using (List<MapObjectInfo>.Enumerator enumerator2 = mapMonsterInfoList.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				MapObjectInfo current2 = enumerator2.Current;
				int num4 = this.dragIndexList.IndexOf(new Vector2((float)current2.col, (float)current2.row));
				if (num4 < 0)
				{
					MonsterView monsterView2 = GameViewController.GetInstance().GetMapView().GetMonsterView(current2.row, current2.col);
					GameEnemyStatus floorMonsterStatus = GameState.GetInstance().GetFloorMonsterStatus(monsterView2.floorMonsterID);
					bool flag5 = floorMonsterStatus != null && floorMonsterStatus.IsGrowUpMonster();
					if (!flag5)
					{
						monsterView2.PlayDefaultAnimation();
					}
				}
			}
		}
		// Unknown treasures off the path go back to idle, undoing the half-open animation played
		// when they were passed.
		List<MapObjectInfo> mapItemInfoList = GameViewController.GetInstance().GetMapView().GetMapItemInfoList();
		using (List<MapObjectInfo>.Enumerator enumerator3 = mapItemInfoList.GetEnumerator())
		{
			while (enumerator3.MoveNext())
			{
				MapObjectInfo current3 = enumerator3.Current;
				int num5 = this.dragIndexList.IndexOf(new Vector2((float)current3.col, (float)current3.row));
				if (num5 < 0)
				{
					TileInfo tileInfo3 = currentMapData[current3.row, current3.col];
					if (tileInfo3.type == TileInfo.eType.Treasure)
					{
						TileTreasureInfo tileTreasureInfo = tileInfo3.objectInfo as TileTreasureInfo;
						if (tileTreasureInfo != null)
						{
							if (tileTreasureInfo.contentsType == TileTreasureInfo.eContentsType.Unknown)
							{
								GameViewController.GetInstance().GetMapView().PlayIdle(current3.row, current3.col, null);
							}
						}
					}
				}
			}
		}
		// After a rewind, RewindDragLine has already updated the grow-up animations.
		if (!flag)
		{
			GameState.GetInstance().UpdateGrowUpMonsterAnimation(this.dragIndexList.Count - 1, this.dragIndexList);
		}
		this.UpdateEnableAttack();
	}
	/// <summary>
	/// The state is paused during level-up, item use or the pako window, and while any guide is
	/// shown except Guide00, Guide06 and the update-time guides. Those exceptions match the guides
	/// that HideGuideRequest and EvStateExit dismiss.
	/// </summary>
	private bool IsPauseDragLineState()
	{
		if (this.isShowLevelUp || this.isUseItem || GameSkillFunctions.GetInstance().isShowPakoWindow)
		{
			return true;
		}
		if (GameState.GetInstance().IsShowGuide())
		{
			string currentGuideID = GameState.GetInstance().currentGuideID;
			return currentGuideID != "Guide00" && currentGuideID != "Guide06" && !currentGuideID.Contains("UpdateTime");
		}
		return false;
	}
	private void HideGuideRequest()
	{
		if (GameState.GetInstance().IsShowGuide() && (GameState.GetInstance().currentGuideID == "Guide00" || GameState.GetInstance().currentGuideID == "Guide06"))
		{
			GameState.GetInstance().HideGuideWindow();
		}
	}
	/// <summary>
	/// Keeps elements 0 through index. Example: Count 5 and index 1 remove 3 elements from position
	/// 2. With index as the last element nothing is removed, but the pitfall, grow-up and attack
	/// state are still refreshed.
	/// </summary>
	private void RewindDragLine(int index)
	{
		int num = index + 1;
		int num2 = this.dragIndexList.Count - num;
		if (num2 > 0)
		{
			this.dragIndexList.RemoveRange(num, num2);
			GameViewController.GetInstance().GetDragLineView().UpdateDragLine(this.dragIndexList);
		}
		GameState.GetInstance().UpdateAllPitfallAnimation(this.dragIndexList.Count - 1, this.dragIndexList);
		GameState.GetInstance().UpdateGrowUpMonsterAnimation(this.dragIndexList.Count - 1, this.dragIndexList);
		this.UpdateEnableAttack();
	}
	/// <summary>
	/// Shows the countdown (on the timer door, or over every monster when there is no door or a
	/// forced charge is pending) only when the floor has a time limit. The doors start opening
	/// whatever the limit.
	/// </summary>
	private void ShowTimeCount()
	{
		DoorView timerDoor = this.GetTimerDoor();
		if (GameState.GetInstance().floorDefaultTimeCount >= 0f)
		{
			if (timerDoor != null && !GameState.GetInstance().isForceChargePlayer)
			{
				timerDoor.GetTextView().SetActiveTimeCount(true);
			}
			else
			{
				GameViewController.GetInstance().GetGameUIView().SetActiveAllMonsterTimeCount(true);
			}
			if (timerDoor != null)
			{
				timerDoor.GetTextView().PlayDoorTimeAnimation();
			}
			else
			{
				GameViewController.GetInstance().GetGameUIView().PlayAllMonsterTimeCountAnimation();
			}
		}
		// Opening then chains into Open through the completion callback; select doors are left
		// alone.
		if (timerDoor != null && timerDoor.doorType != DoorView.eDoorType.SelectDoor)
		{
			timerDoor.PlayAnimation(DoorView.eAnim.Opening, delegate
			{
				timerDoor.PlayAnimation(DoorView.eAnim.Open, null, int.MinValue);
			}, int.MinValue);
		}
		if (GameState.GetInstance().GetPlayer().floorType == MapLoader.eFloorType.Special && GameViewController.GetInstance().GetMapView().IsActiveGoalDoor() && timerDoor.doorType != DoorView.eDoorType.SelectDoor)
		{
			GameViewController.GetInstance().GetMapView().GetGoalDoorView().PlayAnimation(DoorView.eAnim.Opening, delegate
			{
				GameViewController.GetInstance().GetMapView().GetGoalDoorView().PlayAnimation(DoorView.eAnim.Open, null, int.MinValue);
			}, int.MinValue);
		}
		if (GameViewController.GetInstance().GetMapView().GetEscapeDoorView() != null)
		{
			GameViewController.GetInstance().GetMapView().GetEscapeDoorView().PlayAnimation(DoorView.eAnim.Opening, delegate
			{
				GameViewController.GetInstance().GetMapView().GetEscapeDoorView().PlayAnimation(DoorView.eAnim.Open, null, int.MinValue);
			}, int.MinValue);
		}
		DoorTextView goalDoorTextView = GameViewController.GetInstance().GetGameUIView().GetGoalDoorTextView();
		if (goalDoorTextView != null)
		{
			goalDoorTextView.PlayDoorTextScaleAnimation();
		}
		// When the countdown guide finishes, this callback throws away any path drawn meanwhile
		// and sets End. The next Update then returns to Idle without charging, because
		// isEnableAttack is false.
		GameState.GetInstance().ShowGuideRequestStartCountdown(delegate
		{
			this.isEnableAttack = false;
			this.PlayAllMonsterIdleAnimation();
			this.PlayAllTreasureIdleAnimation();
			GameViewController.GetInstance().GetDragLineView().RemoveAllLine();
			this.dragIndexList.Clear();
			this.ChangePhase(GameDragLineState.eDragPhase.End);
		}, null);
		DRAudioManager.GetInstance().PlaySE("dungeon_dooropen", null);
	}
	/// <summary>
	/// On a special floor the matching special door is preferred, then the goal door if it is
	/// active. On other floors it is the active goal door, and null when none applies.
	/// </summary>
	private DoorView GetTimerDoor()
	{
		string specialFloorID = GameState.GetInstance().GetPlayer().specialFloorID;
		if (!string.IsNullOrEmpty(specialFloorID))
		{
			DoorView specialDoorView = GameViewController.GetInstance().GetMapView().GetSpecialDoorView(specialFloorID);
			if (specialDoorView != null && specialDoorView.specialFloorID == specialFloorID)
			{
				return specialDoorView;
			}
			if (GameViewController.GetInstance().GetMapView().IsActiveGoalDoor())
			{
				return GameViewController.GetInstance().GetMapView().GetGoalDoorView();
			}
		}
		else if (GameViewController.GetInstance().GetMapView().IsActiveGoalDoor())
		{
			return GameViewController.GetInstance().GetMapView().GetGoalDoorView();
		}
		return null;
	}
	/// <summary>
	/// The timer runs only when debug stop, a resume request and preparation are all off and a
	/// limit exists. It is clamped at 0. The display is white above 10 s and red at 10 s and below.
	/// </summary>
	private bool UpdateTimeCount()
	{
		if (!GameState.GetInstance().IsDebugTimeStop() && !GameState.GetInstance().isResumeChargePlayerRequest && (double)GameState.GetInstance().floorDefaultTimeCount >= 0.0 && !this.isPreparation)
		{
			GameState.GetInstance().timeCount = Mathf.Max(GameState.GetInstance().timeCount - Time.deltaTime, 0f);
			DoorView timerDoor = this.GetTimerDoor();
			if (timerDoor != null)
			{
				timerDoor.GetTextView().UpdateTimeCount(GameState.GetInstance().timeCount);
				if (GameState.GetInstance().timeCount > 10f)
				{
					if (timerDoor.GetTextView().GetTimeCountColor() != Color.white)
					{
						timerDoor.GetTextView().SetTimeCountColor(Color.white);
					}
				}
				else if (timerDoor.GetTextView().GetTimeCountColor() != Color.red)
				{
					timerDoor.GetTextView().SetTimeCountColor(Color.red);
				}
			}
			else
			{
				GameViewController.GetInstance().GetGameUIView().UpdateAllMonsterTimeCount(GameState.GetInstance().timeCount);
				if (GameState.GetInstance().timeCount > 10f)
				{
					GameViewController.GetInstance().GetGameUIView().SetAllMonsterTimeCountColor(Color.white);
				}
				else
				{
					GameViewController.GetInstance().GetGameUIView().SetAllMonsterTimeCountColor(Color.red);
				}
			}
			if (GameState.GetInstance().isNecessaryShowGuideUpdateCountdown)
			{
				GameState.GetInstance().ShowGuideRequestUpdateCountdown(null, null);
			}
			// Example: 10.02 to 9.98 changes the value from 10 to 9 and plays count_01. 2.5 gives
			// 2 and plays count_02. Exactly 0 maps to -1, so count_03 plays once even though 0.4
			// already had the value 0.
			int num = (int)GameState.GetInstance().timeCount;
			if (GameState.GetInstance().timeCount == 0f)
			{
				num = -1;
			}
			if (num != this.prevTimeCount)
			{
				if (GameState.GetInstance().timeCount < 10f && GameState.GetInstance().timeCount >= 3f)
				{
					DRAudioManager.GetInstance().PlaySE("dungeon_count_01", null);
				}
				else if (GameState.GetInstance().timeCount < 3f && GameState.GetInstance().timeCount > 0f)
				{
					DRAudioManager.GetInstance().PlaySE("dungeon_count_02", null);
				}
				else if (GameState.GetInstance().timeCount == 0f)
				{
					DRAudioManager.GetInstance().PlaySE("dungeon_count_03", null);
				}
			}
			this.prevTimeCount = num;
		}
		// True while time remains or when there is no limit. Update treats false as out of time.
		return GameState.GetInstance().timeCount > 0f || (double)GameState.GetInstance().floorDefaultTimeCount < 0.0;
	}
	/// <summary>
	/// Returns true each time the total crosses another multiple of penaltyInterval. With 3 s the
	/// quotient becomes 1 on the first call and 2 at 6.0 s, then 3 at 9.0 s. lastPenaltyCount stops
	/// a crossing from counting twice.
	/// </summary>
	private bool UpdatePenaltyCount()
	{
		bool result = false;
		this.penaltyTimeCount = Mathf.Clamp(this.penaltyTimeCount + Time.deltaTime, 0f, float.MaxValue);
		int num = (int)(this.penaltyTimeCount / this.penaltyInterval);
		if (this.lastPenaltyCount < num)
		{
			result = true;
			this.lastPenaltyCount = num;
		}
		return result;
	}
	/// <summary>
	/// Recomputes isEnableAttack from the last path tile only. The goal animation plays or stops
	/// only when the value changes, so repeated calls do not restart it.
	/// </summary>
	private void UpdateEnableAttack()
	{
		bool flag = this.isEnableAttack;
		this.isEnableAttack = false;
		if (this.dragIndexList.Count > 0)
		{
			Vector2 v = this.dragIndexList[this.dragIndexList.Count - 1];
			TileInfo[,] currentMapData = GameState.GetInstance().GetCurrentMapData();
			TileInfo tileInfo = currentMapData[(int)v.y, (int)v.x];
			TileEnemyInfo tileEnemyInfo = null;
			if (tileInfo.type == TileInfo.eType.Monster)
			{
				tileEnemyInfo = (tileInfo.objectInfo as TileEnemyInfo);
			}
			if (tileInfo.type == TileInfo.eType.Goal || tileInfo.type == TileInfo.eType.Escape || tileInfo.type == TileInfo.eType.Special || tileInfo.type == TileInfo.eType.Skip || tileInfo.type == TileInfo.eType.SelectDoor || (tileEnemyInfo != null && tileEnemyInfo.status.isEndPoint))
			{
				this.isEnableAttack = true;
			}
		}
		if (!flag && this.isEnableAttack)
		{
			GameViewController.GetInstance().GetDragLineView().PlayGoalAnimation();
		}
		else if (flag && !this.isEnableAttack)
		{
			GameViewController.GetInstance().GetDragLineView().StopGoalAnimation();
		}
	}
	/// <summary>
	/// Without a timer door, the colliders of end-point monsters return to their normal size.
	/// </summary>
	private void ResetEndPointColliderSize()
	{
		GameEnemyStatus[] currentMonsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if (currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0)
		{
			int i = 0;
			int num = currentMonsterStatusArray.Length;
			while (i < num)
			{
				GameEnemyStatus gameEnemyStatus = currentMonsterStatusArray[i];
				if (gameEnemyStatus != null && gameEnemyStatus.isEndPoint)
				{
					Vector2 currentIndex = gameEnemyStatus.GetCurrentIndex();
					GameViewController.GetInstance().GetMapView().ResetTileColliderSize((int)currentIndex.y, (int)currentIndex.x);
				}
				i++;
			}
		}
	}
	/// <summary>
	/// Only the end-point monster under the finger gets the enlarged goal collider; the other
	/// end-point monsters are reset.
	/// </summary>
	private void UpdateEndPointColliderSize()
	{
		GameEnemyStatus[] currentMonsterStatusArray = GameState.GetInstance().GetCurrentMonsterStatusArray();
		if (currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0)
		{
			int i = 0;
			int num = currentMonsterStatusArray.Length;
			while (i < num)
			{
				GameEnemyStatus gameEnemyStatus = currentMonsterStatusArray[i];
				if (gameEnemyStatus != null && gameEnemyStatus.isEndPoint)
				{
					Vector2 currentIndex = gameEnemyStatus.GetCurrentIndex();
					if (currentIndex == this.currentDragLineIndex)
					{
						GameViewController.GetInstance().GetMapView().ChangeTileGoalColliderSize((int)currentIndex.y, (int)currentIndex.x);
					}
					else
					{
						GameViewController.GetInstance().GetMapView().ResetTileColliderSize((int)currentIndex.y, (int)currentIndex.x);
					}
				}
				i++;
			}
		}
	}
	private void PlayStartHitofudeSE()
	{
		this.StartCoroutine(this.DelayPlayStartHitofudeSE());
	}
	/// <summary>
	/// Waits 0.2 s and plays the start sound only if the status window has not been opened
	/// meanwhile.
	/// </summary>
	private IEnumerator DelayPlayStartHitofudeSE()
	{
		float delay = 0.2f;
		yield return new WaitForSeconds(delay);
		if (!DialogController.GetInstance().IsCommonPlayerStatusWindowOpen())
		{
			DRAudioManager.GetInstance().PlaySE("dungeon_hitofude", null);
		}
		yield break;
	}
	/// <summary>
	/// Starts the queued inventory item when no skill runs and GameState allows it. isUseItem then
	/// pauses Update and every touch handler until OnFinishUseSkill completes its callbacks.
	/// </summary>
	private bool UseItemRequest()
	{
		ItemContentView lastRequestInventoryItem = GameState.GetInstance().GetLastRequestInventoryItem();
		if (lastRequestInventoryItem != null && !GameSkillFunctions.GetInstance().IsActiveSkill() && GameState.GetInstance().IsEnabledUseReservedItem(false))
		{
			this.isUseItem = true;
			GameState.GetInstance().UseItem(lastRequestInventoryItem, delegate(ItemContentView resultView)
			{
				this.StartCoroutine(this.OnFinishUseSkill(resultView.callbackInfo.isUse, resultView.callbackInfo.isBroken, resultView.callbackInfo.animation, resultView.callbackInfo.failedUseItem));
			}, false, false);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Runs after the item resolves, waiting 0.8 s when the item had an animation. isUseItem is
	/// cleared only inside the innermost callback, after the winning-stack and counter-skill
	/// requests. A dead player goes to Continue and a forced charge replays the stored path.
	/// </summary>
	private IEnumerator OnFinishUseSkill(bool isUse, bool isBroken, bool animation, bool failedUseItem)
	{
		if (animation)
		{
			float delay = 0.8f;
			yield return new WaitForSeconds(delay);
		}
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		GameSkillFunctions.GetInstance().HideAllHPBar(0.5f);
		GameState.GetInstance().RemoveLastRequestInventoryItem(isBroken);
		GameState.GetInstance().WinningStackItemRequest(delegate
		{
			GameState.GetInstance().OnCounterMonsterSkillRequest(delegate
			{
				this.isUseItem = false;
				if (!GameState.GetInstance().IsEnableShop())
				{
					GameState.GetInstance().HideAllTreasureContents();
				}
				if (!playerStatus.IsDead())
				{
					if (GameState.GetInstance().isForceChargePlayer)
					{
						this.ForceNextState();
					}
					else
					{
						int num = InGamePlayerStatusMaster.GetInstance().CheckUpdateLevelCount(playerStatus.exp, GameState.GetInstance().acquiredPlayerExp);
						// A pending level-up pauses the state through isShowLevelUp until
						// OnFinishUpdatePlayerLevel clears it.
						if (num > 0)
						{
							this.isShowLevelUp = true;
							GameState.GetInstance().UpdatePlayerLevel(new System.Action(this.OnFinishUpdatePlayerLevel));
						}
						else if (!GameState.GetInstance().GetPlayer().status.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true))
						{
							GameViewController.GetInstance().GetPlayerView().PlayDefaultAnimation(false);
						}
					}
				}
				else
				{
					this.ChangePhase(GameDragLineState.eDragPhase.Continue);
				}
			});
		});
	}
	/// <summary>
	/// GetCurrentDragIndexArray must return an array here; the List constructor throws on null.
	/// isEnableAttack is set so that End starts the charge after the replay.
	/// </summary>
	private void ForceNextState()
	{
		this.dragIndexList = new List<Vector2>(GameState.GetInstance().GetCurrentDragIndexArray());
		this.isEnableAttack = true;
		this.resumeChargePlayerCount = 0f;
		this.ChangePhase(GameDragLineState.eDragPhase.SkipDrag);
	}
	public bool IsUseItem()
	{
		return this.isUseItem;
	}
	/// <summary>
	/// Closes the timer door if it is open or opening, records this state as the resurrection
	/// target and restores the full floor time before the switch.
	/// </summary>
	private void ChangeContinueState()
	{
		DoorView view = this.GetTimerDoor();
		if (view != null && (view.GetCurrentAnim() == DoorView.eAnim.Open || view.GetCurrentAnim() == DoorView.eAnim.Opening))
		{
			view.PlayAnimation(DoorView.eAnim.Closing, delegate
			{
				view.PlayAnimation(DoorView.eAnim.Close, null, int.MinValue);
				DRAudioManager.GetInstance().PlaySE("dungeon_doorclose", 2f, null, 0f);
			}, int.MinValue);
		}
		GameState.GetInstance().resurrectStateName = "GameDragLineState";
		GameState.GetInstance().resurrectSubStateName = null;
		GameState.GetInstance().timeCount = GameState.GetInstance().floorDefaultTimeCount;
		this.ChangeState("GameContinueState");
	}
	private void OnFinishUpdatePlayerLevel()
	{
		this.isShowLevelUp = false;
	}
	/// <summary>
	/// Unlike the loop in UpdateDrag, a monster with no floor status is skipped here instead of
	/// getting its default animation.
	/// </summary>
	private void PlayAllMonsterIdleAnimation()
	{
		List<MapObjectInfo> mapMonsterInfoList = GameViewController.GetInstance().GetMapView().GetMapMonsterInfoList();
		using (List<MapObjectInfo>.Enumerator enumerator = mapMonsterInfoList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				MapObjectInfo current = enumerator.Current;
				MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(current.row, current.col);
				GameEnemyStatus floorMonsterStatus = GameState.GetInstance().GetFloorMonsterStatus(monsterView.floorMonsterID);
				if (floorMonsterStatus != null && !floorMonsterStatus.IsGrowUpMonster())
				{
					monsterView.PlayDefaultAnimation();
				}
			}
		}
	}
	/// <summary>
	/// Only treasures whose contents are still Unknown are returned to idle.
	/// </summary>
	private void PlayAllTreasureIdleAnimation()
	{
		TileInfo[,] currentMapData = GameState.GetInstance().GetCurrentMapData();
		List<MapObjectInfo> mapItemInfoList = GameViewController.GetInstance().GetMapView().GetMapItemInfoList();
		using (List<MapObjectInfo>.Enumerator enumerator = mapItemInfoList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				MapObjectInfo current = enumerator.Current;
				TileInfo tileInfo = currentMapData[current.row, current.col];
				if (tileInfo.type == TileInfo.eType.Treasure)
				{
					TileTreasureInfo tileTreasureInfo = tileInfo.objectInfo as TileTreasureInfo;
					if (tileTreasureInfo != null)
					{
						if (tileTreasureInfo.contentsType == TileTreasureInfo.eContentsType.Unknown)
						{
							GameViewController.GetInstance().GetMapView().PlayIdle(current.row, current.col, null);
						}
					}
				}
			}
		}
	}
	private void PlayAllPitfallIdleAnimation()
	{
		List<MapItemView> trapPitfallViewList = GameState.GetInstance().GetTrapPitfallViewList();
		if (trapPitfallViewList != null && trapPitfallViewList.Count > 0)
		{
			using (List<MapItemView>.Enumerator enumerator = trapPitfallViewList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					MapItemView current = enumerator.Current;
					if (current != null)
					{
						current.PlayAnimation(MapItemView.eAnim.Idle, null, false, true, 1f);
					}
				}
			}
		}
	}
	private void StopAllPitfallLoopAnimation()
	{
		List<MapItemView> trapPitfallViewList = GameState.GetInstance().GetTrapPitfallViewList();
		if (trapPitfallViewList != null && trapPitfallViewList.Count > 0)
		{
			using (List<MapItemView>.Enumerator enumerator = trapPitfallViewList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					MapItemView current = enumerator.Current;
					if (current != null)
					{
						current.StopLoopOpenCloseAnimation();
					}
				}
			}
		}
	}
	/// <summary>
	/// Refused while paused, while the path is complete or during a resume. The exit button is
	/// offered only in preparation, and only when death does not fully recover the player or the
	/// listed function id has been unlocked.
	/// </summary>
	private void ShowCommonPlayerStatusWindowRequest()
	{
		if (this.IsPauseDragLineState() || this.isEnableAttack || GameState.GetInstance().isResumeChargePlayerRequest)
		{
			if (GameState.GetInstance().isResumeChargePlayerRequest)
			{
				Debug.LogWarning("GameDragLineState ShowCommonPlayerStatusWindowRequest isResumeChargePlayerRequest");
			}
			return;
		}
		GameObject uiDialogPanel = GameViewController.GetInstance().GetUiDialogPanel();
		GameObject uiPopupPanel = GameViewController.GetInstance().GetUiPopupPanel();
		string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
		bool isFullRecoveryByDead = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID, true, 0).IsFullRecoveryByDead();
		List<string> unlockAlrelinFunctions = SaveDataManager.GetInstance().PlayerParams.unlockAlrelinFunctions;
		bool flag = unlockAlrelinFunctions != null && unlockAlrelinFunctions.Count > 0 && unlockAlrelinFunctions.Contains("AlrelinFunction_002");
		bool flag2 = this.isPreparation && (!isFullRecoveryByDead || flag);
		int level = GameState.GetInstance().GetPlayer().status.level;
		InGameExpTableInfo statusWithLevel = InGamePlayerStatusMaster.GetInstance().GetPlayerStatusWithLevel(level);
		DialogController.GetInstance().ShowCommonPlayerStatusWindow(uiDialogPanel, uiPopupPanel, statusWithLevel, flag2, new System.Action(this.OnPressExitButton));
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
	}
	/// <summary>
	/// From Idle or End a touch starts a drag at the selected tile and switches every door to
	/// OnTouchOver until ChangePhase restores OnPress. During Drag a repeated touch only updates
	/// the path. The request is ignored during a resume.
	/// </summary>
	public void EvStartTouch(EventContext context)
	{
		if (this.IsPauseDragLineState())
		{
			return;
		}
		this.HideGuideRequest();
		if (GameState.GetInstance().isResumeChargePlayerRequest)
		{
			Debug.LogWarning("GameDragLineState EvStartTouch isResumeChargePlayerRequest");
			return;
		}
		if (this.phase != GameDragLineState.eDragPhase.Continue && this.phase != GameDragLineState.eDragPhase.SkipDrag && this.phase != GameDragLineState.eDragPhase.Drag)
		{
			this.ChangePhase(GameDragLineState.eDragPhase.Drag);
			// The first tile is added directly without any wall or type checks. UpdateDrag needs
			// this element to exist.
			this.currentDragLineIndex = GameState.GetInstance().GetCurrentSelectTileIndex();
			this.dragIndexList.Add(this.currentDragLineIndex);
			GameViewController.GetInstance().GetMapView().GetStartDoorView().SetTouchTrigger(UIButtonMessage.Trigger.OnTouchOver);
			if (GameViewController.GetInstance().GetMapView().GetGoalDoorView() != null)
			{
				GameViewController.GetInstance().GetMapView().GetGoalDoorView().SetTouchTrigger(UIButtonMessage.Trigger.OnTouchOver);
			}
			if (GameViewController.GetInstance().GetMapView().GetEscapeDoorView() != null)
			{
				GameViewController.GetInstance().GetMapView().GetEscapeDoorView().SetTouchTrigger(UIButtonMessage.Trigger.OnTouchOver);
			}
			if (GameViewController.GetInstance().GetMapView().GetGuerrillaDoorView() != null)
			{
				GameViewController.GetInstance().GetMapView().GetGuerrillaDoorView().SetTouchTrigger(UIButtonMessage.Trigger.OnTouchOver);
			}
			if (GameViewController.GetInstance().GetMapView().GetElevatorDoorView() != null)
			{
				GameViewController.GetInstance().GetMapView().GetElevatorDoorView().SetTouchTrigger(UIButtonMessage.Trigger.OnTouchOver);
			}
			string[] specialDoorKeys = GameViewController.GetInstance().GetMapView().GetSpecialDoorKeys();
			if (specialDoorKeys != null && specialDoorKeys.Length > 0)
			{
				int i = 0;
				int num = specialDoorKeys.Length;
				while (i < num)
				{
					string key = specialDoorKeys[i];
					if (GameViewController.GetInstance().GetMapView().GetSpecialDoorView(key) != null)
					{
						GameViewController.GetInstance().GetMapView().GetSpecialDoorView(key).SetTouchTrigger(UIButtonMessage.Trigger.OnTouchOver);
					}
					i++;
				}
			}
			specialDoorKeys = GameViewController.GetInstance().GetMapView().GetSkipDoorKeys();
			if (specialDoorKeys != null && specialDoorKeys.Length > 0)
			{
				int j = 0;
				int num2 = specialDoorKeys.Length;
				while (j < num2)
				{
					string key = specialDoorKeys[j];
					if (GameViewController.GetInstance().GetMapView().GetSkipDoorView(key) != null)
					{
						GameViewController.GetInstance().GetMapView().GetSkipDoorView(key).SetTouchTrigger(UIButtonMessage.Trigger.OnTouchOver);
					}
					j++;
				}
			}
		}
		else if (this.phase == GameDragLineState.eDragPhase.Drag)
		{
			this.currentDragLineIndex = GameState.GetInstance().GetCurrentSelectTileIndex();
			this.UpdateDrag(this.currentDragLineIndex);
		}
		// A new touch always restores the normal collider sizes.
		DoorView timerDoor = this.GetTimerDoor();
		if (timerDoor != null)
		{
			timerDoor.ResetColliderSize();
		}
		else
		{
			this.ResetEndPointColliderSize();
		}
	}
	/// <summary>
	/// Extends the path during a drag. The first hover while in preparation starts the timer and
	/// hides the treasure contents.
	/// </summary>
	public void EvTileHover(EventContext context)
	{
		if (this.IsPauseDragLineState())
		{
			return;
		}
		this.HideGuideRequest();
		if (this.phase == GameDragLineState.eDragPhase.Drag)
		{
			this.currentDragLineIndex = GameState.GetInstance().GetCurrentSelectTileIndex();
			this.UpdateDrag(this.currentDragLineIndex);
			if (this.isPreparation)
			{
				this.ShowTimeCount();
				this.isPreparation = false;
				GameState.GetInstance().HideAllTreasureContents();
			}
			// With a timer door its collider stays normal. Otherwise an end-point monster under
			// the finger gets the larger goal collider.
			DoorView timerDoor = this.GetTimerDoor();
			if (timerDoor != null)
			{
				timerDoor.ResetColliderSize();
			}
			else
			{
				this.UpdateEndPointColliderSize();
			}
		}
	}
	/// <summary>
	/// Like EvTileHover, but it enlarges the timer door's collider because the finger is over the
	/// goal.
	/// </summary>
	public void EvGoalHover(EventContext context)
	{
		if (this.IsPauseDragLineState())
		{
			return;
		}
		this.HideGuideRequest();
		if (this.phase == GameDragLineState.eDragPhase.Drag)
		{
			this.currentDragLineIndex = GameState.GetInstance().GetCurrentSelectTileIndex();
			this.UpdateDrag(this.currentDragLineIndex);
			if (this.isPreparation)
			{
				this.ShowTimeCount();
				this.isPreparation = false;
				GameState.GetInstance().HideAllTreasureContents();
			}
			DoorView timerDoor = this.GetTimerDoor();
			if (timerDoor != null)
			{
				timerDoor.ChangeGoalColliderSize();
			}
		}
	}
	public void EvStartClick(EventContext context)
	{
		this.ShowCommonPlayerStatusWindowRequest();
	}
	/// <summary>
	/// Escape opens the status window only in Idle, only when no dialog window is shown and only
	/// after the one-frame lockout has ended.
	/// </summary>
	public void EvPressEscapeKey()
	{
		if (this._enableEscapeKey && this.phase == GameDragLineState.eDragPhase.Idle && !DialogController.GetInstance().dialogUI.IsShowWindow())
		{
			this.ShowCommonPlayerStatusWindowRequest();
		}
	}
	/// <summary>
	/// Ignored while paused or while the path is complete. A merchant opens the shop when the shop
	/// is enabled. An invisible ghost briefly plays In and then Out. Any other visible monster
	/// shows its name, a marker and an info dialog.
	/// </summary>
	public void EvMonsterTouch(EventContext context)
	{
		if (this.IsPauseDragLineState() || this.isEnableAttack)
		{
			return;
		}
		GameEnemyStatus touchMonsterStatus = GameState.GetInstance().touchMonsterStatus;
		if (touchMonsterStatus != null && touchMonsterStatus.isAppear)
		{
			MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(touchMonsterStatus.floorMonsterID);
			if (monsterView != null)
			{
				if (touchMonsterStatus.monsterID == "Monster_Merchant" && GameState.GetInstance().IsEnableShop())
				{
					GameState.GetInstance().CheckPurchaseContents(null);
				}
				else if (touchMonsterStatus.isInvisible && touchMonsterStatus.type == MonsterMasterData.eType.Ghost && !monsterView.IsActiveSSObject() && monsterView.HasAnimation(MonsterView.eAnim.In.ToString()) && monsterView.HasAnimation(MonsterView.eAnim.Out.ToString()))
				{
					monsterView.SetActiveSSObject(true);
					monsterView.PlayAnimation(MonsterView.eAnim.In, delegate
					{
						monsterView.PlayAnimation(MonsterView.eAnim.Out, delegate
						{
							monsterView.SetActiveSSObject(false);
						}, false, BaseSSCharacterView.eDirection.None, false, false, false);
					}, false, BaseSSCharacterView.eDirection.None, false, false, false);
				}
				else
				{
					Vector2 position = monsterView.GetPosition();
					string text = touchMonsterStatus.name;
					string text2 = touchMonsterStatus.description;
					// Levels above 1 append "Lv." and the level to the name before localization.
					// Example: level 3 gives name + "Lv.3".
					if (touchMonsterStatus.monsterLevel > 1)
					{
						text = text + "Lv." + touchMonsterStatus.monsterLevel.ToString();
					}
					bool flag = false;
					// A monster idling with mimicry text shows that text instead, and later skips
					// the bar offset, the attack animation and the stats window.
					if (monsterView.GetDefaultAnimation() == MonsterView.eAnim.Idle && !string.IsNullOrEmpty(touchMonsterStatus.mimicryName) && !string.IsNullOrEmpty(touchMonsterStatus.mimicryDescription))
					{
						text = touchMonsterStatus.mimicryName;
						text2 = touchMonsterStatus.mimicryDescription;
						flag = true;
					}
					if (!flag)
					{
						position.y += monsterView.GetAddBarHeight(touchMonsterStatus.monsterSize);
					}
					if (touchMonsterStatus.monsterSize != MonsterMasterData.eMonsterSize.Small)
					{
						position.y += 5f;
					}
					text = LocalizedStringManager.GetInstance().getLocalizedString(text, true);
					text2 = LocalizedStringManager.GetInstance().getLocalizedString(text2, true);
					if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(text2))
					{
						this._currentSelectedMonsterName = text;
						// On dark floors the info appears only for lamp-phase monsters or monsters
						// inside the lamp range.
						if (!GameState.GetInstance().isDarknessFloor || touchMonsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Lamp, true, null) || GameState.GetInstance().IsLampRange(touchMonsterStatus.floorMonsterID))
						{
							GameViewController.GetInstance().ShowSmallMessageWindow(text, text, position, null, 0f, true);
							GameViewController.GetInstance().GetGameUIView().AddMonsterAttention(monsterView.GetPosition());
							if (!touchMonsterStatus.isObstacle && !flag)
							{
								// The attack animation plays only when the monster is in its
								// battle idle and not in a StopAction phase.
								if (!touchMonsterStatus.HasPhaseType(PhaseChangeMasterData.eType.StopAction, true) && monsterView.GetDefaultAnimation() == touchMonsterStatus.battleIdleAnim)
								{
									monsterView.PlayAnimation(MonsterView.eAnim.Attack, null, true, BaseSSCharacterView.eDirection.Down, false, false, false);
									if (!string.IsNullOrEmpty(touchMonsterStatus.attackSEName))
									{
										float delay = touchMonsterStatus.AddVoicePitch();
										if (touchMonsterStatus.attackSECount <= 1)
										{
											DRAudioManager.GetInstance().PlaySE(touchMonsterStatus.attackSEName, 0f, null, delay);
										}
										else
										{
											// The int Range excludes its upper bound, so an
											// attackSECount of 3 picks a suffix of 1, 2 or 3.
											int num = UnityEngine.Random.Range(1, touchMonsterStatus.attackSECount + 1);
											DRAudioManager.GetInstance().PlaySE(touchMonsterStatus.attackSEName + num.ToString(), 0f, null, delay);
										}
									}
								}
								MonsterMasterData masterData = MonsterMasterManager.GetInstance().GetMasterData(touchMonsterStatus.monsterID);
								DialogController.GetInstance().ShowDungeonMonsterWindow(GameViewController.GetInstance().GetUiDialogPanel(), text2, "bottom", 0, delegate
								{
									DialogController.GetInstance().HideCommonWindow();
									DialogController.GetInstance().FadeOutSmallItemMessageWindow(text, 0f);
									GameViewController.GetInstance().GetGameUIView().RemoveMonsterAttention();
									this._currentSelectedMonsterName = string.Empty;
									DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
									this._enableEscapeKey = false;
									QUABERENActionDelay.Action(Time.deltaTime).Play(delegate
									{
										this._enableEscapeKey = true;
									});
								}, touchMonsterStatus.currentHP, touchMonsterStatus.GetCurrentMaxHP(), touchMonsterStatus.GetCurrentAtk(), touchMonsterStatus.GetCurrentDef(), touchMonsterStatus.GetCurrentSpeed(), masterData.GetIconType().ToString(), false, true);
							}
							else
							{
								// Obstacles and disguised monsters get a plain dialog with the
								// description instead of the stats window.
								string[] array = new string[]
								{
									text2
								};
								GameViewController.GetInstance().ShowDialogWindow(array, "bottom", delegate
								{
									DialogController.GetInstance().FadeOutSmallItemMessageWindow(text, 0f);
									GameViewController.GetInstance().GetGameUIView().RemoveMonsterAttention();
									this._currentSelectedMonsterName = string.Empty;
									DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
									this._enableEscapeKey = false;
									QUABERENActionDelay.Action(Time.deltaTime).Play(delegate
									{
										this._enableEscapeKey = true;
									});
								}, false, 0, true);
							}
							DialogController.GetInstance().dialogUI.SetPivotCenter();
							DialogController.GetInstance().dialogUI.SetMessageSpeed(0.1f);
						}
					}
					else
					{
						Debug.LogError("GameDragLineState EvMonsterTouch name or description is null. name:" + text + " description:" + text2);
					}
				}
			}
			else
			{
				Debug.LogError("GameDragLineState EvMonsterTouch MonsterView is null. touchMonsterID:" + touchMonsterStatus.floorMonsterID);
			}
		}
		else if (touchMonsterStatus == null)
		{
			Debug.LogError("GameDragLineState EvMonsterTouch status is null.");
		}
	}
	/// <summary>
	/// Shows the touched item's name, marker and description from GameState fields. On dark floors
	/// it is shown only inside the lamp range, and it is ignored while paused or while the path is
	/// complete.
	/// </summary>
	public void EvItemTouch(EventContext context)
	{
		if (this.IsPauseDragLineState() || this.isEnableAttack)
		{
			return;
		}
		string name = GameState.GetInstance().touchItemName;
		string sEName = GameState.GetInstance().touchItemSEName;
		string[] messageArray = new string[]
		{
			Utility.GetTextWithMonsterType(GameState.GetInstance().touchItemDescription, true)
		};
		Vector2 position = GameState.GetInstance().touchItemPosition;
		if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(GameState.GetInstance().touchItemDescription))
		{
			this._currentSelectedMonsterName = name;
			if (!GameState.GetInstance().isDarknessFloor || GameState.GetInstance().IsLampRange(position))
			{
				GameViewController.GetInstance().ShowSmallMessageWindow(name, name, position, null, 0f, true);
				GameViewController.GetInstance().ShowDialogWindow(messageArray, "bottom", delegate
				{
					DialogController.GetInstance().FadeOutSmallItemMessageWindow(name, 0f);
					GameViewController.GetInstance().GetGameUIView().RemoveMonsterAttention();
					this._currentSelectedMonsterName = string.Empty;
					DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
					this._enableEscapeKey = false;
					QUABERENActionDelay.Action(Time.deltaTime).Play(delegate
					{
						this._enableEscapeKey = true;
					});
				}, false, 0, true);
				DialogController.GetInstance().dialogUI.SetPivotCenter();
				DialogController.GetInstance().dialogUI.SetMessageSpeed(0.1f);
				GameViewController.GetInstance().GetGameUIView().AddMonsterAttention(position);
				if (!string.IsNullOrEmpty(sEName))
				{
					DRAudioManager.GetInstance().PlaySE(sEName, null);
				}
			}
		}
		else
		{
			Debug.LogError("GameDragLineState EvItemTouch name or description is null. name:" + name + " description:" + GameState.GetInstance().touchItemDescription);
		}
	}
	/// <summary>
	/// Asks for confirmation to leave, with a different text key for dungeon ids containing
	/// "Dungeon_Lock_". Confirming sets isGiveUpDungeon, which the next unpaused Update turns into
	/// GameFloorGiveUpState.
	/// </summary>
	public void OnPressExitButton()
	{
		if (DialogController.GetInstance().IsCommonSkillWindowOpen())
		{
			return;
		}
		GameViewController.GetInstance().GetGameUIView().AddOverlay(GameViewController.GetInstance().GetUiPopupPanel(), -1);
		string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
		string key = dungeonID.Contains("Dungeon_Lock_") ? "Game_DungeonText_TouchExit_002" : "Game_DungeonText_TouchExit_001";
		string text = LocalizedStringManager.GetInstance().getLocalizedString(key, true);
		DialogController.GetInstance().ShowCommonSelectWindow(GameViewController.GetInstance().GetUiPopupPanel(), text, "center", 0, true, delegate
		{
			GameViewController.GetInstance().GetGameUIView().RemoveOverlay();
			this.isGiveUpDungeon = true;
			DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
			DialogController.GetInstance().HideCommonWindow();
			if (DialogController.GetInstance().IsCommonPlayerStatusWindowOpen())
			{
				DialogController.GetInstance().HideCommonPlayerStatusWindow();
			}
		}, delegate
		{
			GameViewController.GetInstance().GetGameUIView().RemoveOverlay();
			DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
			DialogController.GetInstance().HideCommonWindow();
		}, true, true, false);
	}
	/// <summary>
	/// Moves the player to a clear tile and enters the floor-clear state. break leaves only the
	/// inner loop, so the first match in the last row that has one wins, and (0,0) is used when
	/// none is found.
	/// </summary>
	public void EvDebugFloorClear(EventContext context)
	{
		GamePlayer player = GameState.GetInstance().GetPlayer();
		TileInfo[,] currentMapData = GameState.GetInstance().GetCurrentMapData();
		int length = currentMapData.GetLength(0);
		int length2 = currentMapData.GetLength(1);
		int row = 0;
		int col = 0;
		for (int i = 0; i < length; i++)
		{
			for (int j = 0; j < length2; j++)
			{
				if (player.floorType == MapLoader.eFloorType.Special && !string.IsNullOrEmpty(player.specialFloorID))
				{
					if (currentMapData[i, j].type == TileInfo.eType.Special)
					{
						row = i;
						col = j;
						break;
					}
				}
				else if (currentMapData[i, j].type == TileInfo.eType.Goal || currentMapData[i, j].type == TileInfo.eType.SelectDoor)
				{
					row = i;
					col = j;
					break;
				}
			}
		}
		Vector2 position = GameViewController.GetInstance().GetMapView().GetTileRootPosition(row, col);
		GameViewController.GetInstance().GetPlayerView().MoveTo(position, null, false, null, null, null);
		player.status.SetCurrentIndex(row, col);
		this.ChangeState("GameFloorClearState");
	}
	/// <summary>
	/// Sets the floor to maxFloor first, so the floor clear that follows applies to the last floor.
	/// </summary>
	public void EvDebugDungeonClear(EventContext context)
	{
		GameState.GetInstance().GetPlayer().SetFloor(GameState.GetInstance().maxFloor);
		this.EvDebugFloorClear(context);
	}
	public GameDragLineState.eDragPhase GetCurrentPhase()
	{
		return this.phase;
	}
	/// <summary>
	/// Exposes the same pause rule that gates Update and the touch handlers.
	/// </summary>
	public bool IsPauseDragLineStateByLockDungeon()
	{
		return this.IsPauseDragLineState();
	}
	public string GetCurrentSelectedMonsterName()
	{
		return this._currentSelectedMonsterName;
	}
	public bool IsUseTutorialPakoByLockDungeon()
	{
		return this.isUseTutorialPako;
	}
	public bool IsShowPakoWindowByLockDungeon()
	{
		return GameSkillFunctions.GetInstance().isShowPakoWindow;
	}
}
