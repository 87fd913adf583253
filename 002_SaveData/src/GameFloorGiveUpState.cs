/*
 * Gives up the dungeon after the end button has been confirmed. It stops sound, cancels any item
 * choice and disables the inventory. After a short overlay animation it saves the player's gold
 * and returns to the room with a middle reward.
 */
using UnityEngine;

/// <summary>
/// ダンジョンをあきらめる（終了ボタンで確認済み）：画面を閉じて、途中で出た報酬で部屋へ戻る
/// </summary>
public class GameFloorGiveUpState : StateMachine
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

		float duration = 0.5f;
		// The gold save and room return run only in the completion callback, so the state change
		// waits for the 0.5 second overlay animation to finish.
		gameState.PlayOverlayAnimation(0f, 0f, 0f, duration, 0f,
			() =>
			{
				// 終了時所持GPを保存
				PlayerParamsManager.GetInstance().gameGp = GameState.GetInstance().GetPlayer().gold;
				GameState.GetInstance().ReturnRoomState( "middlereward" );
			}, "Show");
	}
}
