/*
 * On Awake, shifts this object's UIAnchor vertically when the original aspect ratio is 3:2. It
 * returns early on iPads, 16:9 layouts and iPhone screens at least 641 pixels wide.
 */
using UnityEngine;

public class UIAnchorAdjustable : MonoBehaviour {
    void Awake()
    {
		if (Utility.isIPhone () && Screen.width >= 641) {
			return;
		}
		if (Utility.isIPad ()) {
			return;
		}
		if (ScreenUtility.OriginalAspectRatio == ScreenUtility.AspectRatio.RATIO_16_9) {
			return;
		}

        UIAnchor ancTarget = this.gameObject.GetComponent<UIAnchor>();
        // Example: a height of 960 gives distance 80, so Top anchors get a y offset of -40 and
        // Bottom anchors get +40.
        float distance = (Screen.height - 640f) / 2f / 2f;
        bool adjustable = false;
        if (ScreenUtility.OriginalAspectRatio == ScreenUtility.AspectRatio.RATIO_3_2) {
            adjustable = true;
        }

        if (ancTarget.side == UIAnchor.Side.Top)
        {
            if (adjustable) {
                ancTarget.pixelOffset = new Vector2(0, -distance / 2);
            }
        }

        if (ancTarget.side == UIAnchor.Side.Bottom)
        {
            if (adjustable) {
                ancTarget.pixelOffset = new Vector2(0, distance / 2);
            }
        }

    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
