/*
 * Spends a rice ball to continue, or offers the shop when none are held. With zero, a dialog leads
 * to GameContinueShopState or to the give-up recheck. With some, one is deducted, the death reason
 * and the spend are tracked, and the count is read back. A read-back of -1 sets a bad access
 * purchase state and asks the parent for game over. Any other count restores HP, rolls and saves a
 * new seed, and moves on to the eating animation.
 */
using UnityEngine;

//! コンティニューおにぎり所持数判定状態
public class GameContinueCheckRiceBallState : StateMachine
{
	// 初期化
	public GameContinueCheckRiceBallState()
	{
	}
	
	//! 状態開始
	protected override void EvStateEnter()
	{
		CheckRiceBall();
	}
	
	//! 状態終了
	protected override void EvStateExit()
	{
	}
	
	//! おにぎりチェック
	private void CheckRiceBall()
	{
		int curRiceBall = PlayerParamsManager.GetInstance().getRiceBall();
		if (curRiceBall == 0)
		{
			string confirmText = LocalizedStringManager.GetInstance().getLocalizedString( "Game_DungeonLose_Shop_003" );

			// Yes opens the continue shop; No goes to the give-up recheck.
			DialogController.GetInstance().ShowCommonSelectWindow( GameViewController.GetInstance().GetUiDialogPanel(), 
			                                                      confirmText, "center", -175,
			                                                      () =>
			{
				DRAudioManager.GetInstance().PlaySE( "system_button_possitive" );
				DialogController.GetInstance().HideCommonWindow();
				ChangeState( "GameContinueShopState" );
			}, () =>
			{
				DRAudioManager.GetInstance().PlaySE( "system_button_negative" );
				DialogController.GetInstance().HideCommonWindow();
				ChangeState( "GameContinueReCheckResurrectionState" );
			}, true, false);
		}
		else
		{
			// おにぎり消費
			PlayerParamsManager.GetInstance().updateRiceBall( -1, false,
				SaveData.UserItem.eLogType.L.ToString(),
				SaveData.UserItem.eLogFrom.Con.ToString()
			);

			// おにぎり死亡判定.
			var deadReason = GameState.GetInstance().GetPlayer().status.damageInfo.GetDeadReason();
			Debug.Log("@@@ [METAPS]: TrackEvent( continue_by, " + deadReason + " )");
			MetapsAnalyticsScript.TrackEvent("continue_by", deadReason);

			Debug.Log("@@@ [METAPS]: TrackSpend( onigiri, continue, 1 )");
			MetapsAnalyticsScript.TrackSpend("onigiri", "continue");

			// 個数をチェック
			RoomViewController.GetInstance().statusView.updateRiceBallView();
			curRiceBall = PlayerParamsManager.GetInstance().getRiceBall();
			// The count is read again after the deduction; -1 is handled as an error and ends the
			// run.
			if (curRiceBall == -1)
			{
				PlayerParamsManager.GetInstance().purchaseState = ePurchaseState.BAD_ACCESS_ERROR;
				GameContinueState parent = GetParentStateMachine() as GameContinueState;
				parent.ChangeGameOverStateRequest();
			}
			else
			{
				// HP回復
				GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
				playerStatus.ResetCurrentHP();

				// ステージ乱数を再設定
				GameState.GetInstance().randomSeedChargePlayer = Random.Range(-10000000, 10000000);
				GameState.GetInstance().SetRandomSeed(GameState.GetInstance().randomSeedChargePlayer);
				GameState.GetInstance().UpdateDungeonSaveLuaText(GameState.GetInstance().GetCurrentDragIndexArray() != null);
				PlayerParamsManager.GetInstance().Save();

				// かじる状態へ変更.
				ChangeState("GameContinueEatRiceBallState");
			}
		}
	}
}
