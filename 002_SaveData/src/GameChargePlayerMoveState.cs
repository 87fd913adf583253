/*
 * A sub-state of GameChargePlayerState that walks the player one tile at a time. The walk loops
 * while the parent's CalculateNextState keeps naming this state. Each step runs MoveTo, then
 * OnComplete, then ChangeNextState or MoveToOrChangeNextState, chained through callbacks on the
 * parent.
 */
using UnityEngine;

/// <summary>
/// チャージ中、何もないマス（通常・スタート・ゲリラ・エレベーター・倒したモンスターのマス）を歩く
/// </summary>
public class GameChargePlayerMoveState : StateMachine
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

	void ChangeNextState()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;

		// Mission failure is checked before death, so a failed challenge leads to game over even
		// if the player also died.
		if(GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
		{
			parent.ChangeState("GameGameOverState");
		}
		else if(playerStatus.IsDead())
		{
			// Records where to resume after a continue: this parent state and the sub-state
			// computed now.
			GameState.GetInstance().resurrectStateName = typeof(GameChargePlayerState).Name;
			GameState.GetInstance().resurrectSubStateName = parent.CalculateNextState();
			parent.ChangeState("GameContinueState");
		}
		else
		{
			parent.OnCompleteWaitMetamorphosisEscape(MoveToOrChangeNextState);
		}
	}

	/// <summary>
	/// 次も何もないマスなら続けて歩き、そうでなければ次のステートへ.
	/// </summary>
	void MoveToOrChangeNextState()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		string nextStateName = parent.CalculateNextState();
		// When the next tile is also empty, the walk goes on without a state change.
		if(nextStateName == typeof(GameChargePlayerMoveState).Name)
		{
			MoveTo();
		}
		else
		{
			ChangeState(nextStateName);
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

			parent.OnMoveEndRequest(ChangeNextState);
		}
		else	// 移動できなかった場合は、次のステートへ.
		{
			// A failed move by a living player still waits for the metamorphosis escape and the
			// move-end handling; a dead player goes straight on.
			GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
			if(!playerStatus.IsDead())
			{
				parent.OnCompleteWaitMetamorphosisEscape(()=>
				{
					parent.OnMoveEndRequest(MoveToOrChangeNextState);
				});
			}
			else
			{
				ChangeNextState();
			}
		}
	}
}
