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
		static readonly string s_root = PlayerLoop.FindUp(Path.Combine("002_SaveData", "Resources")) ?? Path.Combine("002_SaveData", "Resources");
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
		static readonly string[] s_textExtensions = { ".txt", ".bytes", ".json", ".csv", ".lua" };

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
			asset = LoadFile(Path.Combine(s_root, path), systemTypeInstance);
			if (asset == null) {
				return null;
			}
			asset.name = Path.GetFileName(path);
			s_loaded[key] = asset;
			return asset;
		}

		static Object LoadFile(string file, Type type)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				return File.Exists(file + ".json") ? SerializedJson.Load(type, File.ReadAllBytes(file + ".json")) : null;
			}
			if (type == typeof(Object)) {
				foreach (string ext in s_textExtensions) {
					if (File.Exists(file + ext)) {
						return new TextAsset(File.ReadAllBytes(file + ext));
					}
				}
				type = GuessType(file);
			}
			// Art, sounds, fonts and prefabs are not shipped: they load blank, a prefab with its description if it has one.
			return type == typeof(GameObject) ? Blank.Prefab(Path.GetFileName(file), file + ".prefab.json") : (Object)Activator.CreateInstance(type, true);
		}

		// An untyped load of an unshipped asset: the kind its folder names.
		static Type GuessType(string file)
		{
			string p = ("/" + Path.GetDirectoryName(file.Substring(s_root.Length)) + "/").Replace('\\', '/').ToLowerInvariant();
			if (p.Contains("texture")) {
				return typeof(Texture2D);
			}
			if (p.Contains("/fonts/")) {
				return typeof(Font);
			}
			if (p.Contains("/sound") || p.Contains("/audio")) {
				return typeof(AudioClip);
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
			// The returned operation is empty; Unity's AsyncOperation reports isDone and progress.
			return new AsyncOperation();
		}
	}

	public class AsyncOperation
	{
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			// Unlike Unity's CreateInstance, this calls no Awake or OnEnable on the new object.
			return (ScriptableObject)SerializedJson.New(type);
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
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
		// As Unity's serializer: through the parameterless constructor when the class has one, else without any
		// constructor or field initialiser.
		internal static object New(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) {
				return Activator.CreateInstance(type, true);
			}
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		internal static ScriptableObject Load(Type type, byte[] json)
		{
			ScriptableObject so = ScriptableObject.CreateInstance(type);
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip })) {
				Fill(so, doc.RootElement, 0);
			}
			return so;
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
			// Past depth 7 a nested object is left null here (Read makes one but leaves it
			// unfilled); Unity's serializer allows ten levels.
			if (IsSerializableClass(type) && depth <= 7) {
				object o = New(type);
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
			if (type.IsPrimitive) {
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
			if (type.IsValueType || IsSerializableClass(type)) {
				object o = New(type);
				if (depth <= 7) {
					Fill(o, json, depth);
				}
				return o;
			}
			return null;
		}
	}
}
