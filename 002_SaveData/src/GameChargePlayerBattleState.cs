/*
 * Starts a charge-player battle and restores monster HP displays when the battle ends. On entry
 * the battle marks the next player attack as a first attack. Unless the current tile is Roof or
 * Pipe, it first waits on UpdateActiveSubTypeTop. It then leaves the battle if no living monster
 * is ahead, or otherwise starts the sub-state chosen by CalculateNextBattleStateName. Child attack
 * states reach the root state through GetChargePlayerRoot.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameChargePlayerBattleState : StateMachine
{
	#region // 継承関数

	protected override void EvStateEnter ()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		// This is set before any sub-state is chosen, so the first player attack of the battle
		// sees it as true.
		GameState.GetInstance().isPlayerFirstAttack = true;

		// 遷移先を決める前に、戦闘になっていたら、色を直す.
		// ステルス系は、戦闘しない.
		TileInfo currentTileInfo = parent.GetCurrentTile();
		// Roof and Pipe tiles skip only the UpdateActiveSubTypeTop wait; the branch that follows
		// is the same in both cases.
		if(currentTileInfo.subType != TileInfo.eSubType.Roof
		   && currentTileInfo.subType != TileInfo.eSubType.Pipe)
		{
			parent.UpdateActiveSubTypeTop((isPlay)=>
                                  {
				GameEnemyStatus monsterStatus = parent.GetNextMonsterStatus();

				if(monsterStatus == null || monsterStatus.IsDead())
				{
					// When the root would return into this battle, CalculateNextStateName maps
					// that case to GameChargePlayerBattleNextState.
					ChangeState(CalculateNextStateName());
				}
				else
				{
					ChangeSubState(CalculateNextBattleStateName());
				}
			}, true);
		}
		else
		{
			GameEnemyStatus monsterStatus = parent.GetNextMonsterStatus();
			
			if(monsterStatus == null || monsterStatus.IsDead())
			{
				ChangeState(CalculateNextStateName());
			}
			else
			{
				ChangeSubState(CalculateNextBattleStateName());
			}
		}
	}

	protected override void EvStateExit ()
	{
		GameChargePlayerState rootParent = GetParentStateMachine() as GameChargePlayerState;

		GameViewController.GetInstance().GetPlayerView().SetActiveHPInfo(false);
		Vector2 currentIndex = rootParent.GetNextTileIndex();

		// モンスターの表示を戻す.
		List<MapObjectInfo> monsterList = GameViewController.GetInstance().GetMapView().GetMapMonsterInfoList();
		foreach (MapObjectInfo mapObjectInfo in monsterList)
		{
			MonsterView monsterView = mapObjectInfo.mapObject.GetComponent<MonsterView>();
			if(monsterView != null)
			{
				GameEnemyStatus monsterStatus = GameState.GetInstance().GetFloorMonsterStatus(monsterView.floorMonsterID);
				if(monsterStatus != null)
				{
					Vector2 monsterStatusIndex = monsterStatus.GetCurrentIndex();
					// The HP display shows for a living monster that is either on the player's
					// next tile or has a countdown action name. For example, a living monster two
					// tiles away with an empty countdownActionName is hidden, and the same monster
					// with a countdown is shown.
					bool isActiveHP = !(monsterStatusIndex != currentIndex && string.IsNullOrEmpty(monsterStatus.countdownActionName)) && !monsterStatus.IsDead();
					monsterView.SetActiveHPInfo(isActiveHP);
				}
				else
				{
					monsterView.SetActiveHPInfo(false);
				}
			}
		}
	}

	#endregion

	/// <summary>
	/// 現在進行中のチャージプレイヤー状態を取得.
	/// </summary>
	/// <returns>The charge player root.</returns>
	public GameChargePlayerState GetChargePlayerRoot()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		return parent;
	}

	/// <summary>
	/// 次の状態名取得.
	/// </summary>
	/// <returns>The next state name.</returns>
	public string CalculateNextStateName()
	{
		GameChargePlayerState parent = GetParentStateMachine() as GameChargePlayerState;
		string currentStateName = parent.CalculateNextState();
		if(currentStateName != typeof(GameChargePlayerBattleState).Name)
		{
			return currentStateName;
		}
		// 遷移先が無い場合は、戦闘開始後の最初の状態へ.
		return typeof(GameChargePlayerBattleNextState).Name;
	}

	/// <summary>
	/// 次のバトル中の状態名取得.
	/// </summary>
	/// <returns>The next battle state name.</returns>
	public string CalculateNextBattleStateName()
	{
		GameChargePlayerState rootParent = GetParentStateMachine() as GameChargePlayerState;
		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		// monsterStatus is dereferenced below without a check, and EvStateEnter calls this only
		// after its null test. Rules in priority order: Metamorphosis or an unseen monster gives
		// the enemy the turn; player invisibility, Ghost or Falcon gives the player the turn;
		// monster invisibility or Falcon gives the enemy the turn. Otherwise speed decides, and a
		// 10 against 10 tie goes to the player.
		GameEnemyStatus monsterStatus = rootParent.GetNextMonsterStatus();

		//メタモルフォーゼ変化中.
		if(playerStatus.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis, true))
		{
			return typeof(GameChargePlayerBattleEnemyAttackState).Name;
		}

		// 相手が表示されていないなら、相手から攻撃.
		if(!monsterStatus.isAppear)
		{
			return typeof(GameChargePlayerBattleEnemyAttackState).Name;
		}
		
		// 不可視状態.
		if(playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Invisible, true)
		&&  playerStatus.isInvisible)
		{
			return typeof(GameChargePlayerBattlePlayerAttackState).Name;
		}
		if(monsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Invisible, true)
		&&  monsterStatus.isInvisible)
		{
			
			return typeof(GameChargePlayerBattleEnemyAttackState).Name;
		}

		// ゴーストに変化中もある.
		if(playerStatus.HasPhaseType(PhaseChangeMasterData.eType.Ghost, true))
		{
			return typeof(GameChargePlayerBattlePlayerAttackState).Name;
		}
		
		// 鷹の目携帯時は、連続攻撃.
		if(playerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Falcon, true))
		{
			return typeof(GameChargePlayerBattlePlayerAttackState).Name;
		}
		
		// 鷹の目携帯時は、連続攻撃.
		if(monsterStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Falcon, true))
		{
			return typeof(GameChargePlayerBattleEnemyAttackState).Name;
		}

		// 素早さで決める
		if(playerStatus.GetCurrentSpeed() >= monsterStatus.GetCurrentSpeed())
		{
			return typeof(GameChargePlayerBattlePlayerAttackState).Name;
		}
		else
		{
			return typeof(GameChargePlayerBattleEnemyAttackState).Name;
		}
	}
}
