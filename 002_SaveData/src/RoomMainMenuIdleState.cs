/*
 * Idle state of the room main menu. On entry it wires the menu window's button and collectable
 * item callbacks; on exit it clears them and closes any open item detail. A first touch that hits
 * the object named BlockCollision, or the escape key, leaves through the parent main menu state. A
 * menu button press is routed by the button id stored in RoomState to a sub-state, a playable
 * event, or straight into the tutorial dungeon.
 */
using UnityEngine;

public class RoomMainMenuIdleState : StateMachine
{
	/// <summary>
	/// Maximum raycast length, in world units, for the tap test in Update.
	/// </summary>
	private const int RAY_DISTANCE = 10;

	protected override void EvStateEnter()
	{
		RoomViewController.GetInstance().GetMainMenuWindowView().SetOnPressButtonCallback(RoomState.GetInstance().OnPressMainMenuButton);
		RoomViewController.GetInstance().GetMainMenuWindowView().SetPressCollectableItemViewCallback(OnPressCollectableItemView);
	}

	protected override void EvStateExit()
	{
		// Clearing is skipped when the menu window view no longer exists.
		if (RoomViewController.GetInstance().GetMainMenuWindowView() != null)
		{
			RoomViewController.GetInstance().GetMainMenuWindowView().SetOnPressButtonCallback(null);
			RoomViewController.GetInstance().GetMainMenuWindowView().SetPressCollectableItemViewCallback(null);
		}
		if (RoomViewController.GetInstance().IsItemDetailOpen())
		{
			RoomViewController.GetInstance().RemoveItemDetailWindow();
		}
	}

	/// <summary>
	/// Unity calls this every frame. Taps are ignored while a system warning window is shown.
	/// </summary>
	private void Update()
	{
		if (SystemUIController.GetInstance() != null && SystemUIController.GetInstance().IsShowWarningWindow())
		{
			return;
		}
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			RaycastHit hitInfo = default(RaycastHit);
			// The ray runs from the first look target camera through Input.mousePosition, not
			// through the touch's own position. Only the first collider hit is checked by name.
			if (Physics.Raycast(RoomViewController.GetInstance().lookTarget[0].ScreenPointToRay(Input.mousePosition), out hitInfo, RAY_DISTANCE))
			{
				GameObject gameObject = hitInfo.collider.gameObject;
				Debug.Log("RoomMainMenuIdleState HideMainMenu selectedGameObject.name:" + gameObject.name);
				if (gameObject.name == "BlockCollision")
				{
					ReturnParentPreviousState();
				}
			}
		}
	}

	private void ReturnParentPreviousState()
	{
		RoomMainMenuState roomMainMenuState = GetParentStateMachine() as RoomMainMenuState;
		roomMainMenuState.ReturnPreviousState();
	}

	/// <summary>
	/// Dispatches on the pressed button id in RoomState. An id with no case changes no state but
	/// still goes through the bookkeeping and sound below.
	/// </summary>
	public void EvOnPressMainMenuButton(EventContext context)
	{
		switch (RoomState.GetInstance().onPressMainManuButtonID)
		{
		case "PLAY":
		{
			int isTutorialCleared = SaveDataManager.GetInstance().PlayerParams.isTutorialCleared;
			// Until the tutorial is cleared, PLAY skips the dungeon list entirely. It charges AP
			// for the tutorial dungeon, resolves its level id and any replacement floor event,
			// records the incomplete dungeon and the selection, loads that level at floor 0, and
			// switches the room to the game state.
			if (isTutorialCleared == 0)
			{
				string tutorialDundeonID = SaveDataManager.GetInstance().PlayerParams.getTutorialDundeonID();
				KpiGroupInfoManager.I.TrackEventCurrentGroup("tutorial", tutorialDundeonID + "_S");
				PlayerParamsManager.GetInstance().updateApByDungeon(tutorialDundeonID);
				RoomViewController.GetInstance().statusView.updateApView();
				string dungeon_level_id;
				string floor;
				// dungeon_level_id is an out value, so it is always assigned and used below
				// whether or not the replace call returns true.
				if (DRMasterManager.GetInstance().ReplaceDungeonId(tutorialDundeonID, out dungeon_level_id, out floor))
				{
					DRMasterManager.GetInstance().CheckThenCallInitialEventForReplaceDungeon(floor);
				}
				PlayerParamsManager.GetInstance().UpdateIncompleteDungeonID(tutorialDundeonID, dungeon_level_id);
				PlayerParamsManager.GetInstance().updatePrevExpAndLevel();
				MelteRen.GetInstance().ChangeLevel(dungeon_level_id);
				MelteRen.GetInstance().ChangeFloor(tutorialDundeonID, 0);
				PlayerParamsManager.GetInstance().updateDungeonSelected(tutorialDundeonID, dungeon_level_id, 0L);
				EventSequenceFunctions.GetInstance().isGamePlayable = false;
				DebugUtility.updateForcePlayableHistory(isPlayable: false);
				RoomState.GetInstance().ChangeGameState();
			}
			else
			{
				ChangeState("RoomMainMenuDungeonListState");
			}
			break;
		}
		case "EQUIP":
			ChangeState("RoomMainMenuInventoryState");
			break;
		case "ENHANCE":
			ChangeState("RoomMainMenuEnhanceState");
			break;
		case "LOCKDUNGEON":
			ChangeState("RoomMainMenuLockDungeonState");
			break;
		case "SELL":
			ChangeState("RoomMainMenuSellState");
			break;
		case "ITEMSHOP":
			ChangeState("RoomMainMenuBuyState");
			break;
		case "RANKING":
			ChangeState("RoomMainMenuRankingState");
			break;
		case "KINGDEVILEVT":
		{
			RoomMainMenuState roomMainMenuState = GetParentStateMachine() as RoomMainMenuState;
			roomMainMenuState.ChangePlayableEventState("RoomEvent.RoomEventSub_002_INIT");
			break;
		}
		case "KINGDEVIL":
			ChangeState("RoomMainMenuYamanoteDungeonListState");
			break;
		case "EVENTDUNGEON":
			ChangeState("RoomMainMenuSpecialDungeonListState");
			break;
		case "HARAHERI":
			ChangeState("RoomMainMenuHaraheriAdventurerListState");
			break;
		}
		// Every id except NONE is stored as menu selected, including ids that matched no case.
		if (RoomState.GetInstance().onPressMainManuButtonID != "NONE")
		{
			PlayerParamsManager.GetInstance().updateMenuSelected(RoomState.GetInstance().onPressMainManuButtonID);
		}
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		// The tap cursor moves to the pressed button only for PLAY after the tutorial, KINGDEVIL,
		// EVENTDUNGEON and HARAHERI. Because && binds tighter than ||, the tutorial check applies
		// only to PLAY.
		if (RoomState.GetInstance().onPressMainManuButtonID == "PLAY" && SaveDataManager.GetInstance().PlayerParams.isTutorialCleared != 0 || RoomState.GetInstance().onPressMainManuButtonID == "KINGDEVIL" || RoomState.GetInstance().onPressMainManuButtonID == "EVENTDUNGEON" || RoomState.GetInstance().onPressMainManuButtonID == "HARAHERI")
		{
			Vector3 mainManuButtonPosition = RoomState.GetInstance().onPressMainManuButtonPosition;
			RoomViewController.GetInstance().tapCursor.SetPosition(mainManuButtonPosition.x, mainManuButtonPosition.y);
		}
	}

	private void OnPressCollectableItemView(string itemID)
	{
		if (!RoomViewController.GetInstance().IsItemDetailOpen())
		{
			// A second detail window is not opened while one is already shown.
			RoomViewController.GetInstance().AddItemDetailWindow(itemID, string.Empty, InventoryItemViewBtns.eItemType.Item, 0, null, null);
		}
	}

	public void EvPressEscapeKey()
	{
		ReturnParentPreviousState();
	}
}
