/*
 * Recycles a fixed pool of child cells for an NGUI scrolling grid. Initialize caches the children
 * and hooks the panel's clip-move event, so every scroll runs UpdateScrollItem. That method shows
 * cells inside a band around the visible area and hides the rest. When there are more items than
 * cells, it also moves off-screen cells a whole block of rows to the far end while the drag goes
 * on. scrollTarget picks the room view that each cell's inner drag component is bound to.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollManager : MonoBehaviour {
	
	private bool isInitialized = false;
	private int itemSize = 157;
	/// <summary>
	/// Number of items really in the list; cells at or past this index stay hidden.
	/// </summary>
	public int activeChildNum = 0;
	private Transform mTrans;
	private UIPanel mPanel;
	private UIScrollView mScroll;
	private List<Transform> mChildren = new List<Transform>();
	public GameObject scrollContainer;
	
	public enum eScrollTarget	// Inventory(default), Enhance ~
	{
		Inventory = 0,	// default
		Enhance,
		Sell,
	}
	
	private eScrollTarget _scrollTarget;
	public eScrollTarget scrollTarget {
		get {return(_scrollTarget);}
		set { _scrollTarget = value;}
	}
	
	
	public void	Initialize() {
		this.isInitialized = true;
		this.mTrans = transform;
		this.mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		this.mScroll = this.mPanel.GetComponent<UIScrollView>();
		this.mChildren.Clear();
		for (int i = 0; i < this.mTrans.childCount; ++i)
		{
			this.mChildren.Add(this.mTrans.GetChild(i));
		}
		if (this.mScroll != null) {
			// This assignment replaces any handler already set on that panel's onClipMove.
			this.mScroll.GetComponent<UIPanel>().onClipMove = new UIPanel.OnClippingMoved(this.OnMove);
		}
	}

	public UIScrollView GetUIScrollView(){
		return this.mScroll;
	}

	public List<Transform> GetChildren(){
		return this.mChildren;
	}
	
	private void OnMove(UIPanel panel)
	{
		if(this.isInitialized == false) return;

		if(RoomViewController.GetInstance().inventryVerticalScrollMoveDelegate!=null){
			RoomViewController.GetInstance().inventryVerticalScrollMoveDelegate();
		}

		UpdateScrollItem ();
	}

	/// <summary>
	/// Initialize must have run first, since it fills mPanel and mChildren, and mChildren must hold
	/// at least UpdateCell cells.
	/// </summary>
	public void UpdateScrollItem(){
		this.mPanel.isAnimate = false;
		int UpdateCell = RoomViewController.MAX_INVENTRY_ITEM_ADD;
		// Except on low-spec devices, only as many cells as there are items are processed when
		// that is fewer than the pool size.
		if(Utility.IsLowSpecDevice()==false&&this.activeChildNum<RoomViewController.MAX_INVENTRY_ITEM_ADD)
			UpdateCell = activeChildNum;
		// Height of one full block of cell rows, using integer division: if the pool had 20 cells
		// in 4 columns, this would be 5 * 157 = 785.
		int MinusNum = UpdateCell/RoomViewController.MAX_INVENTRY_ITEM_COL * itemSize;
		float halfHeight = this.itemSize * UpdateCell * 0.5f;
		// The panel corners are brought into this grid's local space; index 0 is bottom-left and 2
		// is top-right, so their midpoint is the view center.
		Vector3[] corners = this.mPanel.worldCorners;
		int i = 0;
		
		while (i < 4)
		{
			Vector3 v = corners[i];
			v = this.mTrans.InverseTransformPoint(v);
			corners[i] = v;
			i++;
		}
		
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		float listSize = halfHeight * 2f;
		float startYpos = corners[0].y-itemSize;
		// Cells count as visible from one row below the bottom edge to two and a half rows above
		// the top edge.
		float endYpos = corners[2].y+itemSize + itemSize/2f + itemSize;
		int j = 0;
		int cnt = UpdateCell;
		
		while (j < cnt)
		{
			Transform t = this.mChildren[j];
			float distance;
			distance = t.localPosition.y - center.y;
			// The wrap changes only the measured distance; the cell itself is not moved here.
			if (distance < -halfHeight)
			{
				Vector3 v1 = t.localPosition;
				v1.y = v1.y + listSize;
				distance = v1.y - center.y;
			}
			else if (distance > halfHeight)
			{
				Vector3 v2 = t.localPosition;
				v2.y = v2.y - listSize;
				distance = v2.y - center.y;
			}
			
			distance = distance + (this.mPanel.clipOffset.y - this.mTrans.localPosition.y);

			// A cell at unit scale is always hidden and skipped.
			if(t.localScale.x==1&&t.localScale.y==1)
			{
				t.gameObject.SetActive(false);
				j++;
				continue;
			}

			if(distance > startYpos && distance < endYpos)
			{
				UIDragScrollView[] components = t.gameObject.GetComponentsInChildren<UIDragScrollView>();
				// The second drag component is rebound to the scroll view of the current target,
				// but only when exactly two are found and the room has a current sub state.
				if(components.Length == 2 && RoomState.GetInstance() != null && RoomState.GetInstance().GetCurrentSubState() != null)
				{
					if(this._scrollTarget == eScrollTarget.Inventory && components[1] != null)
					{
						components[1].scrollView = RoomViewController.GetInstance().GetInventoryView().GetPanelScrView();
					}
					if(this._scrollTarget == eScrollTarget.Enhance  && components[1] != null)
					{
						components[1].scrollView = RoomViewController.GetInstance().GetEnhanceView().GetPanelScrView();
					}
					if(this._scrollTarget == eScrollTarget.Sell  && components[1] != null)
					{
						components[1].scrollView = RoomViewController.GetInstance().GetSellView().GetPanelScrView();
					}
				}

				// Cells that carry InventoryItemViewBtns also need isActive set before they are
				// shown.
				if(t.gameObject.GetComponent<InventoryItemViewBtns>()!=null){
					if(t.gameObject.GetComponent<InventoryItemViewBtns>().isActive){
						if(j<this.activeChildNum){
							t.gameObject.SetActive(true);
						} else {
							t.gameObject.SetActive(false); 
						}
					}else{
						t.gameObject.SetActive(false);
					}
				}else{
					if(j<this.activeChildNum){
						t.gameObject.SetActive(true);
					} else {
						t.gameObject.SetActive(false); 
					}
				}
			} else
			{
				if(this.activeChildNum > UpdateCell)
				{
					// n is the number of whole blocks between the cell and the center, plus one,
					// so the shift grows with the cell's distance.
					int n = (int)(Vector3.Distance(center, this.mChildren[j].gameObject.transform.localPosition) / MinusNum) +1;
					// While dragging down, a cell below the band that is not in the top block
					// moves up n blocks, and its oldRefKey is cleared.
					if(distance <= startYpos && this.mScroll.dragState == UIScrollView.DragState.Down)
					{
						if(this.mChildren[j].gameObject.transform.localPosition.y <= -(MinusNum))
						{
							if(this.mChildren[j].gameObject.GetComponent<InventoryItemViewBtns>() != null)
							{
								this.mChildren[j].gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
							}
							this.mChildren[j].gameObject.transform.localPosition = new Vector3(this.mChildren[j].gameObject.transform.localPosition.x, 
							                                                       this.mChildren[j].gameObject.transform.localPosition.y + MinusNum*n,
							                                                       this.mChildren[j].gameObject.transform.localPosition.z);
						}
					} 
					// While dragging up, a cell above the band moves down n blocks unless it
					// already sits in the last block of item rows.
					if(distance >= endYpos && this.mScroll.dragState == UIScrollView.DragState.Up)
					{
						if(this.mChildren[j].gameObject.transform.localPosition.y >= -(this.activeChildNum/RoomViewController.MAX_INVENTRY_ITEM_COL * itemSize) + MinusNum)
						{
							if(this.mChildren[j].gameObject.GetComponent<InventoryItemViewBtns>() != null)
							{
								this.mChildren[j].gameObject.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;
							}
							this.mChildren[j].gameObject.transform.localPosition = new Vector3(this.mChildren[j].gameObject.transform.localPosition.x, 
							                                                       -(MinusNum*n) + this.mChildren[j].gameObject.transform.localPosition.y,
							                                                       this.mChildren[j].gameObject.transform.localPosition.z);
						}
					}
				} 
				t.gameObject.SetActive(false);
			}
			j++;
		}
	}
	
	public void ResetPosition()
	{
		// Lays the first MAX_INVENTRY_ITEM_ADD cells back in rows from y = 0 downward: with 4
		// columns, cell 5 goes to row 1 at y = -157. Only the first 20 are activated, and the
		// others keep their state.
		for(int i = 0, cnt = RoomViewController.MAX_INVENTRY_ITEM_ADD; i < cnt; i++)
		{
			Transform t = this.mChildren[i];
			t.gameObject.transform.localPosition =	new Vector3(t.gameObject.transform.localPosition.x, 
			                                        -this.itemSize * Mathf.Floor(i/RoomViewController.MAX_INVENTRY_ITEM_COL),
			                                        t.gameObject.transform.localPosition.z);
			if(i<20)
				t.gameObject.SetActive(true);
		}
	}
	
	public void SetChildActive(bool flg){
		for(int i = 0, cnt = RoomViewController.MAX_INVENTRY_ITEM_ADD; i < cnt; i++)
		{
			Transform t = this.mChildren[i];	
			t.gameObject.SetActive(flg);
		}
	}
	
}
