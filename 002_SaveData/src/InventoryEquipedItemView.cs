/*
 * Builds the row of equipped-item buttons from the saved equipped list and keeps it in step with
 * the inventory grid. Initialize hides every existing child and calls UpdateItemView, which
 * destroys the buttons it made earlier and spawns one per equipped entry whose stored time still
 * matches its user item. EquipItem and RemoveUsersItem change both the equipment flag in
 * InventryItemManager and the saved equipped list, then rebuild the row. Removal also clears the
 * equip mark on the matching InventoryItemView button. Buttons built here call RemoveUsersItem on
 * deselect and the inventory view's ReloadItemView for broken items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent (typeof (InventoryEquipedItemBtns))]
public class InventoryEquipedItemView : MonoBehaviour
{
	public GameObject itemView;
    public GameObject inventryItemView;
    /// <summary>
    /// Holds the buttons this view spawned, so RemoveAllItems can destroy them before each rebuild
    /// and isItemFull can count them; it stays null until the first UpdateItemView.
    /// </summary>
    private List<GameObject> _ilist;
    private InventoryItemView _inventoryItemView;
    private Dictionary<string, InventoryItemViewBtns> _iDict;
    /// <summary>
    /// Upper bound on equipped items: EquipItem refuses to add once the saved list holds this many,
    /// and isItemFull compares the spawned button count with it.
    /// </summary>
    private int MAX_ITEM = 5;
    /// <summary>
    /// Must run after inventryItemView is assigned, since RemoveUsersItem and ReloadItemView go
    /// through the InventoryItemView cached here.
    /// </summary>
    public void Initialize()
    {
        _inventoryItemView = inventryItemView.GetComponent<InventoryItemView>();

        // Hides every child already under this object, including any placed in the scene, before
        // the rebuild adds fresh ones.
        foreach (Transform child in this.gameObject.transform) {
            var scr = child.gameObject;
            scr.SetActive(false);
        }
        UpdateItemView();
    }
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// eid names the entry just equipped; its button starts at zero scale and plays its Spawn tween
    /// so it grows in, while every other button appears at once at its normal scale.
    /// </summary>
    public void UpdateItemView(string eid = "") {
        RemoveAllItems();
        InventoryItemViewBtns script;
        var item = RoomViewController.GetInstance().GetItemPref();
        // Buttons are laid out horizontally one UIGrid cell width apart, and n counts only buttons
        // actually placed, so skipped entries leave no gap; with cellWidth 80 the third placed
        // button sits at x 160.
        var cellw = this.gameObject.GetComponent<UIGrid>().cellWidth;
        var n = 0;
        _ilist = new List<GameObject>();

        var usrItems = SaveDataManager.GetInstance().PlayerParams.equipedItems;
        for (int i = 0; i < usrItems.Count; i++) {
            // Equipped entries are underscore-separated strings; the second part is compared with
            // the user item's time to check that the entry still refers to the same owned item.
            string[] item_data = usrItems[i].Split('_');
            SaveData.UserItem user_item = InventryItemManager.GetInstance().GetUserItemsTable (string.Empty, usrItems[i]);

            var time_str = user_item.time.ToString();
            // Entries whose stored time differs from the looked-up user item get no button and do
            // not advance n.
            if (time_str == item_data[1]) {
                ItemMasterData master_data = ItemMasterManager.GetInstance().GetMasterData (user_item.id);
                var iX = cellw * n;
                var itr = NGUITools.AddChild(this.gameObject, item);
                itr.transform.localPosition = new Vector3(iX, 0, 0);
                itr.transform.localScale = new Vector3(1.33f, 1.33f, 1.0f);
                script = itr.GetComponent<InventoryItemViewBtns>();
                script.targetView = InventoryItemViewBtns.eTargetView.Inventory;
                script.SetDefaultScale(itr.transform.localScale);
                _ilist.Add(itr);
                var tmp = itr;
                string id = usrItems[i];
                script.id = id;
                script.itemID = user_item.id;
                script.brokenMaterialID = master_data.brokenMaterialID;
                script.btntype = InventoryItemViewBtns.eBtnType.ItemEquip;
                // turn is the reusable-turn figure for this entry after the player-specific
                // adjustment; at 50 or more a finite item shows its _Broken icon and the broken
                // label, while items with isInfiniteAvailable keep the normal icon and the turn
                // count.
                int turn = ItemHistorySaveDataManager.CalculateUnbreakableItemReusableTurnFromActualItemID(id);
                turn = PlayerParamsManager.GetInstance().FixItemTurnForGamePlayer(id, turn);
                script.UpdateItemViewForGame(turn >= 50 && !(master_data.isInfiniteAvailable) ? master_data.icon + "_Broken" : master_data.icon);
                script.pic.MakePixelPerfect();
                // Deselecting this button unequips it through RemoveUsersItem; a broken-item
                // deselect reloads the whole inventory grid instead.
                script.didItemDeSelectDelegate = RemoveUsersItem;
                script.didBrokenItemDeSelectDelegate = ReloadItemView;
                script.shadow.gameObject.SetActive(false);
                var disp_turn = turn.ToString();
                if (disp_turn != string.Empty) {
                    script.valueLb.spacingX = -1;
                    script.valueLb.gameObject.SetActive(true);
                    script.valueLb.gameObject.transform.localPosition = new Vector3(script.valueLb.gameObject.transform.localPosition.x, -18, script.valueLb.gameObject.transform.localPosition.z);
                    script.valueLb.gameObject.transform.localScale = new Vector3(0.751f, 0.751f, 1f);

                    if (turn < 50 || master_data.isInfiniteAvailable) {
                        script.valueLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_003", true) + disp_turn;
                    } else {
                        script.valueLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_alrelinInventryCard_004", true);
                    }
                    // Independently of the label, a shadow copy of the icon is shown when
                    // IsOverBroken judges the master turn limit exceeded by the saved use count.
                    var equipStatus = ItemHistorySaveDataManager.IsOverBroken(master_data.turn, ItemHistorySaveDataManager.GetUseCount(id), master_data.isInfiniteAvailable);
                    if (equipStatus) {
                        script.shadow.spriteName = script.pic.spriteName;
                        script.shadow.MakePixelPerfect();
                        script.shadow.gameObject.SetActive(true);
                    }
                }

                if (id == eid) {
                    var current = tmp;
                    current.transform.localScale = new Vector3(0f, 0f, 1);
                    var itweens = current.GetComponentsInChildren<iTweenEvent>();
                    if (itweens != null) {
                        foreach (var itw in itweens) {
                            if (itw.tweenName == "Spawn") {
                                itw.enabled = true;
                                itw.Play();
                            }
                        }
                    }
                }
                n++;
            }
        }
    }

    public void ReloadItemView() {
        _inventoryItemView.ReloadItemView();
    }

	/// <summary>
	/// Clears the equipment flag, drops saved equipped entries equal to id, rebuilds this row, then
	/// clears the equip mark on the inventory button keyed by id; that last step does nothing if
	/// the inventory has no such button.
	/// </summary>
	public void RemoveUsersItem(string itemid, string id) {
		InventryItemManager.GetInstance().UpdateEquipement(itemid,id,"0");
		var usrItems = SaveDataManager.GetInstance().PlayerParams.equipedItems;
		for (int i = 0; i < usrItems.Count; i++) {
			if (usrItems[i] == id) {
            	SaveDataManager.GetInstance().PlayerParams.removeEquipedItems(usrItems[i]);
			}
		}
		UpdateItemView();
		_inventoryItemView.UpdateEquipedView(id.ToString(), string.Empty);
	}

	/// <summary>
	/// Refuses with an error log when the saved list already holds MAX_ITEM entries; otherwise sets
	/// the equipment flag, adds id to the saved list and rebuilds with id so its new button plays
	/// the spawn animation.
	/// </summary>
	public void EquipItem(string itemid, string id) {

       	if (SaveDataManager.GetInstance().PlayerParams.equipedItems.Count >= MAX_ITEM) {
            Debug.LogError("InventoryEquipedItemView EquipItem equipedItems.Count:" + SaveDataManager.GetInstance().PlayerParams.equipedItems.Count);
			return;
		}
		InventryItemManager.GetInstance().UpdateEquipement(itemid, id, "1");
		
        SaveDataManager.GetInstance().PlayerParams.updateEquipedItems(id);
		UpdateItemView(id);
	}

	/// <summary>
	/// Counts spawned buttons rather than saved entries, so entries skipped for a time mismatch do
	/// not count; returns false before the first build.
	/// </summary>
	public bool isItemFull () {
		if ((_ilist != null) && _ilist.Count >= MAX_ITEM) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Destroys the spawned buttons and empties the list; the null check covers the first
	/// UpdateItemView, which runs before any list exists.
	/// </summary>
	public void RemoveAllItems() {
        if (_ilist != null) {
            for (var i = 0; i < _ilist.Count; i++) {
                Destroy(_ilist[i]);
                _ilist[i] = null;
            }
            _ilist.Clear();
        }
    }
}
