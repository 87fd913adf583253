/*
 * On entry, asks App to run the listed update requests, in the order given: master data, version,
 * privileged, maintenance, contents and announcement checks. It then routes on the result.
 * Complete goes to RoomNewsState when a forced announcement is pending, and to RoomIdleState
 * otherwise. ReturnToTitle reloads the scene. Any other result leaves this state as it is.
 */
using UnityEngine;

public class RoomConnectState : StateMachine
{
	// Use this for initialization
	//======================================================
	// 開始時に呼ばれるメソッド
	//======================================================
	protected override void EvStateEnter()
	{
		ConnectMasterLuaRequest();
	}
	
	//======================================================
	// 終了時に呼ばれるメソッド
	//======================================================
	protected override void EvStateExit()
	{
	}

	
	//===================================================
	// マスターデータ、Luaファイルをサーバーからダウンロード
	//===================================================
	private void ConnectMasterLuaRequest()
	{
		App.GetInstance().UpdateAppContentsRequest((result) => {

			if (result == App.eResult.Complete) {
				// The false argument is passed straight to PlayerParamsManager. Only a true answer
				// diverts startup to the news state.
				if (PlayerParamsManager.GetInstance().IsAnnouncementForce(false)) {
					// 強制お知らせ 
					this.ChangeState("RoomNewsState");
				} else {
					// 強制アナウンスがなければ通常起動  
					this.ChangeState("RoomIdleState");
				}

			}else if( result == App.eResult.ReturnToTitle ){
				// リトライする
				App.GetInstance().ReloadScene();
				return;
			}
		}, false, new App.eRequest[]{
			App.eRequest.UpdateMaster, App.eRequest.VersionCheck, App.eRequest.PrivilegedCheck,
			App.eRequest.MaintenanceCheck, App.eRequest.UpdateContentsCheck, App.eRequest.ShowAnnouncement
		});
	}

}
