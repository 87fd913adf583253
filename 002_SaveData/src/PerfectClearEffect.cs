using UnityEngine;

/// <summary>
/// パーフェクトクリア演出の光の粒. 中心から配置位置へ飛び出して表示され、hideEffectTime で消える.
/// </summary>
public class PerfectClearEffect : MonoBehaviour {
	public float positionTo_X;
	public float positionTo_Y;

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
		startPosition = new Vector3(0f, 0f, -1.5f);
		nextPosition = new Vector3(positionTo_X, positionTo_Y, -1.5f);
		effectSprite = GetComponent<UISprite>();

		//中心から遠いものほど出現が遅い
		// The delay grows with the distance from the centre: 200 units away adds one second.
		delayTime += new Vector2(positionTo_X, positionTo_Y).magnitude / 200f;
	}

	public void InitAnimation () {

		transform.localPosition = startPosition;
		effectSprite.alpha = alphaFrom;

	}

	public void UpdateEffect (float value, float hideEffectTime) {

		if( value >= delayTime){
			float temp = value - delayTime;
			float p = 0;

			// Ease-out quad, as in TrophyGetEffect.
			if( temp < movingTime){
				temp = temp / movingTime;
				p = Mathf.Clamp01(-1f * temp * (temp-2f));
			}else{
				p = 1f;
			}

			transform.localPosition = Vector3.Lerp(startPosition, nextPosition, p);
			effectSprite.alpha = p*alphaTo;
		}

		// エフェクトが表示しきったら、非表示にする
		if (value >= hideEffectTime) {
			effectSprite.alpha = 0;
		}
	}
}
