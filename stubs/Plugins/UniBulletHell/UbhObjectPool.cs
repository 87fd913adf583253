// Stand-in for UniBulletHell's object pool: the single object that holds the shots' bullets.
public class UbhObjectPool : UbhSingletonMonoBehavior<UbhObjectPool>
{
}
