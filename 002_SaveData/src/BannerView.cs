/*
 * Slides a text banner in, holds it, slides it out and then destroys it. Show sets the label and
 * tweens the anchor's pixel offset from _fromPixelOffset to _toPixelOffset. When that tween
 * completes it starts Wait, which holds for the given time, tweens the offset back and finally
 * destroys the GameObject. Cancel stops both the tween and the wait but destroys nothing.
 */
using System.Collections;
using UnityEngine;

public class BannerView : MonoBehaviour
{
	[SerializeField]
	private UIAnchor _pivotAnchor;

	[SerializeField]
	private UILabel _textLabel;

	[SerializeField]
	private Vector2 _fromPixelOffset;

	[SerializeField]
	private Vector2 _toPixelOffset;

	[SerializeField]
	private float _tweenTime = 0.3f;

	private float _waitTime;

	private IEnumerator _waitCoroutine;

	public void Show(string text, float time)
	{
		_waitCoroutine = null;
		_waitTime = time;
		_textLabel.text = text;
		// iTween calls the onupdate and oncomplete handlers by method name, so renaming those
		// methods breaks the animation.
		iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", _tweenTime, "onupdate", "OnUpdateStartPosition", "oncomplete", "OnCompleteStartPosition", "easetype", iTween.EaseType.easeInCubic));
	}

	private void OnUpdateStartPosition(float val)
	{
		Vector2 pixelOffset = Vector2.Lerp(_fromPixelOffset, _toPixelOffset, val);
		_pivotAnchor.pixelOffset = pixelOffset;
	}

	private void OnCompleteStartPosition()
	{
		_waitCoroutine = Wait();
		StartCoroutine(_waitCoroutine);
	}

	private IEnumerator Wait()
	{
		yield return new WaitForSeconds(_waitTime);
		iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", _tweenTime, "onupdate", "OnUpdateFinishPosition", "oncomplete", "OnCompleteFinishPosition", "easetype", iTween.EaseType.easeInCubic));
	}

	private void OnUpdateFinishPosition(float val)
	{
		Vector2 pixelOffset = Vector2.Lerp(_toPixelOffset, _fromPixelOffset, val);
		_pivotAnchor.pixelOffset = pixelOffset;
	}

	private void OnCompleteFinishPosition()
	{
		Object.Destroy(base.gameObject);
	}

	public void Cancel()
	{
		iTween.Stop(base.gameObject);
		if (_waitCoroutine != null)
		{
			StopCoroutine(_waitCoroutine);
		}
	}
}
