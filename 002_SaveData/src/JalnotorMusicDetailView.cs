/*
 * A detail popup that shows a name and description and slides up into place. Show activates the
 * object, puts the window parent at local y -260, fills the labels and has WindowTitleBgAdjuster
 * resize the title background. It then tweens the parent to local y 0 over _tweenTime. OnClose
 * hides the popup and then invokes the close callback if one is set.
 */
using UnityEngine;
using System;

public class JalnotorMusicDetailView : MonoBehaviour
{
	[SerializeField]
	private GameObject _windowParent;

	[SerializeField]
	private UILabel _nameLabel;
	
	[SerializeField]
	private UILabel _descriptionLabel;

	[SerializeField]
	private WindowTitleBgAdjuster _windowTitleBgAdjuster;

	[SerializeField]
	private float _tweenTime = 0.15f;

	private Action _onPressCloseButtonCallback;

	public Action onPressCloseButtonCallback
	{
		get{
			return _onPressCloseButtonCallback;
		}
		set{
			_onPressCloseButtonCallback = value;
		}
	}

	public void Show(string name, string description)
	{
		this.gameObject.SetActive(true);
		var pos = _windowParent.transform.localPosition;
		// Each Show starts the slide from the same point below, wherever the window was left.
		pos.y = -260f;
		_windowParent.transform.localPosition = pos;
		
		_nameLabel.text = name;
		_descriptionLabel.text = description;
		// Runs after the labels are filled, so the adjustment uses the new text.
		_windowTitleBgAdjuster.AdjustWidth();

		iTween.MoveTo(_windowParent, iTween.Hash(
			"y", 0f,
			"time", _tweenTime,
			"islocal", true
			));
	}

	private void Hide()
	{
		iTween.Stop(this.gameObject);
		this.gameObject.SetActive(false);
	}

	private void OnClose()
	{
		Hide();
		if(_onPressCloseButtonCallback != null)
		{
			_onPressCloseButtonCallback.Invoke();
		}
	}
}
