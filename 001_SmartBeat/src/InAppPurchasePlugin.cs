/*
 * Bridges game code to a Java activity on Android for in-app purchases, a local inventory store,
 * logs, gift spells, notifications, clipboard and device or app information. Every public method
 * is static and follows the same path: it looks up the static field mMainActivity on the Java
 * class and calls one of its methods by name. Most calls are synchronous and return the Java
 * result directly, but the ones wrapped in runOnUiThread only queue work on the Android UI thread
 * and return before it runs. Shared static state covers three things: an initialization flag for
 * the two Initialize overloads, a paging cursor and id array for loading products in batches, and
 * a product-domain prefix used by the count lookups.
 */
using System;
using System.Runtime.InteropServices;
using System.Linq;


/// <summary>
/// Static-only wrapper; instances are never created by the shown code, and each member resolves the
/// Java activity on every call.
/// </summary>
public class InAppPurchasePlugin : UnityEngine.Object {
	
	/// <summary>
	/// Batch size for product loading: with 32 ids the batches are ids 0–14, 15–29 and 30–31, and a
	/// fourth call finds an empty slice and ends the sequence.
	/// </summary>
	private const int LOAD_ANDROID_PRODUCT_COUNT = 15;
	
	/// <summary>
	/// "__Internal" binds these declarations to native functions linked into the app binary itself
	/// rather than to a separately loaded library.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void _initializeInAppPurchase ();
	[DllImport ("__Internal")]
	private static extern void _initializeInAppPurchaseWithSeed (string seed);
	[DllImport ("__Internal")]
	private static extern void _setupInventoryMaster (string json);
	[DllImport ("__Internal")]
	private static extern void _loadProducts (string productIds);
	[DllImport ("__Internal")]
	private static extern void _startRecover ();
	[DllImport ("__Internal")]
	private static extern void _startPurchase (string productId);
	[DllImport ("__Internal")]
	private static extern void _processTransactions ();
	[DllImport ("__Internal")]
	private static extern void _loadReciept ();
	[DllImport ("__Internal")]
	private static extern void _loadPurchaseHistory ();
	[DllImport ("__Internal")]
	private static extern bool _checkProductExist (string productDomain);
	[DllImport ("__Internal")]
	private static extern int _selectCount(string productId);
	[DllImport ("__Internal")]
	private static extern bool _updateInventory(string productId, int amount);
	[DllImport ("__Internal")]
	private static extern bool _verifyPurchaseHistory();
	[DllImport ("__Internal")]
	private static extern bool _updatePlayer(string player, string flag);
	[DllImport ("__Internal")]
	private static extern string _getPlayer();
	[DllImport ("__Internal")]
	private static extern string _getAppId();
	[DllImport ("__Internal")]
	private static extern bool _verifyAppId();
	[DllImport ("__Internal")]
	private static extern string _getUUId();
	[DllImport ("__Internal")]
	private static extern void _setMovingCompleteDate(string date);
	[DllImport ("__Internal")]
	private static extern string _getMovingCompleteDate();
	[DllImport ("__Internal")]
	private static extern bool _addLog(string key, string value);
	[DllImport ("__Internal")]
	private static extern string _getLog(int limit, int offset);
	[DllImport ("__Internal")]
	private static extern bool _verifyLog();
	[DllImport ("__Internal")]
	private static extern string _createGiftSpell(string region, int dungeonID, int level, int unixTime);
	[DllImport ("__Internal")]
	private static extern int _verifyGiftSpell(string region, string spell);
	[DllImport ("__Internal")]
	private static extern bool _consumeGiftSpell(string region, string spell);
	[DllImport ("__Internal")]
	private static extern string _decryptoGiftSpell(string region, string spell);
	[DllImport ("__Internal")]
	private static extern bool _isJailbroken();
	[DllImport ("__Internal")]
	private static extern bool _removeAllTables();
	[DllImport ("__Internal")]
	private static extern bool _removeAllTablesAndInitDB();
	[DllImport ("__Internal")]
	private static extern bool _execMoving(string json);
	[DllImport ("__Internal")]
	private static extern string _getMovingJason();
	[DllImport ("__Internal")]
	private static extern int _getStorageSizeMB();
	[DllImport ("__Internal")]
	private static extern int _cleanExpiredGiftSpells(string region, int unixtime);
	[DllImport ("__Internal")]
	private static extern void _clearAppIconBadge();
	[DllImport ("__Internal")]
	private static extern void _removeAllLocalNotification();


	//Intialize
	private static bool _isInitialized;
	/// <summary>
	/// Calls the Java "initIab" with no arguments, at most once per process; a second call to
	/// either overload returns immediately once the shared flag is set.
	/// </summary>
	public static void Initialize(Action errorCallback = null)
	{
		if (_isInitialized) {
			return;
		}
		// Java lookup or call failures are caught here, logged, and reported through errorCallback
		// when one is given, so the caller does not see an exception.
		try{
		//======= AndroidPlugin
			UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
			UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
			mMainActivity.Call("initIab");
		} catch (System.Exception e) {
			UnityEngine.Debug.LogError ("InAppPurchasePlugin Initialize error:" + e.Message);
			if (errorCallback != null) {
				errorCallback ();
			}
		}
		// The flag is set even after a caught failure, so later Initialize calls will not retry
		// the Java initialization.
		_isInitialized = true;
	}
	
	/// <summary>
	/// Seeded variant: passes seed to the Java "initIab". It has no try/catch, so an exception
	/// propagates to the caller and skips setting the flag, leaving a retry possible.
	/// </summary>
	public static void Initialize(string seed)
	{
		if (_isInitialized) {
			return;
		}

		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		mMainActivity.Call("initIab", seed);

		_isInitialized = true;
	}
	
	
	/// <summary>
	/// Index of the next batch to send; it advances once per LoadProductsForAndroid call and
	/// returns to 0 when the ids run out.
	/// </summary>
	private static int _loadAndroidProductCount;
	/// <summary>
	/// Full id list being paged through; null means no load is in progress.
	/// </summary>
	private static string[] _loadAndroidProductIds;
	/// <summary>
	/// Starts a new batched load from batch 0. Calling it again mid-sequence replaces the array and
	/// restarts the paging, dropping the old list's remaining batches.
	/// </summary>
	public static void LoadProducts(string[] productIds)
	{
		_loadAndroidProductCount = 0;
		_loadAndroidProductIds = productIds;
		LoadProductsForAndroid();
	}

	/// <summary>
	/// Sends the next batch of up to LOAD_ANDROID_PRODUCT_COUNT ids on each call, so the whole list
	/// needs one call per batch plus one more to clear the state.
	/// </summary>
	public static void LoadProductsForAndroid()
	{
		if (_loadAndroidProductIds == null) {
			UnityEngine.Debug.LogError("[LoadProductsForAndroid] _loadAndroidProductIds is null.");
			return;
		}
		
		// Skip(count * 15).Take(15): with the cursor at 2 and 32 ids this skips 30 and takes the
		// last 2.
		string[] selectProductIds = _loadAndroidProductIds.Skip(_loadAndroidProductCount * LOAD_ANDROID_PRODUCT_COUNT).Take(LOAD_ANDROID_PRODUCT_COUNT).ToArray();
		// An empty slice means every batch has been sent, so both static fields are reset and no
		// Java call is made.
		if (selectProductIds.Length == 0) {
			_loadAndroidProductCount = 0;
			_loadAndroidProductIds = null;
			return;
		}
		
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mmainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// The lambda captures this call's local batch array, so a later reset of the static fields
		// does not change what the UI thread sends; the ids go to the Java method as one
		// comma-joined string.
		mmainActivity.Call("runOnUiThread", new UnityEngine.AndroidJavaRunnable(() => {
			string productIdsStr = string.Join(",", selectProductIds);
			mmainActivity.Call("loadProductList", productIdsStr);
		}));
		
		// The cursor advances right after queueing, before the Java side has run, so an immediate
		// second call sends the following batch.
		_loadAndroidProductCount++;
	}
	
	/// <summary>
	/// Sets the prefix that GetCount and GetCountForUnconsumable put in front of item ids; until it
	/// is called the prefix is empty and item ids are queried as given.
	/// </summary>
	public static void SetDefaultProductDomain(string strDomain){
		_defaultProductDomain = strDomain;	
	}
	
	public static void setupInventoryMaster(string json)
	{
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		mMainActivity.Call<bool>("setupInventoryMaster", json);
	}
	
	public static void StartRecover()
	{
	}
	
	public static void StartPurchase(string productId)
	{
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mmainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// Queued on the UI thread, so this returns at once and reports no outcome to the caller.
		mmainActivity.Call("runOnUiThread", new UnityEngine.AndroidJavaRunnable(() => {
			mmainActivity.Call("purchase", productId);
		}));
	}
	
	public static void ProcessTransactions()
	{
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mmainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// Also queued on the UI thread, so the call returns before the Java transactions method
		// runs.
		mmainActivity.Call("runOnUiThread", new UnityEngine.AndroidJavaRunnable(() => {
			mmainActivity.Call("processTransactions");
		}));
	}
	
	public static void LoadReciept()
	{
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mmainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		mmainActivity.Call("runOnUiThread", new UnityEngine.AndroidJavaRunnable(() => {
			mmainActivity.Call("loadReciept");
		}));
	}
	
	public static void LoadPurchaseHistory()
	{
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mmainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		mmainActivity.Call("runOnUiThread", new UnityEngine.AndroidJavaRunnable(() => {
			mmainActivity.Call("loadPurchaseHistory");
		}));
	}
	
	/// <summary>
	/// Read-modify-write on the local count: with a stored count of 3 and num 2 it writes 5. The
	/// read and the write are separate Java calls, so two overlapping calls for the same id can
	/// each start from the same stored count.
	/// </summary>
	public static void AddProduct(string productId, int num)
	{
		//Consumable only
		int count = SelectCount0(productId);
		// UpdateInventory stores an absolute amount, which is why the current count is added
		// first.
		UpdateInventory(productId, count+num);
	}
	
	
	/// <summary>
	/// The domain string is passed through unchanged, and the Java boolean is returned as is.
	/// </summary>
	public static bool CheckProductExist(string productDomain)
	{
		bool isSuccess = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass("jp.dratara.plugin.MainActivity");
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		isSuccess = mMainActivity.Call<bool>("checkProductExist", productDomain);

		return isSuccess;
	}
	

	//GetCountForUnconsumable
	public static int GetCountForUnconsumable(string itemId)
	{
		// Builds the stored id by plain concatenation: with the prefix "d." and itemId "gem" the
		// lookup uses "d.gem".
		string productId = _defaultProductDomain + itemId;
		
		//LocalDB
		int amount = SelectCount0(productId);
		
		return amount;
	}
	
	//GetCountForConsumable
	public static int GetCount (string itemId) 
	{
		string productId = _defaultProductDomain + itemId;
		return SelectCount0(productId);
	}
	
	private static string _defaultProductDomain = string.Empty;

	/// <summary>
	/// Takes a full product id, without adding the domain prefix, and returns the Java
	/// "selectCount" result.
	/// </summary>
	private static int SelectCount0(string productId)
	{
		int k = 0;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		k = mMainActivity.Call<int>("selectCount", productId);

		return k;
	}
	
	/// <summary>
	/// Sets the stored amount for the id to the value given, and returns the Java success flag.
	/// </summary>
	public static bool UpdateInventory(string productId, int amount)
	{
		bool isSuccess = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		isSuccess = mMainActivity.Call<bool>("updateInventory", productId, amount);

		return isSuccess;
	}
	
	public static bool VerifyPurchaseHistory()
	{
		bool isSuccess = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		isSuccess = mMainActivity.Call<bool>("verifyPurchaseHistory");

		return isSuccess;
	}

	public static bool UpdatePlayer(string player, string flag)
	{
		bool isSuccess = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		isSuccess = mMainActivity.Call<bool>("updatePlayer", player);

		return isSuccess;
	}
	
	/// <summary>
	/// Returns an empty string if the Java lookup or call throws; in that case the error is logged
	/// and errorCallback is invoked when present. On success the Java string is returned as is, so
	/// it may be null.
	/// </summary>
	public static string GetPlayer(Action errorCallback = null)
	{
		string player = string.Empty;

		try {
			UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
			UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
			player = mMainActivity.Call<string>("getPlayer");
		} catch (System.Exception e) {
			UnityEngine.Debug.LogError ("InAppPurchasePlugin GetPlayer error:" + e.Message);
			if (errorCallback != null) {
				errorCallback ();
			}
		}
		
		return player;
	}
	
	public static string GetAppId()
	{
		string appId = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		appId = mMainActivity.Call<string>("getAppId");
		
		return appId;
	}
	
	public static bool VerifyAppId()
	{
		bool result = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		result = mMainActivity.Call<bool>("verifyAppId");
		
		return result;
	}
	
	public static string GetUUId()
	{
		string uuId = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// The Java method called is "getAndroidId", so on this platform the value is that method's
		// result.
		uuId = mMainActivity.Call<string>("getAndroidId");
		
		return uuId;
	}
	
	/// <summary>
	/// Always returns an empty string; no Java call is made.
	/// </summary>
	public static string GetMovingCompleteDate()
	{
		string date = string.Empty;
		
		return date;
	}
	
	public static void SetMovingCompleteDate(string date)
	{
	}
	
	public static bool AddLog(string key, string value)
	{
		// A null value is replaced with an empty string before it is passed to Java; key is passed
		// unchanged.
		if (value == null) {
			value = string.Empty;
		}
		bool isSuccess = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		isSuccess = mMainActivity.Call<bool>("addLog", key, value);
		
		return isSuccess;
	}
	
	public static string getLog()
	{
		// Defaults to the first page of up to 100 entries, starting at offset 0.
		return getLog(100, 0);
	}

	public static string getLog(int limit)
	{
		// Uses offset 0 with the given limit.
		return getLog(limit, 0);
	}
	
	public static string getLog(int limit, int offset)
	{
		// The "[]" default is always replaced by the Java return value, which is passed through
		// even if null.
		string json = "[]";
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		json = mMainActivity.Call<string>("getLog", limit, offset);
		
		return json;
	}
	
	public static bool VerifyLog()
	{
		bool result = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		result = mMainActivity.Call<bool>("verifyLog");
		
		return result;
	}
	
	//ギフト呪文作成
	public static string CreateGiftSpell(string region, int dungeonID, int level, int unixTime)
	{
		string spell = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		spell = mMainActivity.Call<string>("createGiftSpell", region, dungeonID, level, unixTime);
		
		return spell;
	}
	
	//ギフト呪文検証
	public static int VerifyGiftSpell(string region, string spell)
	{
		int result = 0;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		result = mainActivity.Call<int>("verifyGiftSpell", region, spell);
		
		return result;
	}
	
	//ギフト呪文を消費済みにする
	public static bool ConsumeGiftSpell(string region, string spell)
	{
		bool result = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// Returns the Java success flag for marking the spell as used in the given region.
		result = mainActivity.Call<bool>("consumeGiftSpell", region, spell);
		
		return result;
	}
	
	//ギフト呪文を解読する
	public static string DecryptoGiftSpell(string region, string spell)
	{
		string result = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		result = mainActivity.Call<string>("decryptoGiftSpell", region, spell);
		
		return result;
	}
	
	public static bool IsJailbroken()
	{
		bool result = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// The Java method called is "isRooted"; its result is returned unchanged.
		result = mMainActivity.Call<bool>("isRooted");
		
		return result;
	}

	public static string GetBase64StringOfDBForAndroid()
	{
		string path = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// Despite the variable name, this returns whatever string "getBase64StringOfDB" produces.
		path = mMainActivity.Call<string>("getBase64StringOfDB");
		
		return path;
	}
	
	public static string GetBase64StringOfDBTextPathForAndroid()
	{
		string path = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		path = mMainActivity.Call<string>("getBase64StringOfDBTextPath");
		
		return path;
	}
	
	public static string GetDatabasePathForAndroid()
	{
		string path = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		path = mMainActivity.Call<string>("getDatabasePath");

		return path;
	}
	
	public static string GetCacheDirPathForAndroid()
	{
		string path = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		path = mMainActivity.Call<string>("getCacheDirPath");
		
		return path;
	}
	
	public static string GetFilesDirPathForAndroid()
	{
		string path = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		path = mMainActivity.Call<string>("getFilesDirPath");
		
		return path;
	}
	
	public static string GetAppVersionNameForAndroid()
	{
		string version = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		version = mMainActivity.Call<string>("getAppVersionName");

		return version;
	}
	
	public static int GetAppVersionCodeForAndroid()
	{
		int code = 0;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		code = mMainActivity.Call<int>("getAppVersionCode");
		
		return code;
	}
	
	public static int GetAPILevelForAndroid()
	{
		int code = 0;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		code = mMainActivity.Call<int>("getAPILevel");
		
		return code;
	}
	
	public static string GetExternalStorageDatabasePathForAndroid()
	{
		string path = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		path = mMainActivity.Call<string>("getExternalStorageDatabasePath");
		
		return path;
	}
	
	/// <summary>
	/// Returns the Java success flag for the copy from external storage.
	/// </summary>
	public static bool CopyDBFromExternalStorageForAndroid()
	{
		bool result = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		result = mMainActivity.Call<bool>("copyDBFromExternalStorage");

		return result;
	}
	
	/// <summary>
	/// Queued on the UI thread, so the clipboard may not be updated yet when this returns.
	/// </summary>
	public static void SetTextToClipboardForAndroid(string text)
	{
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mmainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		mmainActivity.Call("runOnUiThread", new UnityEngine.AndroidJavaRunnable(() => {
			mmainActivity.Call("setTextToClipboard", text);
		}));
	}
	
	/// <summary>
	/// Blocks the calling thread for up to three seconds while the UI thread reads the clipboard. A
	/// helper thread sleeps for 3000 ms, and the queued UI runnable interrupts it once the text is
	/// read, so Join returns either as soon as the read finishes or after the timeout.
	/// </summary>
	public static string GetTextFromClipboardForAndroid()
	{
		string text = string.Empty;
		
		// The helper thread acts only as a timer that Join can wait on; it starts before the UI
		// work is queued so the timeout runs from this point.
		System.Threading.Thread callThread = new System.Threading.Thread(new System.Threading.ThreadStart(WaitThread));
		callThread.Start();
		
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mmainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		mmainActivity.Call("runOnUiThread", new UnityEngine.AndroidJavaRunnable(() => {
			// A null from Java becomes an empty string, so callers get either clipboard text or
			// "".
			text = mmainActivity.Call<string>("getTextFromClipboard");
			if (text == null) {
				text = string.Empty;
			}
			// Wakes the sleeping helper early; if this runs before Sleep has started, the
			// interrupt stays pending and Sleep throws as soon as it begins, so the wait still
			// ends.
			callThread.Interrupt();
		}));
		
		// If the UI thread has not run the read within 3000 ms, Join returns anyway and the method
		// returns the empty string set at the start.
		callThread.Join(); //Thread内部の処理が終わるまで、メインスレッドを停止させる。
		return text;
	}
	
	/// <summary>
	/// Sleeps 3000 ms unless interrupted; the interrupt exception is swallowed because it is the
	/// normal signal that the clipboard read is done.
	/// </summary>
	private static void WaitThread()
	{
		try {
			System.Threading.Thread.Sleep(3000);
		}
		catch (System.Threading.ThreadInterruptedException) {
		}
	}
	
	/// <summary>
	/// message and ticker default to null and are forwarded to Java as they are, together with id,
	/// the Unix time in seconds and title.
	/// </summary>
	public static void SetLocalNotificationForAndroid(int id, int unixTimeSec, string title, string message = null, string ticker = null)
	{
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		mMainActivity.Call("setLocalNotification", id, unixTimeSec, title, message, ticker);
	}
	
	public static void RemoveLocalNotificationsForAndroid(int[] ids)
	{
		//IDをカンマ区切りで渡す
		string[] strIds = Array.ConvertAll(ids, value => value + string.Empty);
		string strId = string.Join(",", strIds);
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// The Java side receives the ids as a single comma-separated string rather than an array.
		mMainActivity.Call("removeLocalNotifications", strId);
	}
	
	public static void RemoveAllNotificationMessagesForAndroid()
	{
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		mMainActivity.Call("removeAllNotificationMessages");
	}
	
	public static string GetUsedIndicesForAndroid(string region, string combinedSpells)
	{
		string json = string.Empty;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mConnectActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// region and combinedSpells pass through unchanged, and the Java string is returned as is.
		json = mConnectActivity.Call<string>("getUsedIndices", region, combinedSpells);
		
		return json;
	}
	
	public static bool RemoveAllTables()
	{
		bool result = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		result = mMainActivity.Call<bool>("removeAllTables");

		return result;
	}
	
	public static bool RemoveAllTablesAndInitDB()
	{
		bool result = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// Returns the Java success flag; the name states that the database is removed and set up
		// again, which is done on the Java side.
		result = mMainActivity.Call<bool>("removeAllTablesAndInitDB");

		return result;
	}
	
	public static bool ExecMoving(string json)
	{
		bool result = false;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// json is handed to Java unchanged, and only its boolean result comes back.
		result = mMainActivity.Call<bool>("execMoving", json);

		return result;
	}
	
	public static string GetMovingJason()
	{
		// Starts as null, unlike the other string getters, and is then replaced by the
		// "getMovingJson" result.
		string json = null;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		json = mMainActivity.Call<string>("getMovingJson");

		return json;
	}
	
	public static int GetStorageSizeMB()
	{
		int size = 0;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// The Java method name here starts with an uppercase letter, unlike the other calls, and
		// must match the Java method exactly.
		size = mMainActivity.Call<int>("GetStorageSizeMB");

		return size;
	}

	public static int CleanExpiredGiftSpells(string region, int unixtime)
	{
		int count = 0;
		
		//======= AndroidPlugin
		UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass( "jp.dratara.plugin.MainActivity" );
		UnityEngine.AndroidJavaObject mMainActivity = jc.GetStatic<UnityEngine.AndroidJavaObject>("mMainActivity");
		// Returns the count reported by Java for the region, using unixtime as the point in time
		// passed to the cleanup.
		count = mMainActivity.Call<int>("cleanExpiredGiftSpells", region, unixtime);
		
		return count;
	}
	
	public static void ClearAppIconBadgeForIOS()
	{
	}
	
	public static void RemoveAllLocalNotificationForIOS()
	{
	}

}
