using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ViewTests
	{
		// RoomViewController.InitRoom loads Inventory_New, adds it under the contents panel and, once the item
		// pool is built, rescans the pages (InventoryView.cs:317): the description gives the three pages.
		[Fact]
		public void InventoryPrefabDescriptionFillsThePagesOfTheAddedInventory()
		{
			GameObject pref = FileUtility.LoadResource("Prefabs/Room/Inventory_New") as GameObject;
			GameObject inventory = NGUITools.AddChild(new GameObject("roomContentsMenuPannel"), pref);
			InventoryView view = inventory.GetComponent<InventoryView>();

			view.UpdateInitializeScroll();

			Assert.Equal(3, view.panels.Length);
			Assert.Same(inventory.transform, view.panels[0].transform.parent.parent.parent);
			Assert.Equal(view.panels, inventory.GetComponent<SellView>().panels);
			InventoryItemView items = view.panels[0].GetComponentsInChildren<InventoryItemView>()[0];
			Assert.Same(view.panels[0].GetComponent<UIScrollView>(), items.GetComponent<ScrollManager>().GetUIScrollView());
		}
	}
}
