/*
 * Delays a callback by a number of seconds as a game action. Play creates the shared runner object
 * if there is none yet. It then starts a coroutine on the runner that waits in scaled time and
 * calls the callback unless Stop was called first.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 指定秒数待ってからコールバックを呼ぶ. QUABERENActionDelay.Action(sec).Play(() => {...});
/// 待ちはシーン上の実行用オブジェクトのコルーチン(スケール時間)で行う.
/// </summary>
public class QUABERENActionDelay : AbsGameAction
{
	/// <summary>
	/// コルーチンを動かすためのオブジェクト. シーンの読み込みで消えたら作り直す.
	/// </summary>
	private class Runner : MonoBehaviour
	{
	}

	private static Runner _runner;

	private float _delay;
	private bool _isStopped;

	private QUABERENActionDelay(float delay)
	{
		_delay = delay;
	}

	public static QUABERENActionDelay Action(float sec)
	{
		return new QUABERENActionDelay(sec);
	}

	public override void Play(Action completeCallback)
	{
		// Play clears the stop flag, so a stopped instance can be replayed; Stop cancels every
		// pending wait of this instance, because they share one flag.
		_isStopped = false;
		if (_runner == null)
		{
			_runner = new GameObject("QUABERENActionDelay").AddComponent<Runner>();
		}
		_runner.StartCoroutine(Wait(completeCallback));
	}

	/// <summary>
	/// 止める(コールバックは呼ばれない).
	/// </summary>
	public void Stop()
	{
		_isStopped = true;
	}

	private IEnumerator Wait(Action completeCallback)
	{
		// WaitForSeconds uses scaled time, so while Time.timeScale is 0 the wait does not finish.
		yield return new WaitForSeconds(_delay);
		if (!_isStopped && completeCallback != null)
		{
			completeCallback();
		}
	}
}
