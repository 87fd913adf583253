/*
 * Handles a skip door. After exit it hides the player and plays the skip door's closing and closed
 * animations. Under a white overlay it then switches to the normal floor type, sets the floor from
 * the door's object ID (capped at the floor maximum) and reloads the map.
 */
using UnityEngine;
using System.Collections;

public class GameFloorSkipState : GameFloorClearState
{
	public GameFloorSkipState()
		: base()
	{
	}

	protected override void OnFinishExit()
	{
		// Action番でキャラの歩きアニメは止めている

		// プレイヤー非表示
		GameViewController.GetInstance().GetPlayerView().SetActiveSprite(false);
		
		// The skip door is found by the current tile's objectID, the same key that later gives the
		// target floor.
		TileInfo currentTileInfo = GameState.GetInstance().GetCurrentTileInfo();

		// スキップ用の扉を表示
		GameViewController.GetInstance().GetMapView().GetSkipDoorView(currentTileInfo.objectInfo.objectID).PlayAnimation( 
			DoorView.eAnim.Closing,
			OnFinishCloseDoor,
			int.MinValue
		);
	}

	// 扉閉じきった
	protected  override void OnFinishCloseDoor()
	{
		TileInfo currentTileInfo = GameState.GetInstance().GetCurrentTileInfo();
		// The closed animation has no callback; the overlay starts alongside it and drives the
		// next step.
		GameViewController.GetInstance().GetMapView().GetSkipDoorView(currentTileInfo.objectInfo.objectID).PlayAnimation( 
			DoorView.eAnim.Close, 
			null,
			int.MinValue
		);
		
		DRAudioManager.GetInstance().PlaySE("dungeon_doorclose", null);

		// 念のため白背景かぶせる
		float duration = 0.5f;
		GameState.GetInstance().PlayOverlayAnimation(0f, 0f, 0f, duration, 0f,
			() =>
			{
				StartCoroutine(LoadSkipFloor());
			}, "Show");
	}
	
	protected IEnumerator LoadSkipFloor()
	{
		yield return new WaitForSeconds(loadNextFloorInterval);

		// The forced-clear flag is cleared before the new floor loads.
		GameState.GetInstance().isForceFloorClear = false;

		// 特別フロアをクリアして次の通常フロアに行くパターンの時があるのでここで強制的に通常フロアへ移行する
		GameState.GetInstance().GetPlayer().specialFloorID = null;
		GameState.GetInstance().GetPlayer().floorType = MapLoader.eFloorType.Normal;
		
		// 現在のタイル情報を取得(スキップ用の扉のタイルで止まっているので)
		TileInfo currentTileInfo = GameState.GetInstance().GetCurrentTileInfo();

		//スキップ用の数をオブジェクトIDから取得
		int skipFloorCount = int.Parse(currentTileInfo.objectInfo.objectID);

		// スキップ先のフロアをセットする（最大フロアを超えない）
		int nextFloor = Mathf.Min(skipFloorCount, GameState.GetInstance().GetCurrentFloorMax());
		GameState.GetInstance().GetPlayer().SetFloor(nextFloor);
		GameViewController.GetInstance().DestroyFloorObject();
		ChangeState("GameLoadMapState");
	}
}
