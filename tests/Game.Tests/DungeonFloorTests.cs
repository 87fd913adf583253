using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonFloorTests
	{
		// The tutorial's second dungeon (Dungeon_103), the first being cleared: PLAY starts it on its first floor, with
		// the start door at 4/2, the special door at 4/0, the skip door (to floor 3) at 4/4, a warp trap at 3/2 and the
		// goal at 0/2.
		internal static TestGame BootToTheSecondTutorialDungeon()
		{
			return DungeonRunTests.BootToRun(player => player.removeTutorialDungeon());
		}

		// Clears the tutorial's second dungeon by its special door, whose floor set's only floor is the last: the big
		// reward's chain (its key fragments' step too) ends the tutorial in the room's idle state, with no exception.
		internal static void ClearTheSecondTutorialDungeon(TestGame game)
		{
			int logged = game.log.Length;
			List<string> states = DungeonFightTests.Charge(game, new string[] { "4/1" }, "4/2", "4/0");
			Assert.True(UntilFloor(game, states, MapLoader.eFloorType.Special, 1));
			DungeonFightTests.Charge(game, new string[] { "4/1", "4/2", "4/3", "4/4", "3/4", "2/4", "1/4" });
			DungeonFightTests.RunUntil(game, states, () => false, 3000);
			Assert.True(game.FramesUntil(() => RoomSub() != null && RoomSub().StartsWith("RoomReward"), 600));
			Assert.Equal("bigreward", RoomState.GetInstance().rewardType);
			DungeonClearTests.TapRewardsToIdle(game);
			Assert.Equal("RoomIdleState", RoomSub());
			Assert.DoesNotContain("Exception", game.log.Substring(logged));
		}

		// Until the run takes the drag on the floor of the given kind and number.
		static bool UntilFloor(TestGame game, List<string> states, MapLoader.eFloorType type, int floor)
		{
			GameState gameState = GameState.GetInstance();
			return DungeonFightTests.RunUntil(game, states, () => gameState.GetPlayer().floorType == type && gameState.GetPlayer().GetCurrentFloor() == floor && gameState.GetActiveState().name == "GameDragLineState", 1500);
		}

		// The room's active sub-state.
		static string RoomSub()
		{
			return RoomState.GetInstance() == null || RoomState.GetInstance().GetCurrentSubState() == null ? null : TestGame.SubState(RoomState.GetInstance());
		}

		// Perfect clear: on Dungeon_103's second floor (reached by the game's own debug clear of the first) a line over
		// every tile fights the slime on it; with no tile left and no monster the goal brings the perfect clear: its
		// bonus, the dungeon's perfect reward (an equipment), and the next floor.
		[Fact]
		public void ALineOverEveryTileBeatingTheMonsterClearsTheFloorPerfectly()
		{
			using (TestGame game = BootToTheSecondTutorialDungeon()) {
				GameState gameState = GameState.GetInstance();
				game.Frames(30);
				game.Command("send GameState DebugFloorClear");
				Assert.True(UntilFloor(game, new List<string>(), MapLoader.eFloorType.Normal, 2));
				List<string> states = DungeonFightTests.Charge(game, new string[] { "3/0", "2/0", "1/0", "0/0", "0/1", "1/1", "2/1", "3/1", "4/1", "4/2", "3/2", "2/2", "1/2", "0/2", "0/3", "1/3", "2/3", "3/3", "4/3", "4/4", "3/4", "2/4", "1/4" });
				Assert.True(DungeonFightTests.RunUntil(game, states, () => states.Contains("GameFloorPerfectClearState"), 3000));
				Assert.Contains("GameChargePlayerBattlePlayerAttackState", states);
				Assert.True(game.FramesUntil(() => gameState.GetPlayer().perfectBonusCount == 1, 30));
				for (int i = 0; i < 120 && gameState.GetPlayer().GetCurrentFloor() == 2; i++) {
					if (DialogController.GetInstance().dialogUI.didPressMessageWindowDelegate != null) {
						game.Command("send SystemWIndow01_Dungeon(Clone) OnTapArea");
					}
					game.Frames(10);
				}
				Assert.Contains("Weapon_MaterialKin-Bronze", gameState.GetPlayer().GetAcquisitionTreasureEquipmentList());
				// The reward chest shows without an exception.
				Assert.DoesNotContain("at MapItemView.", game.log);
				Assert.True(UntilFloor(game, states, MapLoader.eFloorType.Normal, 3));
			}
		}

		// The special door, in the tutorial's second dungeon as play reaches it (the first cleared over both floors'
		// potions): the line over the first floor's potion (2/2) ends on it; the floor clears into the first floor of the
		// door's special floor set (Special_103), whose line takes its potion (3/0) to the end of the run. The dungeon run
		// again from the list, its two potions fill the bag (five) and the sixth, on the special floor, shows the full
		// bag's message: tapped, the bag's choice waits on a touch; the new potion touched offers its use where it lies
		// (its break rate): Yes uses it and leaves it, the bag keeps its five, and the run goes on.
		[Fact]
		public void TheSpecialDoorLeadsToItsSpecialFloor()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				DungeonClearTests.ClearTheTutorialDungeon(game);
				DungeonRunTests.Play(game);
				List<string> states = OverThePotionToTheSpecialFloor(game);
				Assert.Contains("GameFloorClearSpecialState", states);
				Assert.Equal("Special_103", GameState.GetInstance().GetPlayer().specialFloorID);
				Assert.Contains("Map_103_2", GameState.GetInstance().GetPlayer().GetReadFloorIDs());
				DungeonFightTests.Charge(game, SpecialFloorLine);
				DungeonFightTests.RunUntil(game, states, () => false, 3000);
				Assert.True(game.FramesUntil(() => RoomSub() != null && RoomSub().StartsWith("RoomReward"), 600));
				DungeonClearTests.TapRewardsToIdle(game);

				game.Frames(330);
				RoomJobTests.OpenMainMenu(game);
				RoomHaraheriTests.StartFromDetail(game, "PLAY", "RoomMainMenuDungeonListState");
				Assert.True(game.FramesUntil(RoomJobTests.InGame, 600));
				states = OverThePotionToTheSpecialFloor(game);
				GameState gameState = GameState.GetInstance();
				List<string> bag = gameState.GetPlayer().GetInventoryItemInfoList().ConvertAll(item => item.actualItemID);
				Assert.Equal(GamePlayer.MAX_INVENTORY_ITEM_COUNT, bag.Count);
				DungeonFightTests.Charge(game, SpecialFloorLine);
				Assert.True(DungeonFightTests.RunUntil(game, states, () => gameState.IsSelectThrowAwayItem() && DialogController.GetInstance().dialogUI.didPressMessageWindowDelegate != null, 1500));
				Assert.True(game.PressUntil("send SystemWIndow01_Dungeon(Clone) OnTapArea", () => gameState.IsShowItemInventoryMaxDialog()));
				game.Command("send GameUIBase(Clone)/ItemWindow_Content(Clone)/buttonMessage OnClick");
				Assert.True(game.PressUntil("send SystemWIndow01_Dungeon(Clone) OnSelectYes", () => gameState.requestInventoryItemList.Count > 0));
				Assert.True(game.FramesUntil(() => !gameState.IsShowItemInventoryMaxDialog() && !gameState.IsSelectThrowAwayItem(), 900));
				Assert.Equal(bag, gameState.GetPlayer().GetInventoryItemInfoList().ConvertAll(item => item.actualItemID));
				Assert.True(DungeonFightTests.RunUntil(game, states, () => states.Contains("GameFloorClearState"), 1500));
			}
		}

		// The special floor's line from its start door (4/0) over its potion (3/0) and its bottom row to the goal.
		static readonly string[] SpecialFloorLine = { "3/0", "3/1", "4/1", "4/2", "4/3", "4/4", "3/4", "2/4", "1/4" };

		// Dungeon_103's first floor: the line over its potion (2/2) and the spike trap to the special door, into the
		// special floor's drag.
		static List<string> OverThePotionToTheSpecialFloor(TestGame game)
		{
			List<string> states = new List<string>();
			Assert.True(DungeonFightTests.RunUntil(game, states, () => GameState.GetInstance().GetActiveState().name == "GameDragLineState", 900));
			DungeonFightTests.Charge(game, new string[] { "4/3", "3/3", "2/3", "2/2", "2/1", "2/0", "3/0" }, "4/2", "4/0");
			Assert.True(UntilFloor(game, states, MapLoader.eFloorType.Special, 1));
			return states;
		}

		// A skip door: the line ends on it; its number is the floor it leads to (the third, the boss's), which loads
		// as a normal floor. There the line ends on the escape door: the run leaves with the middle reward as an escape.
		[Fact]
		public void TheSkipDoorLeadsToTheBossFloorWhoseEscapeDoorLeavesTheRun()
		{
			using (TestGame game = BootToTheSecondTutorialDungeon()) {
				List<string> states = DungeonFightTests.Charge(game, new string[] { "4/3" }, "4/2", "4/4");
				Assert.True(UntilFloor(game, states, MapLoader.eFloorType.Normal, 3));
				Assert.Contains("GameFloorSkipState", states);
				DungeonFightTests.Charge(game, new string[] { "4/3" }, "4/2", "4/4");
				Assert.True(game.FramesUntil(() => GameState.GetInstance() == null || TestGame.SubState(GameState.GetInstance()) == "GameFloorEscapeState", 900));
				Assert.True(game.FramesUntil(() => RoomSub() != null && RoomSub().StartsWith("RoomReward"), 600));
				Assert.Equal("middlereward", RoomState.GetInstance().rewardType);
				Assert.True(RoomState.GetInstance().isEscapeDungeon);
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomIdleState", 1200));
			}
		}

		// An item in the run: the potion picked up on the first floor shows its name (a coin shows none) and goes into
		// the inventory; on the next floor it is tapped while the drag waits and its window's Yes uses it through its skill in Lua: the player's HP rises by
		// the potion's hp and, used up, it leaves the bag.
		[Fact]
		public void APotionPickedUpAndUsedFromTheInventoryHealsThePlayer()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				GameState gameState = GameState.GetInstance();
				List<string> states = DungeonFightTests.Charge(game, new string[] { "4/1", "3/1", "3/2", "2/2", "2/3", "2/4", "1/4" });
				Assert.True(DungeonFightTests.RunUntil(game, states, () => gameState.GetPlayer().status.GetCurrentIndex() == new Vector2(2, 2) && GameObject.Find("SmallMessageWindow(Clone)") != null
					&& GameObject.Find("SmallMessageWindow(Clone)").GetComponentInChildren<UILabel>().text == "Potion", 900));
				Assert.True(UntilFloor(game, states, MapLoader.eFloorType.Normal, 2));
				Assert.Equal("PotionP", Assert.Single(gameState.GetPlayer().GetInventoryItemInfoList()).itemID);
				gameState.GetPlayer().status.currentHP = 1;
				game.Frames(30);
				// The floor's first-time guide takes its tap first.
				Assert.True(game.PressUntil("send Guide(Clone)/_guideButtonMessage OnClick", () => !gameState.IsShowGuide()));
				game.Command("send ItemWindow_Content(Clone)/buttonMessage OnClick");
				Assert.True(game.PressUntil("send SystemWIndow01_Dungeon(Clone) OnSelectYes", () => gameState.requestInventoryItemList.Count > 0));
				Assert.True(game.FramesUntil(() => gameState.GetPlayer().status.currentHP == 11, 900));
				Assert.True(game.FramesUntil(() => !GameSkillFunctions.GetInstance().IsActiveSkill() && gameState.requestInventoryItemList.Count == 0, 300));
				// The potion breaks by its master's break rate and leaves the bag.
				Assert.Empty(gameState.GetPlayer().GetInventoryItemInfoList());
				Assert.Contains("CallLuaSkillFunction skillID:Skill_ItemPotionP", game.log);
				Assert.Equal("GameDragLineState", TestGame.SubState(gameState));
			}
		}
		// Death at 1 HP on the line over both slimes, up to the continue's first question.
		static List<string> DieToTheContinue(TestGame game)
		{
			GameState.GetInstance().GetPlayer().status.currentHP = 1;
			List<string> states = DungeonFightTests.Charge(game, DungeonFightTests.LineOverBothSlimes);
			Assert.True(DungeonFightTests.RunUntil(game, states, () => states.Contains("GameContinueCheckResurrectionState"), 1500));
			return states;
		}

		// Taps the continue's messages and answers its questions by the active state until the condition holds.
		internal static bool AnswerUntil(TestGame game, List<string> states, Func<string, string> answer, Func<bool> done)
		{
			for (int i = 0; i < 90 && !done(); i++) {
				string state = GameState.GetInstance().GetActiveState().name;
				if (states[states.Count - 1] != state) {
					states.Add(state);
				}
				// The shop's alerts come in the room's window, the run's messages in the dungeon's.
				string window = GameObject.Find("SystemWIndow01_Dungeon(Clone)") != null ? "SystemWIndow01_Dungeon(Clone)" : "SystemWindow01(Clone)";
				string command = DialogController.GetInstance().dialogUI.didPressMessageWindowDelegate != null ? "send " + window + " OnTapArea" : answer(state);
				if (command != null) {
					game.Command(command);
				}
				game.Frames(20);
			}
			return done();
		}

		// Continue with a rice ball: the new player's rice ball is offered at death, Yes eats it (one fewer, its
		// spend tracked), the player comes back with full HP and the charge goes on.
		[Fact]
		public void DeathWithARiceBallContinuesByEatingIt()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				GameState gameState = GameState.GetInstance();
				int riceBalls = PlayerParamsManager.GetInstance().getRiceBall();
				Assert.True(riceBalls > 0);
				List<string> states = DieToTheContinue(game);
				Assert.True(AnswerUntil(game, states, state => state == "GameContinueCheckResurrectionState" ? "send SystemWIndow01_Dungeon(Clone) OnSelectYes" : null,
					() => !GameState.GetInstance().GetActiveState().name.StartsWith("GameContinue")));
				Assert.Contains("GameContinueEatRiceBallState", states);
				Assert.Contains("GameContinueResurrectionState", states);
				Assert.Equal(riceBalls - 1, PlayerParamsManager.GetInstance().getRiceBall());
				Assert.Contains("TrackSpend( onigiri, continue, 1 )", game.log);
				Assert.False(gameState.GetPlayer().status.IsDead());
			}
		}

		// With no rice ball the continue offers the shop: the purchase ends unpaid (the billing stand-in cancels),
		// the shop closes back to the offer, No and giving up end the run with the small reward.
		[Fact]
		public void DeathWithoutARiceBallOffersTheShopWhosePurchaseEndsUnpaid()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				PlayerParamsManager.GetInstance().updateRiceBall(-PlayerParamsManager.GetInstance().getRiceBall(), false, SaveData.UserItem.eLogType.L.ToString(), SaveData.UserItem.eLogFrom.Con.ToString());
				Assert.Equal(0, PlayerParamsManager.GetInstance().getRiceBall());
				List<string> states = DieToTheContinue(game);
				Assert.True(AnswerUntil(game, states, state => state == "GameContinueCheckRiceBallState" ? "send SystemWIndow01_Dungeon(Clone) OnSelectYes" : null,
					() => GameState.GetInstance().GetActiveState().name == "GameContinueShopIdleState"));
				game.Frames(30);
				Assert.True(game.PressUntil("send 000 OnBuy", () => GameState.GetInstance().GetActiveState().name == "GameContinueShopPurchaseState"));
				Assert.True(game.FramesUntil(() => game.log.Contains("purchase app.onigiri15ex: cancelled"), 300));
				Assert.True(AnswerUntil(game, states, state => null, () => GameState.GetInstance().GetActiveState().name == "GameContinueShopIdleState"));
				game.Command("send Shop(Clone) OnClose");
				Assert.True(AnswerUntil(game, states, state => state == "GameContinueReCheckResurrectionState" ? "send SystemWIndow01_Dungeon(Clone) OnSelectYes" : "send SystemWIndow01_Dungeon(Clone) OnSelectNo",
					() => GameState.GetInstance() == null || GameState.GetInstance().GetActiveState().name == "GameGameOverState"));
				Assert.Contains("GameContinueCheckRiceBallState", states);
				Assert.Equal(0, PlayerParamsManager.GetInstance().getRiceBall());
				Assert.True(game.FramesUntil(() => RoomSub() != null && RoomSub().StartsWith("RoomReward"), 900));
				Assert.Equal("smallreward", RoomState.GetInstance().rewardType);
			}
		}
		// Warp: the line steps on the warp trap; its skill (Lua) asks the warp, the charge stops at it and the goal's
		// check takes the run to the warp floor: the common master's warp map loads as a warp floor, the floor number kept.
		[Fact]
		public void TheWarpTrapOnTheLineLoadsTheWarpFloor()
		{
			using (TestGame game = BootToTheSecondTutorialDungeon()) {
				List<string> states = DungeonFightTests.Charge(game, new string[] { "3/2", "2/2", "1/2" }, "4/2", "0/2");
				Assert.True(UntilFloor(game, states, MapLoader.eFloorType.Warp, 1));
				Assert.Contains("CallLuaSkillFunction skillID:Skill_TrapWarp", game.log);
				Assert.Contains("GameFloorWarpState", states);
				Assert.Contains("Map_101_2", GameState.GetInstance().GetPlayer().GetReadFloorIDs());
			}
		}
	}
}
