//! コンティニューショップ状態
public class GameContinueShopState : BaseShopState
{
	// 初期化
	public GameContinueShopState()
	{
	}
	
	//! 状態開始
	protected override void EvStateEnter()
	{
		// The shop starts at its connect sub-state and returns to the rice ball check; the
		// inventory panel is the target object.
		nextSubStateName = "GameContinueShopConnectState";
		returnStateName = "GameContinueCheckRiceBallState";
		
		targetObject = GameViewController.GetInstance().GetUIInventryPanel().gameObject;
		base.EvStateEnter();
	}
	
	//! 前の状態に戻る
	public override void ReturnPreviousState()
	{
		base.ReturnPreviousState();
	}
}
