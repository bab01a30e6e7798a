// Stand-in for UnityEngine's 2D colliders: shapes tested by Physics2D as world-space axis-aligned boxes.
using System;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		static int nextId;
		internal readonly int id = ++nextId;
		// state of the last physics step
		internal bool stepUsed, stepChanged, tracked;
		internal Physics2D.Box lastBox;

		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		// the body on this object or the nearest parent
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null && !rb.destroyed) return rb;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Physics2D.Box b = WorldBox();
				return new Bounds(new Vector3((b.x0 + b.x1) * 0.5f, (b.y0 + b.y1) * 0.5f, transform.position.z),
					new Vector3(b.x1 - b.x0, b.y1 - b.y0, 0f));
			}
		}

		// the shape's box in local space, offset included
		internal abstract void LocalBox(out Vector2 min, out Vector2 max);

		internal virtual Physics2D.Box WorldBox()
		{
			LocalBox(out Vector2 min, out Vector2 max);
			Transform t = transform;
			Vector3 p = t.TransformPoint(min);
			var box = new Physics2D.Box { x0 = p.x, x1 = p.x, y0 = p.y, y1 = p.y };
			box.Add(t.TransformPoint(new Vector3(max.x, min.y)));
			box.Add(t.TransformPoint(new Vector3(min.x, max.y)));
			box.Add(t.TransformPoint(max));
			return box;
		}

		internal override void OnAttached() { Physics2D.colliders.Add(this); }
		internal override void OnDetached() { Physics2D.colliders.Remove(this); }

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			var s = (Collider2D)source;
			enabled = s.enabled;
			isTrigger = s.isTrigger;
			offset = s.offset;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override void LocalBox(out Vector2 min, out Vector2 max)
		{
			min = offset - size * 0.5f;
			max = offset + size * 0.5f;
		}

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			base.CopyFrom(source, remap);
			size = ((BoxCollider2D)source).size;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override void LocalBox(out Vector2 min, out Vector2 max)
		{
			min = offset - Vector2.one * radius;
			max = offset + Vector2.one * radius;
		}

		// a circle's square does not turn with the object
		internal override Physics2D.Box WorldBox()
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(offset);
			Vector3 s = t.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			return new Physics2D.Box { x0 = c.x - r, x1 = c.x + r, y0 = c.y - r, y1 = c.y + r };
		}

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			base.CopyFrom(source, remap);
			radius = ((CircleCollider2D)source).radius;
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];

		/// <summary>
		/// When the object is turned, this box around the turned local box can be larger than
		/// Unity's bounds, which enclose the turned points themselves.
		/// </summary>
		internal override void LocalBox(out Vector2 min, out Vector2 max)
		{
			if (points == null || points.Length == 0)
			{
				min = max = offset;
				return;
			}
			min = max = points[0];
			foreach (Vector2 p in points)
			{
				min = Vector2.Min(min, p);
				max = Vector2.Max(max, p);
			}
			min += offset;
			max += offset;
		}

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			base.CopyFrom(source, remap);
			Vector2[] p = ((PolygonCollider2D)source).points;
			points = p != null ? (Vector2[])p.Clone() : null;
		}
	}

	// what OnCollisionEnter2D receives: collider is the other side, otherCollider this side
	public class Collision2D
	{
		public Collider2D collider { get; }
		public Collider2D otherCollider { get; }
		public Rigidbody2D rigidbody { get; }

		internal Collision2D(Collider2D collider, Collider2D otherCollider)
		{
			this.collider = collider;
			this.otherCollider = otherCollider;
			rigidbody = collider.attachedRigidbody;
		}

		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
	}
}
