/*
 * Drives a spell-entry form. Setup either shows the form at once or first shows an alert and shows
 * the form only when that alert is dismissed. It also records the cancel button's position and
 * hooks the input field's change event to OnChangeField, which strips whitespace. OnOk, OnOkAll
 * and OnClose pass the label text, or a close flag, to callbacks set by the owner. A busy flag
 * guards them, so only one action runs until something clears the flag. The multi-cast guide is
 * shown at most once for each time isCastSpellAllGuide is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LockDungeonSpellFormView : MonoBehaviour
{
	public enum eLockDungeonViewState
	{
		None,
		InCompleteDungeon,
		Title,
		Alrelin,
		Dungeon,
		Debug,
	}

    public eLockDungeonViewState viewState = eLockDungeonViewState.Alrelin;
	public UIInput field;
	public GameObject btnOkAll;
    /// <summary>
    /// Blocks OnOk, OnOkAll and OnClose while set; it is cleared only when the form is shown or an
    /// error alert closes without a reboot.
    /// </summary>
    private bool _isBusy;
	/// <summary>
	/// World position of the first child button whose name contains Button_No, including inactive
	/// ones, captured in Setup; it stays at zero if none matches.
	/// </summary>
	private Vector3 _cancelButtonPosition;

	public Vector3 cancelButtonPosition
	{
		get
		{
			return _cancelButtonPosition;
		}
	}

    private Action<string> _onPressOkButtonCallback;
	private Action<bool> _onPressCloseButtonCallback;
	private Action<string> _onPressOkAllButtonCallback;
	
    public Action<string> onPressOkButtonCallback
    {
        get 
        {
            return _onPressOkButtonCallback;
        }
        set 
        {
            _onPressOkButtonCallback = value;
        }
    }

	public Action<bool> onPressCloseButtonCallback
	{
		get 
		{
			return _onPressCloseButtonCallback;
		}
		set 
		{
			_onPressCloseButtonCallback = value;
		}
	}

	public Action<string> onPressOkAllButtonCallback
	{
		get 
		{
			return _onPressOkAllButtonCallback;
		}
		set 
		{
			_onPressOkAllButtonCallback = value;
		}
	}

	private bool _isCastSpellAllEnabled;
	/// <summary>
	/// One-shot flag: CheckThenShowMultiSpellCastGuide clears it after showing the guide, so the
	/// caller must set it again to show another.
	/// </summary>
	private bool _isCastSpellAllGuide;

	public bool isCastSpellAllEnabled
    {
        get 
        {
            return _isCastSpellAllEnabled;
        }
        set 
        {
            _isCastSpellAllEnabled = value;
        }
    }

	public bool isCastSpellAllGuide
	{
		get 
		{
			return _isCastSpellAllGuide;
		}
		set 
		{
			_isCastSpellAllGuide = value;
		}
	}
	
	void Awake()
	{
        // 必要になるまで非表示にする。
        this.gameObject.SetActive(false);
        // Starts busy so button presses are ignored until Setup or the alert callback makes the
        // form visible.
        _isBusy = true;
	}
	
	public void Setup(string spell)
	{
        // ロックダンジョンをキャストするボタンの表示とイベント設定を行う。

        this.btnOkAll.SetActive(_isCastSpellAllEnabled);

		if (string.IsNullOrEmpty(spell))
		{
			this.gameObject.SetActive(true);
			this.CheckThenShowMultiSpellCastGuide();
			_isBusy = false;
		}
		else
		{
			var title1 = string.Empty;
			// A spell that passes the format check and differs from the field is copied into it,
			// and the form stays hidden and busy until the alert closes; any other spell leaves
			// the field unchanged and shows the form at once.
			if (App.GetInstance().CheckSpellFormat(spell) && spell != this.field.value)
			{
				title1 = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_014");
				this.field.value = spell;
				this.AddQueryClipboardAlert(title1);
			}
			else
			{
				this.gameObject.SetActive(true);
				this.CheckThenShowMultiSpellCastGuide();
				_isBusy = false;
			}
		}

		UIButtonMessage[] buttons = this.gameObject.GetComponentsInChildren<UIButtonMessage>(true);
		if (buttons != null && buttons.Length > 0) {
			for (int i = 0; i < buttons.Length; ++i) {
				if (buttons [i].gameObject.name.Contains ("Button_No")) {
					_cancelButtonPosition = buttons [i].transform.position;
					break;
				}
			}
		}

		// Replaces any earlier onChange list, so repeated Setup calls keep a single handler; the
		// delegate finds OnChangeField by name, so renaming that method breaks the hookup.
		this.field.onChange = this.CreateDelegate(this, "OnChangeField", this.gameObject);
	}

	private List<EventDelegate> CreateDelegate(MonoBehaviour target, string methodName, GameObject go)
	{
		var list = new List<EventDelegate>();
		var item = new EventDelegate();
		item.target = target;
		item.methodName = methodName;
		list.Add(item);
		return list;
	}
	
	public void OnChangeField()
	{
        // 不要な文字を除去。
		if (this.field.value.Contains("\n")) {
			this.field.value = this.field.value.Replace("\n", string.Empty);
		}
		if (this.field.value.Contains("\r")) {
			this.field.value = this.field.value.Replace("\r", string.Empty);
		}
		if (this.field.value.Contains("\t")) {
			this.field.value = this.field.value.Replace("\t", string.Empty);
		}
		if (this.field.value.Contains(" ")) {
			this.field.value = this.field.value.Replace(" ", string.Empty);
		}
		if (this.field.value.Contains("　")) {
			this.field.value = this.field.value.Replace("　", string.Empty);
		}
	}

	public void OnOk()
	{
		if (_isBusy) {
			return;
		}

        if (this._onPressOkButtonCallback != null)
		{
			// The callback gets the label text, not field.value; an empty label or one that is
			// just "|" counts as no input, and the form stays idle with the keyboard still open.
			if (this.field.label.text == string.Empty || this.field.label.text == "|")
			{
				return;
			}

			URLSchemePlugin.HideKeybord();
			// The flag is not cleared after the callback; the owner must clear it, for example
			// through AddErrorAlert without a reboot.
			_isBusy = true;

            this._onPressOkButtonCallback.Invoke(this.field.label.text);
       }
	}

	public void OnOkAll()
	{
		if (_isBusy) {
			return;
		}

		if (this._onPressOkAllButtonCallback != null)
		{
			if (this.field.label.text == string.Empty || this.field.label.text == "|")
			{
				return;
			}

			URLSchemePlugin.HideKeybord();
			_isBusy = true;

			this._onPressOkAllButtonCallback.Invoke(this.field.label.text);
		}
	}

	public void OnOkAllFromGuide()
	{
		// Removes the guide first, then reuses OnOkAll, so the guide button is subject to the same
		// busy and empty-text checks.
		RoomViewController.GetInstance().RemoveGuide();
		this.OnOkAll();
	}

	private void CheckThenShowMultiSpellCastGuide()
	{
		if (!_isCastSpellAllGuide) {
			return;
		}
		
		_isCastSpellAllGuide = false;
		
		// The guide is anchored to btnOkAll at this offset, and its own button is redirected to
		// OnOkAllFromGuide so tapping it runs cast-all.
		var offset = new Vector3(88.0f, 22.0f, 0.0f);
		var controller = RoomViewController.GetInstance ();
		var guide = controller.ShowInteractiveGuide ("Prefabs/Room/MenuGuide09_MultiSpellCast", this.btnOkAll, offset);
		var label = guide.GetComponentInChildren<UILabel> ();
		if (label != null) {
			label.text = LocalizedStringManager.GetInstance ().getLocalizedString ("UI_InputSpell_003");
		}
		
		var button = guide.GetComponent<UIButtonMessage> ();
		if (button != null) {
			button.functionName = "OnOkAllFromGuide";
		}
	}

	public void SetSpell(string spell)
	{
		this.field.value = spell;
	}
	
	public void AddErrorAlert(string str, bool isAppReboot = false)
	{
        // Set before the dialog opens so the form ignores input while the alert is up.
        _isBusy = true;
        var substate = App.GetInstance().GetCurrentSubState();
        var prefab = RoomViewController.GetInstance().roomAlertPannelPref;
        var isGame = false;
        // In the game sub-state, the game view's popup panel replaces the room alert prefab and
        // the modal is added in game mode.
        if (substate.name == "GameState")
        {
            prefab = GameViewController.GetInstance().GetUiPopupPanel();
            isGame = true;
        }
        DialogController.GetInstance().dialogUI.AddModal(false, true, isGame);
		
		var dialogController = DialogController.GetInstance();
		dialogController.ShowCommonWindow(
            prefab,
            str,
			"center", 
			0, 
			delegate()
			{
				dialogController.dialogUI.RemoveModal();
				
				dialogController.HideCommonWindow();
				
				// The reboot path saves player params and then reloads the scene, leaving the flag
				// set; otherwise the form becomes usable again.
				if (isAppReboot)
				{
                    PlayerParamsManager.GetInstance().Save();
					App.GetInstance().ReloadScene();
				}
				else
				{
					this._isBusy = false;
				}
			}, false, false, false);
	}

    private void AddQueryClipboardAlert(string str)
    {
        var substate = App.GetInstance().GetCurrentSubState();
        var prefab = RoomViewController.GetInstance().roomAlertPannelPref;
        var isGame = false;
        if (substate.name == "GameState")
        {
            prefab = GameViewController.GetInstance().GetUiPopupPanel();
            isGame = true;
        }

        DialogController.GetInstance().dialogUI.AddModal(false, true, isGame);
        var dialogController = DialogController.GetInstance();
        dialogController.ShowCommonWindow(
            prefab, str, "center", 0, delegate ()
            {
                dialogController.dialogUI.RemoveModal();
                dialogController.HideCommonWindow();
                // For the spell path in Setup, dismissing this alert is what finally shows the
                // form and unlocks it.
                this.gameObject.SetActive(true);
                this.CheckThenShowMultiSpellCastGuide();
                this._isBusy = false;
            }, false, false, false);
    }

    public void OnPasete()
    {
        // Writes the clipboard text straight to the label, bypassing field.value and
        // OnChangeField, so whitespace is not stripped; OnOk then reads this label text.
        this.field.label.text = ClipboardPlugin.GetTextFromClipboard();
    }

	public void OnClose()
	{
		if (_isBusy) {
			return;
		}

        if (this._onPressCloseButtonCallback != null)
        {
			// Detaches OnChangeField before closing; true is the only value this form ever passes
			// to the close callback.
			this.field.onChange = null;
			
			URLSchemePlugin.HideKeybord();
			_isBusy = true;

            this._onPressCloseButtonCallback.Invoke(true);
        }
    }
}
