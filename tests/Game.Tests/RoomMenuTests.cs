using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Room jobs from the room's idle state, each as the player goes: the host's typed input, the view's own
	// buttons where NGUI would deliver a tap to one of several rows of the same name.
	public class RoomMenuTests
	{
		internal static TestGame Room()
		{
			TestGame game = TestGame.BootToRoom();
			// The idle state enters on its first frame and wires the room's buttons.
			game.Frames(5);
			return game;
		}

		internal static string RoomSub(int depth)
		{
			StateMachine state = RoomState.GetInstance();
			for (int i = 0; i < depth && state != null; i++) {
				state = state.GetCurrentSubState();
			}
			return TestGame.SubState(state);
		}

		// Back opens the quit dialog; No returns to the room.
		[Fact]
		public void BackInTheRoomAsksToQuitAndNoStays()
		{
			using (TestGame game = Room()) {
				game.Command("key Escape");
				Assert.True(game.FramesUntil(() => RoomSub(0) == "RoomQuitState", 30));
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnSelectNo", () => RoomSub(0) == "RoomIdleState"));
			}
		}

		// A tap on Alrelin opens her menu; the monster collection opens from it and Back closes it, Back
		// from the menu returns to the room.
		[Fact]
		public void AlrelinMenuOpensTheMonsterCollectionAndBackCloses()
		{
			using (TestGame game = Room()) {
				game.Command("touch " + TestGame.ScreenPoint(0, -40));
				Assert.True(game.FramesUntil(() => RoomSub(0) == "RoomAlrelinMenuState", 60));
				game.Frames(5);
				Assert.True(RoomAlrelinTests.PressAlrelinMenu(game, "MONSTER"));
				Assert.True(RoomViewController.GetInstance().GetMonsterCollectionView().gameObject.activeSelf);
				game.Command("key Escape");
				game.Frames(10);
				Assert.Equal("RoomAlrelinMenuState", RoomSub(0));
				game.Command("key Escape");
				Assert.True(game.FramesUntil(() => RoomSub(0) == "RoomIdleState", 30));
				Assert.DoesNotContain("NullReferenceException", game.log);
			}
		}

		// The shop for real money lists the catalog's products with their names and prices; a purchase ends
		// unpaid (the billing stand-in cancels), its alert is tapped, and the shop takes the next purchase.
		[Fact]
		public void RoomShopListsTheCatalogAndAPurchaseEndsCancelled()
		{
			using (TestGame game = Room()) {
				game.Command("send RoomViewController OnShopOpen");
				Assert.True(game.FramesUntil(() => RoomSub(1) == "RoomShopIdleState", 600));
				ShopContentView row = GameObject.Find("Shop(Clone)").GetComponentInChildren<ShopContentView>();
				Assert.Equal("15 Rice Balls (event)", row.itemNameLb.text);
				Assert.Equal("¥1200", row.priceLb.text);
				Assert.True(game.PressUntil("send 000 OnBuy", () => RoomSub(1) == "RoomShopPurchaseState"));
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 300));
				Assert.Contains("purchase app.onigiri15ex: cancelled", game.log);
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnTapArea", () => RoomSub(1) == "RoomShopIdleState"));
			}
		}

		// The main menu as at level 5: its functions unlock through the game's own unlock call, a tap on the
		// desk opens it (unless it is open: its rows lie over the desk), and a function is pressed by its id.
		internal static void PressMainMenu(TestGame game, string actionType)
		{
			SaveDataManager.GetInstance().PlayerParams.level = 5;
			PlayerParamsManager.GetInstance().unlockAlrelinFunction();
			if (RoomSub(1) != "RoomMainMenuIdleState") {
				game.Command("touch " + TestGame.ScreenPoint(70, -40));
			}
			Assert.True(game.FramesUntil(() => RoomSub(1) == "RoomMainMenuIdleState", 30));
			game.Frames(5);
			foreach (MainMenuBtns btn in RoomViewController.GetInstance().GetMainMenuWindowView().GetComponentsInChildren<MainMenuBtns>()) {
				if (btn.id == actionType) {
					btn.OnPress(true);
				}
			}
		}

		// Ranking, unlocked at level 5, shows the leaderboard's rows (without Game Center, the view's own);
		// Friend switches the board and Close returns to the main menu.
		[Fact]
		public void RankingShowsTheBoardAndCloseReturnsToTheMenu()
		{
			using (TestGame game = Room()) {
				PressMainMenu(game, "RANKING");
				Assert.True(game.FramesUntil(() => RoomSub(1) == "RoomMainMenuRankingState", 30));
				game.Frames(5);
				Assert.NotEmpty(GameObject.Find("Ranking(Clone)").GetComponentsInChildren<RankingContentView>());
				game.Command("send Ranking(Clone) OnFriend");
				game.Frames(10);
				game.Command("send Ranking(Clone) OnClose");
				Assert.True(game.FramesUntil(() => RoomSub(1) == "RoomMainMenuIdleState", 30));
				Assert.DoesNotContain("Exception", game.log);
			}
		}

		// Lock-dungeon scrolls, unlocked at level 4: the list shows a scroll of the save (as a cleared lock dungeon
		// leaves it, the scroll guide seen); a wrong spell typed into the input form is refused with its alert;
		// in delete mode the scroll is chosen and deleted after the confirmation.
		[Fact]
		public void LockDungeonScrollsListRefuseAWrongSpellAndDeleteAScroll()
		{
			using (TestGame game = Room()) {
				SaveDataManager.GetInstance().PlayerParams.lockDungeonList.Add("0111|3|none|none|none|none");
				SaveDataManager.GetInstance().PlayerParams.guide[DungeonSpellGuide.UseDungeonSpellKey] = 1;
				PressMainMenu(game, "LOCKDUNGEON");
				Assert.True(game.FramesUntil(() => RoomSub(2) == "RoomMainMenuLockDungeonListState", 30));
				game.Frames(5);
				Assert.Equal("Lock dungeon", GameObject.Find("LimitedDungeonSelect(Clone)").GetComponentInChildren<LockDungeonListBtn>().nameLb.text);

				game.Command("send LimitedDungeonSelect(Clone) OnSpell");
				Assert.True(game.FramesUntil(() => RoomSub(2) == "RoomMainMenuLockDungeonInputSpellState", 30));
				game.Frames(5);
				game.Command("send EnterSpellMenu(Clone) SetSpell あいうえお");
				game.Command("send EnterSpellMenu(Clone) OnOk");
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 60));
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnTapArea", () => GameObject.Find("SystemWindow01(Clone)") == null));
				game.Command("send EnterSpellMenu(Clone) OnClose");
				Assert.True(game.FramesUntil(() => RoomSub(2) == "RoomMainMenuLockDungeonListState", 30));

				game.Frames(5);
				game.Command("send LimitedDungeonSelect(Clone) OnPressEnterDeleteModeButton");
				Assert.True(game.FramesUntil(() => RoomSub(2) == "RoomMainMenuLockDungeonDeleteState", 30));
				game.Frames(5);
				game.Command("send LimitedDungeon_Content(Clone) OnPress true");
				game.Frames(1);
				game.Command("send LimitedDungeon_Content(Clone) OnPress false");
				game.Command("send LimitedDungeonSelect(Clone) OnPressDeleteButton");
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 60));
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnSelectYes", () => RoomSub(2) == "RoomMainMenuLockDungeonListState"));
				Assert.Empty(SaveDataManager.GetInstance().PlayerParams.lockDungeonList);
			}
		}

		// A free tweet: the room's tweet button captures the screen and opens the post view with the share text; Post
		// goes to the Twitter stand-in, which keeps the post and reports it done; the done alert is tapped and the room
		// takes the next tweet.
		[Fact]
		public void FreeTweetPostsAndTheRoomTakesTheNext()
		{
			using (TestGame game = Room()) {
				game.Command("send RoomViewController OnFreeTweetOpen");
				Assert.True(game.FramesUntil(() => GameObject.Find("postToTwitter(Clone)") != null, 60));
				game.Frames(5);
				game.Command("send postToTwitter(Clone) OnPostButtonClicked");
				Assert.True(game.FramesUntil(() => GameObject.Find("postToTwitter(Clone)") == null, 120));
				Assert.Contains("[MSPTwitter] Post 今日もダンジョンを冒険中！", game.log);
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 60));
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnTapArea", () => GameObject.Find("SystemWindow01(Clone)") == null));
				game.Frames(10);
				game.Command("send RoomViewController OnFreeTweetOpen");
				Assert.True(game.FramesUntil(() => GameObject.Find("postToTwitter(Clone)") != null, 60));
			}
		}
	}
}
