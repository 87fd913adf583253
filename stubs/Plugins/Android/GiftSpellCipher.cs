// Stand-in for the native plug-in's gift-spell sealing: a record (date, craft key, dungeon, level) sealed with a key of the region into 24 spell letters.
using System;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace jp.dratara.plugin
{
	internal static class GiftSpellCipher
	{
		const int SpellLength = 24;
		const int TagLength = 4;
		// createDate 4, folkCraftKey 5, dungeonID 3, level 1 (big-endian).
		const int RecordLength = 13;
		// The letters the spell form takes: hiragana in Japan, letters and digits elsewhere.
		const string Alphanumeric = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

		static string Letters(string region)
		{
			if (region != "JP") {
				return Alphanumeric;
			}
			StringBuilder sb = new StringBuilder();
			for (char c = 'ぁ'; c <= 'ん'; c++) {
				sb.Append(c);
			}
			return sb.ToString();
		}

		static byte[] Key(string region)
		{
			return SHA256.HashData(Encoding.UTF8.GetBytes("gift-spell/" + region));
		}

		// The record is enciphered with a key stream drawn from its own tag, the tag being the record's MAC.
		internal static string Seal(string region, long createDate, long folkCraftKey, int dungeonID, int level)
		{
			byte[] record = new byte[RecordLength];
			Put(record, 0, 4, createDate);
			Put(record, 4, 5, folkCraftKey);
			Put(record, 9, 3, dungeonID);
			Put(record, 12, 1, level);
			byte[] key = Key(region);
			byte[] sealedBytes = new byte[TagLength + RecordLength];
			Array.Copy(HMACSHA256.HashData(key, record), sealedBytes, TagLength);
			byte[] stream = HMACSHA256.HashData(key, sealedBytes.AsSpan(0, TagLength).ToArray());
			for (int i = 0; i < RecordLength; i++) {
				sealedBytes[TagLength + i] = (byte)(record[i] ^ stream[i]);
			}
			string letters = Letters(region);
			BigInteger value = new BigInteger(sealedBytes, isUnsigned: true, isBigEndian: true);
			char[] spell = new char[SpellLength];
			for (int i = SpellLength - 1; i >= 0; i--) {
				spell[i] = letters[(int)(value % letters.Length)];
				value /= letters.Length;
			}
			return new string(spell);
		}

		// Null unless the spell is one sealed with the region's key.
		internal static PluginDatabase.GiftSpell Open(string region, string spell)
		{
			string letters = Letters(region);
			if (spell == null || spell.Length != SpellLength) {
				return null;
			}
			BigInteger value = BigInteger.Zero;
			foreach (char c in spell) {
				int digit = letters.IndexOf(c);
				if (digit < 0) {
					return null;
				}
				value = value * letters.Length + digit;
			}
			byte[] bytes = value.ToByteArray(isUnsigned: true, isBigEndian: true);
			if (bytes.Length > TagLength + RecordLength) {
				return null;
			}
			byte[] sealedBytes = new byte[TagLength + RecordLength];
			Array.Copy(bytes, 0, sealedBytes, sealedBytes.Length - bytes.Length, bytes.Length);
			byte[] key = Key(region);
			byte[] tag = sealedBytes.AsSpan(0, TagLength).ToArray();
			byte[] stream = HMACSHA256.HashData(key, tag);
			byte[] record = new byte[RecordLength];
			for (int i = 0; i < RecordLength; i++) {
				record[i] = (byte)(sealedBytes[TagLength + i] ^ stream[i]);
			}
			if (!CryptographicOperations.FixedTimeEquals(HMACSHA256.HashData(key, record).AsSpan(0, TagLength), tag)) {
				return null;
			}
			PluginDatabase.GiftSpell s = new PluginDatabase.GiftSpell();
			s.region = region;
			s.spell = spell;
			s.createDate = Get(record, 0, 4);
			s.folkCraftKey = Get(record, 4, 5);
			s.dungeonID = (int)Get(record, 9, 3);
			s.level = (int)Get(record, 12, 1);
			return s;
		}

		static void Put(byte[] bytes, int offset, int length, long value)
		{
			for (int i = length - 1; i >= 0; i--) {
				bytes[offset + i] = (byte)value;
				value >>= 8;
			}
		}

		static long Get(byte[] bytes, int offset, int length)
		{
			long value = 0;
			for (int i = 0; i < length; i++) {
				value = (value << 8) | bytes[offset + i];
			}
			return value;
		}
	}
}
