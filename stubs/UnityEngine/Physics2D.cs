// Stand-in for the Unity engine (part: 2D physics - colliders, Rigidbody2D, queries, triggers).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;
		internal Rigidbody2D attachedRigidbody {
			get { for (Transform t = transform; t != null; t = t.m_Parent) { Rigidbody2D r = t.gameObject.GetComponent<Rigidbody2D>(); if (r != null) return r; } return null; }
		}
		internal bool Active { get { return !destroyed && enabled && gameObject.activeInHierarchy && gameObject.InScene; } }
		internal virtual Vector2 Half(Vector3 scale) { return Vector2.zero; }
		// World centre (with the transform's z) and half size; a circle's half size is its radius both ways.
		internal void Shape(out Vector3 center, out Vector2 half) {
			Vector3 pos, scale;
			// No rotation is applied, so boxes stay axis-aligned whatever the transform's
			// rotation, while Unity turns colliders with their transform.
			transform.World(out pos, out scale);
			center = new Vector3(pos.x + offset.x * scale.x, pos.y + offset.y * scale.y, pos.z);
			half = Half(scale);
		}
		public Bounds bounds { get { Vector3 c; Vector2 h; Shape(out c, out h); return new Bounds(c, new Vector3(h.x * 2, h.y * 2, 0)); } }
		public bool OverlapPoint(Vector2 p) { return Distance(p) <= 0; }
		internal float Distance(Vector2 p) { Vector3 c; Vector2 h; Shape(out c, out h); return Physics2D.Distance(p, c, h, this is CircleCollider2D); }
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		internal override Vector2 Half(Vector3 s) { return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		internal override Vector2 Half(Vector3 s) { float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Vector2(r, r); }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public struct RaycastHit2D {
		Collider2D m_Collider;
		internal float distance;
		internal RaycastHit2D(Collider2D c, float distance) { m_Collider = c; this.distance = distance; }
		public Collider2D collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	public static class Physics2D {
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = ~0;

		// Enabled colliders of active objects on the mask whose bounds reach into the box lo..hi.
		static List<Collider2D> Colliders(int layerMask, Vector2 lo, Vector2 hi) {
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D col in Engine.colliders) {
				if (col.destroyed || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
				Vector3 c; Vector2 h;
				col.Shape(out c, out h);
				if (c.x + h.x >= lo.x && c.x - h.x <= hi.x && c.y + h.y >= lo.y && c.y - h.y <= hi.y && col.Active) list.Add(col);
			}
			return list;
		}

		// Nearest the camera (lowest z) first, the newest first among equals.
		static int ByDepth(Collider2D a, Collider2D b) {
			int z = a.transform.position.z.CompareTo(b.transform.position.z);
			return z != 0 ? z : b.id.CompareTo(a.id);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			if (direction.sqrMagnitude < 1e-12f) {
				List<Collider2D> holding = Colliders(layerMask, origin, origin).FindAll(c => c.OverlapPoint(origin));
				holding.Sort(ByDepth);
				foreach (Collider2D c in holding) hits.Add(new RaycastHit2D(c, 0));
				return hits.ToArray();
			}
			Vector2 dir = direction.normalized;
			float length = float.IsInfinity(distance) ? 1e6f : distance;
			Vector2 end = origin + dir * length;
			foreach (Collider2D c in Colliders(layerMask, Vector2.Min(origin, end), Vector2.Max(origin, end))) {
				// A collider that holds the origin is skipped here, while Unity, with
				// queriesStartInColliders at its default of true, reports it at distance 0.
				if (c.OverlapPoint(origin)) continue;
				float t = Entry(c, origin, dir, length);
				if (t >= 0) hits.Add(new RaycastHit2D(c, t));
			}
			hits.Sort((a, b) => a.distance != b.distance ? a.distance.CompareTo(b.distance) : ByDepth(a.collider, b.collider));
			return hits.ToArray();
		}

		// Distance along the ray where it enters the collider, or -1.
		static float Entry(Collider2D c, Vector2 o, Vector2 d, float length) {
			Vector3 center; Vector2 half;
			c.Shape(out center, out half);
			if (c is CircleCollider2D) {
				Vector2 m = o - (Vector2)center;
				float r = half.x, b = m.x * d.x + m.y * d.y, q = m.sqrMagnitude - r * r, disc = b * b - q;
				if (disc < 0) return -1;
				float t = -b - (float)Math.Sqrt(disc);
				return t >= 0 && t <= length ? t : -1;
			}
			float tmin = 0, tmax = length;
			for (int i = 0; i < 2; i++) {
				float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y;
				float lo = i == 0 ? center.x - half.x : center.y - half.y, hi = i == 0 ? center.x + half.x : center.y + half.y;
				if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return -1; continue; }
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return -1;
			}
			return tmin;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
			Vector2 r = new Vector2(radius, radius);
			List<Collider2D> found = Colliders(layerMask, point - r, point + r).FindAll(c => c.Distance(point) <= radius);
			found.Sort(ByDepth);
			return found.ToArray();
		}

		// Distance from p to a box (half sizes) or circle (radius half.x); 0 inside.
		internal static float Distance(Vector2 p, Vector3 c, Vector2 half, bool circle) {
			float dx = p.x - c.x, dy = p.y - c.y;
			if (circle) return Math.Max(0, (float)Math.Sqrt(dx * dx + dy * dy) - half.x);
			dx = Math.Max(0, Math.Abs(dx) - half.x); dy = Math.Max(0, Math.Abs(dy) - half.y);
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		// Moves the bodies, then sends OnTriggerEnter2D to both objects of each new overlap with a trigger.
		internal static void Step() {
			// Bodies only move by velocity times Time.deltaTime, with no gravity, drag or
			// collision response, while Unity's Rigidbody2D falls under gravity by default and is
			// stopped by non-trigger colliders.
			foreach (Rigidbody2D rb in Engine.bodies.ToArray()) {
				if (!rb.destroyed && rb.gameObject.activeInHierarchy && rb.gameObject.InScene && rb.velocity != Vector2.zero)
					rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
			}
			// Every layer is paired with every other here, so Unity's layer collision matrix is
			// not applied to triggers.
			List<Collider2D> cols = Colliders(AllLayers, new Vector2(float.NegativeInfinity, float.NegativeInfinity), new Vector2(float.PositiveInfinity, float.PositiveInfinity));
			if (!cols.Exists(c => c.isTrigger)) { Engine.overlaps.Clear(); return; }
			int n = cols.Count;
			Vector3[] c = new Vector3[n];
			Vector2[] h = new Vector2[n];
			bool[] round = new bool[n];
			for (int i = 0; i < n; i++) { cols[i].Shape(out c[i], out h[i]); round[i] = cols[i] is CircleCollider2D; }
			// Sweep along x: each collider is tested against the earlier ones still open (all of them for a trigger, else the triggers).
			float[] left = new float[n];
			int[] order = new int[n];
			for (int i = 0; i < n; i++) { left[i] = c[i].x - h[i].x; order[i] = i; }
			Array.Sort(left, order);
			List<int> open = new List<int>(), openTriggers = new List<int>();
			HashSet<long> now = new HashSet<long>();
			List<Collider2D[]> entered = new List<Collider2D[]>();
			foreach (int i in order) {
				float x = c[i].x - h[i].x;
				openTriggers.RemoveAll(j => c[j].x + h[j].x < x);
				if (cols[i].isTrigger) open.RemoveAll(j => c[j].x + h[j].x < x);
				foreach (int j in cols[i].isTrigger ? open : openTriggers) {
					if (Math.Abs(c[i].y - c[j].y) > h[i].y + h[j].y || (object)cols[i].gameObject == cols[j].gameObject) continue;
					if (round[i] && Distance(c[i], c[j], h[j], round[j]) > h[i].x || round[j] && !round[i] && Distance(c[j], c[i], h[i], false) > h[j].x) continue;
					Rigidbody2D ra = cols[i].attachedRigidbody;
					// Pairs in which neither collider has a Rigidbody2D still fire here, while
					// Unity sends trigger messages only when at least one of the two has a
					// Rigidbody2D.
					if (ra != null && ra == cols[j].attachedRigidbody) continue;
					Collider2D a = cols[i].id < cols[j].id ? cols[i] : cols[j], b = a == cols[i] ? cols[j] : cols[i];
					long key = a.id * (1L << 32) + b.id;
					now.Add(key);
					if (!Engine.overlaps.Contains(key)) entered.Add(new[] { a, b });
				}
				open.Add(i);
				if (cols[i].isTrigger) openTriggers.Add(i);
			}
			// Only entries are reported, while Unity also sends OnTriggerStay2D and
			// OnTriggerExit2D.
			Engine.overlaps = now;
			foreach (Collider2D[] pair in entered) {
				if (pair[0].Active && pair[1].Active) Engine.Send(pair[0].gameObject, "OnTriggerEnter2D", pair[1]);
				if (pair[0].Active && pair[1].Active) Engine.Send(pair[1].gameObject, "OnTriggerEnter2D", pair[0]);
			}
		}
	}
}
