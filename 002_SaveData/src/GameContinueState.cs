/*
 * Parent state of the continue flow. On entry a failed challenge mission goes to game over after
 * one frame; otherwise the death animation sub-state starts. After revival, children call
 * ChangeNextState. It applies level-ups and stacked winnings, clears an item or treasure on the
 * player's tile, then runs special power, passive floor skills and counter monster skills before
 * resuming the saved resurrect state. A death during that chain restarts the death animation
 * sub-state. Exit removes the continue view and resets inventory depth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//! コンティニュー状態
public class GameContinueState : StateMachine
{
	// 初期化
	public GameContinueState()
	{
	}
	
	//! 状態開始
	protected override void EvStateEnter()
	{
		if (GameState.GetInstance().challengeMissionResult == GameState.eChallengeMissionResult.Failure)
		{
			StartCoroutine( ChangeGameOverState() );
		}
		else
		{
			ChangeSubState("GameContinueDeadAnimationState");
		}
	}
	
	//! 状態終了
	protected override void EvStateExit()
	{
		// コンティニュー非表示
		GameViewController.GetInstance().DestroyContinueView();

		GameUIView gameUiView = GameViewController.GetInstance().GetGameUIView();
		if (gameUiView != null)
		{
			gameUiView.GetItemInventoryView().ResetWindowDepth();
		}
	}

    //! 次状態へ状態変更
    public void ChangeNextState()
    {
    	GameState.GetInstance().ShowAllFloorItem();
        string resurrectStateName = GameState.GetInstance().resurrectStateName;
        // The state that started the continue sets resurrectStateName, e.g. GameChargePlayerState;
        // without it revival stops with an error log.
        if (string.IsNullOrEmpty(resurrectStateName) != true)
        {
			UpdatePlayerLevelRequest(()=> {
				GameState.GetInstance().WinningStackItemRequest(()=> 
				{
					// 現在位置のアイテム・宝箱を削除する
					Vector2[] dragIndexArray = GameState.GetInstance().GetCurrentDragIndexArray();
					// The item or treasure at the player's drag position is removed, indexed [y,
					// x]; this is skipped when no drag path exists or the column is past its end.
					if (dragIndexArray != null && GameState.GetInstance().currentPlayerDragColum < dragIndexArray.Length)
					{
						Vector2 currentIndex = dragIndexArray[GameState.GetInstance().currentPlayerDragColum];
						TileInfo[,] mapData = GameState.GetInstance().GetCurrentMapData();
						TileInfo tileInfo = mapData[(int)currentIndex.y, (int)currentIndex.x];
						if (tileInfo.type == TileInfo.eType.Item || tileInfo.type == TileInfo.eType.Treasure)
						{
							GameState.GetInstance().RemoveObjectInfo((int)currentIndex.y, (int)currentIndex.x, true);
						}
					}

		            GameState.GetInstance().UseSpecialPowerRequest(()=>
		            {
						GameState.GetInstance().PlayerPassiveFloorSkillRequest(()=>
						{
		                	GameState.GetInstance().OnCounterMonsterSkillRequest( () =>
		                    {
								// Counter skills can kill the player again, which restarts the
								// death flow instead of resuming.
								if( GameState.GetInstance().GetPlayer().status.IsDead() == false )
								{
	                                //獲得後に、スキルスロットで宝を拾ったら追加で獲得出来てしまうので、この位置に移した。
	                                GameState.GetInstance().WinningStackItemRequest(()=> 
	                                {
		                                GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().SetEnabledButton(true);
										// カウンターをリセットする
										GameState.GetInstance().battleAttackCount = 0;
										//BGMを再生させる
										GameState.GetInstance().PlayCurrentFloorBGM();

										Debug.Log("ChangeNextState resurrectStateName:" + GameState.GetInstance().resurrectStateName + " resurrectSubStateName:" + GameState.GetInstance().resurrectSubStateName);

										ChangeState(GameState.GetInstance().resurrectStateName);
										// Cleared after the change, so a later ChangeNextState
										// without a new name logs the error instead of reusing
										// this one.
										GameState.GetInstance().resurrectStateName = null;
						            });
								}
								else
								{
									ChangeSubState("GameContinueDeadAnimationState");
								}
						    });
                   		});
		            }, true);
				});
			});
		}
		else
        {
            Debug.LogError("GameContinueState resurrectStateName is null.");
        }
    }

    //! プレイヤーレベル更新
    private void UpdatePlayerLevelRequest(System.Action callback)
    {
        // プレイヤーステータス
        var playerStatus = GameState.GetInstance().GetPlayer().status;

        // 獲得経験値からレベルアップ数を計算する
        int updateCount = InGamePlayerStatusMaster.GetInstance().CheckUpdateLevelCount(playerStatus.exp, GameState.GetInstance().acquiredPlayerExp);

        // The level-up runs only when the acquired exp crosses at least one level; either way the
        // callback continues the chain.
        if (updateCount > 0)
        {
            GameState.GetInstance().UpdatePlayerLevel(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
        }
    }

	//! ゲームオーバー状態変更
	IEnumerator ChangeGameOverState()
	{
		// Waits one frame before changing to game over.
		yield return new WaitForSeconds( Time.deltaTime );
		ChangeState("GameGameOverState");
	}
	
	//! ゲームオーバー状態変更要求
	public void ChangeGameOverStateRequest()
	{
		StartCoroutine( ChangeGameOverState() );
	}
}
