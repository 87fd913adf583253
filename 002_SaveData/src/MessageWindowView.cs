/*
 * Drives a dialog box built from NGUI labels and a set of prefab windows, choosing which window,
 * hint and arrow to show by one shared index. Text goes in through UpdateText,
 * UpdateSelectWindowText, UpdateItemSelectWindowText or UpdateMultiSelectWindowText, which pass it
 * to typoEffect and then switch the window. Whichever index was set last is what GetWinWidth,
 * GetWinHeight, HideNextArrow and the button enablers act on. Choice lists are built by
 * UpdateMultiSelectView from a template button, and presses come back through the yes, no and
 * select delegates or the device back key. The select delegate and sound flag must be assigned
 * before the choice view is built, because each button takes them when it is created.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageWindowView : MonoBehaviour {
	/// <summary>
	/// Index into windows, hints and arrows alike; UpdateText sets it from the line count, the
	/// select view uses 4 and the item view 5.
	/// </summary>
	protected int _currentWin;
	public UILabel lb;
	public UILabel lbYesNo;
	public UILabel lbMultiSelect;
	public UILabel lbItemName;
	public UILabel lbItemDesc;
	public UILabel lbUseCount;
	public UnityEngine.GameObject[] windows;
	public UnityEngine.GameObject[] hints;
	public UnityEngine.GameObject[] arrows;
	public UnityEngine.GameObject multiSelectWindow;
	public UnityEngine.GameObject multiSelectBtn;
	public UnityEngine.GameObject multiSelectBtnContainer;
	public UnityEngine.GameObject multiSelectParentWin;
	public UnityEngine.GameObject multiSelectParentTxt;
	/// <summary>
	/// Vertical step in pixels between stacked choice buttons.
	/// </summary>
	private int multiSelectBtnY = 28;
	public UnityEngine.GameObject taparea;
	public UnityEngine.GameObject itemContainer;
	public int additionalY;
	/// <summary>
	/// Last height read by GetWinHeight, returned again when the current window has no sprites.
	/// </summary>
	private int _currentHeight;
	
	private bool _isDisableTapArea;
	private bool _enabledDeviceBackKey;
	/// <summary>
	/// Position in the created choice buttons that the back key presses; -1 means none.
	/// </summary>
	private int _deviceBackKeyIndex = -1;
	private bool _isSkipLuaCommand;
	private string _targetActorName;
	private bool _isAlignCenter;
	
	public bool hasSelectSound;
	
	public string winPosition   = "bottom";
	
	/// <summary>
	/// Cleared by HideWindowBg; while false, UpdateText hides every window instead of picking one
	/// by line count.
	/// </summary>
	protected bool _hasWindowBg = true;
	
	public MessageWindowTypoEffect typoEffect;
	public DialogUIController dialogUI;
	
	public System.Action didPressYesDelegate;
	public System.Action didPressNoDelegate;
	public System.Action<int> didPressSelectDelegate;
	
	/// <summary>
	/// Measured width of each choice label plus padding, sorted later to find the widest button.
	/// </summary>
	private List<int> _menuNameLens = new List<int>();
	/// <summary>
	/// Entry i here is the button object whose MultiSelectBtns component is entry i of _mBtns.
	/// </summary>
	private List<GameObject> _gBtns = new List<GameObject>();
	private List<MultiSelectBtns> _mBtns = new List<MultiSelectBtns>();
	
	#region local define
	public bool enabledDeviceBackKey {
		get { return _enabledDeviceBackKey; }
		set { _enabledDeviceBackKey = value; }
	}
	public int deviceBackKeyIndex {
		get { return _deviceBackKeyIndex; }
		set { _deviceBackKeyIndex = value; }
	}
	
	public bool isSkipLuaCommand {
		get { return _isSkipLuaCommand; }
		set { _isSkipLuaCommand = value; }
	}
	
	public string targetActorName {
		get { return _targetActorName; }
		set { _targetActorName = value; }
	}
	
	public bool isAlignCenter {
		get { return _isAlignCenter; }
		set { _isAlignCenter = value; }
	}

	#endregion
	
	// Use this for initialization
	private void Start () 
	{
		if (lb != null) {
			lb.text = string.Empty;
		}
		
		if (lbYesNo != null) {
			lbYesNo.text = string.Empty;
			// The yes/no label starts at a y of 10, the same default that UpdateLbTxtPos uses.
			lbYesNo.gameObject.transform.localPosition = new Vector3(lbYesNo.gameObject.transform.localPosition.x, 10.0f, lbYesNo.gameObject.transform.localPosition.z);
		}
	}
	
	private void Update() 
	{
		// The back key first answers a pending yes/no question; the delegate is cleared after the
		// call so a repeated key press cannot fire it twice.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (_enabledDeviceBackKey && didPressNoDelegate != null) {
				didPressNoDelegate();
				didPressNoDelegate = null;
			}
			else if (_mBtns != null && _deviceBackKeyIndex >= 0 && _deviceBackKeyIndex < _mBtns.Count) {
				if (_mBtns[_deviceBackKeyIndex].didPressSelectDelegate != null) {
					_mBtns[_deviceBackKeyIndex].didPressSelectDelegate(_mBtns[_deviceBackKeyIndex].id);
					_mBtns[_deviceBackKeyIndex].didPressSelectDelegate = null;
				}
			}
		}
	}
	public void UpdateLbTxtPos(float pos = 10.0f)
	{
		if (lbYesNo != null) {
			// The new y is applied inside a callback handed to QUABERENActionDelay with 0.01
			// rather than at once; x and z are kept.
			QUABERENActionDelay.Action(0.01f).Play(() => {
				lbYesNo.gameObject.transform.localPosition = new Vector3(lbYesNo.gameObject.transform.localPosition.x, pos, lbYesNo.gameObject.transform.localPosition.z);
			});
		}
	}
	
	public void updateWindowType(int type)
	{
		_currentWin = type;
		// Only the window whose index equals type is active; null slots are skipped, and a type
		// outside the array leaves every window hidden.
		for (int i = 0, imax = windows.Length; i < imax; i++) {
			if (windows[i] != null) {
				if (i != _currentWin) {
					windows[i].SetActive(false);
				}
				else {
					windows[i].SetActive(true);
				}
			}
		}	
	}
	
	public int GetWindowType()
	{
		return _currentWin;
	}
	
	public void ShowHint()
	{
		// Shows only the hint matching the current window index, by the same rule updateWindowType
		// uses for windows.
		for (int i = 0, imax = hints.Length; i < imax; i++) {
			if (hints[i] != null) {
				if (i != _currentWin) {
					hints[i].SetActive(false);
				}
				else {
					hints[i].SetActive(true);
				}
			}
		}	
	}
	
	public void ShowArrow()
	{
		// Shows only the arrow matching the current window index.
		for (int i = 0, imax = arrows.Length; i < imax; i++) {
			if (arrows[i] != null) {
				if (i != _currentWin) {
					arrows[i].SetActive(false);
				}
				else {
					arrows[i].SetActive(true);
				}
			}
		}	
	}
	
	public void HideBg()
	{
		// Hides every window without changing _currentWin.
		for (int i = 0, imax = windows.Length; i < imax; i++) {
			if (windows[i] != null) {
				windows[i].SetActive(false);
			}
		}	
	}
	
	public void UpdateMultiSelectView(List<string> slist, float posY1, float posY2, bool isMultiple, int maxButtonWidth = 0)
	{
		// The list must have at least one entry, because the width is read from the last sorted
		// element; the side-by-side layout also reads two buttons.
		for (int i = 0, imax = windows.Length; i < imax; i++) {
			if (windows[i] != null) {
				windows[i].SetActive(false);
			}
		}
		multiSelectWindow.SetActive(true);
		
		for (int i = 0; i < slist.Count; i++) {
			CreateMultiSelectBtns(i, slist[i]);
		}
		
		// After the ascending sort the last entry is the widest label, which every button then
		// uses; maxButtonWidth only narrows it, so widths 80 and 120 with a cap of 100 give 100.
		_menuNameLens.Sort();
		int _size = _menuNameLens.Count - 1;
		int _maxWidth = _menuNameLens[_size];
		if (maxButtonWidth > 0) {
			_maxWidth = Mathf.Min(_maxWidth, maxButtonWidth);
		}
		int i2;
		if (isMultiple) {
			for (i2 = 0; i2 < slist.Count; i2++) {
				// Stacked layout: button i goes to y = -28 * i, then posY2 is added; the first
				// button is the template and keeps its own y plus posY2. Three buttons with posY2
				// of 0 sit at the template's y, -28 and -56.
				if (i2 != 0) {
					_gBtns[i2].transform.localPosition = new Vector3(0.0f, -multiSelectBtnY * i2, 0.0f);
				}
				_gBtns[i2].transform.localPosition = new Vector3(0.0f, _gBtns[i2].transform.localPosition.y + posY2, 0.0f);

				_mBtns[i2].bg.width = _maxWidth;
				_mBtns[i2].frame.width = _maxWidth;
				_mBtns[i2].lb.pivot = UIWidget.Pivot.Left;
				// Labels are left-pivoted 10 pixels in from the button's left edge; with a width
				// of 120 that is x = -50.
				_mBtns[i2].lb.transform.localPosition = new Vector3(-_maxWidth/2 + 10 , 0.0f, 0.0f);
				UnityEngine.BoxCollider _boxColloder = _gBtns[i2].GetComponent<BoxCollider>();
				// The collider is widened to the same width so the whole button stays tappable.
				_boxColloder.size = new Vector3(_maxWidth, _boxColloder.size.y, 1.0f);
			}
			// Centres the list vertically: for 3 buttons y = 28 * 3 * 0.5 - 28 = 14.
			multiSelectWindow.transform.localPosition = new Vector3(0.0f, multiSelectBtnY * slist.Count * 0.5f - multiSelectBtnY, -3.0f);
			// posY1 is added to the current position, so these shifts are relative and add up over
			// repeated calls.
			multiSelectParentWin.transform.localPosition = new Vector3(multiSelectParentWin.transform.localPosition.x, multiSelectParentWin.transform.localPosition.y + posY1, multiSelectParentWin.transform.localPosition.z);
			multiSelectParentTxt.transform.localPosition = new Vector3(multiSelectParentTxt.transform.localPosition.x, multiSelectParentTxt.transform.localPosition.y + posY1, multiSelectParentTxt.transform.localPosition.z);
		}
		else {
			// Two-button layout: buttons sit at x = ±(width / 2 + 5) with integer division, so a
			// width of 120 gives -65 and 65, leaving a 10 pixel gap between them.
			_gBtns[0].transform.localPosition = new Vector3(-_maxWidth/2-5,0.0f,0.0f);
			_gBtns[1].transform.localPosition = new Vector3(_maxWidth/2+5,0.0f,0.0f);
			_mBtns[0].bg.width = _maxWidth;
			_mBtns[0].frame.width = _maxWidth;
			_mBtns[1].bg.width = _maxWidth;
			_mBtns[1].frame.width = _maxWidth;
			UnityEngine.BoxCollider _boxColloder = _gBtns[0].GetComponent<BoxCollider>();
			_boxColloder.size = new Vector3(_maxWidth, _boxColloder.size.y, 1.0f);
			_boxColloder = _gBtns[1].GetComponent<BoxCollider>();
			_boxColloder.size = new Vector3(_maxWidth, _boxColloder.size.y, 1.0f);
		}
	}
	
	// 選択肢をつくる
	private void CreateMultiSelectBtns(int index, string txt)
	{
		GameObject obj;
		MultiSelectBtns mObj;
		// Index 0 reuses the template object itself; later entries clone it under
		// multiSelectBtnContainer. Ids are index + 1, so the first choice reports 1.
		if (index == 0) {
			// 一つ目は、サンプルがあるのでそちらを使う
			mObj = multiSelectBtn.GetComponent<MultiSelectBtns>();
			mObj.id = index + 1;
			mObj.lb.text = txt;
			obj = multiSelectBtn;
		}
		else {
			obj = NGUITools.AddChild(multiSelectBtnContainer, multiSelectBtn);
			mObj = obj.GetComponent<MultiSelectBtns>();
			mObj.id = index + 1;
			mObj.lb.text = txt;
		}
		// The delegate and sound flag are taken at creation, so assigning didPressSelectDelegate
		// afterwards does not reach existing buttons.
		mObj.didPressSelectDelegate = didPressSelectDelegate;
		mObj.hasSelectSound = hasSelectSound;
		// Records the label's printed width plus 40 pixels, truncated to int; a label 73.6 wide
		// records 113.
		_menuNameLens.Add((int)(mObj.lb.printedSize.x + 40));
		_mBtns.Add(mObj);
		_gBtns.Add(obj);
	}
	
	public List<GameObject> GetMultiSelectBtnObjs()
	{
		return _gBtns;
	}
	
	public int GetWinWidth()
	{
		// Uses the last child sprite named Window01_Bg; if none matches it falls back to the first
		// sprite found.
		UISprite[] sprites = windows[_currentWin].GetComponentsInChildren<UISprite>();
		int sWinIndex = 0;
		for (int i = 0; i < sprites.Length; i++) {
			if (sprites[i].spriteName == "Window01_Bg") {
				sWinIndex = i;
			}
		}
		return sprites[sWinIndex].width;
	}
	
	public int GetWinHeight()
	{
		// A missing window gives 0, and a window with no sprites gives the previously read height.
		if (windows[_currentWin] == null) {
			return 0;
		}
		UISprite[] sprites = windows[_currentWin].GetComponentsInChildren<UISprite>();
		if (sprites.Length == 0) {
			return _currentHeight;
		}
		int sWinIndex = 0;
		for (int i = 0; i < sprites.Length; i++) {
			if (sprites[i].spriteName == "Window01_Bg") {
				sWinIndex = i;
			}
		}
		_currentHeight =  sprites[sWinIndex].height;
		return sprites[sWinIndex].height;
	}
	
	public void HideNextArrow()
	{
		// Hides only direct children named NextButton; the check guards against an index past the
		// end of windows.
		if (windows.Length > _currentWin) {
			foreach (Transform child in windows[_currentWin].transform) {
				GameObject targetObj = child.gameObject;
				if (targetObj.name == "NextButton") {
					targetObj.SetActive(false);
				}
			}
		}
	}
	
	public void HideWindowBg()
	{

		HideBg();
		// Nothing in this class sets the flag back to true, so later text keeps the windows
		// hidden.
		_hasWindowBg = false;
	}
	
	public void SetDisableTapArea(bool disable)
	{
		_isDisableTapArea = disable;
	}
	
	public virtual void UpdateText(string txt, bool isAnimate = true)
	{
		// Centring measures the text on the main label first; that label is cleared again before
		// typoEffect writes to it.
		if (_isAlignCenter) {
			SetAlignCenter(txt, lb);
		}
		
		if (lbYesNo != null) {
			lbYesNo.text = string.Empty;
		}
		
		typoEffect.UpdateText(lb, txt, isAnimate, _isSkipLuaCommand, _targetActorName);
		
		// The window type is the number of newline characters, at least 1: "a" and "a\nb" both
		// pick window 1, "a\nb\nc" picks 2, and a trailing newline counts as another line.
		string[] txts = txt.Split("\n"[0]);
		int newLinesNum = txts.Length - 1;
		if (newLinesNum == 0) {
			newLinesNum = 1;
		}
		if (_hasWindowBg) {
			updateWindowType(newLinesNum);
		}
		else {
			HideBg();
		}
	}
	
	private void SetAlignCenter(string txt, UILabel label)
	{
		// The text is set only long enough to read printedSize, then cleared; the label moves left
		// by half that width, so 200 pixels of text start at x = -100.
		label.text = txt;
		float printedLineWidth = label.printedSize.x;
		Vector3 localPos = label.transform.localPosition;
		localPos.x = -printedLineWidth / 2.0f;
		label.transform.localPosition = localPos;
		label.text = string.Empty;
	}
	
	public void UpdateSelectWindowText(string txt, bool isAnimate = true)
	{
		lb.text = string.Empty;
		// Question text goes to lbYesNo and window 4 is shown.
		typoEffect.UpdateText(lbYesNo, txt, isAnimate, _isSkipLuaCommand, _targetActorName);
		updateWindowType(4);
	}
	
	public void UpdateItemSelectWindowText(GameObject item, string name, string desc, int count, string buttonText)
	{
		lbItemName.text = name;
		lbItemDesc.text = desc;
		lbUseCount.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_UseItemCount_000"), count.ToString());
		if (item != null) {
			// The item is reparented into itemContainer and reset to its origin at unit scale, so
			// it takes the container's placement.
			item.transform.parent = itemContainer.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		
		updateWindowType(5);
		// Button labels change only when buttonText is given and window 5 exists; labels are found
		// by their parent's name, Button1 getting buttonText and Button2 a localized string.
		if (!string.IsNullOrEmpty(buttonText) && windows != null && windows.Length > 5) {
			UILabel[] labels = windows[5].GetComponentsInChildren<UILabel>();
			if (labels != null && labels.Length > 0) {
				foreach (UILabel label in labels) {
					if (label.transform.parent.gameObject.name == "Button1") {
						label.text = buttonText;
					}
					else if (label.transform.parent.gameObject.name == "Button2") {
						label.text = LocalizedStringManager.GetInstance().getLocalizedString("Game_InventoryButtonText_001");
					}
				}
			}
		}
	}
	
	public void UpdateMultiSelectWindowText(string txt, bool isAnimate = true)
	{
		lb.text = string.Empty;
		if (lbYesNo != null) {
			lbYesNo.text = string.Empty;
		}
		// The choice prompt goes to lbMultiSelect; the window is switched by
		// UpdateMultiSelectView, not here.
		typoEffect.UpdateText(lbMultiSelect, txt, isAnimate, _isSkipLuaCommand, _targetActorName);
	}
	
	public void ClearText()
	{
		lb.text = string.Empty;
		
		if (lbYesNo != null) {
			lbYesNo.text = string.Empty;
		}
		
		if (lbItemName != null) {
			lbItemName.text= string.Empty;
		}
		
		if (lbItemDesc != null) {
			lbItemDesc.text= string.Empty;
		}
		
		if (lbUseCount != null) {
			lbUseCount.text= string.Empty;
		}
		
		// Clearing also lifts any tap-area block set by SetDisableTapArea.
		_isDisableTapArea = false;
	}
	
	public void SetEnabledYesButton(bool isEnabled)
	{
		BoxCollider[] colliders= windows[_currentWin].GetComponentsInChildren<BoxCollider>();
		// The search runs only when the current window holds more than one collider, and stops at
		// the first one named Button1.
		if (colliders != null && colliders.Length > 1) {
			foreach (BoxCollider collider in colliders) {
				if (collider.gameObject.name == "Button1") {
					collider.enabled = isEnabled;
					break;
				}
			}
		}
	}
	
	public void SetEnabledNoButton(bool isEnabled)
	{
		BoxCollider[] colliders= windows[_currentWin].GetComponentsInChildren<BoxCollider>();
		// The search runs only when the current window holds more than one collider, and stops at
		// the first one named Button2.
		if (colliders != null && colliders.Length > 1) {
			foreach (BoxCollider collider in colliders) {
				if (collider.gameObject.name == "Button2") {
					collider.enabled = isEnabled;
					break;
				}
			}
		}
	}
	
	
	public void SetEnabledMultiSelectButton(bool isEnabled, int index)
	{
		// Disabling turns off the collider and tints every direct child to 30 percent grey;
		// enabling restores full white. An index past the list only logs an error.
		if (_gBtns != null && _gBtns.Count > 0 && index < _gBtns.Count) {
			GameObject selectedObj = _gBtns[index];
			BoxCollider _boxColloder = selectedObj.GetComponent<BoxCollider>();
			_boxColloder.enabled = isEnabled;
			      
			float colorRate = isEnabled ? 1.0f : 0.3f;
			Color color = new Color(colorRate, colorRate, colorRate, 1.0f);

			foreach (Transform _child in selectedObj.transform) {
				GameObject child = _child.gameObject;
				QUABERENTweenColor.SetColor(child, color);
			}
		}
		else {
			Debug.LogError("MessageWindowView SetEnabledMultiSelectButton out of index. index:" + index);
		}
	}
	
	// Buttons
	public void OnTapArea()
	{
		// While disabled, taps are dropped instead of reaching dialogUI.
		if (_isDisableTapArea) {
			return;
		}
		dialogUI.DidPressTapArea();
	}
	
	public void OnSelectYes()
	{
		// Unlike the back key, these handlers stay set after a tap, so repeated taps call them
		// again.
		if (didPressYesDelegate != null) {
			didPressYesDelegate();
		}
	}
	
	public void OnSelectNo()
	{
		if (didPressNoDelegate != null) {
			didPressNoDelegate();
		}
	}
}
