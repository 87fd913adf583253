// Stand-in for UniBulletHell's shot base: a component that fires a bullet pattern.
using UnityEngine;

public abstract class UbhBaseShot : MonoBehaviour
{
}
