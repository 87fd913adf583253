/*
 * Asks the player how to pay for entering a special dungeon and records the choice in the parent
 * RoomMainMenuDungeonDetailState before moving on. On entry, a set doneSuperPharaoh flag shows a
 * single yes/no prompt; otherwise a three-option window offers the event key, the Kakera, or
 * cancel. Either paying choice writes selectedDungeounKeyType on the parent and changes to the
 * connect state, while cancel or no returns to the idle state. Options the player cannot afford
 * are only dimmed, so each selection handler rechecks the counts it captured when the window
 * opened.
 */
using System.Collections.Generic;
using UnityEngine;


public class RoomMainMenuDungeonDetailCheckSpecialKeyState : StateMachine
{
	public RoomMainMenuDungeonDetailCheckSpecialKeyState()
	{
	}
	
    protected override void EvStateEnter()
    {
        if (SaveDataManager.GetInstance().UnConsumableData.doneSuperPharaoh)
        {
            ShowSuperPharaohDialog();
        }
        else
        {
            ShowDungeonKeyDialog();
        }
    }

    protected override void EvStateExit()
    {
    }
    
    /// <summary>
    /// 特殊な鍵とタネの残数に関するダイアログを表示する.
    /// </summary>
    protected virtual void ShowDungeonKeyDialog()
    {
        // Counts are read once here, and the selection lambda closes over these locals, so changes
        // made while the window is open are not seen until the state is entered again.
        int key = PlayerParamsManager.GetInstance().getEventKey();
        int kakera = PlayerParamsManager.GetInstance().getKakera();

        List<string> msgList = new List<string>();
        // The first format argument is the required amount shown to the player (1 key, 5 Kakera),
        // matching the thresholds tested in the handler below; the second is the current count.
        msgList.Add(string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinDungeonDetail_008", true), 1, key));
        msgList.Add(string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinDungeonDetail_009", true), 5, kakera));
        msgList.Add(LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinDungeonDetail_010", true));

        // A modal blocker is added and the room menu panel is forced to a fixed starting render
        // queue while the window is up; every closing branch below removes the modal and sets the
        // panel back to Automatic, so a new exit path must do the same.
        DialogController.GetInstance().dialogUI.AddModal(false, false, false);
        RoomViewController.GetInstance().roomMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        RoomViewController.GetInstance().roomMenuPannelPref.GetComponent<UIPanel>().startingRenderQueue = 0xFA0;    // 4000

        string s1 = LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinDungeonDetail_007", true);

        int cancelButtonIndex = 2;
        // selected is 1-based in list order: 1 is the key line, 2 the Kakera line and 3 the cancel
        // line, which is why cancel is tested as cancelButtonIndex + 1. A paying option pressed
        // without enough stock matches no branch, so the window simply stays open.
        DialogController.GetInstance().ShowCommonMultiSelectWindow(null, s1, msgList, true, false, 0f, 0f, (int selected) =>
        {
            if (selected == 1 && key >= 1)    // キーを消費する
            {
                DialogController.GetInstance().HideCommonWindow();
                DialogController.GetInstance().dialogUI.RemoveModal();
                RoomViewController.GetInstance().roomMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
                DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

                // The parent must be RoomMainMenuDungeonDetailState; otherwise the as cast yields
                // null and the assignment throws.
                var mainStateMachine = this.GetParentStateMachine() as RoomMainMenuDungeonDetailState;
                mainStateMachine.selectedDungeounKeyType = RoomMainMenuDungeonDetailState.eSpecialDungeounKeyType.Key;
                ChangeState("RoomMainMenuDungeonDetailConnectState");
            }

            if (selected == 2 && kakera >= 5)    // 種を消費する
            {
                DialogController.GetInstance().HideCommonWindow();
                DialogController.GetInstance().dialogUI.RemoveModal();
                RoomViewController.GetInstance().roomMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
                DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

                var mainStateMachine = this.GetParentStateMachine() as RoomMainMenuDungeonDetailState;
                mainStateMachine.selectedDungeounKeyType = RoomMainMenuDungeonDetailState.eSpecialDungeounKeyType.Kakera;
                ChangeState("RoomMainMenuDungeonDetailConnectState");
            }

            if (selected == (cancelButtonIndex + 1))   // キャンセル
            {
                DialogController.GetInstance().HideCommonWindow();
                DialogController.GetInstance().dialogUI.RemoveModal();
                RoomViewController.GetInstance().roomMenuPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
                DRAudioManager.GetInstance().PlaySE("system_button_negative", null);

                ChangeState("RoomMainMenuDungeonDetailIdleState");
            }

        }, false, false, cancelButtonIndex, 0);

        // キー or 種が足りなかったら選択できないようにする
        if (key < 1)
        {
            // The button objects are 0-based, so index 0 is the key option and 1 the Kakera
            // option, unlike the 1-based selection value.
            GameObject btnParent = DialogController.GetInstance().dialogUI.GetMessageWindowView().GetMultiSelectBtnObjs()[0];
            SetDisableButtonColor(btnParent);
        }

        if (kakera < 5)
        {
            GameObject btnParent = DialogController.GetInstance().dialogUI.GetMessageWindowView().GetMultiSelectBtnObjs()[1];
            SetDisableButtonColor(btnParent);
        }
    }

    /// <summary>
    /// ボタンを暗くして押せない見た目にする.
    /// </summary>
    protected void SetDisableButtonColor(GameObject target)
    {
        // Only the color channels are replaced: RGB becomes 0.3 and alpha 1, a uniform dark gray
        // pushed to each direct child of the button but not to the button object itself. The press
        // still reaches the selection callback, where the count checks are what block it.
        Color color = QUABERENTweenColor.GetColor(target);
        float rgb = 0.3f;
        color.r = rgb;
        color.g = rgb;
        color.b = rgb;
        color.a = 1.0f;

        foreach (Transform child in target.transform)
        {
            GameObject obj = child.gameObject;
            QUABERENTweenColor.SetColor(obj, color);
        }
    }

    /// <summary>
    /// Unlike the key dialog, this path adds no modal and leaves the panel render queue alone; yes
    /// marks the SuperPharaoh key type and goes to connect, no returns to idle.
    /// </summary>
    private void ShowSuperPharaohDialog()
    {
        string text = LocalizedStringManager.GetInstance().getLocalizedString("Msg_alrelinDungeonDetail_SuperPharaoh", true);

        DialogController.GetInstance().ShowCommonSelectWindow(null, text, "center", 0, false, 
        () =>
        {
            DialogController.GetInstance().HideCommonWindow();
            DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);
            var mainStateMachine = this.GetParentStateMachine() as RoomMainMenuDungeonDetailState;
            mainStateMachine.selectedDungeounKeyType = RoomMainMenuDungeonDetailState.eSpecialDungeounKeyType.SuperPharaoh;
            ChangeState("RoomMainMenuDungeonDetailConnectState");
        }, 
        () =>
        {
            DialogController.GetInstance().HideCommonWindow();
            DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
            this.ChangeState("RoomMainMenuDungeonDetailIdleState");
        }, false, true, false);


        // After the window is built, the yes/no label is set to grow in height and given the text
        // again so its height fits the message; the text is then shifted by 12 plus half that
        // height, e.g. a 40-unit label moves by 12 + 20 = 32.
        UILabel lbNormal = DialogController.GetInstance().dialogUI.GetMessageWindowView().lbYesNo;
        lbNormal.overflowMethod = UILabel.Overflow.ResizeHeight;
        lbNormal.text = text;
        float move = 12f + lbNormal.height / 2f;
        DialogController.GetInstance().dialogUI.GetMessageWindowView().UpdateLbTxtPos(move);


        DialogController.GetInstance().ShowCommonOverlay();

    }
}
