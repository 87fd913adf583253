/*
 * Sends the playable event name stored on TitleState into Lua, waits until the event sequence
 * finishes, then moves to TitleIdleState. Meanwhile Update turns fast-forward on while the event
 * allows it and a finger is held or moving, and turns it off once that no longer holds.
 */
using UnityEngine;
using System.Collections;

// タイトル画面の演出
// 現状、プレイアブル以降な演出のみ受け持っている

// TitleState
//    └--TitlePlayPlayableEventState
public class TitlePlayPlayableEventState : StateMachine  {
    
    static private System.Action _fastForwardStartCallback;
    static private System.Action _fastForwardEndCallback;
    
    public TitlePlayPlayableEventState(){
    }

    protected override void EvStateEnter(){

        this.PlayPlayableEvent();
    }

    protected override void EvStateExit(){

        // Clears the stored name so a later entry does not dispatch the same event again.
        TitleState.GetInstance().playableEventName = null;
    }

    private void PlayPlayableEvent()
    {
        string playableEventName = TitleState.GetInstance().playableEventName;
        // A null or empty name skips the dispatch but still starts the wait coroutine.
        if(!string.IsNullOrEmpty(playableEventName)){
            MelteRen.GetInstance().luaContext.doString(string.Format("DispatchEvent('{0}')" ,playableEventName));
        }

        base.StartCoroutine(this.ChangeNextState());
    }

    private IEnumerator ChangeNextState()
    {
        yield return new WaitForSeconds(Time.deltaTime);

        //演出再生中は処理をホールドする
        while(EventSequenceFunctions.GetInstance().isPlaying){    	

            yield return new WaitForSeconds(Time.deltaTime);
        }

    	//演出終了後、そのまま待機状態へ
        this.ChangeState("TitleIdleState");
    }
    
    void Update()
    {
        //イベントプレイ中に
        if(IsEnableFastForwardMode()){

            // GetTouch(0) is reached only when IsEnableFastForwardMode has found touchCount above
            // zero.
            TouchPhase tp = UnityEngine.Input.GetTouch(0).phase;

            if(!App.GetInstance().IsFastForwardMode()){

                // A touch that has only just begun or ended does not start fast-forward.
                if(tp == TouchPhase.Moved || tp == TouchPhase.Stationary)
                {
                    App.GetInstance().SetFastForwardMode(true, ()=>{

                        //早送り関連の付帯処理
                        RoomViewController.GetInstance().SetActiveRoomFastForwardObject(true);
                    },3f, 3f, 3f);//3.0に当たる
                }
            }

        }else{

            // Turning it off needs no touch: lifting the finger or the event disallowing
            // fast-forward is enough, and the values drop from 3 back to 1.
            if(App.GetInstance().IsFastForwardMode()){//高速表示→通常戻りはタッチ無しでOK

                App.GetInstance().SetFastForwardMode(false, ()=>{
                                    
                    //早送り関連の付帯処理
                    RoomViewController.GetInstance().SetActiveRoomFastForwardObject(false);
                },1f,1f,1f);//3.0→1.0
            }
        }
    }

    /// <summary>
    /// イベント中に1点でもTouchしていたら高速再生に切り替える状態 = true
    /// </summary>
    private bool IsEnableFastForwardMode(){
        //プレイアブル終了まで到達した or 早送り禁止ルールな局面

        if(EventSequenceFunctions.GetInstance() == null || !EventSequenceFunctions.GetInstance().isEnableEventFastForwardMode){
            return false;
        }


        //イベントが演奏中、かつフラグが動いていたら、早送り状態へ   
        return ( UnityEngine.Input.touchCount>0 );
    }
}
