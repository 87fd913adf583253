/*
 * Sets up the shared shop base state for the title screen: the first child state, the state to
 * return to, and the panel it attaches to. All three are set before the base enter reads them.
 */
using UnityEngine;

// TitleState
// └ TitleShopState
// 　└ RoomShopConnectState → RoomShopIdleState → RoomShopPurchaseState (村と同じ商店の子ステート)
public class TitleShopState : BaseShopState
{
	protected override void EvStateEnter()
	{
		nextSubStateName = "RoomShopConnectState";
		// 閉じたらタイトルの待機に戻る
		returnStateName = "TitleIdleState";
		targetObject = RoomViewController.GetInstance().roomContentsMenuPannelPref;
		base.EvStateEnter();
	}
}
