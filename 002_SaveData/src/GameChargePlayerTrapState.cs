/*
 * Resolves a trap on the tile the player is moving onto during a charge move, as a child of
 * GameChargePlayerState. On entry it clears the Metamorphosis and Ghost phase changes and their
 * effects. If the next tile's trap is not yet revealed, it plays a reveal animation and the trap's
 * appear text first. The move then runs the next tile's Front trap skill, asks the parent to move,
 * and resolves the trap on the new tile in a loop. ChangeNextState routes to game over, continue,
 * another trap pass or the parent's computed next state, and every step waits on callbacks or
 * coroutines.
 */
using System.Collections;
using UnityEngine;

//! キャラを動かしたマスにトラップがある場合の状態
public class GameChargePlayerTrapState : StateMachine
{
	// 初期化
	public GameChargePlayerTrapState()
	{
	}

	//! 状態開始
	protected override void EvStateEnter()
	{
		// The Metamorphosis phase change is cleared and its effect plays at the player view's
		// position before the trap step starts.
		if (GameState.GetInstance().GetPlayer().status.HasPhaseType(PhaseChangeMasterData.eType.Metamorphosis))
		{
			//呪いの宝石の使用履歴削除
			GameState.GetInstance().RemovePhaseChange( "Player", PhaseChangeMasterData.ePhaseChange.Metamorphosis);
			EffectParentView effectParentView = GameViewController.GetInstance().GetEffectParentView();
			string effectName = "Player_Metamorphosis";
			effectParentView.AddEffect(effectName, "Effect_02", (Vector3)GameViewController.GetInstance().GetPlayerView().GetPosition());
			effectParentView.PlayEffect(effectName, "anime_1", true, 1, null);
		}

		// The Ghost phase is removed the same way, with a change-out particle prefab spawned on
		// the player at scale 3.
		if (GameState.GetInstance().GetPlayer().status.HasPhaseType(PhaseChangeMasterData.eType.Ghost))
		{
			float scale = 3.0f;
			GameState.GetInstance().CreatePrefabObject("Particles/Effect_GhostChangeOut", scale, "Player");
			GameState.GetInstance().RemovePhaseChange( "Player", PhaseChangeMasterData.ePhaseChange.Ghost);
		}

		// Entry continues here whether or not either phase was present.
		MoveToBeforeShowTrap();
	}

	//! 状態終了
	protected override void EvStateExit()
	{
	}

	//! トラップ表示直前移動
	private void MoveToBeforeShowTrap()
	{
		// 親ステートマシンキャストする
		var parent = GetParentStateMachine() as GameChargePlayerState;
		// An unrevealed trap runs the reveal coroutine, which calls MoveTo itself when done; a
		// revealed one moves at once.
		if (parent.IsShowNextTileTrap() == false)
		{
			StartCoroutine(ShowTrapAnimation());
		}
		else
		{
			MoveTo();
		}
	}

	//! 移動
	private void MoveTo()
	{
		// 親ステートマシンキャストする
		NextTileTrapSkillRequest(() =>
		{
			var parent = GetParentStateMachine() as GameChargePlayerState;
			parent.MoveToPlayerNextPosition((isMove) =>
			{
				if (isMove)
				{
					// After a move, the tile animation, drag column and walk count are updated
					// before the trap on the new tile is checked.
					parent.PlayCurrentTileAnimation();
					parent.UpdateCurrentDragColum();
					parent.UpdateWalkCount();

					// トラップ内容チェック
					CheckTrap();
				}
				else
				{
                    // With no move, a living player waits for the Metamorphosis escape and the
                    // move-end request and then takes the parent's next state; a dead player goes
                    // through ChangeNextState into the continue flow.
                    var playerStatus = GameState.GetInstance().GetPlayer().status;
                    if (!playerStatus.IsDead())
					{
                        // トラップが無く死んでいない
                        parent.OnCompleteWaitMetamorphosisEscape(() =>
						{
							parent.OnMoveEndRequest(() =>
							{
								string nextState = parent.CalculateNextState();
								if (nextState == "GameChargePlayerTrapState")	// 落石クリーチャーが残っていた場合、再度移動を反映する
								{
									// The next state names this state itself, so the move is
									// retried in place rather than changing into itself.
									RetryMoveTo();
								}
								else
								{
									ChangeState(nextState);
								}
							});
						});
					}
					else
					{
						// 死亡状態繊維
						ChangeNextState();
					}
				}
			});
		});
	}

    private void RetryMoveTo()
    {
        MoveTo();
    }

	//! トラップ表示アニメーション
	private IEnumerator ShowTrapAnimation()
	{
		// 親ステートマシンキャストする
		var parent = GetParentStateMachine() as GameChargePlayerState;
		// x is the column and y is the row, as passed to GetTileRootPosition(y, x).
		Vector2 nextIndex = parent.GetNextTileIndex();
		GameObject pref = FileUtility.LoadResource("Particles/SmokeParticle00_NoLoop") as GameObject;
		GameObject showTrapEffect = NGUITools.AddChild(GameViewController.GetInstance().GetEffectPanel().gameObject, pref);
		showTrapEffect.transform.localPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition((int)nextIndex.y, (int)nextIndex.x);
		ParticleSystem[] particleArray = showTrapEffect.GetComponentsInChildren<ParticleSystem>();
		if (particleArray != null)
		{
			foreach (ParticleSystem particle in particleArray)
			{
				// Each particle gets its own material copy so its render queue can rise per row,
				// e.g. y = 2 gives 3060 + 60 = 3120, so rows with a larger y draw later.
				Material mat = new Material(particle.GetComponent<Renderer>().material);
				mat.renderQueue = 3060 + 30 * (int)nextIndex.y;
				particle.GetComponent<Renderer>().material = mat;
				particle.Play();
			}
		}

		// Marking the trap shown makes a later MoveToBeforeShowTrap take the direct MoveTo path.
		parent.ShowNextTileTrap(true);

		yield return new WaitForSeconds(1.2f);

		Destroy(showTrapEffect);
		showTrapEffect = null;

		// Polls every frame until any item description closes, so the appear text does not overlap
		// it.
		while (true)
		{
			if (GameState.GetInstance().isShowItemDescription != true)
			{
				break;
			}
			yield return new WaitForSeconds(Time.deltaTime);
		}

		TileTrapInfo trapInfo = parent.GetNextTileObjectInfo() as TileTrapInfo;
		string appearText = trapInfo.master.appearText;
		// Item buttons stay disabled while the appear text is up; the move starts when the dialog
		// closes.
		if (string.IsNullOrEmpty(appearText) == false)
		{
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(false);
			GameState.GetInstance().HideUseItemDialog();
			string[] texts = { appearText };
			GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 2.0f, () =>
			{
				GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
				MoveTo();
			});
		}
		else
		{
			MoveTo();
		}
	}

	//! トラップ内容チェック
	private void CheckTrap()
	{
		// 親ステートマシンキャストする
		var parent = GetParentStateMachine() as GameChargePlayerState;
		// With the Iron phase change, the current tile's trap is removed without firing.
		if (GameState.GetInstance().GetPlayer().status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Iron) == true)
		{
			// 鉄の体状態
			parent.RemoveCurrentTileTrap();
			ChangeNextState();
		}
		else
		{
			// When the callback reports the trap unfinished, CheckTrap runs again, so the trap
			// resolves over repeated passes.
			parent.CheckTrapRequest((isFinishTrap) =>
			{
				if (isFinishTrap)
				{
					// トラップ終了
					ChangeNextState();
				}
				else
				{
					CheckTrapRequest();
				}
			});
		}
	}

	//! トラップ内容チェック
	private void CheckTrapRequest()
	{
		CheckTrap();
	}

	//! 次状態への変更
	private void ChangeNextState()
	{
		// 親ステートマシンキャストする
		var parent = GetParentStateMachine() as GameChargePlayerState;
        var playerStatus = GameState.GetInstance().GetPlayer().status;
		// Mission failure is checked before death, so it wins even when the player is also dead.
		if (GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
		{
			// ゲームオーバーへ
			parent.ChangeState("GameGameOverState");
		}
		else if (playerStatus.IsDead())
		{
			// コンティニュー状態へ移行
			GameState.GetInstance().resurrectStateName = "GameChargePlayerState";
			// The continue flow resumes this parent, with the sub-state computed now saved for
			// after revival.
			GameState.GetInstance().resurrectSubStateName = parent.CalculateNextState();
			parent.ChangeState("GameContinueState");
		}
		else
		{
			parent.OnCompleteWaitMetamorphosisEscape(() =>
			{
				string nextState = parent.CalculateNextState();
				// 親ステートマシンに状態を通知
				if (nextState == "GameChargePlayerTrapState")
				{
					// Another trap pass repeats from the reveal check instead of changing into
					// itself.
					MoveToBeforeShowTrap();
				}
				else
				{
					ChangeState(nextState);
				}
			});
		}
	}

	//! 次のタイル状態スキル実行
	private void NextTileTrapSkillRequest(System.Action callback)
	{
		// A pending forced state change skips the wait and the skill and calls back at once; with
		// a null callback the coroutine still runs.
		if (GameState.GetInstance().IsForceChangeStateRequest() && callback != null)
		{
			callback();
			return;
		}
		StartCoroutine(ExecuteNextTileTrapSkillRequest(callback));
	}
	
	//! 次のタイル状態スキル実行コルーチン
	private IEnumerator ExecuteNextTileTrapSkillRequest(System.Action callback)
	{
		// 親ステートマシンキャストする
		var parent = GetParentStateMachine() as GameChargePlayerState;
		
		while (true)
		{
			if (GameState.GetInstance().isShowItemDescription != true)
			{
				break;
			}
			yield return new WaitForSeconds(Time.deltaTime);
		}
		
		TileTrapInfo trapInfo = parent.GetNextTileObjectInfo() as TileTrapInfo;
		if (trapInfo != null)
		{
			// The skill fires only for a Front trap in Idle or Active state with turns left;
			// otherwise the code falls through to re-enable the buttons and call back.
			if ((trapInfo.state == TileTrapInfo.eState.Idle || trapInfo.state == TileTrapInfo.eState.Active) && 
				trapInfo.currentTurn > 0 && trapInfo.master.type == TrapMasterData.eType.Front)
			{
				// スキルを実行する
				bool isShowDescription = false;
				string skillID = trapInfo.master.skillID;
				GameSkillFunctions.GetInstance().ExecuteSkill(
					skillID, 
					(result) => 
					{
						// The description shows only on the first firing (currentTurn still equals
						// the master turn) and only when the skill reports success.
						if (string.IsNullOrEmpty(trapInfo.master.description) == false && trapInfo.currentTurn == trapInfo.master.turn)
						{
							if (result == true)
							{
								isShowDescription = true;
							}
						}
						
						// A trap the skill marked Used drops to 0 turns, otherwise it loses one;
						// e.g. with 2 turns, Idle becomes Active with 1 left, and the next pass
						// reaches 0 and becomes Used.
						if (trapInfo.state == TileTrapInfo.eState.Used)
						{
							trapInfo.currentTurn = 0;
						}
						else
						{
							trapInfo.currentTurn--;
						}
						
						// check state
						if (trapInfo.currentTurn <= 0)
						{
							trapInfo.state = TileTrapInfo.eState.Used;
						}
						else if (trapInfo.state == TileTrapInfo.eState.Idle)
						{
							trapInfo.state = TileTrapInfo.eState.Active;
						}
						
						if (isShowDescription == true)
						{
							GameState.GetInstance().HideUseItemDialog();
							string[] texts = { trapInfo.master.description };
							GameViewController.GetInstance().ShowDialogWindow(texts, "bottom", 2.0f, () =>
							{
								GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
								if (callback != null)
								{
									callback();
								}
							});
						}
						else
						{
							GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
							if (callback != null)
							{
								callback();
							}
						}
					}, 
					trapInfo.floorTrapID, 
					"Player"
					);
				// The skill callback now owns calling back, so the fallback below is skipped.
				yield break;
			}
		}
		
		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
		if (callback != null)
		{
			callback();
		}
	}	
}
