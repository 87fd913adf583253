// Stand-in for UnityEngine.Application, SystemInfo and SleepTimeout: an Android player with the host's folders;
// scene loading at the end of the frame, frame rate, quit.
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public sealed class Application
	{
		internal static string s_persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "run", "persistent");
		internal static string s_temporaryCachePath = Path.Combine(Directory.GetCurrentDirectory(), "run", "cache");
		internal static string s_dataPath = Path.Combine(Directory.GetCurrentDirectory(), "run", "data");
		internal static string s_streamingAssetsPath = PlayerLoop.FindUp(Path.Combine("002_SaveData", "StreamingAssets")) ?? Path.Combine(Directory.GetCurrentDirectory(), "run", "StreamingAssets");

		public static int targetFrameRate { get; set; } = -1;

		public static string loadedLevelName { get; internal set; }

		public static bool isEditor
		{
			get { return false; }
		}

		public static string version
		{
			get { return "1.0"; }
		}

		// The player's writable folders exist once asked for, as on a device.
		public static string persistentDataPath
		{
			get {
				Directory.CreateDirectory(s_persistentDataPath);
				return s_persistentDataPath;
			}
		}

		public static string temporaryCachePath
		{
			get {
				Directory.CreateDirectory(s_temporaryCachePath);
				return s_temporaryCachePath;
			}
		}

		public static string dataPath
		{
			get { return s_dataPath; }
		}

		// On Android this is a URL read with WWW, not a folder.
		public static string streamingAssetsPath
		{
			get { return "file://" + Path.GetFullPath(s_streamingAssetsPath); }
		}

		// Whether this machine has a network interface up other than loopback.
		public static NetworkReachability internetReachability
		{
			get {
				foreach (System.Net.NetworkInformation.NetworkInterface n in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()) {
					if (n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up && n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback) {
						return NetworkReachability.ReachableViaLocalAreaNetwork;
					}
				}
				return NetworkReachability.NotReachable;
			}
		}

		public static void LoadLevel(string name)
		{
			PlayerLoop.RequestLoadScene(name);
		}

		public static void OpenURL(string url)
		{
			Debug.Log("[Application] OpenURL " + url);
		}

		public static void Quit()
		{
			PlayerLoop.quitRequested = true;
		}
	}

	public sealed class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Headless " + System.Runtime.InteropServices.RuntimeInformation.OSArchitecture; }
		}

		public static string operatingSystem
		{
			get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
