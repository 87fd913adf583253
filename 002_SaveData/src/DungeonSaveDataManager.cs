/*
 * Rebuilds one DungeonSaveData from the flat string-to-string dictionary that SaveDataManager
 * exposes as Dungeon, so that a dungeon run can be resumed from saved state. GetSaveData walks
 * every key and sends it, by exact name or by substring, to a parser for one field. Each parser
 * fills a local variable that starts at a fixed default, and the player's status collects into one
 * StatusSaveData while each monster's status goes into a dictionary keyed by the floor monster ID
 * that CalculareFloorMonsterID cuts from the key. Values nest separators, mostly '*' or ','
 * between records, '|' between fields and '_' inside a field. Any exception during parsing
 * discards the whole result, which becomes null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps no state besides the shared instance. Each GetSaveData call reads the current Dungeon
/// dictionary again and builds a new result, so a caller can ask again after the save data has
/// changed.
/// </summary>
public class DungeonSaveDataManager
{
    /// <summary>
    /// Shared instance, created by the first GetInstance call and returned by every later one; no
    /// code here ever clears it.
    /// </summary>
    private static DungeonSaveDataManager instance;
    /// <summary>
    /// Empty constructor. Instances carry no fields, so one built here behaves exactly like the
    /// shared one.
    /// </summary>
    public DungeonSaveDataManager()
    {

    }

    /// <summary>
    /// Lazily creates the shared instance on the first call. Because GetSaveData reads only
    /// SaveDataManager's data and its own locals, this instance is only an access point and holds
    /// nothing between calls.
    /// </summary>
    public static DungeonSaveDataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new DungeonSaveDataManager();
        }
        return instance;
    }

    /// <summary>
    /// Returns a filled DungeonSaveData, or null in two cases. If the Dungeon dictionary is empty,
    /// nothing is logged and errorCallback is not called. If any step throws, the message is logged
    /// and passed to errorCallback when one is given. Parsing is all-or-nothing: one bad number, an
    /// unknown enum name or a record that is too short discards everything parsed so far.
    /// </summary>
    public DungeonSaveData GetSaveData(System.Action<string> errorCallback = null)
    {
        // Each local below holds the value the result gets when its key is missing from the save.
        // Examples are defaultTime 30, coffinKey "None", floorBgmPitch 1, floorType Normal, level
        // 1, isActiveDungeonWall true, the three random seeds 1, and -1 for
        // currentPlayerDragColum, currentFloorTheme, currentFloorSubTheme and darknessRestTurn.
        // Most collections stay null unless their key holds at least one entry.
        string dungeonID = null;
        string dungeonName = null;
        int floorNo = 0;
        int specialFloorNo = 0;
        string specialFloorID = null;
        float time = 0.0f;
        float defaultTime = 30.0f;
        int gold = 0;
        int score = 0;
        string coffinKey = "None";
        int maxDamage = 0;
        int perfectBonusCount = 0;
        MapLoader.eFloorType floorType = MapLoader.eFloorType.Normal;
        string floorBgmName = null;
        float floorBgmPitch = 1.0f;
        Dictionary<string, UnbreakableItemInfo> unbreakableItemInfoDictionary = null;
        float walkTurnPoint = 0.0f;
        List<AcquisitionTreasureInfo> acquisitionTreasureInfoList = null;
        string[] tresureEquipmentArray = null;
        string[] tresureItemArray = null;
        Dictionary<string,List<string>> treasureEquipmentBossBattleDictionary = null;
        Dictionary<string, List<string>> treasureItemBossBattleDictionary = null;
        List<string> readFloorIDs = null;
        List<int> pitfallFloorIndexes = null;
        Vector2[] dragLineIndexes = null;
        FloorMapSaveData[] floorMapData = null;
        FloorDesignSaveData floorDesignSaveData = null;
        bool isActiveDungeonWall = true;
        int dungeonWallIndex = 0;
        int level = 1;
        int exp = 0;
        int bonusPoint = 0;
        int specialPowerLevel = 0;
        float specialPowerTime = 0;
        int acquiredPlayerExp = 0;
        int currentPlayerDragColum = -1;
        string resurrectSubStateName = null;
        bool isContinue = false;
        int randomSeed = 1;
        int randomSeedChargePlayer = 1;
        int randomSeedContinue = 1;

        bool isPlayFloorStartAnimRequest = false;
        bool isUsedPako = false;

        int specialDropKakeraCount = 0;
        // quizIDHistoryDictionary, thiefSatoOriginItemHistoryList, floorSkillInfoList and
        // onceDropItemInfoList start as empty collections instead of null. A save without their
        // keys still passes non-null collections to the result. The last two are replaced by
        // whatever their DeserializeList returns when their keys exist.
        Dictionary<string, List<int>> quizIDHistoryDictionary = new Dictionary<string, List<int>>();
        bool isForceStartTimeCount = false;
        BossDropLotteryData[] bossDropLotteryDataArray = null;
        int[] createMonsterSeedArray = null;
        int createMonsterSeedIndex = 0;
        List<string> guerrillaFloorIDHistoryList = null;
        List<StackEventFlagInfo> stackEventFlagInfoList = null;
        bool isLuckySpellMode = false;
        int specialDropOnigiriCount = 0;
        int specialDropDungeonKeyCount = 0;
        int specialDropSoukoCount = 0;
        Dictionary<string, int> specialDropCustomDungeonKeyCountDictionary = null;
        int currentFloorTheme = -1;
        int currentFloorSubTheme = -1;
        float overwriteBGMPitch = 0.0f;
        Dictionary<string, int> specialDropEventItemCountDictionary = null;
        Dictionary<string, List<int>> treasureIndexListDictionaryForDungeon = null;
        List<string> acquiredItemHistoryList = null;
        int darknessRestTurn = -1;
        List<string> thiefSatoOriginItemHistoryList = new List<string>();
        String[] reservePlayedBGMArray = null;
        List<FloorSkillInfo> floorSkillInfoList = new List<FloorSkillInfo>();
        List<OnceDropItemInfo> onceDropItemInfoList = new List<OnceDropItemInfo>();
        string addChallengeMissionID = null;
        bool isSkillReloadFloor = false;

        // Both stay null unless some key reaches the "player" or "monster" branch. The first such
        // key creates the object, and later keys fill fields on that same object.
        StatusSaveData playerData = null;
        Dictionary<string, StatusSaveData> monsterDictionary = null;

        try
        {
            // The read sits inside the try, so even a null source ends in the catch. Reading Count
            // on null throws, the message is logged, and errorCallback receives it.
            Dictionary<string, string> formData = SaveDataManager.GetInstance().Dungeon;

            // An empty dictionary skips all parsing and falls through to return null without
            // calling errorCallback. For a caller, a missing save therefore looks different from a
            // failed parse only in that the callback did not run.
            if (formData.Count > 0)
            {
               
                // Each key is handled once and writes only its own slot. The shared aggregates
                // (boss-battle dictionaries, floor design, player, per-monster status) are created
                // by whichever of their keys comes first, so the dictionary's enumeration order
                // does not change the result. Branches are tested top to bottom and a key goes to
                // the first one it satisfies, so exact names win over the later Contains tests.
                foreach (string key in formData.Keys)
                {
                     string localValue = formData[key];

                    if (key == "dungeonID")
                    {
                        dungeonID = localValue;
                    }
                    else if (key == "dungeonName")
                    {
                        dungeonName = localValue;
                    }
                    else if (key == "floorNo")
                    {
                        // int.Parse throws on an empty or non-numeric value. Like every parse in
                        // this loop, that ends the whole load with null instead of falling back to
                        // the default.
                        floorNo = int.Parse(localValue);
                    }
                    else if (key == "specialFloorNo")
                    {
                        specialFloorNo = int.Parse(localValue);
                    }
                    else if (key == "specialFloorID")
                    {
                        specialFloorID = localValue;
                    }
                    else if (key == "time")
                    {
                        time = float.Parse(localValue);
                    }
                    else if (key == "defaultTime")
                    {
                        defaultTime = float.Parse(localValue);
                    }
                    else if (key == "gold")
                    {
                        gold = int.Parse(localValue);
                    }
                    else if (key == "score")
                    {
                        score = int.Parse(localValue);
                    }
                    else if (key == "coffinKey")
                    {
                        coffinKey = localValue;
                    }
                    else if (key == "maxDamage")
                    {
                        maxDamage = int.Parse(localValue);
                    }
                    else if (key == "perfectBonusCount")
                    {
                        perfectBonusCount = int.Parse(localValue);
                    }
                    else if (key == "floorType")
                    {
                        // Enum.Parse is case-sensitive and throws for a name that is not a member,
                        // so a stored floor type must match an eFloorType member name exactly.
                        floorType = (MapLoader.eFloorType)System.Enum.Parse(typeof(MapLoader.eFloorType), localValue);
                    }
                    else if (key == "floorBgmName")
                    {
                        floorBgmName = localValue;
                    }
                    else if (key == "floorBgmPitch")
                    {
                        floorBgmPitch = float.Parse(localValue);
                    }
                    else if (key == "unbreakableItemInfoDictionary")
                    {
                        // Records are separated by '*' and fields by '|', in the form
                        // key|turn|currentTurn[|defaultTurn[|useCount]]. Splitting by a char never
                        // gives an empty array, so the dictionary is always created once this key
                        // exists. An empty value gives one empty record, which splits into no
                        // fields and is skipped, leaving an empty dictionary instead of null.
                        string[] values = localValue.Split('*');
                        if (values.Length > 0)
                        {
                            unbreakableItemInfoDictionary = new Dictionary<string, UnbreakableItemInfo>();
                            
                            for (int i = 0; i < values.Length; i++)
                            {
                                string[] sp_unbreakableItemInfoDictionary = values[i].Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                // Records with fewer than three non-empty fields are dropped
                                // without error. When defaultTurn or useCount are absent, they
                                // keep whatever UnbreakableItemInfo starts with. For example,
                                // "a|3|1" stores key a with turn 3 and currentTurn 1.
                                if (sp_unbreakableItemInfoDictionary != null && sp_unbreakableItemInfoDictionary.Length > 2)
                                {
                                    UnbreakableItemInfo unbreakableItemInfo = new UnbreakableItemInfo();
                                    unbreakableItemInfo.turn = int.Parse(sp_unbreakableItemInfoDictionary[1]);
                                    unbreakableItemInfo.currentTurn = int.Parse(sp_unbreakableItemInfoDictionary[2]);
                                    if (sp_unbreakableItemInfoDictionary.Length > 3)
                                    {
                                        unbreakableItemInfo.defaultTurn = int.Parse(sp_unbreakableItemInfoDictionary[3]);
                                    }
                                    if (sp_unbreakableItemInfoDictionary.Length > 4)
                                    {
                                        unbreakableItemInfo.useCount = int.Parse(sp_unbreakableItemInfoDictionary[4]);
                                    }
                                    // Add throws on a repeated item key, and that exception
                                    // discards the whole load.
                                    unbreakableItemInfoDictionary.Add(sp_unbreakableItemInfoDictionary[0], unbreakableItemInfo);
                                }
                            }
                        }
                    }
                    else if (key == "walkTurnPoint")
                    {
                        walkTurnPoint = float.Parse(localValue);
                    }
                    else if (key == "acquisitionTreasureInfoList")
                    {
                        // Records are comma-separated and laid out as
                        // rare|addChance|floorType[|itemID], where rare and floor type are enum
                        // member names. A three-field record gets a null itemID. A record with
                        // fewer than three fields throws when indexed, so the load returns null.
                        string[] values = localValue.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (values != null && values.Length > 0)
                        {
                            acquisitionTreasureInfoList = new List<AcquisitionTreasureInfo>();
                            foreach (string v in values)
                            {
                                string[] sp_acquisitionTreasureInfoList = v.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                // All three leading fields are required for every record. An
                                // unknown rarity name or floor type name throws instead of
                                // skipping the record.
                                TileTreasureInfo.eRare rare = (TileTreasureInfo.eRare)System.Enum.Parse(typeof(TileTreasureInfo.eRare), sp_acquisitionTreasureInfoList[0]);
                                int addChance = int.Parse(sp_acquisitionTreasureInfoList[1]);
                                MapLoader.eFloorType floor = (MapLoader.eFloorType)System.Enum.Parse(typeof(MapLoader.eFloorType), sp_acquisitionTreasureInfoList[2]);
                                string itemID = (sp_acquisitionTreasureInfoList.Length <= 3) ? null : sp_acquisitionTreasureInfoList[3];

                                acquisitionTreasureInfoList.Add(new AcquisitionTreasureInfo(rare, addChance, floor, itemID));
                            }
                        }
                    }
                    else if (key == "tresureEquipmentArray")
                    {
                        // Copies each non-empty '|' field in order. An empty value leaves the
                        // array null, not zero-length, so consumers see the same thing as when the
                        // key is missing.
                        string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (values != null && values.Length > 0)
                        {
                            tresureEquipmentArray = new string[values.Length];
                            int i = 0;
                            foreach (string v in values)
                            {
                                tresureEquipmentArray[i] = v;

                                ++i;
                            }
                        }
                    }
                    else if (key == "tresureItemArray")
                    {
                        // Same layout and empty-value behaviour as the equipment array above, here
                        // for tresureItemArray.
                        string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (values != null && values.Length > 0)
                        {
                            tresureItemArray = new string[values.Length];
                            int i = 0;
                            foreach (string v in values)
                            {
                                tresureItemArray[i] = v;

                                ++i;
                            }
                        }
                    }
                    else if (key.Contains("treasureEquipmentBossBattle_"))
                    {
                        if (treasureEquipmentBossBattleDictionary == null)
                        {
                            treasureEquipmentBossBattleDictionary = new Dictionary<string, List<string>>();
                        }
                        string monsterGrpupIndexKey = "treasureEquipmentBossBattle_";
                        string value = key.Substring(monsterGrpupIndexKey.Length);
                        string[] sp_TreasureEquipmentBossBattleArray = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                        List<string> treasureEquipmentBossBattleArray = new List<string>(sp_TreasureEquipmentBossBattleArray);
                        treasureEquipmentBossBattleDictionary.Add(value, treasureEquipmentBossBattleArray);
                    }
                    else if (key.Contains("treasureItemBossBattle_"))
                    {
                        if (treasureItemBossBattleDictionary == null)
                        {
                            treasureItemBossBattleDictionary = new Dictionary<string, List<string>>();
                        }
                        string monsterGrpupIndexKey = "treasureItemBossBattle_";
                        string value = key.Substring(monsterGrpupIndexKey.Length);
                        string[] sp_TreasureItemBossBattleArray = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                        List<string> treasureItemBossBattleArray = new List<string>(sp_TreasureItemBossBattleArray);
                        treasureItemBossBattleDictionary.Add(value, treasureItemBossBattleArray);
                    }
                    else if (key == "readFloorIDs")
                    {
                        // readFloorIDs stays null unless the value holds at least one non-empty
                        // ID.
                        string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (values != null && values.Length > 0)
                        {
                            readFloorIDs = new List<string>();
                            foreach (string v in values)
                            {
                                readFloorIDs.Add(v);
                            }
                        }
                    }
                    else if (key == "pitfallFloorIndexes")
                    {
                        // '|'-separated integers. One non-numeric entry throws and ends the load.
                        // An empty value leaves the list null.
                        string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (values != null && values.Length > 0)
                        {
                            pitfallFloorIndexes = new List<int>();
                            foreach (string v in values)
                            {
                                pitfallFloorIndexes.Add(int.Parse(v));
                            }
                        }
                    }
                    else if (key == "dragLineIndexes")
                    {
                        // Comma-separated "col|row" pairs become Vector2 values built from integer
                        // parses. For example, "1|2,3|4" gives (1,2) and (3,4). An empty value
                        // yields a zero-length array, not null, and fields after the second in a
                        // pair are ignored.
                        string[] values = localValue.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (values != null)
                        {
                            dragLineIndexes = new Vector2[values.Length];
                            int i = 0;
                            foreach (string v in values)
                            {
                                string[] sp_dragLineIndexes = v.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                dragLineIndexes[i] = new Vector2(int.Parse(sp_dragLineIndexes[0]), int.Parse(sp_dragLineIndexes[1]));

                                ++i;
                            }
                        }
                    }
                    else if (key == "floorMapData")
                    {
                        // One tile per comma-separated record. The first seven '|' fields are
                        // required: col, row, tile type and the top, bottom, left and right wall
                        // enums. Each later field is read only when the record is long enough, so
                        // records saved with fewer fields still load, with defaults for the rest.
                        string[] values = localValue.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (values != null)
                        {
                            floorMapData = new FloorMapSaveData[values.Length];
                            int i = 0;
                            foreach (string v in values)
                            {
                                // RemoveEmptyEntries drops empty fields and shifts every later
                                // field down, so every field must be non-empty for the indexes
                                // below to line up. Absent strings are therefore stored as the
                                // literal text "null", which the checks below treat as unset.
                                string[] sp = v.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                floorMapData[i] = new FloorMapSaveData();
                                floorMapData[i].col = int.Parse(sp[0]);
                                floorMapData[i].row = int.Parse(sp[1]);
                                floorMapData[i].type = (TileInfo.eType)System.Enum.Parse(typeof(TileInfo.eType), sp[2]);
                                floorMapData[i].top = (TileInfo.eWall)System.Enum.Parse(typeof(TileInfo.eWall), sp[3]);
                                floorMapData[i].bottom = (TileInfo.eWall)System.Enum.Parse(typeof(TileInfo.eWall), sp[4]);
                                floorMapData[i].left = (TileInfo.eWall)System.Enum.Parse(typeof(TileInfo.eWall), sp[5]);
                                floorMapData[i].right = (TileInfo.eWall)System.Enum.Parse(typeof(TileInfo.eWall), sp[6]);
                                if (sp.Length >= 8)
                                {
                                    // objectID, fID and the two pipe strings are assigned only
                                    // when present and not "null". Otherwise they keep whatever a
                                    // new FloorMapSaveData starts with.
                                    if (sp[7] != "null")
                                    {
                                        floorMapData[i].objectID = sp[7];
                                    }
                                }
                                if (sp.Length >= 9)
                                {
                                    if (sp[8] != "null")
                                    {
                                        floorMapData[i].fID = sp[8]; 
                                    }
                                }
                                if (sp.Length >= 10)
                                {
                                    // bool.Parse accepts "True" or "False" in any letter case and
                                    // throws on anything else.
                                    floorMapData[i].isHideTrap = bool.Parse(sp[9]);
                                }
                                // Defaults for a seven-field record, traced through the lines
                                // below: designID 0, subType None, pipeRate 0, subDesignID 0,
                                // subTypeGroupID 0, bigMonsterID -1, drawIndex zero, all four wall
                                // designs None, isDeployRandomItem true, dropGold -1 and useCount
                                // 0.
                                floorMapData[i].designID = (sp.Length >= 11) ? int.Parse(sp[10]) : 0;
                                floorMapData[i].subType = (sp.Length >= 12) ? (TileInfo.eSubType)System.Enum.Parse(typeof(TileInfo.eSubType), sp[11]) : TileInfo.eSubType.None;
                                if (sp.Length >= 13)
                                {
                                    if (sp[12] != "null")
                                    {
                                        floorMapData[i].pipeDirection = sp[12];
                                    }
                                }
                                if (sp.Length >= 14)
                                {
                                    if (sp[13] != "null")
                                    {
                                        floorMapData[i].pipeMonsterGroupID = sp[13];
                                    }
                                }
                                floorMapData[i].pipeRate = (sp.Length >= 15) ? int.Parse(sp[14]) : 0;
                                floorMapData[i].subDesignID = (sp.Length >= 16) ? int.Parse(sp[15]) : 0;
                                floorMapData[i].subTypeGroupID = (sp.Length >= 17) ? int.Parse(sp[16]) : 0;
                                floorMapData[i].bigMonsterID = (sp.Length >= 18) ? int.Parse(sp[17]) : -1;
                                // drawIndex needs both fields 18 and 19. A record of exactly 19
                                // fields still gets Vector2.zero, and its field 18 is ignored.
                                if (sp.Length >= 20)
                                {
                                    floorMapData[i].drawIndex = new Vector2(float.Parse(sp[18]), float.Parse(sp[19]));
                                }
                                else
                                {
                                    floorMapData[i].drawIndex = Vector2.zero;
                                }
                                floorMapData[i].topDesign = (sp.Length >= 21) ? (TileInfo.eWallDesign)System.Enum.Parse(typeof(TileInfo.eWallDesign), sp[20]) : TileInfo.eWallDesign.None;
                                floorMapData[i].bottomDesign = (sp.Length >= 22) ? (TileInfo.eWallDesign)System.Enum.Parse(typeof(TileInfo.eWallDesign), sp[21]) : TileInfo.eWallDesign.None;
                                floorMapData[i].leftDesign = (sp.Length >= 23) ? (TileInfo.eWallDesign)System.Enum.Parse(typeof(TileInfo.eWallDesign), sp[22]) : TileInfo.eWallDesign.None;
                                floorMapData[i].rightDesign = (sp.Length >= 24) ? (TileInfo.eWallDesign)System.Enum.Parse(typeof(TileInfo.eWallDesign), sp[23]) : TileInfo.eWallDesign.None;

                                // Unlike the other optional flags, isDeployRandomItem defaults to
                                // true, and dropGold defaults to -1 instead of 0, so older records
                                // keep those values.
                                floorMapData[i].isDeployRandomItem = (sp.Length >= 25) ? bool.Parse(sp[24]) : true;
                                floorMapData[i].dropGold = (sp.Length >= 26) ? int.Parse(sp[25]) : -1;

                                floorMapData[i].useCount = (sp.Length >= 27) ? int.Parse(sp[26]) : 0;

                                i++;
                            }
                        }
                    }
                    else if (key.Contains("floorDesignSaveData"))
                    {
                        if (floorDesignSaveData == null)
                        {
                            floorDesignSaveData = new FloorDesignSaveData();
                        }

                        if (key.Contains("BGName"))
                        {
                            floorDesignSaveData.bgName = localValue;
                        }
                        else if (key.Contains("IsActiveStartDoorObject"))
                        {
                            floorDesignSaveData.isActiveStartDoorObject = bool.Parse(localValue);
                        }
                        else if (key.Contains("IsClippingStartDoor"))
                        {
                            floorDesignSaveData.isClippingStartDoor = bool.Parse(localValue);
                        }
                        else if (key.Contains("IsClippingGoalDoor"))
                        {
                            floorDesignSaveData.isClippingGoalDoor = bool.Parse(localValue);
                        }
                        else if (key.Contains("IsActiveStartDoor"))
                        {
                            floorDesignSaveData.isActiveStartDoor = bool.Parse(localValue);
                        }
                        else if (key.Contains("IsActiveGoalDoor"))
                        {
                            floorDesignSaveData.isActiveGoalDoor = bool.Parse(localValue);
                        }
                        else if (key.Contains("IsActiveMapObject"))
                        {
                            floorDesignSaveData.isActiveMapObject = bool.Parse(localValue);

                        }
                        else if (key.Contains("IsActiveMapSpecialObject"))
                        {
                            floorDesignSaveData.isActiveMapSpecialObject = bool.Parse(localValue);
                        }
                        else if (key.Contains("IsActiveFloorPanel"))
                        {
                            floorDesignSaveData.isActiveFloorPanel = bool.Parse(localValue);
                        }
                        else if (key.Contains("IsResetClipping"))
                        {
                            floorDesignSaveData.isResetClipping = bool.Parse(localValue);
                        }
                        else if (key.Contains("EffectPrefabName"))
                        {
                            floorDesignSaveData.effectPrefabName = localValue;
                        }
                        else if (key.Contains("EffectAnimName"))
                        {
                            floorDesignSaveData.effectAnimName = localValue;
                        }
                        else if (key.Contains("EffectAddRenderQueue"))
                        {
                            // The render queue offset must be an integer and bgPosY a float.
                            // Either one failing to parse ends the load.
                            floorDesignSaveData.effectAddRenderQueue = int.Parse(localValue);
                        }
                        else if (key.Contains("BgPosY"))
                        {
                            floorDesignSaveData.bgPosY = float.Parse(localValue);
                        }

                    }
                    else if (key == "isActiveDungeonWall")
                    {
                        isActiveDungeonWall = bool.Parse(localValue);
                    }
                    else if (key == "dungeonWallIndex")
                    {
                        dungeonWallIndex = int.Parse(localValue);
                    }
                    else if (key == "level")
                    {
                        level = int.Parse(localValue);
                    }
                    else if (key == "exp")
                    {
                        exp = int.Parse(localValue);
                    }
                    else if (key == "bonusPoint")
                    {
                        bonusPoint = int.Parse(localValue);
                    }
                    else if (key == "specialPowerLevel")
                    {
                        specialPowerLevel = int.Parse(localValue);
                    }
                    else if (key == "specialPowerTime")
                    {
                        specialPowerTime = float.Parse(localValue);
                    }
                    else if (key == "acquiredPlayerExp")
                    {
                        acquiredPlayerExp = int.Parse(localValue);
                    }
                    else if (key == "currentPlayerDragColum")
                    {
                        currentPlayerDragColum = int.Parse(localValue);
                    }
                    else if (key == "resurrectSubStateName")
                    {
                        resurrectSubStateName = localValue;
                    }
                    else if (key == "isContinue")
                    {
                        isContinue = bool.Parse(localValue);
                    }
                    else if (key == "randomSeed")
                    {
                        randomSeed = int.Parse(localValue);
                    }
                    else if (key == "randomSeedChargePlayer")
                    {
                        randomSeedChargePlayer = int.Parse(localValue);
                    }
                    else if (key == "randomSeedContinue")
                    {
                        randomSeedContinue = int.Parse(localValue);
                    }
                    else if (key == "isPlayFloorStartAnimRequest")
                    {
                        isPlayFloorStartAnimRequest = bool.Parse(localValue);
                    }
                    else if (key == "isUsedPako")
                    {
                        isUsedPako = bool.Parse(localValue);
                    }
                    else if (key == "specialDropKakeraCount")
                    {
                        specialDropKakeraCount = int.Parse(localValue);
                    }
                    else if (key == "quizIDHistoryDictionary")
                    {
                        // Records are '*'-separated, each in the form quizKey|id|id..., and a
                        // record needs a key plus at least one ID. A repeated key logs an error
                        // and the second record is ignored entirely. A repeated ID inside a record
                        // logs and is skipped, keeping the first. For example, "a|1|2|1*a|5" gives
                        // a → [1, 2], with one error for ID 1 and one for key a.
                        string[] values = localValue.Split('*');
                        if (values != null && values.Length > 0)
                        {
                            foreach (string v in values)
                            {
                                string[] array = v.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                if (array != null && array.Length > 1)
                                {
                                    string QuizKey = array[0];
                                    if (!quizIDHistoryDictionary.ContainsKey(QuizKey))
                                    {
                                        quizIDHistoryDictionary.Add(QuizKey, new List<int>());
                                        for (int i = 1; i < array.Length; i++)
                                        {
                                            int QuizValue = int.Parse(array[i]);
                                            if (!quizIDHistoryDictionary[QuizKey].Contains(QuizValue))
                                            {
                                                quizIDHistoryDictionary[QuizKey].Add(QuizValue);
                                            }
                                            else
                                            {
                                                Debug.LogError("DungeonSaveDataManager GetSaveData quizIDHistoryDictionary quizValue are already exist. quizKey:" + QuizKey + " quizValue:" + QuizValue);
                                                continue;
                                            }

                                        }
                                    }
                                    else
                                    {
                                        Debug.LogError("DungeonSaveDataManager GetSaveData quizIDHistoryDictionary quizKey are already exist. quizKey:" + QuizKey);
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                    else if (key == "isForceStartTimeCount")
                    {
                        isForceStartTimeCount = bool.Parse(localValue);
                    }
                    else if (key == "bossDropLotteryDataArray")
                    {
                        // Exactly three entries are always built, from the first three '*'
                        // records, and any further records are ignored. With fewer than three
                        // records only the count is logged and the array stays null. Each record
                        // is a key followed by one integer for each slot of the new
                        // BossDropLotteryData's bossDropSeedArray, so it needs that many fields
                        // plus one.
                        string[] datas = localValue.Split('*');
                        if (datas != null && datas.Length >= 3)
                        {
                            bossDropLotteryDataArray = new BossDropLotteryData[3];
                            for (int i = 0; i < 3; i++)
                            {
                                bossDropLotteryDataArray[i] = new BossDropLotteryData();
                                string[] values = datas[i].Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                // A short record logs its raw text and leaves that entry with its
                                // constructor values instead of ending the load. With a two-slot
                                // seed array, "k|5|9" sets key k and seeds 5 and 9, while "k|5"
                                // only logs. Extra fields past the seed count are ignored.
                                if (values != null && values.Length >= bossDropLotteryDataArray[i].bossDropSeedArray.Length + 1)
                                {
                                    bossDropLotteryDataArray[i].key = values[0];
                                    for (int j = 0; j < bossDropLotteryDataArray[i].bossDropSeedArray.Length; j++)
                                    {
                                        bossDropLotteryDataArray[i].bossDropSeedArray[j] = int.Parse(values[j + 1]);
                                    }
                                }
                                else
                                {
                                    Debug.LogError("DungeonSaveDataManager GetSaveData bossDropLotteryDataArray data:" + datas[i]);
                                }
                            }
                        }
                        else if (datas != null)
                        {
                            Debug.LogError("DungeonSaveDataManager GetSaveData bossDropLotteryDataArray datas.Length:" + datas.Length);
                        }
                    }
                    else if (key == "createMonsterSeedArray")
                    {
                        // '|'-separated integers copied in order. An empty value leaves the array
                        // null. createMonsterSeedIndex is read from its own key just below.
                        string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (values != null && values.Length > 0)
                        {
                            createMonsterSeedArray = new int[values.Length];
                            for (int i = 0; i < values.Length; i++)
                            {
                                createMonsterSeedArray[i] = int.Parse(values[i]);
                            }
                        }
                    }
                    else if (key == "createMonsterSeedIndex")
                    {
                        createMonsterSeedIndex = int.Parse(localValue);
                    }
                    else if (key == "guerrillaFloorIDHistoryList")
                    {
                        // Same copy-in-order handling as readFloorIDs. The list stays null unless
                        // at least one ID is present.
                        string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (values != null && values.Length > 0)
                        {
                            guerrillaFloorIDHistoryList = new List<string>();
                            foreach (string v in values)
                            {
                                guerrillaFloorIDHistoryList.Add(v);
                            }
                        }
                    }
                    else if (key == "stackEventFlagInfoList")
                    {
                        // Records are split on '*' with fields key|val|reward..., and at least
                        // three fields are required. The reward array takes every field from index
                        // 2 on, so its length is Length + 1 - minLength. For "k|v|r1|r2" that is 4
                        // + 1 - 3 = 2, holding r1 and r2. Shorter records are dropped without
                        // error.
                        string[] values = localValue.Split('*');
                        if (values != null && values.Length > 0)
                        {
                            stackEventFlagInfoList = new List<StackEventFlagInfo>();
                            for (int i = 0; i < values.Length; i++)
                            {
                                string[] stackEventFlagInfoData = values[i].Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                int minLength = 3;
                                if (stackEventFlagInfoData != null && stackEventFlagInfoData.Length >= minLength)
                                {
                                    StackEventFlagInfo stackEventFlagInfo = new StackEventFlagInfo();
                                    stackEventFlagInfo.key = stackEventFlagInfoData[0];
                                    stackEventFlagInfo.val = stackEventFlagInfoData[1];
                                    stackEventFlagInfo.targetRewardNameArray = new string[stackEventFlagInfoData.Length + 1 - minLength];
                                    for (int j = 0; j < stackEventFlagInfo.targetRewardNameArray.Length; j++)
                                    {
                                        stackEventFlagInfo.targetRewardNameArray[j] = stackEventFlagInfoData[minLength - 1 + j];
                                    }
                                    stackEventFlagInfoList.Add(stackEventFlagInfo);
                                }
                            }
                        }
                    }
                    else if (key == "isLuckySpellMode")
                    {
                        isLuckySpellMode = bool.Parse(localValue);
                    }
                    else if ("specialDropOnigiriCount" == key)
                    {
                        specialDropOnigiriCount = int.Parse(localValue);
                    }
                    else if ("specialDropDungeonKeyCount" == key)
                    {
                        specialDropDungeonKeyCount = int.Parse(localValue);
                    }
                    else if ("specialDropSoukoCount" == key)
                    {
                        specialDropSoukoCount = int.Parse(localValue);
                    }
                    else if ("specialDropCustomDungeonKeyCountDictionary" == key)
                    {
                        // '*'-separated name|count pairs. Every record must have both fields: an
                        // empty value gives one record with no fields, indexing it throws, and the
                        // load returns null. A repeated name also throws on Add.
                        string[] values = localValue.Split('*');
                        if (values.Length > 0)
                        {
                            specialDropCustomDungeonKeyCountDictionary = new Dictionary<string, int>();
                            for (int i = 0; i < values.Length; i++)
                            {
                                string[] sp_specialDropCustomDungeonKeyCountDictionary = values[i].Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                specialDropCustomDungeonKeyCountDictionary.Add(sp_specialDropCustomDungeonKeyCountDictionary[0], int.Parse(sp_specialDropCustomDungeonKeyCountDictionary[1]));
                            }
                        }

                    }
                    else if ("currentFloorTheme" == key)
                    {
                        currentFloorTheme = int.Parse(localValue);
                    }
                    else if ("currentFloorSubTheme" == key)
                    {
                        currentFloorSubTheme = int.Parse(localValue);
                    }
                    else if ("overwriteBGMPitch" == key)
                    {
                        overwriteBGMPitch = float.Parse(localValue);
                    }
                    else if ("specialDropEventItemCountDictionary" == key)
                    {
                        // Same name|count layout as the custom dungeon key counts, with the same
                        // rule that every record carries both fields and every name is unique.
                        string[] values = localValue.Split('*');

                        if (values.Length > 0)
                        {
                            specialDropEventItemCountDictionary = new Dictionary<string, int>();
                            for (int i = 0; i < values.Length; i++)
                            {
                                string[] sp_specialDropCustomDungeonKeyCountDictionary = values[i].Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                specialDropEventItemCountDictionary.Add(sp_specialDropCustomDungeonKeyCountDictionary[0], int.Parse(sp_specialDropCustomDungeonKeyCountDictionary[1]));
                            }
                        }

                    }
                    else if ("treasureIndexListDictionaryForDungeon" == key)
                    {
                        // Records are '*'-separated, each key|i,j,k with a comma list of integers
                        // in the second field. For example, "a|1,2*b|7" gives a → [1, 2] and b →
                        // [7]. A record whose second field holds only commas is skipped, while one
                        // with no second field throws on sp[1].
                        string[] values = localValue.Split('*');
                        if (values.Length > 0)
                        {
                            treasureIndexListDictionaryForDungeon = new Dictionary<string, List<int>>();

                            for (int i = 0; i < values.Length; i++)
                            {
                                string[] sp = values[i].Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                
                                string[] sp_2 = sp[1].Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                                if (sp_2 != null && sp_2.Length > 0)
                                {
                                    List<int> list = new List<int>();
                                    for (int j = 0; j < sp_2.Length; j++)
                                    {
                                        list.Add(int.Parse(sp_2[j]));
                                    }
                                    treasureIndexListDictionaryForDungeon.Add(sp[0], list);
                                }
                            }
                        }
                    }
                    else if ("acquiredItemHistoryList" == key)
                    {
                        // Stays null unless at least one non-empty entry is present. Otherwise the
                        // '|' fields are kept in order.
                        string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                        if (values != null && values.Length > 0)
                        {
                            acquiredItemHistoryList = new List<string>(values);
                        }
                    }
                    else if ("darknessRestTurn" == key)
                    {
                        darknessRestTurn = int.Parse(localValue);
                    }
                    else if ("thiefSatoOriginItemHistoryList" == key)
                    {
                        // Unlike the history list above, this always replaces the list. An empty
                        // value yields an empty list, which matches its non-null default.
                        string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                        thiefSatoOriginItemHistoryList = values.ToList();
                    }
                    else if ("reservePlayedBGMArray" == key)
                    {
                        // An empty value yields a zero-length array. The field is null only when
                        // the key is absent.
                        reservePlayedBGMArray = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                    }
                    else if ("floorSkillInfoList" == key)
                    {
                        // Floor skill and once-drop lists delegate to their own types'
                        // DeserializeList, so their record layout is defined there and not in this
                        // method.
                        floorSkillInfoList = FloorSkillInfo.DeserializeList(localValue);
                    }
                    else if ("onceDropItemInfoList" == key)
                    {
                        onceDropItemInfoList = OnceDropItemInfo.DeserializeList(localValue);
                    }
                    else if ("addChallengeMissionID" == key)
                    {
                        addChallengeMissionID = localValue;
                    }
                    else if ("isSkillReloadFloor" == key)
                    {
                        isSkillReloadFloor = bool.Parse(localValue);
                    }
                    else if (key.Contains("player"))
                    {
                        if (playerData == null)
                        {
                            playerData = new StatusSaveData();
                        }

                        if (key == "playerCurrentHP")
                        {
                            playerData.currentHP = int.Parse(localValue);
                        }
                        else if (key == "playerSkillCounter")
                        {
                            playerData.skillCounter = int.Parse(localValue);
                        }
                        else if (key == "playerPhaseChangesInfo")
                        {
                            // One PhaseChangesSaveData per comma-separated record. masterID and
                            // turn are required, and each later field is read only if present, so
                            // a two-field record keeps the defaults for everything else. An empty
                            // value gives a zero-length array.
                            string[] values = localValue.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                            if (values != null)
                            {
                                playerData.phaseChangesInfo = new PhaseChangesSaveData[values.Length];
                                int i = 0;
                                foreach (string v in values)
                                {
                                    string[] sp2 = v.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                    playerData.phaseChangesInfo[i] = new PhaseChangesSaveData();
                                    playerData.phaseChangesInfo[i].masterID = sp2[0];
                                    playerData.phaseChangesInfo[i].turn = int.Parse(sp2[1]);
                                    if (sp2.Length >= 3)
                                    {
                                        // "None" marks an absent string in skillID, actualItemID
                                        // and the two effect names, and it becomes null here.
                                        playerData.phaseChangesInfo[i].skillID = (sp2[2] != "None") ? sp2[2] : null;
                                    }
                                    if (sp2.Length >= 4)
                                    {
                                        playerData.phaseChangesInfo[i].value = int.Parse(sp2[3]);
                                    }
                                    if (sp2.Length >= 5)
                                    {
                                        playerData.phaseChangesInfo[i].valueBlur = int.Parse(sp2[4]);
                                    }
                                    if (sp2.Length >= 6)
                                    {
                                        playerData.phaseChangesInfo[i].valuePar = int.Parse(sp2[5]);
                                    }
                                    if (sp2.Length >= 7)
                                    {
                                        if (sp2[6] != null && sp2[6] != "None")
                                        {
                                            // The buff field holds seven or eight '_'-separated
                                            // integers, passed to BaseStatusInfo in order, with
                                            // the eighth read as critical. For example,
                                            // "1_2_3_4_5_6_7" gives critical 0. Fewer than seven
                                            // parts leaves buffStatus unset instead of failing.
                                            string[] sp2_3 = sp2[6].Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
                                            if (sp2_3 != null && sp2_3.Length >= 7)
                                            {
                                                int critical = (sp2_3.Length < 8) ? 0 : int.Parse(sp2_3[7]);
                                                playerData.phaseChangesInfo[i].buffStatus = new BaseStatusInfo(int.Parse(sp2_3[0]), int.Parse(sp2_3[1]), int.Parse(sp2_3[2]), int.Parse(sp2_3[3]), int.Parse(sp2_3[4]), int.Parse(sp2_3[5]), int.Parse(sp2_3[6]), critical);
                                            }
                                        }
                                    }
                                    if (sp2.Length >= 8)
                                    {
                                        // Same seven-or-eight integer layout, without the "None"
                                        // test. "None" splits into a single part, fails the length
                                        // check and leaves buffStatusPar unset, which gives the
                                        // same outcome as the explicit test above.
                                        string[] sp2_4 = sp2[7].Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
                                        if (sp2_4 != null && sp2_4.Length >= 7)
                                        {
                                            int criticalBlur = (sp2_4.Length < 8) ? 0 : int.Parse(sp2_4[7]);
                                            playerData.phaseChangesInfo[i].buffStatusPar = new BaseStatusInfo(int.Parse(sp2_4[0]), int.Parse(sp2_4[1]), int.Parse(sp2_4[2]), int.Parse(sp2_4[3]), int.Parse(sp2_4[4]), int.Parse(sp2_4[5]), int.Parse(sp2_4[6]), criticalBlur);
                                        }
                                    }
                                    if (sp2.Length >= 9)
                                    {
                                        playerData.phaseChangesInfo[i].probability = int.Parse(sp2[8]);
                                    }
                                    if (sp2.Length >= 10)
                                    {
                                        // The remaining fields are read only when present, so a
                                        // record's length decides which of probability,
                                        // isPermanence, actualItemID and the effect names are set.
                                        playerData.phaseChangesInfo[i].isPermanence = bool.Parse(sp2[9]);
                                    }
                                    if (sp2.Length >= 11)
                                    {
                                        playerData.phaseChangesInfo[i].actualItemID = (sp2[10] != "None") ? sp2[10] : null;
                                    }
                                    if (sp2.Length >= 12)
                                    {
                                        playerData.phaseChangesInfo[i].effectPrefName = (sp2[11] != "None") ? sp2[11] : null;
                                    }
                                    if (sp2.Length >= 13)
                                    {
                                        playerData.phaseChangesInfo[i].effectAnimName = (sp2[12] != "None") ? sp2[12] : null;
                                    }
                                    ++i;
                                }
                            }
                            else
                            {
                                playerData.phaseChangesInfo = null;
                            }
                        }
                        else if (key == "playerMetamorphosisMonsterID")
                        {
                            playerData.metamorphosisMonsterID = localValue;
                        }
                        else if (key == "playerIdleAnimName")
                        {
                            playerData.idleAnimName = localValue;
                        }
                        else if (key == "playerSSDarknessOverlayPartsName")
                        {
                            playerData.ssDarknessOverlayPartsName = localValue;
                        }
                        else if (key == "playerAttachInvalidPhaseChanges")
                        {
                            // Each '|' field must be an ePhaseChange member name, and an unknown
                            // name throws. An empty value yields an empty array.
                            List<PhaseChangeMasterData.ePhaseChange> list = new List<PhaseChangeMasterData.ePhaseChange>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add((PhaseChangeMasterData.ePhaseChange)Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), v));
                            }
                            playerData.attachInvalidPhaseChanges = list.ToArray();
                        }
                        else if (key == "playerSkillBonus")
                        {
                            // '|'-separated name_value pairs. For example, "a_5|b_2" gives a → 5
                            // and b → 2. A pair without a value throws on sp2[1], and a repeated
                            // name throws on Add.
                            Dictionary<string, int> bonusDict = new Dictionary<string, int>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string value in values)
                            {
                                string[] sp2 = value.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
                                bonusDict.Add(sp2[0], int.Parse(sp2[1]));
                            }

                            playerData.skillBonusParam = bonusDict;
                        }
                        else if (key == "playerStopActionLoopSEKey")
                        {
                            playerData.stopActionLoopSEKey = localValue;
                        }
                        else if (key == "playerWeakElements")
                        {
                            // This and the next four element and tag keys each copy their '|'
                            // fields unchanged into an array. An empty value yields a zero-length
                            // array, not null.
                            List<string> list = new List<string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add(v);
                            }
                            playerData.weakElements = list.ToArray();
                        }
                        else if (key == "playerHalfElements")
                        {
                            List<string> list = new List<string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add(v);
                            }
                            playerData.halfElements = list.ToArray();
                        }
                        else if (key == "playerInvalidElements")
                        {
                            List<string> list = new List<string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add(v);
                            }
                            playerData.invalidElements = list.ToArray();
                        }
                        else if (key == "playerNormalAttackTag")
                        {
                            List<string> list = new List<string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add(v);
                            }
                            playerData.normalAttackTag = list.ToArray();
                        }
                        else if (key == "playerNormalAttackElements")
                        {
                            List<string> list = new List<string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add(v);
                            }
                            playerData.normalAttackElements = list.ToArray();
                        }
                        else if (key == "playerCountdownActionName")
                        {
                            playerData.countdownActionName = localValue;
                        }
                        else if (key == "playerRemainActionNoticeCount")
                        {
                            playerData.remainActionNoticeCount = int.Parse(localValue);
                        }
                        else if (key == "playerSpecialPowerCriticalRequest")
                        {
                            playerData.specialPowerCriticalRequest = bool.Parse(localValue);
                        }
                        else if (key == "playerResuscitationHP")
                        {
                            playerData.resuscitationHP = int.Parse(localValue);
                        }
                        else if (key == "playerResuscitationRate")
                        {
                            playerData.resuscitationRate = int.Parse(localValue);
                        }
                        else if (key == "playerResuscitationText")
                        {
                            playerData.resuscitationText = localValue;
                        }
                        else if (key == "playerResuscitationCount")
                        {
                            playerData.resuscitationCount = int.Parse(localValue);
                        }
                        else if (key == "playerUniqueDataDictionary")
                        {
                            // '|'-separated key_value pairs, of which only the first two '_' parts
                            // are kept, so "k_a_b" stores k → a. Entries with fewer than two parts
                            // are skipped, and the dictionary is assigned even when it ends up
                            // empty.
                            string[] sp2_1 = new string[] { "_" };
                            Dictionary<string, string> uniqueDataDictionary = new Dictionary<string, string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            if (values != null && values.Length > 0)
                            {
                                foreach (string v in values)
                                {
                                    string[] sp2_2 = v.Split(sp2_1, System.StringSplitOptions.RemoveEmptyEntries);
                                    if (sp2_2 != null && sp2_2.Length > 1)
                                    {
                                        uniqueDataDictionary.Add(sp2_2[0], sp2_2[1]);
                                    }
                                }
                            }
                            playerData.uniqueDataDictionary = uniqueDataDictionary;
                        }
                        else if (key == "playerBattleInfoSkillHistory")
                        {
                            // Here the inner separator is '*' inside '|'-separated entries. For
                            // example, "s1*3|s2*1" gives s1 → 3 and s2 → 1. A count that is not an
                            // integer throws, and a repeated skill throws on Add.
                            string[] sp2_1 = new string[] { "*" };
                            Dictionary<string, int> valueDictionary = new Dictionary<string, int>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            if (values != null && values.Length > 0)
                            {
                                foreach (string v in values)
                                {
                                    string[] sp2_2 = v.Split(sp2_1, System.StringSplitOptions.RemoveEmptyEntries);
                                    if (sp2_2 != null && sp2_2.Length > 1)
                                    {
                                        valueDictionary.Add(sp2_2[0], int.Parse(sp2_2[1]));
                                    }
                                }
                            }
                            playerData.battleInfoSkillHistory = valueDictionary;
                        }
                    }
                    else if (key.Contains("monster"))
                    {
                        if (monsterDictionary == null)
                        {
                            monsterDictionary = new Dictionary<string, StatusSaveData>();
                        }

                        // The ID is computed before any field test, so an exception in
                        // CalculareFloorMonsterID ends the load even for a key whose field would
                        // be recognised.
                        string floorMonsterID = CalculareFloorMonsterID(key);
                        if (!monsterDictionary.ContainsKey(floorMonsterID))
                        {
                            StatusSaveData data = new StatusSaveData();
                            monsterDictionary.Add(floorMonsterID, data);
                        }

                        // The field is chosen by Contains in this order, and a key takes the first
                        // match. The order matters where one name sits inside another key: a
                        // "monsterSpecialDropInfo_" key also contains "DropInfo", so the DropInfo
                        // branch tells the two apart by testing for "SpecialDropInfo" inside it.
                        if (key.Contains("CurentHP"))
                        {
                            monsterDictionary[floorMonsterID].currentHP = int.Parse(localValue);
                        }
                        else if (key.Contains("SkillCounter"))
                        {
                            monsterDictionary[floorMonsterID].skillCounter = int.Parse(localValue);
                        }
                        else if (key.Contains("PhaseChangesInfo"))
                        {
                            // Same record layout as the player's phase changes, field by field,
                            // with required masterID and turn and optional fields read by record
                            // length.
                            string[] values = localValue.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                            if (values != null)
                            {
                                monsterDictionary[floorMonsterID].phaseChangesInfo = new PhaseChangesSaveData[values.Length];
                                int i = 0;
                                foreach (string v in values)
                                {
                                    string[] sp2 = v.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                    monsterDictionary[floorMonsterID].phaseChangesInfo[i] = new PhaseChangesSaveData();
                                    monsterDictionary[floorMonsterID].phaseChangesInfo[i].masterID = sp2[0];
                                    monsterDictionary[floorMonsterID].phaseChangesInfo[i].turn = int.Parse(sp2[1]);
                                    if (sp2.Length >= 3)
                                    {
                                        monsterDictionary[floorMonsterID].phaseChangesInfo[i].skillID = (sp2[2] != "None") ? sp2[2] : null;
                                    }
                                    if (sp2.Length >= 4)
                                    {
                                        monsterDictionary[floorMonsterID].phaseChangesInfo[i].value = int.Parse(sp2[3]);
                                    }
                                    if (sp2.Length >= 5)
                                    {
                                        monsterDictionary[floorMonsterID].phaseChangesInfo[i].valueBlur = int.Parse(sp2[4]);
                                    }
                                    if (sp2.Length >= 6)
                                    {
                                        monsterDictionary[floorMonsterID].phaseChangesInfo[i].valuePar = int.Parse(sp2[5]);
                                    }
                                    if (sp2.Length >= 7)
                                    {
                                        if (sp2[6] != null && sp2[6] != "None")
                                        {
                                            string[] sp2_3 = sp2[6].Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
                                            if (sp2_3 != null && sp2_3.Length >= 7)
                                            {
                                                int critical = (sp2_3.Length < 8) ? 0 : int.Parse(sp2_3[7]);
                                                monsterDictionary[floorMonsterID].phaseChangesInfo[i].buffStatus = new BaseStatusInfo(int.Parse(sp2_3[0]), int.Parse(sp2_3[1]), int.Parse(sp2_3[2]), int.Parse(sp2_3[3]), int.Parse(sp2_3[4]), int.Parse(sp2_3[5]), int.Parse(sp2_3[6]), critical);
                                            }
                                        }
                                    }
                                    // Same seven-or-eight integer layout as the buff field above.
                                    // A "None" value splits into one part and leaves buffStatusPar
                                    // unset.
                                    if (sp2.Length >= 8)
                                    {
                                        string[] sp2_4 = sp2[7].Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
                                        if (sp2_4 != null && sp2_4.Length >= 7)
                                        {
                                            int criticalBlur = (sp2_4.Length < 8) ? 0 : int.Parse(sp2_4[7]);
                                            monsterDictionary[floorMonsterID].phaseChangesInfo[i].buffStatusPar = new BaseStatusInfo(int.Parse(sp2_4[0]), int.Parse(sp2_4[1]), int.Parse(sp2_4[2]), int.Parse(sp2_4[3]), int.Parse(sp2_4[4]), int.Parse(sp2_4[5]), int.Parse(sp2_4[6]), criticalBlur);
                                        }
                                    }
                                    if (sp2.Length >= 9)
                                    {
                                        monsterDictionary[floorMonsterID].phaseChangesInfo[i].probability = int.Parse(sp2[8]);
                                    }
                                    if (sp2.Length >= 10)
                                    {
                                        monsterDictionary[floorMonsterID].phaseChangesInfo[i].isPermanence = bool.Parse(sp2[9]);
                                    }
                                    if (sp2.Length >= 12)
                                    {
                                        monsterDictionary[floorMonsterID].phaseChangesInfo[i].effectPrefName = (sp2[11] != "None") ? sp2[11] : null;
                                    }
                                    if (sp2.Length >= 13)
                                    {
                                        monsterDictionary[floorMonsterID].phaseChangesInfo[i].effectAnimName = (sp2[12] != "None") ? sp2[12] : null;
                                    }
                                    ++i;
                                }
                            }
                            else
                            {
                                monsterDictionary[floorMonsterID].phaseChangesInfo = null;
                            }
                        }
                        else if (key.Contains("MetamorphosisMonsterID"))
                        {
                            monsterDictionary[floorMonsterID].metamorphosisMonsterID = localValue;
                        }
                        else if (key.Contains("IdleAnimName"))
                        {
                            monsterDictionary[floorMonsterID].idleAnimName = localValue;
                        }
                        else if (key.Contains("SSDarknessOverlayPartsName"))
                        {
                            monsterDictionary[floorMonsterID].ssDarknessOverlayPartsName = localValue;
                        }
                        else if (key.Contains("AttachInvalidPhaseChanges"))
                        {
                            List<PhaseChangeMasterData.ePhaseChange> list = new List<PhaseChangeMasterData.ePhaseChange>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add((PhaseChangeMasterData.ePhaseChange)Enum.Parse(typeof(PhaseChangeMasterData.ePhaseChange), v));
                            }
                            monsterDictionary[floorMonsterID].attachInvalidPhaseChanges = list.ToArray();
                        }
                        else if (key.Contains("SkillBonus"))
                        {
                            Dictionary<string, int> bonusDict = new Dictionary<string, int>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string value in values)
                            {
                                string[] sp2 = value.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
                                bonusDict.Add(sp2[0], int.Parse(sp2[1]));
                            }

                            // Same name_value pair layout as playerSkillBonus, with the same rules
                            // for a missing value and a repeated name.
                            monsterDictionary[floorMonsterID].skillBonusParam = bonusDict;
                        }
                        else if (key.Contains("IsAppear"))
                        {
                            monsterDictionary[floorMonsterID].isAppear = bool.Parse(localValue);
                        }
                        else if (key.Contains("StopActionLoopSEKey"))
                        {
                            monsterDictionary[floorMonsterID].stopActionLoopSEKey = localValue;
                        }
                        else if (key.Contains("WeakElements"))
                        {
                            List<string> list = new List<string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add(v);
                            }
                            monsterDictionary[floorMonsterID].weakElements = list.ToArray();
                        }
                        else if (key.Contains("HalfElements"))
                        {
                            List<string> list = new List<string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add(v);
                            }
                            monsterDictionary[floorMonsterID].halfElements = list.ToArray();
                        }
                        else if (key.Contains("InvalidElements"))
                        {
                            List<string> list = new List<string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add(v);
                            }
                            monsterDictionary[floorMonsterID].invalidElements = list.ToArray();
                        }
                        else if (key.Contains("NormalAttackTag"))
                        {
                            List<string> list = new List<string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add(v);
                            }
                            monsterDictionary[floorMonsterID].normalAttackTag = list.ToArray();
                        }
                        else if (key.Contains("NormalAttackElements"))
                        {
                            List<string> list = new List<string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            foreach (string v in values)
                            {
                                list.Add(v);
                            }
                            monsterDictionary[floorMonsterID].normalAttackElements = list.ToArray();
                        }
                        else if (key.Contains("CountdownActionName"))
                        {
                            monsterDictionary[floorMonsterID].countdownActionName = localValue;
                        }
                        else if (key.Contains("RemainActionNoticeCount"))
                        {
                            monsterDictionary[floorMonsterID].remainActionNoticeCount = int.Parse(localValue);
                        }
                        else if (key.Contains("BossDropLotteryAlreadyFlagDictionary"))
                        {
                            // '|'-separated lottery_flag pairs, where the lottery is an
                            // eBossDropLottery name and the flag a bool. Pairs missing the flag
                            // are skipped, while an unknown name or a repeated lottery throws.
                            monsterDictionary[floorMonsterID].bossDropLotteryAlreadyFlagDictionary = new Dictionary<GameEnemyStatus.eBossDropLottery, bool>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            string[] sp2_1 = new string[] { "_" };
                            foreach (string v in values)
                            {
                                string[] sp2_2 = v.Split(sp2_1, System.StringSplitOptions.RemoveEmptyEntries);
                                if (sp2_2 != null && sp2_2.Length > 1)
                                {
                                    GameEnemyStatus.eBossDropLottery lottery = (GameEnemyStatus.eBossDropLottery)Enum.Parse(typeof(GameEnemyStatus.eBossDropLottery), sp2_2[0]);
                                    bool alreadyDrop = bool.Parse(sp2_2[1]);
                                    monsterDictionary[floorMonsterID].bossDropLotteryAlreadyFlagDictionary.Add(lottery, alreadyDrop);
                                }
                            }
                        }
                        else if (key.Contains("SSObjectScale"))
                        {
                            monsterDictionary[floorMonsterID].ssObjectScale = float.Parse(localValue);
                        }
                        else if (key.Contains("MonsterLevel"))
                        {
                            monsterDictionary[floorMonsterID].monsterLevel = int.Parse(localValue);
                        }
                        else if (key.Contains("BossDropReferenceLevel"))
                        {
                            monsterDictionary[floorMonsterID].bossDropReferenceLevel = int.Parse(localValue);
                        }
                        else if (key.Contains("DropInfo"))
                        {
                            // Normal and special drops share this branch because both key names
                            // contain "DropInfo". The split keeps empty fields
                            // (StringSplitOptions.None), so positions never shift. A value whose
                            // middle field is empty stores dropValue as an empty string and still
                            // reads dropGold from the third field. The first three fields are
                            // required, and useCount and treasureContentsSeed are read only when
                            // present.
                            if (!key.Contains("SpecialDropInfo"))
                            {
                                string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.None);
                                monsterDictionary[floorMonsterID].dropInfo = new MonsterDropInfo();
                                monsterDictionary[floorMonsterID].dropInfo.dropType = (MonsterDropInfo.eDropType)Enum.Parse(typeof(MonsterDropInfo.eDropType), values[0]);
                                monsterDictionary[floorMonsterID].dropInfo.dropValue = values[1];
                                monsterDictionary[floorMonsterID].dropInfo.dropGold = int.Parse(values[2]);
                                if (values.Length >= 4)
                                {
                                    monsterDictionary[floorMonsterID].dropInfo.useCount = int.Parse(values[3]);
                                }
                                if (values.Length >= 5)
                                {
                                    monsterDictionary[floorMonsterID].dropInfo.treasureContentsSeed = int.Parse(values[4]);
                                }
                            }
                            else
                            {
                                // Same field layout as the normal drop above, stored in
                                // specialDropInfo.
                                string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.None);
                                monsterDictionary[floorMonsterID].specialDropInfo = new MonsterDropInfo();
                                monsterDictionary[floorMonsterID].specialDropInfo.dropType = (MonsterDropInfo.eDropType)Enum.Parse(typeof(MonsterDropInfo.eDropType), values[0]);
                                monsterDictionary[floorMonsterID].specialDropInfo.dropValue = values[1];
                                monsterDictionary[floorMonsterID].specialDropInfo.dropGold = int.Parse(values[2]);
                                if (values.Length >= 4)
                                {
                                    monsterDictionary[floorMonsterID].specialDropInfo.useCount = int.Parse(values[3]);
                                }
                                if (values.Length >= 5)
                                {
                                    monsterDictionary[floorMonsterID].specialDropInfo.treasureContentsSeed = int.Parse(values[4]);
                                }
                            }
                        }
                        else if (key.Contains("ResuscitationHP"))
                        {
                            monsterDictionary[floorMonsterID].resuscitationHP = int.Parse(localValue);
                        }
                        else if (key.Contains("ResuscitationRate"))
                        {
                            monsterDictionary[floorMonsterID].resuscitationRate = int.Parse(localValue);
                        }
                        else if (key.Contains("ResuscitationText"))
                        {
                            monsterDictionary[floorMonsterID].resuscitationText = localValue;
                        }
                        else if (key.Contains("ResuscitationCount"))
                        {
                            monsterDictionary[floorMonsterID].resuscitationCount = int.Parse(localValue);
                        }
                        else if (key.Contains("UniqueDataDictionary"))
                        {
                            string[] sp2_1 = new string[] { "_" };
                            Dictionary<string, string> uniqueDataDictionary = new Dictionary<string, string>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            if (values != null && values.Length > 0)
                            {
                                foreach (string v in values)
                                {
                                    string[] sp2_2 = v.Split(sp2_1, System.StringSplitOptions.RemoveEmptyEntries);
                                    if (sp2_2 != null && sp2_2.Length > 1)
                                    {
                                        uniqueDataDictionary.Add(sp2_2[0], sp2_2[1]);
                                    }
                                }
                            }
                            // Assigned even when no pair survived, so a present key always leaves
                            // a dictionary, possibly empty.
                            monsterDictionary[floorMonsterID].uniqueDataDictionary = uniqueDataDictionary;
                        }
                        else if (key.Contains("BattleInfoSkillHistory"))
                        {
                            string[] sp2_1 = new string[] { "*" };
                            Dictionary<string, int> valueDictionary = new Dictionary<string, int>();
                            string[] values = localValue.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                            if (values != null && values.Length > 0)
                            {
                                foreach (string v in values)
                                {
                                    string[] sp2_2 = v.Split(sp2_1, System.StringSplitOptions.RemoveEmptyEntries);
                                    if (sp2_2 != null && sp2_2.Length > 1)
                                    {
                                        valueDictionary.Add(sp2_2[0], int.Parse(sp2_2[1]));
                                    }
                                }
                            }
                            monsterDictionary[floorMonsterID].battleInfoSkillHistory = valueDictionary;
                        }
                        else if (key.Contains("LuckySpellBossDropItemInfoList"))
                        {
                            // '*'-separated contentsID|probability records. Every record needs
                            // both fields, so an empty value throws on sp2[0] and ends the load.
                            string[] values = localValue.Split('*');
                            if (values != null && values.Length > 0)
                            {
                                monsterDictionary[floorMonsterID].luckySpellBossDropItemInfoList = new List<BossBattleDropInfo>();
                                foreach (string v in values)
                                {
                                    string[] sp2 = v.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
                                    BossBattleDropInfo dropInfo = new BossBattleDropInfo();
                                    dropInfo.contentsID = sp2[0];
                                    dropInfo.probability = int.Parse(sp2[1]);
                                    monsterDictionary[floorMonsterID].luckySpellBossDropItemInfoList.Add(dropInfo);
                                }
                            }
                        }
                        else if (key.Contains("IsForceBossDropItem"))
                        {
                            monsterDictionary[floorMonsterID].isForceBossDropItem = bool.Parse(localValue);
                        }
                        else if (key.Contains("IsEnableCountdown"))
                        {
                            monsterDictionary[floorMonsterID].isEnableCountdown = bool.Parse(localValue);
                        }
                        else if (key.Contains("IsLuckySpellMode"))
                        {
                            monsterDictionary[floorMonsterID].isLuckySpellMode = bool.Parse(localValue);
                        }

                    }
                }

                // Arguments are positional, so a new field has to be inserted at the matching
                // place both here and in the DungeonSaveData constructor. The compiler would not
                // catch two neighbouring arguments of the same type, such as the many ints, being
                // swapped.
                return new DungeonSaveData(dungeonID, dungeonName, floorNo, specialFloorNo, specialFloorID, time, defaultTime, gold, score, coffinKey, maxDamage, perfectBonusCount, floorType, floorBgmName, floorBgmPitch, unbreakableItemInfoDictionary, walkTurnPoint, acquisitionTreasureInfoList, tresureEquipmentArray, tresureItemArray, treasureEquipmentBossBattleDictionary, treasureItemBossBattleDictionary, readFloorIDs, pitfallFloorIndexes, dragLineIndexes, floorMapData, floorDesignSaveData, isActiveDungeonWall, dungeonWallIndex, level, exp, bonusPoint, specialPowerLevel, specialPowerTime, acquiredPlayerExp, currentPlayerDragColum, resurrectSubStateName, isContinue, randomSeed, randomSeedChargePlayer, randomSeedContinue, isPlayFloorStartAnimRequest, isUsedPako, specialDropKakeraCount, quizIDHistoryDictionary, isForceStartTimeCount, bossDropLotteryDataArray, createMonsterSeedArray, createMonsterSeedIndex, guerrillaFloorIDHistoryList, stackEventFlagInfoList, isLuckySpellMode, specialDropOnigiriCount, specialDropDungeonKeyCount, specialDropSoukoCount, specialDropCustomDungeonKeyCountDictionary, currentFloorTheme, currentFloorSubTheme, overwriteBGMPitch, specialDropEventItemCountDictionary, treasureIndexListDictionaryForDungeon, acquiredItemHistoryList, darknessRestTurn, thiefSatoOriginItemHistoryList, reservePlayedBGMArray, floorSkillInfoList, onceDropItemInfoList, addChallengeMissionID, isSkillReloadFloor, playerData, monsterDictionary);
            }
        }
        catch (Exception e)
        {
            // One handler covers the whole parse. It logs the message, forwards it to
            // errorCallback if one is set, then falls through to return null.
            Debug.LogError("DungeonSaveDataManager GetSaveData error:" + e.Message);
            if (errorCallback != null)
            {
                errorCallback(e.Message);
            }
        }
        // Reached both after an exception and when the source dictionary was empty.
        return null;


    }

    /// <summary>
    /// Strips the known field prefix from a monster key and returns the rest as the floor monster
    /// ID. For example, "monsterCurentHP_12" gives "12". The prefix is found with Contains but
    /// removed by length from the start, so the result is right only when the key begins with it.
    /// The tests run in order and the first match wins.
    /// </summary>
    private string CalculareFloorMonsterID(string value)
    {
        string searchKeyValue = null;
        if (value.Contains("monsterCurentHP_"))
        {
            searchKeyValue = "monsterCurentHP_";
        }
        else if (value.Contains("monsterSkillCounter_"))
        {
            searchKeyValue = "monsterSkillCounter_";
        }
        else if (value.Contains("monsterPhaseChangesInfo_"))
        {
            searchKeyValue = "monsterPhaseChangesInfo_";
        }
        else if (value.Contains("monsterMetamorphosisMonsterID_"))
        {
            searchKeyValue = "monsterMetamorphosisMonsterID_";
        }
        else if (value.Contains("monsterIdleAnimName_"))
        {
            searchKeyValue = "monsterIdleAnimName_";
        }
        else if (value.Contains("monsterSSDarknessOverlayPartsName_"))
        {
            searchKeyValue = "monsterSSDarknessOverlayPartsName_";
        }
        else if (value.Contains("monsterIsAppear_"))
        {
            searchKeyValue = "monsterIsAppear_";
        }
        else if (value.Contains("monsterStopActionLoopSEKey_"))
        {
            searchKeyValue = "monsterStopActionLoopSEKey_";
        }
        else if (value.Contains("monsterWeakElements_"))
        {
            searchKeyValue = "monsterWeakElements_";
        }
        else if (value.Contains("monsterHalfElements_"))
        {
            searchKeyValue = "monsterHalfElements_";
        }
        else if (value.Contains("monsterInvalidElements_"))
        {
            searchKeyValue = "monsterInvalidElements_";
        }
        else if (value.Contains("monsterNormalAttackTag_"))
        {
            searchKeyValue = "monsterNormalAttackTag_";
        }
        else if (value.Contains("monsterNormalAttackElements_"))
        {
            searchKeyValue = "monsterNormalAttackElements_";
        }
        else if (value.Contains("monsterCountdownActionName_"))
        {
            searchKeyValue = "monsterCountdownActionName_";
        }
        else if (value.Contains("monsterRemainActionNoticeCount_"))
        {
            searchKeyValue = "monsterRemainActionNoticeCount_";
        }
        else if (value.Contains("monsterBossDropLotteryAlreadyFlagDictionary_"))
        {
            searchKeyValue = "monsterBossDropLotteryAlreadyFlagDictionary_";
        }
        else if (value.Contains("monsterSSObjectScale_"))
        {
            searchKeyValue = "monsterSSObjectScale_";
        }
        else if (value.Contains("monsterMonsterLevel_"))
        {
            searchKeyValue = "monsterMonsterLevel_";
        }
        else if (value.Contains("monsterBossDropReferenceLevel_"))
        {
            searchKeyValue = "monsterBossDropReferenceLevel_";
        }
        else if (value.Contains("monsterDropInfo_"))
        {
            // Neither "monsterDropInfo_" nor "monsterSpecialDropInfo_" contains the other, so
            // their order here does not matter, unlike the Contains tests in GetSaveData.
            searchKeyValue = "monsterDropInfo_";
        }
        else if (value.Contains("monsterSpecialDropInfo_"))
        {
            searchKeyValue = "monsterSpecialDropInfo_";
        }
        else if (value.Contains("monsterResuscitationHP_"))
        {
            searchKeyValue = "monsterResuscitationHP_";
        }
        else if (value.Contains("monsterResuscitationRate_"))
        {
            searchKeyValue = "monsterResuscitationRate_";
        }
        else if (value.Contains("monsterResuscitationText_"))
        {
            searchKeyValue = "monsterResuscitationText_";
        }
        else if (value.Contains("monsterResuscitationCount_"))
        {
            searchKeyValue = "monsterResuscitationCount_";
        }
        else if (value.Contains("monsterUniqueDataDictionary_"))
        {
            searchKeyValue = "monsterUniqueDataDictionary_";
        }
        else if (value.Contains("monsterBattleInfoSkillHistory_"))
        {
            searchKeyValue = "monsterBattleInfoSkillHistory_";
        }
        else if (value.Contains("monsterAttachInvalidPhaseChanges_"))
        {
            searchKeyValue = "monsterAttachInvalidPhaseChanges_";
        }
        else if (value.Contains("monsterLuckySpellBossDropItemInfoList_"))
        {
            searchKeyValue = "monsterLuckySpellBossDropItemInfoList_";
        }
        else if (value.Contains("monsterIsForceBossDropItem_"))
        {
            searchKeyValue = "monsterIsForceBossDropItem_";
        }
        else if (value.Contains("monsterIsEnableCountdown_"))
        {
            searchKeyValue = "monsterIsEnableCountdown_";
        }
        else if (value.Contains("monsterIsLuckySpellMode_"))
        {
            searchKeyValue = "monsterIsLuckySpellMode_";
        }
        else
        {
            // Fallback for a prefix not listed above. It logs the key and cuts at the first
            // underscore, so "monsterNewField_7" still yields "7". A key with no underscore leaves
            // searchKeyValue null, reading its Length below then throws, and GetSaveData's catch
            // turns that into a null result.
            Debug.LogError("@@@ CalculareFloorMonsterID: UNKNOWN value=" + value);
            int indexOfUnderBar = value.IndexOf("_");
            if (indexOfUnderBar >= 0) {
                searchKeyValue = value.Substring(0, indexOfUnderBar + 1);
                Debug.LogWarning("@@@ FIX key=" + searchKeyValue);
            }
        }
        // Drops exactly the prefix length from the front. For "monsterIsAppear_3a" the prefix has
        // 16 characters and the result is "3a".
        return value.Substring(searchKeyValue.Length);
    }

}
