using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonTreasureTests
	{
		// A chest: the tutorial's first floor has one at 3/1; a line over it (past the potion at 2/2, round the
		// slimes and the trap) walks onto it, the treasure state opens it and the player carries it from the run.
		[Fact]
		public void ALineOverTheChestOpensIt()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				GameState gameState = GameState.GetInstance();
				TileTreasureInfo chest = (TileTreasureInfo)gameState.GetCurrentMapData()[3, 1].objectInfo;
				List<string> states = DungeonFightTests.Charge(game, new string[] { "4/1", "3/1", "3/2", "2/2", "2/3", "2/4", "1/4" });
				Assert.True(DungeonFightTests.RunUntil(game, states, () => gameState.GetPlayer().GetAllAcquisitionTreasure(chest.rare) == 1, 900));
				Assert.Contains("GameChargePlayerGetTreasureState", states);
			}
		}

		// The harmless mistake: a finger put down on a tile that is not the start door and dragged on draws no
		// line; the finger off the screen charges nothing and the drag waits on.
		[Fact]
		public void ADragStartedAwayFromThePlayerIsRefused()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				GameState gameState = GameState.GetInstance();
				int hp = gameState.GetPlayer().status.currentHP;
				Vector2 start = gameState.GetPlayer().status.GetCurrentIndex();
				game.Frames(30);
				game.Command("send 3/2/FloorPanel(Clone) OnPress true");
				game.Frames(2);
				foreach (string tile in new string[] { "2/2", "2/3", "2/4", "1/4" }) {
					game.Command("send " + tile + "/FloorPanel(Clone) OnDragOver");
					game.Frames(2);
				}
				game.Command("send 0/4/FloorObject_Goal(Clone) OnDragOver");
				game.Frames(2);
				game.Command("touch 500 500");
				List<string> states = new List<string>();
				DungeonFightTests.RunUntil(game, states, () => false, 200);
				Assert.Equal(new List<string> { "GameDragLineState" }, states);
				Assert.DoesNotContain("Dungeon_101_1_ChargeStart", game.log);
				Assert.Equal(start, gameState.GetPlayer().status.GetCurrentIndex());
				Assert.Equal(hp, gameState.GetPlayer().status.currentHP);
			}
		}
	}
}
