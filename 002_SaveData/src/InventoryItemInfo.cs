/// <summary>
/// ダンジョン内で所持しているアイテム1つ分の情報
/// </summary>
public class InventoryItemInfo
{
	/// <summary>アイテムID（マスター）</summary>
	public string itemID;
	/// <summary>実アイテムID（個体を区別するID）</summary>
	public string actualItemID;
}
