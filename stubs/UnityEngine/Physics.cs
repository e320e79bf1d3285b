// Stand-in for Unity 4's colliders and ray picking: box and sphere colliders tested against rays in
// world space with layer masks, and the physics engine's reports fed in by the host. No simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial struct Ray
	{
		Vector3 dir;
		public Vector3 origin;
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + dir * distance; }
	}

	public partial struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		/// <summary>
		/// Only the collider's own transform is given. In Unity, the hit gives the transform of the
		/// hit rigidbody when there is one, and that rigidbody may sit on a parent object.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		/// <summary>
		/// Only a Rigidbody on the collider's own object is found. Unity gives the collider's
		/// attached rigidbody, which can be on a parent.
		/// </summary>
		public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
	}

	public partial struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public partial struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
		public bool Raycast(Ray ray, out float enter)
		{
			float d = Vector3.Dot(ray.direction, normal);
			enter = 0f;
			if (Mathf.Abs(d) < 1e-6f) return false;
			enter = -(Vector3.Dot(ray.origin, normal) + distance) / d;
			return enter > 0f;
		}
	}

	public partial struct LayerMask
	{
		/// <summary>Layer names; the host adds the project's own.</summary>
		public static readonly List<string> Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static int NameToLayer(string layerName) { return Names.IndexOf(layerName); }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public abstract partial class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Bounds bounds { get { return WorldBounds(); } }
		internal abstract Bounds WorldBounds();
		/// <summary>Distance along the ray where it enters the shape, or -1.</summary>
		internal abstract float Hit(Ray ray, out Vector3 normal);
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float d = Hit(ray, out Vector3 n);
			if (d < 0 || d > distance) return false;
			hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = n };
			return true;
		}
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Bounds WorldBounds()
		{
			Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
		internal override float Hit(Ray ray, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float tMin = float.MinValue, tMax = float.MaxValue;
			int axisHit = 0;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
			for (int a = 0; a < 3; a++)
			{
				if (Mathf.Abs(dd[a]) < 1e-9f) { if (Mathf.Abs(oo[a]) > hs[a]) return -1; continue; }
				float t1 = (-hs[a] - oo[a]) / dd[a], t2 = (hs[a] - oo[a]) / dd[a];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tMin) { tMin = t1; axisHit = a; }
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax) return -1;
			}
			// When the ray starts inside the box, tMin is negative, so the exit point is taken and
			// the box still counts as hit. Unity's raycasts don't detect colliders whose inside
			// holds the ray's origin.
			float tHit = tMin >= 0 ? tMin : tMax;
			if (tHit < 0) return -1;
			var local = new Vector3(axisHit == 0 ? -Mathf.Sign(dd[0]) : 0, axisHit == 1 ? -Mathf.Sign(dd[1]) : 0, axisHit == 2 ? -Mathf.Sign(dd[2]) : 0);
			normal = transform.TransformDirection(local).normalized;
			return Vector3.Distance(ray.origin, transform.TransformPoint(center + o + d * tHit));
		}
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2); }
		internal override float Hit(Ray ray, out Vector3 normal)
		{
			normal = Vector3.zero;
			Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
			if (disc < 0) return -1;
			float t = -b - Mathf.Sqrt(disc);
			// From inside the sphere, the far root is used, so the sphere counts as hit where the
			// ray leaves it. Unity skips colliders that contain the ray's origin.
			if (t < 0) t = -b + Mathf.Sqrt(disc);
			if (t < 0) return -1;
			normal = (ray.GetPoint(t) - c).normalized;
			return t;
		}
	}

	public partial class MeshCollider : BoxCollider { }

	public partial class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true;
		public void AddForce(Vector3 force) { velocity += force / mass; }
		/// <summary>
		/// Velocity changes at once, with no time step. Unity applies Force and Acceleration over
		/// the fixed time step during the next simulation step. Here Force is only divided by mass,
		/// and Acceleration is added whole.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Acceleration ? force : force / mass; }
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
	}
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (GameObject go in Host.Live())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider c in go.components.OfType<Collider>())
					if (c.enabled && !c.destroyed && c.Raycast(ray, out RaycastHit hit, distance)) hits.Add(hit);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(ray, distance, layerMask).Length > 0; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), distance, layerMask); }
	}
}
