/*
 * Drives a tweet-search screen. Search words, made from a hashtag plus a keyword or a localized
 * '|' group, are sent through MSPTwitter, and the results are shown in a local HTML page inside a
 * WebView. The page calls back into execMessageFromUnityCall with URL-style messages: it asks for
 * a first page or a following page, or it opens a spell. Each result list is checked and flagged,
 * serialized to JSON and pushed back with EvaluateJS. Results, last ids and jump indices are kept
 * in static arrays indexed by CacheId, so they outlive any one view instance. Static methods then
 * let other code find further spells for the same target after a cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ANMiniJSON;

/// <summary>
/// Each instance owns the WebView, the keyboard and the Twitter client. All search results live in
/// static state shared by every instance.
/// </summary>
public class LockDungeonSearchView : MonoBehaviour {

	private const string SEARCH_HTML_FILE_NAME = "search_spell.html";

	/// <summary>
	/// OnSearchOk cuts the search word to this many characters after removing the attention text.
	/// </summary>
	private const int MAX_SEARCH_TEXT_LENGTH = 20;

	//	スペル検索件数
	private const int SEARCH_REQUEST_COUNT = 20;

	//	1行あたりのEdit-Boxのサイズ
	private const int RESIZE_SEARCH_VIEW_H = 24;

	//	UnityEditor時のワニワニEdit-Boxのサイズ(WebViewが上に乗っているため分多く確保)
	private const int RESIZE_SEARCH_VIEW_H_FOR_WEBVIEW = 32;

	/// <summary>
	/// Slot index into every static cache array. Max is only the array length, not a slot. All and
	/// Search hold keyword searches, and Gold, Material and Rare5 hold group searches.
	/// </summary>
	public enum CacheId {
		All		= 0,
		Gold	= 1,
		Material = 2,
		Rare5	= 3,
		Search  = 4,
		Max		= 5,
	}

	public GameObject firstView;

	public GameObject searchView;

	/// <summary>
	/// Shown only in Category mode; setMode hides it in the other two modes.
	/// </summary>
	public GameObject firstSearchWindow;

	public GameObject wtopLeft;
	public GameObject wbottomRight;
	public UISprite winbg1;
	public UISprite winbg2;


	public UIInput field;
	public UILabel fieldLb;
	public UILabel searchLb;

	public UILabel titleLb;

	public GameObject attentionWindow;
	public UILabel attentionLabel;

	public GameObject refreshButton;
	public GameObject backButton;

	public GameObject cancelButton;
	public GameObject searchButton;

	public UILabel searchCategory5Label;

	//------------------------------------------------------------

	// 参加キャラ選択画面以外などのでクローズされた時に呼ばれます.
	private Action _onPressCloseButtonCallback;
	/// <summary>
	/// OnClose invokes this only when it is non-null, after hiding the WebView.
	/// </summary>
	public Action onPressCloseButtonCallback {
		get {
			return this._onPressCloseButtonCallback;
		} set {
			this._onPressCloseButtonCallback = value;
		}
	}

	//------------------------------------------------------------
	// ワニワニ検索内容

	private string m_strHeadFlag = "true";
	/// <summary>
	/// Loaded in Start from a localized string and stripped from any search word the user enters.
	/// </summary>
	private string m_strAttention = string.Empty;

	//------------------------------------------------------------
	// UI表示モード

	private enum Mode {
		Category,
		TweetList,
		Search,
	}

	//------------------------------------------------------------
	// 混合メンバ

	private Mode mode;

	/// <summary>
	/// Fetched in Start from the same GameObject. It also receives the page's messages through
	/// callbackPressURL.
	/// </summary>
	private WebViewController m_oWebViewController;		// iphone/android両方

	/// <summary>
	/// Set by OnSearch and polled by Update. OnSearchOk, OnSearchClose and OnRefresh set it back to
	/// null, so a finished keyboard is handled only once.
	/// </summary>
	private TouchScreenKeyboard m_oKeyboard;			// iphone用

	/// <summary>
	/// A new client is created for every API request, and the previous one is disposed first.
	/// </summary>
	private MSPTwitter m_oTwitter;						// android用

	//------------------------------------------------------------
	// iOS用メンバ変数

	private bool m_bOpenSearchHtml = false;				// サーチ用のhtmlを展開済みか

	//------------------------------------------------------------
	// 検索画面サイズ変更用メンバ変数

	private bool m_bResized = false;					// true: サーチウィンドウのサイズ変更サイズ手済み

	//------------------------------------------------------------
	// 検索画面サイズ変更用メンバ変数

	private string[] m_arrStrSearchWords;				// 検索ワード

	//------------------------------------------------------------
	// 結果リスト

	//	結果格納場所
	private static int s_nCacheTarget;

	//	結果格納リスト
	private static List<TwitterSearchSpellResultItem>[] s_listArrSearchResultCache;

	//	最後のツイートＩＤリスト
	private static List<string>[] s_listArrLastId;

	//	結果リストのジャンプ場所(スペリング一致のため)
	private static int[] s_nArrJumpTarget;

	//	結果リストのジャンプ予約場所(API結果検証用)
	private static int[] s_nArrJumpTargetReserve;

	//	結果キャッシュ時間
	private static long[] s_nArrCacheTime;

	//	結果有効フラグ
	private static bool[] s_bArrCacheValid;

	//	最終検索文言
	private static string s_strSearchWord;

	//	ターゲットダンジョンＩＤ
	private static int s_nTargetLockDungeonId;

	//	ターゲットフォークラフトＮｏ
	private static int s_nTargetFolkCraftNo;

	//	追加スペリングリスト
	private static List<string> s_listStrAdditionalSpell;

	//------------------------------------------------------------
	// 画面サイズ

	private int m_nInitBg2Height;			// 背景の基準サイズ

	/// <summary>
	/// Baselines captured in Start, which resetWebViewHeight restores.
	/// </summary>
	private int m_nInitWebViewBottom;		// WebViewの基準高さ

	private float m_fSearchViewY;			// 表示位置。

	//------------------------------------------------------------
	// static関数

	static LockDungeonSearchView() {
		// Builds the static cache arrays before any static member is used. Every static method
		// indexes them without a null check.
		InitCacheAll();
	}

	//------------------------------------------------------------
	// UnityGameObjectのライフサイクル

	// Use this for initialization
	void Start () {

		// Buttons stay disabled until the WebView and the mode are set up at the end of Start.
		setEnableInteraction(false);

		m_bOpenSearchHtml = false;

		// The search word is static, so a word from an earlier instance survives. The default
		// keyword is loaded only when it is empty.
		if(string.IsNullOrEmpty(s_strSearchWord)) {
			s_strSearchWord = DRMasterManager.GetInstance().GetSpellTweetSearchKeyWord();
		}

		this.m_strAttention = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_021", true);

		updateHashLabel();
		updateSearchLabel();

		if(LangInfo.Lang == "JP") {
			this.searchLb.spacingX = -1;
		} else {
			this.searchLb.spacingX = 0;
		}

		// Passes the region and test flags to the native search for iOS before the page is loaded.
		WebViewObject.SetInfoSearchForIOS(false);
		WebViewObject.SetJaSearchForIOS(RegionInfo.IsRegionJP);
		WebViewObject.SetTestSearchForIOS(DRMasterManager.GetInstance().IsSpellTweetSearchTest());

		//ScrollView スクロールのために必要
		this.m_oWebViewController = gameObject.GetComponent<WebViewController>();

		this.m_oWebViewController.SetScrollable(true);
		this.m_oWebViewController.SetVisibility(true);
		this.m_oWebViewController.gameObject.SetActive(true);
		this.m_oWebViewController.SetWebViewMargins(WebViewController.eType.Announcement);

		// Every message the page sends arrives here and is dispatched by its prefix.
		this.m_oWebViewController.callbackPressURL = (context) => {
			this.execMessageFromUnityCall(context.message);
		};

		// Taken before any resize, so resetWebViewHeight can restore the original layout.
		this.m_nInitBg2Height = this.winbg2.height;
		this.m_nInitWebViewBottom = this.m_oWebViewController.bottom;

		this.m_fSearchViewY = this.searchView.transform.localPosition.y;

		setMode(Mode.Category);
		setEnableInteraction(true);
	}

	// Update is called once per frame
	void Update () {

		// Acts once the keyboard is done. A cancel only re-enables the buttons. Empty text acts as
		// a close, and any other text starts a keyword search.
		if(m_oKeyboard != null && m_oKeyboard.done) {

			setEnableInteraction(true);

			if(! m_oKeyboard.wasCanceled) {
				if(string.IsNullOrEmpty(m_oKeyboard.text)) {
					OnSearchClose();
				} else {
					OnSearchOk();
				}
			}
		}
	}

	/// <summary>
	/// Acts only while m_bResized is set. It restores the background height and WebView bottom
	/// margin recorded in Start, then clears the flag.
	/// </summary>
	void resetWebViewHeight() {

		if(this.m_bResized) {

			this.winbg2.height = this.m_nInitBg2Height;
			this.m_oWebViewController.SetWebViewBottomMargin(this.m_nInitWebViewBottom);
			this.m_bResized = false;
		}
	}

	private void updateHashLabel() {
		this.titleLb.text = "#" + DRMasterManager.GetInstance().GetSpellTweetSearchHashTag();
	}

	/// <summary>
	/// For hashtag "LD" and word "fire", the label is the localized template filled with "LD fire",
	/// with newlines turned into spaces.
	/// </summary>
	private void updateSearchLabel() {

		string strSearchWord = createSearchText(s_strSearchWord, true);
		string strSearchLabel = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_019", true), strSearchWord);

		this.searchLb.text = strSearchLabel.Replace("\n", " ");
	}

	//	文言に所定文言を追加
	private string createSearchText(string keyword, bool isNoSharp = false) {

		string hashTag = DRMasterManager.GetInstance().GetSpellTweetSearchHashTag();
		if(! isNoSharp) {
			hashTag = "#" + hashTag;
		}

		if(string.IsNullOrEmpty(keyword)) {
			return hashTag;
		}

		return hashTag + " " + keyword;
	}

	//	「｜」を分解して配列に(スペル検索、ジャンル検索はスペース付き「#LDtest」)
	private string[] createSearchTextArray(string keyString) {

		string[] keyArray = keyString.Split('|');

		var soList = new List<string>();
		foreach(var key in keyArray) {

			string item = key;
			item = item.TrimStart();
			item = item.TrimEnd();

			if(item.Contains(" ")) {
				item = "\"" + item + "\"";
			}

			soList.Add(createSearchText(item));
		}

		return soList.ToArray();
	}

	//	最大ＩＤ検索
	private string[] createSearchMaxIdArray(int target) {

		List<string> maxIdList = s_listArrLastId[target];

		List<string> retIdList = new List<string>();

		foreach(string maxId in maxIdList) {

			long maxLongId;
			long.TryParse(maxId, out maxLongId);
			maxLongId--;

			retIdList.Add(maxLongId.ToString());
		}

		return retIdList.ToArray();
	}


	//------------------------------------------------------------

	/// <summary>
	/// 検索ボタン押下
	/// </summary>
	public void OnSearch() {

		bool isOpen = false;

		if(m_oKeyboard != null && m_oKeyboard.active) {
			isOpen = true;
		}

		if(isOpen) {
			return;
		}

		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

		setMode(Mode.TweetList);

		this.searchView.transform.localPosition = new Vector3(0.0f, this.m_fSearchViewY, 0.0f);

		setEnableInteraction(false);

		// When the default keyword is the current word, the keyboard opens empty instead of
		// showing it.
		string keyword = (s_strSearchWord == DRMasterManager.GetInstance().GetSpellTweetSearchKeyWord()) ? string.Empty : s_strSearchWord;

		this.m_oKeyboard = TouchScreenKeyboard.Open(keyword, TouchScreenKeyboardType.Default, true, false, false, false,
		                                            LocalizedStringManager.GetInstance().getLocalizedString("UI_TouchScreenKeyboard_Placeholder_001", true));
	}

	/// <summary>
	/// 検索ボタン[OK]押下
	/// </summary>
	public void OnSearchOk() {

		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

		if(m_oKeyboard != null && m_oKeyboard.done) {
			s_strSearchWord = (m_oKeyboard.text != string.Empty) ? m_oKeyboard.text : DRMasterManager.GetInstance().GetSpellTweetSearchKeyWord();
		}

		URLSchemePlugin.HideKeybord();

		this.m_oKeyboard = null;

		// Removes the attention text and then limits the result to 20 characters. A 25-character
		// word keeps its first 20.
		s_strSearchWord = s_strSearchWord.Replace(this.m_strAttention, string.Empty);

		if(! string.IsNullOrEmpty(s_strSearchWord) && s_strSearchWord.Length > MAX_SEARCH_TEXT_LENGTH) {
			s_strSearchWord = s_strSearchWord.Substring(0, MAX_SEARCH_TEXT_LENGTH);
		}

		updateSearchLabel();

		this.searchView.transform.localPosition = new Vector3(0.0f, this.m_fSearchViewY, 0.0f);

		resetWebViewHeight();

		//	既存のキャッシュITEMを破棄
		ClearSearchResultCache((int)CacheId.All);
		ClearSearchResultCache((int)CacheId.Search);

		s_nCacheTarget = (int)CacheId.Search;

		searchWithKeyword(s_strSearchWord);
	}

	/// <summary>
	/// 検索ボタン[CANCEL]押下
	/// </summary>
	public void OnSearchClose() {

		DRAudioManager.GetInstance().PlaySE("system_button_negative", null);

		URLSchemePlugin.HideKeybord();

		this.m_oKeyboard = null;

		{
			this.searchView.transform.localPosition = new Vector3(0.0f, this.m_fSearchViewY, 0.0f);
		
			this.m_oWebViewController.SetVisibility(true);

			resetWebViewHeight();
		}
	}

	/// <summary>
	/// The first call in this instance loads the local HTML page. Later calls ask the page to run
	/// refresh(), which in turn asks the app for results.
	/// </summary>
	private void openSearchHtmlOrRefresh() {

		setMode(Mode.TweetList);

		if(this.m_bOpenSearchHtml == false) {
			this.m_bOpenSearchHtml = true;

			string path = AppInfo.GetLocalHtmlPathWithRegion() + SEARCH_HTML_FILE_NAME;

			this.m_oWebViewController.ShowWithURL(path, null, false);
		} else {
			this.m_oWebViewController.GetWebViewObj().EvaluateJS("refresh();");
		}
	}

	//------------------------------------------------------------
	//

	private void searchWithKeyword(string keyword) {

		s_strSearchWord = keyword;

		updateSearchLabel();

		this.m_arrStrSearchWords = new string[]{ createSearchText(s_strSearchWord) };

		openSearchHtmlOrRefresh();
	}

	/// <summary>
	/// The label is a localized text. The search words come from a localized, '|'-separated list
	/// keyed by region.
	/// </summary>
	private void searchWithGroup(string labelID, string groupID) {

		this.searchLb.text = LocalizedStringManager.GetInstance().getLocalizedString(labelID, true);

		this.m_arrStrSearchWords = createSearchTextArray(LocalizedStringManager.GetInstance().getLocalizedString(groupID, true));

		openSearchHtmlOrRefresh();
	}

	//------------------------------------------------------------
	// カテゴリボタンイベント

	//
	public void OnSearchAll() {

		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

		string keyword = DRMasterManager.GetInstance().GetSpellTweetSearchKeyWord();
		if(! s_strSearchWord.Equals(keyword, StringComparison.OrdinalIgnoreCase)) {
			s_strSearchWord = keyword;

			ClearSearchResultCache((int)CacheId.All);
			ClearSearchResultCache((int)CacheId.Search);
		}

		s_nCacheTarget = (int)CacheId.All;

		searchWithKeyword(s_strSearchWord);
	}

	//
	public void OnSearchKeyword() {

		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

		if(string.IsNullOrEmpty(s_strSearchWord)) {
			s_strSearchWord = DRMasterManager.GetInstance().GetSpellTweetSearchKeyWord();
		}

		s_nCacheTarget = (int)CacheId.Search;

		searchWithKeyword(s_strSearchWord);
	}

	//
	public void OnSearchGold() {

		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

		// Each group button picks its own cache slot before searching, so the results of the
		// groups never mix.
		s_nCacheTarget = (int)CacheId.Gold;

		searchWithGroup("UI_DungeonSearch_05", "LOCK_DUNGEON_SEARCH_KEYWORDS_01_" + RegionInfo.Region);
	}

	//
	public void OnSearchMaterials() {

		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

		s_nCacheTarget = (int)CacheId.Material;

		searchWithGroup("UI_DungeonSearch_06", "LOCK_DUNGEON_SEARCH_KEYWORDS_02_" + RegionInfo.Region);
	}

	//
	public void OnSearchRare5() {

		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

		s_nCacheTarget = (int)CacheId.Rare5;

		searchWithGroup("UI_DungeonSearch_07", "LOCK_DUNGEON_SEARCH_KEYWORDS_03_" + RegionInfo.Region);
	}

	//
	public void OnRefresh() {

		if(this.mode == Mode.Category) {
			return;
		}

		DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

		URLSchemePlugin.HideKeybord();
		this.m_oKeyboard = null;

		ClearSearchResultCache(s_nCacheTarget);

		this.m_oWebViewController.GetWebViewObj().EvaluateJS("refresh();");
	}

	/// <summary>
	/// Empties the page and sends a first-page request. That request is served from the cache while
	/// the cache is still valid.
	/// </summary>
	public void OnReloadAfterCastEvent() {

		this.m_oWebViewController.GetWebViewObj().EvaluateJS("clearContents();");

		exec_getTwitterApi(true);
		SetWebVisibility(true);
	}

	/// <summary>
	/// 戻るボタン押下
	/// </summary>
	public void OnBack() {
		// Closes the keyboard first and then returns to the category buttons.
		OnSearchClose();

		setMode(Mode.Category);
	}

	/// <summary>
	/// クローズボタン押下
	/// </summary>
	public void OnClose() {

		if(_onPressCloseButtonCallback != null) {
			UIInput.selection = null;
			this.m_oWebViewController.Hide();
			_onPressCloseButtonCallback();
		}
	}

	//------------------------------------------------------------
	// MODE管理

	/// <summary>
	/// モードを設定.
	/// </summary>
	/// <param name="mode">Mode.</param>
	private void setMode(Mode mode) {

		this.mode = mode;

		switch(this.mode) {
		case Mode.Category:
			this.firstSearchWindow.SetActive(true);
			this.firstView.SetActive(false);

			this.m_oWebViewController.SetVisibility(false);

			searchView.SetActive(false);

			this.refreshButton.SetActive(false);
			this.backButton.SetActive(false);

			break;
		case Mode.TweetList:
			this.firstSearchWindow.SetActive(false);
			this.firstView.SetActive(true);

			this.m_oWebViewController.SetVisibility(true);

			searchView.SetActive(false);

			this.refreshButton.SetActive(true);
			this.backButton.SetActive(true);

			break;
		case Mode.Search:
			this.firstSearchWindow.SetActive(false);
			this.firstView.SetActive(false);

			this.m_oWebViewController.SetVisibility(true);

			searchView.SetActive(true);

			this.refreshButton.SetActive(true);
			this.backButton.SetActive(true);

			break;
		default:
			break;
		}
	}

	//------------------------------------------------------------
	// 表示制御

	/// <summary>
	/// ワニワニ画面の表示・非表示を行う
	/// </summary>
	public void SetWebVisibility(bool flag) {

		if(this.m_oWebViewController != null) {
			this.m_oWebViewController.SetVisibility(flag);
			this.m_oWebViewController.gameObject.SetActive(flag);
		}
	}

	// 入力中心のEdit-Boxを表示状態に合わせて表示不能状態とする
	// Edit-Boxからの正規のメソッドコール以外で入力中心を行うのを防ぐ
	private void setEnableInteraction(bool isEnabled) {

		this.backButton.GetComponent<ButtonActions>().enabled = isEnabled;
		
		this.cancelButton.GetComponent<ButtonActions>().enabled = isEnabled;
		this.searchButton.GetComponent<ButtonActions>().enabled = isEnabled;
		
		this.refreshButton.GetComponent<ButtonActions>().enabled = isEnabled;
	}
	
	//------------------------------------------------------------
	// メンバ関数
	
	private void DestroyView() {
	}

	//------------------------------------------------------------
	// 'key=val&key=val&'文字列を辞書化

	//	paramを辞書化
	private Dictionary<string, string> getParamsAsDict(string paramStr) {

		Dictionary<string, string> ret = new Dictionary<string, string>();

		string[] params1 = paramStr.Split('&');
		int soMax = params1.Length;
		for(int ii = 0; ii < soMax; ii++) {

			string param1 = params1[ii];

			string[] params2 = param1.Split('=');
			if(params2.Length >= 2) {
				ret.Add(params2[0], params2[1]);
			}
		}

		return ret;
	}

	//------------------------------------------------------------
	// ＷＥＢ⇒Ａｐｐコール管理

	/// <summary>
	/// WEBよりｗｗｗからのメッセージ既所管理
	/// </summary>
	/// <param name="message">Message.</param>
	private void execMessageFromUnityCall(string message) {

		if(message.StartsWith("LOG?")) {
			message = message.Replace("LOG?", string.Empty);
			Debug.Log ("%%% " + message);

			return;
		}

		if(message.StartsWith("setIndicatorOn")) {
			
			this.m_oWebViewController.GetWebViewObj().ShowIndicator();
			
			return;
		}

		if(message.StartsWith("setIndicatorOff")) {

			this.m_oWebViewController.GetWebViewObj().HideIndicator();
			
			return;
		}

		// A request counts as a following page only when max_id parses to a number above 0. A
		// missing, zero or unparsable value means a first-page request.
		if(message.StartsWith("getTwitterApi")) {

			string paramStr = message.Replace("getTwitterApi?", string.Empty);

			var paramDict = getParamsAsDict(paramStr);

			//	次ページ判定
			bool isHead = true;

			if(paramDict.ContainsKey("max_id")) {
				long maxId;
				if(long.TryParse(paramDict["max_id"], out maxId) && maxId > 0) {
					isHead = false;
				}
			}

			exec_getTwitterApi(isHead);

			return;
		}

		// '+' characters are removed from the spell. The target is the index of the item in the
		// list currently shown.
		if(message.StartsWith("openSpellForm")) {

			DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

			//	ジャンプターゲット記憶
			string paramStr = message.Replace("openSpellForm?", string.Empty);
			
			var paramDict = getParamsAsDict(paramStr);
			
			string spell = string.Empty;
			if(paramDict.ContainsKey("spell")) {
				spell = paramDict["spell"];
				spell = spell.Replace("+", string.Empty);
			}
			
			int jump = -1;
			// TryParse sets jump to 0 on failure, so it is reset to -1. A missing target also
			// stays -1.
			if(paramDict.ContainsKey("target") && ! int.TryParse(paramDict["target"], out jump)) {
				jump = -1;
			}

			exec_openSpellForm(spell, jump);

			return;
		}

		Debug.LogError("@@@ UNKNOWN: message=" + message);
	}

	/// <summary>
	/// twitterAPIをキックして、結果ハンドリングコールバックを登録
	/// </summary>
	/// <param name="isHead">これを元に、キャッシュ保持/削除を行う</param>
	private void exec_getTwitterApi(bool isHead) {

		if(isHead) {
			this.m_strHeadFlag = "true";
		} else {
			this.m_strHeadFlag = "false";
		}

		//	twitter起動&IdList設定
		{
			// A first-page request with a valid cache replays the cached items and ids. isAdd is
			// false, so they are not added to the cache again.
			if(this.m_strHeadFlag == "true" && CheckSearchResultCache(s_nCacheTarget)) {

				checkSearchApiResultThenDisp(
					s_listArrSearchResultCache[s_nCacheTarget],
					s_listArrLastId[s_nCacheTarget],
					false
				);

				return;
			}

			// Any earlier client is unsubscribed and disposed before a new one is made, so an
			// older request cannot report into this view.
			disposeTwitterForAndroid();

			this.m_oTwitter = new MSPTwitter();

			this.m_oTwitter.IsSpellTweetSearchTest = DRMasterManager.GetInstance().IsSpellTweetSearchTest();

			this.m_oTwitter.OnSearchAction += OnTwitterSearchForAndroid;
			this.m_oTwitter.OnErrorAction += OnTwitterErrorForAndroid;

			List<string> strList = new List<string>();
			strList.AddRange(this.m_arrStrSearchWords);

			//	次ページ判定
			List<string> maxIdList = new List<string>();

			// A first page sends one empty max id for each search word. A following page sends the
			// cached last ids minus one.
			if(isHead) {
				for(int ii = 0; ii < this.m_arrStrSearchWords.Length; ii++) {
					maxIdList.Add(string.Empty);
				}
			} else {
				maxIdList.AddRange(createSearchMaxIdArray(s_nCacheTarget));
			}


			this.m_oTwitter.Search(strList, maxIdList, SEARCH_REQUEST_COUNT);
		}
	}

	/// <summary>
	/// Records which item was opened in the current slot before passing the spell on.
	/// FixCacheAfterCastSpell and CheckAdditionalSpell read this reservation later.
	/// </summary>
	private void exec_openSpellForm(string spell, int target) {

		ReserveJumpTarget(s_nCacheTarget, target);

		App.GetInstance().OnSpellFormDataReceived(spell);
	}

	//------------------------------------------------------------

	/// <summary>
	/// Callback sent when a twitter search is successful.
	/// </summary>
	/// <param name='_twitter'>
	/// The MSPTwitter that originated the callback.
	/// </param>
	/// <param name='_results'>
	/// A list of TweetTemplate objects.
	/// </param>
	/// <param name='_lastIds'>
	/// 検索に使用したＩＤ達の最後のＩＤ（その次から検索するために使用）
	/// </param>
	private void OnTwitterSearchForAndroid(MSPTwitter _twitter, List<TweetTemplate> _results, List<string> _lastIds) {

		var itemList = new List<TwitterSearchSpellResultItem>();
		for(int ii = 0; ii < _results.Count; ii++) {

			TwitterSearchSpellResultItem item = new TwitterSearchSpellResultItem(_results[ii]);

			itemList.Add(item);
		}

		itemList = TwitterSearchSpellResultItem.SortById(itemList);

		checkSearchApiResultThenDisp(itemList, _lastIds, true);
	}

	private void OnTwitterErrorForAndroid(MSPTwitter _twitter, MSPTwitter.Error _error, string _message) {

		// Init maps to 100 and AuthenticateUser to 101. Search and HomeTimeLine map to 102 and
		// also log out. Any other error stays 999, and twitterStatus is always 0.
		var isLogOut = false;

		int status = 999;
		int twitterStatus = 0;

		switch(_error) {
		case MSPTwitter.Error.Init:
			status = 100;
			break;
		case MSPTwitter.Error.AuthenticateUser:
			status = 101;
			break;
		case MSPTwitter.Error.Search:
		case MSPTwitter.Error.HomeTimeLine:
			status = 102;
			isLogOut = true;
			break;
		default:
			break;
		}

		string evalJs = string.Format("getTweetResultWithError({0}, {1}, {2});", this.m_strHeadFlag, status, twitterStatus);
		this.m_oWebViewController.EvaluateJS(evalJs);

		disposeTwitterForAndroid(isLogOut);
	}

	/// <summary>
	/// The handlers are removed before Dispose so the disposed client cannot call back into this
	/// view. LogOut runs after Dispose only when requested.
	/// </summary>
	private void disposeTwitterForAndroid(bool isLogOut = false) {

		if(this.m_oTwitter != null) {

			this.m_oTwitter.OnSearchAction -= OnTwitterSearchForAndroid;
			this.m_oTwitter.OnErrorAction -= OnTwitterErrorForAndroid;

			this.m_oTwitter.Dispose();

			if(isLogOut) {
				this.m_oTwitter.LogOut();
			}

			this.m_oTwitter = null;
		}
	}

	//------------------------------------------------------------
	// 結果検証＆ＷＥＢコール

	/// <summary>
	/// 検索結果電文のチェック＆ＷＥＢに返却
	/// </summary>
	/// <param name="items">検索結果リスト</param>
	/// <param name="isAdd">新規検索結果の場合true</param>
	private void checkSearchApiResultThenDisp(List<TwitterSearchSpellResultItem> items, List<string> lastIds, bool isAdd) {

		int soCnt = items.Count;

		//	検証
		for(int ii = 0; ii < soCnt; ii++) {
			items[ii].VerifyData();
		}

		//	期限切れチェック
		for(int ii = 0; ii < soCnt; ii++) {

			if(items[ii].IsValidData()) {
				items[ii].isSpellExpired = isExpiredSpell(items[ii]);
				items[ii].isSpellAboutExpired = isAboutExpiredSpell(items[ii]);
				items[ii].isSpellStackMax = isStackMaxSpell(items[ii]);
			}
		}

		//	キャスト済みチェック
		string soSpells = string.Empty;
		// Spells are joined with a trailing comma, as in "A,B,". The indices returned are
		// positions in items.
		for(int ii = 0; ii < soCnt; ii++) {
			soSpells += items[ii].strSpell + ",";
		}

		string castedIndicies = checkCastedSpells(soSpells);

		var castedArray = castedIndicies.Split(',');
		foreach(string castedIndex in castedArray) {
			int index;
			if(int.TryParse(castedIndex, out index)) {
				items[index].isSpellCasted = true;
			}
		}


		//	HTML表示
		{
			var itemArray = new ArrayList();

			for(int ii = 0; ii < soCnt; ii++) {

				TwitterSearchSpellResultItem item = items[ii];

				var subList = new Dictionary<string, string>();
				subList.Add("id_str", item.id);
				subList.Add("is_spell_format_valid", item.isSpellFormatValid.ToString());
				if(item.isSpellFormatValid) {
					subList.Add("created_at", item.created_at);
					subList.Add("screen_name", item.user_screen_name);
					subList.Add("profile_image_url", item.user_profile_image_url);
					subList.Add("media_url", item.media_url);

					subList.Add("str_title", item.GetEscapedStrTitle());
					subList.Add("str_rare", item.GetEscapedStrRare());
					subList.Add("str_date", item.GetEscapedStrDate());
					subList.Add("str_spell", item.GetEscapedStrSpell());
					subList.Add("is_spell_invalid", item.isSpellInvalid.ToString());
					subList.Add("is_spell_casted", item.isSpellCasted.ToString());
					subList.Add("is_spell_expired", item.isSpellExpired.ToString());
					subList.Add("is_spell_about_expired", item.isSpellAboutExpired.ToString());
					subList.Add("is_spell_stack_max", item.isSpellStackMax.ToString());

					// Expiry is the creation time plus the valid seconds: 1000 + 7200 gives 8200.
					long expireDate = item.spellCreatedDate + item.spellValidTimeSec;
					subList.Add("str_expire_date", expireDate.ToString());
				}

				itemArray.Add(subList);
			}

			// A jump index is sent only when the list is replayed from the cache. Both the jump
			// and its reservation are cleared after one use.
			int jumpTarget = (isAdd) ? -1 : s_nArrJumpTarget[s_nCacheTarget];
			ClearJumpTarget(s_nCacheTarget);

			string evalJs = string.Empty;
			if(soCnt > 0) {
				string ss = Json.Serialize(itemArray);

				//UTF8に変換
				var ssbytes = System.Text.Encoding.Default.GetBytes(ss);
				ss = System.Text.Encoding.UTF8.GetString(ssbytes) ;

				// The JSON travels as a single-quoted JS string, so it is escaped first.
				evalJs = string.Format("getTweetResult({0},{1},'{2}');", this.m_strHeadFlag, jumpTarget, escapeForJsString(ss));
			} else {
				evalJs = string.Format("getTweetResultWithNothing({0});", this.m_strHeadFlag);
			}

			this.m_oWebViewController.EvaluateJS(evalJs);

			// Items are appended to the slot and the last ids are replaced. Following pages
			// therefore accumulate while the paging point moves forward.
			if(isAdd) {
				//	キャッシュ保存
				CacheSearchResult(s_nCacheTarget, items, lastIds);
			}
		}

	}

	//	シングルクォートで囲むJS文字列リテラル用のエスケープ
	private static string escapeForJsString(string s) {
		return s.Replace("\\", "\\\\")
		        .Replace("'", "\\'")
		        .Replace("\r", "\\r")
		        .Replace("\n", "\\n")
		        .Replace("\u2028", "\\u2028")
		        .Replace("\u2029", "\\u2029");
	}

	//	スペルキャスト済みチェック
	private string checkCastedSpells(string strSpells) {

		string castedIndices = string.Empty;

		//	Android
		castedIndices = InAppPurchasePlugin.GetUsedIndicesForAndroid(RegionInfo.Region, strSpells);

		return castedIndices;
	}

	//	期限切れチェック
	private bool isExpiredSpell(TwitterSearchSpellResultItem item) {

		long now = PlayerParamsManager.GetInstance().GetServerTime();
		long sub = now - item.spellCreatedDate;

		return (item.spellValidTimeSec - sub <= 0) ? true : false;
	}

	//	期限間近チェック
	private bool isAboutExpiredSpell(TwitterSearchSpellResultItem item) {

		long now = PlayerParamsManager.GetInstance().GetServerTime();
		long sub = now - item.spellCreatedDate;

		return (item.spellValidTimeSec - sub <= 3600) ? true : false;
	}

	//	スタック置き場満タンチェック
	private bool isStackMaxSpell(TwitterSearchSpellResultItem item) {

		int soUnlockDungeonCount = LockDungeonHistoryMasterManager.GetInstance().GetUnlockDungeonCount(item.lockDungeonId, item.folkCraftNo);

		return (soUnlockDungeonCount < 99) ? false : true;
	}

	//------------------------------------------------------------
	// 結果リスト管理(静的)
	//------------------------------------------------------------

	//	全情報初期化
	public static void InitCacheAll() {

		s_nCacheTarget = (int)CacheId.All;

		s_listArrSearchResultCache = new List<TwitterSearchSpellResultItem>[(int)CacheId.Max];
		s_listArrLastId = new List<string>[(int)CacheId.Max];
		s_nArrJumpTarget = new int[(int)CacheId.Max];
		s_nArrJumpTargetReserve = new int[(int)CacheId.Max];
		s_nArrCacheTime = new long[(int)CacheId.Max];
		s_bArrCacheValid = new bool[(int)CacheId.Max];

		for(int ii = 0; ii < (int)CacheId.Max; ii++) {
			ClearSearchResultCache(ii);
		}

		s_strSearchWord = string.Empty;
	}

	//	情報初期化
	private static void ClearSearchResultCache(int target) {

		s_bArrCacheValid[target] = false;

		s_nArrJumpTarget[target] = -1;
		s_nArrJumpTargetReserve[target] = -1;

		s_nArrCacheTime[target] = 0L;

		s_listArrSearchResultCache[target] = new List<TwitterSearchSpellResultItem>();
		s_listArrLastId[target] = new List<string>();
	}

	
	//	キャッシュ保持
	private static void CacheSearchResult(int target, List<TwitterSearchSpellResultItem> items, List<string> lastIds) {

		for(int ii = 0; ii < items.Count; ii++) {
			s_listArrSearchResultCache[target].Add(items[ii]);
		}

		s_listArrLastId[target] = lastIds;

		s_bArrCacheValid[target] = true;
		s_nArrCacheTime[target] = PlayerParamsManager.GetInstance().GetServerTime();
	}

	//	ジャンプ予約
	private static void ReserveJumpTarget(int target, int jump) {
		s_nArrJumpTargetReserve[target] = jump;
	}

	//	ジャンプ情報初期化
	private static void ClearJumpTarget(int target) {
		s_nArrJumpTarget[target] = -1;
		s_nArrJumpTargetReserve[target] = -1;
	}

	//	キャッシュ有効確認
	private static bool CheckSearchResultCache(int target) {

		if(s_bArrCacheValid[target]) {
			long now = PlayerParamsManager.GetInstance().GetServerTime();

			//	キャッシュ有効期限切れチェック
			long sa = now - s_nArrCacheTime[target];

			if(sa < DRMasterManager.GetInstance().GetSpellSearchCacheSec()) {
				//	キャスト確認に来た人っ下に、履歴ＩＤなどを持っている人がいるはずなので、ここで最新化をしない。
				return true;
			} else {
				ClearSearchResultCache(target);
				return false;
			}

		}

		return false;
	}

	//------------------------------------------------------------
	// 追加スペル検索

	/// <summary>
	/// 全て集める追加スペルの検索
	/// </summary>
	public static bool CheckAdditionalSpell() {

		int target = s_nCacheTarget;

		//	正解ターゲットを指定したデータにする
		s_nTargetLockDungeonId = -1;
		s_nTargetFolkCraftNo = -1;

		//	戻り値リスト
		s_listStrAdditionalSpell = new List<string>();

		

		if(s_bArrCacheValid[target]) {

			int jump = s_nArrJumpTargetReserve[target];

			var cache = s_listArrSearchResultCache[target];
			//キャストした時に、API代わりにしてキャッシュを参照するケース
			//正解スペルを見つけて、自分のスペルと同じだったらキャッシュを参照しない
			//そうすると、リアクションがスペルを見つけられない場合がある
			//途中でキャッシュを消してしまったり、リクエスト表示より先に定型文(キャストしました)リアクションを返してしまったり
			//それ以前にターゲットが見つからないとキャッシュを消してしまうので、バグの温床になっていた
			if(jump < 0 || jump >= cache.Count) {
				Debug.LogWarning("@@@ IsCastAllEnable: RANGE ERROR: reserve=" + jump + ", count=" + cache.Count);
				return false;
			}

			s_nTargetLockDungeonId = cache[jump].lockDungeonId;
			s_nTargetFolkCraftNo = cache[jump].folkCraftNo;

			for(int ii = 0; ii < cache.Count; ii++) {

				if(ii == jump) {
					continue;
				}

				if(cache[ii].lockDungeonId != s_nTargetLockDungeonId) {
					continue;
				}

				if(cache[ii].folkCraftNo != s_nTargetFolkCraftNo) {
					continue;
				}

				bool isValid = cache[ii].isSpellFormatValid;

				//	使用済
				if(cache[ii].isSpellCasted) {
					isValid = false;
				}
				//	期限切れ
				else if(cache[ii].isSpellExpired) {
					isValid = false;
				}
				//	スタック置き場満タン
				else if(cache[ii].isSpellStackMax){
					isValid = false;
				}

				if(isValid) {
					s_listStrAdditionalSpell.Add(cache[ii].strSpell);
				}

			}
		}

		return (s_listStrAdditionalSpell.Count > 0) ? true : false;
	}

	//	target
	public static int GetTargetLockDungeonId() {
		return s_nTargetLockDungeonId;
	}

	public static int GetTargetFolkCraftNo() {
		return s_nTargetFolkCraftNo;
	}

	//	addtional spell
	public static List<string> GetAdditionalSpell() {
		return s_listStrAdditionalSpell;
	}

	/// <summary>
	/// Confirms that the cast spell matches the reserved item, ignoring case. It then turns the
	/// reservation into the jump target and renews the cache time. The next cache replay then
	/// scrolls the page to that item. The reservation is cleared, so CheckAdditionalSpell returns
	/// false after this.
	/// </summary>
	public static bool FixCacheAfterCastSpell(string spell) {

		if(string.IsNullOrEmpty(spell)) {
			Debug.LogError("@@@ [LDSV] FixCacheAfterCastSpell: INVALID SPELL: spell=" + spell);
			return false;
		}

		int target = s_nCacheTarget;

		//	正解ターゲットを指定したデータにする
		if(s_bArrCacheValid[target]) {

			int jump = s_nArrJumpTargetReserve[target];

			var cache = s_listArrSearchResultCache[target];
			//キャストした時に、API代わりにしてキャッシュを参照するケース
			//正解スペルを見つけて、自分のスペルと同じだったらキャッシュを参照しない
			//そうすると、リアクションがスペルを見つけられない場合がある
			//途中でキャッシュを消してしまったり、リクエスト表示より先に定型文(キャストしました)リアクションを返してしまったり
			//それ以前にターゲットが見つからないとキャッシュを消してしまうので、バグの温床になっていた
			if(jump < 0 || jump >= cache.Count) {
				Debug.LogWarning("@@@ FixCacheAfterCastSpell: RANGE ERROR: reserve=" + jump + ", count=" + cache.Count);
				return false;
			}

			string sp = cache[jump].strSpell;
			if(! spell.Equals(sp, StringComparison.OrdinalIgnoreCase)) {
				return false;
			}

			s_nArrJumpTarget[target] = s_nArrJumpTargetReserve[target];

			//	マシン時間は必須データではないらしく、サーバ時間の補正処理がLDにはないので、
			//	AWAKEタイミングで訂正はかからない。
			s_nArrCacheTime[target] = PlayerParamsManager.GetInstance().GetServerTime();

			s_nArrJumpTargetReserve[target] = -1;

			return true;
		}

		return false;
	}
}
