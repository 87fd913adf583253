/*
 * Serializable array of strings for one key, one per locale index; GetLocalizedString returns the
 * entry at that index, while a null array or an index outside the array, including -1 from a
 * failed locale lookup, is logged and gives null.
 */
using UnityEngine;
using System;



[Serializable]
public struct LocalizedStringInfo
{
	[SerializeField]
	private string[] values;
	
	public LocalizedStringInfo(string [] v)
	{
		values = v;
	}
	
	/// <summary>
	/// Gets a specific localized string from a locale index.
	/// </summary>
		public string GetLocalizedString (int localeIndex)
		{
			if (values == null || localeIndex < 0 || localeIndex >= values.Length) {
				Debug.LogError ("LocalizedStringInfo GetLocalizedString index out of range. localeIndex:" + localeIndex);
				if (values != null) {
					Debug.LogError ("LocalizedStringInfo GetLocalizedString index out of range. values.Length:" + values.Length );
				}
				return null;
			}
			return values [localeIndex];
		}
		
}
