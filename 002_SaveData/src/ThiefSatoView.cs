/*
 * Runs the sequence in which the thief character spins a roulette over a target monster and takes
 * either an item or HP from it. InitView sets the shared static speed values and builds three
 * SpriteStudio instances: the character, the target mark and the enemy. It then reads an
 * already-decided result from save data, builds the candidate item list, and plays an entrance
 * animation whose end hands that list and the callbacks to the roulette. When the roulette stops,
 * DoThief stores the result in save data and in a per-target count. It then either grants the item
 * and shows a dialog, or runs the HP steal, which waits on a two-step counter before its dialog.
 * Each PlayAnimation on an active object replaces the one end callback held in m_PlayEndCallback,
 * and OnDestroy releases the asset keys taken in CreateSSObjects.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 泥棒さと専用ビュー
/// </summary>
public class ThiefSatoView : MonoBehaviour
{
    /// <summary>最大アイテム出現確率テーブル数</summary>
    private const int MAX_ITEM_COUNT = 15;
    /// <summary>最小アイテム出現確率テーブル数</summary>
    private const int MIN_ITEM_COUNT = 8;
    /// <summary>最大ルーレット内側半径</summary>
    private const float MAX_RADIUS = 13.0f;
    /// <summary>最小ルーレット内側半径</summary>
    private const float MIN_RADIUS = 10.0f;
    /// <summary>ルーレット逆回りの確率(0.33=33% 逆回りの確率の下限値) </summary>
    public const float REVERSE_RATE = 0.33f;

    /// <summary>SS:SATOの描画キューベースのオフセット値</summary>
    private const int SS_SATO_RENDER_QUEUE = 3520;
    /// <summary>SS:モンスターの描画キューベースのオフセット値</summary>
    private const int SS_MONSTER_RENDER_QUEUE = 3510;
    /// <summary>SS:ターゲットマークの描画キューベースのオフセット値</summary>
    private const int SS_TARGET_RENDER_QUEUE = 4500;

    /// <summary>SP:SSサトアセットバンドル名</summary>
    private const string SS_SATO_PREF_NAME = "SpriteStudioFiles/Prefab/SatoBoss";

    /// <summary>SS:Satoルートオブジェクト</summary>
    private Script_SpriteStudio_PartsRoot m_SsSato = null;
    /// <summary>SS:対象マークルートオブジェクト</summary>
    private Script_SpriteStudio_PartsRoot m_SsTarget = null;
    /// <summary>SS:敵ルートオブジェクト</summary>
    private Script_SpriteStudio_PartsRoot m_SsEnemy = null;
    /// <summary>再生完了コールバック</summary>
    private System.Action m_PlayEndCallback = null;
    /// <summary>敵SSプレファブピス名</summary>
    private string m_EnemyPrefPath;

    /// <summary>SS:Satoルートオブジェクト</summary>
    [SerializeField]
    private GameObject m_SatoRoot = null;
    /// <summary>SS:対象マークルートオブジェクト</summary>
    [SerializeField]
    private GameObject m_TargetRoot = null;
    /// <summary>SS:敵ルートオブジェクト</summary>
    [SerializeField]
    private GameObject m_EnemyRoot = null;
    /// <summary>ルーレットスクリプト</summary>
    [SerializeField]
    private ThiefSatoRoulette m_Roulette;

    /// <summary>泥棒サト:最大速度(秒)</summary>
    private static float m_MaxSpeed = 330.0f;
    /// <summary>泥棒サト:最小速度(秒)</summary>
    private static float m_MinSpeed = 260.0f;
    /// <summary>泥棒サト:黄金モード時の速度倍率</summary>
    public static float goldModeSpeedRate = 1.1f;

    /// <summary>泥棒サト:HPを盗む時、ダメージ処理が完了した敵の数</summary>
    private int m_ThiefHpCompletyeCounter;

    /// <summary>
    /// ルーレット回転速度(秒)を算出
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private static float CalcRate(int count)
    {
        // Maps the item count linearly onto 0..1 with no clamping. For example 8 gives 0, 15 gives
        // 1 and 12 gives 4/7, about 0.571. Counts outside 8..15 give values below 0 or above 1.
        return ((float)count - (float)MIN_ITEM_COUNT) / ((float)MAX_ITEM_COUNT - (float)MIN_ITEM_COUNT);
    }

    /// <summary>
    /// ルーレット回転速度(秒)を算出
    /// </summary>
    public static float CalcSpeed(int count)
    {
        // Inverse to the count. With the default speeds, 8 items give 260 + 1 × 70 = 330 and 15
        // items give 260, so more items spin slower. The static fields can be overwritten by
        // InitView.
        return m_MinSpeed + (1.0f - CalcRate(count)) * (m_MaxSpeed - m_MinSpeed);
    }

    /// <summary>
    /// ルーレット半径を算出
    /// </summary>
    public static float CalcRadius(int count)
    {
        // Grows with the count. With 8 items the radius is 10, with 15 items it is 13, and with 12
        // items it is about 11.71.
        return MIN_RADIUS + (CalcRate(count) * (MAX_RADIUS - MIN_RADIUS));
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Start()
    {
        // Keeps the roulette hidden until InitView's entrance animation finishes and calls Init.
        m_Roulette.Hide();
    }

	/// <summary>
	/// ビューを初期化
    /// </summary>
    /// <param name="target">泥棒サト対象</param>
    /// <param name="minSpeed">回転数(最小)</param>
    /// <param name="maxSpeed">回転数(最大)</param>
    /// <param name="goldModeRate">黄金モードレート</param>
    /// <param name="callback">泥棒サト完了コールバック</param>
	public void InitView(string target, float minSpeed, float maxSpeed, float goldModeRate, System.Action callback)
	{
        // 変数の初期化
        m_MinSpeed = minSpeed;
        // These are statics, so the values also change the results of the static CalcSpeed for
        // every caller, not only for this instance.
        m_MaxSpeed = maxSpeed;
        goldModeSpeedRate = goldModeRate;

        // サト・敵オブジェクト作成
        CreateSSObjects(target);

        // サトの位置を移動
        m_SatoRoot.transform.SetLocalPositionY(-60.0f);

        // 決定済アイテムの取得
        string decidedItemHistoryKey = GetDecidedItemHistoryKey(target);

        // アイテム出現確率アイテムIDリストを取得
        List<string> thiefTargetItemIdList = GetThiefTargetItemList(target, decidedItemHistoryKey);

        // 登場音を鳴らす
        DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_appear");

        // サトが現れるアニメを再生
        PlayAnimation(m_SsSato, "Roulette_Start", () =>
        {
            // ルーレット初期化
            m_Roulette.Init(
                thiefTargetItemIdList                          // アイテムIDリスト
                , decidedItemHistoryKey                        // 決定済アイテムヒストリキー
                , () =>                                        // ルーレット回転開始時処理
                {
                    // ターゲットマーク演出再生
                    var ssTargetEffect = CreateSSObject(m_TargetRoot,
                        SS_SATO_PREF_NAME, "ThiefSatoView_3", SS_TARGET_RENDER_QUEUE);
                    // A new target-effect instance is made each time the roulette starts spinning
                    // and is removed 0.5 seconds later.
                    PlayAnimation(ssTargetEffect, "Roulette_TargetAnim", null);

                    // 0.5秒後ターゲットマーク演出削除
                    QUABERENActionDelay.Action(0.5f).Play(() =>
                    {
                        // Releases the reference taken under the "ThiefSatoView_3" key by
                        // CreateSSObject before the instance is destroyed, so the count stays
                        // balanced once per spin.
                        DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(
                            SS_SATO_PREF_NAME, "ThiefSatoView_3");
                        UnityEngine.Object.Destroy(ssTargetEffect.gameObject);
                        ssTargetEffect = null;
                    });
                }
                , () =>                                        // 停止ボタン押下時処理
                {
                    // 停止判定
                    OnClick();
                }
                , () =>                                        // スロットスタートした時コールバック
                {
                    // ターゲットマーク演出再生
                    ShowTargetMark();
                }
                , (ThiefSatoItemPic itemPic) =>                // ルーレット停止時コールバック
                {
                    // 敵を消す
                    m_SsEnemy.gameObject.SetActive(false);

                    // 泥棒サト続き処理
                    DoThief(target, itemPic, callback);
                });

            // ターゲットマークの位置を移動
            m_TargetRoot.transform.SetLocalPositionY(-37.0f);

            // ターゲットマーク演出再生
            ShowTargetMark();

            // 敵の位置をルーレットの位置に出す
            m_EnemyRoot.transform.SetPositionY(m_Roulette.transform.position.y);
            // The enemy was created inactive in CreateSSObjects. It must be active here, or
            // PlayAnimation would skip playback and only fire the callback.
            m_SsEnemy.gameObject.SetActive(true);
            PlayAnimation(m_SsEnemy, GetIdleAnimationName(m_SsEnemy), null, 0);
        });
    }

    /// <summary>
    /// ターゲットマーク演出再生
    /// </summary>
    private void ShowTargetMark()
    {
        // ターゲットマーク演出再生
        m_SsTarget.gameObject.SetActive(false);
        // Hiding the mark first, then re-showing it after the delay, restarts its base animation
        // on every call: at setup and at each slot start.
        QUABERENActionDelay.Action(0.7f).Play(() =>         // ルーレットの箱が開いて敵が出た後演出再生
        {
            m_SsTarget.gameObject.SetActive(true);
            PlayAnimation(m_SsTarget, "Roulette_TargetBase", null);
        });
    }

    /// <summary>
    /// 決定済アイテムヒストリーキー取得
    /// </summary>
    private string GetDecidedItemHistoryKey(string target)
    {
        // Stays null unless save data holds an entry for this target at the index equal to its
        // current thief count. For example, a count of 2 with three saved entries selects entry
        // [2].
        string decidedItemHistoryKey = null;

        if (SaveDataManager.GetInstance().PlayerParams.thiefSatoInfos2.ContainsKey(target))
        {
            var thiefInfos = SaveDataManager.GetInstance().PlayerParams.thiefSatoInfos2[target];
            var count = GetThiefHistoryCount(target);
            if (thiefInfos.Count > count)
            {
                decidedItemHistoryKey = thiefInfos[count];
            }
        }

        // 取得済みのオリジンアイテムが決定済アイテムの場合、決定済アイテムを除外
        var isOriginOnTheList = (GameState.GetInstance().thiefSatoOriginItemHistoryList)
            .Where(x => ThiefSato.GetThiefSatoOriginItemIdFromHistoryKey(x) == decidedItemHistoryKey).Any();
        // Drops the decided key when any origin-item history entry yields the same value through
        // GetThiefSatoOriginItemIdFromHistoryKey.
        if (isOriginOnTheList)
        {
            decidedItemHistoryKey = null;
        }

        return decidedItemHistoryKey;
    }

    /// <summary>
    /// 泥棒サト続き（アイテムところ）処理
    /// </summary>
    private void DoThief(string target, ThiefSatoItemPic itemPic, Action callback)
    {
        // 泥棒サト履歴カウントを増やす
        AddThiefHistoryCount(target);

        // 泥棒サト取得アイテムIDを履歴に追加
        SaveDataManager.GetInstance().PlayerParams.AddThiefSatoItem(target,
            ThiefSato.CreateThiefHistoryKey(itemPic.itemId, itemPic.isGoldModeItem),
            GetThiefHistoryCount(target));
        // The count is raised before AddThiefSatoItem, so the index passed with the new key is the
        // incremented count, and both are persisted here before any animation runs.
        PlayerParamsManager.GetInstance().Save();

        // ルーレット背景と針消す
        m_Roulette.Hide();

        // ドロップアイテムアイコン表示処理
        itemPic.gameObject.SetActive(false);
        // Parents the icon under the character's "Shine" part so it follows the exit animation.
        SetThieItemIcon(m_SsSato.transform, "Shine", itemPic);
        // After 0.2 seconds the icon reappears at full scale, grows from zero over 0.2 seconds,
        // and switches from its background effect to its get effect.
        QUABERENActionDelay.Action(0.2f).Play(() =>
        {
            itemPic.PlayDecidedSe();
            itemPic.transform.localScale = Vector3.one;
            iTween.ScaleFrom(itemPic.gameObject, Vector3.zero, 0.2f);
            itemPic.gameObject.SetActive(true);
            itemPic.SetActiveBgEffect(false);
            itemPic.SetActiveGetEffect(true);
        });

        // サト退場演出再生
        PlayAnimation(m_SsSato, "Roulette_ItemGet", () =>
            {
                // サト消す
                m_SatoRoot.SetActive(false);

                // This branch runs only when the exit animation ends. The character is already
                // hidden at that point, and the caller's callback runs only after the dialog that
                // follows.
                if (itemPic.IsHpItem())
                {
                    // HP泥棒
                    DoThiefHp(target, callback);
                }
                else
                {
                    // アイテム盗む
                    var monsterID = GameSkillFunctions.GetInstance().GetMonsterID(target);
                    var monsterMasterData = MonsterMasterManager.GetInstance().GetMasterData(monsterID);

                    // サトのオリジンアイテムの場合はヒストリに登録
                    AddThiefOriginItemHistory(monsterMasterData, itemPic.itemId);

                    // 獲得したアイテムを獲得済みアイテムリストに追加
                    AddDroppedTreasureItem(target, itemPic.itemId, monsterMasterData);

                    // アイテム名を含む獲得テキストを作成
                    var contentsName = EventSequenceFunctions.GetInstance().ExcuteGetItemName(itemPic.itemId);
                    // The localized format string receives the item name as argument {0}.
                    var texts = new []
                    {
                        string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Skill_ScrollThiefSato_Text_GetItem", true), contentsName)
                    };
                    GameViewController.GetInstance().ShowDialogWindow(
                        texts
                        , "bottom"
                        , () =>
                        {
                            // Finishing the dialog is what ends the whole sequence for the caller.
                            callback();
                        }
                    );
                }
            });

        // サト退場演出再生
        QUABERENActionDelay.Action(2.0f).Play(() =>
        {
            // Runs on a fixed 2-second timer, independent of when the exit animation ends.
            itemPic.gameObject.SetActive(false);

            // 退場音を鳴らす
            DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_exit");
        });
    }

    /// <summary>
    /// 泥棒サト続き（HPところ）処理
    /// </summary>
    private void DoThiefHp(string target, Action callback)
    {
        // The attack direction is turned into a string to orient the steal effect prefab.
        var direction = GameState.GetInstance().GetAttackDirection("Player", target)
            .ToString();

        // 非同期エフェクト表示
        GameState.GetInstance().CreatePrefabObject(
            "Particles/Effect_HpSteal", 
            2.0f, 
            "Player", 
            direction
        );

        // サトがHPを吸い取る音再生
        DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_still_hp");

        // The damage is fixed at 30, and the same value is later passed to the player's HP update.
        int damage = 30;                            // 与えるダメージ値
        var targetMonster = GameState.GetInstance().GetFloorMonsterStatus(target);
        // Against a target in the Iron phase, damage is 0, so both the hit and the player's HP
        // update receive 0.
        if (targetMonster.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron))
        {
            // アイアンフェーズの敵にはダメージを入らない
            damage = 0;
        }

        QUABERENActionDelay.Action(0.5f).Play(() =>
        {
            // When a skill is currently executing, its ID is attached to the attack info.
            var exeAttackInfo = new ExeAttackInfo();
            exeAttackInfo.skillDamage = damage;
            var skillMasterDara = GameState.GetInstance().GetPlayer().status.GetDuringExecutionSkillData();
            if (skillMasterDara != null)
            {
                exeAttackInfo.skillID = skillMasterDara.skillID;
            }

            // ダメージを与える
            GameState.GetInstance().AddDamage(
                () => m_ThiefHpCompletyeCounter--,
                "Player", target, false, exeAttackInfo, null, false, false, damage);
        });

        // Runs half a second after the damage step. Its completion callback supplies the second of
        // the two decrements the coroutine waits for.
        QUABERENActionDelay.Action(1.0f).Play(() =>
        {
            var playerStatus = GameState.GetInstance().GetPlayer().status;
            var before = playerStatus.currentHP;

            // HP更新
            var updateResult = playerStatus.UpdateCurrentHP(damage,
                null, null, false, null, null, null, 1.0f, false, false);

            // 吸収したHPエフェクト表示
            var playerPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
            // Negates the value returned by the HP update before passing it to the damage display.
            GameViewController.GetInstance().GetGameUIView().PlayDamageDisplay(-updateResult.value, playerPosition);

            var after = playerStatus.currentHP;

            // プレイヤーステータス表示更新
            GameState.GetInstance().UpdateStatusUIWindow();

            // HPゲージ表示更新
            GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(true);
            GameViewController.GetInstance().GetPlayerView().UpdateHPInfo(before, after, false, true, 0.5f,
                () => m_ThiefHpCompletyeCounter--);
        });

        // The counter is set after both delayed actions are scheduled. This still works because
        // neither runs before a later frame. It expects exactly two decrements: one from AddDamage
        // and one from UpdateHPInfo.
        m_ThiefHpCompletyeCounter = 2;
        StartCoroutine(DoThiefHpCoroutine(callback));
    }

    /// <summary>
    /// HP泥棒終了時処理
    /// </summary>
    private IEnumerator DoThiefHpCoroutine(Action callback)
    {
        // ダメージとHP更新の処理終了を待つ
        while (m_ThiefHpCompletyeCounter > 0)
        {
            // Waiting Time.deltaTime seconds rechecks the counter roughly once per frame.
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // HP獲得テキストを表示
        var texts = new [] { LocalizedStringManager.GetInstance().getLocalizedString("Skill_ScrollThiefSato_Text_GetHp", true) };
        GameViewController.GetInstance().ShowDialogWindow(
            texts
            , "bottom"
            , () =>
            {
                callback();
            }
        );
    }

    /// <summary>
    /// 泥棒サトのドロップアイテムアイコン配置処理
    /// </summary>
    private void SetThieItemIcon(Transform targetTransform, string subPartsName, ThiefSatoItemPic itemPic)
    {
        // アイテムアイコンをサトのパーツに配置
        itemPic.SetSize(1.0f);
        // With an empty part name, or no part of that name under the character, the icon is only
        // resized and keeps its current parent.
        var t = !string.IsNullOrEmpty(subPartsName) ? GameState.GetInstance().GetChildPartsTransformByName(m_SsSato.transform, subPartsName) : null;
        if (t != null)
        {
            itemPic.transform.SetParent(t);
            itemPic.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 泥棒サト履歴カウント取得
    /// </summary>
    private int GetThiefHistoryCount(string target)
    {
        // The count is kept in the player's unique-data dictionary under a key built per target.
        return GameState.GetInstance().GetPlayer().status.GetUniqueDataDictionaryIntValue(
            GetThiefHistoryKey(target));
    }

    /// <summary>
    /// 泥棒サト履歴カウント増加
    /// </summary>
    private void AddThiefHistoryCount(string target)
    {
        // Reads the stored count and passes that count plus one.
        var count = GetThiefHistoryCount(target) + 1;

        GameState.GetInstance().GetPlayer().status.AddUniqueDataDictionaryIntValue(GetThiefHistoryKey(target), count);
    }

    /// <summary>
    /// 泥棒サト履歴カウントキー作成
    /// </summary>
    private string GetThiefHistoryKey(string target)
    {
        // For example, a target of "a_1" gives the key "ThiefHistoryax1". A null target would
        // throw here.
        return "ThiefHistory" + target.Replace('_', 'x');
    }

    /// <summary>
    /// サトのオリジンアイテムの場合はヒストリに登録
    /// </summary>
    private void AddThiefOriginItemHistory(MonsterMasterData monsterMasterData, string itemId)
    {
        var monsterOnceOriginItemId = monsterMasterData.thiefSatoOnceOrigintItemID;
        // Only the monster's one-time origin item is recorded. This is the list
        // GetDecidedItemHistoryKey checks so that a decided origin item is not offered again.
        if (!string.IsNullOrEmpty(monsterOnceOriginItemId) && itemId == monsterOnceOriginItemId)
        {
            var historyKey = ThiefSato.GetThiefSatoOriginItemHistoryKey(monsterMasterData.id, monsterOnceOriginItemId);
            if (!GameState.GetInstance().thiefSatoOriginItemHistoryList.Contains(historyKey))
            {
                GameState.GetInstance().thiefSatoOriginItemHistoryList.Add(historyKey);
            }
            else
            {
                // 重複登録
                Debug.LogError("[ThiefSatoView.AddThiefOriginItemHistory] Duplicat Thief Sato Item History key. : key=" + historyKey);
            }
        }
    }

    /// <summary>
    /// 泥棒サト.獲得したアイテムを獲得済みアイテムリストに追加
    /// </summary>
    /// <param name="target"></param>
    /// <param name="itemId"></param>
    /// <param name="monsterMasterData"></param>
    private void AddDroppedTreasureItem(string target, string itemId, MonsterMasterData monsterMasterData)
    {
        // 欠片の場合は欠片獲得数を加算
        if (itemId == ThiefSato.KAKERA_ITEM_ID)
        {
            // Fragments only raise a counter. They skip the sound, the treasure lists and the
            // inventory icon.
            GameState.GetInstance().GetPlayer().specialDropKakeraCount += 1;
            return;
        }

        // SE再生
        DRAudioManager.GetInstance().PlaySE("dungeon_itemget");

        // アイテムが装備品か判定
        var isEquipment = EventSequenceFunctions.GetInstance().ExcuteIsEquipment(itemId);

        // 敵ごとに指定したドロップアイテムであるかを判定
        var bossDropItemInfo = false;
        // The boss-drop check applies only when the floor monster has the boss-drop flag and the
        // master data lists this item's contents ID.
        if (GameState.GetInstance().GetFloorMonsterStatus(target).hasBossDropItem)
        {
            bossDropItemInfo = monsterMasterData.bossDropItemInfoList.Any(x => x.contentsID == itemId);
        }

        var rarityInt = 0;
        if (isEquipment)
        {
            var equipmentsMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemId);

            // レアリティ確認
            rarityInt = Mathf.Clamp(equipmentsMasterData.rare, 0, 3);

            // コンテンツID取得
            var contentsId = GetContensId(itemId, rarityInt);

            // 指定したボスドロップ情報があるか判定
            if (bossDropItemInfo)
            {
                GameState.GetInstance().GetPlayer().UpdateAcquisitionTreasureEquipmentBossBattle(target, contentsId);
            }
            else
            {
                GameState.GetInstance().GetPlayer().UpdateAcquisitionTreasureEquipment(contentsId);
            }
        }
        else
        {
            var itemMasterData = ItemMasterManager.GetInstance().GetMasterData(itemId);

            // レアリティ確認
            rarityInt = Mathf.Clamp(itemMasterData.rare, 0, 3);

            // コンテンツID取得
            var contentsId = GetContensId(itemId, rarityInt);

            // 指定したボスドロップ情報があるか判定
            if (bossDropItemInfo)
            {
                GameState.GetInstance().GetPlayer().UpdateAcquisitionTreasureItemBossBattle(target, contentsId);
            }
            else
            {
                GameState.GetInstance().GetPlayer().UpdateAcquisitionTreasureItem(contentsId);
            }
        }

        // ダンジョンテーマ取得
        var theme = GameState.GetInstance().currentFloorTheme;

        // 獲得アイテム欄にアイコン表示追加
        GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().AddDroppedTreasureIcon((TileTreasureInfo.eRare)rarityInt, theme, true);
    }

    /// <summary>
    /// アイテムIDとレアリティからコンテンツIDを作成する
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="rarity"></param>
    /// <returns></returns>
    private string GetContensId(string itemId, int rarity)
    {
        // Builds the item ID, a hyphen and the eRare member name for the rarity. A value with no
        // named member would print as its number.
        return $"{itemId}-{((TileTreasureInfo.eRare) Enum.ToObject(typeof(TileTreasureInfo.eRare), rarity)).ToString()}";
    }

    /// <summary>
    /// 泥棒サト対象アイテムIDリスト取得
    /// </summary>
    /// <returns></returns>
    private List<string> GetThiefTargetItemList(string target, string decidedItemHistoryKey = null)
    {
        // 敵のモンスターマスターデータを取得
        var monsterId = GameSkillFunctions.GetInstance().GetMonsterID(target);
        var monsterMasterData = MonsterMasterManager.GetInstance().GetMasterData(monsterId);

        // 泥棒サト候補リストを取得
        var dungeonMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
        var thiefSato = new ThiefSato(
            monsterMasterData,
            dungeonMasterData,
            MIN_ITEM_COUNT,
            MAX_ITEM_COUNT,
            IsNeedAddHpItem(target),
            IsNeedAddGoldItem());
        var itemList = thiefSato.GetThiefTargetItemIdList();
        if (!string.IsNullOrEmpty(decidedItemHistoryKey))
        {
            var key = ThiefSato.ConvertThiefHistoryKey(decidedItemHistoryKey, false);
            if (!itemList.Contains(key))
            {
                // When the decided item is missing from the candidates, it replaces the first
                // slot. This keeps the list length and guarantees the saved result can appear on
                // the roulette.
                itemList[0] = key;
            }
        }

        return itemList;
    }

    /// <summary>
    /// HPアイテムを泥棒サト確立テーブルに盛り込むか判定
    /// </summary>
    private bool IsNeedAddHpItem(string target)
    {
        var found = false;
        var directonList = new [] {"Top", "Bottom", "Left", "Right"};
        foreach (var direct in directonList)
        {
            // Passes the argument 1 for each of the four directions, and stops at the first
            // direction that reports the target.
            if (GameSkillFunctions.GetInstance().IsExistTargetDirection(
                "Player", target, direct, 1))
            {
                found = true;
                break;
            }
        }
        if (!found)
        {
            // 上下左右何処にもターゲットがいない
            return false;
        }

        // HPが30%以下の場合はHPアイテム登場
        var playerStatus = GameState.GetInstance().GetPlayer().status;
        var hp = playerStatus.currentHP;
        var hpMax = playerStatus.GetCurrentMaxHP();
        // The HP item qualifies at or below 30 percent. For example, 30/100 qualifies, while
        // 31/100 does not.
        return ((float)hp / (float)hpMax <= 0.3f);
    }

    /// <summary>
    /// 黄金モード登場判定
    /// </summary>
    private bool IsNeedAddGoldItem()
    {
        var counterKey = "TSatoCnt";

        bool result = false;
        var count = GameSkillFunctions.GetInstance().GetEventFlagIntValueContainsDungeonStack(counterKey);
        ++count;
        // The count is taken after the increment, so it counts this use. A stored 2 becomes 3 and
        // qualifies. A stored 7 becomes 8 and qualifies by the modulo rule. Because of
        // short-circuiting, IsExeRandom is called only when neither count rule matches.
        if ((count == 3)
            || (count > 0 && (count % 8) == 0)
            || GameSkillFunctions.GetInstance().IsExeRandom(8))
        {
            result = true;  // 3回目か、8回毎か、1/8の確率のいずれか
        }

        // The incremented count is written back on every call, whether or not gold mode is chosen.
        GameSkillFunctions.GetInstance().SetStackEventFlagInfoIntValue(counterKey, count, "bigreward|middlereward|smallreward");

        return result;
    }

    /// <summary>
    /// サト・敵のSS作成
    /// </summary>
    private void CreateSSObjects(string target)
    {
        // サト作成
        m_SsSato = CreateSSObject(m_SatoRoot, SS_SATO_PREF_NAME,
            "ThiefSatoView_1", SS_SATO_RENDER_QUEUE);
        m_SsSato.name = "ThiefSato";

        // 対象マーク作成
        m_SsTarget = CreateSSObject(m_TargetRoot, SS_SATO_PREF_NAME,
            "ThiefSatoView_2", SS_TARGET_RENDER_QUEUE);
        m_SsTarget.gameObject.SetActive(false);
        m_SsTarget.name = "TargetScope";

        // 敵モンスター作成
        var monsterId = GameSkillFunctions.GetInstance().GetMonsterID(target);
        var monsterMasterData = MonsterMasterManager.GetInstance().GetMasterData(monsterId);
        // The enemy path is kept in m_EnemyPrefPath so OnDestroy can release the same asset key.
        var prefabName = App.GetInstance().ConvertMonsterPrefabName(monsterMasterData.prefab);
        m_EnemyPrefPath = "SpriteStudioFiles/Prefab/" + prefabName;
        m_SsEnemy = CreateSSObject(m_EnemyRoot, m_EnemyPrefPath, "ThiefSatoView_Enemy",
            SS_MONSTER_RENDER_QUEUE);
        // A scale of 0, or any value above 1, falls back to 1. For example, 0.8 stays 0.8 and 1.5
        // becomes 1.
        var scale = ((monsterMasterData.collectionScale == 0f || monsterMasterData.collectionScale > 1f) ? 1f : monsterMasterData.collectionScale);
        m_SsEnemy.transform.localScale = Vector3.one * scale;
        m_SsEnemy.gameObject.SetActive(false);
        m_SsEnemy.name = "TargetEnemy";
    }

    /// <summary>
    /// 敵モンスターのアイドル時アニメーション名の取得
    /// </summary>
    private string GetIdleAnimationName(Script_SpriteStudio_PartsRoot ssRoot)
    {
        // Tries "Idle_1", then "Idle2", then "Idle", and returns "Idle" even when none is found.
        var animName = "Idle_1";
        var index = ssRoot.AnimationGetIndexNo(animName);
        if (index == -1) {
            animName = "Idle2";
            index = ssRoot.AnimationGetIndexNo(animName);
        }

        if (index == -1) {
            animName = "Idle";
            index = ssRoot.AnimationGetIndexNo(animName);
        }

        return animName;
    }

    /// <summary>
    /// SS作成
    /// </summary>
    private Script_SpriteStudio_PartsRoot CreateSSObject(GameObject rootObject,
        string prefName, string key, int renderQueue)
    {
        // コンポーネント取得(描画コンポーネントセッティング込み)
        var component = rootObject.GetComponent<Script_SpriteStudio_DrawManagerView>();
        // The draw component and its mesh components are added only once per root. A later call on
        // the same root, such as the temporary target effect, reuses them.
        if (component == null)
        {
            component = rootObject.AddComponent<Script_SpriteStudio_DrawManagerView>();
            rootObject.AddComponent<MeshFilter>();
            rootObject.AddComponent<MeshRenderer>();
        }
        int nKeyIndexBase = (int)Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
        component.KindRenderQueueBase = (Library_SpriteStudio.DrawManager.KindDrawQueue)nKeyIndexBase;
        // Subtracting the base value of the transparent queue makes the base plus the offset equal
        // the requested renderQueue. The value is set on the root, so each call on a shared root
        // overwrites it.
        component.OffsetDrawQueue = renderQueue - Library_SpriteStudio.DrawManager.ValueKindDrawQueue[(int)nKeyIndexBase];

        // SSプレファブロード
        var prefab = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(prefName, key);

        // SSプレファブインスタンス化
        var instance = NGUITools.AddChild(rootObject, prefab);

        // The key passed to LoadSpriteStudioObject is the same key later given to
        // SubtractionSpriteStudioReferenceCounter to release this load.
        return instance.GetComponent<Script_SpriteStudio_PartsRoot>();
    }

    /// <summary>
    /// SSアニメーション再生
    /// </summary>
    private void PlayAnimation(Script_SpriteStudio_PartsRoot ssObject, string animName, System.Action callback, int playTimes = 1, float rateTime = 1.0f)
    {
        // オブジェクトが非表示の場合は再生せずに完了とする
        if (!ssObject.gameObject.activeSelf)
        {
            // An inactive object counts as finished at once, and the shared callback field is left
            // unchanged in that case.
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // 終了コールバック
        m_PlayEndCallback = callback;

        // SSアニメーション再生
        var langKey = LangInfo.Lang;
        var index = ssObject.AnimationGetLocalizedIndexNo(animName, langKey);
        // When the localized lookup returns a negative index, nothing is played, although the
        // callback has already been stored.
        if (index >= 0)
        {
            //SS再生終了を受け取る
            ssObject.FunctionPlayEnd = this.CallbackPlayEnd;

            ssObject.AnimationPlay(index, playTimes, -1, rateTime, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
                string.Empty,
                int.MinValue,
                string.Empty,
                int.MaxValue);
        }
    }

    /// <summary>
    /// SS再生終了
    /// </summary>
    private bool CallbackPlayEnd(GameObject ObjectControl)
    {
        if (m_PlayEndCallback != null)
        {
            m_PlayEndCallback();
        }
        return true;
    }

    /// <summary>
    /// クリック
    /// </summary>
    public void OnClick()
    {
        // Acts only while the roulette is rolling, so further presses after it stops do nothing.
        if (m_Roulette.state == ThiefSatoRoulette.State.Rolling)
        {
            // ターゲットマークの再生
            PlayAnimation(m_SsTarget, "Roulette_TargetBase_Stop", () => { m_SsTarget.gameObject.SetActive(false); });

            // 決定音を鳴らす
            DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_stop");

            // ルーレットを停止
            m_Roulette.StopRoulette();
        }
    }

    /// <summary>
    /// 破棄処理
    /// </summary>
    void OnDestroy()
    {
        m_SsSato = null;
        m_SsTarget = null;
        m_SsEnemy = null;
        m_PlayEndCallback = null;

        // Releases the three keys acquired in CreateSSObjects. The temporary "ThiefSatoView_3"
        // effects release their own keys when their timer fires.
        DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(SS_SATO_PREF_NAME, "ThiefSatoView_1");
        DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(SS_SATO_PREF_NAME, "ThiefSatoView_2");
        DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(m_EnemyPrefPath, "ThiefSatoView_Enemy");
    }
}
