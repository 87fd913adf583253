/*
 * Drives a two-phase screen for one adventurer: a detail menu that previews drop boxes and asks
 * the player to start or cancel, and a reward phase that opens boxes, counts gold and lists
 * unlocked dungeons. Init or Restart builds the detail grid. SetupDungeonEvent stores the reward
 * and fades out the menu. OnReward then rebuilds the reward grid and advances a forward-only step
 * machine through SetRewardStep, driven by timed delays and OnTapArea. The FINISH step restarts
 * the detail phase. Many steps run inside delayed callbacks, so the flags m_bIsSelectedForDetail
 * and m_bIsBoxOpenSkipped stop pending callbacks from acting after the player has moved on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HaraheriAdventurerDetailView : MonoBehaviour
{
	/// <summary>
	/// Box sprite base names indexed by box rarity 0 to 3. Appending "1", "2" or "3" picks a chest
	/// frame; for example "TreasureG0" + "1" gives "TreasureG01", the closed chest.
	/// </summary>
	public static string[] ARR_BOX_LABEL = {
		"TreasureC0",
		"TreasureS0",
		"TreasureG0",
		"TreasureP0"
	};
	
	/// <summary>
	/// One reward entry: the item ID used for icon and master lookups, a separate actual ID passed
	/// to the button, the box sprite base name and the box rarity returned by
	/// GetRewardTreasureBoxRarity.
	/// </summary>
	public class HADV_RewardItem
	{
		public string itemID;
		public string actualID;
		public string boxLabel;
		public int value;
		public int rarity;
		
		public HADV_RewardItem()
		{
			this.itemID = string.Empty;
			this.actualID = string.Empty;
			this.boxLabel = string.Empty;
			this.value = 0;
			this.rarity = 0;
		}
	}
	
	/// <summary>
	/// A dungeon unlocked by the reward, with the count shown in the result dialog.
	/// </summary>
	public class HADV_RewardDungeon
	{
		public int dungeonID;
		public int count;
		
		public HADV_RewardDungeon()
		{
			this.dungeonID = 0;
			this.count = 0;
		}
	}
	
	/// <summary>
	/// Full quest result. items and omakeItems are read up to dropNum and omakeDropNum entries, so
	/// those counts must not exceed the array lengths. dungeons may stay null, which skips the
	/// dungeon dialogs.
	/// </summary>
	public class HADV_Reward
	{
		public int				gold;
		public int				dropNum;
		public int				omakeGold;
		public int				omakeDropNum;
		public HADV_RewardItem[]	items;
		public HADV_RewardDungeon[]	dungeons;
		public HADV_RewardItem[]	omakeItems;
		
		public HADV_Reward()
		{
			this.gold = 0;
			this.dropNum = 0;
			this.omakeGold = 0;
			this.omakeDropNum = 0;
			this.items = null;
			this.dungeons = null;
			this.omakeItems = null;
		}
	}
	
	/// <summary>
	/// Columns per row in the detail grid; index 5 lands in column 1, row 1.
	/// </summary>
	protected const int DROP_ITEM_DIV = 4;	//!< ドロップするのアイテムの描画色分け数

	// アイテム表示用プレハブ
	private const string _itemPrefName = "Prefabs/Common/InventoryContent_Item";
	// 宝箱用プレハブ
	private const string _treasureEffectPrefName = "Prefabs/Common/InventoryContent_TreasureChest";
	// 未取得用プレハブ
	private const string _itemNonePrefName = "Prefabs/Common/InventoryContent_Question";
	// イベント(かぎ入手)
	private const string _eventKeyPrefName = "Prefabs/Room/KeyWindow";
	// イベント(おにぎり使用)
	private const string _onigiriUsePrefName = "Prefabs/Room/DungeonDetailOnigiriUse";
	// 旧報酬画面
	private const string _missionDetailPrefName = "Prefabs/Common/PopUp_MissionDetail";
	// レア効果表示用プレハブ
	private const string _rareEffectPrefName = "Prefabs/Common/InventoryContent_RareEffect";
	/// <summary>
	/// Rarity 3, 4 and 5 items get effects 1, 2 and 3 in CreateRewardItem.
	/// </summary>
	private const string _rareEffect1PrefName = "Prefabs/Common/RareEffect_1";
	private const string _rareEffect2PrefName = "Prefabs/Common/RareEffect_2";
	private const string _rareEffect3PrefName = "Prefabs/Common/RareEffect_3";
	
	// Menu ここから
	public GameObject effectContainer;	//!< 宝箱のエフェクトを作成する親オブジェクト
	/// <summary>
	/// Parent of the detail-phase boxes; its UIGrid supplies only the cell size, and positions are
	/// set by hand.
	/// </summary>
	public GameObject itemContainer;	//!< 入手アイテムを作成する親オブジェクト
	// Menu ここまで
	
	// Reward ここから
	public GameObject rootMenu;
	/// <summary>
	/// Shown by OnReward and hidden again by Restart.
	/// </summary>
	public GameObject rootReward;
	/// <summary>
	/// Active during the detail phase and turned off when the reward phase opens.
	/// </summary>
	public GameObject bgCollider;
	/// <summary>
	/// Shown by Update only while turbo mode is on and a touch has lasted past the threshold.
	/// </summary>
	public GameObject turboIcon;	
	/// <summary>
	/// Both buttons are toggled together by SetButtonsActiveForDetail, which tolerates either being
	/// unassigned.
	/// </summary>
	public GameObject healBtn;
	public GameObject cancelBtn;
	
	public UILabel titleLb;
	public UILabel LevelTitleLb;
	public UILabel onigiriTitleLb;
	public UILabel dropNumTitleLb;
	public UILabel LevelLb;
	public UILabel onigiliLb;
	public UILabel dropNumLb;
	public UILabel omakeDropNumLb;
	public UILabel startBtnLb;
	public UILabel cancelBtnLb;
	public UITexture bg0;

	/// <summary>
	/// Moved onto the adventurer by AdjustHaraheriColliderPosition and toggled with the balloon.
	/// </summary>
	public GameObject haraheriCollider;
	public GameObject haraheriBaloonPrefab;	
	public GameObject menuWindowParent;
	/// <summary>
	/// Frame and background heights switch between 72 and 58 depending on whether the bonus drop
	/// line is shown.
	/// </summary>
	public UISprite menuWindowFrame;
	public UISprite menuWindowBg;

	public GameObject goldFind;
	public GameObject goldStatus;
	public GameObject itemGridView;
	public GameObject tweetButton;
	public GameObject tweetBonusPopUpButton;
	/// <summary>
	/// Resized one short delay after the title text is set, so it measures the new text.
	/// </summary>
	public WindowTitleBgAdjuster titleLbBgAdj;
	
	/// <summary>
	/// Master-data key for this adventurer, set by Init and read by every master lookup later.
	/// </summary>
	protected string m_strId;
	protected int m_nLevel;
	/// <summary>
	/// Cost read from the drop info for the current level; the label may show "1" instead when a
	/// discount flag is set.
	/// </summary>
	protected int m_nCostOnigiri;
	/// <summary>
	/// Set once by the first restart and never cleared here. From then on OnReward plays the
	/// reward-root entrance tweens.
	/// </summary>
	protected bool m_bIsRestarted;
	/// <summary>
	/// Set when the player starts or cancels. Every pending chest-animation callback in
	/// CreateDropItem checks it and returns.
	/// </summary>
	protected bool m_bIsSelectedForDetail;
	/// <summary>
	/// Short input lock after a tap in the reward phase, and during the first 1.5 seconds after
	/// OnReward.
	/// </summary>
	protected bool m_bIsSelectedForReward;
	/// <summary>
	/// Set by SkipTreasureOpenAnim so that box-opening callbacks already scheduled by
	/// ShowTreasureOpenAnim do nothing.
	/// </summary>
	protected bool m_bIsBoxOpenSkipped;
	/// <summary>
	/// Current reward step. It only moves forward, because SetRewardStep ignores any step at or
	/// before it.
	/// </summary>
	protected eRewardStep m_eStepForReward;
	
	/// <summary>
	/// Invoked by OnStart unless an item or equipment detail window is open.
	/// </summary>
	public System.Action onPressStartButtonCallback
	{
		get { return _onPressStartButtonCallback; }
		set { _onPressStartButtonCallback = value; }
	}
	
	/// <summary>
	/// Invoked by OnCancel, which also locks the detail phase first.
	/// </summary>
	public System.Action onPressCancelButtonCallback
	{
		get { return _onPressCancelButtonCallback; }
		set { _onPressCancelButtonCallback = value; }
	}

	/// <summary>
	/// Invoked at the end of Restart, after the menu is rebuilt.
	/// </summary>
	public System.Action onRestartCallback
	{
		get { return _onRestartCallback; }
		set { _onRestartCallback = value; }
	}
	
	// クエスト報酬の情報です
	protected HaraheriAdventurerDetailView.HADV_Reward m_oReward;
	
	/// <summary>
	/// Gold total before the reward; the status label starts from it.
	/// </summary>
	protected int m_nGoldPrev;
	/// <summary>
	/// Gold total after the reward, the target of the status count-up.
	/// </summary>
	protected int m_nGoldCur;
	
	protected UILabel _goldFind;
	protected UILabel _goldStatus;
	
	protected DigitEffect _digitEffectFind;
	protected DigitEffect _digitEffectStatus;
	
	protected GameObject _itemPrefForDetail;
	protected GameObject _treasureEffectPrefForDetail;
	protected GameObject _nonePrefForDetail;
	
	protected GameObject _itemPrefForReward;
	protected GameObject _rareEffect1PrefForReward;
	protected GameObject _rareEffect2PrefForReward;
	protected GameObject _rareEffect3PrefForReward;
	protected GameObject _treasureEffectPrefForReward;
	
	/// <summary>
	/// Detail-phase box roots. Each button is a child of its box, so destroying a box also removes
	/// its button.
	/// </summary>
	protected List<GameObject>	m_listItemsForDetail;	//!< ドロップ表示用アイテムパーツリスト
	protected List<GameObject>	m_listBtnsForDetail;	//!< ドロップ確認ボタンパーツリスト
	/// <summary>
	/// Parallel to m_listBtnsForReward; both are filled in the same order by CreateRewardItem, so
	/// an index refers to the same cell in each.
	/// </summary>
	protected List<BigRewardItemInfo>	m_listItemsForReward;
	protected List<GameObject>	m_listBtnsForReward;
	/// <summary>
	/// Created in SetupDungeonEvent, so PopTreasureBoxEffect must not run before that call.
	/// </summary>
	protected List<GameObject>	m_listTreasureBoxEffect;
	private bool m_bTouched;
	private bool m_bTurboIconOn;
	private float m_fTouchedTimer;
	
	/// <summary>
	/// Declared in play order. SetRewardStep compares values numerically, so a new step must be
	/// inserted where it falls in that order.
	/// </summary>
	protected enum eRewardStep : int
	{
		NONE = 0,
		ENTER,
		BOX,
		GOLD_WAIT,
		GOLD,
		WAIT,
		FINISH,
	}

	/// <summary>
	/// Speech balloon created once and parented to the adventurer actor's parts root.
	/// </summary>
	private GameObject		m_haraheriBaloon = null;
	/// <summary>
	/// Last started toggle coroutine, kept so a newer call can stop it.
	/// </summary>
	private IEnumerator		m_haraheriBaloonCoroutine = null;

	private System.Action		_onPressStartButtonCallback;
	private System.Action		_onPressCancelButtonCallback;
	private System.Action		_onRestartCallback;
	// Reward ここまで

	public void Init(string id)
	{
		// Must be stored before InitForDetail, which looks up master data by this ID.
		this.m_strId = id;
		// Fades out the current music, then after 0.4 seconds fades in and starts the looping
		// screen music.
		DRAudioManager.GetInstance().FadeOutBGM(0.3f);
		QUABERENActionDelay.Action(0.4f).Play(delegate()
		{
			DRAudioManager.GetInstance().FadeInBGM(0.1f);
			DRAudioManager.GetInstance().PlayBGM("bgm_haraheri", 1f, true, 1f, false, 0f, false);
		});
		// First entry is not a restart, so the jump animation uses "Change1".
		this.InitForDetail(false);
	}

	public void InitForDetail(bool isRestart)
	{
		// Clears the lock left by a previous start or cancel, so the new chest animations can run.
		this.m_bIsSelectedForDetail = false;
		if (isRestart)
		{
			this.m_bIsRestarted = true;
		}
		this.m_nLevel = SaveDataManager.GetInstance().PlayerParams.getHaraheriAdventurerLevel(m_strId);
		HaraheriAdventurerMasterData currentMasterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(m_strId);
		
		// Level picks the drop table used for the cost and for the boxes listed below.
		HaraheriAdventurerDropInfo currentDropInfo = currentMasterData.GetDropInfoForLevel(m_nLevel);
		
		m_nCostOnigiri = currentDropInfo.costOnigiri;

		LevelTitleLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_HA_LEVEL_TITLE");
		onigiriTitleLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_HA_ONIGIRI_TITLE");
		dropNumTitleLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_HA_DROPNUM_TITLE");
		titleLb.text = LocalizedStringManager.GetInstance().getLocalizedString(currentMasterData.name);
		LevelLb.text = m_nLevel.ToString();
		onigiliLb.text = m_nCostOnigiri.ToString();

		// 初回クリアでおにぎり預かり所にいるなら無料表示
		if (SaveDataManager.GetInstance().PlayerParams.haraheriInitialDiscountFlags.ContainsKey(m_strId) &&
			SaveDataManager.GetInstance().PlayerParams.haraheriInitialDiscountFlags[m_strId])
		{
			// When a discount flag is set and true for this adventurer, the cost label reads "1"
			// instead of the master cost.
			onigiliLb.text = "1";
		}
		
		string  dropUnitStr = LocalizedStringManager.GetInstance().getLocalizedString("UI_HA_DROP_UNIT");
		// The minimum adds the level bonus to the base. For example, base 3 with bonus 1 and max 5
		// gives "4" + range text + "5" + unit; if the minimum equals the maximum, only the single
		// number is shown.
		int minDropNum = currentMasterData.dropNumMin + currentMasterData.CalcLevelBonus(m_nLevel);
		int maxDropNum = currentMasterData.CalcMaxDropNum(m_nLevel);
		string  dropNumStr = minDropNum.ToString() + dropUnitStr;
		if (minDropNum < maxDropNum)
		{
			string rangeStr = LocalizedStringManager.GetInstance().getLocalizedString("UI_HA_DROP_RANGE");
			dropNumStr = minDropNum.ToString() + rangeStr + maxDropNum.ToString() + dropUnitStr;
		}
		dropNumLb.text = dropNumStr;
		
		int minOmakeDropNum = currentMasterData.omakeDropInfo.dropNumMin;
		// Bonus drops exist only when their minimum is positive. The window is then lowered and
		// made taller to fit the extra line; otherwise the line is hidden and the smaller layout
		// is used.
		if (0 < minOmakeDropNum)
		{
			omakeDropNumLb.gameObject.SetActive(true);
			menuWindowParent.transform.SetLocalPositionY(-145.0f);
			menuWindowBg.height = 72;
			menuWindowFrame.height = 72;

			int maxOmakeDropNum = currentMasterData.omakeDropInfo.dropNumMax;
			// Equal bounds use the one-argument format; a range uses the two-argument format.
			if (minOmakeDropNum == maxOmakeDropNum)
			{
				omakeDropNumLb.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_HA_OMAKE_DROP_RANGE_1"), 
												minOmakeDropNum.ToString());
			} else {
				omakeDropNumLb.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_HA_OMAKE_DROP_RANGE_2"), 
					minOmakeDropNum.ToString(), maxOmakeDropNum.ToString());
			}
		} else {
			omakeDropNumLb.gameObject.SetActive(false);
			menuWindowParent.transform.SetLocalPositionY(-170.0f);
			menuWindowBg.height = 58;
			menuWindowFrame.height = 58;
		}

		string bgType = currentMasterData.bgType;
		// Without a background type the texture already on bg0 is kept.
		if (!string.IsNullOrEmpty(bgType))
		{
			string address = "SpriteStudioFiles/Texture/" + bgType + "_00";
			Texture2D anotherTexture = null;
			anotherTexture = DRAssetBundleManager.GetInstance().LoadTexture2DAsDungeonDetailsBg(address);
			bg0.mainTexture = anotherTexture;
		}
		
		// New lists each time; DisposeForDetail must run first on a restart so the old boxes are
		// destroyed rather than dropped.
		m_listItemsForDetail = new List<GameObject>();
		m_listBtnsForDetail = new List<GameObject>();
		
		_itemPrefForDetail = FileUtility.LoadResource(_itemPrefName) as GameObject;
		_treasureEffectPrefForDetail = FileUtility.LoadResource(_treasureEffectPrefName) as GameObject;
		_nonePrefForDetail = FileUtility.LoadResource(_itemNonePrefName) as GameObject;
		
		float cellW = itemContainer.GetComponent<UIGrid>().cellWidth;
		float cellH = itemContainer.GetComponent<UIGrid>().cellHeight;
		// Shared counter read by the delayed callbacks. Delays grow by 0.05 seconds per item, so
		// callbacks fire in order and the k-th one reads index k before incrementing it; the loop
		// variable i is not captured.
		int index = 0;
		int dropNum = currentDropInfo.GetDropItemNum();
		for (int i = 0; i < dropNum; i++)
		{
			QUABERENActionDelay.Action(i * 0.05f).Play(delegate()
			{
				string itemID;
				itemID = currentDropInfo.GetDropItemIDAt(index);
				// The drop table may name a contents entry; it is mapped to its main item ID
				// before the icon lookup.
				itemID = TreasureContentsMasterManager.GetInstance().GetMainContentsID(itemID);
				string treasure;
				// Box rarity selects the label and "1" selects the closed frame, for example
				// rarity 2 gives "TreasureG01".
				treasure = ARR_BOX_LABEL[currentDropInfo.GetBoxRarityAt(index)] + "1";

				CreateDropItem(_treasureEffectPrefForDetail, _itemPrefForDetail, _nonePrefForDetail, index, cellW, cellH, true, itemID, treasure);
				index++;
			});
		}

		// Timed to match the chest-open step at 1.1 seconds into each box's own sequence.
		QUABERENActionDelay.Action(1.2f).Play(delegate()
		{
			DRAudioManager.GetInstance().PlaySE("event_treasurebox_open");
		});
		
		bgCollider.SetActive(true);

		// Waits one short delay so the title label has its new text before the background is
		// resized to fit.
		QUABERENActionDelay.Action(0.01f).Play(delegate()
		{
			this.titleLbBgAdj.AdjustWidth();
		});
		
		// A restart arrives with a walking animation instead of the first-entry transform
		// animation.
		string exceAnim = "Change1";
		if (isRestart)
		{
			exceAnim = "Walk_Down2";
		}
		DRAudioManager.GetInstance().PlaySE("event_jump");
		//ジャンプあにめ
		ActorManager.GetInstance().SetDepth("adventurer", "1001");	
		ActorManager.GetInstance().SetAnimationSpeed("adventurer", "2.0");
		// Jumps the actor to a fixed spot at scale 0.75 over 0.3 seconds; the delayed block below
		// plays the landing sound and idle loop at the same moment.
		ActorManager.GetInstance().JumpToWithScale("adventurer", string.Empty, "28", "-11", "0.75", "0.75", "16", exceAnim, "0.3", "false");
		QUABERENActionDelay.Action(0.3f).Play(delegate()
		{
			DRAudioManager.GetInstance().PlaySE("event_land");
			ActorManager.GetInstance().SetAnimationSpeed("adventurer", "1.0");
			ActorManager.GetInstance().PlayAnimation("adventurer", "Idle_Down2", "true");
		});
	}

	/// <summary>
	/// Builds one detail cell: a chest container with an item button inside. It then schedules a
	/// chest shake and frame sequence that ends with the icon popping out, and enables the button
	/// at 1.2 seconds. Every delayed step returns early once m_bIsSelectedForDetail is set.
	/// </summary>
	private void CreateDropItem(GameObject tpref, GameObject ipref, GameObject npref, int index, float cw, float ch, bool hasItem, string itemID, string treasure)
	{
		float margin = 0;

		// アイテム表示
		ch += 10;
		GameObject box = NGUITools.AddChild(itemContainer, tpref);
		float cellX = cw*Mathf.Floor(index%DROP_ITEM_DIV) + margin;
		// Integer division gives the row before Floor. With DROP_ITEM_DIV 4, index 6 is column 2,
		// row 1, so cellX = 2*cw and cellY = -(ch+10).
		float cellY = -ch*Mathf.Floor(index/DROP_ITEM_DIV);
		box.transform.localPosition = new Vector3(cellX, cellY, 0);
		box.transform.localScale = new Vector3(5, 5, 1);
		box.SetActive(true);
		m_listItemsForDetail.Add(box);

		GameObject itemInstance = NGUITools.AddChild(box, ipref);
		itemInstance.SetActive(true);
		// The button stays unclickable until the reveal ends; the 1.2-second callback below turns
		// it back on.
		itemInstance.GetComponent<ButtonActions>().enabled = false;
		itemInstance.GetComponent<BoxCollider>().enabled = false;
		itemInstance.GetComponent<BoxCollider>().size = new Vector3(22f, 22f, 1);
		itemInstance.transform.localScale = new Vector3(1f, 1f, 1f);
		itemInstance.transform.localPosition = new Vector3(0f, 4f, 0f);
		
		m_listBtnsForDetail.Add(itemInstance);

		InventoryItemViewBtns iBtns = itemInstance.GetComponent<InventoryItemViewBtns>();
		iBtns.btntype = InventoryItemViewBtns.eBtnType.HaraheriDetail;
		iBtns.itemID = itemID;
		iBtns.rareObj.transform.localPosition = new Vector3(iBtns.rareObj.transform.localPosition.x, 12f, 0f);
		iBtns.rareObj.transform.localScale = new Vector3(0.6f, 0.6f, 1f);

		string[] splitID = itemID.Split('_');
		string itemIcon = string.Empty;
		string itemSort = string.Empty;
		int rareNum = 0;
		System.Boolean atlasActive = true;

		// The first underscore-separated part of the ID decides the master table: the four
		// equipment prefixes use equipment data, and anything else uses item data.
		if (splitID[0] != "Weapon" && splitID[0] != "Shield" && splitID[0] != "Armor" && splitID[0] != "Helmet")
		{
			itemIcon = ItemMasterManager.GetInstance().GetMasterData(itemID).icon;
			rareNum = ItemMasterManager.GetInstance().GetMasterData(itemID).rare;
			atlasActive = false;
			iBtns.itemType = InventoryItemViewBtns.eItemType.Item;
			
			// 荷物袋(souko)のアイコン変更
			if (itemID == "SpecialDrop_Souko")
			{
				int max = DRMasterManager.GetInstance().GetMasterData().inventryMax;
				int num = PlayerParamsManager.GetInstance().GetItemMax();
				int diff = max - num;
				if (diff < 10)
				{
					itemIcon = "ShopItem_02_0_Max";
				}
			}
		}
		else
		{
			itemIcon = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).icon;
			rareNum =EquipmentsMasterManager.GetInstance().GetMasterData(itemID).rare;
			itemSort = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).sort;
			
			if (splitID[0] == "Weapon")
			{
				iBtns.itemType = InventoryItemViewBtns.eItemType.Weapon;
			}
			else
			{
				// Equipment other than weapons is tagged with the None item type.
				iBtns.itemType = InventoryItemViewBtns.eItemType.None;
			}
		}

		iBtns.rarity.spriteName = "Icon_Rarity" + rareNum;
		iBtns.equip.SetActive(false);
		iBtns.overlay.SetActive(false);
		iBtns.bg.SetActive(false);
		iBtns.expBar.SetActive(false);

		// Rarity 3 and above turns on the button's rare display.
		if (rareNum >= 3) {
			iBtns.rareNum = rareNum;
			iBtns.isActive = true;
		}

		// Equipment whose sort is "purchase" keeps the default atlas instead of the equipment
		// atlas.
		if (itemSort == "purchase")
		{
			atlasActive = false;
		}
		
		if (atlasActive)
		{
			iBtns.UpdateEquipAtlas();
		}

		iBtns.pic.spriteName = itemIcon;
		iBtns.pic.MakePixelPerfect();

		iTween.ShakeRotation(box, iTween.Hash("z", 20, "time", 0.5f, "delay", 0.4f, "easetype", iTween.EaseType.linear));
		iTween.ShakePosition(box, iTween.Hash("y", 0.005f, "time", 0.5f, "delay", 0.4f, "easetype", iTween.EaseType.linear));
		
		// A zero-time move after 0.9 seconds snaps the box back to its row, after the 0.4 to 0.9
		// second shake.
		iTween.MoveTo(box, iTween.Hash("y", cellY, "time", 0, "delay", 0.9f, "isLocal", true, "easetype", iTween.EaseType.linear));
		
		foreach (Transform child in box.transform)
		{
			GameObject childGObj = child.gameObject;
			
			// Frame timeline for this chest: closed, then flicker between frames 1 and 2 from 0.1
			// to 1.0 seconds, then frame 3 at 1.1 seconds with the icon and rarity popping up from
			// scale 0.
			if (childGObj.name == "TreasureChest")
			{
				QUABERENActionDelay.Action(0.1f).Play(delegate()
				{
					if (m_bIsSelectedForDetail) {
						return;
					}
					// Replace swaps the single "1" in the name, for example "TreasureC01" becomes
					// "TreasureC02".
					childGObj.GetComponent<UISprite>().spriteName = treasure.Replace("1", "2");
				});
				QUABERENActionDelay.Action(0.2f).Play(delegate()
				{
					if (m_bIsSelectedForDetail) {
						return;
					}
					childGObj.GetComponent<UISprite>().spriteName = treasure;
				});
				QUABERENActionDelay.Action(0.3f).Play(delegate()
				{
					if (m_bIsSelectedForDetail) {
						return;
					}
					childGObj.GetComponent<UISprite>().spriteName = treasure.Replace("1", "2");
				});
				QUABERENActionDelay.Action(0.5f).Play(delegate()
				{
					if (m_bIsSelectedForDetail) {
						return;
					}
					childGObj.GetComponent<UISprite>().spriteName = treasure;
				});

				childGObj.GetComponent<UISprite>().spriteName = treasure;

				// Icon and rarity stay hidden until the chest opens at 1.1 seconds.
				iBtns.pic.gameObject.SetActive(false);
				iBtns.rarity.gameObject.SetActive(false);

				QUABERENActionDelay.Action(1).Play(delegate()
				{
					if (m_bIsSelectedForDetail) {
						return;
					}
					childGObj.GetComponent<UISprite>().spriteName = treasure.Replace("1", "2");
				});
				QUABERENActionDelay.Action(1.1f).Play(delegate()
				{
					if (m_bIsSelectedForDetail) {
						return;
					}
					childGObj.GetComponent<UISprite>().spriteName = treasure.Replace("1", "3");
					
					iBtns.pic.gameObject.SetActive(true);
					iBtns.rarity.gameObject.SetActive(true);
					iBtns.pic.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
					iBtns.rarity.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
					// The icon rises to y 8 and bounces back to 0, while the rarity rises to 20
					// and settles at 8, each over two 0.3-second legs.
					iTween.MoveTo(iBtns.pic.gameObject, iTween.Hash("y",  8f,"time", 0.3f, "isLocal", true, "easetype", iTween.EaseType.easeOutQuad));
					iTween.MoveTo(iBtns.pic.gameObject, iTween.Hash("y",  0f,"time", 0.3f, "delay", 0.3f, "isLocal", true, "easetype", iTween.EaseType.easeOutBounce));
					iTween.MoveTo(iBtns.rarity.gameObject, iTween.Hash("y",  20f,"time", 0.3f, "isLocal", true, "easetype", iTween.EaseType.easeOutQuad));
					iTween.MoveTo(iBtns.rarity.gameObject, iTween.Hash("y",  8f,"time", 0.3f, "isLocal", true, "delay", 0.3f, "easetype", iTween.EaseType.easeOutBounce));
					iTween.ScaleTo(iBtns.pic.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
					iTween.ScaleTo(iBtns.rarity.gameObject, iTween.Hash("x", 0.6f, "y", 0.6f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
				});
				childGObj.GetComponent<UISprite>().MakePixelPerfect();
			}
			
			// The open-chest child is unused in the detail phase; the closed chest's frame 3 plays
			// that role.
			if (childGObj.name == "TreasureChestOpen")
			{
				childGObj.SetActive(false);
			}
		}
		
		QUABERENActionDelay.Action(1.2f).Play(delegate()
		{
			if (m_bIsSelectedForDetail) {
				return;
			}
			itemInstance.GetComponent<BoxCollider>().enabled = true;
			itemInstance.GetComponent<ButtonActions>().enabled = true;
		});
	}

	/// <summary>
	/// Also closes any open item or equipment detail window when disabling, so no popup stays over
	/// a screen that no longer accepts input.
	/// </summary>
	public void SetEnableDropItemButtons(bool flag)
	{
		foreach (GameObject obj in m_listBtnsForDetail)
		{
			obj.GetComponent<ButtonActions>().enabled = flag;
			obj.GetComponent<BoxCollider>().enabled = flag;
		}
		if (!flag && RoomViewController.GetInstance() != null) 
		{
			if (RoomViewController.GetInstance().IsItemDetailOpen())
			{
				RoomViewController.GetInstance().RemoveItemDetailWindow(false);
			}
			if (RoomViewController.GetInstance().IsEquipmentDetailOpen())
			{
				RoomViewController.GetInstance().RemoveEquipmentDetailWindow(false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the reward grid from m_oReward, which SetupDungeonEvent must already have stored.
	/// The step resets to NONE so that OnReward can advance it again.
	/// </summary>
	public void InitForReward()
	{
		m_listItemsForReward = new List<BigRewardItemInfo>();
		m_listBtnsForReward = new List<GameObject>();
		m_bIsSelectedForReward = false;
		m_bIsBoxOpenSkipped = false;
		this.m_eStepForReward = eRewardStep.NONE;

		this.SetButtonsActiveForDetail(true);
		tweetButton.SetActive(false);
		tweetBonusPopUpButton.SetActive(false);
		this._goldFind = goldFind.GetComponent<UILabel>();
		this._goldStatus = goldStatus.GetComponent<UILabel>();
		iTween.Stop(this._goldFind.gameObject);
		// Stops any running tween on the found-gold label before setting its text to the full
		// reward gold.
		this._goldFind.text = m_oReward.gold.ToString();
		this._digitEffectFind = goldFind.GetComponent<DigitEffect>();
		// The status label starts at the pre-reward total; DoGoldAnimation later moves it to the
		// new total.
		this._goldStatus.text = m_nGoldPrev.ToString();
		this._digitEffectStatus = goldStatus.GetComponent<DigitEffect>();

		this._itemPrefForReward = FileUtility.LoadResource(_itemPrefName) as GameObject;
		this._rareEffect1PrefForReward = FileUtility.LoadResource(_rareEffect1PrefName) as GameObject;
		this._rareEffect2PrefForReward = FileUtility.LoadResource(_rareEffect2PrefName) as GameObject;
		this._rareEffect3PrefForReward = FileUtility.LoadResource(_rareEffect3PrefName) as GameObject;
		this._treasureEffectPrefForReward = FileUtility.LoadResource(_treasureEffectPrefName) as GameObject;

		float itemCellW = itemGridView.GetComponent<UIGrid>().cellWidth;
		float itemCellH = itemGridView.GetComponent<UIGrid>().cellHeight;

		// Main drops and bonus drops are both added through CreateRewardItem, each loop passing
		// its own loop index as the grid index.
		for (int i = 0; i < m_oReward.dropNum; i++)
		{
			var item = m_oReward.items[i];
			// Frame "1" is the closed chest and "3" the open chest for the same box label.
			string treasure = item.boxLabel + "1";
			string treasureOpen = item.boxLabel + "3";
			CreateRewardItem(_itemPrefForReward, i, itemCellW, itemCellH, item.itemID, item.actualID, treasure, treasureOpen);
		}
		// おまけドロップの処理。
		for (int i = 0; i < m_oReward.omakeDropNum; i++)
		{
			var item = m_oReward.omakeItems[i];
			string treasure = item.boxLabel + "1";
			string treasureOpen = item.boxLabel + "3";
			CreateRewardItem(_itemPrefForReward, i, itemCellW, itemCellH, item.itemID, item.actualID, treasure, treasureOpen);
		}
	}

	/// <summary>
	/// Builds one reward cell: a button with a treasure child, an optional rarity effect and a
	/// hidden picture. It records them in a BigRewardItemInfo that the opening, skip and tweet code
	/// read later.
	/// </summary>
	private void CreateRewardItem(GameObject pref, int index, float cw, float ch, string itemID, string id, string treasure, string treasureOpen)
	{
		// Fixed four columns, the same value as DROP_ITEM_DIV; index 4 starts the second row at y
		// = -ch.
		float cellX = cw * Mathf.Floor((float)(index % 4));
		float cellY = -ch * Mathf.Floor((float)(index / 4));
		//生成
		GameObject getItemBtn = NGUITools.AddChild(itemGridView, pref);
		getItemBtn.SetActive(true);
		getItemBtn.transform.localPosition = new Vector3(cellX, cellY, 0.0f);
		getItemBtn.transform.localScale = new Vector3(3, 3, 1);
		// Clicks stay off until the box opens in ShowTreasureOpenAnim or SkipTreasureOpenAnim.
		getItemBtn.GetComponent<BoxCollider>().enabled = false;
		getItemBtn.GetComponent<ButtonActions>().enabled = false;
		getItemBtn.GetComponent<BoxCollider>().size = new Vector3(22f, 22f, 1);
		m_listBtnsForReward.Add(getItemBtn);
		//宝箱
		GameObject rareEffect = null;
		GameObject getItemTreasure = NGUITools.AddChild(getItemBtn, _treasureEffectPrefForReward);
		getItemTreasure.SetActive(true);

		InventoryItemViewBtns iBtns = getItemBtn.GetComponent<InventoryItemViewBtns>();
		iBtns.btntype = InventoryItemViewBtns.eBtnType.HaraheriReward;
		iBtns.id = id;
		iBtns.itemID = itemID;
		
		string[] splitID = itemID.Split('_');
		string icon = string.Empty;
		int rareNum = 0;
		System.Boolean atlasActive = true;
		
		if (splitID[0] != "Weapon" && splitID[0] != "Shield" && splitID[0] != "Armor" && splitID[0] != "Helmet")
		{
			icon = ItemMasterManager.GetInstance().GetMasterData(itemID).icon;
			rareNum = ItemMasterManager.GetInstance().GetMasterData(itemID).rare;
			atlasActive = false;
			iBtns.itemType = InventoryItemViewBtns.eItemType.Item;
		}
		else
		{
			icon = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).icon;
			rareNum =EquipmentsMasterManager.GetInstance().GetMasterData(itemID).rare;
			
			if (splitID[0] == "Weapon")
			{
				iBtns.itemType = InventoryItemViewBtns.eItemType.Weapon;
			}
			else
			{
				iBtns.itemType = InventoryItemViewBtns.eItemType.None;
			}
		}
		
		string rareIcon = "Icon_Rarity" + rareNum;
		if (rareNum >= 3)
		{
			// Low-spec devices use the "_00" variant of rare icons, for example "Icon_Rarity4_00".
			rareIcon = string.Format("Icon_Rarity{0}", rareNum) + (Utility.IsLowSpecDevice() ? "_00" : string.Empty);
		}
		iBtns.rarity.spriteName = rareIcon;
		iBtns.equip.SetActive(false);
		iBtns.overlay.SetActive(false);
		iBtns.bg.SetActive(false);
		iBtns.expBar.SetActive(false);

		bool isRare = false;
		// Rarities 3, 4 and 5 each add their own effect prefab. Any higher rarity still counts as
		// rare but leaves rareEffect null, which the later null checks handle.
		if (rareNum >= 3)
		{
			if (rareNum == 3)
			{
				rareEffect = NGUITools.AddChild(getItemBtn, _rareEffect1PrefForReward);
			}
			else if (rareNum == 4)
			{
				rareEffect = NGUITools.AddChild(getItemBtn, _rareEffect2PrefForReward);
			}
			else if (rareNum == 5)
			{
				rareEffect = NGUITools.AddChild(getItemBtn, _rareEffect3PrefForReward);
			}
			
			isRare = true;
			iBtns.rareNum = rareNum;
			iBtns.isActive = true;
		}

		// The picture starts at scale 0 and is revealed by the item view's reveal call.
		iBtns.picParent.transform.localScale = new Vector3(0f, 0f, 1f);
		getItemTreasure.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
		// 汎用ボタンに含まれているものをアクティブにします。
		foreach (Transform child in getItemBtn.gameObject.transform)
		{
			GameObject childGObj = child.gameObject;
			if (childGObj.name == "Pic")
			{
				childGObj.SetActive(true);
			}
		}
		//アイテム画像設定
		foreach (Transform child in getItemTreasure.transform)
		{
			GameObject childGObj = child.gameObject;
			childGObj.GetComponent<UISprite>().MakePixelPerfect();
			if (childGObj.name == "TreasureChest")
			{
				childGObj.GetComponent<UISprite>().spriteName = treasure;
				childGObj.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
				
			}
			if (childGObj.name == "TreasureChestOpen")
			{
				childGObj.GetComponent<UISprite>().spriteName = treasureOpen;
			}
		}
		BigRewardItemInfo info = new BigRewardItemInfo();
		info.isRare = isRare;
		// isEquip reflects atlasActive, which stays true only for the equipment branch.
		info.isEquip = atlasActive;
		info.icon = icon;
		info.item = getItemBtn;
		info.treasureEffect = getItemTreasure;
		info.rareEffect = rareEffect;
		info.iBtns = iBtns;
		info.treasureboxName = treasure;
		m_listItemsForReward.Add(info);
	}
	
	/// <summary>
	/// Snaps every reward cell back to its grid slot and base scale; OnReward calls this 0.2
	/// seconds after showing the reward root.
	/// </summary>
	public void InitTreasureBoxPos()
	{
		float itemCellW = itemGridView.GetComponent<UIGrid>().cellWidth;
		float itemCellH = itemGridView.GetComponent<UIGrid>().cellHeight;
		
		for (int i = 0; i < m_listItemsForReward.Count; i++)
		{
			float cellX = itemCellW * Mathf.Floor((float)(i % 4));
			float cellY = -itemCellH * Mathf.Floor((float)(i / 4));
			m_listItemsForReward[i].item.transform.localPosition = new Vector3(cellX, cellY, 0.0f);
			m_listItemsForReward[i].item.transform.localScale = new Vector3(3f, 3f, 1f);
		}
	}

	/// <summary>
	/// Opens boxes one by one at 0.5-second intervals. Each box plays its ShowReward tween and
	/// reveals its item, and half a second later it plays sounds and becomes clickable. Returns
	/// whether there was any box.
	/// </summary>
	public bool ShowTreasureOpenAnim()
	{
		// index and index2 are shared counters, not copies of i. Outer callbacks fire at i*0.5
		// seconds and inner ones 0.5 seconds after each, so both fire in list order and each
		// counter names the current box.
		int index = 0;
		int index2 = 0;
		float itemCellW = itemGridView.GetComponent<UIGrid>().cellWidth;
		float itemCellH = itemGridView.GetComponent<UIGrid>().cellHeight;
		for (int i = 0; i < m_listItemsForReward.Count; i++)
		{
			float cellX = itemCellW * Mathf.Floor((float)(i % 4));
			float cellY = -itemCellH * Mathf.Floor((float)(i / 4));
			m_listItemsForReward[i].item.transform.localPosition = new Vector3(cellX, cellY, 0.0f);
			m_listItemsForReward[i].item.transform.localScale = new Vector3(3f, 3f, 1f);
			QUABERENActionDelay.Action((float)i * 0.5f).Play(delegate()
			{
				if (m_bIsBoxOpenSkipped) {
					return;
				}

				iTweenEvent[] tweenEvents = m_listItemsForReward[index].treasureEffect.GetComponentsInChildren<iTweenEvent>();
				if (tweenEvents != null)
				{
					foreach (iTweenEvent e in tweenEvents)
					{
						if (e.tweenName == "ShowReward")
						{
							e.enabled = true;
							e.Play();
						}
					}
				}
				if (m_listItemsForReward[index].isRare && m_listItemsForReward[index].rareEffect != null)
				{
					m_listItemsForReward[index].rareEffect.SetActive(true);
				}
				m_listItemsForReward[index].iBtns.UpdateItemViewByBigReward(m_listItemsForReward[index].icon, m_listItemsForReward[index].isEquip, 0.0f);
				QUABERENActionDelay.Action(0.5f).Play(delegate()
				{
					if (m_bIsBoxOpenSkipped) {
						return;
					}
					DRAudioManager.GetInstance().PlaySE("result_treasurebox_open");
					string name = m_listItemsForReward[index2].treasureboxName;
					// Silver, gold and platinum boxes add a shine sound on top of the opening
					// sound; bronze gets only the opening sound.
					if (name == "TreasureS01")
					{
						DRAudioManager.GetInstance().PlaySE("dungeon_shine_silver");
					}
					if (name == "TreasureG01")
					{
						DRAudioManager.GetInstance().PlaySE("dungeon_shine_gold");
					}
					if (name == "TreasureP01")
					{
						DRAudioManager.GetInstance().PlaySE("dungeon_shine_platinum");
					}
					
					m_listBtnsForReward[index2].GetComponent<BoxCollider>().enabled = true;
					m_listBtnsForReward[index2].GetComponent<ButtonActions>().enabled = true;
					index2++;
				});
				index++;
			});
		}
		
		// Moves to GOLD_WAIT after the last box starts, for example 1.5 seconds for three boxes.
		// If a tap already skipped ahead, SetRewardStep ignores this call.
		QUABERENActionDelay.Action((float)m_listItemsForReward.Count * 0.5f).Play(delegate()
		{
			this.SetRewardStep(eRewardStep.GOLD_WAIT);
		});
		
		return m_listItemsForReward.Count != 0;
	}
	
	public void SkipTreasureOpenAnim()
	{
		// Set first so that every still-pending callback from ShowTreasureOpenAnim returns instead
		// of replaying its step.
		m_bIsBoxOpenSkipped = true;

		float itemCellW = itemGridView.GetComponent<UIGrid>().cellWidth;
		float itemCellH = itemGridView.GetComponent<UIGrid>().cellHeight;
		
		for (int i = 0; i < m_listItemsForReward.Count; i++)
		{
			float cellX = itemCellW * Mathf.Floor((float)(i % 4));
			float cellY = -itemCellH * Mathf.Floor((float)(i / 4));
			
			if (m_listItemsForReward[i].item != null)
			{
				m_listItemsForReward[i].item.transform.localPosition = new Vector3(cellX, cellY, 0.0f);
				m_listItemsForReward[i].item.transform.localScale = new Vector3(3f, 3f, 1f);
				
				// Stops the opening tween and shows the item at its final state. The treasure
				// child is then hidden and the picture is set to the same scale and offset the
				// finished animation would leave.
				iTweenEvent[] tweenEvents = m_listItemsForReward[i].treasureEffect.GetComponentsInChildren<iTweenEvent>();
				if (tweenEvents != null)
				{
					foreach (iTweenEvent e in tweenEvents)
					{
						if (e.tweenName == "ShowReward")
						{
							e.enabled = false;
							e.Stop();
						}
					}
				}
				m_listItemsForReward[i].iBtns.ImmedeateShowItemByBigReward(m_listItemsForReward[i].icon, m_listItemsForReward[i].isEquip);
				
				//effectとchestは非アクティブ
				m_listItemsForReward[i].treasureEffect.SetActive(false);
				m_listItemsForReward[i].iBtns.picParent.transform.localScale = new Vector3(1f, 1f, 1f);
				m_listItemsForReward[i].iBtns.picParent.transform.localPosition = new Vector3(0f, -2f, 0f);
				m_listItemsForReward[i].iBtns.pic.gameObject.transform.localScale = new Vector3(1.33f, 1.33f, 1f);
				if (m_listItemsForReward[i].isRare && m_listItemsForReward[i].rareEffect != null)
				{
					m_listItemsForReward[i].rareEffect.SetActive(true);
				}
				
				m_listBtnsForReward[i].GetComponent<BoxCollider>().enabled = true;
				m_listBtnsForReward[i].GetComponent<ButtonActions>().enabled = true;
			}
		}
	}
	
	protected void SetEnableRewardItemButtons(bool flag)
	{
		foreach (GameObject obj in m_listBtnsForReward)
		{
			obj.GetComponent<ButtonActions>().enabled = flag;
			obj.GetComponent<BoxCollider>().enabled = flag;
		}
	}
	
	/// <summary>
	/// Duration is 0, so both gold labels update in one step: the found label is given the reward
	/// gold and 0, and the status label is given the old and new totals. The step moves to WAIT one
	/// second later.
	/// </summary>
	public void DoGoldAnimation()
	{
		float duration = 0.0f;
		this._digitEffectFind.UpdateDigit(this._goldFind, m_oReward.gold, 0, duration, new Action(delegate()
		{
			DRAudioManager.GetInstance().PlaySE("result_count_gp");
		}), null);
		this._digitEffectStatus.UpdateDigit(this._goldStatus, m_nGoldPrev, m_nGoldCur, duration, null, null);

		QUABERENActionDelay.Action(duration + 1).Play(delegate()
		{
			this.SetRewardStep(eRewardStep.WAIT);
		});
	}
	
	/// <summary>
	/// Spawns a chest of the given rarity at the effect container's origin and makes it jump along
	/// a random arc. speed scales the time, for example 2 gives 0.5 seconds. The chest is kept in
	/// m_listTreasureBoxEffect for DisposeForReward.
	/// </summary>
	public void PopTreasureBoxEffect(int rarity, float speed)
	{
		GameObject pref = FileUtility.LoadResource(_treasureEffectPrefName) as GameObject;
		string treasure = ARR_BOX_LABEL[rarity] + "1";
		GameObject treasureObj = NGUITools.AddChild(this.effectContainer, pref);
		treasureObj.transform.localPosition = new Vector3(0,0,0);
		treasureObj.transform.localScale = new Vector3(1, 1, 1);
		treasureObj.SetActive(true);
		m_listTreasureBoxEffect.Add(treasureObj);
		foreach (Transform child in treasureObj.transform)
		{
			GameObject childGObj = child.gameObject;
			if (childGObj.name == "TreasureChest")
			{
				childGObj.GetComponent<UISprite>().spriteName = treasure;
				childGObj.GetComponent<UISprite>().MakePixelPerfect();
			}
		}
		
		GameObject tObj = treasureObj;
		ActorCallbackForJump scrActCbForJump = tObj.AddComponent<ActorCallbackForJump>();
		// Unity's integer Range excludes its upper bound, so x lands in [-128, -32), y in (-161,
		// -144] and the height in [81, 146).
		float nextX = UnityEngine.Random.Range(-128, -128 + 97);
		float nextY = -144 - UnityEngine.Random.Range(0, 17);
		float jumpHeight = UnityEngine.Random.Range(81, 81 + 65);
		scrActCbForJump.targetGameObject = tObj;
		scrActCbForJump.jumpStartX = tObj.transform.localPosition.x;
		scrActCbForJump.jumpEndX = nextX;
		scrActCbForJump.jumpStartY = tObj.transform.localPosition.y;
		scrActCbForJump.jumpEndY = nextY;
		scrActCbForJump.jumpHeight = jumpHeight;
		
		// Drives a 0-to-1 value whose update and complete messages go to the jump helper added
		// above, which moves the chest along the arc.
		iTween.ValueTo(tObj, iTween.Hash("from", 0f, "to", 1f, "time", 1.0f / speed, "onupdatetarget", tObj, "onupdate", "tweenOnUpdateForJumpMove", "oncompletetarget", tObj, "oncomplete", "tweenOnCompleteForJumpMove", "easetype", iTween.EaseType.linear));
	}
	
	public void OnStart()
	{
		// The start is ignored while an item or equipment detail window is open.
		if (RoomViewController.GetInstance() != null) 
		{
			if (RoomViewController.GetInstance().IsItemDetailOpen() || RoomViewController.GetInstance().IsEquipmentDetailOpen())
			{
				return;
			}
		}
		if (_onPressStartButtonCallback != null)
		{
			_onPressStartButtonCallback();
		}
	}

	public void SetButtonsActiveForDetail(bool flag)
	{
		if (healBtn != null)
		{
			healBtn.SetActive(flag);
		}
		if (cancelBtn != null)
		{
			cancelBtn.SetActive(flag);
		}
	}

	/// <summary>
	/// Does nothing if the adventurer has no welcome message. Otherwise it stops any earlier
	/// pending toggle, so the most recent call decides the final state.
	/// </summary>
	public void EnableHaraheriButton(bool isActive, float delayTime = 0f)
	{
		if (!IsExsitHaraheriWelcomeMessage())
		{
			return;
		}
		if (m_haraheriBaloonCoroutine != null)
		{
			StopCoroutine(m_haraheriBaloonCoroutine);
		}
		m_haraheriBaloonCoroutine = SetActiveHaraheriButton(isActive, delayTime);
		StartCoroutine(m_haraheriBaloonCoroutine);
	}

	/// <summary>
	/// Waits the optional delay, then shows or hides the collider and balloon, skipping either one
	/// if it does not exist yet.
	/// </summary>
	private IEnumerator SetActiveHaraheriButton(bool isActive, float delayTime)
	{
		if (delayTime > 0f)
		{
			yield return new WaitForSeconds(delayTime);
		}
		if (haraheriCollider != null)
		{
			haraheriCollider.SetActive(isActive);
		}
		if (m_haraheriBaloon != null)
		{
			m_haraheriBaloon.SetActive(isActive);
		}
		yield break;
	}

	/// <summary>
	/// ハラヘリウェルカムメッセージ用の設定を行います
	/// </summary>
	public void SetUpHaraheriWelcomeMassage()
	{
		// The collider is placed on the adventurer first, then the balloon is created once; later
		// calls leave an existing balloon alone.
		AdjustHaraheriColliderPosition();

		CreateHaraheriMessageBaloon();
	}

	/// <summary>
	/// ハラヘリメッセージフキダシのプレハブをattachします
	/// </summary>
	private void CreateHaraheriMessageBaloon()
	{
		// Keeps at most one balloon per view.
		if (m_haraheriBaloon != null)
		{
			return;
		}
		GameObject actor = ActorManager.GetInstance().GetActor("adventurer").GetSsPartsRoot().gameObject;
		m_haraheriBaloon = NGUITools.AddChild(actor, haraheriBaloonPrefab);
		m_haraheriBaloon.transform.localPosition = new Vector3(10f, 18f, 0f);
		m_haraheriBaloon.SetActive(false);
	}

	/// <summary>
	/// ハラヘリボタン押下用のコライダーの位置を調整します
	/// </summary>
	private void AdjustHaraheriColliderPosition()
	{
		// Copies only x and y from the actor, keeping the collider's own depth.
		Vector3 advPosition = ActorManager.GetInstance().GetActor("adventurer").GetSsPartsRoot().gameObject.transform.position;
		haraheriCollider.transform.position = new Vector3(advPosition.x, advPosition.y, haraheriCollider.transform.position.z);
	}

	private bool IsExsitHaraheriWelcomeMessage()
	{
		// The first welcome message key decides whether the whole welcome feature is available.
		HaraheriAdventurerMasterData currentMasterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(m_strId);
		string message = LocalizedStringManager.GetInstance().getLocalizedString(currentMasterData.messId_07);
		if (string.IsNullOrEmpty(message))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// リスタートハラヘリウェルカムメッセージをバレッタに表示させます
	/// </summary>
	public void ShowWelcomMessage()
	{
		// Builds a chain of up to three dialogs. Each close handler ends the talking voice effect
		// and opens the next message. An empty second message closes after the first, and an empty
		// third closes after the second.
		if (!IsExsitHaraheriWelcomeMessage())
		{
			return;
		}
		// Hides the detail buttons and balloon for the duration of the conversation; closeCallback
		// restores both.
		SetButtonsActiveForDetail(false);
		EnableHaraheriButton(false);

		HaraheriAdventurerMasterData currentMasterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(m_strId);
		string message1 = LocalizedStringManager.GetInstance().getLocalizedString(currentMasterData.messId_07);
		string message2 = LocalizedStringManager.GetInstance().getLocalizedString(currentMasterData.messId_08);
		string message3 = LocalizedStringManager.GetInstance().getLocalizedString(currentMasterData.messId_09);

		System.Action closeCallback = delegate() {
			CSharpEvent.FinishVoiceEffect();
			DialogController.GetInstance().HideCommonWindow();
			SetButtonsActiveForDetail(true);
			EnableHaraheriButton(true);
		};
		System.Action showMess3 = string.IsNullOrEmpty(message3)? closeCallback : delegate() {
			CSharpEvent.FinishVoiceEffect();
			CreateWelcomeMessageDialog(message3, closeCallback);
		};
		System.Action showMess2 = string.IsNullOrEmpty(message2)? closeCallback : delegate() {
			CSharpEvent.FinishVoiceEffect();
			CreateWelcomeMessageDialog(message2, showMess3);
		};

		// Resets the alert panel to x 0 and y 0, keeping its depth, before the dialog is shown on
		// it.
		RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0.0f, 0f,RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
		CreateWelcomeMessageDialog(message1, showMess2);
	}

	private void CreateWelcomeMessageDialog(string message, System.Action callback)
	{
		// "[page]" markers split one localized string into separate dialog pages.
		string[] delimiter = new string[]{"[page]"};
		string[] messageArray = message.Split(delimiter, StringSplitOptions.None);
		DialogController.GetInstance().ShowCommonWindow(RoomViewController.GetInstance().roomAlertPannelPref, messageArray, "bottom", - 160, false, 0.0f, callback
																	, false, true, true, true, false, string.Empty, false);
		// Plays the adventurer's talking animation while text is typed, returning to idle
		// afterwards.
		CSharpEvent.AddVoiceEffect("adventurer", "Talk_Down2", "Idle_Down2", "1");
		DialogController.GetInstance().dialogUI.AddTypoCallbackForKutipakuEffect(null);
	}

	/// <summary>
	/// 再討伐確認メッセージを表示します
	/// </summary>
	/// <param name="onYesCallback">「はい」ボタンのコールバック</param>
	/// <param name="onNoCallback">「いいえ」ボタンのコールバック</param>
	public void ShowAlert(System.Action onYesCallback, System.Action onNoCallback)
	{
		// Asks whether to run again, using the adventurer's confirmation message. Both answers
		// close the dialog, end the voice effect and restore the detail buttons before running the
		// caller's callback.
		HaraheriAdventurerMasterData currentMasterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(m_strId);
		string message = LocalizedStringManager.GetInstance().getLocalizedString(currentMasterData.messId_03);

		SetButtonsActiveForDetail(false);
		RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0.0f, 0f,RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
		DialogController.GetInstance().ShowCommonSelectWindow(RoomViewController.GetInstance().roomAlertPannelPref, message, "bottom", - 160, delegate() {
			CSharpEvent.FinishVoiceEffect();
			DialogController.GetInstance().HideCommonWindow();
			SetButtonsActiveForDetail(true);
			if (onYesCallback != null)
			{
				onYesCallback();
			}
		}, delegate() {
			CSharpEvent.FinishVoiceEffect();
			DialogController.GetInstance().HideCommonWindow();
			SetButtonsActiveForDetail(true);
			if (onNoCallback != null)
			{
				onNoCallback();
			}
		});
	}

	/// <summary>
	/// Same yes/no flow with a caller-supplied message; unlike ShowAlert it does not end a voice
	/// effect and passes two extra false flags.
	/// </summary>
	public void ShowSystemAlert(System.Action onYesCallback, System.Action onNoCallback, string message)
	{
		SetButtonsActiveForDetail(false);
		RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0.0f, 0f,RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
		DialogController.GetInstance().ShowCommonSelectWindow(RoomViewController.GetInstance().roomAlertPannelPref, message, "bottom", - 160, delegate() {
			DialogController.GetInstance().HideCommonWindow();
			SetButtonsActiveForDetail(true);
			if (onYesCallback != null)
			{
				onYesCallback();
			}
		}, delegate() {
			DialogController.GetInstance().HideCommonWindow();
			SetButtonsActiveForDetail(true);
			if (onNoCallback != null)
			{
				onNoCallback();
			}
		},false,false);
	}

	/// <summary>
	/// おにぎり取引所開店確認メッセージを表示します
	/// </summary>
	/// <param name="onYesCallback">「はい」ボタンのコールバック</param>
	/// <param name="onNoCallback">「いいえ」ボタンのコールバック</param>
	public void ShowCheckOpenShopDialog(System.Action onYesCallback, System.Action onNoCallback)
	{
		string message = LocalizedStringManager.GetInstance().getLocalizedString("UI_HA_Alert_001");

		EventSequenceFunctions.GetInstance().isPauseDialog = true;  //ダイアログ表示中、紙吹雪出さないように。
		// Adds a modal behind the centered dialog; both answers remove it and clear the pause flag
		// before running their callback.
		DialogController.GetInstance().dialogUI.AddModal(false, false, false);
		DialogController.GetInstance().ShowCommonSelectWindow(null, message, "center", 0, delegate()
		{
			DialogController.GetInstance().HideCommonWindow();
			DialogController.GetInstance().dialogUI.RemoveModal();
			EventSequenceFunctions.GetInstance().isPauseDialog = false; //ダイアログ表示中、紙吹雪出さないように。
			if (onYesCallback != null)
			{
				onYesCallback();
			}
		}, delegate()
		{
			DialogController.GetInstance().HideCommonWindow();
			DialogController.GetInstance().dialogUI.RemoveModal();
			EventSequenceFunctions.GetInstance().isPauseDialog = false; //ダイアログ表示中、紙吹雪出さないように。
			if (onNoCallback != null)
			{
				onNoCallback();
			}
		});
	}

	/// <summary>
	/// Starts the run. It locks the detail phase and disables its buttons, resets the turbo touch
	/// state and creates the effect list used by PopTreasureBoxEffect. It stores the reward and
	/// gold totals for OnReward, fades group-1 tweens under the menu and deactivates the menu after
	/// one second.
	/// </summary>
	public void SetupDungeonEvent(int goldPrev, HaraheriAdventurerDetailView.HADV_Reward reward, int goldCur)
	{
		this.m_bIsSelectedForDetail = true;
		this.SetEnableDropItemButtons(false);

		m_bTouched = false;
		m_bTurboIconOn = false;
		m_fTouchedTimer = 0f;
		m_listTreasureBoxEffect = new List<GameObject>();

		m_nGoldPrev = goldPrev;
		m_oReward = reward;
		m_nGoldCur = goldCur;
		
		TweenAlpha[] talphas = rootMenu.GetComponentsInChildren<TweenAlpha>();
		if (talphas != null)
		{
			foreach (TweenAlpha t in talphas)
			{
				if (t.tweenGroup == 1)
				{
					t.enabled = true;
					t.ResetToBeginning();
					t.PlayForward();
				}
			}
		}
		
		QUABERENActionDelay.Action(1.0f).Play(delegate()
		{
			rootMenu.SetActive(false);
		});
	}

	public void OnCancel()
	{
		// Ignored while a detail window is open. The lock and button disable happen only when a
		// cancel callback is set.
		if (RoomViewController.GetInstance() != null) 
		{
			if (RoomViewController.GetInstance().IsItemDetailOpen() || RoomViewController.GetInstance().IsEquipmentDetailOpen())
			{
				return;
			}
		}
		if (_onPressCancelButtonCallback != null)
		{
			this.m_bIsSelectedForDetail = true;
			this.SetEnableDropItemButtons(false);
			_onPressCancelButtonCallback();
		}
	}

	/// <summary>
	/// Plays the group-1 fade over the whole view, not just the menu, after disabling the drop
	/// buttons.
	/// </summary>
	public void SetupReturnEvent()
	{
		this.SetEnableDropItemButtons(false);

		TweenAlpha[] talphas = gameObject.GetComponentsInChildren<TweenAlpha>();
		if (talphas != null)
		{
			foreach (TweenAlpha t in talphas)
			{
				if (t.tweenGroup == 1)
				{
					t.enabled = true;
					t.ResetToBeginning();
					t.PlayForward();
				}
			}
		}
	}
	
	/// <summary>
	/// Switches to the reward phase. Old reward objects are destroyed and rebuilt from m_oReward,
	/// and on a restart the entrance tweens replay. The step then goes to ENTER, and after 1.5
	/// seconds to BOX, which starts box opening and unlocks taps.
	/// </summary>
	public void OnReward()
	{
		bgCollider.SetActive(false);

		// Disposing first keeps a second OnReward from leaving the previous cells behind.
		DisposeForReward();
		InitForReward();
		
		rootReward.SetActive(true);
		
		// Only after a restart does the reward root replay its Show and group-0 tweens.
		if (m_bIsRestarted)
		{
			//TweenをON 冒険者が飛び降りるアニメーション
			iTweenEvent[] tweenEvents = rootReward.GetComponentsInChildren<iTweenEvent>();
			if (tweenEvents != null)
			{
				foreach (iTweenEvent e in tweenEvents)
				{
					if (e.tweenName == "Show")
					{
						e.enabled = true;
						e.Play();
					}
				}
			}
			
			//ボタンの表示 回転するぐらい
			TweenAlpha[] talphas = rootReward.GetComponentsInChildren<TweenAlpha>();
			if (talphas != null)
			{
				foreach (TweenAlpha t in talphas)
				{
					if (t.tweenGroup == 0)
					{
						t.enabled = true;
						t.ResetToBeginning();
						t.PlayForward();
					}
				}
			}
			
			//ボタンの表示 層をA、層Bの移動 文字が付くぐらい
			TweenPosition[] tposs = rootReward.GetComponentsInChildren<TweenPosition>();
			if (tposs != null)
			{
				foreach (TweenPosition t in tposs)
				{
					if (t.tweenGroup == 0)
					{
						t.enabled = true;
						t.ResetToBeginning();
						t.PlayForward();
					}
				}
			}
			
			//ボタンの表示 層Dの移動 大きくする。
			TweenScale[] tscales = rootReward.GetComponentsInChildren<TweenScale>();
			if (tscales != null)
			{
				foreach (TweenScale t in tscales)
				{
					if (t.tweenGroup == 0)
					{
						t.enabled = true;
						t.ResetToBeginning();
						t.PlayForward();
					}
				}
			}
		}
		
		QUABERENActionDelay.Action(0.2f).Play(delegate()
		{
			InitTreasureBoxPos();
		});
		
		QUABERENActionDelay.Action(0.5f).Play(delegate()
		{
			DRAudioManager.GetInstance().PlaySE("result_get_bronzetrophy");
		});
		
		this.SetRewardStep(eRewardStep.ENTER);

		QUABERENActionDelay.Action(1.5f).Play(delegate()
		{
			this.SetRewardStep(eRewardStep.BOX);
			m_bIsSelectedForReward = false;
		});
	}
	
	/// <summary>
	/// Ignores any step at or before the current one, so late timers cannot move the flow backwards
	/// or repeat a step. WAIT passes straight to FINISH, and FINISH shows each unlocked dungeon
	/// before calling Restart.
	/// </summary>
	protected void SetRewardStep(eRewardStep step)
	{
		if (step <= this.m_eStepForReward)
		{
			return;
		}
		
		this.m_eStepForReward = step;
		
		switch (this.m_eStepForReward)
		{
		case eRewardStep.ENTER:
			break;
		case eRewardStep.BOX:
			this.ShowTreasureOpenAnim();
			break;
		case eRewardStep.GOLD_WAIT:
			// GOLD_WAIT only shows the share button and bonus popup; the gold count itself starts
			// only when a tap moves the step to GOLD.
			tweetButton.SetActive(true);
			UpdateTweetPresentPopUp();
			break;
		case eRewardStep.GOLD:
			this.DoGoldAnimation();
			break;
		case eRewardStep.WAIT:
			this.SetRewardStep(eRewardStep.FINISH);
			break;
		case eRewardStep.FINISH:
			this.ShowRewardDungeonResult(() => { Restart(); }, 0);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Each tap moves the reward flow one stage ahead: BOX skips the opening to GOLD_WAIT,
	/// GOLD_WAIT starts the gold count and WAIT finishes. A tap that advances locks input for 0.5
	/// seconds, so a double tap cannot skip two stages.
	/// </summary>
	public void OnTapArea()
	{
		if (m_bIsSelectedForReward)
		{
			return;
		}
		bool skipped = false;
		if (m_eStepForReward == eRewardStep.BOX)
		{
			this.SkipTreasureOpenAnim();
			this.SetRewardStep(eRewardStep.GOLD_WAIT);
			skipped = true;
		}
		else if (m_eStepForReward == eRewardStep.GOLD_WAIT)
		{
			this.SetRewardStep(eRewardStep.GOLD);
			skipped = true;
		}
		else if (m_eStepForReward == eRewardStep.WAIT)
		{
			this.SetRewardStep(eRewardStep.FINISH);
			skipped = true;
		}

		if (skipped)
		{
			m_bIsSelectedForReward = true;
			QUABERENActionDelay.Action(0.5f).Play(delegate()
			{
				m_bIsSelectedForReward = false;
			});
		}
	}
	
	public void OnPressForSkip()
	{
	}
	
	public void OnReleaseForSkip()
	{
	}
	
	/// <summary>
	/// Shows one dialog per unlocked dungeon. Each close calls this again with the next index, and
	/// once the index passes the end, or there are no dungeons, the callback runs.
	/// </summary>
	private void ShowRewardDungeonResult(System.Action callback, int index = 0)
	{
		if (m_oReward.dungeons == null
			|| m_oReward.dungeons.Length <= index)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}

		DRAudioManager.GetInstance().PlaySE("jingle_implementation");
		int dungeonID = m_oReward.dungeons[index].dungeonID;
		// The ID is padded to four digits, for example 12 gives "Dungeon_Lock_0012".
		string lockDungeonKey = string.Format("Dungeon_Lock_{0}", dungeonID.ToString("D4"));
		DungeonsMasterData dungeonData = DungeonsMasterManager.GetInstance().GetMasterData(lockDungeonKey);
		int folkCraftNo = -1;
		folkCraftNo = LockDungeonData.CalcFolkCraftNo(dungeonID, PlayerParamsManager.GetInstance().GetMyFolkCraftKey());
		string dungeonName = dungeonData.GetLocalizedName();
		string count = m_oReward.dungeons[index].count.ToString();
		string limitCount = LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(dungeonID, folkCraftNo).ToString();
		
		string[] message = new string[] {string.Empty};
		message[0] = string.Format(LocalizedStringManager.GetInstance().getLocalizedString ("UI_HA_Reward_Dungeon_Text"), dungeonName, count, limitCount);
		
		GameObject presentInfoObj = RoomViewController.GetInstance().roomAlertPannelPref;
		UIPanel layerPanel = presentInfoObj.GetComponent<UIPanel>();
		// The panel's render queue is saved and raised to start at 4100 while this dialog shows,
		// then restored in the close handler before the next dialog.
		UIPanel.RenderQueue rQueue = layerPanel.renderQueue;
		int renderQueueNum = layerPanel.startingRenderQueue;
		layerPanel.renderQueue = UIPanel.RenderQueue.StartAt;
		layerPanel.startingRenderQueue = 4100;
		
		DialogController.GetInstance().ShowCommonWindow(presentInfoObj, message, "center", 0, false, 0.0f, delegate() {
			DialogController.GetInstance().HideCommonWindow();
			layerPanel.renderQueue = rQueue;
			layerPanel.startingRenderQueue = renderQueueNum;
			ShowNextRewardDungeonResult(callback, index);
		}, false, true, true, true, false, string.Empty, false);
	}

	private void ShowNextRewardDungeonResult(System.Action callback, int index)
	{
		ShowRewardDungeonResult(callback, index+1);
	}
	
	/// <summary>
	/// Returns from rewards to the detail menu. Old detail cells are destroyed and rebuilt with the
	/// restart flag, reward buttons are disabled, the reward root is hidden and the menu's group-0
	/// tweens replay before the restart callback.
	/// </summary>
	public void Restart()
	{
		DisposeForDetail();
		InitForDetail(true);
		SetEnableRewardItemButtons(false);
		
		rootReward.SetActive(false);
		
		RoomViewController.GetInstance().ShowStatusView();
		
		rootMenu.SetActive(true);
		
		//メニューの表示 層をA、層Bの移動 文字が出ている
		TweenPosition[] tposs = rootMenu.GetComponentsInChildren<TweenPosition>();
		if (tposs != null)
		{
			foreach (TweenPosition t in tposs)
			{
				if (t.tweenGroup == 0)
				{
					t.enabled = true;
					t.ResetToBeginning();
					t.PlayForward();
				}
			}
		}
		
		//ボタンの表示 回転するぐらい
		TweenAlpha[] talphas = rootMenu.GetComponentsInChildren<TweenAlpha>();
		if (talphas != null)
		{
			foreach (TweenAlpha t in talphas)
			{
				if (t.tweenGroup == 0)
				{
					t.enabled = true;
					t.ResetToBeginning();
					t.PlayForward();
				}
			}
		}

		if (_onRestartCallback != null)
		{
			_onRestartCallback();
		}
	}
	
	public void Dispose()
	{
		DisposeForDetail();
		DisposeForReward();
	}
	
	/// <summary>
	/// Destroys each box still alive; the Unity object check skips already destroyed entries. Both
	/// lists are then set to null, so InitForDetail must run before the detail buttons are used
	/// again.
	/// </summary>
	public void DisposeForDetail()
	{
		if (m_listItemsForDetail != null)
		{
			for (int i=0; i<m_listItemsForDetail.Count; i++)
			{
				if (m_listItemsForDetail[i])
				{
					Destroy(m_listItemsForDetail[i]);
					m_listItemsForDetail[i] = null;
				}
			}
			m_listItemsForDetail = null;
			m_listBtnsForDetail = null;
		}
	}
	
	/// <summary>
	/// Destroys each reward cell through its button object, which is the cell root, then clears the
	/// popped chest effects. Lists are set to null, and m_listTreasureBoxEffect is recreated only
	/// by SetupDungeonEvent.
	/// </summary>
	public void DisposeForReward()
	{
		if (m_listItemsForReward != null)
		{
			for (int i = 0; i < m_listItemsForReward.Count; i++)
			{
				Destroy(m_listItemsForReward[i].iBtns.gameObject);
				m_listItemsForReward[i] = null;
			}
			
			m_listItemsForReward = null;
			m_listBtnsForReward = null;
		}
		if (m_listTreasureBoxEffect != null)
		{
			for (int i = 0; i < m_listTreasureBoxEffect.Count; i++)
			{
				if (m_listTreasureBoxEffect[i])
				{
					Destroy(m_listTreasureBoxEffect[i]);
					m_listTreasureBoxEffect[i] = null;
				}
			}
			m_listTreasureBoxEffect = null;
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only tracks touches while turbo mode is on. A touch must be held past 0.16 seconds to
		// count, and the icon changes only when that state flips.
		if (m_bTurboIconOn)
		{
			bool pressed = false;
			
			if (Input.touchCount > 0)
			{
				pressed = true;
			}
			
			if (pressed)
			{
				m_fTouchedTimer += Time.deltaTime;
			}
			else
			{
				m_fTouchedTimer = 0.0f;
			}
			
			bool backup = m_bTouched;
			m_bTouched = m_fTouchedTimer > 0.16f;
			
			if (m_bTouched != backup)
			{
				turboIcon.SetActive(m_bTouched);
			}
		}
	}
	
	/// <summary>
	/// Any change of mode clears the hold timer and hides the icon, so a touch held across the
	/// switch starts counting from zero.
	/// </summary>
	public void SetTurboIconOn(bool flag)
	{
		this.m_bTurboIconOn = flag;

		m_bTouched = false;
		m_fTouchedTimer = 0.0f;
		turboIcon.SetActive(false);
	}
	
	public bool IsTouched()
	{
		return m_bTouched;
	}

	/// <summary>
	/// Returns main-item box rarities followed by bonus ones, or null before a reward is set. For
	/// example, 3 items and 2 bonus items give 5 entries, with entries 3 and 4 taken from bonus
	/// entries 0 and 1.
	/// </summary>
	public int[] GetRewardTreasureBoxRarity()
	{
		if (m_oReward == null)
		{
			return null;
		}
		
		int rNum = m_oReward.items.Length + m_oReward.omakeItems.Length;
		
		//っボックスレアリティ
		int[] tRarity = new int[rNum];
		int idx = 0;
		for ( ; idx < m_oReward.items.Length; idx ++)
		{
			tRarity [ idx ] = m_oReward.items [ idx ].rarity;
		}
		for (int max = idx + m_oReward.omakeItems.Length; idx < max; idx ++)
		{
			tRarity [ idx ] = m_oReward.omakeItems [ idx - m_oReward.items.Length ].rarity;
		}
		
		return tRarity;
	}

	/// <summary>
	/// Tweetボタンが押されたときの処理です
	/// </summary>
	public void OnTweet()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		// The share text key ends with the current region code.
		string shareText = LocalizedStringManager.GetInstance().getLocalizedString("AlrelinInfo_ShareText_REGION_" + RegionInfo.Region);

		ScreenCpaturedSpriteForFreeTweet capture = null;
		tweetBonusPopUpButton.SetActive(false);
		PlayerParamsManager.GetInstance().SetSnsShareTagForMetaps("ハラヘリ");
		PlayerParamsManager.GetInstance().SetTwitterDoneActionForIOS(TweetCloseCallback);
		// Rare effects are hidden before the screen capture component is added; they come back in
		// TweetCloseCallback.
		SetActiveRewardTreasureEffect(false);
		capture = this.gameObject.AddComponent<ScreenCpaturedSpriteForFreeTweet>();
		// Opens the post view 0.2 seconds later. On close it runs the shared close handler and
		// removes the capture component.
		QUABERENActionDelay.Action(0.2f).Play(delegate()
		{
			PostTwitterView post = RoomViewController.GetInstance().AddPostToTwitterView(false);
			post.OnCloseAction = (bool result) =>
			{
				TweetCloseCallback(result);
				if (capture != null)
				{
					UnityEngine.Object.DestroyObject(capture);
				}
			};
			post.Setup(shareText, null, FileUtility.GetScreenCaptureFilePathForShared("screen.png"));
		});
	}

	/// <summary>
	/// A post that went through and is still eligible grants the bonus and restores effects and
	/// popup after it; otherwise effects and popup come back at once.
	/// </summary>
	private void TweetCloseCallback(bool isPosted)
	{
		if (isPosted && TweetBonusPresentUtility.CanReciveTweerBonusPresent(TweetBonusPresentCategory.Haraheri))
		{
			SetActiveRewardTreasureEffect(false);
			TweetBonusPresentUtility.TweetBonusPresent(TweetBonusPresentCategory.Haraheri,null, null, delegate()
			{
				SetActiveRewardTreasureEffect(true);
				UpdateTweetPresentPopUp();
			});
		}
		else
		{
			SetActiveRewardTreasureEffect(true);
			UpdateTweetPresentPopUp();
		}
	}

	private void SetActiveRewardTreasureEffect(bool isActive)
	{
		foreach (BigRewardItemInfo info in this.m_listItemsForReward)
		{
			if (info.rareEffect != null)
			{
				info.rareEffect.SetActive(isActive);
			}
		}
	}
	
	/// <summary>
	/// The popup button is visible only while the bonus can still be received.
	/// </summary>
	private void UpdateTweetPresentPopUp()
	{
		tweetBonusPopUpButton.SetActive(TweetBonusPresentUtility.CanReciveTweerBonusPresent(TweetBonusPresentCategory.Haraheri));
	}
	
	/// <summary>
	/// Drops the cached prefab references when the view is destroyed.
	/// </summary>
	void OnDestroy()
	{
		_itemPrefForDetail = null;
		_treasureEffectPrefForDetail = null;
		_nonePrefForDetail = null;
		
		_itemPrefForReward = null;
		_rareEffect1PrefForReward = null;
		_rareEffect2PrefForReward = null;
		_rareEffect3PrefForReward = null;
		_treasureEffectPrefForReward = null;
	}
}
