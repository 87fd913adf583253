/*
 * Copies a target's sprite into a larger, rarity-tinted glow and pulses its alpha every frame.
 * Play sets the atlas, sprite, size and colour, then restarts the timer. Update does nothing until
 * Play has run once, and after that it loops with no end.
 */
using UnityEngine;

/// <summary>
/// レアアイテムの後ろに出す光 (ブルーム). 対象のアイテムのスプライトを光の色で重ねて明滅させる.
/// </summary>
public class SpriteBloom : MonoBehaviour
{
	public UISprite bloomSprite;        // 光のスプライト
	public Color[] rarityColors;        // レア度ごとの光の色 (レア度が範囲外なら最後の色)
	public float blinkTime = 1.0f;      // 明滅1回の時間
	public float scale = 1.2f;          // 対象のスプライトに対する光の大きさ

	private bool _isPlaying = false;
	private float _time = 0f;

	/// <summary>
	/// target のスプライトを少し大きく写して、レア度の色で明滅させる.
	/// </summary>
	public void Play(int rarity, GameObject target)
	{
		UISprite targetSprite = target.GetComponentInChildren<UISprite>();
		if (targetSprite != null)
		{
			bloomSprite.atlas = targetSprite.atlas;
			bloomSprite.spriteName = targetSprite.spriteName;
			// Example: a 100×80 target with scale 1.2 gives a 120×96 glow; the int cast drops any
			// fraction.
			bloomSprite.width = (int)(targetSprite.width * scale);
			bloomSprite.height = (int)(targetSprite.height * scale);
		}

		if (rarityColors != null && rarityColors.Length > 0)
		{
			// Clamp sends a negative rarity to the first colour and a rarity past the end to the
			// last one. For example, rarity 7 with 4 colours uses index 3.
			bloomSprite.color = rarityColors[Mathf.Clamp(rarity, 0, rarityColors.Length - 1)];
		}

		_time = 0f;
		_isPlaying = true;
		bloomSprite.alpha = 0f;
	}

	void Update()
	{
		if (!_isPlaying)
			return;

		_time += Time.deltaTime;
		// blinkTime ごとに 0 -> 1 -> 0
		float rate = Mathf.Repeat(_time, blinkTime) / blinkTime;
		// This is a triangle wave. With blinkTime 1, alpha is 0.5 at 0.25 s, 1 at 0.5 s, 0.5 again
		// at 0.75 s, and 0 at 1 s.
		bloomSprite.alpha = 1f - Mathf.Abs(rate * 2f - 1f);
	}
}
