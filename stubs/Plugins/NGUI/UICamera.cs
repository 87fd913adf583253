// Stand-in for NGUI's UICamera: the touch being handled and the object under it. The first touch presses the
// collider its camera's ray hits (OnPress true), and its end releases it (OnPress false, then OnClick when the
// touch ends on the same object), as NGUI sends them; after the scripts' Updates, so a room raycast of the same
// touch still sees the widget the press then hides.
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

	// The object whose collider the camera's ray through the screen point hits first.
	GameObject Raycast(Vector2 screen)
	{
		Camera cam = GetComponent<Camera>();
		RaycastHit hit;
		if (cam != null && Physics.Raycast(cam.ScreenPointToRay(screen), out hit, cam.farClipPlane - cam.nearClipPlane)) {
			return hit.collider.gameObject;
		}
		return null;
	}
}
