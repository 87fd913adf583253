using Xunit;

namespace Game.Tests
{
	public class TitleDataTests
	{
		// Boots a new install against the server stand-in until the title's master step has read the lists.
		static void BootWithServer()
		{
			using (TestGame game = TestGame.Boot(true, 60)) {
				game.FramesUntil(() => game.log.Contains("App UpdateTweetAccountBanListRequest"), 600);
			}
		}

		[Fact]
		public void EnteredPresentSpellsResolveToTheirMasterRows()
		{
			BootWithServer();

			// The item spell gives its row's item, the server's spell list its own row beside the master's; the
			// dungeon spell's lock dungeon is built from the lock master parts.
			string itemSpellId = PresentItemSpellMasterManager.GetInstance().GetPresentItemSpellId(Utility.AdjustLockDungeonSpellString("おにぎりください"));
			Assert.Equal("PresentItemSpell_001", itemSpellId);
			PresentItemSpellResult item = PresentItemSpellMasterManager.GetInstance().GetPresentItemSpellResult(itemSpellId);
			Assert.Equal("SpecialDrop_Onigiri", item.bonus.itemId);
			Assert.Equal(3, item.bonus.itemNum);
			string listedSpellId = PresentItemSpellMasterManager.GetInstance().GetPresentItemSpellId("おにぎりをどうぞ");
			Assert.Equal("onigiri1", PresentItemSpellMasterManager.GetInstance().GetPresentItemSpellResult(listedSpellId).bonus.itemId);

			string dungeonSpellId = PresentDungeonSpellMasterManager.GetInstance().GetPresentDungeonSpellId(Utility.AdjustLockDungeonSpellString("ひみつのだんじょん"));
			Assert.Equal("PresentDungeonSpell_001", dungeonSpellId);
			PresentDungeonSpellResult dungeon = PresentDungeonSpellMasterManager.GetInstance().GetPresentDungeonSpellResult(dungeonSpellId);
			DungeonsMasterData lockDungeon = DungeonsMasterManager.GetInstance().GetMasterData(dungeon.bonus.dungeonId);
			Assert.NotNull(lockDungeon);
			Assert.Equal(2, lockDungeon.rare);
		}
	}
}
