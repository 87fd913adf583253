using UnityEngine;

/// <summary>
/// ロックダンジョンの一覧 (UIGrid) のスクロール. activeChildNum を設定してから Initialize を呼ぶ.
/// クリップ範囲の近くで、先頭から activeChildNum 個の行だけを表示する.
/// </summary>
public class LockDungeonScrollManager : MonoBehaviour
{
	public int activeChildNum = 0;

	// メンバ変数
	float itemSize;
	Transform mTrans;
	UIPanel mPanel;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		mTrans = transform;
		itemSize = GetComponent<UIGrid>().cellHeight;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (mPanel.GetComponent<UIScrollView>() != null)
		{
			mPanel.onClipMove = OnMove;
		}
	}

	/// <summary>
	/// スクロール時イベント
	/// </summary>
	void OnMove(UIPanel panel)
	{
		UpdateScrollItem();
	}

	/// <summary>
	/// スクロールアイテムを更新します. 行は Initialize の後に追加されるので毎回子から読む.
	/// </summary>
	public void UpdateScrollItem()
	{
		Vector3[] corners = mPanel.worldCorners;
		for (int i = 0; i < 4; i++)
		{
			corners[i] = mTrans.InverseTransformPoint(corners[i]);
		}
		// クリップ範囲の上下に1行分を足した範囲を表示
		float min = corners[0].y - itemSize;
		float max = corners[2].y + itemSize;
		for (int i = 0, imax = mTrans.childCount; i < imax; i++)
		{
			Transform t = mTrans.GetChild(i);
			float y = t.localPosition.y;
			t.gameObject.SetActive(i < activeChildNum && y > min && y < max);
		}
	}
}
