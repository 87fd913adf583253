/*
 * Turns user IDs into hex codes that carry a short MD5-based check, and reads them back. Thanks
 * codes carry an ID, a time and a sender instead. Encode appends the first four characters of
 * Utility.CalcMd5 to the text and hex-encodes its UTF-8 bytes. Decode strips whitespace, decodes
 * the hex and returns the body only when its check matches. Thanks codes join three fields with
 * '|'. They must also be addressed to the caller and fall inside the time window.
 */
using System;
using System.Text;

/// <summary>
/// 招待コード(招待した人のユーザーID)と感謝コード(招待した人のID・招待された時刻・送り主)の作成と読み取り.
/// コードは内容+チェック用の文字を16進にしたもの. 空白と大文字小文字は無視する.
/// </summary>
public static class InviteSpellUtils
{
	// 感謝コードの有効日数.
	public const int SPELL_ENABLE_DAY = 7;

	private const char SEPARATOR = '|';
	private const int CHECK_LENGTH = 4;
	private const long SECONDS_PER_DAY = 24L * 60L * 60L;

	/// <summary>
	/// 自分(userID)の招待コード.
	/// </summary>
	public static string CreateInviteSpell(string userID)
	{
		return Encode(userID);
	}

	/// <summary>
	/// 招待コードから招待した人のユーザーIDを返す. 読めない・自分のコードの時はnull.
	/// </summary>
	public static string DecryptionInviteSpell(string spell, string userID)
	{
		string invitedUserID = Decode(spell);
		// Rejecting the separator keeps a thanks code from passing as an invite code.
		if (string.IsNullOrEmpty(invitedUserID) || invitedUserID.IndexOf(SEPARATOR) >= 0 || invitedUserID == userID)
		{
			return null;
		}
		return invitedUserID;
	}

	/// <summary>
	/// 招待した人(invitedUserID)に送る感謝コード. unixTimeが0ならサーバ時刻、senderIDが空ならUUID.
	/// </summary>
	public static string CreateThanksSpell(string invitedUserID, long unixTime, string senderID)
	{
		if (unixTime == 0L)
		{
			unixTime = PlayerParamsManager.GetInstance().GetServerTime();
		}
		if (string.IsNullOrEmpty(senderID))
		{
			senderID = SaveDataManager.GetInstance().UUID;
		}
		return Encode(invitedUserID + SEPARATOR + unixTime + SEPARATOR + senderID);
	}

	/// <summary>
	/// 自分(userID)宛てで、enableDay日以内の感謝コードなら送り主を返す. それ以外はnull.
	/// </summary>
	public static string DecryptionThanksSpell(string spell, string userID, int enableDay)
	{
		string text = Decode(spell);
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		string[] fields = text.Split(SEPARATOR);
		long unixTime;
		// Exactly three fields are required, so none of the three values may contain '|'.
		if (fields.Length != 3 || fields[0] != userID || !long.TryParse(fields[1], out unixTime) || string.IsNullOrEmpty(fields[2]))
		{
			return null;
		}
		long now = PlayerParamsManager.GetInstance().GetServerTime();
		// A time ahead of the server clock is refused. With enableDay 7 the window is 7 * 86400 =
		// 604800 seconds.
		if (now < unixTime || now - unixTime > enableDay * SECONDS_PER_DAY)
		{
			return null;
		}
		return fields[2];
	}

	/// <summary>
	/// 内容 + MD5(Utility.CalcMd5)の先頭 CHECK_LENGTH 桁 を、UTF-8の16進にする.
	/// </summary>
	private static string Encode(string text)
	{
		return Convert.ToHexString(Encoding.UTF8.GetBytes(text + Utility.CalcMd5(text).Substring(0, CHECK_LENGTH)));
	}

	/// <summary>
	/// 読めない・チェックが合わない時はnull.
	/// </summary>
	private static string Decode(string spell)
	{
		if (string.IsNullOrEmpty(spell))
		{
			return null;
		}
		string text;
		try
		{
			// Splitting on null separators drops every whitespace run, so "4142 4344" and
			// "41424344" decode alike. Hex digits may be upper or lower case. An odd length or a
			// non-hex character throws FormatException, which yields null.
			text = Encoding.UTF8.GetString(Convert.FromHexString(string.Concat(spell.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))));
		}
		catch (FormatException)
		{
			return null;
		}
		// The body needs at least one character beyond the four check characters.
		if (text.Length <= CHECK_LENGTH)
		{
			return null;
		}
		string body = text.Substring(0, text.Length - CHECK_LENGTH);
		return Utility.CalcMd5(body).StartsWith(text.Substring(body.Length), StringComparison.Ordinal) ? body : null;
	}
}
