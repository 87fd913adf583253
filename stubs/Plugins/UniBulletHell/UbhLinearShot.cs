// Stand-in for UniBulletHell's linear shot: bullets fired along one angle.
public class UbhLinearShot : UbhBaseShot
{
	public float m_angle;
}
