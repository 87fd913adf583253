//! コンティニューショップ購入後の状態
public class GameContinueShopPurchaseState : BaseShopPurchaseState
{
	// 初期化
	public GameContinueShopPurchaseState()
	{
	}
	
	//! 状態開始
	protected override void EvStateEnter()
	{
		nextStateName = "GameContinueShopIdleState";
		base.EvStateEnter();
	}
	
	//! 課金完了コールバック
	public override void EvOnPurchased(EventContext context)
	{
		//おにぎりの所持数を確認する
		int curRiceBall = PlayerParamsManager.GetInstance().getRiceBall();
		// With a rice ball now held, the modal is removed and the shop returns to the rice ball
		// check to spend it; with none, it goes back to idle.
		if (curRiceBall > 0) 
		{
			DialogController.GetInstance().dialogUI.RemoveModal();
			GameContinueShopState parent = GetParentStateMachine() as GameContinueShopState;
			// 親ステートマシンに状態を通知
			parent.ReturnPreviousState();
		}
		else
		{
			ChangeState(nextStateName);
		}
	}
	
	//! 課金失敗コールバック
	public override void EvOnInAppPurchaseError(EventContext context)
	{
		//リストの呼び出しの状態に変える
		ChangeState(nextStateName);
	}
}
