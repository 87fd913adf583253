/*
 * Holds the special power table as a singleton, filled from a comma-separated text resource on the
 * first GetInstance. The header row maps column names to indices, so columns may appear in any
 * order. Each later row becomes one SpecialPowerMasterData, keyed by its Level value. maxLevel
 * tracks the highest level seen. GetExtensionTime uses these rows to give the time gained between
 * consecutive levels.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialPowerMasterManager
{
    private const string SPECIAL_POWER_TABLE_FILE_NAME = "special_power_table";
    private const string SPECIAL_POWER_TABLE_LEVEL_HEADER_NAME = "Level";
    private const string SPECIAL_POWER_TABLE_TIME_HEADER_NAME = "Time";
    private const string SPECIAL_POWER_TABLE_ATTACK_HEADER_NAME = "Attack";
    private const string SPECIAL_POWER_TABLE_RESISTANCE_HEADER_NAME = "Resistance";
    private const string SPECIAL_POWER_TABLE_ACCURACY_HEADER_NAME = "Accuracy";
    private const string SPECIAL_POWER_TABLE_LUCK_HEADER_NAME = "Luck";

    private static SpecialPowerMasterManager instance = null;

    private Dictionary<int, SpecialPowerMasterData> specialPowerMasterDictionary = null;
    private int maxLevel = 0;

    /// <summary>
    /// インスタンスを取得する.
    /// </summary>
    public static SpecialPowerMasterManager GetInstance()
    {
        // The table is loaded once, inside the first call, and reused after that.
        if (instance == null)
        {
            instance = new SpecialPowerMasterManager();
            instance.InitSpecialPowerMaster();
        }
        return instance;
    }

    /// <summary>
    /// 特殊能力データを取得する.
    /// </summary>
    public SpecialPowerMasterData GetMasterData(int level)
    {
        // Returns null for any level not in the table. GetExtensionTime counts null as zero time.
        if (specialPowerMasterDictionary.ContainsKey(level))
        {
            return specialPowerMasterDictionary[level];
        }
        return null;
    }

    /// <summary>
    /// 最大レベルを取得する.
    /// </summary>
    public int GetMaxLevel()
    {
        return maxLevel;
    }

    /// <summary>
    /// 指定したレベルまで特殊能力を伸ばした際に伸びる時間を取得する.
    /// </summary>
    public float GetExtensionTime(int level)
    {
        // 最大レベルを超えた場合は最大レベルのデータを取得
        if (level > maxLevel)
        {
            // Levels above the table are clamped. With max level 5, asking for level 9 returns the
            // level 5 step.
            level = maxLevel;
        }

        // 足されるデータ
        SpecialPowerMasterData addedData = GetMasterData(level - 1);
        // 足すデータ
        SpecialPowerMasterData addData   = GetMasterData(level);

        // データが存在する場合は Time　を取得
        float addedTime = (addedData == null) ? 0 : addedData.time;
        float addTime   = (addData == null) ? 0 : addData.time;
        
        return addTime - addedTime;
    }

    /// <summary>
    /// 特殊能力一覧を初期化する.
    /// </summary>
    public void InitSpecialPowerMaster()
    {
        // Resetting both here means a repeat call rebuilds from scratch. A missing resource leaves
        // an empty table and maxLevel 0.
        specialPowerMasterDictionary = new Dictionary<int, SpecialPowerMasterData>();
        maxLevel = 0;
      
        TextAsset textAsset = FileUtility.LoadResource("Texts/Table/" + SPECIAL_POWER_TABLE_FILE_NAME) as TextAsset;
        
        if (textAsset != null)
        {
            // 行単位で分割
            string[] lines = textAsset.text.Split( new[]{"\r", "\n"}, System.StringSplitOptions.RemoveEmptyEntries );

            string[] headers = null;
            int levelIndex = 0;
            // These defaults are replaced when the header row is read. A header name missing from
            // that row gives index -1, and reading a data row then throws.
            int timeIndex = 1;
            int attackIndex = 2;
            int resistanceIndex = 3;
            int accuracyIndex = 4;
            int luckIndex = 5;
            // 一行毎の処理
            for( var i = 0; i < lines.Length; ++i ) {
                // Empty fields are dropped, so a blank cell shifts the later values left relative
                // to the header columns.
                var values = lines[i].Split( new[]{","}, System.StringSplitOptions.RemoveEmptyEntries );

                if (headers == null)
                {
                    // The header array is sized from the first row's field count.
                    headers = new string[values.Length];
                }

                // １行目は項目名
                if( i == 0 ) {
                    for( var j = 0; j < values.Length; ++j ) {
                        headers[j] = values[j];
                    }
                    levelIndex = System.Array.IndexOf(headers, SPECIAL_POWER_TABLE_LEVEL_HEADER_NAME);
                    timeIndex = System.Array.IndexOf(headers, SPECIAL_POWER_TABLE_TIME_HEADER_NAME);
                    attackIndex = System.Array.IndexOf(headers, SPECIAL_POWER_TABLE_ATTACK_HEADER_NAME);
                    resistanceIndex = System.Array.IndexOf(headers, SPECIAL_POWER_TABLE_RESISTANCE_HEADER_NAME);
                    accuracyIndex = System.Array.IndexOf(headers, SPECIAL_POWER_TABLE_ACCURACY_HEADER_NAME);
                    luckIndex = System.Array.IndexOf(headers, SPECIAL_POWER_TABLE_LUCK_HEADER_NAME);
                }
                // 2行目以降は要素情報
                else {
                    SpecialPowerMasterData specialPowerData = new SpecialPowerMasterData();
                    // int.Parse and float.Parse use the current culture and throw on text they
                    // cannot parse.
                    int level = int.Parse(values[levelIndex]);
                    specialPowerData.time = float.Parse(values[timeIndex]);
                    specialPowerData.attack = int.Parse(values[attackIndex]);
                    specialPowerData.resistance = float.Parse(values[resistanceIndex]);
                    specialPowerData.accuracy = int.Parse(values[accuracyIndex]);
                    specialPowerData.luck = int.Parse(values[luckIndex]);
                    // Dictionary.Add throws if two rows share a level.
                    specialPowerMasterDictionary.Add(level, specialPowerData);
                    if (maxLevel < level)
                    {
                        maxLevel = level;
                    }
                }
            }
            // リソース解放
            UnityEngine.Resources.UnloadAsset(textAsset);
        }
   
    }
}
