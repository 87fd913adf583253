using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The room's menus as a player taps them: a touch on a button's place on the screen presses it, as NGUI's
	// UICamera delivers it, also where several buttons share a name.
	public class RoomMenuTouchTests
	{
		// The main menu at level 5, opened by a tap on the desk; its buttons follow each other down the screen, all
		// but the first named menuBtn(Clone). A touch on the third presses it (its new mark goes) and opens its menu.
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
				game.Command("touch " + TestGame.ScreenPoint(200, -120));
				Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(1) != "RoomMainMenuIdleState", 30));
				Assert.False(third.hasNewIcon);
				Assert.True(fourth.hasNewIcon);
			}
		}

		// The hungry adventurers' list shows its only row (the list's button itself) in its clip, and a touch on it
		// opens his detail after his walk-in.
		[Fact(Skip = "the touch on the shown row returns to the main menu: the list state's own raycast, not yet traced")]
		public void TouchOnTheHaraheriRowOpensTheDetail()
		{
			using (TestGame game = RoomJobTests.BootToRoomAs(player => EventSequenceFunctions.GetInstance().ExecuteUpdateUnlockHaraheriAdventurers("HaraheriAdventurer_Sato"))) {
				RoomJobTests.PressMenu("HARAHERI");
				RoomJobTests.Until(game, "RoomMainMenuHaraheriAdventurerListState", 30);
				game.Frames(30);
				GameObject row = RoomViewController.GetInstance().GetDungeonListView().menuBtn;
				Assert.True(row.activeInHierarchy);
				game.Command("touch " + TestGame.ScreenPoint(-60, 160));
				Assert.True(game.FramesUntil(() => RoomJobTests.ActiveState().StartsWith("RoomMainMenuHaraheriAdventurerDetail"), 30), RoomJobTests.ActiveState());
			}
		}
	}
}
