using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Alrelin's menu and the room's events, each from the room's idle state as the player goes: the host's typed
	// input, the menu's own buttons where NGUI would deliver a tap to one of several rows of the same name.
	public class RoomAlrelinTests
	{
		static TestGame AlrelinMenu()
		{
			TestGame game = TestGame.BootToRoom();
			game.Frames(5);
			game.Command("touch " + TestGame.ScreenPoint(0, -40));
			Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuState", 60));
			game.Frames(5);
			return game;
		}

		static string RoomSub()
		{
			return TestGame.SubState(RoomState.GetInstance());
		}

		static bool PressAlrelinMenu(string actionType)
		{
			bool pressed = false;
			foreach (AlrelinMenuBtns btn in RoomViewController.GetInstance().GetAlrelinMenuWindowView().GetComponentsInChildren<AlrelinMenuBtns>()) {
				if (btn.id == actionType) {
					btn.OnPress(true);
					pressed = true;
				}
			}
			return pressed;
		}

		// Search info, shown on a new install, opens its page; Back returns to the menu.
		[Fact]
		public void SearchInfoOpensAndBackReturnsToTheMenu()
		{
			using (TestGame game = AlrelinMenu()) {
				Assert.True(PressAlrelinMenu("SEARCHINFO"));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuSearchInfoState", 30));
				game.Frames(10);
				game.Command("key Escape");
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuState", 60));
				Assert.DoesNotContain("NullReferenceException", game.log);
			}
		}
	}
}
