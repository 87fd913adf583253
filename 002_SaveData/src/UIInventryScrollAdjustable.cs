/*
 * On Start, shrinks the height (w) of the attached UIPanel's base clip region by 5 units, so a
 * clip height of 400 becomes 395.
 */
using UnityEngine;

public class UIInventryScrollAdjustable : MonoBehaviour {

	public BoxCollider collider;

	// Use this for initialization
	void Start () {

        UIPanel panel = gameObject.GetComponent<UIPanel>();
        var adjust = Utility.GetScrollAditionalY();
        if ( ScreenUtility.OriginalAspectRatio == ScreenUtility.AspectRatio.OTHER )
        {
        }
        Vector4 clip = panel.baseClipRegion;
        //インベントリの上下が物理的に隠れて見えない部分を減らし視認性を調整 
        clip.w -= 5.0f;
        panel.baseClipRegion = clip;
	}
}
