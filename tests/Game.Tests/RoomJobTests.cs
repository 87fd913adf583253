using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The room's jobs from the main menu, each from a new install through the title into the room as the player
	// goes. A job that needs a player further on gets that player's save (level, unlocked dungeons, items) before
	// tap to start; the rest is the player's input: touches, and taps sent to the buttons as NGUI sends them.
	public class RoomJobTests
	{
		internal static TestGame BootToRoomAs(Action<SaveData.PlayerParams> save)
		{
			TestGame game = TestGame.BootToTitle();
			SaveData.PlayerParams player = SaveDataManager.GetInstance().PlayerParams;
			player.isTutorialCleared = 1;
			player.level = 5;
			PlayerParamsManager.GetInstance().unlockAlrelinFunction();
			save(player);
			game.Frames(60);
			TestGame.EnterRoom(game);
			OpenMainMenu(game);
			return game;
		}

		// A tap on the desk opens the main menu.
		internal static void OpenMainMenu(TestGame game)
		{
			game.Command("touch " + TestGame.ScreenPoint(70, -40));
			Until(game, "RoomMainMenuIdleState", 30);
		}

		// The main menu's button for a job (its buttons share one name, so it is found by its job).
		internal static void PressMenu(string id)
		{
			foreach (MainMenuBtns button in RoomViewController.GetInstance().GetMainMenuWindowView().GetComponentsInChildren<MainMenuBtns>()) {
				if (button.id == id) {
					button.OnPress(true);
					return;
				}
			}
			Assert.Fail("no main menu button " + id);
		}

		// A tap on a list cell that measures its own touch: NGUI presses it while the finger is down and releases
		// it when the finger is lifted.
		internal static void Tap(TestGame game, string path)
		{
			Vector2 point = new Vector2(Screen.width / 2f, Screen.height / 2f);
			PlayerLoop.QueueTouches(new[] {
				new[] { new Touch { phase = TouchPhase.Began, position = point } },
				new[] { new Touch { phase = TouchPhase.Ended, position = point } }
			});
			game.Frames(1);
			game.Command("send " + path + " OnPress true");
			game.Frames(1);
			game.Command("send " + path + " OnPress false");
			game.Frames(1);
		}

		// Runs frames until the state is the active one and has entered (a state enters on its first frame).
		internal static void Until(TestGame game, string state, int most)
		{
			Assert.True(game.FramesUntil(() => ActiveState() == state, most), "state " + ActiveState() + ", not " + state);
			game.Frames(2);
		}

		internal static string ActiveState()
		{
			return RoomState.GetInstance() == null ? null : RoomState.GetInstance().GetActiveState().name;
		}

		internal static bool InGame()
		{
			return App.GetInstance().GetCurrentSubState() != null && App.GetInstance().GetCurrentSubState().name == "GameState";
		}

		// Before the tutorial is cleared, the main menu's only button starts the tutorial dungeon at once: the room
		// state exits (its exit reads App's current state) and the game state takes over.
		[Fact]
		public void TutorialPlayStartsTheFirstDungeon()
		{
			using (TestGame game = TestGame.BootToRoom()) {
				OpenMainMenu(game);
				game.Command("send ScalableMenuWindow(Clone)/gridObj/menuBtn OnPress true");
				Assert.True(game.FramesUntil(InGame, 30));
				Assert.Contains("@@@ ChangeLevel = Dungeon_101", game.log);
				Assert.Equal("Dungeon_101", SaveDataManager.GetInstance().PlayerParams.currentDungeonID);
			}
		}

		// After the tutorial, PLAY lists the unlocked dungeons; a row opens its detail, and the start spends the
		// dungeon's stamina and hands over to the game state.
		[Fact]
		public void NormalDungeonFromTheListOpensItsDetailAndTheStartSpendsStamina()
		{
			using (TestGame game = BootToRoomAs(player => player.updateUnlockDungeons("Dungeon_103"))) {
				PressMenu("PLAY");
				Until(game, "RoomMainMenuDungeonListState", 30);
				game.Frames(30);
				game.Command("send 01 OnPress true");
				Until(game, "RoomMainMenuDungeonDetailIdleState", 300);
				Assert.Contains("DungeonDetailView Init complete", game.log);

				game.Command("send DungeonDetails(Clone) OnStart");
				Assert.True(game.FramesUntil(InGame, 600));
				Assert.Contains("ConsumeAPRequest rewardTreasureBoxTableInfoDictionary key:Dungeon_103-0-0", game.log);
				Assert.Equal(2, SaveDataManager.GetInstance().PlayerParams.ap);
			}
		}

		// The event dungeon, which the tutorial's end opens (its second dungeon cleared, played), asks for a key or
		// five key fragments; the five picked up on the special floor on the way (counted at the big reward) open it.
		[Fact]
		public void EventDungeonStartsWithKeyFragments()
		{
			using (TestGame game = DungeonFloorTests.BootToTheSecondTutorialDungeon()) {
				DungeonFloorTests.ClearTheSecondTutorialDungeon(game);
				Assert.Contains("Home: Yamanote line and event dungeon open", game.log);
				Assert.Equal(5, SaveDataManager.GetInstance().PlayerParams.kakera);
				RoomMenuTests.PressMainMenu(game, "EVENTDUNGEON");
				Until(game, "RoomMainMenuSpecialDungeonListState", 30);
				game.Frames(30);
				game.Command("send 01 OnPress true");
				Until(game, "RoomMainMenuDungeonDetailIdleState", 300);

				game.Command("send DungeonDetails(Clone) OnStart");
				Until(game, "RoomMainMenuDungeonDetailCheckSpecialKeyState", 30);
				game.Frames(10);
				game.Command("send multiSelectBtnContainer/multiSelectBtn(Clone) OnPress true");
				Assert.True(game.FramesUntil(InGame, 600));
				Assert.Equal(0, SaveDataManager.GetInstance().PlayerParams.kakera);
				Assert.Contains("dungeon_start Slime event", game.log);
			}
		}

		// The item shop sells for gold: a touch on a row, yes in the select window, the gold is paid and the item
		// is the player's; a tap on the notice returns to the list.
		[Fact]
		public void ItemShopBuysAnItemForGold()
		{
			using (TestGame game = BootToRoomAs(player => player.gp = 1000)) {
				int items = SaveDataManager.GetInstance().PlayerParams.getUserItemNum();
				PressMenu("ITEMSHOP");
				Until(game, "RoomMainMenuBuyListState", 60);
				game.Frames(30);
				game.Command("touch " + TestGame.ScreenPoint(0, RoomViewController.GetInstance().GetItemShopListView().GetComponentsInChildren<ItemShopListCell>()[0].transform.position.y));
				game.Frames(1);
				Assert.Equal("RoomMainMenuBuySelectedState", ActiveState());
				game.Command("send SystemWindow01(Clone) OnSelectYes");
				Until(game, "RoomMainMenuBuyResultState", 30);
				Assert.True(SaveDataManager.GetInstance().PlayerParams.gp < 1000);
				Assert.Equal(items + 1, SaveDataManager.GetInstance().PlayerParams.getUserItemNum());

				game.Frames(10);
				game.Command("send SkillDetailWindow(Clone) OnClick");
				Until(game, "RoomMainMenuBuyListState", 30);
			}
		}

		// The exchange tab, after the tutorial's first dungeon (its chests give three gold ores): the materials are taken and
		// the rice ball given; with too few left, the exchange's yes does nothing and no goes back.
		[Fact]
		public void ExchangeGivesTheRiceBallThenNeedsItsMaterials()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				DungeonClearTests.ClearTheTutorialDungeon(game);
				RoomMenuTests.PressMainMenu(game, "ITEMSHOP");
				Until(game, "RoomMainMenuBuyListState", 60);
				game.Command("send ItemShopMenu(Clone) OnExchangeShop");
				game.Frames(30);
				int riceBalls = PlayerParamsManager.GetInstance().getRiceBall();
				Tap(game, "00");
				game.Command("send SystemWIndow02(Clone) OnYesButton");
				Until(game, "RoomMainMenuBuyResultExchangeItemState", 30);
				Assert.Equal(0, EventSequenceFunctions.GetInstance().GetOwnedItemCount("Weapon_MaterialKin"));
				Assert.Equal(riceBalls + 1, PlayerParamsManager.GetInstance().getRiceBall());
				game.Frames(10);
				game.Command("send SkillDetailWindow(Clone) OnClick");
				Until(game, "RoomMainMenuBuyListState", 30);

				Tap(game, "00");
				Assert.Equal("RoomMainMenuBuySelectedExchangeItemState", ActiveState());
				game.Command("send SystemWIndow02(Clone) OnYesButton");
				game.Frames(10);
				Assert.Equal("RoomMainMenuBuySelectedExchangeItemState", ActiveState());
				game.Command("send SystemWIndow02(Clone) OnNoButton");
				Until(game, "RoomMainMenuBuyListState", 30);
			}
		}
	}
}
