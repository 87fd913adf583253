using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// クレジット文字情報のデータ格納クラス
/// </summary>
[Serializable()]
public class CreditLabelData
{
	/// <summary>
	/// 日本語（出力）
	/// </summary>
	public string m_strLabelJp;
	/// <summary>
	/// 英語（出力）
	/// </summary>
	public string m_strLabelEn;
	/// <summary>
	/// フランス語（出力）
	/// </summary>
	public string m_strLabelFr;
	/// <summary>
	/// 横アライメント（0:左寄せ、1:中央寄せ、2:右寄せ）
	/// </summary>
	public int m_nAlignH;
	/// <summary>
	/// フォントスケール調整数（0:なし、大きくするほど小さく表示）
	/// </summary>
	public int m_nScaleAdjust;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CreditLabelData()
	{
		m_strLabelJp = string.Empty;
		m_strLabelEn = string.Empty;
		m_strLabelFr = string.Empty;
		m_nAlignH = 0;
		m_nScaleAdjust = 0;
	}
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CreditLabelData(CreditLabelData md)
	{
		m_strLabelJp = md.m_strLabelJp; 
		m_strLabelEn = md.m_strLabelEn;
		m_strLabelFr = md.m_strLabelFr;
		m_nAlignH = md.m_nAlignH;
		m_nScaleAdjust = md.m_nScaleAdjust;
	}
	/// <summary>
	/// 言語別の文字列の取得
	/// </summary>
	public string GetLabel()
	{
		// Only Japanese selects the Jp label. Every other language, French included, gets the
		// English label, and m_strLabelFr is never read here.
		string region = LangInfo.Lang;

		string s;
		if(region == Locale.eLang.JP.ToString())
		{
			s = m_strLabelJp;
		}
		else
		{
			s = m_strLabelEn;
		}
		
		// Each run of three double quotes in the stored text becomes one double quote. For
		// example, """Hi""" displays as "Hi". A null label throws here.
		s = s.Replace("\"\"\"", "\"");
		
		return s;
	}
};
/// <summary>
/// クレジット区切り（ページ）情報のデータ格納クラス
/// </summary>
[Serializable()]
public class CreditPageData
{
	/// <summary>
	/// 文字列群（１行に付き、３言語分）
	/// </summary>
	public List<CreditLabelData> m_oListLabel;
	/// <summary>
	/// 縦アライメント（0:上寄せ、1:中央寄せ、2:下寄せ）
	/// </summary>
	public int m_nAlignV;
	/// <summary>
	/// 待機時間（秒数 * 100）
	/// </summary>
	public int m_nTimeWeight;
	/// <summary>
	/// 演出方法（FadeIn/FadeOut, Skip）
	/// </summary>
	public string m_strStepTag;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CreditPageData()
	{
		m_oListLabel = new List<CreditLabelData>();
		m_nAlignV = 0;
		m_nTimeWeight = 0;
		m_strStepTag = string.Empty;
	}
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CreditPageData(CreditPageData md)
	{
		// The copy constructor deep-copies the label list, so edits to the copy do not affect the
		// source asset.
		m_oListLabel = new List<CreditLabelData>();
		if(md.m_oListLabel != null && md.m_oListLabel.Count > 0)
		{
			foreach(CreditLabelData labelMd in md.m_oListLabel)
			{
				m_oListLabel.Add(new CreditLabelData(labelMd));
			}
		}

		m_nAlignV = md.m_nAlignV;
		m_nTimeWeight = md.m_nTimeWeight;
		m_strStepTag = md.m_strStepTag;
	}
};
/// <summary>
/// クレジット/スタッフロールのマスターデータ
/// </summary>
public class CreditMasterDataObject : ScriptableObject
{
	/// <summary>
	/// クレジット/スタッフロールテキスト区切り単元（順不同）
	/// </summary>
	public CreditPageData[] m_oArrMasterData;
	/// <summary>
	/// クレジット/スタッフロールの合計秒数
	/// </summary>
	public int m_nTotalSec;

	/// <summary>
	/// クレジットデータ有効化チェック
	/// </summary>
	public bool IsValid()
	{
		// This throws if m_oArrMasterData is null; it does not return false in that case.
		return ( ( m_oArrMasterData.Length > 0) && m_nTotalSec > 0 );
	}
};
