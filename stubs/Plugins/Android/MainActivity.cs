// Stand-in for the game's native Android plug-in activity (jp.dratara.plugin.MainActivity): billing answers unpaid, the rest is kept on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using android.content;
using android.content.pm;
using com.unity3d.player;
using UnityEngine;

namespace jp.dratara.plugin
{
	public class MainActivity
	{
		public static MainActivity mMainActivity = new MainActivity();

		const string Receiver = "NativeEventReciever";
		// The object the purchase history goes to.
		const string HistoryReceiver = "RoomViewController";
		// The billing library's "user cancelled" response (-1005), as the receiver reads it: response * 100 + error.
		const int UserCancelledCode = -1005 * 100;
		const string Alphabet = "0123456789abcdefghijklmnopqrstuvwxyz";

		static string s_clipboard = string.Empty;

		static PluginDatabase db
		{
			get { return PluginDatabase.Current; }
		}

		// The activity's UI thread is the caller's here.
		public void runOnUiThread(AndroidJavaRunnable runnable)
		{
			runnable();
		}

		public PackageManager getPackageManager()
		{
			return new PackageManager();
		}

		// No activity on this machine takes the intent; it is logged.
		public void startActivityForResult(Intent intent, int requestCode)
		{
			Debug.Log("[MainActivity] startActivityForResult " + requestCode + ": no activity for " + intent);
		}

		//=== Billing ===
		public void initIab()
		{
			Debug.Log("[MainActivity] initIab");
		}

		public void initIab(string seed)
		{
			Debug.Log("[MainActivity] initIab (seed)");
		}

		// The details of the asked products that the store's catalog holds, keyed by the id asked
		// for. The catalog names a product as the shop list does; the app asks with its domain in front.
		public void loadProductList(string productIds)
		{
			Dictionary<string, ProductCatalog.Product> catalog = ProductCatalog.Load();
			Dictionary<string, object> details = new Dictionary<string, object>();
			foreach (string asked in productIds.Split(',')) {
				foreach (ProductCatalog.Product p in catalog.Values) {
					if (asked.EndsWith(p.productId)) {
						Dictionary<string, string> d = new Dictionary<string, string>();
						d["localizedTitle"] = p.title;
						d["currency"] = p.currency;
						d["price"] = p.price;
						d["priceLabel"] = p.priceLabel;
						details[asked] = d;
					}
				}
			}
			Debug.Log("[MainActivity] loadProductList " + productIds + ": " + details.Count + " products");
			UnityPlayer.UnitySendMessage(Receiver, "OnLoadProducts", JsonSerializer.Serialize(details));
		}

		public bool setupInventoryMaster(string json)
		{
			PluginDatabase.InventoryMaster master;
			try {
				master = JsonSerializer.Deserialize<PluginDatabase.InventoryMaster>(json, PluginDatabase.Options);
			}
			catch (JsonException e) {
				Debug.LogError("[MainActivity] setupInventoryMaster: " + e.Message);
				return false;
			}
			db.master = master ?? new PluginDatabase.InventoryMaster();
			db.Save();
			return true;
		}

		// No purchase goes through: it ends as cancelled by the user.
		public void purchase(string productId)
		{
			Debug.Log("[MainActivity] purchase " + productId + ": cancelled");
			string error = "{\"description\":\"Purchase cancelled\",\"code\":\"" + UserCancelledCode + "\"}";
			UnityPlayer.UnitySendMessage(Receiver, "OnInAppPurchaseError", error);
		}

		// Purchases are delivered when made, so none is left pending.
		public void processTransactions()
		{
			Debug.Log("[MainActivity] processTransactions: none pending");
		}

		public void loadReciept()
		{
			UnityPlayer.UnitySendMessage(Receiver, "OnLoadReceipt", JsonSerializer.Serialize(db.purchases, PluginDatabase.Options));
		}

		// The purchases recorded here, oldest first: product id and purchase time (ms).
		public void loadPurchaseHistory()
		{
			List<Dictionary<string, object>> history = new List<Dictionary<string, object>>();
			foreach (PluginDatabase.Purchase p in db.purchases) {
				Dictionary<string, object> h = new Dictionary<string, object>();
				h["orderId"] = p.orderId;
				h["productId"] = p.productId;
				h["purchasedDate"] = p.purchaseTime;
				history.Add(h);
			}
			Debug.Log("[MainActivity] loadPurchaseHistory: " + history.Count + " purchases");
			UnityPlayer.UnitySendMessage(HistoryReceiver, "OnLoadPurchaseHistory", JsonSerializer.Serialize(history));
		}

		public bool checkProductExist(string productDomain)
		{
			foreach (string key in db.inventory.Keys) {
				if (key.StartsWith(productDomain)) {
					return true;
				}
			}
			return false;
		}

		// Each purchase still matches the digest it was written with.
		public bool verifyPurchaseHistory()
		{
			return db.purchases.TrueForAll(p => p.digest == p.Digest());
		}

		//=== Inventory ===
		public int selectCount(string productId)
		{
			int count;
			db.inventory.TryGetValue(productId, out count);
			return count;
		}

		public bool updateInventory(string productId, int amount)
		{
			db.inventory[productId] = amount;
			db.Save();
			return true;
		}

		//=== Player ===
		public bool updatePlayer(string player)
		{
			db.player = player;
			db.Save();
			return true;
		}

		public string getPlayer()
		{
			return db.player ?? string.Empty;
		}

		// Made once and kept in the database, so it moves with it.
		public string getAppId()
		{
			if (string.IsNullOrEmpty(db.appId)) {
				db.appId = randomString(16);
				db.Save();
			}
			return db.appId;
		}

		public bool verifyAppId()
		{
			if (string.IsNullOrEmpty(db.appId)) {
				return true;
			}
			foreach (char c in db.appId) {
				if (Alphabet.IndexOf(c) < 0) {
					return false;
				}
			}
			return true;
		}

		// Made once and kept beside the database; clearing the tables leaves it.
		public string getAndroidId()
		{
			string path = Path.Combine(Application.persistentDataPath, "android_id");
			if (!File.Exists(path)) {
				File.WriteAllText(path, Guid.NewGuid().ToString());
			}
			return File.ReadAllText(path).Trim();
		}

		//=== Logs ===
		public bool addLog(string key, string value)
		{
			PluginDatabase.LogEntry e = new PluginDatabase.LogEntry();
			e.key = key;
			e.value = value;
			e.time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			e.digest = e.Digest();
			db.logs.Add(e);
			db.Save();
			return true;
		}

		public string getLog(int limit, int offset)
		{
			List<PluginDatabase.LogEntry> page = new List<PluginDatabase.LogEntry>();
			for (int i = offset; i < db.logs.Count && page.Count < limit; i++) {
				page.Add(db.logs[i]);
			}
			return JsonSerializer.Serialize(page, PluginDatabase.Options);
		}

		// Each log record still matches the digest it was written with.
		public bool verifyLog()
		{
			return db.logs.TrueForAll(e => e.digest == e.Digest());
		}

		//=== Gift spells: the record sealed into the spell with the region's key; used spells kept here ===
		public string createGiftSpell(string region, int dungeonID, int level, int unixTime)
		{
			string id = getAppId();
			string spell = GiftSpellCipher.Seal(region, unixTime, base36(id.Substring(id.Length - 7)), dungeonID, level);
			Debug.Log("[MainActivity] createGiftSpell " + dungeonID + " level " + level);
			return spell;
		}

		// 0 while not used on this device, 1 once consumed.
		public int verifyGiftSpell(string region, string spell)
		{
			PluginDatabase.GiftSpell s = db.FindSpell(region, spell);
			return (s != null && s.consumed) ? 1 : 0;
		}

		// Records the spell as used on this device; a spell that does not open is refused.
		public bool consumeGiftSpell(string region, string spell)
		{
			PluginDatabase.GiftSpell s = db.FindSpell(region, spell);
			if (s == null) {
				s = GiftSpellCipher.Open(region, spell);
				if (s == null) {
					return false;
				}
				db.giftSpells.Add(s);
			}
			s.consumed = true;
			db.Save();
			return true;
		}

		// The record sealed in the spell; empty when the spell does not open with the region's key.
		public string decryptoGiftSpell(string region, string spell)
		{
			PluginDatabase.GiftSpell s = GiftSpellCipher.Open(region, spell);
			if (s == null) {
				return string.Empty;
			}
			return "{\"status\":0,\"createDate\":" + s.createDate + ",\"folkCraftKey\":" + s.folkCraftKey + ",\"dungeonID\":" + s.dungeonID + ",\"level\":" + s.level + "}";
		}

		// Indices (comma-separated) of the spells in the list that are consumed here.
		public string getUsedIndices(string region, string combinedSpells)
		{
			List<string> used = new List<string>();
			string[] spells = combinedSpells.Split(',');
			for (int i = 0; i < spells.Length; i++) {
				PluginDatabase.GiftSpell s = db.FindSpell(region, spells[i]);
				if (s != null && s.consumed) {
					used.Add(i.ToString());
				}
			}
			return string.Join(",", used.ToArray());
		}

		// Removes the region's spells made before unixtime.
		public int cleanExpiredGiftSpells(string region, int unixtime)
		{
			int count = db.giftSpells.RemoveAll(s => s.region == region && s.createDate < unixtime);
			if (count > 0) {
				db.Save();
			}
			return count;
		}

		public bool isRooted()
		{
			return false;
		}

		//=== Database files and moving ===
		public string getDatabasePath()
		{
			if (!File.Exists(PluginDatabase.FilePath)) {
				db.Save();
			}
			return PluginDatabase.FilePath;
		}

		public string getBase64StringOfDB()
		{
			return Convert.ToBase64String(File.ReadAllBytes(getDatabasePath()));
		}

		public string getBase64StringOfDBTextPath()
		{
			string path = Path.Combine(getCacheDirPath(), "db_base64.txt");
			File.WriteAllText(path, getBase64StringOfDB());
			return path;
		}

		public string getCacheDirPath()
		{
			Directory.CreateDirectory(Application.temporaryCachePath);
			return Application.temporaryCachePath;
		}

		public string getFilesDirPath()
		{
			return Application.persistentDataPath;
		}

		public string getExternalStorageDatabasePath()
		{
			return Path.Combine(Application.persistentDataPath, "external", "plugin.db");
		}

		public bool copyDBFromExternalStorage()
		{
			PluginDatabase copy = PluginDatabase.Load(getExternalStorageDatabasePath());
			if (copy == null) {
				return false;
			}
			PluginDatabase.Replace(copy);
			return true;
		}

		public bool removeAllTables()
		{
			PluginDatabase.Replace(new PluginDatabase());
			return true;
		}

		public bool removeAllTablesAndInitDB()
		{
			return removeAllTables();
		}

		// The database sent by the moving server: another device's getMovingJson.
		public bool execMoving(string json)
		{
			PluginDatabase moved = PluginDatabase.Parse(json);
			if (moved == null) {
				return false;
			}
			PluginDatabase.Replace(moved);
			return true;
		}

		public string getMovingJson()
		{
			return db.ToJson();
		}

		public int GetStorageSizeMB()
		{
			return (int)(new DriveInfo(Application.persistentDataPath).AvailableFreeSpace / (1024 * 1024));
		}

		//=== App ===
		public string getAppVersionName()
		{
			return "1.0";
		}

		public int getAppVersionCode()
		{
			return 1;
		}

		public int getAPILevel()
		{
			return 30;
		}

		//=== Clipboard ===
		public void setTextToClipboard(string text)
		{
			s_clipboard = text ?? string.Empty;
		}

		public string getTextFromClipboard()
		{
			return s_clipboard;
		}

		//=== Local notifications ===
		public void setLocalNotification(int id, int unixTimeSec, string title, string message, string ticker)
		{
			List<LocalNotification> list = LocalNotification.Load();
			list.RemoveAll(n => n.id == id);
			LocalNotification ln = new LocalNotification();
			ln.id = id;
			ln.time = unixTimeSec;
			ln.title = title;
			ln.message = message;
			ln.ticker = ticker;
			list.Add(ln);
			LocalNotification.Save(list);
			Debug.Log("[MainActivity] setLocalNotification " + id + " at " + unixTimeSec + ": " + title);
		}

		public void removeLocalNotifications(string ids)
		{
			List<LocalNotification> list = LocalNotification.Load();
			foreach (string id in ids.Split(',')) {
				int n;
				if (int.TryParse(id, out n)) {
					list.RemoveAll(x => x.id == n);
				}
			}
			LocalNotification.Save(list);
		}

		// Clears the notifications already shown; scheduled ones stay.
		public void removeAllNotificationMessages()
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			List<LocalNotification> list = LocalNotification.Load();
			list.RemoveAll(x => x.time <= now);
			LocalNotification.Save(list);
		}

		static string randomString(int length)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < length; i++) {
				sb.Append(Alphabet[System.Random.Shared.Next(Alphabet.Length)]);
			}
			return sb.ToString();
		}

		static long base36(string s)
		{
			long v = 0;
			foreach (char c in s.ToLowerInvariant()) {
				v = v * 36 + Alphabet.IndexOf(c);
			}
			return v;
		}
	}

	// A scheduled local notification, kept in a file under persistentDataPath.
	internal class LocalNotification
	{
		public int id;
		public long time;
		public string title;
		public string message;
		public string ticker;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "notifications.json"); }
		}

		internal static List<LocalNotification> Load()
		{
			if (!File.Exists(FilePath)) {
				return new List<LocalNotification>();
			}
			return JsonSerializer.Deserialize<List<LocalNotification>>(File.ReadAllText(FilePath), PluginDatabase.Options) ?? new List<LocalNotification>();
		}

		internal static void Save(List<LocalNotification> list)
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(list, PluginDatabase.Options));
		}
	}
}
