// Stand-in for UnityEngine's asset types (Texture, Texture2D, RenderTexture, Font, Material, Shader, AudioClip)
// and AssetBundle. Art is not shipped: assets keep their state and size but hold no pixels or samples.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public virtual int width
		{
			get { return m_width; }
		}

		public virtual int height
		{
			get { return m_height; }
		}
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}

		// No renderer draws here, so the screen read is blank and the texture keeps its pixels.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		/// <summary>
		/// Apply does nothing in this stub, unlike Unity, which uploads the texture's changed
		/// pixels to the GPU.
		/// </summary>
		public void Apply()
		{
		}

		// A real PNG of the texture's size; its pixels are blank (transparent black).
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true)) {
				byte[] row = new byte[1 + m_width * 4];
				for (int y = 0; y < m_height; y++) {
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] header = new byte[13];
			PutBigEndian(header, 0, m_width);
			PutBigEndian(header, 4, m_height);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[8 + data.Length + 4];
			PutBigEndian(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++) {
				chunk[4 + i] = (byte)type[i];
			}
			Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			PutBigEndian(chunk, 8 + data.Length, (int)~crc);
			s.Write(chunk, 0, chunk.Length);
		}

		static void PutBigEndian(byte[] data, int offset, int value)
		{
			data[offset] = (byte)(value >> 24);
			data[offset + 1] = (byte)(value >> 16);
			data[offset + 2] = (byte)(value >> 8);
			data[offset + 3] = (byte)value;
		}

		// Takes the size from a PNG or JPEG image, as Unity resizes the texture to the image.
		public bool LoadImage(byte[] data)
		{
			if (data == null) {
				return false;
			}
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				m_width = BigEndian(data, 16, 4);
				m_height = BigEndian(data, 20, 4);
				return true;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8) {
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF) {
					byte marker = data[i + 1];
					int length = BigEndian(data, i + 2, 2);
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) {
						m_height = BigEndian(data, i + 5, 2);
						m_width = BigEndian(data, i + 7, 2);
						return true;
					}
					i += 2 + length;
				}
			}
			// Unity shows an 8x8 error texture for data it cannot read.
			m_width = 8;
			m_height = 8;
			return false;
		}

		static int BigEndian(byte[] data, int offset, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++) {
				v = (v << 8) | data[offset + i];
			}
			return v;
		}
	}

	public sealed class RenderTexture : Texture
	{
	}

	public sealed class Font : Object
	{
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		// Shaders are not shipped: each name gives one blank shader.
		public static Shader Find(string name)
		{
			Shader shader;
			// An unknown name still gives a shader here, unlike Unity, where Shader.Find returns
			// null when no shader has that name.
			if (!s_shaders.TryGetValue(name, out shader)) {
				shader = new Shader();
				shader.name = name;
				s_shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		internal Material()
		{
			renderQueue = 2000;
		}

		public Material(Shader shader) : this()
		{
			name = shader != null ? shader.name : "";
		}

		public Material(Material source) : this()
		{
			name = source.name;
			renderQueue = source.renderQueue;
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_vectors = new Dictionary<string, Vector4>(source.m_vectors);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
		}

		public int renderQueue { get; set; }

		public Texture mainTexture
		{
			get {
				Texture t;
				return m_textures.TryGetValue("_MainTex", out t) ? t : null;
			}
			set { SetTexture("_MainTex", value); }
		}

		public void SetFloat(string name, float value)
		{
			m_floats[name] = value;
		}

		public void SetVector(string name, Vector4 value)
		{
			m_vectors[name] = value;
		}

		public Vector4 GetVector(string name)
		{
			Vector4 v;
			return m_vectors.TryGetValue(name, out v) ? v : new Vector4(0f, 0f, 0f, 0f);
		}

		public void SetColor(string name, Color value)
		{
			m_vectors[name] = new Vector4(value.r, value.g, value.b, value.a);
		}

		public void SetTexture(string name, Texture value)
		{
			m_textures[name] = value;
		}
	}

	public enum AudioClipLoadType
	{
		DecompressOnLoad = 0,
		Streaming = 2
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }

		public AudioClipLoadType loadType { get; internal set; }
	}

	// An asset bundle file here is a zip archive of the bundle's assets by asset path
	// ("assets/resources/.../name.asset"); a ScriptableObject entry holds its fields as JSON, a texture entry
	// its image; prefabs and sounds load blank.
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> m_entries = new Dictionary<string, byte[]>();
		readonly List<string> m_names = new List<string>();

		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path)) {
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			AssetBundle bundle = new AssetBundle();
			bundle.name = Path.GetFileName(path);
			try {
				using (ZipArchive zip = ZipFile.OpenRead(path)) {
					foreach (ZipArchiveEntry e in zip.Entries) {
						if (e.FullName.EndsWith("/")) {
							continue;
						}
						using (MemoryStream m = new MemoryStream()) {
							using (Stream s = e.Open()) {
								s.CopyTo(m);
							}
							string assetName = e.FullName.ToLowerInvariant();
							bundle.m_entries[assetName] = m.ToArray();
							bundle.m_names.Add(assetName);
						}
					}
				}
			}
			catch (InvalidDataException) {
				Debug.LogError("Failed to read data for the AssetBundle '" + path + "'.");
				return null;
			}
			return bundle;
		}

		public string[] GetAllAssetNames()
		{
			return m_names.ToArray();
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		// By full asset path or by file name without extension, as Unity finds them.
		public Object LoadAsset(string name, Type type)
		{
			string found = null;
			foreach (string n in m_names) {
				if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase)) {
					found = n;
					break;
				}
			}
			if (found == null) {
				return null;
			}
			byte[] data = m_entries[found];
			string assetName = Path.GetFileNameWithoutExtension(found);
			Object asset;
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				asset = SerializedJson.Load(type, data);
			}
			else if (type == typeof(GameObject)) {
				asset = Blank.Create(assetName, true);
			}
			else if (type == typeof(Texture2D)) {
				Texture2D texture = new Texture2D();
				texture.LoadImage(data);
				asset = texture;
			}
			else if (type == typeof(AudioClip)) {
				asset = new AudioClip();
			}
			else {
				// Any other asset type, such as Material or Font, gives null in this stub, where
				// Unity would load the asset.
				return null;
			}
			asset.name = assetName;
			return asset;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			// The argument is ignored in this stub, so assets already loaded stay alive, whereas
			// Unity with true also destroys every asset loaded from the bundle.
			m_entries.Clear();
			m_names.Clear();
			m_destroyed = true;
		}
	}
}
