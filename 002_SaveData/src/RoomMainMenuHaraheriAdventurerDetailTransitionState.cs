/// <summary>
/// Runs the entry event for the selected haraheri adventurer and moves to the detail idle state
/// when it ends. Before reserving the event it marks the adventurer as selected. It also stores the
/// update-notice date as the last select time, or an empty string when no notice info exists. The
/// completion callback is set before CheckThenStartEvent, so it is already in place when the event
/// ends.
/// </summary>
public class RoomMainMenuHaraheriAdventurerDetailTransitionState : StateMachine
{
	protected override void EvStateEnter()
	{
		PlayHaraheriTransitionEvent();
	}

	protected override void EvStateExit()
	{
	}

	private void PlayHaraheriTransitionEvent()
	{
		string haraheriAdventurerId = RoomState.GetInstance().GetHaraheriAdventurerId();
		SaveDataManager.GetInstance().PlayerParams.updateHaraheriAdventurerSelected(haraheriAdventurerId);
		HaraheriAdventurerUpdateNoticeInfo haraheriAdventurerUpdateNoticeInfo = HaraheriAdventurerMasterManager.GetInstance().GetHaraheriAdventurerUpdateNoticeInfo(haraheriAdventurerId);
		string empty = string.Empty;
		empty = ((haraheriAdventurerUpdateNoticeInfo == null) ? string.Empty : haraheriAdventurerUpdateNoticeInfo.updateDate);
		SaveDataManager.GetInstance().PlayerParams.updateHaraheriAdventurerLastSelectTime(haraheriAdventurerId, empty);
		CSharpEventManager.GetInstance().ReserveEvent(CSharpEvent.eCS_EVENT_TYPE.HARAHERI_ADVENTURER_ENTER, haraheriAdventurerId);
		CSharpEventManager.GetInstance().m_eventCompleteCallback = OnComplete;
		CSharpEventManager.GetInstance().CheckThenStartEvent();
	}

	private void OnComplete()
	{
		ChangeState("RoomMainMenuHaraheriAdventurerDetailIdleState");
	}
}
