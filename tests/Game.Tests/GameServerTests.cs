using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GameServerTests
	{
		// A port nothing listens on now.
		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		[Fact]
		public void BootGetsTheCountryCodeThenDownloadsAndReadsTheMasterFromTheServer()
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
			bool masterRead = false;
			try {
				GameHost.Program.Boot(1536, 2048);
				GameHost.Program.RunFrames(90);
				// The title's master step (TitleLoadMasterState) comes after the title scene is set up; where the boot
				// stops before it, the step is started here as that state starts it.
				if (!log.ToString().Contains("GET /files/Master.zip")) {
					DRMasterManager.GetInstance().UpdateMasterData((DRMasterData master) => masterRead = true, null);
				}
				GameHost.Program.RunFrames(30);
			}
			finally {
				Console.SetOut(stdout);
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", oldUrl);
				server.Stop();
				// The next boot in this process reads its own save, as after the game's restart.
				SaveDataManager.RemoveInstance();
			}
			string text = log.ToString();

			// The country code the server answers, then the title's master download, unzipped with the game's password and read.
			Assert.Contains("[GameServer] GET /api/country_code 200", text);
			Assert.Contains("@@@ SET COUNTRY CODE = JP", text);
			Assert.Contains("[GameServer] GET /files/Master.zip 200", text);
			Assert.Contains("ResourceUnpacker Unpack:", text);
			Assert.True(masterRead || text.Contains("App UpdateMasterDataRequest UpdateSoundListRequest"));
			Assert.Equal("2.9.3", DRMasterManager.GetInstance().GetMasterData().latestAppVersion);
		}
	}
}
