/*
 * Moves one floor-clear sprite in from a scattered start to its placed position while fading in,
 * then back out while fading. Outside tweens drive the timing. InitAnimation must run first to fix
 * the target, start point and delay.
 */
using UnityEngine;
using System;

public class FloorClearEffect : MonoBehaviour {

	private const float MAX_PIVOT_TO_CENTER_LENGTH = 49f;

	public float positionFrom_X = 0f;		// 開始位置(X)
	public float positionFrom_Y = 0f;		// 開始位置(Y)

	public float positionTo_X;		// 最終位置(X)
	public float positionTo_Y;		// 最終位置(Y)
	public float positionTo_Y2;		// 最終位置から収束させた位置(Y)

	int rate_X = 10;						// X位置割合
	int rate_Y = 10;						// Y位置割合

	float movingTime = 0.5f;				// 移動時間
	float delayTime = 0.5f;					// 移動遅延
    private Vector3 startPosition;
    private Vector3 nextPosition;
    private float alphaFrom = 0f;
    private float alphaTo = 1f;
    private UISprite effectSprite;

    public void InitAnimation()
	{
		positionTo_X = this.transform.position.x;
		positionTo_Y = this.transform.position.y;
		// The start is the target times 10 plus up to one unit of jitter; target (0.2, -0.1)
		// starts near (2, -1).
		positionFrom_X = this.positionTo_X * rate_X + UnityEngine.Random.Range(-1f, 1f);	
		positionFrom_Y = this.positionTo_Y * rate_Y + UnityEngine.Random.Range(-1f, 1f);

		startPosition = new Vector3(positionFrom_X, positionFrom_Y, -1.5f);
		nextPosition = new Vector3(positionTo_X, positionTo_Y, -1.5f);

		this.transform.position = startPosition;

		// For target (0.2, -0.1): 0.5 + 0.1 + 0.05 = 0.65, so sprites further right or lower start
		// later.
		delayTime = delayTime + positionTo_X / 2f + positionTo_Y / 2f * -1f;
		
		effectSprite = this.GetComponent<UISprite>();
		effectSprite.alpha = alphaFrom;
	}
	
	public void UpdateConvergeAnimation(float val)
	{
		if (val >= delayTime) {
			float time = val - delayTime;
			
			float position = 0f;
			if (time < movingTime) {
				time = time / movingTime;
				// Ease-out t(2 - t): half the moving time covers 0.75 of the way.
				position = Mathf.Clamp01(-1f * time * (time - 2f));
			}
			else {
				position = 1f;
			}

			this.transform.position = Vector3.Lerp(startPosition, nextPosition, position);
			effectSprite.alpha = alphaFrom + (position * alphaTo);
		}
	}

	public void UpdateDiffuseAnimation(float val, float diffuseTime)
    {
		float time = val;
		time = time / diffuseTime;

		// Ease-in t squared back toward the start, with alpha falling from 1 to 0.
		float position = Mathf.Clamp01(1f * time * time);
		this.transform.position = Vector3.Lerp (nextPosition, startPosition, position);
		effectSprite.alpha = alphaFrom + ((1f - position) * alphaTo);
    }
}
