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

		static bool PressAlrelinMenu(string actionType)
		{
			bool pressed = false;
			foreach (AlrelinMenuBtns btn in RoomViewController.GetInstance().GetAlrelinMenuWindowView().GetComponentsInChildren<AlrelinMenuBtns>()) {
				if (btn.id == actionType) {
					btn.OnPress(true);
					pressed = true;
				}
			}
			return pressed;
		}

		// Search info, shown on a new install, opens its page; Back returns to the menu.
		[Fact]
		public void SearchInfoOpensAndBackReturnsToTheMenu()
		{
			using (TestGame game = AlrelinMenu()) {
				Assert.True(PressAlrelinMenu("SEARCHINFO"));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuSearchInfoState", 30));
				game.Frames(10);
				game.Command("key Escape");
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuState", 60));
				Assert.DoesNotContain("NullReferenceException", game.log);
			}
		}
			// The stamp sheet and the set-equipment collection open from the menu; Back closes each to the menu.
		[Fact]
		public void StampsAndSetEquipmentOpenAndBackCloses()
		{
			using (TestGame game = AlrelinMenu()) {
				Assert.True(PressAlrelinMenu("STAMPSHEET"));
				Assert.True(RoomViewController.GetInstance().IsExistStampSheetView());
				game.Command("key Escape");
				game.Frames(10);
				Assert.False(RoomViewController.GetInstance().IsExistStampSheetView());
				Assert.True(RoomViewController.GetInstance().IsAlrelinMenuActive());
				game.Frames(5);
				Assert.True(PressAlrelinMenu("SET_EQUIP"));
				Assert.True(game.FramesUntil(() => RoomViewController.GetInstance().GetSetEquipCollectionView().gameObject.activeSelf, 5));
				game.Command("key Escape");
				game.Frames(10);
				Assert.True(RoomViewController.GetInstance().IsAlrelinMenuActive());
				Assert.Equal("RoomAlrelinMenuState", RoomSub());
				Assert.DoesNotContain("NullReferenceException", game.log);
			}
		}

		// To title, which the first cleared dungeon unlocks (the tutorial's first, played), leaves the room for the title.
		[Fact]
		public void ToTitleLeavesTheRoom()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				DungeonClearTests.ClearTheFirstDungeon(game);
				game.Frames(5);
				game.Command("touch " + TestGame.ScreenPoint(0, -40));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuState", 60));
				game.Frames(5);
				Assert.True(PressAlrelinMenu("GOTITLE"));
				Assert.True(game.FramesUntil(() => App.GetInstance().GetActiveState().name == "TitleState", 300));
				Assert.DoesNotContain("NullReferenceException", game.log);
			}
		}

		// Music, once bought (a test's own purchase on the store, restored from the title's options): the room's entry
		// unlocks it with the title's tune; the list plays the tune and adds it to the play list, whose edit is decided;
		// Back returns to the menu.
		[Fact]
		public void MusicPlaysAndThePlayListTakesATune()
		{
			using (TestGame game = TestGame.BootToTitle()) {
				jp.dratara.plugin.MainActivity.RecordPurchaseForTest("jalnotor");
				game.Frames(10);
				game.Command("send RoomViewController OnOptionOpen");
				game.Frames(10);
				game.Command("send OptionMenu(Clone) OnRestoreItem");
				game.Frames(30);
				game.Command("send SystemWindow01(Clone) OnSelectYes");
				Assert.True(game.FramesUntil(() => game.log.Contains("[MainActivity] loadPurchaseHistory: 1 purchases") && TestGame.WindowShown(game), 120));
				Assert.True(SaveDataManager.GetInstance().UnConsumableData.hasJalnotorMusic);
				// (The purchase's own message found no shop row here: it was made on the store, not in this shop.)
				int from = game.log.Length;
				game.Command("send SystemWindow01(Clone) OnTapArea");
				game.Frames(10);
				game.Command("key Escape");
				game.Frames(60);
				TestGame.EnterRoom(game);
				game.Frames(5);
				game.Command("touch " + TestGame.ScreenPoint(0, -40));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomAlrelinMenuState", 60));
				game.Frames(5);
				Assert.True(PressAlrelinMenu("JALNOTOR"));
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
				Assert.DoesNotContain("NullReferenceException", game.log.Substring(from));
			}
		}
		static void Lua(string code)
		{
			MelteRen.GetInstance().luaContext.doString(code);
		}

		// An event asks for a playable event: the room plays it and returns to idle.
		[Fact]
		public void PlayableEventPlaysAndReturnsToIdle()
		{
			using (TestGame game = RoomMenuTests.Room()) {
				int from = game.log.Length;
				Lua("EventSequenceFunctions.GetInstance():ExcutePlayPlayableEventRequest('RoomEvent.RoomEvent_901')");
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomPlayPlayableEventState", 10));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomIdleState", 300));
				Assert.Contains("cfuncname:RoomEvent.RoomEvent_901.OnEnter", game.log);
				Assert.DoesNotContain("DispatchEvent: no event", game.log);
				Assert.DoesNotContain("!_necessaryEventNameListUntilTutorial", game.log.Substring(from));
			}
		}

		// An event reserved to play again after the app was paused is played on resume.
		[Fact]
		public void ReservedEventPlaysOnResume()
		{
			using (TestGame game = RoomMenuTests.Room()) {
				int from = game.log.Length;
				Lua("SuspendResumeEventID = 'RoomEvent.RoomEvent_901'");
				game.Command("pause");
				game.Frames(2);
				game.Command("resume");
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomPlayResumeEventState", 10));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomIdleState", 300));
				Assert.Contains("cfuncname:RoomEvent.RoomEvent_901.OnEnter", game.log);
				Assert.DoesNotContain("DispatchEvent: no event", game.log);
				Assert.DoesNotContain("!_necessaryEventNameListUntilTutorial", game.log.Substring(from));
			}
		}

		// A sweep asked for by an event, after a playable event, takes the server's time and goes through
		// the room's connect back to idle.
		[Fact]
		public void SweepEventTakesTheServerTimeAndConnects()
		{
			using (TestGame game = RoomMenuTests.Room()) {
				int from = game.log.Length;
				Lua("EventSequenceFunctions.GetInstance():ExcutePlaySweepEventRequest()");
				Lua("EventSequenceFunctions.GetInstance():ExcutePlayPlayableEventRequest('RoomEvent.RoomEvent_901')");
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomPlaySweepEventState", 300));
				Assert.True(game.FramesUntil(() => RoomSub() != "RoomPlaySweepEventState", 600));
				Assert.Contains("GET /api/time 200", game.log.Substring(from));
				Assert.True(game.FramesUntil(() => RoomSub() == "RoomIdleState", 600));
				Assert.False(RoomState.GetInstance().isPlaySweepEventRequest);
				Assert.DoesNotContain("DispatchEvent: no event", game.log);
				Assert.DoesNotContain("!_necessaryEventNameListUntilTutorial", game.log.Substring(from));
			}
		}
	}
}
