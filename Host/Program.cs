// The start: plays the Unity player's part. Sets the screen, registers the scenes' root objects,
// loads the boot scene and runs frames, taking the player's input as typed lines.
using System;
using UnityEngine;

namespace GameHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int width = Setting(args, "--width", "GAME_SCREEN_WIDTH", 1080);
			int height = Setting(args, "--height", "GAME_SCREEN_HEIGHT", 1920);
			int frameLimit = Setting(args, "--frames", "GAME_FRAME_LIMIT", 300);

			Boot(width, height);
			int frames = 0;
			string line;
			while (!PlayerLoop.quitRequested && (line = Console.In.ReadLine()) != null) {
				string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) {
					continue;
				}
				switch (words[0]) {
				case "frames":
					frames += RunFrames(words.Length > 1 ? int.Parse(words[1]) : 1);
					break;
				case "send":
					if (words.Length < 3) {
						Console.Out.WriteLine("[Host] usage: send OBJECT METHOD [ARG]");
						break;
					}
					PlayerLoop.Send(words[1], words[2], words.Length > 3 ? words[3] : null);
					break;
				case "pause":
					PlayerLoop.Pause(true);
					break;
				case "resume":
					PlayerLoop.Pause(false);
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					Console.Out.WriteLine("[Host] unknown command: " + words[0]);
					break;
				}
			}
			// Without further input the player runs on until the game quits or the frame limit.
			RunFrames(frameLimit - frames);
			Console.Out.WriteLine("[Host] Stopped after " + Time.frameCount + " frames");
			return 0;
		}

		// Registers the scenes (their root objects, as the scene files would hold them) and loads the first.
		public static void Boot(int width, int height)
		{
			PlayerLoop.SetScreenSize(width, height);
			PlayerLoop.RegisterScene("boot", () => new GameObject("AppBooter").AddComponent<AppBooter>());
			PlayerLoop.RegisterScene("druyoro", BuildDruyoro);
			PlayerLoop.RegisterScene("druyoro_reload", BuildDruyoroReload);
			PlayerLoop.LoadScene("boot");
		}

		// Scene druyoro: the scene singletons (their Awake sets the instance), then App, whose Start enters it.
		static void BuildDruyoro()
		{
			RoomViewController room = PlayerLoop.CreateSceneObject("RoomViewController").AddComponent<RoomViewController>();
			// The room's UI camera carries NGUI's UICamera, which InitRoom collects from the children.
			room.GetComponentInChildren<Camera>().gameObject.AddComponent<UICamera>();
			// The status window comes with InitStatusWindow; until then the scene leaves statusView unset.
			UnityEngine.Object.DestroyImmediate(room.statusView.gameObject);
			room.statusView = null;
			PlayerLoop.CreateSceneObject("SystemUIController").AddComponent<SystemUIController>();
			// The dialog sits on the object the code finds as RoomUIRoot; the top dialog shares its dialog UI,
			// whose player panel holds the layers the actors are sorted into.
			GameObject uiRoot = PlayerLoop.CreateSceneObject("RoomUIRoot");
			DialogController dialog = uiRoot.AddComponent<DialogController>();
			DialogControllerTop top = uiRoot.AddComponent<DialogControllerTop>();
			UnityEngine.Object.DestroyImmediate(top.dialogUI.gameObject);
			top.dialogUI = dialog.dialogUI;
			for (int i = 0; i < 5; i++) {
				PlayerLoop.CreateSceneObject("room_layer_0" + i, dialog.dialogUI.playerPannelPref.transform);
			}
			PlayerLoop.CreateSceneObject("GameViewController").AddComponent<GameViewController>();
			PlayerLoop.CreateSceneObject("DebugViewController").AddComponent<DebugViewController>();
			PlayerLoop.CreateSceneObject("NativeEventReciever").AddComponent<NativeEventReciever>();
			PlayerLoop.CreateSceneObject("App").AddComponent<App>();
		}

		// Scene druyoro_reload (App.ReloadScene): its ReloadSceneController loads druyoro again.
		static void BuildDruyoroReload()
		{
			PlayerLoop.CreateSceneObject("ReloadSceneController").AddComponent<ReloadSceneController>();
		}

		// Runs frames at the game's frame rate in real time, as the player does, so that waits on the
		// network keep their length.
		public static int RunFrames(int count)
		{
			int run = 0;
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			double due = 0;
			while (run < count && !PlayerLoop.quitRequested) {
				PlayerLoop.Frame();
				run++;
				due += 1000.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
				int wait = (int)(due - clock.Elapsed.TotalMilliseconds);
				if (wait > 0) {
					System.Threading.Thread.Sleep(wait);
				}
			}
			return run;
		}

		static int Setting(string[] args, string flag, string variable, int fallback)
		{
			int i = Array.IndexOf(args, flag);
			string value = i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(variable);
			return string.IsNullOrEmpty(value) ? fallback : int.Parse(value);
		}
	}
}
