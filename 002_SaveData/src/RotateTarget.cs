using UnityEngine;

/// <summary>
/// マップの背景と一緒に回転するオブジェクト. MapView.RotationBg から回される.
/// </summary>
public class RotateTarget : MonoBehaviour
{
	/// <summary>
	/// Turns the object to angle degrees around z over time seconds.
	/// </summary>
	public void Rotation(float angle, float time)
	{
		iTween.RotateTo(gameObject, new Vector3(0f, 0f, angle), time);
	}
}
