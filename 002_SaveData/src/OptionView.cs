/*
 * Runs the options panel: it loads saved player settings into two volume sliders and into pairs of
 * on/off button objects, then writes each change back to SaveDataManager and the audio manager as
 * the player uses the controls. Initialize must run first. It seeds the cached slider values the
 * slider handlers compare against, hides rows that are not offered, and shrinks the window by the
 * height of those rows. Each toggle handler reads the current state from which object of its pair
 * is active, flips both objects and stores the new value. Restore and resource reload go through
 * confirmation dialogs, and restore blocks input with a static collider until a completion or
 * cancel callback removes it.
 */
using System;
using UnityEngine;

public class OptionView : MonoBehaviour
{
	/// <summary>
	/// Resource path of the plane prefab that AddColliderForRestore instantiates as the
	/// input-blocking layer.
	/// </summary>
	private const string bgPrefName = "Prefabs/Common/BlackPlane";

	[SerializeField]
	private UISlider bgmSlider;

	[SerializeField]
	private UISlider seSlider;

	public GameObject bgmBtn;

	public GameObject bgmBtnOff;

	public GameObject seBtn;

	public GameObject seBtnOff;

	public GameObject apBtn;

	public GameObject apBtnOff;

	public GameObject cleanupBtn;

	public GameObject cleanupBtnOff;

	public GameObject gokiLabel;

	public GameObject gokiBtn;

	public GameObject gokiBtnOff;

	public GameObject autoEventSkipLabelObject;

	public GameObject autoEventSkipButtonObject;

	public GameObject autoEventSkipButtonOffObject;

	public GameObject recordingLabelObject;

	public GameObject recordingButtonObject;

	public GameObject recordingButtonOffObject;

	public GameObject breakLineLabel;

	public GameObject kiyakuBtn;

	public GameObject supportBtn;

	public GameObject restoreBtn;

	public GameObject restoreLabel;

	public GameObject resourceBtn;

	public GameObject resourceLabel;

	public GameObject horizonLine;

	public GameObject contents;

	public UISprite WinBg;

	public UISprite WinFrame;

	private Action _onPressCloseButtonCallback;

	/// <summary>
	/// Last volume applied from each slider. Initialize seeds these, and the slider handlers return
	/// early while the slider still equals them.
	/// </summary>
	private float bgmValue;

	private float seValue;

	/// <summary>
	/// Captured in Initialize before the terms button may be moved, so the support-enabled branch
	/// can put it back at its layout position.
	/// </summary>
	private Vector3 initKiyakuBtnLocalPosition;

	/// <summary>
	/// Set while the 0.2 second cooldown of the SE preview sound runs, so dragging the SE slider
	/// does not start a preview sound on every value change.
	/// </summary>
	private bool isPlayingSeSliderValueChanged;

	/// <summary>
	/// Static, so one blocking collider is shared by all instances. AddColliderForRestore removes
	/// any existing one before it creates another, so at most one exists.
	/// </summary>
	private static GameObject _collider;

	public Action onPressCloseButtonCallback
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

	/// <summary>
	/// The three flags decide whether optional rows are shown. The saved state is applied to each
	/// visible toggle pair, and the window height is set to 332 minus the pixel height of every
	/// hidden row.
	/// </summary>
	public void Initialize(bool isShowMaroyakaGokiMenu, bool isShowAutoEventSkipMenu, bool isShowRecordingMenu)
	{
		// The cached values are assigned before the sliders are set. If the slider value-change
		// handlers fire during the assignment, they then see equal values and return without
		// saving.
		bgmValue = SaveDataManager.GetInstance().PlayerParams.bgmVolume;
		seValue = SaveDataManager.GetInstance().PlayerParams.seVolume;
		bgmSlider.value = bgmValue;
		seSlider.value = seValue;
		// Only the exact string "ON" counts as enabled. Any other stored value, including null,
		// shows the off button.
		if (SaveDataManager.GetInstance().PlayerParams.settingBgm == "ON")
		{
			bgmBtn.SetActive(true);
			bgmBtnOff.SetActive(false);
		}
		else
		{
			bgmBtn.SetActive(false);
			bgmBtnOff.SetActive(true);
		}
		if (SaveDataManager.GetInstance().PlayerParams.settingSe == "ON")
		{
			seBtn.SetActive(true);
			seBtnOff.SetActive(false);
		}
		else
		{
			seBtn.SetActive(false);
			seBtnOff.SetActive(true);
		}
		if (SaveDataManager.GetInstance().PlayerParams.localNotification.Ap.setting == "ON")
		{
			apBtn.SetActive(true);
			apBtnOff.SetActive(false);
		}
		else
		{
			apBtn.SetActive(false);
			apBtnOff.SetActive(true);
		}
		if (SaveDataManager.GetInstance().PlayerParams.localNotification.Yamadaroom.setting == "ON")
		{
			cleanupBtn.SetActive(true);
			cleanupBtnOff.SetActive(false);
		}
		else
		{
			cleanupBtn.SetActive(false);
			cleanupBtnOff.SetActive(true);
		}
		// Accumulates the pixels to remove from the 332 base height: 30 for each hidden toggle
		// row, 24 for the divider line, and 28 for each hidden row below the line.
		int num = 0;
		if (!isShowMaroyakaGokiMenu)
		{
			int num2 = 30;
			gokiLabel.transform.parent.gameObject.SetActive(false);
			num += num2;
		}
		else
		{
			gokiLabel.transform.parent.gameObject.SetActive(true);
			if (SaveDataManager.GetInstance().PlayerParams.isMaroyakaGoki)
			{
				gokiBtn.SetActive(true);
				gokiBtnOff.SetActive(false);
			}
			else
			{
				gokiBtn.SetActive(false);
				gokiBtnOff.SetActive(true);
			}
		}
		if (!isShowAutoEventSkipMenu)
		{
			int num3 = 30;
			autoEventSkipLabelObject.transform.parent.gameObject.SetActive(false);
			num += num3;
		}
		else
		{
			autoEventSkipLabelObject.transform.parent.gameObject.SetActive(true);
			if (SaveDataManager.GetInstance().PlayerParams.isAutoEventSkip)
			{
				autoEventSkipButtonObject.SetActive(true);
				autoEventSkipButtonOffObject.SetActive(false);
			}
			else
			{
				autoEventSkipButtonObject.SetActive(false);
				autoEventSkipButtonOffObject.SetActive(true);
			}
		}
		// flag is fixed at true, so flag2 equals resourceReloadDisable and the restore row further
		// down takes its hidden branch.
		bool flag = true;
		bool resourceReloadDisable = DRMasterManager.GetInstance().GetMasterData().resourceReloadDisable;
		// When resource reload is disabled, the divider line and its parent are hidden and 24
		// pixels are removed.
		bool flag2 = flag && resourceReloadDisable;
		if (flag2)
		{
			horizonLine.transform.parent.gameObject.SetActive(false);
			horizonLine.SetActive(false);
			num += 24;
		}
		else
		{
			horizonLine.transform.parent.gameObject.SetActive(true);
			horizonLine.SetActive(true);
		}
		// Counts the visible rows below the divider. The reposition callback captures it to decide
		// whether to tighten the layout.
		int underLineContentsCount = 0;
		if (!isShowRecordingMenu)
		{
			recordingLabelObject.transform.parent.gameObject.SetActive(false);
			num += 28;
		}
		else
		{
			underLineContentsCount++;
			recordingLabelObject.transform.parent.gameObject.SetActive(true);
			if (ReplayKitBridge.IsRecording)
			{
				recordingButtonObject.SetActive(true);
				recordingButtonOffObject.SetActive(false);
			}
			else
			{
				recordingButtonObject.SetActive(false);
				recordingButtonOffObject.SetActive(true);
			}
			// Opens the recording button lock, so the first OnPressRecording call after Initialize
			// acts instead of only resyncing the button.
			ReplayKitBridge.I.isEnableButton = true;
		}
		if (flag)
		{
			restoreLabel.transform.parent.gameObject.SetActive(false);
			num += 28;
		}
		else
		{
			underLineContentsCount++;
			restoreLabel.transform.parent.gameObject.SetActive(true);
			restoreLabel.SetActive(true);
			restoreBtn.SetActive(true);
		}
		if (resourceReloadDisable)
		{
			resourceLabel.transform.parent.gameObject.SetActive(false);
			num += 28;
		}
		else
		{
			underLineContentsCount++;
			resourceLabel.transform.parent.gameObject.SetActive(true);
			resourceLabel.SetActive(true);
			resourceBtn.SetActive(true);
		}
		contents.GetComponent<UIGrid>().repositionNow = true;
		// When three or more rows are visible below the line, the callback moves the divider up 10
		// and the rows and terms button up 20, then subtracts 20 from the heights assigned just
		// below.
		contents.GetComponent<UIGrid>().onReposition = delegate
		{
			if (underLineContentsCount >= 3)
			{
				horizonLine.transform.parent.AddLocalPositionY(10f);
				recordingLabelObject.transform.parent.AddLocalPositionY(20f);
				restoreLabel.transform.parent.AddLocalPositionY(20f);
				resourceLabel.transform.parent.AddLocalPositionY(20f);
				kiyakuBtn.transform.parent.AddLocalPositionY(20f);
				WinBg.height -= 20;
				WinFrame.height -= 20;
			}
		};
		// Example: goki row hidden (30), auto skip shown, resource reload disabled (24 + 28),
		// recording shown, restore hidden (28) gives num = 110 and a height of 222.
		WinBg.height = 332 - num;
		WinFrame.height = 332 - num;
		// Copies the current terms button position so that later changes to the transform do not
		// alter the stored value.
		Vector3 localPosition = kiyakuBtn.transform.localPosition;
		initKiyakuBtnLocalPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z);
		if (App.GetInstance().IsCustomerSupportEnable())
		{
			supportBtn.SetActive(true);
			kiyakuBtn.transform.localPosition = initKiyakuBtnLocalPosition;
		}
		else
		{
			// Without the support button, the terms button keeps its y and z and moves to x = 12.
			supportBtn.SetActive(false);
			Vector3 localPosition2 = kiyakuBtn.transform.localPosition;
			localPosition2.x = 12f;
			kiyakuBtn.transform.localPosition = localPosition2;
		}
	}

	public void OnBgmSliderValueChanged()
	{
		// Skips the update when the slider reports the value already applied. This includes the
		// assignment made in Initialize.
		if (bgmValue == bgmSlider.value)
		{
			return;
		}
		Debug.Log("OnBgmSliderValueChanged = " + bgmSlider.value);
		bgmValue = bgmSlider.value;
		SaveDataManager.GetInstance().PlayerParams.bgmVolume = bgmValue;
		// Applies the new maximum BGM volume to the audio manager right away. The value is also
		// stored in PlayerParams.
		DRAudioManager.GetInstance().SetupBgmVolumeMax(bgmValue);
	}

	public void OnSeSliderValueChanged()
	{
		if (seValue == seSlider.value)
		{
			return;
		}
		seValue = seSlider.value;
		SaveDataManager.GetInstance().PlayerParams.seVolume = seValue;
		DRAudioManager.GetInstance().SetupSeVolumeMax(seValue);
		// Plays a sample sound so the player hears the new SE level. The cooldown keeps repeated
		// calls from stacking the sound.
		PlaySeSliderValueChanged();
	}

	private void PlaySeSliderValueChanged()
	{
		if (isPlayingSeSliderValueChanged)
		{
			return;
		}
		isPlayingSeSliderValueChanged = true;
		DRAudioManager.GetInstance().PlaySE("event_alrelin_yorokobi_02");
		// Clears the flag after 0.2 seconds, so the next slider change can play the preview again.
		QUABERENActionDelay.Action(0.2f).Play(delegate
		{
			isPlayingSeSliderValueChanged = false;
		});
	}

	/// <summary>
	/// The active state of bgmBtn is taken as the current setting, not the saved string, so the
	/// button pair and PlayerParams must stay in sync.
	/// </summary>
	public void OnBgm()
	{
		if (bgmBtn.activeSelf)
		{
			bgmBtn.SetActive(false);
			bgmBtnOff.SetActive(true);
			SaveDataManager.GetInstance().PlayerParams.settingBgm = "OFF";
			DRAudioManager.GetInstance().MuteBgm(mute: true);
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
		}
		else
		{
			bgmBtn.SetActive(true);
			bgmBtnOff.SetActive(false);
			SaveDataManager.GetInstance().PlayerParams.settingBgm = "ON";
			DRAudioManager.GetInstance().MuteBgm(mute: false);
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		}
	}

	public void OnSe()
	{
		if (seBtn.activeSelf)
		{
			// Turning sound effects off plays no feedback sound, unlike the other toggles' off
			// branches.
			seBtn.SetActive(false);
			seBtnOff.SetActive(true);
			SaveDataManager.GetInstance().PlayerParams.settingSe = "OFF";
			DRAudioManager.GetInstance().MuteSe(mute: true);
		}
		else
		{
			seBtn.SetActive(true);
			seBtnOff.SetActive(false);
			SaveDataManager.GetInstance().PlayerParams.settingSe = "ON";
			DRAudioManager.GetInstance().MuteSe(mute: false);
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		}
	}

	public void OnPako()
	{
	}

	public void OnAp()
	{
		if (apBtn.activeSelf)
		{
			apBtn.SetActive(false);
			apBtnOff.SetActive(true);
			SaveDataManager.GetInstance().PlayerParams.localNotification.Ap.setting = "OFF";
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
		}
		else
		{
			apBtn.SetActive(true);
			apBtnOff.SetActive(false);
			SaveDataManager.GetInstance().PlayerParams.localNotification.Ap.setting = "ON";
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		}
	}

	public void OnCleanup()
	{
		if (cleanupBtn.activeSelf)
		{
			cleanupBtn.SetActive(false);
			cleanupBtnOff.SetActive(true);
			SaveDataManager.GetInstance().PlayerParams.localNotification.Yamadaroom.setting = "OFF";
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
		}
		else
		{
			cleanupBtn.SetActive(true);
			cleanupBtnOff.SetActive(false);
			SaveDataManager.GetInstance().PlayerParams.localNotification.Yamadaroom.setting = "ON";
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		}
	}

	public void OnGoki()
	{
		if (gokiBtn.activeSelf)
		{
			gokiBtn.SetActive(false);
			gokiBtnOff.SetActive(true);
			SaveDataManager.GetInstance().PlayerParams.isMaroyakaGoki = false;
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
		}
		else
		{
			gokiBtn.SetActive(true);
			gokiBtnOff.SetActive(false);
			SaveDataManager.GetInstance().PlayerParams.isMaroyakaGoki = true;
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		}
	}

	public void OnPressAutoEventSkip()
	{
		if (autoEventSkipButtonObject.activeSelf)
		{
			autoEventSkipButtonObject.SetActive(false);
			autoEventSkipButtonOffObject.SetActive(true);
			SaveDataManager.GetInstance().PlayerParams.isAutoEventSkip = false;
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
		}
		else
		{
			autoEventSkipButtonObject.SetActive(true);
			autoEventSkipButtonOffObject.SetActive(false);
			SaveDataManager.GetInstance().PlayerParams.isAutoEventSkip = true;
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		}
	}

	public void OnPressRecording()
	{
		// isEnableButton on the bridge acts as a busy lock. While it is cleared, a press only
		// resyncs the button pair with the real recording state.
		if (!ReplayKitBridge.I.isEnableButton)
		{
			UpdateRecordingButton();
			return;
		}
		ReplayKitBridge.I.isEnableButton = false;
		// Stopping leaves the lock closed. The onStopRecordingCallback registered at the last
		// start is what reopens it, one second after the preview is presented.
		if (ReplayKitBridge.IsRecording)
		{
			ReplayKitBridge.StopRecording();
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
			recordingButtonObject.SetActive(false);
			recordingButtonOffObject.SetActive(true);
			return;
		}
		// Shows "on" before the start is confirmed. UpdateRecordingButton at the end of this
		// method and in the callbacks corrects it from IsRecording.
		recordingButtonObject.SetActive(true);
		recordingButtonOffObject.SetActive(false);
		ReplayKitBridge.StartRecording();
		ReplayKitBridge.I.onStartRecordingCallback = delegate
		{
			UpdateRecordingButton();
			ReplayKitBridge.I.isEnableButton = true;
		};
		ReplayKitBridge.I.onStopRecordingCallback = delegate
		{
			UpdateRecordingButton();
			// Pauses game time and mutes all audio while the recording preview is shown.
			// onFinishPreviewCallback or the error dialog's close handler undo this.
			Time.timeScale = 0f;
			DRAudioManager.GetInstance().MuteBgm(mute: true);
			DRAudioManager.GetInstance().MuteSe(mute: true);
			ReplayKitBridge.PresentPreviewView();
			QUABERENActionDelay.Action(1f).Play(delegate
			{
				ReplayKitBridge.I.isEnableButton = true;
			});
		};
		ReplayKitBridge.I.onFinishPreviewCallback = delegate
		{
			UpdateRecordingButton();
			ReplayKitBridge.DismissPreviewView();
			DRAudioManager.GetInstance().MuteBgm(mute: false);
			DRAudioManager.GetInstance().MuteSe(mute: false);
			Time.timeScale = 1f;
			ReplayKitBridge.I.isEnableButton = true;
		};
		// On a recording error, shows a localized message. Closing the message dismisses the
		// preview, unmutes audio, restores time scale 1 and reopens the lock.
		ReplayKitBridge.I.onStopRecordingWithErrorCallback = delegate
		{
			UpdateRecordingButton();
			DialogController.GetInstance().ShowCommonWindow(DialogController.GetInstance().dialogUI.messagePannelPref, new string[1] { string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Recording_Error", true), new object[0]) }, "center", 0, isAuto: false, 0f, delegate
			{
				DRAudioManager.GetInstance().PlaySE("system_button_possitive");
				ReplayKitBridge.DismissPreviewView();
				DRAudioManager.GetInstance().MuteBgm(mute: false);
				DRAudioManager.GetInstance().MuteSe(mute: false);
				Time.timeScale = 1f;
				ReplayKitBridge.I.isEnableButton = true;
			});
		};
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		UpdateRecordingButton();
	}

	/// <summary>
	/// Null checks are needed because the bridge keeps these callbacks on ReplayKitBridge.I, so
	/// they can run after this view's objects have been destroyed.
	/// </summary>
	private void UpdateRecordingButton()
	{
		if (recordingButtonObject != null)
		{
			recordingButtonObject.SetActive(ReplayKitBridge.IsRecording);
		}
		if (recordingButtonOffObject != null)
		{
			recordingButtonOffObject.SetActive(!ReplayKitBridge.IsRecording);
		}
	}

	public void OnKiyaku()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		RoomViewController.GetInstance().AddKiyakuView();
	}

	public void OnSupport()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		RoomViewController.GetInstance().AddCsMenuView(null);
	}

	/// <summary>
	/// Opens a yes/no question. Yes replaces it with a second alert whose confirm button opens the
	/// store review page. No closes the question. Each branch removes the modal added here before
	/// any new one is added.
	/// </summary>
	public void OnReview()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		GameObject roomMessagePannelPref = RoomViewController.GetInstance().roomMessagePannelPref;
		string localizedString = LocalizedStringManager.GetInstance().getLocalizedString("ReviewQuestion_000", true);
		DialogController.GetInstance().dialogUI.AddModal();
		DialogController.GetInstance().ShowCommonSelectWindow(roomMessagePannelPref, localizedString, "center", 0, isAnimate: true, delegate
		{
			DialogController.GetInstance().HideCommonWindow();
			DialogController.GetInstance().dialogUI.RemoveModal();
			DialogController.GetInstance().dialogUI.AddModal();
			// Centers the alert panel in x and y but keeps its current z.
			RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0f, 0f, RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
			string[] array2 = new string[1] { string.Empty };
			array2[0] = LocalizedStringManager.GetInstance().getLocalizedString("ReviewQuestion_001_Android", true);
			GameObject roomAlertPannelPref = RoomViewController.GetInstance().roomAlertPannelPref;
			string[] array3 = array2;
			DialogController.GetInstance().ShowCommonWindow(roomAlertPannelPref, array3, "center", 0, false, 0f, delegate
			{
				DialogController.GetInstance().dialogUI.RemoveModal();
				ServerInfo.OpenStoreReview();
			}, false, false, true, true, false, string.Empty, false, false);
			DialogController.GetInstance().dialogUI.SetPivotCenter();
		}, delegate
		{
			DialogController.GetInstance().HideCommonWindow();
			DialogController.GetInstance().dialogUI.RemoveModal();
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
		});
	}

	/// <summary>
	/// Does nothing when no close callback has been assigned.
	/// </summary>
	public void OnClose()
	{
		if (_onPressCloseButtonCallback != null)
		{
			_onPressCloseButtonCallback();
		}
	}

	/// <summary>
	/// Asks for confirmation first. Yes shows the connecting text, blocks input with the collider,
	/// registers completion and failure callbacks on RoomViewController, and starts the restore. No
	/// goes straight to the cancel cleanup.
	/// </summary>
	public void OnRestoreItem()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		GameObject roomMessagePannelPref = RoomViewController.GetInstance().roomMessagePannelPref;
		string text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("RestoreItem_Text"), new object[0]);
		DialogController.GetInstance().dialogUI.AddModal();
		DialogController.GetInstance().ShowCommonSelectWindow(roomMessagePannelPref, text, "center", 0, isAnimate: true, delegate
		{
			DialogController.GetInstance().HideCommonWindow();
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			SystemUIController.GetInstance().ShowConnectionLoopText(ConnectionLoopTextView.eConnectType.Store, "RestoreItem_Executing", 2f);
			AddColliderForRestore();
			RoomViewController.GetInstance().onRestoreItemComplete = OnRestoreItemComplete;
			RoomViewController.GetInstance().onRestoreItemCancelOrError = OnRestoreItemCancelOrError;
			PlayerParamsManager.GetInstance().DoRestoreItem();
		}, delegate
		{
			DialogController.GetInstance().HideCommonWindow();
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
			OnRestoreItemCancelOrError();
		});
	}

	/// <summary>
	/// CheckRestoreItem decides whether anything was restored. If so, the player data is saved and
	/// PersistentData.isRestoredItem is set, and the message says "complete" rather than "nothing".
	/// Either way the blocker and connecting text are removed, and the modal from OnRestoreItem is
	/// released when the message is closed.
	/// </summary>
	private void OnRestoreItemComplete()
	{
		bool flag = false;
		if (PlayerParamsManager.GetInstance().CheckRestoreItem())
		{
			PlayerParamsManager.GetInstance().Save();
			flag = true;
		}
		RemoveColliderForRestore();
		SystemUIController.GetInstance().HideConnectionLoopText();
		GameObject messagePannelPref = DialogController.GetInstance().dialogUI.messagePannelPref;
		string[] array = new string[1];
		array[0] = ((!flag) ? string.Format(LocalizedStringManager.GetInstance().getLocalizedString("RestoreItem_Nothing"), new object[0]) : string.Format(LocalizedStringManager.GetInstance().getLocalizedString("RestoreItem_Complete"), new object[0]));
		if (flag)
		{
			SaveDataManager.GetInstance().PersistentData.isRestoredItem = true;
		}
		DialogController.GetInstance().ShowCommonWindow(messagePannelPref, array, "center", 0, isAuto: false, 0f, delegate
		{
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			DialogController.GetInstance().dialogUI.RemoveModal();
		});
	}

	/// <summary>
	/// Shared cleanup for the No branch and for restore failure. It removes the collider (this does
	/// nothing if none exists), hides the connecting text and releases the modal added in
	/// OnRestoreItem.
	/// </summary>
	private void OnRestoreItemCancelOrError()
	{
		RemoveColliderForRestore();
		SystemUIController.GetInstance().HideConnectionLoopText();
		DialogController.GetInstance().dialogUI.RemoveModal();
	}

	/// <summary>
	/// On confirmation, resets the stored data download date, writes the save data and reloads the
	/// scene. Cancelling releases the modal and closes the dialog.
	/// </summary>
	public void OnReloadResource()
	{
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		GameObject roomMessagePannelPref = RoomViewController.GetInstance().roomMessagePannelPref;
		string text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("ReloadResource_Text"), new object[0]);
		DialogController.GetInstance().dialogUI.AddModal();
		DialogController.GetInstance().ShowCommonSelectWindow(roomMessagePannelPref, text, "center", 0, isAnimate: true, delegate
		{
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			SaveDataManager.GetInstance().PersistentData.ResetDataDownloadDate();
			SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
			App.GetInstance().ReloadScene();
		}, delegate
		{
			DialogController.GetInstance().dialogUI.RemoveModal();
			DialogController.GetInstance().HideCommonWindow();
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
		});
	}

	public static void AddColliderForRestore()
	{
		// Removes any earlier blocker first, so repeated calls never leave two colliders or lose
		// track of one.
		RemoveColliderForRestore();
		// The loaded resource is cast with as, so a non-GameObject resource becomes null before it
		// is passed to NGUITools.AddChild.
		object prefab = FileUtility.LoadResource(bgPrefName);
		GameObject messagePannelPref = DialogController.GetInstance().dialogUI.messagePannelPref;
		_collider = NGUITools.AddChild(messagePannelPref, prefab as GameObject);
		_collider.transform.localPosition = new Vector3(0f, 0f, 20f);
		// Fully transparent color: the plane stays invisible and only its collider has an effect.
		Color color = new Color(0f, 0f, 0f, 0f);
		_collider.GetComponent<UITexture>().color = color;
		BoxCollider boxCollider = _collider.AddComponent<BoxCollider>();
		// A 2000 by 3000 box centered on the panel catches taps meant for anything behind it while
		// the restore runs.
		boxCollider.size = new Vector3(2000f, 3000f, 1f);
		boxCollider.center = new Vector3(0f, 0f, 0f);
	}

	public static void RemoveColliderForRestore()
	{
		if (_collider != null)
		{
			UnityEngine.Object.Destroy(_collider);
			_collider = null;
		}
	}
}
