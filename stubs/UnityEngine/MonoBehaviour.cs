// Stand-in for UnityEngine.MonoBehaviour: coroutines started and stopped by enumerator or by method name.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[System.NonSerialized] internal bool m_awoken;
		[System.NonSerialized] internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return PlayerLoop.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			PlayerLoop.StopCoroutines(this, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			PlayerLoop.StopCoroutines(this, null, methodName);
		}

		public void StopCoroutine(Coroutine routine)
		{
			PlayerLoop.StopCoroutine(routine);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_methodName;
		internal readonly System.Collections.Generic.Stack<IEnumerator> m_stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object m_wait;
		internal float m_resumeTime;
		internal int m_frame;
		internal bool m_done;
	}

	public sealed class WaitForSeconds
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}
}
