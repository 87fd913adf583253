/*
 * Brings the player back after recovery. It unloads unused assets, plays the victory pose,
 * refreshes the status UI, plays the eating SE and a rotating voice line, and animates the HP
 * gauge from 0 to current HP. When the gauge finishes, the parent resumes play.
 */
using System;
using UnityEngine;

//! コンティニュー復活時の状態
public class GameContinueResurrectionState : StateMachine
{
	private const int MAX_CONTINUE_SE_INDEX = 4;
	/// <summary>
	/// The index is incremented before use, so the first voice is 02, then 03, 04, 01, 02 for as
	/// long as this instance lives.
	/// </summary>
	private int continueSEIndex = 1;

	// 初期化
	public GameContinueResurrectionState()
	{
	}
	
	//! 状態開始
	protected override void EvStateEnter()
	{
		PlayResurrection();
	}
	
	//! 状態終了
	protected override void EvStateExit()
	{
	}
	
	//! 復活処理
	private void PlayResurrection()
	{
		// 死亡状態画像の解放
		DRAssetBundleManager.GetInstance().UnloadNonReferenceSpriteStudioObject();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		//プレイヤーを通常状態に
		GameViewController.GetInstance().GetPlayerView().PlayAnimation(PlayerView.eAnim.Victory);

		//おにぎりを食べた後歩かないので入れた
		GameState.GetInstance().UpdateStatusUIWindow();

		//音を出す。順番に音を変える。
		DRAudioManager.GetInstance().PlaySE("dungeon_eat_onigiri");
		continueSEIndex ++;
		if (continueSEIndex > MAX_CONTINUE_SE_INDEX) continueSEIndex = 1;
		string voiceName = string.Format("dungeon_voice_onigiri_{0}", continueSEIndex.ToString("D2"));
		// The voice plays 0.2 seconds after the SE.
		QUABERENActionDelay.Action(0.2f).Play(() => {
			DRAudioManager.GetInstance().PlaySE(voiceName);
		});

		// HPゲージアニメーション
		float animeTime = 0.8f;

		GamePlayerStatus playerStatus = GameState.GetInstance().GetPlayer().status;
		
		playerStatus.battleInfo.damageInfoListForSkill.Clear();

		// HPゲージを変化させる
		GameViewController.GetInstance().GetPlayerView().UpdateHPInfo(0, playerStatus.currentHP, false, true, animeTime, () =>{
            GameContinueState parent = GetParentStateMachine() as GameContinueState;
			// The parent resumes play only after the gauge animation completes.
			parent.ChangeNextState();
		});
	}
}
