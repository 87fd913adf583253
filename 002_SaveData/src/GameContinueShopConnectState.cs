//! コンティニューショップ接続状態
public class GameContinueShopConnectState : BaseShopConnectState
{
	// 初期化
	public GameContinueShopConnectState()
	{
	}
	
	//! 状態開始
	protected override void EvStateEnter()
	{
		// After connecting, the base class moves to idle with the rice ball items.
		nextStateName = "GameContinueShopIdleState";
		shopItemType = ShopView.eShopItemType.RICE;
		base.EvStateEnter();
	}
}
