/*
 * Fills {key} placeholders from a dictionary and can turn literal backslash-n into line breaks.
 * The params overload builds the dictionary from alternating keys and values.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class TextFormatter : UnityEngine.Object
{

#region Fields

	public static string replacementPrefix = "{";
	public static string replacementSuffix = "}";

#endregion

#region Static Methods

	public static string Format(string text, Dictionary<string, object> replacements, bool convertsLineBreaks)
	{
		string resultString = text;

		if (replacements != null)
		{
			// The default pattern is \{([^}]+)\}: "Hi {name}" with name = Bob gives "Hi Bob", and
			// unknown keys become empty.
			string searchingPattern = string.Format("{0}([^{1}]+){1}", Regex.Escape(replacementPrefix), Regex.Escape(replacementSuffix));
			resultString = Regex.Replace(text, searchingPattern, delegate(Match match)
			{
				string key = match.Groups[1].Value;

				return (!replacements.ContainsKey(key)) ? string.Empty : replacements[key].ToString();
			});
		}

		// 改行文字の変換
		if (convertsLineBreaks)
		{
			resultString = resultString.Replace(@"\n", "\n");
		}

		return resultString;
	}

	public static string Format(string text, params object[] args)
	{
		if (args.Length == 1 && args[0].GetType() == typeof(Dictionary<string, object>))
		{
			// 辞書形式の引数
			return Format(text, (Dictionary<string, object>)args[0], true);
		}
		else
		{
			// a0, a1, a2, ... 形式の引数
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			// In an odd-length list the trailing bool sits at i = Length - 1 and is skipped as a
			// non-string key, so args[i+1] is never read.
			for (int i = 0; i < args.Length; i += 2)
			{
				if (args[i].GetType() == typeof(string))
				{
					dictionary.Add((string)args[i], args[i+1]);
				}
			}

			bool convertsLineBreaks = true;
			if (args.Length % 2 == 1)
			{
				convertsLineBreaks = (bool)args[args.Length-1];
			}

			return Format(text, dictionary, convertsLineBreaks);
		}
	}

#endregion
}
