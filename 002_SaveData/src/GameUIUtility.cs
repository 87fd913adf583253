/*
 * Static helpers for NGUI UI: converting screen positions into local coordinates under a UIRoot
 * through a UI camera, finding the top and bottom screen edges in those coordinates, and turning a
 * button on or off through its BoxCollider and widget alpha. The screen-edge helpers need the
 * RoomViewController instance to supply the root and the camera in lookTarget[0].
 */
using UnityEngine;
using System;

/// <summary>
/// NGUIまわりの共通処理.
/// </summary>
public static class GameUIUtility
{
	/// <summary>
	/// スクリーン座標を、UIRoot配下のローカル座標にする.
	/// </summary>
	public static Vector3 ScreenToUIPoint(Vector3 screenPosition, UIRoot uiRoot, Camera uiCamera)
	{
		Vector3 worldPosition = uiCamera.ScreenToWorldPoint(screenPosition);
		// InverseTransformPoint makes the point relative to the root's position, rotation and
		// scale, so it can be used directly as a local position of a direct child of the root.
		return uiRoot.transform.InverseTransformPoint(worldPosition);
	}

	/// <summary>
	/// 画面の上端(中央)のUI座標.
	/// </summary>
	public static Vector3 TopPointInUI()
	{
		// Example: on a 1280x720 screen this converts the screen point (640, 720, 0).
		return ScreenToUIPoint(new Vector3(Screen.width / 2f, Screen.height, 0f), RoomViewController.GetInstance().uiRoot, RoomViewController.GetInstance().lookTarget[0]);
	}

	/// <summary>
	/// 画面の下端(中央)のUI座標.
	/// </summary>
	public static Vector3 BottomPointInUI()
	{
		return ScreenToUIPoint(new Vector3(Screen.width / 2f, 0f, 0f), RoomViewController.GetInstance().uiRoot, RoomViewController.GetInstance().lookTarget[0]);
	}

	/// <summary>
	/// ボタンの有効/無効. 無効の時はコライダーを切り、ウィジェットをdisabledAlphaにする.
	/// isTargetを渡すと、それがtrueを返すオブジェクトのウィジェットだけ透明度を変える.
	/// </summary>
	public static void SetDisableButton(GameObject button, bool isEnabled, float disabledAlpha, Func<GameObject, bool> isTarget = null)
	{
		BoxCollider boxCollider = button.GetComponent<BoxCollider>();
		if (boxCollider != null)
		{
			boxCollider.enabled = isEnabled;
		}
		// Enabling always sets alpha back to 1, not to whatever alpha the widgets had before they
		// were disabled.
		float alpha = isEnabled ? 1f : disabledAlpha;
		// Passing true includes inactive children, so widgets that are hidden now still get the
		// new alpha.
		foreach (UIWidget widget in button.GetComponentsInChildren<UIWidget>(true))
		{
			if (isTarget == null || isTarget(widget.gameObject))
			{
				widget.alpha = alpha;
			}
		}
	}

	public static bool IsEnabledButton(GameObject button)
	{
		BoxCollider boxCollider = button.GetComponent<BoxCollider>();
		// A button with no BoxCollider counts as disabled.
		return boxCollider != null && boxCollider.enabled;
	}

	/// <summary>
	/// 子も含めた全てのウィジェットの色を変える.
	/// </summary>
	public static void SetColorRecursively(GameObject target, Color color)
	{
		foreach (UIWidget widget in target.GetComponentsInChildren<UIWidget>(true))
		{
			widget.color = color;
		}
	}

	public static T FindComponentInParents<T>(GameObject target) where T : Component
	{
		return NGUITools.FindInParents<T>(target);
	}
}
