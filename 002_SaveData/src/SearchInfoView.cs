/*
 * Shows a tweet list for a fixed hashtag inside a web view that loads a local HTML page, and lets
 * the user narrow the list with an extra search word. Messages from the page arrive through
 * callbackPressURL and are dispatched by prefix in execMessageFromUnityCall. A getTwitterApi
 * message starts an MSPTwitter search, and the results are serialised to JSON and sent back to the
 * page through EvaluateJS calls. The search word is static, so it is shared across instances.
 * Buttons and the web view are disabled while the keyboard, the post view or the image view is
 * open, and callbacks from those switch them back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 検索UI
/// </summary>
public class SearchInfoView : MonoBehaviour
{

		private const string SEARCH_HTML_FILE_NAME = "search_info.html";
		private const int MAX_SEARCH_TEXT_LENGTH = 20;
		/// <summary>
		/// Number of tweets requested per search, passed to MSPTwitter.Search.
		/// </summary>
		private const int SEARCH_REQUEST_COUNT = 20;
		private const int RESIZE_SEARCH_VIEW_H = 24;
		private const int RESIZE_SEARCH_VIEW_H_FOR_WEBVIEW = 32;//フォント変わった関係の調整

		/// <summary> 遷移を行った画面上のview </summary>
		public GameObject firstView;

		/// <summary> 入力項目用view </summary>
		public GameObject searchView;

		/// <summary> 背景 </summary>
		public GameObject wtopLeft;
		public GameObject wbottomRight;
		public UISprite winbg2;

		/// <summary> 検索用 inputボックス </summary>
		public UIInput field;

		/// <summary> #部分のラベル </summary>
		public UILabel fieldLb;

		/// <summary> 検索項目 </summary>
		public UILabel searchLb;

		/// <summary> タイトル </summary>
		public UILabel winTitleLb;

		public GameObject tweetButton;
		public GameObject refreshButton;
		public GameObject searchButton;
		public GameObject cancelButton;

		private System.Action _onPressCloseButtonCallback;
		public System.Action onPressCloseButtonCallback {
				set {
						_onPressCloseButtonCallback = value;
				}
				get {
						return _onPressCloseButtonCallback;
				}
		}

		private enum Mode
		{
				TweetList, // ツイート一覧
				Search // 検索UI
		}

		private Mode m_eMode;
		private WebViewController m_oWebViewController;

		private TouchScreenKeyboard m_oKeyboard;
		private MSPTwitter m_oTwitter;
		private bool m_bResized;
		private string m_strSearchKeyForAndroid;
		/// <summary>
		/// These three values are recorded in Start. resetWebViewHeight restores the first two, and
		/// the search handlers move searchView back to the stored Y.
		/// </summary>
		private int m_nInitBg2Height;
		private int m_nInitWebViewBottom;
		private float m_fSearchViewY;
		/// <summary>
		/// Inserted unquoted into JavaScript calls, so it becomes the boolean literal true or
		/// false. "true" marks a first-page load and "false" a load of older tweets.
		/// </summary>
		private string m_strHeadFlag = "true";
		private string m_strAttention = string.Empty;

		// 検索文字
		private static string s_strSearchWord = string.Empty;

		/// <summary>
		/// Start
		/// </summary>
		private void Start ()
		{
				// The buttons and the web view stay disabled until the delayed page load below
				// turns them back on.
				setEnableInteraction (false);

				// 初回
				if (string.IsNullOrEmpty (s_strSearchWord)) {
						// Reached for both null and empty values; it turns null into an empty
						// string so the later Replace and Length calls have a string to work on.
						s_strSearchWord = string.Empty;
				}

				// 検索文字取得
				m_strAttention = LocalizedStringManager.GetInstance ().getLocalizedString ("UI_SearchInfo_Attention");

				// ハッシュタグ
				updateHashLabel ();

				// 検索項目
				updateSearchLabel ();

				// Tighter letter spacing is used only when the language is "JP".
				if (LangInfo.Lang == "JP") {
						searchLb.spacingX = -1;
				} else {
						searchLb.spacingX = 0;
				}

				// 検索用呟きスペルを見ているとプレイヤー側で設定しているTwitterアカウント以外のアカウントで呟かれたときのスペルを見られなくなるので、それを回避する仕組み
				WebViewObject.SetInfoSearchForIOS (true);

				WebViewObject.SetJaSearchForIOS (RegionInfo.IsRegionJP);
				WebViewObject.SetTestSearchForIOS (DRMasterManager.GetInstance ().IsSpellTweetSearchTest ());

				// WebView獲得
				m_oWebViewController = this.gameObject.GetComponent<WebViewController> ();
				m_oWebViewController.SetScrollable (true);
				m_oWebViewController.SetVisibility (true);
				m_oWebViewController.gameObject.SetActive (true);

				// WebViewマージン
				m_oWebViewController.SetWebViewMargins (WebViewController.eType.Announcement);

				// メッセージ受け取り
				m_oWebViewController.callbackPressURL = (WebViewEventContext context) => {
						// Every URL the page reports is passed here as a message, and its prefix
						// decides what happens.
						execMessageFromUnityCall (context.message);
				};

				// 初期化
				m_nInitBg2Height = winbg2.height;
				m_nInitWebViewBottom = m_oWebViewController.bottom;
				m_fSearchViewY = searchView.transform.localPosition.y;

				// Mode
				setMode (Mode.TweetList);

				// ローカルファイル
				QUABERENActionDelay.Action (0.1f)
						.Play (() => {
								// スペル検索
								string url = AppInfo.GetLocalHtmlPathWithRegion () + SEARCH_HTML_FILE_NAME;

								// 表示
								m_oWebViewController.ShowWithURL (url, null, false);
								// Interaction comes back right after ShowWithURL returns, roughly
								// 0.1 seconds after Start.
								setEnableInteraction (true);
						});
		}

		/// <summary>
		/// Update
		/// </summary>
		private void Update ()
		{
				// The keyboard is polled every frame. When it is done and not cancelled,
				// OnSearchOk reads the text and clears the field; when cancelled, the field is
				// cleared here, so each completion is handled once.
				if (m_oKeyboard != null) {
						if (m_oKeyboard.done) {
								setEnableInteraction (true);
								if (!m_oKeyboard.wasCanceled) {
										OnSearchOk ();
								} else {
										m_oKeyboard = null;
								}
						}
				}
		}

		/// <summary>
		/// ハッシュタグ文字
		/// </summary>
		private void updateHashLabel ()
		{
				// The title always shows the hashtag with a leading "#", whatever the search word
				// is.
				winTitleLb.text = "#" + DRMasterManager.GetInstance ().GetInfoTweetSearchHashTag ();
		}

		/// <summary>
		/// 検索文字
		/// </summary>
		private void updateSearchLabel ()
		{
				// Builds the text without the leading "#" (isNoSharp is true), then turns line
				// breaks from the localized format into spaces so the label stays on one line.
				string txt = createSearchText (s_strSearchWord, true);
				string strFormat = LocalizedStringManager.GetInstance ().getLocalizedString ("UI_SearchInfo_001");
				string r = string.Format (strFormat, txt);
				searchLb.text = r.Replace ("\n", " ");
		}

		/// <summary>
		/// With hashtag "X": keyword "abc" gives "#X abc", or "X abc" when isNoSharp is true; an
		/// empty keyword gives just "#X".
		/// </summary>
		private string createSearchText (string keyword, bool isNoSharp = false)
		{
				string r = DRMasterManager.GetInstance ().GetInfoTweetSearchHashTag ();
				if (!isNoSharp) {
						r = "#" + r;
				}
				if (string.IsNullOrEmpty (keyword)) {
						return r;
				}
				return r + " " + keyword;
		}

		/// <summary>
		/// 呟く
		/// </summary>
		public void OnTweet ()
		{
				DRAudioManager.GetInstance ().PlaySE ("system_button_possitive", null);

				// Twitter投稿に変数で指定している、#のタグを差すように調整する意味で、↑に書いているタグを指すように値を入れる。
				PlayerParamsManager.GetInstance ().SetSnsShareTagForMetaps ("ヤマダ情報局");

				// ※Twitter投稿を行ってね。投稿により、ポップアップが閉じた場合、コールバックに設定しているメソッドを呼び出していく。
				PlayerParamsManager.GetInstance ().SetTwitterDoneActionForIOS (CallbackForPostTwitterClosed);

				// Interaction is turned off here. Both the done action and the view's
				// OnCloseAction point at CallbackForPostTwitterClosed, which turns it back on.
				setEnableInteraction (false);

				// The share-text key ends with the current region code, so each region gets its
				// own localized text.
				string userShareText = LocalizedStringManager.GetInstance ().getLocalizedString ("AlrelinFreeTweet_ShareText_REGION_" + RegionInfo.Region);

				PostTwitterView postTwitterView = RoomViewController.GetInstance ().AddPostToTwitterView (true);
				postTwitterView.OnCloseAction = CallbackForPostTwitterClosed;
				postTwitterView.Setup (userShareText, null, null, true);
		}

		/// <summary>
		/// 投稿完了が完了したコールバック
		/// </summary>
		/// <param name="isPosted">投稿したか</param>
		public void CallbackForPostTwitterClosed (bool isPosted)
		{
				setEnableInteraction (true);

				// Only a completed post triggers refresh; a cancelled post just re-enables the
				// buttons and the web view.
				if (isPosted) {
						refresh ();
				}
		}

		/// <summary>
		/// 検索
		/// </summary>
		public void OnSearch ()
		{
				bool isShow = false;
				// A second press while the keyboard is open is ignored, with no sound.
				isShow = m_oKeyboard != null && m_oKeyboard.active;
				if (isShow) {
						// キーボード開いているよ
						return;
				}
				DRAudioManager.GetInstance ().PlaySE ("system_button_possitive", null);

				setMode (Mode.TweetList);

				// 位置
				searchView.transform.localPosition = new Vector3 (0, m_fSearchViewY, 0);

				setEnableInteraction (false);
				string inputStr = s_strSearchWord;

				// キーボード表示
				string placeholder = LocalizedStringManager.GetInstance ().getLocalizedString ("UI_TouchScreenKeyboard_Placeholder_001");
				// Opens a single-line, autocorrected keyboard prefilled with the current search
				// word. Update picks up the result.
				m_oKeyboard = TouchScreenKeyboard.Open (inputStr, TouchScreenKeyboardType.Default, true, false, false, false, placeholder);
		}

		/// <summary>
		/// 検索文字入力画面「OK」ボタン
		/// </summary>
		public void OnSearchOk ()
		{
				DRAudioManager.GetInstance ().PlaySE ("system_button_possitive", null);

				// Androidの場合、入力した内容の不安定対策
				URLSchemePlugin.HideKeybord ();

				searchView.transform.localPosition = new Vector3 (0, m_fSearchViewY, 0);
				resetWebViewHeight ();

				if (m_oKeyboard != null) {
						// When there is no keyboard, the previous search word is kept.
						s_strSearchWord = m_oKeyboard.text;
				}
				m_oKeyboard = null;

				if (string.IsNullOrEmpty (s_strSearchWord)) {
						s_strSearchWord = string.Empty;
				}

				// 「#」は不要
				s_strSearchWord = s_strSearchWord.Replace (m_strAttention, string.Empty);

				// The cut happens after m_strAttention is removed; a 25-character entry keeps its
				// first 20 characters.
				if (!string.IsNullOrEmpty (s_strSearchWord) && s_strSearchWord.Length > 20) {
						s_strSearchWord = s_strSearchWord.Substring (0, 20);
				}
				// 検索文字
				updateSearchLabel ();

				// Asks the page to run its own refresh function, which reloads the list using the
				// updated word.
				m_oWebViewController.GetWebViewObj ().EvaluateJS ("refresh();");
		}

		/// <summary>
		/// 検索文字入力画面「CANCEL」ボタン
		/// </summary>
		public void OnSearchClose ()
		{
				DRAudioManager.GetInstance ().PlaySE ("system_button_negative", null);

				// Androidの場合、入力した内容の不安定対策
				URLSchemePlugin.HideKeybord ();

				// The search word is left unchanged; only the keyboard reference, the layout and
				// the web view visibility are reset.
				m_oKeyboard = null;
				searchView.transform.localPosition = new Vector3 (0, m_fSearchViewY, 0);
				m_oWebViewController.SetVisibility (true);
				resetWebViewHeight ();

				// 検索用はただ閉じるだけ
				return;
		}

		/// <summary>
		/// 再表示
		/// </summary>
		public void OnRefresh ()
		{
				if (refresh ()) {
						DRAudioManager.GetInstance ().PlaySE ("system_button_possitive", null);
				}
		}

		/// <summary>
		/// Always returns true, so OnRefresh always plays its sound.
		/// </summary>
		private bool refresh ()
		{
				// Androidの場合、入力した内容の不安定対策
				URLSchemePlugin.HideKeybord ();

				m_oKeyboard = null;
				m_oWebViewController.GetWebViewObj ().EvaluateJS ("refresh();");

				return true;
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public void OnClose ()
		{
				if (_onPressCloseButtonCallback != null) {
						DRAudioManager.GetInstance ().PlaySE ("system_button_negative", null);

						// Clears the focused input before the view is hidden.
						UIInput.selection = null;

						m_oWebViewController.Hide ();	// onPressCloseButtonCallbackで行う処理を適切なタイミングにするため、先にHideしておく

						_onPressCloseButtonCallback ();
				}
		}

		/// <summary>
		/// 画像表示要求を受けた
		/// </summary>
		public void OnImageRecieved (string imageUrl)
		{
				openImage (imageUrl);
		}

		/// <summary>
		/// 画像を表示する
		/// </summary>
		private void openImage (string imageUrl)
		{
				DRAudioManager.GetInstance ().PlaySE ("system_button_possitive", null);

				// Interaction stays off until callbackForWebImageClosede runs when the image view
				// closes.
				setEnableInteraction (false);
				RoomViewController.GetInstance ().AddWebImageView (imageUrl, callbackForWebImageClosede);
		}

		public void callbackForWebImageClosede ()
		{
				setEnableInteraction (true);
		}

		/// <summary>
		/// Both modes show the web view and all four buttons; they differ only in whether firstView
		/// or searchView is active.
		/// </summary>
		private void setMode (Mode mode)
		{
				m_eMode = mode;

				if (m_eMode == Mode.TweetList) {

						m_oWebViewController.SetVisibility (true);
						firstView.SetActive (true);
						searchView.SetActive (false);
						tweetButton.SetActive (true);
						searchButton.SetActive (true);
						refreshButton.SetActive (true);
						cancelButton.SetActive (true);

				} else if (m_eMode == Mode.Search) {

						m_oWebViewController.SetVisibility (true);
						firstView.SetActive (false);
						searchView.SetActive (true);
						tweetButton.SetActive (true);
						searchButton.SetActive (true);
						refreshButton.SetActive (true);
						cancelButton.SetActive (true);
				}
		}

		private void setEnableInteraction (bool isEnabled)
		{
				// Turning interaction off also hides the web view, which is why the keyboard, post
				// and image flows all call this.
				tweetButton.GetComponent<ButtonActions> ().enabled = isEnabled;
				refreshButton.GetComponent<ButtonActions> ().enabled = isEnabled;
				searchButton.GetComponent<ButtonActions> ().enabled = isEnabled;
				cancelButton.GetComponent<ButtonActions> ().enabled = isEnabled;

				if (m_oWebViewController != null) {
						m_oWebViewController.SetVisibility (isEnabled);
				}
		}

		/// <summary>
		/// Unlike setEnableInteraction, this also activates or deactivates the web view's
		/// GameObject.
		/// </summary>
		public void SetWebVisibility (bool flag)
		{
				if (m_oWebViewController != null) {
						m_oWebViewController.SetVisibility (flag);
						m_oWebViewController.gameObject.SetActive (flag);
				}
		}

		private void resetWebViewHeight ()
		{
				// Restores the layout only when m_bResized is set, then clears it, so repeated
				// calls do nothing.
				if (m_bResized) {
						winbg2.height = m_nInitBg2Height;
						m_oWebViewController.SetWebViewBottomMargin (m_nInitWebViewBottom);
						m_bResized = false;
				}
		}

		/// <summary>
		/// viewを削除
		/// </summary>
		private void DestroyView ()
		{
		}

		// パラメータ文字列をDictionaryにして返します。
		// 例）"p=1&p2={}&p3=test"
		private Dictionary<string, string> getParamsAsDict (string paramStr)
		{
				// Splits on '&' and then on '='. For example, "a=1&b&c=x=y" gives {a:1, c:x}: "b"
				// has no '=' and is skipped, and anything after a second '=' is dropped.
				Dictionary<string, string> r = new Dictionary<string, string> ();
				string[] splitedTextArray = paramStr.Split (new char[]{ '&' });
				int count = splitedTextArray.Length;
				for (int i = 0; i < count; i++) {
						string s = splitedTextArray [i];
						string[] keyAndValueArray = s.Split (new char[]{ '=' });
						if (keyAndValueArray.Length >= 2) {
								// A key that appears twice makes Dictionary.Add throw an
								// ArgumentException.
								r.Add (keyAndValueArray [0], keyAndValueArray [1]);
						}
				}
				return r;
		}

		/// <summary>
		/// webviewからunityを見たときの処理
		/// </summary>
		/// <param name="message">URLの#より右</param>
		private void execMessageFromUnityCall (string message)
		{
				// Prefixes are checked in order with StartsWith. The later Replace calls remove
				// every occurrence of the prefix text, not only the leading one.
				if (message.StartsWith ("LOG?")) {
						// ログ出力
						message = message.Replace ("LOG?", string.Empty);
						Debug.Log ("%%% " + message);
						return;

				} else if (message.StartsWith ("requestImageUrl")) {
						// 画像要求
						WebImageView webImageView = RoomViewController.GetInstance ().GetWebImageView ();
						// Nothing happens when no web image view is open.
						if (webImageView != null) {
								webImageView.OnRequestImageUrl ();
						}
						return;

				} else if (message.StartsWith ("setIndicatorOn")) {
						// グルグルして
						m_oWebViewController.GetWebViewObj ().ShowIndicator ();
						return;

				} else if (message.StartsWith ("setIndicatorOff")) {
						// グルグルしてない
						m_oWebViewController.GetWebViewObj ().HideIndicator ();
						return;

				} else if (message.StartsWith ("getTwitterApi")) {
						// Twitter取得
						string response = message.Replace ("getTwitterApi?", string.Empty);
						Dictionary<string, string> responseDic = getParamsAsDict (response);
						string maxId = string.Empty;
						long imaxId;
						if (responseDic.ContainsKey ("max_id")
								&& long.TryParse (responseDic ["max_id"], out imaxId)) {
								// javascriptのmax_idは「以下」の値なので、正しく取得できない
								imaxId--;
								// For example, max_id=1000 requests from 999. max_id=1 gives 0,
								// which leaves maxId empty, so the request is treated as a first
								// page; a value that is missing or not numeric does the same.
								if (imaxId > 0) {
										maxId = imaxId.ToString ();
								}
						}
						exec_getTwitterApi (maxId);
						return;

				} else if (message.StartsWith ("openImage")) {
						// 画像を見せて
						string response = message.Replace ("openImage?", string.Empty);
						Dictionary<string, string> responseDic = getParamsAsDict (response);
						string url = string.Empty;
						// A message without imageUrl still opens the image view, with an empty
						// URL.
						if (responseDic.ContainsKey ("imageUrl")) {
								url = responseDic ["imageUrl"];
						}
						openImage (url);
						return;
				}

				// 何それ
				Debug.LogError ("@@@ UNKNOWN: message=" + message);
		}

		/// <summary>
		/// 呟き検索
		/// </summary>
		private void exec_getTwitterApi (string maxId)
		{
				// An empty maxId means the first page, so the page is told to replace its list;
				// otherwise it appends older tweets.
				if (string.IsNullOrEmpty (maxId)) {
						m_strHeadFlag = "true";
				} else {
						m_strHeadFlag = "false";
				}
				// Any previous search object is unsubscribed and disposed first, so a late reply
				// from it cannot reach these handlers.
				disposeTwitterForAndroid (false);
				m_oTwitter = new MSPTwitter ();
				m_oTwitter.IsSpellTweetSearchTest = DRMasterManager.GetInstance ().IsSpellTweetSearchTest ();
				m_oTwitter.OnSearchAction += OnTwitterSearchForAndroid;
				m_oTwitter.OnErrorAction += OnTwitterErrorForAndroid;
				List<string> list = new List<string> ();
				list.Add (createSearchText (s_strSearchWord));	// 検索文字列は「#」付きのハッシュタグと検索文字
				List<string> lastIds = new List<string> ();
				// One query paired with one last id; the two lists line up by index.
				lastIds.Add (maxId);
				m_oTwitter.Search (list, lastIds, SEARCH_REQUEST_COUNT);
		}

		private void OnTwitterSearchForAndroid (MSPTwitter _twitter, List<TweetTemplate> _results, List<string> _lastIds)
		{
				List<TwitterSearchSpellResultItem> _items = new List<TwitterSearchSpellResultItem> ();
				// Each TweetTemplate is wrapped one-to-one, keeping the order the search returned.
				for (int i = 0; i < _results.Count; i++) {
						TweetTemplate r = _results [i];
						TwitterSearchSpellResultItem item = new TwitterSearchSpellResultItem (r);
						_items.Add (item);
				}
				checkSearchApiResultThenDisp (_items);
		}

		private void OnTwitterErrorForAndroid (MSPTwitter twitter, MSPTwitter.Error error, string message)
		{
				bool isLogOut = false;
				// Init maps to 100, AuthenticateUser to 101, and Search and HomeTimeLine to 102
				// with logout; any other error stays 999. errorCode is always 0.
				int errorType = 999;
				int errorCode = 0;
				switch (error) {
				case MSPTwitter.Error.Init:
						errorType = 100;
						break;
				case MSPTwitter.Error.AuthenticateUser:
						errorType = 101;
						break;
				case MSPTwitter.Error.Search:
				case MSPTwitter.Error.HomeTimeLine:
						errorType = 102;
						isLogOut = true;
						break;
				}
				// For example, a search error on the first page sends
				// "getTweetResultWithError(true, 102, 0);".
				string r = string.Format ("getTweetResultWithError({0}, {1}, {2});", m_strHeadFlag, errorType, errorCode);
				m_oWebViewController.EvaluateJS (r);
				disposeTwitterForAndroid (isLogOut);
		}

		private void disposeTwitterForAndroid (bool isLogOut = false)
		{
				if (m_oTwitter != null) {
						// Handlers are removed before Dispose, so no callback arrives while the
						// object is being torn down.
						m_oTwitter.OnSearchAction -= OnTwitterSearchForAndroid;
						m_oTwitter.OnErrorAction -= OnTwitterErrorForAndroid;
						m_oTwitter.Dispose ();
						if (isLogOut) {
								m_oTwitter.LogOut ();
						}
						m_oTwitter = null;
				}
		}

		/// <summary>
		/// 検索結果があれば表示する
		/// </summary>
		/// <param name="items">スペル情報リスト</param>
		private void checkSearchApiResultThenDisp (List<TwitterSearchSpellResultItem> items)
		{
				// Each tweet becomes a dictionary with fixed keys, which the page reads after the
				// JSON is parsed.
				ArrayList contents = new ArrayList ();
				int count = items.Count;
				for (int i = 0; i < count; i++) {
						TwitterSearchSpellResultItem item = items [i];
						Dictionary<string, string> dic = new Dictionary<string, string> ();
						dic.Add ("id_str", item.id);
						dic.Add ("created_at", item.created_at);
						dic.Add ("text", item.GetEscapedText ());
						dic.Add ("screen_name", item.user_screen_name);
						dic.Add ("profile_image_url", item.user_profile_image_url);
						dic.Add ("media_url", item.media_url);
						// bool.ToString gives "True" or "False" with a capital first letter.
						dic.Add ("is_blocked_user", item.isBlockedUser.ToString ());
						contents.Add (dic);
				}

				string r = string.Empty;
				if (count > 0) {
						string json = ANMiniJSON.Json.Serialize (contents);
						byte[] byteArray = System.Text.Encoding.Default.GetBytes (json);
						json = System.Text.Encoding.UTF8.GetString (byteArray);
						// The JSON is placed inside a single-quoted JavaScript string, so every
						// single quote is escaped first.
						json = json.Replace ("'", "\\'");
						// For example, when paging this produces
						// "getTweetResult(false,'[{...}]');".
						r = string.Format ("getTweetResult({0},'{1}');", m_strHeadFlag, json);
				} else {
						// An empty result still tells the page, along with the head flag, so it
						// can finish its loading state.
						r = string.Format ("getTweetResultWithNothing({0});", m_strHeadFlag);
				}

				m_oWebViewController.EvaluateJS (r);
		}
}
