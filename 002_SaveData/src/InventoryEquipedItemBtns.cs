/*
 * Forwards a click on an equipped-item button to the InventoryEquipedItemView found on
 * equipedItemView in Start, passing itemID then id to RemoveUsersItem.
 */
using UnityEngine;

public class InventoryEquipedItemBtns : MonoBehaviour
{
	public UISprite pic;
    public GameObject equipedItemView;
	public string id = string.Empty;
	public string itemID = string.Empty;
	
	private InventoryEquipedItemView _equipedItemView;
	
	// Use this for initialization
	void Start () {
		_equipedItemView = equipedItemView.GetComponent<InventoryEquipedItemView>();
	}
	
	public void OnItemClick () {
		_equipedItemView.RemoveUsersItem(itemID,id);
		Debug.Log("OnItemClick");
	}
}
