/*
 * Shows the credits as a sequence of fading pages. OnInit reads the credit master data, turns each
 * label into a cell whose label object is cloned from a prefab under the room alert panel, and
 * lays out every page once. OnEnter then steps through the pages as a coroutine: it fades out the
 * previous page, passes the page's step tag to CSharpEventManager and fades in the next page,
 * giving each page a share of the total time by weight. OnExit destroys all cells. Fades run
 * through iTween, whose named update and complete messages go to the CSharpEventCreditCellCallback
 * component on each label object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//
// セルコールバック
//
public class CSharpEventCreditCellCallback : MonoBehaviour
{
	/// <summary>
	/// CreateCell copies these references in. The component sits on the label object itself, so
	/// iTween's named onupdate and oncomplete messages sent to that object arrive here.
	/// </summary>
	public GameObject	m_oLabel;
	public UILabel		m_oLabelScript;
	// フェードイン
	public void tweenOnUpdate(float rate)
	{
		m_oLabelScript.alpha = rate;
	}
	public void tweenOnCompleterForFadeIn()
	{
		m_oLabelScript.alpha = 1.0f;
	}
	// フェードアウト
	public void tweenOnCompleterForFadeOut()
	{
		m_oLabelScript.alpha = 0.0f;
		// After fading out, the label is deactivated, the same inactive state it had before its
		// first fade-in.
		m_oLabel.SetActive(false);
	}
}

//
// セル
//
public class CSharpEventCreditCell
{
	// 基本スケール
	public const float BASE_SCALE = 3.0f;

	/// <summary>
	/// Layout works in a space BASE_SCALE times the parent's local units. localScale is
	/// scale/BASE_SCALE, while m_nW and m_nH use the whole integer scale, and positions are divided
	/// by BASE_SCALE when they are written.
	/// </summary>
	public	GameObject	   			m_oLabel;
	public	CSharpEventCreditCellCallback
								m_oCallback;
	public	UILabel				m_oLabelScript;

	protected	int				m_nAlignH;
	protected	int				m_nScaleBase;
	protected	int				m_nScaleAdjust;
	protected	int				m_nScaleW;
	protected	int				m_nScaleH;
	protected	int				m_nW;
	protected	int				m_nH;

	public CSharpEventCreditCell()
	{
		m_oLabel		 = null;
		m_oCallback		 = null;
		m_oLabelScript	 = null;
		
		m_nAlignH		= 0;
		m_nScaleBase	= 1;
		m_nScaleAdjust	= 0;
		m_nScaleW		= 1;
		m_nScaleH		= 1;
		m_nW			= 0;
		m_nH			= 0;
	}

	public void SetText(string text)
	{
		m_oLabelScript.text = text;
	}

	public void SetAlignH(int alignH)
	{
		m_nAlignH = alignH;
	}

	public void SetScale(int scaleBase, int scaleAdjust=0)
	{
		m_nScaleBase	= scaleBase;
		m_nScaleAdjust	= scaleAdjust;
		// The integer scale is base plus adjust, clamped to at least 1, and height uses the same
		// value: base 4 with adjust -2 gives 2, adjust -5 gives 1. SetText must run first, because
		// updateWH measures the label's printedSize.
		m_nScaleW		= m_nScaleBase + m_nScaleAdjust;
		if (m_nScaleW <= 1) m_nScaleW = 1;
		m_nScaleH		= m_nScaleW;
		updateWH(m_nScaleW, m_nScaleH);
	}

	protected void updateWH(int scaleW, int scaleH)
	{
		m_oLabel.transform.localScale = new Vector3(scaleW/BASE_SCALE, scaleH/BASE_SCALE, 1.0f);
		Vector2 size = m_oLabelScript.printedSize;
		m_nW = (int)(size.x * scaleW);
		m_nH = (int)(size.y * scaleH);
	}

	public void FixScaleThenLayout(int maxW)
	{
		// Shrinks only the width scale, one step at a time, until the measured width fits; the
		// height scale stays. Example: printedSize.x 200 at scale 4 gives 800 > 624, so the scale
		// drops to 3 and 600 fits. At scale 1 it stops even if the text is still wider.
		while (m_nW > maxW)
		{
			if (m_nScaleW <= 1)
			{
				m_nScaleW = 1;
				updateWH(m_nScaleW, m_nScaleH);
				break;
			}
			m_nScaleW--;
			updateWH(m_nScaleW, m_nScaleH);
		}

		int x = 0;
		switch(m_nAlignH)
		{
		// Alignment 0 shifts the label left by half the spare width, 2 shifts it right, and 1 or
		// any other value leaves x at 0. With 624 and 600, case 0 gives -12, written as -4 after
		// division by BASE_SCALE.
		case 0:	x = -(maxW - m_nW)/2;	break;
		case 1:							break;
		case 2:	x = (maxW - m_nW)/2;	break;
		default:						break;
		}
		Vector3 pos = m_oLabel.transform.localPosition;
		pos.x = x / CSharpEventCreditCell.BASE_SCALE;
		m_oLabel.transform.localPosition = pos;
	}

	public int GetWidth()
	{
		return m_nW;
	}
	public int GetHeight()
	{
		return m_nH;
	}

	public void SetFadeIn(float sec)
	{
		m_oLabel.SetActive(true);
		m_oLabelScript.alpha = 0.0f;
		// Activates the label at alpha 0 and tweens it to 1. The named callbacks exist only on
		// CSharpEventCreditCellCallback, which CreateCell attaches to m_oLabel.
		iTween.ValueTo(m_oLabel, iTween.Hash("from", 0.0f, "to", 1.0f, "time", sec,
											 "onupdate", "tweenOnUpdate", "oncomplete", "tweenOnCompleterForFadeIn",
											 "easetype", iTween.EaseType.linear));
	}

	public void SetFadeOut(float sec)
	{
		m_oLabel.SetActive(true);
		m_oLabelScript.alpha = 1.0f;
		iTween.ValueTo(m_oLabel, iTween.Hash("from", 1.0f, "to", 0.0f, "time", sec,
											 "onupdate", "tweenOnUpdate", "oncomplete", "tweenOnCompleterForFadeOut",
											 "easetype", iTween.EaseType.linear));
	}
}

//
// ページ
//
public class CSharpEventCreditPage
{
	public	List<CSharpEventCreditCell>
							m_oListCell;
	public	string			m_strStepTag;

	public CSharpEventCreditPage()
	{
		m_oListCell	= new List<CSharpEventCreditCell>();
	}

	public void AddCell(CSharpEventCreditCell cell)
	{
		m_oListCell.Add(cell);
	}

	public void Layout(int maxW, int maxH, int marginY, int alignV)
	{
		// Each cell is fitted and placed horizontally first; the two passes below handle y.
		foreach (var cell in m_oListCell)
		{
			cell.FixScaleThenLayout(maxW);
		}

		// Y方向へのレイアウト
		int totalH = 0;
		foreach (var cell in m_oListCell)
		{
			Vector3 pos = cell.m_oLabel.transform.localPosition;
			// Cells stack downward from 0, each placed at minus the heights and margins above it,
			// so after the loop totalH includes one trailing marginY.
			pos.y = -totalH;
			cell.m_oLabel.transform.localPosition = pos;

			totalH += cell.GetHeight() + marginY;
		}

		// センタリングのための補正計算
		int offsetY = maxH / 2 - 2 * marginY;
		switch(alignV)
		{
		case 0:														break;
		case 1:	offsetY -= (maxH - totalH) / 2 + marginY;			break;
		case 2:	offsetY -= maxH - totalH + 2 * marginY;				break;
		default:													break;
		}

		foreach (var cell in m_oListCell)
		{
			Vector3 pos = cell.m_oLabel.transform.localPosition;
			// The offset is added in layout space and the sum is divided by BASE_SCALE, the same
			// as the x position.
			pos.y = (pos.y + offsetY) / CSharpEventCreditCell.BASE_SCALE;
			cell.m_oLabel.transform.localPosition = pos;
		}
	}

	public void FadeIn(float sec)
	{
		foreach (var cell in m_oListCell)
		{
			cell.SetFadeIn(sec);
		}
	}

	public void FadeOut(float sec)
	{
		foreach (var cell in m_oListCell)
		{
			cell.SetFadeOut(sec);
		}
	}
}

//
// クレジット本編
//
public class CSharpEventCredit : CSharpEvent
{
	// 基本スケール
	protected const int CELL_BASE_SCALE		= 4;
	// ページの基準サイズ
	protected const int PAGE_BASE_W = 624;
	/// <summary>
	/// Page size and margin are in the cells' layout space, which is divided by
	/// CSharpEventCreditCell.BASE_SCALE when positions are written.
	/// </summary>
	protected const int PAGE_BASE_H = 936;
	// ページの基本マージン
	protected const int MARGIN_BASE_Y = 8;
	// 基本のフェードイン・アウト時間
	protected const float BASE_FADE_IN_TIME = 0.8f;
	protected const float BASE_FADE_OUT_TIME = 0.4f;

	// 親
	protected GameObject	m_oParent;
	// ページ
	protected int					m_nCurPage;
	protected int					m_nNumPage;
	protected int					m_nTotalSec;
	protected float[]				m_fArrInterval;
	protected CSharpEventCreditPage[]
									m_oArrPage;

	/*
	 *	初期化
	 */
	public override void OnInit()
	{
		// クレジットのデータと紐付くマスターのクリア
		CSharpEventManager.GetInstance().ClearCredit();
		// The manager's credit state is cleared before it is marked active, so nothing left from
		// an earlier run carries over.
		CSharpEventManager.GetInstance().SetCreditActive(true);

		// 親
		m_oParent	= RoomViewController.GetInstance().roomAlertPannelPref;

		//
		// テキスト作成
		//

		// データ取得
		CreditMasterDataObject data = CreditMasterManager.GetInstance().GetMasterData();
		// 必要な変数を用意
		m_nNumPage = data.m_oArrMasterData.Length;
		m_nTotalSec = data.m_nTotalSec;
		// 時間比補正
		float total = 0.0f;
		// Each page's interval is its weighted share of m_nTotalSec: a total of 60 s with weights
		// 1, 2, 3 gives 10, 20 and 30 s.
		for (int i = 0; i < m_nNumPage; i ++) total += data.m_oArrMasterData[i].m_nTimeWeight;
		m_fArrInterval = new float[m_nNumPage];
		for (int i = 0; i < m_nNumPage; i ++) m_fArrInterval[i] = m_nTotalSec * data.m_oArrMasterData[i].m_nTimeWeight / total;
		// ページ作成
		m_oArrPage = new CSharpEventCreditPage[m_nNumPage];
		for (int i = 0; i < m_nNumPage; i ++)
		{
			m_oArrPage[i] = new CSharpEventCreditPage();
			// ステップタグ参照
			m_oArrPage[i].m_strStepTag = data.m_oArrMasterData[i].m_strStepTag;
			// ラベルごとにセル作成
			List<CreditLabelData> listLabel = data.m_oArrMasterData[i].m_oListLabel;
			foreach (var label in listLabel)
			{
				// Text is set before SetScale so the measurement sees it. Layout then runs once
				// per page while every label is still inactive and transparent.
				CSharpEventCreditCell cell = CreateCell();
				cell.SetText(label.GetLabel());
				cell.SetScale(CSharpEventCredit.CELL_BASE_SCALE, label.m_nScaleAdjust);
				cell.SetAlignH(label.m_nAlignH);
				m_oArrPage[i].AddCell(cell);
			}
			// レイアウト
			m_oArrPage[i].Layout(CSharpEventCredit.PAGE_BASE_W,
								 CSharpEventCredit.PAGE_BASE_H,
								 MARGIN_BASE_Y,
								 data.m_oArrMasterData[i].m_nAlignV);
		}
	}

	/*
	 *	スタート
	 */
	public override IEnumerator OnEnter()
	{
		// Each page's interval includes the 0.2 s pause before its fade-in, so the wait after the
		// fade-in starts is the interval minus 0.2. The first page has no previous page to fade
		// out.
		yield return new WaitForSeconds(1.0f);
		
		// ページ再生
		m_nCurPage = 0;
		while (m_nCurPage < m_nNumPage)
		{
			// 直前のページをフェードアウト開始
			if (m_nCurPage > 0) m_oArrPage[m_nCurPage-1].FadeOut(BASE_FADE_OUT_TIME);
			// 一瞬待つ
			yield return new WaitForSeconds(0.2f);
			// 現在のステップタグを設定
			CSharpEventManager.GetInstance().SetCreditStepTag(m_oArrPage[m_nCurPage].m_strStepTag);
			// 現在のページをフェードイン開始
			m_oArrPage[m_nCurPage].FadeIn(BASE_FADE_IN_TIME);
			// 規定時間待機
			yield return new WaitForSeconds(m_fArrInterval[m_nCurPage]-0.2f);
			// 次のページへ
			m_nCurPage++;
		}
		// フィニッシュページをフェードアウト開始
		m_oArrPage[m_nNumPage-1].FadeOut(BASE_FADE_OUT_TIME);
		// 余韻
		yield return new WaitForSeconds(1.0f);

		// 自然終了
		OnExit();
	}

	/*
	 *	終了
	 */
	public override void OnExit()
	{
		// 本イベント解放
		for (int i = 0; i < m_nNumPage; i ++)
		{
			// Destroys cells page by page and drops the array, so this needs the m_oArrPage built
			// by OnInit.
			ReleasePage(m_oArrPage[i]);
			m_oArrPage[i] = null;
		}
		m_oArrPage = null;

		// クレジットのデータと紐付くマスターのクリア
		// ステップから抜けてくることがあるので、残り物はここでも回収
		CSharpEventManager.GetInstance().ClearCredit();
	}

	//
	// 以下、 Prefab関係
	//

	// ページ削除
	protected void ReleasePage(CSharpEventCreditPage page)
	{
		List<CSharpEventCreditCell> list = page.m_oListCell;
		int num = list.Count;
		// Walks backwards so that RemoveAt never shifts an element still to be visited.
		for (int i = num-1; i >= 0; i --)
		{
			ReleaseCell(list[i]);
			list.RemoveAt(i);
		}
		page.m_oListCell = null;
	}

	// セル生成
	protected CSharpEventCreditCell CreateCell()
	{
		// 親に追加して正常参照
		CSharpEventCreditCell		cell;
		
		cell = new CSharpEventCreditCell();
		// Each label is a new child of the room alert panel and stays inactive at alpha 0 until
		// its page fades in.
		GameObject eff = FileUtility.LoadResource("Prefabs/Room/AlrelinRoom/ng_CreditCell") as GameObject;
		cell.m_oLabel = NGUITools.AddChild(m_oParent, eff);
		cell.m_oLabel.SetActive(false);
		cell.m_oLabelScript = cell.m_oLabel.GetComponent<UILabel>();
		cell.m_oLabelScript.alpha = 0.0f;

		// ゲームオブジェクトにスクリプト
		cell.m_oCallback = cell.m_oLabel.AddComponent<CSharpEventCreditCellCallback>();
		cell.m_oCallback.m_oLabel = cell.m_oLabel;
		cell.m_oCallback.m_oLabelScript = cell.m_oLabelScript;

		return cell;
	}

	// セル削除
	protected void ReleaseCell(CSharpEventCreditCell cell)
	{
		if (cell.m_oLabel != null)
		{
			GameObject.Destroy(cell.m_oLabel);
			cell.m_oLabel = null;
		}
		if (cell.m_oCallback != null)
		{
			GameObject.Destroy(cell.m_oCallback);
			cell.m_oCallback= null;
		}
		if (cell.m_oLabelScript != null)
		{
			GameObject.Destroy(cell.m_oLabelScript);
			cell.m_oLabelScript= null;
		}
	}
}
