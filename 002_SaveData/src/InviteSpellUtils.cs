using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 招待コード(招待した人のユーザーID)と感謝コード(招待した人のID・招待された時刻・送り主)の作成と読み取り.
/// コードは内容+チェック用の2バイトをBase32(A-Z, 2-7)にしたもの. 空白と大文字小文字は無視する.
/// </summary>
public static class InviteSpellUtils
{
	// 感謝コードの有効日数.
	public const int SPELL_ENABLE_DAY = 7;

	private const string BASE32_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
	private const char SEPARATOR = '|';
	private const int CHECK_BYTES = 2;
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
		if (fields.Length != 3 || fields[0] != userID || !long.TryParse(fields[1], out unixTime) || string.IsNullOrEmpty(fields[2]))
		{
			return null;
		}
		long now = PlayerParamsManager.GetInstance().GetServerTime();
		if (now < unixTime || now - unixTime > enableDay * SECONDS_PER_DAY)
		{
			return null;
		}
		return fields[2];
	}

	private static string Encode(string text)
	{
		byte[] body = Encoding.UTF8.GetBytes(text ?? string.Empty);
		byte[] data = new byte[body.Length + CHECK_BYTES];
		Array.Copy(body, data, body.Length);
		Array.Copy(CalcCheck(body), 0, data, body.Length, CHECK_BYTES);

		StringBuilder sb = new StringBuilder();
		int buffer = 0;
		int bits = 0;
		foreach (byte b in data)
		{
			buffer = ((buffer << 8) | b) & 0xFFF;
			bits += 8;
			while (bits >= 5)
			{
				bits -= 5;
				sb.Append(BASE32_CHARS[(buffer >> bits) & 0x1F]);
			}
		}
		if (bits > 0)
		{
			sb.Append(BASE32_CHARS[(buffer << (5 - bits)) & 0x1F]);
		}
		return sb.ToString();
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
		List<byte> data = new List<byte>();
		int buffer = 0;
		int bits = 0;
		foreach (char c in spell.ToUpperInvariant())
		{
			if (char.IsWhiteSpace(c))
			{
				continue;
			}
			int value = BASE32_CHARS.IndexOf(c);
			if (value < 0)
			{
				return null;
			}
			buffer = ((buffer << 5) | value) & 0xFFF;
			bits += 5;
			if (bits >= 8)
			{
				bits -= 8;
				data.Add((byte)(buffer >> bits));
			}
		}
		if (data.Count <= CHECK_BYTES)
		{
			return null;
		}
		byte[] body = data.GetRange(0, data.Count - CHECK_BYTES).ToArray();
		byte[] check = CalcCheck(body);
		for (int i = 0; i < CHECK_BYTES; i++)
		{
			if (data[body.Length + i] != check[i])
			{
				return null;
			}
		}
		try
		{
			return new UTF8Encoding(false, true).GetString(body);
		}
		catch (ArgumentException)
		{
			return null;
		}
	}

	private static byte[] CalcCheck(byte[] body)
	{
		using (MD5 md5 = MD5.Create())
		{
			return md5.ComputeHash(body);
		}
	}
}
