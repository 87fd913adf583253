/// <summary>
/// 共通ダイアログの設定値.
/// </summary>
public static class CommonDialog
{
	/// <summary>
	/// ダイアログの表示位置の高さ補正 (additionalY に渡す値).
	/// </summary>
	public enum DialogHeight
	{
		NORMAL = 0,
	}
}
