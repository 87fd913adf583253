using UnityEngine;
using System;

/// <summary>
/// メール作成画面を開く(mailto).
/// </summary>
public static class MailUtility
{
	public static void Mail(string subject, string body, string to)
	{
		string url = "mailto:" + Uri.EscapeDataString(to ?? string.Empty)
			+ "?subject=" + Uri.EscapeDataString(subject ?? string.Empty)
			+ "&body=" + Uri.EscapeDataString(body ?? string.Empty);
		Application.OpenURL(url);
	}
}
