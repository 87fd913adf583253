/*
 * Boots the game without the server and checks two plugin paths: a support-page message reaching
 * the game, which answers into the page, and App's boot purchase checks setting their save flags.
 */
using Xunit;

namespace Game.Tests
{
	public class PluginTests
	{
		[Fact]
		public void APageMessageReachesTheSupportViewThroughTheWebViewCallback()
		{
			using (TestGame game = TestGame.Boot(false, 10)) {
				// The support page, opened as the option menu opens it; its page asks for the device data.
				RoomViewController.GetInstance().AddCsMenuView(null);
				game.Frames(10);
				// FindObjectOfType returns the first web view it finds, so this expects the
				// support menu's to be the only one.
				WebViewObject webView = (WebViewObject)UnityEngine.Object.FindObjectOfType(typeof(WebViewObject));
				webView.gameObject.SendMessage("CallFromJS", "defect");
				Assert.Contains("[WebViewObject] EvaluateJS setDataFromUnity(", game.log);
			}
		}

		[Fact]
		public void ThePurchaseHistoryAnswerEndsTheBootsPurchaseChecks()
		{
			using (TestGame game = TestGame.Boot(false, 10)) {
				Assert.False(SaveDataManager.GetInstance().UnConsumableData.checkSoko240Purchased);
				App.GetInstance().CheckSaveDataForBoot();
				game.Frames(2);
				Assert.True(SaveDataManager.GetInstance().UnConsumableData.checkSoko240Purchased);
				Assert.True(SaveDataManager.GetInstance().UnConsumableData.doneCalcTotalPurchasedPrice);
			}
		}
	}
}
