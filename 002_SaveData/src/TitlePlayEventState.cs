/*
 * Adds the title view, starts the title presentation, then waits in a coroutine until the event
 * sequence stops playing. Afterwards it goes to TitleNewsState when a forced announcement exists,
 * and to TitleIdleState otherwise.
 */
using UnityEngine;
using System.Collections;

// タイトル画面表示の演出

// タイトル画面表示要求を受けて表示

// TitleState
// └ TitlePlayEventState
public class TitlePlayEventState : StateMachine  {
    
	
    public TitlePlayEventState(){
    }

    protected override void EvStateEnter(){

        RoomViewController.GetInstance().AddTitleView();
        MelteRen.GetInstance().ChangeTitle();

        base.StartCoroutine(this.ChangeNextState());
        
    }

	protected override void EvStateExit(){

    }

    
    private IEnumerator ChangeNextState(){
        
        // One frame passes before isPlaying is first read, and the loop then re-checks it every
        // frame.
        yield return new WaitForSeconds(Time.deltaTime);

        //演出再生中は処理をホールドする
        while(EventSequenceFunctions.GetInstance().isPlaying){
            
            yield return new WaitForSeconds(Time.deltaTime);
        }

        //次のステート先を分岐する
        if( PlayerParamsManager.GetInstance().IsAnnouncementForce(true) ){

            //強制お知らせがあるなら、お知らせをだす，お知らせの押下を待つ
            this.ChangeState("TitleNewsState");
        }
        else {

            //強制お知らせが無ければ通常しのビジー操作状態へ
            this.ChangeState("TitleIdleState");
        }
    }
}
