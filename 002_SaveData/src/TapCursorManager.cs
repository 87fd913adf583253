/*
 * Shows a cursor where the player taps in the room and hides it after half a second. Awake loads
 * the prefab once and attaches it under the room view controller's top panel, so that controller
 * must already exist when this component is added. Every show or hide first stops any pending hide
 * coroutine, so two timers never overlap.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 村でタップした位置に出すカーソル. RoomViewController.InitRoom で追加される.
/// </summary>
public class TapCursorManager : MonoBehaviour
{
	private const string tapCursorPrefName = "Prefabs/Room/TapCursor";

	// カーソルを表示しておく時間
	private const float DISPLAY_TIME = 0.5f;

	private GameObject _cursorObj;
	private IEnumerator _hideCoroutine;

	void Awake()
	{
		GameObject pref = FileUtility.LoadResource(tapCursorPrefName) as GameObject;
		_cursorObj = NGUITools.AddChild(RoomViewController.GetInstance().topPannelPref, pref);
		_cursorObj.SetActive(false);
	}

	void OnDestroy()
	{
		if (_cursorObj != null)
		{
			Destroy(_cursorObj);
			_cursorObj = null;
		}
	}

	/// <summary>
	/// (x, y) にカーソルを DISPLAY_TIME 秒表示する.
	/// </summary>
	public void SetPosition(float x, float y)
	{
		StopHideCoroutine();
		_cursorObj.transform.localPosition = new Vector3(x, y, 0f);
		// Turning the object off and on again runs its enable handlers again, so any effect on the
		// cursor starts over even for a tap at the same spot.
		_cursorObj.SetActive(false);
		_cursorObj.SetActive(true);
		_hideCoroutine = DelayHide();
		StartCoroutine(_hideCoroutine);
	}

	public void Hide()
	{
		StopHideCoroutine();
		_cursorObj.SetActive(false);
	}

	private IEnumerator DelayHide()
	{
		yield return new WaitForSeconds(DISPLAY_TIME);
		// The field is cleared before hiding, so a later StopHideCoroutine does not try to stop a
		// coroutine that has already finished.
		_hideCoroutine = null;
		_cursorObj.SetActive(false);
	}

	private void StopHideCoroutine()
	{
		if (_hideCoroutine != null)
		{
			StopCoroutine(_hideCoroutine);
			_hideCoroutine = null;
		}
	}
}
