/*
 * Connects the shop item table held by ShopItemManager with the in-app purchase plugin.
 * SetProductDomain fetches a localized product-ID prefix and passes it to the plugin. GetProducts
 * joins that prefix to each item's productID to build the store ID list. MergeShopInfo writes
 * store-returned names and prices back into the shared item objects, so later GetMasterData
 * results carry them. GetProducts should follow SetProductDomain, or every ID lacks the prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

public class ShopItemMasterManager
{
	public static ShopItemMasterManager instance;
	/// <summary>
	/// Set by SetProductDomain; productDomain0 keeps the same value, and GetProducts uses it as the
	/// prefix.
	/// </summary>
	public string productDomain = string.Empty;
	public string productDomain0 = string.Empty;
	
	public ShopItemMasterManager()
	{
	}
	
	public static ShopItemMasterManager GetInstance()
	{
		if (ShopItemMasterManager.instance == null)
		{
			ShopItemMasterManager.instance = new ShopItemMasterManager();
		}
		return ShopItemMasterManager.instance;
	}
	
	public void SetProductDomain()
	{
		string suffix = string.Empty;
		this.productDomain = LocalizedStringManager.GetInstance().getLocalizedString("ProductID" + suffix + "_Android", true);
		this.productDomain0 = this.productDomain;
		InAppPurchasePlugin.SetDefaultProductDomain(this.productDomain);
	}
	
	/// <summary>
	/// Builds a new ShopItemMasterData on each call, with name, title and kansou text resolved
	/// through the item's localized getters at call time. Returns null with an error log when id is
	/// empty, absent, or mapped to null.
	/// </summary>
	public ShopItemMasterData GetMasterData(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			Debug.LogError(string.Format("ShopItemMasterManager GetMasterData id is null.", id));
			return null;
		}
		Dictionary<string, ShopItemData> shopItemDictionary = ShopItemManager.GetInstance().GetShopItemDictionary();
		ShopItemData shopItemData = null;
		if (shopItemDictionary.ContainsKey(id))
		{
			shopItemData = shopItemDictionary[id];
		}
		if (shopItemData == null)
		{
			Debug.LogError(string.Format("ShopItemMasterManager GetMasterData id[{0}] is not exist.", id));
			return null;
		}
		string itemId = id;
		string icon = shopItemData.icon;
		string price = shopItemData.price;
		string localizedName = shopItemData.GetLocalizedName();
		string oldPrice = shopItemData.oldPrice;
		string localizedTitle = shopItemData.GetLocalizedTitle();
		string sankou = shopItemData.sankou;
		string localizedKansou = shopItemData.GetLocalizedKansou();
		string type = shopItemData.type;
		int val = shopItemData.val;
		string productID = shopItemData.productID;
		int index = shopItemData.index;
		bool recommended = shopItemData.recommended;
		bool unlockTutorial = shopItemData.unlockTutorial;
		string unlockEventID = shopItemData.unlockEventID;
		bool onSale = shopItemData.onSale;
		return new ShopItemMasterData(itemId, icon, price, localizedName, oldPrice, localizedTitle, sankou, localizedKansou, type, val, productID, index, recommended, unlockTutorial, unlockEventID, onSale);
	}
	
	public string[] GetProducts()
	{
		List<string> products = new List<string>();
		Dictionary<string, ShopItemData> shopItemDictionary = ShopItemManager.GetInstance().GetShopItemDictionary();
		foreach (string key in shopItemDictionary.Keys)
		{
			// Example: prefix "dom." and productID "p1" give "dom.p1". Items sharing a productID
			// add it once, and the order follows the dictionary's enumeration.
			string productId = this.productDomain0 + shopItemDictionary[key].productID;
			if (!products.Contains(productId))
			{
				products.Add(productId);
			}
		}
		return products.ToArray();
	}
	
	/// <summary>
	/// Expects a JSON object keyed by full store product IDs, each entry holding localizedTitle,
	/// currency, price and priceLabel. Items with no matching key keep their previous values.
	/// </summary>
	public void MergeShopInfo(string data)
	{
		if (string.IsNullOrEmpty(data) || data == "{}")
		{
			global::Debug.LogErrorForSmartBeat("INVALID SHOP DATA");
			return;
		}
		Dictionary<string, LitJson.JsonData> result = new Dictionary<string, LitJson.JsonData>();
		LitJson.JsonData jsonData = null;
		// A parse failure is only logged. jsonData stays null and nothing is merged, but the
		// product reload below is still scheduled.
		try
		{
			jsonData = LitJson.JsonMapper.ToObject(data);
		}
		catch (LitJson.JsonException value)
		{
			Debug.LogError("json JsonException. error:" + value.Message);
		}
		if (jsonData != null)
		{
			foreach (DictionaryEntry entry in (IOrderedDictionary)jsonData)
			{
				string fullKey = entry.Key.ToString();
				LitJson.JsonData entryData = (LitJson.JsonData)entry.Value;
				string[] keyParts = fullKey.Split(new char[]
				{
					'.'
				});
				// Keeps only the last dot segment so the key can match productID, e.g. "dom.p1"
				// becomes "p1". If two keys end in the same segment, the later one wins.
				result[keyParts[keyParts.Length - 1]] = entryData;
			}
		}
		Dictionary<string, ShopItemData> shopItemDictionary = ShopItemManager.GetInstance().GetShopItemDictionary();
		if (shopItemDictionary == null)
		{
			Debug.LogError("ShopItemMasterManager Shop is not exist.");
			return;
		}
		foreach (string key in shopItemDictionary.Keys)
		{
			string productID = shopItemDictionary[key].productID;
			if (result.ContainsKey(productID))
			{
				string title = result[productID]["localizedTitle"].ToString();
				string currency = result[productID]["currency"].ToString();
				string price = result[productID]["price"].ToString();
				shopItemDictionary[key].name = title;
				shopItemDictionary[key].currencyCode = currency;
				// double.Parse throws on non-numeric price text, which stops the loop with earlier
				// items already updated.
				shopItemDictionary[key].priceForCurrency = double.Parse(price);
				string priceLabel = result[productID]["priceLabel"].ToString();
				shopItemDictionary[key].price = CurrencyInfo.AdjustPriceLabelForAndroid(shopItemDictionary[key].currencyCode, priceLabel);
				global::Debug.Log(string.Concat(new string[]
				{
					"@@@ [SIMM] productId=",
					productID,
					", name=",
					title,
					", currency=",
					currency,
					", price=",
					price
				}));
				global::Debug.Log("@@@ [SIMM] priceLabel=" + shopItemDictionary[key].price);
			}
		}
		// Reloads plugin products 0.1 seconds later, after all matched items were updated.
		QUABERENActionDelay.Action(0.1f).Play(new Action(() => {
			InAppPurchasePlugin.LoadProductsForAndroid();
		}));
	}
	
	/// <summary>
	/// Looks up the item for one fixed product ID and sets the save data's IS_TAMPER flag when that
	/// item's name contains a fixed marker string. The error report fires only when the flag goes
	/// from false to true. The return value is the stored flag, so it stays true once set.
	/// </summary>
	public bool CheckShopInfo()
	{
		bool isTampered = false;
		ShopItemData masterDataFromProductId = this.GetMasterDataFromProductId("onigiri74");
		if (masterDataFromProductId != null && !string.IsNullOrEmpty(masterDataFromProductId.name) && masterDataFromProductId.name.Contains("alrelin2"))
		{
			isTampered = true;
		}
		if (isTampered)
		{
			if (!global::SaveDataManager.GetInstance().IS_TAMPER)
			{
				global::Debug.LogErrorForSmartBeat("PRODUCT TAMPERED:" + global::PlayerParamsManager.GetInstance().GetUserID());
			}
			global::SaveDataManager.GetInstance().IS_TAMPER = true;
		}
		return global::SaveDataManager.GetInstance().IS_TAMPER;
	}
	
	/// <summary>
	/// Accepts a full store ID or a bare productID, since only the last dot segment is compared.
	/// Returns the first item with that productID, or null.
	/// </summary>
	public ShopItemData GetMasterDataFromProductId(string productId)
	{
		string[] parts = productId.Split(new char[]
		{
			'.'
		});
		string shortId;
		if (parts.Length > 0)
		{
			shortId = parts[parts.Length - 1];
		}
		else
		{
			shortId = productId;
		}
		Dictionary<string, ShopItemData> shopItemDictionary = ShopItemManager.GetInstance().GetShopItemDictionary();
		foreach (string key in shopItemDictionary.Keys)
		{
			ShopItemData shopItemData = shopItemDictionary[key];
			if (shopItemData.productID == shortId)
			{
				return shopItemData;
			}
		}
		return null;
	}
}
