/*
 * Receives native callbacks for store purchases, restores, product lists and social sharing, and
 * turns them into granted items, analytics events, saved data and alert dialogs. Successful
 * purchases arrive through OnPurchased or OnTransactionProcessed. Each splits its payload into a
 * product ID and a receipt and hands both to OnPurchased0, which does all granting and saving.
 * Only OnPurchased0's report step shows the purchase dialog and schedules App.OnPurchased. Error
 * callbacks parse a JSON error code, map it to a localized message and show it through ShowAlert,
 * which picks a game or room dialog layer from the current sub-state. Nearly every entry point
 * first resets the shop's purchaseActiveState to NONE.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NativeEventReciever : MonoBehaviour {
    /// <summary>
    /// Server time of the last purchase numbered 74 or above. It starts at 0 and is kept only on
    /// this component, so the check in OnPurchased0 compares calls within one run.
    /// </summary>
    private long m_nLastOnigiri74PurchaseServerTime;

    /// 初期化
    void Start() {
    }

    //=== ネイティブからの呼び出し ===
    //=================================== InAppPurchase ==
    // 課金処理エラー
    public void OnInAppPurchaseError(string result) {
        // The shop state and the connection-complete notice are reset before any early return, so
        // even an error that shows no alert leaves the shop ready for another purchase.
        if (ShopView.GetInstance() != null) {
            ShopView.GetInstance().purchaseActiveState = ePurchaseActiveState.NONE;
        }
        App.GetInstance().OnCompleteInAppPurchaseConnect();

        // エラー復帰する処理
        System.Action action = () => {
            // Runs only when the alert shown below is closed; every early return skips it.
            App.GetInstance().OnInAppPurchaseError();
        };

        // エラーで表示されているアラートがある場合は、全て処理を離脱
        if (SystemUIController.GetInstance().IsShowWarningWindow()) {
            // Leaving here also skips the recovery action, because it is only ever passed to
            // ShowAlert.
            return;
        }

        // error.code arrives as a string in the JSON payload, so int.Parse throws if it is null or
        // not an integer.
        var errorCode = 0;
        var error = LitJson.JsonMapper.ToObject<InAppBillingError>(result);
        errorCode = int.Parse(error.code);
		Debug.Log("dev3 >>> OnInAppPurchaseError errorCode="+errorCode);
		
		//レシートが不正な場合
		if(errorCode == 704){

			Debug.Log("dev3 >>> OnInAppPurchaseError ProcessTransactions();");
			// For code 704 no alert is shown; the pending transactions are handed back to the
			// plugin instead.
			InAppPurchasePlugin.ProcessTransactions();
			
			return;
		}
        // BillingResponse jpでは購入ダイアログでエラー表示されるので無視
        int resultCode = getResponseCodeForAndroid(errorCode);
        // The response part is the code divided by 100, truncated toward zero, so -101105 gives
        // -1011 and is dropped without an alert.
        if (resultCode == -1011) {
            Debug.Log("dev3 >>> OnInAppPurchaseError 無視無視");
            return;
        }

        var description = GetErrorDescription(errorCode);
        // The recovery action is attached to the alert, so App.OnInAppPurchaseError runs only
        // after the user closes it.
        ShowAlert(description, action);
        // 通信中画面UIが邪魔なので無効化
        if (RoomViewController.GetInstance() != null) {
            RoomViewController.GetInstance().uiCamera[0].enabled = true;
        }
    }
    /// <summary>
    /// Picks the message from the response part only (code / 100), so the last two digits never
    /// change the text. For example, -100512 gives -1005 and UI_ShopError_000, and any unmatched
    /// value falls back to UI_ShopError_001.
    /// </summary>
    private string GetErrorDescription(int code) {
        int resultCode = getResponseCodeForAndroid(code);
        if (resultCode == -1005) {
            return LocalizedStringManager.GetInstance().getLocalizedString("UI_ShopError_000");
        } else if (resultCode == -1002) {
            return LocalizedStringManager.GetInstance().getLocalizedString("UI_ShopError_005");
        } else if (resultCode == 8) {
            return LocalizedStringManager.GetInstance().getLocalizedString("UI_ShopError_004");
        } else {
            Debug.Log("dev3 >>> GetErrorDescription code="+code);
            return LocalizedStringManager.GetInstance().getLocalizedString("UI_ShopError_001");
        }
    }

    private int getErrorCodeForAndroid(int code) {
        int errorCode = code % 100;
        return errorCode;
    }

    /// <summary>
    /// Integer division truncates toward zero: 100537 gives 1005 and -100537 gives -1005.
    /// </summary>
    private int getResponseCodeForAndroid(int code) {
        int resultCode = code / 100;
        return resultCode;
    }


    // 購入アイテム使用通知
    public void OnPurchased(string productIdAndReceipt) {
        // The payload is "productId|receipt", so "hako|abc" gives hako and abc. With no separator
        // the receipt is empty, and text after a second '|' is dropped.
        char[] separater = { '|' };
        string[] idAndReceipt = productIdAndReceipt.Split(separater);
        string productId = idAndReceipt[0];
        string receipt = (idAndReceipt.Length < 2) ? string.Empty : idAndReceipt[1];

        // DUPLICATEDのため、何もしない
        if (productId == "DUPLICATED") {
            Debug.LogError("@@@ DUPLICATED CALLED: OnPurchased");
            return;
        }
        
        // Passing true makes OnPurchased0 show the purchase dialog and schedule App.OnPurchased.
        OnPurchased0(productId, receipt, true);
    }

    // トランザクション処理通知
    public void OnTransactionProcessed(string productIdAndReceipt) {
        char[] separater = { '|' };
        string[] idAndReceipt = productIdAndReceipt.Split(separater);
        string productId = idAndReceipt[0];
        string receipt = (idAndReceipt.Length < 2) ? string.Empty : idAndReceipt[1];
        
        // Parses like OnPurchased but has no DUPLICATED check. Because needReport is false, the
        // item is granted and saved with no dialog and no App.OnPurchased call.
        OnPurchased0(productId, receipt, false);
    }
    
    /// <summary>
    /// Grants and records one purchase in a fixed order. It strips the domain, looks up master
    /// data, runs the count checks and analytics, then grants the item. After that it refreshes the
    /// shop display, applies the event and beginner extras, updates the total price and saves, and
    /// only then optionally reports.
    /// </summary>
    public void OnPurchased0(string productID, string receipt, bool needReport) {
        if (ShopView.GetInstance() != null) {
            ShopView.GetInstance().purchaseActiveState = ePurchaseActiveState.NONE;
        }
        // Removes the product domain wherever it appears, so productDomain followed by hako
        // becomes hako. Every later lookup uses this short ID, except the fallback grant log,
        // which keeps the full productID.
        string purchaseID = productID.Replace(ShopItemMasterManager.GetInstance().productDomain, string.Empty);
        ShopItemData data = ShopItemMasterManager.GetInstance().GetMasterDataFromProductId(purchaseID);
        // Price and currency come from master data and feed the purchase analytics call below.
        double price = data.priceForCurrency;
        string currencyCode = data.currencyCode;

        // errInt ends as the number after "onigiri": onigiri74 gives 74, and a non-onigiri ID
        // keeps -1. An onigiri ID with a non-numeric tail, such as onigiri15ex, gives 0 because
        // TryParse writes 0 on failure. Both threshold checks below depend on this value.
        int errInt = -1;
        if (purchaseID.StartsWith("onigiri") && int.TryParse(purchaseID.Replace("onigiri", string.Empty), out errInt)) {
        }

        // good count control by server time
        if (!SaveDataManager.GetInstance().IS_GOD && errInt >= 74) {
            // Two purchases numbered 74 or above that are at most 30 apart in server time set
            // IS_GOD, which this code never clears. The stored time is updated on every such
            // purchase; since it starts at 0, the first purchase is compared against 0.
            long now = PlayerParamsManager.GetInstance().GetServerTime();
            long diff = now - m_nLastOnigiri74PurchaseServerTime;
            if (diff <= 30) {
                Debug.LogErrorForSmartBeat("GOD DESCENT:" + PlayerParamsManager.GetInstance().GetUserID());
                SaveDataManager.GetInstance().IS_GOD = true;
            }
            m_nLastOnigiri74PurchaseServerTime = now;
        }

        // With IS_JAIL_BREAK set and the master flag on, only a check event is sent. Purchases
        // made while IS_GOD is set send no purchase analytics at all.
        if (SaveDataManager.GetInstance().IS_JAIL_BREAK && DRMasterManager.GetInstance().IsPurchaseReportBlockForJB()) {
            Debug.Log("@@@ [METAPS]: TrackEvent( fraud_check, jail_break_purchase_report_error )");
            MetapsAnalyticsScript.TrackEvent("fraud_check", "jail_break_purchase_report_error", 1);
        } else if (!SaveDataManager.GetInstance().IS_GOD) {
            Debug.Log("@@@ [METAPS]: TrackPurchase( " + purchaseID + ", " + price + ", " + currencyCode + " )");
            MetapsAnalyticsScript.TrackPurchase(purchaseID, price, currencyCode);
            MetapsAnalyticsScript.TrackEvent("purchase", purchaseID);
        }

        // vip count control
        if (errInt >= 48 || (purchaseID == "goodkey10_5")) {
            // Counts every purchase numbered 48 or above, plus goodkey10_5. An empty receipt is
            // replaced with a placeholder so the log line always shows something.
            SaveDataManager.GetInstance().VIP_COUNT += 1;
            if (string.IsNullOrEmpty(receipt)) {
                receipt = "***NO RECEIPT***";
            }
            if (SaveDataManager.GetInstance().IS_GOD) {
                Debug.LogErrorForSmartBeat("GOD(lv." + SaveDataManager.GetInstance().VIP_COUNT + "):" + purchaseID + "(" + receipt + ")");
            } else {
                Debug.LogErrorForSmartBeat("VIP(lv." + SaveDataManager.GetInstance().VIP_COUNT + "):" + purchaseID + "(" + receipt + ")");
            }
        }

        // Named products use their own grant methods; any other product is logged under the full
        // productID with type G and count 1.
        if (purchaseID == "hako") {
            PlayerParamsManager.GetInstance().GetInAppPurchaseItem_hako(SaveData.UserItem.eLogFrom.Shp.ToString());
        } else if (purchaseID == "ducks") {
            PlayerParamsManager.GetInstance().GetInAppPurchaseItem_ducks(SaveData.UserItem.eLogFrom.Shp.ToString());
        } else if (purchaseID == "memory") {
            PlayerParamsManager.GetInstance().GetInAppPurchaseItem_memory(SaveData.UserItem.eLogFrom.Shp.ToString());
        } else if (purchaseID == "sato") {
            PlayerParamsManager.GetInstance().GetInAppPurchaseItem_sato(SaveData.UserItem.eLogFrom.Shp.ToString());
        } else if (purchaseID == "kamenoyu") {
            PlayerParamsManager.GetInstance().GetInAppPurchaseItem_kamenoyu(SaveData.UserItem.eLogFrom.Shp.ToString());
        } else if (purchaseID == "jalnotor") {
            PlayerParamsManager.GetInstance().GetInAppPurchaseItem_jalnotor(SaveData.UserItem.eLogFrom.Shp.ToString());
        } else if (purchaseID == "pharaoh") {
            PlayerParamsManager.GetInstance().GetInAppPurchaseItem_pharaoh(SaveData.UserItem.eLogFrom.Shp.ToString());
        } else if (purchaseID == "premium") {
            PlayerParamsManager.GetInstance().GetInAppPurchaseItem_premium(SaveData.UserItem.eLogFrom.Shp.ToString());
        } else {
            PlayerParamsManager.GetInstance().AddInAppPurchaseProductLog(productID, SaveData.UserItem.eLogType.G.ToString(), SaveData.UserItem.eLogFrom.Shp.ToString(), 1);
        }

        // 今購入したアイテムがショップにあった場合、SoldOutの表示を行なう.
        if (ShopView.GetInstance() != null && ShopView.GetInstance().shopContentsList != null && ShopView.GetInstance().shopContentsList.ContainsKey(purchaseID)) {
            // Sold-out is marked only for unconsumable items that are already listed in the open
            // shop.
            if (DRMasterManager.GetInstance().IsUnconsumableItem(purchaseID)) {
                ShopView.GetInstance().shopContentsList[purchaseID].soldOut.SetActive(true);
            }
        }

        // 該当するアイテムが無効になるアイテムがあれば、無効フラグを更新(宝玉購入のみ).
        if (data != null) {
            // Refreshes the shop entries that this purchase makes unavailable. IDs missing from
            // the shop dictionary or the visible list are skipped.
            if (data.disableItemIDs != null && data.disableItemIDs.Length > 0) {
                Dictionary<string, ShopItemData> shopItemDictionary = ShopItemManager.GetInstance().GetShopItemDictionary();
                for (int i = 0; i < data.disableItemIDs.Length; i++) {
                    string disableItemID = data.disableItemIDs[i];
                    if (shopItemDictionary.ContainsKey(disableItemID)) {
                        ShopItemData itemData = shopItemDictionary[disableItemID];
                        if (itemData != null) {
                            if (ShopView.GetInstance().shopContentsList.ContainsKey(itemData.productID)) {
                                ShopView.GetInstance().shopContentsList[itemData.productID].UpdateDisabledItem();
                            }
                        }
                    }
                }
            }
        }

        if (purchaseID == "onigiri15ex") {
            // onigiri15ex also counts toward the event shop bonus item and records its bonus info,
            // then saves at once.
            string bonusItemID = DRMasterManager.GetInstance().GetMasterData().eventShopBonusItemID;
            SaveDataManager.GetInstance().EventShopBonusItem.AddEventShopItemPurchasedCount(purchaseID, bonusItemID, 1);
            SaveDataManager.GetInstance().EventShopBonusItem.AddEventShopBonusItemInfo(purchaseID, bonusItemID);
            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }

        var addInfo = AddShopItemInfoManager.GetInstance().GetAddShopItemInfoByPurchaseID(purchaseID);
        if (addInfo != null) {
            // Grants the extra item mapped by ConvItemId. A reservation is counted only when the
            // entry has an event.
            string itemID = EventSequenceFunctions.GetInstance().ConvItemId(purchaseID);
            EventSequenceFunctions.GetInstance().ExcuteAddUserItem(itemID, SaveData.UserItem.eLogFrom.Shp.ToString());
            if (addInfo.IsExsitEvent()) {
                SaveDataManager.GetInstance().PlayerParams.AddShopItemEventReserveCount(purchaseID, 1);
            }
            
            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }

        if (purchaseID == "beginner") {
            // The beginner set is recorded as owned together with its purchase server time. Its
            // shop entry is marked sold out whether or not it is unconsumable.
            long serverTime = PlayerParamsManager.GetInstance().GetServerTime();
            SaveDataManager.GetInstance().UnConsumableData.hasBeginnerSet = true;
            SaveDataManager.GetInstance().UnConsumableData.beginnerSetPurchasedServerTime = serverTime;

            // 今購入したアイテムがショップにあった場合、SoldOutの表示を行なう.
            if (ShopView.GetInstance() != null && ShopView.GetInstance().shopContentsList != null && ShopView.GetInstance().shopContentsList.ContainsKey(purchaseID)) {
                ShopView.GetInstance().shopContentsList[purchaseID].soldOut.SetActive(true);
            }

            SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
        }

        // Runs for every purchase, so data is saved at least once even when no branch above wrote
        // it.
        SaveDataManager.GetInstance().UnConsumableData.UdateTotalPurchasePrice(purchaseID, 1);
        SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");

        if (needReport) {// iOS側はNativeイベントからコールされるため、このフラグチェックが必要（Android側はtrueのみで呼ばれる）

            // 宝玉購入処理
            if (RoomViewController.GetInstance() != null && RoomViewController.GetInstance().IsShopOpen()) {
                // The purchase dialog appears only when the room's shop is open.
                ShopView.GetInstance().ShowDialog(purchaseID, false);// 購入ダイアログ.
            }

            // srReserveState stays Purchasing until the 0.2 delay passes, then returns to None.
            EventSequenceFunctions.GetInstance().srReserveState = eSuspendResumeReserveState.Purchasing;
            QUABERENActionDelay.Action(0.2f).Play(
                () => {
                    EventSequenceFunctions.GetInstance().srReserveState = eSuspendResumeReserveState.None;
                }
             );
            float waitTime = 1f;
            // 少し待ってから通信するようにする
            App.GetInstance().OnCompleteInAppPurchaseConnect();
            QUABERENActionDelay.Action(waitTime).Play(
                () => {
                    App.GetInstance().OnPurchased();
                }
             );
        }
    }

    // 課金処理エラー
    public void OnInAppPurchaseRestoreError(string result) {
        // Before the alert, the shop state is reset and the room is told the restore finished
        // without success.
        if (ShopView.GetInstance() != null) {
            ShopView.GetInstance().purchaseActiveState = ePurchaseActiveState.NONE;
        }
        // 通信中画面UIが邪魔なので無効化
        if (RoomViewController.GetInstance() != null) {
            RoomViewController.GetInstance().uiCamera[0].enabled = true;
            RoomViewController.GetInstance().OnRestoreItemFinished(false);
        }

        var errorCode = 0;
        var error = LitJson.JsonMapper.ToObject<InAppBillingError>(result);
        // Restore codes are compared as they arrive, not divided by 100 as purchase codes are.
        errorCode = int.Parse(error.code);

        var description = GetErrorDescriptionForRestore(errorCode);
        ShowAlert(description);
    }
    private string GetErrorDescriptionForRestore(int code) {
        // Code 4 gives UI_ShopError_002; every other code gives UI_ShopError_003.
        if (code == 4) {
            return LocalizedStringManager.GetInstance().getLocalizedString("UI_ShopError_002");
        } else {
            return LocalizedStringManager.GetInstance().getLocalizedString("UI_ShopError_003");
        }
    }

    public void OnRestored() {
        if (ShopView.GetInstance() != null) {
            ShopView.GetInstance().purchaseActiveState = ePurchaseActiveState.NONE;
        }
        // Uses the same 0.2 reset as the purchase path. After the 1 delay, the first UI camera is
        // re-enabled and the room is told the restore succeeded.
        QUABERENActionDelay.Action(0.2f).Play(
            () => {
                EventSequenceFunctions.GetInstance().srReserveState = eSuspendResumeReserveState.None;
            }
         );
        float waitTime = 1.0f;
        QUABERENActionDelay.Action(waitTime).Play(
            () => {
                // 通信中画面UIが邪魔なので無効化
                RoomViewController.GetInstance().uiCamera[0].enabled = true;
                RoomViewController.GetInstance().OnRestoreItemFinished(true);
            }
         );
    }

    // Itunesレシート
    public void OnLoadReceipt(string result) {
        // The receipt is only stored on DebugUtility.itemReceipt; nothing else is done with it.
        DebugUtility.itemReceipt = result;
    }
    // 追加購入アイテム個数選択
    public void OnSelectOnigiriCount(string result) {
    }
    // 商品情報取得
    public void OnLoadProducts(string result) {
        // 価格情報が更新されている可能性があるのでMasterManagerのデータを更新.
        ShopItemMasterManager.GetInstance().MergeShopInfo(result);
        // もしアイテム情報を取りに行っているクラスがいれば成功通知.
        if (ShopItemManager.GetInstance().OnLoadProductsComplete != null) {
            // The merge always happens; the completion callback is optional and runs only when
            // set.
            ShopItemManager.GetInstance().OnLoadProductsComplete();
        }
    }

    public void QUABERENSocialDidFinish(string result) {
        // Done, Cancelled and DoneButOffline are handled by name, and anything else is treated as
        // a failure. On Done, a pending share tag is reported once and then reset. A tag starting
        // with 呪文 also reports the common 呪文 event.
        if (result == "Done") {
            string productId = PlayerParamsManager.GetInstance().GetSnsShareTagForMetaps();
            if (!string.IsNullOrEmpty(productId)) {
                // SNS共有から毎回TrackEvent( sns_share, いずれかの呪文 )している場合は、 TrackEvent( sns_share, 呪文 )もコールする
                Debug.Log("@@@ [METAPS]: TrackEvent( sns_share, " + productId + " )(iOS)");
                MetapsAnalyticsScript.TrackEvent("sns_share", productId);
                string productIdCommon = "呪文";
                if (productId.StartsWith(productIdCommon)) {
                    Debug.Log("@@@ [METAPS]: TrackEvent( sns_share, " + productIdCommon + " )(iOS)");
                    MetapsAnalyticsScript.TrackEvent("sns_share", productIdCommon);
                }
                PlayerParamsManager.GetInstance().ResetSnsShareTagForMetaps();
            }

            var ok = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_012");
            DialogControllerTop.GetInstance().ShowMessage(ok,
                () => {
                    // The done action fires with true only after the user closes the message.
                    PlayerParamsManager.GetInstance().CallTwitterDoneActionForIOS(true);
                }
            );
        } else if (result == "Cancelled") {
            PlayerParamsManager.GetInstance().CallTwitterDoneActionForIOS(false);
        } else {
            var error = "";
            if (result == "DoneButOffline") {
                error = LocalizedStringManager.GetInstance().getLocalizedString("UI_TwitterAlert_004");
            } else {
                error = LocalizedStringManager.GetInstance().getLocalizedString("UI_TwitterAlert_003");
            }
            DialogControllerTop.GetInstance().ShowMessage(error,
                () => {
                    PlayerParamsManager.GetInstance().CallTwitterDoneActionForIOS(false);
                }
            );
        }
        // Cleared after every result, so a pending ignore flag never carries over into the next
        // share.
        QUABERENSocial.IgnoreSocialError = false;
    }

    public void QUABERENSocialError(string result) {
        // The flag suppresses exactly one error: it is cleared here and no dialog is shown.
        if (QUABERENSocial.IgnoreSocialError) {
            QUABERENSocial.IgnoreSocialError = false;
            return;
        }
        var error = LocalizedStringManager.GetInstance().getLocalizedString("UI_TwitterAlert_003");
        // AuthenticationError gets its own message; every other result uses UI_TwitterAlert_003.
        if (result == "AuthenticationError") {
            error = LocalizedStringManager.GetInstance().getLocalizedString("UI_TwitterAlert_001");
        }
        DialogControllerTop.GetInstance().ShowMessage(error,
            () => {
                PlayerParamsManager.GetInstance().CallTwitterDoneActionForIOS(false);
            }
        );
    }

    private void ShowAlert(string mess, System.Action callback = null) {
        // Only the sub-state name "GameState" routes to the game popup panel; anything else uses
        // the room alert panel.
        if (App.GetInstance().GetCurrentSubState().name == "GameState") {
            ShowAlertForGame(mess, callback);
        } else {
            ShowAlertForRoom(mess, callback);
        }
    }
    private void ShowAlertForRoom(string mess, System.Action callback = null) {
        // A null or empty message shows no dialog but still runs the callback, so the caller's
        // recovery step is not lost.
        if (string.IsNullOrEmpty(mess)) {
            if (callback != null) {
                callback();
            }
            return;
        }

        DialogController.GetInstance().dialogUI.AddModal(false, false);
        // Moves the alert panel to the origin in x and y, keeping its current z.
        RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0, 0, RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
        var messages = new string[] { string.Empty };
        messages[0] = mess;

        // 表示パネル手前に暗転用パネルをセットする
        GameObject layer =  RoomViewController.GetInstance().roomAlertPannelPref;
        layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        // The overlay at 9401 draws just behind the alert at 9402 to darken the screen beneath it.
        // Both panels go back to Automatic when the window closes.
        layer.GetComponent<UIPanel>().startingRenderQueue = 9402;
        GameObject layer2 = RoomViewController.GetInstance().GetOverlayPannelPref();
        layer2.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        layer2.GetComponent<UIPanel>().startingRenderQueue = 9401;
        DialogController.GetInstance().ShowCommonWindow(layer, messages, "center", 0, false, 0f,
            () => {
                // Removes the modal added before the window opened; the caller's callback runs
                // last.
                DialogController.GetInstance().dialogUI.RemoveModal();
                layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
                layer2.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
                if (callback != null) {
                    callback();
                }
            }
        );
        DialogController.GetInstance().dialogUI.SetPivotCenter();
    }

    private void ShowAlertForGame(string mess, System.Action callback = null) {
        if (string.IsNullOrEmpty(mess)) {
            if (callback != null) {
                callback();
            }
            return;
        }

        DialogController.GetInstance().dialogUI.AddModal(false, false);
        var messages = new string[] { string.Empty };
        messages[0] = mess;

        // 表示パネル手前に暗転用パネルをセットする
        GameObject uiLayer = GameViewController.GetInstance().GetUiPopupPanel();
        uiLayer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        // The game popup is lifted to 9999 on its own, with no separate overlay panel.
        uiLayer.GetComponent<UIPanel>().startingRenderQueue = 9999;
        DialogController.GetInstance().ShowCommonWindow(uiLayer, messages, "center", 0, false, 0f,
            () => {
                DialogController.GetInstance().dialogUI.RemoveModal();
                uiLayer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
                if (callback != null) {
                    callback();
                }
            }
        );
        DialogController.GetInstance().dialogUI.SetPivotCenter();
    }

	// Twitterに遷移した際のコールバック
	#region Twitter Deep Link
	public void OnFinishedTwitterApp(string resultCode){
		// Only logs the result code; no state changes.
		Debug.Log("Twitterアプリから戻ってきました！！！ resultCode="+resultCode);
	}
	#endregion
}
