// Stand-in for UniBulletHell's random shot: bullets fired at random around a centre angle.
using UnityEngine;

public class UbhRandomShot : MonoBehaviour
{
	public float m_randomCenterAngle;
}
