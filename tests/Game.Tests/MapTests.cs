using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class MapTests
	{
		// Runs frames until the log shows the text the given number of times (or the limit passes).
		static void RunUntil(TestGame game, string text, int count, int limit)
		{
			game.FramesUntil(() => game.log.Split(text).Length > count, limit);
			game.Frames(10);
		}

		[Fact]
		public void ANewSaveFetchesTheMapBundleOnceDownloadsAreOnAndTheFloorLoadsFromIt()
		{
			string firstBoot;
			string log;
			TileInfo[,] map;
			// A new save: the title fetches the Lua list and its files, but not the asset-bundle list.
			using (TestGame game = TestGame.Boot(true, 0)) {
				RunUntil(game, "requests[6]:UpdateContentsCheck", 2, 600);
				firstBoot = game.log;

				// What the room's first event does on such a save (EventSequenceFunctions.ExecuteEventLua, no event listed
				// in Texts/NecessaryEventNamesListUntilTutorial): downloads on and saved; the title reloads on the tap.
				SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle = true;
				PlayerParamsManager.GetInstance().Save();
				DungeonRunTests.TapUntilReload(game);
				RunUntil(game, "[DOWNLOAD:DONE] fileName:ScriptableObjectBundlesForAndroid.zip", 1, 600);
				// After the download the title reloads; the next title loads the bundle it keeps.
				DungeonRunTests.TapUntilReload(game);
				RunUntil(game, "requests[7]", 1, 600);

				PlayerParamsManager.GetInstance().updateDungeonSelected("Dungeon_101", "Dungeon_101");
				map = MapLoader.GetInstance().LoadMapData("Dungeon_101", 1, MapLoader.eFloorType.Normal, null, null, null);
				log = game.log;
			}
			Assert.Contains("[GameServer] GET /files/lua/Update.zip 200", firstBoot);
			Assert.DoesNotContain("DownloadAssetBundleInfoForAndroid", firstBoot);
			Assert.Contains("[GameServer] GET /files/DownloadAssetBundleInfoForAndroid.zip 200", log);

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
			string readMapID = null;
			TileInfo[,] map;
			using (TestGame game = TestGame.Boot(true, 0)) {
				game.FramesUntil(() => App.GetInstance() != null && App.GetInstance().GetCurrentSubState() != null, 300);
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

			Assert.Equal("Map_103_2", readMapID);
			Assert.Equal(TileTreasureInfo.eRare.Platinum, ((TileTreasureInfo)map[0, 1].objectInfo).rare);
			Assert.True(((TileTrapInfo)map[0, 2].objectInfo).isHidden);
		}
	}
}
