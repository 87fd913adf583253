/*
 * Expands and collapses a background panel that reveals a set of item containers. Start records
 * the background's starting size. ShowItems tweens the width and height out to bgFrameSize over
 * 0.3 seconds, fades in the alpha tweens in group 2 and activates the containers. HideItems tweens
 * the size back, fades the group 3 tweens and deactivates the containers only after the same
 * 0.3-second delay. ForceHideItems snaps straight back to the recorded size with no tween. The
 * _isShowItem flag is shared by these methods and by the delayed hide callback, so a show issued
 * during that delay keeps the items visible.
 */
using UnityEngine;

public class BossItemWindowView : MonoBehaviour
{
	public UISprite bg;
	public UISprite bgFrameSize;
	public GameObject[] itemContainer;
	public GameObject topCollider;
	public GameObject btmCollider;
	
	/// <summary>
	/// Resting size captured in Start: ShowItems tweens from it, and HideItems and ForceHideItems
	/// return to it.
	/// </summary>
	private float _defBgW;
	private float _defBgH;
	private bool _isShowItem;
	
	private void Start()
    {
		this._defBgW = this.bg.width;
		this._defBgH = this.bg.height;
    }
	
	public void Initialize()
	{
		this._isShowItem = false;
	}
	
	public bool IsShowItem()
	{
		return this._isShowItem;
	}
	
	public void ShowItems()
	{
		this._isShowItem = true;
		this.topCollider.SetActive(true);
		this.btmCollider.SetActive(true);
		// The root collider stays off while expanded; HideItems re-enables it after its delay,
		// depending on isActiveCollider.
		this.gameObject.GetComponent<BoxCollider>().enabled = false;
		TweenAlpha[] tweenAlphaList = this.gameObject.GetComponentsInChildren<TweenAlpha>();
		if(tweenAlphaList != null)
		{
			foreach(TweenAlpha tweenAlpha in tweenAlphaList)
			{
				// Only group 2 tweens belong to the show fade; group 3 is used when hiding.
				if(tweenAlpha.tweenGroup == 2)
				{
					tweenAlpha.enabled = true;
					tweenAlpha.ResetToBeginning();
					tweenAlpha.PlayForward();
				}
			}
		}
		float time = 0.3f;
		// iTween looks up the onupdate method by its string name on onupdatetarget, so these
		// strings must match the private callbacks at the end of the class.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this._defBgW, "to", this.bgFrameSize.width, "time", time, "onupdatetarget", 
			this.gameObject, "onupdate", "tweenOnUpdateBgWithCallBack", 
			"easetype", iTween.EaseType.easeInOutCubic));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this._defBgH, "to", this.bgFrameSize.height, "time", time, "onupdatetarget", 
			this.gameObject, "onupdate", "tweenOnUpdateBgHeightCallBack", 
			"easetype", iTween.EaseType.easeInOutCubic));
		for(int i = 0; i < this.itemContainer.Length; i++)
		{
			this.itemContainer[i].SetActive(true);
		}
	}
	
	public void HideItems(bool isActiveCollider = true)
	{
		// Hiding when already hidden is a no-op, so repeated calls don't restart the collapse
		// tween.
		if(!this._isShowItem)
		{
			return;
		}
		this._isShowItem = false;
		this.topCollider.SetActive(false);
		this.btmCollider.SetActive(false);
		TweenAlpha[] tweenAlphaList = this.gameObject.GetComponentsInChildren<TweenAlpha>();
		if(tweenAlphaList != null)
		{
			foreach(TweenAlpha tweenAlpha in tweenAlphaList)
			{
				if(tweenAlpha.tweenGroup == 3)
				{
					tweenAlpha.enabled = true;
					tweenAlpha.ResetToBeginning();
					tweenAlpha.PlayForward();
				}
			}
		}
		float time = 0.3f;
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this.bgFrameSize.width, "to", this._defBgW, "time", time, "onupdatetarget", 
			this.gameObject, "onupdate", "tweenOnUpdateBgWithCallBack", 
			"easetype", iTween.EaseType.easeInOutCubic));
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this.bgFrameSize.height, "to", this._defBgH, "time", time, "onupdatetarget", 
			this.gameObject, "onupdate", "tweenOnUpdateBgHeightCallBack", 
			"easetype", iTween.EaseType.easeInOutCubic));
		// Deactivation waits until the 0.3-second collapse tween has finished, so the containers
		// stay visible while the panel shrinks.
		QUABERENActionDelay.Action(time).Play(() => {
			// If ShowItems ran during the wait, the flag is true again and this stale callback
			// leaves the items and collider as they are.
			if(this._isShowItem)
			{
				return;
			}
			// With the default true the root collider comes back on; passing false keeps it
			// disabled.
			this.gameObject.GetComponent<BoxCollider>().enabled = isActiveCollider;
			for(int i = 0; i < this.itemContainer.Length; i++)
			{
				this.itemContainer[i].SetActive(false);
			}
		});
	}
	
	public void ForceHideItems()
	{
		this.topCollider.SetActive(false);
		this.btmCollider.SetActive(false);
		TweenAlpha[] tweenAlphaList = this.gameObject.GetComponentsInChildren<TweenAlpha>();
		if(tweenAlphaList != null)
		{
			foreach(TweenAlpha tweenAlpha in tweenAlphaList)
			{
				if(tweenAlpha.tweenGroup == 3)
				{
					tweenAlpha.enabled = true;
					tweenAlpha.ResetToBeginning();
					tweenAlpha.PlayForward();
				}
			}
		}
		// Sets the size directly instead of tweening; the casts lose nothing because the stored
		// values came from the int width and height.
		this.bg.width = (int)this._defBgW;
		this.bg.height = (int)this._defBgH;
		for(int i = 0; i < this.itemContainer.Length; i++)
		{
			this.itemContainer[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Receives each interpolated width from iTween; the cast truncates, so 123.7 becomes 123.
	/// </summary>
	private void tweenOnUpdateBgWithCallBack(float newValue)
	{
		bg.width = (int)newValue;
	}
	
	private void tweenOnUpdateBgHeightCallBack(float newValue)
	{
		bg.height = (int)newValue;
	}
}
