/*
 * Shows the special-drop kakera gained and always ends in RoomRewardGetTreasureState. For a big
 * reward or a dungeon escape, a text animation runs and its callback advances. Otherwise drop
 * objects are added and the state advances at once.
 */
using System.Collections;
using UnityEngine;

public class RoomRewardGetKakeraState : StateMachine
{
    protected override void EvStateEnter()
    {
        base.StartCoroutine(this.ShowKakeraRequest());
    }

    protected override void EvStateExit()
    {
    }

    private IEnumerator ShowKakeraRequest()
    {
        yield return new WaitForSeconds(Time.deltaTime);

        RoomRewardState parent = this.GetParentStateMachine() as RoomRewardState;
        if (0 < parent.specialDropKakeraCount)
        {
            // This path continues in the callback, and yield break keeps the later ChangeNextState
            // from running a second time.
            if (RoomState.GetInstance().rewardType == "bigreward" || RoomState.GetInstance().isEscapeDungeon)
            {
                ItemMasterData master = ItemMasterManager.GetInstance().GetMasterData("SpecialDrop_Kakera");
                DialogController.GetInstance().dialogUI.AddKakeraTextAnimation(parent.specialDropKakeraCount, parent.totalSpecialDropKakeraCount, master.icon, master.rare, delegate ()
               {
                    this.ChangeNextState();
           });
                yield break;
            }
        }

        // A positive count reaches here only when neither the big-reward nor the escape condition
        // held.
        if (0 < parent.specialDropKakeraCount
            && RoomState.GetInstance().rewardType != "bigreward")
        {
            DialogController.GetInstance().dialogUI.AddDropKakeraObject(parent.specialDropKakeraCount);
        }
        // No wait here. The state changes right after the drop objects are queued.
        this.ChangeNextState();
    }

    private void ChangeNextState()
    {
        base.ChangeState("RoomRewardGetTreasureState");
    }
}
