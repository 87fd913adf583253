using UnityEngine;

/// <summary>
/// マップの背景と一緒に回転するオブジェクト. MapView.RotationBg から回される.
/// </summary>
public class RotateTarget : MonoBehaviour
{
	/// <summary>
	/// time 秒で z 軸の角度 angle に回す.
	/// </summary>
	public void Rotation(float angle, float time)
	{
		iTween.RotateTo(gameObject, new Vector3(0f, 0f, angle), time);
	}
}
