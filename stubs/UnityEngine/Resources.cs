// Stand-in for UnityEngine.Resources, ScriptableObject and TextAsset: reads the shipped Resources folder;
// ScriptableObjects from <path>.json, text assets from text files, art and prefabs as blank assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static string s_root;
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
		static readonly string[] s_textExtensions = { ".txt", ".bytes", ".json", ".csv", ".lua" };

		static string Root
		{
			get {
				if (s_root == null) {
					s_root = PlayerLoop.FindUp(Path.Combine("002_SaveData", "Resources")) ?? Path.Combine("002_SaveData", "Resources");
				}
				return s_root;
			}
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// As in Unity, the same asset comes back for the same path until it is unloaded.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object asset;
			if (s_loaded.TryGetValue(key, out asset) && asset != null) {
				return asset;
			}
			asset = LoadFile(Path.Combine(Root, path), systemTypeInstance);
			if (asset == null) {
				return null;
			}
			asset.name = Path.GetFileName(path);
			s_loaded[key] = asset;
			return asset;
		}

		internal static Object LoadFile(string file, Type type)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject)) {
				if (!File.Exists(file + ".json")) {
					return null;
				}
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllBytes(file + ".json"), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip })) {
					SerializedJson.Fill(so, doc.RootElement);
				}
				return so;
			}
			if (type == typeof(TextAsset) || type == typeof(Object)) {
				foreach (string ext in s_textExtensions) {
					if (File.Exists(file + ext)) {
						return new TextAsset(File.ReadAllBytes(file + ext));
					}
				}
				if (type == typeof(TextAsset)) {
					return null;
				}
				type = GuessType(file);
			}
			// Art, sounds, fonts and prefabs are not shipped: they load blank.
			if (type == typeof(GameObject)) {
				GameObject prefab = new GameObject(Path.GetFileName(file), true);
				prefab.m_blank = true;
				return prefab;
			}
			if (type == typeof(Texture)) {
				type = typeof(Texture2D);
			}
			if (type == typeof(Texture2D) || type == typeof(AudioClip) || type == typeof(Font) || type == typeof(Material)) {
				return (Object)Activator.CreateInstance(type, true);
			}
			return null;
		}

		// An untyped load of an unshipped asset: the kind its folder names.
		static Type GuessType(string file)
		{
			string p = file.Replace('\\', '/').ToLowerInvariant();
			if (p.Contains("texture")) {
				return typeof(Texture2D);
			}
			if (p.Contains("/fonts/")) {
				return typeof(Font);
			}
			if (p.Contains("/sound") || p.Contains("/audio")) {
				return typeof(AudioClip);
			}
			if (p.Contains("/materials/")) {
				return typeof(Material);
			}
			return typeof(GameObject);
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> e in new List<KeyValuePair<string, Object>>(s_loaded)) {
				if (ReferenceEquals(e.Value, assetToUnload)) {
					s_loaded.Remove(e.Key);
				}
			}
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			GC.Collect();
			return new AsyncOperation();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
		}

		public byte[] bytes
		{
			get { return m_bytes; }
		}

		public string text
		{
			get { return new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF'); }
		}
	}

	// Sets an object's fields from JSON as Unity serializes them: public and [SerializeField] fields by name,
	// nested [Serializable] classes, arrays and lists; enums by number or name. What the JSON lacks is left
	// as a loaded asset has it: empty strings, arrays and lists, new nested objects.
	internal static class SerializedJson
	{
		internal static void Fill(object target, JsonElement json)
		{
			Fill(target, json, 0);
		}

		static void Fill(object target, JsonElement json, int depth)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!Cloner.IsSerialized(f)) {
						continue;
					}
					JsonElement value;
					object v;
					if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty(f.Name, out value) && value.ValueKind != JsonValueKind.Null) {
						v = Read(value, f.FieldType, depth + 1);
					}
					else {
						v = f.GetValue(target) ?? Empty(f.FieldType, depth + 1);
					}
					f.SetValue(target, v);
				}
			}
		}

		static object Empty(Type type, int depth)
		{
			if (type == typeof(string)) {
				return "";
			}
			if (type.IsArray) {
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				return Activator.CreateInstance(type);
			}
			if (IsSerializableClass(type) && depth <= 7) {
				object o = Activator.CreateInstance(type, true);
				Fill(o, default(JsonElement), depth);
				return o;
			}
			return null;
		}

		static bool IsSerializableClass(Type type)
		{
			return type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Read(JsonElement json, Type type, int depth)
		{
			if (type == typeof(string)) {
				return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
			}
			if (type == typeof(bool)) {
				return json.ValueKind == JsonValueKind.Number ? json.GetInt32() != 0 : json.GetBoolean();
			}
			if (type.IsEnum) {
				if (json.ValueKind == JsonValueKind.String) {
					return Enum.Parse(type, json.GetString(), true);
				}
				return Enum.ToObject(type, json.GetInt64());
			}
			if (type.IsPrimitive || type == typeof(decimal)) {
				if (json.ValueKind == JsonValueKind.String) {
					return Convert.ChangeType(json.GetString(), type, System.Globalization.CultureInfo.InvariantCulture);
				}
				long whole;
				if (json.TryGetInt64(out whole) && type != typeof(float) && type != typeof(double)) {
					return Convert.ChangeType(whole, type, System.Globalization.CultureInfo.InvariantCulture);
				}
				return Convert.ChangeType(json.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
			}
			if (type.IsArray) {
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, json.ValueKind == JsonValueKind.Array ? json.GetArrayLength() : 0);
				int i = 0;
				if (json.ValueKind == JsonValueKind.Array) {
					foreach (JsonElement e in json.EnumerateArray()) {
						array.SetValue(e.ValueKind == JsonValueKind.Null ? Empty(element, depth + 1) : Read(e, element, depth + 1), i++);
					}
				}
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				if (json.ValueKind == JsonValueKind.Array) {
					foreach (JsonElement e in json.EnumerateArray()) {
						list.Add(e.ValueKind == JsonValueKind.Null ? Empty(element, depth + 1) : Read(e, element, depth + 1));
					}
				}
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type)) {
				// References to other assets are not shipped.
				return null;
			}
			if (type.IsValueType || IsSerializableClass(type)) {
				object o = Activator.CreateInstance(type, true);
				if (depth <= 7) {
					FillAny(o, json, depth);
				}
				return o;
			}
			return null;
		}

		// Engine structs (Vector3, Color, Rect...) keep their values in fields or properties.
		static void FillAny(object target, JsonElement json, int depth)
		{
			if (target.GetType().Assembly != typeof(Object).Assembly) {
				Fill(target, json, depth);
				return;
			}
			if (json.ValueKind != JsonValueKind.Object) {
				return;
			}
			foreach (JsonProperty p in json.EnumerateObject()) {
				FieldInfo f = target.GetType().GetField(p.Name);
				PropertyInfo prop = target.GetType().GetProperty(p.Name);
				if (f != null) {
					f.SetValue(target, Read(p.Value, f.FieldType, depth + 1));
				}
				else if (prop != null && prop.CanWrite) {
					prop.SetValue(target, Read(p.Value, prop.PropertyType, depth + 1));
				}
			}
		}
	}
}
