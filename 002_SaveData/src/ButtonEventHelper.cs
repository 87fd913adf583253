/*
 * Forwards OnClicked to OnClickAction with itself, so a handler can read tag.
 */
using System;
using UnityEngine;

public class ButtonEventHelper : MonoBehaviour
{
	public int tag;

	public Action<ButtonEventHelper> OnClickAction;

	public void OnClicked()
	{
		if (OnClickAction != null)
		{
			OnClickAction(this);
		}
	}
}
