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
			string text;
			// A 4:3 tablet: AppBooter takes the larger scale (1136/2048), then pins the height to 960.
			using (TestGame game = TestGame.Boot(false, 30)) {
				text = game.log;
			}
			Assert.Equal(720, Screen.width);
			Assert.Equal(960, Screen.height);
			// The boot scene's crash reporter starts the SDK.
			Assert.InRange(text.IndexOf("[SmartBeat] init enabled=True"), 0, text.IndexOf("[Host] Loaded scene druyoro"));
			Assert.Contains("[SmartBeat] enableScreenshot", text);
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
