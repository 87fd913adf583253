// Stand-in for the native plug-in's gift-spell code: a spell's record packed with a check into 24 letters (hiragana in JP, letters and digits elsewhere).
using System;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace jp.dratara.plugin
{
	internal static class GiftSpellCode
	{
		const int Length = 24;
		// 64 hiragana (6 bits a letter) for JP, 32 letters and digits (5 bits) for the other regions.
		const string Hiragana = "あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわをんがぎぐげござじずぜぞだぢづでどばびぶ";
		const string Alphanumeric = "0123456789ABCDEFGHJKMNPQRSTVWXYZ";
		// createDate (4 bytes), folkCraftKey (5), dungeonID (2), level (2).
		const int RecordBytes = 13;

		static string AlphabetOf(string region)
		{
			return region == "JP" ? Hiragana : Alphanumeric;
		}

		// All the bytes a spell holds: the record and then its check.
		static int SpellBytes(string region)
		{
			return Length * (region == "JP" ? 6 : 5) / 8;
		}

		internal static string Encode(PluginDatabase.GiftSpell s)
		{
			byte[] bytes = new byte[SpellBytes(s.region)];
			Put(bytes, 0, 4, s.createDate);
			Put(bytes, 4, 5, s.folkCraftKey);
			Put(bytes, 9, 2, s.dungeonID);
			Put(bytes, 11, 2, s.level);
			byte[] check = Check(s.region, bytes);
			Array.Copy(check, 0, bytes, RecordBytes, bytes.Length - RecordBytes);
			Mask(bytes);
			string alphabet = AlphabetOf(s.region);
			BigInteger value = new BigInteger(bytes, true, true);
			char[] spell = new char[Length];
			for (int i = Length - 1; i >= 0; i--) {
				spell[i] = alphabet[(int)(value % alphabet.Length)];
				value /= alphabet.Length;
			}
			return new string(spell);
		}

		// The record of a spell, or null when it is not one (a letter outside the alphabet, or the check fails).
		internal static PluginDatabase.GiftSpell Decode(string region, string spell)
		{
			string alphabet = AlphabetOf(region);
			if (spell == null || spell.Length != Length) {
				return null;
			}
			if (region != "JP") {
				spell = spell.ToUpperInvariant();
			}
			BigInteger value = BigInteger.Zero;
			foreach (char c in spell) {
				int n = alphabet.IndexOf(c);
				if (n < 0) {
					return null;
				}
				value = value * alphabet.Length + n;
			}
			byte[] bytes = new byte[SpellBytes(region)];
			byte[] packed = value.ToByteArray(true, true);
			if (packed.Length > bytes.Length) {
				return null;
			}
			Array.Copy(packed, 0, bytes, bytes.Length - packed.Length, packed.Length);
			Mask(bytes);
			byte[] check = Check(region, bytes);
			for (int i = RecordBytes; i < bytes.Length; i++) {
				if (bytes[i] != check[i - RecordBytes]) {
					return null;
				}
			}
			PluginDatabase.GiftSpell s = new PluginDatabase.GiftSpell();
			s.region = region;
			s.spell = spell;
			s.createDate = Get(bytes, 0, 4);
			s.folkCraftKey = Get(bytes, 4, 5);
			s.dungeonID = (int)Get(bytes, 9, 2);
			s.level = (int)Get(bytes, 11, 2);
			return s;
		}

		static byte[] Check(string region, byte[] bytes)
		{
			byte[] data = new byte[RecordBytes + region.Length];
			Array.Copy(bytes, data, RecordBytes);
			Encoding.ASCII.GetBytes(region).CopyTo(data, RecordBytes);
			return SHA256.HashData(data);
		}

		// The record is mixed with a stream from its check (and back), so spells made one after another look unalike.
		static void Mask(byte[] bytes)
		{
			byte[] check = new byte[bytes.Length - RecordBytes];
			Array.Copy(bytes, RecordBytes, check, 0, check.Length);
			byte[] stream = SHA256.HashData(check);
			for (int i = 0; i < RecordBytes; i++) {
				bytes[i] ^= stream[i];
			}
		}

		static void Put(byte[] bytes, int offset, int count, long value)
		{
			for (int i = count - 1; i >= 0; i--) {
				bytes[offset + i] = (byte)(value & 0xff);
				value >>= 8;
			}
		}

		static long Get(byte[] bytes, int offset, int count)
		{
			long value = 0;
			for (int i = 0; i < count; i++) {
				value = (value << 8) | bytes[offset + i];
			}
			return value;
		}
	}
}
