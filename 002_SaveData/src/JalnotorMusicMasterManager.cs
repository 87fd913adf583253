using System;
using System.Collections.Generic;
using UnityEngine;

// ボーズミュージックのMasterDataを操作するクラス
public class JalnotorMusicMasterManager
{
	// JalnotorMusicMasterManagerのインスタンス
    static private JalnotorMusicMasterManager _instance;

	// マスターデータ
	private JalnotorMusicMasterDataObject _masterDataObject;

	// マスターデータ（差分用）
	private JalnotorMusicMasterDataObject _masterDataObjectAdd;

	/// <summary>
	/// コンストラクタ
	/// </summary>
   	public JalnotorMusicMasterManager()
	{
    }

    /// <summary>
	/// インスタンスを取得する関数
    /// </summary>
	/// <returns>JalnotorMusicMasterManagerのインスタンス</returns>
    static public JalnotorMusicMasterManager GetInstance()
	{
        // The instance is created lazily on first call; there is no locking, so this assumes calls
        // come from the Unity main thread only.
        if (_instance == null)
		{
            _instance = new JalnotorMusicMasterManager();
        }

        return _instance;
    }

  	// ************************* マスターデータを .asset ファイルから読み込む関数 ************************* //
    public void LoadMasterData()
	{
		try
		{
			// Resources.Load returns null rather than throwing when the asset is missing, so a
			// null _masterDataObject is possible even when no exception is caught.
			_masterDataObject = Resources.Load<JalnotorMusicMasterDataObject>("ScriptableObject/Jalnotor/JalnotorMusicMasterDataObject");
		}
		catch(Exception)
		{
			_masterDataObject = null;
		}
	}
	// ・・・・・・・・・・・・・・・・・・・・・・・・・・・ マスターデータを .asset ファイルから読み込む関数 ・・










   
  // ************************* マスターデータを受け取る関数 ************************* //
    /// <summary>
    /// 動的ダウンロードで受け取ったマスターデータをセット（差分データ用）
    /// </summary>
    /// <param name="obj">マスターデータ</param>
    public void SetMasterDataObjectAdd(JalnotorMusicMasterDataObject obj)
    {
        // Passing null clears the downloaded data, so later lookups fall back to the bundled
        // asset.
        _masterDataObjectAdd = obj;
    }
    // ・・・・・・・・・・・・・・・・・・・・・・・・・・・ マスターデータを受け取る関数 ・・










    // ************************* マスターデータを取得する関数 ************************* //
    /// <summary>
    /// IDから、マスターデータを取得します。
    /// </summary>
    /// <param name="id">マスターデータのID</param>
    /// <returns>マスターデータ</returns>
	public JalnotorMusicMasterData GetMasterData(string id)
    {
		// An empty id is rejected before either data source is searched, so it never reaches
		// GetMasterData on the data objects.
		if(string.IsNullOrEmpty(id))
		{
			UnityEngine.Debug.LogError("JalnotorMusicMasterManager GetMasterData id is empty.");
			return null;
		}

        JalnotorMusicMasterData ret = null;

        // 差分データから取得
        ret = _masterDataObjectAdd != null ? _masterDataObjectAdd.GetMasterData(id) : null;

        // Downloaded entries win over bundled ones with the same id; the bundled data is consulted
        // only when the downloaded object has no entry for the id.
        if ( ret != null )
        {
            return ret;
        }

        // なければマスターデータから取得
        ret = _masterDataObject != null ? _masterDataObject.GetMasterData(id) : null;

		// 取得できないとエラー
        if ( ret == null )
        {
			UnityEngine.Debug.LogError("JalnotorMusicMasterManager GetMasterData master is null. id:" + id);
        }

        return ret;
    }
    // ・・・・・・・・・・・・・・・・・・・・・・・・ マスターデータを取得する関数 ・・
	
	
    // ************************* 読み込んだ全マスターデータのキー一覧を取得する関数 ************************* //
    /// <summary>
    /// 読み込んだ全マスターデータのキーの一覧を取得
    /// </summary>
    /// <returns>全マスターデータのキーの一覧</returns>
    public string[] GetMasterDataKeys(bool checkRegion = false)
    {
 		if (checkRegion)
 		{
			// When downloaded data is present, its keys are listed together with the keys of the
			// bundled asset, if loaded. If neither object is loaded this throws.
			List<string> keys = new List<string>();
			if (_masterDataObjectAdd != null) keys.AddRange(_masterDataObjectAdd.masterDataKey);
			if (_masterDataObjectAdd == null || _masterDataObject != null) keys.AddRange(_masterDataObject.masterDataKey);

			List<string> ret = new List<string>();
			string region = RegionInfo.Region;

			foreach (string key in keys)
		    {
		        // GetMasterData can return null for a key with no data in either source, and md is
		        // dereferenced without a null check.
		        JalnotorMusicMasterData md = GetMasterData(key);
		        // A key is dropped when the current region appears in its privateRegionArray. A
		        // null array means the entry is shown in every region.
		        if (md.privateRegionArray != null && Array.IndexOf(md.privateRegionArray, region) >= 0)
		        {
		            continue;
		        }

		        // The Contains check removes duplicate keys but costs O(n) per key, so the whole
		        // loop is O(n^2) in the number of keys.
		        if (!ret.Contains(key))
		        {
		            ret.Add(key);
		        }
		    }

 			return ret.ToArray();		
 		}
 		else
 		{
 			// With one object loaded this returns its stored array itself, not a copy, so changes
 			// made by the caller affect the master data. With both, the bundled keys follow the
 			// downloaded ones.
 			if ( _masterDataObjectAdd == null || _masterDataObject == null )
 				return ( _masterDataObjectAdd != null ) ?
 					_masterDataObjectAdd.masterDataKey : _masterDataObject.masterDataKey;
 			List<string> keys = new List<string>(_masterDataObjectAdd.masterDataKey);
 			foreach (string key in _masterDataObject.masterDataKey)
 			{
 				if (!keys.Contains(key)) keys.Add(key);
 			}
 			return keys.ToArray();
 		}
    }
	// ・・・・・・・・・・・・・・・・・・・・・ 読み込んだ全マスターデータのキー一覧を取得する関数 ・・
}
