/*
 * Runs one shared layer of system UI: warning windows, an in-app web view, loading indicators,
 * connection text, banners and a debug label, each built from a prefab as a child of
 * systemUICamera. A static instance, set in Awake and cleared in OnDestroy, is how other code
 * reaches it. Each view is created on first show and kept in a field, so a later show reuses and
 * refills it until a hide destroys or deactivates it. Buttons in the prefabs call back into this
 * object by method name; those handlers check shared state such as m_fBlockTime,
 * maintenanceCheckCount and _isCompleteLoadURL before forwarding a press to the caller's callback.
 */
using System.Collections;
using System;
using UnityEngine;

public class SystemUIController : MonoBehaviour
{
	/// <summary>
	/// Camera whose GameObject is the parent of every view this class creates, so all of them draw
	/// on this camera.
	/// </summary>
	[SerializeField]
	private Camera systemUICamera;

	private WarningWindowView warningWindowView;

	/// <summary>
	/// Caller's action for the warning window button; each ShowWarningWindow call replaces it, even
	/// with null.
	/// </summary>
	private Action warningButtonCallback;

	/// <summary>
	/// Holds the running checking-text coroutine and stays non-null until it ends, so
	/// PlayLoopCheckingText cannot start a second loop.
	/// </summary>
	private IEnumerator loopCheckingTextCoroutine;

	private DRWebView drWebView;

	private WebViewController webViewController;

	private Action<string> webViewButtonCallback;

	private LoadingIndicatorView loadingIndicatorView;

	private ConnectionLoopTextView connectionLoopTextView;

	private GameObject displayNotSupportedtView;

	private BannerView bannerView;

	private GameObject loadingTextObject;

	/// <summary>
	/// Seconds left before a warning button press is accepted; Update counts it down while a
	/// warning window exists.
	/// </summary>
	private float m_fBlockTime;

	/// <summary>
	/// Counts ShowMaintenanceModeWindow calls; a checking-text loop stores the value it started
	/// with and stops once the count has moved on.
	/// </summary>
	private int maintenanceCheckCount;

	/// <summary>
	/// When true, ShowWarningWindow and HideWarningWindow both return at once, so the current
	/// window state stays as it is.
	/// </summary>
	private bool doNotOpenAndCloseWarningWindow;
	private UILabel _debugInfoLabel;

	/// <summary>
	/// Turns true only after the web view has been asked to load a URL, or after LoadURL gave up;
	/// IsShowWebView returns false until then, so web view button presses are ignored while
	/// loading.
	/// </summary>
	private bool _isCompleteLoadURL;

	/// <summary>
	/// Button name sent to webViewButtonCallback when Escape is pressed; null or empty turns Escape
	/// off for the web view.
	/// </summary>
	private string _pressBackKeyTarget;

 	private static SystemUIController instance;

	// Debug用
	public void SetDoNotOpenAndCloseWarningWindow(bool flag)
	{
		this.doNotOpenAndCloseWarningWindow = flag;
	}

	/// <summary>
	/// Registers this component as the shared instance; a later Awake on another copy would replace
	/// it.
	/// </summary>
	private void Awake()
	{
 		instance = this;
	}

	/// <summary>
	/// The block timer only runs down while a warning window exists. Escape is forwarded as a web
	/// view button press only when the page has finished loading and a back target and callback are
	/// both set.
	/// </summary>
	private void Update()
	{
		if (this.warningWindowView != null && this.m_fBlockTime > 0f)
		{
			this.m_fBlockTime -= Time.deltaTime;
		}

		if (Input.GetKeyDown(KeyCode.Escape) && this.webViewController != null && this.IsShowWebView() && !string.IsNullOrEmpty(this._pressBackKeyTarget) && this.webViewButtonCallback != null)
		{
			this.webViewButtonCallback(this._pressBackKeyTarget);
		}
	}

	public static SystemUIController GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Creates the window on first use and refills it on each call. An empty description or button
	/// text hides that element instead of showing blank text. Each call resets the 0.8 second press
	/// block; at 60 frames per second that is roughly 48 frames during which
	/// OnPressWarningWindowButton drops presses. targetFunctionName names the method on this object
	/// that the window button calls, which lets the update window use its own handler.
	/// </summary>
	public void ShowWarningWindow(string description, string buttonText, string ssAnimName, Action callback, string targetFunctionName = "OnPressWarningWindowButton")
	{
		if (this.doNotOpenAndCloseWarningWindow)
		{
			return;
		}

		Debug.Log("SystemUIController ShowWarningWindow description:" + description + " buttonText:" + buttonText + " ssAnimName:" + ssAnimName);

		this.warningButtonCallback = callback;
		UnityEngine.Object original;
		GameObject gameObject;
		// 生成
		if (this.warningWindowView == null)
		{
			original = ((FileUtility.LoadResource("Prefabs/Common/WarningWindow")) as GameObject);
			gameObject = (NGUITools.AddChild(this.systemUICamera.gameObject, (GameObject)original));
			this.warningWindowView = (gameObject.GetComponent<WarningWindowView>());
		}
		if (!string.IsNullOrEmpty(description))
		{
			this.warningWindowView.SetActiveDescriptionText(true);
			this.warningWindowView.SetDescriptionText(description);
		}
		else
		{
			this.warningWindowView.SetActiveDescriptionText(false);
		}
		if (!string.IsNullOrEmpty(buttonText))
		{
			this.warningWindowView.SetActiveWindowButton(true);
			this.warningWindowView.SetWindowButtonText(buttonText);
		}
		else
		{
			this.warningWindowView.SetActiveWindowButton(false);
		}
		string sSObjectName = this.warningWindowView.GetSSObjectName();
		// Builds the animation object only when the window has none, so a reused window keeps the
		// one it already has.
		if (string.IsNullOrEmpty(sSObjectName))
		{
			this.warningWindowView.CreateSSObject("Warning00");
		}
		this.warningWindowView.PlayAnimation(ssAnimName);
		this.warningWindowView.SetWindowButtonMessageTarget(base.gameObject, targetFunctionName);
		// Support page taps are turned off on every show; ShowFraudWindow turns them back on
		// afterwards.
		this.warningWindowView.SetTapEnableForSupportPage(false);
		this.m_fBlockTime = 0.8f; 
	}

	public void HideWarningWindow()
	{
		if (this.doNotOpenAndCloseWarningWindow)
		{
			return;
		}

		if (this.warningWindowView != null)
		{
			Debug.Log("SystemUIController HideWarningWindow");

			UnityEngine.Object.Destroy(this.warningWindowView.gameObject);
			this.warningWindowView = null;
		}
	}

	public bool IsShowWarningWindow()
	{
		return this.warningWindowView != null;
	}

	/// <summary>
	/// Called by name from the window button. It drops presses during the block time after a show,
	/// so a tap that was meant for an earlier screen does not close the new window at once.
	/// </summary>
	private void OnPressWarningWindowButton()
	{
		// blockされているか
		if (this.m_fBlockTime > 0f)
		{
			return;
		}

		// ボタン押下
		if (this.warningButtonCallback != null)
		{
			this.warningButtonCallback();
		}
	}

	#region Public method

	/// <summary>
	/// The button reads as reload on the title screen and as return to title elsewhere. Counting
	/// the call here stops any checking-text loop started for an earlier maintenance window.
	/// </summary>
	public void ShowMaintenanceModeWindow(string finishDateStr, bool isTitle, Action callback)
	{
		string description = string.Format("{0}\n{1}", LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_Maintenance_000", false), finishDateStr);
		string buttonKey;
		if (isTitle)
		{
			buttonKey = "WarningWindowButton_Reload";
		}
		else
		{
			buttonKey = "WarningWindowButton_ReturnToTitle";
		}
		string buttonText = LocalizedStringManager.GetInstance().getLocalizedString(buttonKey, false);
		string ssAnimName = "InMaintenance";
		this.ShowWarningWindow(description, buttonText, ssAnimName, callback, "OnPressWarningWindowButton");
		this.maintenanceCheckCount++;
	}

	/// <summary>
	/// Does nothing without a warning window or while a loop is already running, so repeated calls
	/// never stack coroutines.
	/// </summary>
	public void PlayLoopCheckingText()
	{
		if (this.warningWindowView == null)
		{
			return;
		}

		if (this.loopCheckingTextCoroutine != null)
		{
			return;
		}

		this.loopCheckingTextCoroutine = this.ExecuteShowLoopCheckingText();
		base.StartCoroutine(this.loopCheckingTextCoroutine);
	}

	/// <summary>
	/// Every 0.5 seconds shows the next text in the cycle WarningWindow_Checking_000 to _004, then
	/// back to 000; for example count 4 shows _004, becomes 5 and is reset to 0. It also hides the
	/// window button. When the window is gone or another maintenance window has been shown, it runs
	/// one more wait and then clears the field, which lets a new loop start.
	/// </summary>
	private IEnumerator ExecuteShowLoopCheckingText()
	{
		float interval = 0.5f;
		int maxCount = 5;
		int count = 0;
		int myId = this.maintenanceCheckCount;
		bool isFinish = false;
		this.warningWindowView.SetActiveWindowButton(false);
		while (!isFinish)
		{
			if (this.warningWindowView == null || myId != this.maintenanceCheckCount)
			{
				isFinish = true;
			}
			else
			{
				string key = "WarningWindow_Checking_" + count.ToString("D3");
				this.warningWindowView.SetDescriptionText(LocalizedStringManager.GetInstance().getLocalizedString(key, false));
			}
			count++;
			if (count >= maxCount)
			{
				count = 0;
			}
			yield return new WaitForSeconds(interval);
		}
		this.loopCheckingTextCoroutine = null;
		yield break;
	}

	/// <summary>
	/// Stops the loop and hides the description. If the window is already gone it returns early and
	/// leaves the field set; the coroutine clears the field itself on its next tick.
	/// </summary>
	public void StopLoopCheckingText()
	{
		if (this.warningWindowView == null)
		{
			return;
		}

		if (this.loopCheckingTextCoroutine == null)
		{
			return;
		}

		base.StopCoroutine(this.loopCheckingTextCoroutine);
		this.warningWindowView.SetActiveDescriptionText(false);
		this.loopCheckingTextCoroutine = null;
	}

	/// <summary>
	/// Passes no callback. The button is sent to OnPresUpdateRequestWindowButton instead of the
	/// shared handler.
	/// </summary>
	public void ShowUpdateRequestWindow(string versionStr)
	{
		string description = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_UpdateRequest_000_Android", false), versionStr);
		string buttonText = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindowButton_Update", false);
		string ssAnimName = "UpdateRequest";
		Action callback = null;
		this.ShowWarningWindow(description, buttonText, ssAnimName, callback, "OnPresUpdateRequestWindowButton");
	}

	/// <summary>
	/// Opens the application URL taken from the localized table, or closes the window when that
	/// entry is empty. This handler does not read m_fBlockTime, so it acts on the first press.
	/// </summary>
	private void OnPresUpdateRequestWindowButton()
	{
		string localizedString = LocalizedStringManager.GetInstance().getLocalizedString("ApplicationURL_Android", false);
		if (!string.IsNullOrEmpty(localizedString))
		{
			Application.OpenURL(localizedString);
		}
		else
		{
			this.HideWarningWindow();
		}
	}

	/// <summary>
	/// A non-empty errorCode is added below the text; for example "E1" adds "\n\ncode:E1".
	/// </summary>
	public void ShowSaveDataErrorWindow(Action callback, string errorCode = null)
	{
		string description = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_SaveDataError_001", true);
		string buttonText = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_SaveDataError_002", true);
		string ssAnimName = "ConnectionOff";
		if (!string.IsNullOrEmpty(errorCode))
		{
			description = description + "\n\ncode:" + errorCode;
		}
		this.ShowWarningWindow(description, buttonText, ssAnimName, callback, "OnPressWarningWindowButton");
	}


	public void ShowConnectionErrorWindow(Action callback, string errorMessage = null)
	{
		string description = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_ConnectionError_000_ver120", false);
		string buttonText = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindowButton_Retry", false);
		string ssAnimName = "ConnectionOff";
		// The message "DL_FILE_SAVE_ERROR" swaps in a different localized description and is
		// cleared, so that raw code is not added to the text shown.
		if (!string.IsNullOrEmpty(errorMessage) && errorMessage.Equals("DL_FILE_SAVE_ERROR"))
		{
			description = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_ConnectionError_004_Android", false);
			errorMessage = string.Empty;
		}

		if (!string.IsNullOrEmpty(errorMessage))
		{
			description = description + "\n\n" + errorMessage;
		}
		this.ShowWarningWindow(description, buttonText, ssAnimName, callback, "OnPressWarningWindowButton");
	}

	public void ShowCountryCodeErrorWindow(Action callback, string errorMessage = null)
	{
		string description = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_CountryCodeError_000", false);
		string buttonText = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindowButton_Retry", false);
		string ssAnimName = "ConnectionOff";
		if (!string.IsNullOrEmpty(errorMessage))
		{
			description = description + "\n\n" + errorMessage;
		}
		this.ShowWarningWindow(description, buttonText, ssAnimName, callback, "OnPressWarningWindowButton");
	}

	/// <summary>
	/// On the title screen the button text is null, so the window shows no button and its callback
	/// cannot be reached through it.
	/// </summary>
	public void ShowFraudWindow(bool isTitle, Action callback)
	{
		string description = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_Fraud_000", false);
		string buttonText = (!isTitle) ? LocalizedStringManager.GetInstance().getLocalizedString("WarningWindowButton_ReturnToTitle", false) : null;
		string ssAnimName = "GameDataUnmatch";
		this.ShowWarningWindow(description, buttonText, ssAnimName, callback, "OnPressWarningWindowButton");

		// Must run after ShowWarningWindow, which turns support page taps off on every show.
		this.SetFraudWindowEnable();
	}

	public void SetFraudWindowEnable()
	{
		if ( this.warningWindowView != null )
		{
			this.warningWindowView.SetTapEnableForSupportPage( true ) ;
		}
	}

	public void ShowDeviceBlockWindow(Action callback)
	{
		string description = LocalizedStringManager.GetInstance().getLocalizedString("UI_DeviceAlert_001", false);
		string ssAnimName = "ConnectionOff";
		// A null button text hides the button, so this window offers no press that reaches the
		// callback.
		this.ShowWarningWindow(description, null, ssAnimName, callback, "OnPressWarningWindowButton");
	}

	public void ShowPresentWindow(string date, string reason, string itemName, int itemCount, Action callback)
	{
		string description;

		// More than one item uses the Multi format with the count as {3}; a count of 1, 0 or less
		// uses the Mono format with only date, reason and item name.
		if (itemCount > 1)
		{
			description = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_Present_000_Multi", false), new System.String[]{
			        date,
			        reason,
			        itemName,
				itemCount.ToString()});
		}
		else
		{
			description = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_Present_000_Mono", false), date, reason, itemName);
		}
		string buttonText = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindowButton_OK", false);
		string ssAnimName = "Present";
		this.ShowWarningWindow(description, buttonText, ssAnimName, callback, "OnPressWarningWindowButton");
	}

	public void ShowApologyWindow(string date, string reason, string itemName, int itemCount, Action callback)
	{
		string description;
		if (itemCount > 1)
		{
			description = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_Apology_000_Multi", false), new System.String[]{date, reason, itemName, itemCount.ToString()});
		}
		else
		{
			description = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_Apology_000_Mono", false), date, reason, itemName);
		}
		string buttonText = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindowButton_OK", false);
		string ssAnimName = "Support";
		this.ShowWarningWindow(description, buttonText, ssAnimName, callback, "OnPressWarningWindowButton");
	}

	/// <summary>
	/// The first call creates the web view and sets delay to one frame's deltaTime, so the new view
	/// gets that long before margins are set and the URL loads. Later calls reactivate the existing
	/// view with no delay. _isCompleteLoadURL is reset first so button presses are ignored until
	/// the new page is loading.
	/// </summary>
	public void ShowWebView(string url, string topText, bool isCancelButtonActive, string leftButtonText, string centerButtonText, string rightButtonText, bool isActiveAgreementRoot, string agreementText, string agreementButtonText, Action<string> pressButtonCallback, Action<WebViewEventContext> callbackPressURL, Action<WebViewEventContext> callbackFailLoad, WebViewController.eType type, string backKeyTarget = null)
	{
		float delay = 0f;
		this._isCompleteLoadURL = false;
		if (this.drWebView == null)
		{
			UnityEngine.Object original = FileUtility.LoadResource("Prefabs/Common/WebViewWIndow") as GameObject;
			GameObject gameObject = NGUITools.AddChild(this.systemUICamera.gameObject, (GameObject)original);
			this.drWebView = gameObject.GetComponent<DRWebView>();
			this.webViewController = gameObject.GetComponent<WebViewController>();
			this.webViewController.TargetCamera = this.systemUICamera;
			delay = Time.deltaTime;
		}
		else
		{
			this.webViewController.gameObject.SetActive(true);
		}
		// StartCoroutine runs DelayShowWebView up to its first yield before returning, so its
		// button setup is already done when this method returns.
		base.StartCoroutine(this.DelayShowWebView(url, topText, isCancelButtonActive, leftButtonText, centerButtonText, rightButtonText, isActiveAgreementRoot, agreementText, agreementButtonText, pressButtonCallback, callbackPressURL, callbackFailLoad, type, delay, backKeyTarget));
	}

	/// <summary>
	/// Every show rebinds all six button targets and both URL callbacks, so settings left by an
	/// earlier show do not carry over. Empty label text hides the matching left, center or right
	/// button.
	/// </summary>
	private IEnumerator DelayShowWebView(string url, string topText, bool isCancelButtonActive, string leftButtonText, string centerButtonText, string rightButtonText, bool isActiveAgreementRoot, string agreementText, string agreementButtonText, Action<string> pressButtonCallback, Action<WebViewEventContext> callbackPressURL, Action<WebViewEventContext> callbackFailLoad, WebViewController.eType type, float delay, string backKeyTarget = null)
	{
		this.webViewController.SetScrollable( true ) ;
		this.webViewButtonCallback = pressButtonCallback;
		this._pressBackKeyTarget = backKeyTarget;
		drWebView.SetCancelButtonMessageTarget(base.gameObject, "OnPressCancelButtonCallback");
		drWebView.SetLeftButtonMessageTarget(base.gameObject, "OnPressLeftButtonCallback");
		drWebView.SetCenterButtonMessageTarget(base.gameObject, "OnPressCenterButtonCallback");
		drWebView.SetRightButtonMessageTarget(base.gameObject, "OnPressRightButtonCallback");
		drWebView.SetAgreementButtonMessageTarget(base.gameObject, "OnPressShowAgreementButtonCallback");
		drWebView.SetGoTwitterButtonMessageTarget(base.gameObject, "OnPressGoTwitterButtonCallback");


		webViewController.callbackPressURL = callbackPressURL;
		webViewController.callbackFailLoad = callbackFailLoad;

		drWebView.SetTopTitleLabelText(topText);
		drWebView.SetActiveCancelButton(isCancelButtonActive);
		if (string.IsNullOrEmpty(leftButtonText))
		{
			drWebView.SetActiveLeftButton(false);
		}
		else
		{
			drWebView.SetActiveLeftButton(true);
			drWebView.SetLeftButtonLabelText(leftButtonText);
		}
		if (string.IsNullOrEmpty(centerButtonText))
		{
			drWebView.SetActiveCenterButton(false);
		}
		else
		{
			drWebView.SetActiveCenterButton(true);
			drWebView.SetCenterButtonLabelText(centerButtonText);
		}
		if (string.IsNullOrEmpty(rightButtonText))
		{
			drWebView.SetActiveRightButton(false);
		}
		else
		{
			drWebView.SetActiveRightButton(true);
			drWebView.SetRightButtonLabelText(rightButtonText);
		}
		drWebView.SetActiveAgreementRoot(isActiveAgreementRoot);
		drWebView.SetAgreementLabelText(agreementText);
		yield return new WaitForSeconds(delay);
		webViewController.SetWebViewMargins(type);
		LoadURL(url);
		yield break;
	}

	/// <summary>
	/// Deactivates the view and clears its page but keeps the objects for the next ShowWebView.
	/// Clearing the back target turns off Escape handling.
	/// </summary>
	public void HideWebView()
	{
		if (this.webViewController != null)
		{
			this.webViewController.SetVisibility(false);
			this.webViewController.gameObject.SetActive(false);
			this.webViewController.ClearContent();
			this.drWebView.ResetAgreementSpriteStudio();
			this._pressBackKeyTarget = null;
		}
	}

	/// <summary>
	/// Requires the controller, an active GameObject, a visible web view and a finished load
	/// request; any one of them missing gives false.
	/// </summary>
	public bool IsShowWebView()
	{
		return this.webViewController != null && this.webViewController.gameObject.activeSelf && this.webViewController.IsVisible() && this._isCompleteLoadURL;
	}

	/// <summary>
	/// With no controller or an empty URL it still sets _isCompleteLoadURL and logs an error, so
	/// the view's buttons keep working on a page that never loads.
	/// </summary>
	public void LoadURL(string url)
	{
		if (this.webViewController != null && !string.IsNullOrEmpty(url))
		{
			this.webViewController.SetVisibility(true);
			this.StartCoroutine(this.DelayLoadURL(url));
		}
		else
		{
			this._isCompleteLoadURL = true;
			Debug.LogError("SystemUIController LoadURL (webViewController != null):" + (this.webViewController != null) + " !string.IsNullOrEmpty(url)" + !string.IsNullOrEmpty(url));
		}
	}

	/// <summary>
	/// Waits one frame's worth of seconds after visibility is turned on before loading, then marks
	/// the load as complete.
	/// </summary>
	private IEnumerator DelayLoadURL(string url)
	{
		yield return new WaitForSeconds(Time.deltaTime);
		this.webViewController.ShowWithURL(url, null, false);
		this._isCompleteLoadURL = true;
		yield break;
	}

	/// <summary>
	/// Escape is mapped to "Cancel". The lines after ShowWebView override the setup it just ran:
	/// the center button is rerouted to return to the agreement text, and only the left and right
	/// buttons stay visible.
	/// </summary>
	public void ShowAgreement(Action<string> pressButtonCallback, Action<WebViewEventContext> callbackPressURL, Action<WebViewEventContext> callbackFailLoad)
	{
		string url = ServerInfo.WebViewAgreementURL;
		string topText = LocalizedStringManager.GetInstance().getLocalizedString("WebView_Title_Agreement", false);
		string leftButtonText = LocalizedStringManager.GetInstance().getLocalizedString("WebView_LeftButtonText_Agreement", false);
		string centerButtonText = LocalizedStringManager.GetInstance().getLocalizedString("WebView_CenterButtonText_Agreement", false);
		string rightButtonText = LocalizedStringManager.GetInstance().getLocalizedString("WebView_RightButtonText_Agreement", false);
		string agreementText = LocalizedStringManager.GetInstance().getLocalizedString("WebView_Description_Agreement", false);
		string agreementButtonText = LocalizedStringManager.GetInstance().getLocalizedString("WebView_NextButtonText_Agreement", false);
		this.ShowWebView(url, topText, false, leftButtonText, centerButtonText, rightButtonText, true, agreementText, agreementButtonText, pressButtonCallback, callbackPressURL, callbackFailLoad, WebViewController.eType.Agreement, "Cancel");
		this.drWebView.SetAgreementSpriteStudio();
		this.drWebView.SetCenterButtonMessageTarget(base.gameObject, "OnPressHideAgreementButtonCallback");
		this.drWebView.SetActiveLeftButton(true);
		this.drWebView.SetActiveRightButton(true);
		this.drWebView.SetActiveCenterButton(false);
		this.drWebView.SetActiveGoTwitterrButton(false);
	}

	/// <summary>
	/// Escape gets no target here, so only the on-screen cancel button closes the view. The
	/// GoTwitter button is shown or hidden by a flag from master data.
	/// </summary>
	public void ShowAnnouncement(Action<string> pressButtonCallback, Action<WebViewEventContext> callbackPressURL, Action<WebViewEventContext> callbackFailLoad)
	{
		string url = ServerInfo.WebViewAnnouncementURL;
		string topText = LocalizedStringManager.GetInstance().getLocalizedString("WebView_Title_Announcement", false);
		this.ShowWebView(url, topText, true, null, null, null, false, null, null, pressButtonCallback, callbackPressURL, callbackFailLoad, WebViewController.eType.Announcement, null);
		this.drWebView.SetActiveLeftButton(false);
		this.drWebView.SetActiveRightButton(false);
		this.drWebView.SetActiveCenterButton(false);
		bool isJumpButtonToOfficialTwitter = DRMasterManager.GetInstance().GetMasterData().isJumpButtonToOfficialTwitter;
		this.drWebView.SetActiveGoTwitterrButton(isJumpButtonToOfficialTwitter);
	}

	#endregion

	#region Webpage button callback

	/// <summary>
	/// Like each button handler below, it forwards a fixed name to the caller's callback only while
	/// IsShowWebView is true. This one alone plays a negative button sound.
	/// </summary>
	private void OnPressCancelButtonCallback()
	{
		Debug.Log("SystemUIController OnPressCancelButtonCallback IsShowWebView():" + this.IsShowWebView());
		if (this.webViewButtonCallback != null && this.IsShowWebView())
		{
			DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
			this.webViewButtonCallback("Cancel");
		}
	}

	private void OnPressLeftButtonCallback()
	{
		Debug.Log("SystemUIController OnPressLeftButtonCallback IsShowWebView():" + this.IsShowWebView());
		if (this.webViewButtonCallback != null && this.IsShowWebView())
		{
			this.webViewButtonCallback("Left");
		}
	}

	private void OnPressCenterButtonCallback()
	{
		Debug.Log("SystemUIController OnPressCenterButtonCallback IsShowWebView():" + this.IsShowWebView());
		if (this.webViewButtonCallback != null && this.IsShowWebView())
		{
			this.webViewButtonCallback("Center");
		}
	}

	private void OnPressRightButtonCallback()
	{
		Debug.Log("SystemUIController OnPressRightButtonCallback IsShowWebView():" + this.IsShowWebView());
		if (this.webViewButtonCallback != null && this.IsShowWebView())
		{
			this.webViewButtonCallback("Right");
		}
	}

	private void OnPressGoTwitterButtonCallback()
	{
		Debug.Log("SystemUIController OnPressGoTwitterButtonCallback IsShowWebView():" + this.IsShowWebView());
		if (this.webViewButtonCallback != null && this.IsShowWebView())
		{
			this.webViewButtonCallback("GoTwitter");
		}
	}

	/// <summary>
	/// Switches from the agreement text to the agreement page with only the center button shown. It
	/// loads the page directly and does not change _isCompleteLoadURL.
	/// </summary>
	private void OnPressShowAgreementButtonCallback()
	{
		this.drWebView.SetActiveAgreementRoot(false);
		this.webViewController.SetVisibility(true);
		this.webViewController.ShowWithURL(ServerInfo.WebViewAgreementURL, null, false);
		this.drWebView.SetActiveLeftButton(false);
		this.drWebView.SetActiveRightButton(false);
		this.drWebView.SetActiveCenterButton(true);
		this.drWebView.SetActiveGoTwitterrButton(false);
	}

	/// <summary>
	/// Reverses OnPressShowAgreementButtonCallback: the agreement text and the left and right
	/// buttons come back, and the page is hidden but not cleared.
	/// </summary>
	private void OnPressHideAgreementButtonCallback()
	{
		this.drWebView.SetActiveAgreementRoot(true);
		this.webViewController.SetVisibility(false);
		this.drWebView.SetActiveLeftButton(true);
		this.drWebView.SetActiveRightButton(true);
		this.drWebView.SetActiveCenterButton(false);
		this.drWebView.SetActiveGoTwitterrButton(false);
	}

	#endregion

	#region LoadingIndicator

	/// <summary>
	/// When first created while a warning window exists, the indicator is placed inside that window
	/// at its local origin; otherwise it sits on the system camera. The parent is chosen only on
	/// creation. A negative val hides the slider, and empty text or percent hides that label.
	/// </summary>
	public void ShowLoadingIndicator(float val, string text, string percent)
	{
		if (this.loadingIndicatorView == null)
		{
			UnityEngine.Object original = FileUtility.LoadResource("Prefabs/Common/LoadingIndicator") as GameObject;
			GameObject parent = (this.warningWindowView == null) ? this.systemUICamera.gameObject : this.warningWindowView.GetLoadingIndicatorParent();
			GameObject gameObject = NGUITools.AddChild(parent, (GameObject)original);
			if (this.warningWindowView != null)
			{
				gameObject.transform.localPosition = Vector3.zero;
			}
			this.loadingIndicatorView = gameObject.GetComponent<LoadingIndicatorView>();
		}
		if (val >= 0f)
		{
			this.loadingIndicatorView.SetActiveSlider(true);
			this.loadingIndicatorView.SetSliderValue(val);
		}
		else
		{
			this.loadingIndicatorView.SetActiveSlider(false);
		}
		if (!string.IsNullOrEmpty(text))
		{
			this.loadingIndicatorView.SetActiveTextLabel(true);
			this.loadingIndicatorView.SetText(text);
		}
		else
		{
			this.loadingIndicatorView.SetActiveTextLabel(false);
		}
		if (!string.IsNullOrEmpty(percent))
		{
			this.loadingIndicatorView.SetActivePercentageLabel(true);
			this.loadingIndicatorView.SetPercentage(percent);
		}
		else
		{
			this.loadingIndicatorView.SetActivePercentageLabel(false);
		}
	}

	public void HideLoadingIndicator()
	{
		if (this.loadingIndicatorView != null)
		{
			UnityEngine.Object.Destroy(this.loadingIndicatorView.gameObject);
			this.loadingIndicatorView = null;
		}
	}

	/// <summary>
	/// Both indicator setters do nothing when no indicator is shown, so their values are not kept
	/// for a later show.
	/// </summary>
	public void SetIndicatorAssetBundleCode(string strABC)
	{
		if (this.loadingIndicatorView != null)
		{
			this.loadingIndicatorView.SetAssetBundleCode(strABC);
		}
	}

	public void SetIndicatorAlertLabelText(string text)
	{
		if (this.loadingIndicatorView != null)
		{
			this.loadingIndicatorView.SetAlertLabelText(text);
		}
	}

	#endregion

	/// <summary>
	/// Returns at once if the loading text already exists. The prefab is scaled five times in every
	/// axis after it is added.
	/// </summary>
	public void ShowLoadingText()
	{
		if (this.loadingTextObject != null)
		{
			return;
		}

		UnityEngine.Object original = FileUtility.LoadResource("Prefabs/Common/Loading") as GameObject;
		this.loadingTextObject = NGUITools.AddChild(this.systemUICamera.gameObject, (GameObject)original);
		Vector3 localScale = new Vector3(5f, 5f, 5f);
		this.loadingTextObject.transform.localScale = localScale;
	}

	public void HideLoadingText()
	{
		if (this.loadingTextObject != null)
		{
			UnityEngine.Object.Destroy(this.loadingTextObject);
			this.loadingTextObject = null;
		}
	}

	#region DisplayNotSupported

	/// <summary>
	/// Creates the view only once. If it exists but was deactivated through
	/// SetActiveDisplayNotSupported, this call leaves it inactive.
	/// </summary>
	public void ShowDisplayNotSupported()
	{
		if (this.displayNotSupportedtView == null)
		{
			UnityEngine.Object original = FileUtility.LoadResource("Prefabs/Room/DisplayNotSupported") as GameObject;
			this.displayNotSupportedtView = NGUITools.AddChild(this.systemUICamera.gameObject, (GameObject)original);
		}
	}

	/// <summary>
	/// Counts as shown only when the object exists and is active itself.
	/// </summary>
	public bool IsShowDisplayNotSupported()
	{
		return !(this.displayNotSupportedtView == null) && this.displayNotSupportedtView.activeSelf;
	}

	public void SetActiveDisplayNotSupported(bool isActive)
	{
		if (this.displayNotSupportedtView != null)
		{
			this.displayNotSupportedtView.SetActive(isActive);
		}
	}

	#endregion

	/// <summary>
	/// Reuses the existing view but resets text, start time and connect type on every call.
	/// </summary>
	public void ShowConnectionLoopText(ConnectionLoopTextView.eConnectType connectType, string text = "", float initialTime = 0f)
	{
		if (this.connectionLoopTextView == null)
		{
			UnityEngine.Object original = FileUtility.LoadResource("Prefabs/Common/ConnectionLoopText") as GameObject;
			GameObject gameObject = NGUITools.AddChild(this.systemUICamera.gameObject, (GameObject)original);
			this.connectionLoopTextView = gameObject.GetComponent<ConnectionLoopTextView>();
		}
		this.connectionLoopTextView.SetTextLabel(text);
		this.connectionLoopTextView.SetInitialTime(initialTime);
		this.connectionLoopTextView.SetConnectType(connectType);
	}

	public void HideConnectionLoopText()
	{
		if (this.connectionLoopTextView != null)
		{
			UnityEngine.Object.Destroy(this.connectionLoopTextView.gameObject);
			this.connectionLoopTextView = null;
		}
	}

	public bool IsShowConnectionLoopText()
	{
		return this.connectionLoopTextView != null;
	}

	/// <summary>
	/// Plays the sound first, then cancels and destroys any banner already showing, so only the
	/// newest banner remains.
	/// </summary>
	public void ShowBannerRequest(string text, string se, float time)
	{
		if (!string.IsNullOrEmpty(se))
		{
			DRAudioManager.GetInstance().PlaySE(se, null);
		}
		if (this.bannerView != null)
		{
			this.bannerView.Cancel();
			UnityEngine.Object.Destroy(this.bannerView.gameObject);
		}
		UnityEngine.Object original = FileUtility.LoadResource("Prefabs/Common/Banner") as GameObject;
		GameObject gameObject = NGUITools.AddChild(this.systemUICamera.gameObject, (GameObject)original);
		this.bannerView = gameObject.GetComponent<BannerView>();
		this.bannerView.Show(text, time);
	}

	/// <summary>
	/// Creates the label from its prefab once, then updates text and local position on every call.
	/// </summary>
	public void ShowDebugInfoLabel(string text, Vector2 position)
	{
		if (this._debugInfoLabel == null)
		{
			GameObject original = FileUtility.LoadResource("Prefabs/Debug/DebugInfoLabel") as GameObject;
			GameObject gameObject = NGUITools.AddChild(this.systemUICamera.gameObject, original);
			this._debugInfoLabel = gameObject.GetComponentInChildren<UILabel>();
		}
		this._debugInfoLabel.text = text;
		this._debugInfoLabel.transform.localPosition = position;
	}

	/// <summary>
	/// Destroys the label's parent object so the whole prefab instance goes, not just the label
	/// component.
	/// </summary>
	public void RemoveDebugInfoLabel()
	{
		if (this._debugInfoLabel != null)
		{
			Destroy(this._debugInfoLabel.transform.parent.gameObject);
			this._debugInfoLabel = null;
		}
	}

	/// <summary>
	/// Drops the view references and clears the static instance, so GetInstance returns null once
	/// this object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		this.warningWindowView = null;
		this.drWebView = null;
		this.webViewController = null;
		this.loadingIndicatorView = null;
		this.loadingTextObject = null;
		this.connectionLoopTextView = null;
		this.bannerView = null;

		instance = null;
	}
}
