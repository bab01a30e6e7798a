// Stand-in for UnityEngine's Physics2D: a plain world that moves bodies and sends enter messages when boxes start to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = DefaultGravity;
		// kept for the callers; the plain world has no solver to tune
		public static float maxTranslationSpeed { get; set; } = 100f;
		public static int positionIterations { get; set; } = 6;
		public static int velocityIterations { get; set; } = 8;

		static Vector2 DefaultGravity => new Vector2(0f, -9.81f);

		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<HingeJoint2D> hinges = new List<HingeJoint2D>();

		static readonly HashSet<long> ignored = new HashSet<long>();
		// pairs overlapping at the end of the last step
		static Dictionary<long, (Collider2D, Collider2D)> touching = new Dictionary<long, (Collider2D, Collider2D)>();
		static Dictionary<long, (Collider2D, Collider2D)> nextTouching = new Dictionary<long, (Collider2D, Collider2D)>();
		static readonly HashSet<Rigidbody2D> held = new HashSet<Rigidbody2D>();
		static readonly HashSet<(Rigidbody2D, Rigidbody2D)> joined = new HashSet<(Rigidbody2D, Rigidbody2D)>();
		static readonly Dictionary<Rigidbody2D, Rigidbody2D> followers = new Dictionary<Rigidbody2D, Rigidbody2D>();
		static readonly List<(Collider2D a, Collider2D b, bool trigger)> enters = new List<(Collider2D, Collider2D, bool)>();
		static Box[] startBox = new Box[0], endBox = new Box[0], sweptBox = new Box[0];
		static Rigidbody2D[] bodyOf = new Rigidbody2D[0];

		internal struct Box
		{
			public float x0, y0, x1, y1;

			public void Add(Vector3 p)
			{
				x0 = Math.Min(x0, p.x); x1 = Math.Max(x1, p.x);
				y0 = Math.Min(y0, p.y); y1 = Math.Max(y1, p.y);
			}

			public static Box Union(Box a, Box b) => new Box
			{
				x0 = Math.Min(a.x0, b.x0), y0 = Math.Min(a.y0, b.y0), x1 = Math.Max(a.x1, b.x1), y1 = Math.Max(a.y1, b.y1),
			};

			public bool Same(Box o) => x0 == o.x0 && y0 == o.y0 && x1 == o.x1 && y1 == o.y1;
			public bool Overlaps(Box o) => x0 < o.x1 && o.x0 < x1 && y0 < o.y1 && o.y0 < y1;

			public static Box Lerp(Box a, Box b, float t) => new Box
			{
				x0 = a.x0 + (b.x0 - a.x0) * t, y0 = a.y0 + (b.y0 - a.y0) * t,
				x1 = a.x1 + (b.x1 - a.x1) * t, y1 = a.y1 + (b.y1 - a.y1) * t,
			};
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) throw new ArgumentNullException(collider1 == null ? "collider1" : "collider2");
			long key = Key(collider1, collider2);
			if (ignore) ignored.Add(key);
			else ignored.Remove(key);
		}

		static long Key(Collider2D a, Collider2D b) =>
			a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;

		internal static void ResetAll()
		{
			bodies.Clear();
			colliders.Clear();
			hinges.Clear();
			ignored.Clear();
			touching.Clear();
			gravity = DefaultGravity;
			maxTranslationSpeed = 100f;
			positionIterations = 6;
			velocityIterations = 8;
		}

		internal static void Simulate(float dt)
		{
			bodies.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			hinges.RemoveAll(h => h.destroyed);

			// a hinge with no connected body pins its body to the world; hinges pass the hold along their
			// chain; a body hinged to a moving body follows it; jointed bodies do not touch each other
			held.Clear();
			joined.Clear();
			followers.Clear();
			var pinned = new Queue<Rigidbody2D>();
			foreach (HingeJoint2D h in hinges)
			{
				if (!h.enabled || !h.gameObject.activeInHierarchy) continue;
				Rigidbody2D own = h.GetComponent<Rigidbody2D>(), other = h.connectedBody;
				if (own == null) continue;
				if ((object)other == null) { if (held.Add(own)) pinned.Enqueue(own); continue; }
				if (other == null) continue;
				joined.Add((own, other)); joined.Add((other, own));
				if (!followers.ContainsKey(own)) followers[own] = other;
			}
			while (pinned.Count > 0)
			{
				Rigidbody2D b = pinned.Dequeue();
				foreach (var (x, y) in joined)
					if (x == b && held.Add(y)) pinned.Enqueue(y);
			}

			int n = colliders.Count;
			if (startBox.Length < n)
			{
				Array.Resize(ref startBox, n * 2);
				Array.Resize(ref endBox, n * 2);
				Array.Resize(ref sweptBox, n * 2);
				Array.Resize(ref bodyOf, n * 2);
			}
			for (int i = 0; i < n; i++)
			{
				Collider2D c = colliders[i];
				Rigidbody2D rb = c.attachedRigidbody;
				bodyOf[i] = rb;
				c.stepUsed = c.enabled && c.gameObject.activeInHierarchy && (rb == null || rb.simulated);
				if (c.stepUsed) startBox[i] = c.WorldBox();
			}

			var moved = new Dictionary<Rigidbody2D, Vector3>();
			// A body pinned by a hinge is not moved at all, and a follower is only shifted by its
			// leader's movement. Unity's hinge instead lets the body swing and rotate about its
			// anchor.
			foreach (Rigidbody2D b in bodies)
				if (b.simulated && !held.Contains(b) && !followers.ContainsKey(b) && b.gameObject.activeInHierarchy)
				{
					Vector3 from = b.transform.position;
					b.Move(dt);
					moved[b] = b.transform.position - from;
				}
			foreach (var pair in followers)
			{
				if (held.Contains(pair.Key)) continue;
				// the first body up the chain that moved itself
				Rigidbody2D leader = pair.Value;
				for (int i = 0; i < 8 && leader != null && !moved.ContainsKey(leader); i++)
					leader = followers.GetValueOrDefault(leader);
				if (leader != null && moved.TryGetValue(leader, out Vector3 delta)) pair.Key.transform.position += delta;
			}

			for (int i = 0; i < n; i++)
			{
				Collider2D c = colliders[i];
				if (!c.stepUsed) { c.tracked = false; continue; }
				endBox[i] = c.WorldBox();
				sweptBox[i] = Box.Union(startBox[i], endBox[i]);
				c.stepChanged = !c.tracked || !startBox[i].Same(c.lastBox) || !startBox[i].Same(endBox[i]);
				c.tracked = true;
				c.lastBox = endBox[i];
			}

			// pairs of two unchanged colliders keep their state
			nextTouching.Clear();
			foreach (var kv in touching)
			{
				var (a, b) = kv.Value;
				if (!a.destroyed && !b.destroyed && a.stepUsed && b.stepUsed && !a.stepChanged && !b.stepChanged)
					nextTouching[kv.Key] = kv.Value;
			}

			enters.Clear();
			for (int i = 0; i < n; i++)
			{
				if (!colliders[i].stepUsed || !colliders[i].stepChanged) continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || !colliders[j].stepUsed || (colliders[j].stepChanged && j < i)) continue;
					TestPair(i, j);
				}
			}

			var swap = touching;
			touching = nextTouching;
			nextTouching = swap;

			foreach (var (a, b, trigger) in enters)
			{
				Notify(a, b, trigger);
				Notify(b, a, trigger);
			}
			enters.Clear();
		}

		static void TestPair(int i, int j)
		{
			Rigidbody2D ra = bodyOf[i], rb = bodyOf[j];
			if ((object)ra == null && (object)rb == null) return;
			// far apart over the whole step: not touching now, no enter
			if (!sweptBox[i].Overlaps(sweptBox[j])) return;
			// colliders of one body, or of two hinged bodies, never touch
			if ((object)ra == rb) return;
			if ((object)ra != null && (object)rb != null && joined.Contains((ra, rb))) return;
			Collider2D a = colliders[i], b = colliders[j];
			long key = Key(a, b);
			if (ignored.Contains(key)) return;
			// Touching is judged on axis-aligned boxes only, so two colliders count as touching
			// wherever their boxes overlap. Unity tests the colliders' real shapes.
			bool overlapsNow = endBox[i].Overlaps(endBox[j]);
			if (overlapsNow) nextTouching[key] = (a, b);
			if (!touching.ContainsKey(key) && (overlapsNow || Swept(startBox[i], endBox[i], startBox[j], endBox[j])))
				enters.Add((a, b, a.isTrigger || b.isTrigger));
		}

		// do two boxes moving linearly over the step overlap at some moment?
		static bool Swept(Box a0, Box a1, Box b0, Box b1)
		{
			float lo = 0f, hi = 1f;
			if (!Clip(b0.x1 - a0.x0, b1.x1 - a1.x0, ref lo, ref hi)) return false;
			if (!Clip(a0.x1 - b0.x0, a1.x1 - b1.x0, ref lo, ref hi)) return false;
			if (!Clip(b0.y1 - a0.y0, b1.y1 - a1.y0, ref lo, ref hi)) return false;
			if (!Clip(a0.y1 - b0.y0, a1.y1 - b1.y0, ref lo, ref hi)) return false;
			float t = (lo + hi) * 0.5f;
			return Box.Lerp(a0, a1, t).Overlaps(Box.Lerp(b0, b1, t));
		}

		// narrows [lo, hi] to where g0 + (g1 - g0) t > 0
		static bool Clip(float g0, float g1, ref float lo, ref float hi)
		{
			float d = g1 - g0;
			if (d == 0f) return g0 > 0f;
			float t = -g0 / d;
			if (d > 0f) lo = Math.Max(lo, t);
			else hi = Math.Min(hi, t);
			return lo <= hi;
		}

		// the message goes to the collider's object and to its body's object
		static void Notify(Collider2D self, Collider2D other, bool trigger)
		{
			if (!self || !other || !self.gameObject.activeInHierarchy) return;
			// Only enter messages exist in this stub. No OnCollisionStay2D, OnCollisionExit2D,
			// OnTriggerStay2D or OnTriggerExit2D is ever sent, unlike in Unity.
			string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
			object arg = trigger ? other : (object)new Collision2D(other, self);
			GameObject go = self.gameObject;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
