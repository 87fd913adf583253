// Stand-in for the SmartBeat crash-reporting SDK: the calls are logged; with no network no report is sent.
namespace SmartBeat
{
	public static class SmartBeat
	{
		public static void init(string appKey, bool enabled)
		{
			UnityEngine.Debug.Log("[SmartBeat] init enabled=" + enabled);
		}

		public static void enableScreenshot()
		{
			UnityEngine.Debug.Log("[SmartBeat] enableScreenshot");
		}

		public static void onPause(bool pause)
		{
			UnityEngine.Debug.Log("[SmartBeat] onPause " + pause);
		}

		public static void setUserId(string userId)
		{
			UnityEngine.Debug.Log("[SmartBeat] setUserId " + userId);
		}
	}
}
