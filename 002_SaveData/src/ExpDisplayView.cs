using UnityEngine;

/// <summary>
/// 経験値表示.
/// </summary>
public class ExpDisplayView : MonoBehaviour {

	/// <summary>
	/// Shows a "+exp" label at a given position and plays its tween.
	/// </summary>
	[SerializeField] UILabel expValueLabel;
	[SerializeField] iTweenEvent tweenEvent;
	
	/// <summary>
	/// 経験値の再生
	/// </summary>
	/// <param name="exp">獲得経験値</param>
	/// <param name="pos">再生位置</param>
	public void PlayExpDisplay(int exp, Vector2 pos)
	{
		// Only x and y are taken from pos; the current z is kept.
		transform.localPosition = new Vector3(pos.x, pos.y, transform.localPosition.z);
		expValueLabel.text = "+"+ exp.ToString();
		
		// Tween再生
		tweenEvent.enabled = true;
		tweenEvent.Play();
	}
}
