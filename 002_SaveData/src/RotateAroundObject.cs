/*
 * Moves an effect object each frame according to a state. Init sets the center and speed and
 * starts rotating. MoveToCenterPos keeps rotating while shrinking the radius. PlayReleaseAnimation
 * stops rotating and flies with a velocity whose Y changes at a fixed rate. FadeOut works apart
 * from the state. The state changes only through these calls, and Update reads it each frame.
 */
using UnityEngine;

/// <summary>
/// 中心のオブジェクトの周りを回り続けるエフェクト. 中心へ集まる、弾けて飛ぶ、消える演出を持つ.
/// </summary>
public class RotateAroundObject : MonoBehaviour
{
	private enum eState
	{
		Rotate,         // 中心の周りを回る
		MoveToCenter,   // 回りながら中心へ集まる
		Release,        // 弾けて飛ぶ
	}

	private eState _state = eState.Rotate;
	private GameObject _centerObject;
	private float _rotateSpeed;         // 1秒に回る角度
	private float _moveSpeed;           // 中心へ近づく速さ (1秒あたり)
	private Vector2 _releaseVelocity;   // 弾けた時の速さ (1秒あたり)
	private float _releaseAddY;         // 弾けた後、1秒ごとに足すY方向の速さ

	/// <summary>
	/// center の周りを speed 度/秒で回り始める.
	/// </summary>
	public void Init(GameObject center, float speed)
	{
		_centerObject = center;
		_rotateSpeed = speed;
		_state = eState.Rotate;
	}

	/// <summary>
	/// 回りながら 1秒に moveSpeed ずつ中心へ近づく. 消えるのは FadeOut.
	/// </summary>
	public void MoveToCenterPos(float moveSpeed, float fadeTime)
	{
		_moveSpeed = moveSpeed;
		_state = eState.MoveToCenter;
	}

	/// <summary>
	/// 回るのをやめて、範囲内のランダムな速さで飛ぶ. Y方向の速さに1秒ごとに addY を足す.
	/// </summary>
	public void PlayReleaseAnimation(float minX, float maxX, float minY, float maxY, float addY)
	{
		_releaseVelocity = new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY));
		_releaseAddY = addY;
		_state = eState.Release;
	}

	/// <summary>
	/// time 秒で透明にする.
	/// </summary>
	public void FadeOut(float time)
	{
		TweenAlpha.Begin(gameObject, time, 0f);
	}

	void Update()
	{
		float deltaTime = Time.deltaTime;
		switch (_state)
		{
		case eState.Rotate:
		case eState.MoveToCenter:
			UpdateRotate(deltaTime);
			break;

		case eState.Release:
			// Position advances by the current velocity, then Y velocity changes by addY per
			// second. With a Y speed of 200, addY of -400 and deltaTime of 0.5, Y moves 100 and
			// the speed becomes 0.
			Vector3 position = transform.localPosition;
			position.x += _releaseVelocity.x * deltaTime;
			position.y += _releaseVelocity.y * deltaTime;
			transform.localPosition = position;
			_releaseVelocity.y += _releaseAddY * deltaTime;
			break;
		}
	}

	private void UpdateRotate(float deltaTime)
	{
		// Rotation and shrinking stop while no center is set or after the center is destroyed.
		if (_centerObject == null)
		{
			return;
		}

		// 中心からの位置とオブジェクトの向きを同じ角度だけ回す
		Vector3 center = _centerObject.transform.position;
		Vector3 offset = transform.position - center;
		// At 90 degrees per second and a 0.02 second frame, this frame turns 1.8 degrees. Z offset
		// is kept.
		float angle = _rotateSpeed * deltaTime;
		float rad = angle * Mathf.Deg2Rad;
		float cos = Mathf.Cos(rad);
		float sin = Mathf.Sin(rad);
		Vector3 rotated = new Vector3(offset.x * cos - offset.y * sin, offset.x * sin + offset.y * cos, offset.z);

		if (_state == eState.MoveToCenter)
		{
			// 中心のスケールで割ったローカルの半径を moveSpeed で縮める
			float radius = new Vector2(rotated.x, rotated.y).magnitude;
			// Radius is in world units. Dividing by the center's X scale puts moveSpeed in the
			// center's local units, and the 0.0001 floor prevents division by zero. Radius 2 at
			// scale 0.01 is 200 local. Speed 100 over 0.1 seconds gives 190, so rate 0.95 shrinks
			// x and y by 5%.
			float localRadius = radius / Mathf.Max(_centerObject.transform.lossyScale.x, 0.0001f);
			float nextLocalRadius = Mathf.Max(localRadius - _moveSpeed * deltaTime, 0f);
			float rate = (localRadius > 0f) ? nextLocalRadius / localRadius : 0f;
			rotated.x *= rate;
			rotated.y *= rate;
		}

		transform.position = center + rotated;
		transform.AddEulerAnglesZ(angle);
	}
}
