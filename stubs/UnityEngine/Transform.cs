// Stand-in for UnityEngine's Transform: the parent/child tree with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		internal Transform[] ChildrenSnapshot() => children.ToArray();
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentT)
				if (t == p) return true;
			return false;
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this || (p != null && p.IsChildOf(this))) return;
			bool wasActive = gameObject.activeInHierarchy;
			if (worldPositionStays)
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParentRaw(p);
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			else SetParentRaw(p);
			bool nowActive = gameObject.activeInHierarchy;
			if (gameObject.isLive && wasActive != nowActive) Player.ActiveChanged(gameObject, nowActive);
		}

		static float Div(float a, float b) => b != 0f ? a / b : a;

		internal void SetParentRaw(Transform p)
		{
			if ((object)parentT != null) parentT.children.Remove(this);
			parentT = p ? p : null;
			if (parentT != null) parentT.children.Add(this);
		}

		public Vector3 position
		{
			get { return parentT != null ? parentT.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentT != null ? parentT.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parentT != null ? parentT.rotation * localRotation : localRotation; }
			set { localRotation = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		/// <summary>
		/// Scales are multiplied axis by axis without regard to rotation, so under a rotated,
		/// non-uniformly scaled parent this can differ from Unity, which takes lossyScale from the
		/// world matrix.
		/// </summary>
		public Vector3 lossyScale => parentT != null ? Vector3.Scale(parentT.lossyScale, localScale) : localScale;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT != null ? parentT.TransformPoint(v) : v;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentT != null ? parentT.InverseTransformPoint(p) : p;
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		// in the object's own axes, as the engine's default
		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			var s = (Transform)source;
			localPosition = s.localPosition;
			localRotation = s.localRotation;
			localScale = s.localScale;
		}

		internal override void DestroyNow()
		{
			if (gameObject.dying) destroyed = true;
			else Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
		}
	}
}
