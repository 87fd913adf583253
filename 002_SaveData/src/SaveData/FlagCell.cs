/*
 * Keeps a string-keyed, string-valued flag table as a list of FlagCell pairs. It is persisted
 * through StringData as alternating key and value strings between the object markers. Lookups trim
 * the key and scan linearly with a case-insensitive comparison, and the helpers below read
 * particular flags as booleans or a chapter number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SaveData
{
	[System.Serializable]
	public class FlagCell
	{
		public string m_strKey;
		public string m_strVal;
	};

	[System.Serializable]
	public class FlagData
	{
		//----------------------------------------------------------
		[SerializeField]
		protected List<FlagCell> m_oListCell;
		
		//----------------------------------------------------------
		// 以下、関数群
		//----------------------------------------------------------
		public FlagData()
		{
			Reset();
		}
		
		public FlagData( StringData sd )
		{
			// Read creates the list itself, so this constructor does not call Reset.
			Read( sd );
		}
		
		public string getVal( string key ) 
		{
			// keyチェック
			if ( string.IsNullOrEmpty(key) ){
				return null;
			}
			// Keys are trimmed and matched ignoring case, so " Foo" and "foo" name the same flag;
			// a null or empty key returns null.
			key = key.Trim();
			// valを取得する
			foreach ( FlagCell fc in m_oListCell ){
				if ( key.Equals( fc.m_strKey, StringComparison.OrdinalIgnoreCase ) ){
					return fc.m_strVal;
				}
			}
			return null;
		}

		public void setVal( string key, string val )
		{
			// keyチェック
			if ( string.IsNullOrEmpty(key) ){
				return;
			}
			key = key.Trim();
			// A null val removes the first matching cell. A non-null val replaces the first match
			// or appends a new cell holding the trimmed key.
			if ( val == null ){
				// keyが既に存在する場合は削除
				foreach ( FlagCell fc in m_oListCell ){
					if ( key.Equals( fc.m_strKey, StringComparison.OrdinalIgnoreCase ) ){
						m_oListCell.Remove( fc );
						return;
					}
				}
			} else {
				// keyが既に存在する場合はval書き換え
				foreach ( FlagCell fc in m_oListCell ){
					if ( key.Equals( fc.m_strKey, StringComparison.OrdinalIgnoreCase ) ){
						fc.m_strVal = val;
						return;
					}
				}
				
				// keyが存在しない場合は新規追加
				FlagCell fc2 = new FlagCell();
				fc2.m_strKey = key;
				fc2.m_strVal = val;
				m_oListCell.Add( fc2 );
			}
		}

		// 指定したフラグが"true"かどうか
		public bool checkValAsBool( string key )
		{
			string val = getVal( key );
			// Any casing of "true" counts; a missing flag or any other text gives false.
			if ( val != null && val.Equals( "true", StringComparison.OrdinalIgnoreCase ) ){
				return true;
			}
			return false;
		}

		//----------------------------------------------------------
		/// @brief リセット
		public void Reset()
		{
			m_oListCell = new List<FlagCell>();
		}
		
		//----------------------------------------------------------
		/// @brief 読み込み
		public void Read( StringData sd )
		{
			m_oListCell = new List<FlagCell>();
			if ( sd.CheckNextKeyWord( StringData.eKeyWord.OBJECT_START ) ){
				// Cells are appended in stream order without merging duplicates, and getVal then
				// returns the first one.
				while (!sd.CheckNextKeyWord( StringData.eKeyWord.OBJECT_END ) ){
					FlagCell fc = new FlagCell();
					fc.m_strKey = sd.ReadNextDataString();
					fc.m_strVal = sd.ReadNextDataString();
					m_oListCell.Add( fc );
				}
			}
		}
		
		//----------------------------------------------------------
		/// @brief 書き込み
		public void Write( StringData sd )
		{
			sd.WriteKeyWord( StringData.eKeyWord.OBJECT_START );
			{
				foreach ( FlagCell fc in m_oListCell ){
					sd.WriteDataString( fc.m_strKey );
					sd.WriteDataString( fc.m_strVal );
				}
			}
			sd.WriteKeyWord( StringData.eKeyWord.OBJECT_END );
		}

		// 現在進行中の章進行度を取得する
		public int GetEventChapter()
		{
			// Reads from the SaveDataManager's Flag table, not necessarily this instance; a
			// missing or non-numeric value gives chapter 0.
			string buf = SaveDataManager.GetInstance().Flag.getVal("event_chapter");
			int chapter = 0;
			int.TryParse( buf, out chapter );
			return chapter;
		}
		
		// ゲーム開始したかどうか
		public bool IsGameStarted()
		{
			return checkValAsBool("RoomEvent_101");
		}
		
		// チュートリアル受講したかどうか
		public bool IsTutorialStarted()
		{
			return checkValAsBool("RoomEvent_102b");
		}
		
		// ロックダンジョンの解禁イベントをチェック
		public bool IsLockDungeonEnabled()
		{
			return checkValAsBool("RoomEvent_LockDungeon_FirstAppear");
		}
		
		// クリアしたかどうか
		public bool IsStoryCleared()
		{
			int chapter = GetEventChapter();
			// A stored event_chapter of "6" or higher returns true; "5" or an absent flag returns
			// false.
			return chapter>=6;
		}
		
		// 2周目かどうか
		public bool IsAlrelinII()
		{
			return checkValAsBool("RoomEvent_Yamatesen_Unlock");
		}
	};
}
