/*
 * Simpler pooled-grid scroller: once Initialize hooks the panel's clip-move event, each scroll
 * shows the children that are inside a band around the visible area and whose index is below
 * activeChildNum, and hides the rest, without moving any cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetEquipScrollManager : MonoBehaviour {
	
	private bool isInitialized = false;
	private int itemSize = 157;
	public int activeChildNum = 0;
	private Transform mTrans;
	private UIPanel mPanel;
	private UIScrollView mScroll;
	private List<Transform>	mChildren = new List<Transform>();

	// Use this for initialization
	void Start () 
	{
	}
	
	public void	Initialize() 
	{
		isInitialized = true;
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel.GetComponent<UIScrollView>();
		UpdateChildrenList();
		if (mScroll != null)
		{
			mScroll.GetComponent<UIPanel>().onClipMove = new UIPanel.OnClippingMoved(OnMove);
		}
	}

	/// <summary>
	/// Rebuilds the cell list from the current children. If the object was inactive, it is switched
	/// on and off again, which runs the enable and disable callbacks of its active components; if
	/// it was already active, both calls change nothing.
	/// </summary>
	public void UpdateChildrenList()
	{
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i)
		{
			mChildren.Add(mTrans.GetChild(i));
		}

		bool isActive = this.gameObject.activeSelf;
		this.gameObject.SetActive (true);
		this.gameObject.SetActive (isActive);
		
	}
	
	private void OnMove(UIPanel panel)
	{
		if(isInitialized == false) 
			return;
	
		UpdateScrollItem ();
	}

	public void UpdateScrollItem(){
		// Here the wrap height uses the whole child count; the band runs from one row below the
		// view to two and a half rows above it.
		float halfHeight = itemSize * mChildren.Count * 0.5f;
		Vector3[]	corners = mPanel.worldCorners;
		
		for (int i = 0; i < 4; ++i)
		{
			Vector3 v = corners[i];
			v = mTrans.InverseTransformPoint(v);
			corners[i] = v;
		}
		
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		float listSize = halfHeight * 2f;
		float startYpos = corners[0].y-itemSize;
		float endYpos = corners[2].y+itemSize + itemSize/2f + itemSize;
		
		for (int i = 0, cnt = mChildren.Count; i < cnt; ++i)
		{
			Transform t = mChildren[i];
			float distance = t.localPosition.y - center.y;
			if (distance < -halfHeight)
			{
				Vector3 v = t.localPosition;
				v.y += listSize;
				distance = v.y - center.y;
			}
			else if (distance > halfHeight)
			{
				Vector3 v = t.localPosition;
				v.y -= listSize;
				distance = v.y - center.y;
			}
			
			distance += mPanel.clipOffset.y - mTrans.localPosition.y;
			
			// Unit-scale children are always hidden.
			if(t.localScale.x==1&&t.localScale.y==1){
				t.gameObject.SetActive(false);
				continue;
			}
			
			if(distance > startYpos && distance < endYpos){
				if(i<activeChildNum){
					t.gameObject.SetActive(true);
				} else {
					t.gameObject.SetActive(false); 
				}
			}else{
				t.gameObject.SetActive(false);
			}
		}
	}
	

	
}
