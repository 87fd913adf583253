/*
 * Parses one "id|date" string into a read-only ID and date; empty pieces are dropped before
 * indexing. IsUpdate reports a change only when a date is stored and it differs from the given
 * string.
 */
using System;

/// <summary>
/// 原生創世獣飯告知情報
/// </summary>
public class HaraheriAdventurerUpdateNoticeInfo 
{
	/**
	 *	文字列から情報を解釈。
	 */
	public HaraheriAdventurerUpdateNoticeInfo(string paramStr)
	{
		string[] springs = paramStr.Split(new string[] {"|"}, StringSplitOptions.RemoveEmptyEntries);

		m_HaraheriAdventurerId 	= (springs.Length > 0) 	 ? springs[0] 		 :  null;
		m_UpdateDate			= (springs.Length > 1)	 ? springs[1] 		 :  string.Empty;
	}

	/**
	 *　原生創世獣ID
	 */
	private 		string 		m_HaraheriAdventurerId;
	public  		string 		haraheriAdventurerId
	{
		get { return m_HaraheriAdventurerId; }
	}

	/**
	 * 日付
	 */
	private 		string 		m_UpdateDate;
	public  		string 		updateDate
	{
		get { return m_UpdateDate; }
	}
	
	public bool IsUpdate(string timeStr)
	{
		if(string.IsNullOrEmpty(m_UpdateDate))
		{
			return false;
		}
		return m_UpdateDate != timeStr;
	}
}
