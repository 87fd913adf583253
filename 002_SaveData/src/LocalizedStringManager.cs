//------------------------------------------------------------------------------
// 多言語対応文字列マネージャー
//------------------------------------------------------------------------------

using System;
using UnityEngine;

/// <summary>
/// Lookups try the optional added table first and fall back to the bundled table, which
/// LoadLocalizedString must have loaded before any lookup.
/// </summary>
public class LocalizedStringManager
{
    static public LocalizedStringManager instance = null;
	LocalizedStringObject localizedStringObject = null;
	LocalizedStringObject localizedStringObjectAdd = null;
	public LocalizedStringManager()
	{
	}
	static public LocalizedStringManager GetInstance()
	{
		if(instance == null){
			instance = new LocalizedStringManager();
		}	
		return instance;
	}
	/// <summary>
	/// 多言語対応文字列テーブルのロード
	/// </summary>
	public void LoadLocalizedString( )
	{
		localizedStringObject = UnityEngine.Resources.Load<LocalizedStringObject> ("ScriptableObject/Localizedstring/LocalizedStringObject");
	}


	public void SetLocalizedStringObjectAdd(LocalizedStringObject obj  )
	{
		this.localizedStringObjectAdd = obj;
	}
	/// <summary>
	/// IDに対応した文字列取得
	/// </summary>
	public string getLocalizedString (string id, bool useDownloadData = true)
	{
		var curlang = LangInfo.Lang;
		string ret = null;

		ret = ( localizedStringObjectAdd != null ) ? localizedStringObjectAdd.GetLocalizedString(id, curlang) : null;
		// A table returns the id itself for a missing key, so a result equal to id is treated as a
		// miss, as is null, and the bundled table is asked.
		if( ret == null || ret == id ) {
			ret = localizedStringObject.GetLocalizedString (id, curlang);

			// For these two ids the bundled result is replaced by a fixed server address, but only
			// when the added table gave no entry of its own.
			if( id == "FileServerURL_ver1110" || id == "FileServerURL"){
				ret = "https://files.example/v100/";
			}
		}
		return ret;

	}

	/// <summary>
	/// リージョンを考慮した文字列取得ローカライズキーが存在しない場合は標準を返す
	/// </summary>
	public string getLocalizedStringWithRegion (string id)
	{
	
		string region = RegionInfo.Region;

		// Outside JP the key "<id>_<region>" is tried first, e.g. "Title" in region "US" reads
		// "Title_US"; when absent an error is logged and the plain id is used.
		if( region != "JP" ) {
			
			if( IsExistLocalizedStringID( id + "_" + region ) ) {
				return getLocalizedString (id + "_" + region );
			} 
			else {
				Debug.LogError( "LocalizedStringManager getLocalizedStringWithRegion id not extst. id:"+ id + " currentRegion:" + region ); 
			}
			
		}

		return getLocalizedString (id);
	}

	/// <summary>
	/// ローカライズIDが文字列に含まれているか
	/// </summary>
	public bool IsExistLocalizedStringID( string id ) {
		// A key present in either table counts, the added table being checked first.
		if ( localizedStringObjectAdd != null ) {
			int keyIndexAdd = Array.IndexOf (localizedStringObjectAdd.keys, id);
			if ( keyIndexAdd >= 0 ) {
				return true;
			}
		}

		int keyIndex = Array.IndexOf( localizedStringObject.keys, id );
		return keyIndex >= 0;
	}
	
	/// <summary>
	/// キー配列を返す
	/// </summary>
	public string[] GetLocalizedStringKeys( ) {
		// When the added table is set only its keys are returned, not merged with the bundled
		// keys, unlike IsExistLocalizedStringID, which checks both.
		if ( localizedStringObjectAdd != null )
			return localizedStringObjectAdd.keys;
		return localizedStringObject.keys;
	}

	public void Dump() {
		this.localizedStringObject.Dump ();
	}
}
