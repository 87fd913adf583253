// Stand-in for NGUI's UIInput: the typed value, shown on its label, with change callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput selection;

	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";

	public string value
	{
		get { return mValue; }
		set {
			if (mValue == value) {
				return;
			}
			mValue = value;
			if (label != null) {
				label.text = value;
			}
			EventDelegate.Execute(onChange);
		}
	}
}
