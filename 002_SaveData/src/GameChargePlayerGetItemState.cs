/*
 * Walks the player tile by tile to pick up items. MoveTo asks the root state to move and gets
 * OnComplete. After a successful move, OnComplete plays the tile animation, advances the drag
 * column and walk count, then waits for the move end before PlayGetItem picks up the item and
 * re-enables the inventory button. ChangeNextState then goes to game over or continue, or loops
 * back into MoveTo while CalculateNextState still names this state.
 */
using UnityEngine;

public class GameChargePlayerGetItemState : StateMachine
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

	void PlayGetItem()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		parent.ExecuteCurrentTileGetItem(()=>
			                                {
				GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
				ChangeNextState();
			});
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
				// Looping through MoveTo instead of ChangeState keeps this state active across
				// several item tiles.
				if(nextStateName == typeof(GameChargePlayerGetItemState).Name)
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

			parent.OnMoveEndRequest(PlayGetItem);
		}
		else	// 移動できなかった場合は、次のステートへ.
		{
			GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
			// A failed move by a living player waits on the escape and move-end callbacks and then
			// retries or leaves. A dead player goes to ChangeNextState for the continue flow.
			if(!playerStatus.IsDead())
			{
				parent.OnCompleteWaitMetamorphosisEscape(()=>
                                         {
					parent.OnMoveEndRequest(()=>
		                                        {
						string nextStateName = parent.CalculateNextState();
						if(nextStateName == typeof(GameChargePlayerGetItemState).Name)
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
