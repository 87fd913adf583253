using UnityEngine;

/// <summary>
/// ダンジョンのガイド用メッセージウィンドウ. 通常のメッセージウィンドウにタイトルが付く.
/// </summary>
public class GuideWindowView : MessageWindowView {
	public UILabel titleLb;	// タイトル

	public void SetWindowTitle(string title)
	{
		titleLb.text = title;
	}
}
