/// <summary>
/// ダンジョン内のプレイヤーの1レベル分のステータスと、そのレベルに必要な累計経験値
/// </summary>
public class InGameExpTableInfo : BaseStatusInfo
{
	/// <summary>レベル</summary>
	public int level;
	/// <summary>このレベルになるのに必要な累計経験値</summary>
	public int exp;

	/// <summary>
	/// The last six arguments go to BaseStatusInfo in the same order. ex is a running total, so the
	/// lowest level that InGamePlayerStatusMaster builds gets 0.
	/// </summary>
	public InGameExpTableInfo(int lv, int ex, int h, int at, int df, int spd, int acc, int lck) : base(h, at, df, spd, acc, lck)
	{
		level = lv;
		exp = ex;
	}
}
