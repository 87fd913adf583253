/*
 * Reads, and clears with an immediate save, a string stored in PlayerPrefs under DR_URLQUERY.
 */
using UnityEngine;

public class URLSchemePlugin : Object {

	public static string GetURLParams(){
		string q = PlayerPrefs.GetString("DR_URLQUERY");
		return q;
	}

	public static void DeleteURLParams() {
		  PlayerPrefs.SetString("DR_URLQUERY", string.Empty);
		PlayerPrefs.Save();
	}

	public static void HideKeybord() {
	}
}
