/*
 * Holds a tween event with its object's starting local position and scale, so Reset can restore
 * both after the tween.
 */
using UnityEngine;

public class TweenEventInfo
{
	public iTweenEvent tweenEvent;			// TweenEvent
	public Vector3 startLocalPosition;		// 開始ポジション
	public Vector3 startLocalScale;			// 開始サイズ
	
	/// <summary>
	/// 元に戻す
	/// </summary>
	public void Reset()
	{
		tweenEvent.gameObject.transform.localPosition = startLocalPosition;
		tweenEvent.gameObject.transform.localScale    = startLocalScale;
	}
}
