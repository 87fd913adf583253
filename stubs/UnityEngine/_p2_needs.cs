// Stand-in for the engine members the UI vendor stand-ins need until the engine part brings them (dropped at merge).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			this.z = 0f;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Shader : Object
	{
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture { get; set; }

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
	}

	public static class P2Needs
	{
		internal sealed class TransformState
		{
			public Vector3 localPosition;
			public Vector3 localScale = Vector3.one;
			public Vector3 localEulerAngles;
		}

		static readonly ConditionalWeakTable<Transform, TransformState> s_transforms = new ConditionalWeakTable<Transform, TransformState>();
		static readonly ConditionalWeakTable<GameObject, StrongBox<int>> s_layers = new ConditionalWeakTable<GameObject, StrongBox<int>>();

		static TransformState State(Transform t)
		{
			return s_transforms.GetValue(t, k => new TransformState());
		}

		extension(Transform t)
		{
			public Vector3 localPosition
			{
				get { return State(t).localPosition; }
				set { State(t).localPosition = value; }
			}

			public Vector3 localScale
			{
				get { return State(t).localScale; }
				set { State(t).localScale = value; }
			}

			public Vector3 localEulerAngles
			{
				get { return State(t).localEulerAngles; }
				set { State(t).localEulerAngles = value; }
			}

			public Vector3 position
			{
				get { return t.parent == null ? t.localPosition : t.parent.position + t.localPosition; }
				set { t.localPosition = t.parent == null ? value : value - t.parent.position; }
			}

			public Vector3 eulerAngles
			{
				get { return t.parent == null ? t.localEulerAngles : t.parent.eulerAngles + t.localEulerAngles; }
				set { t.localEulerAngles = t.parent == null ? value : value - t.parent.eulerAngles; }
			}
		}

		extension(GameObject go)
		{
			public int layer
			{
				get { return s_layers.GetValue(go, k => new StrongBox<int>()).Value; }
				set { s_layers.GetValue(go, k => new StrongBox<int>()).Value = value; }
			}
		}

		extension(Object)
		{
			public static T Instantiate<T>(T original) where T : Object
			{
				GameObject go = original as GameObject;
				if (go == null) {
					return original;
				}
				GameObject copy = new GameObject(go.name + "(Clone)");
				copy.SetActive(go.activeSelf);
				copy.transform.localPosition = go.transform.localPosition;
				copy.transform.localScale = go.transform.localScale;
				return (T)(Object)copy;
			}
		}
	}
}
