/*
 * Stores one Action from SetOnCompleteTarget and runs it on each OnComplete call; a new one
 * replaces the old, and with none set nothing happens.
 */
using UnityEngine;
using System;

/// <summary>
/// プレハブのiTweenアニメーションの"oncomplete"を受けて、登録したコールバックを呼ぶ.
/// </summary>
public class iTweenEventCallback : MonoBehaviour
{
	private Action _onComplete;

	public void SetOnCompleteTarget(Action onComplete)
	{
		_onComplete = onComplete;
	}

	/// <summary>
	/// iTweenの"oncomplete"から呼ばれる.
	/// </summary>
	public void OnComplete()
	{
		if (_onComplete != null)
		{
			_onComplete();
		}
	}
}
