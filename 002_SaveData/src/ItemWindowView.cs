/*
 * Fills a detail window for one inventory entry. updateItemView clones an icon prefab under
 * picParent and fills the labels from master data. Items use ItemMasterManager; every other type
 * uses EquipmentsMasterManager and also lays out skill buttons, an evolution target or material
 * icons, and resizes the background. IDs with a top-secret-file prefix go to CreateTopSecretFile
 * instead, which plays a SpriteStudio animation and hides most parts. When an individual id is
 * given, the lock and favorite buttons toggle flags on the saved item and mirror them on the
 * inventory button. OnClose removes the open detail window, and OnDestroy releases the
 * SpriteStudio reference.
 */
using UnityEngine;

/// <summary>
/// Item等ウィンドウ画面.
/// </summary>
public class ItemWindowView : MonoBehaviour
{
    /// <summary> 表示内容項目：アイテムデータ. </summary>
    public GameObject itemView;
    /// <summary> 表示内容項目：アイテム詳細説明. </summary>
    public GameObject upperParts;
    /// <summary> 表示内容項目：アイテム名. </summary>
    public GameObject lowerParts;
    /// <summary> 表示内容項目：モンスター専用装備脱着. </summary>
    public GameObject materialParts;
    /// <summary> 表示内容項目：転送結果. </summary>
    public GameObject evoItemView;
    /// <summary> 表示内容項目：退化先. </summary>
    public GameObject evoItemContainer;
    /// <summary> 表示内容項目：退化元. </summary>
    public GameObject evoItemContainers;
    /// <summary> 表示内容項目：Enhance値. </summary>
    public GameObject enhanceLbObj;
    /// <summary> 表示内容項目：Enhance最大 / 素材Exp値. </summary>
    public GameObject materialLbObj;
    /// <summary> 表示内容項目：壊れにくさ. </summary>
    public GameObject turnLbObj;
    /// <summary> 表示内容項目：アイテム名. </summary>
    public UILabel nameLb;
    /// <summary> 表示内容項目：壊れにくさタイトル. </summary>
    public UILabel breakrateLbTitle;
    /// <summary> 表示内容項目：壊れにくさ. </summary>
    public UILabel breakrateLb;
    /// <summary> 表示内容項目：使用回数タイトル. </summary>
    public UILabel useCountLbTitle;
    /// <summary> 表示内容項目：使用回数. </summary>
    public UILabel useCountLbValue;
    /// <summary> 表示内容項目：アイテム効果説明. </summary>
    public UILabel effectDescLb;
    /// <summary> 表示内容項目：Atk / Def値. </summary>
    public UILabel atkrateLb;
    /// <summary> 表示内容項目：素材タイトル. </summary>
    public UILabel materialExpLbTitle;
    /// <summary> 表示内容項目：素材Exp値. </summary>
    public UILabel materialExpLb;
    /// <summary> 表示内容項目：アイテム説明文. </summary>
    public UILabel descLb;
    /// <summary> 表示内容項目：転送結果タイトル. </summary>
    public UILabel titleLb;
    /// <summary> 表示内容項目：進化先メッセージ. </summary>
    public UILabel evoLb;
    /// <summary> 表示内容項目：パラメータ名(Atk / Def). </summary>
    public UILabel paramLb;
    /// <summary> 表示内容項目：スキルボタン. </summary>
    public GameObject[] skillBtns;
    /// <summary> 表示内容項目：装備スキルボタン. </summary>
    public GameObject matchSkillBtn;
    /// <summary> 表示内容項目：装備ボタン一覧. </summary>
    public UIGrid skillGrid;
    /// <summary> 表示内容項目：背景. </summary>
    public UISprite skillWindowBg;

    /// <summary> 表示内容項目：ピクチャー親. </summary>
    public GameObject picParent;

    /// <summary> アイテムアトラス名. </summary>
    public string itemAtlasPrefName = "Textures/Items/ItemAtlas";

    /// <summary> 装備アトラス名. </summary>
    public string equipAtlasPrefName = "Textures/Equipment/EquipmentAtlas";

    /// <summary> TopSecretFile用Prefab名. </summary>
    [SerializeField]
    private string _ssTopSecretFilePrefName = "SpriteStudioFiles/Prefab/TopSecretFile";

    /// <summary> アイテムプレハブパス. </summary>
    private const string _itemPrefName = "Prefabs/Common/InventoryContent_Item";

    /// <summary> ロックボタンとなる当たり判定のボーダーコライダー. </summary>
    [SerializeField]
    private BoxCollider lockButtonCollider;
    /// <summary> ロックボタンとなる当たり判定の切り抜かれた画像. </summary>
    [SerializeField]
    private UISprite lockButtonSprite;

    /// <summary> お気に入りボタンとなる当たり判定のボーダーコライダー. </summary>
    [SerializeField]
    private BoxCollider favoriteButtonCollider;
    /// <summary> お気に入りボタンとなる当たり判定の切り抜かれた画像. </summary>
    [SerializeField]
    private UISprite favoriteButtonSprite;

    /// <summary> TopSecretFileを表示するルートオブジェクト. </summary>
    [SerializeField]
    private GameObject _ssTopSecretFileRootObject;

    /// <summary> TopSecretFileを表示する時の表示内容項目：アイテム詳細説明の高さ. </summary>
    [SerializeField]
    private int _bgHeightWhenShowTopSecretFile = 260;
    /// <summary> TopSecretFileを表示する時の表示内容項目：アイテム詳細説明の位置Y. </summary>
    [SerializeField]
    private float _descriptionPosYWhenShowTopSecretFile = -90.0f;

    /// <summary> ロックSEの数. </summary>
    private const int MAX_ITEM_LOCK_SE_COUNT = 3;
    /// <summary> お気に入りロック・解除SEの数. </summary>
    private const int MAX_ITEM_FAVORITE_LOCK_SE_COUNT = 3;

    /// <summary> アイテムプレハブ. </summary>
    private GameObject _itemPref;

    /// <summary> 表示開始時のお気に入り状態. </summary>
    private bool _prevFavoriteStatus = false;
    /// <summary> ユーザーアイテム. </summary>
    private SaveData.UserItem _userItem;
    /// <summary> ロック表示を更新するアイテムボタン. </summary>
    private InventoryItemViewBtns _targetButton;

    /// <summary> アイテムID参照用. </summary>
    private string _itemIDref = string.Empty;

    /// <summary> 転送素材用ガイド名. </summary>
    private string _evolutionMaterialGuideName;
    /// <summary> 転送素材用ガイド表示リクエスト. </summary>
    private bool _isShowEvolutionMaterialGuideRequest = false;
    /// <summary> 転送素材用ガイド表示キー値. </summary>
    private string _evolutionMaterialGuideKey;

    /// <summary> ガイド表示時にボタンをブロックするかどうか. </summary>
    private bool _isBlockPressButtonWhenShowGuide = false;

    /// <summary> TopSecretFileのオブジェクト. </summary>
    private Script_SpriteStudio_PartsRoot _ssTopSecretFile;

    /// <summary> 閉じるボタンが押された時のコールバック. </summary>
    private System.Action _onPressCloseButtonCallback;

    /// <summary> 初期化時処理. </summary>
    private void Awake()
    {
        // The evolution-result section starts hidden, and only UpdateEvoItemView turns it back on.
        // The icon prefab loaded after this is cloned by updateItemView and AddEvoMaterila, so
        // Awake must run before either of them.
        if (evoItemView != null)
        {
            evoItemView.SetActive(false);
        }

        // プレハブ読み込む.
        _itemPref = FileUtility.LoadResource(_itemPrefName) as GameObject;
    }

    /// <summary>
    /// 毎回処理.
    /// </summary>
    private void Update()
    {
        // Escape closes the window only when DialogController has neither its common window nor
        // its common skill window open. This way a key press meant for such a dialog does not also
        // close this detail window.
        if ( Input.GetKeyDown(KeyCode.Escape) && DialogController.GetInstance().IsCommonWindowOpen() == false && DialogController.GetInstance().IsCommonSkillWindowOpen() == false)
        {
            this.OnClose();
        }
    }

    /// <summary>
    /// Holds the guide name that updateItemView stores. It is set only on the equipment path,
    /// including top-secret material files.
    /// </summary>
    public string evolutionMaterialGuideName
    {
        get
        {
            return _evolutionMaterialGuideName;
        }
    }
    /// <summary>
    /// While this is true, OnClose ignores presses. OnCompleteMoveFromAnimation sets it back to
    /// false.
    /// </summary>
    public bool isBlockPressButtonWhenShowGuide
    {
        get
        {
            return _isBlockPressButtonWhenShowGuide;
        }
    }

    /// <summary>
    /// OnClose invokes this after removing an item or equipment detail window. It is not called
    /// when an evo item detail window was open, because OnClose returns early in that case.
    /// </summary>
    public System.Action onPressCloseButtonCallback
    {
        get
        {
            return _onPressCloseButtonCallback;
        }
        set
        {
            _onPressCloseButtonCallback = value;
        }
    }

    /// <summary>
    /// ビューの更新.
    /// </summary>
    /// <param name="itemID">アイテムID.</param>
    /// <param name="id">個体ID.</param>
    /// <param name="elv">装備のみ. </param>
    /// <param name="hasEvoMess">進化先を表示するか. </param>
    /// <param name="prevItemID">退化元のアイテムＩＤ. </param>
    /// <param name="targetButton">ロック情報を更新するアイテムボタン. </param>
    /// <param name="isVisible">取得済みで見えるか. </param>
    /// <param name="evolutionMaterialGuideName">ガイド名. </param>
    public void updateItemView(string itemID, string id, InventoryItemViewBtns.eItemType type, int elv = 0, bool hasEvoMess = true, string prevItemID = "", InventoryItemViewBtns targetButton = null, bool isVisible = true, string evolutionMaterialGuideName = null)
    {
        // Stored before any branching, so GetItemID returns the last requested ID even for
        // top-secret files and hidden entries.
        _itemIDref = itemID;

        // ビューを追加.
        GameObject view = NGUITools.AddChild(this.picParent, _itemPref);
        // The cloned cell is only for display. Its ButtonActions and collider are disabled, so
        // tapping the picture inside the window does nothing.
        view.GetComponent<ButtonActions>().enabled = false;
        view.GetComponent<BoxCollider>().enabled = false;
        InventoryItemViewBtns viewBtns = view.GetComponent<InventoryItemViewBtns>();

        viewBtns.pic.MakePixelPerfect();
        // MakePixelPerfect resets the sprite to its native size first. The 1.66 scale is then
        // applied on top of that size.
        viewBtns.pic.transform.localScale = new Vector3(1.66f, 1.66f, 1.0f);

        // Only eItemType.Item reads ItemMasterManager. Every other type falls to the else branch,
        // which reads equipment master data.
        if ( type == InventoryItemViewBtns.eItemType.Item )
        {
            // The quest-item top-secret prefix skips the normal fill entirely. "QuestItem" is
            // passed so CreateTopSecretFile can strip it to build the animation key.
            if( ! string.IsNullOrEmpty( itemID ) && itemID.StartsWith( "QuestItemTopSecretFile" ) == true )
            {
                // クエストアイテムの極秘ファイル系は別処理を使う.
                this.CreateTopSecretFile( itemID, "QuestItem" );
            }
            else
            {
                // These defaults are kept for SpecialDrop IDs. A breakRate of "0" hides the
                // durability row below, and a breakRateRate of 0 keeps the icon from ever taking
                // the broken variant.
                int breakRateRate = 0;
                string breakRate = "0";

                // ドロップアイテムの場合は壊れにくさの表示は無し.
                // クエストクリア時の発見時と未発見時で分けているだけ.
                // IDが存在するかしないで判定する.
                if (!itemID.Contains("SpecialDrop"))
                {
                    // The turn value is computed from the individual id, not from itemID.
                    breakRateRate = ItemHistorySaveDataManager.CalculateUnbreakableItemReusableTurnFromActualItemID(id);
                    breakRate = breakRateRate.ToString();
                }

                ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(itemID);
                viewBtns.valueLb.text = string.Empty;
                // The broken icon is used when the turn value is at least 50 and the item is not
                // infinitely usable. For example, 50 with isInfiniteAvailable false gives icon +
                // "_Broken", while 49 gives the plain icon.
                viewBtns.pic.spriteName = ((breakRateRate >= 50) && (itemMasterData.isInfiniteAvailable == false)) ? itemMasterData.icon + "_Broken" : itemMasterData.icon;

                // Rarity 2 or lower gets a fixed sprite name. Rarity 3 or higher hands rareNum to
                // the cell and marks it active, and the block below then picks the sprite. On a
                // low-spec device it appends "_00", so rare 4 becomes "Icon_Rarity4_00".
                if (itemMasterData.rare <= 2)
                {
                    viewBtns.rarity.spriteName = string.Format("Icon_Rarity{0}", itemMasterData.rare);
                }
                else
                {
                    viewBtns.rareNum = itemMasterData.rare;
                    viewBtns.isActive = true;
                }

                string rarity = string.Format("Icon_Rarity{0}", itemMasterData.rare);
                if (itemMasterData.rare >= 3)
                {
                    rarity = string.Format("Icon_Rarity{0}", itemMasterData.rare) + ( ! Utility.IsLowSpecDevice() ?  string.Empty : "_00" );
                    viewBtns.rarity.spriteName = rarity;
                }

                // Parts of the inventory cell that do not apply in the detail window are switched
                // off here, and the value label is moved to a fixed offset.
                viewBtns.equip.SetActive(false);
                viewBtns.SetChildActive("?", false);
                viewBtns.overlay.SetActive(false);
                viewBtns.bg.SetActive(false);
                viewBtns.valueObj.transform.localPosition = new Vector3(-22.0f, -15.0f, -50.0f);
                viewBtns.expBar.SetActive(false);

                // Name, effect text and description all come from the localized getters on the
                // item master data.
                nameLb.text = itemMasterData.GetLocalizedName();
                effectDescLb.text = itemMasterData.GetLocalizedEffectDescription();
                // 本問題個別対応よくない書き方ですみません\(^o^)/
                descLb.text = Utility.GetTextWithMonsterType(itemMasterData.GetLocalizedDescription());

                // The durability row appears only when the value is non-zero and the entry is
                // visible. At 50 or more on a finite item, a localized string replaces the number.
                // For example, 12 shows "12", and 60 shows the localized text.
                if ( breakRate != "0" && isVisible != false)
                {
                    breakrateLbTitle.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_exampleInventryCard_003");
                    
                    if (breakRateRate < 50 || itemMasterData.isInfiniteAvailable)
                    {
                        breakrateLb.text = breakRate;
                    }
                    else
                    {
                        breakrateLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_exampleInventryCard_004");
                    }

                    turnLbObj.SetActive(true);
                }
                else
                {
                    breakrateLb.text = string.Empty;
                    turnLbObj.SetActive(false);
                }

                // The use-count row is always hidden on the item path.
                useCountLbTitle.gameObject.SetActive(false);
                useCountLbValue.gameObject.SetActive(false);
            }
        }
        else
        {
            // The top-secret prefix for materials is handled the same way as the quest-item one,
            // with "Weapon_Material" as the prefix to strip.
            if( ! string.IsNullOrEmpty( itemID ) && itemID.StartsWith( "Weapon_MaterialTopSecretFile" ) == true )
            {
                // 素材用の極秘ファイル系は別処理を使う.
                this.CreateTopSecretFile( itemID, "Weapon_Material" );
            }
            else
            {
                // 強化されている場合.
                SaveData.UserItem enhanceData = null;
                // A non-zero elv argument is used as-is without any lookup. When elv is 0 and an
                // id is given, the saved item's EnhanceLevel is used instead.
                if (elv == 0 && id != string.Empty )
                {
                    enhanceData = InventryItemManager.GetInstance().GetUserItemsTable(itemID, id);
                }
                // For example, elv 0 with a saved EnhanceLevel of 3 gives eLv 3, elv 5 gives 5,
                // and elv 0 with no saved item gives 0.
                int eLv = (enhanceData == null ? elv : enhanceData.EnhanceLevel);
                EnhanceMatrixMasterData enhanceMasterData = null;

                // 装備情報読み込み.
                EquipmentsMasterData equipMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);

                // The title is optional; when it is missing, only an error is logged and filling
                // continues.
                if (materialExpLbTitle != null)
                {
                    materialExpLbTitle.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_exampleInventryItemWinParamExp_001");
                }
                else
                {
                    Debug.LogError("ItemWindowView updateItemView materialExpLbTitle = null");
                }

                // The material EXP shown is the base EXP times the level when enhanced, and the
                // base EXP otherwise. With base 100, eLv 3 shows "+300" and eLv 0 shows "+100".
                // Enhanced stats are looked up by itemID and the level as a string.
                if (eLv != 0)
                {
                    enhanceMasterData = EnhanceMatrixMasterManager.GetInstance().GetMasterData(itemID, eLv.ToString());
                    materialExpLb.text = "+" + (equipMasterData.enhanceBaseExp * eLv).ToString();
                }
                else
                {
                    materialExpLb.text = "+" + equipMasterData.enhanceBaseExp.ToString();
                }

                viewBtns.valueLb.text = string.Empty;
                // The equipment atlas is switched in before the icon name is assigned, the same
                // order used in AddEvoMaterila and for the evolution cell.
                viewBtns.UpdateEquipAtlas();
                viewBtns.pic.spriteName = equipMasterData.icon;

                // The rarity sprite follows the same rule as on the item path, using the
                // equipment's rare value.
                if (equipMasterData.rare <= 2)
                {
                    viewBtns.rarity.spriteName = string.Format("Icon_Rarity{0}", equipMasterData.rare);
                }
                else
                {
                    viewBtns.rareNum = equipMasterData.rare;
                    viewBtns.isActive = true;
                }

                string rarity = string.Format("Icon_Rarity{0}", equipMasterData.rare);
                if (equipMasterData.rare >= 3)
                {
                    rarity = string.Format("Icon_Rarity{0}", equipMasterData.rare) + ( ! Utility.IsLowSpecDevice() ?  string.Empty : "_00" );
                    viewBtns.rarity.spriteName = rarity;
                }

                viewBtns.equip.SetActive(false);
                viewBtns.SetChildActive("?", false);
                viewBtns.overlay.SetActive(false);
                viewBtns.bg.SetActive(false);
                viewBtns.valueObj.transform.localPosition = new Vector3(-22.0f, -15.0f, -50.0f);
                viewBtns.expBar.SetActive(false);

                // IDs containing "Weapon_Den" get an extra legend icon named itemID + "_Icon". It
                // is shown only for visible entries.
                if (itemID.Contains("Weapon_Den"))
                {
                    if (isVisible)
                    {
                        viewBtns.legendIcon.SetActive(true);
                        viewBtns.legendIcon.GetComponent<UISprite>().spriteName = itemID + "_Icon";
                    }
                }

                string breakRate = string.Empty;

                // Enhance text reads "level/max" below the maximum, for example "3/10", and "MAX"
                // at or above it. With eLv 0 or a hidden entry, the enhance row is hidden and the
                // material row moves up to y 6.
                if (eLv != 0 && isVisible != false)
                {
                    if (eLv < equipMasterData.enhanceMaxLevel)
                    {
                        breakRate = string.Format("{0}/{1}", eLv.ToString(), equipMasterData.enhanceMaxLevel.ToString());
                    }
                    else
                    {
                        breakRate = "MAX";
                    }
                }
                else
                {
                    enhanceLbObj.SetActive(false);
                    materialLbObj.transform.localPosition = new Vector3(0.0f, 6.0f, 0.0f);
                }

                nameLb.text = equipMasterData.GetLocalizedName();
                breakrateLb.text = breakRate;

                // An empty enhance string also clears the row title, so no orphan heading is left.
                if (breakRate == string.Empty)
                {
                    breakrateLb.text = string.Empty;
                    breakrateLbTitle.text = string.Empty;
                }

                // Weapon shows attack and any other type shows defense. Values come from the
                // enhance matrix when a level was found, and from the base equipment data
                // otherwise.
                if (type == InventoryItemViewBtns.eItemType.Weapon)
                {
                    atkrateLb.text = ((enhanceMasterData == null) ? equipMasterData.atk.ToString() : enhanceMasterData.atk.ToString());
                    paramLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_exampleInventryItemWinParamAtk_001");
                }
                else
                {
                    atkrateLb.text = ((enhanceMasterData == null) ? equipMasterData.def.ToString() : enhanceMasterData.def.ToString());
                    paramLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_exampleInventryItemWinParamDef_001");
                }

                descLb.text = Utility.GetTextWithMonsterType( equipMasterData.GetLocalizedDescription() );

                // slideV counts the height to remove from the background, in steps of 20. It gains
                // 20 for the hidden match-skill button and 20 per hidden skill button, and loses
                // 20 if the evolution row reuses the last button. For example, with 4 buttons, 2
                // skills and an evolution row, slideV = 20 + 40 − 20 = 40.
                int slideV = 0;

                matchSkillBtn.SetActive(false);

                slideV += 20;

                for (int i = 0; i < skillBtns.Length; i++)
                {
                    // A button is shown only when its index is below skillNum, its skill ID is
                    // non-empty and the entry is visible. Every other button is hidden and adds to
                    // slideV.
                    if (i < equipMasterData.skillNum && !string.IsNullOrEmpty(equipMasterData.skillIDs[i]) && isVisible != false)
                    {
                        SkillBtns sBtn = skillBtns[i].GetComponent<SkillBtns>();

                        skillBtns[i].SetActive(true);

                        // The skill button's popup panel prefab depends on whether a dungeon
                        // detail or lock-dungeon view is open in RoomViewController.
                        if (!RoomViewController.GetInstance().IsDungeonDetail() && !RoomViewController.GetInstance().IsLockDungeonViewOpen())
                        {
                            sBtn.pannel = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;
                        }
                        else
                        {
                            sBtn.pannel = RoomViewController.GetInstance().roomAlertPannelPref;
                        }

                        string unLockLv = equipMasterData.skillUnlockLevels[i].ToString();

                        // The skill name is revealed once eLv reaches the unlock level, and only
                        // then is skillID set on the button. For example, unlock 5 at eLv 3 shows
                        // "Lv.5 ????". Unlock 0 is always revealed and shows no Lv prefix.
                        if (eLv >= equipMasterData.skillUnlockLevels[i])
                        {
                            string skillName = SkillMasterManager.GetInstance().GetMasterData(equipMasterData.skillIDs[i]).name;

                            if (unLockLv != "0")
                            {
                                sBtn.skillName.text = "Lv." + unLockLv + " " + skillName + " iNote";
                            }
                            else
                            {
                                sBtn.skillName.text = skillName + " iNote";
                            }

                            sBtn.skillID = equipMasterData.skillIDs[i];
                        }
                        else
                        {
                            sBtn.skillName.text = "Lv." + unLockLv + " ????";
                        }
                    }
                    else
                    {
                        skillBtns[i].SetActive(false);
                        slideV += 20;
                    }
                }

                bool bEnd = false;

                // The evolution target defaults to evolutionItemID. It is replaced by the
                // ConvWeaponLegendId result when that ID exists in master data, the entry is
                // visible and the ID contains "Weapon_". bLegend then selects the alternate label.
                string hasEvoMaterial = equipMasterData.evolutionItemID;

                //転生表示変更考慮
                string legendEvoMaterial = EquipmentsMasterManager.GetInstance().ConvWeaponLegendId(itemID);
                bool bLegend = false;
                if (EquipmentsMasterManager.GetInstance().GetMasterData(legendEvoMaterial) != null)
                {
                    //未取得でも武器図鑑からは飛ぶ、ただし見えないだけ。
                    if (isVisible && itemID.Contains("Weapon_"))
                    {
                        hasEvoMaterial = legendEvoMaterial;
                        bLegend = true;
                    }
                }


                // The evolution row needs hasEvoMess, a non-empty target and a visible entry. It
                // reuses the last skill button slot, which is why slideV drops by 20.
                if (hasEvoMess && string.IsNullOrEmpty(hasEvoMaterial)==false && isVisible != false)
                {
                    skillBtns[skillBtns.Length - 1].SetActive(true); //退化助言

                    slideV -= 20;

                    // The target cell goes under evoItemContainer at scale 1. It carries the
                    // target ID, the current type and the ItemDetailEvoItem button type.
                    GameObject evoView = NGUITools.AddChild(evoItemContainer, _itemPref);
                    evoView.GetComponent<ButtonActions>().SetScale(1.0f, 1.0f);
                    InventoryItemViewBtns evoViewBtns = evoView.GetComponent<InventoryItemViewBtns>();
                    evoViewBtns.pic.MakePixelPerfect();
                    evoViewBtns.pic.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    EquipmentsMasterData evoMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(hasEvoMaterial);

                    evoViewBtns.valueLb.text = string.Empty;
                    evoViewBtns.UpdateEquipAtlas();
                    evoViewBtns.pic.spriteName = evoMasterData.icon;
                    evoViewBtns.itemID = hasEvoMaterial;
                    evoViewBtns.itemType = type;
                    evoViewBtns.equip.SetActive(false);
                    evoViewBtns.SetChildActive("?", false);
                    evoViewBtns.overlay.SetActive(false);
                    evoViewBtns.bg.SetActive(false);
                    evoViewBtns.expBar.SetActive(false);
                    evoViewBtns.btntype = InventoryItemViewBtns.eBtnType.ItemDetailEvoItem;

                    if (evoMasterData.rare <= 2)
                    {
                        evoViewBtns.rarity.spriteName = string.Format("Icon_Rarity{0}", evoMasterData.rare);
                    }
                    else
                    {
                        evoViewBtns.rareNum = evoMasterData.rare;
                        evoViewBtns.isActive = true;
                    }


                    string rarity2 = string.Format("Icon_Rarity{0}", evoMasterData.rare);
                    if (evoMasterData.rare >= 3)
                    {
                        rarity2 = string.Format("Icon_Rarity{0}", evoMasterData.rare) + ( ! Utility.IsLowSpecDevice() ?  string.Empty : "_00" );
                        evoViewBtns.rarity.spriteName = rarity2;
                    }

                    if (bLegend)
                    {
                        evoLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_EquipmentDetail_005");
                    }
                    else
                    {
                        evoLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_EquipmentDetail_002");
                    }

                }
                else
                {

                    // With a prevItemID, the previous item's evolution materials are listed in
                    // evoItemContainers, spaced by the grid's cellWidth. prevMaterial is a copy,
                    // so the swap below leaves the master array untouched.
                    if (prevItemID != string.Empty)
                    {

                        float dx = evoItemContainers.GetComponent<UIGrid>().cellWidth;

                        EquipmentsMasterData prevMater = EquipmentsMasterManager.GetInstance().GetMasterData(prevItemID);
                        string[] prevMaterial = new string[prevMater.evolutionItemIDs.Length];
                        System.Array.Copy(prevMater.evolutionItemIDs, prevMaterial, prevMater.evolutionItemIDs.Length);

                        string evolutionItemID = prevMater.evolutionItemID;

                        //転生表示変更考慮
                        string prevLegendEvoMaterial = EquipmentsMasterManager.GetInstance().ConvWeaponLegendId(prevItemID);
                        bool bPrevLegend = false;
                        if (EquipmentsMasterManager.GetInstance().GetMasterData(prevLegendEvoMaterial) != null)
                        {
                            if (prevItemID.Contains("Weapon_"))
                            {
                                bPrevLegend = true;
                            }
                        }

                        int offsetEvoMaterial = 0;

                        // If a legend version of a "Weapon_" previous item exists and it has an
                        // evolutionItemID, that ID is placed first at x 0 and the materials start
                        // one cell over. Otherwise, when the first material is the previous item
                        // itself, there is no evolutionItemID and a second material exists, the
                        // two are swapped so the other material comes first.
                        if (bPrevLegend && string.IsNullOrEmpty(evolutionItemID) == false)
                        {
                            AddEvoMaterila(evolutionItemID, 0.0f);
                            offsetEvoMaterial++;
                        }
                        else
                        {
                            //私には1か2のみしか、存在しない、素材も２つ以上いることはないようだ。
                            string moto = prevMaterial[0];
                            if (prevItemID == moto && string.IsNullOrEmpty(evolutionItemID) && !string.IsNullOrEmpty(prevMaterial[1]))
                            {
                                prevMaterial[0] = prevMaterial[1];
                                prevMaterial[1] = moto;
                            }
                        }

                        // Empty entries are skipped without using up a slot. For example, ["A",
                        // "", "B"] with cellWidth 60 places A at 0 and B at 60, after any legend
                        // entry.
                        for (int i = 0; i < prevMaterial.Length; i++)
                        {
                            if (string.IsNullOrEmpty(prevMaterial[i]) != false)
                            {
                                continue;
                            }

                            float x = dx * offsetEvoMaterial;
                            AddEvoMaterila(prevMaterial[i], x);
                            offsetEvoMaterial++;

                        }
                    }

                    // bEnd is set whenever the evolution row is not shown, even with no
                    // prevItemID. It makes the delayed block below raise lowerParts instead of
                    // growing the background.
                    bEnd = true;
                }

                // The grid is repositioned, the background shrinks by slideV and the window is
                // re-centred. For example, slideV 40 lowers the height by 40 and sets y to −20.
                skillGrid.Reposition();
                skillWindowBg.height = skillWindowBg.height - slideV;
                this.gameObject.transform.localPosition = new Vector3(0.0f, (float)(-(slideV / 2)), 0.0f);

                if (bEnd)
                {
                    // After 0.1 seconds, lowerParts is raised by 20. The delayed block checks for
                    // null before touching it.
                    QUABERENActionDelay.Action(0.1f).Play(() =>
                    {
                        if (lowerParts != null)
                        {
                            lowerParts.transform.localPosition = new Vector3(0.0f, lowerParts.transform.localPosition.y + 20.0f, 0.0f);
                        }
                    });
                }
                else
                {
                    // When the evolution row is shown, the background instead gains 10 in height.
                    skillWindowBg.height = skillWindowBg.height + 10;
                }
            }

            // Stored for every non-Item type, including top-secret material files, but never on
            // the Item path.
            _evolutionMaterialGuideName = evolutionMaterialGuideName;
        }

        // Runs after both branches and for top-secret files too; the value label is cleared again
        // afterwards.
        viewBtns.UpdateNormalItemView();
        viewBtns.valueLb.text = string.Empty;

        // ロック用情報初期化
        _userItem = null;
        // Reset on every call so a reused window never toggles or compares the previously shown
        // item.
        _prevFavoriteStatus = false;
        // A null target button is allowed; the sprite updates then skip mirroring to the inventory
        // cell.
        _targetButton = targetButton;

        // idが空のモノ(補充品とクリア時のドロップ品)や武器/防具の極秘ファイルはロックできなくする.
        bool flag = true;
        // Lock and favorite are offered only when an individual id is given. The saved item
        // fetched here is the object OnLock and OnFavorite toggle, and its favorite flag at open
        // time is compared in OnClose.
        if ( string.IsNullOrEmpty( id ) == false && flag != false )
        {
            _userItem = InventryItemManager.GetInstance().GetUserItemsTable( itemID, id );
            // The result is dereferenced directly, so a non-empty id is expected to match a saved
            // item.
            _prevFavoriteStatus = _userItem.isFavorite;

            // ロックボタン有効化
            lockButtonCollider.gameObject.SetActive(true);
            this.UpdateLockButtonSprite();

            // The favorite button is optional in the prefab and null-checked each time, while the
            // lock button is used unconditionally.
            if ( favoriteButtonCollider != null )
            {
                // お気に入りボタン有効化
                favoriteButtonCollider.gameObject.SetActive(true);
                this.UpdateFavoriteButtonSprite();
            }
        }
        else
        {
            // ロックボタンは無効化
            lockButtonCollider.gameObject.SetActive(false);

            if ( favoriteButtonCollider != null )
            {
                // お気に入りボタン無効化
                favoriteButtonCollider.gameObject.SetActive(false);
            }
        }

        // Unobtained entries get placeholder name and description text, cleared stats, a hidden
        // material row and a black-tinted icon. This runs last, so it overrides anything filled
        // above.
        if (isVisible == false)
        {
            nameLb.text = LocalizedStringManager.GetInstance().getLocalizedString("Msg_exampleDungeonDetail_012");
            descLb.text = LocalizedStringManager.GetInstance().getLocalizedString("Msg_exampleDungeonDetail_013");
            atkrateLb.text = string.Empty;
            paramLb.text = string.Empty;
            materialLbObj.SetActive(false);

            viewBtns.pic.color = Color.black;
        }
    }

    /// <summary>
    /// 極秘ファイル生成.
    /// </summary>
    private void CreateTopSecretFile(string itemID, string startItemID )
    {
        // 進化先表示を消す.
        if( skillGrid != null )
        {
            skillGrid.sorted = false;
            skillGrid.enabled = false;
        }

        _ssTopSecretFileRootObject.SetActive(true);
        // The SpriteStudio prefab is loaded with the key "ItemWindowView_" + path. OnDestroy
        // passes the same pair to SubtractionSpriteStudioReferenceCounter, so the two must stay
        // identical.
        GameObject srcObj = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(_ssTopSecretFilePrefName, "ItemWindowView_" + _ssTopSecretFilePrefName);
        GameObject tmpObj = NGUITools.AddChild(_ssTopSecretFileRootObject, srcObj);
        _ssTopSecretFile = tmpObj.GetComponent<Script_SpriteStudio_PartsRoot>();

        // Replace removes every occurrence of the prefix. For example, "QuestItemTopSecretFile01"
        // minus "QuestItem" gives "TopSecretFile01", which selects the localized animation.
        string shortID = itemID.Replace(startItemID, string.Empty);

        string lang = LangInfo.Lang;
        // The animation index is chosen from the short ID and the current language, then played.
        int iLang = _ssTopSecretFile.AnimationGetLocalizedIndexNo(shortID, lang);
        _ssTopSecretFile.AnimationPlay(iLang, -1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);

        // 背景と表示位置の調整.
        int bgHeight = skillWindowBg.height;
        // The background is set to a fixed height, and the window shifts by half the difference to
        // stay centred. For example, 400 down to 260 moves y to −70, and the description parts are
        // set to their configured y.
        skillWindowBg.height = _bgHeightWhenShowTopSecretFile;
        Vector3 pos = lowerParts.transform.localPosition;
        pos.y = _descriptionPosYWhenShowTopSecretFile;
        lowerParts.transform.localPosition = pos;
        Vector3 pos2 = this.transform.localPosition;
        pos2.y = (_bgHeightWhenShowTopSecretFile - bgHeight) / 2.0f;
        this.transform.localPosition = pos2;

        // 不要な表示を隠す.
        this.picParent.SetActive( false );
        // Name, matching skill, material, effect, durability and use-count rows are hidden.
        // Several are hidden through their parent objects, and most are null-checked.
        this.nameLb.gameObject.SetActive( false );
        if( this.matchSkillBtn != null )
        {
            this.matchSkillBtn.SetActive( false );
        }
        if( this.materialLbObj != null )
        {
            this.materialLbObj.transform.parent.gameObject.SetActive( false );
        }
        if( this.effectDescLb != null )
        {
            this.effectDescLb.transform.parent.gameObject.SetActive( false );
        }
        if( this.turnLbObj != null )
        {
            this.turnLbObj.SetActive( false );
        }
        if( this.useCountLbTitle != null )
        {
            this.useCountLbTitle.transform.parent.gameObject.SetActive( false );
        }
        if( this.skillBtns != null && this.skillBtns.Length > 0 )
        {
            for( int i = 0; i < this.skillBtns.Length; ++i )
            {
                this.skillBtns[i].SetActive( false );
            }
        }

        // 解説文表示.
        string desc = string.Empty;
        // The description comes from equipment master data for "Weapon_Material" IDs and from item
        // master data otherwise, matching the two prefixes that lead here.
        if (itemID.StartsWith("Weapon_Material") == true)
        {
            EquipmentsMasterData equipMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemID);
            desc = equipMasterData.GetLocalizedDescription();
        }
        else
        {
            ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(itemID);
            desc = itemMasterData.GetLocalizedDescription();
        }
        // 本問題個別対応よくない書き方ですみません\(^o^)/
        this.descLb.text = Utility.GetTextWithMonsterType( desc );
    }

    /// <summary>
    /// 転送素材追加.
    /// </summary>
    /// <param name="material">マテリアル.</param>
    /// <param name="dx">Dx.</param>
    private void AddEvoMaterila(string material, float dx)
    {
                    // Each material icon goes under evoItemContainers at x = dx, scaled 1.33, with
                    // a 36×36 collider, its rarity sprite disabled and the ItemDetailMaterialItem
                    // button type.
                    GameObject evoView =  NGUITools.AddChild(evoItemContainers, _itemPref);
                    evoView.GetComponent<ButtonActions>().SetScale(1.33f, 1.33f);
                    InventoryItemViewBtns evoViewBtns = evoView.GetComponent<InventoryItemViewBtns>();
                    evoViewBtns.pic.MakePixelPerfect();

        evoView.transform.localPosition = new Vector3(dx, 0.0f, 0.0f);
                    evoView.transform.localScale = new Vector3(1.33f, 1.33f, 1.0f);

        EquipmentsMasterData evoMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(material);

                    evoViewBtns.valueLb.text = string.Empty;
                    evoViewBtns.UpdateEquipAtlas();
                    evoViewBtns.pic.spriteName = evoMasterData.icon;
        evoViewBtns.itemID = material;
                    evoViewBtns.equip.SetActive(false);
                    evoViewBtns.SetChildActive("?", false);
                    evoViewBtns.overlay.SetActive(false);
                    evoViewBtns.bg.SetActive(false);
                    evoViewBtns.expBar.SetActive(false);
                    evoViewBtns.rarity.enabled = false;
        evoViewBtns.btntype = InventoryItemViewBtns.eBtnType.ItemDetailMaterialItem;

                    BoxCollider bcolider = evoView.GetComponent<BoxCollider>();
                    bcolider.size = new Vector3(36.0f, 36.0f, 0.0f);

        EquipmentsMasterData equipMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(material);
        // A material whose own master data has material "none" shows the value label with the
        // fixed text "iEMax00", rescaled and moved under the icon, and sets isShowEnhanceMax.
        if (equipMasterData != null && equipMasterData.material == "none")
        {
            evoViewBtns.valueObj.transform.localScale = new Vector3(0.769f, 0.769f, 1.0f);
            evoViewBtns.valueObj.transform.localPosition = new Vector3(0.0f, -16.0f, -50.0f);
            evoViewBtns.valueLb.gameObject.SetActive(true);

            evoViewBtns.valueLb.text = "iEMax00";

            evoViewBtns.isShowEnhanceMax = true;
        }
    }

    /// <summary>
    /// ID参照用.
    /// </summary>
    public string GetItemID()
    {
        // Returns the ID from the most recent updateItemView call, or an empty string before the
        // first call.
        return _itemIDref;
    }

    /// <summary>
    /// ビューの更新.
    /// </summary>
    /// <param name="itemID">アイテムID.</param>
    /// <param name="id">個体ID.</param>
    /// <param name="elv">装備のみ. </param>
    /// <param name="prevItemID">退化元のアイテムＩＤ. </param>
    /// <param name="evolutionMaterialGuideName">ガイド名. </param>
    public void UpdateEvoItemView(string itemID, string id, string prevItemID, InventoryItemViewBtns.eItemType type, int elv = 0, string evolutionMaterialGuideName = null)
    {
        // hasEvoMess false sends equipment down the material-list branch, and no target button is
        // passed, so lock changes are not mirrored to any inventory cell.
        updateItemView(itemID, id, type, elv, false, prevItemID, null, true, evolutionMaterialGuideName);
        evoItemView.SetActive(true);

        // The title and position changes are delayed by one frame's deltaTime. materialParts moves
        // down 14. If its y, in the parent's local space, exceeds Screen.height in absolute value,
        // the window is pushed up by the excess; for example, 1000 against 960 raises it by 40.
        QUABERENActionDelay.Action(Time.deltaTime).Play(()=>
        {
            titleLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_EquipmentDetail_004");
            materialParts.transform.localPosition = new Vector3(0.0f, materialParts.transform.localPosition.y - 14.0f, 0.0f);

            //Yでカバーできない場合は影響するウィンドウのＹを上に押し上げる（ロイヤルでなんとなく確認しただけで、スクリーンと位置関係にずれがある可能性あり。)
            if (this.transform.parent != null)
            {
                float outY = Mathf.Abs(this.transform.parent.InverseTransformPoint(this.materialParts.transform.position).y);
                if (outY > Screen.height)
                {
                    Vector3 pos = this.transform.localPosition;
                    pos.y += (outY - Screen.height);
                    this.transform.localPosition = pos;
                }
            }
        });
    }

    /// <summary>
    /// ロックフラグ切り替え
    /// </summary>
    private void UpdateLockStatus()
    {
        // ユーザーアイテムが取得できておらず更新できないのでスキップ.
        if ( _userItem == null )
        {
            return;
        }

        // The flag is flipped on the saved item object in place, and the sprite and inventory icon
        // are refreshed from it.
        _userItem.isLock = !_userItem.isLock;
        this.UpdateLockButtonSprite();
    }

    /// <summary>
    /// ロックボタンの絵柄更新
    /// </summary>
    private void UpdateLockButtonSprite()
    {
        // ユーザーアイテムが取得できておらず「鍵のかかっている絵柄」は表示できないのでスキップ
        if(_userItem == null)
        {
            return;
        }

        // ロック状態なら閉じた鍵の絵柄、そうでないなら解放状態の絵柄を表示.
        lockButtonSprite.spriteName = ( ! _userItem.isLock ? "Icon_Lock01" : "Icon_Lock00" );

        // ロック状態ならアイテムボタンの下のロックを表示.
        if ( _targetButton != null )
        {
            // Keeps the lock icon on the originating inventory button in step with the window.
            _targetButton.SetActiveLockIcon( _userItem.isLock );
        }
    }

    /// <summary>
    /// ロックボタン
    /// </summary>
    public void OnLock()
    {
        // ロック状態更新
        this.UpdateLockStatus();

        // SE再生.
        if ( _userItem != null )
        {
            // The unlock sound uses the plain name. A lock adds a random suffix: Random.Range(0,
            // 3) yields 0–2, plus 1 gives 1–3, and "D2" formats it as "01"–"03", for example
            // "event_item_lock02".
            string seName = ! _userItem.isLock ? "event_item_unlock" : "event_item_lock";

            if( _userItem.isLock )  // 縁起を担ぐ日本人.
            {
                int index = UnityEngine.Random.Range( 0, MAX_ITEM_LOCK_SE_COUNT ) + 1;
                seName = string.Format( "{0}{1}", seName, index.ToString("D2") );
            }

            DRAudioManager.GetInstance().PlaySE(seName);
        }
    }

    /// <summary>
    /// お気に入りフラグ切り替え
    /// </summary>
    private void UpdateFavoriteStatus()
    {
        // Without a saved item, there is nothing to toggle.
        if ( _userItem == null )
        {
            return;
        }

        // Toggled in place; OnClose compares the result with _prevFavoriteStatus to decide what to
        // report.
        _userItem.isFavorite = !_userItem.isFavorite;
        this.UpdateFavoriteButtonSprite();
    }

    /// <summary>
    /// お気に入りボタンの絵柄更新
    /// </summary>
    private void UpdateFavoriteButtonSprite()
    {
        if(_userItem == null)
        {
            return;
        }

        // The sprite name is picked from the new flag, and then the inventory button is updated
        // too.
        favoriteButtonSprite.spriteName = ( ! _userItem.isFavorite ? "FavoriteIcon01" : "FavoriteIcon00" );

        // お気に入り状態ならアイテムボタンの下のお気に入りを表示.
        if ( _targetButton != null )
        {
            _targetButton.SetActiveFavoriteIcon( _userItem.isFavorite );
        }
    }
    /// <summary>
    /// お気に入りボタン
    /// </summary>
    public void OnFavorite()
    {
        this.UpdateFavoriteStatus();

        if ( _userItem != null )
        {
            // Uses the same suffix rule as OnLock. Only favoriting gets "01"–"03"; unfavoriting
            // uses the plain name.
            string seName = ! _userItem.isFavorite ? "event_item_unfavorite" : "event_item_favorite";

            if( _userItem.isFavorite )  // 縁起を担ぐ日本人.
            {
                int index = UnityEngine.Random.Range( 0, MAX_ITEM_FAVORITE_LOCK_SE_COUNT ) + 1;
                seName = string.Format( "{0}{1}", seName, index.ToString("D2") );
            }

            DRAudioManager.GetInstance().PlaySE(seName);
        }
    }

    /// <summary>
    /// 移動完了時に呼ばれる
    /// </summary>
    private void OnCompleteMoveFromAnimation()
    {
        // ロックを解放
        _isBlockPressButtonWhenShowGuide = false;

        // Clears the guide block. If a guide request is pending, the guide is anchored at
        // evoItemContainer when the guide name ends in "ItemWindow", and at evoItemContainers
        // otherwise. Its callback sets the guide key to 1 in player params, adding it or
        // overwriting it.
        if (_isShowEvolutionMaterialGuideRequest == true)
        {
            Vector3 basePosition = Vector3.zero;
            if(_evolutionMaterialGuideName.EndsWith("ItemWindow"))
            {
                basePosition = evoItemContainer.transform.position;
            }
            else
            {
                basePosition = evoItemContainers.transform.position;
            }
            RoomViewController.GetInstance().AddGuideForEvolutionMaterial(_evolutionMaterialGuideName, basePosition, ()=>
            {
                if ( SaveDataManager.GetInstance().PlayerParams.guide.ContainsKey(this._evolutionMaterialGuideKey) == false )
                {
                    SaveDataManager.GetInstance().PlayerParams.guide.Add(this._evolutionMaterialGuideKey, 1);
                }
                else
                {
                    SaveDataManager.GetInstance().PlayerParams.guide[this._evolutionMaterialGuideKey] = 1;
                }
            } );
            // The request is cleared right after the guide is added, so it fires only once per
            // request.
            _isShowEvolutionMaterialGuideRequest = false;
        }
    }

    /// <summary>
    /// 閉じる決定ボタンを押す.
    /// </summary>
    public void OnClose()
    {
        // Presses made while more than one finger is touching are ignored.
        if (Input.touchCount > 1)
        {
            Debug.LogWarning("ItemWindowView OnClose Input.touchCount:" + Input.touchCount);
            return;
        }

        // ガイド表示中は操作ブロック.
        if(_isBlockPressButtonWhenShowGuide == true)
        {
            // Presses are refused while the guide block is set, and the guide state is logged.
            Debug.LogWarning("ItemWindowView OnClose _isBlockPressButtonWhenShowGuide:true _evolutionMaterialGuideName:" + _evolutionMaterialGuideName + " _isShowEvolutionMaterialGuideRequest:" + _isShowEvolutionMaterialGuideRequest + " _evolutionMaterialGuideKey:" + _evolutionMaterialGuideKey );
            return;
        }

        DRAudioManager.GetInstance().PlaySE("system_button_negative");

        // An open evo item detail window is removed first, and the method returns without touching
        // the other windows or calling the close callback.
        if (RoomViewController.GetInstance().IsEvoItemDetailOpen())
        {
            RoomViewController.GetInstance().RemoveEvoItemDetailWindow();
            return;
        }
        else
        {
            //非ACTIVEになるので、ボタン操作禁止を解除しない。
            bool flag = (_userItem != null && _userItem.isFavorite != _prevFavoriteStatus);
            // The flag is true only when a saved item exists and its favorite state differs from
            // when the window was filled. It is passed to whichever item or equipment detail
            // removal applies.
            if (RoomViewController.GetInstance().IsItemDetailOpen())
            {
                RoomViewController.GetInstance().RemoveItemDetailWindow(flag);
            }
            else if (RoomViewController.GetInstance().IsEquipmentDetailOpen())
            {
                RoomViewController.GetInstance().RemoveEquipmentDetailWindow(flag);
            }
        }

        // 閉じるボタンコールバックがあれば呼ぶ.
        if (this.onPressCloseButtonCallback != null)
        {
            // Runs after the removal, so the callback sees the window already dismissed.
            this.onPressCloseButtonCallback();
        }
    }

    /// <summary>
    /// 破棄時
    /// </summary>
    private void OnDestroy()
    {
        // The reference counter is released only if CreateTopSecretFile created the animation,
        // matching its single load.
        _itemPref = null;

        if( _ssTopSecretFile != null )
        {
            _ssTopSecretFile = null;
            DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter( _ssTopSecretFilePrefName, "ItemWindowView_" + _ssTopSecretFilePrefName );
            Debug.Log( "ItemWindowView OnDestroy SubtractionSpriteStudioReferenceCounter:" + _ssTopSecretFilePrefName );
        }
    }
}
