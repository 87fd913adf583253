/*
 * Hides menu buttons that have scrolled outside a panel's clip area, so only the buttons near the
 * visible part stay active. Initialize caches the grid transform, the row height and the list of
 * child buttons. It then hooks the panel's clip-move event, so every scroll reruns
 * UpdateScrollItem. It must run after the grid has placed its children, because visibility is
 * judged from their local positions.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// メニューのボタン (UIGrid) のスクロール. グリッドがボタンを並べた後に Initialize を呼ぶ.
/// クリップ範囲の外のボタンは隠す.
/// </summary>
public class MenuScrollManager : MonoBehaviour
{
	// メンバ変数
	float itemSize;
	Transform mGridTrans;
	UIPanel mPanel;
	/// <summary>
	/// Snapshot of the grid's children taken in Initialize; buttons added later are ignored until
	/// Initialize runs again.
	/// </summary>
	List<Transform> mChildren = new List<Transform>();

	/// <summary>
	/// 初期化. maxMenuNum はスクロールせずに表示できるボタンの数.
	/// </summary>
	public void Initialize(int maxMenuNum)
	{
		UIGrid grid = GetComponentInChildren<UIGrid>();
		mGridTrans = grid.transform;
		itemSize = grid.cellHeight;
		mPanel = NGUITools.FindInParents<UIPanel>(grid.gameObject);
		UIScrollView scroll = mPanel.GetComponent<UIScrollView>();
		mChildren.Clear();
		for (int i = 0; i < mGridTrans.childCount; i++)
		{
			mChildren.Add(mGridTrans.GetChild(i));
		}
		if (scroll != null)
		{
			// Scrolling turns on only when the buttons don't all fit: 6 buttons with maxMenuNum 5
			// scroll, 5 buttons don't.
			scroll.enabled = mChildren.Count > maxMenuNum;
			mPanel.onClipMove = OnMove;
		}
		UpdateScrollItem();
	}

	/// <summary>
	/// スクロール時イベント
	/// </summary>
	void OnMove(UIPanel panel)
	{
		UpdateScrollItem();
	}

	/// <summary>
	/// スクロールアイテムを更新します
	/// </summary>
	public void UpdateScrollItem()
	{
		Vector3[] corners = mPanel.worldCorners;
		for (int i = 0; i < 4; i++)
		{
			// The panel corners are moved into the grid's local space so they compare directly
			// with each child's localPosition.y; corners[0] is bottom-left and corners[2] is
			// top-right.
			corners[i] = mGridTrans.InverseTransformPoint(corners[i]);
		}
		// クリップ範囲の上下にボタン1つ分を足した範囲を表示
		float min = corners[0].y - itemSize;
		float max = corners[2].y + itemSize;
		foreach (Transform t in mChildren)
		{
			if (t == null)
			{
				continue;
			}
			float y = t.localPosition.y;
			// The bounds are strict: a clip from -100 to 100 with itemSize 50 gives bounds of -150
			// and 150, so a button at y 150 is hidden.
			t.gameObject.SetActive(y > min && y < max);
		}
	}
}
