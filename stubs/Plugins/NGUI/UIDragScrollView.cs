// Stand-in for NGUI's UIDragScrollView: names the scroll view that drags on this object move, and passes the
// object's press and release on to it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnPress(bool pressed)
	{
		if (scrollView != null && enabled && gameObject.activeInHierarchy) {
			scrollView.Press(pressed);
		}
	}
}
