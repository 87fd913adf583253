/*
 * Holds one item-log record and one display line of the log. Keys are shortened to two-letter
 * markers when a record is appended as text, and EncodeKey and DecodeKey apply at most one dungeon
 * marker and one equipment marker each.
 */
using UnityEngine;
using System;
using System.Text;

namespace SaveData
{
[System.Serializable]
public class ItemLogCell
{
	public string		m_strKey;			// origin name
	public int			m_nVal;
	public long			m_nCreateDateSec;
	public bool			m_bValid;			// 表示したかどうか
	public bool			m_bInAppPurchasedItem;		// 有料課金品かどうか

	public ItemLogCell()
	{}

	// StringBuilderにデータを追加する補助関数
	public void AppendData(StringBuilder sb)
	{
		// Appends three comma-terminated fields: key, value and creation seconds. m_bValid and
		// m_bInAppPurchasedItem are not included.
		sb.Append(EncodeKey(m_strKey)+",");
		sb.Append(m_nVal+",");
		sb.Append(m_nCreateDateSec+",");
	}

	//------------------------------------
	// キー名をエンコードする
	public static string EncodeKey(string key)
	{
		// ダンジョン名
		if ( key.Contains("HaraheriAdventurer_") ){
			// The lock prefix is tested before the plain dungeon prefix, so "Dungeon_Lock_3"
			// becomes "LD@3" rather than "D@Lock_3". This group replaces anywhere in the key,
			// while the equipment group below fires only on a leading prefix, e.g. "Weapon_Sword"
			// to "W@Sword".
			key = key.Replace("HaraheriAdventurer_","HA@");
		}
		else if ( key.Contains("Dungeon_Lock_") ){
			key = key.Replace("Dungeon_Lock_","LD@");
		}
		else if ( key.Contains("Dungeon_") ){
			key = key.Replace("Dungeon_","D@");
		}
		
		// 個数アイテム
		if ( key.StartsWith("Weapon_") ){
			key = key.Replace("Weapon_","W@");
		}
		else if ( key.StartsWith("Armor_") ){
			key = key.Replace("Armor_","A@");
		}
		else if ( key.StartsWith("Shield_") ){
			key = key.Replace("Shield_","S@");
		}
		else if ( key.StartsWith("Helmet_") ){
			key = key.Replace("Helmet_","H@");
		}
		
		return key;
	}
	public static string DecodeKey(string key)
	{
		// デコード
		// ダンジョン名
		if ( key.Contains("HA@") ){
			// Mirrors EncodeKey, checking "LD@" before "D@" because "LD@" contains "D@".
			key = key.Replace("HA@","HaraheriAdventurer_");
		}
		else if ( key.Contains("LD@") ){
			key = key.Replace("LD@","Dungeon_Lock_");
		}
		else if ( key.Contains("D@") ){
			key = key.Replace("D@","Dungeon_");
		}
		
		// 個数アイテム
		if ( key.StartsWith("W@") ){
			key = key.Replace("W@","Weapon_");
		}
		else if ( key.StartsWith("A@") ){
			key = key.Replace("A@","Armor_");
		}
		else if ( key.StartsWith("S@") ){
			key = key.Replace("S@","Shield_");
		}
		else if ( key.StartsWith("H@") ){
			key = key.Replace("H@","Helmet_");
		}

		return key;
	}
};

public class ItemLogLine
{
	public string		m_strLine;			// 表示用文字列
	public bool			m_bLabel;			// ラベルかどうか
	public bool			m_bGet;				// 獲得1/消費0
	public bool			m_bInAppPurchased;	// 有料課金品かどうか

	public ItemLogLine(string line, bool isLabel, bool isGet, bool isInAppPurchased)
	{
		m_strLine = line;
		m_bLabel = isLabel;
		m_bGet = isGet;
		m_bInAppPurchased = isInAppPurchased;
	}
};

}
