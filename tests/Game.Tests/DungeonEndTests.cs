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
	}
}
