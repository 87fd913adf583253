/*
 * Decides a treasure chest's rarity, its contents and its chest animation from the object ID.
 * "Random" or an empty ID rolls a rarity from the dungeon's reward rates. A bare rarity name is
 * used as given. Any other ID draws a contents ID, loads its equipment or item data, and derives
 * the rarity from that data's rare value.
 */
using UnityEngine;

public class TileTreasureInfo : TileObjectInfo
{

    public enum eRare
    {
        Bronze,
        Silver,
        Gold,
        Platinum,
        Coffin,
    }

    public enum eContentsType
    {
        Unknown,
        Equipment,
        Item,
    }

    public eRare rare;

    public eContentsType contentsType;

    public string animName;

    public string contentsID;
    public string contentsIconName;
    public string contentsName;
    public string contentsDescription;
    public bool isShowContents;
    public int contentsValue;

    public TileTreasureInfo(string objID, string dungeonID, string removeContentsID = null)
        : base(objID)
    {

        if (string.IsNullOrEmpty(objID) || objID == "Random") //お宝の中身をランダムで決定する場合
        {
            // Going by what they read, the local named bronze holds the Silver chance, silver
            // holds the Gold chance and gold holds the Platinum chance. All are percentages
            // compared against a roll from 0 to 100.
            float bronze = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID).bigRewardSilverRate;
            float silver = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID).bigRewardGoldRate;
            float gold = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID).bigRewardPlatinaRate;

            rare = eRare.Bronze;
            // The bands are laid end to end as Platinum, then Gold, then Silver, and anything past
            // them stays Bronze. With Platinum 5, Gold 15 and Silver 30: a roll of 3 gives
            // Platinum, 12 gives Gold (5 to 20), 40 gives Silver (20 to 50), and 70 gives Bronze.
            float rate = Random.Range(0, 100f);
            float sum = 0;

            //プラチナ
            if (rate <= gold)
            {
                rare = eRare.Platinum;
            }

            //ゴールド
            if (rare == eRare.Bronze)
            {
                sum += gold;

                if (rate > sum && rate <= silver + sum)
                {
                    rare = eRare.Gold;
                }
            }

            //シルバー
            if (rare == eRare.Bronze)
            {
                sum += silver;

                if (rate > sum && rate <= bronze + sum)
                {
                    rare = eRare.Silver;
                }
            }

            // The object ID becomes the rarity name, such as "Gold". The contents stay Unknown
            // until decided elsewhere.
            _objectID = rare.ToString();
            contentsType = eContentsType.Unknown;
        }
        else if (objID == "Bronze" || objID == "Silver" || objID == "Gold" || objID == "Platinum" || objID == "Coffin")
        {

            // Coffin can only be reached through this branch. No animation case below handles
            // Coffin, so animName stays null for it.
            rare = (eRare)System.Enum.Parse(typeof(eRare), objID);
            contentsType = eContentsType.Unknown;
        }
        else
        {
            // removeContentsID is passed to the master manager along with the table ID, and the
            // chosen ID may carry a "-" suffix.
            contentsID = TreasureContentsMasterManager.GetInstance().GetContentsID(objID, removeContentsID);
            int rareNum = (int)TileTreasureInfo.eRare.Bronze + 1;

            if (contentsID.Contains("Weapon_") || contentsID.Contains("Shield_") || contentsID.Contains("Armor_") || contentsID.Contains("Helmet_")) //装備の場合
            {
				//装備であれば、「-」以降を取り除く
				string[] delimiter = new string[]{"-"};
				// Keeps only the text before the first "-", so "Weapon_Sword01-Gold" becomes
				// "Weapon_Sword01". RemoveEmptyEntries skips an empty piece before a leading "-".
				contentsID = contentsID.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries)[0];
				
                contentsType = eContentsType.Equipment;
				
                // A folk-craft weapon is replaced by an ID that PlayerParamsManager builds from
                // the incomplete dungeon's folk-craft key, and its contents are flagged to be
                // shown.
                if (contentsID.Contains("Weapon_Mingeihin"))
                {
                    long ikey = PlayerParamsManager.GetInstance().GetIncompleteDungeonFolkCraftKey();

                    contentsID = PlayerParamsManager.GetInstance().CreateFolkCraftID(ikey);

                    isShowContents = true;
                }
                                                    
                //装備データ取得
                EquipmentsMasterData em = EquipmentsMasterManager.GetInstance().GetMasterData(contentsID);

                // An unknown equipment ID is logged and replaced with "Weapon_MaterialKin", so the
                // fields below still get filled.
                if (em == null)
                {
                    Debug.LogError("TileTreasureInfo equipmentsMaster is null. contentsID:" + contentsID);

                    contentsID = "Weapon_MaterialKin";
                    em = EquipmentsMasterManager.GetInstance().GetMasterData(contentsID);
                }

                rareNum = em.rare;
                contentsIconName = em.icon;
                contentsName = em.GetLocalizedName();
                contentsDescription = em.GetLocalizedDescription();
                contentsValue = em.sell;
            }
			else //アイテムの場合
            {
				//アイテムであれば、「-」以降を取り除く
				string[] delimiter = new string[]{"-"};
				contentsID = contentsID.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries)[0];
				
                contentsType = eContentsType.Item;
				
                //アイテムデータ取得
                ItemMasterData im = ItemMasterManager.GetInstance().GetMasterData(contentsID);

                rareNum = im.rare;
                contentsIconName = im.anim;
                contentsName = im.GetLocalizedName();
                contentsDescription = im.GetLocalizedDescription();
                contentsValue = im.sell;
            }

            // Master rare values start at 1, so subtracting 1 and clamping to 0..3 maps them onto
            // Bronze..Platinum: rare 1 gives Bronze, 3 gives Gold, and 6 gives Platinum. The ID
            // then becomes, for example, "Weapon_Sword01-Gold" and is also used as the object ID.
            TileTreasureInfo.eRare convRare = (eRare)System.Enum.ToObject(typeof(eRare), Mathf.Clamp(rareNum - 1, (int)eRare.Bronze, (int)eRare.Platinum));
            contentsID = string.Format("{0}-{1}", contentsID, convRare.ToString());
            _objectID = contentsID;
            
            // This uses the same mapping as the suffix above: 1 or less is Bronze, 2 Silver, 3
            // Gold, and 4 or more Platinum.
            if (rareNum <= 1) //木箱
            {
                rare = eRare.Bronze;
            }
            else if (rareNum == 2) //銀箱
            {
                rare = eRare.Silver;
            }
            else if (rareNum == 3) //金箱
            {
                rare = eRare.Gold;
            }
            else if (rareNum >= 4) //プラチナ箱
            {
                rare = eRare.Platinum;
            }
        }

        //アニメーションの種類を変える
        if (rare == eRare.Bronze)
        {
            // Each rarity from Bronze to Platinum uses chest animation 00 to 03 in order.
            animName = "TreasureChest00";
        }
        else if (rare == eRare.Silver)
        {
            animName = "TreasureChest01";
        }
        else if (rare == eRare.Gold)
        {
            animName = "TreasureChest02";
        }
        else if (rare == eRare.Platinum)
        {
            animName = "TreasureChest03";
        }
    }
}
