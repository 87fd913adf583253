/*
 * Snaps an NGUI scroll view so the child nearest its predicted resting point springs to the panel
 * center, with a clamped vertical range. Recenter runs on enable and, once it has found the parent
 * scroll view, after every drag that scroll view or its scrollbars finish. The first successful
 * Recenter caches the scroll view and its starting position and clip offset, which ResetScroll
 * later tweens back to. Both Recenter and the public CenterOn hand off to the private CenterOn,
 * which starts a SpringPanel and flags isMoving until the spring finishes.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Custom Center Scroll View on Child")]
public class CustomCenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;
	private UIScrollView mScrollView;
	private GameObject mCenteredObject;

	/// <summary>
	/// Captured once, on the first Recenter that finds a scroll view; ResetScroll returns to these
	/// values.
	/// </summary>
	private float _defScrollY;
	private float _defClipScrollY;

	public bool isMoving = false;
	public int itemNum = 0;

	[SerializeField]private GameObject _centerOnChildTargetParent;
	public GameObject centeredObject { get { return mCenteredObject; } }
	public float springStrength = 10f;

	/// <summary>
	/// When both are nonzero and the momentum is below the threshold, the amount replaces the
	/// scroll view's momentumAmount as the prediction factor.
	/// </summary>
	[SerializeField]private float _overwriteMomentumAmount;
	[SerializeField]private float _overwriteMomentumThreshold;
	/// <summary>
	/// A positive limit clamps momentum y before prediction; with limit 5, y = -12 becomes -5.
	/// </summary>
	[SerializeField]private float _verticalMomentumLimit;

	/// <summary>
	/// Horizontal drag distance past which a drag that would land on the already centered child
	/// steps to its neighbour instead.
	/// </summary>
	public float nextPageThreshold = 0;

	// Use this for initialization
	void OnEnable () { Recenter(); }

	/// <summary>
	/// Recenter the draggable list on the center-most child.
	/// </summary>

	void OnDragFinished () { if (enabled)Recenter(); }

	public float overwriteMomentumAmount { get { return _overwriteMomentumAmount; } set { _overwriteMomentumAmount = value; } }
	public float overwriteMomentumThreshold { get { return _overwriteMomentumThreshold; } set { _overwriteMomentumThreshold = value; } }

	void OnValidate()
	{
		nextPageThreshold = Mathf.Abs(nextPageThreshold);
	}
	public void Recenter ()
	{
		// Lazy setup; it runs again on later calls while no scroll view has been found.
		if ( mScrollView == null)
		{
			mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);

			if (mScrollView == null)
			{
				// OnDragFinished checks enabled, so disabling also stops drag-driven recentering
				// until the component is re-enabled.
				enabled = false;
				return;
			}

			_defScrollY = mScrollView.gameObject.transform.localPosition.y;
			_defClipScrollY = mScrollView.panel.clipOffset.y;

			// Plain assignment replaces any handler already set on the scroll view or scrollbars.
			mScrollView.onDragFinished = OnDragFinished;

			if (mScrollView.horizontalScrollBar != null)
				mScrollView.horizontalScrollBar.onDragFinished = OnDragFinished;

			if (mScrollView.verticalScrollBar != null)
				mScrollView.verticalScrollBar.onDragFinished = OnDragFinished;
		}

		if (mScrollView.panel == null) return;

		// At or below zero the method leaves the momentum and position untouched.
		if( mScrollView.gameObject.transform.localPosition.y <= 0f ) { return; }

		// Calculate the panel's center in world coordinates
		Vector3[] corners = mScrollView.panel.worldCorners;
		// Corners 0 and 2 are opposite corners, so their midpoint is the panel center.
		Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;

		float springStrength = mScrollView.momentumAmount;
		if ( _overwriteMomentumAmount != 0f && _overwriteMomentumThreshold != 0f )
		{
			// Squared comparison avoids a square root: threshold 3 means sqrMagnitude < 9.
			if ( mScrollView.currentMomentum.sqrMagnitude < _overwriteMomentumThreshold * _overwriteMomentumThreshold )
			{
				springStrength = _overwriteMomentumAmount;
			}
		}

		if( _verticalMomentumLimit > 0f )
		{
			if (mScrollView.currentMomentum.y != 0f && Mathf.Abs( mScrollView.currentMomentum.y ) > _verticalMomentumLimit)
			{
				Vector3 limitedMomentum = mScrollView.currentMomentum;
				limitedMomentum.y = limitedMomentum.y > 0f ? _verticalMomentumLimit : -_verticalMomentumLimit;
				mScrollView.currentMomentum = limitedMomentum;
			}
		}
		
		Debug.Log( "CustomCenterOnChild Recenter currentMomentum.y:" + mScrollView.currentMomentum.y );
		

		// Offset this value by momentum, in an attempt to predict where the scroll view will stop
		Vector3 soft = panelCenter - mScrollView.currentMomentum * (springStrength * 0.1f);
		// Cleared so the scroll view stops coasting while the spring takes over.
		mScrollView.currentMomentum = Vector3.zero;

		float min = float.MaxValue;
		Transform closest = null;

		Transform trans = (_centerOnChildTargetParent != null) ? _centerOnChildTargetParent.transform:transform;
		int closestChildIdx = 0;

		for (int i = 0,  ie = trans.childCount; i < ie; ++i)
		{
			Transform t = trans.GetChild(i);
			float sqrDist = Vector3.SqrMagnitude(t.position - soft);

			// The strict comparison keeps the lowest index on ties.
			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
				closestChildIdx = i;
			}
		}

		// limit. Move if the same object as last time AND after center over.
		if ( nextPageThreshold > 0 &&
			UICamera.currentTouch != null &&
			mCenteredObject != null &&
		    mCenteredObject.transform == trans.GetChild(closestChildIdx) )
		{
			// With threshold 50, delta.x = 80 picks the previous child and -80 the next; at either
			// end the closest child is kept.
			Vector2 delta = UICamera.currentTouch.totalDelta;
			if( delta.x > nextPageThreshold)
			{
				if (closestChildIdx >  0) { closest = trans.GetChild(closestChildIdx - 1); }
			}
			else if( delta.x < -nextPageThreshold )
			{
				if (closestChildIdx < trans.childCount-1) {closest = trans.GetChild(closestChildIdx + 1); }
			}
		}

		if( mScrollView.gameObject.transform.localPosition.y >= 0f )
		{
			// Center on the child
			CenterOn(closest, panelCenter);
		}
	}

	void CenterOn (Transform target, Vector3 panelCenter)
	{
		if (target != null && mScrollView != null && mScrollView.panel != null)
		{
			Transform panelTrans = mScrollView.panel.cachedTransform;
			mCenteredObject = target.gameObject;

			// Figure out the difference between the chosen child and the panel's center in local coordinates
			Vector3 cp = panelTrans.InverseTransformPoint(target.position);
			// Both points go into panel-local space so the offset can be subtracted from the
			// panel's local position.
			Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
			Vector3 offset = cp - cc;

			// Offset shouldn't occur if blocked
			if (!mScrollView.canMoveHorizontally) offset.x = 0f;
			if (!mScrollView.canMoveVertically) offset.y = 0f;
			
			if( ScreenUtility.OriginalAspectRatio != ScreenUtility.AspectRatio.RATIO_16_9 )
			{
				// Screens whose original ratio is not 16:9 get an extra 7.5 downward shift of the
				// offset.
				offset.y -= 7.5f;
			}

			offset.z = 0f;

			// Spring the panel to this calculated position
			Vector3 pos = panelTrans.localPosition - offset;
			// Values of 5 or less, including negatives, snap to the top at 0.
			if( pos.y <= 5.0f )
			{
				pos.y = 0f;
			}

			//limit top scroll
			int adjuster = 2;

			
			// itemNum/4 is integer division: itemNum 20 gives (5 - 2) * 157 = 471; on low-spec
			// devices 20/3 = 6 gives 628.
			int limitY = ( Mathf.FloorToInt(itemNum/4) - adjuster) * 157;
			if (Utility.IsLowSpecDevice())
			{
			    limitY = (Mathf.FloorToInt(itemNum / 3) - adjuster) * 157;
			}
			
			// Flooring means 471.6 counts as 471 and is clamped to 471.
			if (Mathf.FloorToInt( pos.y) >= limitY)
			{
				pos.y = limitY;
			}
			
			isMoving = true;
			// Uses the springStrength field, not the momentum-based value from Recenter; on finish
			// it clears isMoving and marks the global scroll state ACTIVE.
			SpringPanel.Begin(mScrollView.panel.cachedGameObject, pos, springStrength).onFinished = delegate
			{
				isMoving = false;
				RoomViewController.GetInstance().globalScrollState = RoomViewController.eGlobalScrollState.ACTIVE;
			};
		}
		else
		{
			mCenteredObject = null;
		}
	}

	public void ResetScroll()
	{
		if( mScrollView == null )
		{
			return;
		}
		// Both tweens share this 0.2 s easeOutCubic timing, so position and clip offset arrive
		// together.
		float time = 0.2f;
		iTween.MoveTo(mScrollView.gameObject, iTween.Hash("y", _defScrollY, "time", time, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
		iTween.ValueTo(base.gameObject, iTween.Hash("from", mScrollView.panel.clipOffset.y, "to", _defClipScrollY , "time", time, "onupdatetarget", base.gameObject, "onupdate", "OnUpdatePanelClipPosCallBack", "easetype", iTween.EaseType.easeOutCubic));
	}
	
	/// <summary>
	/// Invoked by name through iTween's onupdate each tween step; only the y of the clip offset
	/// changes.
	/// </summary>
	public void OnUpdatePanelClipPosCallBack( float targetY )
	{
		Vector2 targetPos = mScrollView.panel.clipOffset;
		targetPos.y = targetY;
		mScrollView.panel.clipOffset = targetPos;
	}

	/// <summary>
	/// Center on the specified target, if such a child exists.
	/// </summary>

	public void CenterOn (Transform target)
	{
		// Does nothing until a Recenter call has found the scroll view.
		if ( mScrollView != null && mScrollView.panel != null)
		{
			Vector3[] corners = mScrollView.panel.worldCorners;
			Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
			CenterOn(target, panelCenter);
		}
	}
}
