using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Boots the game as the host does, as a new install: its own data folder, the boot test's screen (the game
	// keeps the first screen it sees for the process), the log captured, and the game server stand-in in-process
	// on a free port when asked. Dispose puts the process back for the next boot.
	public sealed class TestGame : IDisposable
	{
		readonly StringWriter m_log = new StringWriter();
		// The server stand-in logs from its own threads: the log is written through one lock and read under it.
		readonly TextWriter m_logWriter;
		readonly TextWriter m_stdout = Console.Out;
		readonly string m_serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		GameServer.Server m_server;

		public readonly string folder;

		TestGame(string folder)
		{
			this.folder = folder ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			m_logWriter = TextWriter.Synchronized(m_log);
		}

		public string log
		{
			get { lock (m_logWriter) { return m_log.ToString(); } }
		}

		// serverData: the server's data folder of an earlier boot (its data transfers), else its own (its country
		// from GAME_SERVER_COUNTRY as the server's own start reads it);
		// serverContent: content other than the shipped one; folder: an earlier boot's folder, to start again on its data.
		public static TestGame Boot(bool withServer, int frames, string serverData = null, string serverContent = null, string folder = null)
		{
			TestGame game = new TestGame(folder);
			if (withServer) {
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
				probe.Stop();
				game.m_server = GameServer.Server.Start(url, serverData ?? Path.Combine(game.folder, "server"), Environment.GetEnvironmentVariable("GAME_SERVER_COUNTRY") ?? "JP", contentFolder: serverContent);
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
			}
			// The earlier game's process ends: nothing of it, such as a kept request's coroutine, runs on into this one.
			PlayerLoop.Unload();
			Console.SetOut(game.m_logWriter);
			PlayerLoop.SetDataPaths(Path.Combine(game.folder, "persistent"), Path.Combine(game.folder, "caches"), null, null);
			ClearSingletons();
			GameHost.Program.Boot(1536, 2048);
			game.Frames(frames);
			return game;
		}

		// As in a new process: the game's singletons (a static field of its own class, named after the instance)
		// are made anew on their next use.
		static void ClearSingletons()
		{
			// The crash reporter starts once a process.
			typeof(SmartBeat.SmartBeatBehaviour).GetField("m_bInitialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
			if (MelteRen.IsInitialized()) {
				MelteRen.GetInstance().ResetAll();
			}
			foreach (Type type in typeof(App).Assembly.GetTypes()) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral && field.Name.ToLowerInvariant().Contains("instance") && !type.ContainsGenericParameters) {
						field.SetValue(null, null);
					}
				}
			}
		}

		public void Frames(int count)
		{
			GameHost.Program.RunFrames(count);
		}

		// A line of the host's input.
		public void Command(string line)
		{
			GameHost.Program.Command(line);
		}

		// Runs frames until the condition holds, at most the given count; tells whether it held.
		public bool FramesUntil(Func<bool> condition, int most)
		{
			for (int i = 0; i < most; i++) {
				if (condition()) {
					return true;
				}
				Frames(1);
			}
			return condition();
		}

		// A window takes its button once it has opened: the press is repeated a few frames apart until it took.
		public bool PressUntil(string command, Func<bool> done)
		{
			for (int i = 0; i < 30 && !done(); i++) {
				Command(command);
				Frames(10);
			}
			return done();
		}

		// The active sub-state of a state machine, by name.
		public static string SubState(StateMachine state)
		{
			return state == null || state.GetCurrentSubState() == null ? null : state.GetCurrentSubState().name;
		}

		// The screen point at which the room's UI camera shows a UI point.
		public static string ScreenPoint(float x, float y)
		{
			return (x * Screen.height / 1136f + Screen.width / 2f) + " " + (y * Screen.height / 1136f + Screen.height / 2f);
		}

		// A message window, once its text is out and it takes a tap.
		public static bool WindowShown(TestGame game)
		{
			if (GameObject.Find("SystemWindow01(Clone)") == null) {
				return false;
			}
			game.Frames(30);
			return true;
		}

		// The first run as the player makes it: the update content downloads, its window is tapped, the scene
		// reloads; the terms are accepted (the player's ID may be given first, as the lists checked next hold
		// one); the present every player gets is taken; then the title idles.
		public static TestGame BootToTitle(string userID = null, string serverData = null)
		{
			TestGame game = Boot(true, 30, serverData);
			Assert.True(game.FramesUntil(() => WindowShown(game), 600));
			Assert.Contains("ResourceUnpacker Unpack:" + FileUtility.cachesFolder + "Update.zip", game.log);
			game.Command("send SystemWindow01(Clone) OnTapArea");
			Assert.True(game.FramesUntil(() => game.log.Contains("ShowWithURL:" + ServerInfo.WebViewAgreementURL), 600));
			if (userID != null) {
				SaveDataManager.GetInstance().PersistentData.userID = userID;
			}
			game.Command("send SystemUIController OnPressLeftButtonCallback");
			if (userID != null) {
				return game;
			}
			Assert.True(game.FramesUntil(() => game.log.Contains("WarningWindow_Present_000"), 300));
			game.Frames(30);
			game.Command("send SystemUIController OnPressWarningWindowButton");
			// The title's buttons are out.
			Assert.True(game.FramesUntil(() => App.GetInstance().GetActiveState().name == "TitleIdleState" && RoomViewController.GetInstance().onPressNewsButtonCallback != null, 600));
			return game;
		}

		// From the title, tap to start into the room's idle state.
		public static TestGame BootToRoom()
		{
			TestGame game = BootToTitle();
			// The title takes taps once its start button is active.
			game.Frames(60);
			EnterRoom(game);
			return game;
		}

		// The title's start tap into the room. The first entry turns the asset-bundle downloads on (Home.lua): the room's
		// window is tapped, the game reloads and downloads them, and the title is tapped into the room again.
		internal static void EnterRoom(TestGame game)
		{
			game.Command("touch " + ScreenPoint(0, 300));
			DungeonRunTests.TapUntilReload(game);
			game.FramesUntil(() => game.log.Contains("[DOWNLOAD:DONE] fileName:ScriptableObjectBundlesForAndroid.zip"), 600);
			game.Frames(10);
			DungeonRunTests.TapUntilReload(game);
			game.FramesUntil(() => SubState(TitleState.GetInstance()) == "TitleIdleState", 600);
			game.Frames(60);
			game.Command("touch " + ScreenPoint(0, 300));
			game.FramesUntil(() => SubState(RoomState.GetInstance()) == "RoomIdleState", 600);
		}

		public void Dispose()
		{
			Console.SetOut(m_stdout);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_serverUrl);
			if (m_server != null) {
				m_server.Stop();
			}
		}
	}
}
