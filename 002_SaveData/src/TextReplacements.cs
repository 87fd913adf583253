using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GetDictionary always returns the same shared instance, so callers' changes are visible
/// everywhere.
/// </summary>
public class TextReplacements : UnityEngine.Object
{
	static Dictionary<string, object> dictionary = new Dictionary<string, object>();

	/// <summary>
	/// dictionary を返す
	/// Format() に渡すためのもの
	/// </summary>
	/// <returns>The dictionary.</returns>
	public static Dictionary<string, object> GetDictionary()
	{
		return dictionary;
	}

	/// <summary>
	/// dictionary を更新する
	/// </summary>
	public static void UpdateDictionary()
	{
	}
}
