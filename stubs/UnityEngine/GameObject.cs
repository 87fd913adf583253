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
		// Made from a blank prefab or a blank scene object (see Blank); m_isAsset: a loaded prefab, not in the scene.
		internal bool m_blank;
		// Where the blank parts of this object's components are made, when a prefab description names a place (see Blank).
		internal Transform m_parts;
		// The components a prefab description says the object lacks: asked for, they are not supplied (see Blank).
		internal string[] m_absent;
		internal bool m_isAsset;
		int m_layer;
		Transform m_transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_isAsset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset) {
				PlayerLoop.RegisterObject(this);
			}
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

		public int layer
		{
			get { return m_layer; }
			set {
				if (value < 0 || value > 31) {
					Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
					return;
				}
				m_layer = value;
			}
		}

		internal bool IsAsset
		{
			get { return m_transform.root.m_gameObject.m_isAsset; }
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
			if (IsAsset) {
				m_activeSelf = value;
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

		// As in Unity, the components a type requires come first; serialized fields are set before Awake.
		public Component AddComponent(Type type)
		{
			// Only the first type a RequireComponent names is added; Unity also adds the second
			// and third types it names.
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (r.m_Type0 != null && !r.m_Type0.IsAbstract && FindComponent(r.m_Type0) == null) {
					AddComponent(r.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (m_blank) {
				Blank.Fill(c);
			}
			PlayerLoop.ComponentAdded(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_components) {
				if (type.IsInstanceOfType(c) && c.IsAlive) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			Component c = FindComponent(typeof(T));
			if (c != null) {
				return (T)(object)c;
			}
			// Unity gives null when no component matches; on a blank object this stub supplies one
			// instead (see Blank), and GetComponentInChildren below does the same.
			return m_blank ? Blank.Supply<T>(this) : default(T);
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
			if (all.Length > 0) {
				return all[0];
			}
			return m_blank ? Blank.Supply<T>(this) : default(T);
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
			if (name.Contains("/")) {
				string top = name.TrimStart('/').Split('/')[0];
				GameObject root = Find(top);
				Transform t = root == null ? null : root.transform.Find(name.TrimStart('/').Substring(top.Length).TrimStart('/'));
				return t == null ? null : t.gameObject;
			}
			foreach (GameObject go in PlayerLoop.AllObjects()) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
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
