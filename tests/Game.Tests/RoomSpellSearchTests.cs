using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The lock-dungeon spell search in the room, in the region whose share text names no product: the server's
	// country places a new install there.
	public class RoomSpellSearchTests
	{
		// A friend's share (another install on this machine, its first dungeon's scroll shared on the Twitter
		// timeline the two installs share) is on Twitter; the search page asks the game for the posts with the
		// region's hashtag, gets the spell as castable, and its tap opens the spell form with it pasted: OK unlocks
		// its dungeon, the spell is used up here and its event plays.
		[Fact]
		public void ASpellFoundOnTwitterIsCastAndUnlocksItsDungeon()
		{
			string country = Environment.GetEnvironmentVariable("GAME_SERVER_COUNTRY");
			string posts = Environment.GetEnvironmentVariable("GAME_TWITTER_POSTS");
			Environment.SetEnvironmentVariable("GAME_SERVER_COUNTRY", "US");
			Environment.SetEnvironmentVariable("GAME_TWITTER_POSTS", Path.Combine(Path.GetTempPath(), "game-tests-twitter-" + Guid.NewGuid().ToString("N")));
			try {
				string[] fields;
				using (TestGame friend = RoomSpellTests.FirstDungeonCleared()) {
					fields = RoomSpellTests.ShareTheScroll(friend);
				}
				string spell = fields[6];
				// A player at the scroll menu's level: the room's entry plays the lock dungeons' first appearance.
				using (TestGame game = RoomJobTests.BootToRoomAs(player => { })) {
					Assert.True(RegionInfo.IsRegionOTHER);
					Assert.Contains("cfuncname:RoomEvent.RoomEvent_LockDungeon_FirstAppear.OnEnter", game.log);

					RoomMenuTests.PressMainMenu(game, "LOCKDUNGEON");
					Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(2) == "RoomMainMenuLockDungeonListState", 30));
					game.Frames(5);
					// The search's close returns to the list with no Lua error; it is opened again.
					game.Command("send LimitedDungeonSelect(Clone) OnSearch");
					Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(3) == "RoomMainMenuLockDungeonSearchSpellIdleState", 30));
					game.Frames(5);
					game.Command("send SearchSpellMenu(Clone) OnClose");
					Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(2) == "RoomMainMenuLockDungeonListState", 30));
					game.Frames(5);
					Assert.DoesNotContain("attempt to index a nil value", game.log);
					game.Command("send LimitedDungeonSelect(Clone) OnSearch");
					Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(3) == "RoomMainMenuLockDungeonSearchSpellIdleState", 30));
					game.Frames(5);
					game.Command("send SearchSpellMenu(Clone) OnSearchAll");
					Assert.True(game.FramesUntil(() => game.log.Contains("[WebViewObject] LoadURL file:///android_asset/Contents/html_OTHER/search_spell.html\n[WebViewObject] HideIndicator"), 30));
					game.Command("send SearchSpellMenu(Clone) CallFromJS getTwitterApi?max_id=");
					game.Frames(5);
					Assert.Contains("[MSPTwitter] Search #dungeonspell count=20", game.log);
					Assert.Contains("\"is_spell_format_valid\":\"True\"", game.log);
					Assert.Contains("\"str_spell\":\"" + spell + "\",\"is_spell_invalid\":\"False\",\"is_spell_casted\":\"False\",\"is_spell_expired\":\"False\"", game.log);

					game.Command("send SearchSpellMenu(Clone) CallFromJS openSpellForm?spell=" + spell + "&target=0");
					Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(3) == "RoomMainMenuLockDungeonSearchSpellInputSpellState", 30));
					Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 60));
					Assert.True(game.PressUntil("send SystemWindow01(Clone) OnTapArea", () => GameObject.Find("EnterSpellMenu(Clone)") != null));
					game.Command("send EnterSpellMenu(Clone) OnOk");
					Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(0) == "RoomPlayPlayableEventState", 300));
					Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(0) == "RoomIdleState", 300));
					Assert.Contains("RoomEvent.RoomEventSub_LockDungeon_Input: " + spell, game.log);
					Assert.Equal(1, LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(int.Parse(fields[0]), -1));
					Assert.NotEqual(0, InAppPurchasePlugin.VerifyGiftSpell(RegionInfo.Region, spell));
				}
			}
			finally {
				Environment.SetEnvironmentVariable("GAME_SERVER_COUNTRY", country);
				Environment.SetEnvironmentVariable("GAME_TWITTER_POSTS", posts);
			}
		}
	}
}
