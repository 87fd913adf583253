using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonStateTests
	{
		const string DUNGEON_ID = "Dungeon_StateTest";

		/// Enters a run of a three-floor dungeon, as RoomState.ChangeGameState does once a dungeon
		/// is chosen. The level-1 row and the dungeon reach the game as it loads them: a Lua table
		/// (when the boot's Lua has none) and a downloaded dungeon master.
		[Fact]
		public void EnteringTheRunGoesIntoGameInitStateWhichBuildsTheDungeonUIAndHooksThePauseSave()
		{
			string log;
			using (TestGame game = TestGame.Boot(false, 30)) {
				if (MelteRen.GetInstance().luaContext.getTable("InGamePlayerStatus") == null)
				{
					MelteRen.GetInstance().luaContext.doString("InGamePlayerStatus = { { level = 1, exp = 0, hp = 100, atk = 10, def = 10, speed = 10, accuracy = 100, luck = 10 } }");
				}
				DungeonsMasterData dungeon = new DungeonsMasterData();
				dungeon.floorMax = 3;
				DungeonsMasterDataObject dungeons = ScriptableObject.CreateInstance<DungeonsMasterDataObject>();
				dungeons.masterDataKey = new[] { DUNGEON_ID };
				dungeons.masterDataArray = new[] { dungeon };
				DungeonsMasterManager.GetInstance().SetMasterDataObjectAdd(dungeons);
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
