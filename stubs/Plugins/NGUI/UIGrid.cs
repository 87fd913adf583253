// Stand-in for NGUI's UIGrid: lays its active children out in a column of cells, in name order when sorted.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();

	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool repositionNow;
	public OnReposition onReposition;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow) {
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform) {
			if (child.gameObject.activeSelf) {
				children.Add(child);
			}
		}
		if (sorted) {
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		for (int i = 0; i < children.Count; i++) {
			Vector3 pos = children[i].localPosition;
			children[i].localPosition = new Vector3(0f, -cellHeight * i, pos.z);
		}
		if (onReposition != null) {
			onReposition();
		}
	}
}
