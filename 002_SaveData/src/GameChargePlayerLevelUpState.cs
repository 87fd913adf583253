/// <summary>
/// Applies any level-ups and then routes onward. CheckUpdateLevelCount compares the current exp
/// with the acquired exp. A positive count waits for UpdatePlayerLevel before ChangeNextState runs.
/// ChangeNextState sets the walk animation unless the player is in Iron form, then goes to
/// GameContinueState on death or to the root's next state otherwise.
/// </summary>
public class GameChargePlayerLevelUpState : StateMachine
{
	#region // 継承関数

	protected override void EvStateEnter ()
	{
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		int addLevelCount = InGamePlayerStatusMaster.GetInstance().CheckUpdateLevelCount(playerStatus.exp, GameState.GetInstance().acquiredPlayerExp);
		// レベルアップをしていたら反映する.
		if(addLevelCount > 0)
		{
			GameState.GetInstance().UpdatePlayerLevel(ChangeNextState);
		}
		else
		{
			ChangeNextState();
		}
	}

	protected override void EvStateExit ()
	{
	}

	#endregion

	/// <summary>
	/// 次のステートへ.
	/// </summary>
	void ChangeNextState()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;

		// プレイヤーを待機中に
		if(!GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron, true))
		{
			GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Walk);
		}

		// 死亡
		if(GameState.GetInstance().GetPlayer().status.IsDead())
		{
			GameState.GetInstance().resurrectStateName = typeof(GameChargePlayerState).Name;
			GameState.GetInstance().resurrectSubStateName = parent.CalculateNextState();
			parent.ChangeState("GameContinueState");
		}
		else	// 次のステートへ.
		{
			ChangeState(parent.CalculateNextState());
		}
	}
}
