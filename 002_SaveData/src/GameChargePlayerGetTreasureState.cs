/*
 * Walks the player tile by tile to open treasure. It follows the same flow as item pickup: move,
 * tile animation, drag column, walk count, move end, treasure pickup, then a next-state choice.
 * That choice loops back into MoveTo while CalculateNextState still names this state. There is no
 * inventory button step.
 */
using UnityEngine;

public class GameChargePlayerGetTreasureState : StateMachine
{
	protected override void EvStateEnter ()
	{
		MoveTo();
	}

	protected override void EvStateExit ()
	{
	}

	/// <summary>
	/// 次のマスまで歩く.
	/// </summary>
	void MoveTo()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		parent.MoveToPlayerNextPosition(OnComplete);
	}

	void PlayGetTreasure()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		// ChangeNextState runs only after the root state finishes the treasure pickup.
		parent.ExecuteCurrentTileGetTreasure(ChangeNextState);
	}

	void ChangeNextState()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		
		if(GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
		{
			parent.ChangeState("GameGameOverState");
		}
		else if(playerStatus.IsDead())
		{
			GameState.GetInstance().resurrectStateName = typeof(GameChargePlayerState).Name;
			GameState.GetInstance().resurrectSubStateName = parent.CalculateNextState();
			parent.ChangeState("GameContinueState");
		}
		else
		{
			parent.OnCompleteWaitMetamorphosisEscape(()=>
			                                 {
				string nextStateName = parent.CalculateNextState();
				if(nextStateName == typeof(GameChargePlayerGetTreasureState).Name)
				{
					MoveTo();
				}
				else
				{
					ChangeState(nextStateName);
				}
			});
		}
	}

	void OnComplete(bool isMove)
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;

		// 移動した場合.
		if(isMove)
		{
			// 現在地のタイルのアニメーション再生
			parent.PlayCurrentTileAnimation();
			
			// 次のチャージ距離を指定.
			parent.UpdateCurrentDragColum();
			
			// 歩数を増やす.
			parent.UpdateWalkCount();
			
			parent.OnMoveEndRequest(PlayGetTreasure);
		}
		else	// 移動できなかった場合は、次のステートへ.
		{
			GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
			// A dead player after a failed move goes through ChangeNextState, which records the
			// resurrect state names before GameContinueState.
			if(!playerStatus.IsDead())
			{
				parent.OnCompleteWaitMetamorphosisEscape(()=>
                                         {
					parent.OnMoveEndRequest(()=>
					                        {
						string nextStateName = parent.CalculateNextState();
						if(nextStateName == typeof(GameChargePlayerGetTreasureState).Name)
						{
							MoveTo();
						}
						else
						{
							ChangeState(nextStateName);
						}
					});
				});
			}
			else
			{
				ChangeNextState();
			}
		}
	}
}
