/*
 * Parses one "id|icon|flag" string into read-only button values, dropping empty pieces. Missing
 * values default to empty or false, and the flag goes through bool.Parse, which accepts only
 * "true" or "false" in any case and throws otherwise.
 */
using System;

/// <summary>
/// 原生創世獣ボタン情報.
/// </summary>
public class HaraheriButtonInfo 
{
	public HaraheriButtonInfo(string paramStr)
	{
		string[] springs = paramStr.Split(new string[] {"|"}, StringSplitOptions.RemoveEmptyEntries);

		this.haraheriAdventurerId 	= (springs.Length > 0) ? springs[0] 				 : string.Empty;
		this.iconName 				= (springs.Length > 1) ? springs[1] 				 : string.Empty;
		this.isNew					= (springs.Length > 2) ? bool.Parse(springs[2])	 : false;
	}

	/**	原生創世獣ID	*/
	public string haraheriAdventurerId{ get; private set;}
	/**	アイコン名	*/
	public string iconName{ get; private set;}
	/**	新しい文字が表示されるかのフラグ	*/
	public bool isNew{ get; private set;}
}
