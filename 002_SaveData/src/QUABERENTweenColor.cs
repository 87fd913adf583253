/*
 * An NGUI tweener that blends widget colors. OnUpdate lerps from toward to by the tween factor and
 * writes the result to every UIWidget on the object. Begin starts the tween from the current color
 * of the first widget found.
 */
using UnityEngine;

/// <summary>
/// GameObjectのウィジェットの色をfromからtoへ変えるトゥイーン.
/// </summary>
public class QUABERENTweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		SetColor(gameObject, Color.Lerp(from, to, factor));
	}

	/// <summary>
	/// 今の色からcolorへ、duration秒で変える.
	/// </summary>
	public static QUABERENTweenColor Begin(GameObject go, float duration, Color color)
	{
		QUABERENTweenColor comp = UITweener.Begin<QUABERENTweenColor>(go, duration);
		comp.from = GetColor(go);
		comp.to = color;
		// A zero or negative duration applies the target color at once and disables the tweener,
		// so OnUpdate never runs.
		if (duration <= 0f)
		{
			SetColor(go, color);
			comp.enabled = false;
		}
		return comp;
	}

	/// <summary>
	/// GameObjectのウィジェット(UILabel, UISprite, UITexture)の色.
	/// </summary>
	public static Color GetColor(GameObject go)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		// An object with no widget reads as white, so a tween on it starts from white.
		return (widget != null) ? widget.color : Color.white;
	}

	public static void SetColor(GameObject go, Color color)
	{
		// The color is read from one widget but written to all of them, so several widgets on one
		// object end up with the same color.
		foreach (UIWidget widget in go.GetComponents<UIWidget>())
		{
			widget.color = color;
		}
	}
}
