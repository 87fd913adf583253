/*
 * Shows a name caption that slides in, holds and slides out. Show sets the text, sizes the
 * background to the label plus padding and restarts a coroutine. The coroutine fades the label and
 * background from zero up to the alphas captured in Awake while moving the parent from
 * +_showMovement to 0. It then waits _waitTime and fades out while moving to -_hideMovement. A new
 * Show stops any running sequence first, so the latest name always starts from transparent.
 */
using UnityEngine;
using System.Collections;

public class JalnotorMusicBGMNameView : MonoBehaviour
{
	[SerializeField]
	private UILabel _nameLabel;

	[SerializeField]
	private UISprite _bgTexture;

	[SerializeField]
	private GameObject _parentObject;

	private IEnumerator _showWindowCoroutine;
	
	[SerializeField]
	private float _showTime = 0.5f;

	[SerializeField]
	private float _showMovement = 15f;

	[SerializeField]
	private float _waitTime = 2f;

	[SerializeField]
	private float _hideTime = 0.5f;

	[SerializeField]
	private float _hideMovement = 15f;

	/// <summary>
	/// Awake overwrites both defaults with the widgets' scene alphas, and those become the fade-in
	/// targets.
	/// </summary>
	private float _defaultLabelAlpha = 1f;
	
	private float _defaultBGAlpha = 0.5f;

	private void Awake()
	{
		_defaultLabelAlpha = _nameLabel.alpha;
		_defaultBGAlpha = _bgTexture.alpha;
	}

	public void Show(string name)
	{
		_nameLabel.text = name;
		_nameLabel.MakePixelPerfect();
		// Padding is the horizontal gap between the two centres, counted on both sides: a label
		// 100 wide at x 20 over a background at x 0 gives 100 + 40 = 140.
		_bgTexture.width = _nameLabel.width + (int)(Mathf.Abs(_nameLabel.transform.localPosition.x - _bgTexture.transform.localPosition.x) * 2f);
		if(_showWindowCoroutine != null)
		{
			StopCoroutine(_showWindowCoroutine);
		}
		_nameLabel.alpha = 0f;
		_bgTexture.alpha = 0f;
		_showWindowCoroutine = ExecuteShowWindow();
		StartCoroutine(_showWindowCoroutine);
	}

	private IEnumerator ExecuteShowWindow()
	{
		float time = 0f;
		// Progress runs from 0 toward 1; with _showTime 0.5 and _showMovement 15, at time 0.25 the
		// label is at half its default alpha and x is 7.5.
		while(time < _showTime)
		{
			_nameLabel.alpha = Mathf.Lerp(0, _defaultLabelAlpha, time / _showTime);
			_bgTexture.alpha = Mathf.Lerp(0, _defaultBGAlpha, time / _showTime);
			float nextPositionX = Mathf.Lerp(_showMovement, 0, time / _showTime);
			_parentObject.transform.localPosition = new Vector3(nextPositionX, 0, 0);
			time = time + Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		// Exact end values are set after the loop, because the last frame stops short of progress
		// 1.
		_nameLabel.alpha = _defaultLabelAlpha;
		_bgTexture.alpha = _defaultBGAlpha;
		_parentObject.transform.localPosition = Vector3.zero;

		yield return new WaitForSeconds(_waitTime);

		time = 0f;
		while(time < _hideTime)
		{
			_nameLabel.alpha = Mathf.Lerp(_defaultLabelAlpha, 0f, time / _hideTime);
			_bgTexture.alpha = Mathf.Lerp(_defaultBGAlpha, 0, time / _hideTime);
			float nextPositionX = Mathf.Lerp(0, -_hideMovement, time / _hideTime);
			_parentObject.transform.localPosition = new Vector3(nextPositionX, 0, 0);
			time = time + Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
		_nameLabel.alpha = 0f;
		_bgTexture.alpha = 0;
		_parentObject.transform.localPosition = new Vector3(-_hideMovement, 0, 0);
		
		// Clears the stored handle when the sequence ends, so the next Show has no finished
		// coroutine to stop.
		Stop();
	}

	private void Stop()
	{
		if(_showWindowCoroutine != null )
		{
			StopCoroutine(_showWindowCoroutine);
		}
		_showWindowCoroutine = null;
	}

	private void OnDestroy()
	{
		// Stops a running sequence when the object is destroyed.
		Stop();
	}
}
