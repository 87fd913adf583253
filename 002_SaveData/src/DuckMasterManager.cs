using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ダック機能の定数マスタデータ
/// </summary>
public class DuckMasterData
{
	//APリジェネ処理間隔Milli秒
	public int msecPerAp;
}

/// <summary>
/// 定数マネージャー
/// </summary>
public class DuckMasterManager
{
	/// <summary>
	/// シングルトン化
	/// </summary>
	private static DuckMasterManager s_oInstance = null;
	
	//ダック定数情報
	private Dictionary<string, DuckMasterData> m_dictDuckMaster;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public DuckMasterManager()
	{
		ClearCache();
	}
	
	/// <summary>
	/// インスタンスの取得
	/// </summary>
	/// <returns>インスタンス</returns>
	public static DuckMasterManager GetInstance()
	{
		if( s_oInstance == null ){
			s_oInstance = new DuckMasterManager();
		}
		return s_oInstance;
	}
	
	/// <summary>
	/// キャッシュのクリア
	/// </summary>
	public void ClearCache()
	{
		m_dictDuckMaster = new Dictionary<string, DuckMasterData>();
	}
	
	/// <summary>
	/// 定数マスタデータを返す。
	/// </summary>
	/// <returns>定数マスタデータ</returns>
	public DuckMasterData GetMasterData( int num )
	{
		// Results are cached per key "total_N"; ClearCache must be called for changed master data
		// to take effect.
		string key = "total_" + num.ToString();
		if( m_dictDuckMaster.ContainsKey(key) ){
			return m_dictDuckMaster[key];
		}
		DuckMasterData mdata = GetMasterData0(key);
		m_dictDuckMaster.Add(key, mdata);
		return mdata;
	}
	
	/// <summary>
	/// 定数マスタデータを返す
	/// </summary>
	/// <returns>定数マスタデータ</returns>
	private DuckMasterData GetMasterData0(string key)
	{
		DuckMasterData mdata = new DuckMasterData();
		// Key "total_3" always gets an interval of 0; every other key copies msecPerAp from the
		// current master data.
		if (key == "total_3" ){
			mdata.msecPerAp = 0;
		}else{
			// Throws if master data is not loaded yet, and nothing is cached in that case.
			mdata.msecPerAp = DRMasterManager.GetInstance().GetMasterData().msecPerAp;
		}
		return mdata;
	}
}
