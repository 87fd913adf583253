// Stand-in for the native plug-in's local database: one JSON file under persistentDataPath (inventory, player record, app id, logs, gift spells, purchases; each purchase and log record with its digest).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace jp.dratara.plugin
{
	internal class PluginDatabase
	{
		internal class LogEntry
		{
			public string key;
			public string value;
			public long time;
			public string digest;

			internal string Digest()
			{
				return DigestOf(key, value, time);
			}
		}

		internal class GiftSpell
		{
			public string region;
			public string spell;
			public int dungeonID;
			public int level;
			public long createDate;
			public long folkCraftKey;
			public bool consumed;
		}

		internal class Purchase
		{
			public string orderId;
			public string productId;
			public long purchaseTime;
			public string digest;

			internal string Digest()
			{
				return DigestOf(orderId, productId, purchaseTime);
			}
		}

		internal class InventoryMasterEntry
		{
			public string productId;
			public string inventoryId;
			public string amount;
		}

		internal class InventoryMaster
		{
			public List<InventoryMasterEntry> inventoryMaster = new List<InventoryMasterEntry>();
		}

		public Dictionary<string, int> inventory = new Dictionary<string, int>();
		public InventoryMaster master = new InventoryMaster();
		public string player;
		public string appId;
		public List<LogEntry> logs = new List<LogEntry>();
		public List<GiftSpell> giftSpells = new List<GiftSpell>();
		public List<Purchase> purchases = new List<Purchase>();

		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		static PluginDatabase s_current;
		static string s_currentPath;
		static DateTime s_currentWritten;

		internal static string FilePath
		{
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, "databases", "plugin.db"); }
		}

		internal static PluginDatabase Current
		{
			get {
				// The database of the device whose data folder is in use, read again when its file was written by another.
				if (s_current == null || s_currentPath != FilePath || s_currentWritten != File.GetLastWriteTimeUtc(FilePath)) {
					s_currentPath = FilePath;
					s_currentWritten = File.GetLastWriteTimeUtc(FilePath);
					s_current = Load(FilePath) ?? new PluginDatabase();
				}
				return s_current;
			}
		}

		// Null when the file is missing or is not a database.
		internal static PluginDatabase Load(string path)
		{
			if (!File.Exists(path)) {
				return null;
			}
			return Parse(File.ReadAllText(path, Encoding.UTF8));
		}

		internal static PluginDatabase Parse(string json)
		{
			try {
				return JsonSerializer.Deserialize<PluginDatabase>(json, Options);
			}
			catch (JsonException) {
				return null;
			}
		}

		internal static void Replace(PluginDatabase db)
		{
			s_currentPath = FilePath;
			s_current = db;
			s_current.Save();
		}

		internal string ToJson()
		{
			return JsonSerializer.Serialize(this, Options);
		}

		internal void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, ToJson());
			if (this == s_current) {
				s_currentWritten = File.GetLastWriteTimeUtc(FilePath);
			}
		}

		// The digest a purchase or log record is written with: SHA-256 over its fields.
		static string DigestOf(params object[] fields)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(string.Join("\n", fields))));
		}

		internal GiftSpell FindSpell(string region, string spell)
		{
			foreach (GiftSpell s in giftSpells) {
				if (s.region == region && s.spell == spell) {
					return s;
				}
			}
			return null;
		}
	}
}
