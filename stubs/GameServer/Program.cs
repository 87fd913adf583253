// Stand-in for the game's servers: the console program that runs the Server until it is stopped.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string url = Setting("GAME_SERVER_URL", "http://127.0.0.1:8080/");
			string country = Setting("GAME_SERVER_COUNTRY", "JP");
			string dataFolder = Setting("GAME_SERVER_DATA", Path.Combine("run", "server"));

			Server server = Server.Start(url, dataFolder, country);
			Console.Out.WriteLine("[GameServer] Listening at " + url + " (content " + Server.DefaultContentFolder + ", data " + Path.GetFullPath(dataFolder) + ")");
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (object sender, ConsoleCancelEventArgs e) => {
				e.Cancel = true;
				stop.Set();
			};
			AppDomain.CurrentDomain.ProcessExit += (object sender, EventArgs e) => stop.Set();
			stop.WaitOne();
			server.Stop();
			return 0;
		}

		static string Setting(string name, string defaultValue)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? defaultValue : value;
		}
	}
}
