/*
 * Picks a trophy effect by comparing acquisitionTrophyName with the Gold, Silver and Bronze enum
 * names, then goes to RoomRewardGetKakeraState from the effect's callback. With no trophy name it
 * advances at once.
 */
using System.Collections;
using UnityEngine;

public class RoomRewardGetTrophyState : StateMachine
{
    protected override void EvStateEnter()
    {
        base.StartCoroutine(this.ShowTrophyRequest());
    }

    protected override void EvStateExit()
    {
    }

    /// <summary>トロフィー演出</summary>
    private IEnumerator ShowTrophyRequest()
    {
        yield return new WaitForSeconds(Time.deltaTime);

        RoomRewardState parent = this.GetParentStateMachine() as RoomRewardState;
        // Null or empty means no trophy was earned, so no effect is played.
        if (!string.IsNullOrEmpty(parent.acquisitionTrophyName))
        {
            if (parent.acquisitionTrophyName == DungeonsMasterData.eTrophyState.Gold.ToString())
            {
                // Only the gold effect gets the reward item info and the total kakera count.
                DialogController.GetInstance().dialogUI.AddGoldTrophy(parent.rewardTrophyItemInfo, delegate ()
               {
           this.ChangeNextState();
               }, parent.totalSpecialDropKakeraCount);
            }
            else if (parent.acquisitionTrophyName == DungeonsMasterData.eTrophyState.Silver.ToString())
            {
                DialogController.GetInstance().dialogUI.AddSilverTrophy(delegate ()
                {
                    this.ChangeNextState();
                });
            }
            else if (parent.acquisitionTrophyName == DungeonsMasterData.eTrophyState.Bronze.ToString())
            {
                DialogController.GetInstance().dialogUI.AddBronzeTrophy(delegate ()
                {
                    this.ChangeNextState();
                });
            }
        }
        else
        {
            this.ChangeNextState();
        }
    }

    /// <summary>
    /// The effects above come back here through their callbacks, so the change happens after the
    /// effect finishes.
    /// </summary>
    private void ChangeNextState()
    {
        base.ChangeState("RoomRewardGetKakeraState");
    }
}
