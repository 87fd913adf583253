// Stand-in for UnityEngine.GameObject: components, activity and the object tree.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroyOnLoad;
		Transform m_transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			PlayerLoop.RegisterObject(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) {
				AddComponent(t);
			}
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get {
				for (Transform t = m_transform; t != null; t = t.m_parent) {
					if (!t.m_gameObject.m_activeSelf) {
						return false;
					}
				}
				return !m_destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) {
				return;
			}
			bool parentActive = m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy;
			m_activeSelf = value;
			if (parentActive) {
				PlayerLoop.HierarchyActiveChanged(this, value);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			PlayerLoop.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components) {
				if (c is T && c.IsAlive) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components) {
				if (c is T && c.IsAlive) {
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) {
				return;
			}
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.m_transform.m_children.ToArray()) {
				CollectInChildren(child.m_gameObject, includeInactive, list);
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in PlayerLoop.AllObjects()) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray()) {
				if (c is MonoBehaviour && c.IsAlive) {
					received |= PlayerLoop.Invoke(c, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal override void DestroyNow()
		{
			foreach (Transform child in m_transform.m_children.ToArray()) {
				child.m_gameObject.DestroyNow();
			}
			foreach (Component c in m_components.ToArray()) {
				if (c.IsAlive) {
					c.DestroyNow();
				}
			}
			m_transform.SetParent(null);
			base.DestroyNow();
			PlayerLoop.UnregisterObject(this);
		}
	}
}
