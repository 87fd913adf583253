/*
 * Fills an item detail window. Show resolves the item to its base entry and writes the name, icon,
 * sell price, enhance exp and owned count. It then either lists drop locations from collection
 * master data or falls back to a localized free text. ShowItemInfo runs first because it decides
 * whether the growth-material guide is shown. The location list and the free text both read
 * m_EvoGuide.activeSelf to pick their vertical positions and the window height. Location rows are
 * clones of a template label added under a grid, the frame height is sized from how many rows were
 * added, and Escape or OnClose has the room controller destroy the view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemCollectionView : MonoBehaviour
{
	// ウィンドウ基本サイズ
	static int WINDOW_BASE_HEIGHT = 78;
	// Locationの表示色
	static string ENABLE_COLOR_STR = "[ffffff]";
	static string DISABLE_COLOR_STR = "[666666]";
	// 成長素材判別表示用の値
	static int WINDOW_MATERIAL_GUIDE_HEIGHT = 32;
	static int GUIDE_ENABLE_GRID_POSY = -24;
	static int GUIDE_DISABLE_GRID_POSY = 10;
	static int GUIDE_ENABLE_FREE_TEXT_POSY = -85;
	static int GUIDE_DISABLE_FREE_TEXT_POSY = -65;

	void Update()
	{
		// Escape is ignored while a common dialog is open, so the key does not close this view
		// underneath that dialog.
		if (Input.GetKeyDown(KeyCode.Escape) && !DialogController.GetInstance().IsCommonWindowOpen())
		{
			OnClose();
		}
	}

	public void Show(string itemId)
	{
		// When the item has a base entry, details and locations are shown for the base id while
		// the original id is passed on as beforeItemId; with no base entry both ids are equal and
		// no evolution state is shown.
		string nextId = itemId;
		ItemMasterData masterData = ItemMasterManager.GetInstance().GetBaseItemMasterData(itemId);
		if (masterData != null)
		{
			nextId = masterData.id;
		}

		// Must run before the location list or free text, whose layout checks whether the guide
		// this call may enable is active.
		ShowItemInfo(nextId, itemId);
		ItemCollectionMasterData collectionMasterData = ItemCollectionMasterManager.GetInstance().GetMasterData(nextId);
		if (collectionMasterData != null)
		{
			ShowGetDungeonList(collectionMasterData);
		}
		else
		{
			ShowItemGetInfo(nextId);
		}
	}

	void ShowItemInfo(string itemId, string beforeItemId)
	{
		string name = string.Empty;
		int price = 0;
		int exp = 0;

		EquipmentsMasterData equipMasterData = null;
		ItemMasterData itemMasterData = null;
		// Ids containing an equipment prefix read from the equipment master, all others from the
		// item master; the fetched entry is used without a null check.
		if (itemId.Contains("Weapon_") ||
			itemId.Contains("Shield_") ||
			itemId.Contains("Armor_") ||
			itemId.Contains("Helmet_"))
		{
			equipMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemId);
			name = equipMasterData.GetLocalizedName();
			price = equipMasterData.sell;
			exp = equipMasterData.enhanceBaseExp;
		}
		else
		{
			itemMasterData = ItemMasterManager.GetInstance().GetMasterData(itemId);
			name = itemMasterData.GetLocalizedName();
			price = itemMasterData.sell;
			exp = itemMasterData.enhanceBaseExp;
		}

		// Item情報
		m_ItemName.text = name;
		m_ItemIcon.spriteName = EventSequenceFunctions.GetInstance().ExcuteGetItemIconName(itemId);
		m_ItemPrice.text = price.ToString();
		m_ItemExp.text = "+" + exp.ToString();
		m_ItemCount.text = SaveDataManager.GetInstance().PlayerParams.getUserItemNum(itemId).ToString();

		// 成長素材の場合下部に文章を表記
		// beforeItemがある場合は表示
		// 元の武器と表示武器が違う場合は上位素材判定
		string text = string.Empty;
		// True only when Show substituted a base id: details then describe the base item, but the
		// icon reverts to the original item and the broken marker is shown.
		bool isEvolution = (itemId != beforeItemId);
		m_Icon_Broken.SetActive(isEvolution);
		if (isEvolution)
		{
			m_ItemIcon.spriteName = EventSequenceFunctions.GetInstance().ExcuteGetItemIconName(beforeItemId);
			text = "UI_ItemCollection_MaterialGuide_Broken";
		}

		// 現在武器が最終塔武器の場合
		// それ以上成長しない武器の場合、下部の文章を強化上限に変更する
		bool isWeaponLvMax = false;
		// An item whose legend-converted id exists as a Weapon_ entry, and whose own entry has no
		// evolutionItemID, cannot grow further; when both cases apply, the LvMax text replaces the
		// broken text.
		string weaponLegendId = EquipmentsMasterManager.GetInstance().ConvWeaponLegendId(itemId);
		if (EquipmentsMasterManager.GetInstance().GetMasterData(weaponLegendId) != null &&
			weaponLegendId.Contains("Weapon_"))
		{
			EquipmentsMasterData nextEquipsMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemId);
			if (string.IsNullOrEmpty(nextEquipsMasterData.evolutionItemID))
			{
				isWeaponLvMax = true;
				text = "UI_ItemCollection_MaterialGuide_LvMax";
			}
		}
		m_Icon_LvMax.SetActive(isWeaponLvMax);

		// 成長素材でない場合は、成長案内を表示しない
		m_EvoGuide.SetActive(false);
		if (!string.IsNullOrEmpty(text))
		{
			m_EvoGuide.SetActive(true);
			m_EvoGuideText.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString(text), name);
		}
	}

	void ShowGetDungeonList(ItemCollectionMasterData masterData)
	{
		// 既に解放されている場所
		List<string> unlockDungeons = SaveDataManager.GetInstance().PlayerParams.unlockDungeons;
		List<string> unlockKingDevilDungeons = SaveDataManager.GetInstance().PlayerParams.unlockKingDevilDungeons;
		List<string> unlockEventDungeons = SaveDataManager.GetInstance().PlayerParams.unlockEventDungeons;
		List<string> unlockHaraheriAdventurers = SaveDataManager.GetInstance().PlayerParams.unlockHaraheriAdventurers;

		// 解放されていない場合を持つ可能性がある場所
		List<ItemCollectionDungeonInfo> dungeonInfoList = masterData.SelectDungeonInfoList(5);

		List<ItemCollectionDungeonInfo> dungeonList = dungeonInfoList.Where(x => x.dropType != ItemCollectionDungeonInfo.DropType.Haraheri).ToList();
		List<ItemCollectionDungeonInfo> haraheriList = dungeonInfoList.Where(x => x.dropType == ItemCollectionDungeonInfo.DropType.Haraheri).ToList();

		if (dungeonInfoList.Count == 0)
		{
			ShowItemGetInfo(masterData.itemId);
			return;
		}

		m_DungeonInfo.gameObject.SetActive(true);
		m_FreeText.gameObject.SetActive(false);

		// ダンジョン情報
		int haraheriIndex = 0;
		// A dungeon in none of the three categories stays enabled. Main dungeons are enabled if
		// unlocked themselves or through any reference dungeon, while Yamanote and Piramid
		// dungeons need their own id in the matching unlock list; a later category check overrides
		// an earlier one.
		foreach (var dungeonInfo in dungeonList)
		{
			// 未表示ダンジョンは非表示
			bool isEnableDungeon = true;
			if (masterData.IsMainDungeon(dungeonInfo.dungeonId))
			{
				isEnableDungeon = false;
				// 表示されているダンジョンか参照ダンジョンが表示されていたら表示
				if (unlockDungeons.Contains(dungeonInfo.dungeonId))
				{
					isEnableDungeon = true;
				}
				else
				{
					List<DungeonsMasterData> referenceMasterDatas = DungeonsMasterManager.GetInstance().GetReferenceDungeonMasterDataList(dungeonInfo.dungeonId);
					foreach (DungeonsMasterData dungeonMasterData in referenceMasterDatas)
					{
						if (unlockDungeons.Contains(dungeonMasterData.id))
						{
							isEnableDungeon = true;
							break;
						}
					}
				}
			}
			if (masterData.IsYamanoteDungeon(dungeonInfo.dungeonId))
			{
				isEnableDungeon = false;
				if (unlockKingDevilDungeons.Contains(dungeonInfo.dungeonId)) isEnableDungeon = true;
			}
			if (masterData.IsPiramidDungeon(dungeonInfo.dungeonId))
			{
				isEnableDungeon = false;
				if (unlockEventDungeons.Contains(dungeonInfo.dungeonId)) isEnableDungeon = true;
			}

			// haraheriIndex counts rows added in this dungeon section, heading included: two
			// dungeons give 1 + 2 = 3.
			if (haraheriIndex == 0)
			{
				AddLocationName(LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemCollection_GetDungeon"));
				haraheriIndex++;
			}

			string dungeonName = string.Empty;
			if (isEnableDungeon)
			{
				dungeonName = ENABLE_COLOR_STR + dungeonInfo.GetLocalizedDungeonName() + GetIconName(dungeonInfo);
			}
			else
			{
				// Locked places show a generic localized name instead of the real one, with no
				// drop icon.
				dungeonName = DISABLE_COLOR_STR + LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemCollection_DisableLocationName");
			}
			AddLocationName(dungeonName);
			haraheriIndex++;
		}

		int dungeonIndex = 0;
		foreach (var haraheriInfo in haraheriList)
		{
			bool isEnableHaraheri = true;
			if (haraheriInfo.dropType == ItemCollectionDungeonInfo.DropType.Haraheri)
			{
				isEnableHaraheri = false;
				string dungeonId = haraheriInfo.dungeonId;

				// 解放しているハラヘリ情報を取得
				List<string> dungeonIdList = new List<string>();
				foreach (var unlockId in unlockHaraheriAdventurers)
				{
					string[] idList = HaraheriAdventurerMasterManager.GetInstance().GetRelatedMasterDataIds(unlockId);
					dungeonIdList.AddRange(idList.ToList<string>());
					dungeonIdList.Add(unlockId);
				}

				if (dungeonIdList.Contains(dungeonId))
				{
					isEnableHaraheri = true;
				}
			}

			// dungeonIndex counts rows in this section; a blank spacer row comes before the
			// heading only when the dungeon section added rows.
			if (dungeonIndex == 0)
			{
				if (haraheriIndex > 0)
				{
					AddLocationName(string.Empty);
					dungeonIndex++;
				}
				AddLocationName(LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemCollection_GetHaraheriAdventurer"));
				dungeonIndex++;
			}
			AddLocationName((isEnableHaraheri ? ENABLE_COLOR_STR : DISABLE_COLOR_STR) + haraheriInfo.GetLocalizedDungeonName() + GetIconName(haraheriInfo));
			dungeonIndex++;
		}

		// Example: two dungeons and one Haraheri entry give 3 + 3 = 6 rows, so height is 78 + 6 ×
		// cellHeight, plus 32 when the guide is shown.
		int total = haraheriIndex + dungeonIndex;
		m_DungeonInfo.repositionNow = true;
		m_WindowFrame.height = WINDOW_BASE_HEIGHT + (int)m_DungeonInfo.cellHeight * total;
		m_DungeonInfo.transform.SetLocalPositionY(GUIDE_DISABLE_GRID_POSY);

		// 成長ガイドが表示されている場合は位置を調整する
		if (m_EvoGuide.activeSelf)
		{
			m_DungeonInfo.transform.SetLocalPositionY(GUIDE_ENABLE_GRID_POSY);
			m_WindowFrame.height += WINDOW_MATERIAL_GUIDE_HEIGHT;
		}
	}

	void AddLocationName(string locationName)
	{
		// Clones the template label as a new child of the grid and activates it; rows are only
		// ever appended here.
		GameObject locationObj = NGUITools.AddChild(m_DungeonInfo.gameObject, m_LocationName.gameObject);
		UILabel dungeonNameLabel = locationObj.GetComponent<UILabel>();
		dungeonNameLabel.text = locationName;
		locationObj.gameObject.SetActive(true);
	}

	string GetIconName(ItemCollectionDungeonInfo dungeonInfo)
	{
		string iconName = string.Empty;
		// The result is appended directly to the location name: the iTC_ prefix plus the info for
		// Treasure, the monster type text for Monster when that monster exists, the raw info for
		// Haraheri, and empty otherwise.
		switch (dungeonInfo.dropType)
		{
			case ItemCollectionDungeonInfo.DropType.Treasure:
				iconName = "iTC_" + dungeonInfo.dropTypeInfo;
				break;
			case ItemCollectionDungeonInfo.DropType.Monster:
				MonsterMasterData masterData = MonsterMasterManager.GetInstance().GetMasterData(dungeonInfo.dropTypeInfo);
				if (masterData != null)
				{
					iconName = Utility.GetTextWithMonsterType(masterData.type.ToString(), false);
				}
				break;
			case ItemCollectionDungeonInfo.DropType.Haraheri:
				iconName = dungeonInfo.dropTypeInfo;
				break;
		}
		return iconName;
	}

	void ShowItemGetInfo(string itemId)
	{
		m_DungeonInfo.gameObject.SetActive(false);
		m_FreeText.gameObject.SetActive(true);
		string text = "ItemCollection_" + itemId;
		string str = LocalizedStringManager.GetInstance().getLocalizedString(text);
		// A lookup that returns its own key is treated as missing, and the common text is used
		// instead.
		if (str == text) str = LocalizedStringManager.GetInstance().getLocalizedString("ItemCollection_Common");
		m_FreeText.transform.SetLocalPositionY(!m_EvoGuide.activeSelf ? GUIDE_DISABLE_FREE_TEXT_POSY : GUIDE_ENABLE_FREE_TEXT_POSY);
		m_FreeText.text = str;
	}

	public void Close()
	{
		// Only hides the view, while OnClose has it destroyed by the room controller.
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
		this.gameObject.SetActive(false);
	}

	#region EventHandler
	public void OnClose()
	{
		// Defers the destroy request by 0.01 seconds, so it runs after the current Update or click
		// handler has returned.
		QUABERENActionDelay.Action(0.01f)
			.Play(() => {
				RoomViewController.GetInstance().DestroyItemCollectionView();
			}
		);
	}
	#endregion

#region Fields
	[SerializeField]
	private UISprite m_ItemIcon;

	[SerializeField]
	private UILabel m_ItemName;

	[SerializeField]
	private UILabel m_ItemPrice;

	[SerializeField]
	private UILabel m_ItemExp;

	/// <summary>
	/// Grid holding the location rows; hidden when the free text is shown instead.
	/// </summary>
	[SerializeField]
	private UIGrid m_DungeonInfo;

	[SerializeField]
	private UILabel m_FreeText;

	[SerializeField]
	private UILabel m_ItemCount;

	[SerializeField]
	private UISprite m_WindowFrame;

	/// <summary>
	/// Template label cloned for each location row.
	/// </summary>
	[SerializeField]
	private UILabel m_LocationName;

	[SerializeField]
	private UILabel m_EvoGuideText;

	[SerializeField]
	private GameObject m_EvoGuide;

	[SerializeField]
	private GameObject m_Icon_LvMax;

	[SerializeField]
	private GameObject m_Icon_Broken;

	public bool isForecNotFound;

#endregion
}
