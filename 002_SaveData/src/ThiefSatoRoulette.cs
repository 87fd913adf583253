/*
 * Runs a spinning item roulette. Init stores the callbacks and the decided item, and InitRoulette
 * lays the item pictures out on a circle under a root object and plays an opening animation. After
 * that, Update turns the root every frame while the state is Opening, Rolling or Stopping, and a
 * countdown calls the auto-stop action when it runs out. After StopRoulette, the wheel either
 * settles forward on a slot boundary or turns back one step, and FixTargetItem hands the selected
 * item to the callback. A gold item instead reruns the roulette in gold mode with a shuffled gold
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class ThiefSatoRoulette : MonoBehaviour
{
    /// <summary>
    /// Opening becomes Rolling after OPENING_ANIMATION_TIME. Stopping and Reverse both end in Stop.
    /// None is held only at the start of InitRoulette.
    /// </summary>
    public enum State
    {
        None,
        Opening,
        Rolling,
        Stopping,
        Stop,
        Reverse,
    }

    /// <summary>
    /// Applied to the global Time.timeScale during a player-timed stop and a reverse, so it slows
    /// everything time-based in the scene until FixTargetItem sets it back to 1.
    /// </summary>
    private const float SLOW_TIME_SCALE = 0.2f;
    private const float TIME_LIMIT = 5.0f;

    public const float OPENING_ANIMATION_TIME = 0.7f;

    private State m_State;
    public State state { get { return m_State; } }

    /// <summary>
    /// The max value keeps the timeout from firing before InitRoulette sets TIME_LIMIT.
    /// </summary>
    private float m_RestTime = float.MaxValue;
    private List<ThiefSatoItemPic> m_TargetItemPicList = new List<ThiefSatoItemPic>();

    [SerializeField] private ThiefSatoItemPic m_TatgetItemSpriteBase = default;
    [SerializeField] private GameObject m_ItemPicRoot = default;
    [SerializeField] private UILabel m_CountDownLabel = default;
    [SerializeField] private UILabel m_TapLabel = default;

    /// <summary>
    /// Degrees per slot (360 divided by the item count), degrees still to turn before the next slot
    /// boundary, and the turn speed in degrees per second.
    /// </summary>
    private float m_StepAngle = 0.0f;
    private float m_NextStepAngleDiff = 0.0f;
    private float m_RotateSpeed = 0.0f;

    private Action m_EffectAction = null;
    private Action m_AutoStopAction = null;
    private Action m_ReRollAction = null;
    private Action<ThiefSatoItemPic> m_CallBack = null;

    /// <summary>
    /// When non-empty, stopping ignores the player's timing and the wheel keeps turning until the
    /// item at the selection point has this id.
    /// </summary>
    private string m_DecidedItemHistoryKey = null;
    private string m_DecidedItemId = null;
    private ThiefSatoItemPic m_CurrentTargetItem = null;
    private int m_SeIndex = 0;
    private bool m_IsGoldMode = false;

    public void Init(List<string> itemIdList, string decidedItemHistoryKey, Action effectAction, Action autoStopAction, Action reRollAction, Action<ThiefSatoItemPic> callback)
    {
        m_EffectAction = effectAction;
        m_AutoStopAction = autoStopAction;
        m_ReRollAction = reRollAction;
        m_CallBack = callback;
        m_DecidedItemHistoryKey = decidedItemHistoryKey;
        m_DecidedItemId = ThiefSato.ConvertThiefHistoryKey(decidedItemHistoryKey);
        m_IsGoldMode = false;

        InitRoulette(itemIdList);
    }

    private void InitRoulette(List<string> itemIdList, float rotateSpeedRate = 1.0f)
    {
        m_State = State.None;

        // Read before SetTargetItemPic moves the root, so in gold mode the root can slide from its
        // previous height to its new one.
        var originalYPos = m_ItemPicRoot.transform.position.y;
        // アイテム画像設置
        SetTargetItemPic(itemIdList);

        // アクティブ処理
        this.gameObject.SetActive(true);

        // カウントダウン
        m_RestTime = TIME_LIMIT;
        UpdateCountDownLabel(m_RestTime);

        m_SeIndex = 0;

        // The speed depends on the item count and is scaled by the rate, which the gold re-roll
        // sets to goldModeSpeedRate.
        m_RotateSpeed = ThiefSatoView.CalcSpeed(itemIdList.Count) * rotateSpeedRate;

        // 演出
        m_CountDownLabel.gameObject.SetActive(false);
        m_TapLabel.gameObject.SetActive(false);
        PlayRouletteOpenSe();

        // ルーレット本体の演出
        m_ItemPicRoot.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
        iTween.ScaleTo(m_ItemPicRoot, iTween.Hash("x", 1.0f, "y", 1.0f, "time", OPENING_ANIMATION_TIME, "easeType", "easeOutCubic"));
        if (m_IsGoldMode)
        {
            var toY = m_ItemPicRoot.transform.position.y;
            m_ItemPicRoot.transform.SetPositionY(originalYPos);
            iTween.MoveTo(m_ItemPicRoot, iTween.Hash("y", toY, "time", OPENING_ANIMATION_TIME, "easeType", "liner"));
        }

        // Update already turns the wheel during Opening, but it plays no sounds until this delay
        // switches the state to Rolling and shows the labels.
        QUABERENActionDelay.Action(OPENING_ANIMATION_TIME).Play(() =>
        {
            m_CountDownLabel.gameObject.SetActive(true);
            m_TapLabel.gameObject.SetActive(true);
            m_State = State.Rolling;
        });

        m_State = State.Opening;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void StopRoulette()
    {
        m_State = State.Stopping;

        // With a decided item the state stays Stopping and Update keeps turning at full speed
        // until that item is reached.
        if (!string.IsNullOrEmpty(m_DecidedItemId))
        {
            // 指定のアイテムを止める場合は何も処理しない
            return;
        }

        // Degrees already turned past the last boundary. With a step of 45 and 40 left to go, this
        // is 5, which is under 14.85, so the wheel reverses 5 degrees instead of finishing forward
        // in slow motion.
        var restAngle = m_StepAngle - m_NextStepAngleDiff;
        if (restAngle < (m_StepAngle * 0.33f))
        {
            m_State = State.Reverse;
            Time.timeScale = SLOW_TIME_SCALE;
            StartCoroutine(ReverseFixTargetItem());
        }
    }

    void Update()
    {
        UpdateRestTime();

        if (!IsRotateTargetState()) { return; }

        // Slow motion applies only to a stop timed by the player. Decided stops run at normal
        // speed.
        Time.timeScale = ((m_State != State.Stopping) || !string.IsNullOrEmpty(m_DecidedItemId)) ? 1.0f : SLOW_TIME_SCALE;

        // 12時の場所をターゲットにする
        var selectedItem = GetSelectedItem();
        if (m_CurrentTargetItem != selectedItem)
        {
            if (m_State != State.Opening)
            {
                // The extra sound and the effect action fire when the item reports normal or super
                // rarity.
                var isRare = selectedItem.IsNormalRarityItem() || selectedItem.IsSuperRarityItem();
                PlayRotateSe();
                if (isRare) { PlayRaritySe(); }
                if (m_EffectAction != null && isRare) { m_EffectAction(); }
            }
            m_CurrentTargetItem = selectedItem;
        }

        // The clamp keeps one frame's turn to one slot at most, so a boundary can't be skipped.
        // For example, a speed of 600 with a deltaTime of 0.1 gives 60, which is clamped to 45
        // when the step is 45.
        var rotateValue = Mathf.Clamp(m_RotateSpeed * Time.deltaTime, 0.0f, m_StepAngle);
        // If this frame would cross the boundary, the wheel snaps exactly onto it first.
        if ((m_State == State.Stopping) && (rotateValue > m_NextStepAngleDiff))
        {
            m_ItemPicRoot.transform.AddEulerAnglesZ(m_NextStepAngleDiff);
            var stop = true;
            // This compares m_CurrentTargetItem, which was chosen before this frame's turn. If it
            // is not the decided item, the rest of this frame's turn is applied and rolling
            // continues.
            if (!string.IsNullOrEmpty(m_DecidedItemId) && (m_CurrentTargetItem.itemId != m_DecidedItemId))
            {
                stop = false;
            }
            if (stop)
            {
                m_State = State.Stop;
                FixTargetItem();
            }
            else
            {
                m_ItemPicRoot.transform.AddEulerAnglesZ(rotateValue - m_NextStepAngleDiff);
                // Here the wheel has just passed a boundary, and this value is the distance left
                // to the next slot, as in the formula used below.
                m_NextStepAngleDiff = (m_StepAngle - (m_ItemPicRoot.transform.eulerAngles.z % m_StepAngle));
                return;
            }
        }

        // This is rechecked because the state may have just become Stop, in which case the wheel
        // must stay on the boundary.
        if (IsRotateTargetState())
        {
            m_ItemPicRoot.transform.AddEulerAnglesZ(rotateValue);
            // eulerAngles.z lies in the range 0 to 360. With a step of 45 and z at 100, 100 % 45
            // is 10, so 35 degrees remain.
            m_NextStepAngleDiff = (m_StepAngle - (m_ItemPicRoot.transform.eulerAngles.z % m_StepAngle));
        }
    }

    private bool IsRotateTargetState()
    {
        return (m_State == State.Opening) || (m_State == State.Rolling) || (m_State == State.Stopping);
    }

    private void SetTargetItemPic(List<string> itemIdList)
    {
        // 以前のゲームオブジェクト削除
        foreach (var oldItemPic in m_TargetItemPicList)
        {
            // The list is cleared so that a re-roll only tracks the pictures it creates.
            UnityEngine.Object.Destroy(oldItemPic.gameObject);
        }
        m_TargetItemPicList.Clear();

        var itemSizeRate = 1f;

        // 開始位置ズレ防止
        m_ItemPicRoot.transform.SetEulerAnglesZ(0.0f);

        // 円状のX軸とY軸を回転させていく
        m_StepAngle = 360.0f / itemIdList.Count;

        var radius = ThiefSatoView.CalcRadius(itemIdList.Count);

        var convertRadius = radius / MapView.GetTileSize().x;

        for (int i = 0; i < itemIdList.Count; i++)
        {
            var item = NGUITools.AddChild(m_ItemPicRoot, m_TatgetItemSpriteBase.gameObject);

            // アイテム設置座標計算
            var pos = item.transform.position;
            // Slot i sits at 270 minus i times the step, in degrees. With four items that gives
            // 270, 180, 90 and 0, so slot 0 starts at the bottom and later slots step clockwise.
            var angle = ((270.0f - (m_StepAngle * i)) * Mathf.Deg2Rad);
            pos.x += convertRadius * Mathf.Cos(angle);
            pos.y += convertRadius * Mathf.Sin(angle);

            item.transform.position = pos;

            var itemPic = item.GetComponent<ThiefSatoItemPic>();
            itemPic.Init(itemIdList[i], itemSizeRate, m_IsGoldMode);
            m_TargetItemPicList.Add(itemPic);

            item.SetActive(true);
        }

        // デフォルトのアイテム画像は非アクティブ
        m_TatgetItemSpriteBase.gameObject.SetActive(false);

        // 一番上の表示物を南部設定してない（12時の場所）にセットする
        var targetItem = GetSelectedItem();

        // The root is shifted down by the selected item's local y plus a fixed offset.
        var diffY = (targetItem.transform.localPosition.y + 37.0f)  /*×倍率してないから、数値直接突っ込む*/;

        m_ItemPicRoot.transform.SetLocalPositionY(-diffY);
        m_CurrentTargetItem = targetItem;
    }

    private IEnumerator ReverseFixTargetItem()
    {
        // リバースサウンドを鳴らす
        DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_reverse");

        // This is zero or negative: the turn back to the boundary just passed.
        var nextAngle = m_NextStepAngleDiff - m_StepAngle;

        while (m_State == State.Reverse)
        {
            // The turn is negative and bounded below by the remaining angle. When the clamp hits
            // that bound, the wheel lands exactly on the boundary and the loop ends because the
            // state is now Stop.
            var rotateValue = Mathf.Clamp(-m_RotateSpeed * Time.deltaTime, nextAngle, 0.0f);

            if (rotateValue == nextAngle)
            {
                m_ItemPicRoot.transform.AddEulerAnglesZ(nextAngle);
                m_State = State.Stop;
                FixTargetItem();
            }
            else
            {
                m_ItemPicRoot.transform.AddEulerAnglesZ(rotateValue);
                nextAngle -= rotateValue;
                // WaitForSeconds uses scaled time, so under SLOW_TIME_SCALE these waits last
                // longer in real time.
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }
    }

    private void FixTargetItem()
    {
        // This undoes the slow motion set while stopping or reversing.
        Time.timeScale = 1.0f;

        foreach (var itemPic in m_TargetItemPicList)
        {
            itemPic.SetActiveBg(false);
        }
        m_CountDownLabel.gameObject.SetActive(false);
        m_TapLabel.gameObject.SetActive(false);

        // 表示物とピースをエフェクト的に表示
        var item = GetSelectedItem();
        if (item.IsGoldItem())
        {
            OpenGoldItem(item);
        }
        else
        {
            iTween.ScaleTo(item.gameObject, iTween.Hash("x", 1.5f
                                                      , "y", 1.5f
                                                      , "time", 0.75f
                                                      , "easeType", "easeOutBack"));
            // The callback fires 1.5 seconds after the scale-up begins.
            QUABERENActionDelay.Action(1.5f)
                          .Play(() =>
                          {
                              // 該当ピースを返す
                              m_CallBack(item);
                          });
        }
    }

    /// <summary>
    /// The real picture is hidden and a copy is animated in its place, so the wheel's own items are
    /// left untouched while the copy flies to the root's centre and spins.
    /// </summary>
    private void OpenGoldItem(ThiefSatoItemPic thiefSatoItemPic)
    {
        var waitTime = 0.6f;
        var moveAnimationTime = 0.6f;
        // The total is 1.3 seconds, so the open step starts 0.7 seconds after the move begins at
        // 0.6 seconds.
        var waitTime2 = moveAnimationTime + moveAnimationTime + 0.1f;

        var item = NGUITools.AddChild(this.gameObject, m_TatgetItemSpriteBase.gameObject);
        var animationItemPic = item.GetComponent<ThiefSatoItemPic>();
        animationItemPic.name = "GoldItemPic";
        animationItemPic.Init(thiefSatoItemPic.itemId, thiefSatoItemPic.GetSizeRate(), thiefSatoItemPic.isGoldModeItem);
        animationItemPic.transform.position = thiefSatoItemPic.transform.position;
        animationItemPic.transform.localScale = thiefSatoItemPic.transform.localScale;

        thiefSatoItemPic.gameObject.SetActive(false);

        animationItemPic.gameObject.SetActive(true);
        QUABERENActionDelay.Action(waitTime)
                      .Play(() =>
                      {
                          // 移動音
                          DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_gold_move");
                          iTween.MoveTo(animationItemPic.gameObject, iTween.Hash("position", m_ItemPicRoot.transform.position, "time", moveAnimationTime, "easeType", "esaseInOutCubic"));
                          iTween.RotateTo(animationItemPic.gameObject, iTween.Hash("z", 720, "time", moveAnimationTime, "easeType", "esaseInOutCubic"));
                      });

        QUABERENActionDelay.Action(waitTime2)
                      .Play(() =>
                      {
                          // 開けるときの音
                          DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_gold_open");

                          // Gold mode is set before InitRoulette so that the new pictures, the
                          // opening sound and the vertical slide all use gold mode. The decided id
                          // is recomputed with the gold flag, so the re-roll stops on a chosen
                          // gold item.
                          animationItemPic.PlayGoldItemAnimation(() =>
                          {
                              // ゴールドアイテム開けた場合のアニメーション
                              m_IsGoldMode = true;
                              // 呼んだ場合、抽選処理を行う
                              m_DecidedItemId = ThiefSato.ConvertThiefHistoryKey(m_DecidedItemHistoryKey, true);
                              m_ReRollAction();
                              // Ordering by fresh Guids shuffles the gold item list for each
                              // re-roll.
                              InitRoulette(ThiefSato.GOLD_MODE_ITEM_ID_ARRAY.OrderBy(x => System.Guid.NewGuid()).ToList(), ThiefSatoView.goldModeSpeedRate);

                              QUABERENActionDelay.Action(0.4f)
                                            .Play(() =>
                                            {
                                                animationItemPic.RemoveGoldAnimationItem();
                                            });
                          });
                      });
    }

    private ThiefSatoItemPic GetSelectedItem()
    {
        // First throws if the list is empty, so the roulette needs at least one item.
        return m_TargetItemPicList.OrderBy(x => x.transform.position.y).First();
    }

    private void UpdateRestTime()
    {
        // //　制限時間無ししか、アクション掛からず制限時間掛ろうが、停止演出中は何もしない
        if ((m_RestTime < 0.0f) || (m_State == State.Opening) || (m_State == State.Stopping) || (m_State == State.Stop) || (m_State == State.Reverse))
        {
            return;
        }
        m_RestTime -= Time.deltaTime;

        UpdateCountDownLabel(m_RestTime);

        if (m_RestTime < 0)
        {
            // 非表示処理
            m_CountDownLabel.gameObject.SetActive(false);
            m_TapLabel.gameObject.SetActive(false);
            // 時間オーバー
            m_AutoStopAction();
        }
    }

    private void UpdateCountDownLabel(float restTime)
    {
        // 表示用に広いあげる
        var displayTime = Mathf.CeilToInt(restTime);
        var newText = displayTime.ToString();
        // Color, animation and sound change only when the shown number changes, which happens
        // about once per second.
        if (m_CountDownLabel.text == newText) { return; }

        m_CountDownLabel.text = newText;

        Color color;
        // At 2 or below the label switches to the second color pair and pulses in scale.
        var isRed = (displayTime <= 2);
        Color.TryParseHexString(isRed ? "#FF0000FF" : "#00CA3FFF", out color);
        m_CountDownLabel.color = color;
        Color.TryParseHexString(isRed ? "#99000020" : "#006E2220", out color);
        m_CountDownLabel.effectColor = color;

        if (isRed)
        {
            // なんかアニメーションさせる
            iTween.ScaleTo(m_CountDownLabel.gameObject, Vector3.one * 2.75f, 0.1f);
            QUABERENActionDelay.Action(0.15f)
                          .Play(() =>
                          {
                              iTween.ScaleTo(m_CountDownLabel.gameObject, Vector3.one * 2.0f, 0.05f);
                          });
        }

        // Each number has its own countdown sound. "0" has none.
        if (newText != "0")
        {
            DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_countdown_" + newText);
        }
    }

    private void PlayRotateSe()
    {
        if (m_IsGoldMode)
        {
            // The sound number cycles from 1 to 5 as m_SeIndex wraps around.
            DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_select_gold_" + (m_SeIndex + 1));
        }
        else
        {
            DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_select_" + (m_SeIndex + 1));
        }
        m_SeIndex++;
        if (m_SeIndex >= 5)
        {
            m_SeIndex = 0;
        }
    }

    private void PlayRaritySe()
    {
        DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_select_rare");
    }

    private void PlayRouletteOpenSe()
    {
        if (m_IsGoldMode)
        {
            DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_open_goldmode");
            return;
        }

        // 割と手抜き
        var hasGold = m_TargetItemPicList.Any(x => x.IsGoldItem());
        if (hasGold)
        {
            DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_open_rare");
            return;
        }

        DRAudioManager.GetInstance().PlaySE("dungeon_thief_sato_open_normal");
    }
}
