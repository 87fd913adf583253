/*
 * Adds the support-in-progress view, then a coroutine polls each frame until that view is closed
 * and reloads the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//対応中の演出を出す

// TitleState
// └ TitleNowSupportMovingState
public class TitleNowSupportMovingState : StateMachine  {

    public TitleNowSupportMovingState(){
    }

    protected override void EvStateEnter(){

        RoomViewController.GetInstance().AddSupportMovingView();

        base.StartCoroutine(this.ChangeNextState());
    }

    protected override void EvStateExit(){
        //nop
    }


    /// <summary>
    /// One frame passes before IsSupportMovingOpen is first checked, and it is then re-checked
    /// every frame. The reload comes only once the view reports closed.
    /// </summary>
    private IEnumerator ChangeNextState(){

        //1フレーム遅延
        yield return new WaitForSeconds(Time.deltaTime);

        //対応中の画面が閉じられるまで処理をホールド
        while( RoomViewController.GetInstance().IsSupportMovingOpen() ){
        
            yield return new WaitForSeconds(Time.deltaTime);
        }

        App.GetInstance().ReloadScene();
    }

}
