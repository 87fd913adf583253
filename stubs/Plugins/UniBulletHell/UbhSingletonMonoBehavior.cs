// Stand-in for UniBulletHell's singleton base: the one instance of T, made on first use if none is there.
using UnityEngine;

public class UbhSingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_instance;

	public static T instance
	{
		get {
			if (s_instance == null) {
				s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return s_instance;
		}
	}

	void Awake()
	{
		if (s_instance == null) {
			s_instance = this as T;
		}
	}
}
