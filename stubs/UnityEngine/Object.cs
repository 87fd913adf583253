// Stand-in for UnityEngine.Object: names, instance ids, Instantiate, Destroy at the end of the frame and Unity's null semantics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags
	{
		HideAndDontSave = 61
	}

	public class Object
	{
		static int s_nextInstanceID = 1;

		[NonSerialized] int m_instanceID;
		[NonSerialized] string m_name;
		[NonSerialized] internal bool m_destroyed;

		public Object()
		{
			m_instanceID = s_nextInstanceID++;
		}

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return m_instanceID;
		}

		public override string ToString()
		{
			return (name ?? "") + " (" + GetType().FullName + ")";
		}

		internal bool IsAlive
		{
			get { return !m_destroyed; }
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) {
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) {
				return;
			}
			PlayerLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) {
				obj.DestroyNow();
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) {
				go = ((Component)target).gameObject;
			}
			if (go != null) {
				// Given a child, this stub marks that child's root object; Unity applies
				// DontDestroyOnLoad only to root objects and warns for a child.
				go.transform.root.gameObject.m_dontDestroyOnLoad = true;
			}
		}

		// The first component of the type on an active scene object.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in PlayerLoop.AllObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				Component c = go.FindComponent(type);
				if (c != null && (!(c is Behaviour) || ((Behaviour)c).enabled)) {
					return c;
				}
			}
			return null;
		}

		// Called when the object goes, after OnDestroy.
		internal virtual void DestroyNow()
		{
			m_destroyed = true;
		}
	}
}
