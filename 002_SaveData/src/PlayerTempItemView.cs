/*
 * Shows the icon of the item in use above the player and plays its show, use and failure
 * animations with iTween. Move, shake and scale tweens act on the icon object. The alpha fade is a
 * ValueTo on this object that calls OnUpdateAlpha and OnCompleteAnimation by name. Every entry
 * point first calls StopAnimation, which stops both objects' tweens and runs the completion step,
 * so position and scale are reset and any pending callback fires before the new animation starts.
 */
using System;
using UnityEngine;

/// <summary>
/// プレイヤーの上に出す使用中のアイテムのアイコン.
/// </summary>
public class PlayerTempItemView : MonoBehaviour
{
	[SerializeField]
	private UISprite iconSprite;        // アイテムのアイコン
	[SerializeField]
	private float offsetY = 40f;        // プレイヤーの位置からの高さ

	/// <summary>
	/// Cleared before it is invoked, so it runs at most once even when both StopAnimation and the
	/// tween completion reach it.
	/// </summary>
	private Action onCompleteAnimationCallback;

	void Awake()
	{
		iconSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// プレイヤーの位置 (x, y) の上に表示位置を合わせる.
	/// </summary>
	public void SetPosition(float x, float y)
	{
		transform.localPosition = new Vector3(x, y + offsetY, transform.localPosition.z);
	}

	/// <summary>
	/// アイコンを表示する. playAnimation の時は PlayShowAnimation まで透明.
	/// </summary>
	public void AddItemContent(string iconName, bool playAnimation)
	{
		StopAnimation();
		iconSprite.gameObject.SetActive(true);
		iconSprite.spriteName = iconName;
		// Alpha 0 keeps the icon active but invisible until PlayShowAnimation sets it to 1.
		iconSprite.alpha = playAnimation ? 0f : 1f;
	}

	/// <summary>
	/// アイコンを差し替える (酔っている時など、使うアイテムが変わった時).
	/// </summary>
	public void UpdateItemIcon(string iconName)
	{
		iconSprite.spriteName = iconName;
	}

	public void RemoveItemContent()
	{
		StopAnimation();
		iconSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// アイコンが飛び出して表示される.
	/// </summary>
	public void PlayShowAnimation()
	{
		StopAnimation();
		iconSprite.alpha = 1f;
		// The icon starts at half size, and easeOutBack overshoots slightly past 1 before
		// settling, which gives a 0.3 s pop.
		iconSprite.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		iTween.ScaleTo(iconSprite.gameObject, iTween.Hash(
			"x", 1f, "y", 1f, "time", 0.3f, "islocal", true,
			"easetype", iTween.EaseType.easeOutBack));
	}

	/// <summary>
	/// 使用時のアニメーション. 1: 上に昇って消える、2 (食べる): 縮んで消える.
	/// </summary>
	public void PlayUseAnimation(int type)
	{
		StopAnimation();
		float animTime = 0.5f;
		if (type == 2)
		{
			iTween.ScaleTo(iconSprite.gameObject, iTween.Hash(
				"x", 0f, "y", 0f, "time", animTime, "islocal", true,
				"easetype", iTween.EaseType.easeInCubic));
		}
		else
		{
			// The icon was reset to local zero by StopAnimation, so it rises from the anchor to
			// offsetY.
			iTween.MoveTo(iconSprite.gameObject, iTween.Hash(
				"y", offsetY, "time", animTime, "islocal", true,
				"easetype", iTween.EaseType.easeOutCubic));
		}
		// The fade shares animTime with the motion, so the icon is fully transparent just as the
		// move or shrink ends.
		PlayFadeOut(animTime, null);
	}

	/// <summary>
	/// 使用に失敗した時のアニメーション. アイコンが揺れてから time 秒で消え、callback を呼ぶ.
	/// </summary>
	public void PlayFailedUseAnimation(float time, Action callback)
	{
		StopAnimation();
		iTween.ShakePosition(iconSprite.gameObject, iTween.Hash(
			"x", 5f, "time", time / 2f, "islocal", true));
		PlayFadeOut(time, callback);
	}

	private void PlayFadeOut(float time, Action callback)
	{
		onCompleteAnimationCallback = callback;
		// iTween calls these handlers by name on this object, so renaming OnUpdateAlpha or
		// OnCompleteAnimation stops the fade from updating or finishing.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", iconSprite.alpha, "to", 0f, "time", time,
			"onupdate", "OnUpdateAlpha", "oncomplete", "OnCompleteAnimation",
			"easetype", iTween.EaseType.easeInCubic));
	}

	/// <summary>
	/// 時間による透明度の更新.
	/// </summary>
	private void OnUpdateAlpha(float val)
	{
		iconSprite.alpha = val;
	}

	private void OnCompleteAnimation()
	{
		iconSprite.transform.localPosition = Vector3.zero;
		iconSprite.transform.localScale = Vector3.one;

		Action callback = onCompleteAnimationCallback;
		onCompleteAnimationCallback = null;
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// 止めたアニメーションのコールバックも呼ぶ.
	/// </summary>
	private void StopAnimation()
	{
		iTween.Stop(gameObject);
		iTween.Stop(iconSprite.gameObject);
		// Running the completion step here means the callback of an interrupted failure animation
		// still fires.
		OnCompleteAnimation();
	}
}
