//! コンティニューショップ待機状態
public class GameContinueShopIdleState : BaseShopIdleState
{
	// 初期化
	public GameContinueShopIdleState()
	{
	}
	
	//! 状態開始
	protected override void EvStateEnter()
	{
		// Names the purchase state as the base class's next state.
		nextStateName = "GameContinueShopPurchaseState";
		base.EvStateEnter();
	}
}
