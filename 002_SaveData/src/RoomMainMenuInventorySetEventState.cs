/*
 * Plays the equipment set event for the match stored on the parent inventory state. It saves the
 * current BGM name, disables the first UI camera, fades any playing BGM over 0.2 s and hides the
 * small item message. After 0.8 s it adds the set event view, re-enables the camera, hides the
 * skill icon and polls until the view is gone, then goes to nextStateName. On exit the saved BGM
 * is resumed or replayed.
 */
using System.Collections;
using UnityEngine;

public class RoomMainMenuInventorySetEventState : StateMachine
{
	protected string _prevBGMName;

	protected string nextStateName = "RoomMainMenuInventoryIdleState";

	protected override void EvStateEnter()
	{
		_prevBGMName = DRAudioManager.GetInstance().GetCurrentPlayBgmName();
		PlayEvent();
	}

	protected override void EvStateExit()
	{
		// Nothing is restored when no BGM was playing on entry. A suspended BGM is resumed rather
		// than restarted by name.
		if (!string.IsNullOrEmpty(_prevBGMName))
		{
			if (JalnotorMusicManager.GetInstance().isSuspendBGM)
			{
				JalnotorMusicManager.GetInstance().ResumeBGM();
			}
			else
			{
				DRAudioManager.GetInstance().PlayBGM(_prevBGMName);
			}
		}
	}

	private void PlayEvent()
	{
		RoomMainMenuInventoryState parent = GetParentStateMachine() as RoomMainMenuInventoryState;
		RoomViewController.GetInstance().uiCamera[0].enabled = false;
		if (DRAudioManager.GetInstance().IsPlayingBGM())
		{
			EventSequenceFunctions.GetInstance().ExcuteEventFadeOutBGM(0.2f);
		}
		DialogController.GetInstance().ForceHideSmallItemMessageWIndow("ROOM_INVENTRY_ITEM");
		float second = 0.8f;
		QUABERENActionDelay.Action(second).Play(delegate
		{
			RoomViewController.GetInstance().AddEquipmentSetEvent(parent.matchEventID, parent.matchMessage);
			RoomViewController.GetInstance().uiCamera[0].enabled = true;
			RoomViewController.GetInstance().GetInventoryView().skillIcon.SetActive(false);
			StartCoroutine(ChangeNextState());
		});
	}

	private IEnumerator ChangeNextState()
	{
		// Waits about one frame before the first check, then checks again at the same interval
		// until the set view no longer exists.
		yield return new WaitForSeconds(Time.deltaTime);
		while (EventSequenceFunctions.GetInstance().IsExistEquipmentSetView())
		{
			yield return new WaitForSeconds(Time.deltaTime);
		}
		ChangeState(nextStateName);
	}
}
