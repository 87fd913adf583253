using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RoomTests
	{
		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// Runs frames as the player does until the condition holds.
		static void RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !condition(); i++) {
				GameHost.Program.RunFrames(1);
			}
			Assert.True(condition());
		}

		// A window takes its button once it has opened: the press is repeated a few frames apart until it took.
		static void PressUntil(string command, Func<bool> done)
		{
			for (int i = 0; i < 30 && !done(); i++) {
				GameHost.Program.Command(command);
				GameHost.Program.RunFrames(10);
			}
			Assert.True(done());
		}

		static string SubState(StateMachine state)
		{
			return state == null || state.GetCurrentSubState() == null ? null : state.GetCurrentSubState().name;
		}

		// The screen point the room's UI camera shows a UI point at.
		static string ScreenPoint(float x, float y)
		{
			return (x * Screen.height / 1136f + Screen.width / 2f) + " " + (y * Screen.height / 1136f + Screen.height / 2f);
		}

		// From a new install against the server: the Lua download and restart, the agreement, the present, tap to
		// start; the room enters through OnEnterToHome, which adds Alrelin and the furniture, and a tap on the desk
		// opens the main menu through RoomIdleState's raycast, a tap beside it closes the menu again.
		[Fact]
		public void TitleTapEntersTheRoomWithItsActorsAndATapOnTheFurnitureOpensTheMainMenu()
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
			if (MelteRen.IsInitialized()) {
				MelteRen.GetInstance().ResetAll();
			}
			try {
				GameHost.Program.Boot(1536, 2048);
				GameHost.Program.RunFrames(30);
				// The downloaded Lua asks for a restart in a window once the contents check is done.
				RunUntil(() => log.ToString().Contains("requests[6]:UpdateContentsCheck") && App.GetInstance().httpRequestState == App.eHttpRequestState.Done, 600);
				PressUntil("send SystemWindow01(Clone) OnTapArea", () => log.ToString().Contains("Loaded scene druyoro_reload"));
				RunUntil(() => SystemUIController.GetInstance() != null && SystemUIController.GetInstance().IsShowWebView(), 600);
				// A save that already holds this device's UUID, as the fraud check expects of a returning player.
				SaveDataManager.GetInstance().UUID = InAppPurchasePlugin.GetUUId();
				GameHost.Program.Command("send SystemUIController OnPressLeftButtonCallback");
				// The server's present for every player comes in a window.
				RunUntil(() => log.ToString().Contains("WarningWindow_Present_000"), 600);
				PressUntil("send SystemUIController OnPressWarningWindowButton", () => log.ToString().Contains("requests[13]"));
				RunUntil(() => SubState(TitleState.GetInstance()) == "TitleIdleState", 600);
				// The title takes taps once its start button is active.
				GameHost.Program.RunFrames(60);
				GameHost.Program.Command("touch " + ScreenPoint(0, 300));
				RunUntil(() => SubState(RoomState.GetInstance()) == "RoomIdleState", 600);

				Assert.Equal("ng_YR_Desk(Clone)", ActorManager.GetInstance().GetActor("desk").GetActorObj().name);
				Assert.True(ActorManager.GetInstance().GetActor("desk").GetActorObj().activeInHierarchy);
				Assert.NotNull(ActorManager.GetInstance().GetActor("alrelin"));

				GameHost.Program.Command("touch " + ScreenPoint(70, -40));
				RunUntil(() => SubState(RoomState.GetInstance()) == "RoomMainMenuState", 30);
				RunUntil(() => SubState(RoomState.GetInstance().GetCurrentSubState()) == "RoomMainMenuIdleState", 30);
				Assert.Equal("ぼうけん", RoomViewController.GetInstance().GetMainMenuWindowView().menuBtn.GetComponentInChildren<UILabel>().text);

				GameHost.Program.Command("touch " + ScreenPoint(-20, -268));
				RunUntil(() => SubState(RoomState.GetInstance()) == "RoomIdleState", 30);
			}
			finally {
				Console.SetOut(stdout);
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", oldUrl);
				server.Stop();
				SaveDataManager.RemoveInstance();
			}
			Assert.Contains("RoomMainMenuIdleState HideMainMenu selectedGameObject.name:BlockCollision", log.ToString());
			Assert.DoesNotContain("[Error] [string", log.ToString());
		}
	}
}
