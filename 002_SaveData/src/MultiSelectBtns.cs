/*
 * Selection button that, on press-down only, calls its delegate with its id after a 0.1 second
 * delay, and either plays the "select" sound or tells the Lua select-message handler which id was
 * touched.
 */
using UnityEngine;
using System;

public class MultiSelectBtns : MonoBehaviour
{
	public int id;
	public UILabel lb;
	public UISprite bg;
	public UISprite frame;
	public string selectName;
	public Action<int> didPressSelectDelegate;
	public bool hasSelectSound = false;

	public void OnPress (bool isDown)
	{
		if (!isDown) {
			return;
		}
		if (didPressSelectDelegate != null) {
			QUABERENActionDelay.Action (0.1f).Play (() => {
				// Checked again because the delegate may be cleared during the delay.
				if (didPressSelectDelegate != null) {
					didPressSelectDelegate (id);
				}
			});
		}
		if (hasSelectSound) {
			DRAudioManager.GetInstance ().PlaySE ("select", null);
		} else {
			// The Lua guard skips the call when the table or its OnTouchStart function is not
			// defined.
			MelteRen.GetInstance ().luaContext.doString ("if EventSequence_SelectMessage ~= nil and EventSequence_SelectMessage.OnTouchStart ~= nil then EventSequence_SelectMessage.OnTouchStart(" + id.ToString () + ") end");
		}
	}
}
