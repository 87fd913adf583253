/*
 * Draws a horizontal row of material icons for the enhance and evolution screens, using the
 * material lists held by the room controller's enhance view. Initialize caches the three enhance
 * sub-views, hides every child and draws the first row. UpdateItemView destroys the previous icons
 * and rebuilds them, positioning each one by grid cell width. In evolution mode it also adds
 * dimmed placeholders for required materials the player has not placed. The selection and
 * deselection handlers simply rebuild the row, and the deselection handlers also forward the
 * removed ID to the enhance views.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class EnhanceSetItemView : MonoBehaviour {
    public GameObject itemView;
    public GameObject enhanceItemView;
    public GameObject enhanceWeaponView;
    public GameObject enhanceProtectionView;
    /// <summary>
    /// Required evolution materials for the current rebuild; matched slots are blanked as owned
    /// items claim them, so whatever stays non-empty becomes a placeholder.
    /// </summary>
    public List<string> selectedList;
    /// <summary>
    /// Icons for items the player actually set; DisableButtonAction acts only on these.
    /// </summary>
    private List<GameObject> _ilist;
    /// <summary>
    /// Dimmed placeholders for missing evolution materials; only recreated in evolution mode,
    /// otherwise just cleared by RemoveAllItems.
    /// </summary>
    private List<GameObject> _ilist2;

    private EnhanceItemView _enhanceItemView;
    private EnhanceWeaponView _enhanceWeaponView;
    private EnhanceProtectionView _enhanceProtectionView;

    private Dictionary<string, InventoryItemViewBtns> _iDict;

	public void Initialize() {
        _enhanceItemView = enhanceItemView.GetComponent<EnhanceItemView>();
        _enhanceWeaponView = enhanceWeaponView.GetComponent<EnhanceWeaponView>();
        _enhanceProtectionView = enhanceProtectionView.GetComponent<EnhanceProtectionView>();
        // Hides whatever children exist before the first rebuild adds fresh icons under this
        // object.
        foreach (Transform child in this.gameObject.transform) {
            GameObject childGO = child.gameObject;
            childGO.SetActive(false);
        }
        this.UpdateItemView();
    }

    /// <summary>
    /// eid names the icon that should play its spawn animation; with the default empty string
    /// nothing animates, since every rebuilt key contains an underscore. isEvo switches between the
    /// enhance and evolution material lists.
    /// </summary>
    public void UpdateItemView(string eid = "", bool isEvo = false)
    {
        // reset card list
        this.RemoveAllItems();
        InventoryItemViewBtns itemViewBtns = null;
        // Every icon x position is a multiple of the grid cell width, e.g. cellWidth 50 and slot 2
        // gives x = 100.
        float offset = this.gameObject.GetComponent<UIGrid>().cellWidth;
        int count = 0;
        _ilist = new List<GameObject>();

        if (RoomViewController.GetInstance().GetEnhanceView() == null) {
            return;
        }
        string wildcard = null;
        if (DRMasterManager.GetInstance().GetMasterData() != null) {
            wildcard = DRMasterManager.GetInstance().GetMasterData().wildcardEvolutionMaterialID;
        }
        List<string> materialList = RoomViewController.GetInstance().GetEnhanceView().GetEnhanceSelectedList();

        // selectedList : all available material including target-item
        Dictionary<String, string> wildcardDict = null;
        selectedList = null;

        if (isEvo) {
            materialList = RoomViewController.GetInstance().GetEnhanceView().GetEvoSelectedList();

            // Copies the required list so blanking matched slots below does not alter the enhance
            // view's evoItemList.
            selectedList = new List<string>(RoomViewController.GetInstance().GetEnhanceView().evoItemList);
            // If the first required entry is a weapon whose master data has no evolutionItemID, it
            // is swapped with the second entry, so the second entry takes slot 0.
            if ( selectedList.Count > 1 ) {
                string itemId = selectedList[0];
                string baseItemId = EquipmentsMasterManager.GetInstance().ConvWeaponLegendId(itemId);
                if (EquipmentsMasterManager.GetInstance().GetMasterData(baseItemId) != null && baseItemId.Contains("Weapon_")) {
                    EquipmentsMasterData temp2 = EquipmentsMasterManager.GetInstance().GetMasterData(itemId);
                    if (string.IsNullOrEmpty(temp2.evolutionItemID)) {
                        selectedList[0] = selectedList[1];
                        selectedList[1] = itemId;
                    }
                }
            }
            _ilist2 = new List<GameObject>();
            wildcardDict = RoomViewController.GetInstance().GetEnhanceView().GetSelectedWildcardBaseItemIDDictionary();
        }
        GameObject iPref = RoomViewController.GetInstance().GetItemPref();

        string[] separator = new string[] { "_" };

        // Each material key is split on underscores; the first segment is the category and the
        // second must equal the user item's time, otherwise the entry is skipped and takes no
        // slot.
        foreach (string value in materialList) {
            string[] raw_id = value.Split(separator, StringSplitOptions.None);
            SaveData.UserItem userItem = InventryItemManager.GetInstance().GetUserItemsTable(string.Empty, value);
            string serial = userItem.time.ToString();
            if (serial == raw_id[1]) {
                string img = string.Empty;
                string id = userItem.id;
                int sell = 0;
                // By default items are packed left to right in the order they appear in the
                // material list; count only advances for items actually drawn.
                float xpos = offset * count;
                bool isSelectedItem = false;

                if (isEvo) {
                    // Finds the first required slot this item satisfies, either by exact ID or as
                    // the wildcard material whose recorded base ID equals that slot's entry. The
                    // icon moves to that slot and the slot is blanked so a second copy cannot
                    // claim it. With no match the packed position is kept.
                    for (int i = 0; i < selectedList.Count; i++) {
                        isSelectedItem = (!string.IsNullOrEmpty(wildcard) && 
                                          wildcard == id && 
                                          wildcardDict != null && 
                                          wildcardDict.ContainsKey(value) && 
                                          wildcardDict[value] == selectedList[i]);
                        if (selectedList[i]==id || isSelectedItem) {
                            xpos = offset * i;
                            selectedList[i] = string.Empty;
                            break;
                        }
                    }
                }

                GameObject temp = NGUITools.AddChild(gameObject, iPref);
                temp.transform.localPosition = new Vector3(xpos, 0, 0);
                temp.transform.localScale = Vector3.one;
                itemViewBtns = temp.GetComponent<InventoryItemViewBtns>();
                itemViewBtns.targetView = InventoryItemViewBtns.eTargetView.Enhance;

                Vector3 defaultScale = temp.transform.localScale;
                itemViewBtns.SetDefaultScale(defaultScale);

                // Icon art is enlarged and the value label moved down for the smaller enhance
                // slot, and the collider is reduced to match.
                itemViewBtns.picParent.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
                itemViewBtns.valueObj.transform.localPosition = new Vector3(0f, -21f, -50f);


                BoxCollider ic = itemViewBtns.GetComponent<BoxCollider>();
                ic.size = new Vector3(40f, 40f, 0f);

                _ilist.Add(temp);
                GameObject go=temp;

                // Equipment categories read icon and sell price from the equipment master and
                // switch to the equipment atlas; any other prefix is looked up in the item master.
                if (raw_id[0]=="Weapon" || raw_id[0]=="Shield" || raw_id[0]=="Armor" || raw_id[0]=="Helmet") {
                    img = EquipmentsMasterManager.GetInstance().GetMasterData(id).icon;
                    sell = EquipmentsMasterManager.GetInstance().GetMasterData(id).sell;
                    itemViewBtns.UpdateEquipAtlas();
                } else {
                    img = ItemMasterManager.GetInstance().GetMasterData(id).icon;
                    sell = ItemMasterManager.GetInstance().GetMasterData(id).sell;
                }
                // Button key rebuilt from category and serial; it is what the deselect delegates
                // receive and what eid is compared against.
                string id2 = raw_id[0] + "_" + serial;

                itemViewBtns.btntype = InventoryItemViewBtns.eBtnType.EnhanceSetMaterial;
                if (isEvo) {
                    itemViewBtns.btntype = InventoryItemViewBtns.eBtnType.EvoSetMaterial;
                    itemViewBtns.id = id2;
                    itemViewBtns.itemID = id;
                    itemViewBtns.sell = sell;
                    itemViewBtns.UpdateItemViewForGame(img);
                    itemViewBtns.pic.MakePixelPerfect();

                    // Deselecting an evolution material rebuilds in evolution mode and notifies
                    // the enhance view, instead of the three enhance sub-views.
                    itemViewBtns.didItemDeSelectDelegate = RemoveUsersItemByEvo;

                    EquipmentsMasterData eMaster = EquipmentsMasterManager.GetInstance().GetMasterData(id);
                    if (eMaster!=null) {
                        // Equipment whose material field is "none" shows the fixed label and is
                        // flagged as an enhance-max item.
                        if (eMaster.material == "none") {
                            itemViewBtns.valueLb.gameObject.SetActive(true);
                            itemViewBtns.valueLb.text = "iEMax00";
                            itemViewBtns.isShowEnhanceMax = true;
                            itemViewBtns.isActive = true;
                        }
                    }

                } else {
                    itemViewBtns.id = id2;
                    itemViewBtns.itemID = id;
                    itemViewBtns.sell = sell;
                    itemViewBtns.UpdateItemViewForGame(img);
                    itemViewBtns.pic.MakePixelPerfect();

                    itemViewBtns.didItemDeSelectDelegate = RemoveUsersItem;

                }
                // The icon that was just set starts at zero scale and its Spawn tweens are forced
                // to end at full scale, so it grows into place.
                if (id2==eid) {
                    go.transform.localScale = new Vector3(0f, 0f, 1f);

                    iTweenEvent[] tweens = go.GetComponentsInChildren<iTweenEvent>();
                    if (tweens != null) {
                        foreach (iTweenEvent tween in tweens) {
                            if (tween.tweenName == "Spawn") {
                                Dictionary<string, object> values = tween.Values;
                                if (values.ContainsKey("scale")) {
                                    values["scale"] = Vector3.one;
                                }
                                tween.Values = values;
                                tween.enabled = true;
                                tween.Play();
                            }
                        }
                    }
                }
                count++;
                
            }
        }
        // Remaining non-empty required slots become placeholders at their own slot index, so they
        // line up with the owned icons placed by slot above.
        if (isEvo && selectedList!=null) {
            for (int i = 0; i < selectedList.Count; i++ ) {
                if (selectedList[i] != string.Empty) {
                    string[] raw_id = selectedList[i].Split(separator, StringSplitOptions.None);
                    string img = string.Empty;
                    float xpos = offset * i;

                    GameObject temp = NGUITools.AddChild(gameObject, iPref);
                    temp.transform.localPosition = new Vector3(xpos, 0, 0);
                    temp.transform.localScale = Vector3.one;
                    itemViewBtns = temp.GetComponent<InventoryItemViewBtns>();

                    itemViewBtns.picParent.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
                    itemViewBtns.valueObj.transform.localPosition = new Vector3(0f, -21f, -50f);

                    _ilist2.Add(temp);
                    // Placeholders use the required entry itself as the master ID, choosing the
                    // equipment or item master by its text before the first underscore.
                    if (raw_id[0] == "Weapon" || raw_id[0] == "Shield" || raw_id[0] == "Armor" || raw_id[0] == "Helmet") {
                        img = EquipmentsMasterManager.GetInstance().GetMasterData(selectedList[i]).icon;
                        itemViewBtns.UpdateEquipAtlas();
                    } else {
                        img = ItemMasterManager.GetInstance().GetMasterData(selectedList[i]).icon;
                    }
                    itemViewBtns.btntype = InventoryItemViewBtns.eBtnType.EvoMaterialNotInInventory;
                    itemViewBtns.itemID = selectedList[i];
                    itemViewBtns.UpdateItemViewForGame(img);
                    itemViewBtns.pic.MakePixelPerfect();
                    // The same grey tint is applied to the icon and, for enhance-max equipment, to
                    // its label, marking the material as not yet owned.
                    Color mixColor = new Color(0.3f, 0.3f, 0.3f, 1f);
                    itemViewBtns.pic.color = mixColor;

                    
                    BoxCollider ic = itemViewBtns.GetComponent<BoxCollider>();
                    ic.size = new Vector3(40f, 40f, 0f);

                    EquipmentsMasterData eMaster = EquipmentsMasterManager.GetInstance().GetMasterData(selectedList[i]);
                    if (eMaster != null) {
                        if (eMaster.material == "none") {
                            itemViewBtns.valueLb.gameObject.SetActive(true);
                            itemViewBtns.valueLb.text = "iEMax00";
                            itemViewBtns.valueLb.color = mixColor;
                            itemViewBtns.isShowEnhanceMax = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handler for deselecting an enhance material: rebuilds the row in enhance mode, then passes
    /// the button key to all three enhance sub-views.
    /// </summary>
    public void RemoveUsersItem(string itemid, string id) {
        UpdateItemView();
        _enhanceItemView.RemoveSetMaterial(id);
        _enhanceWeaponView.RemoveSetMaterial(id);
        _enhanceProtectionView.RemoveSetMaterial(id);
    }

    public void RemoveUsersItemByEvo(string itemid, string id) {
        UpdateItemView("", true);
        RoomViewController.GetInstance().GetEnhanceView().RemoveSetEvoMaterial(id);
    }

    /// <summary>
    /// Rebuilds in enhance mode with the new key as eid so that icon plays its spawn animation.
    /// </summary>
    public void SetMaterial(string itemid, string id) {
        this.UpdateItemView(id, false);
    }

    /// <summary>
    /// Same as SetMaterial but rebuilds in evolution mode, including placeholders.
    /// </summary>
    public void SetEvoMaterial(string itemid, string id) {
        this.UpdateItemView(id, true);
    }

    /// <summary>
    /// Disables collider and button script on owned icons only; placeholders in _ilist2 are left
    /// unchanged.
    /// </summary>
    public void DisableButtonAction() {
        if (_ilist != null) {
            for (int i = 0; i < _ilist.Count; i++) {
                _ilist[i].GetComponent<BoxCollider>().enabled = false;
                _ilist[i].GetComponent<InventoryItemViewBtns>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Destroys both icon sets and clears selectedList; nulling the entries before Clear keeps a
    /// list reused by the next rebuild from holding destroyed objects.
    /// </summary>
    public void RemoveAllItems() {
        if (_ilist != null) {
            for (int i = 0; i < _ilist.Count; i++) {
                Destroy(_ilist[i]);
                _ilist[i] = null;
            }
            _ilist.Clear();
        }

        if (_ilist2 != null) {
            for (int i = 0; i < _ilist2.Count; i++) {
                Destroy(_ilist2[i]);
                _ilist2[i] = null;
            }
            _ilist2.Clear();
        }

        if (selectedList != null) {
            selectedList.Clear();
        }
    }

    /// <summary>
    /// World position of the first placeholder, or Vector3.zero when none exist, e.g. after an
    /// enhance-mode rebuild or when all required materials are owned.
    /// </summary>
    public Vector3 GetEvolutionMaterialIconPosition() {
        if (_ilist2 != null && _ilist2.Count > 0) {
            return _ilist2[0].transform.position;
        }
        return Vector3.zero;
    }
}
