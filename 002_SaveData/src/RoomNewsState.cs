/// <summary>
/// お知らせファイル画面状態.
/// </summary>
public class RoomNewsState : BaseNewsState
{
	protected override void EvStateEnter()
	{
		// The return target and target object are set before the base entry runs. Backing out
		// plays a ready event first, and only otherwise uses the base return.
		returnStateName = "RoomIdleState";
		targetObject = RoomViewController.GetInstance().roomContentsMenuPannelPref;
		base.EvStateEnter();
	}

	// ひとつ前の画面に戻る
	public override void ReturnPreviousState()
	{
		if (SaveDataManager.GetInstance().EventControl.CheckEventReadyThenCall())
		{
			RoomViewController.GetInstance().ResetDuckSignal();
			RoomState.GetInstance().ResetPlayableEventName();
			ChangeState("RoomPlayPlayableEventState");
		}
		else
		{
			base.ReturnPreviousState();
		}
	}
}
