/*
 * Drives one item tile on the inventory, enhance/evolution and sell screens. It animates the
 * rarity and max-enhance icons, turns a press-and-hold into a detail window, and on release
 * changes the tile's state according to btntype, targetView and itemType. A press starts in
 * OnItemClick, which records the pointer's world position and the time. Update then tracks the
 * pointer every frame and opens the detail once the hold is long enough. OnItemRelease uses
 * ReleaseDisabled to decide whether the release counts as a tap before acting. Each tap writes
 * through to InventryItemManager, the PlayerParams of SaveDataManager and the enhance or sell
 * view, and reports back to the owner through the select and deselect delegates, while the tile's
 * background and badge sprites mirror its current state.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryItemViewBtns : MonoBehaviour
{
    /// <summary>
    /// Chooses how OnItemRelease equips the tile: Item joins the item list, and Weapon, Helmet,
    /// Armor and Shield write their slot in PlayerParams. Special and None have no case in the
    /// equip switch, so a release of such a tile only clears the NEW badge and resets the inventory
    /// flick.
    /// </summary>
    public enum eItemType
    {
        None = 0,
        Item,
        Weapon,
        Helmet,
        Armor,
        Shield,
        Special
    }

    /// <summary>
    /// Screen this tile lives on. OnItemRelease has dedicated branches for Sell and Enhance, and
    /// ReleaseDisabled checks the drag state of whichever view matches this value.
    /// </summary>
    public enum eTargetView
    {
        Inventory,
        Enhance,
        Sell,
    }

    /// <summary>
    /// Equip toggle state, flipped by each accepted release in the equip switch. The Sell branch
    /// acts only while this is None, so an equipped tile can never be put up for sale.
    /// </summary>
    public enum eEquipedStatus
    {
        None = 0,
        Equiped
    }

    /// <summary>
    /// Role in the enhance screen: Base is the tile being enhanced and Material is one being used
    /// up. UpdateEnhanceBase and the Enhance branch of OnItemRelease move between these and mirror
    /// each change to InventryItemManager as "1" or "0".
    /// </summary>
    public enum eEnhanceStatus
    {
        None = 0,
        Base,
        Material
    }

    /// <summary>
    /// Sell toggle state. It is set to Sell when the tile is added to the sell list and back to
    /// None when it is removed.
    /// </summary>
    public enum eSellStatus
    {
        None = 0,
        Sell
    }

    /// <summary>
    /// Any value other than None turns off the press-and-hold detail in Update. OnItemRelease tests
    /// these values one after another before reaching the view-specific handling, and most of them
    /// end the release early.
    /// </summary>
    public enum eBtnType
    {
        None = 0,
        Disabled,                   // 操作不可
        EnhanceSetMaterial,         // 錬成セットしている素材
        EvoSetMaterial,             // 進化セットしている素材
        LegendIsNotLvMaxItem,       // 伝説装備作成時にレベルMaxじゃないアイテムを色をつけて選べないようにする
        ItemEquip,                  // ブキ　BC
        SellItem,                   // 売却
        ItemDetailEvoItem,          // 詳細：錬成リストアイテム
        ItemDetailMaterialItem,     // 詳細：錬成素材アイテム
        DungeonDetail,              // 詳細：ダンジョンドロップアイテム
        HaraheriDetail,             // 詳細：課金ガチャドットアイテム
        HaraheriReward,             // 詳細：ハラヘリチェストで確率抽選されるアイテム
        LegendMaterialEquip,        // BuildUp RareItem Select
        EvoMaterialNotInInventory,  // Evo Base Equip Material not In Inventory
    }

    /// <summary>
    /// コストが０のアイテム
    /// </summary>
    public bool isActive = false;
    /// <summary>
    /// EnhanceMaxのアイテム
    /// </summary>
    public bool isEnhanceMax = false;
    /// <summary>
    /// EnhanceMaxアイテム！の文言を出したいグループを作成
    /// </summary>
    public bool isShowEnhanceMax = false;
    /// <summary>
    /// EnhanceMaxの紋章アイテムはtrue、それ以外はfalse(紋章と通常の装備を分けるためのフラグ)
    /// </summary>
    public bool isLegend = false;
    /// <summary>
    /// 紋章装備にするにEnhanceMaxの紋章アイテム
    /// </summary>
    public bool isLegendMaterial = false;
    /// <summary>
    /// Upper bound passed to EnhanceView.IsEvoMaterialFull when this tile is added as an evolution
    /// material.
    /// </summary>
    public int maxEvoMaterialNum = 0;
    /// <summary>
    /// When not empty, a DungeonDetail release also shows a message window. The value NORMAL_CLEAR
    /// selects UI_Trophy_006, and any other non-empty value selects UI_Trophy_005.
    /// </summary>
    public string goldTrophyRule;

    public int debugID;
    public string oldRefKey = string.Empty;

    /// <summary>
    /// Per-copy user item key, passed with itemID to every InventryItemManager update. An empty id
    /// stops both the enhance flow and, when enhanceNextLevel is also 0, the long-press detail.
    /// </summary>
    public string id = string.Empty; 

    /// <summary>
    /// Master data key used for item or equipment lookups, name popups and the values written into
    /// the PlayerParams equip slots.
    /// </summary>
    public string itemID = string.Empty;
    /// <summary>
    /// 求めているActualItemIDを持つReferenceKEY
    /// </summary>
    public string brokenMaterialID = string.Empty;
    public eEquipedStatus equipedStatus = eEquipedStatus.None;
    public eEnhanceStatus enhanceSatus = eEnhanceStatus.None;
    public eSellStatus sellStatus = eSellStatus.None;
    /// <summary>
    /// Routing key for OnItemRelease. It is compared before the screen and item type, so a tile
    /// with a special button type never reaches the equip or enhance logic for its kind.
    /// </summary>
    public eBtnType btntype = eBtnType.None;

    public UILabel enhanceLb;
    public GameObject equip;
    public GameObject picParent;
    public UISprite pic;    // ICON
    public UISprite shadow;
    public UILabel rarityLb;
    public UILabel valueLb;          // イベント用：売値 
    public GameObject skillObj;
    public UILabel skillLb;
    public GameObject bg;
    public GameObject newIcon;
    public GameObject legendIcon;
    public UISprite questionIcon;               // 迷宮螺旋の塔アイテム詳細画面

    public GameObject valueObj;
    public GameObject rareObj;
    public UISprite  rarity;       // アイテムレアリティ 
    public GameObject treasureChestAnimOffset;
    public GameObject rareEffect;
    public GameObject expBar;
    public GameObject itemNone;
    public GameObject enhanceEffect;
    public GameObject bg_EnhanceMaterial;
    public GameObject bg_EnhanceBase;
    public GameObject bg_Equip;
    public UISprite bar;
    public GameObject overlay;
    /// <summary>
    /// Selects item or equipment master data in ShowItemName and ShowItemDetail, and selects the
    /// slot in the equip switch.
    /// </summary>
    public eItemType itemType = eItemType.None;

    public UISprite equipSpr;
    public UISprite bgSpr;

    /// <summary>
    /// Called with (itemID, id) when this tile is selected. In the sell and item-list paths the
    /// registration with the manager or view runs only when this delegate is assigned, although the
    /// badge and status still change.
    /// </summary>
    public System.Action<string, string> didItemSelectDelegate;
    /// <summary>
    /// Deselect counterpart of didItemSelectDelegate. In the sell and ItemEquip paths, the data
    /// updates happen only inside its null check.
    /// </summary>
    public System.Action<string, string> didItemDeSelectDelegate;
    /// <summary>
    /// Raised after a broken copy has been swapped for its material, both in the ItemEquip path and
    /// when an Item is unequipped.
    /// </summary>
    public System.Action didBrokenItemDeSelectDelegate;
    /// <summary>
    /// Helmet, armor and shield equips call this with the item type in place of
    /// didItemSelectDelegate. The name popup for them appears only when it is set.
    /// </summary>
    public System.Action<eItemType> didProtectionSelectDelegate;

    public UIAtlas atlas;
    public UIAtlas itemAtlas;
    /// <summary>
    /// Assigned to pic by UpdateEquipAtlas, which Awake calls, so a tile's icon starts on this
    /// atlas.
    /// </summary>
    public UIAtlas equipAtlas;

    /// <summary>
    /// A value of 3 or more makes Update cycle the rarity sprite. The value is also handed to
    /// EnhanceView.AddEnhanceMaterial.
    /// </summary>
    public int rareNum = 0;
    /// <summary>
    /// Sale price. A value of 0 blocks both selling and enhancing with an alert. On a sell toggle
    /// the value is added to or subtracted from the sell view's running total.
    /// </summary>
    public int sell = 0;        // 売値
    /// <summary>
    /// Passed to the equipment and evolution detail windows. A non-zero value lets the long-press
    /// detail open even when id is empty.
    /// </summary>
    public int enhanceNextLevel = 0;

    /// <summary>
    /// Set at press and again at release. Update measures the hold duration from this time.
    /// </summary>
    private float _startTime;
    /// <summary>
    /// Armed by OnItemClick and cleared when the detail opens, the pointer strays, or the tile is
    /// released, so a single hold opens at most one detail.
    /// </summary>
    private bool _isOpenDetailWin = false;
    /// <summary>
    /// Set only when this tile equipped a two-handed weapon, so that unequipping it also calls
    /// RemoveBigWeapon.
    /// </summary>
    private bool _isTwoHanded = false;

    /// <summary>
    /// World-space pointer position at the press. Its distance to _touchOldPos, which Update
    /// refreshes every frame, decides both the long-press cancel and whether a release counts as a
    /// tap.
    /// </summary>
    private Vector3 _touchStartPos;
    private Vector3 _touchOldPos;

    /// <summary>
    /// Scale the release tweens back to. Awake captures it, and SetDefaultScale can replace it.
    /// </summary>
    private Vector3 defScale;
    /// <summary>
    /// Frame counters that pace the two icon animations to every third frame. Each one is reset
    /// when its step fires.
    /// </summary>
    private int _framePerCount = 0;
    private int _framePerCount2 = 0;
    /// <summary>
    /// Current frame index of the rarity sprite sequence.
    /// </summary>
    private int _rareAnimCount = 0;
    // Animにかかる秒（一律でなければならないと思う）
    const float _newAnimBaseSeconds = 1.0f;
    /// <summary>
    /// Carried across frames through NewIcon.UpdateNewIconSprite, which receives the old value and
    /// returns the new one.
    /// </summary>
    float _newAnimTimer;

    /// <summary>
    /// Current frame index of the max-enhance glyph sequence.
    /// </summary>
    private int _maxAnimCount = 0;

    /// <summary>
    /// Serialized so a prefab can preset the screen. Code changes it through the targetView
    /// property.
    /// </summary>
    [SerializeField]
    private eTargetView _targetView = eTargetView.Inventory;

    /// <summary>
    /// Badge children created lazily by SetActiveLockIcon and SetActiveFavoriteIcon. They stay null
    /// until first shown.
    /// </summary>
    private GameObject _lockIconObject;
    private GameObject _favoriteIconObject;

    /// <summary>
    /// Local position of valueObj captured in Awake, which ResetValueObjPosition puts back.
    /// </summary>
    private Vector3 _baseValueObjPosition = Vector3.zero;

    // 伝説錬成の素材の選択ガイド「入手したアイテムを進化の素材に選んでください」用
    // ただし、GotItemViewからの生成時は利用しない
    private bool _isEnabledEvolutionMaterialGuide = false;

    //###################################################################
    //###					プロパティ									  ###
    //###################################################################

    public eTargetView targetView
    {
        get { return _targetView; }
        set { _targetView = value; }
    }

    /// <summary>
    /// Forwarded to AddEquipmentDetailWindow by ShowItemDetail. Awake resets it to false, so it has
    /// to be set after the tile has awoken.
    /// </summary>
    public bool isEnabledEvolutionMaterialGuide
    {
        get { return _isEnabledEvolutionMaterialGuide; }
        set { _isEnabledEvolutionMaterialGuide = value; }
    }

    //###################################################################
    //###					Public									  ###
    //###################################################################
    void Awake()
    {
        // treasureChestAnimOffset marks the tiles that carry an exp bar, an overlay and a skill
        // label. Without it those members are left untouched. equip, bg and pic are read
        // unconditionally, so they must always be assigned.
        if (treasureChestAnimOffset != null)
        {
            expBar.SetActive(false);
            overlay.SetActive(false);
            skillLb = skillObj.GetComponent<UILabel>();
        }
        equipSpr = equip.GetComponent<UISprite>();
        bgSpr = bg.GetComponent<UISprite>();
        // Remembers pic's own atlas before UpdateEquipAtlas on the next line replaces it with
        // equipAtlas.
        itemAtlas = pic.GetComponent<UISprite>().atlas;
        
        UpdateEquipAtlas();

        if (valueObj != null)
        {
            // Saved once so that later moves of the value label can be undone by
            // ResetValueObjPosition.
            _baseValueObjPosition = valueObj.transform.localPosition;
        }

        _isEnabledEvolutionMaterialGuide = false;

        defScale = transform.localScale;

        // These overwrite the field initializers (0.008 and 0.01). The effective tap tolerance is
        // therefore 0.02 world units and the long-press cancel distance is 0.05.
        _tapHoldThreshold = 0.02f;
        _tapHoldThresholdDetail = 0.05f;
    }

    void Update()
    {
        // Samples the pointer through lookTarget[0] every frame, even when no press is active, so
        // the distance checks in this method and in ReleaseDisabled always compare against a fresh
        // position.
        if (RoomViewController.GetInstance () != null)
        {
            _touchOldPos = RoomViewController.GetInstance().lookTarget[0].ScreenToWorldPoint(Input.mousePosition);
        }

        // The add-slot tile, whose background sprite is Window01_Bg_Add, keeps its NEW icon, value
        // text and rarity hidden and skips both the animations and the long-press. OnItemRelease
        // ignores it as well.
        if (bgSpr.spriteName == "Window01_Bg_Add")
        {
            if (newIcon.activeSelf)
            {
                newIcon.SetActive(false);
            }
            if (valueLb.text != string.Empty)
            {
                valueLb.text = string.Empty;
            }
            if (rarity.enabled == true)
            {
                rarity.enabled = false;
            }
            return;
        }

        // Low-spec devices skip both icon animations, but the long-press handling below still
        // runs.
        if (Utility.IsLowSpecDevice() == false)
        {
            /* NEWアイコン・レアリティアイテムアイコン点滅 */
            if (isActive == true)
            {
                _framePerCount++;
                // _framePerCount is reset to 0 inside this branch, so the modulo simply fires on
                // every third frame.
                if (_framePerCount % 3 == 0)
                {
                    // rarity
                    if (rareNum >= 3)
                    {
                        bool rareAnimCountReset = false;
                        // Zero-pads the frame index to two digits. For example, rareNum 4 with
                        // _rareAnimCount 7 gives Icon_Rarity4_07, and a count of 12 gives
                        // Icon_Rarity4_12.
                        string _animID = _rareAnimCount >= 10 ? _rareAnimCount.ToString() : "0" + _rareAnimCount.ToString();
                        string spName = string.Format("Icon_Rarity{0}", rareNum) + "_" + _animID;

                        UISpriteData spData = rarity.atlas.GetSprite(spName);
                        if (spData != null)
                        {
                            rarity.spriteName = spName;
                        }
                        else
                        {
                            // If the atlas lacks the next frame, the counter is set back to 0
                            // after the increment. The sequence therefore loops over however many
                            // frames exist, and on the missing frame the previous sprite stays
                            // visible.
                            rareAnimCountReset = true;
                        }
                        _rareAnimCount++;
                        if (rareAnimCountReset == true)
                        {
                            _rareAnimCount = 0;
                        }
                    }

                    //NEWアイコン
                    _newAnimTimer = NewIcon.UpdateNewIconSprite(newIcon, _newAnimTimer, _newAnimBaseSeconds);
                    _framePerCount = 0;
                }
            }

            // Runs only for tiles flagged to show the max-enhance mark and that are also active.
            // It is paced by its own three-frame counter.
            if ((isShowEnhanceMax == true) && (isActive == true))
            {
                _framePerCount2++;
                if (_framePerCount2 % 3 == 0)
                {
                    bool iconIndexReset = false;
                    string iconIndex = _maxAnimCount >= 10 ? _maxAnimCount.ToString() : "0" + _maxAnimCount.ToString();

                    // The loop length comes from the bitmap font: it checks for iEnhanceMax plus
                    // the two-digit index but writes iEMax plus the same index into the label, and
                    // resets to 0 at the first index the font lacks.
                    if (valueLb.bitmapFont.UsesSprite("iEnhanceMax" + iconIndex) == true)
                    {
                        if (_targetView == eTargetView.Sell)
                        {
                            // On the sell screen the price is kept under the mark, three line
                            // breaks below it, in the same iCoin form that ShowGold uses.
                            valueLb.text = "iEMax" + iconIndex + "\n\n\n" + "iCoin" + sell.ToString();
                        }
                        else
                        {
                            valueLb.text = "iEMax" + iconIndex;
                        }
                    }
                    else
                    {
                        iconIndexReset = true;
                    }
                    _maxAnimCount++;
                    if (iconIndexReset == true)
                    {
                        _maxAnimCount = 0;
                    }
                    _framePerCount2 = 0;
                }
            }
        }

        // Only plain tiles (btntype None) get press-and-hold details.
        if (btntype != eBtnType.None)
        {
            return;
        }

        if (RoomViewController.GetInstance() == null)
        {
            return;
        }

        // Moving 0.05 world units or more after the press cancels the pending detail until the
        // next press.
        float dist = Vector3.Distance(_touchStartPos, _touchOldPos);
        if (dist >= _tapHoldThresholdDetail)
        {
            _isOpenDetailWin = false;
            return;
        }

        if (_isOpenDetailWin == true)
        {
            // Hold timeline: after 0.2 s the press state becomes START_LONGPRESS and the icon dims
            // to grey 0.5, and after 0.5 s the detail opens. For example, a press at t=10.0 is
            // dimmed by the frame at 10.3 and opens its detail at 10.6, and since the flag is
            // cleared first the detail opens only once.
            if ((Time.realtimeSinceStartup - _startTime) > 0.5f)
            {
                _isOpenDetailWin = false;
                atlas = pic.GetComponent<UISprite>().atlas;

                // A tile with no id and no next enhance level has nothing to show, so the hold
                // ends without opening anything.
                if ((id == string.Empty) && (enhanceNextLevel == 0))
                {
                    return;
                }

                ShowItemDetail();
                RoomViewController.GetInstance().itemDetailPressState = RoomViewController.eItemDetailPress.END_LONGPRESS;
            }
            else if ((Time.realtimeSinceStartup - _startTime) > 0.2f)
            {
                RoomViewController.GetInstance().itemDetailPressState = RoomViewController.eItemDetailPress.START_LONGPRESS;
                UpdateSpriteColor(pic, 0.5f);
            }
        }
    }

    public void ResetValueObjPosition()
    {
        if (valueObj != null)
        {
            valueObj.transform.localPosition = _baseValueObjPosition;
        }
    }

    /// <summary>
    /// Opens the item detail for Item tiles and the equipment detail for every other type, both
    /// through RoomViewController. Nothing opens while the big reward dialog is active; a warning
    /// is logged instead.
    /// </summary>
    private void ShowItemDetail()
    {
        if (DialogController.GetInstance().dialogUI.IsBigRewardActive() == false)
        {
            if (itemType == eItemType.Item)
            {
                RoomViewController.GetInstance().AddItemDetailWindow(itemID, id, itemType, 0, this);
            }
            else
            {
                // The second-to-last argument is true exactly when questionIcon is hidden, and the
                // last one forwards the evolution-material guide setting.
                RoomViewController.GetInstance().AddEquipmentDetailWindow(itemID, id, itemType, enhanceNextLevel, this, questionIcon.gameObject.activeSelf == false, _isEnabledEvolutionMaterialGuide);
            }
        }
        else
        {
            Debug.LogWarning("InventoryItemViewBtn ShowItemDetail IsBigRewardActive");
        }
    }

    /// <summary>
    /// Looks only at direct children and compares names exactly. Every child with a matching name
    /// is switched, and if nothing matches the call does nothing.
    /// </summary>
    public void SetChildActive(string name, bool flg)
    {
        foreach (Transform childTransform in gameObject.transform)
        {
            GameObject child = childTransform.gameObject;
            if (child.name == name) 
            {
                child.SetActive(flg);
            }
        }
    }

    public void ShowEnhanceExpBar()
    {
        SetChildActive("ExpBar", true);
    }

    public void UpdateNormalItemView()
    {
        valueLb.enabled = true;
    }

    public void UpdateSkillItemView()
    {
    }

    /// <summary>
    /// Reduces the tile to its bare icon: it hides every direct child except PicParent, then every
    /// child of picParent except Pic.
    /// </summary>
    public void UpdateItemViewForGame(string icon)
    {
        pic.spriteName = icon;
        foreach (Transform childTransform in gameObject.transform)
        {
            GameObject child = childTransform.gameObject;
            if (child.name != "PicParent")
            {
                child.SetActive(false);
            }
        }
        foreach (Transform childTransform in picParent.transform)
        {
            GameObject child = childTransform.gameObject;
            if (child.name != "Pic")
            {
                child.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets and pixel-snaps the icon, then enables and plays every iTweenEvent named ShowReward
    /// found on this tile or its children. Equipment icons first switch pic to equipAtlas.
    /// </summary>
    public void UpdateItemViewByBigReward(string icon, bool isEquip, float delay=0.0f)
    {
        if (isEquip == true)
        {
            UpdateEquipAtlas();
        }
        pic.spriteName = icon;
        pic.MakePixelPerfect();

        iTweenEvent[] itweenEvents = gameObject.GetComponentsInChildren<iTweenEvent>();
        if (itweenEvents != null)
        {
            foreach (iTweenEvent itweenEvent in itweenEvents)
            {
                if (itweenEvent.tweenName == "ShowReward")
                {
                    itweenEvent.enabled = true;
                    itweenEvent.Play();
                }
            }
        }
    }

    /// <summary>
    /// Same icon setup as UpdateItemViewByBigReward, but stops and disables the ShowReward tweens
    /// so the icon appears at once.
    /// </summary>
    public void ImmedeateShowItemByBigReward(string icon, bool isEquip)
    {
        if (isEquip == true)
        {
            UpdateEquipAtlas();
        }
        pic.spriteName = icon;
        pic.MakePixelPerfect();

        iTweenEvent[] itweenEvents = gameObject.GetComponentsInChildren<iTweenEvent>();
        if (itweenEvents != null)
        {
            foreach (iTweenEvent itweenEvent in itweenEvents)
            {
                if (itweenEvent.tweenName == "ShowReward")
                {
                    itweenEvent.enabled = false;
                    itweenEvent.Stop();
                }
            }
        }
    }

    public void UpdateItemAtlas()
    {
        pic.GetComponent<UISprite>().atlas = equipAtlas;
    }

    public void UpdateEquipAtlas()
    {
        pic.GetComponent<UISprite>().atlas = equipAtlas;
    }

    /// <summary>
    /// Shows the Icon_Base badge and the base background, or clears the badge and falls back to
    /// Window01_Bg2. The background always takes the legend suffix from
    /// Utility.GetLegendBgSuffix(isLegend).
    /// </summary>
    public void SetEnhanceBase(bool flg)
    {
        if (flg == true)
        {
            equipSpr.spriteName = "Icon_Base";
            Utility.CustomSetActive(equip, 1.0f);
            bgSpr.spriteName = "Window01_Bg_EnhanceBase" + Utility.GetLegendBgSuffix(isLegend);
        }
        else
        {
            equipSpr.spriteName = string.Empty;
            bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix(isLegend);
        }
    }

    /// <summary>
    /// Material counterpart of SetEnhanceBase. The badge is Icon_Material, and the background is
    /// Window01_Bg_EnhanceMaterial or Window01_Bg2, each with the legend suffix.
    /// </summary>
    public void SetEnhanceMaterial(bool flg)
    {
        if (flg == true)
        {
            equipSpr.spriteName = "Icon_Material";
            Utility.CustomSetActive(equip, 1.0f);
            bgSpr.spriteName = "Window01_Bg_EnhanceMaterial" + Utility.GetLegendBgSuffix(isLegend);
        }
        else
        {
            equipSpr.spriteName = string.Empty;
            bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix(isLegend);
        }
    }

    /// <summary>
    /// Toggles this tile as the enhance base. From None it marks the tile, stores id in the view,
    /// writes "1" to InventryItemManager and adds it as the base item. From any other status it
    /// clears all of that and resets the view's request, so calling it on a Material tile also
    /// drops the tile to None.
    /// </summary>
    public void UpdateEnhanceBase(EnhanceView eview)
    {
        bool isItem = false;
        if (itemType == eItemType.Item)
        {
            isItem = true;
        }

        if (enhanceSatus == eEnhanceStatus.None)
        {
            SetEnhanceBase(true);
            eview.enhanceBaseItemId = id;
            InventryItemManager.GetInstance().UpdateEnhanceBase(itemID, id, "1");
            enhanceSatus = eEnhanceStatus.Base;
            eview.AddBaseItem(itemID, id, isItem);
            eview.baseItemBtnRef = this;
        }
        else
        {
            SetEnhanceBase(false);
            eview.enhanceBaseItemId = string.Empty;
            InventryItemManager.GetInstance().UpdateEnhanceBase(itemID, id, "0");
            enhanceSatus = eEnhanceStatus.None;
            eview.ResetEnhanceRequest(false);
        }
    }

    /// <summary>
    /// The amount goes straight to UISprite.fillAmount on the exp bar.
    /// </summary>
    public void UpdateEnhanceExp(float amount)
    {
        bar.fillAmount = amount;
    }

    /// <summary>
    /// Sell state reuses the equip background with an Icon_Sell badge, and clearing it falls back
    /// to Window01_Bg2.
    /// </summary>
    public void SetItemSell(bool flg)
    {
        if (flg == true)
        {
            equipSpr.spriteName = "Icon_Sell";
            Utility.CustomSetActive(equip, 1.0f);
            bgSpr.spriteName = "Window01_Bg_Equip" + Utility.GetLegendBgSuffix(isLegend);
        }
        else
        {
            equipSpr.spriteName = string.Empty;
            bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix(isLegend);
        }
    }

    /// <summary>
    /// With hasRare true, only the coin amount is shown and rarity stays visible; for example, sell
    /// 120 shows iCoin120. Otherwise val is placed above the amount, three line breaks up, and the
    /// rarity sprite is hidden.
    /// </summary>
    public void ShowGold( int sell, string val = "", bool hasRare = true)
    {
        if (hasRare == true)
        {
            valueLb.text = "iCoin" + sell.ToString();
            rarity.enabled = true;
        }
        else
        {
            valueLb.text = val + "\n\n\n" + "iCoin" + sell.ToString();
            rarity.enabled = false;
        }
    }

    /// <summary>
    /// Same text layout as the hasRare false case of ShowGold, but the rarity sprite stays enabled.
    /// </summary>
    public void ShowGoldAndValueSimultaneously(int sell, string val)
    {
        valueLb.text = val + "\n\n\n" + "iCoin" + sell.ToString();
        rarity.enabled = true;
    }

    /// <summary>
    /// Clears the NEW badge once. The manager is notified only while the badge is visible, so later
    /// taps make no further calls.
    /// </summary>
    private void UpdateNewIcon()
    {
        if (newIcon.activeSelf == true)
        {
            InventryItemManager.GetInstance().UpdateNewIcon(id);
            newIcon.SetActive(false);
        }
    }

    public void SetDefaultScale(Vector3 scale)
    {
        defScale = scale;
    }

    /// <summary>
    /// Starts a press. It ignores multi-touch and any single touch that is not just beginning. With
    /// no touches, as with a mouse, it always proceeds, recording the pointer's world position and
    /// the time so that Update can time the hold.
    /// </summary>
    public void OnItemClick ()
    {
        if (Input.touchCount > 1)
        {
            Debug.LogWarning("InventoryItemViewBtns OnItemClick Input.touchCount:" + Input.touchCount);
            return;
        }
        else if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase != TouchPhase.Began)
            {
                Debug.LogWarning("InventoryItemViewBtns OnItemClick phase:" + Input.GetTouch(0).phase);
                return;
            }
        }

        // Needs RoomViewController to exist, unlike Update, which checks for it first.
        _touchStartPos = RoomViewController.GetInstance().lookTarget[0].ScreenToWorldPoint(Input.mousePosition);

        _isOpenDetailWin = true;
        _startTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Handles a tap. It clears the long-press state, picks the popup parent for the current
    /// sub-state, and filters out the add-slot tile, Disabled tiles and multi-touch or still-moving
    /// touches. It then serves the special btntypes, then the Sell and Enhance screens, then
    /// ItemEquip, and finally equipping by itemType.
    /// </summary>
    public void OnItemRelease () 
	{
        _startTime = Time.realtimeSinceStartup;
        RoomViewController.GetInstance().itemDetailPressState = RoomViewController.eItemDetailPress.NONE;
        GameObject subDialog = RoomViewController.GetInstance().roomStatusPannelPref;
        // In GameState the popup hangs off the game's item detail panel instead of the room status
        // panel.
        if (App.GetInstance().GetCurrentSubState().name == "GameState")
        {
            subDialog = GameViewController.GetInstance().GetUIItemDetailPanel().gameObject;
        }
        Vector2 pivot = transform.position;

        if (bgSpr.spriteName == "Window01_Bg_Add")
        {
            return;
        }

        //見た目は操作できなそうなのだが何故か操作できる装備があったので対処。
        if (btntype == eBtnType.Disabled)
        {
            return;
        }
        if (Input.touchCount > 1)
        {
            Debug.LogWarning("InventoryItemViewBtns OnItemRelease Input.touchCount:" + Input.touchCount);
            return;
        }
        else if(Input.touchCount == 1)
        {
            // A touch still in the Moved or Stationary phase is not a release; only the other
            // phases get through.
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                Debug.LogWarning("InventoryItemViewBtns OnItemRelease phase:" + Input.GetTouch(0).phase);
                return;
            }
        }
        
        // アイテム詳細ダイアログ
        if (btntype == eBtnType.ItemDetailEvoItem)
        {
            RoomViewController.GetInstance().AddEvoItemDetailWindow(itemID, string.Empty, itemType, enhanceNextLevel);
            DRAudioManager.GetInstance().PlaySE("system_button_possitive");
            
            UpdateNewIcon();
            return;
        }
        if (btntype == eBtnType.ItemDetailMaterialItem)
        {
            // With item collection enabled, the collection view opens; otherwise only the name
            // popup appears.
            bool enabled = DRMasterManager.GetInstance().GetMasterData().isEnabledItemCollection;
            if (enabled == true)
            {
	            RoomViewController.GetInstance().AddItemCollectionView(itemID);
	            DRAudioManager.GetInstance().PlaySE("system_button_possitive");
	        }
	        else
	        {
		        ShowItemName(subDialog, pivot);
	        }
            UpdateNewIcon();
            return;
        }
        if (btntype == eBtnType.DungeonDetail)
        {
            // Dungeon drop details are skipped while the inventory is open, a dungeon detail
            // button is selected, or the dungeon detail is cancelling.
            if (RoomViewController.GetInstance().IsInventry() == true)
            {
                return;
            }
            if (RoomViewController.GetInstance().IsDungeonDetaiBtnSelected() == true)
            {
                return;
            }
            if (RoomViewController.GetInstance().IsDungenDetailCancel() == true)
            {
                return;
            }
            ShowItemDetail();
            DRAudioManager.GetInstance().PlaySE("system_button_possitive");

            UpdateNewIcon();
            if (string.IsNullOrEmpty(goldTrophyRule) == false)
            {
                // Defaults to UI_Trophy_005 and switches to UI_Trophy_006 only when the rule is
                // exactly NORMAL_CLEAR.
                string messageKey = "UI_Trophy_005";
                if (goldTrophyRule == "NORMAL_CLEAR")
                {
                    messageKey = "UI_Trophy_006";
                }
                string localizedMsg = LocalizedStringManager.GetInstance().getLocalizedString(messageKey, true);
                DialogController.GetInstance().ShowCommonNormalWindow( RoomViewController.GetInstance().roomMessagePannelPref, localizedMsg, "top", 0, false, false);
            }
            return;
        }
        if ((btntype == eBtnType.HaraheriDetail) ||
            (btntype == eBtnType.HaraheriReward))
        {
            DRAudioManager.GetInstance().PlaySE("system_button_possitive");
            if (btntype == eBtnType.HaraheriDetail)
            {
                ShowItemDetail();
            }
            else
            {
                ShowItemName(subDialog, pivot);
            }
            UpdateNewIcon();
            return;
        }
        // Both legend alerts end the release, but only this one also clears the NEW badge.
        if (btntype == eBtnType.LegendIsNotLvMaxItem)
        {
            AddAlert(null, "UI_SokoAlert_003");
            UpdateNewIcon();
            return;
        }
        if (btntype == eBtnType.LegendMaterialEquip)
        {
            AddAlert(null, "UI_SokoAlert_007");
            return;
        }

        // “進化の素材”に持っていないアイテム
        if (btntype == eBtnType.EvoMaterialNotInInventory)
        {
            bool enabled = DRMasterManager.GetInstance().GetMasterData().isEnabledItemCollection;
            if (enabled == true)
            {
                RoomViewController.GetInstance().AddItemCollectionView(itemID);

                // Once evolution_base is recorded as 1, viewing a missing material sets
                // evolution_material_selected2 to 1, adding the key if it is absent. If
                // evolution_base is absent or not 1, or the material key already holds a value
                // other than 0, nothing is written.
                const string BaseGuideKey = "evolution_base";
                const string MaterialGuideKey = "evolution_material_selected2";
                var guide = SaveDataManager.GetInstance().PlayerParams.guide;
                bool baseGuideShown = guide.ContainsKey(BaseGuideKey) && guide[BaseGuideKey] == 1;
                if (baseGuideShown)
                {
                    if (!guide.ContainsKey(MaterialGuideKey) || guide[MaterialGuideKey] == 0)
                    {
                        if (!guide.ContainsKey(MaterialGuideKey))
                        {
                            guide.Add(MaterialGuideKey, 1);
                        }
                        else
                        {
                            guide[MaterialGuideKey] = 1;
                        }
                    }
                }

                DRAudioManager.GetInstance().PlaySE("system_button_possitive");
            }
            else
            {
                ShowItemName(subDialog, pivot);
            }
            return;
        }

        // Restores the tile's scale. The tween targets defScale and the next line also sets
        // defScale directly.
        iTween.ScaleTo (gameObject, iTween.Hash("x",  defScale.x,"y",  defScale.y,"time", 0.5f));
		transform.localScale = defScale;

        // Cancels any pending long-press and undoes the 0.5 grey dim that Update applied.
        _isOpenDetailWin = false;
        UpdateSpriteColor(pic, 1.0f);
        // The Sell and Enhance branches need an active room sub-state, and both end the release
        // whatever the outcome.
        if (RoomState.GetInstance().GetCurrentSubState() != null)
        {
            if (_targetView == eTargetView.Sell)
            {
                // Equipped tiles ignore taps on the sell screen.
                if (equipedStatus == eEquipedStatus.None)
                {
                    if (this.ReleaseDisabled() == true)
                    {
                        return;
                    }

                    // An active overlay blocks the tap, as do open detail windows and drags
                    // checked by ReleaseDisabled.
                    if (Utility.CustomActiveSelf(overlay) == true)
                    {
                        return;
                    }

                    UpdateNewIcon();
                    SellView sellRoot = RoomViewController.GetInstance().GetSellView();
                    // A tile marked SellItem only supports removal, and sellStatus is left
                    // unchanged on this path.
                    if (btntype == eBtnType.SellItem)
                    {
                        if (didItemDeSelectDelegate != null)
                        {
                            InventryItemManager.GetInstance().UpdateSell(itemID, id, "0");
                            sellRoot.RemoveSellItem(id);
                            sellRoot.UpdateNowSellGp(-sell);
                            didItemDeSelectDelegate(itemID, id);
                            DRAudioManager.GetInstance().PlaySE("system_button_negative");
                        }
                        return;
                    }
                    if (sellStatus == eSellStatus.None)
                    {
                        // A full sell list plays only the system_sell_max sound and selects
                        // nothing.
                        if (sellRoot.IsSellItemFull() == false)
                        {
                            // A price of 0 shows UI_SokoAlert_004 and nothing is selected.
                            if (sell == 0)
                            {
                                AddAlert(null, "UI_SokoAlert_004");
                                return;
                            }
                            // Locked tiles show UI_SokoAlert_011 instead of being selected.
                            if (IsActiveLockIcon() == false)
                            {
	                            SetItemSell(true);
	                            // The manager, sell list and total are updated only when a select
	                            // delegate is assigned, but the badge and sellStatus change either
	                            // way.
	                            if (didItemSelectDelegate != null)
	                            {
	                                InventryItemManager.GetInstance().UpdateSell(itemID, id, "1");
	                                sellRoot.AddSellItem(id);
	                                didItemSelectDelegate(itemID, id);
	                                sellRoot.UpdateNowSellGp( sell );
	                                ShowItemName( subDialog, pivot );
	                                // Items and material equipment (master material not "none")
	                                // play the item sound, and all other equipment plays the
	                                // weapon sound.
	                                if (itemType == eItemType.Item ||
	                                    this.IsMaterial(itemID))
	                                {
	                                    DRAudioManager.GetInstance().PlaySE("system_item_hold");
	                                }
	                                else
	                                {
	                                    DRAudioManager.GetInstance().PlaySE("system_weapon_hold");
	                                }
	                            }
	                            sellStatus = eSellStatus.Sell;
	                        }
                            else
                            {
                                AddAlert(null, "UI_SokoAlert_011");
                            }
                        }
                        else
                        {
                            DRAudioManager.GetInstance().PlaySE("system_sell_max");
                        }
                    }
                    else
                    {
                        // Deselecting rejects a price of 0 with the same alert, so a tile whose
                        // price is 0 cannot be toggled.
                        if (sell == 0)
                        {
                            AddAlert(null, "UI_SokoAlert_004");
                            return;
                        }
                        SetItemSell(false);
                        if (didItemDeSelectDelegate != null)
                        {
                            InventryItemManager.GetInstance().UpdateSell(itemID, id, "0");
                            sellRoot.RemoveSellItem(id);
                            sellRoot.UpdateNowSellGp(-sell);
                            didItemDeSelectDelegate(itemID, id);
                            if (itemType == eItemType.Item ||
                                this.IsMaterial(itemID))
                            {
                                DRAudioManager.GetInstance().PlaySE("system_item_release");
                            }
                            else
                            {
                                DRAudioManager.GetInstance().PlaySE("system_weapon_release");
                            }
                        }
                        sellStatus = eSellStatus.None;
                    }
                }
                return;
            }
            else if (_targetView == eTargetView.Enhance)
            {
                // Enhance entry checks run in this order: the view exists, id is set, the release
                // is a tap, no overlay is showing and the price is not 0. A price of 0 shows
                // UI_SokoAlert_006.
                EnhanceView eview = RoomViewController.GetInstance().GetEnhanceView();
                if (eview == null)
                {
                    return;
                }
                if (id == string.Empty)
                {
                    return;
                }

                if (this.ReleaseDisabled() == true)
                {
                    return;
                }

                if (Utility.CustomActiveSelf(overlay) == true)
                {
                    return;
                }

                if (sell == 0)
                {
                    AddAlert(null, "UI_SokoAlert_006");
                    return;
                }

                UpdateNewIcon();
                // For a fully enhanced tile that is not a legend material: in Enhance mode with no
                // base, the tap switches the view to Evolution with this item selected, and in
                // Evolution mode it cancels the request. In Enhance mode with a base it falls
                // through to normal material handling.
                if ((isEnhanceMax == true) && (isLegendMaterial == false))
                {
                    if ((eview.mode == EnhanceView.eDisplayMode.Enhance) && (!eview.HasBaseItem()))
                    {
                        eview.mode = EnhanceView.eDisplayMode.Evolution;
                        eview.AddSelectedMaxEnhanceItem(itemID, id);
                        DRAudioManager.GetInstance().PlaySE("system_button_possitive");
                        eview.UpdateView(true);
                        return;
                    }
                    else if (eview.mode == EnhanceView.eDisplayMode.Evolution)
                    {
                        SetEnhanceBase(false);
                        eview.ResetEnhanceRequest(false);
                        DRAudioManager.GetInstance().PlaySE("system_button_negative");
                        return;
                    }
                }
                // In Evolution mode every path below ends the release.
                if (eview.mode == EnhanceView.eDisplayMode.Evolution)                // use for model evolution rare use
                {
                    // A tile already set as an evolution material is removed. InventryItemManager
                    // is cleared to "0" even when no delegate is assigned, but the name popup and
                    // sound need one.
                    if ( btntype == eBtnType.EvoSetMaterial )
                    {
                        eview.RemoveEvoMaterial(id);
                        if( didItemDeSelectDelegate != null )
                        {
                            didItemDeSelectDelegate(itemID,id);
                            ShowItemName(subDialog, pivot);
                            DRAudioManager.GetInstance().PlaySE("system_button_possitive");
                        }
                        InventryItemManager.GetInstance().UpdateEnhanceMaterial(itemID, id, "0");
                        return;
                    }

                    if ( enhanceSatus == eEnhanceStatus.None )
                    {
                        // Adding requires room under maxEvoMaterialNum and the view accepting
                        // itemID. A locked tile shows UI_SokoAlert_011, while a full or rejected
                        // slot does nothing.
                        if( eview.IsEvoMaterialFull( maxEvoMaterialNum ) == false && eview.isEvoMaterialSetAvailable( itemID ) )
                        {
                            if (IsActiveLockIcon() == false)
                            {
	                            DRAudioManager.GetInstance().PlaySE("system_button_possitive");
	                            // Wildcard materials go to the view, which receives this tile;
	                            // other materials are set directly.
	                            if (eview.IsWildcardEvolutionMaterial(itemID) == true)
	                            {
	                                // （万）ワイルドカードが選ばれた時の動き：ワイルドカード確認画面（ダイアログ）を開く
	                                eview.OnPressWildcardEvolutionMaterial( id, this );
	                            }
	                            else
	                            {
	                                UpdateAndSelectedEnhanceMaterial();
	                            }
	                        }
                            else
                            {
                                AddAlert(null, "UI_SokoAlert_011");
                            }
                        }
                    }
                    else
                    {
                        // Any status other than None here is treated as an existing material and
                        // removed.
                        SetEnhanceMaterial(false);
                        DRAudioManager.GetInstance().PlaySE("system_button_negative");
                        eview.RemoveEvoMaterial(id);
                        if ( didItemDeSelectDelegate != null )
                        {
                            didItemDeSelectDelegate(itemID,id);
                        }
                        InventryItemManager.GetInstance().UpdateEnhanceMaterial(itemID, id, "0");
                        enhanceSatus = eEnhanceStatus.None;
                    }
                    return;
                }

                // A tile marked EnhanceSetMaterial is removed and the result recalculated.
                // InventryItemManager is cleared only when a deselect delegate is assigned.
                if (btntype == eBtnType.EnhanceSetMaterial)
                {
                    eview.RemoveEnhanceMaterial(id);
                    eview.AddResultItem();
                    DRAudioManager.GetInstance().PlaySE("system_button_negative");
                    if (didItemDeSelectDelegate != null)
                    {
                        InventryItemManager.GetInstance().UpdateEnhanceMaterial(itemID, id, "0");
                        didItemDeSelectDelegate(itemID, id);
                    }
                    return;
                }

                if (this.ReleaseDisabled() == true)
                {
                    return;
                }

                if (Utility.CustomActiveSelf(overlay) == true)
                {
                    return;
                }

                // Items can only be materials, so without a base item a tap on one does nothing.
                if ((itemType == eItemType.Item) && (eview.HasBaseItem() == false))
                {
                    return;
                }
                // This splits into three cases. With no base and this tile a Material, it drops
                // the material and makes the tile the base. With a base and this tile not the
                // base, it toggles the tile as a material. Otherwise, meaning no base or this tile
                // is the base, it toggles the tile as the base.
                bool hasBase = eview.HasBaseItem();
                if ((!hasBase) && (enhanceSatus == eEnhanceStatus.Material))
                {
                    enhanceSatus = eEnhanceStatus.None;
                    SetEnhanceMaterial(false);
                    DRAudioManager.GetInstance().PlaySE("system_button_negative");
                    eview.AddResultItem();
                    eview.RemoveEnhanceMaterial(id);
                    InventryItemManager.GetInstance().UpdateEnhanceMaterial(itemID, id, "0");
                    if (didItemDeSelectDelegate != null)
                    {
                        didItemDeSelectDelegate(itemID, id);
                    }
                    // enhanceSatus is already None here, so UpdateEnhanceBase takes its set branch
                    // and this tile becomes the new base.
                    UpdateEnhanceBase(eview);
                    UpdateNewIcon();

                }
                else if (hasBase && (enhanceSatus != eEnhanceStatus.Base))
                {
                    if (enhanceSatus == eEnhanceStatus.None)
                    {
                        // A full material list shows UI_SokoAlert_005, and a locked tile shows
                        // UI_SokoAlert_011.
                        if (eview.IsEnhanceMaterialFull() == false)
                        {
                            if (IsActiveLockIcon() == false)
                            {
	                            SetEnhanceMaterial(true);
	                            DRAudioManager.GetInstance().PlaySE("system_button_possitive");
	                            eview.AddEnhanceMaterial(id, rareNum);
	                            if (didItemSelectDelegate != null)
	                            {
	                                didItemSelectDelegate(itemID, id);
	                                ShowItemName(subDialog, pivot);
	                            }
	                            InventryItemManager.GetInstance().UpdateEnhanceMaterial(itemID, id, "1");
	                            enhanceSatus = eEnhanceStatus.Material;
	                        }
                            else
                            {
                                AddAlert(null, "UI_SokoAlert_011");
                            }
                        }
                        else
                        {
                            AddAlert(null, "UI_SokoAlert_005");
                        }
                    }
                    else
                    {
                        SetEnhanceMaterial(false);
                        DRAudioManager.GetInstance().PlaySE("system_button_negative");
                        eview.RemoveEnhanceMaterial(id);
                        if (didItemDeSelectDelegate != null)
                        {
                            didItemDeSelectDelegate(itemID, id);
                        }
                        InventryItemManager.GetInstance().UpdateEnhanceMaterial(itemID, id, "0");
                        enhanceSatus = eEnhanceStatus.None;
                    }
                    // Recalculates the preview after either an add or a remove.
                    eview.AddResultItem();
                    UpdateNewIcon();
                }
                else
                {
                    UpdateEnhanceBase(eview);
                    // The status is read after the toggle. None means the base was just cleared
                    // and plays the positive sound; Base means it was just set, and plays the
                    // negative sound and shows the name.
                    if (enhanceSatus == eEnhanceStatus.None)
                    {
                        DRAudioManager.GetInstance().PlaySE("system_button_possitive");
                    }
                    else
                    {
                        DRAudioManager.GetInstance().PlaySE("system_button_negative");
                        ShowItemName(subDialog, pivot);
                    }
                    UpdateNewIcon();
                }
                return;
            }
        }

        // ItemEquip tiles only support deselection, and every effect, including the broken swap,
        // needs a deselect delegate.
        if (btntype == eBtnType.ItemEquip)
        {
            if (didItemDeSelectDelegate != null)
            {
                didItemDeSelectDelegate(itemID, id);
                // A broken copy, whose pic sprite name contains _Broken and which has a
                // brokenMaterialID, is replaced. The user item id is removed, and brokenMaterialID
                // is added with the actual ID looked up for it. The log source is Brk, or BrR in
                // GameState.
                if ((brokenMaterialID != string.Empty) && (pic.spriteName.Contains("_Broken") == true))
                {
                    string logFrom = SaveData.UserItem.eLogFrom.Brk.ToString();

                    if (App.GetInstance().GetCurrentSubState().name == "GameState")
                    {
                        logFrom = SaveData.UserItem.eLogFrom.BrR.ToString();
                    }

                    PlayerParamsManager.GetInstance().RemoveUserItem(id, logFrom);

                    string brokenMaterialUserItemId = PlayerParamsManager.GetInstance().GetActualItemID(brokenMaterialID);

                    PlayerParamsManager.GetInstance().AddUserItem(brokenMaterialID, brokenMaterialUserItemId, "0", logFrom);
                    if (didBrokenItemDeSelectDelegate != null)
                    {
                        didBrokenItemDeSelectDelegate();
                    }
                }
                UpdateNewIcon();
                DRAudioManager.GetInstance().PlaySE("system_button_possitive");
            }
            return;
        }

        InventoryView iView = RoomViewController.GetInstance().GetInventoryView();
        if (iView == null)
        {
            return;
        }

        if (this.ReleaseDisabled() == true)
        {
            return;
        }

        // Snapshot of the current slots. ChangePlayerEquipment redraws the player from these with
        // only the tapped slot replaced.
        string existWP = SaveDataManager.GetInstance().PlayerParams.weapon;
        string existHL = SaveDataManager.GetInstance().PlayerParams.helmet;
        string existAR = SaveDataManager.GetInstance().PlayerParams.armor;
        string existSH = SaveDataManager.GetInstance().PlayerParams.shield;
        // In the room while the big reward dialog is active, None, Weapon and Item tiles only show
        // their name and clear the NEW badge.
        if ((itemType == eItemType.None) || (itemType == eItemType.Weapon) || (itemType == eItemType.Item))
        {
            string subDialogID = App.GetInstance().GetCurrentSubState().name;
            if ((subDialogID == "RoomState") && (DialogController.GetInstance().dialogUI.IsBigRewardActive() == true))
            {
                ShowItemName(subDialog, pivot);
                UpdateNewIcon();
                return;
            }
        }

        switch (itemType)
        {
            case eItemType.Item:
                if (equipedStatus == eEquipedStatus.None)
                {
                    // A full item list ignores the tap silently.
                    if (iView.isItemFull())
                    {
                        return;
                    }
                    equipedStatus = eEquipedStatus.Equiped;
                    Utility.CustomSetActive(equip, 1.0f);
                    if (didItemSelectDelegate != null)
                    {
                        didItemSelectDelegate(itemID, id);
                        ShowItemName(subDialog, pivot);
                    }
                    // The item-get animation starts 0.1 s later.
                    QUABERENActionDelay.Action(0.1f).Play(() =>
                    {
                        iView.PlayPlayerAnimation(PlayerView.eAnim.ItemGet, 1);
                    });
                    DoEquip(true);
                    DRAudioManager.GetInstance().PlaySE("system_item_hold");
                }
                else
                {
                    equipedStatus =eEquipedStatus.None;
                    Utility.CustomSetActive(equip, 0.0f);
                    if (didItemDeSelectDelegate != null)
                    {
                        didItemDeSelectDelegate(itemID, id);
                    }
                    // A broken copy with a material is swapped as in the ItemEquip path, and only
                    // non-broken tiles get their sprites reset by DoEquip(false).
                    if (brokenMaterialID != string.Empty)
                    {
                        if (pic.spriteName.Contains("_Broken") == true)
                        {
                            string logFrom = SaveData.UserItem.eLogFrom.Brk.ToString();

                            if (App.GetInstance().GetCurrentSubState().name == "GameState")
                            {
                                logFrom = SaveData.UserItem.eLogFrom.BrR.ToString();
                            }

                            PlayerParamsManager.GetInstance().RemoveUserItem(id, logFrom);

                            string brokenMaterialUserItemId = PlayerParamsManager.GetInstance().GetActualItemID(brokenMaterialID);

                            PlayerParamsManager.GetInstance().AddUserItem(brokenMaterialID, brokenMaterialUserItemId, "0", logFrom);
                            if (didBrokenItemDeSelectDelegate != null)
                            {
                                didBrokenItemDeSelectDelegate();
                            }
                        }
                        else
                        {
                            DoEquip(false);
                        }
                    }
                    else
                    {
                        DoEquip(false);
                    }
                    DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
                    DRAudioManager.GetInstance().PlaySE("system_item_release");
                }
                break;
            case eItemType.Weapon:
                if (equipedStatus == eEquipedStatus.None)
                {
                    EquipmentsMasterData emaster = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
                    // AddAlert returns false only for equipment whose master material is "none".
                    // Any other weapon, or one with no master data, shows UI_SokoAlert_002 and
                    // stays unequipped, so emaster is non-null from here on.
                    bool isAlert = AddAlert(emaster, "UI_SokoAlert_002"); // 伝説の装備一時外し 装備ロック
                    if (isAlert == true)
                    {
                        UpdateNewIcon();
                        return;
                    }
                    if (didItemSelectDelegate != null)
                    {
                        didItemSelectDelegate(itemID, id);
                        ShowItemName(subDialog, pivot);
                    }
                    equipedStatus = eEquipedStatus.Equiped;
                    Utility.CustomSetActive(equip, 1.0f);
                    SaveDataManager.GetInstance().PlayerParams.weapon = itemID;
                    SaveDataManager.GetInstance().PlayerParams.weaponActualID = id;
                    InventryItemManager.GetInstance().UpdateEquipement(itemID, id, "1");
                    Debug.Log ("@@@ [METAPS]: TrackEvent( equip_weapon, " + emaster.name + " )");
                    MetapsAnalyticsScript.TrackEvent ("equip_weapon", emaster.name);
                    // A two-handed weapon empties the shield slot to Shield_999 with no actual ID,
                    // selects Shield in the protection view under panels[2], updates existSH so
                    // the redraw drops the shield, and switches the victory animation.
                    bool isTwoHanded = emaster.isTwoHanded;
                    PlayerView.eAnim anim = PlayerView.eAnim.Victory;
                    if (isTwoHanded == true)
                    {
                        _isTwoHanded = true;
                        SaveDataManager.GetInstance().PlayerParams.shield = "Shield_999";
                        SaveDataManager.GetInstance().PlayerParams.shieldActualID = string.Empty;
                        InventoryProtectionView[] protectionViews = iView.panels[2].GetComponentsInChildren<InventoryProtectionView>();
                        protectionViews[0].SelectProtection(eItemType.Shield);
                        existSH = "Shield_999";

                        anim = PlayerView.eAnim.Victory_BigWepon;
                    }
                    iView.PlayPlayerAnimation(anim, 1);

                    // The enhance level comes from the user item table, with 0 when no row is
                    // found. Only weapons pass a level to the redraw.
                    SaveData.UserItem userItem = InventryItemManager.GetInstance().GetUserItemsTableByCategory("Weapon", itemID, id);
                    int enhanceLevel = (userItem != null) ? userItem.EnhanceLevel : 0;
                    iView.ChangePlayerEquipment(itemID, existSH, existAR, existHL, itemType, enhanceLevel);
                    DoEquip(true);
                    DRAudioManager.GetInstance().PlaySE("system_weapon_hold");
                    ShowSpecialSkillWindow(iView, itemID, existWP, existSH, existAR, existHL);
                }
                else
                {
                    equipedStatus = eEquipedStatus.None;
                    Utility.CustomSetActive(equip, 0.0f);
                    // Unequipping writes Weapon_999 with an empty actual ID, redraws the player,
                    // hides the skill icon and, if this tile equipped a two-hander, removes the
                    // big weapon.
                    SaveDataManager.GetInstance().PlayerParams.weapon = "Weapon_999";
                    SaveDataManager.GetInstance().PlayerParams.weaponActualID = string.Empty;
                    InventryItemManager.GetInstance().UpdateEquipement(itemID, id, "0");
                    iView.ChangePlayerEquipment("Weapon_999", existSH, existAR, existHL, eItemType.None, 0);
                    iView.skillIcon.SetActive(false);
                    if (_isTwoHanded == true)
                    {
                        iView.RemoveBigWeapon();
                        _isTwoHanded = false;
                    }
                    DoEquip(false);
                    DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
                    DRAudioManager.GetInstance().PlaySE("system_weapon_release");
                }
                break;
            case eItemType.Helmet:
                // Helmet, armor and shield equips share one shape: protection delegate, slot
                // write, manager update, an analytics event when master data exists, animation,
                // redraw, then a check for a set bonus.
                if (equipedStatus == eEquipedStatus.None)
                {
                    if (didProtectionSelectDelegate != null)
                    {
                        didProtectionSelectDelegate(itemType);
                        ShowItemName(subDialog, pivot);
                    }
                    equipedStatus = eEquipedStatus.Equiped;
                    Utility.CustomSetActive(equip, 1.0f);
                    SaveDataManager.GetInstance().PlayerParams.helmet = itemID;
                    SaveDataManager.GetInstance().PlayerParams.helmetActualID = id;
                    InventryItemManager.GetInstance().UpdateEquipement(itemID, id, "1");
                    EquipmentsMasterData helmetData = EquipmentsMasterManager.GetInstance().GetMasterData( itemID );
                    if(helmetData != null)
                    {
                        Debug.Log ("@@@ [METAPS]: TrackEvent( equip_helmet, " + helmetData.name + " )");
                        MetapsAnalyticsScript.TrackEvent ("equip_helmet", helmetData.name);
                    }
                    iView.PlayPlayerAnimation(PlayerView.eAnim.HelmetEquip, 1);
                    iView.ChangePlayerEquipment(existWP, existSH, existAR, itemID, itemType, 0);
                    DoEquip(true);
                    DRAudioManager.GetInstance().PlaySE("system_weapon_hold");
                    // The set-bonus check receives the slots after the change, with the new helmet
                    // in place.
                    ShowSpecialSkillWindow(iView, itemID, existWP, existSH, existAR, itemID);
                }
                else
                {
                    equipedStatus = eEquipedStatus.None;
                    Utility.CustomSetActive(equip, 0.0f);
                    SaveDataManager.GetInstance().PlayerParams.helmet = "Helmet_999";
                    SaveDataManager.GetInstance().PlayerParams.helmetActualID = string.Empty;
                    InventryItemManager.GetInstance().UpdateEquipement(itemID, id, "0");
                    iView.ChangePlayerEquipment(existWP, existSH, existAR, "Helmet_999", eItemType.None, 0);
                    iView.skillIcon.SetActive(false);
                    DoEquip(false);
                    DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
                    DRAudioManager.GetInstance().PlaySE("system_weapon_release");
                }
                break;
            case eItemType.Armor:
                if (equipedStatus == eEquipedStatus.None)
                {
                    if (didProtectionSelectDelegate != null)
                    {
                        didProtectionSelectDelegate(itemType);
                        ShowItemName(subDialog, pivot);
                    }
                    equipedStatus = eEquipedStatus.Equiped;
                    Utility.CustomSetActive(equip, 1.0f);
                    SaveDataManager.GetInstance().PlayerParams.armor = itemID;
                    SaveDataManager.GetInstance().PlayerParams.armorActualID = id;
                    InventryItemManager.GetInstance().UpdateEquipement(itemID, id, "1");
                    EquipmentsMasterData armorData = EquipmentsMasterManager.GetInstance().GetMasterData( itemID );
                    if(armorData != null)
                    {
                        Debug.Log ("@@@ [METAPS]: TrackEvent( equip_armor, " + armorData.name + " )");
                        MetapsAnalyticsScript.TrackEvent ("equip_armor", armorData.name);
                    }


                    iView.PlayPlayerAnimation(PlayerView.eAnim.ArmorEquip, 1);
                    iView.ChangePlayerEquipment(existWP, existSH, itemID, existHL, itemType, 0);
                    DoEquip(true);
                    DRAudioManager.GetInstance().PlaySE("system_weapon_hold");
					ShowSpecialSkillWindow(iView, itemID, existWP, existSH, itemID, existHL);
                }
                else
                {
                    equipedStatus = eEquipedStatus.None;
                    Utility.CustomSetActive(equip, 0.0f);
                    SaveDataManager.GetInstance().PlayerParams.armor = "Armor_999";
                    SaveDataManager.GetInstance().PlayerParams.armorActualID = string.Empty;
                    InventryItemManager.GetInstance().UpdateEquipement(itemID, id, "0");
                    iView.ChangePlayerEquipment(existWP, existSH, "Armor_999", existHL, eItemType.None, 0);
                    iView.skillIcon.SetActive(false);
                    DoEquip(false);
                    DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
                    DRAudioManager.GetInstance().PlaySE("system_weapon_release");
                }
                break;
            case eItemType.Shield:
                if (equipedStatus == eEquipedStatus.None)
                {
                    // A shield cannot be equipped while the current weapon is two-handed; the
                    // message window is shown and nothing changes.
                    bool isShowAlert = ShowTwoHandedAlert(existWP);
                    if (isShowAlert == true)
                    {
                        return;
                    }
                    iView.PlayPlayerAnimation(PlayerView.eAnim.ShieldEquip, 1);
                    if (didProtectionSelectDelegate != null)
                    {
                        didProtectionSelectDelegate(itemType);
                        ShowItemName(subDialog, pivot);
                    }
                    equipedStatus = eEquipedStatus.Equiped;
                    Utility.CustomSetActive(equip, 1.0f);
                    SaveDataManager.GetInstance().PlayerParams.shield = itemID;
                    SaveDataManager.GetInstance().PlayerParams.shieldActualID = id;
                    InventryItemManager.GetInstance().UpdateEquipement(itemID, id, "1");
                    EquipmentsMasterData shieldData = EquipmentsMasterManager.GetInstance().GetMasterData( itemID );
                    if(shieldData != null)
                    {
                        Debug.Log ("@@@ [METAPS]: TrackEvent( equip_shield, " + shieldData.name + " )");
                        MetapsAnalyticsScript.TrackEvent ("equip_shield", shieldData.name);
                    }

                    iView.ChangePlayerEquipment(existWP, itemID, existAR, existHL, itemType, 0);
                    DoEquip(true);
                    DRAudioManager.GetInstance().PlaySE("system_weapon_hold");
                    ShowSpecialSkillWindow(iView, itemID, existWP, itemID, existAR, existHL);
                }
                else
                {
                    equipedStatus = eEquipedStatus.None;
                    Utility.CustomSetActive(equip, 0.0f);
                    SaveDataManager.GetInstance().PlayerParams.shield = "Shield_999";
                    SaveDataManager.GetInstance().PlayerParams.shieldActualID = string.Empty;
                    InventryItemManager.GetInstance().UpdateEquipement(itemID, id, "0");
                    iView.ChangePlayerEquipment(existWP, "Shield_999", existAR, existHL, eItemType.None, 0);
                    iView.skillIcon.SetActive(false);
                    DoEquip(false);
                    DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
                    DRAudioManager.GetInstance().PlaySE("system_weapon_release");
                }
                break;
        }
        // Runs after every equip case, including Special and None, which have no case.
        UpdateNewIcon();

        iView.ResetFlick();
    }

    /// <summary>
    /// Marks this tile as an evolution material and registers it with AddEvoMaterial, passing
    /// baseItemID along. The direct call from OnItemRelease leaves baseItemID null.
    /// </summary>
    public void UpdateAndSelectedEnhanceMaterial( string baseItemID = null )
    {
        GameObject subDialog = RoomViewController.GetInstance().roomStatusPannelPref;
        if( App.GetInstance().GetCurrentSubState().name == "GameState" )
        {
            subDialog = GameViewController.GetInstance().GetUIItemDetailPanel().gameObject;
        }
        Vector2 pivot = transform.position;

        EnhanceView eview = RoomViewController.GetInstance().GetEnhanceView();
        SetEnhanceMaterial(true);
        eview.AddEvoMaterial( id, baseItemID );
        if( didItemSelectDelegate != null )
        {
            didItemSelectDelegate(itemID,id);
            ShowItemName(subDialog, pivot);
        }
        InventryItemManager.GetInstance().UpdateEnhanceMaterial(itemID, id, "1");
        enhanceSatus = eEnhanceStatus.Material;
    }

    /// <summary>
    /// Returns false without showing anything only for equipment whose master material is "none".
    /// Otherwise, including when emaster is null, it shows the localized alert modally and returns
    /// true.
    /// </summary>
    private bool AddAlert(EquipmentsMasterData emaster, string local)
    {
        if (emaster != null)
        {
            if (emaster.material == "none")
            {
                return false;
            }
        }

        string[] temp = new string[]{ string.Empty };
        temp[0] = LocalizedStringManager.GetInstance().getLocalizedString(local, true);
        // Pauses event sequences and adds a modal before showing the alert. The close callback
        // removes the modal and lifts the pause.
        EventSequenceFunctions.GetInstance().isPauseDialog = true;
        DialogController.GetInstance().dialogUI.AddModal(false, false, false);
        // Centres the room alert panel in x and y while keeping its z.
        RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3( 0, 0, RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
        GameObject dialog = RoomViewController.GetInstance().roomAlertPannelPref;
        if (App.GetInstance().GetCurrentSubState().name == "GameState")
        {
            dialog = GameViewController.GetInstance().GetUIItemDetailPanel().gameObject;
            // In GameState the alert uses the item detail panel, scaled to 3 in x and y.
            dialog.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
        }
        DialogController.GetInstance().ShowCommonWindow(dialog, temp, "center", 0, false, 0.0f, () =>
        {
            DialogController.GetInstance().dialogUI.RemoveModal();
            EventSequenceFunctions.GetInstance().isPauseDialog = false;
        });
        DialogController.GetInstance().dialogUI.SetPivotCenter();

        return true;
    }

    /// <summary>
    /// True only when master data exists and its material is not "none", so unknown IDs count as
    /// not material.
    /// </summary>
    private bool IsMaterial(string id)
    {
        EquipmentsMasterData data = EquipmentsMasterManager.GetInstance().GetMasterData(id);
        if ((data != null) && (data.material != "none"))
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Takes the localized name from the item or equipment master according to itemType, then
    /// restarts the shared ROOM_INVENTRY_ITEM popup: it cancels any pending fade, shows the popup
    /// at winPos under p, and schedules the fade again. In GameState it also adjusts the popup's
    /// alpha.
    /// </summary>
    private void ShowItemName( GameObject p, Vector2 winPos )
    {
        string name = string.Empty;
        if (itemType == eItemType.Item)
        {
          ItemMasterData itemMaster = ItemMasterManager.GetInstance().GetMasterData(itemID);
          name = itemMaster.GetLocalizedName();
        }
        else
        {
          EquipmentsMasterData equipmentsMaster = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
          name = equipmentsMaster.GetLocalizedName();
        }
            
		DialogController.GetInstance().StopDelayedFadeOutSmallItemMessageWindow( "ROOM_INVENTRY_ITEM" );
		DialogController.GetInstance().ShowSmallItemMessageWindow( p, "ROOM_INVENTRY_ITEM", name, winPos, null, 1.5f);
		DialogController.GetInstance().FadeOutSmallItemMessageWindow( "ROOM_INVENTRY_ITEM", 0.5f );
        if (App.GetInstance().GetCurrentSubState().name == "GameState")
        {
            DialogController.GetInstance().SetAlphaSmallItemMessageWindow("ROOM_INVENTRY_ITEM");
        }
    }

    /// <summary>
    /// Takes the currently equipped weapon's ID. It returns that weapon's two-handed flag and shows
    /// the two-handed message whenever the flag is true.
    /// </summary>
    private bool ShowTwoHandedAlert(string itemID)  // weapon
    {
        EquipmentsMasterData emaster = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
        bool isTwoHanded = emaster.isTwoHanded;

        if (isTwoHanded == true)
        {
            string text = LocalizedStringManager.GetInstance().getLocalizedString("Msg_sampleInventry_001", true);
            DialogController.GetInstance().ShowCommonSpecialSKillWindow (null, text);
            DialogController.GetInstance().HideSkillWindowTitle ();
        }
        return isTwoHanded;
    }

    /// <summary>
    /// Looks for a set bonus that involves the newly equipped item and, when one is found, plays
    /// the skill icon effect and reports the matching set through iView.onMatchEquipmentCallback.
    /// </summary>
    private void ShowSpecialSkillWindow(InventoryView iView, string selectedItem, string wp, string sh, string ar, string hl)
    {
        List<MatchEquipmentData> match = UserItemsManager.GetInstance().GetMatchParams();
        if (match.Count >= 1)
        {
            bool isHit = false;
            // Only the first entry of the match list is examined, and the selected item must
            // appear among its IDs.
            for (int i = 0; i < match[0].matchEquipItemIDs.Length; i++)
            {
                // 装備した中に、該当する装備条件があるかを調べます。
                if (match[0].matchEquipItemIDs[i] == selectedItem)
                {
                    isHit = true;
                }
            }
            if (isHit == true)
            {
                // アイコンエフェクト表示
                QUABERENActionDelay.Action(0.1f).Play(() =>
                {
                    iView.AddSkillIconEffect();
                    DRAudioManager.GetInstance().PlaySE("system_chincole");
                });

                // The icon effect is already scheduled, so it plays even when matchID is empty;
                // only the analytics event and the callback need an ID.
                if (string.IsNullOrEmpty(match[0].matchID))
                {
                    return;
                }
                Debug.Log("@@@ [METAPS]: TrackEvent( equip_set, " + match[0].matchID + " )");
                MetapsAnalyticsScript.TrackEvent("equip_set", match[0].matchID);

                //「特殊スキル」ウィンドウ表示
                if (iView.onMatchEquipmentCallback != null)
                {
                    iView.onMatchEquipmentCallback(match[0].matchID, match[0].GetLocalizedMatchMessage());
                }
            }
        }
    }

    /// <summary>
    /// Switches the tile between the Icon_Equip badge with the equip background and no badge with
    /// Window01_Bg2, keeping the legend suffix. It logs and does nothing if either sprite was never
    /// fetched.
    /// </summary>
    private void DoEquip(bool flg)
    {
        if ((equipSpr == null) || (bgSpr == null))
        {
            Debug.Log("InventoryItemViewBtns DoEquip (equipSpr == null):" + ((equipSpr == null))
                + " (bgSpr == null):" + ((bgSpr == null)));
            return;
        }
        if (flg == true)
        {
            equipSpr.spriteName = "Icon_Equip";
            bgSpr.spriteName = "Window01_Bg_Equip" + Utility.GetLegendBgSuffix(isLegend);
        }
        else
        {
            equipSpr.spriteName = string.Empty;
            bgSpr.spriteName = "Window01_Bg2" + Utility.GetLegendBgSuffix(isLegend);
        }
    }

    /// <summary>
    /// cl is used for all three colour channels: 0.5 gives the mid-grey dim used during a hold, and
    /// 1.0 gives white.
    /// </summary>
    public void UpdateSpriteColor(UISprite target, float cl, float alp = 1.0f)
    {
        Color col = new Color(cl, cl, cl, alp);
        target.color = col;
    }

	/// <summary>
	/// Awake overwrites both initial values, with 0.02 and 0.05.
	/// </summary>
	private float _tapHoldThreshold = 0.008f;       // タップホールド判定しきい値
	private float _tapHoldThresholdDetail = 0.01f;  // タップホールド判定しきい値 詳細ポップアップ用
    /// <summary>
    /// Returns true when the release should not count as a tap. That is the case if an item or
    /// equipment detail, the common skill window or the player status window is open, if the
    /// pointer moved at least _tapHoldThreshold since the press, or if the view matching targetView
    /// is being dragged or moved. Every check runs, and any one is enough.
    /// </summary>
    private bool ReleaseDisabled()
    {
        bool isDisabled = false;
        if( RoomViewController.GetInstance().IsItemDetailOpen() == true)
        {
            isDisabled = true;
        }
        if( RoomViewController.GetInstance().IsEquipmentDetailOpen() == true)
        {
            isDisabled = true;
        }
        if (DialogController.GetInstance().IsCommonSkillWindowOpen() == true)
        {
            isDisabled = true;
        }
        if (DialogController.GetInstance().IsCommonPlayerStatusWindowOpen() == true)
        {
            isDisabled = true;
        }

        // タップホールド判定
        float dist = Vector3.Distance( _touchStartPos, _touchOldPos );
        if (dist >= _tapHoldThreshold)
        {
            isDisabled = true;
        }

        if (RoomState.GetInstance() != null)
        {
            if (RoomState.GetInstance().GetCurrentSubState() != null)
            {
                bool isViewMove = false;
                if (_targetView == InventoryItemViewBtns.eTargetView.Enhance)
                {
                    EnhanceView view = RoomViewController.GetInstance().GetEnhanceView();
                    if (view != null)
                    {
                        // A horizontal lock on the view's scroll panel counts as movement, as does
                        // the view's isMove flag.
                        isViewMove = (view.GetPanelScrView() != null && view.GetPanelScrView().lockState == UIScrollView.LockState.Horizontal) || view.isMove;
                        if (view.IsDragg() == true || isViewMove == true)
                        {
                            isDisabled = true;
                        }
                    }
                }
                else if (_targetView == InventoryItemViewBtns.eTargetView.Inventory)
                {
                    InventoryView view = RoomViewController.GetInstance().GetInventoryView();
                    if (view != null)
                    {
                        isViewMove = (view.GetPanelScrView() != null && view.GetPanelScrView().lockState == UIScrollView.LockState.Horizontal) || view.isMove;
                        if (view.IsDragg() == true || isViewMove == true)
                        {
                            isDisabled = true;
                        }
                    }
                }
                else if (_targetView == InventoryItemViewBtns.eTargetView.Sell)
                {
                    SellView view = RoomViewController.GetInstance().GetSellView();
                    if (view != null)
                    {
                        isViewMove = (view.GetPanelScrView() != null && view.GetPanelScrView().lockState == UIScrollView.LockState.Horizontal) || view.isMove;
                        if (view.IsDragg() == true || isViewMove == true)
                        {
                            isDisabled = true;
                        }
                    }
                }
            }
        }
        return isDisabled;
    }

    public bool IsActiveLockIcon()
    {
        // False until the lock icon has been created and while it is hidden.
        return ((_lockIconObject != null) && (_lockIconObject.activeSelf == true));
    }

    /// <summary>
    /// Creates the lock icon only on its first activation. Hiding it before it exists does nothing.
    /// </summary>
    public void SetActiveLockIcon(bool active)
    {
        if (_lockIconObject != null) // すでにアクティブに提示
        {
            _lockIconObject.SetActive(active);
        }
        else if (active == true) // 新規アクティブ
        {
            CreateLockIconObject();
        }
    }

    private void CreateLockIconObject()
    {
        if (_lockIconObject != null)
        {
            Debug.LogError("InventoryItemViewBtns CreateLockIconObject _lockIconObject are already exist.");
            return;
        }

        // Loads the prefab from resources and parents a new instance under this tile. A second
        // call is refused with an error log.
        GameObject lockIconPrefab = FileUtility.LoadResource("Prefabs/Common/LockIcon") as GameObject;
        _lockIconObject = NGUITools.AddChild(gameObject, lockIconPrefab);
    }

    public bool IsActiveFavoriteIcon()
    {
        return ((_favoriteIconObject != null) && (_favoriteIconObject.activeSelf == true));
    }

    /// <summary>
    /// Same lazy pattern as SetActiveLockIcon, using the favorite badge.
    /// </summary>
    public void SetActiveFavoriteIcon(bool active)
    {
        if (_favoriteIconObject != null) // すでにアクティブに提示
        {
            _favoriteIconObject.SetActive(active);
        }
        else if (active == true) // 新規アクティブ
        {
            CreateFavoriteIconObject();
        }
    }

    private void CreateFavoriteIconObject()
    {
        if (_favoriteIconObject != null)
        {
            Debug.LogError("InventoryItemViewBtns CreateFavoriteIconObject _favoriteIconObject are already exist.");
            return;
        }

        GameObject favoriteIconPrefab = FileUtility.LoadResource("Prefabs/Common/FavoriteIcon") as GameObject;
        _favoriteIconObject = NGUITools.AddChild(gameObject, favoriteIconPrefab);
    }

    /// <summary>
    /// Drops the references to the two lazily created badge objects.
    /// </summary>
    void OnDestroy()
    {
        _lockIconObject = null;
        _favoriteIconObject = null;
    }
}
