/*
 * Shows a series of messages in a modal top-layer dialog through a static shared instance, which
 * Awake sets and OnDestroy clears. ShowMessage adds the modal layer and ShowMessage0 opens the
 * window with the first message. ShowMessage0 also installs a tap handler on dialogUI. Each tap
 * shows the next message, and after the last one the handler removes the modal, destroys the
 * window and runs the completion callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogControllerTop : MonoBehaviour
{
    public static DialogControllerTop sharedInstance;

    public System.Action didFinishDialogDelegate;

    public DialogUIController dialogUI;

    /// <summary>
    /// If Awake has not run yet or the instance was destroyed, this looks up the object named
    /// "RoomUIRoot" and takes its component.
    /// </summary>
    public static DialogControllerTop GetInstance()
    {
        if (sharedInstance == null)
        {
            sharedInstance = GameObject.Find("RoomUIRoot").GetComponent<DialogControllerTop>();
        }

        return sharedInstance;
    }

    void Awake()
    {
        sharedInstance = this;
    }

    public void ShowMessage(string mess, Action completeCallback, GameObject pannel = null, string position = "center", int additionalY = 0)
    {
        dialogUI.AddModalTop();

        // There is only one message here, so the first tap closes the dialog.
        string[] messages = { mess };

        this.ShowMessage0(pannel, messages, position, additionalY, null, completeCallback, false, false, true, true, false);
    }

    void ShowMessage0(GameObject pannel, string[] text, string position, int additionalY, Action updateCallback, Action completeCallback, bool isDungeon, bool isAnimate, bool isDisableTap, bool hasSe, bool isAlignCenter)
    {
        int count = 0;
        string animateString = isAnimate ? "true" : "false";
        string alignCenterString = isAlignCenter ? "true" : "false";

        // The lambda below captures count, so every tap advances the same counter; text must be
        // non-empty or text[0] throws.
        Dictionary<string, string> dialogParameters = new Dictionary<string, string>() { { "message", text[count] }, { "position", position }, { "y", additionalY.ToString() }, { "isAnimate", animateString }, { "isAlignCenter", alignCenterString } };

        // Assigning the handler replaces any earlier one, so taps advance only the most recently
        // opened dialog.
        dialogUI.didPressMessageWindowDelegateTop = () =>
        {
            count++;

            if (hasSe)
                DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

            if (count < text.Length)
            {
                ShowNextMessage(text[count]);

                if (updateCallback != null)
                    updateCallback();
            }
            else
            {
                // The completion callback runs only after the modal is removed and the window is
                // destroyed.
                dialogUI.RemoveModalTop();
                HideMessage();
                if (completeCallback != null)
                    completeCallback();
            }
        };

        dialogUI.ShowMessageWindowWithTextTop(pannel, dialogParameters, false, isDungeon);
    }

    void ShowNextMessage(string text)
    {
        // Only the message text is sent; position, offset and flags stay as the first call set
        // them.
        Dictionary<string, string> dialogParameters = new Dictionary<string, string>() { { "message", text } };

        dialogUI.ShowMessageTop(dialogParameters);
    }

    void HideMessage()
    {
        dialogUI.DestroyWindowTop();
    }

    void OnDestroy()
    {
        didFinishDialogDelegate = null;
        // Clearing the static field makes GetInstance search again instead of returning a
        // destroyed component.
        sharedInstance = null;
    }
}
