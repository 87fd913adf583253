using UnityEngine;

/// <summary>
/// ウィンドウのタイトル背景の横幅をタイトル文字の幅に合わせる.
/// </summary>
public class WindowTitleBgAdjuster : MonoBehaviour
{
	public UILabel titleLabel;      // タイトル
	public UISprite titleBgSprite;  // タイトル背景
	public int marginWidth = 40;    // 文字の左右に足す幅 (両側の合計)
	public int minWidth = 0;        // 背景の最小の横幅

	/// <summary>
	/// タイトル文字を設定した後に呼ぶ.
	/// </summary>
	public void AdjustWidth()
	{
		int width = (int)titleLabel.printedSize.x + marginWidth;
		titleBgSprite.width = Mathf.Max(width, minWidth);
	}
}
