// Stand-in for UnityEngine.Rect, Bounds, Ray, RaycastHit, LayerMask and Physics (rays hit box colliders).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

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

		public Vector3 min
		{
			get { return center - size * 0.5f; }
		}

		public Vector3 max
		{
			get { return center + size * 0.5f; }
		}
	}

	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.magnitude > 0f ? direction / direction.magnitude : direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public struct LayerMask
	{
		// Unity's built-in layers; the project's own layers (its settings are not shipped) take the
		// user layers from 8 on in the order they are first asked for.
		static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) {
				return -1;
			}
			int layer = s_layers.IndexOf(layerName);
			if (layer < 0 && s_layers.Count < 32) {
				s_layers.Add(layerName);
				layer = s_layers.Count - 1;
			}
			return layer;
		}
	}

	public class Physics
	{
		// The nearest enabled box collider of an active object that the ray crosses within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(ray, maxDistance)) {
				if (!found || hit.distance < hitInfo.distance) {
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		// Every enabled box collider of an active object that the ray crosses within maxDistance.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in PlayerLoop.AllObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (BoxCollider c in go.GetComponents<BoxCollider>()) {
					RaycastHit hit;
					if (c.enabled && c.Raycast(ray, out hit, maxDistance)) {
						hits.Add(hit);
					}
				}
			}
			return hits.ToArray();
		}
	}
}
