using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attach to the grid holding the lock dungeon rows and call Initialize after setting
/// activeChildNum. Rows are the grid's cellHeight apart; only rows near the panel's clip region
/// and among the first activeChildNum children are shown.
/// </summary>
public class LockDungeonScrollManager : MonoBehaviour
{
	public int activeChildNum = 0;

	// メンバ変数
	bool isInitialized = false;
	float itemSize;
	Transform mTrans;
	UIPanel mPanel;
	UIScrollView mScroll;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		isInitialized = true;
		mTrans = transform;
		itemSize = GetComponent<UIGrid>().cellHeight;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel.GetComponent<UIScrollView>();
		if (mScroll != null)
		{
			mPanel.onClipMove = OnMove;
		}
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
	/// スクロールアイテムを更新します. Rows are read from the children each time, since the list
	/// view adds them after Initialize.
	/// </summary>
	public void UpdateScrollItem()
	{
		Vector3[] corners = mPanel.worldCorners;
		for (int i = 0; i < 4; i++)
		{
			corners[i] = mTrans.InverseTransformPoint(corners[i]);
		}
		// Visible band is the panel's clip rect widened by one row on each side.
		float min = corners[0].y - itemSize;
		float max = corners[2].y + itemSize;
		for (int i = 0, imax = mTrans.childCount; i < imax; i++)
		{
			Transform t = mTrans.GetChild(i);
			float y = t.localPosition.y;
			t.gameObject.SetActive(i < activeChildNum && y > min && y < max);
		}
	}
}
