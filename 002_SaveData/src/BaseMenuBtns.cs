/*
 * Base for menu buttons: holds the label, name, ID and new-icon flag, and converts the current
 * touch into UI coordinates through GameUIUtility. It returns zero when no touch is active.
 */
using UnityEngine;

/// <summary>
/// メニュー - ベース  
/// </summary>
public class BaseMenuBtns : MonoBehaviour {
	public UILabel lb;
	public string menuName;
	public string id = "";
	public bool hasNewIcon = false;


	/// <summary>
	/// タッチポジション算出  
	/// </summary>
	/// <returns>タッチポジション</returns>
	protected Vector3 CalculateTouchPosition() {
		Vector3 touchPos = Vector3.zero;
		if(Input.touchCount > 0) {
			Vector3 touchPosition = Input.mousePosition;
			touchPos = GameUIUtility.ScreenToUIPoint(touchPosition, RoomViewController.GetInstance().uiRoot, RoomViewController.GetInstance().lookTarget[0]);
		}
		return touchPos;
	}
}
