// Stand-in for NGUI's UIPlayTween: plays every tweener on its object and below, forward or back.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public void Play(bool forward)
	{
		foreach (UITweener tw in GetComponentsInChildren<UITweener>(true)) {
			tw.Play(forward);
		}
	}
}
