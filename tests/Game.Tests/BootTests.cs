using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootSceneSetsTheResolutionStartsServicesThenDruyoroRunsApp()
		{
			StringWriter log = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(log);
			PlayerLoop.SetDataPaths(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), null, null, null);
			try {
				// A 4:3 tablet: AppBooter takes the larger scale (1136/2048), then pins the height to 960.
				GameHost.Program.Boot(1536, 2048);
				GameHost.Program.RunFrames(30);
			}
			finally {
				Console.SetOut(stdout);
			}
			string text = log.ToString();
			Assert.Equal(720, Screen.width);
			Assert.Equal(960, Screen.height);
			Assert.Single(Regex.Matches(text, "START API SERVICES"));
			Assert.True(text.IndexOf("START API SERVICES") < text.IndexOf("[Host] Loaded scene druyoro"));
			Assert.Equal("druyoro", Application.loadedLevelName);

			// App on scene druyoro: master data, a fresh save (none stored yet), then the country-code step.
			Assert.NotNull(App.GetInstance());
			Assert.Contains("@@@ RESET SAVE DATA", text);
			Assert.Contains("NetworkRequest Send  url:" + ServerInfo.CcServerURL, text);
		}
	}
}
