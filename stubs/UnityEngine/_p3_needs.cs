// Engine members the p3-lua branch needs before the engine stand-in has them (dropped at merge for the engine's own).
using System.IO;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public sealed partial class Application
	{
		public static string persistentDataPath
		{
			get {
				string path = Path.Combine(Directory.GetCurrentDirectory(), "run", "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string temporaryCachePath
		{
			get {
				string path = Path.Combine(Directory.GetCurrentDirectory(), "run", "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
	}
}
