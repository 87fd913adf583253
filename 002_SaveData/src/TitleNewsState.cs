/*
 * Sets up the shared news flow for the title screen so it returns to TitleIdleState and uses the
 * room menu panel. It also lets the parent TitleState accept button presses again.
 */
using UnityEngine;

// TitleState
// ├ TitleSelectRegionState
// └ TitleNewsState
// 　└通知の表示等
public class TitleNewsState : BaseNewsState {

    public TitleNewsState(){
    }

    protected override void EvStateEnter(){

        // 戻り先を指定
        this.returnStateName = "TitleIdleState";

        // 対象となるオブジェクト
        this.targetObject = RoomViewController.GetInstance().roomContentsMenuPannelPref;
		
		base.EvStateEnter();
    }
    // 親のTitleStateの　「遷移したらボタン押下を受け付けない」フラグを解除するためのイベント
    public void EvShowShopAndNewsButtonRequest(){

        TitleState parentState = ( this.GetParentStateMachine() as TitleState );
        parentState.isButtonRequested = true;
    }

    override public void ReturnPreviousState(){

		base.ReturnPreviousState();
    }
}
