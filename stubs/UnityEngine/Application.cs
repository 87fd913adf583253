// Stand-in for UnityEngine.Application: scene loading at the end of the frame, frame rate, quit.
namespace UnityEngine
{
	public sealed partial class Application
	{
		public static int targetFrameRate { get; set; } = -1;

		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name)
		{
			PlayerLoop.RequestLoadScene(name);
		}

		public static void Quit()
		{
			PlayerLoop.quitRequested = true;
		}
	}
}
