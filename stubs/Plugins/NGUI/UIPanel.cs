// Stand-in for NGUI's UIPanel: render order, depth and the clip region that scroll views move.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public enum RenderQueue
	{
		Automatic,
		StartAt,
		Explicit
	}

	public delegate void OnClippingMoved(UIPanel panel);

	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public int depth;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.AlphaClip;
	public bool isAnimate;
	public OnClippingMoved onClipMove;

	Vector2 mClipOffset;

	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set {
			if (mClipOffset.x == value.x && mClipOffset.y == value.y) {
				return;
			}
			mClipOffset = value;
			if (onClipMove != null) {
				onClipMove(this);
			}
		}
	}

	public Vector4 clipRange
	{
		get { return baseClipRegion; }
		set { baseClipRegion = value; }
	}

	// The clip region in the panel's space: the base region moved by the clip offset.
	public Vector4 finalClipRegion
	{
		get { return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}

	// Bottom-left, top-left, top-right, bottom-right of the clip region in world space.
	public Vector3[] worldCorners
	{
		get {
			Vector4 cr = finalClipRegion;
			Vector3 p = transform.position;
			float x0 = p.x + cr.x - cr.z * 0.5f, x1 = p.x + cr.x + cr.z * 0.5f;
			float y0 = p.y + cr.y - cr.w * 0.5f, y1 = p.y + cr.y + cr.w * 0.5f;
			return new Vector3[] {
				new Vector3(x0, y0, p.z),
				new Vector3(x0, y1, p.z),
				new Vector3(x1, y1, p.z),
				new Vector3(x1, y0, p.z)
			};
		}
	}

	// The move that brings content spanning min..max (panel space) back inside the clip region.
	public Vector3 CalculateConstrainOffset(Vector3 min, Vector3 max)
	{
		Vector4 cr = finalClipRegion;
		return new Vector3(
			ConstrainAxis(min.x, max.x, cr.x - cr.z * 0.5f, cr.x + cr.z * 0.5f, false),
			ConstrainAxis(min.y, max.y, cr.y - cr.w * 0.5f, cr.y + cr.w * 0.5f, true),
			0f);
	}

	// Content smaller than the view stays inside it (aligned to the left / top edge), larger content covers the view.
	static float ConstrainAxis(float min, float max, float viewMin, float viewMax, bool alignToMax)
	{
		if (max - min <= viewMax - viewMin) {
			return alignToMax ? viewMax - max : viewMin - min;
		}
		if (min > viewMin) {
			return viewMin - min;
		}
		if (max < viewMax) {
			return viewMax - max;
		}
		return 0f;
	}

	// Rebuilds the panel's draw calls; headless nothing is drawn.
	void UpdateSelf()
	{
	}
}
