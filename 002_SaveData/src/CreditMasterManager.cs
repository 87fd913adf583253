using UnityEngine;
using System;

/// <summary>
/// クレジット/スタッフロールのマスターデータ管理クラス
/// </summary>
[Serializable()]
public class CreditMasterManager
{
	/// <summary>
	/// マスターデータ（現在使用中の物）
	/// </summary>
	private CreditMasterDataObject m_oMasterData;
	
	/// <summary>
	/// アプリ内のスタティック登録のマスターデータ
	/// </summary>
	private CreditMasterDataObject m_oMasterData0;

	/// <summary>
	/// ダウンロードデータ
	/// </summary>
	private CreditMasterDataObject m_oMasterDataAdd;

	/// <summary>
	/// 自クラス参照
	/// </summary>
	private static CreditMasterManager s_oInstance;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CreditMasterManager()
	{ }

	/// <summary>
	/// 自クラスインスタンス取得
	/// </summary>
	public static CreditMasterManager GetInstance()
	{
		if(s_oInstance == null) {
			s_oInstance = new CreditMasterManager ();
		}
		return s_oInstance;
	}

	/// <summary>
	/// マスターデータを .asset ファイルから読み込む
	/// </summary>
	public void LoadMasterData()
	{
		try {
			// Resources.Load returns null for a missing asset rather than throwing, so both fields
			// can end up null without reaching the catch block.
			m_oMasterData0 = Resources.Load<CreditMasterDataObject>("ScriptableObject/Credit/CreditMasterDataObject");
			m_oMasterData = m_oMasterData0;
		}
		catch(Exception) {
			m_oMasterData0 = null;
			m_oMasterData = null;
			return;
		}
	}

	/// <summary>
	/// 更新済みマスターデータと差し替える
	/// </summary>
	/// <param name="obj">更新済みマスターデータ</param>
	public void UpdateMasterData(CreditMasterDataObject obj)
	{
		// Downloaded data that is null or fails IsValid is ignored, and the data currently in use
		// is kept.
		if(obj != null && obj.IsValid()) {
			m_oMasterDataAdd = obj;
			m_oMasterData = m_oMasterDataAdd;

			// バックアップ用データは削除
			m_oMasterData0 = null;
		}
	}
	
	/// <summary>
	/// クレジットマスターデータの取得
	/// </summary>
	public CreditMasterDataObject GetMasterData()
	{
		return m_oMasterData;
	}
};
