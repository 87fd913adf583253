/*
 * Plays the player's death and clears in-run state before the continue choice. It resets phase
 * changes, skill bonuses, field effects, item use and special power, and hides the status and item
 * dialogs. If a boss is present and a boss-lose event ID exists, that event runs through Lua and a
 * coroutine waits for it, then returns to the room. Otherwise the floor BGM stops, a continue seed
 * is applied, and the death animation leads to GameContinueCheckResurrectionState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//! コンティニュー死亡アニメーション状態
public class GameContinueDeadAnimationState : StateMachine
{
	// 初期化
	public GameContinueDeadAnimationState()
	{
	}

	//! 状態開始
	protected override void EvStateEnter()
	{
		//開始時にプレイヤーのステータス異常状態リセットする
		ExecutePlayerDeadAnimation();
	}

	//! 状態終了
	protected override void EvStateExit()
	{
	}

    //! プレイヤー死亡アニメーション
	private void ExecutePlayerDeadAnimation()
	{
		GameState gameState = GameState.GetInstance();

		// プレイヤーのステータス異常であるフェイズチェンジを削除
		gameState.GetPlayer().status.ResetPhaseChange();
		// ループSEを止める
		gameState.StopLoopSERequest("Player");

		//戦闘スキル効果の攻撃値を戻す
		gameState.GetPlayer().status.ResetSkillBonusParam();
		
		//フェイズチェンジにかかるプレイヤーのアニメーションを切る
		GameViewController.GetInstance().GetPlayerView().RemoveAllPhaseChangeAnimation(false);
		GameViewController.GetInstance().RemoveAllFieldEffect();

		//アイテム使用モードの場合、それを解除する
		gameState.CancelUseInventoryItem();

		//アイテム使用ボタンを不可の状態にする
		GameUIView gameUiView = GameViewController.GetInstance().GetGameUIView();
		gameUiView.GetItemInventoryView().SetEnabledButton(false);

		// 走るアニメーションを解除する
		GameViewController.GetInstance().GetPlayerView().SetQuickIdleAnimation(false);

		// ヒート属性を削除する
		gameState.CancelUseSpecialPowerRequest();

		// カウント追加
		DebugUtility.deadCount ++ ;

		// ステータス属性を隠す
		DialogController.GetInstance().HideCommonPlayerStatusWindow();

		// アイテム効果説明を隠す
		gameState.HideUseItemDialog();

		// 死亡理由を保存する
		if (string.IsNullOrEmpty(gameState.GetPlayer().status.damageInfo.opponent) == false)
		{
			// The damaging opponent's ID is kept in the player's unique data when one is recorded.
			gameState.GetPlayer().status.AddUniqueDataDictionaryStringValue( "opponentID", gameState.GetPlayer().status.damageInfo.opponent );
		}
		
		bool isPlayBossLoseEvent = false;
		string galleryEventID = EventSequenceFunctions.GetInstance().GetDungeonBossLoseEventID();
		// On the boss-lose path the player sprite is hidden, the event is dispatched by ID, and
		// the stored event ID is cleared after dispatch.
		if (gameState.IsExistBoss() &&
			string.IsNullOrEmpty(galleryEventID) == false)
		{
			gameState.GetPlayer().perfectBonusCount ++ ;

			GameViewController.GetInstance().GetPlayerView().SetActiveSprite( false );
			MelteRen.GetInstance().luaContext.doString( "DispatchEvent('" + galleryEventID + "')" );
			MelteRen.GetInstance().luaContext["EventDungeonBossParams.eventID"] = string.Empty;

			isPlayBossLoseEvent = true;
			// The inventory save runs right after the wait starts, not after the event ends.
			StartCoroutine(OnDungeonBossLoseEventEnd());

			// インベントリの装備状態を保存する
			gameState.GetPlayer().SaveInventoryItem();
		}
		
		if (isPlayBossLoseEvent == false)
		{
			gameState.StopCurrentFloorBGM();
			
			// SEを再生する
			DRAudioManager.GetInstance().PlaySE("dungeon_dead");

			// コンティニュー用の乱数シードを再設定して保存する
			if (gameState.GetCurrentDragIndexArray() != null && gameState.isForceContinue != true)
			{
				gameState.randomSeedContinue = Random.Range(-10000000, 10000000);
				gameState.UpdateDungeonSaveLuaText(true, true);
				PlayerParamsManager.GetInstance().Save();
			}
            else
            {
                // 強制コンティニュー時のデータを削除する
                gameState.isForceContinue = false;
            }
			gameState.SetRandomSeed(gameState.randomSeedContinue);
			
			GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Dead, () =>
            {
                // The state changes only when the death animation completes.
                ChangeState("GameContinueCheckResurrectionState");
            }, false);
		}		
	}
	
	//! ダンジョンボス負けイベント終了
	private IEnumerator OnDungeonBossLoseEventEnd()
	{
		bool isEnd = false;
		// Polls every frame until the event sequence stops, runs the room return once, then ends.
		while (isEnd == false)
		{
			if (EventSequenceFunctions.GetInstance().isPlaying != true)
			{
				var gameState = GameState.GetInstance();

				//終了時所持GPを保存
				PlayerParamsManager.GetInstance().gameGp = gameState.GetPlayer().gold;

				DialogController.GetInstance().dialogUI.ChangeBigrewardDemoAnim(BigRewardView.eAnim.Naked.ToString());
				gameState.StopCurrentFloorBGM();
				gameState.ReturnRoomState("bigreward");

				//リザルトBGMが鳴っていなかったら鳴らす
				string currentBgm = DRAudioManager.GetInstance().GetCurrentPlayBgmName();
				// The lose BGM plays only when the result BGM is not already on.
				if (currentBgm != "bgm_result")
				{
					DRAudioManager.GetInstance().PlayBGM("bgm_result_lose");
				}

				// イベント情報削除
				MultiEventManager.GetInstance().DestroyAllExecutedEvent();

				ActorManager.GetInstance().DestroyAutoReleaseObj();

				isEnd = true;
			}

			yield return new WaitForSeconds( Time.deltaTime );
		}
	}
}
