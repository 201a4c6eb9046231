// Stand-in for the Unity engine: 2D colliders, rigidbodies and the physics step. Colliders take their
// transform's position (scale and rotation are not applied); an edge collider is a wall that holds no point.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class PhysicsMaterial2D : Object { }

	/// <summary>
	/// Bodies here carry only a velocity, with no gravity, mass or drag. In Unity, a dynamic
	/// Rigidbody2D falls under gravity by default.
	/// </summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public abstract class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;
		internal abstract Vector2[] shape { get; }
		internal virtual bool closed => true;

		internal Vector2[] world(Vector2 shift = default) {
			var at = (Vector2)transform.position + offset + shift;
			return shape.Select(p => p + at).ToArray();
		}

		public Bounds bounds {
			get {
				var w = world();
				var min = new Vector2(w.Min(p => p.x), w.Min(p => p.y));
				var max = new Vector2(w.Max(p => p.x), w.Max(p => p.y));
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		public bool OverlapPoint(Vector2 point) => closed && Physics2D.inside(world(), point);
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2[] shape => Physics2D.box(size * -0.5f, size * 0.5f);
	}

	public class PolygonCollider2D : Collider2D {
		public Vector2[] points = new Vector2[0];
		internal override Vector2[] shape => points;
	}

	public class EdgeCollider2D : Collider2D {
		public Vector2[] points = new Vector2[0];
		public PhysicsMaterial2D sharedMaterial;
		internal override Vector2[] shape => points;
		internal override bool closed => false;
	}

	public static class Physics2D {
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static IEnumerable<Collider2D> colliders(int layerMask = ~0) =>
			Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);

		public static Collider2D OverlapPoint(Vector2 point, int layerMask) => OverlapPointAll(point, layerMask).FirstOrDefault();

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) =>
			colliders(layerMask).Where(c => c.OverlapPoint(point)).ToArray();

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask) {
			var area = box(pointA, pointB);
			return colliders(layerMask).Where(c => touch(area, true, c.world(), c.closed)).ToArray();
		}

		internal static Vector2[] box(Vector2 a, Vector2 b) =>
			new[] { a, new Vector2(b.x, a.y), b, new Vector2(a.x, b.y) };

		internal static bool inside(Vector2[] polygon, Vector2 p) {
			bool result = false;
			for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++) {
				var a = polygon[i];
				var b = polygon[j];
				if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) {
					result = !result;
				}
			}
			return result;
		}

		static float cross(Vector2 o, Vector2 a, Vector2 b) => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);

		static bool within(Vector2 a, Vector2 b, Vector2 p) =>
			Mathf.Min(a.x, b.x) <= p.x && p.x <= Mathf.Max(a.x, b.x) && Mathf.Min(a.y, b.y) <= p.y && p.y <= Mathf.Max(a.y, b.y);

		static bool crosses(Vector2 a, Vector2 b, Vector2 c, Vector2 d) {
			float d1 = cross(c, d, a), d2 = cross(c, d, b), d3 = cross(a, b, c), d4 = cross(a, b, d);
			if (d1 * d2 < 0 && d3 * d4 < 0) {
				return true;
			}
			return (d1 == 0 && within(c, d, a)) || (d2 == 0 && within(c, d, b)) || (d3 == 0 && within(a, b, c)) || (d4 == 0 && within(a, b, d));
		}

		static IEnumerable<(Vector2, Vector2)> segments(Vector2[] s, bool closed) {
			for (int i = 0; i + 1 < s.Length; i++) {
				yield return (s[i], s[i + 1]);
			}
			if (closed && s.Length > 2) {
				yield return (s[s.Length - 1], s[0]);
			}
		}

		/// <summary>Two shapes touch when their outlines meet or one holds the other.</summary>
		static bool touch(Vector2[] a, bool aClosed, Vector2[] b, bool bClosed) =>
			a.Length > 0 && b.Length > 0 &&
			(segments(a, aClosed).Any(s => segments(b, bClosed).Any(t => crosses(s.Item1, s.Item2, t.Item1, t.Item2)))
			|| (aClosed && inside(a, b[0])) || (bClosed && inside(b, a[0])));

		/// <summary>Moves each rigidbody unless the move crosses a wall or overlaps a solid collider, then tells the triggers.</summary>
		internal static void step() {
			foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) {
				var move = body.velocity * Time.fixedDeltaTime;
				if (move == Vector2.zero) {
					continue;
				}
				Vector2 from = body.transform.position;
				var own = body.gameObject.components.OfType<Collider2D>().Where(c => c.enabled).ToList();
				var itself = Engine.tree(body.gameObject).ToList();
				// A move that would cross a wall or overlap a solid collider is dropped whole, so
				// the body stays where it was. Unity's solver instead moves the body up to the
				// contact and pushes overlaps apart.
				bool blocked = colliders().Where(c => !itself.Contains(c.gameObject) && (!c.closed || !c.isTrigger)).Any(c =>
					(!c.closed && touch(new[] { from, from + move }, false, c.world(), false))
					|| own.Any(o => touch(o.world(move), o.closed, c.world(), c.closed)));
				if (!blocked) {
					body.transform.position = from + move;
				}
			}

			var all = colliders().ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++) {
				for (int j = i + 1; j < all.Length; j++) {
					var (a, b) = all[i].id < all[j].id ? (all[i], all[j]) : (all[j], all[i]);
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && touch(a.world(), a.closed, b.world(), b.closed)) {
						now.Add((a, b));
					}
				}
			}
			foreach (var pair in now) {
				if (!touching.Contains(pair)) {
					tell(pair, "OnTriggerEnter2D");
				}
				tell(pair, "OnTriggerStay2D");
			}
			foreach (var pair in touching.Except(now).ToList()) {
				tell(pair, "OnTriggerExit2D");
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void tell((Collider2D a, Collider2D b) pair, string message) {
			if (pair.a && pair.b) {
				Engine.sendAll(pair.a.gameObject, message, pair.b);
			}
			if (pair.a && pair.b) {
				Engine.sendAll(pair.b.gameObject, message, pair.a);
			}
		}
	}
}
