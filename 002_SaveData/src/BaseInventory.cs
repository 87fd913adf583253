/*
 * Holds the inventory-screen helpers that subclasses call: page-navigation highlighting, the stock
 * counter label and its red blink when the stock is over the limit, button grey-out state, lock
 * and favorite checks, and scroll setup. UpdateTotalItemNum sets _isStockOver, _userItemNum and
 * _userItemMaxNum. UpdateItemStockOver then reads _isStockOver on later calls to drive the blink.
 * The scroll-range sprites, scroll bars and centering rows are all sized from
 * PlayerParamsManager's item max and RoomViewController.MAX_INVENTRY_ITEM_COL. Most methods act on
 * serialized arrays, and those arrays must line up index by index with the panels passed in.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseInventory : MonoBehaviour {
	/// <summary>
	/// Applied as UIScrollView.momentumAmount by UpdateMomentumAmountForLowSpecDevice, and only on
	/// devices that Utility.IsLowSpecDevice reports as low spec.
	/// </summary>
	public static float LOW_SPEC_DEVICE_MOMENTUM_AMOUNT = 100f;

	//ページナビ各
	public GameObject pageNaviLeft;
	public GameObject pageNaviCenter;
	public GameObject pageNaviRight;

	//ストックオーバーフラグ
	protected bool _isStockOver = false;
	//ストックオーバー時のアイテム数格納
	protected int _userItemNum = 0;
	//アイテム最大数格納
	protected int _userItemMaxNum = 0;
	//ストック上限超えた時の点滅ループ
	protected int _blinkItemCount = 0;
	//ストック上限超えた時のアイテム数格納
	protected int _blinkItemLoopCount = 0;

	//スクロールバー各
	[SerializeField]
	protected UIScrollBar[] _scrollBarArray;
	//スクロールバー：端表示各
	[SerializeField]
	UISprite[] _scrollRangeTopSpriteArray;
	[SerializeField]
	UISprite[] _scrollRangeBottomSpriteArray;

	//CenterOnChild各
	[SerializeField]
	GameObject[] _centerOnChildTargetParentArray;

	protected bool _reloadSortRequest = false;
	public bool reloadSortRequest {
		get {
			return _reloadSortRequest;
		}
		set {
			this._reloadSortRequest = value;
		}
	}
	#region PageNavi:ページナビ更新
	/// <summary>
	/// Dims all three markers to 0.5 grey and then brightens one to full white. Page 1 lights the
	/// left marker, page 2 the right one and page 3 the center one. Any other page leaves all three
	/// dimmed.
	/// </summary>
	public void UpdatePageNavi(int page) {
		this.UpdateSpriteColor(this.pageNaviLeft, .5f);
		this.UpdateSpriteColor(this.pageNaviCenter, .5f);
		this.UpdateSpriteColor(this.pageNaviRight, .5f);
		switch (page) {
		case 1:
			this.UpdateSpriteColor(this.pageNaviLeft, 1f);
			break;
		case 2:
			this.UpdateSpriteColor(this.pageNaviRight, 1f);
			break;
		case 3:
			this.UpdateSpriteColor(this.pageNaviCenter, 1f);
			break;
		}
	}
	//UISprite用色変更
	public void UpdateSpriteColor(GameObject target, float targetColor, float alpha = 1f) {
		// The fetched color is fully overwritten, so the sprite ends up as an even grey of
		// targetColor with the given alpha. The target must carry a UISprite.
		Color tc = QUABERENTweenColor.GetColor(target);
		tc.r = targetColor;
		tc.g = targetColor;
		tc.b = targetColor;
		tc.a = alpha;

		UISprite sp = target.GetComponent<UISprite>();
		sp.color = tc;
	}
	//UITexture用色変更
	public void UpdateTextureColor(GameObject target, float targetColor, float alpha = 1f) {
		// Same as UpdateSpriteColor, but the target must carry a UITexture.
		Color tc = QUABERENTweenColor.GetColor(target);
		tc.r = targetColor;
		tc.g = targetColor;
		tc.b = targetColor;
		tc.a = alpha;

		UITexture ut = target.GetComponent<UITexture>();
		ut.color = tc;
	}
	#endregion

	#region PageNavi:ページナビ表示・非表示
	public void HidePageNavi() {
		pageNaviLeft.SetActive(false);
		pageNaviCenter.SetActive(false);
		pageNaviRight.SetActive(false);
	}
	public void ShowPageNavi() {
		pageNaviLeft.SetActive(true);
		pageNaviCenter.SetActive(true);
		pageNaviRight.SetActive(true);
	}
	#endregion

	#region UIScrollView CenterOnChild用CustomScript:有効・無効
	public void UpdateCenterOnChildEnabled(GameObject scrollObj, GameObject centerOnChild, int min, int max) {
	}
	//スクロールが最大・最小を超えて表示されないようにする
	public void UpdateSpring(GameObject scrollObj, GameObject scrollManagerObj, int min, int max) {
		// After a 0.1 second delay, releases the press on the ScrollManager's scroll view if the
		// scroll object's local y is at or below min, or at or above max. This stops a drag from
		// carrying the list past either end.
		QUABERENActionDelay.Action(0.1f).Play(() => {
			Vector3 a = scrollObj.transform.localPosition;
			if(a.y <= min) {
				scrollManagerObj.GetComponent<ScrollManager>().GetUIScrollView().Press(false);
			}
			if(scrollObj.transform.localPosition.y >= max) {
				scrollManagerObj.GetComponent<ScrollManager>().GetUIScrollView().Press(false);
			}
		});
	}
	#endregion

	//総所持数
	protected void UpdateTotalItemNum(UILabel stockLb, int index, bool isUsePako = false) {
		// Counts the category picked by index against the player's item max, writes "count/max"
		// into the label and records the values for UpdateItemStockOver.
		int pMax = PlayerParamsManager.GetInstance().GetItemMax();
		int itemNum = 0;
		// A 0.1 second white-to-white tween resets the label to white, which cancels any red left
		// by a previous blink.
		QUABERENTweenColor tw = UITweener.Begin<QUABERENTweenColor>(stockLb.gameObject, 0.1F);
		tw.from = new Color(1, 1, 1, 1);
		tw.to = new Color(1, 1, 1, 1);
		//ストックオーバーフラグ
		this._isStockOver = false;
		// Index 1 counts items (passing isUsePako through), 2 counts protection and 3 counts
		// weapons. Any other index leaves the count at 0.
		if(index == 1) {
			//ストックオーバー時
			itemNum = SaveDataManager.GetInstance().PlayerParams.getUserItemNum(isUsePako);
		}
		else if(index == 3) {
			//ストックオーバー時
			itemNum = SaveDataManager.GetInstance().PlayerParams.getUserWeaponNum();
		}
		else if(index == 2) {
			//ストックオーバー時
			itemNum = SaveDataManager.GetInstance().PlayerParams.getUserProtectionNum();
		}
		// The check is strict, so a count equal to the max is not over. For example, 100/100 stays
		// white and 101/100 starts blinking.
		if(itemNum>pMax) {
			//ストックオーバーフラグ
			this._isStockOver = true;
		}
		//ストックオーバー時のアイテム数格納
		this._userItemNum = itemNum;
		//アイテム最大数格納
		this._userItemMaxNum = pMax;

		stockLb.text = itemNum + "/" + pMax;
	}
	/// <summary>
	/// Does nothing unless the last UpdateTotalItemNum found the stock over the limit.
	/// </summary>
	protected void UpdateItemStockOver(UILabel stockLb) {
		if(this._isStockOver) {
			//ストックオーバー時点滅
			_blinkItemLoopCount++;
			// On every 20th call, starts a 0.4 second tween and resets the call counter.
			// _blinkItemCount counts the toggles and its parity picks the direction.
			if(_blinkItemLoopCount%20==0) {
				QUABERENTweenColor tw = UITweener.Begin<QUABERENTweenColor>(stockLb.gameObject, 0.4F);
				_blinkItemCount++;
				//色切り替え
				if(_blinkItemCount%2==0) {
					tw.from = new Color(1, 0, 0, 1);
					tw.to = new Color(1, 1, 1, 1);
				}
				else {
					tw.from = new Color(1, 1, 1, 1);
					tw.to = new Color(1, 0, 0, 1);
				}
				_blinkItemLoopCount = 0;
			}
		}
	}
	/// <summary>
	/// Page changes are allowed only while neither the item detail nor the equipment detail window
	/// is open.
	/// </summary>
	protected bool IsEnabledChangePage() {
		bool isEnabled = !RoomViewController.GetInstance().IsItemDetailOpen() && !RoomViewController.GetInstance().IsEquipmentDetailOpen();
		return isEnabled;
	}
	/// <summary>
	/// Colors each direct child, not deeper descendants, either full white (enabled) or 0.3 grey
	/// (disabled), always with alpha 1.
	/// </summary>
	public void SetBtnDisplayState(GameObject target, bool isEnabled = true) {
		Color tc = QUABERENTweenColor.GetColor(target);
		float targetColor = 1f;//全表示
		if(!isEnabled) {
			targetColor = 0.3f;//グレー表示
		}
		tc.r = targetColor;
		tc.g = targetColor;
		tc.b = targetColor;
		tc.a = 1f;

		foreach(Transform t in target.transform) {
			GameObject child = t.gameObject;
			QUABERENTweenColor.SetColor(child, tc);
		}
	}
	/// <summary>
	/// Pairs with SetBtnDisplayState: the button counts as enabled if any direct child's UIWidget
	/// is pure white. Children without a UIWidget are ignored, and a target with no such child
	/// returns false.
	/// </summary>
	protected bool IsEnabledBtn(GameObject target) {
		foreach(Transform t in target.transform) {
			GameObject child = t.gameObject;
			UIWidget sp = child.GetComponent<UIWidget>();
			if(sp!=null) {
				if(sp.color.r == 1 && sp.color.g == 1 && sp.color.b == 1) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Returns true at the first ID whose saved item is locked. A null or empty list returns false,
	/// and IDs with no saved item count as unlocked.
	/// </summary>
	protected bool IsContainLockStateItem(List<string> actualItemIDList) {
		bool res = false;
		
		if(actualItemIDList != null && actualItemIDList.Count>0) {
			foreach(string actualItemID in actualItemIDList) {
				SaveData.UserItem uItem = InventryItemManager.GetInstance().GetUserItemsTable(null, actualItemID);
				res = (uItem != null && uItem.isLock);

				if(res) break;
			}
		}

		return res;
	}
	/// <summary>
	/// Same scan as IsContainLockStateItem, but checks the favorite flag.
	/// </summary>
	protected bool IsContainFavoriteStateItem(List<string> actualItemIDList) {
		bool res = false;
		
		if(actualItemIDList != null && actualItemIDList.Count>0) {
			foreach(string actualItemID in actualItemIDList) {
				SaveData.UserItem uItem = InventryItemManager.GetInstance().GetUserItemsTable(null, actualItemID);
				res = (uItem != null && uItem.isFavorite);

				if(res) break;
			}
		}

		return res;
	}
	protected void ShowContainLockStateItemAlart(string text) {
		GameObject layer = RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref;
		Vector3 prevLayerScale = layer.transform.localScale;
		// The layer is enlarged while the dialog is shown. The close callback puts back the scale
		// saved just above.
		layer.transform.localScale = new Vector3(3f,3f,1f);

		DialogController.GetInstance().ShowCommonWindow(layer, text, "center", 0, () => {
			DialogController.GetInstance().HideCommonWindow();
			layer.transform.localScale = prevLayerScale;
			DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
		}, false, false, false);

		// The label offset and overlay are applied after ShowCommonWindow, once the message window
		// exists.
		DialogController.GetInstance().dialogUI.GetMessageWindowView().UpdateLbTxtPos(23f);
		DialogController.GetInstance().ShowCommonOverlay();
	}

	//UIScrollView CheckBounds用.SetRectの代わりに使う
	protected void UpdateScrollRange(UIGrid targetGrid) {
		// Places the top and bottom range sprites that bound the scroll view. The top sits half a
		// cell above the origin, and the bottom sits one cell height per row of the item max below
		// it.
		int pMax = PlayerParamsManager.GetInstance().GetItemMax();
		float topVal = targetGrid.cellHeight/2f;	//プラスの値で計算する
		// The division is in float, so a partial row is not rounded up. For example, a cell height
		// of 120, an item max of 100 and 5 columns give a top of 60 and a bottom of -2400.
		float botVal = -targetGrid.cellHeight * ((float)pMax / RoomViewController.MAX_INVENTRY_ITEM_COL);

		for(int i=0; i<_scrollRangeTopSpriteArray.Length; i++) {
			_scrollRangeTopSpriteArray[i].transform.parent.localPosition = new Vector3(0f, 0f, 0f);
			_scrollRangeTopSpriteArray[i].transform.localPosition = new Vector3(0f, topVal, 0f);
			_scrollRangeBottomSpriteArray[i].transform.localPosition = new Vector3(0f, botVal, 0f);
		}
	}

	//ScrollBar用を有益化する
	// - UIScrollBarによるスクロール操作が有効になっていないので、その為の処理
	protected void InitScrollBar(GameObject[] targetPanelObjects) {
		// Panel i is paired with _scrollBarArray[i], so the bar array must be at least as long as
		// the panel array.
		for(int i = 0; i < targetPanelObjects.Length; i++) {
			UIPanel panel = targetPanelObjects[i].GetComponent<UIPanel>();
			UISprite[] sprites = _scrollBarArray[i].GetComponentsInChildren<UISprite>();
			// Moves the bar vertically to the panel's clip center, converting the panel parent's
			// world position into the bar parent's space and adding the clip region's y offset.
			// The bar's own x and z are kept, and every bar sprite's height is set to the clip
			// height.
			Vector3 localPos = _scrollBarArray[i].transform.parent.InverseTransformPoint(panel.transform.parent.position);
			localPos.y += panel.baseClipRegion.y;
			localPos.x = _scrollBarArray[i].transform.localPosition.x;
			localPos.z = _scrollBarArray[i].transform.localPosition.z;
			_scrollBarArray[i].transform.localPosition = localPos;
			foreach(UISprite sprite in sprites) {
				sprite.height = (int)panel.baseClipRegion.w;
			}
		}
	}

	//MEMO:(ChildをInstantiateで生成するとなぜか機能しないので各行ずつ格納する)
	protected void InitCenterOnChildTargets(UIGrid targetGrid, bool addMaterialCount = false) {
		// Builds the empty row objects used as centering targets under every parent in
		// _centerOnChildTargetParentArray. The row count covers the largest owned count (weapons,
		// items or protection, plus materials when asked) or the item max, whichever is higher.
		int itemMax = PlayerParamsManager.GetInstance().GetItemMax();
		int userItemNum = SaveDataManager.GetInstance().PlayerParams.getUserItemNum();
		int userWeaponNum = SaveDataManager.GetInstance().PlayerParams.getUserWeaponNum();
		int userProtectionNum = SaveDataManager.GetInstance().PlayerParams.getUserProtectionNum();

		int maxVal = userItemNum;
		if(maxVal < userWeaponNum) {
			maxVal = userWeaponNum;
		}
		if(maxVal < userProtectionNum) {
			maxVal = userProtectionNum;
		}
		if(addMaterialCount) {
			maxVal += SaveDataManager.GetInstance().PlayerParams.getUserMaterialNum();
		}

		//現在取得しているアイテムが上限値を超えていなければ、静的に上限値から生成
		if(itemMax >= maxVal) {
			maxVal = itemMax;
		}

		// For example, an item max of 100, counts of 80, 120 and 30, and 5 columns give maxVal 120
		// and 24 rows.
		int scrRow = Mathf.CeilToInt((float)maxVal / RoomViewController.MAX_INVENTRY_ITEM_COL);

		//生成済みの行数と必要な行数が一致していれば行わない
		if(_centerOnChildTargetParentArray[0].transform.childCount == scrRow) {
			return;
		}

		//Item,Weapon,Amorの順にInit
		foreach(GameObject target in _centerOnChildTargetParentArray) {
			//予めターゲットゲームオブジェクトを格納
			int beforeIndex = target.transform.childCount;
			// The children are gathered into a list first so the destroy loop works on a fixed
			// set.
			List<GameObject> beforeObjArray = new List<GameObject>();
			for(int i = 0; i < beforeIndex; i++) {
				GameObject beforeObj = target.transform.GetChild(i).gameObject;
				beforeObjArray.Add(beforeObj);
			}
			//削除
			foreach(GameObject beforeObj in beforeObjArray) {
				Destroy(beforeObj);
			}
		}

		//行生成
		foreach(GameObject target in _centerOnChildTargetParentArray) {
			// Each row sits at y = cellHeight * (1 - i). Row 0 is one cell above the origin, row 1
			// is at 0 and row 2 is one cell below.
			for(int i = 0; i < scrRow; i++) {
				//位置
				Vector3 pos = new Vector3(0, -(targetGrid.cellHeight * i - targetGrid.cellHeight));
				//1行分を生成
				GameObject newRow = new GameObject(string.Format("centerOnChildTargetRow{0}", i.ToString("D2")));
				newRow.transform.parent = target.transform;
				newRow.transform.localPosition = pos;
				newRow.transform.localScale = new Vector3(1, 1, 1);
			}
		}
	}

	/// <summary>
	/// スクロールビューリセット
	/// </summary>
	protected void ResetScrollViewDragID(GameObject[] panels)
	{
		// Panels without a UIScrollView are skipped.
		foreach(var panel in panels) {
			var scroll = panel.GetComponent<UIScrollView>();
			if(scroll != null) {
				scroll.ResetDragID();
			}
		}
	}
	/// <summary>
	/// スクロールバーリセット
	/// </summary>
	protected void ResetScrollBar(GameObject[] panels) {
		//スクロールビューリセットで不具合解消する
		ResetScrollViewDragID(panels);

		// The drag IDs are reset before the vertical scroll bars are hidden by setting their alpha
		// to 0.
		foreach(var panel in panels) {
			var scroll = panel.GetComponent<UIScrollView>();
			if(scroll != null && scroll.verticalScrollBar != null) {
				if(scroll.verticalScrollBar.alpha != 0) {
					scroll.verticalScrollBar.alpha = 0;
				}
			}
		}
	}
	/// <summary>
	/// 低スペック端末の場合の慣性処理量を調整
	/// </summary>
	protected void UpdateMomentumAmountForLowSpecDevice(GameObject[] panels) {
		// On other devices the scroll views keep their existing momentum.
		if(Utility.IsLowSpecDevice()) {
			foreach(var panel in panels) {
				var scroll = panel.GetComponent<UIScrollView>();
				if(scroll != null) {
					scroll.momentumAmount = LOW_SPEC_DEVICE_MOMENTUM_AMOUNT;
				}
			}
		}
	}
	/// <summary>
	/// SpringPanelの Cancel処理
	/// </summary>
	protected void CancelAdvanceTowardsPosition(GameObject[] panels) {
		// Stops any SpringPanel that is still moving a panel toward a target position. Panels
		// without one are skipped.
		foreach(var obj in panels) {
			var panel = obj.GetComponent<SpringPanel>();
			if(panel != null) {
				panel.Cancel();
			}
		}
	}
	/// <summary>
	/// パネルリスト内の UIScrollViewのスクロール可否設定を行う
	/// </summary>
	protected void ExecuteSetEnabledPannelListScrollView(bool isEnabled, List<PannelInfo> pannelList) {
		// Null entries and entries without a scroll view are skipped. Disabling the UIScrollView
		// component stops that panel from scrolling.
		foreach(PannelInfo item in pannelList) {
			if(item != null && item.scrView != null) {
				item.scrView.enabled = isEnabled;
			}
		}
	}
}
