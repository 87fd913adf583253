/*
 * Describes one item as master data: stat modifiers, sale values, category and rarity, display
 * text, skill, reuse turns and the material used for repair. The constructor sets numeric fields
 * to 0, text fields to empty and purchase to enabled. Derived properties report whether the item
 * has a skill and whether it can break. The localization methods build a key from the id plus a
 * suffix and fall back to the raw field when the lookup gives back the key itself.
 */
using System;
using UnityEngine;

[Serializable]
	public class ItemMasterData
	{
	public enum eCategory {
		None,
		Immediately,  // 使うとすぐに効果が発動する
		Inventory,
	}
	public enum eTarget
	{
		None,
		Player,
		Monster,
	}
	public enum eRarerity
	{
		None,
		Rare_1,
		Rare_2,
		Rare_3,
		Rare_4,
		Rare_5,
	}
	public string	id;			// アイテムid
	public int		hp;			// 最大HP増減量
	public int		atk;		// 攻撃力増減量
	public int		def;		// 防御力増減量
	public int		breakrate;	// 壊れる確率
	public int		gold;		// 売却額
	public int		sell;		// 売却額のBase値
	public int		enhanceLevel;
	public int		enhanceBaseExp;

	public eCategory category;

	public eTarget	target;		// バフ対象 (改善不要による、未使用項目)

	// アイテム情報
	public string	icon;		
	public string	anim;
	public string	name;		
	public string	desc;		
	public string   effectDesc;
	public int 		rare;
	public string   skillID;
	public string 	material;
	public string 	sort;
	public string	brokentext;

	public int      turn;              // ターン数
	public string   brokenMaterialID;  // 修復処理に使用する素材ID
	public int		price;
	public string	shopSortValue;

	public bool		isEnabledPurchase;

	public ItemMasterData() {
		this.hp = 0;
		this.atk = 0;
		this.def = 0;
		this.breakrate = 0;
		this.gold = 0;
		this.sell = 0;
		this.enhanceLevel = 0;
		this.enhanceBaseExp = 0;
		this.category = eCategory.None;
		this.target = eTarget.None;
		this.icon = string.Empty;
		this.anim = string.Empty;
		this.name = string.Empty;
		this.desc = string.Empty;
		this.effectDesc = string.Empty;
		this.rare =  0;
		this.skillID = string.Empty;
		this.material = string.Empty;
		this.sort = string.Empty;
		this.brokentext = string.Empty;
		this.turn = 0;
		this.brokenMaterialID = string.Empty;
		this.price 		= 0;
		this.shopSortValue	= string.Empty;
		this.isEnabledPurchase	= true;	// デフォルトは購入可能にしておく
	}

	/// <summary>
	/// True when skillID is neither null nor empty.
	/// </summary>
	public bool hasSkill{ get { return ! string.IsNullOrEmpty(this.skillID); } }

	/// <summary>
	/// 破壊システムで壊れないアイテムであるか
	/// </summary>
	public bool isInfiniteAvailable { get { return (string.IsNullOrEmpty(this.brokenMaterialID)); } }

	/// <summary>
	/// ローカライズされたアイテム名を取得する.
	/// </summary>
	public string GetLocalizedName()
	{
		// ダンジョンのロックアイテムは例外で特殊IDをローカライズキーとして使う
		if(this.name == "Dungeon_Lock_Type") {
			// Uses the first two characters of the id's last underscore-separated segment as the
			// rank. For example, "Lock_Key_205" gives "20" and the key
			// "Dungeon_Lock_Type_20_Name". A last segment shorter than two characters makes
			// Substring throw.
			var splitId = this.id.Split('_');
			var eDungeonRank = splitId[splitId.Length - 1].Substring(0, 2);

			var localizedID = string.Format("Dungeon_Lock_Type_{0}_Name", eDungeonRank);

			return LocalizedStringManager.GetInstance().getLocalizedString(localizedID, true);
		}

		string localizedIDKey = string.Format("{0}_Name", this.id);
		string retString = LocalizedStringManager.GetInstance().getLocalizedString(localizedIDKey, true);
		
		// A result equal to the key is treated as a missing translation, so the unlocalized name
		// field is returned.
		if(localizedIDKey == retString) {
			Debug.LogWarning(string.Format("ItemMasterData GetLocalizedName localizedID{0} are not exist", localizedIDKey));
			retString = this.name;
		}

		return retString;
	}

	/// <summary>
	/// ローカライズされたアイテムの説明を取得する.
	/// </summary>
	public string GetLocalizedDescription()
	{
		string localizedIDKey = string.Format("{0}_Description", this.id);
		string retString = LocalizedStringManager.GetInstance().getLocalizedString(localizedIDKey, true);

		// The same missing-key test as the name, here falling back to desc.
		if(localizedIDKey == retString) {
			Debug.LogWarning(string.Format("ItemMasterData GetLocalizedDescription localizedID{0} are not exist", localizedIDKey));
			retString = this.desc;
		}

		return retString;
	}
	
	/// <summary>
	/// ローカライズされたアイテムの効果説明を取得する.
	/// </summary>
	public string GetLocalizedEffectDescription()
	{
		string localizedIDKey = string.Format("{0}_EffectDescription", this.id);
		string retString = LocalizedStringManager.GetInstance().getLocalizedString(localizedIDKey, true);

		// The same missing-key test, falling back to effectDesc.
		if(localizedIDKey == retString) {
			Debug.LogWarning(string.Format("ItemMasterData GetLocalizedEffectDescription localizedID{0} are not exist", localizedIDKey));
			retString = this.effectDesc;
		}

		return retString;
	}
}
