using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonFloorTests : IDisposable
	{
		// The master data are assets the process keeps from boot to boot: what a test changes is put back after it.
		readonly List<Action> m_restore = new List<Action>();

		public void Dispose()
		{
			foreach (Action restore in m_restore) {
				restore();
			}
		}

		// The tutorial's second floor is the given map of the server's bundle; the first floor is passed by the
		// game's own debug clear, then the second floor loads and takes the drag.
		TestGame BootToSecondFloor(string mapID)
		{
			TestGame game = DungeonRunTests.BootToRun();
			string[] maps = DungeonsMasterManager.GetInstance().GetMasterData("Dungeon_101").floorInfoList[0].floorMapIDs;
			string before = maps[1];
			m_restore.Add(() => maps[1] = before);
			maps[1] = mapID;
			game.Frames(30);
			game.Command("send GameState DebugFloorClear");
			Assert.True(game.FramesUntil(() => GameState.GetInstance().GetPlayer().GetCurrentFloor() == 2 && TestGame.SubState(GameState.GetInstance()) == "GameDragLineState", 900));
			return game;
		}

		// The finger from the start door (4/0) along the bottom row to the door at its end (4/4) and off the screen.
		static void DragAlongTheBottomToTheDoor(TestGame game)
		{
			game.Frames(30);
			game.Command("send 4/0/FloorObject_Start(Clone) OnPress true");
			game.Frames(2);
			foreach (string tile in new string[] { "4/1", "4/2", "4/3" }) {
				game.Command("send " + tile + "/FloorPanel(Clone) OnDragOver");
				game.Frames(2);
			}
			game.Command("send 4/4/FloorObject_Goal(Clone) OnDragOver");
			game.Frames(2);
			game.Command("touch 500 500");
		}

		// The room's active sub-state.
		static string RoomSub()
		{
			return RoomState.GetInstance() == null || RoomState.GetInstance().GetCurrentSubState() == null ? null : TestGame.SubState(RoomState.GetInstance());
		}

		// Perfect clear: a line over every tile of the floor fights the slime on it; with no tile left and no monster
		// the goal brings the perfect clear: its bonus, the dungeon's perfect reward (an equipment) and, the floor
		// being the last, the room with the big reward.
		[Fact]
		public void ALineOverEveryTileBeatingTheMonsterClearsTheFloorPerfectly()
		{
			using (TestGame game = BootToSecondFloor("Map_Floor_Perfect")) {
				GameState gameState = GameState.GetInstance();
				List<string> states = DungeonFightTests.Charge(game, new string[] { "3/0", "2/0", "1/0", "0/0", "0/1", "1/1", "2/1", "3/1", "4/1", "4/2", "3/2", "2/2", "1/2", "0/2", "0/3", "1/3", "2/3", "3/3", "4/3", "4/4", "3/4", "2/4", "1/4" });
				Assert.True(DungeonFightTests.RunUntil(game, states, () => states.Contains("GameFloorPerfectClearState"), 3000));
				Assert.Contains("GameChargePlayerBattlePlayerAttackState", states);
				Assert.True(game.FramesUntil(() => gameState.GetPlayer().perfectBonusCount == 1, 30));
				for (int i = 0; i < 120 && RoomSub() == null; i++) {
					if (DialogController.GetInstance().dialogUI.didPressMessageWindowDelegate != null) {
						game.Command("send SystemWIndow01_Dungeon(Clone) OnTapArea");
					}
					game.Frames(10);
				}
				Assert.Contains("Weapon_MaterialKin-Bronze", gameState.GetPlayer().GetAcquisitionTreasureEquipmentList());
				Assert.Equal("bigreward", RoomState.GetInstance().rewardType);
				// The reward chest shows without an exception.
				Assert.DoesNotContain("at MapItemView.", game.log);
			}
		}

		// Escape: the line ends on the escape door; the run leaves with the middle reward as an escape.
		[Fact]
		public void TheEscapeDoorLeavesTheRunWithTheMiddleRewardAsAnEscape()
		{
			using (TestGame game = BootToSecondFloor("Map_Floor_Escape")) {
				DragAlongTheBottomToTheDoor(game);
				Assert.True(game.FramesUntil(() => GameState.GetInstance() == null || TestGame.SubState(GameState.GetInstance()) == "GameFloorEscapeState", 900));
				Assert.True(game.FramesUntil(() => RoomSub() != null && RoomSub().StartsWith("RoomReward"), 600));
				Assert.Equal("middlereward", RoomState.GetInstance().rewardType);
				Assert.True(RoomState.GetInstance().isEscapeDungeon);
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomIdleState", 1200));
			}
		}

		// An item in the run: a potion in the inventory, tapped while the drag waits, its window's Yes; the drag
		// state uses it through its skill in Lua, the player's HP rises by the potion's hp and the use is counted.
		[Fact]
		public void APotionTappedInTheInventoryAndConfirmedHealsThePlayer()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				GameState gameState = GameState.GetInstance();
				gameState.GetPlayer().status.currentHP = 1;
				gameState.AddInventoryItem("PotionP", ItemMasterManager.GetInstance().GetMasterData("PotionP").icon);
				game.Frames(30);
				Assert.Single(gameState.GetPlayer().GetInventoryItemInfoList());
				// The floor's first-time guide takes its tap first.
				Assert.True(game.PressUntil("send Guide(Clone)/_guideButtonMessage OnClick", () => !gameState.IsShowGuide()));
				game.Command("send ItemWindow_Content(Clone)/buttonMessage OnClick");
				Assert.True(game.PressUntil("send SystemWIndow01_Dungeon(Clone) OnSelectYes", () => gameState.requestInventoryItemList.Count > 0));
				Assert.True(game.FramesUntil(() => gameState.GetPlayer().status.currentHP == 11, 900));
				Assert.True(game.FramesUntil(() => !GameSkillFunctions.GetInstance().IsActiveSkill() && gameState.requestInventoryItemList.Count == 0, 300));
				// The potion breaks only by its master's break rate; one use is in its history.
				Assert.Equal(1, gameState.GetPlayer().GetUseItemHistory(gameState.GetPlayer().GetInventoryItemInfoList()[0].actualItemID));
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
		static bool AnswerUntil(TestGame game, List<string> states, Func<string, string> answer, Func<bool> done)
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
		// Warp: a skill's warp request (as Lua makes it through the skill functions) takes the drag to the warp
		// floor: the common master's warp map loads as a warp floor, the floor number kept.
		[Fact]
		public void AWarpRequestLoadsTheWarpFloor()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				GameState gameState = GameState.GetInstance();
				game.Frames(30);
				MelteRen.GetInstance().luaContext.doString("GameSkillFunctions.GetInstance():WarpFloorRequest()");
				List<string> states = new List<string>();
				Assert.True(DungeonFightTests.RunUntil(game, states, () => states.Contains("GameLoadMapState"), 600));
				Assert.Contains("GameFloorWarpState", states);
				Assert.True(DungeonFightTests.RunUntil(game, states, () => gameState.GetActiveState().name == "GameDragLineState", 600));
				Assert.Equal(MapLoader.eFloorType.Warp, gameState.GetPlayer().floorType);
				Assert.Equal(1, gameState.GetPlayer().GetCurrentFloor());
				Assert.Contains("Map_101_2", gameState.GetPlayer().GetReadFloorIDs());
			}
		}

		// A special door: the line ends on it; the floor clears into the door's special floor, whose first floor
		// (a floor set of the dungeon under the door's id, added to the tutorial's master here) loads.
		[Fact]
		public void TheSpecialDoorLeadsToItsSpecialFloor()
		{
			using (TestGame game = BootToSecondFloor("Map_Floor_Special")) {
				DungeonsMasterData master = DungeonsMasterManager.GetInstance().GetMasterData("Dungeon_101");
				FloorInfo special = (FloorInfo)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(master.floorInfoList[0], null);
				special.specialFloorID = "Special_101";
				special.floorMapIDs = new string[] { "Map_101_1" };
				master.floorInfoList.Add(special);
				m_restore.Add(() => master.floorInfoList.Remove(special));
				DragAlongTheBottomToTheDoor(game);
				List<string> states = new List<string>();
				GameState gameState = GameState.GetInstance();
				Assert.True(DungeonFightTests.RunUntil(game, states, () => states.Contains("GameLoadMapState"), 900));
				Assert.Contains("GameFloorClearSpecialState", states);
				Assert.True(DungeonFightTests.RunUntil(game, states, () => gameState.GetActiveState().name == "GameDragLineState", 600));
				Assert.Equal(MapLoader.eFloorType.Special, gameState.GetPlayer().floorType);
				Assert.Equal("Special_101", gameState.GetPlayer().specialFloorID);
				Assert.Equal(1, gameState.GetPlayer().GetCurrentFloor());
			}
		}
		// A skip door: the line ends on it; its number is the floor it leads to (here the floor it stands on, the
		// tutorial having two), which loads anew as a normal floor.
		[Fact]
		public void TheSkipDoorLoadsTheFloorItNames()
		{
			using (TestGame game = BootToSecondFloor("Map_Floor_Skip")) {
				GameState gameState = GameState.GetInstance();
				DragAlongTheBottomToTheDoor(game);
				List<string> states = new List<string>();
				Assert.True(DungeonFightTests.RunUntil(game, states, () => states.Contains("GameLoadMapState"), 900));
				Assert.Contains("GameFloorSkipState", states);
				Assert.True(DungeonFightTests.RunUntil(game, states, () => gameState.GetActiveState().name == "GameDragLineState", 600));
				Assert.Equal(2, gameState.GetPlayer().GetCurrentFloor());
				Assert.Equal(MapLoader.eFloorType.Normal, gameState.GetPlayer().floorType);
			}
		}
	}
}
