/*
 * Menu button that, on press-down with a callback assigned, clears its new-item marker by
 * restoring the label to the plain menu name, then passes its id to the callback.
 */
using System;
using UnityEngine;
public class AlrelinMenuBtns : BaseMenuBtns
{
    private Action<string> _onPressButtonCallback;

    public Action<string> onPressButtonCallback
    {
        get { return this._onPressButtonCallback; }
        set { this._onPressButtonCallback = value; }
    }

    public void OnPress(bool isDown)
    {
        if (!isDown)
        {
            return;
        }

        if (_onPressButtonCallback != null)
        {
			if(lb!= null)
			{
				hasNewIcon = false;
				lb.text = menuName;
			}
			_onPressButtonCallback(this.id);
        }
    }

}
