// Stand-in for UnityEngine.Transform: the parent/child tree of game objects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value); }
		}

		public void SetParent(Transform newParent)
		{
			if (m_parent == newParent) {
				return;
			}
			bool wasActive = m_gameObject.activeInHierarchy;
			if (m_parent != null) {
				m_parent.m_children.Remove(this);
			}
			m_parent = newParent;
			if (newParent != null) {
				newParent.m_children.Add(this);
			}
			bool isActive = m_gameObject.activeInHierarchy;
			if (wasActive != isActive && !m_destroyed) {
				PlayerLoop.HierarchyActiveChanged(m_gameObject, isActive);
			}
		}

		public Transform root
		{
			get {
				Transform t = this;
				while (t.m_parent != null) {
					t = t.m_parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform found = null;
				foreach (Transform c in t.m_children) {
					if (c.name == part) {
						found = c;
						break;
					}
				}
				if (found == null) {
					return null;
				}
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
	}
}
