// Stand-in for the Unity engine's 2D physics: bodies moved by gravity and velocity, box and circle
// colliders, raycasts, circle overlaps and trigger messages (and the 3D box Collider's, for Scanner).
// There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool simulated = true;
		float angle;
		Vector2 force;

		public float rotation { get { return angle; } set { MoveRotation(value); } }
		/// <summary>
		/// The transform moves at once here, while Unity's MovePosition moves the body during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }
		public void MoveRotation(float a) { angle = a; transform.rotation = Quaternion.Euler(0, 0, a); }
		public void AddForce(Vector2 f) { force += f; }

		internal void Step(float dt) {
			velocity += (Physics2D.gravity * gravityScale + force) * dt;
			force = Vector2.zero;
			MovePosition((Vector2)transform.position + velocity * dt);
		}
	}

	public class Collider2D : Behaviour {
		public Vector2 offset;
		public Collider2D() { }

		internal Vector2 Center { get { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); } }
		internal virtual Vector2 Half { get { return Vector2.zero; } }
		public Bounds bounds { get { return new Bounds(Center, Half * 2); } }

		internal virtual Vector2 Closest(Vector2 p) {
			Vector2 c = Center, h = Half;
			return new Vector2(Math.Clamp(p.x, c.x - h.x, c.x + h.x), Math.Clamp(p.y, c.y - h.y, c.y + h.y));
		}
		internal virtual bool Inside(Vector2 p) { return Closest(p) == p; }
		internal bool Touches(Vector2 p, float r) { return (Closest(p) - p).sqrMagnitude < r * r; }
		internal virtual bool Overlaps(Collider2D o) {
			if (o is CircleCollider2D) return o.Overlaps(this);
			Vector2 d = Center - o.Center, h = Half + o.Half;
			return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y;
		}

		// Slab test against the box; the face the ray enters gives the normal.
		internal virtual bool Cast(Vector2 o, Vector2 d, out float dist, out Vector2 normal) {
			Vector2 lo = Center - Half, hi = Center + Half;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			normal = Vector2.zero; dist = 0;
			for (int axis = 0; axis < 2; axis++) {
				float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, l = axis == 0 ? lo.x : lo.y, h = axis == 0 ? hi.x : hi.y;
				if (Math.Abs(da) < 1e-9f) { if (oa < l || oa > h) return false; continue; }
				float t1 = (l - oa) / da, t2 = (h - oa) / da;
				Vector2 n = axis == 0 ? new Vector2(-Math.Sign(da), 0) : new Vector2(0, -Math.Sign(da));
				if (Math.Min(t1, t2) > tmin) { tmin = Math.Min(t1, t2); normal = n; }
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (tmax < tmin || tmax < 0) return false;
			dist = Math.Max(tmin, 0);
			return true;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		internal override Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2; } }
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		float R { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		internal override Vector2 Half { get { return new Vector2(R, R); } }
		internal override Vector2 Closest(Vector2 p) {
			Vector2 d = p - Center;
			return d.magnitude <= R ? p : Center + d.normalized * R;
		}
		internal override bool Overlaps(Collider2D o) { return o.Touches(Center, R); }
		internal override bool Cast(Vector2 o, Vector2 d, out float dist, out Vector2 normal) {
			Vector2 m = o - Center;
			float b = Vector2.Dot(m, d), c = m.sqrMagnitude - R * R, disc = b * b - c;
			dist = 0; normal = -d;
			if (c <= 0) return true;
			if (b > 0 || disc < 0) return false;
			dist = -b - (float)Math.Sqrt(disc);
			normal = (o + d * dist - Center).normalized;
			return true;
		}
	}

	public struct RaycastHit2D {
		public Vector2 point, normal;
		public float distance;
		public Collider2D collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
	}

	/// <summary>A 3D box of its transform's position and scale; only its trigger messages are kept.</summary>
	public class Collider : Behaviour {
		internal bool Overlaps(Collider o) {
			Vector3 d = transform.position - o.transform.position, h = (transform.lossyScale + o.transform.lossyScale) / 2;
			return Math.Abs(d.x) < Math.Abs(h.x) && Math.Abs(d.y) < Math.Abs(h.y) && Math.Abs(d.z) < Math.Abs(h.z);
		}
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();

		static IEnumerable<T> Live<T>() where T : Behaviour {
			return Engine.Live().SelectMany(g => g.components.OfType<T>()).Where(c => c.enabled && !c.destroyed);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			var best = new RaycastHit2D { distance = float.PositiveInfinity };
			Vector2 d = direction.normalized;
			foreach (Collider2D c in Live<Collider2D>())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(origin, d, out float t, out Vector2 n) && t <= distance && t < best.distance)
					best = new RaycastHit2D { collider = c, distance = t, normal = n, point = origin + d * t };
			return best.collider ? best : new RaycastHit2D();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) {
			return Live<Collider2D>().Where(c => (DefaultRaycastLayers & (1 << c.gameObject.layer)) != 0 && c.Touches(point, radius)).ToArray();
		}

		static Rigidbody2D Body(Component c) {
			for (Transform t = c.transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody2D>()) return t.GetComponent<Rigidbody2D>();
			return null;
		}

		/// <summary>Moves the bodies, then sends the trigger messages of pairs that begin or stop overlapping.</summary>
		internal static void Step(float dt) {
			foreach (Rigidbody2D rb in Engine.Live().SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(r => r.simulated && !r.destroyed).ToList())
				rb.Step(dt);
			var now = new HashSet<(Component, Component)>();
			var c2 = Live<Collider2D>().ToList();
			var bodies = c2.Select(Body).ToList();
			for (int i = 0; i < c2.Count; i++)
				for (int j = i + 1; j < c2.Count; j++) {
					Rigidbody2D a = bodies[i], b = bodies[j];
					// With no isTrigger flag, every overlap of two colliders on different bodies,
					// at least one of them present, counts as a trigger contact here; Unity sends
					// trigger messages only when one of the pair is a trigger, and collision
					// messages otherwise.
					if ((a || b) && a != b && c2[i].Overlaps(c2[j])) now.Add((c2[i], c2[j]));
				}
			var c3 = Live<Collider>().ToList();
			for (int i = 0; i < c3.Count; i++)
				for (int j = i + 1; j < c3.Count; j++)
					if (c3[i].Overlaps(c3[j])) now.Add((c3[i], c3[j]));
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Send(p, p.Item1 is Collider ? "OnTriggerEnter" : "OnTriggerEnter2D");
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) Send(p, p.Item1 is Collider ? "OnTriggerExit" : "OnTriggerExit2D");
			touching = now;
		}

		static void Send((Component a, Component b) p, string message) {
			if (p.a && p.a.gameObject.activeInHierarchy) Engine.SendTo(p.a.gameObject, message, p.b);
			if (p.b && p.b.gameObject.activeInHierarchy) Engine.SendTo(p.b.gameObject, message, p.a);
		}

		internal static void Reset() { touching.Clear(); }
	}
}
