/*
 * Overrides only the final floor load of the normal clear. Instead of advancing the floor count,
 * it sends the player into the door's special floor; from a warp floor it goes to the warp special
 * floor.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 特殊フロアの扉でフロアクリア：扉の特殊フロアの1階へ。ワープフロアの扉からは専用ワープフロアへ
/// </summary>
public class GameFloorClearSpecialState : GameFloorClearState
{
	protected override IEnumerator LoadNextFloor()
	{
		yield return new WaitForSeconds(loadNextFloorInterval);

		GameState gameState = GameState.GetInstance();
		GamePlayer player = gameState.GetPlayer();
		gameState.isForceFloorClear = false;

		if( player.floorType == MapLoader.eFloorType.Warp )
		{
			player.floorType = MapLoader.eFloorType.WarpSpecial;
			player.specialFloorID = null;
		}
		else
		{
			// 立っている特殊フロアの扉のオブジェクトIDが特殊フロアID
			TileInfo currentTileInfo = gameState.GetCurrentTileInfo();
			player.floorType = MapLoader.eFloorType.Special;
			player.specialFloorID = currentTileInfo.objectInfo.objectID;
			// The special floor is always entered at its first floor.
			player.SetSpecialFloor(1);
		}

		GameViewController.GetInstance().DestroyFloorObject();
		ChangeState("GameLoadMapState");
	}
}
