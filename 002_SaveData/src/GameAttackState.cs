/*
 * Holds the data objects passed around for attacks, kills, stacked items, tile, trap and sub-type
 * influences, drops and growth animations, plus two classes that also carry logic.
 * BossDropLotteryData keeps a key and four random seeds, and Reset draws new seeds.
 * LuckySpellContentsInfo gathers candidate drop IDs through repeated UpdateContentsInfo calls. It
 * sorts them into treasure-chest names, equipment by rarity and items by rarity, and
 * CalculateDropInfo then draws one result from what was gathered. Call them in that order on one
 * instance; CalculateDropInfo reads only what UpdateContentsInfo stored and never clears it.
 */
using UnityEngine;
using System.Collections.Generic;

// =============================================
public class AttackResult{

    public GameState.eAttackResult result;
    public Vector2            wallIndex;
    public GameBaseStatus    attackTargetStatus;
}

// =============================================
public class FindPivot
{
    /// <summary>
    /// Both start at the origin, and the constructor overwrites them with the given pair.
    /// </summary>
    public Vector2 root = Vector2.zero;
    public Vector2 prev = Vector2.zero;

    public FindPivot(Vector2 r, Vector2 p)
    {
        root = r;
        prev = p;
    }
}

// =============================================
public class ExeAttackInfo
{
    public int skillDamage;
    public string attackAnimName;

    public string hitEffectName;

    public string flyEffectName;
    public float flyEffectSpeed;

    public bool skipSE;
    public string attachEffectName;
    /// <summary>
    /// Defaults to false, so the critical animation plays unless a caller sets this.
    /// </summary>
    public bool isSkipCriticalAnim = false;

    public string range;

    public BaseSSCharacterView.eDirection confuseDirection;

    public string skillID;
}

// =============================================
public class StackCounterattackMonsterInfo
{
    public GameEnemyStatus    monsterStatus;
    public string           onCounterattackSkillName;
}

// =============================================
public class StackKilledMonsterInfo
{
    public GameEnemyStatus    monsterStatus;
    public Vector2          position;
    public int              beatExp;
    public string           beatEventID;
    public string            onDeadSkillName;
}

// =============================================
public class StackItemInfo
{
    // =============================================
    public enum eStackType
    {
        /// <summary>
        /// None (-1) marks an entry whose type was never set, which is the field's starting value
        /// below.
        /// </summary>
        None = -1,

        Gold = 0,
        ImmediatelyItem,
        InventoryItem,
        Treasure
    }

    public eStackType type = eStackType.None;
    public TileObjectInfo objectInfo;
    public MapItemView view;
}

// =============================================
public class AttackTileInfluenceInfo
{
    public Vector2 index;
    public SkillMasterData.eAttackTileInfluence attackTileInfluence;

    public AttackTileInfluenceInfo (Vector2 idx, SkillMasterData.eAttackTileInfluence influence)
    {
        index = idx;
        attackTileInfluence = influence;
    }
}

// =============================================
public class AttackTrapInfluenceInfo
{
    public Vector2 index;
    public SkillMasterData.eAttackTrapInfluence attackTrapInfluence;

    public AttackTrapInfluenceInfo (Vector2 idx, SkillMasterData.eAttackTrapInfluence influence)
    {
        index = idx;
        attackTrapInfluence = influence;
    }
}

// =============================================
public class AttackSubTypeInfluenceInfo
{
    public Vector2 index;
    public SkillMasterData.eAttackSubTypeInfluence attackSubTypeInfluence;

    public AttackSubTypeInfluenceInfo (Vector2 idx, SkillMasterData.eAttackSubTypeInfluence influence)
    {
        index = idx;
        attackSubTypeInfluence = influence;
    }
}

// =============================================
/// <summary>
/// 戦闘終了後のドロップ情報
/// </summary>
public class DropContentsInfo
{
    /// <summary> フロアにセットしたインデックス </summary>
    public Vector2 index;
    /// <summary> コンテンツID </summary>
    public string contentsID;
    /// <summary> レアリティー </summary>
    public int rare;
}

// =============================================
public class GrowAnimationInfo
{
    public int growCount;

    public MonsterView.eAnim currentGrowAnimation;
    public MonsterView.eAnim nextGrowAnimation;

    public bool isRevarse;
}

// =============================================
public class BossDropLotteryData
{
    /// <summary>
    /// Starts as the literal "None", the same value Reset restores.
    /// </summary>
    public string key = "None";

    /// <summary> ボスドロップ抽選に利用する乱数の種 </summary>
    public int[] bossDropSeedArray;

    public BossDropLotteryData ()
    {
        key = "None";

        // Four slots, all zero until Reset fills them; Reset keeps this length.
        bossDropSeedArray = new int[4];
    }

    public void Reset ()
    {
        key = "None";

        for(int i = 0; i < bossDropSeedArray.Length; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so each seed lies in
            // -10000000 to 9999999.
            bossDropSeedArray[i] = Random.Range(-10000000, 10000000);
        }
    }
}

public class StackEventFlagInfo
{
    public string key;
    public string val;
    public string[] targetRewardNameArray;
}

/// <summary>
/// 「ラッキーの呪文」対象のコンテンツ情報
/// </summary>
public class LuckySpellContentsInfo
{
    // =============================================
    // 変数

    /// <summary> 利用する装備ID情報をレアリティ毎に格納する </summary>
    public Dictionary<int, List<MonsterDropInfo>> equipmentDropInfoDictionary = new Dictionary<int, List<MonsterDropInfo>>();

    /// <summary> 利用するアイテムID情報をレアリティ毎に格納する </summary>
	public Dictionary<int, List<MonsterDropInfo>> itemDropInfoDictionary = new Dictionary<int, List<MonsterDropInfo>>();

    /// <summary> 利用する宝箱ID情報を格納する </summary>
    public List<string> treasureDropList = new List<string>();

    // =============================================
    // 関数

    // ===========================================================================
    /// <summary>
    /// ドロップ抽選をするコンテンツを登録する
    /// </summary>
    /// <param name="contentsID">コンテンツID</param>
    //----------------------------------------------------------------------------
    public void UpdateContentsInfo(string contentsID, bool isTreasureContents = false)
    {
        // A chest name is stored once; calling again with the same name leaves the list unchanged.
        // Equipment and items below gain an extra entry on every call, so repeats weigh more
        // within their rarity.
        if (contentsID == "Bronze" ||
            contentsID == "Silver" ||
            contentsID == "Gold" ||
            contentsID == "Platinum" ||
            contentsID == "Random")
        {
            if (!this.treasureDropList.Contains(contentsID))
            {
                this.treasureDropList.Add(contentsID);
            }
        }
        else if (contentsID.Contains("Weapon_") ||
                 contentsID.Contains("Shield_") ||
                 contentsID.Contains("Armor_") ||
                 contentsID.Contains("Helmet_"))
        {
            // The generic folk-craft weapon ID is replaced, before the master lookup, by an ID
            // built from the player's stored key, so the stored drop value is the generated ID.
            if (contentsID.Contains("Weapon_Mingeihin")) {
                long folkCraftId = PlayerParamsManager.GetInstance().GetIncompleteDungeonFolkCraftKey ();
                contentsID = PlayerParamsManager.GetInstance().CreateFolkCraftID(folkCraftId);
            }

            var _equipmentMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(contentsID);
            // Rarity is clamped to at least 1, so every key later used as a weight is positive; a
            // rare of 0 lands in bucket 1.
            int rareValue = Mathf.Max(1, _equipmentMasterData.rare);

            var info = new MonsterDropInfo();
            info.dropType = MonsterDropInfo.eDropType.Treasure;
            info.dropValue = contentsID;

            // Equipment whose material is "none" goes to the equipment table. Any other material
            // sends it to the item table, but its drop type stays Treasure.
            if (_equipmentMasterData.material == "none")
            {
                if (!this.equipmentDropInfoDictionary.ContainsKey(rareValue))
                {
                    this.equipmentDropInfoDictionary.Add(rareValue, new List<MonsterDropInfo>());
                }

                this.equipmentDropInfoDictionary[rareValue].Add(info);
            }
            else
            {
                if (!this.itemDropInfoDictionary.ContainsKey(rareValue))
                {
                    this.itemDropInfoDictionary.Add(rareValue, new List<MonsterDropInfo>());
                }

                this.itemDropInfoDictionary[rareValue].Add(info);
            }
        }
        else
        {
            var itemMasterData = ItemMasterManager.GetInstance().GetMasterData(contentsID);
            int rareValue = Mathf.Max(1, itemMasterData.rare);

            var info = new MonsterDropInfo();
            // Plain items are typed Item unless the caller flags them as treasure contents.
            info.dropType = isTreasureContents ? MonsterDropInfo.eDropType.Treasure : MonsterDropInfo.eDropType.Item;
            info.dropValue = contentsID;

            if (!this.itemDropInfoDictionary.ContainsKey(rareValue))
            {
                this.itemDropInfoDictionary.Add(rareValue, new List<MonsterDropInfo>());
            }

            this.itemDropInfoDictionary[rareValue].Add(info);
        }
    }

    // ===========================================================================
    /// <summary>
    /// ドロップ抽選情報の計算をする
    /// </summary>
    //----------------------------------------------------------------------------
    public MonsterDropInfo CalculateDropInfo()
    {
        // Returned with default fields when nothing usable was registered.
        MonsterDropInfo resultInfo = new MonsterDropInfo();

        // 登録済みの装備もアイテムもなく、宝箱が格納されている場合は抽選せずに宝箱を返す
        if (this.equipmentDropInfoDictionary.Count == 0 &&
            this.itemDropInfoDictionary.Count == 0 &&
            this.treasureDropList.Count > 0)
        {
            resultInfo.dropType = MonsterDropInfo.eDropType.Treasure;

            // ランダムの場合はゴールドかプラチナ
            if (this.treasureDropList[0] == "Random")
            {
                // Only the first registered chest is checked for "Random". Range(0, 100) gives 0
                // to 99, so 0-19 (20%) gives Platinum and 20-99 (80%) gives Gold.
                const int PLATINUM_RATE = 20;

                int randNum = Random.Range(0, 100);
                if (randNum >= PLATINUM_RATE)
                {
                    resultInfo.dropValue = "Gold";
                }
                else
                {
                    resultInfo.dropValue = "Platinum";
                }
            }
            else
            {
                // 最もレア度の高い宝箱を選ぶ
                TileTreasureInfo.eRare rareType = TileTreasureInfo.eRare.Bronze;
                // Keeps the highest eRare value parsed from the names, starting from Bronze. A
                // name that fails to parse is logged and skipped rather than stopping the loop.
                foreach (string contentsID in this.treasureDropList)
                {
                    try
                    {
                        TileTreasureInfo.eRare currentRareType = (TileTreasureInfo.eRare)System.Enum.Parse(typeof(TileTreasureInfo.eRare), contentsID);
                        if (rareType < currentRareType)
                        {
                            rareType = currentRareType;
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError("LuckySpellContentsInfo CalculateDropInfo error:" + e.Message);
                    }
                }

                resultInfo.dropValue = rareType.ToString();
            }

            // Chests are used only when both tables are empty; once any equipment or item is
            // registered, the chest list is ignored.
            return resultInfo;
        }

        Dictionary<int, List<MonsterDropInfo>> dropInfoDictionary = null;
        // Draws from whichever table is non-empty. With both filled, a 0-99 roll picks equipment
        // on 0-79 (80%) and items on 80-99 (20%).
        if (this.equipmentDropInfoDictionary.Count > 0 && this.itemDropInfoDictionary.Count == 0)
        {
            dropInfoDictionary = this.equipmentDropInfoDictionary;
        }
        else if (this.equipmentDropInfoDictionary.Count == 0 && this.itemDropInfoDictionary.Count > 0)
        {
            dropInfoDictionary = this.itemDropInfoDictionary;
        }
        else if (this.equipmentDropInfoDictionary.Count > 0 && this.itemDropInfoDictionary.Count > 0)
        {
            // 装備品の対象80%：アイテム対象20%
            const int EQUIPMENT_RATE = 80;

            int randNum = Random.Range(0, 100);
            if (randNum >= EQUIPMENT_RATE)
            {
                dropInfoDictionary = this.itemDropInfoDictionary;
            }
            else
            {
                dropInfoDictionary = this.equipmentDropInfoDictionary;
            }
        }
        else
        {
            // Reached only when all three collections are empty; dropInfoDictionary stays null and
            // the default result is returned.
            Debug.LogError("LuckySpellContentsInfo CalculateDropInfo contents is empty");
        }

        if (dropInfoDictionary != null && dropInfoDictionary.Count > 0)
        {
            // Each rarity key weighs its own value, scaled so the weights sum to 100. With keys 1
            // and 3 the total is 4 and the factor 25, giving bands 0-25 and 25-100. A roll of 30
            // misses the first band, raises allProbability to 25 and hits the second, so rarity 3
            // comes up three times as often as 1.
            int rareType = 1;

            // レア度の値に比例した重みを用意する
            int[] rareKeys = new int[dropInfoDictionary.Keys.Count];
            dropInfoDictionary.Keys.CopyTo(rareKeys, 0);

            float[] resultConvertRateArray = new float[rareKeys.Length];

            float convertAllRate = 0.0f;
            for (int i = 0; i < resultConvertRateArray.Length; i++)
            {
                resultConvertRateArray[i] = rareKeys[i];
                convertAllRate += resultConvertRateArray[i];
            }

            // 確率に変換
            float convertRate = 100.0f / convertAllRate;
            for (int i = 0; i < resultConvertRateArray.Length; i++)
            {
                resultConvertRateArray[i] = resultConvertRateArray[i] * convertRate;
            }

            // 確率抽選
            float randomValue = Random.Range(0.0f, 100.0f);

            float allProbability = 0.0f;
            for (int i = 0; i < resultConvertRateArray.Length; i++)
            {
                // Both ends of a band are inclusive, so a roll on a shared boundary goes to the
                // earlier key in enumeration order.
                if (randomValue >= allProbability && randomValue <= (resultConvertRateArray[i] + allProbability))
                {
                    rareType = rareKeys[i];
                    break;
                }

                allProbability += resultConvertRateArray[i];
            }

            List<MonsterDropInfo> dropInfoList = dropInfoDictionary[rareType];
            // Within the chosen rarity every stored entry is equally likely, and duplicate
            // registrations count as separate entries.
            int dropNum = Random.Range(0, dropInfoList.Count);

            resultInfo = dropInfoList[dropNum];
        }

        return resultInfo;
    }
}
