/*
 * Reads a comma-separated mission table into records keyed by mission ID and serves them through
 * one lazily created shared instance. The first GetMasterData call runs LoadMasterData, which maps
 * header names to column positions and then builds one ChallengeMissionMasterData per following
 * row. While building each row, it splits TypeParams on "|" and passes Title and Description
 * through LocalizedStringManager. An empty or unknown ID gets a default-valued record (type None,
 * null strings) instead of an exception. IsContainsParam tests a search string against a record's
 * type parameters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挑戦状ミッションのマスターデータの型
/// </summary>
public struct ChallengeMissionMasterData
{
    /// <summary>
    /// 成功条件タイプ
    /// </summary>
    public enum eType
    {
        /// <summary>
        /// なし
        /// </summary>
        None,

        /// <summary>
        /// プレイヤーのHP制限
        /// </summary>
        PlayerHPLimit,
        /// <summary>
        /// モンスターを倒す
        /// </summary>
        BeatMonsters,
        /// <summary>
        /// モンスターから逃げ切る
        /// </summary>
        EscapeMonsters,
        /// <summary>
        /// モンスターを助ける
        /// </summary>
        RescueMonster,
        /// <summary>
        /// 全てパーフェクトでクリア
        /// </summary>
        AllPerfectClear,
        /// <summary>
        /// わな回避
        /// </summary>
        AvoidTrap,
        /// <summary>
        /// ペナルティ回避
        /// </summary>
        AvoidPenalty,
        /// <summary>
        /// フェイズ変更回避
        /// </summary>
        AvoidPhaseChanges,
        /// <summary>
        /// 装備を指定する
        /// </summary>
        DesignateEquipments,
        /// <summary>
        /// 所持金を保持する
        /// </summary>
        KeepGold,
        /// <summary>
        /// アイテムを使う
        /// </summary>
        UseItem,
        /// <summary>
        /// カスタム
        /// </summary>
        Custom
    }

    /// <summary>
    /// 成功条件タイプ
    /// </summary>
    public eType type;

    /// <summary>
    /// 成功条件タイプのそれぞれに別途必要なパラメータ
    /// </summary>
    public string[] typeParams;

    /// <summary>
    /// 問題のタイトル
    /// </summary>
    public string title;

    /// <summary>
    /// 問題の画像ファイル名
    /// </summary>
    public string spriteName;

    /// <summary>
    /// 問題の説明
    /// </summary>
    public string description;

    /// <summary>
    /// 失敗条件発生時のイベント名（おもに処理失敗時のメッセージに使用）
    /// </summary>
    public string missionFailedEventName;

    /// <summary>
    /// 失敗条件発生時のSE名（おもに処理失敗時のメッセージに使用）
    /// </summary>
    public string missionFailedSEName;

    /// <summary>
    /// 全滅時のジングル
    /// </summary>
    public string gameOverJingleName;

    /// <summary>
    /// 各フィールドに値をセットするコンストラクタ
    /// </summary>
    /// <param name="t">成功条件タイプ</param>
    /// <param name="tp">成功条件タイプのそれぞれに別途必要なパラメータ</param>
    /// <param name="tl">問題のタイトル</param>
    /// <param name="n">問題の画像ファイル名</param>
    /// <param name="d">問題の説明</param>
    /// <param name="e">失敗条件発生時のイベント名（おもに処理失敗時のメッセージに使用）</param>
    /// <param name="se">失敗条件発生時のSE名（おもに処理失敗時のメッセージに使用）</param>
    /// <param name="j">ゲームオーバー時のジングル</param>
    public ChallengeMissionMasterData(eType t = eType.None, string[] tp = null, string tl = null, string n = null, string d = null, string e = null, string se = null, string j = null)
    {
        // Every argument has a default, so calling this with no arguments gives type None and null
        // strings, the same as the struct's default value.
        type = t;
        typeParams = tp;
        title = tl;
        spriteName = n;
        description = d;
        missionFailedEventName = e;
        missionFailedSEName = se;
        gameOverJingleName = j;
    }

    /// <summary>
    /// 制限条件に指定した文字列が含まれているか
    /// </summary>
    /// <param name="param">検索文字列</param>
    /// <param name="fuzzySearch">曖昧検索フラグ（false:完全一致 true:部分一致）</param>
    public bool IsContainsParam(string param, bool fuzzySearch = false)
    {
        bool ret = false;
        // A null or empty parameter array gives false for any search string, even though an "All"
        // entry would otherwise match everything.
        if (typeParams != null && typeParams.Length > 0)
        {
            for (int i = 0; i < typeParams.Length; i++)
            {
                // An "All" entry matches any search string. Otherwise the test is exact equality,
                // or with fuzzySearch a substring test, e.g. entry "Sword01" with param "Sword"
                // matches only when fuzzySearch is true. With fuzzySearch an empty param matches
                // any non-empty entry.
                if (typeParams[i] == "All" || typeParams[i] == param || (fuzzySearch && !string.IsNullOrEmpty(typeParams[i]) && typeParams[i].Contains(param)) )
                {
                    ret = true;
                    // The loop stops at the first match, so the order of entries does not change
                    // the result.
                    break;
                }
            }
        }

        return ret;
    }
}

/// <summary>
/// 挑戦状ミッションのマスターデータを操作するクラス
/// </summary>
public class ChallengeMissionMasterManager
{
    /// <summary>
    /// ChallengeMissionMasterManagerのインスタンス
    /// </summary>
    private static ChallengeMissionMasterManager instance;

    /// <summary>
    /// マスターデータ
    /// </summary>
    private Dictionary<string, ChallengeMissionMasterData> masterDataDictionary;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ChallengeMissionMasterManager()
    {
    
    }

    /// <summary>
    /// インスタンスを取得する関数
    /// </summary>
    /// <returns>ChallengeMissionMasterManagerのインスタンス</returns>
    public static ChallengeMissionMasterManager GetInstance()
    {
        // The instance is created on first request and reused afterwards, so the dictionary loaded
        // through it is shared by all callers.
        if (instance == null)
        {
            instance = new ChallengeMissionMasterManager();
        }

        return instance;
    }
    
    /// <summary>
    /// マスターデータを取得する関数
    /// </summary>
    /// <param name="challengeMissionID">挑戦状ミッションのID</param>
    /// <returns>それぞれの挑戦状ミッションのマスターデータ</returns>
    public ChallengeMissionMasterData GetMasterData(string challengeMissionID)
    {
        // マスターデータが読み込まれていなかったら
        if (masterDataDictionary == null)
        {
            // マスターデータを読み込む
            LoadMasterData();
        }

        // An empty or null ID returns the default record without logging, while a non-empty ID
        // missing from the table logs an error first.
        if (string.IsNullOrEmpty(challengeMissionID) || !masterDataDictionary.ContainsKey(challengeMissionID))
        {
            if (!string.IsNullOrEmpty(challengeMissionID))
            {
                Debug.LogError("ChallengeMissionMasterManager challengeMissionID is not exist. challengeMissionID:" + challengeMissionID);
            }
            return new ChallengeMissionMasterData();
        }

        return masterDataDictionary[challengeMissionID];
    }
    
    /// <summary>
    /// マスターデータを読み込む関数
    /// </summary>
    private void LoadMasterData()
    {
        masterDataDictionary = new Dictionary<string, ChallengeMissionMasterData>(); ;
        // The table is loaded by resource path and read once as a whole text.
        TextAsset ta = FileUtility.LoadResource("Texts/Table/ChallengeMissionTable") as TextAsset;

        string text = ta.text;

        string[] splitStrings1 = { "\r", "\n" };

        // Splitting on both CR and LF with RemoveEmptyEntries handles CRLF and LF endings and
        // drops blank lines. As a result, index 0 is the first non-blank line, which is read as
        // the header.
        string[] splitRecordStrings = text.Split(splitStrings1, StringSplitOptions.RemoveEmptyEntries);

        string[] splitFieldStrings = { "," };

        string[] splitArrayStrings = { "|" };

        Dictionary<string, int> fieldIndexDictionary = new Dictionary<string, int>();

        for (int i = 0; i < splitRecordStrings.Length; i++)
        {
            // Empty cells are kept so that every field stays aligned with the header indices.
            // Rows made only of empty cells are skipped.
            string[] fields = splitRecordStrings[i].Split(splitFieldStrings, StringSplitOptions.None);
            if (fields == null || fields.Length <= 0 || Array.TrueForAll(fields, string.IsNullOrEmpty))
            {
                continue;
            }

            // 1行目はカラム名
            if (i == 0)
            {
                for (int j = 0; j < fields.Length; j++)
                {
                    if (fields[j].Length > 0)
                    {
                        // Blank header cells get no entry. A repeated column name makes
                        // Dictionary.Add throw.
                        fieldIndexDictionary.Add(fields[j], j);
                    }
                }
            }
            else
            {
                // ChallengeMissionID, Type, TypeParams, Title, SpriteName and Description are
                // required columns. A header lacking one makes the indexer throw
                // KeyNotFoundException, and a row shorter than a required column's position throws
                // IndexOutOfRangeException.
                string challengeMissionID = fields[fieldIndexDictionary["ChallengeMissionID"]];
                string typeStr = fields[fieldIndexDictionary["Type"]];
                // The Type cell must parse as an eType value such as BeatMonsters; otherwise
                // Enum.Parse throws and loading stops.
                ChallengeMissionMasterData.eType type = (ChallengeMissionMasterData.eType)Enum.Parse(typeof(ChallengeMissionMasterData.eType), typeStr);
                // Several parameters share one cell separated by "|". For example, "A||B" becomes
                // ["A","B"] because empty pieces are dropped, and an empty cell gives an empty
                // array rather than null.
                string[] typeParams = fields[fieldIndexDictionary["TypeParams"]].Split(splitArrayStrings, StringSplitOptions.RemoveEmptyEntries);
                string title = LocalizedStringManager.GetInstance().getLocalizedString(fields[fieldIndexDictionary["Title"]], true);
                string spriteName = fields[fieldIndexDictionary["SpriteName"]];
                string description = LocalizedStringManager.GetInstance().getLocalizedString(fields[fieldIndexDictionary["Description"]], true);
                string missionFailedEventName = null;
                // The three failure-related columns are optional. Each stays null when the header
                // lacks it or the row ends before its position, so tables without these columns
                // still load.
                if (fieldIndexDictionary.ContainsKey("MissionFailedEventName") && fieldIndexDictionary["MissionFailedEventName"] < fields.Length)
                {
                    missionFailedEventName = fields[fieldIndexDictionary["MissionFailedEventName"]];
                }
                string missionFailedSEName = null;
                if (fieldIndexDictionary.ContainsKey("MissionFailedSEName") && fieldIndexDictionary["MissionFailedSEName"] < fields.Length)
                {
                    missionFailedSEName = fields[fieldIndexDictionary["MissionFailedSEName"]];
                }
                string gameOverJingleName = null;
                if (fieldIndexDictionary.ContainsKey("GameOverJingleName") && fieldIndexDictionary["GameOverJingleName"] < fields.Length)
                {
                    gameOverJingleName = fields[fieldIndexDictionary["GameOverJingleName"]];
                }

                ChallengeMissionMasterData masterData = new ChallengeMissionMasterData(type, typeParams, title, spriteName, description, missionFailedEventName, missionFailedSEName, gameOverJingleName);

                // A repeated mission ID makes Dictionary.Add throw, so IDs must be unique across
                // rows.
                masterDataDictionary.Add(challengeMissionID, masterData);
            }
        }

        if (ta != null)
        {
            // Only the parsed dictionary is kept, so the text asset is unloaded once parsing
            // finishes.
            Resources.UnloadAsset(ta);
            ta = null;
        }
    }
}
