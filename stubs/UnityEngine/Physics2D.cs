// A stand-in for the Unity engine's 2D physics, which cannot run here: colliders, line casts, and
// bodies that gravity and forces move (nothing collides), with only what the scripts, the example
// and the tests call.
using System.Collections.Generic;

namespace UnityEngine {
	public class PhysicsMaterial2D : Object {}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	// A collider stands at its transform's position plus its offset.
	public abstract class Collider2D : Component {
		public Vector2 offset;
		public PhysicsMaterial2D sharedMaterial;
		protected Vector2 center { get { return (Vector2)transform.position + offset; } }

		public abstract bool OverlapPoint (Vector2 point);

		// Where the segment first enters this collider, as a fraction of its length (0 when it starts
		// inside), or -1 when it does not meet it.
		internal abstract float enter (Vector2 from, Vector2 to);
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		public override bool OverlapPoint (Vector2 point) { return Vector2.Distance (point, center) <= radius; }

		internal override float enter (Vector2 from, Vector2 to)
		{
			if (OverlapPoint (from))
				return 0f;
			// The smaller root of |from + t (to - from) - center| = radius; NaN when the line misses.
			Vector2 d = to - from, f = from - center;
			float a = d.x * d.x + d.y * d.y, b = 2f * (f.x * d.x + f.y * d.y), c = f.x * f.x + f.y * f.y - radius * radius;
			float t = (-b - (float)System.Math.Sqrt (b * b - 4f * a * c)) / (2f * a);
			return t >= 0f && t <= 1f ? t : -1f;
		}
	}

	// Holds one path, the outline that SetPath (0, …) gives.
	public class PolygonCollider2D : Collider2D {
		Vector2[] path = new Vector2[0];

		public void SetPath (int index, Vector2[] points) { path = points; }

		public Vector2[] GetPath (int index) { return path; }

		Vector2 corner (int i) { return center + path [i % path.Length]; }

		// Even-odd rule: a ray from the point to the right crosses the outline an odd number of times
		// when the point is inside.
		public override bool OverlapPoint (Vector2 point)
		{
			bool inside = false;
			for (int i = 0; i < path.Length; i++) {
				Vector2 a = corner (i), b = corner (i + 1);
				if ((a.y > point.y) != (b.y > point.y) && point.x < a.x + (point.y - a.y) / (b.y - a.y) * (b.x - a.x))
					inside = !inside;
			}
			return inside;
		}

		internal override float enter (Vector2 from, Vector2 to)
		{
			if (OverlapPoint (from))
				return 0f;
			float first = -1f;
			for (int i = 0; i < path.Length; i++) {
				float t = crossing (from, to, corner (i), corner (i + 1));
				if (t >= 0f && (first < 0f || t < first))
					first = t;
			}
			return first;
		}

		// Where segment p-p2 meets segment q-q2, as a fraction along p-p2, or -1 (parallel ones never meet).
		static float crossing (Vector2 p, Vector2 p2, Vector2 q, Vector2 q2)
		{
			Vector2 r = p2 - p, s = q2 - q, pq = q - p;
			float rs = r.x * s.y - r.y * s.x;
			float t = (pq.x * s.y - pq.y * s.x) / rs, u = (pq.x * r.y - pq.y * r.x) / rs;
			return t >= 0f && t <= 1f && u >= 0f && u <= 1f ? t : -1f;
		}
	}

	public class Rigidbody2D : Component {
		public float mass = 1f, gravityScale = 1f, drag, angularDrag;
		public PhysicsMaterial2D sharedMaterial;
		public Vector2 velocity;
		internal Vector2 force;

		public void AddForce (Vector2 force) { this.force += force; }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2 (0f, -9.81f);

		public static RaycastHit2D[] LinecastAll (Vector2 start, Vector2 end)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D> ();
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D> ()) {
				float t = collider.enter (start, end);
				if (t >= 0f)
					hits.Add (new RaycastHit2D { collider = collider, point = Vector2.LerpUnclamped (start, end, t), distance = t * Vector2.Distance (start, end) });
			}
			return hits.ToArray ();
		}

		// Each body gains velocity from gravity and the forces added since the last step, slowed by
		// drag, and moves by it.
		public static void Simulate (float step)
		{
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D> ()) {
				Vector2 acceleration = gravity * body.gravityScale + body.force * (1f / body.mass);
				body.velocity = (body.velocity + acceleration * step) * (1f / (1f + body.drag * step));
				body.transform.position += (Vector3)(body.velocity * step);
				body.force = Vector2.zero;
			}
		}
	}
}
