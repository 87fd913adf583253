// Stand-in for NGUI's UIScrollView: moves its panel's content, keeps drag state, momentum and scroll bars.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum LockState
	{
		None,
		Horizontal,
		Vertical
	}

	public enum DragState
	{
		None,
		Down,
		Up
	}

	public delegate void OnDragStart();
	public delegate void OnDragFinished();

	public LockState lockState = LockState.None;
	public DragState dragState = DragState.None;
	public Vector2 customMovement = new Vector2(1f, 1f);
	public float momentumAmount = 35f;
	public Vector3 currentMomentum = Vector3.zero;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public OnDragStart onDragStart;
	public OnDragFinished onDragFinished;

	UIPanel mPanel;
	bool mPressed;
	bool mStartKept;
	Vector3 mStartPosition;
	Vector2 mStartClipOffset;

	public UIPanel panel
	{
		get {
			if (mPanel == null) {
				mPanel = GetComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	public bool isDragging
	{
		get { return mPressed; }
	}

	public bool canMoveHorizontally
	{
		get { return customMovement.x != 0f && lockState != LockState.Vertical; }
	}

	public bool canMoveVertically
	{
		get { return customMovement.y != 0f && lockState != LockState.Horizontal; }
	}

	// The area the child widgets cover, in the panel's space.
	public Bounds bounds
	{
		get {
			bool any = false;
			float x0 = 0f, y0 = 0f, x1 = 0f, y1 = 0f;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) {
				Vector3 p = w.transform.position - transform.position;
				// Each widget's position is taken as its centre and its scale is ignored; NGUI
				// measures the widget corners, so off-centre pivots give other bounds.
				float l = p.x - w.width * 0.5f, r = p.x + w.width * 0.5f;
				float b = p.y - w.height * 0.5f, t = p.y + w.height * 0.5f;
				if (!any) {
					x0 = l; x1 = r; y0 = b; y1 = t;
					any = true;
				}
				else {
					x0 = System.Math.Min(x0, l); x1 = System.Math.Max(x1, r);
					y0 = System.Math.Min(y0, b); y1 = System.Math.Max(y1, t);
				}
			}
			return new Bounds(new Vector3((x0 + x1) * 0.5f, (y0 + y1) * 0.5f, 0f), new Vector3(x1 - x0, y1 - y0, 0f));
		}
	}

	void Awake()
	{
		KeepStart();
	}

	void KeepStart()
	{
		if (!mStartKept && panel != null) {
			mStartKept = true;
			mStartPosition = transform.localPosition;
			mStartClipOffset = panel.clipOffset;
		}
	}

	// Puts the content back where it was when the scroll view came up, along the axes it moves on.
	public void InitScrollPosition()
	{
		KeepStart();
		StopScroll();
		Vector3 move = mStartPosition - transform.localPosition;
		move.x = canMoveHorizontally ? move.x : 0f;
		move.y = canMoveVertically ? move.y : 0f;
		MoveRelative(move);
		Vector2 co = panel.clipOffset;
		panel.clipOffset = new Vector2(canMoveHorizontally ? mStartClipOffset.x : co.x, canMoveVertically ? mStartClipOffset.y : co.y);
	}

	public void ResetPosition()
	{
		// The content goes back to where it was at Awake; NGUI's ResetPosition instead drags it to
		// the content pivot through SetDragAmount.
		InitScrollPosition();
		UpdateScrollbars(true);
	}

	public void DisableSpring()
	{
		foreach (SpringPanel sp in GetComponents<SpringPanel>()) {
			sp.enabled = false;
		}
	}

	public void StopScroll()
	{
		DisableSpring();
		currentMomentum = Vector3.zero;
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
		UpdateScrollbars(false);
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		// The vector is passed on unchanged; NGUI first turns it from world into local space with
		// InverseTransformPoint.
		MoveRelative(absolute);
	}

	public void Press(bool pressed)
	{
		if (pressed) {
			currentMomentum = Vector3.zero;
			DisableSpring();
			dragState = DragState.Down;
			mPressed = true;
			if (onDragStart != null) {
				onDragStart();
			}
		}
		else if (mPressed) {
			mPressed = false;
			dragState = DragState.Up;
			if (onDragFinished != null) {
				onDragFinished();
			}
		}
	}

	// Forgets the touch that was dragging.
	public void ResetDragID()
	{
		mPressed = false;
	}

	// Shows the visible part of the content on the scroll bars (0 = top / left end, 1 = the other end).
	public void UpdateScrollbars(bool recalculateBounds)
	{
		// recalculateBounds is ignored: bounds are measured afresh on every call.
		if (horizontalScrollBar == null && verticalScrollBar == null) {
			return;
		}
		Bounds b = bounds;
		Vector4 cr = panel.finalClipRegion;
		if (horizontalScrollBar != null) {
			horizontalScrollBar.value = Fraction(cr.x - cr.z * 0.5f - b.min.x, b.size.x - cr.z);
		}
		if (verticalScrollBar != null) {
			verticalScrollBar.value = Fraction(b.max.y - (cr.y + cr.w * 0.5f), b.size.y - cr.w);
		}
	}

	static float Fraction(float scrolled, float range)
	{
		return range > 0f ? System.Math.Clamp(scrolled / range, 0f, 1f) : 0f;
	}
}
