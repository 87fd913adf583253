/*
 * Loads the shop item table from a zipped CSV into in-memory dictionaries and answers purchase
 * questions about the loaded items. UpdateTable returns at once if items are already loaded.
 * Otherwise it sets the review flag, downloads ShopItems.zip when the stored date, the master date
 * or the cached zip calls for it, and then calls LoadTable. LoadTable unpacks the zip, parses each
 * row into a ShopItemData, applies region replacement and fills three dictionaries: displayed
 * items, items to check, and start and end dates by product ID. ResetShopItemDictionary empties
 * these so the next UpdateTable loads again, and the disable and restore queries read only the
 * displayed-item dictionary together with master data and the purchase plugin.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 1個の製品データ
/// </summary>
public class ShopItemData
{
	public string itemID;
	public string icon;
	/// <summary>
	/// Formatted price label built by CurrencyInfo.GetPriceLabelForIOS from priceForCurrency and
	/// currencyCode.
	/// </summary>
	public string price;
	public string currencyCode;
	public double priceForCurrency;
	/// <summary>
	/// name, title and kansou are passed as keys to the localized string lookup in the GetLocalized
	/// methods.
	/// </summary>
	public string name;
	public string oldPrice;
	public string title;
	public string sankou;
	public string kansou;
	public string type;
	public int val;
	public string productID;
	public int index;
	/// <summary>
	/// display and check decide which of the manager's two item dictionaries a row joins.
	/// </summary>
	public bool display;
	public bool initial;
	public bool check;
	public string startDate;
	public string endDate;
	public string SQLRecordID;
	public bool consume;
	public bool recommended;
	public bool unlockTutorial;
	public string unlockEventID;
	/// <summary>
	/// Filled from the DisableItemIDs column; stays null when that column is missing, empty or
	/// none.
	/// </summary>
	public string[] disableItemIDs;
	public bool onSale;
	
	public ShopItemData()
	{
		
	}

	public string GetLocalizedName()
	{
		return LocalizedStringManager.GetInstance ().getLocalizedString (name);
	}
	
	public string GetLocalizedTitle()
	{
		return LocalizedStringManager.GetInstance ().getLocalizedString (title);
	}
	
	public string GetLocalizedKansou()
	{
		string result = LocalizedStringManager.GetInstance ().getLocalizedString (kansou);

		// 改行文字の対応
		if (!string.IsNullOrEmpty(result))
		{
			// Replaces the two-character sequence backslash n from the table text with a real
			// newline.
			result = result.Replace("\\n", "\n");
		}

		return result;
	}


}

/// <summary>
/// Start and end date strings for one product, stored by product ID.
/// </summary>
public class ShopContentsInfo
{
	public string startDate;
	public string endDate;

	public ShopContentsInfo() {}
}

public class ShopItemManager
{
	// ---------------------------------------------------------------- 
	// static member
	
	static private ShopItemManager	instance = null;
	
	// ---------------------------------------------------------------- 
	// member methods
	private Dictionary <string, ShopItemData> shopItemDictionary = new Dictionary<string,ShopItemData>();
	/// <summary>
	/// Holds only rows whose Check column is TRUE, while shopItemDictionary holds rows whose
	/// Display column is TRUE, so a row can be in both or in neither.
	/// </summary>
	private Dictionary <string, ShopItemData> shopItemDictionaryForCheck = new Dictionary<string,ShopItemData>();
	/// <summary>
	/// Null until the first table with lines is parsed, and null again after
	/// ResetShopItemDictionary.
	/// </summary>
	private Dictionary <string, ShopContentsInfo> shopContentsInfoDictionary = null;

	// コールバックは多目的
	// 現在クーポンとショップアイテムテーブル双方に
	// completeCallback を実行している
	// UnityIAPには設計段階から使われていない
	public Action OnLoadProductsComplete;
	public bool isCheckingPurchasedLog	{ get { return m_IsCheckingPurchasedLog; } }
	private bool m_IsCheckingPurchasedLog;
	private Action<string> m_PurchasedLogCheckCallback;


	// ================================================================ 
	// ================================================================ 
	// ================================================================ 
	
	public static ShopItemManager GetInstance()
	{
		if (instance == null)
		{
			instance = new ShopItemManager();
		}
		
		return instance;
	}

	// ---------------------------------------------------------------- 

	// テーブルを更新
	public void UpdateTable(Action completeCallback, Action<string> errorCallback)
	{
		// すでにテーブルを所持している場合は更新しない(リストア対策)
		if (shopItemDictionary != null && shopItemDictionary.Count >= 1)
		{
			// Any loaded item counts as a full table, so later calls report success without
			// reloading until ResetShopItemDictionary empties it.
			if (completeCallback != null)
			{
				completeCallback.Invoke();
			}
			return;
		}
		
		DRMasterData masterData		= DRMasterManager.GetInstance().GetMasterData();
		string	sheetReleaseDate	= (masterData==null) ? null : masterData.updateShopItemsDate;
		string	updateDate			= PlayerParamsManager.GetInstance().GetUpdateShopItemsDate();
		string	cachedFilePath		= FileUtility.cachesFolder + "ShopItems.zip";

		// 審査用に隠されているアイテムを参照するかどうか
		// ゲーム内の「開発ツールを使用」チェックまたはDebugMenu から指定できるようにした。
		SetProductTestForReview(App.GetInstance().isTestShopProductAll);
		
		// サーバ上のショップアイテム更新日付と、
		// データの取得時に記録しておいた日付と一致しない場合、または zip ファイルが存在していない場合はダウンロード
		if (string.IsNullOrEmpty(updateDate) || sheetReleaseDate!=updateDate || !File.Exists(cachedFilePath))
		{
			// The sheet date is added as the p query value, so a new date gives a new URL.
			string	escSheetReleaseDate	= UnityEngine.WWW.EscapeURL(sheetReleaseDate);
			string	fileURL	= ServerInfo.FileServerURL + "ShopItems.zip?p=" + escSheetReleaseDate;

			// 新しいアイテムの参照
			if (DRMasterManager.GetInstance().IsPurchaseReviewVersion())
			{
				// In the review version the flag is set on whatever the App setting applied above
				// says; the cache path below repeats the same override.
				SetProductTestForReview(true);
			}

			FileLoader.GetInstance().LoadFromURL (fileURL, (www) =>
			{
				try
				{
					// FileMode.Create replaces any earlier cached zip.
					FileStream	fs = new FileStream(cachedFilePath, FileMode.Create);
					fs.Write(www.bytes, 0, www.bytes.Length);
					fs.Close();
				}
				catch (System.Exception e)
				{
					if (errorCallback != null)
					{
						errorCallback.Invoke(e.Message);
						return;
					}
				}
				
				LoadTable(completeCallback, errorCallback);
				
			}, errorCallback);
		}
		// ダウンロードを行わない場合はキャッシュからテーブルを読み込み
		else
		{
			// 新しいアイテムの参照
			if (DRMasterManager.GetInstance().IsPurchaseReviewVersion())
			{
				SetProductTestForReview(true);
			}

			LoadTable(completeCallback, errorCallback);
		}
	}
	void LoadTable(Action completeCallback, Action<string> errorCallback)
	{
		string	zipFilePath	= "ShopItems.zip";
		string	zipPass		= AppInfo.zipPass;
		string	dstPath		= "TableData/";
		
		// The code in this callback runs after UnpackResources has extracted the zip under
		// TableData/.
		StreamAssetDownloader.GetInstance().UnpackResources (zipFilePath, dstPath, zipPass, true, () =>
		{
			string	csvData = null;
			string	csvFolder = FileUtility.contentsFolder + "TableData/ShopItems/";		// DLC パスを見るように			

			try
			{
				StreamReader	sr = new StreamReader(csvFolder + "ShopItemsTable.csv", Encoding.GetEncoding("utf-8"));
				
				csvData = sr.ReadToEnd();
				sr.Close();
			}
			catch (System.Exception e)
			{

				if (errorCallback != null)
				{
					errorCallback.Invoke(e.Message);
				}

				return;
			}
			
			char[]		lineDelimiters	= new char[]{'\r', '\n'};
			char[]		commaDelimneter	= new char[]{','};
			// CR, LF and blank lines are all removed by the split, so index 0 is the header line.
			string[]	lineArray		= csvData.Split(lineDelimiters, System.StringSplitOptions.RemoveEmptyEntries);
			Dictionary<string, int>		columnIndexDictionary = new Dictionary<string, int>();
			
			if (lineArray != null && lineArray.Length > 0)
			{
				// All three dictionaries are rebuilt only when the file has lines; an empty file
				// keeps the previous contents.
				shopItemDictionary.Clear();
				shopItemDictionaryForCheck.Clear();
				columnIndexDictionary.Clear();
				if (shopContentsInfoDictionary == null)
				{
					shopContentsInfoDictionary = new Dictionary <string, ShopContentsInfo>();
				}
				else
				{
					shopContentsInfoDictionary.Clear();
				}
				
				for (int i = 0; i<lineArray.Length; ++i)
				{
					string[]	texts = lineArray[i].Split (commaDelimneter, System.StringSplitOptions.RemoveEmptyEntries);
					
					// 空行対策
					if (texts != null && texts.Length > 1)
					{
						if (i == 0)
						{
							for (int j=0; j<texts.Length; ++j)
							{
								if (!columnIndexDictionary.ContainsKey(texts [j]))
								{
									// Maps each column name to its position, and the first
									// position wins when a name repeats.
									columnIndexDictionary.Add (texts [j], j);
								}
							}
						}
						else
						{
							// If the header lacks any of ShopItemID, Icon, Price, Name, Oldprice,
							// Title, Sankou, Kansou, Type, Val, ProductID, Index, Display,
							// Initial, Check, StartDate, EndDate or SQLRecordID, the lookup throws
							// KeyNotFoundException.
							string	shopItemIndex = texts [columnIndexDictionary["ShopItemID"]];
							ShopItemData	shopItemData = new ShopItemData ();
							
							shopItemData.itemID = shopItemIndex;
							shopItemData.icon = texts [columnIndexDictionary["Icon"]];
							//storeKit対応
							shopItemData.currencyCode = "JPY"; //現在は日本円のみなので固定    
							// Price is parsed as a double and formatted with the fixed currency; a
							// non-numeric Price, Val or Index throws.
							shopItemData.priceForCurrency = double.Parse(texts [columnIndexDictionary["Price"]]);
							shopItemData.price = CurrencyInfo.GetPriceLabelForIOS(shopItemData.currencyCode, shopItemData.priceForCurrency);
							shopItemData.name = texts [columnIndexDictionary["Name"]];
							shopItemData.oldPrice = texts [columnIndexDictionary["Oldprice"]];
							shopItemData.title = texts [columnIndexDictionary["Title"]];
							shopItemData.sankou = texts [columnIndexDictionary["Sankou"]];
							shopItemData.kansou = texts [columnIndexDictionary["Kansou"]];
							shopItemData.type = texts [columnIndexDictionary["Type"]];
							shopItemData.val = int.Parse (texts [columnIndexDictionary["Val"]]);
							shopItemData.productID = texts [columnIndexDictionary["ProductID"]];
							shopItemData.index = int.Parse (texts [columnIndexDictionary["Index"]]);
							// A flag column is true only for the exact upper-case text TRUE, so
							// true, True or 1 all read as false.
							shopItemData.display = ((texts [columnIndexDictionary["Display"]] == "TRUE") ? true : false);
							shopItemData.initial = ((texts [columnIndexDictionary["Initial"]] == "TRUE") ? true : false);
							shopItemData.check = ((texts [columnIndexDictionary["Check"]] == "TRUE") ? true : false);
							shopItemData.startDate = texts [columnIndexDictionary["StartDate"]];
							shopItemData.endDate = texts [columnIndexDictionary["EndDate"]];

							// レビュー版でアイテムの差し替え
							if (DRMasterManager.GetInstance().IsPurchaseReviewVersion())
							{
								// Only in the purchase review version, this one item ID gets a
								// different icon and description key.
								if (shopItemIndex == "ShopItem_Onigirix15ex")
								{
									shopItemData.icon = "ShopItem_00_2";
									shopItemData.kansou = "FakeTextFor_ShopItemTable_Onigiri15";
								}
							}

							// 仕様変更により消費型の商品が存在するようになったので、
							// 購入済みフラグが取れなくてアンロック情報が情報が更新されなったので、
							// consume対応
							if(columnIndexDictionary.ContainsKey("Consume"))
							{					
								// The optional columns Consume, Recommended, UnlockTutorial and
								// OnSale leave their flag false when the column is missing.
								shopItemData.consume = ((texts [columnIndexDictionary["Consume"]] == "TRUE") ? true : false);
							}
							
							if ( columnIndexDictionary.ContainsKey("Recommended") )
							{
								shopItemData.recommended = ( ( texts[ columnIndexDictionary[ "Recommended" ] ] == "TRUE" ) ? true : false );
							}
							
							// Initial rows are unlocked in player params while they are read,
							// before the region check below, so this also happens for rows that
							// are later ignored.
							if (shopItemData.initial)	SaveDataManager.GetInstance().PlayerParams.updateUnlockShopItems (shopItemIndex);
							
							// When the SQLRecordID index equals this row's field count, as can
							// happen after the split drops empty fields, the ID is set to empty
							// rather than read.
							if (columnIndexDictionary ["SQLRecordID"] != texts.Length)
							{
								shopItemData.SQLRecordID = texts [columnIndexDictionary ["SQLRecordID"]];
							}
							else
							{
								shopItemData.SQLRecordID = string.Empty;
							}
							
							if (columnIndexDictionary.ContainsKey("UnlockTutorial"))
							{
								shopItemData.unlockTutorial = ((texts [columnIndexDictionary["UnlockTutorial"]] == "TRUE") ? true : false);
							}

							if (columnIndexDictionary.ContainsKey("UnlockEventID"))
							{
								string unlockEventId = texts[columnIndexDictionary["UnlockEventID"]];
								// An UnlockEventID that is empty, or none in any letter case,
								// becomes null.
								shopItemData.unlockEventID = (string.IsNullOrEmpty(unlockEventId) || unlockEventId.ToLower() == "none") ? null : unlockEventId;
							}

							if (columnIndexDictionary.ContainsKey("DisableItemIDs") && !string.IsNullOrEmpty(texts[columnIndexDictionary["DisableItemIDs"]])
								&& texts[columnIndexDictionary["DisableItemIDs"]].ToLower() != "none")
							{
								// For the field A|B this gives the two IDs A and B.
								var disableItemIDs = texts[columnIndexDictionary["DisableItemIDs"]].Split('|');
								shopItemData.disableItemIDs = disableItemIDs;
							}

							if (columnIndexDictionary.ContainsKey("OnSale")) {
								shopItemData.onSale = ((texts [columnIndexDictionary["OnSale"]] == "TRUE") ? true : false);
							}

							bool ignore = false;
							string baseId;
							string srcRegion;
							// A regionable row for the current region is stored under its base ID
							// and replaces any base row read earlier, including the date entry
							// under this row's product ID; rows for other regions are dropped.
							if (RegionInfo.IsRegionableId(shopItemIndex, out baseId, out srcRegion))
							{
								Debug.Log("@@@ FOUND REGIONABLE ID: " + shopItemIndex + "(" + baseId + "/" + srcRegion + ")");
								if (RegionInfo.Region == srcRegion)
								{
									Debug.Log("@@@ REPLACE BASE ID:" + baseId);
									if (shopItemDictionary.ContainsKey(baseId)) {
										shopItemDictionary.Remove(baseId);
									}
									if (shopItemDictionaryForCheck.ContainsKey(baseId)) {
										shopItemDictionaryForCheck.Remove(baseId);
									}
									if (shopContentsInfoDictionary.ContainsKey(shopItemData.productID)) {
										shopContentsInfoDictionary.Remove(shopItemData.productID);
									}
									shopItemIndex = baseId;
								}
								else
								{
									Debug.Log("@@@ IGNORE ITEM: " + shopItemIndex);
									ignore = true;
								}
							}

							if (!ignore)
							{
								// Dictionary.Add throws ArgumentException on a repeated key, so
								// kept item IDs and product IDs must not repeat. A base row listed
								// after its regional replacement also counts as a repeat.
								if (shopItemData.display) shopItemDictionary.Add (shopItemIndex, shopItemData);
								if (shopItemData.check) shopItemDictionaryForCheck.Add (shopItemIndex, shopItemData);
							
								ShopContentsInfo shopContentsInfo	= new ShopContentsInfo();
							
								shopContentsInfo.startDate	= shopItemData.startDate;
								shopContentsInfo.endDate	= shopItemData.endDate;
							
								// Dates are stored for every kept row, whether or not it is
								// displayed or checked.
								shopContentsInfoDictionary.Add (shopItemData.productID, shopContentsInfo);
							}
						}
					}
				}
			}
			
			// 解凍したディレクトリを削除
			if (Directory.Exists(csvFolder))	Directory.Delete (csvFolder, true);
			
			// データが1個でもあれば有効なものと判断
			if (shopItemDictionary != null && shopItemDictionary.Count > 0)
			{
				// Success needs at least one displayed item, and only then is the date stored, so
				// the date check in UpdateTable does not treat a failed load as current.
				DRMasterData masterData		= DRMasterManager.GetInstance().GetMasterData();
				string	sheetReleaseDate	= (masterData==null) ? "" : masterData.updateShopItemsDate;
				
				if (!string.IsNullOrEmpty(sheetReleaseDate))
				{
					PlayerParamsManager.GetInstance().SetUpdateShopItemsDate(sheetReleaseDate);
				}
				
			}
			else
			{
				if (errorCallback != null)
				{
					// With no displayed items, a localized data-error message is reported and
					// completeCallback is skipped.
					string	message = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_DataError_000");
					errorCallback.Invoke(message);
				}
				return;
			}
			
			// 通信処理完了
			if (completeCallback != null)
			{
				completeCallback.Invoke();
			}
		});
	}

	public void ResetShopItemDictionary()
	{
		// Emptying shopItemDictionary lets the next UpdateTable load the table again instead of
		// returning early.
		shopItemDictionary.Clear ();
		shopItemDictionaryForCheck.Clear ();
		shopContentsInfoDictionary = null;
	}

	public Dictionary <string, ShopItemData> GetShopItemDictionary()
	{
		return shopItemDictionary;
	}
	
	public Dictionary <string, ShopItemData> GetShopItemDictionaryForCheck()
	{
		return shopItemDictionaryForCheck;
	}
	
	public string[] GetShopContentsKeys()
	{
		if (shopContentsInfoDictionary == null || shopContentsInfoDictionary.Count == 0)
		{
			return null;
		}
		
		// Returns a new array of product IDs, or null when no dates are loaded.
		string[]	keys = new string[shopContentsInfoDictionary.Count];
		
		shopContentsInfoDictionary.Keys.CopyTo (keys, 0);
		
		return keys;
	}
	
	public ShopContentsInfo GetShopContentsInfo(string key)
	{
		// Returns null for an unknown key or when no dates are loaded.
		if (shopContentsInfoDictionary == null || shopContentsInfoDictionary.Count == 0 || !shopContentsInfoDictionary.ContainsKey (key))
		{
			return null;
		}
		
		return shopContentsInfoDictionary [key];
	}

	// Debugパラメータ openShopItemsAll を付けてapp を起動、または
	// Debug Menu で「すべてのショップアイテムを参照する」に設定されているか
	// 審査用に隠されているアイテムを表示するフラグ
	// これはDebugMenuでのみON/OFFを行う。
	// TableとPlayer側のフラグを確認して参照先を変える
	public bool IsProductTestForReview()
	{
		// products はサーバ＝ shopitemTable の参照を切り替える
		return SaveDataManager.GetInstance ().PersistentData.openShopItemsAll;
	}

	public void SetProductTestForReview( bool flag )
	{
		// The flag lives in persistent save data, and each UpdateTable call that gets past the
		// early return sets it again.
		SaveDataManager.GetInstance ().PersistentData.openShopItemsAll = flag;
	}

	/// <summary>
	/// 無効化対象アイテムとなっているIDで、購入済みのアイテムがあればそのアイテムIDを返す
	/// </summary>
	/// <param name="shopItemID">無効化対象アイテムとなっているか判定するアイテムID</param>
	/// <returns></returns>
	public string CalculateShopItemIDRelatingDisableItemID(string shopItemID)
	{
		// Disable処理を持つアイテムのみリストアップ
		var shopItemIDs = shopItemDictionary.Where(x => x.Value.disableItemIDs != null && x.Value.disableItemIDs.Length > 0)
			.Select(x => x.Key)
			.ToList();

		// Only displayed items with a non-empty disable list are scanned. The first one found
		// whose own product is a purchased non-consumable and whose list contains shopItemID is
		// returned; for example, a bought item X with disableItemIDs [Y] makes a call with Y
		// return X.
		if (shopItemIDs != null && shopItemIDs.Count > 0)
		{
			foreach (var key in shopItemIDs)
			{
				var shopItemData = shopItemDictionary[key];
				if (IsPurchasedUnconsumableItem(shopItemData.productID) && Array.IndexOf(shopItemData.disableItemIDs, shopItemID) >= 0)
				{
					Debug.Log("ShopItemManager CalculateShopItemIDRelatingDisableItemID key:" + key + " shopItemData.disableItemIDs.Length" + shopItemData.disableItemIDs.Length + " shopItemID:" + shopItemID);
					return key;
				}
			}
		}

		return null;
	}

	public bool IsPurchasedUnconsumableItem(string productID)
	{
		// Only products that master data marks as non-consumable can count as purchased; any other
		// ID returns false.
		var isUnconsumableItem = DRMasterManager.GetInstance().IsUnconsumableItem(productID);

		if (isUnconsumableItem)
		{
			var count = InAppPurchasePlugin.GetCountForUnconsumable(productID);
			// Any purchase count of one or more counts as purchased.
			return count >= 1;
		}

		return false;
	}

	public int GetPurchasedUnconsumableItemCount()
	{
		// Counts the master data's non-consumable product IDs that the plugin reports as bought.
		return DRMasterManager.GetInstance().unconsumableItemProductIDs.Count(x => IsPurchasedUnconsumableItem(x));
	}

	/// <summary>
	///  復元対象となる可能性のあるアイテムかどうか
	/// </summary>
	public bool IsRestoreTargetItem(string productId)
	{
		// 非消費アイテムは常に復元対象
		var isUnconsumableItemId = DRMasterManager.GetInstance().IsUnconsumableItem(productId);
		// A product that is not non-consumable counts only if a displayed item with that product
		// has its item ID in some displayed item's disable list. For example, item A with
		// disableItemIDs [B] and item B with product p make this return true for p.
		if (isUnconsumableItemId)
		{
			return true;
		}
		
		// 無効化対象アイテムIDのリストを取得する
		var disableShopItemIDList = shopItemDictionary.Values
						.Where(x => x.disableItemIDs != null)	// 無効化対象を持たないアイテムは除外
						.SelectMany(x => x.disableItemIDs)
						.ToList();

		// 上記リストに含まれるProductIdを持つアイテムがあれば復元対象
		return shopItemDictionary.Values
						.Any(x => disableShopItemIDList.Contains(x.itemID) && x.productID == productId);
	}
}	// ShopItemManager


/// <summary>
/// 個別レコードのデータ
/// </summary>
public class ShopItemMasterData
{
	private string	_itemid;
	private string	_icon;
	private string	_price;
	private string _name;
	private string	_oldprice;
	private string	_title;
	private string	_sankou;
	private string	_kansou;
	private string _type;
	private int	_val;
	private string	_productID;
	private int		_index;
	private bool	_recommended;
	private bool   _unlockTutorial;
	private string _unlockEventID;
	private bool   _onSale;
	
	/// <summary>
	/// Arguments are stored in the order given: ID, icon, price, name, old price, title, sankou,
	/// kansou, type, val, product ID, index, then recommended, unlockTutorial, unlockEventID and
	/// onSale. The values are exposed only through the read-only properties below.
	/// </summary>
	public ShopItemMasterData(string iid, string ic, string pri,string na, string ol, string ti, string sa, string ka, string ty, int va , string pro , int ind , bool recom , bool unl , string une , bool os)
	{
		_itemid = iid;
		_icon = ic;
		_price = pri;
		_name= na;
		_oldprice = ol;
		_title = ti;
		_sankou= sa;
		_kansou= ka;
		_type = ty;
		_val = va;
		_productID= pro;
		_index= ind;
		_recommended = recom;
		_unlockTutorial = unl;
		_unlockEventID = une;
		_onSale= os;
	}
	
	/*---------------------------------------------------------
	Accessor
	---------------------------------------------------------*/
	public string itemid		{get{return _itemid;}}
	public string icon			{get{return _icon;}}
	public string price			{get{return _price;}}
	public string name			{get{return _name;}}
	public string oldprice		{get{return _oldprice;}}
	public string title			{get{return _title;} }
	public string sankou		{get{return _sankou;}}
	public string kansou		{get{return _kansou;}}
	public string type			{get{return _type;}}
	public int val				{get{return _val;}}
	public string productID		{get{return _productID;}}
	public int index			{get{return _index;}}
	public bool recommended		{get{return _recommended;}}
	public bool unlockTutorial	{get{return _unlockTutorial;}}
	public string unlockEventID	{get{return _unlockEventID;}}
	public bool onSale			{get{return _onSale;}}	
}
