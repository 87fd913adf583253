// Stand-in for UnityEngine.Debug: log lines go to standard output.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("[Warning] " + message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("[Error] " + message);
		}
	}
}
