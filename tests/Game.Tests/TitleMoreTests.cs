using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The title's remaining jobs: gift and dungeon spells, re-download, the UDID reset check.
	public class TitleMoreTests
	{
		static string Active()
		{
			return (App.GetInstance() == null || App.GetInstance().GetActiveState() == null) ? null : App.GetInstance().GetActiveState().name;
		}

		// The spell form at the title, with the spell entered and sent.
		static void EnterSpell(TestGame game, string spell)
		{
			if (Active() != "TitleInputSpellState") {
				game.Command("send App ShowSpellFormRequest");
				Assert.True(game.FramesUntil(() => Active() == "TitleInputSpellState", 30));
				game.Frames(10);
			}
			game.Command("send EnterSpellMenu(Clone) SetSpell " + spell);
			game.Command("send EnterSpellMenu(Clone) OnOk");
		}

		// A friend's gift spell opens with the region's key, gives its dungeon and is used up on this device.
		[Fact]
		public void GiftSpellOfAFriendGivesItsDungeonOnce()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				string spell = InAppPurchasePlugin.CreateGiftSpell(RegionInfo.Region, 111, 2, (int)PlayerParamsManager.GetInstance().GetServerTime());
				EnterSpell(game, spell);
				Assert.True(game.FramesUntil(() => game.log.Contains("TitleEvent.title_LockDungeon_Input: "), 300));
				Assert.Equal(1, LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(111, -1));
				Assert.Equal(1, InAppPurchasePlugin.VerifyGiftSpell(RegionInfo.Region, spell));
				Assert.True(game.FramesUntil(() => Active() == "TitleIdleState", 300));
				// Once more: already used.
				EnterSpell(game, spell);
				Assert.True(game.FramesUntil(() => GameObject.Find("SystemWindow01(Clone)") != null, 120));
				Assert.Equal(1, LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(111, -1));
			}
		}

		// The master's present dungeon spell: its lock dungeon is given.
		[Fact]
		public void PresentDungeonSpellGivesItsDungeon()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				EnterSpell(game, "ひみつのだんじょん");
				Assert.True(game.FramesUntil(() => SaveDataManager.GetInstance().PlayerParams.checkDonePresentDungeonSpellId("PresentDungeonSpell_001"), 300));
				Assert.Equal(1, LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(112, -1));
				Assert.True(game.FramesUntil(() => GameObject.Find("SystemWindow01(Clone)") != null, 60));
			}
		}

		// A save whose UUID is not this device's, of a player the server's UDID reset list names: the save takes
		// this device's UUID, so the fraud check after it passes.
		[Fact]
		public void UdidResetListNamingThePlayerGivesTheSaveThisDevicesUuid()
		{
			using (TestGame game = TestGame.Boot(true, 30)) {
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 600));
				game.Command("send SystemWindow01(Clone) OnTapArea");
				Assert.True(game.FramesUntil(() => game.log.Contains("ShowWithURL:" + ServerInfo.WebViewAgreementURL), 600));
				SaveDataManager.GetInstance().PersistentData.userID = "udidreset0000001";
				SaveDataManager.GetInstance().UUID = "another-device";
				game.Command("send SystemUIController OnPressLeftButtonCallback");
				Assert.True(game.FramesUntil(() => game.log.Contains("@@@ UUID RESET: "), 300));
				Assert.Equal(InAppPurchasePlugin.GetUUId(), SaveDataManager.GetInstance().UUID);
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 60));
				game.Command("send SystemWindow01(Clone) OnTapArea");
				Assert.True(game.FramesUntil(() => game.log.Contains("requests[11]:ApologyCheck"), 300));
				Assert.DoesNotContain("WarningWindow_Fraud_000", game.log);
			}
		}

		// With downloads on, two fingers held in the top quarter as the title starts ask to fetch the bundles again.
		[Fact]
		public void TwoFingersAtTheTitleStartFetchTheAssetBundlesAgain()
		{
			using (TestGame game = TestGame.Boot(true, 0)) {
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 600));
				// As the room's first event leaves the save: downloads on.
				SaveDataManager.GetInstance().PersistentData.isEnabledDownloadAssetBundle = true;
				PlayerParamsManager.GetInstance().Save();
				DungeonRunTests.TapUntilReload(game);
				Assert.True(game.FramesUntil(() => game.log.Contains("[DOWNLOAD:DONE] fileName:ScriptableObjectBundlesForAndroid.zip"), 600));
				game.Frames(10);
				DungeonRunTests.TapUntilReload(game);
				game.Command("hold 200 " + (Screen.height - 40) + " 90 620 " + (Screen.height - 40));
				Assert.Contains("App ReDownloadAssetBundleRequest Input.touchCount:2", game.log);
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnSelectYes", () => game.log.Split("[DOWNLOAD:DONE] fileName:ScriptableObjectBundlesForAndroid.zip").Length == 3));
			}
		}
	}
}
