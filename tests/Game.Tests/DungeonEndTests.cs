using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonEndTests
	{
		// The room's active sub-state.
		static string RoomSub()
		{
			return RoomState.GetInstance() == null ? null : TestGame.SubState(RoomState.GetInstance());
		}

		// Give up: a click on the start door opens the status window, its exit button asks, Yes leaves the run
		// with the middle reward through the room's reward chain to its idle state.
		[Fact]
		public void TheExitButtonGivesUpTheRunWithTheMiddleReward()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				game.Frames(30);
				game.Command("send 4/0/FloorObject_Start(Clone) OnPress true");
				game.Command("send 4/0/FloorObject_Start(Clone) OnPress false");
				game.Command("send 4/0/FloorObject_Start(Clone) OnClick");
				Assert.True(game.FramesUntil(() => DialogController.GetInstance().IsCommonPlayerStatusWindowOpen(), 30));
				game.Command("send PlayerStatusWindow(Clone)/exitButtonMessage OnClick");
				Assert.True(game.PressUntil("send SystemWIndow01_Dungeon(Clone) OnSelectYes", () => TestGame.SubState(GameState.GetInstance()) != "GameDragLineState"));
				Assert.True(game.FramesUntil(() => RoomSub() != null && RoomSub().StartsWith("RoomReward"), 300));
				Assert.Equal("middlereward", RoomState.GetInstance().rewardType);
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomIdleState", 1200));
			}
		}

		// The last floor: floor 1 and then floor 2 of Dungeon_101 cleared, the run ends with the big reward, whose
		// chain in the room ends in its idle state.
		[Fact]
		public void ClearingTheLastFloorEndsTheRunWithTheBigReward()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				game.Frames(30);
				game.Command("send GameState DebugFloorClear");
				Assert.True(game.FramesUntil(() => GameState.GetInstance().GetPlayer().GetCurrentFloor() == 2 && TestGame.SubState(GameState.GetInstance()) == "GameDragLineState", 900), TestGame.SubState(GameState.GetInstance()) + GameState.GetInstance().GetPlayer().GetCurrentFloor() + game.log.Substring(game.log.Length - 3000));
				game.Frames(30);
				game.Command("send GameState DebugFloorClear");
				Assert.True(game.FramesUntil(() => RoomSub() != null && RoomSub().StartsWith("RoomReward"), 900), game.log.Substring(game.log.Length - 3000));
				Assert.Equal("bigreward", RoomState.GetInstance().rewardType);
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomIdleState", 1800), TestGame.SubState(RoomState.GetInstance().GetCurrentSubState()) + game.log.Substring(game.log.Length - 3000));
			}
		}

		// A boot on the data of a paused run: the title's start asks to go back to the dungeon.
		static TestGame RebootToResumeDialog(string folder)
		{
			TestGame game = TestGame.Boot(true, 30, folder: folder);
			game.FramesUntil(() => App.GetInstance().GetActiveState().name == "TitleIdleState", 600);
			game.Frames(60);
			game.Command("touch " + TestGame.ScreenPoint(0, 300));
			Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 600), game.log.Substring(game.log.Length - 3000));
			return game;
		}

		// Pause mid-run saves it; the next boot offers to resume: Yes goes back to the saved floor, and after another
		// pause, No discards the run and the room idles.
		[Fact]
		public void APausedRunIsOfferedAtTheNextBootYesResumesItNoDiscardsIt()
		{
			string folder;
			using (TestGame game = DungeonRunTests.BootToRun()) {
				folder = game.folder;
				game.Frames(30);
				game.Command("pause");
				game.Frames(2);
				Assert.True(PlayerParamsManager.GetInstance().HasIncompleteDungeonID());
			}
			using (TestGame game = RebootToResumeDialog(folder)) {
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnSelectYes", () => GameState.GetInstance() != null));
				Assert.True(game.FramesUntil(() => TestGame.SubState(GameState.GetInstance()) == "GameDragLineState", 900), game.log.Substring(game.log.Length - 3000));
				Assert.Equal(1, GameState.GetInstance().GetPlayer().GetCurrentFloor());
				Assert.Equal("Dungeon_101", PlayerParamsManager.GetInstance().dungeonID);
				game.Frames(30);
				game.Command("pause");
				game.Frames(2);
			}
			using (TestGame game = RebootToResumeDialog(folder)) {
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnSelectNo", () => !PlayerParamsManager.GetInstance().HasIncompleteDungeonID()));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomIdleState", 600));
				Assert.Null(GameState.GetInstance());
			}
		}

		// A drag from the start door over the given tiles ("row/column") to the goal, and the finger off the screen.
		static void Drag(TestGame game, string start, string[] tiles, string goal)
		{
			game.Command("send " + start + "/FloorObject_Start(Clone) OnPress true");
			game.Frames(2);
			foreach (string tile in tiles) {
				game.Command("send " + tile + "/FloorPanel(Clone) OnDragOver");
				game.Frames(2);
			}
			game.Command("send " + goal + "/FloorObject_Goal(Clone) OnDragOver");
			game.Frames(2);
			game.Command("touch 500 500");
		}

		// Death: the penalty for the tiles left unwalked on floor 1 and then on floor 2 takes the player's HP; the run
		// goes to the continue.
		static TestGame BootToDeath()
		{
			TestGame game = DungeonRunTests.BootToRun();
			game.Frames(30);
			Drag(game, "4/0", new string[] { "4/1", "4/2", "4/3", "4/4", "3/4", "2/4", "1/4" }, "0/4");
			Assert.True(game.FramesUntil(() => GameState.GetInstance().GetPlayer().GetCurrentFloor() == 2 && TestGame.SubState(GameState.GetInstance()) == "GameDragLineState", 1800), TestGame.SubState(GameState.GetInstance()) + game.log.Substring(game.log.Length - 3000));
			game.Frames(30);
			Drag(game, "4/4", new string[] { "3/4", "2/4", "1/4", "0/4", "0/3", "0/2", "0/1" }, "0/0");
			Assert.True(game.FramesUntil(() => TestGame.SubState(GameState.GetInstance()) == "GameContinueState", 1800), GameState.GetInstance().GetPlayer().status.currentHP + TestGame.SubState(GameState.GetInstance()) + game.log.Substring(game.log.Length - 3000));
			return game;
		}

		[Fact]
		public void DeathThenGameOver()
		{
			using (TestGame game = BootToDeath()) {
			}
		}
	}
}
