/*
 * Idle shop state that waits for the user to buy or close. On entry it wires the shop view's close
 * and buy callbacks, and it clears them again on exit. A buy either shows a "disabled item"
 * dialog, or stores the selection on the parent BaseShopState and moves to nextStateName. Close
 * and escape leave the whole shop through the parent. RestoreItem runs a store restore and records
 * whether it added any non-consumable items, so that a notice appears on the next entry.
 */
using UnityEngine;

/// <summary>
/// <see cref="BaseShopIdleState"/>占よシャップ占術貸瑛占によ･占を占える占熏占托占涯占屯占秘占氾瑛占神占盤占熏占托。
/// </summary>
public class BaseShopIdleState : StateMachine
{
    protected string nextStateName = "BaseShopPurchaseState";

    /// <summary>
    /// Set by the restore completion handler when the purchased non-consumable count changed. It is
    /// reset once it is shown, either in EvStateEnter or in ShowDisabledDialog.
    /// </summary>
    private bool m_IsNeedRestoreNotice;

    /// <summary>
    /// <see cref="BaseShopIdleState"/>を占跡占渡占幸瑛占飲占模占熏占托占求占亙。
    /// </summary>
    public BaseShopIdleState() {}

    /// <summary>
    /// 占後ステート開占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateEnter()
    {
        // These delegates stay set only while this state is active, because EvStateExit nulls both
        // of them.
        RoomViewController.GetInstance().GetShopView().onPressCloseButtonCallback = OnClose;
        RoomViewController.GetInstance().GetShopView().SetOnPressBuyButtonCallback(OnBuy);

        if (m_IsNeedRestoreNotice)
        {
            // The flag is cleared before the dialog opens, so the restored notice appears only
            // once.
            m_IsNeedRestoreNotice = false;
            ShopView.GetInstance().ShowDialog("restored_item", false);
        }
    }

    /// <summary>
    /// ステート終占時占模呼占略出占渇占略占熏占托占求占亙。
    /// </summary>
    protected override void EvStateExit()
    {
        RoomViewController.GetInstance().GetShopView().onPressCloseButtonCallback = null;
        RoomViewController.GetInstance().GetShopView().SetOnPressBuyButtonCallback(null);
    }
    
    // /占亜占慥占覆占固占渕占熏占托
    //---------------------------------------------------------------
    /// <summary>
    /// 占ュ占帷占渡占を占哨占順。
    /// </summary>
    /// <param name="startDate">占申占誰占成占熏占托占区占淳占洞占鈴占彗占星占鈴) </param>
    /// <param name="endDate">占申占誰占成占熏占托占区占淳占洞占鈴占彗占星占鈴) </param>
    void OnBuy(ShopItemMasterData data, string startDate, string endDate)
    {
        string itemID = data.itemid;
        System.Action Action = () =>
        {
            bool IsValid = true;
            if (IsValid)
            {
                // A non-empty id means another item blocks this one. The loop text is hidden and a
                // dialog is shown. No selection is stored and the state does not change.
                string disableItemID = ShopItemManager.GetInstance().CalculateShopItemIDRelatingDisableItemID(itemID);
                if (!System.String.IsNullOrEmpty(disableItemID))
                {
                    SystemUIController.GetInstance().HideConnectionLoopText();
                    ShowDisabledDialog(itemID, disableItemID);
                    return;
                }
            }
            
            // The purchase state reads the item and dates back from the parent, so the parent
            // state machine must be a BaseShopState.
            BaseShopState shopState = GetParentStateMachine() as BaseShopState;
            shopState.selectedContentData = data;
            shopState.selectedContentStartDate = startDate;
            shopState.selectedContentEndDate = endDate;
            
            // 占壱占星音
            DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

            // 占藩占惟占東
            ChangeState(nextStateName);
        };

                // 占求占撒占掘占貸占嬰占荏
        Action();
    }
    /// <summary>
    /// 占景占獲占模占角占擦敗　占求占撒占掘占貸占嬰占荏占請占星占壱占成占掘占へ申占で占渡占藩占惟占東
    /// </summary>
    void RestoreItem(ShopItemMasterData data, System.Action callback)
    {
        GameObject messagePannelPref = RoomViewController.GetInstance().roomMessagePannelPref;

        // The modal, loop text and restore collider added here are all removed by the
        // already-purchased and cancel or error paths. The other completion path removes only the
        // collider and leaves the rest to callback.
        DialogController.GetInstance().dialogUI.AddModal(false, false, false);
        DialogController.GetInstance().HideCommonWindow();

        // 占壱占星音
        DRAudioManager.GetInstance().PlaySE("system_button_possitive", null);

        SystemUIController.GetInstance().ShowConnectionLoopText(ConnectionLoopTextView.eConnectType.Store, "ConnectionLabel_Text", 2);

        OptionView.AddColliderForRestore();
        // The count is taken before the restore starts so the completion handler can compare it
        // with the count afterwards.
        int beforeCount = ShopItemManager.GetInstance().GetPurchasedUnconsumableItemCount();
        RoomViewController.GetInstance().onRestoreItemComplete = () =>
        {
            // Marks the save data as restored, rechecks the restored items, saves the player
            // params, and refreshes the shop contents at index 0.
            SaveDataManager.GetInstance().PersistentData.isRestoredItem = true;

            PlayerParamsManager.GetInstance().CheckRestoreItem();
            PlayerParamsManager.GetInstance().Save();

            ShopView.GetInstance().UpdateShopContents(0);

            bool isItemUnlocked = true;
            // If the product itself is now owned, the already-purchased dialog is shown instead of
            // running callback.
            if (isItemUnlocked && ShopItemManager.GetInstance().IsPurchasedUnconsumableItem(data.productID))
            {
                DialogController.GetInstance().dialogUI.RemoveModal();
                SystemUIController.GetInstance().HideConnectionLoopText();
                OptionView.RemoveColliderForRestore();
                ShopView.GetInstance().ShowDialog("alredy_item_purchased", false);
            }
            else
            {
                int afterCount = ShopItemManager.GetInstance().GetPurchasedUnconsumableItemCount();
                // For example, a count of 2 before and 3 after sets the flag, and the restored
                // notice then shows on the next EvStateEnter.
                m_IsNeedRestoreNotice = (beforeCount != afterCount) ? true : false;

                OptionView.RemoveColliderForRestore();
                // 占景占獲占表示慮占求占繊債絡条件
                callback();
            }
        };

        RoomViewController.GetInstance().onRestoreItemCancelOrError = () =>
        {
            OptionView.RemoveColliderForRestore();
            SystemUIController.GetInstance().HideConnectionLoopText();
            DialogController.GetInstance().dialogUI.RemoveModal();
        };

        // 占悠占陳占景占東
        PlayerParamsManager.GetInstance().DoRestoreItem();
    }

    /// <summary>
    /// 占囚占澗占イドニート占根占夏ステート占に占瑛占神占盤占熏占托。
    /// </summary>
    void ReturnParentPreviousState()
    {
        // While a dialog window is open, close and escape are ignored entirely.
        if (DialogController.GetInstance().dialogUI.IsShowWindow())
        {
            Debug.LogWarning("BaseShopIdleState ReturnParentPreviousState DialogController.GetInstance().dialogUI.IsShowWindow():true");
            return;
        }

        DialogController.GetInstance().dialogUI.RemoveModal();

        // 占誰占昨占遇音
        DRAudioManager.GetInstance().PlaySE("system_button_negative", null);

        BaseShopState shopState = GetParentStateMachine() as BaseShopState;
        // The parent switches to its returnStateName, and its EvStateExit removes the shop view.
        shopState.ReturnPreviousState();
    }

    void ShowDisabledDialog(string disabledID, string relatingID)
    {
        // Pipe-separated dialog parameters. For example, bought id "A" blocked by "B" gives
        // "disabled_shop_item|A|B".
        string params_ = string.Format("disabled_shop_item|{0}|{1}", disabledID, relatingID);
        ShopView.GetInstance().ShowDialog(params_, m_IsNeedRestoreNotice);
        // A pending restore notice is passed along with this dialog and consumed here, so
        // EvStateEnter will not show it again.
        m_IsNeedRestoreNotice = false;
    }

    /// <summary>
    /// 占底占度占禍占固占辰占瑛占飲占模占熏占托占求占亙。
    /// </summary>
    private void OnClose()
    {
        ReturnParentPreviousState();
    }
    
    /// <summary>
    /// 占盈占導占抜占度占が占殿占青占区占熏占托。
    /// </summary>
    public void EvPressEscapeKey() {
        ReturnParentPreviousState();
    }
}
