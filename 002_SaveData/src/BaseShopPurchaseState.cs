/*
 * Purchase step of the shop. On entry it locks shop scrolling, shows the store loop text, and
 * starts a coroutine that checks the selected item's date window before requesting the purchase.
 * Dates equal to "None" mean no limit. A failed check shows an alert and then returns to
 * nextStateName. A successful request finishes through the purchase event handlers, which
 * re-enable the first UI camera and return to nextStateName. A request that could not start takes
 * the same path after 0.2 s. Exit unlocks scrolling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseShopPurchaseState : StateMachine
{
    protected string nextStateName = "BaseShopIdleState";
 
    /// <summary>
    /// <see cref="BaseShopPurchaseState"/>を占跡占渡占幸瑛占飲占模占熏占托占求占亙。
    /// </summary>
    public BaseShopPurchaseState() {}

    /// <summary>
    /// 占後ステート開占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateEnter()
    {
        RoomViewController.GetInstance().GetShopView().ScrollEnabled(false);

        SystemUIController.GetInstance().ShowConnectionLoopText(ConnectionLoopTextView.eConnectType.Store, string.Empty, 0f);

        // 占唆占飲占潤占度占掘占廓占奉占管占誰占貸占協占崖取占鈴占東
        StartCoroutine(ConnectTimerAPIRequest());
    }

    /// <summary>
    /// ステート終占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateExit()
    {
        RoomViewController.GetInstance().GetShopView().ScrollEnabled(true);
    }
    
    // /占潤占澗占度
    //---------------------------------------------------------------
    IEnumerator ConnectTimerAPIRequest()
    {
        // Waits Time.deltaTime seconds, about one frame, before reading the selection that the
        // idle state stored on the parent.
        yield return new WaitForSeconds(Time.deltaTime);

        BaseShopState parent = GetParentStateMachine() as BaseShopState;
        string startDate = parent.selectedContentStartDate;
        string endDate = parent.selectedContentEndDate;

        // 椀占請占鯨占痕占致占氾術癒占澗占度
        if (startDate != "None")
        {
            // The date checks run only after UpdateUnixTime calls back. A start date of "None"
            // skips both the time update and the checks, whatever the end date is.
            PlayerParamsManager.GetInstance().UpdateUnixTime(() => 
            {
                bool isValid = true;
                // With both dates present, the item is judged against a date range.
                if(startDate != "None" && endDate != "None" &&
                    !PlayerParamsManager.GetInstance().IsAvailableDate(startDate, endDate))
                {
                    isValid = false;
                }
                // With only a start date, that value goes to IsAvailableDayOfWeek instead of a
                // range check.
                if (startDate != "None" && endDate == "None" &&
                    !PlayerParamsManager.GetInstance().IsAvailableDayOfWeek(startDate))
                {
                    isValid = false;
                }
                if (isValid)
                {
                    PurchaseContentRequest();
                }
                else
                {
                    GameObject pannelPref = RoomViewController.GetInstance().roomAlertPannelPref;
                    string text = LocalizedStringManager.GetInstance().getLocalizedString("Purchase_Date_Error_000", true);

                    // The loop text is hidden before the alert opens. Confirming the alert removes
                    // the modal, hides the window, and returns to nextStateName without
                    // purchasing.
                    SystemUIController.GetInstance().HideConnectionLoopText();
                    DialogController.GetInstance().dialogUI.AddModal(false, false, false);
                    DialogController.GetInstance().ShowCommonWindow(pannelPref, text, "center", 0, () =>
                    {
                        DialogController.GetInstance().dialogUI.RemoveModal();
                        DialogController.GetInstance().HideCommonWindow();

                        ChangeState(nextStateName);
                    },false, true, false);
                }
            });
        }
        else
        {
            // 椀占請占夜占月占夷占索占餃占温占度占掘占廓占奉占管占誰占貸占協占崖取占鈴占東
            PurchaseContentRequest();
        }
    }

    /// <summary>
    /// 椀占糞是占潤占度占掘占へ申占誰占貸占協占崖取占鈴占東
    /// </summary>
    void PurchaseContentRequest()
    {
        // 占痴占嘆占渡占固占度占掘占へ申占誰占貸占協占崖取占鈴
        BaseShopState parent = GetParentStateMachine() as BaseShopState;
        ShopItemMasterData data = parent.selectedContentData;
        // Purchase占貸占協占崖占鋼占貸占械占覆占堵央占來占澗占度
        if(DRMasterManager.GetInstance().IsCheckJBWhenPurchase())
        {
            Debug.Log("BaseShopPurchaseState PurchaseContentRequest UpdateJailbrokenFlag");
            App.GetInstance().UpdateJailbrokenFlag();
        } 
        // On true, nothing happens here, and the state advances when EvOnPurchased or
        // EvOnInAppPurchaseError is called.
        if (PlayerParamsManager.GetInstance().DoPurchaseItem(data))
        {
        }
        else
        {
            // After 0.2 s the loop text is hidden, and the same handler as a finished purchase
            // runs with a null context.
            QUABERENActionDelay.Action(0.2f).Play(()=>
            {
                SystemUIController.GetInstance().HideConnectionLoopText();
                EvOnPurchased(null);
            });
        }
    }

    public void EvOnCompleteInAppPurchaseConnect(EventContext context)
    {
        // Only hides the loop text. The state does not change here.
        SystemUIController.GetInstance().HideConnectionLoopText();
    }

    public virtual void EvOnPurchased(EventContext context)
    {
        // The uiCamera array must have at least one element.
        RoomViewController.GetInstance().uiCamera[0].enabled = true;

        ChangeState(nextStateName);
    }

    public virtual void EvOnInAppPurchaseError(EventContext context)
    {
        RoomViewController.GetInstance().uiCamera[0].enabled = true;
        ChangeState(nextStateName);
    }
}
