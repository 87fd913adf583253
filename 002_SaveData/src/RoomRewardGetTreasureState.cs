/*
 * Shows the reward title and treasure-box animation, then asks dialogUI for the drop-item
 * animation and goes to RoomRewardGetGoldState when it finishes. Tapping during the box animation
 * skips it. The box's completion callback also leads to ChangeNextState. isChangeNextStateRequest
 * makes sure the drop-item request is made only once per entry, whichever path calls it first.
 */
using System.Collections;
using UnityEngine;

public class RoomRewardGetTreasureState : StateMachine
{
    private bool isChangeNextStateRequest;

    protected override void EvStateEnter()
    {
        // Cleared per entry so the one-shot guard in ChangeNextState works again after re-entry.
        this.isChangeNextStateRequest = false;
        base.StartCoroutine(this.PlayTreasureAnimationRequest());
    }

    protected override void EvStateExit()
    {
        // Stops taps after leaving from calling back into this state.
        DialogController.GetInstance().dialogUI.onPressTapAreaCallbackWhenBigReward = null;
    }

    private IEnumerator PlayTreasureAnimationRequest()
    {
        yield return new WaitForSeconds(Time.deltaTime);

        RoomRewardState parent = this.GetParentStateMachine() as RoomRewardState;
        int totalTicketNum = parent.rewardContentsInfoList == null ? 0 : parent.rewardContentsInfoList.Count;

        totalTicketNum += parent.specialDropKakeraCount;

        int totalGameGp = PlayerParamsManager.GetInstance().gameGp;

        // The title and view are shown even when only gold was gained, although the box animation
        // below needs tickets.
        if (0 < totalTicketNum || 0 < totalGameGp)
        {
            DialogController.GetInstance().dialogUI.ShowBigRewardTitleWithItems();
            DialogController.GetInstance().dialogUI.PlayRewardViewAnimation();
        }

        if (0 < totalTicketNum)
        {
            // The first callback enables tap skipping and the second advances when the box
            // animation ends.
            DialogController.GetInstance().dialogUI.PlayTreasureBoxAnimation(delegate ()
            {
            // RoomRewardState 削除時に死ぬため
            if (this.gameObject.activeSelf && this.enabled)
                {
                    DialogController.GetInstance().dialogUI.onPressTapAreaCallbackWhenBigReward = OnPressTapArea;
                }
                else
                {
                    Debug.LogError("RoomRewardGetTreasureState PlayTreasureAnimationRequest activeSelf:" + this.gameObject.activeSelf+" enabled:"+this.enabled);
                }
            }, delegate ()
            {
                this.ChangeNextState();
            });
        }
        else
        {
            ChangeNextState();
        }
    }

    /// <summary>画面タップ</summary>
    private void OnPressTapArea()
    {
        // Skips the box animation and advances right away. If the completion callback fires
        // afterwards, the guard flag stops it.
        DialogController.GetInstance().dialogUI.SkipTreasureBoxAnimationRequest();

        this.ChangeNextState();
    }

    private void ChangeNextState()
    {
        // Cleared first so a further tap cannot reach this method again.
        DialogController.GetInstance().dialogUI.onPressTapAreaCallbackWhenBigReward = null;
        // Both the tap and the completion callback can arrive here, and only the first one goes
        // on.
        if (this.isChangeNextStateRequest)
        {
            Debug.LogError("RoomRewardGetTreasureState ChangeNextState isChangeNextStateRequest = true");
            return;
        }
        this.isChangeNextStateRequest = true;
        RoomRewardState parent = this.GetParentStateMachine() as RoomRewardState;
        // The third flag uses the same condition as the drop objects added in the kakera state:
        // count above 0 and not a big reward.
        DialogController.GetInstance().dialogUI.ShowDropItemAnimationRequest(delegate ()
        {
            base.ChangeState("RoomRewardGetGoldState");
        }, parent.escapeAnimationInfo.isThiefSet, parent.specialDropKakeraCount > 0 && RoomState.GetInstance().rewardType != "bigreward", parent.escapeAnimationInfo.hasDropBonus, parent.escapeAnimationInfo.isAllTreasureLost, parent.escapeAnimationInfo.isDeadPlayer);
    }
}
