using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PluginTests
	{
		// Boots to the country-code step with the log captured; returns the log writer.
		static StringWriter BootCaptured(Action whileCaptured)
		{
			StringWriter log = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(log);
			PlayerLoop.SetDataPaths(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), null, null, null);
			try {
				// The size BootTests boots with: the game keeps the first screen size it reads.
				GameHost.Program.Boot(1536, 2048);
				GameHost.Program.RunFrames(10);
				whileCaptured();
			}
			finally {
				Console.SetOut(stdout);
			}
			return log;
		}

		[Fact]
		public void APageMessageReachesTheSupportViewThroughTheWebViewCallback()
		{
			StringWriter log = BootCaptured(() => {
				// The support page, opened as the option menu opens it; its page asks for the device data.
				RoomViewController.GetInstance().AddCsMenuView(null);
				GameHost.Program.RunFrames(10);
				WebViewObject webView = (WebViewObject)UnityEngine.Object.FindObjectOfType(typeof(WebViewObject));
				webView.gameObject.SendMessage("CallFromJS", "defect");
			});
			Assert.Contains("[WebViewObject] EvaluateJS setDataFromUnity(", log.ToString());
		}

		[Fact]
		public void ThePurchaseHistoryAnswerEndsTheBootsPurchaseChecks()
		{
			BootCaptured(() => {
				Assert.False(SaveDataManager.GetInstance().UnConsumableData.checkSoko240Purchased);
				App.GetInstance().CheckSaveDataForBoot();
				GameHost.Program.RunFrames(2);
			});
			Assert.True(SaveDataManager.GetInstance().UnConsumableData.checkSoko240Purchased);
			Assert.True(SaveDataManager.GetInstance().UnConsumableData.doneCalcTotalPurchasedPrice);
		}
	}
}
