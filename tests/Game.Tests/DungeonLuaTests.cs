using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonLuaTests
	{
		// A fresh Lua state whose scripts are copied anew into this boot's data folder.
		static void ResetLua()
		{
			if (MelteRen.IsInitialized()) {
				MelteRen.GetInstance().ResetAll();
			}
		}

		// Boots the host, then loads the boot Lua (files and the LuaCode master's BOOT blocks) as the title does.
		static void Boot()
		{
			TextWriter stdout = Console.Out;
			Console.SetOut(new StringWriter());
			PlayerLoop.SetDataPaths(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), null, null, null);
			ResetLua();
			try {
				GameHost.Program.Boot(1536, 2048);
				GameHost.Program.RunFrames(30);
				App.GetInstance().ChangeSubState("TitleState");
				GameHost.Program.RunFrames(60);
			}
			finally {
				Console.SetOut(stdout);
			}
		}

		// As the room starts a run: ChangeLevel loads the dungeon's LuaCode block, then its floor handlers
		// set the move and boss-lose events the run looks up, and the server master's common event plays on
		// entering an event dungeon's floor.
		[Fact]
		public void ChangeLevelAndFloorRunTheDungeonsEventBlock()
		{
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			GameServer.Server server = GameServer.Server.Start(url, Path.Combine(folder, "server"));
			string oldUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
			StringWriter log = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(log);
			PlayerLoop.SetDataPaths(Path.Combine(folder, "persistent"), Path.Combine(folder, "caches"), null, null);
			ResetLua();
			try {
				GameHost.Program.Boot(1536, 2048);
				GameHost.Program.RunFrames(90);
				if (!log.ToString().Contains("GET /files/Master.zip")) {
					DRMasterManager.GetInstance().UpdateMasterData(null, null);
				}
				GameHost.Program.RunFrames(30);
				bool loaded = false;
				App.GetInstance().LoadNecessaryLuaFileRequest(() => { loaded = true; }, null);
				for (int i = 0; i < 120 && !loaded; i++) {
					GameHost.Program.RunFrames(1);
				}
				Assert.True(loaded);

				MelteRen lua = MelteRen.GetInstance();
				EventSequenceFunctions events = EventSequenceFunctions.GetInstance();
				PlayerParamsManager player = PlayerParamsManager.GetInstance();

				Assert.True(lua.ChangeLevel("Dungeon_101"));
				lua.ChangeFloor("Dungeon_101", 0);
				player.updateDungeonSelected("Dungeon_101", "Dungeon_101");
				Assert.Equal(string.Empty, events.GetDungeonPlayerMovedEventID(new Vector2(2, 2)));
				Assert.True(lua.InitFloor(MapLoader.eFloorType.Dungeon, 1));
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
				Assert.DoesNotContain("DungeonEventSub_EventEnter", log.ToString());

				// The common event's time window is checked against the server's time, as the room has it.
				bool timed = false;
				player.ForceUpdateUnixTime(() => timed = true);
				for (int i = 0; i < 60 && !timed; i++) {
					GameHost.Program.RunFrames(1);
				}
				Assert.True(lua.ChangeLevel("Dungeon_EventSlime"));
				player.updateDungeonSelected("Dungeon_EventSlime", "Dungeon_EventSlime");
				lua.ChangeFloor("Dungeon_EventSlime", 1);
				GameHost.Program.RunFrames(5);
				Assert.Contains("ExecuteEventLua cfuncname:DungeonEvent.DungeonEventSub_EventEnter.OnEnter", log.ToString());
				Assert.False(events.isPlaying);
			}
			finally {
				Console.SetOut(stdout);
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", oldUrl);
				server.Stop();
				SaveDataManager.RemoveInstance();
			}
			Assert.DoesNotContain("[Error] [string", log.ToString());
		}

		// The dungeon hero's stats come from the boot's level table, each level reached at the sum of the
		// nextExp of the levels below it; a monster's AI names the skill it attacks with.
		[Fact]
		public void PlayerLevelsFromTheLevelTableAndMonsterAIsNameTheirSkills()
		{
			Boot();
			try {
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
			finally {
				// The next boot in this process reads its own save.
				SaveDataManager.RemoveInstance();
			}
		}
	}
}
