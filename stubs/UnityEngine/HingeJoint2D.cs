// Stand-in for UnityEngine's HingeJoint2D: with no connected body it pins its body to the world, else joins it to the connected one.
using System;

namespace UnityEngine
{
	public struct JointAngleLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
		public Vector2 anchor { get; set; }
		public bool useLimits { get; set; }
		public JointAngleLimits2D limits { get; set; }

		internal override void OnAttached() { Physics2D.hinges.Add(this); }
		internal override void OnDetached() { Physics2D.hinges.Remove(this); }

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			var s = (HingeJoint2D)source;
			enabled = s.enabled;
			connectedBody = remap(s.connectedBody) as Rigidbody2D;
			anchor = s.anchor;
			useLimits = s.useLimits;
			limits = s.limits;
		}
	}
}
