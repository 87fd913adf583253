/*
 * Shows a SpriteStudio guide animation and closes it on a tap or after a timeout. ShowGuide resets
 * state, plays the named animation, routes the UIButtonMessage to OnPressGuide and starts a
 * coroutine that keeps the collider off for a delay, then turns it on and may wait to auto-close.
 * Both close paths go through CloseGuide, which hides everything before it runs the stored
 * callback; HideGuide on its own never runs the callback.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ダンジョン内のガイド (指差しアニメーション). タップ (または自動非表示) で閉じる.
/// </summary>
public class GuideView : MonoBehaviour
{
	public enum eGuideType
	{
		Dungeon,
		Inventory,
	}

	[SerializeField]
	private Script_SpriteStudio_PartsRoot _guidePartsRoot;     // ガイドアニメーション
	[SerializeField]
	private BoxCollider _guideCollider;                         // ガイドのタップ判定
	[SerializeField]
	private UIButtonMessage _guideButtonMessage;

	private string _targetContentID;
	private Action _onCloseGuideCallback;
	private Vector3 _defaultColliderSize;
	private IEnumerator _guideCoroutine;

	void Awake()
	{
		// Saved before any ShowGuide call resizes the collider, so a later guide that does not use
		// screen size can get the original size back.
		_defaultColliderSize = _guideCollider.size;
		_guidePartsRoot.gameObject.SetActive(false);
		_guideCollider.enabled = false;
	}

	/// <summary>
	/// ガイドを表示する. time 秒後からタップを受け付け、autoHideTime が 0 より大きければその秒数で閉じる.
	/// callback はタップか自動非表示で閉じた時に呼ぶ.
	/// </summary>
	public void ShowGuide(string animName, Action callback, float time, eGuideType type, string contentID = null, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick, float autoHideTime = 0f, bool isColliderScreenSize = false)
	{
		// Stops any running coroutine so that an earlier guide's auto-hide cannot close this new
		// guide.
		StopGuideCoroutine();

		_targetContentID = contentID;
		_onCloseGuideCallback = callback;

		_guidePartsRoot.gameObject.SetActive(true);
		int index = _guidePartsRoot.AnimationGetIndexNo(animName);
		_guidePartsRoot.AnimationPlay(index, 0);

		// 画面全体のタップで閉じる場合はコライダーを画面サイズにする
		_guideCollider.size = isColliderScreenSize ? new Vector3(Screen.width, Screen.height, 1f) : _defaultColliderSize;
		// Stays off until UpdateGuide's delay ends, so taps in the first time seconds are ignored.
		_guideCollider.enabled = false;
		_guideButtonMessage.target = gameObject;
		// UIButtonMessage calls the method by this name, so renaming OnPressGuide would break the
		// tap.
		_guideButtonMessage.functionName = "OnPressGuide";
		_guideButtonMessage.trigger = trigger;

		_guideCoroutine = UpdateGuide(time, autoHideTime);
		StartCoroutine(_guideCoroutine);
	}

	/// <summary>
	/// ガイドを消す. コールバックは呼ばない.
	/// </summary>
	public void HideGuide()
	{
		StopGuideCoroutine();
		_onCloseGuideCallback = null;
		_targetContentID = null;
		_guideCollider.enabled = false;
		_guidePartsRoot.gameObject.SetActive(false);
	}

	/// <summary>
	/// ガイドが指しているアイテム (インベントリのガイドのみ).
	/// </summary>
	public string GetTargetContentID()
	{
		return _targetContentID;
	}

	public void SetEnabledGuideCollider(bool isEnabled)
	{
		_guideCollider.enabled = isEnabled;
	}

	private IEnumerator UpdateGuide(float time, float autoHideTime)
	{
		if (time > 0f)
		{
			yield return new WaitForSeconds(time);
		}
		_guideCollider.enabled = true;

		if (autoHideTime > 0f)
		{
			yield return new WaitForSeconds(autoHideTime);
			// Cleared before CloseGuide so that its StopGuideCoroutine does not stop this
			// coroutine while it is still running.
			_guideCoroutine = null;
			CloseGuide();
		}
	}

	private void OnPressGuide()
	{
		// Ignores messages that arrive before the delay ends or after the guide has been hidden.
		if (!_guideCollider.enabled)
			return;

		CloseGuide();
	}

	private void CloseGuide()
	{
		// Copied first because HideGuide clears the field; this also lets the callback call
		// ShowGuide again without losing the new callback.
		Action callback = _onCloseGuideCallback;
		HideGuide();
		if (callback != null)
		{
			callback();
		}
	}

	private void StopGuideCoroutine()
	{
		if (_guideCoroutine != null)
		{
			StopCoroutine(_guideCoroutine);
			_guideCoroutine = null;
		}
	}
}
