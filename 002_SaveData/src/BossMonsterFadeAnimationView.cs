/*
 * Plays a boss fade-out by stepping a shader alpha mask through 21 textures while the object
 * shakes and the image drifts upward. Awake loads the masks and creates a separate render root
 * that draws the monster. Play sets up that render, then starts a looping iTween shake whose
 * update callback moves the texture up. It also starts a coroutine that swaps masks and tints
 * toward magenta before invoking the callbacks. OnDestroy stops the shake, unloads the masks and
 * destroys the render root.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;

public class BossMonsterFadeAnimationView : MonoBehaviour {

	private const string RENDER_FADE_MONSTER_PREF_NAME = "Prefabs/Game/RenderFadeMonsterRoot";
    /// <summary>
    /// This is the number of mask frames, loaded as BossFadeMask00 through BossFadeMask20.
    /// </summary>
    private const int MAX_FADE_ANIMATION_TEXTURE = 21;
    private const int FADE_TEXTURE_SIZE = 128;

	[SerializeField] private UITexture fadeAnimationTexture;
	[SerializeField] private float shakeWidth = 3.0f;
	[SerializeField] private float shakeTime =  0.25f;
	[SerializeField] private float moveToPositionY = 5.0f;

	private RenderFadeMonsterView renderFadeMonsterView;
	private Texture[] fadeAnimationTextureArray = new Texture[MAX_FADE_ANIMATION_TEXTURE];
	private Vector3 startPosition;
	private float animationTime;
	private float currentAnimationTime;

	/// <summary>
	/// The masks load with two-digit suffixes, so the array index equals the file number.
	/// </summary>
	void Awake() {
		for (int i = 0; i < MAX_FADE_ANIMATION_TEXTURE; i++) {
			fadeAnimationTextureArray[i] = Resources.Load("Textures/BossFadeTextures/BossFadeMask" + i.ToString("D2")) as Texture;
		}

		GameObject renderFadeMonsterRootPref = FileUtility.LoadResource(RENDER_FADE_MONSTER_PREF_NAME) as GameObject;
		GameObject renderMonsterRootObject = Instantiate(renderFadeMonsterRootPref) as GameObject;
		renderFadeMonsterView = renderMonsterRootObject.GetComponent<RenderFadeMonsterView>();

		fadeAnimationTexture.width = FADE_TEXTURE_SIZE;
		fadeAnimationTexture.height = FADE_TEXTURE_SIZE;
	}

	/// <summary>
	/// Passing float.MinValue, the default, keeps the serialized moveToPositionY. Any other value
	/// overwrites that field for this call and for later ones. time must be positive, because the
	/// shake update divides by it.
	/// </summary>
	public void Play(string prefName, string animName, int count, Vector3 position, int renderQueue, float time, Action startCallback, Action completeCallback, float _moveToPositionY = float.MinValue) {
		// 該当のアニメーションプールと描画位置を設定。
		renderFadeMonsterView.UpdateRenderFadeMonsterObject(prefName, animName, count, position);
		// 該当のレイヤーで描画するよう設定。
		UIPanel panel = base.gameObject.GetComponent<UIPanel>();
		// The panel's starting render queue is what places this effect in the requested layer.
		panel.startingRenderQueue = renderQueue;

		startPosition = fadeAnimationTexture.transform.localPosition;
		animationTime = time;
		currentAnimationTime = 0.0f;
		if (_moveToPositionY != float.MinValue) {
			moveToPositionY = _moveToPositionY;
		}

		// The shake loops with no end, so it keeps running until iTween.Stop is called in
		// OnDestroy. OnUpdateShakePosition runs on each tween update and drives the upward drift.
		iTween.ShakePosition(base.gameObject, iTween.Hash(
			"x", shakeWidth,
			"time", shakeTime,
			"islocal", true,
			"onupdate", "OnUpdateShakePosition",
			"easetype",  iTween.EaseType.linear,
			"looptype", iTween.LoopType.loop
		));

		StartCoroutine(UpdateFadeTexture(time, startCallback, completeCallback));
	}

	private void OnUpdateShakePosition() {
		// Elapsed time is clamped to animationTime, so the drift stops exactly at the target
		// height. Example: moveToPositionY 5 and half the time elapsed gives startPosition.y +
		// 2.5.
		currentAnimationTime = Mathf.Min(currentAnimationTime + Time.deltaTime, animationTime);

		Vector3 tmpPosition = startPosition;
		tmpPosition.y = Mathf.Lerp(startPosition.y, startPosition.y + moveToPositionY, currentAnimationTime / animationTime);
		fadeAnimationTexture.transform.localPosition = tmpPosition;
	}

	private IEnumerator UpdateFadeTexture(float time, Action startCallback, Action completeCallback) {
		// Each mask frame shows for time / 21 seconds. Example: time 2.1 gives 0.1 s per frame.
		// The 0.1 s lead-in delay adds to that, so the whole run takes about time + 0.1 s.
		float range = time / MAX_FADE_ANIMATION_TEXTURE;
		int count = 0;

		float delay = 0.1f;

		yield return new WaitForSeconds(delay);

		if (startCallback != null) {
			startCallback();
		}

		while (count < MAX_FADE_ANIMATION_TEXTURE) {
			Material mat = null;

			// NGUI's draw-call material is reused when it exists. Otherwise the material is
			// cloned, so the shared material asset is not modified.
			if (fadeAnimationTexture.drawCall != null && fadeAnimationTexture.drawCall.dynamicMaterial != null) {
				mat = fadeAnimationTexture.drawCall.dynamicMaterial;
			} else {
				mat = new Material(fadeAnimationTexture.material);
				fadeAnimationTexture.material = mat;
			}

			// count / 20 runs from 0 to 1 over frames 0..20, so the last frame is pure magenta.
			Color col = Color.Lerp(Color.white, Color.magenta, count / 20.0f);
			// Masks are applied in reverse, from index 20 down to 0.
			mat.SetTexture("_Alpha", fadeAnimationTextureArray[(MAX_FADE_ANIMATION_TEXTURE - 1) - count]);
			mat.SetColor("_Color", col);
			Debug.Log("SetTexture index:" + ((MAX_FADE_ANIMATION_TEXTURE - 1) - count) + " SetColor col:" + col);
			yield return new WaitForSeconds(range);

			count++;
		}

		// This fires only after the last frame's wait has finished.
		if (completeCallback != null) {
			completeCallback();
		}
	}

	void OnDestroy() {
		iTween.Stop(base.gameObject);

		for (int i = 0; i < MAX_FADE_ANIMATION_TEXTURE; i++) {
			Resources.UnloadAsset(fadeAnimationTextureArray[i]);
			fadeAnimationTextureArray[i] = null;
		}

		if (renderFadeMonsterView != null) {
			Destroy(renderFadeMonsterView.gameObject);
			renderFadeMonsterView = null;
		}
	}
}
