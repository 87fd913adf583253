//------------------------------------------------------------------------------
// 多言語対応文字列オブジェクト
//------------------------------------------------------------------------------

using UnityEngine;
using System;


using System.Text;
using System.Linq;

/// <summary>
/// Parallel arrays: values[i] holds the strings for keys[i], and each of those is indexed by the
/// locale's position in localeKeys.
/// </summary>
public class LocalizedStringObject : ScriptableObject
{
	/// <summary>
	/// キーリスト
	/// </summary>
	public String[] keys;
	/// <summary>
	/// 言語リスト
	/// </summary>
	public LocalizedStringInfo[] values;
	/// <summary>
	/// 言語キー
	/// </summary>
	public String[] localeKeys;
	/// <summary>
	/// 文字列取得
	/// </summary>
	public string GetLocalizedString(string key , string locale )
	{
		int localeIndex = -1;
		int keyIndex = -1;

		// An unknown locale gives index -1, which the value lookup logs and answers with null; an
		// unknown key returns the key itself.
		localeIndex = Array.IndexOf( localeKeys , locale );
		keyIndex = Array.IndexOf( keys , key );


		if( keyIndex >= 0 )
			return this.values [keyIndex].GetLocalizedString (localeIndex);
		else
			return key;
	}
	
	public void Dump() {
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		for( int i=0;i<this.keys.Length;++i ) {
			// Every key is printed with its "JP" string, all in one log entry.
			int localeIndex0 = Array.IndexOf( this.localeKeys , "JP" );
			text.Append( this.keys[i] + " : " + this.values[i].GetLocalizedString (localeIndex0) + "\n" );
		}
		Debug.Log(text);
	}
}
