using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The title's jobs, each from a new install against the game server stand-in, with the player's input.
	public class TitleTests
	{
		static string Active()
		{
			return (App.GetInstance() == null || App.GetInstance().GetActiveState() == null) ? null : App.GetInstance().GetActiveState().name;
		}

		// A message window, once its text is out and it takes a tap.
		static bool WindowShown(TestGame game)
		{
			if (GameObject.Find("SystemWindow01(Clone)") == null) {
				return false;
			}
			game.Frames(30);
			return true;
		}

		// The first run as the player makes it: the update content downloads, its window is tapped, the scene
		// reloads; the terms are accepted (the player's ID may be given first, as the lists checked next hold
		// one); the present every player gets is taken; then the title idles.
		static TestGame Title(string userID = null)
		{
			TestGame game = TestGame.Boot(true, 30);
			Assert.True(game.FramesUntil(() => WindowShown(game), 600));
			Assert.Contains("ResourceUnpacker Unpack:" + FileUtility.cachesFolder + "Update.zip", game.log);
			game.Command("send SystemWindow01(Clone) OnTapArea");
			Assert.True(game.FramesUntil(() => game.log.Contains("ShowWithURL:" + ServerInfo.WebViewAgreementURL), 600));
			if (userID != null) {
				SaveDataManager.GetInstance().PersistentData.userID = userID;
			}
			game.Command("send SystemUIController OnPressLeftButtonCallback");
			if (userID != null) {
				return game;
			}
			Assert.True(game.FramesUntil(() => game.log.Contains("WarningWindow_Present_000"), 300));
			game.Frames(30);
			game.Command("send SystemUIController OnPressWarningWindowButton");
			Assert.True(game.FramesUntil(() => Active() == "TitleIdleState", 600));
			return game;
		}

		[Fact]
		public void FirstRunUpdatesTheContentReloadsAcceptsTheTermsAndReachesTheTitle()
		{
			using (TestGame game = Title()) {
				Assert.Contains("[Host] Loaded scene druyoro_reload", game.log);
				Assert.Contains("ShowWithURL:" + ServerInfo.WebViewAgreementURL, game.log);
				Assert.True(PlayerParamsManager.GetInstance().IsShowAgreement());
			}
		}
	}
}
