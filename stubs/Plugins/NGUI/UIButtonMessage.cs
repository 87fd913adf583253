// Stand-in for NGUI's UIButtonMessage: on its trigger (click, press, or a touch coming over it) it sends functionName to the target (or its own object).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnTouchOver
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (trigger == Trigger.OnClick) {
			Send();
		}
	}

	void OnPress(bool isPressed)
	{
		if (isPressed && trigger == Trigger.OnPress) {
			Send();
		}
	}

	void OnHover(bool isOver)
	{
		if (isOver && trigger == Trigger.OnTouchOver) {
			Send();
		}
	}

	// A dragging touch comes over this widget.
	void OnDragOver(GameObject draggedObject)
	{
		if (trigger == Trigger.OnTouchOver) {
			Send();
		}
	}

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) {
			return;
		}
		foreach (UIButton b in GetComponents<UIButton>()) {
			if (!b.isEnabled) {
				return;
			}
		}
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
