/*
 * Lists purchase history rows built from a JSON array, newest first. SetOpen must be called before
 * UpdateContentView, or the data is ignored. OnClose clears the flag, destroys the rows and hides
 * the view.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// ショップ課金履歴のビューアー
/// </summary>
public class ShopPurchaseHistoryView : MonoBehaviour {

    /// <summary>
    /// 課金履歴の行のプレハブ
    /// </summary>
    private const string iapContentPrefName = "Prefabs/Room/IapContetnt";
	
	public GameObject historyContainer;		// 履歴が入るコンテナ
	private GameObject _itemPref;
	private List<GameObject> _itemList = new List<GameObject>();
	private bool _isOpened = false;

    /// <summary>
    ///  最初
    /// </summary>
    private void Awake () {
		// アイテムプレハブを作っておく
		this._itemPref = FileUtility.LoadResource(iapContentPrefName) as GameObject;
	}
	
	/// <summary>
	/// jsondataの取得
	/// </summary>
	/// <param name="jsonstring"></param>
	public void UpdateContentView(string jsonstring) {
		if (!this._isOpened) {
			return;
		}

		// The string is expected to parse as a JSON array of purchase records.
		JsonData json = LitJson.JsonMapper.ToObject(jsonstring);
		this._itemList = new List<GameObject>();
		
		// アイテムを出す
		if (json.Count > 0) {
			for (int i = 0; i < json.Count; i++) {
				GameObject newItem = NGUITools.AddChild(historyContainer, this._itemPref);
				newItem.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
				// Each row sits 96 units below the one before, at three times scale. Reading from
				// the end puts the last record on top. For three records, json[2] is at y 0,
				// json[1] at -96 and json[0] at -192.
				newItem.transform.localPosition = new Vector3(0.0f, -96 * this._itemList.Count, 0.0f);
				
				this._itemList.Add(newItem);
				ShopLapContentView shopContent = newItem.GetComponent<ShopLapContentView>();
				shopContent.UpdateContentView(json[json.Count - 1 - i]);
			}
		} else {
			// ないとき
			GameObject newItem = NGUITools.AddChild(historyContainer, this._itemPref);
			newItem.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
			newItem.transform.localPosition = new Vector3(0.0f, -96 * this._itemList.Count, 0.0f);
			
			this._itemList.Add(newItem);
			ShopLapContentView shopContent = newItem.GetComponent<ShopLapContentView>();
			// An empty array still gets one row, which shows the "no log" message.
			shopContent.UpdateContentView(null);
		}
	}

	/// <summary> 開いているフラグをtrueにする </summary>
	public void SetOpen() {
		this._isOpened = true;
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void OnClose() {
		
		this._isOpened = false;
		// Rows are destroyed and the list is emptied, so the next open starts with an empty
		// container.
		for (int i = 0; i < this._itemList.Count; i++) {
			Destroy(this._itemList[i]);
			this._itemList[i] = null;
		}
		this._itemList.Clear();
		
		ShopView.GetInstance().HideHistory();

		// サウンド.
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
	}

	private void OnDestroy()
	{
		this._itemPref = null;
	}
}
