using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RoomTests
	{
		// From a new install against the server: the Lua download and restart, the agreement, the present, tap to
		// start; the room enters through OnEnterToHome, which adds Alrelin and the furniture, and a tap on the desk
		// opens the main menu through RoomIdleState's raycast, a tap beside it closes the menu again.
		[Fact]
		public void TitleTapEntersTheRoomWithItsActorsAndATapOnTheFurnitureOpensTheMainMenu()
		{
			using (TestGame game = TestGame.BootToRoom()) {
				Assert.Equal("RoomIdleState", TestGame.SubState(RoomState.GetInstance()));
				Assert.Equal("ng_YR_Desk(Clone)", ActorManager.GetInstance().GetActor("desk").GetActorObj().name);
				Assert.True(ActorManager.GetInstance().GetActor("desk").GetActorObj().activeInHierarchy);
				Assert.NotNull(ActorManager.GetInstance().GetActor("alrelin"));

				game.Command("touch " + TestGame.ScreenPoint(70, -40));
				Assert.True(game.FramesUntil(() => TestGame.SubState(RoomState.GetInstance().GetCurrentSubState()) == "RoomMainMenuIdleState", 30));
				Assert.Equal("ぼうけん", RoomViewController.GetInstance().GetMainMenuWindowView().menuBtn.GetComponentInChildren<UILabel>().text);

				game.Command("touch " + TestGame.ScreenPoint(-20, -268));
				Assert.True(game.FramesUntil(() => TestGame.SubState(RoomState.GetInstance()) == "RoomIdleState", 30));
				Assert.Contains("RoomMainMenuIdleState HideMainMenu selectedGameObject.name:BlockCollision", game.log);
				Assert.DoesNotContain("[Error] [string", game.log);
			}
		}
	}
}
