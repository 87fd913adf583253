/*
 * Handles the player's arrival at the end of the path. A forced state change, a resurrection floor
 * clear or a failed mission skips the move. A living end-point monster on the next tile leads to
 * EncounterPenaltyRequest. Otherwise the player moves, OnGoalPlayerRequest runs, and the
 * ChangeNextState coroutine waits out any item description. It then picks one of game over, drag
 * line, warp, forced clear, special door, escape, skip, clear, perfect clear or penalty.
 */
using UnityEngine;
using System.Collections;

public class GameChargePlayerGoalState : StateMachine
{
	protected override void EvStateEnter ()
	{
		if(GameState.GetInstance().IsForceChangeStateRequest()
		||GameState.GetInstance().isResurrectionFloorClear
		|| GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure
		)
		{
			StartCoroutine(ChangeNextState());
			return;
		}

		// 目の前にまだ戦闘中のモンスターがいるか.
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		// Only a monster on the next tile that is alive and marked as an end point blocks the
		// goal; a dead one or a non-monster tile lets the move go ahead.
		if(!parent.IsArrivalGoal())
		{
			TileInfo nextTile = parent.GetNextTile();
			if(nextTile != null)
			{
				// 終点のモンスターが生きていたら、ペナルティをチェックする.
				TileEnemyInfo nextMonster = nextTile.objectInfo as TileEnemyInfo;
				if(nextMonster != null && !nextMonster.status.IsDead() && nextMonster.status.isEndPoint)
				{
					EncounterPenaltyRequest(nextMonster.status.isEnableEndPenalty);
					return;
				}
			}
		}

		// 目的のマスへ.
		MoveTo();
	}

	protected override void EvStateExit ()
	{
	}

	/// <summary>
	/// 次のマスまで歩く.
	/// </summary>
	protected void MoveTo()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		parent.MoveToPlayerNextPosition(OnComplete);
	}

	protected IEnumerator ChangeNextState()
	{
		// 宝箱からアイテムを開いているならば、終了を待つ.
		while(GameState.GetInstance().isShowItemDescription)
		{
			// Polls about once per frame until the item description closes, so no transition
			// starts while it is open.
			yield return new WaitForSeconds(Time.deltaTime);
		}

		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;

		if(GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
		{
			parent.ChangeState("GameGameOverState");
			yield break;
		}

		// 中だるみでドロップラインに入る準備をしたら.
		if(GameState.GetInstance().isForceDragLine)
		{
			// 座標系フロアスキル(プレイヤーの遷移状態へ戻す前に実行)
			GameState.GetInstance().MonstersPassiveFloorSkillRequest(0, ()=>
                                         {
				// The flag is cleared inside the skill callback, just before the drag-line state,
				// so a later goal does not take this branch again.
				GameState.GetInstance().isForceDragLine = false;

				// ドロップライン状態へ.
				parent.ChangeState("GameDragLineState");
			});
		}
		else
		{
			// 復活からのステージ突入の場合は、ステージ進行のカウントは回避.
			if(!GameState.GetInstance().isResurrectionFloorClear)
			{
				// 現在地のタイルのアニメーション再生
				parent.PlayCurrentTileAnimation();
				
				// 次のチャージ距離を指定.
				parent.UpdateCurrentDragColum();
				
				// 歩数を増やす.
				parent.UpdateWalkCount();
			}

			// サブタイプタイル(フレイム等)のチェックをする前に、ペナルティ用のインデックスのみ更新.
			GameState.GetInstance().UpdatePenaltyTileIndexArray();
			// 設置物を非表示にする
			GameViewController.GetInstance().GetMapView().SetActiveSubTypeTopObject(false);
			GameState.GetInstance().SetActiveSubTypeObjects(true);
			
			// 事前にパラメータ保持.
			TileInfo currentTileInfo = parent.GetCurrentTile();
			// The tile object ID, the player's special floor ID and the floor type are read before
			// any state change, for use in the door checks below.
			string specialFloorID = (currentTileInfo.objectInfo == null)? null : currentTileInfo.objectInfo.objectID;
			string currentSpecialFloorID = GameState.GetInstance().GetPlayer().specialFloorID;
			MapLoader.eFloorType currentFloorType = GameState.GetInstance().GetPlayer().floorType;

			// 強制フロアクリアスキル発動以外.
			if(!GameState.GetInstance().isForceFloorClear)
			{
				// 分岐先のドアの上に見えているテキストを消す.
				if(parent.IsSpecialDoor() || parent.IsEscapeDoor() || parent.IsSkipDoor())
				{
					if(parent.IsEscapeDoor())
					{
						GameViewController.GetInstance().GetMapView().GetEscapeDoorView().GetTextView().HideTextAnimation();
					}
					else if(parent.IsSkipDoor())
					{
						string skipFloorCountStr = (currentTileInfo.objectInfo == null)? null : currentTileInfo.objectInfo.objectID;
						if(!string.IsNullOrEmpty(skipFloorCountStr)) GameViewController.GetInstance().GetMapView().GetSkipDoorView(skipFloorCountStr).GetTextView().HideTextAnimation();
					}
				}
				else
				{
					if(GameViewController.GetInstance().GetMapView().IsActiveGoalDoor())
					{
						GameViewController.GetInstance().GetMapView().GetGoalDoorView().GetTextView().HideTextAnimation();
					}
				}
			}

			// 罠発動前に再度更新.
			GameState.GetInstance().UpdatePenaltyTileIndexArray();
			// The penalty tiles are refreshed again after the door texts are hidden, and this
			// array decides between clear and penalty.
			Vector2[] penaltyIndexes = GameState.GetInstance().GetPenaltyTileIndexArray();

			// ワープを行うならスルー.
			if(GameState.GetInstance().isWarpFloorRequest)
			{
				GameState.GetInstance().isWarpFloorRequest = false;
				parent.ChangeState("GameFloorWarpState");
			}
			// 強制フロアクリアスキルの場合.
			else if(GameState.GetInstance().isForceFloorClear)
			{
				parent.ChangeState("GameFloorClearState");
			}
			else
			{
				// 分岐先のドアがある.
				if(parent.IsSpecialDoor())
				{
					// ワープ床で来た場合は、同じ特殊フロアがあっても反応しない.
					if(currentFloorType == MapLoader.eFloorType.Warp
					   || string.IsNullOrEmpty(currentSpecialFloorID)
					   || currentSpecialFloorID != specialFloorID)
					{
						// The special clear happens if the player arrived by Warp floor, has no
						// special floor ID, or has a different one. For example, current "A", tile
						// "A" and a non-Warp floor type fall through to the escape, skip and clear
						// checks.
						parent.ChangeState("GameFloorClearSpecialState");
						yield break;
					}
				}

				if(parent.IsEscapeDoor())
				{
					parent.ChangeState("GameFloorEscapeState");
				}
				else if(parent.IsSkipDoor())
				{
					parent.ChangeState("GameFloorSkipState");
				}
				else if(penaltyIndexes == null || penaltyIndexes.Length == 0 || GameState.GetInstance().isResurrectionFloorClear)
				{
					// モンスターが全滅してなくても、自分のマスに被されば勝ち.
					// フロア上にいなければクリアに入る.
					if(!GameState.GetInstance().IsExistMonster(true))
					{
						// A perfect clear needs both no remaining monsters and a dungeon master
						// entry with a perfect reward item. Every other case becomes a normal
						// clear.
						string did = PlayerParamsManager.GetInstance().dungeonID;
						bool hasPerfectReward = DungeonsMasterManager.GetInstance().GetMasterData(did).hasPerfectRewardItem;
						if(hasPerfectReward)
						{
							parent.ChangeState("GameFloorPerfectClearState");
						}
						else
						{
							parent.ChangeState("GameFloorClearState");
						}
					}
					else
					{
						parent.ChangeState("GameFloorClearState");
					}
				}
				else
				{
					// Reached only when penalty tiles exist and the floor was not cleared by
					// resurrection.
					parent.ChangeState("GamePenaltyState");
				}
			}
		}
	}

	/// <summary>
	/// 救出していないモンスターと遭遇した時のペナルティ発動チェック.
	/// </summary>
	/// <param name="enableEndPenalty">If set to <c>true</c> enable end penalty.</param>
	protected void EncounterPenaltyRequest(bool enableEndPenalty)
	{
		// ペナルティを作る
		GameState.GetInstance().UpdatePenaltyTileIndexArray();
		Vector2[] penaltyIndexes = GameState.GetInstance().GetPenaltyTileIndexArray();
		// No penalty tiles, or an end point without an end penalty, starts the battle directly.
		// Otherwise the battle state is recorded as the resurrect sub-state before the penalty
		// state.
		if(penaltyIndexes == null || penaltyIndexes.Length == 0 || !enableEndPenalty)
		{
			ChangeState(typeof(GameChargePlayerBattleState).Name);
		}
		else
		{
			GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;

			GameState.GetInstance().resurrectSubStateName = typeof(GameChargePlayerBattleState).Name;
			parent.ChangeState("GamePenaltyState");
		}
	}

	void OnComplete(bool isMove)
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;

		// 移動した場合.
		if(isMove)
		{
			parent.OnGoalPlayerRequest(()=>
                           {
				StartCoroutine(ChangeNextState());
			});
		}
		else	// 移動できなかった場合は、次のステートへ.
		{
			if(GameState.GetInstance().GetPlayer().status.IsDead())
			{
				GameState.GetInstance().resurrectStateName = typeof(GameChargePlayerState).Name;
				GameState.GetInstance().resurrectSubStateName = parent.CalculateNextState();
				parent.ChangeState("GameContinueState");
			}
			else
			{
				// A living player whose move failed waits for the move end and then tries MoveTo
				// again, with no retry limit here.
				parent.OnMoveEndRequest(()=>
                                {
					MoveTo();
				});
			}
		}
	}
}
