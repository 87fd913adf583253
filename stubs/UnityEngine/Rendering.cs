// Stand-in for UnityEngine's rendering and collision components (Renderer, MeshRenderer, MeshFilter, Camera,
// Graphics, ParticleSystem, Collider, BoxCollider): headless, they keep their state and do the geometry.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_material;

		// A renderer always has a material; one made here stands in for the unshipped default.
		public Material material
		{
			get {
				if (m_material == null) {
					m_material = new Material();
					m_material.name = "Default-Material (Instance)";
				}
				return m_material;
			}
			set { m_material = value; }
		}

		// Headless, the renderer's own material is the one it shares.
		public Material sharedMaterial
		{
			get { return material; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
	}

	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;

		// The screen point as a point in the camera's view space (z = distance in front of the camera).
		Vector3 ViewPoint(Vector3 screen, float distance)
		{
			float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
			float nx = Screen.width > 0 ? screen.x / Screen.width * 2f - 1f : 0f;
			float ny = Screen.height > 0 ? screen.y / Screen.height * 2f - 1f : 0f;
			float halfHeight = orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * halfHeight * aspect, ny * halfHeight, distance);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			return t.position + t.rotation * ViewPoint(position, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform t = transform;
			Vector3 near = t.position + t.rotation * ViewPoint(position, nearClipPlane);
			Vector3 direction = orthographic ? t.rotation * Vector3.forward : near - t.position;
			return new Ray(near, direction);
		}
	}

	public class Graphics
	{
		// Nothing is drawn headless: the image effects' passes have no pixels to move.
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public float startSize { get; set; } = 1f;

		// Nothing is simulated headless.
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }

		// Slab test in the box's local space; the distance is measured in world units.
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(ds[i]) < 1e-9f) {
					if (os[i] < mins[i] || os[i] > maxs[i]) {
						return false;
					}
					continue;
				}
				float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			if (near > far || far < 0f) {
				return false;
			}
			// The local ray's parameter is the world distance, since d is one world unit of the ray.
			float distance = Math.Max(near, 0f);
			if (distance > maxDistance) {
				return false;
			}
			hitInfo.collider = this;
			hitInfo.distance = distance;
			return true;
		}
	}
}
