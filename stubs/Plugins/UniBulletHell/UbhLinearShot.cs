// Stand-in for UniBulletHell's linear shot: bullets fired along one angle.
using UnityEngine;

public class UbhLinearShot : MonoBehaviour
{
	public float m_angle;
}
