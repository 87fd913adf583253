/// <summary>
/// 使っても無くならないアイテムの再使用までのターン情報（実アイテムIDごと）
/// </summary>
public class UnbreakableItemInfo
{
	/// <summary>再使用までのターン</summary>
	public int turn;
	/// <summary>現在の残りターン</summary>
	public int currentTurn;
	/// <summary>既定のターン</summary>
	public int defaultTurn;
	/// <summary>使用回数</summary>
	public int useCount;
}
