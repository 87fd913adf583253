// Stand-in for NGUI's UIPlayTween: plays every tweener on its object and below, forward or back, and when all have finished calls onFinished and the event receiver.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public GameObject eventReceiver;
	public string callWhenFinished;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mActive;

	public void Play(bool forward)
	{
		mActive = 0;
		foreach (UITweener tw in GetComponentsInChildren<UITweener>(true)) {
			UITweener tween = tw;
			EventDelegate finished = null;
			finished = new EventDelegate(() => {
				tween.onFinished.Remove(finished);
				OnFinished();
			});
			tween.onFinished.Add(finished);
			mActive++;
			tween.Play(forward);
		}
	}

	void OnFinished()
	{
		if (--mActive == 0) {
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) {
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
