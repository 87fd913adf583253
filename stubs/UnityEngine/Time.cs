// Stand-in for UnityEngine.Time and Screen: a fixed step from Application.targetFrameRate, and the host's screen size.
namespace UnityEngine
{
	public sealed class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public sealed class Screen
	{
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 1136;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		/// <summary>
		/// Sizes change at once and fullscreen is ignored; Unity applies them at the frame's end.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}
}
