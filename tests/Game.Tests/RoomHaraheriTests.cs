using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The room's stamina and its hungry adventurer: the rice ball at the dungeon detail, the Yamanote line, and the
	// haraheri adventurer's list, detail, feeding and shop; each from a new install through the title as the player goes.
	public class RoomHaraheriTests
	{
		// The detail's start: the dungeon list's first row, its detail, and the start button.
		internal static void StartFromDetail(TestGame game, string menu, string listState)
		{
			RoomJobTests.PressMenu(menu);
			RoomJobTests.Until(game, listState, 30);
			game.Frames(30);
			game.Command("send 01 OnPress true");
			RoomJobTests.Until(game, "RoomMainMenuDungeonDetailIdleState", 300);
			game.Command("send DungeonDetails(Clone) OnStart");
		}

		// A run spends the dungeon's stamina (5 to 2); at the next session the run is given up and the room entered;
		// the same dungeon wants 3, so the detail offers a rice ball: yes eats it, stamina is full, and the run starts.
		[Fact]
		public void ARiceBallAtTheDetailRefillsTheStaminaARunSpent()
		{
			string folder;
			using (TestGame game = RoomJobTests.BootToRoomAs(player => player.updateUnlockDungeons("Dungeon_103"))) {
				folder = game.folder;
				// The time request of the title reloaded after the downloads came within 10 s of the last and was skipped,
				// so no server time is kept yet; the player lingers until the detail's request fetches it again.
				game.Frames(330);
				StartFromDetail(game, "PLAY", "RoomMainMenuDungeonListState");
				Assert.True(game.FramesUntil(RoomJobTests.InGame, 600));
				Assert.Equal(2, SaveDataManager.GetInstance().PlayerParams.ap);
			}
			using (TestGame game = DungeonEndTests.RebootToResumeDialog(folder)) {
				game.Command("send SystemWindow01(Clone) OnSelectNo");
				game.Frames(10);
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 300));
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnSelectYes", () => !PlayerParamsManager.GetInstance().HasIncompleteDungeonID()));
				Assert.True(game.PressUntil("touch " + TestGame.ScreenPoint(0, 300), () => TestGame.SubState(RoomState.GetInstance()) == "RoomIdleState"));
				Assert.Equal(2, SaveDataManager.GetInstance().PlayerParams.ap);
				int riceBalls = PlayerParamsManager.GetInstance().getRiceBall();

				game.Command("touch " + TestGame.ScreenPoint(70, -40));
				RoomJobTests.Until(game, "RoomMainMenuIdleState", 30);
				StartFromDetail(game, "PLAY", "RoomMainMenuDungeonListState");
				RoomJobTests.Until(game, "RoomMainMenuDungeonDetailCheckRiceBallState", 300);
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnSelectYes", () => RoomJobTests.ActiveState() != "RoomMainMenuDungeonDetailCheckRiceBallState"));
				Assert.True(game.FramesUntil(RoomJobTests.InGame, 600));
				Assert.Equal(riceBalls - 1, PlayerParamsManager.GetInstance().getRiceBall());
				Assert.Contains("TrackSpend( onigiri, dungeondetail, 1 )", game.log);
				Assert.Equal(2, SaveDataManager.GetInstance().PlayerParams.ap);
			}
		}

		// The Yamanote line, which the tutorial's end opens (its second dungeon cleared, played: the line's station and
		// its menu function): its list shows the released station, the detail opens, and the start hands over to the
		// game state.
		[Fact]
		public void YamanoteLineOpensItsDetailAndStarts()
		{
			using (TestGame game = DungeonFloorTests.BootToTheSecondTutorialDungeon()) {
				DungeonFloorTests.ClearTheSecondTutorialDungeon(game);
				game.Frames(330);
				RoomJobTests.OpenMainMenu(game);
				StartFromDetail(game, "KINGDEVIL", "RoomMainMenuYamanoteDungeonListState");
				Assert.True(game.FramesUntil(RoomJobTests.InGame, 600));
				Assert.Equal("Dungeon_Yamanote_Shibuya", SaveDataManager.GetInstance().PlayerParams.currentDungeonID);
				Assert.Contains("TrackEvent( dungeon_yamanote_1, Shibuya )", game.log);
			}
		}

		// Every unlocked dungeon has a row in the list, each shown (the list hides rows outside its clip) and each
		// opening its own detail.
		[Fact]
		public void EveryListedDungeonRowIsShown()
		{
			using (TestGame game = RoomJobTests.BootToRoomAs(player => { player.updateUnlockDungeons("Dungeon_101"); player.updateUnlockDungeons("Dungeon_103"); })) {
				RoomJobTests.PressMenu("PLAY");
				RoomJobTests.Until(game, "RoomMainMenuDungeonListState", 30);
				game.Frames(30);
				// The rows are named from the last built down: the first dungeon's row is 02, the second's 01.
				Assert.NotNull(GameObject.Find("02"));
				Assert.NotNull(GameObject.Find("01"));
				game.Command("send 01 OnPress true");
				RoomJobTests.Until(game, "RoomMainMenuDungeonDetailIdleState", 300);
				Assert.Equal("Dungeon_103", RoomState.GetInstance().onSelectedDungeonInfo.id);
			}
		}

		// Taps whatever message is up until the condition holds.
		static bool TapMessagesUntil(TestGame game, Func<bool> done)
		{
			for (int i = 0; i < 300 && !done(); i++) {
				game.Frames(5);
				if (GameObject.Find("SystemWindow01(Clone)") != null) {
					game.Command("send SystemWindow01(Clone) OnTapArea");
				}
			}
			return done();
		}

		// The hungry adventurer, whom the room's entry at level 5 (the menu's unlock) brings: the list
		// opens his detail after his walk-in; feeding him a rice ball sends him on his expedition, whose boxes and gold
		// are the player's and which levels him up; with no rice ball left, the start offers the rice-ball shop, whose
		// close returns to the detail; cancel walks him out to the list.
		[Fact]
		public void HaraheriAdventurerIsFedGoesOnHisExpeditionAndOffersTheShop()
		{
			const string sato = "HaraheriAdventurer_Sato";
			using (TestGame game = RoomJobTests.BootToRoomAs(player => { })) {
				SaveData.PlayerParams player = SaveDataManager.GetInstance().PlayerParams;
				int gold = player.gp;
				int items = player.getUserItemNum();
				Assert.Equal(1, PlayerParamsManager.GetInstance().getRiceBall());
				RoomJobTests.PressMenu("HARAHERI");
				RoomJobTests.Until(game, "RoomMainMenuHaraheriAdventurerListState", 30);
				game.Frames(30);
				// The list's only row is its button template (the rows share its name); a touch on its collider presses it.
				TowerSelectBtns row = null;
				foreach (TowerSelectBtns b in RoomViewController.GetInstance().GetDungeonListView().GetComponentsInChildren<TowerSelectBtns>()) {
					if (b.id == sato) {
						row = b;
					}
				}
				Vector3 point = row.transform.TransformPoint(row.GetComponent<BoxCollider>().center);
				game.Command("touch " + TestGame.ScreenPoint(point.x, point.y));
				Assert.True(TapMessagesUntil(game, () => RoomJobTests.ActiveState() == "RoomMainMenuHaraheriAdventurerDetailIdleState"));
				game.Frames(30);

				game.Command("send HungryAdventurer(Clone) OnStart");
				RoomJobTests.Until(game, "RoomMainMenuHaraheriAdventurerDetailCheckRiceBallState", 30);
				game.Command("send SystemWindow01(Clone) OnSelectYes");
				Assert.True(TapMessagesUntil(game, () => {
					game.Command("send HungryAdventurer(Clone) OnTapArea");
					return RoomJobTests.ActiveState() == "RoomMainMenuHaraheriAdventurerDetailIdleState";
				}));
				Assert.Equal(0, PlayerParamsManager.GetInstance().getRiceBall());
				Assert.Equal(2, player.getHaraheriAdventurerLevel(sato));
				Assert.True(player.gp >= gold + 5);
				Assert.True(player.getUserItemNum() > items);

				game.Frames(30);
				game.Command("send HungryAdventurer(Clone) OnStart");
				Assert.True(game.PressUntil("send SystemWindow01(Clone) OnSelectYes", () => RoomJobTests.ActiveState() != "RoomMainMenuHaraheriAdventurerDetailIdleState"));
				Assert.True(game.FramesUntil(() => RoomJobTests.ActiveState() == "RoomShopIdleState" || RoomJobTests.ActiveState() == "RoomMainMenuHaraheriAdventurerDetailShopIdleState", 600), RoomJobTests.ActiveState());
				game.Frames(30);
				game.Command("send Shop(Clone) OnClose");
				RoomJobTests.Until(game, "RoomMainMenuHaraheriAdventurerDetailIdleState", 300);

				game.Command("send HungryAdventurer(Clone) OnCancel");
				Assert.True(TapMessagesUntil(game, () => RoomJobTests.ActiveState() == "RoomMainMenuHaraheriAdventurerListState"));
			}
		}
	}
}
