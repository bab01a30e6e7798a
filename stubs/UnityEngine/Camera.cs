// Stand-in for UnityEngine's Camera: an orthographic view that draws nothing; Camera.main is the one tagged MainCamera.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 800f;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			base.CopyFrom(source, remap);
			var s = (Camera)source;
			orthographicSize = s.orthographicSize;
		}
	}
}
