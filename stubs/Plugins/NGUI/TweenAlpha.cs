// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mValue = 1f;

	public float value
	{
		get {
			// Only UIWidget alpha is read and set here; NGUI's TweenAlpha also drives a UIPanel's
			// alpha.
			UIWidget[] w = GetComponents<UIWidget>();
			return w.Length > 0 ? w[0].alpha : mValue;
		}
		set {
			mValue = value;
			foreach (UIWidget w in GetComponents<UIWidget>()) {
				w.alpha = value;
			}
		}
	}

	void Awake()
	{
		from = to = value;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}
