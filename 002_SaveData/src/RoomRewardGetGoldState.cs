/*
 * Plays the gold-gain animation and then moves on to RoomRewardShowScoreState. The shared flag
 * isCompleteGoldAnimation links the animation callback to Update. When Time.timeScale is above 1,
 * which the code treats as fast skipping, Update or the callback advances on its own. Otherwise a
 * screen tap handled by OnPressTapArea advances the state. The tap handler is registered on
 * dialogUI and cleared on exit.
 */
using System.Collections;
using UnityEngine;

public class RoomRewardGetGoldState : StateMachine
{
    private bool isCompleteGoldAnimation;

    protected override void EvStateEnter()
    {
        // Reset on every entry so a flag left over from an earlier run cannot make Update advance
        // at once.
        this.isCompleteGoldAnimation = false;
        base.StartCoroutine(this.PlayGoldAnimationRequest());
    }

    protected override void EvStateExit()
    {
        this.isCompleteGoldAnimation = false;
        DialogController.GetInstance().dialogUI.onPressTapAreaCallbackWhenBigReward = null;
    }

    private void Update()
    {
        // At normal speed this never advances. Only the tap handler does.
        if (this.isCompleteGoldAnimation && 1f < Time.timeScale)
        {
            base.ChangeState("RoomRewardShowScoreState");
        }
    }

    /// <summary>ゴールド表示アニメーション</summary>
    private IEnumerator PlayGoldAnimationRequest()
    {
        // Waits one frame's duration before reading player params and starting dialog animations.
        yield return new WaitForSeconds (Time.deltaTime);

        int totalGameGp = PlayerParamsManager.GetInstance().gameGp;
        // A gold total of zero or less skips the animation and only decides whether the ticket
        // effects still need a tap to skip.
        if (0 < totalGameGp)
        {
            DialogController.GetInstance().dialogUI.ShowGoldAnimation (delegate()
            {
            // notes : ここに時間が飛んでくると呼ばれる
            if (1f < Time.timeScale)
                {
                    // notes : スキップ連打した
                    base.ChangeState("RoomRewardShowScoreState");
                }
                else
                {
                // notes : スキップされてない場合は完了演出フラグをたてて終了を待つ
                this.isCompleteGoldAnimation = true;
                }
            });
            // The first tap skips the running animation and a later tap advances, as
            // OnPressTapArea shows.
            DialogController.GetInstance().dialogUI.onPressTapAreaCallbackWhenBigReward = OnPressTapArea;
        }
        else
        {
            RoomRewardState parent = GetParentStateMachine() as RoomRewardState;
            // Counts a null list as 0. For example, 3 reward entries plus 2 special-drop kakera
            // gives 5.
            int totalTicketNum = parent.rewardContentsInfoList == null ? 0 : parent.rewardContentsInfoList.Count;

            totalTicketNum += parent.specialDropKakeraCount;

            // With no gold and no tickets there is nothing to tap through, so the state advances
            // directly.
            if (0 == totalTicketNum)
            {
                // スキップできないので飛ばす
                base.ChangeState("RoomRewardShowScoreState");
            }
            else
            {
                // チケット演出のためにスキップ処理を入れておく
                this.isCompleteGoldAnimation = true;
                // The flag lets Update advance when sped up. At normal speed the tap handler waits
                // for a tap.
                DialogController.GetInstance().dialogUI.onPressTapAreaCallbackWhenBigReward = OnPressTapArea;
            }
        }
    }

    /// <summary>画面タップ</summary>
    private void OnPressTapArea()
    {
        // Taps are ignored while sped up, since Update or the animation callback handles the
        // transition then.
        if (1f < Time.timeScale)
        {
            Debug.LogWarning("RoomRewardGetGoldState OnPressTapArea Time.timeScale:" + Time.timeScale);
            return;
        }

        if (DialogController.GetInstance().dialogUI.IsPlayGoldAnimation())
        {
            // notes : ゴールドアニメーション中
            DialogController.GetInstance().dialogUI.SkipGoldAnimation();
        }
        else
        {
            // notes : ゴールドアニメーション終わってる
            base.ChangeState("RoomRewardShowScoreState");
        }
    }
}
