// The start: plays the Unity player's part. Sets the screen, registers the scenes' root objects,
// loads the boot scene and runs frames, taking the player's input as typed lines.
using System;
using UnityEngine;

namespace GameHost
{
	public static class Program
	{
		static int s_frames;

		public static int Main(string[] args)
		{
			int width = Setting(args, "--width", "GAME_SCREEN_WIDTH", 1080);
			int height = Setting(args, "--height", "GAME_SCREEN_HEIGHT", 1920);
			int frameLimit = Setting(args, "--frames", "GAME_FRAME_LIMIT", 300);

			Boot(width, height);
			string line;
			while (!PlayerLoop.quitRequested && (line = Console.In.ReadLine()) != null) {
				Command(line);
			}
			// Without further input the player runs on until the game quits or the frame limit.
			RunFrames(frameLimit - s_frames);
			Console.Out.WriteLine("[Host] Stopped after " + Time.frameCount + " frames");
			return 0;
		}

		// One typed line of the player's input. Touches and keys take the frames they span.
		public static void Command(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				return;
			}
			string rest = words.Length > 1 ? words[1] : "";
			string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			try {
				switch (words[0]) {
				case "frames":
					RunFrames(args.Length > 0 ? int.Parse(args[0]) : 1);
					break;
				case "send":
					args = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
					if (args.Length < 2) {
						Console.Out.WriteLine("[Host] usage: send PATH METHOD [ARG]");
						break;
					}
					// The native plug-in's messages come from the plug-in (its stand-in sends them), not from the player.
					string target = args[0].Substring(args[0].LastIndexOf('/') + 1);
					if (target == "NativeEventReciever" || (target == "App" && args[1] == "OnPurchased")) {
						Console.Out.WriteLine("[Host] refused: " + target + "." + args[1] + " is the plug-in's message, not the player's input");
						break;
					}
					PlayerLoop.Send(args[0], args[1], args.Length > 2 ? args[2] : null);
					break;
				case "touch":
					Touches(Number(args, 0), Number(args, 1), Number(args, 0), Number(args, 1), 0, null);
					break;
				case "drag":
					Touches(Number(args, 0), Number(args, 1), Number(args, 2), Number(args, 3), (int)Number(args, 4), null);
					break;
				case "hold":
					Touches(Number(args, 0), Number(args, 1), Number(args, 0), Number(args, 1), (int)Number(args, 2) - 2,
						args.Length > 4 ? new Vector2(Number(args, 3), Number(args, 4)) : (Vector2?)null);
					break;
				case "key":
					PlayerLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
					RunFrames(1);
					break;
				case "type":
					if (!PlayerLoop.TypeText(rest)) {
						Console.Out.WriteLine("[Host] no on-screen keyboard is open");
					}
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
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is IndexOutOfRangeException) {
				Console.Out.WriteLine("[Host] can't read '" + line.Trim() + "': " + e.Message);
			}
		}

		static float Number(string[] args, int index)
		{
			return float.Parse(args[index], System.Globalization.CultureInfo.InvariantCulture);
		}

		// A finger down at (x1, y1), moved to (x2, y2) over `steps` frames (held in place when it doesn't
		// move), and lifted the frame after; a second finger, if given, is held at its own point alongside.
		static void Touches(float x1, float y1, float x2, float y2, int steps, Vector2? second)
		{
			steps = Math.Max(steps, 0);
			System.Collections.Generic.List<Touch[]> frames = new System.Collections.Generic.List<Touch[]>();
			for (int i = 0; i <= steps + 1; i++) {
				float f = steps > 0 ? Math.Min(1f, (float)i / steps) : 1f;
				Vector2 p = i == 0 ? new Vector2(x1, y1) : new Vector2(x1 + (x2 - x1) * f, y1 + (y2 - y1) * f);
				TouchPhase phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : (x1 == x2 && y1 == y2) ? TouchPhase.Stationary : TouchPhase.Moved;
				Touch touch = new Touch { phase = phase, position = p };
				frames.Add(second == null ? new[] { touch } : new[] { touch, new Touch { phase = phase, position = second.Value } });
			}
			PlayerLoop.QueueTouches(frames);
			RunFrames(frames.Count);
		}

		// Registers the scenes (their root objects, as the scene files would hold them) and loads the first.
		public static void Boot(int width, int height)
		{
			PlayerLoop.SetScreenSize(width, height);
			PlayerLoop.RegisterScene("boot", BuildBoot);
			PlayerLoop.RegisterScene("druyoro", BuildDruyoro);
			PlayerLoop.RegisterScene("druyoro_reload", BuildDruyoroReload);
			PlayerLoop.LoadScene("boot");
		}

		// Scene boot: the crash reporter's object (its Awake starts the SDK), then AppBooter, which loads druyoro.
		static void BuildBoot()
		{
			PlayerLoop.CreateSceneObject("SmartBeat").AddComponent<SmartBeat.SmartBeatBehaviour>();
			new GameObject("AppBooter").AddComponent<AppBooter>();
		}

		// Scene druyoro: the scene singletons (their Awake sets the instance), then App, whose Start enters it.
		static void BuildDruyoro()
		{
			RoomViewController room = PlayerLoop.CreateSceneObject("RoomViewController").AddComponent<RoomViewController>();
			// The room's UI camera carries NGUI's UICamera, which InitRoom collects from the children.
			// It is orthographic as NGUI's UI cameras are, spanning the game's 1136-unit UI height (the UIRoot's
			// scaling folded into the camera), so a screen point maps to the UI point the room's colliders sit at.
			Camera uiCamera = room.GetComponentInChildren<Camera>();
			uiCamera.gameObject.AddComponent<UICamera>();
			uiCamera.orthographic = true;
			uiCamera.orthographicSize = 568f;
			// The status window comes with InitStatusWindow; until then the scene leaves statusView unset.
			UnityEngine.Object.DestroyImmediate(room.statusView.gameObject);
			room.statusView = null;
			// The news button's "new" badge is a label of the badge font (NewIcon.UpdateNewIconLabel).
			PlayerLoop.CreateSceneObject("NewLabel", room.newsNewIcon.transform).AddComponent<UILabel>();
			PlayerLoop.CreateSceneObject("SystemUIController").AddComponent<SystemUIController>();
			// The dialog sits on the object the code finds as RoomUIRoot; the top dialog shares its dialog UI,
			// whose player panel holds the layers the actors are sorted into.
			GameObject uiRoot = PlayerLoop.CreateSceneObject("RoomUIRoot");
			DialogController dialog = uiRoot.AddComponent<DialogController>();
			DialogControllerTop top = uiRoot.AddComponent<DialogControllerTop>();
			top.dialogUI = dialog.dialogUI;
			for (int i = 0; i < 5; i++) {
				PlayerLoop.CreateSceneObject("room_layer_0" + i, dialog.dialogUI.playerPannelPref.transform);
			}
			PlayerLoop.CreateSceneObject("GameViewController").AddComponent<GameViewController>();
			PlayerLoop.CreateSceneObject("MapViewController").AddComponent<MapViewController>();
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
				s_frames++;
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
