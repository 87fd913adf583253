/*
 * Turns values into one flat text format and reads them back. Each scalar ends with ',', each id
 * or key ends with '=', and each list or dictionary is wrapped in '{' and '}'. Writing fills a
 * StringBuilder created by ReadyForWrite, and GetWriteResult returns its text. Reading walks a
 * string set by ReadyForRead with a single cursor, m_nCur, which every Read and Check method moves
 * past what it consumes. No type tags or lengths are stored, so values must be read back with the
 * matching methods in the same order they were written. Nested objects write themselves through
 * this instance and read themselves back through a constructor that takes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SaveData {
	/// <summary>
	/// Holds a writing state and a reading state side by side, and Reset clears both. Write methods
	/// need ReadyForWrite first, and Read methods need ReadyForRead first.
	/// </summary>
	public class StringData {
		/// <summary>
		/// Each value's integer is used as an index into s_cArrKeyWord, so the order here must
		/// match the order of that array.
		/// </summary>
		public enum eKeyWord {
			ID_END,
			DATA_END,
			OBJECT_START,
			OBJECT_END,
			LIST_START,
			LIST_END,
			VALUE,
		}
		
		/// <summary>
		/// Terminator and bracket characters, one per eKeyWord, in enum order. Nothing escapes them
		/// on write except the CsvAdjust path, so keys and plain strings that contain them shift
		/// the field boundaries when read back.
		/// </summary>
		protected static char[] s_cArrKeyWord = {
			'=', //ID_END
			',', //DATA_END
			'<', //OBJECT_START
			'>', //OBJECT_END
			'{', //LIST_START
			'}', //LIST_END
			'?', //VALUE
		};
		
		/// <summary>
		/// Non-null only after ReadyForWrite. Every Write method uses it without a check, so
		/// writing after construction or Reset throws a NullReferenceException.
		/// </summary>
		protected System.Text.StringBuilder m_oStrBuilder;
		
		/// <summary>
		/// The text being parsed; m_nCur is the index of its next unread character.
		/// </summary>
		protected string m_strWork;
		protected int m_nCur;
		
		
		public StringData() {
			Reset();
		}
		
		/// <summary>
		/// Drops the builder and the parse text and rewinds the cursor, leaving neither writing nor
		/// reading ready.
		/// </summary>
		public void Reset() {
			m_oStrBuilder = null;
			
			m_strWork = null;
			m_nCur = 0;
		}
		
		public void ReadyForWrite() {
			m_oStrBuilder = new System.Text.StringBuilder();
		}
		
		/// <summary>
		/// Does not clear the builder, so calling it again returns everything appended so far.
		/// </summary>
		public string GetWriteResult() {
			return m_oStrBuilder.ToString();
		}
		
		public void Append( string str ) {
			m_oStrBuilder.Append( str );
		}
		
		/// <summary>
		/// Appends only the bare marker with no terminator; a reader matches it with
		/// CheckNextKeyWord.
		/// </summary>
		public void WriteKeyWord( eKeyWord keyword ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)keyword] );
		}
		
		/// <summary>
		/// WriteId(7) appends "7=", which ReadNextId reads back as 7.
		/// </summary>
		public void WriteId( int id ) {
			m_oStrBuilder.Append( id.ToString() );
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
		}
		
		public void WriteKey( string key ) {
			m_oStrBuilder.Append( key );
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
		}
		
		/// <summary>
		/// Writes the decimal digits followed by ','; for example, -3 becomes "-3,".
		/// </summary>
		public void WriteDataInt( int val ) {
			m_oStrBuilder.Append( val.ToString() );
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
		}
		
		public void WriteDataLong( long val ) {
			m_oStrBuilder.Append( val.ToString() );
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
		}
		
		/// <summary>
		/// ToString uses the invariant culture, and float.Parse reads with the invariant culture too,
		/// so the decimal separator is always '.' and cannot split the field.
		/// </summary>
		public void WriteDataFloat( float val ) {
			m_oStrBuilder.Append( val.ToString( CultureInfo.InvariantCulture ) );
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
		}
		
		/// <summary>
		/// Stored as a single digit, "0," or "1,", which ReadNextDataBool reads back.
		/// </summary>
		public void	WriteDataBool( bool val ) {
			m_oStrBuilder.Append( val==false ? "0" : "1" );
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
		}
		
		/// <summary>
		/// Writes two fields, x then y; Vector2(1.5, -2) becomes "1.5,-2,".
		/// </summary>
		public void	WriteDataVector2( Vector2 val ) {
			m_oStrBuilder.Append( val.x.ToString( CultureInfo.InvariantCulture ) );
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			m_oStrBuilder.Append( val.y.ToString( CultureInfo.InvariantCulture ) );
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
		}
		
		/// <summary>
		/// The value is appended unchanged, so it must not contain ',' for ReadNextDataString to
		/// return it whole.
		/// </summary>
		public void	WriteDataString( string val ) {
			m_oStrBuilder.Append( val );
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
		}
		
		/// <summary>
		/// Quotes a value only when it holds ',', '"' or a newline. Quotes are doubled, and each
		/// newline becomes the two characters backslash and n. For example, a"b,c is written as
		/// "a""b,c" followed by ','. Any other value is written bare, just as WriteDataString would
		/// write it.
		/// </summary>
		public void	WriteDataStringWithCsvAdjust( string val ) {
			if ( val.IndexOf( ',' )>=0 || val.IndexOf( '"' )>=0 || val.IndexOf( '\n' )>=0 ) {
				val = val.Replace( "\"", "\"\"" );
				val = val.Replace( "\n", "\\n" );
				m_oStrBuilder.Append( "\"" + val + "\"" );
			} else {
				m_oStrBuilder.Append( val );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
		}
		
		
		
		/// <summary>
		/// [1, 2] becomes "{1,2,}", and an empty list becomes "{}". Every element keeps its own ','
		/// terminator, so no separator logic is needed.
		/// </summary>
		public void	WriteDataIntList( List< int > list ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			for ( int i = 0, n = list.Count; i < n; i++ ) {
				m_oStrBuilder.Append( list[i].ToString() );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		public void	WriteDataLongList( List< long > list ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			for ( int i = 0, n = list.Count; i < n; i++ ) {
				m_oStrBuilder.Append( list[i].ToString() );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		public void	WriteDataFloatList( List< float > list ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			for ( int i = 0, n = list.Count; i < n; i++ ) {
				m_oStrBuilder.Append( list[i].ToString( CultureInfo.InvariantCulture ) );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		public void	WriteDataBoolList( List< bool > list ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			for ( int i = 0, n = list.Count; i < n; i++ ) {
				m_oStrBuilder.Append( list[i]==false ? "0" : "1" );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		/// <summary>
		/// Elements are not escaped. An element that starts with '}' would be taken as the end of
		/// the list by ReadNextDataStringList, and one that contains ',' would be split.
		/// </summary>
		public void	WriteDataStringList( List< string > list ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			for ( int i = 0, n = list.Count; i < n; i++ ) {
				m_oStrBuilder.Append( list[i] );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		/// <summary>
		/// Pairs are written in the dictionary's enumeration order as key '=' value ','. For
		/// example, hp→5 and mp→3 become "{hp=5,mp=3,}".
		/// </summary>
		public void	WriteDataIntDictionary( Dictionary< string, int > dict ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			foreach ( var key in dict.Keys ) {
				m_oStrBuilder.Append( key );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
				m_oStrBuilder.Append( dict[key].ToString() );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		public void	WriteDataLongDictionary( Dictionary< string, long > dict ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			foreach ( var key in dict.Keys ) {
				m_oStrBuilder.Append( key );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
				m_oStrBuilder.Append( dict[key].ToString() );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		public void	WriteDataFloatDictionary( Dictionary< string, float > dict ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			foreach ( var key in dict.Keys ) {
				m_oStrBuilder.Append( key );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
				m_oStrBuilder.Append( dict[key].ToString( CultureInfo.InvariantCulture ) );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		public void	WriteDataBoolDictionary( Dictionary< string, bool > dict ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			foreach ( var key in dict.Keys ) {
				m_oStrBuilder.Append( key );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
				m_oStrBuilder.Append( dict[key]==false ? "0" : "1" );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		public void	WriteDataStringDictionary( Dictionary< string, string > dict ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			foreach ( var key in dict.Keys ) {
				m_oStrBuilder.Append( key );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
				m_oStrBuilder.Append( dict[key] );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.DATA_END] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		/// <summary>
		/// A null or empty value is only logged, and the entry is still written. An empty value
		/// becomes an unquoted empty field, "key=,".
		/// </summary>
		public void	WriteDataStringDictionaryWithCsvAdjust( Dictionary< string, string > dict ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			foreach ( var key in dict.Keys ) {
				if( string.IsNullOrEmpty(dict[key]) ) { Debug.LogError( "StringData WriteDataStringDictionaryWithCsvAdjust value is null. key:"+key ); }
				m_oStrBuilder.Append( key );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
				WriteDataStringWithCsvAdjust( dict[key] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		/// <summary>
		/// Each inner list follows its key directly, with no ',' after its closing brace. For
		/// example: "{a={x,y,}b={}}".
		/// </summary>
		public void	WriteDataStringListDictionary( Dictionary< string, List< string > > dict ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			foreach ( var key in dict.Keys ) {
				m_oStrBuilder.Append( key );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
				WriteDataStringList( dict[key] );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		/// <summary>
		/// Each item appends its own fields through this instance right after its key. The matching
		/// reader relies on the item's constructor consuming exactly that text.
		/// </summary>
		public void	WriteDataDungeonInfoItemDictionary( Dictionary< string, DungeonInfoItem > dict ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			foreach ( var key in dict.Keys ) {
				m_oStrBuilder.Append( key );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
				dict[key].Write( this );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}
		
		public void	WriteDataRewardItemBoxTableInfoDictionary( Dictionary< string, RewardItemBoxTableInfo > dict ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			foreach ( var key in dict.Keys ) {
				m_oStrBuilder.Append( key );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
				dict[key].Write( this );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}

		public void	WriteDataRewardTreasureBoxTableInfoDictionary( Dictionary< string, RewardTreasureBoxTableInfo > dict ) {
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_START] );
			foreach ( var key in dict.Keys ) {
				m_oStrBuilder.Append( key );
				m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.ID_END] );
				dict[key].Write( this );
			}
			m_oStrBuilder.Append( s_cArrKeyWord[(int)eKeyWord.LIST_END] );
		}



		/// <summary>
		/// Returns the text from the cursor up to, but not including, the next end character, and
		/// moves the cursor past that character. With "12,7," it returns "12" and sets m_nCur to 3,
		/// then returns "7" with m_nCur at 5. If no end character remains, IndexOf gives -1, the
		/// length passed to Substring is negative, and it throws.
		/// </summary>
		protected string ReadNext( char end ) {
			int old = m_nCur;
			m_nCur =  m_strWork.IndexOf( end, old ) + 1;
			return m_strWork.Substring( old, m_nCur - 1 - old );
		}
		

		/// <summary>
		/// Reverses WriteDataStringWithCsvAdjust. A field that starts with '"' is read up to the
		/// first end character found outside quotes. Any other field is read just as ReadNext reads
		/// it.
		/// </summary>
		protected string ReadNextWithCsvAdjust( char end ) {
			
			int old = m_nCur;
			if ( m_strWork[m_nCur++] == '"' ) {
				old++;
				// escape is true while inside quotes, and each '"' toggles it. A doubled ""
				// toggles it twice and stays inside. Tracing "a,b", each field: the ',' after a is
				// skipped while escape is true, the closing quote sets it false, and the next ','
				// ends the loop.
				bool escape = true;
				while(true){
					char c=m_strWork[m_nCur++];
					if(c==end&&escape==false){
						break;
					}
					if(c=='"'){
						escape = !escape;
					}
				}
				// By now m_nCur is one past the terminator. Subtracting 2 drops both the
				// terminator and the closing quote, and old already skipped the opening quote, so
				// "a,b", yields a,b.
				string str = m_strWork.Substring( old, m_nCur - 2 - old );
				str = str.Replace( "\"\"", "\"" );
				str = str.Replace( "\\n", "\n" );
				return str;
			} else {
				// m_nCur was already advanced past the first character, but old still marks the
				// field start. An empty field, where the first character is the terminator,
				// returns "" with the cursor just after it.
				m_nCur =  m_strWork.IndexOf( end, old ) + 1;
				return m_strWork.Substring( old, m_nCur - 1 - old );
			}
		}
		
		

		/// <summary>
		/// Looks at one character and consumes it only on a match, so a failed check leaves the
		/// cursor unchanged for the next read. At the end of the text, the index throws.
		/// </summary>
		public bool CheckNextKeyWord( eKeyWord keyword ) {
			if ( m_strWork[m_nCur] == s_cArrKeyWord[(int)keyword] ) {
				m_nCur++;
				return true;
			} else {
				return false;
			}
		}
		
		/// <summary>
		/// Restarts parsing at index 0 of the new text and leaves any write builder untouched.
		/// </summary>
		public void	ReadyForRead( string str ) {
			m_strWork = str;
			m_nCur = 0;
		}

		public int ReadNextId() {
			string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
			// Parse throws a FormatException when the text before '=' is not a number, for example
			// when the reads are out of order.
			return int.Parse(str);
		}
		
		public string ReadNextKey() {
			return ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
		}

		public int ReadNextDataInt() {
			string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
			return int.Parse(str);
		}
		
		public long	ReadNextDataLong() {
			string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
			return long.Parse(str);
		}

		public float ReadNextDataFloat() {
			string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
			return float.Parse(str, CultureInfo.InvariantCulture);
		}
		
		public bool	ReadNextDataBool() {
			string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
			// Any text other than "0" counts as true, including an empty field.
			return str != "0";
		}
		
		public Vector2 ReadNextDataVector2() {
			string str1 = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
			string str2 = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
			// Reads x first and then y, the order WriteDataVector2 writes them.
			return new Vector2( float.Parse(str1, CultureInfo.InvariantCulture), float.Parse(str2, CultureInfo.InvariantCulture) );
		}

		public string ReadNextDataString() {
			return ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
		}
		
		
		public List<int> ReadNextDataIntList() {
			List<int> list = new List<int>();
			// When the next character is not '{', no field is consumed and an empty list is
			// returned. An input of "{}" also gives an empty list, because the loop finds '}' at
			// once.
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					list.Add( int.Parse(str) );
				}
			}
			return list;
		}
		
		public List<long> ReadNextDataLongList() {
			List<long> list = new List<long>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					list.Add( long.Parse(str) );
				}
			}
			return list;
		}
		
		public List<float> ReadNextDataFloatList() {
			List<float> list = new List<float>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					list.Add( float.Parse(str, CultureInfo.InvariantCulture) );
				}
			}
			return list;
		}
		
		public List<bool> ReadNextDataBoolList() {
			List<bool> list = new List<bool>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					list.Add( str != "0" );
				}
			}
			return list;
		}
		
		public List<string> ReadNextDataStringList() {
			List<string> list = new List<string>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					list.Add( str );
				}
			}
			return list;
		}

	
		public Dictionary<string, int> ReadNextDataIntDictionary() {
			Dictionary<string, int> dict = new Dictionary<string, int>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string key = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
					string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					// Dictionary.Add throws an ArgumentException if the text repeats a key.
					dict.Add( key, int.Parse(str) );
				}
			}
			return dict;
		}
		
		public Dictionary<string, long> ReadNextDataLongDictionary() {
			Dictionary<string, long> dict = new Dictionary<string, long>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string key = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
					string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					dict.Add( key, long.Parse(str) );
				}
			}
			return dict;
		}

		public Dictionary<string, float> ReadNextDataFloatDictionary() {
			Dictionary<string, float> dict = new Dictionary<string, float>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string key = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
					string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					dict.Add( key, float.Parse(str, CultureInfo.InvariantCulture) );
				}
			}
			return dict;
		}
		
		public Dictionary<string, bool> ReadNextDataBoolDictionary() {
			Dictionary<string, bool> dict = new Dictionary<string, bool>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string key = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
					string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					dict.Add( key, str != "0" );
				}
			}
			return dict;
		}

		public Dictionary<string, string> ReadNextDataStringDictionary() {
			Dictionary<string, string> dict = new Dictionary<string, string>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string key = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
					string str = ReadNext(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					dict.Add( key, str );
				}
			}
			return dict;
		}
		
		public Dictionary<string, string> ReadNextDataStringDictionaryWithCsvAdjust() {
			Dictionary<string, string> dict = new Dictionary<string, string>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string key = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
					// Only the value goes through the quote handling; the key is read plainly up
					// to '='.
					string str = ReadNextWithCsvAdjust(s_cArrKeyWord[(int)eKeyWord.DATA_END]);
					dict.Add( key, str );
				}
			}
			return dict;
		}
		
		public Dictionary<string, List<string>> ReadNextDataStringListDictionary() {
			Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string key = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
					// The inner read consumes its own '{' and '}', so the outer check then sees
					// either the next key or the closing '}'.
					List<string> list = ReadNextDataStringList();
					dict.Add( key, list );
				}
			}
			return dict;
		}
		
		public Dictionary<string, DungeonInfoItem> ReadNextDataDungeonInfoItemDictionary() {
			Dictionary<string, DungeonInfoItem> dict = new Dictionary<string, DungeonInfoItem>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string key = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
					// The constructor reads the item's fields from this same cursor. It must
					// consume exactly what the item's Write produced, or the next key read goes
					// out of step.
					DungeonInfoItem item = new DungeonInfoItem( this );
					dict.Add( key, item );
				}
			}
			return dict;
		}
		
		public Dictionary<string, RewardItemBoxTableInfo> ReadNextDataRewardItemBoxTableInfoDictionary() {
			Dictionary<string, RewardItemBoxTableInfo> dict = new Dictionary<string, RewardItemBoxTableInfo>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string key = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
					// Like the dungeon entries, each value is rebuilt by its constructor from the
					// shared cursor, right after its key's '='.
					RewardItemBoxTableInfo item = new RewardItemBoxTableInfo( this );
					dict.Add( key, item );
				}
			}
			return dict;
		}
		
		public Dictionary<string, RewardTreasureBoxTableInfo> ReadNextDataRewardTreasureBoxTableInfoDictionary() {
			Dictionary<string, RewardTreasureBoxTableInfo> dict = new Dictionary<string, RewardTreasureBoxTableInfo>();
			if ( CheckNextKeyWord( eKeyWord.LIST_START ) ) {
				while ( CheckNextKeyWord( eKeyWord.LIST_END ) == false ) {
					string key = ReadNext(s_cArrKeyWord[(int)eKeyWord.ID_END]);
					// The constructor must leave the cursor at the next key or at the closing '}'
					// so that the loop's check can end the dictionary.
					RewardTreasureBoxTableInfo item = new RewardTreasureBoxTableInfo( this );
					dict.Add( key, item );
				}
			}
			return dict;
		}

	}
	
}
