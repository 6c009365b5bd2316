// Stand-in for the Unity engine: colliders as plain world-aligned shapes and the ray, sphere and box queries
// against them, nearest first. There is no contact solver: the host delivers triggers with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>The world-aligned box around the shape.</summary>
		public virtual Bounds bounds { get { return new Bounds (transform.position, Abs (transform.lossyScale)); } }

		internal static Vector3 Abs (Vector3 v) { return new Vector3 (Math.Abs (v.x), Math.Abs (v.y), Math.Abs (v.z)); }

		/// <summary>Where a ray widened by radius (a sphere or a box's half extents) first meets the shape.</summary>
		internal virtual bool Cast (Ray ray, Vector3 widen, float maxDistance, out RaycastHit hit)
		{
			Bounds b = bounds;
			b.extents += widen;
			return Physics.RayBox (ray, b, widen, maxDistance, this, out hit);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>
		/// The box keeps the world axes and ignores the transform's rotation, unlike Unity, whose
		/// box collider turns with its object.
		/// </summary>
		public override Bounds bounds { get { return new Bounds (transform.TransformPoint (center), Vector3.Scale (Abs (transform.lossyScale), size)); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		float WorldRadius { get { Vector3 s = Abs (transform.lossyScale); return radius * Math.Max (s.x, Math.Max (s.y, s.z)); } }
		public override Bounds bounds { get { return new Bounds (transform.TransformPoint (center), Vector3.one * 2f * WorldRadius); } }

		internal override bool Cast (Ray ray, Vector3 widen, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			Vector3 c = transform.TransformPoint (center);
			float r = WorldRadius + Math.Max (widen.x, Math.Max (widen.y, widen.z));
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot (oc, ray.direction), cc = oc.sqrMagnitude - r * r;
			if (cc <= 0f) {
				if (widen == Vector3.zero) return false;
				hit = new RaycastHit { point = Vector3.zero, normal = -ray.direction, distance = 0f, collider = this };
				return true;
			}
			float disc = b * b - cc;
			if (disc < 0f) return false;
			float t = -b - Mathf.Sqrt (disc);
			if (t < 0f || t > maxDistance) return false;
			Vector3 n = (ray.GetPoint (t) - c).normalized;
			hit = new RaycastHit { point = ray.GetPoint (t) - n * (r - WorldRadius), normal = n, distance = t, collider = this };
			return true;
		}
	}

	/// <summary>
	/// With no Cast override, queries treat the capsule as its world-aligned bounding box, unlike
	/// Unity, which tests the rounded shape.
	/// </summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		public override Bounds bounds {
			get {
				Vector3 s = Abs (transform.lossyScale);
				float r = radius * Math.Max (s.x, s.z), h = Math.Max (height * s.y / 2f, r);
				Vector3 ext = new Vector3 (r, r, r);
				ext [direction] = h;
				return new Bounds (transform.TransformPoint (center), ext * 2f);
			}
		}
	}

	/// <summary>
	/// Tested as a box built from the transform's position and scale, ignoring any mesh, unlike
	/// Unity, which tests the mesh itself.
	/// </summary>
	public class MeshCollider : Collider
	{
	}

	/// <summary>Moves by Move and stands on the first solid collider below it.</summary>
	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float stepOffset { get; set; } = 0.3f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }

		public override Bounds bounds {
			get {
				Vector3 s = Abs (transform.lossyScale);
				float r = radius * Math.Max (s.x, s.z);
				return new Bounds (transform.TransformPoint (center), new Vector3 (r * 2f, Math.Max (height * s.y, 2f * r), r * 2f));
			}
		}

		/// <summary>
		/// Applies the whole motion, then only lifts the controller onto a surface found below;
		/// walls and ceilings do not stop it, and Sides or Above are never set, unlike Unity, which
		/// blocks the controller and slides it along colliders.
		/// </summary>
		public CollisionFlags Move (Vector3 motion)
		{
			Vector3 start = transform.position;
			transform.position = start + motion;
			collisionFlags = CollisionFlags.None;
			isGrounded = false;
			Bounds b = bounds;
			float bottom = b.min.y;
			var ray = new Ray (b.center, Vector3.down);
			foreach (RaycastHit hit in Physics.RaycastAll (ray, b.extents.y + Math.Max (stepOffset, -motion.y) + 0.01f)) {
				if (hit.collider.isTrigger || hit.collider.gameObject == gameObject) continue;
				if (motion.y <= 0f && hit.point.y >= bottom - 0.01f) {
					transform.position += Vector3.up * (hit.point.y - bottom);
					isGrounded = true;
					collisionFlags = CollisionFlags.Below;
				}
				break;
			}
			velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			return collisionFlags;
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public static Vector3 gravity { get; set; } = new Vector3 (0f, -9.81f, 0f);

		static IEnumerable<Collider> Colliders (int layerMask, QueryTriggerInteraction triggers)
		{
			foreach (GameObject go in StandIn.SceneObjects ()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider c in go.GetComponents<Collider> ())
					if (c.enabled && !(c.isTrigger && triggers == QueryTriggerInteraction.Ignore))
						yield return c;
			}
		}

		internal static bool RayBox (Ray ray, Bounds b, Vector3 widen, float maxDistance, Collider c, out RaycastHit hit)
		{
			hit = new RaycastHit ();
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0;
			float sign = 1f;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin [i], d = ray.direction [i], lo = b.min [i], hi = b.max [i];
				if (Math.Abs (d) < 1e-8f) {
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				float s = -1f;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				tmax = Math.Min (tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmax < 0f || tmin > maxDistance) return false;
			if (tmin < 0f) {
				// The ray starts inside: a ray ignores this collider, a cast reports it at distance 0.
				if (widen == Vector3.zero) return false;
				hit = new RaycastHit { point = Vector3.zero, normal = -ray.direction, distance = 0f, collider = c };
				return true;
			}
			Vector3 n = Vector3.zero;
			n [axis] = sign;
			Vector3 p = ray.GetPoint (tmin);
			p [axis] -= sign * widen [axis];
			hit = new RaycastHit { point = p, normal = n, distance = tmin, collider = c };
			return true;
		}

		static RaycastHit[] Cast (Ray ray, Vector3 widen, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			var hits = new List<RaycastHit> ();
			foreach (Collider c in Colliders (layerMask, q).ToList ()) {
				RaycastHit h;
				if (c.Cast (ray, widen, maxDistance, out h)) hits.Add (h);
			}
			return hits.OrderBy (h => h.distance).ToArray ();
		}

		public static RaycastHit[] RaycastAll (Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return Cast (ray, Vector3.zero, maxDistance, layerMask, q);
		}
		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return Cast (new Ray (origin, direction), Vector3.zero, maxDistance, layerMask, q);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Raycast (new Ray (origin, direction), out hit, maxDistance, layerMask, q);
		}
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast (new Ray (origin, direction), out hitInfo, maxDistance, layerMask, q);
		}
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit[] hits = RaycastAll (ray, maxDistance, layerMask, q);
			hitInfo = hits.FirstOrDefault ();
			return hits.Length > 0;
		}

		public static RaycastHit[] SphereCastAll (Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return Cast (new Ray (origin, direction), Vector3.one * radius, maxDistance, layerMask, q);
		}
		public static RaycastHit[] SphereCastAll (Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return Cast (ray, Vector3.one * radius, maxDistance, layerMask, q);
		}
		public static bool SphereCast (Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			// Unlike the All queries, a single cast does not report colliders it starts inside.
			return SphereCastAll (ray, radius, maxDistance, layerMask, q).Any (h => h.distance > 0f);
		}
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit[] hits = SphereCastAll (origin, radius, direction, maxDistance, layerMask, q).Where (h => h.distance > 0f).ToArray ();
			hitInfo = hits.FirstOrDefault ();
			return hits.Length > 0;
		}

		/// <summary>
		/// The orientation argument is ignored, so the box stays world-aligned, unlike Unity, which
		/// rotates it.
		/// </summary>
		public static RaycastHit[] BoxCastAll (Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation = default (Quaternion), float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			return Cast (new Ray (center, direction), Collider.Abs (halfExtents), maxDistance, layerMask, q);
		}

		/// <summary>
		/// Tests each collider's bounding box, so a sphere or capsule counts as overlapping near
		/// its box corners, unlike Unity, which tests the true shapes.
		/// </summary>
		public static bool CheckSphere (Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			foreach (Collider c in Colliders (layerMask, q)) {
				Bounds b = c.bounds;
				Vector3 closest = Vector3.Max (b.min, Vector3.Min (b.max, position));
				if ((closest - position).sqrMagnitude <= radius * radius) return true;
			}
			return false;
		}
	}
}
