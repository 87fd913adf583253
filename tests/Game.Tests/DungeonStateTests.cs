using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonStateTests
	{
		const string DUNGEON_ID = "Dungeon_103";

		/// Enters a run of a three-floor dungeon, as RoomState.ChangeGameState does once a dungeon
		/// is chosen.
		[Fact]
		public void EnteringTheRunGoesIntoGameInitStateWhichBuildsTheDungeonUIAndHooksThePauseSave()
		{
			string log;
			using (TestGame game = TestGame.Boot(false, 30)) {
				// The boot Lua, with the level table, loaded as the title does.
				bool loaded = false;
				App.GetInstance().LoadNecessaryLuaFileRequest(() => { loaded = true; }, null);
				Assert.True(game.FramesUntil(() => loaded, 120));
				PlayerParamsManager.GetInstance().updateDungeonSelected(DUNGEON_ID, DUNGEON_ID);

				App.GetInstance().ChangeSubState("GameState");
				game.Frames(5);
				log = game.log;
			}

			GameState gameState = GameState.GetInstance();
			Assert.NotNull(gameState);
			Assert.Equal(3, gameState.GetCurrentFloorMax());
			// GameState is not left bare: its first sub-state ran and built the dungeon's UI.
			Assert.NotNull(gameState.GetCurrentSubState());
			Assert.DoesNotContain("state class not found", log);
			Assert.NotNull(GameViewController.GetInstance().GetGameUIView().GetItemInventoryView());
			// A pause mid-run reaches GameState, which saves the run.
			Assert.NotNull(App.GetInstance().gameApplicationPauseCallback);
		}
	}
}
