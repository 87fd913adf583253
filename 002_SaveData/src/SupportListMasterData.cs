/// <summary>
/// One support-grant entry. Convert unpacks purchase details that are packed into itemID.
/// </summary>
public class SupportListMasterData
{
    private const string EVENT_SHOP_BONUS_FLG_STR = "@eventShopBonusFlg";
    private const string ADD_SHOP_ITEM_FLG_STR = "@addShopItemEventFlg";

    const string NO_REASON = "empty";

    public int supportID;
    public eTarget target;
    public string reason;
    public string date;
    public string itemID;
    public int count;

    // イベントショップ特別ボーナス 購入IDを格納する変数
    public string purchaseID;
    public string eventShopBonusItemID;

    // イベントショップ追加分
    public int addShopItemEventReserveCount;

    public string GetDateString()
    {
        return this.date;
    }

    /// <summary>
    /// The reason "empty" means no reason and yields null; otherwise the key is "SupportReason_"
    /// plus the reason.
    /// </summary>
    public string GetReasonString()
    {
        if (this.reason == NO_REASON)
        {
            return null;
        }

        string reason = "SupportReason_" + this.reason;
        return LocalizedStringManager.GetInstance().getLocalizedString(reason, true);
    }

    public void Convert()
    {
        // イベントショップ特別ボーナス用処理
        if (!string.IsNullOrEmpty(this.itemID) && this.itemID.Contains(EVENT_SHOP_BONUS_FLG_STR))
        {
            string[] orgAry = this.itemID.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (orgAry.Length >= 2)
            {
                // 購入IDの格納
                this.purchaseID = orgAry[1];
            }
            if (orgAry.Length >= 3)
            {
                // イベントショップ特別ボーナスのアイテムを格納
                this.eventShopBonusItemID = orgAry[2];
            }
        }

        // イベントショップ追加分
        if (!string.IsNullOrEmpty(this.itemID) && this.itemID.Contains(ADD_SHOP_ITEM_FLG_STR))
        {
            string[] orgAry = this.itemID.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (orgAry.Length >= 2)
            {
                // 購入IDの格納
                this.purchaseID = orgAry[1];
            }
            if (orgAry.Length >= 3)
            {
                // イベントショップ追加ボーナスのアイテム個数を格納
                this.addShopItemEventReserveCount = int.Parse(orgAry[2]);
            }
        }
    }

    // イベントショップ特別ボーナス
    public bool HasEventShopBonusInfo()
    {
        return (!string.IsNullOrEmpty(this.purchaseID) && !string.IsNullOrEmpty(this.eventShopBonusItemID));
    }

    // イベントショップ追加分
    public bool HasAddShopItemInfo()
    {
        // A count of zero or less means no add-shop info.
        return (!string.IsNullOrEmpty(this.purchaseID) && this.addShopItemEventReserveCount > 0);
    }

    public enum eTarget
    {
        NON = 0,
        ALL,
        ANDROID,
        IOS,
        USER
    }
}
