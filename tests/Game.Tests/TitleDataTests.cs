using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class TitleDataTests
	{
		// Boots a new install against the server stand-in until the title's master step has read the shop list
		// (at most 20 s), then asks the store for the products as the title does.
		static string BootWithServer()
		{
			using (TestGame game = TestGame.Boot(true, 60)) {
				game.FramesUntil(() => game.log.Contains("App UpdateTweetAccountBanListRequest"), 600);
				// The title's InitAfterLoadMaster asks the store for the shop's products (TitleLoadMasterState).
				InAppPurchasePlugin.LoadProducts(ShopItemMasterManager.GetInstance().GetProducts());
				game.Frames(10);
				return game.log;
			}
		}

		[Fact]
		public void ShopListFromTheServerGetsTheStoreCatalogsNamesAndPrices()
		{
			string text = BootWithServer();

			// The store is asked for the shop's products under the product domain, and each answer is merged by its id.
			Assert.Contains("[MainActivity] loadProductList app.onigiri15ex,app.ducks: 2 products", text);
			Dictionary<string, ShopItemData> shop = ShopItemManager.GetInstance().GetShopItemDictionary();
			Assert.Equal("15 Rice Balls (event)", shop["ShopItem_Onigirix15ex"].name);
			Assert.Equal(1200.0, shop["ShopItem_Onigirix15ex"].priceForCurrency);
			Assert.Equal("Ducks Set", shop["ShopItem_Ducks"].name);
			Assert.Equal(600.0, shop["ShopItem_Ducks"].priceForCurrency);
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
