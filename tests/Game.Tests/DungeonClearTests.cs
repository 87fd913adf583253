using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonClearTests
	{
		static bool OnFloor(int floor, string state)
		{
			return GameState.GetInstance() != null && TestGame.SubState(GameState.GetInstance()) == state && GameState.GetInstance().GetPlayer().GetCurrentFloor() == floor;
		}

		// The tutorial's first dungeon (Dungeon_101) from its first floor's drag: both floors (each over its potion); the
		// last floor's clear returns to the room with the big reward, and taps on the trophy's callout and the reward window
		// take the reward chain through the demo to the room's idle state.
		internal static void ClearTheTutorialDungeon(TestGame game)
		{
			DungeonFightTests.Charge(game, new string[] { "3/0", "2/0", "1/0", "0/0", "0/1", "0/2", "1/2", "2/2", "3/2", "4/2", "4/3", "4/4", "3/4", "2/4", "1/4" });
			Assert.True(game.FramesUntil(() => OnFloor(2, "GameDragLineState"), 900));
			DungeonFightTests.Charge(game, new string[] { "3/4", "3/3", "2/3", "2/4", "1/4", "0/4", "0/3", "0/2", "0/1" }, "4/4", "0/0");
			Assert.True(game.FramesUntil(() => OnFloor(2, "GameFloorClearState"), 900));
			// The room state the run left stays, inactive, until the scene unloads: wait for the new one.
			Assert.True(game.FramesUntil(() => RoomState.GetInstance() != null && RoomState.GetInstance() == App.GetInstance().GetCurrentSubState() && RoomState.GetInstance().GetCurrentSubState() != null, 300));
			Assert.Equal("RoomRewardState", TestGame.SubState(RoomState.GetInstance()));
			Assert.Equal("bigreward", RoomState.GetInstance().rewardType);
			TapRewardsToIdle(game);
		}

		// Floor clear: the first floor's line to the goal, the penalty for the tiles left, then the clear banner,
		// the player's exit and the closing door lead to the second floor's load, start and drag.
		[Fact]
		public void ReachingTheGoalClearsTheFloorAndTheNextFloorStarts()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				DungeonFightTests.Charge(game, new string[] { "4/1", "4/2", "4/3", "4/4", "3/4", "2/4", "1/4" });
				Assert.True(game.FramesUntil(() => OnFloor(1, "GameFloorClearState"), 600));
				Assert.True(game.FramesUntil(() => OnFloor(2, "GameLoadMapState"), 300));
				Assert.True(game.FramesUntil(() => OnFloor(2, "GameDragLineState"), 300));
			}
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

		// Dungeon clear: the tutorial dungeon's last floor returns to the room with the big reward, its chain to idle.
		[Fact]
		public void ClearingTheLastFloorReturnsToTheRoomWithTheBigReward()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				ClearTheTutorialDungeon(game);
				Assert.Equal("RoomIdleState", TestGame.SubState(RoomState.GetInstance()));
				Assert.Contains("RoomRewardInitState UpdateRewardItems", game.log);
				// The cleared dungeon opens in the dungeon list.
				Assert.Contains("Dungeon_101", SaveDataManager.GetInstance().PlayerParams.unlockDungeons);
			}
		}

		// In the other region (the server's country places a new install there) the tutorial's last dungeon's big
		// reward, whose key fragments' popup is the region's language's, returns to the room as well.
		[Fact]
		public void ClearingTheTutorialsLastDungeonInTheOtherRegionReturnsToTheRoom()
		{
			string country = System.Environment.GetEnvironmentVariable("GAME_SERVER_COUNTRY");
			System.Environment.SetEnvironmentVariable("GAME_SERVER_COUNTRY", "US");
			try {
				using (TestGame game = DungeonFloorTests.BootToTheSecondTutorialDungeon()) {
					Assert.True(RegionInfo.IsRegionOTHER);
					DungeonFloorTests.ClearTheSecondTutorialDungeon(game);
				}
			}
			finally {
				System.Environment.SetEnvironmentVariable("GAME_SERVER_COUNTRY", country);
			}
		}
	}
}
