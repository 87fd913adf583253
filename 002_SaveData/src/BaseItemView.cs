/*
 * Provides the shared item-list logic for inventory views. It resets grid buttons to the empty
 * "add" look, lays buttons out by column count, and sets the lock, favorite and enhance display on
 * a button. It also builds a numeric sort key per item. CalculateSortIndex packs several criteria
 * into one long by giving each a fixed decimal band. Smaller values come from higher rarity,
 * performance, enhance level or use count, because each of these is subtracted from a cap.
 * ForceToRedraw makes the parent UIPanel rebuild by flipping its clipping mode for one update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SaveData;

/// <summary>
/// Item一覧 - ベース  
/// </summary>
public class BaseItemView : MonoBehaviour {


	/// <summary>
	/// Caps for the sort criteria. Criteria shown in reverse are subtracted from these, and the
	/// 10000 multipliers below leave room for a master index up to 9999.
	/// </summary>
	protected const int MAX_SORT_MASTER_INDEX_VALUE =   9999;
	protected const int MAX_SORT_CATEGORY_VALUE =   9;
	protected const int MAX_SORT_RARE_VALUE =   9;
	protected const int MAX_SORT_PERFORMANCE_VALUE =   99;
	protected const int MAX_SORT_ENHANCE_LEVEL_VALUE =  99;
	protected const int MAX_SORT_ENHANCE_EXP_VALUE =   999999;
	protected const int MAX_SORT_MATCH_EQUIP_INDEX_VALUE =  99999;
	protected const int MAX_SORT_USE_ITEM_COUNT_VALUE = 99;
	protected const int MAX_SORT_FAVORITE_VALUE =  9;

	//------------------------------------------------------------
	private bool _isForceReset = false;
	public bool isForceReset{
		get{ return _isForceReset; }
		set{ _isForceReset = value; }
	}


	/// <summary>
	/// ☆ItemNone処理  
	/// ※獲得した端末のみしか生成しないようになっている
	/// </summary>
	public GameObject CreateItemNone(int i, float cellW, float cellH, List<GameObject> glist) {
		// Lays buttons out in 4 fixed columns. For example, i = 5 gives column 1 and row 1, so the
		// position is (cellW, -cellH). Only the first 12 buttons are activated here.
		float px = cellW * Mathf.Floor(i % 4);
		float py = -cellH * Mathf.Floor(i / 4);
		GameObject btnObj = glist[i];
		btnObj.transform.localPosition = new Vector3(px, py, 0);
		btnObj.transform.localScale = new Vector3(3f,3f,1f);
		InventoryItemViewBtns btns = btnObj.GetComponent<InventoryItemViewBtns>();
		btns.isActive = true;
		Utility.CustomSetActive(btns.overlay, 0f);
		Utility.CustomSetActive(btns.expBar, 0f);
		Utility.CustomSetActive(btns.equip, 0f);
		btns.pic.enabled = false;
		btns.rarity.enabled = false;
		btns.legendIcon.SetActive(false);
		btns.bgSpr.spriteName = "Window01_Bg_Add";
		btns.SetActiveLockIcon(false);
		btns.SetActiveFavoriteIcon(false);

		if(i < 12) {
			btnObj.SetActive(true);
		}

		return btnObj;
	}
	//iNONE状態に戻す
	public void UpdateItemNone(GameObject btn) {
		// Resets an existing button to the empty look. Unlike CreateItemNone, it also hides the
		// shadow and clears the value label.
		InventoryItemViewBtns btnObj = btn.GetComponent<InventoryItemViewBtns>();
		btnObj.isActive = true;
		Utility.CustomSetActive(btnObj.overlay, 0f);
		Utility.CustomSetActive(btnObj.expBar, 0f);
		Utility.CustomSetActive(btnObj.equip, 0f);
		btnObj.pic.enabled = false;
		btnObj.rarity.enabled = false;
		btnObj.shadow.gameObject.SetActive(false);
		btnObj.legendIcon.SetActive(false);
		btnObj.bgSpr.spriteName = "Window01_Bg_Add";
		btnObj.SetActiveLockIcon(false);
		btnObj.SetActiveFavoriteIcon(false);
		//value
		btnObj.valueLb.text = string.Empty;
	}

	/// <summary>
	/// ★位置リセット  
	/// </summary>
	public void ResetItemsPosition(GameObject target, float w, float h, int total, bool shouldUpdateVisible = false) {
		// Positions the first MAX_INVENTRY_ITEM_ADD children of the target's ScrollManager row by
		// row, so the manager must have at least that many children.
		List<Transform> children = target.GetComponent<ScrollManager>().GetChildren();
		for(int i = 0; i < RoomViewController.MAX_INVENTRY_ITEM_ADD; i++) {
			// Low-spec devices use a column pitch of w + 25 starting at x = 53. Other devices use
			// a pitch of w starting at x = 0.
			float px = 53+(w+25) * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
			if(!Utility.IsLowSpecDevice()) {
				px = w * Mathf.Floor(i % RoomViewController.MAX_INVENTRY_ITEM_COL);
			}
			float py = -h * Mathf.Floor(i / RoomViewController.MAX_INVENTRY_ITEM_COL);
			var child = children[i].gameObject;
			child.transform.localPosition = new Vector3(px, py, 0);

			// When asked, only the first total children are switched on. Every child is marked
			// active and its oldRefKey cleared, so it is redrawn.
			if(shouldUpdateVisible == true) {
				if(i < total) {
					child.SetActive(true);
				}
				child.GetComponent<InventoryItemViewBtns>().isActive = true;
				child.GetComponent<InventoryItemViewBtns>().oldRefKey = string.Empty;	
			}
		}
	}

	public UIScrollView GetScrollView(GameObject gobj) {
		// Searches from gobj up through its parents for the nearest UIScrollView.
		return NGUITools.FindInParents<UIScrollView>(gobj);
	}

	/// <summary>
	/// アイテム表示数をセットする  
	/// - ScrollManagerの表示可能数をアイテム数に設定し、更に、センタリング対象数を変更する
	/// </summary>
	/// <param name="num"></param>
	protected void UpdateActiveChildNum(int num) {
		// Both ScrollManager and CustomCenterOnChild must be on this same object, so the visible
		// count and the centering count stay equal.
		base.gameObject.GetComponent<ScrollManager>().activeChildNum = num;
		base.gameObject.GetComponent<CustomCenterOnChild>().itemNum = num;
	}

	/// <summary>
	/// ソート用ナンバリング処理  
	///
	/// ■ソート優先順位（高い順に記す）：  
	///		なし）取得日時（新しい順）  
	///		なし）取得日時（古い順）  
	/// 		1）☆レア（固定）
	/// 		2）武器→防具→薬草→素材
	///			3）マスターデータのソート順番
	/// 		4）☆パフォ（高い順）
	/// 		5）☆強化値（低い順）
	/// 		6）☆セット装備（高い順）
	/// 		7）☆使用数（高い順） - 使用数は実質、経験値テーブルソート値となる 
	///
	/// ※☆はソート順反転可能な値
	/// </summary>
	/// <param name="data">検索用ユーザアイテムデータ</param>
	/// <param name="type">現在のタイプ</param>
	/// <param name="masterIndex">マスターデータのインデックス値</param>
	/// <param name="sortMaster">並び順が記されているマスターデータ 名前：番号</param>
	/// <param name="itemMaster">アイテムマスターデータ</param>
	/// <param name="equipmentsMaster">武器、薬草、防具マスターデータ</param>
	/// <param name="containsFavoriteValue">お気に入り条件を含むかどうかを判別するフラグ</param>
	/// <param name="useEnhanceLevel">強化数順・経験値順を利用する場合はフラグを立てる（強化数の比較処理が必要となるため） </param>
	/// <returns>ソート用シリアル番号</returns>
	protected long CalculateSortIndex(string type, InventryItemData data, int masterIndex, Dictionary<string, int> sortMaster, ItemMasterData itemMaster, EquipmentsMasterData equipmentsMaster = null, bool containsFavoriteValue = false, bool useEnhanceLevel = false) {
		//タイプによってソートを変更  
		//ソート値確定 - リバースしたい値は反転する
		long sort = 0;
		// One of itemMaster or equipmentsMaster must be non-null, and itemMaster is used when both
		// are given. The sort key must exist in sortMaster, or the lookup throws.
		string sortMasterKey = ((itemMaster == null) ? equipmentsMaster.sort : itemMaster.sort);
		int rareValue = ((itemMaster == null) ? equipmentsMaster.rare : itemMaster.rare);

		// Rarity 5 maps to 0 and rarity 1 maps to 4, so a higher rarity gives a smaller key.
		// Rarities above 5 are clamped to 0.
		int rareSort = Mathf.Max(0, 5 - rareValue);
		int enhanceSort = Mathf.Max(0, MAX_SORT_ENHANCE_LEVEL_VALUE - data.enhanceLevel);
		int performSort = Mathf.Max(0, MAX_SORT_PERFORMANCE_VALUE - data.performance);
		// Use counts are taken from 50, so a count of 10 gives 40 and any count of 50 or more
		// gives 0.
		int useCountSort = Mathf.Max(0, 50 - data.useItemCount);//使用数の最大値が99から始まるので半分でソートする

		switch(type) {
		case "None":
			{
				int workPerf = useEnhanceLevel ? enhanceSort : performSort;
				// Bands, from most to least significant: sort order, rarity, master index, use
				// count, then enhance or performance. For example, order 2, rareSort 1, index 3,
				// useCountSort 40 and workPerf 10 give 1,980,000,000 + 99,000,000 + 29,700 + 4,000
				// + 10 = 2,079,033,710.
				sort = Int64.Parse(sortMaster[sortMasterKey].ToString()) * 990000000L + rareSort * 99000000 + masterIndex * 99 * 100 + useCountSort * 100 + workPerf;
			}
			break;
		case "Rare":
			// Rarity leads here, ahead of the master sort order, followed by master index,
			// performance and use count.
			sort = rareSort * 990000000L + Int64.Parse(sortMaster[sortMasterKey].ToString()) * 99000000 + masterIndex * 100 * 99 + performSort * 99 + useCountSort;
			break;
		case "Perform":
			// The master index breaks ties in the lowest four digits.
			sort = performSort * 10000 + masterIndex;
			break;
		case "Enhance":
			sort = enhanceSort * 10000 + masterIndex;
			break;
		case "Exp":
			{
				int expSort = Mathf.Max(0, MAX_SORT_ENHANCE_EXP_VALUE - data.enhanceSortVal);
				// The multiplier is long because expSort can reach 999999, and 999999 * 10000
				// exceeds the int range.
				sort = expSort * 10000L + masterIndex;
			}
			break;
		case "SetEquip":
			sort = data.setEquipsort * 100000000L + (rareSort + 1) * 10000000 + Int64.Parse(sortMaster[sortMasterKey].ToString()) * 10000 * 100 + masterIndex * 100 + performSort;
			break;
		case "UseCount":
			sort = useCountSort * 1000000 + (Int64.Parse(sortMaster[sortMasterKey].ToString()) * 100000) + (rareSort + 1) * 10000 + masterIndex;
			break;
		case "LatestFirst":
			// Subtracting the time from a fixed constant reverses the order, so a larger time
			// gives a smaller key.
			long time1 = (long)(214748 - data.time); //2147483647
			sort = (time1 * 10000) + masterIndex;
			break;
		case "OldestFirst":
			sort = (data.time * 10000) + masterIndex;
			break;
		default:
			break;
		}

		// お気に入り状態を判定する場合は計算の結果を先頭から見て未登録扱いのアイテムの桁が一つ増えるように調整する
		if (containsFavoriteValue) {
			// Non-favorites gain a leading digit. For example, a key of 12345 has 5 digits and
			// becomes 12345 + 1,000,000 = 1,012,345, which is higher than the 5-digit keys that
			// favorites keep.
			long favoriteNumber = (data.isFavorite) ? 0 : 1;
			if (favoriteNumber != 0) {
				int a = (sort.ToString()).Length;
				sort += (long)Mathf.Pow(10, a) * 10;
			}
		}
		return sort;
	}


	/// <summary>
	/// ボタンにEnhanceデータセット  
	/// </summary>
	protected void SetEnhanceDataToButton(InventryItemData data, InventoryItemViewBtns button, string targetViewName) {
		// The Enhance view moves the value label down and shows the exp bar before the level text
		// is set.
		if(targetViewName == "Enhance") {
			//強化レベルランキングは次に強化したいポジションの関係で位置調整を行う
			button.valueObj.transform.localPosition = new Vector3(0, -21, -50);
			Utility.CustomSetActive(button.expBar, 1f);
		}

		// Levels from 1 up to one below the max show "iEnhance" plus the level, and level 0 shows
		// nothing. The max level and above show "iEMax00" with a full exp bar.
		if(data.enhanceLevel >= 1 && data.enhanceLevel < data.enhanceMaxLevel) {
			button.valueLb.text = "iEnhance"+data.enhanceLevel;
		}
		else if(data.enhanceLevel == 0) {
			button.valueLb.text = string.Empty;
		}
		else {
			button.valueLb.text = "iEMax00";
			button.isShowEnhanceMax = true;
			// An item with no evolution target is not flagged as enhance-max, even though the max
			// label is shown.
			if(data.evolutionItemID == string.Empty) {
				button.isEnhanceMax = false;
			}
			button.UpdateEnhanceExp(1);
		}
	}

	/// <summary>
	/// ボタンにロック状態セット  
	/// </summary>
	/// <param name="actualItemID"></param>
	/// <param name="button"></param>
	protected void UpdateLockIconStatusToButton(string itemID, string actualItemID, InventoryItemViewBtns button) {
		// If no saved item is found, the lock icon is left as it was.
		SaveData.UserItem data = InventryItemManager.GetInstance().GetUserItemsTable(itemID, actualItemID);
		if (data != null) {
			button.SetActiveLockIcon(data.isLock);
		}
	}


	/// <summary>
	/// ボタンにお気に入り状態セット  
	/// </summary>
	protected void UpdateFavoriteIconStatusToButton(string itemID, string actualItemID, InventoryItemViewBtns button) {
		SaveData.UserItem data = InventryItemManager.GetInstance().GetUserItemsTable(itemID, actualItemID);
		if (data != null) {
			button.SetActiveFavoriteIcon(data.isFavorite);
		}
	}


	/// <summary>
	/// Waits for the next delayed tick, then flips the parent panel between AlphaClip and SoftClip,
	/// runs UpdateSelf and restores the original mode. This makes the panel rebuild its drawing.
	/// </summary>
	protected void ForceToRedraw(){
		QUABERENActionDelay.Action(0.0f).Play(() =>{
			UIPanel panel = GameUIUtility.FindComponentInParents<UIPanel>(gameObject);
			if (panel != null) {
				UIDrawCall.Clipping oldClipping = panel.clipping;
				panel.clipping = oldClipping == UIDrawCall.Clipping.AlphaClip ? UIDrawCall.Clipping.SoftClip : UIDrawCall.Clipping.AlphaClip;
				panel.SendMessage("UpdateSelf");
				panel.clipping = oldClipping;
			}
		});
	}
}
