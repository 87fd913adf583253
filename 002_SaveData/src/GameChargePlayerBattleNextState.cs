/*
 * Pass-through battle state: on its first Update it asks the parent for the next battle state name
 * and switches to it at once.
 */
using UnityEngine;

public class GameChargePlayerBattleNextState : StateMachine
{
    protected override void EvStateEnter()
    {
    }

    protected override void EvStateExit()
    {
    }

    private void Update()
    {
        ChangeNextBattleState();
    }

    private void ChangeNextBattleState()
    {
        GameChargePlayerBattleState parent = this.GetParentStateMachine() as GameChargePlayerBattleState;
        string nextStateName = parent.CalculateNextBattleStateName();
        this.ChangeState(nextStateName);
    }
}
