/*
 * Asks a dead player whether to give up. Event dungeons use a different message ID. Yes fades out
 * the rice ball and asks the parent for game over. No returns to
 * GameContinueCheckResurrectionState, so the two states can alternate.
 */
using UnityEngine;

//! コンティニュー復活再判定状態
public class GameContinueReCheckResurrectionState : StateMachine
{
	// 初期化
	public GameContinueReCheckResurrectionState()
	{
	}

	//! 状態開始
	protected override void EvStateEnter()
	{
		ReCheckResurrection();
	}
	
	//! 状態終了
	protected override void EvStateExit()
	{
	}
	
    //! 復活再判定
	private void ReCheckResurrection()
	{
		string gameOverOKokesaMessageID = "Game_DungeonLose_Shop_002";

		// イベントダンジョン降参時はメッセージを変更
		{
			string dungeonID = PlayerParamsManager.GetInstance().dungeonID;
			// ダンジョンテーブルの取得
			DungeonsMasterData dungeonMaster = DungeonsMasterManager.GetInstance().GetMasterData(dungeonID);

			// A missing dungeon master keeps the default message.
			if (dungeonMaster != null && dungeonMaster.isEvent)
			{
				// イベントなので、メッセージを変えます。
				gameOverOKokesaMessageID = "Game_DungeonLose_Shop_007";
			}
		}

		ContinueView cView = GameViewController.GetInstance().GetContinueView();

		DialogController.GetInstance().ShowCommonSelectWindow( GameViewController.GetInstance().GetUiDialogPanel(), LocalizedStringManager.GetInstance().getLocalizedString(gameOverOKokesaMessageID),
				"center", -175, () =>
				{
                    DRAudioManager.GetInstance().PlaySE( "system_button_possitive" );
                    
                    // おにぎりを消去
				    TweenAlpha[] tweenAlpha = cView.riceBallObj.GetComponentsInChildren<TweenAlpha>();
				    if( tweenAlpha != null )
				    {
					    foreach( TweenAlpha tween in tweenAlpha )
					    {
						    // Only tweens in group 1 are reset and played forward, fading the rice
						    // ball out.
						    if( tween.tweenGroup == 1 )
						    {
							    tween.enabled = true;
							    tween.ResetToBeginning();
							    tween.PlayForward();
						    }
					    }
				    }
				    DialogController.GetInstance().HideCommonWindow();

				    // コンティニューさせない
				    GameContinueState parent = GetParentStateMachine() as GameContinueState;
				    // The parent changes to game over after a one-frame wait.
				    parent.ChangeGameOverStateRequest();
				}, () =>
				{
                    DRAudioManager.GetInstance().PlaySE( "system_button_negative" );
                    DialogController.GetInstance().HideCommonWindow();
                    ChangeState( "GameContinueCheckResurrectionState" );},
				true, false);
	}
}
