/*
 * Builds and runs the quest-result reward screen. Initialize loads prefabs and creates one
 * treasure-box button per reward under the item grid, recording each one in _items; the list order
 * fixes both the four-column grid slot and the opening order. ShowTreasureOpenAnim opens a box
 * every 0.5 s and adds gold rewards to the found-gold label. immediateTreasureOpen jumps straight
 * to the opened state and cancels pending steps through _isImmedeate. ShowDropItemAnimation
 * shrinks away boxes marked as drops and then shows a dialog. The gold methods use the labels and
 * effects cached by Initialize, so Initialize must run first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// クエスト結果表示
/// </summary>
public class BigRewardView : MonoBehaviour
{
    #region Enumeration
    /// <summary>
    /// 報酬タイプ
    /// </summary>
    public enum RewardType
    {
        /// <summary>
        /// 宝箱無し
        /// </summary>
        NONE = 0,

        /// <summary>
        /// 銅箱
        /// </summary>
        BRONZE,

        /// <summary>
        /// 銀箱
        /// </summary>
        SILVER,

        /// <summary>
        /// 金箱
        /// </summary>
        GOLD,

        /// <summary>
        /// プラチナ箱
        /// </summary>
        PLATINA,
    }

	// プリンセスアニメーション
	public enum eAnim
	{
		None,
		Kiss,
		Escape,
		Escape2,
		Naked,
		End,
		NoPrincess,
	}
    #endregion


    #region Const.
    // Preafbのパス
    private const string _itemPrefName = "Prefabs/Common/InventoryContent_Item";
    private const string _rareEffectPrefName = "Prefabs/Common/InventoryContent_RareEffect";

    /// <summary>
    /// CreateRewardItem picks these frame effects by rarity: RareEffect_1 for rare 3, _2 for rare 4
    /// and _3 for rare 5.
    /// </summary>
    private const string _rareEffect1PrefName = "Prefabs/Common/RareEffect_1";
    private const string _rareEffect2PrefName = "Prefabs/Common/RareEffect_2";
    private const string _rareEffect3PrefName = "Prefabs/Common/RareEffect_3";

    private const string _treasureEffectPrefName = "Prefabs/Common/InventoryContent_TreasureChest";

    /// <summary>
    /// Smoke shown over boxes removed as drops. It is loaded only when Initialize receives isMiddle
    /// true.
    /// </summary>
    private const string _dropPtEffPrefName = "Particles/SmokeParticle00_NoLoop";
    private const string _rewardGoldEffectPrefName = "Particles/RewardGoldEffect";

    /// <summary>
    /// Seconds before a spawned gold particle effect is destroyed. The same value is the extra wait
    /// before the completion callback in ShowTreasureOpenAnim and before the drop dialog in
    /// ShowDropItemAnimation.
    /// </summary>
    private const float REMOVE_REWARD_GOLD_EFFECT_TIME = 0.7f;
    /// <summary>
    /// Render queue written into new copies of each gold particle material, so the effect draws at
    /// this queue and the shared material keeps its own setting.
    /// </summary>
    private const int REWARD_GOLD_EFFECT_RENDER_QUEUE = 5000;

    // とりあえずForeachで回すため、直接指定はせず配列という形でまとめておく。
    private string[] _boxList = new string[]{
        "TreasureP0",
        "TreasureG0",
        "TreasureS0",
        "TreasureC0"
    };
    #endregion

    #region 公開プロパティ
    /// <summary>
    /// Used only by OnTapArea, which forwards the tap to it.
    /// </summary>
    public DialogUIController dialogUI;

	/// <summary> ベースゴールドラベル </summary>
	public GameObject goldFind;

	/// <summary> ベースゴールドリスト </summary>
	public GameObject goldStatus;

    /// <summary> ベースゴールドラベル </summary>
    public GameObject goldView;

    /// <summary> アイテムリスト </summary>
    public GameObject itemGridView;

    /// <summary>
    /// Cached from goldFind and goldStatus in Initialize. Every later gold update reads or writes
    /// these labels.
    /// </summary>
    private UILabel _goldFind;
    private UILabel _goldStatus;

    /// <summary> ゴールドステータス </summary>
    public GameObject iconStatusGold;

    /// <summary> 報酬ウインドウ </summary>
    public GameObject rewardWindow;

    /// <summary> 報酬タイトル </summary>
    public GameObject rewardTitle;

    /// <summary>
    /// Hidden in Start; nothing in this class shows it again.
    /// </summary>
    public GameObject scoreView;

    // 「ゴールド獲得」のゴールド部分表示
    private DigitEffect _digitEffectFind = null;
	/// <summary>
	/// Tweens the held-gold label. Only DoGoldAnimation and SkipGoldAnimation use it.
	/// </summary>
	private DigitEffect _digitEffectStatus = null;

    // 報酬箱ごとのPrefab情報
    private GameObject _itemPref = null;

    private GameObject _rareEffect1Pref = null;
    private GameObject _rareEffect2Pref = null;
    private GameObject _rareEffect3Pref = null;

	// 宝箱エフェクトPref
    private GameObject _treasureEffectPref = null;

    private GameObject _dropEffectPref = null;

    // ゴールド取得エフェクト
    private GameObject _rewardGoldEffectPref = null;
    #endregion

    #region 非公開プロパティ
    public float demoPosX = -31;
    public float demoPosY = 69;
    public float demoScale = 10;
    public float demoScaleDelay = 4;
    /// <summary>
    /// One entry per box. The list index is both the grid slot and the opening order, and
    /// AddGoldTrophyItem inserts at index 0.
    /// </summary>
    private List<BigRewardItemInfo> _items = new List<BigRewardItemInfo>();
    /// <summary>
    /// Set by immediateTreasureOpen and never cleared in this class. Every delayed callback of
    /// ShowTreasureOpenAnim checks it and returns, so skipping also stops that method's completion
    /// callback from firing.
    /// </summary>
    private bool _isImmedeate = false;

    // リザルトで獲得した後の所持ゴールド
    private int _startGameGp;
	#endregion
	

	#region 非公開メソッド
    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void Start()
    {
        // Defaultは非表示
        scoreView.SetActive(false);
    }


	/// <summary>
	/// 初期化
	public void Initialize(List<RewardContentsInfo> rewardContentsInfoList, bool isMiddle = false, int startGameGp = 0)
	{
		// Starting value of the found label. immediateTreasureOpen rebuilds the final value from
		// it.
		_startGameGp = startGameGp;

        // Held gold minus this run's gameGp, so the status label starts at the amount before the
        // run. For example, getGp 1200 and gameGp 200 show 1000, and DoGoldAnimation later counts
        // it up to 1200.
        int gold = PlayerParamsManager.GetInstance().getGp () - PlayerParamsManager.GetInstance ().gameGp;

        _goldFind = goldFind.GetComponent<UILabel>();
        _goldStatus = goldStatus.GetComponent<UILabel>();

        _goldFind.text = _startGameGp.ToString();
        _digitEffectFind = goldFind.GetComponent<DigitEffect>();

        _goldStatus.text = gold.ToString();
        _digitEffectStatus = goldStatus.GetComponent<DigitEffect>();

        Profiler.StartProfile("BigRewardView_Initialize_LoadResource");
        // Prefabの取得 
        GameObject itemGo = FileUtility.LoadResource(_itemPrefName) as GameObject;
        _itemPref = itemGo;

        // レアエフェクトの取得
        _rareEffect1Pref = FileUtility.LoadResource(_rareEffect1PrefName) as GameObject;
        _rareEffect2Pref = FileUtility.LoadResource(_rareEffect2PrefName) as GameObject;
        _rareEffect3Pref = FileUtility.LoadResource(_rareEffect3PrefName) as GameObject;

        // 宝箱エフェクトPrefabの取得
        _treasureEffectPref = FileUtility.LoadResource(_treasureEffectPrefName) as GameObject;

        Profiler.EndProfile("BigRewardView_Initialize_LoadResource");
        if (isMiddle == true)
        {
            // The smoke prefab is loaded only here. CreateRewardItem instantiates it for every
            // reward flagged isDropItem.
            _dropEffectPref = FileUtility.LoadResource(_dropPtEffPrefName) as GameObject;
        }

        // ゴールド取得エフェクトの取得
        _rewardGoldEffectPref = FileUtility.LoadResource(_rewardGoldEffectPrefName) as GameObject;

		// リストに入っている数分のRewardsを生成
        if(rewardContentsInfoList != null && rewardContentsInfoList.Count > 0)
        {
            // A null or empty list creates no boxes and leaves _items unchanged.
            foreach(RewardContentsInfo info in rewardContentsInfoList)
            {	
                // 宝箱の種類振り分け
                string treasure = string.Empty;
                string treasureOpen = string.Empty;

				// ドロップしたアイテムは除外しない
                // レアリティ設定
                int type = (int)info.rare + 1;
				if(type >= 4){
					treasure = _boxList[0] + "1";
					treasureOpen = _boxList[0] + "3";
				}
				else if(type == 3){
					treasure = _boxList[1] + "1";
					treasureOpen = _boxList[1] + "3";
				}
				else if(type == 2){
					treasure = _boxList[2] + "1";
					treasureOpen = _boxList[2] + "3";
				}
				else if(type <= 1){
					treasure = _boxList[3] + "1";
					treasureOpen = _boxList[3] + "3";
				}
				// 1個アイテムの箱を生成
                CreateRewardItem(itemGo, info.itemID, info.actualItemID, treasure, treasureOpen, info.isDropItem);
                
            }
        }
    }
    /// <summary>
    /// Gold取得アニメーション実施
	public void DoGoldAnimation(System.Action complete)
	{
		// The found label runs from this run's gameGp to 0 while the status label runs from dbGp −
		// gold to dbGp, both over 1.5 s. complete is passed as the second callback of the
		// found-label tween.
		int gold = PlayerParamsManager.GetInstance().gameGp;
		int dbGp = PlayerParamsManager.GetInstance().getGp();

		_digitEffectFind.UpdateDigit(_goldFind, gold, 0 , 1.5f, ()=>{ DRAudioManager.GetInstance().PlaySE("result_count_gp"); }, 
		() =>{
			                             if (complete != null)
			                             {
				                             complete();
			                             }
		                             });
		_digitEffectStatus.UpdateDigit(_goldStatus, dbGp - gold, dbGp, 1.5f, null, null);
	}

    /// <summary>
    /// Gold取得アニメーション中かどうか
    /// </summary>
    public bool IsPlayGoldAnimation()
    {
        // Returns false until Initialize has cached the effect.
        if(_digitEffectFind == null) return false;

        return _digitEffectFind.IsPlaying();
    }

    /// <summary>
    /// Gold取得アニメーションスキップ
    public void SkipGoldAnimation()
	{
        // The null checks let this be called before Initialize with no effect.
        if(_digitEffectFind != null)
		_digitEffectFind.SkipTween();

        if(_digitEffectStatus != null)
        _digitEffectStatus.SkipTween();
	}

	/// <summary>
	/// Instantiates one reward box under itemGridView and fills its InventoryItemViewBtns from item
	/// or equipment master data. It then adds the rarity frame and chest sprites and stores a
	/// BigRewardItemInfo in _items, appended or placed first when hasAdditionalItem is true.
	/// treasure and treasureOpen are the closed and open chest sprite names; when both are empty
	/// they are derived from the master rarity.
	/// </summary>
	private void CreateRewardItem(GameObject pref, string itemID, string id, string treasure, string treasureOpen,bool isDropItem = false, bool hasAdditionalItem = false)
    {		
        // リストに入っている数分のRewardsを生成
        GameObject item = NGUITools.AddChild(itemGridView, pref);

        // MeshFilter and MeshRenderer are added only when no MeshRenderer exists, so a prefab that
        // already has one is not given a second.
        item.AddComponent<Script_SpriteStudio_DrawManagerView>();
        if (item.GetComponent<MeshRenderer>() == null)
        {
            item.AddComponent<MeshFilter>();
            item.AddComponent<MeshRenderer>();
        }

        GameObject rareEffect = null;

        // 宝箱を生成
        GameObject treasureEffect = NGUITools.AddChild(item, _treasureEffectPref);
        // The box starts at scale 3. InitTreasureBoxPos and both open methods reset it to the same
        // value.
        item.transform.localScale = new Vector3(3, 3, 1);

        InventoryItemViewBtns iBtns = item.GetComponent<InventoryItemViewBtns>();

        iBtns.id = id;
        iBtns.itemID = itemID;

        // ID名で"Weapon"が入っていたら剣、"Potion"が入っていたらポーションみたいな振り分け
        string[] iArr = itemID.Split('_');
        var icon = string.Empty;
        var rare = 0;
        var isEquip = true;
        if (iArr[0] != "Weapon" && iArr[0] != "Shield" && iArr[0] != "Armor" && iArr[0] != "Helmet")
        {
            icon = ItemMasterManager.GetInstance().GetMasterData(itemID).icon;
            // Item icons starting with "Gold_0" are replaced by the shared "RewardGold" sprite.
            if (icon.StartsWith("Gold_0"))
            {
                icon = "RewardGold";
            }
            rare = ItemMasterManager.GetInstance().GetMasterData(itemID).rare;
            isEquip = false;
            iBtns.itemType = InventoryItemViewBtns.eItemType.Item;
        }
        else
        {
            icon = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).icon;
            rare = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).rare;
            // Only weapons get the Weapon type; shields, armor and helmets get None.
            if (iArr[0] == "Weapon")
            {
                iBtns.itemType = InventoryItemViewBtns.eItemType.Weapon;
            } else {
                iBtns.itemType = InventoryItemViewBtns.eItemType.None;
            }
        }

        string rarity = string.Format ("Icon_Rarity{0}", rare);
        // From rarity 3 up, low-spec devices use the "_00" variant. For example, rare 4 gives
        // "Icon_Rarity4_00" there and "Icon_Rarity4" elsewhere.
        if (rare >= 3)
        {
        	rarity = string.Format ("Icon_Rarity{0}", rare) + (!Utility.IsLowSpecDevice () ? string.Empty : "_00");
        }
        iBtns.rarity.spriteName = rarity;


        iBtns.equip.SetActive(false);
        iBtns.overlay.SetActive(false);
        iBtns.bg.SetActive(false);
        iBtns.expBar.SetActive(false);

        // Buttons stay disabled until ShowTreasureOpenAnim or immediateTreasureOpen sets them to
        // None after the box opens.
        iBtns.btntype = InventoryItemViewBtns.eBtnType.Disabled;;

        bool isRare = false;

        // レアアイテムの枠を設定
        if (rare >= 3)
        {
            // Rarity 3, 4 and 5 pick effect 1, 2 and 3. A rarity above 5 still marks the box rare
            // but adds no effect object, so rareEffect stays null.
            if (rare == 3)
            {
                rareEffect = NGUITools.AddChild(item, _rareEffect1Pref);
            }
            else if (rare == 4)
            {
                rareEffect = NGUITools.AddChild(item, _rareEffect2Pref);
            }
            else if (rare == 5)
            {
                rareEffect = NGUITools.AddChild(item, _rareEffect3Pref);
            }

            isRare = true;

            iBtns.rareNum = rare;
            iBtns.isActive = true;
        }

        // パイベースを0にする
        iBtns.picParent.transform.localScale = new Vector3(0, 0, 1);
        // The item picture was collapsed to scale 0 just above, so it stays hidden inside the box;
        // immediateTreasureOpen sets it back to 1.
        treasureEffect.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
        // Only direct children are searched; the one named "Pic" is switched on.
        foreach (Transform n in item.transform) 
        {
            GameObject go = n.gameObject;
            if (go.name == "Pic")
            {
                // ItemのPicを表示
                go.SetActive(true);
            }
        }

        // This fallback uses the master rarity directly, without the +1 that Initialize applies.
        // For example, rare 3 picks the "TreasureG0" box here.
        if (treasure == string.Empty && treasureOpen == string.Empty)
        {
            if (rare >= 4)
            {
                treasure = _boxList[0] + "1";
                treasureOpen = _boxList[0] + "3";
            }
            else if (rare == 3)
            {
                treasure = _boxList[1] + "1";
                treasureOpen = _boxList[1] + "3";
            }
            else if (rare == 2)
            {
                treasure = _boxList[2] + "1";
                treasureOpen = _boxList[2] + "3";
            }
            else if (rare <= 1)
            {
                treasure = _boxList[3] + "1";
                treasureOpen = _boxList[3] + "3";
            }

        }

        // 箱の設定
        foreach (Transform n in treasureEffect.transform) 
        {
            GameObject go = n.gameObject;
            // Every direct child of the chest effect needs a UISprite. Each one is made
            // pixel-perfect before the chest sprite names are set.
            go.GetComponent<UISprite>().MakePixelPerfect();

            // "TreasureChest" gets the closed sprite and a 1.33 scale; "TreasureChestOpen" gets
            // the open sprite.
            if (go.name == "TreasureChest")
            {
                go.GetComponent<UISprite>().spriteName = treasure;
                go.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
            }
            if (go.name == "TreasureChestOpen")
            {
                go.GetComponent<UISprite>().spriteName = treasureOpen;
            }
        }

        // リストに詰める内容を設定
        BigRewardItemInfo info = new BigRewardItemInfo();
        info.isRare = isRare;
        info.isEquip = isEquip;
        info.icon = icon;
        info.item = item;
        info.treasureEffect = treasureEffect;
        info.rareEffect = rareEffect;
        info.iBtns = iBtns;
        // The closed-box name is stored so ShowTreasureOpenAnim can choose the shine sound from
        // it.
        info.treasureboxName = treasure;
        // Drop items get a hidden smoke child from _dropEffectPref, which ShowDropItemAnimation
        // shows later. Other items keep dropEffect null.
        if (isDropItem)
        {
            info.dropEffect = NGUITools.AddChild(item, _dropEffectPref);
            info.dropEffect.SetActive (false);
            info.isDropItem = isDropItem;
        }

        // Prepending puts an added box in grid slot 0, so it is laid out and opened first.
        if (!hasAdditionalItem)
        {
            _items.Add(info);
        }
        else
        {
            _items.Insert(0, info);
        }
    }

    /// <summary>
    /// 金トロフィー分の宝箱を追加
    /// </summary>
    public void AddGoldTrophyItem(string itemID, string actualItemID, bool isDropItem = false)
    {
        // Trophy boxes are always gold ("TreasureG01" and "TreasureG03") and go to the front of
        // _items.
        CreateRewardItem(_itemPref, itemID, actualItemID, _boxList[1] + "1", _boxList[1] + "3", isDropItem, true);
    }

	/// <summary>
	/// 宝箱の位置を初期化
	/// </summary>
	public void InitTreasureBoxPos()
	{
		// Lays boxes out four per row from the grid origin. For example, index 5 is column 1, row
		// 1, so it sits at (cellWidth, -cellHeight).
		float itemWidth = itemGridView.GetComponent<UIGrid>().cellWidth;
		float itemHeight = itemGridView.GetComponent<UIGrid>().cellHeight;
		for (int index = 0; index < _items.Count; index++)
		{
			float dx = itemWidth * Mathf.Floor(index % 4);
			float dy = -itemHeight * Mathf.Floor(index / 4);

			_items [index].item.transform.localPosition = new Vector3 (dx, dy, 0);
			_items [index].item.transform.localScale = new Vector3(3, 3, 1);
		}
	}

    /// <summary>
    ///  宝箱をオープン
    public bool ShowTreasureOpenAnim(System.Action complete = null)
    {
        // index and index2 are shared counters, not the loop variable. Each box's step is
        // scheduled 0.5 s after the previous one, so the callbacks fire in list order; each one
        // handles the next entry and then advances its counter.
        int index = 0;
		int index2 = 0;

        float itemWidth = itemGridView.GetComponent<UIGrid>().cellWidth;
        float itemHeight = itemGridView.GetComponent<UIGrid>().cellHeight;
        for (int i = 0; i < _items.Count; i++)
        {
			float dx = itemWidth * Mathf.Floor(i % 4);
			float dy = -itemHeight * Mathf.Floor(i / 4);

			_items [i].item.transform.localPosition = new Vector3 (dx, dy, 0);
			_items [i].item.transform.localScale = new Vector3(3, 3, 1);

			// Box i opens at i × 0.5 s. Its sound, button enable and gold count follow 0.5 s
			// later.
			float time = i * 0.5f;
			QUABERENActionDelay.Action(time).Play(() => {
				// Returns once immediateTreasureOpen has run, leaving the opened state it set
				// untouched.
				if(_isImmedeate){
					return;
				}

				// iTweenのParamを起動
				iTweenEvent[] events = _items[index].treasureEffect.GetComponentsInChildren<iTweenEvent>();
				if(events != null){
					foreach(var ev in events){
						// Only iTweenEvents named "ShowReward" in the chest effect are started.
						if(ev.tweenName == "ShowReward"){
							ev.enabled = true;
							ev.Play ();
						}
					}
				}

				if(_items[index].isRare && _items[index].rareEffect != null)
				{
					_items[index].rareEffect.SetActive(true);
				}

				_items[index].iBtns.UpdateItemViewByBigReward(_items[index].icon, _items[index].isEquip, 0);

				QUABERENActionDelay.Action(0.5f).Play(() => {
					if(_isImmedeate){
						return;
					}

					DRAudioManager.GetInstance ().PlaySE ("result_treasurebox_open");
					_items[index2].iBtns.btntype = InventoryItemViewBtns.eBtnType.None;

					// ゴールド獲得演出用SE演出
					string treasureName = _items[index2].treasureboxName;
					// The shine sound depends on the stored closed-box name; names not listed here
					// play none.
					if(treasureName == "TreasureS01" || treasureName == "1000boxb1"){
						 DRAudioManager.GetInstance ().PlaySE ("dungeon_shine_silver");
					}
					if(treasureName == "TreasureG01" || treasureName == "1000boxc1"){
						 DRAudioManager.GetInstance ().PlaySE ("dungeon_shine_gold");
					}
					if(treasureName == "TreasureP01" || treasureName == "1000boxd1"){
						 DRAudioManager.GetInstance ().PlaySE ("dungeon_shine_platinum");
					}

					// ゴールド獲得演出
					string itemId = _items[index2].iBtns.itemID;
					if(_digitEffectFind != null){
						if(!string.IsNullOrEmpty(itemId)){
							// Gold rewards add their master gold to the found label. Any running
							// count is finished first; then, after 0.25 s, the label tweens from
							// its current value to current + gold over 0.25 s. If the label text
							// is not an integer, the gold step is skipped.
							if(itemId.StartsWith("Gold_")){
								ItemMasterData master = ItemMasterManager.GetInstance().GetMasterData(itemId);
								if(master != null){
                                        int current;
                                        if (_digitEffectFind.IsPlaying()) _digitEffectFind.SkipTween();
                                        if(int.TryParse(_goldFind.text, out current))
                                        {
                                            float _DelayVisible = 0.25f;
						                    
                                            QUABERENActionDelay.Action(_DelayVisible).Play(()=> {
                                                _digitEffectFind.UpdateDigit(_goldFind, current, current + master.gold, 0.25f, null, null);

						                        GameObject effect = NGUITools.AddChild(goldFind, _rewardGoldEffectPref);
                                                var ParticleSystemList = effect.GetComponentsInChildren<ParticleSystem>();
                                                if (ParticleSystemList != null)
                                                {
                                                    foreach (ParticleSystem ps in ParticleSystemList)
                                                    {
                                                        // Each particle renderer gets a new copy of its
                                                        // material with the raised render queue.
                                                        Material material = new Material(ps.GetComponent<Renderer>().material);
                                                        material.renderQueue = REWARD_GOLD_EFFECT_RENDER_QUEUE;
                                                        ps.GetComponent<Renderer>().material = material;
                                                    }
						                        }

                                                DRAudioManager.GetInstance ().PlaySE ("result_goldget");

                                                // The effect object is removed 0.7 s after it
                                                // spawns.
                                                Destroy( effect, REMOVE_REWARD_GOLD_EFFECT_TIME );
                                            });
                                        }
								}
							}
						}
					}
						// 追加演出に使うのでここで格納
					index2++;
				});
				index++;
			});
		}

        // エフェクト演出後、次ページへ進む
        if (_items.Count != 0)
        {
            // Completion waits for every opening step (Count × 0.5 s) and then 0.7 s more. With 3
            // boxes, the last box opens at 1.0 s, its sound plays at 1.5 s, and complete runs at
            // 2.2 s. It does not run if complete is null or if _isImmedeate is set by either
            // check.
            QUABERENActionDelay.Action(_items.Count * 0.5f).Play(()=>{
				if(_isImmedeate){
					return;
				}

                if (complete != null)
                {
                    QUABERENActionDelay.Action(REMOVE_REWARD_GOLD_EFFECT_TIME).Play(()=>{
				        if(_isImmedeate){
					        return;
				        }

                        if (complete != null)
                        {
                            complete();
                        }
                    });
                }
            });
        }

        // A false result means there were no boxes, and complete is never called.
        if (_items.Count == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// ドロップアイテム分の宝箱を消す
    /// </summary>
    public void ShowDropItemAnimation(System.Action complete = null, bool isThiefSet = false, bool isDropKakera = false, bool hasDropBonus = false,
    bool isAllTreasureLost = false,bool isDeadPlayer = false)
    {
        // Whether any box is a drop decides between showing the dialog and calling complete at
        // once.
        bool isExistDrop = false;
        for (int index = 0; index < _items.Count; index++ )
        {
            if (_items[index].isDropItem)
            {
                isExistDrop = true;

                if (_items[index].rareEffect != null)
                {
                    // The rare frame, chest and item picture all shrink to 0 over 0.6 s. The
                    // picture tween's oncomplete passes the button object to OnCompleteDropBtn,
                    // which destroys it.
                    iTween.ScaleTo(_items[index].rareEffect,
                    iTween.Hash ("x", 0f , "y", 0f, "time", 0.6f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
                }
                if (_items[index].treasureEffect != null)
                {
                    iTween.ScaleTo(_items[index].treasureEffect,
                    iTween.Hash ("x", 0f , "y", 0f, "time", 0.6f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
                }
                if (_items[index].iBtns != null)
                {
                    iTween.ScaleTo(_items[index].iBtns.picParent,
                    iTween.Hash ("x", 0f , "y", 0f, "time", 0.6f, "islocal", true, 
                    "oncompletetarget", gameObject, "oncomplete", "OnCompleteDropBtn", 
                    "oncompleteparams", _items[index].iBtns.gameObject, "easetype", iTween.EaseType.easeOutCubic));

                    _items[index].iBtns.btntype = InventoryItemViewBtns.eBtnType.Disabled;
                    // Each direct child of the smoke is given render queue 4010 through an added
                    // RenderFrontThanNGUI.
                    _items[index].dropEffect.SetActive(true);

                    foreach (Transform n in _items[index].dropEffect.transform) 
                    {
                        GameObject go = n.gameObject;
                        RenderFrontThanNGUI renderFrontThanNGUI = go.AddComponent<RenderFrontThanNGUI>();
                        renderFrontThanNGUI.SetRenderQueue(4010);
                    }
                }

                // The disappear sound plays once for each dropped box.
                DRAudioManager.GetInstance().PlaySE("result_disappear_treasurebox");
            }
        }

        if (isExistDrop)
        {
            // 所持ゴールドを復元する
            int gold = PlayerParamsManager.GetInstance().gameGp;
            
            int current;
            if (int.TryParse (_goldFind.text, out current)) {
                if (current != gold) {
                    if (_digitEffectFind.IsPlaying ())
                        _digitEffectFind.SkipTween ();
                    _digitEffectFind.UpdateDigit (_goldFind, current, gold, 0.25f, null, null);
                }
            }

            // ドロップアイテムリストをからにする
            PlayerParamsManager.GetInstance().dropItems.Clear();

            // After 0.7 s a modal dialog shows one message, chosen in this order: a thief set with
            // a drop bonus (006), else all treasure lost (008), else the player dead (009), else
            // the default (005). isDropKakera adds 007 as a second line.
            QUABERENActionDelay.Action(REMOVE_REWARD_GOLD_EFFECT_TIME).Play(()=>{
                string message = LocalizedStringManager.GetInstance().getLocalizedString("UI_BigReward_005");
                if(isThiefSet && hasDropBonus != false)
                {
                    message = LocalizedStringManager.GetInstance().getLocalizedString("UI_BigReward_006");
                }else if(isAllTreasureLost)
                {
                    message = LocalizedStringManager.GetInstance().getLocalizedString("UI_BigReward_008");
                }
                else if(isDeadPlayer)
                {
                    message = LocalizedStringManager.GetInstance().getLocalizedString("UI_BigReward_009");
                }
                GameObject go = RoomViewController.GetInstance().roomAlertPannelPref;
                // The modal added here is removed in the close callback, before complete runs.
                DialogController.GetInstance().dialogUI.AddModal (false, false, false);
                string[] messageArray = null;
                if(!isDropKakera)
                {
                    messageArray = new string[1];
                }
                else
                {
                    messageArray = new string[2];
                    messageArray[1] = LocalizedStringManager.GetInstance().getLocalizedString("UI_BigReward_007");
                }
                messageArray[0] = message;
                DialogController.GetInstance().ShowCommonWindow(
                    go, 
                    messageArray, 
                    "center", 
                    0, 
                    false, 
                    0,
                    () => { 
                            DialogController.GetInstance().dialogUI.RemoveModal ();
                            DialogController.GetInstance().HideCommonWindow();

                            if(complete != null)
                            {
                                complete();
                            }
                        },
                    false, 
                    false, 
                    true, 
                    true, 
                    false
                );
            
            });
        }
        else
        {
            // With no drop, the caller continues immediately and no dialog is shown.
            if(complete != null)
            {
                complete();
            }
        }
    }

    /// <summary>
    /// ドロップアイテムのボタンを削除
    /// </summary>
    private void OnCompleteDropBtn(GameObject target)
    {
        // Called by iTween through the oncomplete message. Setting target to null only clears the
        // local parameter.
        Destroy(target);
        target = null;
    }


    /// <summary>
    /// 即時宝箱オープン
    public void immediateTreasureOpen()
	{
        // Gold from every Gold_ item is summed, and the found label is then set directly from
        // _startGameGp. Gold already counted by a partly run ShowTreasureOpenAnim is therefore not
        // added twice; for example, a start of 300 with gold items worth 50 and 100 shows 450.
        int goldAddValue = 0;
		// Setting the flag first makes every pending ShowTreasureOpenAnim callback return without
		// acting.
		_isImmedeate = true;

		float itemWidth = itemGridView.GetComponent<UIGrid>().cellWidth;
		float itemHeight = itemGridView.GetComponent<UIGrid>().cellHeight;
		for (int index = 0; index < _items.Count; index++)
		{
			float dx = itemWidth * Mathf.Floor(index % 4);
			float dy = -itemHeight * Mathf.Floor(index / 4);

			// Entries whose item object was destroyed, such as drop boxes removed by
			// OnCompleteDropBtn, are skipped entirely.
			if (_items [index].item != null)
			{
				_items [index].item.transform.localPosition = new Vector3 (dx, dy, 0);
				_items [index].item.transform.localScale = new Vector3 (3, 3, 1);

				// iTweenのParamを起動
				iTweenEvent[] events = _items[index].treasureEffect.GetComponentsInChildren<iTweenEvent>();
				if (events != null) {
					foreach (var ev in events) {
						if (ev.tweenName == "ShowReward") {
							// ShowReward tweens are stopped and disabled so they cannot play over
							// the opened state.
							ev.enabled = false;
							ev.Stop ();
						}
					}
				}

				_items [index].iBtns.ImmedeateShowItemByBigReward (_items [index].icon, _items [index].isEquip);

				// The chest is hidden. The picture parent is set to scale 1 at (0, -2) and the
				// picture to 1.33.
				_items [index].treasureEffect.SetActive (false);
				_items [index].iBtns.picParent.transform.localScale = new Vector3 (1, 1, 1);
				_items [index].iBtns.picParent.transform.localPosition = new Vector3 (0, -2, 0);
				_items [index].iBtns.pic.gameObject.transform.localScale = new Vector3 (1.33f, 1.33f, 1f);

				_items [index].iBtns.btntype = InventoryItemViewBtns.eBtnType.None;

				if (_items [index].isRare && _items [index].rareEffect != null) {
					_items [index].rareEffect.SetActive (true);
				}
                    
                {
                    // ゴールド獲得演出
                    string itemId = _items[index].iBtns.itemID;
                    if(!string.IsNullOrEmpty(itemId))
                    {
                        if(itemId.StartsWith("Gold_"))
                        {
                            ItemMasterData master = ItemMasterManager.GetInstance().GetMasterData(itemId);
                            if(master != null)
                            {
                                goldAddValue += master.gold;
                            }
                        }
                    }
                }
            }
        }

        // ゴールド演出
        if(_digitEffectFind != null && goldAddValue > 0)
        {
            // If there is no gold reward, or Initialize has not run, the label is left unchanged.
            if (_digitEffectFind.IsPlaying ())
                _digitEffectFind.SkipTween ();

            _goldFind.text = (_startGameGp + goldAddValue).ToString ();
        }
	}

    /// <summary>
    /// ベースゴールドのステータスビューを表示
    /// </summary>
    public void ShowGoldStatusView()
    {
        // Only direct children named "Gold" or "Window_Parent" are toggled; HideGoldStatusView
        // mirrors this.
        foreach (Transform n in goldView.transform)
        {
        	GameObject go = n.gameObject;

            if (go.name == "Gold" || go.name == "Window_Parent")
            {
                go.SetActive(true);
            }
        }
    }

    /// <summary>
    /// ベースゴールドのステータスビューを隠す
    /// </summary>
    public void HideGoldStatusView()
    {
        foreach (Transform n in goldView.transform)
        {
        	GameObject go = n.gameObject;

            if (go.name == "Gold" || go.name == "Window_Parent")
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
	/// 報酬選択画面アニメーション
	/// </summary>
	public void PlayViewAnimation()
	{
		// ダイアログアニメーションON
		iTweenEvent ivReward = rewardWindow.GetComponent<iTweenEvent>();
		// rewardWindow, rewardTitle and goldView each need an iTweenEvent. The title's tween is
		// enabled but played only while the title is active.
		iTweenEvent ivRewardTitle = rewardTitle.GetComponent<iTweenEvent>();
		iTweenEvent ivGold = goldView.GetComponent<iTweenEvent>();

		ivReward.enabled = true;
		ivReward.Play();

		ivRewardTitle.enabled = true;
        if(rewardTitle.activeSelf)
		ivRewardTitle.Play();

		ivGold.enabled = true;
		ivGold.Play();
	}

    /// <summary>
	/// モーダル(レイヤー)消去
	/// </summary>
	public void OnTapArea(){
		dialogUI.DidPressTapArea();
	}

	/// <summary>
	/// 参照の解放
	/// </summary>
	void OnDestroy(){
        // References are dropped, and when the list held entries it is set to null, so methods
        // that loop over _items cannot run afterwards.
        if (_items != null && _items.Count > 0)
        {
            foreach (var info in _items)
            {
                info.item = null;
                info.rareEffect = null;
                info.treasureEffect = null;
                info.dropEffect = null;
                info.iBtns = null;
            }
            _items.Clear();
            _items = null;
        }

		_goldFind = null;
		_goldStatus = null;
		_digitEffectFind = null;
		_digitEffectStatus = null;
        _itemPref = null;
		_rareEffect1Pref = null;
		_rareEffect2Pref = null;
		_rareEffect3Pref = null;
        _treasureEffectPref = null;
        _dropEffectPref = null;
        _rewardGoldEffectPref = null;
	}
    #endregion
}

/// <summary>
/// Record for one box, built by CreateRewardItem and read by the open, drop and immediate-open
/// methods.
/// </summary>
public class BigRewardItemInfo
{
	#region 公開プロパティ
	public bool isRare;
	public bool isEquip;
    public bool isDropItem;
	public string icon;
	/// <summary>
	/// Closed-chest sprite name; empty until CreateRewardItem sets it.
	/// </summary>
	public string treasureboxName = string.Empty;

	// ビューゲームオブジェクト
	public GameObject item;

	public GameObject rareEffect;
    public GameObject treasureEffect;
    /// <summary>
    /// Set only for drop items; other entries keep null.
    /// </summary>
    public GameObject dropEffect;
	public InventoryItemViewBtns iBtns;

    #endregion
}
