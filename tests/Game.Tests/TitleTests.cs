using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The title's jobs, each from a new install against the game server stand-in, with the player's input.
	public class TitleTests
	{
		/// <summary>
		/// Reads the App's active state name, returning null while the App or its state does not
		/// exist yet, so predicates polled every frame during boot never throw.
		/// </summary>
		static string Active()
		{
			return (App.GetInstance() == null || App.GetInstance().GetActiveState() == null) ? null : App.GetInstance().GetActiveState().name;
		}

		static int Count(string text, string part)
		{
			// Splitting yields one more piece than there are matches: "a x a" split on "a" gives
			// "", " x ", "" (3 pieces), so the count is 2; text without the part gives 1 piece, so
			// 0.
			return text.Split(part).Length - 1;
		}

		[Fact]
		public void FirstRunUpdatesTheContentReloadsAcceptsTheTermsAndReachesTheTitle()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				// The reload scene in the log shows that the first start downloaded content and
				// restarted the game.
				Assert.Contains("[Host] Loaded scene druyoro_reload", game.log);
				// The start after the reload finds the content up to date.
				Assert.Equal(1, Count(game.log, "GET /files/lua/Update.zip"));
				Assert.Equal(1, Count(game.log, "GET /files/DownloadLuaInfo.zip"));
				Assert.Contains("ShowWithURL:" + ServerInfo.WebViewAgreementURL, game.log);
				// After the terms page was shown, the player manager reports the agreement as
				// shown.
				Assert.True(PlayerParamsManager.GetInstance().IsShowAgreement());
			}
		}

		[Fact]
		public void FraudListHittingThePlayerStopsTheBootAtTheFraudWindow()
		{
			using (TestGame game = TestGame.BootToTitle("fraud00000000001")) {
				Assert.True(game.FramesUntil(() => game.log.Contains("ShowWarningWindow description:WarningWindow_Fraud_000"), 150));
				// Thirty more frames give the boot time to continue; the absence of request 11
				// (ApologyCheck) shows it stopped at the fraud window.
				game.Frames(30);
				Assert.DoesNotContain("requests[11]:ApologyCheck", game.log);
			}
		}

		// A record of the plug-in's use log changed by hand in its database file no longer matches its digest:
		// the next title's check on the use log shows the fraud window.
		[Fact]
		public void ALogRecordChangedOutsideThePluginShowsTheFraudWindowAtTheNextTitle()
		{
			// The folder outlives the first game so the second boot can reopen the same install
			// and its plugin database.
			string folder;
			using (TestGame game = TestGame.BootToTitle()) {
				folder = game.folder;
			}
			// The present's rice ball, as the use log holds it: its count raised.
			string db = System.IO.Path.Combine(folder, "persistent", "databases", "plugin.db");
			string text = System.IO.File.ReadAllText(db);
			// Asserting the record first matters because Replace would otherwise change nothing
			// and the test would not exercise the digest check.
			Assert.Contains("\"value\":\"1\"", text);
			System.IO.File.WriteAllText(db, text.Replace("\"value\":\"1\"", "\"value\":\"15\""));
			using (TestGame game = TestGame.Boot(true, 30, folder: folder)) {
				Assert.True(game.FramesUntil(() => game.log.Contains("ShowWarningWindow description:WarningWindow_Fraud_000"), 900));
				// The log text is matched with its spelling as the game writes it.
				Assert.Contains("veryfyUseItem:False", game.log);
			}
		}

		[Fact]
		public void ApologyForThePlayerIsShownAndItsItemsGiven()
		{
			using (TestGame game = TestGame.BootToTitle("support000000001")) {
				// Read before the apology window appears, so the gain of five is measured from the
				// player's count at that moment.
				int riceBalls = PlayerParamsManager.GetInstance().getRiceBall();
				Assert.True(game.FramesUntil(() => game.log.Contains("ShowWarningWindow description:WarningWindow_Apology"), 300));
				// The player's own support list: five rice balls.
				Assert.Equal(riceBalls + 5, PlayerParamsManager.GetInstance().getRiceBall());
			}
		}

		[Fact]
		public void NewsShowsTheAnnouncementPageAndClosesToTheTitle()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				game.Command("send RoomViewController OnNewsOpen");
				Assert.True(game.FramesUntil(() => game.log.Contains("LoadURL " + ServerInfo.WebViewAnnouncementURL), 150));
				Assert.Equal("TitleNewsState", Active());
				game.Command("send SystemUIController OnPressCancelButtonCallback");
				Assert.True(game.FramesUntil(() => Active() == "TitleIdleState", 60));
			}
		}

		[Fact]
		public void OptionsSetSoundNotificationsSkinAndSkipShowTermsSupportAndReviewAndReloadResources()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				game.Command("send RoomViewController OnOptionOpen");
				// Ten frames let the option state become active before it is checked.
				game.Frames(10);
				Assert.Equal("TitleOptionState", Active());
				// The window stays shown without its restore row (always hidden) and the recording row (no recorder
				// on Android): 332 - 28 - 28 high; the other rows as the master turns them on.
				OptionView view = RoomViewController.GetInstance().GetOptionView();
				Assert.True(view.gameObject.activeSelf);
				Assert.False(view.restoreLabel.transform.parent.gameObject.activeSelf);
				Assert.False(view.restoreBtn.activeInHierarchy);
				Assert.False(view.recordingLabelObject.transform.parent.gameObject.activeSelf);
				Assert.True(view.gokiLabel.activeInHierarchy && view.autoEventSkipLabelObject.activeInHierarchy && view.horizonLine.activeInHierarchy && view.resourceBtn.activeInHierarchy);
				// 332 - 28 - 28 = 276, the height with both hidden rows removed.
				Assert.Equal(276, view.WinBg.height);
				SaveData.PlayerParams player = SaveDataManager.GetInstance().PlayerParams;
				// Sound and mute, both ways: the sound a button plays is muted only while SE is off.
				List<AudioSource> se = new List<AudioSource>();
				for (int i = 0; i < 4; i++) {
					// The audio manager holds four SE sources, SE0 to SE3, found by child name.
					se.Add(DRAudioManager.GetInstance().transform.Find("SE" + i).GetComponent<AudioSource>());
				}
				string bgm = "";
				// Each pass flips BGM and then SE once, so after two passes both are back to where
				// they started; the concatenated settings must contain "OFFOFF" from one of the
				// passes.
				for (int i = 0; i < 2; i++) {
					game.Command("send OptionMenu(Clone) OnBgm");
					Assert.All(se, s => Assert.False(s.mute));
					game.Command("send OptionMenu(Clone) OnSe");
					bgm += player.settingBgm + player.settingSe;
				}
				Assert.Contains("OFFOFF", bgm);
				// One further BGM flip, after which every SE source must be muted.
				game.Command("send OptionMenu(Clone) OnBgm");
				Assert.All(se, s => Assert.True(s.mute));
				// The setting is captured first so the test checks that it flipped, whichever way
				// it started.
				bool goki = player.isMaroyakaGoki;
				// Each button is pressed once; the assertions below check the resulting
				// notification, goki and auto-skip values.
				foreach (string button in new string[] { "OnAp", "OnCleanup", "OnGoki", "OnPressAutoEventSkip" }) {
					game.Command("send OptionMenu(Clone) " + button);
				}
				Assert.Equal("OFF", player.localNotification.Ap.setting);
				Assert.Equal("OFF", player.localNotification.Yamadaroom.setting);
				Assert.NotEqual(goki, player.isMaroyakaGoki);
				Assert.True(player.isAutoEventSkip);
				// The terms, the support page, each closed.
				game.Command("send OptionMenu(Clone) OnKiyaku");
				game.Frames(10);
				// Two terms pages in the log: the first run's and the one opened from the options.
				Assert.Equal(2, Count(game.log, "ShowWithURL:" + ServerInfo.WebViewAgreementURL));
				game.Command("send Kiyaku(Clone) OnClose");
				game.Command("send OptionMenu(Clone) OnSupport");
				game.Frames(10);
				Assert.Contains("LoadURL " + ServerInfo.CustomerSupportURL, game.log);
				// The Escape key closes the support page.
				game.Command("key Escape");
				// The store review, asked twice.
				game.Command("send OptionMenu(Clone) OnReview");
				game.Frames(30);
				// Yes answers the review prompt; the tap then closes the window that follows it.
				game.Command("send SystemWindow01(Clone) OnSelectYes");
				game.Frames(30);
				game.Command("send SystemWindow01(Clone) OnTapArea");
				game.Frames(5);
				Assert.Contains("OpenURL " + Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "store/review", game.log);
				// Reloading the resources starts the game anew, back to the title.
				game.Command("send OptionMenu(Clone) OnReloadResource");
				game.Frames(30);
				game.Command("send SystemWindow01(Clone) OnSelectYes");
				game.Frames(30);
				// A second reload scene shows that the game restarted from scratch.
				Assert.Equal(2, Count(game.log, "[Host] Loaded scene druyoro_reload"));
				// The content is fetched again: its window, one more reload, and the title.
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 600));
				// A second Update.zip request shows that the content was fetched again after the
				// reload.
				Assert.Equal(2, Count(game.log, "GET /files/lua/Update.zip"));
				game.Command("send SystemWindow01(Clone) OnTapArea");
				Assert.True(game.FramesUntil(() => Active() == "TitleIdleState", 600));
			}
		}

		[Fact]
		public void ShopShowsTheProductsAndAnUnpaidPurchaseEndsCancelled()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				game.Command("send RoomViewController OnShopOpen");
				Assert.True(game.FramesUntil(() => Active() == "RoomShopIdleState", 100));
				// Two entries in the shop's contents list.
				Assert.Equal(2, ShopView.GetInstance().shopContentsList.Count);
				// The store's catalog, merged by product id into the server's shop list.
				Dictionary<string, ShopItemData> shop = ShopItemManager.GetInstance().GetShopItemDictionary();
				Assert.Equal("15 Rice Balls (event)", shop["ShopItem_Onigirix15ex"].name);
				Assert.Equal(600.0, shop["ShopItem_Ducks"].priceForCurrency);
				game.Frames(30);
				// Buying the first grid entry without payment ends in OnInAppPurchaseError;
				// closing its window leaves the shop idle state active.
				game.Command("send contentsGrid/000 OnBuy");
				Assert.True(game.FramesUntil(() => game.log.Contains("OnInAppPurchaseError"), 300));
				game.Frames(30);
				game.Command("send SystemWindow01(Clone) OnTapArea");
				game.Frames(30);
				Assert.Equal("RoomShopIdleState", Active());
			}
		}

		[Fact]
		public void BackKeyAsksThenSavesAndQuits()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				game.Command("key Escape");
				game.Frames(30);
				Assert.Equal("TitleQuitState", Active());
				game.Command("send SystemWindow01(Clone) OnSelectYes");
				game.Frames(5);
				// The test host records the quit request in PlayerLoop.quitRequested instead of
				// ending the process.
				Assert.True(PlayerLoop.quitRequested);
			}
		}

		[Fact]
		public void TapToStartRunsTheChecksAndEntersTheRoom()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				game.Command("touch 540 960");
				// The result of this wait is not asserted here; the state check at the end fails
				// instead if the room was never reached.
				game.FramesUntil(() => App.GetInstance().GetCurrentSubState().name == "RoomState", 300);
				// The start checks ran as a numbered request queue of five, and at least the fifth
				// entry (index 4) was sent.
				Assert.Contains("requests[4]:UpdateContentsCheck max:5", game.log);
				Assert.Equal("RoomState", App.GetInstance().GetCurrentSubState().name);
			}
		}

		// A message from the data-transfer page.
		static void Page(TestGame game, string message)
		{
			// Calls CallFromJS on the page's web view controller as the page's script would;
			// arguments follow the message name, separated by commas.
			game.Command("send SupportMoving(Clone)/webViewController CallFromJS " + message);
		}

		[Fact]
		public void DataTransferExportsCancelsAndImportsOnANewInstallWhichReloads()
		{
			// Declared outside the first using block so the second install can read them.
			string server;
			string userID;
			System.Text.RegularExpressions.Match code;
			using (TestGame game = TestGame.BootToTitle()) {
				// The first install's server folder holds the registered transfer; the second boot
				// uses it so the code can be found there.
				server = System.IO.Path.Combine(game.folder, "server");
				userID = PlayerParamsManager.GetInstance().GetUserID();
				game.Command("send RoomViewController OnMovingOpen");
				Assert.True(game.FramesUntil(() => game.log.Contains("LoadURL " + ServerInfo.MovingTopURL), 30));
				Page(game, "registerMovingData");
				// IS_HIKKOSHI_NOW is true while an export is registered and pending; cancelling
				// clears it, and registering again sets it back.
				Assert.True(game.FramesUntil(() => SaveDataManager.GetInstance().IS_HIKKOSHI_NOW, 60));
				Page(game, "cancelMoving");
				Assert.True(game.FramesUntil(() => !SaveDataManager.GetInstance().IS_HIKKOSHI_NOW, 60));
				Page(game, "registerMovingData");
				Assert.True(game.FramesUntil(() => SaveDataManager.GetInstance().IS_HIKKOSHI_NOW, 60));
				// RightToLeft returns the last matching URL, which is the code and password of the
				// second registration, since the first one was cancelled.
				code = System.Text.RegularExpressions.Regex.Match(game.log, "LoadURL \\S+movingCode=(\\w+)&password=(\\w+)", System.Text.RegularExpressions.RegexOptions.RightToLeft);
				// Closed while the transfer is pending, the page tells so.
				Page(game, "window_close");
				Assert.True(game.FramesUntil(() => game.log.Contains("LoadURL " + ServerInfo.MovingInURL), 60));
			}
			using (TestGame game = TestGame.BootToTitle(null, server)) {
				// The new install starts with a user ID of its own.
				Assert.NotEqual(userID, PlayerParamsManager.GetInstance().GetUserID());
				game.Command("send RoomViewController OnMovingOpen");
				Assert.True(game.FramesUntil(() => game.log.Contains("LoadURL " + ServerInfo.MovingTopURL), 30));
				// A code without its password is refused.
				Page(game, "loadMovingData," + code.Groups[1].Value + ",");
				Assert.True(game.FramesUntil(() => game.log.Contains("moving_error.html"), 60));
				Page(game, "error_back");
				game.Frames(5);
				Page(game, "loadMovingData," + code.Groups[1].Value + "," + code.Groups[2].Value);
				// The game reloads with the moved save, which fetches its content once more.
				Assert.True(game.FramesUntil(() => Count(game.log, "[Host] Loaded scene druyoro_reload") == 2 && TestGame.WindowShown(game), 900));
				game.Command("send SystemWindow01(Clone) OnTapArea");
				Assert.True(game.FramesUntil(() => Active() == "TitleIdleState", 900));
				// After import the player's user ID is the exported install's ID again.
				Assert.Equal(userID, PlayerParamsManager.GetInstance().GetUserID());
			}
		}

		[Fact]
		public void SpellFormRefusesAWrongSpellAndAPresentSpellGivesItsItems()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				game.Command("send App ShowSpellFormRequest");
				Assert.True(game.FramesUntil(() => Active() == "TitleInputSpellState", 30));
				game.Frames(10);
				int riceBalls = PlayerParamsManager.GetInstance().getRiceBall();
				game.Command("send EnterSpellMenu(Clone) SetSpell あいうえお");
				game.Command("send EnterSpellMenu(Clone) OnOk");
				Assert.True(game.FramesUntil(() => GameObject.Find("SystemWindow01(Clone)") != null, 120));
				Assert.Equal(riceBalls, PlayerParamsManager.GetInstance().getRiceBall());
				game.Frames(30);
				game.Command("send SystemWindow01(Clone) OnTapArea");
				game.Frames(10);
				// The server's present item spell: three rice balls.
				game.Command("send EnterSpellMenu(Clone) SetSpell おにぎりをどうぞ");
				game.Command("send EnterSpellMenu(Clone) OnOk");
				Assert.True(game.FramesUntil(() => PlayerParamsManager.GetInstance().getRiceBall() == riceBalls + 3, 120));
			}
		}

		[Fact]
		public void TwoFingersHeldInTheTopQuarterChangeTheRegionAndRestart()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				// A new install starts in the JP region.
				Assert.Equal("JP", RegionInfo.Region);
				// 20 seconds, both fingers above three quarters of the screen's height.
				game.Command("hold 200 " + (Screen.height - 40) + " 620 500 " + (Screen.height - 40));
				Assert.True(game.FramesUntil(() => Active() == "TitleSelectRegionIdleState", 30));
				game.Frames(30);
				game.Command("send multiSelectBtnContainer/multiSelectBtn(Clone) OnPress true");
				// The pressed first button is expected to select the region at index 1 of eRegion;
				// the choice is applied by reloading the game.
				string region = Enum.GetValues(typeof(RegionInfo.eRegion)).GetValue(1).ToString();
				Assert.True(game.FramesUntil(() => Count(game.log, "[Host] Loaded scene druyoro_reload") == 2, 60));
				Assert.Equal(region, SaveDataManager.GetInstance().REGION);
			}
		}

		[Fact]
		public void InviteSpellOfAFriendIsTypedAndAcceptedThenTheThanksSpellShows()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				game.Command("send RoomViewController OnInputInviteSpellOpen");
				Assert.True(game.FramesUntil(() => Active() == "TitleInputInviteSpellState", 30));
				game.Frames(10);
				game.Command("send m_InviteSpellText OnSelect true");
				// The type command enters the text into the field that OnSelect focused.
				game.Command("type " + InviteSpellUtils.CreateInviteSpell("inviter000000001"));
				game.Frames(2);
				game.Command("send InvitationSpellEnterMenuWindow(Clone) OnDecide");
				// The invite bonus comes in a window.
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 120));
				// PressUntil taps repeatedly until the thanks-spell state becomes active, covering
				// windows that appear one after another.
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnTapArea", () => Active() == "TitleShowThanksSpellState"));
				Assert.Equal("inviter000000001", SaveDataManager.GetInstance().PersistentData.invitedUserID);
				game.Frames(10);
				game.Command("send ThankYouSpellMenuWindow(Clone) OnClose");
				// The invite callback being set means the title now offers the invite button for
				// this invited player.
				Assert.True(game.FramesUntil(() => Active() == "TitleIdleState" && RoomViewController.GetInstance().onPressInviteButtonCallback != null, 60));

				// Now invited, the player has an invite spell of their own to copy, and takes a friend's thanks spell.
				string userID = PlayerParamsManager.GetInstance().GetUserID();
				game.Command("send RoomViewController OnInviteOpen");
				Assert.True(game.FramesUntil(() => Active() == "TitleInviteState", 30));
				game.Frames(10);
				game.Command("send InvitationMenuWindow(Clone) OnCopyInviteSpell");
				// The copied text must equal the spell built from the player's own user ID.
				Assert.Equal(InviteSpellUtils.CreateInviteSpell(userID), ClipboardPlugin.GetTextFromClipboard());
				game.Frames(30);
				game.Command("send SystemWindow01(Clone) OnTapArea");
				game.Frames(10);
				game.Command("send m_ThanksSpellText OnSelect true");
				// A thanks spell for this player with 0 and a friend's device string, as a
				// friend's game would create it.
				game.Command("type " + InviteSpellUtils.CreateThanksSpell(userID, 0, "friend-device-0001"));
				game.Frames(2);
				game.Command("send InvitationMenuWindow(Clone) OnThanksSpellDecide");
				// Its bonus comes in a window too; the spell is kept once it is granted.
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 120));
				// The thanks spell is stored once it has been granted, so the count reaches
				// exactly one.
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnTapArea", () => SaveDataManager.GetInstance().PersistentData.thanksSpells.Count == 1));
			}
		}

		// The game starts as the player first enters the room (room event 101): back at the title (the room reloads it
		// to fetch the maps), a player nobody invited gets the invite button; the invite menu copies the player's
		// invite spell and shares it on Twitter as its text.
		[Fact]
		public void AfterTheFirstRoomEntryTheTitleSharesTheInviteSpell()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				game.Frames(60);
				// A touch at TestGame's screen point (0, 300) starts the room from the title.
				game.Command("touch " + TestGame.ScreenPoint(0, 300));
				// The first reload leads to the asset bundle download; the second one returns the
				// game to the title.
				DungeonRunTests.TapUntilReload(game);
				Assert.True(game.FramesUntil(() => game.log.Contains("[DOWNLOAD:DONE] fileName:ScriptableObjectBundlesForAndroid.zip"), 600));
				game.Frames(10);
				DungeonRunTests.TapUntilReload(game);
				Assert.True(game.FramesUntil(() => Active() == "TitleIdleState" && RoomViewController.GetInstance().onPressInviteButtonCallback != null, 600));
				Assert.Contains("cfuncname:RoomEvent.RoomEvent_101.OnEnter", game.log);
				Assert.True(RoomViewController.GetInstance().inviteBtn.activeSelf);
				string spell = InviteSpellUtils.CreateInviteSpell(PlayerParamsManager.GetInstance().GetUserID());
				game.Command("send RoomViewController OnInviteOpen");
				Assert.True(game.FramesUntil(() => Active() == "TitleInviteState", 30));
				game.Frames(10);
				game.Command("send InvitationMenuWindow(Clone) OnCopyInviteSpell");
				Assert.Equal(spell, ClipboardPlugin.GetTextFromClipboard());
				// Taps until no system window remains, so the Twitter button below is reachable.
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnTapArea", () => GameObject.Find("SystemWindow01(Clone)") == null));
				game.Command("send InvitationMenuWindow(Clone) OnTwitterlInviteSpell");
				Assert.True(game.FramesUntil(() => GameObject.Find("postToTwitterTextOnly(Clone)") != null, 60));
				game.Frames(5);
				game.Command("send postToTwitterTextOnly(Clone) OnPostButtonClicked");
				Assert.True(game.FramesUntil(() => game.log.Contains("[MSPTwitter] Post "), 60));
				// The post carries the spell in the share text, not the text's key.
				string post = game.log.Substring(game.log.IndexOf("[MSPTwitter] Post ")).Split('\n')[0];
				Assert.Contains(spell, post);
				Assert.DoesNotContain("InviteSpell_ShareText", post);
				// No exception was logged at any point in the run.
				Assert.DoesNotContain("Exception", game.log);
			}
		}

		// The server's content with master settings changed (name, value, ...).
		static string ContentWith(params string[] settings)
		{
			// A new GUID folder in the temp directory gives each call its own copy, so tests
			// editing content never share files; this helper does not delete the folder.
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-content-" + Guid.NewGuid().ToString("N"));
			foreach (string file in System.IO.Directory.GetFiles(GameServer.Server.DefaultContentFolder, "*", System.IO.SearchOption.AllDirectories)) {
				// Each file keeps its path relative to the default content folder, so the server
				// finds the same layout.
				string copy = System.IO.Path.Combine(folder, System.IO.Path.GetRelativePath(GameServer.Server.DefaultContentFolder, file));
				System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(copy));
				System.IO.File.Copy(file, copy);
			}
			string master = System.IO.Path.Combine(folder, "files", "Master", "Master.lua");
			string text = System.IO.File.ReadAllText(master);
			// Settings come as name, value pairs: ("isMaintenanceMode", "true") turns every
			// "\tisMaintenanceMode = <anything up to a comma>," into "\tisMaintenanceMode =
			// true,". A name with no match leaves the text unchanged, and an odd count throws an
			// index error when reading settings[i + 1].
			for (int i = 0; i < settings.Length; i += 2) {
				text = System.Text.RegularExpressions.Regex.Replace(text, "\\t" + settings[i] + " = [^,]*,", "\t" + settings[i] + " = " + settings[i + 1] + ",");
			}
			System.IO.File.WriteAllText(master, text);
			return folder;
		}

		[Fact]
		public void NewerVersionOnTheServerAsksForTheUpdate()
		{
			// Both the latest and the build-check version are raised to 9.9.9, above the installed
			// app's version.
			using (TestGame game = TestGame.Boot(true, 30, null, ContentWith("latestAppVersion_Android", "\"9.9.9\"", "buildCheckVersion_Android", "\"9.9.9\""))) {
				Assert.True(game.FramesUntil(() => game.log.Contains("ShowWarningWindow description:WarningWindow_UpdateRequest_000_Android"), 300));
				// The boot stops before request 4 (PrivilegedCheck) is sent.
				Assert.DoesNotContain("requests[4]:PrivilegedCheck", game.log);
				game.Frames(30);
				// The method name is used as spelled on SystemUIController.
				game.Command("send SystemUIController OnPresUpdateRequestWindowButton");
				// The update button opens the app's Google Play store page.
				Assert.Contains("[Application] OpenURL https://play.google.com/store/apps/details?id=", game.log);
			}
		}

		[Fact]
		public void MaintenanceStopsTheBootAndItsButtonTriesAgain()
		{
			using (TestGame game = TestGame.Boot(true, 30, null, ContentWith("isMaintenanceMode", "true"))) {
				Assert.True(game.FramesUntil(() => game.log.Contains("ShowWarningWindow description:WarningWindow_Maintenance_000"), 300));
				// The boot stops before request 6 (UpdateContentsCheck) is sent.
				Assert.DoesNotContain("requests[6]:UpdateContentsCheck", game.log);
				game.Frames(30);
				game.Command("send SystemUIController OnPressWarningWindowButton");
				Assert.True(game.FramesUntil(() => Count(game.log, "ShowWarningWindow description:WarningWindow_Maintenance_000") == 2, 300));
				// Two UpdateMaster requests at index 0 show that the button restarted the boot
				// sequence from its first request, and maintenance stopped it again.
				Assert.Equal(2, Count(game.log, "requests[0]:UpdateMaster"));
			}
		}
	}
}
