// Stand-in for NGUI's UITweener: plays a value from 0 to 1 (or back) over duration after delay, then calls onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDelayLeft;
	bool mStarted;
	bool mForward = true;

	// Applies the tween at factor (0 = start, 1 = end).
	protected abstract void OnUpdate(float factor, bool isFinished);

	void Update()
	{
		float dt = Time.deltaTime;
		if (!mStarted) {
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f) {
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) {
				return;
			}
			dt = -mDelayLeft;
		}
		float step = duration > 0f ? dt / duration : 1f;
		mFactor = System.Math.Clamp(mFactor + (mForward ? step : -step), 0f, 1f);
		bool finished = mForward ? mFactor >= 1f : mFactor <= 0f;
		OnUpdate(mFactor, finished);
		if (finished) {
			mStarted = false;
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void PlayForward()
	{
		Play(true);
	}

	// Plays toward the end (forward) or back toward the start; a tween already at that end starts over.
	internal void Play(bool forward)
	{
		if (forward ? mFactor >= 1f : mFactor <= 0f) {
			mFactor = forward ? 0f : 1f;
			mStarted = false;
		}
		mForward = forward;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		OnUpdate(mFactor, false);
	}

	// Gets (or adds) the tweener of type T on go and plays it from the start over duration.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T[] found = go.GetComponents<T>();
		T comp = found.Length > 0 ? found[0] : go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mStarted = false;
		comp.mForward = true;
		comp.enabled = true;
		return comp;
	}
}
