/*
 * Shows a star above the player: a looping pulse while a use request is pending, and a
 * rise-and-fade when the star is used. PlayUseStarAnimation stops the pulse and stores the
 * callback. It then starts a move tween on the sprite and an alpha ValueTo on this object. The
 * ValueTo's named handlers set the alpha, then hide the sprite, reset its position and fire the
 * stored callback once.
 */
using System;
using UnityEngine;

/// <summary>
/// プレイヤーの上に出す特殊能力の星. 使用リクエスト中は拡縮し、使用時は上に昇って消える.
/// </summary>
public class PlayerTempStarView : MonoBehaviour
{
	[SerializeField]
	private UISprite sprite;            // 星のスプライト
	[SerializeField]
	private float offsetY = 40f;        // プレイヤーの位置からの高さ

	private Action onCompleteUseStarAnimationCallback;

	void Awake()
	{
		sprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// プレイヤーの位置 (x, y) の上に表示位置を合わせる.
	/// </summary>
	public void SetPosition(float x, float y)
	{
		transform.localPosition = new Vector3(x, y + offsetY, transform.localPosition.z);
	}

	/// <summary>
	/// 使用リクエストのアニメーションを再生する.
	/// </summary>
	public void PlayUseStarRequestAnimation()
	{
		sprite.gameObject.SetActive(true);
		sprite.alpha = 1f;

		float animTime = 0.2f;
		// サイズの大きさを変更
		iTween.ScaleTo( sprite.gameObject,
						iTween.Hash("x",        1.2f,
									"y",        1.2f,
									"time",     animTime,
									"islocal",  true,
									"easetype", iTween.EaseType.easeInCubic,
									"looptype", iTween.LoopType.loop));
	}

	/// <summary>
	/// 使用リクエストのアニメーションを止めて、星を隠す.
	/// </summary>
	public void StopUseStarRequestAnimation()
	{
		iTween.Stop(sprite.gameObject);
		// Stopping mid-loop leaves a partial scale, so the scale is set back to 1 here.
		sprite.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		sprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// 使用時のアニメーション. 星が上に昇って消え、callback を呼ぶ.
	/// </summary>
	public void PlayUseStarAnimation(Action callback)
	{
		StopUseStarRequestAnimation();
		onCompleteUseStarAnimationCallback = callback;

		sprite.gameObject.SetActive(true);
		sprite.alpha = 1f;
		// The position is reset so the rise always starts from the anchor and ends at offsetY.
		sprite.transform.localPosition = Vector3.zero;

		float animTime = 0.5f;
		// 上に昇る
		iTween.MoveTo( sprite.gameObject,
						iTween.Hash("y",        offsetY,
									"time",     animTime,
									"islocal",  true,
									"easetype", iTween.EaseType.easeOutCubic));
		// 透明化
		iTween.ValueTo( gameObject,
						iTween.Hash("from",       1.0f,
									"to",         0f,
									"time",       animTime,
									"onupdate",   "OnUpdateUseStarAnimation",
									"oncomplete", "OnCompleteUseStarAnimation",
									"easetype",   iTween.EaseType.easeInCubic));
	}

	/// <summary>
	/// 時間による透明度の更新.
	/// </summary>
	private void OnUpdateUseStarAnimation(float val)
	{
		sprite.alpha = val;
	}

	private void OnCompleteUseStarAnimation()
	{
		sprite.gameObject.SetActive(false);
		sprite.transform.localPosition = Vector3.zero;

		Action callback = onCompleteUseStarAnimationCallback;
		// Cleared before the call, so a callback that starts another star animation keeps the new
		// callback it stores.
		onCompleteUseStarAnimationCallback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
