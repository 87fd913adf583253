using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonRunTests
	{
		// Taps the message window until the title reloads.
		internal static void TapUntilReload(TestGame game)
		{
			int reloads = game.log.Split("*** App.ReloadScene ***").Length;
			for (int run = 0; run < 600 && game.log.Split("*** App.ReloadScene ***").Length == reloads; run += 5) {
				if (DialogController.GetInstance().dialogUI.didPressMessageWindowDelegate != null) {
					game.Command("send SystemWindow01(Clone) OnTapArea");
				}
				game.Frames(5);
			}
		}

		// A new install into the room (which fetches the map bundle on its first entry); the desk opens the main menu
		// and PLAY, before the tutorial is cleared, starts the tutorial dungeon (Dungeon_101, or the tutorial's next one
		// once the save is changed so) up to its first floor's drag state.
		internal static TestGame BootToRun(System.Action<SaveData.PlayerParams> save = null)
		{
			TestGame game = TestGame.BootToRoom();
			Play(game, save);
			return game;
		}

		// From the room's idle state, the desk's main menu and PLAY.
		internal static void Play(TestGame game, System.Action<SaveData.PlayerParams> save = null)
		{
			game.Command("touch " + TestGame.ScreenPoint(70, -40));
			game.FramesUntil(() => TestGame.SubState(RoomState.GetInstance().GetCurrentSubState()) == "RoomMainMenuIdleState", 30);
			game.Frames(2);
			save?.Invoke(SaveDataManager.GetInstance().PlayerParams);
			game.Command("send ScalableMenuWindow(Clone)/gridObj/menuBtn OnPress true");
			game.FramesUntil(() => GameState.GetInstance() != null && TestGame.SubState(GameState.GetInstance()) == "GameDragLineState", 900);
		}

		// Play a floor: the player's finger on the start door, over a line of tiles to the goal and off the screen;
		// the charge walks the line and the floor's tiles left unwalked bring the penalty.
		[Fact]
		public void ADragFromTheStartDoorOverTheTilesToTheGoalRunsTheChargeAndThePenalty()
		{
			using (TestGame game = BootToRun()) {
				Assert.Equal("GameDragLineState", TestGame.SubState(GameState.GetInstance()));
				game.Frames(30);
				game.Command("send 4/0/FloorObject_Start(Clone) OnPress true");
				game.Frames(2);
				foreach (string tile in new string[] { "4/1", "4/2", "4/3", "4/4", "3/4", "2/4", "1/4" }) {
					game.Command("send " + tile + "/FloorPanel(Clone) OnDragOver");
					game.Frames(2);
				}
				game.Command("send 0/4/FloorObject_Goal(Clone) OnDragOver");
				game.Frames(2);
				game.Command("touch 500 500");
				Assert.True(game.FramesUntil(() => GameState.GetInstance().GetActiveState().name == "GameChargePlayerMoveState", 100));
				Assert.True(game.FramesUntil(() => TestGame.SubState(GameState.GetInstance()) == "GamePenaltyState", 300));
				Assert.Contains("Dungeon_101_1_ChargeStart", game.log);
				Assert.True(game.FramesUntil(() => game.log.Contains("GameViewController PlayPenaltyAttackAnimation index:0"), 600));
			}
		}
	}
}
