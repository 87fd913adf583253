/*
 * Title-screen version of the options flow, returning to TitleIdleState and using the room menu
 * panel, both set before the base entry logic runs.
 */
using UnityEngine;

// Room
// └ TitleOptionState
// 　└オプションの表示
public class TitleOptionState : BaseOptionState {

    public TitleOptionState()
    {
    }

    protected override void EvStateEnter()
    {
        // 戻り先を指定
        this.returnStateName = "TitleIdleState";

        // 対象となるオブジェクト
        this.targetObject = RoomViewController.GetInstance().roomContentsMenuPannelPref;

        base.EvStateEnter();
    }

    protected override void OnClose()
    {
        
        base.OnClose();
    }
}
