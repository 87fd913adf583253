/*
 * Leaves the dungeon through the escape door, reusing the inherited floor-clear exit without
 * showing the clear display. If re-checking the challenge mission marks it failed, the state goes
 * to game over instead. Otherwise the LoadNextFloor override waits, saves the player's gold as
 * gameGp and returns to the room with a middle reward, flagged as an escape.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 脱出の扉からダンジョンを出る：プレイヤーが扉から出て扉が閉まったら、途中で出た報酬（脱出）で部屋へ戻る
/// </summary>
public class GameFloorEscapeState : GameFloorClearState
{
	protected override void EvStateEnter()
	{
		GameState gameState = GameState.GetInstance();

		GameViewController.GetInstance().GetPlayerView().SetQuickIdleAnimation(false);
		DRAudioManager.GetInstance().StopAllMultipleLoopSE();

		// アイテム選択のキャンセル
		gameState.CancelUseInventoryItem();

		GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(false);
		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);

		// チャレンジミッション達成状態更新（脱出すると全フロア完全クリアは失敗）
		gameState.UpdateChallengeMissionResult();
		// This check comes right after the update, so an escape that breaks the mission leads to
		// game over; the early return also skips the BGM and loop stops below.
		if( gameState.challengeMissionResult == GameState.eChallengeMissionResult.Failure )
		{
			StartCoroutine( ChangeGameOverState() );
			return;
		}

		gameState.StopCurrentFloorBGM( false );
		DRAudioManager.GetInstance().StopLoopSE();

		// クリア表示は出さずにプレイヤーが退場する
		OnFinishedFloorClear();
	}

	/// <summary>扉が閉まったら部屋へ戻る</summary>
	protected override IEnumerator LoadNextFloor()
	{
		yield return new WaitForSeconds(loadNextFloorInterval);

		GameState gameState = GameState.GetInstance();
		// Cleared so that IsForceChangeStateRequest stops reporting a forced floor clear once the
		// dungeon is left.
		gameState.isForceFloorClear = false;

		// 終了時所持GPを保存
		PlayerParamsManager.GetInstance().gameGp = gameState.GetPlayer().gold;
		gameState.ReturnRoomState("middlereward");
		// ReturnRoomState has already switched states, so the current sub state here is the new
		// RoomState; the null check covers any other sub state.
		RoomState roomState = App.GetInstance().GetCurrentSubState() as RoomState;
		if( roomState != null ) roomState.isEscapeDungeon = true;
	}
}
