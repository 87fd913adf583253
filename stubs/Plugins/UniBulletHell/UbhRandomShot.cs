// Stand-in for UniBulletHell's random shot: bullets fired at random around a centre angle.
public class UbhRandomShot : UbhBaseShot
{
	public float m_randomCenterAngle;
}
