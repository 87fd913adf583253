/*
 * Keeps one background object under a panel, plus the child camera that renders it.
 * UpdateRenderBottomBGObject replaces the background. UpdateBGCameraSetting switches the camera
 * between a perspective setup for the Toho theme and its original orthographic setup. The rotate
 * and move methods tween the current background and do nothing when there is none.
 */
using UnityEngine;

public class RenderBottomBGView : MonoBehaviour {

	private const string RENDER_BOTTOM_BG_PREF_PATH = "Prefabs/Game/";

	[SerializeField]
	private UIPanel renderBottomBGPanel;

	private GameObject renderBottomBGObject;

	[SerializeField]
	private float perspectiveFieldOfView = 60f;
	[SerializeField]
	private float perspectiveNearClipPlane = 0.01f;
	[SerializeField]
	private float perspectiveFarClipPlane = 3f;

	/// <summary>
	/// On the first UpdateBGCameraSetting call these values are overwritten with the camera's own
	/// settings, so leaving the Toho theme restores what the camera started with.
	/// </summary>
	private bool isInitOrthographicSetting = false;
	private float orthographicSize = 0.5f;
	private float orthographicNearClipPlane = -4f;
	private float orthographicFarClipPlane = 3f;

	public void UpdateRenderBottomBGObject(string bgName) {

		// すでにあるものは削除
		if (renderBottomBGObject != null) {
			Destroy (renderBottomBGObject);
			renderBottomBGObject = null;
		}

		// 背景の変更
		if(!string.IsNullOrEmpty(bgName)){
			// The old background is already destroyed, so a null or empty name leaves none.
			// Otherwise the prefab path is "Prefabs/Game/" plus the name.
			GameObject pref = FileUtility.LoadResource(RENDER_BOTTOM_BG_PREF_PATH + bgName) as GameObject;
			renderBottomBGObject = NGUITools.AddChild( renderBottomBGPanel.gameObject , pref);
		}
	}

	public void UpdateBGCameraSetting(DungeonsMasterData.eTheme theme) {
	
		Camera bgCamera = gameObject.GetComponentInChildren<Camera>();
		if (bgCamera != null) {

			if(!isInitOrthographicSetting)
			{
				orthographicSize = bgCamera.orthographicSize;
				orthographicNearClipPlane = bgCamera.nearClipPlane;
				orthographicFarClipPlane = bgCamera.farClipPlane;
				isInitOrthographicSetting = true;
			}

			if (theme == DungeonsMasterData.eTheme.Toho) {

				bgCamera.orthographic = false;
				bgCamera.fieldOfView = perspectiveFieldOfView;
				bgCamera.nearClipPlane = perspectiveNearClipPlane;
				bgCamera.farClipPlane = perspectiveFarClipPlane;
			}
			else {
				bgCamera.orthographic = true;
				bgCamera.orthographicSize = orthographicSize;
				bgCamera.nearClipPlane = orthographicNearClipPlane;
				bgCamera.farClipPlane = orthographicFarClipPlane;
			}
		}
		else {
			Debug.LogError("RenderBottomBGView UpdateBGCameraSetting bgCamera is null");
		}
	}

	public void RotationBg(float angle, float time) {

		if (renderBottomBGObject != null) {
			iTween.RotateTo (renderBottomBGObject, new Vector3 (0f, 0f, angle), time);
		}
	}

	public void MoveToBg(float posY, float time = 0f, iTween.EaseType easeType = iTween.EaseType.linear) {

		if (renderBottomBGObject != null) {
			// Tweens only the local y of the background, using the given time and easing.
			iTween.MoveTo (renderBottomBGObject, iTween.Hash(
				"y", posY,
				"time", time,
				"islocal", true,
				"easetype", easeType
			));
		}
	}

	private void OnDestroy() {

		renderBottomBGObject = null;
	}
}
