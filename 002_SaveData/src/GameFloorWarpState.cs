/*
 * Warps to a warp floor at a skill's request, reusing the floor-clear exit with its own entry and
 * LoadNextFloor. Entry runs the same challenge mission check as an escape, where a failure goes to
 * game over. Otherwise it stops the BGM and plays the warp animation. The animation's callback
 * starts LoadNextFloor, which marks the floor as a warp floor and reloads the map. The warp effect
 * is left on screen for GameFloorStartState to remove.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ワープ（スキルのワープ要求）：ワープ演出の後、ワープフロアを読み込む。ワープの演出はフロア開始で明ける
/// </summary>
public class GameFloorWarpState : GameFloorClearState
{
	protected override void EvStateEnter()
	{
		GameState gameState = GameState.GetInstance();

		GameViewController.GetInstance().GetPlayerView().SetQuickIdleAnimation(false);
		DRAudioManager.GetInstance().StopAllMultipleLoopSE();

		// アイテム選択のキャンセル
		gameState.CancelUseInventoryItem();
		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);

		// チャレンジミッション達成状態更新（ワープで抜けると全フロア完全クリアは失敗）
		gameState.UpdateChallengeMissionResult();
		if( gameState.challengeMissionResult == GameState.eChallengeMissionResult.Failure )
		{
			StartCoroutine( ChangeGameOverState() );
			return;
		}

		gameState.StopCurrentFloorBGM( false );
		DRAudioManager.GetInstance().StopLoopSE();

		// LoadNextFloor starts only from the animation's completion callback, so the floor is
		// swapped behind the finished warp effect.
		gameState.PlayWarpAnimation(() =>
		{
			StartCoroutine(LoadNextFloor());
		});
	}

	/// <summary>ワープフロアを読み込む（フロア数はそのまま、クリアすると次の通常フロアへ）</summary>
	protected override IEnumerator LoadNextFloor()
	{
		yield return new WaitForSeconds(loadNextFloorInterval);

		GamePlayer player = GameState.GetInstance().GetPlayer();
		// Only the floor type changes and player.floor keeps its value; clearing specialFloorID
		// keeps master lookups from treating the warp floor as a special floor.
		player.floorType = MapLoader.eFloorType.Warp;
		player.specialFloorID = null;

		// The current floor's objects are destroyed before GameLoadMapState builds the warp floor.
		GameViewController.GetInstance().DestroyFloorObject();
		ChangeState("GameLoadMapState");
	}
}
