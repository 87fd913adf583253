// Stand-in for com.unity3d.player.UnityPlayer: the current activity, and UnitySendMessage delivered to a named active GameObject on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static jp.dratara.plugin.MainActivity currentActivity
		{
			get { return jp.dratara.plugin.MainActivity.mMainActivity; }
		}

		// Queued as on a device, where the message reaches the player's main thread at its next frame.
		public static void UnitySendMessage(string obj, string method, string arg)
		{
			UnityPlayerMessages.Post(obj, method, arg);
		}
	}

	internal class UnityPlayerMessages : MonoBehaviour
	{
		static UnityPlayerMessages s_instance;
		static readonly Queue<string[]> s_queue = new Queue<string[]>();

		internal static void Post(string obj, string method, string arg)
		{
			s_queue.Enqueue(new string[] { obj, method, arg });
			if (s_instance == null) {
				GameObject go = new GameObject("UnityPlayerMessages");
				Object.DontDestroyOnLoad(go);
				s_instance = go.AddComponent<UnityPlayerMessages>();
			}
		}

		void Update()
		{
			while (s_queue.Count > 0) {
				string[] m = s_queue.Dequeue();
				PlayerLoop.Send(m[0], m[1], m[2]);
			}
		}
	}
}
