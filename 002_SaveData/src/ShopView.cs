/*
 * The shop screen. Awake registers a static instance and loads the row prefab. UpdateShopContents
 * rebuilds rows from unlocked shop items, filtered by tab, kept unique by productID and sorted by
 * index. The buy callback is stored here and copied into every row and the detail view. Purchase
 * history arrives later from native code through UpdateHistoryView. Item history rows are built at
 * once and destroyed by HideHistory. While a purchase is active, purchaseActiveState blocks
 * closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ショップ (課金) のビュー. タブ、アイテムの欄、詳細、課金履歴を持つ.
/// </summary>
public class ShopView : MonoBehaviour
{
	// タブの番号は値 - 1
	public enum eShopItemType
	{
		/// <summary>
		/// Values start at 1, and tab index is value minus 1: ALL is tab 0 and RICE is tab 1.
		/// </summary>
		ALL = 1,
		RICE = 2,
	}

	/// <summary>
	/// アイテムの欄のプレハブ
	/// </summary>
	private const string shopContentPrefName = "Prefabs/Room/ShopContent";

	/// <summary>
	/// 履歴の行のプレハブ
	/// </summary>
	private const string iapContentPrefName = "Prefabs/Room/IapContetnt";

	public UIScrollView scrollView;                 // アイテム欄のスクロール
	public UIGrid contentsGrid;                     // アイテム欄が入るグリッド
	public GameObject[] tabActiveObjects;           // タブの選択中表示 (eShopItemType - 1 の順)
	public ShopDetailView detailView;               // 詳細
	public ShopPurchaseHistoryView historyView;     // 課金履歴
	public ShopPurchaseHistoryView itemHistoryView; // アイテム履歴

	private static ShopView instance = null;

	private ePurchaseActiveState _purchaseActiveState = ePurchaseActiveState.NONE;
	/// <summary>
	/// Keyed by productID. Each rebuild clears and refills it.
	/// </summary>
	private Dictionary<string, ShopContentView> _shopContentsList = new Dictionary<string, ShopContentView>();
	/// <summary>
	/// Its count also sets where the next item history row goes.
	/// </summary>
	private List<GameObject> _itemHistoryRowList = new List<GameObject>();
	private GameObject _contentPref;
	private Action _onPressCloseButtonCallback;
	private Action<ShopItemMasterData, string, string> _onPressBuyButtonCallback;

	/// <summary>
	/// 購入処理中かどうか. NONE 以外の間はボタンを受け付けない.
	/// </summary>
	public ePurchaseActiveState purchaseActiveState
	{
		get { return _purchaseActiveState; }
		set { _purchaseActiveState = value; }
	}

	/// <summary>
	/// 表示中のアイテムの欄. キーは productID.
	/// </summary>
	public Dictionary<string, ShopContentView> shopContentsList
	{
		get { return _shopContentsList; }
	}

	public Action onPressCloseButtonCallback
	{
		get { return _onPressCloseButtonCallback; }
		set { _onPressCloseButtonCallback = value; }
	}

	public static ShopView GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		// The latest Awake wins. OnDestroy clears the instance only if it is still this one, so
		// destroying an older view leaves a newer one set.
		instance = this;
		_contentPref = FileUtility.LoadResource(shopContentPrefName) as GameObject;
		detailView.gameObject.SetActive(false);
		historyView.gameObject.SetActive(false);
		itemHistoryView.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
		_contentPref = null;
	}

	/// <summary>
	/// アイテムの欄を作る. tabIndex は eShopItemType - 1.
	/// </summary>
	public void InitShopContents(int tabIndex)
	{
		UpdateShopContents(tabIndex);
	}

	/// <summary>
	/// 解放済みのアイテムの欄を index 順に作り直す. RICE タブは RICE のアイテムのみ.
	/// </summary>
	public void UpdateShopContents(int tabIndex)
	{
		// Old rows are destroyed first so the dictionary holds only current rows.
		foreach (ShopContentView content in _shopContentsList.Values)
		{
			Destroy(content.gameObject);
		}
		_shopContentsList.Clear();

		// tabIndex 1 gives RICE, which keeps only items whose type string is "RICE". tabIndex 0
		// gives ALL, which keeps every unlocked item.
		eShopItemType shopItemType = (eShopItemType)(tabIndex + 1);
		SaveData.PlayerParams playerParams = SaveDataManager.GetInstance().PlayerParams;

		List<ShopItemData> itemList = new List<ShopItemData>();
		foreach (KeyValuePair<string, ShopItemData> pair in ShopItemManager.GetInstance().GetShopItemDictionary())
		{
			if (!playerParams.unlockShopItems.Contains(pair.Key))
				continue;
			if (shopItemType == eShopItemType.RICE && pair.Value.type != eShopItemType.RICE.ToString())
				continue;
			// 同じ productID の欄は1つだけ
			if (itemList.Exists((ShopItemData data) => { return data.productID == pair.Value.productID; }))
				continue;
			itemList.Add(pair.Value);
		}
		itemList.Sort((ShopItemData a, ShopItemData b) => { return a.index.CompareTo(b.index); });

		int count = 0;
		foreach (ShopItemData itemData in itemList)
		{
			ShopItemMasterData masterData = ShopItemMasterManager.GetInstance().GetMasterData(itemData.itemID);
			// Items without master data are skipped without advancing count, so names stay
			// numbered without gaps.
			if (masterData == null)
				continue;

			ShopContentsInfo info = ShopItemManager.GetInstance().GetShopContentsInfo(itemData.productID);
			string startDate = (info == null) ? null : info.startDate;
			string endDate = (info == null) ? null : info.endDate;

			GameObject contentObj = NGUITools.AddChild(contentsGrid.gameObject, _contentPref);
			// Zero-padded names such as 000 and 001 follow the sorted order.
			contentObj.name = count.ToString("D3");
			ShopContentView content = contentObj.GetComponent<ShopContentView>();
			content.UpdateContentView(masterData, startDate, endDate);
			// The new icon shows until the item ID appears in the purchased list.
			content.newIcon.SetActive(!playerParams.shopItemPurchased.Contains(itemData.itemID));
			content.recommended.SetActive(masterData.recommended);
			content.onSale.SetActive(masterData.onSale);
			// Rows take the callback stored at this moment. SetOnPressBuyButtonCallback later
			// updates the existing rows as well.
			content.onPressBuyButtonCallback = _onPressBuyButtonCallback;
			_shopContentsList[itemData.productID] = content;
			count++;
		}
		// After a rebuild the grid is repositioned and scrolling goes back to the start.
		contentsGrid.repositionNow = true;
		scrollView.ResetPosition();
	}

	/// <summary>
	/// 選択中のタブを表示する.
	/// </summary>
	public void SetActiveShopTab(eShopItemType shopItemType)
	{
		for (int i = 0; i < tabActiveObjects.Length; i++)
		{
			// Only the matching object is active: RICE (2) turns on index 1.
			tabActiveObjects[i].SetActive(i == (int)shopItemType - 1);
		}
	}

	/// <summary>
	/// 購入ボタンのコールバックを全ての欄と詳細に設定する. null で外す.
	/// </summary>
	public void SetOnPressBuyButtonCallback(Action<ShopItemMasterData, string, string> callback)
	{
		_onPressBuyButtonCallback = callback;
		foreach (ShopContentView content in _shopContentsList.Values)
		{
			content.onPressBuyButtonCallback = callback;
		}
		detailView.onPressBuyButtonCallback = callback;
	}

	public void ScrollEnabled(bool isEnabled)
	{
		scrollView.enabled = isEnabled;
	}

	public void ShowDetail(ShopItemMasterData data, string startDate, string endDate)
	{
		detailView.gameObject.SetActive(true);
		detailView.UpdateContentView(data, startDate, endDate);
	}

	public void HideDetail()
	{
		detailView.gameObject.SetActive(false);
	}

	/// <summary>
	/// 課金履歴を開く. 履歴はネイティブから届いた時に UpdateHistoryView で表示される.
	/// </summary>
	public void ShowHistory()
	{
		historyView.gameObject.SetActive(true);
		historyView.SetOpen();
		InAppPurchasePlugin.LoadPurchaseHistory();
	}

	/// <summary>
	/// アイテム履歴を開く. 端末に記録されたアイテムのログを1行ずつ表示する (HideHistory で消す).
	/// </summary>
	public void ShowItemHistory()
	{
		itemHistoryView.gameObject.SetActive(true);

		int countIAP, totalSizeIAP, countGame, totalSizeGame;
		SaveData.ItemLog itemLog = SaveDataManager.GetInstance().ItemLog;
		// The native log JSON is parsed into cells, then turned into display lines.
		SaveData.ItemLogCell[] cells = itemLog.CreateCellArrayWithJsonString(InAppPurchasePlugin.getLog(), out countIAP, out totalSizeIAP, out countGame, out totalSizeGame);
		SaveData.ItemLogLine[] lines = itemLog.ConvertCellToLine(cells);

		GameObject rowPref = FileUtility.LoadResource(iapContentPrefName) as GameObject;
		if (lines.Length > 0)
		{
			foreach (SaveData.ItemLogLine line in lines)
			{
				AddItemHistoryRow(rowPref).UpdateItemContentView(line);
			}
		}
		else
		{
			// ないとき
			AddItemHistoryRow(rowPref).UpdateItemContentView(null);
		}
	}

	private ShopLapContentView AddItemHistoryRow(GameObject rowPref)
	{
		GameObject row = NGUITools.AddChild(itemHistoryView.historyContainer, rowPref);
		row.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
		// Rows stack downward 96 units per existing row: the first at 0, the third at -192.
		// HideHistory must clear the list, or new rows would start below the old positions.
		row.transform.localPosition = new Vector3(0.0f, -96 * _itemHistoryRowList.Count, 0.0f);
		_itemHistoryRowList.Add(row);
		return row.GetComponent<ShopLapContentView>();
	}

	/// <summary>
	/// 課金履歴とアイテム履歴の両方を閉じる.
	/// </summary>
	public void HideHistory()
	{
		for (int i = 0; i < _itemHistoryRowList.Count; i++)
		{
			Destroy(_itemHistoryRowList[i]);
		}
		_itemHistoryRowList.Clear();
		historyView.gameObject.SetActive(false);
		itemHistoryView.gameObject.SetActive(false);
	}

	/// <summary>
	/// ネイティブから届いた課金履歴 (JSON) を表示する. 履歴を開いていない時は何もしない.
	/// </summary>
	public void UpdateHistoryView(string result)
	{
		// A result that arrives after the history is closed is dropped.
		if (!historyView.gameObject.activeSelf)
			return;

		historyView.UpdateContentView(result);
	}

	/// <summary>
	/// UI_ShopAlert_{key} を表示する. "disabled_shop_item|A|B" はアイテム A, B の名前を入れる.
	/// isNeedRestoreNotice の時は閉じた後に復元のお知らせを出す.
	/// </summary>
	public void ShowDialog(string key, bool isNeedRestoreNotice)
	{
		// "disabled_shop_item|A|B" reads UI_ShopAlert_disabled_shop_item and fills {0} and {1}
		// with the names of A and B. With fewer than three parts no formatting happens, and parts
		// after the third are ignored.
		string[] keys = key.Split('|');
		string text = LocalizedStringManager.GetInstance().getLocalizedString("UI_ShopAlert_" + keys[0], true);
		if (keys.Length >= 3)
		{
			text = string.Format(text, GetItemName(keys[1]), GetItemName(keys[2]));
		}

		DialogController.GetInstance().ShowCommonWindow(RoomViewController.GetInstance().roomMessagePannelPref, text, "center", 0, () => {
			DialogController.GetInstance().HideCommonWindow();
			if (isNeedRestoreNotice)
			{
				// The restore notice opens after this dialog closes. It passes false, so the chain
				// stops there.
				ShowDialog("restored_item", false);
			}
		});
	}

	private string GetItemName(string itemID)
	{
		ShopItemMasterData masterData = ShopItemMasterManager.GetInstance().GetMasterData(itemID);
		// An unknown ID is shown as the raw ID.
		return (masterData == null) ? itemID : masterData.name;
	}

	/// <summary>
	/// 閉じるボタンを押した時
	/// </summary>
	public void OnClose()
	{
		// Closing is ignored while a purchase is in any state other than NONE.
		if (_purchaseActiveState != ePurchaseActiveState.NONE)
			return;

		if (_onPressCloseButtonCallback != null)
		{
			_onPressCloseButtonCallback();
		}
	}
}
