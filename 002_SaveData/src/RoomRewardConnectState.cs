/// <summary>
/// ホーム画面->報酬画面->コネクト.
/// </summary>
public class RoomRewardConnectState : StateMachine
{
	protected override void EvStateEnter()
	{
		ConnectTimerAPIRequest();
	}

	protected override void EvStateExit()
	{
	}
	
	// タイマーアクセス
	private void ConnectTimerAPIRequest()
	{
		// Complete moves the parent, which must be a RoomRewardState, to its idle state.
		// ReturnToTitle reloads the scene, and any other result leaves this state as it is.
		App.GetInstance().UpdateAppContentsRequest((_result) => {

			// 全APIが完了した時.
			if(_result == App.eResult.Complete)
			{
				var state = GetParentStateMachine() as RoomRewardState;
				state.ChangeIdleState();
			}
			// 失敗した時.
			else if(_result == App.eResult.ReturnToTitle)
			{
				App.GetInstance().ReloadScene();
			}
			
		}, false, new App.eRequest[]{
			App.eRequest.UpdateMaster,
			App.eRequest.VersionCheck,
			App.eRequest.PrivilegedCheck,
			App.eRequest.MaintenanceCheck,
			App.eRequest.UpdateContentsCheck,
			App.eRequest.FraudCheck,
			App.eRequest.ApologyCheck,
			App.eRequest.PresentCheck,
			App.eRequest.ShowAnnouncement,
		});
	}
}
