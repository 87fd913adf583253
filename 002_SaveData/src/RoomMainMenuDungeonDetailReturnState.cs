/*
 * Leaves the dungeon detail screen: the room's status, main menu and dungeon list are shown again
 * and the BGM fades. After the view's return animation the parent RoomMainMenuDungeonDetailState
 * goes back to the list state that opened it.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailReturnState : StateMachine
{
	public RoomMainMenuDungeonDetailReturnState()
	{
	}
	
    protected override void EvStateEnter()
    {
        this.PlayReturnAnimation();
    }

    protected override void EvStateExit()
    {
    }
    
    private void PlayReturnAnimation()
    {
        // The status view's animation runs one frame shorter than 0.8 seconds, e.g. 0.8 - 0.016 =
        // 0.784 at about 60 frames per second.
        float num = 0.8f - Time.deltaTime;
        RoomViewController.GetInstance().statusView.ShowWithAnimation(num);
        RoomViewController.GetInstance().SetActiveMainMenu(true);
        RoomViewController.GetInstance().SetActiveDungeonListView(true);
        if (RoomViewController.GetInstance().IsExistSpecialDungeonLevelSelectView())
        {
            RoomViewController.GetInstance().SetActiveSpecialDungeonLevelSelectView(true);
        }
        DRAudioManager.GetInstance().FadeOutBGM(0.3f);
        RoomViewController.GetInstance().GetDungeonDetailView().PlayReturnAnimation(delegate
        {
            RoomViewController.GetInstance().ShowAlrelin(false);
        }, delegate
        {
            var mainStateMachine = this.GetParentStateMachine() as RoomMainMenuDungeonDetailState;
            mainStateMachine.ReturnPreviousState();
        });
    }
    
}
