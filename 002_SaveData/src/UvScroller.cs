/*
 * Scrolls a UITexture's UV rectangle with two looping iTween value tweens, one for x and one for
 * y.
 */
using UnityEngine;

public class UvScroller : MonoBehaviour {
	public float scrollDirectionX = 1f;
	public float scrollDirectionY = 1f;
	public float scrollSpeed_u = 0;
	public float scrollSpeed_v = 0;
	
	public UITexture tex;
	float u = 0;
	float v = 0;
	
	void Start () {
		// Each tween runs from 0 to its scrollDirection over scrollSpeed seconds and then restarts
		// at 0, so a larger speed value scrolls more slowly. The onupdate handlers write the value
		// into uvRect.
		iTween.ValueTo(this.gameObject,
		               iTween.Hash(
					"from", 0,
					"to", scrollDirectionX,
					"time", scrollSpeed_u,
					"looptype", iTween.LoopType.loop,
					"onupdate", "UpdateHandler"
				)
		);
		iTween.ValueTo(this.gameObject,
		               iTween.Hash(
					"from", 0,
					"to", scrollDirectionY,
					"time", scrollSpeed_v,
					"looptype", iTween.LoopType.loop,
					"onupdate", "UpdateHandler2"
				)
		);
		
	}
	void UpdateHandler( float value )
	{
		Rect r = tex.uvRect;
		r.x = value;
		tex.uvRect = r;
	}
	
	void UpdateHandler2( float value )
	{
		Rect r = tex.uvRect;
		r.y = value;
		tex.uvRect = r;
	}
	
	void Update () {
	}
}
