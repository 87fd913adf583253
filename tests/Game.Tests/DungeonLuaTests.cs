using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonLuaTests
	{
		// As the room starts a run: ChangeLevel loads the dungeon's LuaCode block, then its floor handlers
		// set the move and boss-lose events the run looks up, and the server master's common event plays on
		// entering an event dungeon's floor.
		[Fact]
		public void ChangeLevelAndFloorRunTheDungeonsEventBlock()
		{
			using (TestGame game = TestGame.Boot(true, 90)) {
				if (!game.log.Contains("GET /files/Master.zip")) {
					DRMasterManager.GetInstance().UpdateMasterData(null, null);
				}
				game.Frames(30);
				bool loaded = false;
				App.GetInstance().LoadNecessaryLuaFileRequest(() => { loaded = true; }, null);
				Assert.True(game.FramesUntil(() => loaded, 120));

				MelteRen lua = MelteRen.GetInstance();
				EventSequenceFunctions events = EventSequenceFunctions.GetInstance();
				PlayerParamsManager player = PlayerParamsManager.GetInstance();

				Assert.True(lua.ChangeLevel("Dungeon_101"));
				Assert.Equal(string.Empty, events.GetDungeonPlayerMovedEventID(new Vector2(2, 2)));
				Assert.True(lua.ChangeFloor("Dungeon_101", 0));
				player.updateDungeonSelected("Dungeon_101", "Dungeon_101");
				Assert.Equal("DungeonEvent.Dungeon_101_Coin", events.GetDungeonPlayerMovedEventID(new Vector2(2, 2)));
				Assert.Equal(string.Empty, events.GetDungeonPlayerMovedEventID(new Vector2(1, 2)));

				// A new run starts with no events set.
				Assert.True(lua.ChangeLevel("Dungeon_103"));
				player.updateDungeonSelected("Dungeon_103", "Dungeon_103");
				Assert.Equal(string.Empty, events.GetDungeonPlayerMovedEventID(new Vector2(2, 2)));
				Assert.False(lua.ChangeFloor("Dungeon_103", 1));
				Assert.Equal(string.Empty, events.GetDungeonBossLoseEventID());
				Assert.True(lua.ChangeFloor("Dungeon_103", 3));
				Assert.Equal("DungeonEvent.Dungeon_103_BossLose", events.GetDungeonBossLoseEventID());
				Assert.DoesNotContain("DungeonEventSub_EventEnter", game.log);

				// The common event's time window is checked against the server's time, as the room has it.
				bool timed = false;
				player.ForceUpdateUnixTime(() => timed = true);
				game.FramesUntil(() => timed, 60);
				Assert.True(lua.ChangeLevel("Dungeon_EventSlime"));
				player.updateDungeonSelected("Dungeon_EventSlime", "Dungeon_EventSlime");
				lua.ChangeFloor("Dungeon_EventSlime", 1);
				game.Frames(5);
				Assert.Contains("ExecuteEventLua cfuncname:DungeonEvent.DungeonEventSub_EventEnter.OnEnter", game.log);
				Assert.False(events.isPlaying);
				Assert.DoesNotContain("[Error] [string", game.log);
			}
		}

		// The dungeon hero's stats come from the boot's level table, each level reached at the sum of the
		// nextExp of the levels below it; a monster's AI names the skill it attacks with.
		[Fact]
		public void PlayerLevelsFromTheLevelTableAndMonsterAIsNameTheirSkills()
		{
			// The boot Lua (files and the LuaCode master's BOOT blocks), loaded as the title does.
			using (TestGame game = TestGame.Boot(false, 30)) {
				App.GetInstance().ChangeSubState("TitleState");
				game.Frames(60);
				GamePlayerStatus player = new GamePlayerStatus();
				Assert.Equal(1, player.level);
				Assert.Equal(20, player.GetCurrentMaxHP());
				Assert.True(player.AppExp(10));
				Assert.Equal(2, player.level);
				Assert.Equal(25, player.GetCurrentMaxHP());
				Assert.False(player.AppExp(19));
				Assert.True(player.AppExp(1));
				Assert.Equal(3, player.level);
				Assert.Equal(30, InGamePlayerStatusMaster.GetInstance().GetPlayerStatusWithLevel(3).exp);

				GameEnemyStatus goblin = new GameEnemyStatus("Monster_GoblinNormal", "Monster_0_0");
				string skillID = goblin.GetOnAttackSkillName();
				Assert.Equal("Skill_GoblinAttack", skillID);
				SkillMasterData skill = SkillMasterManager.GetInstance().GetMasterData(skillID);
				Assert.Equal(SkillMasterData.eType.PhysicalAttack, skill.type);
				Assert.Equal(SkillMasterData.eAttribute.Physical, skill.attribute);
			}
		}
	}
}
