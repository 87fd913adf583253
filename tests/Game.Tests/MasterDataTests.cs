/*
 * Boots the game without the server and checks the master tables it loaded: the dungeon list,
 * monsters, items and equipment, and that ids named in one table resolve in the others.
 */
using Xunit;

namespace Game.Tests
{
	public class MasterDataTests
	{
		// App's master loads at boot give the shipped rows, and the ids one table names exist in the others.
		[Fact]
		public void BootLoadsTheMasterRowsAndTheirReferencesResolve()
		{
			using (TestGame game = TestGame.Boot(false, 30)) {
				Assert.Contains("[Profiler] App_LoadExchangeItemMasterManager", game.log);

				// As TitleLoadMasterState.InitAfterLoadMaster does.
				DungeonsMasterManager dungeons = DungeonsMasterManager.GetInstance();
				// The dungeon list is filled here, before the list queries below read it.
				dungeons.LoadDungeonsListData();
				// The keys are compared in order, so an added, removed or reordered row fails
				// here.
				Assert.Equal(new[] { "Dungeon_101", "Dungeon_103", "Dungeon_EventSlime", "Dungeon_Yamanote_Shibuya", "Type_01" }, dungeons.GetDungeonsListKeyArray());
				Assert.True(dungeons.GetDungeonsListData("Dungeon_EventSlime").isEvent);
				Assert.Equal(3, MonsterMasterManager.GetInstance().GetCollectionMonsterNum());
				Assert.NotNull(ItemMasterManager.GetInstance().GetMasterData(PlayerParamsManager.ONIGIRI_ID));

				// A lock dungeon is built from its type, bonus and rarity rows.
				DungeonsMasterData lockDungeon = dungeons.GetMasterData("Dungeon_Lock_0111");
				Assert.Equal(3, lockDungeon.floorMax);
				Assert.Equal("Dungeon_Lock_Type_01", lockDungeon.id);

				// Each dungeon, the lock one built from its rows included, needs a map ID per
				// floor, a monster row behind every monster group and contents for every big
				// silver reward item.
				foreach (string id in new[] { "Dungeon_101", "Dungeon_103", "Dungeon_EventSlime", "Dungeon_Lock_0111" }) {
					DungeonsMasterData dungeon = dungeons.GetMasterData(id);
					FloorInfo floors = dungeon.GetFloorInfo();
					// The id is the assertion's message, so a failure names the dungeon.
					Assert.True(floors.floorMapIDs.Length >= dungeon.floorMax, id);
					foreach (string groupID in floors.floorMonsterGroupIDs) {
						string monsterID = MonsterGroupMasterManager.GetInstance().GetMasterData(groupID).GetMonsterID();
						Assert.NotNull(MonsterMasterManager.GetInstance().GetMasterData(monsterID));
					}
					foreach (RewardItemInfo reward in dungeon.rewardItemInfoList) {
						foreach (string itemID in reward.bigRewardSilverItemIDs) {
							Assert.NotEqual("", TreasureContentsMasterManager.GetInstance().GetContentsID(itemID));
						}
					}
				}

				// The set equipment names the four starting pieces.
				MatchEquipmentData set = EquipmentsMasterManager.GetInstance().GetMatchEquipmentData("Match_First");
				foreach (string equipID in set.matchEquipItemIDs) {
					Assert.NotNull(EquipmentsMasterManager.GetInstance().GetMasterData(equipID));
				}
				Assert.NotNull(BonusItemMasterManager.GetInstance().GetMasterData("Bonus_Invite"));
				// The tweet bonus dungeon's number, prefixed with Dungeon_Lock_, must name a
				// dungeon in the master.
				Assert.NotNull(dungeons.GetMasterData("Dungeon_Lock_" + BonusDungeonMasterManager.GetInstance().GetMasterData("BonusDungeon_Tweet").no));
			}
		}
	}
}
