// Stand-in for NGUI's NGUITools: adding children to UI objects, finding components up the tree, layers.
using UnityEngine;

public static class NGUITools
{
	// Instantiates prefab under parent, reset to the parent's origin and layer.
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null) {
			Attach(parent, go);
		}
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		Attach(parent, go);
		return go.AddComponent<T>();
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) {
			return;
		}
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localEulerAngles = Vector3.zero;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	// The nearest T on go or above it.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) {
			return null;
		}
		for (Transform t = go.transform; t != null; t = t.parent) {
			T[] found = t.GetComponents<T>();
			if (found.Length > 0) {
				return found[0];
			}
		}
		return go.GetComponent<T>();
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) {
			SetLayer(child.gameObject, layer);
		}
	}
}
