/*
 * Reveals a label's text a few characters at a time. UpdateText sets the target label and resets
 * progress. Each frame, Update adds elapsed time times speed to a fractional counter and writes
 * the growing prefix to the label. Once the whole text is shown, the next Update calls Complete,
 * which clears the animating flag and fires the completion callback. ShowImmediateText jumps to
 * the end and completes at once, and a static switch turns off the gradual reveal for every
 * instance.
 */
using System;
using UnityEngine;

/// <summary>
/// メッセージの文字送り (1文字ずつ表示する) 演出. MessageWindowView などのラベルに使う.
/// </summary>
public class MessageWindowTypoEffect : MonoBehaviour
{
	// 1秒に表示する文字数の初期値
	private const int DEFAULT_MESSAGE_SPEED = 30;

	// 文字送りを強制的に切る (全メッセージ共通)
	private static bool s_isForceAnimationOff = false;

	private UILabel _targetLabel;
	private string _text = string.Empty;
	private int _showLength;
	/// <summary>
	/// Fractional characters owed; each whole unit reveals one more character and the remainder
	/// carries over to later frames.
	/// </summary>
	private float _showCount;
	private bool _isAnimate;
	private int _messageSpeed = DEFAULT_MESSAGE_SPEED;
	private int _otherLangCorrectionValue = 1;
	private Action _completeTextMessCallback;

	/// <summary>
	/// メッセージを全て表示した時に呼ばれる.
	/// </summary>
	public Action completeTextMessCallback
	{
		get { return _completeTextMessCallback; }
		set { _completeTextMessCallback = value; }
	}

	/// <summary>
	/// 日本語以外の文字送り速度の倍率 (文字数が多いため).
	/// </summary>
	public int otherLangCorrectionValue
	{
		get { return _otherLangCorrectionValue; }
		set { _otherLangCorrectionValue = value; }
	}

	public static void SetForceAnimationOff(bool isOff)
	{
		s_isForceAnimationOff = isOff;
	}

	/// <summary>
	/// label に txt を文字送りで表示する. アニメーション無しでも完了のコールバックは次のフレームで呼ぶ.
	/// </summary>
	public void UpdateText(UILabel label, string txt, bool isAnimate = true, bool isSkipLuaCommand = false, string targetActorName = "")
	{
		_targetLabel = label;
		_text = (txt == null) ? string.Empty : txt;
		// The language multiplier is reset with every new message, so callers must set
		// otherLangCorrectionValue after UpdateText, not before it.
		_otherLangCorrectionValue = 1;

		if (_text.Length == 0)
		{
			// Empty text never starts animating, so no completion callback fires for it.
			_isAnimate = false;
			_targetLabel.text = string.Empty;
			return;
		}

		// With animation off, _isAnimate still becomes true and the full length is already shown,
		// so the next Update goes straight to Complete and the callback runs one frame later.
		_isAnimate = true;
		if (!isAnimate || s_isForceAnimationOff)
		{
			_showLength = _text.Length;
			_targetLabel.text = _text;
			return;
		}

		_showLength = 0;
		_showCount = 0f;
		_targetLabel.text = string.Empty;
	}

	public bool IsAnimate()
	{
		return _isAnimate;
	}

	/// <summary>
	/// 文字送り中のメッセージを全て表示する.
	/// </summary>
	public void ShowImmediateText()
	{
		if (!_isAnimate)
			return;

		_showLength = _text.Length;
		_targetLabel.text = _text;
		Complete();
	}

	/// <summary>
	/// 1秒に表示する文字数.
	/// </summary>
	public void SetMessageSpeed(int speed)
	{
		_messageSpeed = speed;
	}

	public void SetPivotCenter()
	{
		if (_targetLabel != null)
		{
			_targetLabel.pivot = UIWidget.Pivot.Center;
		}
	}

	public void SetPivotLeft()
	{
		if (_targetLabel != null)
		{
			_targetLabel.pivot = UIWidget.Pivot.Left;
		}
	}

	void Update()
	{
		if (!_isAnimate)
			return;

		if (_showLength < _text.Length)
		{
			// 速度 0 以下は一度に全て表示
			if (_messageSpeed <= 0)
			{
				_showLength = _text.Length;
			}
			else
			{
				// At 30 characters per second with multiplier 2, a 0.05 s frame adds 3.0, so three
				// characters appear; a multiplier below 1 counts as 1.
				_showCount += Time.deltaTime * _messageSpeed * Mathf.Max(1, _otherLangCorrectionValue);
				while (_showCount >= 1f && _showLength < _text.Length)
				{
					_showCount -= 1f;
					_showLength = NextShowLength(_showLength);
				}
			}
			_targetLabel.text = _text.Substring(0, _showLength);
			return;
		}

		Complete();
	}

	/// <summary>
	/// 次の1文字. NGUI の [..] の書式はまとめて進める.
	/// </summary>
	private int NextShowLength(int length)
	{
		// A run of "[...]" tags is skipped whole before the visible character is counted: in
		// "[ff0000]A" the length jumps from 0 past the tag to 8 and returns 9, so a tag is never
		// shown half-written. An unclosed '[' counts as an ordinary character.
		while (length < _text.Length && _text[length] == '[')
		{
			int close = _text.IndexOf(']', length);
			if (close < 0)
				break;
			length = close + 1;
		}
		return Mathf.Min(length + 1, _text.Length);
	}

	private void Complete()
	{
		_isAnimate = false;
		if (_completeTextMessCallback != null)
		{
			_completeTextMessCallback();
		}
	}
}
