using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonClearTests
	{
		// The finger on the start door, over the tiles (row/column paths) to the goal door and off the screen.
		static void DragToGoal(TestGame game, string start, string[] tiles, string goal)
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

		static bool OnFloor(int floor, string state)
		{
			return GameState.GetInstance() != null && TestGame.SubState(GameState.GetInstance()) == state && GameState.GetInstance().GetPlayer().GetCurrentFloor() == floor;
		}

		// Floor clear: the first floor's line to the goal, the penalty for the tiles left, then the clear banner,
		// the player's exit and the closing door lead to the second floor's load, start and drag.
		[Fact]
		public void ReachingTheGoalClearsTheFloorAndTheNextFloorStarts()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				game.Frames(30);
				DragToGoal(game, "4/0", new string[] { "4/1", "4/2", "4/3", "4/4", "3/4", "2/4", "1/4" }, "0/4");
				Assert.True(game.FramesUntil(() => OnFloor(1, "GameFloorClearState"), 600));
				Assert.True(game.FramesUntil(() => OnFloor(2, "GameLoadMapState"), 300));
				Assert.True(game.FramesUntil(() => OnFloor(2, "GameDragLineState"), 300));
			}
		}

		// Clears the tutorial's first dungeon from its first floor's drag: both floors (the first by the potion, the
		// second by the edge), then taps on the trophy's callout and the reward window take the big reward's chain
		// through the demo back to the room's idle state.
		internal static void ClearTheFirstDungeon(TestGame game)
		{
			game.Frames(30);
			DragToGoal(game, "4/0", new string[] { "3/0", "2/0", "1/0", "0/0", "0/1", "0/2", "1/2", "2/2", "3/2", "4/2", "4/3", "4/4", "3/4", "2/4", "1/4" }, "0/4");
			Assert.True(game.FramesUntil(() => OnFloor(2, "GameDragLineState"), 900));
			game.Frames(30);
			DragToGoal(game, "4/4", new string[] { "3/4", "2/4", "1/4", "0/4", "0/3", "0/2", "0/1" }, "0/0");
			Assert.True(game.FramesUntil(() => OnFloor(2, "GameFloorClearState"), 900));
			Assert.True(game.FramesUntil(() => RoomState.GetInstance() != null && RoomState.GetInstance().GetCurrentSubState() != null, 300));
			Assert.Equal("RoomRewardState", TestGame.SubState(RoomState.GetInstance()));
			Assert.Equal("bigreward", RoomState.GetInstance().rewardType);
			TapRewardsToIdle(game);
		}

		// Taps on the trophy's callout and the reward window take the reward's chain to the room's idle state.
		internal static void TapRewardsToIdle(TestGame game)
		{
			for (int i = 0; i < 120 && TestGame.SubState(RoomState.GetInstance()) != "RoomIdleState"; i++) {
				if (DialogController.GetInstance().dialogUI.didPressMessageWindowDelegate != null) {
					game.Command("send SystemWindow01(Clone) OnTapArea");
				}
				else if (DialogController.GetInstance().dialogUI.onPressTapAreaCallbackWhenBigReward != null) {
					game.Command("send BigRewardWindowNew(Clone) OnTapArea");
				}
				game.Frames(10);
			}
		}

		// Dungeon clear: the last floor's clear returns to the room with the big reward, whose chain ends in the
		// room's idle state.
		[Fact]
		public void ClearingTheLastFloorReturnsToTheRoomWithTheBigReward()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				ClearTheFirstDungeon(game);
				Assert.Equal("RoomIdleState", TestGame.SubState(RoomState.GetInstance()));
				Assert.Contains("RoomRewardInitState UpdateRewardItems", game.log);
				// The cleared dungeon opens in the dungeon list.
				Assert.Contains("Dungeon_101", SaveDataManager.GetInstance().PlayerParams.unlockDungeons);
			}
		}
	}
}
