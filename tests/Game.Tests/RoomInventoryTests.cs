using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The room's inventory jobs from the main menu (inventory, sell, enhance and evolve), as the player goes at level 5 past
	// the first download turn-on. The player's things are the new save's starting equipment and what the game itself
	// hands over; the pages' rows are touched where they lie once a swipe has brought their page on screen, the bag's row
	// (one name for all) is reached by its path.
	public class RoomInventoryTests
	{
		// The room once the downloads are on (RoomAlrelinTests), then the main menu's function at level 5 (RoomMenuTests).
		static TestGame Menu(string actionType)
		{
			TestGame game = RoomMenuTests.Room();
			RoomMenuTests.PressMainMenu(game, actionType);
			return game;
		}

		// The starting set is worn. Taking the sword off and putting it back on completes the set again: its event shows
		// the set's view, whose close returns to the inventory; the first close of the inventory plays its room event,
		// takes the inventory away and the room idles after it.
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
				// The weapon page is the item page's right neighbour.
				Swipe(game, true);
				Assert.Equal(3, RoomViewController.GetInstance().GetInventoryView().currentIndex);
				string sword = Row("WeaponPanel", "Weapon_First").id;
				Touch(game, Array.Find(Rows("WeaponPanel"), row => row.id == sword));
				Assert.Equal("Weapon_999", SaveDataManager.GetInstance().PlayerParams.weapon);
				Touch(game, Array.Find(Rows("WeaponPanel"), row => row.id == sword));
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
				Swipe(game, false);
				Assert.Equal(1, RoomViewController.GetInstance().GetInventoryView().currentIndex);
				Touch(game, potion);
				Assert.Single(SaveDataManager.GetInstance().PlayerParams.equipedItems);
				Assert.Equal("Window01_Bg_Equip", potion.bgSpr.spriteName);
				Assert.Single(bag.GetComponentsInChildren<InventoryItemViewBtns>());
				game.Command("send EquipedItemView/InventoryContent_Item(Clone) OnItemClick");
				game.Command("send EquipedItemView/InventoryContent_Item(Clone) OnItemRelease");
				game.Frames(10);
				Assert.Empty(SaveDataManager.GetInstance().PlayerParams.equipedItems);
				Assert.Equal(InventoryItemViewBtns.eEquipedStatus.None, potion.equipedStatus);
				Assert.Equal("Window01_Bg2", potion.bgSpr.spriteName);
				Touch(game, potion);
				Touch(game, potion);
				Assert.Empty(SaveDataManager.GetInstance().PlayerParams.equipedItems);
				Assert.Empty(bag.GetComponentsInChildren<InventoryItemViewBtns>());

				game.Command("send Inventory_New(Clone) OnClose");
				Assert.True(game.FramesUntil(() => RoomJobTests.ActiveState() == "RoomPlayPlayableEventState", 30), RoomJobTests.ActiveState());
				Assert.True(game.FramesUntil(() => RoomJobTests.ActiveState() == "RoomIdleState", 300), RoomJobTests.ActiveState());
				Assert.Contains("cfuncname:RoomEvent.RoomEvent_106_INIT.OnEnter", game.log);
				// The close took the inventory off the screen, so the desk's place opens the main menu again and the
				// weapon stays worn.
				Assert.Equal(-10000f, GameObject.Find("Inventory_New(Clone)").transform.localPosition.y);
				RoomJobTests.OpenMainMenu(game);
				Assert.Equal("Weapon_First", SaveDataManager.GetInstance().PlayerParams.weapon);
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

				Touch(game, Row("ItemPanel", "PotionP"));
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
				Touch(game, Row("WeaponPanel", "Weapon_First"));
				Assert.Contains("EnhanceView AddBaseItem _bonusType:Sword itemID:Weapon_First", game.log);
				// The enhance opens on the weapon page; the item page is its left neighbour.
				Swipe(game, false);
				Assert.Equal(1, RoomViewController.GetInstance().GetEnhanceView().currentIndex);
				EnhanceWithTwoOres(game);
				Assert.True(player.gp < gp);
				Assert.Equal(1, EventSequenceFunctions.GetInstance().GetOwnedItemCount("Weapon_MaterialKin"));
				Assert.Equal(5, InventryItemManager.GetInstance().GetUserItemsTableByCategory("Weapon", "Weapon_First", player.weaponActualID).EnhanceLevel);
				Assert.True(game.PressUntil("send EnhanceResultWindow(Clone) OnNextMessage", () => RoomViewController.GetInstance().GetEnhanceResultView() == null));

				// At its highest level the sword is the evolution's base; the ore left, which then shows on the weapon page
				// (found by its id where the page re-sorted it), is its material. The result brought the weapon page back.
				gp = player.gp;
				string ore = Row("ItemPanel", "Weapon_MaterialKin").id;
				Assert.Equal(3, RoomViewController.GetInstance().GetEnhanceView().currentIndex);
				Touch(game, Row("WeaponPanel", "Weapon_First"));
				Touch(game, Array.Find(Rows("WeaponPanel"), row => row.id == ore));
				// A favourite material asks first: No keeps the gold and the ore; Yes evolves.
				InventryItemManager.GetInstance().GetUserItemsTable(null, ore).isFavorite = true;
				game.Command("send Inventory_New(Clone) OnEnhance");
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 30));
				game.Command("send SystemWindow01(Clone) OnSelectNo");
				game.Frames(10);
				Assert.Equal(gp, player.gp);
				game.Command("send Inventory_New(Clone) OnEnhance");
				Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 30));
				game.Command("send SystemWindow01(Clone) OnSelectYes");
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
				// The pages' rows are reused as they re-sort: each axe is found again by its own id, and the first, once
				// touched, stays on its page.
				InventoryItemViewBtns[] axes = Array.FindAll(Rows("WeaponPanel"), row => row.itemID == "Weapon_Axe");
				Assert.Equal(2, axes.Length);
				string first = axes[0].id, second = axes[1].id;
				Touch(game, axes[0]);
				Touch(game, Array.Find(Rows("WeaponPanel"), row => row.id == second));
				Assert.NotNull(Array.Find(Rows("WeaponPanel"), row => row.id == first));
				game.Command("send Inventory_New(Clone) OnEnhance");
				Assert.True(game.FramesUntil(() => RoomViewController.GetInstance().GetEnhanceResultView() != null, 60));
				Assert.Contains("cfuncname:EquipmentEvent.Demo_Evolution.OnEnter", game.log);
				Assert.Equal(1, EventSequenceFunctions.GetInstance().GetOwnedItemCount("Weapon_DenAxe"));
				Assert.Equal(0, EventSequenceFunctions.GetInstance().GetOwnedItemCount("Weapon_Axe"));
				Assert.DoesNotContain("Exception", game.log);
			}
		}

		// Two ores (each touched where its row lies, the second found again after the first's re-sort) onto the chosen
		// base, enhanced and confirmed: the result view opens.
		static void EnhanceWithTwoOres(TestGame game)
		{
			InventoryItemViewBtns[] ores = Array.FindAll(Rows("ItemPanel"), row => row.itemID == "Weapon_MaterialKin");
			string second = ores[1].id;
			Touch(game, ores[0]);
			Touch(game, Array.Find(Rows("ItemPanel"), row => row.id == second));
			game.Command("send Inventory_New(Clone) OnEnhance");
			Assert.True(game.FramesUntil(() => TestGame.WindowShown(game), 30));
			game.Command("send SystemWindow01(Clone) OnSelectYes");
			Assert.True(game.FramesUntil(() => RoomViewController.GetInstance().GetEnhanceResultView() != null, 60));
		}

		// A touch where the row lies on its page, on the screen (the page shown): NGUI's UICamera presses and releases the
		// row's collider.
		static void Touch(TestGame game, InventoryItemViewBtns row)
		{
			string[] point = TestGame.ScreenPoint(row.transform.position.x, row.transform.position.y).Split(' ');
			Assert.InRange(float.Parse(point[0]), 0f, Screen.width);
			Assert.InRange(float.Parse(point[1]), 0f, Screen.height);
			game.Command("touch " + point[0] + " " + point[1]);
			game.Frames(10);
		}

		// A swipe over the page, above its rows, to the page on the right (a drag to the left) or on the left.
		static void Swipe(TestGame game, bool toRight)
		{
			game.Command("drag " + TestGame.ScreenPoint(toRight ? 200 : -200, 100) + " " + TestGame.ScreenPoint(toRight ? -200 : 200, 100) + " 10");
			game.Frames(15);
		}

		static InventoryItemViewBtns Row(string page, string itemID)
		{
			return Array.Find(Rows(page), row => row.itemID == itemID);
		}

		static InventoryItemViewBtns[] Rows(string page)
		{
			return Array.FindAll(GameObject.Find("Inventory_New(Clone)").transform.Find("Pages/ScrollPannel/" + page + "/Grid").GetComponentsInChildren<InventoryItemViewBtns>(), row => row.id != "");
		}
	}
}
