/// <summary>
/// 施錠ダンジョンIDテーブルのデータ
/// </summary>
public class LockDungeonContentsIDData {
	/// <summary>
	/// Lv開始
	/// </summary>
	public int from;
	/// <summary>
	/// Lv終了
	/// </summary>
	public int to;
}
