/*
 * Shows a monster's stats or its possible drops in one message window, switching between two child
 * windows by mode. SetDropitems rebuilds the drop list from boss drop records and encoded drop
 * strings. It turns each content ID into a name, icon, rarity and atlas choice, skips repeated
 * IDs, and lays out up to four icons sorted by rarity. Clicking an icon shows the item's name in a
 * small popup under a high-depth panel created in Start, and ShowDetailWindow hides that popup by
 * the same key. SetDropitems must run before hasDropItems is read or an icon is clicked, since
 * dropItems is only created there.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Display record for one drop: its content ID (used to skip repeats), name, icon sprite, rarity
/// for sorting, and kind, which picks the atlas.
/// </summary>
class DropItemDataForDungeonMonsterWindowView
{
	public enum ItemType
	{
		Item,
		Equipment,
		ShopItem,
		Secret
	}
	public string contentsID;
	public string icon;
	public string name;
	public int rare;
	public ItemType itemType;
}


public class DungeonMonsterWindowView : MessageWindowView
{
    public enum Mode
    {
		Detail,
        DropItems
    }
	
    [SerializeField]
	private UILabel hpLabel;
    [SerializeField]
	private UILabel attackLabel;
    [SerializeField]
	private UILabel defenceLabel;
    [SerializeField]
	private UILabel speedLabel;
    [SerializeField]
	private UILabel monsterTypeLabel;
    [SerializeField]
	private GameObject detailWindow;
    [SerializeField]
	private GameObject dropItemsWindow;
    [SerializeField]
	private UISprite[] dropItemIcons;
    [SerializeField]
	private UILabel dropItemLabel;
    [SerializeField]
	private UIAtlas itemAtras;
    [SerializeField]
	private UIAtlas equipmentAtras;

	/// <summary>
	/// Filled only by SetDropitems; after sorting, the icon at position i shows entry i.
	/// </summary>
	private List<DropItemDataForDungeonMonsterWindowView> dropItems;

	public Mode mode = Mode.Detail;

	/// <summary>
	/// True when at least one drop was collected; reading it before SetDropitems throws because the
	/// list is still null.
	/// </summary>
	public bool hasDropItems
	{
		get {
			return 0 < dropItems.Count;
		}
	}

	private UIPanel myPanel;

    /// <summary>
    /// Creates a child panel at depth 1000 to hold item-name popups and routes every drop icon's
    /// click to OnDropItemIconClickAction; each icon needs a ButtonEventHelper.
    /// </summary>
    private void Start()
    {
	    myPanel = NGUITools.AddChild<UIPanel>(gameObject);
	    myPanel.depth = 1000;

		foreach (UISprite uiSprite in dropItemIcons)
		{
			uiSprite.GetComponent<ButtonEventHelper>().OnClickAction = OnDropItemIconClickAction;
		}
    }
	
	/// <summary>
	/// Hides all icons and the message label first, so icons left over from a previous call do not
	/// stay visible.
	/// </summary>
	void setupDropItemWindow()
	{
		foreach(var icon in dropItemIcons)
		{
			icon.gameObject.SetActive(false);
		}
		dropItemLabel.gameObject.SetActive(false);
		if(!hasDropItems)
		{
			dropItemLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_MonsterCollection_003", false);
			dropItemLabel.gameObject.SetActive(true);
		}
		else
		{
			// Sorts by rarity, highest first; equal rarities have no guaranteed order because
			// List.Sort is unstable.
			dropItems.Sort((t1,t2)=>{
					if(t1.rare<t2.rare)
					{
						return 1;
					}
					else if(t1.rare>t2.rare)
					{
						return -1;
					}
					return 0;
				});
			// At most four icons are shown, so lower-rarity drops past the fourth do not appear.
			int count = dropItems.Count;
			if(4<count)
			{
				count = 4;
			}
			// For each count, firstX and xspace centre the row using x = xspace * i - firstX.
			// Three icons give -40, 0 and 40; two give -24 and 24; four give -54, -18, 18 and 54.
			int[] firstXs = new int[]{0,24,40,54};
			int firstX = firstXs[count-1];
			int[] xsapces = new int[]{0,48,40,36};
			int xspace = xsapces[count-1];
			int index = 0;
			for(int i = 0;i<count;++i)
			{
				var data = dropItems[i];
				var icon = dropItemIcons[i];
				icon.gameObject.SetActive(true);
				// Equipment icons use the equipment atlas; every other kind, including shop items
				// and the chest, uses the item atlas.
				if(data.itemType == DropItemDataForDungeonMonsterWindowView.ItemType.Equipment)
				{
					icon.atlas = equipmentAtras;
				}
				else
				{
					icon.atlas = itemAtras;
				}
				icon.spriteName = data.icon;
				Transform trans = icon.transform;
				trans.localPosition = new Vector3(xspace * index - firstX,trans.localPosition.y,trans.localPosition.z);
				++index;
			}
		}
	}
	
	/// <summary>
	/// Clears the text without the typing effect and hides the drop-name popup so it does not stay
	/// over the stats.
	/// </summary>
	public void ShowDetailWindow()
	{
		mode = Mode.Detail;
        UpdateText(string.Empty, false);
		detailWindow.SetActive(true);
		dropItemsWindow.SetActive(false);
		DialogController dialogController = DialogController.GetInstance();
		dialogController.HideSmallMessageWindow("MONSTER_DROP_ITEM");
	}

	public void ShowDropItemWindow()
	{
		mode = Mode.DropItems;
		detailWindow.SetActive(false);
		dropItemsWindow.SetActive(true);
	}

	/// <summary>
	/// The sender's tag is used as the index into dropItems, so each icon's tag must equal its
	/// position in dropItemIcons.
	/// </summary>
	public void OnDropItemIconClickAction(ButtonEventHelper sender)
	{
		var itemName = dropItems[sender.tag].name;
		showItemName(itemName,sender.gameObject);
	}

	private void showItemName(string itemName,GameObject p)
	{
		// Cancels any pending fade for this key, shows the name at the icon's world position, then
		// requests its fade-out under the same key.
		string key = "MONSTER_DROP_ITEM";
		DialogController dialogController = DialogController.GetInstance();
		dialogController.StopDelayedFadeOutSmallItemMessageWindow(key);
		dialogController.ShowSmallItemMessageWindow(myPanel.gameObject,key,itemName, p.transform.position, null, 1.5f);
		dialogController.FadeOutSmallItemMessageWindow(key, 0.5f);
	}
	
	public void SetHPValue(int current, int max)
	{
        // Below 1000, shows current/max, for example 250/300; from 1000 up, shows only the current
        // value, for example 1200.
        if (current < 1000)
        {
            hpLabel.text = string.Format("{0}/{1}", current.ToString(), max.ToString());
        }
        else
        {
            hpLabel.text = string.Format("{0}", current.ToString());
        }
	}

	public void SetAttackValue(int attack)
	{
        attackLabel.text = attack.ToString();
	}

	public void SetDefenceValue(int defence)
	{
		defenceLabel.text = defence.ToString();
	}

	public void SetSpeedValue(int speed)
	{
		speedLabel.text = speed.ToString();
	}

	public void SetMonsterTypeValue(string type)
	{
		monsterTypeLabel.text = Utility.GetTextWithMonsterType(type);
	}

	/// <summary>
	/// Writes the text through the base class's typing effect, then either applies window
	/// background type 0 or hides the background.
	/// </summary>
	public override void UpdateText(string txt, bool isAnimate = true)
	{
		typoEffect.UpdateText(lb, txt, isAnimate);
		
		if (_hasWindowBg)
		{
			updateWindowType(0);
		}
		else
		{
			HideBg();
		}
	}

	/// <summary>
	/// Starts a fresh list on each call and adds boss drops before regular ones, so a repeated ID
	/// keeps its boss entry; then it rebuilds the icons.
	/// </summary>
	public void SetDropitems(
		List<BossBattleDropInfo> bossDropItemInfoList, 
		string[] dropInfoArray
		)
	{
		dropItems = new List<DropItemDataForDungeonMonsterWindowView>();
		setBossDropItemInfoList(bossDropItemInfoList);
		setDropInfoArray(dropInfoArray);
		setupDropItemWindow();
	}

	/// <summary>
	/// 表示アイテム情報作成
	/// </summary>
	/// <returns>The drop item info.</returns>
	/// <param name="contentsId">Contents identifier.</param>
	private DropItemDataForDungeonMonsterWindowView createDropItemData(string contentsId)
	{
		DropItemDataForDungeonMonsterWindowView data = new DropItemDataForDungeonMonsterWindowView();
		data.contentsID = contentsId;
		// The checks run in order. The three named IDs, or any unconsumable item, become shop
		// items, whose rarity stays 0 and so sorts last. IDs containing an equipment prefix are
		// equipment. The literal Secret is the treasure-chest placeholder with rarity 5. Anything
		// else is read as a plain item.
		if (contentsId == "onigiri1" ||
			contentsId == "goodkey1" ||
			contentsId == "sokoadd10" ||
			DRMasterManager.GetInstance().IsUnconsumableItem(contentsId))
		{
			// 消費しないドロップアイテムタイプ
			ShopItemData shopItemMasterData = ShopItemMasterManager.GetInstance().GetMasterDataFromProductId(contentsId);
			data.name = shopItemMasterData.GetLocalizedName();
			data.icon = shopItemMasterData.icon;
			data.itemType = DropItemDataForDungeonMonsterWindowView.ItemType.ShopItem;
		}
		else if (contentsId.Contains("Weapon_") ||
			contentsId.Contains("Shield_") ||
			contentsId.Contains("Armor_") ||
			contentsId.Contains("Helmet_"))
		{
			// 装備品タイプ
			EquipmentsMasterData equipMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(contentsId);
			data.name = equipMasterData.GetLocalizedName();
			data.icon = equipMasterData.icon;
			data.rare = equipMasterData.rare;
			data.itemType = DropItemDataForDungeonMonsterWindowView.ItemType.Equipment;
		}
		else if (contentsId.Equals("Secret"))
		{
			// 宝箱
			data.name = LocalizedStringManager.GetInstance().getLocalizedString("UI_MonsterCollection_002", true);
			data.icon = "TreasureChestAll";
			data.rare = 5;
			data.itemType = DropItemDataForDungeonMonsterWindowView.ItemType.Secret;
		}
		else
		{
			// 道具タイプ
			ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(contentsId);
			data.name = itemMasterData.GetLocalizedName();
			data.icon = itemMasterData.icon;
			data.rare = itemMasterData.rare;
			data.itemType = DropItemDataForDungeonMonsterWindowView.ItemType.Item;
		}
		return data;
	}

	/// <summary>
	/// ボスバトルドロップ情報リストを表示アイテム情報としてセットする。
	/// </summary>
	/// <param name="bossDropItemInfoList">Boss drop item info list.</param>
	private void setBossDropItemInfoList(List<BossBattleDropInfo> bossDropItemInfoList)
	{
		// A null or empty list adds nothing.
		if ((bossDropItemInfoList == null) || (0 >= bossDropItemInfoList.Count))
		{
			return;
		}
		foreach (var bossDropInfo in bossDropItemInfoList)
		{
			DropItemDataForDungeonMonsterWindowView dropItemData = createDropItemData(bossDropInfo.contentsID);
			if (dropItemData != null && !IsOverlapAtDropItems(dropItemData))
			{
				dropItems.Add(dropItemData);
			}
		}
	}

	/// <summary>
	/// ドロップ情報配列を表示アイテム情報としてセットしてください。
	/// </summary>
	/// <param name="dropInfoArray">Drop info array.</param>
	private void setDropInfoArray(string[] dropInfoArray)
	{
		// マスターデータの取得
		TreasureContentsMasterManager treasureContentsMasterManager = TreasureContentsMasterManager.GetInstance();

		// The array must not be null. Each string is parsed into a type and a value; types other
		// than Item and Treasure add nothing.
		foreach (string dropInfoText in dropInfoArray)
		{
			MonsterDropInfo dropInfo = new MonsterDropInfo(dropInfoText);
			MonsterDropInfo.eDropType dropType = dropInfo.dropType;
			if (dropType == MonsterDropInfo.eDropType.Item)
			{
				// アイテム
				DropItemDataForDungeonMonsterWindowView dropItemData = createDropItemData(dropInfo.dropValue);
				if (dropItemData != null && !IsOverlapAtDropItems(dropItemData))
				{
					dropItems.Add(dropItemData);
				}
			}
			else if (dropType == MonsterDropInfo.eDropType.Treasure)
			{
				// 宝箱
				string dropValue = dropInfo.dropValue;
				// The five grade names all map to the single Secret entry, so several chest drops
				// show as one chest icon.
				if ((dropValue == "Bronze") ||
					(dropValue == "Silver") ||
					(dropValue == "Gold") ||
					(dropValue == "Platinum") ||
					(dropValue == "Random"))
				{
					DropItemDataForDungeonMonsterWindowView dropItemData = createDropItemData("Secret");
					if (dropItemData != null && !IsOverlapAtDropItems(dropItemData))
					{
						dropItems.Add(dropItemData);
					}
				}
				else
				{
					// Any other treasure value names a contents table, and each content ID in it
					// is added separately.
					TreasureContentsMasterData treasureContentsMasterData = treasureContentsMasterManager.GetMasterData(dropValue);
					TreasureContentsData[] contentsArray = treasureContentsMasterData.treasureContentsDataArray;
					foreach (var contentsData in contentsArray)
					{
						DropItemDataForDungeonMonsterWindowView dropItemData = createDropItemData(contentsData.contentsID);
						if (dropItemData != null && !IsOverlapAtDropItems(dropItemData))
						{
							dropItems.Add(dropItemData);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// アイテムリストに重複しているか調べます
	/// </summary>
	/// <param name="item">Item.</param>
	private bool IsOverlapAtDropItems(DropItemDataForDungeonMonsterWindowView item)
	{
		// A linear search by content ID, so the first entry added for an ID wins.
		foreach (var drop in dropItems)
		{
			if (drop.contentsID == item.contentsID)
			{
				return true;
			}
		}
		return false;
	}
}
