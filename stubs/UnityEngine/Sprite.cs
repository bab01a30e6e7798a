// Stand-in for UnityEngine's Sprite: a named rectangle of a texture, without pixels.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }   // in pixels from the rect's bottom-left
		public float pixelsPerUnit { get; private set; } = 1f;

		// local bounds in world units around the pivot
		public Bounds bounds
		{
			get
			{
				Vector2 size = rect.size / pixelsPerUnit;
				Vector2 c = (rect.size * 0.5f - pivot) / pixelsPerUnit;
				return new Bounds(new Vector3(c.x, c.y, 0f), new Vector3(size.x, size.y, 0f));
			}
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite
			{
				name = texture != null ? texture.name : "",
				texture = texture,
				rect = rect,
				pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
				pixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 1f,
			};
		}
	}
}
