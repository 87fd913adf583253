using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attach to a menu window whose buttons sit in a UIGrid under a clipped, scrollable panel, and
/// call Initialize after the grid has placed the buttons. Scrolling is on only when there are
/// more buttons than fit; buttons outside the clip region are hidden.
/// </summary>
public class MenuScrollManager : MonoBehaviour
{
	// メンバ変数
	bool isInitialized = false;
	float itemSize;
	Transform mGridTrans;
	UIPanel mPanel;
	UIScrollView mScroll;
	List<Transform> mChildren = new List<Transform>();

	/// <summary>
	/// 初期化. maxMenuNum はスクロールせずに表示できるボタンの数.
	/// </summary>
	public void Initialize(int maxMenuNum)
	{
		isInitialized = true;
		UIGrid grid = GetComponentInChildren<UIGrid>();
		mGridTrans = grid.transform;
		itemSize = grid.cellHeight;
		mPanel = NGUITools.FindInParents<UIPanel>(grid.gameObject);
		mScroll = mPanel.GetComponent<UIScrollView>();
		mChildren.Clear();
		for (int i = 0; i < mGridTrans.childCount; i++)
		{
			mChildren.Add(mGridTrans.GetChild(i));
		}
		if (mScroll != null)
		{
			mScroll.enabled = mChildren.Count > maxMenuNum;
			mPanel.onClipMove = OnMove;
		}
		UpdateScrollItem();
	}

	/// <summary>
	/// スクロール時イベント
	/// </summary>
	void OnMove(UIPanel panel)
	{
		if (!isInitialized)
		{
			return;
		}
		UpdateScrollItem();
	}

	/// <summary>
	/// スクロールアイテムを更新します
	/// </summary>
	public void UpdateScrollItem()
	{
		if (!isInitialized)
		{
			return;
		}
		Vector3[] corners = mPanel.worldCorners;
		for (int i = 0; i < 4; i++)
		{
			corners[i] = mGridTrans.InverseTransformPoint(corners[i]);
		}
		// Visible band is the panel's clip rect widened by one button on each side.
		float min = corners[0].y - itemSize;
		float max = corners[2].y + itemSize;
		foreach (Transform t in mChildren)
		{
			if (t == null)
			{
				continue;
			}
			float y = t.localPosition.y;
			t.gameObject.SetActive(y > min && y < max);
		}
	}
}
