/*
 * Spell input state reached from the search screen. A single spell goes through the base input
 * flow; when the All button is used and the typed spell succeeds, the remaining additional spells
 * held by LockDungeonSearchView are cast one per frame. This stops when the list is empty or the
 * unlock count for the target dungeon reaches 99. Each extra spell is decrypted, parsed as JSON
 * and checked for status, master data, expiry and a valid signature, then consumed, recorded in
 * the unlock history and saved. Finally the event sequence is told how many spells were cast and
 * the total, gets a localized multi-spell text, and the grandparent state switches to
 * playable-event playback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class RoomMainMenuLockDungeonSearchSpellInputSpellState : BaseInputSpellState
{
    // 「Allボタン」入力経由フラグ
    protected bool m_bFromOkAll = false;

    // まとめ入力式ロックダンジョン 追加入力分スペルリスト
    private List<string> m_listStrAdditionalSpell;

    // まとめ入力式ロックダンジョン 入力時ダンジョンID
    private int m_nTargetLockDungeonId = 0;

    // まとめ入力式ロックダンジョン 入力時フォークラフトナンバー
    private int m_nTargetFolkCraftNo = 0;

    // 入力済み数
    private int m_nNumCasted = 0;

    // 入力された呪文
    private string m_strCastedSpell = string.Empty;

    public RoomMainMenuLockDungeonSearchSpellInputSpellState() : base() { }

    /// <summary>
    /// The All button needs both additional spells in the search view and the player-params switch;
    /// its feature guide is flagged once, the first time the button is available.
    /// </summary>
    protected override void EvStateEnter()
    {
        returnStateName = "RoomMainMenuLockDungeonSearchSpellIdleState";

        // Allボタンを表示可否
        m_bCastSpellAllEnabled = LockDungeonSearchView.CheckAdditionalSpell();
        if(!SaveDataManager.GetInstance().PlayerParams.IsCastSpellMultiButtonEnabled()){
            m_bCastSpellAllEnabled = false;
        }

        // 親処理
        base.EvStateEnter();

        // 機能紹介
        if((m_bCastSpellAllEnabled)&&(SaveDataManager.GetInstance().PlayerParams.GetCastSpellMultiGuideVal() <= 0)){
            RoomViewController.GetInstance().GetLockDungeonSpellFormView().isCastSpellAllGuide = true;
            // Stored as 1, so the guide value check above fails on later entries.
            SaveDataManager.GetInstance().PlayerParams.SetCastSpellMultiGuideVal(1);
        }
    }

    // Okイベント
    protected override void OnOk(string spell)
    {
        m_bFromOkAll = false;
        m_strCastedSpell = spell;

        // 親処理
        base.OnOk(spell);
    }

    // OkAllイベント
    protected override void OnOkAll(string spell)
    {
        // Goes through base.OnOk like a normal Ok; only m_bFromOkAll tells ChangeNextState which
        // button was pressed.
        m_bFromOkAll = true;
        m_strCastedSpell = spell;

        // 親処理
        base.OnOk(spell);
    }

    /// <summary>
    /// The spell search counter is raised on every success. FixCacheAfterCastSpell is evaluated
    /// first, so it runs even for a plain Ok; the additional list is captured only when that
    /// returns true and the input came from All.
    /// </summary>
    protected override void ChangeNextState()
    {
        SaveDataManager.GetInstance().PlayerParams.IncrementCastSpellFromSpellSearchVal();

        // All入力の場合は追加スペルを先に処理する
        if (LockDungeonSearchView.FixCacheAfterCastSpell(m_strCastedSpell) && m_bFromOkAll && checkAdditionalSpellThenReady())
        {
            checkNextAdditionalSpell();
            return;
        }

        // 通常
        changeNextState0();
    }

    // 次ステートへ
    private void changeNextState0()
    {
        // Clears executed events and names the input playable event, then goes two levels up,
        // because this state's parent is the search state nested inside the lock dungeon state.
        MultiEventManager.GetInstance().DestroyAllExecutedEvent();

        // スペル演出再生
        RoomState.GetInstance().playableEventName = "RoomEvent.RoomEventSub_LockDungeon_Input";

        RoomMainMenuLockDungeonSearchSpellState parent1 = GetParentStateMachine() as RoomMainMenuLockDungeonSearchSpellState;
        RoomMainMenuLockDungeonState parent2 = parent1.GetParentStateMachine() as RoomMainMenuLockDungeonState;

        // スペル演出再生: 親状態を変更
        parent2.ChangePlayableEventState();
    }

    // 追加スペルの入力準備
    private bool checkAdditionalSpellThenReady()
    {
        // 追加スペルを取得
        List<string> listStrAdditionalSpell = LockDungeonSearchView.GetAdditionalSpell();
        // A null or empty list is logged and the normal single-spell path is taken instead.
        if ((listStrAdditionalSpell == null) || (listStrAdditionalSpell.Count <= 0)){
            Debug.LogError("@@@ ERROR: ADDITIONAL SPELL LIST");
            return false;
        }
        // A private copy is consumed by RemoveAt below, leaving the view's list unchanged.
        m_listStrAdditionalSpell = new List<string>();
        for (int i = 0; i < listStrAdditionalSpell.Count; i++)
        {
            m_listStrAdditionalSpell.Add(listStrAdditionalSpell[i]);
        }

        // 検索対象を取得
        m_nTargetLockDungeonId = LockDungeonSearchView.GetTargetLockDungeonId();
        // The unlock cap is checked against this dungeon and folk craft number for every
        // additional spell.
        m_nTargetFolkCraftNo = LockDungeonSearchView.GetTargetFolkCraftNo();

        // 入力済み数
        m_nNumCasted = 0;

        // 準備完了
        return true;
    }

    // 追加スペルを順に入力する
    private void checkNextAdditionalSpell()
    {
        int nNumCasting = m_listStrAdditionalSpell.Count;
        // Example: with three extra spells, if the count reads 99 before the third is taken, the
        // loop stops with that spell unused.
        int nCurrentUnlock = LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(m_nTargetLockDungeonId, m_nTargetFolkCraftNo);

        // 残りが無いか、解除数上限に達したら終了
        if ((nNumCasting <= 0) || (nCurrentUnlock >= 99))
        {
            finishCastAdditionalSpell();
            return;
        }

        // 先頭を取り出す
        string spell = m_listStrAdditionalSpell[0];
        // The head is removed before the delayed cast, so each step handles the next spell.
        m_listStrAdditionalSpell.RemoveAt(0);

        // １フレーム待って処理
        QUABERENActionDelay.Action(Time.deltaTime).Play(() =>
        {
            // A failed cast is not counted, and the loop goes on with the next spell.
            if (castSpell(spell))
            {
                // 呪文入力成功
                m_nNumCasted++;
            }
            checkNextAdditionalSpell();
        });
    }

    // 追加スペルを1件入力する
    private bool castSpell(string spell)
    {
        // 復号
        string plain = InAppPurchasePlugin.DecryptoGiftSpell(RegionInfo.Region, spell);

        // 復号失敗
        if (string.IsNullOrEmpty(plain))
        {
            Debug.LogError("@@@ ERROR: DECRYPT SPELL");
            return false;
        }

        // 失敗時は解除しない
        LockDungeonData data = null;
        try
        {
            // Double quotes are turned into single quotes before parsing; any parse exception
            // counts as a failed cast.
            plain = plain.Replace("\"", @"'");
            data = JsonMapper.ToObject<LockDungeonData>(plain);
        }
        catch (Exception)
        {
            Debug.LogError("@@@ ERROR: JSON FORMAT");
            return false;
        }
        if (data == null)
        {
            Debug.LogError("@@@ ERROR: LOCK DUNGEON DATA");
            return false;
        }
        // Only status 0 is accepted.
        if (data.status != 0)
        {
            Debug.LogError("@@@ ERROR: LOCK DUNGEON DATA");
            return false;
        }

        // 有効期限チェック
        string dungeonId = DungeonsMasterData.ConvDungeonIdFromLockDungeonId(data.dungeonID);
        // Expiry is judged from the master data's rarity and dungeon expiry date; unknown dungeons
        // fail.
        DungeonsMasterData dung = DungeonsMasterManager.GetInstance().GetMasterData(dungeonId);
        if (dung == null)
        {
            Debug.LogError("@@@ ERROR: DUNGEON MASTER: id=" + dungeonId);
            return false;
        }
        if (!data.IsEnableDungeonData(dung.rare, dung.dungeonExpireDate))
        {
            Debug.LogError("@@@ ERROR: EXPIRED SPELL");
            return false;
        }

        // Verify
        if (InAppPurchasePlugin.VerifyGiftSpell(RegionInfo.Region, spell) != 0)
        {
            // A non-zero verify result fails the cast; since verification comes after the data
            // checks and before consumption, a spell rejected by any check is not consumed.
            Debug.LogError("@@@ ERROR: VERIFY SPELL");
            return false;
        }

        // 消費
        InAppPurchasePlugin.ConsumeGiftSpell(RegionInfo.Region, spell);

        // 解除
        LockDungeonHistoryMasterManager.GetInstance().AddHistory(data.createDate, data.folkCraftKey, data.dungeonID, data.level);

        // ローカル保存
        PlayerParamsManager.GetInstance().Save();

        // Player params are saved after each successful cast, before the next frame's step.
        return true;
    }

    // 追加スペル入力完了
    private void finishCastAdditionalSpell()
    {
        // スペル演出再生: 複数入力になったことを知らせる
        EventSequenceFunctions.GetInstance().isLockDungeonCastAll = true;
        // Counts the typed spell plus the extra successes: typed plus 2 of 3 extras gives 3.
        EventSequenceFunctions.GetInstance().lockDungeonCastNum = 1 + m_nNumCasted;
        // The total is the unlock count for the target after all casts.
        EventSequenceFunctions.GetInstance().lockDungeonTotal = LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(m_nTargetLockDungeonId, m_nTargetFolkCraftNo);

        // ローカライズ: 本来の入力元言語に言語強制固定
        LangInfo.SetLangForceForRegion();

        // ローカライズ: 次の文字列をスペルにする
        string strSpell = LocalizedStringManager.GetInstance().getLocalizedString("Msg_RoomEventSub_LockDungeon_Input_multi_spell");

        // スペル演出再生: 生成したスペル
        EventSequenceFunctions.GetInstance().lockDungeonSpell = strSpell;

        // 言語強制解除
        LangInfo.ResetLangForce();

        // 次状態
        changeNextState0();
    }
}
