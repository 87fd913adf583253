/*
 * Plays press feedback chosen by typeName when OnPress reports a press going down. Most types
 * pulse the object to 1.05 times its base scale and back; the base scale is captured in Start or
 * set through SetScale. "Start" blinks the object instead, and "RankingDecide" fades each child's
 * alpha out and back in.
 */
using UnityEngine;

public class ButtonActions : MonoBehaviour
{
	public string typeName;

	private float scaleX;

	private float scaleY;

	private float scaleRatio;

	private float duration;

	private UIWidget uIWidget;

	private float originalAlpha;

	private void Start()
	{
		duration = 0.5f;
		scaleRatio = 1.05f;
		scaleX = base.transform.localScale.x;
		scaleY = base.transform.localScale.y;
	}

	public void SetScale(float x, float y)
	{
		scaleX = x;
		scaleY = y;
	}

	private void OnPress(bool isDown)
	{
		if (!isDown)
		{
			return;
		}
		// A zero base scale disables every effect, for example after SetScale(0, 0) or when the
		// object was collapsed at Start.
		if (!base.enabled || scaleX == 0f || scaleY == 0f)
		{
			return;
		}
		// A typeName that matches none of the branches plays nothing.
		if (typeName == "Decide")
		{
			// With duration 0.5, the pulse grows for 0.25 s, then a second tween that starts at
			// 0.25 s shrinks it back over another 0.25 s.
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX * scaleRatio, "y", scaleY * scaleRatio, "time", duration / 2f, "delay", 0));
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX, "y", scaleY, "time", duration / 2f, "delay", duration / 2f));
		}
		else if (typeName == "Cancel")
		{
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX * scaleRatio, "y", scaleY * scaleRatio, "time", duration / 2f, "delay", 0));
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX, "y", scaleY, "time", duration / 2f, "delay", duration / 2f));
		}
		else if (typeName == "Text")
		{
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX * scaleRatio, "y", scaleY * scaleRatio, "time", duration / 2f, "delay", 0));
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX, "y", scaleY, "time", duration / 2f, "delay", duration / 2f));
		}
		else if (typeName == "Thumbnail")
		{
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX * scaleRatio, "y", scaleY * scaleRatio, "time", duration / 2f, "delay", 0));
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX, "y", scaleY, "time", duration / 2f, "delay", duration / 2f));
		}
		else if (typeName == "Start")
		{
			// Blink: collapse at once, restore at 0.125 s, collapse again at 0.25 s and restore at
			// 0.375 s.
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.01f, "delay", 0));
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX, "y", scaleY, "time", 0.01, "delay", duration / 4f));
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.01f, "delay", duration / 4f + duration / 4f));
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX, "y", scaleY, "time", 0.01, "delay", duration / 4f + duration / 4f + duration / 4f));
		}
		else if (typeName == "RankingDecide")
		{
			// Each direct child must carry a UIWidget; it gets one tween to alpha 0 over 0.2 s and
			// another back to its original alpha after a 0.2 s delay.
			foreach (Transform item in base.transform)
			{
				uIWidget = item.gameObject.GetComponent<UIWidget>();
				originalAlpha = uIWidget.alpha;
				TweenAlpha tweenAlpha = item.gameObject.AddComponent<TweenAlpha>();
				tweenAlpha.from = originalAlpha;
				tweenAlpha.to = 0f;
				tweenAlpha.duration = 0.2f;
				TweenAlpha tweenAlpha2 = item.gameObject.AddComponent<TweenAlpha>();
				tweenAlpha2.to = originalAlpha;
				tweenAlpha2.from = 0f;
				tweenAlpha2.delay = 0.2f;
				tweenAlpha2.duration = 0.2f;
			}
		}
		else if (typeName == string.Empty)
		{
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX * scaleRatio, "y", scaleY * scaleRatio, "time", duration / 2f, "delay", 0));
			iTween.ScaleTo(base.gameObject, iTween.Hash("x", scaleX, "y", scaleY, "time", duration / 2f, "delay", duration / 2f));
		}
	}
}
