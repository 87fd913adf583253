/*
 * Title-screen invite state that sets the room menu panel as its target and TitleIdleState as its
 * return state before the base entry runs.
 */
using UnityEngine;

public class TitleInviteState : BaseInviteState
{
	protected override void EvStateEnter()
	{
		returnStateName = "TitleIdleState";
		targetObject = RoomViewController.GetInstance().roomContentsMenuPannelPref;
		base.EvStateEnter();
	}

	protected override void OnClose()
	{
		base.OnClose();
	}
}
