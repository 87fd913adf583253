/*
 * Runs a shorter content check covering master update, version, privilege, maintenance and
 * contents checks. When nothing needs updating it dispatches the Lua room-change event, and when
 * the master was updated it reloads the scene.
 */
using UnityEngine;

// TitleState
// ├ TitleNextState
// └ TitleChangeRoomState
// 　└マスターなどを更新して、roomに移動する
public class TitleNextState : StateMachine  {

    public TitleNextState(){
    }

    protected override void EvStateEnter(){

        this.ConnectMasterLuaRequest();
    }

    protected override void EvStateExit(){
        //nop
    }
    

    private void ConnectMasterLuaRequest(){

        // Any result other than Complete or ReturnToTitle leaves this state as it is. The call
        // passes false, where TitleLoadMasterState passes true and asks for more checks.
        App.GetInstance().UpdateAppContentsRequest((App.eResult result) =>{

            // マスター再取得の必要が無い場合（アプリバージョンの差分など無い場合）
            if(result == App.eResult.Complete){

                this.PlayChangeRoomEvent();
            }

            // マスター更新した場合はリロード
            else if(result == App.eResult.ReturnToTitle){

                App.GetInstance().ReloadScene();
            }            


        },
            false,
            App.eRequest.UpdateMaster,
            App.eRequest.VersionCheck,
            App.eRequest.PrivilegedCheck,
            App.eRequest.MaintenanceCheck,
            App.eRequest.UpdateContentsCheck
            );
    }

    // ルーム移動イベントを発行
    private void PlayChangeRoomEvent()
    {
        MelteRen.GetInstance().luaContext.doString("DispatchEvent('TitleEvent.title_change_room_request')");
    }
}
