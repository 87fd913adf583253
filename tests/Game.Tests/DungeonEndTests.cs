using System.Collections.Generic;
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

		// A boot on the data of a paused run: the title's start asks to go back to the dungeon.
		internal static TestGame RebootToResumeDialog(string folder)
		{
			TestGame game = TestGame.Boot(true, 30, folder: folder);
			game.FramesUntil(() => App.GetInstance().GetActiveState().name == "TitleIdleState", 600);
			game.Frames(60);
			game.Command("touch " + TestGame.ScreenPoint(0, 300));
			Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 600));
			return game;
		}

		// Pause mid-run saves it; the next boot offers to resume: Yes goes back to the saved floor with its move event
		// (the coin), and after another pause, No (confirmed) discards the run and the room idles.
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
				Assert.True(game.FramesUntil(() => TestGame.SubState(GameState.GetInstance()) == "GameDragLineState", 900));
				Assert.Equal(1, GameState.GetInstance().GetPlayer().GetCurrentFloor());
				Assert.Equal("Dungeon_101", PlayerParamsManager.GetInstance().dungeonID);
				// The resumed floor keeps its move event: the line over the coin's tile plays it.
				List<string> states = DungeonFightTests.Charge(game, new string[] { "4/1", "3/1", "3/2", "2/2", "2/3", "2/4", "1/4" });
				Assert.True(DungeonFightTests.RunUntil(game, states, () => game.log.Contains("ExecuteEventLua cfuncname:DungeonEvent.Dungeon_101_Coin.OnEnter"), 900));
				game.Command("pause");
				game.Frames(2);
			}
			using (TestGame game = RebootToResumeDialog(folder)) {
				// No asks once more whether to give the run up; Yes there discards it.
				game.Command("send SystemWindow01(Clone) OnSelectNo");
				game.Frames(10);
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 300));
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnSelectYes", () => !PlayerParamsManager.GetInstance().HasIncompleteDungeonID()));
				// The title takes its start tap again, now into the room.
				Assert.True(game.PressUntil("touch " + TestGame.ScreenPoint(0, 300), () => RoomSub() == "RoomIdleState"));
				Assert.Null(GameState.GetInstance());
			}
		}
	}
}
