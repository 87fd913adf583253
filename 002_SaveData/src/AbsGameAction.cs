/*
 * Base for actions that run, then signal completion through the callback.
 */
using System;

/// <summary>
/// 実行して、終わったらコールバックを呼ぶアクション.
/// </summary>
public abstract class AbsGameAction
{
	public abstract void Play(Action completeCallback);
}
