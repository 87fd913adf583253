// Stand-in for NGUI's UIWidget: a widget's colour, alpha, depth, size and pivot, kept as state.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		Left,
		Top,
		Center,
		Bottom
	}

	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;
	public Pivot pivot = Pivot.Center;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// Sizes the widget to its content; a widget without content keeps its size.
	public virtual void MakePixelPerfect()
	{
	}
}
