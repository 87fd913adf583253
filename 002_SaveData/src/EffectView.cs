/*
 * Plays one SpriteStudio animation on its object and, when the start and end points differ, moves
 * the parent holder between them with an iTween value tween. InitEffectView must run first.
 * PlayAnimation picks a localized animation by name, with direction and fallback variants, and
 * applies the render queue. It sends the caller's callback to either the end of playback or the
 * end of the move. During a move it can drive a light circle on the darkness floor view and pause
 * near the target.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// エフェクトの再生、表示制御
/// </summary>
public class EffectView : MonoBehaviour 
{
	private Script_SpriteStudio_DrawManagerView ssView;
	private Script_SpriteStudio_PartsRoot ssPartsRoot;

	private Action playEndCallback;
	private bool isPlayEndHide = false;
	
	private Action tweenEndCallback;
	private bool isTweenEndHide = false;
	
	private Vector2 tweenStartPosition;
	private Vector2 tweenEndPosition;
	private float tweenHitDelayTime;
	private bool isPlayJumpAnimation;
	private Action tweenHitDelayCallback;

	private float darknessCircleRange = 0f;
	private int darknessCircleIndex = 0;
	
	private float removeDelayCircleTime = 0f;

	private bool isParticleMaterialInstanced = false;

	/// <summary>
	/// 初期化
	/// </summary>
	public void InitEffectView()
	{
		// Adds the draw manager, mesh filter and mesh renderer to the parent only while ssView is
		// null. The parts root must be on this object, which then starts hidden.
		if( ssView == null )
		{
			ssView = this.transform.parent.gameObject.AddComponent<Script_SpriteStudio_DrawManagerView>();
			this.transform.parent.gameObject.AddComponent<MeshFilter>();
			this.transform.parent.gameObject.AddComponent<MeshRenderer>();
			
			ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
		}
		
		ssPartsRoot = this.gameObject.GetComponent<Script_SpriteStudio_PartsRoot>();
		ssPartsRoot.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// アニメーションを再生
	/// </summary>
    public void PlayAnimation(string animName, bool playEndHide, int playTimes, Action callback, 
			string direction = null, 
			string defaultName = null,
			int renderQueue = EffectParentView.DEFAULT_EFFECT_RENDER_QUEUE,
			Vector2 from = default(Vector2), Vector2 to = default(Vector2), float time = 0f, 
			bool jump = false, bool rotate = false,
			float circleRange = 0f, float delayCircleTime = 0f,
			string easeType = "easeInCubic",
			float hitDelayTime = 0f, Action hitDelayCallback = null)
	{
		
		// The callback and hide flag go to exactly one ending: playback end when from equals to,
		// otherwise tween completion. A moving effect is therefore not hidden when its animation
		// ends before the move does.
		if (from == to) {
			playEndCallback = callback;		// 再生中のコールバック
			isPlayEndHide = playEndHide;		// 再生終了時の非表示
			
			tweenEndCallback = null;			// Tween移動終了コールバック
			isTweenEndHide = false;			// 移動終了時の非表示
		}
		else {
			playEndCallback = null;			// 再生中のコールバック
			isPlayEndHide = false;			// 再生終了時の非表示
			
			tweenEndCallback = callback;		// Tween移動終了コールバック
			isTweenEndHide = playEndHide;		// 移動終了時の非表示
		}

		darknessCircleRange = circleRange;
		// -1 means no circle slot; one is claimed below only for a move with a positive range
		// while a darkness floor view exists.
		darknessCircleIndex = -1;

		removeDelayCircleTime = delayCircleTime;

		ssPartsRoot.gameObject.SetActive(true);
		
		// 言語を取得
		string lang = LangInfo.Lang;
		
		// アニメーション取得
		int animIndex = ssPartsRoot.AnimationGetLocalizedIndexNo (animName, lang);

        // 方向指定
        if (!string.IsNullOrEmpty(direction))
        {
            // A variant named animName_direction wins when it exists; for example, "Slash" with
            // "Left" tries "Slash_Left" before plain "Slash".
            int tmpIndex = ssPartsRoot.AnimationGetLocalizedIndexNo(animName + "_" + direction, lang);
            if (tmpIndex >= 0)
            {
                animIndex = tmpIndex;
            }
        }

        // 見つからない場合は置き換え
        if (animIndex < 0 && !string.IsNullOrEmpty(defaultName))
        {
            // The fallback runs only if nothing was found: first defaultName with the direction
            // suffix, then plain defaultName. The index may still end up negative.
            int tmpIndex = ssPartsRoot.AnimationGetLocalizedIndexNo(defaultName + "_" + direction, lang);
            if (tmpIndex >= 0)
            {
                animIndex = tmpIndex;
            }
            else
            {
                animIndex = ssPartsRoot.AnimationGetLocalizedIndexNo(defaultName, lang);
            }
        }

        // rotate
        if (rotate)
		{
			// Turns the holder to face from from toward to; for example, (0,0) to (0,10) gives 90
			// degrees about Z.
			float rotZ = Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
			transform.parent.localRotation = Quaternion.Euler(0f, 0f, rotZ);
		}
		
		// ベース情報から差分
		int baseQueue = Library_SpriteStudio.DrawManager.ValueKindDrawQueue[(int)Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT];
		
		// ドローキューを現在の再生に上書きする
		if (ssView.ArrayListMeshDraw != null) {
            // The requested queue becomes an offset from the transparent base queue. It goes
            // through RenderQueueSet once draw meshes exist, and is otherwise written to
            // OffsetDrawQueue.
            ssView.RenderQueueSet(Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, (renderQueue - baseQueue));
		}
		else {
			ssView.OffsetDrawQueue = renderQueue - baseQueue;
		}

		if (from != to) {
			tweenStartPosition = from;
			tweenEndPosition = to;
			isPlayJumpAnimation = jump;
			tweenHitDelayTime = hitDelayTime;
			tweenHitDelayCallback = hitDelayCallback;

			// 暗闇フロア円を描いていれば光点を配置
			if (darknessCircleRange > 0f && GameViewController.GetInstance().GetDarknessFloorView() != null)
			{
				// Claims a free circle index and places the circle at the start point. Updates
				// move the circle and completion animates it away.
				darknessCircleIndex = GameViewController.GetInstance().GetDarknessFloorView().GetEmptyCircleIndex();
				GameViewController.GetInstance().GetDarknessFloorView().UpdateDarknessCircleWithIndex(darknessCircleIndex, tweenStartPosition, darknessCircleRange);
			}

			// easeType must exactly match an iTween.EaseType name, because Enum.Parse throws on
			// any other string.
			iTween.EaseType easetype = (iTween.EaseType)Enum.Parse(typeof(iTween.EaseType), easeType);
			// Tweens a value from 0 to 1 over time seconds. iTween calls OnUpdatePlayAnimation and
			// OnCompletePlayAnimation by name, so those method names must stay as written.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", time, "onupdate", "OnUpdatePlayAnimation", "oncomplete", "OnCompletePlayAnimation", "easetype", easetype));
		}
		
		// When no animation is found, the tween still runs, and the playback callback fires at
		// once only for a non-moving effect.
		if (animIndex >= 0) {
			ssPartsRoot.FunctionPlayEnd = CallbackPlayEnd;
			ssPartsRoot.AnimationPlay(animIndex, playTimes);
			
			// パーティクルエフェクトのレンダーキューも更新
			ParticleSystem[] particles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
			
			if (particles != null) {
				foreach (var p in particles) {
					
					// Reading material gives each particle renderer its own copy, whose queue is
					// set one below the effect's. The flag tells OnDestroy to destroy those
					// copies.
					Material newMaterial = p.GetComponent<Renderer>().material;
					isParticleMaterialInstanced = true;
					newMaterial.renderQueue = renderQueue - 1;
					p.GetComponent<Renderer>().material = newMaterial;
				}
			}
		}
		else {
			if(playEndCallback != null) {
				playEndCallback();
			}
			Debug.LogWarning("EffectView PlayAnimation PlayAnimation animName is not found. animName:" + animName);
		}
	}
	
	/// <summary>
	/// 再生終了時コールバック
	/// </summary>
	private bool CallbackPlayEnd(GameObject ObjectControl)
	{
		// Called by the parts root when playback ends; the hide flag is false for moving effects.
		if(playEndCallback != null) {
			playEndCallback();
		}

		if (isPlayEndHide) {
			ssPartsRoot.gameObject.SetActive(false);
		}
		
		return true;
	}

	/// <summary>
	/// アニメーション更新メソッド
	/// </summary>
	/// <param name="val">アニメーション割合</param>
	private void OnUpdatePlayAnimation(float val)
	{
		// val is the eased 0 to 1 tween value. A jump on a level path replaces y with a sine arc
		// peaking 10 units up, so val 0.5 gives start y plus 10.
		Vector2 position = Vector2.Lerp(tweenStartPosition, tweenEndPosition, val);

		if (isPlayJumpAnimation && tweenStartPosition.y == tweenEndPosition.y)
		{
			float range = 10f;
			
			float angle = Mathf.Lerp(0f, 180f, val);
			position.y = tweenStartPosition.y + range * Mathf.Sin(angle * Mathf.Deg2Rad);
		}

		// 暗闇フロア描画
		if (darknessCircleIndex >= 0 && darknessCircleRange > 0f)
		{
			// While a circle slot is held, the circle follows the effect on every update.
			GameViewController.GetInstance().GetDarknessFloorView().UpdateDarknessCircleWithIndex(darknessCircleIndex, position, darknessCircleRange);
		}

		transform.parent.localPosition = position;

		// ターゲットに到達で一定時間スキップ
		float distSqrt = (position - this.tweenEndPosition).sqrMagnitude;
		float stopPosition = 10f;
		
		// Within 10 units of the target (squared distance at most 100) and with a hit delay still
		// set, the tween pauses for that delay.
		if (distSqrt <= stopPosition * stopPosition && tweenHitDelayTime > 0f)
		{
			StartCoroutine(DelayPlayAnimation());
		}
	}

	/// <summary>
	/// アニメーションを一時的にスキップ
	/// </summary>
	private IEnumerator DelayPlayAnimation()
	{
		// Pauses the tween and fires the hit callback, then waits about tweenHitDelayTime seconds.
		// Clearing that time stops the distance check from triggering again before the tween
		// resumes.
		iTween.Pause(gameObject);
		if (tweenHitDelayCallback != null)
		{
			tweenHitDelayCallback();
		}

		float currentTime = 0f;
		while (currentTime < tweenHitDelayTime)
		{
			currentTime += Time.deltaTime;
			
			yield return new WaitForSeconds(Time.deltaTime);
		}
		
		tweenHitDelayTime = 0f;
		iTween.Resume(gameObject);
	}

	/// <summary>
	/// アニメーション終了時コールバック
	/// </summary>
	private void OnCompletePlayAnimation()
	{
		// 開始位置と終了位置を補完
		Vector2 position = Vector2.Lerp(tweenStartPosition, tweenEndPosition, 1.0f);
		// Sets the holder to the end point whatever value the last update used.
		transform.parent.localPosition = position;

		if (darknessCircleIndex >= 0 && darknessCircleRange > 0f)
		{
            float removeTime = 0.25f;
			// Hands the claimed circle back to the darkness floor view with range, 0, 0.25 and
			// removeDelayCircleTime, at the end point.
			GameViewController.GetInstance().GetDarknessFloorView().UpdateDarknessCircleRangeAnimationWithIndex(darknessCircleIndex, tweenEndPosition, darknessCircleRange, 0f, removeTime, removeDelayCircleTime);
		}

		if(tweenEndCallback != null) {
			tweenEndCallback();
		}

		if (isTweenEndHide) {
			ssPartsRoot.gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		// Destroys the per-renderer material copies made in PlayAnimation, including those on
		// inactive children; sharedMaterial refers to those copies.
		if (isParticleMaterialInstanced) {
			foreach (var p in this.gameObject.GetComponentsInChildren<ParticleSystem>(true)) {
				Renderer r = p.GetComponent<Renderer>();
				if (r != null && r.sharedMaterial != null) {
					Destroy(r.sharedMaterial);
				}
			}
		}
		ssView = null;
		ssPartsRoot = null;
		playEndCallback = null;
		tweenEndCallback = null;
		tweenHitDelayCallback = null;
	}
	
}
