// Stand-in for NGUI's UICamera: the touch being handled and the object under it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 totalDelta;
	}

	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject;

	public bool allowMultiTouch = true;
}
