/*
 * Waits delayChangeStateTime seconds, then switches to delayChangeStateName, both read from the
 * parent TitleState on entry. The caller must set both values before entering, as
 * TitleIdleState.EvShowSpellFormRequest does. The parent must be a TitleState.
 */
using System.Collections;
using UnityEngine;

public class TitleDelayNetxState : StateMachine
{
	protected override void EvStateEnter()
	{
		TitleState titleState = GetParentStateMachine() as TitleState;
		StartCoroutine(DelayChangeNextState(titleState.delayChangeStateName, titleState.delayChangeStateTime));
	}

	protected override void EvStateExit()
	{
	}

	private IEnumerator DelayChangeNextState(string stateName, float delay)
	{
		yield return new WaitForSeconds(delay);
		ChangeState(stateName);
	}
}
