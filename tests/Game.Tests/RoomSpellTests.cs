using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Lock-dungeon scrolls and spells in the room, and the tweet bonus, each from the room's idle state as the
	// player goes: the host's typed input, the views' own buttons.
	public class RoomSpellTests
	{
		static string RoomSub(int depth)
		{
			return RoomMenuTests.RoomSub(depth);
		}

		// A new install's first dungeon cleared, back in the room's idle state.
		internal static TestGame FirstDungeonCleared()
		{
			TestGame game = DungeonRunTests.BootToRun();
			DungeonClearTests.ClearTheTutorialDungeon(game);
			game.Frames(5);
			return game;
		}

		// The scrolls in the lock-dungeon list (the scroll guide seen); its row is tapped into the detail.
		static void OpenScroll(TestGame game)
		{
			SaveDataManager.GetInstance().PlayerParams.guide[DungeonSpellGuide.UseDungeonSpellKey] = 1;
			RoomMenuTests.PressMainMenu(game, "LOCKDUNGEON");
			Assert.True(game.FramesUntil(() => RoomSub(2) == "RoomMainMenuLockDungeonListState", 30));
			game.Frames(5);
			game.Command("send LimitedDungeon_Content(Clone) OnPress true");
			game.Frames(1);
			game.Command("send LimitedDungeon_Content(Clone) OnPress false");
			Assert.True(game.FramesUntil(() => RoomSub(2) == "RoomMainMenuLockDungeonDetailState", 30));
			game.Frames(30);
		}

		// The scroll's detail creates its spell (Yes; the spell event plays into idle), then shares it on Twitter and
		// the post's window is out; gives the scroll's fields.
		internal static string[] ShareTheScroll(TestGame game)
		{
			OpenScroll(game);
			Assert.NotNull(GameObject.Find("LimitedDungeonSpell(Clone)"));
			Assert.DoesNotContain("Exception", game.log);
			game.Command("send LimitedDungeonSpell(Clone) OnYes");
			// The created spell is in the stored save as soon as it is made.
			Assert.True(game.FramesUntil(() => game.log.Contains("CreateSpellRequest createDate:"), 300));
			SaveDataManager stored = new SaveDataManager();
			stored.ReadDataString(InAppPurchasePlugin.GetPlayer());
			Assert.Equal(SaveDataManager.GetInstance().PlayerParams.lockDungeonList[0], stored.PlayerParams.lockDungeonList[0]);
			Assert.True(game.FramesUntil(() => RoomSub(0) == "RoomIdleState", 300));
			string[] fields = SaveDataManager.GetInstance().PlayerParams.lockDungeonList[0].Split('|');
			OpenScroll(game);
			game.Command("send LimitedDungeonSpell(Clone) OnTwitter");
			Assert.True(game.FramesUntil(() => GameObject.Find("postToTwitter(Clone)") != null, 60));
			game.Frames(5);
			game.Command("send postToTwitter(Clone) OnPostButtonClicked");
			Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 60));
			return fields;
		}

		// The scroll a cleared dungeon leaves (the tutorial's first, played); its detail previews its floor; Yes
		// creates its spell at the server's time and plays the spell event; the scroll's detail then shares the
		// spell on Twitter, the stand-in keeps the post, and the first share of the day brings the tweet bonus (the
		// onigiri); the shared scroll leaves the list.
		[Fact]
		public void AScrollsDetailCreatesItsSpellAndSharingItBringsTheTweetBonus()
		{
			using (TestGame game = FirstDungeonCleared()) {
				// The cleared dungeon leaves a lock-dungeon scroll.
				Assert.Contains("Home: lock dungeon scroll ", game.log);
				Assert.Single(SaveDataManager.GetInstance().PlayerParams.lockDungeonList);
				string[] fields = ShareTheScroll(game);
				Assert.Contains("CreateSpellRequest createDate:", game.log);
				Assert.Contains("RoomEvent.RoomEventSub_LockDungeon_Input: ", game.log);
				Assert.Equal(8, fields.Length);
				Assert.True(Utility.IsSpellCodeValid(fields[6]) && Utility.IsLockDungeonSpellLengthValid(fields[6]));
				// The JP share: the dungeon's name, its stars, the spell's end (JST, to the minute) and the spell.
				string end = LocaleTimeInfo.GetUnixTimeStampForJP((long)double.Parse(fields[7])).Substring(2, 14);
				Assert.Matches("\\[MSPTwitter\\] Post 【挑戦者募集】[^★\n]+★+ 出現！" + end + "まで有効な呪文「" + fields[6] + "」 #勇者ヤマダ", game.log);
				Assert.Contains("/spell?t=tw&s=", game.log);
				Assert.DoesNotContain("INVALID [JP] SPELL", game.log);
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnTapArea", () => GameObject.Find("SystemWindow01(Clone)") == null));
				Assert.True(game.FramesUntil(() => GameObject.Find("TwitterBonus(Clone)") != null && GameObject.Find("TwitterBonus(Clone)").activeSelf, 120));
				Assert.Contains("AddReservedItemsThenSave: item=SpecialDrop_Onigiri(1)", game.log);
				Assert.Equal(1, SaveDataManager.GetInstance().PlayerParams.tweetPresentReceiveCount);
				Assert.True(game.PressUntil("send TwitterBonus(Clone) OnTouched", () => !RoomViewController.GetInstance().IsExistsTweetBonusPresentView()));

				game.Frames(40);
				game.Command("key Escape");
				Assert.True(game.FramesUntil(() => RoomSub(2) == "RoomMainMenuLockDungeonListState", 30));
				Assert.Empty(SaveDataManager.GetInstance().PlayerParams.lockDungeonList);
			}
		}

		// The room's Lua opens Alrelin's free tweet button as the room is entered; a tweet from it brings the
		// event's tweet bonus once the tweet bonus is open to the player (room event 201, on the return from the
		// first cleared dungeon).
		[Fact]
		public void AFreeTweetFromTheRoomBringsTheTweetBonus()
		{
			using (TestGame game = FirstDungeonCleared()) {
				Assert.Contains("cfuncname:RoomEvent.RoomEvent_201.OnEnter", game.log);
				Assert.True(RoomViewController.GetInstance().freeTweetBtn.activeSelf);
				game.Command("send RoomViewController OnFreeTweetOpen");
				Assert.True(game.FramesUntil(() => GameObject.Find("postToTwitter(Clone)") != null, 60));
				game.Frames(5);
				game.Command("send postToTwitter(Clone) OnPostButtonClicked");
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 60));
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnTapArea", () => GameObject.Find("SystemWindow01(Clone)") == null));
				Assert.True(game.FramesUntil(() => GameObject.Find("TwitterBonus(Clone)") != null && GameObject.Find("TwitterBonus(Clone)").activeSelf, 120));
				Assert.True(SaveDataManager.GetInstance().PlayerParams.lastTweetPresentUnixTimeInfo.ContainsKey("Event"));
				Assert.True(game.PressUntil("send TwitterBonus(Clone) OnTouched", () => !RoomViewController.GetInstance().IsExistsTweetBonusPresentView()));
				Assert.Equal(1, SaveDataManager.GetInstance().PlayerParams.tweetPresentReceiveCount);
			}
		}

		// A spell a friend made and shared (made by the plug-in on another device, not used here) typed into the
		// spell form, once the room's events run (downloads on): it passes the form's checks and the server's
		// master update, unlocks its dungeon (the lock dungeon history gains it, the spell is used up on this
		// device) and the spell event plays into idle.
		[Fact]
		public void AValidSpellTypedInUnlocksItsDungeon()
		{
			using (TestGame game = RoomMenuTests.Room()) {
				string spell = InAppPurchasePlugin.CreateGiftSpell(RegionInfo.Region, 112, 1, (int)PlayerParamsManager.GetInstance().GetServerTime());
				RoomMenuTests.PressMainMenu(game, "LOCKDUNGEON");
				Assert.True(game.FramesUntil(() => RoomSub(2) == "RoomMainMenuLockDungeonListState", 30));
				game.Frames(5);
				game.Command("send LimitedDungeonSelect(Clone) OnSpell");
				Assert.True(game.FramesUntil(() => RoomSub(2) == "RoomMainMenuLockDungeonInputSpellState", 30));
				game.Frames(5);
				game.Command("send EnterSpellMenu(Clone) SetSpell " + spell);
				game.Command("send EnterSpellMenu(Clone) OnOk");
				Assert.True(game.FramesUntil(() => RoomSub(0) == "RoomPlayPlayableEventState", 300));
				Assert.True(game.FramesUntil(() => RoomSub(0) == "RoomIdleState", 300));
				Assert.Contains("RoomEvent.RoomEventSub_LockDungeon_Input: " + spell, game.log);
				Assert.Equal(1, LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(112, -1));
				Assert.NotEqual(0, InAppPurchasePlugin.VerifyGiftSpell(RegionInfo.Region, spell));
			}
		}
	}
}
