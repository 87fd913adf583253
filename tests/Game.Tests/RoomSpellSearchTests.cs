using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The lock-dungeon spell search in the room, in the region whose share text names no product: the server's
	// country places a new install there.
	public class RoomSpellSearchTests
	{
		// A friend's share (a spell made on another device, in the region's share text) is on Twitter; the search
		// page asks the game for the posts with the region's hashtag, gets the spell as castable, and its tap opens
		// the spell form with it pasted: OK unlocks its dungeon, the spell is used up here and its event plays.
		[Fact]
		public void ASpellFoundOnTwitterIsCastAndUnlocksItsDungeon()
		{
			string country = Environment.GetEnvironmentVariable("GAME_SERVER_COUNTRY");
			Environment.SetEnvironmentVariable("GAME_SERVER_COUNTRY", "US");
			try {
				using (TestGame game = RoomMenuTests.Room()) {
					Assert.True(RegionInfo.IsRegionOTHER);
					// Lock dungeons have appeared in the room (their first event seen).
					SaveDataManager.GetInstance().Flag.setVal("RoomEvent_LockDungeon_FirstAppear", "true");
					string spell = InAppPurchasePlugin.CreateGiftSpell(RegionInfo.Region, 112, 1, (int)PlayerParamsManager.GetInstance().GetServerTime());
					string share = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("LockDungeon_ShareText_REGION_OTHER"), "Cave", string.Empty, "71h59m", spell);
					new MSPTwitter().Post(share, null);

					RoomMenuTests.PressMainMenu(game, "LOCKDUNGEON");
					Assert.True(game.FramesUntil(() => RoomMenuTests.RoomSub(2) == "RoomMainMenuLockDungeonListState", 30));
					game.Frames(5);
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
					Assert.Equal(1, LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(112, -1));
					Assert.NotEqual(0, InAppPurchasePlugin.VerifyGiftSpell(RegionInfo.Region, spell));
				}
			}
			finally {
				Environment.SetEnvironmentVariable("GAME_SERVER_COUNTRY", country);
			}
		}
	}
}
