/*
 * Holds display fields parsed from a slash-separated detail string. The first two fields,
 * background name and boss ID, are required, and up to four message fields may follow. A null or
 * empty string, or one with fewer than two fields, leaves isValid false and every field empty.
 */
using System;

public class ReplaceDungeonInfoForDetailView
{
	public bool   isValid          = false;
	public string bgName           = string.Empty;
	public string bossId           = string.Empty;
	public string mess1            = string.Empty;
	public string mess2            = string.Empty;
	public string mess1_event      = string.Empty;
	public string mess2_event      = string.Empty;

	// ------------------------------------------------
	// Constructor
	// ------------------------------------------------
	public ReplaceDungeonInfoForDetailView(string info)
	{
		if (string.IsNullOrEmpty(info)) {return;}
		
		char[] delim = { '/' };
		
		string [] data = info.Split(delim);
		if (data.Length < 2) {
			Debug.LogError("@@@ ReplaceDungeonInfoForDetailView: INVALID INFO:" + info);
			return;
		}

		isValid      = true;
		bgName       = data[0];
		bossId       = data[1];
		// Missing trailing fields stay empty, and any fields after the sixth are ignored.
		mess1        = data.Length <= 2 ? string.Empty : data[2];
		mess2        = data.Length <= 3 ? string.Empty : data[3];
		mess1_event  = data.Length <= 4 ? string.Empty : data[4];
		mess2_event  = data.Length <= 5 ? string.Empty : data[5];
	}
}
