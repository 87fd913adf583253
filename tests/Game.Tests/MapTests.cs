using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MapTests
	{
		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// Runs frames until the log shows the text the given number of times (or the limit passes).
		static void RunUntil(StringWriter log, string text, int count, int limit)
		{
			for (int run = 0; run < limit && log.ToString().Split(text).Length <= count; run += 10) {
				GameHost.Program.RunFrames(10);
			}
			GameHost.Program.RunFrames(10);
		}

		// The player's taps on the message window (the first may only finish its text) until the title reloads.
		static void TapMessageWindowUntilReload(StringWriter log)
		{
			int reloads = log.ToString().Split("*** App.ReloadScene ***").Length;
			for (int run = 0; run < 600 && log.ToString().Split("*** App.ReloadScene ***").Length == reloads; run += 5) {
				if (DialogController.GetInstance().dialogUI.didPressMessageWindowDelegate != null) {
					GameHost.Program.Command("send SystemWindow01(Clone) OnTapArea");
				}
				GameHost.Program.RunFrames(5);
			}
		}

		[Fact]
		public void ANewSaveFetchesTheMapBundleOnceDownloadsAreOnAndTheFloorLoadsFromIt()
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
			string firstBoot;
			TileInfo[,] map;
			try {
				// A new save: the title fetches the Lua list and its files, but not the asset-bundle list.
				GameHost.Program.Boot(1536, 2048);
				RunUntil(log, "requests[6]:UpdateContentsCheck", 2, 600);
				firstBoot = log.ToString();

				// What the room's first event does on such a save (EventSequenceFunctions.ExecuteEventLua, no event listed
				// in Texts/NecessaryEventNamesListUntilTutorial): downloads on and saved; the title reloads on the tap.
				SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle = true;
				PlayerParamsManager.GetInstance().Save();
				TapMessageWindowUntilReload(log);
				RunUntil(log, "[DOWNLOAD:DONE] fileName:ScriptableObjectBundlesForAndroid.zip", 1, 600);
				// After the download the title reloads; the next title loads the bundle it keeps.
				TapMessageWindowUntilReload(log);
				RunUntil(log, "requests[7]", 1, 600);

				PlayerParamsManager.GetInstance().updateDungeonSelected("Dungeon_101", "Dungeon_101");
				map = MapLoader.GetInstance().LoadMapData("Dungeon_101", 1, MapLoader.eFloorType.Normal, null, null, null);
			}
			finally {
				Console.SetOut(stdout);
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", oldUrl);
				server.Stop();
				SaveDataManager.RemoveInstance();
			}
			Assert.Contains("[GameServer] GET /files/lua/Update.zip 200", firstBoot);
			Assert.DoesNotContain("DownloadAssetBundleInfoForAndroid", firstBoot);
			Assert.Contains("[GameServer] GET /files/DownloadAssetBundleInfoForAndroid.zip 200", log.ToString());

			// Map_101_1: a 5x5 floor with the start, the goal and the objects the loader set up from the masters.
			Assert.Equal(5, map.GetLength(0));
			Assert.Equal(5, map.GetLength(1));
			Assert.Equal(TileInfo.eType.Start, map[4, 0].type);
			Assert.Equal(TileInfo.eType.Goal, map[0, 4].type);
			Assert.Equal("Monster_Slime", ((TileEnemyInfo)map[1, 1].objectInfo).status.monsterID);
			Assert.Equal("PotionP", map[2, 2].objectInfo.objectID);
			Assert.IsType<TileTreasureInfo>(map[3, 1].objectInfo);
			Assert.Equal("Trap_Spike", ((TileTrapInfo)map[1, 3].objectInfo).master.trapID);
			Assert.Equal(TileInfo.eWall.Blocked, map[2, 0].right);
		}

		[Fact]
		public void AWarpSpecialFloorReadsItsOwnMapItsChestFromTheRewardTableAndItsTrapHiddenAsTheMasterSays()
		{
			// The game up to its title state (the dungeon ID is read through App's state).
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			string url = "http://127.0.0.1:" + FreePort() + "/";
			GameServer.Server server = GameServer.Server.Start(url, Path.Combine(folder, "server"));
			string oldUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
			PlayerLoop.SetDataPaths(Path.Combine(folder, "persistent"), Path.Combine(folder, "caches"), null, null);
			string readMapID = null;
			TileInfo[,] map;
			try {
				GameHost.Program.Boot(1536, 2048);
				for (int run = 0; run < 300 && (App.GetInstance() == null || App.GetInstance().GetCurrentSubState() == null); run += 10) {
					GameHost.Program.RunFrames(10);
				}
				PlayerParamsManager.GetInstance().updateDungeonSelected("Dungeon_101", "Dungeon_101");
				// The common master names Map_101_2 for warp floors and Map_103_2 for special warp floors.
				DungeonMapObject maps = new DungeonMapObject();
				maps.keys = new string[] { "Map_101_2", "Map_103_2" };
				maps.values = new string[] {
					"0|0|Start|Pass|Pass|Pass|Pass,1|0|Goal|Pass|Pass|Pass|Pass,",
					"0|0|Start|Pass|Pass|Pass|Pass,1|0|Treasure|Pass|Pass|Pass|Pass|Random,2|0|Trap|Pass|Pass|Pass|Pass|Trap_Pitfall|null|false,",
				};
				DungeonMapManager.GetInstance().SetDungeonMapObjectAdd(maps);
				// A table whose only box is platinum.
				SaveData.RewardTreasureBoxTableInfo table = new SaveData.RewardTreasureBoxTableInfo();
				table.rarityDictionary = new Dictionary<string, int> { { "0", 0 }, { "1", 0 }, { "2", 0 }, { "3", 1 } };
				table.treasureIndexList = new List<int> { 3 };

				map = MapLoader.GetInstance().LoadMapData("Dungeon_101", 2, MapLoader.eFloorType.WarpSpecial, null, id => readMapID = id, null,
					rewardTreasureBoxTableInfo: table, dungeonLevel: 1);
			}
			finally {
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", oldUrl);
				server.Stop();
				SaveDataManager.RemoveInstance();
			}

			Assert.Equal("Map_103_2", readMapID);
			Assert.Equal(TileTreasureInfo.eRare.Platinum, ((TileTreasureInfo)map[0, 1].objectInfo).rare);
			Assert.True(((TileTrapInfo)map[0, 2].objectInfo).isHidden);
		}
	}
}
