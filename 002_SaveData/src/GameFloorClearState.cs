/*
 * Runs the floor-clear sequence as a chain of callbacks. EvStateEnter resets items, the gauge and
 * the UI, then either goes to game over on a failed challenge mission or plays the clear banner.
 * OnFinishedFloorClear, OnFinishExit and OnFinishCloseDoor follow in turn. LoadNextFloor then ends
 * the dungeon or advances the floor and switches to GameLoadMapState, and subclasses override the
 * virtual steps.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// フロアクリア演出：クリア表示 → プレイヤー退場 → 扉が閉まる → 次のフロアを読み込む（最後のフロアならダンジョンクリア）
/// </summary>
public class GameFloorClearState : StateMachine
{
	/// <summary>次のフロアを読み込むまでの間隔</summary>
	[SerializeField]
	protected float loadNextFloorInterval = 0.5f;

	public GameFloorClearState()
	{
	}

	protected override void EvStateEnter()
	{
		//アイテムエラー回避
		PlayerParamsManager.GetInstance().SetUseUserItemsBackUp(true);

		// This runs first, so the history includes this floor's guerrilla floors even when the run
		// ends in game over below.
		UpdateGuerrillaFloorIDHistory();

		GameViewController.GetInstance().GetPlayerView().SetQuickIdleAnimation(false);
		GameViewController.GetInstance().GetPlayerView().RemoveAllPhaseChangeAnimation(false);
		DRAudioManager.GetInstance().StopAllMultipleLoopSE();

		// アイテム選択のキャンセル
		GameState.GetInstance().CancelUseInventoryItem();

		// フロワークリアボーナス
		GameState.GetInstance().GetPlayer().AddFloorClearBonus(false);

		GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(false);

		// スペシャルゲージ最大のまま次のフロアへ行かない
		GameState.GetInstance().ResetSpecialPower();
		// The star view can be absent, so it is checked for null before use.
		if( GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView() != null )
		{
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().SetEnabledStar( false );
		}

		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);

		// チャレンジミッション達成状態更新
		GameState.GetInstance().UpdateChallengeMissionResult();
		// Checked after the bonus and gauge reset but before the BGM stops; on failure none of the
		// exit animations run.
		if( GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure )
		{
			StartCoroutine( ChangeGameOverState() );
			return;
		}

		GameState.GetInstance().StopCurrentFloorBGM( false );
		DRAudioManager.GetInstance().StopLoopSE();

		GameViewController.GetInstance().GetGameUIView().PlayFloorClear(OnFinishedFloorClear);
	}

	protected override void EvStateExit()
	{
		// 入る時のSetUseUserItemsBackUp(true)と対
		PlayerParamsManager.GetInstance().SetUseUserItemsBackUp(false);
	}

	/// <summary>
	/// このフロアに出たゲリラフロアを履歴に残す（同じゲリラフロアを続けて出さない・出現数の上限に数える）
	/// </summary>
	protected void UpdateGuerrillaFloorIDHistory()
	{
		GameState gameState = GameState.GetInstance();
		string specialFloorID = gameState.GetPlayer().specialFloorID;
		// Only IDs containing "Guerrilla" are added, and each at most once.
		if( !string.IsNullOrEmpty( specialFloorID ) && specialFloorID.Contains( "Guerrilla" ) && !gameState.guerrillaFloorIDHistoryList.Contains( specialFloorID ) )
		{
			gameState.guerrillaFloorIDHistoryList.Add( specialFloorID );
		}

		TileInfo[,] mapData = gameState.GetCurrentMapData();
		// Every Guerrilla tile with an object ID then adds its ID without duplicates. A missing
		// map skips only this part.
		if( mapData == null ) return;
		foreach( TileInfo tileInfo in mapData )
		{
			if( tileInfo.type != TileInfo.eType.Guerrilla || tileInfo.objectInfo == null ) continue;
			string guerrillaFloorID = tileInfo.objectInfo.objectID;
			if( !string.IsNullOrEmpty( guerrillaFloorID ) && !gameState.guerrillaFloorIDHistoryList.Contains( guerrillaFloorID ) )
			{
				gameState.guerrillaFloorIDHistoryList.Add( guerrillaFloorID );
			}
		}
	}

	/// <summary>クリア表示が終わったらプレイヤーが退場する</summary>
	protected void OnFinishedFloorClear()
	{
		GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Exit, OnFinishExit, false);
	}

	/// <summary>退場が終わったら扉を閉める</summary>
	protected virtual void OnFinishExit()
	{
		GameViewController.GetInstance().GetPlayerView().SetActiveSprite(false);
		GetCurrentDoorView().PlayAnimation(DoorView.eAnim.Closing, OnFinishCloseDoor, int.MinValue);
	}

	/// <summary>扉が閉まったら白背景をかぶせて次のフロアへ</summary>
	protected virtual void OnFinishCloseDoor()
	{
		GetCurrentDoorView().PlayAnimation(DoorView.eAnim.Close, null, int.MinValue);
		DRAudioManager.GetInstance().PlaySE("dungeon_doorclose", null);

		float duration = 0.5f;
		// LoadNextFloor starts only after the 0.5 s overlay animation completes.
		GameState.GetInstance().PlayOverlayAnimation(0f, 0f, 0f, duration, 0f,
			() =>
			{
				StartCoroutine(LoadNextFloor());
			}, "Show");
	}

	/// <summary>プレイヤーが立っている扉</summary>
	protected DoorView GetCurrentDoorView()
	{
		MapView mapView = GameViewController.GetInstance().GetMapView();
		TileInfo currentTileInfo = GameState.GetInstance().GetCurrentTileInfo();
		if( currentTileInfo != null )
		{
			// objectID is null for tiles without objectInfo and is passed on as null to the
			// Special and Skip lookups.
			string objectID = currentTileInfo.objectInfo == null ? null : currentTileInfo.objectInfo.objectID;
			switch( currentTileInfo.type )
			{
			case TileInfo.eType.Special:	return mapView.GetSpecialDoorView(objectID);
			case TileInfo.eType.Escape:		return mapView.GetEscapeDoorView();
			case TileInfo.eType.Skip:		return mapView.GetSkipDoorView(objectID);
			case TileInfo.eType.Guerrilla:	return mapView.GetGuerrillaDoorView();
			case TileInfo.eType.Elevator:	return mapView.GetElevatorDoorView();
			}
		}
		// Any other tile type, or no current tile at all, falls back to the goal door.
		return mapView.GetGoalDoorView();
	}

	/// <summary>次のフロアを読み込む。最後のフロアならダンジョンクリアで部屋へ戻る</summary>
	protected virtual IEnumerator LoadNextFloor()
	{
		yield return new WaitForSeconds(loadNextFloorInterval);

		GameState gameState = GameState.GetInstance();
		GamePlayer player = gameState.GetPlayer();
		gameState.isForceFloorClear = false;

		// Example: with a floor max of 10, clearing floor 10 saves the gold and returns to the
		// room instead of loading floor 11.
		if( player.GetCurrentFloor() >= gameState.GetCurrentFloorMax() )
		{
			// 終了時所持GPを保存
			PlayerParamsManager.GetInstance().gameGp = player.gold;
			gameState.ReturnRoomState("bigreward");
			yield break;
		}

		// A special floor with an ID advances its own counter. Every other case, including a warp
		// special floor with a null ID, advances the main floor and returns to a normal floor.
		if( player.floorType == MapLoader.eFloorType.Special && !string.IsNullOrEmpty(player.specialFloorID) )
		{
			player.AddSpecialFloor();
		}
		else
		{
			player.AddFloor();
			// ワープ先のフロアを抜けたら通常のフロアへ戻る
			player.floorType = MapLoader.eFloorType.Normal;
			player.specialFloorID = null;
		}
		// 落とし穴で落ちたフロアは完全クリアボーナスに数えない
		if( gameState.isPitfallFloor )
		{
			gameState.isPitfallFloor = false;
			// Runs after the floor has been advanced above, so it receives player.floor as it
			// stands after that advance.
			player.UpdatePitfallFloorIndexes( player.floor );
		}
		// 今のフロアのオブジェクトを消してから読み込む
		GameViewController.GetInstance().DestroyFloorObject();
		ChangeState("GameLoadMapState");
	}

	/// <summary>チャレンジミッション失敗でゲームオーバーへ</summary>
	protected IEnumerator ChangeGameOverState()
	{
		// Waits the same interval as a normal floor load before switching to game over.
		yield return new WaitForSeconds(loadNextFloorInterval);
		ChangeState("GameGameOverState");
	}
}
