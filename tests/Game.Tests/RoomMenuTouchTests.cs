using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The room's menus as a player taps them: a touch on a button's place on the screen presses it, as NGUI's
	// UICamera delivers it, also where several buttons share a name.
	public class RoomMenuTouchTests
	{
		// The main menu at level 5, opened by a tap on the desk; its buttons follow each other down the screen, all
		// but the first named menuBtn(Clone). A touch on the third where it lies over the room's chair presses it, as
		// NGUI gives a touch to the highest widget: its new mark goes and its menu opens.
		[Fact]
		public void TouchOnTheThirdMainMenuButtonOpensItsMenu()
		{
			using (TestGame game = TestGame.BootToRoom()) {
				game.Frames(5);
				SaveDataManager.GetInstance().PlayerParams.level = 5;
				PlayerParamsManager.GetInstance().unlockAlrelinFunction();
				game.Command("touch " + TestGame.ScreenPoint(70, -40));
				Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(1) == "RoomMainMenuIdleState", 30));
				game.Frames(5);
				MainMenuBtns third = null, fourth = null;
				foreach (MainMenuBtns b in RoomViewController.GetInstance().GetMainMenuWindowView().GetComponentsInChildren<MainMenuBtns>()) {
					if (b.transform.position.y == -120f) {
						third = b;
					}
					if (b.transform.position.y == -180f) {
						fourth = b;
					}
				}
				Assert.True(third.hasNewIcon && fourth.hasNewIcon);
				game.Command("touch " + TestGame.ScreenPoint(35, -100));
				Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(1) != "RoomMainMenuIdleState", 30));
				Assert.False(third.hasNewIcon);
				Assert.True(fourth.hasNewIcon);
			}
		}
	}
}
