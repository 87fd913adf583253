// Stand-in for NGUI's UICamera: the touch being handled and the object under it. The first touch presses the
// collider its camera's ray hits with the highest widget depth (OnPress true), and its end releases it (OnPress
// false, then OnClick when the touch ends on the same object), as NGUI sends them; after the scripts' Updates, so a
// room raycast of the same touch still sees the widget the press then hides.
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

	MouseOrTouch m_touch = new MouseOrTouch();
	GameObject m_pressed;
	Vector2 m_start;

	void LateUpdate()
	{
		if (Input.touchCount == 0) {
			return;
		}
		Touch touch = Input.GetTouch(0);
		hoveredObject = Raycast(touch.position);
		currentTouch = m_touch;
		if (touch.phase == TouchPhase.Began) {
			m_start = touch.position;
			m_touch.totalDelta = Vector2.zero;
			m_pressed = hoveredObject;
			if (m_pressed != null) {
				m_pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			m_touch.totalDelta = touch.position - m_start;
			if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && m_pressed != null) {
				GameObject pressed = m_pressed;
				m_pressed = null;
				pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (touch.phase == TouchPhase.Ended && pressed == hoveredObject) {
					pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		currentTouch = null;
	}

	// The object whose collider the camera's ray through the screen point hits, as NGUI orders the hits: the highest
	// widget depth, then the nearest.
	GameObject Raycast(Vector2 screen)
	{
		Camera cam = GetComponent<Camera>();
		GameObject found = null;
		int foundDepth = 0;
		float foundDistance = 0f;
		if (cam == null) {
			return null;
		}
		foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(screen), cam.farClipPlane - cam.nearClipPlane)) {
			int depth = Depth(hit.collider.gameObject);
			if (found == null || depth > foundDepth || depth == foundDepth && hit.distance < foundDistance) {
				found = hit.collider.gameObject;
				foundDepth = depth;
				foundDistance = hit.distance;
			}
		}
		return found;
	}

	// NGUI's raycast depth: the object's own widget's depth, else the lowest of its children's widgets, else 0.
	static int Depth(GameObject go)
	{
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		int depth = widgets.Length == 0 ? 0 : int.MaxValue;
		foreach (UIWidget w in widgets) {
			if (w.gameObject == go) {
				return w.depth;
			}
			depth = Mathf.Min(depth, w.depth);
		}
		return depth;
	}
}
