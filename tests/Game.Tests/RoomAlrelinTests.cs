using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Alrelin's menu and the room's events, each from the room's idle state as the player goes: the host's typed
	// input, the menu's own buttons where NGUI would deliver a tap to one of several rows of the same name.
	public class RoomAlrelinTests
	{
		static TestGame AlrelinMenu()
		{
			TestGame game = TestGame.BootToRoom();
			game.Frames(5);
			game.Command("touch " + TestGame.ScreenPoint(0, -40));
			Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuState", 60));
			game.Frames(5);
			return game;
		}

		static string RoomSub()
		{
			return TestGame.SubState(RoomState.GetInstance());
		}

		static string MusicSub()
		{
			return TestGame.SubState(RoomState.GetInstance().GetCurrentSubState());
		}

		// A touch on the middle of the menu's row for the action (the rows share one name).
		internal static bool PressAlrelinMenu(TestGame game, string actionType)
		{
			foreach (AlrelinMenuBtns btn in RoomViewController.GetInstance().GetAlrelinMenuWindowView().GetComponentsInChildren<AlrelinMenuBtns>()) {
				if (btn.id == actionType) {
					Vector3 middle = btn.transform.TransformPoint(btn.GetComponent<BoxCollider>().center);
					game.Command("touch " + TestGame.ScreenPoint(middle.x, middle.y));
					return true;
				}
			}
			return false;
		}

		// Search info, shown on a new install, opens its page, which asks the game for the posts; Back returns to
		// the menu. Schedule has no action in the code: its touch is taken (its new mark goes) and the menu stays.
		// Options open the option view, which Back closes to the menu.
		[Fact]
		public void SearchInfoScheduleAndOptionsTakeTheirTouches()
		{
			using (TestGame game = AlrelinMenu()) {
				Assert.True(PressAlrelinMenu(game, "SEARCHINFO"));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuSearchInfoState", 30));
				Assert.True(game.FramesUntil(() => game.log.Contains("[WebViewObject] LoadURL file:///android_asset/Contents/html/search_info.html\n[WebViewObject] SetVisibility True\n[WebViewObject] HideIndicator"), 30));
				game.Command("send SearchInfoMenu(Clone) CallFromJS getTwitterApi?max_id=");
				Assert.True(game.FramesUntil(() => game.log.Contains("[WebViewObject] EvaluateJS getTweetResultWithNothing(true);"), 10));
				// A tweet from the page (its share text) is found by the page's next search for its hashtag.
				game.Command("send SearchInfoMenu(Clone) OnTweet");
				Assert.True(game.FramesUntil(() => GameObject.Find("postToTwitterTextOnly(Clone)") != null, 60));
				game.Frames(5);
				game.Command("send postToTwitterTextOnly(Clone) OnPostButtonClicked");
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 60));
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnTapArea", () => GameObject.Find("SystemWindow01(Clone)") == null));
				game.Command("send SearchInfoMenu(Clone) CallFromJS getTwitterApi?max_id=");
				Assert.True(game.FramesUntil(() => game.log.Contains("[WebViewObject] EvaluateJS getTweetResult(true,'[{\"id_str\":\"1\""), 10));
				Assert.Contains("[MSPTwitter] Search #ヤマダ情報局 count=20", game.log);
				game.Command("key Escape");
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuState", 60));
				game.Frames(5);
				Assert.True(PressAlrelinMenu(game, "SCHEDULE"));
				Assert.Contains("SCHEDULE", SaveDataManager.GetInstance().PlayerParams.yamadamenuSelected);
				Assert.True(RoomViewController.GetInstance().IsAlrelinMenuActive());
				Assert.True(PressAlrelinMenu(game, "OPTION"));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuOptionState", 30));
				Assert.True(game.FramesUntil(() => RoomViewController.GetInstance().IsOptionOpen(), 5));
				game.Command("key Escape");
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuState", 30));
				Assert.False(RoomViewController.GetInstance().IsOptionOpen());
				Assert.True(game.FramesUntil(() => RoomViewController.GetInstance().IsAlrelinMenuActive(), 5));
				Assert.DoesNotContain("Exception", game.log);
			}
		}

		// The stamp sheet and the set-equipment collection open from the menu; Back closes each to the menu.
		[Fact]
		public void StampsAndSetEquipmentOpenAndBackCloses()
		{
			using (TestGame game = AlrelinMenu()) {
				Assert.True(PressAlrelinMenu(game, "STAMPSHEET"));
				Assert.True(RoomViewController.GetInstance().IsExistStampSheetView());
				game.Frames(30);
				Assert.Equal("30", GameObject.Find("stamp_29").transform.Find("Number").GetComponent<UILabel>().text);
				game.Command("key Escape");
				game.Frames(10);
				Assert.False(RoomViewController.GetInstance().IsExistStampSheetView());
				Assert.True(RoomViewController.GetInstance().IsAlrelinMenuActive());
				game.Frames(5);
				Assert.True(PressAlrelinMenu(game, "SET_EQUIP"));
				Assert.True(game.FramesUntil(() => RoomViewController.GetInstance().GetSetEquipCollectionView().gameObject.activeSelf, 5));
				game.Command("key Escape");
				game.Frames(10);
				Assert.True(RoomViewController.GetInstance().IsAlrelinMenuActive());
				Assert.Equal("RoomAlrelinMenuState", RoomSub());
				Assert.DoesNotContain("Exception", game.log);
			}
		}

		// To title, which the first cleared dungeon unlocks (the tutorial's first, played), leaves the room for the title,
		// whose tap takes the player back into the room.
		[Fact]
		public void ToTitleLeavesTheRoomAndTheTitleTapReturns()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				DungeonClearTests.ClearTheTutorialDungeon(game);
				game.Frames(5);
				game.Command("touch " + TestGame.ScreenPoint(0, -40));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuState", 60));
				game.Frames(5);
				Assert.True(PressAlrelinMenu(game, "GOTITLE"));
				Assert.True(game.FramesUntil(() => App.GetInstance().GetActiveState().name == "TitleState", 300));
				Assert.True(game.FramesUntil(() => TestGame.SubState(TitleState.GetInstance()) == "TitleIdleState", 600));
				game.Frames(60);
				game.Command("touch " + TestGame.ScreenPoint(0, 300));
				Assert.True(game.FramesUntil(() => App.GetInstance().GetActiveState().name == "RoomIdleState", 600));
				Assert.DoesNotContain("Exception", game.log);
			}
		}

		// Music, once bought (the test's own purchase: the store stand-in answers unpaid): the room's entry unlocks it
		// with the title's tune; the list plays the tune and adds it to the play list, whose edit is decided; Back
		// returns to the menu.
		[Fact]
		public void MusicPlaysAndThePlayListTakesATune()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				SaveDataManager.GetInstance().UnConsumableData.hasJalnotorMusic = true;
				TestGame.EnterRoom(game);
				game.Frames(5);
				game.Command("touch " + TestGame.ScreenPoint(0, -40));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuState", 60));
				game.Frames(5);
				Assert.True(PressAlrelinMenu(game, "JALNOTOR"));
				Assert.True(game.FramesUntil(() => MusicSub() == "RoomAlrelinMenuJalnotorMusicBGMListState", 30));
				Assert.True(game.PressUntil("send JalnotorMusic(Clone) OnPlay", () => game.log.Contains("OnPressPlayButton bgmID:Music_001")));
				Assert.Contains("PlayJalnotorBGM master.bgm:bgm_title", game.log);
				Assert.DoesNotContain("PlayBGM entry is null", game.log);
				Assert.True(game.PressUntil("send JalnotorMusic(Clone) OnAddBGM", () => SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList.Contains("Music_001")));
				Assert.True(game.PressUntil("send JalnotorMusic(Clone) OnPlayList", () => MusicSub() == "RoomAlrelinMenuJalnotorMusicPlayListState"));
				Assert.True(game.PressUntil("send JalnotorMusic(Clone) OnEdit", () => MusicSub() == "RoomAlrelinMenuJalnotorMusicEditPlayListState"));
				Assert.True(game.PressUntil("send JalnotorMusic(Clone) OnDecide", () => MusicSub() == "RoomAlrelinMenuJalnotorMusicPlayListState"));
				Assert.Equal(new[] { "Music_001" }, SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList);
				Assert.True(game.PressUntil("key Escape", () => RoomSub() == "RoomAlrelinMenuState"));
				Assert.DoesNotContain("NullReferenceException", game.log);
			}
		}

		// The app paused and resumed in the room: the event reserved for a resume (Home.lua's SuspendResumeEventID; it
		// reserves itself as the room is entered and as it plays) plays, and the room returns to idle; so again at the
		// next resume.
		[Fact]
		public void TheReservedEventPlaysOnEachResume()
		{
			using (TestGame game = RoomMenuTests.Room()) {
				int from = game.log.Length;
				for (int i = 1; i <= 2; i++) {
					game.Command("pause");
					game.Frames(2);
					game.Command("resume");
					Assert.True(game.FramesUntil(() => RoomSub() == "RoomPlayResumeEventState", 10));
					Assert.True(game.FramesUntil(() => RoomSub() == "RoomIdleState", 300));
					Assert.Equal(i, game.log.Substring(from).Split("ExecuteEventLua cfuncname:RoomEvent.RoomEventSub_Resume.OnEnter").Length - 1);
				}
				Assert.DoesNotContain("DispatchEvent: no event", game.log);
				Assert.DoesNotContain("!_necessaryEventNameListUntilTutorial", game.log.Substring(from));
			}
		}

		// The cleaning robot: the game's start (the first room entry) unlocks it, the next start's server time starts
		// its timer; the return from the first cleared dungeon sends it out, and the sweep plays: the server's time,
		// the sweep's events, the room's connect, back to idle.
		[Fact]
		public void TheFirstClearedDungeonSendsTheRobotOutAndItSweeps()
		{
			string folder;
			using (TestGame game = RoomMenuTests.Room()) {
				folder = game.folder;
				Assert.Contains("cfuncname:RoomEvent.RoomEvent_101.OnEnter", game.log);
			}
			using (TestGame game = TestGame.Boot(true, 30, folder: folder)) {
				Assert.True(game.FramesUntil(() => App.GetInstance().GetActiveState().name == "TitleIdleState", 600));
				game.Frames(60);
				game.Command("touch " + TestGame.ScreenPoint(0, 300));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomIdleState", 600));
				DungeonRunTests.Play(game);
				DungeonClearTests.ClearTheTutorialDungeon(game);
				Assert.Equal("RoomIdleState", RoomSub());
				string sweep = game.log.Substring(game.log.IndexOf("cfuncname:RoomEvent.RoomEvent_201.OnEnter"));
				Assert.Contains("GET /api/time 200", sweep);
				Assert.Contains("cfuncname:RoomEvent.RoomEventSub_009.OnEnter", sweep);
				Assert.False(RoomState.GetInstance().isPlaySweepEventRequest);
				Assert.DoesNotContain("DispatchEvent: no event", game.log);
			}
		}
	}
}
