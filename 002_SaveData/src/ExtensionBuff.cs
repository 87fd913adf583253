using System;
using System.Collections.Generic;
	
/// <summary>
/// Buffs are stored on the character as a "turn#info" string keyed by the enum name.
/// </summary>
public class ExtensionBuff
{
	private class ExtensionBuffParam
	{
		private const char SPLIT_STR = '#';
		
		public int turn;
		public string info;
		
		public ExtensionBuffParam(int _turn, string _info)
		{
			turn = _turn;
			info = _info;
		}

		public ExtensionBuffParam (string param)
		{
			string[] paramData = param.Split(SPLIT_STR);

			// An empty string gives turn 0; text that is not a number makes int.Parse throw.
			turn = (paramData.Length > 0)? int.Parse(paramData[0]): 0;
			// Any text after a second '#' is dropped.
			info = (paramData.Length > 1)? paramData[1]:string.Empty;
		}

		public string GetParamString()
		{
			return this.turn + SPLIT_STR.ToString() + this.info;
		}
	}

	public enum eType
	{
		ForceHit,
		ForceCritical,
	}

	/// <summary>
	/// 拡張バフを付与
	/// </summary>
	/// <param name="status">付与するキャラクター</param>
	/// <param name="type">拡張バフ特性</param>
	/// <param name="turn">拡張バフターン数（３のとき３ターン有効）:-1  = ずっと有効</param>
	/// <param name="info">拡張バフ特性に渡す情報</param>
	public static void SetExtensionBuff(GameBaseStatus status, ExtensionBuff.eType type, int turn, string info)
	{
		ExtensionBuffParam param = new ExtensionBuffParam(turn, info);

		// Writing again under the same key replaces the earlier buff, judging by Add plus Unique
		// in the name.
		status.AddUniqueDataDictionaryStringValue(type.ToString(), param.GetParamString());
	}

	/// <summary>
	/// キャラクターの持つ拡張バフのターン数追加
	/// </summary>
	/// <param name="status">キャラクター</param>
	/// <param name="type">拡張バフの種類</param>
	/// <param name="addTurn">ターン数増減</param>
	public static void AddExtensionBuffTurn(GameBaseStatus status, ExtensionBuff.eType type, int addTurn)
	{
		string paramString = status.GetUniqueDataDictionaryStringValue(type.ToString());
		if (string.IsNullOrEmpty(paramString)) {
			// 含まれてなければ抜ける
			return;
		}

		ExtensionBuffParam param = new ExtensionBuffParam (paramString);
		// A turn of -1 (always active) stays. Others may go to zero or below, after which the buff
		// counts as inactive.
		if (param.turn != -1) {
			param.turn += addTurn;
		}

		status.AddUniqueDataDictionaryStringValue(type.ToString(), param.GetParamString());
	}

	/// <summary>
	/// 拡張バフが有効か判定
	/// </summary>
	/// <param name="status">キャラクター</param>
	/// <param name="type">拡張バフの種類</param>
	public static bool IsEnableExtensionBuff(GameBaseStatus status, ExtensionBuff.eType type)
	{
		string paramString = status.GetUniqueDataDictionaryStringValue(type.ToString());
		if (string.IsNullOrEmpty(paramString)) {
			return false;
		}
		
		ExtensionBuffParam param = new ExtensionBuffParam(paramString);

		// A positive turn counts, and a turn of -1 means the buff is always active.
		return (param.turn > 0 || param.turn == -1);
	}

	/// <summary>
	///　キャラクターの含んでいる有効な拡張バフリストを取得 
	/// </summary>
	/// <param name="status">キャラクター</param>
	public static List<ExtensionBuff.eType> GetEnableExtensionBuffList(GameBaseStatus status)
	{
		List<ExtensionBuff.eType> typeList = new List<ExtensionBuff.eType>();

		foreach (eType type in Enum.GetValues(typeof(eType))) {
			if (IsEnableExtensionBuff(status, type)) {
				typeList.Add(type);
			}
		}

		return typeList;
	}
}
