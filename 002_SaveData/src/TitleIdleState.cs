/*
 * Idle title-screen state. On entry it processes pending store transactions and refreshes the
 * played-BGM list. It also shows the menu buttons if they were shown before or the parent asked
 * for them. Each button handler plays the same confirm sound and switches to its own named state,
 * and exit hides every button and clears its callback. Update counts up the parent's next-button
 * delay and moves the tap cursor when a touch begins. It also watches, in the JP region only, for
 * a two-finger hold near the top of the screen that opens region selection. The public Ev methods
 * are event entry points that lead to other title states.
 */
using System;
using UnityEngine;

public class TitleIdleState : StateMachine
{
	private const float CHANGE_REGION_STATE_REQUEST_TOUCH_COUNT = 20f;

	/// <summary>
	/// Set once the buttons have been shown and never cleared in this class, so later entries show
	/// them again. It also gates the region gesture.
	/// </summary>
	private bool isShowSpellButton;

	/// <summary>
	/// Counts, in seconds, how long the two-finger hold has lasted. It resets on entry and whenever
	/// the hold breaks.
	/// </summary>
	private float changeRegionStateRequestTimer;

	protected override void EvStateEnter()
	{
		InAppPurchasePlugin.ProcessTransactions();
		TitleState titleState = GetParentStateMachine() as TitleState;
		changeRegionStateRequestTimer = 0f;
		// isButtonRequested lets the parent force the buttons on the first entry, before
		// isShowSpellButton is set.
		if (isShowSpellButton || titleState.isButtonRequested)
		{
			ShowShopAndNewsButtonRequest();
		}
		JalnotorMusicManager.GetInstance().UpdatePlayedBGMListFromReserve();
	}

	protected override void EvStateExit()
	{
		// Every button is hidden and its callback cleared, so presses no longer reach this state's
		// handlers after it exits.
		RoomViewController.GetInstance().SetActiveShopButton(false);
		RoomViewController.GetInstance().onPressShopButtonCallback = null;
		RoomViewController.GetInstance().SetActiveSpellButton(false);
		RoomViewController.GetInstance().onPressSpellButtonCallback = null;
		RoomViewController.GetInstance().SetActiveNewsButton(false);
		RoomViewController.GetInstance().onPressNewsButtonCallback = null;
		RoomViewController.GetInstance().SetActiveOptionButton(false);
		RoomViewController.GetInstance().onPressOptionButtonCallback = null;
		RoomViewController.GetInstance().SetActiveMovingButton(false);
		RoomViewController.GetInstance().onPressMovingButtonCallback = null;
		RoomViewController.GetInstance().SetActiveInviteButton(false);
		RoomViewController.GetInstance().onPressInviteButtonCallback = null;
		RoomViewController.GetInstance().SetActiveInputInviteSpellButton(false);
		RoomViewController.GetInstance().onPressInputInviteSpellButtonCallback = null;
	}

	private void Update()
	{
		TitleState titleState = GetParentStateMachine() as TitleState;
		// The counter lives on the parent so that closing states can reset it.
		// EvChangeRoomEventRequest ignores requests until it reaches the limit. For example, after
		// a close sets the limit to 0.1 and the counter to 0, taps are ignored for about 0.1 s.
		if (titleState.currentDelayActiveNextButtonTime < titleState.delayActiveNextButtonTime)
		{
			titleState.currentDelayActiveNextButtonTime += Time.deltaTime;
		}
		// Only the start of the first touch moves the cursor, and the position is taken from
		// Input.mousePosition.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			Vector3 position = Input.mousePosition;
			Vector3 cursorPosition = GameUIUtility.ScreenToUIPoint(position, RoomViewController.GetInstance().uiRoot, RoomViewController.GetInstance().lookTarget[0]);
			RoomViewController.GetInstance().tapCursor.SetPosition(cursorPosition.x, cursorPosition.y);
		}
		ChangeRegionStateRequest();
	}

	private void ShowShopAndNewsButtonRequest()
	{
		isShowSpellButton = true;
		RoomViewController.GetInstance().SetActiveShopButton(true);
		RoomViewController.GetInstance().onPressShopButtonCallback = OnPressShopButton;
		ShowSpellButtonRequest();
		RoomViewController.GetInstance().SetActiveNewsButton(true);
		RoomViewController.GetInstance().onPressNewsButtonCallback = OnPressNewsButton;
		RoomViewController.GetInstance().SetActiveOptionButton(true);
		RoomViewController.GetInstance().onPressOptionButtonCallback = OnPressOptionButton;
		RoomViewController.GetInstance().SetActiveMovingButton(true);
		RoomViewController.GetInstance().onPressMovingButtonCallback = OnPressMovingButton;
		// When invite spells are enabled, exactly one of the invite button or the invite-spell
		// input button is shown, chosen by IsEnableInviteButton.
		bool num = DRMasterManager.GetInstance().IsEnabledInviteSpell();
		if (num)
		{
			bool flag = RoomViewController.GetInstance().IsEnableInviteButton();
			if (flag)
			{
				RoomViewController.GetInstance().SetActiveInviteButton(true);
				RoomViewController.GetInstance().onPressInviteButtonCallback = OnPressInviteButton;
			}
			else
			{
				RoomViewController.GetInstance().SetActiveInputInviteSpellButton(true);
				RoomViewController.GetInstance().onPressInputInviteSpellButtonCallback = OnPressInputInviteSpellButton;
			}
		}
	}

	private void ShowSpellButtonRequest()
	{
		// If the parsed spell string is empty, the spell button is left in whatever state it
		// already has.
		if (!string.IsNullOrEmpty(App.GetInstance().parsedLockDungeonSpellFrom))
		{
			RoomViewController.GetInstance().SetActiveSpellButton(true);
			RoomViewController.GetInstance().SetSpellButtonPositionY(0f);
			RoomViewController.GetInstance().onPressSpellButtonCallback = OnPressSpellButton;
		}
	}

	private void ChangeRegionStateRequest()
	{
		// The gesture check stops for good once flag RoomEvent_101 reads "true", in any letter
		// case.
		string val = SaveDataManager.GetInstance().Flag.getVal("RoomEvent_101");
		if (string.IsNullOrEmpty(val) || !val.Equals("true", StringComparison.OrdinalIgnoreCase))
		{
			if (!isShowSpellButton || !(RegionInfo.Region == "JP"))
			{
				return;
			}
			bool flag = false;
			float num = 20f;
			if (Input.touchCount >= 2)
			{
				Touch touch = Input.GetTouch(0);
				Vector2 position = touch.position;
				// Both of the first two touches must sit in the top quarter, with y measured from
				// the bottom. On a 1920-pixel-tall screen that means y at least 1440.
				if (position.y >= (float)Screen.height * 0.75f && Input.GetTouch(1).position.y >= (float)Screen.height * 0.75f)
				{
					flag = true;
				}
			}
			if (flag)
			{
				changeRegionStateRequestTimer += Time.deltaTime;
			}
			else
			{
				// Any frame without the full hold restarts the count, so the 20 s must be
				// continuous, about 1200 frames at 60 fps.
				changeRegionStateRequestTimer = 0f;
			}
			if (changeRegionStateRequestTimer >= num)
			{
				ChangeState("TitleSelectRegionState");
			}
		}
	}

	private void OnPressShopButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		ChangeState("TitleShopState");
	}

	private void OnPressSpellButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		ChangeState("TitleInputSpellState");
	}

	private void OnPressNewsButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		ChangeState("TitleNewsState");
	}

	private void OnPressOptionButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		ChangeState("TitleOptionState");
	}

	private void OnPressMovingButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		ChangeState("TitleSupportMovingState");
	}

	private void OnPressInviteButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		ChangeState("TitleInviteState");
	}

	private void OnPressInputInviteSpellButton()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		ChangeState("TitleInputInviteSpellState");
	}

	public void EvShowShopAndNewsButtonRequest()
	{
		ShowShopAndNewsButtonRequest();
	}

	/// <summary>
	/// Moves the cursor to the touch point, or to the UI origin when there is no touch. It then
	/// leaves through TitleDelayNetxState, which opens spell input after 0.15 s.
	/// </summary>
	public void EvShowSpellFormRequest()
	{
		Vector3 zero = Vector3.zero;
		if (Input.touchCount > 0)
		{
			Vector3 position = Input.mousePosition;
			zero = GameUIUtility.ScreenToUIPoint(position, RoomViewController.GetInstance().uiRoot, RoomViewController.GetInstance().lookTarget[0]);
		}
		RoomViewController.GetInstance().tapCursor.SetPosition(zero.x, zero.y);
		TitleState titleState = GetParentStateMachine() as TitleState;
		titleState.delayChangeStateName = "TitleInputSpellState";
		titleState.delayChangeStateTime = 0.15f;
		ChangeState("TitleDelayNetxState");
	}

	/// <summary>
	/// On resume only the spell button is rechecked; the other buttons keep their state.
	/// </summary>
	public void EvOnApplicationResume(EventContext context)
	{
		ShowSpellButtonRequest();
	}

	public void EvChangeRoomEventRequest()
	{
		TitleState titleState = GetParentStateMachine() as TitleState;
		// The request is dropped with a warning while the next-button delay is still running.
		if (titleState.currentDelayActiveNextButtonTime < titleState.delayActiveNextButtonTime)
		{
			Debug.LogWarning("TitleIdleState EvChangeRoomEventRequest cancel currentDelayActiveNextButtonTime:" + titleState.currentDelayActiveNextButtonTime);
			return;
		}
		Vector3 zero = Vector3.zero;
		if (Input.touchCount > 0)
		{
			Vector3 position = Input.mousePosition;
			zero = GameUIUtility.ScreenToUIPoint(position, RoomViewController.GetInstance().uiRoot, RoomViewController.GetInstance().lookTarget[0]);
		}
		RoomViewController.GetInstance().tapCursor.SetPosition(zero.x, zero.y);
		ChangeState("TitleNextState");
	}

	public void EvShowDebugMenuRequest()
	{
		ChangeState("TitleDebugMenuState");
	}

	/// <summary>
	/// Escape plays the confirm sound and goes to the quit state.
	/// </summary>
	public void EvPressEscapeKey()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		ChangeState("TitleQuitState");
	}
}
