/*
 * Keeps a vertical NGUI scroll list light by activating only the children near the panel's visible
 * area. Initialize must be called after the children are placed: it caches them, finds the
 * enclosing UIPanel and hooks OnMove to its clip movement, so each scroll step reruns
 * UpdateScrollItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterScrollManager : MonoBehaviour
{
	/// <summary>
	/// Height in pixels of one list row.
	/// </summary>
	int itemSize = 157;
	/// <summary>
	/// Only children at an index below this may be shown; the rest stay hidden.
	/// </summary>
	public int activeChildNum = 0;
	
	// メンバ変数
	bool isInitialized = false;
	Transform mTrans;
	UIPanel mPanel;
	UIScrollView mScroll;
	List<Transform> mChildren = new List<Transform>();

	// 初期処理
	void Start()
	{
		//---------------------------------
		//このスクリプトは親のGameObjectにアタッチするように
		//子のGameObject配置後に GameObject Initialize() で
		//呼び出して初期化するように
		//---------------------------------
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		isInitialized = true;
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel.GetComponent<UIScrollView>();
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; i++)
		{
			mChildren.Add(mTrans.GetChild(i));
		}
		if (mScroll != null)
		{
			// Without a UIScrollView on the panel no hook is set, and UpdateScrollItem runs only
			// when called directly.
			mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
		}
	}

	/// <summary>
	/// スクロール時イベント
	/// </summary>
	/// <param name="panel"></param>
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
		// childSize is half the list's total height; 10 rows give 785 and a wrap distance of 1570.
		float childSize = (itemSize) * mChildren.Count * 0.5f;
		Vector3[] mCorners = mPanel.worldCorners;
		// Panel corners are moved into this transform's space; corner 0 is bottom-left and corner
		// 2 top-right, and c is their midpoint.
		for (int i = 0; i < 4; i++)
		{
			Vector3 v = mCorners[i];
			v = mTrans.InverseTransformPoint(v);
			mCorners[i] = v;
		}
		Vector3 c = Vector3.Lerp(mCorners[0], mCorners[2], 0.5f);
		float worldSize = childSize * 2f;
		float min = mCorners[0].y - (itemSize);
		// The visible band reaches one row below the panel and 2.5 rows above it, 157 and 392.5
		// pixels.
		float max = mCorners[2].y + (itemSize) + (itemSize * 0.5f) + (itemSize);
		for (int i = 0, imax = mChildren.Count; i < imax; i++)
		{
			Transform t = mChildren[i];
			float offset = t.localPosition.y - c.y;
			if (offset < -childSize)
			{
				// The wrapped position only changes offset for the test below; the child itself is
				// not moved.
				Vector3 pos = t.localPosition;
				pos.y = (pos.y + worldSize);
				offset = pos.y - c.y;
			}
			else if (offset > childSize)
			{
				Vector3 pos = t.localPosition;
				pos.y = (pos.y - worldSize);
				offset = pos.y - c.y;
			}
			offset += mPanel.clipOffset.y - mTrans.localPosition.y;
			// A child whose x and y scale are both exactly 1 is hidden whatever its position.
			if (t.localScale.x == 1 && t.localScale.y == 1)
			{
				t.gameObject.SetActive(false);
				continue;
			}
			if (offset > min && offset < max)
			{
				if (i < activeChildNum)
				{
					t.gameObject.SetActive(true);
				}
				else
				{
					t.gameObject.SetActive(false);
				}
			}
			else
			{
				t.gameObject.SetActive(false);
			}
		}
	}

}
