/*
 * A main-menu button that, on press-down, clears its new-item badge text and reports its ID, the
 * touch position and its position summed through up to three parent transforms to an assigned
 * callback.
 */
using System;
using UnityEngine;

public class MainMenuBtns : BaseMenuBtns
{
	private Action<string, Vector3, Vector3> _onPressButtonCallback;
	public Action<string, Vector3, Vector3> onPressButtonCallback
	{
		set
		{
			_onPressButtonCallback = value;
		}
		get
		{
			return _onPressButtonCallback;
		}
	}

	void Start()
	{
		// The ranking button's ButtonActions component is switched off at start.
		if (id == "RANKING")
		{
			ButtonActions m = gameObject.GetComponent<ButtonActions>();
			if (m != null)
			{
				m.enabled = false;
			}
		}
	}

	public void OnPress(bool isDown)
	{
		if (!isDown)
			return;

		if (_onPressButtonCallback != null)
		{
			if (lb != null)
			{
				hasNewIcon = false;
				lb.text = menuName;
			}

			// Adds the local positions of up to three ancestors; for example, a button at (10,0)
			// under a parent at (100,50) gives (110,50).
			Vector3 pos = transform.localPosition;
			if (transform.parent != null)
			{
				pos = pos + transform.parent.localPosition;
				if (transform.parent.parent != null)
				{
					pos = pos + transform.parent.parent.localPosition;
					if (transform.parent.parent.parent != null)
					{
						pos = pos + transform.parent.parent.parent.localPosition;
					}
				}
			}

			_onPressButtonCallback(id, CalculateTouchPosition(), pos);
		}
	}

}
