/*
 * Runs a scripted dialog by queuing action and argument pairs and handing them one at a time to a
 * DialogUIController, and also opens and tracks many standalone message, select, status, skill and
 * small popup windows. A caller runs BeginScenario, queues steps with AddScenario, then calls
 * EndScenario. ShowDialog wires the UI's finish and press callbacks back to PlayNextScenario, so
 * each finished action or tap moves currentScenarioIndex forward until the list runs out and the
 * dialog hides. The common-window methods pack their parameters into string dictionaries for the
 * UI, and multi-page text moves on either by taps or by a chain of delay actions held in
 * _delayAction. Small popups are kept by key so they can be replaced, auto-hidden by a coroutine,
 * faded or removed in bulk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake publishes the live instance in sharedInstance and OnDestroy clears it, so static callers
/// reach whichever instance woke last.
/// </summary>
public class DialogController : MonoBehaviour
{
	// MessageWindowView.GetWindowType() の値（0〜5 は MessageWindowView が使う）
	public enum WindowType
	{
		TUTORIAL = 6,
	}

	/// <summary>
	/// Ordered queue of dialog steps. Playback reads entries by index rather than removing them, so
	/// the list stays whole while it plays and is emptied only by BeginScenario or by the end of
	/// playback without keepsDialog.
	/// </summary>
	private List<DialogScenarioElement> scenario = new List<DialogScenarioElement>();
	public float touchStartTime;
	/// <summary>
	/// Open small popups keyed by a caller-chosen string, one window per key.
	/// ShowSmallMessageWindow hides an existing entry first, so the later Dictionary.Add does not
	/// throw on a duplicate key.
	/// </summary>
	private Dictionary<string, SmallMessageWindowView> _smallMessageWindowViewDictionary = new Dictionary<string, SmallMessageWindowView>();
	/// <summary>
	/// Pending fade-out delays per small window key. Stopping an entry also removes it, so a later
	/// fade replaces the old timer instead of running beside it.
	/// </summary>
	private Dictionary<string, QUABERENActionDelay> _delayFadeOutActionDictionary = new Dictionary<string, QUABERENActionDelay>();
	private const string _playerStatusWindowPrefName = "Prefabs/Common/PlayerStatusWindow";
	private const string _skillWindowPrefName = "Prefabs/Room/SkillDetailWindow";
	private const string _smallMessageWindowPrefName = "Prefabs/Common/SmallMessageWindow";
	public static DialogController sharedInstance;
	public Action didFinishDialogDelegate;
	/// <summary>
	/// Target object for CallGameEvent. While it is null, game events raised by the dialog UI are
	/// dropped.
	/// </summary>
	public GameObject gameEventReceiver;
	public bool showsSkipButton;
	public DialogUIController dialogUI;
	/// <summary>
	/// Index of the step now playing. PlayScenario sets it to -1 so that the pre-increment in
	/// PlayNextScenario lands on 0.
	/// </summary>
	private int currentScenarioIndex;
	/// <summary>
	/// When true, reaching the end of the queue leaves the dialog open and the list intact.
	/// ContinueScenario sets it and BeginScenario resets it.
	/// </summary>
	private bool keepsDialog;
	private bool isUnskippable;
	private GameObject _playerStatusWindowView;
	private GameObject _skillWindowView;
	/// <summary>
	/// One-shot flag read by the next AutoHideSmallMessageWindow coroutine to finish waiting. It is
	/// shared across all keys, so whichever pending coroutine finishes first consumes it.
	/// </summary>
	private bool _cancelAutoHideSmallMessageWindow;
	/// <summary>
	/// Latest delay in the auto-advancing common window chain. Each step replaces it,
	/// HideCommonWindow stops it and GetDelayAction exposes it.
	/// </summary>
	private QUABERENActionDelay _delayAction;
	private void Awake()
	{
		DialogController.sharedInstance = this;
	}
	/// <summary>
	/// Falls back to the component on the scene object named RoomUIRoot when no instance has
	/// registered, and caches the result. That lookup needs the object to exist in the scene.
	/// </summary>
	public static DialogController GetInstance()
	{
		if (DialogController.sharedInstance == null)
		{
			DialogController.sharedInstance = GameObject.Find("RoomUIRoot").GetComponent<DialogController>();
		}
		return DialogController.sharedInstance;
	}
	/// <summary>
	/// Starts a fresh queue. Earlier steps are dropped and keepsDialog is reset, so a
	/// ContinueScenario from an earlier run does not carry over.
	/// </summary>
	public void BeginScenario(bool isUnskippable = false)
	{
		this.ClearScenario();
		this.keepsDialog = false;
		this.isUnskippable = isUnskippable;
	}
	/// <summary>
	/// Closes queuing and opens the dialog. Playback begins once the UI's show completes.
	/// </summary>
	public void EndScenario()
	{
		this.ShowDialog();
	}
	/// <summary>
	/// Reads a flat array as key, value, key, value. For example {"a","1","b","2"} gives a→1 and
	/// b→2. A trailing odd element is ignored because Length / 2 rounds down, and a repeated key
	/// keeps its last value.
	/// </summary>
	public Dictionary<string, string> CreateArgumentsDictionary(string[] arguments)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		for (int i = 0; i < arguments.Length / 2; i++)
		{
			dictionary[arguments[i * 2]] = arguments[i * 2 + 1];
		}
		return dictionary;
	}
	public void AddScenario(string action, Dictionary<string, string> arguments, bool dontParseInlineActions = false)
	{
		this.scenario.Add(new DialogScenarioElement(action, arguments));
	}
	/// <summary>
	/// Lets callers write the arguments inline with alternating keys and values, such as
	/// AddScenario(action, "message", text).
	/// </summary>
	public void AddScenario(string action, params string[] arguments)
	{
		this.AddScenario(action, this.CreateArgumentsDictionary(arguments), false);
	}
	public void AddLuaScenario(string action, string[] arguments)
	{
		this.AddScenario(action, this.CreateArgumentsDictionary(arguments), false);
	}
	public void RunLuaScenario(string action, string[] arguments)
	{
	}
	public void ClearScenario()
	{
		this.scenario.Clear();
	}
	/// <summary>
	/// Rewires the UI callbacks on every show, so that both an action finishing and a tap advance
	/// the queue, and routes UI game events to CallGameEvent. Playback starts only in the
	/// show-complete callback, so the first step runs after the UI is up. Without a dialogUI
	/// nothing happens and the scenario never plays.
	/// </summary>
	public void ShowDialog()
	{
		if (this.dialogUI != null)
		{
			this.dialogUI.didFinishActionDelegate = delegate
			{
				this.DidFinishAction();
			};
			this.dialogUI.didPressDelegate = delegate
			{
				this.DidPress();
			};
			this.dialogUI.didCallGameEventDelegate = new Action<string, string>(this.CallGameEvent);
			this.dialogUI.Show(false, delegate
			{
				this.PlayScenario();
			});
		}
	}
	/// <summary>
	/// With no dialogUI assigned, neither didFinishDialogDelegate nor the close event fires.
	/// </summary>
	public void HideDialog()
	{
		if (this.dialogUI != null)
		{
			this.dialogUI.Hide(false, delegate
			{
				// The finish delegate is cleared just before it fires, so it runs once per dialog. The
				// Lua "OnDialogClosed" event is raised on every hide.
				if (this.didFinishDialogDelegate != null)
				{
					// Copying the delegate to a local and clearing the field before the call means
					// a delegate that assigns a new didFinishDialogDelegate, or opens another
					// dialog, keeps that new value.
					Action finishDelegate = this.didFinishDialogDelegate;
					this.didFinishDialogDelegate = null;
					finishDelegate();
				}
				MelteRen.GetInstance().RaiseEvent("OnDialogClosed", new object[0]);
			});
		}
	}
	/// <summary>
	/// Call this while a scenario plays to keep the dialog open after the last step. The queue is
	/// then not cleared, so a later PlayScenario replays the same steps from index 0.
	/// </summary>
	public void ContinueScenario()
	{
		this.keepsDialog = true;
	}
	public void PlayScenario()
	{
		this.currentScenarioIndex = -1;
		this.PlayNextScenario();
	}
	public void PlayNextScenario()
	{
		// Pre-increment, then a bound check. With 3 steps, calls dispatch indexes 0, 1 and 2, and
		// the fourth call gives 3 >= 3 and ends playback. Any further call takes the end branch
		// again.
		if (++this.currentScenarioIndex >= this.scenario.Count)
		{
			if (!this.keepsDialog)
			{
				this.ClearScenario();
				this.HideDialog();
			}
		}
		else
		{
			DialogScenarioElement dialogScenarioElement = this.scenario[this.currentScenarioIndex];
			// The next step runs only when the UI calls back through the finish or press delegates
			// wired in ShowDialog.
			this.dialogUI.DoAction(dialogScenarioElement.action, dialogScenarioElement.arguments);
		}
	}
	/// <summary>
	/// Coroutine for skipping. With playsRest, it dispatches each remaining step one per frame with
	/// immediate and ignoreFinish set to "1". These flags are written into the stored elements, so
	/// a replay after ContinueScenario keeps them. Without playsRest it only hides the dialog.
	/// </summary>
	public IEnumerator SkipScenario(bool playsRest = true)
	{
		// Because of short-circuit evaluation, the index is incremented only when playsRest is
		// true, so a skip without playsRest leaves the index unchanged.
		while (playsRest && ++this.currentScenarioIndex < this.scenario.Count)
		{
			DialogScenarioElement scenarioElement = this.scenario[this.currentScenarioIndex];
			if (scenarioElement.arguments.ContainsKey("immediate"))
			{
				scenarioElement.arguments["immediate"] = "1";
			}
			else
			{
				scenarioElement.arguments.Add("immediate", "1");
			}
			if (scenarioElement.arguments.ContainsKey("ignoreFinish"))
			{
				scenarioElement.arguments["ignoreFinish"] = "1";
			}
			else
			{
				scenarioElement.arguments.Add("ignoreFinish", "1");
			}
			this.dialogUI.DoAction(scenarioElement.action, scenarioElement.arguments);
			// Waiting for the end of the frame spreads the dispatches so that each step is applied
			// in its own frame.
			yield return new WaitForEndOfFrame();
		}
		// Hides without clearing the queue, unlike the end branch of PlayNextScenario, so
		// HasSenario stays true afterwards.
		if (!this.keepsDialog)
		{
			this.HideDialog();
		}
	}
	private void DidFinishAction()
	{
		this.PlayNextScenario();
	}
	private void DidPress()
	{
		this.PlayNextScenario();
	}
	/// <summary>
	/// Also true after playback ends when keepsDialog kept the steps queued.
	/// </summary>
	public bool HasSenario()
	{
		return this.scenario.Count != 0;
	}
	public void Reset()
	{
		if (this.dialogUI != null)
		{
			this.dialogUI.Reset();
		}
	}
	/// <summary>
	/// Single-page window. The tap handler only runs callback and does not hide the window, so the
	/// caller closes it, for example with HideCommonWindow.
	/// </summary>
	public void ShowCommonWindow(GameObject pannel, string text, string position, int additionalY, Action callback, bool isDungeon = false, bool isAnimate = true, bool enabledDeviceBackKey = false)
	{
		this.dialogUI.didPressMessageWindowDelegate = delegate
		{
			if (callback != null)
			{
				callback();
			}
		};
		this.dialogUI.enabledDeviceBackKey = enabledDeviceBackKey;
		// Booleans are passed as "true" or "false" strings because every UI argument is a string.
		string value = (!isAnimate) ? "false" : "true";
		Dictionary<string, string> arguments = new Dictionary<string, string>
		{
			{
				"message",
				text
			},
			{
				"position",
				position
			},
			{
				"y",
				additionalY.ToString()
			},
			{
				"isAnimate",
				value
			}
		};
		this.dialogUI.ShowMessageWindowWithText(pannel, arguments, false, isDungeon, false, false);
	}
	public void ShowCommonWindow(GameObject pannel, string[] text, string position, int additionalY, bool isAuto, float delay, Action completeCallback, bool isDungeon = false, bool isAnimate = true, bool isDisableTap = true, bool hasSe = true, bool isAlignCenter = false, string actorName = "", bool isUseMessageAlignVer200 = false, bool isSkipLuaCommand = false)
	{
		// Forwards with a null updateCallback.
		this.ShowCommonWindow(pannel, text, position, additionalY, isAuto, delay, null, completeCallback, isDungeon, isAnimate, isDisableTap, hasSe, isAlignCenter, actorName, isUseMessageAlignVer200, isSkipLuaCommand);
	}
	/// <summary>
	/// Multi-page window. In manual mode, with 3 pages, the first tap shows text[1], the second
	/// shows text[2], and the third hides the window and runs completeCallback. updateCallback runs
	/// after each page change but not after the last tap.
	/// </summary>
	public void ShowCommonWindow(GameObject pannel, string[] text, string position, int additionalY, bool isAuto, float delay, Action updateCallback, Action completeCallback, bool isDungeon = false, bool isAnimate = true, bool isDisableTap = true, bool hasSe = true, bool isAlignCenter = false, string actorName = "", bool isUseMessageAlignVer200 = false, bool isSkipLuaCommand = false)
	{
		// The tap closure captures count, so taps share and advance this same variable. In auto
		// mode count stays 0 here, and the page number is passed by value down the delay chain
		// instead.
		int count = 0;
		if (!isAuto)
		{
			this.dialogUI.didPressMessageWindowDelegate = delegate
			{
				count++;
				if (hasSe)
				{
					DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
				}
				if (count < text.Length)
				{
					this.ShowNextCommonWindowMessage(text[count]);
					if (updateCallback != null)
					{
						updateCallback();
					}
				}
				else
				{
					this.HideCommonWindow();
					if (completeCallback != null)
					{
						completeCallback();
					}
				}
			};
		}
		else
		{
			// Auto mode arms the first timer before the window is built below. The tap delegate
			// set inside it lets a tap skip the wait.
			this.DelayedShownextMessage(delay, count, text.Length, text, updateCallback, completeCallback, isDisableTap, hasSe);
		}
		string value = (!isAnimate) ? "false" : "true";
		string alignCenterValue = (!isAlignCenter) ? "false" : "true";
		Dictionary<string, string> arguments = new Dictionary<string, string>
		{
			{
				"message",
				text[count]
			},
			{
				"position",
				position
			},
			{
				"y",
				additionalY.ToString()
			},
			{
				"isAnimate",
				value
			},
			{
				"isAlignCenter",
				alignCenterValue
			},
			{
				"actorName",
				actorName
			},
			{
				"isUseMessageAlignVer200",
				isUseMessageAlignVer200.ToString().ToLower()
			}
		};
		this.dialogUI.ShowMessageWindowWithText(pannel, arguments, false, isDungeon, isAuto, isSkipLuaCommand);
		// In auto mode the next arrow is hidden and the tap area is configured from isDisableTap.
		// Outside a dungeon the tap area object is also deactivated.
		if (isAuto)
		{
			MessageWindowView messageWindowView = this.dialogUI.GetMessageWindowView();
			messageWindowView.HideNextArrow();
			messageWindowView.SetDisableTapArea(isDisableTap);
			if (!isDungeon)
			{
				messageWindowView.taparea.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Arms one timed step that moves to the next page when the delay ends or when the window is
	/// tapped. Each step replaces _delayAction and the tap delegate, so only the newest step
	/// reacts.
	/// </summary>
	private void DelayedShownextMessage(float delay, int now, int max, string[] text, Action updateCallback, Action completeCallback, bool isDisableTap, bool hasSe = true)
	{
		QUABERENActionDelay action = QUABERENActionDelay.Action(delay);
		this._delayAction = action;
		action.Play(delegate
		{
			this.DelayedShowNextMessageCallback(delay, now, max, text, updateCallback, completeCallback, isDisableTap);
		});
		this.dialogUI.didPressMessageWindowDelegate = delegate
		{
			if (action != null)
			{
				// The timer is stopped before advancing so that its own callback does not advance
				// the same page a second time.
				action.Stop();
				this.DelayedShowNextMessageCallback(delay, now, max, text, updateCallback, completeCallback, isDisableTap);
				if (hasSe)
				{
					DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
				}
			}
		};
	}
	/// <summary>
	/// now is a by-value copy. With 3 pages, the step after page 0 makes now 1 and shows text[1],
	/// then 2, and then now equals 3 == Length, which hides the window and runs completeCallback.
	/// </summary>
	private void DelayedShowNextMessageCallback(float delay, int now, int max, string[] text, Action updateCallback, Action completeCallback, bool isDisableTap)
	{
		now++;
		if (now < text.Length)
		{
			this.ShowNextCommonWindowMessage(text[now]);
			MessageWindowView messageWindowView = this.dialogUI.GetMessageWindowView();
			messageWindowView.HideNextArrow();
			messageWindowView.SetDisableTapArea(isDisableTap);
			// The next delay is armed before updateCallback runs, so the callback sees the new
			// _delayAction through GetDelayAction.
			this.DelayedShownextMessage(delay, now, max, text, updateCallback, completeCallback, isDisableTap, true);
			if (updateCallback != null)
			{
				updateCallback();
			}
		}
		else if (now == text.Length)
		{
			this.HideCommonWindow();
			if (completeCallback != null)
			{
				completeCallback();
			}
		}
	}
	public QUABERENActionDelay GetDelayAction()
	{
		return this._delayAction;
	}
	/// <summary>
	/// Yes/no window that sends no isAnimate entry, unlike the overload below.
	/// </summary>
	public void ShowCommonSelectWindow(GameObject pannel, string text, string position, int additionalY, Action didYesDelegate = null, Action didNoDelegate = null, bool isDungeon = false, bool enabledDeviceBackKey = false)
	{
		Dictionary<string, string> arguments = new Dictionary<string, string>
		{
			{
				"message",
				text
			},
			{
				"position",
				position
			},
			{
				"y",
				additionalY.ToString()
			}
		};
		this.dialogUI.ShowSelectWindowWithText(pannel, arguments, didYesDelegate, didNoDelegate, isDungeon, enabledDeviceBackKey, false);
	}
	public void ShowCommonSelectWindow(GameObject pannel, string text, string position, int additionalY, bool isAnimate = true, Action didYesDelegate = null, Action didNoDelegate = null, bool isDungeon = false, bool enabledDeviceBackKey = false, bool isSkipLuaCommand = false)
	{
		string value = (!isAnimate) ? "false" : "true";
		Dictionary<string, string> arguments = new Dictionary<string, string>
		{
			{
				"message",
				text
			},
			{
				"position",
				position
			},
			{
				"y",
				additionalY.ToString()
			},
			{
				"isAnimate",
				value
			}
		};
		this.dialogUI.ShowSelectWindowWithText(pannel, arguments, didYesDelegate, didNoDelegate, isDungeon, enabledDeviceBackKey, isSkipLuaCommand);
	}
	/// <summary>
	/// Sends name and desc entries instead of a message. The item object and count go to the UI
	/// directly.
	/// </summary>
	public void ShowCommonItemSelectWindow(GameObject pannel, GameObject item, int count, string buttonText, string name, string desc, string position, int additionalY, Action didYesDelegate = null, Action didNoDelegate = null, bool isDungeon = true)
	{
		Dictionary<string, string> arguments = new Dictionary<string, string>
		{
			{
				"name",
				name
			},
			{
				"desc",
				desc
			},
			{
				"position",
				position
			},
			{
				"y",
				additionalY.ToString()
			}
		};
		this.dialogUI.ShowItemSelectWindowWithText(pannel, item, count, buttonText, arguments, didYesDelegate, didNoDelegate, isDungeon);
	}
	/// <summary>
	/// Positions through posY1 and posY2 instead of position and y entries. didSelectDelegate
	/// receives an int from the UI.
	/// </summary>
	public void ShowCommonMultiSelectWindow(GameObject pannel, string text, List<string> slist, bool isMultiple, bool isAnimate = true, float posY1 = 0f, float posY2 = 0f, Action<int> didSelectDelegate = null, bool isDungeon = false, bool hasSelectSound = true, int deviceBackKeyIndex = -1, int maxButtonWidth = 0)
	{
		string value = (!isAnimate) ? "false" : "true";
		string multipleValue = (!isMultiple) ? "false" : "true";
		Dictionary<string, string> arguments = new Dictionary<string, string>
		{
			{
				"message",
				text
			},
			{
				"isMultiple",
				multipleValue
			},
			{
				"isAnimate",
				value
			}
		};
		this.dialogUI.ShowMultiSelectWindowWithText(pannel, arguments, slist, didSelectDelegate, isDungeon, posY1, posY2, hasSelectSound, deviceBackKeyIndex, maxButtonWidth);
	}
	/// <summary>
	/// Shows a window with the arrow hidden and the tap area disabled and deactivated, so this code
	/// gives it no tap to dismiss. HideCommonWindow closes it.
	/// </summary>
	public void ShowCommonNormalWindow(GameObject pannel, string text, string position, int additionalY, bool isDungeon = false, bool isAnimate = false)
	{
		string value = (!isAnimate) ? "false" : "true";
		Dictionary<string, string> arguments = new Dictionary<string, string>
		{
			{
				"message",
				text
			},
			{
				"position",
				position
			},
			{
				"y",
				additionalY.ToString()
			},
			{
				"isAnimate",
				value
			}
		};
		this.dialogUI.ShowMessageWindowWithText(pannel, arguments, false, isDungeon, false, false);
		MessageWindowView messageWindowView = this.dialogUI.GetMessageWindowView();
		messageWindowView.HideNextArrow();
		messageWindowView.SetDisableTapArea(true);
		messageWindowView.taparea.SetActive(false);
	}
	/// <summary>
	/// Replaces the text in the already open window and passes only the message entry.
	/// </summary>
	public void ShowNextCommonWindowMessage(string text)
	{
		Dictionary<string, string> arguments = new Dictionary<string, string>
		{
			{
				"message",
				text
			}
		};
		this.dialogUI.ShowMessage(arguments);
	}
	/// <summary>
	/// Also stops the pending auto-advance delay, so a timer armed before the hide does not move to
	/// another page after the window is gone.
	/// </summary>
	public void HideCommonWindow()
	{
		this.dialogUI.DestroyWindow();
		if (this._delayAction != null)
		{
			this._delayAction.Stop();
		}
	}
	/// <summary>
	/// Returns false instead of throwing when no dialogUI is assigned.
	/// </summary>
	public bool IsCommonWindowOpen()
	{
		return !(this.dialogUI == null) && this.dialogUI.IsShowWindow();
	}
	/// <summary>
	/// Checks only the direct children of the message window. An Overlay object nested deeper is
	/// left untouched.
	/// </summary>
	public void ShowCommonOverlay()
	{
		GameObject gameObject = this.dialogUI.GetMessageWindowView().gameObject;
		foreach (Transform transform in gameObject.transform)
		{
			GameObject child = transform.gameObject;
			if (child.name == "Overlay")
			{
				child.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Keeps at most one status window. A call while one is open does nothing, and that includes
	/// not refreshing it with the new info. The panel is scaled to (3, 3, 1) before the child is
	/// added.
	/// </summary>
	public void ShowCommonPlayerStatusWindow(GameObject pannel, GameObject skillPannel, InGameExpTableInfo info, bool isShowExitButton = false, Action onPressExitButtonCallback = null)
	{
		if (this._playerStatusWindowView == null)
		{
			GameObject child = FileUtility.LoadResource("Prefabs/Common/PlayerStatusWindow") as GameObject;
			pannel.transform.localScale = new Vector3(3f, 3f, 1f);
			this._playerStatusWindowView = NGUITools.AddChild(pannel, child);
			PlayerStatusWindowView component = this._playerStatusWindowView.GetComponent<PlayerStatusWindowView>();
			component.skillPannel = skillPannel;
			component.updateStatusView(info);
			if (isShowExitButton)
			{
				component.ShowExitButton();
				component.SetButtonEvent(onPressExitButtonCallback);
			}
		}
	}
	public bool IsCommonPlayerStatusWindowOpen()
	{
		return !(this._playerStatusWindowView == null);
	}
	/// <summary>
	/// Clearing the field reopens the way for ShowCommonPlayerStatusWindow. In dungeon detail, the
	/// room detail panel's render queue goes back to Automatic.
	/// </summary>
	public void HideCommonPlayerStatusWindow()
	{
		UnityEngine.Object.Destroy(this._playerStatusWindowView);
		this._playerStatusWindowView = null;
		if (RoomViewController.GetInstance().IsDungeonDetail())
		{
			RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
		}
	}
	/// <summary>
	/// The skill, special skill and small alert windows share _skillWindowView. While any one of
	/// them is open, calls to all three show methods are ignored.
	/// </summary>
	public void ShowCommonSKillWindow(GameObject pannel, string skillID = "", Action callback = null)
	{
		if (this._skillWindowView == null)
		{
			GameObject child = FileUtility.LoadResource("Prefabs/Room/SkillDetailWindow") as GameObject;
			RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3f, 3f, 1f);
			this._skillWindowView = NGUITools.AddChild(pannel, child);
			SkillWindowView component = this._skillWindowView.GetComponent<SkillWindowView>();
			component.UpdateView(skillID);
			component.onCloseWindowCallback = callback;
		}
	}
	public void ShowCommonSpecialSKillWindow(GameObject pannel, string mess = "")
	{
		if (this._skillWindowView == null)
		{
			this.AbstractSkillWindowView(pannel);
			SkillWindowView component = this._skillWindowView.GetComponent<SkillWindowView>();
			component.UpdateSpecialSkillVew(mess);
		}
	}
	public void HideSkillWindowTitle()
	{
		SkillWindowView component = this._skillWindowView.GetComponent<SkillWindowView>();
		component.title.SetActive(false);
	}
	public void ShowCommonSmallAlertWindow(GameObject pannel, string mess = "", Action callback = null)
	{
		if (this._skillWindowView == null)
		{
			this.AbstractSkillWindowView(pannel);
			SkillWindowView component = this._skillWindowView.GetComponent<SkillWindowView>();
			component.UpdateAlertMode(mess);
			component.onCloseWindowCallback = callback;
		}
	}
	/// <summary>
	/// Loads the skill window prefab and parents it to pannel, or to the room detail panel when
	/// pannel is null.
	/// </summary>
	private void AbstractSkillWindowView(GameObject pannel)
	{
		GameObject child = FileUtility.LoadResource("Prefabs/Room/SkillDetailWindow") as GameObject;
		RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3f, 3f, 1f);
		if (pannel == null)
		{
			this._skillWindowView = NGUITools.AddChild(RoomViewController.GetInstance().roomSmallDetailWindowMenuPannelPref, child);
		}
		else
		{
			this._skillWindowView = NGUITools.AddChild(pannel, child);
		}
	}
	public bool IsCommonSkillWindowOpen()
	{
		return !(this._skillWindowView == null);
	}
	public void HideCommonSKillWindow()
	{
		UnityEngine.Object.Destroy(this._skillWindowView);
		this._skillWindowView = null;
	}
	/// <summary>
	/// Opens a small popup under key, replacing any window already open under that key. With time
	/// &gt; 0 an auto-hide coroutine later hides it and runs callback. Otherwise callback runs at
	/// once, or on press when useOnPressCallback is set.
	/// </summary>
	public void ShowSmallMessageWindow(GameObject pannel, string key, string text, Vector2 position, Action callback, float time = 0f, bool hideCollider = false, bool checkPosition = false, bool useOnPressCallback = false)
	{
		if (this._smallMessageWindowViewDictionary.ContainsKey(key))
		{
			this.HideSmallMessageWindow(key);
		}
		GameObject child = FileUtility.LoadResource("Prefabs/Common/SmallMessageWindow") as GameObject;
		GameObject gameObject = NGUITools.AddChild(pannel, child);
		SmallMessageWindowView component = gameObject.GetComponent<SmallMessageWindowView>();
		if (checkPosition && this._smallMessageWindowViewDictionary != null && this._smallMessageWindowViewDictionary.Count > 0)
		{
			foreach (string current in this._smallMessageWindowViewDictionary.Keys)
			{
				SmallMessageWindowView smallMessageWindowView = this._smallMessageWindowViewDictionary[current];
				// The == null check, which Unity overloads, skips windows that were destroyed
				// while their key was still in the dictionary. Only one shift of 18 on y is made,
				// even if the new y matches another window.
				if (!(smallMessageWindowView == null) && position.y == smallMessageWindowView.transform.localPosition.y)
				{
					position.y += 18f;
					break;
				}
			}
		}
		component.SetupWindow(text, position, pannel.transform.localScale.x);
		// The hide at the top guarantees the key is free here, so Add does not throw.
		this._smallMessageWindowViewDictionary.Add(key, component);
		if (hideCollider)
		{
			BoxCollider componentInChildren = gameObject.GetComponentInChildren<BoxCollider>();
			if (componentInChildren != null)
			{
				componentInChildren.enabled = false;
			}
		}
		if (time > 0f)
		{
			base.StartCoroutine(this.AutoHideSmallMessageWindow(key, time, callback));
		}
		else if (callback != null)
		{
			if (!useOnPressCallback)
			{
				callback();
			}
			else
			{
				component.onPressWindowCallback = callback;
			}
		}
	}
	/// <summary>
	/// Runs on this MonoBehaviour, so it stops if the component is destroyed. If the key was
	/// already hidden, HideSmallMessageWindow does nothing but callback still runs.
	/// </summary>
	private IEnumerator AutoHideSmallMessageWindow(string key, float time, Action callback)
	{
		yield return new WaitForSeconds(time);
		if (this._cancelAutoHideSmallMessageWindow)
		{
			this._cancelAutoHideSmallMessageWindow = false;
		}
		else
		{
			this.HideSmallMessageWindow(key);
			if (callback != null)
			{
				callback();
			}
		}
		yield break;
	}
	public bool IsSmallMessageWindowOpen(string key)
	{
		return this._smallMessageWindowViewDictionary.ContainsKey(key);
	}
	/// <summary>
	/// Does nothing for a key that is not open.
	/// </summary>
	public void HideSmallMessageWindow(string key)
	{
		if (this._smallMessageWindowViewDictionary.ContainsKey(key))
		{
			SmallMessageWindowView smallMessageWindowView = this._smallMessageWindowViewDictionary[key];
			UnityEngine.Object.Destroy(smallMessageWindowView.gameObject);
			this._smallMessageWindowViewDictionary.Remove(key);
		}
	}
	public void HideAllSmallMessageWindow()
	{
		if (this._smallMessageWindowViewDictionary != null && this._smallMessageWindowViewDictionary.Count > 0)
		{
			// The keys are copied to an array first because removing entries while enumerating
			// Keys would throw InvalidOperationException.
			string[] array = new string[this._smallMessageWindowViewDictionary.Count];
			this._smallMessageWindowViewDictionary.Keys.CopyTo(array, 0);
			if (array != null && array.Length > 0)
			{
				string[] keys = array;
				for (int i = 0; i < keys.Length; i++)
				{
					string key = keys[i];
					this.HideSmallMessageWindow(key);
				}
			}
		}
	}
	public void CancelAutoHideSmallMessageWindow()
	{
		this._cancelAutoHideSmallMessageWindow = true;
	}
	/// <summary>
	/// Deactivates only direct children named BlockCollision and leaves the window open.
	/// </summary>
	public void HideSmallMessageWindowBlock(string key)
	{
		if (this._smallMessageWindowViewDictionary.ContainsKey(key))
		{
			SmallMessageWindowView smallMessageWindowView = this._smallMessageWindowViewDictionary[key];
			GameObject gameObject = smallMessageWindowView.gameObject;
			foreach (Transform transform in gameObject.transform)
			{
				GameObject child = transform.gameObject;
				if (child.name == "BlockCollision")
				{
					child.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Sets the shared cancel flag before replacing an open window. The next auto-hide coroutine to
	/// finish then consumes the flag instead of hiding a window.
	/// </summary>
	public void ShowSmallItemMessageWindow(GameObject pannel, string key, string text, Vector2 position, Action callback, float time = 0f)
	{
		if (this.IsSmallMessageWindowOpen(key))
		{
			this.CancelAutoHideSmallMessageWindow();
			this.HideSmallMessageWindow(key);
		}
		this.ShowSmallMessageWindow(pannel, key, text, position, callback, time, false, false, false);
		// The lookup succeeds because ShowSmallMessageWindow has just added the key. SetupWindow2
		// then lays the window out again with scale 1 instead of the panel's scale.
		SmallMessageWindowView smallMessageWindowView = this._smallMessageWindowViewDictionary[key];
		smallMessageWindowView.SetupWindow2(text, position, 1f);
		foreach (Transform transform in smallMessageWindowView.gameObject.transform)
		{
			GameObject gameObject = transform.gameObject;
			if (gameObject.name == "AnimOffset")
			{
				gameObject.GetComponent<iTweenEvent>().enabled = false;
			}
		}
		this.HideSmallMessageWindowBlock(key);
	}
	/// <summary>
	/// Stops any pending fade, sets the auto-hide cancel flag and destroys the window, in that
	/// order.
	/// </summary>
	public void ForceHideSmallItemMessageWIndow(string key)
	{
		if (this.IsSmallMessageWindowOpen(key))
		{
			this.StopDelayedFadeOutSmallItemMessageWindow(key);
			this.CancelAutoHideSmallMessageWindow();
			this.HideSmallMessageWindow(key);
		}
	}
	/// <summary>
	/// Like the single-page ShowCommonWindow: a tap only runs callback, and the monster stats go to
	/// the UI as separate arguments.
	/// </summary>
	public void ShowDungeonMonsterWindow(GameObject pannel, string text, string position, int additionalY, Action callback, int currentHP, int maxHP, int attack, int defence, int speed, string type, bool isAnimate = true, bool enabledDeviceBackKey = false)
	{
		this.dialogUI.didPressMessageWindowDelegate = delegate
		{
			if (callback != null)
			{
				callback();
			}
		};
		this.dialogUI.enabledDeviceBackKey = enabledDeviceBackKey;
		string value = (!isAnimate) ? "false" : "true";
		Dictionary<string, string> arguments = new Dictionary<string, string>
		{
			{
				"message",
				text
			},
			{
				"position",
				position
			},
			{
				"y",
				additionalY.ToString()
			},
			{
				"isAnimate",
				value
			}
		};
		this.dialogUI.ShowDungeonMonsterWindowWithText(pannel, arguments, currentHP, maxHP, attack, defence, speed, type);
	}
	public void ShowDungeonGuideWindow(GameObject pannel, string text, string position, int additionalY, string title, bool isAnimate = true)
	{
		string value = (!isAnimate) ? "false" : "true";
		Dictionary<string, string> arguments = new Dictionary<string, string>
		{
			{
				"message",
				text
			},
			{
				"position",
				position
			},
			{
				"y",
				additionalY.ToString()
			},
			{
				"isAnimate",
				value
			}
		};
		this.dialogUI.ShowDungeonGuideWindowWithText(pannel, arguments, title);
		// Set after the window is shown. A tap only plays a sound and does not close the window.
		this.dialogUI.didPressMessageWindowDelegate = delegate
		{
			DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
		};
	}
	/// <summary>
	/// Acts only when the key holds a non-null delay. A null entry is left in place.
	/// </summary>
	public void StopDelayedFadeOutSmallItemMessageWindow(string key)
	{
		if (this._delayFadeOutActionDictionary.ContainsKey(key) && this._delayFadeOutActionDictionary[key] != null)
		{
			this._delayFadeOutActionDictionary[key].Stop();
			this._delayFadeOutActionDictionary.Remove(key);
		}
	}
	/// <summary>
	/// After the delay, replays from the start every TweenAlpha in tween group 0 under the window.
	/// The window stays in the dictionary, so IsSmallMessageWindowOpen still returns true until it
	/// is hidden.
	/// </summary>
	public void FadeOutSmallItemMessageWindow(string key, float delay = 0.5f)
	{
		QUABERENActionDelay fadeOutAction = QUABERENActionDelay.Action(delay);
		this.StopDelayedFadeOutSmallItemMessageWindow(key);
		if (!this._delayFadeOutActionDictionary.ContainsKey(key))
		{
			this._delayFadeOutActionDictionary.Add(key, fadeOutAction);
		}
		if (this._smallMessageWindowViewDictionary.ContainsKey(key))
		{
			SmallMessageWindowView smallMessageWindowView = this._smallMessageWindowViewDictionary[key];
			fadeOutAction.Play(delegate
			{
				// The view was captured when the fade was armed. The Unity null check skips a
				// window destroyed before the delay ended.
				if (smallMessageWindowView != null)
				{
					TweenAlpha[] componentsInChildren = smallMessageWindowView.gameObject.GetComponentsInChildren<TweenAlpha>();
					if (componentsInChildren != null)
					{
						TweenAlpha[] array = componentsInChildren;
						for (int i = 0; i < array.Length; i++)
						{
							TweenAlpha tweenAlpha = array[i];
							if (tweenAlpha.tweenGroup == 0)
							{
								tweenAlpha.enabled = true;
								tweenAlpha.ResetToBeginning();
								tweenAlpha.PlayForward();
							}
						}
					}
				}
			});
		}
	}
	/// <summary>
	/// The key must be open, or the indexer throws KeyNotFoundException. The method rescales the
	/// window, flattens its z to 0, adjusts the item detail panel, then sets every child UISprite
	/// to opaque white, which also sets their alpha to 1.
	/// </summary>
	public void SetAlphaSmallItemMessageWindow(string key)
	{
		SmallMessageWindowView smallMessageWindowView = this._smallMessageWindowViewDictionary[key];
		smallMessageWindowView.gameObject.transform.localScale = new Vector3(3f, 3f, 1f);
		Vector3 localPosition = smallMessageWindowView.gameObject.transform.localPosition;
		smallMessageWindowView.gameObject.transform.localPosition = new Vector3(localPosition.x, localPosition.y, 0f);
		GameObject gameObject = GameViewController.GetInstance().GetUIItemDetailPanel().gameObject;
		gameObject.GetComponent<UIPanel>().startingRenderQueue = 4060;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		if (smallMessageWindowView != null)
		{
			UISprite[] componentsInChildren = smallMessageWindowView.gameObject.GetComponentsInChildren<UISprite>();
			if (componentsInChildren != null)
			{
				UISprite[] array = componentsInChildren;
				for (int i = 0; i < array.Length; i++)
				{
					UISprite sprite = array[i];
					Color color = new Color(1f, 1f, 1f, 1f);
					sprite.color = color;
				}
			}
		}
	}
	/// <summary>
	/// SendMessage calls the method named eventName on the receiver's components with parameter.
	/// DontRequireReceiver keeps a missing handler from raising an error.
	/// </summary>
	public void CallGameEvent(string eventName, string parameter = null)
	{
		if (this.gameEventReceiver != null)
		{
			this.gameEventReceiver.SendMessage(eventName, parameter, SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Drops the held references and the shared instance, so a later GetInstance falls back to the
	/// scene lookup.
	/// </summary>
	private void OnDestroy()
	{
		this.didFinishDialogDelegate = null;
		this.scenario = null;
		this._playerStatusWindowView = null;
		this._skillWindowView = null;
		this._smallMessageWindowViewDictionary = null;
		this._delayFadeOutActionDictionary = null;
		this._delayAction = null;
		DialogController.sharedInstance = null;
	}
}
