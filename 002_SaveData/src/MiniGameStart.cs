/*
 * Plays a two-phase effect on every FloorClearEffect child once the object starts. Two linear
 * iTween value tweens run back to back. The first feeds 0 to finishTime into each effect's
 * converge animation over finishTime seconds. The second, delayed by finishTime, feeds 0 to
 * diffuseTime, plus diffuseTime itself, into the diffuse animation.
 */
using UnityEngine;

public class MiniGameStart : MonoBehaviour
{
	private FloorClearEffect [] floorClearEffectArray;
	public float finishTime = 3.0f;
	public float diffuseTime = 0.5f;

	// Use this for initialization
	private void Start()
	{
		// Effects are collected once here, so children added later are not driven by the tweens.
		floorClearEffectArray = gameObject.GetComponentsInChildren<FloorClearEffect>();
		if(floorClearEffectArray != null)
		{
			foreach(FloorClearEffect effect in floorClearEffectArray)
			{
				effect.InitAnimation();
			}
		}

		iTween.ValueTo (
			gameObject,
			iTween.Hash (
				"from", 0f,
				"to", finishTime,
				"time", finishTime,
				"onupdate", "OnUpdateConvergeEffect",
				"easetype", iTween.EaseType.linear));

		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from",0.0f,
				"to",diffuseTime,
				"time", diffuseTime,
				"delay", finishTime,
				"onupdate", "OnUpdateDiffuseEffect",
				"easetype",iTween.EaseType.linear));
	}

	private void OnUpdateConvergeEffect(float val)
	{
		if(floorClearEffectArray != null)
		{
			foreach(FloorClearEffect effect in floorClearEffectArray)
			{
				effect.UpdateConvergeAnimation(val);
			}
		}
	}

	private void OnUpdateDiffuseEffect(float val)
	{
		if(floorClearEffectArray != null)
		{
			foreach(FloorClearEffect effect in floorClearEffectArray)
			{
				effect.UpdateDiffuseAnimation(val,this.diffuseTime);
			}
		}
	}
}
