/*
 * Starts a floor in three chained steps: entry setup, an optional warp-effect removal, then an
 * optional danger warning. Each step hands control to the next through a callback. The flags
 * skip-start, skill-reload and resurrection-save are read from GameState and decide whether the
 * entry event, the Enter animation and the warning play. The chain ends by polling until the event
 * sequence stops, then switching to GameDragLineState.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// フロア開始：中断からの再開を準備し、フロア進入イベント・BGM・ワープ明け・危険フロアの演出の後にドラッグ状態へ
/// </summary>
public class GameFloorStartState : StateMachine
{
	protected override void EvStateEnter()
	{
		GameState gameState = GameState.GetInstance();
		GamePlayer player = gameState.GetPlayer();

		// 移動中の中断データから再開する場合は、保存した線でチャージを再開する（GameDragLineStateが読む）
		if (gameState.isResurrectionSaveData)
		{
			gameState.isResumeChargePlayerRequest = true;
		}

		// 開始演出を省く再開とスキルによる読み直しでは、フロア進入イベントを起こさない
		bool isPlayFloorStart = !gameState.isSkipFloorStartAnimRequest && !gameState.isSkillReloadFloor;
		// The skip request is consumed on read, so it affects only this one entry;
		// isSkillReloadFloor is not reset here.
		gameState.isSkipFloorStartAnimRequest = false;
		if (isPlayFloorStart)
		{
			MelteRen.GetInstance().ChangeFloor(PlayerParamsManager.GetInstance().dungeonID, player.floor);
		}

		// LoadFloorで隠したプレイヤーを出す（開始演出では入場アニメーション）
		PlayerView playerView = GameViewController.GetInstance().GetPlayerView();
		playerView.SetActiveSprite(true);
		if (isPlayFloorStart)
		{
			playerView.PlayAnimation(PlayerView.eAnim.Enter, null, true);
		}

		gameState.PlayCurrentFloorBGM();

		// ワープの演出が残っていれば明ける
		if (gameState.IsExistWarpEffect())
		{
			// The danger warning waits for the warp effect removal to finish, so the warning never
			// plays while the warp effect is still up.
			gameState.RemoveWarpAnimation(() =>
			{
				PlayFloorDanger(isPlayFloorStart);
			});
		}
		else
		{
			PlayFloorDanger(isPlayFloorStart);
		}
	}

	/// <summary>危険フロアなら警告を出してからドラッグ状態へ</summary>
	private void PlayFloorDanger(bool isPlayFloorStart)
	{
		GamePlayer player = GameState.GetInstance().GetPlayer();
		DungeonsMasterData dMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();
		int floor = player.GetCurrentFloor();
		// The danger check runs only when the start is played, so resumed and skill-reloaded
		// floors go straight on to the drag state.
		if (isPlayFloorStart && dMasterData.IsCurrentFloorDanger(floor, player.floorType, player.specialFloorID))
		{
			string prefName = dMasterData.GetCurrentFloorDangerPrefName(floor, player.floorType, player.specialFloorID);
			// An empty prefab name gets the generic warning; a named prefab gets the floor's own
			// unique warning.
			if (string.IsNullOrEmpty(prefName))
			{
				GameViewController.GetInstance().GetGameUIView().PlayFloorDanger(OnFinishedFloorStart);
			}
			else
			{
				GameViewController.GetInstance().GetGameUIView().PlayFloorDangerUnique(OnFinishedFloorStart, prefName);
			}
		}
		else
		{
			OnFinishedFloorStart();
		}
	}

	private void OnFinishedFloorStart()
	{
		StartCoroutine(ChangeDragLineState());
	}

	/// <summary>フロア進入イベントが終わるのを待ってドラッグ状態へ</summary>
	private IEnumerator ChangeDragLineState()
	{
		// Polls once per frame, so the drag state starts only after EventSequenceFunctions reports
		// that nothing is playing, however long the entry event lasts.
		while (EventSequenceFunctions.GetInstance().isPlaying)
		{
			yield return null;
		}
		ChangeState("GameDragLineState");
	}
}
