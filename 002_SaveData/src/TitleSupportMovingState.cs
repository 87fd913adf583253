/*
 * The shared support-transfer page state, set to return to the title idle state when it closes.
 */
using UnityEngine;

// TitleState
// └ TitleSupportMovingState
// 　└データ引き継ぎ(サポート移管)ページの表示
public class TitleSupportMovingState : BaseSupportMovingState
{
	protected override void EvStateEnter()
	{
		// 閉じたらタイトルの待機に戻る
		returnStateName = "TitleIdleState";
		base.EvStateEnter();
	}
}
