// Stand-in for UnityEngine's Rigidbody2D: a body moved by Physics2D.Simulate from its velocity, gravity and angular velocity.
using System;

namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2,
	}

	public enum CollisionDetectionMode2D
	{
		Discrete = 0,
		Continuous = 1,
	}

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
		public bool simulated { get; set; } = true;
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public Vector2 velocity { get; set; }
		// degrees per second
		public float angularVelocity { get; set; }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }

		public bool isKinematic
		{
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		// z degrees of the object's world rotation
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
		}

		internal override void OnAttached() { Physics2D.bodies.Add(this); }
		internal override void OnDetached() { Physics2D.bodies.Remove(this); }

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			var s = (Rigidbody2D)source;
			bodyType = s.bodyType;
			simulated = s.simulated;
			gravityScale = s.gravityScale;
			mass = s.mass;
			velocity = s.velocity;
			angularVelocity = s.angularVelocity;
			collisionDetectionMode = s.collisionDetectionMode;
		}

		// one step of motion; false when the body stays where it is
		internal bool Move(float dt)
		{
			if (bodyType == RigidbodyType2D.Static) return false;
			if (bodyType == RigidbodyType2D.Dynamic) velocity += Physics2D.gravity * (gravityScale * dt);
			Transform t = transform;
			bool moved = false;
			if (velocity.x != 0f || velocity.y != 0f)
			{
				t.position += (Vector3)(velocity * dt);
				moved = true;
			}
			if (angularVelocity != 0f)
			{
				t.rotation = Quaternion.Euler(0f, 0f, angularVelocity * dt) * t.rotation;
				moved = true;
			}
			return moved;
		}
	}
}
