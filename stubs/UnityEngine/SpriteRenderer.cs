// Stand-in for UnityEngine's Renderer and SpriteRenderer: no drawing, only sprite, colour and world bounds.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			var s = (Renderer)source;
			enabled = s.enabled;
			sortingOrder = s.sortingOrder;
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		// the box around the sprite's corners in world space
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				Bounds local = sprite.bounds;
				Vector3 lo = local.min, hi = local.max;
				var b = new Bounds(transform.TransformPoint(lo), Vector3.zero);
				b.Encapsulate(transform.TransformPoint(hi));
				b.Encapsulate(transform.TransformPoint(new Vector3(lo.x, hi.y, 0f)));
				b.Encapsulate(transform.TransformPoint(new Vector3(hi.x, lo.y, 0f)));
				return b;
			}
		}

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			base.CopyFrom(source, remap);
			var s = (SpriteRenderer)source;
			sprite = s.sprite;
			color = s.color;
		}
	}
}
