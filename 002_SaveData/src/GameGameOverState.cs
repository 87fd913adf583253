/*
 * Ends the run as game over. It stops sound, cancels any item choice and disables the inventory.
 * If the challenge mission has failed, the failure view is shown first and PlayGameOver is passed
 * as its callback. The game-over animation then saves the player's gold and returns to the room
 * with a small reward.
 */
using UnityEngine;

/// <summary>
/// ゲームオーバー：（チャレンジミッション失敗の表示の後）ゲームオーバー演出をして、少ない報酬で部屋へ戻る
/// </summary>
public class GameGameOverState : StateMachine
{
	protected override void EvStateEnter()
	{
		GameState gameState = GameState.GetInstance();

		DRAudioManager.GetInstance().StopAllMultipleLoopSE();
		DRAudioManager.GetInstance().StopLoopSE();
		// アイテム選択のキャンセル
		gameState.CancelUseInventoryItem();
		gameState.StopCurrentFloorBGM( false );
		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);

		// Escape and warp states also route here on mission failure, so this result decides
		// whether the failure view comes before the game-over animation.
		if( gameState.challengeMissionResult == GameState.eChallengeMissionResult.Failure )
		{
			GameViewController.GetInstance().ShowChallengeMissionFailedView( PlayGameOver, gameState.currentChallengeMissionData, null, null );
		}
		else
		{
			PlayGameOver();
		}
	}

	private void PlayGameOver()
	{
		GameViewController.GetInstance().GetGameUIView().PlayGameOver( OnFinishedGameOver );
	}

	private void OnFinishedGameOver()
	{
		// 終了時所持GPを保存
		PlayerParamsManager.GetInstance().gameGp = GameState.GetInstance().GetPlayer().gold;
		GameState.GetInstance().ReturnRoomState( "smallreward" );
	}
}
