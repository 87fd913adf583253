// Stand-in for NGUI's UIInput: the typed value, shown on its label, with change callbacks; a tap opens the
// on-screen keyboard, whose text becomes the value.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput selection;

	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";
	TouchScreenKeyboard mKeyboard;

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

	// NGUI's tap on the field: selected, with the keyboard open on its text.
	void OnSelect(bool isSelected)
	{
		if (!isSelected) {
			return;
		}
		if (label == null) {
			label = GetComponentInChildren<UILabel>();
		}
		selection = this;
		mKeyboard = TouchScreenKeyboard.Open(mValue, TouchScreenKeyboardType.Default, false, false, false, false, "");
	}

	void Update()
	{
		if (mKeyboard == null) {
			return;
		}
		value = mKeyboard.text;
		if (mKeyboard.done) {
			mKeyboard = null;
			if (selection == this) {
				selection = null;
			}
		}
	}
}
