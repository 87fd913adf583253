/*
 * Flashes the continue view, hides the rice ball and shows a message, then moves to
 * GameContinueResurrectionState when the message closes.
 */
using UnityEngine;

//! おにぎりをかじる時の状態
public class GameContinueEatRiceBallState : StateMachine
{
	// 初期化
	public GameContinueEatRiceBallState()
	{
	}
	
	//! 状態開始
	protected override void EvStateEnter()
	{
		PlayEatRiceBallAnimation();
	}
	
	//! 状態終了
	protected override void EvStateExit()
	{
	}
	
	//! かじるアニメーションを再生する
	private void PlayEatRiceBallAnimation()
	{
		// メッセージ表示
		ContinueView cView = GameViewController.GetInstance().GetContinueView();
		cView.flash.SetActive(true);
		cView.riceBallObj.SetActive(false);

		string[] continueWords = { LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonLose_Shop_001") };

		GameViewController.GetInstance().ShowDialogWindow(continueWords, "bottom", () =>
		{
			ChangeState("GameContinueResurrectionState");
		});
	}
}
