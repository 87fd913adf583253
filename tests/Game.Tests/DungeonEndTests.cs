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
		// (the coin). Its line over the chest (3/1) and the potion (2/2) at 1 HP dies at the penalty, which saves the
		// walked floor; the app is closed at the continue's question. At the next boot No asks once more whether to give
		// the run up, No there offers it again, and Yes resumes the floor as it was left (the chest opened, the potion
		// taken: plain floor) at the continue's question: the rice ball brings the player back and the run goes on.
		[Fact]
		public void APausedRunIsOfferedAtTheNextBootAndYesResumesItAlsoAfterItsFloorWasWalked()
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
				GameState.GetInstance().GetPlayer().status.currentHP = 1;
				List<string> states = DungeonFightTests.Charge(game, new string[] { "4/1", "3/1", "3/2", "2/2", "2/3", "2/4", "1/4" });
				Assert.True(DungeonFightTests.RunUntil(game, states, () => states.Contains("GameContinueCheckResurrectionState"), 1500));
				Assert.Contains("ExecuteEventLua cfuncname:DungeonEvent.Dungeon_101_Coin.OnEnter", game.log);
				Assert.Contains("GamePenaltyState", states);
				game.Command("pause");
				game.Frames(2);
				game.Command("quit");
			}
			using (TestGame game = RebootToResumeDialog(folder)) {
				int logged = game.log.Length;
				game.Command("send SystemWindow01(Clone) OnSelectNo");
				game.Frames(10);
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 300));
				game.Command("send SystemWindow01(Clone) OnSelectNo");
				game.Frames(10);
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 300));
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnSelectYes", () => GameState.GetInstance() != null));
				Assert.True(game.FramesUntil(() => GameState.GetInstance().GetActiveState().name == "GameContinueCheckResurrectionState", 900));
				TileInfo[,] map = GameState.GetInstance().GetCurrentMapData();
				Assert.Equal(TileInfo.eType.Normal, map[3, 1].type);
				Assert.Equal(TileInfo.eType.Normal, map[2, 2].type);
				List<string> states = new List<string> { "GameContinueCheckResurrectionState" };
				Assert.True(DungeonFloorTests.AnswerUntil(game, states, state => state == "GameContinueCheckResurrectionState" ? "send SystemWIndow01_Dungeon(Clone) OnSelectYes" : null,
					() => !GameState.GetInstance().GetActiveState().name.StartsWith("GameContinue")));
				Assert.Contains("GameContinueResurrectionState", states);
				Assert.True(DungeonFightTests.RunUntil(game, states, () => GameState.GetInstance().GetPlayer().GetCurrentFloor() == 2 && GameState.GetInstance().GetActiveState().name == "GameDragLineState", 1500));
				Assert.DoesNotContain("Exception", game.log.Substring(logged));
			}
		}
	}
}
