// Stand-in for UnityEngine's Bounds: an axis-aligned box by center and size.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		Vector3 ext;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; ext = size * 0.5f; }

		public Vector3 size { get { return ext * 2f; } set { ext = value * 0.5f; } }
		public Vector3 extents { get { return ext; } set { ext = value; } }
		public Vector3 min => center - ext;
		public Vector3 max => center + ext;

		public void Encapsulate(Bounds o)
		{
			Vector3 lo = Vector3.Min(min, o.min), hi = Vector3.Max(max, o.max);
			center = (lo + hi) * 0.5f;
			ext = (hi - lo) * 0.5f;
		}

		public void Encapsulate(Vector3 p) => Encapsulate(new Bounds(p, Vector3.zero));
		public override string ToString() => $"Center: {center}, Extents: {ext}";
	}
}
