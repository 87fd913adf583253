/*
 * Tracks one player's state during a dungeon run: gold and score, the normal or secret-dungeon
 * floor, the spell slots, reuse cooldowns of unbreakable items, treasure tallies, and several
 * per-run histories. Every gold change goes through the gold setter, which calls the update
 * callback with the old and new value and then clamps. AddGold also adds score. Spell slot changes
 * are copied into the persistent user item store through PlayerParamsManager and
 * InventryItemManager. The temp ID lists are written to that store in one batch by
 * SaveInventoryItem and then cleared. Cooldowns are kept per actual item ID:
 * AddUnbreakableItemInfoReferenceInventory builds them from the slots, and walking or recovery
 * counts them down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GamePlayer
{
    /// <summary>
    /// Spell slot capacity. IsEnableAddInventoryItem compares the slot list's count against it, so
    /// AddInventoryItemInfo stops adding once five entries are held.
    /// </summary>
    public const int MAX_INVENTORY_ITEM_COUNT = 5;                  //呪文欄最大値
    public const int CRITICAL_TRIGGER_TURN = 5;                     //クリティカル発動のターン
    public const int MIN_CRITICAL_RANDOM_VALUE = 5;                 //クリティカルランダム値（最小値）
    public const int MAX_CRITICAL_RANDOM_VALUE = 10;                //クリティカルランダム値（最大値）
    public const float LEGENDARY_CRITICAL_DAMAGE_RATE = 1.2f;       //伝説の武器クリティカルトリガーボーナス

    /// <summary>
    /// Threshold for UpdateWalkTurnPoint. At 1.0 every call reaches it, so each walked step counts
    /// every cooldown down by one turn.
    /// </summary>
    public const float UPDATE_ITEM_TURN_POINT = 1.0f;               //アイテムターン更新ポイント？

    public const int FREE_ITEM_RECOVERY_COUNT = 10;                 //無料アイテム回復数？
    public const int PURCHASED_ITEM_RECOVERY_COUNT = 99;            //購入アイテム回復数？

    public const int MAX_DAMAGE = 9999;
    /// <summary>
    /// Upper bound of the gold setter's clamp. A value of 12000000 is stored as 9999999, and a
    /// negative value is stored as 0.
    /// </summary>
    public const int MAX_GOLD = 9999999;

    /// <summary>
    /// Created in the constructor. CalculateItemGold reads skill bonuses from it and AddItemBuff
    /// changes HP through it.
    /// </summary>
    private GamePlayerStatus _status;                               //プレイヤーステータス
    private int _gold = 0;                                          //ゴールド
    private int _floor = 1;                                         //何階目か
    private int _specialFloor = 0;                                  //シークレットダンジョン内の何階目か
    /// <summary>
    /// Stays null until set. GetCurrentFloor reports _specialFloor only while the floor type is
    /// Special and this ID is non-empty; otherwise it falls back to _floor.
    /// </summary>
    private string _specialFloorID = null;                          //シークレットダンジョンID
    private int _score = 0;                                         //スコア
    private string _coffinKey = "None";                             //棺のキー文字列
    private int _maxDamage = 0;

    private int _perfectBonusCount = 0;

    private MapLoader.eFloorType _floorType = MapLoader.eFloorType.Normal;      //フロア種別（Normal / Special）
    /// <summary>
    /// Accumulator for UpdateWalkTurnPoint. When the threshold is reached, the threshold is
    /// subtracted rather than the value zeroed, so any fractional remainder carries into the next
    /// step.
    /// </summary>
    private float _walkTurnPoint = 0;                               //基本ターン＆レスト経過のターン更新（何故か小数点になってる）
    /// <summary>
    /// Dirty flag. UpdateBeatMonsterHistoryDictionary sets it. SetBeatMonsterHistoryDictionary and
    /// UpdateBeatMonsterHistorySaveDataRequest clear it, so the kill history is sent only after it
    /// has changed.
    /// </summary>
    private bool isNecessaryUpdateBeatMonsterHistory = false;       //ダンジョンのモンスター討伐リストを更新する必要があるかどうか

    //装備品
    private PlayerEquipments _playerEquipments;                     //装備品リストクラス

    //特技．スキル
    private int _itemRecoveryCount = 0;                             //呪文回復カウント

    //特殊ドロップ品（説明のカケラの数とか
    private int _specialDropKakeraCount = 0;                        //アポロンのカケラ取得数
    private int _specialDropOnigiriCount = 0;                       //おにぎり取得数
    private int _specialDropDungeonKeyCount = 0;                    //ダンジョンカードキー取得数
    private int _specialDropSoukoCount = 0;                         //倉庫カード取得数
    /// <summary>
    /// The property setter below stores whatever dictionary it is given, so the caller and this
    /// object then share that same instance.
    /// </summary>
    private Dictionary<string, int> _specialDropCustomDungeonKeyCountDictionary = new Dictionary<string, int>();     //ハンドレッドドンジョンカード取得数
    private Dictionary<string, int> _specialDropEventItemCountDictionary = new Dictionary<string, int>();            //イベントアイテム取得数

    //呪文欄
    private List<InventoryItemInfo> inventoryItemInfoList = new List<InventoryItemInfo>();
    /// <summary>
    /// Receives each entry removed by RemoveInventoryItem that has an actual item ID; entries
    /// without one are not kept here.
    /// </summary>
    private List<InventoryItemInfo> useRoomItemInfoList = new List<InventoryItemInfo>();
    /// <summary>
    /// Keyed by actual item ID. turn holds the full cooldown length, currentTurn the turns left
    /// before reuse, defaultTurn the master turn, and useCount the use count taken when the record
    /// was last computed.
    /// </summary>
    private Dictionary<string, UnbreakableItemInfo> unbreakableItemInfoDictionary = new Dictionary<string, UnbreakableItemInfo>();  //使い捨てアイテムリスト
    /// <summary>
    /// tempAddItemID and tempAddActualItemID are parallel lists: SaveInventoryItem and
    /// ResetUnbreakableItemReusableTurn pair them by index, so they must grow together and keep the
    /// same length.
    /// </summary>
    private List<string> tempAddItemID = new List<string>();                                //呪文（ItemID）
    private List<string> tempAddActualItemID = new List<string>();                          //呪文（ActualItemID）
    /// <summary>
    /// SaveInventoryItem removes each actual ID listed here from the equipment list, but does not
    /// touch the user item store for it.
    /// </summary>
    private List<string> tempRepositoryMoveActualItemID = new List<string>();               //呪文欄から倉庫へ収めたアイテムのリスト（ActualItemID）
    /// <summary>
    /// Parallel with tempRepositoryAddActualItemID below. SaveInventoryItem reads index i from both
    /// and registers each pair with the "0" argument.
    /// </summary>
    private List<string> tempRepositoryAddItemID = new List<string>();                      //呪文欄から倉庫へ収めたアイテムのリスト（ItemID）
    private List<string> tempRepositoryAddActualItemID = new List<string>();                //呪文欄から倉庫へ収めたアイテムのリスト（ActualItemID）
    /// <summary>
    /// SaveInventoryItem deletes each actual ID listed here from both the user item store and the
    /// equipment list.
    /// </summary>
    private List<string> tempRemoveActualItemID = new List<string>();                       //呪文（ActualItemID）

    //お宝獲得数
    private List<AcquisitionTreasureInfo> acquisitionTreasureInfoList = new List<AcquisitionTreasureInfo>();
    /// <summary>
    /// Contents IDs, either a bare master ID or "ID-RarityName". The Count methods split on '-' to
    /// tell the two forms apart.
    /// </summary>
    private List<string> acquisitionTreasureEquipmentList = new List<string>();             //装備品お宝獲得リスト（敵を倒した以外）
    private List<string> acquisitionTreasureItemList = new List<string>();                  //アイテムお宝獲得リスト（敵を倒した以外）
    /// <summary>
    /// Keyed by monster ID; each list holds the contents IDs dropped by that monster, in the order
    /// they were recorded.
    /// </summary>
    private Dictionary<string, List<string>> acquisitionTreasureEquipmentBossBattleDictionary = new Dictionary<string, List<string>>();     //装備品お宝獲得リスト（敵を倒して）
    private Dictionary<string, List<string>> acquisitionTreasureItemBossBattleDictionary = new Dictionary<string, List<string>>();          //アイテムお宝獲得リスト（敵を倒して）

    //フロア履歴
    private List<string> useFloorItemHistoryList = new List<string>();                      //フロア呪文履歴リスト
    /// <summary>
    /// Use count per actual item ID. Cooldown records take their useCount from here when they are
    /// created or reset, so these counts shape the reuse wait.
    /// </summary>
    private Dictionary<string, int> useItemHistoryDictionary = new Dictionary<string, int>();//使ったアイテム履歴
    private List<string> guideHistoryList = new List<string>();                             //ダンジョンの説明履歴リスト
    /// <summary>
    /// Kill count per monster ID. UpdateBeatMonsterHistorySaveDataRequest passes the whole
    /// dictionary on when the dirty flag is set.
    /// </summary>
    private Dictionary<string, int> beatMonsterHistoryDictionary = new Dictionary<string, int>();     //ダンジョンのモンスター討伐数

    /// <summary>
    /// readFloorIDs and pitfallFloorIndexes hold no duplicates, because their Update methods check
    /// Contains before adding.
    /// </summary>
    private List<string> readFloorIDs = new List<string>();                                 //読んでいるフロアIDのリスト
    private List<int> pitfallFloorIndexes = new List<int>();                                //落とし穴に引っかかったフロアのリスト

    //イベント
    private Action<int, int> _updateGoldCallback = null;                    //ゴールドが更新されたタイミングで使用するコールバック

    /// <summary>
    /// Only the status is created here; playerEquipments stays null until UpdatePlayerEquipments is
    /// called.
    /// </summary>
    public GamePlayer()
    {
        _status = new GamePlayerStatus();
    }

    /// プレイヤーステータスクラスを取得
    public GamePlayerStatus status{get{return _status;}}

    /// ゴールド数
    public int gold
    {
        get{return _gold;}
        set
        {
            // The callback runs before the clamp and gets the raw value. With gold at 100, setting
            // -50 calls back with (100, -50) and then stores 0.
            if(_updateGoldCallback != null) _updateGoldCallback(_gold, value);
            _gold = Mathf.Clamp(value, 0, MAX_GOLD);
        }
    }

    /// フロアを取得
    public int floor {get{return _floor;}}

    /// <summary>
    /// Secret-dungeon floor counter. It is read by GetCurrentFloor only while in a Special floor
    /// with a secret dungeon ID set.
    /// </summary>
    public int specialFloor { get { return _specialFloor; } }

    /// シークレットダンジョンIDを設定取得
    public string specialFloorID
    {
        set { _specialFloorID = value; }
        get { return _specialFloorID; }
    }

    /// スコアを取得
    public int score{get{return _score;}}

    /// 棺キーを設定取得
    public string coffinKey { set { _coffinKey = value; } get { return _coffinKey; } }

    /// 最大ダメージを設定取得
    public int maxDamage { set { _maxDamage = value; } get { return _maxDamage; } }

    /// 完全攻略ボーナスを設定取得
    public int perfectBonusCount { set { _perfectBonusCount = value; } get { return _perfectBonusCount; } }

    /// フロア種別を設定取得
    public MapLoader.eFloorType floorType { set { _floorType = value; } get { return _floorType; } }

    /// ターン進行更新ポイント？を設定取得
    public float walkTurnPoint { set { _walkTurnPoint = value; } get { return _walkTurnPoint; } }

    /// 装備品リストクラスを取得
    public PlayerEquipments playerEquipments { get { return _playerEquipments; } }

    /// 呪文回復カウントを設定取得
    public int itemRecoveryCount { set { _itemRecoveryCount = value; } get { return _itemRecoveryCount; } }

    //アポロンのカケラ数を設定取得
    public int specialDropKakeraCount { set { _specialDropKakeraCount = value; } get { return _specialDropKakeraCount; } }

    /// おにぎり数を設定取得
    public int specialDropOnigiriCount { set { _specialDropOnigiriCount = value; } get { return _specialDropOnigiriCount; } }

    /// ダンジョンカードキー数を設定取得
    public int specialDropDungeonKeyCount { set { _specialDropDungeonKeyCount = value; } get { return _specialDropDungeonKeyCount; } }

    /// 倉庫カード数を設定取得
    public int specialDropSoukoCount { set { _specialDropSoukoCount = value; } get { return _specialDropSoukoCount; } }

    /// ハンドレッドダンジョンカード数を設定取得
    public Dictionary<string, int> specialDropCustomDungeonKeyCountDictionary { set { _specialDropCustomDungeonKeyCountDictionary = value; } get { return _specialDropCustomDungeonKeyCountDictionary; } }

    /// イベントアイテムカード数を設定取得
    public Dictionary<string, int> specialDropEventItemCountDictionary { set { _specialDropEventItemCountDictionary = value; } get { return _specialDropEventItemCountDictionary; } }

    /// ゴールド更新時のコールバック関数を設定取得
    public Action<int, int> updateGoldCallback { set { _updateGoldCallback = value; } get { return _updateGoldCallback; } }

    /// ゴールド追加
    public void AddGold(int gl)
    {
        // Gold receives the bonus-adjusted amount, but the score bonus uses the raw amount. With
        // 200 picked up and a GoldBonus of 25, gold rises by 250 and score by 2000.
        gold = CalculateItemGold(gl) + _gold;
        AddGoldBonus(gl);
    }

    /// アイテムのゴールド計算
    public int CalculateItemGold(int gl)
    {
        // Without a "GoldBonus" skill parameter, the amount is returned unchanged.
        if (status.IsContainSkillBonusParam("GoldBonus"))
        {
            int goldBonus = status.GetSkillBonusParam("GoldBonus");
            // Scales by (100 + bonus) / 100 and truncates toward zero. With 33 gold and a bonus of
            // 10, the factor is 1.1, the result 36.3 becomes 36; a negative bonus shrinks the
            // amount.
            float balanceNumber = (float)(100 + goldBonus) / 100.0f;
            gl = (int)((float)gl * balanceNumber);
        }

        return gl;
    }

    /// 現在のフロア数を取得する
    public int GetCurrentFloor()
    {
        // Both conditions are needed: a Special floor type with an empty secret dungeon ID still
        // reports the normal floor.
        if (_floorType == MapLoader.eFloorType.Special && !string.IsNullOrEmpty(_specialFloorID))
        {
            return _specialFloor;
        }

        return _floor;
    }

    /// フロアを加算
    public void AddFloor() { _floor++; }

    /// フロアを減算
    public void SubFloor() { _floor = Mathf.Max(0, _floor - 1); }

    /// フロアを設定
    public void SetFloor(int f) { _floor = f; }

    /// <summary>
    /// Secret-dungeon versions of the floor counters. Subtraction stops at 0 like SubFloor, and
    /// SetSpecialFloor stores any value unchecked.
    /// </summary>
    public void AddSpecialFloor() { _specialFloor++; }
    public void SubSpecialFloor() { _specialFloor = Mathf.Max(0, _specialFloor - 1); }
    public void SetSpecialFloor(int f) { _specialFloor = f; }

    /// アイテム購入バフ
    public void AddItemBuff(ItemParameters item)
    {
        // HP changes by the master's hp and gold goes through AddGold, so the gold bonus and gold
        // score apply. Only items whose master gold is 0 earn the flat +50 pickup score instead.
        _status.UpdateCurrentHP(item.master.hp);
        AddGold(item.master.gold);

        // アイテムなら取得ボーナス
        if (item.master.gold == 0) UpdateGetItemBonus();
    }

    /// 呪文欄に呪文を追加
    public string AddInventoryItemInfo(string itemID, string actualItemID = null, bool skipSave = false, bool skipUpdateItemBonus = false)
    {
        // The +50 pickup score is added before the capacity check, so it is granted even when the
        // slots are full and nothing is added.
        if (!skipUpdateItemBonus)
        {
            UpdateGetItemBonus();
        }

        if (IsEnableAddInventoryItem())
        {
            // With no actual ID passed, a fresh one is obtained and the item is registered in the
            // user item store right away with "1", and the equipped items are updated. A supplied
            // ID leaves the store untouched here.
            if (string.IsNullOrEmpty(actualItemID))
            {
                actualItemID = PlayerParamsManager.GetInstance().GetActualItemID(itemID);
                PlayerParamsManager.GetInstance().AddUserItem(itemID, actualItemID, "1", SaveData.UserItem.eLogFrom.DnR.ToString());
                SaveDataManager.GetInstance().PlayerParams.updateEquipedItems(actualItemID);
            }

            InventoryItemInfo info = new InventoryItemInfo();
            info.itemID = itemID;
            info.actualItemID = actualItemID;

            // 再度所持したときは登録しない
            if (string.IsNullOrEmpty(actualItemID) || GetInventoryItemInfo(info) == null)
            {
                inventoryItemInfoList.Add(info);
            }

            return info.actualItemID;
        }

        // Null means the slots were full, so no ID was created and nothing was registered.
        return null;
    }

    /// 呪文欄を取得
    public List<InventoryItemInfo> GetInventoryItemInfoList()
    {
        return inventoryItemInfoList;
    }

    /// <summary>
    /// Matches on both itemID and actualItemID and returns the first match, or null when none
    /// matches.
    /// </summary>
    public InventoryItemInfo GetInventoryItemInfo(InventoryItemInfo findItem)
    {
        InventoryItemInfo info = inventoryItemInfoList.Find(i => (i.itemID == findItem.itemID && i.actualItemID == findItem.actualItemID));
        return info;
    }

    /// アイテムの所持チェック
    public bool ContainsItem(string itemID)
    {
        // Only the first entry with this itemID is considered. The result is true only if that
        // entry has an actual ID and zero turns left; an item without a cooldown record reads as 0
        // and counts as usable.
        InventoryItemInfo info = inventoryItemInfoList.Find(i => (i.itemID == itemID));

        bool isUse = false;

        // 呪文欄から見つかったアイテムで使用したものはなかったことにする
        if(info != null && !string.IsNullOrEmpty(info.actualItemID))
        {
            isUse = (GetUnbreakableItemReusableTurn(info.actualItemID) == 0);
        }

        return isUse;
    }

    /// 倉庫にアイテムを戻す
    public void MoveToRepositoryItem(InventoryItemInfo moveItem, bool skipSave = false)
    {
        // A held entry leaves the slots and the equipment list. A missing one is instead
        // registered anew in the store under a freshly obtained actual ID.
        InventoryItemInfo findItem = GetInventoryItemInfo(moveItem);
        if (findItem != null)
        {
            inventoryItemInfoList.Remove(findItem);

            // アイテムマスター
            ItemMasterData itemMaster = ItemMasterManager.GetInstance().GetMasterData(findItem.itemID);
            if (itemMaster != null)
            {
                // After leaving the equipment list, an item is exchanged if its full cooldown
                // length has reached 50 and its master is not infinitely available. It is then
                // deleted from the store and replaced by the master's broken material.
                InventryItemManager.GetInstance().RemoveItemEquipement(findItem.actualItemID);

                // 壊滅したなら材料を付与
                if (GetUnbreakableItemTurn(findItem.actualItemID) >= 50 && !itemMaster.isInfiniteAvailable)
                {
                    // 壊滅品削除
                    PlayerParamsManager.GetInstance().RemoveUserItem(findItem.actualItemID, SaveData.UserItem.eLogFrom.BrR.ToString());

                    // 消滅品追加
                    string brokenMaterialActualItemID = PlayerParamsManager.GetInstance().GetActualItemID(itemMaster.brokenMaterialID);
                    // The material gets its own new actual ID and the "0" argument, the same one
                    // SaveInventoryItem uses for repository additions.
                    PlayerParamsManager.GetInstance().AddUserItem(itemMaster.brokenMaterialID, brokenMaterialActualItemID, "0", SaveData.UserItem.eLogFrom.BrR.ToString());
                }
            }
            else
            {
                // Without master data, the entry has already left the slots but the store and
                // equipment list are left as they were.
                Debug.LogError("GamePlayer MoveToRepositoryItem master is null. info.itemID:" + findItem.itemID);
            }
        }
        else
        {
            // 見つからなかったらもう一回登録
            string newActualItemID = PlayerParamsManager.GetInstance().GetActualItemID(moveItem.itemID);
            // Also passes "0", with the same log source as slot additions in AddInventoryItemInfo.
            PlayerParamsManager.GetInstance().AddUserItem(moveItem.itemID, newActualItemID, "0", SaveData.UserItem.eLogFrom.DnR.ToString());
        }
    }

    /// 呪文を使ったので削除する
    public void RemoveInventoryItem(InventoryItemInfo removeItem, bool skipSave = false)
    {
        // Removes a used item from the slots, the user item store and the equipment list in that
        // order. An item that is not held changes nothing.
        InventoryItemInfo findItem = GetInventoryItemInfo(removeItem);
        if (findItem != null)
        {
            inventoryItemInfoList.Remove(findItem);

            PlayerParamsManager.GetInstance().RemoveUserItem(findItem.actualItemID, SaveData.UserItem.eLogFrom.DnR.ToString());

            // 装備リストからも削除
            InventryItemManager.GetInstance().RemoveItemEquipement(findItem.actualItemID);

            if (!string.IsNullOrEmpty(findItem.actualItemID))
            {
                useRoomItemInfoList.Add(findItem);
            }
        }
    }

    /// 呪文欄中のアイテムをリセット
    public void ResetInventoryItem()
    {
        // Clears only the slot list; the store, cooldown records, temp lists and histories keep
        // their contents.
        inventoryItemInfoList.Clear();
    }

    /// <summary>
    /// Creates a cooldown record for each slot entry that lacks one, when its master has breakrate
    /// 0 and turn above 0. Existing records are skipped, so repeated calls do not restart running
    /// cooldowns.
    /// </summary>
    public void AddUnbreakableItemInfoReferenceInventory(bool isGetFloor = false)
    {
        if (inventoryItemInfoList != null && inventoryItemInfoList.Count > 0)
        {
            foreach(InventoryItemInfo info in inventoryItemInfoList)
            {
                if (!unbreakableItemInfoDictionary.ContainsKey(info.actualItemID))
                {
                    // マスターデータの取得
                    ItemMasterData itemMaster = ItemMasterManager.GetInstance().GetMasterData(info.itemID);
                    if (itemMaster != null && itemMaster.breakrate == 0 && itemMaster.turn > 0)
                    {
                        // 現在までの使用回数の取得
                        int useCount = GetUseItemHistory(info.actualItemID);

                        // Infinitely available items use the master turn as is. Others get a
                        // length from ItemHistorySaveDataManager based on the master turn and the
                        // item's use count so far.
                        int reusableTurn = itemMaster.isInfiniteAvailable ? itemMaster.turn : ItemHistorySaveDataManager.CalculateUnbreakableItemReusableTurn(itemMaster.turn, useCount);

                        UnbreakableItemInfo addInfo = new UnbreakableItemInfo();
                        addInfo.turn = reusableTurn;
                        // With isGetFloor true the item starts ready (0 turns left); otherwise it
                        // starts with the full wait.
                        addInfo.currentTurn = isGetFloor ? 0 : reusableTurn;
                        addInfo.defaultTurn = itemMaster.turn;
                        addInfo.useCount = useCount;

                        unbreakableItemInfoDictionary.Add(info.actualItemID, addInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the full cooldown length from the record, or 0 when the item has none.
    /// </summary>
    public int GetUnbreakableItemTurn(string actualItemID)
    {
        if (unbreakableItemInfoDictionary.ContainsKey(actualItemID))
        {
            return unbreakableItemInfoDictionary[actualItemID].turn;
        }

        return 0;
    }

    /// <summary>
    /// Returns turns left before reuse. Items without a record return 0 and so read as ready in
    /// ContainsItem.
    /// </summary>
    public int GetUnbreakableItemReusableTurn(string actualItemID)
    {
        if (unbreakableItemInfoDictionary.ContainsKey(actualItemID))
        {
            return unbreakableItemInfoDictionary[actualItemID].currentTurn;
        }

        return 0;
    }

    /// <summary>
    /// Recomputes a record's cooldown length and restarts the full wait. Items without a record are
    /// ignored. Because useCount is read from the use history, calling
    /// UpdateUseItemHistoryDictionary first makes the newest use count.
    /// </summary>
    public void ResetUnbreakableItemReusableTurn(string actualItemID)
    {
        if (unbreakableItemInfoDictionary.ContainsKey(actualItemID))
        {
            // The item ID comes from the user item store first; items added this run but not yet
            // saved are looked up in the parallel temp add lists instead.
            string itemID = InventryItemManager.GetInstance().GetItemIDFromUserItems(actualItemID);
            if (string.IsNullOrEmpty(itemID))
            {
                if (tempAddActualItemID != null && tempAddItemID != null)
                {
                    for(int i = 0; i < tempAddActualItemID.Count; i++)
                    {
                        if(tempAddActualItemID[i] == actualItemID)
                        {
                            itemID = tempAddItemID[i];
                            break;
                        }
                    }
                }
                else
                {
                    // This branch is reached only when a temp list is null. An ID found in neither
                    // place skips the update below without logging.
                    Debug.LogError("GamePlayer ResetUnbreakableItemReusableTurn itemID is null. actualItemID:" + actualItemID);
                    return;
                }
            }

            if (!string.IsNullOrEmpty(itemID))
            {
                ItemMasterData itemMaster = ItemMasterManager.GetInstance().GetMasterData(itemID);
                int useCount = GetUseItemHistory(actualItemID);

                // Same length rule as in AddUnbreakableItemInfoReferenceInventory; currentTurn is
                // then set equal to it, so the whole wait starts over.
                unbreakableItemInfoDictionary[actualItemID].turn = itemMaster.isInfiniteAvailable ? itemMaster.turn : ItemHistorySaveDataManager.CalculateUnbreakableItemReusableTurn(itemMaster.turn, useCount);

                unbreakableItemInfoDictionary[actualItemID].currentTurn = unbreakableItemInfoDictionary[actualItemID].turn;
                unbreakableItemInfoDictionary[actualItemID].useCount = useCount;
            }
        }
    }

    /// <summary>
    /// Subtracts updateTurn from every record's turns left, stopping at 0. With 3 turns left and
    /// updateTurn 5, the result is 0, not -2.
    /// </summary>
    public void UpdateUnbreakableItemReusableTurn(int updateTurn = 1)
    {
        if (unbreakableItemInfoDictionary.Count > 0)
        {
            foreach(string key in unbreakableItemInfoDictionary.Keys)
            {
                unbreakableItemInfoDictionary[key].currentTurn = Mathf.Max(unbreakableItemInfoDictionary[key].currentTurn - updateTurn, 0);
            }
        }
    }

    /// <summary>
    /// Counts down by itemRecoveryCount, so that value must be set first; at 0 nothing changes.
    /// </summary>
    public void RecoveryUnbreakableItemReusableTurn(bool isPurchased)
    {
        UpdateUnbreakableItemReusableTurn(_itemRecoveryCount);
    }

    public void RemoveUnbreakableItemInfo(string actualItemID)
    {
        if (unbreakableItemInfoDictionary.ContainsKey(actualItemID))
        {
            unbreakableItemInfoDictionary.Remove(actualItemID);
        }
    }

    /// <summary>
    /// Returns the use count stored when the record was built or last reset, which can lag behind
    /// GetUseItemHistory.
    /// </summary>
    public int GetUnbreakableItemUseCount(string actualItemID)
    {
        if (unbreakableItemInfoDictionary.ContainsKey(actualItemID))
        {
            return unbreakableItemInfoDictionary[actualItemID].useCount;
        }

        return 0;
    }

    /// <summary>
    /// Returns the live dictionary, so changes by the caller affect the cooldowns directly.
    /// </summary>
    public Dictionary<string, UnbreakableItemInfo> GetUnbreakableItemInfoDictionary()
    {
        return unbreakableItemInfoDictionary;
    }

    /// <summary>
    /// Stores a copy of the outer dictionary; the records inside are the same objects as the
    /// caller's. Null keeps the current dictionary.
    /// </summary>
    public void SetUnbreakableItemInfoDictionary(Dictionary<string, UnbreakableItemInfo> dict)
    {
        if (dict != null)
        {
            unbreakableItemInfoDictionary = new Dictionary<string, UnbreakableItemInfo>(dict);
        }
    }

    /// 歩いたターン更新
    public void UpdateWalkTurnPoint()
    {
        // Each call adds 1. Once the threshold is reached it is subtracted and all cooldowns drop
        // by one turn.
        _walkTurnPoint++;
        if (_walkTurnPoint >= UPDATE_ITEM_TURN_POINT)
        {
            _walkTurnPoint -= UPDATE_ITEM_TURN_POINT;
            UpdateUnbreakableItemReusableTurn();
        }
    }

    /// <summary>
    /// Writes the batched changes in a fixed order: slot additions ("1", updating equipped items),
    /// equipment-list removals for moved items, repository additions ("0"), then deletions from
    /// store and equipment list. Afterwards all six temp lists are cleared, so a second call writes
    /// nothing.
    /// </summary>
    public void SaveInventoryItem()
    {
        if (tempAddItemID.Count > 0)
        {
            for (int i = 0; i < tempAddItemID.Count; i++)
            {
                string itemID = tempAddItemID[i];
                string actualItemID = tempAddActualItemID[i];

                PlayerParamsManager.GetInstance().AddUserItem(itemID, actualItemID, "1", SaveData.UserItem.eLogFrom.Dng.ToString());
                SaveDataManager.GetInstance().PlayerParams.updateEquipedItems(actualItemID);
            }
        }

        if (tempRepositoryMoveActualItemID.Count > 0)
        {
            foreach (string actualItemID in tempRepositoryMoveActualItemID)
            {
                // 装備リストから削除
                InventryItemManager.GetInstance().RemoveItemEquipement(actualItemID);
            }
        }

        if (tempRepositoryAddItemID.Count > 0)
        {
            for (int i = 0; i < tempRepositoryAddItemID.Count; i++)
            {
                string itemID = tempRepositoryAddItemID[i];
                string actualItemID = tempRepositoryAddActualItemID[i];
                PlayerParamsManager.GetInstance().AddUserItem(itemID, actualItemID, "0", SaveData.UserItem.eLogFrom.Dng.ToString());
            }
        }

        if (tempRemoveActualItemID.Count > 0)
        {
            foreach (string actualItemID in tempRemoveActualItemID)
            {
                PlayerParamsManager.GetInstance().RemoveUserItem(actualItemID, SaveData.UserItem.eLogFrom.Dng.ToString());

                // 装備リストから削除
                InventryItemManager.GetInstance().RemoveItemEquipement(actualItemID);
            }
        }

        // 一時保存リストをクリア
        tempAddItemID.Clear();
        tempAddActualItemID.Clear();
        tempRepositoryMoveActualItemID.Clear();
        tempRepositoryAddItemID.Clear();
        tempRepositoryAddActualItemID.Clear();
        tempRemoveActualItemID.Clear();
    }

    /// 呪文欄に空きがあるかどうか.
    public bool IsEnableAddInventoryItem()
    {
        // True while fewer than MAX_INVENTORY_ITEM_COUNT entries are held; for example, 4 held
        // gives true and 5 gives false.
        return inventoryItemInfoList.Count < MAX_INVENTORY_ITEM_COUNT;
    }

    public void UpdateAcquisitionTreasure(TileTreasureInfo.eRare rare)
    {
        // Uses GetCurrentFloor, so a treasure in a secret dungeon is recorded with the secret
        // floor number along with its floor type and ID.
        AcquisitionTreasureInfo acquisitionTreasureInfo = new AcquisitionTreasureInfo(rare, GetCurrentFloor(), _floorType, _specialFloorID);
        acquisitionTreasureInfoList.Add(acquisitionTreasureInfo);
    }

    /// <summary>
    /// Counts only these floor-treasure entries; GetAllAcquisitionTreasure adds the other four
    /// tallies.
    /// </summary>
    public int GetAcquisitionTreasure(TileTreasureInfo.eRare rare)
    {
        int acquisitionCount = 0;

        foreach (AcquisitionTreasureInfo info in acquisitionTreasureInfoList)
        {
            if (rare == info.rare)
            {
                acquisitionCount++;
            }
        }

        return acquisitionCount;
    }

    /// <summary>
    /// Stores a copy of the given list; null becomes an empty list.
    /// </summary>
    public void SetAcquisitionTreasure(List<AcquisitionTreasureInfo> infoList)
    {
        if (infoList != null)
        {
            acquisitionTreasureInfoList = new List<AcquisitionTreasureInfo>(infoList);
        }
        else
        {
            acquisitionTreasureInfoList = new List<AcquisitionTreasureInfo>();
        }
    }

    /// <summary>
    /// Returns the live list; the rarity overload below builds new entries instead.
    /// </summary>
    public List<AcquisitionTreasureInfo> GetAcquisitionTreasureInfoList()
    {
        return acquisitionTreasureInfoList;
    }

    /// <summary>
    /// Builds new entries with the same rarity, floor, floor type and secret ID, so changing the
    /// result leaves the stored entries as they were.
    /// </summary>
    public List<AcquisitionTreasureInfo> GetAcquisitionTreasureInfoList(TileTreasureInfo.eRare rare)
    {
        List<AcquisitionTreasureInfo> infoList = new List<AcquisitionTreasureInfo>();

        foreach (AcquisitionTreasureInfo original in acquisitionTreasureInfoList)
        {
            if (original.rare == rare)
            {
                AcquisitionTreasureInfo info = new AcquisitionTreasureInfo(rare, original.floor, original.floorType, original.specialFloorID);
                infoList.Add(info);
            }
        }

        return infoList;
    }

    public void UpdateAcquisitionTreasureEquipment(string contentsID)
    {
        acquisitionTreasureEquipmentList.Add(contentsID);
    }

    public List<string> GetAcquisitionTreasureEquipmentList()
    {
        return acquisitionTreasureEquipmentList;
    }

    /// <summary>
    /// Splits each contents ID on '-'. The first part is looked up as an equipment master, and
    /// entries without a master are skipped. The rarity is the master's 1-based rare unless a
    /// second part exists, which is parsed as an eRare name and shifted by +1.
    /// </summary>
    public int GetAcquisitionTreasureEquipmentCount(TileTreasureInfo.eRare rare)
    {
        int acquisitionCount = 0;

        if (acquisitionTreasureEquipmentList != null && acquisitionTreasureEquipmentList.Count > 0)
        {
            string[] separator = new string[1] { "-" };

            foreach (string contentsID in acquisitionTreasureEquipmentList)
            {
                string[] splitStr = contentsID.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                string equipmentID = splitStr[0];

                EquipmentsMasterData equipmentsMaster = EquipmentsMasterManager.GetInstance().GetMasterData(equipmentID);
                if (equipmentsMaster != null)
                {
                    int equipmentRare = equipmentsMaster.rare;

                    if (splitStr.Length > 1)
                    {
                        equipmentRare = (int)System.Enum.Parse(typeof(TileTreasureInfo.eRare), splitStr[1]) + 1;
                    }

                    // Matches when the 1-based rarity equals rare + 1. For Platinum, every higher
                    // value counts too: with Platinum at enum value 3, rarities 4 and 5 both
                    // count.
                    if (equipmentRare == (int)rare + 1 || (equipmentRare >= (int)rare + 1 && rare == TileTreasureInfo.eRare.Platinum))
                    {
                        acquisitionCount++;
                    }
                }
            }
        }

        return acquisitionCount;
    }

    public void UpdateAcquisitionTreasureItem(string contentsID)
    {
        acquisitionTreasureItemList.Add(contentsID);
    }

    public List<string> GetAcquisitionTreasureItemList()
    {
        return acquisitionTreasureItemList;
    }

    /// <summary>
    /// Entries without a rarity suffix use the item master's 1-based rare, with the same
    /// Platinum-or-higher rule. Suffixed entries are compared by eRare name only, with no master
    /// lookup and no higher-rarity rule.
    /// </summary>
    public int GetAcquisitionTreasureItemCount(TileTreasureInfo.eRare rare)
    {
        int acquisitionCount = 0;

        if (acquisitionTreasureItemList != null && acquisitionTreasureItemList.Count > 0)
        {
            string[] separator = new string[1] { "-" };

            foreach (string contentsID in acquisitionTreasureItemList)
            {
                string[] splitStr = contentsID.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                if (splitStr.Length < 2)
                {
                    ItemMasterData itemMaster = ItemMasterManager.GetInstance().GetMasterData(splitStr[0]);
                    if (itemMaster != null)
                    {
                        if (itemMaster.rare == (int)rare + 1 || (itemMaster.rare >= (int)rare + 1 && rare == TileTreasureInfo.eRare.Platinum))
                        {
                            acquisitionCount++;
                        }
                    }
                }
                else
                {
                    string itemRare = splitStr[1];

                    if (itemRare == rare.ToString())
                    {
                        acquisitionCount++;
                    }
                }
            }
        }

        return acquisitionCount;
    }

    /// <summary>
    /// A list is created on the first drop from a monster, so later drops append to it.
    /// </summary>
    public void UpdateAcquisitionTreasureEquipmentBossBattle(string monsterID, string contentsID)
    {
        if (!acquisitionTreasureEquipmentBossBattleDictionary.ContainsKey(monsterID))
        {
            List<string> itemIDList = new List<string>();
            acquisitionTreasureEquipmentBossBattleDictionary.Add(monsterID, itemIDList);
        }

        acquisitionTreasureEquipmentBossBattleDictionary[monsterID].Add(contentsID);
    }

    /// <summary>
    /// Returns the live list for the monster, or null when that monster dropped nothing.
    /// </summary>
    public List<string> GeteAcquisitionTreasureEquipmentBossBattle(string monsterID)
    {
        if (acquisitionTreasureEquipmentBossBattleDictionary.ContainsKey(monsterID))
        {
            return acquisitionTreasureEquipmentBossBattleDictionary[monsterID];
        }

        return null;
    }

    /// <summary>
    /// Returns a copy of the monster IDs, or null rather than an empty array when there are none.
    /// </summary>
    public string[] GetAcquisitionTreasureEquipmentBossBattleKeys()
    {
        if (acquisitionTreasureEquipmentBossBattleDictionary.Count > 0)
        {
            string[] keyArray = new string[acquisitionTreasureEquipmentBossBattleDictionary.Count];
            acquisitionTreasureEquipmentBossBattleDictionary.Keys.CopyTo(keyArray, 0);

            return keyArray;
        }

        return null;
    }

    /// <summary>
    /// Uses the same rules as GetAcquisitionTreasureItemCount, but with the equipment master for
    /// unsuffixed entries.
    /// </summary>
    public int GetAcquisitionTreasureEquipmentBossBattleCount(TileTreasureInfo.eRare rare)
    {
        int acquisitionCount = 0;

        if (acquisitionTreasureEquipmentBossBattleDictionary.Count > 0)
        {
            string[] separator = new string[1] { "-" };

            foreach (string monsterID in acquisitionTreasureEquipmentBossBattleDictionary.Keys)
            {
                List<string> contentsIDList = acquisitionTreasureEquipmentBossBattleDictionary[monsterID];

                foreach (string contentsID in contentsIDList)
                {
                    string[] splitStr = contentsID.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                    if (splitStr.Length < 2)
                    {
                        EquipmentsMasterData equipmentsMaster = EquipmentsMasterManager.GetInstance().GetMasterData(splitStr[0]);

                        if (equipmentsMaster != null)
                        {
                            if (equipmentsMaster.rare == (int)rare + 1 || (equipmentsMaster.rare >= (int)rare + 1 && rare == TileTreasureInfo.eRare.Platinum))
                            {
                                acquisitionCount++;
                            }
                        }
                    }
                    else
                    {
                        string equipmentRare = splitStr[1];

                        if (equipmentRare == rare.ToString())
                        {
                            acquisitionCount++;
                        }
                    }
                }
            }
        }

        return acquisitionCount;
    }

    /// <summary>
    /// Copies the outer dictionary only; the per-monster lists stay shared with the caller's
    /// dictionary.
    /// </summary>
    public void SetAcquisitionTreasureEquipmentBossBattleDictionary(Dictionary<string, List<string>> dict)
    {
        acquisitionTreasureEquipmentBossBattleDictionary = new Dictionary<string, List<string>>(dict);
    }

    public void UpdateAcquisitionTreasureItemBossBattle(string monsterID, string contentsID)
    {
        if(!acquisitionTreasureItemBossBattleDictionary.ContainsKey(monsterID))
        {
            List<string> contentsIDList = new List<string>();
            acquisitionTreasureItemBossBattleDictionary.Add(monsterID, contentsIDList);
        }

        acquisitionTreasureItemBossBattleDictionary[monsterID].Add(contentsID);
    }

    public List<string> GeteAcquisitionTreasureItemBossBattle(string monsterID)
    {
        if (acquisitionTreasureItemBossBattleDictionary.ContainsKey(monsterID))
        {
            return acquisitionTreasureItemBossBattleDictionary[monsterID];
        }

        return null;
    }

    public string[] GetAcquisitionTreasureItemBossBattleKeys()
    {
        if (acquisitionTreasureItemBossBattleDictionary.Count > 0)
        {
            string[] keyArray = new string[acquisitionTreasureItemBossBattleDictionary.Count];
            acquisitionTreasureItemBossBattleDictionary.Keys.CopyTo(keyArray, 0);

            return keyArray;
        }

        return null;
    }

    /// <summary>
    /// Unlike the equipment version, the whole contents ID is used as the item master key with no
    /// '-' split. Unknown IDs are skipped.
    /// </summary>
    public int GetAcquisitionTreasureItemBossBattleCount(TileTreasureInfo.eRare rare)
    {
        int acquisitionCount = 0;

        if (acquisitionTreasureItemBossBattleDictionary.Count > 0)
        {
            foreach (string monsterID in acquisitionTreasureItemBossBattleDictionary.Keys)
            {
                List<string> contentsIDList = acquisitionTreasureItemBossBattleDictionary[monsterID];

                foreach (string contentsID in contentsIDList)
                {
                    ItemMasterData itemMaster = ItemMasterManager.GetInstance().GetMasterData(contentsID);
                    if (itemMaster != null)
                    {
                        if (itemMaster.rare == (int)rare + 1 || (itemMaster.rare >= (int)rare + 1 && rare == TileTreasureInfo.eRare.Platinum))
                        {
                            acquisitionCount++;
                        }
                    }
                }
            }
        }

        return acquisitionCount;
    }

    public void SetAcquisitionTreasureItemBossBattleDictionary(Dictionary<string, List<string>> dict)
    {
        acquisitionTreasureItemBossBattleDictionary = new Dictionary<string, List<string>>(dict);
    }

    /// <summary>
    /// Sums the five tallies: floor treasures, equipment and items found on floors, and equipment
    /// and items dropped by monsters.
    /// </summary>
    public int GetAllAcquisitionTreasure(TileTreasureInfo.eRare rare)
    {
        return GetAcquisitionTreasure(rare) + GetAcquisitionTreasureEquipmentCount(rare) + GetAcquisitionTreasureItemCount(rare) + GetAcquisitionTreasureEquipmentBossBattleCount(rare) + GetAcquisitionTreasureItemBossBattleCount(rare);
    }

    /// <summary>
    /// Empties all five treasure tallies, so every count from GetAllAcquisitionTreasure drops to 0.
    /// </summary>
    public void ResetAcquisitionTreasure()
    {
        acquisitionTreasureInfoList.Clear();
        acquisitionTreasureEquipmentList.Clear();
        acquisitionTreasureItemList.Clear();
        acquisitionTreasureEquipmentBossBattleDictionary.Clear();
        acquisitionTreasureItemBossBattleDictionary.Clear();
    }

    /// フロアで使用したアイテムの履歴リストに追加
    public void UpdateUseFloorItemHistoryList(string itemID)
    {
        // Each ID is stored once; repeated uses on the same floor are not counted.
        if (!useFloorItemHistoryList.Contains(itemID))
        {
            useFloorItemHistoryList.Add(itemID);
        }
    }

    /// 引数のアイテムが使用履歴に存在するかどうか
    public bool ContainsFloorItemHistoryList(string itemID)
    {
        return useFloorItemHistoryList.Contains(itemID);
    }

    /// フロア呪文履歴をリセット
    public void ResetFloorItemHistoryList()
    {
        useFloorItemHistoryList.Clear();
    }

    /// アイテムの使用履歴を更新
    public void UpdateUseItemHistoryDictionary(string actualItemID)
    {
        // The first use stores 1 and every later use adds 1.
        if (!useItemHistoryDictionary.ContainsKey(actualItemID))
        {
            useItemHistoryDictionary.Add(actualItemID, 1);
        }
        else
        {
            useItemHistoryDictionary[actualItemID]++;
        }
    }

    /// アイテムの使用回数を取得
    public int GetUseItemHistory(string actualItemID)
    {
        if (useItemHistoryDictionary.ContainsKey(actualItemID))
        {
            return useItemHistoryDictionary[actualItemID];
        }

        return 0;
    }

    public Dictionary<string, int> GetUseItemHistoryDictionary()
    {
        return useItemHistoryDictionary;
    }

    /// <summary>
    /// Returns a copy of the keys, or null when no item has been used.
    /// </summary>
    public string[] GetUseItemHistoryKeys()
    {
        string[] keys = null;

        if (useItemHistoryDictionary.Count > 0)
        {
            keys = new string[useItemHistoryDictionary.Count];
            useItemHistoryDictionary.Keys.CopyTo(keys, 0);
        }

        return keys;
    }

    /// アイテムの使用履歴から削除
    public void RemoveUseItemHistory(string actualItemID)
    {
        if (useItemHistoryDictionary.ContainsKey(actualItemID))
        {
            useItemHistoryDictionary.Remove(actualItemID);
        }
    }

    /// アイテム使用履歴情報のセット
    public void SetUseItemHistoryDictionary(Dictionary<string, int> dictionary)
    {
        // An empty or null dictionary is replaced by a new empty one; otherwise a copy is stored.
        if (dictionary != null && dictionary.Count > 0)
        {
            useItemHistoryDictionary = new Dictionary<string, int>(dictionary);
        }
        else
        {
            useItemHistoryDictionary = new Dictionary<string, int>();
        }
    }

    /// ダンジョンの説明があったら履歴に追加
    public void UpdateGuideHistoryList(string guideID)
    {
        if (!guideHistoryList.Contains(guideID))
        {
            guideHistoryList.Add(guideID);
        }
    }

    /// ダンジョンの説明が存在したら
    public bool ContainsGuideID(string guideID)
    {
        return guideHistoryList.Contains(guideID);
    }

    public List<string> GetGuideHistoryList()
    {
        return guideHistoryList;
    }

    /// <summary>
    /// Unlike the other setters, the given list itself is stored, so later changes by the caller
    /// show up here.
    /// </summary>
    public void SetGuideHistoryList(List<string> guideList)
    {
        if (guideList != null)
        {
            guideHistoryList = guideList;
        }
        else
        {
            guideHistoryList = new List<string>();
        }
    }

    /// ダンジョンの討伐履歴を追加
    public void UpdateBeatMonsterHistoryDictionary(string monsterID, int num = 1)
    {
        // The first report stores num, and later ones add num; the dirty flag is set either way.
        if (!beatMonsterHistoryDictionary.ContainsKey(monsterID))
        {
            beatMonsterHistoryDictionary.Add(monsterID, num);
        }
        else
        {
            beatMonsterHistoryDictionary[monsterID] += num;
        }

        isNecessaryUpdateBeatMonsterHistory = true;
    }

    /// 指定したモンスターの討伐数を取得
    public int GetBeatMonsterCount(string monsterID)
    {
        if (beatMonsterHistoryDictionary.ContainsKey(monsterID))
        {
            return beatMonsterHistoryDictionary[monsterID];
        }

        return 0;
    }

    /// 討伐履歴のセット
    public void SetBeatMonsterHistoryDictionary(Dictionary<string, int> dictionary)
    {
        // Restoring clears the dirty flag, so loaded counts alone do not trigger
        // UpdateBeatMonsterHistorySaveDataRequest.
        if(dictionary != null && dictionary.Count > 0)
        {
            beatMonsterHistoryDictionary = new Dictionary<string, int>(dictionary);
        }
        else
        {
            beatMonsterHistoryDictionary = new Dictionary<string, int>();
        }

        isNecessaryUpdateBeatMonsterHistory = false;
    }

    /// <summary>
    /// Sends the kill history only when it has changed since the last send or restore, then clears
    /// the flag.
    /// </summary>
    public void UpdateBeatMonsterHistorySaveDataRequest()
    {
        if (isNecessaryUpdateBeatMonsterHistory)
        {
            BeatMonsterHistoryMasterManager.UpdateHistory(beatMonsterHistoryDictionary);
            isNecessaryUpdateBeatMonsterHistory = false;
        }
    }

    /// 読み込んだフロアを追加
    public void UpdateReadFloorIDs(string floorID)
    {
        if (!readFloorIDs.Contains(floorID))
        {
            readFloorIDs.Add(floorID);
        }
    }

    public List<string> GetReadFloorIDs()
    {
        return readFloorIDs;
    }

    /// 引っかかったのを追加
    public void UpdatePitfallFloorIndexes(int index)
    {
        if (!pitfallFloorIndexes.Contains(index))
        {
            pitfallFloorIndexes.Add(index);
        }
    }

    public List<int> GetPitfallFloorIndexes()
    {
        return pitfallFloorIndexes;
    }

    /// 装備品の確定
    public void UpdatePlayerEquipments(string wp, string sh, string ar, string hl)
    {
        // Replaces the equipment object with a new one built from the four IDs.
        _playerEquipments = new PlayerEquipments(wp, sh, ar, hl);
    }

    /// 時間ボーナス取得
    public void AddTimeBonus(int time)
    {
        // Negative time becomes 0, and each unit is worth 100 points, so 37 adds 3700.
        time = Mathf.Max(0, time);
        _score += time * 100;
    }

    /// ゴールドボーナス取得
    public void AddGoldBonus(int gld)
    {
        // 10 points per gold, using the unadjusted amount passed by AddGold; a negative amount
        // lowers the score.
        _score += gld * 10;
    }

    /// アイテム取得ボーナス
    public void UpdateGetItemBonus()
    {
        _score += 50;
    }

    /// 洞穴獣倒したボーナス
    public void AddBeatMonsterBonus(int ex)
    {
        // 10 points per ex, so 25 adds 250.
        _score += ex * 10;
    }

    /// フロアクリアボーナス
    public void AddFloorClearBonus(bool isPerfect)
    {
        // A perfect clear adds 1500 and any other clear adds 500.
        if (isPerfect)
        {
            _score += 1500;
        }
        else
        {
            _score += 500;
        }
    }

    /// スコアを設定する
    public void SetScore(int s) { _score = s; }
}
