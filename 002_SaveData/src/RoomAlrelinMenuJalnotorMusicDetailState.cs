/*
 * Shows the title and description of the track in parent.selectedBGMID, which callers set before
 * switching here. Unlocked tracks show their real name and description; locked ones show a fixed
 * secret title key and the master data's secretDescription. List scrolling is off while the panel
 * is up and is turned back on at exit. Close returns to the state named in
 * prevSubStateNameFromDetailState.
 */
using UnityEngine;

public class RoomAlrelinMenuJalnotorMusicDetailState : StateMachine
{    
	protected override void EvStateEnter()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.jalnotorMusicDetailView.onPressCloseButtonCallback = OnPressDetailViewCloseButton;

		RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
		JalnotorMusicMasterData master = JalnotorMusicMasterManager.GetInstance().GetMasterData(parent.selectedBGMID);
		bool isOpenDetail = SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Contains(parent.selectedBGMID);
		// Both values are localization keys, not display text. They are resolved through
		// LocalizedStringManager just below.
		string titleKey = isOpenDetail ? master.name : "UI_AlrelinMenu_JalnotorMusic_CellName_Secret";
		string descriptionKey = isOpenDetail ? master.description : master.secretDescription;
		string title = LocalizedStringManager.GetInstance().getLocalizedString(titleKey, true);
		string description = LocalizedStringManager.GetInstance().getLocalizedString(descriptionKey, true);
        view.SetEnabledScrollView(false);
        view.jalnotorMusicDetailView.Show(title, description);
    }
    
	protected override void EvStateExit()
	{
        JalnotorMusicView view = RoomViewController.GetInstance().GetJalnotorMusicView();
        view.SetEnabledScrollView(true);        
        view.jalnotorMusicDetailView.onPressCloseButtonCallback = null;
    }

    private void OnPressDetailViewCloseButton()
    {
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        RoomAlrelinMenuJalnotorMusicState parent = GetParentStateMachine() as RoomAlrelinMenuJalnotorMusicState;
        ChangeState(parent.prevSubStateNameFromDetailState);
    }
}
