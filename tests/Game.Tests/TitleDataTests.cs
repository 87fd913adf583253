using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TitleDataTests
	{
		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// Boots a new install against the server stand-in until the title's master step has read the shop list
		// (at most 20 s), then asks the store for the products as the title does.
		static StringWriter BootWithServer()
		{
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			string url = "http://127.0.0.1:" + FreePort() + "/";
			GameServer.Server server = GameServer.Server.Start(url, Path.Combine(folder, "server"));
			string oldUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
			StringWriter log = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(log);
			PlayerLoop.SetDataPaths(Path.Combine(folder, "persistent"), Path.Combine(folder, "caches"), null, null);
			try {
				GameHost.Program.Boot(1080, 1920);
				GameHost.Program.RunFrames(60);
				for (int i = 0; i < 20 && !log.ToString().Contains("App UpdateTweetAccountBanListRequest"); i++) {
					GameHost.Program.RunFrames(30);
				}
				// The title's InitAfterLoadMaster asks the store for the shop's products (TitleLoadMasterState).
				InAppPurchasePlugin.LoadProducts(ShopItemMasterManager.GetInstance().GetProducts());
				GameHost.Program.RunFrames(10);
			}
			finally {
				Console.SetOut(stdout);
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", oldUrl);
				server.Stop();
				SaveDataManager.RemoveInstance();
			}
			return log;
		}

		[Fact]
		public void ShopListFromTheServerGetsTheStoreCatalogsNamesAndPrices()
		{
			string text = BootWithServer().ToString();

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
