/*
 * Holds the current language as an eLang name and starts at JP. SetLang accepts only a defined
 * name and otherwise picks JP or EN from RegionInfo. SetLangForceForRegion swaps in the region
 * language and saves the previous one for ResetLangForce.
 */
using System;

/// <summary>
/// 現在の表示言語(Locale.eLang の名前). 保存された言語(SaveDataManager.LANG)が無ければ地域から決める.
/// </summary>
public static class LangInfo
{
	private static string _lang = Locale.eLang.JP.ToString();
	// SetLangForceForRegion の前の言語.
	private static string _langBeforeForce;

	public static string Lang
	{
		get { return _lang; }
	}

	public static bool IsLangJP
	{
		get { return _lang == Locale.eLang.JP.ToString(); }
	}

	public static bool IsLangEN
	{
		get { return _lang == Locale.eLang.EN.ToString(); }
	}

	public static void SetLang(string lang)
	{
		// Enum names must match exactly, so a misspelled or differently cased value falls back to
		// the region language.
		if (string.IsNullOrEmpty(lang) || !Enum.IsDefined(typeof(Locale.eLang), lang))
		{
			lang = GetLangForRegion();
		}
		_lang = lang;
	}

	/// <summary>
	/// デバッグ用: 次の言語にする.
	/// </summary>
	public static string SetNextLang()
	{
		Locale.eLang current = (Locale.eLang)Enum.Parse(typeof(Locale.eLang), _lang);
		int count = Enum.GetValues(typeof(Locale.eLang)).Length;
		// The count wraps round, so the last value goes back to value 0. This relies on the enum
		// values running from 0 without gaps.
		_lang = ((Locale.eLang)(((int)current + 1) % count)).ToString();
		return _lang;
	}

	/// <summary>
	/// 地域のデータ(呪文・ダンジョン)を引く間、言語を地域の言語にする. ResetLangForce で戻す.
	/// </summary>
	public static void SetLangForceForRegion()
	{
		// Only one previous language is kept. A second call before ResetLangForce would save the
		// forced language instead.
		_langBeforeForce = _lang;
		_lang = GetLangForRegion();
	}

	public static void ResetLangForce()
	{
		_lang = _langBeforeForce;
	}

	private static string GetLangForRegion()
	{
		return RegionInfo.IsRegionJP ? Locale.eLang.JP.ToString() : Locale.eLang.EN.ToString();
	}
}
