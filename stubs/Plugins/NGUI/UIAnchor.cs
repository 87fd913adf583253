// Stand-in for NGUI's UIAnchor: the screen side an object is anchored to and its pixel offset.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		Top,
		Bottom
	}

	public Side side = Side.Top;
	public Vector2 pixelOffset;
}
