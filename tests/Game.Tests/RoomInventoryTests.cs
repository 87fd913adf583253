using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The room's inventory jobs from the main menu (inventory, sell, enhance and evolve), as the player goes at level 5 past
	// the first download turn-on. The player's things are the new save's starting equipment and what the game itself
	// hands over; the list rows (one name for all) are reached by their page's path, first row first.
	public class RoomInventoryTests
	{
		// The room once the downloads are on (RoomAlrelinTests), then the main menu's function at level 5 (RoomMenuTests).
		static TestGame Menu(string actionType)
		{
			TestGame game = RoomMenuTests.Room();
			RoomMenuTests.PressMainMenu(game, actionType);
			return game;
		}

		// A tap on a row: NGUI presses and releases it.
		static void TapRow(TestGame game, string page)
		{
			game.Command("send " + page + "/Grid/InventoryContent_Item(Clone) OnItemClick");
			game.Command("send " + page + "/Grid/InventoryContent_Item(Clone) OnItemRelease");
			game.Frames(10);
		}

		// The starting set is worn. Taking the sword off and putting it back on completes the set again: its event shows
		// the set's view, whose close returns to the inventory; the first close of the inventory plays its room event
		// and the room idles after it.
		[Fact]
		public void EquipTheSwordAgainCompletesTheSetAndItsEventPlays()
		{
			using (TestGame game = Menu("EQUIP")) {
				RoomJobTests.Until(game, "RoomMainMenuInventoryIdleState", 30);
				// The pages fill their rows a moment after they open.
				game.Frames(30);
				// A touch on the inventory takes its swipe guide away.
				game.Command("touch " + TestGame.ScreenPoint(0, 0));
				Assert.False(RoomViewController.GetInstance().IsGuideActive());
				TapRow(game, "WeaponPanel");
				Assert.Equal("Weapon_999", SaveDataManager.GetInstance().PlayerParams.weapon);
				TapRow(game, "WeaponPanel");
				Assert.Equal("Weapon_First", SaveDataManager.GetInstance().PlayerParams.weapon);
				Assert.Contains("TrackEvent equip_set Match_First", game.log);
				Assert.True(game.FramesUntil(() => EventSequenceFunctions.GetInstance().IsExistEquipmentSetView(), 60));
				Assert.Equal("RoomMainMenuInventorySetEventState", RoomJobTests.ActiveState());
				game.Command("send SetEquip_Front(Clone) OnClose");
				RoomJobTests.Until(game, "RoomMainMenuInventoryIdleState", 30);

				// The new save's potion is put into the run's bag by its row and taken out by the bag's row: the item page
				// shows it back. Put in again, its own row takes it out.
				InventoryItemViewBtns potion = Array.Find(Rows("ItemPanel"), row => row.itemID == "PotionP");
				InventoryEquipedItemView bag = potion.GetComponentInParent<InventoryItemView>().GetEquipedView();
				TapRow(game, "ItemPanel");
				Assert.Single(SaveDataManager.GetInstance().PlayerParams.equipedItems);
				Assert.Equal("Window01_Bg_Equip", potion.bgSpr.spriteName);
				Assert.Single(bag.GetComponentsInChildren<InventoryItemViewBtns>());
				game.Command("send EquipedItemView/InventoryContent_Item(Clone) OnItemClick");
				game.Command("send EquipedItemView/InventoryContent_Item(Clone) OnItemRelease");
				game.Frames(10);
				Assert.Empty(SaveDataManager.GetInstance().PlayerParams.equipedItems);
				Assert.Equal(InventoryItemViewBtns.eEquipedStatus.None, potion.equipedStatus);
				Assert.Equal("Window01_Bg2", potion.bgSpr.spriteName);
				TapRow(game, "ItemPanel");
				TapRow(game, "ItemPanel");
				Assert.Empty(SaveDataManager.GetInstance().PlayerParams.equipedItems);
				Assert.Empty(bag.GetComponentsInChildren<InventoryItemViewBtns>());

				game.Command("send Inventory_New(Clone) OnClose");
				Assert.True(game.FramesUntil(() => RoomJobTests.ActiveState() == "RoomPlayPlayableEventState", 30), RoomJobTests.ActiveState());
				Assert.True(game.FramesUntil(() => RoomJobTests.ActiveState() == "RoomIdleState", 300), RoomJobTests.ActiveState());
				Assert.Contains("cfuncname:RoomEvent.RoomEvent_106_INIT.OnEnter", game.log);
				Assert.DoesNotContain("Exception", game.log);
			}
		}

		// The new save's potion is sold: nothing chosen, Sell asks nothing (the harmless mistake); chosen, Sell asks, yes
		// pays its price and takes it; Close goes back to the main menu.
		[Fact]
		public void SellThePotionForItsPrice()
		{
			using (TestGame game = Menu("SELL")) {
				RoomJobTests.Until(game, "RoomMainMenuSellState", 30);
				game.Frames(30);
				SaveData.PlayerParams player = SaveDataManager.GetInstance().PlayerParams;
				int gp = player.gp;
				game.Command("send Inventory_New(Clone) OnSell");
				game.Frames(10);
				Assert.Null(GameObject.Find("SystemWindow01(Clone)"));

				TapRow(game, "ItemPanel");
				game.Command("send Inventory_New(Clone) OnSell");
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 30));
				game.Command("send SystemWindow01(Clone) OnSelectYes");
				game.Frames(10);
				Assert.Equal(gp + 10, player.gp);
				Assert.Equal(0, EventSequenceFunctions.GetInstance().GetOwnedItemCount("PotionP"));

				// The thanks are tapped away.
				game.Command("send SkillDetailWindow(Clone) OnClick");
				game.Frames(10);
				game.Command("send Inventory_New(Clone) OnClose");
				game.Frames(10);
				RoomJobTests.Until(game, "RoomMainMenuIdleState", 30);
				Assert.DoesNotContain("Exception", game.log);
			}
		}

		// The tutorial's first dungeon, cleared (DungeonClearTests), gives three gold ores and gold from its chests: two ores
		// enhance the sword to its highest level (the sword the base, the ores its materials; yes pays the gold and takes
		// them; the result is tapped through); the third evolves it into the second sword, worn in its place, through the
		// evolution demo; Close goes back to the main menu.
		[Fact]
		public void EnhanceTheSwordToItsHighestLevelThenEvolveIt()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				DungeonClearTests.ClearTheTutorialDungeon(game);
				Assert.Equal(3, EventSequenceFunctions.GetInstance().GetOwnedItemCount("Weapon_MaterialKin"));
				RoomMenuTests.PressMainMenu(game, "ENHANCE");
				RoomJobTests.Until(game, "RoomMainMenuEnhanceState", 30);
				game.Frames(30);
				SaveData.PlayerParams player = SaveDataManager.GetInstance().PlayerParams;
				int gp = player.gp;
				TapRow(game, "WeaponPanel");
				Assert.Contains("EnhanceView AddBaseItem _bonusType:Sword itemID:Weapon_First", game.log);
				EnhanceWithTwoOres(game);
				Assert.True(player.gp < gp);
				Assert.Equal(1, EventSequenceFunctions.GetInstance().GetOwnedItemCount("Weapon_MaterialKin"));
				Assert.Equal(5, InventryItemManager.GetInstance().GetUserItemsTableByCategory("Weapon", "Weapon_First", player.weaponActualID).EnhanceLevel);
				Assert.True(game.PressUntil("send EnhanceResultWindow(Clone) OnNextMessage", () => RoomViewController.GetInstance().GetEnhanceResultView() == null));

				// At its highest level the sword is the evolution's base; the ore left is its material.
				gp = player.gp;
				TapRow(game, "WeaponPanel");
				TapRow(game, "WeaponPanel");
				game.Command("send Inventory_New(Clone) OnEnhance");
				Assert.True(game.FramesUntil(() => RoomViewController.GetInstance().GetEnhanceResultView() != null, 60));
				Assert.Contains("cfuncname:EquipmentEvent.Demo_Evolution.OnEnter", game.log);
				Assert.Equal("Weapon_Second", player.weapon);
				Assert.True(player.gp < gp);
				Assert.Equal(0, EventSequenceFunctions.GetInstance().GetOwnedItemCount("Weapon_MaterialKin"));
				Assert.True(game.PressUntil("send EnhanceResultWindow(Clone) OnNextMessage", () => RoomViewController.GetInstance().GetEnhanceResultView() == null));

				game.Command("send Inventory_New(Clone) OnClose");
				RoomJobTests.Until(game, "RoomMainMenuIdleState", 30);
				Assert.DoesNotContain("Exception", game.log);
			}
		}

		// The tutorial's first dungeon, cleared, gives two axes from its chests, each found at its highest level: the first
		// is the evolution's base and the second, the axe's legend material (which must be at its highest level too),
		// evolves it into its legend form (the master's Weapon_Den row) through the evolution demo.
		[Fact]
		public void LegendWeaponEvolvesIntoItsLegendForm()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				DungeonClearTests.ClearTheTutorialDungeon(game);
				RoomMenuTests.PressMainMenu(game, "ENHANCE");
				RoomJobTests.Until(game, "RoomMainMenuEnhanceState", 30);
				game.Frames(30);
				// The pages' rows are reused as they re-sort: each axe is found again by its own id.
				InventoryItemViewBtns[] axes = Array.FindAll(Rows("WeaponPanel"), row => row.itemID == "Weapon_Axe");
				Assert.Equal(2, axes.Length);
				string second = axes[1].id;
				Tap(game, axes[0]);
				// A tapped row takes back the scale it woke with (1 under the stand-ins, where its prefab isn't described),
				// which the scroll list hides: the second is found among the hidden rows too.
				Tap(game, Array.Find(GameObject.Find("Inventory_New(Clone)").transform.Find("Pages/WeaponPanel/Grid").GetComponentsInChildren<InventoryItemViewBtns>(true), row => row.id == second));
				game.Command("send Inventory_New(Clone) OnEnhance");
				Assert.True(game.FramesUntil(() => RoomViewController.GetInstance().GetEnhanceResultView() != null, 60));
				Assert.Contains("cfuncname:EquipmentEvent.Demo_Evolution.OnEnter", game.log);
				Assert.Equal(1, EventSequenceFunctions.GetInstance().GetOwnedItemCount("Weapon_DenAxe"));
				Assert.Equal(0, EventSequenceFunctions.GetInstance().GetOwnedItemCount("Weapon_Axe"));
				Assert.DoesNotContain("Exception", game.log);
			}
		}

		// A tap on a row that shares its name with the others: NGUI presses and releases it.
		// The first two ores (the item page's first rows, one name for all: each tapped as NGUI taps it) onto the
		// chosen base, enhanced and confirmed: the result view opens.
		static void EnhanceWithTwoOres(TestGame game)
		{
			InventoryItemViewBtns[] ores = Rows("ItemPanel");
			Tap(game, ores[0]);
			Tap(game, ores[1]);
			game.Command("send Inventory_New(Clone) OnEnhance");
			Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 30));
			game.Command("send SystemWindow01(Clone) OnSelectYes");
			Assert.True(game.FramesUntil(() => RoomViewController.GetInstance().GetEnhanceResultView() != null, 60));
		}

		static void Tap(TestGame game, InventoryItemViewBtns row)
		{
			row.OnItemClick();
			row.OnItemRelease();
			game.Frames(10);
		}

		static InventoryItemViewBtns[] Rows(string page)
		{
			return Array.FindAll(GameObject.Find("Inventory_New(Clone)").transform.Find("Pages/" + page + "/Grid").GetComponentsInChildren<InventoryItemViewBtns>(), row => row.id != "");
		}
	}
}
