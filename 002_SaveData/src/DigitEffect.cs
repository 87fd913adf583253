/*
 * Animates a UILabel's number toward a target value through Unity's per-frame Update. UpdateDigit
 * starts or restarts a run, and Update interpolates the value. Complete ends the run exactly once,
 * whether it is reached by elapsed time, by SkipTween or by a zero duration.
 */
using System;
using UnityEngine;

/// <summary>
/// 数字のカウントアップ (カウントダウン) 演出. ラベルの数字を from から to まで time 秒で変える.
/// </summary>
public class DigitEffect : MonoBehaviour
{
	private UILabel _targetLabel;
	private int _from;
	private int _to;
	private int _current;
	private float _time;
	private float _elapsedTime;
	private bool _isPlaying;
	private Action _onUpdateCallback;     // 表示する数字が変わるたびに呼ばれる
	private Action _onCompleteCallback;

	/// <summary>
	/// time が 0 以下なら最後の数字をすぐに表示する.
	/// </summary>
	public void UpdateDigit(UILabel label, int from, int to, float time, Action updateCallback = null, Action completeCallback = null)
	{
		_targetLabel = label;
		_from = from;
		_to = to;
		_current = from;
		_time = time;
		_elapsedTime = 0f;
		_onUpdateCallback = updateCallback;
		_onCompleteCallback = completeCallback;
		_isPlaying = true;

		if (_time <= 0f)
		{
			SetDigit(_to);
			Complete();
			return;
		}
		_targetLabel.text = _from.ToString();
	}

	public bool IsPlaying()
	{
		return _isPlaying;
	}

	/// <summary>
	/// 演出を飛ばして最後の数字を表示する.
	/// </summary>
	public void SkipTween()
	{
		if (!_isPlaying)
			return;

		SetDigit(_to);
		Complete();
	}

	void Update()
	{
		if (!_isPlaying)
			return;

		_elapsedTime += Time.deltaTime;
		// Example: from 0 to 100 over 2 s, after 0.5 s rate is 0.25 and the label shows 25.
		// Clamp01 prevents overshoot on the last frame.
		float rate = Mathf.Clamp01(_elapsedTime / _time);
		SetDigit(Mathf.RoundToInt(Mathf.Lerp(_from, _to, rate)));
		if (rate >= 1f)
		{
			Complete();
		}
	}

	private void SetDigit(int value)
	{
		// The update callback fires only when the shown number actually changes.
		if (value == _current && _targetLabel.text == value.ToString())
			return;

		_current = value;
		_targetLabel.text = value.ToString();
		if (_onUpdateCallback != null)
		{
			_onUpdateCallback();
		}
	}

	private void Complete()
	{
		_isPlaying = false;
		_onUpdateCallback = null;
		// The callbacks are cleared before the completion callback runs, so if that callback
		// starts a new run, the new callbacks survive.
		Action callback = _onCompleteCallback;
		_onCompleteCallback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
