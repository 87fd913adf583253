/*
 * Animates one sparkle sprite of the trophy effect. Awake takes the sprite's placed position as
 * the destination and computes a start point far off to the side and a start delay. InitAnimation
 * moves the sprite to the start point, invisible, and TrophyGetView then calls UpdateEffect with
 * the elapsed time.
 */
using UnityEngine;

public class TrophyGetEffect : MonoBehaviour {
	public float positionFrom_X;
	public float positionFrom_Y;
	
	public float positionTo_X;
	public float positionTo_Y;
	
	int rate_X = -25;
	
	float movingTime = 0.5f;
	float delayTime = 0.5f;
	
	Vector3 startPosition;
	Vector3 nextPosition;
	
	float alphaFrom = 0f;
	
	float alphaTo = 1.0f;
	
	UISprite effectSprite;
			
	void Awake () {
		positionTo_X = transform.localPosition.x;
		positionTo_Y = transform.localPosition.y;
		//大きいものほど出現時間が遅い
		
		positionFrom_X = positionTo_X * rate_X + Random.Range(-10.0f, 10.0f);
		positionFrom_Y = positionTo_Y;
		startPosition = new Vector3(positionFrom_X, positionFrom_Y, -1.5f);
		nextPosition = new Vector3(positionTo_X, positionTo_Y, -1.5f);
		effectSprite = GetComponent<UISprite>();
		
		// Sprites further right or lower start later. At x = 40, y = 100 the delay is 0.5 + 1 +
		// 0.2 - 0.5 = 1.2 seconds.
		delayTime += (1f + positionTo_X/200f) + (positionTo_Y/200f)*-1;
	}
	
	public void InitAnimation () {
		
		transform.localPosition = startPosition;
		effectSprite.alpha = alphaFrom;
		
	}
	
	public void UpdateEffect (float value, float hideEffectTime) {
				
		if( value >= delayTime){
			float temp = value - delayTime;
			float p = 0;
						
			if( temp < movingTime){
				temp = temp / movingTime; 
				// This is an ease-out curve, p = t(2 - t), taken over movingTime. Halfway through
				// the move (t = 0.5) the sprite has covered 75% of the way and is at 0.75 alpha;
				// it stays at the target at full alpha after that.
				p = Mathf.Clamp01(-1f * temp * (temp-2f));
			}else{
				p = 1f;
			}
			
			transform.localPosition = Vector3.Lerp(startPosition, nextPosition, p);
			effectSprite.alpha = p*alphaTo;
		}
		
		// エフェクトが表示しきったら、非表示にする
		if (value >= hideEffectTime) {
			// This is checked after the move, so it overrides the alpha set above once the hide
			// time is reached.
			effectSprite.alpha = 0;			
		}
	}
}
