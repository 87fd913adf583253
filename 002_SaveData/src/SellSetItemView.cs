/*
 * Keeps the ids of the items chosen for sale and the on-screen count of them. UpdateItemView first
 * clears the sell flag of the previous selection through RemoveAllItems, then copies the sell
 * view's current list, flags each id for sale and rewrites the count label. The three item views
 * report selections here and get their sell marks cleared through RemoveSetSellItem.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SellSetItemView : MonoBehaviour
{
	public GameObject sellItemView;
	public GameObject sellWeaponView;
	public GameObject sellProtectionView;

	SellItemView _sellItemView;
	SellWeaponView _sellWeaponView;
	SellProtectionView _sellProtectionView;

	List<string> _sellItemActualIDList = new List<string>();	//実際に売却するアイテムのIDが格納されてる

	/// <summary>
	/// Count label root, created once under this object's parent and reused.
	/// </summary>
	GameObject _sellCountInfoRootObject;

	public void  Initialize()
	{
		_sellItemView = sellItemView.GetComponent<SellItemView>();
		_sellWeaponView = sellWeaponView.GetComponent<SellWeaponView>();
		_sellProtectionView = sellProtectionView.GetComponent<SellProtectionView>();

		foreach (Transform tf in gameObject.transform) {
			GameObject child = tf.gameObject;
			child.SetActive(false);
		}
		
		// Creates the count root only when it does not exist yet, so repeated Initialize calls do
		// not add more copies.
		if (_sellCountInfoRootObject == null)
		{
			GameObject prefab = FileUtility.LoadResource("Prefabs/Room/SellCountInfoRoot") as GameObject;
			_sellCountInfoRootObject = NGUITools.AddChild(transform.parent.gameObject, prefab);
		}
		
		UpdateItemView();
	}

	/// <summary>
	/// アイテム更新.
	/// </summary>
	/// <param name="eid">追加削除で操作したID, ""で通常.</param>
	public void  UpdateItemView(string eid = "")
	{
		// The previous selection is unflagged first, so ids that were dropped from the list do not
		// stay marked for sale.
		RemoveAllItems();
		
		List<string> selectedList = RoomViewController.GetInstance().GetSellView().GetSellSelectedList();

		_sellItemActualIDList.Clear();

		if (selectedList != null && 0 < selectedList.Count)
		{
			_sellItemActualIDList.AddRange(selectedList);

			foreach (string actualID in _sellItemActualIDList) {
				InventryItemManager.GetInstance().UpdateSell(null, actualID, "1");
			}
		}

		UpdateSellCountInfo ();
	}
	
	public void  RemoveUsersItem(string itemid, string id)
	{
		// Rebuilds from the sell view's list, then clears the matching button's sell mark in all
		// three views.
		UpdateItemView();
		_sellItemView.RemoveSetSellItem(id);
		_sellWeaponView.RemoveSetSellItem(id);
		_sellProtectionView.RemoveSetSellItem(id);
	}
	
	public void  SetSellItem(string itemid, string id)
	{
		UpdateItemView(id);
	}

	public void  RemoveAllItems()
	{
		if (0 < _sellItemActualIDList.Count)
		{
			foreach (string actualID in _sellItemActualIDList) {
				InventryItemManager.GetInstance().UpdateSell(null, actualID, "0");
			}
			
			_sellItemActualIDList.Clear();
		}

		UpdateSellCountInfo ();
	}

	private void UpdateSellCountInfo()
	{
		// The label is expected as the first child of the count root; without it, an error is
		// logged and nothing is updated.
		if (_sellCountInfoRootObject.transform.childCount == 0) {
			Debug.LogError("SellSetItemView UpdateSellCountInfo _sellCountInfoRootObject.transform.childCount = 0");
			return;
		}

		UILabel uiLabel = _sellCountInfoRootObject.transform.GetChild (0).gameObject.GetComponent<UILabel> ();
		if (uiLabel != null) {
			int curCount = _sellItemActualIDList.Count;
			// The localized format receives the current count and the fixed value 30.
			uiLabel.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_Sell_012",true), curCount.ToString(), 30.ToString());
		}
	}
	
	private void  OnDestroy()
	{
		_sellCountInfoRootObject = null;
	}
}
