/*
 * Runs the floor-clear display once on Start. One tween opens the panel's clip region. Two linear
 * tweens drive every child FloorClearEffect, converging for finishTime seconds and then diffusing
 * for diffuseTime.
 */
using UnityEngine;


public class FloorClearView : MonoBehaviour {

    public float clippingAreaY;
	public UIPanel uiPanel;
    
    public float finishTime = 3f;			// 処理終了時間
	public float diffuseTime = 0.5f;		// 拡散時間

	FloorClearEffect[] floorClearEffectArray;

	void Start()
    {
		floorClearEffectArray = this.gameObject.GetComponentsInChildren<FloorClearEffect>();
		this.clippingAreaY = this.uiPanel.baseClipRegion.y;

		// After 1.5 seconds, tweens from the clip region's y value to 600; UpdateHandler writes
		// that value as the region's x with a fixed 50 by 300 size.
		iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", this.clippingAreaY, "to", 600,
				"time", 1.0f, "delay", 1.5f, "onupdate", "UpdateHandler", "easetype", iTween.EaseType.easeOutQuad)
        );

		if (floorClearEffectArray != null) {
			foreach(var effect in floorClearEffectArray) {
				effect.InitAnimation();
			}
		}

		iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0f, "to", finishTime, 
				"time", finishTime,	"onupdate", "OnUpdateConvergeEffect"
				, "easetype", iTween.EaseType.linear)
		);

		// The finishTime delay starts diffusion as convergence ends; the value passed on is
		// seconds into diffusion.
		iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0f, "to", diffuseTime, 
				"time", diffuseTime, "delay", finishTime,"onupdate", "OnUpdateDiffuseEffect"
				, "easetype", iTween.EaseType.linear)
		);
    }

	void UpdateHandler(float value)
    {
        this.uiPanel.baseClipRegion = new Vector4(value, 0, 50, 300);
    }

	private void OnUpdateConvergeEffect(float val)
	{
		if (floorClearEffectArray != null) {
			foreach(var effect in floorClearEffectArray) {
				effect.UpdateConvergeAnimation(val);
			}
		}
	}
	
	private void OnUpdateDiffuseEffect(float val)
	{
		if (floorClearEffectArray != null) {
			foreach(var effect in floorClearEffectArray) {
				effect.UpdateDiffuseAnimation(val, diffuseTime);
			}
		}
	}

}
